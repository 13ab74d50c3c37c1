/*
 * Shows a modal dialog that asks the user which of two conflicting file versions to keep. The
 * constructor stores both file paths and builds the explanatory text, and the Load handler fills
 * the other captions with translated strings. The two links let the user open either file before
 * choosing. Begin and Cancel record the result in optionChosen and rememberChoice and then close
 * the form. ShowDialog blocks until the form closes and then returns optionChosen, so callers
 * should read IsRememberChoice only after it returns.
 */
namespace SYDERA
{
    using BELDADEX;
    using SYDERAInterface;
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using q = T1_Diag.StringEncrypter;

    public class ControlShowFSConflict : Form
    {
        private Panel panelTop;
        private IContainer components;
        private Label labelTop;
        private Label labelComment;
        private Panel panelOptions;
        private Button buttonBegin;
        private Button buttonCancel;
        private Form ownerForm;
        private string fileLocation1;
        private string fileLocation2;
        private string filename1;
        private string filename2;
        /// <summary>
        /// 0 means no choice or cancelled, 1 means keep the first file, and 2 means keep the
        /// second.
        /// </summary>
        private int optionChosen;
        /// <summary>
        /// Set from the checkbox only when Begin is clicked; Cancel clears it.
        /// </summary>
        private bool rememberChoice;
        private Process process1;
        private Process process2;
        private RadioButton radioKeep1;
        private Label labSubOption1;
        private LinkLabel linkFile1;
        private RadioButton radioKeep2;
        private Label labSubOpion2;
        private LinkLabel linkFile2;
        private CheckBox checkBoxRemember;

        /// <summary>
        /// file1 and file2 are the paths opened by the view links, while fileName1 and fileName2
        /// are only the names shown in the message.
        /// </summary>
        public ControlShowFSConflict(Form sender, string networkName, string file1, string fileName1, string date, string file2, string fileName2)
        {
            this.InitializeComponent();
            this.optionChosen = 0;
            this.ownerForm = sender;
            this.labelTop.Text += q.dy(-85617873) + networkName + q.dy(-85617873);
            string text1 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.ChooseWhichOneYouWantToKeep);
            // Each placeholder in the translated message is replaced in turn: one with a fixed
            // string, then with fileName1, date and fileName2.
            text1 = text1.Replace(q.dy(-85617881), q.dy(-85617870));
            text1 = text1.Replace(q.dy(-85617846), fileName1);
            text1 = text1.Replace(q.dy(-85617827), date);
            text1 = text1.Replace(q.dy(-85617809), fileName2);
            this.labelComment.Text = text1;
            this.fileLocation1 = file1;
            this.fileLocation2 = file2;
            this.filename1 = fileName1;
            this.filename2 = fileName2;
        }

        /// <summary>
        /// Hides Form.ShowDialog so the caller gets the chosen option (0, 1 or 2) instead of a
        /// DialogResult, which is discarded.
        /// </summary>
        public new int ShowDialog()
        {
            DialogResult result1 = base.ShowDialog(this.ownerForm);
            return this.optionChosen;
        }

