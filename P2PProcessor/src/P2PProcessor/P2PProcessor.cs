using BELDADEX;
using BELVITOR;
using SyncP2P;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;


namespace P2PProcessor
{
    public partial class P2PProcessor : IP2PProcessor
    {
        #region Events issued by SCNP2P

        #region Events from IP2PNotification

        //InvitationReceived 
        public event InvitationReceivedEventHandler InvitationReceived;
        /// <summary>
        /// Wraps the engine invitation before raising InvitationReceived. The wrapper is built even
        /// when no handler is attached.
        /// </summary>
        public void _p2p_InvitationReceived(P2PInvitation pInvitation)
        {
            Invitation invitation = new Invitation(pInvitation);
            if (InvitationReceived != null)
                InvitationReceived(invitation);
        }

        //ServerDisconnected 
        public event ServerDisconnectedEventHandler ServerDisconnected;
        /// <summary>
        /// Clears the cached connection flag before handlers run, so IsConnected already reads
        /// false inside a ServerDisconnected handler.
        /// </summary>
        public void _p2p_ServerDisconnected()
        {
            this.isConnected = false;
            if (ServerDisconnected != null)
                ServerDisconnected();
        }

        //ServerConnected 
        public event ServerConnectedEventHandler ServerConnected;
        /// <summary>
        /// Sets the cached connection flag before handlers run, so IsConnected already reads true
        /// inside a ServerConnected handler.
        /// </summary>
        public void _p2p_ServerConnected()
        {
            this.isConnected = true;
            if (ServerConnected != null)
                ServerConnected();
        }

        //PeerChanged 
        public event PeerChangedEventHandler PeerChanged;
        /// <summary>
        /// Each engine callback gets a fresh Peer wrapper. Handlers must not rely on reference
        /// equality between wrappers of the same peer.
        /// </summary>
        public void _p2p_PeerChanged(P2PPeer pPeer)
        {
            Peer peerWrap = new Peer(pPeer, this);
            if (PeerChanged != null)
                PeerChanged(peerWrap);
        }

        //PeerDeleted 
        public event PeerDeletedEventHandler PeerDeleted;
        /// <summary>
        /// Both the removed peer and the team it left are wrapped and passed to the handler
        /// together.
        /// </summary>
        public void _p2p_PeerDeleted(P2PPeer pPeer, P2PTeam pTeam)
        {
            Peer peerWrap = new Peer(pPeer, this);
            Team teamWrap = new Team(pTeam, this);

            if (PeerDeleted != null)
                PeerDeleted(peerWrap, teamWrap);
        }

        //PeerAdded 
        public event PeerAddedEventHandler PeerAdded;
        /// <summary>
        /// Both the added peer and the team it joined are wrapped and passed to the handler
        /// together.
        /// </summary>
        public void _p2p_PeerAdded(P2PPeer pPeer, P2PTeam pTeam)
        {
            Peer peerWrap = new Peer(pPeer, this);
            Team teamWrap = new Team(pTeam, this);

            if (PeerAdded != null)
                PeerAdded(peerWrap, teamWrap);
        }


        //TeamChanged 
        public event TeamChangedEventHandler TeamChanged;
        public void _p2p_TeamChanged(P2PTeam pTeam)
        {
            Team teamWrap = new Team(pTeam, this);
            if (TeamChanged != null)
                TeamChanged(teamWrap);
        }

        //TeamDeleted 
        public event TeamDeletedEventHandler TeamDeleted;
        public void _p2p_TeamDeleted(P2PTeam pTeam)
        {
            Team teamWrap = new Team(pTeam, this);
            if (TeamDeleted != null)
                TeamDeleted(teamWrap);
        }

        //InvitationDeleted 
        public event InvitationDeletedEventHandler InvitationDeleted;
        /// <summary>
        /// Only the team id is relayed, so handlers cannot look at the deleted invitation itself.
        /// </summary>
        public void _p2p_InvitationDeleted(ulong teamID)
        {
            if (InvitationDeleted != null)
                InvitationDeleted(teamID);
        }

        //MessageSent 
        public event MessageSentEventHandler MessageSent;
        /// <summary>
        /// The message and its recipient peer are wrapped separately and passed together.
        /// </summary>
        public void _p2p_MessageSent(P2PMessage pMessage, P2PPeer pPeer)
        {
            SyncMessage msg = new SyncMessage(pMessage, this);
            Peer recipient = new Peer(pPeer, this);
            if (MessageSent != null)
                MessageSent(msg, recipient);
        }

        //MessageReceived 
        public event MessageReceivedEventHandler MessageReceived;
        public void _p2p_MessageReceived(P2PMessage pMessage)
        {
            SyncMessage msg = new SyncMessage(pMessage, this);
            if (MessageReceived != null)
                MessageReceived(msg);
        }

        //SyncWarningAdded 
        public event SyncWarningAddedEventHandler SyncWarningAdded;
        public void _p2p_SyncWarningAdded(P2PSyncWarning pWarning)
        {
            SyncWarning warning = new SyncWarning(pWarning, this);
            if (SyncWarningAdded != null)
                SyncWarningAdded(warning);
        }

        //SyncWarningDeleted 
        public event SyncWarningDeletedEventHandler SyncWarningDeleted;
        public void _p2p_SyncWarningDeleted(P2PSyncWarning pWarning)
        {
            SyncWarning warning = new SyncWarning(pWarning, this);
            if (SyncWarningDeleted != null)
                SyncWarningDeleted(warning);
        }

        //LocalPeerDeleted 
        public event LocalPeerDeletedEventHandler LocalPeerDeleted;
        public void _p2p_LocalPeerDeleted()
        {
            if (LocalPeerDeleted != null)
                LocalPeerDeleted();
        }

        //TeamUnreadChanged 
        public event TeamUnreadChangedEventHandler TeamUnreadChanged;
        public void _p2p_TeamUnreadChanged(P2PTeam pTeam)
        {
            Team teamWrap = new Team(pTeam, this);
            if (TeamUnreadChanged != null)
                TeamUnreadChanged(teamWrap);
        }

        // ListeningPortChanged 
        public event ListeningPortChangedEventHandler ListeningPortChanged;
        public void _p2p_ListeningPortChanged()
        {
            if (ListeningPortChanged != null)
                ListeningPortChanged();
        }

        #endregion

        #region Events from IP2PActiveTransfer

        //ActiveTransferStarted 
        public void _p2p_ActiveTransferStarted(ActiveTransfer activeTransfer)
        {
            // The collection is created lazily on the first transfer. Until then ActiveTransfers
            // returns null and the list routines return at once.
            ActiveTransferWrapper ats = new ActiveTransferWrapper(activeTransfer);
            if (this.activeTransfers == null)
                this.activeTransfers = new ActiveTransferCollection();

            string msg;
            object transfersLock = this.activeTransfers.SyncRoot;
            // Waits at most 2000 ms for the lock. On timeout the new transfer is logged and
            // dropped, so it never shows in the activity list.
            if (!System.Threading.Monitor.TryEnter(transfersLock, 2000))
            {
                msg = "_p2p_ActiveTransferStarted could not lock the active transfers list.";
                WriteAppLog(msg, false);
                return;
            }
            try
            {
                // Any failure while adding is logged and swallowed so the engine callback never
                // sees an exception.
                this.activeTransfers.Add(ats);
            }
            catch (Exception ex)
            {
                msg = "Active transfers list error: " + ex.ToString();
                WriteAppLog(msg, false);
            }
            finally
            {
                // Releases the lock in finally. This is reached only after TryEnter succeeded, so
                // Exit is always balanced.
                System.Threading.Monitor.Exit(transfersLock);
            }
        }

        #endregion

        #region Events from IP2PNotification2
        //IllegalFileChange
        public event IllegalFileChangeEventHandler IllegalFileChange;
        /// <summary>
        /// Converts the engine enum to the wrapper enum by member name. If a name has no match,
        /// Enum.Parse throws and the Rename default is kept.
        /// </summary>
        public void _p2p_IllegalFileChange(string filename, P2PFileOperation operation, ulong teamID)
        {
            SyncFileOperation syncOperation = SyncFileOperation.RenameOperation;
            try
            {
                syncOperation = (SyncFileOperation)Enum.Parse(typeof(SyncFileOperation), operation.ToString());
            }
            catch (Exception) { }

            if (IllegalFileChange != null)
                IllegalFileChange(filename, syncOperation, teamID);
        }
        #endregion

