/*
 * Initialization helpers for the sync state: they load or create the settings file, record OS,
 * .NET, Outlook and executable versions, and build two shared network lists. The lists are
 * olNetworks, filled from .dru files and invitations, and fsNetworks, filled from P2P teams and
 * invitations. Both are ArrayLists locked on their SyncRoot; parseMachineSetup and addP2PNetworks
 * replace them with fresh lists, and feedInvitations, the team-ID lookups and cleanUpFolderTables
 * then lock on them without a null check, so those builders must have run first.
 * privateFilesLastModified is kept as the greatest .dru modification string seen across parsing
 * and accepted invitations. The remaining methods turn network status into GUI notifications,
 * write diagnostic logs, drop unused folder tables, resolve storage folders and quit.
 */
using System;
using System.IO;
using System.Xml;
using System.Text;
using System.Drawing;
using System.Net.Sockets;
using System.Collections;
using System.Diagnostics;
using System.Windows.Forms;
using OLProcessor;
using BELDADEX;
using BELVITOR;

namespace BELLEBEX
{
	public sealed partial class SyncInfo
	{
		/// <summary>
		/// Creates iniData only on the first call; later calls skip straight to re-reading the file
		/// and refreshing iniLastModified, which other code can compare to notice changes.
		/// </summary>
		private void loadIni()
		{
			if (iniData == null)
			{
				iniData = new IniData(iniFilePath);
				// A missing file is created with defaults, so a language code is resolved first;
				// an existing file only has its encoding normalized before reading.
				if (!File.Exists(iniFilePath))
				{
					// A language code set before this call is kept, and neither lookup below runs.
					if (LanguageCode == string.Empty)
					{
						// Let us get the (user) language from the <client>\all_users.lng file that (currently) is written by our service on startup (2012-12-10)
						try
						{
							using (StreamReader sr = new StreamReader(appPath + "all_users.lng"))
							{
								// Remove any characters we do not need, e.g. \r and \n (2014-03-26)
								LanguageCode = sr.ReadToEnd().TrimEnd();
								if (log != null)
									log.WriteTrace("SyncInfo.loadIni: LanguageCode = " + LanguageCode, false);
							}
						}
							catch (Exception ex)
							{
								if (log != null)
								log.WriteTrace("SyncInfo.loadIni: Cannot read all_users.lng from service, Exception: " + ex.ToString(), true);
							}

						// Fallback to the registry only when the file gave nothing, either because
						// reading failed or because it held only whitespace.
						if (LanguageCode == string.Empty)
						{
							string company = "Example Software Ltd";
							try
							{
								// This one should be in Program Data, not in user's registry (2014-10-02)
								LanguageCode = RegistryIO.GetRegistryKeyValue(@"SOFTWARE\Wow6432Node\Example Software Ltd", company, @"mail.example,ExampleSoftware,Jane Doe", null);
							}
							catch (Exception ex)
							{
								// A registry failure leaves LanguageCode empty, and defaults are
								// still written with that empty code.
								log.WriteTrace("SyncInfo.loadIni: Cannot get the user's language from registry, Exception: " + ex.ToString(), true);
							}
						}
					}
					// Defaults are written into appDataPath, while iniData was built from
					// iniFilePath, so the two are expected to point at the same file.
					iniData.CreateIniFileWithDefaults(appDataPath, LanguageCode);
				}
				else
				{
					// Workaround for unicode push from our SAAS (where all clients connect to) (2014-03-10)
					ConvertFromUTF16ToUTF8(iniFilePath);
				}
			}

			// Runs on every call, both after creating defaults and when iniData already existed.
			iniData.ReadIniFile();
			iniLastModified = FileIO.GetFileLastModified(iniFilePath);
		}


