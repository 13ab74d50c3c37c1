using System.Drawing;
using System.Windows.Forms;

namespace SYDERA
{
    /// <summary>Wizard page: a new account or an existing one, how to sign in, and whether a proxy is set first.</summary>
    public class ControlAccountNewOrExisting : UserControl
    {
        internal Label helpLblTitle;
        internal RadioButton radioNew;
        internal RadioButton radioExisting;
        internal RadioButton radioAutoLogin;
        internal RadioButton radioManualLogin;
        internal CheckBox radioProxySettings;
        internal Label labelProxyHint;
        internal LinkLabel linkExtra;
        internal Button btnGetHelpWithError;

        public ControlAccountNewOrExisting()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            Panel account = new Panel { Location = new Point(0, 30), Size = new Size(424, 60) };
            Panel login = new Panel { Location = new Point(0, 96), Size = new Size(424, 56) };
            helpLblTitle = new Label { Location = new Point(16, 8), Size = new Size(390, 20), Font = new Font("Trebuchet MS", 9F, FontStyle.Bold) };
            radioNew = new RadioButton { Location = new Point(24, 4), Size = new Size(380, 24) };
            radioExisting = new RadioButton { Location = new Point(24, 30), Size = new Size(380, 24) };
            radioAutoLogin = new RadioButton { Location = new Point(24, 2), Size = new Size(380, 24), Checked = true };
            radioManualLogin = new RadioButton { Location = new Point(24, 28), Size = new Size(380, 24) };
            radioProxySettings = new CheckBox { Location = new Point(24, 160), Size = new Size(380, 24) };
            labelProxyHint = new Label { Location = new Point(42, 186), Size = new Size(364, 36) };
            linkExtra = new LinkLabel { Location = new Point(16, 228), Size = new Size(260, 36) };
            btnGetHelpWithError = new Button { Location = new Point(288, 232), Size = new Size(120, 26) };
            account.Controls.AddRange(new Control[] { radioNew, radioExisting });
            login.Controls.AddRange(new Control[] { radioAutoLogin, radioManualLogin });
            Controls.AddRange(new Control[] { helpLblTitle, account, login, radioProxySettings, labelProxyHint, linkExtra, btnGetHelpWithError });
            BackColor = Color.White;
            Name = "ControlAccountNewOrExisting";
            Size = new Size(424, 290);
        }
    }
}
