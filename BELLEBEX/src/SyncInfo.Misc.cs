using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using Microsoft.Win32;

using BELDADEX;
using BELVITOR;

namespace BELLEBEX
{
    public sealed partial class SyncInfo
    {
        /// <summary>
        /// The registry key of the programs Windows starts at logon; the value named after the
        /// product holds the command line.
        /// </summary>
        private const string startupKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        #region P2P connection

        /// <summary>
        /// True while the P2P layer is connected to its server. Otherwise, when LogErrors is set,
        /// the missing connection is logged and the no-connection dialog is shown.
        /// </summary>
        public bool P2PConnected(bool LogErrors)
        {
            if (this.p2pState != null && this.p2pState.IsConnected)
                return true;

            if (LogErrors)
            {
                this.log.Write("P2PConnected: no connection to the P2P server", true);
                this.ShowNoConnectionDialog();
            }
            return false;
        }

        /// <summary>
        /// Shows the dialog telling the user that the server cannot be reached.
        /// </summary>
        public void ShowNoConnectionDialog()
        {
            using (NoConnectionDialog dialog = new NoConnectionDialog(this.languageIO))
            {
                dialog.ShowDialog();
            }
        }

        #endregion

        #region GUI messages

        /// <summary>
        /// Queues an information message for the GUI.
        /// </summary>
        public void ShowUserNotification(string text)
        {
            this.guiCache.AddUserNotificationToGUICache(new UserNotification(text, UserNotification.NotificationButtons.OK, UserNotification.MessageType.ShowInfo, false, 1, Color.Black, string.Empty, string.Empty, false, false));
        }

        /// <summary>
        /// Queues a message for the GUI; visible is the time it is shown when timer is set.
        /// </summary>
        public void ShowUserNotification(UserNotification.MessageType type, string text, UserNotification.NotificationButtons buttons, bool timer, int visible, string customParameter1, string customParameter2, Color color, bool modal)
        {
            this.guiCache.AddUserNotificationToGUICache(new UserNotification(text, buttons, type, timer, visible, color, customParameter1, customParameter2, modal, false));
        }

        /// <summary>
        /// Closes the GUI message of this type and parameters (see GUICache.CloseUserNotification).
        /// </summary>
        public void CloseMessageToGUI(UserNotification.MessageType type, string customParameter1, string customParameter2)
        {
            this.guiCache.CloseUserNotification(type, customParameter1, customParameter2);
        }

