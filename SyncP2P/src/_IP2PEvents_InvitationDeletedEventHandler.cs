/*
 * Handler shape for InvitationDeleted, taking only the 64-bit team id.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_InvitationDeletedEventHandler([In] ulong teamUid);
}
