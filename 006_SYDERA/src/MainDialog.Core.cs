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
        private IContainer anx;
        private ImageList aqh;
        private MainMenu any;
        private MenuItem anz, aqy, aoa, aob, arc, aoc, aod, aoe, aof, aog, are, ard, aoh, aoi, aoj, aok, aol, aom, aon, ara, aoo;
        private MenuItem aox, aoy, aoz, apa, apc, apd, apb, aot, aop, aoq, aor, aos, aou, aov, aow;
        private MenuItem ape, apf, apg, aph, api, apj, apk, apl, apn, apm, apo, app;
        internal StatusBar sbStatus;
        private StatusBarPanel aqr, aqs, aqt;
        private ToolTip aqj;
        private Label aqa, aqd, aqe, aqb, aqc, aqf, aqg, aqv, aqw, arb;
        private ContextMenu aqk;
        private LinkLabel aqq;
        private Panel aqx;
        private PictureBox aqu, aps, apr, apw, apy, apx, apz, apv, apt, apq, apu;
        private System.Drawing.Printing.PrintDocument aqz;
        private SNButton aql;
        #endregion

        /// <summary>The list of online-file (mail client) networks.</summary>
        internal GlacialList lvFiles;

        /// <summary>The list of file-sharing networks.</summary>
        internal GlacialList lvNetworks;

        /// <summary>Which of the two lists is shown.</summary>
        internal ProgramState currentProgram;

        /// <summary>Raised while the wizard that adds a mail-client network is open.</summary>
        internal bool isCreatingNetwork;

        internal readonly SyncService ark;
        private LanguageIO arn;
        private ToolTip arf;
        private WaitDialog art;

        /// <summary>ID of the network whose details are shown; empty while the lists are shown.</summary>
        private string arp = string.Empty;

        /// <summary>ID of the network a context menu was built for.</summary>
        private string arr = string.Empty;

        /// <summary>True while the detail panel of a network is shown.</summary>
        private bool arv;

        /// <summary>A one-shot request to refresh the lists fully at the next refresh.</summary>
        private bool arq;

        /// <summary>Lets the Enter key open the selected network once.</summary>
        private bool arj = true;

        /// <summary>The original X of the user name label.</summary>
        private int arg;

        /// <summary>The highest member count seen while inviting; the expected size of an update download.</summary>
        private int ars;

        /// <summary>The detail view of the network whose details are shown.</summary>
        private NetworkDetailPanel aqp;

        public MainDialog(SyncService syncService)
        {
            ark = syncService;
            arn = GUIInterface.Instance.Language;
            InitializeComponent();
            arf = new ToolTip(anx);
            arg = aqa.Location.X;
            lvFiles = new GlacialList();
            lvFiles.Name = "lvFiles";
            lvNetworks = new GlacialList();
            lvNetworks.Name = "lvNetworks";
            SetupList(lvFiles);
            SetupList(lvNetworks);
            aqp = new NetworkDetailPanel();
            aqp.Location = new Point(9, 115);
            aqp.Size = new Size(474, 348);
            aqp.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            aqp.Visible = false;
            aqp.PeersList.DoubleClick += new EventHandler(mlListViewPeers_DoubleClick);
            Controls.Add(aqp);
            aqp.BringToFront();
        }

        /// <summary>
        /// Places one network list over the list area: three columns (type icon, name and status, link), no header,
        /// the shared handlers. Rows are built by AddNetworkToList in this column order.
        /// </summary>
        private void SetupList(GlacialList list)
        {
            list.ImageList = aqh;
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
            list.KeyUp += delegate { arj = true; };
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
            link.Text = arn.TransMsg(LanguageKeys.Details);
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
            arp = id;
            arv = true;
            aqa.Text = name;
            ArrayList caches = currentProgram == ProgramState.files ? GUIInterface.Instance.CacheOLNetworksUnsafe : GUIInterface.Instance.CacheFSNetworksUnsafe;
            lock (caches.SyncRoot)
            {
                SetNetworkDetailMembers(caches);
            }
            if (show)
            {
                lvFiles.Visible = false;
                lvNetworks.Visible = false;
                arb.Visible = false;
                aql.Visible = true;
                aqp.Visible = true;
                aqp.BringToFront();
            }
        }

        /// <summary>Empties the detail view when its network has left the cache.</summary>
        private void resetValues()
        {
            aqp.FoldersList.Items.Clear();
            aqp.PeersList.Items.Clear();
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
            if (aqp.PeersList.SelectedItems.Count == 1)
            {
                string peerEMail = aqp.PeersList.SelectedItems[0].Tag.ToString();
                peerEMail = peerEMail.Substring(peerEMail.IndexOf(';') + 1);
                GUIInterface.Instance.RightManagement.SetPeerRole(arp, peerEMail, Role.ReadonlyEditor);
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
            ShowInviteWizard(GetNetwork(arp));
        }

        private void ShareNetwork()
        {
            ShowInviteWizard(GetSelectedNetwork());
        }

        /// <summary>Removes the member selected in the detail view from its network.</summary>
        private void UninviteMember_Click(object sender, EventArgs e)
        {
            GuiCacheNetwork network = GetNetwork(arp);
            if (network == null || aqp.PeersList.SelectedItems.Count != 1)
                return;
            string tag = aqp.PeersList.SelectedItems[0].Tag.ToString();
            GuiCacheNetworkPeer peer = FindPeerByPeerId(network, tag.Substring(tag.IndexOf('_') + 1));
            if (peer != null)
                GUIInterface.Instance.RemovePeerFromNetwork(arp, peer.UserName, peer.PeerName, peer.PeerID, false);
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
                ark.OpenUrl(network.FSPath);
        }

        private void ShowBalloonSync(bool show)
        {
            if (show)
                ark.ShowStatisticsBalloon(10000);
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
            if (disposing && anx != null)
            {
                anx.Dispose();
            }

            base.Dispose(disposing);
        }
    }
}