        /// <summary>
        /// Logs the error and shows it to the user.
        /// </summary>
        public void ShowError(Exception ex)
        {
            this.log.Write("ShowError: " + ex.ToString(), true);
            if (!MiscIO.startedByService)
                MessageBox.Show(ex.Message, productName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        #endregion

        #region Sync process

        /// <summary>
        /// Stops the sync run until ContinueSyncProcess releases it.
        /// </summary>
        internal void PauseSyncProcess()
        {
            this.InfoLog.WriteTrace("PauseSyncProcess()", false);
            this.syncEngine.StopSyncRun();
        }

        #endregion

        #region Networks and peers

        /// <summary>
        /// The peer of an Outlook network, or null when the network or the peer is not known.
        /// </summary>
        public SNNetworkPeer GetPeerByPeerID(string networkID, string peerID)
        {
            OLNetwork network = this.GetOLNetworkByID(networkID);
            if (network == null)
                return null;
            return network.GetPeerById(peerID);
        }

        /// <summary>
        /// The peer a request for a record is sent to: the network's manager when online,
        /// otherwise the first other online peer reachable by P2P; null when there is none.
        /// </summary>
        public SNNetworkPeer GetPreferredPeerForRequestItemMessage(string networkID)
        {
            OLNetwork network = this.GetOLNetworkByID(networkID);
            if (network == null || network.Peers == null)
                return null;

            SNNetworkPeer preferred = null;
            foreach (SNNetworkPeer peer in network.Peers)
            {
                if (!peer.OnlineState || peer.P2PPeerID == 0 || peer.PeerID == this.thisPeer.PeerID)
                    continue;
                if (peer.PeerID == network.ManagerPeerID)
                    return peer;
                if (preferred == null)
                    preferred = peer;
            }
            return preferred;
        }

        /// <summary>
        /// The private network file of an Outlook network. The networks are read back from the
        /// *.dru files of this folder (parseMachineSetup).
        /// </summary>
        public string GetOLNetworkPrivateFileByID(string networkID)
        {
            return this.NetworkPrivateFilesPath + Path.DirectorySeparatorChar + privateOLNetworkInfoFileName + networkID + ".dru";
        }

        /// <summary>
        /// The private network file of a file sharing network.
        /// </summary>
        public string GetFSNetworkPrivateFileByID(string networkID)
        {
            return this.NetworkPrivateFilesPath + Path.DirectorySeparatorChar + privateFSNetworkInfoFileName + networkID + ".xml";
        }

        /// <summary>
        /// Removes a network from this computer. Unless silent, this peer leaves the team first,
        /// so the other peers learn of it; the network's local files go in either case.
        /// </summary>
        public bool RemoveNetwork(string networkID, bool silent)
        {
            OLNetwork olNetwork = this.GetOLNetworkByID(networkID);
            FSNetwork fsNetwork = olNetwork == null ? this.GetFSNetworkByID(networkID) : null;
            if (olNetwork == null && fsNetwork == null)
            {
                this.log.Write("RemoveNetwork: network " + networkID + " not found", true);
                return false;
            }

            this.PauseSyncProcess();
            try
            {
                if (olNetwork != null)
                {
                    if (!silent)
                    {
                        // The team deleted event that follows shows no message for it.
                        this.deletedP2PNetworks.Add(olNetwork.P2PTeamID);
                        if (!olNetwork.DeleteOrLeave(false, false))
                            return false;
                    }
                    olNetwork.TeamDeleted();
                    olNetwork.Remove();
                    this.RemoveOLNetworkFromList(networkID, true);
                    this.syncEngine.OLNetworkRemoved(networkID);
                }
                else
                {
                    if (!silent)
                    {
                        this.deletedP2PNetworks.Add(fsNetwork.P2PTeamID);
                        if (!fsNetwork.DeleteOrLeave(false))
                            return false;
                    }
                    fsNetwork.TeamDeleted();
                    fsNetwork.Remove();
                    this.RemoveFavoritesLink(fsNetwork.NetworkName);
                    this.RemoveFSNetworkFromList(networkID, true);
                    this.syncEngine.FSNetworkRemoved(networkID);
                }
                this.log.WriteTrace("RemoveNetwork: network " + networkID + " removed", false);
                return true;
            }
            finally
            {
                this.ContinueSyncProcess();
            }
        }

        /// <summary>
        /// Packs the network info files of this peer (the private network files) into
        /// Network-Info.snx beside them, to be imported on another peer.
        /// </summary>
        public void PackNetworkInfos()
        {
            try
            {
                ArrayList files = new ArrayList();
                files.AddRange(Directory.GetFiles(this.NetworkPrivateFilesPath, "*.dru"));
                files.AddRange(Directory.GetFiles(this.NetworkPrivateFilesPath, privateFSNetworkInfoFileName + "*.xml"));
                string archive = this.NetworkPrivateFilesPath + Path.DirectorySeparatorChar + networkInfoFileName;
                if (File.Exists(archive))
                    FileIO.DeleteFileComplete(archive);
                if (files.Count == 0)
                    return;
                ZipWrapper.AddFilesToArchive(archive, (string[])files.ToArray(typeof(string)), 0);
                this.log.WriteTrace("PackNetworkInfos: " + files.Count.ToString() + " files packed into " + archive, false);
            }
            catch (Exception ex)
            {
                this.log.Write("PackNetworkInfos: " + ex.ToString(), true);
            }
        }

        #endregion

        #region Outlook

        /// <summary>
        /// Copies the folder tree of a store (the folder node and all its sub folders) under the
        /// store's element of the profile document.
        /// </summary>
        internal void ProcessOLStoreFolders(XmlDocument targetDocument, XmlNode folderNode, XmlElement parentElement)
        {
            parentElement.AppendChild(targetDocument.ImportNode(folderNode, true));
        }

        /// <summary>
        /// Adds the folders named in an expand message (IDs and paths separated by ';') to the
        /// network; the network then holds initial data, so the message is deleted on the next
        /// CheckMessages.
        /// </summary>
        private void ExpandInitIntegratedStore(string networkID, string folderIDs, string folderPaths)
        {
            OLNetwork network = this.GetOLNetworkByID(networkID);
            if (network == null)
                return;

            string[] ids = folderIDs.Split(';');
            string[] paths = folderPaths.Split(';');
            ArrayList folders = new ArrayList();
            for (int i = 0; i < ids.Length; i++)
            {
                if (ids[i].Length == 0)
                    continue;
                string path = i < paths.Length ? paths[i] : string.Empty;
                folders.Add(new OLFolder(FileIO.GetFoldernameOfPath(path), ids[i], string.Empty, "IPF.Note", path, "IPF.Note", false));
            }
            this.log.WriteTrace("ExpandInitIntegratedStore: " + folders.Count.ToString() + " folders for network " + network.NetworkName, false);
            if (network.AddFolders(folders))
                network.InitialData = new OLInitialData();
        }

        /// <summary>
        /// True when Outlook of this main version (e.g. "16.0") is a Click-to-Run installation.
        /// </summary>
        public bool IsClickToRunOutlookInstalled(string mainVersion)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Office\ClickToRun\REGISTRY\MACHINE\Software\Microsoft\Office\" + mainVersion + @"\Outlook", false))
                {
                    return key != null;
                }
            }
            catch (Exception ex)
            {
                this.log.Write("IsClickToRunOutlookInstalled: " + ex.ToString(), true);
                return false;
            }
        }

