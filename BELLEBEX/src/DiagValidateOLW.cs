/*
 * A diagnostics dialog that reports OLW validation progress in a list view but does not read any
 * data itself. Public timestamp properties are inputs, and the two bool properties act as flags.
 * Loading the form or clicking the repair button switches it to the working look and sets
 * bOLWValidationShallBeExecuted. Each call to PerformOLWvalidation compares the three timestamps
 * and then logs a change, ends the run, or does nothing. Closing the form raises the abort flag on
 * the shared diagnostics wrapper.
 */
namespace BELLEBEX
{
    using BELDADEX;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Windows.Forms;

    public class DiagValidateOLW : Form
    {
        private PictureBox backgroundPictureBox;
        private Label helpLabel;
        private MainMenu mainMenu;
        private MenuItem menuItem1;
        private MenuItem closeMenuItem;
        private PictureBox pictureBox;
        private Button button1;
        private GroupBox groupBox;
        private IContainer components;
        private ListView listView;
        private ColumnHeader columnHeader;
        private ColumnHeader columnHeader2;
        private Timer timer;
        private Button button2;
        /// <summary>
        /// Number of changes logged in the current run; it is capped at 25 by PerformOLWvalidation
        /// and reset to 0 whenever a run ends.
        /// </summary>
        private int changeCount;
        private int listViewItemsToShow = 25;

        public DiagValidateOLW()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Set to true on load and by the repair button; nothing in this form clears it.
        /// </summary>
        public bool bOLWValidationShallBeExecuted { get; set; }
        /// <summary>
        /// Set to true by PerformExecuteOLWvalidation and back to false by PerformOLWvalidation
        /// when a run ends.
        /// </summary>
        public bool bOLWShallBeValidated { get; set; }
        public int countOfListViewItemsToShow
        {
            get
            {
                return this.listViewItemsToShow;
            }
            set
            {
                this.listViewItemsToShow = value;
            }
        }
        /// <summary>
        /// Timestamp of the last logged change; PerformOLWvalidation copies currentOLWtimeStamp
        /// into it each time it logs one.
        /// </summary>
        public int lastOLWtimeStamp { get; set; }
        public int currentOLWtimeStamp { get; set; }
        public int measureOLWtimeStamp { get; set; }
        public ListViewItem[] olwDetailsData { get; set; }
        public ListViewItem currentLVI { get; set; }

