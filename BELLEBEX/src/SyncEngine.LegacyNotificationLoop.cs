/*
 * Drains the queue of Outlook notices: each cached notice is first passed to SyncFile, then sent
 * by message type to a record or folder handler, and its notice file is then deleted. Paths to
 * share are gathered per network in a StringCollection, flushed through ShareFiles whenever one
 * grows past 50 and again for every network when the pass ends. AddRecord gives a newly added item
 * a record id, an id table row and a version entry, then calls SendSyncRequest, which writes the
 * item and a request file into the network's sharing folder. If the item file cannot be written,
 * SendSyncRequest removes those table and version entries again. The notice cache is cleared and
 * isSyncRunning reset in finally, even when an exception escapes.
 */
using System;
using System.IO; 
using System.Collections; 
using System.Collections.Specialized; 

using BELVITOR;
using BELDADEX;
using OLProcessor;


namespace BELLEBEX 
{
	public partial class SyncEngine 
	{
		/// <summary>
		/// processes outlook events indicated by user
		/// </summary>
		private void Process() 
		{
			// The loop body ends with an unconditional break, so each call makes exactly one pass
			// over the notice cache.
			while (true)
			{	
				// Stays true for the whole pass; the finally block sets it back to false however
				// the pass ends.
				isSyncRunning=true;

				//< dictionary: ids of networks that were shared > 
				OLNotification notification=null;
				bool success;
				// Maps each network id to the file paths that still have to be shared for that
				// network; only networks known when the pass starts get an entry.
				Hashtable results = new Hashtable();
				ArrayList networks = SyncInfo.Instance.OLNetworks;

				// The list is locked while the empty per-network collections are built.
				lock (networks)
				{
					foreach (OLNetwork olnetwork in SyncInfo.Instance.OLNetworks)
						results.Add(olnetwork.NetworkID,new StringCollection());
				}

				try
				{
					//< process outlook actions > 
					lock(notificationCache)
					{
						foreach (OLNotification notification2 in notificationCache)
						{
							notification2.Processed=false;
							// Kept outside the loop so the outer catch knows which notice was
							// being handled when an exception escaped.
							notification=notification2;

							//< sync >
							success=SyncFile(notification2);

							// SyncFile may already mark the notice processed, in which case no
							// handler runs; if SyncFile fails, the switch is skipped and the
							// notice goes to the unprocessed path below.
							if (success && !notification2.Processed)
							{
								//< record > 
								switch (notification2.MessageType) 
								{				
									// Both backup message types count as handled once they are
									// logged; no record work is done for them.
									case constants.OLEVENT_RECORDEDIT_BACKUP:
									case constants.OLEVENT_RECORDEDIT_BACKUPCREATE:
										SyncInfo.Instance.InfoLog.WriteTrace("backup created.",false);
										notification2.Processed=true;
										break;

									case constants.OLEVENT_RECORDEDIT_RECORDADD:
										// Each record handler receives its network's share
										// collection so the files it creates are sent in the next
										// batch.
										notification2.Processed=AddRecord(notification2,(StringCollection) results[notification2.NetworkId]);
										break;

									case constants.OLEVENT_RECORDEDIT_RECORDCREATE:
										notification2.Processed=OLAdded_Handler(notification2,(StringCollection) results[notification2.NetworkId]);
										break;

									case constants.OLEVENT_RECORDEDIT_RECORDEDIT:
									case constants.OLEVENT_RECORDEDIT_RECORDMOVE:
										notification2.Processed=OLChanged_Handler(notification2, (StringCollection) results[notification2.NetworkId]);
										break;

									case constants.OLEVENT_RECORDEDIT_RECORDDELETE:
										notification2.Processed=OLDeleted_Handler(notification2, (StringCollection) results[notification2.NetworkId]);
										break;

									//< folder >
									case constants.OLEVENT_FOLDEREDIT_FOLDERRENAME:
										SyncInfo.Instance.InfoLog.WriteTrace("sending folder rename... "+notification2.FolderId+" .. "+notification2.FolderPath,false);
										notification2.Processed=SyncInfo.Instance.UpdateOLFolderInfo(notification2.FolderId,notification2.FolderPath,notification2.NetworkId);
										break;

									case constants.OLEVENT_FOLDEREDIT_FOLDERMOVE:
										SyncInfo.Instance.InfoLog.WriteTrace("sending folder move... "+notification2.FolderId+" .. "+notification2.FolderPath,false);
										notification2.Processed=SyncInfo.Instance.UpdateOLFolderInfo(notification2.FolderId,notification2.FolderPath,notification2.NetworkId);
										break;

									case constants.OLEVENT_FOLDEREDIT_FOLDERCREATE:
										SyncInfo.Instance.InfoLog.WriteTrace("sending folder create... "+notification2.FolderId+" .. "+notification2.FolderPath,false);
										notification2.Processed=SyncInfo.Instance.UpdateOLFolderInfo(notification2.FolderId,notification2.FolderPath,notification2.NetworkId);
										break;

									// With automatic subfolder adding turned off, the break leaves
									// Processed false. The notice is then logged as unsynced and
									// cloned below, unless its entry id is in fileCache.
									case constants.OLEVENT_FOLDEREDIT_SUBFOLDERCREATE:
										if (!SyncInfo.Instance.IniData.AddSubfoldersAutomatically)
										{
											SyncInfo.Instance.InfoLog.WriteTrace("NOT(!) sending subfolder create... "+notification2.ParentFolderId+" .. "+notification2.FolderPath,false);
											break;
										}

										SyncInfo.Instance.InfoLog.WriteTrace("sending subfolder create... "+notification2.ParentFolderId+" .. "+notification2.FolderPath,false);
										notification2.Processed=SyncInfo.Instance.UpdateOLFolderInfo2(notification2.ParentFolderId,notification2.FolderPath, notification2.EntryId, notification2.NetworkId);
										break;

									// Unknown message types stay unprocessed and take the same
									// unsynced path.
									default:
										notification2.Processed=false;
										break;
								}
							}
				
							// Unprocessed notices fall into one of three cases: the item is in
							// fileCache and the notice is ignored, it is a failed backup notice
							// and is simply marked done, or it is logged as unsynced and a copy is
							// kept under the unsyncable prefix.
							if (!notification2.Processed)
							{
								// A notice is ignored when either its own entry id or its target
								// entry id is in fileCache.
								if (fileCache.Contains(notification2.EntryId) || fileCache.Contains(notification2.TargetEntryId))
								{
									SyncInfo.Instance.InfoLog.WriteTrace("ignore notification for file: "+notification2.FilePath,false);
								}

								else if (notification2.MessageType == constants.OLEVENT_RECORDEDIT_BACKUP)
								{
									//< [backup] file, which is not an actual outlook item, can NOT be synchronized
									// do NOT write clones!
									notification2.Processed=true;
								}

								else
								{
									SyncInfo.Instance.InfoLog.Write("could not sync notification for file: "+notification2.FilePath,true);
									SyncInfo.Instance.InfoLog.Write("   notification text: "+notification2.Text,true);
									SyncInfo.Instance.InfoLog.WriteClone(notification2.FilePath, constants.FILEPREFIX_OUTLOOKUNSYNCABLE, true);
								}
							}


							try
							{
								// The notice file is deleted whatever the outcome, so the same
								// notice is not read again; a failed delete is only logged.
								if (FileIO.DeleteFileComplete(notification2.FilePath)==false)
									SyncInfo.Instance.InfoLog.Write("error: deleting notification file "+notification2.FilePath,true);

								//< send files every 50 items >
								if (((StringCollection) results[notification2.NetworkId]).Count > 50)
								{
									OLNetwork olnetwork= SyncInfo.Instance.GetOLNetworkByID(notification2.NetworkId);
									if (olnetwork!=null)
									{
										ShareFiles(olnetwork, (StringCollection) results[notification2.NetworkId]);
										((StringCollection) results[notification2.NetworkId]).Clear();
									}
								}
								
							}
							catch (Exception e)
							{
								// Failures while deleting or sharing are logged here and do not
								// stop the loop.
								SyncInfo.Instance.InfoLog.WriteTrace("Exception when deleting notification file "+notification2.FilePath+" : "+e.ToString(),true);
							}

							// The GUI is told after each notice whenever Outlook operations were
							// refused for lack of rights.
							if (SyncInfo.Instance.UnpermittedOperations.ExistsForOutlook())
								SyncInfo.Instance.InformGUIAboutUnpermittedOLActions();

							//< ABORT >
							if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles())
								break;

						}//foreach
					}//end lock


				}//end try


				catch (Exception e)
				{
					if (notification!=null)
					{
						// Before rethrowing, the notice file of the failing notice is removed if
						// it still exists.
						SyncInfo.Instance.InfoLog.Write("exception occurred when deleting notification file "+notification.FilePath+" - "+e.ToString(),true);
			
						if (File.Exists(notification.FilePath)) 
						{
							if (FileIO.DeleteFileComplete(notification.FilePath)==false)
								SyncInfo.Instance.InfoLog.Write("error: deleting notification file"+notification.FilePath,true);
						}
					}

					throw e;
				}
							
				finally 
				{
					// Runs after a normal end, an early break or a rethrown exception, so the
					// cache is always emptied and every network's pending files are shared.
					notificationCache.Clear();


					//< set status to idle > 
					isSyncRunning=false;


					//< send notification files with changes > 
					foreach (OLNetwork network in SyncInfo.Instance.OLNetworks)
						ShareFiles(network, (StringCollection) results[network.NetworkID]);

				}

				break;

			}//while (true)
		}

