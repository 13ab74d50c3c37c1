/*
 * Handles the wizard's Next action: it reads the control on the current page, checks and stores
 * its input, and picks the next page. ActivateScreen dispatches on CurrentPage to a per-page
 * handler. Handlers either move on by setting CurrentPage and calling NavigateTolocal, or leave
 * the page showing with a field focused. Terminal pages close the form instead. State passes
 * between pages through loginData_ (account and proxy), wizdata_ (network), nextAction_ and
 * dropboxOperationType, so the order of pages matters. For example, ProxySettingsDone relies on
 * nextAction_ having been set earlier by AccountNewOrExistingDone.
 */
namespace SYDERA
{
    using BELDADEX;
    using SYDERAInterface;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class WizardDialog : Form
    {
        /// <summary>
        /// Runs the handler for the page being confirmed, then decides whether the wizard should
        /// close. Any exception from a handler is logged and sends the wizard to the Failure page
        /// rather than escaping to the caller.
        /// </summary>
        private void ActivateScreen()
        {
            // flag means "close the form after this page". Only the terminal cases below set it,
            // plus FSSelectFolder when its handler has moved on to FSCompleted.
            bool flag = false;
            // Records that a Next action is in progress before any handler runs.
            this.buttonAction_ = ButtonAction.Activating;
            SYDERAInterface.GUIInterface.Instance.WriteLog("Activating Screen:" + this.CurrentPage.ToString() + " -----------------------------------", false);
            try
            {
                // Buttons stay disabled while the handler works, so a second click cannot start
                // another pass while message boxes or wait dialogs are open. The finally block
                // turns them back on on every path.
                this.enableAllButtons(false);
                switch (this.CurrentPage)
                {
                    case local.Proxy:
                        {
                            // Proxy settings are saved and the wizard returns to the account page
                            // chosen before the proxy page.
                            this.ProxySettingsDone((ControlProxySettings)this.MainPanel);
                            break;
                        }
                    case local.Login:
                        {
                            // This page reads its control from the first child of panelContent, not from
                            // MainPanel like the other pages. Changing how that page is hosted would
                            // break this cast.
                            this.AccountNewOrExistingDone((ControlAccountNewOrExisting)this.panelContent.Controls[0]);
                            break;
                        }
                    case local.CreateAccount:
                        {
                            // The direct cast throws InvalidCastException if MainPanel holds
                            // another control. The catch below then routes to Failure.
                            ControlAccountNew e = (ControlAccountNew)this.MainPanel;
                            // AccountNewDone and AccountExistingDone return false only when saving the peer info failed. In
                            // that case the wizard goes back to the new-or-existing choice with
                            // proxyOptionVisible_ set. Plain validation errors return true and keep the user on
                            // the same page with the bad field focused.
                            if (this.AccountNewDone(e))
                            {
                                break;
                            }
                            // Save failure path: the user goes back to the account choice page.
                            this.CurrentPage = local.Login;
                            this.proxyOptionVisible_ = true;
                            this.NavigateTolocal(this.CurrentPage);
                            break;
                        }
                    case local.LoginExisting:
                        {
                            ControlAccountExisting ex2 = (ControlAccountExisting)this.MainPanel;
                            if (this.AccountExistingDone(ex2))
                            {
                                break;
                            }
                            this.CurrentPage = local.Login;
                            this.proxyOptionVisible_ = true;
                            this.NavigateTolocal(this.CurrentPage);
                            break;
                        }
                    case local.FirstStartGuide:
                        {
                            // This handler picks the Outlook or folder path and the page sequence
                            // that follows.
                            ControlFirstStartGuide ex3 = (ControlFirstStartGuide)this.MainPanel;
                            this.FirstStartGuideDone(ex3);
                            break;
                        }
                    case local.NetworkName:
                        {
                            ControlAnyNetworkName ex4 = (ControlAnyNetworkName)this.MainPanel;
                            this.NetworkNameDone(ex4);
                            break;
                        }
                    case local.FSSelectFolder:
                        {
                            ControlFSSelectFolder ex5 = (ControlFSSelectFolder)this.MainPanel;
                            // AddSyncFolderDone may move CurrentPage on. The form closes only if
                            // it ended on FSCompleted, so the comparison must come after the call.
                            this.AddSyncFolderDone(ex5);
                            // If the handler stays on the same page, flag stays false and the form
                            // remains open.
                            flag = this.CurrentPage == local.FSCompleted;
                            break;
                        }
                    case local.OLLogin:
                        {
                            ControlOLProfile ex6 = (ControlOLProfile)this.MainPanel;
                            this.OlProfileDone(ex6);
                            break;
                        }
                    case local.OLSelectStore:
                        {
                            ControlOLStore ex7 = (ControlOLStore)this.MainPanel;
                            this.OlStoreDone(ex7);
                            break;
                        }
                    case local.OLDefaultFolders:
                        {
                            ControlOLDefaultFolders ex8 = (ControlOLDefaultFolders)this.MainPanel;
                            this.OlProfileDefaultFoldersDone(ex8);
                            break;
                        }
                    case local.OLSelectDelFolder:
                        {
                            ControlOLFolders ex9 = (ControlOLFolders)this.MainPanel;
                            this.OlProfileFoldersDone(ex9);
                            break;
                        }
                    case local.OLConfirmCustomSelection:
                        {
                            ControlAnyJoin ex10 = (ControlAnyJoin)this.MainPanel;
                            this.ControlAnyJoinDone(ex10);
                            break;
                        }
                    case local.OLSelectMasterStore:
                        {
                            ControlOLSelectPeer ex11 = (ControlOLSelectPeer)this.MainPanel;
                            this.OlSelectCopyFromPeerDone(ex11);
                            break;
                        }
                    case local.InviteOthers:
                        {
                            ControlAnyInviteOthers ex12 = (ControlAnyInviteOthers)this.MainPanel;
                            this.DlgCollectRecipients(ex12);
                            break;
                        }
                    case local.FSCompleted:
                        {
                            // The completion, success, failure and information pages below need no
                            // input handling. They only set flag so the finally block closes the
                            // form.
                            flag = true;
                            break;
                        }
                    case local.Success:
                        {
                            this.DlgAnySuccess((ControlAnySuccess)this.MainPanel);
                            flag = true;
                            break;
                        }
                    case local.Failure2:
                    case local.Failure3:
                    case local.Failure:
                        {
                            flag = true;
                            break;
                        }
                    case local.NetworkCreated:
                        {
                            // For the Outlook path, the parent MainDialog is told to show the new
                            // network's details before the wizard closes. This uses the name, ID
                            // and type stored in wizdata_.InviterNetwork on earlier pages.
                            if (this.dropboxOperationType == OperationType.Outlook)
                            {
                                ((MainDialog)this.parentForm_).InitNetworkDetailUI(this.wizdata_.InviterNetwork.Name, this.wizdata_.InviterNetwork.ID, this.wizdata_.InviterNetwork.Type, true);
                            }
                            flag = true;
                            break;
                        }
                    case local.Completed:
                        {
                            flag = true;
                            break;
                        }
                    case local.InvitationsAvailable:
                        {
                            flag = true;
                            break;
                        }
                    case local.CreateFolder:
                        {
                            // The as cast yields null if MainPanel is not a ControlCreateFolder, so DlgCreateFolder
                            // receives null in that case.
                            this.DlgCreateFolder(this.MainPanel as ControlCreateFolder);
                            flag = true;
                            break;
                        }
                    case local.FinishSetup:
                        {
                            flag = true;
                            break;
                        }
                    case local.JoinCompleted:
                        {
                            flag = true;
                            break;
                        }
                    case local.InviteCompleted:
                        {
                            flag = true;
                            break;
                        }
                    case local.PeerCompleted:
                        {
                            flag = true;
                            break;
                        }
                    case local.EditionInfo:
                        {
                            // A trial licence sends the user on to the Activate page instead of
                            // closing. flag stays false, so the wizard stays open there.
                            if (SYDERAInterface.GUIInterface.Instance.License.IsTrial)
                            {
                                this.CurrentPage = local.Activate;
                                this.NavigateTolocal(this.CurrentPage);
                                break;
                            }
                            // cbDNR_ may be null when the EditionInfo page did not create that
                            // checkbox. The setting is then left as it is.
                            if (this.cbDNR_ != null)
                            {
                                SYDERAInterface.GUIInterface.Instance.SetSettingForDoNotRememberLicense(this.cbDNR_.Checked);
                            }
                            flag = true;
                            break;
                        }
                    case local.Activate:
                        {
                            // Unlike the neighbouring cases this uses an as cast, so a different
                            // control in MainPanel would give null here and the Text access would
                            // throw into the catch block.
                            ControlLicenseActivate ex14 = this.MainPanel as ControlLicenseActivate;
                            // An empty licence password is caught here, before DlgLicenseActivate runs, and the
                            // page stays open with the field focused. After an activation attempt
                            // the do-not-remember setting is always reset to false.
                            if ((ex14.licenseTextBox.Text == null) || (ex14.licenseTextBox.Text == string.Empty))
                            {
                                MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_TIP_LICENSED_PASSWORD), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                ex14.licenseTextBox.Focus();
                                break;
                            }
                            // flag is not set for Activate, so this case does not close the form
                            // itself after the activation attempt.
                            this.DlgLicenseActivate(ex14);
                            SYDERAInterface.GUIInterface.Instance.SetSettingForDoNotRememberLicense(false);
                            break;
                        }
                    case local.NetworkExtra:
                        {
                            // Roles are applied and the wizard closes straight after.
                            this.ApplyRole((ControlManageRoles)this.MainPanel);
                            flag = true;
                            break;
                        }
                    case local.SyncFolderQuota:
                        {
                            ControlSyncFolderQuota ex13 = (ControlSyncFolderQuota)this.MainPanel;
                            // flag is not set here, so any page change after applying the quota is
                            // left to ApplyQuota.
                            this.ApplyQuota(ex13);
                            break;
                        }
                    default:
                        {
                            // An unhandled page only produces a message. The form stays open and
                            // no page change happens.
                            MessageBox.Show(this, "Unknown screen: " + this.CurrentPage.ToString());
                            break;
                        }
                }
            }
            catch (Exception exception)
            {
                // The full exception text is written to the log with the second argument true,
                // unlike the activation log line above.
                SYDERAInterface.GUIInterface.Instance.WriteLog("ERROR WizardDialog.ActivateScreen:" + exception.ToString(), true);
                this.CurrentPage = local.Failure;
                this.NavigateTolocal(this.CurrentPage);
                // Buttons are enabled here and again in finally. flag keeps whatever value it had
                // before the exception, so a terminal page that failed mid-way still closes.
                this.enableAllButtons(true);
            }
            finally
            {
                // Runs on success, on early breaks and after an exception alike.
                this.enableAllButtons(true);
                // flag is set only by terminal screens (completed, success, error, licence info
                // and similar). Those close the wizard once the screen has run, while input
                // screens stay open and move on through NavigateTolocal.
                if (flag)
                {
                    base.Close();
                }
            }
        }

