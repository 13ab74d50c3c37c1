/*
 * Handles three kinds of item notification by checking the peer's role permissions, updating the
 * local version database and writing sync request files to the network's shared folder.
 * OLAdded_Handler writes a versioned request plus a copy of the item as an MSG file.
 * OLChanged_Handler and OLDeleted_Handler both clear the record locally and write a deletion
 * request with no item copy. Each handler finds the network by e.NetworkId, and a denied operation
 * is recorded and sent down the RestoreItemFromRequest path instead of being synced. A permitted
 * operation takes over any earlier request that LocateRemovedRequest finds for the same record,
 * retires that request's files and cache entry, and registers the new one with AddtoCache. The
 * caller's sRequests list is shared state: each handler appends the paths it writes and removes
 * the paths of the request it replaces.
 */
#define TRACE

using System;
using System.IO;
using System.Data.OleDb;
using System.Collections;
using System.Collections.Specialized;
using Microsoft.Win32;
using BELVITOR;

using BELDADEX;
using OLProcessor;

namespace BELLEBEX
{
    public partial class SyncEngine
    {
        #region Event Handlers

        #region Sync Handlers

        #region Added Event Handler

        /// <summary>
        /// Function to react to data being added to the WorkGroup
        /// </summary>
        /// <param name="e"></param>
        /// <returns>true if operations are successful, false otherwise</returns>
        private bool OLAdded_Handler(OLNotification e, StringCollection sRequests)
        {
            // The handler works on the notification's TargetEntryId when one is set, and falls
            // back to EntryId otherwise. The chosen id is used for the restore, the fingerprint
            // and saving the item to the share.
            string DestinationEntryID;

            if (e.TargetEntryId != string.Empty)
                DestinationEntryID = e.TargetEntryId;
            else
                DestinationEntryID = e.EntryId;

            // Any exception not caught by an inner handler below is logged as "Exception 2" and
            // makes the method return false.
            try
            {
                logIO.WriteTrace("OLAdded_Handler: NetID: " + e.FolderId + " CreatedBy: " + e.NetworkId + " RecordID: " + e.RecordId + " EntryId: " + e.EntryId + " TargetEntryId: " + e.TargetEntryId);

                SyncInfo sInfo = SyncInfo.Instance;

                #region Get OL Network and check permissions
                // If the network id is unknown, the lookup yields null and the handler returns
                // false before it touches the version database or the share.
                OLNetwork olnetwork = sInfo.GetOLNetworkByID(e.NetworkId);

                if (olnetwork == null)
                {
                    logIO.WriteTrace("OLAdded_Handler: Network not found", true);
                    return false;
                }
                // One timestamp is taken and reused as the creation date in the version record, in
                // the out-of-date marking and in the request, so all of them carry the same value.
                string strDateCreated = DateIO.GetDateAsString1();

                // canCommit stays true when the role allows ModifyAllowed. Otherwise it is
                // restored only when the role has ModifyOwnAllowed and a version record exists
                // whose CreatedBy equals this peer's id. For example, a role without ModifyAllowed
                // but with ModifyOwnAllowed is denied when the record is not in the database
                // (Loaded false).
                bool canCommit = true;
                OLVersionDBItem oLVersionDBItem = null;

                //Check if peer is allowed to modify items
                if (!SyncInfo.Instance.OLPermissionsOf(olnetwork.ThisPeer.Role).ModifyAllowed)
                {
                    canCommit = false;

                    //Check if peer is allowed to overwrite own
                    if (SyncInfo.Instance.OLPermissionsOf(olnetwork.ThisPeer.Role).ModifyOwnAllowed)
                    {
                        // The version record is loaded only in this own-items branch, so in every
                        // other denied case oLVersionDBItem is still null when it reaches
                        // MarkVersionOutOfDate below.
                        oLVersionDBItem = new OLVersionDBItem(SyncInfo.Instance.OLProcessor, e.NetworkId, e.RecordId);

                        //Check item creator
                        if (oLVersionDBItem.Loaded && oLVersionDBItem.CreatedBy == SyncInfo.Instance.ThisPeer.PeerID)
                            canCommit = true;
                    }
                }

                //peer does not have enough rights, send him a conflict message and do not sync
                if (!canCommit)
                {
                    // If the folder id is not found in the network, the unpermitted-operation
                    // entry gets an empty folder name instead of failing.
                    OLFolder olf = olnetwork.GetFolderById(e.FolderId);
                    SyncInfo.Instance.UnpermittedOperations.AddOutlookOperation(
                        OutlookOperation.CreateItem,
                        olnetwork.NetworkName,
                        (olf == null) ? string.Empty : olf.FolderName);

                    SyncInfo.Instance.InfoLog.WriteTrace("OLAdded_Handler: User is not allowed to commit on folder "
                        + olnetwork.NetworkName + ", conflict message will be sent.");

                    // The final argument is false here and in the changed handler, and true only
                    // in the delete handler.
                    bool noConflictItemFound = RestoreItemFromRequest(
                        olnetwork,
                        sRequests,
                        e.FolderId,
                        DestinationEntryID,
                        e.RecordId,
                        false);

                    // The name reads the other way round: the warning message and the version
                    // entry below follow only when RestoreItemFromRequest returns false.
                    if (!noConflictItemFound)
                    {
                        // The message goes out only on the branch chosen by the restore result.
                        // Whether sending succeeds or fails, the outcome is only logged and does
                        // not change the return value.
                        SyncInfo.Instance.InfoLog.WriteTrace("Sending PreventItemCommitMessage");

                        //Send a message to peers to delete the new item
                        OLRequestItemMessage prevCommitMsg =
                            new OLRequestItemMessage(olnetwork.NetworkID, e.FolderId, e.RecordId);

                        if (prevCommitMsg.SendMessage())
                            SyncInfo.Instance.InfoLog.WriteTrace("PreventItemCommitMessage send");
                        else
                            SyncInfo.Instance.InfoLog.WriteTrace("Sending PreventItemCommitMessage failed");

                        // The local reference is replaced by whatever MarkVersionOutOfDate
                        // returns. It is called with the shared timestamp, the initial object id
                        // and 0 as its last arguments.
                        oLVersionDBItem = MarkVersionOutOfDate(
                            oLVersionDBItem,
                            e.NetworkId,
                            e.RecordId,
                            e.FolderId,
                            strDateCreated,
                            Constants.SN_INITIALOBJECTID,
                            0);

                        //find FingerPrint for Log
                        try
                        {
                            // A failure to read or write the fingerprint is swallowed, so the
                            // denied path still ends by returning true.
                            oLVersionDBItem.GetAndWriteFingerprint(SyncInfo.Instance.OLProcessor, DestinationEntryID);

                        }
                        catch
                        {
                            //Exception deliberately ignored
                        }
                    }

                    // A denied operation still reports success: the caller sees the notification
                    // as handled, although no request or MSG file was written.
                    return true;
                }
                #endregion

                #region Create Version Info (For New Item)
                // Version numbering starts at 0 for a record not yet in the database. An existing
                // record gets its stored Version plus one, for example stored 3 gives 4, along
                // with a history entry for this peer and the new folder id.
                int nVersion = 0; //initial value

                //Get version from Database
                OLVersionDBItem olitem = new OLVersionDBItem(SyncInfo.Instance.OLProcessor, e.NetworkId, e.RecordId);

                //Update version value
                if (olitem.Loaded)
                {
                    nVersion = olitem.Version + 1;

                    SyncInfo.Instance.InfoLog.WriteTrace("OLAdded_Handler: Another item with this RecordID exists in Database (Version: "
                        + olitem.Version.ToString() + "), setting new Version to: " + nVersion.ToString());

                    olitem.AddToHistory(nVersion, SyncInfo.Instance.ThisPeer.PeerID, strDateCreated);
                    olitem.FolderID = e.FolderId;
                    olitem.Version = nVersion;

                    // The existing record is updated in place rather than added again, so a
                    // repeated add of the same RecordId keeps one row with a growing version.
                    olitem.UpdateRecord(SyncInfo.Instance.OLProcessor, false);
                }
                //No version info available
                else
                {
                    SyncInfo.Instance.InfoLog.WriteTrace("OLAdded_Handler: CreatedBy " + e.NetworkId + " RecordID " + e.RecordId +
                        " was not found at NetID " + e.FolderId + ", CreatedOn: " + strDateCreated + " Version: " + nVersion.ToString());

                    // A new record stores the notification's NetworkId and RecordId, the folder,
                    // the shared timestamp, the initial object id, version 0, a 0 value and a
                    // history holding one entry for this peer.
                    olitem = new OLVersionDBItem(
                        e.NetworkId,
                        e.RecordId,
                        e.FolderId,
                        strDateCreated,
                        Constants.SN_INITIALOBJECTID,
                        nVersion,
                        0,
                        OLVersionDBItem.GetInitialHistory(
                            strDateCreated,
                            SyncInfo.Instance.ThisPeer.PeerID,
                            nVersion));

                    olitem.AddRecord(SyncInfo.Instance.OLProcessor);
                }

                //find Fingerprint for Log
                olitem.GetAndWriteFingerprint(SyncInfo.Instance.OLProcessor, DestinationEntryID);

                #endregion

                // When special message types are disabled in the ini data, cancel, conflict,
                // not-accepted and sync-message items stop here and return true. At this point the
                // version database has already been updated, but nothing has been written to the
                // share yet.
                if (!this.syncInfo.IniData.SyncSpecialMessageTypesEnabled)
                {
                    if ((e.SpecialEntryType == OLProcessor.Constants.ITEMCLASS_SN_CANCEL) ||
                        (e.SpecialEntryType == OLProcessor.Constants.ITEMCLASS_SN_CONFLICT) ||
                        (e.SpecialEntryType == OLProcessor.Constants.ITEMCLASS_SN_NACCEPT) ||
                        (e.SpecialEntryType == OLProcessor.Constants.ITEMCLASS_SN_SYNCMSG))
                    {
                        SyncInfo.Instance.InfoLog.Write("OLAdded_Handler: Special msg type " + e.SpecialEntryType + " not permitted, skipping sync.");
                        return true;
                    }
                }

                //initial value
                string strPreferredFolderID = e.FolderId;
                //initial history
                OLRequestHistoryEntry initialHistory = new OLRequestHistoryEntry(SyncInfo.Instance.ThisPeer.PeerID, DateIO.GetDateAsString2(DateTime.UtcNow));

                // In this handler the request history starts with an entry for this peer stamped
                // with the current UTC time. Entries from a found earlier request are appended
                // after it.
                ArrayList arrHistory = new ArrayList();
                arrHistory.Add(initialHistory);

                OLRequestCacheEntry appOriginated = null;

                OLRequest olFoundRequest = null;
                // LocateRemovedRequest returns the id of an earlier request for the same creator
                // and record, or an empty string. It also fills appOriginated by reference, and
                // that value's conflict flag is read when the new request is cached.
                string sSyncReqID = LocateRemovedRequest(
                    e.NetworkId,
                    e.RecordId,
                    ref appOriginated);
                    
                // if there is data from another instance, open the request file
                if (sSyncReqID != string.Empty)
                {
                    // The request file path is the network's share root, a directory separator,
                    // and the file name derived from the request id.
                    olFoundRequest = new OLRequest(olnetwork.FileSharingPath + System.IO.Path.DirectorySeparatorChar.ToString() + SyncInfo.GetRequestFilenamebyID(sSyncReqID));
                    // Only a request that loaded and was transferred completely supplies its
                    // preferred folder and history. Otherwise the id is reset to empty, so the
                    // retirement and conflict steps further down treat the record as having no
                    // earlier request.
                    if (olFoundRequest.Loaded && olFoundRequest.TransferredCompletely)
                    {
                        // Preferred folder of the request data should be used (if request data originated at another instance)
                        strPreferredFolderID = olFoundRequest.PreferredFolderID;

                        if (olFoundRequest.History != null)
                            for (int i = 0; i < olFoundRequest.History.Count; i++)
                                arrHistory.Add(olFoundRequest.History[i]);

                        logIO.WriteTrace("OLAdded_Handler: Found REQ " + olFoundRequest.RequestID + " already loaded from network.");
                    }
                    else
                    {
                        sSyncReqID = string.Empty;
                    }
                }

                SyncInfo.Instance.InfoLog.WriteTrace("OLAdded_Handler: Creating SNREQ Type:" + OLRequest.SNRequestType.SNRequest.ToString() +
                        " ReqCreatedOn:" + strDateCreated + " NewVersion:" + nVersion.ToString() +
                        " CreatedBy:" + e.NetworkId + " RecordID:" + e.RecordId + " PreferredFolderId:" + strPreferredFolderID +
                        " AccessibilityNetID:" + e.FolderId + " IsDeleted:" + false.ToString() + " IsProtected:" + false.ToString() +
                        " PreventMove:" + false.ToString() + " IsInitialSync:" + true.ToString() + " History:" + arrHistory.ToString());

                //Save OL item to disk
                OLRequest olRequest = new OLRequest(
                    	OLRequest.SNRequestType.SNRequest,
						strDateCreated /*SyncCreatedOn*/,
						nVersion /*Version*/,
						e.NetworkId /*Peer*/,
						e.RecordId /*RecordId*/,
	                    strPreferredFolderID /*PreferredFolderId*/,
	                    e.FolderId/*AccessibilityNetID*/,
	                    false/*IsDeleted*/,
						false /*Protected*/,
						false /*PreventMove*/,
						true/*IsInitialSync*/,
                        arrHistory); /*History*/

                // The request file name comes from the new request's id. The MSG file uses the
                // same name with its extension swapped, so each request and its item copy pair up
                // by name on the share.
                string strSyncReqFilePath = SyncInfo.GetRequestFilenamebyID(olRequest.RequestID);

                //MSG file name belonging to the request file
                string strMSGFilePath = Path.ChangeExtension(strSyncReqFilePath, Constants.FILEEXT_TYPE_MSG);

                // A failure while saving the item is logged as "Exception 1" and returns false
                // before any request file is sent, so no request is written for an item that was
                // not copied.
                try
                {
                    logIO.WriteTrace("OLAdded_Handler: Saving to Net:" + DestinationEntryID + " | Category: " + e.FolderId + " | Path: " + olnetwork.FileSharingPath
                        + System.IO.Path.DirectorySeparatorChar.ToString() + strMSGFilePath + " | Message Copy: " + true.ToString());

                    // The item is saved under the shared MSG path, with the message-copy and
                    // adjustNewEntryId flags set as their inline labels show.
                    olProcessor.SaveItemByEntryID(
                        DestinationEntryID,
                        e.FolderId,
                        olnetwork.FileSharingPath + System.IO.Path.DirectorySeparatorChar.ToString() + strMSGFilePath,
                        true/*MessageCopy*/,
                        true);/*adjustNewEntryId*/
                }
                catch (System.Exception _e1)
                {
                    logIO.Write("OLAdded_Handler: Exception 1: " + _e1, true);
                    return false;
                }

                // Saving can finish without an exception and still leave no file. This check
                // returns false in that case, so the request below is sent only when its MSG file
                // exists on the share.
                if (!File.Exists(olnetwork.FileSharingPath + System.IO.Path.DirectorySeparatorChar.ToString() + strMSGFilePath))
                {
                    logIO.Write("OLAdded_Handler: Saving failed MSG-File not found:"
                        + olnetwork.FileSharingPath + System.IO.Path.DirectorySeparatorChar.ToString() + strMSGFilePath, true);
                    return false;
                }

                logIO.WriteTrace("OLAdded_Handler: Sending newly created req to " + olnetwork.FileSharingPath + System.IO.Path.DirectorySeparatorChar.ToString() + strSyncReqFilePath);

                // The request is sent only after its MSG file has been confirmed. Its path is
                // built the same way: share root, separator, request file name.
                olRequest.SendSyncRequest(
                    olnetwork.FileSharingPath + 
                    System.IO.Path.DirectorySeparatorChar.ToString() + 
                    strSyncReqFilePath);

                logIO.WriteClone(olRequest.XMLFilePath, "OLAdded_Handler:");

                // Both new paths, the request XML and the MSG file, are then appended to sRequests
                // so the caller can track the files this pass produced.
                logIO.WriteClone(olnetwork.FileSharingPath + System.IO.Path.DirectorySeparatorChar.ToString() + strMSGFilePath, "OLAdded_Handler:");

                //Add Request XML-File path to Local-Row list
                sRequests.Add(olRequest.XMLFilePath);

                //Add Message-File path to local Message-File list
                sRequests.Add(olnetwork.FileSharingPath + System.IO.Path.DirectorySeparatorChar.ToString() + strMSGFilePath);

                // This step retires an earlier request that passed the completeness check. If its
                // XML path is still in sRequests, it came from the current pass: its paths are
                // dropped from the list and RemoveDirectly is used. Otherwise RemoveComplete is
                // used. In both cases its cache entry is removed afterwards.
                if (sSyncReqID != string.Empty)
                {
                    bool bDirectly = false;
                    if (sRequests.Contains(olFoundRequest.XMLFilePath))
                    {
                        sRequests.Remove(olFoundRequest.XMLFilePath);
                        bDirectly = true; //->call olrequest.removedirectly
                        // The earlier request's MSG path is taken off the list only when an item
                        // is attached, the path is non-empty and the path is actually present in
                        // the list.
                        if ((olFoundRequest.ItemAttached) && (olFoundRequest.MSGFilePath != null) && (olFoundRequest.MSGFilePath != String.Empty) && (sRequests.Contains(olFoundRequest.MSGFilePath)))
                            sRequests.Remove(olFoundRequest.MSGFilePath);
                    }

                    if (olFoundRequest.Loaded)
                    {
                        if (bDirectly)
                            olFoundRequest.RemoveDirectly(olnetwork);
                        else
                            olFoundRequest.RemoveComplete(olnetwork);
                    }

                    RemovefromCache(e.NetworkId, sSyncReqID);
                }

                // The new request is cached with ProcessComplete and ConflictProcessed set and
                // empty entry ids. When an earlier request was replaced, its conflict flag is
                // carried over, and a set flag makes conflict management check the new request
                // against ownResponses.
                if (sSyncReqID != string.Empty)
                {
                    AddtoCache(e.NetworkId, olRequest.RequestID, e.RecordId,
                        appOriginated.IsConflict/*IsConflict*/, true/*ProcessComplete*/,
                        true/*ConflictProcessed*/, string.Empty/*targetEntryId*/, string.Empty /*reqEntryId*/);

                    if (appOriginated.IsConflict)
                        olConflictManagement.CheckForNewConflict(ownResponses, olRequest);
                }
                else
                    AddtoCache(e.NetworkId, olRequest.RequestID, e.RecordId, false/*IsConflict*/,
                        true/*ProcessComplete*/, true/*ConflictProcessed*/, string.Empty/*targetEntryId*/, string.Empty /*reqEntryId*/);
                // True here means the MSG file and the request were written and the new request
                // was cached.
                return true;
            }
            catch (System.Exception _e2)
            {
                logIO.Write("OLAdded_Handler: Exception 2: " + _e2, true);
                return false;
            }
        }
        #endregion

