/*
 * Reads an encrypted license file, decrypts it with a password joined to a drive serial, and
 * parses the XML into fields such as status, key and product data. When construction finishes, the
 * product id picks an edition, and the limit getters report from that edition. GetFirstInstallDate
 * keeps an encrypted install timestamp in a current-user registry value, falling back to an older
 * data file or to the present UTC time. Activate fetches XML from a URL and feeds it through the
 * same Parse path, while GetXml and SaveLicenseInformation write the state back encrypted.
 * RegistryIO opens or creates keys by root abbreviation, and XmlIO holds node, attribute and
 * serialisation helpers.
 */
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using System.Xml;

using Microsoft.Win32;
using System.Collections;
using System.Windows.Forms;
using BELVITOR;

namespace CheckUpgrade
{
	#region "LicenseInfo"

	/// <summary>
	/// Status starts as "no" and expiresDay as "-1", so until a parse supplies values the license
	/// counts as invalid and without expiry.
	/// </summary>
	[Serializable]
	public class LicenseInfo
	{
		/// <summary>
		/// GetFirstInstallDate reads and writes its encrypted install timestamp under this
		/// current-user key, in the value named "id".
		/// </summary>
		private const string regPath="Software\\sn\\sno\\2.0";
		
		public const string localLicenseFileName = "lc.dat";
		/// <summary>
		/// Set by Parse from a "timestamp" element, whether it sits at the root or inside
		/// "product", and written back by GetXml as yyyyMMddHHmmss.
		/// </summary>
		private DateTime timeStamp;

		public string LicenseKey
		{
			get { return licenseKey; }
			set { licenseKey = value; }
		}

		public string PcBoundKey
		{
			get { return pcBoundKey; }
		}

		public string FilePath
		{
			get { return filePath; }
		}

		public string Status
		{
			get { return status; }
			set { status = value; }
		}
		
		public string ProductId
		{
			get { return productId; }
		}

		public string ProductName
		{
			get { return productName; }
		}
		public string ProductType
		{
			get { return productType; }
			set { productType = value; }
		}
		public string MajorVersion
		{
			get { return majorVersion; }
		}
		public string MinorVersion
		{
			get { return minorVersion; }
		}

		/// <summary>
		/// Created first in the constructor, because GetCurrentEdition and GetFirstInstallDate read
		/// editions from it.
		/// </summary>
		internal SNEditions Editions;

		/// <summary>
		/// Set only at the end of the constructor; later calls to Parse or Activate change
		/// productId but do not recompute this edition.
		/// </summary>
		internal SNEdition currentEdition;
		public SNEdition CurrentEdition
		{
			get { return	currentEdition; }
		}

		/// <summary>
		/// Only a type of exactly "0" counts as a trial; the default empty type does not.
		/// </summary>
		public bool IsTrial
		{
			get { return productType.Equals("0"); }
		}

		public string ExpiresDay
		{
			get { return expiresDay; }
			set { expiresDay = value; }
		}
		public bool IsValid
		{
			// The comparison is exact and case-sensitive, so only a parsed status of "ok" makes
			// the license valid.
			get { return status.Equals("ok"); }
		}
		
		public string Description
		{
			get { return description; }
		}

		public DateTime TimeStamp
		{
			get { return timeStamp; }
			set { timeStamp = value; }
		}

		private string productId = "";
		private string productName = "";
		private string productType = "";
		private string majorVersion = "";
		private string minorVersion = "";
		/// <summary>
		/// "-1" has length 2, so DaysLeft, IsExpired and ExpiryDate treat it as having no expiry;
		/// only a 14-character value is parsed as a date.
		/// </summary>
		private string expiresDay = "-1";
		private string expiresOn = "-1";
		private string activationDate = "";
		private string status = "no";
		private string description = "";
		private string licenseKey = "";
		private string pcBoundKey = "";
		private string filePath = "";
		private string driveSerial = "";
		private string reqXml = "";
		/// <summary>
		/// Joined with the drive serial in the constructor to form the key that decrypts the
		/// license file.
		/// </summary>
		internal  string password = "PASSWORD_PLACEHOLDER";

