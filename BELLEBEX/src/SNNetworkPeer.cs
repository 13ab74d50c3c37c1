/*
 * Represents one member of a P2P team through the team's per-peer custom data string, which holds
 * a single NetworkPeer XML element. An instance is built either from the local SNThisPeer or by
 * parsing an existing Peer's custom data with ReadNetworkPeerInfo. CreateNetworkPeerInfo writes
 * the attribute set that ReadNetworkPeerInfo reads, and WritePeerCustomData pushes that XML back
 * through the shared SyncInfo.Instance.P2PProcessor. SetLicense replaces the license, adjusts the
 * role to what it allows and republishes.
 */
using System;
using System.Xml;
using System.IO;

using P2PProcessor;

using BELVITOR;
using BELDADEX;

namespace BELLEBEX
{
	public class SNNetworkPeer
	{
		private string userEmail;
		private string userName;
		private string userID;
		private string peerName;
		private string peerID;
		private NetworkPeerRights rights;
		private NetworkPeerLicenseInfo licenseInfo;
		private bool isIntegrated;
		/// <summary>
		/// Never assigned in this class; stays false until a caller sets OnlineState.
		/// </summary>
		private bool onlineState;
		private NetworkPeerStatus status;
		private ulong p2pPeerID;
		private bool responseWithMessage;
		private string invitedEmail;
		private Role role;
		private string version			= string.Empty;
		private string lastCustomData	= string.Empty;

		/// <summary>
		/// Builds the entry for a peer from the local peer's identity. Manager, Admin and Creator
		/// get NetworkPeerRights(true), every other role false. Without a loaded SyncInfo license,
		/// licenseInfo stays null; CreateNetworkPeerInfo then throws on it and ToXml returns an
		/// empty string.
		/// </summary>
		[CLSCompliant(false)]
        public SNNetworkPeer(SNThisPeer peer, Role peerRole, string invitedEmail, ulong peerUniqueID)
		{
			userEmail						= peer.EmailAddress;
			userName						= peer.UserName;
			userID							= peer.UserID;
			peerName						= peer.PeerName;
			peerID							= peer.PeerID;
			bool peerSourceOrFinal = false;
			switch (peerRole)
			{
				case Role.Manager:
				case Role.Admin:
				case Role.Creator:
					peerSourceOrFinal = true;
					break;
				default:
					break;
			}
			rights							= new NetworkPeerRights(peerSourceOrFinal);
            role                    = peerRole;
            if (SyncInfo.Instance.LicenseInfo != null)
            {
                licenseInfo = new NetworkPeerLicenseInfo(SyncInfo.Instance.LicenseInfo);
            }
			isIntegrated					= true;
			p2pPeerID						= peerUniqueID;
			status							= NetworkPeerStatus.Initialized;
			version							= string.Empty;
			responseWithMessage				= true;
            this.invitedEmail           = invitedEmail;
        }

