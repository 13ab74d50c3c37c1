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
        internal void SelectEmpty(bool e)
        {
            if (lvFiles.Visible)
                if (lvFiles.Items.Count > 0)
                {
                    lvFiles.Items.Clear();
                    GLItem item = lvFiles.Items.Add(string.Empty);
                    item.SubItems[1].Text = arn.TransMsg(LanguageKeys.ContextMenu_UserManagement_GettingPeerInformation);
                    Refresh();
                    Application.DoEvents();
                }
            if (lvNetworks.Visible && lvNetworks.Items.Count > 0)
            {
                lvNetworks.Items.Clear();
                GLItem item = lvNetworks.Items.Add(string.Empty);
                item.SubItems[1].Text = arn.TransMsg(LanguageKeys.ContextMenu_UserManagement_GettingPeerInformation);
                Refresh();
                Application.DoEvents();
            }
        }

        internal void OnReset()
        {
            SetState(currentProgram);
            arv = false;

            aqa.Text = SYDERAInterface.GUIInterface.Instance.GetUserName() + LHelp.nl15("²GeHÔcTIÛcÛ") + SYDERAInterface.GUIInterface.Instance.GetConnectionStatus();
            if (arg != 0) aqa.Location = new System.Drawing.Point(arg, aqa.Location.Y);
            aqj.SetToolTip(aqa, string.Empty);
            aql.Visible = false;
            arb.Visible = true;
            aqp.Visible = false;
            arp = string.Empty;
            RefreshGuiCaches(true);
            Invalidate();
        }

        internal void DoPassportConfig()
        {

        }

        internal void DoProxyConfig()
        {
            if (SYDERAInterface.GUIInterface.Instance.License.IsPersonal || SYDERAInterface.GUIInterface.Instance.License.IsFree) return;
            if (arp == string.Empty) return;
            if (!NetworkExists(arp))
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("©c¨RSÛMx£[yçÏQxÍstJHy¨çñVÌcyªxpIV£IBpSÔJçÌçc^C") + arp, false);
                return;
            }
            if (!LockNetworks()) return;
            try
            {
                GuiCacheNetwork network = FindNetwork(arp, false);
                WizardDialog ceeDialog;
                if (!SYDERAInterface.GUIInterface.Instance.RightManagement.InviteAllowed(arp))
                {
                    string message = arn.TransMsg(LanguageKeys.ProxySettings_AccessDeny_Message).Replace(LHelp.nl15("ë{JÈÔÈÈÉæçÌÉIçOëë"), network.Name);
                    message = message.Replace(LHelp.nl15("²RMÈcæTxÐëëËÍÔcÍÉËIxIÇåç"), LHelp.nl15("ãããæãçÛIÍÛÈÛ"));
                    MessageBox.Show(message);
                    return;
                }
                Cursor = Cursors.WaitCursor;
                SYDERAInterface.GUIInterface.Instance.StopSyncing();
                SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = true;
                // Show the proxy server dialog modal to main window. No problem to move the main window while showing.
                Cursor = Cursors.Default;
                ceeDialog = new WizardDialog(this);
                ceeDialog.dropboxOperationType = WizardDialog.OperationType.ChangeProxyConfig;
                ceeDialog.wizdata_.InviterNetwork = network;
                ceeDialog.ShowDialog(this);
            }
            catch (Exception er)
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("ÛcÛO[ÛķIæ]^ÔVÐIçxYAxÐåìÔÜø¥[D9`\\3ÐçÙ") + er.ToString(), true);

            }
            {
                // We have finished the proxy configuration, and again we will let our application to run.
                SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = false;
                SYDERAInterface.GUIInterface.Instance.StartSyncing();
                SYDERAInterface.GUIInterface.Instance.CacheOLNetworksChanged = true;
                SYDERAInterface.GUIInterface.Instance.CacheFSNetworksChanged = true;
            }
        }

        internal void DoRemovePeer(string ssAID, string ssGPID, string strSkyDriveAddress)
        {
            if (arp == string.Empty) return;
            if (!NetworkExists(arp))
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("©c¨RSÛMx£[yçÏQxÍstJHy¨çñVÐxÍÉæÛytªcJÈÙçµÈøJÐÍÈ],@»±") + arp, false);
                return;
            }
            Cursor = Cursors.WaitCursor;
            string peerPID = strSkyDriveAddress.Substring(strSkyDriveAddress.IndexOf(LHelp.nl15("SæÐÛÃ")) + 1);
            bool ret = SYDERAInterface.GUIInterface.Instance.RemovePeerFromNetwork(arp, ssAID, ssGPID, peerPID, false);
            Cursor = Cursors.Default;
        }

        internal void DoAdd()
        {
            if (arp == string.Empty) return;
            if (!NetworkExists(arp))
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("©c¨RSÛMx£[yçÏQxÍstJHy¨çñVÌcyªxpIV£IBpSÔJçÌçc^Û") + arp, false);
                return;
            }
            GuiCacheNetwork network = GetNetwork(arp);
            if (network.Type != NetworkType.OwnedNetwork)
            {
                return;
            }
            if (network.Status != NetworkStatus.Online)
            {
                return;
            }
            if (!SYDERAInterface.GUIInterface.Instance.RightManagement.AddFolderAllowed(arp))
            {
                string strMsg = arn.TransMsg(LanguageKeys.ContextMenu_AccessDeny_1).Replace(LHelp.nl15("ë{JÈÔÈÈÉæçÌÉIçOëë"), network.Name);
                strMsg = strMsg.Replace(LHelp.nl15("²RMÈcæTxÐëëËÍÔcÍÉËIxIÇåç"), LHelp.nl15("ãããæãçÛIÍÛÈÛ"));
                MessageBox.Show(strMsg);
                return;
            }
            if (!LockNetworks()) return;
            Cursor = Cursors.WaitCursor;
            SYDERAInterface.GUIInterface.Instance.StopSyncing();
            SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = true;
            Cursor = Cursors.Default;
            try
            {
                GuiCacheNetwork currentNetwork = FindNetwork(arp, false);
                WizardDialog ceeDialog = new WizardDialog(this);
                ceeDialog.dropboxOperationType = WizardDialog.OperationType.AddFolders;
                ceeDialog.wizdata_.InviterNetwork = currentNetwork;
                ceeDialog.ShowDialog(this);
            }
            catch (Exception er)
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("]Q[x¨JpTÍJøeÍyÍÜ¥[D9`\\3ÐçÙ") + er.ToString(), true);
            }
            SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = false;
            SYDERAInterface.GUIInterface.Instance.StartSyncing();
        }

        internal void OnContextMenuClick()
        {
            if (arp == string.Empty) return;
            if (aqp.FoldersList.SelectedItems.Count != 1) return;
            string strRemovedPath = aqp.FoldersList.SelectedItems[0].Text;
            SYDERAInterface.GUIInterface.Instance.InsertStat(BELDADEX.FeatureType.FeatureRemoveFolder, strRemovedPath);
            SYDERAInterface.GUIInterface.Instance.SaveStats();
            if (!NetworkExists(arp))
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("©c¨RSÛMx£[yçÏQxÍstJHy¨çñVÌcyªxpIV£IBpSÔJçÌçc^Û") + arp, false);
                return;
            }
            GuiCacheNetwork network = GetNetwork(arp);
            if (network.Type != NetworkType.OwnedNetwork || network.Status != NetworkStatus.Online)
            {
                return;
            }
            if (!SYDERAInterface.GUIInterface.Instance.RightManagement.RemoveFolderAllowed(arp))
            {
                string strMsg = arn.TransMsg(LanguageKeys.ContextMenu_AccessDeny_2).Replace(LHelp.nl15("ë{JÈÔÈÈÉæçÌÉIçOëë"), network.Name);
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
                GuiCacheNetwork currentNetwork = FindNetwork(arp, false);
                if (currentNetwork.Folders.Count == 1)
                {
                    DialogResult retVal = MessageBox.Show(arn.TransMsg(LanguageKeys.ProxySettings_InviteInfo) + LHelp.nl15("Via") + arn.TransMsg(LanguageKeys.ContextMenu_RemoveLibraryInfo_1), arn.TransMsg(LanguageKeys.LongMessageBox_Title), MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if (retVal == DialogResult.Yes)
                    {
                        Cursor = Cursors.WaitCursor;
                        RemoveNetwork(currentNetwork.Name, currentNetwork.ID, currentNetwork.Type, true);
                        Cursor = Cursors.Default;
                    }
                    SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = false;
                    SYDERAInterface.GUIInterface.Instance.StartSyncing();
                    return;
                }
                foreach (GuiCacheOLFolder currfolder in currentNetwork.Folders)
                {
                    if (currfolder.FolderPath.TrimEnd('\\') == strRemovedPath)
                    {
                        string strMsg = arn.TransMsg(LanguageKeys.ContextMenu_RemoveLibrary).Replace(LHelp.nl15("èÈEÉÛÈÒçÏçÈÛ[ÛÛyÉ"), strRemovedPath);
                        strMsg = strMsg.Replace(LHelp.nl15("²RMÈcæTxÐëëËÍÔcÍÉËIxIÇåç"), LHelp.nl15("ãããæãçÛIÍÛÈÛ"));
                        DialogResult retVal = MessageBox.Show(strMsg, arn.TransMsg(LanguageKeys.LongMessageBox_Title), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                        if (retVal == DialogResult.Yes)
                        {
                            WaitDialog waitForm = ShowWaitDialog(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.StopWaitDialog_Message), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.StopWaitDialog_Text));
                            SYDERAInterface.GUIInterface.Instance.WriteTrace(LHelp.nl15("ÒÖèVÎC[x¨JpTCxc]tVB[Éø¯__ÍÌcèû|¼Ì[") + currentNetwork.ID + LHelp.nl15("VÎC[ßÐcVÎC[ÍÌc©¯çÝÛeçRÛÌÚ2¼¼") + currfolder.FolderID + LHelp.nl15("VÎC[ßÐöîË|=HwR2|I^ÇÜââÔ|IÇ9þÏÜøq8¿ÜêX¼7¼ÒÖsCkÐ"), false);
                            if (!SYDERAInterface.GUIInterface.Instance.RemoveFolder(currentNetwork.ID, currfolder.FolderID))
                            {
                                SYDERAInterface.GUIInterface.Instance.InsertStat(FeatureType.FeatureRemoveFolder, FeatureResult.Failure);
                                SYDERAInterface.GUIInterface.Instance.SaveStats();
                                MessageBox.Show(arn.TransMsg(LanguageKeys.ContextMenu_RemoveLibraryFailure), arn.TransMsg(LanguageKeys.LongMessageBox_Title), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                SYDERAInterface.GUIInterface.Instance.InsertStat(FeatureType.FeatureRemoveFolder, FeatureResult.Success);
                                SYDERAInterface.GUIInterface.Instance.SaveStats();
                            }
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

        internal MenuItem[] GetContextMenuItems(string strItemTag)
        {
            MenuItem tmpMenuItem = new MenuItem();
            tmpMenuItem.Text = arn.TransMsg(LanguageKeys.ContextMenu_NoPermission);
            MenuItem[] retVal = { tmpMenuItem };
            GuiCacheNetwork network = FindNetwork(arp, true);
            if (network == null)
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("ßÐßëè4Ííc¨RSÛMx£[yçÏQxÍstªxÌëè") + arp + LHelp.nl15("èÉíçÍªq^ru[sèçIÇå"), true);
                return null;
            }
            int pos = -1;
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
            bool fIsOwner = SYDERAInterface.GUIInterface.Instance.RightManagement.AssignRoleAllowed(arp);
            if (peer.Role == Role.OwnerMDM || peer.Role == Role.OwnerVE)
            {
                fIsOwner = false;
            }
            MenuItem mnuViewer = new MenuItem();
            mnuViewer.Text = arn.TransMsg(LanguageKeys.G_Viewer);
            mnuViewer.Click += new EventHandler(munMakeReader_Click);
            mnuViewer.Enabled = fIsOwner;
            if (peer.Role == Role.Viewer) mnuViewer.Checked = true;
            if (peer.Role == Role.NotSpecified) { mnuViewer.Text = arn.TransMsg(LanguageKeys.ContextMenu_AssignViewerPendingRole); mnuViewer.Checked = true; }
            MenuItem mnuReadonlyEditor = new MenuItem();
            mnuReadonlyEditor.Text = arn.TransMsg(LanguageKeys.G_ReadOnlyEditor);
            mnuReadonlyEditor.Click += new EventHandler(OnMnuReadonlyEditorClick);
            mnuReadonlyEditor.Enabled = fIsOwner;
            if (peer.Role == Role.ReadonlyEditor) mnuReadonlyEditor.Checked = true;
            MenuItem mnuEditor = new MenuItem();
            mnuEditor.Text = arn.TransMsg(LanguageKeys.G_Editor);
            mnuEditor.Click += new EventHandler(munMakeContributor_Click);
            mnuEditor.Enabled = fIsOwner;
            if (peer.Role == Role.Editor) mnuEditor.Checked = true;
            MenuItem mnuCoOwner = new MenuItem();
            mnuCoOwner.Text = arn.TransMsg(LanguageKeys.G_CoOwner);
            mnuCoOwner.Click += delegate (object sender, EventArgs e)
            {
                if (aqp.PeersList.SelectedItems.Count != 1) return;
                ListViewItem selectedPeerItem = aqp.PeersList.SelectedItems[0];
                string peerEMail = selectedPeerItem.Tag.ToString();
                peerEMail = peerEMail.Substring(peerEMail.IndexOf(';') + 1);
                SYDERAInterface.GUIInterface.Instance.RightManagement.SetPeerRole(arp, peerEMail, Role.CoOwner);
            };
            mnuCoOwner.Enabled = fIsOwner;
            if (peer.Role == Role.CoOwner) mnuCoOwner.Checked = true;
            MenuItem mnuOwner = null;
            if (peer.Role == Role.OwnerMDM || peer.Role == Role.OwnerVE)
            {
                mnuOwner = new MenuItem();
                mnuOwner.Text = peer.Role == Role.OwnerMDM ? arn.TransMsg(LanguageKeys.ContextMenu_OwnerPeerRole_Mdm) : arn.TransMsg(LanguageKeys.ContextMenu_OwnerPeerRole_Ve);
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
            WizardDialog pd = new WizardDialog(this);
            pd.dropboxOperationType = WizardDialog.OperationType.WelcomePage;
            if (pd.ShowDialog(this) != DialogResult.Cancel)
            {
                RefreshGuiCaches(true);
                int nOnlineNetworksNum = 0;
                int pendingInvitatiosnNumber = 0;
                SYDERAInterface.GUIInterface.Instance.GetInvitationNetworkCountByType(ref pendingInvitatiosnNumber, ref nOnlineNetworksNum);
                if (nOnlineNetworksNum == 0 && pendingInvitatiosnNumber > 0) SetState(ProgramState.files);
                if (nOnlineNetworksNum > 0 && pendingInvitatiosnNumber == 0) SetState(ProgramState.networks);
            }
            Text = SYDERAInterface.GUIInterface.Instance.GetProductName() + LHelp.nl15("Via") + GuiUtilities.FitStringToSize(SYDERAInterface.GUIInterface.Instance.GetUserEmail(), Width / 17);
        }

        /// <summary>
        /// Show the license agreement dialog
        /// </summary>
        /// <param name="licenseType"></param>
        /// <param name="text">the specific text to show</param>
        public void ShowLicenseDialog(LicenseDialogType licenseType, string text)
        {
            if (licenseType == LicenseDialogType.Hidden)
                return;
            WizardDialog pd = new WizardDialog(this);
            pd.dropboxOperationType = WizardDialog.OperationType.ShowLicense;
            pd.licenseDialog_.Type = licenseType;
            pd.licenseDialog_.Operation = LicenseDialogType.Notification;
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
            if (arp != string.Empty)
            {
                if (!NetworkExists(arp))
                {
                    SYDERAInterface.GUIInterface.Instance.WriteLog(LHelp.nl15("©c¨RSÛMx£[yçÏQxÍstJHy¨çñVÌcyªxpIV£IBpSÔJçÌçc^Û") + arp, false);
                    return;
                }
                GuiCacheNetwork network = GetNetwork(arp);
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
            SYDERAInterface.GUIInterface.Instance.InsertStat(FeatureType.FeatureDownloadUpdate, url);
            SYDERAInterface.GUIInterface.Instance.SaveStats();
            DownloadThread currDelthr = new DownloadThread();
            currDelthr.DownloadUrl = url;
            currDelthr.CompleteCallback += new DownloadCompleteHandler(SaveUpgradeFile);
            currDelthr.ProgressCallback += new DownloadProgressHandler(UpdateInviteProgress);
            string strDestFileName = Path.GetTempPath() + LHelp.nl15("w[sÈçx·ÈË×Ü¥çÇèI¿_Iv_¥IæðÙÙÌÖZ`øv^Îc!4Çc¿?æÝc[x÷èæøÍæëÛÙ¨¥]çmç[");
            try
            {
                if (File.Exists(strDestFileName)) File.Delete(strDestFileName);
            }
            catch (Exception) { }
            CheckForIllegalCrossThreadCalls = false;
            art = new BELDADEX.WaitDialog(arn, this, false);
            art.lblHeader.Text = arn.TransMsg(BELDADEX.LanguageKeys.DownloadFolder_Message);
            art.lblStatusDescription.Text = arn.TransMsg(BELDADEX.LanguageKeys.DownloadFolder_Text);
            art.progressBarComplete.Visible = false;
            art.progressBarStatus.Visible = true;
            art.progressBarStatus.Minimum = 0;
            art.progressBarStatus.Maximum = 0;
            art.progressBarStatus.Value = 0;
            art.TopMost = true;
            art.Show();
            SYDERAInterface.GUIInterface.Instance.StopSyncing();
            SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = true;
            try
            {
                bool nRes = currDelthr.Download();
                if (!nRes)
                {
                    SYDERAInterface.GUIInterface.Instance.GuiLog.Write(LHelp.nl15("²c_[eÍræõãOÌÛÕ>Ûaû"), true);
                    DialogResult dr = MessageBox.Show(arn.TransMsg(LanguageKeys.DownloadUpdate_Message), arn.TransMsg(LanguageKeys.LongMessageBox_Title), MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1);
                }
                else
                {
                    SYDERAInterface.GUIInterface.Instance.GuiLog.Write(LHelp.nl15("Ô_[eÍræÞÜÎcõãOÌÛÕNHaû"), false);
                }
                art.Close();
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
                SYDERAInterface.GUIInterface.Instance.SnMutexGuiSleepON = false;
                SYDERAInterface.GUIInterface.Instance.StartSyncing();
            }
        }

        internal void OnActiveNetwork(string strActivatedHash)
        {
            GuiCacheNetwork guiCacheNetwork;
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

        internal void SetState(MainDialog.ProgramState eState)
        {
            if (eState == ProgramState.networks)
            {
                currentProgram = ProgramState.networks;
                SYDERAInterface.GUIInterface.Instance.WriteTrace(LHelp.nl15("MNãÔJäà¥[ÜbVýÉ5øO") + lvNetworks.Items.Count.ToString(), false);
                lvFiles.Visible = false;
                lvNetworks.Visible = true;

                apq.Visible = true;
                apt.Visible = false;

                aps.Visible = false;
                apr.Visible = true;

                aoc.Enabled = true;

            }
            else
            {
                currentProgram = MainDialog.ProgramState.files;
                SYDERAInterface.GUIInterface.Instance.WriteTrace(LHelp.nl15("MNãÔJäà¥[]tVBL\näôz5ÉíçJÀ_Ö") + lvFiles.Items.Count.ToString(), false);
                lvNetworks.Visible = false;
                lvFiles.Visible = true;

                apq.Visible = false;
                apt.Visible = true;

                aps.Visible = true;
                apr.Visible = false;

                aoc.Enabled = false;
            }
            arf.RemoveAll();
        }
        #endregion
    }

}
