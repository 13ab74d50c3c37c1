using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Windows.Forms;
using System.Xml;

using P2PProcessor;
using OLProcessor;
using BELDADEX;
using BELVITOR;

namespace BELLEBEX {
public partial class SyncEngine {
    #region interface
    #region request processing
    /// <summary>
    /// Handles one incoming request: it locates the record's current item, then removes, moves or
    /// imports it, sends a response and caches the request. Any exception is logged, still answered
    /// and cached when allowed, and then rethrown to the caller.
    /// </summary>
    public void ProcessSNRequest(OLRequest olRequest, OLNetwork curNetwork, string strSyncRunTimestamp, bool isOwnRequest, StringCollection fileCache) {
        bool bItemExisting = false;
        string previousOLEntryID = string.Empty;
        string preferredFolderOLEntryID = olRequest.PreferredFolderID;
        string folderOLItemExists = string.Empty;
        bool sendHere = false;
        bool sendResponse = true;
        bool responseSent = false;
        bool importFailed = false;
        this.activity = LogIO.SNPrefix + olRequest.RequestID + LogIO.SNSeperatorInternal + LogIO.SNPrefixInner + olRequest.NetworkID;

        SyncInfo.Instance.InfoLog.WriteTrace(LogIO.SNPrefix + olRequest.RequestID + LogIO.SNSeperatorInternal + LogIO.SNPrefixInner + olRequest.NetworkID
            + LogIO.SNSeperatorInternal + LogIO.SNPrefix + olRequest.RecordID, false);

        // Any exported.msg left in the temp path by an earlier run is deleted before this request
        // is processed.
        if (File.Exists(this.syncInfo.IniData.TempPath + "\\exported.msg")) {
            FileIO.DeleteFileComplete(this.syncInfo.IniData.TempPath + Path.DirectorySeparatorChar + "exported.msg");
        }

        try {

            #region getting the folder where the folder is expected to get stored
            // Add-only requests pass false as the fourth argument and all other requests pass
            // true. preferredFolderOLEntryID starts out as the request's preferred folder and can
            // be replaced with the folder stored for the record.
            if (olRequest.AddOnlyFlag) {
                previousOLEntryID = GetEntryIDFromSN(olRequest.RecordID, olRequest.PreferredFolderID, curNetwork, false, ref preferredFolderOLEntryID);
            } else {
                //find item and its current folder
                previousOLEntryID = GetEntryIDFromSN(olRequest.RecordID, olRequest.PreferredFolderID, curNetwork, true, ref preferredFolderOLEntryID);
            }

            if (previousOLEntryID != null && previousOLEntryID.Length > 0)
            {
                logIO.WriteTrace("onelookID of the folder " + olRequest.NetworkID + " " + previousOLEntryID + " folder path from RecordIDDB " + preferredFolderOLEntryID, false);
                bool itemFound = olProcessor.ExistsOLEntry(olRequest.NetworkID, previousOLEntryID, preferredFolderOLEntryID, out folderOLItemExists);

                if (!itemFound)
                {
                    SyncInfo.Instance.InfoLog.WriteTrace("item " + previousOLEntryID + " in preferred folder " + preferredFolderOLEntryID + " can't be found. Looking for it in default location (root folder), to rescue it.", false);
                    logIO.WriteTrace("onelookID of the folder " + olRequest.NetworkID + " " + previousOLEntryID + " root folder which should be searched for the folder itself", false);
                    // The second search uses an empty folder ID, which covers the root folder. If
                    // it succeeds, folderOLItemExists holds the folder where the item was really
                    // found, not the preferred one.
                    itemFound = olProcessor.ExistsOLEntry(olRequest.NetworkID, previousOLEntryID, string.Empty, out folderOLItemExists);
                }
                else
                {
                    // The first search succeeded, so the item is in the folder the record database
                    // expects.
                    folderOLItemExists = preferredFolderOLEntryID;
                }
                // Even a successful lookup counts as not found when no containing folder came
                // back. That way every later step that uses folderOLItemExists always has a folder
                // to work with.
                if (folderOLItemExists == null || folderOLItemExists == string.Empty)
                {
                    itemFound = false;
                }
                bItemExisting = itemFound;
                // if no folder found
                if (!bItemExisting) {
                    // The stale record and version entries are dropped here, so a later add
                    // request for the same record is handled as a new item.
                    SyncInfo.Instance.InfoLog.WriteTrace("item not found, removing its RecordID and its VersionDB entry", false);
                    SyncInfo.Instance.InfoLog.WriteTrace("RemoveRecordIDFromTable record " + olRequest.RecordID + " folder " + preferredFolderOLEntryID + " network " + olRequest.NetworkID, false);
                    olProcessor.RemoveRecordIDFromTable(olRequest.RecordID, preferredFolderOLEntryID, olRequest.NetworkID);
                    SyncInfo.Instance.InfoLog.WriteTrace("OLVersionDBDeleteRecord network " + olRequest.NetworkID + " record " + olRequest.RecordID, false);
                    olProcessor.OLVersionDBDeleteRecord(olRequest.NetworkID, olRequest.RecordID);
                }
            }
            #endregion
            #region processing
            //now dealing with the item itself
            if (olRequest.RemoveFlag) {  /////////////////////////////////// delete request
                SyncInfo.Instance.InfoLog.WriteTrace("removing item because of OLRequest", false);
                if (bItemExisting) {
                    try {
                        if (olRequest.RemoveCompleteFlag) {
                            SyncInfo.Instance.InfoLog.WriteTrace("RemoveItemCompleteByEntryID " + previousOLEntryID + " folder " + folderOLItemExists, false);
                            olProcessor.RemoveItemCompleteByEntryID(previousOLEntryID, folderOLItemExists);
                        } else {
                            SyncInfo.Instance.InfoLog.WriteTrace("RemoveItemByEntryID " + previousOLEntryID + " folder " + folderOLItemExists, false);
                            olProcessor.RemoveItemByEntryID(previousOLEntryID, folderOLItemExists);
                        }
                    }
                    catch (Exception exc) {
                        SyncInfo.Instance.InfoLog.WriteTrace("error in Remove Request", true);
                        // Clearing sendResponse keeps the outer catch from answering a request
                        // that failed.
                        sendResponse = false;
                        throw exc;
                    }
                    // do the databases-thing, so it wont be reshared
                    SyncInfo.Instance.InfoLog.WriteTrace("RemoveRecordIDFromTable record " + olRequest.RecordID + " folder " + preferredFolderOLEntryID + " network " + olRequest.NetworkID, false);
                    // The record ID and version entries are removed after the item itself. If
                    // removing the item throws, the databases still describe the item and nothing
                    // is lost from them.
                    olProcessor.RemoveRecordIDFromTable(olRequest.RecordID, preferredFolderOLEntryID, olRequest.NetworkID);
                    SyncInfo.Instance.InfoLog.WriteTrace("OLVersionDBDeleteRecord network " + olRequest.NetworkID + " record " + olRequest.RecordID, false);
                    olProcessor.OLVersionDBDeleteRecord(olRequest.NetworkID, olRequest.RecordID);
                } else {
                    SyncInfo.Instance.InfoLog.WriteTrace("item wasn't existing, nothing to remove", false);
                }

            } else { //////////////////////////////////////////////////////// add-request
                if (bItemExisting) {
                    if (olRequest.AddOnlyFlag) {
                        // The record already exists here, so the item is kept as it is. Nothing is
                        // imported, but a response is still sent.
                        SyncInfo.Instance.InfoLog.WriteTrace("no import cause of PC1 -> PC2 shared folder; RecordID matches", false);
                        sendHere = false;
                    }
                    else if (olRequest.ItemAttached)
                    {
                        SyncInfo.Instance.InfoLog.WriteTrace("don't move the item as it was attached; only import", false);
                        sendHere = true;
                    }
                    else {
                        // Outlook entry found, so we just move it to its new folder
                        string curOLEntryID = previousOLEntryID;

                        if (olRequest.TargetFolderID != folderOLItemExists) {
                            SyncInfo.Instance.InfoLog.WriteTrace("moving item " + previousOLEntryID + " from folder " + folderOLItemExists + " to folder " + olRequest.TargetFolderID, false);
                            curOLEntryID = olProcessor.MoveItembyEntryID(previousOLEntryID, folderOLItemExists, olRequest.TargetFolderID);
                            // The watcher reports this move as a local change: the entry is marked as
                            // the engine's own, so correctnessChecking does not send it back.
                            this.fileCache.Add(curOLEntryID);
                        }

                        // The version record is rewritten when the move returned a new entry ID or
                        // when the target differs from the folder the record database had stored.
                        // A move to the same folder with an unchanged ID leaves the databases
                        // untouched.
                        if (curOLEntryID != previousOLEntryID || olRequest.TargetFolderID != preferredFolderOLEntryID)
                            // move the recordID in the database
                            UpdateMovedRecord(olRequest.NetworkID, olRequest.RecordID, preferredFolderOLEntryID, olRequest.TargetFolderID, curOLEntryID);
                    }
                } else {
                    if (olRequest.ItemAttached) {
                        sendHere = true;
                    } else {
                        SyncInfo.Instance.InfoLog.Write("item wasn't existing; Create new one", true);
                        sendHere = false;
                    }
                }

                if (sendHere) {
                    // Waits for the message file to unlock, passing 5 as the wait limit. If it
                    // stays locked the method returns early with no response and no cache entry,
                    // so the request can come up again in a later run.
                    if (!FileIO.WaitForUnlockRead(olRequest.MSGFilePath, 5)) {
                        SyncInfo.Instance.InfoLog.WriteTrace("File is locked: " + olRequest.MSGFilePath, false);
                        return;
                    }
                    try {
                        string strNewItemPath = string.Empty;
                        try
                        {
                            SyncInfo.Instance.InfoLog.WriteTrace("new item on pc does not exist. Importing msg " + olRequest.MSGFilePath + 
                                " to " + olRequest.TargetFolderID + " move = " + true.ToString() + " copy+ " + true.ToString() +
                                " targetID= " + olRequest.RecordID + "strrovid ",
                                false);
                            
                            strNewItemPath = this.olProcessor.ImportMSGtoFolder(olRequest.MSGFilePath, olRequest.TargetFolderID, true, true, olRequest.RecordID, true, false);
                        }
                        catch (Exception e)
                        {
                            // An access-denied import is treated as finished. The message is
                            // cloned for diagnosis and a response is still sent, so the request is
                            // not retried. Every other import error is rethrown.
                            if (e.ToString().Contains("MAPI_E_NO_ACCESS"))
                            {
                                SyncInfo.Instance.InfoLog.WriteTrace("Problem saving a message. Have a look at issue #732 and send this Message to the SNF - moving it to failed folder " + olRequest.MSGFilePath + " !", true);
                                SyncInfo.Instance.InfoLog.WriteClone(olRequest.MSGFilePath, "keep message without access", true);
                                sendResponse = true;
                                importFailed = true;
                                strNewItemPath = string.Empty;
                            } else {
                                SyncInfo.Instance.InfoLog.WriteTrace("error in import the message" + e.ToString(), true);
                                sendResponse = false;
                                importFailed = true;
                                strNewItemPath = string.Empty;
                                throw e;
                            }
                        }

                        // The databases are written only after an import that returned a new item
                        // ID.
                        if (strNewItemPath != null && strNewItemPath != string.Empty)
                        {
                            // The imported item is the engine's own change, not the user's.
                            this.fileCache.Add(strNewItemPath);
                            OLVersionDBItem curVersionDBItem = new OLVersionDBItem(SyncInfo.Instance.OLProcessor, curNetwork.NetworkID, olRequest.RecordID);
                            if (curVersionDBItem.Loaded) {
                                if (curVersionDBItem.Version != olRequest.Version) {
                                    SyncInfo.Instance.InfoLog.WriteTrace("result: Update version from " + curVersionDBItem.Version.ToString() + " to " + olRequest.Version.ToString(), false);
                                    curVersionDBItem.AddToHistory(olRequest.Version, olRequest.AuthorID, olRequest.RequestCreated);
                                    curVersionDBItem.FolderID = olRequest.TargetFolderID;
                                    // -1 means the request has no version. History is still
                                    // recorded, but the stored version number is kept.
                                    if (olRequest.Version != -1) {
                                        curVersionDBItem.Version = olRequest.Version;
                                    }
                                    curVersionDBItem.OutOfDate = 0;
                                    
                                    curVersionDBItem.UpdateRecord(SyncInfo.Instance.OLProcessor, false);
                                }
                            } else {
                                // A new record needs a real version, so a missing one (-1) starts
                                // at 0.
                                if (olRequest.Version == -1) {
                                    olRequest.Version = 0;
                                }
                                string author = "Unknown Author";
                                // The requesting author is recorded only for add-only requests.
                                // All other new records get the placeholder author.
                                if (olRequest.AddOnlyFlag)
                                {
                                    author = olRequest.AuthorID;
                                }
                                SyncInfo.Instance.InfoLog.WriteTrace("create OLVersionDB item network " + curNetwork.NetworkID
                                    + " record " + olRequest.RecordID + " folderid " + olRequest.TargetFolderID
                                    + " created " + olRequest.RequestCreated
                                    + " authorID " + author 
                                    + " version " + olRequest.Version.ToString() + " !",
                                    false);
                                curVersionDBItem = new OLVersionDBItem(curNetwork.NetworkID, olRequest.RecordID, olRequest.TargetFolderID,
                                    olRequest.RequestCreated, author, olRequest.Version, 0,
                                    OLVersionDBItem.GetInitialHistory(olRequest.RequestCreated, author, olRequest.Version));
                                curVersionDBItem.AddRecord(SyncInfo.Instance.OLProcessor);
                                
                            }

                            // The fingerprint is taken from the newly imported item, after the
                            // version record exists.
                            curVersionDBItem.GetAndWriteFingerprint(SyncInfo.Instance.OLProcessor, strNewItemPath);

                            SyncInfo.Instance.InfoLog.WriteTrace("new OLEntryID: " + strNewItemPath, false);
                        }
                        else
                        {
                            SyncInfo.Instance.InfoLog.WriteTrace("problem importing the message -> because of that nothing is saved in the databases", true);
                            // This return is reached only when sendResponse was cleared. No
                            // response is sent and nothing is cached.
                            if (!sendResponse) {
                                return;
                            }
                        }
                    } catch (Exception exc) {
                        logIO.Write("some serious error! " + exc.ToString(), true);
                        exc = ErrorIO.GetCOMException(exc);
                        sendResponse = false;
                        throw exc;
                    }
                    //new item imported, delete old one
                    if (bItemExisting && !importFailed) {
                        SyncInfo.Instance.InfoLog.WriteTrace("removing because of import was successful previousOLID " + previousOLEntryID + " folderOLItemExists " + folderOLItemExists, false);
                        olProcessor.RemoveItemCompleteByEntryID(previousOLEntryID, folderOLItemExists);

                        if (preferredFolderOLEntryID != olRequest.TargetFolderID) {
                            SyncInfo.Instance.InfoLog.WriteTrace("RemoveRecordIDFromTable record " + olRequest.RecordID + " folder " + preferredFolderOLEntryID + " network " + olRequest.NetworkID, false);
                            olProcessor.RemoveRecordIDFromTable(olRequest.RecordID, preferredFolderOLEntryID, olRequest.NetworkID);
                            SyncInfo.Instance.InfoLog.WriteTrace("item datails found at folder " + preferredFolderOLEntryID + " removed from history. REQUESTID removed from Version", false);
                        }
                    }


                    // A clone of the request file is kept for diagnostics, whatever the import
                    // outcome was.
                    SyncInfo.Instance.InfoLog.WriteClone(olRequest.MSGFilePath, "keep request file");
                }
            }

            //Send Response
            if (!isOwnRequest & sendResponse)
            {
                string resp = olRequest.SendResponse(curNetwork.FileSharingPath + Path.DirectorySeparatorChar);
                // Response files returned here are collected in the caller's fileCache.
                if (resp != null)
                    fileCache.Add(resp);
                responseSent = true;
            }
            else
            {
                SyncInfo.Instance.InfoLog.WriteTrace("olRequest.SendResponse skipped because its an own request or not here", false);
            }

            //Cache
            if (!isOwnRequest)
            {
                // Own requests are never cached on the normal path. The error path further down
                // caches them anyway.
                AddtoCache(olRequest.NetworkID, olRequest.RequestID, olRequest.RecordID, false, isOwnRequest, responseSent, String.Empty, strSyncRunTimestamp);
            }
            else
            {
                SyncInfo.Instance.InfoLog.WriteTrace("own requests are not added to cache", false);
            }
            #endregion

        } catch (Exception exc) {
            logIO.Write("there was something wrong " + exc.ToString(), true);
            string errMsg = language.TransMsg(LanguageKeys.sync_error_msg);
            ErrorIO.HandleCOMError(exc, errMsg, language);
            try {
                // Tries to send a response that the exception may have prevented. It is skipped
                // when a failure cleared sendResponse, when a response already went out, or when
                // the request is our own.
                if (sendResponse && !responseSent && !isOwnRequest) {
                    string resp = olRequest.SendResponse(curNetwork.FileSharingPath + Path.DirectorySeparatorChar);
                    if (resp != null)
                        fileCache.Add(resp);
                    responseSent = true;
                }

                // The request is cached even after a failure, so it is not reprocessed. That is
                // why the warning below is logged.
                AddtoCache(olRequest.NetworkID, olRequest.RequestID, olRequest.RecordID, false, isOwnRequest, responseSent, String.Empty, strSyncRunTimestamp);

                SyncInfo.Instance.InfoLog.Write("FATAL - OLRequest was removed although it wasn't processed. Might cause problems!", true);
            } catch (Exception e) {
                // if this exception is thrown the program will crash ... so we just try to log it.
                logIO.Write("Error " + e.ToString(), true);

                // Rethrowing the original exception here means the error raised while sending the
                // response or caching is only logged, never passed on.
                throw exc; // because it will crash anyways, just pass it to the main application
            }
            throw exc;
        }
    }
    /// <summary>
    /// This method redirects an OL Woes conflict call.
    /// </summary>
    public string GetOLConflictData() {
        return olConflictManagement.GetConflictData(this.ownResponses);
    }

