/*
 * Shows a fixed-size tool window with a list of actions above a close button. listActions is
 * internal, so other code in the assembly can fill it. The form has no control box and no taskbar
 * entry.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BELLEBEX
{
	/// <summary>
	/// Zusammenfassung für TimerDebug.
	/// </summary>
	public class TimerDebug : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button buttonClose;
		internal System.Windows.Forms.ListBox listActions;
		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
        private System.ComponentModel.Container components = null;

		public TimerDebug()
		{
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Vom Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung.
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.buttonClose = new System.Windows.Forms.Button();
            this.listActions = new System.Windows.Forms.ListBox();
            this.SuspendLayout();
            // 
            // buttonClose
            // 
            this.buttonClose.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonClose.Location = new System.Drawing.Point(113, 368);
            this.buttonClose.Name = "buttonClose";
            this.buttonClose.Size = new System.Drawing.Size(100, 32);
            this.buttonClose.TabIndex = 0;
            this.buttonClose.Text = "Schließen";
            this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
            // 
            // listActions
            // 
            this.listActions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listActions.Location = new System.Drawing.Point(8, 16);
            this.listActions.Name = "listActions";
            this.listActions.Size = new System.Drawing.Size(308, 342);
            this.listActions.TabIndex = 1;
            // 
            // TimerDebug
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(326, 430);
            this.ControlBox = false;
            this.Controls.Add(this.listActions);
            this.Controls.Add(this.buttonClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Name = "TimerDebug";
            this.ShowInTaskbar = false;
            this.Text = "TimerDebug";
            this.ResumeLayout(false);

		}
		#endregion

        private void buttonClose_Click(object sender, System.EventArgs e)
        {
            // Hide rather than Close keeps the form and the items in listActions alive for the
            // next Show.
            Hide();
        }
    }
}
