/*
 * Tears down a sharing network, reads and refreshes its peers from the P2P team, and writes its
 * folder list back to the team and to the private network XML file. Team, peer, path and status
 * fields on OLNetwork are shared across all of these methods. p2pTeam is fetched again by teamID
 * on most calls instead of being trusted from earlier ones. ReadAllPeerInfo rebuilds peerList,
 * mobilePeers, notMobilePeers and thisPeer together, and ReadPeerInfoByP2PPeerID later patches
 * single entries of that list in place. The Hash methods pass file changes to P2PProcessor, and
 * the batch ones do nothing while teamID is 0.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;
using System.Threading;
using System.Xml;
using BELDADEX;
using BELVITOR;
using P2PProcessor;

namespace BELLEBEX
{
	/// <summary>
	/// The <see cref="OLNetwork"/> class representing a sharing network.
	/// </summary>
	public partial class OLNetwork
	{
		#region Public Functions
        /// <summary>
        /// Function to remove the <see cref="OLNetwork"/> object from disk.
        /// </summary>
        public bool Remove()
        {
            // Each deletion step catches and logs its own exception, so later steps still run; the
            // method returns true whenever it reaches the end, even if some deletions failed.
            SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::Remove network " + this.networkName + " with id " + this.networkID, false);

            //Remove whole FolderLocalData directory of this network
            if (this.fileSharingPath != string.Empty)
            {
                if (Directory.Exists(this.fileSharingPath))
                {
                    SyncInfo.Instance.InfoLog.Write("OLNetwork::Remove delete " + this.fileSharingPath, false);
                    // The path is kept in a local before the field is cleared, so
                    // InitRequestWatchers runs while this network reports no sharing path, and the
                    // directory is deleted afterwards.
                    string privateFilesPath = this.fileSharingPath;
                    this.fileSharingPath = string.Empty;
                    SyncInfo.Instance.SyncEngine.InitRequestWatchers();
                    try
                    {
                        // Recursive delete, so subfolders and their files go too; a failure is
                        // only logged.
                        Directory.Delete(privateFilesPath, true);
                    }
                    catch (Exception exp)
                    {
                        SyncInfo.Instance.InfoLog.Write("OLNetwork::Remove, " + exp.ToString(), true);
                    }
                }
            }

            //remove the private network file
            if (this.privateFilePath != string.Empty)
            {
                if (System.IO.File.Exists(this.privateFilePath))
                {
                    SyncInfo.Instance.InfoLog.Write("OLNetwork::Remove delete " + this.privateFilePath, false);
                    try
                    {
                        // FileIO.DeleteFileComplete can fail by returning false or by throwing,
                        // and both cases are logged the same way.
                        if (!FileIO.DeleteFileComplete(this.privateFilePath))
                        {
                            SyncInfo.Instance.InfoLog.Write("OLNetwork::Remove failed to remove " + this.privateFilePath, true);
                        }
                        else
                            SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::Remove succeeded", false);
                    }
                    catch (Exception ex)
                    {
                        SyncInfo.Instance.InfoLog.Write("OLNetwork::Remove, " + ex.ToString(), true);
                    }
                }
            }

            //Remove all its request messages
            if (this.networkStatus == NetworkStatus.ready)
            {
                // This step and the next three only run for a network whose status is ready; any
                // other status goes straight to the local settings and data file cleanup below.
                SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::Remove delete response messages", false);
                SyncInfo.Instance.SyncEngine.DeleteResponseMessagesOfNetwork(this);
                SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::Remove delete request messages", false);
                SyncInfo.Instance.SyncEngine.DeleteRequestItemMessagesOfNetwork(this);
            }

            //Refresh file lists
            if (this.networkStatus == NetworkStatus.ready)
            {
                SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::Remove refresh file lists", false);
                SyncInfo.Instance.OLProcessor.ReloadNetworkState();
                SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::Remove refresh file lists finished", false);
            }

            // Registry folder matches are removed only for a network that was not imported into
            // existing folders.
            if (this.networkStatus == NetworkStatus.ready && !this.importIntoExisting)
            {
                this.RemoveFolderMatchFromRegistry(this.networkName, this.storeInfo.Profile, this.storeInfo.MapiID, this.foldersList, true);
            }

            //delete the network
            if (this.networkStatus == NetworkStatus.ready)
            {
                try
                {
                    SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::Remove delete Outlook p2p network " + this.NetworkID, false);
                    SyncInfo.Instance.OLProcessor.DeleteNetwork(this.NetworkID);
                }
                catch (Exception exp)
                {
                    SyncInfo.Instance.InfoLog.Write("OLNetwork::Remove " + exp.ToString(), true);
                }
            }

            // The path is the networkID folder beside NetworkPrivateFilesPath, not a file: for
            // example "root/priv" and id "42" give "root/priv/../42", which is "root/42".
            string sendersReceiversFile = SyncInfo.Instance.NetworkPrivateFilesPath + System.IO.Path.DirectorySeparatorChar.ToString() + ".." + System.IO.Path.DirectorySeparatorChar.ToString() + this.networkID;
            if (System.IO.Directory.Exists(sendersReceiversFile))
            {
                SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::Remove local setting file exists", false);
                try
                {
                    // The same path is rebuilt here instead of reusing sendersReceiversFile.
                    System.IO.Directory.Delete(SyncInfo.Instance.NetworkPrivateFilesPath + System.IO.Path.DirectorySeparatorChar.ToString() + ".." + System.IO.Path.DirectorySeparatorChar.ToString() + this.networkID, true);
                    SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::Remove local setting file deleted", false);
                }
                catch (Exception exp)
                {
                    SyncInfo.Instance.InfoLog.Write("OLNetwork::Remove local setting file failed removing. " + exp.ToString(), true);
                }
            }

            //Delete match and version data files
            string matchFilePath = SyncInfo.Instance.IniData.ConfigPath + Path.DirectorySeparatorChar.ToString() + "match" + Path.DirectorySeparatorChar.ToString() + this.networkID + Path.DirectorySeparatorChar.ToString() + "data.xml";
            // Both data.xml files are keyed by networkID under ConfigPath, in the "match" and
            // "olsync" subfolders; the helper below skips any that are missing.
            string versionFilePath = SyncInfo.Instance.IniData.ConfigPath + Path.DirectorySeparatorChar.ToString() + "olsync" + Path.DirectorySeparatorChar.ToString() + this.networkID + Path.DirectorySeparatorChar.ToString() + "data.xml";
            DeleteFileComplete(matchFilePath);
            DeleteFileComplete(versionFilePath);

            SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::Remove localpath " + this.networkName + " with name " + this.networkID, false);

            return true;
        }

        /// <summary>
        /// Deletes a file only if it exists; the bool result of FileIO.DeleteFileComplete is not
        /// checked, and exceptions are logged and swallowed.
        /// </summary>
        private void DeleteFileComplete(string fileName)
        {
            if (System.IO.File.Exists(fileName))
            {
                SyncInfo.Instance.InfoLog.WriteTrace("File exists: " + fileName, false);
                try
                {
                    FileIO.DeleteFileComplete(fileName);
                    SyncInfo.Instance.InfoLog.WriteTrace("File removed", false);
                }
                catch (Exception exp)
                {
                    SyncInfo.Instance.InfoLog.Write("File can not be removed??????" + exp.ToString(), true);
                }
            }
        }

		public void TeamDeleted()
		{
			// A teamID of 0 marks the network as having no team, so SetLicense, HashNewFiles and
			// HashDeleteFiles do nothing after this call.
			this.teamID = 0;
			this.p2pTeam = null;
		}

        public void RemoveFolderDataFiles(string dataFileID)
        {
            // A null or empty id returns without touching the disk, so the wildcard search below
            // never runs on a bare "match*.sdb".
            if (dataFileID == null)
                return;
            if (dataFileID.Length == 0)
                return;

            // The pattern is "match" + id + "*.sdb": id "7" matches "match7.sdb" and
            // "match7_a.sdb", and also "match70.sdb". Directory.GetFiles throws if fileSharingPath
            // is empty or missing.
            string[] files = System.IO.Directory.GetFiles(this.fileSharingPath, "match" + dataFileID + "*.sdb");
            foreach (string strFile in files)
            {
                try
                {
                    // Only a file that was actually deleted is reported to the P2P layer as a
                    // delete.
                    if (FileIO.DeleteFileComplete(strFile))
                    {
                        this.HashFileOperation(FileOperation.delete, strFile);
                        SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::RemoveFolderDataFiles removed " + strFile, false);						
                    }
                }
                catch (Exception exp)
                {
                    SyncInfo.Instance.InfoLog.Write("OLNetwork::RemoveFolderDataFiles " + exp.ToString(), true);
                    // The exception is logged and then thrown again, so the loop stops and later
                    // matching files stay on disk.
                    throw exp;
                }
            }
        }

        public bool LoadNetworkInfoFromTeam()
        {
            // Returns the result of LoadNetworkFile when the team's custom data parses. It returns
            // false if the team is missing, if its custom data is empty, or if parsing or
            // LoadNetworkFile throws.
            this.p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(this.teamID);

            string customData = string.Empty;
            if (this.p2pTeam != null)
            {
                customData = this.p2pTeam.CustomData;
                if (customData != string.Empty)
                {
                    XmlDocument teamXml = new XmlDocument();
                    // With no XmlResolver, external resources referenced by the team's custom data
                    // are not fetched while it is parsed.
                    teamXml.XmlResolver = null;
                    try
                    {
                        teamXml.LoadXml(customData);
                        return this.LoadNetworkFile(teamXml);
                    }
                    catch (Exception exp)
                    {
                        // This catch also covers exceptions thrown inside LoadNetworkFile, not
                        // just XML syntax errors.
                        this.ReportOLSetupError("Network " + this.networkID + " custom data of team is not valid");
                        SyncInfo.Instance.InfoLog.Write("OLNetwork::LoadNetworkInfoFromTeam: " + exp.ToString(), true);
                        return false;
                    }
                }
            }

            // Only reached when the team is null or its custom data is empty, because a non-empty
            // string always returns above.
            if (this.p2pTeam == null)
            {
                this.ReportOLSetupError("Network " + this.networkID + " team is null");
                SyncInfo.Instance.InfoLog.Write("OLNetwork::LoadNetworkInfoFromTeam " + this.networkID + " team is null", true);
                return false;
            }
            //custom data of the team is empty
            if (customData == string.Empty)
            {
                this.ReportOLSetupError("Network " + this.networkID + " team does not have custom data");
                SyncInfo.Instance.InfoLog.Write("OLNetwork::LoadNetworkInfoFromTeam " + this.networkID + " team does not have custom data", true);
                return false;
            }

            return true;
        }

		public void ReadAllPeerInfo()
		{
            // A network that is not set up keeps its current peer lists and thisPeer unchanged.
            if (this.networkStatus == NetworkStatus.notSetup)
            {
                return;
            }

            this.p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(this.teamID);
            if (this.p2pTeam != null)
            {
                ArrayList peers = new ArrayList();
                // The mobile and non-mobile lists are cleared and refilled here, but peerList is
                // replaced only at the end of the loop with the new local list.
                this.mobilePeers.Clear();
                this.notMobilePeers.Clear();

                ArrayList newPeers = SyncInfo.Instance.P2PProcessor.GetPeersOfTeam(this.p2pTeam);

                foreach (Peer peer in newPeers)
                {
                    if (peer == null)
                        continue;

                    SNNetworkPeer p = new SNNetworkPeer(this.p2pTeam, peer);
                    // A peer without a stored role is treated as remote: remoteAdmin if its email
                    // matches ownerEmail (compared via ToLower), otherwise remoteUser.
                    if (p.Role == Role.undefined)
                    {
                        if (this.ownerEmail.ToLower() == p.UserEmail.ToLower())
                            p.Role = Role.remoteAdmin;
                        else
                            p.Role = Role.remoteUser;
                    }
                    // A peer whose ToXml is empty is logged and left out of all three lists.
                    if (p.ToXml() != string.Empty)
                    {
                        p.OnlineState = peer.Online;

                        lock (peers.SyncRoot)
                        {
                            peers.Add(p);
                        }
                        // A PeerID wrapped in braces, such as "{a1}", goes to mobilePeers, which
                        // the trace below counts as senders; any other id goes to notMobilePeers,
                        // counted as receivers.
                        if (p.PeerID.StartsWith("{") && p.PeerID.EndsWith("}"))
                        {
                            lock (this.mobilePeers.SyncRoot)
                            {
                                this.mobilePeers.Add(p);
                            }
                        }
                        else
                        {
                            lock (this.notMobilePeers.SyncRoot)
                            {
                                this.notMobilePeers.Add(p);
                            }
                        }
                    }
                    else
                    {
                        SyncInfo.Instance.InfoLog.Write("The data isn't set and will be ignored " + peer.NameAndDevice, true);
                    }
                }
                SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::ReadAllPeerInfo retrieved peers:" + peers.Count.ToString() + " senders:" + this.mobilePeers.Count.ToString() + " receivers" + this.notMobilePeers.Count.ToString(), false);
                // Second pass over the collected peers: applies license limits to the local peer
                // and records which entry is this machine.
                foreach (SNNetworkPeer p2 in peers)
                {
                    if (SyncInfo.Instance.LicenseInfo != null)
                    {
                        //admin is not allowed by the license
                        if (p2.Role == Role.localAdmin && p2.PeerID == SyncInfo.Instance.ThisPeer.PeerID && !SyncInfo.Instance.LicenseInfo.AdminAllowed)
                        {
                            // A local admin that the license does not allow is demoted to
                            // unlicensedAdmin if it owns the network, otherwise to localUser.
                            // WritePeerCustomData then stores the new role in the team.
                            if (this.ownerEmail.ToLower() == p2.UserEmail.ToLower())
                                p2.Role = Role.unlicensedAdmin;
                            else
                                p2.Role = Role.localUser;

                            p2.WritePeerCustomData(this.teamID, false);
                        }

                        //this is me
                        if (p2.PeerID == SyncInfo.Instance.ThisPeer.PeerID)
                        {
                            if (p2.Role == Role.undefined || p2.Role == Role.remoteAdmin || p2.Role == Role.remoteUser)
                            {
                                // The local peer is set from SetRoleOfExchangeTeamInvitation when
                                // its role is undefined or remote, and it gets the full new peer
                                // list.
                                this.SetRoleOfExchangeTeamInvitation(p2, peers);
                            }
                        }
                    }

                    // This check runs whether or not LicenseInfo is set. thisPeer is not cleared
                    // at the start of the method, so if no entry matches, any earlier value is
                    // kept and the fallback below is skipped.
                    if (SyncInfo.Instance.ThisPeer.PeerID == p2.PeerID)
                    {
                        this.thisPeer = p2;
                    }
                }
                lock (this.peerList)
                {
                    // The field is replaced as a whole, so code still holding the old list object
                    // keeps iterating that one.
                    this.peerList = peers;
                }
                //create dummy SNNetworkPeer only for this network before making first connection to storepoint and writing peer info
                if (this.thisPeer == null)
                {
                        if (SyncInfo.Instance.ThisPeer != null)
                        {
                            SyncInfo.Instance.InfoLog.Write("OLNetwork::ReadAllPeerInfo new peer identity not recognized???????", true);
                            bool isLocalAdmin = false;
                            if (this.ownerEmail.ToLower() == SyncInfo.Instance.ThisPeer.EmailAddress.ToLower())
                                isLocalAdmin = true;

                            // The fallback peer is built from SyncInfo.Instance.ThisPeer:
                            // localAdmin if its email matches ownerEmail, otherwise localUser. It
                            // is marked online and is not added to peerList.
                            this.thisPeer = new SNNetworkPeer(SyncInfo.Instance.ThisPeer, isLocalAdmin ? Role.localAdmin : Role.localUser, SyncInfo.Instance.ThisPeer.EmailAddress, SyncInfo.Instance.P2PProcessor.PeerUniqueId);
                            this.thisPeer.OnlineState = true;
                        }
                }
            }
        }

		/// <summary>
		/// Refreshes the one peerList entry whose P2PPeerID matches the given peer, using the
		/// team's current peer data and the given online state.
		/// </summary>
		[CLSCompliant(false)]
		public void ReadPeerInfoByP2PPeerID(SNNetworkPeer peer, bool online)
		{
			this.p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(this.teamID);
			if (this.p2pTeam == null)
			{
				return;
			}

			ulong uniqueId = peer.P2PPeerID;		
			SNNetworkPeer resetPeer = null;
			
			ArrayList newPeers = SyncInfo.Instance.P2PProcessor.GetPeersOfTeam(this.p2pTeam);
			foreach (Peer p in newPeers)
			{
				if (p.UniqueId == uniqueId)
				{
                    // If the cached custom data still equals what the team holds, the same object
                    // is reused and only its online state changes. Empty cached data always forces
                    // a rebuild with the role and license rules used in ReadAllPeerInfo.
                    if (peer.LastCustomData != string.Empty && peer.LastCustomData == p.GetCustomData(this.p2pTeam.UniqueId))
                    {
                        resetPeer = peer;
						resetPeer.OnlineState = online;
                    }
                    else
                    {
                        resetPeer = new SNNetworkPeer(this.p2pTeam, p);
                        if (resetPeer.Role == Role.undefined)
                        {
                            if (this.ownerEmail.ToLower() == resetPeer.UserEmail.ToLower())
                                resetPeer.Role = Role.remoteAdmin;
                            else
                                resetPeer.Role = Role.remoteUser;
                        }
                        resetPeer.OnlineState = online;

                        if (SyncInfo.Instance.LicenseInfo != null)
                        {
                            //admin is not allowed by the license
                            if (resetPeer.Role == Role.localAdmin && resetPeer.PeerID == SyncInfo.Instance.ThisPeer.PeerID && !SyncInfo.Instance.LicenseInfo.AdminAllowed)
                            {
                                if (this.ownerEmail.ToLower() == resetPeer.UserEmail.ToLower())
                                    resetPeer.Role = Role.unlicensedAdmin;
                                else
                                    resetPeer.Role = Role.localUser;

                                resetPeer.WritePeerCustomData(this.teamID, false);
                            }

                            //this is me
                            if (resetPeer.PeerID == SyncInfo.Instance.ThisPeer.PeerID)
                            {
                                //if the role is not recognized or this is a remote admin or user then this peer is as receiver                      
                                if (resetPeer.Role == Role.undefined || resetPeer.Role == Role.remoteAdmin || resetPeer.Role == Role.remoteUser)
                                {
                                    // Unlike ReadAllPeerInfo, this passes the current peerList,
                                    // not a freshly built list.
                                    this.SetRoleOfExchangeTeamInvitation(resetPeer, this.peerList);
                                }
                            }
                        }
                    }
                    //this is me
                    if (SyncInfo.Instance.ThisPeer.PeerID == resetPeer.PeerID)
					{
                        this.thisPeer = resetPeer;
					}
					// Stops at the first team peer with a matching UniqueId.
					break;
				}
			}
			
			//no new information for this peer may be the p2p peer is offline
			if (resetPeer == null)
			{
                // No team peer matched, so peerList and thisPeer stay as they are.
                return;
			}

            // Every entry with the same P2PPeerID is swapped at its own index, so list order is
            // kept; only the swap itself is under the lock.
            for (int i=0; i<this.peerList.Count; i++)
            {
                SNNetworkPeer tmpP = (SNNetworkPeer)this.peerList[i];
                if (tmpP.P2PPeerID == resetPeer.P2PPeerID)
                {
                    lock (this.peerList)
                    {
                        this.peerList.RemoveAt(i);
                        this.peerList.Insert(i, resetPeer);
                    }
                }
            }
		}

        public void WriteTeamCustomData()
        {
            // If the team no longer exists, nothing is written; otherwise the folder list from
            // BuildFolderListForFile becomes the team custom data that LoadNetworkInfoFromTeam
            // parses.
            this.p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(this.teamID);
            if (this.p2pTeam == null)
            {
                return;
            }

            string sCustomDataPath = this.BuildFolderListForFile();
            this.p2pTeam.SetCustomData(sCustomDataPath);
            SyncInfo.Instance.InfoLog.Write("OLNetwork::WriteTeamCustomData team custom data written", false);
        }

        public void SetLicense(LicenseInfo info)
        {
            // Does nothing until a local peer exists and the network has a team.
            if (this.thisPeer == null)
            {
                return;
            }
            if (this.teamID == 0)
            {
                return;
            }
            SyncInfo.Instance.InfoLog.Write("OLNetwork::SetLicense set license to peer " + this.thisPeer.ToString(), false);
            this.thisPeer.SetLicense(this.ownerEmail, this.teamID, info);
        }

		public void SetFolderMapiId(string sFolderId, string sFolderMapiId)
		{			
            string strText = this.privateFilePath;
            string strValue = sFolderId;
            string strAnD = " and @ID='";
            string strEnd = "']";
            // Builds only the tail of an XPath predicate: folder id "F1" gives " and @ID='F1']".
            // XmlIO.UpdateSingleXmlValue then writes the MapiID into the private file.
            string strPath = strAnD + strValue + strEnd;
            string strData = sFolderMapiId;
			
            //set the mapiID
            XmlIO.UpdateSingleXmlValue(strText, strPath, strData);			
		}

        public void AppendFolderToPrivateNetworkFile(string name, string id, string mapiID, string path, string type, bool isDefault, bool encrypted, bool OLReload)
        {
            XmlDocument xmldocNetworks = new XmlDocument();
            xmldocNetworks.XmlResolver = null;
            {

                //The private network file is not found, just return
                if (!System.IO.File.Exists(this.privateFilePath))
                {
                    // A missing file or a write lock not obtained within WaitForUnlockWrite(path,
                    // 5) makes the call return without changes; only a missing file is logged as
                    // an error.
                    SyncInfo.Instance.InfoLog.Write("OLNetwork::AppendFolderToPrivateNetworkFile: " + this.privateFilePath + " not found", true);
                    return;
                }

                //try to lock write
                if (!FileIO.WaitForUnlockWrite(this.privateFilePath, 5))
                {
                    SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::AppendFolderToPrivateNetworkFile: can not lock write " + this.privateFilePath, false);
                    return;
                }

                try
                {
                    string strIN = string.Empty;

                    // The file is read without a lock because WaitForUnlockWrite has just
                    // succeeded.
                    strIN = FileIO.ReadTextFileWithoutLock(this.privateFilePath);
                    xmldocNetworks.LoadXml(strIN);

                    XmlNodeList theFolderList = xmldocNetworks.DocumentElement.SelectNodes("Folder");

                    // The new folder entry is an element named "Sync", not "Folder", with its
                    // attributes as strings; Default is written as "true" or "false".
                    XmlElement folderNode = xmldocNetworks.CreateElement("Sync");
                    folderNode.SetAttribute("Name", name);
                    folderNode.SetAttribute("ID", id);
                    folderNode.SetAttribute("Path", path);
                    folderNode.SetAttribute("MapiID", mapiID);
                    folderNode.SetAttribute("Encrypted", "false");
                    folderNode.SetAttribute("Type", type);
                    folderNode.SetAttribute("Default", isDefault ? "true" :  "false");

                    if (theFolderList.Count > 0)
                    {
                        // AppendChild adds the element as the last child of the parent of the last
                        // Folder node, not directly after that node.
                        XmlNode folderNodeInsertBeforePoint = theFolderList[theFolderList.Count - 1];
                        folderNodeInsertBeforePoint.ParentNode.AppendChild(folderNode);
                    }
                    else
                    {
                        SyncInfo.Instance.InfoLog.Write("OLNetwork::AppendFolderToPrivateNetworkFile: " + this.networkName + " has not <Folder></Folder> sub nodes!!!", true);
                        // With no Folder nodes, the element goes inside the last Sync child
                        // instead. If there is no Sync child either, indexing at Count - 1 throws,
                        // the catch logs it, and the file is not saved.
                        theFolderList = xmldocNetworks.DocumentElement.SelectNodes("Sync");
                        XmlNode folderNodeInsertBeforePoint = theFolderList[theFolderList.Count - 1];
                        folderNodeInsertBeforePoint.AppendChild(folderNode);
                    }

                    // Save overwrites the whole private network file with the edited document.
                    xmldocNetworks.Save(this.privateFilePath);
                    SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::AppendFolderToPrivateNetworkFile: write network file of " + id, false);

                    //Reload the just added items in the new folder
                    if (OLReload)
                    {
                        //Give some time for the Outlook to apply the update
                        Thread.Sleep(1000);
                        // Only when OLReload is set: after a one-second pause, ReloadNetworkState
                        // refreshes the file lists.
                        SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::AppendFolderToPrivateNetworkFile: refresh file lists", false);
                        SyncInfo.Instance.OLProcessor.ReloadNetworkState();
                        SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::AppendFolderToPrivateNetworkFile: refresh file lists finished", false);
                    }
                }
                catch (Exception exp)
                {
                    SyncInfo.Instance.InfoLog.Write("OLNetwork::AppendFolderToPrivateNetworkFile " + exp.ToString(), true);
                }
            }
        }

        public void HashNewFiles(Array fileList)
        {
            // A null or empty array, or a network with teamID 0, shares nothing; otherwise the
            // whole array goes to ShareFiles in one call.
            if (fileList != null &&  fileList.Length > 0)
            {
                if (this.teamID != 0)
                {
                    SyncInfo.Instance.InfoLog.Write("OLNetwork::HashNewFiles share these files for network: " + this.networkName, false);
                    // Each element is cast to string while logging, so a non-string element throws
                    // here before anything is shared.
                    foreach (string fileName in fileList)
                    {
                        SyncInfo.Instance.InfoLog.WriteTrace(fileName, false);
                    }
                    SyncInfo.Instance.P2PProcessor.ShareFiles(fileList, this.teamID);
                    SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::HashNewFiles share files done for network: " + this.networkName, false);
                }
            }
        }

        public void HashDeleteFiles(StringCollection files)
        {
            if (files != null && files.Count > 0)
            {
                if (this.teamID != 0)
                {
                    // The StringCollection is copied into an array because DeleteFiles takes the
                    // names together with the teamID.
                    string[] filesToDelete = new string[files.Count];
                    files.CopyTo(filesToDelete, 0);
                    SyncInfo.Instance.InfoLog.Write("OLNetwork::HashDeleteFiles delete these files for network: " + this.networkName, false);
                    foreach (string fileName in filesToDelete)
                    {
                        SyncInfo.Instance.InfoLog.WriteTrace(fileName, false);
                    }
                    SyncInfo.Instance.P2PProcessor.DeleteFiles(filesToDelete, this.teamID);
                    SyncInfo.Instance.InfoLog.Write("OLNetwork::HashDeleteFiles delete files done for network: " + this.networkName, false);
                }
            }
        }

        public void HashFileOperation(FileOperation op, string fileName)
        {
            // Sends one file to the P2P layer by operation type; unlike the batch methods it does
            // not check teamID. An empty name is ignored but null passes this check, and any other
            // operation value does nothing.
            if (fileName == string.Empty)
                return;

            if (op == FileOperation.share)
            {
                SyncInfo.Instance.InfoLog.Write("file " + fileName + " for backup access control share.", false);
                SyncInfo.Instance.P2PProcessor.ShareFile(fileName);
                return;
            }

            if (op == FileOperation.delete)
            {
                SyncInfo.Instance.InfoLog.Write("file " + fileName + " for backup access control delete.", false);
                SyncInfo.Instance.P2PProcessor.DeleteFile(fileName);
                return;
            }

            if (op == FileOperation.change)
            {
                SyncInfo.Instance.InfoLog.Write("file " + fileName + " for backup access control update.", false);
                SyncInfo.Instance.P2PProcessor.UpdateFile(fileName);
            }
        }

        /// <summary>
        /// Linear search over Peers with a case-sensitive id match; the first match wins, and an
        /// empty string means not found.
        /// </summary>
        public string GetPeerNameById(string peerId)
        {
            string retVal = string.Empty;

            //return peer name of this peer id
            foreach (SNNetworkPeer p in this.Peers)
            {
                if (p.PeerID == peerId)
                {
                    retVal = p.PeerName;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Emails are compared after ToLower, so "A@x" matches "a@x"; returns the first match's
        /// PeerID, or an empty string.
        /// </summary>
        public string GetPeerIdByEmail(string eMail)
        {
            string retVal = string.Empty;

            //return peerid of this email
            foreach (SNNetworkPeer p in this.Peers)
            {
                if (p.UserEmail.ToLower() == eMail.ToLower())
                {
                    retVal = p.PeerID;
                    break;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Iterates the peerList field directly. Email is compared case-insensitively but userName
        /// and peerName must match exactly; returns null when nothing matches.
        /// </summary>
        public SNNetworkPeer GetPeerByName(string email, string userName, string peerName)
        {
            foreach (SNNetworkPeer p in this.peerList)
            {
                if (p.UserEmail.ToLower() == email.ToLower() && p.UserName == userName && p.PeerName == peerName)
                {
                    return p;
                }
            }
            return null;
        }
        #endregion
    }
}
