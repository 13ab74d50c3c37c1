using System;
using System.Collections;
using System.IO;
using System.Runtime;
using System.Runtime.ConstrainedExecution;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.Xml;
using IP2PProcessor = P2PProcessor.IP2PProcessor;
using IOLProcessor = OLProcessor.IOLProcessor;
using ErrorIO = BELDADEX.ErrorIO;
using FileIO = BELVITOR.FileIO;
using LanguageIO = BELDADEX.LanguageIO;
using LogIO = BELVITOR.LogIO;
namespace BELLEBEX
{
	//////////////////////////////   SYNC INFO CLASS   ///////////////////////////////////////////
		
	/// <summary> 
	/// Generic sync info class 
	/// </summary>
	public sealed partial class SyncInfo
	{
		#region Public Methods

		#region OutlookStore Methods

			/************************************************************************************************************
			* CheckMessages()										
			* This method checks the received sync messages and expands or initializes
			* the networks they refer to
			*************************************************************************************************************/
			public void CheckMessages()
			{
				// If not valid peer, exit
				if (p2pProcessor == null) 
				{
					InfoLog.Write("No valid P2P reference for this peer", true);
					return;
				}

				// Get the sync messages (this way a message won't be processed twice by the implicit join option)
				System.Collections.ArrayList syncMessages = p2pProcessor.GetReceivedSyncMessages();
				// Every message in this list is either deleted or handed on to
				// ExpandInitIntegratedStore. Messages that are deleted are those that fail to
				// parse, name an unknown network, come from a peer that is not allowed, or target
				// a network that already has initial data (after its folders are added). Messages
				// handed on to ExpandInitIntegratedStore for a network without it are not deleted
				// here.
				foreach (P2PProcessor.SyncMessage message in syncMessages)
				{
					// Load the xml (Expected xml file structure) :
					// <sync_message network_id="{9bcb4492-ed64-4ea2-8f4c-45e5e40323df}" add_archive_folders_ids="17CMIABBAD487D3E3A2B4E6C99E1D767BE9A79BF5F97B9970079F990E20288B0285F68779CF21100000">
					XmlDocument syncDoc = new XmlDocument();
					// A message that is not well-formed XML is deleted, so it is not retried on
					// every later call.
					try { syncDoc.LoadXml(message.Text); }
					catch (System.Exception ex) 
					{
						log.Write("The following message is invalid: Deleted, detail: " + ex.ToString(), true);
						log.WriteTrace("Invalid message: " + message.Text, true);
						p2pProcessor.DeleteSyncMessage(message);	// Delete sync message
						continue;
					}
					
					// Get the node
					XmlNode syncNode = syncDoc.SelectSingleNode("sync_message");
					// A document whose root is not sync_message is neither processed nor deleted,
					// so it stays in the received list.
					if (syncNode != null)
					{
						/************************************************************************
						// Now we have to check several things:
						// A) If we don't have this peer in the id list, forget it, it's not
						// for us. From all nodes we have, we will check if this belongs 
						// to this pc, else we ignore the message.
						************************************************************************/
						
						string strNetworkID = syncNode.Attributes.GetNamedItem("network_id").Value;
						string folderIDs = syncNode.Attributes.GetNamedItem("add_archive_folders_ids").Value;
						XmlNode folderPathsNode = syncNode.Attributes.GetNamedItem("add_archive_folders_paths");
						string folderPaths = folderPathsNode != null ? folderPathsNode.Value : string.Empty;
						
						// Check for a valid network
						OLNetwork net = this.GetOLNetworkByID(strNetworkID);
						// An unknown network id causes the message to be deleted. The loop then
						// carries on with the remaining messages.
						if (net == null) 
						{	
							// Remove the message and continue processing the rest of the messages!!!
							log.Write("Found invalid network ID in the is message : " + strNetworkID + ".", true);
							p2pProcessor.DeleteSyncMessage(message);	// Delete sync message
							continue;
						}
						
						// Check just in case
						bool validSynMessage=false;
						// A message is accepted only when its sender's P2P id matches a peer of
						// this network and that peer is AVAILABLE. A known sender in any other
						// status is rejected the same as a stranger.
						foreach(SNNetworkPeer peer in net.Peers)
						{
							// If is valid, accept network.
							if (peer.P2PPeerID == message.SenderID && peer.Status==BELDADEX.NetworkPeerStatus.AVAILABLE) 
							{
								validSynMessage=true;
								break;
							}
						}
						
						// Check previous validation and delete the message if appropiate
						if (!validSynMessage)
						{
							log.WriteTrace("The network is invalid for this peer " + net.NetworkName + ", sync message removed or skeeped", false);
							p2pProcessor.DeleteSyncMessage(message);	// Delete sync message
							continue;
						}                         
						

						/************************************************************************
						// Implicit SYNC - Store already inited, do a direct init and remove message
						************************************************************************/
						if (validSynMessage &&  net.InitialData != null)
						{
							// The network already has initial data: the folders the message
							// announces are added, then the message is deleted.
							log.WriteTrace("Invited to a network (ExpandIntegratedNetwork) "  + net.NetworkName + " cachedInititalData ", false);
							ExpandInitIntegratedStore(strNetworkID, folderIDs, folderPaths);
							
							// We're done with the message, we ready it and delete it	
							p2pProcessor.DeleteSyncMessage(message);
						}
						/************************************************************************
						// Store not inited yet, get the network info and initialize it
						************************************************************************/
						else
						{
							// Here the message is not deleted, so it stays in the received list
							// after the store is initialized.
							log.WriteTrace("Invited to a network (InitIntegratedNetwork) " + net.NetworkName + " cachedInititalData ", false);
                           
							// Get network info and initialize							
							ExpandInitIntegratedStore(strNetworkID, folderIDs, folderPaths);
						}
						
					} // end of un xml
								
					// Continue processing the rest of the messages					

				} // end of sync messages processing
				
				// We're done
				return;

			} // end of CheckMessages
			
			
			public bool OLNetworkExistsAndSyncing(string networkId)
			{
				bool toReturn=false;

				// The lock on SyncRoot keeps the enumeration consistent while other code changes
				// the network list. A network counts only while its status is SYNCING.
				lock(olNetworks.SyncRoot)
				{
					foreach(OLNetwork net in olNetworks)
					{
						if (net.NetworkID==networkId && net.Status==BELDADEX.NetworkStatus.SYNCING)
						{
							toReturn=true;
							break;
						}
					}
				}
				return toReturn;
			}

