using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using BELVITOR;

namespace BELLEBEX
{
    public partial class SyncEngine
    {
        /// <summary>
        /// IDs of the networks whose request cache changed since it was last saved.
        /// </summary>
        Hashtable changedRequestCaches = new Hashtable();

        /// <summary>
        /// Works off the P2P events the engine's callbacks queued in P2PState since the last pass.
        /// Nothing is done while the sync barrier is set.
        /// </summary>
        private void ProcessPendingEvents()
        {
            if (snMutexOn || syncInfo.P2PState == null)
            {
                return;
            }
            try
            {
                syncInfo.WorkP2PEvents();
            }
            catch (Exception ex)
            {
                logIO.Write("ERROR ProcessPendingEvents: " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// Works off the sorted notifications of notificationCache. Each one is checked by
        /// correctnessChecking, handed to the handler of its type and its file is deleted. The
        /// request and item files the handlers write are shared per network, every 50 files and at
        /// the end.
        /// </summary>
        private void processNotifications()
        {
            Hashtable results = new Hashtable();
            lock (syncInfo.OLNetworks.SyncRoot)
            {
                foreach (OLNetwork olNetwork in syncInfo.OLNetworks)
                {
                    if (!results.ContainsKey(olNetwork.NetworkID))
                    {
                        results.Add(olNetwork.NetworkID, new StringCollection());
                    }
                }
            }

            OLNotification notification = null;
            try
            {
                foreach (OLNotification current in notificationCache)
                {
                    notification = current;
                    activity = "(N) " + notification.MessageType + " " + notification.NetworkId;
                    StringCollection files = (StringCollection)results[notification.NetworkId];
                    bool processed = false;

                    // correctnessChecking logs why a notification is skipped, and skips the
                    // engine's own changes (fileCache) and unchanged items.
                    if (files != null && correctnessChecking(notification) && !notification.Processed)
                    {
                        switch (notification.MessageType)
                        {
                            case OLNotificationMessageType.Create:
                                // A new item gets its record ID here; the handler sends it.
                                if (notification.RecordId == null || notification.RecordId == string.Empty)
                                {
                                    notification.RecordId = SyncInfo.GetRandomRecordID(48);
                                    logIO.WriteTrace("New record " + notification.RecordId + " for entry " + notification.EntryId, false);
                                    if (!olProcessor.AddRecordIDToTable(notification.EntryId, notification.RecordId, notification.FolderId, notification.NetworkId, false))
                                    {
                                        logIO.Write("Record ID of entry " + notification.EntryId + " could not be stored", true);
                                        break;
                                    }
                                }
                                processed = OLAdded_Handler(notification, files);
                                break;

                            case OLNotificationMessageType.Modify:
                            case OLNotificationMessageType.RecordModify:
                                // A changed item is sent as a new version of its record.
                                processed = OLAdded_Handler(notification, files);
                                break;

                            case OLNotificationMessageType.Move:
                                processed = ProcessMoveNotification(notification, files);
                                break;

                            case OLNotificationMessageType.RecordUnlink:
                                // The item left the network's folders: the peers remove their copy.
                                processed = OLChanged_Handler(notification, files);
                                break;

                            case OLNotificationMessageType.Delete:
                            case OLNotificationMessageType.RecordDelete:
                                // An item without a record was never synchronized: nothing to send.
                                if (notification.RecordId == null || notification.RecordId == string.Empty)
                                {
                                    logIO.WriteTrace("Deleted entry " + notification.EntryId + " has no record", false);
                                    processed = true;
                                }
                                else
                                {
                                    processed = OLDeleted_Handler(notification, files);
                                }
                                break;

                            case OLNotificationMessageType.FolderCreate:
                            case OLNotificationMessageType.FolderModify:
                                // The folder's path is updated in the network's private file.
                                logIO.WriteTrace("sending folder change... " + notification.FolderId + " .. " + notification.FolderPath, false);
                                OLNetwork folderNetwork = syncInfo.GetOLNetworkByID(notification.NetworkId);
                                processed = folderNetwork != null && folderNetwork.OLFolderMoved(notification.FolderId, notification.FolderPath);
                                break;

                            default:
                                logIO.Write("Notification type not synchronized: " + notification.MessageType, false);
                                processed = true;
                                break;
                        }

                        if (!processed)
                        {
                            logIO.Write("could not sync notification for file: " + notification.FilePath, true);
                            logIO.Write("   notification text: " + notification.Text, true);
                            logIO.WriteClone(notification.FilePath, constants.FILEPREFIX_OUTLOOKUNSYNCABLE, true);
                        }
                    }

                    if (!FileIO.DeleteFileComplete(notification.FilePath))
                    {
                        logIO.Write("error: deleting notification file " + notification.FilePath, true);
                    }

                    if (files != null && files.Count > 50)
                    {
                        ShareFiles(syncInfo.GetOLNetworkByID(notification.NetworkId), files);
                        files.Clear();
                    }

                    if (syncInfo.UnpermittedOperations.ExistsForOutlook())
                    {
                        syncInfo.InformGUIAboutUnpermittedOLActions();
                    }

                    if (personalMode || shutDown || syncInfo.UnpermittedOperations.ExistsForFiles())
                    {
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                // The notification that failed is removed, so it is not read again.
                if (notification != null)
                {
                    logIO.Write("exception when processing notification file " + notification.FilePath + " - " + e.ToString(), true);
                    if (File.Exists(notification.FilePath) && !FileIO.DeleteFileComplete(notification.FilePath))
                    {
                        logIO.Write("error: deleting notification file " + notification.FilePath, true);
                    }
                }
                throw;
            }
            finally
            {
                foreach (DictionaryEntry entry in results)
                {
                    ShareFiles(syncInfo.GetOLNetworkByID((string)entry.Key), (StringCollection)entry.Value);
                }
            }
        }

        /// <summary>
        /// Tells from the item class whether the notification is about an appointment, meeting or
        /// task. Such an item counts as public only while its folder is a folder of its network;
        /// for other items isPublic stays as the caller set it.
        /// </summary>
        private void checkSharedCalendarOrTask(OLNotification n, ref bool isCalendarOrTask, ref bool isPublic)
        {
            string itemClass = n.EntryType == null ? string.Empty : n.EntryType;
            isCalendarOrTask = itemClass.StartsWith("IPM.Appointment")
                || itemClass.StartsWith("IPM.Schedule.Meeting")
                || itemClass.StartsWith("IPM.Task");
            if (isCalendarOrTask)
            {
                OLNetwork network = syncInfo.GetOLNetworkByID(n.NetworkId);
                isPublic = network != null && network.GetFolderById(n.FolderId) != null;
            }
        }

        /// <summary>
        /// Multiplier of the pause between two notification files: the current load level.
        /// </summary>
        private int getCoeff()
        {
            return loadLevel > 0 ? loadLevel : 1;
        }

        /// <summary>
        /// Multiplier of the pause between two request files: the number of peers of all Outlook
        /// networks, at least 1.
        /// </summary>
        private int GetUsedPeersCount()
        {
            int count = 0;
            if (syncInfo.OLNetworks != null)
            {
                lock (syncInfo.OLNetworks.SyncRoot)
                {
                    foreach (OLNetwork olNetwork in syncInfo.OLNetworks)
                    {
                        if (olNetwork.Peers != null)
                        {
                            count += olNetwork.Peers.Count;
                        }
                    }
                }
            }
            return count > 0 ? count : 1;
        }

        /// <summary>
        /// The request cache of the network (request ID -> OLRequestCacheEntry).
        /// </summary>
        public Hashtable GetHashtableOfResponses(OLNetwork network)
        {
            return GetOLResultsbyNetID(network.NetworkID);
        }

        /// <summary>
        /// Called after every change of the network's request cache: drops the entries whose
        /// request file is gone from the network's share folder (nothing is dropped while that
        /// folder cannot be reached) and marks the cache for saving by FinishSynchronization.
        /// </summary>
        private void RemoveOldOlRequestCacheEntries(string networkID)
        {
            Hashtable requestCache = GetOLResultsbyNetID(networkID);
            OLNetwork olNetwork = syncInfo.GetOLNetworkByID(networkID);
            if (olNetwork != null && olNetwork.FileSharingPath != null && olNetwork.FileSharingPath != string.Empty
                && Directory.Exists(olNetwork.FileSharingPath))
            {
                ArrayList oldEntries = new ArrayList();
                foreach (DictionaryEntry entry in requestCache)
                {
                    if (!File.Exists(olNetwork.FileSharingPath + Path.DirectorySeparatorChar + SyncInfo.GetRequestFilenamebyID(entry.Key.ToString())))
                    {
                        oldEntries.Add(entry.Key);
                    }
                }
                foreach (object key in oldEntries)
                {
                    requestCache.Remove(key);
                    logIO.WriteTrace("Request [" + key.ToString() + "] removed from OLResults - file was not found", false);
                }
            }
            lock (changedRequestCaches)
            {
                changedRequestCaches[networkID] = true;
            }
        }

        /// <summary>
        /// Drops the request cache of a removed network, in memory and on disk.
        /// </summary>
        private void RemoveOlRequestCacheOfNetwork(string networkID)
        {
            if (ownResponses != null)
            {
                ownResponses.Remove(networkID);
            }
            resultsFilePaths.Remove(networkID);
            lock (changedRequestCaches)
            {
                changedRequestCaches.Remove(networkID);
            }

            string resultsFile = syncInfo.IniData.ConfigPath + Path.DirectorySeparatorChar + "SyncResults" + networkID;
            foreach (string filePath in new string[] { resultsFile + ".bin", resultsFile + ".sr" })
            {
                if (File.Exists(filePath) && !FileIO.DeleteFileComplete(filePath))
                {
                    logIO.Write("Cannot remove " + filePath, true);
                }
            }
        }

        /// <summary>
        /// Last step of a sync cycle: the request caches changed during it are saved.
        /// </summary>
        private void FinishSynchronization()
        {
            ArrayList networkIDs;
            lock (changedRequestCaches)
            {
                networkIDs = new ArrayList(changedRequestCaches.Keys);
                changedRequestCaches.Clear();
            }
            foreach (string networkID in networkIDs)
            {
                if (ownResponses != null && ownResponses.ContainsKey(networkID))
                {
                    SaveResults(networkID);
                }
            }
        }

        /// <summary>
        /// Removes the response files whose request file is gone from a network's share folder,
        /// once they are older than DelayRemoveResponses minutes.
        /// </summary>
        public void CleanOrphanedResponses()
        {
            if (syncInfo.OLNetworks == null)
            {
                return;
            }
            lock (syncInfo.OLNetworks.SyncRoot)
            {
                foreach (OLNetwork olNetwork in syncInfo.OLNetworks)
                {
                    if (personalMode || syncInfo.UnpermittedOperations.ExistsForFiles() || CountOfNotifications > 0)
                    {
                        break;
                    }
                    if (olNetwork.FileSharingPath == null || olNetwork.FileSharingPath == string.Empty || !Directory.Exists(olNetwork.FileSharingPath))
                    {
                        continue;
                    }

                    foreach (string responseFile in Directory.GetFiles(olNetwork.FileSharingPath, SyncInfo.GetResponseSearchPattern()))
                    {
                        try
                        {
                            string requestFile = olNetwork.FileSharingPath + Path.DirectorySeparatorChar + SyncInfo.GetRequestFilenamebyID(SyncInfo.GetResponseIDbyFilename(responseFile));
                            if (File.Exists(requestFile) || (DateTime.Now - File.GetLastWriteTime(responseFile)).TotalMinutes < delayRemoveResponses)
                            {
                                continue;
                            }
                            lock (syncInfo.Dl.PathsToRemove)
                            {
                                if (!syncInfo.Dl.PathsToRemove.Contains(responseFile))
                                {
                                    syncInfo.Dl.PathsToRemove.Add(responseFile, olNetwork.NetworkID);
                                    logIO.WriteTrace("DELETE ORPHANED RESPONSE: " + responseFile, false);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            logIO.Write("ERROR CleanOrphanedResponses: " + responseFile + " " + ex.ToString(), true);
                        }
                    }
                }
            }
            syncInfo.Dl.Delete();
        }

        /// <summary>
        /// Checks the translation table of every folder of the network. A missing table is
        /// created when createMissingTables is set (after an import); a table still missing makes
        /// the check fail and is named in errorText. A network without any table here has not been
        /// imported yet and is not checked.
        /// </summary>
        public bool CheckTTsIntegrity(OLNetwork network, bool createMissingTables, ref string errorText)
        {
            bool valid = true;
            if (network == null || network.PrivateFolders == null
                || (!createMissingTables && !olProcessor.TranslationTableExists(network.NetworkID)))
            {
                return valid;
            }

            foreach (OLFolder folder in network.PrivateFolders)
            {
                if (olProcessor.TTStructureCheck(network.NetworkID, folder.FolderID))
                {
                    continue;
                }
                if (createMissingTables)
                {
                    logIO.WriteTrace("Creating translation table " + network.NetworkID + "_" + folder.FolderID, false);
                    olProcessor.CreateFolderTable(network.NetworkID, folder.FolderID);
                    if (olProcessor.TTStructureCheck(network.NetworkID, folder.FolderID))
                    {
                        continue;
                    }
                }
                valid = false;
                logIO.Write("ERROR: translation table of folder " + folder.FolderName + " (" + folder.FolderID + ") in network " + network.NetworkName + " is not valid", true);
                errorText += network.NetworkName + ": " + folder.FolderName + Environment.NewLine;
            }
            return valid;
        }
    }
}
