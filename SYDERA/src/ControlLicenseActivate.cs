using System.Drawing;
using System.Windows.Forms;

namespace SYDERA
{
    /// <summary>Wizard page: the licence key to activate, and where to buy one.</summary>
    public class ControlLicenseActivate : UserControl
    {
        internal Label labelActivateText;
        internal TextBox licenseTextBox;
        internal Label labelSpecialManage;
        internal Panel panelBulletPicture;
        internal Label labelSuggestion;
        internal LinkLabel labelPlease;

        public ControlLicenseActivate()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            labelActivateText = new Label { Location = new Point(16, 12), Size = new Size(390, 40) };
            licenseTextBox = new TextBox { Location = new Point(16, 56), Size = new Size(390, 22) };
            labelSpecialManage = new Label { Location = new Point(16, 86), Size = new Size(390, 40) };
            panelBulletPicture = new Panel { Location = new Point(8, 132), Size = new Size(408, 120), BackColor = Color.FromArgb(240, 244, 248) };
            labelSuggestion = new Label { Location = new Point(16, 140), Size = new Size(390, 40), Font = new Font("Trebuchet MS", 9F, FontStyle.Bold) };
            labelPlease = new LinkLabel { Location = new Point(16, 184), Size = new Size(390, 60) };
            Controls.AddRange(new Control[] { labelActivateText, licenseTextBox, labelSpecialManage, labelSuggestion, labelPlease, panelBulletPicture });
            BackColor = Color.White;
            Name = "ControlLicenseActivate";
            Size = new Size(424, 290);
        }
    }
}
