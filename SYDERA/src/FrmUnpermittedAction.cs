/*
 * Shows a fixed-size notice whose text, path boxes, check box and button text all come from the
 * constructor's arguments, once the layout has been built. A path box or the check box is hidden
 * when its string is empty. The single button closes the form with an OK result. The check box is
 * public, so its state can still be read after the dialog has closed.
 */
namespace SYDERA
{
    using BELDADEX;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Tells the user that a file or Outlook operation was not permitted by the role (and is undone), or that an
    /// undo failed. caption is the window title, text the message, oldFile/newFile the paths involved (each shown
    /// only when given), label the text of the "don't show again" box (no box when empty) and button the text of
    /// the one button that closes it.
    /// </summary>
    public class FrmUnpermittedAction : Form
    {
        private Label labelText;
        private TextBox textOldFile;
        private TextBox textNewFile;
        public CheckBox cbDontShowAgain;
        private Button buttonClose;

        public FrmUnpermittedAction(string caption, string text, string oldFile, string newFile, string label, string button)
        {
            this.InitializeComponent();
            this.Text = caption;
            this.labelText.Text = text;
            this.textOldFile.Text = oldFile;
            // Only an exactly empty string hides a box; null does not equal string.Empty, so a
            // null path leaves an empty box shown.
            this.textOldFile.Visible = oldFile != string.Empty;
            this.textNewFile.Text = newFile;
            this.textNewFile.Visible = newFile != string.Empty;
            this.cbDontShowAgain.Text = label;
            this.cbDontShowAgain.Visible = label != string.Empty;
            this.buttonClose.Text = button;
        }

        /// <summary>
        /// Because buttonClose is both the AcceptButton and an OK DialogResult, Enter or a click
        /// closes the form with OK.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelText = new Label();
            this.textOldFile = new TextBox();
            this.textNewFile = new TextBox();
            this.cbDontShowAgain = new CheckBox();
            this.buttonClose = new Button();
            base.SuspendLayout();
            this.labelText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelText.Location = new Point(12, 12);
            this.labelText.Size = new Size(456, 80);
            this.textOldFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textOldFile.Location = new Point(12, 100);
            this.textOldFile.ReadOnly = true;
            this.textOldFile.Size = new Size(456, 20);
            this.textOldFile.TabStop = false;
            this.textNewFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.textNewFile.Location = new Point(12, 128);
            this.textNewFile.ReadOnly = true;
            this.textNewFile.Size = new Size(456, 20);
            this.textNewFile.TabStop = false;
            this.cbDontShowAgain.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.cbDontShowAgain.Location = new Point(12, 164);
            this.cbDontShowAgain.Size = new Size(330, 32);
            this.cbDontShowAgain.TabIndex = 1;
            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClose.DialogResult = DialogResult.OK;
            this.buttonClose.Location = new Point(348, 168);
            this.buttonClose.Size = new Size(120, 23);
            this.buttonClose.TabIndex = 0;
            this.AcceptButton = this.buttonClose;
            this.ClientSize = new Size(480, 204);
            base.Controls.Add(this.labelText);
            base.Controls.Add(this.textOldFile);
            base.Controls.Add(this.textNewFile);
            base.Controls.Add(this.cbDontShowAgain);
            base.Controls.Add(this.buttonClose);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Load += new EventHandler((sender, e) => MiscIO.FormatForWinXP(this, true));
            base.ResumeLayout(false);
        }
    }
}
