using System;
using System.Collections;
using System.Drawing;
using System.Collections.Specialized;
using System.Diagnostics;
using System.IO;
using System.Xml;
using System.Timers;
using System.Security.Cryptography;

using BELDADEX;
using BELVITOR;

using P2PProcessor;
using OLProcessor;

using IWshRuntimeLibrary;
using SysTempFile = System.IO.File;

//////////////
// BELLEBEX //
//////////////

namespace BELLEBEX 
{
	/// <summary>
    /// The network class describes each network in this user's cloud, 
    /// including the folders in the space, the peers in the network, 
    /// and the status of the user in this network.
	/// </summary>  
	public partial class OLNetwork 
	{
        /////////////
        // OLNetwork //
        /////////////

        public bool WatchedFolderExists(string folderId)
        {
            foreach (OLFolder folder in PrivateFolders)
            {
                if (folder.FolderID == folderId)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This method provides a network instance of GuiCacheNetwork class
        /// which contains non-dynamic information about a network.
        /// </summary>
        [CLSCompliant(false)]
        public GuiCacheNetwork ToGUIObject()
        {
            ArrayList p2pPeers = new ArrayList();
            ArrayList p2pFolders = new ArrayList();

            // Peers are listed only once the network has left the NotInitialized state.
            if (networkStatus != NetworkStatus.NotInitialized)
            {
                foreach (SNNetworkPeer currentPeer in Peers)
                {
                    lock (p2pPeers.SyncRoot)
                    {
                        p2pPeers.Add(new GuiCacheNetworkPeer(currentPeer.UserEmail,currentPeer.UserName,
                            currentPeer.UserID,currentPeer.PeerName,
                            currentPeer.PeerID,currentPeer.IsManager,
                            currentPeer.OnlineState,currentPeer.Role,
                            currentPeer.InvitedEmail,
                            currentPeer.LicenseInfo.Type,
                            currentPeer.LicenseInfo.AdminAllowed));
                    }
                }
            }

            // Manager flag, profile, name and MAPI ID come from the local peer only after the
            // download completes. Before that they are sent as false and empty.
            if (networkStatus == NetworkStatus.DownloadComplete)
            {
                foreach (OLFolder folder in foldersList)
                    p2pFolders.Add(new GuiCacheOLFolder(folder.FolderID,folder.FolderType,folder.FolderPath));

			    GuiCacheNetwork guiCacheNetwork = 
                     new GuiCacheNetwork(networkName,networkID,networkType,networkStatus,
                                         thisPeer.IsManager,p2pPeers,p2pFolders,
                                         storeInfo.Profile,storeInfo.Name,
                                         hostName,
                                         GetDownloadStatus(),storeInfo.MapiID,thisPeer.Role);
			    return guiCacheNetwork;
            }
            else
            {
                GuiCacheNetwork guiCacheNetwork = 
                    new GuiCacheNetwork(networkName,networkID,networkType,networkStatus,
                                        false,p2pPeers,p2pFolders,
                                        String.Empty,String.Empty,
                                        hostName,
                                        GetDownloadStatus(),String.Empty,invitedRole);
                return guiCacheNetwork;
            }
        }

        /// <summary>
        /// This method returns the type of the specified folder based on
        /// the space infomation known for this user.
        /// </summary>
        /// <param name="sFolderId">Folder ID</param>
        /// <returns>
        /// The Folder Type such as "Private", "Shared", "Archive", etc.
        /// </returns>
        public string GetFolderType(string sFolderId)
        {
            foreach (OLFolder subFolder in foldersList)
            {
                if (subFolder.FolderID == sFolderId)
                    return subFolder.FolderType;
            }
            // An unknown folder ID gives an empty type, not null.
            return String.Empty;
        }
   
        /// <summary>
        /// This method returns the network peer instance of the
        /// specified peer based on the space infomation known for this
        /// user.
        /// </summary>
        /// <param name="peerId">Peer ID</param>
        /// <returns>The SNNetworkPeer object with the specified peer ID</returns>
        /// <seealso cref="SNNetworkPeer"/>
        public SNNetworkPeer GetPeerById(string peerId)
        {
            
            // The peer list can be null before the team is read, so null is returned rather than
            // iterating.
            if (peerList == null)
                return null;

            foreach (SNNetworkPeer peer in peerList)
            {
                if (peer.PeerID == peerId)
                    return peer;
            }

            return null;
        }

        /// <summary>
        /// This method returns the OLFolder instance of the specified 
        /// folder based on the space infomation known for  this user.
        /// </summary>
        /// <param name="folderId">Folder ID</param>
        /// <returns>The OLFolder object with the specified folder ID</returns>
        /// <seealso cref="OLFolder"/>
        public OLFolder GetFolderById(string folderId)
        {

            foreach (OLFolder folder in foldersList)
            {
                if (folder.FolderID == folderId)
                    return folder;
            }
            return null;
        }

        /// <summary>
        /// This method returns an arraylist (of OLFolder instances) based on 
        /// the information in an XML string.
        /// </summary>
        /// <param name="foldersAsXml">Folder data as a XML string</param>
        /// <returns>A list of OLFolder instances</returns>
        public ArrayList GetFoldersListByXML(string foldersAsXml)
        {
            ArrayList folders = new ArrayList();

            XmlDocument foldersDoc = new XmlDocument();
            // LoadXml throws on malformed input. A missing "Folders" root makes the loop below
            // throw as well.
            foldersDoc.LoadXml(foldersAsXml);
            XmlNode foldersNode = foldersDoc.SelectSingleNode("Folders");

            foreach (XmlNode folderNode in foldersNode.ChildNodes)
            {
                OLFolder folder = new OLFolder(folderNode);
                folders.Add(folder);
            }
            return folders;
        }

        /// <summary>
        /// This method checkes if there is any data for a space or not.
        /// The data is the file or folders shared in that network.
        /// </summary>
        /// <returns>
        /// True if data exists in the space. Otherwise it returns false.
        /// </returns>
        public bool CheckFolderDownloadComplete(FolderInitialData iniData)
        {
            // Invitation data is checked only after this network's own download has completed. A
            // null invitation is always treated as not complete.
            if (iniData == null || networkStatus != NetworkStatus.DownloadComplete)
            {
                return false;
            }

            if (!Directory.Exists(fileSharingPath))
            {
                SyncInfo.Instance.InfoLog.Write(SyncInfo.Instance.Language.TransMsg(LanguageKeys.InfoFolderNotCreated)+fileSharingPath,true);
                return false;
            }

            int filesCount = 0;
            long filesSize = 0;
            string[] fileNames;
            try
            {
                fileNames = Directory.GetFiles(fileSharingPath, "*.*");
                foreach (string file in fileNames)
                {
                    // Files with the downloaded, scheduled or platform-managed suffixes, and files
                    // not named after this data set, are left out of the count and size.
                    if (file.EndsWith(Constants.P2PFileDownloaded) || file.EndsWith(Constants.P2PFileScheduled) 
                        || file.EndsWith(Constants.PlatformManagedFile) || file.IndexOf(iniData.DataFileID) <= -1)
                    {
                        SyncInfo.Instance.InfoLog.WriteTrace("File Skipped: " + file, false);
                        continue;
                    }

                    filesCount++;
                    filesSize += new FileInfo(file).Length;
                    SyncInfo.Instance.InfoLog.WriteTrace(SyncInfo.Instance.Language.TransMsg(LanguageKeys.InfoFileFound) + file, false);
                }
            }
            catch { return false; }
            // Here having more files or bytes than the invitation data expects is accepted. Only
            // having fewer fails.
            if (filesCount < iniData.FilesCount)
            {
                SyncInfo.Instance.InfoLog.WriteTrace(SyncInfo.Instance.Language.TransMsg(LanguageKeys.DebugDownloadIncomplete) + fileNames.Length + " Files Counted: " + filesCount + " Init Data Count: " + iniData.FilesCount.ToString(), false);
                return false;
            }

            if (iniData.FilesTotalSize > filesSize)
                return false;

            return true;
        }

        /// <summary>
        /// This method checkes if there is any data for a space or not.
        /// The data is the file or folders shared in that network.
        /// </summary>
        /// <param name="LogResults">Bollean to indicate if results shoudl be logged</param>
        /// <returns>
        /// True if data exists in the space. Otherwise it returns false.
        /// </returns>
        public bool CheckDownloadComplete(bool LogResults)
        {
            if (networkStatus == NetworkStatus.DownloadComplete)
                return true;

            if (!Directory.Exists(fileSharingPath))
            {
                if(LogResults)
                 SyncInfo.Instance.InfoLog.Write(SyncInfo.Instance.Language.TransMsg(LanguageKeys.InfoFolderNotCreated)+fileSharingPath,true);
                return false;
            }

            // The team data may not have been read yet, so it is loaded once and checked again
            // before giving up.
            if (initialData == null || !initialData.Created)
            {
                LoadNetworkInfoFromTeam();
                if (initialData == null || !initialData.Created)
                {
                    if(LogResults)
                        SyncInfo.Instance.InfoLog.Write(SyncInfo.Instance.Language.TransMsg(LanguageKeys.InfoFolderNotInited), false);
                    return false;
                }
            }

            int filesCount = 0;
            long filesSize = 0;
            string[] fileNames;
            try
            {
                fileNames = Directory.GetFiles(fileSharingPath, "*.*");
                foreach (string file in fileNames)
                {
                    if (file.EndsWith(Constants.P2PFileDownloaded) || file.EndsWith(Constants.P2PFileScheduled)
                    || file.EndsWith(Constants.PlatformManagedFile) || file.IndexOf(initialData.DataFileID) <= -1)
                    {
                        if(LogResults)
                         SyncInfo.Instance.InfoLog.WriteTrace("File Skipped: " + file,false);
                        continue;
                    }

                    filesCount++;
                    filesSize += new FileInfo(file).Length;
                    if(LogResults)
                        SyncInfo.Instance.InfoLog.WriteTrace(SyncInfo.Instance.Language.TransMsg(LanguageKeys.InfoFileFound) + file, false);
                }
            }
            catch { return false; }
            // Unlike CheckFolderDownloadComplete, this test demands an exact match of both count
            // and total size. Extra matching files therefore also count as incomplete.
            if (filesCount != initialData.FilesCount)
            {
                if(LogResults)
                    SyncInfo.Instance.InfoLog.WriteTrace(SyncInfo.Instance.Language.TransMsg(LanguageKeys.DebugDownloadIncomplete) + fileNames.Length + " Files Counted: " + filesCount + " Init Data Count: " + initialData.FilesCount.ToString(), false);
                return false;
            }
            if (initialData.FilesTotalSize != filesSize)
                return false;
            return true;
        }

        /// <summary>
        /// This method finds the count and total size  of the available files
        /// in all spaces.
        /// </summary>
        /// <param name="sumFileSize">Size of all files in one space</param>
        /// <returns>
        /// The count of the files in a space. Returns 0 if there is an 
        /// exception during this process.
        /// </returns>
        public int GetFilesCountInSpace(out long sumFileSize)
        {
            sumFileSize = 0;
            try
            {
                // This counts every file in the sharing path, with no suffix or DataFileID
                // filtering.
                string[] fileNames = System.IO.Directory.GetFiles(FileSharingPath);
                foreach (string file in fileNames)
                {
                    FileInfo infoFile = new FileInfo(file);
                    sumFileSize = sumFileSize + infoFile.Length;
                }
                return fileNames.Length;
            }
            catch (Exception e)
            {
                SyncInfo.Instance.InfoLog.Write(SyncInfo.Instance.Language.TransMsg(LanguageKeys.IssueExceptionGetSpaceCount) + e.ToString(), true);
                return 0;
            }
        }

        /// <summary>
        /// This method checks whether the specified space is 
        /// waiting for the initial download of data.
        /// </summary>
        /// <returns>The status of the initial download for a specified space</returns>
        public string GetDownloadStatus()
        {
            // Progress is reported only while the network is Initialized. Every other state,
            // including DownloadComplete, reports not downloaded.
            if (networkStatus != NetworkStatus.Initialized)
                return Constants.StatusNotDownloaded;

            if (initialData == null || !initialData.Created)
            {
                LoadNetworkInfoFromTeam();
                if (initialData == null || !initialData.Created)
                    return Constants.StatusNotDownloaded;
            }
            int sizeOfIFilesInFolder = 0;
            long totalSizeOfIFilesInFolder = 0;
            
            string status;

            try
            {
                string[] folderFiles = Directory.GetFiles(fileSharingPath, "*.*");
                foreach (string file in folderFiles)
                {
                    // Only files whose names contain the network's DataFileID belong to the
                    // initial data set. Every other file in the folder is ignored.
                    if (file.IndexOf(initialData.DataFileID) > -1)
                    {
                        // GetFiles only lists files that exist, so this branch is reached only if
                        // a file vanished between the listing and this check. A vanished scheduled
                        // file still counts when its name without the scheduled suffix exists.
                        if (!SysTempFile.Exists(file))
                        {
                            if (file.EndsWith(Constants.P2PFileScheduled))
                            {
                                // Strips the scheduled suffix, e.g. "data.x" followed by that
                                // suffix becomes "data.x", and the sizes of that file are counted
                                // instead.
                                string nonDotP2pFile = file.Substring(0, file.LastIndexOf(Constants.P2PFileScheduled));
                                if (SysTempFile.Exists(nonDotP2pFile))
                                {
                                    sizeOfIFilesInFolder++;
                                    totalSizeOfIFilesInFolder += FileIO.GetFileSizeinBytes(nonDotP2pFile);
                                }
                            }
                        }
                        else
                        {
                            sizeOfIFilesInFolder++;
                            totalSizeOfIFilesInFolder += FileIO.GetFileSizeinBytes(file);
                        }
                    }
                }
                if (totalSizeOfIFilesInFolder == initialData.FilesTotalSize && sizeOfIFilesInFolder == initialData.FilesCount)
                    status = Constants.StatusDownloaded;
                else
                {
                    // Percentage of the expected total bytes found so far, e.g. 250 of 1000 bytes
                    // gives 25. This divides by FilesTotalSize, so a zero total with a count
                    // mismatch throws and is reported as not downloaded by the catch below.
                    int percentage = (int)((totalSizeOfIFilesInFolder * 100) / initialData.FilesTotalSize);
                    status = percentage.ToString();
                }
            }
            catch { status = Constants.StatusNotDownloaded; }
            return status;
        }

        /// <summary>
        /// This function searches in all invitations received for a space
        /// by os without own invitation and finds the one that has been
        /// created for a network with the specified DataFileID. 
        /// After that it checks whether the local peer is added as 
        /// a person. If it is added, the invited will be removed meanwhile
        /// all invitations for all other spaces will be checked.
        /// </summary>
        /// <param name="netId">Data File ID for a new space</param>
        /// <returns>
        /// The DataFileID of the folder invitation that has been shown to
        /// the user, or an empty string if there is none.
        /// </returns>
        public string CheckFolderInvitations(string netId)
        {
            string newFolderDataFileID = string.Empty;
            if (folderInitialData == null || 
                folderInitialData.Count <= 0)
                return newFolderDataFileID;

            bool acceptCreateNew;
            foreach (DictionaryEntry entry in folderInitialData)
            {
                FolderInitialData ini = (FolderInitialData)entry.Value;
                
                if (!ini.Imported)
                {
                    if (!CheckFolderDownloadComplete(ini))
                        continue;

                    // Only non-managers are told, and only once per invitation. The break shows at
                    // most one notification per call.
                    if (!ini.MessageShown && !isManager)
                    {
                        newFolderDataFileID = ini.DataFileID;
                        SyncInfo.Instance.InfoLog.WriteTrace("Debug 1 - ini.MessageShown: " + ini.MessageShown
                            + " ini.Imported: " + ini.Imported + " isManager: " + isManager, false);
                        string sMessage =
                            SyncInfo.Instance.Language.TransMsg(LanguageKeys.NotManagerFoundInvMessage);
                        int foldersCount = ini.Folders.Count;
                        string sCount = foldersCount.ToString();
                        // The placeholder in the message is replaced by the number of folders in
                        // the invitation.
                        sMessage = sMessage.Replace(Constants.VarUserSend, sCount);

                        SyncInfo.Instance.GUICache.AddUserNotificationToGUICache(
                        new UserNotification(sMessage,
                            UserNotification.NotificationButtons.InviteReceivedButtons,
                            UserNotification.MessageType.InviteReceived, false, 1, Color.Black,
                            ini.NetworkID + Constants.UserNotificationKeyJoinToken + ini.DataFileID,
                            SyncInfo.Instance.Language.TransMsg(LanguageKeys.YouAreInvitedTo) + " " +
                            NetworkName + " " + SyncInfo.Instance.Language.TransMsg(LanguageKeys.WithTheFolders) +
                            Environment.NewLine + ini.FolderPaths, false, true));
                        ini.MessageShown = true;
                        break;
                    }
                }

                // The waiting-list step runs for every invitation entry except the one that broke
                // out of the loop above. It is skipped whenever team data is already present or
                // there are no peers.
                if (initialData == null && peerList != null)
                {
                    string filename = 
                        SyncInfo.Instance.IniData.ConfigPath + 
                        System.IO.Path.DirectorySeparatorChar + Constants.WaitingList;
                    Hashtable addList = FileIO.LoadHashtable(filename);
                    if (addList.Contains(ini.DataFileID))
                    {
                        StringCollection currentFolderWaitingList =
                            (StringCollection)addList[ini.DataFileID];
                        SyncInfo.Instance.InfoLog.WriteTrace(
                            "Waiting list found for folder " + ini.DataFileID + "; adding members.", false);

                        // The folder can be created only when every peer other than this one is on
                        // the folder's waiting list. A single peer missing keeps the invitation
                        // and the list.
                        acceptCreateNew = true;
                        foreach (SNNetworkPeer peer in peerList)
                        {
                            if (peer.PeerID != SyncInfo.Instance.ThisPeer.PeerID && 
                                !currentFolderWaitingList.Contains(peer.PeerID))
                            {
                                acceptCreateNew = false;
                                break;
                            }
                        }

                        if (acceptCreateNew)
                        {
                            // The invitation is removed and the waiting list saved only after all
                            // members are confirmed, so an interrupted pass leaves the list on
                            // disk for the next check.
                            RemoveFolderInvitation(ini.DataFileID);
                            addList.Remove(ini.DataFileID);
                            SyncInfo.Instance.InfoLog.WriteTrace("All added, deleting waiting list for folder " + ini.DataFileID, false);
                            FileIO.SaveHashtable(addList, filename);
                            SyncInfo.Instance.InfoLog.WriteTrace("Folder create completed.", false);
                        }
                    }
                }
            }
            return newFolderDataFileID;
        }

        /// <summary>
        /// This method removes the pending invitations of the network whose
        /// receivers are already among the peers of the network. When the
        /// initial data of the network is old enough and nobody else has
        /// accepted the invitation, the data files of the network are
        /// deleted and the custom data of the team is rewritten.
        /// </summary>  
        public void CheckInvitations()
        {
            // Before the team's peers are read, the peer list is null and nothing can be matched.
            if (pendingInvites == null || peerList == null)
                return;

            bool update = false;
            bool deleting = false;
            int i = 0;

            // Check when the other side accepted when network is pending for initial accept
            while (i < pendingInvites.Count)
            {
                InvitationOutgoing inv = (InvitationOutgoing)pendingInvites[i];
                bool isAccepted = false;

                foreach (SNNetworkPeer incomingInvitation in peerList)
                {
                    // An outgoing invitation counts as accepted when any peer matches its receiver
                    // by user name or by e-mail, depending on the invitation type.
                    if (inv.Type == InvitationOutgoing.InvitationType.Username && 
                        inv.Receiver == incomingInvitation.UserName)
                    {
                        isAccepted = true;
                    }
                    else if (inv.Type == InvitationOutgoing.InvitationType.EMail && 
                        inv.Receiver == incomingInvitation.UserEmail)
                    {
                        isAccepted = true;
                    }

                }

                if (isAccepted)
                {
                    pendingInvites.RemoveAt(i);
                    update = true;
                }
                else
                {
                    i++;
                }

            }

            if(initialData != null && initialData.Created)
            {
                DateTime invitationDate = initialData.CreatedDate;

                // Data older than three days is removed only while connected. It is removed once
                // ten days have passed or when no peer has accepted yet. For example, on day five
                // with no accepted peer the files are deleted.
                if(SyncInfo.Instance.P2PConnected(false) && 
                    invitationDate.AddDays(3) <= DateTime.Now)
                {
                    try
                    {
                        bool areOtherUsersOnline = false;
                        foreach (SNNetworkPeer incomingInvitation in peerList)
                        {
                            if (incomingInvitation.Status == NetworkPeerStatus.InvitationAccepted)
                            {
                                areOtherUsersOnline = true;
                                break;
                            }
                        }
                        
                        if (SyncInfo.Instance.P2PConnected(false))
                        {
                            if (invitationDate.AddDays(10) <= DateTime.Now || !areOtherUsersOnline)
                            {
                                SyncInfo.Instance.InfoLog.Write(SyncInfo.Instance.Language.TransMsg(LanguageKeys.DebugDynamicSpaceDeletedInPP) + networkName + SyncInfo.Instance.Language.TransMsg(LanguageKeys.DebugRemovingDynamicSpaceData), false);
                                // The pattern is built before xq is cleared because the DataFileID
                                // is read from xq.
                                string lookForTeamData = Constants.DataFilePrefix + initialData.DataFileID + "-*";
                                // xq is cleared first so this network no longer counts as having
                                // initial data, even if deleting files throws.
                                initialData = null;
                                string[] fileToRemove = Directory.GetFiles(fileSharingPath, lookForTeamData);
                                foreach (string file in fileToRemove)
                                {
                                    FileIO.DeleteFileComplete(file);
                                    HashFileOperation(FileOperation.delete, file);
                                }

                                deleting = true;
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        SyncInfo.Instance.InfoLog.Write(SyncInfo.Instance.Language.TransMsg(LanguageKeys.IssueCantReadDir) + exp.ToString(), true);
                    }
                }
            }

            if (update)
            {
                SyncInfo.Instance.InfoLog.WriteTrace(SyncInfo.Instance.Language.TransMsg(LanguageKeys.InfoPendingInvitationListChanged) + networkName, false);
                // The private network file is rewritten only if pending invitations actually
                // changed.
                WritePrivateNetworkFile(false);
            }
            if (deleting)
            {
                SyncInfo.Instance.InfoLog.WriteTrace(SyncInfo.Instance.Language.TransMsg(LanguageKeys.InfoPendingDynamicInvitationListChanged) + networkName, false);
                // The team custom data is rewritten only after initial data was deleted, so other
                // peers see the change.
                WriteTeamCustomData();
            }
        }

        /// <summary>
        /// This method removes each person from the current network.
        /// If the process is successful, it removes all sent invitations
        /// for the removed peer in the network meanwhile stops joning
        /// this person to the network. Otherwise it writes a log.
        /// </summary>
        /// <param name="peer">
        /// A SNNetworkPeer object to be removed from the network
        /// </param>
        /// <seealso cref="SNNetworkPeer"/>
        public void RemoveUser(SNNetworkPeer peer)
        {
            // The team is fetched again on every call, so p2pTeam reflects the service's current state
            // rather than a cached one.
            p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(teamID);
            if(p2pTeam != null)
            {
                // Nothing is done or logged when offline. The log line below is written only for a
                // missing team.
                if (!SyncInfo.Instance.P2PConnected(true)) return;

                SyncInfo.Instance.InfoLog.WriteTrace(
                    "TeamScenarios.SCNRemoveUser " + p2pTeam + sComma + peer.UserEmail + sCommaNull, false);

                if (!SyncInfo.Instance.P2PProcessor.SCNRemoveUser(p2pTeam, peer.UserEmail))
                {
                    SyncInfo.Instance.P2PState.HandleError(SyncInfo.Instance.P2PProcessor.Error, false, false);
                    SyncInfo.Instance.InfoLog.WriteTrace("  " + SyncInfo.Instance.P2PProcessor.ErrorDescription, false);
                    return;
                }

                SyncInfo.Instance.InfoLog.WriteTrace("  Succeeded", false);
                // remove all see invitation

                if (peer.InvitedEmail.ToLower() != peer.UserEmail.ToLower())
                {
                    SyncInfo.Instance.P2PProcessor.RemoveSentInvitation(P2PTeamID,peer.InvitedEmail);
                }
                return;
            }
            SyncInfo.Instance.InfoLog.Write("Peer removed but Network does not exist yet; NetworkID: " + networkName, false);
        }

        /// <summary>
        /// This method removes each person from the current network.
        /// </summary>
        /// <remarks>
        /// This method removes a person from the network by using an
        /// instance of the SDK currently used by the sync engine.
        /// If the process fails, it writes a log.
        /// </remarks>
        /// <param name="peer">
        /// A SNNetworkPeer object which represents the person to remove from
        /// the network
        /// </param>
        public void RemovePeer(SNNetworkPeer peer)
        {
            p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(teamID);
            // A null peer and a missing team both end with the same log message.
            if (peer != null && p2pTeam != null)
            {
                if (!SyncInfo.Instance.P2PConnected(true)) return;

                SyncInfo.Instance.InfoLog.WriteTrace(
                    "TeamScenarios.SCNRemovePeer " + p2pTeam + sComma + peer.ToString() + sCommaNull, false);

                if (!SyncInfo.Instance.P2PProcessor.SCNRemovePeer(p2pTeam, peer.P2PPeerID))
                {
                    SyncInfo.Instance.P2PState.HandleError(SyncInfo.Instance.P2PProcessor.Error, false, false);
                    SyncInfo.Instance.InfoLog.WriteTrace("  " + SyncInfo.Instance.P2PProcessor.ErrorDescription, false);
                    return;
                }
                SyncInfo.Instance.InfoLog.WriteTrace("  Succeeded", false);
                return;
            }

            SyncInfo.Instance.InfoLog.Write("Peer could not be removed but network does not exist yet; NetworkID: " + networkName, false);
        }

        /// <summary>
        /// This method writes all network peer infomation in some XML files.
        /// </summary>
        public void WriteNetworkAndPeerInfo(string path)
        {
            p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(teamID);
			
            string customData = String.Empty;
            // Initialized networks take custom data from the team. Uninitialized ones take it from
            // the received invitation matched by team name.
            if (networkStatus != NetworkStatus.NotInitialized)
            {
                if (p2pTeam == null)
                {
                    SyncInfo.Instance.InfoLog.Write(
                        "MappingTeam ERROR: There was not a team with id " +
                        System.Environment.NewLine +
                        "Plase check your team id " +
                        "and your connection to PP. Break!", true);
                    return;
                }
                customData = p2pTeam.CustomData;
            }
            else
            {
                Invitation inv = SyncInfo.Instance.P2PProcessor.GetReceivedInvitationbyTeamName(P2PTeamName);    
                if (inv == null)
                {
                    SyncInfo.Instance.InfoLog.Write("MappingTeam ERROR: There was not a team with this name.", true);
                    return;
                }
                customData = inv.TeamCustomData;
            }
            
            // No network file is written when the custom data is null or empty, so any earlier
            // file at that path stays unchanged.
            if (customData != null && customData != String.Empty)
            {
                StreamWriter writer = new StreamWriter(path + System.IO.Path.DirectorySeparatorChar + networkID + Constants.NetworkFileExtension);
                try { writer.Write(customData); }
                catch (Exception ex) { throw ex; }
                finally {if( writer != null)((IDisposable)writer).Dispose();}
            }

            // Peer files are written only for initialized networks. Each is named after the peer
            // ID.
            if (networkStatus != NetworkStatus.NotInitialized)
            {
                foreach (SNNetworkPeer incomingInvitation in peerList)
                {
                    try { incomingInvitation.WritePeerInfoToFile(P2PTeamID, path + System.IO.Path.DirectorySeparatorChar + incomingInvitation.PeerID + Constants.XMLExtension); }
                    catch (Exception ex) { throw ex; }
                }
            }
        }

        /// <summary>
        /// This method updates the name of a folder in a space.
        /// </summary>
        /// <param name="folderID">Fodler ID</param>
        /// <param name="folderPath">NEw folder path</param>
        /// <returns>True if update is successful</returns>
        public bool OLFolderMoved(string folderID, string folderPath)
        {
            string indexLocation = this.privateFilePath;
            string parent = Constants.FolderId;
            string attribute = Constants.UIPath;
            string newValue = folderPath;
            string value = folderID;

            int returnCode = XmlIO.SetSingleXmlAttributeValue
                (indexLocation, parent, attribute, newValue, value, false, SyncInfo.Instance.InfoLog);

            // Any return code other than -1 from the XML update counts as success.
            if (returnCode != -1)
                return true;
            return false;
        }
    }
}
