/*
 * On Send, the dialog collects files: every top-level file in the log directory when the box is
 * ticked, plus the report file if it exists. If any files were collected it archives them. It then
 * serializes a MailData object into a .dat file beside the archive, both under the AppData Temp
 * folder. The constructor shows the dialog modally, so creating it returns only after the dialog
 * closes. Failures during Send are only logged, and the dialog still closes with OK.
 */
namespace SYDERA
{
    using BELDADEX;
    using BELVITOR;
    using SYDERAInterface;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using System.Windows.Forms;

    /// <summary>
    /// The problem report (SyncService.SendReport, from the help menu or a crash/error message): the user describes
    /// the problem, may give addresses to be copied in and chooses whether the logs go along. Send packs the log
    /// files and the given report file into one archive in the Temp folder and saves the mail beside it as the
    /// mail worker reads it (MailData, account fields encrypted). SendReport only creates it: it shows itself.
    /// </summary>
    public class SendMailDialog : Form
    {
        /// <summary>
        /// The same key encrypts all six account fields.
        /// </summary>
        private const string MailDataKey = "MAIL_DATA_KEY_PLACEHOLDER";
        private Label labelAddress;
        private TextBox textAddress;
        private Label labelSubject;
        private TextBox textSubject;
        private Label labelBody;
        private TextBox textBody;
        private CheckBox cbAttachLogs;
        private Button buttonSend;
        private Button buttonCancel;
        private string reportFile;

        /// <summary>
        /// reportFile: the crash or error report to attach; empty when the user opens the report from the menu.
        /// </summary>
        public SendMailDialog(string reportFile)
        {
            // Both steps must run before ShowDialog, because Load and Send read the controls and
            // reportFile while the dialog is open.
            this.InitializeComponent();
            this.reportFile = reportFile;
            this.ShowDialog();
        }

        private void InitializeComponent()
        {
            this.labelAddress = new Label();
            this.textAddress = new TextBox();
            this.labelSubject = new Label();
            this.textSubject = new TextBox();
            this.labelBody = new Label();
            this.textBody = new TextBox();
            this.cbAttachLogs = new CheckBox();
            this.buttonSend = new Button();
            this.buttonCancel = new Button();
            base.SuspendLayout();
            this.labelAddress.Location = new Point(12, 14);
            this.labelAddress.Size = new Size(110, 20);
            this.textAddress.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textAddress.Location = new Point(128, 12);
            this.textAddress.Size = new Size(340, 20);
            this.textAddress.TabIndex = 0;
            this.labelSubject.Location = new Point(12, 42);
            this.labelSubject.Size = new Size(110, 20);
            this.textSubject.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textSubject.Location = new Point(128, 40);
            this.textSubject.Size = new Size(340, 20);
            this.textSubject.TabIndex = 1;
            this.labelBody.Location = new Point(12, 70);
            this.labelBody.Size = new Size(456, 20);
            this.textBody.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.textBody.Location = new Point(12, 92);
            this.textBody.Multiline = true;
            this.textBody.ScrollBars = ScrollBars.Vertical;
            this.textBody.Size = new Size(456, 160);
            this.textBody.TabIndex = 2;
            this.cbAttachLogs.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cbAttachLogs.Checked = true;
            this.cbAttachLogs.Location = new Point(12, 262);
            this.cbAttachLogs.Size = new Size(290, 24);
            this.cbAttachLogs.TabIndex = 3;
            this.buttonSend.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonSend.DialogResult = DialogResult.OK;
            this.buttonSend.Location = new Point(312, 262);
            this.buttonSend.Size = new Size(75, 23);
            this.buttonSend.TabIndex = 4;
            this.buttonSend.Click += new EventHandler(this.buttonSend_Click);
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(393, 262);
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 5;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(480, 296);
            base.Controls.Add(this.labelAddress);
            base.Controls.Add(this.textAddress);
            base.Controls.Add(this.labelSubject);
            base.Controls.Add(this.textSubject);
            base.Controls.Add(this.labelBody);
            base.Controls.Add(this.textBody);
            base.Controls.Add(this.cbAttachLogs);
            base.Controls.Add(this.buttonSend);
            base.Controls.Add(this.buttonCancel);
            base.MinimizeBox = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Load += new EventHandler(this.SendMailDialog_Load);
            base.ResumeLayout(false);
        }

