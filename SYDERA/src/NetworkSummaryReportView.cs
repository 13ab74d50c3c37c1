using System;
using System.Windows.Forms;
using BELDADEX;

namespace SYDERA
{
    /// <summary>
    /// The summary report of the networks list (shown when no network is open): one row per network with its
    /// type, and a header with the user's name and e-mail. The sibling of NetworkDetailsReportOLView/SFView.
    /// </summary>
    public partial class NetworkSummaryReportView : Form
    {
        GlacialComponents.Controls.GlacialList networkListItems;
        BELDADEX.NetworkType netType;
        NetworkSummary networkSummary;
        private string peerName = string.Empty;
        private string peerEmail = string.Empty;

        public NetworkSummaryReportView(GlacialComponents.Controls.GlacialList networkList, BELDADEX.NetworkType netType, string peerName, string peerEmail)
        {
            InitializeComponent();
            this.networkListItems = networkList;
            this.netType = netType;
            this.peerName = peerName;
            this.peerEmail = peerEmail;
        }

        private void NetworkSummaryReportView_Load(object sender, EventArgs e)
        {
            this.networkSummary = new NetworkSummary(this.networkListItems, this.netType, this.peerName, this.peerEmail);

            networkSummaryHeaderDataSetBindingSource.DataSource = this.networkSummary.GetNetworkSumHeader();
            networkSummaryListDataSetBindingSource.DataSource = this.networkSummary.GetNetworkSumList();

            this.networkSummaryReportViewer.RefreshReport();
        }
    }
}