        /// <summary>
        /// The container owns the timer, so disposing it here also releases the timer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the controls in code and loads both images and the icon from this type's
        /// resources. The close menu item (Ctrl+Z) and the close button both end in Close, which
        /// raises Closing.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ResourceManager manager = new ResourceManager(typeof(DiagValidateOLW));
            this.backgroundPictureBox = new PictureBox();
            this.helpLabel = new Label();
            this.mainMenu = new MainMenu();
            this.menuItem1 = new MenuItem();
            this.closeMenuItem = new MenuItem();
            this.pictureBox = new PictureBox();
            this.button1 = new Button();
            this.button2 = new Button();
            this.groupBox = new GroupBox();
            this.listView = new ListView();
            this.columnHeader = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
            this.timer = new Timer(this.components);
            this.groupBox.SuspendLayout();
            base.SuspendLayout();
            this.backgroundPictureBox.Dock = DockStyle.Top;
            this.backgroundPictureBox.Image = (Image)manager.GetObject("backgroundPictureBox.Image");
            this.backgroundPictureBox.Location = new Point(0, 0);
            this.backgroundPictureBox.Name = "backgroundPictureBox";
            this.backgroundPictureBox.Size = new Size(0x27a, 60);
            this.backgroundPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            this.backgroundPictureBox.TabIndex = 9;
            this.backgroundPictureBox.TabStop = false;
            this.backgroundPictureBox.Paint += new PaintEventHandler(this.BackgroundPictureBox_Paint);
            this.helpLabel.BackColor = Color.Transparent;
            this.helpLabel.Font = new Font("Arial", 11.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.helpLabel.ForeColor = Color.Black;
            this.helpLabel.Location = new Point(0x10, 0x10);
            this.helpLabel.Name = "helpLabel";
            this.helpLabel.Size = new Size(0x130, 0x1a);
            this.helpLabel.TabIndex = 10;
            this.helpLabel.Text = "Wat wordt er gedaan door de OnLossWatch?";
            this.helpLabel.Visible = false;
            this.helpLabel.TextChanged += new EventHandler(this.HelpLabel_TextChanged);
            MenuItem[] items = new MenuItem[] { this.menuItem1 };
            this.mainMenu.MenuItems.AddRange(items);
            this.menuItem1.Index = 0;
            MenuItem[] itemArray2 = new MenuItem[] { this.closeMenuItem };
            this.menuItem1.MenuItems.AddRange(itemArray2);
            this.menuItem1.Text = "Click";
            this.closeMenuItem.Index = 0;
            this.closeMenuItem.Shortcut = Shortcut.CtrlZ;
            this.closeMenuItem.Text = "Sluiten";
            this.closeMenuItem.Click += new EventHandler(this.CloseMenuItem_Click);
            this.pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.pictureBox.BackColor = Color.Transparent;
            this.pictureBox.Cursor = Cursors.Default;
            this.pictureBox.Image = (Image)manager.GetObject("pictureBox.Image");
            this.pictureBox.ImeMode = ImeMode.NoControl;
            this.pictureBox.Location = new Point(0x25a, 8);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new Size(0x1a, 0x1a);
            this.pictureBox.TabIndex = 0x6d;
            this.pictureBox.TabStop = false;
            this.pictureBox.Visible = false;
            this.button1.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button1.BackColor = SystemColors.Control;
            this.button1.FlatStyle = FlatStyle.System;
            this.button1.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.button1.Location = new Point(0x22a, 0x188);
            this.button1.Name = "btnOK";
            this.button1.Size = new Size(0x48, 0x18);
            this.button1.TabIndex = 110;
            this.button1.Text = "Sluiten";
            this.button1.Click += new EventHandler(this.CloseButton_Click);
            this.button2.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.button2.BackColor = SystemColors.Control;
            this.button2.FlatStyle = FlatStyle.System;
            this.button2.Font = new Font("Arial", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.button2.Location = new Point(0x1da, 0x188);
            this.button2.Name = "btnRepair";
            this.button2.Size = new Size(0x48, 0x18);
            this.button2.TabIndex = 0x73;
            this.button2.Text = "Repareer";
            this.button2.Click += new EventHandler(this.RepairButton_Click);
            this.groupBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.groupBox.Controls.Add(this.listView);
            this.groupBox.Font = new Font("Arial", 9f);
            this.groupBox.Location = new Point(8, 0x40);
            this.groupBox.Name = "groupBox";
            this.groupBox.Size = new Size(0x26a, 320);
            this.groupBox.TabIndex = 0x74;
            this.groupBox.TabStop = false;
            this.groupBox.Text = "Status";
            this.listView.Activation = ItemActivation.OneClick;
            this.listView.Alignment = ListViewAlignment.SnapToGrid;
            this.listView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listView.BackColor = Color.WhiteSmoke;
            this.listView.BorderStyle = BorderStyle.FixedSingle;
            ColumnHeader[] values = new ColumnHeader[] { this.columnHeader, this.columnHeader2 };
            this.listView.Columns.AddRange(values);
            this.listView.Cursor = Cursors.Hand;
            this.listView.Font = new Font("Arial", 7f);
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = ColumnHeaderStyle.None;
            this.listView.HideSelection = false;
            this.listView.Location = new Point(0x10, 0x18);
            this.listView.MultiSelect = false;
            this.listView.Name = "listView";
            this.listView.Size = new Size(586, 280);
            this.listView.TabIndex = 72;
            this.listView.View = View.Details;
            this.columnHeader.Text = "Bericht";
            this.columnHeader.Width = 0xf3;
            this.columnHeader2.Text = "Status";
            this.columnHeader2.TextAlign = HorizontalAlignment.Center;
            this.columnHeader2.Width = 0x8d;
            this.timer.Interval = 5;
            this.timer.Tick += new EventHandler(this.WorkingTimer_Tick);
            this.AutoScaleBaseSize = new Size(5, 13);
            this.BackColor = Color.WhiteSmoke;
            base.ClientSize = new Size(0x27a, 0x1a8);
            base.Controls.Add(this.groupBox);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button1);
            base.Controls.Add(this.pictureBox);
            base.Controls.Add(this.helpLabel);
            base.Controls.Add(this.backgroundPictureBox);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (Icon)manager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.Menu = this.mainMenu;
            base.MinimizeBox = false;
            base.Name = "OnLossWatchW";
            this.Text = "OnLossWatch";
            base.Closing += new CancelEventHandler(this.DiagValidateOLW_Closing);
            base.Load += new EventHandler(this.DiagValidateOLW_Load);
            this.groupBox.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Paints the help label on the background picture box.
        /// </summary>
        private void BackgroundPictureBox_Paint(object sender, PaintEventArgs e)
        {
            // Any exception from drawing is discarded, so the background still paints as a plain
            // image.
            try
            {
                GuiUtilities.DrawLabelOnPictureBox(this, this.helpLabel, this.backgroundPictureBox, e.Graphics);
            }
            catch
            {
            }
        }

        /// <summary>
        /// The help label is hidden and its text only appears when the paint handler draws it, so
        /// the picture box must repaint when the text changes.
        /// </summary>
        private void HelpLabel_TextChanged(object sender, EventArgs e)
        {
            this.backgroundPictureBox.Refresh();
        }

        private void RepairButton_Click(object sender, EventArgs e)
        {
            this.SetWorking(true);
            this.listView.Items.Add(new ListViewItem("OnLossWatch validatie gestart..."));
            this.bOLWValidationShallBeExecuted = true;
        }

        private void DiagValidateOLW_Closing(object sender, CancelEventArgs e)
        {
            // e.Cancel is left alone, so closing is never blocked; it only signals the running
            // diagnostics operation.
            SyncInfo.Instance.SyncEngine.diagnosticsWrapper.bAbortOperation = true;
        }

        private void DiagValidateOLW_Load(object sender, EventArgs e)
        {
            this.SetWorking(true);
            this.listView.Items.Add(new ListViewItem("OnLossWatch validatie gestart..."));
            this.bOLWValidationShallBeExecuted = true;
            // At the designer list width of 586 this gives 381 (380.9 rounded) and 176 (175.8
            // rounded), leaving about 5% for the border and scrollbar.
            this.columnHeader.Width = Convert.ToInt32(this.listView.Width * 0.65);
            this.columnHeader2.Width = Convert.ToInt32(this.listView.Width * 0.3);
        }

        private void CloseMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void WorkingTimer_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// While working, both buttons are disabled and pictureBox is shown as a busy marker, so
        /// the user can't close or restart mid-run.
        /// </summary>
        private void SetWorking(bool working)
        {
            if (working)
            {
                this.listView.BackColor = Color.LightGoldenrodYellow;
            }
            else
            {
                this.listView.BackColor = Color.WhiteSmoke;
            }
            this.button2.Enabled = !working;
            this.button1.Enabled = !working;
            this.pictureBox.Visible = working;
        }

        public void PerformExecuteOLWvalidation()
        {
            ListViewItem item = new ListViewItem(this.lastOLWtimeStamp.ToString());
            item.SubItems.Add("OK");
            this.bOLWShallBeValidated = true;
        }

        /// <summary>
        /// Example: last=1000, measure=3000, current=5000 gives changeFound and logs "5  0/25",
        /// since the display divides by 1000 with integer division. With last=-1 and current=2000,
        /// a jump from negative to positive is not a change, but flag4 is true, so the run ends. If
        /// neither condition holds, nothing is added.
        /// </summary>
        public void PerformOLWvalidation()
        {
            ListViewItem item;
            ListViewItem item3;
            bool flag = this.lastOLWtimeStamp < 0;
            bool flag2 = this.currentOLWtimeStamp > 0;
            bool flag3 = this.currentOLWtimeStamp > this.lastOLWtimeStamp;
            bool changeFound = (this.lastOLWtimeStamp < this.currentOLWtimeStamp) && (this.measureOLWtimeStamp < this.currentOLWtimeStamp) && !(flag && flag2);
            bool flag4 = ((flag && flag2) && flag3) || ((this.lastOLWtimeStamp > this.currentOLWtimeStamp) && (this.measureOLWtimeStamp > this.currentOLWtimeStamp));
            // After 25 logged changes the else branch runs on the next call, whatever the
            // timestamps are.
            if (this.changeCount < 25)
            {
                if (changeFound)
                {
                    item = new ListViewItem(((this.currentOLWtimeStamp / 1000)).ToString() + @"  " + this.changeCount.ToString() + "/" + 25.ToString() + " wijzigingen gevonden");
                    item.SubItems.Add("OK");
                    item.ForeColor = Color.DarkGoldenrod;
                    this.listView.Items.Add(item);
                    this.changeCount++;
                    this.lastOLWtimeStamp = this.currentOLWtimeStamp;
                    // The list is trimmed back to 20 rows by removing the oldest entry (index 0)
                    // first.
                    if (this.listView.Items.Count > 20)
                    {
                        while (this.listView.Items.Count > 20)
                        {
                            this.listView.Items[0].Remove();
                        }
                    }
                }
                else if (flag4)
                {
                    item = new ListViewItem(((this.currentOLWtimeStamp / 1000)).ToString() + @"  " + this.changeCount.ToString() + "/" + 25.ToString() + " wijzigingen gevonden");
                    item.SubItems.Add("Eerste OnLossWatch beëindigd");
                    item.ForeColor = Color.Green;
                    this.listView.Items.Add(item);
                    item3 = new ListViewItem(string.Empty);
                    this.listView.Items.Add(item3);
                    // Ending a run resets the counter and clears bOLWShallBeValidated, and
                    // SetWorking(false) re-enables the buttons.
                    this.changeCount = 0;
                    this.bOLWShallBeValidated = false;
                    this.SetWorking(false);
                    if (this.listView.Items.Count > 20)
                    {
                        while (this.listView.Items.Count > 20)
                        {
                            this.listView.Items[0].Remove();
                        }
                    }
                }
            }
            else
            {
                ListViewItem item2 = new ListViewItem("Volledige OnLossWatch, " + this.changeCount.ToString() + "/" + 25.ToString() + " wijzigingen gevonden");
                item2.ForeColor = Color.Red;
                this.listView.Items.Add(item2);
                item3 = new ListViewItem(string.Empty);
                this.listView.Items.Add(item3);
                this.changeCount = 0;
                this.bOLWShallBeValidated = false;
                this.SetWorking(false);
                if (this.listView.Items.Count > 20)
                {
                    while (this.listView.Items.Count > 20)
                    {
                        this.listView.Items[0].Remove();
                    }
                }
            }
        }
    }
}