		/// <summary>
		/// Returns the encoding named by the file's byte order mark, checked in the order below so
		/// the first match wins; a file with no recognised mark, or one shorter than four bytes
		/// (the unread bytes stay zero), reports ASCII.
		/// </summary>
		private Encoding GetFileEncoding(string filename)
		{
			//Read the BOM
			var bom = new byte[4];
			using (var file = new FileStream(filename, FileMode.Open, FileAccess.Read))
			{
				// A single Read may return fewer than four bytes; any bytes not filled stay zero.
				file.Read(bom, 0, 4);
			}

			//Analyze the BOM
			if (bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76) return Encoding.UTF7;

			if (bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf) return Encoding.UTF8;
			if (bom[0] == 0xff && bom[1] == 0xfe) return Encoding.Unicode; //UTF-16LE
			if (bom[0] == 0xfe && bom[1] == 0xff) return Encoding.BigEndianUnicode; //UTF-16BE
			if (bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff) return Encoding.UTF32;
			return Encoding.ASCII;

		}


		/// <summary>
		/// Files already marked as UTF-16LE are left untouched; any other file is read with the
		/// system default code page and rewritten as UTF-16LE (Encoding.Unicode) with its mark, so
		/// a second call on the same file returns early.
		/// </summary>
		private void ConvertFromUTF16ToUTF8(string filename)
		{
			if (GetFileEncoding(filename) == Encoding.Unicode)
				return;
			string fileData = File.ReadAllText(filename, Encoding.Default);
			File.WriteAllText(filename, fileData, Encoding.Unicode);
		}


		/// <summary>
		/// Logs the platform details and sets netVersion, olVersion, isOL64bit, checkNetworksOnInit
		/// and snVersion for later use.
		/// </summary>
		private void getMachinesInformation()
		{
			Version oSVersion = MiscIO.GetOSVersion();
			string oSName = MiscIO.GetOSName();
			string oSBitness = MiscIO.GetOSBitness();

			log.WriteTrace(String.Format("OS Name: {0}   Version: {1}   Architecture: {2}-bit", oSName, oSVersion, oSBitness), false);

			netVersion = MiscIO.GetFrameworkVersion();
			// When no framework install is found, the running CLR version is reported instead.
			if (netVersion == MiscIO.FRAMEWORK_NOT_INSTALLED)
				netVersion = Environment.Version.ToString();		// Must be at least ".NET 2.0", so enough for a GUI (2014-03-31)
			log.WriteTrace(".NET Framework version: " + netVersion, false);

			OutlookInstallInfo outlookInfo = MiscIO.GetInstalledOutlookInfo(log);

			olVersion = outlookInfo.Version;
			isOL64bit = outlookInfo.Is64Bit;

			// An initial network check is requested only when some Outlook type was detected.
			if (outlookInfo.Type != MiscIO.OUTLOOKTYPE_NONE)
			{
				checkNetworksOnInit = true;
				string bitnessStr = outlookInfo.Is64Bit ? "64" : "32";
				log.WriteTrace(string.Format("Detected: {0} {1} (version {2}, {3}-bit)", outlookInfo.ProductName, outlookInfo.Type, outlookInfo.Version, bitnessStr), false);
			}
			else
				log.WriteTrace("Cannot detect Outlook", false);

			// If this is the service, then do not try (or wait) to sync OL from here (2014-03-18)
			if (MiscIO.startedByService)
			{
				log.WriteTrace("This is the service, the <client>.exe will start the first sync (with version check)", false);
				// The service never runs the initial check, even with Outlook present, because
				// this override comes after the detection above.
				checkNetworksOnInit = false;
			}

			string fileVersionStr = string.Empty;
			// The product version is read from the main module of the current process, i.e. the
			// running executable.
			Process proc = System.Diagnostics.Process.GetCurrentProcess();
			if (proc != null)
				fileVersionStr = proc.MainModule.FileName;
			FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(fileVersionStr);
			snVersion = fvi.ProductVersion;
			log.WriteTrace("This .exe path: " + fvi.FileName, false);
			log.WriteTrace("This .exe Product Version: " + snVersion, false);
		}

		/// <summary>
		/// Adds an Outlook network unless one with the same NetworkID is already listed, returning
		/// false on a duplicate; duplicates cause no GUI refresh. singleAdd asks for an immediate
		/// cache refresh, which bulk loaders skip by passing false.
		/// </summary>
		private bool addNetwork(OLNetwork olNetwork, bool singleAdd)
		{
			if (olNetworks == null)
			{
				olNetworks = new ArrayList();
			}

			log.WriteTrace("         Network " + olNetwork.NetworkName, false);

			// The duplicate check and the Add share one lock, so no other locker can insert
			// between them.
			lock (olNetworks.SyncRoot)
			{
				// Prevent the user from adding the same network more than once...
				foreach (OLNetwork n in olNetworks)
				{
					if (n.NetworkID == olNetwork.NetworkID)
						return false;
				}
				olNetworks.Add(olNetwork);
			}

			if (singleAdd)
			{
				log.WriteTrace("Cache.Refresh - addNetwork (de-activated)", false);
				guiCache.Refresh(true, false);
			}

			return true;
		}