    /// <summary>
    /// This method redirects an OL Woes conflict call.
    /// </summary>
    /// <param name="selected">the solution selected by the user</param>
    public bool UserSolvedOLConflict(int selected) {
        return olConflictManagement.UserSolvedConflict(selected, this.ownResponses);
    }

    /// <summary>
    /// This method redirects a file sharing conflict call.
    /// </summary>
    /// <param name="warning">the conflict that it to be added to the list of unsolved conflicts</param>
    [CLSCompliant(false)]
    public void SyncWarningAdded(SyncWarning warning) {
        fsConflictManagement.ConflictAdded(warning);
    }

    /// <summary>
    /// This method tells that a problem has been solved.
    /// </summary>
    /// <param name="warningID">THe problem  that is solved is identified by this id</param>
    [CLSCompliant(false)]
    public void SyncWarningDeleted(ulong warningID) {
        fsConflictManagement.ConflictDeleted(warningID.ToString());
    }

    /// <summary>
    /// To react to deleted networks.
    /// </summary>
    /// <param name="networkID">the id of the removed network</param>
    public void OLNetworkRemoved(string networkID) {
        olConflictManagement.NetworkRemoved(networkID);
        // The network's request cache is dropped together with the network.
        RemoveOlRequestCacheOfNetwork(networkID);
    }

