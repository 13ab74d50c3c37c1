using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Xml;
using System.Windows.Forms;
using System.Collections.Specialized;
using BELDADEX;
using BELLEBEX;
using BELVITOR;

namespace BELLEBEX
{

	/// <summary>
	/// This class keeps the detected request conflicts of the networks and solves them
	/// </summary>
	public class OLConflictManagement
	{
		private OLRequest oOwnRequest, oForeignRequest;
		private string DecryptedOwnMSG, DecryptedForeignMSG;

		private ArrayList ConflictList; //ConflictList consists of instances of the class OLConflictElement
		
		private int CheckedConflictElement = -1;
        private int ConflictElementOnDisplay = -1;

		private SyncEngine engine;

		/// <summary>
		/// This constructor initializes the OLConflictManagement class
		/// </summary>
		public OLConflictManagement(SyncEngine engine)
		{
			this.engine = engine;
	
			CheckedConflictElement = -1;
			ConflictList = new ArrayList();

		}


		/// <summary>
		/// This method checks if a conflict has been detected, notices the file conflict into the conflict stack and if message 
		/// should be shown in the GUI
		/// </summary>
		/// <param name="nID">the NetworkID of the ConflictMessage</param>
		/// <param name="rID">the RecordID of the ConflictMessage</param>
		/// <param name="oRQ">the request ID of the ownRequest</param>
		/// <param name="fRQ">the requestID of the foreignRequest</param>
		public void ConflictDetected(string nID, string rID, string oRQ, string fRQ)
		{
			bool EntryExists = false;

			//Check if already entry with nID/rID combination existing
			foreach(OLConflictElement conflictElement in ConflictList)
			{
				//Check if OwnRequest with nID/rID also existing
				//If so: Add new foreign request
				if(conflictElement.CompareItem(nID, rID, oRQ))
				{
					conflictElement.AddForeignRequest(fRQ);
					EntryExists = true;
				}
			}

			//Add new entry to Conflict list
			if(!EntryExists)
				ConflictList.Add(new OLConflictElement(nID, rID, oRQ, fRQ));
		}



		/// <summary>
		/// This method checks for a new conflict and add it into the conflict stack
		/// </summary>
		/// <param name="SNCaches">A hashtable containing all request caches</param>
		/// <param name="ownRequest">The new ownRequest which has to be checked for a conflict</param>
		public void CheckForNewConflict(Hashtable SNCaches, OLRequest ownRequest)
		{
			Hashtable localCache = (Hashtable) SNCaches[ownRequest.NetworkID];

			if(localCache == null)
				return;

			OLConflictElement newConflictElement = null;
			foreach(DictionaryEntry entry in localCache)
			{
				OLRequestCacheEntry cacheEntry = (OLRequestCacheEntry) entry.Value;
				if(cacheEntry.IsOwnRequest == false &&
					cacheEntry.IsConflict == true &&
					cacheEntry.RID == ownRequest.RecordID)
				{
					// All foreign conflict entries on the record of the new own request are
					// collected into a single element. The element is added without checking
					// whether one already exists for the same IDs.
					if(newConflictElement == null)
					{
						newConflictElement = new OLConflictElement(ownRequest.NetworkID,
							ownRequest.RecordID,
							ownRequest.RequestID,
							(string) entry.Key);
					}
					else
					{
						newConflictElement.AddForeignRequest((string) entry.Key);
					}
				}
			}

			if(newConflictElement != null)
			{
                ConflictList.Add(newConflictElement);
			}
		}



		/// <summary>
		/// This method checks if any conflict exists
		/// </summary>
		public bool AnyConflictExists()
		{		
			if(ConflictList.Count > 0)
				return true;
			else
				return false;
		}



		/// <summary>
		/// This method is called if the conflict message has been closed
		/// </summary>
		public void ConflictMessageClosed()
		{
			CheckedConflictElement = -1;
		}

        

		/// <summary>
		/// This method checks for conflict messages in the Conflict stack and returns true if any of them should be show now
		/// </summary>
		public bool CheckForConflictMessage()
		{
            //No checking possible if another info message is still being shown
            if (CheckedConflictElement != -1)
                return true;

            int i = 0; 
			//checking if conflict entry already shown in GUI
			for (; i < ConflictList.Count; i++)
			{
				OLConflictElement ConflictElement = (OLConflictElement)ConflictList[i];

				if (ConflictElement.MessageShown == false)
				{
					ConflictElement.MessageShown = true;

					SyncInfo.Instance.ShowUserNotification(UserNotification.MessageType.CONFLICT,
									SyncInfo.Instance.Language.TransMsg(LanguageKeys.MU_file_conflict_nc_text),
									UserNotification.NotificationButtons.OK_Details_Button,
									false,
									1,
									null,
									null,
									Color.Black,
									true);

                    // The index of the element whose message is on screen is remembered so that
                    // DeleteConflict can close it if the element disappears.
                    CheckedConflictElement = i;

					return true;
				}
			}

			return false;
		}



		/// <summary>
		/// This method searches for a ConflictElement indexed by nID and rID and deletes it from the stack. If the element is not found the method returns false
		/// </summary>
		/// <param name="nID"></param>
		/// <param name="rID"></param>
		/// <returns></returns>
		public bool SearchAndDeleteConflict(string nID, string rID)
		{
			for(int i=0; i < ConflictList.Count; i++)
			{
				if(((OLConflictElement)ConflictList[i]).NetworkID == nID &&
					((OLConflictElement)ConflictList[i]).RecordID == rID)
				{
					DeleteConflict(i);
					return true;
				}
			}
			return false;
		}

		
		/// <summary>
		/// This method searches for a ConflictElement indexed by nID and rID and returns it. 
		/// If the element is not found the method returns null.
		/// </summary>
		/// <param name="nID"></param>
		/// <param name="rID"></param>
		/// <returns></returns>
		public OLConflictElement SearchConflict(string nID, string rID)
		{
			for(int i=0; i < ConflictList.Count; i++)
			{
				if(((OLConflictElement)ConflictList[i]).NetworkID == nID &&
					((OLConflictElement)ConflictList[i]).RecordID == rID)
				{
					return (OLConflictElement)ConflictList[i];
				}
			}
			return null;
		}
		


