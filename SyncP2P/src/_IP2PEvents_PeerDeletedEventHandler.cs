/*
 * PeerDeleted handler: the deleted peer and its team, passed as COM interfaces.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_PeerDeletedEventHandler([MarshalAs(UnmanagedType.Interface), In] P2PPeer pPeer, [In, MarshalAs(UnmanagedType.Interface)] P2PTeam pTeam);
}
