namespace BELDADEX {
    /// <summary>
    /// Unknown is zero, so an uninitialised field reads as Unknown.
    /// </summary>
    public enum OutlookOperation {
        Unknown, ModifyOperation, DeleteOperation, AddOperation,
        /// <summary>The other parts' names of the same operations (an item added to or removed from a folder).</summary>
        Modify = ModifyOperation,
        Delete = DeleteOperation, DeleteItem = DeleteOperation, RemoveFromFolder = DeleteOperation,
        Create = AddOperation, CreateItem = AddOperation, ADD = AddOperation, AddToFolder = AddOperation
    }
}
