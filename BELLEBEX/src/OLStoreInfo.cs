/*
 * Describes one store by display name, MAPI entry ID, profile, password and an Exchange flag,
 * built either from values or from a storeInfo XML element. Encode packs the password and a user
 * name into a fixed 128-character block and encrypts it with the shared processor. Decode decrypts
 * such a block and keeps only the password.
 */
using System;
using System.Xml;

namespace BELLEBEX
{
	public class OLStoreInfo
	{
		private string displayName;
		private string mapiID;
		public bool bLoggedIn;
		private string password;
        
		private string profile;
		private bool isExchange;

		public OLStoreInfo()
		{
		}
		
		public OLStoreInfo(string sProfile, string sName, string sMapiId, string sPassword)
		{
			profile = sProfile;
			displayName = sName;
			mapiID = sMapiId;
			password = sPassword;
            
			isExchange = false;
		}

		/// <summary>
		/// The name, mapiEntryID and profile attributes are required, and any exception from a
		/// missing one or from parsing reaches the caller. Password defaults to empty and
		/// isExchange to false when absent. isExchange text other than true or false (in any case)
		/// makes Boolean.Parse throw.
		/// </summary>
		public OLStoreInfo(string xmlTxt)
		{
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.LoadXml(xmlTxt);
			XmlNode storeInfo = xmlDoc.SelectSingleNode("storeInfo");  
		
			displayName = storeInfo.Attributes.GetNamedItem("name").Value; 
			mapiID = storeInfo.Attributes.GetNamedItem("mapiEntryID").Value; 	
			profile = storeInfo.Attributes.GetNamedItem("profile").Value;		
			if (storeInfo.Attributes.GetNamedItem("password") != null)
			{
				password = storeInfo.Attributes.GetNamedItem("password").Value;
			}
			else
			{
				password = String.Empty;
			}
			
			if (storeInfo.Attributes.GetNamedItem("isExchange") != null)
			    isExchange = Boolean.Parse(storeInfo.Attributes.GetNamedItem("isExchange").Value);
			else
				isExchange = false;
		}		

		public override string ToString()
		{
			return displayName;
		}

		public string Encode(string userName)
		{
			string encodeMe;
			
			if(password == null)
				encodeMe = String.Empty;
			else
				encodeMe = password;
			

			// Null values count as empty. For example, password "pw" and user "bob" give
			// "pw;^;bob;^;", which is 11 characters. The MAPI ID is then appended until the length
			// reaches at least 128, and the text is cut to exactly 128.
			encodeMe += ";^;" + (userName==null?String.Empty:userName) + ";^;"; 	
				
			while(encodeMe.Length < 128)
				encodeMe += mapiID;
					
			encodeMe = encodeMe.Substring(0, 128);

			return BELVITOR.EncryptionIO.EncryptString(encodeMe, SyncInfo.Instance.OLProcessor);
		}

		/// <summary>
		/// Splits the decrypted text on the ";^;" marker used by Encode; only
		/// the first part becomes the password.
		/// </summary>
		public void Decode(string encoded)
		{
			string newPass = BELVITOR.EncryptionIO.DecryptString(encoded, SyncInfo.Instance.OLProcessor, false, true);
			
			string[] s;
			string[] splitter = new string[] {";^;"};
			s = newPass.Split(splitter, 3, StringSplitOptions.None);
			password = s[0];
		}

		public string Name
		{
			get { return displayName; }
			set { displayName = value; }
		}

		public string MapiID
		{
			get { return mapiID; }
			set { mapiID = value; }
		}
		
		public string Profile
		{
			get { return profile; }
			set { profile = value; }
		}

		public string Password
		{
			get { return password; }
		}

		public bool IsExchange
		{
			get { return isExchange; }
			set { isExchange = value; }
		}
	}
}