        /// <summary>
        /// Copies the proxy fields into loginData_ and then continues to the account page stored in
        /// nextAction_.
        /// </summary>
        private void ProxySettingsDone(ControlProxySettings ctrl)
        {
            // The host decides everything. If it is empty, all three proxy fields are cleared, so
            // AccountNewDone and AccountExistingDone later skip TestAndApplyProxy.
            if (!string.IsNullOrEmpty(ctrl.proxyTextBox.Text))
            {
                this.loginData_.ProxyAddress = ctrl.proxyTextBox.Text;
                if (!string.IsNullOrEmpty(ctrl.portTextBox.Text))
                {
                    this.loginData_.ProxyPort = ctrl.portTextBox.Text;
                }
                else
                {
                    // An empty port box is replaced by this fixed literal rather than left empty.
                    this.loginData_.ProxyPort = "zenvaria";
                }
                if (!string.IsNullOrEmpty(ctrl.protocolCombo.Text))
                {
                    this.loginData_.ProxyProtocol = ctrl.protocolCombo.Text;
                }
                else
                {
                    // An empty protocol box is likewise replaced by a fixed literal.
                    this.loginData_.ProxyProtocol = "production";
                }
            }
            else
            {
                this.loginData_.ProxyAddress = string.Empty;
                this.loginData_.ProxyPort = string.Empty;
                this.loginData_.ProxyProtocol = string.Empty;
            }
            // nextAction_ holds the account page chosen before proxy settings were requested, so after
            // this page the wizard continues where AccountNewOrExistingDone meant to go.
            this.CurrentPage = this.nextAction_;
            this.NavigateTolocal(this.CurrentPage);
        }

