/*
 * Builds the data for a network summary report from a GlacialList of networks. Each row becomes
 * one list item paired with a translated network type caption, and a single header row holds a
 * peer name and email. The type caption is chosen once from the NetworkType argument and applied
 * to every row. Both collections are filled only in the constructor and returned as the field
 * objects themselves.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using GlacialComponents.Controls;
using BELDADEX;

namespace SYDERA
{
    class NetworkSummary
    {
        private ArrayList oNetworkSumHeader = new ArrayList();
        private List<NetworkSummaryListItem> oNetworkSumList;
        /// <summary>
        /// Not set by the constructor, so NetSumName returns null until it is assigned.
        /// </summary>
        private string netName;
        private string peerName;
        private string peerEmail;

        public NetworkSummary(GlacialComponents.Controls.GlacialList networkList, BELDADEX.NetworkType netType, string netPeerName, string netPeerEmail)
        {
            GlacialList tmpNetworkList = networkList;

            this.oNetworkSumList = new List<NetworkSummaryListItem>();
            string netSumType = string.Empty;

            peerName = netPeerName;
            peerEmail = netPeerEmail;

            // NetworkType.Local gets the peer-to-peer caption; any other value gets the central
            // caption.
            if (netType == NetworkType.Local)
            {
                netSumType = SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.SYNC_CONSOLE_RPT_PEER_TO_PEER);
            }
            else
            {
                netSumType = SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.SYNC_CONSOLE_RPT_CENTRAL);
            }

            try
            {
                for (int iIdx = 0; iIdx < tmpNetworkList.Count; iIdx++)
                {
                    // Only the second column of each row is read as the network name; a row
                    // without it throws and ends the loop.
                    oNetworkSumList.Add(new NetworkSummaryListItem(tmpNetworkList.Items[iIdx].SubItems[1].Text, netSumType));
                }

                // The header is added after the loop, so if any row fails, the header list stays
                // empty and only the rows before the failure remain in the item list.
                oNetworkSumHeader.Add(new NetworkSummaryHeader(peerName, peerEmail));
            }
            catch (Exception fillExp)
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog("NETWORKSUMLIST.FILL: " + fillExp.ToString(), true);
            }
        }
        
        public string NetSumName
        {
            get
            {
                return this.netName;
            }
            set
            {
                this.netName = value;
            }
        }

        public string netSumPeerName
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

        public string netSumPeerEmail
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

        public List<NetworkSummaryListItem> GetNetworkSumList()
        {
            return this.oNetworkSumList;
        }

        public ArrayList GetNetworkSumHeader()
        {
            return this.oNetworkSumHeader;
        }

    }
}
