/*
 * Runs the background synchronization worker and the housekeeping around it. The constructor takes
 * its collaborators from the shared SyncInfo instance, makes sure the buffer folder exists, and
 * then starts Run on its own MTA thread. StopSyncRun sets a barrier (SNMutexON, personalMode,
 * StopRefreshing) and polls until that worker is blocked. ContinueSyncRun clears the same flags,
 * so the two calls must be paired. The cleanup methods delete notification and legitimation files,
 * prune P2P sync messages, and tidy request files in each network's sharing folder. They break off
 * whenever personalMode, unpermitted file operations or pending notifications appear. SendRequest
 * writes request XML into a sharing folder and collects the paths for ShareFiles.
 */
using OLProcessor;
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using BELDADEX;
using P2PProcessor;
using System.Collections.Generic;
using System.Xml;

namespace BELLEBEX
{
    /// <summary>SyncEngine</summary>
    public partial class SyncEngine
    {
        /// <summary>
        /// Diagnostic stuff for one sync-run.
        /// </summary>
        SyncRunDiagnostics syncRunDiagnostics;
        private static int countP2PException = 0;

        ArrayList listener = new ArrayList();

        bool started;
        IOLProcessor olProcessor;
        LanguageIO language;
        SyncInfo syncInfo;

        bool firstMiniMessage = false;

        TimerDebug timer = new TimerDebug();
        public int CountOfNotifications;
        public int LastCountOfNotifications;
        public DateTime DateTimeNotifications = DateTime.MinValue;
        DateTime LastUserInteraction = DateTime.MinValue;
        int userInteractionTimeout = 300000;
        bool checkForNotifictions = false;
        int delayCheckNotifications;
        int delayCheckConflicts;
        /// <summary>
        /// Starts at 10, but the constructor always replaces it with IniData.DelayRemoveResponses.
        /// </summary>
        int delayRemoveResponses = 10;
        bool donotsendChangedAvailable = false;
        /// <summary>
        /// Set by StopSyncRun and cleared on its success or by ContinueSyncRun; TidyUpRequests
        /// checks it before each network, request and response, and stops its work while it is
        /// true.
        /// </summary>
        bool personalMode = false;

        Queue<int> intervals = new Queue<int>();
        int newIntervalCount = 1;
        int maxIntervalCount = 5;


        OLNotificationCollection notificationCache;
        StringCollection fileCache;
        /// <summary>
        /// Used as a table keyed by network ID, where each value is itself a Hashtable from request
        /// ID to OLRequestCacheEntry.
        /// </summary>
        Hashtable ownResponses;
        string globalPersonalFilesPath;
        bool telnetMiniMonitor;

        Thread syncRunThread;
        bool shutDown;
        internal BELVITOR.LogIO logIO;
        bool writeDecryptedClone = true;

        Hashtable networkOLConflictMessages;
        OLConflictManagement olConflictManagement;
        FSConflictManagement fsConflictManagement;

        MiniMonitor miniMonitorForm;

        bool firstTimeSendEvent = true;

        DiagnosticsWrapper lastDiagnosticsWrapper;

        /// <summary>
        /// Updated as tidy-up moves through the networks, and appended to the failure log in
        /// StopSyncRun so that the log shows what the worker was last doing.
        /// </summary>
        string activity = Descriptions.NotYet;

        bool snMutexOn;
        bool stopSyncing;
        bool isSyncRunning;
        bool introRunning;
        bool introPending;
        bool wakeupFromStandby;
        bool syncAllNetworks;
        int syncCallsWithoutFullSync;
        int readNotificationsCount;
        int sentRequestFilesCount;
        int fileDelay;
        int loadLevel;
        bool olWatchValidationStarted;
        bool ttErrorShown;
        bool ttErrorSuppressed;
        Hashtable resultsFilePaths = new Hashtable();


