/*
 * Partial SyncInfo members that manage who belongs to a network. They remove a peer or a whole
 * user from an online (OL) or file (FS) network, with optional confirmation dialogs. They also
 * check and request the initial creation data of an online network, and send email invitations to
 * a file network. Networks are looked up by ID through GetOLNetworkByID first and then
 * GetFSNetworkByID. Peer traffic goes through p2pProcessor. Removal results are recorded in the
 * shared deletedOLNetworks and deletedP2PNetworks lists, so other SyncInfo code can see which
 * networks or teams this peer dropped. Most methods wrap their body in a do/while(true), but every
 * path inside returns or breaks, so each body runs its logic once.
 */
using System;
using System.Collections;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Windows.Forms;
using System.Xml;

using IWshRuntimeLibrary;

using BELDADEX;
using BELVITOR;
using P2PProcessor;


namespace BELLEBEX
{
    /// <summary>
    /// SyncInfo class. 
    /// Handle all the User, Network, Global functions.
    /// </summary>
    public sealed partial class SyncInfo
    {
        /// <summary>
        /// Removes the peer peerID, or every peer of its user, from the network networkID, or
        /// deletes the whole network when the target is its last manager. The online list is
        /// searched first and the file list second; the two branches follow the same decision
        /// steps. suppressMessages skips every dialog and takes the Yes answer, or "remove only
        /// this peer" where a choice is needed. Returns false when there is no P2P connection, the
        /// network or peer is unknown, permission is missing, or the user declines. Otherwise it
        /// returns true, even if the resulting network call reports failure.
        /// </summary>
        public bool RemovePeerFromNetwork(string networkID, string userName, string peerName, string peerID, bool suppressMessages)
        {
            do
            {
                // Nothing is checked or changed without a live P2P connection; the argument passed
                // is true.
                if (!P2PConnected(true))
                    return false;

                string errMsg;
                DialogResult groupResult = DialogResult.No;
                DecideBetween2Message decideBetweenMessage = null;
                bool deleteGroup = false;
                bool removeUser = false;
                bool removePeer = false;

                OLNetwork onlineNetwork = GetOLNetworkByID(networkID);
                if (onlineNetwork != null)
                {
                    // The target is resolved by ID only; userName and peerName are used just for
                    // logging and dialog text.
                    SNNetworkPeer setPeer = onlineNetwork.GetPeerById(peerID);

                    if (setPeer == null)
                    {
                        log.Write("SyncInfo -> Access Denied : " + peerID + " : " + userName + " : " + peerName + " !", true);
                        return false;
                    }

                    // Without uninvite rights the caller may only remove peers that belong to its
                    // own user, matched by email ignoring case. In that case removePeer is preset,
                    // but the dialog below can still overwrite it. Any other target ends with the
                    // TransMsg(621) message and false.
                    if (!this.OLPermissionsOf(onlineNetwork.ThisPeer.Role).UninviteAllowed)
                    {
                        if (setPeer.UserEmail.ToLower() == this.thisPeer.EmailAddress.ToLower())
                        {
                            removePeer = true;
                        }
                        else
                        {
                            if (!suppressMessages)
                            {
                                errMsg = languageIO.TransMsg(621);
                                errMsg = errMsg.Replace("%NetworkName%", onlineNetwork.NetworkName);
                                errMsg = errMsg.Replace("%P2P%", "");
                                System.Windows.Forms.MessageBox.Show(errMsg);
                            }
                            return false;
                        }
                    }


                    // secondSingle stays true when no other peer in this network has the target's
                    // email, so the target is that user's only peer here.
                    bool secondSingle = true;
                    foreach (SNNetworkPeer checkP in onlineNetwork.Peers)
                    {
                        if (checkP.UserEmail.ToLower() == setPeer.UserEmail.ToLower() && checkP.PeerID != setPeer.PeerID)
                        {
                            secondSingle = false;
                            break;
                        }
                    }

                    // lastManager is true when the target is a manager and no peer of a different
                    // user is a manager. Other manager peers of the same user do not count.
                    // Example: alice-pc1 (manager), alice-pc2 (manager), bob-pc (not a manager):
                    // removing alice-pc1 gives lastManager true.
                    bool lastManager = false;
                    if (setPeer.IsManager)
                    {
                        lastManager = true;
                        foreach (SNNetworkPeer checkM in onlineNetwork.Peers)
                        {
                            if (checkM.UserEmail.ToLower() != setPeer.UserEmail.ToLower() &&
                                checkM.IsManager == true)
                            {
                                lastManager = false;
                                break;
                            }
                        }
                    }

                    // With a single peer, removing the peer and removing the user are the same
                    // action, so no peer/user choice is offered.
                    if (secondSingle)
                    {
                        //This is the only way to acces the user.
                        if (lastManager)
                        {
                            // Removing the last manager's only peer needs a Yes to TransMsg(626).
                            // Yes turns the request into deleting the network; any other answer
                            // aborts.
                            if (!suppressMessages)
                            {
                                errMsg = languageIO.TransMsg(626);
                                errMsg = errMsg.Replace("%NetworkName%", onlineNetwork.NetworkName);
                                errMsg = errMsg.Replace("%P2P%", "");
                                groupResult = ShowCustomMessageBox(Instance.Language.TransMsg(57), errMsg, Instance.Language.TransMsg(161),
                                                    Instance.Language.TransMsg(162), FormStartPosition.CenterScreen, true, true, false);
                            }
                            else
                                groupResult = DialogResult.Yes;

                            if (groupResult == DialogResult.Yes)
                                deleteGroup = true;
                            else
                                return false;
                        }
                        else
                            removeUser = true;
                    }
                    else
                    {
                        // The user has several peers here, so the dialog offers two radio options:
                        // this peer only (option1) or the whole user (option2). The TransMsg(604)
                        // text fills %UserPeer% for online networks.
                        if (!suppressMessages)
                        {
                            decideBetweenMessage = new DecideBetween2Message(this);
                            errMsg = languageIO.TransMsg(444);
                            errMsg = errMsg.Replace("%UserPeer%", languageIO.TransMsg(604));
                            errMsg = errMsg.Replace("%NetworkName%", onlineNetwork.NetworkName);
                            errMsg = errMsg.Replace("%P2P%", "");
                            decideBetweenMessage.messageLabel.Text = errMsg;

                            string tempString = languageIO.TransMsg(445);
                            tempString = tempString.Replace("%PeerName%", peerName);
                            tempString = tempString.Replace("%P2P%", "");
                            decideBetweenMessage.option1RadioButton.Text = tempString;

                            tempString = languageIO.TransMsg(446);
                            tempString = tempString.Replace("%UserName%", userName);
                            tempString = tempString.Replace("%P2P%", "");
                            decideBetweenMessage.option2RadioButton.Text = tempString;

                            decideBetweenMessage.okButton.Text = languageIO.TransMsg(162);
                            decideBetweenMessage.cancelButton.Text = languageIO.TransMsg(161);
                            decideBetweenMessage.ShowDialog();

                            groupResult = decideBetweenMessage.DialogResult;
                        }
                        else
                            groupResult = DialogResult.Yes;

                        // Only Cancel aborts. Any other dialog result continues with whichever
                        // radio button is checked. If neither button is checked, no flag gets set
                        // and the method falls through to the final return true.
                        if (groupResult == DialogResult.Cancel)
                            return false;
                        else
                        {
                            // decideBetweenMessage is only created when messages are shown, so its
                            // buttons are read only in that case. The silent path removes just the
                            // single peer.
                            if (!suppressMessages)
                            {
                                removePeer = decideBetweenMessage.option1RadioButton.Checked;
                                removeUser = decideBetweenMessage.option2RadioButton.Checked;
                            }
                            else
                            {
                                removePeer = true;
                                removeUser = false;
                            }

                            // Choosing to remove the whole user is treated like removing the last
                            // manager: it also needs a Yes to TransMsg(626), and Yes deletes the
                            // network instead.
                            if (removeUser && lastManager)
                            {
                                if (!suppressMessages)
                                {
                                    errMsg = languageIO.TransMsg(626);
                                    errMsg = errMsg.Replace("%NetworkName%", onlineNetwork.NetworkName);
                                    errMsg = errMsg.Replace("%P2P%", "");
                                    groupResult = ShowCustomMessageBox(Instance.Language.TransMsg(57), errMsg, Instance.Language.TransMsg(161),
                                                        Instance.Language.TransMsg(162), FormStartPosition.CenterScreen, true, true, false);
                                }
                                else
                                    groupResult = DialogResult.Yes;

                                if (groupResult == DialogResult.Yes)
                                    deleteGroup = true;
                                else
                                    return false;
                            }
                        }

                    }

                    // The flags are checked in a fixed order: deleteGroup first, then removeUser,
                    // then removePeer. So a preset removePeer from the permission step loses to
                    // removeUser when the target was the user's single peer.
                    if (deleteGroup)
                    {
                        log.WriteTrace("SyncInfo -> Delete Network " + onlineNetwork.NetworkName + " ( ID:" + onlineNetwork.NetworkID + " )" +
                            " because this is the last manager or the only connection to some members.", false);

                        // The ID is recorded in deletedOLNetworks before DeleteOrLeave runs. The
                        // result of DeleteOrLeave is kept in bResult but does not change the
                        // return value.
                        this.deletedOLNetworks.Add(onlineNetwork.NetworkID);
                        bool bResult = onlineNetwork.DeleteOrLeave(true, false);
                        log.WriteTrace("SyncInfo -> Delete Network : Communication is OK!", false);

                        return true;
                    }
                    else if (removeUser)
                    {
                        // Removing the only peer of a user gets one more confirmation,
                        // TransMsg(210), naming that peer. When the user has several peers, the
                        // radio choice already served as the confirmation.
                        if (secondSingle)
                        {
                            if (!suppressMessages)
                            {
                                errMsg = languageIO.TransMsg(210);
                                errMsg = errMsg.Replace("%NetworkName%", onlineNetwork.NetworkName);
                                errMsg = errMsg.Replace("%PeerName%", setPeer.PeerName);
                                errMsg = errMsg.Replace("%P2P%", "");
                                groupResult = ShowCustomMessageBox(Instance.Language.TransMsg(57), errMsg, Instance.Language.TransMsg(161),
                                                    Instance.Language.TransMsg(162), FormStartPosition.CenterScreen, true, true, false);
                            }
                            else
                                groupResult = DialogResult.Yes;

                            if (groupResult != DialogResult.Yes)
                                return false;
                        }

                        log.WriteTrace("SyncInfo -> Removing all peers for user :" + setPeer.UserEmail + " from " + onlineNetwork.NetworkName, false);
                        // RemoveUser receives the chosen peer; the log line describes this as
                        // removing all peers of that user's email.
                        onlineNetwork.RemoveUser(setPeer);

                        log.WriteTrace("SyncInfo -> Removing ready!", false);
                        return true;
                    }
                    else if (removePeer)
                    {
                        log.WriteTrace("SyncInfo -> Removing peer :" + setPeer.ToString() + " from " + onlineNetwork.NetworkName, false);
                        // When the caller removes its own peer, the network's P2P team ID goes
                        // into deletedP2PNetworks before RemovePeer is called.
                        if (setPeer.PeerID == this.thisPeer.PeerID)
                            this.deletedP2PNetworks.Add(onlineNetwork.P2PTeamID);
                        onlineNetwork.RemovePeer(setPeer);

                        log.WriteTrace("SyncInfo -> Removing ready!", false);
                        return true;
                    }

                    // Reached only when no flag was set, for example after OK with no radio button
                    // checked; nothing is removed, yet true is returned.
                    return true;
                }
                else
                {
                    // File-network branch. It matches the online branch except for these:
                    // FSPermissionsOf, message numbers 622 and 625, TransMsg(605) for %UserPeer%,
                    // and DeleteOrLeave with a single argument.
                    FSNetwork fileNetwork = GetFSNetworkByID(networkID);
                    if (fileNetwork != null)
                    {
                        SNNetworkPeer setPeer = fileNetwork.GetPeerById(peerID);

                        if (setPeer == null)
                        {
                            log.Write("SyncInfo -> Access Denied : " + peerID + " : " + userName + " : " + peerName + " !", true);
                            return false;
                        }

                        // Same own-user rule as the online branch: without uninvite rights only
                        // the caller's own peers can be removed, and anything else shows
                        // TransMsg(622) and returns false.
                        if (!FSPermissionsOf(fileNetwork.ThisPeer.Role).UninviteAllowed)
                        {
                            if (setPeer.UserEmail.ToLower() == thisPeer.EmailAddress.ToLower())
                            {
                                removePeer = true;
                            }
                            else
                            {
                                if (!suppressMessages)
                                {
                                    errMsg = languageIO.TransMsg(622);
                                    errMsg = errMsg.Replace("%NetworkName%", fileNetwork.NetworkName);
                                    errMsg = errMsg.Replace("%P2P%", "");
                                    System.Windows.Forms.MessageBox.Show(errMsg);
                                }
                                return false;
                            }
                        }


                        // Same single-peer test as the online branch: true when no other peer in
                        // the file network shares the target's email.
                        bool secondSingle = true;
                        foreach (SNNetworkPeer checkP in fileNetwork.Peers)
                        {
                            if (checkP.UserEmail.ToLower() == setPeer.UserEmail.ToLower() && checkP.PeerID != setPeer.PeerID)
                            {
                                secondSingle = false;
                                break;
                            }
                        }

                        // Same last-manager test: only manager peers with a different email clear
                        // the flag.
                        bool lastManager = false;
                        if (setPeer.IsManager)
                        {
                            lastManager = true;
                            foreach (SNNetworkPeer checkM in fileNetwork.Peers)
                            {
                                if (checkM.UserEmail.ToLower() != setPeer.UserEmail.ToLower() &&
                                    checkM.IsManager == true)
                                {
                                    lastManager = false;
                                    break;
                                }
                            }
                        }

                        if (secondSingle)
                        {
                            //This is the only way to acces the user.
                            if (lastManager)
                            {
                                if (!suppressMessages)
                                {
                                    errMsg = languageIO.TransMsg(625);
                                    errMsg = errMsg.Replace("%NetworkName%", fileNetwork.NetworkName);
                                    errMsg = errMsg.Replace("%P2P%", "");
                                    groupResult = ShowCustomMessageBox(Instance.Language.TransMsg(57), errMsg, Instance.Language.TransMsg(161),
                                                        Instance.Language.TransMsg(162), FormStartPosition.CenterScreen, true, true, false);
                                }
                                else
                                    groupResult = DialogResult.Yes;

                                if (groupResult == DialogResult.Yes)
                                    deleteGroup = true;
                                else
                                    return false;
                            }
                            else
                                removeUser = true;
                        }
                        else
                        {
                            // In this dialog %NetworkName% is filled before %UserPeer%. The order
                            // does not matter unless the inserted texts contain each other's
                            // placeholder.
                            if (!suppressMessages)
                            {
                                decideBetweenMessage = new DecideBetween2Message(this);
                                errMsg = languageIO.TransMsg(444);
                                errMsg = errMsg.Replace("%NetworkName%", fileNetwork.NetworkName);
                                errMsg = errMsg.Replace("%UserPeer%", languageIO.TransMsg(605));
                                errMsg = errMsg.Replace("%P2P%", "");
                                decideBetweenMessage.messageLabel.Text = errMsg;

                                string tempString = languageIO.TransMsg(445);
                                tempString = tempString.Replace("%PeerName%", peerName);
                                tempString = tempString.Replace("%P2P%", "");
                                decideBetweenMessage.option1RadioButton.Text = tempString;

                                tempString = languageIO.TransMsg(446);
                                tempString = tempString.Replace("%UserName%", userName);
                                tempString = tempString.Replace("%P2P%", "");
                                decideBetweenMessage.option2RadioButton.Text = tempString;

                                decideBetweenMessage.okButton.Text = languageIO.TransMsg(162);
                                decideBetweenMessage.cancelButton.Text = languageIO.TransMsg(161);
                                decideBetweenMessage.ShowDialog();

                                groupResult = decideBetweenMessage.DialogResult;
                            }
                            else
                                groupResult = DialogResult.Yes;

                            // As in the online branch, only Cancel aborts, and silent mode removes
                            // just the single peer.
                            if (groupResult == DialogResult.Cancel)
                                return false;
                            else
                            {
                                if (!suppressMessages)
                                {
                                    removePeer = decideBetweenMessage.option1RadioButton.Checked;
                                    removeUser = decideBetweenMessage.option2RadioButton.Checked;
                                }
                                else
                                {
                                    removePeer = true;
                                    removeUser = false;
                                }

                                // Removing the whole user of the last manager needs a Yes to
                                // TransMsg(625), which then deletes the network.
                                if (removeUser && lastManager)
                                {
                                    if (!suppressMessages)
                                    {
                                        errMsg = languageIO.TransMsg(625);
                                        errMsg = errMsg.Replace("%NetworkName%", fileNetwork.NetworkName);
                                        errMsg = errMsg.Replace("%P2P%", "");
                                        groupResult = ShowCustomMessageBox(Instance.Language.TransMsg(57), errMsg, Instance.Language.TransMsg(161),
                                                            Instance.Language.TransMsg(162), FormStartPosition.CenterScreen, true, true, false);
                                    }
                                    else
                                        groupResult = DialogResult.Yes;

                                    if (groupResult == DialogResult.Yes)
                                        deleteGroup = true;
                                    else
                                        return false;
                                }
                            }

                        }

                        if (deleteGroup)
                        {
                            log.WriteTrace("SyncInfo -> Delete Network : " + fileNetwork.NetworkName + " ( ID:" + fileNetwork.NetworkID + " )" +
                                " because this is the last manager or the only connection to some members.", false);

                            // The file network's ID is added to deletedOLNetworks, the same list
                            // the online branch uses.
                            this.deletedOLNetworks.Add(fileNetwork.NetworkID);
                            bool bResult = fileNetwork.DeleteOrLeave(true);
                            log.WriteTrace("SyncInfo -> Delete Network  : Communication is OK!", false);

                            return true;
                        }
                        else if (removeUser)
                        {
                            // A single-peer user needs one more Yes to TransMsg(210) before
                            // RemoveUser runs.
                            if (secondSingle)
                            {
                                if (!suppressMessages)
                                {
                                    errMsg = languageIO.TransMsg(210);
                                    errMsg = errMsg.Replace("%NetworkName%", fileNetwork.NetworkName);
                                    errMsg = errMsg.Replace("%PeerName%", setPeer.PeerName);
                                    errMsg = errMsg.Replace("%P2P%", "");
                                    groupResult = ShowCustomMessageBox(Instance.Language.TransMsg(57), errMsg, Instance.Language.TransMsg(161),
                                                        Instance.Language.TransMsg(162), FormStartPosition.CenterScreen, true, true, false);
                                }
                                else
                                    groupResult = DialogResult.Yes;

                                if (groupResult != DialogResult.Yes)
                                    return false;
                            }

                            log.WriteTrace("SyncInfo -> Removing all peers for user :" + setPeer.UserEmail + " from " + fileNetwork.NetworkName, false);
                            fileNetwork.RemoveUser(setPeer);
                            log.WriteTrace("SyncInfo -> Removing ready!", false);
                            return true;
                        }
                        else if (removePeer)
                        {
                            log.WriteTrace("SyncInfo -> Removing peer :" + setPeer.ToString() + " from " + fileNetwork.NetworkName, false);
                            // When the removed peer is the caller's own, the team ID is recorded
                            // in deletedP2PNetworks before the peer is removed.
                            if (setPeer.PeerID == thisPeer.PeerID)
                                this.deletedP2PNetworks.Add(fileNetwork.P2PTeamID);
                            fileNetwork.RemovePeer(setPeer);
                            log.WriteTrace("SyncInfo -> Removing ready!", false);
                            return true;
                        }
                        return true;
                        
                    }

                    // Reached only when the ID is in neither the online nor the file network list.
                    log.Write("SyncInfo -> Network " + networkID + " does not exists in any network list.", true);
                    return false;
                }
            } while (true);
        }

