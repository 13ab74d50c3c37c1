using System;
using System.Drawing;
using System.Windows.Forms;
using BELDADEX;
using SYDERAInterface;

namespace SYDERA
{
    /// <summary>
    /// The wizard's frame; its page builder (WizardDialog.PageBuilder), its page handlers (the other WizardDialog files,
    /// WizardDialogSend) and its callers are elsewhere. Here: the page and task names, the values the pages
    /// share, the form (header picture with the title drawn on it, step strip, page panel, buttons) and where it
    /// starts. The callers pick the task (dropboxOperationType) or the page (CurrentPage) before ShowDialog.
    /// </summary>
    public partial class WizardDialog : Form
    {
        /// <summary>
        /// The pages. NavigateTolocal builds the first group; the others are the pages of other builds that the
        /// handlers name, where no page of this one does the same.
        /// </summary>
        internal enum local
        {
            None,
            Proxy, Login, CreateAccount, LoginExisting, FirstStartGuide, NetworkName, FSSelectFolder, OLLogin,
            OLSelectStore, OLSelectDelFolder, OLDefaultFolders, OLConfirmCustomSelection, InviteOthers, ManageSpecific,
            OLSelectMasterStore, FinishSetup, Success, Failure, Failure2, Failure3, OLSelectFolders, CreateFolder,
            UpgradeSeeLimits, UpgradeSeeFeatures, UpgradeSeeCostsAll, AboutBox, Advanced, AdvanceAlert, EditionInfo,
            Activate, NetworkExtra, SyncFolderQuota,
            FSCompleted, NetworkCreated, Completed, InvitationsAvailable, JoinCompleted, InviteCompleted, PeerCompleted,
            FSPolicy,
            Setup_A, Setup_B, MasterSelection, PcAccessNfo, CollectAccountInfo, CollectQuotaInfo, OpenNetworkChoice,
            OpenDiskLocation, OpenNetworkNumber, OpenNetworkInfo, OpenColleagueFolderLocation, warnPersonal, warnQuota,
            ProtectFolderWarning,
            DlgAddNetExport, DlgAddNetNoSuccess, DlgAddNetNotExchanged, DlgAddNetAborted
        }

        /// <summary>What the wizard is opened for.</summary>
        internal enum OperationType
        {
            WelcomePage, ChangeProxyConfig, AddFolders, ShowLicense, CreateOLNetwork, JoinOLNetwork,
            CreateNewOLProfileFromExistingPeerProfile, Outlook, StoreChange, AssignRole, ListNetworkMembers,
            ModifyFolderQuota, CreateSyncFolder, NewSetup_Master, NewSetup_OpenNetwork, NewSetup_Colleague,
            Join_OpenNetwork, InviteOLNetwork, InviteOLNetworkFile, InviteOLExpanded, JoinOLNetworkFile
        }

        /// <summary>The button sets of the pages (SetStartPage).</summary>
        internal enum WizardButtons
        {
            NextBackCancel, NextCancel, Finish, FinishFailure, BeginOnly, FoldersEdit, OkCancel, RetryBeginCancel,
            BeginBack, NextOnly, BackNext, TrialLicense, Proxy, Continue, CloseOnly, Activate
        }

        internal enum SetupState { NewSetup, NewAccount, FirstSetupNew, FirstSetupExisting, OverWrite, InviteUsers, Upgrade, Restore }
        internal enum AfterSignupSetup { None, FirstSetupNew1, FirstSetupNew2, FirstSetupExisting }
        internal enum StartMode { Normal, Restart }
        internal enum OptionFSSelected { None, Default, Manager, Custom }
        internal enum ButtonAction { None, Activating, Back, Cancel }
        internal enum OLType { None, NewOL, NewSF, OlFs }
        internal enum FolderPolicy { None, Integrated, Predefined }
        internal enum PrState { Unchanged, UserClicksOnOk }
        internal enum WizardProtocolType { None, mvWizardModifyNetwork }

        /// <summary>Statistics keys of the wizard (GUIInterface.InsertStat).</summary>
        internal static class VisualTrack
        {
            internal static class OperationCategory
            {
                internal const string Wizard = "Wizard";
            }

