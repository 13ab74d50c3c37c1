/*
 * Loads an OLNetwork's settings from the team XML carried by a received invitation, and exposes
 * the loaded state through properties. LoadFromInvitation takes the invitation's team data, reads
 * the invited user's role and email, parses the XML and passes it to LoadNetworkFile.
 * LoadNetworkFile fills the shared instance fields: network identity, manager details, manager
 * folders, initial data and per-datafile records. On failure, SaveNetworkLoadingError declines the
 * invitation or removes or leaves the network, then notifies the user. The nested FolderNode
 * builds a path tree of folders and flattens it back into a list with renamed paths.
 */
using System;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.Xml;
using System.Collections;
using System.Windows.Forms; 

using BELDADEX;
using BELVITOR;
using OLProcessor;
using P2PProcessor;
using d=RentaLin.SnString;


namespace  BELLEBEX
{
	/// <summary>
	/// Summary description for OLNetwork.
	/// </summary>
	public partial class OLNetwork
    {
		/// <summary>
		/// Returns false when there is no team data, or when parsing or loading throws; otherwise
		/// it returns LoadNetworkFile's result. hostName is taken from the invitation before any
		/// parsing.
		/// </summary>
		private bool LoadFromInvitation()
		{
			string teamData = string.Empty;
			// With no invitation teamData stays empty, so control reaches the else branch below,
			// which reports a loading error and returns false.
			if (receivedInvitation == null)
			{
				SyncInfo.Instance.InfoLog.Write(d.u(-1289735648) + P2PTeamName, false);
			}
			else
			{
				teamData = receivedInvitation.TeamCustomData;
				hostName = receivedInvitation.HostName;
			}

			bool result;
			if (teamData != string.Empty)
			{
				XmlDocument doc = new XmlDocument();
				// A null resolver keeps LoadXml from fetching external DTDs or entities named in
				// the invitation text.
				doc.XmlResolver = null;
				try
				{
					// Role and email are reset first, so an invitation without custom data leaves
					// them at None and empty.
					invitedRole = Role.None;
					invitedEmail = string.Empty;
					if (receivedInvitation.CustomData != null && receivedInvitation.CustomData != string.Empty)
					{
						GetInvitedUserInfo(ref invitedRole, ref invitedEmail);
					}
					doc.LoadXml(teamData);
					result = LoadNetworkFile(doc);
				}
				catch (Exception ex)
				{
					// Reached when LoadXml throws or LoadNetworkFile rethrows after its own
					// reporting; the exception becomes a false result here.
					SaveNetworkLoadingError(d.u(-1289685410) + networkID + d.u(-1289729506));
					SyncInfo.Instance.InfoLog.Write(d.u(-1289685391) + ex.ToString(), true);
					result = false;
				}
			}
			else
			{
				SaveNetworkLoadingError(d.u(-1289689121) + networkID + d.u(-1289747096));
				SyncInfo.Instance.InfoLog.Write(d.u(-1289747169) + networkID + d.u(-1289747096), true);
				return false;
			}
			return result;
		}