		/// <summary>
		/// This method checks the cached requests if the conflict still exists
		/// </summary>
		/// <param name="SNCaches"></param>
		public void CheckConflicts(Hashtable SNCaches)
		{
			// The index is only advanced when the current element stays, because DeleteConflict
			// removes it from the list and shifts the next one into place.
			for(int i = 0; i < ConflictList.Count;)
			{
				ArrayList oConflict = ConflictList;

				OLConflictElement tempConflictItem = (OLConflictElement)oConflict[i];
				#region Search in Cache
					Hashtable localCache = (Hashtable) SNCaches[tempConflictItem.NetworkID];
					if(localCache != null)
					{
						bool ownRequestFound = false;
						bool toBeShown = false;
						// If the stored own request has left the cache, the first own conflict
						// entry on the same record takes its place; the element is kept only if
						// such an entry exists.
						if(!localCache.ContainsKey(tempConflictItem.OwnRequest))
						{
							bool foundNewOwnConflictReq = false;
							foreach(DictionaryEntry entry in localCache)
							{
								OLRequestCacheEntry cacheEntry = (OLRequestCacheEntry) entry.Value;

								if(cacheEntry.IsOwnRequest == true &&
									cacheEntry.IsConflict == true &&
									cacheEntry.RID == tempConflictItem.RecordID)
								{
									tempConflictItem.OwnRequest = (string) entry.Key;
									ownRequestFound = true;
									foundNewOwnConflictReq = true;
									break;
								}
							}
							if(!foundNewOwnConflictReq)
							{
								DeleteConflict(i);
								continue;
							}

						}
						
						// Foreign requests that are no longer cached are removed in place. Losing
						// the first one means the foreign version on display has changed, so an
						// open dialog has to be closed.
						for(int j=0; j < tempConflictItem.ForeignRequests.Count;)
						{
							if(localCache.ContainsKey(tempConflictItem.ForeignRequests[j]))
							{
								j++;
							 }
							else
							{
								tempConflictItem.ForeignRequests.RemoveAt(j);
								// The check for index 0 is made after the removal, so any removal
								// that leaves the loop at the front sets the flag.
								if(j == 0) 
									toBeShown = true;
							}
						}
						// An element with no foreign requests left is no longer a conflict.
						// DeleteConflict also closes the message for it.
						if(tempConflictItem.ForeignRequests.Count == 0)
						{
							DeleteConflict(i);
						}
						else
						{								
							//Notify Dialogs
							if(tempConflictItem.DialogShow && (ownRequestFound || toBeShown))
							{
								SyncInfo.Instance.GUICache.AddUserNotificationToGUICache(
									new UserNotification(UserNotification.ActionType.OL_CONFLICT_NOTIFY_DETAILS_DIALOG_CLOSE));
								SyncInfo.Instance.GUICache.AddUserNotificationToGUICache(
									new UserNotification(UserNotification.ActionType.OL_CONFLICT_NOTIFY_SOLVE_DIALOG_CLOSE));
								// This index is only valid until the next deletion shifts the
								// list.
								ConflictElementOnDisplay = i;
							}
							i++;
						}
					}
					else
					{
						i++;
					}
				#endregion
			
			}
		}



		/// <summary>
		/// This method builds conflicts
		/// </summary>
		/// <param name="SNCaches"></param>
		public void BuildConflicts(Hashtable SNCaches)
		{
			ArrayList foreignConflictRequests = new ArrayList();	//contains the RequestIDs from the foreigns conflict request
			ArrayList foreignConflictRecords = new ArrayList();		//contains the RecordIDs from the foreigns conflict request
			ArrayList ownConflictRequests = new ArrayList();		//contains the RequestIDs from the own conflict request
			ArrayList ownConflictRecords = new ArrayList();			//contains the RecordIDs from the owns conflict request

			// The list is rebuilt from scratch, so the displayed and checked indexes may now point
			// at other elements.
			this.ConflictList.Clear();

			IDictionaryEnumerator CachesEnumerator = SNCaches.GetEnumerator();

			while( CachesEnumerator.MoveNext() ) //loop through caches
			{
				DictionaryEntry oTempCache = (DictionaryEntry)CachesEnumerator.Current;

				foreignConflictRequests.Clear();
				foreignConflictRecords.Clear();
				ownConflictRequests.Clear();
				ownConflictRecords.Clear();

				Hashtable requestCache = (Hashtable) oTempCache.Value;
				OLNetwork network = SyncInfo.Instance.GetOLNetworkByID((string)oTempCache.Key);
				
				//check conflicts
				foreach (DictionaryEntry entry in requestCache)
				{	
					OLRequestCacheEntry cacheEntry = (OLRequestCacheEntry) entry.Value;
					
					if(cacheEntry.IsConflict)
					{
						if(cacheEntry.IsOwnRequest)
						{
							ownConflictRequests.Add(entry.Key);
							ownConflictRecords.Add(cacheEntry.RID);
						}
						else
						{
							foreignConflictRequests.Add(entry.Key);
							foreignConflictRecords.Add(cacheEntry.RID);
						}
					}
				}
				
				for( int i = 0; i < ownConflictRequests.Count; i++ )
				{
					// get own request
					bool matchesOwnRequests = true;
					bool ownRequestIsNewer = true;
					OLConflictElement tempConflictItem = null;							

					OLRequest oOwnConflictRequest = null;

					string fileSharingPath = network.FileSharingPath;
					oOwnConflictRequest = new OLRequest(fileSharingPath + System.IO.Path.DirectorySeparatorChar
						+ SyncInfo.GetRequestFilenamebyID((string) ownConflictRequests[i]));

					if(oOwnConflictRequest.Loaded && oOwnConflictRequest.TransferredCompletely)
					{
						// The loop stops at the first newer foreign request, so foreign requests
						// that were already added before that point are thrown away together with
						// the element.
						for (int j = 0; j < foreignConflictRequests.Count && ownRequestIsNewer; j++ )
						{
							// get foreign request
							if((string) ownConflictRecords[i] == (string) foreignConflictRecords[j])
							{
								OLRequest oForeignConflictRequest = null;

								fileSharingPath = network.FileSharingPath;
								oForeignConflictRequest = new OLRequest(fileSharingPath + System.IO.Path.DirectorySeparatorChar 
									+ SyncInfo.GetRequestFilenamebyID((string) foreignConflictRequests[j]));

								if(oForeignConflictRequest.Loaded && oForeignConflictRequest.TransferredCompletely)
								{
									// The own request is dropped from consideration as soon as any
									// foreign request on the same record is newer or ties with a
									// larger author ID. This is the mirror of the ordering used in
									// SolveConflict, so each conflict is built on one side only.
									if(DateIO.ConvertStringtoDate1(oOwnConflictRequest.RequestCreated) < DateIO.ConvertStringtoDate1(oForeignConflictRequest.RequestCreated)
										|| (DateIO.ConvertStringtoDate1(oOwnConflictRequest.RequestCreated) == DateIO.ConvertStringtoDate1(oForeignConflictRequest.RequestCreated)
										&& oOwnConflictRequest.AuthorID.CompareTo(oForeignConflictRequest.AuthorID) < 0))
									{
										ownRequestIsNewer = false;
									}
									else
									{
										if(matchesOwnRequests)
										{
											tempConflictItem = new OLConflictElement((string) oTempCache.Key,(string) ownConflictRecords[i],(string) ownConflictRequests[i],(string) foreignConflictRequests[j]);
											matchesOwnRequests = false;
										}
										else
										{
											tempConflictItem.AddForeignRequest((string) foreignConflictRequests[j]);
										}
									}
								}
							}
						}
						// The non-short-circuit & still evaluates ownRequestIsNewer when
						// tempConflictItem is null; an own request with no older matching foreign
						// request never creates an element.
						if(tempConflictItem != null & ownRequestIsNewer)
						{
							this.ConflictList.Add(tempConflictItem);
						}
					}
				}
			}
		}

		
		
