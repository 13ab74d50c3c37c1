/*
 * Exposes the SyncInfo singleton's state through properties and handles peer-to-peer events that
 * keep the email (OL) and file-sharing (FS) network lists in step with teams, invitations, logoffs
 * and presence changes. Handlers find networks by P2P team id or name in OLNetworks and
 * FSNetworks, always iterating under the list's SyncRoot lock. When network data changes they set
 * OutlookNeedRefresh or FilesharingNeedRefresh, and the refresh itself is left to the code that
 * reads those flags. Adding a network from an invitation sits between PauseSyncProcess and a
 * finally-guarded ContinueSyncProcess. Outcomes for the user are queued as UserNotification
 * entries in guiCache. Save-attachment requests arrive as XML and either record the sender in an
 * ini file or queue a yes/no grant prompt.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

using IWshRuntimeLibrary;
using BELDADEX;
using BELVITOR;
using OL = OLProcessor;
using P2P = P2PProcessor;
using d = RentaLin.SnString;

namespace BELLEBEX
{
    public sealed partial class SyncInfo
    {
        #region Construction
        /// <summary>
        /// Lazy singleton with double-checked locking. The second null test inside the lock stops
        /// two threads that both passed the first test from building two objects. If
        /// MiscIO.AppDataPath is null or empty, the process ends with exit code 45 before any
        /// SyncInfo is created, so this getter never returns null to a caller.
        /// </summary>
        public static SyncInfo Instance
        {
            get
            {
                if (instance == null)
                {
                    lock (instanceLock)
                    {
                        if (instance == null)
                        {
                            // the app data path has to be there
                            if (string.IsNullOrEmpty(MiscIO.AppDataPath))
                            {
                                // exit
                                Environment.Exit(45);
                            }

                            // create the SyncInfo object
                            instance = new SyncInfo();
                        }
                    }
                }

                return instance;
            }
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Reads and writes the olWatchDisabled field directly; there is no separate flag behind
        /// this name.
        /// </summary>
        public bool StartedByService
        {
            get
            {
                return olWatchDisabled;
            }
            set
            {
                olWatchDisabled = value;
            }
        }
        /// <summary>
        /// Returns the checkNetworksOnInit field. CreateNetworkFromInvitation uses it to decide
        /// whether Email invitations are accepted or deleted.
        /// </summary>
        public bool OutlookInstalled
        {
            get
            {
                return checkNetworksOnInit;
            }
        }

        public bool IsOL64bit
        {
            get
            {

                return isOL64bit;
            }
        }

        public string OsVersion
        {
            get
            {
                return osVersion;
            }

        }
        public string NetVersion
        {
            get
            {
                return netVersion;
            }

        }

        public string OlVersion
        {
            get
            {
                return olVersion;
            }

        }
        public string SnVersion
        {
            get
            {
                return snVersion;
            }

        }

        /**
	    * Gets / Sets the DeleteList object
	    *
        * @return The DeleteList object	
	    **/
        public DeleteList Dl
        {
            get
            {
                return (this.deleteList);
            }
            set
            {
                this.deleteList = value;
            }
        }


        /**
         * The peer running
         *
         * @return the peer running
         * 
        */
        public SNThisPeer ThisPeer
        {
            get
            {
                return (this.thisPeer);
            }
        }

        /**
         * 
         * returns the full qualified path to the file where the
         * peer data is saved
         * 
         * @return ThisPeerFileName
         */
        public string ThisPeerFileName
        {
            // Joins iniData.ConfigPath and peerFileName with the platform separator, for example
            // "C:\cfg" and "peer.dat" giving "C:\cfg\peer.dat". A ConfigPath that already ends in
            // a separator yields a doubled one. iniData must be set before this is read.
            get
            {
                return (iniData.ConfigPath + Path.DirectorySeparatorChar + peerFileName);
            }
        }

        public OL.IOLProcessor OLProcessor
        {
            get
            {
                return (this.olProcessor);
            }
            set
            {
                this.olProcessor = value;
            }
        }

        [CLSCompliant(false)]
        public P2P.IP2PProcessor P2PProcessor
        {
            get
            {
                return (this.p2pProcessor);
            }
            set
            {
                this.p2pProcessor = value;
            }
        }

        public P2PState P2PState
        {
            get
            {
                return (this.p2pState);
            }


        }

        public LogIO InfoLog
        {
            get { return (this.log); }
        }

        public bool PeerOfflineMessageShown
        {
            get
            {
                return (this.peerOfflineMessageShown);
            }
            set
            {
                this.peerOfflineMessageShown = value;
            }
        }

        /// <summary>
        /// Read-only view of countOfSpaceFiles; nothing in this file assigns it.
        /// </summary>
        public int MaxCountOfFilesInSpace
        {
            get
            {
                return countOfSpaceFiles;
            }
        }

        /// <summary>
        /// A fixed string, not read from configuration.
        /// </summary>
        public string ExecName
        {
            get { return "outlook"; }
        }

        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Does nothing when no P2PProcessor is assigned. A logoff is sent only while
        /// P2PConnected(false) reports a connection, but Stop runs in either case, so the processor
        /// is stopped even when offline. The logoff is sent before Stop.
        /// </summary>
        public void Closed()
        {
            if (this.P2PProcessor != null)
            {
                if (this.P2PConnected(false))
                {
                    this.InfoLog.WriteTrace("SocialNetwork: send close event", false);
                    this.P2PProcessor.SCNLogoff();
                }

                this.InfoLog.WriteTrace("SocialNetwork: stop", false);
                this.P2PProcessor.Stop();
            }
        }

        public bool LogIn()
        {
            // Goes through Instance rather than this, which is the same object for the singleton.
            // P2PProcessor must be assigned before the call. The result is whatever SCNLogin
            // returns.
            return Instance.P2PProcessor.SCNLogin();
        }

        public bool P2PLicenseUser(String licenseKey, String expiresDate)
        {
            // Passes the key and expiry text unchanged to the processor and returns its answer.
            return this.P2PProcessor.SCNLicenseUser(licenseKey, expiresDate);
        }

        public bool UpdateMessageShown
        {

            get
            {
                return (this.updateMessageShown);
            }
            set
            {
                this.updateMessageShown = value;
            }
        }

        public bool PeerAddMessageShown
        {
            get
            {
                return peerAddMessageShown;
            }
            set
            {
                peerAddMessageShown = value;
            }
        }

        public bool ImportFolderMessageShown
        {
            get
            {
                return importFolderMessageShown;
            }
            set
            {
                importFolderMessageShown = value;
            }
        }

        public bool InvitationTooOldMessageShown
        {
            get
            {
                return invitationTooOldMessageShown;
            }
            set
            {
                invitationTooOldMessageShown = value;
            }
        }

        public string DebugCode
        {
            get
            {
                return debugCode;
            }
            set
            {
                debugCode = value;
            }
        }

        public bool CloseRequested
        {
            get { return (this.closeRequested); }
            // Setting true also calls PauseSyncProcess. Setting false only clears the flag and
            // does not call ContinueSyncProcess, so resuming a paused run is up to the caller.
            set
            {
                this.closeRequested = value;

                if (this.closeRequested)
                    this.PauseSyncProcess();
            }
        }

        /**
         * 
         * Returns the current list of all private networks
         * @return	the current list of private networks
         * 
        */
        public ArrayList OLNetworks
        {
            // Returns the live list, not a copy. Callers that iterate it must lock its SyncRoot,
            // as every handler here does.
            get
            {
                return (this.olNetworks);
            }
        }

        /**
         * 
         * Returns the current list of all private networks
         * @return	the list of private networks
         * 
        */
        public ArrayList FSNetworks
        {
            // Live list as well. Same locking rule as OLNetworks.
            get
            {
                return this.fsNetworks;
            }
        }

        public DateTime LastRefresh
        {
            get { return lastRefresh; }
            set { lastRefresh = value; }
        }

        /// <summary>
        /// Backed by refreshRequired. Handlers in this file only ever set it to true; clearing it
        /// is left to the code that performs the refresh.
        /// </summary>
        public bool OutlookNeedRefresh
        {
            get { return refreshRequired; }
            set { refreshRequired = value; }
        }

        /// <summary>
        /// Backed by networksChanged. Like OutlookNeedRefresh, the handlers here only set it to
        /// true.
        /// </summary>
        public bool FilesharingNeedRefresh
        {
            get { return networksChanged; }
            set { networksChanged = value; }
        }


        public IniData IniData
        {
            get
            {
                return iniData;
            }

        }


        public LanguageIO Language
        {
            get
            {
                return languageIO;
            }
            set
            {
                languageIO = value;
            }
        }

        public LicenseInfo LicenseInfo
        {
            get
            {
                return licenseInfo;
            }
            set
            {
                licenseInfo = value;
            }
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Counterpart of PauseSyncProcess. CreateNetworkFromInvitation calls it from finally
        /// blocks, so the engine's run is resumed even when building or adding a network throws.
        /// </summary>
        internal void ContinueSyncProcess()
        {
            this.InfoLog.WriteTrace("ContinueSyncProcess()", false);
            this.syncEngine.ContinueSyncRun();
        }

        /// <summary>
        /// Called with a P2P team id. If the processor has no team for that id, only the log entry
        /// at the end is written. Otherwise every OL and then every FS network with that team id
        /// gets the team object, reloads its info from it and flags its refresh. OL networks also
        /// push folder updates through UpdateFoldersInPNF(null).
        /// </summary>
        private void OnTeamEvent(ulong teamId)
        {
            P2P.Team team = this.P2PProcessor.GetTeam(teamId);
            if (team != null)
            {

                if (this.OLNetworks != null)
                {
                    lock (this.OLNetworks.SyncRoot)
                    {
                        foreach (OLNetwork olnetwork in this.OLNetworks)
                        {
                            if (olnetwork.P2PTeamID == teamId)
                            {
                                olnetwork.P2PTeam = team;
                                Instance.InfoLog.WriteTrace(d.u(-1289667997), false);
                                if (olnetwork.LoadNetworkInfoFromTeam())
                                {
                                    Instance.InfoLog.WriteTrace(d.u(-1289668039), false);
                                    olnetwork.UpdateFoldersInPNF(null);
                                    this.OutlookNeedRefresh = true;
                                }
                                else
                                {
                                    // When loading from the team fails, the rest of the OL list is
                                    // skipped. The break leaves only this loop, so the FS list
                                    // below is still scanned.
                                    break;
                                }
                            }
                        }
                    }
                }
                if (this.FSNetworks != null)
                {
                    lock (this.FSNetworks.SyncRoot)
                    {
                        foreach (FSNetwork fsnetwork in this.FSNetworks)
                        {
                            if (fsnetwork.P2PTeamID == teamId)
                            {
                                fsnetwork.P2PTeam = team;
                                if (fsnetwork.LoadNetworkInfoFromTeam())
                                {
                                    this.FilesharingNeedRefresh = true;
                                }
                                else
                                {
                                    // Same early exit for the FS list; any later FS networks with
                                    // the same team id are not updated.
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                this.InfoLog.Write(d.u(-1289679138) + teamId.ToString() + d.u(-1289654666), true);
            }
        }

        /// <summary>
        /// Turns a received invitation into a new OL or FS network and queues an Accept prompt for
        /// it. The invitation is looked up by team name. Internal invitations, duplicates of
        /// initiated networks, and Email invitations while OutlookInstalled is false are deleted.
        /// Any exception is logged and an error notification is queued, so nothing propagates to
        /// the event source.
        /// </summary>
        private void CreateNetworkFromInvitation(string teamName)
        {
            try
            {
                P2P.Invitation invitation = this.P2PProcessor.GetReceivedInvitationbyTeamName(teamName);
                if (invitation != null)
                {
                    // internal invitations are deleted silently
                    int colonPos = invitation.TeamName.IndexOf(d.u(-1289681025));
                    // colonPos > 0 needs the separator at index 1 or later. The text up to and
                    // including the separator must equal a fixed prefix and be followed by a
                    // digit. Only then is the invitation deleted without notice.
                    if (colonPos > 0)
                    {
                        if (invitation.TeamName.Substring(0, colonPos + 1) == d.u(-1289681033) &&
                             (invitation.TeamName[colonPos + 1] >= '0' && invitation.TeamName[colonPos + 1] <= '9'))
                        {
                            invitation.Delete();
                            return;
                        }
                    }

                    // With no custom data there is nothing to build a network from. The invitation
                    // is logged and left in place, not deleted.
                    if (invitation.TeamCustomData == string.Empty)
                    {
                        this.InfoLog.WriteTrace(d.u(-1289667876) + teamName + d.u(-1289667861), true);
                        return;
                    }

                    string networkString = invitation.TeamCustomData;

                    // The type is taken from the custom data string. A type other than
                    // FileSynchronization or Email matches no case, so networkName stays empty, no
                    // prompt is queued, and only the deletedP2PNetworks cleanup at the end runs.
                    NetworkType networkType = ExtractNetworkType(networkString);

                    bool checkOLNetworkMsgs = false;

                    string networkName = string.Empty;
                    string networkInitiator = string.Empty;
                    string networkId = string.Empty;

                    string networkTypeString = d.u(-1289685938);
                    switch (networkType)
                    {
                        case NetworkType.FileSynchronization:
                            {

                                FSNetwork newFSNetwork;
                                //check if we already have a network with this p2pteam id:

                                lock (this.FSNetworks.SyncRoot)
                                {
                                    // Duplicate check by team name. If a matching network is
                                    // already past NotInitiated, the invitation is redundant and
                                    // deleted. If it is still NotInitiated, the invitation is kept
                                    // and only logged. Either way no second network is created.
                                    foreach (FSNetwork fsNetwork in this.FSNetworks)
                                    {
                                        if (fsNetwork.P2PTeamName == teamName)
                                        {
                                            if (fsNetwork.Status != NetworkStatus.NotInitiated)
                                            {
                                                this.InfoLog.WriteTrace(d.u(-1289667959) + teamName + d.u(-1289667922), false);
                                                invitation.Delete();
                                            }
                                            else
                                            {
                                                this.InfoLog.WriteTrace(d.u(-1289667766) + teamName, false);
                                            }
                                            return;

                                        }
                                    }
                                }

                                // If the FSNetwork constructor or addNetwork throws, the finally
                                // still resumes sync and the exception goes to the outer catch, so
                                // the lines after the try are not reached.
                                this.PauseSyncProcess();
                                try
                                {
                                    newFSNetwork = new FSNetwork(invitation);

                                    // The bool returned by addNetwork decides, at the end, whether
                                    // the user is prompted.
                                    checkOLNetworkMsgs = addNetwork(newFSNetwork, true);
                                }
                                finally
                                {
                                    this.ContinueSyncProcess();
                                }

                                networkName = newFSNetwork.NetworkName;
                                networkId = newFSNetwork.NetworkID;
                                networkTypeString = Instance.Language.TransMsg(LanguageKeys.FileSharingNetwork);
                                break;
                            }
                        case NetworkType.Email:
                            {
                                // Email invitations are discarded when OutlookInstalled is false,
                                // so the same invitation does not come back on later events.
                                if (!this.OutlookInstalled)
                                {
                                    this.InfoLog.WriteTrace(d.u(-1289667737), false);
                                    invitation.Delete();
                                    return;
                                }

                                OLNetwork newOLNetwork;
                                lock (this.OLNetworks.SyncRoot)
                                {
                                    foreach (OLNetwork olNetwork in this.OLNetworks)
                                    {
                                        if (olNetwork.P2PTeamName == teamName)
                                        {
                                            if (olNetwork.Status != NetworkStatus.NotInitiated)
                                            {
                                                this.InfoLog.WriteTrace(d.u(-1289667959) + teamName + d.u(-1289667922), false);
                                                invitation.Delete();
                                            }
                                            else
                                            {
                                                this.InfoLog.WriteTrace(d.u(-1289667766) + teamName, false);
                                            }
                                            return;
                                        }
                                    }
                                }

                                // Same pause/resume bracket as the file-sharing case.
                                this.PauseSyncProcess();
                                try
                                {
                                    newOLNetwork = new OLNetwork(invitation);
                                    checkOLNetworkMsgs = addNetwork(newOLNetwork, true);
                                }
                                finally
                                {
                                    this.ContinueSyncProcess();
                                }

                                // Keeps privateFilesLastModified at the newest value seen. The
                                // test compares the two strings rather than parsed times, so the
                                // result follows time order only as far as the string format sorts
                                // that way. An empty stored value is always replaced.
                                string netDateTime = BELVITOR.FileIO.GetFileLastModified(newOLNetwork.PrivateNetworkFile);
                                if (netDateTime.CompareTo(privateFilesLastModified) >= 1 || privateFilesLastModified == string.Empty)
                                {
                                    privateFilesLastModified = netDateTime;
                                }

                                networkName = newOLNetwork.NetworkName;
                                networkId = newOLNetwork.NetworkID;
                                networkTypeString = Instance.Language.TransMsg(LanguageKeys.EmailNetwork);
                                break;
                            }
                    }


                    // A prompt is queued only when all of these hold: addNetwork returned true, a
                    // network name was set, the invitation names a host, and the team id is not in
                    // deletedP2PNetworks.
                    if ((checkOLNetworkMsgs && networkName != string.Empty) && invitation.HostName != string.Empty && !deletedP2PNetworks.Contains(invitation.TeamID))
                    {
                        string text = this.Language.TransMsg(LanguageKeys.InvitationReceived);
                        string action = string.Empty;
                        if (networkType == NetworkType.Email)
                        {
                            action = d.u(-1289667622);
                        }
                        else
                        {
                            action = d.u(-1289667632);
                        }
                        // Fills the translated template's placeholders with host name, network
                        // type label, network name and action text. The last Replace swaps one
                        // fixed marker for another fixed text.
                        text = text.Replace(d.u(-1289667634), invitation.HostName);
                        text = text.Replace(d.u(-1289655942), networkTypeString);
                        text = text.Replace(d.u(-1289748242), networkName);
                        text = text.Replace(d.u(-1289667585), action);
                        text = text.Replace(d.u(-1289748334), d.u(-1289743514));

                        UserNotification.NotificationButtons buttonTyp = UserNotification.NotificationButtons.OKCancel;
                        // The Accept notification carries networkId. This lets CloseMessageToGUI
                        // with the same type and id withdraw it later, which OnTeamDeleted does
                        // when the team goes away.
                        this.guiCache.AddUserNotificationToGUICache(new UserNotification(text, buttonTyp, UserNotification.MessageType.Accept, false, 1, Color.Black, networkId, string.Empty, false, false));
                    }
                    // The team id is dropped from deletedP2PNetworks whether or not a prompt was
                    // shown, so a later invitation for the same team is announced. This line is
                    // not reached after any of the early returns above.
                    deletedP2PNetworks.Remove(invitation.TeamID);
                }
                else
                {
                    this.InfoLog.WriteTrace(d.u(-1289667876) + teamName + d.u(-1289667897), true);
                }
            }
            catch (Exception ex)
            {
                // Logs the full exception and queues an OK-only error notification with no network
                // id attached.
                this.InfoLog.Write(d.u(-1289667604) + ex.ToString(), true);
                string errorMsg = this.Language.TransMsg(LanguageKeys.InvitationError);
                this.guiCache.AddUserNotificationToGUICache(new UserNotification(errorMsg, UserNotification.NotificationButtons.Ok, UserNotification.MessageType.Error, false, 1, Color.Black, string.Empty, string.Empty, false, false));
            }

        }

        /// <summary>
        /// Deletes a received sync message whose text contains any of three fixed markers. Two of
        /// them are the same strings OnReqSaveReceived uses as XPath queries. Messages without a
        /// marker, or with a null processor, message or text, are left alone.
        /// </summary>
        private void OnP2PRcvSyncMessage(P2P.SyncMessage message)
        {
            if (this.P2PProcessor != null)
            {
                if (message != null)
                {
                    if (message.Text != null)
                    {
                        if (message.Text.IndexOf(d.u(-1289701164)) != -1 ||
                            message.Text.IndexOf(d.u(-1289691045)) != -1 ||
                            message.Text.IndexOf(d.u(-1289701125)) != -1)
                        {
                            this.P2PProcessor.DeleteSyncMessage(message);
                        }
                    }
                }
            }
        }

        private void OnReqSaveReceived(P2PEvent reqSaveAttReceived)
        {
            //get the xml data
            XmlDocument xmlData = new XmlDocument();
            // With no resolver, LoadXml does not fetch external DTDs or entities referenced by the
            // incoming data.
            xmlData.XmlResolver = null;

            // Malformed data makes LoadXml throw, and this handler does not catch it.
            xmlData.LoadXml(reqSaveAttReceived.Data.ToString());
            //retrieve message id
            XmlNode node = xmlData.SelectSingleNode(d.u(-1289691045));
            if (node != null)
            {

                this.InfoLog.WriteTrace(d.u(-1289667706) + reqSaveAttReceived.Data?.ToString() + d.u(-1289729506), false);



                string id = node.Attributes.GetNamedItem(d.u(-1289691070)).Value;
                string sender = node.Attributes.GetNamedItem(d.u(-1289691023)).Value;

                // Both attributes must be present. SavePeerAsPublisher also rejects empty strings.
                if (id != null && sender != null)
                {
                    SavePeerAsPublisher(id, sender);
                }

                // The sync message named by ID3 is deleted after the publisher step, whether that
                // step stored anything or not. This happens only in this branch.
                P2P.SyncMessage syncMessage = this.P2PProcessor.GetSyncMessage(reqSaveAttReceived.ID3);
                if (syncMessage != null)
                {
                    this.P2PProcessor.DeleteSyncMessage(syncMessage);
                }
            }
            else
            {
                node = xmlData.SelectSingleNode(d.u(-1289701125));
                if (node != null)
                {
                    this.InfoLog.WriteTrace(d.u(-1289667706) + reqSaveAttReceived.Data?.ToString() + d.u(-1289729506), false);

                    string id = node.Attributes.GetNamedItem(d.u(-1289732304)).Value;
                    string from = node.Attributes.GetNamedItem(d.u(-1289714029)).Value;
                    string p2pID = node.Attributes.GetNamedItem(d.u(-1289713020)).Value;

                    // In this branch the sync message is not deleted; the request is only passed
                    // on for approval.
                    ApproveSaveAttFromPeer(id, from, p2pID);
                }
            }
        }

        /// <summary>
        /// Looks for the team among OL networks first and checks FS networks only when no OL
        /// network matches. An OL network has Remove() called before it is taken off the list; an
        /// FS network is only taken off the list. Only a successful removal closes the pending
        /// Accept prompt and shows a deleted message.
        /// </summary>
        private void OnTeamDeleted(ulong teamId)
        {
            OLNetwork olNetwork = getOLNetworkFromTeamID(teamId);
            bool removed = false;
            string networkName = string.Empty;
            string networkId = string.Empty;
            bool isOutlookNetwork = true;

            if (olNetwork != null)
            {
                this.InfoLog.WriteTrace(d.u(-1289675152) + olNetwork.ToString() + d.u(-1289667678), false);
                networkName = olNetwork.NetworkName;
                networkId = olNetwork.NetworkID;
                olNetwork.Remove();
                // NetworkID is read after Remove(), so it is expected to still be available on a
                // removed network.
                removed = RemoveOLNetworkFromList(olNetwork.NetworkID, true);
            }
            else
            {
                FSNetwork fsNetwork = getFSNetworkFromTeamID(teamId);
                if (fsNetwork != null)
                {
                    removed = RemoveFSNetworkFromList(fsNetwork.NetworkID, true);
                    networkName = fsNetwork.NetworkName;
                    networkId = fsNetwork.NetworkID;
                    isOutlookNetwork = false;
                }
            }

            if (removed)
            {
                string text = string.Empty;
                // Withdraws the invitation prompt queued by CreateNetworkFromInvitation for this
                // network id, if still pending.
                CloseMessageToGUI(UserNotification.MessageType.Accept, networkId, string.Empty);
                if (isOutlookNetwork)
                {
                    text = this.Language.TransMsg(LanguageKeys.EmailNetworkDeleted);
                }
                else
                {
                    text = this.Language.TransMsg(LanguageKeys.FileSharingNetworkDeleted);
                }
                text = text.Replace(d.u(-1289677367), networkName);
                text = text.Replace(d.u(-1289748334), d.u(-1289743514));
                ShowUserNotification(text);
            }
            else
            {
                this.InfoLog.WriteTrace(d.u(-1289677430) + teamId.ToString() + d.u(-1289654666), false);
            }
        }

        /// <summary>
        /// Checks run in this order, each logging and returning on failure: the network exists, its
        /// status is ReadOnly, this peer's role allows data export, and no InitialData is present
        /// yet. Only then is a yes/no GRANT_INITIAL_DATA prompt queued, keyed by the network id.
        /// </summary>
        private void ApproveSaveAttFromPeer(string id, string from, string p2pID)
        {
            OLNetwork network = this.GetOLNetworkByID(id);

            if (network == null)
            {
                this.InfoLog.Write(d.u(-1289653094) + id + d.u(-1289744852), true);
                return;
            }

            if (network.Status != NetworkStatus.ReadOnly)
            {
                this.InfoLog.Write(d.u(-1289668481) + network.NetworkName + d.u(-1289668602), true);
                return;
            }

            if (!OLPermissionsOf(network.ThisPeer.Role).ExportDataAllowed)
            {
                this.InfoLog.Write(d.u(-1289668567) + network.NetworkName, true);
                return;
            }

            // Existing initial data means the request has already been served, so only a trace is
            // written and no prompt is shown.
            if (network.InitialData != null)
            {
                this.InfoLog.WriteTrace(d.u(-1289668374) + network.NetworkName + d.u(-1289668440), false);
                return;
            }

            //show usernotification to authorize export
            string name = from + d.u(-1289739177) + p2pID + d.u(-1289729506);
            // The requester label is the sender name followed by the P2P id between two fixed
            // pieces of text.
            string txt = this.Language.TransMsg(LanguageKeys.GrantInitialDataRequest);
            txt = txt.Replace(d.u(-1289667634), name);
            txt = txt.Replace(d.u(-1289677367), network.NetworkName);
            txt = txt.Replace(d.u(-1289748334), d.u(-1289743514));

            // close old request
            CloseMessageToGUI(UserNotification.MessageType.GRANT_INITIAL_DATA, id, string.Empty);
            // Any earlier grant prompt for the same id was just closed, so at most one such prompt
            // per network id is queued at a time.
            this.guiCache.AddUserNotificationToGUICache(new UserNotification(txt, UserNotification.NotificationButtons.YesNo, UserNotification.MessageType.GRANT_INITIAL_DATA, false, 1, Color.Black, id, string.Empty, false, false));


        }

        // save the peer as a publisher in the app data folder
        // to allow the initial data to be written from outlook
        private void SavePeerAsPublisher(string smallNetID, string p2pPeerID)
        {
            // Empty or null ids are logged and ignored, so no empty key is ever written to the
            // file.
            if (smallNetID == null || smallNetID == string.Empty)
            {
                InfoLog.Write("setting of save att key: smallNetID was null or empty ", true);
                return;
            }
            if (p2pPeerID == null || p2pPeerID == string.Empty)
            {
                InfoLog.Write("setting of save att key: p2pPeerID was null or empty ", true);
                return;
            }

            try
            {
                OLNetwork network = this.GetOLNetworkByID(this.GetNetworkIdBySmallId(smallNetID));

                // The file sits in ConfigPath and maps each small network id to a StringCollection
                // of P2P peer ids.
                string path = IniData.ConfigPath + (char) Path.DirectorySeparatorChar + "SaveAttachmentPeers.ini";

                Hashtable hashtable = FileIO.LoadHashtable(path);

                StringCollection peers;
                if (hashtable.Contains(smallNetID))
                {
                    // Assumes the stored value is a StringCollection. Any other type throws
                    // InvalidCastException, which the catch below logs.
                    peers = (StringCollection)hashtable[smallNetID];
                }
                else
                {
                    peers = new StringCollection();
                }

                // Keeps each peer once per network. For example, {"a": ["p1"]} plus ("a","p2")
                // gives {"a": ["p1","p2"]}, and repeating ("a","p2") changes nothing but still
                // rewrites the file.
                if (!peers.Contains(p2pPeerID))
                {
                    peers.Add(p2pPeerID);
                }

                // Needed when the collection was newly created; for an existing key it stores the
                // same object again.
                hashtable[smallNetID] = peers;

                // The whole table is written back, so entries for other networks are kept as
                // loaded.
                FileIO.SaveHashtable(hashtable, path);
                InfoLog.WriteTrace("added peer " + smallNetID + "," + p2pPeerID + " to save attachment list", false);
            }
            catch (Exception ex)
            {
                InfoLog.Write("error while adding save att key:" + ex.ToString(), true);
            }

        }

        /// <summary>
        /// Matches networks by team id only and skips those still NotInitiated. On an OL network,
        /// invitations are checked only when this peer is a manager. On an FS network they are
        /// checked for every role. Each matching network sets its list's refresh flag.
        /// </summary>
        private void OnLogoffReceived(ulong p2pPeerId, ulong teamId)
        {
            if (this.OLNetworks != null)
            {
                lock (this.OLNetworks.SyncRoot)
                {
                    foreach (OLNetwork olNetwork in this.OLNetworks)
                    {
                        if (olNetwork.Status != NetworkStatus.NotInitiated && olNetwork.P2PTeamID == teamId)
                        {
                            // because p2p does not trigger conditions for offline peers we need to re-read all peer info
                            olNetwork.ReadAllPeerInfo();


                            // if this is the current peer
                            if (olNetwork.ThisPeer != null)
                            {
                                // ThisPeer is tested for null first, so a network without a local
                                // peer record still gets its peer info re-read and its refresh
                                // flag set.
                                if (olNetwork.ThisPeer.IsManager)
                                {
                                    Instance.InfoLog.WriteTrace(d.u(-1289666240) + olNetwork.NetworkName, false);
                                    olNetwork.CheckInvitations();
                                }
                            }
                            this.OutlookNeedRefresh = true;
                        }
                    }
                }
            }


            // Returns only after the OL pass, so a null FS list does not stop OL handling.
            if (this.FSNetworks == null)
                return;

            lock (this.FSNetworks.SyncRoot)
            {
                foreach (FSNetwork fsNetwork in this.FSNetworks)
                {
                    if (fsNetwork.Status != NetworkStatus.NotInitiated && fsNetwork.P2PTeamID == teamId)
                    {
                        // because p2p does not trigger conditions for offline peers we need to re-read all peer info
                        fsNetwork.ReadAllPeerInfo();
                        this.FilesharingNeedRefresh = true;

                        fsNetwork.CheckInvitations();
                    }
                }
            }
        }


        /// <summary>
        /// For every network, finds the first peer with the given P2P id and re-reads only that
        /// peer's info. The break ends just the peer loop, so a peer belonging to several networks
        /// is updated in each one. The list lock is taken before the peer-list lock, so other code
        /// holding both must take them in the same order to avoid a deadlock.
        /// </summary>
        private void OnStateOrPresenceIsAboutToChange(ulong p2pPeerId, bool areWeChangingOurState)
        {
            if (this.OLNetworks != null && this.OLNetworks.Count > 0)
            {
                lock (this.OLNetworks.SyncRoot)
                {
                    foreach (OLNetwork olNetwork in this.OLNetworks)
                    {
                        // Look through every network peers
                        if (olNetwork.Peers != null && olNetwork.Peers.Count > 0)
                        {
                            lock (olNetwork.Peers.SyncRoot)
                            {
                                foreach (SNNetworkPeer netPeer in olNetwork.Peers)
                                {
                                    // Until peer found ...
                                    if (netPeer.P2PPeerID == p2pPeerId)
                                    {
                                        olNetwork.ReadPeerInfoByP2PPeerID(netPeer, areWeChangingOurState);
                                        this.OutlookNeedRefresh = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // An empty or null FS list ends the handler after the OL pass has already run.
            if (this.FSNetworks == null || this.FSNetworks.Count < 1)
                return;

            lock (this.FSNetworks.SyncRoot)
            {
                foreach (FSNetwork fsNetwork in this.FSNetworks)
                {
                    // Look through every network peers
                    if (fsNetwork.Peers != null && fsNetwork.Peers.Count > 0)
                    {
                        lock (fsNetwork.Peers.SyncRoot)
                        {
                            foreach (SNNetworkPeer netPeer in fsNetwork.Peers)
                            {
                                // Until peer found ...
                                if (netPeer.P2PPeerID == p2pPeerId)
                                {
                                    fsNetwork.ReadPeerInfoByP2PPeerID(netPeer, areWeChangingOurState);
                                    this.FilesharingNeedRefresh = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }


        #endregion
    }
}
