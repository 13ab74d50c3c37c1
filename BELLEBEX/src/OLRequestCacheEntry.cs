/*
 * Holds the cached state of one request, keyed by its RID. The ID and the own-request and
 * responded flags are fixed when the entry is built. Only the conflict flag, the received
 * responses and the last-sight text can change afterwards.
 */
using System;

namespace BELLEBEX
{
	/// <summary>
	/// Marks the private fields for runtime serialization, so every field here is stored with the
	/// entry.
	/// </summary>
	[System.Serializable]
	public class OLRequestCacheEntry
	{
		private string rID;
		private bool isConflict;
		private bool isOwnRequest;
		private bool isResponded;
		private string recievedResponses;
		private string lastSight;

		public OLRequestCacheEntry(string _strRID, bool _bIsConflict, bool _bOwnRequest, bool _bResponded, string _RecievedResponses, string _strLastSight)
		{
			rID = _strRID;
			isConflict = _bIsConflict;
			isOwnRequest = _bOwnRequest;
			isResponded = _bResponded;
			recievedResponses = _RecievedResponses;
			lastSight = _strLastSight;
		}

		public string RID
		{
			get { return rID; }
		}

		public bool IsConflict
		{
			get { return isConflict; }
			set { isConflict = value; }
		}

		public bool IsOwnRequest
		{
			get { return isOwnRequest; }
		}

		public bool IsResponded
		{
			get { return isResponded; }
		}

		public string RecievedResponses
		{
			get { return recievedResponses; }
			set { recievedResponses = value; }
		}

		public string LastSight
		{
			get { return lastSight; }
			set { lastSight = value; }
		}
    }
}
