/*
 * Shows a progress form and downloads a URL into a byte array, each used on its own. WaitDialog is
 * a fixed dialog with two progress bars, status labels, a header drawn onto a picture box and a
 * cancel button that only raises a flag the caller must poll. WebDownload.DownloadData starts an
 * asynchronous HTTP response and blocks the calling thread on a ManualResetEvent. Chained
 * callbacks read 1024-byte chunks and set that event on end of stream or on any failure. The
 * waiting thread aborts the request when a 5-second step brings no new bytes.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO; 

namespace BELDADEX
{
    public sealed class WaitDialog : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        public System.Windows.Forms.ProgressBar progressBarComplete;
        public System.Windows.Forms.Label lblStatus;
        public System.Windows.Forms.ProgressBar progressBarStatus;
        public System.Windows.Forms.Label lblStatusDescription;
        public System.Windows.Forms.Label lblHeader;
        public string currentLang = "";

        private System.Windows.Forms.PictureBox picBoxBack;
        private SNButton btnCancel;
        public System.Windows.Forms.PictureBox picBoxIcon;

        /// <summary>
        /// Shown only when the caller makes it visible; a click does something only when faqID is
        /// 101.
        /// </summary>
        public System.Windows.Forms.LinkLabel linkLblFAQ;
        public System.Windows.Forms.Label lblStatusDescription2;

        public int faqID = 0;
        /// <summary>
        /// Read when picBoxIcon becomes visible; if true, the icon image is replaced by the
        /// embedded export_wait_dialog_ol.png.
        /// </summary>
        public bool idOL = false;

        /// <summary>
        /// Set by the cancel button and never cleared, so one instance reports a cancel for the
        /// rest of its life.
        /// </summary>
        private bool abortedByUser = false;
        private bool showCancelButton;       
        private LanguageIO lng;
        private System.Windows.Forms.Form ownerForm;
        

        /// <summary>
        /// lng must not be null or ArgumentNullException is thrown; ownerForm may be null, and
        /// WaitDialog_Load then places the dialog at (15,15).
        /// </summary>
        public WaitDialog(LanguageIO lng, System.Windows.Forms.Form ownerForm, bool showCancelButton)
        {
            if (lng == null) { throw new ArgumentNullException("lng"); }
            
            // Must run before the translated texts are assigned, because the labels and the button
            // are created here.
            this.InitializeComponent();
            
            this.showCancelButton = showCancelButton;
            
            

            //Language
            //
            this.lblStatus.Text = lng.TransMsg(LanguageKeys.Key_Status) + ":";
            this.Text = lng.TransMsg(LanguageKeys.Key_PleaseWait);
            this.btnCancel.Text = lng.TransMsg(LanguageKeys.Key_Cancel);

            this.lng = lng;
            this.ownerForm = ownerForm;
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
               if (components != null) 
               {
                  components.Dispose();
               }
            }
            base.Dispose(disposing);
        }
		
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(WaitDialog));
            
            this.lblHeader = new System.Windows.Forms.Label();
            this.lblStatusDescription = new System.Windows.Forms.Label();
            this.progressBarStatus = new System.Windows.Forms.ProgressBar();
            this.lblStatus = new System.Windows.Forms.Label();
            this.progressBarComplete = new System.Windows.Forms.ProgressBar();
            this.lblStatusDescription2 = new System.Windows.Forms.Label();
            this.picBoxBack = new System.Windows.Forms.PictureBox();
            this.btnCancel = new SNButton();
            this.picBoxIcon = new System.Windows.Forms.PictureBox();
            this.linkLblFAQ = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxBack)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lblHeader
            // 
            this.lblHeader.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)); 
            this.lblHeader.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(242)), ((System.Byte)(242)), ((System.Byte)(242)));
            this.lblHeader.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.lblHeader.ForeColor = System.Drawing.Color.White;
            this.lblHeader.Location = new System.Drawing.Point(45, 10);
            this.lblHeader.Name = "lblHeader";
            this.lblHeader.Size = new System.Drawing.Size(439, 22);
            this.lblHeader.TabIndex = 3;
            this.lblHeader.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            this.lblHeader.Visible = false;
            this.lblHeader.TextChanged += new EventHandler(
                     delegate(Object o, EventArgs e)
                     {
                         this.picBoxBack.Refresh();
                     }
                     );
            // 
            // lblStatusDescription
            // 
            this.lblStatusDescription.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); 
            this.lblStatusDescription.Location = new System.Drawing.Point(69, 43);
            this.lblStatusDescription.Name = "lblStatusDescription";
            this.lblStatusDescription.Size = new System.Drawing.Size(409, 16);
            this.lblStatusDescription.TabIndex = 2;
            // 
            // progressBarStatus
            // 
            this.progressBarStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); 
            this.progressBarStatus.Location = new System.Drawing.Point(8, 158);
            this.progressBarStatus.Name = "progressBarStatus";
            this.progressBarStatus.Size = new System.Drawing.Size(478, 16);
            this.progressBarStatus.TabIndex = 0;
            this.progressBarStatus.Visible = false;
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(5, 43);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(59, 16);
            this.lblStatus.TabIndex = 1;
            this.lblStatus.Text = "Status:";
            // 
            // progressBarComplete
            // 
            this.progressBarComplete.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); 
            this.progressBarComplete.Location = new System.Drawing.Point(8, 126);
            this.progressBarComplete.Name = "progressBarComplete";
            this.progressBarComplete.Size = new System.Drawing.Size(479, 16);
            this.progressBarComplete.TabIndex = 4;
            // 
            // lblStatusDescription2
            // 
            this.lblStatusDescription2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right))); 
            this.lblStatusDescription2.Location = new System.Drawing.Point(69, 64);
            this.lblStatusDescription2.Name = "lblStatusDescription2";
            this.lblStatusDescription2.Size = new System.Drawing.Size(409, 16);
            this.lblStatusDescription2.TabIndex = 7;
            // 
            // picBoxBack
            // 
            this.picBoxBack.Dock = System.Windows.Forms.DockStyle.Top;
            this.picBoxBack.Image = ((System.Drawing.Image)(resources.GetObject("picBoxBack.Image")));
            this.picBoxBack.Location = new System.Drawing.Point(0, 0);
            this.picBoxBack.Name = "picBoxBack";
            this.picBoxBack.Size = new System.Drawing.Size(494, 34);
            this.picBoxBack.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picBoxBack.TabIndex = 9;
            this.picBoxBack.TabStop = false;
            this.picBoxBack.Paint += new System.Windows.Forms.PaintEventHandler(this.picBoxBack_Paint);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnCancel.ButtonType = SNButton.IconType.Normal;
            this.btnCancel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.btnCancel.IconPositionX = 0;
            this.btnCancel.IconPositionY = 0;
            this.btnCancel.IconVisible = true;
            this.btnCancel.Location = new System.Drawing.Point(386, 148);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.PixMoveToRight = -1;
            this.btnCancel.Size = new System.Drawing.Size(100, 26);
            this.btnCancel.TabIndex = 10;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // picBoxIcon
            // 
            this.picBoxIcon.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(44)), ((System.Byte)(51)), ((System.Byte)(59)));
            this.picBoxIcon.Image = ((System.Drawing.Image)(resources.GetObject("picBoxIcon.Image")));
            this.picBoxIcon.Location = new System.Drawing.Point(6, 4);
            this.picBoxIcon.Name = "picBoxIcon";
            this.picBoxIcon.Size = new System.Drawing.Size(30, 30);
            this.picBoxIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picBoxIcon.TabIndex = 11;
            this.picBoxIcon.TabStop = false;
            this.picBoxIcon.Visible = false;
            this.picBoxIcon.VisibleChanged += new EventHandler(
                        delegate(Object o, EventArgs e)
                        {
                            if (this.idOL)
                            {
                                this.picBoxIcon.Image = new Bitmap(this.GetType(), "export_wait_dialog_ol.png");
                            }
                            this.picBoxIcon.Refresh();
                        }
                        );
            //
            // linkLblFAQ
            // 
            this.linkLblFAQ.LinkColor = System.Drawing.Color.FromArgb(((System.Byte)(50)), ((System.Byte)(101)), ((System.Byte)(204)));
            this.linkLblFAQ.Location = new System.Drawing.Point(8, 102);
            this.linkLblFAQ.Name = "linkLblFAQ";
            this.linkLblFAQ.Size = new System.Drawing.Size(250, 20);
            this.linkLblFAQ.TabIndex = 12;
            this.linkLblFAQ.TabStop = true;
            this.linkLblFAQ.Text = "FAQ: What's happening now?";
            this.linkLblFAQ.Visible = false;
            this.linkLblFAQ.LinkClicked += new LinkLabelLinkClickedEventHandler(
                     delegate(Object o, LinkLabelLinkClickedEventArgs e)
                     {
                         if (this.faqID == 101)
                         {
                             MiscIO.LaunchTrackingUrl(this.lng, LanguageKeys.Key_URLOLExportFAQWhatIsHappeningNow, UserActionSource.SourceEnum.OL_Export_FAQ_What_Is_Happening_Now, false, "");
                         }
                     }
                     );
            // 
            // WaitDialog
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(7, 15);
            this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(242)), ((System.Byte)(242)), ((System.Byte)(242)));
            this.ClientSize = new System.Drawing.Size(494, 181);
            this.ControlBox = false;
            this.Controls.Add(this.linkLblFAQ);
            this.Controls.Add(this.picBoxIcon);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblHeader);
            this.Controls.Add(this.picBoxBack);
            this.Controls.Add(this.lblStatusDescription2);
            this.Controls.Add(this.progressBarComplete);
            this.Controls.Add(this.lblStatusDescription);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.progressBarStatus);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WaitDialog";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Please wait ...";
            this.Closed += delegate(Object sender, EventArgs e)
                      {
                      };

            this.Load += new System.EventHandler(this.WaitDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(this.picBoxBack)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picBoxIcon)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The owner's offset is used only when both of its coordinates are above zero: an owner at
        /// (200,100) puts the dialog at (215,115), while one at (0,300) or at negative coordinates
        /// falls back to (15,15).
        /// </summary>
        private void WaitDialog_Load(object sender, EventArgs e)
        {
            if (this.ownerForm != null)
            {
               if (this.ownerForm.Location.X > 0 && this.ownerForm.Location.Y > 0)
               {
                  this.Location = new Point(this.ownerForm.Location.X + 15, this.ownerForm.Location.Y + 15);
               }
               else
               {
                  this.Location = new Point(15, 15);
               }
            }
            else
            {
               this.Location = new Point(15, 15);
            }

            MiscIO.FormatForWinXP(this, true);
            this.picBoxBack.Refresh();
            // Cancel visibility is applied here rather than in the constructor, so the flag passed
            // in takes effect when the form loads.
            this.btnCancel.Visible = this.showCancelButton;
        }

        
        /// <summary>
        /// The cancel button does not close the form or stop any work; running code must read this
        /// and stop by itself.
        /// </summary>
        public bool AbortedByUser
        {
            get
            {
                return this.abortedByUser;
            }
        }
        

        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.abortedByUser = true;
        }


        /// <summary>
        /// lblHeader is hidden and painted onto picBoxBack here instead; its TextChanged handler
        /// refreshes picBoxBack so new text is redrawn. Errors while drawing are swallowed so
        /// painting never throws.
        /// </summary>
        private void picBoxBack_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            try
            {
            	GuiUtilities.DrawLabelOnPictureBox(this, this.lblHeader, this.picBoxBack, e.Graphics);
            }
            catch (Exception)
            {
            }
        }

    }



    // ---
    // --- WebDownload
    // ---
    
  
    public delegate void DownloadProgressHandler(int bytesRead, int totalBytes);
    public delegate bool DownloadCompleteHandler(byte[] dataDownloaded, int bytesProcessed);
    
    
    
    /// <summary>
    /// di and mre are instance fields shared by the calling thread and the callbacks, so one
    /// instance can run one download at a time.
    /// </summary>
    public class WebDownload
    {
        internal DownloadInfo di = null;
        internal System.Threading.ManualResetEvent mre = new System.Threading.ManualResetEvent(false);

        public WebDownload()
        {
        }

        internal byte[] DownloadData(string url, DownloadProgressHandler dp)
        {
            // Clears a signal left by a previous download so the wait loop below does not end at
            // once.
            this.mre.Reset();

            //Throws UriFormatException on bad URLs.
            Uri uri = new Uri(url);

            System.Net.HttpWebRequest webReq = (System.Net.HttpWebRequest)System.Net.HttpWebRequest.Create(uri);
            webReq.Timeout = 5000; //milliseconds - Affects all methods. 
            webReq.UserAgent = "SnagIt";



            this.di = new DownloadInfo();
            this.di.requestor = webReq;
            this.di.progress += dp;

            // Start receiving data...
            webReq.BeginGetResponse(
                new AsyncCallback(
                    delegate(System.IAsyncResult iar)
                    {
                        // Runs on a thread-pool thread; the DownloadInfo passed as state is the
                        // same object as this.di.
                        DownloadInfo internalDI = (DownloadInfo)iar.AsyncState;
                        System.Net.WebRequest IARrequestor = internalDI.requestor;
                        IARrequestor.Timeout = 5000;
                        System.Net.WebResponse webResp;


                        try
                        {
                            webResp = IARrequestor.EndGetResponse(iar);
                        }
                        catch
                        {
                            // Aborting and setting mre on any response failure lets the blocked
                            // DownloadData return instead of waiting for data that will never
                            // come.
                            IARrequestor.Abort();
                            this.mre.Set();
                            return;
                        }
                        string clen = webResp.Headers["Content-Length"];

                        // Set total no bytes to download
                        int contentLength;
                        // A valid header such as "2048" preallocates an exact 2048-byte buffer; a
                        // missing, non-numeric or negative value makes the bytes go into a growing
                        // list instead.
                        if (clen != null && int.TryParse(clen, out contentLength) && contentLength >= 0)
                        {
                            internalDI.totalBytesToRead = contentLength;
                            internalDI.responseBuffer = new byte[internalDI.totalBytesToRead];
                        }
                        else
                        {
                            internalDI.knownLength = false;
                            internalDI.collectedBytes = new System.Collections.ArrayList(1024);
                        }


                        
                        System.IO.Stream istr = webResp.GetResponseStream();

                        internalDI.stream = istr;

                        // Start reading of response stream
                        istr.BeginRead(
                                 internalDI.bufferRead,
                                 0,
                                 1024,
                                 new AsyncCallback(this.ReadDataCallback),
                                 internalDI);
                    }
                ), this.di);
            
            // Waits in 5000 ms steps; a step with no new bytes aborts the request, which makes the
            // pending callback fail and set mre.
            long lastBytesRead = -1;
            // Because lastBytesRead starts at -1, the first step never aborts. With 0 bytes after
            // 5 s the loop goes on; still 0 after 10 s, it aborts, waits up to 5 s more for the
            // failing callback to set mre, then leaves.
            while (!this.mre.WaitOne(5000, false))
            {
                if (this.di.totalBytesRead == lastBytesRead)
                {
                    webReq.Abort();
                    this.mre.WaitOne(5000, false);
                    break;
                }
                lastBytesRead = this.di.totalBytesRead;
            }

            // With a known length the returned array always has Content-Length bytes; any part not
            // received stays zero.
            if (this.di.knownLength == true) { return this.di.responseBuffer; }

            // Unknown length: the boxed bytes collected one by one are copied into a plain array
            // of the received size.
            byte[] responseBuffer = new byte[this.di.collectedBytes.Count];

            for (int i = 0; i < this.di.collectedBytes.Count; i++)
            {
                responseBuffer[i] = (byte)this.di.collectedBytes[i];
            }

            return responseBuffer;
        }
        
        
        /// <summary>
        /// Each call handles one finished read and then starts the next one, so all reads form one
        /// chain that ends by closing the stream and setting mre.
        /// </summary>
        private void ReadDataCallback(System.IAsyncResult ar)
        {
            // Get state from user, cast to correct class
            DownloadInfo di = (DownloadInfo)ar.AsyncState;

            System.IO.Stream stream = di.stream;
            stream.ReadTimeout = 5000;

            int bytesRead;
            try
            {
                bytesRead = stream.EndRead(ar);
            }
            catch
            {
                stream.Close();
                this.mre.Set();
                return;
            }

            // Read a few bytes and process
            if (bytesRead > 0)
            {
                // Process the bytes in values[]
                if (di.knownLength == true)
                {
                    // Stops when a chunk would overrun the preallocated buffer: with
                    // Content-Length 1000 and 900 bytes already read, a 200-byte chunk closes the
                    // stream instead of overflowing the copy.
                    if (bytesRead > di.responseBuffer.Length - di.totalBytesRead)
                    {
                        stream.Close();
                        this.mre.Set();
                        return;
                    }
                    Array.Copy(di.bufferRead, 0, di.responseBuffer, di.totalBytesRead, bytesRead);
                }
                else
                {
                    for (int i = 0; i < bytesRead; i++)
                    {
                        di.collectedBytes.Add(di.bufferRead[i]);
                    }
                }
                    
                // Keep track of no bytes read
                di.totalBytesRead = di.totalBytesRead + bytesRead;


                // Fire events
                if (di.progress != null)
                {
                    // Called on the callback thread with the running total and the expected total.
                    di.progress(di.totalBytesRead, di.totalBytesToRead);
                }
                

                // Read next batch of data...
                try
                {
                    stream.BeginRead(
                           di.bufferRead,
                           0,
                           1024,
                           new AsyncCallback(this.ReadDataCallback),
                           di);
                }
                catch
                {
                    // If the next read cannot even start, the chain ends here and the waiting
                    // thread is released.
                    ar.AsyncWaitHandle.Close();
                    stream.Close();
                    this.mre.Set();
                    return;
                }
            }
            else
            {
                // Close stream
                stream.Close();

                // A read of zero bytes is the end of the stream and the normal way a download
                // finishes.
                this.mre.Set();
            }
        }
           

    }


}
