/*
 * Collects a store password in a modal form. The constructor builds the fixed layout and sets the
 * owner. The Load handler then fills in the captions through the language lookup. Pressing OK
 * copies the typed text into password and clears canceled before the dialog returns. Cancel,
 * Escape or closing the window leaves both fields at their defaults.
 */
namespace SYDERA
{
    using BELDADEX;
    using SYDERAInterface;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Asks for the password of a password-protected Outlook store (WizardDialog.OutlookSetup): labelStoreValue shows the store's name,
    /// labelProfileValue its profile. After ShowDialog, canceled tells whether the user cancelled and password holds the entry.
    /// </summary>
    public class LoginPstDialog : Form
    {
        private Label labelStore;
        internal Label labelStoreValue;
        private Label labelProfile;
        internal Label labelProfileValue;
        private Label labelPassword;
        private TextBox textPassword;
        private Button buttonOk;
        private Button buttonCancel;
        /// <summary>
        /// Starts true, so any way of closing other than OK is reported as a cancel, with password
        /// left empty.
        /// </summary>
        internal bool canceled = true;
        internal string password = string.Empty;

        public LoginPstDialog(Form owner)
        {
            this.InitializeComponent();
            // With CenterParent as the start position, setting the owner places the dialog over
            // that form.
            this.Owner = owner;
        }

        private void InitializeComponent()
        {
            this.labelStore = new Label();
            this.labelStoreValue = new Label();
            this.labelProfile = new Label();
            this.labelProfileValue = new Label();
            this.labelPassword = new Label();
            this.textPassword = new TextBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            base.SuspendLayout();
            this.labelStore.Location = new Point(12, 16);
            this.labelStore.Size = new Size(100, 20);
            this.labelStoreValue.Location = new Point(116, 16);
            this.labelStoreValue.Size = new Size(220, 20);
            this.labelProfile.Location = new Point(12, 40);
            this.labelProfile.Size = new Size(100, 20);
            this.labelProfileValue.Location = new Point(116, 40);
            this.labelProfileValue.Size = new Size(220, 20);
            this.labelPassword.Location = new Point(12, 68);
            this.labelPassword.Size = new Size(100, 20);
            this.textPassword.Location = new Point(116, 66);
            this.textPassword.PasswordChar = '*';
            this.textPassword.Size = new Size(220, 20);
            this.textPassword.TabIndex = 0;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(180, 100);
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = 1;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(261, 100);
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(348, 136);
            base.Controls.Add(this.labelStore);
            base.Controls.Add(this.labelStoreValue);
            base.Controls.Add(this.labelProfile);
            base.Controls.Add(this.labelProfileValue);
            base.Controls.Add(this.labelPassword);
            base.Controls.Add(this.textPassword);
            base.Controls.Add(this.buttonOk);
            base.Controls.Add(this.buttonCancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            base.Load += new EventHandler(this.LoginPstDialog_Load);
            base.ResumeLayout(false);
        }

        private void LoginPstDialog_Load(object sender, EventArgs e)
        {
            MiscIO.FormatForWinXP(this, true);
            this.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Key_LogonPersonalOLStore);
            this.labelStore.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Key_OLStoreName);
            this.labelProfile.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Key_Profile);
            this.labelPassword.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Key_Password);
            this.buttonOk.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Key_OK);
            this.buttonCancel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Key_Cancel);
        }

        /// <summary>
        /// Runs from the OK button's click, so both fields are set by the time ShowDialog returns
        /// OK.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            this.password = this.textPassword.Text;
            this.canceled = false;
        }
    }
}
