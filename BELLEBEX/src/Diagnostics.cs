/*
 * Implements a fixed-size diagnostics dialog that shows the program's configuration paths and peer
 * data, opens related files and folders with the desktop's opener, and starts further diagnostic
 * dialogs. On load, and again on every refresh, the form enters a busy state through
 * enableControls(true) and raises the peerInfoRequested flag. The paths, the metadata table and
 * the XML text arrive only through the public properties, because nothing in this class fills them
 * or clears that flag. PerformPeerInfoRefresh then copies those values into the read-only text
 * boxes and calls enableControls(false), which unlocks the controls. The XML viewer writes a
 * temporary file, and the Closed handler deletes it.
 */
using System;
using System.IO;
using System.Xml;
using System.Threading;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Diagnostics;
using BELDADEX;
using BELVITOR;
using Microsoft.Win32;


namespace BELLEBEX
{
	public class Diagnostics : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox picBox;
		private System.Windows.Forms.Label mainText;
		private System.Windows.Forms.Button exitButton;
		private System.Windows.Forms.Button exitButton2;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip myToolTip;
		private System.Windows.Forms.Button olSetButton;
		private System.Windows.Forms.Button olCheckFoldersButton;
		private System.Windows.Forms.LinkLabel readMeFileXML;
		private System.Windows.Forms.LinkLabel iniFile;
		private System.Windows.Forms.GroupBox groupControls;
		private System.Windows.Forms.GroupBox groupInfo;
		private System.Windows.Forms.LinkLabel legitimationsFile;
		private System.Windows.Forms.LinkLabel displayMeFile;
		private System.Windows.Forms.Label labPeerProgrammDir;
		private System.Windows.Forms.Label labApplIni;
		private System.Windows.Forms.Label labPeerDataDir;
		private System.Windows.Forms.Label labPeerVeltemex;
		private System.Windows.Forms.TextBox peerVeltemex;
		private System.Windows.Forms.TextBox peerDataPath;
		private System.Windows.Forms.TextBox peerAppPath;
		private System.Windows.Forms.LinkLabel refreshPIButton;
		private System.Windows.Forms.LinkLabel refPI;
		private System.Windows.Forms.Button refreshOLFolders;
		private System.Windows.Forms.GroupBox xmlMetaData;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem exitMenuItem;
		private System.Windows.Forms.MenuItem showOLMenuItem;
		private System.Windows.Forms.MenuItem readFromMDOnly;
		private System.Windows.Forms.MenuItem comMenuItem1;
		private System.Windows.Forms.MenuItem testMenuItem1;
		private System.Windows.Forms.MenuItem disableDispatchCtl;
		private System.Windows.Forms.Button checkEnvironmentButton;
		private System.Windows.Forms.PictureBox olMainStatus;
		private System.Windows.Forms.Button olValidCheckButton;
		private System.Windows.Forms.Button olRefreshButton;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.StatusBar statusBar1;
		/// <summary>
		/// The three sub-dialogs are created once with the form and shown again on each click, so
		/// any state they keep carries over between openings.
		/// </summary>
		private DiagNetwork diagNetwork = new DiagNetwork();
		private DiagCheckFolders diagCheckFolders = new DiagCheckFolders();
		private DiagValidateOLW diagValidateOLW = new DiagValidateOLW();
		private System.Windows.Forms.Label labTempDir;
		private System.Windows.Forms.Label labConfigDir;
		private System.Windows.Forms.TextBox confDir;
		private System.Windows.Forms.TextBox dataDir;
		private System.Windows.Forms.TextBox tempDir;
		/// <summary>
		/// displayXML reuses this document, and each LoadXml call replaces whatever an earlier call
		/// loaded.
		/// </summary>
		XmlDocument xmlDoc = new XmlDocument();
		/// <summary>
		/// Raw XML text shown by displayXML; it must be well-formed, or loading fails and the
		/// viewer does not open.
		/// </summary>
		private string xmlAll = string.Empty;
		private string notificationsPathValue = string.Empty;
		private string legitimationsPathValue = string.Empty;
		private string iniPathValue = string.Empty;
		private string peerPath = string.Empty;
		private string tempPathValue = string.Empty;
		private string configFolderPathValue = string.Empty;
		private string appPathValue = string.Empty;
		private string selectedNetworkIDBox = string.Empty;
		private string selectedPeerIDBox = string.Empty;
		private int orphanedOLFoldersCount;
		/// <summary>
		/// Raised by the Load handler and by refreshCircuit; no method in this class sets it back
		/// to false.
		/// </summary>
		private bool requestPeerInfo;
		/// <summary>
		/// May be null; PerformPeerInfoRefresh reads the keys "DemoUser", "P2PNOTIFICATIONS" and
		/// "IdentityPath" from it, and a missing key yields null from the Hashtable.
		/// </summary>
		private Hashtable hashOL;

		public Diagnostics ()
		{
			InitializeComponent();
			// Clears the status bar so it starts empty, whatever text InitializeComponent left.
			this.statusBar1.Text = "";
		}

		public int orphanedOLFolders
		{
			get {
				return orphanedOLFoldersCount;
			}
			set {
				orphanedOLFoldersCount = value;
			}
		}

		public string selectedNetworkID
		{
			get {
				return selectedNetworkIDBox;
			}
			set {
				selectedNetworkIDBox = value;
			}
		}

		public string selectedPeerID
		{
			get {
				return selectedPeerIDBox;
			}
			set {
				selectedPeerIDBox = value;
			}
		}

		public DiagNetwork oDiagNetwork
		{
			get {
				return diagNetwork;
			}
			set {
				diagNetwork = value;
			}
		}

		public DiagCheckFolders oDiagCheckFolders
		{
			get {
				return diagCheckFolders;
			}
			set {
				diagCheckFolders = value;
			}
		}

