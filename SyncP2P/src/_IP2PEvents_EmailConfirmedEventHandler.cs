/*
 * EmailConfirmed handler signature: receives the confirmed address as a string.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IP2PEvents_EmailConfirmedEventHandler([In, MarshalAs(UnmanagedType.BStr)] string Email);
}
