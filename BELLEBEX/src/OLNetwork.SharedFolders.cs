/*
 * Manages the shared folders of an OLNetwork: removing a folder, pruning folders that left the
 * network, building invitation custom data and working out the store path for each network folder.
 * foldersList holds the network's folders and pendingFolders holds those folders with their local
 * store paths. CreateLocalFolders fills storeInfo and pendingFolders. CreateFoldersData and
 * UpdateFoldersInPNF then read them, and Disconnect sets both back to null. Removal either edits
 * foldersList and persists it, or, when the peer's role may not remove folders, recreates the
 * folder in the store. Version-database tables and records are kept in step through
 * SyncInfo.Instance.OLProcessor.
 */
using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Drawing;
using BELVITOR;
using BELDADEX;
using P2PProcessor;
using OLProcessor;

namespace BELLEBEX
{
	/// <summary>
	/// Encapsulates all the protocol logic for adding, removing, list and rename shared folders
	/// processing.
	/// </summary>
	public partial class OLNetwork
	{
        /// <summary>
        /// Handles the removal of a folder from the current network. If removing folders is not
        /// allowed, the folder is recreated in the store when possible.
        /// </summary>
        /// <param name="folderID">Folder ID to be removed from the network</param>
        /// <returns>True if folder is reverted, false otherwise</returns>        
        public bool OLFolderRemoved(string folderID)
		{
			// When GetFolderById yields null, the method returns false and changes nothing.
			OLFolder removedOLFolder = this.GetFolderById(folderID);

			if (removedOLFolder == null)
			{
				return false;
			}

            // When the role may not remove folders, the folder stays in foldersList and the method
            // only notifies or recreates it in the store.
            if (SyncInfo.Instance.OLPermissionsOf(this.thisPeer.Role).RemoveFolderAllowed == false)
            {
                // -1 means the capacity is unknown; it stays -1 if both lookups throw.
                int capacity = -1;

                try
                {
                    capacity = SyncInfo.Instance.OLProcessor.GetFolderCapacityByFolderId(folderID);
                }
                catch
                {
                    SyncInfo.Instance.InfoLog.Write("Failed to get capacity using GetFolderCapacityByFolderId");

                    // Fallback lookup by profile, store MapiID and folder path; any exception here
                    // is swallowed and capacity stays -1.
                    try
                    {
                        capacity = SyncInfo.Instance.OLProcessor.GetFolderCapacity(
                            this.storeInfo.Profile, this.storeInfo.MapiID, removedOLFolder.FolderPath);
                    }
                    catch { }
                }

                // A positive or unknown capacity gives the insufficient-capacity notice and
                // returns true: capacity 3 or -1 returns true, while 0 (or any value below -1)
                // goes on to recreate the folder.
                if (capacity > 0 || capacity == -1)
                {
                    string message = SyncInfo.Instance.Language.TransMsg(BELDADEX.LanguageKeys.MapiFolderNotRecreatedInsufficientCapacity);
                    message = message.Replace("<FolderName>", "\"" + removedOLFolder.FolderPath + "\"");
                    message = message.Replace("<NetworkName>", this.networkName);

                    SyncInfo.Instance.ShowUserNotification(message);

                    return true;
                }
                else
                {
                    string folderName = BELVITOR.FileIO.GetFoldernameOfPath(removedOLFolder.FolderPath);
                    // The parent path is the text before the last occurrence of the name plus a
                    // backslash: "Net\Projects\" with name "Projects" gives "Net\".
                    string folderPath = removedOLFolder.FolderPath.Substring(0, removedOLFolder.FolderPath.LastIndexOf(folderName + @"\"));

                    SyncInfo.Instance.InfoLog.WriteTrace("Creating folder: " + folderName +
                        " in store: " + this.storeInfo.Profile + "path store: " + this.storeInfo.MapiID +
                        " at parent path: " + folderPath + " with type: " + removedOLFolder.FolderType + ".", false);

                    string newFolderMapiID = SyncInfo.Instance.OLProcessor.CreateFolder(folderName, this.storeInfo.Profile, this.storeInfo.MapiID, folderPath, removedOLFolder.FolderType);

                    // The new MapiID goes on the in-memory folder and through SetFolderMapiId.
                    // Returning false keeps the network.
                    removedOLFolder.FolderMapiID = newFolderMapiID;

                    SetFolderMapiId(removedOLFolder.FolderID, newFolderMapiID);

                    string message = SyncInfo.Instance.Language.TransMsg(BELDADEX.LanguageKeys.MapiFolderRevertedTo) + Environment.NewLine + removedOLFolder.FolderPath;
                    SyncInfo.Instance.ShowUserNotification(message);

                    return false;
                }
            }

            // Only the first folder with the ID is removed. The break is needed because changing
            // an ArrayList during foreach makes the next enumeration step throw.
            foreach (OLFolder folder in this.foldersList)
            {
                if (folder.FolderID == folderID)
                {
                    this.foldersList.Remove(folder);
                    break;
                }
            }
			// An empty network returns true so the caller can drop it. WriteTeamCustomData is not
			// called on this path.
			if (this.foldersList.Count == 0)
            {
                SyncInfo.Instance.InfoLog.WriteTrace("OLFolder network: " + this.networkName + " will be removed because is empty.");

                string message = SyncInfo.Instance.Language.TransMsg(BELDADEX.LanguageKeys.CloudEmpty);
                message = message.Replace("<NetworkName>", this.networkName);
                message = message.Replace("<FolderName>", "\"" + removedOLFolder.FolderPath + "\"");
                message += SyncInfo.Instance.Language.TransMsg(BELDADEX.LanguageKeys.NetworkRemoved);
                
                SyncInfo.Instance.ShowUserNotification(message);

                return true;
            }
            else
            {
                // With folders left, the reduced list is persisted and false is returned.
                this.WriteTeamCustomData();
                return false;
            }
		}

		/// <summary>
		/// Check local folders that are no longer part of the network. All this folders are deleted.
		/// </summary>
		/// <param name="folderIDsToRemove">Folders to be removed from the network</param>
		public void UpdateFoldersInPNF(ArrayList folderIDsToRemove)
		{
			// Unless the network is Joined, nothing happens, not even the explicit ID cleanup.
			if (this.networkStatus != NetworkStatus.Joined)
			{
				return;
			}

			if (folderIDsToRemove != null)
			{
				if (folderIDsToRemove.Count > 0)
				{
					// Each given ID loses its private-file entry, folder table and version
					// records. These IDs are not added to deleteFolders, so on their own they
					// trigger no reload and no notification.
					foreach (string folderID in folderIDsToRemove)
					{
                        #region Delete folder from OLNetworks.ini
                        int status = XmlIO.SetSingleXmlAttributeValue(
                            this.privateFilePath, "./OLFolders/OLFolder", "FolderID", "", folderID, true, SyncInfo.Instance.InfoLog);

                        SyncInfo.Instance.InfoLog.WriteTrace("Sync - Delete Folder ID - DeleteElement: " + folderID);
                        #endregion

                        #region Update OLVersion.db3
                        // A failure is logged and the loop moves on to the next ID, so one bad
                        // folder does not stop the rest.
                        try
                        {
                            SyncInfo.Instance.InfoLog.WriteTrace("Deleting Table: " + AttributedCodes.TABLE_NAME.FULL_STATE + "_" +
                                this.networkID + "_" + folderID + ".");
                            SyncInfo.Instance.OLProcessor.DeleteFolderTable(this.networkID, folderID);
                            SyncInfo.Instance.InfoLog.WriteTrace("Deleting Folder records from OLVersion Database");
                            SyncInfo.Instance.InfoLog.WriteTrace("Folder Table: " + AttributedCodes.TABLE_NAME.FULL_STATE + "_" +
                                 this.networkID + "_" + folderID + ".");
                            SyncInfo.Instance.OLProcessor.OLVersionDBDeleteRecordsOfFolder(
                                this.networkID, folderID);

                            SyncInfo.Instance.InfoLog.WriteTrace("Delete Folder success");
                        }
                        catch (Exception e)
                        {
                            SyncInfo.Instance.InfoLog.Write("An exception was thrown during delete folder: " + e.ToString(), true);
                        }
                        #endregion
                    }
                }
			}

            // IDs to drop from pendingFolders are collected here and removed only after the
            // foreach over pendingFolders ends.
            ArrayList deleteFolders = new ArrayList();
            bool existsFolder = false;
            bool removedFolder = false;

            // Check for folders that are no longer part of the network. All this folders are deleted.
            foreach (OLFolder deletingFolder in this.pendingFolders)
            {
                // The flag is reset for each pending folder; it turns true only on a matching ID
                // in foldersList.
                existsFolder = false;
                
                foreach (OLFolder remainigFolder in this.foldersList)
                {
                    if (deletingFolder.FolderID == remainigFolder.FolderID)
                    {
                        existsFolder = true;
                        break;
                    }
                }

                // Example: pending {A, B} and foldersList {A} delete B's entry, table and records,
                // and queue B for removal.
                if (!existsFolder)
                {
                    #region Delete folder from OLNetworks.ini
                    int status = XmlIO.SetSingleXmlAttributeValue(
                        this.privateFilePath, "./OLFolders/OLFolder", "FolderID", "", deletingFolder.FolderID, true, SyncInfo.Instance.InfoLog);

                    SyncInfo.Instance.InfoLog.WriteTrace("Sync - Delete Folder ID - DeleteElement: " + deletingFolder.FolderID);
                    #endregion

                    deleteFolders.Add(deletingFolder.FolderID);
                    removedFolder = true;

                    #region Update OLVersion.db3
                    try
                    {
                        SyncInfo.Instance.InfoLog.WriteTrace("Deleting Table: " + AttributedCodes.TABLE_NAME.FULL_STATE + "_" +
                            this.networkID + "_" + deletingFolder.FolderID + ".");
                        SyncInfo.Instance.OLProcessor.DeleteFolderTable(this.networkID, deletingFolder.FolderID);
                        SyncInfo.Instance.InfoLog.WriteTrace("Deleting Folder records from OLVersion Database");
                        SyncInfo.Instance.InfoLog.WriteTrace("Folder Table: " + AttributedCodes.TABLE_NAME.FULL_STATE + "_" +
                             this.networkID + "_" + deletingFolder.FolderID + ".");
                        SyncInfo.Instance.OLProcessor.OLVersionDBDeleteRecordsOfFolder(
                            this.networkID, deletingFolder.FolderID);

                        SyncInfo.Instance.InfoLog.WriteTrace("Delete Folder success");
                    }
                    catch (Exception e)
                    {
                        SyncInfo.Instance.InfoLog.Write("An exception was thrown during delete folder: " + e.ToString(), true);
                    }
                    #endregion
                }
            }

            if (removedFolder)
            {
                SyncInfo.Instance.InfoLog.WriteTrace("Reloading OLNetwork table state");
                // The network state is reloaded once, after all deletions, and only if one
                // happened.
                SyncInfo.Instance.OLProcessor.ReloadNetworkState();
                SyncInfo.Instance.InfoLog.WriteTrace("End reload of OLNetwork table state");
            }

            // Performing here, after the enumeration completed
            for (int foldersRemoved = 0; foldersRemoved < deleteFolders.Count; foldersRemoved++)
            {
                // Entries are removed from pendingFolders in the order they were found.
                string folderID = (string)deleteFolders[foldersRemoved];
                // RemoveFolder from in-memory structure
                this.pendingFolders.Remove(this.GetFolderById(folderID));
                SyncInfo.Instance.InfoLog.WriteTrace("Removed folder " + folderID + " for network " + this.networkID);
            }

			// Notify user about the lost folder
            if (removedFolder)
            {
                string message = SyncInfo.Instance.Language.TransMsg(BELDADEX.LanguageKeys.ItemRemovedFromCloud);
                // Both placeholders are filled with the network name.
                message = message.Replace("<FolderName>", "\"" + this.networkName + "\"");
                message = message.Replace("<NetworkName>", this.networkName);

                // An info notice with no buttons, tagged with this networkID.
                SyncInfo.Instance.ShowUserNotification(UserNotification.MessageType.Info, message, UserNotification.NotificationButtons.None, false, 1, this.networkID, string.Empty, Color.Black, false);
            }
		}

		/// <summary>
		/// Creates a invitation custom data xml string
		/// </summary>
		/// <param name="role">Role of the invitee peer</param>
		/// <returns>The xml string if successful. String.Empty otherwise.</returns>
		public string CreateInvitationCustomDataXML(BELDADEX.Role role, string invitedEmail)
		{
			// The result is an XML declaration followed by an Invite element that has Role and
			// Email attributes.
			XmlDocument doc = new XmlDocument();

			// Create the root element
			XmlProcessingInstruction xProcessingInstruct = doc.CreateProcessingInstruction(
				"xml", "version='1.0' encoding='utf-8'");
			doc.AppendChild(xProcessingInstruct);

			XmlElement inviteElement = doc.CreateElement("Invite");

			// Role is written as the enum member's name. Email is written exactly as passed.
			inviteElement.SetAttribute("Role", role.ToString());
            inviteElement.SetAttribute("Email", invitedEmail);
			doc.AppendChild(inviteElement);

			// This creates an xml string out of the xml document.
			StringWriter strWriter = new StringWriter();
			// The XmlTextWriter writes into the StringWriter, whose ToString gives the finished
			// text.
			XmlTextWriter txtWriter = new XmlTextWriter(strWriter);

			doc.WriteTo(txtWriter);
			return strWriter.ToString();
		}

		/// <summary>
		/// Creates a folder initial data class from an OLFolder
		/// </summary>
		/// <param name="initialData">Initital data for folders to be shared within the network</param>
		/// <returns>Arraylist of folder data</returns>
		private ArrayList CreateFoldersData(FolderInitialData initialData)
		{
			// Returns copies, so the OLFolder objects in foldersList are not changed.
			ArrayList folderList =new ArrayList();

			foreach (OLFolder sharedFolder in this.foldersList)
			{
				// Only folders whose ID appears in initialData.Folders are included. An empty set
				// gives an empty list.
				if (initialData.Folders.Contains(sharedFolder.FolderID))
				{
					OLFolder newFolderToBeCreated = new OLFolder(sharedFolder);
					// The copy has no store folder yet, so its MapiID is set to "Unknown".
					newFolderToBeCreated.FolderMapiID = "Unknown";

                    string extendMedLibPath = this.NetworkName;
                    // When not importing into existing folders, the path gets a top-level prefix.
                    // That prefix is the first segment of the first pending folder's path, or the
                    // network name if that segment is empty.
                    if (!this.importIntoExisting)
                    {
                        if (this.pendingFolders != null && this.pendingFolders.Count > 0)
                        {
                            string mlFolderParentPath = (this.pendingFolders[0] as OLFolder).FolderPath;
                            // Example: pending path "Team\Inbox\" gives "Team", and shared path
                            // "Projects" becomes "Team\Projects".
                            mlFolderParentPath = mlFolderParentPath.Substring(0, mlFolderParentPath.IndexOf(@"\"));
                            if (mlFolderParentPath.Length > 0)
                            {
                                extendMedLibPath = mlFolderParentPath;
                            }
                        }
                        newFolderToBeCreated.FolderPath = extendMedLibPath + @"\" + sharedFolder.FolderPath;
                    }
                    else
                    {
                        newFolderToBeCreated.FolderPath = sharedFolder.FolderPath;
                    }

                    // A trailing backslash is ensured, so "Team\Projects" becomes
                    // "Team\Projects\".
                    if (newFolderToBeCreated.FolderPath[newFolderToBeCreated.FolderPath.Length - 1] != '\\')
                    {
                        newFolderToBeCreated.FolderPath += @"\";
                    }

                    #region collision behavior of folder creation

                    // A path already synced for this store is renamed. The author peer's name, or
                    // the network name if the peer is not found, is put before the last segment.
                    if (SyncInfo.Instance.OLFolderIsInSync(this.storeInfo, newFolderToBeCreated.FolderPath))
                    {
                        string aux = this.networkName;

                        SNNetworkPeer peer = GetPeerById(initialData.AuthorPeerID);
                        if (peer != null)
                        {
                            aux = peer.PeerName;
                        }

                        int cnt = 1;
                        newFolderToBeCreated.FolderPath = newFolderToBeCreated.FolderPath.TrimEnd(@"\".ToCharArray());

                        int idx = newFolderToBeCreated.FolderPath.LastIndexOf(@"\") + 1;

                        // Example: "Team\Projects\" with peer name "Peer1" becomes
                        // "Team\Peer1_Projects\".
                        newFolderToBeCreated.FolderPath = newFolderToBeCreated.FolderPath.Substring(0, idx) + aux + "_" +                        
                            newFolderToBeCreated.FolderPath.Substring(idx) + @"\";
                        string oldPath = newFolderToBeCreated.FolderPath;

                        // If that name is also synced, "_1", "_2" and so on are added to the
                        // prefixed base until a free one is found, such as
                        // "Team\Peer1_Projects_1\".
                        while (SyncInfo.Instance.OLFolderIsInSync(this.storeInfo, oldPath))
                        {
                            oldPath = newFolderToBeCreated.FolderPath.Substring(0, newFolderToBeCreated.FolderPath.Length - 1) + "_" + cnt + @"\";
                            cnt++;
                        }

                        newFolderToBeCreated.FolderPath = oldPath;
                    }

                    #endregion

					// The name is taken from the final path, so it includes any collision suffix.
					newFolderToBeCreated.FolderName = FileIO.GetFoldernameOfPath(newFolderToBeCreated.FolderPath);

					folderList.Add(newFolderToBeCreated);
				}
			}

			return folderList;
		}      

        /// <summary>
        /// Walks the store folder tree depth first and fills defaultFolders. Keys are container
        /// classes; each value is a two-element array of parent path plus backslash, and folder
        /// path.
        /// </summary>
        private void GetDefaultFolders(XmlNodeList nodeList, Hashtable defaultFolders)
        {
            foreach (XmlNode node in nodeList)
            {
                // Every visited node must have a Class attribute. IPF.Note nodes must also have
                // the four attributes read below, because .Value is read without a null check.
                string type = node.Attributes.GetNamedItem("Class").Value;

                if (type == "IPF.Note")
                {
                    string container = node.Attributes.GetNamedItem("ContainerClass").Value;
                    string containerAux = node.Attributes.GetNamedItem("EntryIDOfFolder").Value;

                    // "-Any-" is replaced by the folder's entry ID as the key.
                    if (container == "-Any-")
                    {
                        container = containerAux;
                    }

                    string path = node.Attributes.GetNamedItem("ParentPath").Value + @"\";
                    
                    string[] mapiPath = new string[2];
                   
                    mapiPath[0] = path;
                    
                    mapiPath[1] = node.Attributes.GetNamedItem("FolderPath").Value;

                    // The first node found for a key wins; later ones with the same key are
                    // ignored.
                    if (!defaultFolders.ContainsKey(container))
                    {
                        defaultFolders.Add(container, mapiPath);
                    }
                }

                // The walk goes into the children of every node, not only IPF.Note ones.
                this.GetDefaultFolders(node.ChildNodes, defaultFolders);
            }
        }

		/// <summary>
		/// Builds the list of folders to be published for the network, resolving the store path of
		/// every network folder and avoiding collisions with folders that already exist.
		/// </summary>
		/// <param name="networkName">Name of the network in the store</param>
		/// <param name="mapiId">MAPI id of the store</param>
		/// <param name="snow2Import">True if the folders are placed under the default store folders</param>
		private void CreateLocalFolders(string networkName, string mapiId, bool snow2Import)
		{
            // Sets storeInfo and a new pendingFolders for this store. Both are replaced on each
            // call.
            this.storeInfo = new OLStoreInfo(mapiId);
            this.pendingFolders = new ArrayList();

            string mediaLibraryName = string.Empty;

            // defMedLib is the top-level folder that holds the network's folders when not placing
            // them under default store folders.
            string defMedLib = this.networkName;

            string exist;

            Hashtable olFoldersHT = new Hashtable();
            Hashtable folderParentsP2P = new Hashtable();

            if (!snow2Import)
            {
                int cnt = 1;

                SyncInfo.Instance.InfoLog.WriteTrace("IsFolderExists ( " + networkName + " )" + " for MapiId " +
                    this.storeInfo.MapiID + " folder: " + defMedLib + ".");

                // The first free name is used: the network name, then "_1", "_2" and so on. The
                // parameter networkName goes to IsFolderExists, while the candidate names use the
                // field.
                while (SyncInfo.Instance.OLProcessor.IsFolderExists(
                    networkName, this.storeInfo.MapiID, defMedLib, out exist))
                {
                    defMedLib = this.networkName + "_" + cnt;

                    cnt++;
                }
            }
            else
            {
                SyncInfo.Instance.InfoLog.WriteTrace("GetStoreFolders ( " + networkName + " )" + " for MapiId " +
                    this.storeInfo.MapiID + ".");

                // In default-folder mode, the store's folder tree is read as XML, and the default
                // folders under the node named after this store are collected.
                string returnedMessage = SyncInfo.Instance.OLProcessor.ReturnStoreFolders(
                       networkName, this.storeInfo.MapiID);

                SyncInfo.Instance.InfoLog.WriteTrace("Return Network Folders :" + returnedMessage);

                XMLFromCPlusPlus xmlParser = new XMLFromCPlusPlus();
                xmlParser.XmlResolver = null;

                xmlParser.LoadXml(returnedMessage);

                // Only the first Folder node whose Name equals storeInfo.Name is used. With none,
                // olFoldersHT stays empty and no paths are remapped.
                string xpath = @".//Folder[@Name='" + this.storeInfo.Name + "']";

                XmlNodeList rootNodes = xmlParser.SelectNodes(xpath);

                if (rootNodes.Count > 0)
                {
                    XmlNode rootNode = rootNodes.Item(0);

                    GetDefaultFolders(rootNode.ChildNodes, olFoldersHT);
                }

                // Maps each default network folder's path to its IPM type, or to FolderType when
                // that is "-Any-". Hashtable.Add throws if two default folders share a path.
                foreach (OLFolder folder in this.foldersList)
                {
                    if (folder.IsDefault)
                    {
                        string ipmClassType = folder.FolderIPMType;
                        string classType = folder.FolderType;

                        if (ipmClassType == "-Any-")
                        {
                            ipmClassType = classType;
                        }

                        string folderPath = folder.FolderPath;
                        folderParentsP2P.Add(folderPath, ipmClassType);
                    }
                }
            }

            #region update ProcessFoldersList
            // LoadXml throws if the invitation's custom data is not well-formed XML.
            string processFoldersList = this.receivedInvitation.CustomData;

            XmlDocument pflxml = new XmlDocument();
            pflxml.XmlResolver = null;

            pflxml.LoadXml(processFoldersList);

            foreach (OLFolder folder in this.foldersList)
            {
                string folderID = folder.FolderID;
                string classType = folder.FolderType;
                
                // A generic "IPF.*" folder with IPM type "-Any-" is treated as class "IPF" in the
                // existence checks below.
                if (folder.FolderType == "IPF.*" && folder.FolderIPMType == "-Any-")
                {
                    classType = "IPF";
                }

                #region SearchInsertedPath
                string isInsertedPath = folder.FolderPath;
                if (!snow2Import)
                {
                    // Example: defMedLib "Net" and folder path "Inbox\Projects" give
                    // "Net\Inbox\Projects".
                    isInsertedPath = defMedLib + @"\" + folder.FolderPath;
                }
                else
                {
                    string path = @"\";

                    // The path is split only at its first backslash: "Inbox\Projects" gives
                    // "Inbox" and "Projects".
                    string[] folderPathSplited = folder.FolderPath.Split(path.ToCharArray(), 2);

                    string pathAux = folderPathSplited[0] + @"\";

                    if (folderParentsP2P.ContainsKey(pathAux))
                    {
                        string classTypeAux = (string)folderParentsP2P[pathAux];

                        if (olFoldersHT.ContainsKey(classTypeAux))
                        {
                            // When the first segment plus a backslash is a default network folder
                            // whose class has a store default folder, the path becomes that
                            // entry's first element followed by the rest after the first segment.
                            isInsertedPath = (olFoldersHT[classTypeAux] as string[])[0] + folderPathSplited[1];
                            // mediaLibraryName is declared outside the loop, so once it is
                            // "Unknown" every later folder also gets "Unknown".
                            mediaLibraryName = "Unknown";
                        }
                    }
                }
                
                if (isInsertedPath[isInsertedPath.Length - 1] != '\\')
                {
                    isInsertedPath = isInsertedPath + @"\";
                }

                #region collision behavior of folder creation

                SyncInfo.Instance.InfoLog.WriteTrace("IsFolderExists ( " + networkName + " )" + " for MapiId " +
                    this.storeInfo.MapiID + " folder: " + defMedLib + ".");

                // An existing folder of the same class that is not yet synced is reused without
                // renaming.
                if (SyncInfo.Instance.OLProcessor.IsFolderExists(
                    networkName, this.storeInfo.MapiID, isInsertedPath, out exist))
                {
                    // A folder of a different class at this path gets "_1", "_2" and so on until a
                    // free path is found: "Net\Calendar\" becomes "Net\Calendar_1\".
                    if (exist != classType)
                    {
                        int cnt2 = 1;

                        string oldPath = isInsertedPath.Substring(0, isInsertedPath.Length - 1) + "_" + cnt2 + @"\";
                        
                        while (SyncInfo.Instance.OLProcessor.IsFolderExists(
                            networkName, this.storeInfo.MapiID, oldPath, out exist))
                        {
                            cnt2++;
                            oldPath = isInsertedPath.Substring(0, isInsertedPath.Length - 1) + "_" + cnt2 + @"\";
                        }
                        isInsertedPath = oldPath;
                    }
                    else
                    {
                        // A same-class folder that is already synced gets the network name put
                        // before its last segment, with "_1", "_2" and so on added only if that
                        // name is also synced.
                        if (SyncInfo.Instance.OLFolderIsInSync(this.storeInfo, isInsertedPath))
                        {
                            int cnt2 = 1;
                            
                            isInsertedPath = isInsertedPath.TrimEnd(@"\".ToCharArray());

                            int idx = isInsertedPath.LastIndexOf(@"\") + 1;
                            
                            isInsertedPath = isInsertedPath.Substring(0, idx) + this.networkName + "_" + isInsertedPath.Substring(idx) + @"\";

                            string oldPath = isInsertedPath;

                            while (SyncInfo.Instance.OLFolderIsInSync(this.storeInfo, oldPath))
                            {
                                oldPath = isInsertedPath.Substring(0, isInsertedPath.Length - 1) + "_" + cnt2 + @"\";
                                cnt2++;
                            }

                            isInsertedPath = oldPath;
                        }
                    }
                }

                #endregion

                // Trailing backslashes are trimmed and the last segment becomes the folder name:
                // "Net\Calendar_1\" gives "Calendar_1".
                string[] pathSplit = isInsertedPath.TrimEnd(@"\".ToCharArray()).Split(@"\".ToCharArray());

                string folderName = pathSplit[pathSplit.Length - 1];
                #endregion

                #region IsFolderInQueue                
                XmlNode rootFQ = pflxml.SelectSingleNode("//Folders");

                bool inside = false;

                // The walk visits the children of the Folders node. A folder counts as
                // queued if a Folder node's first child, Top, has any attribute equal to this
                // folder's ID.
                for (XmlNode nodeFQ = (rootFQ != null ? rootFQ.FirstChild : null); nodeFQ != null; nodeFQ = nodeFQ.NextSibling)
                {
                    if (nodeFQ.Name == "Folder" && nodeFQ.FirstChild != null)
                    {
                        if (nodeFQ.FirstChild.Name == "Top")
                        {
                            foreach (XmlAttribute attribute in nodeFQ.FirstChild.Attributes)
                            {
                                if (attribute.Value == folder.FolderID)
                                {
                                    inside = true;
                                    break;
                                }
                            }
                        }
                    }
                    if (inside)
                    {
                        break;
                    }
                }

                #endregion

                // Folders already listed in the invitation's queue are only logged and do not
                // enter pendingFolders.
                if (inside)
                {
                    SyncInfo.Instance.InfoLog.WriteTrace("Updating Custom Data movedFolderID: " + folderID, false);
                }
                else
                {
                    // A pending folder keeps the network's ID, IPM type and default flag, with the
                    // resolved local name, class and path.
                    this.pendingFolders.Add(
                        new OLFolder(folderName, folderID, mediaLibraryName, classType, isInsertedPath, folder.FolderIPMType, folder.IsDefault));
                    SyncInfo.Instance.InfoLog.WriteTrace("Finished updating Custom Data movedFolderID: " + folderID, false);
                }
            }
            #endregion
            SyncInfo.Instance.InfoLog.WriteTrace("Finished building the custom data");
			
		}

		/// <summary>
		/// Disconnect an accepted invitation
		/// </summary>
		private void Disconnect()
		{
            // Moves the network back to Pending and drops its local folder state.
            SyncInfo.Instance.InfoLog.WriteTrace("Cleaning memory objects after the revoke of an invitation.");
			// Move to Pending Network
			this.networkStatus = NetworkStatus.Pending;
			//Clear memory objects

			this.pendingFolders = null;
            this.storeInfo = null;
			// The fields are cleared before this write, so the call sees the network already
			// Pending with no store and no pending folders.
			WritePrivateNetworkFile(true);
            #region Delete OLVersionDB
            // The version database is deleted only if one exists for this network.
            if (SyncInfo.Instance.OLProcessor.ExistsOLVersionDB(this.networkID))
            {
                SyncInfo.Instance.InfoLog.WriteTrace("Delete network table from OLVersionDB.");
                SyncInfo.Instance.OLProcessor.DeleteOLVersionDB(this.networkID);
            }
            #endregion
            // All folders should be uninitialized, so reset uninitialized flag
            this.importIntoExisting = InitializeUninitializedFlag();            
            SyncInfo.Instance.InfoLog.WriteTrace("Memory objects cleaned, with snow2Import: " + this.importIntoExisting);
		}
	}
}
