/*
 * Ties a local private network file to a P2P team, and stages a network from a received invitation
 * until it is joined or declined. The first constructor rebuilds state from an existing file. The
 * second creates a brand-new team from folder and store XML. The third stages a network from an
 * invitation with status unknown. JoinIntegrated and DeclineInvitation act only on that unknown
 * state: one joins the team and the other rejects the invitation and deletes the file.
 * RemoveFolder and RemoveFolderInvitation rewrite the team's custom-data XML in place and store it
 * back on the team.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using Microsoft.Win32;

using BELDADEX;
using BELVITOR;
using P2PProcessor;
using OLProcessor;

namespace BELLEBEX
{
	public partial class OLNetwork
	{
		#region Private and Internal Variables
		internal bool							isProcessing = false;

		private NetworkType 					networkType;
		private NetworkStatus					networkStatus;
		private string							networkName;
		private string							networkID;
		private string							ownerEmail;
		private string							userName;
		private string							userID;
		private string							peerName;
		private string							peerID;
		private ArrayList						networkFolders; 
		private string							storeName;
		private OLStoreInfo						storeInfo = new OLStoreInfo();
		private ArrayList						foldersList;
		private ArrayList						pendingFolders = new ArrayList();
		private ArrayList						pendingPeers = new ArrayList();
		private ArrayList						pendingInvites = new ArrayList();
		private ArrayList						peerList;
		/// <summary>
		/// Holds the result of the last UpdatePeerList call, except after a failed join, where
		/// JoinIntegrated forces it to true.
		/// </summary>
		private bool							peerListValid;
		private SNNetworkPeer					thisPeer;
		private string							privateFilePath;
		/// <summary>
		/// Built as the configured file sharing root plus a directory separator plus networkID, and
		/// reset to empty while a network is only staged or after a failed join.
		/// </summary>
		private string							fileSharingPath;
		private OLInitialData					initialData;
		private Hashtable						peerTable;
		private bool							firstUpdate = true;
		private Team							p2pTeam;
        /// <summary>
        /// Taken from the invitation in the invitation constructor.
        /// </summary>
        private string                          hostName = string.Empty;
        private string                          hostID = string.Empty;
        private Role                            invitedRole = Role.Undefined;
        /// <summary>
        /// Zero means no team; JoinIntegrated treats a zero teamID after the join attempt as a
        /// failure.
        /// </summary>
        private ulong							teamID;
		/// <summary>
		/// Refreshed by name lookup in JoinIntegrated and DeclineInvitation rather than reused from
		/// the constructor.
		/// </summary>
		private Invitation						receivedInvitation;
		/// <summary>
		/// True only after a file load, a team creation or an invitation load fully succeeds; early
		/// returns leave it false.
		/// </summary>
		private bool							loaded;
		private ArrayList						mobilePeers = new ArrayList();
		private ArrayList						notMobilePeers = new ArrayList();
		private Hashtable						folderInitialData;
		private bool							importIntoExisting;
		private bool							isManager;
		private string							invitedEmail = string.Empty;
		private bool							encryptedData;
		#endregion

		#region Public Methods
		/// <summary>
		/// Reloads a network from its private file; the caller should check loaded, because a
		/// failed load returns early with the peer list marked invalid and the later fields left at
		/// their defaults.
		/// </summary>
		public OLNetwork(string strPNFPath)
		{
			try
			{
				//reload private network file
				SyncInfo.Instance.InfoLog.WriteTrace("\tField:\tPNF Path = " + strPNFPath + " --\tEntered", false);
				privateFilePath = strPNFPath;
				bool blnOk = LoadNetworkInfoFile(strPNFPath);
				loaded = blnOk;
				// Peer info and invitations are not read when the file could not be loaded.
				if(!blnOk)
				{
					peerListValid = false;
					return;
				}
				//reload all peer info
				ReadAllPeerInfo();
				peerListValid = UpdatePeerList();
				// Pending invitations are checked only for a network whose status is présent.
				if(networkStatus == NetworkStatus.présent)
				{
					CheckInvitations();
				}
			}
			catch (Exception pErr)
			{
				SyncInfo.Instance.InfoLog.Write("exception = " + pErr.ToString(), true);
				// Every exception is logged first, then passed on to the caller.
				throw pErr;
			}
		}

		public OLNetwork(string strNewNetworkName, string foldersAsXml, string storeAsXml, string strNewProfileName)
		{
			//this form uses the full constructor along with whatever folder and store info the OLNetManager gives it
			SyncInfo.Instance.InfoLog.WriteTrace("\tField:\tNetwork Name = " + strNewNetworkName + " -- " + "\tField:\tFoldersAsXml = " + foldersAsXml + " -- " + "\tField:\tstoreAsXml = " + storeAsXml + " -- " + "\tField:\tUser ID = " + strNewProfileName + " --\tEntered", false);

            try
			{
				this.peerListValid = false;
				networkType = NetworkType.Integrated;
				networkStatus = NetworkStatus.présent;
				networkName = strNewNetworkName;
				ownerEmail = SyncInfo.Instance.ThisPeer.EmailAddress;
				userName = SyncInfo.Instance.ThisPeer.UserName;
				userID = SyncInfo.Instance.ThisPeer.UserID;
				peerName = SyncInfo.Instance.ThisPeer.PeerName;
				peerID = SyncInfo.Instance.ThisPeer.PeerID;
				// The new GUID serves three purposes: it names the sharing folder, it forms the
				// team name suffix "name -- id", and it locates the private file after the try
				// block.
				networkID = System.Guid.NewGuid().ToString();
				storeInfo = new OLStoreInfo(storeAsXml);
				storeName = storeInfo.Name;
				foldersList = GetFoldersListByXML(foldersAsXml);
				networkFolders = foldersList;
                this.fileSharingPath = SyncInfo.Instance.IniData.FileSharingPath + System.IO.Path.DirectorySeparatorChar.ToString() + networkID;
                // An existing folder is only logged; creation carries on and uses it.
                if (System.IO.Directory.Exists(fileSharingPath))
                {
                    SyncInfo.Instance.InfoLog.Write("\tError:\tFolder already exists on the file sharing path = " + fileSharingPath, false);
                }
                string strPassword = this.GetPasswordFromStore();
                // The creator becomes Administrateur only when the license allows admins,
                // otherwise WriteEntitle.
                Role tmpRole;
                if (SyncInfo.Instance.LicenseInfo.AdminAllowed)
					tmpRole = Role.Administrateur;
                else
					tmpRole = Role.WriteEntitle;
                this.thisPeer = new SNNetworkPeer(SyncInfo.Instance.ThisPeer, tmpRole, SyncInfo.Instance.ThisPeer.EmailAddress, SyncInfo.Instance.P2PProcessor.PeerUniqueId);
                string strMemberInfo = thisPeer.ToXml();
                // Without a P2P connection the constructor returns early: no team, no private
                // file, loaded stays false.
                if(!SyncInfo.Instance.P2PConnected(true))
                {
                    return;
                }
                SyncInfo.Instance.InfoLog.WriteTrace("\tCalling:\tP2PProcessor.SCNCreateNewTeam(" + strNewNetworkName + " -- " + networkID + ", " + fileSharingPath + ", " + "********" + ", " + strMemberInfo + ")", false);
                // The team name combines the display name and the GUID, e.g. "Sales -- 1b2c...";
                // JoinIntegrated and DeclineInvitation later find invitations through P2PTeamName.
                p2pTeam = SyncInfo.Instance.P2PProcessor.SCNCreateNewTeam(strNewNetworkName + " -- " + networkID, fileSharingPath, strPassword, strMemberInfo, false, 0, 0, 0, OversizeLimitAction.Undefined);
                // A failed team creation also returns early, so nothing below runs and loaded
                // stays false.
                if (p2pTeam == null)
                {
                    SyncInfo.Instance.InfoLog.Write("\tError:\tSyncInfo.SCNCreateNewTeam() failed.  ErrorDescription = " + SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
                    return;
                }
				else
				{
					teamID = p2pTeam.UniqueId;
				}
				//team was created, so we need to notice ourselves
                thisPeer.OnlineState = true;
                thisPeer.OnlineState = true;

			}
			catch (Exception pErr)
			{
				SyncInfo.Instance.InfoLog.Write("exception = " + pErr.ToString(), true);
				throw pErr;
			}

			//finish up, finally create our private network file for this network
			privateFilePath = SyncInfo.Instance.GetOLNetworkPrivateFileByID(networkID);

			// The peer list starts empty before the first file write; ReadAllPeerInfo and
			// UpdatePeerList then fill it.
			peerList = new ArrayList();
			WritePrivateNetworkFile(true);
			ReadAllPeerInfo();

			//update the peer-list to reflect everything we're about to do before we do it.
			//later we'll update the list again upon acceptance.
			peerListValid = UpdatePeerList();

			//since we're creating it, this makes for an easy assumption
			networkStatus = NetworkStatus.présent;
			loaded = true;
		}

        [CLSCompliant(false)]
        public OLNetwork(P2PProcessor.Invitation invitation)
		{
			try
			{
				peerListValid = false;
				// Status unknown marks an invitation that has not been answered; JoinIntegrated
				// and DeclineInvitation both require it.
				networkStatus = NetworkStatus.unknown;
				networkType = NetworkType.Integrated;

                //Setup as much as we can from the invitation,
                //we will be asking for the rest of the info
                //when accepting the invitation in the UI
                p2pTeam = null;
                teamID = invitation.TeamID;
                this.receivedInvitation = invitation;

                hostName = invitation.HostName;
                // Identity, store, folder and peer fields are blanked so that LoadFromInvitation
                // is the only source for them.
                this.networkID = string.Empty;
                this.networkName = string.Empty;
                this.ownerEmail = string.Empty;
                this.userName = string.Empty;
                this.userID = string.Empty;
                this.peerName = string.Empty;
                this.peerID = string.Empty;
                this.storeName = string.Empty;
                this.networkFolders = null;
                this.storeInfo = null;
                this.foldersList = null;
                this.peerList = null;
                this.initialData = null;

                bool blnOk = LoadFromInvitation();
                // If the invitation cannot be read, no file is written and loaded stays false.
                if (!blnOk)
                {
                    return;
                }
                loaded = true;
                // Depends on LoadFromInvitation having set networkID, since it was blanked above.
                privateFilePath = SyncInfo.Instance.GetOLNetworkPrivateFileByID(networkID);
				// No sharing folder is assigned until the network is actually joined.
				fileSharingPath = string.Empty;
                WritePrivateNetworkFile(false);
				peerListValid = UpdatePeerList();
			}
			catch (Exception pErr)
			{
				SyncInfo.Instance.InfoLog.Write("exception = " + pErr.ToString(), true);
				throw pErr;
			}
		}

		/// <summary>
		/// Joins the team behind a staged invitation and returns true on success. Any failure rolls
		/// the network back to status unknown and still rewrites the private file, so the
		/// invitation can be retried or declined.
		/// </summary>
		public bool JoinIntegrated()
		{
			bool bError = false;
			bool bSuccess = true;

			SyncInfo.Instance.InfoLog.Write("JoinIntegrated() For Network " + this.NetworkID, false);

            // A network that is not in the unknown state is treated as already handled and
            // reported as success without any P2P call.
            if (this.networkStatus != NetworkStatus.unknown)
            {
                SyncInfo.Instance.InfoLog.Write("\tField: networkName = " + this.networkName + " Field:\tnetworkID = " + networkID + " --\tEntered", false);
                return bSuccess;
            }

            // Status moves to disponible before the join is attempted; the rollback below sets it
            // back to unknown if anything fails.
            this.networkStatus = NetworkStatus.disponible;
            this.fileSharingPath = SyncInfo.Instance.IniData.FileSharingPath + System.IO.Path.DirectorySeparatorChar.ToString() + this.networkID;
            if (System.IO.Directory.Exists(fileSharingPath))
            {
                SyncInfo.Instance.InfoLog.Write("\tError:\tFolder already exists on the file sharing path = " + fileSharingPath, false);
            }

            //initialize the team with P2PProcessor
            this.receivedInvitation = SyncInfo.Instance.P2PProcessor.GetReceivedInvitationbyTeamName(this.P2PTeamName);
            // A missing invitation shows the localized error with %s replaced by the network name
            // and %f by the team name, and skips the join entirely.
            if (receivedInvitation == null)
            {
                SyncInfo.Instance.InfoLog.Write("\tError:\treceivedInvitation is null.", true);
                string strError = SyncInfo.Instance.Language.TransMsg(LanguageKeys.mnOLJoinIntegratedError);
                strError = strError.Replace("%s", this.networkName);
                strError = strError.Replace("%f", P2PTeamName);
                MessageBox.Show(strError);
                bError = true;
                bSuccess = false;
                teamID = 0;
            }
            else
            {
                try
                {
                    string strTmpID = string.Empty;
                    Role tempRole = Role.Undefined;
                    // Role and member ID come from the invitation's custom data only when it is
                    // non-empty; otherwise the role stays Undefined.
                    if (receivedInvitation.CustomData != null && receivedInvitation.CustomData != string.Empty)
                    {
                        GetInvitedUserInfo(ref tempRole, ref strTmpID);
                        // An Administrateur invitation on a license without admins is downgraded.
                        // It becomes WriteEntitle when the owner email matches this peer's email
                        // case-insensitively, otherwise ReadAndComment.
                        if (tempRole == Role.Administrateur && !SyncInfo.Instance.LicenseInfo.AdminAllowed)
                        {
                            if (this.ownerEmail.ToLower() == SyncInfo.Instance.ThisPeer.EmailAddress.ToLower())
                                tempRole = Role.WriteEntitle;
                            else
                                tempRole = Role.ReadAndComment;
                        }
                    }
                    // Falls back to this peer's email when the invitation supplied no member ID.
                    if (strTmpID == string.Empty)
                        strTmpID = SyncInfo.Instance.ThisPeer.EmailAddress;
                    //setup our Peer
                    this.thisPeer = new SNNetworkPeer(SyncInfo.Instance.ThisPeer, tempRole, strTmpID, SyncInfo.Instance.P2PProcessor.PeerUniqueId);
                    // The local peer is marked requested until the other members accept the join.
                    this.thisPeer.Status = BELDADEX.NetworkPeerStatus.requested;
                    string strMemberInfo = thisPeer.ToXml();
                    // No connection sets only bError; the rollback below then makes the result
                    // false.
                    if (!SyncInfo.Instance.P2PConnected(true))
                    {
                        bError = true;
                    }
                    else
                    {
                        //join the team via P2P
                        SyncInfo.Instance.InfoLog.Write("\tCalling:\tSyncInfo.SCNJoinTeam(" + receivedInvitation.ToString() + ", FalseForNoSendOfInvite, " + fileSharingPath + ", " + strMemberInfo + " --\tEntered", false);
						
                        p2pTeam = SyncInfo.Instance.P2PProcessor.SCNJoinTeam(receivedInvitation, true, fileSharingPath, strMemberInfo, false);
                        if (p2pTeam != null)
                        {
                            teamID = p2pTeam.UniqueId;
                            SyncInfo.Instance.InfoLog.Write("\tSyncInfo.SCNJoinTeam() succeeded TeamID = " + p2pTeam.UniqueId.ToString(), false);
                            //we are this peer, and we are replying to the invite immediately with join message
                            thisPeer.OnlineState = true;
                            this.thisPeer.OnlineState = true;
                        }
                        else
                        {
                            SyncInfo.Instance.InfoLog.Write("P2P Error:\tSyncInfo.SCNJoinTeam() failed", false);
                             // An already-existing peer counts as joined: the team ID is taken
                             // from the invitation and the invitation is deleted because the team
                             // is already there.
                             if (SyncInfo.Instance.P2PProcessor.Error == P2PProcessor.ErrorNumber.peerAlreadyExists)
                            {
                                SyncInfo.Instance.InfoLog.WriteTrace("\tError:\tP2P Peer Already Exists in Team " + receivedInvitation.TeamID, false);
                                this.teamID = receivedInvitation.TeamID;

                                //we are this peer, and we are replying to the invite immediately with join message
                                thisPeer.OnlineState = true;
                                this.thisPeer.OnlineState = true;
                                //Team already created, so we no longer need the invite
                                receivedInvitation.Delete();
                            }
                            else if (SyncInfo.Instance.P2PProcessor.Error == P2PProcessor.ErrorNumber.couldNotAutomaticallyJoinTeam)
                            {
                                string strError = SyncInfo.Instance.Language.TransMsg(LanguageKeys.mnOLJoinIntegratedError);
                                this.teamID = 0;
                                strError = strError.Replace("%s", this.networkName);
                                strError = strError.Replace("%f", P2PTeamName);
                                MessageBox.Show(strError);
                                bError = true;
                                bSuccess = false;
                                receivedInvitation.Delete();
                            }
                            else
                            {
                                // Other P2P errors go to the shared error handler. Only bError is
                                // set here; the rollback below makes the return value false.
                                SyncInfo.Instance.P2PState.HandleError(SyncInfo.Instance.P2PProcessor.Error, false, false);
                                bError = true;
                            }
                        }
                    }

                }
                catch (Exception pErr)
                {
                    SyncInfo.Instance.InfoLog.Write("JoinIntegrated exception = " + pErr.ToString(), true);
                    bError = true;
                }

                // A teamID of zero at this point marks the join as failed, whichever branch above
                // left it that way.
                if (this.teamID == 0)
                {
                    SyncInfo.Instance.InfoLog.Write("\tjoin failed, no teamid", false);
                    bError = true;
                }
            }

			// The peer list is refreshed only after a successful join; an invalid list also counts
			// as a failure.
			if (!bError)
			{
                //update the peer-list to reflect everything we're about to do before we do it.
                //later we'll update the list again upon acceptance.
                ReadAllPeerInfo();
                peerListValid = UpdatePeerList();
                if (!peerListValid)
                {
                    bError = true;
                }
            }

            // Rollback keeps the private file but stores it with status unknown and no sharing
            // path. peerListValid is forced to true.
            if (bError)
			{
                //We didn't actually join, so adjust our network status
                bSuccess = false;
                networkStatus = NetworkStatus.unknown;
                fileSharingPath = string.Empty;
                WritePrivateNetworkFile(false);
                peerListValid = true;
            }

            else
			{
				// On success the file is rewritten with the new disponible status and the sharing
				// path.
				WritePrivateNetworkFile(false);
			}

			return bSuccess;
		}

        /// <summary>
		/// DeclineInvitation 
		/// </summary>
		/// <returns>Success of declining invitation</returns>		
		public bool DeclineInvitation()
		{
            // Only a network still in the unknown state, meaning an unanswered invitation, can be
            // declined.
            if (networkStatus != NetworkStatus.unknown)
			{
				SyncInfo.Instance.InfoLog.Write("\tError: NetworkStatus == " + networkStatus.ToString() + "\tOnly a Request for Addition network may be Declined --", true);
				return false;
			}
			//there's no way to Decline an invite because we don't create our own invites
			//subsequently, we have to delete the invite like this.
            IP2PProcessor p2p = SyncInfo.Instance.P2PProcessor;
			receivedInvitation = p2p.GetReceivedInvitationbyTeamName(P2PTeamName);
			if(receivedInvitation == null)
			{
				SyncInfo.Instance.InfoLog.Write("\tExternal Error: No Invitation with matching name" + networkName + " was found -- ", true);
				return false;
			}

			// Without a P2P connection nothing is rejected and the private file is kept.
			if(!SyncInfo.Instance.P2PConnected(true))
			{
				return false;
			}

			//reject the invite
			SyncInfo.Instance.InfoLog.WriteTrace("\tCalling:\tP2PProcess.RejectInvitation(" + receivedInvitation.ToString(), false);
			
            if (!SyncInfo.Instance.P2PProcessor.SCNRejectInvitation(receivedInvitation))
			{
                // A peerAlreadyExists error from the reject is shown to the user as a
                // team-not-found message. Other errors go to the shared handler. Every failure
                // returns false and leaves the private file in place.
                if (SyncInfo.Instance.P2PProcessor.Error == P2PProcessor.ErrorNumber.peerAlreadyExists)
                {
                    SyncInfo.Instance.InfoLog.WriteTrace("\tError:\tTeam not found for Send Invite -- ", false);
                    MessageBox.Show(SyncInfo.Instance.Language.TransMsg(LanguageKeys.mnOLTeamNotFound));
                    return false;
                }
                
                SyncInfo.Instance.P2PState.HandleError(SyncInfo.Instance.P2PProcessor.Error, false, false);
                SyncInfo.Instance.InfoLog.Write("RejectInvitation Error:\t" + SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
				return false;
			}

			//getting here automatically pushes the invite into the Rejected category for managing it.
			//however, we still want to erase it since we're not serious about this Network anymore

			if(privateFilePath != string.Empty && System.IO.File.Exists(privateFilePath))
			{
				try
				{
					if(!FileIO.DeleteFileComplete(privateFilePath))
					{
						SyncInfo.Instance.InfoLog.Write("Error:\tunable to delete -- " + privateFilePath, true);
					}
					else
					{
						SyncInfo.Instance.InfoLog.WriteTrace("\tNetwork file deleted.", false);
					}
				}
				catch(Exception pErr)
				{
					SyncInfo.Instance.InfoLog.Write("Error:\tunable to delete -- " + privateFilePath, true);
					throw pErr;
				}
			}
			return true;
		}

		/// <summary>
		/// RemoveFolder
		/// </summary>
		/// <returns>Success of removing folder</returns>		
		public bool RemoveFolder(string folderID)
		{
			try
			{
				// The team is looked up by teamID, so this only works after a team was created or
				// joined.
				Team team = SyncInfo.Instance.P2PProcessor.GetTeam(this.teamID);
				//modify this team's metadata to reflect the changes to folders
				string strMetaData = team.CustomData;
                XmlDocument xmlTmpDocument = new XmlDocument();
                xmlTmpDocument.LoadXml(strMetaData);

                //remove the folder itself
                XmlNode node = xmlTmpDocument.SelectSingleNode("//" + EncAPIGlobal.sTagName);
                while (node != null)
                {
                    if (node.Name == "folder" && node.Attributes.GetNamedItem("id").Value == folderID)
                    {
                        node.ParentNode.RemoveChild(node);
                        SyncInfo.Instance.InfoLog.WriteTrace("\tFolder " + folderID + " Has Been Removed from the Network -- ", false);
                        break;
                    }
                    node = node.NextSibling;
                }

                //remove invitations for the folder
                bool blnFound = false;
				XmlAttribute xmlAttrr = null;
                // Without the "//" prefix this query looks for a matching child of the document
                // node itself, then walks its siblings looking for datafile elements.
                node = xmlTmpDocument.SelectSingleNode(EncAPIGlobal.sTagName);
                while ((node != null) && !blnFound)
                {
					if(node.Name == "datafile" && node.HasChildNodes)
					{
                        // Only the first child of a datafile node is searched, and any of its
                        // attributes may hold the folder ID.
                        XmlNode xnTmp = node.FirstChild;
						foreach(XmlAttribute xmlAttr in xnTmp.Attributes)
						{
							if(xmlAttr.Value == folderID)
							{
								blnFound = true;
                                // When the matching attribute is the only one left, the whole
                                // datafile node and its data files go. For example, removing F2
                                // from a first child with the single attribute "F2" drops the
                                // datafile, while a first child with "F1" and "F2" keeps the
                                // datafile and loses only the F2 attribute.
                                if (xnTmp.Attributes.Count == 1)
                                {
                                    SyncInfo.Instance.InfoLog.WriteTrace("\tFolder " + folderID + " Has Been Removed from the Network -- ", false);						
                                    SyncInfo.Instance.InfoLog.WriteTrace("\tAlso, no more questions, so removing question block.", false);
                                    //also remove the question block and datafilepath if this is the last folder for that datafile
                                    string sDataFileID = node.Attributes.GetNamedItem("datafileid").Value;
                                    node.ParentNode.RemoveChild(node);
                                    this.RemoveFolderDataFiles(sDataFileID);
                                    break;
                                }
                                else //will be removed after the foreach
								    xmlAttrr = xmlAttr;
								SyncInfo.Instance.InfoLog.WriteTrace("\tFolder " + folderID + " Has Been Removed from the Network -- ", false);						
							}
						}
                        // Removal is deferred until the foreach ends, so the attribute collection
                        // is not changed while it is being enumerated.
                        if (xmlAttrr != null)
                            xnTmp.Attributes.Remove(xmlAttrr);
                    }
                    node = node.NextSibling;
				}
                // The document is stored even when no folder or datafile matched, which writes
                // back the same XML.
                team.SetCustomData(xmlTmpDocument.InnerXml);
			}
			catch (Exception pErr)
			{
				SyncInfo.Instance.InfoLog.Write("exception = " + pErr.ToString(), true);
				// Any exception, including one from malformed custom data, is logged and reported
				// as false. If it happens before SetCustomData, the team's data stays as it was.
				return false;
			}
			return true;
        }

        /// <summary>
		/// RemoveFolderInvitation
		/// </summary>
		/// <returns>Success of removing the folder invitation</returns>		
		public bool RemoveFolderInvitation(string dataFileID)
		{
			try
			{
				Team team = SyncInfo.Instance.P2PProcessor.GetTeam(this.teamID);
				//modify this team's metadata to reflect the changes to folders
				string strMetaData = team.CustomData;
				XmlDocument xmlTmpDocument = new XmlDocument();
				xmlTmpDocument.LoadXml(strMetaData);

				//remove invitations for the folder
                XmlNode node = xmlTmpDocument.SelectSingleNode(EncAPIGlobal.sTagName);
                while ((node != null))
                {
					// The datafileid attribute is read only for elements named "datafile", because
					// the name test short-circuits first.
					if(node.Name == "datafile" && node.Attributes.GetNamedItem("datafileid").Value == dataFileID)
					{
                        node.ParentNode.RemoveChild(node);
                        this.RemoveFolderDataFiles(dataFileID);
                        break;
					}
                    node = node.NextSibling;
				}
                // Written back even when no datafile matched.
                team.SetCustomData(xmlTmpDocument.InnerXml);
            }
            catch (Exception pErr)
            {
                SyncInfo.Instance.InfoLog.Write("exception = " + pErr.ToString(), true);
                return false;
            }
            return true;
        }

		#endregion
    }
}
