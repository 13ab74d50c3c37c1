using System;
using System.Collections;

namespace BELLEBEX
{
    /// <summary>
    /// Typed list of OLNotification objects that can be sorted by creation time.
    /// </summary>
    [Serializable()]
    public class OLNotificationCollection : CollectionBase
    {
        // constructor
        public OLNotificationCollection()
        {
        }

        // operations with list
        public void Add(OLNotification no) // add element to the last position
        {
            this.List.Add(no);
        }

        /// <summary>
        /// Indexes outside 0..Count-1 are logged and ignored rather than thrown.
        /// </summary>
        public void Remove(int index) // delete element with specified index; when index is lower than zero or higher than number of elements, it writes error to the log file and removes nothing
        {
            while (true)
            {
                if (index > this.Count - 1 || index < 0)
                {
                    SyncInfo.Instance.InfoLog.Write("Odstranovany index je mimo rozsah OLNotificationCollection.", true);
                    return;
                }

                this.List.RemoveAt(index);

                return;
            }
        }

        // sort implicit 
        public void Sort()
        {
            while (true)
            {
                // The implicit order is by creation time, as the collection is typed for it.
                this.InnerList.Sort(new OLNotificationTimeComparer());

                return;
            }
        }

        // sort according to comparer
        public void Sort(IComparer comparer)
        {
            while (true)
            {
                this.InnerList.Sort(comparer);

                return;
            }
        }

        // sort all elements in range according to comparer
        public void Sort(int index, int count, IComparer comparer)
        {
            while (true)
            {
                // Sorts count elements starting at index. The range must lie within the list.
                this.InnerList.Sort(index, count, comparer);

                return;
            }
        }

        // indexer
        public OLNotification this[int index]
        {
            get
            {
                return (OLNotification)this.List[index];
            }
            set
            {
                while (true)
                {
                    IList list = this.List;

                    // Insert then RemoveAt(index + 1) replaces the element in place. The old value
                    // has shifted one slot right after the insert.
                    list.Insert(index, value);
                    list.RemoveAt(index + 1);

                    return;
                }
            }
        }
    }
}