		/// <summary>
		/// Any missing node or attribute throws a NullReferenceException, which is reported, shown
		/// in a message box and rethrown to the caller. Returns false only when the document's
		/// network ID conflicts with the one already held.
		/// </summary>
		bool LoadNetworkFile(XmlDocument doc)
		{
			try
			{
				string networkID = doc.SelectSingleNode("data/network").Attributes.GetNamedItem(BelleBex.SYNC_ELEMENT_KEY).Value.ToString();
				// The ID check applies only to a configured network that already has a nonempty
				// ID; an unconfigured or ID-less network accepts the document's ID.
				if (networkStatus != NetworkStatus.NotConfigured && (this.networkID != string.Empty) && (this.networkID != null) && (this.networkID != networkID))
				{
					SaveNetworkLoadingError(d.u(-1289689109) + this.networkID + d.u(-1289689206) + networkID);
					SyncInfo.Instance.InfoLog.Write(d.u(-1289689163) + this.networkID + d.u(-1289689206) + networkID, true);
					return false;
				}
				this.networkID = networkID;

				networkName = doc.SelectSingleNode("data/network").Attributes.GetNamedItem(BelleBex.SYNC_ELEMENT_KEY).Value.ToString();
				peerID = doc.SelectSingleNode("data/managerPeerID").Attributes.GetNamedItem(BelleBex.SYNC_ELEMENT_KEY).Value.ToString();
				peerName = doc.SelectSingleNode(d.u(-1289736100)).Attributes.GetNamedItem(BelleBex.SYNC_ELEMENT_KEY).Value.ToString();
				userID = doc.SelectSingleNode("data/managerUserID").Attributes.GetNamedItem(BelleBex.SYNC_ELEMENT_KEY).Value.ToString();
				userName = doc.SelectSingleNode("data/managerUserName").Attributes.GetNamedItem(BelleBex.SYNC_ELEMENT_KEY).Value.ToString();
				ownerEmail = doc.SelectSingleNode("data/managerEMail").Attributes.GetNamedItem(BelleBex.SYNC_ELEMENT_KEY).Value.ToString();
				// The store name is an attribute of the managerFolders node itself, while its
				// child nodes are the folder entries read below.
				storeName = doc.SelectSingleNode("data/managerFolders").Attributes.GetNamedItem(d.u(-1289689279)).Value.ToString();

				XmlNode managerFoldersNode = doc.SelectSingleNode("data/managerFolders");
				networkFolders = new ArrayList();
				string folderKey, folderID, folderPath, folderName;
				bool outlookPath = false;
				foreach (System.Xml.XmlNode childNode in managerFoldersNode.ChildNodes)
				{
					folderKey = childNode.Attributes.GetNamedItem(d.u(-1289698088)).Value.ToString();
					folderID = childNode.Attributes.GetNamedItem(BelleBex.SYNC_ELEMENT_ID).Value.ToString();
					folderPath = childNode.Attributes.GetNamedItem(BelleBex.SYNC_ELEMENT_PATH).Value.ToString();
					folderName = childNode.Attributes.GetNamedItem(d.u(-1289689329)).Value.ToString();
					// outlookPath is true when the attribute differs from SYNC_VAL_OUTLOOK_PATH
					// and false when it matches.
					outlookPath = childNode.Attributes.GetNamedItem(BelleBex.SYNC_ELEMENT_OUTLOOK_PATH).Value.CompareTo(BelleBex.SYNC_VAL_OUTLOOK_PATH) != 0;
					OLFolder folder = new OLFolder(string.Empty,folderKey,null,folderPath,folderID,folderName,outlookPath);
					networkFolders.Add(folder);
				}
				   #region Load Initial Data
				XmlNode initialDataNode = doc.SelectSingleNode("data/initialData");
				if (initialDataNode != null)
				{
					initialData = new OLInitialData(initialDataNode);
				}
				else
				{
					initialData = null;
				}
				// A network marked as configured with Outlook access falls back to PreConfigured
				// if the document has no initial data or that data is not yet created.
				if (networkStatus == NetworkStatus.DBConfiguredWithOutlookAccess)
				{
					if (initialData == null || !initialData.Created)
                        networkStatus = NetworkStatus.PreConfigured;
				}
				#endregion

				#region Load DataFiles
				// The table is kept across loads, so records already present keep their
				// MessageShown and Imported flags.
				if (folderInitialData == null)
					folderInitialData = new Hashtable();

				// This branch runs only for a non-manager whose private list holds fewer folders
				// than the manager's. For example, 5 manager folders against 3 private ones look
				// up data files for the 2 unmatched folder IDs. All other cases, including the
				// manager, take the else branch.
				if (!isManager && networkFolders != null && foldersList != null && networkFolders.Count > foldersList.Count)
				{
					string missingPaths = string.Empty;
                    SyncInfo.Instance.InfoLog.WriteTrace("OLN_LF05_03B41E " + Convert.ToString(networkFolders.Count - foldersList.Count), false);
					XmlNode datafilesNode = doc.SelectSingleNode("data/dataFiles");
					if (datafilesNode != null)
					{
						foreach (OLFolder managerFolder in networkFolders)
						{
							bool found = false;
							foreach (OLFolder privateFolder in foldersList)
							{
								if (managerFolder.FolderID == privateFolder.FolderID)
								{
									found = true;
									break;
								}
							}
							if (!found)
							{
								// missingPaths accumulates: each unmatched folder appends its
								// path, trailing backslashes trimmed, plus the separator. Every
								// data file matched afterwards receives the whole string so far,
								// including paths of earlier missing folders.
								missingPaths += managerFolder.FolderPath.TrimEnd('\\') + BelleBex.SEPARATOR_SEMICOMMA;
								XmlNode folderDatafilesNode = doc.SelectSingleNode("data/dataFiles");
								foreach (XmlNode dataFileNode in folderDatafilesNode.ChildNodes)
								{
									if (dataFileNode != null && dataFileNode.Name == "datafile")
									{
										FolderInitialData dataFile = new FolderInitialData(dataFileNode, NetworkID);
										dataFile.FolderPaths = missingPaths;
										if (dataFile.Folders.Contains(managerFolder.FolderID))
										{
											// A new data file ID is added. A known ID is replaced
											// by the fresh record, which inherits the stored
											// MessageShown and Imported flags.
											if (!folderInitialData.Contains(dataFile.DataFileID))
											{
												folderInitialData.Add(dataFile.DataFileID, dataFile);
                                                SyncInfo.Instance.InfoLog.WriteTrace("OLN_LF06_03B41E" + managerFolder.FolderID + "OLN_LF07_03B41E " + dataFile.DataFileID, false);
                                                SyncInfo.Instance.InfoLog.WriteTrace("OLN_LF08_03B41E " + folderInitialData.Count.ToString(), false);

											}
											else if (folderInitialData.Count > 0)
											{
												dataFile.MessageShown = (folderInitialData[dataFile.DataFileID] as FolderInitialData).MessageShown;
												dataFile.Imported = (folderInitialData[dataFile.DataFileID] as FolderInitialData).Imported;
												folderInitialData[dataFile.DataFileID] = dataFile;
                                                SyncInfo.Instance.InfoLog.WriteTrace("OLN_LF09_03B41E" + managerFolder.FolderID + "OLN_LF07_03B41E " + dataFile.DataFileID, false);
                                                SyncInfo.Instance.InfoLog.WriteTrace("OLN_LF08_03B41E " + folderInitialData.Count.ToString(), false);

											}
										}
									}
								}
							}
						}
					}
					else
					{
                        SyncInfo.Instance.InfoLog.WriteTrace("OLN_LF12_03B41E", false);
					}
				}
				else
				{
					// Here a missing dataFiles node makes ChildNodes throw, which ends in the
					// catch below.
					XmlNode datafilesNode = doc.SelectSingleNode("data/dataFiles");
					foreach (XmlNode dataFileNode in datafilesNode.ChildNodes)
					{
						if (dataFileNode != null && dataFileNode.Name == "datafile")
						{
							FolderInitialData dataFile = new FolderInitialData(dataFileNode, NetworkID);
							// Only data files authored by this peer are recorded, already flagged
							// as shown and imported; an ID already in the table is left as it is.
							if (SyncInfo.Instance.ThisPeer != null && dataFile.AuthorPeerID == SyncInfo.Instance.ThisPeer.PeerID)
							{
								dataFile.MessageShown = true;
								dataFile.Imported = true;
								if (folderInitialData == null)
									folderInitialData = new Hashtable();
								if (!folderInitialData.Contains(dataFile.DataFileID))
								{
									folderInitialData.Add(dataFile.DataFileID, dataFile);
                                    SyncInfo.Instance.InfoLog.WriteTrace("OLN_LF13_03B41E" + dataFile.DataFileID, false);
								}
							}
						}
					}
				}
				#endregion

				return true;
			}
			catch (Exception ex)
			{
				SaveNetworkLoadingError("OLN_LE14_2003B41E" + networkID + d.u(-1289735803));
				SyncInfo.Instance.InfoLog.Write("OLN_LE14_2003B41E" + networkID + d.u(-1289689679), true);
				System.Windows.Forms.MessageBox.Show(ex.ToString());
				// The rethrown exception is caught again by LoadFromInvitation, which reports a
				// second error and returns false.
				throw ex;
			}
		}

