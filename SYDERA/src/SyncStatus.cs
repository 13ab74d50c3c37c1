/*
 * Shows the sync activity list in a resizable window, with an optional details area of online and
 * storage transfer counters and a used-storage figure. Load lays out and translates the controls,
 * restores any saved rows, and starts a timer. Each timer tick has GUIInterface refresh the list,
 * and every tenth tick also reloads the counters. The timer tick also writes the list to a text
 * file once the Save button has set a flag. Closing stops the timer, can stash still-active rows
 * in static fields for the next window, and saves the window's position and size to application
 * settings.
 */
namespace SYDERA {
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Threading;

	using System.IO;

	using BELDADEX;

	[ System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Portability", "CA1901:PInvokeDeclarationsShouldBePortable") ]
	public class SyncStatus : Form {
		private SYDERA.Controls.DoubleBufferedListView transferListView;
		private System.Windows.Forms.ColumnHeader iconColumn;
		private System.Windows.Forms.ColumnHeader typeColumn;
		private System.Windows.Forms.ColumnHeader nameColumn;
		private System.Windows.Forms.ColumnHeader mquDateColumn;
		private System.Windows.Forms.ColumnHeader mquTimeColumn;
		private System.Windows.Forms.ImageList transferImageList;
		private System.Windows.Forms.PictureBox headerPictureBox;
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.ColumnHeader createdByColumn;
		private System.Windows.Forms.ColumnHeader modifiedOnColumn;
		private System.Windows.Forms.ColumnHeader createdOnColumn;
		private System.Windows.Forms.Timer refreshTimer;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ColumnHeader idColumn;
		private System.Windows.Forms.Button saveListButton;
		private System.Windows.Forms.Label onlineFilesLabel;
		private System.Windows.Forms.Label onlineSizeLabel;
		private System.Windows.Forms.Label receivedSizeLabel;
		private System.Windows.Forms.Label receivedFilesLabel;
		private System.Windows.Forms.Label sentSizeLabel;
		private System.Windows.Forms.Label sentFilesLabel;
		private System.Windows.Forms.GroupBox pendingSentGroupBox;
		private System.Windows.Forms.GroupBox pendingReceivedGroupBox;
		private System.Windows.Forms.GroupBox onlineTransfersGroupBox;
		private System.Windows.Forms.Label onlineFilesValue;
		private System.Windows.Forms.Label onlineSizeValue;
		private System.Windows.Forms.Label receivedFilesValue;
		private System.Windows.Forms.Label receivedSizeValue;
		private System.Windows.Forms.Label sentFilesValue;
		private System.Windows.Forms.Label sentSizeValue;
		private System.Windows.Forms.GroupBox onlineGroupBox;
		private System.Windows.Forms.GroupBox storageGroupBox;
		private System.Windows.Forms.GroupBox storageSentGroupBox;
		private System.Windows.Forms.GroupBox storageTransfersGroupBox;
		private System.Windows.Forms.Label storageFilesLabel;
		private System.Windows.Forms.GroupBox storageReceivedGroupBox;
		private System.Windows.Forms.Label storageSizeValue;
		private System.Windows.Forms.Label storageFilesValue;
		private System.Windows.Forms.Label storageSizeLabel;
		private System.Windows.Forms.Label storageReceivedSizeValue;
		private System.Windows.Forms.Label storageReceivedFilesValue;
		private System.Windows.Forms.Label storageReceivedFilesLabel;
		private System.Windows.Forms.Label storageReceivedSizeLabel;
		private System.Windows.Forms.Label storageSentSizeValue;
		private System.Windows.Forms.Label storageSentFilesValue;
		private System.Windows.Forms.Label storageSentSizeLabel;
		private System.Windows.Forms.Label storageSentFilesLabel;
		private System.Windows.Forms.Label usedSpaceLabel;
		private System.Windows.Forms.Label usedSpaceValue;
		private System.Windows.Forms.SaveFileDialog saveFileDialog;
		private System.Windows.Forms.ColumnHeader changedOnColumn;
		private System.Windows.Forms.ColumnHeader modifiedByColumn;
		private System.Windows.Forms.ColumnHeader localPathColumn;
		private System.Windows.Forms.CheckBox activeOnlyCheckBox;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.CheckBox showDetailsCheckBox;

		/// <summary>
		/// Adds 1000 per timer tick and is reset once it reaches 10000, so the counters and used
		/// space refresh on every tenth tick.
		/// </summary>
		int statusRefreshTime;
		/// <summary>
		/// Set by the Save button and cleared by ExportLogToFile; the timer tick acts on it so the
		/// file dialog never opens while a list update is running.
		/// </summary>
		bool exportRequested;

		/// <summary>
		/// Static, so the saved rows outlive this window and are added back to the list by the next
		/// SyncStatus instance's Load.
		/// </summary>
		static ArrayList pendingAssetTransferList = null;
		/// <summary>
		/// Mirrors the "active only" checkbox; Closing reads it to decide whether to keep rows or
		/// clear the saved list.
		/// </summary>
		static bool restorePendingAssetTransfers = false;

		LanguageIO language;
		SyncService syncService;

		/// <summary>
		/// Extra pixels added to every minimum-size calculation; 0 unless Load sees both DPI axes
		/// above 96, then 100.
		/// </summary>
		int screenDiff;

		/// <summary>
		/// Indices are 1-based once a cell is hit; -1 marks "pointer past the last column or row",
		/// and the -2 start makes the first hit always differ.
		/// </summary>
		private int hoverColumn = -1, hoverRow = -1, lastColumn = -2, lastRow = -2;

		/// <summary>
		/// The service's FEInterface stores and returns the Show Details choice; language is only
		/// used from Load on.
		/// </summary>
		public SyncStatus(SyncService sender, LanguageIO language) {
			InitializeComponent();
			this.language = language;
			this.syncService = sender;
		}

		protected override void Dispose(bool disposing) {
			if(disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		/// <summary>
		/// Finds the cell under the pointer by adding column widths and row heights from the label
		/// bounds of the first item, then shows that cell's text as a tooltip only when the row or
		/// column changes.
		/// </summary>
		void transferListView_MouseMove( object sender, MouseEventArgs e ) {
			if ( transferListView.Items.Count < 1 )
				return;

			int tx = transferListView.Columns.Count;

			int tiy = transferListView.Items.Count;

			// Starting coordinates are the first item's label area, not the list's client edge.
			int tlx = transferListView.Items[ 0 ].GetBounds(ItemBoundsPortion.Label).Left;
			int tly = transferListView.Items[ 0 ].GetBounds(ItemBoundsPortion.Label).Top;

			hoverColumn = 0;

			bool xx = true;

			for ( ; hoverColumn < tx; hoverColumn++ ) {
				tlx += transferListView.Columns[ hoverColumn ].Width;

				// Stops at the first column whose running right edge passes the pointer;
				// hoverColumn is still zero-based here.
				if ( tlx > e.X ) {
					xx = false;
					break;
				}
			}

			// Pointer is right of every column, so the last column is reset and no tooltip is set.
			if ( xx ) {
				lastColumn = -1;

				return;
			}

			// Converted to 1-based; ShowToolTip subtracts 1 again.
			hoverColumn++;

			bool yy = true;

			for ( hoverRow = 0; hoverRow < tiy; hoverRow++ ) {
				// Each row adds its own label height, so the row is found by scanning from the top
				// item.
				tly += transferListView.Items[ hoverRow ].GetBounds(ItemBoundsPortion.Label).Height;

				if ( tly > e.Y ) {
					yy = false;
					break;
				}
			}

			if ( yy ) {
				lastRow = -1;

				return;
			}

			hoverRow++;

			// When both row and column change in one move, ShowToolTip runs twice with the same
			// cell.
			if ( lastRow != hoverRow ) {
				ShowToolTip(hoverColumn, hoverRow);

				lastRow = hoverRow;
			}

			if ( lastColumn != hoverColumn ) {
				ShowToolTip(hoverColumn, hoverRow);

				lastColumn = hoverColumn;
			}
		}

		/// <summary>
		/// Keeps the visible columns at fixed fractions of the list width; columns 0, 2, 6, 10 and
		/// 11 are untouched, so the widths Load gives them stay in place.
		/// </summary>
		private void ResizeColumns(object sender, EventArgs e) {
			transferListView.Columns[1].Width = Convert.ToInt32(transferListView.Width * 0.2);
			transferListView.Columns[3].Width = Convert.ToInt32(transferListView.Width * 0.2);
			transferListView.Columns[4].Width = Convert.ToInt32(transferListView.Width * 0.1);
			transferListView.Columns[5].Width = Convert.ToInt32(transferListView.Width * 0.05);
			transferListView.Columns[7].Width = Convert.ToInt32(transferListView.Width * 0.15);
			transferListView.Columns[8].Width = Convert.ToInt32(transferListView.Width * 0.15);
			transferListView.Columns[9].Width = Convert.ToInt32(transferListView.Width * 0.1);
		}

		/// <summary>
		/// Design-time layout only; Load moves and resizes most controls, and both details group
		/// boxes start hidden and disabled.
		/// </summary>
		private void InitializeComponent() {
			components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncStatus));

		transferListView = new SYDERA.Controls.DoubleBufferedListView();
		iconColumn = new System.Windows.Forms.ColumnHeader();
		typeColumn = new System.Windows.Forms.ColumnHeader();
		idColumn = new System.Windows.Forms.ColumnHeader();
		nameColumn = new System.Windows.Forms.ColumnHeader();
		mquDateColumn = new System.Windows.Forms.ColumnHeader();
		mquTimeColumn = new System.Windows.Forms.ColumnHeader();
		createdOnColumn = new System.Windows.Forms.ColumnHeader();
		createdByColumn = new System.Windows.Forms.ColumnHeader();
		changedOnColumn = new System.Windows.Forms.ColumnHeader();
		modifiedOnColumn = new System.Windows.Forms.ColumnHeader();
		modifiedByColumn = new System.Windows.Forms.ColumnHeader();
		localPathColumn = new System.Windows.Forms.ColumnHeader();
		transferImageList = new System.Windows.Forms.ImageList(this.components);
		headerPictureBox = new System.Windows.Forms.PictureBox();
		titleLabel = new System.Windows.Forms.Label();
		refreshTimer = new System.Windows.Forms.Timer(this.components);
		toolTip = new System.Windows.Forms.ToolTip(this.components);
		showDetailsCheckBox = new System.Windows.Forms.CheckBox();
		pendingSentGroupBox = new System.Windows.Forms.GroupBox();
		sentSizeValue = new System.Windows.Forms.Label();
		sentFilesValue = new System.Windows.Forms.Label();
		sentSizeLabel = new System.Windows.Forms.Label();
		sentFilesLabel = new System.Windows.Forms.Label();
		pendingReceivedGroupBox = new System.Windows.Forms.GroupBox();
		receivedSizeValue = new System.Windows.Forms.Label();
		receivedFilesValue = new System.Windows.Forms.Label();
		receivedFilesLabel = new System.Windows.Forms.Label();
		receivedSizeLabel = new System.Windows.Forms.Label();
		onlineTransfersGroupBox = new System.Windows.Forms.GroupBox();
		onlineSizeValue = new System.Windows.Forms.Label();
		onlineFilesValue = new System.Windows.Forms.Label();
		onlineSizeLabel = new System.Windows.Forms.Label();
		onlineFilesLabel = new System.Windows.Forms.Label();
		saveListButton = new System.Windows.Forms.Button();
		onlineGroupBox = new System.Windows.Forms.GroupBox();
		storageGroupBox = new System.Windows.Forms.GroupBox();
		storageTransfersGroupBox = new System.Windows.Forms.GroupBox();
		storageSizeValue = new System.Windows.Forms.Label();
		storageFilesValue = new System.Windows.Forms.Label();
		storageSizeLabel = new System.Windows.Forms.Label();
		storageFilesLabel = new System.Windows.Forms.Label();
		storageReceivedGroupBox = new System.Windows.Forms.GroupBox();
		storageReceivedSizeValue = new System.Windows.Forms.Label();
		storageReceivedFilesValue = new System.Windows.Forms.Label();
		storageReceivedFilesLabel = new System.Windows.Forms.Label();
		storageReceivedSizeLabel = new System.Windows.Forms.Label();
		storageSentGroupBox = new System.Windows.Forms.GroupBox();
		storageSentSizeValue = new System.Windows.Forms.Label();
		storageSentFilesValue = new System.Windows.Forms.Label();
		storageSentSizeLabel = new System.Windows.Forms.Label();
		storageSentFilesLabel = new System.Windows.Forms.Label();
		usedSpaceLabel = new System.Windows.Forms.Label();
		usedSpaceValue = new System.Windows.Forms.Label();
		saveFileDialog = new System.Windows.Forms.SaveFileDialog();
		activeOnlyCheckBox = new System.Windows.Forms.CheckBox();
		closeButton = new System.Windows.Forms.Button();
		((System.ComponentModel.ISupportInitialize)(this.headerPictureBox)).BeginInit();
		this.pendingSentGroupBox.SuspendLayout();
		this.pendingReceivedGroupBox.SuspendLayout();
		this.onlineTransfersGroupBox.SuspendLayout();
		this.onlineGroupBox.SuspendLayout();
		this.storageGroupBox.SuspendLayout();
		this.storageTransfersGroupBox.SuspendLayout();
		this.storageReceivedGroupBox.SuspendLayout();
		this.storageSentGroupBox.SuspendLayout();
		this.SuspendLayout();
		// 
		// transferListView
		// 
		this.transferListView.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( ( (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right) ) );
		this.transferListView.BackColor = System.Drawing.Color.White;
		this.transferListView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
		this.transferListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] { this.iconColumn, this.typeColumn, this.idColumn, this.nameColumn, this.mquDateColumn, this.mquTimeColumn, this.createdOnColumn, this.createdByColumn, this.changedOnColumn, this.modifiedOnColumn, this.modifiedByColumn, this.localPathColumn });
		this.transferListView.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ( (byte) (0) ));
		this.transferListView.FullRowSelect = true;
		this.transferListView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
		this.transferListView.HideSelection = false;
		this.transferListView.Location = new System.Drawing.Point(8, 78);
		this.transferListView.Name = "btl";
		this.transferListView.Size = new System.Drawing.Size(584, 138);
		this.transferListView.SmallImageList = this.transferImageList;
		this.transferListView.TabIndex = 0;
		this.transferListView.UseCompatibleStateImageBehavior = false;
		this.transferListView.View = System.Windows.Forms.View.Details;
		this.transferListView.MouseMove += new System.Windows.Forms.MouseEventHandler(this.transferListView_MouseMove);
		this.transferListView.Resize += new System.EventHandler(this.ResizeColumns);
		// 
		// iconColumn
		// 
		this.iconColumn.Text = "";
		this.iconColumn.Width = 20;
		// 
		// typeColumn
		// 
		this.typeColumn.Text = "Type";
		// 
		// idColumn
		// 
		this.idColumn.Text = "ID";
		// 
		// nameColumn
		// 
		this.nameColumn.Text = "Asset Name / SQL Table";
		// 
		// mquDateColumn
		// 
		this.mquDateColumn.Text = "MQU Date";
		// 
		// mquTimeColumn
		// 
		this.mquTimeColumn.Text = "MQU Time";
		// 
		// createdOnColumn
		// 
		this.createdOnColumn.Text = "Created On";
		// 
		// createdByColumn
		// 
		this.createdByColumn.Text = "Created By";
		//
		// changedOnColumn
		//
		this.changedOnColumn.Text = "Changed On";
		//
		// modifiedOnColumn
		// 
		this.modifiedOnColumn.Text = "Modified On";
		// 
		// modifiedByColumn
		// 
		this.modifiedByColumn.Text = "Modified By";
		//
		// localPathColumn
		// 
		this.localPathColumn.Text = "Local Path";
		// 
		// transferImageList
		// 
		this.transferImageList.ImageStream = ( (System.Windows.Forms.ImageListStreamer) ( resources.GetObject("btr.ImageStream") ) );
		this.transferImageList.TransparentColor = System.Drawing.Color.Transparent;
		this.transferImageList.Images.SetKeyName(0, "");
		this.transferImageList.Images.SetKeyName(1, "");
		// 
		// headerPictureBox
		// 
		this.headerPictureBox.Dock = System.Windows.Forms.DockStyle.Top;
		this.headerPictureBox.Image = ( (System.Drawing.Image) ( resources.GetObject("bts.Image") ) );
		this.headerPictureBox.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.headerPictureBox.Location = new System.Drawing.Point(0, 0);
		this.headerPictureBox.Name = "bts";
		this.headerPictureBox.Size = new System.Drawing.Size(658, 65);
		this.headerPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
		this.headerPictureBox.TabIndex = 67;
		this.headerPictureBox.TabStop = false;
		this.headerPictureBox.Paint += new System.Windows.Forms.PaintEventHandler(this.headerPictureBox_Paint);
		// 
		// titleLabel
		// 
		this.titleLabel.BackColor = System.Drawing.Color.Transparent;
		this.titleLabel.Font = new System.Drawing.Font("Arial", 11.25F, System.Drawing.FontStyle.Bold);
		this.titleLabel.ForeColor = System.Drawing.Color.Black;
		this.titleLabel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
		this.titleLabel.Location = new System.Drawing.Point(16, 17);
		this.titleLabel.Name = "btt";
		this.titleLabel.Size = new System.Drawing.Size(296, 29);
		this.titleLabel.TabIndex = 68;
		this.titleLabel.Text = "Asset Transfer Status";
		this.titleLabel.Visible = false;
		// 
		// refreshTimer
		// 
		this.refreshTimer.Interval = 500;
		this.refreshTimer.Tick += new System.EventHandler(this.refreshTimer_Tick);
		// 
		// showDetailsCheckBox
		// 
		this.showDetailsCheckBox.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) ) ) );
		this.showDetailsCheckBox.BackColor = System.Drawing.Color.WhiteSmoke;
		this.showDetailsCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.showDetailsCheckBox.Location = new System.Drawing.Point(300, 116);
		this.showDetailsCheckBox.Name = "bvq";
		this.showDetailsCheckBox.Size = new System.Drawing.Size(120, 25);
		this.showDetailsCheckBox.TabIndex = 85;
		this.showDetailsCheckBox.Text = "Show Details";
		this.showDetailsCheckBox.UseVisualStyleBackColor = false;
		this.showDetailsCheckBox.CheckStateChanged += new System.EventHandler(this.showDetailsCheckBox_CheckStateChanged);
		// 
		// pendingSentGroupBox
		// 
		this.pendingSentGroupBox.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) ) ) );
		this.pendingSentGroupBox.Controls.Add(this.sentSizeValue);
		this.pendingSentGroupBox.Controls.Add(this.sentFilesValue);
		this.pendingSentGroupBox.Controls.Add(this.sentSizeLabel);
		this.pendingSentGroupBox.Controls.Add(this.sentFilesLabel);
		this.pendingSentGroupBox.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte) (0) ));
		this.pendingSentGroupBox.Location = new System.Drawing.Point(264, 21);
		this.pendingSentGroupBox.Name = "buh";
		this.pendingSentGroupBox.Size = new System.Drawing.Size(128, 82);
		this.pendingSentGroupBox.TabIndex = 72;
		this.pendingSentGroupBox.TabStop = false;
		this.pendingSentGroupBox.Text = "Pending Sent";
		// 
		// sentSizeValue
		// 
		this.sentSizeValue.Location = new System.Drawing.Point(60, 52);
		this.sentSizeValue.Name = "bup";
		this.sentSizeValue.Size = new System.Drawing.Size(50, 22);
		this.sentSizeValue.TabIndex = 5;
		// 
		// sentFilesValue
		// 
		this.sentFilesValue.Location = new System.Drawing.Point(60, 26);
		this.sentFilesValue.Name = "buo";
		this.sentFilesValue.Size = new System.Drawing.Size(50, 22);
		this.sentFilesValue.TabIndex = 4;
		// 
		// sentSizeLabel
		// 
		this.sentSizeLabel.Location = new System.Drawing.Point(8, 52);
		this.sentSizeLabel.Name = "buf";
		this.sentSizeLabel.Size = new System.Drawing.Size(50, 22);
		this.sentSizeLabel.TabIndex = 3;
		this.sentSizeLabel.Text = "Size (MB)";
		// 
		// sentFilesLabel
		// 
		this.sentFilesLabel.Location = new System.Drawing.Point(8, 26);
		this.sentFilesLabel.Name = "bug";
		this.sentFilesLabel.Size = new System.Drawing.Size(50, 22);
		this.sentFilesLabel.TabIndex = 2;
		this.sentFilesLabel.Text = "# Files";
		// 
		// pendingReceivedGroupBox
		// 
		this.pendingReceivedGroupBox.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) ) ) );
		this.pendingReceivedGroupBox.Controls.Add(this.receivedSizeValue);
		this.pendingReceivedGroupBox.Controls.Add(this.receivedFilesValue);
		this.pendingReceivedGroupBox.Controls.Add(this.receivedFilesLabel);
		this.pendingReceivedGroupBox.Controls.Add(this.receivedSizeLabel);
		this.pendingReceivedGroupBox.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte) (0) ));
		this.pendingReceivedGroupBox.Location = new System.Drawing.Point(136, 21);
		this.pendingReceivedGroupBox.Name = "bui";
		this.pendingReceivedGroupBox.Size = new System.Drawing.Size(128, 82);
		this.pendingReceivedGroupBox.TabIndex = 74;
		this.pendingReceivedGroupBox.TabStop = false;
		this.pendingReceivedGroupBox.Text = "Pending Received";
		// 
		// receivedSizeValue
		// 
		this.receivedSizeValue.Location = new System.Drawing.Point(60, 52);
		this.receivedSizeValue.Name = "bun";
		this.receivedSizeValue.Size = new System.Drawing.Size(50, 22);
		this.receivedSizeValue.TabIndex = 5;
		// 
		// receivedFilesValue
		// 
		this.receivedFilesValue.Location = new System.Drawing.Point(60, 26);
		this.receivedFilesValue.Name = "bum";
		this.receivedFilesValue.Size = new System.Drawing.Size(50, 22);
		this.receivedFilesValue.TabIndex = 4;
		// 
		// receivedFilesLabel
		// 
		this.receivedFilesLabel.Location = new System.Drawing.Point(8, 26);
		this.receivedFilesLabel.Name = "bue";
		this.receivedFilesLabel.Size = new System.Drawing.Size(50, 22);
		this.receivedFilesLabel.TabIndex = 2;
		this.receivedFilesLabel.Text = "# Files";
		// 
		// receivedSizeLabel
		// 
		this.receivedSizeLabel.Location = new System.Drawing.Point(8, 52);
		this.receivedSizeLabel.Name = "bud";
		this.receivedSizeLabel.Size = new System.Drawing.Size(50, 22);
		this.receivedSizeLabel.TabIndex = 3;
		this.receivedSizeLabel.Text = "Size (MB)";
		// 
		// onlineTransfersGroupBox
		// 
		this.onlineTransfersGroupBox.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) ) ) );
		this.onlineTransfersGroupBox.Controls.Add(this.onlineSizeValue);
		this.onlineTransfersGroupBox.Controls.Add(this.onlineFilesValue);
		this.onlineTransfersGroupBox.Controls.Add(this.onlineSizeLabel);
		this.onlineTransfersGroupBox.Controls.Add(this.onlineFilesLabel);
		this.onlineTransfersGroupBox.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte) (0) ));
		this.onlineTransfersGroupBox.Location = new System.Drawing.Point(8, 21);
		this.onlineTransfersGroupBox.Name = "buj";
		this.onlineTransfersGroupBox.Size = new System.Drawing.Size(128, 82);
		this.onlineTransfersGroupBox.TabIndex = 75;
		this.onlineTransfersGroupBox.TabStop = false;
		this.onlineTransfersGroupBox.Text = "OnLine Transfers";
		// 
		// onlineSizeValue
		// 
		this.onlineSizeValue.Location = new System.Drawing.Point(65, 52);
		this.onlineSizeValue.Name = "bul";
		this.onlineSizeValue.Size = new System.Drawing.Size(50, 22);
		this.onlineSizeValue.TabIndex = 3;
		// 
		// onlineFilesValue
		// 
		this.onlineFilesValue.Location = new System.Drawing.Point(65, 26);
		this.onlineFilesValue.Name = "buk";
		this.onlineFilesValue.Size = new System.Drawing.Size(50, 22);
		this.onlineFilesValue.TabIndex = 2;
		// 
		// onlineSizeLabel
		// 
		this.onlineSizeLabel.Location = new System.Drawing.Point(8, 52);
		this.onlineSizeLabel.Name = "buc";
		this.onlineSizeLabel.Size = new System.Drawing.Size(50, 22);
		this.onlineSizeLabel.TabIndex = 1;
		this.onlineSizeLabel.Text = "Size (MB)";
		// 
		// onlineFilesLabel
		// 
		this.onlineFilesLabel.Location = new System.Drawing.Point(8, 26);
		this.onlineFilesLabel.Name = "bub";
		this.onlineFilesLabel.Size = new System.Drawing.Size(50, 22);
		this.onlineFilesLabel.TabIndex = 0;
		this.onlineFilesLabel.Text = "# Files";
		// 
		// saveListButton
		// 
		this.saveListButton.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) ) ) );
		this.saveListButton.BackColor = System.Drawing.SystemColors.Control;
		this.saveListButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.saveListButton.Location = new System.Drawing.Point(8, 257);
		this.saveListButton.Name = "bua";
		this.saveListButton.Size = new System.Drawing.Size(170, 25);
		this.saveListButton.TabIndex = 76;
		this.saveListButton.Text = "Save Transfer List";
		this.saveListButton.UseVisualStyleBackColor = false;
		this.saveListButton.Click += new System.EventHandler(this.saveListButton_Click);
		// 
		// onlineGroupBox
		// 
		this.onlineGroupBox.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) ) ) );
		this.onlineGroupBox.Controls.Add(this.onlineTransfersGroupBox);
		this.onlineGroupBox.Controls.Add(this.pendingReceivedGroupBox);
		this.onlineGroupBox.Controls.Add(this.pendingSentGroupBox);
		this.onlineGroupBox.Enabled = false;
		this.onlineGroupBox.Location = new System.Drawing.Point(8, 300);
		this.onlineGroupBox.Name = "buq";
		this.onlineGroupBox.Size = new System.Drawing.Size(400, 107);
		this.onlineGroupBox.TabIndex = 79;
		this.onlineGroupBox.TabStop = false;
		this.onlineGroupBox.Text = "OnLine";
		this.onlineGroupBox.Visible = false;
		// 
		// storageGroupBox
		// 
		this.storageGroupBox.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) ) ) );
		this.storageGroupBox.Controls.Add(this.storageTransfersGroupBox);
		this.storageGroupBox.Controls.Add(this.storageReceivedGroupBox);
		this.storageGroupBox.Controls.Add(this.storageSentGroupBox);
		this.storageGroupBox.Enabled = false;
		this.storageGroupBox.Location = new System.Drawing.Point(8, 413);
		this.storageGroupBox.Name = "bur";
		this.storageGroupBox.Size = new System.Drawing.Size(400, 107);
		this.storageGroupBox.TabIndex = 80;
		this.storageGroupBox.TabStop = false;
		this.storageGroupBox.Text = "OnLine vs OffLine (Storage)";
		this.storageGroupBox.Visible = false;
		// 
		// storageTransfersGroupBox
		// 
		this.storageTransfersGroupBox.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) ) ) );
		this.storageTransfersGroupBox.Controls.Add(this.storageSizeValue);
		this.storageTransfersGroupBox.Controls.Add(this.storageFilesValue);
		this.storageTransfersGroupBox.Controls.Add(this.storageSizeLabel);
		this.storageTransfersGroupBox.Controls.Add(this.storageFilesLabel);
		this.storageTransfersGroupBox.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte) (0) ));
		this.storageTransfersGroupBox.Location = new System.Drawing.Point(8, 21);
		this.storageTransfersGroupBox.Name = "but";
		this.storageTransfersGroupBox.Size = new System.Drawing.Size(128, 82);
		this.storageTransfersGroupBox.TabIndex = 75;
		this.storageTransfersGroupBox.TabStop = false;
		this.storageTransfersGroupBox.Text = "OnLine Transfers";
		// 
		// storageSizeValue
		// 
		this.storageSizeValue.Location = new System.Drawing.Point(65, 52);
		this.storageSizeValue.Name = "buw";
		this.storageSizeValue.Size = new System.Drawing.Size(50, 22);
		this.storageSizeValue.TabIndex = 3;
		// 
		// storageFilesValue
		// 
		this.storageFilesValue.Location = new System.Drawing.Point(65, 26);
		this.storageFilesValue.Name = "bux";
		this.storageFilesValue.Size = new System.Drawing.Size(50, 22);
		this.storageFilesValue.TabIndex = 2;
		// 
		// storageSizeLabel
		// 
		this.storageSizeLabel.Location = new System.Drawing.Point(8, 52);
		this.storageSizeLabel.Name = "buy";
		this.storageSizeLabel.Size = new System.Drawing.Size(50, 22);
		this.storageSizeLabel.TabIndex = 1;
		this.storageSizeLabel.Text = "Size (MB)";
		// 
		// storageFilesLabel
		// 
		this.storageFilesLabel.Location = new System.Drawing.Point(8, 26);
		this.storageFilesLabel.Name = "buu";
		this.storageFilesLabel.Size = new System.Drawing.Size(50, 22);
		this.storageFilesLabel.TabIndex = 0;
		this.storageFilesLabel.Text = "# Files";
		// 
		// storageReceivedGroupBox
		// 
		this.storageReceivedGroupBox.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) ) ) );
		this.storageReceivedGroupBox.Controls.Add(this.storageReceivedSizeValue);
		this.storageReceivedGroupBox.Controls.Add(this.storageReceivedFilesValue);
		this.storageReceivedGroupBox.Controls.Add(this.storageReceivedFilesLabel);
		this.storageReceivedGroupBox.Controls.Add(this.storageReceivedSizeLabel);
		this.storageReceivedGroupBox.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte) (0) ));
		this.storageReceivedGroupBox.Location = new System.Drawing.Point(136, 21);
		this.storageReceivedGroupBox.Name = "buv";
		this.storageReceivedGroupBox.Size = new System.Drawing.Size(128, 82);
		this.storageReceivedGroupBox.TabIndex = 74;
		this.storageReceivedGroupBox.TabStop = false;
		this.storageReceivedGroupBox.Text = "Pending Received";
		// 
		// storageReceivedSizeValue
		// 
		this.storageReceivedSizeValue.Location = new System.Drawing.Point(60, 52);
		this.storageReceivedSizeValue.Name = "buz";
		this.storageReceivedSizeValue.Size = new System.Drawing.Size(50, 22);
		this.storageReceivedSizeValue.TabIndex = 5;
		// 
		// storageReceivedFilesValue
		// 
		this.storageReceivedFilesValue.Location = new System.Drawing.Point(60, 26);
		this.storageReceivedFilesValue.Name = "bva";
		this.storageReceivedFilesValue.Size = new System.Drawing.Size(50, 22);
		this.storageReceivedFilesValue.TabIndex = 4;
		// 
		// storageReceivedFilesLabel
		// 
		this.storageReceivedFilesLabel.Location = new System.Drawing.Point(8, 26);
		this.storageReceivedFilesLabel.Name = "bvb";
		this.storageReceivedFilesLabel.Size = new System.Drawing.Size(50, 22);
		this.storageReceivedFilesLabel.TabIndex = 2;
		this.storageReceivedFilesLabel.Text = "# Files";
		// 
		// storageReceivedSizeLabel
		// 
		this.storageReceivedSizeLabel.Location = new System.Drawing.Point(8, 52);
		this.storageReceivedSizeLabel.Name = "bvc";
		this.storageReceivedSizeLabel.Size = new System.Drawing.Size(50, 22);
		this.storageReceivedSizeLabel.TabIndex = 3;
		this.storageReceivedSizeLabel.Text = "Size (MB)";
		// 
		// storageSentGroupBox
		// 
		this.storageSentGroupBox.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) ) ) );
		this.storageSentGroupBox.Controls.Add(this.storageSentSizeValue);
		this.storageSentGroupBox.Controls.Add(this.storageSentFilesValue);
		this.storageSentGroupBox.Controls.Add(this.storageSentSizeLabel);
		this.storageSentGroupBox.Controls.Add(this.storageSentFilesLabel);
		this.storageSentGroupBox.Font = new System.Drawing.Font("Arial", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ( (byte) (0) ));
		this.storageSentGroupBox.Location = new System.Drawing.Point(264, 21);
		this.storageSentGroupBox.Name = "bus";
		this.storageSentGroupBox.Size = new System.Drawing.Size(128, 82);
		this.storageSentGroupBox.TabIndex = 72;
		this.storageSentGroupBox.TabStop = false;
		this.storageSentGroupBox.Text = "Pending Sent";
		// 
		// storageSentSizeValue
		// 
		this.storageSentSizeValue.Location = new System.Drawing.Point(60, 52);
		this.storageSentSizeValue.Name = "bvd";
		this.storageSentSizeValue.Size = new System.Drawing.Size(50, 22);
		this.storageSentSizeValue.TabIndex = 5;
		// 
		// storageSentFilesValue
		// 
		this.storageSentFilesValue.Location = new System.Drawing.Point(60, 26);
		this.storageSentFilesValue.Name = "bve";
		this.storageSentFilesValue.Size = new System.Drawing.Size(50, 22);
		this.storageSentFilesValue.TabIndex = 4;
		// 
		// storageSentSizeLabel
		// 
		this.storageSentSizeLabel.Location = new System.Drawing.Point(8, 52);
		this.storageSentSizeLabel.Name = "bvf";
		this.storageSentSizeLabel.Size = new System.Drawing.Size(50, 22);
		this.storageSentSizeLabel.TabIndex = 3;
		this.storageSentSizeLabel.Text = "Size (MB)";
		// 
		// storageSentFilesLabel
		// 
		this.storageSentFilesLabel.Location = new System.Drawing.Point(8, 26);
		this.storageSentFilesLabel.Name = "bvg";
		this.storageSentFilesLabel.Size = new System.Drawing.Size(50, 22);
		this.storageSentFilesLabel.TabIndex = 2;
		this.storageSentFilesLabel.Text = "# Files";
		// 
		// usedSpaceLabel
		// 
		this.usedSpaceLabel.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) ) ) );
		this.usedSpaceLabel.Location = new System.Drawing.Point(312, 224);
		this.usedSpaceLabel.Name = "bvh";
		this.usedSpaceLabel.Size = new System.Drawing.Size(208, 25);
		this.usedSpaceLabel.TabIndex = 81;
		this.usedSpaceLabel.Text = "Used Assets Storage Space:";
		this.usedSpaceLabel.TextAlign = ContentAlignment.MiddleRight;
		// 
		// usedSpaceValue
		// 
		this.usedSpaceValue.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) ) ) );
		this.usedSpaceValue.Location = new System.Drawing.Point(528, 224);
		this.usedSpaceValue.Name = "bvi";
		this.usedSpaceValue.Size = new System.Drawing.Size(58, 25);
		this.usedSpaceValue.TabIndex = 82;
		this.usedSpaceValue.TextAlign = ContentAlignment.MiddleCenter;
		//
		// saveFileDialog
		// 
		this.saveFileDialog.DefaultExt = "txt";
		// 
		// activeOnlyCheckBox
		// 
		this.activeOnlyCheckBox.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) ) ) );
		this.activeOnlyCheckBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.activeOnlyCheckBox.Location = new System.Drawing.Point(8, 224);
		this.activeOnlyCheckBox.Name = "bvn";
		this.activeOnlyCheckBox.Size = new System.Drawing.Size(296, 25);
		this.activeOnlyCheckBox.TabIndex = 83;
		this.activeOnlyCheckBox.Text = "Show Active Transfers Only";
		this.activeOnlyCheckBox.CheckedChanged += new System.EventHandler(this.activeOnlyCheckBox_CheckedChanged);
		// 
		// closeButton
		// 
		this.closeButton.Anchor = ( (System.Windows.Forms.AnchorStyles) ( ( (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right) ) ) );
		this.closeButton.BackColor = System.Drawing.SystemColors.Control;
		this.closeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
		this.closeButton.Location = new System.Drawing.Point(520, 257);
		this.closeButton.Name = "bvo";
		this.closeButton.Size = new System.Drawing.Size(72, 25);
		this.closeButton.TabIndex = 84;
		this.closeButton.Text = "Close";
		this.closeButton.UseVisualStyleBackColor = false;
		this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
		// 
		// SyncStatus
		// 
		this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
		this.BackColor = System.Drawing.Color.WhiteSmoke;
		this.ClientSize = new System.Drawing.Size(658, 297);
		this.Controls.Add(this.closeButton);
		this.Controls.Add(this.activeOnlyCheckBox);
		this.Controls.Add(this.usedSpaceValue);
		this.Controls.Add(this.usedSpaceLabel);
		this.Controls.Add(this.onlineGroupBox);
		this.Controls.Add(this.saveListButton);
		this.Controls.Add(this.titleLabel);
		this.Controls.Add(this.headerPictureBox);
		this.Controls.Add(this.transferListView);
		this.Controls.Add(this.showDetailsCheckBox);
		this.Controls.Add(this.storageGroupBox);
		this.Icon = ( (System.Drawing.Icon) ( resources.GetObject("$this.Icon") ) );
		this.MinimumSize = new System.Drawing.Size(658, 322);
		this.Name = "SyncStatus";
		this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
		this.Text = "Transfer Status";
		this.Closing += new System.ComponentModel.CancelEventHandler(this.SyncStatus_Closing);
		this.Load += new System.EventHandler(this.TransferStatus_Load);
		this.Resize += new System.EventHandler(this.TransferStatus_Resize);
		( (System.ComponentModel.ISupportInitialize)(this.headerPictureBox) ).EndInit();
		this.pendingSentGroupBox.ResumeLayout(false);
		this.pendingReceivedGroupBox.ResumeLayout(false);
		this.onlineTransfersGroupBox.ResumeLayout(false);
		this.onlineGroupBox.ResumeLayout(false);
		this.storageGroupBox.ResumeLayout(false);
		this.storageTransfersGroupBox.ResumeLayout(false);
		this.storageReceivedGroupBox.ResumeLayout(false);
		this.storageSentGroupBox.ResumeLayout(false);
		this.ResumeLayout(false);

		}

		void TransferStatus_Load(object sender, EventArgs e) {
			Graphics g = Graphics.FromHwnd(Handle);

			float xDpi = g.DpiX;
			float yDpi = g.DpiY;

			// Both axes must exceed 96; otherwise screenDiff keeps its default of 0.
			if ( xDpi > 96 && yDpi > 96 ) {
				screenDiff = 100;
			}

			// On a high-DPI screen this gives a minimum of 758 by 440.
			this.MinimumSize = new Size(658 + screenDiff, 340 + screenDiff);

			this.Size = new Size(658 + screenDiff, 340 + screenDiff);
			// The list fills the height between its top and the bottom row of controls.
			this.transferListView.Size = new Size(this.Width - 25, this.Height - transferListView.Location.Y - saveListButton.Height - 85);

			activeOnlyCheckBox.Location = new Point(8, Height - saveListButton.Height - 78);
			usedSpaceLabel.Location = new Point(Width - usedSpaceValue.Width - usedSpaceLabel.Width - 20, Height - saveListButton.Height - 78);
			usedSpaceValue.Location = new Point(Width - usedSpaceValue.Width - 20, Height - saveListButton.Height - 78);
			saveListButton.Location = new Point(8, Height - saveListButton.Height - 50);
			closeButton.Location = new Point(Width - closeButton.Width - 20, Height - closeButton.Height - 50);

			onlineGroupBox.Location = new Point(8, this.Height - storageGroupBox.Height - onlineGroupBox.Height - 50);
			onlineGroupBox.Enabled = false;
			onlineGroupBox.Visible = false;

			storageGroupBox.Location = new Point(8, this.Height - storageGroupBox.Height - 50);
			storageGroupBox.Enabled = false;
			storageGroupBox.Visible = false;

			showDetailsCheckBox.Location = new Point(this.Width / 2 - 60, this.Height - saveListButton.Height - 75);

			showDetailsCheckBox.BringToFront();

			this.Text = language.TransMsg(BELDADEX.LanguageKeys.Transfer_status);
		typeColumn.Text = language.TransMsg(BELDADEX.LanguageKeys.Asset_type);
		idColumn.Text = language.TransMsg(BELDADEX.LanguageKeys.Asset_ID);
		nameColumn.Text = language.TransMsg(BELDADEX.LanguageKeys.Asset_Name) + " / " + language.TransMsg(BELDADEX.LanguageKeys.SQL_Table);
		mquDateColumn.Text = language.TransMsg(BELDADEX.LanguageKeys.MQU_Date);
		mquTimeColumn.Text = language.TransMsg(BELDADEX.LanguageKeys.MQU_Time);
		createdOnColumn.Text = language.TransMsg(BELDADEX.LanguageKeys.Created_on);
		createdByColumn.Text = language.TransMsg(BELDADEX.LanguageKeys.Created_by);
		changedOnColumn.Text = language.TransMsg(BELDADEX.LanguageKeys.Changed_on);
		modifiedOnColumn.Text = language.TransMsg(BELDADEX.LanguageKeys.Modified_on);
		modifiedByColumn.Text = language.TransMsg(BELDADEX.LanguageKeys.Modified_by);
		localPathColumn.Text = language.TransMsg(BELDADEX.LanguageKeys.Local_path);

			usedSpaceLabel.Text = language.TransMsg(BELDADEX.LanguageKeys.Used_Assets_Space);
		activeOnlyCheckBox.Text = language.TransMsg(BELDADEX.LanguageKeys.Active_transfers_only);
		onlineGroupBox.Text = language.TransMsg(BELDADEX.LanguageKeys.OnLine) + " Transfers";
		storageGroupBox.Text = language.TransMsg(BELDADEX.LanguageKeys.OnLine) + " vs " + language.TransMsg(BELDADEX.LanguageKeys.OffLine) + " (Storage)";
		onlineTransfersGroupBox.Text = language.TransMsg(BELDADEX.LanguageKeys.Storage);
		storageTransfersGroupBox.Text = language.TransMsg(BELDADEX.LanguageKeys.Storage);
		pendingReceivedGroupBox.Text = language.TransMsg(BELDADEX.LanguageKeys.Pending_Received);
		storageReceivedGroupBox.Text = language.TransMsg(BELDADEX.LanguageKeys.Pending_Received);
		pendingSentGroupBox.Text = language.TransMsg(BELDADEX.LanguageKeys.Pending_Sent);
		storageSentGroupBox.Text = language.TransMsg(BELDADEX.LanguageKeys.Pending_Sent);
		onlineFilesLabel.Text = language.TransMsg(BELDADEX.LanguageKeys.Amount_Text);
		onlineSizeLabel.Text = language.TransMsg(BELDADEX.LanguageKeys.Files_Size);
		receivedSizeLabel.Text = language.TransMsg(BELDADEX.LanguageKeys.Files_Size);
		receivedFilesLabel.Text = language.TransMsg(BELDADEX.LanguageKeys.Amount_Text);
		sentSizeLabel.Text = language.TransMsg(BELDADEX.LanguageKeys.Files_Size);
		sentFilesLabel.Text = language.TransMsg(BELDADEX.LanguageKeys.Amount_Text);

			storageFilesLabel.Text = language.TransMsg(BELDADEX.LanguageKeys.Amount_Text);
			storageSizeLabel.Text = language.TransMsg(BELDADEX.LanguageKeys.Files_Size);

			storageReceivedFilesLabel.Text = language.TransMsg(BELDADEX.LanguageKeys.Amount_Text);
			storageReceivedSizeLabel.Text = language.TransMsg(BELDADEX.LanguageKeys.Files_Size);

			storageSentFilesLabel.Text = language.TransMsg(BELDADEX.LanguageKeys.Amount_Text);
			storageSentSizeLabel.Text = language.TransMsg(BELDADEX.LanguageKeys.Files_Size);

			saveListButton.Text = language.TransMsg(BELDADEX.LanguageKeys.Save_Transfer_List2);

			titleLabel.Text = language.TransMsg(BELDADEX.LanguageKeys.Asset_Transfer_Status);

			closeButton.Text = language.TransMsg(BELDADEX.LanguageKeys.Close);

			showDetailsCheckBox.Text = language.TransMsg(BELDADEX.LanguageKeys.Show_Details);

			// Set while the window is open and cleared again in SyncStatus_Closing.
			SYDERAInterface.GUIInterface.Instance.WaitForDisplayed = true;

			// Setting Checked raises CheckedChanged, which writes the same value back to the
			// static flag.
			activeOnlyCheckBox.Checked = restorePendingAssetTransfers;

			// Adds the rows stashed by a previous window's Closing; any exception while adding
			// ends the loop without an error.
			if ( pendingAssetTransferList != null && pendingAssetTransferList.Count > 0 ) {
				this.transferListView.BeginUpdate();
				try {
					foreach ( ListViewItem x in pendingAssetTransferList ) {
						transferListView.Items.Add(x);
					}
				} catch {
				} finally {
					this.transferListView.EndUpdate();
				}
			}

			// Columns 2, 6, 10 and 11 are hidden by zero width; their data stays in the rows and
			// is still written by ExportLogToFile.
			transferListView.Columns[ 2 ].Width = 0;
			transferListView.Columns[ 6 ].Width = 0;
			transferListView.Columns[ 10 ].Width = 0;
			transferListView.Columns[ 11 ].Width = 0;

			// Same fractions as ResizeColumns, for example a 600-pixel list gives 120, 120, 60,
			// 30, 90, 90 and 60, leaving 30 pixels beside the 20-pixel icon column.
			transferListView.Columns[1].Width = Convert.ToInt32(transferListView.Width * 0.2);
			transferListView.Columns[3].Width = Convert.ToInt32(transferListView.Width * 0.2);
			transferListView.Columns[4].Width = Convert.ToInt32(transferListView.Width * 0.1);
			transferListView.Columns[5].Width = Convert.ToInt32(transferListView.Width * 0.05);
			transferListView.Columns[7].Width = Convert.ToInt32(transferListView.Width * 0.15);
			transferListView.Columns[8].Width = Convert.ToInt32(transferListView.Width * 0.15);
			transferListView.Columns[9].Width = Convert.ToInt32(transferListView.Width * 0.1);

			// Checking the box raises CheckStateChanged, which lays out the details area and
			// stores the setting again.
			if ( syncService.FEInterface.GetSettingsForSyncStatusDetails() ) {
				showDetailsCheckBox.Checked = true;
			}

			// The saved client size replaces the size computed above; anchored controls then move
			// with the new edges.
			this.ClientSize = Properties.Settings.Default.TransferStatusSize;

			// A saved X of 0 or less is treated as no saved position.
			if ( Properties.Settings.Default.TransferStatusLoc.X > 0 ) {
				Location = Properties.Settings.Default.TransferStatusLoc;
			} else {
				StartPosition = FormStartPosition.WindowsDefaultLocation;
			}

			DoubleBuffered = true;

			// Started last so the first tick sees the restored rows and final layout.
			refreshTimer.Start();
		}

		/// <summary>
		/// Only the details checkbox needs moving here; with its width of 120, Width / 2 - 60 keeps
		/// it centered, and the other controls follow their anchors.
		/// </summary>
		private void TransferStatus_Resize(object sender, EventArgs e) {
			if ( onlineGroupBox.Visible ) {
				showDetailsCheckBox.Location = new Point(this.Width / 2 - 60, this.Height - saveListButton.Height - onlineGroupBox.Height - storageGroupBox.Height - 100);
			} else {
				showDetailsCheckBox.Location = new Point(this.Width / 2 - 60, this.Height - saveListButton.Height - 78);
			}
		}

		private static String FormatTransferSize( Hashtable status ) {
			// The "Bytes" entry must be a boxed long, otherwise the unboxing cast throws. The
			// division is done in long arithmetic before the result is converted to double, so the
			// remainder is lost. For example, 1,234,567 becomes 1234, which is more than 1000, so
			// it shows as 1.2 GB.
			double size = (long) status[ "Bytes" ] / 1000L;
			String unit;

			// The test is strictly greater, so a quotient of exactly 1000 still shows as "1000
			// MB".
			if ( size > 1000 ) {
				size /= 1000;
				unit = " GB";
			} else {
				unit = " MB";
			}

			size = Math.Round(size, 1);

			return size.ToString() + unit;
		}

		/// <summary>
		/// Refreshes the list on every tick and the counters on every tenth, then handles a pending
		/// export.
		/// </summary>
		private void refreshTimer_Tick(object sender, System.EventArgs e) {
			statusRefreshTime += 1000;

			// Stopped for the whole tick so a slow update or the modal save dialog cannot cause a
			// second tick to start.
			refreshTimer.Stop();

			try {
				SYDERAInterface.GUIInterface.Instance.UpdateSyncActivityList(this.transferListView, this.transferImageList);

				if ( statusRefreshTime >= 10000 ) {
					statusRefreshTime = 0;

					// Each status table holds FromPeer, FromServer and ToServer tables, and each
					// of those holds Files and Bytes; a missing entry throws, the catch leaves the
					// rest of the labels unchanged, and with the counter already reset the next
					// attempt comes ten ticks later.
					Hashtable onlineStatus = SYDERAInterface.GUIInterface.Instance.GetOLTransferStatus();
					Hashtable onlineTransfers = (Hashtable) onlineStatus[ "FromPeer" ];
					Hashtable onlineReceived = (Hashtable) onlineStatus[ "FromServer" ];
					Hashtable onlineSent = (Hashtable) onlineStatus[ "ToServer" ];

					Hashtable storageStatus = SYDERAInterface.GUIInterface.Instance.GetFSTransferStatus();
					Hashtable storageTransfers = (Hashtable) storageStatus[ "FromPeer" ];
					Hashtable storageReceived = (Hashtable) storageStatus[ "FromServer" ];
					Hashtable storageSent = (Hashtable) storageStatus[ "ToServer" ];

					// The Files value must be a boxed long for this unboxing cast to succeed.
					onlineFilesValue.Text = ( (long) onlineTransfers[ "Files" ] ).ToString();
					receivedFilesValue.Text = ( (long) onlineReceived[ "Files" ] ).ToString();
					sentFilesValue.Text = ( (long) onlineSent[ "Files" ] ).ToString();
					storageFilesValue.Text = ( (long) storageTransfers[ "Files" ] ).ToString();
					storageReceivedFilesValue.Text = ( (long) storageReceived[ "Files" ] ).ToString();
					storageSentFilesValue.Text = ( (long) storageSent[ "Files" ] ).ToString();

					onlineSizeValue.Text = FormatTransferSize(onlineTransfers);
					receivedSizeValue.Text = FormatTransferSize(onlineReceived);
					sentSizeValue.Text = FormatTransferSize(onlineSent);
					storageSizeValue.Text = FormatTransferSize(storageTransfers);
					storageReceivedSizeValue.Text = FormatTransferSize(storageReceived);
					storageSentSizeValue.Text = FormatTransferSize(storageSent);

					long storedFileSize = SYDERAInterface.GUIInterface.Instance.GetStoredFileSize();
					// Uses the same long division by 1000 as FormatTransferSize.
					double usedSpace = storedFileSize / 1000L;
					String aString = " MB";

					// Here the test is greater or equal, so a quotient of 1000 becomes "1 GB",
					// unlike FormatTransferSize.
					if ( usedSpace >= 1000 ) {
						usedSpace /= 1000;
						aString = " GB";
					}

					usedSpace = Math.Round(usedSpace, 1);
					usedSpaceValue.Text = usedSpace.ToString() + aString;
				}
			} catch ( Exception ) {
			} finally {
				// Runs in finally so an export still happens when the status read fails; with an
				// empty list the flag stays set until rows appear.
				if ( exportRequested && transferListView.Items.Count > 0 ) {
					ExportLogToFile();
				}

				// Restarted in finally so an exception never leaves the window without updates.
				refreshTimer.Start();
			}
		}

		/// <summary>
		/// Only copies the checkbox into the static flag; the list is filtered when the window
		/// closes, not here.
		/// </summary>
		void activeOnlyCheckBox_CheckedChanged(object sender, EventArgs e) {
			if ( activeOnlyCheckBox.Checked ) {
				restorePendingAssetTransfers = true;
			} else {
				restorePendingAssetTransfers = false;
			}
		}

		/// <summary>
		/// Checked shows both counter group boxes and raises the minimum height to 590 plus
		/// screenDiff; unchecked hides them and goes back to the Load layout. Either way the choice
		/// is stored through FEInterface.
		/// </summary>
		void showDetailsCheckBox_CheckStateChanged(object sender, EventArgs e) {
			if ( showDetailsCheckBox.Checked ) {
				this.MinimumSize = new Size(658 + screenDiff, 590 + screenDiff);

				// Boxes stack above the bottom margin; for a form 640 high, storage starts at 483
				// and online at 376.
				onlineGroupBox.Location = new Point(8, this.Height - storageGroupBox.Height - onlineGroupBox.Height - 50);
				onlineGroupBox.Enabled = true;
				onlineGroupBox.Visible = true;

				storageGroupBox.Location = new Point(8, this.Height - storageGroupBox.Height - 50);
				storageGroupBox.Enabled = true;
				storageGroupBox.Visible = true;

				// The list gives up the height of both group boxes plus the margins.
				transferListView.Size = new Size(this.Width - 25, this.Height - transferListView.Location.Y - saveListButton.Height - storageGroupBox.Height - onlineGroupBox.Height - 107);

				activeOnlyCheckBox.Location = new Point(8, Height - saveListButton.Height - onlineGroupBox.Height - storageGroupBox.Height - 100);
				usedSpaceLabel.Location = new Point(Width - usedSpaceValue.Width - usedSpaceLabel.Width - 20, Height - saveListButton.Height - onlineGroupBox.Height - storageGroupBox.Height - 100);
				usedSpaceValue.Location = new Point(Width - usedSpaceValue.Width - 20, Height - saveListButton.Height - onlineGroupBox.Height - storageGroupBox.Height - 100);
				saveListButton.Location = new Point(8, Height - saveListButton.Height - storageGroupBox.Height - onlineGroupBox.Height - 70);
				closeButton.Location = new Point(Width - closeButton.Width - 20, Height - closeButton.Height - 50);

				showDetailsCheckBox.Location = new Point(this.Width / 2 - 60, this.Height - saveListButton.Height - onlineGroupBox.Height - storageGroupBox.Height - 97);

				syncService.FEInterface.SetSettingsForSyncStatusDetails(true);
			} else {
				// These positions repeat the ones Load sets before any details are shown.
				this.MinimumSize = new Size(658 + screenDiff, 340 + screenDiff);

				onlineGroupBox.Enabled = false;
				onlineGroupBox.Visible = false;

				storageGroupBox.Enabled = false;
				storageGroupBox.Visible = false;

				transferListView.Size = new Size(this.Width - 25, this.Height - transferListView.Location.Y - saveListButton.Height - 85);

				activeOnlyCheckBox.Location = new Point(8, Height - saveListButton.Height - 78);
				usedSpaceLabel.Location = new Point(Width - usedSpaceValue.Width - usedSpaceLabel.Width - 20, Height - saveListButton.Height - 78);
				usedSpaceValue.Location = new Point(Width - usedSpaceValue.Width - 20, Height - saveListButton.Height - 78);
				saveListButton.Location = new Point(8, Height - saveListButton.Height - 50);
				closeButton.Location = new Point(Width - closeButton.Width - 20, Height - closeButton.Height - 50);

				showDetailsCheckBox.Location = new Point(this.Width / 2 - 60, this.Height - saveListButton.Height - 75);

				syncService.FEInterface.SetSettingsForSyncStatusDetails(false);
			}
		}

		/// <summary>
		/// Turns the 1-based indices back into zero-based row and sub-item indices; the tooltip
		/// belongs to the whole list, and its text is replaced each time.
		/// </summary>
		void ShowToolTip( int col, int row ) {
			Object x = transferListView.Items[ row - 1 ].SubItems[ col - 1 ].Text;

			toolTip.SetToolTip(transferListView, (String) x);
		}

		/// <summary>
		/// Only sets the flag; the next timer tick opens the dialog and writes the file.
		/// </summary>
		private void saveListButton_Click( object sender, System.EventArgs e ) {
			exportRequested = true;
		}

		/// <summary>
		/// Writes a timestamp line, then one comma-separated line per row, with the item text first
		/// and a type word second.
		/// </summary>
		private void ExportLogToFile()	{
			saveFileDialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
			saveFileDialog.Filter = "Text Files (*.txt)|*.txt|All files (*.*)|*.*";
			saveFileDialog.FileName = "SyncStatus.txt";

			// A cancelled dialog writes nothing, but the flag is still cleared below.
			if ( saveFileDialog.ShowDialog() == DialogResult.OK ) {
				try {
				using ( StreamWriter x = new StreamWriter(saveFileDialog.FileName) ) {

					// The first line is the current time converted to UTC.
					x.WriteLine(DateTime.Now.ToUniversalTime().ToString("HH:mm:ss tt zz"));

					foreach ( ListViewItem c in transferListView.Items ) {
						String data = c.Text + ",";

						// Image 1 is written as "Asset"; any other index, including none, as
						// "SQL".
						if ( c.ImageIndex == 1 ) {
							data += "Asset,";
						} else {
							data += "SQL,";
						}

						// Every field ends with a comma, so a row with empty text, image 1 and
						// sub-items "File", "12" gives ",Asset,File,12,".
						for ( int i = 1; i < c.SubItems.Count; i++ ) {
							data = data + c.SubItems[ i ].Text + ",";
						}

						x.WriteLine(data);
					}

					x.Flush();
					}
				} catch ( Exception ) {
				} finally {
					// Cleared even when writing fails, which the catch hides, so a failure does
					// not reopen the dialog on every tick.
					this.exportRequested = false;
				}
			}

			// Also covers the cancelled case, where the try block never runs.
			this.exportRequested = false;
		}

		private void closeButton_Click( object sender, EventArgs e ) {
			Close();
		}

		/// <summary>
		/// Stops the timer before reading the list so no tick changes it while rows are stashed and
		/// settings saved.
		/// </summary>
		private void SyncStatus_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
			refreshTimer.Stop();

			if ( restorePendingAssetTransfers ) {
				try {
					// A new list replaces whatever an earlier window stored.
					pendingAssetTransferList = new ArrayList();

					for ( int i = 0; i < transferListView.Items.Count; i++ ) {
					ListViewItem x = transferListView.Items[i];

					// Keeps a row only when sub-item 4, the MQU Date column, has text and does not
					// contain "9999".
					if ( x.SubItems[ 4 ].Text.Length > 0 && x.SubItems[ 4 ].Text.IndexOf("9999") < 0 ) {
						pendingAssetTransferList.Add(x);
					}
					}
				} catch {
				}
			} else {
				// With the checkbox cleared, the next window starts with nothing restored.
				if ( pendingAssetTransferList != null ) {
					pendingAssetTransferList.Clear();
				}
			}

			// Load reads both values back; a location with X of 0 or less is not restored.
			Properties.Settings.Default.TransferStatusLoc = Location;
			Properties.Settings.Default.TransferStatusSize = ClientSize;

			Properties.Settings.Default.Save();

			SYDERAInterface.GUIInterface.Instance.WaitForDisplayed = false;
		}

		/// <summary>
		/// The title label is hidden, and its text is drawn onto the header image by the shared
		/// helper during each paint.
		/// </summary>
		private void headerPictureBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e) {
			System.Windows.Forms.Label lbl = titleLabel;

			BELDADEX.GuiUtilities.DrawLabelOnPictureBox(this, lbl, headerPictureBox, e.Graphics);
		}
	}
}