		/// <summary>
		/// With no file, nothing is parsed and every field keeps its default, so productId "" fails
		/// to parse as an int and the edition falls to the default case.
		/// </summary>
		public LicenseInfo(string path, string drSerial)
		{
			driveSerial = drSerial;
			Editions = new SNEditions();

			string filename = path;

			XmlDocument xmlDoc = null;
			
			if(!File.Exists(filename))
			{
				MessageBox.Show("License file not found!");
			}
			else
			{
				// If loading fails it returns null; Parse then fails inside its own try and shows
				// its message, leaving status at "no", so the invalid-license message follows as
				// well.
				xmlDoc =LoadLicenseInformation(filename, password + driveSerial);
				Parse(xmlDoc);
				
				if(!IsValid)
				{
					MessageBox.Show("NO valid license found!");
				}
			}
			// Runs on both branches, so an edition is set even when no license file exists.
			currentEdition = GetCurrentEdition();
		}

		public DateTime GetFirstInstallDate(bool bResetInstallDate)
		{
			// This starting value, the business edition's trial length before now, is returned
			// only when a stored value can't be parsed and no older file exists; with a trial
			// length of 14 days it is 14 days ago.
			TimeSpan ts = new TimeSpan(Editions.BusinessEdition.DaysTrialExpiresAfter, 0, 0, 0, 0);		//less as trial version
			DateTime Dtm = DateTime.UtcNow.Subtract(ts);
			bool bRegLocated = false;
			string timestamp = "";
			// GetRegistryKeyValue answers "" rather than null when the key or value is missing,
			// and a missing key also brings up a message box.
			string sDate = RegistryIO.GetRegistryKeyValue("HKCU", regPath, "id"); 		
			if (sDate != null && sDate != "") 
				bRegLocated = true;

			// Only a stored value of exactly 24 characters is decrypted; any other value takes the
			// else branch and is overwritten below.
			if(bRegLocated && sDate.Length == 24)
			{
				sDate = EncryptionIO.DecryptString(sDate, driveSerial);
				try
				{
					Dtm = DateIO.ConvertStringtoDate2(sDate);
				}
				catch
				{
					// Marking it not located makes the block below write the date found here back
					// to the registry.
					bRegLocated = false;
					// 1. try to read from registry migration older versions
					string regFile = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Microsoft\AddIns\xpx.dat";
					if( File.Exists( regFile ) ) 
					{	
						//
						//	Backwards compatibility
						//
						Dtm = FileIO.ReadDateFromFile(regFile);
					}
				}
			}
			else
			{
				bRegLocated = false;

				// 2. try to read from file
				string regFile = Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + @"\Microsoft\AddIns\xpx.dat";

				if( File.Exists( regFile ) ) 
				{	
					//
					//	Backwards compatibility
					//
					try
					{
						// A failed read is ignored, leaving Dtm at the trial-length-ago value set
						// at the top.
						Dtm = FileIO.ReadDateFromFile(regFile);
					} catch{}
				}
				else
				{
					// 3. generate from now UTC
					Dtm = DateTime.UtcNow; 
				}
				// bRegLocated is false on this branch, so the block below recomputes this string
				// and stores it.
				timestamp = Dtm.ToString("yyyyMMddHHmmss");
			}
			// A reset replaces whatever was found with the current UTC time and forces the write
			// below.
			if (bResetInstallDate)
				Dtm = DateTime.UtcNow; 

			if (!bRegLocated || bResetInstallDate)
			{
				timestamp = Dtm.ToString("yyyyMMddHHmmss");
				// The last argument lets SetRegistryKeyValue create the key when it does not exist
				// yet.
				RegistryIO.SetRegistryKeyValue("HKCU", regPath, "id", EncryptionIO.EncryptString(timestamp, driveSerial), true); 
			}
			return Dtm;
		}