        /// <summary>
        /// Returns false only when the online network exists and its InitialData reports Created.
        /// An unknown ID, missing InitialData, or data not yet created all return true.
        /// </summary>
        public bool InviteUsersNeedExport(string networkID)
        {
            do
            {
                OLNetwork onlineNetwork = GetOLNetworkByID(networkID);

                if (onlineNetwork != null && onlineNetwork.InitialData != null && onlineNetwork.InitialData.Created)
                {
                    return false;
                }
                return true;

            } while (true);
        }

        /// <summary>
        /// True as soon as the online network has any InitialData object, whether or not it is
        /// Created. False for unknown IDs.
        /// </summary>
        public bool CreationDataInProgress(string networkID)
        {
            do
            {
                OLNetwork onlineNetwork = GetOLNetworkByID(networkID);

                if (onlineNetwork != null && onlineNetwork.InitialData != null)
                {
                    return true;
                }
                return false;

            } while (true);
        }

        /// <summary>
        /// Collects the names of connected peers, other than this one, whose role allows data
        /// export. If the first pass finds none, the peer info is refreshed and the scan repeated.
        /// Returns an empty list when the online network is unknown.
        /// </summary>
        public ArrayList GetPeersForCreationData(string networkID)
        {
            ArrayList result = new ArrayList();
            int tries = 0;

            OLNetwork onlineNetwork = GetOLNetworkByID(networkID);

            if (onlineNetwork == null)
            {
                log.WriteTrace("SyncInfo -> Online network not found : " + networkID, true);
                return result;
            }

            do
            {
                if (onlineNetwork.Peers != null)
                    foreach (SNNetworkPeer peer in onlineNetwork.Peers)
                    {
                        // A peer is listed only when all three tests pass: its role has
                        // ExportDataAllowed, its PeerID differs from this peer's, and its Status
                        // is Connected.
                        if (this.OLPermissionsOf(peer.Role).ExportDataAllowed &&
                            peer.PeerID != this.thisPeer.PeerID && peer.Status == NetworkPeerStatus.Connected)
                        lock (result.SyncRoot)
                        {
                            result.Add(peer.PeerName);
                        }
                    }

                // Retry trace: an empty pass with tries 1 or 2 calls ReadAllPeerInfo and scans
                // again. The third pass stops at tries 3, so there are at most three scans and two
                // refreshes. Any non-empty pass stops at once. No names are added twice, because a
                // retry only happens after a pass that added nothing.
                tries++;

                if (result.Count == 0 && tries <= 2)
                    onlineNetwork.ReadAllPeerInfo();
                else
                    break;
            } while (true);

            return result;
        }