			// Check if a existsint OutlookNetwork network exists
			public bool OLNetworkExists(string networkName)
			{
				bool networkExists=false;
				// The name match is case-sensitive, and the first match stops the search.
				lock(olNetworks.SyncRoot)
				{
					foreach(OLNetwork net in olNetworks)
					{
						if (net.NetworkName==networkName)
						{
							networkExists=true;
							break;
						}
					}
				}
				return networkExists;

			} // end of OLNetworkExists
			
		
			// Get the Outlook network by name
			public OLNetwork GetOLNetworkByName(string networkName)
			{
				// This returns the first network with an exact, case-sensitive name match, or null
				// when none matches.
				foreach (OLNetwork net in this.OLNetworks)
				{
					if (net.NetworkName == networkName)
						return net;
				}
				return null;
			}

			// Get the File sharing network by name
			public FSNetwork GetFSNetworkByName(string networkName)
			{
				// This returns the first file sharing network with an exact, case-sensitive name
				// match, or null when none matches.
				foreach (FSNetwork net in this.FSNetworks)
				{
					if (net.NetworkName == networkName)
						return net;
				}
				return null;
			}

			// Check if the folder is synchronized in any syncing network
			public bool OLFolderIsInSync(OLStoreInfo store, string folderPath)
			{
				// With no network list at all, no folder can be in sync.
				if (olNetworks == null) return false;

				lock(olNetworks.SyncRoot)
				{
					// Look for a valid folder
					foreach (OLNetwork net in olNetworks)
					{
						// Networks that are not SYNCING are skipped, even if they hold the folder.
						if (net.Status != BELDADEX.NetworkStatus.SYNCING) continue;
						
						// Check we have folders to synchronize
						if (net.PrivateFolders != null && net.PrivateFolders.Count > 0 ) 
						{
							// Get information form the local stores
							if (net.PrivateStore.MapiID != store.MapiID) continue;

							// Search in the private inbox and all private folders
							foreach (OLFolder folder in net.PrivateFolders)
							{
								// The folder path must match exactly. A folder only counts when it
								// sits in the same store, matched by MapiID.
								if (folder.FolderPath == folderPath)
									return true;
							}
							
						} // end of searching in private folders inner loop
					}
					
				} // end of searching in networs loop
				
				// Not found anyware
				return false;

			} // end of OLFolderIsInSync

