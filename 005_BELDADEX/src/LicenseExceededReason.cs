namespace BELDADEX {
    /// <summary>
    /// Values run from zero in listed order; Unknown is zero, the default.
    /// </summary>
    public enum LicenseExceededReason {
        Unknown,IsExpired,NumberOLNetworks,NumberFSNetworks,NumberOLPeers,NumberFSPeers,NumberOLFolders,PersonalEditionNotOwnOL,PersonalEditionNotOwnFS
    }
}
