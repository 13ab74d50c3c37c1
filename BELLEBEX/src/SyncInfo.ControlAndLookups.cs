using System;
using System.Collections;
using System.IO;
using System.Xml;
using OLProcessor;
using P2PProcessor;
using BELDADEX;
using BELVITOR;

namespace BELLEBEX
{
	/// <summary>
	/// Represents a synchronization process and keeps track of all vital information.
	/// </summary>
	public sealed partial class SyncInfo
	{
		#region Public functions...

		#region Network related methods...

		/// <summary>
		/// Removes an Outlook network from the networks that will be monitored for synchronization.
		/// Note that this will not delete the attached Outlook folders but the network only.
		/// </summary>
		/// <param name="networkID">The ID of the network that will be removed.</param>
		/// <param name="refreshGUI">Specifies whether the status and tree views will be refreshed
		/// to reflect the changes.</param>
		/// <returns>True if the profile is removed otherwise false.</returns>
		public bool RemoveOLNetworkFromList(string networkID, bool refreshGUI)
		{
			// Only the empty string is rejected here; any other value goes to the lookup.
			if (networkID == string.Empty)
				return false;

			OLNetwork network = GetOLNetworkByID(networkID);

			if (network != null)
			{
				// While a full rescan is running, the network is only queued and stays in the list
				// until RescanAllOLNetworks applies the queue. The method still returns true, so
				// callers must not assume it is already gone. The queue is used under the list's
				// lock, as RescanAllOLNetworks applies it.
				lock (this.olNetworks.SyncRoot)
				{
					if (this.rescanInProgress == true)
					{
						if (this.networksToRemove == null)
							this.networksToRemove = new ArrayList();
						this.networksToRemove.Add(network);
						this.log.WriteTrace(@"SyncInfo.RemoveOLNetworkFromList(): Marked network for deletion after scan or sync", false);
						return true;
					}
				}

				this.log.WriteTrace(@"SyncInfo.RemoveOLNetworkFromList(): Removing network """+network.NetworkName, false);
				lock(this.olNetworks.SyncRoot)
					this.olNetworks.Remove(network);

				if (refreshGUI)
				{
					this.log.WriteTrace(@"SyncInfo.RemoveOLNetworkFromList(): Refreshing guiCache", false);
					// Refreshes only the Outlook part of the cached view.
					this.guiCache.Refresh(true, false);
				}
				
				return true;
			}
			return false;
		}

		/// <summary>
		/// Removes a Filesharing network from the networks that will be monitored for synchronization.
		/// Note that this will not delete the filesharing folder but the network only.
		/// </summary>
		/// <param name="networkID">The ID of the network that will be removed.</param>
		/// <param name="refreshGUI">Specifies whether the status and tree views will be refreshed
		/// to reflect the changes.</param>
		/// <returns>True if the network is removed otherwise false.</returns>
		public bool RemoveFSNetworkFromList(string networkID, bool refreshGUI)
		{
			if (networkID == string.Empty)
				return false;

			FSNetwork network = GetFSNetworkByID(networkID);

			if (network != null)
			{
				this.log.WriteTrace(@"SyncInfo.RemoveFSNetworkFromList(): Removing network """+network.NetworkName, false);
				lock(this.fsNetworks.SyncRoot)
					this.fsNetworks.Remove(network);

				if (refreshGUI)
				{
					this.log.WriteTrace(@"SyncInfo.RemoveFSNetworkFromList(): Refreshing guiCache", false);
					// Refreshes only the file sharing part of the cached view.
					this.guiCache.Refresh(false, true);
				}

				return true;
			}
			return false;
		}

