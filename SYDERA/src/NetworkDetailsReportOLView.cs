/*
 * A form that shows the OL network details report: the constructor only stores its inputs, and the
 * Load handler builds the data and refreshes the viewer.
 */
using System;
using System.Windows.Forms;
using BELDADEX;

namespace SYDERA
{
    public partial class NetworkDetailsReportOLView : Form
    {
        System.Windows.Forms.ListView networkDetailsMemberListItems;
        System.Windows.Forms.ListView networkDetailsOLFolderListItems;
        BELDADEX.NetworkType netType;
        NetworkDetails networkDetails;
        private string netName = string.Empty;

        /// <summary>
        /// The ListViews are kept by reference and read only when the form loads, so rows changed
        /// in them before the form is shown appear in the report.
        /// </summary>
        public NetworkDetailsReportOLView(string netName, System.Windows.Forms.ListView memberList, System.Windows.Forms.ListView olFolderList, BELDADEX.NetworkType netType)
        {
            InitializeComponent();
            this.netName = netName;
            this.networkDetailsMemberListItems = memberList;
            this.networkDetailsOLFolderListItems = olFolderList;
            this.netType = netType;
        }

        private void NetworkDetailsReportView_Load(object sender, EventArgs e)
        {
            this.networkDetails = new NetworkDetails(this.netName, this.networkDetailsMemberListItems, this.networkDetailsOLFolderListItems, this.netType);
                        
            // The data sources are assigned before RefreshReport so the report renders with these
            // rows; all three collections come from the NetworkDetails created just above.
            networkDetailsHeaderDataSetBindingSource.DataSource = this.networkDetails.GetNetworkHeaders();
            networkDetailsMemberListDataSetBindingSource.DataSource = this.networkDetails.GetNetworkMembers();
            networkDetailsOLFolderListDataSetBindingSource.DataSource = this.networkDetails.GetNetworkOLFolders();

            this.networkDetailsReportOLViewer.RefreshReport();
        }
    }
}
