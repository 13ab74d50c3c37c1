/*
 * Loads, on Load, the permission table of one network from GUIInterface.Instance.RightManagement.
 * PermissionType chooses between the Outlook and the file-sharing query. The same call fills
 * ownRole through a ref argument. The grid's DataBindingComplete handler then labels each row with
 * its role and selects the row of the user's own role. The grid is read-only and lets the user
 * neither add nor delete rows.
 */
namespace SYDERA
{
    using BELDADEX;
    using SYDERAInterface;
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Shows what each role may do in a network (MainDialog.ListEvents munUserPermissions): the network's permission table
    /// from the right management, one row per role and one tick column per permission, with the user's own role
    /// named above it and its row selected. The table is read-only.
    /// </summary>
    public class Permissions : Form
    {
        private Label labelRole;
        private DataGridView gridPermissions;
        private Button buttonClose;
        private PermissionType permissionType;
        private string networkID;

        /// <summary>
        /// peerID names another member; the callers pass it empty (the user's own role), the only case shown.
        /// </summary>
        public Permissions(Form owner, PermissionType permissionType, string networkID, string peerID)
        {
            this.InitializeComponent();
            this.Owner = owner;
            this.permissionType = permissionType;
            this.networkID = networkID;
        }

        private void InitializeComponent()
        {
            this.labelRole = new Label();
            this.gridPermissions = new DataGridView();
            this.buttonClose = new Button();
            ((System.ComponentModel.ISupportInitialize)(this.gridPermissions)).BeginInit();
            base.SuspendLayout();
            this.labelRole.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.labelRole.Location = new Point(12, 12);
            this.labelRole.Size = new Size(616, 20);
            this.gridPermissions.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.gridPermissions.AllowUserToAddRows = false;
            this.gridPermissions.AllowUserToDeleteRows = false;
            this.gridPermissions.ReadOnly = true;
            this.gridPermissions.RowHeadersWidth = 140;
            this.gridPermissions.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.gridPermissions.Location = new Point(12, 40);
            this.gridPermissions.Size = new Size(616, 220);
            this.gridPermissions.TabIndex = 0;
            this.gridPermissions.DataBindingComplete += new DataGridViewBindingCompleteEventHandler(this.gridPermissions_DataBindingComplete);
            this.buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.buttonClose.DialogResult = DialogResult.Cancel;
            this.buttonClose.Location = new Point(553, 268);
            this.buttonClose.Size = new Size(75, 23);
            this.buttonClose.TabIndex = 1;
            this.CancelButton = this.buttonClose;
            this.ClientSize = new Size(640, 300);
            base.Controls.Add(this.labelRole);
            base.Controls.Add(this.gridPermissions);
            base.Controls.Add(this.buttonClose);
            base.MinimizeBox = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            base.Load += new EventHandler(this.Permissions_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridPermissions)).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Passed by ref so that the RightManagement call sets it alongside returning the table; it
        /// is read afterwards for the label and for row selection.
        /// </summary>
        private Role ownRole = Role.Unknown;

        private void Permissions_Load(object sender, EventArgs e)
        {
            MiscIO.FormatForWinXP(this, true);
            GUIInterface gui = GUIInterface.Instance;
            this.Text = gui.GetProductName() + " - " + gui.Language.TransMsg(LanguageKeys.Key_Permissions);
            this.buttonClose.Text = gui.Language.TransMsg(LanguageKeys.stringClose);
            // Any value other than NetworkPermissions takes the file-sharing branch.
            if (this.permissionType == PermissionType.NetworkPermissions)
            {
                this.gridPermissions.DataSource = gui.RightManagement.GetOLNetworkPermissionsAndRole(this.networkID, ref this.ownRole);
            }
            else
            {
                this.gridPermissions.DataSource = gui.RightManagement.GetFSNetworkPermissionsAndRole(this.networkID, ref this.ownRole);
            }
            // The label uses ownRole as the query left it, so it names whatever role was returned.
            this.labelRole.Text = gui.Language.TransMsg(LanguageKeys.SYNC_CONSOLE_RPT_ROLE) + " " + gui.RightManagement.GetRoleAsString(this.ownRole);
        }

        /// <summary>
        /// The tables are indexed by role number: each row is headed with its role's name.
        /// </summary>
        private void gridPermissions_DataBindingComplete(object sender, DataGridViewBindingCompleteEventArgs e)
        {
            // The row position stands for the role number. For example, the row with Index 2 is
            // headed GetRoleAsString((Role)2) and is selected only when ownRole is (Role)2, so a
            // table in any other row order would be labelled wrongly.
            foreach (DataGridViewRow row in this.gridPermissions.Rows)
            {
                row.HeaderCell.Value = GUIInterface.Instance.RightManagement.GetRoleAsString((Role)row.Index);
                // Selected is set on every row, so this loop leaves at most the own role's row
                // selected.
                row.Selected = (row.Index == (int)this.ownRole);
            }
        }
    }
}
