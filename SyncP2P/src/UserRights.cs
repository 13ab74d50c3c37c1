/*
 * Lists access levels passed to InviteUser and SetRights, from ReadOnly (0) to FullAccess (2).
 */
namespace SyncP2P
{
    public enum UserRights
    {
        ReadOnly,
        ModifyOwn,
        FullAccess
    }
}
