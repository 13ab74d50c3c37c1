/*
 * Shows two list views of folders, the upper one filled from foldersDetailsDataFS and the lower
 * one from foldersDetailsDataOL, with a count of orphaned OL folders. Other code sets those arrays
 * and orphanedOLFolders through the public properties, then calls PerformFoldersListViewRefresh to
 * load the lists and end the busy state. OnResize runs on Load, on resize, from the Refresh button
 * and from F5. It starts the busy state, sizes the columns and lists, and sets
 * bPopulateFoldersListView. Closing the form sets an abort flag on the shared sync engine.
 */
namespace BELLEBEX
{
    using BELDADEX;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Resources;
    using System.Windows.Forms;

    public class DiagCheckFolders : Form
    {
        private PictureBox picSyncIcon;
        private Label lblSyncProgress;
        private MainMenu mainMenu1;
        private MenuItem menuItem1;
        private PictureBox pbOutlookWorking;
        private Button btnCancel;
        private ImageList imageList1;
        private ListView lvAllFolders;
        private ListView lvAllFolders2;
        private Panel panel1;
        private ColumnHeader columnHeader5;
        private ColumnHeader columnHeader2;
        private ColumnHeader columnHeader3;
        private ColumnHeader columnHeader4;
        private ColumnHeader columnHeader8;
        private ColumnHeader columnHeader9;
        private GroupBox groupBox1;
        private MenuItem menuItem2;
        private MenuItem menuItem3;
        private MenuItem menuItem4;
        private PictureBox pictureBox1;
        private PictureBox pictureBox2;
        private Button btnReset;
        private TextBox txtOrphaned;
        internal ColumnHeader columnHeader10;
        internal ColumnHeader columnHeader11;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Rows for the upper list. They must be set before PerformFoldersListViewRefresh, because
        /// AddRange throws on a null array.
        /// </summary>
        private ListViewItem[] foldersDetailsDataFSItems;
        private ListViewItem[] foldersDetailsDataOLItems;
        private bool bPopulateFoldersListViewFlag = false;
        private bool bFolderSelectedFlag = false;
        /// <summary>
        /// Holds the Details column width of the upper list as computed by the last OnResize, so
        /// the rows can be built to fit it.
        /// </summary>
        private int foldersWithColumn = 0;
        private int foldersOLWithColumn = 0;
        /// <summary>
        /// Number of orphaned OL folders. Any value other than zero turns the orphan text red on
        /// refresh.
        /// </summary>
        private int orphanedOLFoldersCount = 0;
        private ContextMenu ctxMnuFileSys;
        private ContextMenu ctxMnuFolderOL;
        private MenuItem menuItem5;
        private MenuItem menuItem7;
        private MenuItem menuItem9;
        private Label lblCurrentFolder;
        private string currentFolderName = string.Empty;

        public DiagCheckFolders()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// OnResize sets this to true to signal that the lists need new data. Nothing in this form
        /// sets it back to false.
        /// </summary>
        public bool bPopulateFoldersListView
        {
            get
            {
                return this.bPopulateFoldersListViewFlag;
            }
            set
            {
                this.bPopulateFoldersListViewFlag = value;
            }
        }

        public bool bFolderSelected
        {
            get
            {
                return this.bFolderSelectedFlag;
            }
            set
            {
                this.bFolderSelectedFlag = value;
            }
        }

        public string currentFolder
        {
            get
            {
                return this.currentFolderName;
            }
            set
            {
                this.currentFolderName = value;
            }
        }

        public ListViewItem[] foldersDetailsDataFS
        {
            get
            {
                return this.foldersDetailsDataFSItems;
            }
            set
            {
                this.foldersDetailsDataFSItems = value;
            }
        }

        public ListViewItem[] foldersDetailsDataOL
        {
            get
            {
                return this.foldersDetailsDataOLItems;
            }
            set
            {
                this.foldersDetailsDataOLItems = value;
            }
        }

        public int foldersColumnWithFS
        {
            get
            {
                return this.foldersWithColumn;
            }
            set
            {
                this.foldersWithColumn = value;
            }
        }

        public int foldersColumnWithOL
        {
            get
            {
                return this.foldersOLWithColumn;
            }
            set
            {
                this.foldersOLWithColumn = value;
            }
        }