		/// <summary>
		/// Returns the index of the first element whose own request file and at least one foreign
		/// request file exist, or -1 if there is none or if an exception occurs.
		/// </summary>
		private int GetConflictElementSize()
		{
			try
			 {
				OLNetwork oNet = null; 
				int j=0;
				for(int i=0; i < this.ConflictList.Count; i++)
				{
					OLConflictElement oConflictElement  = (OLConflictElement)this.ConflictList[i];;
					bool validPath = false;
					oNet = SyncInfo.Instance.GetOLNetworkByID(oConflictElement.NetworkID);
					string fileSharingPath = oNet.FileSharingPath;
					if (File.Exists(fileSharingPath + System.IO.Path.DirectorySeparatorChar + 
						SyncInfo.GetRequestFilenamebyID(oConflictElement.OwnRequest)) &&
						oConflictElement.ForeignRequests.Count != 0) 
					{
						j = 0;
						// The single & evaluates both operands, but the result is the same as with
						// &&; the loop stops at the first foreign file that exists.
						while ( j < oConflictElement.ForeignRequests.Count & !validPath)
						{
							fileSharingPath = oNet.FileSharingPath;
							if(File.Exists(fileSharingPath + System.IO.Path.DirectorySeparatorChar +
								SyncInfo.GetRequestFilenamebyID((string)oConflictElement.ForeignRequests[j])))
							{
								validPath = true;
							}
							j++;
						}
						if (validPath)
						{
							return i;
						}
					}
				}
				return -1;
			}
			catch (Exception e)
			{
				SyncInfo.Instance.InfoLog.Write("The SolveConflict method failed with:\n" + e.ToString(), true);
				return -1;
			}
		}