		/// <summary>
		/// The query values are joined into the URL without escaping. Parse shows its own errors
		/// instead of rethrowing, so true means only that a document was fetched and loaded.
		/// </summary>
		public bool Activate(string actPath, string prevKey, string curKey, string mac)
		{
			try
			{
				XmlDocument xmlDoc = new XmlDocument();	
				XmlReaderSettings settings = new XmlReaderSettings();
				// Prohibiting DTDs makes the reader throw on a document that contains one, and the
				// catch below then reports it.
				settings.DtdProcessing = DtdProcessing.Prohibit;
				using (XmlReader reader = XmlReader.Create(actPath 
					+ "?mode=activate"
					+ "&prevkey=" + prevKey
					+ "&curkey=" + curKey
					+ "&mac="    + mac
					, settings))
				{
					xmlDoc.Load(reader);
				}

				// Fields missing from the reply keep their earlier values, so the reply is merged
				// into the current state.
				Parse(xmlDoc);
			}
			catch (Exception e)
			{
				MessageBox.Show("Trouble activating key: " + e.ToString());
				return false;
			}
			return true;
		}
		
		/// <summary>
		/// StreamWriter(path) truncates the file before encrypting, so a failing encryption leaves
		/// an empty file behind; no ";timestamp" suffix is added, and the loader still reads the
		/// whole text as its XML part.
		/// </summary>
		public	void SaveLicenseInformation(string path, string passWord)
		{
			using (StreamWriter sw = new StreamWriter(path))
			{
				try
				{
					sw.Write(EncryptionIO.EncryptString(GetXml(), passWord));
				}
				catch (Exception e)
				{
					MessageBox.Show("Error saving local license information: " + e.ToString());
				}
			}
		}
		/// <summary>
		/// Returns null when the file is missing or when reading, decrypting or loading throws; the
		/// error is shown in a message box.
		/// </summary>
		public	XmlDocument LoadLicenseInformation(string path, string passWord)
		{
			if(File.Exists(path))
			{
				using (StreamReader sr = new StreamReader(path))
				{
					try
					{
						string contents = sr.ReadToEnd();
						contents = EncryptionIO.DecryptString(contents, passWord);
						// decrypted and concatenated string has form "<xml.string>;<time.stamp>"
						string[] splitXMLTStamp = contents.Split(';');
						string strXML = splitXMLTStamp[0];
						XmlDocument returnValue = new XmlDocument();
						returnValue.XmlResolver = null;
						returnValue.LoadXml(strXML);
						return returnValue;
					}
					catch (Exception e)
					{
						MessageBox.Show(e.ToString());
					}
				}
			}
			return null;
		}

		/// <summary>
		/// LoadXml sits outside any try, so malformed text throws to the caller, unlike the
		/// XmlDocument overload.
		/// </summary>
		public void Parse(string XML)
		{
			/* load it in the parent parse method */
			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.XmlResolver = null;
			xmlDoc.LoadXml(XML);
			Parse(xmlDoc);
		}

		/// <summary>
		/// Only direct child elements of the root are read; unknown names are skipped, and a
		/// repeated element overwrites the value set earlier.
		/// </summary>
		public void Parse(XmlDocument xmlDoc)
		{
			try
			{
				// Keeps an indented text copy of the whole parsed document.
				reqXml = XmlIO.GetContentAsString(xmlDoc);

				XmlElement xmlElement = xmlDoc.DocumentElement;
				for (int i = 0; i < xmlElement.ChildNodes.Count; ++i)
				{
					XmlNode xmlNode = xmlElement.ChildNodes.Item(i);
					if (xmlNode.NodeType == XmlNodeType.Element)
					{
						string strLocalName = xmlNode.LocalName.ToString();
						switch (strLocalName)
						{
							case "status":
								status = XmlIO.GetXMLNodeValue(xmlNode);
								break;
							case "description":
								description = XmlIO.GetXMLNodeValue(xmlNode);
								break;
							case "activationdate":
								activationDate = XmlIO.GetXMLNodeValue(xmlNode);
								break;
							case "product":
								ParseProduct(xmlNode);
								break;
							case "key":
								licenseKey = XmlIO.GetXMLNodeValue(xmlNode);
								break;
							case "pcboundkey":
								pcBoundKey = XmlIO.GetXMLNodeValue(xmlNode);
								break;
							case "filepath":
								filePath = XmlIO.GetXMLNodeValue(xmlNode);
								break;
							// The product element can hold a timestamp too; the one met last in
							// document order wins.
							case "timestamp":
								timeStamp = DateIO.ConvertStringtoDate2(XmlIO.GetXMLNodeValue(xmlNode));
								break;

							default:
								break;
						}
					}
				}
			} 
			catch(Exception e2)
			{
				MessageBox.Show("Unhandled error in LicenseInfo:Parse()" + e2.ToString());
			}
		}

