/*
 * A fixed dialog that asks the user to pick one of two radio options under a centred message
 * label. The label and both option texts start empty, so callers fill them through the internal
 * fields before showing the dialog. Option 1 is preselected. OK yields DialogResult.Yes, and
 * Cancel or Escape yields DialogResult.Cancel.
 */
namespace BELLEBEX
{
    using BELDADEX;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Windows.Forms;

    public class DecideBetween2Message : Form
    {
        internal Label messageLabel;
        internal RadioButton option1RadioButton;
        internal RadioButton option2RadioButton;
        internal Button cancelButton;
        internal Button okButton;
        private Container components;

        public DecideBetween2Message(SyncInfo syncInfo)
        {
            this.InitializeComponent();
            this.Text = SyncInfo.productName;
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
            ResourceManager manager = new ResourceManager(typeof(BELLEBEX.DecideBetween2Message));
            this.messageLabel = new Label();
            this.option1RadioButton = new RadioButton();
            this.option2RadioButton = new RadioButton();
            this.cancelButton = new Button();
            this.okButton = new Button();
            this.SuspendLayout();
            this.messageLabel.Location = new Point(8, 8);
            this.messageLabel.Name = "_Message";
            this.messageLabel.Size = new Size(0x198, 0x17);
            this.messageLabel.TabIndex = 0;
            this.messageLabel.TextAlign = ContentAlignment.MiddleCenter;
            this.option1RadioButton.Checked = true;
            this.option1RadioButton.Location = new Point(8, 40);
            this.option1RadioButton.Name = "_Option1";
            this.option1RadioButton.Size = new Size(0x198, 0x18);
            this.option1RadioButton.TabIndex = 1;
            this.option1RadioButton.TabStop = true;
            this.option1RadioButton.Text = "";
            this.option2RadioButton.Location = new Point(8, 0x40);
            this.option2RadioButton.Name = "_Option2";
            this.option2RadioButton.Size = new Size(0x198, 0x18);
            this.option2RadioButton.TabIndex = 2;
            this.option2RadioButton.Text = "";
            this.cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.cancelButton.DialogResult = DialogResult.Cancel;
            this.cancelButton.FlatStyle = FlatStyle.System;
            this.cancelButton.Location = new Point(0xd8, 0x60);
            this.cancelButton.Name = "_Cancel";
            this.cancelButton.Size = new Size(100, 0x17);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new EventHandler(this.CancelButton_Click);
            this.okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.okButton.DialogResult = DialogResult.Yes;
            this.okButton.FlatStyle = FlatStyle.System;
            this.okButton.Location = new Point(0x58, 0x60);
            this.okButton.Name = "_Ok";
            this.okButton.Size = new Size(100, 0x17);
            this.okButton.TabIndex = 4;
            this.okButton.Text = "Ok";
            this.okButton.Click += new EventHandler(this.OkButton_Click);
            base.AutoScaleBaseSize = new Size(5, 13);
            base.CancelButton = this.cancelButton;
            this.ClientSize = new Size(0x1aa, 0x80);
            base.ControlBox = false;
            base.Controls.Add(this.cancelButton);
            base.Controls.Add(this.okButton);
            base.Controls.Add(this.option2RadioButton);
            base.Controls.Add(this.option1RadioButton);
            base.Controls.Add(this.messageLabel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Icon = (Icon) manager.GetObject("$this.Icon");
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            this.Name = "DecideTwo";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = SyncInfo.productName;
            base.ResumeLayout(false);
        }

        private void OkButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