        private void SendMailDialog_Load(object sender, EventArgs e)
        {
            MiscIO.FormatForWinXP(this, true);
            GUIInterface gui = GUIInterface.Instance;
            this.Text = gui.GetProductName() + " - " + gui.Language.TransMsg(LanguageKeys.Key_ReportProblemToSupport);
            this.labelAddress.Text = gui.Language.TransMsg(LanguageKeys.Key_EmailAddress);
            this.labelSubject.Text = gui.Language.TransMsg(LanguageKeys.Key_ReportProblem);
            this.labelBody.Text = gui.Language.TransMsg(LanguageKeys.Key_DescribeProblemHere);
            this.cbAttachLogs.Text = gui.Language.TransMsg(LanguageKeys.Key_AttachLogFiles);
            this.buttonSend.Text = gui.Language.TransMsg(LanguageKeys.Key_SendMail);
            this.buttonCancel.Text = gui.Language.TransMsg(LanguageKeys.Key_Cancel);
            // The address is prefilled with the user's own e-mail, which the user may change.
            this.textAddress.Text = gui.GetUserEmail();
        }

        private void buttonSend_Click(object sender, EventArgs e)
        {
            try
            {
                // The archive and the .dat share this stamp, accurate to the second, so each .dat
                // can be matched to its archive.
                string stamp = DateTime.Now.ToString("yyyyMMddHHmmss");
                // The folder is not created here; if it is missing, File.Create throws and the
                // catch logs the error.
                string tempPath = MiscIO.AppDataPath + Path.DirectorySeparatorChar + "Temp";
                string archive = tempPath + Path.DirectorySeparatorChar + "report" + stamp + ".zip";
                List<string> files = new List<string>();
                // Only files directly in the log directory are taken, not those in its subfolders.
                if (this.cbAttachLogs.Checked && Directory.Exists(GUIInterface.Instance.GetLogDirPath()))
                {
                    files.AddRange(Directory.GetFiles(GUIInterface.Instance.GetLogDirPath()));
                }
                if (!string.IsNullOrEmpty(this.reportFile) && File.Exists(this.reportFile))
                {
                    files.Add(this.reportFile);
                }
                // With no files, no archive is made, but its path is still passed on; the final
                // MailData argument then reads false.
                if (files.Count > 0)
                {
                    GUIInterface.Instance.AddFilesToArchive(archive, files.ToArray(), 0);
                }

                // The mail account (sender, recipient, server and login) is not part of the program.
                Data account = new Data();
                account.from = EncryptionIO.EncryptString(string.Empty, MailDataKey);
                account.to = EncryptionIO.EncryptString(string.Empty, MailDataKey);
                account.cc = EncryptionIO.EncryptString(string.Empty, MailDataKey);
                account.server = EncryptionIO.EncryptString(string.Empty, MailDataKey);
                account.user = EncryptionIO.EncryptString(string.Empty, MailDataKey);
                account.pass = EncryptionIO.EncryptString(string.Empty, MailDataKey);
                MailData mailData = new MailData(account, this.textSubject.Text, this.textBody.Text, this.textAddress.Text, archive, files.Count > 0);
                using (FileStream stream = File.Create(tempPath + Path.DirectorySeparatorChar + "report" + stamp + ".dat"))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    // Simple style writes assembly names without version details, so a reader
                    // built against a different version of the assembly can still read the object.
                    formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
                    formatter.Serialize(stream, mailData);
                }
            }
            catch (Exception ex)
            {
                // Any failure, in archiving or in writing the .dat, is only logged; the user sees
                // no message.
                GUIInterface.Instance.WriteLog("SendMailDialog: " + ex.ToString(), true);
            }
        }
    }
}
