/*
 * Lists kinds of sync warning, with NoWarning as 0, so a zeroed value means none.
 */
namespace SyncP2P
{
    public enum SyncWarningType
    {
        NoWarning,
        RenameFileLocked,
        MoveFileLocked,
        DeleteFileLocked,
        UpdateFileLocked,
        IncorrectChecksum,
        ConflictRename,
        DeleteFolderLocked,
        AddFileLocked,
        FilenameTooLong
    }
}
