/*
 * Handler shape for LocalPeerDeleted, which carries no arguments at all.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_LocalPeerDeletedEventHandler();
}
