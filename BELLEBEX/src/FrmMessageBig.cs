/*
 * Lays out a fixed, centred 500×300 dialog: a top-anchored message label, then a hidden check box
 * and help link. Setting Visible reveals them.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BELLEBEX
{
    /// <summary>
    /// Big message box for long texts: the message, an optional check box and help link, and the
    /// buttons btn1 (Yes), btn2 (OK) and btn3 (No), which close it with that result.
    /// </summary>
    public class FrmMessageBig : Form
    {
        public Label label1;
        public CheckBox checkBoxDisable;
        public LinkLabel linkLabelHelp;
        public Button btn1;
        public Button btn2;
        public Button btn3;

        public FrmMessageBig()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Layout stays suspended while all six controls are placed, and ResumeLayout(false) skips
        /// an immediate layout pass.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.checkBoxDisable = new CheckBox();
            this.linkLabelHelp = new LinkLabel();
            this.btn1 = new Button();
            this.btn2 = new Button();
            this.btn3 = new Button();
            this.SuspendLayout();

            this.label1.Location = new Point(12, 12);
            this.label1.Size = new Size(476, 196);
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.TextAlign = ContentAlignment.MiddleCenter;
            this.label1.TabIndex = 0;

            this.checkBoxDisable.Location = new Point(12, 212);
            this.checkBoxDisable.Size = new Size(476, 20);
            this.checkBoxDisable.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.checkBoxDisable.TabIndex = 1;
            this.checkBoxDisable.Visible = false;

            this.linkLabelHelp.Location = new Point(12, 236);
            this.linkLabelHelp.Size = new Size(476, 20);
            this.linkLabelHelp.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.linkLabelHelp.TabIndex = 2;
            this.linkLabelHelp.Visible = false;

            this.btn1.Location = new Point(110, 264);
            this.btn1.Size = new Size(80, 24);
            this.btn1.Anchor = AnchorStyles.Bottom;
            this.btn1.DialogResult = DialogResult.Yes;
            this.btn1.TabIndex = 3;

            this.btn2.Location = new Point(210, 264);
            this.btn2.Size = new Size(80, 24);
            this.btn2.Anchor = AnchorStyles.Bottom;
            this.btn2.DialogResult = DialogResult.OK;
            this.btn2.TabIndex = 4;

            this.btn3.Location = new Point(310, 264);
            this.btn3.Size = new Size(80, 24);
            this.btn3.Anchor = AnchorStyles.Bottom;
            this.btn3.DialogResult = DialogResult.No;
            this.btn3.TabIndex = 5;

            this.AutoScaleBaseSize = new Size(5, 13);
            this.ClientSize = new Size(500, 300);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.checkBoxDisable);
            this.Controls.Add(this.linkLabelHelp);
            this.Controls.Add(this.btn1);
            this.Controls.Add(this.btn2);
            this.Controls.Add(this.btn3);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
