/*
 * Pairs a peer ID with a time stamp, and treats two entries as equal when both strings match.
 */
namespace BELLEBEX
{
	public class OLRequestHistoryEntry
	{
		private string peerID;
		private string timeStamp;

		public OLRequestHistoryEntry(string peerID, string timeStamp)
		{
			this.peerID = peerID;
			this.timeStamp = timeStamp;
		}

		/// <summary>
		/// This overloads Object.Equals rather than overriding it, so it is used only when the
		/// argument is typed OLRequestHistoryEntry.
		/// </summary>
		public bool Equals(OLRequestHistoryEntry entry)
		{
			if (entry.peerID == peerID && entry.timeStamp == timeStamp)
				return true;

			return false;
		}

		public string PeerID
		{
			get { return peerID; }
		}

		public string TimeStamp
		{
			get { return timeStamp; }
		}
	}
}
