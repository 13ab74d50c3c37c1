/*
 * Builds the page the setup wizard shows next: NavigateTolocal takes a value of the local
 * enumeration, empties panelContent, creates the matching user control, fills its labels from the
 * language table and picks the wizard button set. Pages take their starting values from the
 * dialog's shared fields, such as loginData_, wizdata_, state, startMode_, outlookSetup_,
 * outlookJoin_ and licenseDialog_, and some write choices back, such as the Outlook profile or
 * store. The Outlook profile and store pages may choose the next step themselves and call
 * NavigateTolocal again before returning, and the closing pages close the form instead of showing
 * a control. Every call that ends a case with break finishes by refreshing the back, next and
 * cancel buttons.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;
using BELDADEX;
using SYDERAInterface;

namespace SYDERA
{
    public partial class WizardDialog : Form
    {
        /// <summary>
        /// Shows one wizard page. Most cases follow the same order: build the page control and fill
        /// its texts, let SetStartPage choose the button set, place the control with SetPage and
        /// record it in MainPanel, and only then set focus and restore saved values. The profile
        /// and store pages can call this method again when there is a single choice, so one call
        /// may pass through several cases before a page is actually displayed.
        /// </summary>
        private void NavigateTolocal(local page)
        {
            // Not all invitees could be added (same address twice, too many members): the invite page again, with
            // the addresses entered, to correct them.
            if (page == local.DlgAddNetNoSuccess)
                page = local.InviteOthers;
            // CurrentPage holds the page after the mapping above, so the rest of the dialog sees
            // InviteOthers rather than DlgAddNetNoSuccess. It is set before any page code runs,
            // including for the closing pages that never show a control.
            CurrentPage = page;
            // Logs every page change with the page name. The second argument is false here and
            // true on the error logs further down in this method.
            GUIInterface.Instance.WriteLog("dialog" + page.ToString() + TRANSPARENT, false);

            // Every page starts from an empty content panel, so a case that adds no control, such
            // as AdvanceAlert or CreateFolder with no tree node selected, leaves the panel blank.
            panelContent.Controls.Clear();

            // These two fonts write the three step captions on the banner image of several pages:
            // the caption of the current step uses the bold mainFont and the others secondFont.
            // NetworkName draws the first caption bold, FSSelectFolder and the Outlook pages draw
            // the second one bold, InviteOthers draws the third one bold, and SyncFolderQuota
            // bolds its middle quota caption.
            Font mainFont = new Font("Trebuchet MS", 9, FontStyle.Bold);
            Font secondFont = new Font("Trebuchet MS", 9);
            // The banner captions are fetched on every call, whichever page is shown: stepNew1 and
            // stepNew2 for creating a network, stepJoin1 and stepJoin2 for joining one,
            // setupIsNewTrial as the third step of both paths, and stepQuota and stepQuotaLast for
            // the quota page.
            string stepNew1 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo599);
            string stepNew2 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo600);
            string stepJoin1 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo601);
            string stepJoin2 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo602);
            string stepQuota = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo878);
            string setupIsNewTrial = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo603);
            string stepQuotaLast = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo931);

            // Dispatch on the target page. Cases that end with break fall through to the
            // navigation button refresh at the bottom. Cases that return, namely the
            // single-profile and single-store shortcuts and the closing pages, skip that refresh.
            switch (page)
            {               
                case local.Proxy:
                    {
                        // Proxy page: address, port and protocol start from the proxy stored in
                        // loginData_, or, when no address is stored, from the system's default
                        // proxy.
                        ControlProxySettings cp = new ControlProxySettings();

                        // The account pages (proxy, login, create, existing account and
                        // first-start guide) load the wiz_s1.jpg banner, an embedded resource
                        // looked up next to this type's namespace.
                        logoBox.Image = new Bitmap(this.GetType(), "wiz_s1.jpg");
                        labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo971);
                        cp.portLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo901);
                        cp.protocolLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo902);
                        cp.proxyIPAddressLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo903);
                        cp.hintLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo606);
                        // The combo holds exactly two entries, HTTP at index 0 and SOCKS5 at index
                        // 1. The guessing code below compares against the items by index, so it
                        // depends on this order.
                        cp.protocolCombo.Items.AddRange(new object[] { ProxyProtocols.HTTP.ToString(), ProxyProtocols.SOCKS5.ToString() });

                        // A stored address always wins over the system setting. An empty or null
                        // address counts as none stored, and then port and protocol are not taken
                        // from loginData_ either, even if they hold values.
                        if (!string.IsNullOrEmpty(loginData_.ProxyAddress))
                        {
                            cp.proxyTextBox.Text = loginData_.ProxyAddress;
                            cp.portTextBox.Text = loginData_.ProxyPort;
                            cp.protocolCombo.Text = loginData_.ProxyProtocol;
                        }
                        else
                        {
                            //try to guess proxy settings
                            try
                            {
                                // GetDefaultProxy reads the system's proxy settings. When no proxy
                                // is configured its Address is null, the check below skips
                                // everything and the three fields stay empty.
                                WebProxy pr = WebProxy.GetDefaultProxy();

                                if (pr.Address != null)
                                {
                                    cp.proxyTextBox.Text = pr.Address.Host;
                                    cp.portTextBox.Text = pr.Address.Port.ToString();

                                    // The URI scheme is upper-cased before the comparison, so a
                                    // default proxy with scheme http and port 8080 fills in its
                                    // host and 8080 and selects index 0. A scheme matching neither
                                    // entry still fills host and port but leaves the protocol
                                    // unselected.
                                    if (cp.protocolCombo.Items[0].ToString() == pr.Address.Scheme.ToUpper())
                                    {
                                        cp.protocolCombo.SelectedIndex = 0;
                                    }
                                    else if (cp.protocolCombo.Items[1].ToString() == pr.Address.Scheme.ToUpper())
                                    {
                                        cp.protocolCombo.SelectedIndex = 1;
                                    }
                                }
                            }
                            catch (Exception e1)
                            {
                                // A failure while guessing is only logged as an error. The page is
                                // still shown with whatever fields had been filled before the
                                // exception.
                                GUIInterface.Instance.WriteLog("Error while processig http proxy from WebProxy class: " + e1.ToString(), true);
                            }
                        }

                        // WizardButtons.Proxy is the button set used by this page and by no other
                        // case in this method.
                        SetStartPage(WizardButtons.Proxy, false);
                        SetPage(cp);
                        MainPanel = cp;
                    }
                    break;
                case local.Login:
                    {
                        // Start page where the user picks a new or existing account, the login
                        // mode, or the proxy settings. The proxy radio button and its hint are
                        // both enabled and made visible only when proxyOptionVisible_ is true, so
                        // a hidden option can't be reached with the keyboard either.
                        ControlAccountNewOrExisting cNew = new ControlAccountNewOrExisting();
                        cNew.radioProxySettings.Enabled = proxyOptionVisible_;
                        cNew.radioProxySettings.Visible = proxyOptionVisible_;
                        
                        cNew.labelProxyHint.Enabled = proxyOptionVisible_;
                        cNew.labelProxyHint.Visible = proxyOptionVisible_;

                        logoBox.Image = new Bitmap(this.GetType(), "wiz_s1.jpg");
                        labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo594);
                        cNew.helpLblTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo30);
                        cNew.radioNew.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo77);
                        cNew.radioExisting.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo296);
                        cNew.radioAutoLogin.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo28);
                        cNew.radioManualLogin.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo29);
                        cNew.btnGetHelpWithError.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo542);
                        cNew.labelProxyHint.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo915);
                        cNew.radioProxySettings.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo971);
                        cNew.linkExtra.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo310);
                        
                        SetStartPage(WizardButtons.NextOnly, false);
                        SetPage(cNew);
                        MainPanel = cNew;                      

                        // radioNew is the default choice and takes the focus when it can. CanFocus
                        // is false while a control can't receive focus, for example while it is
                        // not visible or not enabled, and the guard skips the call then.
                        cNew.radioNew.Checked = true;
                        if (cNew.radioNew.CanFocus)
                        {
                            cNew.radioNew.Focus();
                        }

                        // On a restart the earlier choice is restored from loginData_. Choosing an
                        // existing account also calls PerformClick, so the radio button's Click
                        // handlers run as they would for a user's click; IsWizcontinue
                        // additionally selects the proxy option.
                        if (startMode_ == StartMode.Restart)
                        {
                            if (loginData_.IsNew)
                            {
                                cNew.radioNew.Checked = true;
                            }
                            else
                            {
                                cNew.radioExisting.Checked = true;
                                cNew.radioExisting.PerformClick();
                            }

                            if (loginData_.IsWizcontinue)
                            {
                                cNew.radioProxySettings.Checked = true;
                            }
                        }
                    }
                    break;
                case local.CreateAccount:
                    {
                        // Account creation page: captions, one shared tooltip on the puzzle
                        // checkbox and picture, and an agreement sentence whose linked part is
                        // marked in the translated text with LLNK_REP.
                        ControlAccountNew cNew = new ControlAccountNew();                        

                        logoBox.Image = new Bitmap(this.GetType(), "wiz_s1.jpg");
                        labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo592);
                        // The checkbox and the puzzle picture get the same tooltip text, so
                        // hovering either one shows the same hint.
                        cNew.toolTip.SetToolTip(cNew.checkPuzzleExpand, GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo324));
                        cNew.toolTip.SetToolTip(cNew.picturePuzzle, GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo324));
                        cNew.checkPuzzleExpand.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo985);
                        cNew.newuserLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo317);
                        cNew.userLbl.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo94);
                        cNew.lastNameLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo213);
                        cNew.passwdLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo188);
                        cNew.confirmLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo214);
                        cNew.linkExtra.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo310);
                        string agreement = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo566);
                        cNew.btnGetHelpWithError.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo542);
                        // The positions are taken before the markers are stripped: startIndex is
                        // where the first marker begins and endIndex is the last marker's position
                        // less 6. The LinkArea is then applied to the text with every marker
                        // removed. With markers found at 10 and 30, endIndex becomes 24 and the
                        // link starts at 10 and is 14 characters long.
                        int startIndex = agreement.IndexOf(LLNK_REP);
                        int endIndex = agreement.LastIndexOf(LLNK_REP);
                        endIndex -= 6;
                        agreement = agreement.Replace(LLNK_REP, string.Empty);
                        cNew.linkReadTrialAgreement.Text = agreement;
                        // With no marker both searches return -1 and no link area is set. With a
                        // single marker the adjusted end lies 6 before the start, so the
                        // start-before-end test fails and again no link area is set; the label
                        // then keeps its default area.
                        if (startIndex != -1 && endIndex != -1)
                        {
                            if (startIndex < endIndex)
                            {
                                cNew.linkReadTrialAgreement.LinkArea = new LinkArea(startIndex, (endIndex - startIndex));
                            }
                        }
                        
                        SetStartPage(WizardButtons.BackNext, false);
                        SetPage(cNew);
                        MainPanel = cNew;

                        if (cNew.nickNameTextBox.CanFocus)
                        {
                            cNew.nickNameTextBox.Focus();
                        }

                        // On a restart loginData_.Username goes into both the address and
                        // confirmation boxes, so the two match without retyping, and the nickname
                        // is put back. Focus was already placed on the nickname box before these
                        // values were filled.
                        if (startMode_ == StartMode.Restart)
                        {
                            cNew.emailTextBox.Text = loginData_.Username;
                            cNew.confirmEmailTextBox.Text = loginData_.Username;
                            cNew.nickNameTextBox.Text = loginData_.Nickname;
                        }
                    }
                    break;
                case local.LoginExisting:
                    {
                        // Sign-in page for an existing account. On a restart only the user name is
                        // filled back in; the password box is left empty.
                        ControlAccountExisting cExisting = new ControlAccountExisting();

                        logoBox.Image = new Bitmap(this.GetType(), "wiz_s1.jpg");
                        labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo593);
                        cExisting.usernameLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo94);
                        cExisting.passwordLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo188);
                        cExisting.linkForgotPassword.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo450);
                        cExisting.linkExtra.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo310);
                        cExisting.btnGetHelpWithError.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo542);
                        
                        SetStartPage(WizardButtons.BackNext, false);
                        SetPage(cExisting);                        
                        MainPanel = cExisting;                        

                        if (cExisting.userNameTextBox.CanFocus)
                        {
                            cExisting.userNameTextBox.Focus();
                        }

                        if (startMode_ == StartMode.Restart)
                        {
                            cExisting.userNameTextBox.Text = loginData_.Username;
                        }
                    }
                    break;
                case local.FirstStartGuide:
                    {
                        // First-start guide. The control receives this dialog in its constructor.
                        ControlFirstStartGuide ControlGetStarted = new ControlFirstStartGuide(this);
                        logoBox.Image = new Bitmap(this.GetType(), "wiz_s1.jpg");
                        labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo945);
                        // The instruction line is the translated text, a space, the current user
                        // name from GUIInterface and a closing period.
                        ControlGetStarted.instructionsLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo302) + " " + GUIInterface.Instance.GetUserName() + ".";
                        ControlGetStarted.step1Label.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo304);
                        ControlGetStarted.customRadio.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo234);
                        ControlGetStarted.step1defaultLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo377);
                        ControlGetStarted.integrateOutlookRadioButton.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo235);
                        ControlGetStarted.step1customLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo378);
                        ControlGetStarted.step1advancedLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo946);
                        ControlGetStarted.integrateOutlookLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo947);
                        
                        SetStartPage(WizardButtons.Continue, false);
                        SetPage(ControlGetStarted);
                        MainPanel = ControlGetStarted;
                        // The Outlook option is hidden when Outlook is not installed or when a
                        // setting asks to hide it. The selection below reads the radio button's
                        // Visible property afterwards, so Outlook integration is preselected while
                        // it is still shown and the custom option otherwise.
                        if (!GUIInterface.Instance.IsOutlookInstalled() || GUIInterface.Instance.GetSettingForHideOutlook())
                        {
                            ControlGetStarted.HideOutlookOption();
                        }
                        if (ControlGetStarted.integrateOutlookRadioButton.Visible)
                        {
                            ControlGetStarted.integrateOutlookRadioButton.Checked = true;

                            if (ControlGetStarted.integrateOutlookRadioButton.CanFocus)
                            {
                                ControlGetStarted.integrateOutlookRadioButton.Focus();
                            }
                        }
                        else
                        {
                            ControlGetStarted.customRadio.Checked = true;
                            if (ControlGetStarted.customRadio.CanFocus)
                            {
                                ControlGetStarted.customRadio.Focus();
                            }
                        }
                    }
                    break;
                case local.NetworkName:
                    {
                        // Network name page. The banner is drawn on a fresh copy of the embedded
                        // wiz_s3.jpg on every visit, so captions never stack on an image drawn on
                        // an earlier visit.
                        ControlAnyNetworkName cName = new ControlAnyNetworkName();
                        Image img = new Bitmap(this.GetType(), "wiz_s3.jpg");
                        Graphics g = Graphics.FromImage(img);

                        // The inviter network's type is compared through its string form with
                        // SETUP_NEW. A match picks the create-network texts and captions and sets
                        // networkType on the control to SETUP_NEW; any other type picks the join
                        // texts and captions and leaves networkType untouched.
                        if (wizdata_.InviterNetwork.Type.ToString() == SETUP_NEW)
                        {
                            cName.networkTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo537);
                            cName.networkDesField.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo515);
                            cName.toolTip.SetToolTip(cName.networkName, GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo539));
                            cName.networkTypeField.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo541);

                            g.DrawString(stepNew1, mainFont, Brushes.White, new Point(5, 7));
                            g.DrawString(stepNew2, secondFont, Brushes.White, new Point(160, 7));
                            g.DrawString(setupIsNewTrial, secondFont, Brushes.White, new Point(298, 7));
                            // The Graphics object is disposed in both branches before the image
                            // goes to stepsBox; the bitmap itself stays in use by the picture box.
                            g.Dispose();

                            cName.networkType = SETUP_NEW;
                        }
                        else
                        {
                            cName.networkTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo536);
                            cName.networkDesField.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo516);
                            cName.toolTip.SetToolTip(cName.networkName, GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo538));
                            cName.networkTypeField.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo540);

                            g.DrawString(stepJoin1, mainFont, Brushes.White, new Point(5, 7));
                            g.DrawString(stepJoin2, secondFont, Brushes.White, new Point(160, 7));
                            g.DrawString(setupIsNewTrial, secondFont, Brushes.White, new Point(298, 7));
                            g.Dispose();
                        }

                        stepsBox.Image = img;
                        stepsBox.Visible = true;

                        SetStartPage(WizardButtons.NextOnly, false);
                        SetPage(cName);
                        MainPanel = cName;

                        //always clean network name here
                        //we don't want a name to filled in when creating/joining a new network
                        cName.networkName.Text = string.Empty;

                        if (cName.networkName.CanFocus)
                        {
                            cName.networkName.Focus();
                        }

                        // On a restart the name saved in wizdata_ is written into the box that was
                        // just cleared; on any other start it stays empty.
                        if (startMode_ == StartMode.Restart)
                        {
                            cName.networkName.Text = wizdata_.InviterNetwork.Name;
                        }
                    }
                    break;
                case local.FSSelectFolder:
                    {
                        // Sync folder page offering the default location, a path given by the
                        // manager, or a custom path. The control receives this dialog in its
                        // constructor, and several of its captions are translated templates filled
                        // in place.
                        ControlFSSelectFolder cf = new ControlFSSelectFolder(this);

                        // In the default option's text, "xxx" becomes the default sync folder
                        // root, "yyyy" the network name passed through FitStringToSize with 12,
                        // and every "[" is then turned into a space.
                        string lc = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo76);
                        lc = lc.Replace("xxx", GUIInterface.Instance.GetDefaultFSFoldersPath());
                        lc = lc.Replace("yyyy", GuiUtilities.FitStringToSize(wizdata_.InviterNetwork.Name, 12));
                        lc = lc.Replace("[", " ");

                        cf.title.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo223);
                        cf.desLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo224);
                        cf.optDefRadio.Text = lc;
                        cf.optCustomRadio.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo221);

                        string manager = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo879);
                        // The manager option's template uses "yyy" for the network name, fitted
                        // the same way with 12.
                        manager = manager.Replace("yyy", GuiUtilities.FitStringToSize(wizdata_.InviterNetwork.Name, 12));
                        cf.optManagerRadio.Text = manager;
                        cf.optManagerCheck.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo880);

                        // The manager checkbox is made visible only when both hold: the license is
                        // a manager, business or file-sharing one, and the inviter network marks
                        // this user as manager. Otherwise it keeps the visibility the control
                        // gives it.
                        if (GUIInterface.Instance.License.IsManager || GUIInterface.Instance.License.IsBusiness || GUIInterface.Instance.License.IsFileSharing)
                        {
                            if (wizdata_.InviterNetwork.IsManager)
                            {
                                cf.optManagerCheck.Visible = true;
                            }
                        }

                        //set defaults
                        if (wizdata_.SetupModeAfterSignup == AfterSignupSetup.FirstSetupNew1 || wizdata_.SetupModeAfterSignup == AfterSignupSetup.FirstSetupNew2)
                        {
                            // In both first-setup-new modes a non-empty last known sync folder
                            // path prefills the manager path box, and the caret is moved to its
                            // end so the end of a long path is what shows in the box.
                            if (GUIInterface.Instance.GetLastKnownSyncFolderPath != string.Empty)
                            {
                                cf.optManagerPath.Text = GUIInterface.Instance.GetLastKnownSyncFolderPath;
                                cf.optManagerPath.SelectionStart = cf.optManagerPath.Text.Length;
                            }
                        }

                        SetStartPage(WizardButtons.BackNext, false);

                        // This page always draws the join captions, with the second step in bold,
                        // whatever the network type.
                        Image img = new Bitmap(this.GetType(), "wiz_s3.jpg");
                        Graphics g = Graphics.FromImage(img);
                        g.DrawString(stepJoin1, secondFont, Brushes.White, new Point(5, 7));
                        g.DrawString(stepJoin2, mainFont, Brushes.White, new Point(160, 7));
                        g.DrawString(setupIsNewTrial, secondFont, Brushes.White, new Point(298, 7));
                        g.Dispose();

                        stepsBox.Image = img;
                        stepsBox.Visible = true;

                        SetPage(cf);
                        MainPanel = cf;

                        // FirstSetupExisting preselects the manager checkbox. Like the option
                        // restore below, this runs after the control has been placed with SetPage.
                        if (wizdata_.SetupModeAfterSignup == AfterSignupSetup.FirstSetupExisting)
                        {
                            cf.optManagerCheck.Checked = true;
                        }

                        // optionFSSelected_ restores the option chosen on an earlier visit.
                        // Manager and Custom also refill their path box, from the last known sync
                        // folder or from syncFolder_.CustomPath, with the caret at the end; any
                        // other value selects and focuses nothing.
                        switch (optionFSSelected_)
                        {
                            case OptionFSSelected.Default:
                                {
                                    cf.optDefRadio.Checked = true;
                                    if (cf.optDefRadio.CanFocus)
                                    {
                                        cf.optDefRadio.Focus();
                                    }
                                }
                                break;
                            case OptionFSSelected.Manager:
                                {
                                    cf.optManagerRadio.Checked = true;
                                    cf.optManagerPath.Text = GUIInterface.Instance.GetLastKnownSyncFolderPath;
                                    cf.optManagerPath.SelectionStart = cf.optManagerPath.Text.Length;
                                    if (cf.optManagerRadio.CanFocus)
                                    {
                                        cf.optManagerRadio.Focus();
                                    }
                                }
                                break;
                            case OptionFSSelected.Custom:
                                {
                                    cf.optCustomRadio.Checked = true;
                                    cf.optCustomPath.Text = syncFolder_.CustomPath;
                                    cf.optCustomPath.SelectionStart = cf.optCustomPath.Text.Length;
                                    if (cf.optCustomRadio.CanFocus)
                                    {
                                        cf.optCustomRadio.Focus();
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                    }
                    break;              
                // Outlook profile page. The form is resized to a 424 by 424 client area with a
                // fixed dialog border; the store and delivery folder pages set the border back to
                // Sizable.
                case local.OLLogin:
                    {
                        this.ClientSize = new Size(424, 424);     
                        this.FormBorderStyle = FormBorderStyle.FixedDialog;
                        ControlOLProfile cProfile = new ControlOLProfile();
                        cProfile.label1.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo225);

                        // The button set depends on the setup state: back and next for
                        // FirstSetupExisting, next only for new account, new setup or overwrite.
                        // For any other state no SetStartPage call is made here.
                        if (state == SetupState.FirstSetupExisting)
                        {
                            SetStartPage(WizardButtons.BackNext, false);
                        }
                        if (state == SetupState.NewAccount
                            || state == SetupState.NewSetup || 
                            state == SetupState.OverWrite
                            )
                        {                            
                            SetStartPage(WizardButtons.NextOnly, false);
                        }

                        SetPage(cProfile);
                        MainPanel = cProfile;
                        // The profile list is filled after the control is placed, and the count
                        // test below depends on FillOutlookProfiles having run.
                        FillOutlookProfiles(cProfile.listBox);
                        if (cProfile.listBox.CanFocus)
                        {
                            cProfile.listBox.Focus();
                        }

                        Image img = new Bitmap(this.GetType(), "wiz_s3.jpg");
                        Graphics g = Graphics.FromImage(img);
                        g.DrawString(stepNew1, secondFont, Brushes.White, new Point(5, 7));
                        g.DrawString(stepNew2, mainFont, Brushes.White, new Point(160, 7));
                        g.DrawString(setupIsNewTrial, secondFont, Brushes.White, new Point(298, 7));
                        g.Dispose();

                        stepsBox.Image = img;
                        stepsBox.Visible = true;

                        // With exactly one profile there is nothing to choose: it is taken
                        // automatically and olProfileAutomatically_ records that for the store and
                        // default-folder pages. The joining states FirstSetupExisting and
                        // OverWrite store it in outlookJoin_ and go to NetworkName on a restart or
                        // to OLSelectDelFolder otherwise; every other state stores it in
                        // outlookSetup_ and goes to OLSelectStore.
                        if (cProfile.listBox.Items.Count == 1)
                        {
                            olProfileAutomatically_ = true;
                            if (state == SetupState.FirstSetupExisting || state == SetupState.OverWrite)
                            {
                                outlookJoin_.Profile = cProfile.listBox.Items[0].ToString();
                                if (startMode_ == StartMode.Restart)
                                {
                                    nextAction_ = local.NetworkName;
                                }
                                else
                                {
                                    nextAction_ = local.OLSelectDelFolder;
                                }
                            }
                            else
                            {
                                outlookSetup_.Profile = cProfile.listBox.Items[0].ToString();
                                nextAction_ = local.OLSelectStore;
                            }
                            // The recursive call shows the next page and refreshes the navigation
                            // buttons itself, so this call returns instead of breaking and doesn't
                            // refresh them a second time. CurrentPage ends up holding the page
                            // finally shown.
                            NavigateTolocal(nextAction_);
                            return;
                        }
                        else
                        {
                            // With zero or several profiles the user chooses, and the store page
                            // after it then offers a back button.
                            olProfileAutomatically_ = false;                            
                        }
                    }
                    break;               
                case local.OLSelectStore:
                    {
                        //choose account/store
                        ControlOLStore cStore = new ControlOLStore();
                        cStore.SetTextDataStore.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo226);
                        cStore.SetToolTipTextStoreCombo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo277);
                                                
                        // Back is offered only when the profile page was actually shown; when the
                        // profile was taken automatically this page gets next only.
                        if (olProfileAutomatically_)
                        {
                            SetStartPage(WizardButtons.NextOnly, false);
                        }
                        else
                        {
                            SetStartPage(WizardButtons.BackNext, false);
                        }
                        // Restores the sizable border after the fixed border the profile page
                        // sets.
                        this.FormBorderStyle = FormBorderStyle.Sizable;
                        SetPage(cStore);
                        MainPanel = cStore;
                        FillOutlookStores(cStore.comboBoxStores);
                        if (cStore.comboBoxStores.CanFocus)
                        {
                            cStore.comboBoxStores.Focus();
                        }

                        Image img = new Bitmap(this.GetType(), "wiz_s3.jpg");
                        Graphics g = Graphics.FromImage(img);
                        g.DrawString(stepNew1, secondFont, Brushes.White, new Point(5, 7));
                        g.DrawString(stepNew2, mainFont, Brushes.White, new Point(160, 7));
                        g.DrawString(setupIsNewTrial, secondFont, Brushes.White, new Point(298, 7));
                        g.Dispose();

                        stepsBox.Image = img;
                        stepsBox.Visible = true;

                        // A single store is taken automatically in the same way: the only combo
                        // item is cast to TagStoreInfo, stored in outlookSetup_.Store, and
                        // olStoreAutomatically_ records the automatic choice for the
                        // default-folder page.
                        if (cStore.comboBoxStores.Items.Count == 1)
                        {
                            olStoreAutomatically_ = true;
                            outlookSetup_.Store = (TagStoreInfo)cStore.comboBoxStores.Items[0];
                            // A restart routes back through OLLogin unless the profile was picked
                            // automatically. Otherwise the run goes on to the default-folder page.
                            if (startMode_ == StartMode.Restart && !olProfileAutomatically_)
                            {
                                nextAction_ = local.OLLogin;
                            }
                            else
                            {
                                nextAction_ = local.OLDefaultFolders;
                            }
                            // As on the profile page, the recursive call does the button refresh,
                            // so this case returns rather than breaking.
                            NavigateTolocal(nextAction_);
                            return;
                        }
                        else
                        {
                            olStoreAutomatically_ = false;
                        }
                    }
                    break;                
                case local.OLSelectDelFolder:
                    {
                        // Outlook folder tree page with add and remove buttons. OverWrite uses the
                        // FoldersEdit button set, every other state back and next, and the tree is
                        // filled only after the control is placed.
                        ControlOLFolders cOLFolder = new ControlOLFolders();
                        cOLFolder.labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo220);
                        cOLFolder.ButtonAddBackupFolder.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo466);
                        cOLFolder.ButtonRemoveBackupFolder.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo471);
                        if (state == SetupState.OverWrite)
                        {
                            SetStartPage(WizardButtons.FoldersEdit, false);
                        }
                        else
                        {
                            SetStartPage(WizardButtons.BackNext, false);
                        }
                        this.FormBorderStyle = FormBorderStyle.Sizable;
                        SetPage(cOLFolder);
                        MainPanel = cOLFolder;
                        FillOutlookFolders(cOLFolder.treeViewOutlookFolders);
                        if (cOLFolder.treeViewOutlookFolders.CanFocus)
                        {
                            cOLFolder.treeViewOutlookFolders.Focus();
                        }

                        Image img = new Bitmap(this.GetType(), "wiz_s3.jpg");
                        Graphics g = Graphics.FromImage(img);
                        g.DrawString(stepNew1, secondFont, Brushes.White, new Point(5, 7));
                        g.DrawString(stepNew2, mainFont, Brushes.White, new Point(160, 7));
                        g.DrawString(setupIsNewTrial, secondFont, Brushes.White, new Point(298, 7));
                        g.Dispose();

                        stepsBox.Image = img;
                        stepsBox.Visible = true;
                    }
                    break;                
                case local.OLDefaultFolders:
                    {
                        //select folders
                        ControlOLDefaultFolders cDefFolder = new ControlOLDefaultFolders();
                        // Default-folders page with the copy options and two illustrations.
                        cDefFolder.m_oLabel1.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo227);
                        cDefFolder.m_oRadBtnWCopy.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo79);
                        cDefFolder.m_oRadBtnPCopy.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo132);
                        cDefFolder.m_oLblOpera.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo49);
                        cDefFolder.m_oLblWorkspace.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo109);
                        cDefFolder.m_oLinkToRestoreAll.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo606);

                        // The illustrations are files in the bin directory named by the active
                        // language's description. If either load throws, the error is logged and
                        // both pictures are replaced by the embedded English images.
                        try
                        {
                            LanguageDescription lang = GUIInterface.Instance.Language.ActiveLanguageDescription;
                            cDefFolder.m_oPicOpera.Image = Image.FromFile(GUIInterface.Instance.GetBinDir() + Path.DirectorySeparatorChar + lang.PicCreateNewPath);
                            cDefFolder.m_oPicWksp.Image = Image.FromFile(GUIInterface.Instance.GetBinDir() + Path.DirectorySeparatorChar + lang.PicUseExistingPath);
                        }
                        catch (Exception ex)
                        {
                            GUIInterface.Instance.WriteLog("Error while loading language pictures " + ex.ToString(), true);
                            cDefFolder.m_oPicOpera.Image = new Bitmap(this.GetType(), "olcreate_en.jpg");
                            cDefFolder.m_oPicWksp.Image = new Bitmap(this.GetType(), "olyes_en.jpg");
                        }
                        // Back is hidden only when both the profile and the store were taken
                        // automatically, that is when both earlier choice pages were passed
                        // through without being shown.
                        if (olProfileAutomatically_ && olStoreAutomatically_)
                        {
                            SetStartPage(WizardButtons.NextOnly, false);
                        }
                        else
                        {
                            SetStartPage(WizardButtons.BackNext, false);
                        }
                        SetPage(cDefFolder);
                        MainPanel = cDefFolder;
                        // The PCopy option is the default for every start. A restart of an
                        // overwrite run selects and focuses that same option once more.
                        cDefFolder.m_oRadBtnPCopy.Checked = true;
                        if (cDefFolder.m_oRadBtnPCopy.CanFocus)
                        {
                            cDefFolder.m_oRadBtnPCopy.Focus();
                        }
                        if (startMode_ == StartMode.Restart && outlookSetup_.OverWrite)
                        {
                            cDefFolder.m_oRadBtnPCopy.Checked = true;
                            if (cDefFolder.m_oRadBtnPCopy.CanFocus)
                            {
                                cDefFolder.m_oRadBtnPCopy.Focus();
                            }
                        }
                    }
                    break;
                case local.OLConfirmCustomSelection:
                    {
                        // Summary of the network being joined: its name fitted with 20, the
                        // inviter's user name and the network type. The two log lines mark the
                        // start and end of building the page.
                        ControlAnyJoin cConfirmSelection = new ControlAnyJoin();
                        GUIInterface.Instance.WriteLog("Serve select folder 2/2", false);
                        cConfirmSelection.invitationName.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo591);
                        cConfirmSelection.inviterName.Text = GuiUtilities.FitStringToSize(wizdata_.InviterNetwork.Name, 20);
                        cConfirmSelection.inviterLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo144);
                        cConfirmSelection.inviterUsername.Text = wizdata_.InviterNetwork.InvitedFrom;                        

                        // Personal networks show only the type texts. Other network types also
                        // show quota figures, but only when the network has a quota above zero;
                        // otherwise the quota labels keep the visibility the control gives them.
                        if (wizdata_.InviterNetwork.Type == NetworkType.PERSONAL)
                        {
                            cConfirmSelection.networkType.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo307);
                            cConfirmSelection.networkTypeValue.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo64);
                        }
                        else
                        {
                            cConfirmSelection.networkType.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo306);
                            cConfirmSelection.networkTypeValue.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo65);

                            long quotaSize = wizdata_.InviterNetwork.QuotaSize;
                            long currSyncFolderSize = wizdata_.InviterNetwork.CurrentSFolderSize;
                            
                            // The unit is chosen by binary thresholds: under 2^20 bytes shows
                            // bytes, under 2^30 MB, under 2^40 GB, and anything larger TB. A quota
                            // of 5,368,709,120 bytes, which is 5 × 2^30, is therefore formatted
                            // with ByteFormatGB.
                            if (quotaSize > 0)
                            {
                                ByteConverterForDisplay bfdQuota = new ByteConverterForDisplay(quotaSize);
                                if (quotaSize == 0)
                                {
                                    cConfirmSelection.labelQuotaValue.Text = string.Empty;
                                }
                                else if (quotaSize > 0 && quotaSize < 1048576L)
                                {
                                    cConfirmSelection.labelQuotaValue.Text = bfdQuota.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.ByteFormatBytes);
                                }
                                else if (quotaSize >= 1048576L && quotaSize < 1073741824L)
                                {
                                    cConfirmSelection.labelQuotaValue.Text = bfdQuota.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.ByteFormatMB);
                                }
                                else if (quotaSize >= 1073741824L && quotaSize < 1099511627776L)
                                {
                                    cConfirmSelection.labelQuotaValue.Text = bfdQuota.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.ByteFormatGB);
                                }
                                else if (quotaSize >= 1099511627776L)
                                {
                                    cConfirmSelection.labelQuotaValue.Text = bfdQuota.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.ByteFormatTB);
                                }

                                // The current folder size uses the same thresholds, and an empty
                                // folder of 0 bytes is formatted in bytes like any size under
                                // 2^20.
                                ByteConverterForDisplay bfdSFolder = new ByteConverterForDisplay(currSyncFolderSize);
                                if (currSyncFolderSize == 0)
                                {
                                    cConfirmSelection.labelCurrentSFolderSizeValue.Text = bfdSFolder.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.ByteFormatBytes);
                                }
                                else if (currSyncFolderSize > 0 && currSyncFolderSize < 1048576L)
                                {
                                    cConfirmSelection.labelCurrentSFolderSizeValue.Text = bfdSFolder.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.ByteFormatBytes);
                                }
                                else if (currSyncFolderSize >= 1048576L && currSyncFolderSize < 1073741824L)
                                {
                                    cConfirmSelection.labelCurrentSFolderSizeValue.Text = bfdSFolder.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.ByteFormatMB);
                                }
                                else if (currSyncFolderSize >= 1073741824L && currSyncFolderSize < 1099511627776L)
                                {
                                    cConfirmSelection.labelCurrentSFolderSizeValue.Text = bfdSFolder.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.ByteFormatGB);
                                }
                                else if (currSyncFolderSize >= 1099511627776L)
                                {
                                    cConfirmSelection.labelCurrentSFolderSizeValue.Text = bfdSFolder.ConvertForDisplay(ByteConverterForDisplay.ByteFormat.ByteFormatTB);
                                }

                                cConfirmSelection.labelCurrentSFolderSize.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo881);
                                cConfirmSelection.labelCurrentSFolderSize.Visible = true;
                                cConfirmSelection.labelCurrentSFolderSizeValue.Visible = true;

                                cConfirmSelection.labelQuotaLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo882);
                                cConfirmSelection.labelQuotaLabel.Visible = true;
                                cConfirmSelection.labelQuotaValue.Visible = true;

                                cConfirmSelection.labelLimitWarning.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo883);
                                // The warning limit is shown as a percentage with a space before
                                // the sign, so 80 becomes "80 %". When the active language is "pt"
                                // or "de", compared in lower case, a period follows, giving "80
                                // %.".
                                int warning = wizdata_.InviterNetwork.QuotaWarningLimit;
                                string value = warning.ToString();
                                cConfirmSelection.labelLimitWarningValue.Text = value + " " + "%";
                                if (GUIInterface.Instance.Language.ActiveLanguage.ToLower() == "pt")
                                {
                                    cConfirmSelection.labelLimitWarningValue.Text = cConfirmSelection.labelLimitWarningValue.Text + ".";
                                }
                                else if (GUIInterface.Instance.Language.ActiveLanguage.ToLower() == "de")
                                {
                                    cConfirmSelection.labelLimitWarningValue.Text = cConfirmSelection.labelLimitWarningValue.Text + ".";
                                }

                                cConfirmSelection.labelLimitWarning.Visible = true;
                                cConfirmSelection.labelLimitWarningValue.Visible = true;
                            }
                        }

                        // This summary page offers next only, whatever the network type.
                        SetStartPage(WizardButtons.NextOnly, false);
                        SetPage(cConfirmSelection);
                        MainPanel = cConfirmSelection;

                        GUIInterface.Instance.WriteLog("Serve select folder 3/3", false);
                    }
                    break;
                case local.InviteOthers:
                    {
                        this.FormBorderStyle = FormBorderStyle.Sizable;
                        // Invitation page. The control is built from the invitation data kept in
                        // wizdata_: recipients, message, role, copy-to-self flag and subject.
                        // Coming back here after a failed invitation through the
                        // DlgAddNetNoSuccess mapping at the top therefore shows what was entered
                        // before.
                        ControlAnyInviteOthers cInvite = new ControlAnyInviteOthers(wizdata_.InvitationNetworkId, wizdata_.PeersFromInvitation, wizdata_.InvitedEmails, wizdata_.InviteMessage, wizdata_.InviteRole, wizdata_.InviteCopyToSelf, wizdata_.InviteSubject);
                        Image img = new Bitmap(this.GetType(), "wiz_invite.jpg");
                        Graphics g = Graphics.FromImage(img);

                        // New networks get the create texts and captions, joined networks the join
                        // ones; in both the third caption is drawn in bold.
                        if (wizdata_.InviterNetwork.Type.ToString() == SETUP_NEW)
                        {
                            cInvite.labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo406);
                            cInvite.labelDescription.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo408);
                            g.DrawString(stepNew1, secondFont, Brushes.White, new Point(5, 7));
                            g.DrawString(stepNew2, secondFont, Brushes.White, new Point(160, 7));
                            g.DrawString(setupIsNewTrial, mainFont, Brushes.White, new Point(298, 7));
                        }
                        else
                        {
                            cInvite.labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo405);
                            cInvite.labelDescription.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo409);
                            g.DrawString(stepJoin1, secondFont, Brushes.White, new Point(5, 7));
                            g.DrawString(stepJoin2, secondFont, Brushes.White, new Point(160, 7));
                            g.DrawString(setupIsNewTrial, mainFont, Brushes.White, new Point(298, 7));
                        }

                        // Invite now starts checked when the inviter network already lists at
                        // least one peer; a null peer list counts as none.
                        if (wizdata_.InviterNetwork.Peers != null && wizdata_.InviterNetwork.Peers.Count >= 1)
                        {
                            cInvite.checkInviteNow.Checked = true;
                        }
                        g.Dispose();

                        stepsBox.Image = img;
                        stepsBox.Visible = true;

                        cInvite.checkInviteNow.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo598);
                        cInvite.labelEmails.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo984);
                        cInvite.labelRole.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo775);
                        cInvite.labelMessage.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo776);

                        // Continue for FirstSetupExisting, next only for every other state.
                        if (state == SetupState.FirstSetupExisting)
                        {
                            SetStartPage(WizardButtons.Continue, false);
                        }
                        else
                        {
                            SetStartPage(WizardButtons.NextOnly, false);
                        }

                        // In the Outlook edition the invite control is added with AddPage instead
                        // of replacing the content with SetPage, and the Outlook folder selection
                        // is shown after MainPanel is set.
                        if (GuiUtilities.PlanetOutlookEdition)
                        {
                            AddPage(cInvite, false);
                        }
                        else
                        {
                            SetPage(cInvite);
                        }
                        MainPanel = cInvite;

                        if (GuiUtilities.PlanetOutlookEdition)
                        {
                            ShowOutlookFolderSelection();
                        }
                        // Close is disabled while this page is shown; the Success page does the
                        // same.
                        buttonClose.Enabled = false;
                    }
                    break;
                case local.ManageSpecific:
                    {
                        // With a personal or free license a pending Outlook join invitation is
                        // sent from here, except when overwriting. SendPendingInvitation gets a
                        // fresh invite control built from the same wizdata_ fields as the
                        // InviteOthers page, not a control on screen.
                        if (GUIInterface.Instance.License.IsPersonal || GUIInterface.Instance.License.IsFree)
                        {
                            if (outlookJoin_.PendingInvitation != null && state != SetupState.OverWrite)
                            {
                                SendPendingInvitation(new ControlAnyInviteOthers(wizdata_.InvitationNetworkId, wizdata_.PeersFromInvitation, wizdata_.InvitedEmails, wizdata_.InviteMessage, wizdata_.InviteRole, wizdata_.InviteCopyToSelf, wizdata_.InviteSubject));
                            }
                        }

                        ControlAnyInfo cRelayInfo = new ControlAnyInfo();

                        // Info text by state: the joining states say whether the folder already
                        // existed, with a different text for OverWrite and one extra text appended
                        // in both cases, or otherwise depend on network type. New setup and new
                        // account get one fixed text, and any other state leaves the label as the
                        // control sets it.
                        if (state == SetupState.FirstSetupExisting || state == SetupState.InviteUsers || state == SetupState.OverWrite)
                        {
                            if (outlookJoin_.FolderExisted)
                            {
                                if (state == SetupState.OverWrite)
                                {
                                    cRelayInfo.labelInfo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo171);
                                }
                                else
                                {
                                    cRelayInfo.labelInfo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo172);
                                }
                                cRelayInfo.labelInfo.Text += GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo285);
                            }
                            else if (wizdata_.InviterNetwork.Type.ToString() == SETUP_NEW)
                            {
                                cRelayInfo.labelInfo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo273);
                            }
                            else
                            {
                                cRelayInfo.labelInfo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo274);
                            }
                        }
                        else if (state == SetupState.NewSetup || state == SetupState.NewAccount)
                        {
                            cRelayInfo.labelInfo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo308);
                        }

                        SetStartPage(WizardButtons.Continue, false);
                        SetPage(cRelayInfo);
                        MainPanel = cRelayInfo;
                        if (cRelayInfo.CanFocus)
                        {
                            cRelayInfo.Focus();
                        }
                    }
                    break;
                // Asks which store is the master one; "xxx" in the prompt becomes the manager user
                // name of the inviter network.
                case local.OLSelectMasterStore:
                    {
                        ControlOLSelectPeer cSelect = new ControlOLSelectPeer();

                        string sel = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo228);
                        sel = sel.Replace("xxx", GUIInterface.Instance.GetManagerUserName(wizdata_.InviterNetwork.ID));
                        cSelect.labelSelectMaster.Text = sel;

                        // The list is refilled between BeginUpdate and EndUpdate so it repaints
                        // once instead of once per store. Its items are the strings from
                        // outlookSetup_.Stores in their order.
                        cSelect.SelectedPeersMasterStore.BeginUpdate();
                        cSelect.SelectedPeersMasterStore.Items.Clear();

                        foreach (string peer in outlookSetup_.Stores)
                        {
                            cSelect.SelectedPeersMasterStore.Items.Add(peer);
                        }

                        cSelect.SelectedPeersMasterStore.EndUpdate();

                        SetStartPage(WizardButtons.NextOnly, false);
                        SetPage(cSelect);
                        MainPanel = cSelect;

                        // Select puts the keyboard selection into the list when it can be
                        // selected.
                        if (cSelect.SelectedPeersMasterStore.CanSelect)
                        {
                            cSelect.SelectedPeersMasterStore.Select();
                        }
                    }
                    break;
                case local.FinishSetup:
                    {
                        // Final page of an Outlook setup. A non-empty remaining download size from
                        // GUIInterface is shown under its heading; a null or empty one shows a
                        // message and a second text instead.
                        ControlOLDownloadProgress cOLDownloadProgress = new ControlOLDownloadProgress();

                        string remainDownloadSize = GUIInterface.Instance.GetInitialDataSize(wizdata_.InviterNetwork.ID);

                        if (remainDownloadSize != null && remainDownloadSize.Length > 0)
                        {
                            cOLDownloadProgress.m_oLblMsgHeader.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo269);
                            cOLDownloadProgress.m_oLbl_ODoneDldWindowActor.Text = remainDownloadSize;
                        }
                        else
                        {
                            string outlook = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo270);
                            // String.Replace is literal, so only the exact text "Outlook.* " with
                            // its trailing space is replaced by the manager user name; it is not
                            // treated as a pattern.
                            outlook = outlook.Replace("Outlook.* ", GUIInterface.Instance.GetManagerUserName(wizdata_.InviterNetwork.ID));
                            cOLDownloadProgress.m_oLblMsgHeader.Text = outlook;
                            cOLDownloadProgress.m_oLbl_ODoneDldWindowActor.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo293);
                        }

                        SetStartPage(WizardButtons.Finish, false);
                        SetPage(cOLDownloadProgress);
                        MainPanel = cOLDownloadProgress;
                    }
                    break;
               
                case local.Success:
                    {
                        // Result page assembled in stages: each state block below overwrites
                        // texts, positions and flags set by earlier ones, so their order matters.
                        // lblSize stays null unless nobody is online after a new setup or new
                        // account, and its being set picks the FinishFailure buttons at the end;
                        // checkboxFlag chooses the success or the fail picture.
                        Label lblSize = null;
                        ArrayList offlinePeers = null;
                        string query = string.Empty;
                        ControlAnySuccess success = new ControlAnySuccess();
                        bool checkboxFlag = true;
                        stepsBox.Visible = false;

                        // First setup, new or existing: title and instruction depend on network
                        // type, and the bold instruction and members labels appear only when the
                        // invitation brought peers.
                        if (state == SetupState.FirstSetupExisting || state == SetupState.FirstSetupNew)
                        {
                            if (wizdata_.InviterNetwork.Type.ToString() == SETUP_NEW)
                            {
                                success.labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo68);
                                success.labelInviteToRemountInstruction.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo521);
                                if (wizdata_.PeersFromInvitation.Count > 0)
                                {
                                    success.labelInviteToRemountInstructionBold.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo519);
                                    success.labelInviteToRemountMembers.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo523);

                                    success.labelInviteToRemountInstructionBold.Visible = true;
                                    success.labelInviteToRemountMembers.Visible = true;
                                }
                            }
                            else
                            {
                                success.labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo69);
                                success.labelInviteToRemountInstruction.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo522);

                                if (wizdata_.PeersFromInvitation.Count > 0)
                                {
                                    success.labelInviteToRemountInstructionBold.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo519);
                                    success.labelInviteToRemountMembers.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo524);

                                    success.labelInviteToRemountInstructionBold.Visible = true;
                                    success.labelInviteToRemountMembers.Visible = true;
                                }
                            }
                            success.labelDescription.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo518);
                            success.labelInviteToRemountInstruction.Visible = true;
                        }

                        // An over-the-trial-peers error replaces the members text whatever the
                        // state; the InviteUsers block below checks the same error.
                        if (lastErrorId_ == ErrorIO.ID.ERROR_USER_OVER_TRIAL_PEERS)
                        {
                            success.labelInviteToRemountMembers.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo534);
                        }

                        if (state == SetupState.NewSetup || state == SetupState.NewAccount)
                        {
                            // When nobody on the network is online, up to three offline peers are
                            // listed, each on its own line, and " ..." marks that there are more.
                            // Four peers a, b, c and d give "\r\na\r\nb\r\nc ..."; a null or empty
                            // list leaves query empty.
                            bool anyoneOnline = GUIInterface.Instance.IsAnyoneOnline(wizdata_.InviterNetwork.ID);
                            if (!anyoneOnline)
                            {
                                offlinePeers = GUIInterface.Instance.GetOfflinePeers(wizdata_.InviterNetwork.ID);
                                if (offlinePeers != null && offlinePeers.Count > 0)
                                {
                                    query = "\r\n" + offlinePeers[0].ToString();
                                    if (offlinePeers.Count > 1)
                                    {
                                        query = query + "\r\n" + offlinePeers[1].ToString();
                                    }
                                    if (offlinePeers.Count > 2)
                                    {
                                        query = query + "\r\n" + offlinePeers[2].ToString();
                                    }
                                    if (offlinePeers.Count > 3)
                                    {
                                        query = query + " ...";
                                    }
                                }
                            }

                            // New and joined networks use different title templates, with "["
                            // turned into spaces and "xxx" replaced by the name fitted with 20,
                            // and different offline texts. In both, when nobody is online, the
                            // members label moves 20 pixels up and grows 20 pixels taller, a bold
                            // heading is added 16 pixels above it, and a picture box with the
                            // success image at the fail picture's size is placed at x 15 on the
                            // heading's row.
                            if (wizdata_.InviterNetwork.Type.ToString() == SETUP_NEW)
                            {
                                string note = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo70);
                                note = note.Replace("[", " ");
                                note = note.Replace("xxx", GuiUtilities.FitStringToSize(wizdata_.InviterNetwork.Name, 20));
                                success.labelTitle.Text = note;
                                if (!anyoneOnline)
                                {
                                    success.labelInviteToRemountMembers.Location = new Point(success.labelInviteToRemountMembers.Location.X, success.labelInviteToRemountMembers.Location.Y - 20);
                                    success.labelInviteToRemountMembers.Size = new Size(success.labelInviteToRemountMembers.Size.Width, success.labelInviteToRemountMembers.Size.Height + 20);
                                    success.labelInviteToRemountMembers.Visible = true;

                                    success.labelInviteToRemountMembers.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo992) + query;

                                    lblSize = new Label();
                                    lblSize.Font = new Font(success.labelInviteToRemountMembers.Font, FontStyle.Bold);
                                    lblSize.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo57);
                                    lblSize.Location = new Point(success.labelInviteToRemountMembers.Location.X, success.labelInviteToRemountMembers.Location.Y - 16);
                                    success.Controls.Add(lblSize);

                                    PictureBox tempPic = new PictureBox();
                                    tempPic.Image = success.pictureSuccess.Image;
                                    tempPic.Size = success.pictureFail.Size;
                                    tempPic.Location = new Point(15, lblSize.Location.Y);
                                    success.Controls.Add(tempPic);
                                }
                                // The enter-network button is hidden and disabled for a new
                                // network; for a joined network it is moved to (60, 150), shown,
                                // enabled and checked.
                                success.buttonJustEnterNetwork.Enabled = false;
                                success.buttonJustEnterNetwork.Visible = false;
                            }
                            else
                            {
                                string note = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo71);
                                note = note.Replace("[", " ");
                                note = note.Replace("xxx", GuiUtilities.FitStringToSize(wizdata_.InviterNetwork.Name, 20));
                                success.labelTitle.Text = note;
                                if (!anyoneOnline)
                                {
                                    success.labelInviteToRemountMembers.Location = new Point(success.labelInviteToRemountMembers.Location.X, success.labelInviteToRemountMembers.Location.Y - 20);
                                    success.labelInviteToRemountMembers.Size = new Size(success.labelInviteToRemountMembers.Size.Width, success.labelInviteToRemountMembers.Size.Height + 20);
                                    success.labelInviteToRemountMembers.Visible = true;

                                    success.labelInviteToRemountMembers.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo993) + query;

                                    lblSize = new Label();
                                    lblSize.Font = new Font(success.labelInviteToRemountMembers.Font, FontStyle.Bold);
                                    lblSize.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo57);
                                    lblSize.Location = new Point(success.labelInviteToRemountMembers.Location.X, success.labelInviteToRemountMembers.Location.Y - 16);
                                    success.Controls.Add(lblSize);

                                    PictureBox tempPic = new PictureBox();
                                    tempPic.Image = success.pictureSuccess.Image;
                                    tempPic.Size = success.pictureFail.Size;
                                    tempPic.Location = new Point(15, lblSize.Location.Y);
                                    success.Controls.Add(tempPic);
                                }

                                success.buttonJustEnterNetwork.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo587);
                                success.buttonJustEnterNetwork.Location = new Point(60, 150);
                                success.buttonJustEnterNetwork.Enabled = true;
                                success.buttonJustEnterNetwork.Visible = true;
                                success.buttonJustEnterNetwork.Checked = true;
                            }

                            // Layout shared by both: a larger title at (65, 5), the fail picture
                            // beside it, description and instruction hidden. checkboxFlag turns
                            // false here, so new setup and new account always show the fail
                            // picture instead of the success one.
                            success.labelTitle.Size = new Size(355, 90);
                            success.labelTitle.Location = new Point(65, 5);
                            success.pictureFail.Location = new Point(15, 5);
                            success.labelDescription.Visible = false;
                            success.labelInviteToRemountInstruction.Visible = false;
                            checkboxFlag = false;
                        }

                        // InviteUsers: on the trial-peers error only the members text set above is
                        // shown at (60, 60) with an empty description; otherwise title and members
                        // text depend on network type and the label moves to (60, 105).
                        if (state == SetupState.InviteUsers)
                        {
                            if (lastErrorId_ == ErrorIO.ID.ERROR_USER_OVER_TRIAL_PEERS)
                            {
                                success.labelDescription.Text = string.Empty;
                                success.labelInviteToRemountMembers.Visible = true;
                                success.labelInviteToRemountMembers.Location = new Point(60, 60);
                            }
                            else
                            {
                                if (wizdata_.InviterNetwork.Type.ToString() == SETUP_NEW)
                                {
                                    success.labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo607);
                                    success.labelInviteToRemountMembers.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo523);
                                }
                                else
                                {
                                    success.labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo608);
                                    success.labelInviteToRemountMembers.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo524);
                                }
                                success.labelDescription.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo519);
                                success.labelInviteToRemountMembers.Visible = true;
                                success.labelInviteToRemountMembers.Location = new Point(60, 105);
                            }
                        }

                        // OverWrite replaces title and instruction, moves the instruction to (60,
                        // 55) and hides the enter-network button.
                        if (state == SetupState.OverWrite)
                        {
                            success.labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo72);
                            success.labelInviteToRemountInstruction.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo520);
                            success.labelInviteToRemountInstruction.Location = new Point(60, 55);
                            success.labelInviteToRemountInstruction.Visible = true;
                            success.buttonJustEnterNetwork.Visible = false;
                        }

                        // Upgrade shows only the description, hides the title and the button, and
                        // clears checkboxFlag so the fail picture is used.
                        if (state == SetupState.Upgrade)
                        {
                            success.labelDescription.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo401);
                            success.labelTitle.Visible = false;
                            success.buttonJustEnterNetwork.Visible = false;
                            checkboxFlag = false;                            
                        }

                        // Exactly one of the two pictures is visible, chosen by checkboxFlag.
                        if (checkboxFlag)
                        {
                            success.pictureSuccess.Visible = true;
                            success.pictureFail.Visible = false;
                        }
                        else
                        {
                            success.pictureSuccess.Visible = false;
                            success.pictureFail.Visible = true;
                        }

                        // The FinishFailure button set is used exactly when the offline heading
                        // label was added above.
                        if (lblSize == null)
                        {
                            SetStartPage(WizardButtons.Finish, false);
                        }
                        else
                        {
                            SetStartPage(WizardButtons.FinishFailure, false);
                        }

                        SetPage(success);
                        MainPanel = success;
                        buttonClose.Enabled = false;
                    }
                    break;
                case local.Failure:
                    {
                        // Generic failure page with one translated paragraph and the Finish
                        // button.
                        ControlAnyFailure failure = new ControlAnyFailure();
                        string msgText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo477);
                        failure.labelParagraph.Text = msgText;

                        SetStartPage(WizardButtons.Finish, false);
                        SetPage(failure);
                        MainPanel = failure;
                    }
                    break;

                case local.Failure2:
                    {
                        // Same layout as Failure with another text and the exclamation image from
                        // ResourceImages.
                        ControlAnyFailure failure = new ControlAnyFailure();
                        string msgText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1015);
                        failure.labelParagraph.Text = msgText;
                        failure.pictureFail.Image = ResourceImages.ExclamationImage();

                        SetStartPage(WizardButtons.Finish, false);
                        SetPage(failure);
                        MainPanel = failure;
                    }
                    break;
                case local.Failure3:
                    {
                        // Failure text by setup state. The templates fill "zzz" with the personal
                        // or the workgroup wording depending on network type, turn "[" into spaces
                        // and put the full network name, not fitted, into "yyyy". States not
                        // listed get a generic text.
                        ControlAnyFailure failure = new ControlAnyFailure();
                        string personalText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo604);
                        string workgroupText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo605);

                        if (state == SetupState.FirstSetupExisting || state == SetupState.FirstSetupNew)
                        {
                            string msgText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo242);
                            if (wizdata_.InviterNetwork.Type.ToString() == SETUP_NEW)
                            {
                                msgText = msgText.Replace("zzz", personalText);
                            }
                            else
                            {
                                msgText = msgText.Replace("zzz", workgroupText);
                            }
                            msgText = msgText.Replace("[", " ");
                            msgText = msgText.Replace("yyyy", wizdata_.InviterNetwork.Name);
                            failure.labelParagraph.Text = msgText;
                        }
                        else if (state == SetupState.OverWrite)
                        {
                            string msgText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo245);
                            msgText = msgText.Replace("[", " ");
                            msgText = msgText.Replace("yyyy", wizdata_.InviterNetwork.Name);
                            failure.labelParagraph.Text = msgText;
                        }
                        else if (state == SetupState.NewSetup || state == SetupState.NewAccount)
                        {
                            string msgText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo243);
                            if (wizdata_.InviterNetwork.Type.ToString() == SETUP_NEW)
                            {
                                msgText = msgText.Replace("zzz", personalText);
                            }
                            else
                            {
                                msgText = msgText.Replace("zzz", workgroupText);
                            }
                            msgText = msgText.Replace("[", " ");
                            msgText = msgText.Replace("yyyy", wizdata_.InviterNetwork.Name);
                            failure.labelParagraph.Text = msgText;
                        }
                        else
                        {
                            string msgText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo294);
                            failure.labelParagraph.Text = msgText;
                        }

                        // Restore always ends with the generic text, whichever branch ran above.
                        if (state == SetupState.Restore)
                        {
                            string msgText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo294);
                            failure.labelParagraph.Text = msgText;
                        }

                        SetStartPage(WizardButtons.Finish, false);
                        SetPage(failure);
                        MainPanel = failure;
                    }
                    break;
                case local.OLSelectFolders:
                    {
                        // No control is created in this case, so panelContent stays empty unless
                        // ShowOutlookFolderSelection fills it.
                        ShowOutlookFolderSelection();
                    }
                    break;
                case local.CreateFolder:
                    {
                        // The folder tree is read from the MainPanel of parentForm_ cast to
                        // WizardDialog, not from this dialog's own panel, which was just emptied.
                        // Nothing is built when no tree node is selected.
                        ControlOLFolders folders = (parentForm_ as WizardDialog).MainPanel as ControlOLFolders;
                        TreeNode selectedNode = folders.treeViewOutlookFolders.SelectedNode;
                        if (selectedNode != null)
                        {
                            // Walks up from the selected node, which may itself qualify, to the
                            // nearest node tagged with TagStoreInfo. That store, and the selected
                            // folder when the selected node is tagged as one, are passed to the
                            // new control.
                            TreeNode storeNode = selectedNode;
                            while (!(storeNode.Tag is TagStoreInfo))
                            {
                                storeNode = storeNode.Parent;
                            }
                            TagStoreInfo store = storeNode.Tag as TagStoreInfo;
                            TagFolderInfo folder = null;
                            if (selectedNode.Tag is TagFolderInfo)
                            {
                                folder = selectedNode.Tag as TagFolderInfo;
                            }

                            ControlCreateFolder cCreateFolder = new ControlCreateFolder(this, store, folder);
                            SetStartPage(WizardButtons.OkCancel, false);
                            // Five folder-type captions are added in a fixed order, so an index
                            // chosen in the combo refers to that order.
                            cCreateFolder.comboFolderType.Items.AddRange(new object[] {
                                GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo263),
                                GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo95),
                                GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo62),
                                GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo73),
                                GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo169) });
                            SetPage(cCreateFolder);
                            MainPanel = cCreateFolder;
                            if (cCreateFolder.comboFolderType.CanFocus)
                            {
                                cCreateFolder.comboFolderType.Focus();
                            }
                            // Next starts disabled on this page.
                            buttonNext.Enabled = false;
                        }
                    }
                    break;
                case local.UpgradeSeeLimits:
                    {
                        // The three upgrade pages build the same sentence: a text, the edition
                        // name, a text, the product name, a text and the license expiry, joined by
                        // single spaces, in a label two points larger than the form's font.
                        SetStartPage(WizardButtons.CloseOnly, false);
                        ControlAnyInfo cUpgradeLim = new ControlAnyInfo();
                        SetPage(cUpgradeLim);
                        MainPanel = cUpgradeLim;
                        cUpgradeLim.labelInfo.Font = new Font(this.Font.Name, this.Font.Size + 2f, FontStyle.Regular);
                        cUpgradeLim.labelInfo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo281) + " " + GUIInterface.Instance.License.EditionName + " " + GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo173) + " " + GUIInterface.Instance.GetProductName() + " " + GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo112) + " " + GUIInterface.Instance.License.ExpiresOn();
                    }
                    break;
                case local.UpgradeSeeFeatures:
                    {
                        SetStartPage(WizardButtons.CloseOnly, false);
                        ControlAnyInfo cUpgradeFeat = new ControlAnyInfo();
                        SetPage(cUpgradeFeat);
                        MainPanel = cUpgradeFeat;
                        cUpgradeFeat.labelInfo.Font = new Font(this.Font.Name, this.Font.Size + 2f, FontStyle.Regular);
                        cUpgradeFeat.labelInfo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo281) + " " + GUIInterface.Instance.License.EditionName + " " + GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo173) + " " + GUIInterface.Instance.GetProductName() + " " + GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo112) + " " + GUIInterface.Instance.License.ExpiresOn();
                    }
                    break;
                case local.UpgradeSeeCostsAll:
                    {
                        SetStartPage(WizardButtons.CloseOnly, false);
                        ControlAnyInfo cUpgradeCost = new ControlAnyInfo();
                        SetPage(cUpgradeCost);
                        MainPanel = cUpgradeCost;
                        cUpgradeCost.labelInfo.Font = new Font(this.Font.Name, this.Font.Size + 2f, FontStyle.Regular);
                        cUpgradeCost.labelInfo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo281) + " " + GUIInterface.Instance.License.EditionName + " " + GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo173) + " " + GUIInterface.Instance.GetProductName() + " " + GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo112) + " " + GUIInterface.Instance.License.ExpiresOn();
                    }
                    break;
                case local.AboutBox:
                    {
                        SetStartPage(WizardButtons.CloseOnly, false);
                        // About page: a list of component versions plus a product version line.
                        // Any exception in the outer try is logged and the version line below is
                        // still set, possibly with an empty version.
                        ControlAbout cAbout = new ControlAbout();
                        SetPage(cAbout);
                        MainPanel = cAbout;
                        string temp = string.Empty;
                        try
                        {
                            // Each column is as wide as its heading measured in the list's font,
                            // rounded to whole pixels, plus 10 or 12 pixels of padding.
                            System.Drawing.Graphics formGraphics = System.Drawing.Graphics.FromHwnd(cAbout.infoList.Handle);
                            SizeF col1, col2, col3;
                            col3 = new SizeF();
                            col1 = formGraphics.MeasureString("FILE NAME", cAbout.infoList.Font);
                            col2 = formGraphics.MeasureString("VERSION", cAbout.infoList.Font);
                            col3 = formGraphics.MeasureString("MODIFIED DATE", cAbout.infoList.Font);
                            cAbout.infoList.Columns.Add("FILE NAME", Convert.ToInt16(col1.Width) + 10, HorizontalAlignment.Left);
                            cAbout.infoList.Columns.Add("VERSION", Convert.ToInt16(col2.Width) + 12, HorizontalAlignment.Left);
                            cAbout.infoList.Columns.Add("MODIFIED DATE", Convert.ToInt16(col3.Width) + 10, HorizontalAlignment.Left);

                            System.Reflection.AssemblyName assemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName();
                            // The code base as a local path (cutting "file:///" off it leaves no path on Linux).
                            string filePath = new Uri(assemblyName.CodeBase).LocalPath;

                            System.Diagnostics.FileVersionInfo myFileVersionInfo;
                            // The first row is the running assembly's file name, its four-part
                            // file version and its last write time as yyyy-MM-dd HH:mm.
                            myFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePath);

                            ListViewItem item1 = new ListViewItem(Path.GetFileName(filePath));
                            item1.SubItems.Add(myFileVersionInfo.FileMajorPart + "." + myFileVersionInfo.FileMinorPart
                                + "." + myFileVersionInfo.FileBuildPart + "." + myFileVersionInfo.FilePrivatePart
                                );
                            item1.SubItems.Add(File.GetLastWriteTime(filePath).ToString("yyyy-MM-dd HH:mm"));

                            cAbout.infoList.Items.Add(item1);
                            // The product version line drops the build part when it is zero, so
                            // 4.1.0 shows as "4.1" and 4.1.3 as "4.1.3"; the revision part is
                            // never shown.
                            if (myFileVersionInfo.ProductBuildPart > 0)
                            {
                                temp = myFileVersionInfo.ProductMajorPart + "." + myFileVersionInfo.ProductMinorPart
                                                                            + "." + myFileVersionInfo.ProductBuildPart;
                            }
                            else
                            {
                                temp = myFileVersionInfo.ProductMajorPart + "." + myFileVersionInfo.ProductMinorPart;
                            }

                            // The next rows read fixed file names from the bin directory in the
                            // same way as the first row.
                            filePath = GUIInterface.Instance.GetBinDir() + Path.DirectorySeparatorChar + "SYDERA.dll";
                            myFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePath);
                            item1 = new ListViewItem(Path.GetFileName(filePath));
                            item1.SubItems.Add(myFileVersionInfo.FileMajorPart + "." + myFileVersionInfo.FileMinorPart
                                + "." + myFileVersionInfo.FileBuildPart + "." + myFileVersionInfo.FilePrivatePart
                                );
                            item1.SubItems.Add(File.GetLastWriteTime(filePath).ToString("yyyy-MM-dd HH:mm"));
                            cAbout.infoList.Items.Add(item1);

                            System.Version netVersion;
                            // The inner try keeps the rest of the list going: any error while
                            // reading the manager or installer row is swallowed and only that row
                            // is lost.
                            try
                            {
                                System.Version managerVersion = null;
                                System.Version msiVersion = null;
                                System.Diagnostics.FileVersionInfo msiInfo = null;
                                
                                filePath = GUIInterface.Instance.GetBinDir() + Path.DirectorySeparatorChar + "SNManager.exe";
                                string filePathMsi = GUIInterface.Instance.GetBinDir() + Path.DirectorySeparatorChar + "SyncService.msi";

                                item1 = new ListViewItem(Path.GetFileName(filePath));
                                if (File.Exists(filePath))
                                {
                                    myFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePath);
                                    // The FileVersion string may use comma-and-space separators;
                                    // turning ", " into "." lets Version parse "2, 5, 0, 1" as
                                    // 2.5.0.1.
                                    managerVersion = new Version(myFileVersionInfo.FileVersion.Replace(", ", "."));
                                }

                                if (File.Exists(filePathMsi))
                                {
                                    msiInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePathMsi);
                                    msiVersion = new Version(msiInfo.FileVersion.Replace(", ", "."));
                                }

                                // The installer package is used instead of SNManager.exe when it
                                // is newer, or when only the installer exists. The row keeps the
                                // name SNManager.exe in both cases, while its version and date
                                // then come from the installer.
                                if (managerVersion != null && msiVersion != null && managerVersion < msiVersion)
                                {
                                    filePath = filePathMsi;
                                    myFileVersionInfo = msiInfo;
                                }

                                if (managerVersion == null && msiVersion != null)
                                {
                                    filePath = filePathMsi;
                                    myFileVersionInfo = msiInfo;
                                }

                                ListViewItem.ListViewSubItemCollection sbc = item1.SubItems;
                                sbc.Add(
                                    myFileVersionInfo.FileMajorPart + "." + myFileVersionInfo.FileMinorPart
                                     + "." + myFileVersionInfo.FileBuildPart + "." + myFileVersionInfo.FilePrivatePart
                                     );
                                item1.SubItems.Add(File.GetLastWriteTime(filePath).ToString("yyyy-MM-dd HH:mm"));
                                cAbout.infoList.Items.Add(item1);
                            }
                            catch (Exception)
                            {
                            }

                            filePath = GUIInterface.Instance.GetBinDir() + Path.DirectorySeparatorChar + "BELVITOR.dll";
                            myFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePath);
                            item1 = new ListViewItem(Path.GetFileName(filePath));
                            item1.SubItems.Add(myFileVersionInfo.FileMajorPart + "." + myFileVersionInfo.FileMinorPart
                                + "." + myFileVersionInfo.FileBuildPart + "." + myFileVersionInfo.FilePrivatePart
                                );
                            item1.SubItems.Add(File.GetLastWriteTime(filePath).ToString("yyyy-MM-dd HH:mm"));
                            cAbout.infoList.Items.Add(item1);

                            filePath = GUIInterface.Instance.GetBinDir() + Path.DirectorySeparatorChar + "BELDADEX.dll";
                            myFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo(filePath);
                            item1 = new ListViewItem(Path.GetFileName(filePath));
                            item1.SubItems.Add(myFileVersionInfo.FileMajorPart + "." + myFileVersionInfo.FileMinorPart
                                + "." + myFileVersionInfo.FileBuildPart + "." + myFileVersionInfo.FilePrivatePart
                                );
                            item1.SubItems.Add(File.GetLastWriteTime(filePath).ToString("yyyy-MM-dd HH:mm"));
                            cAbout.infoList.Items.Add(item1);

                            item1 = new ListViewItem(".NET");
                            // The .NET row shows all four parts of Environment.Version for the
                            // running runtime.
                            netVersion = Environment.Version;
                            ListViewItem.ListViewSubItemCollection sbc1 = item1.SubItems;
                            sbc1.Add(netVersion.Major + "." + netVersion.Minor
                                + "." + netVersion.Build + "." + netVersion.Revision
                                );

                            cAbout.infoList.Items.Add(item1);
                        }
                        catch (Exception e1)
                        {
                            GUIInterface.Instance.WriteLog("Error getting library version" + e1.ToString(), true);
                        }

                        // "Version: " followed by the product version worked out above; it stays
                        // empty when reading the first file failed.
                        cAbout.version.Text = "Version: " + temp;
                    }
                    break;
                      
                case local.Advanced:
                    {
                        // Shows the inviter network's profile and store name. Next gets its own
                        // text after SetStartPage, and labelNetworkID receives only its caption
                        // here.
                        SetStartPage(WizardButtons.OkCancel, false);
                        buttonNext.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo443);
                        ControlAdvanced cAdvJoin = new ControlAdvanced();

                        SetPage(cAdvJoin);
                        MainPanel = cAdvJoin;
                        cAdvJoin.labelProfile.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo200);
                        cAdvJoin.labelProfileValue.Text = wizdata_.InviterNetwork.Profile;
                        cAdvJoin.labelStoreName.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo248);
                        cAdvJoin.labelStoreNameValue.Text = wizdata_.InviterNetwork.StoreName;
                        cAdvJoin.labelNetworkID.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo442);                        
                    }
                    break;
                case local.AdvanceAlert:
                    {
                        // Only shows a message box with a fixed text; panelContent stays empty and
                        // the navigation buttons are still refreshed afterwards.
                        System.Windows.Forms.MessageBox.Show("AdvanceAlert");
                    }
                    break;
                case local.EditionInfo:
                    {
                        // License page. ControlLicenseInfo is built first; for trials in the
                        // Normal and TrialLimitsExceeded dialog types, and for every FirstTimeUse
                        // dialog not already shown today, it is disposed and replaced by
                        // ControlLicenseInfoNew further down. cLicenseNew stays null in every
                        // other case.
                        ControlLicenseInfoNew cLicenseNew = null;

                        SetStartPage(WizardButtons.OkCancel, false);

                        ControlLicenseInfo cLicense = new ControlLicenseInfo();
                        SetPage(cLicense);
                        MainPanel = cLicense;
                        // Both links start with an empty link area, so nothing is clickable until
                        // a later step sets an area.
                        cLicense.lnkLblCheckUpdate.LinkArea = new LinkArea(0, 0);
                        cLicense.lnkUpdateNotification.LinkArea = new LinkArea(0, 0);
                        cLicense.panelEditionBullet.SendToBack();
                        cLicense.labelInsidePanel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo416);
                        // val is the plan text: the edition name between TRANSPARENT values, and
                        // for a running trial a translated suffix whose "yyy" becomes the trial
                        // length. It later fills "###" in the notification text.
                        string val = TRANSPARENT;
                        val += GUIInterface.Instance.License.EditionName;

                        // days is the license length, or the trial length for a trial; daysLeft
                        // comes from the license. Both feed the used-days count shown below.
                        int days = GUIInterface.Instance.License.Length;
                        int daysLeft = GUIInterface.Instance.License.DaysLeft;

                        if (GUIInterface.Instance.License.IsTrial)
                        {
                            days = GUIInterface.Instance.License.DaysTrialExpiresAfter;
                            if (daysLeft > 0)
                            {
                                val = val + " " + GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo544) + TRANSPARENT;
                                val = val.Replace("yyy", days.ToString());
                            }
                        }

                        val += TRANSPARENT;

                        cLicense.lblLicensePlan.Text = val;

                        // Perpetual licenses show an upgrade link instead of the current-version
                        // lines. Its span runs from the first LLNK_REP marker with the gap to the
                        // last marker less 6 as length, so markers at 10 and 30 give a link from
                        // 10 that is 14 characters long.
                        if (GUIInterface.Instance.License.IsPerpetual)
                        {
                            cLicense.lblCurrentVersion.Visible = false;
                            cLicense.lblCurrentVersionValue.Visible = false;
                            cLicense.lnkUpgradePlan.Visible = true;
                            string text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo545);
                            int startIndex = text.IndexOf(LLNK_REP);
                            int endIndex = text.LastIndexOf(LLNK_REP);
                            text = text.Replace(LLNK_REP, string.Empty);
                            cLicense.lnkUpgradePlan.Text = text;

                            if (startIndex != -1 && endIndex != -1)
                            {
                                if (startIndex < endIndex)
                                {
                                    cLicense.lnkUpgradePlan.LinkArea = new LinkArea(startIndex, (endIndex - startIndex) - 6);
                                }
                            }
                        }
                        else
                        {
                            cLicense.lnkUpgradePlan.Visible = false;
                            cLicense.lblCurrentVersion.Visible = true;
                            cLicense.lblCurrentVersionValue.Visible = true;

                            if (GUIInterface.Instance.License.IsTrial)
                            {
                                cLicense.lblCurrentVersion.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo546);
                            }
                            else
                            {
                                cLicense.lblCurrentVersion.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo547);
                            }

                            // A non-positive daysLeft is read once more after a one-second pause
                            // before it is treated as expired; Thread.Sleep blocks the calling
                            // thread for that second.
                            if (daysLeft <= 0)
                            {
                                //set delay to wait for time
                                Thread.Sleep(1000);
                                daysLeft = GUIInterface.Instance.License.DaysLeft;
                            }

                            // Expired: the value shows two translated texts with TRANSPARENT
                            // around the second, both labels turn red, and the main window
                            // refreshes its license information through parentForm_ cast to
                            // MainDialog.
                            if (daysLeft <= 0)
                            {
                                string days2 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo549);
                                days2 = days2 + TRANSPARENT + GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo250) + TRANSPARENT;
                                cLicense.lblCurrentVersionValue.Text = days2;
                                cLicense.lblCurrentVersion.Visible = true;
                                cLicense.lblCurrentVersionValue.ForeColor = Color.Red;
                                cLicense.lblCurrentVersion.ForeColor = Color.Red;
                                (parentForm_ as MainDialog).RefreshLicenseInformation();
                            }
                            else if (daysLeft > days)
                            {
                                cLicense.lblCurrentVersionValue.Text = daysLeft.ToString();
                            }
                            else
                            {
                                // More days left than the plan length shows the raw count;
                                // otherwise the used-days text. With days 30 and daysLeft 10,
                                // daysUsed is 21, so "###" becomes 21 and "yyy" 30; on the first
                                // day daysLeft 30 gives daysUsed 1.
                                int daysUsed = (days - daysLeft) + 1;
                                string days2 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo550);
                                days2 = days2.Replace("###", daysUsed.ToString());
                                days2 = days2.Replace("yyy", days.ToString());
                                cLicense.lblCurrentVersionValue.Text = days2;
                            }
                        }

                        // text1 is the notification text and active the link label it goes to.
                        // Both may change in the dialog-type switch, and an empty text1 leaves the
                        // notification as the control sets it.
                        string text1 = string.Empty;
                        LinkLabel active = cLicense.lnkUpdateNotification;

                        if (GUIInterface.Instance.License.IsTrial)
                        {
                            cLicense.lblLicensedTo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo552);

                            text1 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo555);
                            // The trial notification's link span is found from the LLNK_REP
                            // markers in the same way as the upgrade link above.
                            int startIndex = text1.IndexOf(LLNK_REP);
                            int endIndex = text1.LastIndexOf(LLNK_REP);
                            text1 = text1.Replace(LLNK_REP, string.Empty);

                            if (startIndex != -1 && endIndex != -1)
                            {
                                if (startIndex < endIndex)
                                {
                                    active.LinkArea = new LinkArea(startIndex, (endIndex - startIndex) - 6);
                                }
                            }

                            // An expired trial relabels the back and next buttons; a running trial
                            // switches to the TrialLicense button set instead.
                            if (daysLeft <= 0)
                            {
                                buttonBack.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo551);
                                buttonNext.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo552);
                            }
                            else
                            {
                                // A running trial: enter a licence (Cancel), keep testing (close), buy (Next).
                                SetStartPage(WizardButtons.TrialLicense, false);
                            }
                        }
                        else
                        {
                            // Non-trial licenses may get a "do not remember" checkbox, added only
                            // when that setting is not already on and the wizard did not start
                            // silently. It is kept in the field cbDNR_, starts unchecked, and sits
                            // 110 pixels below the bottom of the licensed-to label.
                            if (!GUIInterface.Instance.GetSettingForDoNotRememberLicense() && !wizardSilentStart_)
                            {
                                cbDNR_ = new CheckBox();
                                cbDNR_.Location = new Point(cLicense.lblLicensedTo.Location.X, cLicense.lblLicensedTo.Location.Y + cLicense.lblLicensedTo.Size.Height + 110);
                                cbDNR_.Size = new Size(200, 26);
                                cbDNR_.Checked = false;
                                cbDNR_.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1029);
                                cLicense.Controls.Add(cbDNR_);
                                cbDNR_.BringToFront();
                            }

                            cLicense.lblLicensedTo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo554);

                            text1 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo556);

                            buttonBack.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo554);
                        }

                        // The dialog type in licenseDialog_ decides the final layout; a type with
                        // no case keeps the page as built above.
                        switch (licenseDialog_.Type)
                        {
                            case LicenseDialogType.Normal:
                                {
                                    // Normal trial: the new control replaces cLicense, the form
                                    // keeps only its close box, the title widens by 30 pixels, and
                                    // the progress bar gets days as maximum and daysUsed as value,
                                    // for example 21 of 30.
                                    if (GUIInterface.Instance.License.IsTrial)
                                    {
                                        ControlBox = true;
                                        MinimizeBox = false;
                                        MaximizeBox = false;
                                        cLicense.Dispose();

                                        cLicenseNew = new ControlLicenseInfoNew();
                                        SetPage(cLicenseNew);
                                        MainPanel = cLicenseNew;
                                        labelTitle.Size = new Size(labelTitle.Size.Width + 30, labelTitle.Size.Height);
                                        labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo999);

                                        cLicenseNew.lnkLblCheckUpdate.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1000);
                                        cLicenseNew.lnkLblCheckUpdate.LinkArea = new LinkArea(0, 0);

                                        cLicenseNew.lblDeviceLimit.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1001);
                                        cLicenseNew.lblSyncJob.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1002);
                                        cLicenseNew.lblLicensedTo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1003);
                                        int daysUsed = (days - daysLeft) + 1;
                                        cLicenseNew.CPbar_License.MaxValue = days;
                                        cLicenseNew.CPbar_License.Value = daysUsed;

                                        string days2 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo550);
                                        days2 = days2.Replace("###", daysUsed.ToString());
                                        days2 = days2.Replace("yyy", days.ToString());

                                        cLicenseNew.lblPlan.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo546);
                                        cLicenseNew.lblPlan.Text = cLicenseNew.lblPlan.Text + " " + days2;
                                        SetStartPage(WizardButtons.TrialLicense, false);
                                    }
                                    else if (GUIInterface.Instance.License.IsTimeLimited)
                                    {
                                        // Time-limited licenses show the remaining days as a bare
                                        // number.
                                        string num1 = daysLeft.ToString();
                                        cLicense.lblCurrentVersionValue.Text = num1;
                                    }
                                }
                                break;
                            case LicenseDialogType.MachineIDError:
                                {
                                    // The dialog's own message comes first, followed by a line
                                    // break; text1 was cleared just before, so for this type only
                                    // the message and the break remain.
                                    text1 = string.Empty;
                                    text1 = licenseDialog_.Message + "\r\n" + text1;
                                    cLicense.lnkLblCheckUpdate.Visible = false;
                                    active = cLicense.lnkUpdateNotification;
                                }
                                break;
                            case LicenseDialogType.TrialLimitsExceeded:
                                {
                                    if (GUIInterface.Instance.License.IsTrial)
                                    {
                                        ControlBox = true;
                                        MinimizeBox = false;
                                        MaximizeBox = false;
                                        cLicense.Dispose();

                                        cLicenseNew = new ControlLicenseInfoNew();
                                        SetPage(cLicenseNew);
                                        MainPanel = cLicenseNew;
                                        labelTitle.Size = new Size(labelTitle.Size.Width + 30, labelTitle.Size.Height);
                                        labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1004).Replace("###", days.ToString());

                                        cLicenseNew.lnkLblCheckUpdate.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1005);
                                        // Here the span length is computed directly as last marker
                                        // minus first marker minus 5, and set only when a marker
                                        // exists and the length is positive; markers at 10 and 30
                                        // give a link from 10 that is 15 characters long.
                                        int startIndex = cLicenseNew.lnkLblCheckUpdate.Text.IndexOf(LLNK_REP);
                                        int endIndex = cLicenseNew.lnkLblCheckUpdate.Text.LastIndexOf(LLNK_REP) - startIndex - 5;
                                        cLicenseNew.lnkLblCheckUpdate.Text = cLicenseNew.lnkLblCheckUpdate.Text.Replace(LLNK_REP, string.Empty);

                                        if (startIndex != -1 && endIndex > 0)
                                        {
                                            cLicenseNew.lnkLblCheckUpdate.LinkArea = new LinkArea(startIndex, endIndex);
                                        }

                                        // Usage figures are read from the statistics table by key.
                                        // Missing keys, or a null or empty table, leave the
                                        // strings empty.
                                        Hashtable stats = GUIInterface.Instance.GetStatistics();
                                        string peers = string.Empty;
                                        string peersLimit = string.Empty;
                                        string peersInNetwork = string.Empty;
                                        string managers = string.Empty;
                                        string managersLimit = string.Empty;
                                        string licenseBandwidth = string.Empty;
                                        long tempBD = 0;

                                        if (stats != null && stats.Count > 0)
                                        {
                                            if (stats.ContainsKey("License.CurrentPeersInAllNetworks"))
                                            {
                                                peers = stats["License.CurrentPeersInAllNetworks"].ToString();
                                            }
                                            if (stats.ContainsKey("License.PeersLimit"))
                                            {
                                                peersLimit = stats["License.PeersLimit"].ToString();
                                            }
                                            if (stats.ContainsKey("License.CurrentManagingPeers"))
                                            {
                                                managers = stats["License.CurrentManagingPeers"].ToString();
                                            }
                                            if (stats.ContainsKey("License.ManagingPeersLimit"))
                                            {
                                                managersLimit = stats["License.ManagingPeersLimit"].ToString();
                                            }
                                            if (stats.ContainsKey("License.PeersInNetwork"))
                                            {
                                                peersInNetwork = stats["License.PeersInNetwork"].ToString();
                                            }
                                            // BandwidthDailyLimit is divided by 1,000,000 and
                                            // labelled Gb; if the result is still above 1000 it is
                                            // divided again and labelled TB. 5,000,000,000 becomes
                                            // 5000 Gb and then 5 TB, while 300,000,000 stays 300
                                            // Gb. The cast needs the stored value to be a boxed
                                            // long.
                                            if (stats.ContainsKey("BandwidthDailyLimit"))
                                            {
                                                tempBD = (long)stats["BandwidthDailyLimit"];
                                                if (tempBD > 0)
                                                {
                                                    tempBD = tempBD / 1000000L;
                                                    licenseBandwidth = tempBD.ToString() + " " + "Gb";
                                                }
                                                if (tempBD > 1000)
                                                {
                                                    tempBD = tempBD / 1000;
                                                    licenseBandwidth = tempBD.ToString() + " " + "TB";
                                                }
                                            }
                                        }

                                        cLicenseNew.lblDeviceLimit.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1007).Replace("###", peers);

                                        // With a positive bandwidth, " xxx" is appended to the
                                        // device template before filling, so the bandwidth limit
                                        // follows the device count.
                                        if (tempBD > 0)
                                        {
                                            cLicenseNew.lblDeviceLimit.Text = (GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1007) + " xxx").Replace("###", peers).Replace("xxx", licenseBandwidth);
                                        }

                                        cLicenseNew.lblSyncJob.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1008).Replace("###", peersLimit).Replace("yyy", peersInNetwork);
                                        cLicenseNew.lblLicensedTo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1009).Replace("###", managers).Replace("xxx", managersLimit);

                                        // Limits exceeded: the bar is shown full, the plan text
                                        // turns red, and the second SetStartPage argument is true
                                        // here and in no other call in this method.
                                        cLicenseNew.CPbar_License.MaxValue = days;
                                        cLicenseNew.CPbar_License.Value = days;
                                        cLicenseNew.lblPlan.ForeColor = Color.Red;
                                        cLicenseNew.lblPlan.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1006);

                                        SetStartPage(WizardButtons.TrialLicense, true);
                                    }
                                }
                                break;
                            case LicenseDialogType.TimeLimited:
                                {
                                    // The dialog's message comes first, then a line break and the
                                    // notification text chosen above.
                                    text1 = licenseDialog_.Message + "\r\n" + text1;
                                    cLicense.lnkLblCheckUpdate.Visible = false;
                                    active = cLicense.lnkUpdateNotification;
                                }
                                break;
                            case LicenseDialogType.FirstTimeUse:
                                {
                                    // Shown at most once per calendar day: the last display time
                                    // is stored through DateTime.ToBinary and compared by year,
                                    // month and day with the local time now, and a stored 0 means
                                    // it was never shown. On a match the form closes and break
                                    // leaves only this inner switch, so the notification code and
                                    // the button refresh below still run.
                                    DateTime dtFirstTime = DateTime.MinValue;
                                    DateTime now = DateTime.Now;
                                    long l = GUIInterface.Instance.GetSettingForLastDateTrialScreenDisplayed();
                                    if (l != 0)
                                    {
                                        dtFirstTime = DateTime.FromBinary(l);
                                        if (dtFirstTime.Year == now.Year && dtFirstTime.Month == now.Month && dtFirstTime.Day == now.Day)
                                        {
                                            this.Close();
                                            break;
                                        }
                                    }

                                    ControlBox = true;
                                    MinimizeBox = false;
                                    MaximizeBox = false;
                                    cLicense.Dispose();

                                    cLicenseNew = new ControlLicenseInfoNew();
                                    SetPage(cLicenseNew);
                                    MainPanel = cLicenseNew;
                                    labelTitle.Size = new Size(labelTitle.Size.Width + 30, labelTitle.Size.Height);
                                    labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo999);

                                    cLicenseNew.lnkLblCheckUpdate.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1000);
                                    cLicenseNew.lnkLblCheckUpdate.LinkArea = new LinkArea(0, 0);

                                    cLicenseNew.lblDeviceLimit.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1001);
                                    cLicenseNew.lblSyncJob.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1002);
                                    cLicenseNew.lblLicensedTo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo1003);
                                    int daysUsed = (days - daysLeft) + 1;
                                    cLicenseNew.CPbar_License.MaxValue = days;
                                    cLicenseNew.CPbar_License.Value = daysUsed;

                                    string days2 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo550);
                                    days2 = days2.Replace("###", daysUsed.ToString());
                                    days2 = days2.Replace("yyy", days.ToString());

                                    cLicenseNew.lblPlan.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo546);
                                    cLicenseNew.lblPlan.Text = cLicenseNew.lblPlan.Text + " " + days2;
                                    SetStartPage(WizardButtons.TrialLicense, false);

                                    // Stores the time of this display for the once-per-day check
                                    // above.
                                    GUIInterface.Instance.SetSettingsForLastDateTrialScreenDisplayed(DateTime.Now.ToBinary());
                                }
                                break;
                        }

                        // Placeholders in the notification: "###" gets val and "xxx" the product
                        // name. The notification is shown only when text1 is not empty, and
                        // showing it also hides the edition bullet panel and the security label.
                        text1 = text1.Replace("###", val);
                        text1 = text1.Replace("xxx", GUIInterface.Instance.GetProductName());

                        if (text1 != string.Empty)
                        {
                            active.Visible = true;
                            active.Text = text1;
                            cLicense.lnkUpdateNotification.Visible = true;
                            cLicense.panelEditionBullet.Visible = false;
                            cLicense.lblSoftwareSecurity.Visible = false;
                        }
                    }
                    break;
                case local.Activate:
                    {
                        // License activation page. An empty license key gets the enter-a-key
                        // texts; an existing key gets manage texts that depend on whether an
                        // upgrade is possible. Each variant turns an LLNK_REP-marked sentence into
                        // a link the same way as the other pages and sets the close button's text.
                        ControlLicenseActivate cLicenseActivate = new ControlLicenseActivate();

                        SetPage(cLicenseActivate);
                        MainPanel = cLicenseActivate;
                        labelTitle.Location = new Point(16, 16);
                        labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo404);
                        cLicenseActivate.panelBulletPicture.SendToBack();

                        if (GUIInterface.Instance.License.LicenseKey == string.Empty)
                        {
                            cLicenseActivate.labelActivateText.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo557);
                            cLicenseActivate.licenseTextBox.Text = GUIInterface.Instance.License.LicenseKey;
                            cLicenseActivate.licenseTextBox.Focus();
                            cLicenseActivate.labelSuggestion.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo561);
                            string license = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo563);
                            int startIndex = license.IndexOf(LLNK_REP);
                            int endIndex = license.LastIndexOf(LLNK_REP);
                            license = license.Replace(LLNK_REP, string.Empty);
                            cLicenseActivate.labelPlease.Text = license;

                            if (startIndex != -1 && endIndex != -1)
                            {
                                if (startIndex < endIndex)
                                {
                                    cLicenseActivate.labelPlease.LinkArea = new LinkArea(startIndex, (endIndex - startIndex) - 6);
                                }
                            }

                            buttonClose.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo20);
                        }
                        else
                        {
                            cLicenseActivate.labelActivateText.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo558);
                            cLicenseActivate.licenseTextBox.Text = GUIInterface.Instance.License.LicenseKey;
                            cLicenseActivate.licenseTextBox.Focus();
                            cLicenseActivate.labelSpecialManage.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo559);
                            if (!GUIInterface.Instance.License.IsUpgradePossible)
                            {
                                cLicenseActivate.labelSuggestion.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo610);
                                string license = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo611);
                                int startIndex = license.IndexOf(LLNK_REP);
                                int endIndex = license.LastIndexOf(LLNK_REP);
                                license = license.Replace(LLNK_REP, string.Empty);
                                cLicenseActivate.labelPlease.Text = license;

                                if (startIndex != -1 && endIndex != -1)
                                {
                                    if (startIndex < endIndex)
                                    {
                                        cLicenseActivate.labelPlease.LinkArea = new LinkArea(startIndex, (endIndex - startIndex) - 6);
                                    }
                                }

                                buttonClose.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo20);
                            }
                            else
                            {
                                cLicenseActivate.labelSuggestion.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo560);
                                string license = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo562);
                                int startIndex = license.IndexOf(LLNK_REP);
                                int endIndex = license.LastIndexOf(LLNK_REP);
                                license = license.Replace(LLNK_REP, string.Empty);
                                cLicenseActivate.labelPlease.Text = license;

                                if (startIndex != -1 && endIndex != -1)
                                {
                                    if (startIndex < endIndex)
                                    {
                                        cLicenseActivate.labelPlease.LinkArea = new LinkArea(startIndex, (endIndex - startIndex) - 6);
                                    }
                                }

                                buttonClose.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo564);
                            }
                        }

                        // Both buttons are initialized after their texts are final and before the
                        // Activate button set is applied.
                        buttonClose.Initialize();
                        buttonNext.Initialize();

                        SetStartPage(WizardButtons.Activate, false);
                    }
                    break;
                case local.NetworkExtra:
                    {
                        // Role management for one peer, built from the peer fields kept in
                        // wizdata_.
                        ControlManageRoles cManageRoles = new ControlManageRoles(wizdata_.PeerRole, wizdata_.PeerID, wizdata_.PeerNetworkRole, wizdata_.PeerNickname, wizdata_.PeerInternalId);

                        cManageRoles.StatusGroupLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo759);
                        cManageRoles.NoteLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo646);
                        cManageRoles.ERMLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo774);

                        bool showNodeManager = false;
                        bool disableAll = false;

                        // When the current user may assign roles for the peer's network role,
                        // NONE, NODEADMIN and SERVER peers still get a read-only page with the
                        // master option disabled, and every other role enables it. Without that
                        // right the page is always read-only.
                        if (GUIInterface.Instance.RightManagement.AssignRoleAllowed(wizdata_.PeerNetworkRole))
                        {
                            switch (wizdata_.PeerRole)
                            {
                                case Role.NONE:
                                case Role.NODEADMIN:
                                    cManageRoles.radioMaster.Enabled = false;
                                    showNodeManager = true;
                                    disableAll = true;
                                    break;
                                case Role.SERVER:
                                    cManageRoles.radioMaster.Enabled = false;
                                    showNodeManager = true;
                                    disableAll = true;
                                    break;
                                default:
                                    cManageRoles.radioMaster.Enabled = true;
                                    break;
                            }
                        }
                        else
                        {
                            disableAll = true;
                            showNodeManager = true;
                        }

                        // Read-only pages get a title with "xxx" replaced by the peer's nickname
                        // and offer only Close; editable ones offer Next.
                        if (showNodeManager)
                        {
                            labelTitle.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo791).Replace("xxx", wizdata_.PeerNickname);
                        }

                        if (disableAll)
                        {
                            SetStartPage(WizardButtons.CloseOnly, false);
                        }
                        else
                        {
                            SetStartPage(WizardButtons.NextOnly, false);
                        }

                        SetPage(cManageRoles);
                        MainPanel = cManageRoles;
                    }
                    break;
                case local.SyncFolderQuota:
                    {
                        // Quota settings for the sync folder, built from the custom path and the
                        // inviter network's current size, quota, warning limit and exceeded
                        // action; the control also receives this dialog.
                        ControlSyncFolderQuota cSyncFolderQuota = new ControlSyncFolderQuota(syncFolder_.CustomPath, wizdata_.InviterNetwork.CurrentSFolderSize, wizdata_.InviterNetwork.QuotaSize, wizdata_.InviterNetwork.QuotaWarningLimit, wizdata_.InviterNetwork.QuotaSizeExceededAction, this);
                        cSyncFolderQuota.lblFolderSize.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo881);
                        cSyncFolderQuota.lblFolderSizeLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo884);
                        cSyncFolderQuota.lblspacelimitprefix.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo882);
                        cSyncFolderQuota.lblPercentSpaceLimitationLast.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo883);
                        cSyncFolderQuota.lblSizeLimitIsDisabled.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo885);

                        cSyncFolderQuota.lblFolderQuotaExceededAction.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo921);

                        Image img = new Bitmap(this.GetType(), "wiz_s3.jpg");
                        Graphics g = Graphics.FromImage(img);
                        // The first banner slot is drawn with an empty string, the quota caption
                        // is the bold middle one, and the third caption appears only when the user
                        // is master of the network.
                        string step1 = string.Empty;
                        g.DrawString(step1, secondFont, Brushes.White, new Point(5, 7));
                        g.DrawString(stepQuota, mainFont, Brushes.White, new Point(160, 7));
                        if (wizdata_.InviterNetwork.Role == Role.MASTER)
                        {
                            g.DrawString(stepQuotaLast, secondFont, Brushes.White, new Point(298, 7));
                        }
                        g.Dispose();

                        stepsBox.Image = img;
                        stepsBox.Visible = true;

                        // Buttons by signup mode: FirstSetupNew1 gets back and next.
                        // FirstSetupNew2 gets next only with its own caption when admin rights are
                        // allowed and the role is master, otherwise Ok and Cancel. Every other
                        // mode gets Ok and Cancel with the same next caption.
                        if (wizdata_.SetupModeAfterSignup == AfterSignupSetup.FirstSetupNew1)
                        {                            
                            SetStartPage(WizardButtons.BackNext, false);
                        }
                        else if (wizdata_.SetupModeAfterSignup == AfterSignupSetup.FirstSetupNew2)
                        {
                            if (GUIInterface.Instance.License.AdminAllowed && wizdata_.InviterNetwork.Role == Role.MASTER)
                            {
                                SetStartPage(WizardButtons.NextOnly, false);
                                buttonNext.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo930);
                            }
                            else
                            {
                                SetStartPage(WizardButtons.OkCancel, false);
                                buttonNext.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo163);
                            }
                        }
                        else
                        {
                            SetStartPage(WizardButtons.OkCancel, false);
                            buttonNext.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.logo163);
                        }

                        SetPage(cSyncFolderQuota);
                        MainPanel = cSyncFolderQuota;
                        // bQuotaChanged is set only after the page is in place.
                        cSyncFolderQuota.bQuotaChanged = true;
                    }
                    break;
                case local.InvitationsAvailable:
                case local.Completed:
                    {
                        // Pages that end the wizard (ActivateScreen closes them on Next as well). The proxy page
                        // opened from the main window ends here: the proxy entered is tested and applied as the
                        // account pages do before they sign in.
                        if (dropboxOperationType == OperationType.ChangeProxyConfig && !string.IsNullOrEmpty(loginData_.ProxyAddress))
                        {
                            TestAndApplyProxy(2000);
                        }
                        // The form closes and the method returns, so no navigation refresh follows
                        // for these pages.
                        Close();
                    }
                    return;
                default:
                    // A page value with no case shows a fixed message, and the navigation buttons
                    // are still refreshed afterwards.
                    System.Windows.Forms.MessageBox.Show(this, "Not implemented.");
                    break;
            }

            // Runs after every case that ends with break, once that page's button set has been
            // chosen.
            SetNavigationButtons(buttonBack);
            SetNavigationButtons(buttonNext);
            SetNavigationButtons(buttonCancel);
        }
    }
}
