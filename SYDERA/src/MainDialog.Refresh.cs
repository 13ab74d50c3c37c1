/*
 * Keeps the main window in step with the sync service's network caches and status.
 * RefreshGuiCaches is the entry point: it first updates the status bar through
 * RefreshRemainingTimeAndTransferRate, then merges the online or file-sharing cache into its list
 * view through RefreshCache. It then rebuilds the detail panel through SetNetworkDetailMembers,
 * SetPeers, SetOLFolders and SetFSFolder, and finally shows or hides the empty-list panel. Every
 * read of a shared cache list happens inside a lock on that list's SyncRoot. The detail methods
 * key off the detailNetworkId and currentProgram fields.
 */
namespace SYDERA
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections;
	using GlacialComponents.Controls; // GlacialList
	using BELDADEX;
	using SYDERAInterface;

	public sealed partial class MainDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Need to refresh caches because Sync Service has changed something, so refresh display, too.
		/// </summary>
		internal void RefreshGuiCaches(bool forceRefresh)
		{
			// Any exception from the whole refresh is logged and swallowed, so a failed refresh
			// leaves the display partly updated but never reaches the caller.
			try
			{
				RefreshRemainingTimeAndTransferRate();

				// A refresh requested earlier through forceRefreshPending is folded into this call
				// and the flag is cleared, so it is served once.
				if(forceRefreshPending)
				{
					forceRefresh = true;
					forceRefreshPending = false;
				}

				// The online cache feeds lvFiles. It is rebuilt when a forced refresh happens
				// while that view is active, or whenever the service has flagged the cache as
				// changed, even if another view is showing.
				if((forceRefresh && currentProgram == ProgramState.files) || GUIInterface.Instance.CacheOLNetworksChanged)
				{
					// The lock is held across the list update and the detail rebuild so the
					// service cannot change the ArrayList while it is enumerated.
					lock (GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot)
					{
						ArrayList caches = GUIInterface.Instance.CacheOLNetworksUnsafe;

						RefreshCache(caches, lvFiles);
						if (currentProgram == ProgramState.files && detailPanel.Visible && detailNetworkId != string.Empty)
						{
							SetNetworkDetailMembers(caches);
						}

						// The changed flag is cleared only after a successful refresh inside the
						// lock. If RefreshCache throws, the flag stays set and the next call
						// retries.
						GUIInterface.Instance.CacheOLNetworksChanged = false;
						GUIInterface.Instance.WriteTrace("RefreshGuiCaches():CacheOL:refreshed", false);
					}
				}
				// The same pattern applies to the file-sharing cache, which feeds lvNetworks and
				// is gated on the networks view.
				if((forceRefresh && currentProgram == ProgramState.networks) || GUIInterface.Instance.CacheFSNetworksChanged)
				{
					lock (GUIInterface.Instance.CacheFSNetworksUnsafe.SyncRoot)
					{
						ArrayList caches = GUIInterface.Instance.CacheFSNetworksUnsafe;

						RefreshCache(caches, lvNetworks);
						
						if (currentProgram == ProgramState.networks && detailPanel.Visible && detailNetworkId != string.Empty)
						{
							SetNetworkDetailMembers(caches);
						}

						GUIInterface.Instance.CacheFSNetworksChanged = false;
						GUIInterface.Instance.WriteTrace("RefreshGuiCaches():CacheFS:refreshed", false);
					}
				}

				// Counts are read under short separate locks because a cache may not have been
				// refreshed above.
				int fileSharingCount = 0, onlineFilesCount = 0;

				lock (GUIInterface.Instance.CacheFSNetworksUnsafe.SyncRoot)
				{
					fileSharingCount = GUIInterface.Instance.CacheFSNetworksUnsafe.Count;
				}
				lock (GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot)
				{
					onlineFilesCount = GUIInterface.Instance.CacheOLNetworksUnsafe.Count;
				}

				// display information that there are no follow-Me like networks when login Completed
			    lblNoNetworksHeader.Visible = false;
				// The empty-list panel is only changed while connected. When disconnected it keeps
				// whatever state it had.
				if(currentProgram == ProgramState.networks && GUIInterface.Instance.IsConnected)
				{
					if (fileSharingCount > 0)
					{
						pnlNoNetworks.Enabled = false;
						pnlNoNetworks.Visible = false;
					}
					else
					{
						// With no networks, the panel shows a translated hint and a link label
						// whose text depends on the view (LoginSync for networks, LoginWeb for
						// files).
						lblNoNetworksHeader.Text = string.Empty;
						lblNoNetworksMessage.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.NewTeamMessage);
						lnkNoNetworksLogin.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.LoginSync);
						this.pnlNoNetworks.Enabled = true;
						this.pnlNoNetworks.Visible = true;
						this.pnlNoNetworks.BringToFront();
					}
				}
				else if(currentProgram == ProgramState.files && GUIInterface.Instance.IsConnected)
				{
					if (onlineFilesCount > 0)
					{
						pnlNoNetworks.Enabled = false;
						pnlNoNetworks.Visible = false;
					}
					else
					{
						lblNoNetworksHeader.Text = string.Empty;
						lblNoNetworksMessage.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.OnlineFilesMessage);
						lnkNoNetworksLogin.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.LoginWeb);
						this.pnlNoNetworks.Enabled = true;
						this.pnlNoNetworks.Visible = true;
						this.pnlNoNetworks.BringToFront();
					}
				}
			}
			catch(Exception e)
			{
				GUIInterface.Instance.WriteLog("RefreshCaches(): exception: " + e.ToString(), true);
			}
		}
		
		/// <summary>
		/// Merges the cache list into a list view without rebuilding it each time. Items are
		/// matched to networks by comparing item.Tag.ToString() with network.ID. A match only has
		/// its text, status and icon updated, while a network without a match is appended. The view
		/// is re-sorted only if something changed. BeginUpdate and EndUpdate bracket the work so
		/// the control repaints once.
		/// </summary>
		private void RefreshCache(ArrayList caches, GlacialList lvFileSharing)
		{
			GUIInterface.Instance.WriteTrace("RefreshCaches(): networklist=" + lvFileSharing.Name + ", caches=" + caches.Count.ToString() + " - ", false);
			lvFileSharing.BeginUpdate();
			bool isSorted = false;

			// Remove "This computer is not a member" item
			if (lvFileSharing.Items.Count == 1 && lvFileSharing.Items[0].SubItems[1].Text.StartsWith(GUIInterface.Instance.Language.TransMsg(LanguageKeys.OnlineNetworkSelect)))
			{
				// A single placeholder item (text starting with the translated OnlineNetworkSelect
				// message) is removed before merging so it is not kept beside real networks.
				lvFileSharing.Items.Clear();
			}

			// fewer networks than list items, so rebuild the list
			if (caches.Count < lvFileSharing.Items.Count)
			{
				// When the cache holds fewer networks than the list has items, the whole list is
				// cleared and every network is re-added by the else branch further down. Example:
				// 3 items and 2 networks gives an empty list and then 2 fresh items.
				lvFileSharing.Items.Clear();
			}

			// Set caches into list
			foreach (BELDADEX.GuiCacheNetwork network in caches)
			{
				if (lvFileSharing.Items.Count > 0)
				{
					// if dialog refreshed while viewing this list, start update in list
					int currentListItemIndex = -1;
					// Linear search over the items for the one whose Tag equals this network's ID;
					// -1 means no item was found.
					for (int id = 0; id < lvFileSharing.Items.Count; id++)
					{
						GLItem item = lvFileSharing.Items[id];
						if (item.Tag != null && item.Tag.ToString() == network.ID)
						{
							currentListItemIndex = id;
							break;
						}
					}
					if (currentListItemIndex > -1)
					{
						// refresh details of networks in list
						string networkText = GetNetworkText( network );
						// Subitem 1 holds the text from GetNetworkText. The colour and the status
						// control are touched only when that text differs, which limits repaints.
						if(lvFileSharing.Items[currentListItemIndex].SubItems[1].Text != networkText)
						{
							lvFileSharing.Items[currentListItemIndex].SubItems[1].Text = networkText;
							if(network.Status == NetworkStatus.DownloadComplete)
							{ 
								lvFileSharing.Items[currentListItemIndex].SubItems[1].ForeColor = Color.Black;
								// Subitem 2 hosts an embedded control whose Text shows the
								// translated synchronized or failed state. Other statuses leave it
								// unchanged.
								lvFileSharing.Items[currentListItemIndex].SubItems[2].Control.Text = lang.TransMsg(LanguageKeys.AssetSynchronized);
							}
							else if (network.Status == NetworkStatus.DownloadFailed)
							{
								lvFileSharing.Items[currentListItemIndex].SubItems[2].Control.Text = lang.TransMsg(LanguageKeys.AssetSyncFailed);
							}
							
							// Despite its name, isSorted marks that the list needs re-sorting
							// after the loop.
							isSorted = true;
						}
						// Only online networks get read-state icons, and they are skipped once app
						// close is requested. Index 16 marks unread and 15 read. When shell team
						// functions are disabled, 15 is forced. Each index is assigned only when
						// it differs from the current one.
						if (network.Type == NetworkType.Online && !GUIInterface.IsAppCloseRequested)
						{
							if (!GUIInterface.Instance.GetDisableShellUITeamFunctions())
							{
								if (network.Unread)
								{
									if (lvFileSharing.Items[currentListItemIndex].SubItems[0].ImageIndex != 16)
									{
                                        lvFileSharing.Items[currentListItemIndex].SubItems[0].ImageIndex = 16;
									}
								}
								else
								{
									if (lvFileSharing.Items[currentListItemIndex].SubItems[0].ImageIndex != 15)
                                    {
                                        lvFileSharing.Items[currentListItemIndex].SubItems[0].ImageIndex = 15;
									}
								}
							}
							else
							{
								if (lvFileSharing.Items[currentListItemIndex].SubItems[0].ImageIndex != 15)
								{
                                    lvFileSharing.Items[currentListItemIndex].SubItems[0].ImageIndex = 15;
								}
							}
						}
					}
					else // add that new cache to the list
					{
						// No item carries this network's ID, so a new row is appended and a sort
						// is scheduled.
						AddNetworkToList(lvFileSharing, network.Name, network.ID, network);
						isSorted = true;
					}
				}
				else // if empty, add all caches to the list
				{
					AddNetworkToList(lvFileSharing, network.Name, network.ID, network);
					isSorted = true;
				}
			}	
			// Sorting runs on column 1, the network text, with its sort state set to ascending
			// right before SortColumn is called.
			if (isSorted) 
			{
				lvFileSharing.Columns[1].LastSortState = SortDirections.SortAscending;
				lvFileSharing.SortColumn(1); // 1:name, 2:status, 3:path
			}
			lvFileSharing.EndUpdate();
		}

		/// <summary>
		/// Builds the text shown in subitem 1 for a network and picks the wording from
		/// network.Status. Names stay first, so the ascending sort in RefreshCache still orders
		/// rows by name.
		/// </summary>
		private string GetNetworkText(BELDADEX.GuiCacheNetwork network)
		{
			// Example: a downloading network named Docs with status text "Downloading {0}" and
			// DownloadStatus "42%" gives "Docs - Downloading 42% - ". Other statuses give the
			// plain name.
			switch (network.Status)
			{
				case BELDADEX.NetworkStatus.StatusUnknown:
					// For an unknown status, the translated None text is appended straight after
					// the name.
					return network.Name + GUIInterface.Instance.Language.TransMsg(LanguageKeys.None);
				case BELDADEX.NetworkStatus.Downloading:
					string text = network.Name;
					// A downloading network whose invite users still need export shows the
					// translated waiting text instead of the progress text, and no {0}
					// substitution is done.
					if (!GUIInterface.Instance.InviteUsersNeedExport(network.ID))
					{
						text = text + " - " + GUIInterface.Instance.Language.TransMsg(LanguageKeys.StatusDownloading) + " - ";
						text = text.Replace("{0}", network.DownloadStatus);
					}
					else
					{
						text = text + " - " + GUIInterface.Instance.Language.TransMsg(LanguageKeys.StatusWaitingForExport) + " - ";
					}
					return text;
				case BELDADEX.NetworkStatus.DownloadComplete:
					return network.Name;
				case BELDADEX.NetworkStatus.DownloadFailed:
					return network.Name + " - " + GUIInterface.Instance.Language.TransMsg(LanguageKeys.StatusFailed) + " - ";
				default:
					return network.Name;
			}
		}

		/// <summary>
		/// Shows product name and user e-mail in the title and refreshes the folder of the selected network.
		/// </summary>
		private void RefreshTitle()
		{
			// The e-mail is shortened to a size derived from the form width, this.Width / 17.
			// Example: an 850-pixel-wide form passes 50.
			this.Text = GUIInterface.Instance.GetProductName() + " - " + GuiUtilities.FitStringToSize(GUIInterface.Instance.GetUserEmail(), this.Width / 17);
			// The folder label is refreshed only when a network is open in the detail panel of the
			// networks view.
			if (detailNetworkId != string.Empty && currentProgram == ProgramState.networks)
			{
				GuiCacheNetwork network = GetSelectedNetwork();
				if (network != null)
				{
					SetFSFolder(network);
				}
			}
		}
		
		/// <summary>
		/// refreshes Teammembers, Documentlist and Teamfolder
		/// </summary>
		private void SetNetworkDetailMembers(ArrayList caches)
		{
			// Looks up the network shown in the detail panel by detailNetworkId. If it no longer
			// exists in the cache, resetValues clears the panel.
			GuiCacheNetwork c = FindNetworkInList(caches, detailNetworkId, false);
			if (c != null)
			{
				SetPeers(c); // teammembers
				// Folder networks show the local folder path; the others show the document list of
				// their folders.
				if (c.Type == BELDADEX.NetworkType.Filesharing)
				{
					SetFSFolder(c); // folder network files are stored in
				}
				else
				{
					SetOLFolders(c); // document list
				}
			}
			else
			{
				resetValues();
			}
		}
		
		/// <summary>
		/// Fills the status bar panels with upload and download rates, the peer name and a
		/// connection tooltip, and picks the sync status picture. It returns at once while lang is
		/// still null. Any exception is swallowed, so a partial update can remain.
		/// </summary>
		internal void RefreshRemainingTimeAndTransferRate()
		{
			if (lang == null)
			{
				return;
			}

			try
			{	
				// Rates from the service are divided by 1000 with integer division to get kB/s.
				// Values of 1000 or more are divided again and shown as MB/s. Example: 2,500,000
				// becomes 2500 kB/s and then 2 MB/s, dropping the fraction.
				long uploadSpeed = GUIInterface.Instance.GetUploadSpeed() / 1000L;
				string uploadUnit = "kB/s";
				if (uploadSpeed > 999.999)
				{
					uploadSpeed = uploadSpeed / 1000L;
					uploadUnit = "MB/s";
				}
				long downloadSpeed = GUIInterface.Instance.GetDownloadSpeed() / 1000L;
				string downloadUnit = "kB/s";
				if (downloadSpeed > 999.999)
				{
					downloadSpeed = downloadSpeed / 1000L;
					downloadUnit = "MB/s";
				}

				// A rate of zero clears the panel text, tooltip and icon instead of showing
				// "0kB/s".
				if (uploadSpeed > 0 && sbStatus.Panels.Count > 1)
				{
					sbStatus.Panels[1].Text = uploadSpeed.ToString() + uploadUnit;
					sbStatus.Panels[1].ToolTipText = lang.TransMsg(LanguageKeys.UploadSpeedLong);
					sbStatus.Panels[1].Icon = new Icon(this.GetType(), "SP_Arrow_Up.ico");
				}
				else
				{
					sbStatus.Panels[1].Text = string.Empty;
					sbStatus.Panels[1].ToolTipText = string.Empty;
					sbStatus.Panels[1].Icon = null;
				}

				if (downloadSpeed > 0 && sbStatus.Panels.Count > 2)
				{
					sbStatus.Panels[2].Text = downloadSpeed.ToString() + downloadUnit;
					sbStatus.Panels[2].ToolTipText = lang.TransMsg(LanguageKeys.DownloadSpeedLong);
					sbStatus.Panels[2].Icon = new Icon(this.GetType(), "SP_Arrow_Down.ico");
				}
				else
				{
                    sbStatus.Panels[2].Text = string.Empty;
					sbStatus.Panels[2].ToolTipText = string.Empty;
					sbStatus.Panels[2].Icon = null;
				}
                // The peer name goes into panel 0 only while the window title still begins with
                // the product name, as set by RefreshTitle. It is fitted to a tenth of the panel
                // width.
                if (this.Text.StartsWith(GUIInterface.Instance.GetProductName()))
				{
                    sbStatus.Panels[0].Text = ": " + GuiUtilities.FitStringToSize(GUIInterface.Instance.GetPeerName(), sbStatus.Panels[0].Width/10);
				}

				if (sbStatus.Panels.Count > 0)
				{
					// The connection state is compared as the literal string "Connected". When
					// connected, the icon shows generic sync when no network is open, and
					// otherwise the variant for the current view.
					if (GUIInterface.Instance.GetConnectionStatus() == "Connected")
					{
						sbStatus.Panels[0].ToolTipText = lang.TransMsg(LanguageKeys.SoftwareTitle) + "\n" + lang.TransMsg(LanguageKeys.Access) + ": " + lang.TransMsg(LanguageKeys.SyncOnline) + " - ";
						// set icon
						if (detailNetworkId == string.Empty)
						{
							picSyncStatus.Image = new Bitmap(this.GetType(), "SPSyncGeneric.ico");
						}
						else if (currentProgram == ProgramState.networks)
						{
							picSyncStatus.Image = new Bitmap(this.GetType(), "SPSyncO_FileSharing.ico");
						}
						else
						{
							picSyncStatus.Image = new Bitmap(this.GetType(), "SPSyncO_Online.ico");
						}
					}
					else
					{
						// When not connected and no network is open, the icon and tooltip tell
						// paused from logged off using SynchronizationPaused. With a network open,
						// the tooltip always says logged off and the icon follows the current
						// view.
						if(detailNetworkId == string.Empty)
						{
							if(GUIInterface.Instance.SynchronizationPaused == true)
							{
								picSyncStatus.Image = new Bitmap(this.GetType(), "SPSyncSu_Pause.ico");
								sbStatus.Panels[0].ToolTipText = lang.TransMsg(LanguageKeys.SoftwareTitle) + "\n" + lang.TransMsg(LanguageKeys.Access) + ": " + lang.TransMsg(LanguageKeys.SyncPaused) + " - ";
							}
							else
							{
								picSyncStatus.Image = new Bitmap(this.GetType(), "SPSyncSu_Stop.ico");
								sbStatus.Panels[0].ToolTipText = lang.TransMsg(LanguageKeys.SoftwareTitle) + "\n" + lang.TransMsg(LanguageKeys.Access) + ": " + lang.TransMsg(LanguageKeys.SyncLoggedOff) + " - ";
							}
						}
						else
						{
						sbStatus.Panels[0].ToolTipText = lang.TransMsg(LanguageKeys.SoftwareTitle) + "\n" + lang.TransMsg(LanguageKeys.Access) + ": " + lang.TransMsg(LanguageKeys.SyncLoggedOff) + " - ";
						if (currentProgram == ProgramState.networks)
						{
							picSyncStatus.Image = new Bitmap(this.GetType(), "SPSyncE_FileSharing.ico");
						}
						else
						{
							picSyncStatus.Image = new Bitmap(this.GetType(), "SPSyncE_Online.ico");
						}
					}
				}

				}

				// The user name label is only rewritten when no network is open in the detail
				// panel.
				if(detailNetworkId == string.Empty)
				{
					lblUserName.Text = GUIInterface.Instance.GetUserName();
				}
			}
			catch
			{
			}
		}
		
		/// <summary>
		/// Shows limit values for current sync service situation
		/// </summary>
		internal void RefreshLicenseInformation()
		{
			// Builds the license caption from an optional "Trial / " prefix plus the first edition
			// flag that matches, checked in this order. Example: a trial personal license gives
			// "Trial / Premium Edition - " followed by the description.
			string licenseCap = string.Empty;
			 
			if (GUIInterface.Instance.License.IsTrial) 
			{
				licenseCap = "Trial / ";
			}

			if (GUIInterface.Instance.License.IsBusiness)
			{
				licenseCap += "Business Edition";
			}
			else if (GUIInterface.Instance.License.IsManager)
			{
				licenseCap += "Enterprise Edition";
			}
			else if (GUIInterface.Instance.License.IsPersonal)
			{
				licenseCap += "Premium Edition";
			}
			else
			{
				// The remaining editions are checked only when none of the business, manager or
				// personal flags is set. If nothing matches, the caption is just the prefix, if
				// any, before " - " and the description.
				if (GUIInterface.Instance.License.IsFileSharing) 
				{
					licenseCap += "File Sharing";
				}
				else if (GUIInterface.Instance.License.IsFree) 
				{
					licenseCap += "Free Edition";
				}
				else if (GUIInterface.Instance.License.IsChip) 
				{
					licenseCap += "Magazine A File Sharing";
				}
				else if (GUIInterface.Instance.License.IsCt) 
				{
					licenseCap += "Magazine B File Sharing";
				}	
				else if (GUIInterface.Instance.License.IsCtKoll) 
				{
					licenseCap += "Magazine B Plus File Sharing";
				}
				else if (GUIInterface.Instance.License.IsComputerHoy) 
				{
					licenseCap += "Magazine C";
				}
				else if (GUIInterface.Instance.License.IsPCPraxis) 
				{
					licenseCap += "Magazine D";
				}
			}

			lblLicense.Text = licenseCap;
			lblLicense.Text += " - "	+ GUIInterface.Instance.License.Description;
		}


		/// <summary>
		/// Puts the paused picture in the dialog, the stop icon in the owning sync service's tray
		/// icon, and the product name with translated paused text in its tooltip.
		/// </summary>
		internal void ResetPictureAndToolTip()
		{
			picSyncStatus.Image = new Bitmap(this.GetType(), "SPSyncSu_Pause.ico");
			owningSyncService.notifyIcon1.Icon = owningSyncService.idStopIcon;
			owningSyncService.notifyIcon1.Text = GUIInterface.Instance.GetProductName() + " - " + GUIInterface.Instance.Language.TransMsg(LanguageKeys.SyncPaused);
		}

		private void AddPeersToMembersList(BELDADEX.GuiCacheNetwork cache)
		{
		}
		
		/// <summary>
		/// Set documents list of cache for cloud sync networks.
		/// </summary>
		/// <param name="cache">GuiCacheNetwork object</param>
		private void SetOLFolders(BELDADEX.GuiCacheNetwork cache)
		{
			// A leading placeholder item is cleared first. Because first is always true, the list
			// is cleared and rebuilt from cache.Folders on every call anyway.
			if (detailPanel.FoldersList.Items.Count > 0)
			{
				string item = (detailPanel.FoldersList.Items[0]).Text;

				if (item.StartsWith(lang.TransMsg(LanguageKeys.OnlineNetworkSelect)))
				{
					detailPanel.FoldersList.Items.Clear();
				}
			}

			bool first = true;

			// clear the document list box when first

			if(first)
			{
				detailPanel.FoldersList.BeginUpdate();
				detailPanel.FoldersList.Items.Clear();
			}
			// show document list
			foreach (BELDADEX.GuiCacheOLFolder fol in cache.Folders)
			{
				// Trailing backslashes are trimmed from the shown path, and the folder ID goes in
				// Tag. The image index follows FolderType: 2 to 6 for the five known share types,
				// and 0 for any other type.
				ListViewItem folderText = new ListViewItem(fol.FolderPath.TrimEnd('\\'));
				folderText.Tag = fol.FolderID;
				folderText.ImageIndex = 0;

				if(fol.FolderType.Equals("Share.HomePS"))
				{
					folderText.ImageIndex = 2;
				}
			    
				else if(fol.FolderType.Equals("Share.PS"))
				{
						folderText.ImageIndex = 3;
				}
				
				else if(fol.FolderType.Equals("Share.HomeShare"))
				{
					folderText.ImageIndex = 4;
				}
				
				else if(fol.FolderType.Equals("Share.Share"))
				{
					folderText.ImageIndex = 5;
				}					
				else if(fol.FolderType.Equals("Share.ProfiRecovery"))
				{
					folderText.ImageIndex = 6;
				}
				
				
				detailPanel.FoldersList.Items.Add(folderText);
			}
			
			// Auto-resize the columns to fit the content
			for (int i = 0; i < detailPanel.FoldersList.Columns.Count; i++)
			{
				// A ListView column width of -1 sizes each column to its longest item.
				detailPanel.FoldersList.Columns[i].Width = -1;
			}
			
			detailPanel.FoldersList.EndUpdate();
		}
		
		/// <summary>
		/// Set team members list of cache for sync networks.
		/// </summary>
		/// <param name="cache">GuiCacheNetwork object</param>
		private void SetPeers(BELDADEX.GuiCacheNetwork cache)
		{
			// Rebuilds the team members list. Known peers come first, followed by pending
			// invitations for this network whose recipient matches no peer's invited e-mail.
			if(detailPanel.PeersList.Items.Count > 0)
			{
				string item = (detailPanel.PeersList.Items[0]).Text;
				if(item.StartsWith(lang.TransMsg(LanguageKeys.OnlineNetworkSelect)))
				{
					detailPanel.PeersList.Items.Clear();
				}
			}
			
			bool first = true;
			if(first)
			{
				detailPanel.PeersList.BeginUpdate();
				detailPanel.PeersList.Items.Clear();
			}
			
			// add known users
			foreach(BELDADEX.GuiCacheNetworkPeer peer in cache.Peers)
			{
				// Peer rows show image 12 when online and 13 otherwise. The role text and peer
				// name go in subitems, and managers get a font 2 points larger and bold.
				ListViewItem peerItem = new ListViewItem(peer.UserName + " - " + peer.InvitedEmail + " - ");
				peerItem.ImageIndex = peer.OnlineState ? 12 : 13; // green dot or gray dot
				peerItem.SubItems.Add(GUIInterface.Instance.RightManagement.GetRoleAsString(peer.Role));
				peerItem.SubItems.Add(peer.PeerName);
				
				if(peer.IsManager)
				{
					peerItem.Font = new Font(peerItem.Font.Name, peerItem.Font.Size + 2, FontStyle.Bold);
				}

				// Peer rows carry a string tag "Role_PeerID", while invitation rows below carry
				// the invitation object itself. Code reading Tag can tell the two kinds apart by
				// type.
				peerItem.Tag = peer.Role.ToString() + "_" + peer.PeerID;
				detailPanel.PeersList.Items.Add(peerItem);
			}

			// add invited users that are not yet members
			System.Collections.ArrayList sentInvitations = GUIInterface.Instance.GetSentInvitations();
			// Only invitations for this network are considered. The recipient is compared to each
			// peer's InvitedEmail case-insensitively via ToLower, so an accepted invite is not
			// listed twice.
			foreach(BELDADEX.GuiCacheInvitation invitation in sentInvitations)
			{
				if(cache.ID == invitation.NetworkID)
				{
					bool found = false;
					foreach(BELDADEX.GuiCacheNetworkPeer peer in cache.Peers)
					{
						if(peer.InvitedEmail.ToLower() == invitation.Recipient.ToLower())
						{
							found = true;
							break;
						}
					}
					if(!found)
					{
						ListViewItem inviteItem = new ListViewItem(invitation.Recipient);
						inviteItem.SubItems.Add(invitation.Role);
						inviteItem.SubItems.Add(lang.TransMsg(LanguageKeys.None));
						inviteItem.ForeColor = Color.Gray;
						inviteItem.Tag = invitation;
						detailPanel.PeersList.Items.Add(inviteItem);
					}
				}
			}
			
			
			// distribute the list width evenly over the columns
			for (int i = 0; i < detailPanel.PeersList.Columns.Count; i++)
			{
				// Each column gets an equal share of the list width minus 5 pixels. Example: a
				// width of 305 with 3 columns gives 100 per column.
				detailPanel.PeersList.Columns[i].Width = (detailPanel.PeersList.Width - 5) / detailPanel.PeersList.Columns.Count;
			}
			
			detailPanel.PeersList.EndUpdate();
		}
		
		/// <summary>
		/// Sets path in labels which cache to use as sync location for file sharing networks.
		/// </summary>
		/// <param name="cache">GuiCacheNetwork object</param>
		private void SetFSFolder(BELDADEX.GuiCacheNetwork cache)
		{
			// Does nothing when the network has no FSPath, so the label keeps its previous path.
			if (cache != null && !string.IsNullOrEmpty(cache.FSPath))
			{
				// The path is shortened to a length derived from the form width, this.Width / 8 +
				// 1. The link covers the whole shortened text but carries the full path as its
				// link data, and the tooltip also shows the full path.
				string text = BELDADEX.MiscIO.PathToFit((this.Width/8) + 1, (cache.FSPath));
				detailPanel.fileSharingPathLabel.Text = text;
				detailPanel.fileSharingPathLabel.Links.Clear();
				detailPanel.fileSharingPathLabel.Links.Add(0, text.Length, (cache.FSPath));
				
				detailPanel.fileSharingPathLabel.Text = text;
				detailPanel.toolTip.SetToolTip(detailPanel.fileSharingPathLabel, cache.FSPath);
			}
		}

		/// <summary>
		/// Updates the progress dialog.
		/// prevProgress stores last max value, maxValue = -1 is used to hide the progress bar.
		/// </summary>
		/// <param name="NumberOfInvites">current progress value</param>
		/// <param name="NumberOfMembers">max progress value, -1 to hide the progress bar</param>
		private void UpdateInviteProgress(int NumberOfInvites, int NumberOfMembers)
		{
			// expectedDownloadSize only ever grows here, keeping the largest member count seen.
			if (NumberOfMembers > expectedDownloadSize)
			{
				// new invitation
				expectedDownloadSize = NumberOfMembers;
			}

			// Any value other than -1 shows progress, with NumberOfMembers as the maximum and
			// NumberOfInvites as the value. Example: (3, 10) shows 3 of 10, and Update repaints
			// the dialog at once.
			if (NumberOfMembers != -1)
			{
				// show progress
				downloadWaitDialog.progressBarStatus.Minimum = 0;
				downloadWaitDialog.progressBarStatus.Maximum = NumberOfMembers;
				downloadWaitDialog.progressBarStatus.Value = NumberOfInvites;
				downloadWaitDialog.Update();
			}
			else
			{
				// close progress
				downloadWaitDialog.progressBarStatus.Visible = false;
			}
		}

		/// <summary>
		/// Reopens the detail panel for the network selected in the visible list. It uses lvFiles
		/// with the online cache when that list is visible, and lvNetworks with the file-sharing
		/// cache otherwise. Exactly one item must be selected.
		/// </summary>
		private void ResetFileSharingOrOnlienFilesUI()
		{
			string networkID = string.Empty;
			string networkName = string.Empty;
			NetworkType networkType;
			if(lvFiles.Visible)
		 	{
				if (lvFiles.Items.Count > 0 && lvFiles.SelectedItems.Count == 1)
				{
					networkID = ((GLItem)lvFiles.SelectedItems[0]).Tag.ToString();
					if (networkID != string.Empty)
					{
						// Name, ID and type are copied under the cache lock, and
						// InitNetworkDetailUI runs after the lock is released. If the network is
						// missing from the cache, the method returns without changing the panel.
						lock (GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot)
						{
							BELDADEX.GuiCacheNetwork c = FindNetworkInList(GUIInterface.Instance.CacheOLNetworksUnsafe, networkID, false);
							if (c == null)
							{
								return;
							}
							networkName = c.Name;
							networkID = c.ID;
							networkType = c.Type;
						}
						InitNetworkDetailUI(networkName, networkID, networkType, false);
					}
				}
		 	}
			else if(lvNetworks.Items.Count > 0 && lvNetworks.SelectedItems.Count == 1)
			{
				networkID = ((GLItem)lvNetworks.SelectedItems[0]).Tag.ToString();
				if (networkID != string.Empty)
				{
					// Same lookup for the file-sharing cache. Returning when the network is not
					// found also guarantees networkType is assigned before it is used below.
					lock (GUIInterface.Instance.CacheFSNetworksUnsafe.SyncRoot)
					{
						BELDADEX.GuiCacheNetwork c = FindNetworkInList(GUIInterface.Instance.CacheFSNetworksUnsafe, networkID, false);
						if (c != null)
						{
							networkName = c.Name;
							networkID = c.ID;
							networkType = c.Type;
						}
						else
						{
							return;
						}
					}
					InitNetworkDetailUI(networkName, networkID, networkType, false);
				}
			}
		}
	}
}
