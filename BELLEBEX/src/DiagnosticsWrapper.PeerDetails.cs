/*
 * Builds the peer text for the network diagnostics dialog in a table keyed by control names. It
 * then hands the table to the dialog and runs the dialog's refresh on its UI thread through
 * Invoke. A network or peer that is not found leaves its key out, so the refresh can receive a
 * partial or empty table.
 */
using System;
using System.Collections;
using System.Windows.Forms;

namespace BELLEBEX
{
    public partial class DiagnosticsWrapper
    {
        /// <summary>
        /// Shows the details of the clicked peer of a network in the network dialog.
        /// </summary>
        private void UpdatePeerDetails(string strNetworkID, string strPeerID)
        {
            // Created before the lookups, so an unknown network or peer still gives the dialog a
            // table, possibly empty.
            Hashtable peerData = new Hashtable();
            try
            {
                OLNetwork network = SyncInfo.Instance.GetOLNetworkByID(strNetworkID);
                if (network != null && network.Peers != null)
                {
                    peerData.Add("lblNUMPEERS", "Peers of " + network.NetworkName + ": " + network.Peers.Count.ToString());
                    SNNetworkPeer peer = network.GetPeerById(strPeerID);
                    if (peer != null)
                    {
                        peerData.Add("tbxDETAILS", "Peer: " + peer.PeerName + " (" + peer.PeerID + ")\r\n"
                            + "User: " + peer.UserName + " <" + peer.UserEmail + ">\r\n"
                            + "P2P ID: " + peer.P2PPeerID.ToString() + "\r\n"
                            + "Role: " + peer.Role.ToString() + "\r\n"
                            + "Status: " + peer.Status.ToString() + "\r\n"
                            + "Online: " + peer.OnlineState.ToString() + "\r\n"
                            + "Version: " + peer.Version + "\r\n"
                            + peer.LastCustomData);
                    }
                }

                // synchronize with main thread
                if (!diagDialog.IsDisposed && !diagDialog.oDiagNetwork.IsDisposed)
                {
                    // Set before the Invoke, so the refresh running on the dialog's thread reads
                    // this call's data.
                    diagDialog.oDiagNetwork.diagNetworkMetaData = peerData;
                    Diagnostics.RefreshDelegate oDel = new Diagnostics.RefreshDelegate(diagDialog.oDiagNetwork.PerformDetailsRefresh);
                    // Invoke waits until the refresh has run on the UI thread; the IsDisposed
                    // checks above keep it from being called on a closed dialog, where it would
                    // throw.
                    diagDialog.Invoke(oDel);
                }
                this.oLogIO.WriteTrace("option - refresh peer details - END", false);
            }
            catch (Exception ex)
            {
                // Any failure, in the lookups or in the Invoke, is shown to the user and logged
                // with the full exception text.
                MessageBox.Show(ex.ToString());
                this.oLogIO.WriteTrace("unregularity: " + ex.ToString(), true);
            }
        }
    }
}