            internal static class OperationStat
            {
                internal const string WizardCompletedM = "WizardCompletedM";
                internal const string WCancel = "WCancel";
            }
        }

        /// <summary>Marks the link part of a translated text (removed before the text is shown).</summary>
        private const string LLNK_REP = "[link]";
        /// <summary>Put around the edition name on the licence page.</summary>
        private const string TRANSPARENT = " ";
        /// <summary>The type name of the networks that set up an Outlook group (the pages show their texts).</summary>
        private static readonly string SETUP_NEW = NetworkType.Integrated.ToString();
        /// <summary>The profile attribute that marks Outlook's default profile (FillOutlookProfiles selects it).</summary>
        private const string profilecheckAttributeName = "IsDefault";
        private const string profilecheckAttributeValue = "1";

        internal local CurrentPage = local.None;
        internal OperationType dropboxOperationType = OperationType.WelcomePage;
        internal WizardData wizdata_ = new WizardData();
        internal LicenseDialogData licenseDialog_ = new LicenseDialogData();
        internal bool fromLicenseDlg;

        private local nextAction_ = local.None;
        private ButtonAction buttonAction_;
        private LoginData loginData_;
        private SyncFolderData syncFolder_;
        private OutlookSetupData outlookSetup_;
        private OutlookJoinData outlookJoin_;
        private SetupState state = SetupState.NewSetup;
        private StartMode startMode_ = StartMode.Normal;
        private OptionFSSelected optionFSSelected_ = OptionFSSelected.None;
        private ErrorIO.ID lastErrorId_ = ErrorIO.ID.None;
        private bool proxyOptionVisible_;
        private bool olProfileAutomatically_;
        private bool olStoreAutomatically_;
        private bool wizardSilentStart_;
        private CheckBox cbDNR_;
        private bool useDefaultFolder_, useCustomFolder_, syncFolderChecked_, bxd, bxe;
        private OLType olType_;
        private Form dlgAsk32or64 = new Form();
        private readonly Form parentForm_;

        private PictureBox logoBox;
        private Label labelTitle;
        private PictureBox stepsBox;
        private Panel panelContent;
        private Panel panelButtons;
        private SNButton buttonBack;
        internal SNButton buttonNext;
        private SNButton buttonCancel;
        private SNButton buttonClose;
        /// <summary>The page shown (installed by SetPage).</summary>
        internal Control MainPanel;

        /// <param name="parent">the main window, or the wizard whose folder page asks for a new folder</param>
        public WizardDialog(Form parent)
        {
            parentForm_ = parent;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            logoBox = new PictureBox();
            labelTitle = new Label();
            stepsBox = new PictureBox();
            panelContent = new Panel();
            panelButtons = new Panel();
            buttonBack = new SNButton();
            buttonNext = new SNButton();
            buttonCancel = new SNButton();
            buttonClose = new SNButton();
            SuspendLayout();
            logoBox.Location = new Point(0, 0);
            logoBox.Size = new Size(424, 56);
            logoBox.SizeMode = PictureBoxSizeMode.StretchImage;
            logoBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            logoBox.Paint += new PaintEventHandler(logoBox_Paint);
            // The title is drawn onto the header picture (logoBox_Paint), not shown as a label of its own.
            labelTitle.Location = new Point(16, 16);
            labelTitle.Size = new Size(390, 32);
            labelTitle.Font = new Font("Trebuchet MS", 12F, FontStyle.Bold);
            labelTitle.ForeColor = Color.FromArgb(0, 51, 102);
            labelTitle.Visible = false;
            labelTitle.TextChanged += new EventHandler(labelTitle_TextChanged);
            stepsBox.Location = new Point(0, 56);
            stepsBox.Size = new Size(424, 28);
            stepsBox.SizeMode = PictureBoxSizeMode.StretchImage;
            stepsBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            stepsBox.Visible = false;
            panelContent.Location = new Point(0, 84);
            panelContent.Size = new Size(424, 290);
            panelContent.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            panelContent.BackColor = Color.White;
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.Height = 50;
            buttonCancel.Location = new Point(16, 12);
            buttonCancel.Size = new Size(100, 26);
            buttonCancel.Anchor = AnchorStyles.Top | AnchorStyles.Left;
            buttonCancel.Text = GUIInterface.Instance.TransMsg(60);
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            buttonBack.Location = new Point(196, 12);
            buttonBack.Size = new Size(100, 26);
            buttonBack.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonBack.ButtonType = SNButton.IconType.Back;
            buttonBack.Text = GUIInterface.Instance.TransMsg(58);
            buttonBack.Click += new EventHandler(buttonBack_Click);
            buttonNext.Location = new Point(308, 12);
            buttonNext.Size = new Size(100, 26);
            buttonNext.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            buttonNext.ButtonType = SNButton.IconType.Next;
            buttonNext.Text = GUIInterface.Instance.TransMsg(59);
            buttonNext.Click += new EventHandler(buttonNext_Click);
            buttonClose.Location = new Point(-100, -100);
            buttonClose.Size = new Size(100, 26);
            buttonClose.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.BTN_CLOSE);
            buttonClose.Click += new EventHandler(buttonClose_Click);
            panelButtons.Controls.Add(buttonCancel);
            panelButtons.Controls.Add(buttonBack);
            panelButtons.Controls.Add(buttonNext);
            panelButtons.Controls.Add(buttonClose);
            AcceptButton = buttonNext;
            ClientSize = new Size(424, 424);
            Controls.Add(panelContent);
            Controls.Add(stepsBox);
            Controls.Add(labelTitle);
            Controls.Add(logoBox);
            Controls.Add(panelButtons);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Font = new Font("Trebuchet MS", 9F);
            Text = GUIInterface.Instance.GetProductName();
            Load += new EventHandler(WizardDialog_Load);
            HelpRequested += new HelpEventHandler(WizardDialog_HelpRequested);
            Closed += new EventHandler(WizardDialog_Closed);
            ResumeLayout(false);
        }

