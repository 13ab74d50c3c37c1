/*
 * Handler shape for TeamDeleted, taking the team as a COM interface.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_TeamDeletedEventHandler([MarshalAs(UnmanagedType.Interface), In] P2PTeam pTeam);
}
