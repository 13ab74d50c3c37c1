/*
 * PeerAdded handler: the added peer and its team, passed as COM interfaces.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_PeerAddedEventHandler([In, MarshalAs(UnmanagedType.Interface)] P2PPeer pPeer, [MarshalAs(UnmanagedType.Interface), In] P2PTeam pTeam);
}
