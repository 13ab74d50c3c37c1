using SyncP2P;

namespace P2PProcessor
{
	/// <summary>
	/// Summary description for TransferStatus.
	/// </summary>
	public class TransferStatus
	{
		TransferQueue _FromPeer;
		TransferQueue _FromServer;
		TransferQueue _ToServer;

		/// <summary>
		/// Initializes a new instance of the <see cref="TransferStatus"/> class.
		/// </summary>
		/// <param name="trStatus">The tr status.</param>
		public TransferStatus( SyncP2P.TransferStatus trStatus)
		{
			// Each direction is copied into its own snapshot, so all three reflect the moment this
			// constructor runs.
			_FromPeer = new TransferQueue( trStatus.FromPeer);
			_FromServer = new TransferQueue( trStatus.FromServer);
			_ToServer = new TransferQueue( trStatus.ToServer);
		}

		/// <summary>
		/// Gets from peer.
		/// </summary>
		/// <value>From peer.</value>
		public TransferQueue FromPeer
		{
			get{return _FromPeer;}
		}

		/// <summary>
		/// Gets from server.
		/// </summary>
		/// <value>From server.</value>
		public TransferQueue FromServer
		{
			get{return _FromServer;}
		}

		/// <summary>
		/// Gets to server.
		/// </summary>
		/// <value>To server.</value>
		public TransferQueue ToServer
		{
			get{return _ToServer;}
		}
	}
}
