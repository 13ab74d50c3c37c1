/*
 * Keeps SyncP2P transfers in a typed list, each wrapped with a display number that starts at 0 and
 * is set by callers. Sort() without a comparer orders the wrappers by that number through
 * CompareTo.
 */
using System;
using SyncP2P;




namespace P2PProcessor
{
	public class ActiveTransferCollection : System.Collections.CollectionBase
	{
		
		public ActiveTransferCollection()
		{
		}

		public void Add(ActiveTransferWrapper at)
		{
			this.List.Add(at);
		}
		
		public void Remove(int index) 
		{
			// An index outside 0..Count-1 is ignored silently instead of throwing.
			if ((index > Count - 1) || (index < 0))
			{
				return;
			}
			else
			{
				List.RemoveAt(index);
			}
		}

		public void Sort()
		{
			InnerList.Sort();
		}

		public void Sort(System.Collections.IComparer comparer)
		{	
			InnerList.Sort(comparer);
		}

		public void Sort(int index, int count, System.Collections.IComparer comparer)
		{	
			InnerList.Sort(index, count, comparer);
		}

		public object SyncRoot 
		{ 
			get { return InnerList.SyncRoot; }
		}
	    
		public ActiveTransferWrapper this[int index]
		{
			get { return (ActiveTransferWrapper)List[index]; }
		    
			set 
			{ 
				// The new item goes in before the old one, which shifts to index+1 and is then
				// removed; both steps go through List, so CollectionBase's insert and remove hooks
				// run.
				List.Insert(index, value);
				List.RemoveAt(index + 1);
			}
		}
	}

	public class ActiveTransferWrapper : IComparable
	{
		private SyncP2P.ActiveTransfer m_ActiveTransfer;
		private long m_ID;

		public ActiveTransferWrapper(SyncP2P.ActiveTransfer acTransfer)
		{
			m_ActiveTransfer = acTransfer;
			m_ID = 0;
		}

		public SyncP2P.ActiveTransfer ActiveTransfer
		{
			get
			{
				return m_ActiveTransfer;
			}
		}

		public long DisplayID
		{
			get
			{
				return m_ID;
			}
			set
			{
				m_ID = value;
			}
		}

		/// <summary>
		/// Wrappers are ordered by their display number.
		/// </summary>
		public int CompareTo(object obj)
		{
			// obj must be a non-null wrapper, or the cast or field read throws; ids 3 and 7 give a
			// negative result, so 3 sorts first.
			return m_ID.CompareTo(((ActiveTransferWrapper)obj).m_ID);
		}
	}
}
