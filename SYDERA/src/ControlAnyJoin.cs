using System.Drawing;
using System.Windows.Forms;

namespace SYDERA
{
    /// <summary>Wizard page: the invitation to join (network, inviter, type) and the folder quota it comes with.</summary>
    public class ControlAnyJoin : UserControl
    {
        internal Label invitationName;
        internal Label inviterName;
        internal Label inviterLabel;
        internal Label inviterUsername;
        internal Label networkType;
        internal Label networkTypeValue;
        internal Label labelCurrentSFolderSize;
        internal Label labelCurrentSFolderSizeValue;
        internal Label labelQuotaLabel;
        internal Label labelQuotaValue;
        internal Label labelLimitWarning;
        internal Label labelLimitWarningValue;

        public ControlAnyJoin()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            invitationName = new Label { Location = new Point(16, 16), Size = new Size(150, 20) };
            inviterName = new Label { Location = new Point(170, 16), Size = new Size(236, 20), Font = new Font("Trebuchet MS", 9F, FontStyle.Bold) };
            inviterLabel = new Label { Location = new Point(16, 44), Size = new Size(150, 20) };
            inviterUsername = new Label { Location = new Point(170, 44), Size = new Size(236, 20) };
            networkType = new Label { Location = new Point(16, 72), Size = new Size(150, 34) };
            networkTypeValue = new Label { Location = new Point(170, 72), Size = new Size(236, 34) };
            labelCurrentSFolderSize = new Label { Location = new Point(16, 116), Size = new Size(150, 20), Visible = false };
            labelCurrentSFolderSizeValue = new Label { Location = new Point(170, 116), Size = new Size(236, 20), Visible = false };
            labelQuotaLabel = new Label { Location = new Point(16, 144), Size = new Size(150, 20), Visible = false };
            labelQuotaValue = new Label { Location = new Point(170, 144), Size = new Size(236, 20), Visible = false };
            labelLimitWarning = new Label { Location = new Point(16, 172), Size = new Size(150, 20), Visible = false };
            labelLimitWarningValue = new Label { Location = new Point(170, 172), Size = new Size(236, 20), Visible = false };
            Controls.AddRange(new Control[] { invitationName, inviterName, inviterLabel, inviterUsername, networkType, networkTypeValue, labelCurrentSFolderSize, labelCurrentSFolderSizeValue, labelQuotaLabel, labelQuotaValue, labelLimitWarning, labelLimitWarningValue });
            BackColor = Color.White;
            Name = "ControlAnyJoin";
            Size = new Size(424, 290);
        }
    }
}
