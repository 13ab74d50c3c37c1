/*
 * Handles callbacks from the P2P processor, and turns most of them into P2PEvent entries on the
 * p2pState queue. WorkP2PEvents later drains that queue and sends each entry to the matching sync
 * handler. A few callbacks act at once instead: team deletion removes the matching offerlist or
 * fileserver network while sync is paused, local peer deletion wipes local data and asks the GUI
 * to close, and illegal-change or quota callbacks record entries in unpermittedOperations. Clicks
 * on invitation files and sntp links also go through the queue, and P2P is started on demand if no
 * queue exists yet.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml.Serialization;
using P2PProcessor;
using OLProcessor;
using BELDADEX;
using BELVITOR;

namespace BELLEBEX
{
    public sealed partial class SyncInfo
    {
        #region ePeer events

        /// <summary>
        /// Unlike most callbacks here, a valid invitation is acted on at once through
        /// CreateNetworkFromInvitation rather than being queued. An invitation is dropped with only
        /// a trace entry if it is null, or if its team name or its custom data is null or empty.
        /// </summary>
        [CLSCompliant(false)]
        public void P2PProcessor_InvitationReceived(P2PProcessor.Invitation oInvitation)
        {
            if((oInvitation == null) || (oInvitation.TeamName == null) || (oInvitation.TeamName == string.Empty)
                || (oInvitation.TeamCustomData == null) || (oInvitation.TeamCustomData == string.Empty))
            {
                log.WriteTrace("Invalid invitation received", true);
                return;
            }

            log.Write("Invitation received:" + oInvitation.ToString(), false);
            CreateNetworkFromInvitation(oInvitation.TeamName);
        }

        /// <summary>
        /// Queues a PeerAdded event carrying the peer ID as ID1 and the team ID as ID2.
        /// WorkP2PEvents later passes this pair to OnLogoffReceived, the same call it makes for
        /// PeerDeleted.
        /// </summary>
        [CLSCompliant(false)]
        public void P2PProcessor_PeerAdded(P2PProcessor.Peer oPeer, P2PProcessor.Team oTeam)
        {
            log.WriteTrace("Receiving event PeerAdded of peer:" + oPeer.ToString() + "\n Parent team is:" + oTeam.ToString(), false);

            P2PEvent oEvent = new P2PEvent(P2PEvent.EventType.PeerAdded, oPeer.UniqueId, oTeam.UniqueId);
            p2pState.AddEvent(oEvent);
        }

        [CLSCompliant(false)]
        public void P2PProcessor_PeerChanged(P2PProcessor.Peer oPeer)
        {
            log.WriteTrace("Receiving event PeerChanged of peer:" + oPeer.ToString() + " online status:" + oPeer.Online.ToString(), false);

            // teams changed event needs not to be created as this is a member of the team, we need then to create a peer changed event
            P2PEvent oEvent = new P2PEvent(P2PEvent.EventType.PeerChanged, oPeer.UniqueId);
            // The online flag travels as the string "True" or "False", because the event's Data
            // field is text. WorkP2PEvents turns it back into a bool with Convert.ToBoolean, so
            // the two ends must stay in step.
            oEvent.Data = oPeer.Online.ToString();
            p2pState.AddEvent(oEvent);
        }

        /// <summary>
        /// Queues a PeerDeleted event with the peer and team IDs, except when the deleted peer is
        /// this machine's own peer.
        /// </summary>
        [CLSCompliant(false)]
        public void P2PProcessor_PeerDeleted(P2PProcessor.Peer oPeer, P2PProcessor.Team oTeam)
        {
            log.WriteTrace("Receiving event PeerDeleted of peer:" + oPeer.ToString() + "\n Parent team is:" + oTeam.ToString(), false);

            // Do not react on peers who were removed automatically after removing the peer information
            if(oPeer.UniqueId == thisPeer.p2pPeerID)
            {
                return;
            }

            P2PEvent oEvent = new P2PEvent(P2PEvent.EventType.PeerDeleted, oPeer.UniqueId, oTeam.UniqueId);
            p2pState.AddEvent(oEvent);
        }

        /// <summary>
        /// Only logs the change and queues a RECONNECT_TO_SERVER notification for the GUI cache. No
        /// P2P event is queued.
        /// </summary>
        public void P2PProcessor_ServerConnected()
        {
            log.WriteTrace("Receiving event ServerConnected", false);
            guiCache.AddUserNotificationToGUICache(new UserNotification(UserNotification.ActionType.RECONNECT_TO_SERVER));
        }

        /// <summary>
        /// Queues the same RECONNECT_TO_SERVER notification as ServerConnected, so the GUI receives
        /// the same action for a connect and for a disconnect.
        /// </summary>
        public void P2PProcessor_ServerDisconnected()
        {
            log.WriteTrace("Receiving event ServerDisconnected", false);
            guiCache.AddUserNotificationToGUICache(new UserNotification(UserNotification.ActionType.RECONNECT_TO_SERVER));
        }

        /// <summary>
        /// Queues a TeamChanged event holding only the team ID. WorkP2PEvents later sends it to
        /// OnTeamEvent, unless a close has been requested.
        /// </summary>
        [CLSCompliant(false)]
        public void P2PProcessor_TeamChanged(P2PProcessor.Team oTeam)
        {
            log.WriteTrace("Receiving event TeamChanged of team:" + oTeam.ToString(), false);
            P2PEvent oEvent = new P2PEvent(P2PEvent.EventType.TeamChanged, oTeam.UniqueId);
            p2pState.AddEvent(oEvent);
        }

        /// <summary>
        /// Runs at once on the P2P callback rather than through the queue. It finds the offerlist
        /// or fileserver network that owns the deleted team, unregisters it while sync is paused,
        /// and then shows a notice unless the deletion is listed in deletedOLNetworks or
        /// deletedP2PNetworks.
        /// </summary>
        [CLSCompliant(false)]
        public void P2PProcessor_TeamDeleted(P2PProcessor.Team oTeam)
        {
            log.WriteTrace("Receiving event TeamDeleted of team:" + oTeam.ToString(), false);

            // A team with an empty name can't yield an ID to look up, so it is ignored.
            if(oTeam.Name == string.Empty)
            {
                return;
            }

            // A folder network's team is named "<name>-<network ID>": it is found by its team ID.
            FSNetwork oTeamFS = getFSNetworkFromTeamID(oTeam.UniqueId);
            // When no fileserver network matches the team ID, the network ID is taken from the
            // name's suffix. For a team named "Docs-123", the lookup then uses "123".
            string oTeamID = oTeamFS != null ? oTeamFS.NetworkID : getNameSuffix(oTeam.Name);

            // An empty suffix means no network can match, so nothing is removed.
            if(oTeamID == string.Empty)
            {
                return;
            }

            OLNetwork oOL = GetOLNetworkByID(oTeamID);

            if(oOL != null)
            {
                // Sync is paused while the network is taken down. ContinueSyncProcess follows the
                // try/catch, so sync resumes even when TeamDeleted or Remove throws.
                PauseSyncProcess();
                // The team ID is read before TeamDeleted and Remove run, because the check against
                // deletedP2PNetworks below uses this stored value.
                ulong uiOLTeamID = oOL.P2PTeamID;
                log.WriteTrace("Team found in cache as " + oOL.NetworkName + ". Deleting", false);

                try
                {
                    oOL.TeamDeleted();

                    // The network is dropped from the list and from the sync engine only when
                    // Remove reports success. On failure it stays registered.
                    if(oOL.Remove())
                    {
                        log.WriteTrace("Removed offerlist" + oTeamID + " from sharing networks list", false);
                        RemoveOLNetworkFromList(oTeamID, true);
                        syncEngine.OLNetworkRemoved(oTeamID);
                    }
                }
                catch(Exception ex)
                {
                    log.Write("Exception in P2P thread TeamDeleted handling " + ex.ToString(), true);
                }

                ContinueSyncProcess();

                // A network ID found in deletedOLNetworks is taken off that list and the notice is
                // skipped. Each listed ID therefore suppresses one notice only.
                if(deletedOLNetworks.Contains(oTeamID))
                {
                    deletedOLNetworks.Remove(oTeamID);
                    return;
                }

                // A team ID in deletedP2PNetworks also suppresses the notice, but the entry is
                // left in place.
                if(deletedP2PNetworks.Contains(uiOLTeamID))
                {
                    return;
                }

                // For an offerlist, the notice is shown only when ImportIntoExistingFolders is
                // set. The fileserver branch below shows its notice without this condition.
                if(oOL.ImportIntoExistingFolders)
                {
                    string strDeletedText = languageIO.TransMsg(LanguageKeys.AnnounceOLToLastBackup);
                    // The translated text has placeholders: {OLName} becomes the network name and
                    // {Backup} is replaced with a fixed string.
                    strDeletedText = strDeletedText.Replace("{OLName}", oOL.NetworkName);
                    strDeletedText = strDeletedText.Replace("{Backup}", "\"</a>");
                    ShowUserNotification(strDeletedText);
                }
            }
            else
            {
                // This fileserver branch repeats the offerlist steps: pause sync, TeamDeleted,
                // Remove, unregister, resume, then the same suppression checks. It also checks
                // deletedOLNetworks, using the fileserver's network ID.
                FSNetwork oFS = GetFSNetworkByID(oTeamID);

                if(oFS != null)
                {
                    PauseSyncProcess();
                    log.WriteTrace("Team found in cache as " + oFS.NetworkName + ". Deleting", false);
                    ulong uiFSTeamID = oFS.P2PTeamID;

                    try
                    {
                        oFS.TeamDeleted();

                        if(oFS.Remove())
                        {
                            log.WriteTrace("Removed fileserver" + oTeamID + " from sharing networks list", false);
                            RemoveFSNetworkFromList(oTeamID, true);
                            syncEngine.FSNetworkRemoved(oTeamID);
                        }
                    }
                    catch(Exception ex)
                    {
                        log.Write("Exception in P2P thread TeamDeleted handling " + ex.ToString(), true);
                    }

                    ContinueSyncProcess();

                    if(deletedOLNetworks.Contains(oTeamID))
                    {
                        deletedOLNetworks.Remove(oTeamID);
                        return;
                    }

                    if(deletedP2PNetworks.Contains(uiFSTeamID))
                    {
                        return;
                    }

                    string strDeletedTextFS = languageIO.TransMsg(LanguageKeys.AnnounceFSToLastBackup);
                    strDeletedTextFS = strDeletedTextFS.Replace("{FSName}", oFS.NetworkName);
                    strDeletedTextFS = strDeletedTextFS.Replace("{Backup}", "\"</a>");
                    ShowUserNotification(strDeletedTextFS);
                }
                else
                {
                    // When the ID matches neither an offerlist nor a fileserver network, nothing
                    // is removed and only a trace entry is written.
                    log.WriteTrace("Team to delete not found in cache. TeamID: " + oTeam.ToString() + ".", false);
                }
            }
        }

        /// <summary>
        /// CLSCompliant(false) is needed because the method takes a ulong, which isn't a
        /// CLS-compliant type. The queued event later reaches OnTeamDeleted through WorkP2PEvents.
        /// </summary>
        [CLSCompliant(false)]
        public void P2PProcessor_InvitationDeleted(ulong teamID)
        {
            log.WriteTrace("Receiving event InvitationDeleted of invitation:" + teamID.ToString(), false);

            P2PEvent oEvent = new P2PEvent(P2PEvent.EventType.InvitationDeleted, teamID);
            p2pState.AddEvent(oEvent);
        }

        [CLSCompliant(false)]
        public void P2PProcessor_MessageReceived(P2PProcessor.SyncMessage oMessage)
        {
            log.WriteTrace("Receiving event MessageReceived of message:" + oMessage.ToString(), false);

            // The message ID and its text are queued together. WorkP2PEvents passes the whole
            // event to OnReqSaveReceived.
            P2PEvent oEvent = new P2PEvent(P2PEvent.EventType.MessageReceived, oMessage.ID, oMessage.Text);
            p2pState.AddEvent(oEvent);
        }

        [CLSCompliant(false)]
        public void P2PProcessor_MessageSent(P2PProcessor.SyncMessage oMessage, P2PProcessor.Peer oPeer)
        {
            log.WriteTrace("Receiving event MessageSent of message:" + oMessage.ToString(), false);

            // A sent message is not queued; it is handed straight to OnP2PRcvSyncMessage, the same
            // handler name used for receiving.
            OnP2PRcvSyncMessage(oMessage);
        }

        [CLSCompliant(false)]
        public void P2PProcessor_SyncWarningAdded(P2PProcessor.SyncWarning oWarning)
        {
            // Sync warnings skip the queue as well. Additions pass the whole warning to
            // SyncEngine, while deletions below pass only its ID.
            log.WriteTrace("Receiving event SyncWarningAdded of warning " + oWarning.ID + "", false);

            SyncEngine.SyncWarningAdded(oWarning);
        }

        [CLSCompliant(false)]
        public void P2PProcessor_SyncWarningDeleted(P2PProcessor.SyncWarning oWarning)
        {
            log.WriteTrace("Receiving event SyncWarningDeleted of warning " + oWarning.ID + "", false);

            SyncEngine.SyncWarningDeleted(oWarning.ID);
        }

        /// <summary>
        /// Resets this installation once its own peer is gone. Sync is paused and, in this method,
        /// never resumed. It deletes the user account, clears queued events, deletes local
        /// database, cache and translation files, and removes every offerlist network. It then
        /// shows a modal message box and finally queues a CLOSE_REQUEST notification for the GUI.
        /// </summary>
        public void P2PProcessor_LocalPeerDeleted()
        {
            string strTransFolder;

            PauseSyncProcess();

            log.WriteTrace("Receiving event LocalPeerDeleted", false);
            log.WriteTrace("Stop synchronisation", false);

            p2pProcessor.DeleteUserAccount();
            // Queued events are cleared right after the account is deleted, so that no pending
            // event is worked against data that is being removed.
            p2pState.ClearP2PEvents();

            log.WriteTrace("Remove p2p registry database", false);
            string strTempDatabasePath = iniData.ConfigPath + Path.DirectorySeparatorChar + "BelleBex.dat";
            // ChangeExtension turns ".../BelleBex.dat" into ".../BelleBex.dat3", the settings file
            // stored beside the database.
            string strTempSettingsPath = Path.ChangeExtension(strTempDatabasePath, "dat3");

            if(File.Exists(strTempDatabasePath) == true)
            {
                BELVITOR.FileIO.DeleteFileComplete(strTempDatabasePath);
            }

            if(File.Exists(strTempSettingsPath) == true)
            {
                BELVITOR.FileIO.DeleteFileComplete(strTempSettingsPath);
            }

            if(olNetworks != null)
            {
                // The list is locked for the whole loop, so other code that locks SyncRoot waits
                // until every offerlist has run TeamDeleted and Remove. Only offerlist networks
                // are handled here; fileserver networks are not touched in this method.
                lock (olNetworks.SyncRoot)
                {
                    foreach(OLNetwork oOL in olNetworks)
                    {
                        log.WriteTrace("Removed " + oOL.NetworkName + " from sharing networks list", false);
                        oOL.TeamDeleted();
                        oOL.Remove();
                    }
                }
            }

            log.WriteTrace("Remove cached database files", false);
            // Every *.sndb file directly in the config folder is deleted. Subfolders are not
            // searched.
            string[] liste = Directory.GetFiles(iniData.ConfigPath, "*.sndb");

            if(liste.Length > 0)
            {
                foreach(string file in liste)
                {
                    BELVITOR.FileIO.DeleteFileComplete(file);
                }
            }

            log.WriteTrace("Remove translation database", false);
            strTransFolder = iniData.TranslationPath;
            strTempDatabasePath = strTransFolder + Path.DirectorySeparatorChar + "SNLanguage.dat";

            if(File.Exists(strTempDatabasePath) == true)
            {
                BELVITOR.FileIO.DeleteFileComplete(strTempDatabasePath);
            }

            log.WriteTrace("Remove alert engine notifications and legitimations", false);
            syncEngine.CleanNotifications();
            syncEngine.CleanLegitimations();

            log.WriteTrace("Request app restart", false);
            // MessageBox.Show blocks this thread until the user confirms. The close request is
            // queued only after that.
            MessageBox.Show(languageIO.TransMsg(LanguageKeys.PeerInformationDeleted), languageIO.TransMsg(LanguageKeys.PeerInformationDeletedCaption), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

            log.WriteTrace("Send close request event to GUI", false);
            // The close request has no buttons and empty text. The GUI is expected to react to its
            // action type alone.
            UserNotification oClose = new UserNotification(UserNotification.ActionType.CLOSE_REQUEST, UserNotification.NotificationButtons.NONE, string.Empty, string.Empty);
            guiCache.AddUserNotificationToGUICache(oClose);
        }

        /// <summary>
        /// Queues a TeamUnreadChanged event holding the team ID. The popup decision is made later
        /// in WorkP2PEvents, where the team's current state is read again.
        /// </summary>
        [CLSCompliant(false)]
        public void P2PProcessor_TeamUnreadChanged(P2PProcessor.Team oTeam)
        {
            log.WriteTrace("Receiving event TeamUnreadChanged of unreadchanged:" + oTeam.Name + "", false);

            P2PEvent oEvent = new P2PEvent(P2PEvent.EventType.TeamUnreadChanged, oTeam.UniqueId);
            p2pState.AddEvent(oEvent);
        }

        /// <summary>
        /// The port change is only traced. No state is updated.
        /// </summary>
        public void P2PProcessor_ListeningPortChanged()
        {
            log.WriteTrace("Receiving event ListeningPortChanged", false);
        }

        /// <summary>
        /// The received operation is recorded for the team, provided the team exists and the file
        /// name is not empty.
        /// </summary>
        [CLSCompliant(false)]
        public void P2PProcessor_IllegalFileChange(string filename, BELDADEX.SyncFileOperation operation, ulong teamID)
        {
            log.WriteTrace("Receiving event IllegalFileChange: " + operation.ToString() + ": " + filename, false);

            string strPath = string.Empty;
            P2PProcessor.Team oTeam;

            oTeam = p2pProcessor.GetTeam(teamID);

            // Both checks are needed: without a team there is no folder to build the full path
            // from.
            if((oTeam != null) && (filename != string.Empty))
            {
                // If we get "|" inside the filename, the change is some special case, too.
                if(filename.IndexOf("|") != -1)
                {
                    strPath = filename;
                }
                else
                {
                    // The team folder and the relative name are joined by plain concatenation with
                    // no separator added. For example, "C:\Team\" + "a.txt" gives "C:\Team\a.txt".
                    strPath = oTeam.Folder + filename;
                }

                unpermittedOperations.AddFileOperation(operation, oTeam.Folder, filename, strPath, teamID);
            }
        }

        /// <summary>
        /// Builds the path the same way as IllegalFileChange. The received operation is only
        /// logged, and the entry is always recorded as FILE_QUOTA_WARNING.
        /// </summary>
        [CLSCompliant(false)]
        public void P2PProcessor_NetworkSizeWarning(string filename, BELDADEX.SyncFileOperation operation, ulong teamID)
        {
            log.WriteTrace("Receiving event OwnQuota: " + operation.ToString() + ": " + filename, false);

            string strPath = string.Empty;
            P2PProcessor.Team oTeam;

            oTeam = p2pProcessor.GetTeam(teamID);

            if((oTeam != null) && (filename != string.Empty))
            {
                // If we get "|" inside the filename, the change is some special case, too.
                if(filename.IndexOf("|") != -1)
                {
                    strPath = filename;
                }
                else
                {
                    strPath = oTeam.Folder + filename;
                }

                // The warning is recorded only when at least one of these five license flags is
                // set. Otherwise the callback leaves no trace beyond the log line.
                if((LicenseInfo.IsManager == true) || (LicenseInfo.IsBusiness == true) || (LicenseInfo.IsFileSharing == true) || (LicenseInfo.IsPersonal == true) || (LicenseInfo.IsFree == true))
                {
                    unpermittedOperations.AddFileOperation(BELDADEX.SyncFileOperation.FILE_QUOTA_WARNING, oTeam.Folder, filename, strPath, teamID);
                }
            }
        }

        /// <summary>
        /// Builds the path the same way as IllegalFileChange, and records FILE_QUOTA_EXCEEDED under
        /// the same five license flags. The incoming operation is used for the log line only.
        /// </summary>
        [CLSCompliant(false)]
        public void P2PProcessor_NetworkSizeExceeded(string filename, BELDADEX.SyncFileOperation operation, ulong teamID)
        {
            log.WriteTrace("Receiving event OwnQuota: " + operation.ToString() + ": " + filename, false);

            string strPath = string.Empty;
            P2PProcessor.Team oTeam;

            oTeam = p2pProcessor.GetTeam(teamID);

            if((oTeam != null) && (filename != string.Empty))
            {
                // If we get "|" inside the filename, the change is some special case, too.
                if(filename.IndexOf("|") != -1)
                {
                    strPath = filename;
                }
                else
                {
                    strPath = oTeam.Folder + filename;
                }

                if((LicenseInfo.IsManager == true) || (LicenseInfo.IsBusiness == true) || (LicenseInfo.IsFileSharing == true) || (LicenseInfo.IsPersonal == true) || (LicenseInfo.IsFree == true))
                {
                    unpermittedOperations.AddFileOperation(BELDADEX.SyncFileOperation.FILE_QUOTA_EXCEEDED, oTeam.Folder, filename, strPath, teamID);
                }
            }
        }

        #endregion
        #region P2P events

        /// <summary>
        /// Takes events from the p2pState queue one at a time and sends each to its handler by
        /// type. Types without a case are consumed and ignored. The loop ends when the queue
        /// returns null or when stopRequested is set after an event.
        /// </summary>
        public void WorkP2PEvents()
        {
            bool bExitEventLoop;

            if(p2pState == null)
            {
                log.WriteTrace("WorkP2PEvents: no valid event file loaded.", false);
                return;
            }

            // bExitEventLoop stays true until the first event arrives, so the start trace is
            // written once per call, and the end trace only when at least one event was taken.
            bExitEventLoop = true;

            P2PEvent oEvent = null;

            while((oEvent = p2pState.GetNextEvent()) != null)
            {
                if(bExitEventLoop == true)
                {
                    bExitEventLoop = false;
                    log.WriteTrace("WorkP2PEvents: processing queued events", false);
                }

                switch(oEvent.Type)
                {
                    case P2PEvent.EventType.InvitationReceived:
                        log.WriteTrace("Received event:" + oEvent.Name + "", false);
                        CreateNetworkFromInvitation(oEvent.Name);
                        break;

                    case P2PEvent.EventType.PeerAdded:
                    {
                        // After a close request, peer and team events are still taken from the
                        // queue, but they are not acted on.
                        if(CloseRequested)
                        {
                            break;
                        }

                        log.WriteTrace("ePeer-Event: PeerAdded. Peerid1: " + oEvent.ID1.ToString() + ". Peerid2: " + oEvent.ID2.ToString() + "", false);
                        OnLogoffReceived(oEvent.ID1, oEvent.ID2);
                        break;
                    }

                    case P2PEvent.EventType.PeerDeleted:
                    {
                        if(CloseRequested)
                        {
                            break;
                        }

                        if(syncEngine != null)
                        {
                            // The peer is removed from the SN cache before OnLogoffReceived runs,
                            // and only when a sync engine exists.
                            syncEngine.RemovePeerFromSNCache(oEvent.ID1, oEvent.ID2);
                        }

                        log.WriteTrace("ePeer-Event: PeerDeleted. Peerid1: " + oEvent.ID1.ToString() + ". Peerid2: " + oEvent.ID2.ToString() + "", false);
                        OnLogoffReceived(oEvent.ID1, oEvent.ID2);
                        break;
                    }

                    case P2PEvent.EventType.PeerChanged:
                    {
                        if(CloseRequested)
                        {
                            break;
                        }

                        log.WriteTrace("ePeer-Event: PeerChanged. Peerid1: " + oEvent.ID1.ToString() + " Online: " + Convert.ToBoolean(oEvent.Data).ToString() + "", false);
                        // Data holds the "True"/"False" string stored by P2PProcessor_PeerChanged.
                        OnStateOrPresenceIsAboutToChange(oEvent.ID1, Convert.ToBoolean(oEvent.Data));
                        break;
                    }

                    case P2PEvent.EventType.TeamChanged:
                    {
                        if(CloseRequested)
                        {
                            break;
                        }

                        log.WriteTrace("ePeer-Event: TeamChanged. Teamid: " + oEvent.ID1.ToString() + "", false);
                        OnTeamEvent(oEvent.ID1);
                        break;
                    }

                    case P2PEvent.EventType.InvitationFileClicked:
                    {
                        // The event carries no file name; ProcessInvitationFiles scans the
                        // notification folder for all waiting files.
                        log.WriteTrace("Processing event: InvitationFileClicked", false);

                        ProcessInvitationFiles();

                        break;
                    }

                    case P2PEvent.EventType.SntLinkClicked:
                    {
                        log.WriteTrace("Processing event: SntLinkClicked", false);

                        // Name holds the full link text queued by SntProtocolLinkClicked.
                        ProcessSntProtocolLink(oEvent.Name);

                        break;
                    }

                    case P2PEvent.EventType.InvitationDeleted:
                    {
                        log.WriteTrace("Received event:InvitationDeleted" + oEvent.ID1.ToString() + "", false);
                        OnTeamDeleted(oEvent.ID1);
                        break;
                    }

                    case P2PEvent.EventType.MessageReceived:
                    {
                        OnReqSaveReceived(oEvent);
                        break;
                    }

                    case P2PEvent.EventType.TeamUnreadChanged:
                    {
                        log.WriteTrace("ePeer-Event: TeamUnreadChanged. Teamid: " + oEvent.ID1.ToString() + "", false);

                        // The team is looked up again, so the decision below uses its current
                        // WatchFolder and Unread values rather than those at the time the event
                        // was queued.
                        P2PProcessor.Team oTeam = p2pProcessor.GetTeam(oEvent.ID1);

                        if(oTeam == null)
                        {
                            log.WriteTrace("ePeer-Event: TeamUnreadChanged: no matching team found for id: " + oEvent.ID1.ToString() + ".", true);
                            // This return ends the whole method rather than just the switch, so no
                            // further event is taken from the queue in this call.
                            return;
                        }

                        // We could get wrong events, because ConnectP2P raises the event before actual changing the value, while Syncnet changes the value before
                        // raising the event
                        if((CloseRequested == false) && oTeam.WatchFolder)
                        {
                            // The popup is shown only when the user setting allows it and the team
                            // actually has unread changes. Its text links to the team folder's
                            // last path segment.
                            if(this.IniData.ShowUnreadPopup && oTeam.Unread)
                            {
                                string oText = "<a>" + languageIO.TransMsg(LanguageKeys.BubblePopupShowNewHintBefore) + " \"" + Path.GetFileName(oTeam.Folder) + "\"</a>";
                                guiCache.AddUserNotificationToGUICache(new UserNotification(oText, UserNotification.NotificationButtons.Close, UserNotification.MessageType.Announcement, true, 15000, Color.Black, oTeam.Folder, string.Empty, false, false));
                            }

                            log.WriteTrace("WatchFolder for team " + oEvent.ID1.ToString() + " is active or CloseRequested isnt true", false);
                            // OnTeamEvent runs whether or not the popup was shown, as long as
                            // WatchFolder is set and no close is pending.
                            OnTeamEvent(oEvent.ID1);
                        }
                        else
                        {
                            log.WriteTrace("WatchFolder is deaktivated for " + oEvent.ID1.ToString() + "", false);
                        }

                        break;
                    }
                }

                // stopRequested is checked after each event, so the event being handled is always
                // finished before the loop stops.
                if(stopRequested == true)
                {
                    log.WriteTrace("CloseRequested is true", false);
                    break;
                }
            }

            if(bExitEventLoop == false)
            {
                log.WriteTrace("bExitEventLoop is False", false);
            }
        }

        #endregion

        #region Invitations

        /// <summary>
        /// Queues a request to process invitation files. If no queue exists yet, P2P is started on
        /// demand, and the request is dropped with an error log if that still leaves no queue.
        /// </summary>
        public void InvitationFileClicked()
        {
            log.WriteTrace("Invitation file was clicked", false);

            P2PEvent oEvent = new P2PEvent(P2PEvent.EventType.InvitationFileClicked, string.Empty);

            // if P2P is set to null (GUI was started without p2p loaded, for example by clicking on an invitation file, init P2P on demand
            if(p2pState == null)
            {
                InitP2P(false);
            }

            if(p2pState == null)
            {
                log.Write("Something went very wrong. Dont get any invitation files, because P2P event queue is not existing", true);
                return;
            }

            p2pState.AddEvent(oEvent);
        }

        /// <summary>
        /// Works like InvitationFileClicked, but queues the raw link text for
        /// ProcessSntProtocolLink.
        /// </summary>
        public void SntProtocolLinkClicked(string link)
        {
            log.WriteTrace("T SNT link was clicked", false);

            P2PEvent oEvent = new P2PEvent(P2PEvent.EventType.SntLinkClicked, link);

            // if P2P is set to null (GUI was started without p2p loaded, for example by clicking on an invitation file, init P2P on demand
            if(p2pState == null)
            {
                InitP2P(false);
            }

            if(p2pState == null)
            {
                log.Write("Something went very wrong. Dont get a sync path, because P2P event queue is not initialized", true);
                return;
            }

            p2pState.AddEvent(oEvent);
        }

        public void ProcessSntProtocolLink(string link)
        {
            // The link (".syncprotocol:sntp://Docs_123/New%20Folder/test") must be an absolute URI after its switch; a
            // relative or malformed one throws here, before the try block, so the exception reaches the caller instead of
            // the error log below.
            Uri sntLink = new Uri(link.Substring(link.IndexOf(':') + 1));
            // The host part carries the network name and ID joined by the last underscore, as in
            // "Docs_123".
            string networkID = sntLink.Host;

            // OpenPath: bundle_ID/New%20Folder/test
            // networkID = bundle_ID (= networkName + ID of fileserver/teamid of offerlist/storageid of storageteam)

            string path = sntLink.LocalPath.Replace("sntp://", ""); // /New%20Folder/test

            // ProcessStartInfo serves only to hold the chosen file path. No process is started
            // from it.
            ProcessStartInfo p = new ProcessStartInfo();
            string sharingRoot = null;
            try
            {
                // For "Docs_123", indexLastDot is 4, networkOnly becomes "123" and networkIDOnly
                // becomes "Docs". With no underscore, or one at index 0, networkOnly is empty and
                // networkIDOnly is the whole host.
                int indexLastDot = networkID.LastIndexOf("_");
                string networkOnly = networkID.Substring((indexLastDot > 0) ? indexLastDot + 1 : networkID.Length);
                string networkIDOnly = networkID.Substring(0, (indexLastDot > 0) ? indexLastDot : networkID.Length);

                if(fsNetworks != null)
                {
                    lock (fsNetworks.SyncRoot)
                    {
                        foreach(FSNetwork tmpNetwork in fsNetworks)
                        {
                            // The first match wins: either the name equals networkIDOnly, ignoring
                            // case, and the network ID starts with networkOnly, or, with no ID
                            // suffix given, the name matches and the file exists under that
                            // sharing path.
                            if(string.Equals(tmpNetwork.NetworkName, networkIDOnly, StringComparison.OrdinalIgnoreCase) && tmpNetwork.NetworkID.StartsWith(networkOnly))
                            {
                                // LocalPath has already unescaped the path, so "%20" arrives as a
                                // space. Its slashes are turned into backslashes before it is
                                // appended to the sharing path.
                                p.FileName = tmpNetwork.FileSharingPath + path.Replace('/', '\\');
                                sharingRoot = tmpNetwork.FileSharingPath;
                                break;
                            }
                            else if(networkOnly == string.Empty && string.Equals(tmpNetwork.NetworkName, networkIDOnly, StringComparison.OrdinalIgnoreCase) && System.IO.File.Exists(tmpNetwork.FileSharingPath + path.Replace('/', '\\')))
                            {
                                p.FileName = tmpNetwork.FileSharingPath + path.Replace('/', '\\');
                                sharingRoot = tmpNetwork.FileSharingPath;
                                break;
                            }
                        }
                    }
                }

                log.WriteTrace("Process start info is " + p.FileName, false);

                // If no network matched, FileName is still null and File.Exists returns false, so
                // nothing is opened. IsPathInFolder also refuses paths that leave the sharing
                // root.
                if(File.Exists(p.FileName) == true && IsPathInFolder(sharingRoot, p.FileName))
                {
                    // The desktop's opener opens the document, as the shell does for a started document.
                    MiscIO.LaunchUrl(p.FileName, false);
                }
            }
            catch(Exception e)
            {
                log.Write("Synctoy link execution error: Invalid Fileoffer or ItemPath specified in that link:" + p.FileName + " Message: " + e.ToString(), true);
                return;
            }
        }

        /// <summary>
        /// Returns true only when filePath, once resolved, lies inside folder. A null folder or an
        /// empty path gives false, and an empty folder means the current directory.
        /// </summary>
        private static bool IsPathInFolder(string folder, string filePath)
        {
            if(folder == null || string.IsNullOrEmpty(filePath))
            {
                return false;
            }

            // The root gets exactly one trailing separator, so "C:\Share" won't match
            // "C:\ShareOther\x".
            string root = Path.GetFullPath(folder == string.Empty ? "." : folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath resolves ".." segments first. "C:\Share\..\x" becomes "C:\x", which
            // fails the prefix test.
            string full = Path.GetFullPath(filePath);
            return full.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Passes each *.sni file in the notification folder to the invitation handler and then
        /// deletes it. Any exception is logged and thrown again to the caller.
        /// </summary>
        public void ProcessInvitationFiles()
        {
            try
            {
                if(!Directory.Exists(this.IniData.NotificationPath))
                {
                    return;
                }

                string[] liste = Directory.GetFiles(this.IniData.NotificationPath, "*.sni");

                foreach(string file in liste)
                {
                    log.WriteTrace("Processing invitationfile " + file, false);
                    // The parsed invitation goes through the same checks as a callback. An invalid
                    // one is only logged, and the file is deleted either way.
                    P2PProcessor_InvitationReceived(p2pProcessor.ProcessInvitationFile(file));
                    // Normal attributes are set first so that a read-only file can still be
                    // deleted.
                    File.SetAttributes(file, FileAttributes.Normal);

                    // The file is deleted only if write access becomes free within the wait.
                    // Otherwise it stays in place and is found again on the next scan.
                    if(FileIO.WaitForUnlockWrite(file, 5))
                    {
                        FileIO.DeleteFileComplete(file);
                    }
                    else
                    {
                        log.Write("Cannot delete invitation file because of deny write permissions: " + file, true);
                    }
                }
            }
            catch(Exception e)
            {
                log.Write("Exception processing invitationfiles: " + e.ToString(), true);
                throw e;
            }
        }

        #endregion

        #region Destructor

        /// <summary>
        /// The finalizer runs on the finalizer thread when the object is collected. It only clears
        /// the two processor references and calls no shutdown on them.
        /// </summary>
        ~SyncInfo()
        {
            p2pProcessor = null;
            olProcessor = null;
        }
        #endregion
    }
}