		/// <summary>
		/// File-sharing counterpart of the Outlook overload: same duplicate rule and return value,
		/// but a refresh with the other pair of flags.
		/// </summary>
		private bool addNetwork(FSNetwork managerSharedNetwork, bool singleAdd)
		{
			if (fsNetworks == null)
			{
				fsNetworks = new ArrayList();
			}

			log.WriteTrace("         Network " + managerSharedNetwork.NetworkName, false);

			// Here the check and the Add run under two separate lock blocks.
			lock (fsNetworks.SyncRoot)
			{
				// Prevent the user from adding the same network more than once...
				foreach (FSNetwork n in fsNetworks)
				{
					if (n.NetworkID == managerSharedNetwork.NetworkID)
						return false;
				}
			}
			// This for some reason hung up, so lock was moved away from iteration FOREACH but still working (2014-03-26)
			lock (fsNetworks.SyncRoot)
			{
				fsNetworks.Add(managerSharedNetwork);
			}

			if (singleAdd)
			{
				log.WriteTrace("Cache.Refresh - addNetwork, privateDB", false);
				guiCache.Refresh(false, true);
			}

			return true;
		}

		/// <summary>
		/// Rebuilds olNetworks from scratch out of every .dru file in NetworkPrivateFilesPath;
		/// files whose network fails to load are skipped without a log entry.
		/// </summary>
		private void parseMachineSetup()
		{
			// Also happens after a refreshpublic config (2014-03-26)
			try
			{
				string[] druFiles = Directory.GetFiles(NetworkPrivateFilesPath, "*.dru");
				// The list is replaced only after the directory listing succeeds; if GetFiles
				// throws, the previous list stays.
				olNetworks = new ArrayList();

				foreach (string druFile in druFiles)
				{
					// The file we shall parse
					log.WriteTrace("DRU File: " + druFile + " Peer: " + thisPeer.PeerName + ":", false);
					// 1st simple validations: There is a DRU file for this network and there is an active peer on this one
					// => Load a Network class instance for this network
					OLNetwork olNetwork = new OLNetwork(druFile);

					if (olNetwork.Loaded)
					{
						addNetwork(olNetwork, false);

						// Let's grab the latest modified date of all DRU files
						string druModifiedDate = FileIO.GetFileLastModified(druFile);
						// Keeps the greatest string by CompareTo. For example, with an empty value
						// the first file's date is taken, and a later file replaces it only if its
						// string sorts higher.
						if (druModifiedDate.CompareTo(privateFilesLastModified) >= 1 || privateFilesLastModified == string.Empty)
						{
							privateFilesLastModified = druModifiedDate;
						}
					}
				}
			}
			catch (Exception exc)
			{
				// Any exception ends parsing; networks already added stay in the new list.
				log.Write("ERROR - parseMachineSetup: " + exc.ToString(), true);
			}
		}

		/// <summary>
		/// Rebuilds fsNetworks from the teams this peer belongs to, keeping only teams whose custom
		/// data gives the file-sharing type.
		/// </summary>
		private void addP2PNetworks()
		{
			if (p2pProcessor == null || thisPeer == null)
				return;

			// The list is replaced even if the team enumeration turns up nothing, so a peer with
			// no teams ends with an empty list.
			fsNetworks = new ArrayList();

			foreach (global::P2PProcessor.Team team in p2pProcessor.GetTeamsOfPeer(thisPeer.p2pPeerID))
			{
				// We have a DRU file for this team and there is an active peer on it
				// => Load a Network class instance for this team
				NetworkType netType = ExtractNetworkType(team.CustomData);
				if (netType == NetworkType.Filesharing)
				{
					FSNetwork mgrSharedNet = new FSNetwork(team);
					// Folder watching follows the current sync state: it is off while syncing is
					// stopped.
					team.WatchFolder = !syncingStopped;
					if (mgrSharedNet != null)
						addNetwork(mgrSharedNet, false);
				}
			}
		}

