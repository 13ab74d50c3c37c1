/*
 * Offers two ways to restore bookmarks and speed dials: into the Opera folder or into the
 * workspace folder, with the workspace option checked at start. Clicking either description label
 * checks the radio button placed above it, so the text also works as part of the option. The load
 * handler moves both description labels down for one language, and the link hands off to MiscIO
 * with this control's source tag. Nothing here reads the selection; the radio buttons are internal
 * fields, readable from elsewhere in the assembly.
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
    /// Lets the user choose where restored bookmarks and speed dials are stored.
    /// </summary>
    public class ControlOLDefaultFolders : System.Windows.Forms.UserControl
    {
        internal System.Windows.Forms.Label m_oLabel1;
        internal System.Windows.Forms.Label m_oLblOpera;
        internal System.Windows.Forms.Label m_oLblWorkspace;
        internal System.Windows.Forms.RadioButton m_oRadBtnWCopy;
        internal System.Windows.Forms.RadioButton m_oRadBtnPCopy;
        internal System.Windows.Forms.PictureBox m_oPicOpera;
        internal System.Windows.Forms.PictureBox m_oPicWksp;
        internal System.Windows.Forms.LinkLabel m_oLinkToRestoreAll;
   		private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public ControlOLDefaultFolders()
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ControlOLDefaultFolders));
            this.m_oRadBtnPCopy = new System.Windows.Forms.RadioButton();
            this.m_oRadBtnWCopy = new System.Windows.Forms.RadioButton();
            this.m_oLabel1 = new System.Windows.Forms.Label();
            this.m_oLblOpera = new System.Windows.Forms.Label();
            this.m_oLblWorkspace = new System.Windows.Forms.Label();
            this.m_oPicOpera = new System.Windows.Forms.PictureBox();
            this.m_oPicWksp = new System.Windows.Forms.PictureBox();
            this.m_oLinkToRestoreAll = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.m_oPicOpera)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oPicWksp)).BeginInit();
            this.SuspendLayout();
            // 
            // m_oRadBtnPCopy
            // 
            this.m_oRadBtnPCopy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_oRadBtnPCopy.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_oRadBtnPCopy.Checked = true;
            this.m_oRadBtnPCopy.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_oRadBtnPCopy.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_oRadBtnPCopy.Location = new System.Drawing.Point(15, 182);
            this.m_oRadBtnPCopy.Name = "m_oRadBtnPCopy";
            this.m_oRadBtnPCopy.Size = new System.Drawing.Size(225, 32);
            this.m_oRadBtnPCopy.TabIndex = 7;
            this.m_oRadBtnPCopy.TabStop = true;
            this.m_oRadBtnPCopy.Text = "Restore to your Workspace Folder";
            this.m_oRadBtnPCopy.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // m_oRadBtnWCopy
            // 
            this.m_oRadBtnWCopy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_oRadBtnWCopy.CheckAlign = System.Drawing.ContentAlignment.TopLeft;
            this.m_oRadBtnWCopy.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_oRadBtnWCopy.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_oRadBtnWCopy.Location = new System.Drawing.Point(15, 60);
            this.m_oRadBtnWCopy.Name = "m_oRadBtnWCopy";
            this.m_oRadBtnWCopy.Size = new System.Drawing.Size(225, 32);
            this.m_oRadBtnWCopy.TabIndex = 6;
            this.m_oRadBtnWCopy.TabStop = true;
            this.m_oRadBtnWCopy.Text = "Restore to the Opera Folder";
            this.m_oRadBtnWCopy.TextAlign = System.Drawing.ContentAlignment.TopLeft;
            // 
            // m_oLabel1
            // 
            this.m_oLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_oLabel1.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_oLabel1.Location = new System.Drawing.Point(15, 20);
            this.m_oLabel1.Name = "m_oLabel1";
            this.m_oLabel1.Size = new System.Drawing.Size(379, 35);
            this.m_oLabel1.TabIndex = 8;
            this.m_oLabel1.Text = "Where do you want Opera to store the restored bookmarks and speed dials?";
            // 
            // m_oLblOpera
            // 
            this.m_oLblOpera.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_oLblOpera.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_oLblOpera.Location = new System.Drawing.Point(30, 82);
            this.m_oLblOpera.Name = "m_oLblOpera";
            this.m_oLblOpera.Size = new System.Drawing.Size(210, 80);
            this.m_oLblOpera.TabIndex = 8;
            this.m_oLblOpera.Text = "Bookmarks and speed dials from your backup will overwrite existing bookmarks and " +
                "speed dials.\r\n";
            this.m_oLblOpera.Click += new System.EventHandler(this.OnClick_m_oLblOpera);
            // 
            // m_oLblWorkspace
            // 
            this.m_oLblWorkspace.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_oLblWorkspace.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.m_oLblWorkspace.Location = new System.Drawing.Point(30, 204);
            this.m_oLblWorkspace.Name = "m_oLblWorkspace";
            this.m_oLblWorkspace.Size = new System.Drawing.Size(210, 100);
            this.m_oLblWorkspace.TabIndex = 9;
            this.m_oLblWorkspace.Text = "The Opera Backup folder should contain restored bookmarks in a sub folder named f" +
                "or your version of Opera.";
            this.m_oLblWorkspace.Click += new System.EventHandler(this.OnClick_m_oLblWorkspace);
            // 
            // m_oPicOpera
            // 
            this.m_oPicOpera.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.m_oPicOpera.Image = ((System.Drawing.Image)(resources.GetObject("m_oPicOpera.Image")));
            this.m_oPicOpera.Location = new System.Drawing.Point(256, 60);
            this.m_oPicOpera.Name = "m_oPicOpera";
            this.m_oPicOpera.Size = new System.Drawing.Size(158, 109);
            this.m_oPicOpera.TabIndex = 10;
            this.m_oPicOpera.TabStop = false;
            // 
            // m_oPicWksp
            // 
            this.m_oPicWksp.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.m_oPicWksp.Image = ((System.Drawing.Image)(resources.GetObject("m_oPicWksp.Image")));
            this.m_oPicWksp.Location = new System.Drawing.Point(256, 182);
            this.m_oPicWksp.Name = "m_oPicWksp";
            this.m_oPicWksp.Size = new System.Drawing.Size(158, 93);
            this.m_oPicWksp.TabIndex = 11;
            this.m_oPicWksp.TabStop = false;
            // 
            // m_oLinkToRestoreAll
            // 
            this.m_oLinkToRestoreAll.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
            this.m_oLinkToRestoreAll.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(101)), ((System.Byte)(204)));
            this.m_oLinkToRestoreAll.Location = new System.Drawing.Point(264, 287);
            this.m_oLinkToRestoreAll.Name = "m_oLinkToRestoreAll";
            this.m_oLinkToRestoreAll.Size = new System.Drawing.Size(144, 23);
            this.m_oLinkToRestoreAll.TabIndex = 12;
            this.m_oLinkToRestoreAll.TabStop = true;
            this.m_oLinkToRestoreAll.Text = "Get a FREE Restore";
            this.m_oLinkToRestoreAll.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.m_oLinkToRestoreAll.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.OnLinkClickHandlerRestoreAll);
            // 
            // ControlOLDefaultFolders
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.m_oLinkToRestoreAll);
            this.Controls.Add(this.m_oPicWksp);
            this.Controls.Add(this.m_oPicOpera);
            this.Controls.Add(this.m_oLblWorkspace);
            this.Controls.Add(this.m_oLblOpera);
            this.Controls.Add(this.m_oLabel1);
            this.Controls.Add(this.m_oRadBtnPCopy);
            this.Controls.Add(this.m_oRadBtnWCopy);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "ControlOLDefaultFolders";
            this.Size = new System.Drawing.Size(425, 330);
            this.Load += new System.EventHandler(this.OnLoad_ControlOLDefaultFolder);
            ((System.ComponentModel.ISupportInitialize)(this.m_oPicOpera)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.m_oPicWksp)).EndInit();
            this.ResumeLayout(false);

        }// InitializeComponent
        #endregion

        /// <summary>
        /// When the active language, compared in lower case, equals "xx", both description labels
        /// move down 11 pixels (82 to 93 and 204 to 215), keeping X at 30.
        /// </summary>
        private void OnLoad_ControlOLDefaultFolder(object sender, System.EventArgs e)
        {
            if (GUIInterface.Instance.Language.ActiveLanguage.ToLower() == "xx")
            {
                this.m_oLblOpera.Location = new System.Drawing.Point(30, 93);
                this.m_oLblWorkspace.Location = new System.Drawing.Point(30, 215);
            }
        }

        /// <summary>
        /// This label sits under m_oRadBtnWCopy, so clicking it selects that option; both radio
        /// buttons share this control as parent, so checking one unchecks the other.
        /// </summary>
        private void OnClick_m_oLblOpera(object sender, System.EventArgs e)
        {
            this.m_oRadBtnWCopy.Checked = true;
        }

        /// <summary>
        /// This label sits under m_oRadBtnPCopy, the option that starts checked, so clicking it
        /// selects or keeps the workspace choice.
        /// </summary>
        private void OnClick_m_oLblWorkspace(object sender, System.EventArgs e)
        {
            this.m_oRadBtnPCopy.Checked = true;
        }

        private void OnLinkClickHandlerRestoreAll(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            // Passes the language object, the URL key and this control's source value, with false
            // and an empty string as the last two arguments, whose meaning MiscIO decides.
            MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.URL_FREE_RESTORE, UserActionSource.SourceEnum.OLDefaultFolders, false, string.Empty);
        }
    }
}
