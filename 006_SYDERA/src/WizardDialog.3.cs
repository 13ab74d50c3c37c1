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
        private void byx()
        {
            bool flag = false;
            // The state is marked as activating before any page handler runs, so other code can
            // tell the wizard is busy.
            this.bxr = aq.Activating;
            SYDERAInterface.GUIInterface.Instance.WriteLog("Activating Screen:" + this.bxo.ToString() + " -----------------------------------", false);
            try
            {
                // Controls are disabled while the current screen is processed and re-enabled in
                // finally, so a second click cannot start a second activation while long checks
                // and waits are running.
                this.cab(false);
                switch (this.bxo)
                {
                    case az.ProxySettings:
                        {
                            this.byy((ControlProxySettings)this.bxt);
                            break;
                        }
                    case az.AccountNewOrExisting:
                        {
                            // This page reads its control from the first child of bww, not from
                            // bxt like the other pages. Changing how that page is hosted would
                            // break this cast.
                            this.byz((ControlAccountNewOrExisting)this.bww.Controls[0]);
                            break;
                        }
                    case az.AccountNew:
                        {
                            ControlAccountNew e = (ControlAccountNew)this.bxt;
                            // bza and bzb return false only when saving the peer info failed. In
                            // that case the wizard goes back to the new-or-existing choice with
                            // byc set. Plain validation errors return true and keep the user on
                            // the same page with the bad field focused.
                            if (this.bza(e))
                            {
                                break;
                            }
                            this.bxo = az.AccountNewOrExisting;
                            this.byc = true;
                            this.byw(this.bxo);
                            break;
                        }
                    case az.AccountExisting:
                        {
                            ControlAccountExisting ex2 = (ControlAccountExisting)this.bxt;
                            if (this.bzb(ex2))
                            {
                                break;
                            }
                            this.bxo = az.AccountNewOrExisting;
                            this.byc = true;
                            this.byw(this.bxo);
                            break;
                        }
                    case az.FirstStartGuide:
                        {
                            ControlFirstStartGuide ex3 = (ControlFirstStartGuide)this.bxt;
                            this.bzc(ex3);
                            break;
                        }
                    case az.NetworkName:
                        {
                            ControlAnyNetworkName ex4 = (ControlAnyNetworkName)this.bxt;
                            this.bzd(ex4);
                            break;
                        }
                    case az.FSSelectFolder:
                        {
                            ControlFSSelectFolder ex5 = (ControlFSSelectFolder)this.bxt;
                            this.bze(ex5);
                            break;
                        }
                    case az.OLProfile:
                        {
                            ControlOLProfile ex6 = (ControlOLProfile)this.bxt;
                            this.bzf(ex6);
                            break;
                        }
                    case az.OLStore:
                        {
                            ControlOLStore ex7 = (ControlOLStore)this.bxt;
                            this.bzg(ex7);
                            break;
                        }
                    case az.OLDefaultFolders:
                        {
                            ControlOLDefaultFolders ex8 = (ControlOLDefaultFolders)this.bxt;
                            this.bzh(ex8);
                            break;
                        }
                    case az.OLFolders:
                        {
                            ControlOLFolders ex9 = (ControlOLFolders)this.bxt;
                            this.bzi(ex9);
                            break;
                        }
                    case az.Join:
                        {
                            ControlAnyJoin ex10 = (ControlAnyJoin)this.bxt;
                            this.bzj(ex10);
                            break;
                        }
                    case az.OLSelectPeer:
                        {
                            ControlOLSelectPeer ex11 = (ControlOLSelectPeer)this.bxt;
                            this.bzk(ex11);
                            break;
                        }
                    case az.InviteOthers:
                        {
                            ControlAnyInviteOthers ex12 = (ControlAnyInviteOthers)this.bxt;
                            this.bzl(ex12);
                            break;
                        }
                    case az.Overview:
                        {
                            this.bzm();
                            break;
                        }
                    case az.FSCompleted:
                        {
                            flag = true;
                            break;
                        }
                    case az.Success:
                        {
                            this.bzv((ControlAnySuccess)this.bxt);
                            flag = true;
                            break;
                        }
                    case az.Error:
                        {
                            flag = true;
                            break;
                        }
                    case az.NetworkCreated:
                        {
                            // Only an Outlook sync network is passed to the main dialog here,
                            // using the name, ID and type gathered on earlier pages. A file system
                            // network just closes.
                            if (this.bxq == bc.Outlook)
                            {
                                ((MainDialog)this.bxs).ato(this.bxw.cbi.Name, this.bxw.cbi.ID, this.bxw.cbi.Type, true);
                            }
                            flag = true;
                            break;
                        }
                    case az.Completed:
                        {
                            flag = true;
                            break;
                        }
                    case az.InvitationsAvailable:
                        {
                            flag = true;
                            break;
                        }
                    case az.CreateFolder:
                        {
                            // The as cast yields null if bxt is not a ControlCreateFolder, so bzn
                            // receives null in that case.
                            this.bzn(this.bxt as ControlCreateFolder);
                            flag = true;
                            break;
                        }
                    case az.OLCompleted:
                        {
                            flag = true;
                            break;
                        }
                    case az.JoinCompleted:
                        {
                            flag = true;
                            break;
                        }
                    case az.InviteCompleted:
                        {
                            flag = true;
                            break;
                        }
                    case az.PeerCompleted:
                        {
                            flag = true;
                            break;
                        }
                    case az.License:
                        {
                            // A trial licence is not accepted as final. The wizard moves on to the
                            // activation page instead of closing, and the do-not-remember setting
                            // is only saved for a non-trial licence.
                            if (SYDERAInterface.GUIInterface.Instance.License.IsTrial)
                            {
                                this.bxo = az.LicenseActivate;
                                this.byw(this.bxo);
                                break;
                            }
                            if (this.bxl != null)
                            {
                                SYDERAInterface.GUIInterface.Instance.SetSettingForDoNotRememberLicense(this.bxl.Checked);
                            }
                            flag = true;
                            break;
                        }
                    case az.LicenseActivate:
                        {
                            ControlLicenseActivate ex14 = this.bxt as ControlLicenseActivate;
                            // An empty licence password is caught here, before bzo runs, and the
                            // page stays open with the field focused. After an activation attempt
                            // the do-not-remember setting is always reset to false.
                            if ((ex14.wy.Text == null) || (ex14.wy.Text == string.Empty))
                            {
                                MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_TIP_LICENSED_PASSWORD), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                                ex14.wy.Focus();
                                break;
                            }
                            this.bzo(ex14);
                            SYDERAInterface.GUIInterface.Instance.SetSettingForDoNotRememberLicense(false);
                            break;
                        }
                    case az.LicenseInfo:
                        {
                            this.bzu();
                            flag = true;
                            break;
                        }
                    case az.ManageRoles:
                        {
                            this.bzw((ControlManageRoles)this.bxt);
                            flag = true;
                            break;
                        }
                    case az.SyncFolderQuota:
                        {
                            ControlSyncFolderQuota ex13 = (ControlSyncFolderQuota)this.bxt;
                            this.bzx(ex13);
                            break;
                        }
                    default:
                        {
                            MessageBox.Show(this, "Unknown screen: " + this.bxo.ToString());
                            break;
                        }
                }
            }
            catch (Exception exception)
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog("ERROR WizardDialog.ActivateScreen:" + exception.ToString(), true);
                // Any exception from a page handler sends the wizard to the Error screen instead
                // of letting it escape the dispatcher. The finally block still runs afterwards,
                // but flag is still false, so the wizard stays open on the Error screen.
                this.bxo = az.Error;
                this.byw(this.bxo);
                this.cab(true);
            }
            finally
            {
                // This runs on every path, including after the catch has already re-enabled, so
                // the controls are never left disabled; it runs before Close so the form is not
                // closed with its controls disabled.
                this.cab(true);
                // flag is set only by terminal screens (completed, success, error, licence info
                // and similar). Those close the wizard once the screen has run, while input
                // screens stay open and move on through byw.
                if (flag)
                {
                    base.Close();
                }
            }
        }

        /// <summary>
        /// An empty first field means no proxy is used, and all three proxy values are cleared
        /// together. If it is set, the other two fields fall back to fixed defaults when left
        /// empty.
        /// </summary>
        private void byy(ControlProxySettings e)
        {
            if (!string.IsNullOrEmpty(e.afk.Text))
            {
                this.bxz.cbf = e.afk.Text;
                if (!string.IsNullOrEmpty(e.afi.Text))
                {
                    this.bxz.cbg = e.afi.Text;
                }
                else
                {
                    this.bxz.cbg = "zenvaria";
                }
                if (!string.IsNullOrEmpty(e.afn.Text))
                {
                    this.bxz.cbh = e.afn.Text;
                }
                else
                {
                    this.bxz.cbh = "production";
                }
            }
            else
            {
                this.bxz.cbf = string.Empty;
                this.bxz.cbg = string.Empty;
                this.bxz.cbh = string.Empty;
            }
            // bxp holds the account page chosen before proxy settings were requested, so after
            // this page the wizard continues where byz meant to go.
            this.bxo = this.bxp;
            this.byw(this.bxo);
        }

        /// <summary>
        /// op decides between a new and an existing account, and oy decides whether proxy settings
        /// come first. When oy is checked, bxp stores the account page so byy can go there after
        /// the proxy page. cbe records the proxy choice either way.
        /// </summary>
        private void byz(ControlAccountNewOrExisting e)
        {
            if (e.op.Checked)
            {
                this.bxz.cba = true;
                if (!e.oy.Checked)
                {
                    this.bxo = az.AccountNew;
                }
                else
                {
                    this.bxo = az.ProxySettings;
                    this.bxp = az.AccountNew;
                }
            }
            else
            {
                this.bxz.cba = false;
                if (!e.oy.Checked)
                {
                    this.bxo = az.AccountExisting;
                }
                else
                {
                    this.bxo = az.ProxySettings;
                    this.bxp = az.AccountExisting;
                }
            }
            this.bxz.cbe = e.oy.Checked;
            this.byw(this.bxo);
        }

        /// <summary>
        /// Checks run in order: email, confirmation, partner name, matching passwords, then
        /// password strength. flag stops further message boxes after the first error, so the user
        /// sees only one message, and ctb keeps the field that failed first. Returns false only
        /// when SavePeerInfo fails.
        /// </summary>
        private bool bza(ControlAccountNew e)
        {
            bool flag = false;
            bool flag2 = false;
            TextBox ctb = null;
            this.bxz.cbb = e.nu.Text;
            ErrorIO.ID iD = SYDERAInterface.GUIInterface.Instance.CheckEmailAddress(this.bxz.cbb);
            if (iD != ErrorIO.ID.None)
            {
                MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.ErrorIO.GetErrorTxt(iD)), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                flag = true;
                ctb = e.nu;
            }
            else
            {
                string text = e.nv.Text;
                // The confirmation must match the email exactly. A mismatch is reported with the
                // Mail_NotAvailable text.
                if (text != this.bxz.cbb)
                {
                    MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.ErrorIO.GetErrorTxt(ErrorIO.ID.Mail_NotAvailable)), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    flag = true;
                    ctb = e.nv;
                }
            }
            this.bxz.cbd = e.nq.Text;
            iD = SYDERAInterface.GUIInterface.Instance.CheckPartnerName(this.bxz.cbd);
            if ((iD != ErrorIO.ID.None) && !flag)
            {
                MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.ErrorIO.GetErrorTxt(iD)), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                flag = true;
                ctb = e.nq;
            }
            if (!flag)
            {
                // Even when the passwords differ, cbc is still set from nr, but no second message
                // is shown because flag is already set.
                if ((e.nr.Text != e.nt.Text) && !flag)
                {
                    MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_TXT_CREATE_WRONG2), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_TXT_WARNING), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    flag = true;
                    ctb = e.nr;
                }
                this.bxz.cbc = e.nr.Text;
                iD = SYDERAInterface.GUIInterface.Instance.CheckPassword(this.bxz.cbc);
                if ((iD != ErrorIO.ID.None) && !flag)
                {
                    MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.ErrorIO.GetErrorTxt(iD)), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    flag = true;
                    ctb = e.nr;
                }
            }
            WaitDialog dialog3 = null;
            // This short wait dialog only shows a status for half a second before the real save.
            // It does no checking of its own.
            if (!flag)
            {
                dialog3 = ((MainDialog)this.bxs).avo(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_WAIT_CHECKSETTINGS), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_PLEASEWAIT));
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
                dialog3 = ((MainDialog)this.bxs).avo(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_WAIT_CHECKSETTINGS), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_WAIT_NEWPEER));
                dialog3.lblStatus.Text = string.Empty;
                iD = ErrorIO.ID.None;
                // The call to cam is made only when a proxy host was entered on the proxy page.
                if (!string.IsNullOrEmpty(this.bxz.cbf))
                {
                    this.cam(0x7d0);
                }
                // SavePeerInfo returns true on success; flag2 is its negation, so it is true only
                // when a save was tried and failed, and iD then carries the reason shown by cap.
                flag2 = !SYDERAInterface.GUIInterface.Instance.SavePeerInfo(false, true, this.bxz.cba, this.bxz.cbd, this.bxz.cbc, this.bxz.cbb, out iD);
                System.Threading.Thread.Sleep(500);
                dialog3.Close();
            }
            if (flag2)
            {
                this.cap(iD);
                SYDERAInterface.GUIInterface.Instance.InsertStat("AccountNew", this.bxz.cbb + ";failure");
                SYDERAInterface.GUIInterface.Instance.SaveStats();
                return !flag2;
            }
            if (!flag)
            {
                // After a successful account creation the peer ID is set for tracking and the
                // identify page is opened. The wizard is then activated and brought to the front,
                // because the opened page may take focus.
                MiscIO.SetTrackingPeerID(SYDERAInterface.GUIInterface.Instance.GetPeerId());
                string trackingUrl = "https://www.zenvaria.example/" + SYDERA.Properties.Settings.Default.DownloadBranding;
                MiscIO.LaunchTrackingUrl(SYDERAInterface.GUIInterface.Instance.Language, LanguageKeys.TTID_IDENTIFY_WEBPAGE, UserActionSource.SourceEnum.src_ui_bt_identifywebpage, true, trackingUrl);
                this.Activate();
                this.BringToFront();
                SYDERAInterface.GUIInterface.Instance.InsertStat("AccountNew", this.bxz.cbb + ";success");
                SYDERAInterface.GUIInterface.Instance.SaveStats();
                // Pending invitations skip the first start guide and go to the invitations screen,
                // which closes the wizard when activated.
                if (!SYDERAInterface.GUIInterface.Instance.InvitationsAvailable())
                {
                    this.bxo = az.FirstStartGuide;
                    this.byw(this.bxo);
                }
                else
                {
                    this.bxo = az.InvitationsAvailable;
                    this.byw(this.bxo);
                }
            }
            return !flag2;
        }

        /// <summary>
        /// Works like bza but checks only email and password. The partner name is cleared so an
        /// earlier value from the new-account page is not saved with an existing account.
        /// </summary>
        private bool bzb(ControlAccountExisting e)
        {
            bool flag = false;
            bool flag2 = false;
            TextBox ctb = null;
            this.bxz.cbd = string.Empty;
            this.bxz.cbb = e.ng.Text;
            ErrorIO.ID iD = SYDERAInterface.GUIInterface.Instance.CheckEmailAddress(this.bxz.cbb);
            if (iD != ErrorIO.ID.None)
            {
                MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.ErrorIO.GetErrorTxt(iD)), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                flag = true;
                ctb = e.ng;
            }
            if (!flag)
            {
                this.bxz.cbc = e.nl.Text;
                iD = SYDERAInterface.GUIInterface.Instance.CheckPassword(this.bxz.cbc);
                if ((iD != ErrorIO.ID.None) && !flag)
                {
                    MessageBox.Show(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.ErrorIO.GetErrorTxt(iD)), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    flag = true;
                    ctb = e.nl;
                }
            }
            WaitDialog dialog3 = null;
            if (!flag)
            {
                dialog3 = ((MainDialog)this.bxs).avo(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_WAIT_CHECKSETTINGS), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_PLEASEWAIT));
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
                dialog3 = ((MainDialog)this.bxs).avo(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_WAIT_CHECKSETTINGS), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_WAIT_NEWPEER));
                dialog3.lblStatus.Text = string.Empty;
                dialog3.lblHeader.Image = new Bitmap(base.GetType(), "account.png");
                iD = ErrorIO.ID.None;
                if (!string.IsNullOrEmpty(this.bxz.cbf))
                {
                    this.cam(0x7d0);
                }
                flag2 = !SYDERAInterface.GUIInterface.Instance.SavePeerInfo(false, true, this.bxz.cba, this.bxz.cbd, this.bxz.cbc, this.bxz.cbb, out iD);
                System.Threading.Thread.Sleep(500);
                dialog3.Close();
            }
            if (flag2)
            {
                this.cap(iD);
                SYDERAInterface.GUIInterface.Instance.InsertStat("AccountExisting", this.bxz.cbb + ";failure");
                SYDERAInterface.GUIInterface.Instance.SaveStats();
                return !flag2;
            }
            if (!flag)
            {
                SYDERAInterface.GUIInterface.Instance.InsertStat("AccountExisting", this.bxz.cbb + ";success");
                SYDERAInterface.GUIInterface.Instance.SaveStats();
                if (!SYDERAInterface.GUIInterface.Instance.InvitationsAvailable())
                {
                    this.bxo = az.FirstStartGuide;
                    this.byw(this.bxo);
                }
                else
                {
                    // For an existing account with invitations, the wizard closes directly instead
                    // of showing the InvitationsAvailable screen as bza does.
                    this.Close();
                }
            }
            return !flag2;
        }

        /// <summary>
        /// If neither option is checked, nothing happens and the page stays. byi and byh set up the
        /// page sequence for each path; byw is then called with bxo, which these calls are expected
        /// to have set.
        /// </summary>
        private void bzc(ControlFirstStartGuide e)
        {
            if (e.vg.Checked)
            {
                SYDERAInterface.GUIInterface.Instance.InsertStat("FirstStartSelection", "StartSync");
                SYDERAInterface.GUIInterface.Instance.SaveStats();
                this.bxq = bc.Outlook;
                this.byi();
                this.bwz.Location = new Point(0x10, 8);
                this.bwz.Size = new Size(100, 0x1a);
                this.byw(this.bxo);
            }
            else if (e.vf.Checked)
            {
                SYDERAInterface.GUIInterface.Instance.InsertStat("FirstStartSelection", "JoinNetwork");
                SYDERAInterface.GUIInterface.Instance.SaveStats();
                this.bxq = bc.FileSystem;
                this.byh();
                this.bwz.Location = new Point(0x10, 8);
                this.bwz.Size = new Size(100, 0x1a);
                this.byw(this.bxo);
            }
        }

        private void bzd(ControlAnyNetworkName e)
        {
            bool flag = false;
            // Only trailing whitespace is removed. Leading spaces stay and are passed to
            // CheckNetworkName.
            this.bxw.cbi.Name = e.tl.Text.TrimEnd(new char[0]);
            ErrorIO.ID iD = SYDERAInterface.GUIInterface.Instance.CheckNetworkName(this.bxw.cbi.Name);
            if (iD != ErrorIO.ID.None)
            {
                MessageBox.Show(this, SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.ErrorIO.GetErrorTxt(iD)), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.TTID_COMMON_ERROR), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                flag = true;
            }
            // The name is logged to the stats even when it failed validation, because this runs
            // before the flag check.
            if (this.bxw.cbi.Type == NetworkType.Buddy)
            {
                SYDERAInterface.GUIInterface.Instance.InsertStat("AddJoinAnyNetworkBuddyName", this.bxw.cbi.Name);
            }
            else if (this.bxw.cbi.Type == NetworkType.User)
            {
                SYDERAInterface.GUIInterface.Instance.InsertStat("AddJoinAnyNetworkName", this.bxw.cbi.Name);
            }
            SYDERAInterface.GUIInterface.Instance.SaveStats();
            if (!flag)
            {
                // The next page depends on the path chosen in the first start guide. If bxq is
                // neither value, bxo is unchanged and byw shows the same screen again.
                if (this.bxq == bc.FileSystem)
                {
                    this.bxo = az.FSSelectFolder;
                }
                if (this.bxq == bc.Outlook)
                {
                    this.bxo = az.OLProfile;
                }
                this.byw(this.bxo);
            }
            else
            {
                if (e.tl.CanSelect)
                {
                    e.tl.Select();
                }
                // The rejected name is cleared from the network info so a later step cannot use
                // it; the text box still keeps the user's input.
                this.bxw.cbi.Name = string.Empty;
            }
        }

    }
}
