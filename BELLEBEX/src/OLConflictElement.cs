using System;
using System.Collections.Specialized;

namespace BELLEBEX
{
    /// <summary>
    /// Speichert Informationen für Message-Konflikte.
    /// </summary>
    public class OLConflictElement
	{
        /// <summary>
        /// Collects, for one network, record and local request, all foreign requests in conflict
        /// with it.
        /// </summary>
        private String m_NetworkID;
        private String m_RecordID;
        private String m_OwnRequest;
        private StringCollection m_ForeignRequests;
        private bool m_MessageShown;
        private bool m_DialogShow;

        /// <summary>
        /// Always starts with exactly one foreign request, so ForeignRequests is never empty after
        /// construction. Both flags start false.
        /// </summary>
        internal OLConflictElement(String networkID, String recordID, String ownRequestID, String foreignRequestID)
        {
            this.m_NetworkID = networkID;
            this.m_RecordID = recordID;
            this.m_OwnRequest = ownRequestID;
            this.m_ForeignRequests = new System.Collections.Specialized.StringCollection();
            this.m_ForeignRequests.Add(foreignRequestID);
            this.m_MessageShown = false;
            this.m_DialogShow = false;
        }


        /// <summary>
        /// Only the network, record and own-request IDs identify an entry; the foreign requests
        /// play no part, so a match lets a caller add to the existing entry.
        /// </summary>
        internal bool CompareItem(String networkID, String recordID, String ownRequestID)
        {

            if ((this.m_NetworkID == networkID) && (this.m_RecordID == recordID) && (this.m_OwnRequest == ownRequestID))
                return true;
            return false;
        }

        /// <summary>
        /// Duplicate IDs are not filtered, so adding the same foreign request twice lists it twice.
        /// </summary>
        internal void AddForeignRequest(String foreignRequestID)
        {
            this.m_ForeignRequests.Add(foreignRequestID);
        }

        #region public Interface
        /// <summary>
        /// Gibt die Id des Ordners im Konflikt zurück.
        /// </summary>
        public String NetworkID
        {
            get { return this.m_NetworkID; }
        }

        /// <summary>
        /// Gibt die Id des Eintrages im Konflikt zurück.
        /// </summary>
        public String RecordID
        {
            get { return this.m_RecordID; }
        }

        /// <summary>
        /// True - Meldung schon einmal angezeigt.
        /// </summary>
        public bool MessageShown
        {
            get { return this.m_MessageShown; }
            set { this.m_MessageShown = value; }
        }

        /// <summary>
        /// Lokale Anfrage im Konflikt.
        /// </summary>
        public String OwnRequest
        {
            get { return this.m_OwnRequest; }
            // Changing OwnRequest changes what CompareItem matches against.
            set { this.m_OwnRequest = value; }
        }

        /// <summary>
        /// Gibt die vom anderen Rechner ausgehenden Anfragen im Konflikt zurück.
        /// </summary>
        public StringCollection ForeignRequests
        {
            // Returns the live collection, so changes made by callers alter this entry's list.
            get { return this.m_ForeignRequests; }
        }


        /// <summary>
        /// Gibt true zurück, wenn der Dialog für diesen Eintrag angezeigt werden soll.
        /// </summary>
        public bool DialogShow
        {
            get { return this.m_DialogShow; }
            set { this.m_DialogShow = value; }
        }
        #endregion
	}
}
