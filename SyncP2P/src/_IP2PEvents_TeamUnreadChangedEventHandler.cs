/*
 * Handler shape for TeamUnreadChanged, taking the team as a COM interface.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_TeamUnreadChangedEventHandler([In, MarshalAs(UnmanagedType.Interface)] P2PTeam pTeam);
}