        /// <summary>
        /// Builds a peer from the custom data stored for it in the team. The UniqueId taken here is
        /// overwritten by the XML's PeerUniqueID attribute. If parsing fails part way, the catch
        /// only logs, so fields read before the failure keep their values and the rest stay at
        /// defaults.
        /// </summary>
        [CLSCompliant(false)]
        public SNNetworkPeer(Team team,Peer peer)
		{
			XmlDocument doc				= new XmlDocument();
			isIntegrated					= true;
            p2pPeerID                   = peer.UniqueId;
            string peerCustomData		= peer.GetCustomData(team.UniqueId);
			lastCustomData				= peerCustomData;
			if(peerCustomData != string.Empty)
			{
				try
				{
					doc.LoadXml(peerCustomData);
					XmlNode peerNode		= doc.SelectSingleNode("NetworkPeer");
					ReadNetworkPeerInfo(peerNode);
					try
					{
						version						= peer.Version;
						// Messages are answered only when VersionIO.EqualOrHigher reports the peer
						// version at least 4.8.1.3239; an empty version or an exception while
						// reading it turns this off.
						if(version != string.Empty)
						{
							responseWithMessage		= VersionIO.EqualOrHigher(version,"4.8.1.3239");
						}
						else
						{
							responseWithMessage		= false;
						}
					}
					catch(Exception ex)
					{
						SyncInfo.Instance.InfoLog.Write("PeerVersion "+ex.ToString(),true);
						version					= string.Empty;
						responseWithMessage		= false;
					}
					// When the entry is this machine's own peer and its stored license key or
					// edition type no longer matches the loaded license, it is refreshed and
					// republished without a warning.
					if(SyncInfo.Instance.LicenseInfo!=null && SyncInfo.Instance.ThisPeer != null && SyncInfo.Instance.ThisPeer.PeerID == peerID)
					{
						if(licenseInfo.LicenseKey != SyncInfo.Instance.LicenseInfo.LicenseKey || licenseInfo.Type != SyncInfo.Instance.LicenseInfo.CurrentEdition.Type)
						{
							licenseInfo			= new NetworkPeerLicenseInfo(SyncInfo.Instance.LicenseInfo);
							WritePeerCustomData(team.UniqueId,false);
						}
					}
				}
				catch(Exception ex)
				{
					SyncInfo.Instance.InfoLog.Write("NetworkPeerConstructor "+peerCustomData+" "+ex.ToString(),true);
				}
			}
			else
			{
				// Empty custom data yields an Invalid peer with blank identity; the later
				// assignment leaves peerID empty, and role keeps its default.
				status					= NetworkPeerStatus.Invalid;
				peerID						= "InvalidPeerID";
				userEmail				= string.Empty;
				userName				= string.Empty;
				userID					= string.Empty;
				peerName					= string.Empty;
				peerID						= string.Empty;
				rights					= new NetworkPeerRights(false);
				licenseInfo					= null;
				version					= string.Empty;
				responseWithMessage			= false;
				invitedEmail				= string.Empty;
				SyncInfo.Instance.InfoLog.WriteTrace("EmptyPeerCustomData",true);
			}
		}

		/// <summary>
		/// EmailAddress is optional: a missing attribute makes GetNamedItem return null and the
		/// swallowed exception leaves userEmail unchanged. Status, UserName, UserID, PeerName,
		/// PeerID and PeerUniqueID are required; a missing one, or a value Enum.Parse or
		/// ulong.Parse rejects, throws to the caller.
		/// </summary>
		public void ReadNetworkPeerInfo(XmlNode node)
		{
			try
			{
				userEmail						= node.Attributes.GetNamedItem("EmailAddress").Value.ToString();
			}
			catch
			{}
			string tempStatus					= node.Attributes.GetNamedItem("Status").Value.ToString();
			status								= (NetworkPeerStatus)Enum.Parse(typeof(NetworkPeerStatus),tempStatus);
			userName							= node.Attributes.GetNamedItem("UserName").Value.ToString();
			userID								= node.Attributes.GetNamedItem("UserID").Value.ToString();
			peerName							= node.Attributes.GetNamedItem("PeerName").Value.ToString();
			peerID								= node.Attributes.GetNamedItem("PeerID").Value.ToString();
            string peerUniqueID             = node.Attributes.GetNamedItem("PeerUniqueID").Value.ToString();
            p2pPeerID                       = ulong.Parse(peerUniqueID);
            // A missing or unparseable Role becomes Role.Unknown instead of failing the read.
            XmlNode tempRole                = node.Attributes.GetNamedItem("Role");
            if (tempRole != null)
            {
                try
                {
                    role                    = (Role) Enum.Parse(typeof(Role), tempRole.Value);
                }
                catch
                {
                    role                    = Role.Unknown;
                }
            }
            else
            {
                role                        = Role.Unknown;
            }
            XmlNode tempEmailAddr           = node.Attributes.GetNamedItem("InvitedEmail");
            if (tempEmailAddr != null)
            {
                invitedEmail                = tempEmailAddr.Value;
            }
            else
            {
                //old entry use userEmail
                invitedEmail                = userEmail;
            }
			// Without a NetworkPeerRight child the previous rights object is kept, which after the
			// team constructor is none.
			XmlNode rightsNode				= node.SelectSingleNode("NetworkPeerRight");
			if(rightsNode != null)
			{
				rights						= new NetworkPeerRights(rightsNode);
			}
			XmlNode licenseNode				= node.SelectSingleNode("NetworkPeerLicenseInfo");
			licenseInfo						= new NetworkPeerLicenseInfo(licenseNode);
			if(peerUniqueID == string.Empty)
			{
				isIntegrated				= false;
			}
			else
			{
				isIntegrated				= true;
			}
		}

