using System.Drawing;
using System.Windows.Forms;

namespace SYDERA
{
    /// <summary>Wizard page: the network is set up (what comes next, who was invited) or could not be started.</summary>
    public class ControlAnySuccess : UserControl
    {
        internal PictureBox pictureSuccess;
        internal PictureBox pictureFail;
        internal Label labelTitle;
        internal Label labelDescription;
        internal Label labelInviteToRemountInstruction;
        internal Label labelInviteToRemountInstructionBold;
        internal Label labelInviteToRemountMembers;
        internal CheckBox buttonJustEnterNetwork;
        internal CheckBox cbxRunSupplied;

        public ControlAnySuccess()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            pictureSuccess = new PictureBox { Location = new Point(15, 10), Size = new Size(32, 32), Image = SystemIcons.Information.ToBitmap(), SizeMode = PictureBoxSizeMode.StretchImage };
            pictureFail = new PictureBox { Location = new Point(15, 10), Size = new Size(32, 32), Image = SystemIcons.Warning.ToBitmap(), SizeMode = PictureBoxSizeMode.StretchImage, Visible = false };
            labelTitle = new Label { Location = new Point(60, 10), Size = new Size(350, 40), Font = new Font("Trebuchet MS", 9F, FontStyle.Bold) };
            labelDescription = new Label { Location = new Point(60, 55), Size = new Size(350, 40) };
            labelInviteToRemountInstruction = new Label { Location = new Point(60, 100), Size = new Size(350, 40), Visible = false };
            labelInviteToRemountInstructionBold = new Label { Location = new Point(60, 145), Size = new Size(350, 20), Font = new Font("Trebuchet MS", 9F, FontStyle.Bold), Visible = false };
            labelInviteToRemountMembers = new Label { Location = new Point(60, 170), Size = new Size(350, 60), Visible = false };
            buttonJustEnterNetwork = new CheckBox { Location = new Point(60, 235), Size = new Size(350, 24), Visible = false };
            cbxRunSupplied = new CheckBox { Location = new Point(60, 262), Size = new Size(350, 24), Visible = false };
            Controls.AddRange(new Control[] { pictureSuccess, pictureFail, labelTitle, labelDescription, labelInviteToRemountInstruction, labelInviteToRemountInstructionBold, labelInviteToRemountMembers, buttonJustEnterNetwork, cbxRunSupplied });
            BackColor = Color.White;
            Name = "ControlAnySuccess";
            Size = new Size(424, 290);
        }
    }
}