        /// <summary>
        /// Lets code outside the dialog close it while it is shown, leaving the result at 0 so the
        /// caller treats it as no choice.
        /// </summary>
        public void StopShowing()
        {
            this.optionChosen = 0;
            base.Close();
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
            ComponentResourceManager manager1 = new ComponentResourceManager(typeof(ControlShowFSConflict));
            this.panelTop = new Panel();
            this.labelTop = new Label();
            this.labelComment = new Label();
            this.panelOptions = new Panel();
            this.linkFile2 = new LinkLabel();
            this.labSubOpion2 = new Label();
            this.radioKeep2 = new RadioButton();
            this.linkFile1 = new LinkLabel();
            this.labSubOption1 = new Label();
            this.radioKeep1 = new RadioButton();
            this.buttonBegin = new Button();
            this.buttonCancel = new Button();
            this.process1 = new Process();
            this.process2 = new Process();
            this.checkBoxRemember = new CheckBox();
            this.panelTop.SuspendLayout();
            this.panelOptions.SuspendLayout();
            base.SuspendLayout();
            this.panelTop.BackColor = Color.White;
            this.panelTop.Controls.Add(this.labelTop);
            this.panelTop.Location = new Point(0, 0);
            this.panelTop.Name = q.dy(-85617808);
            this.panelTop.Size = new Size(0x210, 0x38);
            this.panelTop.TabIndex = 2;
            this.labelTop.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelTop.Font = new Font(q.dy(-85620048), 12.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelTop.Location = new Point(0x10, 0x10);
            this.labelTop.Name = q.dy(-85617777);
            this.labelTop.Size = new Size(0x188, 0x17);
            this.labelTop.TabIndex = 0;
            this.labelTop.Text = q.dy(-85617766);
            this.labelTop.TextAlign = ContentAlignment.MiddleLeft;
            this.labelComment.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelComment.Font = new Font(q.dy(-85620048), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.labelComment.Location = new Point(8, 0x40);
            this.labelComment.Name = q.dy(-85619040);
            this.labelComment.Size = new Size(400, 0x48);
            this.labelComment.TabIndex = 3;
            this.labelComment.TextAlign = ContentAlignment.MiddleLeft;
            this.panelOptions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.panelOptions.Controls.Add(this.linkFile2);
            this.panelOptions.Controls.Add(this.labSubOpion2);
            this.panelOptions.Controls.Add(this.radioKeep2);
            this.panelOptions.Controls.Add(this.linkFile1);
            this.panelOptions.Controls.Add(this.labSubOption1);
            this.panelOptions.Controls.Add(this.radioKeep1);
            this.panelOptions.Location = new Point(0, 0x90);
            this.panelOptions.Name = q.dy(-85617731);
            this.panelOptions.Size = new Size(0x1a3, 0xc0);
            this.panelOptions.TabIndex = 7;
            this.linkFile2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.linkFile2.LinkColor = Color.FromArgb(50, 0x65, 0xcc);
            this.linkFile2.Location = new Point(0x20, 160);
            this.linkFile2.Name = q.dy(-85617720);
            this.linkFile2.Size = new Size(0x178, 0x17);
            this.linkFile2.TabIndex = 5;
            this.linkFile2.TabStop = true;
            this.linkFile2.Text = q.dy(-85617711);
            this.linkFile2.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkFile2_LinkClicked);
            this.labSubOpion2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labSubOpion2.Location = new Point(0x20, 0x80);
            this.labSubOpion2.Name = q.dy(-85617689);
            this.labSubOpion2.Size = new Size(0x178, 0x20);
            this.labSubOpion2.TabIndex = 4;
            this.labSubOpion2.Text = q.dy(-85617678);
            this.radioKeep2.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.radioKeep2.FlatStyle = FlatStyle.System;
            this.radioKeep2.Font = new Font(q.dy(-85618144), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.radioKeep2.Location = new Point(0x10, 0x68);
            this.radioKeep2.Name = q.dy(-85618607);
            this.radioKeep2.Size = new Size(0x188, 0x18);
            this.radioKeep2.TabIndex = 3;
            this.radioKeep2.Text = q.dy(-85618568);
            this.linkFile1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.linkFile1.LinkColor = Color.FromArgb(50, 0x65, 0xcc);
            this.linkFile1.Location = new Point(0x20, 0x48);
            this.linkFile1.Name = q.dy(-85618557);
            this.linkFile1.Size = new Size(0x178, 0x17);
            this.linkFile1.TabIndex = 2;
            this.linkFile1.TabStop = true;
            this.linkFile1.Text = q.dy(-85618540);
            this.linkFile1.LinkClicked += new LinkLabelLinkClickedEventHandler(this.linkFile1_LinkClicked);
            this.labSubOption1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labSubOption1.Location = new Point(0x20, 40);
            this.labSubOption1.Name = q.dy(-85618503);
            this.labSubOption1.Size = new Size(0x178, 0x20);
            this.labSubOption1.TabIndex = 1;
            this.labSubOption1.Text = q.dy(-85618508);
            this.radioKeep1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.radioKeep1.FlatStyle = FlatStyle.System;
            this.radioKeep1.Font = new Font(q.dy(-85618144), 9.75f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.radioKeep1.Location = new Point(0x10, 0x10);
            this.radioKeep1.Name = q.dy(-85618401);
            this.radioKeep1.Size = new Size(0x188, 0x18);
            this.radioKeep1.TabIndex = 0;
            this.radioKeep1.Text = q.dy(-85618398);
            this.buttonBegin.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonBegin.FlatStyle = FlatStyle.System;
            this.buttonBegin.Location = new Point(0x48, 0x177);
            this.buttonBegin.Name = q.dy(-85618360);
            this.buttonBegin.Size = new Size(0x4b, 0x17);
            this.buttonBegin.TabIndex = 8;
            this.buttonBegin.Text = q.dy(-85620120);
            this.buttonBegin.Click += new EventHandler(this.buttonBegin_Click);
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.FlatStyle = FlatStyle.System;
            this.buttonCancel.Location = new Point(0x108, 0x177);
            this.buttonCancel.Name = q.dy(-85618362);
            this.buttonCancel.Size = new Size(0x4b, 0x17);
            this.buttonCancel.TabIndex = 9;
            this.buttonCancel.Text = q.dy(-85620109);
            this.buttonCancel.Click += new EventHandler(this.buttonCancel_Click);
            this.process1.EnableRaisingEvents = true;
            this.process1.StartInfo.Domain = string.Empty;
            this.process1.StartInfo.LoadUserProfile = false;
            this.process1.StartInfo.Password = null;
            this.process1.StartInfo.StandardErrorEncoding = null;
            this.process1.StartInfo.StandardOutputEncoding = null;
            this.process1.StartInfo.UserName = string.Empty;
            this.process1.SynchronizingObject = this;
            this.process2.EnableRaisingEvents = true;
            this.process2.StartInfo.Domain = string.Empty;
            this.process2.StartInfo.LoadUserProfile = false;
            this.process2.StartInfo.Password = null;
            this.process2.StartInfo.StandardErrorEncoding = null;
            this.process2.StartInfo.StandardOutputEncoding = null;
            this.process2.StartInfo.UserName = string.Empty;
            this.process2.SynchronizingObject = this;
            this.checkBoxRemember.FlatStyle = FlatStyle.System;
            this.checkBoxRemember.Location = new Point(5, 0x15a);
            this.checkBoxRemember.Name = q.dy(-85618348);
            this.checkBoxRemember.Size = new Size(0x199, 0x11);
            this.checkBoxRemember.TabIndex = 11;
            this.checkBoxRemember.Text = q.dy(-85618317);
            this.checkBoxRemember.UseVisualStyleBackColor = true;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.ClientSize = new Size(0x1a2, 0x198);
            base.ControlBox = false;
            base.Controls.Add(this.checkBoxRemember);
            base.Controls.Add(this.buttonCancel);
            base.Controls.Add(this.buttonBegin);
            base.Controls.Add(this.labelComment);
            base.Controls.Add(this.panelTop);
            base.Controls.Add(this.panelOptions);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (Icon) manager1.GetObject(q.dy(-85619791));
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = q.dy(-85618267);
            this.Text = q.dy(-85618239);
            base.Load += new EventHandler(this.ControlShowFSConflict_Load);
            this.panelTop.ResumeLayout(false);
            this.panelOptions.ResumeLayout(false);
            base.ResumeLayout(false);
        }

        private void linkFile1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // A new ProcessStartInfo is created on each click, so clicking again starts another
            // process on the same path.
            this.process1.StartInfo = new ProcessStartInfo(this.fileLocation1);
            bool flag1 = this.process1.Start();
        }

        private void linkFile2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.process2.StartInfo = new ProcessStartInfo(this.fileLocation2);
            bool flag1 = this.process2.Start();
        }

        /// <summary>
        /// If neither radio button is checked, optionChosen keeps its earlier value, which starts
        /// at 0. For example, with the checkbox ticked and radioKeep2 selected, the dialog returns
        /// 2 and IsRememberChoice is true.
        /// </summary>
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
            // Cancel clears both results, so a cancelled dialog never asks the caller to reuse a
            // choice.
            this.rememberChoice = false;
            this.optionChosen = 0;
            base.Close();
        }

        private void ControlShowFSConflict_Load(object sender, EventArgs e)
        {
            // Runs when the form loads, so these translated captions replace the designer's
            // placeholder texts before the dialog appears.
            MiscIO.FormatForWinXP(this, true);
            this.Text = GUIInterface.Instance.GetProductName();
            this.labelTop.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.NetworkConflicts);
            this.linkFile2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.ViewAnVersionFile);
            this.labSubOpion2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.KeepAnVersionFile);
            this.radioKeep2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.KeepAnVersion);
            this.linkFile1.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.ViewFile);
            this.labSubOption1.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.KeepCurrentVersionFile);
            this.radioKeep1.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.KeepCurrentVersion);
            this.buttonBegin.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Begin);
            this.buttonCancel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Cancel);
            this.checkBoxRemember.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.DoTheSameWithTheRestThedifferences);
        }

        public bool IsRememberChoice
        {
            get
            {
                return this.rememberChoice;
            }
            set
            {
                this.rememberChoice = value;
            }
        }
    }
}
