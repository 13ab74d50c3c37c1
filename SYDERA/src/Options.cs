/*
 * Shows seven check boxes for user settings and fills their captions and states from
 * GUIInterface.Instance each time the form loads. It writes every box back when OK is clicked, and
 * Cancel closes without writing anything. The start-with-system box is handled twice: it is stored
 * as a setting and also applied at once. The boxes are laid out in a loop, so their position in
 * that array sets both their vertical place and their tab order.
 */
namespace SYDERA
{
    using BELDADEX;
    using SYDERAInterface;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The options dialog of the main window (MainDialog.MainMenu mlMenuItemOptions): the user settings GUIInterface
    /// reads and writes, one box each. OK stores them; start with the system is applied at once as well.
    /// </summary>
    public class Options : Form
    {
        private CheckBox cbStartWithWindows;
        private CheckBox cbAutomaticUpdates;
        private CheckBox cbBalloonTips;
        private CheckBox cbAutomaticConflictSolution;
        private CheckBox cbAddSubfolders;
        private CheckBox cbConfirmAddedSubfolders;
        private CheckBox cbAllowRemovableDrives;
        private Button buttonOk;
        private Button buttonCancel;

        public Options(MainDialog owner)
        {
            this.InitializeComponent();
            // Owner together with StartPosition CenterParent centres the dialog over the main
            // window.
            this.Owner = owner;
        }

        /// <summary>
        /// Box i is placed at y = 16 + 28·i, so the seventh box (i = 6) starts at 184 and ends at
        /// 208, above the buttons at 220. An eighth box would span 212–236 and overlap them. OK and
        /// Cancel then take tab indexes 7 and 8.
        /// </summary>
        private void InitializeComponent()
        {
            this.cbStartWithWindows = new CheckBox();
            this.cbAutomaticUpdates = new CheckBox();
            this.cbBalloonTips = new CheckBox();
            this.cbAutomaticConflictSolution = new CheckBox();
            this.cbAddSubfolders = new CheckBox();
            this.cbConfirmAddedSubfolders = new CheckBox();
            this.cbAllowRemovableDrives = new CheckBox();
            this.buttonOk = new Button();
            this.buttonCancel = new Button();
            base.SuspendLayout();
            CheckBox[] boxes = new CheckBox[] { this.cbStartWithWindows, this.cbAutomaticUpdates, this.cbBalloonTips, this.cbAutomaticConflictSolution, this.cbAddSubfolders, this.cbConfirmAddedSubfolders, this.cbAllowRemovableDrives };
            for (int i = 0; i < boxes.Length; i++)
            {
                boxes[i].Location = new Point(16, 16 + i * 28);
                boxes[i].Size = new Size(408, 24);
                boxes[i].TabIndex = i;
                base.Controls.Add(boxes[i]);
            }
            this.buttonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonOk.DialogResult = DialogResult.OK;
            this.buttonOk.Location = new Point(268, 220);
            this.buttonOk.Size = new Size(75, 23);
            this.buttonOk.TabIndex = boxes.Length;
            this.buttonOk.Click += new EventHandler(this.buttonOk_Click);
            this.buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(349, 220);
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = boxes.Length + 1;
            this.AcceptButton = this.buttonOk;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(440, 256);
            base.Controls.Add(this.buttonOk);
            base.Controls.Add(this.buttonCancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            base.Load += new EventHandler(this.Options_Load);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The boxes are reset to the stored values on every load, so edits from a cancelled
        /// showing are not kept.
        /// </summary>
        private void Options_Load(object sender, EventArgs e)
        {
            MiscIO.FormatForWinXP(this, true);
            GUIInterface gui = GUIInterface.Instance;
            this.Text = gui.GetProductName() + " - " + gui.Language.TransMsg(LanguageKeys.Key_Options);
            this.cbStartWithWindows.Text = gui.Language.TransMsg(LanguageKeys.Key_StartAtWindowsStartup);
            this.cbAutomaticUpdates.Text = gui.Language.TransMsg(LanguageKeys.Key_AutomaticUpdates);
            this.cbBalloonTips.Text = gui.Language.TransMsg(LanguageKeys.Key_BalloonTipsEnabled);
            this.cbAutomaticConflictSolution.Text = gui.Language.TransMsg(LanguageKeys.Key_AutomaticConflictSolution);
            this.cbAddSubfolders.Text = gui.Language.TransMsg(LanguageKeys.Key_AddSubfoldersAutomatically);
            this.cbConfirmAddedSubfolders.Text = gui.Language.TransMsg(LanguageKeys.Key_ConfirmAddedFoldersAutomatically);
            this.cbAllowRemovableDrives.Text = gui.Language.TransMsg(LanguageKeys.Key_AllowRemovableAndNetworkDrives);
            this.buttonOk.Text = gui.Language.TransMsg(LanguageKeys.Key_OK);
            this.buttonCancel.Text = gui.Language.TransMsg(LanguageKeys.Key_Cancel);

            this.cbStartWithWindows.Checked = gui.GetSettingForStartWithWindows();
            this.cbAutomaticUpdates.Checked = gui.GetSettingForAutomaticalUpdates();
            this.cbBalloonTips.Checked = gui.GetSettingForBalloonTipsEnabled();
            this.cbAutomaticConflictSolution.Checked = gui.GetSettingForAutomaticConflictSolution();
            this.cbAddSubfolders.Checked = gui.GetSettingForAddSubfoldersAutomatically();
            this.cbConfirmAddedSubfolders.Checked = gui.GetSettingForConfirmAddedSubfoldersAutomatically();
            this.cbAllowRemovableDrives.Checked = gui.GetSettingForAllowRemovableDrives();
        }

        /// <summary>
        /// Runs before the dialog closes with OK, because buttonOk's DialogResult closes the form
        /// after Click. Every setter is called whether or not its box changed.
        /// </summary>
        private void buttonOk_Click(object sender, EventArgs e)
        {
            GUIInterface gui = GUIInterface.Instance;
            gui.SetSettingForStartWithWindows(this.cbStartWithWindows.Checked);
            // Besides storing the choice, this applies it immediately instead of waiting for a
            // later start.
            gui.SetStartWithWindows(this.cbStartWithWindows.Checked);
            gui.SetSettingForAutomaticalUpdates(this.cbAutomaticUpdates.Checked);
            gui.SetSettingForBalloonTipsEnabled(this.cbBalloonTips.Checked);
            gui.SetSettingForAutomaticConflictSolution(this.cbAutomaticConflictSolution.Checked);
            gui.SetSettingForAddSubfoldersAutomatically(this.cbAddSubfolders.Checked);
            gui.SetSettingForConfirmAddedSubfoldersAutomatically(this.cbConfirmAddedSubfolders.Checked);
            gui.SetSettingForAllowRemovableDrives(this.cbAllowRemovableDrives.Checked);
        }
    }
}
