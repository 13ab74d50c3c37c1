using System.Drawing;
using System.Windows.Forms;

namespace SYDERA
{
    /// <summary>Wizard page: a new account (name, email twice, password twice) and the trial agreement link.</summary>
    public class ControlAccountNew : UserControl
    {
        internal Label newuserLabel;
        internal TextBox nickNameTextBox;
        internal Label userLbl;
        internal TextBox emailTextBox;
        internal Label lastNameLabel;
        internal TextBox confirmEmailTextBox;
        internal Label passwdLabel;
        internal TextBox passwordTextBox;
        internal Label confirmLabel;
        internal TextBox confirmPasswordTextBox;
        internal CheckBox checkPuzzleExpand;
        internal PictureBox picturePuzzle;
        internal LinkLabel linkReadTrialAgreement;
        internal LinkLabel linkExtra;
        internal Button btnGetHelpWithError;
        internal ToolTip toolTip;
        private System.ComponentModel.IContainer components;

        public ControlAccountNew()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            toolTip = new ToolTip(components);
            newuserLabel = new Label { Location = new Point(16, 12), Size = new Size(150, 20) };
            nickNameTextBox = new TextBox { Location = new Point(170, 10), Size = new Size(236, 22) };
            userLbl = new Label { Location = new Point(16, 42), Size = new Size(150, 20) };
            emailTextBox = new TextBox { Location = new Point(170, 40), Size = new Size(236, 22) };
            lastNameLabel = new Label { Location = new Point(16, 72), Size = new Size(150, 20) };
            confirmEmailTextBox = new TextBox { Location = new Point(170, 70), Size = new Size(236, 22) };
            passwdLabel = new Label { Location = new Point(16, 102), Size = new Size(150, 20) };
            passwordTextBox = new TextBox { Location = new Point(170, 100), Size = new Size(236, 22), UseSystemPasswordChar = true };
            confirmLabel = new Label { Location = new Point(16, 132), Size = new Size(150, 20) };
            confirmPasswordTextBox = new TextBox { Location = new Point(170, 130), Size = new Size(236, 22), UseSystemPasswordChar = true };
            picturePuzzle = new PictureBox { Location = new Point(170, 160), Size = new Size(16, 16), Image = SystemIcons.Information.ToBitmap(), SizeMode = PictureBoxSizeMode.StretchImage };
            checkPuzzleExpand = new CheckBox { Location = new Point(190, 156), Size = new Size(216, 24) };
            linkReadTrialAgreement = new LinkLabel { Location = new Point(16, 190), Size = new Size(390, 34) };
            linkExtra = new LinkLabel { Location = new Point(16, 232), Size = new Size(260, 36) };
            btnGetHelpWithError = new Button { Location = new Point(288, 236), Size = new Size(120, 26) };
            Controls.AddRange(new Control[] { newuserLabel, nickNameTextBox, userLbl, emailTextBox, lastNameLabel, confirmEmailTextBox, passwdLabel, passwordTextBox, confirmLabel, confirmPasswordTextBox, picturePuzzle, checkPuzzleExpand, linkReadTrialAgreement, linkExtra, btnGetHelpWithError });
            BackColor = Color.White;
            Name = "ControlAccountNew";
            Size = new Size(424, 290);
        }
    }
}
