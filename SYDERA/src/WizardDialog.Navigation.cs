/*
 * Handles the wizard dialog's navigation. ApplyRole and ApplyQuota take what the user entered on
 * the role and quota pages and write it either through GUIInterface.Instance or into wizdata_. The
 * Back and Cancel handlers use the current local page and dropboxOperationType to choose the page
 * shown next. SetStartPage lays out the button strip for a WizardButtons value. Most branches
 * share one pattern: they assign CurrentPage and then call NavigateTolocal(CurrentPage), so a
 * branch that leaves CurrentPage unchanged shows the same page again. AddPage and SetPage put page
 * controls inside panelContent, docked to fill it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using SYDERAInterface;
using BELDADEX;
using System.Collections;


namespace SYDERA
{
    public partial class WizardDialog : Form
    {
        /// <summary>
        /// Change the Role
        /// </summary>
        private void ApplyRole(ControlManageRoles ctrl)
        {
            // Any exception thrown here ends the method without a message, and the peer keeps its
            // old role.
            try
            {
                GUIInterface i = GUIInterface.Instance;
                // The role is changed only if the right manager allows assigning roles within the
                // peer's network role. Otherwise the method does nothing and gives the user no
                // feedback.
                if(i.RightManagement.AssignRoleAllowed(wizdata_.PeerNetworkRole))
                {
                    Role selectedRole=Role.AdminAll;
                    ArrayList roles = ctrl.roles;
                    // The combo box index is used directly as an index into ctrl.roles, so the
                    // list must hold boxed Role values in the same order as the combo items. A
                    // SelectedIndex of -1 makes the indexer throw, and the catch above absorbs it.
                    selectedRole = (Role)roles[ctrl.rToCbox.SelectedIndex];
                    // The selected role is applied to the peer identified by wizdata_.PeerID,
                    // inside the network role stored in wizdata_.PeerNetworkRole.
                    GUIInterface.Instance.RightManagement.SetPeerRole(
                        wizdata_.PeerNetworkRole, 
                        wizdata_.PeerID, 
                        selectedRole);
                }                
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Validates the quota entered on the quota page, stores it on wizdata_.InviterNetwork and then either
        /// closes the wizard (adding a folder) or moves on to a finish state. Every message box
        /// here leaves the wizard on the current page.
        /// </summary>
        private void ApplyQuota(ControlSyncFolderQuota ctrl)
        {
            try
            {
                // Cancel set to true means the wizard closes at the end of the method instead of
                // showing CurrentPage again. QuotaError marks a result that must not move on to
                // the Success page.
                bool Cancel = false;
                bool QuotaError = false;

                // This stays at -1 unless CreateOLFolder runs. -1 is handled below as a quota
                // error.
                int NetWorkQuotaErrorResult = -1;

                //Only an allowed user may change the quota of an existing folder
                if (dropboxOperationType == OperationType.AddFolders)
                {
                    // When folders are being added and the license does not allow admin or the
                    // inviter's role is not AdminAll, validation is skipped entirely, nothing is
                    // stored, and the wizard closes.
                    if (!GUIInterface.Instance.License.AdminAllowed || wizdata_.InviterNetwork.Role != Role.AdminAll)
                    {
                        Cancel = true;
                    }
                }

                if (!Cancel)
                {
                    double SizeValue;
                    // An empty size box falls through to the else branch further down, which shows
                    // the same message (892) as an unparsable value.
                    if (ctrl.tbQuotaSize.Text.Length > 0)
                    {
                        // The initial 0 is replaced by TryParse. TryParse uses the current
                        // culture's number format, so the decimal separator the user must type
                        // depends on the system locale.
                        SizeValue = 0;

                        //Check the validity of the size
                        if (!double.TryParse(ctrl.tbQuotaSize.Text, out SizeValue))
                        {
                            DialogResult SelctionResult;
                            // The result of the box is not used. After the message the method
                            // still reaches NavigateTolocal with CurrentPage unchanged.
                            SelctionResult = MessageBox.Show(GUIInterface.Instance.TransMsg(892),
                                GUIInterface.Instance.TransMsg(104), //Error
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                        else if (!(SizeValue >= 0))
                        {
                            // The negated comparison rejects negative numbers and also NaN,
                            // because every comparison with NaN is false. TryParse can produce NaN
                            // from text such as "NaN".
                            MessageBox.Show(GUIInterface.Instance.TransMsg(891),//The quota must be at least 0
                                GUIInterface.Instance.TransMsg(104), //Title: Validation errors
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                        else
                        {
                            //Convert the value to bytes
                            Double Bytes= 0;
                            // The unit index picks a binary multiplier. For example, 1.5 with MB
                            // gives 1.5 × 1048576 = 1572864 bytes, and 2 with GB gives 2147483648
                            // bytes. An index outside 0–2, such as -1 when nothing is selected,
                            // leaves Bytes at 0, so the quota becomes 0.
                            switch (ctrl.cbQuotaSizeUnits.SelectedIndex)
                            {
                                case 0:
                                    // MB combobox value.
                                    Bytes = 1048576d * SizeValue;
                                    break;
                                case 1:
                                    // GB combobox value.
                                    Bytes = 1073741824d * SizeValue;
                                    break;
                                case 2:
                                    // TB combobox value.
                                    Bytes = 1099511627776d * SizeValue;
                                    break;
                            }

                            // Convert.ToInt64 rounds the double to the nearest integer, with
                            // halves going to even. It throws OverflowException for results beyond
                            // the long range, such as a very large TB value, and the outer catch
                            // absorbs that.
                            wizdata_.InviterNetwork.QuotaSize = Convert.ToInt64(Bytes);
                            // The unit index is stored separately from the byte count, so the
                            // chosen unit can be restored later.
                            wizdata_.sizeType = ctrl.cbQuotaSizeUnits.SelectedIndex;

                            // The percentage is converted from the numeric control's decimal
                            // Value, rounded to an int.
                            wizdata_.InviterNetwork.QuotaWarningLimit = Convert.ToInt32(ctrl.numPercentSpaceCheck.Value);
                            
                            // Only the first two combo items map to an action. Any other index,
                            // including -1, keeps whatever action InviterNetwork already had.
                            switch (ctrl.cmbFolderQuotaExceededAction.SelectedIndex)
                            {
                                case 0:
                                    wizdata_.InviterNetwork.QuotaSizeExceededAction = QuotaSizeLimitExceededAction.WarnAndUpload;
                                    break;
                                case 1:
                                    wizdata_.InviterNetwork.QuotaSizeExceededAction = QuotaSizeLimitExceededAction.StopUpload;
                                    break;
                                default:
                                    break;
                            }

                            //Check if the Quota is valid
                            if (wizdata_.InviterNetwork.QuotaSize >= 0)
                            {                      
                                // The remaining disk space reported by the quota control sets the
                                // upper limit for the quota.
                                long CurrentSize = Convert.ToInt64(ctrl.lDiskSpaceRemaining);

                                // When folders are added, the folder's current size is counted as
                                // available, because that space is already taken by the folder
                                // itself. For example, 10 GB free plus a 4 GB folder allows a
                                // quota of up to 14 GB.
                                if (dropboxOperationType == OperationType.AddFolders)
                                {
                                    CurrentSize += wizdata_.InviterNetwork.CurrentSFolderSize;
                                }

                                // Three checks run in a fixed order and show the first failure
                                // only: quota above available space (886), then current folder
                                // size above available space (887), then current folder size above
                                // the quota. With 14 GB available and a 4 GB folder, a 3 GB quota
                                // fails only the last check.
                                if (wizdata_.InviterNetwork.QuotaSize > CurrentSize)
                                {
                                    MessageBox.Show(GUIInterface.Instance.TransMsg(886),
                                                    GUIInterface.Instance.TransMsg(104),//Title: Validation err
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);
                                }
                                else if (wizdata_.InviterNetwork.CurrentSFolderSize > CurrentSize)
                                {
                                    MessageBox.Show(GUIInterface.Instance.TransMsg(887),
                                                    GUIInterface.Instance.TransMsg(104),//Title: Validation err
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);
                                }
                                else if (wizdata_.InviterNetwork.CurrentSFolderSize > wizdata_.InviterNetwork.QuotaSize)
                                {
                                    MessageBox.Show("Cannot set QuotaSize less than CurentSFolderSize",
                                                    GUIInterface.Instance.TransMsg(104),//Title: Validation err
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);
                                }
                                else
                                {
                                    // The OK state is recorded before the branch, so both the
                                    // folder update path and the network creation path see it.
                                    wizdata_.processState = PrState.UserClicksOnOk;
                                    
                                    if (dropboxOperationType == OperationType.AddFolders)
                                    {
                                        string ToShow = string.Empty;
                                        // The quota is pushed to the existing network immediately.
                                        // The boolean result only selects between the success
                                        // message (888) and the failure message (889). Either way
                                        // the wizard then closes.
                                        if (GUIInterface.Instance.UpdateFSNetworkQuota(wizdata_.InviterNetwork))
                                        {
                                            ToShow = GUIInterface.Instance.TransMsg(888);
                                        }
                                        else
                                        {
                                            ToShow = GUIInterface.Instance.TransMsg(889);
                                        }
                                        // %Folder% in the translated text is replaced by the
                                        // network's name before the text is shown.
                                        ToShow = ToShow.Replace("%Folder%", wizdata_.InviterNetwork.Name);
                                        MessageBox.Show(ToShow, GUIInterface.Instance.TransMsg(890), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        // Setting Cancel makes the code after the validation close
                                        // the dialog instead of navigating to another page.
                                        Cancel = true;
                                    }
                                    else
                                    {
                                        // The new master setup and the folder wizards log the
                                        // completion stat, save the stats and create the network.
                                        // For any other task the result stays at -1.
                                        if (dropboxOperationType == OperationType.NewSetup_Master || dropboxOperationType == OperationType.CreateOLNetwork)
                                        {
                                            // The completion stat is written and saved before the
                                            // network is created, so it is recorded whatever
                                            // CreateOLFolder returns.
                                            GUIInterface.Instance.InsertStat(VisualTrack.OperationCategory.Wizard, VisualTrack.OperationStat.WizardCompletedM);
                                            GUIInterface.Instance.SaveStats();
                                            NetWorkQuotaErrorResult = CreateOLFolder();
                                        }

                                        // A negative result (including the untouched -1) counts as
                                        // a quota error and leaves CurrentPage unchanged. Zero moves to
                                        // Finish, and any positive value moves to FinishOne.
                                        if (NetWorkQuotaErrorResult < 0)
                                        {
                                            QuotaError = true;
                                        }

                                        // A zero result shows local.Failure. Any positive result
                                        // (not flagged as QuotaError) shows local.Success. A
                                        // negative result leaves CurrentPage as it was.
                                        if (NetWorkQuotaErrorResult == 0)
                                        {
                                            CurrentPage = local.Failure;
                                        }
                                        else if (!QuotaError)
                                        {
                                            CurrentPage = local.Success;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // This is the same message used for an unparsable size. It is shown here
                        // because the size box is empty.
                        MessageBox.Show(SYDERAInterface.GUIInterface.Instance.TransMsg(892),
                            SYDERAInterface.GUIInterface.Instance.TransMsg(104),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }

                // NavigateTolocal(CurrentPage) is also reached after a validation message. In
                // that case CurrentPage has not changed, so the same page is shown again.
                if (Cancel)
                {
                    // Close is reached when the permission check failed for AddFolders, or after
                    // the folder quota update message.
                    Close();
                }
                else
                {
                    NavigateTolocal(CurrentPage);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Event - "Back" Is button pressed
        /// </summary>
        private void SetSetupWizardBackState()
        {
            // Back is recorded as the last button action before any page change or browser launch
            // below.
            buttonAction_ = ButtonAction.Back;

            // Each case assigns the page that comes before the current one and shows it. The cases
            // for EditionInfo and the default are exceptions: they do not navigate.
            switch (CurrentPage)
            {
                // The pages of NavigateTolocal that show Back return to the page before them.
                case local.Proxy:
                case local.CreateAccount:
                case local.LoginExisting:
                    {
                        CurrentPage = local.Login;
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                case local.FSSelectFolder:
                case local.OLLogin:
                    {
                        CurrentPage = local.NetworkName;
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                case local.OLSelectStore:
                case local.OLSelectDelFolder:
                    {
                        CurrentPage = local.OLLogin;
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                case local.OLDefaultFolders:
                    {
                        CurrentPage = local.OLSelectStore;
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                case local.SyncFolderQuota:
                    {
                        CurrentPage = local.FSSelectFolder;
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                case local.Setup_B:
                case local.MasterSelection:
                    {
                        // Which page comes before Setup_B or MasterSelection depends on whether
                        // the login data is open to the network: PcAccessNfo if so, Setup_A if
                        // not.
                        if (loginData_.isOpenToNet)
                        {
                            CurrentPage = local.PcAccessNfo;
                        }
                        else
                        {
                            CurrentPage = local.Setup_A;
                        }
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                case local.CollectQuotaInfo:
                    {
                        // If dropboxOperationType is neither of these two tasks, CurrentPage stays CollectQuotaInfo, but
                        // the process state is still reset.
                        if (dropboxOperationType == OperationType.NewSetup_Master)
                        {
                            CurrentPage = local.OpenNetworkChoice;
                        }
                        if (dropboxOperationType == OperationType.NewSetup_OpenNetwork)
                        {
                            CurrentPage = local.OpenDiskLocation;
                        }
                        // The process state is set back to Unchanged when leaving the quota page
                        // backwards. This means an earlier OK from ApplyQuota does not carry over
                        // into later steps.
                        wizdata_.processState = PrState.Unchanged;
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                case local.OpenNetworkNumber:
                    {
                        // For NewSetup_Colleague, NewSetup_OpenNetwork and Join_OpenNetwork the
                        // previous page is OpenNetworkChoice. ModifyFolderQuota, and any other
                        // operation type, keeps OpenNetworkNumber, so the page is shown again.
                        if (dropboxOperationType == OperationType.NewSetup_Colleague)
                        {
                            CurrentPage = local.OpenNetworkChoice;
                        }
                        if (dropboxOperationType == OperationType.NewSetup_OpenNetwork || dropboxOperationType == OperationType.Join_OpenNetwork)
                        {
                            CurrentPage = local.OpenNetworkChoice;
                        }
                        if (dropboxOperationType == OperationType.ModifyFolderQuota)
                        {
                            CurrentPage = local.OpenNetworkNumber;
                        }
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                case local.warnPersonal:
                    {
                        // For ModifyFolderQuota, Back keeps warnPersonal on screen. Every other
                        // operation type returns to OpenNetworkNumber.
                        if (dropboxOperationType == OperationType.ModifyFolderQuota)
                        {
                            CurrentPage = local.warnPersonal;
                        }
                        else
                        {
                            CurrentPage = local.OpenNetworkNumber;
                        }
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                case local.ProtectFolderWarning:
                    {
                        CurrentPage = local.OpenNetworkNumber;
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                case local.OpenColleagueFolderLocation:
                    {
                        // NewSetup_Colleague goes back to Success. The two open network operation
                        // types go back to warnQuota. Any other operation type stays on
                        // OpenColleagueFolderLocation.
                        if (dropboxOperationType == OperationType.NewSetup_Colleague)
                        {
                            CurrentPage = local.Success;
                        }
                        if (dropboxOperationType == OperationType.NewSetup_OpenNetwork || dropboxOperationType == OperationType.Join_OpenNetwork)
                        {
                            CurrentPage = local.warnQuota;
                        }
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                case local.warnQuota:
                    {
                        // Only when bxd is false and bxe is true does Back go to
                        // OpenNetworkNumber. Every other combination goes to ProtectFolderWarning.
                        if (!bxd && bxe)
                        {
                            CurrentPage = local.OpenNetworkNumber;
                        }
                        else
                        {
                            CurrentPage = local.ProtectFolderWarning;
                        }
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                case local.EditionInfo:
                    {
                        // The buttons are disabled while the browser is being launched, so
                        // repeated clicks cannot start several launches. CurrentPage is not changed, so
                        // the purchase page stays current.
                        enableAllButtons(false);
                        bool wasVisible = (parentForm_ as MainDialog).Visible;
                        // A non-empty license key that can be upgraded opens the change-license
                        // link with the WPanel source. Any other license opens the purchase link
                        // with the KActiv source.
                        if (GUIInterface.Instance.License.LicenseKey != string.Empty && GUIInterface.Instance.License.IsUpgradePossible)
                        {
                            MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.link_changeLicense, UserActionSource.SourceEnum.WPanel, false, string.Empty);
                        }
                        else
                        {
                            MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.link_purchase, UserActionSource.SourceEnum.KActiv, false, string.Empty);
                        }
                        // The buttons are enabled again after LaunchTrackingUrl returns, whether
                        // or not the launch succeeded. If it throws, this line is not reached.
                        enableAllButtons(true);
                    }
                    break;
                case local.CollectAccountInfo:
                    {
                        // Back from the account page always goes to the quota page, whatever the
                        // operation type.
                        CurrentPage = local.CollectQuotaInfo;
                        // The syncFolderChecked_ flag is cleared when going back from the account page to the
                        // quota page.
                        syncFolderChecked_ = false;
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                case local.PcAccessNfo:
                    {
                        // PcAccessNfo always goes back to Setup_A. This matches the
                        // open-to-network branch of Setup_B above, which goes forward through
                        // PcAccessNfo.
                        CurrentPage = local.Setup_A;
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                default:
                    {
                        //Error, there is no defined previous step
                        MessageBox.Show(this,"Can't go Next - Missing a wizData for the current state");
                    }
                    break;
            }
        }

        /// <summary>
        /// Event - "Cancel" Is button pressed - show "Are you sure you want to cancel the Sync setup?"
        /// </summary>
        private void SetSetupWizardCancelState()
        {
            GUIInterface gui = GUIInterface.Instance;
            // The page is logged before anything else, so the log records where the user cancelled
            // even when they then answer No.
            gui.WriteLog("Wizard cancel, state: " + CurrentPage.ToString() + ".", false);

            // Cancel is recorded as the last button action, even for the EditionInfo and Activate
            // cases, which navigate instead of closing.
            buttonAction_ = ButtonAction.Cancel;

            switch (CurrentPage)
            {
                case local.Setup_A:
                case local.Setup_B:
                case local.MasterSelection:
                    {
                        DialogResult SelctionResult;
                        // This confirmation appears only on the setup pages. Answering No leaves
                        // the wizard open on the same page without navigating.
                        SelctionResult = MessageBox.Show(GUIInterface.Instance.TransMsg(415), //"Are you sure you want to cancel the Sync setup?"
                                               GUIInterface.Instance.TransMsg(508), //Title: Warning!
                                               MessageBoxButtons.YesNo,
                                               MessageBoxIcon.Question);

                        //Did the user choose to cancel this wizard?
                        if (SelctionResult == DialogResult.Yes)
                        {
                            // DialogResult is set to Cancel only on this path. The other closing
                            // paths call Close without assigning it.
                            DialogResult = DialogResult.Cancel;
                            Close();
                        }
                    }
                    break;
                case local.OpenNetworkInfo:
                    {
                        // The cancel stat is recorded and saved before the window is hidden and
                        // closed.
                        GUIInterface.Instance.InsertStat(VisualTrack.OperationCategory.Wizard, VisualTrack.OperationStat.WCancel);
                        GUIInterface.Instance.SaveStats();
                        // hide the window for now, some processing is pending in the background, we need to wait until done.
                        this.Visible = false;
                        // DoEvents processes pending window messages so the hidden state is
                        // applied before Close runs.
                        Application.DoEvents();
                        Close();
                    }
                    break;
                case local.EditionInfo:
                    {
                        // Cancel on the purchase page returns to the key entry page instead of
                        // closing the wizard.
                        CurrentPage = local.Activate;
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                case local.Activate:
                    {
                        // LeaveLicenseEntry is expected to set CurrentPage, because the page shown next is
                        // whatever CurrentPage holds after this call.
                        LeaveLicenseEntry();
                        NavigateTolocal(CurrentPage);
                    }
                    break;
                default:
                    {
                        // All other pages are hidden and closed immediately, without asking for
                        // confirmation.
                        this.Visible = false;
                        Application.DoEvents();
                        Close();
                    }
                    break;
            }
        }

        /// <summary>
        /// show/hide the buttons based on the layout
        /// </summary>
        private void SetStartPage(WizardButtons uiState, bool isCancel)
        {
            // The extra button buttonClose is moved off-screen first. Layouts that do not use it therefore
            // leave it hidden, and the layouts that use it place it again below.
            buttonClose.Location = new Point(-100, -100);

            // buttonNext is the main forward button, buttonBack is Back and buttonCancel is Cancel/No. Every layout ends
            // by giving buttonNext the focus, except RetryBeginCancel, which leaves the focus where it
            // is.
            switch (uiState)
            {
                // The Proxy layout is identical to NextBackCancel: all three main buttons are
                // shown with Next, Back and Cancel texts.
                case WizardButtons.Proxy:
                case WizardButtons.NextBackCancel:
                    buttonNext.Visible = true;
                    buttonBack.Visible = true;
                    buttonCancel.Visible = true;

                    buttonNext.Text = GUIInterface.Instance.TransMsg(59);//>Next
                    buttonBack.Text = GUIInterface.Instance.TransMsg(58);//Back
                    buttonCancel.Text = GUIInterface.Instance.TransMsg(60);//Cancel

                    buttonNext.Focus();
                    break;

                // Back is hidden but keeps its earlier text. Only visibility distinguishes this
                // layout from NextBackCancel.
                case WizardButtons.NextCancel:
                    buttonNext.Visible = true;
                    buttonBack.Visible = false;
                    buttonCancel.Visible = true;

                    buttonNext.Text = GUIInterface.Instance.TransMsg(59); // &Next >
                    buttonCancel.Text = GUIInterface.Instance.TransMsg(60);//Cancel

                    buttonNext.Focus();
                    break;

                // Only the forward button is shown, with the finish text (119). Back and Cancel
                // are hidden.
                case WizardButtons.Finish:
                    buttonNext.Visible = true;
                    buttonBack.Visible = false;
                    buttonCancel.Visible = false;

                    buttonNext.Text = GUIInterface.Instance.TransMsg(119);
                    buttonNext.Focus();
                    break;

                case WizardButtons.FinishFailure:
                    buttonNext.Visible = true;
                    buttonBack.Visible = false;
                    buttonCancel.Visible = false;

                    // The failure finish text is built from message 994, with a leading ">" and a
                    // trailing "...".
                    buttonNext.Text = ">" + GUIInterface.Instance.TransMsg(994) + "...";
                    buttonNext.Focus();
                    break;

                case WizardButtons.BeginOnly:
                    buttonNext.Visible = true;
                    // ButtonType and PixMoveToRight are set here but not reset by layouts such as
                    // NextBackCancel. Those layouts therefore keep whatever values the last layout
                    // left.
                    buttonNext.ButtonType = SNButton.IconType.TYPE_NORMAL;
                    buttonNext.PixMoveToRight = 0;
                    buttonBack.Visible = false;
                    buttonCancel.Visible = false;

                    buttonNext.Text = GUIInterface.Instance.TransMsg(163);
                    buttonNext.Focus();
                    break;

                case WizardButtons.FoldersEdit:
                    {
                        buttonNext.Visible = true;
                        buttonBack.Visible = false;
                        buttonCancel.Visible = true;

                        // buttonClose gets its style here. Its visibility is not set in this
                        // layout, so it stays as an earlier layout left it.
                        buttonClose.ButtonType = SNButton.IconType.TYPE_NORMAL;
                        buttonClose.PixMoveToRight = 0;

                        buttonClose.Text = GUIInterface.Instance.TransMsg(78);
                        buttonNext.Text = GUIInterface.Instance.TransMsg(59);//>Next
                        buttonCancel.Text = GUIInterface.Instance.TransMsg(60);//Cancel

                        // The buttons are right-aligned in this order, buttonClose first, so buttonCancel and buttonNext
                        // end up at their final positions. buttonClose is then placed 10 pixels to the
                        // right of buttonCancel.
                        SetNavigationButtons(buttonClose);
                        SetNavigationButtons(buttonCancel);
                        SetNavigationButtons(buttonNext);

                        // Example: if buttonCancel ends at X=300 with width 80, buttonClose is
                        // placed at X=390, on the same row as buttonNext.
                        buttonClose.Location = new Point(buttonCancel.Location.X + buttonCancel.Width + 10, buttonNext.Location.Y);

                        buttonNext.Focus();
                    }
                    break;

                // This layout looks like BeginOnly but also shows Cancel, whose text is not
                // changed here.
                case WizardButtons.OkCancel:
                    buttonNext.Visible = true;
                    buttonNext.ButtonType = SNButton.IconType.TYPE_NORMAL;
                    buttonNext.PixMoveToRight = 0;
                    buttonBack.Visible = false;
                    buttonCancel.Visible = true;

                    buttonNext.Text = GUIInterface.Instance.TransMsg(163);
                    buttonNext.Focus();
                    break;

                case WizardButtons.RetryBeginCancel:
                    {
                        // buttonClose is enabled explicitly here, because TrialLicense with
                        // isCancel may have left it disabled. Its text is not set, so it keeps its
                        // previous caption.
                        buttonClose.Enabled = true;
                        buttonClose.Visible = true;
                        buttonNext.Visible = true;
                        buttonBack.Visible = false;
                        buttonCancel.Visible = true;

                        buttonNext.Text = GUIInterface.Instance.TransMsg(163);
                        buttonCancel.Text = GUIInterface.Instance.TransMsg(60);//Cancel

                        // The same right-to-left order as FoldersEdit is used. The button styles
                        // are set after positioning, and the focus is left where it was.
                        SetNavigationButtons(buttonClose);
                        SetNavigationButtons(buttonCancel);
                        SetNavigationButtons(buttonNext);

                        buttonClose.Location = new Point(buttonCancel.Location.X + buttonCancel.Width + 10, buttonNext.Location.Y);

                        buttonNext.ButtonType = SNButton.IconType.TYPE_NORMAL;
                        buttonClose.ButtonType = SNButton.IconType.TYPE_NORMAL;
                        buttonCancel.ButtonType = SNButton.IconType.TYPE_NORMAL;

                        buttonNext.PixMoveToRight = 0;
                        buttonClose.PixMoveToRight = 0;
                        buttonCancel.PixMoveToRight = 0;
                    }
                    break;

                case WizardButtons.BeginBack://Show back and next
                    // Back uses its own text (417) here instead of the usual Back text (58), and
                    // Cancel is hidden.
                    buttonNext.Visible = true;
                    buttonBack.Visible = true;
                    buttonCancel.Visible = false;

                    buttonNext.ButtonType = SNButton.IconType.TYPE_NORMAL;
                    buttonBack.ButtonType = SNButton.IconType.TYPE_NORMAL;

                    buttonNext.PixMoveToRight = 0;
                    buttonBack.PixMoveToRight = 0;

                    buttonNext.Text = GUIInterface.Instance.TransMsg(163);
                    buttonBack.Text = GUIInterface.Instance.TransMsg(417);

                    buttonNext.Focus();

                    break;

                case WizardButtons.Continue:
                // Continue and NextOnly share this layout: only the forward button, with the Next
                // text.
                case WizardButtons.NextOnly:
                    {
                        buttonNext.Visible = true;
                        buttonBack.Visible = false;
                        buttonCancel.Visible = false;

                        buttonNext.Text = GUIInterface.Instance.TransMsg(59);
                        buttonNext.Focus();
                    }
                    break;

                case WizardButtons.BackNext:
                    {
                        buttonNext.Visible = true;
                        buttonBack.Visible = true;
                        buttonCancel.Visible = false;

                        buttonNext.Text = GUIInterface.Instance.TransMsg(59);
                        buttonBack.Text = GUIInterface.Instance.TransMsg(58);
                        buttonNext.Focus();
                    }
                    break;

                case WizardButtons.TrialLicense:
                    {
                        // buttonBack visibility is not set here, so it stays as the previous
                        // layout left it.
                        buttonNext.Visible = true;
                        buttonCancel.Visible = true;
                        buttonClose.Visible = true;

                        buttonClose.ButtonType = SNButton.IconType.TYPE_NORMAL;
                        buttonClose.PixMoveToRight = 0;

                        buttonCancel.Text = GUIInterface.Instance.TransMsg(998);//No
                        buttonClose.Text = GUIInterface.Instance.TransMsg(553);//Yes - Proceed protection
                        buttonNext.Text = GUIInterface.Instance.TransMsg(20);

                        SetNavigationButtons(buttonClose);
                        SetNavigationButtons(buttonCancel);
                        SetNavigationButtons(buttonNext);

                        //Center the extra button between the cancel and the next button
                        int btn_BackButWidth = buttonNext.Location.X - (buttonCancel.Location.X + buttonCancel.Width);
                        if (btn_BackButWidth > 0)
                        {
                            btn_BackButWidth /= 2;
                            int retryPos = buttonCancel.Location.X + buttonCancel.Width + btn_BackButWidth;
                            // The variable now holds the left X of buttonClose, not a width.
                            btn_BackButWidth = retryPos - buttonClose.Width / 2;
                        }
                        else
                        {
                            // When there is no gap (the buttons touch or overlap), buttonClose is placed 1
                            // pixel after the right edge of buttonCancel instead.
                            btn_BackButWidth = buttonCancel.Location.X + buttonCancel.Width + 1;
                        }
                        buttonClose.Location = new Point(btn_BackButWidth, buttonNext.Location.Y);

                        if (isCancel)
                        {
                            // When isCancel is true, buttonClose stays visible but disabled.
                            // Nothing in this method enables it again except the RetryBeginCancel
                            // layout.
                            buttonClose.Enabled = false;
                        }

                        buttonNext.Focus();
                    }
                    break;

                case WizardButtons.CloseOnly:
                    {
                        buttonNext.Visible = false;
                        buttonBack.Visible = false;
                        buttonCancel.Visible = false;
                        buttonClose.Visible = true;

                        // The Close text comes from the Language key BTN_CLOSE instead of a
                        // numbered message.
                        buttonClose.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.BTN_CLOSE);
                        SetNavigationButtons(buttonClose);
                        // buttonClose is placed 10 pixels from the right edge of panelButtons, at
                        // the Y position of the hidden buttonCancel, so it lines up with the usual
                        // button row.
                        buttonClose.Location = new Point(panelButtons.Width - buttonClose.Width - 10, buttonCancel.Location.Y);
                        buttonClose.Focus();
                    }
                    break;

                case WizardButtons.Activate:
                    {
                        // The key page: Activate, the buy button its page names (buttonClose) and Cancel.
                        buttonNext.Visible = true;
                        buttonBack.Visible = false;
                        buttonCancel.Visible = true;
                        buttonClose.Visible = true;

                        // The forward button's text comes from the Language key logo552.
                        // buttonClose keeps its earlier text.
                        buttonNext.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo552);
                        buttonCancel.Text = GUIInterface.Instance.TransMsg(60);//Cancel

                        SetNavigationButtons(buttonClose);
                        SetNavigationButtons(buttonCancel);
                        SetNavigationButtons(buttonNext);
                        // buttonClose is placed 10 pixels to the right of buttonCancel, the same
                        // placement FoldersEdit uses.
                        buttonClose.Location = new Point(buttonCancel.Location.X + buttonCancel.Width + 10, buttonNext.Location.Y);

                        buttonNext.Focus();
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the three main buttons are switched. The extra button buttonClose keeps its own Enabled
        /// state.
        /// </summary>
        private void enableAllButtons(bool state)
        {
            // SetSetupWizardBackState uses this to block all three main buttons while the browser
            // launch runs.
            buttonNext.Enabled = state;
            buttonBack.Enabled = state;
            buttonCancel.Enabled = state;
        }

        /// <summary>
        /// Adds the panel to panelContent and docks it to fill, with the visibility chosen by the caller.
        /// Adding a control that is already in panelContent only moves it to the end of the collection.
        /// </summary>
        private void AddPage(Control UIPanel, bool isVisible)
        {
            // The caller chooses visibility, so pages can be added hidden in advance and shown
            // later.
            this.panelContent.Controls.Add(UIPanel);
            UIPanel.Dock = DockStyle.Fill;
            UIPanel.Visible = isVisible;
        }

        /// <summary>
        /// Same as AddPage, except the control is always made visible. Other pages already in
        /// panelContent are not hidden here.
        /// </summary>
        private void SetPage(Control control)
        {
            this.panelContent.Controls.Add(control);
            control.Dock = DockStyle.Fill;
            control.Visible = true;
        }
    }
}