        #region Events from IP2PNotification3
        //NetworkSizeWarning
        public event NetworkSizeWarningEventHandler NetworkSizeWarning;
        /// <summary>
        /// Same mapping by name as for IllegalFileChange. A name with no match falls back to
        /// Rename.
        /// </summary>
        public void _p2p_NetworkSizeWarning(string fileName, P2PFileOperation operation, ulong teamID)
        {
            SyncFileOperation syncOperation = SyncFileOperation.RenameOperation;
            try
            {
                syncOperation = (SyncFileOperation)Enum.Parse(typeof(SyncFileOperation), operation.ToString());
            }
            catch (Exception) { }

            if (NetworkSizeWarning != null)
                NetworkSizeWarning(fileName, syncOperation, teamID);
        }

        //NetworkSizeExceeded
        public event NetworkSizeExceededEventHandler NetworkSizeExceeded;
        /// <summary>
        /// Same mapping by name as for IllegalFileChange. A name with no match falls back to
        /// Rename.
        /// </summary>
        public void _p2p_NetworkSizeExceeded(string fileName, P2PFileOperation operation, ulong teamID)
        {
            SyncFileOperation syncOperation = SyncFileOperation.RenameOperation;
            try
            {
                syncOperation = (SyncFileOperation)Enum.Parse(typeof(SyncFileOperation), operation.ToString());
            }
            catch (Exception) { }

            if (NetworkSizeExceeded != null)
                NetworkSizeExceeded(fileName, syncOperation, teamID);
        }


        #endregion

        #endregion


        #region SCNP2P

        #region IP2P wrappers

        /// <summary>
        /// Initializes and registers the P2P processor
        /// </summary>
        /// <param name="accountFolder">the path to the folder that holds the account files</param>
        /// <param name="logFileName">name of the SCNP2P log file</param>
        /// <returns></returns>
        public bool Init(string accountFolder, string logFileName)
        {
            // Passes the engine result straight through. Nothing here checks whether p2p has been
            // created.
            return p2p.Init(accountFolder, logFileName);
        }

