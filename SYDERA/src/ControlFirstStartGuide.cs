using System.Drawing;
using System.Windows.Forms;

namespace SYDERA
{
    /// <summary>
    /// Wizard page of the first start: what to set up first, a folder network (customRadio) or Outlook
    /// (integrateOutlookRadioButton, hidden where Outlook is not installed).
    /// </summary>
    public class ControlFirstStartGuide : UserControl
    {
        internal Label instructionsLabel;
        internal Label step1Label;
        internal RadioButton customRadio;
        internal Label step1defaultLabel;
        internal RadioButton integrateOutlookRadioButton;
        internal Label step1customLabel;
        internal Label step1advancedLabel;
        internal Label integrateOutlookLabel;
        /// <param name="wizard">the wizard that shows the page</param>
        public ControlFirstStartGuide(WizardDialog wizard)
        {
            InitializeComponent();
        }

        /// <summary>Takes the Outlook choice off the page.</summary>
        internal void HideOutlookOption()
        {
            integrateOutlookRadioButton.Visible = false;
            step1customLabel.Visible = false;
        }

        private void InitializeComponent()
        {
            instructionsLabel = new Label { Location = new Point(16, 8), Size = new Size(390, 20), Font = new Font("Trebuchet MS", 9F, FontStyle.Bold) };
            step1Label = new Label { Location = new Point(16, 34), Size = new Size(390, 20) };
            customRadio = new RadioButton { Location = new Point(24, 58), Size = new Size(380, 24) };
            step1defaultLabel = new Label { Location = new Point(42, 82), Size = new Size(364, 34) };
            integrateOutlookRadioButton = new RadioButton { Location = new Point(24, 120), Size = new Size(380, 24) };
            step1customLabel = new Label { Location = new Point(42, 144), Size = new Size(364, 34) };
            step1advancedLabel = new Label { Location = new Point(16, 190), Size = new Size(390, 20), Font = new Font("Trebuchet MS", 9F, FontStyle.Bold) };
            integrateOutlookLabel = new Label { Location = new Point(16, 212), Size = new Size(390, 50) };
            Controls.AddRange(new Control[] { instructionsLabel, step1Label, customRadio, step1defaultLabel, integrateOutlookRadioButton, step1customLabel, step1advancedLabel, integrateOutlookLabel });
            BackColor = Color.White;
            Name = "ControlFirstStartGuide";
            Size = new Size(424, 290);
        }
    }
}
