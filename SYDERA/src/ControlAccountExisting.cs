using System.Drawing;
using System.Windows.Forms;

namespace SYDERA
{
    /// <summary>Wizard page: sign in to an existing account (email and password).</summary>
    public class ControlAccountExisting : UserControl
    {
        internal Label usernameLabel;
        internal TextBox userNameTextBox;
        internal Label passwordLabel;
        internal TextBox passwordTextBox;
        internal LinkLabel linkForgotPassword;
        internal LinkLabel linkExtra;
        internal Button btnGetHelpWithError;

        public ControlAccountExisting()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            usernameLabel = new Label { Location = new Point(16, 22), Size = new Size(150, 20) };
            userNameTextBox = new TextBox { Location = new Point(170, 20), Size = new Size(236, 22) };
            passwordLabel = new Label { Location = new Point(16, 56), Size = new Size(150, 20) };
            passwordTextBox = new TextBox { Location = new Point(170, 54), Size = new Size(236, 22), UseSystemPasswordChar = true };
            linkForgotPassword = new LinkLabel { Location = new Point(170, 84), Size = new Size(236, 20) };
            linkExtra = new LinkLabel { Location = new Point(16, 232), Size = new Size(260, 36) };
            btnGetHelpWithError = new Button { Location = new Point(288, 236), Size = new Size(120, 26) };
            Controls.AddRange(new Control[] { usernameLabel, userNameTextBox, passwordLabel, passwordTextBox, linkForgotPassword, linkExtra, btnGetHelpWithError });
            BackColor = Color.White;
            Name = "ControlAccountExisting";
            Size = new Size(424, 290);
        }
    }
}
