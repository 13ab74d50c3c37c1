using System;
using System.Collections;
using System.Xml;

using BELDADEX;
using BELVITOR;
using P2PProcessor;

namespace BELLEBEX
{
	public partial class OLNetwork
	{
		/// <summary>
		/// Refreshes the online state of the listed peers from the team. The list is valid only
		/// when the network has a team and its peers have been read (ReadAllPeerInfo).
		/// </summary>
		private bool UpdatePeerList()
		{
			if (this.peerList == null || this.p2pTeam == null)
				return false;

			ArrayList teamPeers = SyncInfo.Instance.P2PProcessor.GetPeersOfTeam(this.p2pTeam);
			lock (this.peerList)
			{
				foreach (SNNetworkPeer peer in this.peerList)
				{
					foreach (Peer p2pPeer in teamPeers)
					{
						if (p2pPeer != null && p2pPeer.UniqueId == peer.P2PPeerID)
						{
							peer.OnlineState = p2pPeer.Online;
							break;
						}
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Reads the role and the invited e-mail from the invitation's custom data, as
		/// CreateInvitationCustomDataXML writes them. A missing attribute leaves the caller's value
		/// unchanged.
		/// </summary>
		private void GetInvitedUserInfo(ref Role role, ref string invitedEmail)
		{
			XmlDocument xml = new XmlDocument();
			xml.XmlResolver = null;
			try
			{
				xml.LoadXml(this.receivedInvitation.CustomData);
				XmlNode node = xml.SelectSingleNode("/Invite");
				if (node != null)
				{
					if (node.Attributes.GetNamedItem("Role") != null)
					{
						role = (Role)Enum.Parse(typeof(Role), node.Attributes.GetNamedItem("Role").Value);
					}
					if (node.Attributes.GetNamedItem("Email") != null)
					{
						invitedEmail = node.Attributes.GetNamedItem("Email").Value;
					}
				}
			}
			catch
			{
				role = Role.Invitee;
				invitedEmail = string.Empty;
			}
		}

		/// <summary>
		/// The password of the network's Outlook store.
		/// </summary>
		private string GetPasswordFromStore()
		{
			if (this.storeInfo == null)
				return string.Empty;
			return this.storeInfo.Password;
		}

		/// <summary>
		/// Takes the store an import goes to and the folders it creates there: the manager's
		/// folders of the network.
		/// </summary>
		private void Profile_LoadInitialData(string profileName, string storeInfoXml, bool importIntoExisting)
		{
			this.storeInfo = new OLStoreInfo(storeInfoXml);
			this.storeInfo.Profile = profileName;
			this.storeName = this.storeInfo.Name;
			this.importIntoExisting = importIntoExisting;
			this.foldersList = new ArrayList();
			if (this.networkFolders != null)
			{
				foreach (OLFolder folder in this.networkFolders)
					this.foldersList.Add(new OLFolder(folder));
			}
		}

		/// <summary>
		/// Logs on to the network's Outlook store once; true when logged on.
		/// </summary>
		private bool Profile_Logon()
		{
			if (this.storeInfo == null)
				return false;
			if (!this.storeInfo.bLoggedIn)
				this.storeInfo.bLoggedIn = SyncInfo.Instance.LogonToStore(this.storeInfo.Profile, this.storeInfo.MapiID, this.storeInfo.Password);
			return this.storeInfo.bLoggedIn;
		}

		/// <summary>
		/// Ends a failed or cancelled import: a running Outlook import is interrupted and the
		/// network is saved as failed.
		/// </summary>
		private void AbortImport()
		{
			SyncInfo.Instance.InfoLog.Write("Import into network " + this.networkName + " aborted", true);
			if (!SyncInfo.Instance.OLProcessor.ProgressFinished)
				SyncInfo.Instance.OLProcessor.InterruptCurrentThread();
			this.networkStatus = NetworkStatus.failed;
			this.WritePrivateNetworkFile(false);
		}

		/// <summary>
		/// Records the folder data of an import of added folders as imported and saves it with the
		/// network.
		/// </summary>
		private void StoreAddedNetworkData(FolderInitialData fid)
		{
			if (this.folderInitialData == null)
				this.folderInitialData = new Hashtable();
			this.folderInitialData[fid.DataFileID] = fid;
			this.WritePrivateNetworkFile(true);
		}

		/// <summary>
		/// Adds the folders of a "Folders" XML (as the network wizard passes them) to the network.
		/// </summary>
		public bool AddFolders(string foldersAsXml)
		{
			try
			{
				return this.AddFolders(this.GetFoldersListByXML(foldersAsXml));
			}
			catch (Exception ex)
			{
				SyncInfo.Instance.InfoLog.Write("OLNetwork::AddFolders: " + ex.ToString(), true);
				return false;
			}
		}

		/// <summary>
		/// Adds the folders the network does not have yet to its folders and to the manager's
		/// folders, then saves the team's custom data and the private network file.
		/// </summary>
		internal bool AddFolders(ArrayList folders)
		{
			try
			{
				if (this.foldersList == null)
					this.foldersList = new ArrayList();
				if (this.networkFolders == null)
					this.networkFolders = this.foldersList;

				foreach (OLFolder folder in folders)
				{
					if (this.GetFolderById(folder.FolderID) == null)
						this.foldersList.Add(folder);
					if (this.networkFolders != this.foldersList)
					{
						bool listed = false;
						foreach (OLFolder managerFolder in this.networkFolders)
						{
							if (managerFolder.FolderID == folder.FolderID)
							{
								listed = true;
								break;
							}
						}
						if (!listed)
							this.networkFolders.Add(new OLFolder(folder));
					}
				}
				SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::AddFolders: network " + this.networkName + " has " + this.foldersList.Count.ToString() + " folders", false);
				this.WriteTeamCustomData();
				this.WritePrivateNetworkFile(true);
				return true;
			}
			catch (Exception ex)
			{
				SyncInfo.Instance.InfoLog.Write("OLNetwork::AddFolders: " + ex.ToString(), true);
				return false;
			}
		}

		/// <summary>
		/// Drops the tables the Outlook processor keeps for the network's folders (the match of
		/// Outlook entries to records).
		/// </summary>
		private void RemoveFolderMatchFromRegistry(string networkName, string profileName, string storeMapiID, ArrayList folders, bool logRemoval)
		{
			if (folders == null)
				return;
			foreach (OLFolder folder in folders)
			{
				try
				{
					SyncInfo.Instance.OLProcessor.DeleteFolderTable(this.networkID, folder.FolderID);
					if (logRemoval)
						SyncInfo.Instance.InfoLog.WriteTrace("OLNetwork::Remove folder match of " + folder.FolderPath + " (" + networkName + ", " + profileName + ", " + storeMapiID + ") removed", false);
				}
				catch (Exception ex)
				{
					SyncInfo.Instance.InfoLog.Write("OLNetwork::RemoveFolderMatchFromRegistry: " + ex.ToString(), true);
				}
			}
		}

		/// <summary>
		/// Reports that the network could not be set up from its team.
		/// </summary>
		private void ReportOLSetupError(string message)
		{
			SyncInfo.Instance.InfoLog.Write("OLNetwork setup error: " + message, true);
		}

		/// <summary>
		/// Reports that the private network file could not be opened.
		/// </summary>
		private void WriteOpenLogMessage(string message)
		{
			SyncInfo.Instance.InfoLog.Write("OLNetwork: cannot open the network file " + this.privateFilePath + ": " + message, true);
		}

		/// <summary>
		/// After a disconnect no folder of the network is initialized, so there is nothing to
		/// import into: the flag is reset.
		/// </summary>
		private bool InitializeUninitializedFlag()
		{
			return false;
		}
	}
}
