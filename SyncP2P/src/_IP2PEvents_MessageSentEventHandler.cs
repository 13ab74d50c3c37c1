/*
 * MessageSent handler: the message and a peer, both marshalled as COM interfaces.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_MessageSentEventHandler([In, MarshalAs(UnmanagedType.Interface)] P2PMessage pMessage, [In, MarshalAs(UnmanagedType.Interface)] P2PPeer pPeer);
}
