/*
 * Builds and parses a peer's response to a request as an OLMessage XML document. The document
 * holds the response ID, type, creation time, network, request ID, notifications and author peer.
 * SyncResponseMessage returns it as plain text, and SyncResponseFile writes it to an encrypted
 * file. ReadResponseFile (which decrypts a file) and ReadResponseMessage (which takes text and a
 * receipt time) both end in the private parser. RemoveComplete hands the file path to the shared
 * removal list.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Security;
using BELVITOR;

namespace BELLEBEX
{
	public class OLResponse
	{
		/// <summary>
		/// Empty means no network. It is written as an empty network element and read back as
		/// empty, so the value survives a round trip.
		/// </summary>
		private string networkID = String.Empty;
		private BELLEBEX.OLRequest.SNRequestType responseType;
		private string responseID;
		private string requestID;
		private string authorName;
		private string authorID;
		private string notifications;
		private string responseCreated;
		private DateTime responseReceived;
		private string xmlFilePath;

		public OLResponse()
		{
			this.xmlFilePath = String.Empty;
		}

		/// <summary>
		/// Each new response gets a fresh GUID as its ID. This form leaves the network empty.
		/// </summary>
		public OLResponse(string requestID, string notifications, string authorID, string authorName)
		{
			this.responseID = System.Guid.NewGuid().ToString();
			this.requestID = requestID;
			this.authorName = authorName;
			this.authorID = authorID;
			this.notifications = notifications;
			this.xmlFilePath = String.Empty;
		}

		public OLResponse(string networkID, string requestID, string notifications, string authorID, string authorName)
		{
			this.responseID = System.Guid.NewGuid().ToString();
			this.networkID = networkID;
			this.requestID = requestID;
			this.authorName = authorName;
			this.authorID = authorID;
			this.notifications = notifications;
			this.xmlFilePath = String.Empty;
		}

		/// <summary>
		/// Stores the path before any check, so RemoveComplete can queue the file even when reading
		/// fails. Returns false if the file is missing, cannot be read unlocked, or decryption
		/// throws. Otherwise the file's creation time becomes the receipt time, and the parser's
		/// result is returned.
		/// </summary>
		public bool ReadResponseFile(string filePath)
		{
            this.xmlFilePath = filePath;
			string requestMessageText = String.Empty;

			try
			{
                if(!File.Exists(filePath))
                {
                    SyncInfo.Instance.InfoLog.WriteTrace("Failed to Read Response File. The response file does not exist. Message: " + xmlFilePath, false);
                    return false;
                }
                
                if (!FileIO.CheckForUnlockRead(filePath))
				{
					SyncInfo.Instance.InfoLog.WriteTrace("Could not read response file, though the file exists: " + filePath, false);

                    return false;
				}
				requestMessageText = EncryptionIO.DecryptString(FileIO.ReadTextFileWithoutLock(filePath), SyncInfo.Instance.OLProcessor, true, false);
			}
			catch (Exception ex)
			{
				SyncInfo.Instance.InfoLog.Write("Failed to Read Response File. " + filePath + " Error: " + ex.ToString(), true);
                return false;
			}
			
			this.responseReceived = System.IO.File.GetCreationTime(this.xmlFilePath);

			return ReadResponseMessage(requestMessageText);
		}

        /// <summary>
        /// For responses that arrive as text, the caller supplies the receipt time that
        /// ReadResponseFile would take from the file.
        /// </summary>
        public bool ReadResponseMessage(DateTime received, string message)
        {
            this.responseReceived = received;
            return ReadResponseMessage(message);
        }

		public string SyncResponseMessage(string networkID, OLRequest.SNRequestType srType)
		{
			this.responseCreated = DateIO.GetDateAsString1();
			this.responseType = srType;
			this.networkID = networkID;

			string txt = GetSyncResponseMessage(false);
			return txt;
		}

        /// <summary>
        /// Unlike SyncResponseMessage, this keeps the network ID given to the constructor and
        /// encrypts the text. The path is joined to the file name by plain concatenation, so it
        /// must end with a directory separator. The file name is built from the request ID and this
        /// peer's name.
        /// </summary>
        public string SyncResponseFile(string path, BELLEBEX.OLRequest.SNRequestType srTyp)
		{
			this.responseCreated = DateIO.GetDateAsString1();
			this.responseType = srTyp;

			string txt = GetSyncResponseMessage(true);

			this.xmlFilePath = path + SyncInfo.GetResponseFilenamebyID(this.requestID, SyncInfo.Instance.ThisPeer.PeerName);
			
			// StreamWriter creates the file or overwrites an existing one. Write errors are logged
			// and then rethrown to the caller.
			using( StreamWriter sw = new StreamWriter(this.xmlFilePath))
			{
				try
				{
					sw.Write(txt);
				}
				catch(Exception ex)
				{
					SyncInfo.Instance.InfoLog.Write("OLRequest.SyncResposneFile: File.Create: "+ex.ToString(), true);
					throw ex;
				}
			}
            SyncInfo.Instance.InfoLog.WriteClone(this.xmlFilePath, "Response File");

			return this.xmlFilePath;
		}

        public void RemoveComplete(OLNetwork net)
        {
            // An empty path means no file was read or written, so there is nothing to queue. The
            // Contains check keeps the same path from being added twice.
            if (this.xmlFilePath != string.Empty)
            {
                if (!SyncInfo.Instance.Dl.PathsToRemove.Contains(this.xmlFilePath))
                {
                    // The list is shared through SyncInfo, so the add is done under a lock on it.
                    lock (SyncInfo.Instance.Dl.PathsToRemove)
                    {
                        SyncInfo.Instance.Dl.PathsToRemove.Add(this.xmlFilePath, net.NetworkID);                        
                    }
                }
            }
        }
                      
		private string GetSyncResponseMessage(bool encrypt)
		{
			StringBuilder sb = new StringBuilder(String.Empty);
			
			sb.Append("<OLMessage>");
			
			// Values are XML-escaped before concatenation so that ReadResponseMessage can parse
			// them.
			string[] res = {"<response status='info' ", "id='", SecurityElement.Escape(responseID), "' ", "type='", responseType.ToString(),
				  "' created='", SecurityElement.Escape(responseCreated), "' >"	};
			sb.Append(String.Concat(res));

			if(networkID == String.Empty)
			{
                sb.Append("<network/>");
			}
			else
			{
				sb.Append("<network id='" + SecurityElement.Escape(networkID) + "'/>"); 
			}

			sb.Append("<request id='" + SecurityElement.Escape(requestID) + "'/>");
			sb.Append("<notifications>" + SecurityElement.Escape(notifications) + "</notifications>");				
			sb.Append("<peer id='" + SecurityElement.Escape(authorID) + "' name='" + SecurityElement.Escape(authorName) + "'/>");
			sb.Append("</response>");
			sb.Append("</OLMessage>");

			// The encrypted form is what SyncResponseFile writes; the plain form is what
			// SyncResponseMessage returns.
			if (encrypt)
			{
				return EncryptionIO.EncryptString(sb.ToString(), SyncInfo.Instance.OLProcessor);
			}

			return sb.ToString();
		}
		

		/// <summary>
		/// A missing node or attribute makes a lookup return null and the .Value access throw. Any
		/// incomplete message therefore returns false after a trace entry, and fields set before
		/// the failure keep their new values.
		/// </summary>
		private bool ReadResponseMessage(string txt)
		{
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				xmlDoc.LoadXml(txt);
				
				this.responseID = xmlDoc.SelectSingleNode("OLMessage/response").Attributes.GetNamedItem("id").Value.ToString();	
				
                if (xmlDoc.SelectSingleNode("OLMessage/response/network").Attributes.GetNamedItem("id") != null)
				{
					this.networkID = xmlDoc.SelectSingleNode("OLMessage/response/network").Attributes.GetNamedItem("id").Value.ToString();
				}
                else
				{
					this.networkID = string.Empty;
				}

				// The type attribute holds the enum name written by GetSyncResponseMessage, which
				// OLRequest.getRequestType turns back into the enum.
				this.responseType = OLRequest.getRequestType(xmlDoc.SelectSingleNode("OLMessage/response").Attributes.GetNamedItem("type").Value);
				this.responseCreated = xmlDoc.SelectSingleNode("OLMessage/response").Attributes.GetNamedItem("created").Value.ToString();
				this.requestID = xmlDoc.SelectSingleNode("OLMessage/response/request").Attributes.GetNamedItem("id").Value.ToString();
				this.authorID = xmlDoc.SelectSingleNode("OLMessage/response/peer").Attributes.GetNamedItem("id").Value.ToString();	
				this.authorName = xmlDoc.SelectSingleNode("OLMessage/response/peer").Attributes.GetNamedItem("name").Value.ToString();

                // Notifications are not read from the message, so after any successful parse this
                // property is empty.
                this.notifications = string.Empty;
			}

			catch (Exception ex)
			{
				SyncInfo.Instance.InfoLog.WriteTrace("Failed to Read Response Message. " + ex.ToString(), true);
				return false;
			}
			
			return true;
		}
		
		public string RequestID
		{
			get {return this.requestID;}
		}

		public string AuthorName
		{
			get {return this.authorName;}
		}

		public string AuthorID
		{
			get {return this.authorID;}
		}

		public string Notifications
		{
			get {return this.notifications;}
		}

		public string ResponseCreated
		{
			get {return this.responseCreated;}
		}

		public DateTime ResponseReceived
		{
			get {return this.responseReceived;}
		}

		public OLRequest.SNRequestType ResponseType
		{
			get {return this.responseType;}
		}

		public string XMLFilePath
		{
			get {return this.xmlFilePath;}
		}

		public string NetworkID
		{
			get { return this.networkID; }
		}
	}
}
