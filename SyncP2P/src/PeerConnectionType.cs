/*
 * Lists how a peer link is made, with InProgress as 0, the default.
 */
namespace SyncP2P
{
    public enum PeerConnectionType
    {
        InProgress,
        Direct,
        Proxy,
        Stunt
    }
}
