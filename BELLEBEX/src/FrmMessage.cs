/*
 * Builds a fixed-size dialog whose three buttons close it with Yes, OK or No through their
 * DialogResult. label1 and llMessage occupy the same area, with the link label hidden, so the
 * caller shows whichever one fits. The password row also starts hidden.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BELDADEX;

namespace BELLEBEX
{
    /// <summary>
    /// Small message box: a message (plain, or with a link that opens the page of LinkLanguageKey),
    /// an optional password entry, and the buttons btn1 (Yes), btn2 (OK) and btn3 (No), which close it with
    /// that result.
    /// </summary>
    public class FrmMessage : Form
    {
        public Label label1;
        public LinkLabel llMessage;
        public Label labelPasswordForProtectedLink;
        public TextBox tbPassword;
        public Button btn1;
        public Button btn2;
        public Button btn3;

        /// <summary>
        /// The language key of the address the link of llMessage opens.
        /// </summary>
        public LanguageKeys LinkLanguageKey;

        /// <summary>
        /// Where the link is reported to come from when it is opened.
        /// </summary>
        public UserActionSource.SourceEnum LinkSource;

        public FrmMessage()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.llMessage = new LinkLabel();
            this.labelPasswordForProtectedLink = new Label();
            this.tbPassword = new TextBox();
            this.btn1 = new Button();
            this.btn2 = new Button();
            this.btn3 = new Button();
            this.SuspendLayout();

            this.label1.Location = new Point(12, 12);
            this.label1.Size = new Size(376, 78);
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.label1.TabIndex = 0;

            this.llMessage.Location = new Point(12, 12);
            this.llMessage.Size = new Size(376, 78);
            this.llMessage.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.llMessage.TextAlign = ContentAlignment.MiddleCenter;
            this.llMessage.TabIndex = 1;
            this.llMessage.Visible = false;
            this.llMessage.LinkClicked += new LinkLabelLinkClickedEventHandler(this.llMessage_LinkClicked);

            this.labelPasswordForProtectedLink.Location = new Point(12, 94);
            this.labelPasswordForProtectedLink.Size = new Size(120, 20);
            this.labelPasswordForProtectedLink.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.labelPasswordForProtectedLink.TabIndex = 2;
            this.labelPasswordForProtectedLink.Visible = false;

            this.tbPassword.Location = new Point(136, 92);
            this.tbPassword.Size = new Size(252, 20);
            this.tbPassword.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tbPassword.PasswordChar = '*';
            this.tbPassword.TabIndex = 3;
            this.tbPassword.Visible = false;

            this.btn1.Location = new Point(60, 118);
            this.btn1.Size = new Size(80, 24);
            this.btn1.Anchor = AnchorStyles.Bottom;
            this.btn1.DialogResult = DialogResult.Yes;
            this.btn1.TabIndex = 4;

            this.btn2.Location = new Point(160, 118);
            this.btn2.Size = new Size(80, 24);
            this.btn2.Anchor = AnchorStyles.Bottom;
            this.btn2.DialogResult = DialogResult.OK;
            this.btn2.TabIndex = 5;

            this.btn3.Location = new Point(260, 118);
            this.btn3.Size = new Size(80, 24);
            this.btn3.Anchor = AnchorStyles.Bottom;
            this.btn3.DialogResult = DialogResult.No;
            this.btn3.TabIndex = 6;

            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(400, 150);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.llMessage);
            this.Controls.Add(this.labelPasswordForProtectedLink);
            this.Controls.Add(this.tbPassword);
            this.Controls.Add(this.btn1);
            this.Controls.Add(this.btn2);
            this.Controls.Add(this.btn3);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        private void llMessage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // LinkLanguageKey and LinkSource are read at click time, so they must be set before
            // the form is shown; if they are left unset, they keep their enum defaults.
            MiscIO.LaunchTrackingUrl(SyncInfo.Instance.Language, this.LinkLanguageKey, this.LinkSource, false, string.Empty);
        }
    }
}