        public int orphanedOLFolders
        {
            get
            {
                return this.orphanedOLFoldersCount;
            }
            set
            {
                this.orphanedOLFoldersCount = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Besides the layout, this wires the events. Load, Resize and SizeChanged all run
        /// OnResize, the F5 menu item runs OnFormMenuRefresh_Click, and Closing runs OnClosing.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager manager = new System.Resources.ResourceManager(typeof(DiagCheckFolders));
            this.picSyncIcon = new System.Windows.Forms.PictureBox();
            this.lblSyncProgress = new System.Windows.Forms.Label();
            this.mainMenu1 = new System.Windows.Forms.MainMenu();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.pbOutlookWorking = new System.Windows.Forms.PictureBox();
            this.lvAllFolders = new System.Windows.Forms.ListView();
            this.columnHeader10 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader5 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader2 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader3 = new System.Windows.Forms.ColumnHeader();
            this.ctxMnuFileSys = new System.Windows.Forms.ContextMenu();
            this.menuItem9 = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.btnCancel = new System.Windows.Forms.Button();
            this.txtOrphaned = new System.Windows.Forms.TextBox();
            this.btnReset = new System.Windows.Forms.Button();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lvAllFolders2 = new System.Windows.Forms.ListView();
            this.columnHeader11 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader4 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader8 = new System.Windows.Forms.ColumnHeader();
            this.columnHeader9 = new System.Windows.Forms.ColumnHeader();
            this.ctxMnuFolderOL = new System.Windows.Forms.ContextMenu();
            this.menuItem7 = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblCurrentFolder = new System.Windows.Forms.Label();
            this.panel1.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();

            //
            // picSyncIcon
            this.picSyncIcon.Dock = System.Windows.Forms.DockStyle.Top;
            this.picSyncIcon.Image = (System.Drawing.Image)(manager.GetObject("picSyncIcon.Image"));
            this.picSyncIcon.Location = new System.Drawing.Point(0, 0);
            this.picSyncIcon.Name = "picSyncIcon";
            this.picSyncIcon.Size = new System.Drawing.Size(1016, 60);
            this.picSyncIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picSyncIcon.TabIndex = 8;
            this.picSyncIcon.TabStop = false;
            this.picSyncIcon.Paint += new PaintEventHandler(this.picSyncIcon_Paint);
            // 
            // lblSyncProgress
            // 
            this.lblSyncProgress.BackColor = System.Drawing.Color.Transparent;
            this.lblSyncProgress.Font = new System.Drawing.Font("Verdana", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSyncProgress.ForeColor = System.Drawing.Color.Black;
            this.lblSyncProgress.Location = new System.Drawing.Point(16, 16);
            this.lblSyncProgress.Name = "lblSyncProgress";
            this.lblSyncProgress.Size = new System.Drawing.Size(128, 26);
            this.lblSyncProgress.TabIndex = 9;
            this.lblSyncProgress.Text = "SnapSynching";
            this.lblSyncProgress.Visible = false;
            this.lblSyncProgress.TextChanged += new System.EventHandler(this.lblSyncProgress_TextChanged);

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
						this.menuItem2,
						this.menuItem3});
            this.menuItem1.Text = "&File";
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 0;
            this.menuItem2.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.menuItem2.Text = "&Refresh Folder Details";
            this.menuItem2.Click += new System.EventHandler(OnFormMenuRefresh_Click);

            // 
            // menuItem3
            // 
            this.menuItem3.Index = 1;
            this.menuItem3.Shortcut = System.Windows.Forms.Shortcut.CtrlZ;
            this.menuItem3.Text = "&Close";
            this.menuItem3.Click += new System.EventHandler(this.OnFormMenuClose_Click);

            // 
            // pbOutlookWorking
            // 
            this.pbOutlookWorking.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.pbOutlookWorking.BackColor = System.Drawing.Color.Transparent;
            this.pbOutlookWorking.Cursor = System.Windows.Forms.Cursors.Default;
            this.pbOutlookWorking.Image = ((System.Drawing.Image)(manager.GetObject("pbOutlookWorking.Image")));
            this.pbOutlookWorking.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.pbOutlookWorking.Location = new System.Drawing.Point(982, 8);
            this.pbOutlookWorking.Name = "pbOutlookWorking";
            this.pbOutlookWorking.Size = new System.Drawing.Size(26, 26);
            this.pbOutlookWorking.TabIndex = 108;
            this.pbOutlookWorking.TabStop = false;
            this.pbOutlookWorking.Visible = false;
            // 
            // lvAllFolders
            // 
            this.lvAllFolders.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvAllFolders.Alignment = System.Windows.Forms.ListViewAlignment.SnapToGrid;
            this.lvAllFolders.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lvAllFolders.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvAllFolders.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
						this.columnHeader10,
						this.columnHeader5,
						this.columnHeader2,
						this.columnHeader3});
            this.lvAllFolders.ContextMenu = this.ctxMnuFileSys;
            this.lvAllFolders.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lvAllFolders.Dock = System.Windows.Forms.DockStyle.Top;
            this.lvAllFolders.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.lvAllFolders.FullRowSelect = true;
            this.lvAllFolders.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvAllFolders.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lvAllFolders.Location = new System.Drawing.Point(0, 0);
            this.lvAllFolders.MultiSelect = false;
            this.lvAllFolders.Name = "lvAllFolders";
            this.lvAllFolders.Size = new System.Drawing.Size(888, 208);
            this.lvAllFolders.SmallImageList = this.imageList1;
            this.lvAllFolders.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvAllFolders.TabIndex = 109;
            this.lvAllFolders.View = System.Windows.Forms.View.Details;
            this.lvAllFolders.ItemActivate += new System.EventHandler(lvAllFolders_ItemActivate);
            this.lvAllFolders.DoubleClick += new System.EventHandler(lvAllFolders_DoubleClick);
            this.lvAllFolders.SelectedIndexChanged += new System.EventHandler(this.ListView1_SelectedIndexChanged);
            // 
            // columnHeader10
            // 
            this.columnHeader10.Text = "";
            this.columnHeader10.Width = 20;
            // 
            // columnHeader5
            // 
            this.columnHeader5.Text = "Status";
            this.columnHeader5.Width = 175;
            // 
            // columnHeader2
            // 
            this.columnHeader2.Text = "Folder Name";
            this.columnHeader2.Width = 251;
            // 
            // columnHeader3
            // 
            this.columnHeader3.Text = "Details";
            this.columnHeader3.Width = 425;
            // 
            // ctxMnuFileSys
            // 
            this.ctxMnuFileSys.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem9,
            this.menuItem5});
            this.ctxMnuFileSys.RightToLeft = System.Windows.Forms.RightToLeft.No;
            // 
            // menuItem9
            // 
            this.menuItem9.Index = 0;
            this.menuItem9.Text = "Explore";
            this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 1;
            this.menuItem5.Text = "Explore Details";
            this.menuItem5.Visible = false;
            // 
            // imageList1
            // 
            this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth16Bit;
            this.imageList1.ImageSize = new System.Drawing.Size(16, 16);
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(manager.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnCancel.BackColor = System.Drawing.SystemColors.Control;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnCancel.Location = new System.Drawing.Point(926, 528);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(80, 24);
            this.btnCancel.TabIndex = 110;
            this.btnCancel.Text = "Close";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.txtOrphaned.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.txtOrphaned.BackColor = System.Drawing.Color.White;
            this.txtOrphaned.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtOrphaned.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold);
            this.txtOrphaned.Location = new System.Drawing.Point(224, 528);
            this.txtOrphaned.Name = "txtOrphaned";
            this.txtOrphaned.ReadOnly = true;
            this.txtOrphaned.Size = new System.Drawing.Size(40, 22);
            this.txtOrphaned.TabIndex = 112;
            this.txtOrphaned.Text = "";

            // 
            // btnReset
            // 
            this.btnReset.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
            this.btnReset.BackColor = System.Drawing.SystemColors.Control;
            this.btnReset.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnReset.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.btnReset.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.btnReset.Location = new System.Drawing.Point(838, 528);
            this.btnReset.Name = "btnReset";
            this.btnReset.Size = new System.Drawing.Size(80, 24);
            this.btnReset.TabIndex = 113;
            this.btnReset.Text = "Refresh";
            this.btnReset.Click += new System.EventHandler(this.btnReset_Click);
            // 
            // panel1
            // 
            this.panel1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.panel1.Controls.Add(this.lvAllFolders2);
            this.panel1.Controls.Add(this.lvAllFolders);
            this.panel1.Location = new System.Drawing.Point(88, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(888, 424);
            this.panel1.TabIndex = 114;
            // 
            // lvAllFolders2
            // 
            this.lvAllFolders2.Activation = System.Windows.Forms.ItemActivation.OneClick;
            this.lvAllFolders2.Alignment = System.Windows.Forms.ListViewAlignment.SnapToGrid;
            this.lvAllFolders2.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lvAllFolders2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lvAllFolders2.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
						this.columnHeader11,
						this.columnHeader4,
						this.columnHeader8,
						this.columnHeader9});
            this.lvAllFolders2.ContextMenu = this.ctxMnuFolderOL;
            this.lvAllFolders2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lvAllFolders2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lvAllFolders2.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F);
            this.lvAllFolders2.FullRowSelect = true;
            this.lvAllFolders2.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this.lvAllFolders2.Location = new System.Drawing.Point(0, 216);
            this.lvAllFolders2.MultiSelect = false;
            this.lvAllFolders2.Name = "lvAllFolders2";
            this.lvAllFolders2.Size = new System.Drawing.Size(888, 208);
            this.lvAllFolders2.SmallImageList = this.imageList1;
            this.lvAllFolders2.Sorting = System.Windows.Forms.SortOrder.Ascending;
            this.lvAllFolders2.TabIndex = 115;
            this.lvAllFolders2.View = System.Windows.Forms.View.Details;
            this.lvAllFolders2.ItemActivate += new System.EventHandler(lvAllFolders2_ItemActivate);
            this.lvAllFolders2.DoubleClick += new System.EventHandler(this.lvAllFolders2_DoubleClick);
            this.lvAllFolders2.SelectedIndexChanged += new System.EventHandler(this.lvAllFolders2_SelectedIndexChanged);
            // 
            // columnHeader11
            // 
            this.columnHeader11.Text = "";
            this.columnHeader11.Width = 20;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Text = "Status";
            this.columnHeader4.Width = 175;
            // 
            // columnHeader8
            // 
            this.columnHeader8.Text = "Folder Name";
            this.columnHeader8.Width = 251;
            // 
            // columnHeader9
            // 
            this.columnHeader9.Text = "Details";
            this.columnHeader9.Width = 425;
            // 
            // ctxMnuFolderOL
            // 
            this.ctxMnuFolderOL.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.menuItem7,
            this.menuItem4});
            this.ctxMnuFolderOL.RightToLeft = System.Windows.Forms.RightToLeft.No;
            // 
            // menuItem7
            // 
            this.menuItem7.Index = 0;
            this.menuItem7.Text = "Explore";
            this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 1;
            this.menuItem4.Text = "Explore Details";
            this.menuItem4.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right);
            this.groupBox1.Controls.Add(this.pictureBox2);
            this.groupBox1.Controls.Add(this.pictureBox1);
            this.groupBox1.Controls.Add(this.panel1);
            this.groupBox1.Location = new System.Drawing.Point(16, 56);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(992, 464);
            this.groupBox1.TabIndex = 115;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Folders and their sizes";
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = ((System.Drawing.Image)(manager.GetObject("pictureBox2.Image")));
            this.pictureBox2.Location = new System.Drawing.Point(24, 40);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(56, 64);
            this.pictureBox2.TabIndex = 117;
            this.pictureBox2.TabStop = false;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.pictureBox1.Image = ((System.Drawing.Image)(manager.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(16, 240);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(64, 64);
            this.pictureBox1.TabIndex = 116;
            this.pictureBox1.TabStop = false;
            // 
            // lblCurrentFolder
            // 
            this.lblCurrentFolder.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
            this.lblCurrentFolder.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lblCurrentFolder.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F);
            this.lblCurrentFolder.ImeMode = System.Windows.Forms.ImeMode.NoControl;
            this.lblCurrentFolder.Location = new System.Drawing.Point(32, 528);
            this.lblCurrentFolder.Name = "lblCurrentFolder";
            this.lblCurrentFolder.Size = new System.Drawing.Size(184, 24);
            this.lblCurrentFolder.TabIndex = 116;
            this.lblCurrentFolder.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // DiagCheckFolders
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.WhiteSmoke;
            this.ClientSize = new System.Drawing.Size(1016, 558);
            this.Controls.Add(this.lblCurrentFolder);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.btnReset);
            this.Controls.Add(this.txtOrphaned);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.pbOutlookWorking);
            this.Controls.Add(this.lblSyncProgress);
            this.Controls.Add(this.picSyncIcon);
            this.Icon = ((System.Drawing.Icon)(manager.GetObject("$this.Icon")));
            this.Menu = this.mainMenu1;
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "DiagCheckFolders";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Storyteller -  Check Offline Folders";
            this.Resize += new System.EventHandler(this.OnResize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.OnClosing);
            this.SizeChanged += new System.EventHandler(this.OnResize);
            this.Load += new System.EventHandler(this.OnResize);
            this.panel1.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// A true argument marks the form as busy: the lists and the orphan box turn yellow, Close,
        /// Refresh, the File menu and the Explore items are disabled, and the working picture is
        /// shown. A false argument undoes all of this.
        /// </summary>
        private void ChangeCursorButtonNStatus(bool lChange)
        {
            if (lChange)
            {
                this.lvAllFolders.BackColor = Color.LightGoldenrodYellow;
                this.lvAllFolders2.BackColor = Color.LightGoldenrodYellow;
                this.txtOrphaned.BackColor = Color.LightGoldenrodYellow;
            }
            else
            {
                this.lvAllFolders.BackColor = Color.WhiteSmoke;
                this.lvAllFolders2.BackColor = Color.WhiteSmoke;
                this.txtOrphaned.BackColor = Color.WhiteSmoke;
            }

            this.btnCancel.Enabled = !lChange;
            this.btnReset.Enabled = !lChange;

            this.menuItem1.Enabled = !lChange;
            this.menuItem9.Enabled = !lChange;
            this.menuItem7.Enabled = !lChange;
            this.menuItem5.Enabled = !lChange;

            this.pbOutlookWorking.Visible = lChange;
        }

        /// <summary>
        /// Loads both lists from the arrays set by the caller and ends the busy state that OnResize
        /// began. Until this runs, Close and Refresh stay disabled.
        /// </summary>
        public void PerformFoldersListViewRefresh()
        {
            if (orphanedOLFolders != 0)
                this.txtOrphaned.ForeColor = Color.Red;

            // The orphan text is rebuilt from DString.sOrphanedFoldersInOL followed by the count.
            // For example, a count of 3 shows that prefix followed by "3".
            this.txtOrphaned.Text = DString.sOrphanedFoldersInOL + orphanedOLFolders.ToString();
            // The lists are cleared first so that a repeated refresh does not add the same rows
            // twice. Because Sorting is Ascending, the added rows are re-sorted by their first
            // column text.
            this.lvAllFolders.Items.Clear();
            this.lvAllFolders2.Items.Clear();
            this.lvAllFolders.Items.AddRange(this.foldersDetailsDataFS);
            this.lvAllFolders2.Items.AddRange(this.foldersDetailsDataOL);
            this.lvAllFolders2.Focus();
            this.ChangeCursorButtonNStatus(false);

        }

        #region GUI events

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OnFormMenuClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void OnFormMenuRefresh_Click(object sender, EventArgs e)
        {
            // A refresh is the same as a resize: it re-enters the busy state and asks for new
            // data.
            OnResize(sender, e);
        }

        private void lvAllFolders_ItemActivate(object sender, EventArgs e)
        {

        }

        private void lvAllFolders2_ItemActivate(object sender, EventArgs e)
        {

        }

        private void menuItem9_Click(object sender, EventArgs e)
        {
            try
            {
                this.ChangeCursorButtonNStatus(true);
                // SubItems[3] is the Details column, which holds a path. The path is opened only
                // if it names an existing directory. With no row selected, SelectedItems[0] throws
                // and the exception text is shown.
                if (Directory.Exists(this.lvAllFolders.SelectedItems[0].SubItems[3].Text))
                    System.Diagnostics.Process.Start(this.lvAllFolders.SelectedItems[0].SubItems[3].Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                // The busy state ends here even after an error, so the buttons and menus are never
                // left disabled.
                this.ChangeCursorButtonNStatus(false);
            }
        }

        private void lvAllFolders_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                this.ChangeCursorButtonNStatus(true);
                // Unlike Explore, this does not check the path first. Whatever text is in Details
                // is passed to Process.Start, and any failure is shown in a message box.
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(((ListView)sender).SelectedItems[0].SubItems[3].Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                this.ChangeCursorButtonNStatus(false);
            }
        }

        private void lvAllFolders2_DoubleClick(object sender, EventArgs e)
        {
            try
            {
                this.ChangeCursorButtonNStatus(true);
                System.Diagnostics.Process p = System.Diagnostics.Process.Start(((ListView)sender).SelectedItems[0].SubItems[3].Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                this.ChangeCursorButtonNStatus(false);
            }
        }

        private void menuItem7_Click(object sender, EventArgs e)
        {
            try
            {
                this.ChangeCursorButtonNStatus(true);
                // This is the Explore item for the lower list. As with the double-click, it does
                // no directory check before Process.Start.
                System.Diagnostics.Process.Start(this.lvAllFolders2.SelectedItems[0].SubItems[3].Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                this.ChangeCursorButtonNStatus(false);
            }
        }

        private void lvAllFolders2_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void ListView1_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        private void picSyncIcon_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                // Any exception while painting is swallowed, so a failed label draw leaves only
                // the picture and does not interrupt painting.
                GuiUtilities.DrawLabelOnPictureBox(this, lblSyncProgress, picSyncIcon, e.Graphics);
            }
            catch { }
        }

        private void lblSyncProgress_TextChanged(object sender, EventArgs e)
        {
            // Forcing a repaint redraws the label text on the picture box through
            // picSyncIcon_Paint.
            this.picSyncIcon.Refresh();
        }

        /// <summary>
        /// This leaves the form busy. Only PerformFoldersListViewRefresh turns the busy state off.
        /// </summary>
        private void OnResize(object sender, EventArgs e)
        {
            this.ChangeCursorButtonNStatus(true);
            this.columnHeader10.Width = 20;
            this.columnHeader11.Width = 20;
            // The Status column takes 20% of the list width, capped at 170. With a width of 888,
            // 177.6 rounds to 178 and is capped to 170. Folder Name becomes 293 (888 × 0.33) and
            // Details 382 (888 × 0.43), so the four columns total 865.
            this.columnHeader5.Width = Math.Min(Convert.ToInt32(this.lvAllFolders.Width * 0.2), 170);
            this.columnHeader4.Width = Math.Min(Convert.ToInt32(this.lvAllFolders.Width * 0.2), 170);
            this.columnHeader2.Width = Convert.ToInt32(this.lvAllFolders.Width * 0.33);
            this.columnHeader8.Width = Convert.ToInt32(this.lvAllFolders.Width * 0.33);
            this.columnHeader3.Width = Convert.ToInt32(this.lvAllFolders.Width * 0.43);
            this.columnHeader9.Width = Convert.ToInt32(this.lvAllFolders.Width * 0.43);
            // The panel height is divided with integer division before scaling. A height of 424
            // gives 212 × 0.98 = 207.76, which rounds to 208, and the lower list is then placed at
            // Y = 218.
            this.lvAllFolders.Height = Convert.ToInt32((this.panel1.Height / 2) * 0.98);
            this.lvAllFolders2.Height = Convert.ToInt32((this.panel1.Height / 2) * 0.98);
            this.lvAllFolders2.Location = new Point(this.lvAllFolders.Location.X, this.lvAllFolders.Height + 10);
            this.pictureBox1.Location = new Point(this.pictureBox1.Location.X, this.lvAllFolders2.Location.Y + 20);

            this.foldersColumnWithFS = this.columnHeader3.Width;
            this.foldersColumnWithOL = this.columnHeader9.Width;
            // The orphan count is cleared so that an old value is not shown while new data is
            // awaited.
            this.txtOrphaned.Text = string.Empty;
            this.bPopulateFoldersListView = true;
        }

        private void btnReset_Click(object sender, EventArgs e)
        {
            OnResize(sender, e);
        }

        private void OnClosing(object sender, CancelEventArgs e)
        {
            // This only asks the shared diagnostics operation to stop. It leaves e.Cancel
            // unchanged, so the form still closes.
            SyncInfo.Instance.SyncEngine.diagnosticsWrapper.bAbortOperation = true;
        }
        #endregion
    }
}