		/// <summary>
		/// This method solves a fileconflict from a given conflictitem
		/// </summary>
		/// <param name="oNet">the network</param>
		/// <param name="oORQ">the own request</param>
		/// <param name="oFRQ">the foreign request</param>
		/// <returns></returns>
		public bool SolveConflict(OLNetwork oNet, OLRequest oORQ, OLRequest oFRQ, Hashtable SNCaches)
		{
			string DownloadDate = DateTime.Now.ToString(SafeNetLanguageStatic.S1);

			//if one of the conflict requests is a remove request, every other request except a remove request is discarded
			if(oORQ.RemoveFlag || oFRQ.RemoveFlag)
			{
				if(oORQ.RemoveFlag == true && oFRQ.RemoveFlag == true)
				{
					SyncInfo.Instance.InfoLog.Write("Removed from own, executed by the other.", false);
					return true;
				}
				else if(oORQ.RemoveFlag == false && oFRQ.RemoveFlag == true)
				{
					//remove the ownRequest, the foreign remove request is executed
					SyncInfo.Instance.InfoLog.Write("Discared foreign.", false);
					oORQ.RemoveComplete(oNet);
					engine.RemovefromCache(oNet.NetworkID, oORQ.RequestID);
					SyncInfo.Instance.InfoLog.Write("Removed from own, executed by the other.", false);
					return true;
				}
				else if(oORQ.RemoveFlag == true && oFRQ.RemoveFlag == false)
				{
					//discard foreignRequest
					SyncInfo.Instance.InfoLog.Write("Discarded foreign.", false);
					// The foreign request is cached with the flags used throughout this method for
					// a discarded foreign request, so it is not applied.
					engine.AddtoCache(oFRQ.NetworkID, oFRQ.RequestID, oFRQ.RecordID, false, false, true, string.Empty, DownloadDate);
					return false;
				}
			}
			else if(oORQ.ItemAttached == false && oFRQ.ItemAttached == false)
			{
				// A request counts as newer when its creation time is later; on equal times the
				// larger author ID wins, so both peers reach the same order without talking to
				// each other.
				if(DateIO.ConvertStringtoDate1(oORQ.RequestCreated) > DateIO.ConvertStringtoDate1(oFRQ.RequestCreated) ||
					(DateIO.ConvertStringtoDate1(oORQ.RequestCreated) == DateIO.ConvertStringtoDate1(oFRQ.RequestCreated) &&  oORQ.AuthorID.CompareTo(oFRQ.AuthorID) > 0))
				{
					SyncInfo.Instance.InfoLog.Write("own newer", false);

					OLRequest newRequest = null;
					// The own version is re-issued as a new request. The conflicting pair is
					// removed only when creating that new request succeeds, so a failure leaves
					// both requests in place.
					if(AddNewRequest(oORQ, oORQ.TargetFolderID, oNet, DownloadDate, string.Empty, out newRequest))
					{					
						RemoveConflictingRequests(oNet,oORQ,oFRQ);	
						engine.SendRequest(oNet, newRequest);
					}
					
					SyncInfo.Instance.InfoLog.WriteTrace("seems to work out554", false);
		
					return false;
				}
				else 
				{
					SyncInfo.Instance.InfoLog.Write("no itemAttached", false);
					//just delete the foreign 
					engine.AddtoCache(oFRQ.NetworkID, oFRQ.RequestID, oFRQ.RecordID, false, false, true, string.Empty, DownloadDate);
					return false;
				}
			}
			else if(oORQ.ItemAttached == false && oFRQ.ItemAttached == true)
			{
				SyncInfo.Instance.InfoLog.Write("own Item attached", false);

				//just delete the foreign 
				engine.AddtoCache(oFRQ.NetworkID, oFRQ.RequestID, oFRQ.RecordID, false, false, true, string.Empty, DownloadDate);
				return false;
			}
			else if(oORQ.ItemAttached == true && oFRQ.ItemAttached == false)
			{
				SyncInfo.Instance.InfoLog.Write("foreign attached", false);
				OLRequest newRequest = null;
				if (AddNewRequest(oORQ, oORQ.TargetFolderID, oNet, DownloadDate, string.Empty, out newRequest))
				{
					RemoveConflictingRequests(oNet,oORQ,oFRQ);

					engine.SendRequest(oNet, newRequest);
				}
				
				SyncInfo.Instance.InfoLog.WriteTrace("seems to work out456", false);
				return false;
			}
			else if(oORQ.ItemAttached == true && oFRQ.ItemAttached == true)
			{	
				if(DateIO.ConvertStringtoDate1(oORQ.RequestCreated) > DateIO.ConvertStringtoDate1(oFRQ.RequestCreated) ||
					(DateIO.ConvertStringtoDate1(oORQ.RequestCreated) == DateIO.ConvertStringtoDate1(oFRQ.RequestCreated) &&  oORQ.AuthorID.CompareTo(oFRQ.AuthorID) > 0))
				{
					SyncInfo.Instance.InfoLog.Write("own newer", false);

					bool OwnIsProcessed;
					bool ForeignIsProcessed;
	        
					Compare(oORQ, oFRQ, out OwnIsProcessed, out ForeignIsProcessed);

					// Both histories still have entries that differ. If the messages turn out to
					// be equal, the own request is simply dropped; otherwise the user has to
					// decide.
					if(OwnIsProcessed && ForeignIsProcessed)
					{
						SyncInfo.Instance.InfoLog.Write("own/foreign old", false);
						if(OLCompareMsg.Equals(SyncInfo.Instance.OLProcessor, oORQ, oFRQ))
						{
							SyncInfo.Instance.InfoLog.Write("oldOwnMessage", false);
							oORQ.RemoveComplete(oNet);
							engine.RemovefromCache(oNet.NetworkID, oORQ.RequestID);
							SyncInfo.Instance.InfoLog.Write("Removed from own, executed by the other.", false);
							return true;
						}
						else
						{
							SyncInfo.Instance.InfoLog.Write("Changed something", false);
							
							MarkOwnConflict(SNCaches, oORQ);
							// Here the foreign request is cached with the first flag set, unlike
							// the discard calls, and it is recorded as a conflict against the own
							// request.
							engine.AddtoCache(oFRQ.NetworkID, oFRQ.RequestID, oFRQ.RecordID, true, false, true, string.Empty, DownloadDate);
							ConflictDetected(oORQ.NetworkID, oORQ.RecordID, oORQ.RequestID, oFRQ.RequestID);

							return false;
						}
					}
					else if(OwnIsProcessed && (!ForeignIsProcessed))
					{
						SyncInfo.Instance.InfoLog.Write("own old, foreign new", false);
						
						OLRequest newRequest = null;
						if(AddNewRequest(oORQ, oORQ.TargetFolderID, oNet, DownloadDate, string.Empty, out newRequest))
						{
							RemoveConflictingRequests(oNet,oORQ,oFRQ);	
							engine.SendRequest(oNet, newRequest);
						}						
					
						SyncInfo.Instance.InfoLog.WriteTrace("seems to work out456", false);		
						return false;
					}
					else if((!OwnIsProcessed) && ForeignIsProcessed)
					{
						SyncInfo.Instance.InfoLog.Write("own new, foreign old", false);

						oORQ.RemoveComplete(oNet);
						engine.RemovefromCache(oNet.NetworkID, oORQ.RequestID);
						SyncInfo.Instance.InfoLog.Write("Removed from own, executed by the other.", false);
						return true;
					}
					else if((!OwnIsProcessed) && (!ForeignIsProcessed))
					{
						SyncInfo.Instance.InfoLog.Write("own newer", false);

						OLRequest newRequest = null;
						if(AddNewRequest(oORQ, oORQ.TargetFolderID, oNet, DownloadDate, string.Empty, out newRequest))
						{
							RemoveConflictingRequests(oNet,oORQ,oFRQ);	
							engine.SendRequest(oNet, newRequest);
						}
						
						SyncInfo.Instance.InfoLog.WriteTrace("seems to work out554", false);
		
						return false;
					}
				} 
				else 
				{
					SyncInfo.Instance.InfoLog.Write("foreign newer", false);

					// Any existing element for this record is dropped before marking, so the
					// conflict is built again from the cache flags.
					SearchAndDeleteConflict(oORQ.NetworkID, oORQ.RecordID);
					MarkOwnConflict(SNCaches, oORQ);
					engine.AddtoCache(oFRQ.NetworkID, oFRQ.RequestID, oFRQ.RecordID, true, false, true, string.Empty, DownloadDate);
					return false;
				}
			}

			return true;
		}


