/*
 * Holds the peer name and email shown at the top of the network summary report; NetworkSummary
 * creates one for each summary.
 */
using System.Collections;

namespace SYDERA
{
    class NetworkSummaryHeader
    {
        private ArrayList oSummaryHeader = new ArrayList();
        private string peerName;
        private string peerEmail;

        public NetworkSummaryHeader(string hdrName, string hdrEmail)
        {
            this.peerName = hdrName;
            this.peerEmail = hdrEmail;

            // oSummaryHeader receives the two strings once, name first; later setter calls change
            // the fields but not these entries.
            this.oSummaryHeader.Add(this.peerName);
            this.oSummaryHeader.Add(this.peerEmail);
        }

        public string networkSummaryHeaderPeerName
        {
            get
            {
                return this.peerName;
            }
            set
            {
                this.peerName = value;
            }
        }

        public string networkSummaryHeaderPeerEmail
        {
            get
            {
                return this.peerEmail;
            }
            set
            {
                this.peerEmail = value;
            }
        }

        /// <summary>
        /// Holds two entries unless a caller changes the returned list: the peer name at index 0
        /// and the email at index 1.
        /// </summary>
        public ArrayList GetSummaryHeader()
        {
            return this.oSummaryHeader;
        }
    }
}
