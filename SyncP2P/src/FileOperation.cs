/*
 * Lists six kinds of file change, each with an explicit int value.
 */
namespace SyncP2P
{
    public enum FileOperation : int
    {
        ModifyOperation = 0, 
        RenameOperation = 1,
        MoveOperation = 2,
        DeleteOperation = 3,
        AddOperation = 4,
        UnsetReadOnlyOperation = 5
    };
}