        /// <summary>
        /// useBuffer only decides whether globalPersonalFilesPath points at the buffer folder; the
        /// folder itself is created in either case.
        /// </summary>
        public SyncEngine(bool useBuffer)
        {
            try
            {
                syncInfo = SyncInfo.Instance;
                logIO = SyncInfo.Instance.InfoLog;
                logIO.WriteTrace(Descriptions.SyncEngineCreating, false);
                telnetMiniMonitor = useBuffer;
                syncRunDiagnostics = new SyncRunDiagnostics(this);
                syncInfo.LastRefresh = DateTime.Now;
                olProcessor = syncInfo.OLProcessor;
                language = syncInfo.Language;
                delayRemoveResponses = syncInfo.IniData.DelayRemoveResponses;
                notificationCache = new OLNotificationCollection();
                fileCache = new StringCollection();
                networkOLConflictMessages = new Hashtable();

                // The buffer folder lives under NetworkPrivateFilesPath, and CreateDirectory also
                // creates any missing parent folders.
                string bufferPath = syncInfo.NetworkPrivateFilesPath + Path.DirectorySeparatorChar + Descriptions.BufferFolder;
                if (!Directory.Exists(bufferPath))
                {
                    Directory.CreateDirectory(bufferPath);
                }

                // Without useBuffer, globalPersonalFilesPath is left null by the constructor.
                if (telnetMiniMonitor)
                {
                    globalPersonalFilesPath = bufferPath;
                }

                diagnosticsWrapper = new DiagnosticsWrapper();

                // The worker thread starts inside the constructor. Every field Run reads must be
                // assigned above this point, or the thread may see it unset.
                syncRunThread = new Thread(new ThreadStart(Run));
                // The apartment state has to be set before Start; calling SetApartmentState on a
                // thread that is already running throws.
                syncRunThread.SetApartmentState(ApartmentState.MTA);
                syncRunThread.Start();
            }
            catch (Exception e)
            {
                // The exception is logged and then rethrown, so a failed construction still
                // reaches the caller.
                logIO.Write(Descriptions.ExceptionInSyncEngineConstructor + e.ToString(), true);
                throw e;
            }
        }
 
        /// <summary>
        /// These are static, so every SyncEngine instance in the process shares them.
        /// </summary>
        static bool exiting = false;
        static bool exitingWithSuccess = true;

        /// <summary>
        /// Stop syncRun - 1. try
        /// </summary>
        /// <returns>True if syncRunThread was stopped</returns>
        public bool StopSyncRun()
        {
            //barrier already set as automatic mode is in progress
            while (SNMutexON)
            {
                // The body returns on its first pass, so this loop works as an if. When the
                // barrier is already held, the method reports success without looking at the
                // thread.
                SyncInfo.Instance.InfoLog.WriteTrace(Descriptions.BarrierInAutomaticModeWaitsStillAsAutomaticModeIsInProgess, false);
                return true;
            }

            //set barrier
            SNMutexON = true;
            // personalMode makes the TidyUp loops break out at their next check, so the worker can
            // reach a waiting state sooner.
            personalMode = true;
            syncInfo.StopRefreshing = true;

            //Try for 10 seconds
            for (int i = 0; i < 5; i++)
                if (StopSyncRun(2000))
                {
                    // Only personalMode is reset on success; SNMutexON and StopRefreshing stay set
                    // until ContinueSyncRun runs.
                    personalMode = false;                    
                    return true;
                }



            // A second round of five 2000 ms attempts runs only while firstTimeSendEvent is true,
            // so the wait can reach about 20 seconds instead of 10.
            if (firstTimeSendEvent)
            {
                syncInfo.InfoLog.Write(Descriptions.SendXMLChangedEvents, false);

                //Try for 10 more seconds
                for (int i = 0; i < 5; i++)
                    if (StopSyncRun(2000))
                    {
                        personalMode = false;
                        return true;
                    }
            }
            

            //no success
            syncInfo.InfoLog.Write(Descriptions.NoSuccessStoppingAutomaticModeStill + activity, true);
            // On failure, SNMutexON and personalMode remain set; a caller that gives up must still
            // call ContinueSyncRun to release them.
            return false;
        }

