namespace SYDERA
{
    using BELDADEX;
    using SYDERAInterface;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// The list of the folders with unsolved file conflicts (filled by SyncService.StartFSConflictDlg: network,
    /// folder, the conflict id as Tag, urgent ones in bold). Opening a row ends this list's dialog and asks for that
    /// conflict's dialog the way the engine does: a ShowFSConflict notification with the id, which SyncService
    /// handles by showing ControlShowFSConflict.
    /// </summary>
    public class ControlShowFSConflictList : Form
    {
        public ListView listView1;
        private ColumnHeader columnNetwork;
        private ColumnHeader columnFolder;
        private Button buttonOpen;
        private Button buttonClose;

        public ControlShowFSConflictList()
        {
            this.InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.listView1 = new ListView();
            this.columnNetwork = new ColumnHeader();
            this.columnFolder = new ColumnHeader();
            this.buttonOpen = new Button();
            this.buttonClose = new Button();
            base.SuspendLayout();
            this.listView1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.listView1.Columns.AddRange(new ColumnHeader[] { this.columnNetwork, this.columnFolder });
            this.listView1.FullRowSelect = true;
            this.listView1.HideSelection = false;
            this.listView1.MultiSelect = false;
            this.listView1.Location = new Point(8, 8);
            this.listView1.Size = new Size(424, 216);
            this.listView1.View = View.Details;
            this.listView1.TabIndex = 0;
            this.listView1.DoubleClick += new EventHandler(this.buttonOpen_Click);
            this.columnNetwork.Width = 160;
            this.columnFolder.Width = 240;
            this.buttonOpen.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.buttonOpen.Location = new Point(8, 232);
            this.buttonOpen.Size = new Size(100, 23);
            this.buttonOpen.TabIndex = 1;
            this.buttonOpen.Click += new EventHandler(this.buttonOpen_Click);
            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(332, 232);
            this.buttonClose.Size = new Size(100, 23);
            this.buttonClose.TabIndex = 2;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(440, 264);
            base.Controls.Add(this.listView1);
            base.Controls.Add(this.buttonOpen);
            base.Controls.Add(this.buttonClose);
            base.MinimizeBox = false;
            base.StartPosition = FormStartPosition.CenterScreen;
            base.Load += new EventHandler(this.ControlShowFSConflictList_Load);
            base.ResumeLayout(false);
        }

        private void ControlShowFSConflictList_Load(object sender, EventArgs e)
        {
            MiscIO.FormatForWinXP(this, true);
            this.Text = GUIInterface.Instance.GetProductName() + " - " + GUIInterface.Instance.Language.TransMsg(LanguageKeys.NetworkConflicts);
            this.columnNetwork.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.SYNC_CONSOLE_RPT_NETWORK);
            this.columnFolder.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.SYNC_CONSOLE_RPT_SYNC_FOLDER);
            this.buttonOpen.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Begin);
            this.buttonClose.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringClose);
        }

        private void buttonOpen_Click(object sender, EventArgs e)
        {
            if (this.listView1.SelectedItems.Count == 1)
            {
                string conflictID = (string)this.listView1.SelectedItems[0].Tag;
                GUIInterface.Instance.AddUserNotificationToCache(new UserNotification(UserNotification.ActionType.ShowFSConflict, UserNotification.NotificationButtons.OK, conflictID, string.Empty));
                this.DialogResult = DialogResult.OK;
            }
        }
    }
}
