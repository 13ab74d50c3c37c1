/*
 * A form that shows the sync folder network details report, which has a header dataset and a
 * member dataset but no folder dataset; the sync folder path goes into the header row.
 */
using System;
using System.Windows.Forms;
using BELDADEX;

namespace SYDERA
{
    public partial class NetworkDetailsReportSFView : Form
    {
        System.Windows.Forms.ListView networkDetailsMemberListItems;
        BELDADEX.NetworkType netType;
        NetworkDetails networkDetails;
        private string netName = string.Empty;
        private string syncFolderString = string.Empty;

        /// <summary>
        /// The inputs are only stored here; the member ListView is read in the Load handler, after
        /// the form's components exist.
        /// </summary>
        public NetworkDetailsReportSFView(string netName, System.Windows.Forms.ListView memberList, string sFolderPath, BELDADEX.NetworkType netType)
        {
            InitializeComponent();
            this.netName = netName;
            this.networkDetailsMemberListItems = memberList;
            this.syncFolderString = sFolderPath;
            this.netType = netType;
        }

        private void NetworkDetailsReportSFView_Load(object sender, EventArgs e)
        {
            this.networkDetails = new NetworkDetails(this.netName, this.networkDetailsMemberListItems, this.syncFolderString, this.netType);
                        
            // Binding happens before RefreshReport so the first render already has the header and
            // member rows.
            networkDetailsHeaderDataSetBindingSource.DataSource = this.networkDetails.GetNetworkHeaders();
            networkDetailsMemberListDataSetBindingSource.DataSource = this.networkDetails.GetNetworkMembers();
            
            this.networkDetailsReportSFViewer.RefreshReport();
        }
    }
}