        #endregion

        #region Statistics and load control

        public void InsertStat(string key, string val)
        {
            if (this.p2pProcessor != null)
                this.p2pProcessor.InsertStat(key, val);
        }

        public void UpdateStat(string key, string val, bool insertIfChanged)
        {
            if (this.p2pProcessor != null)
                this.p2pProcessor.UpdateStat(key, val, insertIfChanged);
        }

        public void SaveStats()
        {
            if (this.p2pProcessor != null)
                this.p2pProcessor.SaveStats();
        }

        /// <summary>
        /// Passes the bandwidths the load control measured to the P2P engine.
        /// </summary>
        public void SendLoadValues(int uploadBandwidth, int downloadBandwidth, string timestamp)
        {
            if (this.p2pProcessor != null)
                this.p2pProcessor.SetControlPoint((ulong)uploadBandwidth, (ulong)downloadBandwidth, timestamp);
        }

        #endregion

        #region Start with Windows

        /// <summary>
        /// The command line Windows starts the program with at logon, or an empty string.
        /// </summary>
        public string GetStartupValue()
        {
            using (RegistryKey key = Registry.CurrentUser.OpenSubKey(startupKey, false))
            {
                if (key == null)
                    return string.Empty;
                object value = key.GetValue(productName);
                return value == null ? string.Empty : value.ToString();
            }
        }

        /// <summary>
        /// Makes Windows start the program at logon (the quoted path of the running program), or
        /// not.
        /// </summary>
        public void SetStartupValue(bool autoStart)
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(startupKey))
            {
                if (autoStart)
                    key.SetValue(productName, "\"" + Application.ExecutablePath + "\"");
                else if (key.GetValue(productName) != null)
                    key.DeleteValue(productName);
            }
        }

        #endregion
    }
}
