namespace SYDERA
{
    using BELDADEX;
    using SYDERAInterface;
    using System;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The Outlook conflict dialog (sibling of ControlShowFSConflict): one Outlook item was changed by two members
    /// at once. It shows both versions (who changed it, on which computer, and a link that opens the item) and
    /// asks which one to keep: ShowRequests answers 0 (neither), 1 (the own version) or 2 (the other member's).
    /// </summary>
    public class ControlShowOLConflict : Form
    {
        private Panel panelTop;
        private Label labelTop;
        private RadioButton radioKeep1;
        private Label labSubOption1;
        private LinkLabel linkItem1;
        private RadioButton radioKeep2;
        private Label labSubOption2;
        private LinkLabel linkItem2;
        private CheckBox checkBoxRemember;
        private Button buttonBegin;
        private Button buttonCancel;
        private Form ownerForm;
        private string networkName;
        private string itemFile1;
        private string itemFile2;
        private int optionChosen;
        private bool rememberChoice;

        /// <summary>
        /// folder1/folder2 are the files of the two versions of the item (as GetOLConflictData gives them).
        /// </summary>
        public ControlShowOLConflict(Form sender, string network, string folder1, string user1, string email1, string computer1, string folder2, string user2, string email2, string computer2)
        {
            this.InitializeComponent();
            this.optionChosen = 0;
            this.ownerForm = sender;
            this.networkName = network;
            this.itemFile1 = folder1;
            this.itemFile2 = folder2;
            this.labSubOption1.Text = user1 + " <" + email1 + ">, " + computer1;
            this.labSubOption2.Text = user2 + " <" + email2 + ">, " + computer2;
        }

        /// <summary>
        /// Shows the dialog modal to its owner and returns the version chosen: 0 neither, 1 the own, 2 the other.
        /// </summary>
        public int ShowRequests()
        {
            base.ShowDialog(this.ownerForm);
            return this.optionChosen;
        }

        /// <summary>
        /// True if Begin was pressed with the box ticked: the same choice is used for the next conflicts.
        /// </summary>
        public bool IsRememberChoice
        {
            get
            {
                return this.rememberChoice;
            }
        }

        private void InitializeComponent()
        {
            this.panelTop = new Panel();
            this.labelTop = new Label();
            this.radioKeep1 = new RadioButton();
            this.labSubOption1 = new Label();
            this.linkItem1 = new LinkLabel();
            this.radioKeep2 = new RadioButton();
            this.labSubOption2 = new Label();
            this.linkItem2 = new LinkLabel();
            this.checkBoxRemember = new CheckBox();
            this.buttonBegin = new Button();
            this.buttonCancel = new Button();
            this.panelTop.SuspendLayout();
            base.SuspendLayout();
            this.panelTop.BackColor = Color.White;
            this.panelTop.Controls.Add(this.labelTop);
            this.panelTop.Location = new Point(0, 0);
            this.panelTop.Size = new Size(420, 56);
            this.labelTop.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelTop.Font = new Font(this.Font.FontFamily, 12.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelTop.Location = new Point(16, 16);
            this.labelTop.Size = new Size(392, 23);
            this.labelTop.TextAlign = ContentAlignment.MiddleLeft;
            this.radioKeep1.Location = new Point(16, 72);
            this.radioKeep1.Size = new Size(392, 24);
            this.radioKeep1.TabIndex = 0;
            this.labSubOption1.Location = new Point(32, 98);
            this.labSubOption1.Size = new Size(376, 20);
            this.linkItem1.Location = new Point(32, 120);
            this.linkItem1.Size = new Size(376, 20);
            this.linkItem1.TabIndex = 1;
            this.linkItem1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkItem1_LinkClicked);
            this.radioKeep2.Location = new Point(16, 152);
            this.radioKeep2.Size = new Size(392, 24);
            this.radioKeep2.TabIndex = 2;
            this.labSubOption2.Location = new Point(32, 178);
            this.labSubOption2.Size = new Size(376, 20);
            this.linkItem2.Location = new Point(32, 200);
            this.linkItem2.Size = new Size(376, 20);
            this.linkItem2.TabIndex = 3;
            this.linkItem2.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkItem2_LinkClicked);
            this.checkBoxRemember.Location = new Point(8, 236);
            this.checkBoxRemember.Size = new Size(400, 20);
            this.checkBoxRemember.TabIndex = 4;
            this.buttonBegin.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonBegin.Location = new Point(72, 268);
            this.buttonBegin.Size = new Size(75, 23);
            this.buttonBegin.TabIndex = 5;
            this.buttonBegin.Click += new EventHandler(this.buttonBegin_Click);
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.Location = new Point(264, 268);
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 6;
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            this.ClientSize = new Size(420, 304);
            base.ControlBox = false;
            base.Controls.Add(this.panelTop);
            base.Controls.Add(this.radioKeep1);
            base.Controls.Add(this.labSubOption1);
            base.Controls.Add(this.linkItem1);
            base.Controls.Add(this.radioKeep2);
            base.Controls.Add(this.labSubOption2);
            base.Controls.Add(this.linkItem2);
            base.Controls.Add(this.checkBoxRemember);
            base.Controls.Add(this.buttonBegin);
            base.Controls.Add(this.buttonCancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Load += new EventHandler(this.ControlShowOLConflict_Load);
            this.panelTop.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void ControlShowOLConflict_Load(object sender, EventArgs e)
        {
            MiscIO.FormatForWinXP(this, true);
            this.Text = GUIInterface.Instance.GetProductName();
            this.labelTop.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.NetworkConflicts) + " " + this.networkName;
            this.radioKeep1.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.KeepCurrentVersion);
            this.linkItem1.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.ViewFile);
            this.radioKeep2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.KeepAnVersion);
            this.linkItem2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.ViewAnVersionFile);
            this.buttonBegin.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Begin);
            this.buttonCancel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Cancel);
            this.checkBoxRemember.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.DoTheSameWithTheRestThedifferences);
        }

        private void linkItem1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(new ProcessStartInfo(this.itemFile1));
        }

        private void linkItem2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Process.Start(new ProcessStartInfo(this.itemFile2));
        }

        private void buttonBegin_Click(object sender, EventArgs e)
        {
            this.rememberChoice = this.checkBoxRemember.Checked;
            if (this.radioKeep1.Checked)
            {
                this.optionChosen = 1;
            }
            else if (this.radioKeep2.Checked)
            {
                this.optionChosen = 2;
            }
            base.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.rememberChoice = false;
            this.optionChosen = 0;
            base.Close();
        }
    }
}
