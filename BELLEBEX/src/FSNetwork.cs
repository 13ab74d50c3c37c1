/*
 * Represents one shared folder network that is backed by a P2P team, and moves it between two
 * states: Available, where an invitation has been received but not accepted, and Sharing, where a
 * team has been created or joined. Each of the three constructors covers one entry path: a
 * received invitation, an existing team, or a brand-new share. Network identity, manager and quota
 * settings are parsed from team or invitation custom data XML into fields. The peer lists are
 * rebuilt from the team, and local state is saved to a per-network private XML file. Most
 * operations fetch the team again by pk from SyncInfo.Instance.P2PProcessor and check P2PConnected
 * before changing it. LoadedData then decides whether each load path produced a complete object.
 */
using System;
using System.Collections;
using System.Xml;
using System.IO;
using System.Windows.Forms;
using BELVITOR;
using BELDADEX;
using P2PProcessor;
#pragma warning disable 0618
namespace BELLEBEX
{
    /// <summary>
    /// Summary Description : FSNetwork
    /// </summary>
    public class FSNetwork
    {
        #region  private

        /// <summary>
        /// NetworkType, with NetworkStatus below, is written to the private file as a number
        /// through ToString("D") and read back with Enum.Parse.
        /// </summary>
        private NetworkType networkType;
        /// <summary>
        /// Available means an invitation that has not been accepted and has no local folder;
        /// Sharing means a team exists. Many methods branch on this value, and LoadedData checks
        /// the folder, peers and team only when the status is not Available.
        /// </summary>
        private NetworkStatus networkStatus;
        private string networkName;
        private string networkID;
        /// <summary>
        /// Holds the manager's email. It is exposed as ManagerEMail and written as the ManagerEmail
        /// entry of the team custom data. Role logic compares it case-insensitively with peer
        /// emails to decide whether a user is the manager.
        /// </summary>
        private string ow;
        private string managerUserName;
        private string managerUserID;
        private string managerPeerName;
        private string managerPeerID;
        private bool loaded = false;
        /// <summary>
        /// The SNNetworkPeer of the local peer, exposed as ThisPeer. The constructor that creates a
        /// share or JoinFSNetwork sets it, and ReadAllPeerInfo and ReadPeerInfoByP2PPeerID replace
        /// it whenever they meet a peer whose PeerID matches SyncInfo.Instance.ThisPeer.
        /// </summary>
        private SNNetworkPeer pc;
        private string fileSharingPath;
        /// <summary>
        /// ReadAllPeerInfo replaces this list with a new ArrayList instead of clearing it, so a
        /// caller that holds the old list keeps a consistent snapshot.
        /// </summary>
        private ArrayList networkPeers = new ArrayList();
        /// <summary>
        /// Holds the peers whose PeerID is wrapped in braces; all other peers go to notMobilePeers.
        /// Both lists are cleared and refilled in place by ReadAllPeerInfo.
        /// </summary>
        private ArrayList mobilePeers = new ArrayList();
        private ArrayList notMobilePeers = new ArrayList();
        /// <summary>
        /// Invitations sent from this network. They are saved in the private file only while the
        /// status is Sharing, and CheckInvitations removes entries whose receiver already shows up
        /// as a peer.
        /// </summary>
        private ArrayList outgoingInvitations = new ArrayList();
        private bool unread;
        /// <summary>
        /// ToGUIObject reports this value while the network is still an invitation.
        /// </summary>
        private string invitingUserName = String.Empty;   //the name of the inviting user, in case we are connected to a team not yet accepted
        private string invitedEmailAddress = String.Empty;   //Stores the email address to which the invitation has been sent
        private P2PProcessor.Team p2pTeam;
        /// <summary>
        /// The P2P team unique ID, exposed as P2PTeamID. A value of zero is treated as having no
        /// team by DeleteOrLeave, SetLicense, StopSyncing, RestartSyncing and the join check in
        /// JoinFSNetwork.
        /// </summary>
        private ulong pk;
        /// <summary>
        /// Set by the invitation constructor and again by JoinFSNetwork and DeclineInvitation,
        /// which look it up by P2PTeamName. It is cleared after a rejection so it is not used
        /// again.
        /// </summary>
        private P2PProcessor.Invitation receivedInvitation;

        private string privateFilePath;	//Path to the Sharefolders private file
        /// <summary>
        /// Filled from the invitation custom data by LoadNetworkInfoFromInvitation. ToGUIObject
        /// uses it as the role whenever the network is not Sharing, because no local peer exists
        /// yet.
        /// </summary>
        private Role invitationRole = Role.Invitee; //stores the role level of the user prior to when
        //invitation accepted when no license info available.

        private long quotaSize;	//Size of the quota.
        /// <summary>
        /// Carried into the team custom data and the private file alongside the quota.
        /// UpdateQuotaSettings does not change it.
        /// </summary>
        private long currentSize;	//The current size of th share folder
        /// <summary>
        /// Sent to the team as a percentage through SetNetworkPercentWarning and shown in the GUI
        /// cache object.
        /// </summary>
        private int quotaWarningPercent;		//The percentage of the quota size to stop share
        /// <summary>
        /// The app-side counterpart of the P2P library's OversizeLimitAction. Each constructor and
        /// UpdateQuotaSettings translate between the two enums member by member.
        /// </summary>
        private QuotaSizeLimitExceededAction quotaExceededAction;
        #endregion

        #region public

        /// <summary>
        /// Constructor #1 - Create network from a received invitation. The network information is read from the
        /// invitation's custom data and the private network file is written.
        /// </summary>
        /// <param name="invitation">P2P/SC invitation</param>
        [CLSCompliant(false)]
        public FSNetwork(Invitation invitation)
        {
            // Any exception is logged and rethrown, so a caller never receives a half-built object
            // from a throwing path. A plain return from inside the try still leaves loaded false.
            try
            {
                SyncInfo.Instance.InfoLog.WriteTrace("FSNetwork(" + invitation.ToString() + ")", false);

                this.loaded = false;
                this.networkType = NetworkType.Filesharing;
                this.networkStatus = NetworkStatus.Available;
                this.p2pTeam = null;
                // The team ID is taken from the invitation so that pk is non-zero even before the
                // user joins. DeleteOrLeave depends on that to tell a real entry from an empty
                // one.
                this.pk = invitation.TeamID;
                this.fileSharingPath = String.Empty;
                this.receivedInvitation = invitation;
                this.invitingUserName = invitation.HostName;
                // The invitation's quota values are copied first as defaults.
                // LoadNetworkCustomData below can override them from the team custom data when
                // those entries are present.
                this.quotaSize = Convert.ToInt64(invitation.QuotaSizeLimit);
                this.currentSize = Convert.ToInt64(invitation.InitialFolderSize);
                this.quotaWarningPercent = Convert.ToInt32(invitation.QuotaWarningSize);
                // Maps the library's oversize action onto the app enum. An unmatched value leaves
                // quotaExceededAction at its default value.
                switch (invitation.QuotaSizeExceededAction)
                {
                    case OversizeLimitAction.AddToExistingSpace:
                        this.quotaExceededAction = QuotaSizeLimitExceededAction.AddSpace;
                        break;
                    case OversizeLimitAction.UnshareSpace:
                        this.quotaExceededAction = QuotaSizeLimitExceededAction.UnShare;
                        break;
                    case OversizeLimitAction.BackupNewSpace:
                        this.quotaExceededAction = QuotaSizeLimitExceededAction.BackupNewSpace;
                        break;
                    case OversizeLimitAction.VersionNewSpace:
                        this.quotaExceededAction = QuotaSizeLimitExceededAction.VersionBackup;
                        break;
                    default:
                        break;
                }

                //Make sure we are starting fresh
                this.networkID = String.Empty;
                this.networkName = String.Empty;
                this.ow = String.Empty;
                this.managerUserName = String.Empty;
                this.managerUserID = String.Empty;
                this.managerPeerName = String.Empty;
                this.managerPeerID = String.Empty;

                //Get the information and user settings from the invitation CustomData
                if (!this.LoadNetworkInfoFromInvitation())
                {
                    // Leaves loaded false. LoadNetworkInfoFromInvitation may already have rejected
                    // the invitation, or removed the network through RemoveAndNotifyUser.
                    return;
                }

                // The private file path is derived from networkID, so this call must come after
                // the custom data has set that ID.
                this.privateFilePath = SyncInfo.Instance.GetFSNetworkPrivateFileByID(this.networkID);
                // Written while the status is Available, so the file gets neither a Folder entry
                // nor an Invitations element.
                this.WritePrivateNetworkFile();
                // For an Available network LoadedData checks only the network ID, the name and the
                // manager fields; the folder, team and local peer are not required yet.
                this.loaded = this.LoadedData();

            }
            catch (Exception e)
            {
                SyncInfo.Instance.InfoLog.Write("Exception in constructor Network (invitation) : " + e.ToString(), true);
                // Logged with the full exception text before it is passed on to the caller.
                throw e;
            }
        }

        /// <summary>
        /// Constructor #2 - Creates a FSNetwork based on a Team (joined)
        /// </summary>
        /// <param name="team">The P2P team of the network</param>
        [CLSCompliant(false)]
        public FSNetwork(Team team)
        {
            try
            {
                //Trace
                SyncInfo.Instance.InfoLog.WriteTrace("FSNetwork(" + team.ToString() + ")", false);

                //Initialize with default parameters
                this.networkType = NetworkType.Filesharing;
                // The team already exists, so the network starts as Sharing, and ReadAllPeerInfo
                // below will therefore query the team.
                this.networkStatus = NetworkStatus.Sharing;
                this.fileSharingPath = team.Folder;
                this.p2pTeam = team;
                // pk comes from the team. LoadNetworkInfoFromTeam fetches the team again through
                // this ID.
                this.pk = team.UniqueId;
                this.receivedInvitation = null;
                this.invitingUserName = String.Empty;
                this.unread = team.Unread;
                // The quota values come from the live team and may be overridden by the team
                // custom data in LoadNetworkCustomData.
                this.quotaSize = Convert.ToInt64(team.GetNetworkSizeLimit);
                this.currentSize = Convert.ToInt64(team.GetNetworkSize);
                this.quotaWarningPercent = Convert.ToInt32(team.GetNetworkSizePercent);
                // The same library-to-app mapping as in the invitation constructor; unmatched
                // values leave the field at its default.
                switch (team.GetNetworkOversizeLimitAction)
                {
                    case OversizeLimitAction.AddToExistingSpace:
                        this.quotaExceededAction = QuotaSizeLimitExceededAction.AddSpace;
                        break;
                    case OversizeLimitAction.UnshareSpace:
                        this.quotaExceededAction = QuotaSizeLimitExceededAction.UnShare;
                        break;
                    case OversizeLimitAction.BackupNewSpace:
                        this.quotaExceededAction = QuotaSizeLimitExceededAction.BackupNewSpace;
                        break;
                    case OversizeLimitAction.VersionNewSpace:
                        this.quotaExceededAction = QuotaSizeLimitExceededAction.VersionBackup;
                        break;
                    default:
                        break;
                }

                //If the information could not be loaded from the team, return.
                if (!(this.loaded = this.LoadNetworkInfoFromTeam()))
                {
                    // loaded stays false. When the team or its custom data was missing,
                    // LoadNetworkInfoFromTeam has already called RemoveAndNotifyUser.
                    return;
                }

                //Create the filename and the file path for private shared file storage.  For this to work, the FSNetworkID must 
                //have been loaded already.
                this.privateFilePath = SyncInfo.Instance.GetFSNetworkPrivateFileByID(this.networkID);

                //Read peer info
                this.ReadAllPeerInfo();

                //Check if all data loaded
                this.loaded = this.LoadedData();

                //Check if there are pending invitations that should be removed from the list
                //after they have been accepted
                if ((this.loaded) && (this.networkStatus == NetworkStatus.Sharing))
                {
                    // Runs only after ReadAllPeerInfo has filled networkPeers, because an
                    // invitation counts as accepted when its receiver matches a peer's user name
                    // or email.
                    this.CheckInvitations();
                }

                //Read the settings stored in the private shared file
                this.CheckPrivateSharedFile();
            }
            catch (Exception e)
            {
                // Logged with the full exception text and rethrown, as in the other constructors.
                SyncInfo.Instance.InfoLog.Write("Exception in constructor Network (team) : " + e.ToString(), true);
                throw e;
            }
        }

