namespace BELDADEX {
    /// <summary>
    /// Unknown is -1, so a zeroed field reads as Syncing, not Unknown.
    /// </summary>
    public enum NetworkPeerStatus {
        Unknown = -1,
        Syncing = 0,
        Waiting = 1,
        /// <summary>The peer statuses the sync engine uses; none has a counterpart above.</summary>
        Initialized = 2,
        Invalid = 3,
        requested = 4,
        InvitationAccepted = 5,
        AVAILABLE = 6,
        Connected = 7,
        Online = 8,
        PeerOk = 9,
    }
}
