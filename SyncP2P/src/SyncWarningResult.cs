/*
 * Lists outcomes of acting on a sync warning, with Resolved as 0, the value a default-initialised
 * field holds.
 */
namespace SyncP2P
{
    public enum SyncWarningResult
    {
        Resolved,
        Fail,
        NotShared,
        AlreadySolved,
        FileDoesNotExist,
        QueuedToSync,
        FileIgnored,
        NoPeers,
        InvalidOperation,
        DoneWithAdditionalRename,
        ServerFileAlreadyDeletedDeleteObject,
        EmptyLocalFolderDeleted,
        EmptyRemoteFolderDeleted
    }
}
