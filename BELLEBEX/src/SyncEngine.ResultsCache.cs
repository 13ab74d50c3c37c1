/*
 * Keeps a per-network cache of request and response entries in ownResponses and persists each
 * network's table to one of two alternating files in the config path, a ".bin" file and a ".sr"
 * file. LoadResults fills the cache from the file recorded in resultsFilePaths, or otherwise from
 * the newer file on disk, and falls back to the other file when loading fails. SaveResults writes
 * to the file not used last and records it, so the previous copy stays on disk until the next
 * save. The Locate and Check methods scan a network's entries by record ID, test whether each
 * matching request file still exists on the share, and drop entries whose file is gone. A nested
 * class reports the state of the sync thread.
 */
using System;
using System.Xml.Serialization;
using System.Threading;
using System.IO;
using System.IO.IsolatedStorage;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using BELVITOR;
using System.Security.Cryptography;

namespace BELLEBEX
{
	public partial class SyncEngine
	{
		/// <summary>
		/// Gives callers a read-only view of the parent's syncRunThread, reached through the
		/// Diagnostics property.
		/// </summary>
		public class SyncRunDiagnostics
		{
			private SyncEngine parent;

			internal SyncRunDiagnostics( SyncEngine parent )
			{
				this.parent = parent;
			}

			/// <summary>
			/// Returns the current state of the running thread.
			/// </summary>
			/// <param name="threadNotNull">Returns true when a thread exists.</param>
			/// <param name="threadAlive">Returns true when exists a thread and IsAlive property is true.</param>
			/// <param name="threadState">If the thread exists returns its ThreadState.</param>
			/// <param name="specialInfo">Receives the error details when the state cannot be read.</param>
			public void GetThreadState( ref bool threadNotNull, ref bool threadAlive, ref ThreadState threadState, ref string specialInfo )
			{
				// threadState is written only when the thread is alive, and specialInfo only on an
				// exception, so callers should initialize both before the call.
				try
				{
					threadNotNull = false;
					threadAlive = false;

					if( this.parent.syncRunThread != null )
					{
						threadNotNull = true;
						if( this.parent.syncRunThread.IsAlive )
						{
							threadAlive = true;
							threadState = this.parent.syncRunThread.ThreadState;
						}
					}
				}
				catch( Exception exception )
				{
					threadNotNull = false;
					threadAlive = false;
					specialInfo = "Exception retrieving details about syncing thread: " + exception.ToString();
				}
			}
		}