		/// <summary>
		/// Days truncates, so one is added; an expiry 2.5 days ahead gives Days 2 and a result of
		/// 3.
		/// </summary>
		public int DaysLeft()
		{
			if (expiresDay.Length == 14)
			{
				DateTime dt1 = DateTime.Now;
				DateTime dt2 = DateIO.ConvertStringtoDate2(expiresDay);
				return (dt2 - dt1).Days + 1;
			}
			
			return -1;
		}
		
		/// <summary>
		/// Compares the full date and time against local now, so the license expires at the stored
		/// moment and not at midnight.
		/// </summary>
		public bool IsExpired()
		{
			if (expiresDay.Length == 14)
			{
				DateTime dt1 = DateTime.Now;
				DateTime dt2 = DateIO.ConvertStringtoDate2(expiresDay);
				return (dt2 < dt1);
			}
			
			return false;
		}

		/// <summary>
		/// Whole days since the activation date, or -1 when the status is not "ok".
		/// </summary>
		public int Duration()
		{
			if (IsValid)
			{
				DateTime dt1 = DateTime.Now;
				DateTime dt2 = DateIO.ConvertStringtoDate2(activationDate);
				return (dt1 - dt2).Days;
			}
			
			return -1;
		}

		/// <summary>
		/// Returns a boxed DateTime or null, so callers must check for null before unboxing.
		/// </summary>
		public object ExpiryDate()
		{
			if (expiresDay.Length != 14)
			{
				return null;
			}

			return DateIO.ConvertStringtoDate2(expiresDay);
		}

		
		/// <summary>
		/// Values are concatenated without XML escaping. The element names match those Parse and
		/// ParseProduct read, but description and filepath are not written, so those two do not
		/// survive a round trip.
		/// </summary>
		public string GetXml()
		{
			string ret = string.Empty;

			ret += @"<?xml version=""1.0"" encoding=""UTF-8""?>";
			ret += "<root>";
			ret += "<status>" + status + "</status>";
			ret += "<activationdate>" + activationDate + "</activationdate>";
			
			//
			// always empty
			//
			
			ret += "<mac></mac>";
			
			ret += "<key>" + licenseKey + "</key>";
			ret += "<pcboundkey>" + pcBoundKey + "</pcboundkey>";
			// Same 14-character format that the expiry getters accept.
			ret += "<timestamp>" + timeStamp.ToString("yyyyMMddHHmmss") + "</timestamp>";

			ret += "<product>";
			ret += "<id>" + productId + "</id>";
			ret += "<name>" + productName + "</name>";
			ret += "<majorversion>" + majorVersion + "</majorversion>";
			ret += "<minorversion>" + minorVersion + "</minorversion>";
			ret += "<expiresday>" + expiresDay + "</expiresday>";
			ret += "<expireson>" + expiresOn + "</expireson>";
			ret += "<type>" + productType + "</type>";
			ret += "</product>";

			ret += "</root>";

			return ret;
		}


		public int GetMaxFSFoldersAllowed()
		{
			// These four getters read the edition chosen in the constructor.
			return currentEdition.MaxCountOfFSFolders;
		}
		public int GetMaxFSPeersAllowed()
		{
			return currentEdition.MaxCountOfFSPeers;
		}
		public int GetDaysTrialExpiresAfter()
		{
			return currentEdition.DaysTrialExpiresAfter;
		}
		public int GetMaxFSNetworksAllowed()
		{
			return currentEdition.MaxCountOfFSNetworks;
		}