		/// <summary>
		/// This method generates the data for the XML file, which is necesaary for the GUI display
		/// </summary>
		/// <returns></returns>
		public string GetConflictData(Hashtable SNCaches)
		{
			string ConflictData = string.Empty;
			OLNetwork oNet = null;
			int i = 0;

			try
			{
				// An index that is out of range, including after a deletion has reset it, causes
				// the first displayable element to be picked.
				if(ConflictElementOnDisplay < 0 || ConflictElementOnDisplay >= this.ConflictList.Count)
				{
					ConflictElementOnDisplay = GetConflictElementSize();
					if(ConflictElementOnDisplay == -1)
					{
						return ConflictData;				
					}
				}

				OLConflictElement conflictElement = (OLConflictElement)this.ConflictList[ConflictElementOnDisplay];
				oNet = SyncInfo.Instance.GetOLNetworkByID(conflictElement.NetworkID);

				string fsp = oNet.FileSharingPath;
				if(!File.Exists(fsp + System.IO.Path.DirectorySeparatorChar + 
					SyncInfo.GetRequestFilenamebyID(conflictElement.OwnRequest)))
				{
					SyncInfo.Instance.InfoLog.WriteTrace("conflict file could not found", false);
					return ConflictData;
				}
				else if(conflictElement.ForeignRequests.Count == 0)
				{
					SyncInfo.Instance.InfoLog.WriteTrace("conflicfiles could not found", false);
					return ConflictData;
				}
				else
				{
					//search for conflict file
					bool newFileFound = false;
					i = 0;

					// Foreign request files that no longer exist are removed from the element; the
					// first one that exists is the one shown.
					while (i < conflictElement.ForeignRequests.Count & !newFileFound)
					{
						fsp = oNet.FileSharingPath;
						if(File.Exists(fsp + System.IO.Path.DirectorySeparatorChar + 
							SyncInfo.GetRequestFilenamebyID(conflictElement.ForeignRequests[i])))
						{
							newFileFound = true;
							fsp = oNet.FileSharingPath;
							oForeignRequest = new OLRequest(fsp + 
								Path.DirectorySeparatorChar + 
								SyncInfo.GetRequestFilenamebyID(conflictElement.ForeignRequests[i]));
							i++;
						}
						else
						{
							conflictElement.ForeignRequests.RemoveAt(i);
						}
					}

					if (newFileFound)
					{					
						fsp = oNet.FileSharingPath;
						oOwnRequest = new OLRequest(fsp + 
							Path.DirectorySeparatorChar + 
							SyncInfo.GetRequestFilenamebyID(conflictElement.OwnRequest));

					}

					//check if files exits and decrypt
					if(!newFileFound || oOwnRequest.MSGFilePath == string.Empty || 
						oForeignRequest.MSGFilePath == string.Empty)
					{
						SyncInfo.Instance.InfoLog.WriteTrace("conflicfiles could not found", false);
						return ConflictData;
					}
					else
					{
						string tempFolder = SyncInfo.Instance.IniData.TempPath;
						tempFolder = tempFolder + Path.DirectorySeparatorChar
							+ SafeNetLanguageStatic.P1;

						if(!Directory.Exists(tempFolder))
							Directory.CreateDirectory(tempFolder);

						// Decryption goes ahead even when the file is still locked; the lock is
						// only logged.
						if (!FileIO.WaitForUnlockRead(oOwnRequest.MSGFilePath, 5))
						    SyncInfo.Instance.InfoLog.WriteTrace("Msg-File is still locked after 5 retries: " + oOwnRequest.MSGFilePath, false);

						// The decrypted copies are kept in the fields, because UserSolvedConflict
						// re-encrypts them from there and deletes them afterwards.
						DecryptedOwnMSG = Path.ChangeExtension(tempFolder + Path.DirectorySeparatorChar + 
										Path.GetFileName(oOwnRequest.MSGFilePath), SafeNetLanguageStatic.DecryptedMsgExtension);
						EncryptionIO.DecryptBinaryData(oOwnRequest.MSGFilePath, DecryptedOwnMSG, true);

						if (!FileIO.WaitForUnlockRead(oForeignRequest.MSGFilePath, 5))
						    SyncInfo.Instance.InfoLog.WriteTrace("Msg-File is still locked after 5 retries: " + oForeignRequest.MSGFilePath, false);

						DecryptedForeignMSG = Path.ChangeExtension(tempFolder + Path.DirectorySeparatorChar + 
							Path.GetFileName(oForeignRequest.MSGFilePath), SafeNetLanguageStatic.DecryptedMsgExtension);
						EncryptionIO.DecryptBinaryData(oForeignRequest.MSGFilePath, DecryptedForeignMSG, true);
						
						string ownMessagePropperties = string.Empty;
						string foreignMessagePropperties = string.Empty;

						ownMessagePropperties = SyncInfo.Instance.OLProcessor.GetMsgInfoByFile(DecryptedOwnMSG, false);
						foreignMessagePropperties = SyncInfo.Instance.OLProcessor.GetMsgInfoByFile(DecryptedForeignMSG, false);

						// Index 0 and 1 are read from the split properties, so GetMsgInfoByFile
						// has to return at least two fields separated by '#'.
						string[] ownMessagePropperty = ownMessagePropperties.Split('#');
						string[] foreignMessagePropperty = foreignMessagePropperties.Split('#');
						
						XmlDocument doc = new XmlDocument();
						XmlProcessingInstruction pi;  
						pi = doc.CreateProcessingInstruction(SafeNetLanguageStatic.S3, 
							SafeNetLanguageStatic.S2); 
						doc.AppendChild(pi); 

						XmlElement elem1 = doc.CreateElement(SafeNetLanguageStatic.S4);
						XmlIO.AddParam(elem1, SafeNetLanguageStatic.S5, oNet.NetworkName);
		    			
						XmlElement elem2 = doc.CreateElement(SafeNetLanguageStatic.S1);
						XmlElement elem3 = doc.CreateElement(SafeNetLanguageStatic.S4);
						elem3.SetAttribute(SafeNetLanguageStatic.S8, ownMessagePropperty[0]);
						elem3.SetAttribute(SafeNetLanguageStatic.S9, oOwnRequest.AuthorName);
						elem3.SetAttribute(SafeNetLanguageStatic.S10, ownMessagePropperty[1]);
						elem3.SetAttribute(SafeNetLanguageStatic.S7, this.DecryptedOwnMSG);
						elem2.AppendChild(elem3);

						elem3 = doc.CreateElement(SafeNetLanguageStatic.S4);
						elem3.SetAttribute(SafeNetLanguageStatic.S8, foreignMessagePropperty[0]);
						elem3.SetAttribute(SafeNetLanguageStatic.S9, oForeignRequest.AuthorName);
						elem3.SetAttribute(SafeNetLanguageStatic.S10, foreignMessagePropperty[1]);
						elem3.SetAttribute(SafeNetLanguageStatic.S7, this.DecryptedForeignMSG);
						elem2.AppendChild(elem3);

						elem1.AppendChild(elem2);
						doc.AppendChild(elem1);
		    			
						StringWriter writer = new StringWriter();  
						XmlTextWriter xmlWriter = new XmlTextWriter(writer);  
						doc.WriteTo(xmlWriter);
						ConflictData = writer.ToString();
						
						// DialogShow marks the element as open in the dialog, which CheckConflicts
						// and DeleteConflict look at.
						conflictElement.DialogShow = true;
					}
				}
			}
			catch (Exception e)
			{
				SyncInfo.Instance.InfoLog.Write("SolveConflict Error:\n" + e.ToString(), true);
				return ConflictData;
			}
			return ConflictData;
		}
		
