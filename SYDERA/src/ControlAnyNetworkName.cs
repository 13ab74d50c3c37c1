using System.Drawing;
using System.Windows.Forms;

namespace SYDERA
{
    /// <summary>Wizard page: the name of the network to create or join.</summary>
    public class ControlAnyNetworkName : UserControl
    {
        internal Label networkTitle;
        internal TextBox networkName;
        internal Label networkDesField;
        internal Label networkTypeField;
        internal ToolTip toolTip;
        /// <summary>The type name of the network the page names (WizardDialog.SETUP_NEW for an Outlook group).</summary>
        internal string networkType = string.Empty;
        private System.ComponentModel.IContainer components;

        public ControlAnyNetworkName()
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
            networkTitle = new Label { Location = new Point(16, 16), Size = new Size(390, 20), Font = new Font("Trebuchet MS", 9F, FontStyle.Bold) };
            networkName = new TextBox { Location = new Point(16, 42), Size = new Size(390, 22) };
            networkDesField = new Label { Location = new Point(16, 76), Size = new Size(390, 80) };
            networkTypeField = new Label { Location = new Point(16, 170), Size = new Size(390, 60) };
            Controls.AddRange(new Control[] { networkTitle, networkName, networkDesField, networkTypeField });
            BackColor = Color.White;
            Name = "ControlAnyNetworkName";
            Size = new Size(424, 290);
        }
    }
}
