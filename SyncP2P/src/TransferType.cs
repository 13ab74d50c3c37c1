/*
 * Lists the routes a file transfer can take, numbered 0 through 4.
 */
namespace SyncP2P
{
    public enum TransferType
    {
        DirectTransfer,
        ProxyTransfer,
        StuntTransfer,
        MultiProxyTransfer,
        ServerRelayTransfer
    }
}