    /// <summary>
    /// To react to deleted networks.
    /// </summary>
    /// <param name="networkID">the id of the removed network</param>
    public void FSNetworkRemoved(string networkID) {
        fsConflictManagement.NetworkRemoved(networkID);
    }

    /// <summary>
    /// The file sharing conflicts shown to the user (the interface's file sharing conflict calls).
    /// </summary>
    public FSConflictManagement FSConflicts {
        get { return fsConflictManagement; }
    }
    #endregion
    #region other eventhandler
    /// <summary>
    /// this is an event handler to recieve requests to share individual files.
    /// </summary>
    /// <param name="olNet">the network where the files are to be shared</param>
    /// <param name="files">the files to be shared. if a file is encrypted it is decrypted in the process.</param>
    public void ShareFiles(OLNetwork olNet, StringCollection files) {
        // A null or empty file list, or a missing network, returns before anything is hashed.
        if (files == null || files.Count == 0 || olNet == null)
            return; // nothing to do

        this.activity = "SNT_ROOT" + BELVITOR.LogIO.SNSeperatorInternal + BELVITOR.LogIO.SNPrefixInner
                            + olNet.NetworkID + BELVITOR.LogIO.SNSeperatorInternal + BELVITOR.LogIO.SNPrefixInner;
        
        string[] shareFiles = new string[files.Count];
        try {
            // the string is for the temporary decryption
            string tmpDecFile = string.Empty;
            int fileIndex = 0;
            // go throu all the files
            for (int curIndex = files.Count - 1; curIndex >= 0; curIndex--) {
                string curFile = files[curIndex];

                // move the encrypted file to the decryption path and decrypt it
                if (Path.GetExtension(curFile).ToLower() == ".enc") {
                    try {
                        tmpDecFile = Path.ChangeExtension(curFile, ".dec");
                        // decrypt the file from the appdata sharing path to the decryption path
                        EncryptionIO.DecryptBinaryData(curFile, tmpDecFile, false);
                        // now, when the file has been decryptet, wait for the file to be free again and then delete it
                        if (FileIO.WaitForUnlockWrite(curFile, 5)) {
                            FileIO.DeleteFileComplete(curFile);
                            // and set the decrypted file as the one to share
                            curFile = tmpDecFile;
                        } else {
                            logIO.Write("timeout while waiting for " + curFile, true);
                            // The .dec file written above is left on disk when this path is taken.
                            continue;
                        }
                    } catch (Exception exc) {
                        logIO.Write("error " + exc.ToString(), true);
                        throw exc;
                    }
                }

                // if the file still exists
                if (File.Exists(curFile)) {
                    shareFiles[fileIndex++] = curFile;
                } else {
                    logIO.Write("failed to access " + curFile + " when syncing!", true);
                }
            }
        } catch (Exception e) {
            logIO.WriteTrace("can't access the Outlook folder: " + e.ToString(), true);
            throw e;
        } finally {
            // shareFiles is never null at this point, so hashing runs even after an exception,
            // with whatever files were collected so far.
            if (shareFiles != null)
                olNet.HashNewFiles(shareFiles);
        }
    }

