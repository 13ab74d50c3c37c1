/*
 * Handler shape for SyncWarningDeleted, taking the warning as a COM interface.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_SyncWarningDeletedEventHandler([MarshalAs(UnmanagedType.Interface), In] P2PSyncWarning syncWarning);
}
