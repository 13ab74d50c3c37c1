using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BELDADEX;

namespace SYDERA
{
    /// <summary>
    /// Wizard page: whom to invite into the network: email boxes (pnlRecipients, named "Email", "Email_1", ...),
    /// the role they get, a message, whether mail windows open for them now, or nobody at all.
    /// </summary>
    public class ControlAnyInviteOthers : UserControl
    {
        internal Label labelTitle;
        internal Label labelDescription;
        internal Label labelEmails;
        internal Panel pnlRecipients;
        internal Label labelRole;
        internal ComboBox comboRole;
        internal Label labelMessage;
        internal TextBox textMessage;
        internal CheckBox checkInviteNow;
        internal CheckBox ckDoNotInviteAnyRecip;

        /// <param name="networkId">the network the invitation is for</param>
        /// <param name="peersFromInvitation">the members an invitation brought (put into the boxes after the emails)</param>
        /// <param name="invitedEmails">the emails entered before</param>
        /// <param name="message">the message</param>
        /// <param name="role">the role the invited get</param>
        /// <param name="copyToSelf">whether the sender gets a copy</param>
        /// <param name="subject">the subject</param>
        public ControlAnyInviteOthers(string networkId, ArrayList peersFromInvitation, ArrayList invitedEmails, string message, Role role, bool copyToSelf, string subject)
        {
            InitializeComponent();
            ArrayList recipients = new ArrayList();
            if (invitedEmails != null) recipients.AddRange(invitedEmails);
            if (peersFromInvitation != null) recipients.AddRange(peersFromInvitation);
            for (int i = 0; i < System.Math.Max(3, recipients.Count); i++)
            {
                TextBox email = new TextBox { Name = i == 0 ? "Email" : "Email_" + i, Location = new Point(0, i * 26), Size = new Size(370, 22) };
                if (i < recipients.Count) email.Text = recipients[i].ToString();
                pnlRecipients.Controls.Add(email);
            }
            ControlManageRoles.FillRoleBox(comboRole, role);
            textMessage.Text = message;
        }

        /// <summary>
        /// Collects the addresses in the boxes as they stand (each once) into a new list emails, the role chosen for
        /// each into a new roleList (the list the callers hand on as the invitation's roles) and, when mail windows are
        /// to open now, the address's index into roleIndices. Both new lists stay empty when nobody is to be invited.
        /// At the first text that is no email address it says so and answers false.
        /// </summary>
        internal bool CollectRecipients(ref ArrayList emails, ref ArrayList roleList, ref ArrayList noInvites, ref ArrayList roleIndices)
        {
            emails = new ArrayList();
            if (noInvites == null) noInvites = new ArrayList();
            roleList = new ArrayList();
            if (roleIndices == null) roleIndices = new ArrayList();
            if (ckDoNotInviteAnyRecip.Checked)
            {
                return true;
            }
            foreach (Control box in pnlRecipients.Controls)
            {
                string address = box.Text.Trim();
                if (address.Length == 0 || emails.Contains(address))
                {
                    continue;
                }
                if (!MiscIO.IsEmailAddress(address))
                {
                    MessageBox.Show(this, SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.Key_InvalidEmailAddress) + SNTransString.NewLine + address,
                                    SYDERAInterface.GUIInterface.Instance.Language.TransMsg(LanguageKeys.dlg_title), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    box.Focus();
                    return false;
                }
                emails.Add(address);
                roleList.Add(ControlManageRoles.Roles[comboRole.SelectedIndex]);
                if (checkInviteNow.Checked)
                {
                    roleIndices.Add(emails.Count - 1);
                }
            }
            return true;
        }

        private void InitializeComponent()
        {
            labelTitle = new Label { Location = new Point(16, 6), Size = new Size(390, 20), Font = new Font("Trebuchet MS", 9F, FontStyle.Bold) };
            labelDescription = new Label { Location = new Point(16, 28), Size = new Size(390, 34) };
            // The labels stand where their texts fit: the heading (labelEmails), above the addresses (labelRole),
            // beside the role (labelMessage).
            labelEmails = new Label { Location = new Point(16, 62), Size = new Size(390, 18), Font = new Font("Trebuchet MS", 9F, FontStyle.Bold) };
            labelRole = new Label { Location = new Point(16, 82), Size = new Size(390, 18) };
            pnlRecipients = new Panel { Location = new Point(16, 100), Size = new Size(390, 80), AutoScroll = true };
            labelMessage = new Label { Location = new Point(16, 188), Size = new Size(150, 20) };
            comboRole = new ComboBox { Location = new Point(170, 186), Size = new Size(236, 22), DropDownStyle = ComboBoxStyle.DropDownList };
            textMessage = new TextBox { Location = new Point(16, 214), Size = new Size(390, 36), Multiline = true };
            checkInviteNow = new CheckBox { Location = new Point(16, 254), Size = new Size(200, 24) };
            ckDoNotInviteAnyRecip = new CheckBox { Location = new Point(220, 254), Size = new Size(186, 24), Visible = false };
            Controls.AddRange(new Control[] { labelTitle, labelDescription, labelEmails, pnlRecipients, labelRole, comboRole, labelMessage, textMessage, checkInviteNow, ckDoNotInviteAnyRecip });
            BackColor = Color.White;
            Name = "ControlAnyInviteOthers";
            Size = new Size(424, 290);
        }
    }
}