        /// <summary>
        /// Shows the page the caller chose, or the first page of the task: the account pages for the first start,
        /// the proxy page, the licence pages, the network name for a new network, the invitation for a join, the
        /// quota page for a folder, the role page for a member.
        /// </summary>
        private void WizardDialog_Load(object sender, EventArgs e)
        {
            if (wizdata_.InviterNetwork == null)
            {
                wizdata_.InviterNetwork = new GuiCacheNetwork(string.Empty, string.Empty, NetworkType.Filesharing, NetworkStatus.Online, true, new System.Collections.ArrayList(), string.Empty, string.Empty, false, Role.MASTER, 0L, 0L, 10, QuotaSizeLimitExceededAction.WarningOnly);
            }
            if (CurrentPage == local.None)
            {
                switch (dropboxOperationType)
                {
                    case OperationType.ChangeProxyConfig:
                        CurrentPage = local.Proxy;
                        nextAction_ = local.Completed;
                        break;
                    case OperationType.ShowLicense:
                        CurrentPage = local.EditionInfo;
                        break;
                    case OperationType.AddFolders:
                    case OperationType.ModifyFolderQuota:
                        syncFolder_.CustomPath = wizdata_.InviterNetwork.FSPath;
                        CurrentPage = local.SyncFolderQuota;
                        break;
                    case OperationType.Outlook:
                        wizdata_.InviterNetwork.Type = NetworkType.Integrated;
                        CurrentPage = local.NetworkName;
                        break;
                    case OperationType.CreateOLNetwork:
                        CurrentPage = local.NetworkName;
                        break;
                    case OperationType.JoinOLNetwork:
                        state = SetupState.FirstSetupExisting;
                        CurrentPage = local.OLConfirmCustomSelection;
                        break;
                    case OperationType.AssignRole:
                        CurrentPage = local.NetworkExtra;
                        break;
                    case OperationType.ListNetworkMembers:
                        foreach (GuiCacheNetworkPeer peer in wizdata_.InviterNetwork.Peers)
                        {
                            wizdata_.PeersFromInvitation.Add(peer.UserEmail);
                        }
                        wizdata_.InvitationNetworkId = wizdata_.InviterNetwork.ID;
                        CurrentPage = local.InviteOthers;
                        break;
                    default:
                        CurrentPage = local.Login;
                        break;
                }
            }
            NavigateTolocal(CurrentPage);
        }