		/// <summary>
		/// The count must stay below the maximum: with a maximum of 5, 4 passes while 5 shows the
		/// notice and returns false.
		/// </summary>
		public bool CheckCountOfAllowedPeers(int numPeers)
		{
			if (numPeers >= GetMaxFSPeersAllowed())
			{
				string sTxt = "This Edition allows #maxCountOfPeers# Participants (incl. Manager) only!".Replace("#maxCountOfPeers#", GetMaxFSPeersAllowed().ToString());
				MessageBox.Show(sTxt,"Attention!",System.Windows.Forms.MessageBoxButtons.OK,MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		#region private functions

		/// <summary>
		/// Same loop as Parse, applied to the product element's children; fields absent here keep
		/// their earlier values.
		/// </summary>
		private void ParseProduct(XmlNode nodeXml)
		{
			XmlNodeList xnlNodes = nodeXml.ChildNodes;
			for (int j = 0; j < xnlNodes.Count; ++j)
			{
				XmlNode xmlNode = xnlNodes.Item(j);
				if (xmlNode.NodeType == XmlNodeType.Element)
				{
					string strLocalName = xmlNode.LocalName.ToString();
					switch (strLocalName)
					{
						case "id":
							productId = XmlIO.GetXMLNodeValue(xmlNode);
							break;
						case "type":
							productType = XmlIO.GetXMLNodeValue(xmlNode);
							break;
						case "timestamp":
							timeStamp = DateIO.ConvertStringtoDate2(XmlIO.GetXMLNodeValue(xmlNode));
							break;
						case "name":
							productName = XmlIO.GetXMLNodeValue(xmlNode);
							break;
						case "majorversion":
							majorVersion = XmlIO.GetXMLNodeValue(xmlNode);
							break;
						case "minorversion":
							minorVersion = XmlIO.GetXMLNodeValue(xmlNode);
							break;
						case "expiresday":
							expiresDay = XmlIO.GetXMLNodeValue(xmlNode);
							break;
						case "expireson":
							expiresOn = XmlIO.GetXMLNodeValue(xmlNode);
							break;
						default:
							break;
					}
				}
			}
		}

		/// <summary>
		/// int.TryParse leaves pID at 0 for an empty or non-numeric id, which reaches the default
		/// case. Each case sets type, id, name and length on an edition taken from Editions and
		/// returns it.
		/// </summary>
		private SNEdition GetCurrentEdition()
		{
			SNEdition sedi;
			int pID;
			int.TryParse(productId, out pID);
			switch (pID)
			{
				case 100:
					sedi = Editions.FileSharing;
					sedi.DurationType = DurationType.Limited;
					sedi.ProductID = productId;
					sedi.Name = productName;
					// IsTrial depends on productType, so type "0" takes the edition's trial length
					// and any other type gets 375 days.
					if(IsTrial) 
						sedi.Length = Editions.FileSharing.DaysTrialExpiresAfter;
					else
						sedi.Length = 375;
					break;
				case 103:
					sedi = Editions.FileSharing;
					sedi.DurationType = DurationType.Perpetual;
					sedi.ProductID = productId;
					sedi.Name = productName;
					// Perpetual editions use -1 as their length.
					sedi.Length = -1;
					break;
				case 130:
				case 129:
				case 122:
					sedi = Editions.BusinessEdition;
					sedi.DurationType = DurationType.Limited;
					sedi.ProductID = productId;
					sedi.Name = productName;
					if(IsTrial) 
						sedi.Length = Editions.BusinessEdition.DaysTrialExpiresAfter;
					else
						sedi.Length = 375;
					break;
				case 127:
					sedi = Editions.BusinessEdition;
					sedi.DurationType = DurationType.Perpetual;
					sedi.ProductID = productId;
					sedi.Name = productName;
					sedi.Length = -1;
					break;
				case 128:
					sedi = Editions.PersonalEdition;
					sedi.DurationType = DurationType.Perpetual;
					sedi.ProductID = productId;
					sedi.Name = productName;
					sedi.Length = -1;
					break;

				case 124:
				case 125:
				case 126:
				case 123:
					sedi = Editions.ManagerEdition;
					sedi.DurationType = DurationType.Perpetual;
					sedi.ProductID = productId;
					sedi.Name = productName;
					sedi.Length = -1;
					break;
				case 40:
					sedi = Editions.CTKollaborationEdition;
					sedi.DurationType = DurationType.Perpetual;
					sedi.ProductID = productId;
					sedi.Name = "c't Edition Kollaboration";
					// Length here follows DaysLeft, so it is -1 whenever expiresDay is not a
					// 14-character date.
					sedi.Length = DaysLeft();
					break;
				case 15:
					sedi = Editions.ZalneTiaEdition;
					sedi.DurationType = DurationType.Perpetual;
					sedi.ProductID = productId;
					sedi.Name = "WELVAVIA Zalnetia Edition";
					sedi.Length = -1;
					break;
				case 16:
					sedi = Editions.BusinessEdition;
					sedi.DurationType = DurationType.Limited;
					// Ids 16 and 17 reuse the business edition but carry fixed names and fixed
					// lengths of 120 and 30 days rather than productName.
					sedi.ProductID = productId;
					sedi.Name = "Press Edition";
					sedi.Length = 120;
					break;
				case 17:
					sedi = Editions.BusinessEdition;
					sedi.DurationType = DurationType.Limited;
					sedi.ProductID = productId;
					sedi.Name = "Extended Trial Edition";
					sedi.Length = 30;
					break;
				case 19:
					sedi = Editions.WindowsIntern0908Edition;
					sedi.DurationType = DurationType.Perpetual;
					sedi.ProductID = productId;
					sedi.Name = "WELVAVIA Windows Intern Edition";
					sedi.Length = -1;
					break;
				case 87:
					sedi = Editions.InternetIntern0908Edition;
					sedi.DurationType = DurationType.Perpetual;
					sedi.ProductID = productId;
					sedi.Name = "WELVAVIA Internet Intern Edition";
					sedi.Length = -1;
					break;
				case 88:
					sedi = Editions.ZalneTia0908Edition;
					sedi.DurationType = DurationType.Perpetual;
					sedi.ProductID = productId;
					sedi.Name = "WELVAVIA Zalnetia-Edition";
					sedi.Length = -1;
					break;
				case 10:
				    sedi = Editions.PCMagazinEdition;
				    sedi.DurationType = DurationType.Perpetual;
				    sedi.ProductID = productId;
				    sedi.Name = "PC Magazin-Edition";
				    sedi.Length = -1;
				    break;
				case 8:
				    sedi = Editions.ComputerHoyEdition;
				    sedi.DurationType = DurationType.Perpetual;
				    sedi.ProductID = productId;
				    sedi.Name = "Edición Computer Hoy";
				    sedi.Length = -1;
				    break;

				case 9:
				    sedi = Editions.PCActualEdition;
				    sedi.DurationType = DurationType.Perpetual;
				    sedi.ProductID = productId;
				    sedi.Name = "Edición PC Actual";
				    sedi.Length = -1;
				    break;
				case 7:
					sedi = Editions.CTEdition;
					sedi.DurationType = DurationType.Perpetual;
					sedi.ProductID = productId;
					sedi.Name = "c't-Edition";
					sedi.Length = -1;
					break;
				case 11:
				    sedi = Editions.Special;
				    sedi.DurationType = DurationType.Perpetual;
				    sedi.ProductID = productId;
				    sedi.Name = "Special Edition";
				    sedi.Length = -1;
				    break;
				default:
					// Any id not listed, including 0 from an id that failed to parse, lands on the
					// free edition.
					sedi = Editions.Free;
					sedi.DurationType = DurationType.Perpetual;
					sedi.ProductID = productId;
					sedi.Name = productName;
					sedi.Length = -1;
					break;
			}
			return sedi;
		}

		#endregion


	}
	#endregion

	#region "Registry IO"

	/// <summary>
	/// Maps the abbreviations HKLM, HKCU, HKCR, HKCC and HKUS to their hives; any other root is
	/// ignored.
	/// </summary>
	public class RegistryIO
	{
		public RegistryIO()
		{
		}

		/// <summary>
		/// Opens the key writable. An unknown root returns silently, a missing key is created only
		/// when create is true and otherwise reported, and errors are shown rather than thrown.
		/// </summary>
		public static void SetRegistryKeyValue(string root, string keyPath, string name, string val, bool create)
		{
			Microsoft.Win32.RegistryKey reg = null;

			try
			{
				switch (root)
				{
					case "HKLM":
						reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyPath, true);
						break;
					case "HKCU":
						reg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyPath, true);
						break;
					case "HKCR":
						reg = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(keyPath, true);
						break;
					case "HKCC":
						reg = Microsoft.Win32.Registry.CurrentConfig.OpenSubKey(keyPath, true);
						break;
					case "HKUS":
						reg = Microsoft.Win32.Registry.Users.OpenSubKey(keyPath, true);
						break;

					default:
						return;
				}

				if (reg != null)
				{
					reg.SetValue(name, val);
				}
				else if (create)
				{
					switch (root)
					{
						case "HKLM":
							reg = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(keyPath);
							break;
						case "HKCU":
							reg = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(keyPath);
							break;
						case "HKCR":
							reg = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(keyPath);
							break;
						case "HKCC":
							reg = Microsoft.Win32.Registry.CurrentConfig.CreateSubKey(keyPath);
							break;
						case "HKUS":
							reg = Microsoft.Win32.Registry.Users.CreateSubKey(keyPath);
							break;
						default:
							return;
					}

					// The value is stored as a string, since val is a string.
					reg.SetValue(name, val);
				}
				else
				{
					MessageBox.Show("Registry key not found: " + keyPath);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show("Error setting registry value: " + e.ToString());
			}
			finally
			{
				// The key is closed on every path, including after an error.
				if (reg != null)
					reg.Close();
			}
		}

		/// <summary>
		/// Returns "" for an unknown root, a missing key or a missing value. The key is opened
		/// writable even to read it, so a key without write access throws, and that is reported as
		/// an error with "" returned.
		/// </summary>
		public static string GetRegistryKeyValue(string root, string keyPath, string name)
		{
			string val = "";
			Microsoft.Win32.RegistryKey reg = null;

			try
			{
				switch (root)
				{
					case "HKLM":
						reg = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(keyPath, true);
						break;
					case "HKCU":
						reg = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(keyPath, true);
						break;
					case "HKCR":
						reg = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(keyPath, true);
						break;
					case "HKCC":
						reg = Microsoft.Win32.Registry.CurrentConfig.OpenSubKey(keyPath, true);
						break;
					case "HKUS":
						reg = Microsoft.Win32.Registry.Users.OpenSubKey(keyPath, true);
						break;

					default:
						return val;
				}

				if (reg != null)
				{
					// Any stored value is turned into text with ToString.
					if(reg.GetValue(name)!= null) val= reg.GetValue(name).ToString();
				}
				else
				{
					MessageBox.Show("Registry key not found: " + keyPath);
				}
			}
			catch (Exception e)
			{
				MessageBox.Show("Error getting registry value: " + e.ToString());
			}
			finally
			{
				if (reg != null)
					reg.Close();
			}

			return val;
		}

	}

	#endregion

	#region "XML IO"

	/// <summary>
	/// Every member is static; the public constructor is never needed for them.
	/// </summary>
	public sealed class XmlIO
	{
		#region Public functions

		public XmlIO()
		{}
		
		/// <summary>
		/// The XPath is evaluated from the document element. It has to select a text or attribute
		/// node, because setting Value on an element throws; any failure is rethrown to the caller.
		/// </summary>
		public static void UpdateSingleXmlValue(string filePath, string XPath, string Value)
		{
			XmlDocument myXmlDoc = new XmlDocument();
			myXmlDoc.XmlResolver = null;
			Stream stream = null;

			try
			{

				//if file of xml to update doesn't exist, throw
				if (!File.Exists(filePath))
				{
					throw new Exception("Can't find file to update: " + filePath);
				}

				//load xml from file
				stream = FileIO.OpenStreamReadWithoutLock(filePath);
				myXmlDoc.Load(stream);
				// The stream is closed before Save so the same file can be rewritten.
				stream.Close();
				
				XmlNode nodeToUpdate = myXmlDoc.DocumentElement.SelectSingleNode(XPath);
				//if node doesn't exist, throw new exception
				if (nodeToUpdate == null)
				{
					throw new Exception("Can't find node to update");
				}

				//update node's value
				nodeToUpdate.Value = (Value == null) ? "" : Value;

				//save file with updated xml
				myXmlDoc.Save(filePath);
			}
			catch (Exception ex)
			{
				throw ex;
			}

		}


		/// <summary>
		/// Returns the first child's value, so &lt;a&gt;text&lt;/a&gt; gives "text" and an empty
		/// element gives "". If the first child is an element, its Value is null and ToString
		/// throws.
		/// </summary>
		public static string GetXMLNodeValue(XmlNode node)
		{
			if (node.FirstChild != null)
			{
				return node.FirstChild.Value.ToString();
			}
			else
			{
				return "";
			}
		}

		/// <summary>
		/// Returns empty when the node is null or has no attribute of that name.
		/// </summary>
		public static string GetXMLAttributeValue(XmlNode oXMLNode, string strAttributname)
		{
			string strValue = string.Empty;

			if (oXMLNode != null && oXMLNode.Attributes.GetNamedItem(strAttributname) != null)
			{
				strValue = oXMLNode.Attributes.GetNamedItem(strAttributname).Value;
			}

			return strValue;
		}

		/// <summary>
		/// Looks only at the document's top-level nodes and their direct children, adding their
		/// attributes to the caller's table; Hashtable.Add throws on a name that is already
		/// present.
		/// </summary>
		public static Hashtable GetContentAsHashtable(XmlDocument xmlDoc, Hashtable ht)
		{
			foreach (XmlNode xmlNode in xmlDoc)
			{
				if (xmlNode.Attributes != null)
				{
					foreach (XmlAttribute attr in xmlNode.Attributes)
					{
						ht.Add(attr.Name, attr.Value);
					}
				}

				if (xmlNode.HasChildNodes)
				{
					foreach (XmlNode childNode in xmlNode.ChildNodes)
					{
						if (childNode.Attributes != null)
						{
							foreach (XmlAttribute attr2 in childNode.Attributes)
							{
								ht.Add(attr2.Name, attr2.Value);
							}
						}
					}
				}
			}
			return ht;
		}

		/// <summary>
		/// Writes the document as indented text through a string writer.
		/// </summary>
		public static string GetContentAsString(XmlDocument xmlDoc)
		{
			System.IO.StringWriter		stringWriter;
			System.Xml.XmlTextWriter		xmlWriter;

			stringWriter = new System.IO.StringWriter();
			xmlWriter = new System.Xml.XmlTextWriter(stringWriter);
			xmlWriter.Formatting = System.Xml.Formatting.Indented;
			xmlDoc.WriteTo(xmlWriter);
			xmlWriter.Flush();
			return stringWriter.ToString();
		}


		/// <summary>
		/// Adds an element named param with name and value attributes, created in the parent's own
		/// document.
		/// </summary>
		public static void AddParam(XmlElement parent, string sName, string sValue)
		{
			XmlElement elem = parent.OwnerDocument.CreateElement("param");
			elem.SetAttribute("name", sName);
			elem.SetAttribute("value", sValue);
			parent.AppendChild(elem);
		}

		/// <summary>
		/// EncodeName escapes characters that are not allowed in XML names, such as spaces, as
		/// _xHHHH_ sequences; it does not escape text content.
		/// </summary>
		public static string XmlEncode(string input)
		{
			return System.Xml.XmlConvert.EncodeName(input);
		}

		#endregion
	}
}
#endregion