        /// <summary>
        /// Constructor #3 - Main constructor to use when creating a new network (not joining an existing one)
        /// </summary>
        /// <param name="strNewNetworkName">Name of the new network (FS).</param>
        /// <param name="folderPath">Local folder path of the network (FS).</param>
        /// <param name="quotaLimit">size quota of the FS network.</param>
        /// <param name="currentFolderSize">The starting size of the folders being shared in space</param>
        /// <param name="quotaWarningLimit">Percentage of the quota at which the users are warned</param>
        /// <param name="quotaOversizeLimitAction">What to do when the quota is exceeded</param>
        public FSNetwork(string strNewNetworkName, string folderPath, long quotaLimit, long currentFolderSize,
            int quotaWarningLimit, QuotaSizeLimitExceededAction quotaOversizeLimitAction)
        {
            // The trace is written before the try, so it is logged even when folder creation
            // fails.
            SyncInfo.Instance.InfoLog.WriteTrace("FSNetwork(" + strNewNetworkName + "," + folderPath + "," + quotaLimit.ToString() + ")", false);

            try
            {
                // Every early return in this constructor leaves this false.
                this.loaded = false;

                //Initialize some fields
                this.networkType = NetworkType.Filesharing;
                this.networkStatus = NetworkStatus.Sharing;
                this.networkName = strNewNetworkName;
                // The creating user becomes the manager. These five fields are the ones that
                // LoadedData requires and that AppendTeamCustomData publishes.
                this.ow = SyncInfo.Instance.ThisPeer.EmailAddress;
                this.managerUserName = SyncInfo.Instance.ThisPeer.UserName;
                this.managerUserID = SyncInfo.Instance.ThisPeer.UserID;
                this.managerPeerName = SyncInfo.Instance.ThisPeer.PeerName;
                this.managerPeerID = SyncInfo.Instance.ThisPeer.PeerID;
                // A new GUID identifies the network. It is also appended to the team name and used
                // to derive the private file path.
                this.networkID = Guid.NewGuid().ToString();

                // TrimEnd(null) removes trailing whitespace only, so "C:\Share  " becomes
                // "C:\Share" before the existence check and the stored path.
                folderPath = folderPath.TrimEnd(null);

                //Create the directory if needed
                if (!Directory.Exists(folderPath))
                {
                    // A path that is too long raises PathTooLongException here. That exception is
                    // handled by its own catch below instead of being rethrown.
                    Directory.CreateDirectory(folderPath);
                }
                this.fileSharingPath = folderPath;


                this.quotaSize = quotaLimit;
                this.currentSize = currentFolderSize;
                this.quotaWarningPercent = quotaWarningLimit;
                this.quotaExceededAction = quotaOversizeLimitAction;

                // Translates the app enum back into the library enum for team creation. An
                // unmatched value keeps VersionNewSpace.
                OversizeLimitAction nQuotaOversizeAction = OversizeLimitAction.VersionNewSpace;
                switch (quotaExceededAction)
                {
                    case QuotaSizeLimitExceededAction.AddSpace:
                        nQuotaOversizeAction = OversizeLimitAction.AddToExistingSpace;
                        break;
                    case QuotaSizeLimitExceededAction.UnShare:
                        nQuotaOversizeAction = OversizeLimitAction.UnshareSpace;
                        break;
                    case QuotaSizeLimitExceededAction.BackupNewSpace:
                        nQuotaOversizeAction = OversizeLimitAction.BackupNewSpace;
                        break;
                    case QuotaSizeLimitExceededAction.VersionBackup:
                        nQuotaOversizeAction = OversizeLimitAction.VersionNewSpace;
                        break;
                }

                SyncInfo.Instance.InfoLog.WriteTrace("FSNetwork creating SCN team", false);

                // Must run after all manager and quota fields are set, because
                // AppendTeamCustomData serializes them as they stand. If it throws, the result is
                // an empty string.
                String sTeamCustomData = CreateTeamCustomData();

                // A license without admin rights makes the creator ManagerLimit instead of
                // Administrator.
                Role role = SyncInfo.Instance.LicenseInfo.AdminAllowed == true ? Role.Administrator : Role.ManagerLimit;
                // In this constructor the third argument is the creator's own email, whereas
                // JoinFSNetwork passes the invited email there.
                SNNetworkPeer user = new SNNetworkPeer(SyncInfo.Instance.ThisPeer, role, SyncInfo.Instance.ThisPeer.EmailAddress, SyncInfo.Instance.P2PProcessor.PeerUniqueId);
                this.pc = user;
                string customData = user.ToXml();

                // Returning here exits the constructor with p2pTeam null and loaded false; the
                // statements after the try block are not reached.
                if (!SyncInfo.Instance.P2PConnected(LogErrors: true))
                {
                    return;
                }

                SyncInfo.Instance.InfoLog.WriteTrace("FSNetwork creating SCN team (TeamName:" + strNewNetworkName + "-" + this.networkID + ",Folder:" + this.fileSharingPath + ",MyPeerCustomData:" + sTeamCustomData + ",TeamCustomData" + customData + ",QuotaSize:" + this.quotaSize.ToString() + ",QuotaWarning:" + quotaWarningLimit.ToString() + ",OversizeAction:" + this.quotaExceededAction.ToString() + ")", false);

                // The team name is name + "-" + networkID, the same format that P2PTeamName falls
                // back to when no team object is held. For example, "Docs" with ID "x" gives
                // "Docs-x".
                this.p2pTeam = SyncInfo.Instance.P2PProcessor.SCNCreateNewTeam(strNewNetworkName + "-" + this.networkID, this.fileSharingPath,
                    sTeamCustomData, customData, SyncInfo.Instance.SyncingStopped == false,
                    Convert.ToUInt64(this.quotaSize), Convert.ToUInt64(this.currentSize), Convert.ToUInt32(this.quotaWarningPercent),
                    nQuotaOversizeAction);
                // A null team means creation failed. The processor's Error value selects a license
                // message or the generic error handler, and the constructor then returns with
                // loaded false.
                if (this.p2pTeam == null)
                {
                    if (SyncInfo.Instance.P2PProcessor.Error == ErrorNumber.LimitedizeTeamUnallowed)
                    {
                        MessageBox.Show(SyncInfo.Instance.Language.TransMsg(LanguageKeys.LimitedUserSCLucky), SyncInfo.Instance.Language.TransMsg(LanguageKeys.MsgTitle));
                    }
                    else
                    {
                        // Non-license errors go to the shared P2P error handler, and the error
                        // description is written to the log.
                        SyncInfo.Instance.P2PState.HandleError(SyncInfo.Instance.P2PProcessor.Error, false, false);

                        SyncInfo.Instance.InfoLog.Write("Failed to create team:" + SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
                    }
                    return;
                }

                SyncInfo.Instance.InfoLog.Write("Team created:" + this.p2pTeam.ToString(), false);
                // From here on pk identifies the new team for every later lookup.
                this.pk = this.p2pTeam.UniqueId;

                user.OnlineState = true;
                this.pc.OnlineState = true;

                // The unread flag is copied from the new team.
                this.unread = this.p2pTeam.Unread;

                //Create the filename and the file path for private shared file storage.  For this to work, the FSNetworkID must 
                //have been loaded already.
                this.privateFilePath = SyncInfo.Instance.GetFSNetworkPrivateFileByID(this.networkID);
                // The file is written while the status is Sharing, so it includes the folder and
                // an empty Invitations element.
                this.WritePrivateNetworkFile();
            }
            catch (PathTooLongException e)
            {
                // After the message box, execution continues past the try. Status becomes Sharing,
                // but p2pTeam is still null, so LoadedData returns false and loaded stays false.
                SyncInfo.Instance.InfoLog.Write("Folder path too long to create a share in space:" + folderPath, true);
                MessageBox.Show(e.Message, SyncInfo.Instance.Language.TransMsg(LanguageKeys.MsgTitle), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            catch (Exception e)
            {
                SyncInfo.Instance.InfoLog.Write("Exception in constructor Network (new) : " + e.ToString(), true);
                throw e;
            }

            // Reached only after a successful creation or after the PathTooLongException handler.
            this.networkStatus = NetworkStatus.Sharing;
            // Fills networkPeers and pc from the new team; LoadedData needs both for a Sharing
            // network.
            this.ReadAllPeerInfo();
            this.loaded = this.LoadedData();
        }

        /// <summary>
        /// Acceptance of an invitation (Join this FSNetwork)
        /// </summary>
        /// <param name="folderPath">Local folder in which the network is stored</param>
        /// <returns>False if the invitation could not be found or was not meant for this user</returns>
        public Boolean JoinFSNetwork(string folderPath)
        {
            // returnValue becomes false only when no invitation is found or the invitation was not
            // meant for this user. Every other failure returns true but sets setError, which rolls
            // the status back to Available.
            Boolean returnValue = true;
            Boolean setError = false;
            SyncInfo.Instance.InfoLog.Write("Def : FSNetwork::JoinFSNetwork:" + this.NetworkID, false);
            if (this.networkStatus != NetworkStatus.Available)
            {
                SyncInfo.Instance.InfoLog.Write("Cannot join a sharefolder that is not available (" + this.networkName + ":" + this.networkID + ")", false);
                // Returns true without doing anything when the network is not Available, for
                // example when it is already Sharing.
                return returnValue;
            }

            // Sharing is set early so that ReadAllPeerInfo, which returns at once for Available,
            // will query the joined team. The error path below restores Available.
            this.networkStatus = NetworkStatus.Sharing;

            //Store the Team Folder Location
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            this.fileSharingPath = folderPath;

            // Before joining p2pTeam is null, so P2PTeamName is name + "-" + networkID, which must
            // match the team name the inviter created.
            this.receivedInvitation = SyncInfo.Instance.P2PProcessor.GetReceivedInvitationbyTeamName(this.P2PTeamName);
            if (this.receivedInvitation == null)
            {
                SyncInfo.Instance.InfoLog.Write("Join error: Unable to find an invitation with the name of the sharefolder to join.", true);
                // The translated text has its <NetworkName> placeholder replaced, and "files?"
                // changed to "files", before it is shown.
                string SyncThisFolderQuestion = SyncInfo.Instance.Language.TransMsg(LanguageKeys.NoDefaultLocAvailable);
                SyncThisFolderQuestion = SyncThisFolderQuestion.Replace("<NetworkName>", this.networkName);
                SyncThisFolderQuestion = SyncThisFolderQuestion.Replace("files?", "files");
                MessageBox.Show(SyncThisFolderQuestion);
                setError = true;
                returnValue = false;
            }
            else
            {
                try
                {
                    //Join this network's SCN Team
                    string peerRole = string.Empty;
                    // Stays Invitee when the invitation carries no custom data or when that data
                    // fails to parse.
                    Role role = Role.Invitee;
                    if ((this.receivedInvitation.CustomData != null) && (this.receivedInvitation.CustomData != String.Empty))
                    {
                        // Overwrites role and peerRole from the Invitation element's Role and
                        // InvitedEmail attributes.
                        GetP2PInfoFromInviteCustomData(ref role, ref peerRole);
                        // An Administrator invitation without an admin license is downgraded. For
                        // example, a user whose email equals the manager email becomes
                        // ManagerLimit, and any other user becomes LimitedAdministrator.
                        if ((role == Role.Administrator) && (SyncInfo.Instance.LicenseInfo.AdminAllowed == false))
                        {
                            // if the invitee is the manager become trusted auto entitlement.
                            if (this.ow.ToLower() == SyncInfo.Instance.ThisPeer.EmailAddress.ToLower())
                            {
                                role = Role.ManagerLimit;
                            }
                            else
                            {
                                role = Role.LimitedAdministrator;
                            }
                        }
                    }
                    // Without an InvitedEmail attribute the user's own email is used as the
                    // invited email for the new peer.
                    if (peerRole == string.Empty)
                    {
                        peerRole = SyncInfo.Instance.ThisPeer.EmailAddress;
                    }
                    SNNetworkPeer user = new SNNetworkPeer(SyncInfo.Instance.ThisPeer, role, peerRole, SyncInfo.Instance.P2PProcessor.PeerUniqueId);
                    this.pc = user;
                    String customData = user.ToXml();
              
                    if (!SyncInfo.Instance.P2PConnected(LogErrors: true))
                    {
                        setError = true;
                    }
                    else
                    {
                        SyncInfo.Instance.InfoLog.WriteTrace("FSNetwork joining SCN team (Invite:" + this.receivedInvitation.ToString() + ",folderPath:" + this.fileSharingPath + ",MyPeerCustomData:" + customData + ")", false);

                        // SyncingStopped == false passes whether folder watching should start
                        // right away.
                        this.p2pTeam = SyncInfo.Instance.P2PProcessor.SCNJoinTeam(this.receivedInvitation, true, this.fileSharingPath, customData,
                            SyncInfo.Instance.SyncingStopped == false);
                        if (this.p2pTeam != null)
                        {
                            this.pk = this.p2pTeam.UniqueId;
                            SyncInfo.Instance.InfoLog.Write("Team joined:" + this.p2pTeam.UniqueId.ToString(), false);

                            user.OnlineState = true;
                            this.pc.OnlineState = true;
                            this.unread = this.p2pTeam.Unread;
                        }
                        else
                        {
                            SyncInfo.Instance.InfoLog.Write("Failed to create team:" + SyncInfo.Instance.P2PProcessor.ErrorDescription, false);
                            //Check to see if the error is caused because the invitation has expired or had some other problem
                            if (SyncInfo.Instance.P2PProcessor.Error == ErrorNumber.InvitationNotFound)
                            {
                                SyncInfo.Instance.InfoLog.WriteTrace("Invite not found for TeamID:" + receivedInvitation.TeamID.ToString(), false);
                                this.pk = receivedInvitation.TeamID;
                                user.OnlineState = true;
                                this.pc.OnlineState = true;
                                this.receivedInvitation.Delete();
                            }
                            else if (SyncInfo.Instance.P2PProcessor.Error == ErrorNumber.InvitationNotForMe)
                            {
                                string SyncThisFolderQuestion = SyncInfo.Instance.Language.TransMsg(LanguageKeys.NoDefaultLocAvailable);
                                SyncThisFolderQuestion = SyncThisFolderQuestion.Replace("<NetworkName>", this.networkName);
                                SyncThisFolderQuestion = SyncThisFolderQuestion.Replace("files?", "files");
                                MessageBox.Show(SyncThisFolderQuestion);
                                setError = true;
                                returnValue = false;
                                this.receivedInvitation.Delete();
                            }
                            else if (SyncInfo.Instance.P2PProcessor.Error == ErrorNumber.LimitedizeTeamUnallowed)
                            {
                                MessageBox.Show(SyncInfo.Instance.Language.TransMsg(LanguageKeys.LimitedUserSCLucky), SyncInfo.Instance.Language.TransMsg(LanguageKeys.MsgTitle));
                                setError = true;
                            }
                            else
                            {
                                SyncInfo.Instance.P2PState.HandleError(SyncInfo.Instance.P2PProcessor.Error, false, false);
                                setError = true;
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    SyncInfo.Instance.InfoLog.Write("Exception in joining Team : " + e.ToString(), true);
                    setError = true;
                }

                // Catches every path that ended without a team ID, including an exception thrown
                // before pk was set.
                if (this.pk == 0)
                {
                    SyncInfo.Instance.InfoLog.Write("Join failed (TeamUniqueID == 0)", false);
                    setError = true;
                }
            }
            // Even after a successful join, the network is treated as failed when LoadedData finds
            // the team, the local peer or any other required field missing.
            if (!setError)
            {
                this.ReadAllPeerInfo();
                this.loaded = this.LoadedData();

                if (!this.loaded)
                {
                    setError = true;
                }
            }

            if (setError)
            {
                // The rollback makes the network an offer again: status Available and no folder,
                // so it can be joined later.
                this.networkStatus = NetworkStatus.Available;
                this.fileSharingPath = String.Empty;
            }
            else
            {
                // Saved only on success, now with the Folder entry and the Invitations element
                // because the status is Sharing.
                this.WritePrivateNetworkFile();
            }

            return returnValue;
        }

        /// <summary>
        /// Decline an invitation
        /// </summary>
        /// <returns>True if the invitation was declined</returns>
        public Boolean DeclineInvitation()
        {
            // Only an Available network, which is still an invitation, can be declined.
            if (this.networkStatus != NetworkStatus.Available)
            {
                SyncInfo.Instance.InfoLog.Write("Cannot decline a sharefolder that is of status :" + this.networkStatus.ToString() + ":", true);
                return false;
            }

            // Finds the invitation again by team name so that a fresh object is rejected.
            this.receivedInvitation = SyncInfo.Instance.P2PProcessor.GetReceivedInvitationbyTeamName(this.P2PTeamName);
            if (this.receivedInvitation == null)
            {
                SyncInfo.Instance.InfoLog.Write("No invitation received for : " + this.networkName + ":", true);
                return false;
            }

            if (!SyncInfo.Instance.P2PConnected(LogErrors: true))
            {
                return false;
            }

            SyncInfo.Instance.InfoLog.WriteTrace("Invitation Declined :" + this.receivedInvitation.ToString(), false);
            // A false result is examined through the processor's Error property.
            if (!SyncInfo.Instance.P2PProcessor.SCNRejectInvitation(this.receivedInvitation))
            {
                // InvitationNotFound means the invitation was already rejected or has expired. The
                // user is told, and the method still returns false.
                if (SyncInfo.Instance.P2PProcessor.Error == ErrorNumber.InvitationNotFound)
                {
                    //Already declined :)  This is OK
                    SyncInfo.Instance.InfoLog.WriteTrace("DeclineInvitation :: Unable to decline invitation alert already rejected or expired", false);
                    MessageBox.Show(SyncInfo.Instance.Language.TransMsg(LanguageKeys.InvationsAlreadyRejected));
                    return false;
                }
                else
                {
                    // Any other failure goes to the shared P2P error handler and is logged.
                    SyncInfo.Instance.P2PState.HandleError(SyncInfo.Instance.P2PProcessor.Error, false, false);

                    SyncInfo.Instance.InfoLog.Write("Failed to decline invitation:" + SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Check for outstanding invitations and remove them from the list if they have been accepted
        /// </summary>
        public void CheckInvitations()
        {
            // The list can be null only if something assigned null to it; the constructors and
            // field initializer create it.
            if (this.outgoingInvitations == null)
            {
                return;
            }

            Boolean bChanged = false;

            // i advances only when nothing is removed, because RemoveAt shifts later entries down.
            // For example, with [A, B] and A accepted, A is removed, B moves to index 0, and the
            // loop checks index 0 again.
            for (int i = 0; i < this.outgoingInvitations.Count; )
            {
                InvitationOutgoing inv = (InvitationOutgoing)this.outgoingInvitations[i];
                Boolean bRemove = false;

                foreach (SNNetworkPeer peer in networkPeers)
                {
                    // A user-name invitation matches a peer's UserName and an email invitation
                    // matches its UserEmail, both by exact string comparison. The whole peer list
                    // is scanned even after a match.
                    if (inv.Type == InvitationOutgoing.InvitationType.Username)
                    {
                        if (inv.Receiver == peer.UserName)
                        {
                            bRemove = true;
                        }
                    }
                    else if (inv.Type == InvitationOutgoing.InvitationType.EMail)
                    {
                        if (inv.Receiver == peer.UserEmail)
                        {
                            bRemove = true;
                        }
                    }
                }

                if (bRemove)
                {
                    outgoingInvitations.RemoveAt(i);
                    bChanged = true;
                }
                else
                {
                    i++;
                }
            }

            if (bChanged)
            {
                SyncInfo.Instance.InfoLog.WriteTrace("CheckInvitations : Removed accepted invitations in: " + this.networkName, false);
                // The private file is rewritten only when at least one invitation was removed.
                WritePrivateNetworkFile();
            }
        }

        /// <summary>
        /// Delete or leave a network. 
        /// </summary>
        /// <param name="delete">true if teamdelete, false if leaving team (only yourself)</param>
        /// <returns>True if successful</returns>
        public Boolean DeleteOrLeave(Boolean delete)
        {
            //Joint ID 0 means she didn't actually join, so we should just 
            //remove the sharefolder from the list. 
            if (this.pk == 0)
            {
                // With no team ID there is nothing to remove on the P2P side, so true tells the
                // caller to drop the entry.
                SyncInfo.Instance.InfoLog.Write("Join id == 0, just return as true to remove", false);
                return true;
            }
            // The team is fetched fresh because the cached p2pTeam may no longer exist.
            this.p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(this.pk);
            // A Sharing network whose team no longer exists is simply reported as removed.
            if ((this.networkStatus != NetworkStatus.Available) && (this.p2pTeam == null))
            {
                SyncInfo.Instance.InfoLog.Write("State is not available and P2PTeam object is null, simply remove --" + this.networkName, false);
                return true;
            }

            // true deletes the whole team; false removes only this user or this peer.
            if (delete)
            {
                //Delete or leave the team
                if (!SyncInfo.Instance.P2PConnected(LogErrors: true))
                {
                    return false;
                }

                SyncInfo.Instance.InfoLog.WriteTrace("FSNetwork->SCNDeleteTeam(" + this.p2pTeam.ToString() + "," + ")", false);
                if (!SyncInfo.Instance.P2PProcessor.SCNDeleteTeam(this.p2pTeam))
                {
                    SyncInfo.Instance.InfoLog.Write("Failed to leave team:" + SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
                    return false;
                }
            }
            else
            {
                // Without a local peer nothing is removed, and the method still returns true.
                if (this.pc != null)
                {
                    //Check for multiple instances of the same person
                    Boolean bSameUserPrevails = false;
                    // Another peer with the same email but a different PeerID means the user is
                    // present on several machines. In that case only this machine's peer is
                    // removed, and the user keeps their membership.
                    foreach (SNNetworkPeer peer in this.networkPeers) //in case we have multiple peerids
                    {
                        if ((peer.UserEmail.ToLower() == this.pc.UserEmail.ToLower()) && (peer.PeerID != this.pc.PeerID))
                        {
                            bSameUserPrevails = true;
                            break;
                        }
                    }
                    // The connection is checked after the scan and before either removal call.
                    if (!SyncInfo.Instance.P2PConnected(LogErrors: true))
                    {
                        return false;
                    }
                    if (bSameUserPrevails)
                    {
                        SyncInfo.Instance.InfoLog.Write("--" + this.p2pTeam.ToString() + "--: Leaving network, just removing PeerID: (" + this.pc.P2PPeerID.ToString() + ")", false);
                        if (!SyncInfo.Instance.P2PProcessor.SCNRemovePeer(this.p2pTeam, this.pc.P2PPeerID))
                        {
                            SyncInfo.Instance.InfoLog.Write("Failed to remove peer:" + SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
                            return false;
                        }
                    }
                    else
                    {
                        SyncInfo.Instance.InfoLog.Write("--" + this.p2pTeam.ToString() + "--: Leaving network: removing: (" + this.pc.UserEmail + ")", false);
                        // Removes every peer of this user from the team.
                        if (!SyncInfo.Instance.P2PProcessor.SCNRemoveUser(this.p2pTeam, this.pc.UserEmail))
                        {
                            SyncInfo.Instance.InfoLog.Write("Failed to leave network :" + SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
                            return false;
                        }
                        // When the user joined under a different address than the one invited, for
                        // example invited a@x but joined as b@x, the sent invitation is removed
                        // under the invited address too.
                        if (this.pc.InvitedEmail.ToLower() != this.pc.UserEmail.ToLower())
                        {
                            SyncInfo.Instance.P2PProcessor.RemoveSentInvitation(this.P2PTeamID, this.pc.InvitedEmail);
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Team has been deleted by someone else in the network
        /// </summary>
        public void TeamDeleted()
        {
            // Clearing pk makes a later DeleteOrLeave return true at once, and makes StopSyncing,
            // RestartSyncing and SetLicense do nothing.
            this.pk = 0;
            this.p2pTeam = null;
        }

        /// <summary>
        /// Loads the networks information from the SCN Team CustomData.
        /// </summary>
        ///<returns>True if succesfully</returns>
        public Boolean LoadNetworkInfoFromTeam()
        {
            // Fetches the team again by pk and takes its folder, so fileSharingPath follows the
            // team's current folder.
            this.p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(this.pk);
            String CustomData = String.Empty;
            if (this.p2pTeam != null)
            {
                this.fileSharingPath = this.p2pTeam.Folder;
                CustomData = this.p2pTeam.CustomData;
            }
            if (this.p2pTeam != null && CustomData != String.Empty)
            {
                //load the information
                XmlDocument xml = new XmlDocument();
                // With no resolver, the XmlDocument does not fetch any external resource
                // referenced by the custom data.
                xml.XmlResolver = null;
                Boolean returnValue;
                try
                {
                    // LoadNetworkCustomData removes the network and rethrows when a required entry
                    // is missing. The catch below turns that into a false return.
                    xml.LoadXml(CustomData);
                    this.unread = this.p2pTeam.Unread;
                    returnValue = this.LoadNetworkCustomData(xml);
                }
                catch (Exception e)
                {
                    SyncInfo.Instance.InfoLog.Write("Exception loading the team custom data : " + e.ToString(), true);
                    returnValue = false;
                }
                return returnValue;
            }
            else if (this.p2pTeam == null || CustomData == String.Empty)
            {
                // A missing team or empty custom data makes RemoveAndNotifyUser leave the team or
                // decline the invitation, depending on the current status.
                RemoveAndNotifyUser("ShareFolder Status changed to Available because the team or CustomData is null for FolderId:" + this.networkID + " Will try to recover and continue to use the ShareFolder");
                SyncInfo.Instance.InfoLog.Write("LoadNetworkInfoFromTeam failed because either team or the customdata is null for FolderId:" + this.networkID + " Will try to recover and continue to use the ShareFolder", true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Reads all peer info, building the arraylists from the team
        /// </summary>
        public void ReadAllPeerInfo()
        {
            // An Available network has no team to read peers from, so the lists are left
            // untouched.
            if (this.networkStatus == NetworkStatus.Available)
            {
                return;
            }

            P2PProcessor.IP2PProcessor p2pProcessor = SyncInfo.Instance.P2PProcessor;
            this.p2pTeam = p2pProcessor.GetTeam(this.pk);

            if (this.p2pTeam != null)
            {
                // The new list is built separately and swapped in at the end, so readers of Peers
                // never see a half-filled list.
                ArrayList peerList = new ArrayList();	//always access through this.Peers
                this.mobilePeers.Clear();	//Always access through this.MobilePeers
                this.notMobilePeers.Clear();	//Always access through this.NotMobilePeers

                ArrayList peers = p2pProcessor.GetPeersOfTeam(this.p2pTeam);

                foreach (P2PProcessor.Peer peer in peers)
                {
                    SNNetworkPeer user = new SNNetworkPeer(this.p2pTeam, peer);

                    //Updates the user properties if no license info available
                    if (user.Role == Role.Invitee)
                    {
                        if (this.ow.ToLower() == user.UserEmail.ToLower())
                        {
                            user.Role = Role.ManagerInvite;
                        }
                        else
                        {
                            user.Role = Role.ManagerJoin;
                        }
                    }
                    // The online flag comes from the P2P peer, not from its custom data.
                    user.OnlineState = peer.Online;

                    lock (peerList.SyncRoot)
                    {
                        peerList.Add(user);
                    }
                    // A PeerID wrapped in braces, such as "{...}", places the peer in mobilePeers;
                    // every other peer goes to notMobilePeers.
                    if (user.PeerID.StartsWith("{") && user.PeerID.EndsWith("}"))
                    {
                        lock (this.mobilePeers.SyncRoot)
                        {
                            this.mobilePeers.Add(user);
                        }
                    }
                    else
                    {
                        lock (this.notMobilePeers.SyncRoot)
                        {
                            this.notMobilePeers.Add(user);
                        }
                    }
                }

                SyncInfo.Instance.InfoLog.WriteTrace("ReadAllPeerInfo had " + peerList.Count + " peers, " + this.mobilePeers.Count + " mobile, " + this.notMobilePeers.Count + " not mobile", false);

                // if first query for this peer's license failed, and has limited as default, update the license again.
                foreach (SNNetworkPeer user in peerList)
                {
                    // Role corrections run only when license information is available.
                    if (SyncInfo.Instance.LicenseInfo != null)
                    {
                        // If the local peer claims Administrator but the license does not allow
                        // admin, it is downgraded to ManagerLimit for the manager or
                        // LimitedAdministrator otherwise. The new role is written back to the
                        // team.
                        if (user.Role == Role.Administrator && user.PeerID == SyncInfo.Instance.ThisPeer.PeerID && !SyncInfo.Instance.LicenseInfo.AdminAllowed)
                        {
                            if (this.ow.ToLower() == user.UserEmail.ToLower())
                            {
                                user.Role = Role.ManagerLimit;
                            }
                            else
                            {
                                user.Role = Role.LimitedAdministrator;
                            }
                            user.WritePeerCustomData(this.pk, false);
                        }
                        // A local peer still holding a placeholder role takes its real role from
                        // the user's other peers, through SetPeerRolesAfterLocalInviteeAccept.
                        if (user.PeerID == SyncInfo.Instance.ThisPeer.PeerID)
                        {
                            if (user.Role == Role.Invitee || user.Role == Role.ManagerInvite || user.Role == Role.ManagerJoin)
                            {
                                SetPeerRolesAfterLocalInviteeAccept(user, peerList);
                            }
                        }
                    }

                    // pc always points at the SNNetworkPeer built in this pass for the local peer.
                    if (SyncInfo.Instance.ThisPeer.PeerID == user.PeerID)
                    {
                        this.pc = user;
                    }
                }

                // The lock is taken on the old list object, so code that locks networkPeers is
                // serialized with this swap.
                lock (this.networkPeers)
                {
                    this.networkPeers = peerList;
                }
            }
        }

        /// <summary>
        /// Reads the peer info for a given peer only
        /// </summary>
        /// <param name="peer">Peer to read info for</param>
        /// <param name="online">Is the peer online</param>
        [CLSCompliant(false)]
        public void ReadPeerInfoByP2PPeerID(SNNetworkPeer peer, Boolean online)
        {
            // Does nothing when the team can no longer be found.
            this.p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(this.pk);

            if (this.p2pTeam == null)
            {
                return;
            }

            ulong peerId = peer.P2PPeerID;
            SNNetworkPeer currentPeer = null;
            ArrayList peers = SyncInfo.Instance.P2PProcessor.GetPeersOfTeam(this.p2pTeam);

            foreach (P2PProcessor.Peer p2pPeer in peers)
            {
                if (p2pPeer.UniqueId == peerId)
                {
                    // If the peer's custom data is unchanged and not empty, the existing object is
                    // kept and only its online flag is updated. This avoids rebuilding the peer
                    // and re-applying role rules.
                    if ((peer.LastCustomData != String.Empty) && (peer.LastCustomData == p2pPeer.GetCustomData(this.p2pTeam.UniqueId)))
                    {
                        currentPeer = peer;
                        currentPeer.OnlineState = online;
                    }
                    else
                    {
                        // Otherwise the peer is rebuilt with the same placeholder role and license
                        // downgrade rules as ReadAllPeerInfo.
                        currentPeer = new SNNetworkPeer(this.p2pTeam, p2pPeer);
                        if (currentPeer.Role == Role.Invitee)
                        {
                            if (this.ow.ToLower() == currentPeer.UserEmail.ToLower())
                            {
                                currentPeer.Role = Role.ManagerInvite;
                            }
                            else
                            {
                                currentPeer.Role = Role.ManagerJoin;
                            }
                        }
                        currentPeer.OnlineState = online;

                        if (SyncInfo.Instance.LicenseInfo != null)
                        {
                            if (currentPeer.Role == Role.Administrator && currentPeer.PeerID == SyncInfo.Instance.ThisPeer.PeerID && !SyncInfo.Instance.LicenseInfo.AdminAllowed)
                            {
                                if (this.ow.ToLower() == currentPeer.UserEmail.ToLower())
                                {
                                    currentPeer.Role = Role.ManagerLimit;
                                }
                                else
                                {
                                    currentPeer.Role = Role.LimitedAdministrator;
                                }
                                currentPeer.WritePeerCustomData(this.pk, false);
                            }
                            if (currentPeer.PeerID == SyncInfo.Instance.ThisPeer.PeerID)
                            {
                                if (currentPeer.Role == Role.Invitee || currentPeer.Role == Role.ManagerInvite || currentPeer.Role == Role.ManagerJoin)
                                {
                                    // Sibling peers are looked up in the current networkPeers,
                                    // because this method does not build a new list.
                                    SetPeerRolesAfterLocalInviteeAccept(currentPeer, this.networkPeers);
                                }
                            }
                        }
                    }

                    // Keeps pc pointing at the newest object when the updated peer is the local
                    // one.
                    if (SyncInfo.Instance.ThisPeer.PeerID == currentPeer.PeerID)
                    {
                        this.pc = currentPeer;
                    }
                }
            }

            //Replace the old version in the list if it exists.
            if (currentPeer != null)
            {
                // The old entry is replaced at the same index, so order is kept. A peer that is
                // not already in the list is not added, and the mobile lists are not updated.
                for (int i = 0; i < this.networkPeers.Count; ++i)
                {
                    SNNetworkPeer test = (SNNetworkPeer)this.networkPeers[i];
                    if (test.P2PPeerID == currentPeer.P2PPeerID)
                    {
                        lock (this.networkPeers)
                        {
                            this.networkPeers.RemoveAt(i);
                            this.networkPeers.Insert(i, currentPeer);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the network's team customdata to be updated when expanding the share folder size
        /// </summary>
        public void WriteTeamCustomData()
        {
            // Called after settings change, for example when the share size is expanded. Without a
            // team nothing is written.
            this.p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(pk);
            if (this.p2pTeam == null)
            {
                return;
            }

            string CustomData = CreateTeamCustomData();
            // The custom data is rebuilt from the current fields, so any quota or manager change
            // made before this call is published to the team.
            this.p2pTeam.SetCustomData(CustomData);
        }

        /// <summary>
        /// Update the license information of the user.
        /// </summary>
        /// <param name="info">License information</param>
        public void SetLicense(LicenseInfo info)
        {
            // Needs both a local peer and a team ID; otherwise the license is not applied.
            if ((this.pc == null) || (this.pk == 0))
            {
                return;
            }

            SyncInfo.Instance.InfoLog.Write("Updating my User info in: " + pc.ToString(), false);
            // The manager email and team ID are passed so the peer can rework its role and write
            // its custom data.
            this.pc.SetLicense(this.ow, this.pk, info);
        }

        /// <summary>
        /// Get a peer by ID from the list of peers
        /// </summary>
        /// <param name="peerId">The ID of the peer to find</param>
        /// <returns>The peer name, or an empty string if not found</returns>
        public string GetPeerNameById(string peerId)
        {
            // Returns the first matching peer's name; the PeerID comparison is exact.
            string peerName = String.Empty;
            foreach (SNNetworkPeer peer in this.Peers)
            {
                if (peer.PeerID == peerId)
                {
                    peerName = peer.PeerName;
                    break;
                }
            }
            return peerName;
        }

        /// <summary>
        /// Get username with the given peer ID
        /// </summary>
        /// <param name="id">peer ID</param>
        /// <returns>UserName</returns>
        [CLSCompliant(false)]
        public string GetUserNameByP2PId(ulong id)
        {
            // Matches on the numeric P2P peer ID and returns the first match.
            string userName = String.Empty;
            foreach (SNNetworkPeer peer in this.Peers)
            {
                if (peer.P2PPeerID == id)
                {
                    userName = peer.UserName;
                    break;
                }
            }
            return userName;
        }

        /// <summary>
        /// Get the peer with the given email, user name and peer name
        /// </summary>
        /// <param name="email">Email of the user</param>
        /// <param name="userName">Name of the user</param>
        /// <param name="peerName">Name of the peer</param>
        /// <returns>The peer, or null if not found</returns>
        public SNNetworkPeer GetPeerByName(String email, String userName, String peerName)
        {
            // The email is compared case-insensitively, while the user and peer names must match
            // exactly.
            foreach (SNNetworkPeer peer in this.networkPeers)
            {
                if ((peer.UserEmail.ToLower() == email.ToLower()) &&
                    (peer.UserName == userName) && (peer.PeerName == peerName))
                {
                    return peer;
                }
            }
            return null;
        }

        /// <summary>
        /// Generates a structure to store in the Graphic Cache
        /// </summary>
        /// <returns>The cache object of this network</returns>
        [CLSCompliant(false)]
        public GuiCacheNetwork ToGUIObject()
        {
            // Only a Sharing network lists its peers and reports the local peer's manager flag and
            // role. An invitation reports invitationRole and false.
            ArrayList peers = new ArrayList();
            Boolean bIsManager = false;
            Role role = Role.Invitee;
            if (this.networkStatus == NetworkStatus.Sharing)
            {
                if (this.Peers != null)
                {
                    foreach (SNNetworkPeer peer in this.Peers)
                    {
                        // Each peer contributes its identity, online state, role, invited email
                        // and license type and admin flag.
                        lock (peers.SyncRoot)
                        {
                            //Add the Peer Email and Names to the list, and the online state
                            peers.Add(new GuiCacheNetworkPeer(peer.UserEmail, peer.UserName, peer.UserID,
                                peer.PeerName, peer.PeerID, peer.IsManager, peer.OnlineState, peer.Role, peer.InvitedEmail,
                                peer.LicenseInfo.Type, peer.LicenseInfo.AdminAllowed));
                        }
                    }
                }
                if (this.pc != null)
                {
                    bIsManager = this.pc.IsManager;
                    role = this.pc.Role;
                }
            }
            else
            {
                role = invitationRole;
            }
            return new GuiCacheNetwork(this.networkName, 
                                this.networkID, 
                                this.networkType, 
                                this.networkStatus,
                                bIsManager, 
                                peers, 
                                this.fileSharingPath, 
                                this.invitingUserName, 
                                this.unread, 
                                role, 
                                this.quotaSize, 
                                this.currentSize, 
                                this.quotaWarningPercent, 
                                this.quotaExceededAction);
        }

        /// <summary>
        /// Removes a user (all of its peers) from the network
        /// </summary>
        /// <param name="peer">A peer of the user to remove</param>
        public void RemoveUser(SNNetworkPeer peer)
        {
            // Removes every peer of the user's email from the team, after fetching the team again
            // and checking the connection.
            this.p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(this.pk);
            if (this.p2pTeam != null)
            {
                if (!SyncInfo.Instance.P2PConnected(LogErrors: true))
                {
                    return;
                }
                SyncInfo.Instance.InfoLog.WriteTrace("FSNetwork->SCNRemoveUser(" + this.p2pTeam.ToString() + "," + peer.UserEmail + ")", false);
                if (!SyncInfo.Instance.P2PProcessor.SCNRemoveUser(this.p2pTeam, peer.UserEmail))
                {
                    SyncInfo.Instance.P2PState.HandleError(SyncInfo.Instance.P2PProcessor.Error, false, false);
                    SyncInfo.Instance.InfoLog.WriteTrace("Failed to remove user:" + SyncInfo.Instance.P2PProcessor.ErrorDescription, false);
                    return;
                }
                SyncInfo.Instance.InfoLog.WriteTrace("User removed", false);
                // When the user joined under a different address than the one invited, the sent
                // invitation is also removed under the invited address.
                if (peer.InvitedEmail.ToLower() != peer.UserEmail.ToLower())
                {
                    SyncInfo.Instance.P2PProcessor.RemoveSentInvitation(this.P2PTeamID, peer.InvitedEmail);
                    return;
                }
            }
            else
            {
                SyncInfo.Instance.InfoLog.Write("No team found for sharefolder: " + this.networkName, false);
            }
        }

        /// <summary>
        /// Removes the local data of the network (the private network file)
        /// </summary>
        /// <returns>Always true</returns>
        public Boolean Remove()
        {
            // Deletes only the local private file; the team is not touched. Failures are logged,
            // and the method still returns true.
            SyncInfo.Instance.InfoLog.WriteTrace("Removing sharefolder: " + this.networkName + " FolderId:" + this.networkID, false);
            if (this.privateFilePath != String.Empty && File.Exists(this.privateFilePath))
            {
                SyncInfo.Instance.InfoLog.Write("Deleting private sharefolder file: " + this.privateFilePath, false);
                try
                {
                    if (!FileIO.DeleteFileComplete(this.privateFilePath))
                    {
                        SyncInfo.Instance.InfoLog.Write("Failed to delete private sharefolder file: " + this.privateFilePath, true);
                    }
                    else
                    {
                        SyncInfo.Instance.InfoLog.WriteTrace("Private sharefolder file deleted", false);
                    }
                }
                catch (Exception e)
                {
                    SyncInfo.Instance.InfoLog.Write("Exception deleting private sharefolder file : " + e.ToString(), true);
                }
            }
            return true;
        }

        /// <summary>
        /// Removes a single peer from the network
        /// </summary>
        /// <param name="peer">The peer to remove</param>
        public void RemovePeer(SNNetworkPeer peer)
        {
            // Removes one machine's peer, identified by its numeric P2P ID, leaving the user's
            // other peers in the team.
            this.p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(this.pk);
            if (peer != null && this.p2pTeam != null)
            {
                if (!SyncInfo.Instance.P2PConnected(LogErrors: true))
                {
                    return;
                }
                SyncInfo.Instance.InfoLog.WriteTrace("FSNetwork->SCNRemovePeer(" + this.p2pTeam.ToString() + "," + peer.ToString() + ")", false);
                if (!SyncInfo.Instance.P2PProcessor.SCNRemovePeer(this.p2pTeam, peer.P2PPeerID))
                {
                    SyncInfo.Instance.P2PState.HandleError(SyncInfo.Instance.P2PProcessor.Error, false, false);
                    SyncInfo.Instance.InfoLog.WriteTrace("Failed to remove peer:" + SyncInfo.Instance.P2PProcessor.ErrorDescription, false);
                    return;
                }
                SyncInfo.Instance.InfoLog.WriteTrace("Peer removed", false);
                return;
            }
            // Also reached when peer is null, even though the message mentions only the team.
            SyncInfo.Instance.InfoLog.Write("No team found for sharefolder: " + this.networkName, false);
        }

        /// <summary>
        /// Writes the network custom data and the information of every peer into files in the given folder
        /// </summary>
        /// <param name="path">Folder to write the files to</param>
        public void WriteNetworkAndPeerInfo(string path)
        {
            // A Sharing network takes the custom data from its team; an Available network takes
            // the team custom data carried by the invitation.
            string customData = String.Empty;
            this.p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(this.pk);
            if (this.networkStatus != NetworkStatus.Available)
            {
                if (this.p2pTeam == null)
                {
                    SyncInfo.Instance.InfoLog.Write("WriteNetworkAndPeerInfo : team not found", true);
                    return;
                }
                customData = this.p2pTeam.CustomData;
            }
            else
            {
                Invitation invitation = SyncInfo.Instance.P2PProcessor.GetReceivedInvitationbyTeamName(this.P2PTeamName);
                if (invitation == null)
                {
                    SyncInfo.Instance.InfoLog.Write("WriteNetworkAndPeerInfo : invitation not found", true);
                    return;
                }
                customData = invitation.TeamCustomData;
            }

            if (customData != null && customData != String.Empty)
            {
                // The file is named after the network ID. For example, path "C:\dump" and ID "abc"
                // give "C:\dump\abc.xml"; nothing is written when the custom data is empty.
                using (StreamWriter writer = new StreamWriter(path + Path.DirectorySeparatorChar.ToString() + this.networkID + ".xml"))
                {
                    writer.Write(customData);
                }
            }

            foreach (SNNetworkPeer peer in this.networkPeers)
            {
                // Each peer is written to a file named after its PeerID with a ".peer.xml" suffix.
                peer.WritePeerInfoToFile(this.pk, path + Path.DirectorySeparatorChar.ToString() + peer.PeerID + ".peer.xml");
            }
        }

        /// <summary>
        /// Get a peer by its ID
        /// </summary>
        /// <param name="peerId">The ID of the peer to find</param>
        /// <returns>The peer, or null if not found</returns>
        public SNNetworkPeer GetPeerById(string peerId)
        {
            // Exact PeerID match; returns null when no peer matches.
            foreach (SNNetworkPeer peer in this.networkPeers)
            {
                if (peer.PeerID == peerId)
                {
                    return peer;
                }
            }
            return null;
        }

        /// <summary>
        /// Get the ID of the first peer of the user with the given email
        /// </summary>
        /// <param name="eMail">Email of the user</param>
        /// <returns>The peer ID, or an empty string if not found</returns>
        public string GetPeerIdByEmail(string eMail)
        {
            string peerId = String.Empty;
            // The email is compared case-insensitively, and the first peer of that user wins.
            foreach (SNNetworkPeer peer in this.Peers)
            {
                if (peer.UserEmail.ToLower() == eMail.ToLower())
                {
                    peerId = peer.PeerID;
                    break;
                }
            }
            return peerId;
        }

        /// <summary>
        /// Stops watching the shared folder
        /// </summary>
        public void StopSyncing()
        {
            // Only a Sharing network with a team ID has a watched folder.
            if ((this.pk == 0) || (this.networkStatus != NetworkStatus.Sharing))
            {
                return;
            }
            this.p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(this.pk);
            if (this.p2pTeam != null)
            {
                // Turning WatchFolder off stops the team from watching the local folder;
                // RestartSyncing sets it back to true.
                this.p2pTeam.WatchFolder = false;
            }
        }

        /// <summary>
        /// Restarts watching the shared folder
        /// </summary>
        public void RestartSyncing()
        {
            if ((this.pk == 0) || (this.networkStatus != NetworkStatus.Sharing))
            {
                return;
            }
            this.p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(this.pk);
            if (this.p2pTeam != null)
            {
                this.p2pTeam.WatchFolder = true;
            }
        }

        /// <summary>
        /// Marks the team as read
        /// </summary>
        public Boolean MarkRead()
        {
            // Uses the cached p2pTeam instead of fetching the team again by pk.
            return this.p2pTeam.MarkRead();
        }

        /// <summary>
        /// Marks the team as unread
        /// </summary>
        public Boolean MarkUnread()
        {
            return this.p2pTeam.MarkUnread();
        }

        /// <summary>
        /// Creates the custom data sent with an invitation
        /// </summary>
        /// <param name="role">Role of the invited user</param>
        /// <param name="invitedEmail">Email the invitation is sent to</param>
        /// <returns>The XML custom data</returns>
        public string CreateInvitationCustomDataXML(Role role, string invitedEmail)
        {
            // Produces an XML declaration followed by an Invitation element with Role and
            // InvitedEmail attributes. GetP2PInfoFromInviteCustomData reads the same shape on the
            // receiving side.
            XmlDocument xml = new XmlDocument();
            XmlProcessingInstruction instruction = xml.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
            xml.AppendChild(instruction);
            XmlElement element = xml.CreateElement("Invitation");
            // The role is written by its enum name, which Enum.Parse turns back into the same
            // member.
            element.SetAttribute("Role", role.ToString());
            element.SetAttribute("InvitedEmail", invitedEmail);
            xml.AppendChild(element);
            StringWriter stringWriter = new StringWriter();
            XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);
            xml.WriteTo(xmlWriter);
            return stringWriter.ToString();
        }

        /// <summary>
        /// Gets the P2P rights matching a role
        /// </summary>
        /// <param name="role">Role of the user</param>
        /// <returns>The P2P rights</returns>
        [CLSCompliant(false)]
        public P2PUserRights GetP2PUserRights(Role role)
        {
            // Both admin roles get invite rights, Contributor gets read-write, and Reader gets
            // read-only. Any other role, such as ManagerLimit or Invitee, falls to the default and
            // gets ReadWriteInvite.
            switch (role)
            {
                case Role.Administrator:
                    return P2PUserRights.ReadWriteInvite;
                case Role.LimitedAdministrator:
                    return P2PUserRights.ReadWriteInvite;
                case Role.Contributor:
                    return P2PUserRights.ReadWrite;
                case Role.Reader:
                    return P2PUserRights.ReadOnly;
                default:
                    return P2PUserRights.ReadWriteInvite;
            }
        }

        /// <summary>
        /// Sets the P2P rights of a user according to its role
        /// </summary>
        /// <param name="email">Email of the user</param>
        /// <param name="role">Role of the user</param>
        public void SetP2PUserRights(string email, Role role)
        {
            P2PUserRights rights = GetP2PUserRights(role);
            SyncInfo.Instance.InfoLog.WriteTrace("SetP2PUserRights(" + email + "," + role.ToString() + ") rights:" + rights.ToString(), false);
            // The peer lookup by email serves only as an existence check; the rights are then set
            // on the team by email.
            P2PProcessor.Peer peer = SyncInfo.Instance.P2PProcessor.GetPeerByEmail(email);
            if (peer == null)
            {
                SyncInfo.Instance.InfoLog.WriteTrace("SetP2PUserRights : no peer found for " + email, false);
                return;
            }
            Team team = SyncInfo.Instance.P2PProcessor.GetTeam(this.pk);
            if (team == null)
            {
                SyncInfo.Instance.InfoLog.WriteTrace("SetP2PUserRights : no team found for " + this.pk.ToString(), false);
                return;
            }
            team.SetRights(email, rights);
            SyncInfo.Instance.InfoLog.WriteTrace("SetP2PUserRights done", false);
        }

        /// <summary>
        /// Updates the quota settings of a network from the cache object
        /// </summary>
        /// <param name="curSFNetwork">The network to update</param>
        /// <param name="oCurNetwork">The cache object holding the new settings</param>
        /// <returns>True if successful</returns>
        [CLSCompliant(false)]
        public static Boolean UpdateQuotaSettings(FSNetwork curSFNetwork, GuiCacheNetwork oCurNetwork)
        {
            try
            {
                // A missing team makes the calls below throw. The catch returns false, but the
                // quota fields assigned before that point keep their new values.
                Team team = SyncInfo.Instance.P2PProcessor.GetTeam(curSFNetwork.P2PTeamID);
                curSFNetwork.quotaSize = oCurNetwork.QuotaSize;
                curSFNetwork.quotaWarningPercent = oCurNetwork.QuotaWarningLimit;
                curSFNetwork.quotaExceededAction = oCurNetwork.QuotaSizeExceededAction;
                // Values are read back through the quota properties, which return the fields just
                // assigned from the cache object.
                team.SetNetworkSizeLimit(Convert.ToUInt64(curSFNetwork.quotaSizeLimit));
                team.SetNetworkPercentWarning(Convert.ToUInt32(curSFNetwork.quotaWarningLimit));

                // The same app-to-library mapping used when creating a team; VersionNewSpace is
                // kept for an unmatched value.
                OversizeLimitAction nQuotaOversizeAction = OversizeLimitAction.VersionNewSpace;
                switch (curSFNetwork.quotaSizeExceededAction)
                {
                    case QuotaSizeLimitExceededAction.AddSpace:
                        nQuotaOversizeAction = OversizeLimitAction.AddToExistingSpace;
                        break;
                    case QuotaSizeLimitExceededAction.UnShare:
                        nQuotaOversizeAction = OversizeLimitAction.UnshareSpace;
                        break;
                    case QuotaSizeLimitExceededAction.BackupNewSpace:
                        nQuotaOversizeAction = OversizeLimitAction.BackupNewSpace;
                        break;
                    case QuotaSizeLimitExceededAction.VersionBackup:
                        nQuotaOversizeAction = OversizeLimitAction.VersionNewSpace;
                        break;
                }
                team.SetNetworkOversizeAction(nQuotaOversizeAction);
                // The team custom data is not rewritten here; only the live team settings and the
                // private file are updated.
                curSFNetwork.WritePrivateNetworkFile();
                return true;
            }
            catch (Exception e)
            {
                SyncInfo.Instance.InfoLog.Write("Exception updating the quota settings : " + e.ToString(), true);
                return false;
            }
        }

        /// <summary>
        /// Writes the private network file
        /// </summary>
        public void WritePrivateNetworkFile()
        {
            // The file holds a FSNetwork root with named entries added through XmlIO.AddParam,
            // which CheckPrivateSharedFile reads back as data elements with name and value
            // attributes.
            XmlDocument xml = new XmlDocument();
            XmlProcessingInstruction instruction = xml.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
            xml.AppendChild(instruction);

            XmlElement root = xml.CreateElement("FSNetwork");
            // Type and Status are written as numbers through "D", and Enum.Parse accepts those
            // numeric strings when the file is read back.
            XmlIO.AddParam(root, "Type", this.networkType.ToString("D"));
            XmlIO.AddParam(root, "Status", this.networkStatus.ToString("D"));
            XmlIO.AddParam(root, "Name", this.networkName);
            XmlIO.AddParam(root, "ID", this.networkID);
            XmlIO.AddParam(root, "TeamID", this.pk.ToString());
            XmlIO.AddParam(root, "QuotaSize", this.quotaSize.ToString());
            XmlIO.AddParam(root, "CurrentSize", this.currentSize.ToString());
            XmlIO.AddParam(root, "QuotaWarning", this.quotaWarningPercent.ToString());
            // The oversize action is written by its enum name.
            XmlIO.AddParam(root, "OversizeAction", this.quotaExceededAction.ToString());
            // The folder is stored only once the network is joined or created.
            if (this.networkStatus != NetworkStatus.Available)
            {
                XmlIO.AddParam(root, "Folder", this.fileSharingPath);
            }
            // Outgoing invitations are stored only for a Sharing network; an empty Invitations
            // element is still written when the list is empty.
            if (this.networkStatus == NetworkStatus.Sharing)
            {
                if (this.outgoingInvitations == null)
                {
                    this.outgoingInvitations = new ArrayList();
                }
                XmlElement invitations = xml.CreateElement("Invitations");
                foreach (InvitationOutgoing inv in this.outgoingInvitations)
                {
                    inv.AppendToXml(invitations);
                }
                root.AppendChild(invitations);
            }
            xml.AppendChild(root);

            try
            {
                // Waits for the file to be unlocked before saving; the argument 5 is passed
                // through to FileIO. Any save failure is logged and not rethrown.
                FileIO.WaitForUnlockWrite(this.privateFilePath, 5);
                xml.Save(this.privateFilePath);
                SyncInfo.Instance.InfoLog.WriteTrace("Private sharefolder file written: " + this.privateFilePath, false);
            }
            catch (Exception e)
            {
                SyncInfo.Instance.InfoLog.Write("Exception writing private sharefolder file : " + e.ToString(), true);
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// Checks that all data needed by the network has been loaded
        /// </summary>
        private Boolean LoadedData()
        {
            // Every missing field is collected into one string, so a single log line names all the
            // gaps, for example "ManagerEMail P2PTeam ".
            string missing = String.Empty;
            if (this.networkID == String.Empty)
            {
                missing = missing + "NetworkID ";
            }
            if (this.networkName == String.Empty)
            {
                missing += "NetworkName ";
            }
            if (this.ow == String.Empty)
            {
                missing += "ManagerEMail ";
            }
            if (this.managerUserName == String.Empty)
            {
                missing += "ManagerUserName ";
            }
            if (this.managerUserID == String.Empty)
            {
                missing += "ManagerUserID ";
            }
            if (this.managerPeerName == String.Empty)
            {
                missing += "ManagerPeerName ";
            }
            if (this.managerPeerID == String.Empty)
            {
                missing += "ManagerPeerID ";
            }
            // Folder, peer list, local peer and team are required only once the network is no
            // longer an invitation.
            if (this.networkStatus != NetworkStatus.Available)
            {
                if (this.fileSharingPath == String.Empty)
                {
                    missing += "FileSharingPath ";
                }
                if (this.networkPeers == null)
                {
                    missing += "Peers ";
                }
                if (this.pc == null)
                {
                    missing += "ThisPeer ";
                }
                if (this.p2pTeam == null)
                {
                    missing += "P2PTeam ";
                }
            }
            if (missing == String.Empty)
            {
                return true;
            }
            SyncInfo.Instance.InfoLog.Write("FSNetwork data not loaded, missing: " + missing, true);
            return false;
        }

        /// <summary>
        /// Reads the role and the invited email from the invitation's custom data
        /// </summary>
        private void GetP2PInfoFromInviteCustomData(ref Role role, ref string invitedEmail)
        {
            // The resolver is cleared, as in the other XML loads here, so no external resource is
            // fetched.
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            try
            {
                xml.LoadXml(this.receivedInvitation.CustomData);
                XmlNode node = xml.SelectSingleNode("/Invitation");
                if (node != null)
                {
                    if (node.Attributes.GetNamedItem("Role") != null)
                    {
                        string roleValue = node.Attributes.GetNamedItem("Role").Value;
                        // Enum.Parse matches the role name case-sensitively. An unknown name
                        // throws and is caught below.
                        role = (Role)Enum.Parse(typeof(Role), roleValue);
                    }
                    if (node.Attributes.GetNamedItem("InvitedEmail") != null)
                    {
                        invitedEmail = node.Attributes.GetNamedItem("InvitedEmail").Value;
                    }
                }
            }
            catch
            {
                // Any parse failure resets both outputs, even if one of them had already been set
                // from a valid attribute.
                role = Role.Invitee;
                invitedEmail = String.Empty;
            }
        }

        /// <summary>
        /// Reads the settings stored in the private network file
        /// </summary>
        private Boolean CheckPrivateSharedFile()
        {
            XmlDocument xml = new XmlDocument();
            xml.XmlResolver = null;
            Boolean result = false;

            // A missing file is not an error: the values already loaded from the team are kept.
            if (!File.Exists(this.privateFilePath))
            {
                SyncInfo.Instance.InfoLog.WriteTrace("Private sharefolder file for " + this.networkName + " not found", false);
                return false;
            }

            // Reading is skipped when the file stays locked; the argument 5 is passed through to
            // FileIO.
            if (!FileIO.WaitForUnlockRead(this.privateFilePath, 5))
            {
                SyncInfo.Instance.InfoLog.WriteTrace("Unable to read private sharefolder file: " + this.privateFilePath, false);
                return result;
            }

            try
            {
                xml.Load(this.privateFilePath);
            }
            catch
            {
                return false;
            }

            // These lookups have no null checks, so an entry absent from the file makes an
            // exception leave this method.
            string type = xml.SelectSingleNode("/FSNetwork/data[@name='Type']").Attributes.GetNamedItem("value").Value.ToString();
            this.networkType = (NetworkType)Enum.Parse(typeof(NetworkType), type);
            string status = xml.SelectSingleNode("/FSNetwork/data[@name='Status']").Attributes.GetNamedItem("value").Value.ToString();
            // The status read from the file overwrites the status set by the constructor.
            this.networkStatus = (NetworkStatus)Enum.Parse(typeof(NetworkStatus), status);
            this.networkID = xml.SelectSingleNode("/FSNetwork/data[@name='ID']").Attributes.GetNamedItem("value").Value.ToString();
            this.networkName = xml.SelectSingleNode("/FSNetwork/data[@name='Name']").Attributes.GetNamedItem("value").Value.ToString();
            // Invitations are rebuilt from the file only for a Sharing network, each child node
            // becoming one InvitationOutgoing.
            if (this.networkStatus == NetworkStatus.Sharing)
            {
                this.outgoingInvitations = new ArrayList();
                XmlNode invitations = xml.SelectSingleNode("/FSNetwork/Invitations");
                if (invitations != null)
                {
                    foreach (XmlNode node in invitations.ChildNodes)
                    {
                        InvitationOutgoing inv = new InvitationOutgoing(node);
                        this.outgoingInvitations.Add(inv);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sets the role of the local peer after it accepted an invitation, based on the other peers of the same user
        /// </summary>
        private void SetPeerRolesAfterLocalInviteeAccept(SNNetworkPeer peer, ArrayList peers)
        {
            // Takes the role of another peer of the same user, meaning the same email and a
            // different PeerID, that already holds a real role. Placeholder roles and ManagerLimit
            // are skipped.
            Role role = Role.Invitee;
            foreach (SNNetworkPeer other in peers)
            {
                if ((other.UserEmail.ToLower() == peer.UserEmail.ToLower()) && (other.PeerID != peer.PeerID) &&
                    (other.Role != Role.Invitee) && (other.Role != Role.ManagerInvite) &&
                    (other.Role != Role.ManagerJoin) && (other.Role != Role.ManagerLimit))
                {
                    role = other.Role;
                    break;
                }
            }

            // For example, a sibling peer with Administrator and a license without admin gives
            // ManagerLimit to the manager and LimitedAdministrator to any other user.
            if (role != Role.Invitee)
            {
                if ((role == Role.Administrator) && !SyncInfo.Instance.LicenseInfo.AdminAllowed)
                {
                    if (this.ow.ToLower() == peer.UserEmail.ToLower())
                    {
                        role = Role.ManagerLimit;
                    }
                    else
                    {
                        role = Role.LimitedAdministrator;
                    }
                }
            }
            else if (this.ow.ToLower() == peer.UserEmail.ToLower())
            {
                role = SyncInfo.Instance.LicenseInfo.AdminAllowed ? Role.Administrator : Role.ManagerLimit;
            }
            else
            {
                role = Role.LimitedAdministrator;
            }

            peer.Role = role;
            // The chosen role is written into the peer's team custom data so other peers see it.
            peer.WritePeerCustomData(this.pk, false);
        }

        /// <summary>
        /// Creates the team custom data XML
        /// </summary>
        private string CreateTeamCustomData()
        {
            try
            {
                // The string starts with the XML declaration, followed by the TeamInfo element
                // built by AppendTeamCustomData.
                XmlDocument xml = new XmlDocument();
                XmlProcessingInstruction instruction = xml.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"UTF-8\"");
                xml.AppendChild(instruction);
                AppendTeamCustomData(xml);
                StringWriter stringWriter = new StringWriter();
                XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);
                xml.WriteTo(xmlWriter);
                return stringWriter.ToString();
            }
            catch (Exception e)
            {
                SyncInfo.Instance.InfoLog.Write("Exception creating the team custom data : " + e.ToString(), true);
                // On failure an empty string is returned. LoadNetworkInfoFromTeam treats empty
                // team custom data as missing when the network is loaded later.
                return String.Empty;
            }
        }

        /// <summary>
        /// Adds the network information to the team custom data document
        /// </summary>
        private void AppendTeamCustomData(XmlDocument xml)
        {
            XmlElement root = xml.CreateElement("TeamInfo");
            // Unlike the private file, Type is written here by its enum name.
            XmlIO.AddParam(root, "Type", this.networkType.ToString());
            XmlIO.AddParam(root, "ID", this.networkID);
            XmlIO.AddParam(root, "Name", this.networkName);
            XmlIO.AddParam(root, "ManagerPeerID", this.managerPeerID);
            XmlIO.AddParam(root, "ManagerPeerName", this.managerPeerName);
            XmlIO.AddParam(root, "ManagerUserID", this.managerUserID);
            XmlIO.AddParam(root, "ManagerUserName", this.managerUserName);
            // The manager email is stored under ManagerEmail; LoadNetworkCustomData reads it back
            // into ow.
            XmlIO.AddParam(root, "ManagerEmail", this.ow);
            XmlIO.AddParam(root, "QuotaSize", this.quotaSize.ToString());
            XmlIO.AddParam(root, "CurrentSize", this.currentSize.ToString());
            XmlIO.AddParam(root, "QuotaWarning", this.quotaWarningPercent.ToString());
            XmlIO.AddParam(root, "OversizeAction", this.quotaExceededAction.ToString());
            xml.AppendChild(root);
        }

        /// <summary>
        /// Loads the network information from the invitation's team custom data
        /// </summary>
        private Boolean LoadNetworkInfoFromInvitation()
        {
            string teamCustomData = String.Empty;
            // An invitation has no local folder yet.
            this.fileSharingPath = String.Empty;

            if (this.receivedInvitation == null)
            {
                SyncInfo.Instance.InfoLog.Write("No invitation found for: " + this.P2PTeamName, false);
            }
            else
            {
                teamCustomData = this.receivedInvitation.TeamCustomData;
            }

            Boolean result;
            // An empty team custom data with a present invitation leads to rejecting that
            // invitation in the else branch below.
            if (teamCustomData != String.Empty)
            {
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                try
                {
                    // The role and invited email are reset before parsing, so values from an
                    // earlier call do not leak into this one.
                    this.invitationRole = Role.Invitee;
                    this.invitedEmailAddress = String.Empty;
                    if ((this.receivedInvitation.CustomData != null) && (this.receivedInvitation.CustomData != String.Empty))
                    {
                        GetP2PInfoFromInviteCustomData(ref this.invitationRole, ref this.invitedEmailAddress);
                    }
                    xml.LoadXml(teamCustomData);
                    // Can throw after removing the network; the exception is caught here and the
                    // method returns false.
                    result = this.LoadNetworkCustomData(xml);
                }
                catch (Exception e)
                {
                    SyncInfo.Instance.InfoLog.Write("Exception loading the invitation custom data : " + e.ToString(), true);
                    result = false;
                }
            }
            else
            {
                if (this.receivedInvitation == null)
                {
                    SyncInfo.Instance.InfoLog.Write("LoadNetworkInfoFromInvitation : invitation is null", true);
                    return false;
                }
                SyncInfo.Instance.InfoLog.Write("Invitation " + this.receivedInvitation.TeamName + " has no team custom data, rejecting it", true);
                // An invitation without team custom data cannot describe the network, so it is
                // rejected and forgotten.
                SyncInfo.Instance.P2PProcessor.SCNRejectInvitation(this.receivedInvitation);
                this.receivedInvitation = null;
                return false;
            }
            return result;
        }

        /// <summary>
        /// Loads the network information from the team custom data document
        /// </summary>
        private Boolean LoadNetworkCustomData(XmlDocument xml)
        {
            try
            {
                // The ID, name and all five manager entries are required. A missing one throws,
                // which leads to the removal in the catch block.
                this.networkID = xml.SelectSingleNode("/TeamInfo/data[@name='ID']").Attributes.GetNamedItem("value").Value.ToString();
                this.networkName = xml.SelectSingleNode("/TeamInfo/data[@name='Name']").Attributes.GetNamedItem("value").Value.ToString();
                this.managerPeerID = xml.SelectSingleNode("/TeamInfo/data[@name='ManagerPeerID']").Attributes.GetNamedItem("value").Value.ToString();
                this.managerPeerName = xml.SelectSingleNode("/TeamInfo/data[@name='ManagerPeerName']").Attributes.GetNamedItem("value").Value.ToString();
                this.managerUserID = xml.SelectSingleNode("/TeamInfo/data[@name='ManagerUserID']").Attributes.GetNamedItem("value").Value.ToString();
                this.managerUserName = xml.SelectSingleNode("/TeamInfo/data[@name='ManagerUserName']").Attributes.GetNamedItem("value").Value.ToString();
                this.ow = xml.SelectSingleNode("/TeamInfo/data[@name='ManagerEmail']").Attributes.GetNamedItem("value").Value.ToString();
                // The quota entries are optional; when absent, the values set by the constructor
                // stay.
                if (xml.SelectSingleNode("/TeamInfo/data[@name='QuotaSize']") != null)
                {
                    this.quotaSize = Convert.ToInt64(xml.SelectSingleNode("/TeamInfo/data[@name='QuotaSize']").Attributes.GetNamedItem("value").Value.ToString());
                }
                if (xml.SelectSingleNode("/TeamInfo/data[@name='CurrentSize']") != null)
                {
                    this.currentSize = Convert.ToInt64(xml.SelectSingleNode("/TeamInfo/data[@name='CurrentSize']").Attributes.GetNamedItem("value").Value.ToString());
                }
                if (xml.SelectSingleNode("/TeamInfo/data[@name='QuotaWarning']") != null)
                {
                    this.quotaWarningPercent = Convert.ToInt32(xml.SelectSingleNode("/TeamInfo/data[@name='QuotaWarning']").Attributes.GetNamedItem("value").Value.ToString());
                }
                if (xml.SelectSingleNode("/TeamInfo/data[@name='OversizeAction']") != null)
                {
                    string oversizeAction = xml.SelectSingleNode("/TeamInfo/data[@name='OversizeAction']").Attributes.GetNamedItem("value").Value.ToString();
                    // Only the exact text "VersionBackup" keeps that action; any other stored
                    // name, such as "AddSpace", becomes UnShare.
                    if (oversizeAction == "VersionBackup")
                    {
                        this.quotaExceededAction = QuotaSizeLimitExceededAction.VersionBackup;
                    }
                    else
                    {
                        this.quotaExceededAction = QuotaSizeLimitExceededAction.UnShare;
                    }
                }
                return true;
            }
            catch (Exception e)
            {
                // The network is removed and the user notified before the exception is rethrown to
                // the caller.
                RemoveAndNotifyUser("Unable to load the custom data of ShareFolder Name:" + this.networkName + " FolderId:" + this.networkID + ".");
                SyncInfo.Instance.InfoLog.Write("LoadNetworkCustomData failed", true);
                throw e;
            }
        }

        /// <summary>
        /// Removes the network (declining the invitation or leaving the team) and notifies the user
        /// </summary>
        private void RemoveAndNotifyUser(string reason)
        {
            Boolean removed = false;
            SyncInfo.Instance.InfoLog.Write("RemoveAndNotifyUser", true);
            // An invitation is declined; a joined or created network is left for this user only,
            // through DeleteOrLeave(false).
            if (this.networkStatus == NetworkStatus.Available)
            {
                if (this.receivedInvitation != null)
                {
                    SyncInfo.Instance.InfoLog.Write("Declining invitation " + this.receivedInvitation.TeamName + " because its data is invalid", true);
                    removed = DeclineInvitation();
                    // Cleared after declining so the same invitation object is not used again.
                    this.receivedInvitation = null;
                }
            }
            else
            {
                removed = DeleteOrLeave(false);
            }

            string message = SyncInfo.Instance.Language.TransMsg(LanguageKeys.ShareFolderRemoved);
            // The notification is shown even when the removal did not succeed.
            SyncInfo.Instance.ShowUserNotification(message);
            SyncInfo.Instance.InfoLog.Write("Sharefolder removed: " + reason + " FolderId:" + this.networkID, false);
            if (removed)
            {
                // The network is dropped from the global list only when the decline or leave
                // succeeded.
                SyncInfo.Instance.RemoveFSNetworkFromList(this.networkID, true);
            }
        }

        #endregion

        #region Properties
        public NetworkType Type
        {
            get
            {
                return this.networkType;
            }
        }

        public NetworkStatus Status
        {
            get
            {
                return this.networkStatus;
            }
        }

        public string NetworkName
        {
            get
            {
                return this.networkName;
            }
        }

        public string NetworkID
        {
            get
            {
                return this.networkID;
            }
        }

        public Boolean Unread
        {
            get
            {
                return this.unread;
            }
        }

        public string ManagerEMail
        {
            get
            {
                return this.ow;
            }
        }

        public string ManagerUserName
        {
            get
            {
                return this.managerUserName;
            }
        }

        public string ManagerUserID
        {
            get
            {
                return this.managerUserID;
            }
        }

        public string ManagerPeerID
        {
            get
            {
                return this.managerPeerID;
            }
        }

        public SNNetworkPeer ThisPeer
        {
            get
            {
                return this.pc;
            }
        }

        public Boolean Loaded
        {
            get
            {
                return this.loaded;
            }
        }

        public string FileSharingPath
        {
            get
            {
                return this.fileSharingPath;
            }
        }

        public ArrayList Peers
        {
            get
            {
                return this.networkPeers;
            }
        }

        public ArrayList MobilePeers
        {
            get
            {
                return this.mobilePeers;
            }
        }

        public ArrayList NotMobilePeers
        {
            get
            {
                return this.notMobilePeers;
            }
        }

        public ArrayList Invitations
        {
            get
            {
                return this.outgoingInvitations;
            }
        }

        [CLSCompliant(false)]
        public Team P2PTeam
        {
            set
            {
                this.p2pTeam = value;
            }
        }

        /// <summary>
        /// Before a team exists the name is built as name + "-" + networkID, the same format used
        /// when the team is created. Invitation lookups depend on that match.
        /// </summary>
        public String P2PTeamName
        {
            get
            {
                if (this.p2pTeam != null)
                {
                    return this.p2pTeam.Name;
                }
                else
                {
                    return this.networkName + "-" + this.networkID;
                }
            }
        }

        [CLSCompliant(false)]
        public ulong P2PTeamID
        {
            get
            {
                // Zero when no team has been joined, or after TeamDeleted.
                return this.pk;
            }
        }

        /// <summary>
        /// Quota size limit for this share
        /// </summary>
        [CLSCompliant(false)]
        public Int64 quotaSizeLimit
        {
            // The quota size stored in this object, read back by UpdateQuotaSettings when it calls
            // SetNetworkSizeLimit.
            get
            {
                return this.quotaSize;
            }
        }

        /// <summary>
        /// The amount of space this share occupies
        /// </summary>
        [CLSCompliant(false)]
        public Int64 currentSFolderSize
        {
            get
            {
                return this.currentSize;
            }
        }

        /// <summary>
        /// Percent at which to notify this user of nearing the quota size
        /// </summary>
        [CLSCompliant(false)]
        public Int32 quotaWarningLimit
        {
            get
            {
                // The warning percentage, read back by UpdateQuotaSettings when it calls
                // SetNetworkPercentWarning.
                return this.quotaWarningPercent;
            }
        }

        /// <summary>
        /// What this share should do if quota size is exceeded
        /// </summary>
        [CLSCompliant(false)]
        public QuotaSizeLimitExceededAction quotaSizeExceededAction
        {
            get
            {
                // Read by UpdateQuotaSettings to choose the library oversize action.
                return this.quotaExceededAction;
            }
        }

        /// <summary>
        /// Gets the email this invitation was sent to.
        /// </summary>
        public string InvitedEmail
        {
            get
            {
                // Empty unless the received invitation carried an InvitedEmail attribute.
                return this.invitedEmailAddress;
            }
        }
        #endregion
    }
}