		/// <summary>
		/// This method is called by the GUI to inform the core about the result of the FileConflictDialog
		/// </summary>
		/// <param name="selected">specifies if a message is selected or not</param>
		public bool UserSolvedConflict(int selected, Hashtable SNCaches)
		{	
			bool solved = false;
			OLNetwork oNet = null;
			OLRequest newRequest = null;
			try
			{
				// This relies on oOwnRequest, oForeignRequest and the decrypted paths left behind
				// by the last GetConflictData call for the same element.
				if(ConflictElementOnDisplay < 0 || ConflictElementOnDisplay >= this.ConflictList.Count)
				{
					return false;
				}
			
				DateTime currentDT = System.DateTime.Now;
				string DownloadDate = currentDT.ToString(SafeNetLanguageStatic.S1);

				OLConflictElement conflictElement = (OLConflictElement)this.ConflictList[ConflictElementOnDisplay];

				conflictElement.DialogShow = false;
				oNet = SyncInfo.Instance.GetOLNetworkByID(conflictElement.NetworkID);

				// The value 1 keeps the own version and 2 keeps the foreign one. With any other
				// value nothing is solved and only the temporary files are deleted.
				if(selected == 1)
				{
					//Search for own request
					SyncInfo.Instance.InfoLog.Write("userconflict", false);

					// Check if files are existing
					if(!File.Exists(oOwnRequest.XMLFilePath) ||
						!File.Exists(oForeignRequest.XMLFilePath))
					{
						SyncInfo.Instance.InfoLog.WriteTrace("Conflict Requests could not be found and thus be deleted.",false);
						solved = true;
					}
					else if(AddNewRequest(oOwnRequest, oOwnRequest.TargetFolderID, oNet, 
						DownloadDate, this.DecryptedOwnMSG, out newRequest))
					{
						System.Collections.Specialized.StringCollection modifiedIDCollection = new System.Collections.Specialized.StringCollection();

						// The same modifiedIDCollection is handed through send, process and share,
						// so the share step sees the IDs changed by the first two.
						engine.SendRequest(oNet, newRequest, modifiedIDCollection);

						SyncInfo.Instance.InfoLog.WriteTrace("Added new request " + newRequest.RequestID + 
							", " + oNet.NetworkID + ", " + DownloadDate + ".", false);
						engine.ProcessSNRequest(newRequest, oNet, DownloadDate, true, modifiedIDCollection);					
						engine.ShareFiles(oNet, modifiedIDCollection);
						RemoveConflictingRequests(oNet, oOwnRequest, oForeignRequest);	
						solved = true;
					}

				}
				else if(selected == 2)
				{
					//Search for foreign request
					SyncInfo.Instance.InfoLog.Write("userconflict", false);

					// Check if files are existing
					if(!File.Exists(oOwnRequest.XMLFilePath) ||
						!File.Exists(oForeignRequest.XMLFilePath))
					{
						SyncInfo.Instance.InfoLog.WriteTrace("Conflict Requests could not be found and thus be deleted.",false);
						solved = true;
					}
					else if(AddNewRequest(oForeignRequest, oForeignRequest.TargetFolderID, oNet, DownloadDate, 
						this.DecryptedForeignMSG, out newRequest))
					{
						System.Collections.Specialized.StringCollection modifiedIDCollection = new System.Collections.Specialized.StringCollection();
						
						engine.SendRequest(oNet, newRequest, modifiedIDCollection);
						SyncInfo.Instance.InfoLog.WriteTrace("Added new request " + newRequest.RequestID + 
							", " + oNet.NetworkID + ", " + DownloadDate + ".", false);
						engine.ProcessSNRequest(newRequest, oNet, DownloadDate, true, modifiedIDCollection);					
						engine.ShareFiles(oNet, modifiedIDCollection);
						RemoveConflictingRequests(oNet, oOwnRequest, oForeignRequest);	
						solved = true;
					}
				}
				//first delete entry in conflict stack list before new entry is opened
				ConflictElementOnDisplay = -1;
				
				if(solved)
				{
					// When more foreign requests remain, the new request is marked as a conflict
					// so they stay tied to a current own request.
					if (conflictElement.ForeignRequests.Count > 1 && newRequest != null)
					{
						this.MarkOwnConflict(SNCaches, newRequest);
					}
					CheckConflicts(SNCaches);
					FileIO.DeleteFileComplete(DecryptedOwnMSG);
					FileIO.DeleteFileComplete(DecryptedForeignMSG);
					if (AnyConflictExists())
					{
						string sMsg = SyncInfo.Instance.Language.TransMsg(LanguageKeys.MU_file_conflict_solved);
						sMsg = sMsg.Replace(SafeNetLanguageStatic.S6,SafeNetLanguageStatic.S26);
						System.Windows.Forms.MessageBox.Show(sMsg, 
							SafeNetLanguageStatic.S24, 
							MessageBoxButtons.OK, 
							MessageBoxIcon.Information);
		
						return true;
					}
					else
						return false;
				}
				else
				{
					FileIO.DeleteFileComplete(DecryptedOwnMSG);
					FileIO.DeleteFileComplete(DecryptedForeignMSG);
					return false;
				}
			}
			catch(Exception ex)
			{
				SyncInfo.Instance.InfoLog.Write("The SolveConflict method of the OLConflictManagement class failed with:\r\n"+ex.ToString(), true);
				// The exception is rethrown after logging, so the caller has to handle it.
				throw ex;
			}
		}


