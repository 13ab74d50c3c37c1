namespace BELDADEX {
    /// <summary>
    /// Members number implicitly from zero; appending keeps existing stored values unchanged.
    /// </summary>
    public enum SyncFileOperation {
        Unknown, ModifyOperation, RenameOperation, MoveOperation, DeleteOperation, AddOperation, UnsetReadOnlyOperation,QuotaSizeWarning,QuotaSizeExceeded
    }
}