        /// <summary>
        /// Returns the ManagerUserName of the online network, or an empty string when the ID is
        /// unknown.
        /// </summary>
        public string GetManagerUserName(string networkID)
        {
            do
            {
                OLNetwork onlineNetwork = GetOLNetworkByID(networkID);
                if (onlineNetwork != null)
                    return onlineNetwork.ManagerUserName;
                else
                    return string.Empty;

            } while (true);
        }

        /// <summary>
        /// Sends a request for creation data to the first peer of the online network whose PeerName
        /// equals peerName exactly, including case. Returns the result of SendSyncMessage, or false
        /// when the network, its peer list, or a matching name is missing.
        /// </summary>
        public bool ChargePeerForCreationData(string networkID, string peerName)
        {
            do
            {
                OLNetwork onlineNetwork = GetOLNetworkByID(networkID);

                if (onlineNetwork != null && onlineNetwork.Peers != null)
                {
                    foreach (SNNetworkPeer peer in onlineNetwork.Peers)
                    {
                        if (peer.PeerName == peerName)
                        {
                            // The message is a small XML document: an xml version 1.0 declaration
                            // and one UIInitialData element whose attributes carry the network ID
                            // and this peer's user and peer names.
                            XmlDocument doc = new XmlDocument();
                            XmlProcessingInstruction pi = doc.CreateProcessingInstruction("xml", "version='1.0'");
                            doc.AppendChild(pi);
                            XmlElement root = doc.CreateElement("UIInitialData");
                            root.SetAttribute("NetworkID", networkID);
                            root.SetAttribute("UserName", this.thisPeer.UserName);
                            root.SetAttribute("PeerName", this.thisPeer.PeerName);
                            doc.AppendChild(root);

                            // The serialized XML goes to the matched peer's P2PPeerID, not to its
                            // SyncInfo PeerID.
                            return this.p2pProcessor.SendSyncMessage(doc.InnerXml, peer.P2PPeerID);
                        }
                    }
                }

                return false;
            } while (true);
        }

