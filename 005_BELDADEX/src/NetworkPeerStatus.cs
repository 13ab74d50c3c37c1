namespace BELDADEX {
    /// <summary>
    /// Unknown is -1, so a zeroed field reads as Syncing, not Unknown.
    /// </summary>
    public enum NetworkPeerStatus {
        Unknown = -1,
        Syncing = 0,
        Waiting = 1
    }
}
