namespace P2PProcessor
{
	/// <summary>
	/// Summary description for TransferQueue.
	/// </summary>
	public class TransferQueue
	{
		/// <summary>
		/// A snapshot copied at construction; these values do not follow later changes in the
		/// service queue.
		/// </summary>
		long _bytes;
		long _files;

		/// <summary>
		/// Initializes a new instance of the <see cref="TransferQueue"/> class.
		/// </summary>
		/// <param name="trQueue">The tr queue.</param>
		public TransferQueue(SyncP2P.TransferQueue trQueue)
		{
			// Casting to long turns service values above long.MaxValue into negative numbers.
			_bytes = (long)trQueue.Bytes;
			_files = (long)trQueue.Files;
		}

		/// <summary>
		/// Gets the bytes.
		/// </summary>
		/// <value>The bytes.</value>
		public long Bytes
		{
			get{return _bytes;}
		}
		
		/// <summary>
		/// Gets the files.
		/// </summary>
		/// <value>The files.</value>
		public long Files
		{
			get{return _files;}
		}
	}
}
