/*
 * Holds a record of one disallowed Outlook operation: its type, network name and folder, set once
 * in a constructor and exposed read-only.
 */
using System;

namespace BELDADEX
{
    public class UnpermittedOutlookOperation
    {
        private OutlookOperation m_Type;
        private string m_NetworkName;
        private string m_Folder;

        /// <summary>
        /// The defaults are Unknown and empty strings; the other constructor stores its arguments
        /// as given.
        /// </summary>
        public UnpermittedOutlookOperation()
        {
            m_Type = OutlookOperation.Unknown;
            m_NetworkName = string.Empty;
            m_Folder = string.Empty;
        }

        public UnpermittedOutlookOperation(OutlookOperation type, string name, string folder)
        {
            m_Type = type;
            m_NetworkName = name;
            m_Folder = folder;
        }

        public OutlookOperation Type
        {
            get { return m_Type; }
        }

        public string NetworkName
        {
            get { return m_NetworkName; }
        }

        public string Folder
        {
            get { return m_Folder; }
        }
    }
}