			// Get the OLNetwork based on the stored id
			public OLNetwork	GetOLNetworkByID(string strRequestedNetworkID)
			{
				OLNetwork network = null;
				// The lookup runs under the same lock as the other id and status lookups. It
				// returns null when no network has this id.
				lock(olNetworks.SyncRoot)
				{
					foreach(OLNetwork net in olNetworks)
					{
						if (net.NetworkID==strRequestedNetworkID)
						{
							network=net;
							break;
						}
					}
				}
				return network;
			}

		#endregion
		
		#region FileSharing Methods

			// Get the FSNetwork from the id
			public FSNetwork GetFSNetworkByID(string strRequestedNetworkID)
			{
				// A null or empty id returns null at once, without taking the lock.
				if (strRequestedNetworkID == null || strRequestedNetworkID == string.Empty) return null;
				
				FSNetwork network = null;
				lock(fsNetworks.SyncRoot)
				{
					foreach(FSNetwork net in fsNetworks)
					{
						if (net.NetworkID == strRequestedNetworkID)
						{
							network = net;
							break;
						}
					}
				}
				return network;
			}


		#endregion

		#region Directory Functions

		/// <summary>
		/// Get network id for the small folder id
		/// </summary>
		/// <param name="smallId">The small id of the folder data file</param>
		/// <returns>The network id, or an empty string if it is not found</returns>
		public string GetNetworkIdBySmallId(string smallId)
		{
			FolderInitialData folderData;

			if ((this.OLNetworks == null) || (this.OLNetworks.Count < 1))
				return string.Empty;

			foreach (OLNetwork network in this.OLNetworks)
			{
				// Networks with no folder initial data are skipped.
				if (network.FolderInitialDataCollection != null && network.FolderInitialDataCollection.Count > 0)
				{
					foreach (DictionaryEntry entry in network.FolderInitialDataCollection)
					{
						folderData = (FolderInitialData) entry.Value;
						// This returns the first network holding a data file with this small id.
						// An empty string means no network holds it.
						if (folderData.DataFileID == smallId)
							return network.NetworkID;
					}
				}	
			}
				
			return string.Empty;
		}

		/// <summary>
		/// Get the folders that i need to synchronize from the network folderinitial data collection
		/// </summary>
		/// <param name="net">The olnetwork to read the folderInitialDataCollection</param>
		/// <returns> String Collections with the folderPaths </returns>
		public StringCollection GetAddedFoldersFromInitialData(OLNetwork net)
		{
			StringCollection foldersAdded = new StringCollection();
			
		
			// Read FolderInitialData to get the network folders
			if ((net.FolderInitialDataCollection != null) && (net.FolderInitialDataCollection.Count != 0))
			{	
                
				// For each FolderInitialData
				foreach (DictionaryEntry dE in net.FolderInitialDataCollection)
				{
					FolderInitialData folderData = (FolderInitialData) dE.Value;
					// Only entries that carry this network's id and have a folder list contribute.
					// Paths repeated across entries are added more than once.
					if (folderData.NetworkID == net.NetworkID && folderData.Folders != null)
					{
						// Add the ones we already have						
						string[] foldersToAdd = new string[folderData.Folders.Count];
						folderData.Folders.CopyTo(foldersToAdd,0);
						foldersAdded.AddRange(foldersToAdd);
					}						
				} // end of foreach folder initial data
					   
				return foldersAdded;

			} // end of if count

			return foldersAdded;
		}

		#endregion
		
		#region Utils Methods