		private void LoadResults()
		{
			logIO.WriteTrace("Loading results from multiplexed networks.", false);

			#region Handling of results files

			// Clearing keeps the same Hashtable instance, so any reference already taken to
			// ownResponses sees the reloaded contents.
			if (ownResponses != null)
			{
				ownResponses.Clear();
			}
			else
			{
				ownResponses = new Hashtable();
			}

			Hashtable loadedOLResults = new Hashtable();

			if( syncInfo.OLNetworks != null )
			{
				lock (syncInfo.OLNetworks.SyncRoot)
				{
					foreach (OLNetwork shareNetwork in syncInfo.OLNetworks)
					{
						// A fresh table per network means that a network whose files both fail to
						// load still gets an empty table below.
						loadedOLResults = new Hashtable();

						string sResFilename = syncInfo.IniData.ConfigPath + Path.DirectorySeparatorChar + "SyncResults" +
							shareNetwork.NetworkID + ".bin";

						string sSNVResFilename = syncInfo.IniData.ConfigPath + Path.DirectorySeparatorChar + "SyncResults" +
							shareNetwork.NetworkID + ".sr";

						string resultsFilepath = sResFilename;
						// With a recorded path, the ".sr" file is used only if that record equals
						// the ".sr" path, and anything else means ".bin". Without one, the newer
						// file wins: ".bin" written at 10:00 and ".sr" at 10:05 gives ".sr", only
						// ".sr" present gives ".sr", and neither present gives ".bin".
						if (resultsFilePaths.ContainsKey(shareNetwork.NetworkID))
						{
							if (resultsFilePaths[shareNetwork.NetworkID].ToString() == sSNVResFilename)
							{
								resultsFilepath = sSNVResFilename;
							}
						}
						else
						{
							if (File.Exists(sResFilename) == true && File.Exists(sSNVResFilename) == true)
							{
								//both files exists
								//load the file that was written last
								if (File.GetLastWriteTime(sResFilename) < File.GetLastWriteTime(sSNVResFilename))
								{
									resultsFilepath = sSNVResFilename;
								}
							}
							else
							{
								if (File.Exists(sSNVResFilename) == true)
								{
									resultsFilepath = sSNVResFilename;
								}
							}
						}

						logIO.WriteTrace("Loading results from file: " + resultsFilepath, false);

						try
						{
							logIO.WriteTrace("Loading Result file: " + resultsFilepath, false);
							loadedOLResults = FileIO.LoadHashtable(resultsFilepath);
						}
						catch (Exception)
						{
							// The fallback file is recorded in resultsFilePaths, so the next
							// SaveResults writes to the opposite file, which is the one that just
							// failed to load.
							logIO.WriteTrace("Failed to load Result file: " + resultsFilepath, true);

							if (resultsFilepath == sResFilename)
							{
								resultsFilepath = sSNVResFilename;
							}
							else
							{
								resultsFilepath = sResFilename;
							}

							logIO.WriteTrace("Trying to load new Result file: " + resultsFilepath, false);

							if (resultsFilePaths.ContainsKey(shareNetwork.NetworkID))
							{
								resultsFilePaths[shareNetwork.NetworkID] = resultsFilepath;
							}
							else
							{
								resultsFilePaths.Add(shareNetwork.NetworkID, resultsFilepath);
							}

							try
							{
								logIO.WriteTrace("Loading Result file: " + resultsFilepath, false);
								loadedOLResults = FileIO.LoadHashtable(resultsFilepath);
							}
							catch
							{
								logIO.WriteTrace("Failed to load Result file: " + resultsFilepath, true);
								// When both loads fail, both files are deleted and the network
								// starts with an empty table, while resultsFilePaths still names
								// the second file tried.
								logIO.WriteTrace("Removing Result files", false);

								File.Delete(sResFilename);
								File.Delete(sSNVResFilename);
							}
						}
						// Only the first table per network ID is kept, so a repeated network ID in
						// OLNetworks does not overwrite an earlier one.
						if( !ownResponses.Contains( shareNetwork.NetworkID )) 
						{
							ownResponses.Add(shareNetwork.NetworkID, loadedOLResults);
						}					
					}
				}
			}

			logIO.WriteTrace("Loading results finished", false);

			#endregion
		}

		private void SaveResults(string networkID)
		{
			#region Saving results files

			// Picks the target file opposite to the last one loaded or saved, so that a write
			// never replaces the copy that was last read.
			string configPath = syncInfo.IniData.ConfigPath;
			string sResFilename = configPath + Path.DirectorySeparatorChar + "SyncResults" +
				networkID + ".bin";

			string sSNVResFilename = configPath + Path.DirectorySeparatorChar + "SyncResults" +
				networkID + ".sr";

			string resultFilepath = sResFilename;

			// The recorded path is the file last read or written, so the save goes to the other
			// one. Without a record: when both files exist the older is overwritten, when only
			// ".bin" exists ".sr" is written, and otherwise ".bin" is written.
			if (resultsFilePaths.ContainsKey(networkID))
			{
				if (resultsFilePaths[networkID].ToString() == sResFilename)
				{
					resultFilepath = sSNVResFilename;
				}
				else
				{
					resultFilepath = sResFilename;
				}
			}
			else
			{
				if (File.Exists(sResFilename) == true && File.Exists(sSNVResFilename) == true)
				{
					//both files exists - overwrite the older one
					if (File.GetLastWriteTime(sResFilename) > File.GetLastWriteTime(sSNVResFilename))
					{
						resultFilepath = sSNVResFilename;
					}
				}
				else
				{
					if (File.Exists(sResFilename) == true)
					{
						resultFilepath = sSNVResFilename;
					}
				}
			}

			logIO.WriteTrace("Saving results for multiplexed network " + networkID + " to file: " + resultFilepath, false);
			
			// ownResponses must already hold a table for networkID, as set up by LoadResults or
			// GetOLResultsbyNetID.
			FileIO.SaveHashtable((Hashtable)ownResponses[networkID], resultFilepath);


			// Recording the path makes the next LoadResults read this file and the next
			// SaveResults pick the other one.
			if (resultsFilePaths.ContainsKey(networkID))
			{
				resultsFilePaths[networkID] = resultFilepath;
			}
			else
			{
				resultsFilePaths.Add(networkID, resultFilepath);
			}

			#endregion
		}