		/// <summary>
		/// Turns received invitations into networks, added to the list that matches their type
		/// unless the NetworkID is already present. Invitations that are filtered out or fail to
		/// load are deleted at the end.
		/// </summary>
		private void feedInvitations()
		{
			if (p2pProcessor == null)
				return;

			ArrayList unappliedInvitations = new ArrayList();
			foreach (global::P2PProcessor.Invitation invitation in p2pProcessor.GetReceivedInvitations())
			{
				// Invitations missing a name or custom data are skipped but not deleted, so they
				// come back on the next pass.
				if (invitation.TeamName == null || invitation.TeamName == string.Empty || invitation.TeamCustomData == null || invitation.TeamCustomData == string.Empty)
				{
					log.Write("Error in feedInvitation: No TeamName or TeamCustomData", true);
					continue;
				}
				// Some invitations where received for teams that looked like "Team_<number>" with a random number suffix
				// => Let's not add invitations for such teams
				int i = invitation.TeamName.IndexOf("Team_");
				// Matches names starting with "Team_" followed by a digit. "Team_42" is rejected
				// and deleted, while "Team_A1" and "MyTeam_4" pass. The length test keeps index 5
				// inside the string.
				if ((i == 0) && (invitation.TeamName.Length > i + 5) && ((invitation.TeamName[i + 5] >= '0') && (invitation.TeamName[i + 5] <= '9')))
				{
					unappliedInvitations.Add(invitation);
					continue;
				}
				NetworkType netType = ExtractNetworkType(invitation.TeamCustomData);
				if (netType == NetworkType.Integrated)
				{
					OLNetwork olNetwork = new OLNetwork(invitation);
					if (!olNetwork.Loaded)
					{
						unappliedInvitations.Add(invitation);
						continue;
					}
					bool exists = false;
					// Check and insert take the lock separately, like the file-sharing addNetwork.
					lock (olNetworks.SyncRoot)
					{
						foreach (OLNetwork n in olNetworks)
						{
							if (n.NetworkID == olNetwork.NetworkID)
							{
								exists = true;
								break;
							}
						}
					}
					if (!exists)
					{
						lock (olNetworks.SyncRoot)
						{
							olNetworks.Add(olNetwork);
						}
						// An accepted invitation also advances privateFilesLastModified, using the
						// same rule as parseMachineSetup.
						string druModifiedDate = FileIO.GetFileLastModified(olNetwork.PrivateNetworkFile);
						if (druModifiedDate.CompareTo(privateFilesLastModified) >= 1 || privateFilesLastModified == string.Empty)
							privateFilesLastModified = druModifiedDate;
					}
				}
				// A plain if rather than else-if, so it only matters for types other than
				// Integrated.
				if (netType == NetworkType.Filesharing)
				{
					FSNetwork managerSharedNetwork = new FSNetwork(invitation);
					if (!managerSharedNetwork.Loaded)
					{
						unappliedInvitations.Add(invitation);
						continue;
					}
					bool exists = false;
					lock (fsNetworks.SyncRoot)
					{
						foreach (FSNetwork n in fsNetworks)
						{
							if (n.NetworkID == managerSharedNetwork.NetworkID)
							{
								exists = true;
								break;
							}
						}
					}
					if (!exists)
					{
						lock (fsNetworks.SyncRoot)
						{
							fsNetworks.Add(managerSharedNetwork);
						}
					}
				}
			}
			// Deletion happens after the enumeration finishes, so the invitation collection is not
			// touched while it is being walked.
			foreach (global::P2PProcessor.Invitation invitation in unappliedInvitations)
			{
				log.WriteTrace("Deleting invitation to Team \"" + invitation.TeamName, false);
				invitation.Delete();
			}
		}

