namespace BELDADEX {
    /// <summary>
    /// Unknown is zero, so an uninitialised field reads as Unknown.
    /// </summary>
    public enum OutlookOperation {
        Unknown, ModifyOperation, DeleteOperation, AddOperation
    }
}
