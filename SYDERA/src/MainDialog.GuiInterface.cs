/*
 * Handles the main window's actions for the network shown in the detail panel: resetting the view,
 * switching between the files and networks lists, opening WizardDialog for proxy changes and
 * folder additions, removing folders and peers, building the peer role menu, and downloading and
 * launching an update. Most actions read detailNetworkId, check NetworkExists and a
 * RightManagement permission, then require LockNetworks to return true before changing anything.
 * Around each modal dialog or long operation the GUIInterface singleton is paused with StopSyncing
 * and SnMutexGuiSleepON = true, and resumed afterwards in mirrored order. User-facing text comes
 * from lang.TransMsg.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using GlacialComponents.Controls;
using SYDERAInterface;
using BELDADEX;
using Microsoft.Win32;

namespace SYDERA
{
    /// <summary>
    /// Main program window
    /// </summary>
    public sealed partial class MainDialog : System.Windows.Forms.Form
    {
        #region GUI Interface methods

        #region UI Events
        /// <summary>
        /// Replaces the contents of whichever list is visible with a single row whose second column
        /// holds the translated peer-information text. The parameter is not read.
        /// </summary>
        internal void SelectEmpty(bool e)
        {
            // Acts only when the list is visible and already has rows. An empty or hidden list is
            // left alone, so no placeholder row is ever added to it.
            if (lvFiles.Visible)
                if (lvFiles.Items.Count > 0)
                {
                    lvFiles.Items.Clear();
                    GLItem item = lvFiles.Items.Add(string.Empty);
                    item.SubItems[1].Text = lang.TransMsg(LanguageKeys.ContextMenu_UserManagement_GettingPeerInformation);
                    // Refresh followed by Application.DoEvents paints the placeholder row now,
                    // rather than after the current handler returns.
                    Refresh();
                    Application.DoEvents();
                }
            if (lvNetworks.Visible && lvNetworks.Items.Count > 0)
            {
                lvNetworks.Items.Clear();
                GLItem item = lvNetworks.Items.Add(string.Empty);
                item.SubItems[1].Text = lang.TransMsg(LanguageKeys.ContextMenu_UserManagement_GettingPeerInformation);
                Refresh();
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Returns the window to its plain list view. It closes the detail panel, forgets the
        /// selected network and rebuilds the GUI caches.
        /// </summary>
        internal void OnReset()
        {
            // Calling SetState with the state already current reapplies that tab's list and
            // tab-image visibility. It also clears the dynamic tooltips.
            SetState(currentProgram);
            isShowingDetails = false;

            // The label joins the user name and the connection status around a fixed separator
            // string returned by LHelp.nl15.
            lblUserName.Text = SYDERAInterface.GUIInterface.Instance.GetUserName() + LHelp.nl15("²GeHÔcTIÛcÛ") + SYDERAInterface.GUIInterface.Instance.GetConnectionStatus();
            // A nonzero userNameLabelX moves the label to that X while keeping its current Y. When
            // the field is 0, the position is left unchanged.
            if (userNameLabelX != 0) lblUserName.Location = new System.Drawing.Point(userNameLabelX, lblUserName.Location.Y);
            toolTipUserName.SetToolTip(lblUserName, string.Empty);
            btnCloseDetails.Visible = false;
            lblLicense.Visible = true;
            detailPanel.Visible = false;
            // Clearing detailNetworkId makes the detail actions below (DoProxyConfig, DoAdd,
            // DoRemovePeer, OnContextMenuClick) return at their first check.
            detailNetworkId = string.Empty;
            // Passing true to RefreshGuiCaches runs a full rebuild before the final Invalidate
            // repaints the form.
            RefreshGuiCaches(true);
            Invalidate();
        }

        internal void DoPassportConfig()
        {

        }

        /// <summary>
        /// Opens WizardDialog in ChangeProxyConfig mode for the detailed network. Personal and free
        /// licenses, an empty detailNetworkId, a network that no longer exists and a failed
        /// LockNetworks all return without showing anything.
        /// </summary>
        internal void DoProxyConfig()
        {
            if (SYDERAInterface.GUIInterface.Instance.License.IsPersonal || SYDERAInterface.GUIInterface.Instance.License.IsFree) return;
            if (detailNetworkId == string.Empty) return;
            if (!NetworkExists(detailNetworkId))
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("©c¨RSÛMx£[yçÏQxÍstJHy¨çñVÌcyªxpIV£IBpSÔJçÌçc^C") + detailNetworkId, false);
                return;
            }
            if (!LockNetworks()) return;
            try
            {
                GuiCacheNetwork network = FindNetwork(detailNetworkId, false);
                WizardDialog ceeDialog;
                // Without invite rights, the translated denial is shown with the network name and
                // a second token substituted. The method then returns before syncing is stopped.
                if (!SYDERAInterface.GUIInterface.Instance.RightManagement.InviteAllowed(detailNetworkId))
                {
                    string message = lang.TransMsg(LanguageKeys.ProxySettings_AccessDeny_Message).Replace(LHelp.nl15("ë{JÈÔÈÈÉæçÌÉIçOëë"), network.Name);
                    message = message.Replace(LHelp.nl15("²RMÈcæTxÐëëËÍÔcÍÉËIxIÇåç"), LHelp.nl15("ãããæãçÛIÍÛÈÛ"));
                    MessageBox.Show(message);
                    return;
                }
                Cursor = Cursors.WaitCursor;
                // Syncing is stopped and the GUI-sleep flag raised before the modal dialog opens.
                // The block after the catch reverses both steps.
                SYDERAInterface.GUIInterface.Instance.StopSyncing();
                SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = true;
                // Show the proxy server dialog modal to main window. No problem to move the main window while showing.
                Cursor = Cursors.Default;
                ceeDialog = new WizardDialog(this);
                ceeDialog.dropboxOperationType = WizardDialog.OperationType.ChangeProxyConfig;
                ceeDialog.wizdata_.InviterNetwork = network;
                // ShowDialog blocks until the wizard closes, so syncing stays paused for the whole
                // dialog.
                ceeDialog.ShowDialog(this);
            }
            catch (Exception er)
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("ÛcÛO[ÛķIæ]^ÔVÐIçxYAxÐåìÔÜø¥[D9`\\3ÐçÙ") + er.ToString(), true);

            }
            {
                // We have finished the proxy configuration, and again we will let our application to run.
                SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = false;
                // Both network cache changed flags are set so the online and file-system lists are
                // rebuilt after the proxy settings may have changed.
                SYDERAInterface.GUIInterface.Instance.StartSyncing();
                SYDERAInterface.GUIInterface.Instance.CacheOLNetworksChanged = true;
                SYDERAInterface.GUIInterface.Instance.CacheFSNetworksChanged = true;
            }
        }

        /// <summary>
        /// Removes one peer from the detailed network through RemovePeerFromNetwork, passing false
        /// as its last argument. The returned value is stored in ret and not used further.
        /// </summary>
        internal void DoRemovePeer(string ssAID, string ssGPID, string strSkyDriveAddress)
        {
            if (detailNetworkId == string.Empty) return;
            if (!NetworkExists(detailNetworkId))
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("©c¨RSÛMx£[yçÏQxÍstJHy¨çñVÐxÍÉæÛytªcJÈÙçµÈøJÐÍÈ],@»±") + detailNetworkId, false);
                return;
            }
            Cursor = Cursors.WaitCursor;
            // The peer id is the part of strSkyDriveAddress starting one character after the first
            // match of the LHelp.nl15 token. If there is no match, IndexOf gives -1 and
            // Substring(0) returns the whole address.
            string peerPID = strSkyDriveAddress.Substring(strSkyDriveAddress.IndexOf(LHelp.nl15("SæÐÛÃ")) + 1);
            bool ret = SYDERAInterface.GUIInterface.Instance.RemovePeerFromNetwork(detailNetworkId, ssAID, ssGPID, peerPID, false);
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Opens WizardDialog in AddFolders mode. This only happens for a network the user owns,
        /// that is online, and for which AddFolderAllowed is true. Other cases return, and only the
        /// permission case shows a message.
        /// </summary>
        internal void DoAdd()
        {
            if (detailNetworkId == string.Empty) return;
            if (!NetworkExists(detailNetworkId))
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("©c¨RSÛMx£[yçÏQxÍstJHy¨çñVÌcyªxpIV£IBpSÔJçÌçc^Û") + detailNetworkId, false);
                return;
            }
            GuiCacheNetwork network = GetNetwork(detailNetworkId);
            if (network.Type != NetworkType.OwnedNetwork)
            {
                return;
            }
            if (network.Status != NetworkStatus.Online)
            {
                return;
            }
            if (!SYDERAInterface.GUIInterface.Instance.RightManagement.AddFolderAllowed(detailNetworkId))
            {
                string strMsg = lang.TransMsg(LanguageKeys.ContextMenu_AccessDeny_1).Replace(LHelp.nl15("ë{JÈÔÈÈÉæçÌÉIçOëë"), network.Name);
                strMsg = strMsg.Replace(LHelp.nl15("²RMÈcæTxÐëëËÍÔcÍÉËIxIÇåç"), LHelp.nl15("ãããæãçÛIÍÛÈÛ"));
                MessageBox.Show(strMsg);
                return;
            }
            // The lock is taken only after every check has passed, so the early returns above
            // never hold it.
            if (!LockNetworks()) return;
            Cursor = Cursors.WaitCursor;
            SYDERAInterface.GUIInterface.Instance.StopSyncing();
            SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = true;
            Cursor = Cursors.Default;
            try
            {
                GuiCacheNetwork currentNetwork = FindNetwork(detailNetworkId, false);
                WizardDialog ceeDialog = new WizardDialog(this);
                ceeDialog.dropboxOperationType = WizardDialog.OperationType.AddFolders;
                ceeDialog.wizdata_.InviterNetwork = currentNetwork;
                ceeDialog.ShowDialog(this);
            }
            catch (Exception er)
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("]Q[x¨JpTÍJøeÍyÍÜ¥[D9`\\3ÐçÙ") + er.ToString(), true);
            }
            // These lines come after the catch, so the sleep flag is cleared and syncing restarted
            // whether the wizard closed normally or threw.
            SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = false;
            SYDERAInterface.GUIInterface.Instance.StartSyncing();
        }

        /// <summary>
        /// Removes the single folder selected in the detail panel's folder list from an owned,
        /// online network. The removal is recorded as a statistic before any check, so even a later
        /// refusal is counted.
        /// </summary>
        internal void OnContextMenuClick()
        {
            if (detailNetworkId == string.Empty) return;
            // Zero or several selected folders do nothing, because only one path can be matched
            // below.
            if (detailPanel.FoldersList.SelectedItems.Count != 1) return;
            string strRemovedPath = detailPanel.FoldersList.SelectedItems[0].Text;
            SYDERAInterface.GUIInterface.Instance.InsertStat(BELDADEX.FeatureType.FeatureRemoveFolder, strRemovedPath);
            SYDERAInterface.GUIInterface.Instance.SaveStats();
            if (!NetworkExists(detailNetworkId))
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("©c¨RSÛMx£[yçÏQxÍstJHy¨çñVÌcyªxpIV£IBpSÔJçÌçc^Û") + detailNetworkId, false);
                return;
            }
            GuiCacheNetwork network = GetNetwork(detailNetworkId);
            // Networks that are not owned, or owned but not online, are silently ignored.
            if (network.Type != NetworkType.OwnedNetwork || network.Status != NetworkStatus.Online)
            {
                return;
            }
            if (!SYDERAInterface.GUIInterface.Instance.RightManagement.RemoveFolderAllowed(detailNetworkId))
            {
                string strMsg = lang.TransMsg(LanguageKeys.ContextMenu_AccessDeny_2).Replace(LHelp.nl15("ë{JÈÔÈÈÉæçÌÉIçOëë"), network.Name);
                strMsg = strMsg.Replace(LHelp.nl15("²RMÈcæTxÐëëËÍÔcÍÉËIxIÇåç"), LHelp.nl15("ãããæãçÛIÍÛÈÛ"));
                MessageBox.Show(strMsg);
                return;
            }
            if (!LockNetworks()) return;
            Cursor = Cursors.WaitCursor;
            SYDERAInterface.GUIInterface.Instance.StopSyncing();
            SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = true;
            try
            {
                Cursor = Cursors.Default;
                GuiCacheNetwork currentNetwork = FindNetwork(detailNetworkId, false);
                // Removing the only folder would leave the network empty, so the user is instead
                // asked to remove the whole network. The default button is No.
                if (currentNetwork.Folders.Count == 1)
                {
                    DialogResult retVal = MessageBox.Show(lang.TransMsg(LanguageKeys.ProxySettings_InviteInfo) + LHelp.nl15("Via") + lang.TransMsg(LanguageKeys.ContextMenu_RemoveLibraryInfo_1), lang.TransMsg(LanguageKeys.LongMessageBox_Title), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if (retVal == DialogResult.Yes)
                    {
                        Cursor = Cursors.WaitCursor;
                        RemoveNetwork(currentNetwork.Name, currentNetwork.ID, currentNetwork.Type, true);
                        Cursor = Cursors.Default;
                    }
                    // This branch returns early, so it must clear the sleep flag and restart
                    // syncing itself. The lines after the catch are not reached.
                    SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = false;
                    SYDERAInterface.GUIInterface.Instance.StartSyncing();
                    return;
                }
                foreach (GuiCacheOLFolder currfolder in currentNetwork.Folders)
                {
                    // Stored folder paths may end in a backslash while the list text does not. For
                    // example, "C:\Data\" trims to "C:\Data" and matches a selected "C:\Data".
                    if (currfolder.FolderPath.TrimEnd('\\') == strRemovedPath)
                    {
                        string strMsg = lang.TransMsg(LanguageKeys.ContextMenu_RemoveLibrary).Replace(LHelp.nl15("èÈEÉÛÈÒçÏçÈÛ[ÛÛyÉ"), strRemovedPath);
                        strMsg = strMsg.Replace(LHelp.nl15("²RMÈcæTxÐëëËÍÔcÍÉËIxIÇåç"), LHelp.nl15("ãããæãçÛIÍÛÈÛ"));
                        DialogResult retVal = MessageBox.Show(strMsg, lang.TransMsg(LanguageKeys.LongMessageBox_Title), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (retVal == DialogResult.Yes)
                        {
                            // A wait dialog stays open during RemoveFolder. Success and failure
                            // are each recorded as a statistic and saved, and only failure shows
                            // an error box.
                            WaitDialog waitForm = ShowWaitDialog(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.StopWaitDialog_Message), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.StopWaitDialog_Text));
                            SYDERAInterface.GUIInterface.Instance.WriteTrace(LHelp.nl15("ÒÖèVÎC[x¨JpTCxc]tVB[Éø¯__ÍÌcèû|¼Ì[") + currentNetwork.ID + LHelp.nl15("VÎC[ßÐcVÎC[ÍÌc©¯çÝÛeçRÛÌÚ2¼¼") + currfolder.FolderID + LHelp.nl15("VÎC[ßÐöîË|=HwR2|I^ÇÜââÔ|IÇ9þÏÜøq8¿ÜêX¼7¼ÒÖsCkÐ"), false);
                            if (!SYDERAInterface.GUIInterface.Instance.RemoveFolder(currentNetwork.ID, currfolder.FolderID))
                            {
                                SYDERAInterface.GUIInterface.Instance.InsertStat(FeatureType.FeatureRemoveFolder, FeatureResult.Failure);
                                SYDERAInterface.GUIInterface.Instance.SaveStats();
                                MessageBox.Show(lang.TransMsg(LanguageKeys.ContextMenu_RemoveLibraryFailure), lang.TransMsg(LanguageKeys.LongMessageBox_Title), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                SYDERAInterface.GUIInterface.Instance.InsertStat(FeatureType.FeatureRemoveFolder, FeatureResult.Success);
                                SYDERAInterface.GUIInterface.Instance.SaveStats();
                            }
                            // A 500 ms pause keeps the wait dialog visible briefly before it is
                            // closed, even when the removal returns at once.
                            Thread.Sleep(500);
                            waitForm.Close();
                        }
                    }
                }
            }
            catch (Exception er)
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("ÛcÛO[ÛÊIæ]^ÔVÐIçxY@A>1<22<ÐåìÔÜø¥[D9`\\3ÐçÙ") + er.ToString(), true);

            }
            SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = false;
            SYDERAInterface.GUIInterface.Instance.StartSyncing();
        }

        /// <summary>
        /// Builds the role menu for one peer of the detailed network. It returns an array holding
        /// one parent item whose text is the translated no-permission message, with the role
        /// choices as its children. It returns null, after writing a log entry, when the network,
        /// the tag separator or the peer cannot be found.
        /// </summary>
        internal MenuItem[] GetContextMenuItems(string strItemTag)
        {
            MenuItem tmpMenuItem = new MenuItem();
            tmpMenuItem.Text = lang.TransMsg(LanguageKeys.ContextMenu_NoPermission);
            MenuItem[] retVal = { tmpMenuItem };
            GuiCacheNetwork network = FindNetwork(detailNetworkId, true);
            if (network == null)
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("ßÐßëè4Ííc¨RSÛMx£[yçÏQxÍstªxÌëè") + detailNetworkId + LHelp.nl15("èÉíçÍªq^ru[sèçIÇå"), true);
                return null;
            }
            int pos = -1;
            // The tag must contain a ';'. Everything after the first one is the peer address, so
            // "x;abc" gives pos 1 and address "abc".
            if (strItemTag == string.Empty || (pos = strItemTag.IndexOf(';')) == -1)
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("èÉíçÍªq^ru[sèçIÇå"), true);
                return null;
            }
            string strAddress = strItemTag.Substring(pos + 1);
            GuiCacheNetworkPeer peer = FindPeerByPeerId(network, strAddress);
            if (peer == null)
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("sèçÉÃ~C²¯ÉæÛCÛçÜªñ[xÜý[çëçc¨RSÛMx£[yçÏQxÍst") + strAddress + LHelp.nl15("èÉíçÍªq^ru[sèçIÇå"), true);
                return null;
            }
            // Role items are enabled only if the current user may assign roles. For a peer whose
            // role is OwnerMDM or OwnerVE they are all disabled, since an owner's role is not
            // changed from this menu.
            bool fIsOwner = SYDERAInterface.GUIInterface.Instance.RightManagement.AssignRoleAllowed(detailNetworkId);
            if (peer.Role == Role.OwnerMDM || peer.Role == Role.OwnerVE)
            {
                fIsOwner = false;
            }
            MenuItem mnuViewer = new MenuItem();
            mnuViewer.Text = lang.TransMsg(LanguageKeys.G_Viewer);
            mnuViewer.Click += new EventHandler(munMakeReader_Click);
            mnuViewer.Enabled = fIsOwner;
            if (peer.Role == Role.Viewer) mnuViewer.Checked = true;
            // A peer with no role yet is shown under the viewer entry, renamed to the pending-role
            // text and checked.
            if (peer.Role == Role.NotSpecified) { mnuViewer.Text = lang.TransMsg(LanguageKeys.ContextMenu_AssignViewerPendingRole); mnuViewer.Checked = true; }
            MenuItem mnuReadonlyEditor = new MenuItem();
            mnuReadonlyEditor.Text = lang.TransMsg(LanguageKeys.G_ReadOnlyEditor);
            mnuReadonlyEditor.Click += new EventHandler(OnMnuReadonlyEditorClick);
            mnuReadonlyEditor.Enabled = fIsOwner;
            if (peer.Role == Role.ReadonlyEditor) mnuReadonlyEditor.Checked = true;
            MenuItem mnuEditor = new MenuItem();
            mnuEditor.Text = lang.TransMsg(LanguageKeys.G_Editor);
            mnuEditor.Click += new EventHandler(munMakeContributor_Click);
            mnuEditor.Enabled = fIsOwner;
            if (peer.Role == Role.Editor) mnuEditor.Checked = true;
            MenuItem mnuCoOwner = new MenuItem();
            mnuCoOwner.Text = lang.TransMsg(LanguageKeys.G_CoOwner);
            // The co-owner handler reads the peer from the list selection when clicked, not from
            // the peer passed in. With no single selection it does nothing.
            mnuCoOwner.Click += delegate (object sender, EventArgs e)
            {
                if (detailPanel.PeersList.SelectedItems.Count != 1) return;
                ListViewItem selectedPeerItem = detailPanel.PeersList.SelectedItems[0];
                string peerEMail = selectedPeerItem.Tag.ToString();
                // The address is the text after the first ';' of the tag. If the tag has no ';',
                // IndexOf gives -1 and the whole tag is used.
                peerEMail = peerEMail.Substring(peerEMail.IndexOf(';') + 1);
                SYDERAInterface.GUIInterface.Instance.RightManagement.SetPeerRole(detailNetworkId, peerEMail, Role.CoOwner);
            };
            mnuCoOwner.Enabled = fIsOwner;
            if (peer.Role == Role.CoOwner) mnuCoOwner.Checked = true;
            MenuItem mnuOwner = null;
            // Owner peers get an extra entry, disabled and checked, whose text names the kind of
            // owner. Other peers get no such entry.
            if (peer.Role == Role.OwnerMDM || peer.Role == Role.OwnerVE)
            {
                mnuOwner = new MenuItem();
                mnuOwner.Text = peer.Role == Role.OwnerMDM ? lang.TransMsg(LanguageKeys.ContextMenu_OwnerPeerRole_Mdm) : lang.TransMsg(LanguageKeys.ContextMenu_OwnerPeerRole_Ve);
                mnuOwner.Enabled = false;
                mnuOwner.Checked = true;
            }
            tmpMenuItem.MenuItems.Add(mnuViewer);
            tmpMenuItem.MenuItems.Add(mnuReadonlyEditor);
            tmpMenuItem.MenuItems.Add(mnuEditor);
            tmpMenuItem.MenuItems.Add(mnuCoOwner);
            if (mnuOwner != null)
            {
                tmpMenuItem.MenuItems.Add(mnuOwner);
            }
            return retVal;
        }

        internal void DoOpenContextMenu()
        {
        }

        /// <summary>
        /// Moves the button to the next image in its ImageList, for example index 2 to 3.
        /// DoCheckButton steps back by one, so the two calls must stay paired or the button drifts
        /// to an unrelated image.
        /// </summary>
        internal void DoUncheckButton(System.Windows.Forms.Button btn)
        {
            btn.ImageIndex += 1;
        }

        internal void DoCheckButton(System.Windows.Forms.Button btn)
        {
            btn.ImageIndex -= 1;
        }
        #endregion

        /// <summary>
        /// This method is for the first start assistant
        /// </summary>
        public void ShowFirstStartAssistant()
        {
            // Runs the wizard on its welcome page. Unless the user cancels, it rebuilds the caches
            // and picks the starting tab from the counts of online networks and pending
            // invitations.
            WizardDialog pd = new WizardDialog(this);
            pd.dropboxOperationType = WizardDialog.OperationType.WelcomePage;
            if (pd.ShowDialog(this) != DialogResult.Cancel)
            {
                RefreshGuiCaches(true);
                int nOnlineNetworksNum = 0;
                int pendingInvitatiosnNumber = 0;
                SYDERAInterface.GUIInterface.Instance.GetInvitationNetworkCountByType(ref pendingInvitatiosnNumber, ref nOnlineNetworksNum);
                // Only the two one-sided cases change the tab: no online networks with pending
                // invitations goes to files, and online networks with none pending goes to
                // networks. When both counts are zero or both are positive, the current tab stays.
                if (nOnlineNetworksNum == 0 && pendingInvitatiosnNumber > 0) SetState(ProgramState.files);
                if (nOnlineNetworksNum > 0 && pendingInvitatiosnNumber == 0) SetState(ProgramState.networks);
            }
            // The title is always rewritten, even after a cancel. The e-mail is fitted to Width /
            // 17 characters, so an 850-pixel-wide window allows 50.
            Text = SYDERAInterface.GUIInterface.Instance.GetProductName() + LHelp.nl15("Via") + GuiUtilities.FitStringToSize(SYDERAInterface.GUIInterface.Instance.GetUserEmail(), Width / 17);
        }

        /// <summary>
        /// Show the license agreement dialog
        /// </summary>
        /// <param name="licenseType"></param>
        /// <param name="text">the specific text to show</param>
        public void ShowLicenseDialog(LicenseDialogType licenseType, string text)
        {
            // Hidden means no dialog at all. Every other type opens the wizard in ShowLicense mode
            // as a notification.
            if (licenseType == LicenseDialogType.Hidden)
                return;
            WizardDialog pd = new WizardDialog(this);
            pd.dropboxOperationType = WizardDialog.OperationType.ShowLicense;
            pd.licenseDialog_.Type = licenseType;
            pd.licenseDialog_.Operation = LicenseDialogType.Notification;
            // When text equals this one fixed LHelp.nl15 value, the wizard is flagged
            // fromLicenseDlg and shown with an empty message instead of that text.
            if (text == LHelp.nl15("ç]RSÏÛB[5¿ÜêX¼6¼SæÐÛÃ4¼3¼ÐÛËåÐÛMçÔÇÜÏõÏ¬¨E¿ÚÖÞP¼7¼n/0/0VÎC[#ÐÛÎc¨RSÛMx£[yçÏQxÍstegèçJpTJªq]çÉæIÇç¨NC[ÃçÜÍkÜ:¿ÜêX¼5¼¨Í¨]çÜ[xÍstJÀøçÙHé¨ÇæËCèÃç»käJ4¦äèåøydsücègý¨ÕKøçî?hëő"))
            {
                pd.fromLicenseDlg = true;
                text = string.Empty;
            }
            pd.licenseDialog_.Message = text;
            pd.ShowDialog();
        }

        /// <summary>
        /// This method is for reply to the settings button click in the main program
        /// </summary>
        public void ShowAdvancedDialog()
        {
            // With no detailed network this does nothing. An owned network that is not online
            // returns silently, and any other network shows a fixed message box.
            if (detailNetworkId != string.Empty)
            {
                if (!NetworkExists(detailNetworkId))
                {
                    SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("©c¨RSÛMx£[yçÏQxÍstJHy¨çñVÌcyªxpIV£IBpSÔJçÌçc^Û") + detailNetworkId, false);
                    return;
                }
                GuiCacheNetwork network = GetNetwork(detailNetworkId);
                if (network.Type == NetworkType.OwnedNetwork && network.Status != NetworkStatus.Online)
                {
                    return;
                }
                MessageBox.Show(LHelp.nl15("ÉíçÈ]cÍâÕõÏ¬O¼æ]^ÔVÐIçÖÍEêÎÛcÎÛoôÛ"));
            }
        }

        /// <summary>
        /// Start downloading and then install the update with the specified url
        /// </summary>
        /// <param name="url"></param>
        public void DownloadUpdate(string url)
        {
            // The download is recorded and saved as a statistic before it starts, so attempts are
            // counted even when they fail.
            SYDERAInterface.GUIInterface.Instance.InsertStat(FeatureType.FeatureDownloadUpdate, url);
            SYDERAInterface.GUIInterface.Instance.SaveStats();
            DownloadThread currDelthr = new DownloadThread();
            currDelthr.DownloadUrl = url;
            currDelthr.CompleteCallback += new DownloadCompleteHandler(SaveUpgradeFile);
            currDelthr.ProgressCallback += new DownloadProgressHandler(UpdateInviteProgress);
            // The installer is saved under a fixed name in the temp folder. Any earlier copy is
            // deleted first, and a failed delete is ignored.
            string strDestFileName = Path.GetTempPath() + LHelp.nl15("w[sÈçx·ÈË×Ü¥çÇèI¿_Iv_¥IæðÙÙÌÖZ`øv^Îc!4Çc¿?æÝc[x÷èæøÍæëÛÙ¨¥]çmç[");
            try
            {
                if (File.Exists(strDestFileName)) File.Delete(strDestFileName);
            }
            catch (Exception) { }
            // DownloadThread reports progress through callbacks. With this set to false, those
            // callbacks can touch controls without raising cross-thread exceptions.
            CheckForIllegalCrossThreadCalls = false;
            downloadWaitDialog = new BELDADEX.WaitDialog(lang, this, false);
            downloadWaitDialog.lblHeader.Text = lang.TransMsg(BELDADEX.LanguageKeys.DownloadFolder_Message);
            downloadWaitDialog.lblStatusDescription.Text = lang.TransMsg(BELDADEX.LanguageKeys.DownloadFolder_Text);
            downloadWaitDialog.progressBarComplete.Visible = false;
            downloadWaitDialog.progressBarStatus.Visible = true;
            downloadWaitDialog.progressBarStatus.Minimum = 0;
            // Minimum and Maximum are both 0, so the status bar shows no proportion until
            // UpdateInviteProgress sets a range.
            downloadWaitDialog.progressBarStatus.Maximum = 0;
            downloadWaitDialog.progressBarStatus.Value = 0;
            downloadWaitDialog.TopMost = true;
            downloadWaitDialog.Show();
            SYDERAInterface.GUIInterface.Instance.StopSyncing();
            SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = true;
            try
            {
                // Download returns only when it has finished, with true on success. The wait
                // dialog is closed afterwards whichever way it ended.
                bool nRes = currDelthr.Download();
                if (!nRes)
                {
                    SYDERAInterface.GUIInterface.Instance.GuiLog.Write(LHelp.nl15("²c_[eÍræõãOÌÛÕ>Ûaû"), true);
                    DialogResult dr = MessageBox.Show(lang.TransMsg(LanguageKeys.DownloadUpdate_Message), lang.TransMsg(LanguageKeys.LongMessageBox_Title), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SYDERAInterface.GUIInterface.Instance.GuiLog.Write(LHelp.nl15("Ô_[eÍræÞÜÎcõãOÌÛÕNHaû"), false);
                }
                downloadWaitDialog.Close();
                // The single & evaluates both sides. The installer starts only when the download
                // reported success and the file is actually present.
                if (File.Exists(strDestFileName) & nRes)
                {
                    Process.Start(strDestFileName, LHelp.nl15("5íÆÏö"));
                }
            }
            catch (Exception er)
            {
                SYDERAInterface.GUIInterface.Instance.GuiLog.Write(LHelp.nl15("Ô_[eÉãOPcÛÆÏöÕ]cõäæôR") + er.ToString(), true);
            }
            finally
            {
                // The finally block restores the sleep flag and syncing even if the download or
                // Process.Start throws.
                SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = false;
                SYDERAInterface.GUIInterface.Instance.StartSyncing();
            }
        }

        /// <summary>
        /// Looks up the online network with the given hash and opens ConfigureNetwork for it when
        /// its status is Competition, Frozen or Unlocking. Other statuses are ignored, and a
        /// missing network is only logged.
        /// </summary>
        internal void OnActiveNetwork(string strActivatedHash)
        {
            GuiCacheNetwork guiCacheNetwork;
            // The shared online-network cache is read under its SyncRoot. ConfigureNetwork runs
            // after the lock is released, so the dialog does not hold it.
            lock (SYDERAInterface.GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot)
            {
                SYDERAInterface.GUIInterface.Instance.WriteTrace(LHelp.nl15("ßßssssèæèïIÇxÙÖÒÆpØó"), false);
                guiCacheNetwork = FindNetworkInList(SYDERAInterface.GUIInterface.Instance.CacheOLNetworksUnsafe, strActivatedHash, true);
            }
            if (guiCacheNetwork != null)
            {
                if (guiCacheNetwork.Status == NetworkStatus.Competition)
                {
                    ConfigureNetwork(guiCacheNetwork);
                }
                else if (guiCacheNetwork.Status == NetworkStatus.Frozen || guiCacheNetwork.Status == NetworkStatus.Unlocking)
                {
                    ConfigureNetwork(guiCacheNetwork);
                }
            }
            else
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("c¨RSÛMx£[yçÏQxÍstôR") + strActivatedHash + LHelp.nl15("äôJHøO"), true);
            }
        }

        /// <summary>
        /// Shows one of the two lists and the matching active and inactive tab images. Only the
        /// networks tab enables the add-network menu item.
        /// </summary>
        internal void SetState(MainDialog.ProgramState eState)
        {
            // Any value other than ProgramState.networks is treated as files.
            if (eState == ProgramState.networks)
            {
                currentProgram = ProgramState.networks;
                SYDERAInterface.GUIInterface.Instance.WriteTrace(LHelp.nl15("MNãÔJäà¥[ÜbVýÉ5øO") + lvNetworks.Items.Count.ToString(), false);
                lvFiles.Visible = false;
                lvNetworks.Visible = true;

                picNetworksTabActive.Visible = true;
                picNetworksTabInactive.Visible = false;

                picFilesTabActive.Visible = false;
                picFilesTabInactive.Visible = true;

                miAddNetwork.Enabled = true;

            }
            else
            {
                currentProgram = MainDialog.ProgramState.files;
                SYDERAInterface.GUIInterface.Instance.WriteTrace(LHelp.nl15("MNãÔJäà¥[]tVBL\näôz5ÉíçJÀ_Ö") + lvFiles.Items.Count.ToString(), false);
                lvNetworks.Visible = false;
                lvFiles.Visible = true;

                picNetworksTabActive.Visible = false;
                picNetworksTabInactive.Visible = true;

                picFilesTabActive.Visible = true;
                picFilesTabInactive.Visible = false;

                miAddNetwork.Enabled = false;
            }
            // Tooltips tied to the previous list's items are cleared so they do not appear over
            // the newly shown list.
            dynamicToolTip.RemoveAll();
        }
        #endregion
    }

}