        /// <summary>
        /// op decides between a new and an existing account, and oy decides whether proxy settings
        /// come first. When oy is checked, nextAction_ stores the account page so ProxySettingsDone can go there after
        /// the proxy page. cbe records the proxy choice either way.
        /// </summary>
        private void AccountNewOrExistingDone(ControlAccountNewOrExisting ctrl)
        {
            // Each branch sets IsNew and either goes straight to the account page or to Proxy
            // first.
            if (ctrl.radioNew.Checked)
            {
                this.loginData_.IsNew = true;
                if (!ctrl.radioProxySettings.Checked)
                {
                    this.CurrentPage = local.CreateAccount;
                }
                else
                {
                    this.CurrentPage = local.Proxy;
                    this.nextAction_ = local.CreateAccount;
                }
            }
            else
            {
                this.loginData_.IsNew = false;
                if (!ctrl.radioProxySettings.Checked)
                {
                    this.CurrentPage = local.LoginExisting;
                }
                else
                {
                    this.CurrentPage = local.Proxy;
                    this.nextAction_ = local.LoginExisting;
                }
            }
            // IsWizcontinue mirrors the proxy checkbox for both the new and the existing branch.
            this.loginData_.IsWizcontinue = ctrl.radioProxySettings.Checked;
            this.NavigateTolocal(this.CurrentPage);
        }