		/// <summary>
		/// Copies the peer's custom data, fetched fresh from the P2P processor rather than from
		/// lastCustomData, into fileName. A zero P2P id is logged and ignored, and null or empty
		/// data writes no file.
		/// </summary>
		[CLSCompliant(false)]
		public void WritePeerInfoToFile(ulong teamID,string fileName)
		{ 
			if (p2pPeerID ==0)
			{
				SyncInfo.Instance.InfoLog.Write("PeerUniqueIDUndefined",true);
				return;
			}
			IP2PProcessor l2p				= SyncInfo.Instance.P2PProcessor;
			string result					= l2p.GetPeerCustomData(teamID,p2pPeerID);
            if (result != null && result != string.Empty)
			{
				using(StreamWriter sw = new StreamWriter(fileName))
				{
					try
					{
						sw.Write(result);
					}
					catch(Exception ex)
					{
						throw ex;
					}
				}
			}
        }

		/// <summary>
		/// Output is a processing instruction carrying a version string followed by the NetworkPeer
		/// element, with no XML declaration. Any exception is logged and yields an empty string,
		/// which WritePeerCustomData would then publish.
		/// </summary>
		public string ToXml()
		{
			try
			{
				XmlDocument xmlDoc							= new XmlDocument();
				XmlProcessingInstruction procInstrDoc		= xmlDoc.CreateProcessingInstruction("SyncNinja","version=\"4.8.1.3154\"");
				xmlDoc.AppendChild(procInstrDoc);

				CreateNetworkPeerInfo(xmlDoc);
				StringWriter sw								= new StringWriter();
				XmlTextWriter tmpWriter							= new XmlTextWriter(sw);
				xmlDoc.WriteTo(tmpWriter);
				return sw.ToString();
			}
			catch
			{
				SyncInfo.Instance.InfoLog.Write("Unable to create networkpeerinfo xml.",true);
				return string.Empty;
			}
		}

		private void CreateNetworkPeerInfo(XmlDocument doc)
		{
			XmlElement networkPeerInfoNode				= doc.CreateElement("NetworkPeer");
			networkPeerInfoNode.SetAttribute("Status",this.Status.ToString());
			networkPeerInfoNode.SetAttribute("EmailAddress",userEmail);
            networkPeerInfoNode.SetAttribute("UserName", userName);
            networkPeerInfoNode.SetAttribute("UserID", userID);
            networkPeerInfoNode.SetAttribute("PeerName", peerName);
            networkPeerInfoNode.SetAttribute("PeerID", peerID);
            string tempUniqueID         = p2pPeerID.ToString();
            networkPeerInfoNode.SetAttribute("PeerUniqueID", tempUniqueID);
			// The "G" format writes the enum member's name, which ReadNetworkPeerInfo parses back
			// with Enum.Parse.
			networkPeerInfoNode.SetAttribute("Role",role.ToString("G"));
			networkPeerInfoNode.SetAttribute("InvitedEmail",invitedEmail);
			rights.AppendToXml(networkPeerInfoNode);
			licenseInfo.AppendToXml(networkPeerInfoNode);
			doc.AppendChild(networkPeerInfoNode);
		}

