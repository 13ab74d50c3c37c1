/*
 * Shows one notification as a topmost popup beside the taskbar, with the message text and up to
 * three link buttons whose captions and visibility come from the notification's Buttons value.
 * Each link forwards its click to the SyncService, which is told about every click, timeout and
 * close. Most link handlers then close the form and report the close again. When TimerEnabled is
 * set, a timer fades the window in, keeps it shown until TimeVisible milliseconds have passed,
 * fades it out, reports a timeout and closes it. For special application task notifications, the
 * constructor can hide the window and trigger the primary action at once.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using BELDADEX;
using SYDERAInterface;

namespace SYDERA
{
	/// <summary>
	/// Summary description for MessageDialog.
	/// </summary>
	public class MessageDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Which screen edge the taskbar sits on, as derived from its rectangle in the constructor.
		/// </summary>
		private enum TaskbarPosition
		{
			Top,
			Bottom,
			Left,
			Right
		}

		/// <summary>
		/// Receiver of the click, timeout and close callbacks for userNotification.
		/// </summary>
		private SyncService theGUI;
		/// <summary>
		/// The ';'-separated parts of CustomParameter2. They are set only for
		/// SpecialApplicationTaskNotification messages and stay null otherwise; SetLabels reads
		/// them.
		/// </summary>
		private string[] tokens;
	
		public BELDADEX.UserNotification userNotification;
	
		public MessageDialog(SyncService parent, BELDADEX.UserNotification userNotif)
		{
			this.theGUI = parent;
			this.userNotification = userNotif;
			// The controls must exist before the lines below set label1's colour, text and font.
			InitializeComponent();
			
			label1.ForeColor = this.userNotification.MessageColor;
			label1.Text = this.userNotification.Message;
				
			if (this.userNotification.MsgType == BELDADEX.UserNotification.MessageType.DownloadNotification)
				label1.Font = new Font(label1.Font, FontStyle.Underline | label1.Font.Style);
			
			if(this.userNotification.MsgType == BELDADEX.UserNotification.MessageType.SpecialApplicationTaskNotification)//No message to show yet, we should call app to check it...
			{
				if(!String.IsNullOrEmpty(this.userNotification.CustomParameter2))
				{
					// Split always returns at least one element; for example "a;b" gives ["a","b"]
					// and "a" gives ["a"].
					tokens = this.userNotification.CustomParameter2.Split(';');
					if(tokens != null && tokens.Length > 0)
					{
						// The last token is matched case-insensitively, so "app;task;LABELLESS"
						// qualifies, as does any value when Message is empty.
						if (tokens[tokens.Length-1].ToLower() == "labelless" || String.IsNullOrEmpty(this.userNotification.Message))
						{
							// This reads the second token, which is present only when
							// CustomParameter2 contains at least one ';'.
							if (tokens.Length > 1 && !String.IsNullOrEmpty(tokens[1]))
							{
								// The window is hidden and the primary link is invoked through
								// linkLabel2's first link, which reports the click and closes the
								// form. If that throws, the form is shown again so the user can
								// act on it.
								this.Visible = false;
								try
								{
									Label1_Clicked(this.linkLabel2, new LinkLabelLinkClickedEventArgs(this.linkLabel2.Links[0], System.Windows.Forms.MouseButtons.Left));
								}
								catch
								{
									this.Visible = true;
								}
							}
						}
					}
				}
			}
			// Must run after tokens is filled, because the SpecialPostponeClose case reads tokens.
			SetLabels();
			//position window based on the screen resolution
			double dpiX = 0, dpiY = 0;
			// With 96 dpi, dpiX becomes 0.96 + 0.048 = 1.008 and dpiY becomes 0.96 + 0.0288 =
			// 0.9888. These factors scale the window size used for placement.
			double paddingFactorX = 0, paddingFactorY = 0;

			// If the form is already disposed, both factors stay 0, so the scaled size is 0 and
			// the window is placed at the screen's bottom-right corner with no size offset.
			if(!this.IsDisposed)
			{
				using(Graphics g = this.CreateGraphics())
				{
					dpiX = g.DpiX / 100f;
					dpiY = g.DpiY / 100f;
					paddingFactorX = dpiX * .05;
					paddingFactorY = dpiY * .03;
					dpiX = dpiX + paddingFactorX;
					dpiY = dpiY + paddingFactorY;
				}
			}

			BELDADEX.Win32IO.RECT theRect = BELDADEX.Win32IO.GetTaskbarRect();
			// The taskbar's size in pixels; for a horizontal taskbar, height is its thickness, and
			// for a vertical one, width is.
			int height = theRect.bottom - theRect.top;
			int width = theRect.right - theRect.left;

			TaskbarPosition taskbarPosition;

			//Adjust for win 7 horizontal taskbar
			taskbarPosition = TaskbarPosition.Bottom;
			// A taskbar wider than tall is horizontal, and it counts as Top when its top edge is
			// within 100 pixels of the screen top. For example, 0,0–1920,40 gives Top. A vertical
			// bar with left below 100 counts as Left.
			if(height < width)
				if(theRect.top < 100)
					taskbarPosition = TaskbarPosition.Top;
				else
					taskbarPosition = TaskbarPosition.Bottom;
			else
				if(theRect.left < 100)
					taskbarPosition = TaskbarPosition.Left;
				else
					taskbarPosition = TaskbarPosition.Right;
			// For a right-hand taskbar, the window is moved left by the taskbar width. For a
			// bottom one, it is moved up by the taskbar height. For Top and Left, it sits in the
			// bottom-right corner with no offset.
			if(taskbarPosition == TaskbarPosition.Right)
				this.Location = new Point(Screen.PrimaryScreen.Bounds.Width - (int)(this.Width * dpiX) - width, Screen.PrimaryScreen.Bounds.Height - (int)(this.Height * dpiY));
			if(taskbarPosition == TaskbarPosition.Top || taskbarPosition == TaskbarPosition.Left)
				this.Location = new Point(Screen.PrimaryScreen.Bounds.Width - (int)(this.Width * dpiX), Screen.PrimaryScreen.Bounds.Height - (int)(this.Height * dpiY));
			if(taskbarPosition == TaskbarPosition.Bottom)
				this.Location = new Point(Screen.PrimaryScreen.Bounds.Width - (int)(this.Width * dpiX), Screen.PrimaryScreen.Bounds.Height - (int)(this.Height * dpiY) - height);
			// Focus goes to the always-visible right-hand link.
			lbl_SNlink.Select();	//take focus.
			
			if (this.userNotification.TimerEnabled)
			{
				//Start with transparent for Fade In / Out effect
				this.Opacity = 0;

				// Overrides the designer's 20 ms. Each tick adds 0.05 opacity, so fading in takes
				// about 20 ticks, roughly 500 ms.
				timer1.Interval = 25;
				_timerCount = 0;

				_fadeInOut = true;

				timer1.Start();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Timer timer1;
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// linkLabel2 is the left-hand primary action, linkLabel1 the middle one, and lbl_SNlink
		/// the right-hand one.
		/// </summary>
		private System.Windows.Forms.LinkLabel linkLabel2;
		private System.Windows.Forms.LinkLabel linkLabel1;
		private System.Windows.Forms.LinkLabel lbl_SNlink;
		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.PictureBox pictureBoxLogo;
		private void InitializeComponent() {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MessageDialog));
      this.label1 = new System.Windows.Forms.Label();
      this.linkLabel2 = new System.Windows.Forms.LinkLabel();
      this.linkLabel1 = new System.Windows.Forms.LinkLabel();
      this.lbl_SNlink = new System.Windows.Forms.LinkLabel();
      this.timer1 = new System.Windows.Forms.Timer(this.components);
      this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
      this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
      label2 = new System.Windows.Forms.Label();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
      this.SuspendLayout();
      this.label1.BackColor = System.Drawing.Color.Transparent;
      this.label1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.label1.Location = new System.Drawing.Point(7, 26);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(329, 52);
      this.label1.TabIndex = 1;
      this.label1.Click += new System.EventHandler(this.Label1_Click);
      this.label1.MouseEnter += new System.EventHandler(this.Label1_MouseOver);
      this.label1.MouseLeave += new System.EventHandler(this.Label1_MouseLeave);
      this.linkLabel2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.linkLabel2.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
      this.linkLabel2.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(101)))), ((int)(((byte)(204)))));
      this.linkLabel2.Location = new System.Drawing.Point(5, 83);
      this.linkLabel2.Name = "linkLabel2";
      this.linkLabel2.Size = new System.Drawing.Size(150, 14);
      this.linkLabel2.TabIndex = 5;
      this.linkLabel2.TabStop = true;
      this.linkLabel2.Text = "ApplyNow";
      this.linkLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      this.linkLabel2.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Label1_Clicked);
      this.linkLabel1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.linkLabel1.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
      this.linkLabel1.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(101)))), ((int)(((byte)(204)))));
      this.linkLabel1.Location = new System.Drawing.Point(165, 83);
      this.linkLabel1.Name = "linkLabel1";
      this.linkLabel1.Size = new System.Drawing.Size(80, 14);
      this.linkLabel1.TabIndex = 6;
      this.linkLabel1.TabStop = true;
      this.linkLabel1.Text = "OpenLogFile";
      this.linkLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.Label2_Clicked);
      this.lbl_SNlink.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.lbl_SNlink.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
      this.lbl_SNlink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(101)))), ((int)(((byte)(204)))));
      this.lbl_SNlink.Location = new System.Drawing.Point(253, 83);
      this.lbl_SNlink.Name = "lbl_SNlink";
      this.lbl_SNlink.Size = new System.Drawing.Size(85, 14);
      this.lbl_SNlink.TabIndex = 7;
      this.lbl_SNlink.TabStop = true;
      this.lbl_SNlink.Text = "CloseButton";
      this.lbl_SNlink.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      this.lbl_SNlink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.sn_Clicked);
      this.timer1.Interval = 20;
      this.timer1.Tick += new System.EventHandler(this.TimerEventProcessor);
      this.pictureBoxLogo.Dock = System.Windows.Forms.DockStyle.Top;
      this.pictureBoxLogo.Image = ((System.Drawing.Image)(resources.GetObject("pictureBoxLogo.Image")));
      this.pictureBoxLogo.Location = new System.Drawing.Point(0, 0);
      this.pictureBoxLogo.Name = "pictureBoxLogo";
      this.pictureBoxLogo.Size = new System.Drawing.Size(344, 22);
      this.pictureBoxLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
      this.pictureBoxLogo.TabIndex = 3;
      this.pictureBoxLogo.TabStop = false;
      label2.AutoSize = true;
      label2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(76)))), ((int)(((byte)(89)))));
      label2.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      label2.ForeColor = System.Drawing.Color.White;
      label2.Location = new System.Drawing.Point(22, 3);
      label2.Name = "label2";
      label2.Size = new System.Drawing.Size(89, 15);
      label2.TabIndex = 8;
      label2.Text = "EPP Messaging";
      this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
      this.BackColor = System.Drawing.Color.White;
      this.ClientSize = new System.Drawing.Size(344, 102);
      this.ControlBox = false;
      this.Controls.Add(label2);
      this.Controls.Add(this.lbl_SNlink);
      this.Controls.Add(this.linkLabel1);
      this.Controls.Add(this.linkLabel2);
      this.Controls.Add(this.label1);
      this.Controls.Add(this.pictureBoxLogo);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
      this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "MessageDialog";
      this.ShowInTaskbar = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
      this.TopMost = true;
      this.Closed += new System.EventHandler(this.MessageDialog_Closed);
      this.Load += new System.EventHandler(this.MessageDialog_Load);
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();
    }
		#endregion
		
		/// <summary>
		/// Handles linkLabel2 and the constructor's automatic invocation. It reports the click
		/// first, then closes, then reports the close.
		/// </summary>
		private void Label1_Clicked(object sender, System.EventArgs e) 
		{
			this.theGUI.MessageDialog_Label1Clicked(userNotification);
			Close();
			theGUI.MessageDialog_Closed(userNotification);
		}

		/// <summary>
		/// Only download notifications react to a click on the message text. The process argument
		/// is the fixed prefix joined directly to CustomParameter1, with no separator.
		/// </summary>
		private void Label1_Click(object sender, System.EventArgs e)
		{
			if (this.userNotification.MsgType == UserNotification.MessageType.DownloadNotification)
			{
				ProcessStartInfo startInfo = new ProcessStartInfo("DownloadLauncher");
				startInfo.Arguments = "DownloadLauncherArguments" + this.userNotification.CustomParameter1;
				Process.Start(startInfo);
				Close();
			}
		}
		
		private void TimerEventProcessor(object sender, System.EventArgs myEventArgs)
		{
			// Counts nominal milliseconds from the first tick, so fade-in time counts toward
			// TimeVisible.
			_timerCount += timer1.Interval;
			
			if (_fadeInOut)
			{// increase opacity until it's fully visible
				if (this.Opacity <= 0.95) this.Opacity += 0.05;
				// Opacity steps by 0.05 and may not land exactly on 1, so anything at or above
				// 0.95 is snapped to 1 and fade-in ends.
				if (this.Opacity >= 0.95) 
				{
					this.Opacity = 1;
					_fadeInOut = false;
				}
			}
			else
			{
				// With TimeVisible 5000, fading out starts once about 5000 ms have been counted.
				// It lowers opacity by 0.05 per tick until 0.05 or less, then reports the timeout
				// and closes.
				if (_timerCount > this.userNotification.TimeVisible)
				{
					// If opacity > 5% decrease opacity...
					if (this.Opacity > 0.05) this.Opacity -= 0.05;

					// ...else close form...
					if (this.Opacity <= 0.05)
					{
						theGUI.MessageDialog_timeOut(userNotification);
						this.Close();
					}

				}
			}
		}
		
		private void MessageDialog_Load(object sender, System.EventArgs e)
		{
			// Applied on Load, once the form is about to be shown.
			MiscIO.FormatForWinXP(this, true);
		}

		/// <summary>
		/// Runs for every way the form closes, including a timeout and a closed auto-click.
		/// </summary>
		private void MessageDialog_Closed(object sender, System.EventArgs e)
		{
			this.theGUI.MessageDialog_Closed(userNotification);
		} 

		private void Label2_Clicked(object sender, System.EventArgs e)
		{
			// NotClosing notifications keep the dialog open and forward nothing. MpsRestart ones
			// show CustomParameter2 in an information box under a translated warning title.
			if (userNotification.NotClosing)
			{
				if(userNotification.MsgType == UserNotification.MessageType.MpsRestart)
				{
					MessageBox.Show(userNotification.CustomParameter2, GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.WarningMessageTitle), MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				return;
			}

			this.theGUI.MessageDialog_Label2Clicked(userNotification);
			// Reboot notifications stay open after the click has been reported; every other type
			// closes and reports the close.
			if (userNotification.MsgType != UserNotification.MessageType.RebootNotification)
			{
				Close();
				theGUI.MessageDialog_Closed(userNotification);
			}
		} 

		/// <summary>
		/// Handles lbl_SNlink, the right-hand link that SetLabels makes visible for every listed
		/// Buttons value.
		/// </summary>
		private void sn_Clicked(object sender, System.EventArgs e)
		{
			this.theGUI.MessageDialog_Label3Clicked(userNotification);
			Close();
			theGUI.MessageDialog_Closed(userNotification);
		} 

		/// <summary>
		/// True while fading in; after that the timer only counts toward fade-out.
		/// </summary>
		private bool _fadeInOut;
		private int _timerCount;

		/// <summary>
		/// Download notifications show a translated tooltip and a hand cursor over the message.
		/// Other types switch the tooltip off.
		/// </summary>
		private void Label1_MouseOver(object sender, System.EventArgs e)
		{
			if (this.userNotification.MsgType == UserNotification.MessageType.DownloadNotification)
			{
				this.toolTip1.Active = true;
				this.toolTip1.ShowAlways = true;
				toolTip1.SetToolTip(this.label1, GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.LabelDownloadURL));
				this.Cursor = Cursors.Hand;
			}
			else
			{
				this.toolTip1.Active = false;
				this.toolTip1.ShowAlways = false;
				this.Cursor = Cursors.Default;
			}
		}

		private void Label1_MouseLeave(object sender, System.EventArgs e)
		{
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Maps Buttons to the three links. Hidden links get empty text, and the right-hand link is
		/// visible in every listed case. A Buttons value not listed leaves the designer captions
		/// and visibility as they are.
		/// </summary>
		private void SetLabels()
		{
			if (userNotification.Buttons == UserNotification.NotificationButtons.OK)
			{
				linkLabel2.Visible = false;
				linkLabel1.Visible = false;
				lbl_SNlink.Visible = true;
				linkLabel2.Text = String.Empty;
				linkLabel1.Text = String.Empty;
				lbl_SNlink.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Msg_OK);
			}
			else if (userNotification.Buttons == UserNotification.NotificationButtons.Close)
			{
				linkLabel2.Visible = false;
				linkLabel1.Visible = false;
				lbl_SNlink.Visible = true;
				linkLabel2.Text = String.Empty;
				linkLabel1.Text = String.Empty;
				lbl_SNlink.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Msg_Close);
			}
			else if (userNotification.Buttons == UserNotification.NotificationButtons.ApplyNow)
			{
				linkLabel2.Visible = true;
				linkLabel1.Visible = false;
				lbl_SNlink.Visible = true;
				linkLabel2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.ApplyNow);
				linkLabel1.Text = String.Empty;
				lbl_SNlink.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Postpone);
			}
			else if (userNotification.Buttons == UserNotification.NotificationButtons.ApplyNowLater)
			{
				linkLabel2.Visible = true;
				linkLabel1.Visible = true;
				lbl_SNlink.Visible = true;
				linkLabel2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.ApplyNow);
				linkLabel1.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.ApplyLater);
				lbl_SNlink.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Msg_Close);
			}
			else if (userNotification.Buttons == UserNotification.NotificationButtons.StartClose)
			{
				linkLabel2.Visible = true;
				linkLabel1.Visible=true;
				lbl_SNlink.Visible = true;
				linkLabel2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Start);
				linkLabel1.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.PostPone);
				lbl_SNlink.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Msg_Close);
			}
			else if (userNotification.Buttons == UserNotification.NotificationButtons.DownloadClose)
			{
				linkLabel2.Visible = true;
				linkLabel1.Visible = false;
				lbl_SNlink.Visible = true;
				linkLabel2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Download);
				linkLabel1.Text = String.Empty;
				lbl_SNlink.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Msg_Close);

			}
			else if (userNotification.Buttons == UserNotification.NotificationButtons.LogoffNow)
			{
				linkLabel2.Visible = true;
				linkLabel1.Visible = false;
				lbl_SNlink.Visible = true;
				linkLabel2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.LogOffNowLabelText);
				linkLabel1.Text = String.Empty;
				lbl_SNlink.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Msg_OK);
			}
			else if (userNotification.Buttons == UserNotification.NotificationButtons.RebootLater)
			{
				linkLabel2.Visible = true;
				linkLabel1.Visible = true;
				lbl_SNlink.Visible = true;
				linkLabel2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.RebootNow);
				linkLabel1.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.RebootLater);
				lbl_SNlink.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Msg_Close);
			}
			else if (userNotification.Buttons == UserNotification.NotificationButtons.RebootNow)
			{
				linkLabel2.Visible = true;
				linkLabel1.Visible = false;
				lbl_SNlink.Visible = true;
				linkLabel2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.RebootNow);
				linkLabel1.Text = String.Empty;
				lbl_SNlink.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Msg_Close);
			}
			else if (userNotification.Buttons == UserNotification.NotificationButtons.InstallRebootLater)
			{
				linkLabel2.Visible = true;
				linkLabel1.Visible = false;
				lbl_SNlink.Visible = true;
				linkLabel2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.InstallRebootLabelText);
				linkLabel1.Text = String.Empty;
				lbl_SNlink.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Msg_Close);
			}
			else if (userNotification.Buttons == UserNotification.NotificationButtons.InstallRebootNow)
			{
				linkLabel2.Visible = true;
				linkLabel1.Visible = true;
				lbl_SNlink.Visible = true;
				linkLabel2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.InstallRebootLabelText);
				linkLabel1.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.PostPone);
				lbl_SNlink.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Msg_Close);
			}
			else if (userNotification.Buttons == UserNotification.NotificationButtons.Modify)
			{
				linkLabel2.Visible = true;
				linkLabel1.Visible = false;
				lbl_SNlink.Visible = true;
				linkLabel2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.ModifyLabelText);
				linkLabel1.Text = String.Empty;
				lbl_SNlink.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Msg_Close);
			}
			else if(userNotification.Buttons == UserNotification.NotificationButtons.SpecialPostponeClose)
			{
				if (tokens != null && tokens.Length > 0)
				{
					// This reads tokens[1] when there are at least two tokens. Tokens are only set
					// for SpecialApplicationTaskNotification messages, and for any other type
					// linkLabel2 keeps its designer visibility.
					if (tokens.Length > 1 && !String.IsNullOrEmpty(tokens[1]))
						linkLabel2.Visible = true;
					else
						linkLabel2.Visible = false;
				}
				// Only the primary link, if tokens allow it, and the OK link are used for this
				// button set.
				linkLabel1.Visible = false;
				lbl_SNlink.Visible= true;
				linkLabel2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.MpsDownloadApplyButtonText);
				linkLabel1.Text = String.Empty;
				lbl_SNlink.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Msg_OK);
			} 

		}
	}
}