		/// <summary>
		/// This method removes all conlicts corresponding to its network.
		/// </summary>
		/// <param name="networkID"></param>
		public void NetworkRemoved(string networkID)
		{
			//Note: we can't use foreach loop since modifying collection within the loop is invoked by DeleteConflict

			for(int i=0; i < ConflictList.Count;)
			{
				if(((OLConflictElement)ConflictList[i]).NetworkID == networkID)
				{
					DeleteConflict(i);
				}
				else
				{
					i++;
				}
			}
		}




        /// <summary>
        /// This method deletes a conflict from the stack. If the conflict dialog is shown either the details dialog or the solve dialog it gets closed
        /// </summary>
        /// <param name="index"></param>
		private void DeleteConflict(int index)
		{
			// Out-of-range indexes are ignored; the single | evaluates both tests, which does no
			// harm here.
			if(index <0 | index >= this.ConflictList.Count)
				return;
			// If the deleted element had the open message, the message is closed and the flag
			// cleared so that a new message can be shown.
			if (index == this.CheckedConflictElement)
			{
			    this.engine.CloseOLConflictMessage();
			    this.CheckedConflictElement = -1;
			}
			
            OLConflictElement conflictElement = (OLConflictElement)this.ConflictList[index];
            if (conflictElement.DialogShow)
            {
                     //show info message that conflict has been solved
                System.Windows.Forms.MessageBox.Show(SyncInfo.Instance.Language.TransMsg(LanguageKeys.MU_file_conflict_solved_partially), 
                                                         SafeNetLanguageStatic.S24,
                                                         System.Windows.Forms.MessageBoxButtons.OK, 
                                                         System.Windows.Forms.MessageBoxIcon.Information);
                SyncInfo.Instance.GUICache.AddUserNotificationToGUICache(
                    new UserNotification(UserNotification.ActionType.OL_CONFLICT_NOTIFY_DETAILS_DIALOG_CLOSE));
                this.ConflictElementOnDisplay = -1;
            }
                
			// Removing the element shifts later indexes down, so CheckedConflictElement and
			// ConflictElementOnDisplay are moved down for elements that come after the deleted
			// one.
			this.ConflictList.RemoveAt(index);
			if (this.CheckedConflictElement > index)
				this.CheckedConflictElement--;
			if (this.ConflictElementOnDisplay > index)
				this.ConflictElementOnDisplay--;
		}




		/// <summary>
		/// This method compares the histories of 2 requests and determines which of them is already processed
		/// and which is not (true/false)
		/// </summary>
		/// <param name="o1"></param>
		/// <param name="o2"></param>
		/// <param name="bool1"></param>
		/// <param name="bool2"></param>
		private void Compare(OLRequest o1, OLRequest o2, out bool bool1, out bool bool2)
		{
			// An index of -1 means an empty history, and an empty history is always reported as
			// not processed.
			int i1 = o1.History.Count - 1;
			int i2 = o2.History.Count - 1;

			bool1 = true;
			bool2 = true;

			if(i1 == -1)
				bool1 = false;

			if(i2 == -1)
				bool2 = false;
			
			if(i1 == -1 || i2 == -1)
				return;

			// The loop stops at the first pair of entries that differ, so only a shared run of
			// newest entries is skipped.
			while(i1>=0 & i2>=0 && ((OLRequestHistoryEntry)o1.History[i1]).Equals(((OLRequestHistoryEntry)o2.History[i2])))
			{   
				i1--;
				i2--;
			}
			
			if(i1 == -1)
				bool1 = false;

			if(i2 == -1)
				bool2 = false;
		}
		


