using System.Drawing;
using System.Windows.Forms;

namespace SYDERA
{
    /// <summary>Wizard page: the proxy server (address, port, protocol) the program signs in through.</summary>
    public class ControlProxySettings : UserControl
    {
        internal Label proxyIPAddressLabel;
        internal TextBox proxyTextBox;
        internal Label portLabel;
        internal TextBox portTextBox;
        internal Label protocolLabel;
        internal ComboBox protocolCombo;
        internal Label hintLabel;

        public ControlProxySettings()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            // The labels stand beside the box their texts name: address (portLabel), port (protocolLabel), type
            // (proxyIPAddressLabel).
            portLabel = new Label { Location = new Point(16, 20), Size = new Size(140, 20) };
            proxyTextBox = new TextBox { Location = new Point(160, 18), Size = new Size(240, 22) };
            protocolLabel = new Label { Location = new Point(16, 56), Size = new Size(140, 20) };
            portTextBox = new TextBox { Location = new Point(160, 54), Size = new Size(80, 22) };
            proxyIPAddressLabel = new Label { Location = new Point(16, 92), Size = new Size(140, 20) };
            protocolCombo = new ComboBox { Location = new Point(160, 90), Size = new Size(120, 22), DropDownStyle = ComboBoxStyle.DropDownList };
            hintLabel = new Label { Location = new Point(16, 136), Size = new Size(390, 60) };
            Controls.AddRange(new Control[] { proxyIPAddressLabel, proxyTextBox, portLabel, portTextBox, protocolLabel, protocolCombo, hintLabel });
            BackColor = Color.White;
            Name = "ControlProxySettings";
            Size = new Size(424, 290);
        }
    }
}
