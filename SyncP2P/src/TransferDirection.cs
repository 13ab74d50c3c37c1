/*
 * Marks a transfer as a download (0) or an upload (1).
 */
namespace SyncP2P
{
    public enum TransferDirection
    {
        DownloadTransfer,
        UploadTransfer
    }
}