		/// <summary>
		/// This method removes the conlicting SNRequests
		/// </summary>
		/// <param name="oNet"></param>
		/// <param name="oORQ"></param>
		/// <param name="oFRQ"></param>
		/// <returns></returns>
		private bool RemoveConflictingRequests(OLNetwork oNet, OLRequest oORQ, OLRequest oFRQ)
		{
			try
			{
				// The files are only removed when they still exist, but the cache entries are
				// always cleared, so this can be called again after partial cleanup.
				if (File.Exists(oORQ.XMLFilePath))
					oORQ.RemoveComplete(oNet);

				engine.RemovefromCache(oNet.NetworkID, oORQ.RequestID);
				SyncInfo.Instance.InfoLog.WriteTrace("Removed conflicting own request " + oORQ.RequestID + " from cache.", false);

				if (File.Exists(oFRQ.XMLFilePath))
					oFRQ.RemoveComplete(oNet);

				engine.RemovefromCache(oNet.NetworkID, oFRQ.RequestID);
				SyncInfo.Instance.InfoLog.WriteTrace("Removed conflicting foreign request " + oFRQ.RequestID + " from cache.", false);
			}
			catch(Exception e)
			{
				SyncInfo.Instance.InfoLog.Write("The RemoveConflictingRequests method failed with:\n" + e.ToString(), true);
				return false;
			}

			return true;
		}



		/// <summary>
		/// This method enters the own request in the cache
		/// </summary>
		/// <param name="oldRequest"></param>
		/// <param name="targetFolder"></param>
		/// <param name="oNet"></param>
		/// <param name="DownlaodDate"></param>
		/// <param name="MessagePath"></param>
		/// <param name="newRequest"></param>
		/// <returns></returns>
		private bool AddNewRequest(OLRequest oldRequest, String targetFolder, 
			OLNetwork oNet, string DownlaodDate, string MessagePath, out OLRequest newRequest)
		{
			newRequest = null;
			try
			{
				SyncInfo.Instance.InfoLog.WriteTrace("type:"+ oldRequest.RequestType +
					"version:" +oldRequest.Version +
					"network:" +oldRequest.NetworkID +
					"record:" +oldRequest.RecordID +
					"preffo:" +targetFolder +
					"remov:" +oldRequest.RemoveFlag +
					"comple:" +oldRequest.RemoveCompleteFlag +
					"addOnly:" + oldRequest.AddOnlyFlag +
					"itemA:" + oldRequest.ItemAttached +
					"history"+ oldRequest.History+"#", false);
				
				// The tenth argument is false, so the add-only flag of the original request is not
				// copied.
				OLRequest oldRequestCopy = new OLRequest(oldRequest.RequestType, 
					                                     oldRequest.RequestCreated,
						                                 oldRequest.Version, 
						                                 oldRequest.NetworkID, 
					                                     oldRequest.RecordID, 
						                                 oldRequest.PreferredFolderID, 
						                                 targetFolder, 
						                                 oldRequest.RemoveFlag, 
						                                 oldRequest.RemoveCompleteFlag, 
						                                 false, 
						                                 oldRequest.ItemAttached,
						                                 oldRequest.History);
						
				string XMLFilePath = SyncInfo.GetRequestFilenamebyID(oldRequestCopy.RequestID);
			
				#region Encrypt original Request
				//Note: XML path isn't needed to be encrypted, 
				//		the decrypted request will be handed to the thread engine
				if(oldRequestCopy.ItemAttached)
				{
					// An empty MessagePath means the stored encrypted message file is copied under
					// the new request name. Otherwise the user's decrypted message is encrypted
					// again, and a history entry for this peer is added.
					if (MessagePath == String.Empty)
					{
						//Copy MSG-File
						File.Copy(oNet.FileSharingPath + System.IO.Path.DirectorySeparatorChar + 
							System.IO.Path.ChangeExtension(SyncInfo.GetRequestFilenamebyID(oldRequest.RequestID),SafeNetLanguageStatic.S17),
							oNet.FileSharingPath + System.IO.Path.DirectorySeparatorChar + 
							System.IO.Path.ChangeExtension(XMLFilePath,SafeNetLanguageStatic.S17), true);
					}
					else
					{
						oldRequestCopy.MSGFilePath = oNet.FileSharingPath + System.IO.Path.DirectorySeparatorChar + 
							System.IO.Path.ChangeExtension(XMLFilePath,SafeNetLanguageStatic.S17);
						//Write msg file
						EncryptionIO.EncryptBinaryData(MessagePath, oldRequestCopy.MSGFilePath);

						oldRequestCopy.AddToHistory(new OLRequestHistoryEntry(SyncInfo.Instance.ThisPeer.PeerID, DateIO.GetDateAsString2(DateTime.UtcNow)));
					}

					oNet.HashFileOperation(FileOperation.create, 
						oNet.FileSharingPath + System.IO.Path.DirectorySeparatorChar + 
						System.IO.Path.ChangeExtension(XMLFilePath,SafeNetLanguageStatic.S17));
				}
				#endregion

				// The new request is cached as an own request, and its ID is the one used for
				// XMLFilePath above.
				engine.AddtoCache(oNet.NetworkID, oldRequestCopy.RequestID, oldRequestCopy.RecordID, false, true, true, string.Empty, DownlaodDate);
			
				newRequest = oldRequestCopy;
			}
			catch(Exception e)
			{
				SyncInfo.Instance.InfoLog.Write("Failed to create new OwnRequest:\n" + e.ToString(), true);
				return false;
			}

			return true;			
		}
		


		/// <summary>
		/// This method marks the request of a conflicting own request being still in the cache of its network.
		/// CachedRequest.IsConflict is set to true until the conflict is solved.
		/// </summary>
		/// <param name="SNCaches"></param>
		/// <param name="owner"></param>
		private void MarkOwnConflict(Hashtable SNCaches, OLRequest owner)
		{
			Hashtable localCache = (Hashtable) SNCaches[owner.NetworkID];
				
			if(localCache == null)
			{
				SyncInfo.Instance.InfoLog.Write("The cache of network " + owner.NetworkID + " doesn't exist.",true);
				return;
			}

			// An owner that is not in the cache is left unmarked without any log entry.
			if(localCache.ContainsKey(owner.RequestID))
			{
				OLRequestCacheEntry cacheEntry = (OLRequestCacheEntry) localCache[owner.RequestID];
				cacheEntry.IsConflict = true;
			}
		}
	}
}
