/*
 * Shows diagnostics for networks and their peers in a WinForms window with two linked list views,
 * a details text box and a captioned group box. Outside code loads data through the public
 * properties (item arrays plus a Hashtable of named values) and then calls
 * PerformNetworkListViewRefresh, PerformNetworkPeersListViewRefresh or PerformDetailsRefresh to
 * copy it into the controls. User actions don't load anything here. They set the selected IDs and
 * indexes and the flags networkClicked, peerClicked, populateNetworksListView, bRememberPeer and
 * bShowCustomData, which outside code can read through the properties. showProgress tints the
 * views and locks controls while a request is pending, and the peer and details refreshes release
 * that state. Closing the window sets an abort flag on the shared diagnostics wrapper.
 */
namespace BELLEBEX
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Data;
	using System.IO;
	using System.Diagnostics;
	using System.Xml;
	using System.Resources;

	public class DiagNetwork : System.Windows.Forms.Form
	{
	/// <summary>
	/// Member Variables
	/// </summary>
		private System.Windows.Forms.Label lblMangoDiagnostics;
		private System.Windows.Forms.PictureBox pictureBox1;
		private System.Windows.Forms.PictureBox pictureBox2;
		private System.Windows.Forms.Button btnCloseAndReturn;
		private System.Windows.Forms.Button btnRefresh;
		private System.Windows.Forms.ListView listViewNetworkDetails;
		private System.Windows.Forms.GroupBox gbxCustomData;
		private System.Windows.Forms.GroupBox gbxNetworkDetails;
		private System.Windows.Forms.ImageList imageListNetworks;
		private System.Windows.Forms.TextBox tbxCustomData;
		private ContextMenu contextMenu;
		private System.Windows.Forms.ListView listViewDetails;
		private System.Windows.Forms.ColumnHeader colHdrNetworkID;
		private System.Windows.Forms.ColumnHeader colHdrNetworkPeers;
		private ColumnHeader colHdrEntityID;
		private ColumnHeader colHdrProcessor;
		private ColumnHeader colHdrMetaData;
		private ColumnHeader colHdrAvgPktSze;
		private ColumnHeader colHdrActivity;
		private ColumnHeader colHdrDataAvailable;
		private ColumnHeader colHdrLhpe;
		private ColumnHeader colHdrBStatus;
		private ColumnHeader colHdrPeerData;
		private MainMenu mainMenu;
		private MenuItem mniPopulateNetworks;
		private MenuItem mniMangoHomePage;
		private MenuItem mniMangoTutorials;
		private MenuItem mnuHelp;
		private MenuItem mniGettingHelp;
		private MenuItem mniCustomData;
		private MenuItem mnuFile;

	/// <summary>
	/// Required designer variable.
	/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Supplied from outside and added to the list views as they are. A null peer array makes
		/// the peer refresh show placeholder rows and keeps the context-menu items disabled in
		/// showProgress.
		/// </summary>
		private System.Windows.Forms.ListViewItem[] netDetailListItems = null;
		private System.Windows.Forms.ListViewItem[] peerDetailListItems = null;
		/// <summary>
		/// Named values read by the Perform* methods: folderPath, tempPath, chk_IP_NAT_OBJECTS,
		/// chk_IP_UPNP, customData, lblNUMPEERS and tbxDETAILS. Any other key is ignored.
		/// </summary>
		private System.Collections.Hashtable networkDetails = null;
		private int selectedNetworkIndex = 0;
		private int selectedPeerIndex = 0;
		/// <summary>
		/// True while a network choice is waiting for data. Both network selection handlers ignore
		/// clicks until PerformNetworkPeersListViewRefresh sets it back to false.
		/// </summary>
		private bool networkClicked = false;
		/// <summary>
		/// True while a peer choice is waiting for details. Peer selection is ignored until
		/// PerformDetailsRefresh clears it.
		/// </summary>
		private bool peerClicked = false;
		private bool populateNetworksListView = false;
		/// <summary>
		/// When true, the next network refresh goes straight on to the peer refresh, which
		/// reselects the row at indexOfSelectedPeer.
		/// </summary>
		private bool rememberPeer = false;
		private bool showCustomData = false;
		private Panel picDataFulnessPanel;
		private Color clrError = Color.Red;
		private Color clrPeerData = Color.FromArgb(126, 176, 25);
		private XmlDocument xmlDoc = new XmlDocument();
		private string peerFolderPath = string.Empty;
		private string tempFolderPath = string.Empty;
		private string customDataLink = string.Empty;

		private string networkID = string.Empty;
		private string peerID = string.Empty;
		/// <summary>
		/// Link targets handed to Process.Start by the menu and link handlers. The two above are
		/// filled from the metadata keys of the same name.
		/// </summary>
		private string chk_IP_NAT_OBJECTS = string.Empty;
		private string chk_IP_UPNP = string.Empty;
		private string chk_IP_TEREDO = string.Empty;
		private string chk_IP_AFTP = string.Empty;
		private string homePageLink = string.Empty;

		public DiagNetwork()
		{
			InitializeComponent();
		}

		public Color errorColor {

			get {
				return this.clrError;
			}
			set {
				this.clrError = value;	
			}
		}

		public Color thisPeersColor {

			get {
				return this.clrPeerData;
			}
			set {
				this.clrPeerData = value;	
			}
		}

    /// <summary>
    /// Its parameterless void signature matches the Perform* methods.
    /// </summary>
    public delegate void RefreshDelegate();
    public string selectedNetworkID
		{
			set { this.networkID = value; }
			get { return this.networkID; }
		}

    public string selectedPeerID
		{
			set { this.peerID = value; }
			get { return this.peerID; }
		}

		public int indexOfSelectedNetwork
		{
			set { this.selectedNetworkIndex = value; }
			get { return this.selectedNetworkIndex; }
		}

		public int indexOfSelectedPeer
		{
			set { this.selectedPeerIndex = value; }
			get { return this.selectedPeerIndex; }
		}

    public bool bNetworkClicked
		{
			set { this.networkClicked = value; }
			get { return this.networkClicked; }
		}

    public bool bPeerClicked
		{
			set { this.peerClicked = value; }
			get { return this.peerClicked; }
		}

    public bool bPopulateNetworksListView
		{
			set { this.populateNetworksListView = value; }
			get { return this.populateNetworksListView; }
		}

    public bool bRememberPeer
		{
			set { this.rememberPeer = value; }
			get { return this.rememberPeer; }
		}

    public bool bShowCustomData
		{
			set { this.showCustomData = value; }
			get { return this.showCustomData; }
		}

    public string tempPath
		{
			set { this.tempFolderPath = value; }
			get { return this.tempFolderPath; }
		}

    /// <summary>
    /// Joined with tempPath and a backslash to find the XML file that ShowCustomData opens and that
    /// the close paths delete.
    /// </summary>
    public string temporaryXMLCustomDataFileName
		{
			get { return "tempFile.xml"; }
		}

		public string peerFilePath
		{
			set { this.peerFolderPath = value; }
			get { return this.peerFolderPath; }
		}

    public ListViewItem[] networkDetailsData
		{
			set { this.netDetailListItems = value; }
			get { return this.netDetailListItems; }
		}

    public ListViewItem[] peerDetailsData
		{
			set { this.peerDetailListItems = value; }
			get { return this.peerDetailListItems; }
		}

    public Hashtable diagNetworkMetaData
		{
			set { this.networkDetails = value; }
			get { return this.networkDetails; }
		}

    /// <summary>
    /// Filled from the metadata key "customData". A non-empty value enables the tutorials menu item
    /// in the peer refresh.
    /// </summary>
    public string customData
		{
			set { this.customDataLink = value; }
			get { return this.customDataLink; }
		}
    
    /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(DiagNetwork));
			this.lblMangoDiagnostics = new System.Windows.Forms.Label();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.btnCloseAndReturn = new System.Windows.Forms.Button();
			this.listViewNetworkDetails = new System.Windows.Forms.ListView();
			this.colHdrEntityID = new System.Windows.Forms.ColumnHeader();
			this.colHdrNetworkID = new System.Windows.Forms.ColumnHeader();
			this.colHdrNetworkPeers = new System.Windows.Forms.ColumnHeader();
			this.colHdrProcessor = new System.Windows.Forms.ColumnHeader();
			this.colHdrMetaData = new System.Windows.Forms.ColumnHeader();
			this.colHdrAvgPktSze = new System.Windows.Forms.ColumnHeader();
			this.colHdrActivity = new System.Windows.Forms.ColumnHeader();
			this.colHdrDataAvailable = new System.Windows.Forms.ColumnHeader();
			this.contextMenu = new System.Windows.Forms.ContextMenu();
			this.mniCustomData = new System.Windows.Forms.MenuItem();
			this.mniGettingHelp = new System.Windows.Forms.MenuItem();
			this.mniMangoTutorials = new System.Windows.Forms.MenuItem();
			this.listViewDetails = new System.Windows.Forms.ListView();
			this.colHdrLhpe = new System.Windows.Forms.ColumnHeader();
			this.colHdrBStatus = new System.Windows.Forms.ColumnHeader();
			this.colHdrPeerData = new System.Windows.Forms.ColumnHeader();
			this.imageListNetworks = new System.Windows.Forms.ImageList(this.components);
			this.gbxNetworkDetails = new System.Windows.Forms.GroupBox();
			this.tbxCustomData = new System.Windows.Forms.TextBox();
			this.gbxCustomData = new System.Windows.Forms.GroupBox();
			this.picDataFulnessPanel = new System.Windows.Forms.Panel();
			this.btnRefresh = new System.Windows.Forms.Button();
			this.mainMenu = new System.Windows.Forms.MainMenu();
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mniPopulateNetworks = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mniMangoHomePage = new System.Windows.Forms.MenuItem();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.gbxNetworkDetails.SuspendLayout();
			this.gbxCustomData.SuspendLayout();
			this.picDataFulnessPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblMangoDiagnostics
			// 
			this.lblMangoDiagnostics.AccessibleDescription = resources.GetString("lblMangoDiagnostics.AccessibleDescription");
			this.lblMangoDiagnostics.AccessibleName = resources.GetString("lblMangoDiagnostics.AccessibleName");
			this.lblMangoDiagnostics.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("lblMangoDiagnostics.Anchor")));
			this.lblMangoDiagnostics.AutoSize = ((bool)(resources.GetObject("lblMangoDiagnostics.AutoSize")));
			this.lblMangoDiagnostics.BackColor = System.Drawing.Color.Transparent;
			this.lblMangoDiagnostics.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("lblMangoDiagnostics.Dock")));
			this.lblMangoDiagnostics.Enabled = ((bool)(resources.GetObject("lblMangoDiagnostics.Enabled")));
			this.lblMangoDiagnostics.Font = ((System.Drawing.Font)(resources.GetObject("lblMangoDiagnostics.Font")));
			this.lblMangoDiagnostics.ForeColor = System.Drawing.Color.Black;
			this.lblMangoDiagnostics.Image = ((System.Drawing.Image)(resources.GetObject("lblMangoDiagnostics.Image")));
			this.lblMangoDiagnostics.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblMangoDiagnostics.ImageAlign")));
			this.lblMangoDiagnostics.ImageIndex = ((int)(resources.GetObject("lblMangoDiagnostics.ImageIndex")));
			this.lblMangoDiagnostics.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("lblMangoDiagnostics.ImeMode")));
			this.lblMangoDiagnostics.Location = ((System.Drawing.Point)(resources.GetObject("lblMangoDiagnostics.Location")));
			this.lblMangoDiagnostics.Name = "lblMangoDiagnostics";
			this.lblMangoDiagnostics.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("lblMangoDiagnostics.RightToLeft")));
			this.lblMangoDiagnostics.Size = ((System.Drawing.Size)(resources.GetObject("lblMangoDiagnostics.Size")));
			this.lblMangoDiagnostics.TabIndex = ((int)(resources.GetObject("lblMangoDiagnostics.TabIndex")));
			this.lblMangoDiagnostics.Text = resources.GetString("lblMangoDiagnostics.Text");
			this.lblMangoDiagnostics.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("lblMangoDiagnostics.TextAlign")));
			this.lblMangoDiagnostics.Visible = ((bool)(resources.GetObject("lblMangoDiagnostics.Visible")));
			this.lblMangoDiagnostics.TextChanged += new System.EventHandler(this.lblMangoDiagnostics_TextChanged);
			// 
			// pictureBox1
			// 
			this.pictureBox1.AccessibleDescription = resources.GetString("pictureBox1.AccessibleDescription");
			this.pictureBox1.AccessibleName = resources.GetString("pictureBox1.AccessibleName");
			this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pictureBox1.Anchor")));
			this.pictureBox1.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox1.BackgroundImage")));
			this.pictureBox1.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pictureBox1.Dock")));
			this.pictureBox1.Enabled = ((bool)(resources.GetObject("pictureBox1.Enabled")));
			this.pictureBox1.Font = ((System.Drawing.Font)(resources.GetObject("pictureBox1.Font")));
			this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
			this.pictureBox1.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pictureBox1.ImeMode")));
			this.pictureBox1.Location = ((System.Drawing.Point)(resources.GetObject("pictureBox1.Location")));
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pictureBox1.RightToLeft")));
			this.pictureBox1.Size = ((System.Drawing.Size)(resources.GetObject("pictureBox1.Size")));
			this.pictureBox1.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pictureBox1.SizeMode")));
			this.pictureBox1.TabIndex = ((int)(resources.GetObject("pictureBox1.TabIndex")));
			this.pictureBox1.TabStop = false;
			this.pictureBox1.Text = resources.GetString("pictureBox1.Text");
			this.pictureBox1.Visible = ((bool)(resources.GetObject("pictureBox1.Visible")));
			this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
			// 
			// btnCloseAndReturn
			// 
			this.btnCloseAndReturn.AccessibleDescription = resources.GetString("btnCloseAndReturn.AccessibleDescription");
			this.btnCloseAndReturn.AccessibleName = resources.GetString("btnCloseAndReturn.AccessibleName");
			this.btnCloseAndReturn.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnCloseAndReturn.Anchor")));
			this.btnCloseAndReturn.BackColor = System.Drawing.SystemColors.Control;
			this.btnCloseAndReturn.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCloseAndReturn.BackgroundImage")));
			this.btnCloseAndReturn.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnCloseAndReturn.Dock")));
			this.btnCloseAndReturn.Enabled = ((bool)(resources.GetObject("btnCloseAndReturn.Enabled")));
			this.btnCloseAndReturn.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnCloseAndReturn.FlatStyle")));
			this.btnCloseAndReturn.Font = ((System.Drawing.Font)(resources.GetObject("btnCloseAndReturn.Font")));
			this.btnCloseAndReturn.Image = ((System.Drawing.Image)(resources.GetObject("btnCloseAndReturn.Image")));
			this.btnCloseAndReturn.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCloseAndReturn.ImageAlign")));
			this.btnCloseAndReturn.ImageIndex = ((int)(resources.GetObject("btnCloseAndReturn.ImageIndex")));
			this.btnCloseAndReturn.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnCloseAndReturn.ImeMode")));
			this.btnCloseAndReturn.Location = ((System.Drawing.Point)(resources.GetObject("btnCloseAndReturn.Location")));
			this.btnCloseAndReturn.Name = "btnCloseAndReturn";
			this.btnCloseAndReturn.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnCloseAndReturn.RightToLeft")));
			this.btnCloseAndReturn.Size = ((System.Drawing.Size)(resources.GetObject("btnCloseAndReturn.Size")));
			this.btnCloseAndReturn.TabIndex = ((int)(resources.GetObject("btnCloseAndReturn.TabIndex")));
			this.btnCloseAndReturn.Text = resources.GetString("btnCloseAndReturn.Text");
			this.btnCloseAndReturn.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnCloseAndReturn.TextAlign")));
			this.btnCloseAndReturn.Visible = ((bool)(resources.GetObject("btnCloseAndReturn.Visible")));
			this.btnCloseAndReturn.Click += new System.EventHandler(this.btnCloseAndReturn_Click);
			// 
			// listViewNetworkDetails
			// 
			this.listViewNetworkDetails.AccessibleDescription = resources.GetString("listViewNetworkDetails.AccessibleDescription");
			this.listViewNetworkDetails.AccessibleName = resources.GetString("listViewNetworkDetails.AccessibleName");
			this.listViewNetworkDetails.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listViewNetworkDetails.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listViewNetworkDetails.Alignment")));
			this.listViewNetworkDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listViewNetworkDetails.Anchor")));
			this.listViewNetworkDetails.BackColor = System.Drawing.Color.WhiteSmoke;
			this.listViewNetworkDetails.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listViewNetworkDetails.BackgroundImage")));
			this.listViewNetworkDetails.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listViewNetworkDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																																this.colHdrEntityID,
																																this.colHdrNetworkID,
																																this.colHdrNetworkPeers,
																																this.colHdrProcessor,
																																this.colHdrMetaData,
																																this.colHdrAvgPktSze,
																																this.colHdrActivity,
																																this.colHdrDataAvailable});
			this.listViewNetworkDetails.ContextMenu = this.contextMenu;
			this.listViewNetworkDetails.Cursor = System.Windows.Forms.Cursors.Hand;
			this.listViewNetworkDetails.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listViewNetworkDetails.Dock")));
			this.listViewNetworkDetails.Enabled = ((bool)(resources.GetObject("listViewNetworkDetails.Enabled")));
			this.listViewNetworkDetails.Font = ((System.Drawing.Font)(resources.GetObject("listViewNetworkDetails.Font")));
			this.listViewNetworkDetails.FullRowSelect = true;
			this.listViewNetworkDetails.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewNetworkDetails.HideSelection = false;
			this.listViewNetworkDetails.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listViewNetworkDetails.ImeMode")));
			this.listViewNetworkDetails.LabelWrap = ((bool)(resources.GetObject("listViewNetworkDetails.LabelWrap")));
			this.listViewNetworkDetails.Location = ((System.Drawing.Point)(resources.GetObject("listViewNetworkDetails.Location")));
			this.listViewNetworkDetails.MultiSelect = false;
			this.listViewNetworkDetails.Name = "listViewNetworkDetails";
			this.listViewNetworkDetails.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listViewNetworkDetails.RightToLeft")));
			this.listViewNetworkDetails.Size = ((System.Drawing.Size)(resources.GetObject("listViewNetworkDetails.Size")));
			this.listViewNetworkDetails.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewNetworkDetails.TabIndex = ((int)(resources.GetObject("listViewNetworkDetails.TabIndex")));
			this.listViewNetworkDetails.Text = resources.GetString("listViewNetworkDetails.Text");
			this.listViewNetworkDetails.View = System.Windows.Forms.View.Details;
			this.listViewNetworkDetails.Visible = ((bool)(resources.GetObject("listViewNetworkDetails.Visible")));
			this.listViewNetworkDetails.ItemActivate += new System.EventHandler(this.listViewNetworkDetails_ItemActivate);
			this.listViewNetworkDetails.SelectedIndexChanged += new System.EventHandler(this.listViewNetworkDetails_SelectedIndexChanged);
			// 
			// colHdrEntityID
			// 
			this.colHdrEntityID.Text = resources.GetString("colHdrEntityID.Text");
			this.colHdrEntityID.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colHdrEntityID.TextAlign")));
			this.colHdrEntityID.Width = ((int)(resources.GetObject("colHdrEntityID.Width")));
			// 
			// colHdrNetworkID
			// 
			this.colHdrNetworkID.Text = resources.GetString("colHdrNetworkID.Text");
			this.colHdrNetworkID.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colHdrNetworkID.TextAlign")));
			this.colHdrNetworkID.Width = ((int)(resources.GetObject("colHdrNetworkID.Width")));
			// 
			// colHdrNetworkPeers
			// 
			this.colHdrNetworkPeers.Text = resources.GetString("colHdrNetworkPeers.Text");
			this.colHdrNetworkPeers.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colHdrNetworkPeers.TextAlign")));
			this.colHdrNetworkPeers.Width = ((int)(resources.GetObject("colHdrNetworkPeers.Width")));
			// 
			// colHdrProcessor
			// 
			this.colHdrProcessor.Text = resources.GetString("colHdrProcessor.Text");
			this.colHdrProcessor.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colHdrProcessor.TextAlign")));
			this.colHdrProcessor.Width = ((int)(resources.GetObject("colHdrProcessor.Width")));
			// 
			// colHdrMetaData
			// 
			this.colHdrMetaData.Text = resources.GetString("colHdrMetaData.Text");
			this.colHdrMetaData.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colHdrMetaData.TextAlign")));
			this.colHdrMetaData.Width = ((int)(resources.GetObject("colHdrMetaData.Width")));
			// 
			// colHdrAvgPktSze
			// 
			this.colHdrAvgPktSze.Text = resources.GetString("colHdrAvgPktSze.Text");
			this.colHdrAvgPktSze.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colHdrAvgPktSze.TextAlign")));
			this.colHdrAvgPktSze.Width = ((int)(resources.GetObject("colHdrAvgPktSze.Width")));
			// 
			// colHdrActivity
			// 
			this.colHdrActivity.Text = resources.GetString("colHdrActivity.Text");
			this.colHdrActivity.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colHdrActivity.TextAlign")));
			this.colHdrActivity.Width = ((int)(resources.GetObject("colHdrActivity.Width")));
			// 
			// colHdrDataAvailable
			// 
			this.colHdrDataAvailable.Text = resources.GetString("colHdrDataAvailable.Text");
			this.colHdrDataAvailable.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colHdrDataAvailable.TextAlign")));
			this.colHdrDataAvailable.Width = ((int)(resources.GetObject("colHdrDataAvailable.Width")));
			// 
			// contextMenu
			// 
			this.contextMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																												this.mniCustomData,
																												this.mniGettingHelp,
																												this.mniMangoTutorials});
			this.contextMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("contextMenu.RightToLeft")));
			// 
			// mniCustomData
			// 
			this.mniCustomData.Enabled = ((bool)(resources.GetObject("mniCustomData.Enabled")));
			this.mniCustomData.Index = 0;
			this.mniCustomData.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mniCustomData.Shortcut")));
			this.mniCustomData.ShowShortcut = ((bool)(resources.GetObject("mniCustomData.ShowShortcut")));
			this.mniCustomData.Text = resources.GetString("mniCustomData.Text");
			this.mniCustomData.Visible = ((bool)(resources.GetObject("mniCustomData.Visible")));
			this.mniCustomData.Click += new System.EventHandler(this.mniCustomData_Click);
			// 
			// mniGettingHelp
			// 
			this.mniGettingHelp.Enabled = ((bool)(resources.GetObject("mniGettingHelp.Enabled")));
			this.mniGettingHelp.Index = 1;
			this.mniGettingHelp.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mniGettingHelp.Shortcut")));
			this.mniGettingHelp.ShowShortcut = ((bool)(resources.GetObject("mniGettingHelp.ShowShortcut")));
			this.mniGettingHelp.Text = resources.GetString("mniGettingHelp.Text");
			this.mniGettingHelp.Visible = ((bool)(resources.GetObject("mniGettingHelp.Visible")));
			this.mniGettingHelp.Click += new System.EventHandler(this.mniGettingHelp_Click);
			// 
			// mniMangoTutorials
			// 
			this.mniMangoTutorials.Enabled = ((bool)(resources.GetObject("mniMangoTutorials.Enabled")));
			this.mniMangoTutorials.Index = 2;
			this.mniMangoTutorials.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mniMangoTutorials.Shortcut")));
			this.mniMangoTutorials.ShowShortcut = ((bool)(resources.GetObject("mniMangoTutorials.ShowShortcut")));
			this.mniMangoTutorials.Text = resources.GetString("mniMangoTutorials.Text");
			this.mniMangoTutorials.Visible = ((bool)(resources.GetObject("mniMangoTutorials.Visible")));
			this.mniMangoTutorials.Click += new System.EventHandler(this.mniMangoTutorials_Click);
			// 
			// listViewDetails
			// 
			this.listViewDetails.AccessibleDescription = resources.GetString("listViewDetails.AccessibleDescription");
			this.listViewDetails.AccessibleName = resources.GetString("listViewDetails.AccessibleName");
			this.listViewDetails.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.listViewDetails.Alignment = ((System.Windows.Forms.ListViewAlignment)(resources.GetObject("listViewDetails.Alignment")));
			this.listViewDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("listViewDetails.Anchor")));
			this.listViewDetails.BackColor = System.Drawing.Color.WhiteSmoke;
			this.listViewDetails.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("listViewDetails.BackgroundImage")));
			this.listViewDetails.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.listViewDetails.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																													 this.colHdrLhpe,
																													 this.colHdrBStatus,
																													 this.colHdrPeerData});
			this.listViewDetails.Cursor = System.Windows.Forms.Cursors.Hand;
			this.listViewDetails.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("listViewDetails.Dock")));
			this.listViewDetails.Enabled = ((bool)(resources.GetObject("listViewDetails.Enabled")));
			this.listViewDetails.Font = ((System.Drawing.Font)(resources.GetObject("listViewDetails.Font")));
			this.listViewDetails.FullRowSelect = true;
			this.listViewDetails.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
			this.listViewDetails.HideSelection = false;
			this.listViewDetails.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("listViewDetails.ImeMode")));
			this.listViewDetails.LabelWrap = ((bool)(resources.GetObject("listViewDetails.LabelWrap")));
			this.listViewDetails.Location = ((System.Drawing.Point)(resources.GetObject("listViewDetails.Location")));
			this.listViewDetails.MultiSelect = false;
			this.listViewDetails.Name = "listViewDetails";
			this.listViewDetails.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("listViewDetails.RightToLeft")));
			this.listViewDetails.Size = ((System.Drawing.Size)(resources.GetObject("listViewDetails.Size")));
			this.listViewDetails.SmallImageList = this.imageListNetworks;
			this.listViewDetails.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewDetails.TabIndex = ((int)(resources.GetObject("listViewDetails.TabIndex")));
			this.listViewDetails.Text = resources.GetString("listViewDetails.Text");
			this.listViewDetails.View = System.Windows.Forms.View.Details;
			this.listViewDetails.Visible = ((bool)(resources.GetObject("listViewDetails.Visible")));
			this.listViewDetails.ItemActivate += new System.EventHandler(this.listViewDetails_ItemActivate);
			this.listViewDetails.SelectedIndexChanged += new System.EventHandler(this.listViewDetails_SelectedIndexChanged);
			// 
			// colHdrLhpe
			// 
			this.colHdrLhpe.Text = resources.GetString("colHdrLhpe.Text");
			this.colHdrLhpe.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colHdrLhpe.TextAlign")));
			this.colHdrLhpe.Width = ((int)(resources.GetObject("colHdrLhpe.Width")));
			// 
			// colHdrBStatus
			// 
			this.colHdrBStatus.Text = resources.GetString("colHdrBStatus.Text");
			this.colHdrBStatus.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colHdrBStatus.TextAlign")));
			this.colHdrBStatus.Width = ((int)(resources.GetObject("colHdrBStatus.Width")));
			// 
			// colHdrPeerData
			// 
			this.colHdrPeerData.Text = resources.GetString("colHdrPeerData.Text");
			this.colHdrPeerData.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("colHdrPeerData.TextAlign")));
			this.colHdrPeerData.Width = ((int)(resources.GetObject("colHdrPeerData.Width")));
			// 
			// imageListNetworks
			// 
			this.imageListNetworks.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.imageListNetworks.ImageSize = ((System.Drawing.Size)(resources.GetObject("imageListNetworks.ImageSize")));
			this.imageListNetworks.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListNetworks.ImageStream")));
			this.imageListNetworks.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// gbxNetworkDetails
			// 
			this.gbxNetworkDetails.AccessibleDescription = resources.GetString("gbxNetworkDetails.AccessibleDescription");
			this.gbxNetworkDetails.AccessibleName = resources.GetString("gbxNetworkDetails.AccessibleName");
			this.gbxNetworkDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gbxNetworkDetails.Anchor")));
			this.gbxNetworkDetails.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gbxNetworkDetails.BackgroundImage")));
			this.gbxNetworkDetails.Controls.Add(this.tbxCustomData);
			this.gbxNetworkDetails.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gbxNetworkDetails.Dock")));
			this.gbxNetworkDetails.Enabled = ((bool)(resources.GetObject("gbxNetworkDetails.Enabled")));
			this.gbxNetworkDetails.Font = ((System.Drawing.Font)(resources.GetObject("gbxNetworkDetails.Font")));
			this.gbxNetworkDetails.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gbxNetworkDetails.ImeMode")));
			this.gbxNetworkDetails.Location = ((System.Drawing.Point)(resources.GetObject("gbxNetworkDetails.Location")));
			this.gbxNetworkDetails.Name = "gbxNetworkDetails";
			this.gbxNetworkDetails.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gbxNetworkDetails.RightToLeft")));
			this.gbxNetworkDetails.Size = ((System.Drawing.Size)(resources.GetObject("gbxNetworkDetails.Size")));
			this.gbxNetworkDetails.TabIndex = ((int)(resources.GetObject("gbxNetworkDetails.TabIndex")));
			this.gbxNetworkDetails.TabStop = false;
			this.gbxNetworkDetails.Text = resources.GetString("gbxNetworkDetails.Text");
			this.gbxNetworkDetails.Visible = ((bool)(resources.GetObject("gbxNetworkDetails.Visible")));
			// 
			// tbxCustomData
			// 
			this.tbxCustomData.AccessibleDescription = resources.GetString("tbxCustomData.AccessibleDescription");
			this.tbxCustomData.AccessibleName = resources.GetString("tbxCustomData.AccessibleName");
			this.tbxCustomData.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("tbxCustomData.Anchor")));
			this.tbxCustomData.AutoSize = ((bool)(resources.GetObject("tbxCustomData.AutoSize")));
			this.tbxCustomData.BackColor = System.Drawing.Color.WhiteSmoke;
			this.tbxCustomData.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("tbxCustomData.BackgroundImage")));
			this.tbxCustomData.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tbxCustomData.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("tbxCustomData.Dock")));
			this.tbxCustomData.Enabled = ((bool)(resources.GetObject("tbxCustomData.Enabled")));
			this.tbxCustomData.Font = ((System.Drawing.Font)(resources.GetObject("tbxCustomData.Font")));
			this.tbxCustomData.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("tbxCustomData.ImeMode")));
			this.tbxCustomData.Location = ((System.Drawing.Point)(resources.GetObject("tbxCustomData.Location")));
			this.tbxCustomData.MaxLength = ((int)(resources.GetObject("tbxCustomData.MaxLength")));
			this.tbxCustomData.Multiline = ((bool)(resources.GetObject("tbxCustomData.Multiline")));
			this.tbxCustomData.Name = "tbxCustomData";
			this.tbxCustomData.PasswordChar = ((char)(resources.GetObject("tbxCustomData.PasswordChar")));
			this.tbxCustomData.ReadOnly = true;
			this.tbxCustomData.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("tbxCustomData.RightToLeft")));
			this.tbxCustomData.ScrollBars = ((System.Windows.Forms.ScrollBars)(resources.GetObject("tbxCustomData.ScrollBars")));
			this.tbxCustomData.Size = ((System.Drawing.Size)(resources.GetObject("tbxCustomData.Size")));
			this.tbxCustomData.TabIndex = ((int)(resources.GetObject("tbxCustomData.TabIndex")));
			this.tbxCustomData.Text = resources.GetString("tbxCustomData.Text");
			this.tbxCustomData.TextAlign = ((System.Windows.Forms.HorizontalAlignment)(resources.GetObject("tbxCustomData.TextAlign")));
			this.tbxCustomData.Visible = ((bool)(resources.GetObject("tbxCustomData.Visible")));
			this.tbxCustomData.WordWrap = ((bool)(resources.GetObject("tbxCustomData.WordWrap")));
			// 
			// gbxCustomData
			// 
			this.gbxCustomData.AccessibleDescription = resources.GetString("gbxCustomData.AccessibleDescription");
			this.gbxCustomData.AccessibleName = resources.GetString("gbxCustomData.AccessibleName");
			this.gbxCustomData.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("gbxCustomData.Anchor")));
			this.gbxCustomData.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("gbxCustomData.BackgroundImage")));
			this.gbxCustomData.Controls.Add(this.picDataFulnessPanel);
			this.gbxCustomData.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("gbxCustomData.Dock")));
			this.gbxCustomData.Enabled = ((bool)(resources.GetObject("gbxCustomData.Enabled")));
			this.gbxCustomData.Font = ((System.Drawing.Font)(resources.GetObject("gbxCustomData.Font")));
			this.gbxCustomData.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("gbxCustomData.ImeMode")));
			this.gbxCustomData.Location = ((System.Drawing.Point)(resources.GetObject("gbxCustomData.Location")));
			this.gbxCustomData.Name = "gbxCustomData";
			this.gbxCustomData.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("gbxCustomData.RightToLeft")));
			this.gbxCustomData.Size = ((System.Drawing.Size)(resources.GetObject("gbxCustomData.Size")));
			this.gbxCustomData.TabIndex = ((int)(resources.GetObject("gbxCustomData.TabIndex")));
			this.gbxCustomData.TabStop = false;
			this.gbxCustomData.Text = resources.GetString("gbxCustomData.Text");
			this.gbxCustomData.Visible = ((bool)(resources.GetObject("gbxCustomData.Visible")));
			// 
			// picDataFulnessPanel
			// 
			this.picDataFulnessPanel.AccessibleDescription = resources.GetString("picDataFulnessPanel.AccessibleDescription");
			this.picDataFulnessPanel.AccessibleName = resources.GetString("picDataFulnessPanel.AccessibleName");
			this.picDataFulnessPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("picDataFulnessPanel.Anchor")));
			this.picDataFulnessPanel.AutoScroll = ((bool)(resources.GetObject("picDataFulnessPanel.AutoScroll")));
			this.picDataFulnessPanel.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("picDataFulnessPanel.AutoScrollMargin")));
			this.picDataFulnessPanel.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("picDataFulnessPanel.AutoScrollMinSize")));
			this.picDataFulnessPanel.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("picDataFulnessPanel.BackgroundImage")));
			this.picDataFulnessPanel.Controls.Add(this.listViewNetworkDetails);
			this.picDataFulnessPanel.Controls.Add(this.listViewDetails);
			this.picDataFulnessPanel.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("picDataFulnessPanel.Dock")));
			this.picDataFulnessPanel.Enabled = ((bool)(resources.GetObject("picDataFulnessPanel.Enabled")));
			this.picDataFulnessPanel.Font = ((System.Drawing.Font)(resources.GetObject("picDataFulnessPanel.Font")));
			this.picDataFulnessPanel.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("picDataFulnessPanel.ImeMode")));
			this.picDataFulnessPanel.Location = ((System.Drawing.Point)(resources.GetObject("picDataFulnessPanel.Location")));
			this.picDataFulnessPanel.Name = "picDataFulnessPanel";
			this.picDataFulnessPanel.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("picDataFulnessPanel.RightToLeft")));
			this.picDataFulnessPanel.Size = ((System.Drawing.Size)(resources.GetObject("picDataFulnessPanel.Size")));
			this.picDataFulnessPanel.TabIndex = ((int)(resources.GetObject("picDataFulnessPanel.TabIndex")));
			this.picDataFulnessPanel.Text = resources.GetString("picDataFulnessPanel.Text");
			this.picDataFulnessPanel.Visible = ((bool)(resources.GetObject("picDataFulnessPanel.Visible")));
			// 
			// btnRefresh
			// 
			this.btnRefresh.AccessibleDescription = resources.GetString("btnRefresh.AccessibleDescription");
			this.btnRefresh.AccessibleName = resources.GetString("btnRefresh.AccessibleName");
			this.btnRefresh.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("btnRefresh.Anchor")));
			this.btnRefresh.BackColor = System.Drawing.SystemColors.Control;
			this.btnRefresh.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnRefresh.BackgroundImage")));
			this.btnRefresh.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("btnRefresh.Dock")));
			this.btnRefresh.Enabled = ((bool)(resources.GetObject("btnRefresh.Enabled")));
			this.btnRefresh.FlatStyle = ((System.Windows.Forms.FlatStyle)(resources.GetObject("btnRefresh.FlatStyle")));
			this.btnRefresh.Font = ((System.Drawing.Font)(resources.GetObject("btnRefresh.Font")));
			this.btnRefresh.Image = ((System.Drawing.Image)(resources.GetObject("btnRefresh.Image")));
			this.btnRefresh.ImageAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnRefresh.ImageAlign")));
			this.btnRefresh.ImageIndex = ((int)(resources.GetObject("btnRefresh.ImageIndex")));
			this.btnRefresh.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("btnRefresh.ImeMode")));
			this.btnRefresh.Location = ((System.Drawing.Point)(resources.GetObject("btnRefresh.Location")));
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("btnRefresh.RightToLeft")));
			this.btnRefresh.Size = ((System.Drawing.Size)(resources.GetObject("btnRefresh.Size")));
			this.btnRefresh.TabIndex = ((int)(resources.GetObject("btnRefresh.TabIndex")));
			this.btnRefresh.Text = resources.GetString("btnRefresh.Text");
			this.btnRefresh.TextAlign = ((System.Drawing.ContentAlignment)(resources.GetObject("btnRefresh.TextAlign")));
			this.btnRefresh.Visible = ((bool)(resources.GetObject("btnRefresh.Visible")));
			this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
			// 
			// mainMenu
			// 
			this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						this.mnuFile});
			this.mainMenu.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("mainMenu.RightToLeft")));
			// 
			// mnuFile
			// 
			this.mnuFile.Enabled = ((bool)(resources.GetObject("mnuFile.Enabled")));
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mniPopulateNetworks,
																					this.mnuHelp,
																					this.mniMangoHomePage});
			this.mnuFile.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuFile.Shortcut")));
			this.mnuFile.ShowShortcut = ((bool)(resources.GetObject("mnuFile.ShowShortcut")));
			this.mnuFile.Text = resources.GetString("mnuFile.Text");
			this.mnuFile.Visible = ((bool)(resources.GetObject("mnuFile.Visible")));
			// 
			// mniPopulateNetworks
			// 
			this.mniPopulateNetworks.Enabled = ((bool)(resources.GetObject("mniPopulateNetworks.Enabled")));
			this.mniPopulateNetworks.Index = 0;
			this.mniPopulateNetworks.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mniPopulateNetworks.Shortcut")));
			this.mniPopulateNetworks.ShowShortcut = ((bool)(resources.GetObject("mniPopulateNetworks.ShowShortcut")));
			this.mniPopulateNetworks.Text = resources.GetString("mniPopulateNetworks.Text");
			this.mniPopulateNetworks.Visible = ((bool)(resources.GetObject("mniPopulateNetworks.Visible")));
			this.mniPopulateNetworks.Click += new System.EventHandler(this.mniPopulateNetworks_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Enabled = ((bool)(resources.GetObject("mnuHelp.Enabled")));
			this.mnuHelp.Index = 1;
			this.mnuHelp.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mnuHelp.Shortcut")));
			this.mnuHelp.ShowShortcut = ((bool)(resources.GetObject("mnuHelp.ShowShortcut")));
			this.mnuHelp.Text = resources.GetString("mnuHelp.Text");
			this.mnuHelp.Visible = ((bool)(resources.GetObject("mnuHelp.Visible")));
			// 
			// mniMangoHomePage
			// 
			this.mniMangoHomePage.Enabled = ((bool)(resources.GetObject("mniMangoHomePage.Enabled")));
			this.mniMangoHomePage.Index = 2;
			this.mniMangoHomePage.Shortcut = ((System.Windows.Forms.Shortcut)(resources.GetObject("mniMangoHomePage.Shortcut")));
			this.mniMangoHomePage.ShowShortcut = ((bool)(resources.GetObject("mniMangoHomePage.ShowShortcut")));
			this.mniMangoHomePage.Text = resources.GetString("mniMangoHomePage.Text");
			this.mniMangoHomePage.Visible = ((bool)(resources.GetObject("mniMangoHomePage.Visible")));
			this.mniMangoHomePage.Click += new System.EventHandler(this.mniMangoHomePage_Click);
			// 
			// pictureBox2
			// 
			this.pictureBox2.AccessibleDescription = resources.GetString("pictureBox2.AccessibleDescription");
			this.pictureBox2.AccessibleName = resources.GetString("pictureBox2.AccessibleName");
			this.pictureBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(resources.GetObject("pictureBox2.Anchor")));
			this.pictureBox2.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox2.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pictureBox2.BackgroundImage")));
			this.pictureBox2.Dock = ((System.Windows.Forms.DockStyle)(resources.GetObject("pictureBox2.Dock")));
			this.pictureBox2.Enabled = ((bool)(resources.GetObject("pictureBox2.Enabled")));
			this.pictureBox2.Font = ((System.Drawing.Font)(resources.GetObject("pictureBox2.Font")));
			this.pictureBox2.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox2.Image")));
			this.pictureBox2.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("pictureBox2.ImeMode")));
			this.pictureBox2.Location = ((System.Drawing.Point)(resources.GetObject("pictureBox2.Location")));
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("pictureBox2.RightToLeft")));
			this.pictureBox2.Size = ((System.Drawing.Size)(resources.GetObject("pictureBox2.Size")));
			this.pictureBox2.SizeMode = ((System.Windows.Forms.PictureBoxSizeMode)(resources.GetObject("pictureBox2.SizeMode")));
			this.pictureBox2.TabIndex = ((int)(resources.GetObject("pictureBox2.TabIndex")));
			this.pictureBox2.TabStop = false;
			this.pictureBox2.Text = resources.GetString("pictureBox2.Text");
			this.pictureBox2.Visible = ((bool)(resources.GetObject("pictureBox2.Visible")));
			// 
			// DiagNetwork
			// 
			this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
			this.AccessibleName = resources.GetString("$this.AccessibleName");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScaleBaseSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScaleBaseSize")));
			this.AutoScroll = ((bool)(resources.GetObject("$this.AutoScroll")));
			this.AutoScrollMargin = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMargin")));
			this.AutoScrollMinSize = ((System.Drawing.Size)(resources.GetObject("$this.AutoScrollMinSize")));
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("$this.BackgroundImage")));
			this.ClientSize = ((System.Drawing.Size)(resources.GetObject("$this.ClientSize")));
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.btnRefresh);
			this.Controls.Add(this.gbxCustomData);
			this.Controls.Add(this.gbxNetworkDetails);
			this.Controls.Add(this.lblMangoDiagnostics);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.btnCloseAndReturn);
			this.Enabled = ((bool)(resources.GetObject("$this.Enabled")));
			this.Font = ((System.Drawing.Font)(resources.GetObject("$this.Font")));
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.ImeMode = ((System.Windows.Forms.ImeMode)(resources.GetObject("$this.ImeMode")));
			this.Location = ((System.Drawing.Point)(resources.GetObject("$this.Location")));
			this.MaximumSize = ((System.Drawing.Size)(resources.GetObject("$this.MaximumSize")));
			this.Menu = this.mainMenu;
			this.MinimumSize = ((System.Drawing.Size)(resources.GetObject("$this.MinimumSize")));
			this.Name = "DiagNetwork";
			this.RightToLeft = ((System.Windows.Forms.RightToLeft)(resources.GetObject("$this.RightToLeft")));
			this.ShowInTaskbar = false;
			this.StartPosition = ((System.Windows.Forms.FormStartPosition)(resources.GetObject("$this.StartPosition")));
			this.Text = resources.GetString("$this.Text");
			this.Resize += new System.EventHandler(this.frmDiagNetwork_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.DiagNetwork_Closing);
			this.SizeChanged += new System.EventHandler(this.frmDiagNetwork_SizeChanged);
			this.Load += new System.EventHandler(this.frmDiagNetwork_SizeChanged);
			this.gbxNetworkDetails.ResumeLayout(false);
			this.gbxCustomData.ResumeLayout(false);
			this.picDataFulnessPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// A true argument tints both list views and the text box, disables the buttons, the text
		/// box and the File menu, and shows pictureBox2. A false argument reverses all of this.
		/// </summary>
		private void showProgress(bool showProgress)
		{
			if(showProgress)
			{
				this.listViewNetworkDetails.BackColor = Color.LightGoldenrodYellow;
				this.listViewDetails.BackColor = Color.LightGoldenrodYellow;
				this.tbxCustomData.BackColor = Color.LightGoldenrodYellow;
			}
			else
			{
				this.listViewNetworkDetails.BackColor = Color.WhiteSmoke;
				this.listViewDetails.BackColor = Color.WhiteSmoke;
				this.tbxCustomData.BackColor = Color.WhiteSmoke;
			}
				btnCloseAndReturn.Enabled = !showProgress;
				btnRefresh.Enabled = !showProgress;
				tbxCustomData.Enabled = !showProgress;
				mnuFile.Enabled = !showProgress;
				pictureBox2.Visible = showProgress;
      // Without peer data the three context-menu items stay disabled whatever the argument is, so
      // none of them can be used before a peer list has been supplied.
      if(this.peerDetailsData == null)
      { 
      mniMangoTutorials.Enabled = false;
      mniGettingHelp.Enabled = false;
      mniCustomData.Enabled = false;
      	
      }
      else
      {
        mniMangoTutorials.Enabled = !showProgress;
				mniGettingHelp.Enabled = !showProgress;
				mniCustomData.Enabled = !showProgress;
      }
			
		}

    /// <summary>
    /// Process.Start hands the XML file to the shell, which opens it with its associated program.
    /// Exceptions are not caught here, so on failure the progress state stays on.
    /// </summary>
    public void ShowCustomData()
    {
      Process.Start(this.tempPath + @"\" + this.temporaryXMLCustomDataFileName);
      this.showProgress(false);
    }
   
    /// <summary>
    /// Needs networkDetailsData and diagNetworkMetaData set first. A null array or Hashtable
    /// throws, is caught, and the exception text is shown in a message box.
    /// </summary>
    public void PerformNetworkListViewRefresh()
    {
      try
      {
        this.Cursor = Cursors.WaitCursor;
        listViewNetworkDetails.Items.Clear();
        this.listViewNetworkDetails.Items.AddRange(networkDetailsData);
        // Only folderPath and tempPath are taken here. tempPath later locates the temporary XML
        // file.
        foreach(DictionaryEntry entry in this.diagNetworkMetaData)
        {
          switch(entry.Key.ToString())
          {
            case ("folderPath"):
              this.peerFilePath = entry.Value.ToString();
              break;
            case ("tempPath"):
              this.tempPath = entry.Value.ToString();
              break;
          }
        } 
        // bRememberPeer is still true while the peer refresh runs, so that refresh can reselect
        // the remembered peer. Only afterwards are the flag and the index reset.
        if(this.bRememberPeer)
        {
          this.PerformNetworkPeersListViewRefresh();
          this.bRememberPeer = false;
          this.indexOfSelectedPeer = 0 ;
        }
        else
        {   
            // With no remembered peer, the network list is locked until a peer refresh arrives.
            // This method does not call showProgress(false), so the busy look also stays until
            // then.
            this.networkClicked = true;
        }
      }
      catch(Exception e)
      {
        MessageBox.Show(e.ToString());
      }
      finally
      {
        this.Cursor = Cursors.Default;
      }
    }

    /// <summary>
    /// Rebuilds the peer list from peerDetailsData, or from placeholder rows when it is null. It
    /// then copies the named values into fields and controls, optionally reselects the remembered
    /// peer, and always ends by clearing the progress state.
    /// </summary>
    public void PerformNetworkPeersListViewRefresh()
    {
      try
      {
        this.Cursor = Cursors.WaitCursor;
				listViewDetails.Items.Clear();
        if(this.peerDetailsData != null)
          this.listViewDetails.Items.AddRange(this.peerDetailsData);
        else
        {
          // The blank first row marks the list as a placeholder. The peer selection handlers test
          // Items[0].Text for empty and then ignore clicks.
          this.listViewDetails.Items.Add(string.Empty);
          this.listViewDetails.Items.Add("Click Refresh to retrieve network data");
          this.listViewDetails.Items.Add("for this network.");
        }
        foreach(DictionaryEntry entry in this.diagNetworkMetaData)
        {
          switch(entry.Key.ToString())
          {
            case ("chk_IP_NAT_OBJECTS"):
              this.chk_IP_NAT_OBJECTS = entry.Value.ToString();
              break;
            case ("chk_IP_UPNP"):
              this.chk_IP_UPNP = entry.Value.ToString();
              break;
            case ("customData"):
              this.customData = entry.Value.ToString();
              break;
            case ("lblNUMPEERS"):
              this.gbxNetworkDetails.Text = entry.Value.ToString();
              break;
            case ("tbxDETAILS"):
              this.tbxCustomData.Text= entry.Value.ToString();
              break;
          }
        }
        // The remembered peer is reselected only if its index still exists. For example, index 4
        // in a list that now has 3 rows selects nothing and leaves bRememberPeer set; the calling
        // network refresh then clears it.
        if(this.bRememberPeer)
        {
          if(this.indexOfSelectedPeer < this.listViewDetails.Items.Count)
          {
            this.listViewDetails.Focus();
            this.listViewDetails.Items[this.indexOfSelectedPeer].Focused = true;
            // Setting Selected can raise SelectedIndexChanged before the direct ItemActivate call.
            // Whichever handler runs first records the peer and sets peerClicked, and the other
            // then sees the flag and does nothing.
            this.listViewDetails.Items[this.indexOfSelectedPeer].Selected = true;
            this.listViewDetails_ItemActivate(listViewDetails, new EventArgs());
            this.indexOfSelectedPeer = 0;
            this.bRememberPeer = false;
          }
        }
        // Releases the network list so a new network can be chosen.
        this.networkClicked = false;
        // Each context-menu item is enabled only when its target string is non-empty.
        this.mniCustomData.Enabled = !(this.chk_IP_NAT_OBJECTS==null || 
                                      this.chk_IP_NAT_OBJECTS==string.Empty) ;
        this.mniGettingHelp.Enabled = !(this.chk_IP_UPNP==null || 
                                          this.chk_IP_UPNP==string.Empty);
        this.mniMangoTutorials.Enabled  = !(this.customData==null || 
                                        this.customData==string.Empty);
      }
      catch(Exception e)
      {
        MessageBox.Show(e.ToString());
      }
      finally
      {
        this.Cursor = Cursors.Default;
        this.showProgress(false);
      }
    }
    
    /// <summary>
    /// Updates only the group-box caption and the details text from lblNUMPEERS and tbxDETAILS.
    /// Clearing peerClicked then allows another peer to be picked.
    /// </summary>
    public void PerformDetailsRefresh()
    {
      try
      {
        this.Cursor = Cursors.WaitCursor;
        
        foreach(DictionaryEntry entry in this.diagNetworkMetaData)
        {
          switch(entry.Key.ToString())
          { 
            case ("lblNUMPEERS"):
              this.gbxNetworkDetails.Text = entry.Value.ToString();
              break;
            case ("tbxDETAILS"):
              this.tbxCustomData.Text= entry.Value.ToString();
              break;
          }
        }
        this.peerClicked = false;
      }
      catch(Exception exc)
      {
        MessageBox.Show(exc.ToString());
      }
      finally
      {
        this.Cursor = Cursors.Default;
        this.showProgress(false);
      }
    }
    
    /// <summary>
    /// Draws the label's text onto pictureBox1 through a helper. Any exception during painting is
    /// swallowed so that painting goes on.
    /// </summary>
    private void pictureBox1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
    {
      try
      {
        BELDADEX.GuiUtilities.DrawLabelOnPictureBox(this, this.lblMangoDiagnostics, this.pictureBox1, e.Graphics);
      }
      catch
      {
      }
    }

    /// <summary>
    /// Runs on every close path (the button, the home-page menu item and the window's own close)
    /// and sets the abort flag on the shared sync engine's diagnostics wrapper.
    /// </summary>
    private void DiagNetwork_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
      SyncInfo.Instance.SyncEngine.diagnosticsWrapper.bAbortOperation = true;
    }

    /// <summary>
    /// Repaints pictureBox1 so the drawn label follows text changes.
    /// </summary>
    private void lblMangoDiagnostics_TextChanged(object sender, System.EventArgs e)
    {
      try
      {
        this.pictureBox1.Refresh();
      }
      catch
      {
      }
    }

    private void frmDiagNetwork_Resize(object sender, EventArgs e)
    {
      this.frmDiagNetwork_SizeChanged(sender, e);
    }

    /// <summary>
    /// Also wired to Load. It sets the column widths as fractions of each list view's current
    /// width, then splits the panel between the two views. It also sets showProgress(true) and
    /// populateNetworksListView, so every load or resize asks for the networks again and stays busy
    /// until a refresh arrives.
    /// </summary>
    private void frmDiagNetwork_SizeChanged(object sender, EventArgs e)
    {
      try
      {
        this.showProgress(true);
        // The network fractions add up to 0.97. For an 800-pixel view this gives columns of 120,
        // 80, 96, 80, 80, 120, 120 and 80 pixels.
        this.listViewNetworkDetails.Columns[0].Width = Convert.ToInt32(this.listViewNetworkDetails.Width * 0.15);
        this.listViewNetworkDetails.Columns[1].Width = Convert.ToInt32(this.listViewNetworkDetails.Width * 0.10);
        this.listViewNetworkDetails.Columns[2].Width = Convert.ToInt32(this.listViewNetworkDetails.Width * 0.12);
        this.listViewNetworkDetails.Columns[3].Width = Convert.ToInt32(this.listViewNetworkDetails.Width * 0.10);
        this.listViewNetworkDetails.Columns[4].Width = Convert.ToInt32(this.listViewNetworkDetails.Width * 0.10);
        this.listViewNetworkDetails.Columns[5].Width = Convert.ToInt32(this.listViewNetworkDetails.Width * 0.15);
        this.listViewNetworkDetails.Columns[6].Width = Convert.ToInt32(this.listViewNetworkDetails.Width * 0.15);
        this.listViewNetworkDetails.Columns[7].Width = Convert.ToInt32(this.listViewNetworkDetails.Width * 0.10);

        this.listViewDetails.Columns[0].Width = Convert.ToInt32(this.listViewDetails.Width * 0.45);
        this.listViewDetails.Columns[1].Width = Convert.ToInt32(this.listViewDetails.Width * 0.25);
        this.listViewDetails.Columns[2].Width = Convert.ToInt32(this.listViewDetails.Width * 0.27);
        
        // The columns above are computed from the widths before this resize. For a 1000-pixel
        // panel, the network view becomes 627 pixels and the peer view 366 pixels, placed at x =
        // 637 (10 pixels past the network view).
        this.listViewNetworkDetails.Width = Convert.ToInt32(this.picDataFulnessPanel.Width * 0.6268);
        this.listViewDetails.Width = Convert.ToInt32(this.picDataFulnessPanel.Width * 0.3662);
        this.listViewDetails.Location = new Point(this.listViewNetworkDetails.Width + 10, this.listViewDetails.Location.Y);
        this.gbxNetworkDetails.Text = "Peers in Network";
        this.listViewDetails.Columns[0].Text = "Peer ID";
        this.populateNetworksListView = true;
      }
      catch(Exception exc)
      {
        MessageBox.Show(exc.ToString());
      }
    }
    
    private void frmDiagNetwork_Load(object sender, System.EventArgs e)
    {
    
    }

    /// <summary>
    /// The first step removes the SelectedIndexChanged handler, and that handler removes this one.
    /// Whichever fires first detaches the other for good, so each click is processed once.
    /// </summary>
    private void listViewNetworkDetails_ItemActivate(object sender, System.EventArgs e)
    {
      this.listViewNetworkDetails.SelectedIndexChanged -= new EventHandler(listViewNetworkDetails_SelectedIndexChanged);
      try
      {
        // While a network request is pending, clicks are ignored. With nothing selected the method
        // returns before showing progress, and a null Tag throws and lands in the message box.
        if(!this.networkClicked)
        {
          ListView lv = (ListView)sender;
          if(lv.SelectedItems.Count > 0)
          {
            this.selectedNetworkID = lv.SelectedItems[0].Tag.ToString();
            this.indexOfSelectedNetwork = lv.SelectedItems[0].Index;
          }
          else
            return;
          this.showProgress(true);
          // Choosing a different network drops the remembered peer.
          if(this.bRememberPeer)
          {
            this.indexOfSelectedPeer = 0;
            this.bRememberPeer = false;
          }
          this.networkClicked = true;
        }
      }
      catch(Exception exc)
      {
        MessageBox.Show(exc.ToString());
      }
    }

    /// <summary>
    /// Mirrors the network handler for the peer list. On an empty list, Items[0] throws and the
    /// exception text is shown in a message box.
    /// </summary>
    private void listViewDetails_ItemActivate(object sender, System.EventArgs e)
    {
      this.listViewDetails.SelectedIndexChanged -= new EventHandler(listViewDetails_SelectedIndexChanged);
      try
      {
       if(!this.peerClicked)
        {
          ListView lv = (ListView)sender;
					// A blank first row means the list holds the placeholder rows, so the click is
					// ignored.
					if(!lv.Items[0].Text.Equals(string.Empty))
					{
						if(lv.SelectedItems.Count > 0)
						{
							this.selectedPeerID = lv.SelectedItems[0].Tag.ToString();
							this.indexOfSelectedPeer = lv.SelectedItems[0].Index;
							this.showProgress(true);
							this.peerClicked = true;
						}
					}
  			}
      }
      catch(Exception exc)
      {
        MessageBox.Show(exc.ToString());
      }
    }

    /// <summary>
    /// Same logic as listViewNetworkDetails_ItemActivate, but this one detaches ItemActivate
    /// instead.
    /// </summary>
    private void listViewNetworkDetails_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      this.listViewNetworkDetails.ItemActivate -= new EventHandler(listViewNetworkDetails_ItemActivate);
      try
      {
        if(!this.networkClicked)
        {
          ListView lv = (ListView)sender;
          if(lv.SelectedItems.Count > 0)
          {
            this.selectedNetworkID = lv.SelectedItems[0].Tag.ToString();
            this.indexOfSelectedNetwork = lv.SelectedItems[0].Index;
          }
          else
            return;
          this.showProgress(true);
          if(this.bRememberPeer)
          {
            this.indexOfSelectedPeer = 0;
            this.bRememberPeer = false;
          }
          this.networkClicked = true;
        }
      }
      catch(Exception exc)
      {
        MessageBox.Show(exc.ToString());
      }
    }

    /// <summary>
    /// Same logic as listViewDetails_ItemActivate, but this one detaches ItemActivate instead.
    /// </summary>
    private void listViewDetails_SelectedIndexChanged(object sender, System.EventArgs e)
    {
      this.listViewDetails.ItemActivate -= new EventHandler(listViewDetails_ItemActivate);
      try
      {
        if(!this.peerClicked)
        {
          ListView lv = (ListView)sender;
					if(!lv.Items[0].Text.Equals(string.Empty))
					{
						if(lv.SelectedItems.Count > 0)
						{
							this.selectedPeerID = lv.SelectedItems[0].Tag.ToString();
							this.indexOfSelectedPeer = lv.SelectedItems[0].Index;
							this.showProgress(true);
							this.peerClicked = true;
						}
					}
				}
      }
      catch(Exception exc)
      {
        MessageBox.Show(exc.ToString());
      }
    }
    
    /// <summary>
    /// Opens the target through the shell and ignores failures. The finally block still clears the
    /// progress state after the early return in the catch.
    /// </summary>
    private void mniCustomData_Click(object sender, EventArgs e)
    {
      try
      {
        this.showProgress(true);    
        Process.Start(this.chk_IP_NAT_OBJECTS);
      }
      catch
      {
        return;
      }
      finally
      {
        this.showProgress(false);
      }
    }

    /// <summary>
    /// Same pattern as mniCustomData_Click, using chk_IP_UPNP as the target.
    /// </summary>
    private void mniGettingHelp_Click(object sender, System.EventArgs e)
    {
      try
      {
        this.showProgress(true);
        Process.Start(this.chk_IP_UPNP);
      }
      catch
      {
        return;
      }
      finally
      {
        this.showProgress(false);
      }
    }

    /// <summary>
    /// Only raises the bShowCustomData flag and leaves the busy state on. ShowCustomData is the
    /// method here that clears it again.
    /// </summary>
    private void mniMangoTutorials_Click(object sender, EventArgs e)
    {
      try
      {
        this.showProgress(true);
        this.bShowCustomData = true;
      }
      catch
      {
      }
    }

    /// <summary>
    /// Clears all displayed data and resets the caption and column header. Setting
    /// populateNetworksListView and bRememberPeer makes the next network refresh chain into a peer
    /// refresh that reselects the previously chosen peer index.
    /// </summary>
    private void btnRefresh_Click(object sender, System.EventArgs e)
    {
      this.gbxNetworkDetails.Text = "Peers in Network";
      this.listViewDetails.Columns[0].Text = "Peer ID";
      this.showProgress(true);
      this.listViewNetworkDetails.Items.Clear();
      this.listViewDetails.Items.Clear();
      this.tbxCustomData.Text=string.Empty;
      this.populateNetworksListView = true;
      this.bRememberPeer = true;
    }

    /// <summary>
    /// Does exactly what btnRefresh_Click does.
    /// </summary>
    private void mniPopulateNetworks_Click(object sender, System.EventArgs e)
    {
      this.gbxNetworkDetails.Text = "Peers in Network";
      this.listViewDetails.Columns[0].Text = "Peer ID";
      this.showProgress(true);
      this.listViewNetworkDetails.Items.Clear();
      this.listViewDetails.Items.Clear();
      this.tbxCustomData.Text=string.Empty;
      this.populateNetworksListView = true;
      this.bRememberPeer = true;
    }

    /// <summary>
    /// Deletes the temporary XML file, if present, before closing. Close then raises Closing, which
    /// sets the abort flag.
    /// </summary>
    private void btnCloseAndReturn_Click(object sender, System.EventArgs e)
    {
      try
      {
        if(File.Exists(this.tempPath + @"\" + this.temporaryXMLCustomDataFileName))
        {
          BELVITOR.FileIO.RemoveFile(this.tempPath + @"\" + this.temporaryXMLCustomDataFileName);
        }
        this.Close();
      }
      catch(Exception exc)
      {
        MessageBox.Show(exc.ToString());
      }
    }

    /// <summary>
    /// Same steps as btnCloseAndReturn_Click, but any failure is swallowed silently instead of
    /// being shown.
    /// </summary>
    private void mniMangoHomePage_Click(object sender, EventArgs e)
    {
      try
      {
        if(File.Exists(this.tempPath + @"\" + this.temporaryXMLCustomDataFileName))
        {
          BELVITOR.FileIO.RemoveFile(this.tempPath + @"\" + this.temporaryXMLCustomDataFileName);
        }
        this.Close();
      }
      catch
      {
      }
    }

    /// <summary>
    /// Same open-link pattern as mniCustomData_Click.
    /// </summary>
    private void linkLblTest_LinkClicked(object sender,System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        this.showProgress(true);    
        Process.Start(this.chk_IP_NAT_OBJECTS);
      }
      catch
      {
        return;
      }
      finally
      {
        this.showProgress(false);
      }
    }

    private void linkLblUPNP_LinkClicked(object sender,System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        this.showProgress(true);    
        Process.Start(this.chk_IP_UPNP);
      }
      catch
      {
        return;
      }
      finally
      {
        this.showProgress(false);
      }
    }

    /// <summary>
    /// Like mniMangoTutorials_Click, it only raises bShowCustomData and leaves the progress state
    /// shown.
    /// </summary>
    private void linkLblNatObjDevelopment_LinkClicked(object sender,System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        this.showProgress(true);
        this.bShowCustomData = true;
      }
      catch
      {
        return;
      }
    }

    /// <summary>
    /// Same open-link pattern, using chk_IP_TEREDO as the target.
    /// </summary>
    private void linkLblTeredo_LinkClicked(object sender,System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        this.showProgress(true);    
        Process.Start(this.chk_IP_TEREDO);
      }
      catch
      {
        return;
      }
      finally
      {
        this.showProgress(false);
      }
    }

    /// <summary>
    /// Same open-link pattern, using chk_IP_AFTP as the target.
    /// </summary>
    private void linkLblAutoForwarder_LinkClicked(object sender,System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        this.showProgress(true);    
        Process.Start(this.chk_IP_AFTP);
      }
      catch
      {
        return;
      }
      finally
      {
        this.showProgress(false);
      }
    }

    /// <summary>
    /// Same open-link pattern, using homePageLink as the target.
    /// </summary>
    private void llblMangoHomePage_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
    {
      try
      {
        this.showProgress(true);    
        Process.Start(this.homePageLink);
      }
      catch
      {
        return;
      }
      finally
      {
        this.showProgress(false);
      }
    }

  }
}