			//save the user info
			public bool SavePeerInfo(	bool expertMode, bool useIntegrated, bool newUser, string userName, string password, 
										string emailAddress, out ErrorIO.ID errorNumber)
			{
				string computerName;
				bool reSaveCurrentComputerMac=false;

				// Zero means no error. Every failure path below sets a nonzero id before returning
				// false.
				errorNumber = 0;

				string newPeerId, newPeerComKey, xmlFilePath;
				bool valid;

				///////////// Check email address and user name for multiuser or invalid
				if (newUser)
				{
					bool accountChecked;
					bool accountExists = p2pState.DoesAccountExists(emailAddress, out accountChecked);
					// 113 means the account could not be checked. It does not mean the account is
					// missing.
					if (!accountChecked)
					{
						errorNumber = (ErrorIO.ID)113;
						return false;
					}

					if (accountExists)
					{
						// This user is already on the server
						p2pState.HandleError((P2PProcessor.ErrorNumber)1, false, false);
						errorNumber = (ErrorIO.ID)112;
						return false;
					}

					computerName = System.Environment.MachineName;
				}
				else /* if (newUser) */
				{
					bool accountValid = p2pState.IsValidAccount(emailAddress, password, out valid);
					if (!accountValid || !valid)
					{
						// When both checks fail, 113 wins because it is assigned last.
						if (!accountValid)
							errorNumber = (ErrorIO.ID)122;

						// This user is not on the server
						if (!valid)
							errorNumber = (ErrorIO.ID)113;
						return false;
					}

					StringCollection computerNames, macAddresses;
					string accountUserName;
					string accountInfo = p2pState.GetAccountInfo2(emailAddress, password, out valid, out computerNames, out accountUserName, out macAddresses, false);
					if (!valid || accountInfo == string.Empty)
					{
						// When both conditions fail, 113 wins because it is assigned last.
						if (accountInfo == string.Empty)
							errorNumber = (ErrorIO.ID)123;
						if (!valid)
							errorNumber = (ErrorIO.ID)113;
						return false;
					}

					computerName = System.Environment.MachineName;
					if (computerNames.Contains(computerName))
					{
						// Check if this computer is already registered for this account
						bool sameComputer = false;
						// computerNames and macAddresses are read as parallel lists by index. A
						// computer counts as this one only when both its name and the lowercased
						// local MAC match.
						for (int i = 0; i < computerNames.Count && !sameComputer; i++)
						{
							if (computerNames[i] == computerName && macAddresses[i] == p2pProcessor.LocalMacAddress.ToLower())
								sameComputer = true;
						}

						if (sameComputer)
						{
							var bigMessage = languageIO.TransMsg(BELDADEX.LanguageKeys.MSG_PROFILE_IN_USE_RECREATE_MAC);
							bigMessage = bigMessage.Replace("%COMPUTER%", computerName);
							bigMessage = bigMessage.Replace("\\n", "\n");
							bigMessage += languageIO.TransMsg(BELDADEX.LanguageKeys.MSG_PROFILE_IN_USE_RECREATE_MAC_EXPLAIN);
							var result = ShowBigCustomMessageBox(languageIO.TransMsg(BELDADEX.LanguageKeys.TITLE_WARNING),
										bigMessage, languageIO.TransMsg(BELDADEX.LanguageKeys.BUTTON_YES),
										languageIO.TransMsg(BELDADEX.LanguageKeys.BUTTON_NO), FormStartPosition.CenterParent, true, true, true);

							// Answering Yes keeps the current computer name and re-registers this
							// MAC. Any other answer leads to picking a new, unused name.
							if (result == DialogResult.Yes) reSaveCurrentComputerMac = true;
						}

						// Find a computer name not yet used by this account
						if (!reSaveCurrentComputerMac)
						{
							// The suffix starts at 1 and always builds on the bare machine name.
							// For example, with PC and PC1 already taken, the loop tries PC1 and
							// then settles on PC2.
							int suffix = 1;
							while (computerNames.Contains(computerName))
							{
								computerName = System.Environment.MachineName + suffix.ToString();
								suffix++;
							}
						}
					}

					// For an existing account, the user name stored on the server replaces the one
					// passed in.
					userName = accountUserName;
				}
				
				/////////////////////////////////////    GENERATE THIS PEER PARAMETERS  /////////////////////
				// The network id and the communication key we just create							
				newPeerId = System.Guid.NewGuid().ToString();
				// The peer id and the communication key are two independent GUIDs, created fresh
				// on every call.
				newPeerComKey = System.Guid.NewGuid().ToString();						

				// The communication key is masked as *** so it never appears in the trace.
				log.WriteTrace("[SavePeerInfo] ExpertMode: " + expertMode.ToString() + " useIntegrated: " + useIntegrated.ToString() + " UserName: " + userName + " newPeerComKey: " + "***" + " computerName: " + computerName + " newPeerID: " + newPeerId + " eMailAddress: " + emailAddress + ".", false);	

				/////////////////////////////////////    SERIALIZE THIS PEER PARAMETERS  /////////////////////
				// Generate the xml fils
				thisPeer = new BELLEBEX.SNThisPeer(expertMode, 
												useIntegrated, 
												userName, 
												newPeerComKey, 
												computerName, 
												newPeerId, password, emailAddress);
				
				///////////////////////////////////////      GET OUT PEER P2P ID       ///////////////
				
				if (useIntegrated)
				{
					// Get our id for this application instance from the server and register it (send own public ip, ports and mac)
					log.WriteTrace("Calling RegisterUser (" + emailAddress  + ", " +  userName + ", "  + computerName + ", " + newUser.ToString() + ", " + reSaveCurrentComputerMac.ToString() + ")", false);

					// If registration fails, ain has already been replaced but nothing has been
					// written to disk yet.
					if (!p2pState.RegisterNewUser(emailAddress, userName, computerName, password, newUser, reSaveCurrentComputerMac))
					{
						log.WriteTrace("Error occurred while calling RegisterNewUser.", false);
						errorNumber = (ErrorIO.ID)124;
						return false;
					}

					// The P2P peer id is taken from the server only after registration succeeds.
					// Without integrated mode it stays 0.
					thisPeer.p2pPeerID = p2pState.OwnPeerID;
				}
				else
				{
					// Do not subscribe as we don't plan to use or have data to send, but we agreed not to do a close !
					thisPeer.p2pPeerID = 0;						
				}
			

				/////////////////////////////////////////////   SAVE THIS PEER PARAMETERS  /////////////////////
				// Serialize this peeker, it will be used in all next executions, and always from this machine					
				string pathNetworkFilesPrivate = NetworkPrivateFilesPath;
				// The file lives under the private network files path. For example, <private
				// path>\<XmlFileName>.
				xmlFilePath = pathNetworkFilesPrivate + System.IO.Path.DirectorySeparatorChar + thisPeer.XmlFileName;
				
				log.WriteTrace("Saving own peer XML file in "  + xmlFilePath + ".", false);	

				// The XML file is written only after every check and registration step above has
				// passed.
				thisPeer.WriteToXmlFile(xmlFilePath);

				return true;

			} // end of SavePeerInfo

