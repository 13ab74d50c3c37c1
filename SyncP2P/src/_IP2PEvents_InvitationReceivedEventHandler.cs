/*
 * Handler shape for InvitationReceived, taking the invitation as a COM interface.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_InvitationReceivedEventHandler([MarshalAs(UnmanagedType.Interface), In] P2PInvitation pInvitation);
}