		public DiagValidateOLW oDiagValidateOLW
		{
			get {
				return diagValidateOLW;
			}
			set {
				diagValidateOLW = value;
			}
		}

		public bool peerInfoRequested
		{
			get {
				return requestPeerInfo;
			}
			set {
				requestPeerInfo = value;
			}
		}

		/// <summary>
		/// Setting this only stores the table; the boxes and the two derived paths change only when
		/// PerformPeerInfoRefresh runs.
		/// </summary>
		public Hashtable diagMetaData
		{
			get {
				return hashOL;
			}
			set {
				this.hashOL = value;
			}
		}

		public string notificationsPath
		{
			get {
				return notificationsPathValue;
			}
			set {
				notificationsPathValue = value;
			}
		}

		public string legitimationsPath
		{
			get {
				return legitimationsPathValue;
			}
			set {
				legitimationsPathValue = value;
			}
		}

		public string iniPath
		{
			get {
				return iniPathValue;
			}
			set {
				iniPathValue = value;
			}
		}

		public string peerFilePath
		{
			get {
				return peerPath;
			}
			set {
				peerPath = value;
			}
		}

		public string tempPath
		{
			get {
				return tempPathValue;
			}
			set {
				tempPathValue = value;
			}
		}

		public string configFolderPath
		{
			get {
				return configFolderPathValue;
			}
			set {
				configFolderPathValue = value;
			}
		}

		public string appPath
		{
			get {
				return appPathValue;
			}
			set {
				appPathValue = value;
			}
		}

		/// <summary>
		/// Expected to hold a complete XML document as a string, since displayXML passes it
		/// straight to LoadXml.
		/// </summary>
		public string strXMLAll
		{
			get {
				return xmlAll;
			}
			set {
				xmlAll = value;
			}
		}

		// Überschreibt das Löschen (Aufräumen nicht verwendeter Ressourcen).
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		#region Vom Windows Form-Designer generierter Code

