namespace BELDADEX {
    /// <summary>
    /// Values rise with listed order, so reordering changes any stored status.
    /// </summary>
    public enum NetworkStatus {
        Invited = 0, DownloadingInitialData, ReadyForImport, Ready
    }
}