        #region Changed Event Handler
        /// <summary>
        /// This handler checks the delete permissions (DeleteAllowed, DeleteOwnAllowed) and records
        /// a DeleteItem operation. It clears the record locally and writes a request marked
        /// IsDeleted with version 0, the same as the delete handler apart from the restore flag and
        /// the Protected value.
        /// </summary>
        private bool OLChanged_Handler(OLNotification e, StringCollection sRequests)
        {
            // The chosen entry id is used only by RestoreItemFromRequest in this handler, because
            // no item copy is saved.
            string strTargetEntryId;
            if (e.TargetEntryId != string.Empty)
                strTargetEntryId = e.TargetEntryId;
            else
                strTargetEntryId = e.EntryId;

            try
            {
                logIO.WriteTrace("OLChanged_Handler: NetID: " + e.FolderId + " CreatedBy: " + e.NetworkId + " RecordID: " + e.RecordId + " EntryId: " + e.EntryId + " TargetEntryId: " + e.TargetEntryId);

                SyncInfo sInfo = SyncInfo.Instance;

                #region Get OL Network and check permissions
                OLNetwork olnetwork = sInfo.GetOLNetworkByID(e.NetworkId);
                if (olnetwork == null)
                {
                    logIO.WriteTrace("OLChanged_Handler: Network not found", true);
                    return false;
                }
                string strDateCreated = DateIO.GetDateAsString1();

                // canCommit is decided the same way as in the add handler, but from DeleteAllowed
                // and DeleteOwnAllowed. A role without DeleteAllowed commits only when it has
                // DeleteOwnAllowed and the loaded record was created by this peer.
                bool canCommit = true;
                OLVersionDBItem oLVersionDBItem = null;

                //Check if peer is not allowed to delete item
                if (!SyncInfo.Instance.OLPermissionsOf(olnetwork.ThisPeer.Role).DeleteAllowed)
                {
                    canCommit = false;

                    //Check if peer is allowed to overwrite own
                    if (SyncInfo.Instance.OLPermissionsOf(olnetwork.ThisPeer.Role).DeleteOwnAllowed)
                    {
                        oLVersionDBItem = new OLVersionDBItem(SyncInfo.Instance.OLProcessor, e.NetworkId, e.RecordId);

                        //Check item creator
                        if (oLVersionDBItem.Loaded && oLVersionDBItem.CreatedBy == SyncInfo.Instance.ThisPeer.PeerID)
                            canCommit = true;
                    }
                }

                //peer does not have enough rights, send him a conflict message and do not sync
                if (!canCommit)
                {
                    var olf = olnetwork.GetFolderById(e.FolderId);
                    SyncInfo.Instance.UnpermittedOperations.AddOutlookOperation(
                        OutlookOperation.DeleteItem,
                        olnetwork.NetworkName,
                        (olf == null) ? string.Empty : olf.FolderName);

                    SyncInfo.Instance.InfoLog.WriteTrace("OLChanged_Handler: User is not allowed to delete item on folder "
                        + olnetwork.NetworkName + ", conflict message will be sent.");

                    // The restore result picks the branch below. Either way the handler returns
                    // true without touching the version database or writing a request.
                    bool noConflictItemFound = RestoreItemFromRequest(
                        olnetwork,
                        sRequests,
                        e.FolderId,
                        strTargetEntryId,
                        e.RecordId,
                        false);

                    if (!noConflictItemFound)
                    {
                        SyncInfo.Instance.InfoLog.WriteTrace("Sending PreventItemCommitMessage");

                        //Send a message to peers to delete the new version
                        OLRequestItemMessage prevCommitMsg =
                            new OLRequestItemMessage(olnetwork.NetworkID, e.FolderId, e.RecordId);

                        if (prevCommitMsg.SendMessage())
                            SyncInfo.Instance.InfoLog.WriteTrace("PreventItemCommitMessage send");
                        else
                            SyncInfo.Instance.InfoLog.WriteTrace("Sending PreventItemCommitMessage failed");

                        // Unlike the add handler, this denied path writes no fingerprint after the
                        // version record is marked out of date.
                        oLVersionDBItem = MarkVersionOutOfDate(
                            oLVersionDBItem,
                            e.NetworkId,
                            e.RecordId,
                            e.FolderId,
                            strDateCreated,
                            Constants.SN_INITIALOBJECTID,
                            0);
                    }

                    return true;
                }
                #endregion

                // The record is cleared locally before any request is built. Its RecordId is
                // removed from the table for this folder and creator, and then its version
                // database row is deleted.
                logIO.WriteTrace("OLChanged_Handler: Del. RecordID "
                        + e.RecordId + " at NetID " + e.FolderId + " (CreatedBy: " + e.NetworkId + ")");
                olProcessor.RemoveRecordIDFromTable(e.RecordId, e.FolderId, e.NetworkId);
                SyncInfo.Instance.InfoLog.WriteTrace("OLChanged_Handler: Removing from OL-Version-Table (CreaterID: "
                    + e.NetworkId + ", RecordID " + e.RecordId + ")");
                olProcessor.OLVersionDBDeleteRecord(e.NetworkId, e.RecordId);

                // The special-type filter runs after the local rows are removed. A filtered
                // cancel, conflict, not-accepted or sync-message item is therefore gone locally,
                // but no deletion request reaches the share.
                if (!syncInfo.IniData.SyncSpecialMessageTypesEnabled)
                {
                    if ((e.SpecialEntryType == OLProcessor.Constants.ITEMCLASS_SN_CANCEL) ||
                        (e.SpecialEntryType == OLProcessor.Constants.ITEMCLASS_SN_CONFLICT) ||
                        (e.SpecialEntryType == OLProcessor.Constants.ITEMCLASS_SN_NACCEPT) ||
                        (e.SpecialEntryType == OLProcessor.Constants.ITEMCLASS_SN_SYNCMSG))
                    {
                        SyncInfo.Instance.InfoLog.Write("OLChanged_Handler: Special msg type " + e.SpecialEntryType + " not permitted, skipping sync.");
                        return true;
                    }
                }

                //initial value
                string strPreferredFolderID = e.FolderId;
                //initial history
                ArrayList arrHistory = new ArrayList();

                OLRequestCacheEntry appOriginated = null;

                OLRequest olFoundRequest = null;
                // The history list in this handler starts empty, so the new request carries only
                // the entries copied from a complete earlier request, or none at all.
                string sSyncReqID = LocateRemovedRequest(
                    e.NetworkId,
                    e.RecordId,
                    ref appOriginated);

                // if there is data from another instance, open the request file
                if (sSyncReqID != string.Empty)
                {
                    olFoundRequest = new OLRequest(olnetwork.FileSharingPath +
                        System.IO.Path.DirectorySeparatorChar.ToString() + SyncInfo.GetRequestFilenamebyID(sSyncReqID));

                    // As in the add handler, only a loaded and completely transferred request
                    // supplies its folder and history. Anything else clears sSyncReqID and skips
                    // retirement.
                    if (olFoundRequest.Loaded && olFoundRequest.TransferredCompletely)
                    {
                        // Preferred folder of the request data should be used (if request data originated at another instance)
                        strPreferredFolderID = olFoundRequest.PreferredFolderID;

                        if (olFoundRequest.History != null)
                            for (int i = 0; i < olFoundRequest.History.Count; i++)
                                arrHistory.Add(olFoundRequest.History[i]);

                        logIO.WriteTrace("OLChanged_Handler: Found REQ " + olFoundRequest.RequestID + " already loaded from network.");
                    }
                    else
                    {
                        sSyncReqID = string.Empty;
                    }
                }

                // The request built below has version 0, an empty accessibility id, IsDeleted
                // true, Protected false and IsInitialSync false. Because no item is saved, only
                // the XML path is added to sRequests later.
                SyncInfo.Instance.InfoLog.WriteTrace("OLChanged_Handler: Creating SNREQ Type:" + OLRequest.SNRequestType.SNRequest.ToString() +
                        " ReqCreatedOn:" + strDateCreated + " CreatedBy:" + e.NetworkId + " RecordID:" + e.RecordId +
                        " PreferredFolder:" + strPreferredFolderID + " IsDeleted:" + true.ToString() +
                        " IsProtected:" + false.ToString() + " PreventMove:" + false.ToString() +
                        " IsInitialSync:" + false.ToString() + " History:" + arrHistory.ToString());

                //Create sync request
                OLRequest olRequest = new OLRequest(
                    OLRequest.SNRequestType.SNRequest,
					strDateCreated /*SyncCreatedOn*/,
					0 /*Version*/,
					e.NetworkId /*Peer*/,
					e.RecordId /*RecordId*/,
					strPreferredFolderID /*PreferredFolderId*/,
					string.Empty /*AccessibilityNetID*/,
					true /*IsDeleted*/,
					false /*Protected*/,
					false /*PreventMove*/,
					false /*IsInitialSync*/,
                    arrHistory); /*History*/

                string strSyncReqFilename = SyncInfo.GetRequestFilenamebyID(olRequest.RequestID);

                // The request is sent straight away without a file-existence check, since no MSG
                // file is part of a deletion request.
                olRequest.SendSyncRequest(
                    olnetwork.FileSharingPath + 
                    System.IO.Path.DirectorySeparatorChar.ToString() + 
                    strSyncReqFilename);

                logIO.WriteTrace("OLChanged_Handler: New Request XML-File path is: "
                    + olRequest.XMLFilePath);

                logIO.WriteClone(olRequest.XMLFilePath, "OLChanged_Handler:");

                //Add Request XMl-File path to Local-Row list
                sRequests.Add(olRequest.XMLFilePath);

                // An earlier request is retired the same way as in the add handler: taken off the
                // list and removed directly if this pass produced it, otherwise removed
                // completely, and then its cache entry is dropped.
                if (sSyncReqID != string.Empty)
                {
                    bool bDirectly = false;
                    if (sRequests.Contains(olFoundRequest.XMLFilePath))
                    {
                        sRequests.Remove(olFoundRequest.XMLFilePath);
                        bDirectly = true; //->call olrequest.removedirectly
                        if ((olFoundRequest.ItemAttached) && (olFoundRequest.MSGFilePath != null) && (olFoundRequest.MSGFilePath != String.Empty) && (sRequests.Contains(olFoundRequest.MSGFilePath)))
                            sRequests.Remove(olFoundRequest.MSGFilePath);
                    }

                    if (olFoundRequest.Loaded)
                    {
                        if (bDirectly)
                            olFoundRequest.RemoveDirectly(olnetwork);
                        else
                            olFoundRequest.RemoveComplete(olnetwork);
                    }


                    RemovefromCache(e.NetworkId, sSyncReqID);
                }

                // The new entry is always cached as non-conflicting here. The appOriginated value
                // filled by LocateRemovedRequest is not read in this handler.
                AddtoCache(e.NetworkId, olRequest.RequestID, e.RecordId, false/*IsConflict*/,
                    true/*ProcessComplete*/, true/*ConflictProcessed*/,
                    string.Empty /*targetEntryId*/, string.Empty /*reqEntryId*/);
                return true;
            }
            catch (System.Exception _ec)
            {
                logIO.Write("OLChanged_Handler: Exception: " + _ec, true);
                return false;
            }
        }
        #endregion

