namespace SYDERA
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using GlacialComponents.Controls;
    using BELDADEX;
    using SYDERAInterface;

    /// <summary>
    /// The main window: the two network lists (online files and file-sharing networks), the detail panel of the
    /// selected network, the status bar and the menus. Its designer part is MainDialog.cs; the other MainDialog files
    /// hold its handlers.
    /// </summary>
    public sealed partial class MainDialog : Form
    {
        #region designer fields (created in InitializeComponent)
        private IContainer designerComponents;
        private ImageList ilNetworkIcons;
        private MainMenu mainMenu;
        private MenuItem miDetailsMenu, miViewDetails, miExit, miNetworksMenu, miNoDownloads, miAddNetwork, miListMembers, miDownloadFiles, miMarkAsRead, miMarkAsUnread, miSeparatorOpen, miNoUploads, miOpenNetwork, miInviteMembers, miUninviteMember, miSeparatorFolders, miAddFolder, miRemoveFolder, miSeparatorShare, miShareNetwork, miAssignRole;
        private MenuItem miProgramMenu, miShowNetworks, miShowFiles, miSeparatorClose, miClose, miOpenNetworkFolder, miSeparatorQuit, miQuit, miToolsMenu, aoq, miSeparatorOptions, aos, miOptions, miDiagnostics, miMailDiagnostics;
        private MenuItem miHelpMenu, miHelp, miSeparatorAccount, miMyAccount, miLicenseInfo, miUnreadFileFolders, miCheckForUpdates, miBuy, miFeedback, miSendLog, miSeparatorAbout, miAbout;
        internal StatusBar sbStatus;
        private StatusBarPanel sbpStatus, sbpUploadSpeed, sbpDownloadSpeed;
        private ToolTip toolTipUserName;
        private Label lblUserName, lblListBorderBottom, lblListBorderLeft, lblNetworksTab, lblFilesTab, lblListBorderRight, lblAddNetwork, lblNoNetworksMessage, lblNoNetworksHeader, lblLicense;
        private ContextMenu cmNetworkList;
        private LinkLabel lnkNoNetworksLogin;
        private Panel pnlNoNetworks;
        private PictureBox picNoNetworksIcon, picFilesTabActive, picFilesTabInactive, picSyncStatus, apy, apx, picAddNetwork, picHeader, picNetworksTabInactive, picNetworksTabActive, apu;
        private System.Drawing.Printing.PrintDocument printDocument;
        private SNButton btnCloseDetails;
        #endregion

        /// <summary>The list of online-file (mail client) networks.</summary>
        internal GlacialList lvFiles;

        /// <summary>The list of file-sharing networks.</summary>
        internal GlacialList lvNetworks;

        /// <summary>Which of the two lists is shown.</summary>
        internal ProgramState currentProgram;

        /// <summary>Raised while the wizard that adds a mail-client network is open.</summary>
        internal bool isCreatingNetwork;

        internal readonly SyncService owningSyncService;
        private LanguageIO lang;
        private ToolTip dynamicToolTip;
        private WaitDialog downloadWaitDialog;

        /// <summary>ID of the network whose details are shown; empty while the lists are shown.</summary>
        private string detailNetworkId = string.Empty;

        /// <summary>ID of the network a context menu was built for.</summary>
        private string contextMenuNetworkId = string.Empty;

        /// <summary>True while the detail panel of a network is shown.</summary>
        private bool isShowingDetails;

        /// <summary>A one-shot request to refresh the lists fully at the next refresh.</summary>
        private bool forceRefreshPending;

        /// <summary>Lets the Enter key open the selected network once.</summary>
        private bool enterKeyEnabled = true;

        /// <summary>The original X of the user name label.</summary>
        private int userNameLabelX;

        /// <summary>The highest member count seen while inviting; the expected size of an update download.</summary>
        private int expectedDownloadSize;

        /// <summary>The detail view of the network whose details are shown.</summary>
        private NetworkDetailPanel detailPanel;

        public MainDialog(SyncService syncService)
        {
            owningSyncService = syncService;
            lang = GUIInterface.Instance.Language;
            InitializeComponent();
            dynamicToolTip = new ToolTip(designerComponents);
            userNameLabelX = lblUserName.Location.X;
            lvFiles = new GlacialList();
            lvFiles.Name = "lvFiles";
            lvNetworks = new GlacialList();
            lvNetworks.Name = "lvNetworks";
            SetupList(lvFiles);
            SetupList(lvNetworks);
            detailPanel = new NetworkDetailPanel();
            detailPanel.Location = new Point(9, 115);
            detailPanel.Size = new Size(474, 348);
            detailPanel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            detailPanel.Visible = false;
            detailPanel.PeersList.DoubleClick += new EventHandler(mlListViewPeers_DoubleClick);
            Controls.Add(detailPanel);
            detailPanel.BringToFront();
        }

        /// <summary>
        /// Places one network list over the list area: three columns (type icon, name and status, link), no header,
        /// the shared handlers. Rows are built by AddNetworkToList in this column order.
        /// </summary>
        private void SetupList(GlacialList list)
        {
            list.ImageList = ilNetworkIcons;
            list.HeaderVisible = false;
            list.ItemHeight = 24;
            list.GridLineStyle = GLGridLineStyles.gridNone;
            list.AllowColumnResize = false;
            list.AllowMultiselect = false;
            list.SelectionColor = Color.FromArgb(62, 153, 210);
            list.ShowBorder = false;
            list.SortType = SortTypes.MergeSort;
            list.Columns.AddRange(new GLColumn[] { new GLColumn(), new GLColumn(), new GLColumn() });
            list.Location = new Point(9, 115);
            list.Size = new Size(474, 348);
            list.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            list.Visible = false;
            ResizeListColumns(list);
            list.ItemChangedEvent += new ChangedEventHandler(GlacialList_ItemChanged);
            list.KeyDown += new KeyEventHandler(OnGlClkDwnEnterKey);
            list.KeyUp += delegate { enterKeyEnabled = true; };
            list.DoubleClick += new EventHandler(mlListViewNetworks_DoubleClick);
            list.MouseDown += new MouseEventHandler(GlacialList_Click);
            list.GotFocus += new EventHandler(GlacialList_GotFocus);
            list.Resize += delegate { ResizeListColumns(list); };
            Controls.Add(list);
            list.BringToFront();
        }

        /// <summary>
        /// Adds one network row: its type icon (15 online, 16 online with unread content, 17 file sharing), its name
        /// and status, and a link that opens its details.
        /// </summary>
        private void AddNetworkToList(GlacialList list, string name, string id, GuiCacheNetwork network)
        {
            GLItem item = new GLItem();
            item.Tag = id;
            GLSubItem type = new GLSubItem();
            if (network.Type == NetworkType.Online)
                type.ImageIndex = network.Unread && !GUIInterface.Instance.GetDisableShellUITeamFunctions() ? 16 : 15;
            else
                type.ImageIndex = 17;
            GLSubItem text = new GLSubItem();
            text.Text = GetNetworkText(network);
            SNLinkLabelDetails link = new SNLinkLabelDetails();
            link.Text = lang.TransMsg(LanguageKeys.Details);
            link.LinkColor = Color.FromArgb(50, 101, 204);
            link.VisitedLinkColor = Color.FromArgb(50, 101, 204);
            link.BackColor = Color.Transparent;
            link.LinkClicked += new LinkLabelLinkClickedEventHandler(OnLnkLinkClicked);
            link.Click += new EventHandler(OnLnkClick);
            GLSubItem details = new GLSubItem();
            details.Control = link;
            item.SubItems.AddRange(new GLSubItem[] { type, text, details });
            link.ParentItem = list.Items[list.Items.Add(item)];
        }

        private void MainDialog_Load(object sender, EventArgs e)
        {
            ClientSize = Properties.Settings.Default.MainDialogSize;
            if (Properties.Settings.Default.MainDialogLoc.X > 0)
                Location = Properties.Settings.Default.MainDialogLoc;
            RefreshLicenseInformation();
            RefreshGuiCaches(true);
            RefreshRemainingTimeAndTransferRate();
        }

        /// <summary>
        /// The shown list and the window bounds are saved on close; the next start reads them back.
        /// </summary>
        private void MainDialog_OnClosing(object sender, CancelEventArgs e)
        {
            GUIInterface.Instance.SaveStartTab(currentProgram == ProgramState.files);
            Properties.Settings.Default.MainDialogLoc = Location;
            Properties.Settings.Default.MainDialogSize = ClientSize;
            Properties.Settings.Default.Save();
        }

        /// <summary>Ctrl+P switches between the two lists.</summary>
        private void MainFormClass_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (e.KeyChar == (char)16)
                SetState(currentProgram == ProgramState.files ? ProgramState.networks : ProgramState.files);
        }

        /// <summary>
        /// Shows the detail view of a network in place of the lists: its name at the top, its folders and members.
        /// </summary>
        internal void InitNetworkDetailUI(string name, string id, NetworkType type, bool show)
        {
            detailNetworkId = id;
            isShowingDetails = true;
            lblUserName.Text = name;
            ArrayList caches = currentProgram == ProgramState.files ? GUIInterface.Instance.CacheOLNetworksUnsafe : GUIInterface.Instance.CacheFSNetworksUnsafe;
            lock (caches.SyncRoot)
            {
                SetNetworkDetailMembers(caches);
            }
            if (show)
            {
                lvFiles.Visible = false;
                lvNetworks.Visible = false;
                lblLicense.Visible = false;
                btnCloseDetails.Visible = true;
                detailPanel.Visible = true;
                detailPanel.BringToFront();
            }
        }

        /// <summary>Empties the detail view when its network has left the cache.</summary>
        private void resetValues()
        {
            detailPanel.FoldersList.Items.Clear();
            detailPanel.PeersList.Items.Clear();
        }

        /// <summary>Opens the details of a network by its ID.</summary>
        internal void OpenNetwork(string id)
        {
            if (string.IsNullOrEmpty(id))
                return;
            GuiCacheNetwork network = FindNetwork(id);
            if (network != null)
                InitNetworkDetailUI(network.Name, network.ID, network.Type, true);
        }

        /// <summary>Accepts the invitation to a network by its ID; returns the network, or null if it is not known.</summary>
        internal GuiCacheNetwork JoinNetwork(string id)
        {
            GuiCacheNetwork network = GetNetwork(id);
            if (network != null)
                AcceptInvitation(network);
            return network;
        }

        /// <summary>Shows the network a folder belongs to.</summary>
        internal void ShowNetworkFolder(string networkId, string folder)
        {
            OpenNetwork(networkId);
        }

        /// <summary>A network the user picked is disabled or no longer found on the server: tell the user.</summary>
        private void ShowNetworkStatusNotice(GuiCacheNetwork network)
        {
            MessageBox.Show(this, network.Name + " - " + network.Status.ToString(), GUIInterface.Instance.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>A list that gets the focus selects its first row if none is selected.</summary>
        private void SelectFirstItem(GlacialList list)
        {
            if (list != null && list.Items.Count > 0 && list.SelectedItems.Count == 0)
                list.Items[0].Selected = true;
        }

        /// <summary>
        /// The detail view's network is locked for a change (wizard, removal) only while no other change holds the
        /// engine asleep.
        /// </summary>
        private bool LockNetworks()
        {
            return !GUIInterface.Instance.SnMutexGuiSleepON;
        }

        private void OnMnuReadonlyEditorClick(object sender, EventArgs e)
        {
            if (detailPanel.PeersList.SelectedItems.Count == 1)
            {
                string peerEMail = detailPanel.PeersList.SelectedItems[0].Tag.ToString();
                peerEMail = peerEMail.Substring(peerEMail.IndexOf(';') + 1);
                GUIInterface.Instance.RightManagement.SetPeerRole(detailNetworkId, peerEMail, Role.ReadonlyEditor);
            }
        }

        private void ShowInviteWizard(GuiCacheNetwork network)
        {
            if (network == null)
                return;
            WizardDialog wizardDialog = new WizardDialog(this)
            {
                CurrentPage = WizardDialog.local.InviteOthers
            };
            wizardDialog.wizdata_.InviterNetwork = network;
            wizardDialog.ShowDialog(this);
        }

        private void InviteMembers_Click(object sender, EventArgs e)
        {
            ShowInviteWizard(GetNetwork(detailNetworkId));
        }

        private void ShareNetwork()
        {
            ShowInviteWizard(GetSelectedNetwork());
        }

        /// <summary>Removes the member selected in the detail view from its network.</summary>
        private void UninviteMember_Click(object sender, EventArgs e)
        {
            GuiCacheNetwork network = GetNetwork(detailNetworkId);
            if (network == null || detailPanel.PeersList.SelectedItems.Count != 1)
                return;
            string tag = detailPanel.PeersList.SelectedItems[0].Tag.ToString();
            GuiCacheNetworkPeer peer = FindPeerByPeerId(network, tag.Substring(tag.IndexOf('_') + 1));
            if (peer != null)
                GUIInterface.Instance.RemovePeerFromNetwork(detailNetworkId, peer.UserName, peer.PeerName, peer.PeerID, false);
        }

        private void ShowPeerDetails(string peer, string computer, string tag)
        {
            MessageBox.Show(this, peer + "\r\n" + computer, GUIInterface.Instance.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>Fetches the files of the selected network again.</summary>
        private void DownloadFiles()
        {
            GuiCacheNetwork network = GetSelectedNetwork();
            if (network != null)
                GUIInterface.Instance.RescanNetwork(network.ID);
        }

        /// <summary>Opens the folder of the selected network, where files to share are put.</summary>
        private void UploadFiles()
        {
            GuiCacheNetwork network = GetSelectedNetwork();
            if (network != null && network.FSPath != string.Empty)
                owningSyncService.OpenUrl(network.FSPath);
        }

        private void ShowBalloonSync(bool show)
        {
            if (show)
                owningSyncService.ShowStatisticsBalloon(10000);
        }

        private void ShowAboutBox()
        {
            WizardDialog wizardDialog = new WizardDialog(this)
            {
                CurrentPage = WizardDialog.local.AboutBox
            };
            wizardDialog.ShowDialog(this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && designerComponents != null)
            {
                designerComponents.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
