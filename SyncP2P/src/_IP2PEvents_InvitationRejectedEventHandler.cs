/*
 * InvitationRejected handler: the team's id and an email string.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_InvitationRejectedEventHandler([In] ulong teamUid, [MarshalAs(UnmanagedType.BStr), In] string Email);
}