		/// <summary>
		/// Called repeatedly to move Outlook networks forward. A download in progress is polled and
		/// either announced as complete or reported with its current status. A Normal network whose
		/// own peer is not yet marked ok is switched to ok.
		/// </summary>
		private void networkSyncRefreshGUI()
		{
			if (olNetworks == null)
				return;

			lock (olNetworks.SyncRoot)
			{
				foreach (OLNetwork olNetwork in olNetworks)
				{
					// This handles event of single and broadcast launch (we do NOT need extra wait-function in syncController) (2014-03-13)
					if (olNetwork.Status == NetworkStatus.DownloadTransaction)
					{
						// Completion is reported once: the status changes to DownloadComplete, so
						// later calls no longer enter this branch for the network.
						if (olNetwork.CheckDownloadComplete(false))
						{
							olNetwork.Status = NetworkStatus.DownloadComplete;

							ajl_setIgnoreLicense();
							string msg = languageIO.TransMsg(LanguageKeys.YourConnectionToBeSecure_271);
							msg = msg.Replace("%NETWORK_NAME%", olNetwork.NetworkName);
							msg = msg.Replace("%TEXT%", "Setup");
							// The notification carries the NetworkID so a later answer can be tied
							// to this network.
							guiCache.AddUserNotificationToGUICache(new UserNotification(msg, UserNotification.NotificationButtons.OKCancel, UserNotification.MessageType.Open, false, 1, Color.Black, olNetwork.NetworkID, string.Empty, false, false));
						}
						else
						{
							string downloadStatus = olNetwork.GetDownloadStatus();
							guiCache.AddUserNotificationToGUICache(new UserNotification(UserNotification.ActionType.ShowDownloadStatus, UserNotification.NotificationButtons.NoButton, olNetwork.NetworkID, downloadStatus.ToString()));
						}
					}
					else if (olNetwork.Status == NetworkStatus.Normal)
					{
						if (olNetwork.ThisPeer != null && olNetwork.ThisPeer.Status != NetworkPeerStatus.PeerOk)
						{
							// Server has determined this peer is alive and well => Change peer status to PeerOK
							olNetwork.ThisPeer.Status = NetworkPeerStatus.PeerOk;
							// Peer data is written back only while P2P is connected. Otherwise the
							// local status is still set to ok, so the write is not retried on
							// later calls.
							if (SyncInfo.Instance.P2PConnected(false))
							{
								log.WriteTrace("About to write peer data to team's custom data area (peer status = ok as is)", false);
								olNetwork.ThisPeer.WritePeerCustomData(olNetwork.P2PTeamID, false);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Only marks that a refresh is required; nothing else is changed here.
		/// </summary>
		private void ajl_setIgnoreLicense()
		{
			refreshRequired = true;
		}

		/// <summary>
		/// Returns the text after the last underscore: "abc_def_12" gives "12", "abc_" gives an
		/// empty string, and a name without an underscore gives an empty string.
		/// </summary>
		private string getNameSuffix(string name)
		{
			int index = name.LastIndexOf('_');
			if (index == -1)
				return string.Empty;
			return name.Substring(index + 1);
		}

		/// <summary>
		/// Linear search by team ID; returns the first match or null.
		/// </summary>
		private OLNetwork getOLNetworkFromTeamID(ulong teamID)
		{
			lock (olNetworks.SyncRoot)
			{
				foreach (OLNetwork olNetwork in olNetworks)
				{
					if (olNetwork.P2PTeamID == teamID)
						return olNetwork;
				}
			}
			return null;
		}

		/// <summary>
		/// File-sharing networks are searched before Outlook ones, so a name shared by both gives
		/// the file-sharing ID; no match gives an empty string.
		/// </summary>
		public string GetNetworkIDFromName(string name)
		{
			lock (fsNetworks.SyncRoot)
			{
				foreach (FSNetwork fsNetwork in fsNetworks)
				{
					if (fsNetwork.NetworkName == name)
						return fsNetwork.NetworkID;
				}
			}
			lock (olNetworks.SyncRoot)
			{
				foreach (OLNetwork olNetwork in olNetworks)
				{
					if (olNetwork.NetworkName == name)
						return olNetwork.NetworkID;
				}
			}
			return string.Empty;
		}

		/// <summary>
		/// Linear search by team ID; returns the first match or null.
		/// </summary>
		private FSNetwork getFSNetworkFromTeamID(ulong teamID)
		{
			lock (fsNetworks.SyncRoot)
			{
				foreach (FSNetwork fsNetwork in fsNetworks)
				{
					if (fsNetwork.P2PTeamID == teamID)
						return fsNetwork;
				}
			}
			return null;
		}

		/// <summary>
		/// Collects the names of duplicate stores from the XML returned by olProcessor, one per
		/// line, then logs them and shows them in a blocking warning box. It returns true only if
		/// at least one named store was found.
		/// </summary>
		private bool checkDuplicateStores()
		{
			bool found = false;
			string stores = olProcessor.GetDuplicateStores();
			if (stores.Length > 0)
			{
				XmlDocument xmlDoc = new XMLFromCPlusPlus();
				xmlDoc.LoadXml(stores);
				XmlNodeList storeNodes = xmlDoc.SelectNodes("");
				stores = string.Empty;
				foreach (XmlNode storeNode in storeNodes)
				{
					string storeName = string.Empty;
					if (storeNode.Attributes.GetNamedItem("") != null)
						storeName = storeNode.Attributes.GetNamedItem("").Value;
					if (storeName != null && storeName.Length > 0)
						stores = stores + storeName + Environment.NewLine;
				}
				if (stores.Length > 0)
				{
					stores = languageIO.TransMsg(LanguageKeys.DuplicateStoresFound_690) + "" + stores + "" + languageIO.TransMsg(LanguageKeys.DuplicateStoresRemove_691);
					log.Write("" + stores, true);
					MessageBox.Show(stores, languageIO.TransMsg(LanguageKeys.Warning_301), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
					found = true;
				}
			}
			return found;
		}

		// If staying in "default" GUI Cache code, the following function is not needed (2014-03-11)
		private void organizeGUICache()
		{
		}

		private void showSetupInfoAndLogs()
		{
			if (fsNetworks == null || fsNetworks.Count == 0)
			{
				log.WriteTrace("---------- SyncInfo->showSetupInfoAndLogs (0.A) - No networks ----------", false);
				return;
			}

			lock (fsNetworks.SyncRoot)
			{
				foreach (FSNetwork t in fsNetworks)
				{
					log.WriteTraceSection("---------- SyncInfo->showSetupInfoAndLogs [Network ID: " + t.NetworkID);
					log.WriteTrace("Type: " + t.Type.ToString("g"), false);
					log.WriteTrace("Status: " + t.Status.ToString("g"), false);
					log.WriteTrace("Network Name: " + t.NetworkName, false);
					log.WriteTrace("Manager User ID: " + t.ManagerUserID, false);
					log.WriteTrace("Manager Peer ID: " + t.ManagerPeerID, false);
					log.WriteTrace("Manager User Name: " + t.ManagerUserName, false);
					if (t.Status != NetworkStatus.Empty)
					{
						if (t.ThisPeer != null)
						{
							log.WriteTrace("This Peer ID: " + t.ThisPeer.PeerID, false);
							log.WriteTrace("This Peer Name: " + t.ThisPeer.PeerName, false);
						}
						log.WriteTrace("File Sharing Path: " + t.FileSharingPath, false);
					}
				}
			}
		}

		private void showNavigatorInfoAndLogsForFS()
		{
			if (olNetworks == null || olNetworks.Count == 0)
			{
				log.Write("SyncInfo->showNavigatorInfoAndLogsForFS (1.A) - No networks", false);
				return;
			}

			lock (olNetworks.SyncRoot)
			{
				foreach (OLNetwork t in olNetworks)
				{
					log.WriteTraceSection("---------- SyncInfo->showSetupInfoAndLogs [Network ID: " + t.NetworkID);
					log.WriteTrace("Type: " + t.Type.ToString("g"), false);
					log.WriteTrace("Status: " + t.Status.ToString("g"), false);
					log.WriteTrace("Network Name: " + t.NetworkName, false);
					log.WriteTrace("Manager User ID: " + t.ManagerUserID, false);
					log.WriteTrace("Manager Peer ID: " + t.ManagerPeerID, false);
					log.WriteTrace("Manager User Name: " + t.ManagerUserName, false);
					if (t.Status != NetworkStatus.Empty)
					{
						if (t.ThisPeer != null)
						{
							log.WriteTrace("This Peer ID: " + t.ThisPeer.PeerID, false);
							log.WriteTrace("This Peer Name: " + t.ThisPeer.PeerName, false);
						}
						log.WriteTrace("", false);
						if (t.PrivateFolders != null)
						{
							foreach (OLFolder folder in t.PrivateFolders)
							{
								log.WriteTrace("" + folder.FolderPath + "" + folder.FolderID, false);
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Drops database folder tables that no Normal Outlook network uses and that no .dru file
		/// still refers to, then compresses the database whether or not anything was dropped.
		/// </summary>
		private void cleanUpFolderTables()
		{
			try
			{
				string allTables = olProcessor.GetAllNetworkTables();
				if (allTables != null && allTables != string.Empty)
				{
					// The table list is semicolon-separated; each entry is checked on its own.
					string[] tables = allTables.Split(new char[] { ';' });
					for (int i = 0; i < tables.Length; i++)
					{
						string table = tables[i];
						bool inUse = false;
						lock (olNetworks.SyncRoot)
						{
							foreach (OLNetwork olNetwork in olNetworks)
							{
								if (olNetwork.Status == NetworkStatus.Normal)
								{
									foreach (OLFolder folder in olNetwork.PrivateFolders)
									{
										// A folder ID counts only when found after the first
										// character (index > 0). Example: table "N1_F9" with
										// folder ID "F9" gives index 3 and marks the table as in
										// use.
										if (table.IndexOf(folder.FolderID) > 0)
										{
											inUse = true;
											break;
										}
									}
									if (inUse)
										break;
								}
							}
						}
						if (!inUse)
						{
							// The part before the first underscore is matched against .dru file
							// paths, and the second part is passed with it to the delete call.
							string[] tableParts = table.Split(new char[] { '_' });
							string[] druFiles = Directory.GetFiles(NetworkPrivateFilesPath, "*.dru");
							bool hasDruFile = false;
							foreach (string druFile in druFiles)
							{
								if (druFile.IndexOf(tableParts[0]) > -1)
								{
									hasDruFile = true;
									break;
								}
							}
							if (!hasDruFile)
							{
								log.WriteTrace("" + tableParts[0] + "" + tableParts[1] + "", false);
								olProcessor.DeleteFolderTable(tableParts[0], tableParts[1]);
							}
						}
					}
				}
				log.WriteTrace("", false);
				olProcessor.CompressDatabase();
			}
			catch (Exception ex)
			{
				// Any failure stops the loop and skips the compression; it is logged and not
				// rethrown.
				log.Write("" + ex.ToString(), true);
			}
		}

		/// <summary>
		/// Builds a path under the user's Documents folder and creates it if missing; errors from
		/// creating it are not caught here.
		/// </summary>
		private string getDocumentsSubfolder(string folderName)
		{
			string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			path = path + Path.DirectorySeparatorChar.ToString() + folderName;
			if (!Directory.Exists(path))
				Directory.CreateDirectory(path);
			return path;
		}

		/// <summary>
		/// Documents-based or custom path, depending on useDocuments; the reserved argument is not
		/// read. A failure to create the folder is logged and the path is still returned.
		/// </summary>
		private string getStorageFolder(bool useDocuments, bool reserved, string subFolder, string customPath)
		{
			string path = string.Empty;
			if (useDocuments)
			{
				path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
				path = path + Path.DirectorySeparatorChar.ToString() + subFolder;
			}
			else
				path = customPath;
			try
			{
				if (!Directory.Exists(path))
					Directory.CreateDirectory(path);
			}
			catch (Exception ex)
			{
				log.Write("" + path + "" + ex.ToString(), true);
			}
			return path;
		}

		/// <summary>
		/// If StopSyncRun returns true, this method does nothing more. Otherwise the process exits
		/// with code 24 only when CloseRequested is set; if it is not set, the method just returns.
		/// </summary>
		internal void QuitApplication()
		{
			log.WriteTrace("We are doing a full kill of the manager (QuitApplication)", false);
			if (syncEngine.StopSyncRun())
				return;
			// Workaround for closing the Windows Service (2014-04-14)
			if (CloseRequested)
			{
				log.Write("Exit code 24 from the service, exiting the GUI (QuitApplication)", true);
				Environment.Exit(24);
			}
		}
	}
}
