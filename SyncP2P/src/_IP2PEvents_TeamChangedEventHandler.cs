/*
 * Handler shape for TeamChanged, taking the team as a COM interface.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_TeamChangedEventHandler([MarshalAs(UnmanagedType.Interface), In] P2PTeam pTeam);
}
