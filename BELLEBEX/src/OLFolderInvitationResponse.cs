/*
 * Represents a response invitation that is either loaded from an encrypted file or built in memory
 * and written out. The loading constructor decrypts the file text with SyncInfo's OLProcessor,
 * then reads ids and a data file count from the root element and the author id from the first
 * peers/peer element. The building constructor fills the same base fields, and Save assembles the
 * XML as a string, encrypts it and writes it under InvitationPath. The file name is made from
 * SmallID and the author peer id.
 */
using System;
using System.IO;
using System.Text;

using System.Xml;
using BELVITOR;


namespace BELLEBEX
{
	/// <summary>
	/// Summary description for OLFolderInvitationResponse.
	/// </summary>
	public class OLFolderInvitationResponse : OLInvitation
	{
		/// <summary>
		/// Creates InvitationResponse from the file
		/// </summary>
		/// <param name="invitationPath">path of the response file created by the Web service</param>
		public OLFolderInvitationResponse( string invitationPath)
		{
			XmlDocument xmldoc = new XmlDocument();
			try
			{
				// A failure in decryption, parsing or a missing attribute goes to the catch below,
				// which logs it and rethrows it.
				xmldoc.LoadXml(EncryptionIO.DecryptString(FileIO.ReadTextFileWithoutLock(invitationPath),SyncInfo.Instance.OLProcessor,true,false));
				this.InvitationID = xmldoc.DocumentElement.Attributes.GetNamedItem("invitationId").Value.ToString();
				// The type is set to SinglePartners whatever the file contains.
				this.InvitationType = OLInvitation.OPSInvitationType.SinglePartners;
				this.InvitationPath = invitationPath;
				this.SmallID = xmldoc.DocumentElement.Attributes.GetNamedItem("smallId").Value.ToString();
				this.CountOfDataFiles = Convert.ToInt32(xmldoc.DocumentElement.Attributes.GetNamedItem("countofDataFiles").Value);
				// local-name() matches the elements whatever namespace they are in, including the
				// x-schema default namespace that Save puts on the root; only the first peer is
				// read.
				XmlNode idnode = xmldoc.SelectSingleNode("//*[local-name()='peers']/*[local-name()='peer']");
				this.AuthorPeerId = idnode.Attributes.GetNamedItem("peerId").Value.ToString();
			}
			catch(Exception ex)
			{
				SyncInfo.Instance.InfoLog.Write("@Error:OLFolderInvitationResponse - FileName: "+ex.ToString(),true);
				throw ex;
			}
		}

		/// <summary>
		/// InvitationID gets a fresh GUID, but Save writes m_NetworkID into the invitationId
		/// attribute, so a file loaded back reports the network id as its InvitationID.
		/// </summary>
		public OLFolderInvitationResponse(OLInvitation.OPSInvitationType oType, string invitationPath, string smallId,
			int countofDataFiles, string networkID)
		{
			this.InvitationID = System.Guid.NewGuid().ToString();
			this.InvitationType = oType;
			this.InvitationPath = invitationPath;
			this.CountOfDataFiles = countofDataFiles;
			this.m_NetworkID = networkID;
			this.SmallID = smallId;
			this.AuthorPeerId = SyncInfo.Instance.ThisPeer.PeerID;
			this.PeerId = "none";
			this.m_Header = new OLInvitationHeader();
		}

		public void Save()
		{
			StringBuilder sb = new StringBuilder(String.Empty);
			sb.Append("<Invitation xmlns=\"x-schema:Response.xml\" invitationId=\"");
			sb.Append(this.m_NetworkID);
			sb.Append("\" type=\"BriefCaseResponse\" smallId=\"");
			sb.Append(this.SmallID);
			sb.Append("\" countofDataFiles=\"");
			sb.Append(this.CountOfDataFiles);
			sb.Append("\">");
			// CreateNewHeader also stamps the header's created and modified dates with the current
			// UTC time.
			sb.Append(m_Header.CreateNewHeader(AuthorPeerId));
			// The peers element holds one peer element with the author peer id. The
			// loading constructor needs a peers/peer node with a peerId.
			sb.Append("<peers><peer peerId=\"");
			sb.Append(this.AuthorPeerId);
			sb.Append("\"/></peers></Invitation>");
			// Example: path C:\Inv, SmallID 12 and author P1 give C:\Inv\12.X_P1.xml.
			this.InvitationFileName = this.InvitationPath+"\\"+this.SmallID+".X_"+AuthorPeerId+".xml";
			string temp = EncryptionIO.EncryptString(sb.ToString(),SyncInfo.Instance.OLProcessor);
			// A StreamWriter built from a path overwrites any existing file with that name, and
			// the catch covers only the write, not opening the file.
			using(StreamWriter sw = new StreamWriter(this.InvitationFileName))
			{
				try
				{
					sw.Write(temp);
					SyncInfo.Instance.InfoLog.WriteTrace("OLFolderInvitation - Saving the invitation at "+this.InvitationFileName,false);
				}
				catch(Exception ex)
				{
					SyncInfo.Instance.InfoLog.Write("@Error:Invitation::Save - "+ex.ToString(),true);
					throw ex;
				}
		
			}

		}

		#region Misc. Operations
		public OLInvitationHeader Header
		{
			get{ return this.m_Header;}
		}
		#endregion
		#region Data Member
		private OLInvitationHeader m_Header;
		private string m_NetworkID;
		#endregion
	}
}