		private Hashtable GetOLResultsbyNetID( string networkID )
		{
			// On a cache miss, only the ".bin" file is reloaded, regardless of resultsFilePaths or
			// a newer ".sr" file. Exceptions from LoadHashtable reach the caller.
			Hashtable OLResults = ( Hashtable)ownResponses[networkID];
			if (OLResults == null)
			{
				logIO.Write("Hashtable not found for join: " + networkID + " - trying reLoad", true);

				string sResFilename = syncInfo.IniData.ConfigPath + Path.DirectorySeparatorChar + "SyncResults" +
					networkID + ".bin";

				OLResults = FileIO.LoadHashtable(sResFilename);
				ownResponses.Add(networkID, OLResults);
			}
			return OLResults;
		}

		#region Public__members

		public bool SNMutexON
		{
			get
			{
				return snMutexOn;
			}
			set
			{
				snMutexOn = value;
			}
		}

		public bool StopSyncing
		{
			get
			{
				return stopSyncing;
			}
			set
			{
				stopSyncing = value;
			}
		}

		public DiagnosticsWrapper diagnosticsWrapper
		{
			get
			{
				return lastDiagnosticsWrapper;
			}
			set
			{
				lastDiagnosticsWrapper = value;
			}
		}

		public SyncRunDiagnostics Diagnostics
		{
			get
			{
				return this.syncRunDiagnostics;
			}
		}
		#endregion

		private bool LocateRemovedO2ORequest(OLNetwork network, string RecordID, StringCollection availFilenamesOnNet, ref string requestId)
		{
			// Returns true with the key of the first cached entry whose RID matches. When
			// availFilenamesOnNet is given, an entry counts only if its full request path (share
			// path, separator, request filename) appears in that collection. With several matches,
			// the winner depends on Hashtable enumeration order.
			Hashtable removedRequests = GetOLResultsbyNetID(network.NetworkID);

			IDictionaryEnumerator iDicEnumerator = removedRequests.GetEnumerator();
			while (iDicEnumerator.MoveNext())
			{
				DictionaryEntry las = (DictionaryEntry)iDicEnumerator.Current;
				OLRequestCacheEntry removedRequest = (OLRequestCacheEntry)las.Value;
				if (removedRequest.RID == RecordID)	//for requests
				{
					if (availFilenamesOnNet != null)
					{
						if (!availFilenamesOnNet.Contains(network.FileSharingPath + Path.DirectorySeparatorChar + 
							SyncInfo.GetRequestFilenamebyID(las.Key.ToString())))
						{
							continue;
						}
						requestId = las.Key.ToString();
						return true;
					}
					else
					{
						requestId = las.Key.ToString();
						return true;
					}

				}
			}
			return false;
		}

