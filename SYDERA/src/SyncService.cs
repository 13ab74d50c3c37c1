/*
 * Runs a hidden tray form that starts the client, forwards command-line requests to an instance
 * that is already running, and turns queued user notifications into dialogs, tray icon changes and
 * main-window actions. Main maps the first argument to a start command and uses a named mutex to
 * decide between two paths: it either posts a private window message to the running instance's
 * window, found by its title, or starts a new message loop on this form. SyncService_Load then
 * sets up paths, localized menu texts, the bandwidth choices and a 500 ms timer.
 * ProcessUserNotifications takes one notification from the GUIInterface singleton per call. Dialog
 * answers are queued back as notifications with a button action, so a click is acted on by a later
 * ProcessUserNotifications call. The tray menu reads and sets bandwidth limits and pause state on
 * a load-control object, and a background worker sends queued report mails over SMTP.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Net.Security;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BELDADEX;
using SYDERAInterface;

namespace SYDERA
{
    /// <summary>
    /// SyncService is the tray application of the client gui that starts the main dialog,
    /// shows notifications and handles the bandwidth and pause menu.
    /// </summary>
    public sealed partial class SyncService : Form
    {
        #region window messages
        /// <summary>
        /// WM_CLOSE, WM_QUERYENDSESSION, WM_ENDSESSION, WM_POWERBROADCAST and the two PBT codes
        /// carry the standard Win32 values; the power codes arrive in the WParam of
        /// WM_POWERBROADCAST and are compared in WndProc.
        /// </summary>
        private const int WM_CLOSE = 16;
        private const int WM_QUERYENDSESSION = 17;
        private const int WM_ENDSESSION = 22;
        private const int WM_POWERBROADCAST = 536;
        private const int PBT_APMSUSPEND = 4;
        private const int PBT_APMRESUMESUSPEND = 7;
        /// <summary>
        /// 1024 is WM_USER, the first value an application may define for itself. The four private
        /// messages below are how a second process passes its request to the running instance's
        /// window, where WndProc dispatches them.
        /// </summary>
        private const int WM_INTERPROCESS_MESSAGE = 1024;
        private const int WM_MUST_OPEN = 1025;
        private const int WM_SYNCACTION_CONNECT = 1026;
        private const int WM_SHOW_DIAG = 1027;
        /// <summary>
        /// Compared with the integer result of UndoFileOperation in ShowUnpermittedFSOperations;
        /// while the undo returns this value, the undo-failed dialog is shown and the undo is tried
        /// again.
        /// </summary>
        private const int UndoOperationFailed = 132;
        #endregion

        #region private variables
        private IContainer components;
        internal ContextMenu contextMenu1;
        private MenuItem miExit;
        private MenuItem miClean;
        private ToolTip toolTip1;
        private MenuItem miShowMonitor;
        internal Label label1;
        private MenuItem miTimers;
        private MenuItem miDebug;
        private MenuItem miSeparatorExit;
        private MenuItem miOLConflict;
        private MenuItem miSyncStatus;
        internal MenuItem miLoadControl;
        private MenuItem miSeparatorLoad;
        private MenuItem miUploadInfo;
        private MenuItem miDownloadInfo;
        private MenuItem miAutomaticLoadControl;
        private MenuItem miUploadLimit;
        private MenuItem miUploadMax;
        private MenuItem miUploadSeparator;
        private MenuItem miUploadItem1;
        private MenuItem miUploadItem2;
        private MenuItem miUploadItem3;
        private MenuItem miUploadItem4;
        private MenuItem miUploadItem5;
        private MenuItem miUploadItem6;
        private MenuItem miUploadItem7;
        private MenuItem miUploadItem8;
        private MenuItem miUploadItem9;
        private MenuItem miUploadItem10;
        private MenuItem miUploadItem11;
        private MenuItem miUploadItem12;
        private MenuItem miUploadItem13;
        private MenuItem miUploadItem14;
        private MenuItem miUploadItem15;
        private MenuItem miUploadItem16;
        private MenuItem miDownloadLimit;
        private MenuItem miDownloadMax;
        private MenuItem miDownloadSeparator;
        private MenuItem miDownloadItem1;
        private MenuItem miDownloadItem2;
        private MenuItem miDownloadItem3;
        private MenuItem miDownloadItem4;
        private MenuItem miDownloadItem5;
        private MenuItem miDownloadItem6;
        private MenuItem miDownloadItem7;
        private MenuItem miDownloadItem8;
        private MenuItem miDownloadItem9;
        private MenuItem miDownloadItem10;
        private MenuItem miDownloadItem11;
        private MenuItem miDownloadItem12;
        private MenuItem miDownloadItem13;
        private MenuItem miDownloadItem14;
        private MenuItem miDownloadItem15;
        private MenuItem miDownloadItem16;
        private MenuItem miPauseStatus;
        private MenuItem miPause;
        private MenuItem miPause15;
        private MenuItem miPause30;
        private MenuItem miPause60;
        private MenuItem miPause120;
        private MenuItem miResume;
        internal NotifyIcon notifyIcon1;
        private Button btDummy;
        private MenuItem miSeparatorTop;
        private MenuItem miShowMain;
        private MenuExtender menuExtender1;
        private ImageList ilIcons;
        internal SyncStatus fmSyncStatus;
        internal LoadControl.LoadControl loadControlPro;
        internal System.ComponentModel.BackgroundWorker backgroundWorkerMail;
        internal System.ComponentModel.BackgroundWorker backgroundWorkerStore;
        /// <summary>
        /// Static, so only one license web form is tracked at a time; opening another one replaces
        /// the references that the resize handler and close button use.
        /// </summary>
        private static System.Windows.Forms.Form formLicense;
        private static System.Windows.Forms.WebBrowser wbLicense;
        /// <summary>
        /// Created lazily by MainDialogShow and replaced there when found disposed; many handlers
        /// check it for null because it exists only after the main dialog was first requested.
        /// </summary>
        private MainDialog formMain;
        /// <summary>
        /// Set while MainDialogShow builds a new main dialog, so that a nested call dispatched by
        /// Application.DoEvents during that build does not create a second dialog.
        /// </summary>
        private bool IsFormMainLoading;
        /// <summary>
        /// The conflict request message still waiting for an answer; StartOLConflictDlg and the
        /// CloseConflictMessage action close it, and ClearFormMessage only drops the reference.
        /// </summary>
        private MessageDialog formMessage;
        private ControlShowOLConflict formShowOLConflict;
        private ControlShowFSConflict formShowFSConflict;
        private ControlShowFSConflictList formShowFSConflictList;
        /// <summary>
        /// First command-line argument, possibly rewritten by Main (prefixed with ".protocol;" or
        /// replaced by ".connect"); SyncService_Load reads it to choose the startup action, and an
        /// empty value selects none.
        /// </summary>
        private string startAction;
        internal GUIInterface FEInterface;
        private static int serviceVersion;

        internal Icon idIcon;
        internal Icon idBusyIcon;
        internal Icon idStopIcon;

        private int refreshCounter;
        private int refreshCounter2;

        internal System.Windows.Forms.Timer FormTimer;
        private bool inInitialization;
        /// <summary>
        /// Message dialogs other than conflict requests, kept so RemoveMessageBox can close one by
        /// type and parameters and MessageDialog_Closed can drop it; the list is created on first
        /// use.
        /// </summary>
        private ArrayList formMessageBoxList;
        /// <summary>
        /// Re-entrancy guards: each is set while the matching method drains its queue, so a second
        /// call that arrives while a modal dialog is open returns at once instead of nesting.
        /// </summary>
        private bool unpermittedFSMessageVisible;
        private bool unpermittedOLMessageVisible;
        internal bool automaticLoadControl;
        /// <summary>
        /// Local copy of the pause state; PauseSynchronization and ResumeSynchronization set it,
        /// and miLoadControl_Select recomputes it from the load control's remaining pause minutes
        /// each time the bandwidth menu opens.
        /// </summary>
        internal bool isPaused;
        internal int pauseDuration;

        /// <summary>
        /// Remembered answer to the OL conflict dialog; -1 means none. GetStartActionPending clears
        /// it once the stamp below is 15 minutes old, so a remembered choice is reused for at most
        /// that long.
        /// </summary>
        private int lastPreferredConflictSolution = -1;
        private DateTime lastPreferredConflictSolutionStamp = DateTime.MinValue;
        /// <summary>
        /// The file-system counterpart has no time stamp: once remembered, it is reused for every
        /// later file conflict for as long as the process runs.
        /// </summary>
        private int lastPreferredFSConflictSolution = -1;

        /// <summary>
        /// 600000 ms is 10 minutes. After the user suppresses an unpermitted-operation message
        /// type, that type is shown again for an operation that occurs more than this long after
        /// the type was last shown.
        /// </summary>
        private int messageTimeout = 600000;

        /// <summary>
        /// Time each unpermitted-operation message type was last shown. MinValue makes every
        /// elapsed-time check exceed the timeout, which WndProc relies on when it resets these
        /// stamps after resume from standby.
        /// </summary>
        private DateTime timeOLCreateMessage = DateTime.MinValue;
        private DateTime timeOLModifyMessage = DateTime.MinValue;
        private DateTime timeOLDeleteMessage = DateTime.MinValue;
        private DateTime timeCreateMessage = DateTime.MinValue;
        private DateTime timeDeleteMessage = DateTime.MinValue;
        private DateTime timeModifyMessage = DateTime.MinValue;
        private DateTime timeMoveMessage = DateTime.MinValue;
        private DateTime timeCopyMessage = DateTime.MinValue;
        private DateTime timeDeleteFolderMessage = DateTime.MinValue;

        /// <summary>
        /// False after the user ticks "don't show again" for that operation type; the timeout check
        /// in the two ShowUnpermitted methods turns it back on.
        /// </summary>
        private bool showOLCreateMessage = true;
        private bool showOLModifyMessage = true;
        private bool showOLDeleteMessage = true;
        private bool showCreateMessage = true;
        private bool showDeleteMessage = true;
        private bool showModifyMessage = true;
        private bool showMoveMessage = true;
        private bool showCopyMessage = true;
        private bool showDeleteFolderMessage = true;
        private bool showOverwriteMessage = true;
        private bool showSizeLimitMessage = true;

        internal string pauseText = string.Empty;
        /// <summary>
        /// Sixteen bandwidth choices in bytes per second, filled in SyncService_Load. A limit menu
        /// item's Tag is its 1-based position in this list, so the order and count must stay
        /// aligned with BuildBandwidthMenus and the click handlers.
        /// </summary>
        private List<BandwidthItem> loadControlItems = new List<BandwidthItem>();
        private DateTime timeOverwriteMessage = DateTime.MinValue;
        private DateTime timeSizeLimitMessage = DateTime.MinValue;

        private static int runningByService = 0;
        /// <summary>
        /// Computed once in Main before the form exists and acted on in SyncService_Load, which
        /// shows a message and ends the process when it is true.
        /// </summary>
        private static bool versionMismatch = false;
        /// <summary>
        /// Path of the last file written by ShowLicenseWebForm; wbLicense_Disposed deletes it.
        /// </summary>
        private static string licenseTempFile = string.Empty;
        /// <summary>
        /// Set from a ".traystart" or ".starttray" argument. It suppresses the UI-thread exception
        /// handler, the settings stored by the background worker and the form timer, and it hides
        /// the message box in Gui_UnhandledException.
        /// </summary>
        private static bool startedByService = false;
        /// <summary>
        /// True until SyncService_Load has finished its main setup; MainDialogShow returns without
        /// doing anything while it is set, so early tray clicks and posted messages open nothing.
        /// </summary>
        internal static bool isStarting = true;
        /// <summary>
        /// Static, so rejected recipients are counted across separate runs of the mail worker until
        /// the count is reset after the fifth rejection.
        /// </summary>
        private static int recipientErrorCount = 0;
        private static int balloonTimeout = 100;
        #endregion

        #region constructor
        /// <summary>
        /// Without an argument startAction is empty, and SyncService_Load performs no
        /// argument-specific action.
        /// </summary>
        public SyncService()
        {
            InitializeComponent();
            startAction = string.Empty;
        }

        /// <summary>
        /// The given string becomes startAction; Main passes the first argument either unchanged or
        /// rewritten.
        /// </summary>
        public SyncService(string data)
        {
            InitializeComponent();
            startAction = data;
        }
        #endregion

        #region public controls
        /// <summary>
        /// Disposing the designer container also disposes the tooltip, image list, tray icon and
        /// menu extender created with it.
        /// </summary>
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
        #endregion

        #region private controls
        /// <summary>
        /// Builds the tray menu tree with placeholder texts, which SyncService_Load and every menu
        /// popup replace with localized ones, wires the two background workers, and makes the host
        /// form invisible: zero opacity, off-screen, minimized and without a taskbar entry. The
        /// sixteen upload and download slot items get empty texts; BuildBandwidthMenus creates its
        /// own items at runtime. A left click or a double click on the tray icon opens the main
        /// dialog.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncService));
            this.miExit = new MenuItem();
            this.contextMenu1 = new System.Windows.Forms.ContextMenu();
            this.miSeparatorTop = new MenuItem();
            this.miShowMain = new MenuItem();
            this.miSyncStatus = new MenuItem();
            this.miLoadControl = new MenuItem();
            this.miUploadInfo = new MenuItem();
            this.miDownloadInfo = new MenuItem();
            this.miSeparatorLoad = new MenuItem();
            this.miAutomaticLoadControl = new MenuItem();
            this.miUploadLimit = new MenuItem();
            this.miDownloadLimit = new MenuItem();
            this.miPause = new MenuItem();
            this.miPause15 = new MenuItem();
            this.miPause30 = new MenuItem();
            this.miPause60 = new MenuItem();
            this.miPause120 = new MenuItem();
            this.miPauseStatus = new MenuItem();
            this.miResume = new MenuItem();
            this.miOLConflict = new MenuItem();
            this.miSeparatorExit = new MenuItem();
            this.miUploadMax = new MenuItem();
            this.miUploadSeparator = new MenuItem();
            this.miUploadItem1 = new MenuItem();
            this.miUploadItem2 = new MenuItem();
            this.miUploadItem3 = new MenuItem();
            this.miUploadItem4 = new MenuItem();
            this.miUploadItem5 = new MenuItem();
            this.miUploadItem6 = new MenuItem();
            this.miUploadItem7 = new MenuItem();
            this.miUploadItem8 = new MenuItem();
            this.miUploadItem9 = new MenuItem();
            this.miUploadItem10 = new MenuItem();
            this.miUploadItem11 = new MenuItem();
            this.miUploadItem12 = new MenuItem();
            this.miUploadItem13 = new MenuItem();
            this.miUploadItem14 = new MenuItem();
            this.miUploadItem15 = new MenuItem();
            this.miUploadItem16 = new MenuItem();
            this.miDownloadMax = new MenuItem();
            this.miDownloadSeparator = new MenuItem();
            this.miDownloadItem1 = new MenuItem();
            this.miDownloadItem2 = new MenuItem();
            this.miDownloadItem3 = new MenuItem();
            this.miDownloadItem4 = new MenuItem();
            this.miDownloadItem5 = new MenuItem();
            this.miDownloadItem6 = new MenuItem();
            this.miDownloadItem7 = new MenuItem();
            this.miDownloadItem8 = new MenuItem();
            this.miDownloadItem9 = new MenuItem();
            this.miDownloadItem10 = new MenuItem();
            this.miDownloadItem11 = new MenuItem();
            this.miDownloadItem12 = new MenuItem();
            this.miDownloadItem13 = new MenuItem();
            this.miDownloadItem14 = new MenuItem();
            this.miDownloadItem15 = new MenuItem();
            this.miDownloadItem16 = new MenuItem();
            this.miDebug = new MenuItem();
            this.miShowMonitor = new MenuItem();
            this.miClean = new MenuItem();
            this.miTimers = new MenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.label1 = new Label();
            this.backgroundWorkerMail = new System.ComponentModel.BackgroundWorker();
            this.backgroundWorkerStore = new System.ComponentModel.BackgroundWorker();
            this.ilIcons = new ImageList(this.components);
            this.notifyIcon1 = new NotifyIcon(this.components);
            this.menuExtender1 = new MenuExtender(this.components);
            this.SuspendLayout();
            // 
            // miExit
            // 
            this.menuExtender1.SetImageIndex(this.miExit, -1);
            this.miExit.Index = 6;
            this.miExit.Text = "Beenden";
            this.miExit.Click += new System.EventHandler(this.miExit_Click);
            // 
            // contextMenu1
            // 
            this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miSeparatorTop,
            this.miShowMain,
            this.miSyncStatus,
            this.miLoadControl,
            this.miOLConflict,
            this.miSeparatorExit,
            this.miExit});
            this.contextMenu1.Popup += new System.EventHandler(this.contextMenu1_Popup);
            // 
            // miSeparatorTop
            // 
            this.menuExtender1.SetImageIndex(this.miSeparatorTop, -1);
            this.miSeparatorTop.Index = 0;
            this.miSeparatorTop.Text = "-";
            this.miSeparatorTop.Visible = false;
            // 
            // miShowMain
            // 
            this.miShowMain.DefaultItem = true;
            this.miShowMain.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miShowMain, -1);
            this.miShowMain.Index = 1;
            this.miShowMain.Text = "Syncura";
            this.miShowMain.Click += new System.EventHandler((sender, e) => { MainDialogShow(); });
            // 
            // miSyncStatus
            // 
            this.miSyncStatus.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miSyncStatus, -1);
            this.miSyncStatus.Index = 2;
            this.miSyncStatus.Text = "Status";
            this.miSyncStatus.Click += new System.EventHandler((sender, e) => { ShowSyncStatus(); });
            // 
            // miLoadControl
            // 
            this.miLoadControl.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miLoadControl, -1);
            this.miLoadControl.Index = 3;
            this.miLoadControl.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miUploadInfo,
            this.miDownloadInfo,
            this.miSeparatorLoad,
            this.miAutomaticLoadControl,
            this.miUploadLimit,
            this.miDownloadLimit,
            this.miPause,
            this.miPauseStatus});
            this.miLoadControl.Text = "Bandbereitenbegrenzung";
            this.miLoadControl.Select += new System.EventHandler(this.miLoadControl_Select);
            // 
            // miUploadInfo
            // 
            this.miUploadInfo.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miUploadInfo, -1);
            this.miUploadInfo.Index = 0;
            this.miUploadInfo.Text = "Upload";
            // 
            // miDownloadInfo
            // 
            this.miDownloadInfo.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miDownloadInfo, -1);
            this.miDownloadInfo.Index = 1;
            this.miDownloadInfo.Text = "Download";
            // 
            // miSeparatorLoad
            // 
            this.miSeparatorLoad.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miSeparatorLoad, -1);
            this.miSeparatorLoad.Index = 2;
            this.miSeparatorLoad.Text = "-";
            // 
            // miAutomaticLoadControl
            // 
            this.miAutomaticLoadControl.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miAutomaticLoadControl, -1);
            this.miAutomaticLoadControl.Index = 3;
            this.miAutomaticLoadControl.Text = "Automatisch";
            this.miAutomaticLoadControl.Click += new System.EventHandler(this.miAutomaticLoadControl_Click);
            // 
            // miUploadLimit
            // 
            this.miUploadLimit.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miUploadLimit, -1);
            this.miUploadLimit.Index = 4;
            this.miUploadLimit.Text = "Upload-Bandbreitenlimit";
            this.miUploadLimit.Select += new System.EventHandler(this.miUploadLimit_Select);
            // 
            // miDownloadLimit
            // 
            this.miDownloadLimit.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miDownloadLimit, -1);
            this.miDownloadLimit.Index = 5;
            this.miDownloadLimit.Text = "Download-Bandbreitenlimit";
            this.miDownloadLimit.Select += new System.EventHandler((sender, e) => { });
            // 
            // miPause
            // 
            this.miPause.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miPause, -1);
            this.miPause.Index = 6;
            this.miPause.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miPause15,
            this.miPause30,
            this.miPause60,
            this.miPause120});
            this.miPause.Text = "Pausieren";
            this.miPause.Select += new System.EventHandler((sender, e) =>
            {
                this.miPause15.Enabled = true;
                this.miPause15.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.menuPause15Minutes);
                this.miPause30.Enabled = true;
                this.miPause30.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.menuPause30Minutes);
                this.miPause60.Enabled = true;
                this.miPause60.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.menuPause60Minutes);
                this.miPause120.Enabled = true;
                this.miPause120.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.menuPause120Minutes);
            });
            // 
            // miPause15
            // 
            this.miPause15.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miPause15, -1);
            this.miPause15.Index = 0;
            this.miPause15.Text = "15 Minuten";
            this.miPause15.Click += new System.EventHandler(this.miPause15_Click);
            // 
            // miPause30
            // 
            this.miPause30.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miPause30, -1);
            this.miPause30.Index = 1;
            this.miPause30.Text = "30 Minuten";
            this.miPause30.Click += new System.EventHandler((sender, e) =>
            {
                this.pauseDuration = 30;
                PauseSynchronization();
            });
            // 
            // miPause60
            // 
            this.miPause60.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miPause60, -1);
            this.miPause60.Index = 2;
            this.miPause60.Text = "60 Minuten";
            this.miPause60.Click += new System.EventHandler(this.miPause60_Click);
            // 
            // miPause120
            // 
            this.miPause120.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miPause120, -1);
            this.miPause120.Index = 3;
            this.miPause120.Text = "120 Minuten";
            this.miPause120.Click += new System.EventHandler((sender, e) =>
            {
                this.pauseDuration = 120;
                PauseSynchronization();
            });
            // 
            // miPauseStatus
            // 
            this.miPauseStatus.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miPauseStatus, -1);
            this.miPauseStatus.Index = 7;
            this.miPauseStatus.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miResume});
            this.miPauseStatus.Text = "Pausiert";
            this.miPauseStatus.Select += new System.EventHandler(this.miPauseStatus_Select);
            // 
            // miResume
            // 
            this.miResume.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miResume, -1);
            this.miResume.Index = 0;
            this.miResume.Text = "Fortsetzen";
            this.miResume.Click += new System.EventHandler((sender, e) => { ResumeSynchronization(); });
            // 
            // miOLConflict
            // 
            this.miOLConflict.Enabled = false;
            this.menuExtender1.SetImageIndex(this.miOLConflict, -1);
            this.miOLConflict.Index = 4;
            this.miOLConflict.Text = "Outlook-Konflikt";
            this.miOLConflict.Visible = false;
            this.miOLConflict.Click += new System.EventHandler(this.miOLConflict_Click);
            // 
            // miSeparatorExit
            // 
            this.menuExtender1.SetImageIndex(this.miSeparatorExit, -1);
            this.miSeparatorExit.Index = 5;
            this.miSeparatorExit.Text = "-";
            // 
            // miUploadMax
            // 
            this.menuExtender1.SetImageIndex(this.miUploadMax, -1);
            this.miUploadMax.Index = -1;
            this.miUploadMax.Text = "ohne Begrenzung";
            this.miUploadMax.Click += new System.EventHandler((sender, e) =>
            {
                this.loadControlPro.SetUpstreamBandwith(Convert.ToInt32(this.loadControlPro.MaxNetworkInterfaceSpeed));
            });
            // 
            // miUploadSeparator
            // 
            this.menuExtender1.SetImageIndex(this.miUploadSeparator, -1);
            this.miUploadSeparator.Index = -1;
            this.miUploadSeparator.Text = "-";
            // 
            // miUploadItem1
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem1, -1);
            this.miUploadItem1.Index = -1;
            this.miUploadItem1.Text = string.Empty;
            // 
            // miUploadItem2
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem2, -1);
            this.miUploadItem2.Index = -1;
            this.miUploadItem2.Text = string.Empty;
            // 
            // miUploadItem3
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem3, -1);
            this.miUploadItem3.Index = -1;
            this.miUploadItem3.Text = string.Empty;
            // 
            // miUploadItem4
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem4, -1);
            this.miUploadItem4.Index = -1;
            this.miUploadItem4.Text = string.Empty;
            // 
            // miUploadItem5
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem5, -1);
            this.miUploadItem5.Index = -1;
            this.miUploadItem5.Text = string.Empty;
            // 
            // miUploadItem6
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem6, -1);
            this.miUploadItem6.Index = -1;
            this.miUploadItem6.Text = string.Empty;
            // 
            // miUploadItem7
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem7, -1);
            this.miUploadItem7.Index = -1;
            this.miUploadItem7.Text = string.Empty;
            // 
            // miUploadItem8
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem8, -1);
            this.miUploadItem8.Index = -1;
            this.miUploadItem8.Text = string.Empty;
            // 
            // miUploadItem9
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem9, -1);
            this.miUploadItem9.Index = -1;
            this.miUploadItem9.Text = string.Empty;
            // 
            // miUploadItem10
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem10, -1);
            this.miUploadItem10.Index = -1;
            this.miUploadItem10.Text = string.Empty;
            // 
            // miUploadItem11
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem11, -1);
            this.miUploadItem11.Index = -1;
            this.miUploadItem11.Text = string.Empty;
            // 
            // miUploadItem12
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem12, -1);
            this.miUploadItem12.Index = -1;
            this.miUploadItem12.Text = string.Empty;
            // 
            // miUploadItem13
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem13, -1);
            this.miUploadItem13.Index = -1;
            this.miUploadItem13.Text = string.Empty;
            // 
            // miUploadItem14
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem14, -1);
            this.miUploadItem14.Index = -1;
            this.miUploadItem14.Text = string.Empty;
            // 
            // miUploadItem15
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem15, -1);
            this.miUploadItem15.Index = -1;
            this.miUploadItem15.Text = string.Empty;
            // 
            // miUploadItem16
            // 
            this.menuExtender1.SetImageIndex(this.miUploadItem16, -1);
            this.miUploadItem16.Index = -1;
            this.miUploadItem16.Text = string.Empty;
            // 
            // miDownloadMax
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadMax, -1);
            this.miDownloadMax.Index = -1;
            this.miDownloadMax.Text = "ohne Begrenzung";
            this.miDownloadMax.Click += new System.EventHandler((sender, e) =>
            {
                this.loadControlPro.SetDownstreamBandwith(Convert.ToInt32(this.loadControlPro.MaxNetworkInterfaceSpeed));
            });
            // 
            // miDownloadSeparator
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadSeparator, -1);
            this.miDownloadSeparator.Index = -1;
            this.miDownloadSeparator.Text = "-";
            // 
            // miDownloadItem1
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem1, -1);
            this.miDownloadItem1.Index = -1;
            this.miDownloadItem1.Text = string.Empty;
            // 
            // miDownloadItem2
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem2, -1);
            this.miDownloadItem2.Index = -1;
            this.miDownloadItem2.Text = string.Empty;
            // 
            // miDownloadItem3
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem3, -1);
            this.miDownloadItem3.Index = -1;
            this.miDownloadItem3.Text = string.Empty;
            // 
            // miDownloadItem4
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem4, -1);
            this.miDownloadItem4.Index = -1;
            this.miDownloadItem4.Text = string.Empty;
            // 
            // miDownloadItem5
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem5, -1);
            this.miDownloadItem5.Index = -1;
            this.miDownloadItem5.Text = string.Empty;
            // 
            // miDownloadItem6
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem6, -1);
            this.miDownloadItem6.Index = -1;
            this.miDownloadItem6.Text = string.Empty;
            // 
            // miDownloadItem7
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem7, -1);
            this.miDownloadItem7.Index = -1;
            this.miDownloadItem7.Text = string.Empty;
            // 
            // miDownloadItem8
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem8, -1);
            this.miDownloadItem8.Index = -1;
            this.miDownloadItem8.Text = string.Empty;
            // 
            // miDownloadItem9
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem9, -1);
            this.miDownloadItem9.Index = -1;
            this.miDownloadItem9.Text = string.Empty;
            // 
            // miDownloadItem10
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem10, -1);
            this.miDownloadItem10.Index = -1;
            this.miDownloadItem10.Text = string.Empty;
            // 
            // miDownloadItem11
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem11, -1);
            this.miDownloadItem11.Index = -1;
            this.miDownloadItem11.Text = string.Empty;
            // 
            // miDownloadItem12
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem12, -1);
            this.miDownloadItem12.Index = -1;
            this.miDownloadItem12.Text = string.Empty;
            // 
            // miDownloadItem13
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem13, -1);
            this.miDownloadItem13.Index = -1;
            this.miDownloadItem13.Text = string.Empty;
            // 
            // miDownloadItem14
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem14, -1);
            this.miDownloadItem14.Index = -1;
            this.miDownloadItem14.Text = string.Empty;
            // 
            // miDownloadItem15
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem15, -1);
            this.miDownloadItem15.Index = -1;
            this.miDownloadItem15.Text = string.Empty;
            // 
            // miDownloadItem16
            // 
            this.menuExtender1.SetImageIndex(this.miDownloadItem16, -1);
            this.miDownloadItem16.Index = -1;
            this.miDownloadItem16.Text = string.Empty;
            // 
            // miDebug
            // 
            this.menuExtender1.SetImageIndex(this.miDebug, -1);
            this.miDebug.Index = -1;
            this.miDebug.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.miShowMonitor,
            this.miClean,
            this.miTimers});
            this.miDebug.Text = "Debug";
            this.miDebug.Visible = false;
            // 
            // miShowMonitor
            // 
            this.menuExtender1.SetImageIndex(this.miShowMonitor, -1);
            this.miShowMonitor.Index = 0;
            this.miShowMonitor.Text = "Monitor";
            this.miShowMonitor.Visible = false;
            this.miShowMonitor.Click += new System.EventHandler(this.miShowMonitor_Click);
            // 
            // miClean
            // 
            this.menuExtender1.SetImageIndex(this.miClean, -1);
            this.miClean.Index = 1;
            this.miClean.Text = "Clean";
            this.miClean.Visible = false;
            this.miClean.Click += new System.EventHandler(this.miClean_Click);
            // 
            // miTimers
            // 
            this.menuExtender1.SetImageIndex(this.miTimers, -1);
            this.miTimers.Index = 2;
            this.miTimers.Text = "Timers";
            this.miTimers.Visible = false;
            this.miTimers.Click += new System.EventHandler((sender, e) => { GUIInterface.Instance.ShowTimerDebug(); });
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(136, 57);
            this.label1.TabIndex = 0;
            this.label1.Text = "DataCenter wird synchronisiert...";
            // 
            // backgroundWorkerMail
            // 
            this.backgroundWorkerMail.DoWork += new System.ComponentModel.DoWorkEventHandler(this.backgroundWorkerMail_DoWork);
            this.backgroundWorkerMail.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler((sender, e) =>
            {
                GUIInterface.Instance.WriteTrace("backgroundWorkerMail completed", false);
            });
            // 
            // backgroundWorkerStore
            // 
            this.backgroundWorkerStore.DoWork += new System.ComponentModel.DoWorkEventHandler((sender, e) =>
            {
                if (!startedByService)
                {
                    GUIInterface.Instance.StoreUserSID();
                    GUIInterface.Instance.StoreWlanDetails();
                    GUIInterface.Instance.StoreSettingsForService();
                }
            });
            this.backgroundWorkerStore.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler((sender, e) =>
            {
                GUIInterface.Instance.WriteTrace("backgroundWorkerStore completed", false);
            });
            // 
            // ilIcons
            // 
            this.ilIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilIcons.ImageStream")));
            this.ilIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.ilIcons.Images.SetKeyName(0, "");
            this.ilIcons.Images.SetKeyName(1, "");
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.ContextMenu = this.contextMenu1;
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "SyncLocal";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.Click += new ClickEventHandler((sender, e) =>
            {
                MouseEventArgs mouseArgs = (MouseEventArgs)e;
                if (mouseArgs.Button == MouseButtons.Left)
                {
                    MainDialogShow();
                }
            });
            this.notifyIcon1.DoubleClick += new ClickEventHandler((sender, e) => { MainDialogShow(); });
            // 
            // menuExtender1
            // 
            this.menuExtender1.Font = null;
            this.menuExtender1.SystemFont = false;
            // 
            // SyncService
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(0, 100);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.ForeColor = System.Drawing.Color.Black;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Location = new System.Drawing.Point(-100, -100);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SyncService";
            this.Opacity = 0D;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Tag = SYDERA.Properties.Settings.Default.DownloadBranding;
            this.Text = ".SyncService";
            this.toolTip1.SetToolTip(this, "Doppelklicken, um zum Backup zu gelangen");
            this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SyncService_Closing);
            this.Load += new System.EventHandler(this.SyncService_Load);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            // Main marks a ".traystart" or ".starttray" argument (any case) before installing
            // handlers, because that flag decides whether UI-thread exceptions go to
            // Gui_ThreadException. Unhandled exceptions on any thread are always routed to
            // Gui_UnhandledException.
            if (args.Length > 0)
            {
                if (args[0].ToLower().StartsWith(".traystart") || args[0].ToLower().StartsWith(".starttray"))
                {
                    startedByService = true;
                }
            }

            if (!startedByService)
            {
                Application.ThreadException += new ThreadExceptionEventHandler(Gui_ThreadException);
            }

            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(Gui_UnhandledException);

            bool createdNew;
            // The named mutex is requested with initial ownership. createdNew is true only when
            // this process created it and so owns it, and only then does the finally block call
            // ReleaseMutex.
            using (Mutex mutex = new Mutex(true, ".SyncService", out createdNew))
            {
                bool alreadyRunning = false;

                try
                {
                    // The checks are not exclusive: each later match overwrites start. An argument
                    // naming an existing file becomes UpdateByDirectory unless a later prefix also
                    // matches, and ".traystart..." ends as StartedByService. ".starttray" sets
                    // only the service flag and leaves the command at Nothing.
                    StartCommand start = StartCommand.Nothing;
                    if (args.Length == 0)
                    {
                        start = StartCommand.Nothing;
                    }
                    else
                    {
                        if (File.Exists(args[0]))
                        {
                            start = StartCommand.UpdateByDirectory;
                        }

                        if (args[0].ToLower() == ".quit")
                        {
                            start = StartCommand.QuitImmediately;
                        }

                        if (args[0].ToLower() == ".start")
                        {
                            start = StartCommand.StartFromSetup;
                        }

                        if (args[0].ToLower().StartsWith(".syncprotocol:"))
                        {
                            start = StartCommand.ProtocolLink;
                        }

                        if (args[0].ToLower() == ".test")
                        {
                            start = StartCommand.ShowDiagnosticInformation;
                        }

                        if (args[0].ToLower().StartsWith(".script;"))
                        {
                            start = StartCommand.RunScript;
                        }

                        if (args[0].ToLower().StartsWith(".traystart"))
                        {
                            start = StartCommand.StartedByService;
                        }

                        if (args[0].ToLower().StartsWith(".server:") || args[0].ToLower().StartsWith(".setserver:"))
                        {
                            start = StartCommand.SetServer;
                        }
                    }

                    // Check if the mutex is in use
                    try
                    {
                        // WaitOne on a mutex this thread already owns returns true at once, so the
                        // creating process sees alreadyRunning false; if another process holds the
                        // mutex, the one-second wait times out and alreadyRunning becomes true. An
                        // AbandonedMutexException, from an owner that ended without releasing, is
                        // swallowed and leaves the flag false.
                        alreadyRunning = !mutex.WaitOne(1000, false);
                    }
                    catch (System.Threading.AbandonedMutexException)
                    {
                    }

                    if (!alreadyRunning)
                    {
                        // Only a first instance checks the program versions; a process that merely
                        // forwards its argument exits without the check.
                        versionMismatch = IsVersionMismatch();
                    }

                    Application.EnableVisualStyles();

                    if (start == StartCommand.ProtocolLink)
                    {
                        if (!alreadyRunning)
                        {
                            // The ".protocol;" prefix lets SyncService_Load split on ';' and take
                            // element 1 as the link. A running instance instead receives the
                            // unprefixed argument, which External_Start recognises by its
                            // ".syncprotocol:" prefix.
                            args[0] = ".protocol;" + args[0];
                            Application.Run(new SyncService(args[0]));
                        }
                        else
                        {
                            // The argument travels as WM_INTERPROCESS_MESSAGE; the running
                            // instance's WndProc rebuilds the string from LParam and hands it to
                            // External_Start.
                            SendStringToWindow(".SyncService", args[0]);
                            return;
                        }
                    }

                    if (start == StartCommand.RunScript)
                    {
                        if (!alreadyRunning)
                        {
                            // The ".script;" argument is passed unchanged; SyncService_Load
                            // resolves the file after ';' and starts the script processor.
                            Application.Run(new SyncService(args[0]));
                        }
                        else
                        {
                            SendStringToWindow(".SyncService", args[0]);
                            return;
                        }
                    }

                    if (start == StartCommand.UpdateByDirectory)
                    {
                        // The target folder is "notification" beside the configuration folder,
                        // under the same parent that SyncService_Load stores as AppDataPath, so
                        // both processes agree on it.
                        string currentDirectory = Directory.GetParent(System.IO.Path.GetDirectoryName(MiscIO.GetConfigPath())).ToString();
                        // The invitation is read from the notification folder (IniData.NotificationPath).
                        currentDirectory = currentDirectory + System.IO.Path.DirectorySeparatorChar.ToString() + "notification";
                        // CreateDirectory does nothing when the folder already exists, so this is
                        // only needed the first time.
                        Directory.CreateDirectory(currentDirectory);
                        currentDirectory = currentDirectory + System.IO.Path.DirectorySeparatorChar.ToString() + System.IO.Path.GetFileName(args[0]);

                        // Only if file exists, it will be replaced
                        if (File.Exists(currentDirectory))
                        {
                            // Attributes are reset so that a read-only copy can still be deleted,
                            // and the delete must come first because File.Move throws when the
                            // destination exists.
                            File.SetAttributes(currentDirectory, FileAttributes.Normal);
                            File.Delete(currentDirectory);
                            File.Move(args[0], currentDirectory);
                        }
                        else
                        {
                            File.Move(args[0], currentDirectory);
                        }

                        // A running instance is found by its window title, which is this form's
                        // Text, and told by WM_SYNCACTION_CONNECT to handle the moved file;
                        // WndProc then calls InvitationFileClicked and shows the main dialog.
                        if (alreadyRunning)
                        {
                            int syncLoc = Win32IO.FindWindow(null, ".SyncService");
                            Win32IO.PostMessage(syncLoc, WM_SYNCACTION_CONNECT, 0, 0);
                            return;
                        }

                        // A new instance gets ".connect" as its start action, and SyncService_Load
                        // calls InvitationFileClicked for it.
                        args[0] = ".connect";
                        Application.Run(new SyncService(args[0]));
                    }

                    if (start == StartCommand.QuitImmediately || start == StartCommand.StartFromSetup)
                    {
                        // If SyncService is still running it will be closed
                        CloseSyncService(alreadyRunning);

                        // ".quit" ends here, after the running instance and the helper programs
                        // have been closed.
                        if (start == StartCommand.QuitImmediately)
                        {
                            return;
                        }

                        if (start == StartCommand.StartFromSetup)
                        {
                            try
                            {
                                // Waits up to one second to take the mutex released by the
                                // instance just closed, then starts a fresh message loop whatever
                                // the outcome.
                                alreadyRunning = !mutex.WaitOne(1000, false);
                            }
                            catch (System.Threading.AbandonedMutexException)
                            {
                            }

                            Application.Run(new SyncService());
                        }
                    }

                    if (start == StartCommand.ShowDiagnosticInformation)
                    {
                        // With an instance running, WM_SHOW_DIAG asks that instance to open its
                        // diagnostics dialog; a failure to find or post to the window is ignored.
                        if (alreadyRunning)
                        {
                            try
                            {
                                int syncLoc = Win32IO.FindWindow(null, ".SyncService");
                                Win32IO.PostMessage(syncLoc, WM_SHOW_DIAG, 0, 0);
                            }
                            catch (Exception)
                            {
                            }
                            return;
                        }

                        // This special start action makes SyncService_Load call
                        // RequestDiagnosticsDialog once the form is set up.
                        Application.Run(new SyncService(".kUnitTesting-DeleteRunTimeDiagnostics"));
                    }

                    if (start == StartCommand.StartedByService || start == StartCommand.SetServer)
                    {
                        // A second tray start, or a server change aimed at a running instance, is
                        // dropped; only a first instance applies ".server:" or ".setserver:" in
                        // SyncService_Load.
                        if (alreadyRunning)
                        {
                            return;
                        }

                        Application.Run(new SyncService(args[0]));
                    }

                    if (start == StartCommand.Nothing)
                    {
                        // With no recognised argument, a running instance is asked by WM_MUST_OPEN
                        // to show its main window, and this process ends.
                        if (alreadyRunning)
                        {
                            try
                            {
                                int syncLoc = Win32IO.FindWindow(null, ".SyncService");
                                Win32IO.PostMessage(syncLoc, WM_MUST_OPEN, 0, 0);
                            }
                            catch
                            {
                            }
                            return;
                        }

                        Application.Run(new SyncService());
                    }
                }
                catch (Exception e1)
                {
                    // Exceptions from any branch end here and are logged only when
                    // GUIInterface.Instance is non-null; the process then exits normally.
                    if (GUIInterface.Instance != null)
                    {
                        GUIInterface.Instance.WriteLog(".SyncService Main: " + e1.ToString(), true);
                    }
                }
                finally
                {
                    if (createdNew)
                    {
                        // Release the mutex
                        mutex.ReleaseMutex();
                    }
                }
            }
        }

        // Compares the product versions of the program files; different versions mean a broken installation
        private static bool IsVersionMismatch()
        {
            // A missing file leaves its slot null. With the first program at "3.2" and the second
            // missing, null differs from "3.2" and the result is a mismatch; if the first program
            // is missing too, two null slots compare equal. Build and revision are ignored, so
            // 3.2.1 and 3.2.7 agree. Any exception while reading versions also counts as a
            // mismatch.
            string[] exeNamen = new string[4] { ".SyncService.exe", ".SyncProtocol.exe", ".scriptProcessor.exe", ".syncprotocolfrontend.exe" };
            char[] splitcharArray = new char[2] { '.', ',' };

            string[] fileVerCompare = new string[4];

            string exePath = MiscIO.GetAppPath();

            bool returnVar = false;

            try
            {
                for (int i = 0; i < exeNamen.Length; i++)
                {
                    string fileCompare = System.IO.Path.Combine(exePath, exeNamen[i].ToString());
                    if (File.Exists(fileCompare))
                    {
                        string test = FileVersionInfo.GetVersionInfo(fileCompare).ProductMajorPart.ToString() + "." +
                                        FileVersionInfo.GetVersionInfo(fileCompare).ProductMinorPart.ToString();
                        fileVerCompare[i] = test;
                    }

                    // Every slot after the first is compared with the first, and the loop stops at
                    // the first difference.
                    if ((i > 0) && (fileVerCompare[i] != fileVerCompare[0]))
                    {
                        returnVar = true;
                        break;
                    }
                }
            }
            catch (Exception)
            {
                returnVar = true;
            }

            return returnVar;
        }

        /// <summary>
        /// Receives Main's alreadyRunning flag. With an instance running it posts WM_CLOSE, pumps
        /// messages for 25 × 200 ms = 5 seconds, kills the remaining "SyncService" processes other
        /// than itself, then closes the helper programs. Any exception on that path ends this
        /// process with exit code 7. Without a running instance only the helper programs are
        /// closed.
        /// </summary>
        private static void CloseSyncService(bool isRunningByService)
        {
            if (isRunningByService)
            {
                try
                {
                    int syncLoc = Win32IO.FindWindow(null, ".SyncService");
                    Win32IO.PostMessage(syncLoc, WM_CLOSE, 0, 0);

                    // Wait a bit so that the running instance can close regularly
                    for (int i = 0; i < 25; i++)
                    {
                        Thread.Sleep(200);
                        Application.DoEvents();
                    }

                    // Not closed regularly: kill all other instances
                    ArrayList intbDel = MiscIO.GetProcessByName("SyncService");
                    foreach (uint delp in intbDel)
                    {
                        // The own process id is skipped so that the setup or ".quit" start doing
                        // the closing survives.
                        if ((long)delp != MiscIO.GetCurrentProcessId())
                        {
                            try
                            {
                                // A failed kill is ignored, so the remaining process ids are still
                                // tried.
                                if (MiscIO.TestOfRunningProgram("SyncService", false))
                                {
                                    MiscIO.Kill(delp);
                                }
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }

                    KillOldProgramsByAge();
                }
                catch
                {
                    System.Environment.Exit(7);
                }
            }
            else
            {
                KillOldProgramsByAge();
            }
        }

        // Asks helper programs written since the reference date to quit and closes them afterwards
        private static void KillOldProgramsByAge()
        {
            // Running processes with the first helper name are asked to quit by starting their own
            // executable with ".quit", without a window, waiting up to 5 seconds each. Only
            // executables last written on or after the fixed reference date are asked. Afterwards
            // both helper names go through CloseProgramIfRunning regardless. Any exception, such
            // as reading MainModule of an inaccessible process, ends the method silently.
            string upgradeKey = "fes";
            try
            {
                DateTime dtReferenzDatum = new DateTime(2010, 9, 27);

                Process[] processInfo = Process.GetProcessesByName(upgradeKey);
                Process[] result = processInfo;
                for (int i = 0; i < result.Length; i++)
                {
                    Process pr1 = result[i];
                    // A new Process object is made for each candidate, but it is started only when
                    // the executable is new enough.
                    Process proc = new System.Diagnostics.Process();

                    if (pr1.MainModule != null)
                    {
                        System.IO.FileInfo fi = new FileInfo(pr1.MainModule.FileName);
                        if (fi.LastWriteTime >= dtReferenzDatum)
                        {
                            proc.StartInfo.FileName = pr1.MainModule.FileName;
                            proc.StartInfo.Arguments = ".quit";
                            proc.StartInfo.CreateNoWindow = true;
                            proc.Start();
                            proc.WaitForExit(5000);
                        }
                    }
                }
                MiscIO.CloseProgramIfRunning(upgradeKey);
                upgradeKey = "fgl";
                MiscIO.CloseProgramIfRunning(upgradeKey);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles session end, power events and the private messages, then always calls
        /// base.WndProc so standard processing still happens for every message, including the ones
        /// handled here.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message myMsg)
        {
            switch (myMsg.Msg)
            {
                case WM_QUERYENDSESSION:
                    {
                        GUIInterface.Instance.RequestClose();
                        // Replying 1 to WM_QUERYENDSESSION lets the session end; the backend close
                        // request is issued before the reply.
                        myMsg.Result = new IntPtr(1);
                        break;
                    }
                case WM_ENDSESSION:
                    {
                        GUIInterface.Instance.RequestClose();
                        myMsg.Result = new IntPtr(0);
                        break;
                    }
                case WM_POWERBROADCAST:
                    {
                        // For WM_POWERBROADCAST the event code is in WParam; suspend is only
                        // traced.
                        int powerEvent = (int)myMsg.WParam;
                        if (powerEvent == PBT_APMSUSPEND)
                        {
                            FEInterface.WriteTrace("WndProc: suspend", false);
                        }
                        if (powerEvent == PBT_APMRESUMESUSPEND)
                        {
                            FEInterface.WriteTrace("WndProc: resume", false);
                            FEInterface.WakeupFromStandby = true;
                            // Setting every stamp to MinValue makes "now minus stamp" exceed the
                            // 10-minute timeout, so any unpermitted-operation type the user
                            // suppressed is shown again at its next occurrence after standby.
                            timeOLCreateMessage = DateTime.MinValue;
                            timeOLModifyMessage = DateTime.MinValue;
                            timeOLDeleteMessage = DateTime.MinValue;
                            timeCreateMessage = DateTime.MinValue;
                            timeDeleteMessage = DateTime.MinValue;
                            timeModifyMessage = DateTime.MinValue;
                            timeMoveMessage = DateTime.MinValue;
                            timeCopyMessage = DateTime.MinValue;
                            timeDeleteFolderMessage = DateTime.MinValue;
                            timeOverwriteMessage = DateTime.MinValue;
                            timeSizeLimitMessage = DateTime.MinValue;
                        }
                        break;
                    }
                case WM_MUST_OPEN:
                    {
                        MainDialogShow();
                        break;
                    }
                case WM_SYNCACTION_CONNECT:
                    {
                        // Sent by a second process after it moved an invitation file into the
                        // notification folder (see Main).
                        GUIInterface.Instance.InvitationFileClicked();
                        MainDialogShow();
                        break;
                    }
                case WM_SHOW_DIAG:
                    {
                        GUIInterface.Instance.RequestDiagnosticsDialog();
                        break;
                    }
                case WM_INTERPROCESS_MESSAGE:
                    {
                        // LParam refers to the string sent by SendStringToWindow; an empty result
                        // means nothing usable arrived, and nothing is started.
                        string recvMsg = GUIInterface.Instance.BuildInterProcessMessage(myMsg.LParam);
                        if (recvMsg != string.Empty)
                        {
                            External_Start(recvMsg);
                        }
                        break;
                    }
                default:
                    break;
            }

            base.WndProc(ref myMsg);
        }

        #endregion

        /// <summary>
        /// Returns true when no OL conflict answer is remembered, and clears an answer whose stamp
        /// is 15 or more minutes old. Remembered at minute 0: a call at minute 10 returns false and
        /// the answer is reused; a call at minute 16 resets it to -1 and returns true.
        /// </summary>
        private bool GetStartActionPending()
        {
            DateTime timeNow = DateTime.Now;
            if ((timeNow - lastPreferredConflictSolutionStamp).TotalMinutes >= 15)
            {
                lastPreferredConflictSolution = -1;
            }
            return (lastPreferredConflictSolution == -1);
        }

        /// <summary>
        /// Builds the notification and its dialog first, then decides whether to show it or answer
        /// it without showing it. A conflict request is shown, and stored as formMessage, only when
        /// no answer is remembered and automatic solving is off. Otherwise it is answered as button
        /// 1, which queues it back so a later ProcessUserNotifications call starts
        /// StartOLConflictDlg, where the remembered or automatic answer is applied.
        /// </summary>
        internal void ShowMessageBox(UserNotification.MessageType msgType, string message, UserNotification.NotificationButtons buttons, bool timerEnabled, int timeVisible, string customParameter1, string customParameter2, System.Drawing.Color msgColor, bool modal, bool notClosing)
        {
            UserNotification msg = new UserNotification(message, buttons, msgType, timerEnabled, timeVisible, msgColor, customParameter1, customParameter2, modal, notClosing);

            MessageDialog newMessageDialog = new MessageDialog(this, msg);

            if (msgType == UserNotification.MessageType.UserActionConflictRequest)
            {
                if (GetStartActionPending() && !GUIInterface.Instance.GetSettingForAutomaticConflictSolution())
                {
                    this.formMessage = newMessageDialog;
                }
                else
                {
                    MessageDialog_Label1Clicked(msg);
                    Application.DoEvents();
                    return;
                }
            }
            else
            {
                // With automatic confirmation enabled, a duplicate-location request is answered as
                // button 1 without showing; ProcessUserNotifications then imports the additional
                // folders.
                if (msgType == UserNotification.MessageType.DuplicateFileLocationRequest && GUIInterface.Instance.GetSettingForConfirmAddedSubfoldersAutomatically())
                {
                    MessageDialog_Label1Clicked(msg);
                    Application.DoEvents();
                    return;
                }

                // The information message about new subfolders, marked by "_newfolders_", is
                // answered as button 3 when automatic confirmation is enabled.
                if (msgType == UserNotification.MessageType.Information && customParameter1 == "_newfolders_" && GUIInterface.Instance.GetSettingForConfirmAddedSubfoldersAutomatically())
                {
                    MessageDialog_Label3Clicked(msg);
                    Application.DoEvents();
                    return;
                }

                if (formMessageBoxList == null)
                {
                    formMessageBoxList = new ArrayList();
                }

                // Only non-conflict dialogs enter the list; the conflict request is tracked
                // through formMessage instead.
                formMessageBoxList.Add(newMessageDialog);
            }

            if (!newMessageDialog.IsDisposed)
            {
                // A modal dialog blocks this call until it is closed; a modeless one returns at
                // once.
                if (modal)
                {
                    newMessageDialog.ShowDialog();
                }
                else
                {
                    newMessageDialog.Show();
                }
            }
            // DoEvents lets the new dialog paint before control returns to the caller.
            Application.DoEvents();
        }

        /// <summary>
        /// Shortcut for an Information message with an OK button.
        /// </summary>
        internal void ShowMessageBox(string message, bool timerEnabled, int timeVisible, string customParameter1, string customParameter2, System.Drawing.Color msgColor, bool modal, bool notClosing)
        {
            ShowMessageBox(UserNotification.MessageType.Information, message, UserNotification.NotificationButtons.OK, timerEnabled, timeVisible, customParameter1, customParameter2, msgColor, modal, notClosing);
        }

        /// <summary>
        /// Same shortcut with an empty second parameter and notClosing false.
        /// </summary>
        internal void ShowMessageBox(string message, bool timerEnabled, int timeVisible, string customParameter1, System.Drawing.Color msgColor, bool modal)
        {
            ShowMessageBox(UserNotification.MessageType.Information, message, UserNotification.NotificationButtons.OK, timerEnabled, timeVisible, customParameter1, string.Empty, msgColor, modal, false);
        }

        /// <summary>
        /// Matches type and both parameters by exact string comparison. If several dialogs match,
        /// only the last one in list order is closed and removed; with no match, or before any
        /// dialog was listed, nothing happens.
        /// </summary>
        internal void RemoveMessageBox(UserNotification.MessageType msgType, string param1, string param2)
        {
            if (formMessageBoxList == null)
            {
                return;
            }

            MessageDialog delMsgBox = null;
            foreach (MessageDialog dlg in formMessageBoxList)
            {
                if (dlg.userNotification.MsgType == msgType && dlg.userNotification.CustomParameter1 == param1 && dlg.userNotification.CustomParameter2 == param2)
                {
                    delMsgBox = dlg;
                }
            }

            if (delMsgBox != null)
            {
                delMsgBox.Close();
                formMessageBoxList.Remove(delMsgBox);
            }
        }

        /// <summary>
        /// Turns a plain message or a previous button-2 answer into UserButton1Clicked and queues
        /// it. A notification already carrying button 1 or 3 is not queued again, so one click is
        /// not processed twice. An expired-license message opens the renewal page whatever its
        /// action.
        /// </summary>
        public void MessageDialog_Label1Clicked(BELDADEX.UserNotification userNotification)
        {
            if (userNotification.Action == UserNotification.ActionType.Message || userNotification.Action == UserNotification.ActionType.UserButton2Clicked)
            {
                userNotification.Action = UserNotification.ActionType.UserButton1Clicked;
                GUIInterface.Instance.AddUserNotificationToCache(userNotification);
            }
            if (userNotification.MsgType == UserNotification.MessageType.LicenseHasExpired)
            {
                MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, BELDADEX.LanguageKeys.landingpage_ext_renew, BELDADEX.UserActionSource.SourceEnum.messageLicenceExpired, false, string.Empty);
            }
        }

        /// <summary>
        /// Queues a button-2 answer, under the same condition as the button-1 handler above.
        /// </summary>
        public void MessageDialog_Label2Clicked(BELDADEX.UserNotification userNotification)
        {
            if (userNotification.Action == UserNotification.ActionType.Message || userNotification.Action == UserNotification.ActionType.UserButton2Clicked)
            {
                userNotification.Action = UserNotification.ActionType.UserButton2Clicked;
                GUIInterface.Instance.AddUserNotificationToCache(userNotification);
            }
        }

        /// <summary>
        /// Unlike the other two handlers, this one queues the notification even when its action is
        /// left unchanged; only a plain message or a button-2 answer is turned into
        /// UserButton3Clicked.
        /// </summary>
        public void MessageDialog_Label3Clicked(BELDADEX.UserNotification userNotification)
        {
            if (userNotification.Action == UserNotification.ActionType.Message || userNotification.Action == UserNotification.ActionType.UserButton2Clicked)
            {
                userNotification.Action = UserNotification.ActionType.UserButton3Clicked;
            }
            GUIInterface.Instance.AddUserNotificationToCache(userNotification);
        }

        /// <summary>
        /// A dialog that times out triggers no action, and its notification is not queued.
        /// </summary>
        public void MessageDialog_timeOut(BELDADEX.UserNotification userNotification)
        {
        }

        /// <summary>
        /// Called as a dialog closes. It drops the dialog whose notification compares equal with ==
        /// and does not close anything itself.
        /// </summary>
        public void MessageDialog_Closed(BELDADEX.UserNotification userNotification)
        {
            if (formMessageBoxList == null)
            {
                return;
            }

            MessageDialog delMsgBox = null;
            foreach (MessageDialog dlg in formMessageBoxList)
            {
                if (userNotification == dlg.userNotification)
                {
                    delMsgBox = dlg;
                }
            }

            if (delMsgBox != null)
            {
                formMessageBoxList.Remove(delMsgBox);
            }
        }

        internal void SetOLConflictMenuVisible(bool visible)
        {
            miOLConflict.Visible = visible;
        }

        internal void ClearFormMessage()
        {
            this.formMessage = null;
        }

        /// <summary>
        /// Creates the status window on first use and brings an existing, undisposed window to the
        /// front. After it has been disposed, a new window replaces it.
        /// </summary>
        internal void ShowSyncStatus()
        {
            if (fmSyncStatus == null)
            {
                fmSyncStatus = new SyncStatus(this, GUIInterface.Instance.Language);
                fmSyncStatus.Show();
                return;
            }

            if (!fmSyncStatus.IsDisposed)
            {
                fmSyncStatus.BringToFront();
                return;
            }

            fmSyncStatus.Close();
            fmSyncStatus = null;
            fmSyncStatus = new SyncStatus(this, GUIInterface.Instance.Language);
            fmSyncStatus.Show();
        }

        /// <summary>
        /// Closes a visible main dialog. With reopen, MainDialogShow runs afterwards and builds a
        /// new dialog when the closed one has been disposed.
        /// </summary>
        internal void ShowFormMain(bool reopen)
        {
            if (formMain != null && !formMain.IsDisposed && formMain.Visible)
            {
                formMain.Close();
            }

            if (reopen)
            {
                MainDialogShow();
            }
        }

        #region license web form
        /// <summary>
        /// The statistic is recorded and saved even when no form can be shown.
        /// </summary>
        internal void ShowLicenseWebForm(UserNotification userNotification)
        {
            GUIInterface.Instance.InsertStat("license_web_form", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
            GUIInterface.Instance.SaveStats();

            // CustomParameter2 is a ';' list: field 0 is not read, field 1 is base64 content, 2 is
            // width, 3 is height and 4 is the title. For example "x;<base64>;600;450;License"
            // gives a 600×450 minimum size and the title "License". Too few fields, or a width
            // that is not a number, throws and is only logged.
            if (!string.IsNullOrEmpty(userNotification.CustomParameter2))
            {
                try
                {
                    int width = 500;
                    int height = 400;
                    string title = "Syncura";
                    string content = string.Empty;
                    string[] parameters = userNotification.CustomParameter2.Split(new char[] { ';' });
                    content = parameters[1];
                    width = int.Parse(parameters[2]);
                    height = int.Parse(parameters[3]);
                    title = parameters[4];

                    formLicense = new System.Windows.Forms.Form();
                    formLicense.MinimumSize = new System.Drawing.Size(width, height);
                    formLicense.Text = title;
                    System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SyncService));
                    formLicense.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
                    formLicense.Resize += new System.EventHandler(this.formLicense_Resize);
                    formLicense.WindowState = FormWindowState.Normal;
                    formLicense.StartPosition = FormStartPosition.CenterScreen;
                    formLicense.TopMost = true;

                    btDummy = new Button();
                    btDummy.Size = new System.Drawing.Size(80, 23);
                    // Centers the button horizontally 45 px above the bottom edge; a 500-wide form
                    // gives x = 250 − 40 = 210. Its Bottom|Right anchor alone would not keep it
                    // centered, so formLicense_Resize repeats this formula.
                    btDummy.Location = new System.Drawing.Point(formLicense.Width / 2 - btDummy.Width / 2, formLicense.Height - btDummy.Height - 45);
                    btDummy.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringClose);
                    btDummy.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
                    btDummy.Click += new System.EventHandler(this.btDummy_Click);
                    formLicense.Controls.Add(btDummy);

                    wbLicense = new System.Windows.Forms.WebBrowser();
                    wbLicense.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    wbLicense.Location = new System.Drawing.Point(12, 12);
                    wbLicense.MinimumSize = new System.Drawing.Size(20, 20);
                    // The browser fills the form, leaving 30 px of width and the button height
                    // plus 70 px of height for the margins and the button row.
                    wbLicense.Size = new System.Drawing.Size(formLicense.Width - 30, formLicense.Height - btDummy.Height - 70);
                    wbLicense.ScrollBarsEnabled = false;
                    wbLicense.Disposed += new System.EventHandler(this.wbLicense_Disposed);
                    formLicense.Controls.Add(wbLicense);

                    // The content is base64-encoded UTF-8 text; if the decoded text is empty, no
                    // file is written and no form is shown.
                    string html = Encoding.UTF8.GetString(Convert.FromBase64String(content));
                    if (!string.IsNullOrEmpty(html))
                    {
                        // These placeholders are replaced with the current user's name, e-mail and
                        // peer name before the text is saved.
                        html = html.Replace("<username>", GUIInterface.Instance.GetUserName());
                        html = html.Replace("<useremail>", GUIInterface.Instance.GetUserEmail());
                        html = html.Replace("<peername>", GUIInterface.Instance.GetPeerName());
                        licenseTempFile = System.IO.Path.GetTempPath() + "license.tmp";
                        // Content without "<html" (any case) is saved with a .txt extension so the
                        // browser shows it as plain text; for HTML content the "<!--license-->"
                        // marker is removed.
                        if (!html.ToLower().Contains("<html"))
                        {
                            licenseTempFile = System.IO.Path.ChangeExtension(licenseTempFile, ".txt");
                        }
                        else
                        {
                            html = html.Replace("<!--license-->", string.Empty);
                        }

                        FileStream stream = File.OpenWrite(licenseTempFile);
                        StreamWriter writer = new StreamWriter(stream, Encoding.UTF8);
                        writer.Write(html);
                        // Closing the StreamWriter also closes the FileStream underneath, so the
                        // browser can open the file afterwards.
                        writer.Close();

                        wbLicense.Navigate(licenseTempFile);
                        formLicense.Show();
                        formLicense.BringToFront();
                        // TopMost is on while the form first appears and is turned off after
                        // BringToFront, so the form comes up above other windows once but does not
                        // stay on top.
                        formLicense.TopMost = false;
                    }
                }
                catch (Exception ex)
                {
                    GUIInterface.Instance.WriteLog("ShowLicenseWebForm: " + ex.ToString(), true);
                }
            }
        }

        /// <summary>
        /// Deletes the temporary license file once the browser control is disposed; a file that
        /// cannot be deleted is left in place without an error.
        /// </summary>
        private void wbLicense_Disposed(object sender, EventArgs e)
        {
            try
            {
                if (!string.IsNullOrEmpty(licenseTempFile) && File.Exists(licenseTempFile))
                {
                    File.Delete(licenseTempFile);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Recomputes the close button position with the same formula as at creation, keeping it
        /// centered after every resize.
        /// </summary>
        private void formLicense_Resize(object sender, EventArgs e)
        {
            btDummy.Location = new System.Drawing.Point(formLicense.Width / 2 - btDummy.Width / 2, formLicense.Height - btDummy.Height - 45);
        }

        private void btDummy_Click(object sender, EventArgs e)
        {
            formLicense.Close();
        }
        #endregion

        /// <summary>
        /// formMain is used before the try block, so the main dialog must already exist; otherwise
        /// the NullReferenceException reaches the caller, and ProcessUserNotifications logs it. The
        /// wait cursors are reset in finally even when constructing SendMailDialog throws. Nothing
        /// else is done with that instance after it is constructed.
        /// </summary>
        internal void SendReport(string fileName)
        {
            this.Cursor = Cursors.WaitCursor;
            formMain.Cursor = Cursors.WaitCursor;
            try
            {
                GUIInterface.Instance.InsertStat("send_report_clicked", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                GUIInterface.Instance.SaveStats();
                SendMailDialog sendMailDialog = new SendMailDialog(fileName);
            }
            catch (Exception ex)
            {
                GUIInterface.Instance.WriteLog("SendReport: " + ex.ToString(), true);
            }
            finally
            {
                formMain.Cursor = Cursors.Default;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Does nothing until SyncService_Load clears isStarting.
        /// </summary>
        internal void MainDialogShow()
        {
            if (isStarting)
            {
                return;
            }

            // An existing dialog with a handle is reused: a hidden one is restored and shown, and
            // a visible one is restored, raised and activated.
            if (formMain != null && !formMain.IsDisposed && formMain.IsHandleCreated)
            {
                if (!formMain.Visible)
                {
                    formMain.WindowState = FormWindowState.Normal;
                    formMain.Show();
                    return;
                }

                formMain.WindowState = FormWindowState.Normal;
                formMain.BringToFront();
                formMain.Activate();
                return;
            }

            // The guard matters because SetState and DoEvents below can dispatch tray clicks or
            // posted messages that call back into this method.
            if (!IsFormMainLoading)
            {
                IsFormMainLoading = true;
                // A previous dialog that is not yet disposed but has no handle is disposed before
                // it is replaced.
                if (formMain != null && !formMain.IsDisposed)
                {
                    formMain.Dispose();
                }

                formMain = new MainDialog(this);
                // The start tab saved when the form closes decides whether the dialog opens on the
                // file list or on the network list.
                if (GUIInterface.Instance.GetStartTabFiles())
                {
                    formMain.currentProgram = MainDialog.ProgramState.files;
                    formMain.SetState(formMain.currentProgram);
                    // An empty list gets one placeholder row whose second column reads "no
                    // entries".
                    if (formMain.lvFiles.Items.Count == 0)
                    {
                        GlacialComponents.Controls.GLItem item = formMain.lvFiles.Items.Add(string.Empty);
                        item.SubItems[1].Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringNoEntries);
                        formMain.lvFiles.Refresh();
                        Application.DoEvents();
                    }
                }
                else
                {
                    formMain.currentProgram = MainDialog.ProgramState.networks;
                    formMain.SetState(formMain.currentProgram);
                    if (formMain.lvNetworks.Items.Count == 0)
                    {
                        GlacialComponents.Controls.GLItem item = formMain.lvNetworks.Items.Add(string.Empty);
                        item.SubItems[1].Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringNoEntries);
                        formMain.lvFiles.Refresh();
                        Application.DoEvents();
                    }
                }

                formMain.Show();
                formMain.Activate();
                IsFormMainLoading = false;
            }
        }

        /// <summary>
        /// Takes at most one notification per call, and a null notification ends the call. Display
        /// actions open dialogs, button actions carry a user's answer that
        /// MessageDialog_Label*Clicked queued, and the rest adjust the tray icon or the main
        /// dialog. Every exception is logged with the notification text, so one failing
        /// notification does not stop later calls.
        /// </summary>
        public void ProcessUserNotifications()
        {
            UserNotification notification = GUIInterface.Instance.ForwardUserNotification();
            if (notification == null)
            {
                return;
            }

            try
            {
                switch (notification.Action)
                {
                    case UserNotification.ActionType.Message:
                        // The message about creating an OL network is suppressed while the main
                        // dialog is creating a network itself.
                        if (notification.MsgType == UserNotification.MessageType.CreateOLNetwork && formMain != null && formMain.isCreatingNetwork)
                        {
                            break;
                        }
                        ShowMessageBox(notification.MsgType, notification.Message, notification.Buttons, notification.TimerEnabled, notification.TimeVisible, notification.CustomParameter1, notification.CustomParameter2, notification.MessageColor, notification.Modal, notification.NotClosing);
                        break;
                    case UserNotification.ActionType.MessageBox:
                        ShowMessageBox(notification.MsgType, notification.Message, notification.Buttons, notification.TimerEnabled, notification.TimeVisible, notification.CustomParameter1, notification.CustomParameter2, notification.MessageColor, notification.Modal, notification.NotClosing);
                        break;
                    case UserNotification.ActionType.ShowMainForm:
                        MainDialogShow();
                        break;
                    case UserNotification.ActionType.ShowLicenseDialog:
                        MainDialogShow();
                        // CustomParameter1 must name a LicenseDialogType member exactly; otherwise
                        // Enum.Parse throws, and the catch below logs it.
                        formMain.ShowLicenseDialog((LicenseDialogType)Enum.Parse(typeof(LicenseDialogType), notification.CustomParameter1), notification.CustomParameter2);
                        break;
                    case UserNotification.ActionType.CloseOLConflictDialog:
                        if (formShowOLConflict != null)
                        {
                            formShowOLConflict.Close();
                        }
                        formShowOLConflict = null;
                        break;
                    case UserNotification.ActionType.CloseConflictMessage:
                        if (formMessage != null)
                        {
                            formMessage.Close();
                        }
                        formMessage = null;
                        break;
                    case UserNotification.ActionType.SetMainFormState:
                        // If CustomParameter2 is "true", the dialog is opened first. A
                        // CustomParameter1 starting with "online" (any case) sets the title to
                        // product and e-mail, shows the peer name in the status panel and enables
                        // the dialog; any other value is shown as status text and the dialog is
                        // disabled.
                        if (notification.CustomParameter2.ToLower() == "true")
                        {
                            MainDialogShow();
                        }
                        if (formMain == null)
                        {
                            break;
                        }
                        if (notification.CustomParameter1.ToLower().StartsWith("online"))
                        {
                            formMain.Text = GUIInterface.Instance.GetProductName() + " - " + GuiUtilities.FitStringToSize(GUIInterface.Instance.GetUserEmail(), this.Width / 17);
                            formMain.sbStatus.Panels[0].Text = " " + GuiUtilities.FitStringToSize(GUIInterface.Instance.GetPeerName(), formMain.sbStatus.Panels[0].Width / 10);
                            formMain.Enabled = true;
                            break;
                        }
                        formMain.Text = "Syncura";
                        formMain.sbStatus.Panels[0].Text = notification.CustomParameter1;
                        formMain.Enabled = false;
                        break;
                    case UserNotification.ActionType.ShowOLConflictDialog:
                        StartOLConflictDlg();
                        break;
                    case UserNotification.ActionType.ActivateOLConflictDialog:
                        if (formShowOLConflict != null)
                        {
                            formShowOLConflict.Activate();
                        }
                        break;
                    case UserNotification.ActionType.CloseApplication:
                        Close();
                        break;
                    case UserNotification.ActionType.ShowFirstStartAssistant:
                        if (formMain != null)
                        {
                            formMain.ShowFirstStartAssistant();
                        }
                        break;
                    case UserNotification.ActionType.ConnectionStateChanged:
                        // Only the "Connected" state changes the icon and tooltip here; other
                        // states leave the tray as it is and only refresh the main dialog.
                        if (GUIInterface.Instance.GetConnectionStatus() == "Connected")
                        {
                            notifyIcon1.Icon = idIcon;
                            notifyIcon1.Text = FEInterface.GetProductName() + " - " + FEInterface.Language.TransMsg(LanguageKeys.stringConnected);
                            notifyIcon1.Text += GUIInterface.Instance.GetToolTipMessage();
                            GUIInterface.Instance.ConnectionIsOnline();
                        }
                        if (formMain != null)
                        {
                            formMain.RefreshRemainingTimeAndTransferRate();
                        }
                        break;
                    case UserNotification.ActionType.PauseStateChanged:
                        // isPaused is set before PauseSynchronization or ResumeSynchronization
                        // queues this action, so the icon follows the state at the moment the
                        // notification is processed.
                        if (isPaused)
                        {
                            notifyIcon1.Icon = idStopIcon;
                            notifyIcon1.Text = FEInterface.GetProductName() + " - " + FEInterface.Language.TransMsg(LanguageKeys.stringPaused);
                        }
                        else
                        {
                            notifyIcon1.Icon = idIcon;
                            notifyIcon1.Text = FEInterface.GetProductName() + " - " + FEInterface.Language.TransMsg(LanguageKeys.stringConnected);
                            notifyIcon1.Text += GUIInterface.Instance.GetToolTipMessage();
                        }
                        if (formMain != null)
                        {
                            formMain.RefreshRemainingTimeAndTransferRate();
                        }
                        break;
                    case UserNotification.ActionType.ShowFSConflictList:
                        // An open conflict list is only activated; otherwise StartFSConflictDlg
                        // builds a new one.
                        if (formShowFSConflictList != null)
                        {
                            formShowFSConflictList.Activate();
                            break;
                        }
                        StartFSConflictDlg();
                        break;
                    case UserNotification.ActionType.ShowFSConflict:
                        if (formShowFSConflictList != null)
                        {
                            // The list is hidden first so that the single-conflict dialog does not
                            // open behind it.
                            formShowFSConflictList.Hide();
                        }
                        StartFSConflict(notification.CustomParameter1);
                        break;
                    case UserNotification.ActionType.OpenSupportPage:
                        MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.landingpage_support, BELDADEX.UserActionSource.SourceEnum.messageSupport, false, string.Empty);
                        break;
                    case UserNotification.ActionType.ShowNetworkFolder:
                        if (formMain != null)
                        {
                            formMain.ShowNetworkFolder(notification.CustomParameter1, notification.CustomParameter2);
                        }
                        break;
                    case UserNotification.ActionType.RemoveMessage:
                        RemoveMessageBox(notification.MsgType, notification.CustomParameter1, notification.CustomParameter2);
                        break;
                    case UserNotification.ActionType.UnpermittedFSOperation:
                        ShowUnpermittedFSOperations();
                        break;
                    case UserNotification.ActionType.UnpermittedOLOperation:
                        ShowUnpermittedOLOperations();
                        break;
                    case UserNotification.ActionType.UserButton1Clicked:
                        switch (notification.MsgType)
                        {
                            case UserNotification.MessageType.LicenseWebForm:
                                GUIInterface.Instance.WriteLog("ProcessUserNotifications: license web form", false);
                                ShowLicenseWebForm(notification);
                                break;
                            case UserNotification.MessageType.CrashReport:
                                GUIInterface.Instance.WriteLog("ProcessUserNotifications: send crash report", false);
                                SendReport(notification.CustomParameter1);
                                break;
                            case UserNotification.MessageType.ErrorReport:
                                GUIInterface.Instance.WriteLog("ProcessUserNotifications: send error report", false);
                                SendReport(notification.CustomParameter1);
                                break;
                            case UserNotification.MessageType.UserActionConflictRequest:
                                GUIInterface.Instance.WriteLog("ProcessUserNotifications: conflict request", false);
                                // The reference is dropped before StartOLConflictDlg runs, since
                                // that method would otherwise close the same message again.
                                ClearFormMessage();
                                StartOLConflictDlg();
                                break;
                            case UserNotification.MessageType.NetworkRequest:
                                GUIInterface.Instance.WriteLog("ProcessUserNotifications: network request", false);
                                GUIInterface.Instance.WriteTrace("ProcessUserNotifications: show main dialog", false);
                                MainDialogShow();
                                GUIInterface.Instance.WriteTrace("ProcessUserNotifications: open network '" + notification.CustomParameter1 + "'", false);
                                formMain.OpenNetwork(notification.CustomParameter1);
                                break;
                            case UserNotification.MessageType.Invitation:
                                GUIInterface.Instance.WriteLog("ProcessUserNotifications: invitation", false);
                                GUIInterface.Instance.WriteTrace("ProcessUserNotifications: show main dialog", false);
                                MainDialogShow();
                                GUIInterface.Instance.WriteTrace("ProcessUserNotifications: join network '" + notification.CustomParameter1 + "'", false);
                                GuiCacheNetwork network = formMain.JoinNetwork(notification.CustomParameter1);
                                break;
                            case UserNotification.MessageType.UpdateAvailable:
                                GUIInterface.Instance.WriteLog("ProcessUserNotifications: update", false);
                                // An update needs the main dialog, so it is created first when
                                // missing; CustomParameter2 is passed to the download.
                                if (formMain == null)
                                {
                                    MainDialogShow();
                                }
                                formMain.DownloadUpdate(notification.CustomParameter2);
                                break;
                            case UserNotification.MessageType.DuplicateFileLocationRequest:
                                if (formMain != null)
                                {
                                    // During the import the main dialog and the tray entries are
                                    // disabled so that no other action can start, and they are
                                    // enabled again afterwards.
                                    formMain.Enabled = false;
                                }
                                EnableMainMenuItems(false);
                                GUIInterface.Instance.ImportAdditionalFolders(notification.CustomParameter1, this);
                                EnableMainMenuItems(true);
                                if (formMain != null)
                                {
                                    formMain.Enabled = true;
                                }
                                break;
                            case UserNotification.MessageType.CreateOLNetwork:
                                GUIInterface.Instance.WriteTrace("ProcessUserNotifications: create Outlook network", false);
                                if (formMain != null)
                                {
                                    formMain.Enabled = false;
                                }
                                GUIInterface.Instance.CreateDataForOLNetwork(notification.CustomParameter1, this);
                                if (formMain != null)
                                {
                                    formMain.Enabled = true;
                                }
                                break;
                            default:
                                break;
                        }
                        break;
                    case UserNotification.ActionType.UserButton2Clicked:
                        switch (notification.MsgType)
                        {
                            case UserNotification.MessageType.CrashReport:
                                // Button 2 on a crash or error report restarts the application
                                // instead of sending the report.
                                RestartApplication();
                                break;
                            case UserNotification.MessageType.ErrorReport:
                                RestartApplication();
                                break;
                            case UserNotification.MessageType.UserActionConflictRequest:
                                ClearFormMessage();
                                // Postponing a conflict leaves the tray entry visible, so the user
                                // can solve it later through miOLConflict_Click.
                                SetOLConflictMenuVisible(true);
                                break;
                            case UserNotification.MessageType.Invitation:
                                GUIInterface.Instance.DeclineInvitation(notification.CustomParameter1);
                                break;
                            case UserNotification.MessageType.UpdateAvailable:
                                GUIInterface.Instance.ShowChangeLog();
                                break;
                            default:
                                break;
                        }
                        break;
                    case UserNotification.ActionType.UserButton3Clicked:
                        if (notification.MsgType == UserNotification.MessageType.UserActionConflictRequest)
                        {
                            ClearFormMessage();
                            SetOLConflictMenuVisible(true);
                        }
                        break;
                    case UserNotification.ActionType.None:
                        break;
                    default:
                        // Unknown actions are logged as errors with the notification text.
                        GUIInterface.Instance.WriteLog("ProcessUserNotifications: unknown action " + notification.Message, true);
                        break;
                }
            }
            catch (Exception ex)
            {
                GUIInterface.Instance.WriteLog("ProcessUserNotifications: " + notification.Message + ": " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// rundll32 with url.dll's FileProtocolHandler hands the URL to the default handler for its
        /// scheme; the executable path is built from the application's startup folder.
        /// </summary>
        internal void OpenUrl(string url)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo(Path.Combine(Application.StartupPath, "rundll32.exe"));
            startInfo.Arguments = "url.dll,FileProtocolHandler " + url;
            Process.Start(startInfo);
        }

        /// <summary>
        /// Finds the window by exact title and posts the string as WM_INTERPROCESS_MESSAGE. An
        /// empty title or message, or no window found, sends nothing, and exceptions are swallowed
        /// so the forwarding process simply exits.
        /// </summary>
        private static void SendStringToWindow(string windowTitle, string message)
        {
            BuildString builder = new BuildString();
            int handle = 0;
            try
            {
                if (windowTitle != string.Empty)
                {
                    handle = Win32IO.FindWindow(null, windowTitle);
                }

                if (handle != 0 && message != string.Empty)
                {
                    builder.PostString(handle, WM_INTERPROCESS_MESSAGE, 0, message);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Enables or disables only the two entries that open windows; Exit is controlled
        /// separately by EnableExit.
        /// </summary>
        internal void EnableMainMenuItems(bool enable)
        {
            miShowMain.Enabled = enable;
            miSyncStatus.Enabled = enable;
        }

        /// <summary>
        /// The order matters: the form is hidden, tray icons are loaded, and the paths are
        /// published to MiscIO and BELVITOR.FileIO before this method first uses GUIInterface; the
        /// start action is then applied. Errors in this first block are only logged, and loading
        /// continues.
        /// </summary>
        private void SyncService_Load(object sender, System.EventArgs e)
        {
            try
            {
                MiscIO.FormatForWinXP(this, true);
                this.Visible = false;
                if (!startedByService)
                {
                    Opacity = 0d;
                }

                System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(SyncService));
                // Tray icons come from embedded resources; ProcessUserNotifications swaps between
                // them on connection and pause changes.
                idIcon = new Icon(this.GetType(), "connected.ico");
                idBusyIcon = new Icon(this.GetType(), "busy.ico");
                idStopIcon = new Icon(this.GetType(), "paused.ico");
                resources.ReleaseAllResources();

                MiscIO.startedByService = startedByService;
                MiscIO.ApplicationPath = MiscIO.GetAppPath();
                BELVITOR.FileIO.ApplicationPath = MiscIO.ApplicationPath;
                MiscIO.ConfigFilePath = MiscIO.GetConfigPath();
                BELVITOR.FileIO.ConfigFilePath = MiscIO.ConfigFilePath;
                // AppDataPath is the parent of the configuration file's folder, the same place
                // Main uses for the notification folder.
                MiscIO.AppDataPath = Directory.GetParent(System.IO.Path.GetDirectoryName(MiscIO.ConfigFilePath)).ToString();
                BELVITOR.FileIO.AppDataPath = MiscIO.AppDataPath;

                string tempPath = MiscIO.AppDataPath + "\\Temp";
                if (!Directory.Exists(tempPath))
                {
                    Directory.CreateDirectory(tempPath);
                }

                GUIInterface.ExpandSyncuraRessources();

                if (startAction.ToLower().StartsWith(".setserver:") || startAction.ToLower().StartsWith(".server:"))
                {
                    // ".server:host.local:8443" splits into [".server", "host.local", "8443"],
                    // giving that host and port. ".server:" alone, or a blank part, keeps the
                    // built-in host and port 443.
                    string[] parts = startAction.Split(new char[] { ':' });
                    string server = "sync.example";
                    string port = "443";
                    if (parts.Length > 1 && !string.IsNullOrEmpty(parts[1].Trim()))
                    {
                        server = parts[1];
                    }
                    if (parts.Length > 2 && !string.IsNullOrEmpty(parts[2].Trim()))
                    {
                        port = parts[2];
                    }
                    GUIInterface.Instance.WriteTrace("SetServerInDatabase: " + server + ": " + port, false);
                    GUIInterface.Instance.SetServerInDatabase(server, port);
                }

                // The start action is handed to GUIInterface before FEInterface is cached.
                GUIInterface.strAction = startAction;
                FEInterface = GUIInterface.Instance;

                if (startedByService)
                {
                    GUIInterface.Instance.StartedByService = true;
                }
                else
                {
                    GUIInterface.Instance.StartedByService = false;
                }

                // A file-sharing license hides the OL features; any other license shows them.
                if (GUIInterface.Instance.License.IsFileSharing)
                {
                    GUIInterface.Instance.SetSettingForHideOutlook(true);
                }
                else
                {
                    GUIInterface.Instance.SetSettingForHideOutlook(false);
                }
            }
            catch (Exception ex)
            {
                GUIInterface.Instance.WriteLog("SyncService_Load: " + ex.ToString(), true);
            }

            // After the mismatch message, a close is requested and the form is closed; the finally
            // block always ends the process with exit code 12, even when showing the message
            // failed, so nothing below runs.
            if (versionMismatch)
            {
                try
                {
                    string message = GUIInterface.Instance.Language.TransMsg(LanguageKeys.messageVersionMismatch);
                    BELLEBEX.FrmMessage frmMessage = new BELLEBEX.FrmMessage();
                    frmMessage.LinkLanguageKey = LanguageKeys.landingpage_download;
                    frmMessage.LinkSource = BELDADEX.UserActionSource.SourceEnum.messageVersionMismatch;
                    // The link text sits between two "<link>" tags. For "Go <link>here<link> now",
                    // start is 3 and end is 13; after both tags are removed the link starts at 3
                    // with length 13 − 3 − 6 = 4, which is "here".
                    int start = message.IndexOf("<link>");
                    int end = message.LastIndexOf("<link>");
                    message = message.Replace("<link>", string.Empty);
                    frmMessage.llMessage.Text = message;
                    if (start != -1 && end != -1 && start < end)
                    {
                        frmMessage.llMessage.LinkArea = new LinkArea(start, end - start - 6);
                    }
                    frmMessage.llMessage.Visible = true;
                    frmMessage.btn1.Visible = false;
                    frmMessage.btn2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringOk);
                    frmMessage.btn3.Visible = false;
                    string caption = "Syncura - " + GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringVersionMismatchTitle);
                    frmMessage.Text = caption;
                    frmMessage.ShowDialog();
                    GUIInterface.IsAppCloseRequested = true;
                    Thread.Sleep(1000);
                    Close();
                }
                catch (Exception ex)
                {
                    GUIInterface.Instance.WriteLog("SyncService error: " + ex.ToString(), true);
                }
                finally
                {
                    System.Environment.Exit(12);
                }
            }

            // Localized menu texts; contextMenu1_Popup sets them again each time the menu opens.
            miExit.Text = FEInterface.Language.TransMsg(LanguageKeys.menuExit);
            miSyncStatus.Text = FEInterface.Language.TransMsg(LanguageKeys.menuSyncStatus);
            miLoadControl.Text = FEInterface.Language.TransMsg(LanguageKeys.menuBandwidth);
            miUploadInfo.Text = FEInterface.Language.TransMsg(LanguageKeys.menuUpload) + ": -";
            miDownloadInfo.Text = FEInterface.Language.TransMsg(LanguageKeys.menuDownload) + ": -";
            miAutomaticLoadControl.Text = FEInterface.Language.TransMsg(LanguageKeys.menuAutomaticLoadControl);
            miUploadLimit.Text = FEInterface.Language.TransMsg(LanguageKeys.menuUploadLimit);
            miDownloadLimit.Text = FEInterface.Language.TransMsg(LanguageKeys.menuDownloadLimit);
            miPause.Text = FEInterface.Language.TransMsg(LanguageKeys.menuPause);
            miPauseStatus.Text = FEInterface.Language.TransMsg(LanguageKeys.menuPaused);
            miResume.Text = FEInterface.Language.TransMsg(LanguageKeys.menuResume);
            notifyIcon1.Text = FEInterface.GetProductName() + " - " + FEInterface.Language.TransMsg(LanguageKeys.stringNotConnected);
            miShowMain.Text = FEInterface.Language.TransMsg(LanguageKeys.menuShowMainWindow);
            miOLConflict.Text = FEInterface.Language.TransMsg(LanguageKeys.menuSolveOLConflict);
            label1.Text = FEInterface.Language.TransMsg(LanguageKeys.stringSynchronizing);

            try
            {
                // If the load control cannot be created, the error is logged and the bandwidth
                // menu stays disabled, because Enabled is set only after success.
                loadControlPro = new LoadControl.LoadControl(GUIInterface.Instance);
                loadControlPro.AutomaticLoadControl = GUIInterface.Instance.GetAutomaticLoadControl;
                miLoadControl.Enabled = true;
            }
            catch (Exception ex)
            {
                GUIInterface.Instance.WriteLog("SyncService_Load: " + ex.ToString(), true);
            }

            // Home and Pro licenses hide the bandwidth menu completely, even when the load control
            // was created.
            if (GUIInterface.Instance.License.IsHome || GUIInterface.Instance.License.IsPro)
            {
                miLoadControl.Enabled = false;
                miLoadControl.Visible = false;
            }

            if (!GUIInterface.Instance.GetShowAutomaticLoadControl)
            {
                miAutomaticLoadControl.Enabled = false;
                miAutomaticLoadControl.Visible = false;
            }

            // There are sixteen entries in bytes per second, in descending order; for example "10
            // MB/s" is 10,000,000. The first entry is a placeholder that miLoadControl_Select
            // replaces with the interface maximum each time the menu opens.
            loadControlItems.Add(new BandwidthItem(int.MaxValue, "unbegrenzt"));
            loadControlItems.Add(new BandwidthItem(10000000, "10 MB/s"));
            loadControlItems.Add(new BandwidthItem(1000000, "1 MB/s"));
            loadControlItems.Add(new BandwidthItem(500000, "500 kB/s"));
            loadControlItems.Add(new BandwidthItem(200000, "200 kB/s"));
            loadControlItems.Add(new BandwidthItem(100000, "100 kB/s"));
            loadControlItems.Add(new BandwidthItem(50000, "50 kB/s"));
            loadControlItems.Add(new BandwidthItem(20000, "20 kB/s"));
            loadControlItems.Add(new BandwidthItem(1000, "1 kB/s"));
            loadControlItems.Add(new BandwidthItem(500, "500 B/s"));
            loadControlItems.Add(new BandwidthItem(200, "200 B/s"));
            loadControlItems.Add(new BandwidthItem(100, "100 B/s"));
            loadControlItems.Add(new BandwidthItem(50, "50 B/s"));
            loadControlItems.Add(new BandwidthItem(20, "20 B/s"));
            loadControlItems.Add(new BandwidthItem(10, "10 B/s"));
            loadControlItems.Add(new BandwidthItem(5, "5 B/s"));

            if (startAction == ".kUnitTesting-DeleteRunTimeDiagnostics")
            {
                GUIInterface.Instance.RequestDiagnosticsDialog();
            }

            // Stores user SID, WLAN details and service settings on a worker thread; when started
            // by the service the worker does nothing.
            backgroundWorkerStore.RunWorkerAsync();

            try
            {
                FEInterface.SetStartWithWindows(FEInterface.GetSettingForStartWithWindows());
                if (GUIInterface.Instance.IsDebugVisible())
                {
                    miDebug.Visible = true;
                    miSeparatorExit.Visible = true;
                }
                else
                {
                    miDebug.Visible = false;
                    miSeparatorExit.Visible = false;
                }

                // isStarting is cleared only after the form is hidden; from here on MainDialogShow
                // works, including the calls below.
                this.Hide();
                isStarting = false;

                if (startAction == ".connect")
                {
                    GUIInterface.Instance.InvitationFileClicked();
                }

                if (startAction.StartsWith(".protocol"))
                {
                    // startAction has the form ".protocol;<link>", and element 1 after splitting
                    // on ';' is the link.
                    string link = startAction.Split(new char[] { ';' })[1];
                    GUIInterface.Instance.SntProtocolLinkClicked(link);
                }

                if (startAction.ToLower().StartsWith(".script;") || startAction.ToLower().StartsWith(".hide;"))
                {
                    // A bare file name is resolved against the startup folder, so "job.txt"
                    // becomes "<startup>\job.txt". A missing file is skipped silently, and ".hide"
                    // anywhere in the action runs the script invisibly.
                    string file = startAction.Split(new char[] { ';' })[1];
                    if (!file.Contains(Path.DirectorySeparatorChar.ToString()))
                    {
                        file = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + file;
                    }
                    if (File.Exists(file))
                    {
                        if (startAction.ToLower().Contains(".hide"))
                        {
                            External_StartScript(file, true);
                        }
                        else
                        {
                            External_StartScript(file, false);
                        }
                    }
                }

                UpdateGuiInterfaceBinaries();
                GUIInterface.Instance.WriteTrace("SyncService_Load: started", false);
                GUIInterface.Instance.WriteTrace("SyncService_Load: start action " + startAction.Trim(), false);

                // An unknown user gets the main dialog, the first-start assistant and, if
                // DialogTypeAtStartup returns one, a license dialog.
                if (FEInterface.isUnknownUser)
                {
                    MainDialogShow();
                    bool unknownUser = FEInterface.isUnknownUser;
                    if (unknownUser)
                    {
                        formMain.ShowFirstStartAssistant();
                    }
                    LicenseDialogType dialogType = GUIInterface.Instance.License.DialogTypeAtStartup(startAction, unknownUser);
                    if (dialogType != LicenseDialogType.None)
                    {
                        formMain.ShowLicenseDialog(dialogType, string.Empty);
                    }
                }
            }
            catch (Exception ex)
            {
                GUIInterface.Instance.WriteLog("SyncService_Load: " + ex.ToString(), true);
                string message = FEInterface.Language.TransMsg(LanguageKeys.messageStartupError);
                // Startup failures produce an error-report message with a send-report button;
                // clicking it leads to SendReport through ProcessUserNotifications.
                ShowMessageBox(UserNotification.MessageType.ErrorReport, message, UserNotification.NotificationButtons.SendReport, false, 0, message, string.Empty, Color.Black, false, false);
            }
            finally
            {
                // The timer is created even after startup errors and ticks every 500 ms, but it is
                // left disabled when started by the service. Initialization is marked finished and
                // the tray entries are enabled in every case.
                FormTimer = new System.Windows.Forms.Timer();
                FormTimer.Interval = 500;
                FormTimer.Tick += new EventHandler(FormTimer_Tick);
                if (startedByService)
                {
                    FormTimer.Enabled = false;
                }
                else
                {
                    FormTimer.Enabled = true;
                }
                inInitialization = false;
                EnableMainMenuItems(true);
                GUIInterface.Instance.WriteTrace("SyncService_Load: finished", false);
            }

            try
            {
                MiscIO.SaveMemory();
            }
            catch
            {
                // A failure in SaveMemory is only reported in a plain message box.
                System.Windows.Forms.MessageBox.Show("SaveMemory failed");
            }
        }

        #region additional methods
        /// <summary>
        /// Registered only when not started by the service. UI-thread exceptions go to ShowError;
        /// if that throws too, a message box shows the exception and the process ends with exit
        /// code 8.
        /// </summary>
        private static void Gui_ThreadException(object sender, ThreadExceptionEventArgs e)
        {
            try
            {
                GUIInterface.Instance.ShowError(e.Exception);
            }
            catch
            {
                string content = ".SyncService ";
                System.Windows.Forms.MessageBox.Show(content + e.Exception.ToString(), "Syncura");
                System.Environment.Exit(8);
            }
        }

        /// <summary>
        /// The exception is passed to ShowError; if that throws too, the process ends with exit
        /// code 9, and a message box appears first only when not started by the service.
        /// </summary>
        private static void Gui_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            Exception ex = (Exception)e.ExceptionObject;

            try
            {
                GUIInterface.Instance.ShowError(ex);
            }
            catch
            {
                if (!startedByService)
                {
                    System.Windows.Forms.MessageBox.Show(".SyncService " + ex.ToString(), "Syncura");
                }

                System.Environment.Exit(9);
            }
        }

        /// <summary>
        /// Closing is never cancelled here. The start tab is saved, the backend is asked to close,
        /// a busy load-control worker is stopped, and SID, WLAN details and settings are stored
        /// synchronously, the same three calls as backgroundWorkerStore but also when started by
        /// the service. Errors are only logged.
        /// </summary>
        private void SyncService_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                GUIInterface.Instance.WriteTrace(".SyncService_Closing", false);
                if (formMain != null)
                {
                    if (formMain.currentProgram == MainDialog.ProgramState.files)
                    {
                        GUIInterface.Instance.SaveStartTab(true);
                    }
                    else
                    {
                        GUIInterface.Instance.SaveStartTab(false);
                    }
                }

                GUIInterface.Instance.WriteTrace(".SyncService_Closing_requested", false);
                GUIInterface.Instance.RequestClose();
                GUIInterface.Instance.Closed();

                if (loadControlPro != null && loadControlPro.worker != null && loadControlPro.worker.IsBusy)
                {
                    loadControlPro.Stop();
                }

                GUIInterface.Instance.StoreUserSID();
                GUIInterface.Instance.StoreWlanDetails();
                GUIInterface.Instance.StoreSettingsForService();

                GUIInterface.Instance.WriteTrace(".SyncService_Closing_ended", false);
            }
            catch (Exception ex)
            {
                GUIInterface.Instance.WriteLog("SyncService error: " + ex.ToString(), true);
            }
        }

        private void ShowClickToRunWarning(string outlookPath)
        {
            try
            {
                // The warning appears only when a click-to-run installation is detected for the
                // given path; the statistic is recorded only after the dialog has been shown.
                if (GUIInterface.Instance.IsClickToRunOutlookInstalled(outlookPath))
                {
                    BELLEBEX.FrmMessage frmMessage = new BELLEBEX.FrmMessage();
                    frmMessage.Size = new System.Drawing.Size(575, 180);
                    frmMessage.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringWarning);
                    frmMessage.llMessage.Visible = false;
                    frmMessage.label1.Visible = false;
                    frmMessage.btn1.Visible = false;
                    frmMessage.btn3.Visible = false;
                    frmMessage.btn2.Visible = true;
                    frmMessage.btn2.Location = new System.Drawing.Point(frmMessage.Width / 2 - 39, frmMessage.btn2.Location.Y);
                    frmMessage.btn2.Size = new System.Drawing.Size(75, frmMessage.btn2.Size.Height);
                    frmMessage.btn2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
                    frmMessage.btn2.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringOk);

                    CustomLabel customLabel = new CustomLabel();
                    customLabel.Location = new System.Drawing.Point(20, 20);
                    customLabel.Size = new System.Drawing.Size(frmMessage.Size.Width - 30, frmMessage.Size.Height / 3);
                    customLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    customLabel.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.messageClickToRunOutlook);
                    frmMessage.Controls.Add(customLabel);

                    LinkLabel linkLabel = new LinkLabel();
                    linkLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(lkClickToRun_LinkClicked);
                    linkLabel.Location = new System.Drawing.Point(20, frmMessage.Height / 2 - 10);
                    linkLabel.Size = new System.Drawing.Size(frmMessage.Size.Width - 30, frmMessage.Size.Height / 3);
                    linkLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
                    string strLink = GUIInterface.Instance.Language.TransMsg(LanguageKeys.messageClickToRunOutlookLink);
                    // The link area is computed with the same two-tag rule as the version mismatch
                    // message in SyncService_Load.
                    int start = strLink.IndexOf("<link>");
                    int end = strLink.LastIndexOf("<link>");
                    strLink = strLink.Replace("<link>", string.Empty);
                    linkLabel.Text = strLink;
                    if (start != -1 && end != -1 && start < end)
                    {
                        linkLabel.LinkArea = new LinkArea(start, end - start - 6);
                    }
                    frmMessage.Controls.Add(linkLabel);

                    frmMessage.StartPosition = FormStartPosition.CenterScreen;
                    frmMessage.TopLevel = true;
                    frmMessage.TopMost = true;
                    frmMessage.Select();
                    frmMessage.Focus();
                    frmMessage.BringToFront();
                    frmMessage.ShowDialog();

                    GUIInterface.Instance.InsertStat("click_to_run_warning", "true");
                    GUIInterface.Instance.SaveStats();
                }
            }
            catch (Exception ex)
            {
                GUIInterface.Instance.WriteLog("ShowClickToRunWarning: " + ex.ToString(), true);
            }
        }

        private void lkClickToRun_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            MiscIO.LaunchTrackingUrl(GUIInterface.Instance.Language, LanguageKeys.landingpage_clickToRun, BELDADEX.UserActionSource.SourceEnum.messageClickToRun, false, string.Empty);
        }

        /// <summary>
        /// Keeps two copies of the interface library in step: the copy with the higher file version
        /// overwrites the other, and nothing happens when the versions are equal or either file is
        /// missing. A failed copy, for example when a file is in use, is ignored.
        /// </summary>
        private void UpdateGuiInterfaceBinaries()
        {
            string srcPath = GUIInterface.Instance.GetBinDir();

            string bin1 = srcPath + System.IO.Path.DirectorySeparatorChar.ToString() + "SYDERAInterface.dll";
            string bin2 = GUIInterface.Instance.GetBinDir() + System.IO.Path.DirectorySeparatorChar.ToString() + "SYDERAInterfaceAlt.dll";

            if (File.Exists(bin1) && File.Exists(bin2))
            {
                FileVersionInfo info1 = FileVersionInfo.GetVersionInfo(bin1);
                // Commas in the version resource are turned into dots so that Version can parse
                // them; "2,1,0,5" becomes 2.1.0.5.
                Version version1 = new Version(info1.FileVersion.Replace(",", "."));
                FileVersionInfo info2 = FileVersionInfo.GetVersionInfo(bin2);
                Version version2 = new Version(info2.FileVersion.Replace(",", "."));
                if (version1 > version2)
                {
                    try
                    {
                        File.Copy(bin1, bin2, true);
                    }
                    catch
                    {
                    }
                }
                else if (version1 < version2)
                {
                    try
                    {
                        File.Copy(bin2, bin1, true);
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Handles strings forwarded by a second process through WM_INTERPROCESS_MESSAGE. A
        /// protocol link is passed whole, unlike the startup path where the ".protocol;" prefix is
        /// stripped, and script files are resolved as in SyncService_Load.
        /// </summary>
        private void External_Start(string data)
        {
            if (data.ToLower().StartsWith(".syncprotocol:"))
            {
                GUIInterface.Instance.SntProtocolLinkClicked(data);
            }

            if (data.ToLower().StartsWith(".script;") || data.ToLower().StartsWith(".hide;"))
            {
                string file = data.Split(new char[] { ';' })[1];
                if (!file.Contains(Path.DirectorySeparatorChar.ToString()))
                {
                    file = System.Windows.Forms.Application.StartupPath + Path.DirectorySeparatorChar + file;
                }
                if (File.Exists(file))
                {
                    if (data.ToLower().Contains(".hide"))
                    {
                        External_StartScript(file, true);
                        return;
                    }
                    External_StartScript(file, false);
                }
            }
        }

        private void External_StartScript(string scriptName, bool invisible)
        {
            GUIInterface.Instance.StartScriptProcessor(scriptName, invisible);
        }

        /// <summary>
        /// The new process starts with ".start", so its Main sees StartFromSetup: it posts WM_CLOSE
        /// to this instance, kills it if it is still running after about 5 seconds, and then runs
        /// fresh. WaitForInputIdle waits until the new process's message loop is idle; failures are
        /// logged.
        /// </summary>
        private void RestartApplication()
        {
            try
            {
                string prog = System.Windows.Forms.Application.ExecutablePath;
                string para = ".start";
                Process myProcess = new System.Diagnostics.Process();
                myProcess.StartInfo = new System.Diagnostics.ProcessStartInfo(prog, para);
                myProcess.Start();
                myProcess.WaitForInputIdle();
            }
            catch (Exception ex)
            {
                GUIInterface.Instance.WriteLog("RestartApplication: " + ex.ToString(), true);
            }
        }
        #endregion

        #region controlmethods
        private void StartOLConflictDlg()
        {
            // formShowOLConflict is non-null only until ShowRequests below returns, so a request
            // that arrives during that time just activates the open dialog.
            if (formShowOLConflict != null)
            {
                formShowOLConflict.Activate();
                return;
            }

            string param = GUIInterface.Instance.GetOLConflictData();
            if (param == null || param == string.Empty)
            {
                System.Windows.Forms.MessageBox.Show(GUIInterface.Instance.Language.TransMsg(LanguageKeys.messageOlConflict), GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringError), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            XmlDocument doc = new XmlDocument();
            try
            {
                // The expected XML: the root holds an element with a ".network" attribute, whose
                // child must have exactly two children, one per side, each with .user, .email,
                // .computer and .olfolder attributes. A missing attribute throws and is logged by
                // the catch below.
                doc.LoadXml(param);
                string network = doc.SelectSingleNode("/*/*").Attributes.GetNamedItem(".network").Value.ToString();
                XmlNode nodes = doc.SelectSingleNode("/*/*/*");

                if (nodes.ChildNodes.Count != 2)
                {
                    GUIInterface.Instance.WriteLog(".SyncService: --> OLCONFLICT ERROR: " + param, true);
                    return;
                }

                string user1 = nodes.ChildNodes[0].Attributes.GetNamedItem(".user").Value.ToString();
                string email1 = nodes.ChildNodes[0].Attributes.GetNamedItem(".email").Value.ToString();
                string comp1 = nodes.ChildNodes[0].Attributes.GetNamedItem(".computer").Value.ToString();
                string folder1 = nodes.ChildNodes[0].Attributes.GetNamedItem(".olfolder").Value.ToString();

                string user2 = nodes.ChildNodes[1].Attributes.GetNamedItem(".user").Value.ToString();
                string email2 = nodes.ChildNodes[1].Attributes.GetNamedItem(".email").Value.ToString();
                string comp2 = nodes.ChildNodes[1].Attributes.GetNamedItem(".computer").Value.ToString();
                string folder2 = nodes.ChildNodes[1].Attributes.GetNamedItem(".olfolder").Value.ToString();

                // Any pending conflict request message is closed, since this dialog takes its
                // place.
                if (formMessage != null)
                {
                    formMessage.Close();
                    formMessage = null;
                }

                // The tray entry is hidden while the conflict is handled; afterwards its
                // visibility follows the result of UserSolvedOLConflict.
                SetOLConflictMenuVisible(false);

                int res = 0;
                // The user is asked only when no answer is remembered and automatic solving is
                // off. A positive answer with "remember" ticked is stored with a time stamp and
                // reused for up to 15 minutes.
                if (GetStartActionPending() && !GUIInterface.Instance.GetSettingForAutomaticConflictSolution())
                {
                    formShowOLConflict = new ControlShowOLConflict(this, network, folder1, user1, email1, comp1, folder2, user2, email2, comp2);
                    res = formShowOLConflict.ShowRequests();
                    if (res > 0 && formShowOLConflict.IsRememberChoice)
                    {
                        lastPreferredConflictSolution = res;
                        lastPreferredConflictSolutionStamp = DateTime.Now;
                    }
                    formShowOLConflict = null;
                }
                else
                {
                    // Automatic solving always uses answer 1; otherwise the still-valid remembered
                    // answer is used.
                    if (GUIInterface.Instance.GetSettingForAutomaticConflictSolution())
                    {
                        lastPreferredConflictSolution = 1;
                    }
                    res = lastPreferredConflictSolution;
                }

                bool isOLConflict = GUIInterface.Instance.UserSolvedOLConflict(res);
                SetOLConflictMenuVisible(isOLConflict);
            }
            catch (Exception e1)
            {
                GUIInterface.Instance.WriteLog(".SyncService: --> StartOLConflictDlg ERROR: " + e1.ToString(), true);
            }
        }

        private void StartFSConflictDlg()
        {
            string conflictData = GUIInterface.Instance.GetAllFSConflictData();

            if (conflictData == string.Empty)
            {
                GUIInterface.Instance.WriteLog(".SyncService: --> StartFSConflict ERROR: No data", false);
                return;
            }

            bool newboxes = false;
            if (formShowFSConflictList == null)
            {
                formShowFSConflictList = new ControlShowFSConflictList();
                newboxes = true;
            }

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(conflictData);
            XmlNodeList nodes = doc.SelectNodes("/*/network");
            // Without conflict nodes the method returns before showing anything.
            if (nodes.Count == 0)
            {
                GUIInterface.Instance.WriteLog(".SyncService: --> FSCONFLICT ERROR: No conflict nodes", false);
                return;
            }

            formShowFSConflictList.listView1.BeginUpdate();
            foreach (XmlNode node in nodes)
            {
                string id = node.Attributes.GetNamedItem("folderid").Value.ToString();
                string network = node.Attributes.GetNamedItem("network").Value.ToString();
                string folder = node.Attributes.GetNamedItem("folder").Value.ToString();
                // Only the exact text "true" marks a row; such rows are drawn bold and 2 points
                // larger.
                bool attention = (node.Attributes.GetNamedItem("attention").Value == "true");

                ListViewItem itemn = new ListViewItem(network);
                itemn.SubItems.Add(folder);

                if (attention)
                {
                    itemn.Font = new Font(itemn.Font.Name, itemn.Font.Size + 2f, FontStyle.Bold);
                }

                // The folder id travels in the row's Tag, so a selected row can be mapped back to
                // its conflict.
                itemn.Tag = id;
                formShowFSConflictList.listView1.Items.Add(itemn);
            }

            formShowFSConflictList.listView1.EndUpdate();

            if (newboxes)
            {
                formShowFSConflictList.ShowDialog(this);
            }
            else
            {
                formShowFSConflictList.Activate();
            }

            formShowFSConflictList = null;
        }

        private void StartFSConflict(string data)
        {
            try
            {
                string conflict = GUIInterface.Instance.GetFSConflictData(data);
                if (conflict == string.Empty)
                {
                    GUIInterface.Instance.WriteLog(".SyncService: --> StartFSConflict ERROR: No data", false);
                    return;
                }

                XmlDocument doc = new XmlDocument();
                doc.LoadXml(conflict);
                XmlNode node = doc.SelectSingleNode("/*/network");
                string id = node.Attributes.GetNamedItem("folderid").Value.ToString();
                string name = node.Attributes.GetNamedItem("network").Value.ToString();
                string olFolder = node.Attributes.GetNamedItem("olfolder").Value.ToString();
                string folder = node.Attributes.GetNamedItem("folder").Value.ToString();
                string computer = node.Attributes.GetNamedItem("computer").Value.ToString();
                string folder2 = node.Attributes.GetNamedItem("clientfolder").Value.ToString();
                string comp2 = node.Attributes.GetNamedItem("clientcomputer").Value.ToString();

                int res = 0;
                if (lastPreferredFSConflictSolution == -1)
                {
                    formShowFSConflict = new ControlShowFSConflict(this, name, olFolder, folder, computer, folder2, comp2);
                    res = formShowFSConflict.ShowDialog();
                    if (res > 0 && formShowFSConflict.IsRememberChoice)
                    {
                        lastPreferredFSConflictSolution = res;
                    }
                    formShowFSConflict = null;
                }
                else
                {
                    res = lastPreferredFSConflictSolution;
                }

                if (res > 0)
                {
                    GUIInterface.Instance.UserSolvedFSConflict(id, res == 1);
                }
            }
            catch (Exception e1)
            {
                GUIInterface.Instance.WriteLog(".SyncService: --> StartFSConflicts ERROR: " + e1.ToString(), true);
            }
        }

        /// <summary>
        /// Drains the queue of unpermitted file operations. For each one a dialog is shown unless
        /// the user suppressed that type, and the operation is then undone. A suppressed type comes
        /// back 10 minutes after it was last shown: shown at minute 0 and suppressed, an operation
        /// at minute 5 is silent, and one at minute 11 is shown again.
        /// </summary>
        private void ShowUnpermittedFSOperations()
        {
            if (unpermittedFSMessageVisible)
            {
                return;
            }

            unpermittedFSMessageVisible = true;
            UnpermittedFileOperation operation = null;
            bool undo = true;

            while ((operation = GUIInterface.Instance.RightManagement.GetUnpermittedFSOperation()) != null)
            {
                string caption = string.Empty;
                string text = string.Empty;
                string oldFile = string.Empty;
                string newFile = string.Empty;
                string label = string.Empty;
                string button = string.Empty;
                undo = true;

                // Move and copy fill both the old and new file names; the other types fill only
                // the new name.
                switch (operation.Type)
                {
                    case SyncFileOperation.Move:
                        if (!showMoveMessage && DateTime.Now.Subtract(timeMoveMessage).TotalMilliseconds > messageTimeout)
                        {
                            showMoveMessage = true;
                        }
                        if (showMoveMessage)
                        {
                            caption = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedMoveTitle);
                            text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedMoveText);
                            text = text.Replace("<folder>", operation.Folder);
                            oldFile = operation.FullFilename;
                            newFile = operation.NewFullFilename;
                            label = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedMoveLabel);
                            button = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedMoveButton);
                            timeMoveMessage = DateTime.Now;
                        }
                        break;
                    case SyncFileOperation.Copy:
                        if (!showCopyMessage && DateTime.Now.Subtract(timeCopyMessage).TotalMilliseconds > messageTimeout)
                        {
                            showCopyMessage = true;
                        }
                        if (showCopyMessage)
                        {
                            caption = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedCopyTitle);
                            text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedCopyText);
                            text = text.Replace("<folder>", operation.Folder);
                            oldFile = operation.FullFilename;
                            newFile = operation.NewFullFilename;
                            label = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedCopyLabel);
                            button = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedCopyButton);
                            timeCopyMessage = DateTime.Now;
                        }
                        break;
                    case SyncFileOperation.Modify:
                        if (!showModifyMessage && DateTime.Now.Subtract(timeModifyMessage).TotalMilliseconds > messageTimeout)
                        {
                            showModifyMessage = true;
                        }
                        if (showModifyMessage)
                        {
                            caption = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedModifyTitle);
                            text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedModifyText);
                            text = text.Replace("<folder>", operation.Folder);
                            newFile = operation.FullFilename;
                            label = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedModifyLabel);
                            button = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedModifyButton);
                            timeModifyMessage = DateTime.Now;
                        }
                        break;
                    case SyncFileOperation.Delete:
                        if (!showDeleteMessage && DateTime.Now.Subtract(timeDeleteMessage).TotalMilliseconds > messageTimeout)
                        {
                            showDeleteMessage = true;
                        }
                        if (showDeleteMessage)
                        {
                            caption = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedDeleteTitle);
                            text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedDeleteText);
                            text = text.Replace("<folder>", operation.Folder);
                            newFile = operation.FullFilename;
                            label = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedDeleteLabel);
                            button = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedDeleteButton);
                            timeDeleteMessage = DateTime.Now;
                        }
                        break;
                    case SyncFileOperation.Create:
                        if (!showCreateMessage && DateTime.Now.Subtract(timeCreateMessage).TotalMilliseconds > messageTimeout)
                        {
                            showCreateMessage = true;
                        }
                        if (showCreateMessage)
                        {
                            caption = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedCreateTitle);
                            text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedCreateText);
                            text = text.Replace("<folder>", operation.Folder);
                            newFile = operation.FullFilename;
                            label = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedCreateLabel);
                            button = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedCreateButton);
                            timeCreateMessage = DateTime.Now;
                        }
                        break;
                    case SyncFileOperation.DeleteFolder:
                        if (!showDeleteFolderMessage && DateTime.Now.Subtract(timeDeleteFolderMessage).TotalMilliseconds > messageTimeout)
                        {
                            showDeleteFolderMessage = true;
                        }
                        if (showDeleteFolderMessage)
                        {
                            caption = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedDeleteFolderTitle);
                            text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedDeleteFolderText);
                            text = text.Replace("<folder>", operation.Folder);
                            newFile = operation.FullFilename;
                            label = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedDeleteFolderLabel);
                            button = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedDeleteFolderButton);
                            timeDeleteFolderMessage = DateTime.Now;
                        }
                        break;
                    case SyncFileOperation.Overwrite:
                        if (!showOverwriteMessage && DateTime.Now.Subtract(timeOverwriteMessage).TotalMilliseconds > messageTimeout)
                        {
                            showOverwriteMessage = true;
                        }
                        if (showOverwriteMessage)
                        {
                            caption = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedOverwriteTitle);
                            text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedOverwriteText);
                            text = text.Replace("<folder>", operation.Folder);
                            newFile = operation.FullFilename;
                            label = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedOverwriteLabel);
                            button = GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringOk);
                            timeOverwriteMessage = DateTime.Now;
                        }
                        break;
                    case SyncFileOperation.SizeLimitExceeded:
                        if (!showSizeLimitMessage && DateTime.Now.Subtract(timeSizeLimitMessage).TotalMilliseconds > messageTimeout)
                        {
                            showSizeLimitMessage = true;
                        }
                        if (showSizeLimitMessage)
                        {
                            caption = GUIInterface.Instance.Language.TransMsg(LanguageKeys.sizeLimitExceededTitle);
                            newFile = operation.FullFilename;
                            label = GUIInterface.Instance.Language.TransMsg(LanguageKeys.sizeLimitExceededLabel);
                            // Stop and Warn each set a text and an OK button. Any other action
                            // leaves the text empty, so no dialog appears, but the stamp is still
                            // updated and the operation is still undone.
                            QuotaSizeLimitExceededAction limitAction = GUIInterface.Instance.GetOverSizeLimitAction(operation.TeamID);
                            if (limitAction != QuotaSizeLimitExceededAction.Stop)
                            {
                                if (limitAction == QuotaSizeLimitExceededAction.Warn)
                                {
                                    button = GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringOk);
                                    text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.sizeLimitExceededWarnText);
                                }
                            }
                            else
                            {
                                button = GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringOk);
                                text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.sizeLimitExceededStopText);
                            }
                            text = text.Replace("<folder>", operation.Folder);
                            timeSizeLimitMessage = DateTime.Now;
                        }
                        break;
                    default:
                        // An unknown operation type gets neither a dialog nor an undo.
                        undo = false;
                        break;
                }

                // A dialog appears only when a text was set; suppressed types therefore stay
                // silent while their undo still runs.
                if (text != string.Empty)
                {
                    // Translated texts contain the literal characters "\n", which are turned into
                    // real line breaks here.
                    caption = caption.Replace("\\n", "\n");
                    text = text.Replace("\\n", "\n");
                    label = label.Replace("\\n", "\n");
                    button = button.Replace("\\n", "\n");
                    FrmUnpermittedAction dialog = new FrmUnpermittedAction(caption, text, oldFile, newFile, label, button);
                    dialog.ShowDialog(this);
                    // Ticking the checkbox suppresses this operation type until the 10-minute
                    // timeout passes.
                    if (dialog.cbDontShowAgain.Checked)
                    {
                        switch (operation.Type)
                        {
                            case SyncFileOperation.Move:
                                showMoveMessage = false;
                                break;
                            case SyncFileOperation.Copy:
                                showCopyMessage = false;
                                break;
                            case SyncFileOperation.Modify:
                                showModifyMessage = false;
                                break;
                            case SyncFileOperation.Delete:
                                showDeleteMessage = false;
                                break;
                            case SyncFileOperation.Create:
                                showCreateMessage = false;
                                break;
                            case SyncFileOperation.DeleteFolder:
                                showDeleteFolderMessage = false;
                                break;
                            case SyncFileOperation.Overwrite:
                                showOverwriteMessage = false;
                                break;
                            case SyncFileOperation.SizeLimitExceeded:
                                showSizeLimitMessage = false;
                                break;
                            default:
                                break;
                        }
                    }
                }

                if (undo)
                {
                    // The undo is repeated until its result differs from UndoOperationFailed, and
                    // an undo-failed dialog is shown before each retry.
                    while ((int)GUIInterface.Instance.RightManagement.UndoFileOperation(operation) == UndoOperationFailed)
                    {
                        text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.undoFailedText);
                        caption = GUIInterface.Instance.Language.TransMsg(LanguageKeys.undoFailedTitle);
                        newFile = operation.FullFilename;
                        oldFile = string.Empty;
                        button = GUIInterface.Instance.Language.TransMsg(LanguageKeys.undoFailedButton);
                        label = string.Empty;
                        FrmUnpermittedAction undoDialog = new FrmUnpermittedAction(caption, text, oldFile, newFile, label, button);
                        undoDialog.ShowDialog(this);
                    }
                }
            }

            unpermittedFSMessageVisible = false;
        }

        /// <summary>
        /// Follows the same pattern as the file version for three OL operation types, filling
        /// network and folder placeholders. The file fields stay empty, and nothing is undone.
        /// </summary>
        private void ShowUnpermittedOLOperations()
        {
            if (unpermittedOLMessageVisible)
            {
                return;
            }

            GUIInterface.Instance.WriteLog("ShowUnpermittedOLOperations: start", false);
            unpermittedOLMessageVisible = true;
            UnpermittedOutlookOperation operation = null;

            while ((operation = GUIInterface.Instance.RightManagement.GetUnpermittedOLOperation()) != null)
            {
                string caption = string.Empty;
                string text = string.Empty;
                string oldFile = string.Empty;
                string newFile = string.Empty;
                string label = string.Empty;
                string button = string.Empty;

                switch (operation.Type)
                {
                    case OutlookOperation.Delete:
                        if (!showOLDeleteMessage && DateTime.Now.Subtract(timeOLDeleteMessage).TotalMilliseconds > messageTimeout)
                        {
                            showOLDeleteMessage = true;
                        }
                        if (showOLDeleteMessage)
                        {
                            caption = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedOLDeleteTitle);
                            text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedOLDeleteText);
                            text = text.Replace("<network>", operation.NetworkName);
                            text = text.Replace("<folder>", operation.Folder);
                            label = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedOLDeleteLabel);
                            button = GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringOk);
                            timeOLDeleteMessage = DateTime.Now;
                        }
                        break;
                    case OutlookOperation.Modify:
                        if (!showOLModifyMessage && DateTime.Now.Subtract(timeOLModifyMessage).TotalMilliseconds > messageTimeout)
                        {
                            showOLModifyMessage = true;
                        }
                        if (showOLModifyMessage)
                        {
                            caption = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedOLModifyTitle);
                            text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedOLModifyText);
                            text = text.Replace("<network>", operation.NetworkName);
                            text = text.Replace("<folder>", operation.Folder);
                            label = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedOLModifyLabel);
                            button = GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringOk);
                            timeOLModifyMessage = DateTime.Now;
                        }
                        break;
                    case OutlookOperation.Create:
                        if (!showOLCreateMessage && DateTime.Now.Subtract(timeOLCreateMessage).TotalMilliseconds > messageTimeout)
                        {
                            showOLCreateMessage = true;
                        }
                        if (showOLCreateMessage)
                        {
                            caption = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedOLCreateTitle);
                            text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedOLCreateText);
                            text = text.Replace("<network>", operation.NetworkName);
                            text = text.Replace("<folder>", operation.Folder);
                            label = GUIInterface.Instance.Language.TransMsg(LanguageKeys.unpermittedOLCreateLabel);
                            button = GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringOk);
                            timeOLCreateMessage = DateTime.Now;
                        }
                        break;
                    default:
                        break;
                }

                if (text != string.Empty)
                {
                    caption = caption.Replace("\\n", "\n");
                    text = text.Replace("\\n", "\n");
                    label = label.Replace("\\n", "\n");
                    button = button.Replace("\\n", "\n");
                    FrmUnpermittedAction dialog = new FrmUnpermittedAction(caption, text, oldFile, newFile, label, button);
                    dialog.ShowDialog(this);
                    if (dialog.cbDontShowAgain.Checked)
                    {
                        switch (operation.Type)
                        {
                            case OutlookOperation.Delete:
                                showOLDeleteMessage = false;
                                break;
                            case OutlookOperation.Modify:
                                showOLModifyMessage = false;
                                break;
                            case OutlookOperation.Create:
                                showOLCreateMessage = false;
                                break;
                            default:
                                break;
                        }
                    }
                }
            }

            GUIInterface.Instance.WriteLog("ShowUnpermittedOLOperations: end", false);
            unpermittedOLMessageVisible = false;
        }
        #endregion

        /// <summary>
        /// Enables or disables the tray Exit entry.
        /// </summary>
        public void EnableExit(bool enable)
        {
            miExit.Enabled = enable;
        }

        private void miLink_Click(object sender, EventArgs e)
        {
            try
            {
                // The sender must be a LinkMenuItem; any failure, including a wrong sender type,
                // shows a fixed message.
                string url = ((LinkMenuItem)sender).Url;
                OpenUrl(url);
            }
            catch
            {
                System.Windows.Forms.MessageBox.Show("The link could not be opened.");
            }
        }

        private void miExit_Click(object sender, EventArgs e)
        {
            // Only asks the backend to close; the form itself is not closed here.
            GUIInterface.Instance.RequestClose();
        }

        /// <summary>
        /// Forwards the debug menu's clean request to the backend.
        /// </summary>
        private void miClean_Click(object sender, EventArgs e)
        {
            GUIInterface.Instance.RequestClean();
        }

        #region report mail
        private void backgroundWorkerMail_DoWork(object sender, DoWorkEventArgs e)
        {
            // The argument is the path of the serialized mail data file; the mail files are looked
            // for in its folder.
            string mailDataPath = e.Argument as string;
            DirectoryInfo mailDirectory = Directory.GetParent(mailDataPath);
            // Other "*.mail" files in that folder are deleted unless a file with the same name and
            // a ".lock" extension exists; a failed delete is logged and the next file is tried.
            string[] mailFiles = Directory.GetFiles(mailDirectory.FullName, "*.mail");

            foreach (string mailFile in mailFiles)
            {
                string lockFile = System.IO.Path.ChangeExtension(mailFile, ".lock");
                try
                {
                    if (!File.Exists(lockFile))
                    {
                        GUIInterface.Instance.DeleteFileComplete(mailFile);
                    }
                }
                catch (Exception ex)
                {
                    GUIInterface.Instance.WriteLog("backgroundWorkerMail_DoWork: " + ex.ToString(), true);
                }
            }

            GUIInterface.Instance.WriteTrace("backgroundWorkerMail_DoWork: preparing mail", false);

            MailData mailData = new MailData();
            mailData.LoadSerializedMailData(mailDataPath);
            MailMessage message = new MailMessage(mailData.from, mailData.to);
            message.Headers.Add("X-Mailer", "Syncura");

            // addressText is a ';' list. Its first entry, trimmed, becomes Reply-To before the try
            // block, so an invalid first entry throws out of the worker; every entry that passes
            // IsEmailAddress is also added as CC, and empty entries are skipped.
            if (mailData.addressText.Length > 0)
            {
                string[] addresses = mailData.addressText.Split(new char[] { ';' });
                message.ReplyTo = new MailAddress(addresses[0].Trim());
                foreach (string address in addresses)
                {
                    if (MiscIO.IsEmailAddress(address.Trim()))
                    {
                        message.CC.Add(address.Trim());
                    }
                }
            }

            // Encoding.Default is the system's ANSI code page on the .NET Framework, used for both
            // subject and body.
            message.SubjectEncoding = Encoding.Default;
            message.BodyEncoding = Encoding.Default;
            message.IsBodyHtml = false;
            message.Body = mailData.bodyText;
            message.Subject = mailData.subjectText;

            // The log archive is attached only when the flag is set and the file exists.
            if (mailData.logsAttached && File.Exists(mailData.logArchivPath))
            {
                message.Attachments.Add(new Attachment(mailData.logArchivPath));
            }

            try
            {
                SmtpClient smtpServer = new SmtpClient(mailData.server);
                // 1,800,000 ms is 30 minutes for the whole send.
                smtpServer.Timeout = 1800000;
                smtpServer.UseDefaultCredentials = false;
                smtpServer.Port = 25;
                smtpServer.Host = "mail.example";
                smtpServer.EnableSsl = true;
                smtpServer.Credentials = new NetworkCredential(mailData.user, mailData.pass);
                ServicePointManager.ServerCertificateValidationCallback = (certSender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
                GUIInterface.Instance.WriteTrace("backgroundWorkerMail_DoWork: sending mail, logs attached: " + mailData.logsAttached.ToString(), false);
                smtpServer.Send(message);
                // After a successful send, the mail data file and the log archive are deleted.
                DeleteMailFiles(mailDataPath, mailData.logArchivPath);
                GUIInterface.Instance.WriteTrace("backgroundWorkerMail_DoWork: mail sent", false);
            }
            catch (SmtpFailedRecipientException recipientException)
            {
                string recipient = "unknown";
                recipientErrorCount++;
                // The rejected address is the text between the first '<' and the first '>', as in
                // "... <someone> ..."; a '<' at position 0, or no pair, leaves "unknown".
                int start = recipientException.Message.IndexOf('<');
                int end = recipientException.Message.IndexOf('>');
                if (start > 0 && end > start)
                {
                    recipient = recipientException.Message.Substring(start + 1, end - start - 1);
                }
                GUIInterface.Instance.WriteLog("backgroundWorkerMail_DoWork: recipient " + recipient + " rejected: " + recipientException.Message, true);

                // Because the counter is static, the files are kept until the fifth rejection
                // across runs; then the user is warned, the files are deleted and the counter is
                // reset.
                if (recipientErrorCount > 4)
                {
                    GUIInterface.Instance.WriteLog("backgroundWorkerMail_DoWork: giving up", false);
                    string text = string.Concat(new string[] { GUIInterface.Instance.Language.TransMsg(LanguageKeys.messageRecipientRejected), "\n", recipient, "\n\n", GUIInterface.Instance.Language.TransMsg(LanguageKeys.messageRecipientRejectedHint) });
                    System.Windows.Forms.MessageBox.Show(text, GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringWarning), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    DeleteMailFiles(mailDataPath, mailData.logArchivPath);
                    recipientErrorCount = 0;
                }
            }
            catch (Exception ex)
            {
                GUIInterface.Instance.WriteLog("backgroundWorkerMail_DoWork: " + ex.ToString(), true);
                string text = string.Empty;
                // Any other failure asks Retry or Cancel. Cancel deletes the files; Retry leaves
                // them in place, and this method does not resend.
                DialogResult result = System.Windows.Forms.MessageBox.Show(text + GUIInterface.Instance.Language.TransMsg(LanguageKeys.messageSendReportFailed), GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringWarning), MessageBoxButtons.RetryCancel, MessageBoxIcon.Exclamation);
                if (result == DialogResult.Cancel)
                {
                    GUIInterface.Instance.WriteLog("backgroundWorkerMail_DoWork: cancelled by user", false);
                    DeleteMailFiles(mailDataPath, mailData.logArchivPath);
                }
            }
        }

        /// <summary>
        /// Each file gets up to 10 delete attempts, and the loop sleeps one second after every
        /// attempt, even a successful one. An existing file therefore costs at least one second and
        /// at most about ten; a missing one costs nothing.
        /// </summary>
        private void DeleteMailFiles(string mailDataPath, string logArchivePath)
        {
            int tries = 0;
            while (File.Exists(mailDataPath))
            {
                if (tries >= 10)
                {
                    break;
                }
                try
                {
                    GUIInterface.Instance.DeleteFileComplete(mailDataPath);
                }
                catch
                {
                }
                tries++;
                Thread.Sleep(1000);
            }

            tries = 0;
            while (File.Exists(logArchivePath))
            {
                if (tries >= 10)
                {
                    break;
                }
                try
                {
                    GUIInterface.Instance.DeleteFileComplete(logArchivePath);
                }
                catch
                {
                }
                tries++;
                Thread.Sleep(1000);
            }
        }
        #endregion

        /// <summary>
        /// Returns true only when the balloon was shown. With balloons disabled, statistics are not
        /// read at all; missing statistic keys leave their placeholders empty.
        /// </summary>
        internal bool ShowStatisticsBalloon(int timeout)
        {
            string title = "Syncura - ";
            NotifyIcon.EBalloonIcon icon = NotifyIcon.EBalloonIcon.Info;
            bool shown = false;

            if (GUIInterface.Instance.GetSettingForBalloonTipsEnabled())
            {
                try
                {
                    Hashtable statistics = GUIInterface.Instance.GetStatistics();
                    string transfers = string.Empty;
                    string files = string.Empty;
                    string folders = string.Empty;
                    string networks = string.Empty;
                    string members = string.Empty;
                    string volume = string.Empty;
                    long bytes = 0L;

                    if (statistics != null && statistics.Count > 0)
                    {
                        if (statistics.ContainsKey("Transfers"))
                        {
                            transfers = statistics["Transfers"].ToString();
                        }
                        if (statistics.ContainsKey("Files"))
                        {
                            files = statistics["Files"].ToString();
                        }
                        if (statistics.ContainsKey("Networks"))
                        {
                            networks = statistics["Networks"].ToString();
                        }
                        if (statistics.ContainsKey("Members"))
                        {
                            members = statistics["Members"].ToString();
                        }
                        if (statistics.ContainsKey("Folders"))
                        {
                            folders = statistics["Folders"].ToString();
                        }
                        if (statistics.ContainsKey("Bytes"))
                        {
                            // The "Bytes" value must be a boxed long; any other type throws, which
                            // is logged, and the method returns false.
                            bytes = (long)statistics["Bytes"];
                            if (bytes > 0L)
                            {
                                // 2,500,000,000 bytes give 2500 MB, then, being over 1000, 2 GB
                                // with integer division. 500,000 bytes give 0, so volume becomes
                                // "0 MB".
                                bytes /= 1000000L;
                                volume = bytes.ToString() + " MB";
                            }
                            if (bytes > 1000L)
                            {
                                bytes /= 1000L;
                                volume = bytes.ToString() + " GB";
                            }
                        }
                    }

                    if (GUIInterface.Instance.GetConnectionStatus() == "Connected")
                    {
                        title += FEInterface.Language.TransMsg(LanguageKeys.stringConnected);
                    }
                    else
                    {
                        title += FEInterface.Language.TransMsg(LanguageKeys.stringNotConnected);
                    }

                    string text = GUIInterface.Instance.GetToolTipMessage() + "\n";
                    text += GUIInterface.Instance.Language.TransMsg(LanguageKeys.balloonTransfers).Replace("<transfers>", transfers);
                    // Volume is appended only when the value after division is positive; in the
                    // 500,000-byte case it is 0 and omitted.
                    if (bytes > 0L)
                    {
                        text += " (<transfers>, <volume>)".Replace("<transfers>", transfers).Replace("<volume>", volume);
                    }
                    text = text + "\n" + GUIInterface.Instance.Language.TransMsg(LanguageKeys.balloonFiles).Replace("<files>", files).Replace("<folders>", folders);
                    text = text + "\n" + GUIInterface.Instance.Language.TransMsg(LanguageKeys.balloonNetworks).Replace("<networks>", networks).Replace("<members>", members);
                    notifyIcon1.ShowBalloon(icon, text, title, timeout);
                    shown = true;
                }
                catch (Exception ex)
                {
                    GUIInterface.Instance.GuiLog.Write("ShowStatisticsBalloon: " + ex.ToString(), true);
                }
            }

            return shown;
        }

        #region menu handlers
        private void miShowMonitor_Click(object sender, EventArgs e)
        {
            GUIInterface.Instance.RequestMiniMonitor();
        }

        private void miOLConflict_Click(object sender, EventArgs e)
        {
            StartOLConflictDlg();
        }

        /// <summary>
        /// Runs each time the menu opens, so a language change shows up the next time the menu is
        /// opened.
        /// </summary>
        private void contextMenu1_Popup(object sender, EventArgs e)
        {
            miExit.Text = FEInterface.Language.TransMsg(LanguageKeys.menuExit);
            miSyncStatus.Text = FEInterface.Language.TransMsg(LanguageKeys.menuSyncStatus);
            miLoadControl.Text = FEInterface.Language.TransMsg(LanguageKeys.menuBandwidth);
            miUploadInfo.Text = FEInterface.Language.TransMsg(LanguageKeys.menuUpload) + " -";
            miDownloadInfo.Text = FEInterface.Language.TransMsg(LanguageKeys.menuDownload) + " -";
            miAutomaticLoadControl.Text = FEInterface.Language.TransMsg(LanguageKeys.menuAutomaticLoadControl);
            miUploadLimit.Text = FEInterface.Language.TransMsg(LanguageKeys.menuUploadLimit);
            miDownloadLimit.Text = FEInterface.Language.TransMsg(LanguageKeys.menuDownloadLimit);
            miPause.Text = FEInterface.Language.TransMsg(LanguageKeys.menuPause);
            miPauseStatus.Text = FEInterface.Language.TransMsg(LanguageKeys.menuPaused);
            miResume.Text = FEInterface.Language.TransMsg(LanguageKeys.menuResume);
            miShowMain.Text = FEInterface.Language.TransMsg(LanguageKeys.menuShowMainWindow);
            miOLConflict.Text = FEInterface.Language.TransMsg(LanguageKeys.menuSolveOLConflict);
            label1.Text = FEInterface.Language.TransMsg(LanguageKeys.stringSynchronizing);
        }

        /// <summary>
        /// Runs each time the bandwidth submenu is selected. It reads the automatic mode and pause
        /// state from the load control, rebuilds the limit submenus and sets the speed lines; the
        /// four combinations of automatic mode and pause decide which entries are enabled.
        /// </summary>
        private void miLoadControl_Select(object sender, EventArgs e)
        {
            automaticLoadControl = loadControlPro.AutomaticLoadControl;
            miAutomaticLoadControl.Enabled = GUIInterface.Instance.GetShowAutomaticLoadControl;
            miAutomaticLoadControl.Visible = GUIInterface.Instance.GetShowAutomaticLoadControl;
            miAutomaticLoadControl.Checked = automaticLoadControl;

            long maxSpeed = loadControlPro.MaxNetworkInterfaceSpeed;
            // The "unlimited" entry is replaced by the interface's maximum speed, so
            // BuildBandwidthMenus finds it equal to maxSpeed and ticks "no limit". With a maximum
            // of 1,000,000, only the entries below it are listed.
            loadControlItems.RemoveAt(0);
            loadControlItems.Insert(0, new BandwidthItem(Convert.ToInt32(loadControlPro.MaxNetworkInterfaceSpeed), "unbegrenzt"));
            BuildBandwidthMenus(maxSpeed);

            string pauseInfo = string.Empty;
            // A remaining pause duration above zero means paused, and the remaining minutes are
            // added to the pause status text.
            if (loadControlPro.CurrentPauseDuration > 0)
            {
                isPaused = true;
                pauseInfo = ": " + loadControlPro.CurrentPauseDuration.ToString() + " " + GUIInterface.Instance.Language.TransMsg(LanguageKeys.stringMinutes);
            }
            else
            {
                isPaused = false;
            }

            miUploadInfo.Enabled = true;
            miDownloadInfo.Enabled = true;
            miSeparatorLoad.Enabled = true;

            string pausedText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.menuPaused);
            string uploadText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.menuUpload);
            string uploadPausedText = uploadText + ": -";
            string uploadSpeedText = string.Empty;
            string downloadText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.menuDownload);
            string downloadPausedText = downloadText + ": -";
            string downloadSpeedText = string.Empty;

            if (automaticLoadControl)
            {
                // In automatic mode the current automatic bandwidths are shown, always in kB/s.
                uploadSpeedText = uploadText + " " + loadControlPro.CurrentAutomaticUploadBandwidth.ToString() + " kB/s";
                downloadSpeedText = downloadText + " " + loadControlPro.CurrentAutomaticDownloadBandwidth.ToString() + " kB/s";
            }
            else
            {
                // Manual mode converts bytes per second to kB, and from 1000 kB on to MB with
                // integer division: 2,345,000 gives 2345 kB and then "2 MB/s".
                long uploadSpeed = GUIInterface.Instance.GetUploadSpeed() / 1000L;
                string uploadUnit = " kB/s";
                if (uploadSpeed > 999.999)
                {
                    uploadSpeed /= 1000L;
                    uploadUnit = " MB/s";
                }

                long downloadSpeed = GUIInterface.Instance.GetDownloadSpeed() / 1000L;
                string downloadUnit = " kB/s";
                if (downloadSpeed > 999.999)
                {
                    downloadSpeed /= 1000L;
                    downloadUnit = " MB/s";
                }

                uploadSpeedText = uploadText + " " + uploadSpeed.ToString() + uploadUnit;
                downloadSpeedText = downloadText + " " + downloadSpeed.ToString() + downloadUnit;
            }

            // Paused in automatic mode: limits, pause and the automatic toggle are disabled, and
            // only the pause status entry (with resume) is active.
            if (automaticLoadControl && isPaused)
            {
                miUploadLimit.Enabled = false;
                miDownloadLimit.Enabled = false;
                miPause.Enabled = false;
                miPauseStatus.Enabled = true;
                miAutomaticLoadControl.Enabled = false;
                miAutomaticLoadControl.Checked = true;
                miUploadInfo.Text = uploadPausedText;
                miDownloadInfo.Text = downloadPausedText;
                miPauseStatus.Text = pausedText + pauseInfo;
                return;
            }

            // Automatic mode while running: manual limits are disabled, but pausing is allowed.
            if (automaticLoadControl && !isPaused)
            {
                miUploadLimit.Enabled = false;
                miDownloadLimit.Enabled = false;
                miPauseStatus.Enabled = false;
                miPause.Enabled = true;
                miUploadInfo.Text = uploadSpeedText;
                miDownloadInfo.Text = downloadSpeedText;
                return;
            }

            // Paused in manual mode: like the automatic case, but the automatic toggle is shown
            // unchecked.
            if (!automaticLoadControl && isPaused)
            {
                miUploadLimit.Enabled = false;
                miDownloadLimit.Enabled = false;
                miPause.Enabled = false;
                miPauseStatus.Enabled = true;
                miAutomaticLoadControl.Enabled = false;
                miAutomaticLoadControl.Checked = false;
                miUploadInfo.Text = uploadPausedText;
                miDownloadInfo.Text = downloadPausedText;
                miPauseStatus.Text = pausedText + pauseInfo;
                return;
            }

            // Manual mode while running: limits and pause are enabled, and the pause status entry
            // is disabled.
            if (!automaticLoadControl && !isPaused)
            {
                miUploadLimit.Enabled = true;
                miDownloadLimit.Enabled = true;
                miPause.Enabled = true;
                miPauseStatus.Enabled = false;
                miUploadInfo.Text = uploadSpeedText;
                miDownloadInfo.Text = downloadSpeedText;
                miPauseStatus.Text = pausedText;
            }
        }

        /// <summary>
        /// Toggles automatic control, applies the new value to the load control and saves it as a
        /// setting.
        /// </summary>
        private void miAutomaticLoadControl_Click(object sender, EventArgs e)
        {
            if (automaticLoadControl)
            {
                automaticLoadControl = false;
                miAutomaticLoadControl.Checked = false;
            }
            else
            {
                automaticLoadControl = true;
                miAutomaticLoadControl.Checked = true;
            }

            loadControlPro.AutomaticLoadControl = automaticLoadControl;
            GUIInterface.Instance.SetAutomaticLoadControl(automaticLoadControl);
        }

        private void miUploadLimit_Select(object sender, EventArgs e)
        {
        }

        private void miDownloadLimitItem_Click(object sender, EventArgs e)
        {
            MenuItem menuItem = (MenuItem)sender;
            // The Tag is 1-based: Tag 4 selects loadControlItems[3], which is 500,000 bytes per
            // second.
            int bandwidth = loadControlItems[(int)menuItem.Tag - 1].Bandwidth;
            loadControlPro.SetDownstreamBandwith(bandwidth);
        }

        private void miPauseStatus_Select(object sender, EventArgs e)
        {
            // Resume can be chosen only while paused.
            if (isPaused)
            {
                miResume.Enabled = true;
                return;
            }

            miResume.Enabled = false;
        }

        private void miPause15_Click(object sender, EventArgs e)
        {
            pauseDuration = 15;
            PauseSynchronization();
        }

        private void miPause60_Click(object sender, EventArgs e)
        {
            pauseDuration = 60;
            PauseSynchronization();
        }
        #endregion

        /// <summary>
        /// Hands the chosen minutes to the load control and queues PauseStateChanged, through which
        /// ProcessUserNotifications switches the tray icon to paused. Only 15, 30, 60 and 120 set a
        /// pause text; any other value keeps the previous one.
        /// </summary>
        internal void PauseSynchronization()
        {
            loadControlPro.CurrentPauseDuration = pauseDuration;
            isPaused = true;
            switch (pauseDuration)
            {
                case 15:
                    pauseText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.menuPause15Minutes);
                    break;
                case 30:
                    pauseText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.menuPause30Minutes);
                    break;
                case 60:
                    pauseText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.menuPause60Minutes);
                    break;
                case 120:
                    pauseText = GUIInterface.Instance.Language.TransMsg(LanguageKeys.menuPause120Minutes);
                    break;
            }

            miUploadInfo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.menuUpload) + " -";
            miDownloadInfo.Text = GUIInterface.Instance.Language.TransMsg(LanguageKeys.menuDownload) + " -";
            GUIInterface.Instance.AddUserNotificationToCache(new UserNotification(UserNotification.ActionType.PauseStateChanged));
            GUIInterface.Instance.SynchronizationPaused = true;
        }

        internal void ResumeSynchronization()
        {
            // While the license is exceeded, resuming is refused and the pause stays in force.
            if (GUIInterface.Instance.License.IsExceeded)
            {
                return;
            }

            isPaused = false;
            loadControlPro.CurrentPauseDuration = 0;
            GUIInterface.Instance.AddUserNotificationToCache(new UserNotification(UserNotification.ActionType.PauseStateChanged));
            GUIInterface.Instance.SynchronizationPaused = false;
        }

        /// <summary>
        /// Rebuilds both limit submenus from loadControlItems, with a maxSpeed below 1 treated as
        /// 100. Entries below the maximum are listed with Tag set to their 1-based list position,
        /// counting skipped entries too; an entry equal to the maximum ticks "no limit". With a
        /// maximum of 1,000,000, the 500 kB/s entry gets Tag 4 and matches loadControlItems[3].
        /// </summary>
        private void BuildBandwidthMenus(long maxSpeed)
        {
            if (maxSpeed < 1L)
            {
                maxSpeed = 100L;
            }

            miUploadLimit.MenuItems.Clear();
            miDownloadLimit.MenuItems.Clear();
            // The fixed "no limit" item and separator always come first, at positions 0 and 1 of
            // each submenu.
            miUploadLimit.MenuItems.AddRange(new MenuItem[] { miUploadMax, miUploadSeparator });
            miDownloadLimit.MenuItems.AddRange(new MenuItem[] { miDownloadMax, miDownloadSeparator });

            miDownloadLimit.MenuItems[0].Enabled = true;
            miDownloadLimit.MenuItems[0].Text = FEInterface.Language.TransMsg(LanguageKeys.menuNoLimit);
            miDownloadLimit.MenuItems[1].Enabled = true;
            miDownloadLimit.MenuItems[1].Text = "-";
            miUploadLimit.MenuItems[0].Enabled = true;
            miUploadLimit.MenuItems[0].Text = FEInterface.Language.TransMsg(LanguageKeys.menuNoLimit);
            miUploadLimit.MenuItems[1].Enabled = true;
            miUploadLimit.MenuItems[1].Text = "-";

            int index = 1;
            bool downloadChecked = false;
            bool uploadChecked = false;

            foreach (BandwidthItem item in loadControlItems)
            {
                long bandwidth = item.Bandwidth;
                if (bandwidth < maxSpeed)
                {
                    MenuItem menuItem = new MenuItem();
                    menuItem.Name = "miDownload" + index.ToString();
                    menuExtender1.SetImageIndex(menuItem, -1);
                    menuItem.Tag = index;
                    menuItem.Text = item.Label;
                    menuItem.Visible = true;
                    menuItem.Enabled = true;
                    menuItem.Click += new EventHandler(miDownloadLimitItem_Click);
                    // The entry equal to the current manual download bandwidth is ticked; such a
                    // match later removes the tick from "no limit".
                    if (bandwidth == Convert.ToInt64(loadControlPro.ManualDownloadBandwidth))
                    {
                        menuItem.Checked = true;
                        downloadChecked = true;
                    }
                    else
                    {
                        menuItem.Checked = false;
                    }
                    miDownloadLimit.MenuItems.Add(menuItem);

                    menuItem = new MenuItem();
                    menuItem.Name = "miUpload" + index.ToString();
                    menuExtender1.SetImageIndex(menuItem, -1);
                    menuItem.Tag = index;
                    menuItem.Text = item.Label;
                    menuItem.Visible = true;
                    menuItem.Enabled = true;
                    // Upload items resolve their bandwidth from the Tag, in the same way
                    // miDownloadLimitItem_Click does for downloads.
                    menuItem.Click += new EventHandler((itemSender, itemArgs) =>
                    {
                        MenuItem clickedItem = (MenuItem)itemSender;
                        int uploadBandwidth = loadControlItems[(int)clickedItem.Tag - 1].Bandwidth;
                        loadControlPro.SetUpstreamBandwith(uploadBandwidth);
                    });
                    if (bandwidth == Convert.ToInt64(loadControlPro.ManualUploadBandwidth))
                    {
                        menuItem.Checked = true;
                        uploadChecked = true;
                    }
                    else
                    {
                        menuItem.Checked = false;
                    }
                    miUploadLimit.MenuItems.Add(menuItem);
                }
                else if (bandwidth == maxSpeed)
                {
                    miDownloadLimit.MenuItems[0].Checked = true;
                    miUploadLimit.MenuItems[0].Checked = true;
                }

                index++;
            }

            // A ticked listed entry takes precedence over "no limit", so at most one of the two
            // stays ticked when a manual limit matches.
            if (downloadChecked)
            {
                miDownloadLimit.MenuItems[0].Checked = false;
            }

            if (uploadChecked)
            {
                miUploadLimit.MenuItems[0].Checked = false;
            }
        }

        /// <summary>
        /// Sorts GuiCacheNetwork objects by name in descending order because the arguments are
        /// compared in reverse, so "B" comes before "A"; any other object type throws
        /// InvalidCastException.
        /// </summary>
        public class GUICacheNetworkByNameComparer : IComparer
        {
            public GUICacheNetworkByNameComparer()
            {
            }

            public int Compare(object x, object y)
            {
                GuiCacheNetwork first = (GuiCacheNetwork)x;
                GuiCacheNetwork second = (GuiCacheNetwork)y;
                return second.Name.CompareTo(first.Name);
            }
        }

        private partial struct BandwidthItem
        {
            /// <summary>
            /// Limit in bytes per second passed to the load control.
            /// </summary>
            internal int Bandwidth;
            /// <summary>
            /// Text shown for this choice in the limit submenus.
            /// </summary>
            internal string Label;
        }

        private delegate void BoolCallback(bool value);
    }
}
