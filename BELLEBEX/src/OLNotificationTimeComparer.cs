using System;
using System.Collections;

namespace BELLEBEX
{
    // object of this class compare two objects of class OLNotification according to FileCreated time
    public class OLNotificationTimeComparer : IComparer
    {
        // constructor
        public OLNotificationTimeComparer()
        {
        }

        // compare function - according to notification file's created time
        public int Compare(object x, object y)
        {
            // Orders notifications oldest first by FileCreated. Arguments that are not
            // OLNotification throw InvalidCastException.
            OLNotification olNo1 = (OLNotification)x;
            OLNotification olNo2 = (OLNotification)y;

            DateTime T1 = olNo1.FileCreated;
            DateTime fileCreated = olNo2.FileCreated;

            return T1.CompareTo(fileCreated);
        }
    }
}