        /// <summary>
        /// Stop syncRun
        /// </summary>
        /// <param name="timeout_ms"></param> 
        /// <returns>True if syncRunThread was stopped</returns>
        public bool StopSyncRun(int timeout_ms)
        {
            // A missing thread or one that has already ended counts as stopped.
            if (syncRunThread == null || !syncRunThread.IsAlive)
                return true;

            syncInfo.InfoLog.WriteTrace(Descriptions.SyncRunThreadTryingToStop, false);

            //Wait until synchronization run is stopped
            int i = 0;
            // Polls every n ms. With timeout_ms 2000, the first nine checks each sleep 200 ms; at
            // i = 10, 10 × 200 reaches 2000, so one 200 ms Join follows and false is returned,
            // about 2000 ms in all.
            int n = 200;
            // "Stopped" here means the thread is blocked in Sleep, Wait or Join (WaitSleepJoin),
            // not that it has ended.
            while (syncRunThread.ThreadState != ThreadState.WaitSleepJoin)
            {
                i++;
                if (i * n >= timeout_ms)
                {
                    // The Join result is ignored; the method returns false even if the thread ends
                    // during this last wait.
                    syncRunThread.Join(n);
                    return false;
                }
                    
                Thread.Sleep(n);
            }


            syncInfo.InfoLog.WriteTrace(Descriptions.SyncRunThreadStopped
                                        + " loopCount=" + i.ToString()
                                        + " elapsedTime_ms=" + (i * n).ToString(), false);
            return true;
        }


        bool waitingForShutdown = false;

        /// <summary>
        /// Continue syncRun
        /// </summary>
        public void ContinueSyncRun()
        {
            // Reverses all three flags that StopSyncRun sets, which hands control back to the
            // worker.
            SNMutexON = false;
            syncInfo.StopRefreshing = false;
            personalMode = false;
            return;
        }

        //delete notifications
        public void CleanNotifications()
        {
            // Directory.GetFiles throws if NotificationPath does not exist, and that exception
            // goes to the caller.
            string[] notificationFiles =
                Directory.GetFiles(syncInfo.IniData.NotificationPath, SyncInfo.GetAnyRequestSearchPattern());

            for (int i = 0; i < notificationFiles.Length; i++)
            {
                string notificationFile = notificationFiles[i];
                // A file that cannot be deleted is logged and skipped, so one locked file does not
                // stop the rest.
                if (!BELVITOR.FileIO.DeleteFileComplete(notificationFile))
                {
                    logIO.Write(Descriptions.CannotCleanNotification + notificationFile, true);
                }
            }
        }

        //delete Legitimations
        public void CleanLegitimations()
        {
            int i = 0;
            string[] notificationFiles = Directory.GetFiles(syncInfo.IniData.LegitimationPath, SyncInfo.GetAnyRequestSearchPattern());

            for (i = 0; i < notificationFiles.Length; i++)
            {
                string notificationFile = notificationFiles[i];
                if (!BELVITOR.FileIO.DeleteFileComplete(notificationFile))
                {
                    logIO.Write(Descriptions.CannotCleanNotification + notificationFile, true);
                } 
            }

            // After the loop, i equals the number of files found, including any that failed to
            // delete, so the trace counts found files.
            if (i > 0)
            {
                logIO.WriteTrace("neue Legitimationen: " + i.ToString(), true);
            }
        }