		/// <summary>
		/// The cleanup chosen depends on state. An unconfigured network looks up its invitation by
		/// P2PTeamName; if found and connected, it declines and clears it, and if none is found it
		/// calls Remove. A network with a team ID and team object calls DeleteOrLeave only while
		/// connected. Every other case calls Remove. The message is logged only when removal
		/// succeeded.
		/// </summary>
		void SaveNetworkLoadingError(string message)
		{
			bool removed = false;
			SyncInfo.Instance.InfoLog.Write("OLN_SNLE01_2003B41E", true);
			if (networkStatus == NetworkStatus.NotConfigured)
			{
				P2PProcessor.IP2PProcessor processor = SyncInfo.Instance.P2PProcessor;
				receivedInvitation = processor.GetReceivedInvitationbyTeamName(P2PTeamName);
				if (receivedInvitation != null)
				{
					// If the peer is offline, nothing is declined and removed stays false, so no
					// notification follows.
					if (SyncInfo.Instance.P2PConnected(false))
					{
						SyncInfo.Instance.InfoLog.Write(d.u(-1289734646) + receivedInvitation.TeamName + d.u(-1289734623), true);
						removed = DeclineInvitation();
						receivedInvitation = null;
					}
				}
				else
				{
					removed = Remove();
				}
			}
			else if (teamID != 0 && p2pTeam != null)
			{
				if (SyncInfo.Instance.P2PConnected(false))
				{
					removed = DeleteOrLeave(false, false);
				}
			}
			else
			{
				removed = Remove();
			}

			if (removed)
			{
				SyncInfo.Instance.InfoLog.Write(d.u(-1289708944), true);
				string notification = SyncInfo.Instance.Language.TransMsg(LanguageKeys.OLN_SNLE02MB_2003B41E);
				SyncInfo.Instance.ShowUserNotification(notification);
				SyncInfo.Instance.InfoLog.Write(d.u(-1289734459) + message + d.u(-1289734431) + networkID, false);
				// With no P2P team object the network is also dropped from SyncInfo's network
				// list.
				if (p2pTeam == null)
				{
					SyncInfo.Instance.RemoveOLNetworkFromList(networkID, true);
				}
			}
			else
			{
                SyncInfo.Instance.InfoLog.Write("OLN_SNLE02MB_2003B41E", false);
			}
		}

