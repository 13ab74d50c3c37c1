/*
 * Displays a download's header message, a status caption with its value, and a details line,
 * starting from the designer texts "Status:", "Pending" and "Time elapsed:". On load, the status
 * caption and details text are replaced with translations from GUIInterface's active language. The
 * header message and the bold status value are internal fields, so other assembly code can set
 * them, while the other two labels change only here.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using SYDERAInterface;
using BELDADEX;

namespace SYDERA
{
    /// <summary>
    /// Shows the status of a running download.
    /// </summary>
    public class ControlOLDownloadProgress : System.Windows.Forms.UserControl
    {
        private System.Windows.Forms.Label m_oLbl_ODoneDldHeader;
        internal System.Windows.Forms.Label m_oLblMsgHeader;
        internal System.Windows.Forms.Label m_oLbl_ODoneDldWindowActor;
        private System.Windows.Forms.Label m_oLbl_ODoneDetails;
   		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public ControlOLDownloadProgress()
        {
            this.InitializeComponent();
        }
        
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                    components.Dispose();
            }

            base.Dispose( disposing );
        }


        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_oLbl_ODoneDldHeader = new System.Windows.Forms.Label();
            this.m_oLblMsgHeader = new System.Windows.Forms.Label();
            this.m_oLbl_ODoneDetails = new System.Windows.Forms.Label();
            this.m_oLbl_ODoneDldWindowActor = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // m_oLbl_ODoneDldHeader
            // 
            this.m_oLbl_ODoneDldHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_oLbl_ODoneDldHeader.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_oLbl_ODoneDldHeader.Location = new System.Drawing.Point(15, 65);
            this.m_oLbl_ODoneDldHeader.Name = "m_oLbl_ODoneDldHeader";
            this.m_oLbl_ODoneDldHeader.Size = new System.Drawing.Size(140, 23);
            this.m_oLbl_ODoneDldHeader.TabIndex = 8;
            this.m_oLbl_ODoneDldHeader.Text = "Status:";
            // 
            // m_oLblMsgHeader
            // 
            this.m_oLblMsgHeader.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_oLblMsgHeader.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_oLblMsgHeader.Location = new System.Drawing.Point(15, 10);
            this.m_oLblMsgHeader.Name = "m_oLblMsgHeader";
            this.m_oLblMsgHeader.Size = new System.Drawing.Size(404, 47);
            this.m_oLblMsgHeader.TabIndex = 3;
            // 
            // m_oLbl_ODoneDetails
            // 
            this.m_oLbl_ODoneDetails.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_oLbl_ODoneDetails.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_oLbl_ODoneDetails.Location = new System.Drawing.Point(15, 95);
            this.m_oLbl_ODoneDetails.Name = "m_oLbl_ODoneDetails";
            this.m_oLbl_ODoneDetails.Size = new System.Drawing.Size(397, 79);
            this.m_oLbl_ODoneDetails.TabIndex = 4;
            this.m_oLbl_ODoneDetails.Text = "Time elapsed:";
            // 
            // m_oLbl_ODoneDldWindowActor
            // 
            this.m_oLbl_ODoneDldWindowActor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_oLbl_ODoneDldWindowActor.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_oLbl_ODoneDldWindowActor.Location = new System.Drawing.Point(165, 65);
            this.m_oLbl_ODoneDldWindowActor.Name = "m_oLbl_ODoneDldWindowActor";
            this.m_oLbl_ODoneDldWindowActor.Size = new System.Drawing.Size(245, 23);
            this.m_oLbl_ODoneDldWindowActor.TabIndex = 7;
            this.m_oLbl_ODoneDldWindowActor.Text = "Pending";
            // 
            // ControlOLDownloadProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_oLbl_ODoneDldHeader);
            this.Controls.Add(this.m_oLblMsgHeader);
            this.Controls.Add(this.m_oLbl_ODoneDetails);
            this.Controls.Add(this.m_oLbl_ODoneDldWindowActor);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "ControlOLDownloadProgress";
            this.Size = new System.Drawing.Size(425, 216);
            this.Load += new System.EventHandler(this.OnLoad_ControlOLDownloadProgress);
            this.ResumeLayout(false);

        }// InitializeComponent
        #endregion

        /// <summary>
        /// Load runs after InitializeComponent has set the designer defaults, so these translated
        /// strings overwrite them before the control is first shown.
        /// </summary>
        private void OnLoad_ControlOLDownloadProgress(object sender, System.EventArgs e)
        {
            // Only this caption and the details label are translated here;
            // m_oLbl_ODoneDldWindowActor keeps "Pending" until other code sets it.
            this.m_oLbl_ODoneDldHeader.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.FH_RESTORE_DLG_4_HDR);
            this.m_oLbl_ODoneDetails.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.EN_OM_SETTNG_109);
        }
    }
}