		/// <summary>
		/// adds a new outlook item to its network and sends a sync request for it
		/// </summary>
		/// <param name="e"></param>
		/// <param name="share"></param>
		/// <returns></returns>
		private bool AddRecord(OLNotification e, StringCollection share) 
		{
			// Assigned on every path that reaches the return at the end of the try block.
			bool ok;
		
			try
			{				
				//< OUTLOOK ACTION
				logIO.WriteTrace("**IOL** ((item))",false);
				OLNetwork network = SyncInfo.Instance.GetOLNetworkByID(e.NetworkId);
				if (network==null) 
				{
					logIO.WriteTrace("**IOL** Error, network doesn't exist",true);	
					ok=false;
				}
				else
				{
					//< WRITE PERMISSIONS >
					if ( SyncInfo.Instance.OLPermissions[(int) network.ThisPeer.Role].AddAllowed)
					{
						//< add LocalObjectIdentifier, db info  >
						e.RecordId = SyncInfo.GetRandomRecordID(48);	
						logIO.WriteTrace("generating new unique id: "+e.RecordId, false);
						logIO.WriteTrace("save local identifier("+e.EntryId+", "+e.RecordId+", "+e.FolderId +", "+e.NetworkId+")",false);

						// A failed id table write returns false, so Process logs the notice as
						// unsynced and keeps a clone of it.
						if ( olProcessor.AddRecordIDToTable(e.EntryId, e.RecordId, e.FolderId, e.NetworkId, false) ==false) 
						{
							logIO.Write("error generating local item identifier: "+e.EntryId+".",true);
							// A failed id table write returns false, so the notice is logged as
							// unsynced and cloned.
							ok=false;
						}
						else
						{
							//< add OLVersionDB data >
							string dt= DateIO.GetDateAsString1();

							logIO.WriteTrace("a) add version info("+e.NetworkId+", "+e.RecordId+", "+e.FolderId +", "+dt+", "+ SyncInfo.Instance.ThisPeer.PeerID+",history) ", false);
							// The version entry starts with a timestamp and this peer's id, zeros
							// for the two counters, and an initial history built from the same
							// timestamp and peer.
							OLProcessor.OLVersionDBItem versiondbitem = new OLProcessor.OLVersionDBItem(e.NetworkId, e.RecordId, e.FolderId, dt, SyncInfo.Instance.ThisPeer.PeerID, 0, 0,
								                                                                                 OLVersionDBItem.GetInitialHistory(dt,SyncInfo.Instance.ThisPeer.PeerID,0));
							versiondbitem.AddRecord(SyncInfo.Instance.OLProcessor);

							//< fetch fingerprint >
							versiondbitem.GetAndWriteFingerprint(SyncInfo.Instance.OLProcessor, e.EntryId);


							//< syncheck: send sync request >
							bool syncSpecialMessageTypes = syncInfo.IniData.SyncSpecialMessageTypesEnabled;
							// When syncing of special message types is off, call log, contact,
							// calendar and distribution list items count as handled without a sync
							// request.
							if (!syncSpecialMessageTypes)
							{
								if (e.SpecialEntryType == constants.SPECIAL_ITEM_CALLLOG ||
									e.SpecialEntryType == constants.SPECIAL_ITEM_CONTACTS ||
									e.SpecialEntryType == constants.SPECIAL_ITEM_CALENDAR ||
									e.SpecialEntryType == constants.SPECIAL_ITEM_DISTLIST)
								{
									SyncInfo.Instance.InfoLog.Write("do not sync history XXX of "+e.SpecialEntryType+"s",false);
									ok=true;
								}
								else
									ok=SendSyncRequest(e, network, dt, share);
							}
							else
								ok=SendSyncRequest(e, network, dt, share);
							
						}
						
					}

					//< ABORT >
					else
					{
						// The notice refers to an item this peer may not add, so the refused
						// operation is recorded with the network and folder names (empty when the
						// folder is unknown).
						OLFolder folder = network.GetFolderById(e.FolderId);
						SyncInfo.Instance.UnpermittedOperations.AddOutlookOperation(
							OutlookOperation.ADD, 
							network.NetworkName, 
							folder == null ? String.Empty : folder.FolderName);
						SyncInfo.Instance.InfoLog.WriteTrace("Peer has NO writing rights in network "+network.NetworkName+" [NOT SYNCED]", false);

						// The item is then removed from Outlook. Returning true marks the notice
						// processed, so it is not cloned as unsyncable.
						SyncInfo.Instance.OLProcessor.RemoveItemByEntryID(e.EntryId, e.FolderId);

						return true;
					}

				}
				return ok;
			}

	
			catch (Exception ex)
			{
				logIO.Write("Exception occurred when handling Outlook item: "+ex.ToString(),true);

				//< remove record from olprocessor
				logIO.WriteTrace("remove record identifier from table, recordid="+e.RecordId+", folder="+e.FolderId+", network="+e.NetworkId, false);
				// On an exception the id table row and the version entry for the record are
				// removed, which undoes what the steps above may already have written.
				olProcessor.RemoveRecordIDFromTable(e.RecordId, e.FolderId, e.NetworkId);

				SyncInfo.Instance.InfoLog.WriteTrace("remove version info "+e.NetworkId+", "+e.RecordId, false);
				olProcessor.OLVersionDBDeleteRecord(e.NetworkId, e.RecordId);

				return ok=false;
			}

		}

