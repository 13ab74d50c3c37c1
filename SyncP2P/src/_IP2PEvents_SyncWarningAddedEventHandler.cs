/*
 * Handler shape for SyncWarningAdded, taking the warning as a COM interface.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_SyncWarningAddedEventHandler([MarshalAs(UnmanagedType.Interface), In] P2PSyncWarning syncWarning);
}
