/*
 * Reacts to files arriving on disk and turns them into synchronization work for SyncEngine. File
 * watchers on each network's sharing path set syncAllNetworks when a *.xml.gz file appears. A
 * separate watcher on the notification path counts new files for the mini monitor.
 * readNotifications collects *.req files into notificationCache, sorts them by time and hands them
 * to processNotifications. correctnessChecking decides whether a single notification should be
 * processed and may rewrite its type, folder, entry and record IDs on the way. deleteResponses
 * queues a request's response files for removal and deletes the matching received messages, and
 * CanRemoveUncompleteSync decides from the recorded responses whether enough peers have answered.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml;
using System.Threading;
using P2PProcessor;
using System.Collections.Generic;
using OLProcessor;
using System.Windows.Forms;
using BELDADEX;

namespace BELLEBEX
{
    public partial class SyncEngine
    {
        /// <summary>
        /// Counts the peers of net whose PeerID appears in the semicolon-separated
        /// RecievedResponses and accepts once at most one peer is missing. Example: four peers and
        /// responses "A;B;C" matching three of them gives cntr 3 &gt;= 4 - 1, so true. Counting is
        /// per peer, so a repeated ID in the string is counted only once.
        /// </summary>
        private bool CanRemoveUncompleteSync(string requestID, OLNetwork net, OLRequestCacheEntry entry)
        {
            bool ret = false;
            // With no recorded responses the answer is always false, whatever the peer count.
            if ((entry.RecievedResponses == null) || (entry.RecievedResponses == ""))
            {
                return ret;
            }
            else
            {
                string[] recievedID = entry.RecievedResponses.Split(';');
                int cntr = 0;
                foreach (SNNetworkPeer peer in net.Peers)
                {
                    bool find = false;
                    foreach (string id in recievedID)
                    {
                        if (peer.PeerID == id)
                        {
                            find = true;
                        }
                    }
                    if (find)
                    {
                        cntr++;
                    }
                }
                // The threshold is Peers.Count - 1, so a network with a single peer passes as soon
                // as any response string is present.
                if (cntr >= net.Peers.Count - 1)
                {
                    ret = true;
                }
            }
            return ret;
        }

        /// <summary>
        /// Does nothing unless the network is syncing and has a sharing path. Otherwise it queues
        /// every response file for requestID in the shared PathsToRemove collection, keyed by path
        /// with the network ID as value, and then deletes the matching messages from the P2P
        /// processor's received list.
        /// </summary>
        private void deleteResponses(OLNetwork network, string requestID)
        {
            if (network.Status != NetworkStatus.Syncing)
            {
                return;
            }
            else if (network.FileSharingPath == null)
            {
                return;
            }
            string path = network.FileSharingPath;
            // The search pattern comes from SyncInfo.GetResponseSearchPattern, so only this
            // request's response files are matched in the top directory of the sharing path.
            string[] files = Directory.GetFiles(path, SyncInfo.GetResponseSearchPattern(requestID));
            foreach (string file in files)
            {
                if ((file.Length > 0) && (File.Exists(file)))
                {
                    // Files already queued are skipped, so the same path is not added to
                    // PathsToRemove twice. Adding happens under a lock on the collection.
                    if (!SyncInfo.Instance.Dl.PathsToRemove.Contains(file))
                    {
                        lock (SyncInfo.Instance.Dl.PathsToRemove)
                        {
                            SyncInfo.Instance.Dl.PathsToRemove.Add(file, network.NetworkID);
                            SyncInfo.Instance.InfoLog.WriteTrace("DELETE RESPONSE: " + file, false);
                        }
                    }
                }
            }
            // The second pass works on received sync messages rather than files and matches them
            // by the network and request IDs read from the message.
            ArrayList msgs = SyncInfo.Instance.P2PProcessor.GetReceivedSyncMessages();
            foreach (SyncMessage msg in msgs)
            {
                XmlDocument doc = new XmlDocument();
                // LoadXml throws on text that is not well-formed XML, and nothing here catches it,
                // so such a message ends the method with an exception.
                doc.LoadXml(msg.Text);
                XmlNode res = doc.SelectSingleNode(SyncInfo.XPATH_Root);
                // Messages without the expected root node are left untouched.
                if (res != null)
                {
                    OLResponse response = new OLResponse();
                    // A message whose root matches but cannot be read as a response is logged and
                    // deleted, not kept for later.
                    if (!response.ReadResponseMessage(msg.ReceivedDate, msg.Text))
                    {
                        SyncInfo.Instance.InfoLog.Write("Undefined Response! " + msg.Text, true);
                        msg.Delete();
                        continue;
                    }
                    if ((response.NetworkID == network.NetworkID) && (response.RequestID == requestID))
                    {
                        SyncInfo.Instance.InfoLog.WriteTrace("DELETE MANAGED RESPONSE: " + msg.Text, false);
                        msg.Delete();
                    }
                }
            }
        }

        /// <summary>
        /// Reconciles the listener watchers with the current network sharing paths. It first
        /// disposes watchers whose path no network uses, then creates one watcher for each existing
        /// sharing directory that has none. It always sets syncAllNetworks, so every call also
        /// requests a full sync.
        /// </summary>
        public void InitRequestWatchers()
        {
            // This list is used twice: first for watchers to drop, then, after Clear, for newly
            // created watchers. Keeping them separate means listener is not changed while it is
            // being enumerated.
            ArrayList deletedWatchers = new ArrayList();

            syncAllNetworks = true;

            if (syncInfo.OLNetworks != null)
            {
                foreach (FileSystemWatcher oldWatcher in listener)
                {
                    bool exWatch = false;
                    // The network list is read under its SyncRoot. The outer loop over listener is
                    // not locked.
                    lock (syncInfo.OLNetworks.SyncRoot)
                    {
                        foreach (OLNetwork net in syncInfo.OLNetworks)
                        {
                            if (oldWatcher.Path == net.FileSharingPath)
                            {
                                exWatch = true;
                            }
                        }
                    }
                    if (!exWatch)
                    {
                        deletedWatchers.Add(oldWatcher);
                    }
                }

                if (deletedWatchers.Count > 0)
                {
                    // Each stale watcher stops raising events before it is removed and disposed.
                    foreach (FileSystemWatcher watcher in deletedWatchers)
                    {
                        (watcher as FileSystemWatcher).EnableRaisingEvents = false;
                        listener.Remove(watcher);
                        (watcher as FileSystemWatcher).Dispose();
                    }
                }

                deletedWatchers.Clear();

                lock (syncInfo.OLNetworks.SyncRoot)
                {
                    foreach (OLNetwork net in syncInfo.OLNetworks)
                    {
                        // A null path passes this test, but Directory.Exists returns false for
                        // null, so such a network gets no watcher.
                        if (net.FileSharingPath != string.Empty)
                        {
                            if (Directory.Exists(net.FileSharingPath))
                            {
                                // Watchers created in this pass are held in deletedWatchers and
                                // only added to listener after the loop, so the existence check
                                // looks only at watchers from earlier calls.
                                if (listener.Count == 0)
                                {
                                    deletedWatchers.Add(createOLWatcher(net.FileSharingPath));
                                }
                                else
                                {
                                    bool exWatch = false;
                                    foreach (FileSystemWatcher watcher in listener)
                                    {
                                        if (watcher.Path == net.FileSharingPath)
                                        {
                                            exWatch = true;
                                        }
                                    }
                                    if (!exWatch)
                                    {
                                        deletedWatchers.Add(createOLWatcher(net.FileSharingPath));
                                        logIO.WriteTrace("File Watcher - net path: " + net.FileSharingPath, false);
                                    }
                                }
                            }
                        }
                    }
                }

                if (deletedWatchers.Count > 0)
                {
                    listener.AddRange(deletedWatchers);
                }
            }

            logIO.WriteTrace("File Watchers: " + listener.Count.ToString(), false);
        }

        /// <summary>
        /// Watches a single directory for file-name changes of *.xml.gz files only. The Created
        /// handler only raises syncAllNetworks, and the Error handler rebuilds all watchers. Events
        /// are enabled last, after both handlers are attached.
        /// </summary>
        private FileSystemWatcher createOLWatcher(string path)
        {
            FileSystemWatcher olWatcher = new FileSystemWatcher();
            olWatcher.Path = path;
            olWatcher.NotifyFilter = NotifyFilters.FileName;
            olWatcher.Filter = "*.xml.gz";
            olWatcher.IncludeSubdirectories = false;
            olWatcher.Created += new FileSystemEventHandler(olWatcher_Created);
            olWatcher.Error += new ErrorEventHandler(olWatcher_Error);
            olWatcher.EnableRaisingEvents = true;
            return olWatcher;
        }

        /// <summary>
        /// Runs on a thread-pool thread. It only flags that a full sync is needed, and the actual
        /// work is left to whatever reads syncAllNetworks.
        /// </summary>
        private void olWatcher_Created(object sender, FileSystemEventArgs e)
        {
            syncAllNetworks = true;
        }

        /// <summary>
        /// On any watcher error every watcher is disabled, disposed and removed. Because listener
        /// is then empty, InitRequestWatchers recreates a watcher for every existing sharing
        /// directory and also sets syncAllNetworks.
        /// </summary>
        private void olWatcher_Error(object sender, ErrorEventArgs e)
        {
            logIO.Write("Watcher Error: " + e.ToString(), true);

            foreach (FileSystemWatcher watcher in listener)
            {
                watcher.EnableRaisingEvents = false;
                watcher.Dispose();
            }
            listener.Clear();
            InitRequestWatchers();

            logIO.Write("Watchers are re-initialized!", false);
        }

        /// <summary>
        /// Watches the notification path with no Filter set, so a created file of any name counts
        /// as a notification for the monitor counters. These counters are reset to the real *.req
        /// count each time readNotifications lists the directory.
        /// </summary>
        private void createRequestWatch()
        {
            FileSystemWatcher watch = new FileSystemWatcher();
            watch.Path = syncInfo.IniData.NotificationPath;
            watch.NotifyFilter = NotifyFilters.FileName;
            // FileSystemWatcher raises events on a thread-pool thread, so the counters are raised
            // atomically and the labels are written on the form's own thread.
            watch.Created += new FileSystemEventHandler((sender, e) =>
            {
                this.DateTimeNotifications = DateTime.Now;
                Interlocked.Increment(ref this.CountOfNotifications);
                Interlocked.Increment(ref LastCountOfNotifications);
                // The form reference is copied once so the null and handle checks and BeginInvoke
                // all use the same instance. BeginInvoke needs a created window handle.
                MiniMonitor monitor = miniMonitorForm;
                if (monitor != null && monitor.IsHandleCreated)
                {
                    monitor.BeginInvoke((MethodInvoker)delegate
                    {
                        monitor.lblAlle.Text = CountOfNotifications.ToString();
                        monitor.lblLast.Text = LastCountOfNotifications.ToString();
                    });
                }
            });
            watch.EnableRaisingEvents = true;
        }

        /// <summary>
        /// One pass of the notification cycle: cache the *.req files, process them in time order,
        /// then decide whether to restart the cycle with an integrity check. It does nothing after
        /// shutdown. Whatever happens inside, the finally block empties both caches and calls
        /// Dl.Delete.
        /// </summary>
        private void readNotifications()
        {
            if (shutDown)
            {
                return;
            }
            activity = "(S)";

            try
            {
                if (Directory.Exists(syncInfo.IniData.NotificationPath))
                {
                    // CountOfNotifications is overwritten with the real file count, replacing
                    // whatever the request watcher had incremented.
                    string[] files = Directory.GetFiles(syncInfo.IniData.NotificationPath, "*.req");
                    CountOfNotifications = files.Length;
                    foreach (string filePath in files)
                    {
                        OLNotification notif = new OLNotification(filePath);
                        notificationCache.Add(notif);
                        logIO.WriteClone(filePath, " (saved for sorting)");
                        // The break comes after the file is cached, so in these modes exactly one
                        // notification is collected per pass. In personalMode it is not processed
                        // either, because the block below is skipped and the finally clears the
                        // cache.
                        if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles())
                        {
                            break;
                        }
                        try
                        {
                            // Pauses between files for fileDelay * getCoeff() milliseconds. Any
                            // exception from Sleep, such as for a negative product, is ignored.
                            Thread.Sleep(fileDelay * getCoeff());
                        }
                        catch { }
                    }
                }
                if (!personalMode && !shutDown)
                {
                    if (notificationCache.Count > 0)
                    {
                        // Files are listed in directory order, so they are sorted with
                        // OLNotificationTimeComparer before processNotifications runs.
                        notificationCache.Sort(new OLNotificationTimeComparer());
                        logIO.WriteTrace("Notifications are sorted by time", false);
                        processNotifications();
                        logIO.WriteTrace("Notifications are processed", false);
                    }

                    try
                    {
                        // The directory is listed again after processing, so the count reflects
                        // notifications still waiting.
                        string[] files = Directory.GetFiles(syncInfo.IniData.NotificationPath, "*.req");
                        CountOfNotifications = files.Length;
                        // The restart runs when readNotificationsCount has reached
                        // delayCheckNotifications, or on a standby wakeup or while introRunning.
                        // Example: with a limit of 3, passes with counts 0, 1 and 2 only
                        // increment, and the pass at 3 runs CheckTTsIntegrity if no *.req files
                        // remain.
                        if ((readNotificationsCount >= delayCheckNotifications) || wakeupFromStandby || introRunning)
                        {
                            if (wakeupFromStandby)
                            {
                                logIO.WriteTrace("Event occured by Response watcher", false);
                            }
                            logIO.WriteTrace("Cycle restart", false);
                            if (files.Length == 0)
                            {
                                logIO.WriteTrace("Restart with check state...", false);
                                CheckTTsIntegrity();
                                logIO.WriteTrace("Restart with check state done", false);
                                readNotificationsCount = 0;
                            }
                            else
                            {
                                // When files remain, the counter is neither reset nor incremented,
                                // so the next pass tries the restart again.
                                logIO.WriteTrace("Restart is delayed", false);
                            }
                        }
                        else
                        {
                            readNotificationsCount++;
                        }
                    }
                    catch (Exception e)
                    {
                        logIO.Write("Reading Files for new Notifications: " + e.ToString(), true);
                    }
                }
            }
            catch (Exception e)
            {
                logIO.Write("Unexpected error during synchronization! " + e.ToString(), true);
                throw e;
            }
            finally
            {
                // fileCache and notificationCache live at most until the end of this call,
                // including when the exception above is rethrown.
                notificationCache.Clear();
                fileCache.Clear();
                SyncInfo.Instance.Dl.Delete();
            }
        }

        /// <summary>
        /// Returns true when the notification should be processed and false when it is rejected or
        /// already handled. On the way it may rewrite n's MessageType, EntryId, FolderId,
        /// TargetEntryId and RecordId, and set Processed, so callers see a corrected notification.
        /// The checks run in a fixed order: required fields, the Modify conflict path for peers
        /// without modify rights, the fileCache short-circuit, entry existence, record lookup, then
        /// folder-move reconciliation.
        /// </summary>
        private bool correctnessChecking(OLNotification n)
        {
            bool result = true;
            bool recID = false;
            bool entID = false;
            bool entriD = false;
            bool newEFB = false;
            // Delete and RecordDelete notifications are accepted before any field or network
            // check.
            if ((n.MessageType == OLNotificationMessageType.Delete) || (n.MessageType == OLNotificationMessageType.RecordDelete))
            {
                logIO.WriteTrace("Notification is not checked", false);
                return true;
            }

            logIO.WriteTrace("Checking " + n.MessageType + " Notification...", false);

            if (!syncInfo.OLNetworkExistsAndSyncing(n.NetworkId))
            {
                logIO.Write("Network is not existing or not syncing! ", true);
                return false;
            }

            if ((n.MessageType == OLNotificationMessageType.FolderCreate) ||
                (n.MessageType == OLNotificationMessageType.FolderModify) ||
                (n.MessageType == OLNotificationMessageType.FolderDelete))
            {
                if (n.FolderId == string.Empty)
                {
                    logIO.Write("Invalid Folder FolderID in Notification! - NOT PROCESSED", true);
                    return false;
                }
            }

            if ((n.MessageType == OLNotificationMessageType.FolderCreate) || (n.MessageType == OLNotificationMessageType.FolderModify))
            {
                if (n.FolderPath == string.Empty)
                {
                    logIO.Write("Invalid Item FolderPath in Notification! - NOT PROCESSED", true);
                    return false;
                }
            }

            if ((n.MessageType == OLNotificationMessageType.Modify) ||
                (n.MessageType == OLNotificationMessageType.Move) ||
                (n.MessageType == OLNotificationMessageType.Create) ||
                (n.MessageType == OLNotificationMessageType.RecordModify) ||
                (n.MessageType == OLNotificationMessageType.RecordUnlink) ||
                (n.MessageType == OLNotificationMessageType.Delete))
            {
                if (n.EntryId == string.Empty)
                {
                    logIO.Write("Invalid EntryID in Notification! - NOT PROCESSED", true);
                    return false;
                }
                if (n.FolderId == string.Empty)
                {
                    logIO.Write("Invalid FolderID in Notification! - NOT PROCESSED", true);
                    return false;
                }
            }

            if ((n.MessageType == OLNotificationMessageType.Move) && (n.TargetFolderId == string.Empty))
            {
                logIO.Write("Invalid TargetFolderID in Notification! - NOT PROCESSED", true);
                return false;
            }

            string copyFolderID, foundFolderID, origEntryId, tempAPPEntryId, oldAPPEntryId;
            // tempAPPEntryId is the ID used to look the item up in the store (the target entry
            // when given). origEntryId stays the ID used for record-table lookups.
            if ((n.TargetEntryId != null) && (n.TargetEntryId != string.Empty))
            {
                tempAPPEntryId = n.TargetEntryId;
            }
            else
            {
                tempAPPEntryId = n.EntryId;
            }

            origEntryId = n.EntryId;

            OLNetwork net = SyncInfo.Instance.GetOLNetworkByID(n.NetworkId);
            if (net == null)
            {
                logIO.WriteTrace("Nicht bekanntes Netzwerk!", true);
                return false;
            }

            // For Exchange networks a Create is treated as a Modify of the same entry, so it takes
            // the fingerprint and permission path below.
            if (net.IsExchange)
            {
                if (n.MessageType == OLNotificationMessageType.Create)
                {
                    n.MessageType = OLNotificationMessageType.Modify;
                    n.TargetEntryId = n.EntryId;
                    SyncInfo.Instance.InfoLog.WriteTrace("Modified MOVE to MODIFY in F029 for Exchange Item", false);
                }
            }

            bool canSet = true;

            if (n.MessageType == OLNotificationMessageType.Modify)
            {
                if (net == null)
                {
                    logIO.WriteTrace("Nicht bekanntes Netzwerk!", true);
                    return false;
                }

                string recordid = string.Empty;
                string folderID = n.FolderId;

                // First lookup goes through the record table. Any exception counts as not found
                // and falls back to GetRecordIDFromSN.
                try
                {
                    recordid = olProcessor.GetRecordIDByEntryID(origEntryId, n.FolderId, n.NetworkId);
                }
                catch
                {
                }

                if ((recordid == null) || (recordid == string.Empty))
                {
                    // GetRecordIDFromSN may change folderID through ref, and that folder is later used
                    // to remove the record and then becomes n.FolderId.
                    recordid = GetRecordIDFromSN(origEntryId, n.NetworkId, ref folderID);
                }

                if ((recordid != null) && (recordid != string.Empty))
                {
                    n.RecordId = recordid;
                }

                OLProcessor.OLVersionDBItem dbItem = null;
                if ((n.RecordId != null) && (n.RecordId != string.Empty))
                {
                    // For Exchange items, equal fingerprints of the current item and the stored
                    // version mean nothing changed. The fingerprint is stored again, the entry
                    // mapping is updated, and the notification is marked processed and rejected.
                    // Exceptions here are ignored, and checking continues with permissions.
                    if (net.IsExchange)
                    {
                        dbItem = new OLProcessor.OLVersionDBItem(SyncInfo.Instance.OLProcessor, n.NetworkId, n.RecordId);
                        if (dbItem.Loaded)
                        {
                            try
                            {
                                string fpValue1, eavs1, rules1, fpValue, eavs, rules;
                                if (
                                    SyncInfo.Instance.OLProcessor.GetFingerprint(n.NetworkId, tempAPPEntryId, out fpValue1, out eavs1, out rules1) &&
                                    SyncInfo.Instance.OLProcessor.OLVersionDBGetFingerprint(n.NetworkId, n.RecordId, out fpValue, out eavs, out rules)
                                )
                                {
                                    if (fpValue1 == fpValue)
                                    {
                                        SyncInfo.Instance.InfoLog.WriteTrace("EXCHANGE: NO CHANGE DETECTED!", false);
                                        SyncInfo.Instance.OLProcessor.OLVersionDBSetFingerprint(n.NetworkId, n.RecordId, fpValue1, eavs1, rules1);
                                        UpdateMovedEntry(n.NetworkId, n.FolderId, n.EntryId, n.TargetEntryId);
                                        n.Processed = true;
                                        return false;
                                    }
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    // With ModifyAllowed the change may be set. Without it, ModifyOwnAllowed only
                    // helps when the version record exists and was created by this peer. When no
                    // RecordId was found, canSet stays true.
                    if (!SyncInfo.Instance.OLPermissionsOf(net.ThisPeer.Role).ModifyAllowed)
                    {
                        canSet = false;
                        if (SyncInfo.Instance.OLPermissionsOf(net.ThisPeer.Role).ModifyOwnAllowed)
                        {
                            if (dbItem == null)
                            {
                                dbItem = new OLProcessor.OLVersionDBItem(SyncInfo.Instance.OLProcessor, n.NetworkId, n.RecordId);
                            }
                            if ((dbItem.Loaded) && (dbItem.CreatedBy == SyncInfo.Instance.ThisPeer.PeerID))
                            {
                                canSet = true;
                            }
                        }
                    }
                }

                // A peer that may not change this item has its local edit treated as a conflict
                // unless the fingerprints show no change.
                if (!canSet)
                {
                    // Here isPublic starts as true, so the item is rejected only if
                    // checkSharedCalendarOrTask sets it to false.
                    bool isPublic = true;
                    bool isCalendarOrTask = false;
                    checkSharedCalendarOrTask(n, ref isCalendarOrTask, ref isPublic);
                    if (!isPublic)
                    {
                        logIO.Write("Processing of non public Item is not permitted!", false);
                        return false;
                    }
                    if ((n.TargetEntryId != null) && (n.TargetEntryId != string.Empty) && (n.TargetEntryId != tempAPPEntryId))
                    {
                        tempAPPEntryId = n.TargetEntryId;
                    }
                    if (dbItem == null)
                    {
                        dbItem = new OLProcessor.OLVersionDBItem(SyncInfo.Instance.OLProcessor, n.NetworkId, n.RecordId);
                    }

                    string fpValue1, eavs1, rules1, fpValue, eavs, rules;
                    if (
                        dbItem.Loaded &&
                        SyncInfo.Instance.OLProcessor.GetFingerprint(n.NetworkId, tempAPPEntryId, out fpValue1, out eavs1, out rules1) &&
                        SyncInfo.Instance.OLProcessor.OLVersionDBGetFingerprint(n.NetworkId, n.RecordId, out fpValue, out eavs, out rules)
                    )
                    {
                        if (fpValue1 == fpValue)
                        {
                            SyncInfo.Instance.InfoLog.WriteTrace("EXCHANGE: NO CHANGE DETECTED!", false);
                            SyncInfo.Instance.OLProcessor.OLVersionDBSetFingerprint(n.NetworkId, n.RecordId, fpValue1, eavs1, rules1);
                            n.Processed = true;
                            return false;
                        }
                    }

                    // The stored version is marked out of date in CONFLICT_FOLDER. The local item
                    // and its record mapping are then removed, and failures of those removals are
                    // only logged.
                    SyncInfo.Instance.InfoLog.WriteTrace("CONFLICTED ITEM", false);
                    SyncInfo.Instance.InfoLog.WriteTrace("Moving out of the way..", false);
                    string modifiedAt = BELVITOR.DateIO.GetDateAsString1();
                    dbItem = this.MarkVersionOutOfDate(dbItem, n.NetworkId, n.RecordId, n.FolderId, modifiedAt, CONFLICT_FOLDER, 0);
                    try
                    {
                        SyncInfo.Instance.OLProcessor.RemoveItemByEntryID(tempAPPEntryId, n.FolderId);
                        SyncInfo.Instance.OLProcessor.RemoveRecordIDFromTable(recordid, folderID, net.NetworkID);
                    }
                    catch (Exception e)
                    {
                        SyncInfo.Instance.InfoLog.Write("EXCEPTION:" + e.ToString(), true);
                    }
                    // folderID may have been changed by GetRecordIDFromSN, so the notification
                    // continues with that folder.
                    n.FolderId = folderID;
                    return true;
                }
            }

            // Entry IDs in fileCache are handled through UpdateMovedEntry instead; record-level messages
            // still go through.
            if ((fileCache.Contains(n.EntryId)) || (fileCache.Contains(n.TargetEntryId)))
            {
                if ((n.MessageType != OLNotificationMessageType.RecordModify) && (n.MessageType != OLNotificationMessageType.RecordUnlink))
                {
                    SyncInfo.Instance.InfoLog.Write("OLFlagged Entry IDs CONTAINS ID", false);
                    UpdateMovedEntry(n.NetworkId, n.FolderId, n.EntryId, n.TargetEntryId);
                    return false;
                }
            }

            // copyFolderID keeps the folder as received, so later steps can tell whether the item
            // was found in a different folder.
            copyFolderID = n.FolderId;
            if ((n.MessageType == OLNotificationMessageType.Modify) ||
                (n.MessageType == OLNotificationMessageType.Move) ||
                (n.MessageType == OLNotificationMessageType.Create))
            {
                string checkFolderID;
                // Modify and Create are checked in their own folder and Move in its target folder.
                // entriD records whether the entry exists anywhere, for the Create postponement at
                // the end.
                if ((n.MessageType == OLNotificationMessageType.Modify) || (n.MessageType == OLNotificationMessageType.Create))
                {
                    checkFolderID = n.FolderId;
                }
                else
                {
                    checkFolderID = n.TargetFolderId;
                }

                logIO.WriteTrace("Checking ExistsOLEntry(" + n.NetworkId + ", " + tempAPPEntryId + ", " + checkFolderID + ")...", false);
                entID = olProcessor.ExistsOLEntry(n.NetworkId, tempAPPEntryId, checkFolderID, out foundFolderID);

                if (entID)
                {
                    logIO.WriteTrace("...true!", false);
                    entriD = true;
                }
                else
                {
                    logIO.Write("...false!", false);
                }
            }

            if ((n.MessageType == OLNotificationMessageType.Modify) ||
                (n.MessageType == OLNotificationMessageType.RecordUnlink) ||
                (n.MessageType == OLNotificationMessageType.RecordModify) ||
                (n.MessageType == OLNotificationMessageType.Move))
            {
                logIO.WriteTrace("Checking RecordID for ID: " + origEntryId + " in folder: " + n.FolderId + ", network: " + n.NetworkId + "...", false);
                try
                {
                    // The record is looked up by the original entry ID in the notification's
                    // folder. An exception counts as no record.
                    n.RecordId = olProcessor.GetRecordIDByEntryID(origEntryId, n.FolderId, n.NetworkId);
                }
                catch
                {
                    n.RecordId = null;
                }

                if ((n.RecordId == null) || (n.RecordId == string.Empty))
                {
                    logIO.Write("...false!", false);
                    recID = false;
                }
                else
                {
                    logIO.WriteTrace("...true!", false);
                    recID = true;
                }

            }

            // When the entry is not in the expected folder, the lookup is repeated with
            // string.Empty as the folder. A hit replaces n.FolderId with the folder where it was
            // found, and a miss rejects the notification.
            if (!entID)
            {
                if ((n.MessageType == OLNotificationMessageType.Modify) ||
                    (n.MessageType == OLNotificationMessageType.Move) ||
                    (n.MessageType == OLNotificationMessageType.Create))
                {
                    // Unlike the conflict path, isPublic starts as false here, so
                    // checkSharedCalendarOrTask must set it for the item to be processed.
                    bool isPublic = false;
                    bool isCalendarOrTask = false;
                    checkSharedCalendarOrTask(n, ref isCalendarOrTask, ref isPublic);
                    if (!isPublic)
                    {
                        logIO.Write("Processing of non public Item is not permitted!", false);
                        return false;
                    }
                    if ((n.TargetEntryId != null) && (n.TargetEntryId != string.Empty) && (n.TargetEntryId != tempAPPEntryId))
                    {
                        tempAPPEntryId = n.TargetEntryId;
                    }
                    entriD = olProcessor.ExistsOLEntry(n.NetworkId, tempAPPEntryId, string.Empty, out foundFolderID);
                    if (entriD)
                    {
                        n.FolderId = foundFolderID;
                        logIO.WriteTrace("...true!  " + foundFolderID, false);
                    }
                    else
                    {
                        logIO.Write("...false!", false);
                        return false;
                    }

                    // A Create found this way is accepted without any record checks.
                    if (n.MessageType == OLNotificationMessageType.Create)
                    {
                        return true;
                    }
                }
            }

            // With a known record, a folder that differs from copyFolderID means the item moved.
            // UpdateMovedRecord then moves the record from the old folder to the new one before
            // accepting.
            if (recID == true)
            {
                if ((n.MessageType == OLNotificationMessageType.Modify) ||
                    (n.MessageType == OLNotificationMessageType.Move) ||
                    (n.MessageType == OLNotificationMessageType.RecordModify) ||
                    (n.MessageType == OLNotificationMessageType.RecordUnlink))
                {
                    if (copyFolderID != n.FolderId)
                    {
                        logIO.WriteTrace("Invalidate folders with date " + n.NetworkId + ", id: " + n.RecordId + ", old: " + copyFolderID + ", new: " + n.FolderId + ", entID:" + origEntryId, false);
                        UpdateMovedRecord(n.NetworkId, n.RecordId, copyFolderID, n.FolderId, origEntryId);
                    }
                    return true;
                }
            }

            // Without a record in the original folder, a record found in the new folder means the
            // change is already known there. It is accepted without calling UpdateMovedRecord.
            if (!recID)
            {
                if ((n.MessageType == OLNotificationMessageType.Modify) ||
                    (n.MessageType == OLNotificationMessageType.Move))
                {
                    newEFB = false;
                    if (copyFolderID != n.FolderId)
                    {
                        logIO.WriteTrace("Checking RecordID for ID: " + origEntryId + " in folder: " + n.FolderId + ", network: " + n.NetworkId + "...", false);
                        try
                        {
                            n.RecordId = olProcessor.GetRecordIDByEntryID(origEntryId, n.FolderId, n.NetworkId);
                        }
                        catch
                        {
                            n.RecordId = null;
                        }
                        newEFB = (n.RecordId != null) && (n.RecordId != string.Empty);
                    }
                    if (newEFB == true)
                    {
                        logIO.Write("Dont process message already exists in new Folder! Folder with Date:" + n.FolderId, false);
                        return true;
                    }
                }
            }

            // Last fallback: GetRecordIDFromSN both finds the record and fills oldAPPEntryId, and
            // a hit is handled as a move from that value to n.FolderId.
            if (!newEFB)
            {
                if ((n.MessageType == OLNotificationMessageType.Modify) ||
                    (n.MessageType == OLNotificationMessageType.RecordUnlink) ||
                    (n.MessageType == OLNotificationMessageType.RecordModify) ||
                    (n.MessageType == OLNotificationMessageType.Move))
                {
                    oldAPPEntryId = string.Empty;
                    // GetRecordIDFromSN fills oldAPPEntryId through ref, and that value is then passed
                    // as the old folder to UpdateMovedRecord.
                    n.RecordId = GetRecordIDFromSN(origEntryId, n.NetworkId, ref oldAPPEntryId);
                    newEFB = (n.RecordId != null) && (n.RecordId != string.Empty);
                    logIO.WriteTrace((newEFB == true) ? "...true!" : "...false+", false);
                    if (newEFB == true)
                    {
                        logIO.WriteTrace("Invalidate folders with date and setting to delete. " + n.NetworkId + ", id: " + n.RecordId + ", old: " + oldAPPEntryId + ", new: " + n.FolderId + ", entID:" + origEntryId, false);
                        UpdateMovedRecord(n.NetworkId, n.RecordId, oldAPPEntryId, n.FolderId, origEntryId);
                        return true;
                    }
                    // An entry that exists but has no record anywhere is turned into a Create for
                    // the store entry ID, placed in the target folder when one differs, and
                    // accepted.
                    if (entriD == true)
                    {
                        if ((n.MessageType == OLNotificationMessageType.Modify) ||
                        (n.MessageType == OLNotificationMessageType.Move))
                        {
                            logIO.Write("New STATE CREATE POSTPONE", false);
                            n.MessageType = OLNotificationMessageType.Create;
                            n.EntryId = tempAPPEntryId;
                            if ((n.TargetFolderId != null) && (n.TargetFolderId != string.Empty) && (n.TargetFolderId != n.FolderId))
                            {
                                n.FolderId = n.TargetFolderId;
                            }
                            return true;
                        }
                    }
                    // Modify, Move and record messages that reach this point have neither a record
                    // nor a usable entry, so they are rejected.
                    logIO.Write("OLProcessor CANNOT firnd folder for EntryID!", true);
                    return false;
                }
            }
            
            // result is never set to false, so reaching this line means acceptance. Folder
            // messages and a Create found in its own folder end here.
            return result;
        }
    }
}