        /// <summary>
        /// Saves an application monitoring stat (as name/value pair) to the ScnP2P file
        /// </summary>
        /// <param name="key"></param>
        /// <param name="val"></param>
        public  void InsertStat(string key, string val)
        {
            // Stat failures are swallowed so that monitoring can never interrupt the caller.
            try
            {
                p2p.InsertStat(key, val);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Updates(if it exists) an application monitoring statistic (as name/value pair) to the ScnP2P file 
        /// </summary>
        /// <param name="key"></param>
        /// <param name="val"></param>
        /// <param name="insertIfChanged"></param>
        public  void UpdateStat(string key, string val, bool insertIfChanged)
        {
            try
            {
                // Failures are swallowed, as in InsertStat.
                p2p.UpdateStat(key, val, insertIfChanged);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Saves self monitoring stats to message file.
        /// </summary>
        public void SaveStats()
        {

            try
            {
                // Stats are saved only once a local peer id exists, meaning a value above zero.
                // Any exception is swallowed.
                if(p2p.PeerUniqueId > 0)
                    p2p.SaveStats();
            }
            catch
            { }

        }

        /// <summary>
        /// Sets the 'control point' used in the SCN caching algorithm.
        /// </summary>
        /// <param name="upstreamBandwidth">Upstream bandwidth in bits per second. 
        /// This value can be obtained using the CPerfTest OCX.</param>
        /// <param name="downstreamBandwidth">Downstream bandwidth in bits per second. 
        /// This value can be obtained using the CPerfTest OCX.</param>
        /// <param name="timestamp">Timestamp in the format 'yyyy-MM-dd HH:mm:ss'. 
        /// This value can be obtained using the CPerfTest OCX.</param>
        public void SetControlPoint(ulong upstreamBandwidth, ulong downstreamBandwidth, string timestamp)
        {
            p2p.SetControlPoint(upstreamBandwidth, downstreamBandwidth, timestamp);
        }

        public void SetLogParams(uint logLevel, uint maxLogFileSizeInMB)
        {
            p2p.SetLogParams(logLevel, maxLogFileSizeInMB);
        }

        #endregion

        /// <summary>
        /// whether the client is connected to the server
        /// </summary>
        public bool IsConnected
        {
            get { return isConnected; }
        }

        /// <summary>
        /// the collection of files/transfers currently in progress.
        /// </summary>
        public ActiveTransferCollection ActiveTransfers
        {
            get { return activeTransfers; }
        }

        public P2P GetP2P()
        {
            return p2p;
        }

        private Hashtable notAvailablePaths = null;

        public Hashtable NotAvailablePaths
        {
            get { return notAvailablePaths; }
        }


        /// <summary>
        /// the last SCNP2P error code from the DLL
        /// </summary>
        public ErrorNumber Error
        {
            get { return (ErrorNumber)p2p.Error; }
        }

        /// <summary>
        /// the last SCNP2P error description from the DLL
        /// </summary>
        public String ErrorDescription
        {
            get { return p2p.ErrorDescription; }
        }

        #region Sync messages

        /// <summary>
        /// creates and sends a new message
        /// </summary>
        /// <param name="text">message contents</param>
        /// <param name="peer">the peer that will receive the message</param>
        public  bool SendSyncMessage(string text, Peer peer)
        {
            // Casts the peer's UniqueId to ulong before building and sending the message.
            SyncMessage msgWrap = new SyncMessage(text, (ulong)peer.UniqueId, this);
            return msgWrap.Send();
        }

        public bool SendSyncMessage(string text, ulong p2pPeerID)
        {
            SyncMessage msgWrap = new SyncMessage(text, p2pPeerID, this);
            return msgWrap.Send();
        }

        /// <summary>
        /// creates a new message
        /// </summary>
        /// <param name="text">message contents</param>
        /// <returns>the new SyncMessage object</returns>
        public  SyncMessage CreateSyncMessage(string text)
        {
            SyncMessage msgWrap = new SyncMessage(text, this);
            return msgWrap;
        }

        /// <summary>
        /// deletes the given message
        /// </summary>
        /// <param name="message">message to be deleted</param>
        public  bool DeleteSyncMessage(SyncMessage message)
        {
            if (message == null)
                throw new ArgumentNullException("message");

            return message.Delete();
        }

        /// <summary>
        /// retrieves a message by its unique id
        /// </summary>
        /// <param name="UniqueID">unique id</param>
        /// <returns>a wrapper of the message object</returns>
        public SyncMessage GetSyncMessage(ulong uniqueId)
        {
            // Returns null when the engine lookup throws, rather than passing the exception on.
            P2PMessage msg = null;
            try
            {
                msg = p2p.GetMessageW(uniqueId);
            }
            catch (Exception)
            {
                //sometimes the message cannot be found
                return null;
            }
            return new SyncMessage(msg, this);
        }

        /// <summary>
        /// retrieves all received messages
        /// </summary>
        /// <returns>an arraylist of SyncMessage objects</returns>
        public  System.Collections.ArrayList GetReceivedSyncMessages()
        {
            ArrayList msgs = new ArrayList();

            // The received collection is released explicitly through Marshal.ReleaseComObject once
            // it has been copied into wrappers.
            CP2PMessageCollection received = p2p.ReceivedMessages;
            foreach (P2PMessage msg in received)
            {
                SyncMessage msgWrap = new SyncMessage(msg, this);
                msgs.Add(msgWrap);
            }
            if (Marshal.IsComObject(received))
                Marshal.ReleaseComObject(received);
            received = null;

            return msgs;
        }

        /// <summary>
        /// retrieves all sent messages
        /// </summary>
        /// <returns>an arraylist of SyncMessage objects</returns>
        public  System.Collections.ArrayList GetSentSyncMessages()
        {
            ArrayList msgs = new ArrayList();

            // The SentMessages collection is enumerated directly and is not released here, unlike
            // the received collection.
            foreach (P2PMessage msg in p2p.SentMessages)
            {
                SyncMessage msgWrap = new SyncMessage(msg, this);
                msgs.Add(msgWrap);
            }

            return msgs;
        }

        /// <summary>
        /// retrieves all messages
        /// </summary>
        /// <returns>an arraylist of SyncMessage objects</returns>
        public  System.Collections.ArrayList GetAllSyncMessages()
        {
            ArrayList msgs = new ArrayList();

            foreach (P2PMessage msg in p2p.AllMessages)
            {
                SyncMessage msgWrap = new SyncMessage(msg,this);
                msgs.Add(msgWrap);
            }

            return msgs;
        }

        #endregion

        /// <summary>
        /// logs onto the SCN.
        /// </summary>
        /// <returns>True if logon successful</returns>
        public bool SCNLogin()
        {
            return p2p.Login();
        }

        /// <summary>
        /// logs off the SCN.
        /// </summary>
        /// <returns>True if logoff successful</returns>
        public bool SCNLogoff()
        {
            return p2p.Logoff();
        }

        /// <summary>
        /// Drops finished transfers from the list. When waitForDisplayed is set, only those already
        /// given a nonzero DisplayID are removed, so no transfer vanishes before it was shown.
        /// </summary>
        public void CleanUpActiveTransfersList()
        {
            if (activeTransfers == null)
                return;

            string msg;
            object transfersLock = activeTransfers.SyncRoot;
            // Waits for the lock for at most 2000 ms. If it cannot get it, the method logs and
            // skips this cleanup pass.
            if (!System.Threading.Monitor.TryEnter(transfersLock, 2000))
            {
                msg = "CleanUpActiveTransfersList could not lock the active transfers list.";
                WriteAppLog(msg, false);
                return;
            }
            try
            {
                int startTicks = Environment.TickCount;
                // Walks the list backwards so that RemoveAt(i) does not shift the entries still to
                // be visited.
                for (int i = activeTransfers.Count - 1; i >= 0; i--)
                {
                    ActiveTransferWrapper sc = activeTransfers[i];

                    if (waitForDisplayed)
                    {
                        if (sc.ActiveTransfer.Finished && sc.DisplayID != 0)
                            activeTransfers.RemoveAt(i);
                    }
                    else
                    {
                        if (sc.ActiveTransfer.Finished)
                            activeTransfers.RemoveAt(i);
                    }
                    // Stops after 5000 ms of ticks while still holding the lock. Entries not yet
                    // visited are checked on the next call.
                    if (Environment.TickCount - startTicks > 5000)
                    {
                        WriteAppLog("CleanUpActiveTransfersList maximum cycle time reached.", false);
                        break;
                    }
                }
            }
            catch (Exception ex)
            {
                msg = "Active transfers list error: " + ex.ToString();
                WriteAppLog(msg, false);
            }
            finally
            {
                System.Threading.Monitor.Exit(transfersLock);
            }
        }

        /// <summary>
        /// Shared counter for ListView row tags. It is static, so ids keep counting up across all
        /// instances and calls. Zero means not yet shown, and -1 means done.
        /// </summary>
        static long displayID = 0;
        /// <summary>
        /// populates a ListView with all the COMMON.ActiveTransferWrappers currently in  progress.
        /// </summary>
        /// <param name="lv">The System.Windows.Forms.Listview given as a parameter to ext. app</param>
        public void UpdateSyncActivityList(ListView lv, ImageList il)
        {
            if (activeTransfers == null)
                return;

            string msg;
            object transfersLock = activeTransfers.SyncRoot;
            // If the lock is not obtained within 2000 ms, the method returns before BeginUpdate,
            // so EndUpdate is never left unpaired on that path.
            if (!System.Threading.Monitor.TryEnter(transfersLock, 2000))
            {
                msg = "UpdateSyncActivityList could not lock the active transfers list.";
                WriteAppLog(msg, false);
                return;
            }
            try
            {
                // Returning here goes through finally, which releases the lock, and then reaches
                // EndUpdate without a BeginUpdate having been called.
                if(activeTransfers.Count == 0)
                    return;

                lv.BeginUpdate();

                foreach (ActiveTransferWrapper activeTransfer in activeTransfers)
                {
                    if (activeTransfer.DisplayID >= 0)
                    {
                        if (activeTransfer.DisplayID == 0)
                        {
                            ListViewItem item = new ListViewItem();
                            if (activeTransfer.ActiveTransfer.Direction == TransferDirection.DownloadTransfer)
                                item.ImageIndex = 0;
                            else if (activeTransfer.ActiveTransfer.Direction == TransferDirection.UploadTransfer)
                                item.ImageIndex = 1;

                            String filename = System.IO.Path.GetFileName(activeTransfer.ActiveTransfer.Filename);
                            // Engine temp-file names are replaced by a generic label in the Name
                            // column.
                            if (filename.StartsWith("TMPIC~#") && System.IO.Path.GetExtension(filename).ToLower() == ".tmp")
                            {
                                filename = "Open File";
                            }

                            if (filename.StartsWith("tempext_") && System.IO.Path.GetExtension(filename).ToLower() == ".tmp")
                            {
                                filename = "Open File";
                            }

                            if (filename.StartsWith("TMPIC~#") && System.IO.Path.GetExtension(filename).ToLower() == ".tmp")
                            {
                                filename = "Save File";
                            }

                            // Any name starting with "~" whose extension starts with ".tmp" is
                            // shown as "Save File".
                            if (filename.StartsWith("~") && System.IO.Path.GetExtension(filename).ToLower().StartsWith(".tmp"))
                            {
                                filename = "Save File";
                            }

                            item.SubItems.Add(filename);


                            item.SubItems.Add(activeTransfer.ActiveTransfer.Filename);

                            string team = GetTeam(activeTransfer.ActiveTransfer.TeamUniqueId).Name;
                            // Cuts the team name at its last "(". A name with no "(" is kept
                            // whole.
                            int parenIndex = team.LastIndexOf("(");
                            if (parenIndex >= 0)
                                team = team.Substring(0, parenIndex);
                            item.SubItems.Add(team);

                            // Progress is in hundredths of a percent. Example: Progress 5000 gives
                            // 50%. If Progress is an integer type, the division truncates before
                            // the value reaches the double.
                            double progress = activeTransfer.ActiveTransfer.Progress / 100;
                            // Kilobytes done equals size times percent over 100, then over 1024.
                            // Example: 2048000 bytes at 50% gives 1000 kb.
                            double fileprog = Math.Round((activeTransfer.ActiveTransfer.TransferSize * progress / 100) / 1024, 0);
                            item.SubItems.Add(Math.Round(progress, 0) + "% - " + fileprog + " kb/" + activeTransfer.ActiveTransfer.TransferSize / 1024 + " kb");
                            item.SubItems.Add(activeTransfer.ActiveTransfer.Speed / 1024 + " kb/sec");

                            String time = String.Empty;
                            Int64 intTime = activeTransfer.ActiveTransfer.TimeRemaining;
                            // A remaining time of 4294967295 or more (the uint maximum) is treated
                            // as unknown and leaves the cell empty.
                            if (intTime < 4294967295)
                            {
                                if (intTime < 60)
                                {
                                    time = intTime + " sec";
                                }
                                else
                                {
                                    // Example: 125 seconds shows as "2 min", because integer
                                    // division drops the leftover seconds.
                                    intTime = intTime / 60;
                                    time = intTime + " min";
                                }
                            }
                            item.SubItems.Add(time);


                            // Image 0 marks an inbound transfer. For those, the remote peer goes
                            // in the first peer column and the local peer in the second. Outbound
                            // rows use the reverse order.
                            if (item.ImageIndex == 0)
                            {
                                Peer recipient = null;
                                // A remote peer id of 0 means there is no remote peer, so no
                                // engine lookup is made and the row shows the Unknown text.
                                if (activeTransfer.ActiveTransfer.PeerUniqueId > 0)
                                    recipient = GetPeer(activeTransfer.ActiveTransfer.PeerUniqueId);
                                if (recipient != null)
                                    item.SubItems.Add(recipient.Device + " (" + recipient.Email + ")");
                                else
                                    item.SubItems.Add((this.language.TransMsg(LanguageKeys.COMMON_UNKNOWN)));

                                Peer sender = GetPeer(PeerUniqueId);
                                if (sender != null)
                                    item.SubItems.Add(sender.Device + " (" + sender.Email + ")");
                                else
                                    item.SubItems.Add((this.language.TransMsg(LanguageKeys.COMMON_UNKNOWN)));

                            }
                            else
                            {
                                Peer recipient = null;
                                Peer sender = GetPeer(PeerUniqueId);
                                if (sender != null)
                                    item.SubItems.Add(sender.Device + " (" + sender.Email + ")");
                                else
                                    item.SubItems.Add((this.language.TransMsg(LanguageKeys.COMMON_UNKNOWN)));

                                if (activeTransfer.ActiveTransfer.PeerUniqueId > 0)
                                    recipient = GetPeer(activeTransfer.ActiveTransfer.PeerUniqueId);
                                if (recipient != null)
                                    item.SubItems.Add(recipient.Device + " (" + recipient.Email + ")");
                                else
                                    item.SubItems.Add((this.language.TransMsg(LanguageKeys.COMMON_UNKNOWN)));

                            }
                            item.SubItems.Add(activeTransfer.ActiveTransfer.ConnectionType.ToString());

                            item.SubItems.Add(DateTime.Now.ToString());
                            item.SubItems.Add("");

                            // Assigns the next row id and stores it both on the transfer and in
                            // the row Tag. Later passes match the two to find the row to update.
                            P2PProcessor.displayID++;
                            activeTransfer.DisplayID = P2PProcessor.displayID;
                            item.Tag = P2PProcessor.displayID;

                            // Once the list has more than 999 rows, the last row is dropped only
                            // if its progress cell reads "New File". Otherwise the list keeps
                            // growing.
                            if (lv.Items.Count > 999)
                            {
                                ListViewItem markTheLastRow = lv.Items[(lv.Items.Count - 1)];
                                if (markTheLastRow.SubItems[4].Text == "New File")
                                {
                                    lv.Items.Remove(markTheLastRow);
                                }
                            }

                            // A transfer that is already at 100% (Progress 10000) when first shown
                            // is marked Completed, gets a timestamp in column 11, and is frozen
                            // with DisplayID -1.
                            if (activeTransfer.ActiveTransfer.Progress >= 10000)
                            {
                                item.SubItems[4].Text = this.language.TransMsg(LanguageKeys.COMMON_COMPLETED);
                                item.SubItems[5].Text = String.Empty;
                                item.SubItems[6].Text = String.Empty;
                                item.SubItems[11].Text = DateTime.Now.ToString();
                                activeTransfer.DisplayID = -1;
                            }

                            // New rows go in at the top, so the newest transfer is listed first.
                            lv.Items.Insert(0, item);
                        }
                        else
                        {
                            bool found = false;
                            foreach (ListViewItem item in lv.Items)
                            {
                                // The unboxing cast to long needs Tag to hold a long, which is
                                // what the new-row branch stores.
                                if (item.Tag != null && activeTransfer.DisplayID == (long)item.Tag)
                                {
                                    found = true;
                                    if (activeTransfer.ActiveTransfer.Finished || activeTransfer.ActiveTransfer.Progress >= 10000)
                                    {
                                        item.SubItems[4].Text = this.language.TransMsg(LanguageKeys.COMMON_COMPLETED);
                                        item.SubItems[5].Text = String.Empty;
                                        item.SubItems[6].Text = String.Empty;
                                        item.SubItems[11].Text = DateTime.Now.ToString();
                                        activeTransfer.DisplayID = -1;
                                    }
                                    else
                                    {
                                        double progress = activeTransfer.ActiveTransfer.Progress / 100;
                                        double fileprog = Math.Round((activeTransfer.ActiveTransfer.TransferSize * progress / 100) / 1024, 0);
                                        item.SubItems[4].Text = Math.Round(progress, 0) + "% - " + fileprog + " kb/" + activeTransfer.ActiveTransfer.TransferSize / 1024 + " kb";
                                        item.SubItems[5].Text = activeTransfer.ActiveTransfer.Speed / 1024 + " kb/sec";
                                        String time = String.Empty;
                                        Int64 intTime = activeTransfer.ActiveTransfer.TimeRemaining;
                                        if (intTime < 4294967295)
                                        {
                                            if (intTime < 60)
                                            {
                                                time = intTime + " sec";
                                            }
                                            else
                                            {
                                                intTime = intTime / 60;
                                                time = intTime + " min";
                                            }
                                        }
                                        item.SubItems[6].Text = time;
                                    }
                                    break;
                                }
                            }

                            // If the row was removed from the list while the transfer is still
                            // running, DisplayID is reset to 0 so the next pass creates a new row.
                            if (!found && !activeTransfer.ActiveTransfer.Finished)
                            {
                                activeTransfer.DisplayID = 0;
                            }
                        }

                        // A finished transfer is frozen at -1 whether or not its row was updated.
                        // This lets CleanUpActiveTransfersList remove it even when
                        // waitForDisplayed is set.
                        if (activeTransfer.ActiveTransfer.Finished)
                        {
                            activeTransfer.DisplayID = -1;
                        }

                    }
                }

            }
            catch (Exception ex)
            {
                msg = "UpdateSyncActivityList error: " + ex.ToString();
                WriteAppLog(msg, false);
            }
            finally
            {
                System.Threading.Monitor.Exit(transfersLock);
            }

            
            // EndUpdate runs after the lock has been released. On the lock-timeout path it is
            // never reached.
            lv.EndUpdate();
        }

        /// <summary>
        /// returns an ArrayList of string of the different team names
        /// </summary>
        /// <returns>ArrayList of team names</returns>
        public System.Collections.ArrayList GetTeamNames()
        {
            ArrayList names = new ArrayList();
            foreach (P2PTeam team in p2p.Teams)
            {
                names.Add(team.Name);
            }

            return names;
        }

        /// <summary>
        /// Returns the Team object that has this specific name.
        /// </summary>
        /// <param name="teamName">the name of the team</param>
        /// <returns>the team</returns>
        public Team GetTeambyName(String teamName)
        {
            // Returns the first team whose name matches exactly. Later teams with the same name
            // are never returned.
            foreach (P2PTeam team in p2p.Teams)
            {
                if (team.Name == teamName)
                    return new Team(team, this);
            }

            return null;
        }

        /// <summary>
        /// retrieves the existing received invitations
        /// </summary>
        /// <returns>an arraylist of invitation objects</returns>
        public System.Collections.ArrayList GetReceivedInvitations()
        {
            ArrayList invitations = new ArrayList();

            try
            {
                // Reads ReceivedInvitations twice, once for the null check and once for the loop.
                // Any failure gives back the partial or empty list.
                if (p2p.ReceivedInvitations != null)
                {
                    foreach (P2PInvitation inv in p2p.ReceivedInvitations)
                    {
                        Invitation invWrp = new Invitation(inv);
                        invitations.Add(invWrp);
                    }
                }

            }
            catch (Exception) { }

            return invitations;
        }

        /// <summary>
        /// gets the received invitation that matches the team name
        /// </summary>
        /// <param name="teamName">name of the team</param>
        /// <returns></returns>
        public Invitation GetReceivedInvitationbyTeamName(String teamName)
        {
            if (String.IsNullOrEmpty(teamName))
                return null;

            //TeamName_xxxxxxxxxxxxxxxx.exe
            foreach (P2PInvitation inv in p2p.ReceivedInvitations)
            {
                // Prefix match: the argument may be longer than the team name, for example a file
                // name that starts with the team name. The first invitation that matches wins.
                if (!String.IsNullOrEmpty(inv.TeamName) && teamName.StartsWith(inv.TeamName))
                    return new Invitation(inv);
            }

            return null;
        }

        /// <summary>
        /// rejects the specified invitation
        /// </summary>
        /// <param name="inv">The invitation that is to be rejected.</param>
        public bool SCNRejectInvitation(Invitation inv)
        {
            // Rejecting sends an empty folder and empty peer data, with folder watching off.
            return inv.BaseInvitation.Respond(false, string.Empty, string.Empty, false);
        }

        /// <summary>
        /// SCN API - used to retrieve account info   
        /// </summary>
        /// <param name="complete">to return complete, set to true. Complete return shows raw file</param>
        /// <returns></returns>
        public string SCNGetAccountInfo(bool complete)
        {
            // Always passes false as the first engine argument. Only the complete flag comes from
            // the caller.
            return p2p.GetAccountInfo(false, complete);
        }

        /// <summary>
        /// SCN API - Apply when you need to retrieve account info. This function connects 
        /// to the SCN, authenticates your information, retrieves the account info 
        /// of the account specified and returns an XML document. 
        /// </summary>
        /// <param name="eMail"></param>
        /// <param name="passWord"></param>
        /// <returns></returns>
        public string SCNGetAccountInfo2(string eMail, string passWord)
        {
            return p2p.GetAccountInfo2(eMail, passWord, false);
        }
       
        /// <summary>
        /// SCN API - Applies when you want to verify your account info. This function connects 
        /// to the SCN and verifies whether the information provided is correct.
        /// </summary>
        /// <param name="eMail"></param>
        /// <param name="passWord"></param>
        /// <returns></returns>
        public bool SCNIsValidAccount(string eMail, string passWord)
        {
            return p2p.IsValidAccount(eMail, passWord);
        }

        /// <summary>
        /// SCN API - Apply when you want to verify whether a user already exists in the SCN. 
        /// This is primarily used when sending invites for peers to join teams.
        /// </summary>
        /// <param name="eMail"></param>
        /// <returns></returns>
        public bool SCNDoesUserExist(string eMail)
        {
            return p2p.DoesUserExist(eMail);
        }

        /// <summary>
        /// retrieves a peer by its PeerUniqueID from p2p.
        /// </summary>
        /// <param name="peerUniqueID">the peer to be retrieved pUniqueID</param>
        /// <returns>a wrapper of the peer identified</returns>
        public Peer GetPeer(ulong peerUniqueID)
        {
            // Always returns a wrapper, even when the engine returns null. Callers that test the
            // result against null will never see null from here.
            Peer peer = new Peer(p2p.GetPeer(peerUniqueID), this);

            return peer;
        }

        /// <summary>
        /// Retrieves a peer by email
        /// </summary>
        /// <returns>the peer identified; null if unsuccessful</returns>
        public Peer GetPeerByEmail(string email)
        {
            P2PPeer peer = p2p.GetPeerByEmail(email);

            if (peer == null)
                return null;

            return new Peer(peer, this);
        }

        /// <summary>
        /// retrieves a list of all perrs in the account.
        /// </summary>
        /// <returns>an arraylist of peers</returns>
        public System.Collections.ArrayList GetPeers()
        {
            ArrayList allPeers = new ArrayList();

            //retrieve peers
            foreach (P2PPeer peer in p2p.Peers)
            {
                Peer peerWrap = new Peer(peer, this);
                // The list is local to this call, so the lock is only taken on its own SyncRoot.
                lock (allPeers.SyncRoot)
                {
                    allPeers.Add(peerWrap);
                }
            }

            return allPeers;
        }

        /// <summary>
        /// retrieves the existing sent invitations
        /// </summary>
        /// <returns>an arraylist of invitation objects</returns>
        public System.Collections.ArrayList GetSentInvitations()
        {
            ArrayList invitations = new ArrayList();
            foreach (P2PInvitation inv in p2p.SentInvitations)
            {
                Invitation invWrp = new Invitation(inv); 
                invitations.Add(invWrp);
            }

            return invitations;
        }

        /// <summary>
        /// removes a sent invitation
        /// </summary>
        /// <param name="teamId"></param>
        /// <param name="recipientEmail"></param>
        /// <returns></returns>
        public bool RemoveSentInvitation(ulong teamId, string recipientEmail)
        {
            foreach (P2PInvitation inv in p2p.SentInvitations)
            {
                // Cancels only the first sent invitation that matches both team id and recipient
                // email. Returns false if none matches.
                if (inv.TeamUniqueId == teamId && inv.RecipientEmail == recipientEmail)
                {
                    return inv.Cancel();
                }
            }

            return false;
        }

        /// <summary>
        /// remove the peer from the server
        /// </summary>
        /// <returns></returns>
        public bool SCNRemovePeerFromServer(ulong peerUniqueID)
        {
            return p2p.DeletePeerFromServer(peerUniqueID);
        }

        /// <summary>
        /// retrieves all the peers of the team
        /// </summary>
        /// <param name="team">the team</param>
        /// <returns>a list of peers</returns>
        public System.Collections.ArrayList GetPeersOfTeam(Team team)
        {
            ArrayList allPeers = new ArrayList();

            //retrieve peers
            if (team != null && team.Peers != null)
            {
                foreach (P2PPeer peer in team.Peers)
                {
                    lock (allPeers.SyncRoot)
                    {
                        allPeers.Add(new Peer(peer, this));
                    }
                }
            }
            return allPeers;
        }

        public void ShowTeamsAndPeers()
        {
            foreach (P2PTeam team in p2p.Teams)
            {
                foreach (P2PPeer peer in team.Peers)
                {
                }
            }
        }

        /// <summary>
        /// Returns the ids of the teams that a peer belongs to
        /// </summary>
        /// <param name="peerID"></param>
        /// <returns></returns>
        public ArrayList GetTeamIDsOfPeer(ulong peerID)
        {
            ArrayList teamIDs = new ArrayList();

            foreach (P2PTeam team in p2p.Teams)
            {
                foreach (P2PPeer peer in team.Peers)
                {
                    // One team id is added for each matching peer entry, so a peer listed twice in
                    // a team gives duplicate ids.
                    if (peer.UniqueId == peerID)
                    {
                        teamIDs.Add(team.UniqueId);
                    }
                }
            }
            return teamIDs;
        }

        /// <summary>
        /// Returns the teams that a peer belongs to
        /// </summary>
        /// <param name="peerID"></param>
        /// <returns></returns>
        public ArrayList GetTeamsOfPeer(ulong peerID)
        {
            ArrayList result = new ArrayList();
            try
            {
                // Any engine failure is swallowed and the teams gathered so far are returned.
                foreach (P2PTeam team in p2p.Teams)
                {
                    foreach (P2PPeer peer in team.Peers)
                    {
                        if (peer.UniqueId == peerID)
                        {
                            result.Add(new Team(team, this));
                        }
                    }
                }

            }
            catch (Exception)
            {
            }
            return result;
        }        

        /// <summary>
        /// Used to create a new account
        /// </summary>
        /// <param name="email"></param>
        /// <param name="username"></param>
        /// <param name="device"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        public bool SCNCreateUserAccount(string email, string username, string device, string password, bool existingPeer, bool deletePrevious)
        {
            bool result = p2p.CreatePeer(email, username, password, device, existingPeer, deletePrevious);
            if (!result)
                return false;
            // The result of Login is ignored. Success is judged only by whether the new peer id
            // can be looked up.
            p2p.Login();

            P2PPeer peer = p2p.GetPeer(p2p.PeerUniqueId);
            if (peer != null)
                return true;
            else
                return false;
        }


        /// <summary>
        /// deletes the user account
        /// </summary>
        /// <returns></returns>
        public void DeleteUserAccount()
        {
            p2p.DeleteAccount();
        }


        /// <summary>
        /// retrieves a team by its uniqueId
        /// </summary>
        /// <param name="teamUniqueId">team unique id</param>
        /// <returns>a team object</returns>
        public Team GetTeam(ulong teamUniqueId)
        {
            P2PTeam p2pData = p2p.GetTeam(teamUniqueId);
            if (p2pData != null)
                return new Team(p2pData, this);
            else
                return null;
        }

        /// <summary>
        /// invites the user to a team
        /// </summary>
        /// <param name="team">team</param>
        /// <param name="eMail">email</param>
        /// <returns></returns>
        public bool SCNInvitePeer(Team team, string eMail, string template, string name, string customData, P2PUserRights rights)
        {
            return team.InviteUser(eMail, template, name, customData, rights);
        }

        /// <summary>
        /// Changes the name of the specified team to the one given in the 
        /// parameters.
        /// </summary>
        /// <param name="team">team to be renamed</param>
        /// <param name="newName">new name</param>
        /// <returns>the new team name if found; an empty string otherwise</returns>
        public string SCNChangeTeamName(Team team, string newName)
        {
            if (team == null)
                throw new ArgumentNullException("team");

            team.ChangeName(newName);

            // Reads the name back after the rename. An empty string means no team with the new
            // name was found.
            P2PTeam newTeam = p2p.GetTeamByName(newName);
            if (newTeam != null)
                return (newTeam.Name);
            else
                return string.Empty;
        }

        /// <summary>
        /// Changes the location of the team shared folder.
        /// </summary>
        /// <param name="team">the team</param>
        /// <param name="newLocation">the new folder location</param>
        /// <returns></returns>
        public String ChangeTeamSharedFolder(Team team, String newLocation)
        {
            if (team == null)
                throw new ArgumentNullException("team");

            bool result = team.ChangeFolder(newLocation);

            // The ChangeFolder result is ignored. The caller gets the team's folder as it stands
            // after the call.
            return team.Folder;
        }

        /// <summary>
        /// This method creates a new team with the specified name sand using the 
        /// folder given.
        /// </summary>
        /// <param name="teamName">team name</param>
        /// <param name="folderPath">shared folder for the team</param>
        /// <returns>the new team if successful; null otherwise</returns>
        public Team SCNCreateNewTeam(
            string teamName,
            string folderPath,
            string customData,
            string teamPeerCustomData,
            bool watchFolder,
            ulong quotaSize,
            ulong currentSize,
            uint quotaWarning,
            OversizeLimitAction quotaOversizeLimitAction)
        {
            try
            {
                bool folderCreated = false;

                P2PTeam newTeam = null;
                // Records whether this call created the folder, so that only a folder made here is
                // removed if team creation fails.
                if (!System.IO.Directory.Exists(folderPath))
                {
                    System.IO.Directory.CreateDirectory(folderPath);
                    folderCreated = true;
                }

                // Maps the wrapper enum to the engine enum. A value not listed keeps WarningOnly.
                OverSizeAction p2pOverSizeAction = OverSizeAction.ActionWarnOnly;
                switch (quotaOversizeLimitAction)
                {
                    case OversizeLimitAction.DeleteFile:
                        p2pOverSizeAction = OverSizeAction.ActionDeleteFile;
                        break;
                    case OversizeLimitAction.MoveFile:
                        p2pOverSizeAction = OverSizeAction.ActionMoveFile;
                        break;
                    case OversizeLimitAction.Unused:
                        p2pOverSizeAction = OverSizeAction.ActionUnused;
                        break;
                    case OversizeLimitAction.WarningOnly:
                        p2pOverSizeAction = OverSizeAction.ActionWarnOnly;
                        break;
                }

                newTeam = p2p.CreateTeam(teamName,
                                        folderPath,
                                        customData,
                                        teamPeerCustomData,
                                        watchFolder,
                                        quotaSize,
                                        currentSize,
                                        quotaWarning,
                                        p2pOverSizeAction);
                if (newTeam == null)
                {
                    // Directory.Delete without the recursive flag throws if the folder is not
                    // empty. That exception is rethrown to the caller.
                    if (folderCreated && System.IO.Directory.Exists(folderPath))//clean up
                        System.IO.Directory.Delete(folderPath);

                    return null;
                }
                else
                    return new Team(newTeam, this);
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// deletes an existing team
        /// </summary>
        /// <param name="team">team to delete</param>
        /// <returns>True if successful; false otherwise</returns>
        public  bool SCNDeleteTeam(Team team)
        {
            try
            {
                // Returns false if the team cannot be found before deletion. After deletion,
                // success means the team can no longer be retrieved.
                if (!team.Retrieve(team.UniqueId))
                    return false;

                bool res = team.Delete();
                if (!res)
                    return false;

                if (!team.Retrieve(team.UniqueId))
                    return true;
                else
                    return false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Joins the team of the invitation
        /// </summary>
        /// <param name="invitation">the invitation to accept/reject</param>
        /// <param name="accept">accept to join the team?</param>
        /// <param name="folderPath">shared folder path (appplicable when accepting the invitation)</param>
        /// <returns>the joined team (or null if the team could not be found)</returns>
        public Team SCNJoinTeam(Invitation invitation, bool accept, string folderPath, string peerMetaData, bool watchFolder)
        {
            //check the folder existance
            if(!System.IO.Directory.Exists(folderPath))
                System.IO.Directory.CreateDirectory(folderPath);

            string teamName = invitation.TeamName;
            // The team name is read before Respond and used afterwards to find the joined team.
            bool result = invitation.BaseInvitation.Respond(accept, folderPath, peerMetaData, watchFolder);
            if(!result)
                return null;
                       
            int count = 0;
            Team team = null; 
            // Polls up to 6 times, 200 ms apart (about 1.2 s in all), for the joined team to
            // appear by name. Returns null if it never shows up.
            while(count <= 5 && team == null)
            {   
                team = this.GetTeambyName(teamName);
                if(team == null)           
                    System.Threading.Thread.Sleep(200);
                count++;
            }
            
            return team;

        }

        /// <summary>
        /// leaves the team given as a parameter
        /// </summary>
        /// <param name="team">the team to leave</param>
        /// <returns>true if the leave operation was successful; false otherwise</returns>
        public  bool SCNLeaveTeam(Team team)
        {
            return team.LeaveTeam();
        }

        /// <summary>
        /// removes the user from the speicifed team
        /// </summary>
        /// <param name="team">the team to remove te user from</param>
        /// <param name="email">the email of the user</param>
        /// <returns>true if the removal was successful, false otherwise</returns>
        public  bool SCNRemoveUser(Team team, String email)
        {
            return team.RemoveUser(email);
        }

        /// <summary>
        /// removes the peer from the team
        /// </summary>
        /// <param name="team">the team to remove the peer from</param>
        /// <param name="peerID">the unique id of the peer to be removed</param>
        /// <returns>true if the removal was successful, false otherwise</returns>
        public  bool SCNRemovePeer(Team team, ulong peerID)
        {
            return team.RemovePeer(peerID);
        }



        /// <summary>
        /// sets the custom data for the peer
        /// </summary>
        /// <param name="teamUniqueID"></param>
        /// <param name="peerUniqueID"></param>
        /// <param name="customData"></param>
        public void SCNSetPeerCustomData(ulong teamUniqueID, ulong peerUniqueID, string customData)
        {
            P2PPeer p2pPeer = p2p.GetPeer(peerUniqueID);

            // If the engine lookup returns null, this line throws NullReferenceException.
            p2pPeer.SetCustomData(teamUniqueID, customData);
        }

        /// <summary>
        /// gets the custom data of the peer
        /// </summary>
        /// <param name="teamUniqueID"></param>
        /// <param name="peerUniqueID"></param>
        /// <returns></returns>
        public string GetPeerCustomData(ulong teamUniqueID, ulong peerUniqueID)
        {
            P2PPeer p2pPeer = p2p.GetPeer(peerUniqueID);

            return p2pPeer.GetCustomData(teamUniqueID);
        }
        
        /// <summary>
        /// adds an additional email address to the user
        /// </summary>
        /// <param name="addresses"></param>
        /// <returns></returns>
        public  bool SetAdditionalEmails(String addresses)
        {
            return p2p.SetAdditionalEmails(addresses);
        }

        /// <summary>
        /// get the additional emails of the user
        /// </summary>
        /// <returns></returns>
        public  string GetAdditionalEmails()
        {
            return p2p.GetAdditionalEmails();
        }

        /// <summary>
        /// sets the default options of the application
        /// </summary>
        /// <param name="setDefaultValues">set the default values that will later be retrieved with GetOption()</param>
        /// <param name="isFreeEdition"></param>
        /// <returns></returns>
        public bool SetDefaultOptions(bool setDefaultValues, bool isFreeEdition)
        {
            // Defaults are added only for keys that are missing, so cached values are never
            // overwritten. SetOption and GetOption accept only keys present in this table.
            if (!this.options.Contains("SCN.PeerInfoCheckInterval"))
                this.options.Add("SCN.PeerInfoCheckInterval", "60");
            if (!this.options.Contains("SCN.TimeoutWhileLoggedIn"))
                this.options.Add("SCN.TimeoutWhileLoggedIn", "true");
            if (!this.options.Contains("SCN.MessageCheckInterval"))
                this.options.Add("SCN.MessageCheckInterval", "5");
            if (!this.options.Contains("SCN.DefaultPeerName"))
                this.options.Add("SCN.DefaultPeerName", "Unknown Device");
            if (!this.options.Contains("SCN.DefaultPeerTimeout"))
                this.options.Add("SCN.DefaultPeerTimeout", "7200");

            // The default LicenseExpiration is "true" for the free edition and "false" otherwise.
            // Either way it applies only if the key is missing.
            if (isFreeEdition)
            {
                if (!this.options.Contains("SCN.LicenseExpiration"))
                    this.options.Add("SCN.LicenseExpiration", "true");
            }
            else
            {
                if (!this.options.Contains("SCN.LicenseExpiration"))
                    this.options.Add("SCN.LicenseExpiration", "false");
            }

            if (!this.options.Contains("SCN.DefaultUserName"))
                this.options.Add("SCN.DefaultUserName", "Unknown User");
            if (!this.options.Contains("SCN.InvitationCheckInterval"))
                this.options.Add("SCN.InvitationCheckInterval", "10");
            if (!this.options.Contains("SCN.UpdateServer"))
                this.options.Add("SCN.UpdateServer", "true");
            if (!this.options.Contains("SCN.DefaultUploadBandwidth"))
                this.options.Add("SCN.DefaultUploadBandwidth", String.Empty);
            if (!this.options.Contains("SCN.DefaultDownloadBandwidth"))
                this.options.Add("SCN.DefaultDownloadBandwidth", "-1");
            if (!this.options.Contains("System.ListeningPort"))
                this.options.Add("System.ListeningPort", String.Empty);
            if (!this.options.Contains("SCN.CheckUpdateInterval"))
                this.options.Add("SCN.CheckUpdateInterval", "1");
            if (!this.options.Contains("SCN.CheckUpdate"))
                this.options.Add("SCN.CheckUpdate", "false");

            // Pushes every option to the engine. Returns true only if all 14 calls succeed, and
            // every call is made even after one fails.
            if (setDefaultValues)
            {
                bool result1 = this.SetOption("SCN.PeerInfoCheckInterval", (string)this.options["SCN.PeerInfoCheckInterval"], true);
                bool result2 = SetOption("SCN.TimeoutWhileLoggedIn", (string)this.options["SCN.TimeoutWhileLoggedIn"], true);
                bool result3 = SetOption("SCN.MessageCheckInterval", (string)this.options["SCN.MessageCheckInterval"], true);
                bool result4 = SetOption("SCN.DefaultPeerName", (string)this.options["SCN.DefaultPeerName"], true);
                bool result5 = SetOption("SCN.DefaultPeerTimeout", (string)this.options["SCN.DefaultPeerTimeout"], true);
                bool result6 = SetOption("SCN.LicenseExpiration", (string)this.options["SCN.LicenseExpiration"], true);
                bool result7 = SetOption("SCN.DefaultUserName", (string)this.options["SCN.DefaultUserName"], true);
                bool result8 = SetOption("SCN.InvitationCheckInterval", (string)this.options["SCN.InvitationCheckInterval"], true);
                bool result9 = SetOption("SCN.UpdateServer", (string)this.options["SCN.UpdateServer"], true);
                bool result10 = SetOption("SCN.DefaultUploadBandwidth", (string)this.options["SCN.DefaultUploadBandwidth"], true);
                bool result11 = SetOption("SCN.DefaultDownloadBandwidth", (string)this.options["SCN.DefaultDownloadBandwidth"], true);
                bool result12 = SetOption("System.ListeningPort", (string)this.options["System.ListeningPort"], true);
                bool result13 = SetOption("SCN.CheckUpdateInterval", (string)this.options["SCN.CheckUpdateInterval"], true);
                bool result14 = SetOption("SCN.CheckUpdate", (string)this.options["SCN.CheckUpdate"], true);

                if (result1 && result2 && result3 && result4 && result5 && result6 && result7 &&
                    result8 && result9 && result10 && result11 && result12 && result13 && result14)
                    return true;
                else
                    return false;

            }
            else
                return true;

        }

        public void GetAllOptions(bool isFreeEdition)
        {
            // Fills defaults when the cache is empty, so that every key exists before it is
            // refreshed from the engine.
            if (this.options.Count == 0)//cached options not found
                this.SetDefaultOptions(false, isFreeEdition);

            this.options["SCN.PeerInfoCheckInterval"] = this.GetOption("SCN.PeerInfoCheckInterval", true);
            this.options["SCN.TimeoutWhileLoggedIn"] = this.GetOption("SCN.TimeoutWhileLoggedIn", true);
            this.options["SCN.MessageCheckInterval"] = this.GetOption("SCN.MessageCheckInterval", true);
            this.options["SCN.DefaultPeerName"] = this.GetOption("SCN.DefaultPeerName", true);
            this.options["SCN.DefaultPeerTimeout"] = this.GetOption("SCN.DefaultPeerTimeout", true);
            this.options["SCN.LicenseExpiration"] = this.GetOption("SCN.LicenseExpiration", true);
            this.options["SCN.DefaultUserName"] = this.GetOption("SCN.DefaultUserName", true);
            this.options["SCN.InvitationCheckInterval"] = this.GetOption("SCN.InvitationCheckInterval", true);
            this.options["SCN.UpdateServer"] = this.GetOption("SCN.UpdateServer", true);
            this.options["SCN.DefaultUploadBandwidth"] = this.GetOption("SCN.DefaultUploadBandwidth", true);
            this.options["SCN.DefaultDownloadBandwidth"] = this.GetOption("SCN.DefaultDownloadBandwidth", true);
            this.options["System.ListeningPort"] = this.GetOption("System.ListeningPort", true);
            this.options["SCN.CheckUpdateInterval"] = this.GetOption("SCN.CheckUpdateInterval", true);
            this.options["SCN.CheckUpdate"] = this.GetOption("SCN.CheckUpdate", true);
        }

        public void SetAllOptions(bool isFreeEdition)
        {
            if (this.options.Count == 0)//cached options not found
                this.SetDefaultOptions(false, isFreeEdition);

            this.SetOption("SCN.PeerInfoCheckInterval", (string)this.options["SCN.PeerInfoCheckInterval"], true);
            this.SetOption("SCN.TimeoutWhileLoggedIn", (string)this.options["SCN.TimeoutWhileLoggedIn"], true);
            this.SetOption("SCN.MessageCheckInterval", (string)this.options["SCN.MessageCheckInterval"], true);
            this.SetOption("SCN.DefaultPeerName", (string)this.options["SCN.DefaultPeerName"], true);
            this.SetOption("SCN.DefaultPeerTimeout", (string)this.options["SCN.DefaultPeerTimeout"], true);

            // The free edition always sends "true" for LicenseExpiration, whatever value is
            // cached.
            if (isFreeEdition)
                this.SetOption("SCN.LicenseExpiration", "true", true);
            else
                this.SetOption("SCN.LicenseExpiration", (string)this.options["SCN.LicenseExpiration"], true);

            this.SetOption("SCN.DefaultUserName", (string)this.options["SCN.DefaultUserName"], true);
            this.SetOption("SCN.InvitationCheckInterval", (string)this.options["SCN.InvitationCheckInterval"], true);
            this.SetOption("SCN.UpdateServer", (string)this.options["SCN.UpdateServer"], true);
            this.SetOption("SCN.DefaultUploadBandwidth", (string)this.options["SCN.DefaultUploadBandwidth"], true);
            this.SetOption("SCN.DefaultDownloadBandwidth", (string)this.options["SCN.DefaultDownloadBandwidth"], true);
            this.SetOption("System.ListeningPort", (string)this.options["System.ListeningPort"], true);
            this.SetOption("SCN.CheckUpdateInterval", (string)this.options["SCN.CheckUpdateInterval"], true);
            this.SetOption("SCN.CheckUpdate", (string)this.options["SCN.CheckUpdate"], true);
        }

        public string GetOption(string optionName, bool getNew)
        {
            // Unknown keys return null and are never passed to the engine. With getNew set, the
            // engine value is returned but the cache is not updated.
            if (this.options.ContainsKey(optionName))
            {
                if (getNew)
                    return p2p.GetOption(optionName);
                else
                    return (string)this.options[optionName];
            }
            return null;
        }

        public bool SetOption(string optionName, string optionValue, bool setNew)
        {
            // The cached value is updated before the engine call, so the cache keeps the new value
            // even when the engine rejects it.
            if (this.options.ContainsKey(optionName))
            {
                this.options[optionName] = optionValue;
                if (setNew)
                    return p2p.SetOption(optionName, optionValue);
                else return true;
            }
            else
                return false;
        }

        /// <summary>
        /// gets all the sync warnings
        /// </summary>
        /// <returns>an arraylist of sync warnings</returns>
        public ArrayList GetSyncWarnings()
        {
            ArrayList warnings = new ArrayList();             
            foreach (P2PSyncWarning warning in p2p.SyncWarnings)
            {
                SyncWarning wnrWrp = new SyncWarning(warning, this); 
                warnings.Add(wnrWrp);
            }
            return warnings;
        }

        /// <summary>
        /// gets a sync warning based on its id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public SyncWarning GetSyncWarning(ulong id)
        {
            foreach (P2PSyncWarning warning in p2p.SyncWarnings)
            {
                if (warning.UniqueId == id)
                {
                    SyncWarning wnrWrp = new SyncWarning(warning, this); 
                    return wnrWrp;
                }
            }
            return null;
        }

        /// <summary>
        /// starts the client
        /// </summary>
        /// <returns>true if successful; false otherwise</returns>
        public bool Start()
        {
            if (p2p == null)
                return false;

            bool started = p2p.Start();
            // A team whose shared folder is gone stops the start: its id (boxed ulong) and the
            // missing folder go into NotAvailablePaths, so the caller can give it another folder.
            notAvailablePaths = new Hashtable();
            if (!started && p2p.Error == SyncP2P.ErrorNumber.MissingSharedFolder)
            {
                foreach (P2PTeam team in p2p.Teams)
                {
                    if (!System.IO.Directory.Exists(team.Folder))
                        notAvailablePaths.Add(team.UniqueId, team.Folder);
                }
            }
            return started;
        }

        /// <summary>
        /// stops the client
        /// </summary>
        /// <returns>true if successful; false otherwise</returns>
        public bool Stop()
        {
            return p2p.Stop();
        }

        /// <summary>
        /// the user name
        /// </summary>
        public string UserName
        {
            get { return p2p.userName; }
        }

        /// <summary>
        /// the unique id of the peer
        /// </summary>
        public ulong PeerUniqueId
        {
            get { return p2p.PeerUniqueId; }
        }
        #endregion

        #region Sync Files

        public SyncFile GetFile(String filename, ulong teamId)
        {
            SyncFile file = new SyncFile(this);
            bool result = file.RetrieveByRelativeName(filename, teamId);
            // The file is returned only if retrieval succeeds and the stored name matches the
            // requested relative name exactly, with case counting.
            if (result && file.Filename.Equals(filename))
                return file;
            else
                return null;
        }

        /// <summary>
        /// shares the specified file
        /// </summary>
        /// <param name="filename">file to share</param>
        /// <returns>true if successful; false otherwise</returns>
        public bool ShareFile(String filename)
        {
            P2PFile p2pFile = p2p.ShareFile(filename);
            if (p2pFile != null)
                return true;
            else
                return false;
        }

        /// <summary>
        /// removes the specified file
        /// </summary>
        /// <param name="filename">file to remove</param>
        /// <returns>true if successful; false otherwise</returns>
        public bool DeleteFile(String filename)
        {
            return p2p.DeleteFile(filename);
        }

        /// <summary>
        /// updates the specified file
        /// </summary>
        /// <param name="filename">file to update</param>
        /// <returns>true if successful; false otherwise</returns>
        public bool UpdateFile(string filename)
        {
            P2PFile p2pFile = p2p.UpdateFile(filename);
            if (p2pFile != null)
                return true;
            else
                return false;
        }

        public bool ShareFiles(Array filenames, ulong teamUniqueId)
        {
            return this.p2p.ShareFiles(filenames, teamUniqueId);
        }

        public bool DeleteFiles(Array filenames, ulong teamUniqueId)
        {
            return this.p2p.DeleteFiles(filenames, teamUniqueId);
        }

        /// <summary>
        /// Processes the given invitation file
        /// </summary>
        /// <param name="filename">the .p2i file to be processed</param>
        /// <returns>the invitation</returns>
        public Invitation ProcessInvitationFile(string filename)
        {
            P2PInvitation p2pInv = p2p.ProcessInvitationFile(filename);
            if (p2pInv != null)
                return new Invitation(p2pInv);
            else
                return null;
        }

        public  bool IsConflictValid(uint conflictID)
        {
            // Always returns true, whatever the id.
            return true;
        }

        /// <summary>
        /// Licenses the user
        /// </summary>
        /// <param name="licenseKey"></param>
        /// <param name="expiryDate"></param>
        public bool SCNLicenseUser(string licenseKey, string expiryDate)
        {
            return p2p.LicenseUser(licenseKey, expiryDate);
        }

        #endregion

        Hashtable options = new Hashtable();
        /// <summary>
        /// returns the hashtable used to store the application options
        /// </summary>
        public Hashtable Options
        {
            get { return options; }
        }

        public string LocalMacAddress
        {
            get
            {
                return p2p.LocalMacAddress;
            }
        }

        /// <summary>
        /// returns the current file sharing BuildTransferStatus.
        /// </summary>
        public TransferStatus FileSharingTransferStatus
        {
            get { return new TransferStatus(this.p2p.FileSharingTransferStatus); }       
        }

        /// <summary>
        /// returns the current outlook BuildTransferStatus.
        /// </summary>
        public TransferStatus OutlookTransferStatus
        {
            get { return new TransferStatus(this.p2p.OutlookTransferStatus); }        
        }

        /// <summary>
        /// returns the total file size stored on disk
        /// </summary>
        public ulong StoredFileSize
        {
            get { return p2p.StoredFileSize; }
        }

        bool waitForDisplayed = false;
        /// <summary>
        /// Allow removing only displayed files from active transfers
        /// </summary>
        public bool WaitForDisplayed
        {
            // Read by CleanUpActiveTransfersList. When set, a finished transfer is kept until it
            // has been given a display row.
            set { waitForDisplayed = value; }
            get { return waitForDisplayed; }
        }

        /// <summary>
        /// upload speed (per sec)
        /// </summary>
        public long UploadSpeed
        {
            get { return p2p.UploadSpeed; }
        }

        /// <summary>
        /// download speed (per sec)
        /// </summary>
        public long DownloadSpeed
        {
            get { return p2p.DownloadSpeed; }
        }

        /// <summary>
        /// the current connection type
        /// </summary>
        public ConnectionType CurrentConnectionType
        {
            get{ return (ConnectionType)p2p.ConnectionType;}
        }

        private LogIO appLog = null;

        public LogIO AppLog
        {
            get { return appLog; }
            set { appLog = value; }
        }

        /// <summary>
        /// Does nothing when no log has been assigned.
        /// </summary>
        protected void WriteAppLog(string s, bool isError)
        {
            if (appLog != null)
                appLog.Write(s, isError);
        }
    }
}
