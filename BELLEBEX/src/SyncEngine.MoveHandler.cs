/*
 * Handles a notification that a mail item was moved between folders of a shared network. It also
 * holds the startup steps around P2P setup, license checks, request watchers and loading results.
 * ProcessMoveNotification checks this peer's role permissions and picks one of three paths. If
 * adding is forbidden, the move is undone. If deleting is forbidden, the source item is restored
 * and the target copy is treated as a new addition. Otherwise the record is rebound to the new
 * folder and a fresh sync request is written that replaces any earlier pending request for the
 * same record. The processedFiles collection is passed in by the caller and is updated here as
 * request and attachment files are written or superseded.
 */
namespace BELLEBEX
{
	using System;
	using System.IO;
	using System.Net.Sockets;
	using System.Xml;
	using System.Xml.XPath;
	using System.Collections;
	using System.Collections.Specialized;
	using Microsoft.Win32;
	using System.Windows.Forms;
	using WIN = System.Windows;

	using BELVITOR;
	using BELLEBEX;
	using BELDADEX;

	using d=RentaLin.SnString;

	/// <summary>
	/// SyncEngine class definition
	/// </summary>
	public partial class SyncEngine
	{
		#region private processing function
		/// <summary>
		/// Returns true once the notification is handled, including when the move is reverted or an
		/// item is requested from its author. Returns false for an unknown network or when any
		/// exception is caught.
		/// </summary>
		private bool ProcessMoveNotification(OLNotification notification, StringCollection processedFiles)
		{
			// An empty TargetEntryId falls back to EntryId. This entry id is later used to remove
			// the target copy, map the record and take the fingerprint.
			string targetEntryId = notification.TargetEntryId != string.Empty ? notification.TargetEntryId : notification.EntryId;
			try
			{
				#region log here.
				logIO.WriteTrace(d.u(-1289661400)+notification.NetworkId+d.u(-1289661234)+notification.RecordId+d.u(-1289661188)+notification.FolderId+d.u(-1289661213)+notification.TargetFolderId+d.u(-1289661290)+notification.EntryId+d.u(-1289661306)+notification.TargetEntryId+d.u(-1289729506), false);		
				#endregion 

				#region Operations
				// A network id that is not known ends processing here, before any folder or record
				// is touched.
				OLNetwork targetNetwork = SyncInfo.Instance.GetOLNetworkByID(notification.NetworkId);
				if (targetNetwork == null)
				{
					logIO.WriteTrace(d.u(-1289659786), true);
					return false;
				}
				// One timestamp is shared by the version record and the new request, so both carry
				// the same creation time.
				string created = BELVITOR.DateIO.GetDateAsString1();
				OLProcessor.OLVersionDBItem versionItem = null;				
				OLFolder folder = null;
				
				// With no add permission the move is undone: the attempt is logged under the
				// target folder's name (empty if that folder is not found), the source copy is
				// restored and the target copy is removed.
				if (SyncInfo.Instance.OLPermissionsOf(targetNetwork.ThisPeer.Role).AddAllowed == false)
				{
					folder = targetNetwork.GetFolderById(notification.TargetFolderId);
					SyncInfo.Instance.UnpermittedOperations.AddOutlookOperation(BELDADEX.OutlookOperation.AddToFolder, 
						targetNetwork.NetworkName, folder==null?String.Empty:folder.FolderName);
				
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289661265)+targetNetwork.NetworkName+d.u(-1289662187), false);
					// searchExisting is false, so restoring uses only a stored request file and
					// does not search the store for a copy.
					bool itemCopied = RestoreItemFromRequest(
						targetNetwork, 
						processedFiles, 
						notification.FolderId, 
						targetEntryId, 
						notification.RecordId,
						false);
					// When no stored copy could be imported, the item is requested from its author
					// and the local version record is flagged out of date until it arrives.
					if (itemCopied == false)
					{
						#region Request item from author
						SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289661057)+notification.FolderId+d.u(-1289661159), false);
						OLRequestItemMessage requestItemMessage = new OLRequestItemMessage(
							targetNetwork.NetworkID,
							notification.FolderId,
							notification.RecordId);
						if (requestItemMessage.SendMessage() == true)
						{
							SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289661978), false);
						}
						else
						{
							SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289662074), false);								
						}
						
						// versionItem is still null here, so MarkVersionOutOfDate loads the record
						// itself; the zero version is used only if no record exists yet.
						versionItem = MarkVersionOutOfDate(
							versionItem, 
							notification.NetworkId, 
							notification.RecordId, 
							notification.FolderId, 
							created,
							d.u(-1289739807), 
							0);

						#endregion
					}
					else
					{
						SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289661057)+notification.FolderId+d.u(-1289660968), false);
					}
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289660987)+notification.TargetFolderId, false);
					// The target copy is removed whether or not the restore succeeded, and the
					// notification still counts as handled.
					SyncInfo.Instance.OLProcessor.RemoveItemByEntryID(targetEntryId, notification.TargetFolderId);
					return true;
				}

				
				// Delete permission is granted either outright or for own items only; an own item
				// is one whose loaded version record has CreatedBy equal to this peer's id.
				bool deleteAllowed=true;
				if (SyncInfo.Instance.OLPermissionsOf(targetNetwork.ThisPeer.Role).DeleteAllowed == false)
				{
					deleteAllowed = false;
					if (SyncInfo.Instance.OLPermissionsOf(targetNetwork.ThisPeer.Role).DeleteOwnAllowed == true)
					{
						versionItem = new OLProcessor.OLVersionDBItem(
							SyncInfo.Instance.OLProcessor,
							notification.NetworkId,
							notification.RecordId);
						// A missing version record leaves deleteAllowed false even when the role
						// may delete its own items.
						if (versionItem.Loaded==true && 
							versionItem.CreatedBy==SyncInfo.Instance.ThisPeer.PeerID)
						{
							deleteAllowed = true;
						}
					}
				}
				// With no delete permission the source item is restored and the copy in the target
				// folder is kept and handled as a new addition.
				if (deleteAllowed == false)
				{
					folder = targetNetwork.GetFolderById(notification.FolderId);
					SyncInfo.Instance.UnpermittedOperations.AddOutlookOperation(BELDADEX.OutlookOperation.RemoveFromFolder, 
						targetNetwork.NetworkName, folder==null?String.Empty:folder.FolderName);
				
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289660960)+targetNetwork.NetworkName+d.u(-1289662187), false);
					bool itemCopied = RestoreItemFromRequest(
						targetNetwork, 
						processedFiles, 
						notification.FolderId, 
						targetEntryId, 
						notification.RecordId,
						false);
					if (itemCopied == false)
					{
						#region Request item from author
						SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289662165), false);
						OLRequestItemMessage requestItemMessage = new OLRequestItemMessage(
							targetNetwork.NetworkID,
							notification.FolderId,
							notification.RecordId);
						if (requestItemMessage.SendMessage() == true)
						{
							SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289661978), false);
						}
						else
						{
							SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289662074), false);								
						}
						versionItem = MarkVersionOutOfDate(
							versionItem, 
							notification.NetworkId, 
							notification.RecordId, 
							notification.FolderId, 
							created,
							d.u(-1289739807), 
							0);
						#endregion
					}
					// The caller's notification object is changed in place so OLAdded_Handler sees
					// the target folder and target entry as the added item.
					notification.FolderId = notification.TargetFolderId;
					notification.EntryId = targetEntryId;
					return OLAdded_Handler(notification, processedFiles);
				}

				// Permitted move: the record id is remapped from the old folder to the target
				// entry and folder before the version and request work below.
				UpdateMovedRecord(
					notification.NetworkId, 
					notification.RecordId, 
					notification.FolderId, 
					notification.TargetFolderId, 
					targetEntryId);			
				#endregion

				#region Version management
				// An existing version record keeps its version; otherwise a new one is created
				// with version 0, marked up to date, and fingerprinted from the target entry.
				int version = 0;
				OLProcessor.OLVersionDBItem recordIdItem = new OLProcessor.OLVersionDBItem(
					SyncInfo.Instance.OLProcessor, 
					notification.NetworkId,
					notification.RecordId);
				if (recordIdItem.Loaded == true)
				{
					version = recordIdItem.Version;
				}
				else
				{
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289703193)+notification.NetworkId+d.u(-1289695867)+notification.RecordId+d.u(-1289700109)+
						notification.TargetFolderId+d.u(-1289703245)+created+d.u(-1289660847)+version.ToString()+d.u(-1289703093), false);					

					recordIdItem = new OLProcessor.OLVersionDBItem(
						notification.NetworkId,
						notification.RecordId,
						notification.TargetFolderId,
						created,
						d.u(-1289739807), 
						version, 
						0,
						OLProcessor.OLVersionDBItem.GetInitialHistory(created, SyncInfo.Instance.ThisPeer.PeerID, version));
					recordIdItem.AddRecord(SyncInfo.Instance.OLProcessor);
					recordIdItem.GetAndWriteFingerprint(SyncInfo.Instance.OLProcessor, targetEntryId);
				}
				#endregion

				// When syncing of special message types is off, the four listed special types stop
				// here after the record has already been remapped, so no request is written for
				// them.
				if (syncInfo.IniData.SyncSpecialMessageTypesEnabled == false)
				{
					if (notification.SpecialEntryType == d.u(-1289661622) ||
						notification.SpecialEntryType == d.u(-1289661571) ||
						notification.SpecialEntryType == d.u(-1289661593) ||
						notification.SpecialEntryType == d.u(-1289661687))
					{
						SyncInfo.Instance.InfoLog.Write(d.u(-1289661646)+notification.SpecialEntryType+d.u(-1289661003), false);
						return true;
					}
				}			

				#region Get the previous request
				// Defaults for a record with no earlier request: the preferred folder is the
				// source folder, nothing attached and an empty history.
				string preferredFolderId = notification.FolderId;
				bool itemAttached=false;
				ArrayList history = new ArrayList();
				OLRequestCacheEntry cacheEntry = null;

				OLRequest previousRequest=null;
				// LocateRemovedRequest returns an empty id when no earlier request exists and
				// fills cacheEntry by reference.
				string previousRequestId = LocateRemovedRequest(notification.NetworkId, 
					notification.RecordId, 
					ref cacheEntry);
				if (previousRequestId != System.String.Empty)
				{
					previousRequest = new OLRequest(targetNetwork.FileSharingPath + System.IO.Path.DirectorySeparatorChar + 
						SyncInfo.GetRequestFilenamebyID(previousRequestId));
					// Only a loaded, completely transferred earlier request is reused; otherwise
					// its id is cleared so the rest of the method treats the record as having no
					// earlier request.
					if (previousRequest.Loaded == true && previousRequest.TransferredCompletely == true)
					{
						// Carrying the preferred folder over keeps the first origin across
						// repeated moves. For example, a move A to B gets preferred folder A; a
						// later move B to C finds that request and still sends A.
						preferredFolderId = previousRequest.PreferredFolderID;
						if(previousRequest.History != null)
						{
							for (int index=0; index<previousRequest.History.Count; index++)
							{
								history.Add(previousRequest.History[index]);
							}
						}
						itemAttached = previousRequest.ItemAttached;
						logIO.WriteTrace(d.u(-1289660430)
							+previousRequest.RequestID+d.u(-1289660715), false);
					}
					else
					{
						previousRequestId = string.Empty;
					}
				}
				#endregion

				SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289695807)+OLRequest.SNRequestType.SNRequest.ToString()+d.u(-1289661550)+created+d.u(-1289695773)+version.ToString()+d.u(-1289695855)+notification.NetworkId+d.u(-1289695867)+notification.RecordId+
					d.u(-1289695830)+preferredFolderId+d.u(-1289702573)+notification.TargetFolderId+d.u(-1289698730)+false.ToString()+d.u(-1289698695)+false.ToString()+d.u(-1289698716)+false.ToString()+d.u(-1289698802)+
					itemAttached.ToString()+d.u(-1289698761)+history.ToString()+d.u(-1289729506), false);
				// The new request carries the target folder as its folder, the preferred folder
				// and history gathered above, and the attachment flag copied from the earlier
				// request.
				OLRequest newRequest = new OLRequest(
					OLRequest.SNRequestType.SNRequest, 
					created, 
					version, 
					notification.NetworkId, 
					notification.RecordId, 
					preferredFolderId, 
					notification.TargetFolderId, 
					false, 
					false, 
					false, 
					itemAttached, 
					history);

				string requestFileName  = SyncInfo.GetRequestFilenamebyID(newRequest.RequestID);
				logIO.WriteTrace(d.u(-1289699395)+targetNetwork.FileSharingPath+System.IO.Path.DirectorySeparatorChar+requestFileName+d.u(-1289729506), false);
				// The request is written under the network's file sharing path, copied to the log,
				// and its path is recorded in processedFiles.
				newRequest.SendSyncRequest(targetNetwork.FileSharingPath+System.IO.Path.DirectorySeparatorChar+requestFileName);
				logIO.WriteClone(newRequest.XMLFilePath, d.u(-1289663978));
				processedFiles.Add(newRequest.XMLFilePath);

				// The earlier request is superseded: its XML and attached item files are dropped
				// from processedFiles when listed there. Whether that happened decides between
				// RemoveDirectly and RemoveComplete.
				if (previousRequestId!=string.Empty)
				{
					bool removedFromProcessed=false;
					if (processedFiles.Contains(previousRequest.XMLFilePath) == true)
					{
						processedFiles.Remove(previousRequest.XMLFilePath);
						removedFromProcessed=true;
						if (previousRequest.ItemAttached == true && 
							previousRequest.MSGFilePath != null &&
							previousRequest.MSGFilePath != string.Empty &&
							processedFiles.Contains(previousRequest.MSGFilePath) == true)
						{
							processedFiles.Remove(previousRequest.MSGFilePath);
						}
					}
					
					if (previousRequest.Loaded == true)
					{
						#region Copy attachements
						// The earlier request's attachment file is copied, overwriting, to the new
						// request's name with the same extension. If the source file is missing,
						// File.Copy throws and the outer catch returns false after the new request
						// has already been written.
						if (itemAttached == true)
						{
							string fileName2=targetNetwork.FileSharingPath+System.IO.Path.DirectorySeparatorChar+System.IO.Path.ChangeExtension(SyncInfo.GetRequestFilenamebyID(previousRequestId), d.u(-1289698600));
							string filename1=targetNetwork.FileSharingPath+System.IO.Path.DirectorySeparatorChar+System.IO.Path.ChangeExtension(requestFileName, d.u(-1289698600));
							System.IO.File.Copy(fileName2, filename1, true);
							processedFiles.Add(targetNetwork.FileSharingPath+System.IO.Path.DirectorySeparatorChar+System.IO.Path.ChangeExtension(requestFileName, d.u(-1289698600)));
						}
						#endregion

						if (removedFromProcessed == true)
						{
							previousRequest.RemoveDirectly(targetNetwork);
						}
						else
						{
							previousRequest.RemoveComplete(targetNetwork);
						}
					}
					RemovefromCache(notification.NetworkId, previousRequestId);
				}
				// The new cache entry inherits the conflict flag of the entry it replaces; a
				// conflicting record is checked again against this peer's responses.
				if (previousRequestId!=string.Empty)
				{
					AddtoCache(notification.NetworkId, newRequest.RequestID, notification.RecordId, cacheEntry.IsConflict, true, true, string.Empty, string.Empty);
					if (cacheEntry.IsConflict == true)
					{
						olConflictManagement.CheckForNewConflict(this.ownResponses, newRequest);
					}
				}
				else
				{
					// Without an earlier request the record enters the cache as not in conflict.
					AddtoCache(notification.NetworkId, newRequest.RequestID, notification.RecordId, false, true, true, String.Empty, String.Empty);
				}
				return true;
			}
			catch (Exception ex)
			{
				// Steps already done before the exception, such as remapping or writing the
				// request, are not undone.
				logIO.Write(d.u(-1289663949)+ex.ToString(), true);
				return false;				
			}		
		}
		/// <summary>
		/// Loads the version record when none is passed in. It flags a loaded record as out of
		/// date, or creates a new one already flagged, with an initial history. The folder,
		/// created, createdBy and version arguments are used only when creating, and the returned
		/// item lets callers reuse it.
		/// </summary>
		private OLProcessor.OLVersionDBItem MarkVersionOutOfDate(OLProcessor.OLVersionDBItem versionItem, 
			string networkId, string recordId, string folderId, string created, string createdBy, int version)
		{
			if (versionItem == null)
			{
				versionItem = new OLProcessor.OLVersionDBItem(
					SyncInfo.Instance.OLProcessor, 
					networkId,
					recordId);
			}
			if (versionItem.Loaded==true)
			{
				versionItem.OutOfDate = 1; // mark as out of date
				versionItem.UpdateRecord(SyncInfo.Instance.OLProcessor, true);
			}
			else
			{
				SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289703193)+
					networkId+d.u(-1289695867)+
					recordId+d.u(-1289700109)+
					folderId+d.u(-1289703245)+
					created+d.u(-1289703257)+
					createdBy+d.u(-1289695773)+
					version.ToString()+d.u(-1289663798), false);
				versionItem = new OLProcessor.OLVersionDBItem(
					networkId,
					recordId,
					folderId,
					created,
					createdBy,
					version,
					1,
					OLProcessor.OLVersionDBItem.GetInitialHistory(
					created, 
					createdBy, 
					version));
				versionItem.AddRecord(SyncInfo.Instance.OLProcessor);
			}
			return versionItem;
		}
		/// <summary>
		/// Tries up to two ways to restore an item into folderId and returns true only if one
		/// succeeds. With searchExisting, it first searches for and copies the entry and remaps the
		/// record to the found id. Then it imports the item file kept beside a removed request and
		/// brings the version record up to date.
		/// </summary>
		private bool RestoreItemFromRequest(OLNetwork targetNetwork, StringCollection processedFiles, string folderId, string entryId, string recordId, bool searchExisting)
		{
			#region Try to search the new id
			if (searchExisting == true)
			{
				OLProcessor.OLVersionDBItem existingItem = new OLProcessor.OLVersionDBItem(
					SyncInfo.Instance.OLProcessor,
					targetNetwork.NetworkID,
					recordId);
				// The search runs only when there is no version record or the record is not
				// flagged out of date.
				if (existingItem.Loaded == false || existingItem.OutOfDate == 0)
				{
					string foundEntryId = string.Empty;
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289663748), false);
					if (SyncInfo.Instance.OLProcessor.SearchAndCopyOLEntry(
						targetNetwork.NetworkID,
						entryId,
						folderId, 						
						out foundEntryId) == true)
					{
						// A true result with a null or empty found id falls through to the
						// request-file restore.
						if (foundEntryId != null)
						{					
							if (foundEntryId != string.Empty)
							{
								// Object found - copy it and replace the old one
								SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289663867), false);
								SyncInfo.Instance.OLProcessor.RemoveRecordIDFromTable(recordId, folderId, targetNetwork.NetworkID);
								SyncInfo.Instance.OLProcessor.AddRecordIDToTable(foundEntryId, recordId, folderId, targetNetwork.NetworkID, true);
								return true;
							}
						}
					}
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289663663), false);
				}
			}
			#endregion			

			#region Restore item from request file			
			bool itemCopied = false;
			string requestId = String.Empty;
			// The restore needs both the request file and its companion file with the changed
			// extension; if either is missing, the result stays false.
			if (LocateRemovedO2ORequest(targetNetwork, recordId, null, ref requestId) == true)
			{
				SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289663632), false);
				string fileName = targetNetwork.FileSharingPath+System.IO.Path.DirectorySeparatorChar+
					SyncInfo.GetRequestFilenamebyID(requestId);
				string fileName2 = System.IO.Path.ChangeExtension(fileName, d.u(-1289663682));
				if (System.IO.File.Exists(fileName)==true && System.IO.File.Exists(fileName2)==true)
				{
					OLRequest requestObject = new OLRequest(fileName);
					if (requestObject.Loaded == false)
					{
						// An unreadable request returns false before anything is imported or
						// removed.
						return itemCopied;
					}
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289663692), false);
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289663551), false);
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289663606)+fileName2+d.u(-1289700109)+folderId+d.u(-1289663567)+recordId+d.u(-1289664387), false);

					string newEntryId = 
						SyncInfo.Instance.OLProcessor.ImportMSGtoFolder(
						fileName2, 
						folderId,
						true,
						true,
						recordId,
						true,
						false);

					logIO.WriteTrace(d.u(-1289699952)+entryId+d.u(-1289700109)+folderId+d.u(-1289729506), false);					
					// The old entry is removed only after the import returns, so an exception
					// during the import leaves it in place.
					olProcessor.RemoveItemCompleteByEntryID(entryId, folderId);
					logIO.WriteTrace(d.u(-1289664492), false);

					OLProcessor.OLVersionDBItem dbItem = new OLProcessor.OLVersionDBItem(
						SyncInfo.Instance.OLProcessor,
						targetNetwork.NetworkID,
						recordId); 
					if (dbItem.Loaded==true)
					{
						dbItem.OutOfDate = 0; // mark as up to date
						// Example: record version 3, request version 5 adds 5 to history and sets
						// the version to 5. A request version of -1 adds history but keeps 3.
						if (dbItem.Version != requestObject.Version)
						{
							dbItem.AddToHistory(requestObject.Version, requestObject.AuthorID, requestObject.RequestCreated);
							if (requestObject.Version != -1)
							{
								dbItem.Version = requestObject.Version;
							}
							dbItem.UpdateRecord(SyncInfo.Instance.OLProcessor, false);
						}
						else
						{
							dbItem.UpdateRecord(SyncInfo.Instance.OLProcessor, true);
						}
					}
					else
					{
						// For a new record, version -1 is stored as 0. The request's author
						// becomes CreatedBy only for add-only requests; otherwise the fixed
						// creator text is used.
						if (requestObject.Version == -1)
						{
							requestObject.Version = 0;
						}
						string createdBy=d.u(-1289739807);
						if (requestObject.AddOnlyFlag == true)
						{
							createdBy = requestObject.AuthorID;
						}
						SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289703193)+
							targetNetwork.NetworkID+d.u(-1289695867)+
							recordId+d.u(-1289700109)+
							folderId+d.u(-1289703245)+
							requestObject.RequestCreated+d.u(-1289703257)+
							createdBy+d.u(-1289695773)+
							requestObject.Version.ToString()+d.u(-1289703093), false);
						dbItem = new OLProcessor.OLVersionDBItem(
							targetNetwork.NetworkID,
							recordId,
							folderId,
							requestObject.RequestCreated,
							createdBy,
							requestObject.Version, 
							0,
							OLProcessor.OLVersionDBItem.GetInitialHistory(
							requestObject.RequestCreated, 
							createdBy,
							requestObject.Version));
						dbItem.AddRecord(SyncInfo.Instance.OLProcessor);
					}
					// The fingerprint is taken from the newly imported entry, not the removed one.
					dbItem.GetAndWriteFingerprint(SyncInfo.Instance.OLProcessor, newEntryId);
					
					itemCopied = true;
				}
				else
				{
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289664464), false);																			
				}
			}
			else
			{
				itemCopied = false;
			}
			return itemCopied;
			#endregion			
		}
		/// <summary>
		/// Returns the first sent sync message whose text contains a fixed marker plus all three
		/// given texts, or null if none matches. Each text is parsed with LoadXml first, so
		/// malformed XML throws out of this method. IndexOf of an empty string returns 0, so an
		/// empty argument matches every message.
		/// </summary>
		private P2PProcessor.SyncMessage FindSentSyncMessage(string firstText, string secondText, string networkID)
		{
			ArrayList sentMessages = SyncInfo.Instance.P2PProcessor.GetSentSyncMessages();
			foreach(P2PProcessor.SyncMessage syncMessage in sentMessages)
			{
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(syncMessage.Text);
				if (syncMessage.Text.IndexOf(d.u(-1289712921))!=-1
					&& syncMessage.Text.IndexOf(firstText)!=-1
					&& syncMessage.Text.IndexOf(secondText)!=-1
					&& syncMessage.Text.IndexOf(networkID)!=-1)
				{
					return syncMessage;
				}
			}
			return null;
		}

		/// <summary>
		/// Moves the record-to-entry mapping from the old folder to the new entry and folder. It
		/// then updates the version record's folder only when that record exists and the folder
		/// actually differs.
		/// </summary>
		private void  UpdateMovedRecord(
			string networkID,
			string recordId, 
			string oldFolderId,
			string newFolderId,
			string newEntryId)			
		{
			SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289664317)+networkID+d.u(-1289664279)
				+recordId+d.u(-1289664353)+oldFolderId
				+d.u(-1289664384)+newFolderId
				+d.u(-1289664343)+newEntryId+d.u(-1289729506), false);
			olProcessor.RemoveRecordIDFromTable(recordId, oldFolderId, networkID);
			olProcessor.AddRecordIDToTable(newEntryId, recordId, newFolderId, networkID, true);

			// also update the folderId in the dbItem
			OLProcessor.OLVersionDBItem dbItem = new OLProcessor.OLVersionDBItem(
				SyncInfo.Instance.OLProcessor,
				networkID,
				recordId);
			if(dbItem.Loaded==true)
			{
				if (dbItem.FolderID != newFolderId)
				{
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289664165)+newFolderId+d.u(-1289664180)+networkID, false);				
					dbItem.FolderID = newFolderId;
					dbItem.UpdateRecord(SyncInfo.Instance.OLProcessor, true);
				}
			}
		}
		/// <summary>
		/// Runs only when both entry ids are non-empty and different. It finds the record by the
		/// old entry in the hinted folder, falling back to GetRecordIDFromSN with the folder
		/// cleared and filled by reference. The same folder is passed as old and new, so only the
		/// entry id changes.
		/// </summary>
		private void UpdateMovedEntry( string networkID, string folderIdHint, string oldEntryId, string newEntryId)
		{
			if (oldEntryId != string.Empty && newEntryId != string.Empty)
			{
				if (newEntryId != oldEntryId)
				{					
					string folderId = folderIdHint;
					string recordID = SyncInfo.Instance.OLProcessor.GetRecordIDByEntryID(oldEntryId, folderId, networkID);
					if (recordID==null || recordID==string.Empty)
					{
						folderId=string.Empty;
						recordID = GetRecordIDFromSN(oldEntryId, networkID, ref folderId);
					}
					if (recordID!=null && recordID!=string.Empty)
					{
						SyncInfo.Instance.InfoLog.Write(d.u(-1289664158)+oldEntryId+d.u(-1289683274)+newEntryId, false);
						UpdateMovedRecord(networkID, recordID, folderId, folderId, newEntryId);
					}
				}
			}
		}
		#endregion
		/// <summary>
		/// Deletes every notification file whose parsed network id matches and ignores delete
		/// errors. It then lists the folder again so CountOfNotifications reflects any files that
		/// could not be deleted. If the folder is missing, the count is left unchanged.
		/// </summary>
		private void DeleteNetworkNotifications(string networkID)
		{
			if (System.IO.Directory.Exists(syncInfo.IniData.NotificationPath) == true)
			{				
				string[] notificationFiles = System.IO.Directory.GetFiles(syncInfo.IniData.NotificationPath, d.u(-1289723278));
				foreach(string notificationFile in notificationFiles)
				{
					OLNotification notification = new OLNotification(notificationFile);
					if (notification.NetworkId == networkID)
					{
						try
						{
							FileIO.DeleteFileComplete(notificationFile);
						}
						catch {}
					}
				}
				notificationFiles = System.IO.Directory.GetFiles(syncInfo.IniData.NotificationPath, d.u(-1289723278));
				CountOfNotifications = notificationFiles.Length;
			}
		}	

		/// <summary>
		/// Skipped, reporting success, when NoSound is set and the mutex flag is on. P2P is
		/// initialised before the networks; in service mode environment and license stats are
		/// recorded and saved. Any exception, including a failed cast of the processor, returns
		/// false and is logged unless the log level is NONE.
		/// </summary>
		private bool InitP2PStep(LogIO.LOGLEVELS logLevel, bool isService, bool NoSound)
		{
			if (NoSound == true && this.snMutexOn == true)
			{
				return true;
			}
			try
			{
				activity=d.u(-1289664255);
				logIO.WriteToBuffer(activity);

				SyncInfo.Instance.InitP2P(false);

				activity=d.u(-1289664210);
				logIO.WriteToBuffer(activity);

				SyncInfo.Instance.InitNetworks(false);
				P2PProcessor.P2PProcessor processor = (P2PProcessor.P2PProcessor)SyncInfo.Instance.P2PProcessor;
                processor.AppLog = SyncInfo.Instance.InfoLog;

				if (isService == true)
				{
					SyncInfo.Instance.P2PProcessor.UpdateStat(d.u(-1289664050), SyncInfo.Instance.OsVersion, true);
					SyncInfo.Instance.P2PProcessor.UpdateStat(d.u(-1289664002), SyncInfo.Instance.NetVersion, true);
					SyncInfo.Instance.P2PProcessor.UpdateStat(d.u(-1289664019), SyncInfo.Instance.OlVersion, true);
					SyncInfo.Instance.P2PProcessor.UpdateStat(d.u(-1289664112), SyncInfo.Instance.OutlookInstalled.ToString(), true);
					SyncInfo.Instance.P2PProcessor.UpdateStat(d.u(-1289664071), SyncInfo.Instance.SnVersion, true);
					SyncInfo.Instance.P2PProcessor.UpdateStat(d.u(-1289692726), 
						SyncInfo.Instance.LicenseInfo.ProductName+d.u(-1289664087)+
						SyncInfo.Instance.LicenseInfo.IsTrial.ToString()+d.u(-1289729506), true);
					SyncInfo.Instance.P2PProcessor.UpdateStat(d.u(-1289662886), SyncInfo.Instance.OLNetworks.Count.ToString(), true);
					SyncInfo.Instance.P2PProcessor.UpdateStat(d.u(-1289662910), SyncInfo.Instance.FSNetworks.Count.ToString(), true);
					SyncInfo.Instance.P2PProcessor.UpdateStat(d.u(-1289662870), SyncInfo.Instance.P2PState.GetStoreAndForward().ToString(), true);
					SyncInfo.Instance.P2PProcessor.UpdateStat(d.u(-1289662955), SyncInfo.Instance.IniData.SearchForUpdate.ToString(), true);
					SyncInfo.Instance.P2PProcessor.SaveStats();
				}
				return true;
			}
			catch (Exception ex)
			{
				if (logLevel != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289662928)+ex.ToString(), true);
				}
				return false;
			}
		}
		/// <summary>
		/// Also skipped when started by the service. An exception from the license check becomes
		/// false and is logged unless the level is NONE.
		/// </summary>
		private bool CheckLicense(LogIO.LOGLEVELS logLevel, bool isService, bool NoSound)
		{
			if (NoSound == true && this.snMutexOn == true)
			{
				return true;
			}
			if (BELDADEX.MiscIO.startedByService == true)
			{
				return true;
			}
			try
			{
				activity=d.u(-1289662767);
				logIO.WriteToBuffer(activity);
				SyncInfo.Instance.LicenseLogic.CheckLicense();
				return true;
			}
			catch (Exception ex)
			{
				if (logLevel != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289662735)+ex.ToString(), true);
				}
				return false;
			}
		}
		/// <summary>
		/// Builds the request watchers; the success trace is written only at NORMAL or VERBOSE
		/// level.
		/// </summary>
		private bool InitRequestWatchersStep(LogIO.LOGLEVELS logLevel, bool isService, bool NoSound)
		{
			if (NoSound == true && this.snMutexOn == true)
			{
				return true;
			}
			try
			{
				activity=d.u(-1289662830);
				logIO.WriteToBuffer(activity);				
				
				InitRequestWatchers();

				if (logLevel == LogIO.LOGLEVELS.NORMAL ||logLevel == LogIO.LOGLEVELS.VERBOSE)
				{
					logIO.WriteTrace(d.u(-1289662805), false);					

				}
				return true;
			}
			catch (Exception ex)
			{
				if (logLevel != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289662646)+ex.ToString(), true);
				}
				return false;
			}
		}
		/// <summary>
		/// Loads results; the success trace goes to the info log only at NORMAL or VERBOSE, while
		/// failures go to logIO unless the level is NONE.
		/// </summary>
		private bool ProcessNetworksStep(LogIO.LOGLEVELS logLevel, bool isService, bool NoSound)
		{
			if (NoSound == true && this.snMutexOn == true)
			{
				return true;
			}
			try
			{
				activity=d.u(-1289662610);
				logIO.WriteToBuffer(activity);				
				
				LoadResults();

				if (logLevel == LogIO.LOGLEVELS.NORMAL ||logLevel == LogIO.LOGLEVELS.VERBOSE)
				{
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289662705), false);					
				}
				return true;
			}
			catch (Exception ex)
			{
				if (logLevel != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289662672)+ex.ToString(), true);
				}
				return false;
			}
		}
	}
}
