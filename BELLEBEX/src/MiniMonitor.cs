/*
 * A small always-on-top tool window with two labels whose clicks reset the notification counters
 * held by the shared SyncEngine. It is created with zero opacity, minimized and hidden from the
 * taskbar. The labels are internal, so other code in the assembly can write counts into them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace BELLEBEX
{
    public class MiniMonitor : Form
    {
        internal Label lblAlle;
        internal Label lblLast;
        private System.ComponentModel.Container components = null;
        private SyncEngine sce;
        
        public MiniMonitor(SyncEngine syncEngine)
        {
            InitializeComponent();
            sce = syncEngine;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Windows Form-Designer generierter Code
        /// <summary>
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblAlle = new System.Windows.Forms.Label();
            this.lblLast = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblAll
            // 
            this.lblAlle.Location = new System.Drawing.Point(6, 18);
            this.lblAlle.Name = "lblAll";
            this.lblAlle.Size = new System.Drawing.Size(36, 19);
            this.lblAlle.TabIndex = 2;
            this.lblAlle.Text = "-";
            this.lblAlle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblAlle.Click += new EventHandler(this.lblAlle_Click);
            // 
            // lblLast
            // 
            this.lblLast.Location = new System.Drawing.Point(53, 18);
            this.lblLast.Name = "lblLast";
            this.lblLast.Size = new System.Drawing.Size(36, 19);
            this.lblLast.TabIndex = 3;
            this.lblLast.Text = "-";
            this.lblLast.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblLast.Click += new EventHandler(this.lblLast_Click);
            // 
            // MiniMonitor
            //
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(98, 78);
            this.ControlBox = false;
            this.Controls.Add(this.lblAlle);
            this.Controls.Add(this.lblLast);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(84, 70);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(84, 70);
            this.Name = "MiniMonitor";
            this.Opacity = 0.0;
            this.ShowInTaskbar = false;
            this.Text = "OptiLAN";
            this.TopMost = true;
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Clears the last-batch count and its timestamp on the engine, with DateTime.MinValue as
        /// the empty time, and restores the placeholder text.
        /// </summary>
        private void lblLast_Click(object sender, EventArgs e)
        {
            sce.LastCountOfNotifications = 0;
            this.lblLast.Text = "-";
            sce.DateTimeNotifications = DateTime.MinValue;
        }

        /// <summary>
        /// Resets only the total count; the last-batch count and timestamp stay as they are.
        /// </summary>
        private void lblAlle_Click(object sender, EventArgs e)
        {
            sce.CountOfNotifications = 0;
            this.lblAlle.Text = "-";
        }
    }
}