    /// <summary>
    /// Soggests the collaboration tile to open the diagnostic dialog
    /// </summary>
    /// <param name="autorefresh">If diagnostic dialog should update by itself</param>
    public void RequestDiagnosticsDialog(Boolean autorefresh) {
        diagnosticsWrapper.bDiagnosticsDialogRequested = true;

        if (autorefresh) {
            diagnosticsWrapper.bRefreshRequested = true;
        }
    }

    /// <summary>
    /// Counts the number of request messages that can be analyzed for the selected peer in the selected network.
    /// </summary>
    /// <param name="peerID">the selected peer for the counting</param>
    /// <param name="olNetwork">the selected network for the counting</param>
    /// <returns>The number of request messages that can be analyzed for the selected peer in the selected network in an array of two integers. The first value is the number of available request messages and the second value is the number of messages that belong to the peer. The first value can be higher than the second because we count also messages that cannot be shown because they are responses to requests that are not in our pathhistory</returns>
    public int[] GetCountOfSelectedPeersRequests(String peerID, OLNetwork olNetwork) {
        try {
            // Element 1 counts request files from peerID, excluding files from this peer itself.
            // Element 0 counts only those whose cached entry is a foreign request that has been
            // answered. For example, 5 files from the peer with 3 answered in the cache gives {3,
            // 5}.
            int[] retVal = new int[2];
            String requestID = String.Empty;
            XmlDocument xmlDocument = new XmlDocument();

            String[] requestFileNames = Directory.GetFiles(olNetwork.FileSharingPath, SyncInfo.GetRequestSearchPattern(false));
            Hashtable requestCacheForNetwork = (Hashtable)this.ownResponses[olNetwork.NetworkID];
            retVal[0] = 0;
            retVal[1] = 0;
            foreach (String curRequestFileName in requestFileNames) {
                String requestFileName = curRequestFileName;
                if (File.Exists(requestFileName)) {
                    xmlDocument.LoadXml(EncryptionIO.DecryptString(FileIO.ReadTextFileWithoutLock(requestFileName), SyncInfo.Instance.OLProcessor, true, false));
                    XmlNode requestNode = xmlDocument.SelectSingleNode("/request");
                    if (requestNode.Attributes.GetNamedItem("peerid").Value.ToString().Equals(peerID) && !requestNode.Attributes.GetNamedItem("peerid").Value.ToString().Equals(SyncInfo.Instance.ThisPeer.PeerID)) {
                        retVal[1]++;
                        requestID = xmlDocument.SelectSingleNode("/request/base/sn_id").Attributes.GetNamedItem("value").Value.ToString();
                        // A request with no cache entry is still counted in element 1 but never in
                        // element 0.
                        if (requestCacheForNetwork.ContainsKey(requestID)) {
                            OLRequestCacheEntry cacheEntry = (OLRequestCacheEntry)requestCacheForNetwork[requestID];
                            if (!cacheEntry.IsOwnRequest && cacheEntry.IsResponded) {
                                retVal[0]++;
                            }
                        }
                    }
                } else {
                    // If a listed file has vanished, element 1 is reset to 0, not skipped.
                    retVal[1] = 0;
                }
            }
            return retVal;
        } catch (Exception exception) {
            // On any error, including a network with no cache table, a message box is shown and
            // null is returned. Callers must check for null.
            MessageBox.Show(exception.ToString());
            return null;
        }
    }