		/// <summary>
		/// Checks all FileSharing network paths and returns false if one path is not exisiting.
		/// </summary>
		/// <param name="path">Specifies the first not existing path found.</param>
		/// <returns>Returns false if one path is not exisiting.</returns>
		public bool CheckFileSharingPaths(out string path)
		{
			path = string.Empty;
			// When removable drives are not allowed, no path is checked and the result is always
			// true with an empty path.
			if (!this.IniData.AllowRemovableDrives)
				return true;
			lock(this.fsNetworks.SyncRoot)
			{
				foreach (FSNetwork fsNetwork in this.fsNetworks)
				{
					// Only paused networks are checked. The first missing path is returned through
					// the out parameter and the search stops there, so later missing paths are
					// reported on the next call.
					if (fsNetwork.Status == NetworkStatus.Paused && !Directory.Exists(fsNetwork.FileSharingPath))
					{
						path = fsNetwork.FileSharingPath;
						InfoLog.Write("Some or all network filesharing paths are not existing. They will be recreated if neccessary." + fsNetwork.FileSharingPath, true);
						InfoLog.Write(@"The path """+fsNetwork.FileSharingPath, false);
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Forces the engine to rescan the folders of all Outlook networks.
		/// </summary>
		public void RescanAllOLNetworks()
		{
			if (this.olNetworks == null)
				return;

			this.log.WriteTrace(@"SyncInfo.RescanAllOLNetworks(): Entering function", false);
			
			// Set before walking the list so that removals requested during the scan are queued
			// instead of changing the list under this enumeration.
			this.rescanInProgress = true;

			lock(this.olNetworks.SyncRoot)
			{
				foreach (OLNetwork olNet in this.olNetworks)
				{
					this.log.WriteTrace(@"SyncInfo.RescanAllOLNetworks(): Scan network """+olNet.NetworkName, false);
					this.RescanNetwork(olNet.NetworkID, false);
				}
			}

			this.log.WriteTrace(@"SyncInfo.RescanAllOLNetworks(): Finished rescanning all networks", false);

			#region Finalize rescanning process...

			// Queued removals are applied only after the enumeration has finished. The view is
			// refreshed once for the whole batch and the queue is cleared, so a network is never
			// removed twice. The list's lock is held until the flag is reset, so a removal
			// arriving meanwhile waits and is then applied directly.
			lock (this.olNetworks.SyncRoot)
			{
				if (this.networksToRemove != null && this.networksToRemove.Count > 0)
				{
					foreach (OLNetwork olNetwork in this.networksToRemove)
					{
						this.log.WriteTrace(@"SyncInfo.RescanAllOLNetworks(): Deleting network """+olNetwork.NetworkName, false);
						this.olNetworks.Remove(olNetwork);
					}

					this.log.WriteTrace(@"SyncInfo.RemoveOLNetworkFromList(): Refreshing guiCache", false);
					this.guiCache.Refresh(true, false);
					this.networksToRemove.Clear();
				}

				this.rescanInProgress = false;
			}

			#endregion
		}

		/// <summary>
		/// Forces the engine to rescan the folders of a specific network.
		/// </summary>
		/// <param name="networkID">The ID of the network that will be rescanned.</param>
		/// <param name="showMessage">Specifies whether it is allowed to show messages.</param>
		public void RescanNetwork(string networkID, bool showMessage)
		{
			// Checked before the lookup, so an unknown network ID with no connection is logged
			// only as a missing connection.
			if (!this.P2PConnected(showMessage))
			{
				this.log.WriteTrace(@"SyncInfo.RescanNetwork(): Aborting due to missing P2P connection", false);
				return;
			}

			OLNetwork network = GetOLNetworkByID(networkID);

			if (network != null)
			{
				// Only paused networks are rescanned; active and offline ones are left alone.
				if (network.Status != NetworkStatus.Paused)
				{
					this.log.WriteTrace(@"SyncInfo.RescanNetwork(): Network is not Paused (Active or Offline)", false);
					return;
				}

				// A team ID of 0 means no P2P team is attached yet, so there is nothing to rescan.
				if (network.P2PTeamID == 0)
				{
					this.log.WriteTrace(@"SyncInfo.RescanNetwork(): Network team ID was 0", false);
					return;
				}
				
				this.p2pState.RescanTeam(network.NetworkName, network.P2PTeamID, showMessage);
			}
		}

		#endregion Network related methods

		#region Control methods...

		/// <summary>
		/// Stops the syncing process for all synchronized folders.
		/// This method is intended to be invoked from the GUI thread.
		/// </summary>
		public void StopSyncing()
		{
			PauseSyncProcess();

			if (this.fsNetworks != null)
			{
				lock (this.fsNetworks.SyncRoot)
				{
					foreach (FSNetwork fsNetwork in this.fsNetworks)
						fsNetwork.StopSyncing();
				}
			}
			// The shared flags are set only after every file sharing network has been stopped.
			this.syncEngine.StopSyncing = true;
			this.syncingStopped = true;

			ContinueSyncProcess();
		}

		/// <summary>
		/// Restarts the syncing process for all synchronized folders.
		/// This method is intended to be invoked from the GUI thread.
		/// </summary>
		public void RestartSyncing()
		{
			if (this.fsNetworks != null)
			{
				lock (this.fsNetworks.SyncRoot)
				{
					foreach (FSNetwork fsNetwork in this.fsNetworks)
						fsNetwork.RestartSyncing();
				}
			}
			// RestartSyncing mirrors StopSyncing but clears the flags without the surrounding
			// calls used when stopping.
			this.syncEngine.StopSyncing = false;
			this.syncingStopped = false;
		}

		/// <summary>
		/// Gets the number of shared folders in an invited P2P team's CustomOLData.
		/// </summary>
		/// <param name="networkName">The name of the team.</param>
		/// <param name="networkID">the ID of the team. Can be empty (not null!) if not known.</param>
		/// <returns>The number of folder nodes in the team data. Will return -1 in case of problems.
		/// </returns>
		public int GetNumberFoldersOfInvitedNetwork(string networkName, string networkID)
		{
			string customData = string.Empty;
			// The received invitation is looked up by the composed team name, e.g. "Sales" and
			// "42" give "Sales [42".
			string requestedTeamName = networkName + @" [" + networkID;
			P2PProcessor.Invitation invitation = this.p2pProcessor.GetReceivedInvitationbyTeamName(requestedTeamName);
			
			if (invitation == null)
			{
				this.log.WriteTrace(@"SyncInfo.GetNumberFoldersOfInvitedNetwork(): Unable to retrieve invitation for team """+requestedTeamName, false);
				return -1;
			}

			customData = invitation.TeamCustomData;

			if (customData != string.Empty)
			{
				XmlDocument doc = new XmlDocument();
				try
				{
					doc.LoadXml(customData);
					XmlNode syncFoldersNode = doc.SelectSingleNode(CONFIG.XML.Element.SyncFolders);
					if (syncFoldersNode != null)
					{
						// Zero is a valid result, meaning the team shares no folders. The value -1
						// covers a missing invitation, empty custom data, a missing SyncFolders
						// node and unparsable XML alike.
						return syncFoldersNode.ChildNodes.Count;
					}
					return -1;
				}
				catch (Exception ex)
				{
					this.log.Write(@"SyncInfo.GetNumberFoldersOfInvitedNetwork(): Failed to get number of folders: " + ex.ToString(), true);
					return -1;
				}
			}
			else
			{
				return -1;
			}
		}

		/// <summary>
		/// Checks whether the INI data is consistent. This consistency needs to be corrected by the user.
		/// </summary>
		public void CheckInitialData()
		{
			#region Check whether all initial data sets are really not valid anymore...
			
			if (this.olNetworks == null || this.thisPeer == null)
				return;

			lock(this.olNetworks.SyncRoot)
			{
				foreach (OLNetwork olNetwork in this.olNetworks)
				{
					// Only data sets that this peer created and that were never marked as created
					// are dropped. Data from other peers is kept. The team custom data is
					// rewritten at once so the other members see the change.
					if (olNetwork.InitialData != null &&
						olNetwork.InitialData.Created == false && 
						olNetwork.InitialData.Creator == this.thisPeer.PeerID)
					{
						this.log.WriteTrace(@"SyncInfo.CheckInitialData(): Removing an initial not created data set", false);
						olNetwork.InitialData = null;
						this.log.WriteTrace(@"SyncInfo.CheckInitialData(): Writing custom data for P2P network " + olNetwork.NetworkName, false);
						olNetwork.WriteTeamCustomData();
					}
				}
			}

			#endregion
		}

		internal NetworkType ExtractNetworkType(string customData)
		{
			XmlDocument xmlData = new XmlDocument();
			try
			{
				xmlData.LoadXml(customData);
				XmlNode teamInfoNode = xmlData.SelectSingleNode(CONFIG.XML.Element.TeamInformation);
				// A missing node, a missing attribute or a value that is not a NetworkType name
				// all throw here and end in NetworkType.Unknown.
				string strNetType = teamInfoNode.Attributes.GetNamedItem(CONFIG.XML.Attribute.Type).Value.ToString();
				NetworkType networkType = (NetworkType)Enum.Parse(typeof(NetworkType), strNetType);
				return networkType;
			}
			catch (Exception ex)
			{
				this.log.Write("Error while extracting network type from custom data: "+ex.ToString(), true);
				return NetworkType.Unknown;
			}
		}

		#endregion Control methods

		#region GUI update methods

		/// <summary>
		/// Tells the GUI to report file operations that have not been permitted.
		/// </summary>
		public void InformGUIAboutUnpermittedFSActions()
		{
			this.guiCache.AddUserNotificationToGUICache(new UserNotification(UserNotification.ActionType.DisplayDetailsFSAccessViolation));
		}

		/// <summary>
		/// Tells the GUI to report Outlook operations that have not been permitted.
		/// </summary>
		public void InformGUIAboutUnpermittedOLActions()
		{
			this.guiCache.AddUserNotificationToGUICache(new UserNotification(UserNotification.ActionType.DisplayDetailsOLAccessViolation));
		}

		/// <summary>
		/// Gets the next unconfirmed operation from the UnpermittedOperationQueue.
		/// </summary>
		/// <returns>An UnpermittedOperation. Maybe null if the queue is empty.</returns>
		public UnpermittedFileOperation GetUnpermittedFSOperation()
		{
			UnpermittedFileOperation result = null;
			bool collectedRenameFrom = false;
			bool collectedMoveFrom = false;
			string renameFolder = string.Empty;
			string renameEntryPath = string.Empty;
			string moveFolder = string.Empty;
			string moveEntryPath = string.Empty;

			// Walks the queue until it finds an operation worth showing. Entries that are skipped
			// are consumed and not put back. When the queue runs dry, result is null and null is
			// returned.
			while ((result = this.unpermittedOperations.GetNextFileOperation()) != null)
			{
				SyncFileOperation type = result.Type;

				switch (type)
				{
					// The first half of a rename is only remembered. It is reported together with
					// the following "renamed to" entry as one operation.
					case SyncFileOperation.FileRenamedFromFormerName:
						collectedRenameFrom = true;
						renameEntryPath = result.Filename;
						renameFolder = result.FullFilename;
						continue;

					// Like a rename, a move is remembered until its "to" half arrives.
					case SyncFileOperation.FileMovedFromFormerDestination:
						collectedMoveFrom = true;
						moveEntryPath = result.Filename;
						moveFolder = result.FullFilename;
						continue;

					case SyncFileOperation.FileRenamedToNewName:
						// A pending rename is paired before a pending move. If both are pending,
						// the move stays remembered only for this call and is lost when the method
						// returns.
						if (collectedRenameFrom)
						{
							// The combined operation carries the former name and path, plus the
							// team and folder of the "to" entry; the new path is set just below.
							UnpermittedFileOperation operation = new UnpermittedFileOperation(SyncFileOperation.FileRenamedFromFormerName, result.Folder, renameEntryPath, renameFolder, result.TeamID);
							operation.NewFullFilename = result.FullFilename;
							collectedRenameFrom = false;
							renameFolder = string.Empty;
							renameEntryPath = string.Empty;
							return operation;
						}
						
						if (collectedMoveFrom)
						{
							UnpermittedFileOperation operation = new UnpermittedFileOperation(SyncFileOperation.FileMovedFromFormerDestination, result.Folder, moveEntryPath, moveFolder, result.TeamID);
							operation.NewFullFilename = result.FullFilename;
							collectedMoveFrom = false;
							moveFolder = string.Empty;
							moveEntryPath = string.Empty;
							return operation;
						}

						// A "renamed to" entry without a remembered first half is shown only if
						// its target still exists as a file or a folder.
						if (File.Exists(result.FullFilename))
							return result;
						else if (Directory.Exists(result.FullFilename))
							return result;
						continue;

					case SyncFileOperation.FileAdded:
						return result;

					case SyncFileOperation.FileDeleted:
						return result;

					case SyncFileOperation.FileSizeChanged:
						// A size change on a file that no longer exists is dropped.
						if (File.Exists(result.FullFilename))
							return result;
						continue;

					case SyncFileOperation.FolderAdded:
						return result;

					case SyncFileOperation.FolderDeleted:
						return result;

					// Other operation types are consumed silently.
					default:
						continue;
				}
			}
			return result;
		}

		/// <summary>
		/// Gets the next unconfirmed operation from the UnpermittedOperationQueue.
		/// </summary>
		/// <returns>An UnpermittedOperation. Maybe null if the queue is empty.</returns>
		public UnpermittedOutlookOperation GetUnpermittedOLOperation()
		{
			return this.unpermittedOperations.GetNextOutlookOperation();
		}
		
		#endregion GUI update methods

		#region P2P data accessor methods

		/// <summary>
		/// Gets the overall network quota size for the specified existing network.
		/// </summary>
		/// <param name="teamID">The P2P team ID of the requested network.</param>
		/// <returns>
		/// The overall quota size limit for this network in bytes.
		/// </returns>
		[CLSCompliant(false)]
		public long GetExistingNetworkQuotaSize(ulong teamID)
		{
			return 0;
		}

		/// <summary>
		/// Gets the network quota size limit for the specified existing network.
		/// </summary>
		/// <param name="teamID">The P2P team ID of the requested network.</param>
		/// <returns>
		/// The quota size limit for this network in bytes.
		/// A value of 0 means that there is no limit.
		/// </returns>
		[CLSCompliant(false)]
		public long GetExistingNetworkQuotaSizeLimit(ulong teamID)
		{
			return 0;
		}

		/// <summary>
		/// Gets the network quota size warning for the specified existing network.
		/// </summary>
		/// <param name="teamID">The P2P team ID of the requested network.</param>
		/// <returns>
		/// The quota size warning for this network in bytes.
		/// A value of 0 means that there is no warning level.
		/// </returns>
		[CLSCompliant(false)]
		public long GetExistingNetworkQuotaSizeWarning(ulong teamID)
		{
			return 0;
		}

		/// <summary>
		/// Gets the network quota size warning in percent for the specified existing network.
		/// </summary>
		/// <param name="teamID">The P2P team ID of the requested network.</param>
		/// <returns>
		/// The percent value for the quota size warning for this network in bytes.
		/// A value of 0 means that there is no warning level.
		/// </returns>
		[CLSCompliant(false)]
		public long GetExistingNetworkQuotaSizeWarningPercent(ulong teamID)
		{
			return 0;
		}

		/// <summary>
		/// Gets the network quota size exceeded action for the specified existing network.
		/// </summary>
		/// <param name="teamID">The P2P team ID of the requested network.</param>
		/// <returns>
		/// A QuotaSizeLimitExceededAction indicating the action to execute if the size limit is exceeded.
		/// </returns>
		[CLSCompliant(false)]
		public QuotaSizeLimitExceededAction GetExistingNetworkQuotaSizeExceededAction(ulong teamID)
		{
			// Starts at the zero value, which is returned unchanged when the team's action matches
			// none of the cases below.
			QuotaSizeLimitExceededAction result = (QuotaSizeLimitExceededAction)0;
			switch (this.p2pProcessor.GetTeam(teamID).GetNetworkOversizeLimitAction)
			{
				case OversizeLimitAction.CancelAddFile:
					result = QuotaSizeLimitExceededAction.CancelAddFile;
					break;
				case OversizeLimitAction.ContinueAddFile:
					result = QuotaSizeLimitExceededAction.ContinueAddFile;
					break;
				case OversizeLimitAction.AskInvitedUser:
					result = QuotaSizeLimitExceededAction.AskInvitedUser;
					break;
				case OversizeLimitAction.InformInvitedUserAndContinueAddFile:
					result = QuotaSizeLimitExceededAction.InformInvitedUserAndContinueAddFile;
					break;
			}
			return result;
		}

		/// <summary>
		/// Gets the overall network quota size for the specified invited network.
		/// </summary>
		/// <param name="teamID">The P2P team ID of the requested network.</param>
		/// <returns>
		/// The overall quota size limit for this network in bytes.
		/// </returns>
		[CLSCompliant(false)]
		public long GetInvitedNetworkQuotaSize(ulong teamID)
		{
			return 0;
		}

		/// <summary>
		/// Gets the network quota size limit for the specified invited network.
		/// </summary>
		/// <param name="teamID">The P2P team ID of the requested network.</param>
		/// <returns>
		/// The quota size limit for this network in bytes.
		/// A value of 0 means that there is no limit.
		/// </returns>
		[CLSCompliant(false)]
		public long GetInvitedNetworkQuotaSizeLimit(ulong teamID)
		{
			return 0;
		}

		/// <summary>
		/// Gets the network quota size warning for the specified invited network.
		/// </summary>
		/// <param name="teamID">The P2P team ID of the requested network.</param>
		/// <returns>
		/// The quota size warning for this network in bytes.
		/// A value of 0 means that there is no warning level.
		/// </returns>
		[CLSCompliant(false)]
		public int GetInvitedNetworkQuotaWarningSize(ulong teamID)
		{
			return 0;
		}
		
		/// <summary>
		/// Gets the network quota size warning in percent for the specified invited network.
		/// </summary>
		/// <param name="teamID">The P2P team ID of the requested network.</param>
		/// <returns>
		/// The percent value for the quota size warning for this network in bytes.
		/// A value of 0 means that there is no warning level.
		/// </returns>
		[CLSCompliant(false)]
		public long GetInvitedNetworkQuotaSizeWarningPercent(ulong teamID)
		{
			return 0;
		}

		#endregion P2P data accessor methods
		
		#region Outlook related methods...

		/// <summary>
		/// Returns a list of available Outlook profiles.
		/// </summary>
		/// <returns>The list of profiles.</returns>
		public XmlElement GetOLProfiles()
		{
			// Profiles without stores are hidden only when Exchange support is 0.
			bool bRemoveEmptyProfiles = (this.iniData.ExchangeSupport == 0);
			
			ArrayList removeProfiles = new ArrayList();

			string profiles = this.olProcessor.ReturnProfiles();

			XMLFromCPlusPlus xml = new XMLFromCPlusPlus();
			xml.LoadXml(profiles);

			bool bDefaultProfileSelected = false;
			foreach (XmlNode node in xml.DocumentElement.ChildNodes)
			{
				XmlNode isDefault = node.Attributes.GetNamedItem(CONFIG.XML.Attribute.IsDefault);
				if (isDefault != null && isDefault.Value.Equals(CONFIG._1))
				{
					bDefaultProfileSelected = true;
				}

				// Every profile is asked for its stores here, so this loop costs one store query
				// per profile.
				if (bRemoveEmptyProfiles)
				{
					string profileName = node.Attributes.GetNamedItem(CONFIG.XML.Attribute.ProfileName).Value;
					XmlElement emptyProfileStores = GetOLProfileStores(profileName);

					if (emptyProfileStores.ChildNodes.Count == 0)
					{
						removeProfiles.Add(node);
					}
				}
			}

			// Removal happens in a second pass because removing children while enumerating
			// ChildNodes would disturb that enumeration.
			foreach (XmlNode node in removeProfiles)
			{
				xml.DocumentElement.RemoveChild(node);
			}

			//Select the standard profile if none was selected...
			if (bDefaultProfileSelected == false)
			{
				foreach (XmlNode node in xml.DocumentElement.ChildNodes)
				{
					if (node.Attributes.GetNamedItem(CONFIG.XML.Attribute.ProfileName).Value == CONFIG.Outlook.StandardProfile)
					{
						node.Attributes.GetNamedItem(CONFIG.XML.Attribute.IsDefault).Value = CONFIG._1;
						break;
					}
				}
			}
			return xml.DocumentElement;

		}

		/// <summary>
		/// Gets the stores that have been found in the specified profile.
		/// </summary>
		/// <param name="profileName">The Outlook profile name for which stores are requested.</param>
		/// <returns>The stores of the specified profile.</returns>
		public XmlElement GetOLProfileStores(string profileName)
		{
			// Null or empty falls back to the standard profile name.
			if (string.IsNullOrEmpty(profileName))
				profileName = CONFIG.Outlook.StandardProfile;

			this.log.WriteTrace(@"SyncInfo.GetOLProfileStores(): Request Stores for Profile: """ + profileName + @""".", false);
			string stores;

			stores = this.olProcessor.ReturnProfileStores(profileName, true);

			this.log.WriteTrace(stores, false);
			XMLFromCPlusPlus xml = new XMLFromCPlusPlus();
			xml.LoadXml(stores);
			return xml.DocumentElement;
		}

		/// <summary>
		/// Gets the folders that are in the specified store.
		/// </summary>
		/// <param name="profileName">The logon profile for which the folders shall be returned. Can be emtpy.</param>
		/// <param name="storeID">The ID of the store for which to return the folders.</param>
		/// <returns>The folders of the specified store.</returns>
		public XmlElement GetOLStoreFolders(string profileName, string storeID)
		{
			this.log.WriteTrace(@"SyncInfo.GetOLStoreFolders(): Request Folders for Profile: """ + profileName + @""", Store-ID: """ + storeID + @""".", false);
			string folders;

			folders = this.olProcessor.ReturnStoreFolders(profileName, storeID);

			this.log.WriteTrace(folders, false);
			XMLFromCPlusPlus xml = new XMLFromCPlusPlus();
			xml.LoadXml(folders);
			return xml.DocumentElement;
		}

		/// <summary>
		/// Returns a collection of all contact folders.
		/// </summary>
		/// <param name="profile">The profile to contact. Can be empty to use the default Outlook profile.</param>
		/// <returns>A collection of all contact folders.</returns>
		public System.Collections.Generic.List<OutlookFolderInfo> GetAllOLContactFolders(string profile)
		{
			System.Collections.Generic.List<OutlookFolderInfo> result = new System.Collections.Generic.List<OutlookFolderInfo>();
			try
			{
				OLFolderCollection olFolders = this.OLProcessor.GetAllContactFolders(profile, true);
				for (int i = 0; i < olFolders.Count; i++)
				{
					// The collection is indexed with uint, hence the cast. The index never exceeds
					// Count, so it stays in range.
					OutlookFolderInfo olFolderInfo = new OutlookFolderInfo(olFolders.GetAt((uint)i), olFolders.GetAt((uint)i).Name, olFolders.GetAt((uint)i).Path, olFolders.GetAt((uint)i).IsDefault);
                    result.Add(olFolderInfo);
				}
			}
			catch (Exception ex)
			{
				// On failure the folders read so far are returned rather than an exception.
				this.InfoLog.Write("SyncInfo.GetAllOLContactFolders(): Unable to read contact folders of profile \""+profile+"\"! " + ex.ToString(), true);
			}
			return result;
		}

		/// <summary>
		/// Returns a list of OutlookContactInfo elements from any folder.
		/// </summary>
		/// <param name="profile">The Outlook profile to be used. Can be empty.</param>
		/// <param name="olFolderInfo">If null the default profile will be used.</param>
		/// <returns>A list of OutlookContactInfo-elements.</returns>
		public System.Collections.Generic.List<OutlookContactInfo> GetAllOLContacts(string profile, OutlookFolderInfo olFolderInfo)
		{
			System.Collections.Generic.List<OutlookContactInfo> result = new System.Collections.Generic.List<OutlookContactInfo>();
			try
			{
				OLProcessor.OLProcessorFolder processorFolder = null;
				// A null folder passes null to the processor, which then reads the default
				// contacts folder.
				if (olFolderInfo != null)
				{
					processorFolder = (OLProcessorFolder)olFolderInfo.BaseFolder;
				}

				OLContactCollection olContacts = this.OLProcessor.GetAllContacts(profile, processorFolder);

				for (int i = 0; i < olContacts.Count; i++)
				{
					OutlookContactInfo oloutlookInfo = new OutlookContactInfo(
						olContacts.GetAt((uint)i).Company,
						olContacts.GetAt((uint)i).Forename,
						olContacts.GetAt((uint)i).Surname,
						olContacts.GetAt((uint)i).Displayname,
						olContacts.GetAt((uint)i).Email1,
						olContacts.GetAt((uint)i).Email2,
						olContacts.GetAt((uint)i).Email3
						);
					result.Add(oloutlookInfo);
				}
			}
			catch (Exception ex)
			{
				// As with folders, a partial list is returned when reading fails.
				this.log.Write("SyncInfo.GetAllOLContacts() threw exception: " + ex.ToString(), true);
			}
			return result;
		}

		/// <summary>
		/// Logs on to an Outlook store without forcing the user to use the logon dialog.
		/// </summary>
		/// <param name="profileName">The name of the profile to use.</param>
		/// <param name="mapiID">The MAPI ID of the store to use.</param>
		/// <param name="password">The account's password to use.</param>
		public bool LogonToStore(string profileName, string mapiID, string password)
		{
			this.log.WriteTrace(@"SyncInfo.LogonToStore(): Logon with profileName:"""+profileName+@""", mapiID="""+mapiID + @""".", false);
			LogonResult result = this.olProcessor.LogonToStore(profileName, mapiID, this.thisPeer.UserName, password);
			// Only LogonSuccessful counts. Every other result, including LogonFailed, yields
			// false.
			if (result != LogonResult.LogonFailed)
			{
				if (result == LogonResult.LogonSuccessful)
					return true;
			}
			return false;
		}

		/// <summary>
		/// Checks whether an Outlook folder is part of any synchronized network.
		/// </summary>
		/// <param name="folderMapiID">The MAPI entry ID of the Outlook folder.</param>
		/// <returns>True if the checked Outlook folder is part of any synchronized network.</returns>
		public bool IsOLFolderSynchronized(string folderMapiID)
		{
			if (this.olNetworks == null)
				return false;

			lock(this.olNetworks.SyncRoot)
			{
				foreach(OLNetwork olNetwork in this.olNetworks)
				{
					if(olNetwork.PrivateFolders != null)
					{
						foreach (OLFolder olFolder in olNetwork.PrivateFolders)
						{
							// Matches on the MAPI entry ID across all Outlook networks.
							// IsOLFolderPartOfNetwork instead compares the folder ID within one
							// network.
							if (olFolder.FolderMapiID == folderMapiID)
								return true;
						}
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Checks whether an Outlook folder is part of the specified Outlook network.
		/// </summary>
		/// <param name="networkID">The ID of the Outlook network.</param>
		/// <param name="folderID">The ID of the Outlook folder.</param>
		/// <returns>True if the Outlook folder is part of the Outlook network.</returns>
		public bool IsOLFolderPartOfNetwork(string networkID, string folderID)
		{
			if (this.olNetworks == null)
				return false;

			OLNetwork olNetwork = this.GetOLNetworkByID(networkID);
			if (olNetwork != null && olNetwork.PrivateFolders != null)
			{
				foreach (OLFolder folder in olNetwork.PrivateFolders)
				{
					if (folder.FolderID == folderID)
						return true;
				}
			}
			return false;
		}

		#endregion Outlook related methods...

		#region FileSharing related Methods

		/// <summary>
		/// Checks whether a FileSharing folder is part of any synchronized network.
		/// </summary>
		/// <param name="folderPath">The complete folder path.</param>
		/// <returns>True if the checked FileSharing folder is part of any synchronized network.</returns>
		public bool IsFSFolderSynchronized(string folderPath)
		{
			folderPath = folderPath.Trim();

			if (folderPath == string.Empty) 
				return false;

			// A trailing separator is appended to both sides so that prefixes match whole folder
			// names only. For example, "C:\Data\" does not match "C:\Database\", while "C:\Data"
			// still matches "C:\Data\Sub".
			if (folderPath[folderPath.Length-1] != Path.DirectorySeparatorChar)
				folderPath += Path.DirectorySeparatorChar;

			if (this.fsNetworks != null)
			{
				lock(this.fsNetworks.SyncRoot)
				{
					foreach(FSNetwork fsNetwork in this.fsNetworks)
					{
						if (fsNetwork.FileSharingPath != null && fsNetwork.FileSharingPath != string.Empty)
						{
							string path = fsNetwork.FileSharingPath.Trim();
							if (path[path.Length-1] != Path.DirectorySeparatorChar)
								path += Path.DirectorySeparatorChar;
							// Matches in both directions: the folder lies inside a shared path, or
							// a shared path lies inside the folder. Comparison ignores case. For
							// example, "c:\data\" and "C:\Data\Sub\" match.
							if (folderPath.ToLower().StartsWith(path.ToLower()) || path.ToLower().StartsWith(folderPath.ToLower()))
								return true;
						}
					}
				}
			}

			// Outlook networks can carry a file sharing path too, so they are checked the same
			// way.
			if (this.olNetworks != null)
			{
				lock(this.olNetworks.SyncRoot)
				{
					foreach(OLNetwork olNetwork in this.olNetworks)
					{
						if (olNetwork.FileSharingPath != null && olNetwork.FileSharingPath != string.Empty)
						{
							string path = olNetwork.FileSharingPath.Trim();
							if (path[path.Length-1] != Path.DirectorySeparatorChar)
								path += Path.DirectorySeparatorChar;
							if (folderPath.ToLower().StartsWith(path.ToLower()) || path.ToLower().StartsWith(folderPath.ToLower()))
								return true;
						}
					}
				}
			}
			return false;
		}

		#endregion FileSharing related Methods

		#region P2P related methods

		/// <summary>
		/// Gets all known users's names as an ArrayList of strings.
		/// </summary>
		public ArrayList GetKnownUsersNames()
		{
			// Without a P2P processor an empty list is returned rather than null.
			if (this.P2PProcessor == null)
			{
				return new ArrayList();
			}
			ArrayList peers = this.P2PProcessor.GetPeers();
			ArrayList knownPeers = new ArrayList();

			foreach (Peer peer in peers)
			{
				// Duplicate names are dropped. This comparison is case-sensitive, so "Ann" and
				// "ann" both stay.
				if (!knownPeers.Contains(peer.Name))
					knownPeers.Add(peer.Name);
			}
			return knownPeers;
		}

		/// <summary>
		/// Gets all known peers from the P2P processor.
		/// </summary>
		public ArrayList GetKnownUsers()
		{
			if (this.P2PProcessor == null)
			{
				return new ArrayList();
			}
			ArrayList peers = this.P2PProcessor.GetPeers();
			ArrayList knownPeers = new ArrayList();

			foreach (Peer peer in peers)
			{
				// Emails are lowercased before the duplicate check, so addresses differing only in
				// case count once. This peer's own address is left out.
				string peerEmail = peer.Email.ToLower();
				if (!knownPeers.Contains(peerEmail) && (peer.Email.ToLower() != this.ThisPeer.EmailAddress.ToLower()))
					knownPeers.Add(peerEmail);
			}
			return knownPeers;
		}

		/// <summary>
		/// Gets the currently stored file size.
		/// </summary>
		public long GetStoredFileSize()
		{
			if (this.P2PProcessor == null)
				return 0;

			// The processor's stored size is converted to long for callers.
			return (long)this.P2PProcessor.StoredFileSize;
		}

		#endregion P2P related methods

		#endregion Public functions...

		#region Properties...
		/// <summary>
		/// Gets the currently active transfers.
		/// </summary>
		[CLSCompliant(false)]
        public ActiveTransferCollection ActiveTransfers
		{
			get 
			{
				return this.P2PProcessor.ActiveTransfers;
			}
		}
		#endregion Properties...
	}
}