        #region clean up methods
        public void TidyUpP2PMessages()
        {
            // Without a P2P processor there are no messages to inspect, so the method only logs
            // and returns.
            if (syncInfo.P2PProcessor == null)
            {
                syncInfo.InfoLog.Write(Descriptions.P2PProcessorNotInitiated, false);
                return;
            }
            System.Collections.ArrayList messages = syncInfo.P2PProcessor.GetAllSyncMessages();
            foreach (P2PProcessor.SyncMessage sm in messages)
            {
                // Messages with no text are deleted whatever their sender.
                if (sm.Text == null
                    || sm.Text == String.Empty)
                {
                    syncInfo.InfoLog.Write(Descriptions.ClearUpEmptyP2PMessage, false);
                    syncInfo.P2PProcessor.DeleteSyncMessage(sm);

                    continue;
                }

                // A message sent by this peer is deleted if it carries any of the three tag
                // versions; other own messages are kept. When ThisPeer is null, every message
                // falls through to the branch below.
                if (syncInfo.ThisPeer != null && sm.SenderID == syncInfo.ThisPeer.p2pPeerID)
                {
                    if (sm.Text.IndexOf(SyncInfo.NetworkMessageTag) != -1
                        || sm.Text.IndexOf(SyncInfo.NetworkMessageTag_Old) != -1
                        || sm.Text.IndexOf(SyncInfo.NetworkMessageTag_OldOld) != -1)
                    {
                        syncInfo.InfoLog.Write(Descriptions.DeleteMySyncMessage, false);
                        syncInfo.P2PProcessor.DeleteSyncMessage(sm);
                    }
                }
                else if (sm.Text.IndexOf(SyncInfo.NetworkMessageTag) != -1)
                {
                    try
                    {
                        // Only messages from other peers that carry the current tag are parsed;
                        // those with only the older tags are kept.
                        System.Xml.XmlDocument syncMessages = new System.Xml.XmlDocument();
                        syncMessages.LoadXml(sm.Text);
                        // The tag is used as an XPath relative to the document, so it matches the
                        // top-level element. A missing element or NetworkID attribute leaves the
                        // message in place.
                        System.Xml.XmlNode rootNode = syncMessages.SelectSingleNode(SyncInfo.NetworkMessageTag);

                        if (rootNode != null
                            && rootNode.Attributes.GetNamedItem(Descriptions.NetworkID) != null)
                        {
                            string networkid = rootNode.Attributes.GetNamedItem(Descriptions.NetworkID).Value.ToString();
                                
                            // A message that names a network this peer no longer knows is deleted.
                            if (syncInfo.GetOLNetworkByID(networkid) == null)
                            {
                                syncInfo.InfoLog.Write(Descriptions.RemoveSMAsTreeToMissingOLNetwork1 + networkid + Descriptions.RemoveSMAsTreeToMissingOLNetwork2, false);
                                syncInfo.P2PProcessor.DeleteSyncMessage(sm);
                            }
                        }
                    }
                    catch
                    {
                        // Any failure in parsing or reading the XML deletes the message as
                        // corrupted.
                        syncInfo.InfoLog.Write(Descriptions.RemoveCorrputedSMAsTreeToException1 + sm.Text + Descriptions.RemoveCorrputedSMAsTreeToException2, false);
                        syncInfo.P2PProcessor.DeleteSyncMessage(sm);
                    }     
                }
            }
        }
        /// <summary>
        /// Works in two phases. The first removes own requests whose target folder is gone. The
        /// second reissues, as new requests from this peer, responses whose author is no longer a
        /// network peer. Both phases break off on personalMode, unpermitted file operations or
        /// CountOfNotifications &gt; 0.
        /// </summary>
        public void TidyUpRequests()
        {
            //*************************************************
            //* remove own requests whose target folder was removed meanwhile
            foreach (OLNetwork olNetwork in syncInfo.OLNetworks)
            {
                // The gate is checked before each network, so a stop request or new notifications
                // end the pass between networks.
                if (personalMode
                    || syncInfo.UnpermittedOperations.ExistsForFiles()
                    || CountOfNotifications > 0)
                {
                    break;
                }

                try
                {
                    // Only confirmed networks with an existing sharing folder are tidied.
                    if (olNetwork.Status != NetworkStatus.OLNETWORKCONFIRMED
                        || olNetwork.FileSharingPath == String.Empty
                        || !Directory.Exists(olNetwork.FileSharingPath))
                        continue;

                    //one network has a transfer of its general data ... do the new more important transfer - or wait with our transfer until the general data transfer is finished
                    if (olNetwork.P2PTeamID != 0 && syncInfo.P2PState.TeamChangedEventExists(olNetwork.P2PTeamID))
                    {
                        // While a team-changed transfer is pending for this network, its requests
                        // are left alone, so they are not judged against folder data that is still
                        // arriving.
                        syncInfo.InfoLog.WriteTrace(Descriptions.InitialDataTransferGoingOn1 + olNetwork.NetworkID + Descriptions.InitialDataTransferGoingOn2, false);
                        continue;
                    }

                    string[] requestFiles = Directory.GetFiles(olNetwork.FileSharingPath, SyncInfo.GetRequestSearchPattern(false));

                    // ownResponses must hold a table for every network ID; otherwise the
                    // ContainsKey call below throws, and the catch at the end of this network logs
                    // it and moves on.
                    Hashtable hashtable = (Hashtable)this.ownResponses[olNetwork.NetworkID];

                    foreach (string requestfile in requestFiles)
                    {
                        // This break leaves only the request loop; the check at the top of the
                        // network loop then stops the remaining networks.
                        if (personalMode
                            || syncInfo.UnpermittedOperations.ExistsForFiles()
                            || CountOfNotifications > 0)
                        {
                            break;
                        }

                        activity = Descriptions.TidyUpRequest + olNetwork.NetworkID;
                        OLRequestCacheEntry entry = null;
                        string requestId = SyncInfo.GetRequestIDbyFilename(requestfile);
                        //process the entry
                        if (hashtable.ContainsKey(requestId))
                        {
                            entry = (OLRequestCacheEntry)hashtable[requestId];
                            if (entry.IsOwnRequest)
                            {
                                try
                                {
                                    OLRequest request = new OLRequest(requestfile);

                                    // A request file that could not be loaded is skipped rather
                                    // than removed.
                                    if (!request.Loaded)
                                    {
                                        continue;
                                    }

                                    //the target folder doesn't exist anymore -> this folder was removed meanwhile
                                    if (request.TargetFolderID != string.Empty && olNetwork.GetFolderById(request.TargetFolderID) == null)
                                    {
                                        // A folder that is missing now but is listed among the
                                        // folders added by initial data is expected to arrive, so
                                        // its requests are kept.
                                        if (syncInfo.GetAddedFoldersFromInitialData(olNetwork).Contains(request.TargetFolderID))
                                        {
                                            continue;
                                        }
                                        syncInfo.InfoLog.Write(Descriptions.RemoveRequestForExistingFolder1 + request.TargetFolderID + Descriptions.RemoveRequestForExistingFolder2 + olNetwork.NetworkID + Descriptions.RemoveRequestForExistingFolder3, false);
                                        // Removes the request because its target folder no longer
                                        // exists in the network.
                                        request.RemoveComplete(olNetwork);
                                    }
                                }
                                catch
                                { }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Errors are caught per network, so one failing network does not stop the
                    // others.
                    syncInfo.InfoLog.Write(Descriptions.ExceptionInTidyUp + olNetwork.NetworkName + Descriptions.ExceptionInWhile + e.ToString(), true);
                }
            }

            //*************************************************
            //* renew responses to senders that are no longer peers of the network

            if (personalMode
                || syncInfo.UnpermittedOperations.ExistsForFiles()
                || CountOfNotifications > 0)
            {
                // Checked again so that phase two does not start once the gate has closed during
                // phase one.
                return;
            }

            // requests and reqCacheEntries are parallel lists: the entry at index i belongs to the
            // request at index i, and both must be added and removed together.
            ArrayList requests = new ArrayList();
            ArrayList reqCacheEntries = new ArrayList();
            StringCollection localfileCache = new StringCollection();
            bool conflictExists = false;

            foreach (OLNetwork olNetwork in syncInfo.OLNetworks)
            {
                if (personalMode
                    || syncInfo.UnpermittedOperations.ExistsForFiles())
                {
                    break;
                }

                if (CountOfNotifications > 0)
                    break;

                activity = Descriptions.ConflictsAtMyComFor + olNetwork.NetworkName;
                // Phase two runs only where this peer is a manager of a confirmed network whose
                // sharing folder exists and whose InitialData is null.
                if (olNetwork.Status != NetworkStatus.OLNETWORKCONFIRMED
                    || !Directory.Exists(olNetwork.FileSharingPath)
                    || olNetwork.ThisPeer == null
                    || !olNetwork.ThisPeer.IsManager
                    || olNetwork.InitialData != null)
                    continue;

                //if there is a manager with a higher peerID or if there is a manager that has already the initialdata : do not make eventually pending conflictresolves for the managers
                if (olNetwork.ManagerPeerID != syncInfo.ThisPeer.PeerID)
                {
                    // When this peer is not the network's named manager, it steps back if any
                    // manager peer is the named one or has a PeerID that sorts before its own. For
                    // example, with this peer "B", a manager "A" gives "A".CompareTo("B") < 0, so
                    // the network is skipped.
                    bool bLegitimate = true;
                    foreach (SNNetworkPeer peer in olNetwork.Peers)
                    {
                        if (peer.IsManager && (peer.PeerID == olNetwork.ManagerPeerID || peer.PeerID.CompareTo(olNetwork.ThisPeer.PeerID) < 0))
                        {
                            bLegitimate = false;
                            break;
                        }
                    }
                    if (!bLegitimate)
                        continue;
                }

                try
                {
                    logIO.WriteTrace(Descriptions.CheckForReferenzes1 + olNetwork.NetworkName, false);

                    // These lists are reused per network and cleared here. conflictExists is not
                    // reset, so a conflict repointed in any network runs the final CheckConflicts.
                    requests.Clear();
                    reqCacheEntries.Clear();
                    localfileCache.Clear();

                    // Same precondition as in phase one: the network's table must exist in
                    // ownResponses.
                    Hashtable hashtable = (Hashtable)this.ownResponses[olNetwork.NetworkID];

                    IDictionaryEnumerator HashEnumerator = hashtable.GetEnumerator();
                    while (HashEnumerator.MoveNext())
                    {
                        if (personalMode
                            || syncInfo.UnpermittedOperations.ExistsForFiles()
                            || CountOfNotifications > 0)
                        {
                            break;
                        }

                        DictionaryEntry hashEntry = (DictionaryEntry)HashEnumerator.Current;
                        OLRequestCacheEntry entry = (OLRequestCacheEntry)hashEntry.Value;
                        OLRequest olRequest = null;
                        //process the entry
                        string olRequestFilename = string.Empty;

                        // Only responses from other peers are candidates; own requests and entries
                        // that have not been responded to are skipped.
                        if (entry.IsOwnRequest || !entry.IsResponded)
                        {
                            continue;
                        }

                        // it is a response
                        try
                        {
                            olRequestFilename = olNetwork.FileSharingPath + Path.DirectorySeparatorChar + SyncInfo.GetRequestFilenamebyID(hashEntry.Key.ToString());

                            if (!File.Exists(olRequestFilename))
                            {
                                continue;
                            }
                        }
                        catch (Exception exResponseFile)
                        {
                            syncInfo.InfoLog.Write(Descriptions.ExisteenceCheckErrorFrom + exResponseFile.ToString(), true);
                            continue;
                        }

                        try
                        {
                            olRequest = new OLRequest(olRequestFilename);
                        }
                        catch
                        {
                            continue;
                        }

                        // Partially transferred or unreadable files are left for a later run.
                        if (!olRequest.Loaded
                            || !olRequest.TransferredCompletely)
                        {
                            continue;
                        }

                        // A request counts as orphaned when its AuthorID matches no current peer
                        // of the network.
                        bool bUnknownSender = true;               

                        foreach (SNNetworkPeer peer in olNetwork.Peers)
                        {
                            if (olRequest.AuthorID == peer.PeerID)
                            {
                                bUnknownSender = false;
                                break;
                            }
                        }

                        if (bUnknownSender)
                        {
                            requests.Add(olRequest);
                            reqCacheEntries.Add(entry);
                        }
                    }

                    // i advances only when nothing was removed, because RemoveAt shifts the next
                    // item into index i.
                    for (int i = 0; i < requests.Count; )
                    {
                        if (personalMode
                            || syncInfo.UnpermittedOperations.ExistsForFiles()
                            || CountOfNotifications > 0)
                        {
                            break;
                        }

                        OLRequest olRequest = (OLRequest)requests[i];
                        ProcessResponRequests(olRequest.RequestID, olNetwork, (OLRequestCacheEntry)reqCacheEntries[i]);


                        // Requests that ProcessResponRequests has settled are deleted from the
                        // cache and from disk, and are then left out of the reissue loop below.
                        if (CanRemoveUncompleteSync(olRequest.RequestID, olNetwork, (OLRequestCacheEntry)reqCacheEntries[i]))
                        {
                            RemovefromCache(olNetwork.NetworkID, olRequest.RequestID);
                            olRequest.RemoveComplete(olNetwork);
                            requests.RemoveAt(i);
                            reqCacheEntries.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }

                    for (int i = 0; i < requests.Count; ++i)
                    {
                        if (personalMode
                            || syncInfo.UnpermittedOperations.ExistsForFiles()
                            || CountOfNotifications > 0)
                        {
                            break;
                        }

                        //creating recipienttransfers
                        try
                        {
                            OLRequest oldRequest = (OLRequest)requests[i];
                            // The new request copies the old one's record, folders, flags,
                            // attachment flag and history, and gets a fresh date string and the
                            // network ID, so that it goes out under this peer's authorship.
                            OLRequest newRequest = new OLRequest(
                                OLRequest.SNRequestType.SNRequest,
                                BELVITOR.DateIO.GetDateAsString1(),
                                oldRequest.Version,
                                olNetwork.NetworkID,
                                oldRequest.RecordID,
                                oldRequest.PreferredFolderID,
                                oldRequest.TargetFolderID,
                                oldRequest.RemoveFlag,
                                oldRequest.RemoveCompleteFlag,
                                oldRequest.AddOnlyFlag,
                                oldRequest.ItemAttached,
                                oldRequest.History);

                            newRequest.SendSyncRequest(olNetwork.FileSharingPath + Path.DirectorySeparatorChar + SyncInfo.GetRequestFilenamebyID(newRequest.RequestID));

                            // Follow-up steps run only if the file was written. Otherwise the old
                            // request stays in place and can be retried on a later run.
                            if (newRequest.RequestSent)
                            {
                                localfileCache.Add(newRequest.XMLFilePath);
                                if (oldRequest.ItemAttached)
                                {
                                    newRequest.MSGFilePath = olNetwork.FileSharingPath + Path.DirectorySeparatorChar + Path.ChangeExtension(SyncInfo.GetRequestFilenamebyID(newRequest.RequestID), ".msg");
                                    // The attachment is copied next to the new XML with a .msg
                                    // extension, overwriting any file of that name.
                                    File.Copy(oldRequest.MSGFilePath, newRequest.MSGFilePath, true);
                                    localfileCache.Add(newRequest.MSGFilePath);
                                }
                                OLRequestCacheEntry cacheEntry = (OLRequestCacheEntry)reqCacheEntries[i];
                                if (cacheEntry.IsConflict)
                                {
                                    // If the old entry was a conflict, the matching conflict is
                                    // repointed to the new request ID, and the final
                                    // CheckConflicts is marked as needed.
                                    OLConflictElement oLConflictElement = olConflictManagement.SearchConflict(olNetwork.NetworkID, oldRequest.RecordID);
                                    if (oLConflictElement != null)
                                    {
                                        oLConflictElement.OwnRequest = newRequest.RequestID;
                                        conflictExists = true;
                                    }
                                }                            
                                // The old request is removed only after its replacement is on
                                // disk.
                                oldRequest.RemoveComplete(olNetwork);
                                // The table is changed only after enumeration has finished,
                                // because a Hashtable enumerator fails once its table is modified.
                                // Add throws on a duplicate request ID, and that error is caught
                                // below.
                                hashtable.Add(newRequest.RequestID, new OLRequestCacheEntry(cacheEntry.RID,
                                    cacheEntry.IsConflict, true, false,
                                    string.Empty, DateTime.Now.ToString(BELVITOR.DateIO.defaultDateTimeFormat)));
                            }
                        }
                        catch (Exception ex)
                        {
                            syncInfo.InfoLog.Write(Descriptions.ExceptionInTidyUp + ex.ToString(), true);
                        }
                    }

                    syncInfo.Dl.Delete();

                    //Cleanup the requests of the request folder
                    CheckOLResultsEntriesforUpdate(olNetwork, DateTime.Now.ToString(BELVITOR.DateIO.defaultDateTimeFormat));

                    syncInfo.Dl.Delete();

                    //Cleanup of old files - Files will removed if the last modified date, is over the limit IniData.AgeFilestoCleanup
                    string[] filePaths = Directory.GetFiles(olNetwork.FileSharingPath, SyncInfo.GetAnyRequestSearchPattern());

                    foreach (string filePath in filePaths)
                    {
                        try
                        {
                            FileInfo fileInfo = new FileInfo(filePath);

                            // Age is measured from the last write time in UTC. With
                            // AgeFilesToCleanup = 7, a file written 7.5 days ago gives 7.5 >= 7
                            // and is queued for removal.
                            if ((DateTime.UtcNow - fileInfo.LastWriteTimeUtc).TotalDays >= syncInfo.IniData.AgeFilesToCleanup)
                                syncInfo.Dl.PathsToRemove.Add(filePath, olNetwork.NetworkID);
                        }
                        catch (Exception ex)
                        {
                            syncInfo.InfoLog.Write(Descriptions.DeleteOldFilesException + ex.ToString(), true);
                        }
                    }

                    syncInfo.Dl.Delete();
                    // Passes to ShareFiles only the files written in this network's pass, since
                    // the collection is cleared at the start of each network.
                    ShareFiles(olNetwork, localfileCache);
                }
                catch (Exception ex)
                {
                    syncInfo.InfoLog.Write(Descriptions.ExceptionInTidyUp + ex.ToString(), true);
                    // After an exception the closing trace for this network is skipped, so it
                    // appears only for networks that finished their pass.
                    continue;
                }

                logIO.WriteTrace(Descriptions.CheckForReferenzes1 + olNetwork.NetworkName + Descriptions.CheckForReferenzesEnd, false);
            }

            //Request the last natural conflicts
            if (conflictExists)
            {
                logIO.WriteTrace(Descriptions.CheckConflictsInTidyup, false);
                // Runs once after all networks, with every network's tables, if any conflict was
                // repointed.
                olConflictManagement.CheckConflicts(ownResponses);
            }
        }
        #endregion clean up methods

        /// <summary>
        /// Opens the mini monitor or closes it if it is already open
        /// </summary>
        public void RequestMiniMonitor()
        {
            // Works as a toggle: it creates a new form when none exists or the last one was
            // disposed, and otherwise closes the open one.
            if (miniMonitorForm == null || miniMonitorForm.IsDisposed)
            {
                miniMonitorForm = new MiniMonitor(this);
                miniMonitorForm.WindowState = FormWindowState.Normal;
                miniMonitorForm.Location = new Point(20, 20);
                miniMonitorForm.Visible = true;
                miniMonitorForm.Show();
                return;
            }

            // Closing a form shown with Show disposes it, so the next call builds a new one.
            miniMonitorForm.Close();
        }

        public void ShowTimerDebug()
        {
            // Unlike the mini monitor, this reuses the single TimerDebug instance created with the
            // engine.
            timer.WindowState = FormWindowState.Normal;
            timer.Location = new Point(20, 20);
            timer.Visible = true;
            timer.Show();
        }

        public void CloseOLConflictMessage()
        {
            // The close request is queued in the GUI cache instead of acting on a window directly,
            // so the UI side carries it out.
            syncInfo.GUICache.AddUserNotificationToGUICache(
                new UserNotification(UserNotification.ActionType.CloseOLConflictMessage,
                                     UserNotification.NotificationButtons.None,
                                     string.Empty,
                                     string.Empty));
        }

        public void OLConflictMessageClosed()
        {
            // The current message is marked closed first, so that the check that follows may show
            // the next pending conflict message.
            olConflictManagement.ConflictMessageClosed();
            olConflictManagement.CheckForConflictMessage();
        }

        public void SendRequest(OLNetwork olNetwork, OLRequest olRequest)
        {
            // A fresh collection means ShareFiles gets exactly this one request file.
            StringCollection requestFileCache = new StringCollection();
            SendRequest(olNetwork, olRequest, requestFileCache);
            ShareFiles(olNetwork, requestFileCache);
        }

        public void SendRequest(OLNetwork olNetwork, OLRequest olRequest, StringCollection fileCache)
        {
            string requestFilename = SyncInfo.GetRequestFilenamebyID(olRequest.RequestID);

            logIO.WriteTrace(Descriptions.SendRequest1
                             + olNetwork.FileSharingPath
                             + Path.DirectorySeparatorChar
                             + requestFilename
                             + Descriptions.SendRequest2, false);

            // The file name comes from the request ID and is placed in the network's sharing
            // folder.
            olRequest.SendSyncRequest(olNetwork.FileSharingPath + Path.DirectorySeparatorChar + requestFilename);
            logIO.WriteClone(olRequest.XMLFilePath, Descriptions.SentRequestClone);
            // This overload does not share the file itself; the caller collects the paths and
            // passes them to ShareFiles, which allows several requests to be shared at once.
            fileCache.Add(olRequest.XMLFilePath);
        }
    }
}
