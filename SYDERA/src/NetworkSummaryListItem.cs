/*
 * One row of the network summary report: a network name taken from the network list, and the
 * translated type caption that NetworkSummary gives every row.
 */
namespace SYDERA
{
    class NetworkSummaryListItem
    {
        private string networkName;
        private string networkType;
        public NetworkSummaryListItem(string netName, string netType)
        {
            this.networkName = netName;
            this.networkType = netType;
        }

        public string networkListNetName
        {
            get
            {
                return this.networkName;
            }
            set
            {
                this.networkName = value;
            }
        }

        public string networkListNetType
        {
            get
            {
                return this.networkType;
            }
            set
            {
                this.networkType = value;
            }
        }
    }
}
