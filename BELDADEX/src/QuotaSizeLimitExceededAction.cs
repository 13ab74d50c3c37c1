namespace BELDADEX
{
    /// <summary>
    /// Value 2 is named Unused but still a valid member; keep explicit numbers stable.
    /// </summary>
    public enum QuotaSizeLimitExceededAction
    {
        MoveFile = 0,
        DeleteFile = 1,
        Unused = 2,
        WarningOnly = 3,
        /// <summary>
        /// Warn is WarningOnly. The others have no counterpart; the script commands compare the names
        /// Inform_all_peers and Repopulate_network with ToString(), so each has its own value.
        /// </summary>
        Warn = WarningOnly,
        AddSpace = 4,
        UnShare = 5,
        BackupNewSpace = 6,
        VersionBackup = 7,
        CancelAddFile = 8,
        ContinueAddFile = 9,
        AskInvitedUser = 10,
        InformInvitedUserAndContinueAddFile = 11,
        Do_nothing = 12,
        Inform_all_peers = 13,
        Repopulate_network = 14,
        Stop = 15,
        StopUpload = 16,
        WarnAndUpload = 17,
        Ignore = 18,
        ToSpecifiedSize = 19,
        DisableQuotaSizeManagement = 20,
    }
}
