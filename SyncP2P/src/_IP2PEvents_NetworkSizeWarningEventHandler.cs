/*
 * NetworkSizeWarning handler: file name, P2PFileOperation and the team's 64-bit id.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_NetworkSizeWarningEventHandler([MarshalAs(UnmanagedType.BStr), In] string Filename, [In] P2PFileOperation operation, [In] ulong teamUid);
}
