/*
 * Sends and receives a request for a single record as a small XML message between peers. The
 * three-argument constructor sets the network, folder and record IDs for SendMessage. SendMessage
 * adds the current date and this peer's ID and name, turns the document into text and hands it to
 * the P2P processor for the network's preferred peer. The parameterless constructor is for the
 * receiving side, where ReadMessage fills every field from the text and the read-only properties
 * expose the values.
 */
using System;
using System.Xml;
using BELVITOR;

namespace BELLEBEX
{
	public class OLRequestItemMessage
	{
		private string networkID;
		private string folderID;
		private string recordID;
		private string peerID;
		private string peerName;
		private DateTime date;
		
		public OLRequestItemMessage()
		{
		}

		public OLRequestItemMessage(string nID, string fID, string rID)
		{
			networkID = nID;
			folderID = fID;
			recordID = rID;
		}
		
		/// <summary>
		/// Returns true only if the P2P send reports success. It returns false when no preferred
		/// peer is found or when any step throws, and the exception is logged.
		/// </summary>
		public bool SendMessage()
		{
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				XmlProcessingInstruction PI = xmlDoc.CreateProcessingInstruction("xml", "version='1.0' encoding='UTF-8'");
                xmlDoc.AppendChild(PI);

				XmlElement root = xmlDoc.CreateElement("requestItem");
				root.SetAttribute("networkID", networkID);
				root.SetAttribute("folderID", folderID);
				root.SetAttribute("recordID", recordID);
				// Written with GetDateAsString1 so that ReadMessage can turn it back into a
				// DateTime with the matching ConvertStringtoDate1.
				root.SetAttribute("date", DateIO.GetDateAsString1());
				root.SetAttribute("peerID", SyncInfo.Instance.ThisPeer.PeerID);
				root.SetAttribute("peerName", SyncInfo.Instance.ThisPeer.PeerName);
				xmlDoc.AppendChild(root);

				System.IO.StringWriter sw = new System.IO.StringWriter();
				XmlTextWriter xmlTW = new XmlTextWriter(sw);
				xmlDoc.WriteTo(xmlTW);
				string txtMessage = sw.ToString();
                                                
				
				SNNetworkPeer peer = SyncInfo.Instance.GetPreferredPeerForRequestItemMessage(networkID);
                if (peer == null)
				{
					SyncInfo.Instance.InfoLog.WriteTrace("OLRequestItemMessage.Write: request for record that no online peer has.", false);

					return false;
				}
				
				return SyncInfo.Instance.P2PProcessor.SendSyncMessage(txtMessage, peer.P2PPeerID);
			}
			catch (Exception ex)
			{
				SyncInfo.Instance.InfoLog.Write("OLRequestItemMessage.Write failed. " + ex.ToString(),true);
				return false;
			}
		}

		public bool ReadMessage(String messageTxt)
		{
			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				// A missing element or attribute makes SelectSingleNode or GetNamedItem return
				// null, and the following .Value access throws into the catch. Fields read before
				// the failing one keep their new values.
				xmlDoc.LoadXml(messageTxt);
				
				networkID = xmlDoc.SelectSingleNode("requestItem").Attributes.GetNamedItem("networkID").Value.ToString();
				folderID = xmlDoc.SelectSingleNode("requestItem").Attributes.GetNamedItem("folderID").Value.ToString();
				recordID = xmlDoc.SelectSingleNode("requestItem").Attributes.GetNamedItem("recordID").Value.ToString();

				string statusUpdateDateText = xmlDoc.SelectSingleNode("requestItem").Attributes.GetNamedItem("date").Value.ToString();
				date = DateIO.ConvertStringtoDate1(statusUpdateDateText);

				peerID = xmlDoc.SelectSingleNode("requestItem").Attributes.GetNamedItem("peerID").Value.ToString();
				peerName = xmlDoc.SelectSingleNode("requestItem").Attributes.GetNamedItem("peerName").Value.ToString();
			}
			catch (Exception ex)
			{
				SyncInfo.Instance.InfoLog.Write("OLRequestItemMessage.ReadMessage failed. " + ex.ToString() + " message: " + messageTxt, true);
				return false;
			}

			return true;
		}

		public string NetworkID
		{
			get { return networkID; }
		}

		public string FolderID
		{
			get { return folderID; }
		}

		public string RecordID
		{
			get { return recordID; }
		}

		public string PeerID
		{
			get { return peerID; }
		}
		
		public string PeerName
		{
			get { return peerName; }
		}
	}
}
