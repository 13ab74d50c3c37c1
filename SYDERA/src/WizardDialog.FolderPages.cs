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
        /// <summary>
        /// Handles completion of the folder selection page. It validates the default, custom or
        /// manager folder, computes quota shortfalls, creates or joins the online folder and picks
        /// the next page. Errors are reported by message box, and a failure without navigation
        /// leaves the wizard on this page.
        /// </summary>
        private void AddSyncFolderDone(ControlFSSelectFolder ctlt)
        {
            ErrorIO.ID status;
            bool fail = false;
            // result stays -1 unless CreateOLFolder or JoinOLFolder runs. The check near the end
            // turns any negative value into fail, so the quota-page branches and the free-license
            // space refusal all end with fail set and no second navigation.
            int result = -1;
            
            useDefaultFolder_ = ctlt.optDefRadio.Checked;
            useCustomFolder_ = ctlt.optCustomRadio.Checked;
            bool fromCurrentProfile = ctlt.optManagerCheck.Checked;

            try
            {
                // Once a folder passes validation, this flag skips all checks when the page is
                // completed again. The catch blocks clear it so that a failed attempt is validated
                // afresh.
                if (!syncFolderChecked_)
                {
                    if (useDefaultFolder_)
                    {
                        // If we're creating a new Online Folder and the default folder is free then we're good to go
                        olType_ = OLType.NewOL;
                        string nSFolderPath = String.Empty;
                        // The default path comes back by ref and is stored as CustomPath whatever
                        // the status, so the size and free-space checks later use it.
                        status = GUIInterface.Instance.CheckDefaultFSPath(wizdata_.InviterNetwork.Role, wizdata_.InviterNetwork.Name, ref nSFolderPath);
                        syncFolder_.CustomPath = nSFolderPath;
                        
                        if (status == ErrorIO.ID.OK)
                        {
                            syncFolder_.SyncFolderWasCreated = true;
                            syncFolderChecked_ = true;
                        }
                        else
                            if (status == ErrorIO.ID.BranchFSAlreadyExists)
                            {
                                string sMsg = GUIInterface.Instance.Language.TransMsg(LanguageKeys.DFLT_FOLDER_TAKEN).Replace("**profile**", wizdata_.InviterNetwork.Name).Replace("**selectedpath**", GUIInterface.Instance.GetDefaultFSFoldersPath());
                                DialogResult drMsg = MessageBox.Show(this,
                                    sMsg,
                                    GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO),
                                    MessageBoxButtons.YesNo,
                                    MessageBoxIcon.Question,
                                    MessageBoxDefaultButton.Button2);

                                // The question defaults to No (Button2), so pressing Enter leaves
                                // the taken folder alone. Answering Yes reuses the existing folder
                                // unless it is being synchronized. syncFolderChecked_ is not set
                                // on this path, so completing the page again asks again.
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
                                        syncFolder_.SyncFolderWasCreated = true;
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
                        if (useCustomFolder_)
                        {
                            nSFolderPath = ctlt.optCustomPath.Text;
                            syncFolder_.CustomPath = ctlt.optCustomPath.Text;
                            syncFolder_.SharedFolderWasUsed = true;
                            olType_ = OLType.NewSF;
                        }
                        else
                        {
                            nSFolderPath = ctlt.optManagerPath.Text;
                            syncFolder_.SyncFolderWasSelected = true;
                            // The path is remembered before any validation, so it is stored even
                            // when the checks below reject it.
                            GUIInterface.Instance.SetLastKnownSyncFolderPath(nSFolderPath); //remember this path as last known Sync Folder Path
                            olType_ = OLType.OlFs;

                            //Verify New FSFolder data
                            string sNewFSFolderPath = string.Empty;
                            // CustomPath receives the path derived from the chosen location.
                            // nSFolderPath keeps the chosen location itself, and that is what
                            // CheckFSPathForFSNetwork tests below.
                            status = GUIInterface.Instance.CheckNewFSPathForFSNetwork(nSFolderPath, wizdata_.InviterNetwork.Name, ref sNewFSFolderPath);
                            syncFolder_.CustomPath = sNewFSFolderPath;

                            if (status == ErrorIO.ID.DefaultFSFoldersPathExists)
                            {
                                string sMsg = GUIInterface.Instance.Language.TransMsg(LanguageKeys.DFLT_FOLDER_TAKEN_OTHERLOC).Replace("**profile**", wizdata_.InviterNetwork.Name).Replace("**selectedpath**", nSFolderPath);
                                DialogResult drMsg = MessageBox.Show(this, sMsg, GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                                if (drMsg != DialogResult.Yes)
                                {
                                    fail = true;
                                }
                            }
                        }

                        if (!fail)
                        {
                            // useCustomFolder_ tells the check whether the path came from the
                            // custom box or from the manager box.
                            status = GUIInterface.Instance.CheckFSPathForFSNetwork(wizdata_.InviterNetwork.Role, nSFolderPath, wizdata_.InviterNetwork.Name, useCustomFolder_);

                            if (status == ErrorIO.ID.OK)
					        {
                                syncFolderChecked_ = true;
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
                                BELLEBEX.FrmMessage fa = new BELLEBEX.FrmMessage();
                                fa.LinkLanguageKey = LanguageKeys.FILESTORE;
                                fa.LinkSource = UserActionSource.SourceEnum.FolderMapped;
                                // The anchor tag was just appended, so it is normally found.
                                // Searching from the end keeps the link on the appended part even
                                // if the translated text holds the same tag. The link area runs
                                // from the tag to the end of the text.
                                int hrefStart = sInfo.LastIndexOf("<a_href=http://www.sync.example>");
                                fa.llMessage.Text = sInfo;
                                if (hrefStart != -1)
                                {
                                    fa.llMessage.LinkArea = new System.Windows.Forms.LinkArea(hrefStart, sInfo.Length - hrefStart);
                                }
                                else
                                {
                                    // An empty link area leaves the message without a clickable
                                    // part.
                                    fa.llMessage.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
                                }
                                fa.llMessage.Visible = true;
                                fa.tbPassword.Visible = false;
                                fa.btn2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.BTN_CLOSE);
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
                                MessageBox.Show(this, GUIInterface.Instance.Language.TransMsg(ErrorIO.GetErrorTxt(status)));
                                fail = true;
                            }
                        }
                    }
                }
                if (!fail)
                {
                    // The size is measured on CustomPath every time, including when the folder
                    // checks were skipped because the folder had already passed.
                    wizdata_.InviterNetwork.CurrentSFolderSize = Convert.ToInt64(DiskData.GetCurrentDirectorySize(syncFolder_.CustomPath));
                    // Completing from the current profile with a non-predefined policy goes
                    // straight to the quota page, and result remains -1.
                    if (fromCurrentProfile && wizdata_.Policy != FolderPolicy.Predefined)
                    {
                        CurrentPage = local.SyncFolderQuota;
                        NavigateTolocal(CurrentPage);
                    }
                    else if (dropboxOperationType == OperationType.CreateOLNetwork)
                    {
                        GUIInterface.Instance.InsertStat("Create", "FolderPolicy");
                        GUIInterface.Instance.SaveStats();
                        if (GUIInterface.Instance.License.IsFree)
                        {
                            // Free licenses get a fixed quota of 2,147,483,648 bytes (2 GiB) with
                            // a 15 percent warning limit. If the drive holding the folder has less
                            // free space, the user is told and no folder is created.
                            wizdata_.InviterNetwork.QuotaSize = 2147483648L;
                            wizdata_.QuotaGuarantee = 1;
                            wizdata_.InviterNetwork.QuotaWarningLimit = 15;
                            wizdata_.InviterNetwork.QuotaSizeExceededAction = QuotaSizeLimitExceededAction.DisableQuotaSizeManagement;
                            // GetDirectoryRoot reduces the folder path to its drive root, e.g. C:\
                            // for C:\Sync\Team, so free space is measured for the whole volume.
                            long freeSpaceInSelectedSyncFolder = DiskData.GetFreeDiskSpace(Directory.GetDirectoryRoot(syncFolder_.CustomPath));
                            if (wizdata_.InviterNetwork.QuotaSize > freeSpaceInSelectedSyncFolder)
                            {
                                MessageBox.Show(GUIInterface.Instance.Language.TransMsg(LanguageKeys.QUOTA_SERVER_NOT_AVAIL_SHORT), GUIInterface.Instance.Language.TransMsg(LanguageKeys.ERROR), MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                            else
                            {
                                // The policy is fixed to Predefined only after the free-space test
                                // has passed.
                                wizdata_.Policy = FolderPolicy.Predefined;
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
                        string rootDir = Directory.GetDirectoryRoot(syncFolder_.CustomPath);
                        long freeSpaceInSelectedSyncFolder = DiskData.GetFreeDiskSpace(rootDir);
                        double neededolq = 0.0;
                        double neededolws = 0.0;
                        string olqSizeMsg = string.Empty;
                        string olwsSizeMsg = string.Empty;
                        //if _newSyncFolder -> will move SF in sync folder path -> and it's size can supply some space on HD and reduce OLQ size
                        long olwsQuotaSize = Convert.ToInt64(freeSpaceInSelectedSyncFolder);
                        if (useCustomFolder_)
                            olwsQuotaSize = Convert.ToInt64(freeSpaceInSelectedSyncFolder) + wizdata_.InviterNetwork.CurrentSFolderSize;
                        if (wizdata_.InviterNetwork.QuotaSize > olwsQuotaSize)
                        {
                            enabledOLQ = true;
                            // The shortfall is measured against the raw free space and then padded
                            // by QuotaWarningLimit percent. Example: a quota of 5,000,000,000
                            // bytes, 4,000,000,000 free and a limit of 15 give 1,000,000,000 ×
                            // 1.15 = 1,150,000,000 bytes, which falls in the GB band.
                            neededolq = wizdata_.InviterNetwork.QuotaSize - freeSpaceInSelectedSyncFolder;
                            double warnl = Convert.ToDouble(wizdata_.InviterNetwork.QuotaWarningLimit);
                            double roundUpl = 1.0 + (warnl / 100);
                            neededolq = neededolq * roundUpl;
                            ByteConverterForDisplay olq = new ByteConverterForDisplay(Convert.ToInt64(neededolq));
                            // The bands use binary units. Under 1024 bytes shows as KB, up to
                            // 1,073,741,824 (1 GiB) as MB, up to 1,099,511,627,776 (1 TiB) as GB,
                            // and anything larger as TB.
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
                        if (wizdata_.InviterNetwork.CurrentSFolderSize > olwsQuotaSize)
                        {
                            enabledOLWS = true;
                            // This uses the same padding as the quota shortfall: folder size minus
                            // free space, raised by QuotaWarningLimit percent. Example: a 6 GB
                            // folder, 4 GB free and a limit of 15 give 2 GB × 1.15 = 2.3 GB.
                            neededolws = Convert.ToDouble((wizdata_.InviterNetwork.CurrentSFolderSize - Convert.ToInt64(freeSpaceInSelectedSyncFolder)));
                            double warnw = Convert.ToDouble(wizdata_.InviterNetwork.QuotaWarningLimit); //but use this warning limit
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
                        // A network creator only gets warnings and always proceeds to
                        // JoinOLFolder. Any other role is sent to the quota page when either space
                        // check fails, and no join is attempted.
                        if (wizdata_.InviterNetwork.Role == Role.FSNetworkCreator)
                        {
                            if (enabledOLQ)
                            {
                                string warn = GUIInterface.Instance.Language.TransMsg(LanguageKeys.NEW_PROFILE_QUOTA_INSUFFICIENT);
                                warn = warn.Replace("**fsname**", wizdata_.InviterNetwork.Name);
                                MessageBox.Show(warn, GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK);
                            }
                            if (enabledOLWS)
                            {
                                string warn = GUIInterface.Instance.Language.TransMsg(LanguageKeys.NEW_PROFILE_QUOTA_INSUFFICIENT_OLWS);
                                warn = warn.Replace("**fsname**", wizdata_.InviterNetwork.Name);
                                MessageBox.Show(warn, GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK);
                            }
                            result = JoinOLFolder();
                        }
                        else
                        {
                            if (enabledOLQ)
                            {
                                string warn = GUIInterface.Instance.Language.TransMsg(LanguageKeys.NEW_PROFILE_JOIN_QUOTA_INSUFFICIENT);
                                warn = warn.Replace("**fsname**", wizdata_.InviterNetwork.Name);
                                warn = warn.Replace("**roundUpQuotaSize**", olqSizeMsg + "MB");
                                MessageBox.Show(warn, GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK);
                            }
                            if (enabledOLWS)
                            {
                                string warn = GUIInterface.Instance.Language.TransMsg(LanguageKeys.NEW_PROFILE_JOIN_NOTENOUGH);
                                warn = warn.Replace("**fsname**", wizdata_.InviterNetwork.Name);
                                warn = warn.Replace("**fssize**", olwsSizeMsg + "MB");
                                MessageBox.Show(warn, GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK);
                            }
                            // The non-short-circuit OR has no effect here, since both flags are
                            // plain locals that are already computed.
                            if (enabledOLQ | enabledOLWS)
                            {
                                NavigateTolocal(local.SyncFolderQuota);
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
                // A zero from CreateOLFolder or JoinOLFolder sends the wizard to the Failure page.
                // Only a positive result reaches the page selection below.
                if (result == 0)
                {
                    CurrentPage = local.Failure;
                    NavigateTolocal(CurrentPage);
                }
                else if (!fail)
                {
                    if (dropboxOperationType == OperationType.CreateOLNetwork)
                    {
                        if (GUIInterface.Instance.License.IsPersonal || GUIInterface.Instance.License.IsFree)
                        {
                            CurrentPage = local.OLSelectStore;
                        }
                        else
                        {
                            CurrentPage = local.OLLogin;
                        }
                    }
                    else
                    {
                        CurrentPage = local.OLSelectStore;
                        GUIInterface.Instance.InsertStat("JoinSyncFolder", "Done");
                        GUIInterface.Instance.SaveStats();
                    }
                    // A file system network is complete here: the wizard ends (FSCompleted).
                    if (wizdata_.InviterNetwork.Type == NetworkType.Filesharing)
                    {
                        CurrentPage = local.FSCompleted;
                    }
                    else
                    {
                        NavigateTolocal(CurrentPage);
                    }
                }
                else if (ctlt.optManagerPath.CanFocus)
                {
                    ctlt.optManagerPath.Focus();
                }
            }
            catch (PathTooLongException pe)
            {
                GUIInterface.Instance.WriteLog("Error in AddSyncFolderWillUse." + pe.ToString(), true);
                MessageBox.Show(pe.Message, GUIInterface.Instance.Language.TransMsg(LanguageKeys.ERROR), MessageBoxButtons.OK, MessageBoxIcon.Error);
                // Clearing the flag forces full folder validation on the next attempt, since the
                // exception may have been thrown after the flag was set.
                syncFolderChecked_ = false;
                fail = true;
            }
            catch (Exception e)
            {
                GUIInterface.Instance.WriteLog("Error in AddSyncFolderWillUse." + e.ToString(), true);
                MessageBox.Show(GUIInterface.Instance.Language.TransMsg(LanguageKeys.PROF_GENERIC_ERROR), GUIInterface.Instance.Language.TransMsg(LanguageKeys.ERROR), MessageBoxButtons.OK, MessageBoxIcon.Error);
                syncFolderChecked_ = false;
                fail = true;
            }
        }

        private void OlProfileDone(ControlOLProfile ctlt)
        {
            bool fail = false;
            // With nothing selected, both profile names are cleared, so an earlier choice is not
            // carried forward.
            if (ctlt.listBox.SelectedItem == null)
            {
                MessageBox.Show(this, GUIInterface.Instance.Language.TransMsg(LanguageKeys.NO_PROFILE_SELECTED_TEXT), GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                outlookJoin_.Profile = string.Empty;
                outlookSetup_.Profile = string.Empty;
                fail = true;
            }
            else
            {
                if (dropboxOperationType == OperationType.JoinOLNetwork)
                {
                    outlookJoin_.Profile = ctlt.listBox.SelectedItem.ToString();
                    CurrentPage = local.OLSelectDelFolder;
                }
                else
                {
                    outlookSetup_.Profile = ctlt.listBox.SelectedItem.ToString();
                    CurrentPage = local.OLDefaultFolders;
                }
                fail = false;
            }
            if (!fail)
            {
                NavigateTolocal(CurrentPage);
            }
        }

        private void OlStoreDone(ControlOLStore ctlt)
        {
            bool fail = false;
            if (ctlt.comboBoxStores.SelectedItem == null)
            {
                MessageBox.Show(this, GUIInterface.Instance.Language.TransMsg(LanguageKeys.NO_STORE_SELECTED_TEXT), GUIInterface.Instance.Language.TransMsg(LanguageKeys.INFO), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                // With nothing selected, the store is cleared for the same reason.
                outlookSetup_.Store = null;
                fail = true;
            }
            else
            {
                outlookSetup_.Store = (SYDERAInterface.TagStoreInfo)ctlt.comboBoxStores.SelectedItem;
                fail = false;
            }
            if (!fail)
            {
                CurrentPage = local.OLDefaultFolders;
                NavigateTolocal(CurrentPage);
            }
        }


        private void OlProfileDefaultFoldersDone(ControlOLDefaultFolders ctlt)
        {
            // OverWrite follows the PCopy radio button and decides which statistic is recorded
            // below.
            outlookSetup_.OverWrite = ctlt.m_oRadBtnPCopy.Checked;
            GUIInterface.Instance.WriteTrace("_olProfile.DefaultFoldersUsed=" + outlookSetup_.OverWrite.ToString(), false);
            if (outlookSetup_.OverWrite)
            {
                GUIInterface.Instance.InsertStat("ProfileFolderPolicy", "Default");
            }
            else
            {
                GUIInterface.Instance.InsertStat("ProfileFolderPolicy", "NonDefault");
            }
            GUIInterface.Instance.SaveStats();
            CurrentPage = local.OLSelectDelFolder;
            NavigateTolocal(CurrentPage);
        }

        private void OlProfileFoldersDone(ControlOLFolders ctlt)
        {
            bool fail = false;
            bool success = false;
            ArrayList selectedFolders = new ArrayList();
            TagStoreInfo ts = null;

            bool atLeastOneFolderIsBeingSentAlready = false;
            // The flag is reset for each root node, so it reports only the current subtree. The
            // loop stops at the first root with a folder being sent; that node's Tag must be a
            // TagStoreInfo, and it supplies the peer store data.
            foreach (TreeNode tn in ctlt.treeViewOutlookFolders.Nodes)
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
                // The license cap counts folders that already exist plus this selection. Example:
                // a cap of 10, 8 existing and 3 selected gives 11, which is refused.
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
                    outlookJoin_.TagStorePeerData = ts.ToXml();
                    outlookJoin_.XmlTagData = GUIInterface.Instance.FoldersAsXml(selectedFolders);
                }
            }

            if (!fail)
            {
                if (dropboxOperationType == OperationType.CreateNewOLProfileFromExistingPeerProfile)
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
                CurrentPage = local.Failure;
                NavigateTolocal(CurrentPage);
            }
            else
            {
                if (!fail)
                {
                    if ((dropboxOperationType == OperationType.CreateNewOLProfileFromExistingPeerProfile) || GUIInterface.Instance.License.IsPersonal || GUIInterface.Instance.License.IsFree)
                    {
                        CurrentPage = local.OLSelectDelFolder;
                    }
                    else
                    {
                        CurrentPage = local.OLLogin;
                    }
                    NavigateTolocal(CurrentPage);
                }
            }
        }

        /// <summary>
        /// Device peer networks join here and then choose how creation data is obtained. Other
        /// networks continue to folder selection with the Integrated policy.
        /// </summary>
        private void ControlAnyJoinDone(ControlAnyJoin ctlt)
        {
            bool fail = false;

            if (wizdata_.InviterNetwork.Type == NetworkType.DevicePeer)
            {
                GUIInterface.Instance.InsertStat("PeerJoin", wizdata_.InviterNetwork.Name);
                GUIInterface.Instance.SaveStats();
                // The buttons stay disabled while the join call runs, so the page cannot be
                // completed twice.
                enableAllButtons(false);
                GUIInterface.Instance.WriteTrace("ProfileWizard.ProfileOrStoreNetworkDone: profile ID=" + wizdata_.InviterNetwork.ID + " will join network", false);
                string olErr = GUIInterface.Instance.JoinIntegratedNetwork(wizdata_.InviterNetwork.ID, string.Empty, false, false);
                // An empty result or "12" counts as a failed join; any other string proceeds.
                if (olErr == string.Empty || olErr == "12")
                {
                    fail = true;
                }
                enableAllButtons(true);
                if (!fail)
                {
                    if (GUIInterface.Instance.CheckDownloadComplete(wizdata_.InviterNetwork.ID, true))
                    {
                        CurrentPage = local.FinishSetup;
                    }
                    else if (GUIInterface.Instance.CreationDataInProgress(wizdata_.InviterNetwork.ID))
                    {
                        CurrentPage = local.FinishSetup;
                    }
                    else
                    {
                        // No peers leads to the Failure page, and a single peer is charged
                        // directly. Several peers are offered on the master-store page through
                        // outlookSetup_.Stores.
                        ArrayList peers = GUIInterface.Instance.GetPeersForCreationData(wizdata_.InviterNetwork.ID);
                        if (peers == null || peers.Count == 0)
                        {
                            GUIInterface.Instance.WriteLog("Can't get creation data for profile: " + wizdata_.InviterNetwork.Name, true);
                            CurrentPage = local.Failure;
                        }
                        else if (peers.Count == 1)
                        {
                            GUIInterface.Instance.ChargePeerForCreationData(wizdata_.InviterNetwork.ID, (string)peers[0]);
                            CurrentPage = local.FinishSetup;
                        }
                        else
                        {
                            outlookSetup_.Stores = peers;
                            CurrentPage = local.OLSelectMasterStore;
                        }
                    }
                }
                else
                {
                    CurrentPage = local.Failure;
                    GUIInterface.Instance.InsertStat("PeerJoinFail", string.Empty);
                    GUIInterface.Instance.SaveStats();
                }

            }
            else
            {
                CurrentPage = local.FSSelectFolder;
                wizdata_.Policy = FolderPolicy.Integrated;
                GUIInterface.Instance.InsertStat("FSJoin", wizdata_.InviterNetwork.Name);
                GUIInterface.Instance.SaveStats();
            }

            NavigateTolocal(CurrentPage);
        }

        private void OlSelectCopyFromPeerDone(ControlOLSelectPeer ctlt)
        {
            string cmbVal = string.Empty;
            cmbVal = ctlt.SelectedPeersMasterStore.Text;
            // With no peer chosen, CurrentPage is unchanged, so the call below shows the current
            // page again.
            if (cmbVal != string.Empty)
            {
                GUIInterface.Instance.ChargePeerForCreationData(wizdata_.InviterNetwork.ID, cmbVal);
                CurrentPage = local.FinishSetup;
            }
            NavigateTolocal(CurrentPage);
        }
    }
}
