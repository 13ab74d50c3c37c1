/*
 * Handler shape for MessageReceived, taking the message as a COM interface.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_MessageReceivedEventHandler([In, MarshalAs(UnmanagedType.Interface)] P2PMessage pMessage);
}