        /// <summary>
        /// Sends an email invitation for each address in users to the file network's P2P team and
        /// records each sent invitation on the network. roles is read in parallel with users.
        /// Addresses whose send returns false are appended to the caller's emails list. The network
        /// file is saved when any invitation was added. An empty users list returns _0_OK before
        /// the network is even looked up.
        /// </summary>
        public ErrorIO.ID InviteUsersToFSNetwork(string networkID, ArrayList users, ArrayList roles, ArrayList emails)
        {
            ErrorIO.ID result = ErrorIO.ID._0_OK;
            this.log.WriteTraceSection("SyncInfo -> Inviting Users");
            if (users.Count == 0)
            {

                this.log.WriteTrace("SyncInfo -> Don't have Peers in Group.", false);
                return ErrorIO.ID._0_OK;
            }

            do
            {
                FSNetwork fileNetwork = this.GetFSNetworkByID(networkID);

                if (fileNetwork == null)
                {
                    this.log.Write("SyncInfo -> Network " + networkID + " does not exists in file network list.", true);
                    return ErrorIO.ID._128_Not_Done;
                }

                // The P2P team is fetched once, before the loop, and reused for every invitation.
                Team fnTeam = this.p2pProcessor.GetTeam(fileNetwork.P2PTeamID);
                if (fnTeam == null)
                {
                    this.log.Write("SyncInfo -> Can't get P2P Connection for this network" + fileNetwork.P2PTeamID.ToString() + ".", true);
                    return ErrorIO.ID._128_Not_Done;
                }

                bool haveOwn = false;
                bool saveNetwork = false;

                InvitationOutgoing ownInv = null;

                // This scan only checks whether an OwnComputers invitation exists. If none does,
                // one is added with an empty address and this peer's own role, which also marks
                // the network for saving.
                foreach (InvitationOutgoing inv in fileNetwork.Invitations)
                {
                    if (inv.Type == InvitationOutgoing.InvitationType.OwnComputers)
                    {
                        haveOwn = true;
                    }
                }

                if (!haveOwn)
                {
                    ownInv = new InvitationOutgoing(InvitationOutgoing.InvitationType.OwnComputers, string.Empty, fileNetwork.ThisPeer.Role);
                    fileNetwork.Invitations.Add(ownInv);
                    saveNetwork = true;
                }

                try
                {
                    foreach (string userEmail in users)
                    {
                        // The connection is checked before every address. A lost connection
                        // returns _127_No_Connection at once, skipping the save below, so
                        // invitations added earlier in this call are not written by it.
                        if (!P2PConnected(true))
                        {
                            return ErrorIO.ID._127_No_Connection;
                        }

                        // Manager is the default role. The role is taken from roles at the
                        // position of the first occurrence of the address in users, so duplicate
                        // addresses all get the first one's role. If roles has no entry there, or
                        // it is not a Role, the exception is swallowed and Manager stays.
                        Role newRole = Role.Manager;

                        try
                        {
                            int indexUser = users.IndexOf(userEmail);
                            newRole = (Role)roles[indexUser];
                        }
                        catch
                        {
                        }

                        string customData = fileNetwork.CreateInvitationCustomDataXML(newRole, userEmail);
                        string notes = languageIO.TransMsg(786);
                        P2PUserRights newRights = fileNetwork.GetP2PUserRights(newRole);

                        // ownInv is reused to hold this address's EMail invitation. It is added to
                        // the network only if the send succeeds.
                        ownInv = new InvitationOutgoing(InvitationOutgoing.InvitationType.EMail, userEmail, newRole);

                        Instance.InfoLog.WriteTrace("SyncInfo -> Sending SCN invite to " + fnTeam.ToString() + " For " + userEmail +
                            " Notes : " + notes + " CustomData : " + customData + " Role Invite : " +
                            newRights.ToString() + "", false);

                        try
                        {
                            // A false return from SCNInvitePeer sets _127_No_Connection and
                            // appends the address to emails. An exception sets the same code but
                            // does not append the address. Later successes never reset result, so
                            // one failure decides the outcome.
                            if (!this.p2pProcessor.SCNInvitePeer(fnTeam, userEmail, notes, fileNetwork.NetworkName, customData, newRights))
                            {
                                log.Write("SyncInfo -> Failed : " + this.p2pProcessor.ErrorDescription, true);
                                result = ErrorIO.ID._127_No_Connection;
                                emails.Add(userEmail);
                            }
                            else
                            {
                                fileNetwork.Invitations.Add(ownInv);
                                saveNetwork = true;
                            }
                        }
                        catch(Exception ex)
                        {
                            log.Write("SyncInfo -> Failed : " + ex.ToString(), true);
                            result = ErrorIO.ID._127_No_Connection;
                        }
                    }
                }
                catch(Exception ex)
                {
                    // An exception escaping the loop replaces result with _128_Not_Done, but the
                    // save below still runs for invitations already added.
                    Instance.InfoLog.Write("SyncInfo -> Adding Peers: " + ex.ToString(), true);
                    result = ErrorIO.ID._128_Not_Done;
                }

                // The private network file is written once, after all addresses are processed, and
                // only if an invitation was added in this call.
                if (saveNetwork)
                {
                    InfoLog.WriteTrace("Saving network invitations", false);
                    fileNetwork.WritePrivateNetworkFile();
                }

                return result;
            } while (true);
        }
    }
}
