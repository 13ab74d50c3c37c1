/*
 * Handler shape for FileSyncStatus, taking a uint timestamp and an int type.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_FileSyncStatusEventHandler([In] uint timestamp, [In] int MessageType);
}