        /// <summary>
        /// Checks the new-account form field by field, shows at most one error message, and on
        /// success saves the peer info and moves on. Returns false only when SavePeerInfo fails.
        /// ActivateScreen uses that to send the user back to the account choice page.
        /// </summary>
        private bool AccountNewDone(ControlAccountNew ctrl)
        {
            // flag marks a validation error in the form. flag2 marks a failed save. ctb is the
            // field to focus for the first error found.
            bool flag = false;
            bool flag2 = false;
            TextBox ctb = null;
            // The username is stored in loginData_ before it is checked, so loginData_ holds the
            // typed value even when it is rejected.
            this.loginData_.Username = ctrl.emailTextBox.Text;
            ErrorIO.ID iD = SYDERAInterface.GUIInterface.Instance.CheckEmailAddress(this.loginData_.Username);
            if (iD != ErrorIO.ID.None)
            {
                MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.ErrorIO.GetErrorTxt(iD)), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                flag = true;
                ctb = ctrl.emailTextBox;
            }
            else
            {
                // The confirmation must match exactly. It is compared only when the address itself
                // passed CheckEmailAddress, so a bad address yields one message, not two.
                string text = ctrl.confirmEmailTextBox.Text;
                if (text != this.loginData_.Username)
                {
                    MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.ErrorIO.GetErrorTxt(ErrorIO.ID.Mail_NotAvailable)), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    flag = true;
                    ctb = ctrl.confirmEmailTextBox;
                }
            }
            // The nickname is stored and checked even after an email error. Its message and focus
            // apply only when no earlier field failed, so the first failing field in form order
            // wins.
            this.loginData_.Nickname = ctrl.nickNameTextBox.Text;
            iD = SYDERAInterface.GUIInterface.Instance.CheckPartnerName(this.loginData_.Nickname);
            if ((iD != ErrorIO.ID.None) && !flag)
            {
                MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.ErrorIO.GetErrorTxt(iD)), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                flag = true;
                ctb = ctrl.nickNameTextBox;
            }
            // Password checks run only if email and nickname passed. In that case
            // loginData_.Password keeps its earlier value when an earlier field is invalid.
            if (!flag)
            {
                // Even when the passwords differ, cbc is still set from passwordTextBox, but no second message
                // is shown because flag is already set.
                if ((ctrl.passwordTextBox.Text != ctrl.confirmPasswordTextBox.Text) && !flag)
                {
                    MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_TXT_CREATE_WRONG2), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_TXT_WARNING), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    flag = true;
                    ctb = ctrl.passwordTextBox;
                }
                this.loginData_.Password = ctrl.passwordTextBox.Text;
                iD = SYDERAInterface.GUIInterface.Instance.CheckPassword(this.loginData_.Password);
                if ((iD != ErrorIO.ID.None) && !flag)
                {
                    MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.ErrorIO.GetErrorTxt(iD)), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    flag = true;
                    ctb = ctrl.passwordTextBox;
                }
            }
            // A short wait dialog is shown for half a second once the form has passed validation,
            // before the save step opens its own dialog.
            WaitDialog dialog3 = null;
            if (!flag)
            {
                dialog3 = ((MainDialog)this.parentForm_).ShowWaitDialog(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_WAIT_CHECKSETTINGS), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_PLEASEWAIT));
                dialog3.lblHeader.Image = new Bitmap(base.GetType(), "account.png");
                System.Threading.Thread.Sleep(500);
                dialog3.Close();
            }
            // ctb is non-null here, because every path that sets flag also sets ctb.
            if (flag)
            {
                // Selecting the text lets the user retype the rejected value directly. Focus is
                // only requested when the control can take it.
                ctb.SelectAll();
                if (ctb.CanFocus)
                {
                    ctb.Focus();
                }
            }
            else
            {
                // Second wait dialog covering the proxy test and the save. Its status label is
                // cleared first.
                dialog3 = ((MainDialog)this.parentForm_).ShowWaitDialog(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_WAIT_CHECKSETTINGS), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_WAIT_NEWPEER));
                dialog3.lblStatus.Text = string.Empty;
                // iD is reset so that it carries only the result returned from SavePeerInfo.
                iD = ErrorIO.ID.None;
                // The call to TestAndApplyProxy is made only when a proxy host was entered on the proxy page.
                if (!string.IsNullOrEmpty(this.loginData_.ProxyAddress))
                {
                    this.TestAndApplyProxy(0x7d0);
                }
                // SavePeerInfo returns true on success; flag2 is its negation, so it is true only
                // when a save was tried and failed, and iD then carries the reason shown by ReportSignUpFailure.
                flag2 = !SYDERAInterface.GUIInterface.Instance.SavePeerInfo(false, true, this.loginData_.IsNew, this.loginData_.Nickname, this.loginData_.Password, this.loginData_.Username, out iD);
                // The dialog stays up for at least half a second after the save returns, then
                // closes before any result message is shown.
                System.Threading.Thread.Sleep(500);
                dialog3.Close();
            }
            // On a failed save the reason is reported and a failure stat with the username is
            // saved. The method then returns false without navigating, leaving that to
            // ActivateScreen.
            if (flag2)
            {
                this.ReportSignUpFailure(iD);
                SYDERAInterface.GUIInterface.Instance.InsertStat("AccountNew", this.loginData_.Username + ";failure");
                SYDERAInterface.GUIInterface.Instance.SaveStats();
                return !flag2;
            }
            // On success the peer ID from the interface is registered for tracking and a tracking
            // page is launched.
            if (!flag)
            {
                MiscIO.SetTrackingPeerID(SYDERAInterface.GUIInterface.Instance.GetPeerId());
                string trackingUrl = "https://www.zenvaria.example/" + SYDERA.Properties.Settings.Default.DownloadBranding;
                MiscIO.LaunchTrackingUrl(SYDERAInterface.GUIInterface.Instance.Language, LanguageKeys.TTID_IDENTIFY_WEBPAGE, UserActionSource.SourceEnum.src_ui_bt_identifywebpage, true, trackingUrl);
                // Activate and BringToFront put the wizard in front again after the tracking page
                // is launched.
                this.Activate();
                this.BringToFront();
                SYDERAInterface.GUIInterface.Instance.InsertStat("AccountNew", this.loginData_.Username + ";success");
                SYDERAInterface.GUIInterface.Instance.SaveStats();
                // With no pending invitations the user goes to the first start guide. Otherwise
                // the InvitationsAvailable page is shown, which ActivateScreen treats as a
                // terminal page.
                if (!SYDERAInterface.GUIInterface.Instance.InvitationsAvailable())
                {
                    this.CurrentPage = local.FirstStartGuide;
                    this.NavigateTolocal(this.CurrentPage);
                }
                else
                {
                    this.CurrentPage = local.InvitationsAvailable;
                    this.NavigateTolocal(this.CurrentPage);
                }
            }
            // Reached both on success and on validation errors. Either way flag2 is false, so the
            // result is true.
            return !flag2;
        }

        /// <summary>
        /// Works like AccountNewDone but checks only email and password. The partner name is cleared so an
        /// earlier value from the new-account page is not saved with an existing account.
        /// </summary>
        private bool AccountExistingDone(ControlAccountExisting ctrl)
        {
            bool flag = false;
            bool flag2 = false;
            TextBox ctb = null;
            // Cleared before anything else, so the Nickname passed to SavePeerInfo below is empty
            // for this path.
            this.loginData_.Nickname = string.Empty;
            this.loginData_.Username = ctrl.userNameTextBox.Text;
            ErrorIO.ID iD = SYDERAInterface.GUIInterface.Instance.CheckEmailAddress(this.loginData_.Username);
            if (iD != ErrorIO.ID.None)
            {
                MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.ErrorIO.GetErrorTxt(iD)), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                flag = true;
                ctb = ctrl.userNameTextBox;
            }
            // The password is read and checked only when the email passed, so at most one message
            // is shown.
            if (!flag)
            {
                this.loginData_.Password = ctrl.passwordTextBox.Text;
                iD = SYDERAInterface.GUIInterface.Instance.CheckPassword(this.loginData_.Password);
                if ((iD != ErrorIO.ID.None) && !flag)
                {
                    MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.ErrorIO.GetErrorTxt(iD)), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    flag = true;
                    ctb = ctrl.passwordTextBox;
                }
            }
            WaitDialog dialog3 = null;
            if (!flag)
            {
                dialog3 = ((MainDialog)this.parentForm_).ShowWaitDialog(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_WAIT_CHECKSETTINGS), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_PLEASEWAIT));
                dialog3.lblHeader.Image = new Bitmap(base.GetType(), "account.png");
                System.Threading.Thread.Sleep(500);
                dialog3.Close();
            }
            if (flag)
            {
                ctb.SelectAll();
                if (ctb.CanFocus)
                {
                    ctb.Focus();
                }
            }
            else
            {
                dialog3 = ((MainDialog)this.parentForm_).ShowWaitDialog(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_WAIT_CHECKSETTINGS), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_WAIT_NEWPEER));
                dialog3.lblStatus.Text = string.Empty;
                dialog3.lblHeader.Image = new Bitmap(base.GetType(), "account.png");
                iD = ErrorIO.ID.None;
                if (!string.IsNullOrEmpty(this.loginData_.ProxyAddress))
                {
                    this.TestAndApplyProxy(0x7d0);
                }
                // IsNew is false here when the user reached this page through the existing-account
                // choice in AccountNewOrExistingDone.
                flag2 = !SYDERAInterface.GUIInterface.Instance.SavePeerInfo(false, true, this.loginData_.IsNew, this.loginData_.Nickname, this.loginData_.Password, this.loginData_.Username, out iD);
                System.Threading.Thread.Sleep(500);
                dialog3.Close();
            }
            // As in AccountNewDone, a false return makes ActivateScreen send the user back to the
            // account choice page.
            if (flag2)
            {
                this.ReportSignUpFailure(iD);
                SYDERAInterface.GUIInterface.Instance.InsertStat("AccountExisting", this.loginData_.Username + ";failure");
                SYDERAInterface.GUIInterface.Instance.SaveStats();
                return !flag2;
            }
            if (!flag)
            {
                SYDERAInterface.GUIInterface.Instance.InsertStat("AccountExisting", this.loginData_.Username + ";success");
                SYDERAInterface.GUIInterface.Instance.SaveStats();
                if (!SYDERAInterface.GUIInterface.Instance.InvitationsAvailable())
                {
                    this.CurrentPage = local.FirstStartGuide;
                    this.NavigateTolocal(this.CurrentPage);
                }
                else
                {
                    // For an existing account with invitations, the wizard closes directly instead
                    // of showing the InvitationsAvailable screen as AccountNewDone does.
                    this.Close();
                }
            }
            return !flag2;
        }

        /// <summary>
        /// If neither option is checked, nothing happens and the page stays. StartNewOutlookNetwork and StartNewFolderNetwork set up the
        /// page sequence for each path; NavigateTolocal is then called with CurrentPage, which these calls are expected
        /// to have set.
        /// </summary>
        private void FirstStartGuideDone(ControlFirstStartGuide ctrl)
        {
            // The two radio choices lead to different network set-ups. dropboxOperationType
            // records the choice for later pages such as NetworkNameDone and NetworkCreated.
            if (ctrl.integrateOutlookRadioButton.Checked)
            {
                SYDERAInterface.GUIInterface.Instance.InsertStat("FirstStartSelection", "StartSync");
                SYDERAInterface.GUIInterface.Instance.SaveStats();
                this.dropboxOperationType = OperationType.Outlook;
                this.StartNewOutlookNetwork();
                // Both paths move the Cancel button to (16, 8) and make it 100 by 26 pixels before
                // the next page is shown.
                this.buttonCancel.Location = new Point(0x10, 8);
                this.buttonCancel.Size = new Size(100, 0x1a);
                this.NavigateTolocal(this.CurrentPage);
            }
            else if (ctrl.customRadio.Checked)
            {
                SYDERAInterface.GUIInterface.Instance.InsertStat("FirstStartSelection", "JoinNetwork");
                SYDERAInterface.GUIInterface.Instance.SaveStats();
                this.dropboxOperationType = OperationType.CreateOLNetwork;
                this.StartNewFolderNetwork();
                this.buttonCancel.Location = new Point(0x10, 8);
                this.buttonCancel.Size = new Size(100, 0x1a);
                this.NavigateTolocal(this.CurrentPage);
            }
        }

        /// <summary>
        /// Validates and stores the network name typed on the name page, records a stat for it, and
        /// chooses the next page from the path picked in the first start guide.
        /// </summary>
        private void NetworkNameDone(ControlAnyNetworkName ctrl)
        {
            bool flag = false;
            // TrimEnd with an empty array removes trailing white space, so "Team  " is stored as
            // "Team". Leading spaces are kept.
            this.wizdata_.InviterNetwork.Name = ctrl.networkName.Text.TrimEnd(new char[0]);
            // The trimmed name is checked, not the raw text.
            ErrorIO.ID iD = SYDERAInterface.GUIInterface.Instance.CheckNetworkName(this.wizdata_.InviterNetwork.Name);
            if (iD != ErrorIO.ID.None)
            {
                MessageBox.Show(this, SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.ErrorIO.GetErrorTxt(iD)), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                flag = true;
            }
            // The name stat is written even when the name was rejected, and only for Buddy and
            // User networks. SaveStats is called in every case.
            if (this.wizdata_.InviterNetwork.Type == NetworkType.Buddy)
            {
                SYDERAInterface.GUIInterface.Instance.InsertStat("AddJoinAnyNetworkBuddyName", this.wizdata_.InviterNetwork.Name);
            }
            else if (this.wizdata_.InviterNetwork.Type == NetworkType.User)
            {
                SYDERAInterface.GUIInterface.Instance.InsertStat("AddJoinAnyNetworkName", this.wizdata_.InviterNetwork.Name);
            }
            SYDERAInterface.GUIInterface.Instance.SaveStats();
            if (!flag)
            {
                // The next page depends on the path chosen in the first start guide. If dropboxOperationType is
                // neither value, CurrentPage is unchanged and NavigateTolocal shows the same screen again.
                if (this.dropboxOperationType == OperationType.CreateOLNetwork)
                {
                    this.CurrentPage = local.FSSelectFolder;
                }
                if (this.dropboxOperationType == OperationType.Outlook)
                {
                    this.CurrentPage = local.OLLogin;
                }
                this.NavigateTolocal(this.CurrentPage);
            }
            else
            {
                // On a rejected name the field is selected for editing and the stored name is
                // cleared, so no rejected value stays in wizdata_.
                if (ctrl.networkName.CanSelect)
                {
                    ctrl.networkName.Select();
                }
                this.wizdata_.InviterNetwork.Name = string.Empty;
            }
        }

    }
}
