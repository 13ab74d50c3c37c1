/*
 * Builds, fills and switches the main window's workspace views. SetControlBar localizes the menus
 * and labels, fills the languages menu, picks the tray icon, restores the saved window geometry
 * and shows the form. SetupWorkspaceList and SetupNetworkDetail configure the list controls and
 * the detail panel. SetupMessage then adds one three-column row per cached network, and
 * networkDetail_Show_TeamNetwork hides the lists behind the detail panel for one network. Download
 * status is written into the shared network cache under its SyncRoot lock, and the window geometry
 * saved on closing is what SetControlBar restores on the next start.
 */
#region Using Directives

using System;

using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Net.Security;

using System.Resources;
using System.Windows.Forms;

using GlacialComponents.Controls;

using BELDADEX;
using SYDERAInterface;

using SYDERA.Properties;

using T1_Diag;

#endregion

namespace SYDERA
{
    /// <summary>
    /// Summary description for MainDialog.
    /// </summary>
    public sealed partial class MainDialog : System.Windows.Forms.Form
    {
        #region properties

        #region Dialog Status Properties

        /// <summary>
        /// serverId must resolve to a cached network, because the result of GetCacheNetwork is
        /// dereferenced directly. The lock on the cache's SyncRoot stops this write from
        /// interleaving with other code that holds the same lock.
        /// </summary>
        internal void SetNetworkDownloadStatus(string serverId, string status)
        {
            lock (GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot)
            {
                GUIInterface.Instance.WriteTrace("MainDialog: SetNetworkDownloadStatus()", false);

                GuiCacheNetwork network = GetCacheNetwork(GUIInterface.Instance.CacheOLNetworksUnsafe, serverId, false); //false, -> don't look im HiddenNetworkMap

                // The changed flag is raised only when the status really differs, so repeating the
                // current status asks for no refresh. SetControlBar raises the same flag to force
                // the first GUI update from the cache.
                if (network.DownloadStatus != status)
                {
                    network.DownloadStatus = status;
                    GUIInterface.Instance.CacheOLNetworksChanged = true;
                }
            }
        }

        #endregion

        #region Language Properties

        /// <summary>
        /// Makes the provided menuitem visible and checks it if it is currently selected as the user preference.
        /// </summary>
        /// <param name="language"></param>
        /// <param name="menuitem"></param>
        private void UpdateStartMenu(string language, MenuItem menuitem)
        {
            if (!menuitem.Visible)
                menuitem.Visible = true;
            // Both sides are lowered before comparing, so "english" and "English" match. Items
            // whose language differs are unchecked, so calling this for every item leaves only the
            // matching ones checked.
            menuitem.Checked = language.ToLower() == langMan.ActiveLanguage.ToLower();
        }

        #endregion

        #endregion

        #region Interface Event Handling