		// announc the removed request and its file
		private string LocateRemovedRequest(string networkID, string RecordID, ref OLRequestCacheEntry request)
		{
			
			// Returns the key of a matching entry whose request file still exists on the share, or
			// an empty string. The first pass looks at own requests. The second pass, run only
			// when the first finds nothing, looks at foreign, responded, non-conflict entries.
			// request is set to the chosen entry, or null after a match whose file is missing, and
			// stays unchanged when nothing matches at all.
			string requestID = string.Empty;
			OLRequestCacheEntry tmpRequest;
			ArrayList nonExistingEntries = new ArrayList();

			IDictionaryEnumerator iDicEnumerator = GetOLResultsbyNetID(networkID).GetEnumerator();
			while (iDicEnumerator.MoveNext())
			{
				DictionaryEntry las = (DictionaryEntry)iDicEnumerator.Current;
				tmpRequest = (OLRequestCacheEntry)las.Value;
				if (tmpRequest.RID == RecordID && tmpRequest.IsOwnRequest)	//for requests
				{
					//check a file
					requestID = las.Key.ToString();

					OLNetwork removedNetwork = syncInfo.GetOLNetworkByID(networkID);
					if (File.Exists(removedNetwork.FileSharingPath + Path.DirectorySeparatorChar +
						SyncInfo.GetRequestFilenamebyID(las.Key.ToString() )))
					{
						//found
						request = tmpRequest;	//to announc that request was removed
						break;
					}
					else
					{
						requestID = string.Empty;
						request = null;	//to not announc that request was removed
						// Missing-file keys are only collected here and removed after enumeration,
						// because removing from the Hashtable while enumerating it would
						// invalidate the enumerator.
						nonExistingEntries.Add(las.Key.ToString());
					}
				}
			}
         
			if (requestID == String.Empty)
			{


				IDictionaryEnumerator iDicEnumerator1 = GetOLResultsbyNetID(networkID).GetEnumerator();
				while (iDicEnumerator1.MoveNext())
				{
					DictionaryEntry las = (DictionaryEntry)iDicEnumerator1.Current;
					tmpRequest = (OLRequestCacheEntry)las.Value;

					if (tmpRequest.IsOwnRequest == false && tmpRequest.RID == RecordID && !tmpRequest.IsConflict)	//for Responses
					{
						if (tmpRequest.IsResponded == true)
						{
							//check a file
							request = tmpRequest;
							requestID = las.Key.ToString();
							//is the same network removed?
							OLNetwork removedNetwork = syncInfo.GetOLNetworkByID(networkID);
							if (File.Exists(removedNetwork.FileSharingPath + Path.DirectorySeparatorChar +
								SyncInfo.GetRequestFilenamebyID(las.Key.ToString())))
							{
								// found
								break;
							}
							else
							{
								requestID = string.Empty;
								request = null;
								nonExistingEntries.Add(las.Key.ToString());
							}
						}
						else
						{
							// An unresponded foreign entry is only logged here and is not queued
							// for removal.
							logIO.Write("Response of own Request found for deleted Network [" + las.Key?.ToString() + "] - RID['" + tmpRequest.RID + "'] . It should NOT BE HERE!", true);
							// should never happen
						}
					}
				}
			}


			//cleanup
			for (int i = 0; i < nonExistingEntries.Count; i++)
			{
				string currKey = (string)nonExistingEntries[i];
				// Runs after both enumerations have finished, so the table can be modified safely.
				RemovefromCache(networkID, currKey);
				logIO.WriteTrace("Request [" + currKey + "] removed from OLResults -file was not found", false);
			}

			return requestID;

		}


		/// <summary>
		/// It checks whether the request has removed remote counterpart
		/// If so, the request identifier is returned (to call onDeleteRecord)
		/// </summary>
		/// <param name="locatedRequest"></param>
		/// <param name="networkID"></param>
		/// <param name="otherThreadHasMoreResponses"></param>
		/// <returns></returns>    
		private String LocateRemovedResponse(OLRequest locatedRequest, string networkID, ref bool otherThreadHasMoreResponses)
		{
			// Scans the other entries for the same record, skipping the located request's own key.
			// An own request that has no response yet from the located request's author is
			// returned if its file exists. For foreign entries, a missing file queues the entry
			// for cleanup, while an existing but unanswered one sets otherThreadHasMoreResponses.
			string requestID = String.Empty;
			OLRequestCacheEntry tmpRequest;
			ArrayList nonExistingEntries = new ArrayList();
         
			Hashtable OLresults = GetOLResultsbyNetID(networkID);
			if (OLresults == null)
			{
				return string.Empty;
			}

			// The flag is reset only after the null check, so an early return leaves the caller's
			// value as it was.
			otherThreadHasMoreResponses = false;

			foreach (DictionaryEntry las in OLresults)
			{
				tmpRequest = (OLRequestCacheEntry)las.Value;
				if ((string)las.Key != locatedRequest.RequestID && tmpRequest.RID == locatedRequest.RecordID)	//for requests
				{
					if (tmpRequest.IsOwnRequest == true)
					{
						// Let check if there is an answer from another user
						if (tmpRequest.RecievedResponses.IndexOf(locatedRequest.AuthorID) == -1)
						{
							requestID = las.Key.ToString();
							OLNetwork removedNetwork = syncInfo.GetOLNetworkByID(networkID);
							if (File.Exists(removedNetwork.FileSharingPath + Path.DirectorySeparatorChar +
								SyncInfo.GetRequestFilenamebyID(las.Key.ToString())))
							{
								break;
							}
							else
							{
								requestID = string.Empty;
								nonExistingEntries.Add(las.Key.ToString());
							}
						}
					}
					else
					{
						// Once the flag is true, later foreign entries are not checked, so their
						// missing files are not queued for cleanup in this call.
						if (otherThreadHasMoreResponses == false)
						{
							OLNetwork removedNetwork = syncInfo.GetOLNetworkByID(networkID);
							if (!File.Exists(removedNetwork.FileSharingPath + Path.DirectorySeparatorChar +
								SyncInfo.GetRequestFilenamebyID(las.Key.ToString())))
							{
								nonExistingEntries.Add(las.Key.ToString());
							}
							else
							{
								if (tmpRequest.IsResponded == false)
								{
									otherThreadHasMoreResponses = true;
								}
							}
						}
					}
				}
			}

			//cleanup
			for (int i = 0; i < nonExistingEntries.Count; i++)
			{
				string currKey = (string)nonExistingEntries[i];
				RemovefromCache(networkID, currKey);
				logIO.WriteTrace("Request [" + currKey + "] removed from OLResults - file was not found", false);
			}
			return requestID;
		}


