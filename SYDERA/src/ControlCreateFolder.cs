using System;
using System.Drawing;
using System.Windows.Forms;
using SYDERAInterface;

namespace SYDERA
{
    /// <summary>
    /// Wizard page: a new Outlook folder (name and kind) in the store or folder chosen on the folder page. The
    /// wizard's OK is offered once a name is typed.
    /// </summary>
    public class ControlCreateFolder : UserControl
    {
        internal Label labelFolderName;
        internal TextBox txtFolderName;
        internal Label labelFolderType;
        internal ComboBox comboFolderType;
        /// <summary>The store the folder is made in, and the folder it goes under (null: the store itself).</summary>
        internal TagStoreInfo selItem;
        internal TagFolderInfo selRootFolder;
        private readonly WizardDialog wizard;

        public ControlCreateFolder(WizardDialog wizard, TagStoreInfo store, TagFolderInfo folder)
        {
            this.wizard = wizard;
            selItem = store;
            selRootFolder = folder;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            labelFolderName = new Label { Location = new Point(16, 20), Size = new Size(120, 20), Text = selRootFolder != null ? selRootFolder.FolderPath : selItem.strName };
            txtFolderName = new TextBox { Location = new Point(140, 18), Size = new Size(266, 22) };
            labelFolderType = new Label { Location = new Point(16, 56), Size = new Size(120, 20) };
            comboFolderType = new ComboBox { Location = new Point(140, 54), Size = new Size(266, 22), DropDownStyle = ComboBoxStyle.DropDownList };
            txtFolderName.TextChanged += new EventHandler(txtFolderName_TextChanged);
            Controls.AddRange(new Control[] { labelFolderName, txtFolderName, labelFolderType, comboFolderType });
            BackColor = Color.White;
            Name = "ControlCreateFolder";
            Size = new Size(424, 290);
        }

        private void txtFolderName_TextChanged(object sender, EventArgs e)
        {
            if (comboFolderType.SelectedIndex < 0 && comboFolderType.Items.Count > 0)
            {
                comboFolderType.SelectedIndex = 0;
            }
            wizard.buttonNext.Enabled = txtFolderName.Text.Trim().Length > 0;
        }
    }
}
