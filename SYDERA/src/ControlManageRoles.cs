using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BELDADEX;

namespace SYDERA
{
    /// <summary>
    /// Wizard page: a member's role in a network. The list offers the roles the permission tables know
    /// (roles, in the order of rToCbox), with the member's role selected.
    /// </summary>
    public class ControlManageRoles : UserControl
    {
        internal Label StatusGroupLabel;
        internal RadioButton radioMaster;
        internal ComboBox rToCbox;
        internal Label NoteLabel;
        internal Label ERMLabel;
        /// <summary>The roles a member can be given, in the order of the role boxes (this page's and the invite page's).</summary>
        internal static readonly ArrayList Roles = new ArrayList { Role.Administrator, Role.SuperUser, Role.User, Role.Guest };
        internal ArrayList roles = Roles;

        /// <param name="role">the member's role</param>
        /// <param name="peerId">the member</param>
        /// <param name="networkId">the network</param>
        /// <param name="nickname">the member's name shown</param>
        /// <param name="internalId">the member's id in the engine</param>
        public ControlManageRoles(Role role, string peerId, string networkId, string nickname, string internalId)
        {
            InitializeComponent();
            radioMaster.Text = nickname;
            FillRoleBox(rToCbox, role);
        }

        /// <summary>Lists Roles in a role box and selects role there, else User.</summary>
        internal static void FillRoleBox(ComboBox box, Role role)
        {
            foreach (Role r in Roles)
            {
                box.Items.Add(r.ToString());
            }
            box.SelectedIndex = Roles.Contains(role) ? Roles.IndexOf(role) : Roles.IndexOf(Role.User);
        }

        private void InitializeComponent()
        {
            StatusGroupLabel = new Label { Location = new Point(16, 12), Size = new Size(390, 20), Font = new Font("Trebuchet MS", 9F, FontStyle.Bold) };
            radioMaster = new RadioButton { Location = new Point(24, 38), Size = new Size(180, 24), Checked = true };
            rToCbox = new ComboBox { Location = new Point(210, 38), Size = new Size(196, 22), DropDownStyle = ComboBoxStyle.DropDownList };
            NoteLabel = new Label { Location = new Point(16, 76), Size = new Size(390, 60) };
            ERMLabel = new Label { Location = new Point(16, 144), Size = new Size(390, 80) };
            radioMaster.CheckedChanged += delegate { rToCbox.Enabled = radioMaster.Checked && radioMaster.Enabled; };
            radioMaster.EnabledChanged += delegate { rToCbox.Enabled = radioMaster.Checked && radioMaster.Enabled; };
            Controls.AddRange(new Control[] { StatusGroupLabel, radioMaster, rToCbox, NoteLabel, ERMLabel });
            BackColor = Color.White;
            Name = "ControlManageRoles";
            Size = new Size(424, 290);
        }
    }
}
