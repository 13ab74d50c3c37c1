namespace SYDERA
{
    using BELDADEX;
    using SYDERAInterface;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    public class ControlAbout : UserControl
    {
        private Container components = null;
        internal Label headerDescription;
        internal ListView infoList;
        private Label pleaseVisit;
        private LinkLabel reportBugLink;
        private PictureBox supportCenterLogo;
        internal Label version;

        public ControlAbout()
        {
            this.InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.infoList = new ListView();
            this.pleaseVisit = new Label();
            this.reportBugLink = new LinkLabel();
            this.headerDescription = new Label();
            this.supportCenterLogo = new PictureBox();
            this.version = new Label();
            ((ISupportInitialize) this.supportCenterLogo).BeginInit();
            base.SuspendLayout();
            this.infoList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.infoList.BorderStyle = BorderStyle.FixedSingle;
            this.infoList.FullRowSelect = true;
            this.infoList.HeaderStyle = ColumnHeaderStyle.None;
            this.infoList.Location = new Point(0x10, 0x56);
            this.infoList.MultiSelect = false;
            this.infoList.Name = "infoList";
            this.infoList.Size = new Size(0x188, 70);
            this.infoList.TabIndex = 9;
            this.infoList.UseCompatibleStateImageBehavior = false;
            this.infoList.View = View.Details;
            this.pleaseVisit.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.pleaseVisit.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.pleaseVisit.Location = new Point(0x10, 0xb6);
            this.pleaseVisit.Name = "pleaseVisit";
            this.pleaseVisit.Size = new Size(0x188, 0x12);
            this.pleaseVisit.TabIndex = 10;
            this.pleaseVisit.Text = "For troubleshooting guidance, please visit the Support Center at:";
            this.pleaseVisit.TextAlign = ContentAlignment.TopCenter;
            this.reportBugLink.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.reportBugLink.LinkBehavior = LinkBehavior.HoverUnderline;
            this.reportBugLink.LinkColor = Color.FromArgb(50, 0x65, 0xcc);
            this.reportBugLink.Location = new Point(20, 0xce);
            this.reportBugLink.Name = "reportBugLink";
            this.reportBugLink.Size = new Size(0x180, 20);
            this.reportBugLink.TabIndex = 11;
            this.reportBugLink.TabStop = true;
            this.reportBugLink.Text = "https://support.example/hc/articles/360053912071";
            this.reportBugLink.TextAlign = ContentAlignment.TopCenter;
            this.reportBugLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.supportCenterLink_LinkClicked);
            this.headerDescription.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.headerDescription.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.headerDescription.Location = new Point(0x5c, 40);
            this.headerDescription.Name = "headerDescription";
            this.headerDescription.Size = new Size(240, 0x11);
            this.headerDescription.TabIndex = 10;
            this.headerDescription.Text = "Site Protector";
            this.headerDescription.TextAlign = ContentAlignment.TopCenter;
            this.supportCenterLogo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.supportCenterLogo.Location = new Point(0x70, 0);
            this.supportCenterLogo.Name = "supportCenterLogo";
            this.supportCenterLogo.Size = new Size(200, 0x23);
            this.supportCenterLogo.SizeMode = PictureBoxSizeMode.StretchImage;
            this.supportCenterLogo.TabIndex = 12;
            this.supportCenterLogo.TabStop = false;
            this.version.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.version.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.version.Location = new Point(20, 200);
            this.version.Name = "version";
            this.version.Size = new Size(40, 0x12);
            this.version.TabIndex = 13;
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            this.BackColor = Color.White;
            base.Controls.Add(this.version);
            base.Controls.Add(this.reportBugLink);
            base.Controls.Add(this.supportCenterLogo);
            base.Controls.Add(this.pleaseVisit);
            base.Controls.Add(this.infoList);
            base.Controls.Add(this.headerDescription);
            this.Font = new Font("Microsoft Sans Serif", 9f, FontStyle.Regular, GraphicsUnit.Point, 0);
            base.Name = "ControlAbout";
            base.Size = new Size(0x1a9, 0x100);
            base.Load += delegate (object sender, EventArgs e)
            {
                this.supportCenterLogo.Image = new Bitmap(this.GetType(), "ControlAbout.resize_menu_magnet_logo.png");
                this.pleaseVisit.Text = string.Format("Copyright © {0} Example Corp. All rights reserved.", DateTime.Now.Year.ToString());
            };
            ((ISupportInitialize) this.supportCenterLogo).EndInit();
            base.ResumeLayout(false);
        }

        /// <summary>
        /// The link's shown text is not used here; the target comes from the current language and
        /// the support-center key passed to MiscIO.
        /// </summary>
        private void supportCenterLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.LinkSupportCenter, UserActionSource.SourceEnum.About, false, string.Empty);
        }
    }
}