		/// <summary>
		/// Checks whether another unanswered foreign request for the same record
		/// still has its request file on the network.
		/// </summary>
		/// <param name="verifiedRequest"></param>
		private bool CheckAndDeleteRequestOLEntry(OLRequest verifiedRequest)
		{

			// Returns true on the first other foreign, unanswered entry for the same record whose
			// request file exists on the share. It only reads the cache and the share and changes
			// neither.
			foreach (DictionaryEntry las in GetOLResultsbyNetID(verifiedRequest.NetworkID))
			{
				OLRequestCacheEntry tmpRequest = (OLRequestCacheEntry)las.Value;
				if ((string)las.Key != verifiedRequest.RequestID
					&& tmpRequest.IsOwnRequest == false
					&& tmpRequest.RID == verifiedRequest.RecordID && tmpRequest.IsResponded == false)
				{
					OLNetwork currNetwork = syncInfo.GetOLNetworkByID(verifiedRequest.NetworkID);
					if (File.Exists(currNetwork.FileSharingPath + Path.DirectorySeparatorChar +
						SyncInfo.GetRequestFilenamebyID(las.Key.ToString())))
					{
						return true;
					}
				}               
			}
			return false;
		}


		/// <summary>
		/// Removes cached results that were not seen in the latest listing and whose
		/// request file no longer exists on the network, then saves the results.
		/// </summary>
		/// <param name="network"></param>
		/// <param name="listOfIDs"></param>
		private void CheckOLResultsEntriesforUpdate(OLNetwork network, string listOfIDs)
		{
			// Works in two phases: it first collects keys whose LastSight differs from listOfIDs,
			// then removes only those whose request file is also missing. For example, an entry
			// with LastSight "A", checked against listOfIDs "B" with no file present, is removed.
			ArrayList tmpToRemove = new ArrayList();
			bool resultsChanged = false;

			try
			{
				Hashtable OLresults = GetOLResultsbyNetID(network.NetworkID);

				foreach (DictionaryEntry las in OLresults)
				{					
					OLRequestCacheEntry tmpRequest = (OLRequestCacheEntry)las.Value;
					if (tmpRequest.LastSight != listOfIDs)
					{
						tmpToRemove.Add(las.Key.ToString());
					}
				}

				for (int i = 0; i < tmpToRemove.Count; i++)
				{
					string currKey = ( string)tmpToRemove[i];
					if (!File.Exists(network.FileSharingPath + Path.DirectorySeparatorChar +
						SyncInfo.GetRequestFilenamebyID(currKey)))
					{
						resultsChanged = true;
						OLresults.Remove(currKey);
						logIO.WriteTrace("Request [" + currKey + "] removed from OLResults - file was not found", false);
					}
					// In personal mode, with unpermitted file operations, or with pending
					// notifications, the loop stops after the first candidate, so at most one
					// entry is checked per call.
					if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles() || CountOfNotifications > 0)
					{
						break;
					}
				}

				// The results are saved only when an entry was actually removed, which avoids
				// rewriting the alternate file on every pass.
				if (resultsChanged)
				{
					SaveResults(network.NetworkID);
				}
			}
			catch (Exception ex)
			{
				logIO.Write("Caught inside OLREsults update:" + ex.ToString(), true);
				// The exception is rethrown after logging, so the caller still sees the failure.
				throw ex;
			}
		}

	}
}