		#endregion

		#region Network Methods

		/// <summary>
		/// Create a folder in olprocessor
		/// </summary>
		/// <returns> true if the folder is create or false if it don't create </returns>
		public bool CreateOLFolder(string folderName, string profileName, string storeMapiID, string folderPath, string folderType)
		{
			try 
			{
					this.OLProcessor.CreateFolder(  folderName,
													profileName,
													storeMapiID,
													folderPath,
													folderType);
					// Any exception from the Outlook processor is logged and turned into false.
					return true;
					
			} 
			catch (Exception  ex)
			{
                InfoLog.Write("Error when creating a folder: "  + ex.ToString() , true);
				return false;
			}
		}
		
		/// <summary>
		/// check if exist one folder in the respective profile and store
		/// </summary>
		/// <param name="profileName">The name of the profile where must to find</param>
		/// <param name="storeID">The MapiID of the store where must to find</param>
		/// <param name="folderPath">The full path starting in the root folder</param>
		/// <param name="folderType">The type of the folder found</param>
		/// <returns>Return true if exist and false if don't exist</returns>
		public bool ExistsOLFolder(string profileName, string storeID, string folderPath, out string folderType)
		{
				return this.OLProcessor.IsFolderExists(profileName, storeID, folderPath, out folderType);
		}

