using System;

namespace BELDADEX
{
    /// <summary>
    /// Message passed to the user interface layer: an action to take, optionally a text message
    /// with buttons, timer, colour and modality.
    /// </summary>
    public class UserNotification
    {
        #region enums

        /// <summary>
        /// Explicit numbers keep each value stable; give new actions the next free number.
        /// </summary>
        public enum ActionType
        {
            ShowInfo = 0,                            // do nothing, still showing an info message
            JoinNetworkIntegrated = 1,               // join network with integration data (this is a JoinNetworkIntegration struct)
            ShowLicense = 2,                         // show license (modal)
            ShowDetail = 3,                          // show some detail related with the info
            CloseOLConflictDialog = 4,               // close ol create folder dialog
            CloseOLConflictMessage = 5,              // close ol conflict message
            ShowOLConflictDialog = 6,                // shot ol create folder dialog
            ActivateOLConflictDialog = 7,            // activate ol create folder dialog
            CloseApp = 8,                            // close the app
            Refresh = 9,                             // just refresh
            ShowStartAssistant = 10,
            ConnectionChanged = 11,
            ShowFSConflictList = 12,                 // Shows a list view and takes a list of items to display 
            ShowFSConflictDialog = 13,                // shot f. s. conflict dialog
            DoActionLeftLink = 14,
            DoActionMiddleLink = 15,
            DoActionRightLink = 16,
            ShowHelp = 17,
            RefreshDownloadStatus = 18,
            CloseMessageDialog = 19,
            CheckLicense = 20,
            UnpermittedFSActions = 21,
            UnpermittedOLActions = 22,
            ShowScriptExecution = 23,
            SyncPaused = 24,
            StartSyncAdmin = 25,
            // The other parts' names of the actions above (the main program's dispatcher, the sync engine).
            Message = ShowInfo,                      // a text message (the text constructor's action)
            ShowLicenseDialog = ShowLicense,
            TRIALMESSAGE = ShowLicense,              // carries the LicenseDialogType name, as ShowLicenseDialog reads it
            OL_CONFLICT_NOTIFY_SOLVE_DIALOG_CLOSE = CloseOLConflictDialog,
            CloseConflictMessage = CloseOLConflictMessage,
            OL_CONFLICT_NOTIFY_DETAILS_DIALOG_CLOSE = CloseOLConflictMessage,
            CloseApplication = CloseApp,
            CLOSE_REQUEST = CloseApp,
            ShowFirstStartAssistant = ShowStartAssistant,
            ConnectionStateChanged = ConnectionChanged,
            RECONNECT_TO_SERVER = ConnectionChanged,  // sent on server connect and disconnect
            ShowAllConflicts = ShowFSConflictList,
            ShowFSConflict = ShowFSConflictDialog,
            ShowConflictUI = ShowFSConflictDialog,
            ShowDownloadStatus = RefreshDownloadStatus,
            CloseDialog = CloseMessageDialog,
            RemoveMessage = CloseMessageDialog,      // close a shown message of a type and parameters
            UnpermittedFSOperation = UnpermittedFSActions,
            DisplayDetailsFSAccessViolation = UnpermittedFSActions,
            UnpermittedOLOperation = UnpermittedOLActions,
            DisplayDetailsOLAccessViolation = UnpermittedOLActions,
            PauseStateChanged = SyncPaused,
            // Actions that have no counterpart above.
            MessageBox = 26,
            ShowMainForm = 27,
            SetMainFormState = 28,
            OpenSupportPage = 29,
            ShowNetworkFolder = 30,
            UserButton1Clicked = 31,
            UserButton2Clicked = 32,
            UserButton3Clicked = 33,
            None = 34,
            NOACTION = None,
        }