		/// <summary>
		/// Creates a sync request for the record, using the caller's timestamp as the last
		/// operation time. On success the item file and the request file are added to share and the
		/// request is cached; on failure the record's id table row and version entry are removed
		/// and false is returned.
		/// </summary>
		private bool SendSyncRequest(OLNotification e, OLNetwork network, string lastoperationtimestamp, StringCollection share)
		{
			//< send sync request >
			//< add request to new request history
			DateTime now = DateTime.UtcNow;
			// The request history starts with one entry: this peer and the current UTC time.
			OLRequestHistoryEntry historyentry = new OLRequestHistoryEntry(SyncInfo.Instance.ThisPeer.PeerID, BELVITOR.DateIO.GetDateAsString2(now));
			ArrayList history = new ArrayList(1);
			history.Add(historyentry);
			SyncInfo.Instance.InfoLog.WriteTrace ("create OLRequest("+OLRequest.SNRequestType.SNRequest.ToString()+", "+lastoperationtimestamp+",  0, "+e.NetworkId+", "+e.RecordId+", "+e.FolderId+", "+false+", "+false+", " +
				true+", "+true+", "+history.ToString()+")",false);

			OLRequest syncrequest = new OLRequest(OLRequest.SNRequestType.SNRequest, lastoperationtimestamp, 0, 
				e.NetworkId, 
				e.RecordId, 
				e.FolderId, 
				e.FolderId, 
				false, false, true, true, history);

			//< copy outlook item to sn directory >
			string requestfilename = SyncInfo.GetRequestFilenamebyID(syncrequest.RequestID);
			// The item file has the request file's name with the record extension, so the two
			// files can be matched by name in the sharing folder.
			string targetitemfilename = Path.ChangeExtension(requestfilename, constants.SNFILETYPE_RECORD);
			
			try 
			{
				logIO.WriteTrace("save a) outlook entry("+e.EntryId+", "+e.FolderId+") b) to target directory "+network.FileSharingPath+Path.DirectorySeparatorChar+targetitemfilename+", hide="+true+")",false);
				// A throw here, or a missing file afterwards, leads to the same rollback and a
				// false result.
				olProcessor.SaveItemByEntryID(e.EntryId, e.FolderId, network.FileSharingPath+Path.DirectorySeparatorChar+targetitemfilename, true, true);
			}
			catch (Exception ex)
			{		
				logIO.Write("XXX Exception: unable to save outlook ( item) in filesystem \n "+ex.ToString(), true);	

				//< remove record from olprocessor
				logIO.WriteTrace("remove record identifier from table, recordid="+e.RecordId+", folder="+e.FolderId+", network="+e.NetworkId, false);
				olProcessor.RemoveRecordIDFromTable(e.RecordId, e.FolderId, e.NetworkId);

				SyncInfo.Instance.InfoLog.WriteTrace("remove version info "+e.NetworkId+", "+e.RecordId, false);
				olProcessor.OLVersionDBDeleteRecord(e.NetworkId, e.RecordId);

				return false;
			}

			if (!File.Exists(network.FileSharingPath+Path.DirectorySeparatorChar+targetitemfilename))
			{	
				logIO.Write("XXX Error: unable to save the outlook record in the administration folder "+network.FileSharingPath+Path.DirectorySeparatorChar+targetitemfilename, true);
				//< remove record from olprocessor
				logIO.WriteTrace("remove record identifier from table, recordid="+e.RecordId+", folder="+e.FolderId+", network="+e.NetworkId, false);
				olProcessor.RemoveRecordIDFromTable(e.RecordId, e.FolderId, e.NetworkId);

				SyncInfo.Instance.InfoLog.WriteTrace("remove version info "+e.NetworkId+", "+e.RecordId, false);
				olProcessor.OLVersionDBDeleteRecord(e.NetworkId, e.RecordId);
				return false;
			}
			else
			{
				logIO.WriteClone(network.FileSharingPath+Path.DirectorySeparatorChar+targetitemfilename, constants.FILEPREFIX_OUTLOOKHIDDEN);
			}
			//< send file sync request >
			logIO.WriteTrace("send sync request("+network.FileSharingPath+Path.DirectorySeparatorChar+requestfilename+")",false);
			// The request is sent only after the item file is confirmed to exist in the sharing
			// folder.
			syncrequest.SendSyncRequest(network.FileSharingPath+Path.DirectorySeparatorChar+requestfilename);

			logIO.WriteClone(syncrequest.XMLFilePath, constants.FILEPREFIX_XMLSYNCREQUEST);

			// Both the request XML and the item file are added to the caller's share collection,
			// so each record adds two paths to the count that Process checks against 50.
			share.Add(syncrequest.XMLFilePath);
			share.Add(network.FileSharingPath+Path.DirectorySeparatorChar+targetitemfilename);

			AddtoCache(e.NetworkId,syncrequest.RequestID, e.RecordId, false, true, true, String.Empty, String.Empty);
			return true;
		}


	}


}