    /// <summary>
    /// Counts the number of request messages that can be analyzed for all the peers in the selected network.
    /// </summary>
    /// <param name="peerID">The selected peer for the counting</param>
    /// <param name="olNetwork">The selected network for the counting</param>
    /// <returns>The number of request messages that can be analyzed for all the peers in the selected network in an integer</returns>
    public int GetCountOfAllPeersRequests(String peerID, OLNetwork olNetwork) {
        try {
            int retVal = 0;
            Hashtable requestCacheForNetwork = (Hashtable)this.ownResponses[olNetwork.NetworkID];
            // For this peer, the method counts own cached requests. For any other peerID, it
            // counts all foreign cached requests in the network, not only those from that peer.
            if (peerID.Equals(SyncInfo.Instance.ThisPeer.PeerID)) {
                foreach (OLRequestCacheEntry cacheEntry in requestCacheForNetwork.Values) {
                    if (cacheEntry.IsOwnRequest) {
                        retVal++;
                    }
                }

            } else {
                foreach (OLRequestCacheEntry cacheEntry in requestCacheForNetwork.Values) {
                    if (!cacheEntry.IsOwnRequest) {
                        retVal++;
                    }
                }

            }
            return retVal;
        } catch {
            // Any error counts as 0.
            return 0;
        }
    }

