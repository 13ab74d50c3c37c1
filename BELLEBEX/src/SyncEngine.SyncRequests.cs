/*
 * Runs the request/response exchange through each network's file-sharing folder, using the shared
 * request cache in ownResponses. That cache maps a NetworkID to a Hashtable of OLRequestCacheEntry
 * keyed by RequestID, and is persisted through SaveResults. ProcessSentSyncRequests scans one
 * network's request files. For own requests it collects responses through ProcessResponRequests.
 * For other requests it checks folders with UpdatePreferredFolder and conflicts with
 * NoItemConflict before calling ProcessSNRequest. Each entry's RecievedResponses is a ';'-joined
 * list of responder PeerIDs: ProcessResponRequests builds it and RemovePeerFromSNCache prunes it.
 * SolveConflict_CloneOWN replaces an own request with a clone for another target folder, and
 * ProcessSentSyncMessages re-sends item messages whose peer is no longer online.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using BELDADEX;
using BELVITOR;
using P2PProcessor;
using OLProcessor;

namespace BELLEBEX
{
	public partial class SyncEngine
	{		
		#region Cleaning lost P2P peers from Request-cache.
		/// <summary>
		/// Maps a P2P peer and team pair to a PeerID through the network with a matching P2PTeamID,
		/// then strips that PeerID from every cache entry's response list. It saves only if an
		/// entry changed. A missing team, network cache or peer ends the method after a trace, with
		/// nothing changed.
		/// </summary>
		[CLSCompliant(false)]
		public void RemovePeerFromSNCache(ulong p2pPeerID, ulong p2pTeamID)
		{
			Hashtable _RequestCacheContainer = null;
			OLNetwork _OLNetwork = null;
			// string.Empty means "peer not found" and is tested after the peer loop.
			string _PeerID = String.Empty;
						
			SyncInfo.Instance.InfoLog.WriteTrace("P2PProc: Trying to clean entry about lost peer from SN-cache. P2P PeerID: \"" + p2pPeerID.ToString() + "\", TeamID: \"" + p2pTeamID.ToString() + "\".", false);
			
			// The locals are not reset between iterations, so when several networks share the team
			// ID, the last one decides which cache is cleaned.
			foreach(OLNetwork ann in SyncInfo.Instance.OLNetworks)
			{
				if(ann.P2PTeamID != p2pTeamID)
					continue;

				_OLNetwork = ann;
				// The Hashtable indexer returns null for a missing key, so a network without a
				// cache entry in ownResponses ends the method here.
				_RequestCacheContainer = (Hashtable)this.ownResponses[ann.NetworkID];

				if(_RequestCacheContainer == null)
				{
					SyncInfo.Instance.InfoLog.WriteTrace(
						"P2PProc: A OL-Network with NetworkID \""  + ann.NetworkID + "\" does not exist, nothing to do anything.",
						false);

					return;
				}

				// If several peers carry the same P2P ID, the last match sets _PeerID.
				foreach(SNNetworkPeer ND in _OLNetwork.Peers)
					if(ND.P2PPeerID == p2pPeerID)
						_PeerID = ND.PeerID;

				if(_PeerID == string.Empty)
				{
					SyncInfo.Instance.InfoLog.WriteTrace(
						"P2PProc: An entry about peer with P2P PeerID \"" + p2pPeerID.ToString() + "\" does not exist, nothing to do anything.",
						false);
					return;
				}
			}

			// _OLNetwork is still null only when no network had this team ID.
			if(_OLNetwork == null)
			{
				SyncInfo.Instance.InfoLog.WriteTrace(
					"P2PProc: Team with P2P-TeamID \""  + p2pTeamID.ToString() + "\" does not exist, nothing to do anything.",
					false);
				return;
			}

			bool cachechanged = false;
			
			foreach(OLRequestCacheEntry CE in _RequestCacheContainer.Values)
			{
				if(CE.RecievedResponses == null || CE.RecievedResponses == string.Empty)
					continue;
			
				// Only the first occurrence of the PeerID is removed from each entry.
				int startindex = CE.RecievedResponses.IndexOf(_PeerID);

				if(startindex != -1)
				{
					// Cuts the PeerID out and then tidies the separators. For example, ";A;B;C"
					// without "B" becomes ";A;;C", the trims make it "A;;C", and the Replace makes
					// it "A;C".
					CE.RecievedResponses = CE.RecievedResponses.Substring(0, startindex) + CE.RecievedResponses.Substring(startindex + _PeerID.Length);
					CE.RecievedResponses = CE.RecievedResponses.TrimStart(new char[]{';'});
					CE.RecievedResponses = CE.RecievedResponses.TrimEnd(new char[]{';'});
					CE.RecievedResponses = CE.RecievedResponses.Replace(";;", ";");
					cachechanged = true;
				}
			}

			// The cache file is written only when at least one entry lost the peer.
			if(cachechanged)
				SaveResults(_OLNetwork.NetworkID);
		}
		#endregion
		
		#region Processing Sync-Requests.
		// Method to process the Sync-Requests in the sharing folder of ONE network.
		private void ProcessSentSyncRequests(OLNetwork _OLNetwork)
		{
			// When network is null, exit the method.
			if(_OLNetwork == null || _OLNetwork.NetworkID == null || _OLNetwork.NetworkID == string.Empty)
			{
				SyncInfo.Instance.InfoLog.WriteTrace(
					"Miscellaneous Sync process \"SendSyncRequests()\" is called for NULL network argument. NetworkID is equal NULL or string.Empty. Ignoring and exiting the method!", true);
				return;
			}

			// activity holds a progress text for this network; it is refreshed with the file name
			// for each request file.
			this.activity = "* % _SEND_SYNC_REQUESTS_MESSAGE_BEGIN_% * NetworkID: " + _OLNetwork.NetworkID + "\".";

			// Collects files produced by ProcessSNRequest. They are shared in the finally block,
			// so work done before an exception is still shared.
			StringCollection FilesToSend = new StringCollection();

			try
			{
				// Declare and init request cache hasharray
				Hashtable _RequestCacheContainer = (Hashtable)this.ownResponses[_OLNetwork.NetworkID];
				// Init temporary variable current datetime
				string _CurrentDateTime = System.DateTime.Now.ToString("yyyy MM dd HH:mm:ss");

				// Declare and init array of existing Request files
				string[] _RequestFiles = Directory.GetFiles(_OLNetwork.FileSharingPath, SyncInfo.GetRequestSearchPattern(false));
									
				// Parsing all request files.
				foreach (string requestfile in _RequestFiles)
				{
					this.activity = "* % _SEND_SYNC_REQUESTS_MESSAGE_BEGIN_% * NetworkID: " + _OLNetwork.NetworkID + ", Request File: " + requestfile;

					Application.DoEvents();

					// Stays true for files with no cache entry and for cached foreign requests not
					// yet responded; those files are then loaded and processed as incoming
					// requests further down.
					bool _SendOwnRequest = true;
					OLRequestCacheEntry _RequestCacheEntry = null;
					// The RequestID is derived from the request file's name and is the key into
					// the network's cache Hashtable.
					string requestID = SyncInfo.GetRequestIDbyFilename(requestfile);

					// When RequestID is inside of hasharray, then...
					if (_RequestCacheContainer.ContainsKey(requestID))
					{
						_RequestCacheEntry = (OLRequestCacheEntry)_RequestCacheContainer[requestID];

						// When the request is not own and already responded, don't try send it anymore.
						if(!_RequestCacheEntry.IsOwnRequest && _RequestCacheEntry.IsResponded)
							_SendOwnRequest = false;

						// Every cached request seen in this pass gets the same pass timestamp,
						// whether or not it is processed further; CheckOLResultsEntriesforUpdate
						// receives that same timestamp after the loop.
						_RequestCacheEntry.LastSight = _CurrentDateTime;
					}
					
					// If _SendOwnRequest variable is still set to true, then try send own request.
					if (_SendOwnRequest && _RequestCacheEntry != null && _RequestCacheEntry.IsOwnRequest)
					{
						// Process respond request
						int respondedrequests = ProcessResponRequests(requestID, _OLNetwork, _RequestCacheEntry);

						// DoEvents keeps the window message loop running between slow file
						// operations.
						Application.DoEvents();

						// When the network is fully loaded and the sync can be removed, remove the request.
						if(_OLNetwork.InitialData == null && this.CanRemoveUncompleteSync(requestID, _OLNetwork, _RequestCacheEntry))
						{
							// Runs only when the network has no pending InitialData and
							// CanRemoveUncompleteSync allows it. The cache entry is dropped before
							// the load result is checked, so an unreadable file loses its cache
							// entry but is left in place.
							OLRequest r = new OLRequest(requestfile);
							RemovefromCache(_OLNetwork.NetworkID, requestID);
							if(!r.Loaded)
								continue;
							r.RemoveComplete(_OLNetwork);
						}
						
						// own request is handled, nothing more to send.
						_SendOwnRequest = false;
					}

					// Otherwise process the request file.
					if (_SendOwnRequest)
					{
						// Reached for requests without a cache entry and for cached foreign
						// requests still waiting for a response.
						OLRequest _Request = new OLRequest(requestfile);

						if(!_Request.Loaded)
							continue;

						// The method checks the folders of the request. Returns false, if request must not be processed now or was removed.	
						_SendOwnRequest = UpdatePreferredFolder(_OLNetwork, _Request);
						
						// False means the network is not syncing, a folder is unknown, or the file
						// is not yet transferred completely. The file is then left for a later
						// pass, or it has already been removed.
						if(_SendOwnRequest)
						{
							// Requests authored by another peer are processed here; requests
							// authored by this peer fall to the else branch.
							if(_Request.AuthorID != this.syncInfo.ThisPeer.PeerID)
							{
								SyncInfo.Instance.InfoLog.WriteClone(_Request.XMLFilePath, "Clone wird rauf bearbeitet.");
								SyncInfo.Instance.InfoLog.WriteTrace(
									"Request with ID \"" + _Request.RequestID + "\" comes from anonym. Now processing the request... AuthorID: " + _Request.AuthorID, false);

								Application.DoEvents();

								// Only SNRequest is handled; other request types are passed over
								// without action.
								switch (_Request.RequestType)
								{
									case OLRequest.SNRequestType.SNRequest:
									{			
										// On a conflict the request file stays in the sharing
										// folder and is tried again on a later pass.
										if(this.NoItemConflict(_OLNetwork, _Request, _CurrentDateTime))
										{
												this.ProcessSNRequest(_Request, _OLNetwork, _CurrentDateTime, false, FilesToSend);
										}
										else
										{
											SyncInfo.Instance.InfoLog.Write("Request will be delayed due item conflict.", false);
										}
									
										break;
									}
								}
							}
							else
							{
								// Own request without entry in cache: remove it and send "remove complete".
								if (_RequestCacheEntry == null)
								{
									// An own request with no cache entry is completed and its
									// responses are deleted. An own request whose cache entry is
									// not flagged as own is left untouched.
									SyncInfo.Instance.InfoLog.Write("RequestID \"" + _Request.RequestID + "\" does not exists respond in cache files, probably responded after a sync time.", true);
									_Request.RemoveComplete(_OLNetwork);
									deleteResponses(_OLNetwork, _Request.RequestID);
								}
							}
						}
					}
																
					// Break, if GUI sent any command, Outlook message, or something else are waiting for processing.
					if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles() || this.CountOfNotifications > 0)
						break;
					else // otherwise, wait before the next request file.
						try
						{						
							// The pause scales with the number of used peers: for example, a
							// fileDelay of 100 ms with 3 peers waits 300 ms. Exceptions from Sleep
							// are ignored.
							System.Threading.Thread.Sleep(fileDelay * this.GetUsedPeersCount());
						}
						catch
						{}	
				}

				// Registrate status of processing request
				this.sentRequestFilesCount += _RequestFiles.Length;
				// Write time of sending request
				this.CheckOLResultsEntriesforUpdate(_OLNetwork, _CurrentDateTime);
			}
			catch(Exception ex)
			{
				// The exception is logged and rethrown, and the finally block still shares the
				// collected files.
				SyncInfo.Instance.InfoLog.Write("ProcessSentSyncRequests(): " + ex.ToString(), true);
				throw ex;
			}
			finally
			{
				// Runs on every exit path, including after an exception, and always before
				// Dl.Delete.
				ShareFiles(_OLNetwork, FilesToSend);
				
				SyncInfo.Instance.Dl.Delete();
			}
		}
		
		/// <summary>
		/// Looks up the entry ID for a record, first in the given target folder. If allowed, it
		/// then tries each other private folder of the network in list order; the first hit wins
		/// and sets foundfolderid, which is left untouched otherwise. Returns null when no folder
		/// has the record.
		/// </summary>
		private string GetEntryIDFromSN(string recordid, string folderid, OLNetwork _OLNetwork, bool searchinotherfolders, ref string foundfolderid)
		{
			string entryid = string.Empty;
			
			this.logIO.WriteTrace("RecodID: >>>>>" + recordid + "<<<<<, TargetFolderID: " + folderid, false);
			// Only null counts as "not found"; any other value, including an empty string, is
			// returned as the result.
			entryid = this.olProcessor.GetEntryIDByRecordID(recordid, folderid, _OLNetwork.NetworkID);
			
			if(entryid != null)
				return entryid;

			if(searchinotherfolders)
			{
				this.logIO.WriteTrace("Item with RecordID \"" + recordid + "\" not found in target folder, searching in other network folders.", false);

				foreach (OLFolder folder in this.syncInfo.GetOLNetworkByID(_OLNetwork.NetworkID).PrivateFolders)
				{
					if(folder.FolderID != folderid)
					{
						entryid = this.olProcessor.GetEntryIDByRecordID(
							recordid,
							folder.FolderID,
							_OLNetwork.NetworkID);

						if(entryid != null)
						{
							foundfolderid = folder.FolderID;
							this.logIO.WriteTrace("****** Item is found in other folder. FolderID: " + foundfolderid, false);
							return entryid;
						}
					}
				}
			}

			this.logIO.WriteTrace("Item not found in network folders.", false);
			return null;
		}

		/// <summary>
		/// Reverse lookup: tries every private folder of the network in order. The first folder
		/// that yields a non-null record ID sets folderid and ends the search; otherwise it returns
		/// null and leaves folderid unchanged.
		/// </summary>
		private string GetRecordIDFromSN(string entryid, string networkid, ref string folderid)
		{
			string recordid = String.Empty;

			this.logIO.WriteTrace("EntryID: >>>>>" + entryid + "<<<<<, searching in network folders.", false);

			foreach (OLFolder folder in this.syncInfo.GetOLNetworkByID(networkid).PrivateFolders)
			{
					recordid = this.olProcessor.GetRecordIDByEntryID(
						entryid,
						folder.FolderID,
						networkid);

					if(recordid != null)
					{
						folderid = folder.FolderID;
						this.logIO.WriteTrace("Item found in FolderID: " + folderid, false);
						return recordid;
					}
			}

			this.logIO.WriteTrace("Item not found in network folders.", false);
			return null;
		}

		// The method returns the count of reponses. To folder path will be applied only .res files.
		private int ProcessResponRequests(string requestID, OLNetwork _OLNetwork, OLRequestCacheEntry _RequestCacheEntry)
		{
			// Counts every response file that was read and consumed, including duplicates from a
			// peer already listed.
			int responsecounter = 0;
			OLResponse _Response = null;

			// The search pattern is built from requestID, so only response files answering this
			// request are found.
			string[] _ResponseFiles = Directory.GetFiles(_OLNetwork.FileSharingPath, SyncInfo.GetResponseSearchPattern(requestID));

			// With no response files, the cache entry is not touched and nothing is saved.
			if(_ResponseFiles.Length == 0)
				return 0;
			
			// Starts from the responders already recorded so that a new author is appended to the
			// existing list.
			string resp = _RequestCacheEntry != null ? _RequestCacheEntry.RecievedResponses : string.Empty;

			SyncInfo.Instance.InfoLog.WriteTrace("Processing respond requests in network with network ID: " + _OLNetwork.NetworkID, false);

			// Cycle for recieved respond requests
			foreach (string _ResponseFile in _ResponseFiles)
			{
				if (_ResponseFile.Length > 0)
				{
					try
					{
						_Response = new OLResponse();
						
						// An unreadable response file is deleted and not counted.
						if(!_Response.ReadResponseFile(_ResponseFile))
						{
							File.Delete(_ResponseFile);
							SyncInfo.Instance.InfoLog.Write("Responce could not be loaded. The responce will be deleted: " + _ResponseFile, true);
							continue;
						}

						//CHECK FOR MULTIPLE RESPONSES
						if(resp == null || resp.IndexOf(_Response.AuthorID) == -1)
						{
							resp = resp + ";" + _Response.AuthorID;
						}else
						{
							SyncInfo.Instance.InfoLog.Write("RW_RESPONSE_WARNING: Peer with PeerName \"" + _Response.AuthorName + "\" alredy has a response on Request with RequestID=\"" + _Response.RequestID + "\". This mean this responseId is already in cache file, but Response file not deleted. IGNORING THIS RESPONSE", true);
						}

						// The caller passes only entries that come from the cache and are flagged
						// as own requests.
						_RequestCacheEntry.RecievedResponses = resp;
						
						// Saving after each response keeps the cache file in step with the
						// response files removed next.
						this.SaveResults(_OLNetwork.NetworkID);

						// Remove response file
						_Response.RemoveComplete(_OLNetwork);

						// Increment applied response-count
						responsecounter = responsecounter + 1;
					}
					catch (Exception ex)
					{
						// Any failure stops the remaining files; responses handled before it are
						// already saved and removed.
						this.logIO.Write("****PROBLEM WITH ProcessResponRequests():" + ex.ToString(), true);
						throw ex;
					}
				}
			}
			
			return responsecounter;
		}

		// Method to search the response file from OLRequest in the responce-folder. When the response is still not received, then return false.
		private bool RecievedResponses(System.Collections.ArrayList _APeerIDList, OLRequestItemMessage Item)
		{
			// Matches on network, folder and record IDs together; the list elements are cast to
			// OLRequestItemMessage.
			foreach (OLRequestItemMessage _IM_recieved in _APeerIDList)
				if(_IM_recieved.NetworkID == Item.NetworkID && _IM_recieved.FolderID == Item.FolderID && _IM_recieved.RecordID == Item.RecordID)
					return true;
			
			return false;
		}

		/// <summary>
		/// Replaces an own request with a clone aimed at targetfolderid. If the old request file
		/// exists, it is cloned and its .res file copied. Otherwise a new SNRequest is built from
		/// the item found in a private folder. When no response was copied, the item is saved as
		/// the clone's .res. Then the request is written, both files are hashed and cached, and the
		/// old files are deleted. It returns false on any failure, and true on success or when the
		/// old request is already marked for removal.
		/// </summary>
		private bool SolveConflict_CloneOWN(OLNetwork _OLNetwork, string targetfolderid, string requestid, string recordid_without_preferred_folder)
		{
			bool responsecopied = false;
			string path_to_old_request_in_sharing_folder = string.Empty;
			string path_to_old_response_in_sharing_folder = string.Empty;
			string path_to_clonned_request_in_sf = string.Empty;
			string path_to_clonned_response_in_sf = string.Empty;
			OLRequest r = null;
			string folderid_for_clone = string.Empty;
			string actualentryid = string.Empty;

			if(requestid != string.Empty)
			{
				// A response file has the same name as its request with the extension changed to
				// "res".
				path_to_old_request_in_sharing_folder = _OLNetwork.FileSharingPath + Path.DirectorySeparatorChar.ToString() + SyncInfo.GetRequestFilenamebyID(requestid);
				path_to_old_response_in_sharing_folder = Path.ChangeExtension(path_to_old_request_in_sharing_folder, "res");
			}
			
			try
			{
				// The version-database record supplies the version of a new request and the
				// OutOfDate check below.
				OLVersionDBItem actual_from_db = new OLVersionDBItem(SyncInfo.Instance.OLProcessor, _OLNetwork.NetworkID, recordid_without_preferred_folder);

				if(path_to_old_request_in_sharing_folder != string.Empty && File.Exists(path_to_old_request_in_sharing_folder))
				{
					OLRequest old_request = new OLRequest(path_to_old_request_in_sharing_folder);

					if(!old_request.Loaded)
						return false;

					// Nothing is cloned when the old request is already being removed; this counts
					// as success.
					if(old_request.RemoveFlag || old_request.RemoveCompleteFlag)
					{
						SyncInfo.Instance.InfoLog.WriteTrace("Conflict solv: Request is already marked for removing.", false);
						return true;
					}

					SyncInfo.Instance.InfoLog.WriteTrace("Conflict solv: Cloning request for \"" + targetfolderid + "\".", false);

					// The clone copies type, creation time, version, network, record, preferred
					// folder and history from the old request, and takes the new target folder.
					// Its own RequestID names the clone's files.
					r = new OLRequest(old_request.RequestType,
						old_request.RequestCreated,
						old_request.Version,
						old_request.NetworkID,
						old_request.RecordID,
						old_request.PreferredFolderID,
						targetfolderid,
						false,
						false,
						false,
						true,
						old_request.History);

					path_to_clonned_request_in_sf = _OLNetwork.FileSharingPath + Path.DirectorySeparatorChar.ToString() + SyncInfo.GetRequestFilenamebyID(r.RequestID);
					path_to_clonned_response_in_sf = Path.ChangeExtension(path_to_clonned_request_in_sf, "res");

					if(path_to_old_response_in_sharing_folder != string.Empty && File.Exists(path_to_old_response_in_sharing_folder))
					{
						SyncInfo.Instance.InfoLog.WriteTrace("Conflict solv: Copying existing response for the clone.", false);
						// Overwrites any existing file at the clone's response path.
						File.Copy(path_to_old_response_in_sharing_folder, path_to_clonned_response_in_sf, true);
						responsecopied = true;
					}
					else
						responsecopied = false;
				}
				else
				{
					// No old request file: the first private folder that yields a non-empty entry
					// ID becomes the clone's source folder.
					foreach(OLFolder folder in _OLNetwork.PrivateFolders)
					{
						actualentryid = SyncInfo.Instance.OLProcessor.GetEntryIDByRecordID(recordid_without_preferred_folder, folder.FolderID, _OLNetwork.NetworkID);

						if(actualentryid != null && actualentryid != String.Empty)
						{
							folderid_for_clone = folder.FolderID;
							break;
						}
					}

					if(actualentryid == null || actualentryid == String.Empty)
					{
						SyncInfo.Instance.InfoLog.WriteTrace("Conflict solv: Item for clone not found in network folders.", false);
						return false;
					}

					// Version 0 is used when the version database has no record for the item.
					int version = 0;
					if(actual_from_db.Loaded)
						version = actual_from_db.Version;

					// The new request's history starts with a single entry for this peer at the
					// current UTC time.
					OLRequestHistoryEntry historyentry = new OLRequestHistoryEntry(SyncInfo.Instance.ThisPeer.PeerID, BELVITOR.DateIO.GetDateAsString2(DateTime.UtcNow));
					ArrayList history = new ArrayList(1);
					history.Add(historyentry);

					r = new OLRequest(OLRequest.SNRequestType.SNRequest, 
						BELVITOR.DateIO.GetDateAsString1(),
						version,
						_OLNetwork.NetworkID,
						recordid_without_preferred_folder,
						folderid_for_clone,
						targetfolderid,
						false,
						false,
						false,
						true,
						history);

					path_to_clonned_request_in_sf = _OLNetwork.FileSharingPath + Path.DirectorySeparatorChar.ToString() + SyncInfo.GetRequestFilenamebyID(r.RequestID);
					path_to_clonned_response_in_sf = Path.ChangeExtension(path_to_clonned_request_in_sf, "res");
					responsecopied = false;
				}

				// Applies when no response was copied, either on the new-request path or when the
				// old request had no .res file; the item itself must then be saved as the
				// response.
				if(!responsecopied)
				{
					// A loaded database record with OutOfDate == 1 stops the clone, because the
					// local item is outdated.
					if(actual_from_db.Loaded && actual_from_db.OutOfDate == 1)
					{
						SyncInfo.Instance.InfoLog.WriteTrace("Conflict solv: Request is outdated.", false);
						return false;
					}

					// Empty only on the clone-of-old-request path; the other path has already
					// found the folder.
					if(folderid_for_clone == string.Empty)
					{
						foreach(OLFolder folder in _OLNetwork.PrivateFolders)
						{
							actualentryid = SyncInfo.Instance.OLProcessor.GetEntryIDByRecordID(recordid_without_preferred_folder, folder.FolderID, _OLNetwork.NetworkID);

							if(actualentryid != null && actualentryid != String.Empty)
							{
								folderid_for_clone = folder.FolderID;
								break;
							}
						}

						if(actualentryid == null || actualentryid == String.Empty)
						{
							SyncInfo.Instance.InfoLog.WriteTrace("Conflict solv: Item for clone not found in network folders.", false);
							return false;
						}
					}

					try
					{
						SyncInfo.Instance.InfoLog.WriteTrace("Saving item with EntryID \"" + actualentryid + "\" from FolderID \"" + folderid_for_clone + "\" to \"" + path_to_clonned_response_in_sf + "\".", false);
						// Writes the item to the clone's .res path; any save failure returns false
						// before a request file is written.
						this.olProcessor.SaveItemByEntryID(actualentryid, folderid_for_clone, path_to_clonned_response_in_sf, true, true);
					}
					catch(Exception saveex)
					{
						SyncInfo.Instance.InfoLog.Write("Problem with saving item for clone: " + saveex.ToString(), true);
						return false;
					}

					// Confirms the save produced the file, because the request below must not go
					// out without its response.
					if(!File.Exists(path_to_clonned_response_in_sf))
					{
						SyncInfo.Instance.InfoLog.Write("File for request was not saved. PATH: " + path_to_clonned_response_in_sf, true);
						return false;
					}
				}

				SyncInfo.Instance.InfoLog.WriteTrace("********** Error request is saved, PATH: \"" + path_to_clonned_request_in_sf + "\".", false);
				// The request file is written only after its response file exists.
				r.SendSyncRequest(path_to_clonned_request_in_sf);
				
				// Both new files are registered with the network's file hash as created.
				_OLNetwork.HashFileOperation(FileOperation.create, path_to_clonned_request_in_sf);
				_OLNetwork.HashFileOperation(FileOperation.create, path_to_clonned_response_in_sf);

				// Adds a cache entry for the clone, keyed by its new RequestID and tied to the
				// same record.
				this.AddtoCache(
					_OLNetwork.NetworkID,
					r.RequestID,
					recordid_without_preferred_folder,
					false,
					true,
					true,
					string.Empty,
					string.Empty);

				// Old files are removed only after the clone is fully in place, so an earlier
				// failure leaves the old request untouched.
				if(path_to_old_request_in_sharing_folder != string.Empty && File.Exists(path_to_old_request_in_sharing_folder))
				{		
						RemovefromCache(_OLNetwork.NetworkID, requestid);
						File.Delete(path_to_old_request_in_sharing_folder);
						_OLNetwork.HashFileOperation(FileOperation.delete, path_to_old_request_in_sharing_folder);
				}

				if(path_to_old_response_in_sharing_folder != string.Empty && File.Exists(path_to_old_response_in_sharing_folder))
				{
						File.Delete(path_to_old_response_in_sharing_folder);
						_OLNetwork.HashFileOperation(FileOperation.delete, path_to_old_response_in_sharing_folder);
				}
			}
			catch(Exception ex)
			{
				SyncInfo.Instance.InfoLog.WriteTrace("Error: Problem with clone own request in " + _OLNetwork.NetworkID 
					+ ", " + targetfolderid
					+ ", " + requestid
					+ ", " + recordid_without_preferred_folder
					+ ": " + ex.ToString(), true);

				// Any exception is logged and reported as false; files already created for the
				// clone stay where they are.
				return false;
			}

			return true;
		}

		// Checks the network and the folders of the request.
		// When returns
		//  - false, then request must not be processed now or was removed.
		//  - true, then request is loaded and transferred completely.
		private bool UpdatePreferredFolder(OLNetwork _olnetwork, OLRequest _olrequest)
		{
			// A request for a network that is missing or not syncing is completed without a
			// network argument and then dropped.
			if(!this.syncInfo.OLNetworkExistsAndSyncing(_olrequest.NetworkID))
			{
				_olrequest.RemoveComplete(null);
				this.logIO.Write("Network with NetworkID \"" + _olrequest.NetworkID + "\" does not exist or is not syncing. Request removed, RequestID: " + _olrequest.RequestID, true);
				return false;
			}

			// An unknown preferred folder only delays the request when the folder is added by
			// initial data or a team change is pending. Otherwise it is logged and checking
			// continues.
			if(_olrequest.PreferredFolderID != string.Empty)
				if (_olnetwork.GetFolderById(_olrequest.PreferredFolderID) == null)
				{
					if(SyncInfo.Instance.GetAddedFoldersFromInitialData(_olnetwork).Contains(_olrequest.PreferredFolderID))
					{
						this.logIO.WriteTrace("Suppressed sending. Preferred Folder with FolderID \"" +  _olrequest.PreferredFolderID + "\" comes from his folder addition.... Ignoring.", false);
						return false;
					}

					if(_olnetwork.P2PTeamID != 0 && SyncInfo.Instance.P2PState.TeamChangedEventExists(_olnetwork.P2PTeamID))
					{
						this.logIO.Write("PreferredFolder with FolderID \"" +  _olrequest.PreferredFolderID + "\" is not known in network \"" + _olnetwork.NetworkID + "\", because TeamChanged event is pending. Suppressing sending..", false);
						return false;
					}

					this.logIO.Write("PreferredFolder with FolderID \"" +  _olrequest.PreferredFolderID + "\" is not known in network \"" + _olnetwork.NetworkID + "\".", false);
				}

			// An unknown target folder is handled the same way for the two delaying cases. In
			// every other case the request is completed, which removes it, and the method returns
			// false.
			if(_olrequest.TargetFolderID != string.Empty)
			if(_olnetwork.GetFolderById(_olrequest.TargetFolderID) == null)
			{
				if(SyncInfo.Instance.GetAddedFoldersFromInitialData(_olnetwork).Contains(_olrequest.TargetFolderID))
				{
					this.logIO.WriteTrace("Target Folder with FolderID \"" +  _olrequest.TargetFolderID + "\" comes from his folder addition.... Ignoring.", false);
					return false;
				}

				if(_olnetwork.P2PTeamID != 0 && SyncInfo.Instance.P2PState.TeamChangedEventExists(_olnetwork.P2PTeamID))
				{
					this.logIO.Write("Target Folder with FolderID \"" +  _olrequest.TargetFolderID + "\" is not known in network \"" + _olnetwork.NetworkID + "\", because TeamChanged event is pending. Suppressing sending..", false);
					return false;
				}

				this.logIO.Write("Target Folder with FolderID \"" +  _olrequest.TargetFolderID + "\" is not known in network \"" + _olnetwork.NetworkID + "\". Trying to modify....", false);

				_olrequest.RemoveComplete(_olnetwork);
				this.logIO.WriteTrace("------------REQUEST WITH TARGET FOLDERID NOT EXISTING WILL BE DELETED, COMPETION HAS BEEN SENT - " + _olrequest.XMLFilePath, false);
				return false;
			}

			bool requestIsComplete = false;

			// A file that is not yet completely transferred returns false, so the request is tried
			// again on a later pass.
			if(_olrequest.Loaded && _olrequest.TransferredCompletely)
				requestIsComplete = true;

			return requestIsComplete;
		}

		// Returns true, when the IN Request has no item conflict.
		private bool NoItemConflict(OLNetwork _OLNetwork, OLRequest _IN_Request, string _CurrentDateTime)
		{
			try
			{
					// Stays true unless a conflict or one of the checks below says the incoming
					// request must wait.
					bool outRequestIsNormal = true;

					bool inc = false;

					// Returns the RequestID of a recent own request related to the incoming one,
					// or an empty string, and sets inc by reference.
					string recentOwnRequest = this.LocateRemovedResponse(_IN_Request, _OLNetwork.NetworkID, ref inc);	// recentOwnRequest - RequestID


					if(recentOwnRequest != string.Empty)
					{
						string path_to_request_file = _OLNetwork.FileSharingPath + Path.DirectorySeparatorChar.ToString() + SyncInfo.GetRequestFilenamebyID(recentOwnRequest);

						OLRequest req_in_sharing_folder = new OLRequest(path_to_request_file);
						
						// Conflict management is asked only when the own request file is loaded
						// and completely transferred, and its answer replaces the default.
						if(req_in_sharing_folder.Loaded && req_in_sharing_folder.TransferredCompletely)
						{
							OLNetwork _OLNetwork_From_Request_In_Sharing_Folder = this.syncInfo.GetOLNetworkByID(req_in_sharing_folder.NetworkID);

							outRequestIsNormal = this.olConflictManagement.SolveConflict(_OLNetwork_From_Request_In_Sharing_Folder, req_in_sharing_folder, _IN_Request, this.ownResponses);
						}
					}
					
					if(outRequestIsNormal)
					{
						// When inc is set the request is held back. Otherwise an attached item
						// with a related own request is held back when
						// CheckAndDeleteRequestOLEntry returns true.
						if(!inc)
						{
							if(_IN_Request.ItemAttached && recentOwnRequest != string.Empty)
							{
								if(this.CheckAndDeleteRequestOLEntry(_IN_Request))
									outRequestIsNormal = false;
							}
						}
						else
						{
							outRequestIsNormal = false;
						}
					}

					return outRequestIsNormal;
			}catch(Exception ex)
			{
				this.logIO.Write("PROBLEM with NoItemConflict()" + ex.ToString(), true);
				// Any exception is treated as a conflict, so the request is delayed rather than
				// processed.
				return false;
			}
		}

		// Checks the sent item messages and sends them again, when the peer is not available anymore.
		private void ProcessSentSyncMessages()
		{
			// Each sent message is deleted when it cannot be read, or when its network, folder or
			// item makes it obsolete. It is re-sent when its target peer is not online.
			ArrayList sentmessages = SyncInfo.Instance.P2PProcessor.GetSentSyncMessages();

			foreach(SyncMessage sentmessage in sentmessages)
			{
				XmlDocument messagedoc = new XmlDocument();
				// With no resolver, parsing does not fetch external resources.
				messagedoc.XmlResolver = null;
				try
				{
					messagedoc.LoadXml(sentmessage.Text);
				}
				catch(XmlException)
				{
					SyncInfo.Instance.InfoLog.WriteTrace("Sent item message could not be read and will be deleted: " + sentmessage.Text, false);
					sentmessage.Delete();
					continue;
				}

				XmlNode messagenode = messagedoc.SelectSingleNode("//ItemMessage");

				// A message without an ItemMessage node is skipped but kept.
				if(messagenode == null)
					continue;

				OLRequestItemMessage itemmessage = new OLRequestItemMessage();

				if(!itemmessage.ReadMessage(sentmessage.Text))
				{
					SyncInfo.Instance.InfoLog.WriteTrace("Sent item message could not be read and will be deleted: " + sentmessage.Text, false);
					sentmessage.Delete();
					continue;
				}

				OLNetwork _OLNetwork = SyncInfo.Instance.GetOLNetworkByID(itemmessage.NetworkID);

				if(_OLNetwork == null || _OLNetwork.Status != NetworkStatus.Syncing)
				{
					SyncInfo.Instance.InfoLog.WriteTrace("Network with NetworkID \"" + itemmessage.NetworkID + "\" does not exist or is not syncing. Sent item message will be deleted.", false);
					sentmessage.Delete();
					continue;
				}

				bool found = false;

				foreach(OLFolder folder in _OLNetwork.PrivateFolders)
					if(folder.FolderID == itemmessage.FolderID)
					{
						found = true;
						break;
					}

				if(!found)
				{
					SyncInfo.Instance.InfoLog.WriteTrace("Folder with FolderID \"" + itemmessage.FolderID + "\" does not exist in network \"" + _OLNetwork.NetworkName + "\". Sent item message will be deleted.", false);
					sentmessage.Delete();
					continue;
				}

				OLVersionDBItem VDBitem = new OLVersionDBItem(SyncInfo.Instance.OLProcessor, itemmessage.NetworkID, itemmessage.RecordID);

				// An item that is loaded and up to date needs no re-send, so the message is
				// dropped.
				if(VDBitem.Loaded && VDBitem.OutOfDate == 0)
				{
					SyncInfo.Instance.InfoLog.WriteTrace("Item with RecordID \"" + itemmessage.RecordID + "\" is actual. Sent item message will be deleted.", false);
					sentmessage.Delete();
					continue;
				}

				found = false;

				// The message is kept as long as its target peer is listed and online.
				foreach(SNNetworkPeer peer in _OLNetwork.Peers)
					if(peer.PeerID == itemmessage.PeerID && peer.Status == NetworkPeerStatus.Online)
					{
						found = true;
						break;
					}

				if(!found)
				{
					SyncInfo.Instance.InfoLog.WriteTrace("Peer with PeerName \"" + itemmessage.PeerName + "\" is not available. Sending item message again.", false);
					sentmessage.Delete();

					// The new message is built only from network, folder and record; unlike the
					// old one, it names no peer.
					OLRequestItemMessage newmessage = new OLRequestItemMessage(itemmessage.NetworkID, itemmessage.FolderID, itemmessage.RecordID);

					if(newmessage.SendMessage())
						SyncInfo.Instance.InfoLog.WriteTrace("Item message is sent again.", false);
					else
						SyncInfo.Instance.InfoLog.WriteTrace("Item message could not be sent again.", false);
				}
			}
		}

		#endregion

		#region Process RW notifications and update GUI.
		private void RW_ProcessNewNotifications()
		{
			// Each current user message from the database is handed to the GUI cache.
			List<UserNotification> aUserMessages = DatabaseIO.GetActualUserMessages();

			foreach(UserNotification aUserMessage in aUserMessages)
				SyncInfo.Instance.GUICache.AddUserNotificationToGUICache(aUserMessage);
		}
		#endregion
	}
}
