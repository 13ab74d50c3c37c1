/*
 * Lists the jobs the timer processes, each pinned to an explicit integer from 0 to 22 with no
 * gaps.
 */
namespace BELLEBEX
{
    /// <summary>
    /// The actions processed by the timer.
    /// </summary>
    public enum ActionType : int
    {
        /// <summary>
        /// Every value is written out, so an integer cast to ActionType keeps its meaning only
        /// while these numbers stay unchanged; adding a member after 22 leaves the existing numbers
        /// alone.
        /// </summary>
        InitSyncP2P = 0,
        CheckLicense = 1,
        InitRequestWatchers = 2,
        LoadSNCache = 3,
        OLConflictManagement = 4,
        FSConflictManagement = 5,
        WatchForNotifications = 6,
        CheckMessages = 7,
        ProcessDiagnosticsWrapper = 8,
        ProcessDebugList = 9,
        InformGUIAboutUnpermittedFSActions = 10,
        RefreshConfiguration = 11,
        CheckIfOlWatchIsRunning = 12,
        ProcessNotifsAndRequests = 13,
        CleanUpActiveTransfersList = 14,
        CheckInvitations = 15,
        ValidateOLW = 16,
        CheckRequestItemMessages = 17,
        ProcessMisc = 18,
        SolveAllConflicts = 19,
        RescanAllOLNetworks = 20,
        CheckReceivedUserMessages = 21,
        CheckIfRemovableDrivesAreAvailable = 22,
    }
}
