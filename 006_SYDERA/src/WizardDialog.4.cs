using System;
using System.Collections;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using BELDADEX;
using SYDERAInterface;

namespace SYDERA
{
	public partial class WizardDialog : System.Windows.Forms.Form
	{
        private void AddSyncFolderDone(ControlFSSelectFolder ctlt)
        {
            ErrorIO.ID status;
            bool fail = false;
            int result = -1;
            
            bxh = ctlt.rbOlFs.Checked;
            bxi = ctlt.rbSyncFs.Checked;
            bool fromCurrentProfile = ctlt.chFromCurrentProfile.Checked;

            try
            {
                if (!bxj)
                {
                    if (bxh)
                    {
                        // If we're creating a new Online Folder and the default folder is free then we're good to go
                        bxk = OLType.NewOL;
                        string nSFolderPath = String.Empty;
                        status = GUIInterface.Instance.CheckDefaultFSPath(bxw.OLFolder.Role, bxw.OLFolder.Name, ref nSFolderPath);
                        bxv.SyncFolderPath = nSFolderPath;
                        
                        if (status == ErrorIO.ID.OK)
                        {
                            bxv.SyncFolderWasCreated = true;
                            bxj = true;
                        }
                        else
                            if (status == ErrorIO.ID.BranchFSAlreadyExists)
                            {
                                string sMsg = GUIInterface.Instance.Language.TransMsg(LanguageKeys.DFLT_FOLDER_TAKEN).Replace("**profile**", bxw.OLFolder.Name).Replace("**selectedpath**", GUIInterface.Instance.GetDefaultFSFoldersPath());
                                DialogResult drMsg = MessageBox.Show(this,
                                    sMsg,
                                    GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO),
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question,
                                    MessageBoxDefaultButton.Button2);

                                if (drMsg == DialogResult.Yes)
                                {
                                    status = GUIInterface.Instance.IsFSFolderSynchronized(nSFolderPath);
                                    if (status == ErrorIO.ID.BranchSyncInProgress)
                                    {
                                        MessageBox.Show(this, GUIInterface.Instance.Language.TransMsg(ErrorIO.GetErrorTxt(status)), GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                        fail = true;
                                    }
                                    else
                                    {
                                        bxv.SyncFolderWasCreated = true;
                                    }
                                }
                                else
                                {
                                    fail = true;
                                }
                            }
                            else
                                if (status == ErrorIO.ID.GenericDefaultFSFoldersPathError)
                                {
                                    MessageBox.Show(this, GUIInterface.Instance.Language.TransMsg(ErrorIO.GetErrorTxt(status)), GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                    fail = true;
                                }
                                else
                                {
                                    MessageBox.Show(this, GUIInterface.Instance.Language.TransMsg(LanguageKeys.PROF_GENERIC_ERROR));
                                    fail = true;
                                }
                    }
                    else
                    {
                        string nSFolderPath = string.Empty;
                        if (bxi)
                        {
                            nSFolderPath = ctlt.tbNsfFolder.Text;
                            bxv.SyncFolderPath = ctlt.tbNsfFolder.Text;
                            bxv.SharedFolderWasUsed = true;
                            bxk = OLType.NewSF;
                        }
                        else
                        {
                            nSFolderPath = ctlt.tbOlFs.Text;
                            bxv.SyncFolderWasSelected = true;
                            GUIInterface.Instance.SetLastKnownSyncFolderPath(nSFolderPath); //remember this path as last known Sync Folder Path
                            bxk = OLType.OlFs;

                            //Verify New FSFolder data
                            string sNewFSFolderPath = string.Empty;
                            status = GUIInterface.Instance.CheckNewFSPathForFSNetwork(nSFolderPath, bxw.OLFolder.Name, ref sNewFSFolderPath);
                            bxv.SyncFolderPath = sNewFSFolderPath;

                            if (status == ErrorIO.ID.DefaultFSFoldersPathExists)
                            {
                                string sMsg = GUIInterface.Instance.Language.TransMsg(LanguageKeys.DFLT_FOLDER_TAKEN_OTHERLOC).Replace("**profile**", bxw.OLFolder.Name).Replace("**selectedpath**", nSFolderPath);
                                DialogResult drMsg = MessageBox.Show(this, sMsg, GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                                if (drMsg != DialogResult.Yes)
                                {
                                    fail = true;
                                }
                            }
                        }

                        if (!fail)
                        {
                            status = GUIInterface.Instance.CheckFSPathForFSNetwork(bxw.OLFolder.Role, nSFolderPath, bxw.OLFolder.Name, bxi);

                            if (status == ErrorIO.ID.OK)
					        {
                                bxj = true;
					        }
                            else if (status == ErrorIO.ID.BranchSyncInProgress)
					        {
						        MessageBox.Show(this, GUIInterface.Instance.Language.TransMsg(ErrorIO.GetErrorTxt(status)), GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                fail = true;
					        }
                            else if (status == ErrorIO.ID.SyncFolderIsMapped)
                            {
                                string sInfo = GUIInterface.Instance.Language.TransMsg(LanguageKeys.ADD_FILESTORE_MAPPED);
                                sInfo += "<a_href=http://www.sync.example>" + GUIInterface.Instance.Language.TransMsg(LanguageKeys.ADD_FILESTORE_SWITCH_TO_ONLINE) + "</a_href>";
                                FrmMessage fa = new FrmMessage();
                                fa.LangKey = LanguageKeys.FILESTORE;
                                fa.UserSource = UserActionSource.SourceEnum.FolderMapped;
                                int hrefStart = sInfo.LastIndexOf("<a_href=http://www.sync.example>");
                                fa.rtbInfo.Text = sInfo;
                                if (hrefStart != -1)
                                {
                                    fa.rtbInfo.LinkArea = new System.Windows.Forms.LinkArea(hrefStart, sInfo.Length - hrefStart);
                                }
                                else
                                {
                                    fa.rtbInfo.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
                                }
                                fa.rtbInfo.Visible = true;
                                fa.tbPassword.Visible = false;
                                fa.btnClose.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.BTN_CLOSE);
                                fa.labelPasswordForProtectedLink.Visible = false;
                                string sMsg = "#" + GUIInterface.Instance.Language.TransMsg(LanguageKeys.ADD_FILESTORE_WHAT_TO_DO);
                                fa.Text = sMsg;
                                MiscIO.SetForegroundWindowEx(fa);
                                fa.ShowDialog(this);
                                fail = true;
                            }
					        else if (status == ErrorIO.ID.EmptyFolderExists)
					        {
                                MessageBox.Show(this, GUIInterface.Instance.Language.TransMsg(ErrorIO.GetErrorTxt(status)), GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                fail = true;
					        }
					        else if (status == ErrorIO.ID.GenericDefaultFSFoldersPathError)
					        {
						        MessageBox.Show(this, GUIInterface.Instance.Language.TransMsg(ErrorIO.GetErrorTxt(status)), GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                fail = true;
					        }
                            else
                            {
                                MessageBox.Show(this, GUIInterface.Instance.Language.TransMsg(LanguageKeys.PROF_GENERIC_ERROR));
                                fail = true;
                            }
                        }
                    }
                }
                if (!fail)
                {
                    bxw.OLFolder.CurrentSFolderSize = Convert.ToInt64(DiskData.GetCurrentDirectorySize(bxv.SyncFolderPath));
                    if (fromCurrentProfile && bxw.Policy != FolderPolicy.Predefined)
                    {
                        bxo = WizardPage.FSPolicy;
                        ShowWizardPage(bxo);
                    }
                    else if (bxq == OperationType.CreateOLNetwork)
                    {
                        GUIInterface.Instance.InsertStat("Create", "FolderPolicy");
                        GUIInterface.Instance.SaveStats();
                        if (GUIInterface.Instance.License.IsFree)
                        {
                            bxw.OLFolder.QuotaSize = 2147483648L;
                            bxw.QuotaGuarantee = 1;
                            bxw.OLFolder.QuotaWarningLimit = 15;
                            bxw.OLFolder.QuotaSizeExceededAction = QuotaSizeLimitExceededAction.DisableQuotaSizeManagement;
                            long freeSpaceInSelectedSyncFolder = DiskData.GetFreeDiskSpace(Directory.GetDirectoryRoot(bxv.SyncFolderPath));
                            if (bxw.OLFolder.QuotaSize > freeSpaceInSelectedSyncFolder)
                            {
                                MessageBox.Show(GUIInterface.Instance.Language.TransMsg(LanguageKeys.QUOTA_SERVER_NOT_AVAIL_SHORT), GUIInterface.Instance.Language.TransMsg(LanguageKeys.ERROR), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                bxw.Policy = FolderPolicy.Predefined;
                                result = CreateOLFolder();
                            }
                        }
                        else
                        {
                            result = CreateOLFolder();
                        }
                    }
                    else
                    {
                        GUIInterface.Instance.InsertStat("Join", "FolderPolicy");
                        GUIInterface.Instance.SaveStats();
                        bool enabledOLQ = false;
                        bool enabledOLWS = false;
                        //Do we have enough free space for OLQ & OLWS ?? Round-up
                        string rootDir = Directory.GetDirectoryRoot(bxv.SyncFolderPath);
                        long freeSpaceInSelectedSyncFolder = DiskData.GetFreeDiskSpace(rootDir);
                        double neededolq = 0.0;
                        double neededolws = 0.0;
                        string olqSizeMsg = string.Empty;
                        string olwsSizeMsg = string.Empty;
                        //if _newSyncFolder -> will move SF in sync folder path -> and it's size can supply some space on HD and reduce OLQ size
                        long olwsQuotaSize = Convert.ToInt64(freeSpaceInSelectedSyncFolder);
                        if (bxi)
                            olwsQuotaSize = Convert.ToInt64(freeSpaceInSelectedSyncFolder) + bxw.OLFolder.CurrentSFolderSize;
                        if (bxw.OLFolder.QuotaSize > olwsQuotaSize)
                        {
                            enabledOLQ = true;
                            neededolq = bxw.OLFolder.QuotaSize - freeSpaceInSelectedSyncFolder;
                            double warnl = Convert.ToDouble(bxw.OLFolder.QuotaWarningLimit);
                            double roundUpl = 1.0 + (warnl / 100);
                            neededolq = neededolq * roundUpl;
                            ByteConverterForDisplay olq = new ByteConverterForDisplay(Convert.ToInt64(neededolq));
                            if (neededolq > 0 && neededolq < 1024.0)
                            {
                                olqSizeMsg = olq.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.KB);
                            }
                            else if (neededolq >= 1024.0 && neededolq < 1073741824.0)
                            {
                                olqSizeMsg = olq.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.MB);
                            }
                            else if (neededolq >= 1073741824.0 && neededolq < 1099511627776.0)
                            {
                                olqSizeMsg = olq.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.GB);
                            }
                            else if (neededolq >= 1099511627776.0)
                            {
                                olqSizeMsg = olq.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.TB);
                            }
                        }
                        if (bxw.OLFolder.CurrentSFolderSize > olwsQuotaSize)
                        {
                            enabledOLWS = true;
                            neededolws = Convert.ToDouble((bxw.OLFolder.CurrentSFolderSize - Convert.ToInt64(freeSpaceInSelectedSyncFolder)));
                            double warnw = Convert.ToDouble(bxw.OLFolder.QuotaWarningLimit); //but use this warning limit
                            double roundUpw = 1.0 + (warnw / 100);
                            neededolws = neededolws * roundUpw;
                            ByteConverterForDisplay olws = new ByteConverterForDisplay(Convert.ToInt64(neededolws));
                            if (neededolws > 0 && neededolws < 1024.0)
                            {
                                olwsSizeMsg = olws.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.KB);
                            }
                            else if (neededolws >= 1024.0 && neededolws < 1073741824.0)
                            {
                                olwsSizeMsg = olws.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.MB);
                            }
                            else if (neededolws >= 1073741824.0 && neededolws < 1099511627776.0)
                            {
                                olwsSizeMsg = olws.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.GB);
                            }
                            else if (neededolws >= 1099511627776.0)
                            {
                                olwsSizeMsg = olws.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.TB);
                            }
                        }
                        if (bxw.OLFolder.Role == Role.FSNetworkCreator)
                        {
                            if (enabledOLQ)
                            {
                                string warn = GUIInterface.Instance.Language.TransMsg(LanguageKeys.NEW_PROFILE_QUOTA_INSUFFICIENT);
                                warn = warn.Replace("**fsname**", bxw.OLFolder.Name);
                                MessageBox.Show(warn, GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK);
                            }
                            if (enabledOLWS)
                            {
                                string warn = GUIInterface.Instance.Language.TransMsg(LanguageKeys.NEW_PROFILE_QUOTA_INSUFFICIENT_OLWS);
                                warn = warn.Replace("**fsname**", bxw.OLFolder.Name);
                                MessageBox.Show(warn, GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK);
                            }
                            result = JoinOLFolder();
                        }
                        else
                        {
                            if (enabledOLQ)
                            {
                                string warn = GUIInterface.Instance.Language.TransMsg(LanguageKeys.NEW_PROFILE_JOIN_QUOTA_INSUFFICIENT);
                                warn = warn.Replace("**fsname**", bxw.OLFolder.Name);
                                warn = warn.Replace("**roundUpQuotaSize**", olqSizeMsg + "MB");
                                MessageBox.Show(warn, GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK);
                            }
                            if (enabledOLWS)
                            {
                                string warn = GUIInterface.Instance.Language.TransMsg(LanguageKeys.NEW_PROFILE_JOIN_NOTENOUGH);
                                warn = warn.Replace("**fsname**", bxw.OLFolder.Name);
                                warn = warn.Replace("**fssize**", olwsSizeMsg + "MB");
                                MessageBox.Show(warn, GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK);
                            }
                            if (enabledOLQ | enabledOLWS)
                            {
                                ShowOLQandOLWSPage();
                            }
                            else
                            {
                                result = JoinOLFolder();
                            }
                        }
                    }
                }
                if (result < 0)
                {
                    fail = true;
                }
                if (result == 0)
                {
                    bxo = WizardPage.Empty;
                    ShowWizardPage(bxo);
                }
                else if (!fail)
                {
                    if (bxq == OperationType.CreateOLNetwork)
                    {
                        if (GUIInterface.Instance.License.IsPersonal || GUIInterface.Instance.License.IsFree)
                        {
                            bxo = WizardPage.OLStore;
                        }
                        else
                        {
                            bxo = WizardPage.OLProfile;
                        }
                    }
                    else
                    {
                        bxo = WizardPage.OLStore;
                        GUIInterface.Instance.InsertStat("JoinSyncFolder", "Done");
                        GUIInterface.Instance.SaveStats();
                    }
                    ShowWizardPage(bxo);
                }
                else if (ctlt.tbOlFs.CanFocus)
                {
                    ctlt.tbOlFs.Focus();
                }
            }
            catch (PathTooLongException pe)
            {
                GUIInterface.Instance.WriteLog("Error in AddSyncFolderWillUse." + pe.ToString(), true);
                MessageBox.Show(pe.Message, GUIInterface.Instance.Language.TransMsg(LanguageKeys.ERROR), MessageBoxButtons.OK, MessageBoxIcon.Error);
                bxj = false;
                fail = true;
            }
            catch (Exception e)
            {
                GUIInterface.Instance.WriteLog("Error in AddSyncFolderWillUse." + e.ToString(), true);
                MessageBox.Show(GUIInterface.Instance.Language.TransMsg(LanguageKeys.PROF_GENERIC_ERROR), GUIInterface.Instance.Language.TransMsg(LanguageKeys.ERROR), MessageBoxButtons.OK, MessageBoxIcon.Error);
                bxj = false;
                fail = true;
            }
        }

        private void OlProfileDone(ControlOLProfile ctlt)
        {
            bool fail = false;
            if (ctlt.cbProfiles.SelectedItem == null)
            {
                MessageBox.Show(this, GUIInterface.Instance.Language.TransMsg(LanguageKeys.NO_PROFILE_SELECTED_TEXT), GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                bxx.OLProfile = string.Empty;
                bxy.ProfileName = string.Empty;
                fail = true;
            }
            else
            {
                if (bxq == OperationType.JoinOLNetwork)
                {
                    bxx.OLProfile = ctlt.cbProfiles.SelectedItem.ToString();
                    bxo = WizardPage.OLSelectSyncFolder;
                }
                else
                {
                    bxy.ProfileName = ctlt.cbProfiles.SelectedItem.ToString();
                    bxo = WizardPage.OLProfileDefaultFolders;
                }
                fail = false;
            }
            if (!fail)
            {
                ShowWizardPage(bxo);
            }
        }

        private void OlStoreDone(ControlOLStore ctlt)
        {
            bool fail = false;
            if (ctlt.cbStorePeers.SelectedItem == null)
            {
                MessageBox.Show(this, GUIInterface.Instance.Language.TransMsg(LanguageKeys.NO_STORE_SELECTED_TEXT), GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                bxy.TagStorePeerInfo = null;
                fail = true;
            }
            else
            {
                bxy.TagStorePeerInfo = (SYDERAInterface.TagStoreInfo)ctlt.cbStorePeers.SelectedItem;
                fail = false;
            }
            if (!fail)
            {
                bxo = WizardPage.OLSelectStoreFolder;
                ShowWizardPage(bxo);
            }
        }


        private void OlProfileDefaultFoldersDone(ControlOLDefaultFolders ctlt)
        {
            bxy.DefaultFoldersUsed = ctlt.chDefaultFoldersUsed.Checked;
            GUIInterface.Instance.WriteTrace("_olProfile.DefaultFoldersUsed=" + bxy.DefaultFoldersUsed.ToString(), false);
            if (bxy.DefaultFoldersUsed)
            {
                GUIInterface.Instance.InsertStat("ProfileFolderPolicy", "Default");
            }
            else
            {
                GUIInterface.Instance.InsertStat("ProfileFolderPolicy", "NonDefault");
            }
            GUIInterface.Instance.SaveStats();
            bxo = WizardPage.OLProfileFolders;
            ShowWizardPage(bxo);
        }

        private void OlProfileFoldersDone(ControlOLFolders ctlt)
        {
            bool fail = false;
            bool success = false;
            ArrayList selectedFolders = new ArrayList();
            TagStoreInfo ts = null;

            bool atLeastOneFolderIsBeingSentAlready = false;
            foreach (TreeNode tn in ctlt.tvFolders.Nodes)
            {
                atLeastOneFolderIsBeingSentAlready = false;
                CheckSelectedFolders(tn, selectedFolders, ref atLeastOneFolderIsBeingSentAlready);
                if (atLeastOneFolderIsBeingSentAlready)
                {
                    ts = (TagStoreInfo)tn.Tag;
                    break;
                }
            }

            if (!atLeastOneFolderIsBeingSentAlready)
            {
                MessageBox.Show(this, GUIInterface.Instance.Language.TransMsg(LanguageKeys.NO_FOLDER_SELECTED), GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                fail = true;
            }

            if (!fail)
            {
                if ((GUIInterface.Instance.License.ExistingOLFolders + selectedFolders.Count) > GUIInterface.Instance.License.MaxOLFolders)
                {
                    string sMsg = GUIInterface.Instance.Language.TransMsg(LanguageKeys.NO_SYNC_QUOTA_EXCEEDED);
                    sMsg = sMsg.Replace("**allowedFolders**", GUIInterface.Instance.License.MaxOLFolders.ToString());
                    sMsg = sMsg.Replace("**currentFolders**", GUIInterface.Instance.License.ExistingOLFolders.ToString());
                    MessageBox.Show(this, sMsg, GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    fail = true;
                }
                else
                {
                    bxx.TagStorePeerData = ts.ToXml();
                    bxx.XmlTagData = GUIInterface.Instance.FoldersAsXml(selectedFolders);
                }
            }

            if (!fail)
            {
                if (bxq == OperationType.CreateNewOLProfileFromExistingPeerProfile)
                {
                    GUIInterface.Instance.InsertStat("SelectSyncFolders", selectedFolders.Count.ToString());
                    GUIInterface.Instance.SaveStats();
                    success = CreateNewOLProfileFromExistingPeerProfile();
                }
                else
                {
                    GUIInterface.Instance.InsertStat("ProfileSyncFolders", selectedFolders.Count.ToString());
                    GUIInterface.Instance.SaveStats();
                    success = CreateNewOLProfile();
                }
            }

            if (success)
            {
                bxo = WizardPage.Empty;
                ShowWizardPage(bxo);
            }
            else
            {
                if (!fail)
                {
                    if ((bxq == OperationType.CreateNewOLProfileFromExistingPeerProfile) || GUIInterface.Instance.License.IsPersonal || GUIInterface.Instance.License.IsFree)
                    {
                        bxo = WizardPage.OLProfileFolders;
                    }
                    else
                    {
                        bxo = WizardPage.OLProfile;
                    }
                    ShowWizardPage(bxo);
                }
            }
        }

        private void ControlAnyJoinDone(ControlAnyJoin ctlt)
        {
            bool fail = false;

            if (bxw.OLFolder.Type == NetworkType.DevicePeer)
            {
                GUIInterface.Instance.InsertStat("PeerJoin", bxw.OLFolder.Name);
                GUIInterface.Instance.SaveStats();
                JoinPeer(false);
                GUIInterface.Instance.WriteTrace("ProfileWizard.ProfileOrStoreNetworkDone: profile ID=" + bxw.OLFolder.ID + " will join network", false);
                string olErr = GUIInterface.Instance.JoinIntegratedNetwork(bxw.OLFolder.ID, string.Empty, false, false);
                if (olErr == string.Empty || olErr == "12")
                {
                    fail = true;
                }
                JoinPeer(true);
                if (!fail)
                {
                    if (GUIInterface.Instance.CheckDownloadComplete(bxw.OLFolder.ID, true))
                    {
                        bxo = WizardPage.OLOperationCompleteJoin;
                    }
                    else if (GUIInterface.Instance.CreationDataInProgress(bxw.OLFolder.ID))
                    {
                        bxo = WizardPage.OLOperationCompleteCreate;
                    }
                    else
                    {
                        ArrayList peers = GUIInterface.Instance.GetPeersForCreationData(bxw.OLFolder.ID);
                        if (peers == null || peers.Count == 0)
                        {
                            GUIInterface.Instance.WriteLog("Can't get creation data for profile: " + bxw.OLFolder.Name, true);
                            bxo = WizardPage.Empty;
                        }
                        else if (peers.Count == 1)
                        {
                            GUIInterface.Instance.ChargePeerForCreationData(bxw.OLFolder.ID, (string)peers[0]);
                            bxo = WizardPage.OLOperationCompleteCreate;
                        }
                        else
                        {
                            bxy.PeersForCreationData = peers;
                            bxo = WizardPage.OLSelectFSCreateFromPeer;
                        }
                    }
                }
                else
                {
                    bxo = WizardPage.Empty;
                    GUIInterface.Instance.InsertStat("PeerJoinFail", string.Empty);
                    GUIInterface.Instance.SaveStats();
                }

            }
            else
            {
                bxo = WizardPage.FSJoinComplete;
                bxw.Policy = FolderPolicy.Integrated;
                GUIInterface.Instance.InsertStat("FSJoin", bxw.OLFolder.Name);
                GUIInterface.Instance.SaveStats();
            }

            ShowWizardPage(bxo);
        }

        private void OlSelectCopyFromPeerDone(ControlOLSelectPeer ctlt)
        {
            string cmbVal = string.Empty;
            cmbVal = ctlt.cbStorePeers.Text;
            if (cmbVal != string.Empty)
            {
                GUIInterface.Instance.ChargePeerForCreationData(bxw.OLFolder.ID, cmbVal);
                bxo = WizardPage.OLOperationCompleteCreate;
            }
            ShowWizardPage(bxo);
        }
    }
}