		/// <summary>
		/// Some handlers do not match their controls' names or captions. exitButton2 and
		/// readFromMDOnly both open the network dialog; olSetButton opens the DiagCheckFolders
		/// dialog; olCheckFoldersButton only shows a message box; refreshPIButton opens the
		/// configuration folder; refPI launches appPath; olRefreshButton runs checkAuth.
		/// disableDispatchCtl carries the F5 shortcut for refreshing.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Diagnostics));
			this.picBox = new System.Windows.Forms.PictureBox();
			this.mainText = new System.Windows.Forms.Label();
			this.exitButton = new System.Windows.Forms.Button();
			this.exitButton2 = new System.Windows.Forms.Button();
			this.myToolTip = new System.Windows.Forms.ToolTip(this.components);
			this.refreshPIButton = new System.Windows.Forms.LinkLabel();
			this.olSetButton = new System.Windows.Forms.Button();
			this.checkEnvironmentButton = new System.Windows.Forms.Button();
			this.olCheckFoldersButton = new System.Windows.Forms.Button();
			this.olValidCheckButton = new System.Windows.Forms.Button();
			this.refreshOLFolders = new System.Windows.Forms.Button();
			this.groupControls = new System.Windows.Forms.GroupBox();
			this.refPI = new System.Windows.Forms.LinkLabel();
			this.groupInfo = new System.Windows.Forms.GroupBox();
			this.labConfigDir = new System.Windows.Forms.Label();
			this.confDir = new System.Windows.Forms.TextBox();
			this.labTempDir = new System.Windows.Forms.Label();
			this.tempDir = new System.Windows.Forms.TextBox();
			this.labApplIni = new System.Windows.Forms.Label();
			this.peerDataPath = new System.Windows.Forms.TextBox();
			this.peerAppPath = new System.Windows.Forms.TextBox();
			this.labPeerProgrammDir = new System.Windows.Forms.Label();
			this.labPeerDataDir = new System.Windows.Forms.Label();
			this.labPeerVeltemex = new System.Windows.Forms.Label();
			this.peerVeltemex = new System.Windows.Forms.TextBox();
			this.dataDir = new System.Windows.Forms.TextBox();
			this.iniFile = new System.Windows.Forms.LinkLabel();
			this.legitimationsFile = new System.Windows.Forms.LinkLabel();
			this.displayMeFile = new System.Windows.Forms.LinkLabel();
			this.readMeFileXML = new System.Windows.Forms.LinkLabel();
			this.xmlMetaData = new System.Windows.Forms.GroupBox();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.readFromMDOnly = new System.Windows.Forms.MenuItem();
			this.testMenuItem1 = new System.Windows.Forms.MenuItem();
			this.comMenuItem1 = new System.Windows.Forms.MenuItem();
			this.exitMenuItem = new System.Windows.Forms.MenuItem();
			this.showOLMenuItem = new System.Windows.Forms.MenuItem();
			this.disableDispatchCtl = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.olRefreshButton = new System.Windows.Forms.Button();
			this.olMainStatus = new System.Windows.Forms.PictureBox();
			this.statusBar1 = new System.Windows.Forms.StatusBar();
			this.groupControls.SuspendLayout();
			this.groupInfo.SuspendLayout();
			this.xmlMetaData.SuspendLayout();
			this.SuspendLayout();
			//
			// picBox
			//
			this.picBox.Dock = System.Windows.Forms.DockStyle.Top;
			this.picBox.Image = ((System.Drawing.Image)(resources.GetObject("picBox.Image")));
			this.picBox.Location = new System.Drawing.Point(0, 0);
			this.picBox.Name = "picBox";
			this.picBox.Size = new System.Drawing.Size(738, 60);
			this.picBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
			this.picBox.TabIndex = 7;
			this.picBox.TabStop = false;
			this.picBox.Paint += new System.Windows.Forms.PaintEventHandler(this.picBox_Paint);
			//
			// mainText
			//
			this.mainText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.mainText.BackColor = System.Drawing.Color.Transparent;
			this.mainText.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.mainText.ForeColor = System.Drawing.Color.Black;
			this.mainText.Location = new System.Drawing.Point(16, 16);
			this.mainText.Name = "mainText";
			this.mainText.Size = new System.Drawing.Size(954, 26);
			this.mainText.TabIndex = 8;
			this.mainText.Text = "SyncopeNet Diagnostics";
			this.mainText.Visible = false;
			this.mainText.TextChanged += new System.EventHandler(this.mainText_TextChanged);
			//
			// exitButton
			//
			this.exitButton.BackColor = System.Drawing.SystemColors.Control;
			this.exitButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.exitButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.exitButton.Location = new System.Drawing.Point(648, 336);
			this.exitButton.Name = "exitButton";
			this.exitButton.Size = new System.Drawing.Size(80, 24);
			this.exitButton.TabIndex = 58;
			this.exitButton.Text = "Beenden";
			this.exitButton.Click += new System.EventHandler(this.exitButton_Click);
			//
			// exitButton2
			//
			this.exitButton2.BackColor = System.Drawing.SystemColors.Control;
			this.exitButton2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.exitButton2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.exitButton2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.exitButton2.Location = new System.Drawing.Point(16, 24);
			this.exitButton2.Name = "exitButton2";
			this.exitButton2.Size = new System.Drawing.Size(200, 24);
			this.exitButton2.TabIndex = 90;
			this.exitButton2.Text = "Netzwerkkonto";
			this.myToolTip.SetToolTip(this.exitButton2, "Zeigt Informationen über das aktuell angemeldete Netzwerkkonto.");
			this.exitButton2.Click += new System.EventHandler(this.showNetworkInfo);
			//
			// refreshPIButton
			//
			this.refreshPIButton.BackColor = System.Drawing.Color.WhiteSmoke;
			this.refreshPIButton.Enabled = false;
			this.refreshPIButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.refreshPIButton.Location = new System.Drawing.Point(16, 104);
			this.refreshPIButton.Name = "refreshPIButton";
			this.refreshPIButton.Size = new System.Drawing.Size(104, 16);
			this.refreshPIButton.TabIndex = 95;
			this.refreshPIButton.TabStop = true;
			this.refreshPIButton.Text = "Aktualisieren";
			this.refreshPIButton.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.refreshPIButton.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.openConfigFolder);
			//
			// olSetButton
			//
			this.olSetButton.BackColor = System.Drawing.SystemColors.Control;
			this.olSetButton.Enabled = false;
			this.olSetButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.olSetButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.olSetButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.olSetButton.Location = new System.Drawing.Point(232, 88);
			this.olSetButton.Name = "olSetButton";
			this.olSetButton.Size = new System.Drawing.Size(200, 24);
			this.olSetButton.TabIndex = 95;
			this.olSetButton.Text = "Datenbank-Konsistenz";
			this.olSetButton.Click += new System.EventHandler(this.olValidateWork);
			//
			// checkEnvironmentButton
			//
			this.checkEnvironmentButton.BackColor = System.Drawing.SystemColors.Control;
			this.checkEnvironmentButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.checkEnvironmentButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.checkEnvironmentButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.checkEnvironmentButton.Location = new System.Drawing.Point(16, 56);
			this.checkEnvironmentButton.Name = "checkEnvironmentButton";
			this.checkEnvironmentButton.Size = new System.Drawing.Size(200, 24);
			this.checkEnvironmentButton.TabIndex = 84;
			this.checkEnvironmentButton.Text = "Timer-Debug";
			this.myToolTip.SetToolTip(this.checkEnvironmentButton, "Prüft die Timer Intervalle.\r\nGrößere Intervalle verringern die Prozessorauslastu" +
				"ng.");
			this.checkEnvironmentButton.Click += new System.EventHandler(this.checkEnvironment);
			//
			// olCheckFoldersButton
			//
			this.olCheckFoldersButton.BackColor = System.Drawing.SystemColors.Control;
			this.olCheckFoldersButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.olCheckFoldersButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.olCheckFoldersButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.olCheckFoldersButton.Location = new System.Drawing.Point(232, 24);
			this.olCheckFoldersButton.Name = "olCheckFoldersButton";
			this.olCheckFoldersButton.Size = new System.Drawing.Size(200, 24);
			this.olCheckFoldersButton.TabIndex = 93;
			this.olCheckFoldersButton.Text = "Ordnerstruktur";
			this.olCheckFoldersButton.Click += new System.EventHandler(this.checkFolders);
			//
			// olValidCheckButton
			//
			this.olValidCheckButton.BackColor = System.Drawing.SystemColors.Control;
			this.olValidCheckButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.olValidCheckButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.olValidCheckButton.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.olValidCheckButton.Location = new System.Drawing.Point(16, 88);
			this.olValidCheckButton.Name = "olValidCheckButton";
			this.olValidCheckButton.Size = new System.Drawing.Size(200, 24);
			this.olValidCheckButton.TabIndex = 94;
			this.olValidCheckButton.Text = "Datenbank-Überprüfung";
			this.olValidCheckButton.Click += new System.EventHandler(this.olValidateCheck);
			//
			// refreshOLFolders
			//
			this.refreshOLFolders.BackColor = System.Drawing.SystemColors.Control;
			this.refreshOLFolders.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.refreshOLFolders.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.refreshOLFolders.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.refreshOLFolders.Location = new System.Drawing.Point(560, 336);
			this.refreshOLFolders.Name = "refreshOLFolders";
			this.refreshOLFolders.Size = new System.Drawing.Size(80, 24);
			this.refreshOLFolders.TabIndex = 106;
			this.refreshOLFolders.Text = "Aktualisieren";
			this.refreshOLFolders.Click += new System.EventHandler(this.refreshCircuit);
			//
			// groupControls
			//
			this.groupControls.BackColor = System.Drawing.Color.WhiteSmoke;
			this.groupControls.Controls.Add(this.olSetButton);
			this.groupControls.Controls.Add(this.olValidCheckButton);
			this.groupControls.Controls.Add(this.checkEnvironmentButton);
			this.groupControls.Controls.Add(this.exitButton2);
			this.groupControls.Controls.Add(this.olCheckFoldersButton);
			this.groupControls.Controls.Add(this.olRefreshButton);
			this.groupControls.Location = new System.Drawing.Point(280, 200);
			this.groupControls.Name = "groupControls";
			this.groupControls.Size = new System.Drawing.Size(448, 128);
			this.groupControls.TabIndex = 94;
			this.groupControls.TabStop = false;
			this.groupControls.Text = "Steuerung";
			//
			// refPI
			//
			this.refPI.BackColor = System.Drawing.Color.WhiteSmoke;
			this.refPI.Enabled = false;
			this.refPI.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.refPI.Location = new System.Drawing.Point(16, 88);
			this.refPI.Name = "refPI";
			this.refPI.Size = new System.Drawing.Size(88, 16);
			this.refPI.TabIndex = 96;
			this.refPI.TabStop = true;
			this.refPI.Text = "readOlFolders";
			this.refPI.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.refPI.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.refreshOLFolderList);
			//
			// groupInfo
			//
			this.groupInfo.BackColor = System.Drawing.Color.WhiteSmoke;
			this.groupInfo.Controls.Add(this.labConfigDir);
			this.groupInfo.Controls.Add(this.confDir);
			this.groupInfo.Controls.Add(this.labTempDir);
			this.groupInfo.Controls.Add(this.tempDir);
			this.groupInfo.Controls.Add(this.labApplIni);
			this.groupInfo.Controls.Add(this.labPeerProgrammDir);
			this.groupInfo.Controls.Add(this.labPeerDataDir);
			this.groupInfo.Controls.Add(this.labPeerVeltemex);
			this.groupInfo.Controls.Add(this.peerDataPath);
			this.groupInfo.Controls.Add(this.peerAppPath);
			this.groupInfo.Controls.Add(this.dataDir);
			this.groupInfo.Controls.Add(this.peerVeltemex);
			this.groupInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.groupInfo.Location = new System.Drawing.Point(8, 64);
			this.groupInfo.Name = "groupInfo";
			this.groupInfo.Size = new System.Drawing.Size(720, 128);
			this.groupInfo.TabIndex = 97;
			this.groupInfo.TabStop = false;
			this.groupInfo.Text = "Info";
			//
			// labConfigDir
			//
			this.labConfigDir.BackColor = System.Drawing.Color.WhiteSmoke;
			this.labConfigDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.labConfigDir.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labConfigDir.Location = new System.Drawing.Point(464, 88);
			this.labConfigDir.Name = "labConfigDir";
			this.labConfigDir.Size = new System.Drawing.Size(184, 24);
			this.labConfigDir.TabIndex = 101;
			this.labConfigDir.Text = "Konfiguration:";
			this.labConfigDir.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// confDir
			//
			this.confDir.BackColor = System.Drawing.Color.White;
			this.confDir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.confDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.confDir.Location = new System.Drawing.Point(664, 88);
			this.confDir.Name = "confDir";
			this.confDir.ReadOnly = true;
			this.confDir.Size = new System.Drawing.Size(40, 22);
			this.confDir.TabIndex = 102;
			this.confDir.Text = "";
			//
			// labTempDir
			//
			this.labTempDir.BackColor = System.Drawing.Color.WhiteSmoke;
			this.labTempDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.labTempDir.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labTempDir.Location = new System.Drawing.Point(16, 88);
			this.labTempDir.Name = "labTempDir";
			this.labTempDir.Size = new System.Drawing.Size(104, 24);
			this.labTempDir.TabIndex = 99;
			this.labTempDir.Text = "SNB_temp:";
			this.labTempDir.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// tempDir
			//
			this.tempDir.BackColor = System.Drawing.Color.White;
			this.tempDir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.tempDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.tempDir.Location = new System.Drawing.Point(128, 88);
			this.tempDir.Name = "tempDir";
			this.tempDir.ReadOnly = true;
			this.tempDir.Size = new System.Drawing.Size(320, 22);
			this.tempDir.TabIndex = 100;
			this.tempDir.Text = "";
			//
			// labApplIni
			//
			this.labApplIni.BackColor = System.Drawing.Color.WhiteSmoke;
			this.labApplIni.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.labApplIni.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labApplIni.Location = new System.Drawing.Point(16, 24);
			this.labApplIni.Name = "labApplIni";
			this.labApplIni.Size = new System.Drawing.Size(32, 24);
			this.labApplIni.TabIndex = 82;
			this.labApplIni.Text = "Ini:";
			this.labApplIni.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// peerDataPath
			//
			this.peerDataPath.BackColor = System.Drawing.Color.White;
			this.peerDataPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.peerDataPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.peerDataPath.Location = new System.Drawing.Point(128, 24);
			this.peerDataPath.Name = "peerDataPath";
			this.peerDataPath.ReadOnly = true;
			this.peerDataPath.Size = new System.Drawing.Size(320, 22);
			this.peerDataPath.TabIndex = 96;
			this.peerDataPath.Text = "";
			//
			// peerAppPath
			//
			this.peerAppPath.BackColor = System.Drawing.Color.White;
			this.peerAppPath.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.peerAppPath.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.peerAppPath.Location = new System.Drawing.Point(128, 56);
			this.peerAppPath.Name = "peerAppPath";
			this.peerAppPath.ReadOnly = true;
			this.peerAppPath.Size = new System.Drawing.Size(320, 22);
			this.peerAppPath.TabIndex = 98;
			this.peerAppPath.Text = "";
			//
			// labPeerProgrammDir
			//
			this.labPeerProgrammDir.BackColor = System.Drawing.Color.WhiteSmoke;
			this.labPeerProgrammDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.labPeerProgrammDir.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labPeerProgrammDir.Location = new System.Drawing.Point(16, 56);
			this.labPeerProgrammDir.Name = "labPeerProgrammDir";
			this.labPeerProgrammDir.Size = new System.Drawing.Size(48, 24);
			this.labPeerProgrammDir.TabIndex = 97;
			this.labPeerProgrammDir.Text = "SNB_app:";
			this.labPeerProgrammDir.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// labPeerDataDir
			//
			this.labPeerDataDir.BackColor = System.Drawing.Color.WhiteSmoke;
			this.labPeerDataDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.labPeerDataDir.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labPeerDataDir.Location = new System.Drawing.Point(464, 24);
			this.labPeerDataDir.Name = "labPeerDataDir";
			this.labPeerDataDir.Size = new System.Drawing.Size(152, 24);
			this.labPeerDataDir.TabIndex = 89;
			this.labPeerDataDir.Text = "SNB_data:";
			this.labPeerDataDir.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// labPeerVeltemex
			//
			this.labPeerVeltemex.BackColor = System.Drawing.Color.WhiteSmoke;
			this.labPeerVeltemex.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
			this.labPeerVeltemex.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.labPeerVeltemex.Location = new System.Drawing.Point(464, 56);
			this.labPeerVeltemex.Name = "labPeerVeltemex";
			this.labPeerVeltemex.Size = new System.Drawing.Size(152, 24);
			this.labPeerVeltemex.TabIndex = 91;
			this.labPeerVeltemex.Text = "Veltemex:";
			this.labPeerVeltemex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			//
			// peerVeltemex
			//
			this.peerVeltemex.BackColor = System.Drawing.Color.White;
			this.peerVeltemex.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.peerVeltemex.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.peerVeltemex.Location = new System.Drawing.Point(664, 56);
			this.peerVeltemex.Name = "peerVeltemex";
			this.peerVeltemex.ReadOnly = true;
			this.peerVeltemex.Size = new System.Drawing.Size(40, 22);
			this.peerVeltemex.TabIndex = 87;
			this.peerVeltemex.Text = "";
			//
			// dataDir
			//
			this.dataDir.BackColor = System.Drawing.Color.White;
			this.dataDir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.dataDir.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
			this.dataDir.Location = new System.Drawing.Point(664, 24);
			this.dataDir.Name = "dataDir";
			this.dataDir.ReadOnly = true;
			this.dataDir.Size = new System.Drawing.Size(40, 22);
			this.dataDir.TabIndex = 90;
			this.dataDir.Text = "";
			//
			// iniFile
			//
			this.iniFile.BackColor = System.Drawing.Color.WhiteSmoke;
			this.iniFile.Enabled = false;
			this.iniFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.iniFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.iniFile.LinkArea = new System.Windows.Forms.LinkArea(0, 18);
			this.iniFile.Location = new System.Drawing.Point(16, 40);
			this.iniFile.Name = "iniFile";
			this.iniFile.Size = new System.Drawing.Size(88, 16);
			this.iniFile.TabIndex = 102;
			this.iniFile.TabStop = true;
			this.iniFile.Text = "Ini-Datei öffnen";
			this.iniFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.iniFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.openIniFile);
			//
			// legitimationsFile
			//
			this.legitimationsFile.BackColor = System.Drawing.Color.WhiteSmoke;
			this.legitimationsFile.Enabled = false;
			this.legitimationsFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.legitimationsFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.legitimationsFile.LinkArea = new System.Windows.Forms.LinkArea(0, 25);
			this.legitimationsFile.Location = new System.Drawing.Point(16, 56);
			this.legitimationsFile.Name = "legitimationsFile";
			this.legitimationsFile.Size = new System.Drawing.Size(136, 16);
			this.legitimationsFile.TabIndex = 103;
			this.legitimationsFile.TabStop = true;
			this.legitimationsFile.Text = "Lizenzen";
			this.legitimationsFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.legitimationsFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.showLegitimations);
			//
			// displayMeFile
			//
			this.displayMeFile.BackColor = System.Drawing.Color.WhiteSmoke;
			this.displayMeFile.Enabled = false;
			this.displayMeFile.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.displayMeFile.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.displayMeFile.LinkArea = new System.Windows.Forms.LinkArea(0, 25);
			this.displayMeFile.Location = new System.Drawing.Point(16, 72);
			this.displayMeFile.Name = "displayMeFile";
			this.displayMeFile.Size = new System.Drawing.Size(136, 16);
			this.displayMeFile.TabIndex = 104;
			this.displayMeFile.TabStop = true;
			this.displayMeFile.Text = "Benachricht.-Vorlage";
			this.displayMeFile.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.displayMeFile.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.openDisplayMeFile);
			//
			// readMeFileXML
			//
			this.readMeFileXML.BackColor = System.Drawing.Color.WhiteSmoke;
			this.readMeFileXML.Enabled = false;
			this.readMeFileXML.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
			this.readMeFileXML.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.readMeFileXML.LinkArea = new System.Windows.Forms.LinkArea(0, 18);
			this.readMeFileXML.Location = new System.Drawing.Point(16, 24);
			this.readMeFileXML.Name = "readMeFileXML";
			this.readMeFileXML.Size = new System.Drawing.Size(88, 16);
			this.readMeFileXML.TabIndex = 101;
			this.readMeFileXML.TabStop = true;
			this.readMeFileXML.Text = "XML Metadaten anzeigen";
			this.readMeFileXML.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.readMeFileXML.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.displayXML);
			//
			// xmlMetaData
			//
			this.xmlMetaData.BackColor = System.Drawing.Color.WhiteSmoke;
			this.xmlMetaData.Controls.Add(this.readMeFileXML);
			this.xmlMetaData.Controls.Add(this.iniFile);
			this.xmlMetaData.Controls.Add(this.refreshPIButton);
			this.xmlMetaData.Controls.Add(this.refPI);
			this.xmlMetaData.Controls.Add(this.displayMeFile);
			this.xmlMetaData.Controls.Add(this.legitimationsFile);
			this.xmlMetaData.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.xmlMetaData.Location = new System.Drawing.Point(8, 200);
			this.xmlMetaData.Name = "xmlMetaData";
			this.xmlMetaData.Size = new System.Drawing.Size(264, 128);
			this.xmlMetaData.TabIndex = 105;
			this.xmlMetaData.TabStop = false;
			this.xmlMetaData.Text = "Protokolle";
			//
			// mainMenu1
			//
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.menuItem1});
			//
			// menuItem1
			//
			this.menuItem1.Index = 0;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
			this.readFromMDOnly,
			this.testMenuItem1,
			this.comMenuItem1,
			this.exitMenuItem,
			this.showOLMenuItem,
			this.disableDispatchCtl,
			this.menuItem2});
			this.menuItem1.Text = "PEER";
			//
			// readFromMDOnly
			//
			this.readFromMDOnly.Index = 0;
			this.readFromMDOnly.Text = "Netzwerkkonto";
			this.readFromMDOnly.Click += new System.EventHandler(this.showNetworkInfo);
			//
			// testMenuItem1
			//
			this.testMenuItem1.Enabled = false;
			this.testMenuItem1.Index = 1;
			this.testMenuItem1.Text = "Nicht verwendet";
			this.testMenuItem1.Click += new System.EventHandler(this.restartPeerRequest);
			//
			// comMenuItem1
			//
			this.comMenuItem1.Index = 2;
			this.comMenuItem1.Text = "Timer-Debug";
			this.comMenuItem1.Click += new System.EventHandler(this.checkEnvironment);
			//
			// exitMenuItem
			//
			this.exitMenuItem.Enabled = false;
			this.exitMenuItem.Index = 3;
			this.exitMenuItem.Text = "Nicht verwendet";
			this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
			//
			// showOLMenuItem
			//
			this.showOLMenuItem.Index = 4;
			this.showOLMenuItem.Text = "Ordner und MDB prüfen";
			//
			// disableDispatchCtl
			//
			this.disableDispatchCtl.Index = 5;
			this.disableDispatchCtl.Shortcut = System.Windows.Forms.Shortcut.F5;
			this.disableDispatchCtl.Text = "Aktualisieren";
			this.disableDispatchCtl.Click += new System.EventHandler(this.disableDispatchCtl_Click);
			//
			// menuItem2
			//
			this.menuItem2.Index = 6;
			this.menuItem2.Text = "Beenden";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			//
			// olRefreshButton
			//
			this.olRefreshButton.BackColor = System.Drawing.SystemColors.Control;
			this.olRefreshButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.olRefreshButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.olRefreshButton.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.olRefreshButton.Location = new System.Drawing.Point(232, 56);
			this.olRefreshButton.Name = "olRefreshButton";
			this.olRefreshButton.Size = new System.Drawing.Size(200, 24);
			this.olRefreshButton.TabIndex = 91;
			this.olRefreshButton.Text = "Netzwerkanmeldung";
			this.myToolTip.SetToolTip(this.olRefreshButton, "Lesezugriff auf die Netzwerkanmeldung prüfen");
			this.olRefreshButton.Click += new System.EventHandler(this.checkAuth);
			//
			// olMainStatus
			//
			this.olMainStatus.BackColor = System.Drawing.Color.Transparent;
			this.olMainStatus.Cursor = System.Windows.Forms.Cursors.Default;
			this.olMainStatus.Image = ((System.Drawing.Image)(resources.GetObject("olMainStatus.Image")));
			this.olMainStatus.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.olMainStatus.Location = new System.Drawing.Point(704, 8);
			this.olMainStatus.Name = "olMainStatus";
			this.olMainStatus.Size = new System.Drawing.Size(26, 26);
			this.olMainStatus.TabIndex = 107;
			this.olMainStatus.TabStop = false;
			this.olMainStatus.Visible = false;
			this.olMainStatus.VisibleChanged += new System.EventHandler(this.switchOLButtons);
			this.olMainStatus.Paint += new System.Windows.Forms.PaintEventHandler(this.olMainStatus_Paint);
			//
			// statusBar1
			//
			this.statusBar1.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.statusBar1.Location = new System.Drawing.Point(0, 368);
			this.statusBar1.Name = "statusBar1";
			this.statusBar1.Size = new System.Drawing.Size(738, 16);
			this.statusBar1.TabIndex = 108;
			//
			// Diagnostics
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
			this.AutoScaleBaseSize = new System.Drawing.Size(7, 15);
			this.BackColor = System.Drawing.Color.WhiteSmoke;
			this.ClientSize = new System.Drawing.Size(738, 384);
			this.Controls.Add(this.statusBar1);
			this.Controls.Add(this.olMainStatus);
			this.Controls.Add(this.xmlMetaData);
			this.Controls.Add(this.groupInfo);
			this.Controls.Add(this.groupControls);
			this.Controls.Add(this.exitButton);
			this.Controls.Add(this.mainText);
			this.Controls.Add(this.picBox);
			this.Controls.Add(this.refreshOLFolders);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.MinimizeBox = false;
			this.Name = "Diagnostics";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "SyncopeNet DorteBex";
			this.Load += new System.EventHandler(this.DiagnosticsForm_Load);
			this.Closed += new System.EventHandler(this.DiagnosticsForm_Close);
			this.groupControls.ResumeLayout(false);
			this.groupInfo.ResumeLayout(false);
			this.xmlMetaData.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		#region enableControls
		/// <summary>
		/// Switches between two states. True marks the form busy: the info boxes turn yellow,
		/// nearly every button, link, box and the whole PEER menu are disabled, and the status icon
		/// is shown. False restores the idle colours, clears the status bar and enables everything
		/// again.
		/// </summary>
		private void enableControls(bool isEnabled)
		{
			if (isEnabled) {
				this.tempDir.BackColor = Color.LightGoldenrodYellow;
				this.dataDir.BackColor = Color.LightGoldenrodYellow;
				this.peerVeltemex.BackColor = Color.LightGoldenrodYellow;
				this.peerDataPath.BackColor = Color.LightGoldenrodYellow;
				this.peerAppPath.BackColor = Color.LightGoldenrodYellow;
				this.confDir.BackColor = Color.LightGoldenrodYellow;
			}
			else {
				this.tempDir.BackColor = Color.WhiteSmoke;
				this.dataDir.BackColor = Color.WhiteSmoke;
				this.peerVeltemex.BackColor = Color.WhiteSmoke;
				this.peerDataPath.BackColor = Color.WhiteSmoke;
				this.peerAppPath.BackColor = Color.WhiteSmoke;
				this.confDir.BackColor = Color.WhiteSmoke;
				statusBar1.Text = "";
			}
			this.olCheckFoldersButton.Enabled = !isEnabled;
			this.olRefreshButton.Enabled = !isEnabled;
			this.exitButton.Enabled = !isEnabled;
			this.exitButton2.Enabled = !isEnabled;
			this.refreshOLFolders.Enabled = !isEnabled;
			this.checkEnvironmentButton.Enabled = false;
			this.olValidCheckButton.Enabled = !isEnabled;
			this.olSetButton.Enabled = !isEnabled;
			this.menuItem1.Enabled = !isEnabled;
			this.refPI.Enabled = !isEnabled;
			this.refreshPIButton.Enabled = !isEnabled;
			this.iniFile.Enabled = !isEnabled;
			this.legitimationsFile.Enabled = !isEnabled;
			this.displayMeFile.Enabled = !isEnabled;
			this.readMeFileXML.Enabled = !isEnabled;
			this.tempDir.Enabled = !isEnabled;
			this.dataDir.Enabled = !isEnabled;
			this.peerVeltemex.Enabled = !isEnabled;
			this.peerDataPath.Enabled = !isEnabled;
			this.peerAppPath.Enabled = !isEnabled;
			this.confDir.Enabled = !isEnabled;
			// Changing Visible raises VisibleChanged, which is wired to switchOLButtons, whose
			// body is empty.
			this.olMainStatus.Visible = isEnabled;
		}
		#endregion

		#region KillMe()

		public delegate void KillDelegate();

		/// <summary>
		/// Has the EventHandler signature so it can be attached to an event; it closes the form
		/// once and ignores both arguments.
		/// </summary>
		public void KillMe(Object myObject, EventArgs myEventArgs)
		{
			for (; ; ) {
				this.Close();
				break;
			}
			return;
		}

		#endregion

		public delegate void RefreshDelegate();

		/// <summary>
		/// Shows the paths and peer data the wrapper collected (diagMetaData, the path
		/// properties) and leaves the busy state.
		/// </summary>
		public void PerformPeerInfoRefresh()
		{
			// The boxes do not follow their field names. peerDataPath (label "Ini:") shows
			// iniPath, dataDir shows peerFilePath, peerAppPath shows appPath, tempDir shows
			// tempPath and confDir shows configFolderPath.
			this.peerDataPath.Text = this.iniPath;
			this.dataDir.Text = this.peerFilePath;
			this.peerAppPath.Text = this.appPath;
			this.tempDir.Text = this.tempPath;
			this.confDir.Text = this.configFolderPath;
			// With no metadata table, the Veltemex box and both file paths keep their earlier
			// values, so the licence and notification links open whatever path was set before.
			if (this.hashOL != null) {
				this.peerVeltemex.Text = (string)this.hashOL["DemoUser"];
				this.notificationsPath = (string)this.hashOL["P2PNOTIFICATIONS"];
				this.legitimationsPath = (string)this.hashOL["IdentityPath"];
			}
			enableControls(false);
		}

		#region picBox_Paint
		/// <summary>
		/// Draws the hidden mainText label onto the banner picture; any exception during painting
		/// is swallowed so that painting can continue.
		/// </summary>
		private void picBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			try {
				GuiUtilities.DrawLabelOnPictureBox(this, this.mainText, this.picBox, e.Graphics);
			}
			catch {
			}
		}
		#endregion

		#region mainText_TextChanged
		private void mainText_TextChanged(object sender, System.EventArgs e)
		{
			// Forces a repaint because the label's text reaches the screen only through
			// picBox_Paint.
			this.picBox.Refresh();
		}
		#endregion

		#region DiagnosticsForm_Load
		private void DiagnosticsForm_Load(object sender, System.EventArgs e)
		{
			// The form starts busy and stays that way until PerformPeerInfoRefresh is called.
			enableControls(true);
			peerInfoRequested = true;
		}
		#endregion

		#region checkEnvironment
		private void checkEnvironment(object sender, System.EventArgs e)
		{
			// Hands off to the sync engine on the shared SyncInfo singleton; this form keeps no
			// timer state of its own.
			SyncInfo.Instance.SyncEngine.ShowTimerDebug();
		}
		#endregion

		#region showNetworkInfo
		private void showNetworkInfo(object sender, System.EventArgs e)
		{
			// The sub-dialog opens only when SyncInfo reports Outlook as installed; otherwise a
			// message box appears.
			if (SyncInfo.Instance.OutlookInstalled) {
				DialogResult result = oDiagNetwork.ShowDialog();
			}
			else {
				DialogResult result = MessageBox.Show("");
			}
			// ShowDialog is modal, so this runs only after the sub-dialog or message box has
			// closed.
			statusBar1.Text = "";
		}
		#endregion

		#region olValidateCheck
		private void olValidateCheck(object sender, System.EventArgs e)
		{
			if (SyncInfo.Instance.OutlookInstalled) {
				DialogResult result = oDiagValidateOLW.ShowDialog();
			}
			else {
				DialogResult result = MessageBox.Show("");
			}
			statusBar1.Text = "";
		}
		#endregion

		#region olValidateWork
		private void olValidateWork(object sender, System.EventArgs e)
		{
			if (SyncInfo.Instance.OutlookInstalled) {
				DialogResult result = oDiagCheckFolders.ShowDialog();
			}
			else {
				DialogResult result = MessageBox.Show("");
			}
			statusBar1.Text = "";
		}
		#endregion

		#region checkFolders
		private void checkFolders(object sender, System.EventArgs e)
		{
			DialogResult result = MessageBox.Show("");
		}
		#endregion

		#region checkAuth
		private void checkAuth(object sender, System.EventArgs e)
		{
			DialogResult result = MessageBox.Show("");
		}
		#endregion

		#region openConfigFolder
		private void openConfigFolder(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// Each file-opening handler brackets the desktop's opener with busy and idle; the
			// opener does not throw, so the form always leaves its busy state.
			try {
				enableControls(true);
				MiscIO.LaunchUrl(this.configFolderPath, false);
				enableControls(false);
			}
			catch {
			}
		}
		#endregion

		#region refreshOLFolderList
		private void refreshOLFolderList(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try {
				enableControls(true);
				// Launches the application path itself, so the configured opener decides what
				// happens with a folder or program path.
				string fileArgument = this.appPath + "";
				MiscIO.LaunchUrl(fileArgument, false);
				enableControls(false);
			}
			catch {
			}
		}
		#endregion

		#region openIniFile
		private void openIniFile(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try {
				enableControls(true);
				// The status bar is cleared before leaving the busy state, although
				// enableControls(false) clears it as well.
				MiscIO.LaunchUrl(this.iniPath, false);
				statusBar1.Text = "";
				enableControls(false);
			}
			catch {
			}
		}
		#endregion

		#region displayXML
		private void displayXML(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try {
				enableControls(true);
				// The viewer file lives in a "Codeplex" subfolder of tempPath, created on first
				// use. For example, a tempPath of C:\T gives C:\T\Codeplex\XMLled.xml.
				if (!System.IO.Directory.Exists(tempPath + "\\Codeplex")) {
					FileIO.CreateDirectory(tempPath + "\\Codeplex");
				}
				// With no resolver, LoadXml does not fetch external DTDs or entities named in the
				// text.
				xmlDoc.XmlResolver = null;
				xmlDoc.LoadXml(strXMLAll);
				// Each call writes to the same fixed file name, which replaces the previous copy
				// before the opener is launched.
				xmlDoc.Save(tempPath + "\\Codeplex\\XMLled.xml");
				MiscIO.LaunchUrl(tempPath + "\\Codeplex\\XMLled.xml", false);
				statusBar1.Text = "";
				enableControls(false);
			}
			catch {
				// Text that is no XML, or a file that cannot be saved, leaves the busy state too.
				enableControls(false);
			}
		}
		#endregion

		#region openLegitimations
		private void showLegitimations(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try {
				enableControls(true);
				MiscIO.LaunchUrl(this.legitimationsPath, false);
				enableControls(false);
			}
			catch {
			}
		}
		#endregion

		#region openDisplayMeFile
		private void openDisplayMeFile(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			try {
				enableControls(true);
				MiscIO.LaunchUrl(this.notificationsPath, false);
				enableControls(false);
			}
			catch {
			}
		}
		#endregion

		#region exitButton_Click
		private void exitButton_Click(object sender, System.EventArgs e)
		{
			try {
				this.Close();
			}
			catch {
			}
		}
		#endregion

		#region restartPeerRequest
		private void restartPeerRequest(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region exitMenuItem_Click
		private void exitMenuItem_Click(object sender, System.EventArgs e)
		{
		}
		#endregion

		#region olMainStatus
		private void switchOLButtons(object sender, System.EventArgs e)
		{
		}

		private void olMainStatus_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
		}
		#endregion

		#region refreshCircuit
		/// <summary>
		/// Puts the form back into the busy state and raises the request flag again. The controls
		/// stay locked until PerformPeerInfoRefresh is called.
		/// </summary>
		private void refreshCircuit(object sender, System.EventArgs e)
		{
			enableControls(true);
			this.peerInfoRequested = true;
		}
		#endregion

		#region disableDispatchCtl_Click
		private void disableDispatchCtl_Click(object sender, System.EventArgs e)
		{
			// Lets the F5 menu shortcut run the same refresh as the button.
			refreshCircuit(sender, e);
		}
		#endregion

		#region DiagnosticsForm_Close
		private void DiagnosticsForm_Close(object sender, System.EventArgs e)
		{
			try {
				// Deletes only the file that displayXML writes; the Codeplex folder stays, and any
				// error here is swallowed so closing goes ahead.
				if (System.IO.File.Exists(this.tempPath + "\\Codeplex\\XMLled.xml")) {
					bool removeResult = FileIO.RemoveFile(this.tempPath + "\\Codeplex\\XMLled.xml");
				}

				statusBar1.Text = "";
			}

			catch {
			}
		}
		#endregion

		#region menuItem2_Click
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			try {
				this.Close();
			}
			catch {
			}
		}
		#endregion
	}
}