		/// <summary>
		/// Create FSNetwork with all parameters
		/// </summary>
		/// <param name="name">The name of the network</param>
		/// <param name="createDefaultFolder">
		/// A value indicating whether the default directory must be created or not.
		/// </param>
		/// <param name="useExistingFolder">
		/// A value indicating whether to use an existing directory or not when creating
		/// the file sharing network.
		/// </param>
		/// <param name="folderPath">The path for the file sharing network directory.</param>
		/// <param name="quotaSize">The quota size of the network.</param>
		/// <param name="currentSize">The current size of the network in bytes.</param>
		/// <param name="quotaWarning">The quota warning level.</param>
		/// <param name="quotaOversizeLimitAction">The action to take when the quota is exceeded.</param>
		/// <returns>
		/// The id of the new network.
		/// </returns>
		public string CreateFSNetwork(string name, bool createDefaultFolder, bool useExistingFolder, string folderPath, long quotaSize, long currentSize, int quotaWarning, BELDADEX.QuotaSizeLimitExceededAction quotaOversizeLimitAction)
		{
			log.WriteTraceSection("Creating a file sharing network.");

            // folderPath is replaced by whatever path the helper decides to use. That path is the
            // one stored in the network.
            folderPath = getStorageFolder(createDefaultFolder, useExistingFolder, name, folderPath);
			log.WriteTrace("Network name in CreateFSNetwork is " + name + ", folder path is " + folderPath + ".", false);
	
			FSNetwork fsnNetwork = new FSNetwork(name, folderPath, quotaSize, currentSize, quotaWarning, quotaOversizeLimitAction);
			if (!fsnNetwork.Loaded)
			{	
				log.Write("Unable to create network.", true);
                // On failure this returns a marker string instead of a network id, so callers must
                // compare the result against it.
                return "UNABLE_TO_CREATE_FILE_SHARING";
			}
			
			log.WriteTrace("File sharing network ok, i will try to save.", false);
			
			// Save and serialize in private and inner path
            this.addNetwork(fsnNetwork, true);

			log.WriteTrace("Network Saved.", false);
			
			// If shortcuts are enabled, we create shortcut in the user desktop
			if (iniData.Shortcuts)
                BELVITOR.FileIO.CreateDesktopShortcutForNetwork(fsnNetwork.NetworkName, fsnNetwork.FileSharingPath);            

			// Link from favorites to file sharing path
            CreateFavoritesLink(fsnNetwork.NetworkName, fsnNetwork.FileSharingPath);
												
            // The id is returned only after the network is saved and its shortcut and favorites
            // links are created.
            return fsnNetwork.NetworkID;					

		} // end of CreateFSNetwork
			
		/// <summary>
		/// Expand a outlook integrated network.
		/// </summary>
		/// <param name="networkID">
		/// The id of the network.
		/// </param>
		/// <param name="folders">
		/// The folders passed in as a ';' delimited string containing entryIDs.
		/// </param>
		/// <returns>
		/// A boolean value indicating whether the network was succesfully expanded.
		/// </returns>
		public bool ExpandOLIntegratedNetwork(string networkID, string folders)
		{
			// Null or empty folders return false before any network lookup or trace output.
			if (folders == null)
				return false;
			else if (folders.Length == 0)
				return false;

			this.log.WriteTraceSection("Expanding an Outlook Integrated Network.");

			// Add the new folders in the network.
			OLNetwork network = this.GetOLNetworkByID(networkID);
			// The result is exactly what AddFolders reports.
			if (network.AddFolders(folders))
				return true;
			else
				return false;	
		}

		/// <summary>
		/// Remove a folder from an outlook integrated network.
		/// </summary>
		/// <param name="networkID">
		/// The id of the network.
		/// </param>
		/// <param name="folderID">
		/// The folder that is to be removed from the network.
		/// </param>
		/// <returns>
		/// A boolean value indicating whether the folder was succesfully removed.
		/// </returns>
		public bool RemoveFolder(string networkID, string folderID)
		{
			OLNetwork network = this.GetOLNetworkByID(networkID);
			// The result is exactly what the network's RemoveFolder reports.
			return network.RemoveFolder(folderID);					
		}

		/// <summary>
		/// Create an outlook integrated network.
		/// </summary>
		/// <param name="name">The name of the network</param>
		/// <param name="profile">The profile of the store</param>
		/// <param name="store">The store of the folders</param>
		/// <param name="folders">The folders of the network</param>
		/// <returns>The id of the network, or an empty string if it was not created</returns>
		public string InitOLIntegratedNetwork(string name, string profile, string store, string folders) 
		{
			this.log.WriteTraceSection("Creating an Outlook Integrated Network.");
			this.log.WriteTrace("Name: " + name + ". ExchangeDefaultProfile: " + profile + ". Store: " + store + ". Folders: " + folders + ".", false);
			
			OLNetwork network = new OLNetwork(name, folders, store, profile);
			
			// A network that fails to load is not saved, and an empty string is returned in place
			// of an id.
			if (!network.Loaded)
			{	
				log.Write("Unable to create network.", true);
				return string.Empty;
			}

			this.log.WriteTrace("Outlook Integrated Network created.", false);
			
			// Save and serialize in private and inner path
			this.addNetwork(network, true);

			this.log.WriteTrace("Network saved.", false);
			
			// The id is returned only after the network has been saved.
			return network.NetworkID;					

		} // end of InitOLIntegratedNetwork

		#endregion

		#endregion

	} // End of Class

	
} // End of namespace
