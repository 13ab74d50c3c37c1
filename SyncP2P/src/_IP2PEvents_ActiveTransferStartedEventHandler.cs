/*
 * Handler shape for ActiveTransferStarted, receiving the transfer as a COM interface.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_ActiveTransferStartedEventHandler([MarshalAs(UnmanagedType.Interface), In] ActiveTransfer ActiveTransfer);
}