    /// <summary>
    /// Deletes all request messages in the network.
    /// </summary>
    /// <param name="network">The network where all request messages should be deleted in.</param>
    public void DeleteResponseMessagesOfNetwork(OLNetwork network) {
        ArrayList requestLog = SyncInfo.Instance.P2PProcessor.GetReceivedSyncMessages();
        // Received and sent messages are combined into the list returned for the received
        // messages, so both kinds are scanned.
        requestLog.AddRange(SyncInfo.Instance.P2PProcessor.GetSentSyncMessages());
        String responseText = "/response";
        String networkID = network.NetworkID;
        foreach (SyncMessage curMessage in requestLog)
        {
            // Messages are matched by substring only: the text must contain the marker and the
            // network ID anywhere. Messages from other networks whose text happens to contain this
            // ID are deleted too.
            if (curMessage.Text.IndexOf(responseText) != -1 && curMessage.Text.IndexOf(networkID) != -1)
            {
                curMessage.Delete();
            }
        }
    }

    /// <summary>
    /// Deletes all request item messages in the network.
    /// </summary>
    /// <param name="network">The network where all request item messages should be deleted in.</param>
    public void DeleteRequestItemMessagesOfNetwork(OLNetwork network) {
        ArrayList requestLog = SyncInfo.Instance.P2PProcessor.GetReceivedSyncMessages();
        requestLog.AddRange(SyncInfo.Instance.P2PProcessor.GetSentSyncMessages());
        String responseText = "/msgitem";
        String networkID = network.NetworkID;
        foreach (SyncMessage curMessage in requestLog)
        {
            if (curMessage.Text.IndexOf(responseText) != -1 && curMessage.Text.IndexOf(networkID) != -1)
            {
                curMessage.Delete();
            }
        }
    }
    #endregion