        #region Deleted Event Handler



        /// <summary>
        /// This handler follows the changed handler step by step, with two differences:
        /// RestoreItemFromRequest receives true as its final argument, and the deletion request is
        /// marked Protected.
        /// </summary>
        private bool OLDeleted_Handler(OLNotification e, StringCollection sRequests)
        {
            string strTargetEntryId;
            if (e.TargetEntryId != string.Empty)
                strTargetEntryId = e.TargetEntryId;
            else
                strTargetEntryId = e.EntryId;

            try
            {
                // This trace writes the raw EntryId and TargetEntryId, not the chosen
                // strTargetEntryId, so the log shows which id the notification carried.
                logIO.WriteTrace("OLDeleted_Handler: NetID: " + e.FolderId + " CreatedBy: " + e.NetworkId + " RecordID: " + e.RecordId + " EntryId: " + e.EntryId + " TargetEntryId: " + e.TargetEntryId);

                SyncInfo sInfo = SyncInfo.Instance;

                #region Get OL Network and check permissions

                OLNetwork olnetwork = sInfo.GetOLNetworkByID(e.NetworkId);
                if (olnetwork == null)
                {
                    logIO.WriteTrace("OLDeleted_Handler: Network not found", true);
                    return false;
                }

                string strDateCreated = DateIO.GetDateAsString1();

                // This is the same permission rule as the changed handler: without DeleteAllowed,
                // only a peer with DeleteOwnAllowed whose own record is found in the version
                // database may go on.
                bool canCommit = true;
                OLVersionDBItem oLVersionDBItem = null;

                //Check if peer is not allowed to delete item
                if (!SyncInfo.Instance.OLPermissionsOf(olnetwork.ThisPeer.Role).DeleteAllowed)
                {
                    canCommit = false;

                    //Check if peer is allowed to overwrite own
                    if (SyncInfo.Instance.OLPermissionsOf(olnetwork.ThisPeer.Role).DeleteOwnAllowed)
                    {
                        oLVersionDBItem = new OLVersionDBItem(SyncInfo.Instance.OLProcessor, e.NetworkId, e.RecordId);

                        //Check item creator
                        if (oLVersionDBItem.Loaded && oLVersionDBItem.CreatedBy == SyncInfo.Instance.ThisPeer.PeerID)
                            canCommit = true;
                    }
                }

                //peer does not have enough rights, send him a conflict message and do not sync
                if (!canCommit)
                {
                    var olf = olnetwork.GetFolderById(e.FolderId);
                    SyncInfo.Instance.UnpermittedOperations.AddOutlookOperation(
                        OutlookOperation.DeleteItem,
                         olnetwork.NetworkName,
                        (olf == null) ? string.Empty : olf.FolderName);

                    SyncInfo.Instance.InfoLog.WriteTrace("OLDeleted_Handler: User is not allowed to delete item on folder "
                        + olnetwork.NetworkName + ", conflict message will be sent.");

                    // The true here is the only argument that differs from the other two handlers'
                    // restore calls.
                    bool noConflictItemFound = RestoreItemFromRequest(
                        olnetwork,
                        sRequests,
                        e.FolderId,
                        strTargetEntryId,
                        e.RecordId,
                        true);

                    if (!noConflictItemFound)
                    {
                        // This message is traced as a delete rejection, but it is built and sent
                        // the same way as in the other handlers, and its result is logged with the
                        // commit wording.
                        SyncInfo.Instance.InfoLog.WriteTrace("Sending PreventItemDeleteMessage");

                        //Send a message to peers to reject deletion
                        OLRequestItemMessage prevCommitMsg =
                            new OLRequestItemMessage(olnetwork.NetworkID, e.FolderId, e.RecordId);

                        if (prevCommitMsg.SendMessage())
                            SyncInfo.Instance.InfoLog.WriteTrace("PreventItemCommitMessage send");
                        else
                            SyncInfo.Instance.InfoLog.WriteTrace("Sending PreventItemCommitMessage failed");

                        oLVersionDBItem = MarkVersionOutOfDate(
                            oLVersionDBItem,
                            e.NetworkId,
                            e.RecordId,
                            e.FolderId,
                            strDateCreated,
                            Constants.SN_INITIALOBJECTID,
                            0);
                    }

                    // As in the other handlers, a refused deletion returns true and leaves the
                    // local version row and the table entry in place.
                    return true;
                }
                #endregion

                logIO.WriteTrace("OLDeleted_Handler: Del. RecordID "
                        + e.RecordId + " at NetID " + e.FolderId + " (CreatedBy: " + e.NetworkId + ")");
                // The table entry and the version row are removed before the special-type check,
                // in the same order as in the changed handler.
                olProcessor.RemoveRecordIDFromTable(e.RecordId, e.FolderId, e.NetworkId);
                SyncInfo.Instance.InfoLog.WriteTrace("OLDeleted_Handler: Removing from OL-Version-Table (CreaterID: "
                    + e.NetworkId + ", RecordID " + e.RecordId + ")");
                olProcessor.OLVersionDBDeleteRecord(e.NetworkId, e.RecordId);

                // Filtered special types return true after the local removal, without sending a
                // request.
                if (!syncInfo.IniData.SyncSpecialMessageTypesEnabled)
                {
                    if ((e.SpecialEntryType == OLProcessor.Constants.ITEMCLASS_SN_CANCEL) ||
                        (e.SpecialEntryType == OLProcessor.Constants.ITEMCLASS_SN_CONFLICT) ||
                        (e.SpecialEntryType == OLProcessor.Constants.ITEMCLASS_SN_NACCEPT) ||
                        (e.SpecialEntryType == OLProcessor.Constants.ITEMCLASS_SN_SYNCMSG))
                    {
                        SyncInfo.Instance.InfoLog.Write("OLDeleted_Handler: Special msg type " + e.SpecialEntryType
                            + " not permitted, skipping sync.");
                        return true;
                    }
                }


                //initial value
                string strPreferredFolderID = e.FolderId;
                //initial history
                ArrayList arrHistory = new ArrayList();

                OLRequestCacheEntry appOriginated = null;

                OLRequest olFoundRequest = null;
                // LocateRemovedRequest is called with the creator and record ids. Its ref output
                // is filled but not used afterwards in this handler.
                string sSyncReqID = LocateRemovedRequest(
                    e.NetworkId,
                    e.RecordId,
                    ref appOriginated);

                // if there is data from another instance, open the request file
                if (sSyncReqID != string.Empty)
                {
                    olFoundRequest = new OLRequest(olnetwork.FileSharingPath +
                        System.IO.Path.DirectorySeparatorChar.ToString() +
                        SyncInfo.GetRequestFilenamebyID(sSyncReqID));

                    // If the earlier request is incomplete or failed to load, sSyncReqID is
                    // cleared, so the request built below uses the notification's folder and an
                    // empty history.
                    if (olFoundRequest.Loaded && olFoundRequest.TransferredCompletely)
                    {
                        // Preferred folder of the request data should be used (if request data originated at another instance)
                        strPreferredFolderID = olFoundRequest.PreferredFolderID;

                        if (olFoundRequest.History != null)
                            for (int i = 0; i < olFoundRequest.History.Count; i++)
                                arrHistory.Add(olFoundRequest.History[i]);

                        logIO.WriteTrace("OLDeleted_Handler: Found REQ "
                            + olFoundRequest.RequestID + " already loaded from network.");
                    }
                    else
                    {
                        sSyncReqID = string.Empty;
                    }
                }

                // The request built below differs from the changed handler's only in having
                // Protected set to true. Version 0, the empty accessibility id and IsDeleted true
                // are the same.
                SyncInfo.Instance.InfoLog.WriteTrace("OLDeleted_Handler: Creating SNREQ Type:"
                    + OLRequest.SNRequestType.SNRequest.ToString() + " ReqCreatedOn:" + strDateCreated +
                    " CreatedBy:" + e.NetworkId + " RecordID:" + e.RecordId
                    + " PreferredFolder:" + strPreferredFolderID + " IsDeleted:"
                    + true.ToString() + " IsProtected:" + true.ToString() + " PreventMove:" + false.ToString()
                    + " IsInitialSync:" + false.ToString() + " History:" + arrHistory.ToString());

                //Create sync request
                OLRequest olRequest = new OLRequest(
                    OLRequest.SNRequestType.SNRequest,
					strDateCreated /*SyncCreatedOn*/,
					0 /*Version*/,
					e.NetworkId /*Peer*/,
					e.RecordId /*RecordId*/,
					strPreferredFolderID /*PreferredFolderId*/,
					string.Empty /*AccessibilityNetID*/,
					true /*IsDeleted*/,
					true /*Protected*/,
					false /*PreventMove*/,
					false /*IsInitialSync*/,
                    arrHistory); /*History*/

                string strSyncReqFilename = SyncInfo.GetRequestFilenamebyID(olRequest.RequestID);

                // The request path is the share root, a separator and the file name derived from
                // the new request id. No MSG file accompanies it.
                olRequest.SendSyncRequest(olnetwork.FileSharingPath + System.IO.Path.DirectorySeparatorChar.ToString() + strSyncReqFilename);

                logIO.WriteTrace("OLDeleted_Handler: New Request XML-File path is: "
                    + olRequest.XMLFilePath);

                logIO.WriteClone(olRequest.XMLFilePath, "OLDeleted_Handler:");

                //Add Request XMl-File path to Local-Row list
                sRequests.Add(olRequest.XMLFilePath);

                // The earlier request's files are retired after the new request has been sent.
                // This way the record always has a request on the share at each step.
                if (sSyncReqID != string.Empty)
                {
                    bool bDirectly = false;
                    if (sRequests.Contains(olFoundRequest.XMLFilePath))
                    {
                        sRequests.Remove(olFoundRequest.XMLFilePath);
                        bDirectly = true; //->call olrequest.removedirectly
                        // The MSG path is removed from the list only when it belongs to an
                        // attached item, is non-empty and is listed.
                        if ((olFoundRequest.ItemAttached) && (olFoundRequest.MSGFilePath != null) && (olFoundRequest.MSGFilePath != String.Empty) && (sRequests.Contains(olFoundRequest.MSGFilePath)))
                            sRequests.Remove(olFoundRequest.MSGFilePath);
                    }

                    if (olFoundRequest.Loaded)
                    {
                        if (bDirectly)
                            olFoundRequest.RemoveDirectly(olnetwork);
                        else
                            olFoundRequest.RemoveComplete(olnetwork);
                    }


                    RemovefromCache(e.NetworkId, sSyncReqID);
                }

                // The new request is cached with IsConflict false, ProcessComplete and
                // ConflictProcessed true, and empty target and request entry ids.
                AddtoCache(e.NetworkId, olRequest.RequestID, e.RecordId, false/*IsConflict*/,
                    true/*ProcessComplete*/, true/*ConflictProcessed*/, string.Empty /*targetEntryId*/,
                    string.Empty /*reqEntryId*/);

                return true;

            }
            catch (System.Exception _e)
            {
                // Any failure inside the try is logged with the full exception text and reported
                // to the caller as false.
                logIO.Write("OLDeleted_Handler: Exception: " + _e.ToString(), true);
                return false;
            }
        }

        #endregion //OLDeleted_Handler
        #endregion //Sync Handlers
        #endregion //Event Handlers

    }
}
