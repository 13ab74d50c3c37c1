namespace BELDADEX {
    /// <summary>
    /// Values rise with listed order, so reordering changes any stored status.
    /// </summary>
    public enum NetworkStatus {
        Invited = 0, DownloadingInitialData, ReadyForImport, Ready,
        /// <summary>
        /// The statuses of the other parts from here on. ready and READY are Ready; disponible and
        /// Active are Available; the names of a running network are below; unknown and StatusUnknown are UNKNOWN. The rest
        /// have no counterpart.
        /// </summary>
        ready = Ready,
        READY = Ready,
        Available = 4,
        Closed = 5,
        Created = 7,
        DBConfiguredWithOutlookAccess = 8,
        DownloadComplete = 9,
        DownloadTransaction = 10,
        Empty = 11,
        Error = 12,
        ImportFinished = 13,
        Importing = 14,
        Initialized = 15,
        Joined = 16,
        Monitoring = 17,
        Normal = 18,
        NotConfigured = 19,
        NotInitialized = 20,
        NotInitiated = 21,
        NotJoined = 22,
        Paused = 24,
        Pending = 25,
        PreConfigured = 26,
        ReadOnly = 27,
        Sharing = 29,
        UNKNOWN = 30,
        WAITING_FOR_NETWORK_CONFIRM = 31,
        WORK = 32,
        failed = 33,
        none = 34,
        notSetup = 35,
        présent = 36,
        Active = Available,
        Expanding = 38,
        PeerAvailable = 39,
        Competition = 40,
        DownloadFailed = 41,
        Downloading = 42,
        Frozen = 43,
        OCNetNotFound = 45,
        OCSolNotFound = 46,
        OCSyncDisabled = 47,
        Unlocking = 50,
        disponible = Available,
        /// <summary>
        /// A running network: a file-sharing network is Sharing (FSNetwork), an Outlook network présent
        /// (OLNetwork.Core). The main window's names of a running network are Sharing; the sync engine's (on
        /// Outlook networks) présent.
        /// </summary>
        Online = Sharing,
        Good = Sharing,
        OCSyncEnabled = Sharing,
        Syncing = présent,
        Connected = présent,
        OLNETWORKCONFIRMED = présent,
        SYNCING = Syncing,
        unknown = UNKNOWN,
        StatusUnknown = UNKNOWN,
    }
}
