/*
 * Shows a warning dialog with a translated message, a "read more" link and an OK button. The
 * constructor builds the controls, then replaces their placeholder texts with translations from
 * the given LanguageIO. It keeps that object for the link handler, which opens a tracking URL. OK
 * closes the form.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace BELDADEX
{
	/*----------------------------------------------------------------------*/
	/*							  NoConnectionDialog						*/
	/*----------------------------------------------------------------------*/
	/// <summary>Dialog showing no connection error.</summary>
	public sealed class NoConnectionDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label m_message;
		private System.Windows.Forms.LinkLabel m_readMore;
		private System.Windows.Forms.Button m_ok;

		/// <summary>
		///  Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Read and written only through ShowHelp; nothing in this class sets it.
		/// </summary>
		private bool m_showHelp;
		LanguageIO m_lng;

		public NoConnectionDialog(LanguageIO lng)
		{ 
			// Checked before any controls are created, so a null language fails early.
			if (lng==null)
				throw new System.ArgumentNullException("lng");

			// Must run first: the controls do not exist until this call, and it sets placeholder
			// texts that the following lines overwrite.
			InitializeComponent();
			m_message.Text = lng.TransMsg( LanguageKeys.Key_NoConnectionDialogMsg );
			m_readMore.Text = lng.TransMsg( LanguageKeys.Key_ReadMore );
			m_ok.Text = lng.TransMsg( LanguageKeys.Key_OK );
			Text = lng.TransMsg ( LanguageKeys.Key_Warning );
			// Kept so the link handler can resolve the no-connection URL key later.
			m_lng = lng;
		}

		/// <summary>
		///  Clean up any resources being used.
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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NoConnectionDialog));
			this.m_message = new System.Windows.Forms.Label();
			this.m_readMore = new System.Windows.Forms.LinkLabel();
			this.m_ok = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// m_message
			// 
			this.m_message.Location = new System.Drawing.Point(8, 8);
			this.m_message.Name = "m_message";
			this.m_message.Size = new System.Drawing.Size(320, 64);
			this.m_message.TabIndex = 0;
			this.m_message.Text = "Message here";
			this.m_message.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_readMore
			// 
			this.m_readMore.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(101)), ((System.Byte)(204)));
			this.m_readMore.Location = new System.Drawing.Point(8, 72);
			this.m_readMore.Name = "m_readMore";
			this.m_readMore.Size = new System.Drawing.Size(100, 23);
			this.m_readMore.TabIndex = 1;
			this.m_readMore.TabStop = true;
			this.m_readMore.Text = "Read more...";
			this.m_readMore.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_readMore_LinkClicked);
			// 
			// m_ok
			// 
			this.m_ok.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_ok.Location = new System.Drawing.Point(128, 112);
			this.m_ok.Name = "m_ok";
			this.m_ok.Size = new System.Drawing.Size(75, 23);
			this.m_ok.TabIndex = 2;
			this.m_ok.Text = "OK";
			this.m_ok.Click += new System.EventHandler(this.m_ok_Click);
			// 
			// NoConnectionDialog
			// 
			this.AcceptButton = this.m_ok;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(336, 150);
			this.Controls.Add(this.m_ok);
			this.Controls.Add(this.m_readMore);
			this.Controls.Add(this.m_message);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NoConnectionDialog";
			this.Text = "NoConnectionDialog";
			this.TopMost = true;
			this.Load += new System.EventHandler(this.NoConnectionDialog_Load);
			this.ResumeLayout(false);
		}

		private void NoConnectionDialog_Load( object sender, System.EventArgs e )
		{
			MiscIO.FormatForWinXP(this, true);
		}

		private void m_readMore_LinkClicked( object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e )
		{
			MiscIO.LaunchTrackingUrl ( m_lng, LanguageKeys.Key_URLNoConnection, UserActionSource.SourceEnum.NoConnection_Dialog_Message, false, String.Empty );
		}

		private void m_ok_Click( object sender, System.EventArgs e )
		{
			// No DialogResult is set here, so the caller cannot tell OK apart from other ways of
			// closing.
			Close();
		}

		public bool ShowHelp
		{
			get { return m_showHelp; }
			set { m_showHelp = value; }
		}
	}
}