        /// <summary>
        /// Catches an object key press and switches between tabs in the interface.
        /// </summary>
        /// <param name="sender">
        /// A form in the interface was triggered with a key.
        /// </param>
        /// <param name="e">
        /// Handles the key that was pressed.
        /// </param>
        private void MainFormClass_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)Keys.Tab)
            {
                if (e.KeyChar == (char)Keys.Tab)
                {
                    // Tab toggles between two tabs: from the offline workspace tab it goes to the
                    // start tab, and from any other tab it goes to the offline workspace tab.
                    if (currentTab == TabActive.OfflineWorkspaceTab)
                    {
                        OLTabSelect(TabActive.StartTab);
                    }
                    else
                    {
                        OLTabSelect(TabActive.OfflineWorkspaceTab);
                    }
                }
            }
        }

        private void MainDialog_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Records whether the offline workspace tab was active when the window closed.
            if (currentTab == TabActive.OfflineWorkspaceTab)
                SYDERAInterface.GUIInterface.Instance.SaveStartTab(true);
            else
                SYDERAInterface.GUIInterface.Instance.SaveStartTab(false);

            SYDERAInterface.GUIInterface.Instance.WriteTraceSection("MainDialog_OnClosing");

            // SetControlBar reads these two values back on the next start. Without Save() the
            // changes would last only for the current session.
            Settings.Default.MainDialogLoc = Location;
            Settings.Default.MainDialogSize = ClientSize;

            Settings.Default.Save();
        }

        #endregion

        #region Updating GUI

        /// <summary>
        /// Builds one row of three subitems (icon, status text, embedded link) in the same order as
        /// the three columns added by SetupWorkspaceList. Nothing is added until SetControlBar has
        /// assigned langMan, or when network is null. The row's Tag keeps path for the list's event
        /// handlers.
        /// </summary>
        internal void SetupMessage(GlacialList viewObject, string message, string path, GuiCacheNetwork network)
        {
            if (langMan == null) return;

            if (network == null) return;

            GLItem item = new GLItem();
            GLSubItem networkType = new GLSubItem();
            GLSubItem networkName = new GLSubItem();
            GLSubItem label = new GLSubItem();

            item.Tag = path;

            networkType.BackColor = Color.Empty;
            networkType.Checked = false;
            networkType.ForceText = false;
            networkType.ForeColor = Color.Black;
            networkType.ImageAlignment = System.Windows.Forms.HorizontalAlignment.Left;

            networkType.Text = string.Empty;

            // Worked cases: a team network with team functions enabled gets index 16 if unread and
            // 15 if read. With team functions disabled it always gets 15, and any other network
            // type gets 17. The indexes point into imageList, which SetupWorkspaceList assigns to
            // the list.
            if (network.Type == NetworkType.True) // if team network add icon
            {
                if (!GUIInterface.Instance.GetDisableShellUITeamFunctions())
                {
                    if (network.Unread)
                        networkType.ImageIndex = 16;
                    else
                        networkType.ImageIndex = 15;
                }
                else
                    networkType.ImageIndex = 15;
            }
            else // if private network add icon
            {
                networkType.ImageIndex = 17;
            }

            item.BackColor = Color.White;
            item.ForeColor = Color.Black;
            item.RowBorderColor = Color.Black;
            item.RowBorderSize = 0;

            networkName.BackColor = Color.Empty;
            networkName.Checked = false;

            if (network != null)
            {
                // Networks that are not Running have their name drawn in gray.
                if (network.Status != NetworkStatus.Running)
                    networkName.ForeColor = Color.Gray;
            }

            networkName.ForceText = false;
            networkName.ImageAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            networkName.ImageIndex = -1;

            networkName.Text = message;

            // Added a LinkLabel to the Grid
            SNLinkLabelDetails aSyncLinkLabel = new SNLinkLabelDetails();

            // A new link label is created for every row and embedded as the control of the third
            // subitem. It starts with the Details text, which the status switch can replace.
            if (network != null)
            {
                aSyncLinkLabel.Text = langMan.TransMsg(LanguageKeys.Details);
                aSyncLinkLabel.Size = new System.Drawing.Size(16, 15);
                // Each row's label subscribes both handlers, so a click on the link can raise both
                // LinkClicked and Click.
                aSyncLinkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(networkDetailLink_LinkClicked);
                aSyncLinkLabel.Click += new EventHandler(networkDetail_Click);
                aSyncLinkLabel.LinkColor = Color.FromArgb(50, 101, 204);
                aSyncLinkLabel.VisitedLinkColor = Color.FromArgb(50, 101, 204);
                aSyncLinkLabel.BackColor = Color.Transparent;
                label.Control = aSyncLinkLabel;

                switch (network.Status)
                {
                    // Initializing and Shutdown turn the link into See Log, and Stopped turns it
                    // into Resume Synchronization. Running keeps Details.
                    case NetworkStatus.Initializing:
                        {
                            aSyncLinkLabel.Text = langMan.TransMsg(LanguageKeys.See_Log);
                            networkName.Text += GUIInterface.Instance.Language.TransMsg(LanguageKeys.Initializing_EXP);
                        }
                        break;
                    case NetworkStatus.Shutdown:
                        {
                            aSyncLinkLabel.Text = langMan.TransMsg(LanguageKeys.See_Log);
                            networkName.Text = networkName.Text + " (" + GUIInterface.Instance.Language.TransMsg(LanguageKeys.Failed_To_Load) + ")";
                            // For example "Name - Server (failed)" becomes "Name" and "Server
                            // (failed)" on two lines.
                            networkName.Text = networkName.Text.Replace(" - ", "\r\n");
                        }
                        break;
                    case NetworkStatus.Stopped:
                        {
                            aSyncLinkLabel.Text = langMan.TransMsg(LanguageKeys.Resume_Synchronization);
                            networkName.Text = networkName.Text + " (" + GUIInterface.Instance.Language.TransMsg(LanguageKeys.Synchronization_Paused) + ")";
                        }
                        break;
                    case NetworkStatus.Running:
                        {
                            break;
                        }
                }

                // The name column finally shows the text from CreateOLStatusDescription, which
                // replaces the text built by the switch above.
                networkName.Text = CreateOLStatusDescription(network);
            }
            else
            {
                label.Text = string.Empty;
            }

            label.BackColor = Color.Empty;
            label.Checked = false;
            label.ForceText = false;
            label.ForeColor = Color.Black;
            label.ImageAlignment = System.Windows.Forms.HorizontalAlignment.Left;
            label.ImageIndex = -1;
            label.Text = string.Empty;
            item.SubItems.AddRange(new GlacialComponents.Controls.GLSubItem[] { networkType, networkName, label });

            if (network != null)
            {
                // Items.Add returns the new row's index, which is used to give the label a
                // reference back to the row that holds it.
                int addedItem = viewObject.Items.Add(item);
                aSyncLinkLabel.ParentItem = viewObject.Items[addedItem];
            }
        }

        private void SetControlBar()
        {
            // MinimumSize is taken from the size at this point, before the saved ClientSize is
            // applied further down. The user therefore cannot shrink the window below that
            // starting size, even if a smaller size was saved.
            MiscIO.FormatForWinXP(this, false);

            this.MinimumSize = Size;

            // The original X of syncNow is kept so networkDetail_Show_TeamNetwork can always place
            // it at that X plus 6, instead of moving it a little further on each call.
            syncnowPictureLocation = syncNow.Location.X;

            lastStatusMessage = string.Empty;

            // SetupMessage adds no rows until langMan has been assigned here.
            langMan = GUIInterface.Instance.Language;

            if (langMan.AvailableLanguages != null)
            {
                // The SortedList is keyed by English name, so the menu lists languages
                // alphabetically by English name. A duplicate English name makes Add throw, and a
                // value that is not a LanguageDescription fails the cast. In both cases the entry
                // is logged and skipped.
                System.Collections.SortedList sorted = new System.Collections.SortedList();

                foreach (System.Collections.DictionaryEntry entry in langMan.AvailableLanguages)
                {
                    try
                    {
                        LanguageDescription ld = (LanguageDescription)entry.Value;

                        string key = ld.EnglishName;
                        string value = ld.NativeName;

                        sorted.Add(key, value);
                    }
                    catch (Exception e)
                    {
                        SYDERAInterface.GUIInterface.Instance.WriteLog("Exception @ 'UpdateLanguageMenu()'" + e.ToString(), true);
                    }
                }

                for (int idx = 0; idx < sorted.Count; idx++)
                {
                    string ln = sorted.GetKey(idx).ToString();
                    string lc = "languageMenu_" + ln;

                    //create menu options for each language
                    System.Windows.Forms.MenuItem languageMenu = new System.Windows.Forms.MenuItem(lc);

                    // Menu text shows the native name followed by the English name in parentheses,
                    // for example "Deutsch (German)". The item is checked when the English name
                    // equals ActiveLanguage exactly, with case counting here.
                    languageMenu.Text = sorted.GetByIndex(idx).ToString() + " (" + ln + ")";

                    languagesMenu.MenuItems.Add(languageMenu);

                    languageMenu.Click += new System.EventHandler(this.languageMenu_OnClick);

                    //if the current language equals the language loaded, then show this as an active option
                    if (ln == SYDERAInterface.GUIInterface.Instance.Language.ActiveLanguage)
                    {
                        languageMenu.Checked = true;
                    }
                }
            }

            // The e-mail is fitted to Width / 17 with integer division, so a width of 500 gives
            // 29.
            this.Text = GUIInterface.Instance.GetProductName() + " - " + BELDADEX.GuiUtilities.FitStringToSize(SYDERAInterface.GUIInterface.Instance.GetUserEmail(), Width / 17);

            aboutMenuItem.Text = langMan.TransMsg(LanguageKeys.About_opt) + " " + GUIInterface.Instance.GetProductName();
            upgradeMenuItem.Text = langMan.TransMsg(LanguageKeys.Upgrade_Plus);

            // " ".PadRight(6) yields six spaces, which separate the fixed text from the translated
            // suffix.
            upgradeUnlockKeyMenu.Text = "Upgrade Using a License Key..." + " ".PadRight(6) + langMan.TransMsg(LanguageKeys.Unlock_Options_Plus);

            if (statusBar.Panels != null && statusBar.Panels.Count > 1)
            {
                statusBar.Panels[0].ToolTipText = langMan.TransMsg(LanguageKeys.Connection_Status);
                statusBar.Panels[1].ToolTipText = langMan.TransMsg(LanguageKeys.Mobile_forEgov);
                statusBar.Panels[2].ToolTipText = langMan.TransMsg(LanguageKeys.Mobile_Access_Status);
            }

            newWorkspaceMenuItem.Text = langMan.TransMsg(LanguageKeys.New_Workspace);
            backupMenu.Text = langMan.TransMsg(LanguageKeys.Backup);
            restoreToTeamSiteMenu.Text = langMan.TransMsg(LanguageKeys.Restore_To_SiteSpace);
            askATeamSpaceMenu.Text = langMan.TransMsg(LanguageKeys.Ask_TeamSpace_To_Sync);
            teamsMenuItem.Text = langMan.TransMsg(LanguageKeys.Members);
            standAloneTransferMenu.Text = langMan.TransMsg(LanguageKeys.Stand_Alone_Transfer);
            reportIssueMenu.Text = langMan.TransMsg(LanguageKeys.Report_Issue);
            closeMenuItem.Text = langMan.TransMsg(LanguageKeys.alwaysOn);
            signonMenu.Text = langMan.TransMsg(LanguageKeys.Sign_On);
            manageAccountMenu.Text = langMan.TransMsg(LanguageKeys.GoTo_My_Account);
            restoreMenuItem.Text = langMan.TransMsg(LanguageKeys.Restore_Workspace);
            syncNowMenuItem.Text = langMan.TransMsg(LanguageKeys.Sync_Now);

            settingsMenuItem.Text = langMan.TransMsg(LanguageKeys.Settings);
            languagesMenu.Text = langMan.TransMsg(LanguageKeys.Languages);

            reconnectMenu.Text = langMan.TransMsg(LanguageKeys.Reconnect_Now);
            accountDetailMenuItem.Text = langMan.TransMsg(LanguageKeys.Account_Details);
            sendOnAddMenu.Text = langMan.TransMsg(LanguageKeys.Send_On_Save_as);
            logOutMenu.Text = langMan.TransMsg(LanguageKeys.Disconnect_From_Sync_Lap);
            exitMenu.Text = langMan.TransMsg(LanguageKeys.Exit_Client);

            helpMenu.Text = langMan.TransMsg(LanguageKeys.Help);
            handbookMenuItem.Text = langMan.TransMsg(LanguageKeys.Handbook);
            visitWebsiteMenuItem.Text = langMan.TransMsg(LanguageKeys.Visit_Website);
            contactSupportMenuItem.Text = langMan.TransMsg(LanguageKeys.Contact_Customer_Support);
            downloadInstallerclientMenuItem.Text = langMan.TransMsg(LanguageKeys.Download_Installed_Client);
            helpContentsMenuItem.Text = langMan.TransMsg(LanguageKeys.Handbook);

            buttonSyncNow.Text = langMan.TransMsg(LanguageKeys.Synchronize_Now);

            workspaceLabel.Text = langMan.TransMsg(LanguageKeys.Account_Details);


            // The upgrade menu is shown only for a free license and is hidden otherwise.
            if (GUIInterface.Instance.License.IsFree)
            {
                upgradeMenu.Text = "Compact Client Installer Help";
                upgradeMenu.Visible = true;
            }
            else
            {
                upgradeMenu.Visible = false;
            }


            SetUpgradeButton();

            // An empty license key, or a license that cannot be upgraded, gets the Unlock Features
            // text. Any other license gets Unlock Options.
            if (GUIInterface.Instance.License.LicenseKey == string.Empty || !GUIInterface.Instance.License.IsUpgradePossible)
                buttonUpgrade.Text = langMan.TransMsg(LanguageKeys.Unlock_Features);
            else
                buttonUpgrade.Text = langMan.TransMsg(LanguageKeys.Unlock_Options);

            networkDetail.Visible = false;

            SetControlBarPanelText();

            backgroundImage.Image = new System.Drawing.Bitmap(this.GetType(), "SYDERA-SyncSystray2.png");

            bIsSettingsLoading = true;

            // enforce initial gui update from external cache
            GUIInterface.Instance.CacheOLNetworksChanged = true;
            GUIInterface.Instance.CacheFSNetworksChanged = true;

            // When the install check fails or the hide setting is on, the sharing controls are
            // hidden and disabled, and send-on-add is disabled.
            if ((!GUIInterface.Instance.IsOutlookInstalled()) || GUIInterface.Instance.GetSettingForHideOutlook())
            {
                sharedWith.Visible = false;

                sharedBy.Enabled = false;
                sentToEmail.Enabled = false;

                sentToEmail.Visible = false;
                sharedBy.Visible = false;

                sendOnAddMenu.Enabled = false;
            }

            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SyncService));
            // The tray icon is loaded from an embedded resource. The connected state gets one
            // icon, and otherwise the icon depends on whether synchronization is paused. The icon
            // is made visible in every case.
            if (GUIInterface.Instance.GetConnectionStatus() == "connected")
            {
                syncService.notifyIcon.Icon = new System.Drawing.Icon(this.GetType(), "Client4.ico");
                syncService.notifyIcon.Visible = true;
            }
            else
            {
                if (GUIInterface.Instance.SynchronizationPaused)
                {
                    syncService.notifyIcon.Icon = new System.Drawing.Icon(this.GetType(), "Clients_Offline_v4.ico");
                }
                else
                {
                    syncService.notifyIcon.Icon = new System.Drawing.Icon(this.GetType(), "Clients_Online_v4.ico");
                }

                syncService.notifyIcon.Visible = true;
            }

            resources.ReleaseAllResources();

            this.ClientSize = Settings.Default.MainDialogSize;

            System.Drawing.Point pos = Settings.Default.MainDialogLoc;

            // A saved X of 0 or less, such as the default (0,0) or a window dragged partly off the
            // left edge, falls back to default placement. That choice must be made before Show()
            // below for StartPosition to have any effect.
            if (pos.X > 0)
            {
                this.Location = Settings.Default.MainDialogLoc;
            }
            else
            {
                this.StartPosition = FormStartPosition.WindowsDefaultLocation;
            }

            Show();

            GUIInterface.Instance.WriteTrace("MainDialog.InitializeComponent() complete", false);
        }

        #region Network Detail View

        /// <summary>
        /// Records the shown network in currentNetworkID and rebuilds both detail lists from empty.
        /// Each list gets a single invite entry with an empty Tag. The workspace lists are hidden
        /// and the detail panel is laid over them.
        /// </summary>
        private void networkDetail_Show_TeamNetwork(GuiCacheNetwork network, GlacialList viewObject)
        {
            currentNetworkID = network.ID;

            //Reset its contents
            networkDetail.NwU.Items.Clear();
            networkDetail.NwN.Items.Clear();

            //Link account / invite members
            ListViewItem itemLogin = networkDetail.NwU.Items.Add(langMan.TransMsg(LanguageKeys.Invite_Members));
            itemLogin.Tag = string.Empty;

            //access account / invite members on right hand side
            itemLogin = networkDetail.NwN.Items.Add(langMan.TransMsg(LanguageKeys.Invite_Members));
            itemLogin.Tag = string.Empty;

            frontComingBoxArrow.Visible = false;
            sharedWithPicture.Visible = false;
            sentToEmail.Visible = false;
            sharedBy.Visible = false;

            //Hide the other gl-lists
            olList.Visible = false;
            fsList.Visible = false;

            Show();

            string networkName = network.Name;

            //determine what type of network this is, then add the network name to the tooltip
            string networkType = string.Empty;
            // This compares the enum's name, so it matches the same NetworkType.True that
            // SetupMessage tests.
            if (network.Type.ToString() == "True")
            {
                networkType = langMan.TransMsg(LanguageKeys.Member_Space_opt);
            }
            else
            {
                networkType = langMan.TransMsg(LanguageKeys.personal_workspace_opt);
            }
            // The tooltip is set before the name is shortened, so it keeps the full name.
            toolTip.SetToolTip(syncNow, networkType + " " + networkName);

            // Names longer than 18 characters become their first 14 characters plus " ...". A
            // 20-character name therefore shows as 18 characters, and names of 15 to 18 characters
            // stay whole.
            if (networkName.Length > 18)
            {
                networkName = networkName.Substring(0, 14) + " ...";
            }

            //Update the detail interface with useful information (brief network name at the top)
            syncNow.Text = networkName;

            syncNow.Location = new System.Drawing.Point(syncnowPictureLocation + 6, syncNow.Location.Y);
            teamBackPicture.Refresh();

            buttonSyncNow.Visible = true;

            nameWorkspace.Visible = false;

            // The panel starts 51 pixels down and fills the rest of the client area above the
            // status bar. For example, a client height of 500 with a 22-pixel status bar gives a
            // height of 427.
            networkDetail.Location = new System.Drawing.Point(0, 51);
            networkDetail.Size = new System.Drawing.Size(this.ClientSize.Width, this.ClientSize.Height - statusBar.Height - 51);

            SetControlBarPanelText();

            // The offline list gets the offline display. Any other list gets the online display,
            // with a link to the network's local path.
            if (viewObject == fsList)
            {
                networkDetail.ShowOfflineDisplay();
                networkDetail.label1.Text = langMan.TransMsg(LanguageKeys.Manage_My_Account);
            }
            else
            {
                networkDetail.ShowOnlineDisplay();
                networkDetail.label1.Text = langMan.TransMsg(LanguageKeys.Account_Detail);

                //temporary file string
                string tmpfile = MiscIO.PathToFit(((this.Width / 8) + 1), network.FSPath);

                //have hover window show location of the file
                networkDetail.LinkLabel1.Links.Clear();
                networkDetail.LinkLabel1.Links.Add(0, tmpfile.Length, network.FSPath);

                networkDetail.LinkLabel1.Text = tmpfile;
                networkDetail.toolTip.SetToolTip(
                    networkDetail.LinkLabel1, network.FSPath); // for truncated pathes, it changes nothing, for others it shows full too if tooltip is enabled
            }

            //show the workspace
            networkDetail.BackColor = Color.FromArgb(231, 242, 200);
            networkDetail.Visible = true;
            networkDetail.BringToFront();

            Invalidate();

            bIsSettingsLoading = true;
        }

        #endregion

        /// <summary>
        /// Applies the same configuration to whichever list is passed, and attaches the fsList_*
        /// handlers to it. Calling it twice on the same list would add the three columns and every
        /// handler a second time.
        /// </summary>
        private void SetupWorkspaceList(GlacialList list)
        {
            list.ImageList = imageList;
            list.HeaderVisible = false;
            list.ItemHeight = 24;
            list.GridLineStyle = GlacialComponents.Controls.GLGridLineStyles.gridNone;
            list.AllowColumnResize = false;
            list.AllowDrop = false;
            list.AllowMultiselect = false;
            list.SelectionColor = Color.FromArgb(62, 153, 210);
            list.ShowBorder = false;

            list.Font = new System.Drawing.Font("Segoe UI", (float)9.75);
            list.SortType = SortTypes.MergeSort;

            GLColumn fsCol1 = new GLColumn();
            GLColumn fsCol2 = new GLColumn();
            GLColumn fsCol3 = new GLColumn();

            fsCol1.ActivatedEmbeddedType = GLActivatedEmbeddedTypes.None;
            fsCol1.CheckBoxes = false;
            fsCol1.ImageIndex = -1;
            fsCol1.Name = "Network type";
            fsCol1.NumericSort = false;
            fsCol1.Text = "";
            fsCol1.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            // The three widths add up to 328 pixels. The middle column holds the name and status
            // text.
            fsCol1.Width = 6;

            fsCol2.ActivatedEmbeddedType = GLActivatedEmbeddedTypes.None;
            fsCol2.CheckBoxes = false;
            fsCol2.ImageIndex = -1;
            fsCol2.Name = "Network name";
            fsCol2.NumericSort = false;
            fsCol2.LastSortState = GlacialComponents.Controls.SortDirections.SortAscending;
            fsCol2.Text = "";
            fsCol2.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            fsCol2.Width = 254;

            fsCol3.ActivatedEmbeddedType = GLActivatedEmbeddedTypes.None;
            fsCol3.CheckBoxes = false;
            fsCol3.ImageIndex = -1;
            fsCol3.Name = "stuff";
            fsCol3.NumericSort = false;
            fsCol3.Text = "";
            fsCol3.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
            fsCol3.Width = 68;

            list.Columns.AddRange(new GLColumn[] { fsCol1, fsCol2, fsCol3 });
            list.ItemChangedEvent += new GlacialComponents.Controls.ChangedEventHandler(fsList_ItemChangedEvent);
            // KeyDown sets holdingDown for every key, and the Delete key also deletes the selected
            // network. The key-up side is handled by fsList_KeyUp.
            list.KeyDown += (sender, e) =>
            {
                holdingDown = true;
                if (e.KeyCode == Keys.Delete)
                    DeleteSelectedNetwork();
            };
            list.KeyUp += new KeyEventHandler(fsList_KeyUp);
            list.DoubleClick += new EventHandler(fsList_DoubleClick);
            list.MouseDown += new MouseEventHandler(fsList_MouseDown);
            list.Resize += new EventHandler(fsList_Resize);
            list.MouseMove += new System.Windows.Forms.MouseEventHandler(fsList_MouseMove);
            list.MouseLeave += new System.EventHandler(fsList_MouseLeave);
            list.Parent = this;
            list.Location = new System.Drawing.Point(9, 115);
            list.Size = new System.Drawing.Size(474, 348);
            list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.Controls.Add(list);
            list.BringToFront();

            // downloadToolTip is replaced on every call, so the tooltip from the latest call is
            // the one kept. Each tooltip is created with components, which holds it alongside the
            // form's other components.
            downloadToolTip = new ToolTip(components);
        }

        private void SetupNetworkDetail()
        {
            // The panel starts hidden. Its location and size here are only initial values, because
            // networkDetail_Show_TeamNetwork moves it to y 51 and resizes it to the client area
            // every time it is shown.
            networkDetail.Parent = this;
            networkDetail.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            networkDetail.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            networkDetail.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            networkDetail.ForeColor = System.Drawing.Color.Black;
            networkDetail.Location = new System.Drawing.Point(0, 0);
            networkDetail.Name = "networkDetail";
            networkDetail.Size = new System.Drawing.Size(452, 496);
            networkDetail.TabIndex = 6;
            networkDetail.Visible = false;
            this.Controls.Add(networkDetail);
        }

        #endregion
    }
}
