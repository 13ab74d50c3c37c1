namespace SYDERA {
	using System;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing;
	using BELDADEX;
	using SYDERAInterface;

	public class ControlLicenseInfo : UserControl {
		internal LinkLabel lnkLblCheckUpdate;
		internal Label lblCurrentVersion;
		internal Label lblCurrentVersionValue;
		internal Label lblLicensedTo;
		internal Label lblLicensedToValue;
		internal Label lblLicensePlan;
		internal LinkLabel lnkUpdateNotification;
		internal Label lblSoftwareSecurity;
		internal LinkLabel lnkUpgradePlan;
		internal RichTextBox rctxtLicense;
		// The edition box of the wizard's licence page: a panel with the edition caption in it.
		internal Panel panelEditionBullet;
		internal Label labelInsidePanel;
		private Container components;

		public ControlLicenseInfo() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof(ControlLicenseInfo));
			this.lnkLblCheckUpdate = new LinkLabel();
			this.lblCurrentVersion = new Label();
			this.lblCurrentVersionValue = new Label();
			this.lblLicensedTo = new Label();
			this.lblLicensedToValue = new Label();
			this.lblLicensePlan = new Label();
			this.lnkUpdateNotification = new LinkLabel();
			this.lblSoftwareSecurity = new Label();
			this.lnkUpgradePlan = new LinkLabel();
			this.rctxtLicense = new RichTextBox();
			this.panelEditionBullet = new Panel();
			this.labelInsidePanel = new Label();
			this.SuspendLayout();
			this.panelEditionBullet.Location = new Point(8, 296);
			this.panelEditionBullet.Size = new Size(413, 34);
			this.panelEditionBullet.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.panelEditionBullet.Name = "panelEditionBullet";
			this.labelInsidePanel.Location = new Point(4, 8);
			this.labelInsidePanel.Size = new Size(400, 20);
			this.labelInsidePanel.Name = "labelInsidePanel";
			this.panelEditionBullet.Controls.Add(this.labelInsidePanel);
			this.lnkLblCheckUpdate.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.lnkLblCheckUpdate.BackColor = Color.Transparent;
			this.lnkLblCheckUpdate.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lnkLblCheckUpdate.Location = new Point(8, 168);
			this.lnkLblCheckUpdate.Name = "lnkLblCheckUpdate";
			this.lnkLblCheckUpdate.Size = new Size(264, 120);
			this.lnkLblCheckUpdate.TabIndex = 7;
			this.lblCurrentVersion.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblCurrentVersion.BackColor = Color.Transparent;
			this.lblCurrentVersion.Font = new Font("微软雅黑", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblCurrentVersion.Location = new Point(8, 16);
			this.lblCurrentVersion.Name = "lblCurrentVersion";
			this.lblCurrentVersion.Size = new Size(120, 24);
			this.lblCurrentVersion.TabIndex = 1;
			this.lblCurrentVersion.Text = "Current Version";
			this.lblCurrentVersionValue.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.lblCurrentVersionValue.BackColor = Color.Transparent;
			this.lblCurrentVersionValue.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblCurrentVersionValue.Location = new Point(128, 16);
			this.lblCurrentVersionValue.Name = "lblCurrentVersionValue";
			this.lblCurrentVersionValue.Size = new Size(288, 40);
			this.lblCurrentVersionValue.TabIndex = 2;
			this.lblCurrentVersionValue.Text = "6.3.0.0";
			this.lblLicensedTo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblLicensedTo.BackColor = Color.Transparent;
			this.lblLicensedTo.Font = new Font("微软雅黑", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblLicensedTo.Location = new Point(8, 72);
			this.lblLicensedTo.Name = "lblLicensedTo";
			this.lblLicensedTo.Size = new Size(144, 24);
			this.lblLicensedTo.TabIndex = 3;
			this.lblLicensedTo.Text = "Licensed To";
			this.lblLicensePlan.BackColor = Color.Transparent;
			this.lblLicensePlan.Font = new Font("微软雅黑", 9F, FontStyle.Bold, GraphicsUnit.Point, 0);
			this.lblLicensePlan.Location = new Point(8, 128);
			this.lblLicensePlan.Name = "lblLicensePlan";
			this.lblLicensePlan.Size = new Size(256, 22);
			this.lblLicensePlan.TabIndex = 6;
			this.lblLicensePlan.Text = "License Plan";
			this.lblLicensedToValue.BackColor = Color.Transparent;
			this.lblLicensedToValue.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblLicensedToValue.Location = new Point(152, 72);
			this.lblLicensedToValue.Name = "lblLicensedToValue";
			this.lblLicensedToValue.Size = new Size(264, 34);
			this.lblLicensedToValue.TabIndex = 4;
			this.lnkUpdateNotification.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lnkUpdateNotification.BackColor = Color.Transparent;
			this.lnkUpdateNotification.Location = new Point(128, 56);
			this.lnkUpdateNotification.Name = "lnkUpdateNotification";
			this.lnkUpdateNotification.Size = new Size(296, 94);
			this.lnkUpdateNotification.TabIndex = 4;
			this.lnkUpdateNotification.Visible = false;
			this.lnkUpdateNotification.LinkClicked += this.lnkUpdateNotification_LinkClicked;
			this.lblSoftwareSecurity.Image = (Image)componentResourceManager.GetObject("lblSoftwareSecurity.Image");
			this.lblSoftwareSecurity.Location = new Point(176, 144);
			this.lblSoftwareSecurity.Name = "lblSoftwareSecurity";
			this.lblSoftwareSecurity.Size = new Size(248, 192);
			this.lblSoftwareSecurity.TabIndex = 0;
			this.lnkUpgradePlan.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lnkUpgradePlan.BackColor = Color.White;
			this.lnkUpgradePlan.Location = new Point(8, 149);
			this.lnkUpgradePlan.Name = "lnkUpgradePlan";
			this.lnkUpgradePlan.Size = new Size(416, 188);
			this.lnkUpgradePlan.TabIndex = 8;
			this.lnkUpgradePlan.Visible = false;

			this.lnkUpgradePlan.LinkClicked += (sender, e) => {
				if (GUIInterface.Instance.License.LicenseKey != string.Empty && GUIInterface.Instance.License.IsUpgradePossible)
					MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.LICENSE_UPGRADE_URL, UserActionSource.SourceEnum.UpgradePlan, false, string.Empty);
				else
					MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.LICENSE_BUY_URL, UserActionSource.SourceEnum.BuyNow, false, string.Empty);
			};

			this.rctxtLicense.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.rctxtLicense.BorderStyle = BorderStyle.None;
			this.rctxtLicense.Location = new Point(8, 148);
			this.rctxtLicense.Name = "rctxtLicense";
			this.rctxtLicense.ScrollBars = RichTextBoxScrollBars.Vertical;
			this.rctxtLicense.Size = new Size(413, 140);
			this.rctxtLicense.TabIndex = 9;
			this.rctxtLicense.Text = string.Empty;
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.White;
			this.Controls.Add(this.panelEditionBullet);
			this.Controls.Add(this.rctxtLicense);
			this.Controls.Add(this.lnkUpgradePlan);
			this.Controls.Add(this.lblSoftwareSecurity);
			this.Controls.Add(this.lnkUpdateNotification);
			this.Controls.Add(this.lblLicensedToValue);
			this.Controls.Add(this.lblLicensePlan);
			this.Controls.Add(this.lblLicensedTo);
			this.Controls.Add(this.lnkLblCheckUpdate);
			this.Controls.Add(this.lblCurrentVersion);
			this.Controls.Add(this.lblCurrentVersionValue);
			this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.Name = "ControlLicenseInfo";
			this.Size = new Size(425, 335);
			this.ResumeLayout(false);
		}

		private void lnkUpdateNotification_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.LICENSE_DOWNLOAD_PAGE_URL, UserActionSource.SourceEnum.UpgradeLink, false, string.Empty);
		}
	}
}
