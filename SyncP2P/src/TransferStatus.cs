namespace SyncP2P
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Bytes and files waiting in one transfer queue.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8)]
    public struct TransferQueue
    {
        public ulong Bytes;
        public ulong Files;
    }

    /// <summary>
    /// The three transfer queues: from other peers, from the server and to the server.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack=8)]
    public struct TransferStatus
    {
        public TransferQueue FromPeer;
        public TransferQueue FromServer;
        public TransferQueue ToServer;
    }
}