    #region helper methods    
    public bool GetWakeupFromStandby() {
        return this.wakeupFromStandby;
    }
    public void SetWakeupFromStandby(bool wakeup) {
        this.wakeupFromStandby = wakeup;
    }

    //types: 0 = NOK since client didn't appear to sync (to be removed completely if conflict), 1 = no item could be found after searching 60% of LastSight, 2 = no matching item could be found after searching 100% of LastSight, 3 = was responded, 4 = suspected error, 5 = own request, 6 = bad item (can't do but everything ok)
    public void AddtoCache(string strNetworkID, string strRequestID, string strRecordID, bool bIsConflict, bool bOwnRequest, bool bResponded, string strRecievedResponses, string strLastSight) {
        this.logIO.WriteTrace("AddToCache RecordID: " + strRecordID
            + " Is conflict " + bIsConflict.ToString()
            + " is own request " + bOwnRequest.ToString()
            + " responded " + bResponded.ToString()
            + " responses " + strRecievedResponses
            + " lastsight "+strLastSight, false);
        
        OLRequestCacheEntry cacheEntry = new OLRequestCacheEntry(strRecordID, bIsConflict, bOwnRequest, bResponded, strRecievedResponses, strLastSight);

        if (GetOLResultsbyNetID(strNetworkID).ContainsKey(strRequestID)) {
            logIO.Write("double entry " + strNetworkID + ", " + strRequestID + ", " + strRecordID + ", " + bIsConflict.ToString() +
                ", " + bOwnRequest.ToString() + ", " + bResponded.ToString() + ", " + strRecievedResponses + ", " + strLastSight, true);
            GetOLResultsbyNetID(strNetworkID).Remove(strRequestID);
        }
        GetOLResultsbyNetID(strNetworkID).Add(strRequestID, cacheEntry);
        RemoveOldOlRequestCacheEntries(strNetworkID);
    }

    // implicitly removes from timeout conflict list
    public void RemovefromCache(string strNetworkID, string strRequestID) {
        this.logIO.WriteTrace("RemoveFromCache NetworkID: " + strNetworkID + " RequestID: " + strRequestID, false);        
        // Removing a missing request ID does nothing. Pruning still runs.
        GetOLResultsbyNetID(strNetworkID).Remove(strRequestID);
        RemoveOldOlRequestCacheEntries(strNetworkID);
    }
    #endregion

    #endregion
}

}
