namespace BELDADEX {
    /// <summary>
    /// Members number implicitly from zero; appending keeps existing stored values unchanged.
    /// </summary>
    public enum SyncFileOperation {
        Unknown, ModifyOperation, RenameOperation, MoveOperation, DeleteOperation, AddOperation, UnsetReadOnlyOperation,QuotaSizeWarning,QuotaSizeExceeded,
        /// <summary>
        /// The other parts' names of the engine's operations above (the engine's names come in through
        /// P2PProcessor by name), then the operations that have no counterpart.
        /// </summary>
        CHANGE = ModifyOperation, Modify = ModifyOperation,
        RENAME = RenameOperation,
        MOVE = MoveOperation, Move = MoveOperation,
        DELETE = DeleteOperation, Delete = DeleteOperation, FileDeleted = DeleteOperation,
        CREATE = AddOperation, Create = AddOperation, FileAdded = AddOperation,
        FILE_QUOTA_WARNING = QuotaSizeWarning,
        FILE_QUOTA_EXCEEDED = QuotaSizeExceeded, SizeLimitExceeded = QuotaSizeExceeded,
        DELETE_DIRECTORY = 9, DeleteFolder = DELETE_DIRECTORY, FolderDeleted = DELETE_DIRECTORY,
        FolderAdded = 10,
        FileSizeChanged = 11,
        FileRenamedFromFormerName = 12,
        FileRenamedToNewName = 13,
        FileMovedFromFormerDestination = 14,
        Copy = 15,
        Overwrite = 16,
    }
}