        /// <summary>
        /// Explicit numbers keep each value stable; give new message types the next free number.
        /// </summary>
        public enum MessageType
        {
            ShowInfo = 0,                            // do nothing, still showing an info message
            ShowDetail = 1,                          // shot detail
            ShowOLConflictMessage = 2,               // shows a message about an OL conflict
            ShowAddPeer = 3,                         // show an add peer message
            ShowNewNetwork = 4,                      // show a new network message
            ShowDownloadComplete = 5,                // show download complete message
            ShowUpdate = 6,                          // shows and update information to the user
            EnterNetwork = 7,
            ShowError = 8,
            ShowCustomError = 9,
            ShowFolderDownloadComplete = 10,         // Show download complete to user with possibility to open that folder 
            AskedForNetworkData = 11,
            ShowUnread = 12,
            ImportFailed = 13,
            ShowUserMessage = 14,
            // The other parts' names of the message types above.
            Info = ShowInfo,
            Information = ShowInfo,
            CONFLICT = ShowOLConflictMessage,
            Update = ShowUpdate,
            UpdateAvailable = ShowUpdate,
            SoftwareUpdate = ShowUpdate,
            Error = ShowError,
            GRANT_INITIAL_DATA = AskedForNetworkData,
            // Message types that have no counterpart above.
            Invitation = 15,
            Accept = 16,
            Announcement = 17,
            Database = 18,
            NetAdditionalFolders = 19,
            NetInvitation1LockedByCompleteness = 20,
            NetInvitation1LockedByOfflineImport = 21,
            Open = 22,
            ShowBox = 23,
            CrashReport = 24,
            CreateOLNetwork = 25,
            DownloadNotification = 26,
            DuplicateFileLocationRequest = 27,
            ErrorReport = 28,
            LicenseHasExpired = 29,
            LicenseWebForm = 30,
            MpsRestart = 31,
            NetworkRequest = 32,
            RebootNotification = 33,
            SpecialApplicationTaskNotification = 34,
            UserActionConflictRequest = 35,
            InviteReceived = Invitation,
        }
        /// <summary>
        /// Unnumbered, so the order of these buttons defines their values.
        /// </summary>
        public enum NotificationButtons
        {
            OK,                                      // just OK
            Close,                                   // just a close button
            AcceptCancel,                            // accept or cancel the operation
            AcceptDeclineCancel,                     // accept, decline or cancel the operation
            SolveconflictClose,                      // solve conflict or close the operation
            DownloadInstallClose,                    // download, install or close the operation
            ReportProblemClose,                      // report a problem or close the notification
            ImportClose,                             // Import unread files or close the operation
            ReportRestartClose,                      // Report a problem or Restart the installation or close the operation
            CreatedataClose,                         // Restore data that is runnning for the first time.
            ImportInfoClose,
            ImportFailedReadMore,
            DetailsOK,                              // Missing dll's message
            // Buttons of the other parts that have no counterpart above (numbered on from DetailsOK).
            None = 13,
            OKCancel = 14,
            YesNo = 15,
            Download = 16,
            Sync = 17,
            DoNothingDoNotShowAgain = 18,
            InviteReceivedButtons = 19,
            ApplyNow = 20,
            ApplyNowLater = 21,
            CheckBox = 22,
            DownloadClose = 23,
            InstallRebootLater = 24,
            InstallRebootNow = 25,
            LogoffNow = 26,
            Modify = 27,
            RebootLater = 28,
            RebootNow = 29,
            SendReport = 30,
            SpecialPostponeClose = 31,
            StartClose = 32,
            // The other parts' names of the buttons above.
            NONE = None,
            NoButton = None,
            NoButtons = None,
            Ok = OK,
            OK_Details_Button = DetailsOK,
        }
        #endregion



        #region member
        private ActionType    m_Action;
        private string    m_CustomParameter1;
        private string    m_CustomParameter2;
        private NotificationButtons m_Buttons;
        private MessageType m_MessageType;
        private string m_Message;
        private bool m_ShowTimer;
        private int m_ShowTime;
        private System.Drawing.Color m_MessageColor;
        private bool m_Modal;
        private bool m_NoClosing;
        #endregion
        #region public

        /// <summary>
        /// Only the action is set here; MessageType defaults to ShowInfo, Message stays null and
        /// the color is Color.Empty.
        /// </summary>
        public UserNotification(ActionType type)
        {
            m_Action = type;
            m_CustomParameter1 = string.Empty;
            m_CustomParameter2 = string.Empty;
            m_Buttons = NotificationButtons.OK;
        }

        //public constructor for custom parameters
        public UserNotification(ActionType type, NotificationButtons buttons, string customParameter1, string customParameter2)
        {
            m_Action = type;
            m_Buttons = buttons;
            m_CustomParameter1 = customParameter1;
            m_CustomParameter2 = customParameter2;
        }

        //public constructor with action and message setting
        public UserNotification(ActionType actType, NotificationButtons buttons, MessageType msgType, string customParameter1, string customParameter2)
        {
            m_Action = actType;
            m_Buttons = buttons;
            m_MessageType = msgType;
            
            m_CustomParameter1 = customParameter1;
            m_CustomParameter2 = customParameter2;
        }

        /// <summary>
        /// Text messages always use the ShowInfo action; visible is the display time stored as
        /// TimeVisible and only meaningful when timer is true.
        /// </summary>
        public UserNotification(string msg, NotificationButtons buttons, MessageType msgType, bool timer, int visible, System.Drawing.Color color, 
            string customParameter1, string customParameter2, bool modal, bool noClosing)
        {
            m_Action = ActionType.ShowInfo;
            m_MessageType = msgType;
            m_Buttons = buttons;
            m_Message = msg;
            m_ShowTimer = timer;
            m_ShowTime = visible;
            m_MessageColor = color;
            m_CustomParameter1 = customParameter1;
            m_CustomParameter2 = customParameter2;
            m_Modal = modal;
            m_NoClosing = noClosing;
        }

        public ActionType Action
        {
            get { return m_Action; }
            set { m_Action = value; }
        }
        public string CustomParameter1
        {
            get { return m_CustomParameter1; }
            set { m_CustomParameter1 = value; }
        }

        public string CustomParameter2
        {
            get { return m_CustomParameter2; }
            set { m_CustomParameter2 = value; }
        }
        
        public MessageType MsgType
        {
            get { return m_MessageType; }
        }

        public NotificationButtons Buttons 
        {
            get { return m_Buttons; }
        }

        public string Message
        {
            get { return m_Message; }
        }

        public bool TimerEnabled
        {
            get { return m_ShowTimer; }
        }

        public int TimeVisible
        {
            get { return m_ShowTime; }
        }

        public System.Drawing.Color MessageColor
        {
            get { return m_MessageColor; }
        }

        public bool Modal
        {
            get { return m_Modal; }
        }

        /// <summary>
        /// Reports the noClosing constructor argument.
        /// </summary>
        public bool NotClosing
        {
            get { return m_NoClosing; }
        }
        #endregion
    }
}
