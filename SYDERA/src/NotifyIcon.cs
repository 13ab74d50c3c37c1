/*
 * Puts an icon, tooltip and balloon messages in the taskbar notification area through the Win32
 * Shell_NotifyIcon call, with a hidden helper form receiving the shell's callback messages. The
 * component keeps one NOTIFYICONDATA record. Its property setters edit the record's flags and
 * strings and resend it with an add, modify or delete call whenever the icon is visible. The
 * helper form's WndProc turns each callback's LPARAM into mouse and balloon events, which the
 * component re-raises with itself as sender. On a right release the context menu opens at once; on
 * a left release it opens only after a 700 ms timer that a double-click cancels. When the taskbar
 * is recreated, the icon is added again.
 */
namespace SYDERA
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;
    
    [DefaultEvent("MouseDown"), DefaultProperty("Text"), ToolboxItemFilter("SyncGlobal")]
    public sealed class NotifyIcon : Component
    {
        /// <summary>
        /// Only the parameterless constructor creates this container, so it stays null when the
        /// component is built with an outside container, and Dispose skips it.
        /// </summary>
        private IContainer components;
        private ContextMenu menu;
        /// <summary>
        /// Created in a field initializer, so its window handle already exists when either
        /// constructor calls createNotifyData and copies it into hWnd.
        /// </summary>
        private NIN_EVENT_HANDLER nin = new NIN_EVENT_HANDLER();
        /// <summary>
        /// Delays the left-click menu so a following double-click can cancel it.
        /// </summary>
        private System.Windows.Forms.Timer iTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// The one record passed by ref to every Shell_NotifyIcon call; setters change it and
        /// resend it only while the icon is visible, otherwise the next add picks the changes up.
        /// </summary>
        private tagNOTIFYICONDATA m_NotifyIconData;
        private Icon m_NotifyIcon;
        /// <summary>
        /// Whether the icon was already visible when ShowBalloon was last called, so a balloon
        /// click or timeout can hide an icon that was shown only for the balloon.
        /// </summary>
        private bool bShowBalloon;
        /// <summary>
        /// Backing field for ShowMenuLeft.
        /// </summary>
        private bool m_showBalloon;
        private bool m_Visible;

        /// <summary>
        /// CharSet.Auto here and on the struct keeps the string marshaling of the record and the
        /// chosen entry point consistent.
        /// </summary>
        [DllImport("Shell32", EntryPoint = "Shell_NotifyIcon", CharSet = CharSet.Auto)]
        private static extern bool Shell_NotifyIcon(int dwMessage, ref tagNOTIFYICONDATA lpData);
        
        public NotifyIcon(IContainer container)
        {
            container.Add(this);
            this.createNotifyData();
        }

        public NotifyIcon()
        {
            this.InitializeComponent();
            this.createNotifyData();
        }

        /// <summary>
        /// Setting Visible to false first sends the delete call, so no icon is left in the tray
        /// after the component is disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.Visible = false;
                if(this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        [DebuggerStepThrough]
        private void InitializeComponent()
        {
            this.components = new Container();
        }

        [Category("Action"), Description("Occurs when the user clicks the icon in the status area.")]
        public event ClickEventHandler Click;

        [Description("Occurs when the user double-clicks the icon in the status notification area of the taskbar."), Category("Action")]
        public event ClickEventHandler DoubleClick;

        private event MouseEventHandler MouseDown;

        private event MouseEventHandler MouseMove;

        private event MouseEventHandler MouseUp;

        private event BalloonEventHandler BalloonShow;

        private event BalloonEventHandler BalloonClose;

        private event BalloonEventHandler BalloonTimeout;

        [Description("Occurs when the balloon is dismissed because of a mouse click."), Category("Action")]
        public event BalloonEventHandler BalloonClick;

        /// <summary>
        /// Flags 7 enable the message, icon and tip fields, so the shell sends callback message
        /// 1025 to the hidden form, whose WndProc tests for that same value. The icon is identified
        /// by hWnd plus uID 0, and each component has its own form.
        /// </summary>
        private void createNotifyData()
        {
            this.m_NotifyIconData.hWnd = this.nin.Handle;
            this.m_NotifyIconData.cbSize = Marshal.SizeOf(typeof(tagNOTIFYICONDATA));
            this.m_NotifyIconData.uFlags = 7;
            this.m_NotifyIconData.uCallbackMessage = 1025;
            this.m_NotifyIconData.uTimeoutOrVersion = 5;
            this.m_NotifyIconData.szTip = string.Empty;
            this.m_NotifyIconData.uID = 0;
            this.nin.BalloonClick += new BalloonEventHandler(this.doBalloonClick);
            this.nin.BalloonClose += new BalloonEventHandler(this.doBalloonClose);
            this.nin.BalloonShown += new BalloonEventHandler(this.doBalloonShown);
            this.nin.BalloonTimeout += new BalloonEventHandler(this.doBalloonTimeout);
            this.nin.IconClick += new ClickEventHandler(this.doClick);
            this.nin.IconDoubleClick += new ClickEventHandler(this.doDoubleClick);
            this.nin.IconMouseDown += new MouseEventHandler(this.doMouseDown);
            this.nin.IconMouseMove += new MouseEventHandler(this.doMouseMove);
            this.nin.IconMouseUp += new MouseEventHandler(this.doMouseUp);
            this.nin.Reload += new ReloadEventHandler(this.doReload);
            // A second left release or double-click must arrive within these 700 ms to suppress
            // the left-click menu.
            this.iTimer.Interval = 700;
            this.iTimer.Enabled = false;
            // If no double-click arrived since the left release, shows the menu at the cursor; the
            // flag is reset and the timer stopped either way, so one release opens at most one
            // menu.
            this.iTimer.Tick += new System.EventHandler((object sender,EventArgs e)=>
            {
                if (!this.nin.m_DoubleClicked)
                {
                    try
                    {
                        // Activating the hidden form before showing the menu gives the menu a
                        // foreground owner to belong to.
                        this.nin.Activate();
                        int mouse_x = Cursor.Position.X;
                        // ContextMenu.Show takes a point relative to the control, so the cursor's
                        // screen position is shifted by the form's client origin: cursor (500,300)
                        // with origin (-97,-75) gives (597,375), which maps back to (500,300) on
                        // screen.
                        Point pos = new Point(mouse_x - this.nin.PointToScreen(new Point(0, 0)).X,
                                          Cursor.Position.Y - this.nin.PointToScreen(new Point(0,0)).Y);
                        if (this.menu != null)
                            this.menu.Show(this.nin, pos);
                    }
                    catch (Exception)
                    {
                    }
                }
                this.nin.m_DoubleClicked = false;
                this.iTimer.Stop();
            });
        }

        [Description("The icon to display in the system tray."), Category("Appearance"), DefaultValue("")]
        public Icon Icon
        {
            get
            {
                return this.m_NotifyIcon;
            }
            set
            {
                this.m_NotifyIcon = value;
                // The icon bit is already part of the initial flags; the new handle reaches the
                // shell through a modify call only if the icon is visible.
                this.m_NotifyIconData.uFlags |= 2;
                this.m_NotifyIconData.hIcon = this.Icon.Handle;
                if (this.Visible)
                {
                    Shell_NotifyIcon(1, ref this.m_NotifyIconData);
                }
            }
        }

        [Description("The text that will be displayed when the mouse hovers over the icon."), Category("Appearance")]
        public string Text
        {
            get
            {
                return this.m_NotifyIconData.szTip;
            }
            set
            {
                // The tip text is stored even while hidden and goes out with the next add, since
                // the initial flags already include the tip bit.
                this.m_NotifyIconData.szTip = value;
                if (this.Visible)
                {
                    this.m_NotifyIconData.uFlags |= 4;
                    Shell_NotifyIcon(1, ref this.m_NotifyIconData);
                }
            }
        }

        [Category("Behavior"), Description("The pop-up menu to show when the user right-clicks the icon."), DefaultValue("")]
        public ContextMenu ContextMenu
        {
            get
            {
                return this.menu;
            }
            set
            {
                this.menu = value;
            }
        }

        /// <summary>
        /// When true, a left release starts the menu timer in doMouseUp.
        /// </summary>
        [Category("Behavior"), Description("Determines whether the pop-up menu is also show when the user left-clicks the icon."), DefaultValue(false)]
        public bool ShowMenuLeft
        {
            get
            {
                return this.m_showBalloon;
            }
            set
            {
                this.m_showBalloon = value;
            }
        }

        [DefaultValue(false), Category("Behavior"), Description("Determines whether the control is visible or hidden.")]
        public bool Visible
        {
            get
            {
                return this.m_Visible;
            }
            set
            {
                // The value is stored even in design mode, so a designer setting takes effect at
                // run time. Call 0 adds the icon and 2 deletes it; setting true again sends
                // another add, which doReload relies on.
                this.m_Visible = value;
                if (DesignMode)
                {
                    return;
                }
                if (this.m_Visible)
                {
                    Shell_NotifyIcon(0, ref this.m_NotifyIconData);
                }
                else
                {
                    Shell_NotifyIcon(2, ref this.m_NotifyIconData);
                }
            }
        }

        /// <summary>
        /// Sets the info bit, timeout, text, title and icon type, then sends an add if the icon is
        /// hidden or a modify if it is shown. The XOR afterwards clears the bit again (7|16=23,
        /// 23^16=7), so later Icon or Text updates do not replay the balloon.
        /// </summary>
        public void ShowBalloon(EBalloonIcon Icon, string Text, string Title, int Timeout)
        {
            this.bShowBalloon = this.m_Visible;
            this.m_NotifyIconData.uFlags |= 16;
            this.m_NotifyIconData.uTimeoutOrVersion = Timeout;
            this.m_NotifyIconData.szInfo = Text;
            this.m_NotifyIconData.szInfoTitle = Title;
            // The enum's values 0 to 3 pass straight through as the balloon icon type.
            this.m_NotifyIconData.dwInfoFlags = Convert.ToInt32(Icon);
            if (!this.Visible)
            {
                this.Visible = true;
            }
            else
            {
                Shell_NotifyIcon(1, ref this.m_NotifyIconData);
            }
            this.m_NotifyIconData.uFlags ^= 0x10;
        }

        private void doClick(object sender, EventArgs e)
        {
            if (this.Click != null)
            {
                this.Click(this, e);
            }
        }

        private void doDoubleClick(object sender, EventArgs e)
        {
            if (this.DoubleClick != null)
            {
                this.DoubleClick(this, e);
            }
        }

        /// <summary>
        /// A new press clears the double-click flag, so each click sequence starts fresh.
        /// </summary>
        private void doMouseDown(object sender, MouseEventArgs e)
        {
            this.nin.m_DoubleClicked = false;
            if (this.MouseDown != null)
            {
                this.MouseDown(this, e);
            }
        }

        private void doMouseMove(object sender, MouseEventArgs e)
        {
            if (this.MouseMove != null)
            {
                this.MouseMove(this, e);
            }
        }

        /// <summary>
        /// MouseUp handlers run before any menu appears. A right release shows the menu at once
        /// unless a double-click was seen or SyncService.m_isBusy is set. A left release with
        /// ShowMenuLeft only starts the timer, so a double-click can still cancel it.
        /// </summary>
        private void doMouseUp(object sender, MouseEventArgs e)
        {
            if (this.MouseUp != null)
            {
                this.MouseUp(this, e);
            }
            if (e.Button == MouseButtons.Right && !this.nin.m_DoubleClicked)
            {
                try
                {
                    this.nin.Activate();
                    Point pos = new Point(Cursor.Position.X - this.nin.PointToScreen(new Point(0, 0)).X,
                                                      Cursor.Position.Y - this.nin.PointToScreen(new Point(0, 0)).Y);
                    if (this.menu != null && !SyncService.m_isBusy)
                        this.menu.Show(this.nin, pos);
                }
                catch (Exception)
                {
                }
            }
            if (e.Button == MouseButtons.Left && this.m_showBalloon && !this.nin.m_DoubleClicked)
            {
                this.iTimer.Start();
            }
        }

        /// <summary>
        /// Runs when the taskbar is recreated; setting Visible to true again sends a fresh add
        /// call, which restores the icon only if it was visible before.
        /// </summary>
        private void doReload()
        {
            if (this.Visible)
            {
                this.Visible = true;
            }
        }

        private void doBalloonShown(object sender)
        {
            if (this.BalloonShow != null)
            {
                this.BalloonShow(this);
            }
        }

        private void doBalloonClose(object sender)
        {
            if (this.BalloonClose != null)
            {
                this.BalloonClose(this);
            }
        }

        /// <summary>
        /// If the icon was hidden before ShowBalloon made it visible, it is hidden again when the
        /// balloon times out; the click handler below does the same.
        /// </summary>
        private void doBalloonTimeout(object sender)
        {
            if (!this.bShowBalloon)
            {
                this.Visible = false;
            }
            if (this.BalloonTimeout != null)
            {
                this.BalloonTimeout(this);
            }
        }

        private void doBalloonClick(object sender)
        {
            if (!this.bShowBalloon)
            {
                this.Visible = false;
            }
            if (this.BalloonClick != null)
            {
                this.BalloonClick(this);
            }
        }

        /// <summary>
        /// An invisible form: 20x20 at (-100,-100), zero opacity and no taskbar button. Show
        /// creates its handle, so it can receive the shell's callbacks, be activated and host the
        /// context menu.
        /// </summary>
        private sealed class NIN_EVENT_HANDLER : Form
        {           
            /// <summary>
            /// Set by a double-click notification; the outer component reads it and clears it on
            /// mouse down and on each timer tick.
            /// </summary>
            public bool m_DoubleClicked;
            
            public NIN_EVENT_HANDLER()
            {         
                this.ShowInTaskbar = false;
                this.StartPosition = FormStartPosition.Manual;
                this.FormBorderStyle = FormBorderStyle.FixedToolWindow;
                this.Size = new Size(20, 20);
                this.Location = new Point(-100, -100);
                this.Visible = false;
                this.Opacity = 0;
                this.ControlBox = false;
                this.Show();
            }

            public event ClickEventHandler IconClick;

            public event ClickEventHandler IconDoubleClick;

            public event MouseEventHandler IconMouseDown;

            public event MouseEventHandler IconMouseMove;

            public event MouseEventHandler IconMouseUp;

            public event ReloadEventHandler Reload;

            public event BalloonEventHandler BalloonShown;

            public event BalloonEventHandler BalloonClose;

            public event BalloonEventHandler BalloonTimeout;

            public event BalloonEventHandler BalloonClick;

            /// <summary>
            /// Message 1025 is the callback set in createNotifyData, and its LPARAM carries the
            /// mouse message or balloon notification. Every message, handled or not, is passed on
            /// to base.WndProc.
            /// </summary>
            protected override void WndProc(ref Message msg)
            {
                if (msg.Msg == 1025)
                {
                    int lparam = msg.LParam.ToInt32();
                    switch (lparam)
                    {
                        // The flag is set before handlers run, so a menu timer still pending sees
                        // it and does not open the menu.
                        case 0x0203:
                            this.m_DoubleClicked = true;
                            if (this.IconDoubleClick != null)
                                this.IconDoubleClick(this, new MouseEventArgs(Control.MouseButtons, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;

                        // Presses report Control.MouseButtons, the buttons held at the moment the
                        // message is handled.
                        case 0x0201:
                            if (this.IconMouseDown != null)
                            {
                                this.IconMouseDown(this, new MouseEventArgs(Control.MouseButtons, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            }
                            break;
                        // Right and middle presses are raised as MouseDown, as is the left press
                        // above; the click itself is raised on release.
                        case 0x0204:
                        case 0x0207:
                            if (this.IconMouseDown != null)
                                this.IconMouseDown(this, new MouseEventArgs(Control.MouseButtons, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;
                        // Moves over the icon are raised with the current button state.
                        case 0x0200:
                            if (this.IconMouseMove != null)
                                this.IconMouseMove(this, new MouseEventArgs(Control.MouseButtons, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;

                        // Releases report a fixed button and raise MouseUp before Click, so
                        // doMouseUp's menu logic runs before any Click handler.
                        case 0x0202:
                            if (this.IconMouseUp != null)
                                this.IconMouseUp(this, new MouseEventArgs(MouseButtons.Left, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            if (this.IconClick != null)
                                this.IconClick(this, new MouseEventArgs(MouseButtons.Left, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;
                        case 0x0205:
                            if (this.IconMouseUp != null)
                                this.IconMouseUp(this, new MouseEventArgs(MouseButtons.Right, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            if (this.IconClick != null)
                                this.IconClick(this, new MouseEventArgs(MouseButtons.Right, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;
                        case 0x0208:
                            if (this.IconMouseUp != null)
                                this.IconMouseUp(this, new MouseEventArgs(MouseButtons.Middle, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            if (this.IconClick != null)
                                this.IconClick(this, new MouseEventArgs(MouseButtons.Middle, 0, Control.MousePosition.X, Control.MousePosition.Y, 0));
                            break;
                        // A right double-click raises no event and opens no menu.
                        case 0x206:
                            break;
                        // Balloon notifications 1026 to 1029 map to the show, close, timeout and
                        // click events; any other LPARAM is ignored.
                        default:
                            {
                                switch (lparam)
                                {
                                    case 1026:
                                        if (this.BalloonShown != null)
                                        {
                                            this.BalloonShown(this);
                                        }
                                        break;

                                    case 1027:
                                        if (this.BalloonClose != null)
                                        {
                                            this.BalloonClose(this);
                                        }
                                        break;
                                    case 1028:
                                        if (this.BalloonTimeout != null)
                                        {
                                            this.BalloonTimeout(this);
                                        }
                                        break;
                                    case 1029:
                                        if (this.BalloonClick != null)
                                        {
                                            this.BalloonClick(this);
                                        }
                                        break;
                                }

                            }
                            break;
                    }
                }
                else if ((msg.Msg == TaskbarRestartMessage) && (this.Reload != null))
                {
                    this.Reload();
                }
                base.WndProc(ref msg);
            }

            [DllImport("User32", EntryPoint = "RegisterWindowMessage", CharSet=CharSet.Auto)]
            private static extern int RegisterWindowMessage(string m);
            
            /// <summary>
            /// Field initializers run before the constructor body, so this value is set before Show
            /// lets messages reach WndProc.
            /// </summary>
            private int TaskbarRestartMessage = RegisterWindowMessage("TaskbarCreated");
            
        }
        /// <summary>
        /// A sequential layout covering the NOTIFYICONDATA fields up to dwInfoFlags. cbSize comes
        /// from Marshal.SizeOf, which tells the shell how much of the record is present.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet=CharSet.Auto)]
        struct tagNOTIFYICONDATA
        {
            public int cbSize;
            public IntPtr hWnd;
            public int uID;
            public int uFlags;
            public int uCallbackMessage;
            public IntPtr hIcon;
            /// <summary>
            /// A fixed inline buffer of 128 characters; longer tooltip text is cut when marshaled.
            /// szInfo and szInfoTitle below hold 256 and 64.
            /// </summary>
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x80)]
            public string szTip;
            public int dwState;
            public int dwStateMask;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x100)]
            public string szInfo;
            /// <summary>
            /// Starts at 5 and is replaced with the caller's timeout on each ShowBalloon call.
            /// </summary>
            public int uTimeoutOrVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst=0x40)]
            public string szInfoTitle;
            public int dwInfoFlags;
        }

        /// <summary>
        /// The balloon icon types passed to ShowBalloon; their numeric values are sent unchanged as
        /// dwInfoFlags.
        /// </summary>
        public enum EBalloonIcon
        {
            None = 0,
            Info = 1,
            Warning = 2,
            Error = 3
        }
    }
}
