/*
 * Handles the main dialog's menu clicks, list double-clicks and context menu popups for the folder
 * (FS) and online (OL) network lists. Popups enable, disable, show or hide menu items based on
 * shared form state: currentProgram, isShowingDetails, the selection in lvNetworks, lvFiles or
 * detailPanel's lists, the detail network id, the license flags and the right management. Click
 * handlers pass the work to the GUIInterface singleton, to owningSyncService, to MiscIO tracking
 * URLs, or to modal report and wizard dialogs. Both popup builders write to the same
 * miNetworksMenu items, so each one must reset every item the other may have changed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using GlacialComponents.Controls;
using BELDADEX;
using SYDERAInterface;

namespace SYDERA
{
    /// <summary>
    /// main dialog with the network lists and their context menus
    /// </summary>
    public sealed partial class MainDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Only networks and files are ever compared against here. mvDefault falls into the else
        /// branches, which treat it like the online view, and it skips the networks-only and
        /// files-only branches of the content popup.
        /// </summary>
        internal enum ProgramState
	{
	    mvDefault,
	    networks,
	    files
	}


#region helper functions

	/// <summary>
	/// Walks the network's Peers in order and compares PeerID with string equality, which is
	/// ordinal and case-sensitive. It returns the first match, or null when no peer matches or the
	/// list is empty.
	/// </summary>
	private BELDADEX.GuiCacheNetworkPeer FindPeerByPeerId(BELDADEX.GuiCacheNetwork pTargetNetwork, string pPeerId)
	{
	    foreach (BELDADEX.GuiCacheNetworkPeer tmpPeer in pTargetNetwork.Peers)
	    {
		if (tmpPeer.PeerID == pPeerId)
		{
		    return tmpPeer;
		}
	    }
            return null;
	}
#endregion	
	// ---------------
	#region listview event handling

        private void mlButtonStartSynk_Click(object sender, System.EventArgs e)
	{
            // Only asks the GUIInterface singleton to start syncing; the dialog keeps no state of
            // its own for this.
            GUIInterface.Instance.StartSyncing();
        }

        private void mlMenuItemViewDetails_Click(object sender, System.EventArgs e)
	{
	    // show the details dialog
	    GlacialComponents.Controls.GlacialList lReview;
	    System.Windows.Forms.ListView lNetworkDetail;
	    NetworkType lFoundNetworksType;
	    string captionText = string.Empty;
	    string lDetails = string.Empty;
	    // The user name and email are read on every call, but only the summary report below uses
	    // them.
	    string lUserName = GUIInterface.Instance.GetUserName();
	    string lUserEmail = GUIInterface.Instance.GetUserEmail();
	    
	    // The folder view uses lvNetworks and the default texts; any other view mode, including
	    // mvDefault, is treated as online and uses lvFiles.
	    if (currentProgram == MainDialog.ProgramState.networks)
	    {
		lReview = lvNetworks;
		lFoundNetworksType = NetworkType.FS;
		lDetails = lang.TransMsg(LanguageKeys.view_network_details_default_html);
	    }
	    else
	    {
		lReview = lvFiles;
		lFoundNetworksType = NetworkType.OL;
		lDetails = lang.TransMsg(LanguageKeys.view_network_details_overview_html);
	    }
	    
	    // Without isShowingDetails only a summary over the whole list is shown. With isShowingDetails the details come from
	    // the controls of the selected network in detailPanel.
	    if (!isShowingDetails)
	    {
		// The summary dialog gets the whole list control and the network type chosen above, not a
		// selected row, so it also opens with nothing selected.
		NetworkSummaryReportView lDlgNetworkReport = 
		    new NetworkSummaryReportView(lReview, lFoundNetworksType, lUserName, lUserEmail);
		lDlgNetworkReport.Text = lDetails;
		lDlgNetworkReport.ShowDialog();
		// The return stops the detail path, which reads detailPanel controls that only describe a
		// network in detail mode.
		return;
	    }
	    
            // the api has to be used for collecting and showing the network details 
	    string lNetworkInformation = lblUserName.Text;
	    ListView tmpLvPeers = detailPanel.PeersList;
            if (currentProgram == MainDialog.ProgramState.networks)
	    {
		// In the folder view the caption is the FS location shown in the detail panel. The online
		// dialog gets FoldersList instead, as the comment below explains.
		captionText = detailPanel.mlTextBoxFSLocation.Text;
		NetworkDetailsReportSFView lDlgStandardDetailedNetworkReport = 
		    new NetworkDetailsReportSFView(lNetworkInformation, tmpLvPeers, captionText, lFoundNetworksType);
		lDlgStandardDetailedNetworkReport.Text = 
		    lang.TransMsg(LanguageKeys.view_network_details_default_caption);
		lDlgStandardDetailedNetworkReport.ShowDialog();
	    }
	    else
	    {
		// if it is an overview network the description is part of the network details list
		// so theres need not to provide the description as additional parameter
		lNetworkDetail = detailPanel.FoldersList;
		NetworkDetailsReportOLView lDlgStandardDetailedNetworkReport = 
		    new NetworkDetailsReportOLView(lNetworkInformation, tmpLvPeers, lNetworkDetail, lFoundNetworksType);
		lDlgStandardDetailedNetworkReport.Text = lang.TransMsg(LanguageKeys.view_network_details_overview_caption);
		lDlgStandardDetailedNetworkReport.ShowDialog();
	    }	    
        }

        private void mlMenuItemMaximize_Click(object sender, System.EventArgs e)
        {
            WindowState = FormWindowState.Maximized;
        }

        private void MainDialog_Paint(object sender, PaintEventArgs e)
        {
        }

        private void mlMenuItemSendLog_Click(object sender, System.EventArgs e)
        {
	    // An empty string is passed to SendReport as its only argument.
	    owningSyncService.SendReport(string.Empty);
	}

	private void mlMenuItemOpenNetworksFolder_Click(object sender, System.EventArgs e)
        {
	    // GetSelectedNetwork can return null when no row is selected; then the click does nothing.
	    BELDADEX.GuiCacheNetwork lClickedNetwork = GetSelectedNetwork();
	    if (lClickedNetwork != null)
	    {
                // An empty FSPath means there is no local folder to open, so OpenUrl is called
                // only with a non-empty path.
                if (lClickedNetwork.FSPath != string.Empty)
                {
                    owningSyncService.OpenUrl(lClickedNetwork.FSPath);
                }		
	    }
	}
	#endregion
        // ---------------
        #region context menu event handler methods

        private void mlMenuItemQuit_Click(object sender, System.EventArgs e)
	{
	    // Closing goes through GUIInterface.RequestClose rather than this form's Close, so the
	    // singleton decides how the program shuts down.
	    GUIInterface.Instance.RequestClose();
        }

        private void mlMenuItemOptions_Click(object sender, System.EventArgs e)
        {
	    // Until P2P is started the click is ignored and the options dialog never opens.
	    if (GUIInterface.Instance.IsP2PStarted)
	    {

	        // open option dialog
	        Options lOptionsDialog = new Options(this);	
                DialogResult dialogResult = lOptionsDialog.ShowDialog();
	
	        // Both tray flags are set and the sync balloon is shown after the options dialog
	        // closes, whatever its result, so the tray menu is rebuilt after any visit to the
	        // options.
	        GUIInterface.Instance.TrayMenuNeedsRefresh = true;
	        GUIInterface.Instance.TrayMenuForceRefresh = true;
	        ShowBalloonSync(true);
	    }
        }

        private void mlMenuItemMyAccount_Click(object sender, System.EventArgs e)
        {
            // A statistic tagged with the active language is inserted and saved before the my
            // account URL is launched. This handler has no try/catch, so a failure here or in the
            // launch leaves the event handler.
            GUIInterface.Instance.InsertStat(Trans.dy(-85601114), GUIInterface.Instance.Language.ActiveLanguage);
            GUIInterface.Instance.SaveStats();
	    
	    MiscIO.LaunchTrackingUrl(lang, LanguageKeys.my_account_url, UserActionSource.SourceEnum.IconMenuMyAccountLink, false, string.Empty);
	}

	private void mlMenuItemHelp_Click(object sender, System.EventArgs e)
	{
	    // Launch failures for help are caught and logged with the exception text and the flag
	    // true, so a click never fails out of the menu.
	    try
	    {
	    	MiscIO.LaunchTrackingUrl(lang, LanguageKeys.help_url, UserActionSource.SourceEnum.IconMenuHelp, false, string.Empty);
	    }
	    catch (Exception ex)
	    {
	        GUIInterface.Instance.WriteLog(Trans.dy(-85601098) + ex.ToString(), true);
	    }
	}
	
	private void mlMenuItemUnReadFileFolders_Click(object sender, System.EventArgs e)
	{	    
	    try
	    {
		// Same pattern as help: the message center URL is launched, and any exception is written
		// to the log instead of propagating.
		MiscIO.LaunchTrackingUrl(lang, LanguageKeys.activate_message_center_url, UserActionSource.SourceEnum.IconMenuUnReadFilesFolders, false, string.Empty);
	    }
	    catch (Exception ex)
	    {
	        GUIInterface.Instance.WriteLog(Trans.dy(-85601045) + ex.ToString(), true);
	    }		
	}
        
	private void mlMenuItemCheckForUpdates_Click(object sender, System.EventArgs e)
        {
            // The running entry assembly's version is what CheckForUpdate compares against; the
            // update text, details and found version come back through the out parameters.
            AssemblyName lCurrentAsmName = Assembly.GetEntryAssembly().GetName();	
            string lUpdateMessage = string.Empty;
	    Hashtable lMessageDetails = null;
	    Version lVersion = null;
            
            string lMessage = GUIInterface.Instance.CheckForUpdate(lCurrentAsmName.Version, out lUpdateMessage, out lMessageDetails, out lVersion);
            
            // An empty returned message means no update. The user then gets the plain no-update
            // info box and no update flags are stored.
            if (lMessage.Length <= 0)
            {
                owningSyncService.ShowMessageBox(lang.TransMsg(LanguageKeys.info_no_update_found), false, 1, string.Empty, Color.Black, false);
            }  
            else
            {
                // show the description message and the download link were the installation files are available
                owningSyncService.ShowMessageBox(UserNotification.MessageType.SoftwareUpdate, lang.TransMsg(LanguageKeys.info_update_found), 
                                       UserNotification.NotificationButtons.CheckBox, false, 1, Trans.dy(-85601009), lMessage, Color.Black, false, false
                                       );
                
		// These two calls run only when an update was found. They record that the message was
		// shown, and StoreUpdateMessageShown is given the version reported by CheckForUpdate.
		GUIInterface.Instance.UpdateMessageShown = true;
		GUIInterface.Instance.StoreUpdateMessageShown(lVersion);
	    }
        }

        private void mlMenuItemBuy_Click(object sender, System.EventArgs e)
        {
            // The upgrade URL needs both a non-empty license key and IsUpgradePossible. For
            // example, a key with IsUpgradePossible false, or an empty key, both lead to the buy
            // URL.
            if (GUIInterface.Instance.License.LicenseKey != string.Empty && GUIInterface.Instance.License.IsUpgradePossible)
            {
                MiscIO.LaunchTrackingUrl(lang, LanguageKeys.upgrade_url, UserActionSource.SourceEnum.IconMenuUpgrade, false, string.Empty);
            }
            else
            {
                MiscIO.LaunchTrackingUrl(lang, LanguageKeys.buy_url, UserActionSource.SourceEnum.IconMenuBuy, false, string.Empty);
            }
        }

        private void mlMenuItemFeedback_Click(object sender, System.EventArgs e)
        {
            MiscIO.LaunchTrackingUrl(lang, LanguageKeys.feedback_url, UserActionSource.SourceEnum.IconMenuFeedback, false, string.Empty);
        }

        private void mlMenuItemViewDetails_Popup(object sender, System.EventArgs e)
        {
            // Four texts in total: detail or summary mode times folder or other view. The text
            // chosen matches the dialog mlMenuItemViewDetails_Click will open.
            if (isShowingDetails)
            {
                if (currentProgram == MainDialog.ProgramState.networks)
                {
                    miViewDetails.Text = lang.TransMsg(LanguageKeys.menu_view_details_default);
                }
                else
                {
                    miViewDetails.Text = lang.TransMsg(LanguageKeys.menu_view_details_overview);
                }
            }
            else
            {
                if (currentProgram == MainDialog.ProgramState.networks)
                {
                    miViewDetails.Text = lang.TransMsg(LanguageKeys.menu_view_summary_default);
                }
                else
                {
                    miViewDetails.Text = lang.TransMsg(LanguageKeys.menu_view_summary_overview);
                }
            }
        }

	/// <summary>
        /// disable menu items if invalid network is selected
        /// </summary>
        private void mlContextMenuTaskSelection_Popup()
        {        
	    // Any exception is logged and the popup returns early, so items set before the failure
	    // keep their new state and the rest keep the state of the previous popup.
	    try
	    {
		if (currentProgram == MainDialog.ProgramState.networks)
		{
		    if (lvNetworks.SelectedItems.Count > 0)
		    {
			// Each list row's Tag holds its network id. The id is turned into a string and looked
			// up in the folder cache.
			string networkId = ((GlacialComponents.Controls.GLItem)(lvNetworks.SelectedItems[0])).Tag.ToString();

			BELDADEX.GuiCacheNetwork lClickedNetwork;
			// The shared cache is locked on its SyncRoot only for the lookup; the found network
			// object is read after the lock is released.
			lock (GUIInterface.Instance.CacheFSNetworksUnsafe.SyncRoot)
			{
			    lClickedNetwork = FindNetworkInList(GUIInterface.Instance.CacheFSNetworksUnsafe, networkId, true);
			}

			// Only a network found in the cache with status Good counts as valid. A null result
			// (the id is not in the cache) and every other status both take the invalid branch.
			if (lClickedNetwork != null && lClickedNetwork.Status == BELDADEX.NetworkStatus.Good)
			{		        
			    // Exactly one of mark as read or mark as unread is enabled. An unread network
			    // offers mark as read, and a read one offers mark as unread.
			    if (lClickedNetwork.Unread)
			    {
		                miMarkAsRead.Enabled = true;
		                miMarkAsUnread.Enabled = false;
			    }
			    else
			    {
		                miMarkAsUnread.Enabled = true;
		                miMarkAsRead.Enabled = false;
		            }

			    // Sharing is offered only with a manager, business or file sharing license. The
			    // share-self text needs both AdminAllowed and the admin role on this network; any
			    // other case gets the share-online text.
			    if (GUIInterface.Instance.License.IsManager || GUIInterface.Instance.License.IsBusiness
			        || GUIInterface.Instance.License.IsFileSharing)
			    {
			        if (GUIInterface.Instance.License.AdminAllowed && lClickedNetwork.Role == BELDADEX.Role.Admin)
			        {
			            miShareNetwork.Text = lang.TransMsg(LanguageKeys.menu_networks_share_self);
			        }
			        else
			        {
			            miShareNetwork.Text = lang.TransMsg(LanguageKeys.menu_networks_share_online);
			        }		           
			        miShareNetwork.Enabled = true;
			    }
			    else
			    {
			        miShareNetwork.Enabled = false;
			    }	

			    // Admin, ReadOnlyInvited and Local roles get the view text, and every other role
			    // gets the open text. The online branch makes the same split with browser texts.
			    if (lClickedNetwork.Role == Role.Admin ||
				lClickedNetwork.Role == Role.ReadOnlyInvited ||
				lClickedNetwork.Role == Role.Local)
			    {
				miOpenNetwork.Text = lang.TransMsg(LanguageKeys.action_view);
			    }
			    else
			    {
				miOpenNetwork.Text = lang.TransMsg(LanguageKeys.action_open);
			    }
			    miOpenNetwork.Enabled = true;
			    miDownloadFiles.Enabled = true;
			    miListMembers.Enabled = true;
			    // In the folder view the list members item carries the download text, while the
			    // online view below uses the list members text.
			    miListMembers.Text = lang.TransMsg(LanguageKeys.menu_networks_download);
			    miSeparatorOpen.Enabled = true;
			    miSeparatorFolders.Enabled = true;
			    miNoUploads.Enabled = false;
			    miNoDownloads.Enabled = false;
			}
			else
			{
			    // there is a network entry selected but this network is not a valid network
			    miNoDownloads.Enabled = true;
			    miNoUploads.Enabled = true;
			    miSeparatorOpen.Enabled = true;
			    miNoDownloads.Text = lang.TransMsg(LanguageKeys.no_network_downloads);
			    miNoUploads.Text = lang.TransMsg(LanguageKeys.no_network_uploads);
			    miOpenNetwork.Enabled = false;
			    miListMembers.Enabled = false;
			    miDownloadFiles.Enabled = false;
			    miMarkAsUnread.Enabled = false;
			    miMarkAsRead.Enabled = false;
			    miShareNetwork.Enabled = false;
			}
		    }
		    else
		    {	// no entry was selected
			miOpenNetwork.Enabled = false;
			miNoDownloads.Enabled = false;
			miNoUploads.Enabled = false;
			miDownloadFiles.Enabled = false;
			miListMembers.Enabled = false;
			miMarkAsRead.Enabled = false;
			miMarkAsUnread.Enabled = false;
			miShareNetwork.Enabled = false;
			miSeparatorOpen.Enabled = false;
		    }
		    // The add network item is always enabled in both views, so the loop below always shows
		    // it. Only its help text differs per view.
		    miAddNetwork.Enabled = true;
		    miAddNetwork.Text = lang.TransMsg(LanguageKeys.menu_help_details);
		}
		else
		{	// online networks selected
		    if (lvFiles.SelectedItems.Count > 0)
		    {
		    	GlacialComponents.Controls.GLItem lClickedItem = (GlacialComponents.Controls.GLItem)(lvFiles.SelectedItems[0]);
			string networkId = lClickedItem.Tag.ToString();

			BELDADEX.GuiCacheNetwork lClickedNetwork;
			// Same locked lookup as above, but in the online cache, because lvFiles rows hold
			// online network ids.
			lock (GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot)
			{
			    lClickedNetwork = FindNetworkInList(GUIInterface.Instance.CacheOLNetworksUnsafe, networkId, true);
			}

			if (lClickedNetwork != null && lClickedNetwork.Status == BELDADEX.NetworkStatus.Good)
			{
			    miListMembers.Enabled = true;
			    miListMembers.Text = lang.TransMsg(LanguageKeys.menu_networks_list_members);
			    miOpenNetwork.Enabled = true;
			    miSeparatorOpen.Enabled = true;
			    miNoUploads.Enabled = false;
			    miNoDownloads.Enabled = false;
			    if (lClickedNetwork.Role == Role.Admin ||
				lClickedNetwork.Role == Role.ReadOnlyInvited ||
				lClickedNetwork.Role == Role.Local)
			    {
				miOpenNetwork.Text = lang.TransMsg(LanguageKeys.action_view_with_browser);
			    }
			    else
			    {
				miOpenNetwork.Text = lang.TransMsg(LanguageKeys.action_open_with_browser);
			    }
			}
			else
			{
			    // there is a network entry selected but this network is not a valid network
			    miNoDownloads.Enabled = true;
			    miNoUploads.Enabled = true;
			    miNoDownloads.Text = lang.TransMsg(LanguageKeys.no_online_network_downloads);
			    miNoUploads.Text = lang.TransMsg(LanguageKeys.no_online_network_uploads);
			    miSeparatorOpen.Enabled = true;
			    miOpenNetwork.Enabled = false;
			    miListMembers.Enabled = false;
			}
		    }
		    else
		    {
			// no entry was selected
			miOpenNetwork.Enabled = false;
			miListMembers.Enabled = false;
			miNoDownloads.Enabled = false;
			miNoUploads.Enabled = false;
			miSeparatorOpen.Enabled = false;
		    }
		    miAddNetwork.Enabled = true;
		    miAddNetwork.Text = lang.TransMsg(LanguageKeys.menu_help_userguide);
		    // Downloads, read marks and sharing are disabled in every online case, whatever the
		    // selection or status, so the loop below hides them.
		    miDownloadFiles.Enabled = false;
		    miMarkAsRead.Enabled = false;
		    miMarkAsUnread.Enabled = false;
		    miShareNetwork.Enabled = false;
		}
		    
		// These items belong to the network content menu. Disabling them here makes the visibility
		// loop hide them in the task selection menu.
		miInviteMembers.Enabled = false;
		miUninviteMember.Enabled = false;
		miSeparatorFolders.Enabled = false;
		miAssignRole.Enabled = false;
		miSeparatorShare.Enabled = false;
		miAddFolder.Enabled = false;
		miRemoveFolder.Enabled = false;
	
		// deactivate 'Infos & Updates' menu item if disabled in shfo
		if (GUIInterface.Instance.GetDisableShellUITeamFunctions())
		{
		    miMarkAsRead.Enabled = false;
		    miMarkAsUnread.Enabled = false;
		}

		// make all disabled items invisible
		for (int i = 0; i < miNetworksMenu.MenuItems.Count; i++)
		{    
		    // Only the top-level items of miNetworksMenu are walked, so an item's Visible always ends up
		    // equal to its Enabled; every enable decision above therefore also decides whether the
		    // item is shown at all.
		    if (miNetworksMenu.MenuItems[i].Enabled)
		    {
			miNetworksMenu.MenuItems[i].Visible = true;
		    }
		    else
		    {
			miNetworksMenu.MenuItems[i].Visible = false;
		    }	    
		}
	    }
            catch (Exception ex)
	    {
	        GUIInterface.Instance.WriteLog(Trans.dy(-85600996) + ex.ToString(), true);
	    }
        }

        private void mlContextMenuNetworksContent_Popup()
        {
            try
            {
		// lAnythingSelected is set by either a selected folder or a selected peer, and it decides
		// the separator layout further down.
		bool lPeerSelected = false;
		bool lDetailSelected = false;
		bool lAnythingSelected = false;
		string lRoleName = string.Empty;

		// Personal and free licenses never get invite or uninvite, whatever the right management
		// for network detailNetworkId would allow.
		if (GUIInterface.Instance.License.IsPersonal || GUIInterface.Instance.License.IsFree)
		{
		    miInviteMembers.Enabled = false;
		    miUninviteMember.Enabled = false;
		}
		else
		{
		    // Invite and uninvite rights are asked for the network currently shown in the detail
		    // panel, which is identified by detailNetworkId.
		    miInviteMembers.Enabled = GUIInterface.Instance.RightManagement.InviteAllowed(detailNetworkId);
		    miUninviteMember.Enabled = GUIInterface.Instance.RightManagement.UninviteAllowed(detailNetworkId);
		}
		// The visibility is set back to true explicitly because the task selection popup may have
		// hidden these items while they were disabled there.
		miInviteMembers.Visible = true;
		miUninviteMember.Visible = true;
		miAddFolder.Enabled = GUIInterface.Instance.RightManagement.AddFolderAllowed(detailNetworkId);
		miRemoveFolder.Enabled = GUIInterface.Instance.RightManagement.RemoveFolderAllowed(detailNetworkId);
		// Assign role starts enabled and visible; it is turned off again below when no peer is
		// selected.
		miAssignRole.Enabled = true;
		miAssignRole.Visible = true;
		miSeparatorOpen.Visible = false;
		miSeparatorFolders.Visible = true;
		miSeparatorShare.Visible = false;

		BELDADEX.Role lPeerRole;
                // The files view never shows the share item. The other views choose the share text
                // from GetOwnPeerRole for the detail network rather than from a cached network's
                // role.
                if (currentProgram == ProgramState.files)
		{
		    miShareNetwork.Visible = false;
		    // Only the online view has a detail list whose selection matters, so lDetailSelected
		    // stays false in the folder view and miRemoveFolder is then disabled below.
		    for (int i = 0; i < detailPanel.FoldersList.Items.Count; i++)
		    {
			if (detailPanel.FoldersList.Items[i].Selected)
			{
			    lDetailSelected = true;
			    lAnythingSelected = true;
			    break;
			}
		    }
		}
		else if (GUIInterface.Instance.License.IsManager || GUIInterface.Instance.License.IsBusiness
			 || GUIInterface.Instance.License.IsFileSharing)
		{
		    if (GUIInterface.Instance.License.AdminAllowed &&
			GUIInterface.Instance.RightManagement.GetOwnPeerRole(detailNetworkId) == BELDADEX.Role.Admin)
		    {
			miShareNetwork.Text = lang.TransMsg(LanguageKeys.menu_networks_share_self);
		    }
		    else
		    {
			miShareNetwork.Text = lang.TransMsg(LanguageKeys.menu_networks_share_online);
		    }
		    miShareNetwork.Enabled = true;
		    miShareNetwork.Visible = true;
		}
		else
		{
		    // Without a manager, business or file sharing license the share item is both disabled
		    // and hidden, since the content menu has no visibility loop.
		    miShareNetwork.Enabled = false;
		    miShareNetwork.Visible = false;
		}

		for (int i = 0; i < detailPanel.PeersList.Items.Count; i++)
		{
		    if (detailPanel.PeersList.Items[i].Selected)
		    {
			// network peer selected
			lPeerSelected = true;
			lAnythingSelected = true;
			if (currentProgram == ProgramState.files)
			{
			    miSeparatorShare.Visible = true;
			}
			// The peer's Tag starts with the role name, followed by a separator string. If the
			// separator is missing, IndexOf returns -1 and Substring throws; the outer catch logs
			// this and the rest of the popup setup is skipped.
			lRoleName = detailPanel.PeersList.Items[i].Tag.ToString();
			lRoleName = lRoleName.Substring(0, lRoleName.IndexOf(Trans.dy(-85606981)));
			try
			{
			    // A role name that is not a member of Role makes Enum.Parse throw. The role then
			    // becomes -1 and the failure is logged.
			    lPeerRole = (BELDADEX.Role)Enum.Parse(typeof(BELDADEX.Role), lRoleName);
			}
			catch (Exception ex)
			{
			    lPeerRole = (BELDADEX.Role)(-1);
			    GUIInterface.Instance.WriteLog(Trans.dy(-85600947) + ex.ToString(), true);
			}
			// Every path in this block ends in break, so only the first selected peer decides the
			// text of miAssignRole. When assignment is not allowed, miAssignRole keeps the text it had from the
			// previous popup.
			if (GUIInterface.Instance.License.AdminAllowed)
			{
			    if (!GUIInterface.Instance.RightManagement.AssignRoleAllowed(detailNetworkId))
			    {
				// miAssignRole stays enabled and visible here; only its text is left unchanged.
				break;
			    }
			    miAssignRole.Text = lang.TransMsg(LanguageKeys.menu_members_assign_role);
			    break;
			}
			miAssignRole.Text = lang.TransMsg(LanguageKeys.menu_members_show_role);
			break;
		    }
		}

		// Without a selected peer, uninvite and assign role are disabled even if the rights checks
		// above allowed them, and assign role is hidden as well.
		if (!lPeerSelected)
		{
		    miUninviteMember.Enabled = false;
		    miAssignRole.Enabled = false;
		    miAssignRole.Visible = false;
		}
		if (!lDetailSelected)
		{
		    miRemoveFolder.Enabled = false;
		}
		// With nothing selected in the folder network view, miSeparatorFolders is hidden and miSeparatorShare is offered
		// instead, unless the license is personal or free.
		if (!lAnythingSelected && currentProgram == ProgramState.networks)
		{
		    miSeparatorFolders.Visible = false;
		    if (GUIInterface.Instance.License.IsPersonal || GUIInterface.Instance.License.IsFree)
		    {
			miSeparatorShare.Visible = false;
		    }
		    else
		    {
			miSeparatorShare.Visible = true;
		    }
		}
		// Folder add and remove are shown only outside the folder network view, so both the files
		// view and mvDefault show them.
		if (currentProgram == ProgramState.networks)
		{
		    miAddFolder.Visible = false;
		    miRemoveFolder.Visible = false;
		}
		else
		{
		    miAddFolder.Visible = true;
		    miRemoveFolder.Visible = true;
		}
		// The task selection items are hidden here because this menu shares miNetworksMenu with the task
		// selection menu.
		miAddNetwork.Visible = false;
		miOpenNetwork.Visible = false;
		miListMembers.Visible = false;
		miDownloadFiles.Visible = false;
		miMarkAsRead.Visible = false;
		miMarkAsUnread.Visible = false;
		miNoDownloads.Visible = false;
		miNoUploads.Visible = false;
	    }
            catch (Exception ex)
	    {
	        GUIInterface.Instance.WriteLog(Trans.dy(-85600880) + ex.ToString(), true);
	    }            	  
        }

        /// <summary>
        /// isShowingDetails decides which of the two menus is built into the same context menu: network content
        /// when true, task selection otherwise.
        /// </summary>
        private void mlContextMenu_Popup(object sender, System.EventArgs e)
        {
            // Because of this switch, the content popup's visibility settings are always applied
            // after whatever the previous task-selection popup left behind, and the other way
            // round.
            if (isShowingDetails)
            {
                mlContextMenuNetworksContent_Popup();
            }
            else
            {
                mlContextMenuTaskSelection_Popup();
            }
        }

        private void mlMenuItemOpen_Click(object sender, System.EventArgs e)
        {
            OpenSelectedNetwork();
        }

        private void mlMenuItemUploadFile_Click(object sender, System.EventArgs e)
        {
            UploadFiles();
        }

        private void mlMenuItemDownloadFile_Click(object sender, System.EventArgs e)
        {
            DownloadFiles();
        }

        private void mlMenuItemMarkAsRead_Click(object sender, System.EventArgs e)
        {
	    // This relies on the menu item only being enabled with a folder network row selected in
	    // lvNetworks; SelectedItems[0] throws on an empty selection.
	    GlacialComponents.Controls.GLItem lClickedItem = (GlacialComponents.Controls.GLItem)(lvNetworks.SelectedItems[0]);
	    string networkId = lClickedItem.Tag.ToString();
	    GUIInterface.Instance.MarkRead(networkId);
        }

	private void mlMenuItemMarkAsUnRead_Click(object sender, System.EventArgs e)
	{
	    // The same precondition as mark as read applies: a selected folder network row in
	    // lvNetworks.
	    GlacialComponents.Controls.GLItem lClickedItem = (GlacialComponents.Controls.GLItem)(lvNetworks.SelectedItems[0]);
	    string networkId = lClickedItem.Tag.ToString();
	    GUIInterface.Instance.MarkUnread(networkId);
        }

        private void mlListViewNetworks_DoubleClick(object sender, System.EventArgs e)
        {
            OpenSelectedNetwork();
        }
  
	private void mlMenuItemNetworkShare_Click(object sender, System.EventArgs e)
	{
	    ShareNetwork();
        }

        private void mlListViewPeers_DoubleClick(object sender, System.EventArgs e)
        {
            // Peer details open only when exactly one peer is selected. The peer's text, its third
            // column (SubItems[2]) and its Tag string are passed on.
            if (detailPanel.PeersList.Items.Count > 0 && detailPanel.PeersList.SelectedItems.Count == 1)
            {
                ListViewItem lSelectedPeer = detailPanel.PeersList.SelectedItems[0];
                ShowPeerDetails(lSelectedPeer.Text, lSelectedPeer.SubItems[2].Text, lSelectedPeer.Tag.ToString());
            }
        }

        private void mlMenuItemAddFolder_Click(object sender, System.EventArgs e)
        {
            DoAdd();
        }

        private void mlMenuItemRemoveFolder_Click(object sender, System.EventArgs e)
        {
            // Removing a folder is passed on to OnContextMenuClick with no arguments.
            OnContextMenuClick();
        }

	private void mlMenuItemAssignRole_Click(object sender, System.EventArgs e)
	{
	    try
	    {
		// The detail network is looked up before the id and selection checks, and only the branch
		// below uses it.
		BELDADEX.GuiCacheNetwork lClickedNetwork = FindNetwork(detailNetworkId, true);

		// Role assignment needs a non-empty detail network id and exactly one selected peer;
		// otherwise the click does nothing.
		if (detailNetworkId != string.Empty && detailPanel.PeersList.SelectedItems.Count == 1)
		{
		    ListViewItem lSelectedPeer = detailPanel.PeersList.SelectedItems[0];
		    string lPeerId = lSelectedPeer.Text;
		    string lPeerTag = lSelectedPeer.Tag.ToString();
		    // The email is the last ';'-separated part of the Tag. For example, a Tag "A;B;C"
		    // gives "C", and a Tag with no ';' gives the whole Tag.
		    string[] lTagParts = lPeerTag.Split(new char[] { ';' });
		    string lPeerEmail = lTagParts[lTagParts.Length - 1];
		    string lRoleName = lSelectedPeer.Tag.ToString();
		    // The role prefix is cut the same way as in the content popup. Here a parse failure
		    // silently becomes role -1 without a log entry.
		    lRoleName = lRoleName.Substring(0, lRoleName.IndexOf(Trans.dy(-85606981)));
		    BELDADEX.Role lPeerRole;
		    try
		    {
			lPeerRole = (BELDADEX.Role)Enum.Parse(typeof(BELDADEX.Role), lRoleName);
		    }
		    catch (Exception)
		    {
			lPeerRole = (BELDADEX.Role)(-1);
		    }

		    // gui role assignment starts right here
		    WizardDialog tmpWizardDlg = new WizardDialog(this);
		    // The wizard gets the peer's role, the network type, the network id (stored in
		    // PeerNetworkRole), the peer id, an empty key list, and the email stored as the
		    // nickname.
		    tmpWizardDlg.wizdata_.PeerRole = lPeerRole;
		    tmpWizardDlg.wizdata_.PeerNetworkType = lClickedNetwork.Type;
		    tmpWizardDlg.wizdata_.PeerNetworkRole = detailNetworkId;
		    tmpWizardDlg.wizdata_.PeerID = lPeerId;
		    tmpWizardDlg.wizdata_.PeerKeys = new ArrayList();
		    tmpWizardDlg.wizdata_.PeerNickname = lPeerEmail;
		    tmpWizardDlg.dropboxOperationType = WizardDialog.OperationType.AssignRole;
		    tmpWizardDlg.ShowDialog();
		}
	    }
	    catch (Exception ex)
	    {
		GUIInterface.Instance.WriteLog(Trans.dy(-85600831) + ex.ToString(), true);
	    }
	}

	private void mlMenuItemListMembers_Click(object sender, System.EventArgs e)
	{
	    // The visible view's list is passed, as the worker picks the cache from currentProgram.
	    mlMenuItemListMembersWorker(currentProgram == ProgramState.networks ? lvNetworks : lvFiles);
	}

	private void mlMenuItemListMembersWorker(GlacialList pListViews)
	{
		// The first selected row's Tag gives the network id. Callers must pass a list with at
		// least one selected row, because SelectedItems[0] is read without a check.
		string networkId = ((GlacialComponents.Controls.GLItem)(pListViews.SelectedItems[0])).Tag.ToString();

		if (networkId != null)
		{
			BELDADEX.GuiCacheNetwork lClickedNetwork;

			lock (GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot)
			{
				GUIInterface.Instance.WriteTrace(Trans.dy(-85603147), false);

				// The cache is chosen from currentProgram, not from the list that was passed in,
				// so the passed list must belong to the current view for the id lookup to match.
				if (currentProgram == ProgramState.networks)
				{
					lClickedNetwork = 
					FindNetworkInList(GUIInterface.Instance.CacheFSNetworksUnsafe, networkId, true);
				}
				else
				{
					lClickedNetwork = 
					FindNetworkInList(GUIInterface.Instance.CacheOLNetworksUnsafe, networkId, true);
				}
			}

			// show the members of the network
			WizardDialog tmpWizardDlg = new WizardDialog(this);
			// The wizard opens in list members mode with the modify network protocol, receives the
			// found network, and is shown modally with this form as its owner.
			tmpWizardDlg.dropboxOperationType = WizardDialog.OperationType.ListNetworkMembers;
			tmpWizardDlg.wizdata_.WizardProtocol = WizardDialog.WizardProtocolType.mvWizardModifyNetwork;
			tmpWizardDlg.wizdata_.InviterNetwork = lClickedNetwork;
			tmpWizardDlg.ShowDialog(this);
		}
	}

	private void mlLinkLabelStatusInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
		// Clicking the status link only shows one fixed message box built from a Trans.dy string;
		// nothing else changes.
		DialogResult result = System.Windows.Forms.MessageBox.Show(
			Trans.dy(-85600776)
		);
	}

	private void mlLinkLabelNetworkMemberError_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
	{
	    // The member error worker is given whichever network list is visible, which lets lvFiles's
	    // visibility stand for the online view.
	    if (lvFiles.Visible)
	    {
	        mlMenuItemListMembersWorker(lvFiles);
	    }
	    else
	    {
	        mlMenuItemListMembersWorker(lvNetworks);
	    }
	}
	#endregion
    }
}
