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
            // Any exception in the lookup or assignment is swallowed, so the role simply stays
            // unchanged and the user gets no message.
            try
            {
                GUIInterface i = GUIInterface.Instance;
                // The role is only written when the rights check passes for this peer; otherwise
                // the method returns silently.
                if(i.RightManagement.AssignRoleAllowed(bxw.PeerID))
                {
                    Role selectedRole=Role.AdminAll;
                    ArrayList roles = ctrl.roles;
                    // The combo box index is used directly as an index into ctrl.roles, so both
                    // lists must keep the same order. An index of -1 (nothing selected) or one
                    // past the end throws and ends up in the empty catch.
                    selectedRole = (Role)roles[ctrl.rToCbox.SelectedIndex];
                    GUIInterface.Instance.RightManagement.SetPeerRole(
                        bxw.PeerID, 
                        bxw.PeerName, 
                        selectedRole);
                }                
            }
            catch(Exception)
            {

            }
        }

        /// <summary>
        /// Validates the quota entered on the quota page, stores it on bxw.Peer and then either
        /// closes the wizard (adding a folder) or moves on to a finish state. Every message box
        /// here leaves the wizard on the current page.
        /// </summary>
        private void ApplyQuota(ControlSyncFolderQuota ctrl)
        {
            try
            {
                bool Cancel = false;
                bool QuotaError = false;

                int NetWorkQuotaErrorResult = -1;

                //Only an allowed user may change the quota of an existing folder
                if (bxq == ProcessTask.Other_AddFolder)
                {
                    // When adding a folder, both a license that allows admin work and an AdminAll
                    // role on the peer are required. Missing either one closes the dialog without
                    // applying anything.
                    if (!GUIInterface.Instance.License.AdminAllowed || bxw.Peer.Role != Role.AdminAll)
                    {
                        Cancel = true;
                    }
                }

                if (!Cancel)
                {
                    double SizeValue;
                    // An empty text box is reported with the same message (892) as text that
                    // cannot be parsed.
                    if (ctrl.tbLabel.Text.Length > 0)
                    {
                        SizeValue = 0;

                        //Check the validity of the size
                        if (!double.TryParse(ctrl.tbLabel.Text, out SizeValue))
                        {
                            DialogResult SelctionResult;
                            SelctionResult = MessageBox.Show(GUIInterface.Instance.TransMsg(892),
                                GUIInterface.Instance.TransMsg(104), //Error
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                        else if (!(SizeValue >= 0))
                        {
                            MessageBox.Show(GUIInterface.Instance.TransMsg(891),//The quota must be at least 0
                                GUIInterface.Instance.TransMsg(104), //Title: Validation errors
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
                        }
                        else
                        {
                            //Convert the value to bytes
                            Double Bytes= 0;
                            // If no unit is selected (SelectedIndex -1), or the index is above 2,
                            // Bytes stays 0. A quota of 0 is then stored.
                            switch (ctrl.cbbSize.SelectedIndex)
                            {
                                // Binary units are used: 1 MB = 2^20 bytes. For example, 2.5 in
                                // the GB entry gives 2.5 * 1073741824 = 2684354560 bytes.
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

                            // Convert.ToInt64 rounds to the nearest whole number. A value beyond
                            // the Int64 range throws OverflowException, which is swallowed by the
                            // outer catch, so nothing after this line runs.
                            bxw.Peer.QuotaSize = Convert.ToInt64(Bytes);
                            // The selected unit index is kept so the same unit can be shown again
                            // later.
                            bxw.sizeType = ctrl.cbbSize.SelectedIndex;

                            // The warning limit is read from a numeric up-down control. Its Value
                            // is a decimal, which is rounded to an int.
                            bxw.Peer.QuotaWarningLimit = Convert.ToInt32(ctrl.numValue.Value);
                            
                            // Only indexes 0 and 1 map to an action. Any other selection keeps the
                            // action the peer already had.
                            switch (ctrl.cbbNormalState.SelectedIndex)
                            {
                                case 0:
                                    bxw.Peer.QuotaSizeExceededAction = QuotaSizeLimitExceededAction.WarnAndUpload;
                                    break;
                                case 1:
                                    bxw.Peer.QuotaSizeExceededAction = QuotaSizeLimitExceededAction.StopUpload;
                                    break;
                                default:
                                    break;
                            }

                            //Check if the Quota is valid
                            if (bxw.Peer.QuotaSize >= 0)
                            {                      
                                long CurrentSize = Convert.ToInt64(ctrl.lblFolderSizeDetails);

                                // When adding a folder, the peer's current synced folder size is
                                // added to the size read from the control before the comparisons
                                // below.
                                if (bxq == ProcessTask.Other_AddFolder)
                                {
                                    CurrentSize += bxw.Peer.CurrentSFolderSize;
                                }

                                // These three checks run in order, and only the first one that
                                // matches shows its message. All of them must fail before the
                                // quota is accepted.
                                if (bxw.Peer.QuotaSize > CurrentSize)
                                {
                                    MessageBox.Show(GUIInterface.Instance.TransMsg(886),
                                                    GUIInterface.Instance.TransMsg(104),//Title: Validation err
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);
                                }
                                else if (bxw.Peer.CurrentSFolderSize > CurrentSize)
                                {
                                    MessageBox.Show(GUIInterface.Instance.TransMsg(887),
                                                    GUIInterface.Instance.TransMsg(104),//Title: Validation err
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);
                                }
                                else if (bxw.Peer.CurrentSFolderSize > bxw.Peer.QuotaSize)
                                {
                                    MessageBox.Show("Cannot set QuotaSize less than CurentSFolderSize",
                                                    GUIInterface.Instance.TransMsg(104),//Title: Validation err
                                                    MessageBoxButtons.OK,
                                                    MessageBoxIcon.Error);
                                }
                                else
                                {
                                    // The process state is marked as confirmed before the network
                                    // update or the finish step.
                                    bxw.processState = PrState.UserClicksOnOk;
                                    
                                    if (bxq == ProcessTask.Other_AddFolder)
                                    {
                                        string ToShow = string.Empty;
                                        // The result message depends on whether the network quota
                                        // update succeeded (888) or failed (889). Either way the
                                        // dialog closes afterwards, because Cancel is set.
                                        if (GUIInterface.Instance.UpdateFSNetworkQuota(bxw.Peer))
                                        {
                                            ToShow = GUIInterface.Instance.TransMsg(888);
                                        }
                                        else
                                        {
                                            ToShow = GUIInterface.Instance.TransMsg(889);
                                        }
                                        // The translated text is expected to contain a %Folder%
                                        // placeholder. If it is missing, the message is shown
                                        // unchanged.
                                        ToShow = ToShow.Replace("%Folder%", bxw.Peer.Name);
                                        MessageBox.Show(ToShow, GUIInterface.Instance.TransMsg(890), MessageBoxButtons.OK, MessageBoxIcon.Information);
                                        Cancel = true;
                                    }
                                    else
                                    {
                                        // Only the new master setup logs the completion stat,
                                        // saves the stats and calls SydeRaInvoke. For any other
                                        // task the result stays at -1.
                                        if (bxq == ProcessTask.NewSetup_Master)
                                        {
                                            GUIInterface.Instance.InsertStat(VisualTrack.OperationCategory.Wizard, VisualTrack.OperationStat.WizardCompletedM);
                                            GUIInterface.Instance.SaveStats();
                                            NetWorkQuotaErrorResult = SydeRaInvoke();
                                        }

                                        // A negative result (including the untouched -1) counts as
                                        // a quota error and leaves bxo unchanged. Zero moves to
                                        // Finish, and any positive value moves to FinishOne.
                                        if (NetWorkQuotaErrorResult < 0)
                                        {
                                            QuotaError = true;
                                        }

                                        if (NetWorkQuotaErrorResult == 0)
                                        {
                                            bxo = WizState.Finish;
                                        }
                                        else if (!QuotaError)
                                        {
                                            bxo = WizState.FinishOne;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        MessageBox.Show(SYDERAInterface.GUIInterface.Instance.TransMsg(892),
                            SYDERAInterface.GUIInterface.Instance.TransMsg(104),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);
                    }
                }

                // ShowCurrentAndDisableCancel(bxo) is also reached after a validation message. In
                // that case bxo has not changed, so the same page is shown again.
                if (Cancel)
                {
                    Close();
                }
                else
                {
                    ShowCurrentAndDisableCancel(bxo);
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
            // Recorded before the switch so that later code can tell the page change came from
            // Back.
            bxr = ButtonAction.Back;

            // Maps each state to the page that comes before it. Some cases set the same state
            // again or set nothing, depending on the task. In those cases the current page is
            // simply shown again.
            switch (bxo)
            {
                case WizState.Setup_B:
                case WizState.MasterSelection:
                    {
                        if (bxz.isOpenToNet)
                        {
                            bxo = WizState.PcAccessNfo;
                        }
                        else
                        {
                            bxo = WizState.Setup_A;
                        }
                        ShowCurrentAndDisableCancel(bxo);
                    }
                    break;
                case WizState.CollectQuotaInfo:
                    {
                        // If bxq is neither of these two tasks, bxo stays CollectQuotaInfo, but
                        // the process state is still reset.
                        if (bxq == ProcessTask.NewSetup_Master)
                        {
                            bxo = WizState.OpenNetworkChoice;
                        }
                        if (bxq == ProcessTask.NewSetup_OpenNetwork)
                        {
                            bxo = WizState.OpenDiskLocation;
                        }
                        // Going back from the quota page discards a confirmation made earlier by
                        // ApplyQuota.
                        bxw.processState = PrState.Unchanged;
                        ShowCurrentAndDisableCancel(bxo);
                    }
                    break;
                case WizState.OpenNetworkNumber:
                    {
                        if (bxq == ProcessTask.NewSetup_Colleague)
                        {
                            bxo = WizState.OpenNetworkChoice;
                        }
                        if (bxq == ProcessTask.NewSetup_OpenNetwork || bxq == ProcessTask.Join_OpenNetwork)
                        {
                            bxo = WizState.OpenNetworkChoice;
                        }
                        if (bxq == ProcessTask.Other_ChangeQuota)
                        {
                            bxo = WizState.OpenNetworkNumber;
                        }
                        ShowCurrentAndDisableCancel(bxo);
                    }
                    break;
                case WizState.warnPersonal:
                    {
                        if (bxq == ProcessTask.Other_ChangeQuota)
                        {
                            bxo = WizState.warnPersonal;
                        }
                        else
                        {
                            bxo = WizState.OpenNetworkNumber;
                        }
                        ShowCurrentAndDisableCancel(bxo);
                    }
                    break;
                case WizState.ProtectFolderWarning:
                    {
                        bxo = WizState.OpenNetworkNumber;
                        ShowCurrentAndDisableCancel(bxo);
                    }
                    break;
                case WizState.OpenColleagueFolderLocation:
                    {
                        if (bxq == ProcessTask.NewSetup_Colleague)
                        {
                            bxo = WizState.FinishOne;
                        }
                        if (bxq == ProcessTask.NewSetup_OpenNetwork || bxq == ProcessTask.Join_OpenNetwork)
                        {
                            bxo = WizState.warnQuota;
                        }
                        ShowCurrentAndDisableCancel(bxo);
                    }
                    break;
                case WizState.warnQuota:
                    {
                        // Which page comes before warnQuota depends on the flags bxd and bxe. Only
                        // the combination of !bxd and bxe returns to OpenNetworkNumber.
                        if (!bxd && bxe)
                        {
                            bxo = WizState.OpenNetworkNumber;
                        }
                        else
                        {
                            bxo = WizState.ProtectFolderWarning;
                        }
                        ShowCurrentAndDisableCancel(bxo);
                    }
                    break;
                case WizState.PurchaseLicense:
                    {
                        // The buttons are disabled while the browser is being launched, so
                        // repeated clicks cannot start several launches. bxo is not changed, so
                        // the purchase page stays current.
                        enableAllButtons(false);
                        bool wasVisible = (bxs as MainDialog).appliWindow.Visible;
                        // A stored key that can be upgraded opens the change-license link. Any
                        // other case, including an empty key, opens the purchase link.
                        if (GUIInterface.Instance.License.LicenseKey != string.Empty && GUIInterface.Instance.License.IsUpgradePossible)
                        {
                            MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.link_changeLicense, UserActionSource.SourceEnum.WPanel, false, string.Empty);
                        }
                        else
                        {
                            MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.link_purchase, UserActionSource.SourceEnum.KActiv, false, string.Empty);
                        }
                        enableAllButtons(true);
                    }
                    break;
                case WizState.CollectAccountInfo:
                    {
                        bxo = WizState.CollectQuotaInfo;
                        // The bxj flag is cleared when going back from the account page to the
                        // quota page.
                        bxj = false;
                        ShowCurrentAndDisableCancel(bxo);
                    }
                    break;
                case WizState.PcAccessNfo:
                    {
                        bxo = WizState.Setup_A;
                        ShowCurrentAndDisableCancel(bxo);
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
            // Logs the state in which the user cancelled, before any state change.
            gui.WriteLog("Wizard cancel, state: " + bxo.ToString() + ".", false);

            bxr = ButtonAction.Cancel;

            switch (bxo)
            {
                // Only the first setup pages ask for confirmation. Answering No leaves the wizard
                // open on the same page.
                case WizState.Setup_A:
                case WizState.Setup_B:
                case WizState.MasterSelection:
                    {
                        DialogResult SelctionResult;
                        SelctionResult = MessageBox.Show(GUIInterface.Instance.TransMsg(415), //"Are you sure you want to cancel the Sync setup?"
                                               GUIInterface.Instance.TransMsg(508), //Title: Warning!
                                               MessageBoxButtons.YesNo,
                                               MessageBoxIcon.Question);

                        //Did the user choose to cancel this wizard?
                        if (SelctionResult == DialogResult.Yes)
                        {
                            // DialogResult is set before the manager is closed, so whoever opened
                            // the dialog sees a Cancel result.
                            DialogResult = DialogResult.Cancel;
                            (bxs as MainDialog).appliMgr.Close();
                        }
                    }
                    break;
                case WizState.OpenNetworkInfo:
                    {
                        GUIInterface.Instance.InsertStat(Visual_Track, Visual_Track_Product.WCancel);
                        GUIInterface.Instance.SaveStats();
                        // hide the window for now, some processing is pending in the background, we need to wait until done.
                        this.Visible = false;
                        Application.DoEvents();
                        Close();
                    }
                    break;
                case WizState.PurchaseLicense:
                    {
                        // In the license states, Cancel moves between pages instead of closing:
                        // the purchase page returns to key entry.
                        bxo = WizState.EnterLicenseKey;
                        ShowCurrentAndDisableCancel(bxo);
                    }
                    break;
                case WizState.EnterLicenseKey:
                    {
                        // LeaveLicenseEntry is expected to set bxo, because the page shown next is
                        // whatever bxo holds after this call.
                        LeaveLicenseEntry();
                        ShowCurrentAndDisableCancel(bxo);
                    }
                    break;
                default:
                    {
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
        private void ShowCurrentAndDisableCancel(ButtonLayout uiState, bool isCancel)
        {
            // The extra button bxa is moved off-screen first. Layouts that do not use it therefore
            // leave it hidden, and the layouts that use it place it again below.
            bxa.Location = new Point(-100, -100);

            // bwx is the main forward button, bwy is Back and bwz is Cancel/No. Every layout ends
            // by giving bwx the focus, except RetryBeginCancel, which leaves the focus where it
            // is.
            switch (uiState)
            {
                case ButtonLayout.NextBackCancel:
                    bwx.Visible = true;
                    bwy.Visible = true;
                    bwz.Visible = true;

                    bwx.Text = GUIInterface.Instance.TransMsg(59);//>Next
                    bwy.Text = GUIInterface.Instance.TransMsg(58);//Back
                    bwz.Text = GUIInterface.Instance.TransMsg(60);//Cancel

                    bwx.Focus();
                    break;

                case ButtonLayout.NextCancel:
                    bwx.Visible = true;
                    bwy.Visible = false;
                    bwz.Visible = true;

                    bwx.Text = GUIInterface.Instance.TransMsg(59); // &Next >
                    bwz.Text = GUIInterface.Instance.TransMsg(60);//Cancel

                    bwx.Focus();
                    break;

                case ButtonLayout.Finish:
                    bwx.Visible = true;
                    bwy.Visible = false;
                    bwz.Visible = false;

                    bwx.Text = GUIInterface.Instance.TransMsg(119);
                    bwx.Focus();
                    break;

                case ButtonLayout.FinishOne:
                    bwx.Visible = true;
                    bwy.Visible = false;
                    bwz.Visible = false;

                    bwx.Text = ">" + GUIInterface.Instance.TransMsg(994) + "...";
                    bwx.Focus();
                    break;

                case ButtonLayout.BeginOnly:
                    bwx.Visible = true;
                    bwx.ButtonType = SNButton.IconType.TYPE_NORMAL;
                    bwx.PixMoveToRight = 0;
                    bwy.Visible = false;
                    bwz.Visible = false;

                    bwx.Text = GUIInterface.Instance.TransMsg(163);
                    bwx.Focus();
                    break;

                case ButtonLayout.RetryNextCancel:
                    {
                        bwx.Visible = true;
                        bwy.Visible = false;
                        bwz.Visible = true;

                        bxa.ButtonType = SNButton.IconType.TYPE_NORMAL;
                        bxa.PixMoveToRight = 0;

                        bxa.Text = GUIInterface.Instance.TransMsg(78);
                        bwx.Text = GUIInterface.Instance.TransMsg(59);//>Next
                        bwz.Text = GUIInterface.Instance.TransMsg(60);//Cancel

                        // The buttons are right-aligned in this order, bxa first, so bwz and bwx
                        // end up at their final positions. bxa is then placed 10 pixels to the
                        // right of bwz.
                        MoveButtonToRight(bxa);
                        MoveButtonToRight(bwz);
                        MoveButtonToRight(bwx);

                        bxa.Location = new Point(bwz.Location.X + bwz.Width + 10, bwx.Location.Y);

                        bwx.Focus();
                    }
                    break;

                case ButtonLayout.BeginCancel:
                    bwx.Visible = true;
                    bwx.ButtonType = SNButton.IconType.TYPE_NORMAL;
                    bwx.PixMoveToRight = 0;
                    bwy.Visible = false;
                    bwz.Visible = true;

                    bwx.Text = GUIInterface.Instance.TransMsg(163);
                    bwx.Focus();
                    break;

                case ButtonLayout.RetryBeginCancel:
                    {
                        bxa.Enabled = true;
                        bxa.Visible = true;
                        bwx.Visible = true;
                        bwy.Visible = false;
                        bwz.Visible = true;

                        bwx.Text = GUIInterface.Instance.TransMsg(163);
                        bwz.Text = GUIInterface.Instance.TransMsg(60);//Cancel

                        MoveButtonToRight(bxa);
                        MoveButtonToRight(bwz);
                        MoveButtonToRight(bwx);

                        bxa.Location = new Point(bwz.Location.X + bwz.Width + 10, bwx.Location.Y);

                        bwx.ButtonType = SNButton.IconType.TYPE_NORMAL;
                        bxa.ButtonType = SNButton.IconType.TYPE_NORMAL;
                        bwz.ButtonType = SNButton.IconType.TYPE_NORMAL;

                        bwx.PixMoveToRight = 0;
                        bxa.PixMoveToRight = 0;
                        bwz.PixMoveToRight = 0;
                    }
                    break;

                case ButtonLayout.BeginBack://Show back and next
                    bwx.Visible = true;
                    bwy.Visible = true;
                    bwz.Visible = false;

                    bwx.ButtonType = SNButton.IconType.TYPE_NORMAL;
                    bwy.ButtonType = SNButton.IconType.TYPE_NORMAL;

                    bwx.PixMoveToRight = 0;
                    bwy.PixMoveToRight = 0;

                    bwx.Text = GUIInterface.Instance.TransMsg(163);
                    bwy.Text = GUIInterface.Instance.TransMsg(417);

                    bwx.Focus();

                    break;

                case ButtonLayout.NextOnly:
                    {
                        bwx.Visible = true;
                        bwy.Visible = false;
                        bwz.Visible = false;

                        bwx.Text = GUIInterface.Instance.TransMsg(59);
                        bwx.Focus();
                    }
                    break;

                case ButtonLayout.NextBack:
                    {
                        bwx.Visible = true;
                        bwy.Visible = true;
                        bwz.Visible = false;

                        bwx.Text = GUIInterface.Instance.TransMsg(59);
                        bwy.Text = GUIInterface.Instance.TransMsg(58);
                        bwx.Focus();
                    }
                    break;

                case ButtonLayout.YesNoCancel:
                    {
                        bwx.Visible = true;
                        bwz.Visible = true;
                        bxa.Visible = true;

                        bxa.ButtonType = SNButton.IconType.TYPE_NORMAL;
                        bxa.PixMoveToRight = 0;

                        bwz.Text = GUIInterface.Instance.TransMsg(998);//No
                        bxa.Text = GUIInterface.Instance.TransMsg(553);//Yes - Proceed protection
                        bwx.Text = GUIInterface.Instance.TransMsg(20);

                        MoveButtonToRight(bxa);
                        MoveButtonToRight(bwz);
                        MoveButtonToRight(bwx);

                        //Center the extra button between the cancel and the next button
                        int btn_BackButWidth = bwx.Location.X - (bwz.Location.X + bwz.Width);
                        if (btn_BackButWidth > 0)
                        {
                            btn_BackButWidth /= 2;
                            int retryPos = bwz.Location.X + bwz.Width + btn_BackButWidth;
                            btn_BackButWidth = retryPos - bxa.Width / 2;
                        }
                        else
                        {
                            // When there is no gap (the buttons touch or overlap), bxa is placed 1
                            // pixel after the right edge of bwz instead.
                            btn_BackButWidth = bwz.Location.X + bwz.Width + 1;
                        }
                        bxa.Location = new Point(btn_BackButWidth, bwx.Location.Y);

                        // When this layout is shown for a cancel, the extra Yes button is shown
                        // but cannot be clicked.
                        if (isCancel)
                        {
                            bxa.Enabled = false;
                        }

                        bwx.Focus();
                    }
                    break;
            }
        }

        /// <summary>
        /// Only the three main buttons are switched. The extra button bxa keeps its own Enabled
        /// state.
        /// </summary>
        private void enableAllButtons(bool state)
        {
            bwx.Enabled = state;
            bwy.Enabled = state;
            bwz.Enabled = state;
        }

        /// <summary>
        /// Adds the panel to bww and docks it to fill, with the visibility chosen by the caller.
        /// Adding a control that is already in bww only moves it to the end of the collection.
        /// </summary>
        private void panelMainContentClear(Control UIPanel, bool isVisible)
        {
            this.bww.Controls.Add(UIPanel);
            UIPanel.Dock = DockStyle.Fill;
            UIPanel.Visible = isVisible;
        }

        /// <summary>
        /// Same as panelMainContentClear with visibility forced on.
        /// </summary>
        private void showControl(Control control)
        {
            this.bww.Controls.Add(control);
            control.Dock = DockStyle.Fill;
            control.Visible = true;
        }
    }
}