		/// <summary>
		/// lastCustomData is updated before the connection check, so it holds the intended XML even
		/// when P2PConnected fails and nothing is sent.
		/// </summary>
		[CLSCompliant(false)]
		public void WritePeerCustomData(ulong teamID,bool showWarning)
		{
			SyncInfo.Instance.InfoLog.WriteTrace("WritePeerCustomData "+ToString(),false);
			string peerInfo					= ToXml();
			lastCustomData				= peerInfo;
			if(!SyncInfo.Instance.P2PConnected(showWarning))
				return;
			SyncInfo.Instance.P2PProcessor.SCNSetPeerCustomData(teamID,p2pPeerID,peerInfo);
		}

		/// <summary>
		/// Example: an Admin given a license with AdminAllowed true becomes Manager; that Manager
		/// later given AdminAllowed false becomes Creator if creatorEmail equals userEmail ignoring
		/// case, otherwise Member. A Creator under AdminAllowed false stays Creator, since only
		/// Manager is demoted. The result is always published with a warning enabled.
		/// </summary>
		[CLSCompliant(false)]
		public void SetLicense(string creatorEmail,ulong teamID,LicenseInfo info)
		{
			SyncInfo.Instance.InfoLog.WriteTrace("SetLicense at "+this.ToString()+" teamID "+teamID.ToString(),false);
			SyncInfo.Instance.InfoLog.WriteTrace("AdminAllowed "+info.AdminAllowed.ToString()+ "Role "+role.ToString(),false);
			licenseInfo					= new NetworkPeerLicenseInfo(info);
			if(role == Role.Creator || role == Role.Admin)
			{
				if(info.AdminAllowed)
				{
					role					= Role.Manager;
					SyncInfo.Instance.InfoLog.WriteTrace("Set Role.Manager because AdminAllowed is true.",false);
				}
			}
			if(role == Role.Manager && !info.AdminAllowed)
			{
				//no managers allowed!
				if(creatorEmail != null && creatorEmail != string.Empty && creatorEmail.ToLower() == userEmail.ToLower())
				{
					role					= Role.Creator;
				}
				else
				{
					role					= Role.Member;
				}
				SyncInfo.Instance.InfoLog.WriteTrace("Set "+role.ToString(),false);
			}

			WritePeerCustomData(teamID,true);
		}

		/// <summary>
		/// Produces userName(peerName/peerID), as used in trace messages.
		/// </summary>
		public override string ToString()
		{
			return userName+"("+peerName+"/"+peerID+")";
		}



		public bool IsIntegrated
		{
			get{return isIntegrated;}
		}

		public NetworkPeerStatus Status
		{
			get{return status;}
			set{status = value;}
		}

        public string UserEmail
        {
            get{return userEmail;}
        }

		public string UserName
		{
			get{return userName;}
		}

		public string UserID
		{
			get{return userID;}
		}

		public string PeerName
		{
			get{return peerName;}
		}

		public string PeerID
		{
			get{return peerID;}
		}

		public NetworkPeerRights Rights
		{
			get{return rights;}
		}

		public NetworkPeerLicenseInfo LicenseInfo
		{
			get{return licenseInfo;}
		}

		/// <summary>
		/// True for the same three roles the first constructor gives source-or-final rights.
		/// </summary>
		public bool IsManager
		{
			get
			{
                if (role == Role.Manager)
                    return true;
                if (role == Role.Admin)
                    return true;
                return role == Role.Creator;
			}
        }

        [CLSCompliant(false)]
        public ulong P2PPeerID
        {
            get { return p2pPeerID; }
        }

        public bool OnlineState
        {
            get { return onlineState; }
            set { onlineState = value; }
        }

		public string Version
		{
			get{return version;}
		}

		public bool ResponseWithMessage
		{
			get{return responseWithMessage;}
		}

		public Role Role
		{
			get{return role;}
			set{role = value;}
		}

		/// <summary>
		/// Either the raw custom data read by the team constructor or the last XML built by
		/// WritePeerCustomData.
		/// </summary>
		public string LastCustomData
		{
			get{return lastCustomData;}
		}

		public string InvitedEmail
		{
			get{return invitedEmail;}
		}
	}
}
