namespace BELDADEX {
    /// <summary>
    /// Values run from zero in listed order; Unknown is zero, the default.
    /// </summary>
    public enum LicenseExceededReason {
        Unknown,IsExpired,NumberOLNetworks,NumberFSNetworks,NumberOLPeers,NumberFSPeers,NumberOLFolders,PersonalEditionNotOwnOL,PersonalEditionNotOwnFS,
        /// <summary>
        /// The licence logic's names of the same reasons (LicenseOK: no reason recorded; the P2PUser...
        /// reasons: a personal or free edition sharing a group with another user).
        /// </summary>
        LicenseOK = Unknown,
        LicenseExpired = IsExpired,
        MaxOLNetworksExceeded = NumberOLNetworks,
        MaxFSNetworksExceeded = NumberFSNetworks,
        MaxOLPeersExceeded = NumberOLPeers,
        MaxFSPeersExceeded = NumberFSPeers,
        MaxOLFoldersExceeded = NumberOLFolders,
        P2PUserOfOnlineGroupExceeded = PersonalEditionNotOwnOL,
        P2PUserOfFSGroupExceeded = PersonalEditionNotOwnFS
    }
}