        #region IOlNetwork Members

		public NetworkType Type
		{
			get { return networkType; }
		}

		public NetworkStatus Status
		{
			get { return networkStatus; }
			// The status is writable from outside, which can change how LoadNetworkFile and
			// SaveNetworkLoadingError branch on later calls.
			set { networkStatus = value; }
		}

		public string NetworkName
		{
			get { return networkName; }
		}

		public string NetworkID
		{
			get { return networkID; }
		}

		public string ManagerEMail
		{
			get { return ownerEmail; }
		}

		public string ManagerUserName
		{
			get { return userName; }
		}

		public string ManagerUserID
		{
			get { return userID; }
		}

		public string ManagerPeerID
		{
			get { return peerID; }
		}

		public SNNetworkPeer ThisPeer
		{
			get { return thisPeer; }
		}

		public bool Loaded
		{
			get { return loaded; }
		}

		public ArrayList ManagerFolders
		{
			get { return networkFolders; }
		}

		public string ManagerStore
		{
			get { return storeName; }
		}
        
		public string PrivateNetworkFile
		{
			get { return privateFilePath; }
		}

		public string FileSharingPath
		{
			get { return fileSharingPath; }
		}

		public bool ImportIntoExistingFolders
		{
			get { return importIntoExisting; }
		}

		public OLStoreInfo PrivateStore
		{
			get { return storeInfo; }
		}

		public ArrayList PrivateFolders
		{
			get { return foldersList; }
		}

		public ArrayList Peers
		{
			get { return peerList; }
		}

		public ArrayList MobilePeers
		{

			get { return mobilePeers; }
		}
		public ArrayList NotMobilePeers
		{
			get { return notMobilePeers; }
		}

		public ArrayList Invitations
		{
			get { return pendingInvites; }
		}

		[CLSCompliant(false)]
		public P2PProcessor.Team P2PTeam
		{
			set { p2pTeam = value;	}
		}

		public string P2PTeamName
		{
			// Falls back to "name / id" when no team is attached; networkName "Sales" and
			// networkID "42" give "Sales / 42". SaveNetworkLoadingError uses this name to find the
			// invitation.
			get { 
				if (p2pTeam!=null)
					return p2pTeam.Name;
				else
					return networkName+" / "+networkID;
			}
		}

		[CLSCompliant(false)]
		public ulong P2PTeamID
		{
			get { return teamID; }
		}

		public OLInitialData InitialData
		{
			get { return initialData; }
			set { initialData = value; }
		}

