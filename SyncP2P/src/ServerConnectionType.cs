/*
 * Lists ways of reaching the server: Direct is 0 and None is 2.
 */
namespace SyncP2P
{
    public enum ServerConnectionType
    {
        ServerConnectionDirect,
        ServerConnectionProxy,
        ServerConnectionNone
    }
}
