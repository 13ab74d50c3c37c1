/*
 * Handles the main dialog's list, tab and menu events: it opens the selected network row, finds
 * that network in the online or file-sharing cache, builds the right-click menu for a row, and
 * passes menu choices on to permission, archive, read-state and role calls. Opening a row goes
 * from OpenNetwork through FindNetwork, which may show a status notice and hand back null instead
 * of a network. The right-click path stores the row's network ID in contextMenuNetworkId while
 * building the menu, and the read, unread and permission handlers later act on that stored ID.
 * Peer role changes act on detailNetworkId instead.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using BELDADEX;
using GlacialComponents.Controls;
using SYDERAInterface;

namespace SYDERA
{
  /// <summary>
  /// This is the main dialog showing network information
  /// </summary>
  public sealed partial class MainDialog : System.Windows.Forms.Form
  {
    /// <summary>
    /// Picks the list that belongs to the current tab, so the menu's open-folder item opens the
    /// same row the user right-clicked.
    /// </summary>
    private void OpenSelectedNetwork()
    {
      if (currentProgram == ProgramState.networks)
        OpenNetwork(lvNetworks);
      else
        OpenNetwork(lvFiles);
    }

    private void OpenNetwork(GlacialList list)
    {
      // Tooltips are cleared, and the details flag is set, even when no single row is selected and
      // nothing is opened.
      dynamicToolTip.RemoveAll();
      isShowingDetails = true;

      // Exactly one selected row is needed, so a multi-selection or an empty list does nothing.
      if (list.Items.Count > 0 && list.SelectedItems.Count == 1)
      {
        // The row's Tag holds the network ID as text, and an empty ID is skipped.
        string id = ((GLItem)list.SelectedItems[0]).Tag.ToString();
        if (id != string.Empty)
        {
          GuiCacheNetwork network = FindNetwork(id);
          // An invitation's row is accepted: the join wizard.
          if (network != null && network.Status == NetworkStatus.Available)
            JoinNetwork(id);
          else if (network != null)
            InitNetworkDetailUI(network.Name, network.ID, network.Type, true);
        }
      }
    }

    /// <summary>
    /// Shows a modeless wait dialog with both progress bars hidden and returns it, so the caller
    /// has to close it when its work is done.
    /// </summary>
    internal WaitDialog ShowWaitDialog(string header, string description)
    {
      WaitDialog waitDialog = new WaitDialog(lang, this, false);
      waitDialog.progressBarComplete.Visible = false;
      waitDialog.progressBarStatus.Visible = false;
      waitDialog.lblHeader.Text = header;
      waitDialog.lblStatusDescription.Text = description;
      waitDialog.StartPosition = FormStartPosition.CenterScreen;
      waitDialog.Show();
      // Pumps pending window messages so the dialog paints before the caller goes on with work
      // that blocks the UI thread.
      Application.DoEvents();
      return waitDialog;
    }

    /// <summary>
    /// Looks in the online cache first and only falls back to the file-sharing cache when no online
    /// entry matches. A match in either cache with an unusable status shows a notice and gives
    /// null, so callers treat a blocked network like a missing one.
    /// </summary>
    internal GuiCacheNetwork FindNetwork(string id)
    {
      GuiCacheNetwork network;
      // Both caches are shared collections, so each lookup holds that collection's SyncRoot, and
      // the notices are shown after the lock is released.
      lock (GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot)
      {
        network = FindNetworkInList(GUIInterface.Instance.CacheOLNetworksUnsafe, id, true);
      }

      // When an online entry is found but rejected, the method returns null right away without
      // searching the file-sharing cache.
      if (network != null)
      {
        if (network.Status == NetworkStatus.OCSyncDisabled)
        {
          ShowNetworkStatusNotice(network);
          return null;
        }
        if (network.Status == NetworkStatus.OCNetNotFound || network.Status == NetworkStatus.OCSolNotFound)
        {
          ShowNetworkStatusNotice(network);
          return null;
        }
        return network;
      }

      // Go through FS network as well
      GuiCacheNetwork fsNetwork;
      lock (GUIInterface.Instance.CacheFSNetworksUnsafe.SyncRoot)
      {
        fsNetwork = FindNetworkInList(GUIInterface.Instance.CacheFSNetworksUnsafe, id, true);
      }

      // File-sharing entries are only rejected for disabled sync; the not-found statuses checked
      // for online entries are not tested here.
      if (fsNetwork != null)
      {
        if (fsNetwork.Status == NetworkStatus.OCSyncDisabled)
        {
          ShowNetworkStatusNotice(fsNetwork);
          return null;
        }
        return fsNetwork;
      }

      return null;
    }

    #region MenuItems and their handlers
    private void menuLanguage_Click(object sender, System.EventArgs e)
    {
      // Takes the language code from between the first '(' and the first ')' of the menu text. For
      // "Name (xx)", '(' is at 5 and ')' at 8, so the length is 8 - 1 - 5 = 2 and the result is
      // "xx". Text with no ')' gives a negative length, and Substring throws on it.
      MenuItem mi = (MenuItem)sender;
      int iFirstBracketPos = mi.Text.IndexOf('(');
      int iLastBracketPos = mi.Text.IndexOf(')');
      int stringleng = iLastBracketPos - 1 - iFirstBracketPos;
      string newLanguage = mi.Text.Substring(iFirstBracketPos + 1, stringleng);

      // The new language is stored in settings, and the main form is then shown again so it can
      // pick up the new texts.
      lang.SetActiveLanguage(newLanguage);
      GUIInterface.Instance.SetSettingForActiveLanguage(lang.ActiveLanguage);

      owningSyncService.ShowFormMain(true);
    }


    private void munStartSync_Click(object sender, System.EventArgs e)
    {
      // Clears the peer list before switching to the files state, so peers from the previous
      // network are not left on screen.
      detailPanel.PeersList.Items.Clear();
      SetState(ProgramState.files);
    }

    private void OCAppOnline_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      // Paints the networks tab in its active look, enables adding a network, and sets the
      // add-network prompt to the online wording.
      lblNetworksTab.ForeColor = Color.White;
      SetLabelFontStyle(lblNetworksTab, FontStyle.Bold);
      GuiUtilities.DrawLabelOnPictureBox(this, lblNetworksTab, picNetworksTabActive, e.Graphics);
      miAddNetwork.Enabled = true;
      lblAddNetwork.Text = lang.TransMsg(LanguageKeys.ClickToSetUpYourOnlineCollaborationNetwork);
    }

    private void OCAppOnline_MouseLeave(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      SetLabelFontStyle(lblNetworksTab, FontStyle.Regular);
      // Redraws the tab label on the inactive image and disables adding a network.
      GuiUtilities.DrawLabelOnPictureBox(this, lblNetworksTab, picNetworksTabInactive, e.Graphics);
      miAddNetwork.Enabled = false;
    }

    private void FSApp_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      lblFilesTab.ForeColor = Color.White;
      SetLabelFontStyle(lblFilesTab, FontStyle.Bold);
      GuiUtilities.DrawLabelOnPictureBox(this, lblFilesTab, picFilesTabActive, e.Graphics);
      // Paints the files tab in its active look and sets the add-network prompt to the
      // file-sharing wording.
      miAddNetwork.Enabled = true;
      lblAddNetwork.Text = lang.TransMsg(LanguageKeys.ClickToSetUpYourP2PFileSharing);
    }

    private void SetLabelFontStyle(Label label, FontStyle fontStyle)
    {
      // Font objects cannot be changed, so a new Font is built that keeps the family and size and
      // changes only the style.
      label.Font = new Font(label.Font.FontFamily, label.Font.Size, fontStyle);
    }

    private void OCAppDescOnline_Paint( object sender, System.Windows.Forms.PaintEventArgs e)
    {
      GuiUtilities.DrawLabelOnPictureBox(this, lblUserName, picHeader, e.Graphics);
    }      

    private void munConfigure_Click(object sender, System.EventArgs e)
    {
      AddNetwork();
    }

    private void apaSettings_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      lblAddNetwork.ForeColor = Color.White;
      // Loads the pressed-state image from the resources embedded in this type's assembly, using
      // the type's namespace to find it.
      picAddNetwork.Image = new Bitmap(GetType(), "Graphics.bmp.SettingsClicked.bmp");
    }  

    void munBrowseOnline_Click(object sender, System.EventArgs e)
    {
      picHeader.Refresh();
    }

    void munBrowseFS_Click(object sender, System.EventArgs e)
    {
      picAddNetwork.Refresh();
    }

    private void apaConsole_Click(object sender, System.EventArgs e)
    {
      // Clears both detail selections before resetting, so no folder or peer stays selected
      // afterwards.
      detailPanel.FoldersList.SelectedItems.Clear();
      detailPanel.PeersList.SelectedItems.Clear();
      OnReset();
    }

    private void apaBrowse_Click(object sender, System.EventArgs e)
    {
      // Repaints the files tab picture that matches the current state.
      if (currentProgram == ProgramState.networks)
        picFilesTabInactive.Refresh();
      else
        picFilesTabActive.Refresh();
    }
    #endregion

    private void munMailDiagnostic_Click(object sender, System.EventArgs e)
    {
        GUIInterface.Instance.RequestDiagnosticsDialog();
    }

    private void OnLnkClick( object sender, System.EventArgs e )
    {
      // Clicking the link inside a row selects the row that owns it.
      if ( ( ( SNLinkLabelDetails )sender ).ParentItem != null )
        ( ( SNLinkLabelDetails ) sender ).ParentItem.Selected = true;
    }

    private void OnLnkLinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      // A link only opens its network when its list is visible and belongs to the current state,
      // which keeps a click in a hidden list from opening anything.
      GlacialList gl = ((SNLinkLabelDetails)sender).ParentItem.Parent;

      if (lvNetworks.Visible)
      {
        if (currentProgram == ProgramState.networks && gl == lvNetworks)
          OpenNetwork(gl);
      }

      if (lvFiles.Visible && currentProgram == ProgramState.files && gl == lvFiles)
        OpenNetwork(gl);    
    }

    void GlacialList_ItemChanged(object sender, ChangedEventArgs e)
    {
      if( e.Item != null && e.Item.Selected ) 
      {
        // Sub-item 2's control is turned white on the newly selected row, and the row that had
        // focus before goes back to blue (50, 101, 204). That recolouring has to happen before
        // FocusedItem is reassigned, or the old row could no longer be reached.
        e.Item.SubItems[2].Control.ForeColor = Color.White;

        if( e.Item.Parent.FocusedItem != null ) 
          e.Item.Parent.FocusedItem.SubItems[2].Control.ForeColor = Color.FromArgb( 50 , 101 , 204 ); 

        e.Item.Parent.FocusedItem = e.Item;
      }
    }

    void OnGlClkDwnEnterKey( object sender , System.Windows.Forms.KeyEventArgs ea )
    {
      // The flag lets this run once: it is switched off here, so later key presses do nothing
      // until something sets it again.
      if( !enterKeyEnabled ) return;

      enterKeyEnabled = false;
      
      // Enter opens a row only while the detail panel is hidden and exactly one row is selected;
      // the key is marked handled in every case.
      if( detailPanel.Visible == false && ( sender as GlacialList ).Items.Count > 0 && ( sender as GlacialList ).SelectedItems.Count == 1 )
      {
        switch ( ea.KeyCode )
        {
          case Keys.Enter:
            OpenNetwork( sender as GlacialList );
            break;
        }
      }

      ea.Handled = true;
    }

    void GlacialList_SelectedIndexChanged( object sender , EventArgs e )
    {
      // Any change of selection opens the network at once, so moving through rows with the
      // keyboard opens each row in turn.
      OpenNetwork( sender as GlacialList );
    }

    void GlacialList_GotFocus( object sender , EventArgs e )
    {
      SelectFirstItem( sender as GlacialList );
    }

    private void GlacialList_Click(object sender, System.Windows.Forms.MouseEventArgs e)
    {
      GLItem itemUnderMouse = null;

      // Only right clicks build a menu; other buttons return before any selection changes.
      if (e.Button != MouseButtons.Right)
        return;

      // Finds rows by the vertical span of their first cell as last drawn. Each row whose span
      // holds the click is selected, and the last such row is the one the menu is built for.
      foreach (GLItem glItem in ((GlacialList)sender).Items)
      {
        if (e.Y >= glItem.SubItems[0].LastCellRect.Y && 
             e.Y <= glItem.SubItems[0].LastCellRect.Bottom)
        {
          itemUnderMouse = glItem;
          glItem.Selected = true;
        }
      }
      cmNetworkList.MenuItems.Clear();

      bool bShowCreate = true;

      // Add the network specific requests
      if (itemUnderMouse != null)
      {
        string networkID = itemUnderMouse.Tag.ToString();
        GuiCacheNetwork network;

        // The cache searched depends on the current state, while the lock is taken on the online
        // cache's SyncRoot in both cases.
        lock (GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot)
        {
          GUIInterface.Instance.WriteTrace("Trying to find the right network", false);
          
          if (currentProgram == ProgramState.networks)
            network = FindNetworkInList(GUIInterface.Instance.CacheFSNetworksUnsafe, networkID, true);
          else
            network = FindNetworkInList(GUIInterface.Instance.CacheOLNetworksUnsafe, networkID, true);
        }

        if (network != null)
        {
          // Ready to change the current context menu 
          MenuItem[] items = BuildNetworkMenuItems(network);
          // A matching network replaces the generic menu, so the create item is shown only when no
          // network was found for the click.
          bShowCreate = false;

          cmNetworkList.MenuItems.AddRange(items);
        }
      }

      // Add special case that shows things can be 
      // created - cause no network active
      if (bShowCreate)
      {
        MenuItem addNetwork = new MenuItem();
        string text = string.Empty;
        if (currentProgram == ProgramState.networks)
          text = lang.TransMsg(LanguageKeys.ClickToSetUpYourOnlineCollaborationNetwork);
        else
          text = lang.TransMsg(LanguageKeys.ClickToSetUpYourP2PFileSharing);

        addNetwork.Text = text;

        // A new handler is attached each time, but it sits on a newly created item, since the menu
        // was cleared above.
        addNetwork.Click += new EventHandler(addNetwork_Click);
        cmNetworkList.MenuItems.AddRange(new MenuItem[] { addNetwork });
      }  

      // Show it
      cmNetworkList.Show((GlacialList)sender, new Point(e.X, e.Y));
    }



    /// <summary>
    /// Builds the right-click items for one network and stores its ID in contextMenuNetworkId,
    /// which the read, unread, permission and manage handlers use later. Self-hosted networks with
    /// sync enabled get seven items: open, archive, read, unread, manage, separator and
    /// permissions. Every other case gets three items.
    /// </summary>
    private MenuItem[] BuildNetworkMenuItems(GuiCacheNetwork network)
    {
      // Open Network Folder - default
      MenuItem openFolder = new MenuItem();
      openFolder.Text = lang.TransMsg(LanguageKeys.Openfolder);
      openFolder.Click += new EventHandler(openFolder_Click);

      // Separator
      MenuItem separator = new MenuItem();
      // WinForms draws a MenuItem whose text is "-" as a separator line.
      separator.Text = "-";

      // Permissions
      MenuItem menuPermissions = new MenuItem();
      menuPermissions.Click += new EventHandler(menuPermissions_Click);

      // Open Web Archive
      MenuItem webarchive = new MenuItem();
      webarchive.Click += new EventHandler(webarchive_Click);

      // Mark as read
      MenuItem markread = new MenuItem();
      markread.Text = lang.TransMsg(LanguageKeys.MarkAsRead);
      markread.Click += new EventHandler(MarkRead_Click);

      // Mark as unread
      MenuItem markunread = new MenuItem();
      markunread.Text = lang.TransMsg(LanguageKeys.MarkAsUnread);
      // The returned flag is ignored, just as it is in MarkRead_Click.
      markunread.Click += new EventHandler(( object sender, EventArgs e ) => {
        GUIInterface gui = GUIInterface.Instance;
        bool bResult = gui.MarkUnread(contextMenuNetworkId);                
      } );

      // Generic send content for fs and online
      MenuItem sendContent = new MenuItem();
      sendContent.Click += new EventHandler( ( object sender, EventArgs e ) => {
        mlMenuItemListMembers_Click(sender, e);
      } );

      // Only manager, business and file-sharing licences show the manage item. Admin wording also
      // needs admin rights on the licence and the Admin role on this network.
      if (GUIInterface.Instance.License.IsManager || 
          GUIInterface.Instance.License.IsBusiness || 
          GUIInterface.Instance.License.IsFileSharing)
      {             
        if (GUIInterface.Instance.License.AdminAllowed && network.Role == Role.Admin)
          sendContent.Text = lang.TransMsg(LanguageKeys.MenuItemManageNetwork);
        else
          sendContent.Text = lang.TransMsg(LanguageKeys.MenuItemManageProject);
      }
      else
      {
        sendContent.Enabled = false;
        sendContent.Visible = false;
      }

      contextMenuNetworkId = network.ID;

      // Check if its marked as unread
      if (network.Unread)
      {
        markread.Enabled = true;
        markread.Visible = true;
        markunread.Visible = false;
      }
      else
      {
        markunread.Enabled = true;
        markunread.Visible = true;
        markread.Visible = false;
      }

      // When shell team functions are disabled, both read-state items are hidden, whatever the
      // network's read state.
      if (GUIInterface.Instance.GetDisableShellUITeamFunctions())
      {
        markread.Enabled = false;
        markread.Visible = false;
        markunread.Enabled = false;
        markunread.Visible = false;
      }

      if (network.Type == NetworkType.SelfHosting)
      {
        if (network.Status == NetworkStatus.OCSyncEnabled)
        {
          // Admin, Publisher and FileServer roles get the system-permissions wording; every other
          // role gets the personal wording.
          if (network.Role == Role.Admin || network.Role == Role.Publisher || network.Role == Role.FileServer)
            menuPermissions.Text = lang.TransMsg(LanguageKeys.Sysperms);
          else
            menuPermissions.Text = lang.TransMsg(LanguageKeys.MyPermissions);

          MenuItem openArchive = new MenuItem();
          openArchive.Text = lang.TransMsg(LanguageKeys.OpenArchive);
          openArchive.Click += new EventHandler(openArchive_Click);

          openFolder.Text = lang.TransMsg(LanguageKeys.ConfigureTeam);
          return new MenuItem[] { openFolder, openArchive, markread, markunread, sendContent, separator, menuPermissions };
        }
        else
        {
          // When sync is not enabled, only the web archive and a not-available permissions item
          // are offered.
          webarchive.Text = lang.TransMsg(LanguageKeys.Webarchive);
          menuPermissions.Text = lang.TransMsg(LanguageKeys.NA);
          return new MenuItem[] { webarchive, separator, menuPermissions };
        }
      }
      else
      {                                
        if (network.Status == NetworkStatus.OCSyncEnabled)
        {
          if (network.Role == Role.Admin || network.Role == Role.Publisher || network.Role == Role.FileServer)
            menuPermissions.Text = lang.TransMsg(LanguageKeys.SystemPermissions);
          else
            menuPermissions.Text = lang.TransMsg(LanguageKeys.MyNetworkPermissions);

          openFolder.Text = lang.TransMsg(LanguageKeys.ConfigureMyNetwork);
          return new MenuItem[] { openFolder, separator, menuPermissions };
        }
        else
        {
          webarchive.Text = lang.TransMsg(LanguageKeys.WebarchiveNetwork);
          menuPermissions.Text = lang.TransMsg(LanguageKeys.NANetwork);
          return new MenuItem[] { webarchive, separator, menuPermissions };
        }
      }
    }

    void webarchive_Click(object sender, System.EventArgs e)
    {
      // Uses the same handler as the archive item, so it opens the selected network's FSPath.
      openArchive_Click(sender, e);
    }

    void menuPermissions_Click(object sender, System.EventArgs e)
    {
      // Permissions open for contextMenuNetworkId, the network the last context menu was built
      // for.
      munUserPermissions_Click(sender, e);
    }

    void openFolder_Click(object sender, System.EventArgs e)
    {
      OpenSelectedNetwork();
    }

    void MarkRead_Click(object sender, System.EventArgs e)
    {
      GUIInterface gui = GUIInterface.Instance;
      bool bResult = gui.MarkRead(contextMenuNetworkId);               
    }

    void addNetwork_Click(object sender, System.EventArgs e)
    {
      AddNetwork();
    }

    void munMakeAdmin_Click( object sender , System.EventArgs e )
    {
      if( detailPanel.PeersList.SelectedItems.Count == 1 )
      {
        ListViewItem item = detailPanel.PeersList.SelectedItems[0];
        // The peer's Tag is split at its first ';' and everything after it is used as the peer ID.
        // For "a;b;c" the result is "b;c". A Tag with no ';' is used whole, because IndexOf
        // returns -1.
        string majorMinorRoleID = item.Tag.ToString();
        majorMinorRoleID = majorMinorRoleID.Substring(majorMinorRoleID.IndexOf(';') + 1);
        // Role changes act on detailNetworkId, the network shown in the detail panel, not on the
        // context-menu network.
        GUIInterface.Instance.RightManagement.SetPeerRole(detailNetworkId, majorMinorRoleID, Role.Admin);
      }
    }

    private void munMakeReader_Click(object sender, EventArgs e)
    {
      if (detailPanel.PeersList.SelectedItems.Count == 1)
      {
        ListViewItem item = detailPanel.PeersList.SelectedItems[0];
        string majorMinorRoleID = item.Tag.ToString();
        majorMinorRoleID = majorMinorRoleID.Substring(majorMinorRoleID.IndexOf(';') + 1);
        GUIInterface.Instance.RightManagement.SetPeerRole(detailNetworkId, majorMinorRoleID, Role.Reader);
      }
    }

    void munMakeContributor_Click( object sender , System.EventArgs e )
    {
      if( detailPanel.PeersList.SelectedItems.Count == 1 )
      {
        ListViewItem item = detailPanel.PeersList.SelectedItems[0];
        string majorMinorRoleID = item.Tag.ToString();
        majorMinorRoleID = majorMinorRoleID.Substring(majorMinorRoleID.IndexOf(';') + 1);
        GUIInterface.Instance.RightManagement.SetPeerRole(detailNetworkId, majorMinorRoleID, Role.Contributor);
      }
    }

    void OnMenuItemNoAction( object sender , System.EventArgs e )
    {
    }

    private void munUserPermissions_Click(object sender, EventArgs e)
    {
      // The permission type depends on whether the files list is visible.
      if (lvFiles.Visible)
        new Permissions(this, PermissionType.NetworkPermissions, contextMenuNetworkId, string.Empty).ShowDialog(this);
      else
        new Permissions(this, PermissionType.FSNetworkPermissions, contextMenuNetworkId, string.Empty).ShowDialog(this);
    }

    private void openArchive_Click(object sender, System.EventArgs e)
    {
      // Uses the selected network, not contextMenuNetworkId, and does nothing when it has no path.
      GuiCacheNetwork localNetwork = GetSelectedNetwork();
      if (localNetwork != null)
      {
        if (localNetwork.FSPath != string.Empty)
          owningSyncService.OpenUrl(localNetwork.FSPath);
      }
    }

    /// <summary>
    /// Delete all tool tips.
    /// </summary>
    void munRemoveAllTips(object sender, EventArgs e)
    {
      dynamicToolTip.RemoveAll();
    }
  }
}