		public Hashtable FolderInitialDataCollection
		{
			get { return folderInitialData; }
			set{ folderInitialData = value; }
		}

		/// <summary>
		/// Reports false when no store info has been set.
		/// </summary>
		public bool IsExchange 
		{ 
			get 
			{
				if (storeInfo==null)
					return false;
				else
					return storeInfo.IsExchange;			}
		}

        #endregion

        #region IOLNetwork Members
		public string InvitedEmail
		{
			get { return invitedEmail; }
		}
        #endregion

		/// <summary>
		/// Path tree for folders: the root has no folder and no parent, and each node keeps its
		/// children in a SortedList keyed by FolderPath. Parents are held through WeakReference,
		/// and direct children of the root get no parent.
		/// </summary>
		private sealed class FolderNode
		{
			private OLFolder _folder;
			private WeakReference _parent;
			private SortedList _children = new SortedList();

			public FolderNode()
			{
				_parent = null;
				_folder = null;
			}

			private FolderNode(FolderNode parent, OLFolder folder)
			{
				_parent = new WeakReference(parent);
				_folder = new OLFolder(folder);
			}

			public FolderNode GetParent()
			{
				if (_parent == null)
					return null;
				return (FolderNode)_parent.Target;
			}

			public string GetPath()
			{
				return _folder.FolderPath;
			}

			/// <summary>
			/// Takes the second-to-last segment, so the path is expected to end with a backslash:
			/// "A\B\" splits into "A", "B" and "" and yields "B".
			/// </summary>
			public string GetFolderName()
			{
				string[] parts = _folder.FolderPath.Split(new char[] { '\\' });
				return parts[parts.Length - 2];
			}

			/// <summary>
			/// Folders outside this node's path are ignored. The folder descends into the first
			/// child whose path prefixes it. If instead it prefixes a child, a new node is inserted
			/// between this node and that child. Otherwise it becomes a new leaf. For example, root
			/// holding "A\B\" then adding "A\" gives root, "A\", "A\B\".
			/// </summary>
			public void Add(OLFolder folder)
			{
				if (_folder != null && !folder.FolderPath.StartsWith(GetPath()))
					return;

				FolderNode node = null;
				for (int i = 0; i < _children.Count; i++)
				{
					FolderNode child = (FolderNode)_children.GetByIndex(i);
					if (folder.FolderPath.StartsWith(child.GetPath()))
					{
						child.Add(folder);
						return;
					}
					if (child.GetPath().StartsWith(folder.FolderPath))
					{
						// Only the first child found under the new folder is moved beneath it,
						// since the method returns right after.
						node = new FolderNode(_folder != null ? this : null, folder);
						child._parent = new WeakReference(node);
						node._children.Add(child.GetPath(), child);
						_children.Remove(child.GetPath());
						_children.Add(node.GetPath(), node);
						return;
					}
				}
				node = new FolderNode(_folder != null ? this : null, folder);
				_children.Add(node.GetPath(), node);
			}

			/// <summary>
			/// Joins the names of all ancestors below the root, from the top down, each followed by
			/// the same fixed string.
			/// </summary>
			public string GetFullName()
			{
				string name = string.Empty;
				if (GetParent() != null)
					name = name + GetParent().GetFullName();
				name = name + GetFolderName() + d.u(-1289694180);
				return name;
			}

			/// <summary>
			/// Walks the tree depth-first, parents before children, and rewrites each folder's
			/// FolderPath to its full name before adding it to the list. usedPaths is built per
			/// call, so duplicates are resolved only among siblings. A repeated name gets a counter
			/// inserted before its last character: the second copy gets "1" and the third "2".
			/// </summary>
			public ArrayList ToList(ArrayList list)
			{
				if (list == null)
					list = new ArrayList();
				Hashtable usedPaths = new Hashtable();
				for (int i = 0; i < _children.Count; i++)
				{
					FolderNode child = (FolderNode)_children.GetByIndex(i);
					string fullName = child.GetFullName();
					string path = fullName;
					int suffix = 0;
					while (usedPaths.ContainsKey(path))
					{
						suffix++;
						path = fullName.Insert(fullName.Length - 1, suffix.ToString());
					}
					child._folder.FolderPath = path;
					list.Add(child._folder);
					usedPaths.Add(child._folder.FolderPath, child._folder);
					child.ToList(list);
				}
				return list;
			}
		}
	}
}
