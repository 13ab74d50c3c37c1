/*
 * Handler shape for PeerChanged, taking the peer without its team.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_PeerChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] P2PPeer pPeer);
}
