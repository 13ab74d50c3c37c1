using System.Drawing;
using System.Windows.Forms;

namespace SYDERA
{
    /// <summary>
    /// Wizard page: where the network's folder goes: the default folder, a new folder in a folder of one's choice
    /// (optManager*, with the quota check box), or an existing folder (optCustom*).
    /// </summary>
    public class ControlFSSelectFolder : UserControl
    {
        internal Label title;
        internal Label desLabel;
        internal RadioButton optDefRadio;
        internal RadioButton optManagerRadio;
        internal TextBox optManagerPath;
        internal CheckBox optManagerCheck;
        internal RadioButton optCustomRadio;
        internal TextBox optCustomPath;

        /// <param name="wizard">the wizard that shows the page</param>
        public ControlFSSelectFolder(WizardDialog wizard)
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            title = new Label { Location = new Point(16, 8), Size = new Size(390, 20), Font = new Font("Trebuchet MS", 9F, FontStyle.Bold) };
            desLabel = new Label { Location = new Point(16, 30), Size = new Size(390, 34) };
            optDefRadio = new RadioButton { Location = new Point(16, 68), Size = new Size(390, 36) };
            optManagerRadio = new RadioButton { Location = new Point(16, 108), Size = new Size(390, 24) };
            optManagerPath = new TextBox { Location = new Point(34, 134), Size = new Size(372, 22) };
            optManagerCheck = new CheckBox { Location = new Point(34, 160), Size = new Size(372, 24), Visible = false };
            optCustomRadio = new RadioButton { Location = new Point(16, 192), Size = new Size(390, 24) };
            optCustomPath = new TextBox { Location = new Point(34, 218), Size = new Size(372, 22) };
            Controls.AddRange(new Control[] { title, desLabel, optDefRadio, optManagerRadio, optManagerPath, optManagerCheck, optCustomRadio, optCustomPath });
            BackColor = Color.White;
            Name = "ControlFSSelectFolder";
            Size = new Size(424, 290);
        }
    }
}
