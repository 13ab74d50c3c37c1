/*
 * A dialog that starts the external DiagDAT.exe analyzer from the application folder, optionally
 * passing a log directory. On Load it closes the form if that program file is missing. The browse
 * button fills the path box from a folder picker, and Execute starts the process and closes the
 * form. The hidden title label is painted onto the header image rather than shown itself.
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
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class DiagCallLogAnalyzer : Form
    {
        private PictureBox headerPictureBox;
        private Label sourceLabel;
        private Button cancelButton;
        private Button executeButton;
        private MainMenu mainMenu;
        private MenuItem fileMenuItem;
        private MenuItem blankMenuItem;
        private MenuItem executeMenuItem;
        private MenuItem cancelMenuItem;
        private Label titleLabel;
        /// <summary>
        /// Full path of DiagDAT.exe in the application directory, set in the constructor and
        /// checked on Load before any launch.
        /// </summary>
        private string analyzerPath;
        private Button browseButton;
        private TextBox pathTextBox;
        private FolderBrowserDialog folderBrowserDialog;
        private Container components;

        public DiagCallLogAnalyzer()
        {
            this.InitializeComponent();
            this.analyzerPath = MiscIO.GetAppPath() + @"DiagDAT.exe";
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ResourceManager manager = new ResourceManager(typeof(BELLEBEX.DiagCallLogAnalyzer));
            this.headerPictureBox = new PictureBox();
            this.pathTextBox = new TextBox();
            this.sourceLabel = new Label();
            this.cancelButton = new Button();
            this.executeButton = new Button();
            this.titleLabel = new Label();
            this.mainMenu = new MainMenu();
            this.fileMenuItem = new MenuItem();
            this.blankMenuItem = new MenuItem();
            this.executeMenuItem = new MenuItem();
            this.cancelMenuItem = new MenuItem();
            this.folderBrowserDialog = new FolderBrowserDialog();
            this.browseButton = new Button();
            this.SuspendLayout();
            this.headerPictureBox.Image = (Image) manager.GetObject("pictureBoxSNS$Image");
            this.headerPictureBox.Location = new Point(0, 0);
            this.headerPictureBox.Name = "pictureBoxSNS";
            this.headerPictureBox.Size = new Size(0x1a0, 60);
            this.headerPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            this.headerPictureBox.TabIndex = 9;
            this.headerPictureBox.TabStop = false;
            this.headerPictureBox.Paint += delegate (object sender, PaintEventArgs e) {
                try
                {
                    BELDADEX.GuiUtilities.DrawLabelOnPictureBox(this, this.titleLabel, this.headerPictureBox, e.Graphics);
                }
                catch
                {
                }
            };
            this.pathTextBox.Location = new Point(0x78, 0x48);
            this.pathTextBox.Name = "Path";
            this.pathTextBox.Size = new Size(0xf0, 20);
            this.pathTextBox.TabIndex = 11;
            this.pathTextBox.Text = "";
            this.sourceLabel.BackColor = Color.WhiteSmoke;
            this.sourceLabel.Location = new Point(8, 0x48);
            this.sourceLabel.Name = "lblSourceDescrip";
            this.sourceLabel.Size = new Size(0x70, 0x10);
            this.sourceLabel.TabIndex = 12;
            this.sourceLabel.Text = "Log File Directory:";
            this.sourceLabel.TextAlign = ContentAlignment.MiddleLeft;
            this.cancelButton.BackColor = SystemColors.Control;
            this.cancelButton.Location = new Point(0x148, 0x68);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.TabIndex = 0x10;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += delegate (object sender, EventArgs e) {
                this.Close();
            };
            this.executeButton.BackColor = SystemColors.Control;
            this.executeButton.Location = new Point(8, 0x68);
            this.executeButton.Name = "executeButton";
            this.executeButton.Size = new Size(0x70, 0x17);
            this.executeButton.TabIndex = 0x12;
            this.executeButton.Text = "Execute";
            this.executeButton.Click += new EventHandler(this.ExecuteButton_Click);
            this.titleLabel.BackColor = Color.Transparent;
            this.titleLabel.Font = new Font("Arial", 11.25f, FontStyle.Bold);
            this.titleLabel.ForeColor = Color.Black;
            this.titleLabel.ImeMode = ImeMode.NoControl;
            this.titleLabel.Location = new Point(0x10, 0x10);
            this.titleLabel.Name = "lblPCName";
            this.titleLabel.Size = new Size(0xa8, 0x1a);
            this.titleLabel.TabIndex = 0x44;
            this.titleLabel.Text = "Call Log Analyzer";
            this.titleLabel.Visible = false;
            this.titleLabel.TextChanged += new EventHandler(this.TitleLabel_TextChanged);
            this.mainMenu.MenuItems.AddRange(new MenuItem[] { this.fileMenuItem });
            this.fileMenuItem.Index = 0;
            this.fileMenuItem.MenuItems.AddRange(new MenuItem[] { this.blankMenuItem, this.executeMenuItem, this.cancelMenuItem });
            this.fileMenuItem.Text = "File";
            this.fileMenuItem.Visible = false;
            this.blankMenuItem.Index = 0;
            this.blankMenuItem.Text = "";
            this.executeMenuItem.Index = 1;
            this.executeMenuItem.Text = "Execute";
            this.executeMenuItem.Visible = false;
            this.cancelMenuItem.Index = 2;
            this.cancelMenuItem.Shortcut = Shortcut.CtrlZ;
            this.cancelMenuItem.Text = "Cancel";
            this.cancelMenuItem.Visible = false;
            this.cancelMenuItem.Click += new EventHandler(this.CancelMenuItem_Click);
            this.folderBrowserDialog.RootFolder = Environment.SpecialFolder.ApplicationData;
            this.folderBrowserDialog.ShowNewFolderButton = false;
            this.browseButton.BackColor = SystemColors.Control;
            this.browseButton.Font = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.browseButton.Location = new Point(360, 0x40);
            this.browseButton.Name = "btnBrowse";
            this.browseButton.Size = new Size(0x20, 0x18);
            this.browseButton.TabIndex = 0x45;
            this.browseButton.Text = "...";
            this.browseButton.Click += new EventHandler(this.BrowseButton_Click);
            base.AutoScaleBaseSize = new Size(5, 13);
            this.BackColor = Color.WhiteSmoke;
            this.ClientSize = new Size(410, 0x79);
            base.ControlBox = false;
            base.Controls.Add(this.browseButton);
            base.Controls.Add(this.titleLabel);
            base.Controls.Add(this.headerPictureBox);
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.executeButton);
            base.Controls.Add(this.sourceLabel);
            base.Controls.Add(this.pathTextBox);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.Menu = this.mainMenu;
            base.MinimizeBox = false;
            this.Name = "CallLogAnalyzer";
            base.ShowInTaskbar = false;
            this.Text = SyncInfo.productName;
            base.Load += new EventHandler(this.DiagCallLogAnalyzer_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The title label is hidden and appears only through the header picture's Paint handler,
        /// so the picture must be repainted for a title change to show.
        /// </summary>
        private void TitleLabel_TextChanged(object sender, EventArgs e)
        {
            try
            {
                this.headerPictureBox.Refresh();
            }
            catch
            {
            }
        }

        private void CancelMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ExecuteButton_Click(object sender, EventArgs e)
        {
            // An empty box starts the analyzer with no argument. Otherwise the argument is the
            // dialog's SelectedPath, not the box text, with every space turned into '#', so C:\My
            // Logs is passed as C:\My#Logs.
            if (this.pathTextBox.Text.Equals(string.Empty))
            {
                ProcessStartInfo startInfo = new ProcessStartInfo(this.analyzerPath);
                Process.Start(startInfo);
                this.Close();
            }
            else
            {
                string path = this.folderBrowserDialog.SelectedPath;
                path = path.Replace(' ', '#');
                ProcessStartInfo info2 = new ProcessStartInfo(this.analyzerPath, path);
                Process.Start(info2);
                this.Close();
            }
        }

        private void DiagCallLogAnalyzer_Load(object sender, EventArgs e)
        {
            // Closing here ends the form before Execute can try to start a missing program.
            if (!File.Exists(this.analyzerPath))
            {
                string caption = "Diagnostics Analyzer Program";
                DialogResult result = MessageBox.Show(caption + this.analyzerPath + @" does not exist." + "\r\n" + "This program will be closed.");
                this.Close();
            }
        }

        private void BrowseButton_Click(object sender, EventArgs e)
        {
            this.folderBrowserDialog.Description = "Please, Select Log Files Directory";
            if (this.folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                this.pathTextBox.Text = this.folderBrowserDialog.SelectedPath;
            }
        }
    }
}