        /// <summary>The folder choice of the Outlook pages: the store and folder tree.</summary>
        private void ShowOutlookFolderSelection()
        {
            NavigateTolocal(local.OLSelectDelFolder);
        }

        /// <summary>
        /// Sends the invitation a join brought with it (outlookJoin_.PendingInvitation) to the recipients of an invite
        /// page filled from the wizard's invite values; the result is the error the success page reads.
        /// </summary>
        private void SendPendingInvitation(ControlAnyInviteOthers invite)
        {
            invite.CollectRecipients(ref wizdata_.InvitedEmails, ref wizdata_.invitedRecipientEmails_noinvites, ref wizdata_.invitedRecipientRoles, ref wizdata_.invitedRecipientRoleIndices);
            lastErrorId_ = GUIInterface.Instance.InviteUsersToFSNetwork(wizdata_.InviterNetwork.ID, wizdata_.InvitedEmails, wizdata_.invitedRecipientEmails_noinvites, wizdata_.olInvitedUsers);
        }

        /// <summary>Leaves the licence key page for the licence page it came from.</summary>
        private void LeaveLicenseEntry()
        {
            CurrentPage = local.EditionInfo;
        }

        /// <summary>Buy or upgrade: opens the shop's page for the licence held (the licence pages' buy buttons).</summary>
        private void OpenBuyOrUpgradePage()
        {
            if (GUIInterface.Instance.License.LicenseKey != string.Empty && GUIInterface.Instance.License.IsUpgradePossible)
            {
                MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.link_changeLicense, UserActionSource.SourceEnum.WPanel, false, string.Empty);
            }
            else
            {
                MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.link_purchase, UserActionSource.SourceEnum.KActiv, false, string.Empty);
            }
        }

        /// <summary>
        /// The first start guide chose folders (StartNewFolderNetwork) or Outlook (StartNewOutlookNetwork): a new network of that kind, named next.
        /// </summary>
        private void StartNewFolderNetwork()
        {
            state = SetupState.FirstSetupNew;
            wizdata_.InviterNetwork.Type = NetworkType.Filesharing;
            dropboxOperationType = OperationType.CreateOLNetwork;
            CurrentPage = local.NetworkName;
        }

        private void StartNewOutlookNetwork()
        {
            state = SetupState.FirstSetupNew;
            wizdata_.InviterNetwork.Type = NetworkType.Integrated;
            dropboxOperationType = OperationType.Outlook;
            CurrentPage = local.NetworkName;
        }

        /// <summary>
        /// A store of the folder tree is opened: its folders are read from Outlook (AddFolderNodes builds the nodes) in place
        /// of the empty child FillOutlookFolders gives each store.
        /// </summary>
        private void OnStoreNodeExpand(object sender, TreeViewCancelEventArgs e)
        {
            TagStoreInfo store = e.Node.Tag as TagStoreInfo;
            if (store != null && e.Node.Nodes.Count == 1 && e.Node.Nodes[0].Tag == null)
            {
                e.Node.Nodes.Clear();
                System.Xml.XmlElement folders = GUIInterface.Instance.GetOLStoreFolders(store);
                if (folders != null)
                {
                    AddFolderNodes(folders, e.Node, string.Empty);
                }
            }
        }

        private void buttonBack_Click(object sender, EventArgs e)
        {
            SetSetupWizardBackState();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            SetSetupWizardCancelState();
        }

        /// <summary>
        /// The fourth button: buy on the key page, a new Outlook folder on the folder page (asked in a wizard of its
        /// own, then the tree is read again), otherwise it closes the wizard (keep testing, close).
        /// </summary>
        private void buttonClose_Click(object sender, EventArgs e)
        {
            if (CurrentPage == local.Activate)
            {
                Buy_Click(sender, e);
            }
            else if (CurrentPage == local.OLSelectDelFolder && MainPanel is ControlOLFolders)
            {
                WizardDialog createFolder = new WizardDialog(this);
                createFolder.CurrentPage = local.CreateFolder;
                createFolder.wizdata_ = wizdata_;
                createFolder.ShowDialog(this);
                FillOutlookFolders(((ControlOLFolders)MainPanel).treeViewOutlookFolders);
            }
            else
            {
                Close();
            }
        }
    }
}
