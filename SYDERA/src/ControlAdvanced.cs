using System.Drawing;
using System.Windows.Forms;

namespace SYDERA
{
    /// <summary>Wizard page: where the network lives in Outlook (profile, store) and its ID.</summary>
    public class ControlAdvanced : UserControl
    {
        internal Label labelProfile;
        internal Label labelProfileValue;
        internal Label labelStoreName;
        internal Label labelStoreNameValue;
        internal Label labelNetworkID;

        public ControlAdvanced()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            labelProfile = new Label { Location = new Point(16, 20), Size = new Size(150, 20) };
            labelProfileValue = new Label { Location = new Point(170, 20), Size = new Size(236, 20) };
            labelStoreName = new Label { Location = new Point(16, 48), Size = new Size(150, 20) };
            labelStoreNameValue = new Label { Location = new Point(170, 48), Size = new Size(236, 20) };
            labelNetworkID = new Label { Location = new Point(16, 76), Size = new Size(390, 20) };
            Controls.AddRange(new Control[] { labelProfile, labelProfileValue, labelStoreName, labelStoreNameValue, labelNetworkID });
            BackColor = Color.White;
            Name = "ControlAdvanced";
            Size = new Size(424, 290);
        }
    }
}
