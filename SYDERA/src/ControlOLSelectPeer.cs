using System.Drawing;
using System.Windows.Forms;

namespace SYDERA
{
    /// <summary>Wizard page: the member whose Outlook data the new member's data is created from.</summary>
    public class ControlOLSelectPeer : UserControl
    {
        internal Label labelSelectMaster;
        internal ComboBox SelectedPeersMasterStore;

        public ControlOLSelectPeer()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            labelSelectMaster = new Label { Location = new Point(16, 16), Size = new Size(390, 50) };
            SelectedPeersMasterStore = new ComboBox { Location = new Point(16, 72), Size = new Size(390, 22), DropDownStyle = ComboBoxStyle.DropDownList };
            Controls.AddRange(new Control[] { labelSelectMaster, SelectedPeersMasterStore });
            BackColor = Color.White;
            Name = "ControlOLSelectPeer";
            Size = new Size(424, 290);
        }
    }
}
