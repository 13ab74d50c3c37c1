namespace SYDERA {
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Drawing;
	using BELDADEX;
	using SYDERAInterface;

	public class ControlLicenseInfoNew : UserControl {
		internal CustomProgressBar CPbar_License;
		internal LinkLabel lnkLblCheckUpdate;
		internal Label lblPlan;
		internal Label lblDeviceLimit;
		internal Label lblSyncJob;
		internal Label lblLicensedTo;
		private PictureBox pictureBox4;
		private PictureBox pictureBox3;
		private PictureBox pictureBox6;
		private PictureBox pictureBox5;
		private PictureBox pictureBox2;
		private PictureBox pictureBox1;
		private Container components;

		public ControlLicenseInfoNew() {
			InitializeComponent();
		}

		protected override void Dispose(bool disposing) {
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			ComponentResourceManager resources = new ComponentResourceManager(typeof(ControlLicenseInfoNew));
			this.lnkLblCheckUpdate = new LinkLabel();
			this.lblPlan = new Label();
			this.lblDeviceLimit = new Label();
			this.lblSyncJob = new Label();
			this.lblLicensedTo = new Label();
			this.pictureBox4 = new PictureBox();
			this.pictureBox3 = new PictureBox();
			this.pictureBox6 = new PictureBox();
			this.pictureBox5 = new PictureBox();
			this.pictureBox2 = new PictureBox();
			this.pictureBox1 = new PictureBox();
			this.CPbar_License = new CustomProgressBar();
			((ISupportInitialize)(this.pictureBox4)).BeginInit();
			((ISupportInitialize)(this.pictureBox3)).BeginInit();
			((ISupportInitialize)(this.pictureBox6)).BeginInit();
			((ISupportInitialize)(this.pictureBox5)).BeginInit();
			((ISupportInitialize)(this.pictureBox2)).BeginInit();
			((ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();

			this.lnkLblCheckUpdate.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lnkLblCheckUpdate.LinkBehavior = LinkBehavior.NeverUnderline;
			this.lnkLblCheckUpdate.LinkColor = Color.Red;
			this.lnkLblCheckUpdate.Location = new Point(16, -2);
			this.lnkLblCheckUpdate.Name = "lnkLblCheckUpdate";
			this.lnkLblCheckUpdate.Size = new Size(393, 74);
			this.lnkLblCheckUpdate.TabIndex = 1;
			this.lblPlan.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			this.lblPlan.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.lblPlan.Location = new Point(13, 306);
			this.lblPlan.Name = "lblPlan";
			this.lblPlan.Size = new Size(294, 23);
			this.lblPlan.TabIndex = 3;
			this.lblPlan.Text = "lblDeviceLimit";
			this.lblDeviceLimit.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblDeviceLimit.Location = new Point(56, 135);
			this.lblDeviceLimit.Name = "lblDeviceLimit";
			this.lblDeviceLimit.Size = new Size(353, 30);
			this.lblDeviceLimit.TabIndex = 10;
			this.lblDeviceLimit.Text = "lblDeviceLimit";
			this.lblSyncJob.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblSyncJob.Location = new Point(56, 171);
			this.lblSyncJob.Name = "lblSyncJob";
			this.lblSyncJob.Size = new Size(353, 30);
			this.lblSyncJob.TabIndex = 11;
			this.lblSyncJob.Text = "lblSyncJob";
			this.lblLicensedTo.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.lblLicensedTo.Location = new Point(56, 208);
			this.lblLicensedTo.Name = "lblLicensedTo";
			this.lblLicensedTo.Size = new Size(353, 30);
			this.lblLicensedTo.TabIndex = 12;
			this.lblLicensedTo.Text = "lblLicensedTo";

			this.pictureBox4.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.pictureBox4.Image = (Image)resources.GetObject("pictureBox4.Image");
			this.pictureBox4.Location = new Point(16, 73);
			this.pictureBox4.Name = "pictureBox4";
			this.pictureBox4.Size = new Size(393, 42);
			this.pictureBox4.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBox4.TabIndex = 6;
			this.pictureBox4.TabStop = false;
			this.pictureBox3.Image = (Image)Properties.Resources.v653new;
			this.pictureBox3.Location = new Point(19, 207);
			this.pictureBox3.Name = "pictureBox3";
			this.pictureBox3.Size = new Size(26, 26);
			this.pictureBox3.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBox3.TabIndex = 9;
			this.pictureBox3.TabStop = false;
			this.pictureBox6.Image = (Image)Properties.Resources.v653new;
			this.pictureBox6.Location = new Point(19, 169);
			this.pictureBox6.Name = "pictureBox6";
			this.pictureBox6.Size = new Size(26, 26);
			this.pictureBox6.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBox6.TabIndex = 8;
			this.pictureBox6.TabStop = false;
			this.pictureBox5.Image = (Image)Properties.Resources.v653new;
			this.pictureBox5.Location = new Point(19, 131);
			this.pictureBox5.Name = "pictureBox5";
			this.pictureBox5.Size = new Size(26, 26);
			this.pictureBox5.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBox5.TabIndex = 7;
			this.pictureBox5.TabStop = false;
			this.pictureBox2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.pictureBox2.Image = (Image)resources.GetObject("pictureBox2.Image");
			this.pictureBox2.Location = new Point(16, 274);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new Size(393, 3);
			this.pictureBox2.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBox2.TabIndex = 5;
			this.pictureBox2.TabStop = false;
			this.pictureBox1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.pictureBox1.Image = (Image)resources.GetObject("pictureBox1.Image");
			this.pictureBox1.Location = new Point(16, 119);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new Size(393, 3);
			this.pictureBox1.SizeMode = PictureBoxSizeMode.StretchImage;
			this.pictureBox1.TabIndex = 4;
			this.pictureBox1.TabStop = false;
			this.CPbar_License.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.CPbar_License.BackColor = Color.Transparent;
			this.CPbar_License.EndColor = Color.FromArgb(((int)(((byte)(210)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
			this.CPbar_License.GlowColor = Color.White;
			this.CPbar_License.HighlightColor = Color.Gainsboro;
			this.CPbar_License.Location = new Point(16, 283);
			this.CPbar_License.Name = "CPbar_License";
			this.CPbar_License.Size = new Size(393, 20);
			this.CPbar_License.StartColor = Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(211)))), ((int)(((byte)(40)))));
			this.CPbar_License.TabIndex = 0;
			this.AutoScaleDimensions = new SizeF(96F, 96F);
			this.AutoScaleMode = AutoScaleMode.Dpi;
			this.BackColor = Color.White;
			this.Controls.Add(this.pictureBox4);
			this.Controls.Add(this.lnkLblCheckUpdate);
			this.Controls.Add(this.lblLicensedTo);
			this.Controls.Add(this.lblSyncJob);
			this.Controls.Add(this.lblDeviceLimit);
			this.Controls.Add(this.pictureBox3);
			this.Controls.Add(this.pictureBox6);
			this.Controls.Add(this.pictureBox5);
			this.Controls.Add(this.pictureBox2);
			this.Controls.Add(this.pictureBox1);
			this.Controls.Add(this.lblPlan);
			this.Controls.Add(this.CPbar_License);
			this.Font = new Font("微软雅黑", 9F, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.Name = "ControlLicenseInfoNew";
			this.Size = new Size(425, 335);
			((ISupportInitialize)(this.pictureBox4)).EndInit();
			((ISupportInitialize)(this.pictureBox3)).EndInit();
			((ISupportInitialize)(this.pictureBox6)).EndInit();
			((ISupportInitialize)(this.pictureBox5)).EndInit();
			((ISupportInitialize)(this.pictureBox2)).EndInit();
			((ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}

		private void lnkUpdateNotification_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			if (GUIInterface.Instance.License.LicenseKey != string.Empty && GUIInterface.Instance.License.IsUpgradePossible)
				MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.LICENSE_UPGRADE_URL, UserActionSource.SourceEnum.UpgradePlan, false, string.Empty);
			else
				MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.LICENSE_BUY_URL, UserActionSource.SourceEnum.BuyNow, false, string.Empty);
		}

		private void lblLicensedTo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.LICENSE_DOWNLOAD_PAGE_URL, UserActionSource.SourceEnum.UpgradeLink, false, string.Empty);
		}
	}
}
