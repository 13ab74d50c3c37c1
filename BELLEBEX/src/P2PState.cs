/*
 * Wraps the shared peer-to-peer processor held on SyncInfo.Instance for the rest of the client:
 * account creation and login, server and proxy options, invitations, account information parsed
 * from server XML, leaving and rescanning teams, and a queue of incoming events. Init must run
 * first: it creates and starts the processor. If start fails because team folders are missing, it
 * asks the user for new folders or parks teams in temporary folders, then recreates and restarts
 * the processor; once started it hooks the processor's events. Register then logs in, and the
 * option accessors load default options lazily whenever the processor holds none. Server calls
 * report problems through the processor's Error value, which HandleError turns into dialogs and a
 * continue flag that callers expose as serverAvailable. State shared across calls is the
 * registration flags, the own peer id, the team being rescanned and the event list, which is
 * guarded by locking the list itself.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Xml;

using BELDADEX;
using P2PProcessor;

namespace BELLEBEX
{
	/// <summary>
	/// Only the event list is locked; the registration flags, started flag and rescan marker are
	/// plain fields read and written without synchronisation.
	/// </summary>
	public class P2PState
	{
		/// <summary>
		/// The free-edition flag is kept for every lazy default-options load and for the option
		/// push and fetch in Register and RegisterProcessEvents; the instance starts unregistered,
		/// not started, and with an empty event queue.
		/// </summary>
		public P2PState(bool isFreeEdition)
		{
			m_isFreeEdition			= isFreeEdition;
			m_ismRegistered			= false;
			m_ismRegisterInProgress	= false;
			m_ArrayListP2PEvents		= new ArrayList();
		}

		// Register user to server
		public bool RegisterNewUser(string newEmailAddress, string newUserName, string newDeviceName, string newPassword, bool newUser, bool deletePrevious)
		{
			this.m_ismEmailAddress 		= newEmailAddress;
			this.m_ismUserName			= newUserName;
			this.m_ismDeviceName		= newDeviceName;
			this.m_ismPassword			= newPassword;
			m_ismRegisterInProgress		= true;
			m_ismRegistered				= false;

			// The trace prints !newUser because that negated value is what goes to the server call
			// below; the password is left out of the log line.
			SyncInfo.Instance.InfoLog.WriteTrace("xMled: Create user with email: "+m_ismEmailAddress+", username: "+m_ismUserName+", devicename: "+m_ismDeviceName+", int newuser: "+(!newUser).ToString()+", int deletePrevious: "+deletePrevious.ToString(), false);  
			// SCNCreateUserAccount receives the inverted newUser flag. On failure the processor's
			// Error goes through HandleError with nothing suppressed, so dialogs may appear, and
			// the in-progress flag is cleared so option accessors pass true again.
			if (!SyncInfo.Instance.P2PProcessor.SCNCreateUserAccount(m_ismEmailAddress, m_ismUserName, m_ismDeviceName, m_ismPassword, !newUser, deletePrevious))
			{
				SyncInfo.Instance.InfoLog.Write("xSCNCreateUserAccount failed: "+SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
				HandleError(SyncInfo.Instance.P2PProcessor.Error, false, false);
				this.m_ismRegisterInProgress = false;
				
				return false;
			}

			SyncInfo.Instance.InfoLog.WriteTrace("xSCNCreateUserAccount succeeded:", false);

			// The processor's peer id is captured only after the account call succeeds and is then
			// exposed through OwnPeerID.
			m_peerUniqueID			= SyncInfo.Instance.P2PProcessor.PeerUniqueId;
			m_ismRegistered			= true;
			m_ismRegisterInProgress	= false;

			return true;
		}

		[CLSCompliant(false)]
		public bool RemovePeerFromServer(ulong peerUniqueID)
		{
			// P2PConnected(true) must report a connection first; otherwise nothing is sent and
			// false is returned.
			if (!SyncInfo.Instance.P2PConnected(true))
			{
				return false;
			}
			
			return SyncInfo.Instance.P2PProcessor.SCNRemovePeerFromServer(peerUniqueID);
		}

		// Create additional options in the database
		public string GetServerAddress()
		{
			// Each option accessor starts with this lazy load: when the processor holds no options
			// yet, defaults for the current edition are filled in so the lookup has something to
			// read. The last argument to GetOption and SetOption is false only while a
			// registration is running.
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			return SyncInfo.Instance.P2PProcessor.GetOption(SyncInfo.INI_NODE_SERVER_ADDRESS, !m_ismRegisterInProgress);
		}
		public string GetServerPort()
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			return SyncInfo.Instance.P2PProcessor.GetOption(SyncInfo.INI_NODE_SERVER_PORT, !m_ismRegisterInProgress);
		}
		public bool SetServerAddress(string server)
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			return SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_SERVER_ADDRESS, server, !m_ismRegisterInProgress);
		}
		public bool GetProxyServerForced()
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			string str = SyncInfo.Instance.P2PProcessor.GetOption(SyncInfo.INI_NODE_PROXYSVR_FORCED, !m_ismRegisterInProgress);
			// An empty stored value reads as true, so the option counts as on until
			// INI_VALUE_FALSE is written; any other unrecognised text reads as false.
			if (str == string.Empty || str == SyncInfo.INI_VALUE_TRUE) return true;
			return false;
		}
		public bool SetProxyServerForced(bool force)
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			// Booleans are stored as the INI_VALUE_TRUE or INI_VALUE_FALSE strings so that the
			// getters' string comparisons match them.
			if (force) return SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_PROXYSVR_FORCED, SyncInfo.INI_VALUE_TRUE, !m_ismRegisterInProgress);
			return SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_PROXYSVR_FORCED, SyncInfo.INI_VALUE_FALSE, !m_ismRegisterInProgress);
		}
		public bool GetProxyEnabled()
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			string str = SyncInfo.Instance.P2PProcessor.GetOption(SyncInfo.INI_NODE_PROXY_ENABLED, !m_ismRegisterInProgress);
			// Same default-on rule as the forced-proxy getter: an empty value or INI_VALUE_TRUE
			// gives true.
			if (str == string.Empty || str == SyncInfo.INI_VALUE_TRUE) return true;
			return false;
		}
		public bool SetProxyEnabled(bool enable)
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			if (enable) return SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_PROXY_ENABLED, SyncInfo.INI_VALUE_TRUE, !m_ismRegisterInProgress);
			return SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_PROXY_ENABLED, SyncInfo.INI_VALUE_FALSE, !m_ismRegisterInProgress);
		}
		public string GetProxySvrAddress()
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			return SyncInfo.Instance.P2PProcessor.GetOption(SyncInfo.INI_NODE_PROXY_ADDRESS, !m_ismRegisterInProgress);
		}
		public bool SetProxySvrAddress(string address)
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			// The bool from SetOption is discarded here; false comes back only when SetOption
			// throws, true otherwise.
			try
			{
				SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_PROXY_ADDRESS, address, !m_ismRegisterInProgress);
			}
			catch
			{
				return false;
			}

			return true;
		}
		public int GetProxySvrPort()
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			// Convert.ToInt32 turns a null option into 0, but an empty or non-numeric string
			// throws FormatException, and nothing here catches it.
			int port = Convert.ToInt32(SyncInfo.Instance.P2PProcessor.GetOption(SyncInfo.INI_NODE_PROXY_PORT, !m_ismRegisterInProgress));

			return port;
		}
		public bool SetProxySvrPort(int proxyPort)
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			try
			{
				// The port is stored as decimal text, so 8080 becomes "8080"; as with the address
				// setter, only an exception yields false.
				SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_PROXY_PORT, proxyPort.ToString(), !m_ismRegisterInProgress);
			}
			catch
			{
				return false;
			}

			return true;
		}
		public string GetProxyType()
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			// The type is returned exactly as stored; no default is substituted when it is empty.
			string str = SyncInfo.Instance.P2PProcessor.GetOption(SyncInfo.INI_NODE_PROXY_TYPE, !m_ismRegisterInProgress);

			return str;
		}
		public bool SetProxyType(string proxyType)
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			try
			{
				SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_PROXY_TYPE, proxyType, !m_ismRegisterInProgress);
			}
			catch
			{
				return false;
			}

			return true;
		}
		public bool SetServerPort(string serverPort)
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			// Unlike the proxy setters, the server port arrives as text and SetOption's own result
			// is returned.
			return SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_SERVER_PORT, serverPort, !m_ismRegisterInProgress);
		}
		public bool GetStoreAndForward()
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			string str = SyncInfo.Instance.P2PProcessor.GetOption(SyncInfo.INI_NODE_STORE_ENABLED, !m_ismRegisterInProgress);
			// Store-and-forward also defaults to on when the stored value is empty.
			if (str == string.Empty || str == SyncInfo.INI_VALUE_TRUE) return true;
			return false;
		}
		public bool SetStoreAndForward(bool enable)
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			if (enable) return SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_STORE_ENABLED, SyncInfo.INI_VALUE_TRUE, !m_ismRegisterInProgress);
			return SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_STORE_ENABLED, SyncInfo.INI_VALUE_FALSE, !m_ismRegisterInProgress);
		}
		public int GetNumberConnections()
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			string str = SyncInfo.Instance.P2PProcessor.GetOption(SyncInfo.INI_NODE_NUM_CONS, !m_ismRegisterInProgress);
			// An empty option means 5 connections; otherwise int.Parse is used, which throws on
			// non-numeric text.
			if (str == string.Empty) return 5;
			return int.Parse(str);
		}
		public bool SetNumberConnections(int num)
		{
			// Counts outside 1..10 are refused before any option is touched, so 0 or 11 returns
			// false and writes nothing.
			if (num < 1 || num > 10) return false;
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			return SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_NUM_CONS, num.ToString(), !m_ismRegisterInProgress);
		}
		public string GetPeerListeningPort()
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			return SyncInfo.Instance.P2PProcessor.GetOption(SyncInfo.INI_NODE_LISTENING_PORT, !m_ismRegisterInProgress);
		}
		public bool SetPeerListeningPort(string port)
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			return SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_LISTENING_PORT, port, !m_ismRegisterInProgress);
		}
		public bool SetAutoChangePort(bool autoChange)
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			if (autoChange) return SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_PORT_AUTOCHANGE, SyncInfo.INI_VALUE_TRUE, !m_ismRegisterInProgress);
			return SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_PORT_AUTOCHANGE, SyncInfo.INI_VALUE_FALSE, !m_ismRegisterInProgress);
		}
		public bool GetAutoChangePort()
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			string str = SyncInfo.Instance.P2PProcessor.GetOption(SyncInfo.INI_NODE_PORT_AUTOCHANGE, !m_ismRegisterInProgress);
			// Auto port change also reads an empty value as enabled.
			if (str == string.Empty || str == SyncInfo.INI_VALUE_TRUE) return true;
			return false;
		}
		public bool SetDisableShellUITeamFunctions(bool disableTeamFuncs)
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			if (disableTeamFuncs) return SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_DISABLE_SHELLUI_TEAMFUNCS, SyncInfo.INI_VALUE_TRUE, !m_ismRegisterInProgress);
			return SyncInfo.Instance.P2PProcessor.SetOption(SyncInfo.INI_NODE_DISABLE_SHELLUI_TEAMFUNCS, SyncInfo.INI_VALUE_FALSE, !m_ismRegisterInProgress);
		}
		public bool GetDisableShellUITeamFunctions()
		{
			if (SyncInfo.Instance.P2PProcessor.Options.Count == 0) SyncInfo.Instance.P2PProcessor.SetDefaultOptions(false, m_isFreeEdition);

			string str = SyncInfo.Instance.P2PProcessor.GetOption(SyncInfo.INI_NODE_DISABLE_SHELLUI_TEAMFUNCS, !m_ismRegisterInProgress);
			// Unlike the other boolean getters, an empty value reads as false here: only an exact
			// INI_VALUE_TRUE enables the setting.
			if (str == SyncInfo.INI_VALUE_TRUE) return true;
			return false;
		}
		
		
		// Manipulate own account
		public string GetAdditionalEmails()
		{
			// Passed straight to the processor, without the lazy default-options load the option
			// accessors use.
			return(SyncInfo.Instance.P2PProcessor.GetAdditionalEmails());
		}
		public bool SetAdditionalEmails(string addresses)
		{
			return(SyncInfo.Instance.P2PProcessor.SetAdditionalEmails(addresses));
		}
		public ArrayList GetOwnUsedEmails()
		{
			// Collects the distinct, lower-cased addresses this installation is known under,
			// across both network lists.
			ArrayList usedEmailAddresses = new ArrayList();
			
			if (SyncInfo.Instance.FSNetworks != null)
			{
				// Each list is enumerated under its SyncRoot, so other code taking the same lock
				// cannot change membership mid-loop.
				lock(SyncInfo.Instance.FSNetworks.SyncRoot)
				{
					foreach (FSNetwork fsNetwork in SyncInfo.Instance.FSNetworks)
					{
						// A FatSync network can only be joined anonymously by an invitation to an e-mail address
						if (fsNetwork.Status == NetworkStatus.NotJoined)
						{
							// A network not yet joined has no peers to inspect, so the address its
							// invitation went to is taken and the peers loop is skipped.
							string email = fsNetwork.InvitedEmail.ToLower();
							if (email != string.Empty && !usedEmailAddresses.Contains(email)) usedEmailAddresses.Add(email);
							continue;
						}
                        
						foreach (SNNetworkPeer peer in fsNetwork.Peers)
						{
							string email = peer.InvitedEmail.ToLower();
							// In joined networks only the peer entry whose PeerID matches this
							// peer contributes; lower-casing before Contains makes "A@x" and "a@x"
							// one entry.
							if (email != string.Empty && peer.PeerID == SyncInfo.Instance.ThisPeer.PeerID && !usedEmailAddresses.Contains(email)) usedEmailAddresses.Add(email);
						}
					}
				}
			}

			// The second network list follows the same rules as the first.
			if (SyncInfo.Instance.OLNetworks != null)
			{
				lock(SyncInfo.Instance.OLNetworks.SyncRoot)
				{
					foreach(OLNetwork ln in SyncInfo.Instance.OLNetworks)
					{
						// A FatSync network can only be joined anonymously by an invitation to an e-mail address
						if (ln.Status == NetworkStatus.NotJoined)
						{
							string email = ln.InvitedEmail.ToLower();
							if (email != string.Empty && !usedEmailAddresses.Contains(email)) usedEmailAddresses.Add(email);
							continue;
						}
						
						foreach (SNNetworkPeer peer in ln.Peers)
						{
							string email = peer.InvitedEmail.ToLower();
							if (email != string.Empty && peer.PeerID == SyncInfo.Instance.ThisPeer.PeerID && !usedEmailAddresses.Contains(email)) usedEmailAddresses.Add(email);
						}
					}
				}
			}
			
			return usedEmailAddresses;
		}
        
		public ArrayList GetReceivedInvitations()
		{
			// The processor's list is returned unchanged, unlike GetSentInvitations, which
			// converts each entry.
			return(SyncInfo.Instance.P2PProcessor.GetReceivedInvitations());
		}
		public ArrayList GetSentInvitations()
		{
			ArrayList sentInvitations = new ArrayList();
			// Check server
			ArrayList serverSent = SyncInfo.Instance.P2PProcessor.GetSentInvitations();

			// Each server invitation is copied into a GuiCacheInvitation carrying team name, host
			// name, recipient and custom data; other fields are dropped. An empty server list
			// gives an empty result.
			foreach (P2PProcessor.Invitation invitation in serverSent)
			{
				GuiCacheInvitation invitationTemp = new GuiCacheInvitation(invitation.TeamName, invitation.HostName, invitation.RecipientEmail, invitation.CustomData);
				sentInvitations.Add(invitationTemp);
			}

			return sentInvitations;
		}
		public bool RemoveSentInvitation(string networkId, string recipientEmail)
		{
			try
			{
				// The id is looked up among the first network kind, then the second, and the first
				// match's P2PTeamID goes to the server. No match returns false, and any exception
				// is logged and turned into false.
				FSNetwork fsNetwork = SyncInfo.Instance.GetFSNetworkByID(networkId);
				if (fsNetwork != null) return SyncInfo.Instance.P2PProcessor.RemoveSentInvitation(fsNetwork.P2PTeamID, recipientEmail);

				OLNetwork olNetwork = SyncInfo.Instance.GetOLNetworkByID(networkId);
				if (olNetwork != null) return SyncInfo.Instance.P2PProcessor.RemoveSentInvitation(olNetwork.P2PTeamID, recipientEmail);
				return false;
			}
			catch (Exception e)
			{
				SyncInfo.Instance.InfoLog.Write("xRemoveSentInvitation failed: " + e.ToString(), true);
				return false;
			}
		}
		
		// Check if an account is valid
		public bool IsValidAccount(string eMail, string passWord, out bool serverAvailable)
		{
			// The outputs start pessimistic, so an exception leaves serverAvailable false and the
			// account reported invalid.
			serverAvailable = false;
			bool isValid = false;

			try
			{
				isValid = SyncInfo.Instance.P2PProcessor.SCNIsValidAccount(eMail, passWord);
				// HandleError's continue flag becomes serverAvailable. An InvalidUser error
				// therefore shows a dialog and still yields serverAvailable true with isValid
				// false, while NoNetwork yields serverAvailable false.
				serverAvailable = HandleError(SyncInfo.Instance.P2PProcessor.Error, false, false);
			}
			catch (Exception e)
			{
				SyncInfo.Instance.InfoLog.Write("xFailure in IsValidAccount: " + e.ToString(), true);
			}

			return isValid;
		}
		public bool DoesAccountExists(string eMail, out bool serverAvailable)
		{
			// Counts the half-second sleeps while the processor is still unset.
			int noLoops = 0;
			serverAvailable = false;
			bool doesUserExist = false;
			try
			{
				SyncInfo.Instance.InfoLog.WriteTrace("Checking if account exists at server...", false);

				// Wait for the processor, stop waiting after 360 attempts of half a second
				while (SyncInfo.Instance.P2PProcessor == null)
				{
					System.Threading.Thread.Sleep(500);
					noLoops++;

					// Once the count passes 360, that is after 361 sleeps of 500 ms or roughly 180
					// seconds, a fatal-error message box is shown and the process ends with exit
					// code 100.
					if (noLoops > 360)
					{
						SyncInfo.Instance.InfoLog.Write("Failure contacting server for 15 minutes, stop waiting.", true);
						String tStr = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_FatalError) + ". " + SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_ReportProblemToSupport);
						System.Windows.Forms.MessageBox.Show(tStr, SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_Attention), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
						System.Environment.Exit(100);
					}
				}

				// suppressInvalidUser is true here, so an InvalidUser error produces neither a log
				// line nor a dialog; serverAvailable comes from HandleError's continue flag.
				doesUserExist = SyncInfo.Instance.P2PProcessor.SCNDoesUserExist(eMail);
				serverAvailable = HandleError(SyncInfo.Instance.P2PProcessor.Error, true, false);
			}
			catch (Exception innerE)
			{
				SyncInfo.Instance.InfoLog.Write("Failure checking if account exists: " + innerE.ToString(), true);
			}

			return doesUserExist;
		}
        
		// Get account info and verify the username and password
		public string GetAccountInfo2(string eMail, string passWord, out bool serverAvailable, out StringCollection devices, out string ownUserName, out StringCollection macAdresses, bool suppressError10)
		{
			// All outputs are set before the server call, so if anything throws callers get empty
			// collections, "Unknown" as the user name and serverAvailable false.
			string accountInfo = string.Empty;
			devices = new StringCollection();
			macAdresses = new StringCollection();
			serverAvailable = false;
			ownUserName = "Unknown";

			try
			{
                SyncInfo.Instance.InfoLog.WriteTrace("Retreiving account info from server...", false);

				accountInfo = SyncInfo.Instance.P2PProcessor.SCNGetAccountInfo2(eMail, passWord);
				// suppressError10 is handed to HandleError as its suppressInvalidUser argument.
				serverAvailable = HandleError(SyncInfo.Instance.P2PProcessor.Error, suppressError10, false);

				// The raw XML is returned even if parsing below fails; the catch logs the failure
				// and the outputs keep whatever was collected before it.
				if (accountInfo.Length > 0)
				{
					// Load xml into XmlDocument object
					XmlDocument accountInfoDocument = new XmlDocument();
					// A null resolver stops LoadXml from fetching external entities or DTDs
					// referenced in the server's XML.
					accountInfoDocument.XmlResolver = null;
					accountInfoDocument.LoadXml(accountInfo);

					// Get needed info
					foreach (XmlNode nodeAccountInfoItems in accountInfoDocument.DocumentElement.ChildNodes)
					{
						// A top-level user node with a non-empty name sets ownUserName; when
						// several exist, the last one wins.
						if (nodeAccountInfoItems.Name == SyncInfo.XML_ACCOUNTINFO_USER && nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_NAME).Value.Length > 0)
						{
							ownUserName = nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_NAME).Value;
						}
						else if (nodeAccountInfoItems.Name == SyncInfo.XML_ACCOUNTINFO_PEER)
						{
							// Every peer node adds exactly one entry to devices and one to
							// macAdresses, using an empty string for a missing attribute. Both
							// collections therefore stay index-aligned: devices[i] and
							// macAdresses[i] describe the same peer.
							if (nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_NAME) != null)
							{
								devices.Add(nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_NAME).Value);
							}
							else
							{
								devices.Add(string.Empty);
							}

							if (nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_MACADDRESS) != null)
							{
								// MAC addresses are lower-cased here; device names keep their
								// case.
								macAdresses.Add(nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_MACADDRESS).Value.ToLower());
							}
							else
							{
								macAdresses.Add(string.Empty);
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				SyncInfo.Instance.InfoLog.Write("Failure connecting to server to retreive account information " + e.ToString(), true);
			}

			return accountInfo;
		}
		public string GetAccountInfo(out bool serverAvailable, out Hashtable ownDevices, out string ownUserName, bool suppressNoConnectionDialog)
		{
			string accountInfo	= string.Empty;
			ownDevices			= new Hashtable();
			serverAvailable		= false;
			ownUserName			= "Unknown";

			try
			{
				serverAvailable = false;
				// The false argument requests the non-complete account info;
				// GetInfoAboutInvitation passes its complete flag in the same position.
				accountInfo = SyncInfo.Instance.P2PProcessor.SCNGetAccountInfo(false);
				// Invalid-user errors are not suppressed here; only the no-connection dialog can
				// be switched off by the caller.
				serverAvailable = HandleError(SyncInfo.Instance.P2PProcessor.Error, false, suppressNoConnectionDialog);

				if (accountInfo.Length > 0)
				{
					// Load xml into XmlDocument object
					XmlDocument accountInfoDocument = new XmlDocument();
					accountInfoDocument.XmlResolver = null;
					accountInfoDocument.LoadXml(accountInfo);

					// Get needed info
					foreach (XmlNode nodeAccountInfoItems in accountInfoDocument.DocumentElement.ChildNodes)
					{
						if (nodeAccountInfoItems.Name == SyncInfo.XML_ACCOUNTINFO_USER && nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_NAME).Value.Length > 0)
						{
							ownUserName = nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_NAME).Value;
						}
						else if (nodeAccountInfoItems.Name == SyncInfo.XML_ACCOUNTINFO_PEER)
						{
							// Own devices are keyed by the peer id attribute, with the name as the
							// value. Hashtable.Add throws on a repeated id, and .Value throws on a
							// missing attribute; either ends parsing in the catch below with the
							// table partly filled.
							ownDevices.Add(nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_PEERID).Value, nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_NAME).Value);
						}
					}
				}
			}
			catch (Exception e)
			{
				SyncInfo.Instance.InfoLog.Write("Failure connecting to server to retreive account information " + e.ToString(), true);
			}

			return accountInfo;
		} // Get account info
        
		// Returns string with teams xml
		public string GetInfoAboutInvitation(string networkName, string networkID, bool complete, out bool serverAvailable, out string numPeers, out ArrayList users, out string numMobilePeers)
		{
			// teamToReturn stays empty when no node matches, which is how a caller can tell that
			// nothing was found.
			string accountInfo	= string.Empty;
			string teamToReturn	= string.Empty;
			serverAvailable		= false;
			numPeers			= string.Empty;
			numMobilePeers		= string.Empty;
			users				= new ArrayList();

			try
			{
				serverAvailable = false;
				// The complete flag goes to the server call and also decides below whether user
				// e-mails are collected.
				accountInfo = SyncInfo.Instance.P2PProcessor.SCNGetAccountInfo(complete);
				// Both the invalid-user and the no-connection dialogs are suppressed for this
				// call; other error codes can still show their message boxes.
				serverAvailable = HandleError(SyncInfo.Instance.P2PProcessor.Error, true, true);
				if (accountInfo.Length > 0)
				{
					// Load xml into XmlDocument object
					XmlDocument accountInfoDocument = new XmlDocument();
					accountInfoDocument.XmlResolver = null;
					accountInfoDocument.LoadXml(accountInfo);

					// Get needed info
					bool found = false;
					foreach (XmlNode nodeAccountInfoItems in accountInfoDocument.DocumentElement.ChildNodes)
					{
						// Sent-invitation nodes match when their team custom data equals
						// networkName, INVITATION_SEPERATOR and networkID joined; name "Docs" with
						// id "7" matches only the string built from "Docs", the separator and "7".
						// The first match wins and stops the scan.
						if (nodeAccountInfoItems.Name == SyncInfo.XML_ACCOUNTINFO_SENT_INVITATION && nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_TEAMCUSTOMDATA).Value.Length > 0 && nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_TEAMCUSTOMDATA).Value == networkName + SyncInfo.INVITATION_SEPERATOR + networkID)
						{
							teamToReturn = nodeAccountInfoItems.OuterXml;

							// Peer and mobile-peer counts are copied as text when the attributes
							// exist; otherwise they stay empty.
							if (nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_PEERS) != null) numPeers = nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_PEERS).Value;
							if (nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_NUMMOBILEPEERS) != null) numMobilePeers = nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_NUMMOBILEPEERS).Value;

							// Get users
							if (complete && users != null)
							{
								// Only child user nodes that carry an e-mail attribute are added
								// to users.
								foreach (XmlNode userNode in nodeAccountInfoItems.ChildNodes)
								{
									if (userNode.Name == SyncInfo.XML_ACCOUNTINFO_USER && userNode.Attributes.GetNamedItem(SyncInfo.XML_ATTR_EMAIL) != null)
									{
										users.Add(userNode.Attributes.GetNamedItem(SyncInfo.XML_ATTR_EMAIL).Value);
									}
								}
							}
							
							found = true;
							break;
						}
					}

					// When no sent invitation matched, own-team nodes are searched instead,
					// matched on their name attribute against the same name-separator-id string.
					if (!found)
					{
						foreach (XmlNode nodeAccountInfoItems in accountInfoDocument.DocumentElement.ChildNodes)
						{
							if (nodeAccountInfoItems.Name == SyncInfo.XML_ACCOUNTINFO_OWN_TEAM && nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_NAME).Value.Length > 0 && nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_NAME).Value == networkName + SyncInfo.INVITATION_SEPERATOR + networkID)
							{
								teamToReturn = nodeAccountInfoItems.OuterXml;

								if (nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_PEERS) != null) numPeers = nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_PEERS).Value;
								if (nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_NUMMOBILEPEERS) != null) numMobilePeers = nodeAccountInfoItems.Attributes.GetNamedItem(SyncInfo.XML_ATTR_NUMMOBILEPEERS).Value;

								// Get users
								if (complete && users != null)
								{
									foreach (XmlNode userNode in nodeAccountInfoItems.ChildNodes)
									{
										if (userNode.Name == SyncInfo.XML_ACCOUNTINFO_USER && userNode.Attributes.GetNamedItem(SyncInfo.XML_ATTR_EMAIL) != null)
										{
											users.Add(userNode.Attributes.GetNamedItem(SyncInfo.XML_ATTR_EMAIL).Value);
										}
									}
								}
								
								found = true;
								break;
							}
						}

					}
				}
			}
			catch (Exception e)
			{
				SyncInfo.Instance.InfoLog.Write("Failure connecting to server to retreive sent invitation information " + e.ToString(), true);
			}

			// Returns the matched node's OuterXml, or an empty string when nothing matched or an
			// exception occurred.
			return teamToReturn;
		}
        
		// Leave network
		public bool LeaveTeam(string teamName)
		{
			if (SyncInfo.Instance.P2PProcessor != null)
			{
				// P2PConnected(false) must succeed before any server call is made.
				if (!SyncInfo.Instance.P2PConnected(false)) return false;
				
				Team team = SyncInfo.Instance.P2PProcessor.GetTeambyName(teamName);
				// Leaving means asking the server to remove this peer from the team found by name;
				// the request is refused when the team is unknown or this peer's p2pPeerID is
				// still 0.
				if (team != null && SyncInfo.Instance.ThisPeer != null && SyncInfo.Instance.ThisPeer.p2pPeerID != 0) return SyncInfo.Instance.P2PProcessor.SCNRemovePeer(team, SyncInfo.Instance.ThisPeer.p2pPeerID);
				return false;
			}
			else
			{
				return false;
			}
		}
		
		// Register method
		public void Register(SNThisPeer thisPeer)
		{
			// The flags are set before the license check, so option accessors see a registration
			// in progress while login runs.
			m_ismRegisterInProgress = true;
			m_ismRegistered = false;

			if (SyncInfo.Instance.LicenseInfo.IsExpired())
			{
				SyncInfo.Instance.InfoLog.WriteTrace("License has expired, no registration from client", false);
				return;
			}

			SyncInfo.Instance.InfoLog.WriteTrace("Start registration of client...", false);
			// ServerAlreadyConnected counts as success, so calling Register while already logged
			// in still refreshes the cached identity below.
			if (!SyncInfo.Instance.P2PProcessor.SCNLogin() && SyncInfo.Instance.P2PProcessor.Error != ErrorNumber.ServerAlreadyConnected)
			{
				SyncInfo.Instance.InfoLog.Write("Registration failed: " + SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
			}
			else
			{
				SyncInfo.Instance.InfoLog.WriteTrace("Registration succeeded.", false);
			
				m_ismRegistered = true;
				m_peerUniqueID = SyncInfo.Instance.P2PProcessor.PeerUniqueId;
				m_ismUserName = SyncInfo.Instance.P2PProcessor.UserName;
				m_ismEmailAddress = thisPeer.EmailAddress;
				m_ismDeviceName = thisPeer.PeerName;
				// SCNLogin takes no credentials here, so the stored password is emptied and the
				// identity is taken from the processor and the passed peer.
				m_ismPassword = string.Empty;
			}

			m_ismRegisterInProgress = false;
			
			// Options are pushed to the processor after the login attempt, whether or not it
			// succeeded.
			SyncInfo.Instance.P2PProcessor.SetAllOptions(m_isFreeEdition);
		}
		
		// Init method
		public bool Init(bool doNotStart)
		{
			// The processor is created lazily with the config and log paths from the ini data;
			// with doNotStart it is still created, and the method returns before starting it.
			if (SyncInfo.Instance.P2PProcessor == null) 
			{
				SyncInfo.Instance.InfoLog.WriteTrace("IniDir is (config.path): "+SyncInfo.Instance.IniData.ConfigPath+", logDirOfP2P (log.path - p2pfatsync.log):"+SyncInfo.Instance.IniData.LogPath+"\\p2pfatsync.log", false);
				SyncInfo.Instance.P2PProcessor = P2PProcessor.P2PProcessor.GetInstance(SyncInfo.Instance.IniData.ConfigPath, SyncInfo.Instance.IniData.LogPath +@"\p2pfatsync.log", SyncInfo.Instance.Language, SyncInfo.Instance.IniData.SNLogLevel, SyncInfo.Instance.IniData.MaxLogSize, SyncInfo.Instance.InfoLog);
				SyncInfo.Instance.InfoLog.WriteTrace("P2PProcessor instance created OK", false);
			} // If not created
			
			// When already started, or when asked not to start, the method returns true without
			// starting the processor or hooking events.
			if (m_ismStarted || doNotStart) return true;

			// Start P2PProcessor
			if (!SyncInfo.Instance.P2PProcessor.Start())
			{
				SyncInfo.Instance.InfoLog.WriteTrace("Start of P2PProcessor failed.", false);
				// A start failure with no list of missing team folders ends this call: the
				// processor is dropped and false is returned, so a later Init creates a new one.
				if (SyncInfo.Instance.P2PProcessor.NotAvailablePaths == null || SyncInfo.Instance.P2PProcessor.NotAvailablePaths.Count == 0)
				{
					SyncInfo.Instance.InfoLog.Write("StartP2P failed: "+SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
					SyncInfo.Instance.P2PProcessor = null;
					m_ismStarted = false;
					return false;
				}
				
				// Create duplicated hashtable
				Hashtable tempNotAvailablePaths = new Hashtable();
				Hashtable defaultPaths = new Hashtable();
				// Get path for temp folders
				SyncInfo.Instance.InfoLog.WriteTrace("Copy NotAvailablePaths in P2Pprocessor to temp hashtable...", false);
				foreach (System.Collections.DictionaryEntry de in SyncInfo.Instance.P2PProcessor.NotAvailablePaths)
				{
					// A candidate name is the temp path plus the team id, with a counter appended
					// while a directory of that name exists: for id 17, if ...\17 exists, ...\170
					// is tried, then ...\171, and so on.
					string sysTempDir = System.IO.Path.GetTempPath()+"\\"+de.Key.ToString();
					int i = 0;
					// Check if existing
					while (System.IO.Directory.Exists(sysTempDir))
					{
						sysTempDir = System.IO.Path.GetTempPath()+"\\"+de.Key.ToString()+i.ToString();
						i++;
					}
					defaultPaths.Add(de.Key, sysTempDir);
				} // foreach
				
				// Fix problem
				foreach (System.Collections.DictionaryEntry de in SyncInfo.Instance.P2PProcessor.NotAvailablePaths)
				{
					// For each missing folder the user is asked repeatedly until a folder is
					// initialised or they choose to leave it; again set to false marks the leave
					// choice.
					bool again = true;
                    string newPath = string.Empty;
					while (again && newPath == string.Empty)
					{
						// The missing path is shortened to 45 characters for display, and doubled
						// backslashes are collapsed in the message text.
						string tempPath = MiscIO.PathToFit(45, de.Value.ToString());
						string question = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_SyncFolderCanNotBeFound) + "\n" + tempPath +"\n" +SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_SyncFolderNotFoundWarning);
						question = question.Replace(@"\\", @"\");
						System.Windows.Forms.DialogResult dialogResult = SyncInfo.ShowCustomMessageBox(SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_Attention), question, SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_SelectFolder), SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_LeaveSyncFolder), SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_Cancel), System.Windows.Forms.FormStartPosition.CenterParent, true, true, 1);
						// No ends the whole process with exit code 0, Yes opens a folder browser,
						// and any other result means leaving the folder.
						if (dialogResult == System.Windows.Forms.DialogResult.No)
						{
							System.Environment.Exit(0);
						}
						else if (dialogResult == System.Windows.Forms.DialogResult.Yes)
						{
							CustomFolderBrowserDialog fileDialog = new CustomFolderBrowserDialog(SyncInfo.Instance.Language, SyncInfo.Instance.InfoLog, SyncInfo.Instance.IniData.AllowRemovableDrives);
							System.Windows.Forms.DialogResult result = fileDialog.ShowDialog();

							// Cancelling the browser or picking an empty path leaves newPath
							// empty, so the same question is asked again.
							if (result == System.Windows.Forms.DialogResult.OK && fileDialog.SelectedPath != string.Empty)
							{
								newPath = fileDialog.SelectedPath;
								if (System.IO.Directory.Exists(newPath))
								{
									// Init the specified teams
									try
									{
										Team team = SyncInfo.Instance.P2PProcessor.GetTeam((ulong)de.Key);
										bool canInit = false;
										P2PUserRights userRights = P2PUserRights.TEAM_CANNOT_INIT;
										try
										{
											userRights = team.GetRights(SyncInfo.Instance.P2PProcessor.PeerUniqueId);
										}
										catch
										{;}
										// Rights equal to the enum's zero value let this peer
										// initialise, which selects the host role for the path
										// check. If reading the rights throws, TEAM_CANNOT_INIT
										// remains and the client role is used.
										if (userRights == (P2PUserRights)0) canInit = true;
																						
										ErrorIO.ID checkError = ErrorIO.ID.No_Error;
										try
										{
											// If the path check itself throws, No_Error remains
											// and the folder goes on to InitFolder.
											checkError = SyncInfo.Instance.CheckFSPathForFSNetwork(canInit ? Role.Host : Role.Client, newPath, string.Empty, true); // Remote check
										}
										catch{;}
										
										if (checkError != ErrorIO.ID.No_Error)
										{
											SyncInfo.Instance.InfoLog.WriteTrace("Call Init Folder # 2 for team with id " + checkError.ToString(), false);
											System.Windows.Forms.MessageBox.Show(SyncInfo.Instance.Language.TransMsg(ErrorIO.GetErrorTxt(checkError)));
											newPath = string.Empty;
											// continue returns to the while test with newPath
											// emptied, so the question is asked again for this
											// same team.
											continue;
										}

										SyncInfo.Instance.InfoLog.WriteTrace("Call Init Folder # 3 " + newPath + " for " + ((ulong)de.Key).ToString(), false);
										// A failing InitFolder is reported through HandleError and
										// empties newPath, so the question repeats.
										if (!team.InitFolder(newPath))
										{
											HandleError(SyncInfo.Instance.P2PProcessor.Error, false, false);
											SyncInfo.Instance.InfoLog.Write("Call to team.InitFolder failed in Init (P2PState): "+SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
											newPath = string.Empty;
										}
									}
									catch (Exception e)
									{
										SyncInfo.Instance.InfoLog.WriteTrace("Call to team.InitFolder failed in Init (P2PState): " + e.ToString(), true);
										newPath = string.Empty;
									}
								}
								else
								{
									System.Windows.Forms.MessageBox.Show(SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_PathNotFound).Replace("%NAME%", newPath));
									newPath = string.Empty;
								}
							} // If result ok
						} // if dialog result Yes
						else
						{
							again = false;
						}
					} // while
					// Leaving a folder swaps in the precomputed temporary folder; if creating it
					// fails, a message is shown and the process ends with exit code 5.
					if (!again)
					{
						string tempPathString = defaultPaths[de.Key].ToString();
						try
						{
							SyncInfo.Instance.InfoLog.WriteTrace("Now attempting to create temp folder in Init(P2PState): " + tempPathString + " fior team with id " + de.Key.ToString(), false);
							System.IO.Directory.CreateDirectory(tempPathString);
						}
						catch (Exception e)
						{
							System.Windows.Forms.MessageBox.Show(SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_CreateTmpPathError).Replace("%NAME%", tempPathString));
							SyncInfo.Instance.InfoLog.Write("Error, not allowed to create temp folder for "+de.Key.ToString()+": " + e.ToString(), true);
							SyncInfo.Instance.P2PProcessor = null;
							m_ismStarted = false;
							System.Environment.Exit(5);
						}
						tempNotAvailablePaths.Add(de.Key, tempPathString);
					} // if again
				} // foreach

				// Init all the temp folders
				foreach (System.Collections.DictionaryEntry de in tempNotAvailablePaths)
				{
					// Each team the user left is pointed at its temporary folder and stops
					// watching it; any failure here also ends the process with exit code 5.
					ulong teamID = (ulong)de.Key;
					string teamPath = de.Value.ToString();
					Team team = SyncInfo.Instance.P2PProcessor.GetTeam(teamID);
					if (team != null)
					{
						try
						{
							SyncInfo.Instance.InfoLog.WriteTrace("Call Init Folder # 3 "+teamPath+ " for "+de.Key.ToString() , false);
							if (!team.InitFolder(teamPath))
							{
								HandleError(SyncInfo.Instance.P2PProcessor.Error, false, false);
								SyncInfo.Instance.InfoLog.Write("Call to team.InitFolder failed in Init (P2PState): "+SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
								SyncInfo.Instance.P2PProcessor = null;
								m_ismStarted = false;
								System.Environment.Exit(5);
							}
							team.WatchFolder = false;
						}
						catch (Exception e)
						{
							SyncInfo.Instance.InfoLog.WriteTrace("Call to team.InitFolder failed in Init (P2PState): " + e.ToString(), true);
							SyncInfo.Instance.P2PProcessor = null;
							m_ismStarted = false;
							System.Environment.Exit(5);
						}
					} // if not null
				} // foreach
                // Recreate P2PProcessor with new settings
				SyncInfo.Instance.InfoLog.WriteTrace("IniDir is (config.path): "+SyncInfo.Instance.IniData.ConfigPath+", logDirOfP2P (log.path - p2pfatsync.log):"+SyncInfo.Instance.IniData.LogPath+"\\p2pfatsync.log", false);
				// The processor is obtained again through GetInstance before the second Start,
				// with the same arguments as the first creation.
				SyncInfo.Instance.P2PProcessor = P2PProcessor.P2PProcessor.GetInstance(SyncInfo.Instance.IniData.ConfigPath, SyncInfo.Instance.IniData.LogPath+@"\p2pfatsync.log", SyncInfo.Instance.Language, SyncInfo.Instance.IniData.SNLogLevel, SyncInfo.Instance.IniData.MaxLogSize, SyncInfo.Instance.InfoLog);
                SyncInfo.Instance.InfoLog.WriteTrace("P2PProcessor instance created OK", false);

				// Try to start
				SyncInfo.Instance.InfoLog.WriteTrace("Try to start P2PProcessor 2nd time", false);
				// A second start failure drops the processor and returns false without prompting
				// the user again.
				if (!SyncInfo.Instance.P2PProcessor.Start())
				{
					SyncInfo.Instance.InfoLog.Write("StartP2P failed: "+SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
					HandleError(SyncInfo.Instance.P2PProcessor.Error, false, false);
					SyncInfo.Instance.P2PProcessor = null;
					m_ismStarted = false;
					return false;
				}
				else
				{
					m_ismStarted = true;
					// After a successful restart, each team parked in a temporary folder is
					// deleted on the server, and only then is its folder removed. Directory.Delete
					// without recursion removes only an empty folder and throws otherwise, which
					// is logged here.
					foreach (System.Collections.DictionaryEntry de in tempNotAvailablePaths)
					{
						Team team = SyncInfo.Instance.P2PProcessor.GetTeam((ulong)de.Key);
						try
						{
							SyncInfo.Instance.InfoLog.WriteTrace("xCalling SCNDeleteTeam for "+team.ToString()+"...", false);
							if (!SyncInfo.Instance.P2PProcessor.SCNDeleteTeam(team))
							{
								team.WatchFolder = false;
								SyncInfo.Instance.InfoLog.Write("Call to SCNDeleteTeam failed (2) in Init (P2PState): "+SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
								System.Windows.Forms.MessageBox.Show(SyncInfo.Instance.Language.TransMsg((LanguageKeys)455).Replace("%NAME%", de.Value.ToString())); // Could not remove, remove temp folder manually
							}
							else
							{
								SyncInfo.Instance.InfoLog.WriteTrace("Call to SCNDeleteTeam succeeded - now attempting to delete temp folder: " + de.Value.ToString(), false);
								try
								{
									System.IO.Directory.Delete(de.Value.ToString());
								}
								catch (Exception exe)
								{
									SyncInfo.Instance.InfoLog.WriteTrace("Call to delete temp folder failed: " + de.Value.ToString() + ": " + exe.ToString(), true);
								}
							}
						}
						catch (Exception exe)
						{
							team.WatchFolder = false;
							SyncInfo.Instance.InfoLog.Write("Call to SCNDeleteTeam failed (2) in Init (P2PState): "+exe.ToString(), true);
							System.Windows.Forms.MessageBox.Show(SyncInfo.Instance.Language.TransMsg((LanguageKeys)455).Replace("%NAME%", de.Value.ToString())); // Could not remove, remove temp folder manually
						}
					}
				} // if non started
			}
			else
			{
				// The first Start succeeded, so no folder repair was needed.
				m_ismStarted = true;
				SyncInfo.Instance.InfoLog.WriteTrace("P2PProcessor is started.", false);
			}

			// Events are hooked only once the processor is running; RegisterProcessEvents itself
			// guards against hooking twice.
			if (m_ismStarted)
			{
				RegisterProcessEvents();
				return true;
			}
			
			return false;
		} // Init
        
		public void AddEvent(P2PEvent ev)
		{
			lock(m_ArrayListP2PEvents)
			{
				// Only consecutive duplicates are dropped: if IsEqual holds between the two A
				// events, adding A, A, B, A queues A, B, A.
				if (m_ArrayListP2PEvents.Count == 0 || !((P2PEvent)m_ArrayListP2PEvents[m_ArrayListP2PEvents.Count-1]).IsEqual(ev))
				{
					m_ArrayListP2PEvents.Add(ev);
				}
			}
		}

		public P2PEvent GetNextEvent()
		{
			lock(m_ArrayListP2PEvents)
			{
				// Events leave in arrival order; an empty queue returns null immediately instead
				// of waiting.
				if (m_ArrayListP2PEvents.Count == 0) return null;
				P2PEvent ev = (P2PEvent)m_ArrayListP2PEvents[0];
				m_ArrayListP2PEvents.RemoveAt(0);

				return ev;
			}
		}
		public void ClearP2PEvents()
		{
			lock(m_ArrayListP2PEvents)
			{
				if (m_ArrayListP2PEvents != null) m_ArrayListP2PEvents.Clear();
			}
		}

		[CLSCompliant(false)]
		public bool TeamChangedEventExists(ulong teamID)
		{
			lock(m_ArrayListP2PEvents)
			{
				foreach(P2PEvent ev in m_ArrayListP2PEvents)
				{
					// True when any queued TeamChanged event has ID1 equal to teamID; the lock
					// keeps the scan consistent with AddEvent and GetNextEvent.
					if (ev.Type == P2PEvent.EventType.TeamChanged && ev.ID1 == teamID) return true;
				}

				return false;
			}
		}
        
		[CLSCompliant(false)]
		public void RescanTeam(string networkName, ulong p2pTeamID, bool showMessage)
		{
			// m_currentTeam doubles as the busy marker: a non-null value means a rescan is
			// running, and this request is dropped, not queued.
			if (m_currentTeam != null)
			{
				SyncInfo.Instance.InfoLog.WriteTrace("RescanTeam(): Another rescan in progress, abort this one...", false);
				return;
			}
			m_currentTeam = SyncInfo.Instance.P2PProcessor.GetTeam(p2pTeamID);
			if (m_currentTeam == null)
			{
				SyncInfo.Instance.InfoLog.Write("RescanTeam() failed, unable to find local team by ID: "+p2pTeamID.ToString(), true);
				return;
			}
			m_rescanNetworkName		= networkName;
			m_rescanP2PTeamID			= p2pTeamID;
			// Rescan runs synchronously; when it returns, true or false, the marker and rescan
			// fields are reset so the next request can proceed.
			bool res = m_currentTeam.Rescan();
			SyncInfo.Instance.InfoLog.WriteTrace("Result of RescanTeam():"+res.ToString(), false);
			m_currentTeam = null;
			m_rescanNetworkName		= string.Empty;
			m_rescanP2PTeamID			= 0; 
		} // RescanTeam

		public void GetInvitationCountByType(ref int olInvCount, ref int fsInvCount)
		{
			// Both counters are zeroed first, so after a swallowed exception they hold only the
			// invitations counted before it.
			olInvCount = 0;
			fsInvCount = 0;

			// Check for new invitations
			try
			{
				ArrayList tempInvitation = SyncInfo.Instance.P2PState.GetReceivedInvitations();
				if (tempInvitation != null && tempInvitation.Count > 0)
				{
					// Check type of invitation
					foreach (P2PProcessor.Invitation invitation in tempInvitation)
					{
						// The network type is read from each invitation's team custom data.
						BELDADEX.NetworkType netType = SyncInfo.Instance.ExtractNetworkType(invitation.TeamCustomData);
						// Every invitation that is not an Outlook (Integrated) one counts as an FS invitation.
						if (netType == NetworkType.Integrated) olInvCount++;
						else fsInvCount++;
					}
				}
			}
			catch
			{;}
		}
		
		// Register process events
		private void RegisterProcessEvents()
		{
			// The flag makes this a one-time hookup; with no processor the method returns and
			// leaves the flag unset, so a later call can try again.
			if (m_ProcessEventsRegistered || SyncInfo.Instance.P2PProcessor == null) return;
			SyncInfo.Instance.InfoLog.WriteTrace("Register Events...", false);
			// Every handler lives on SyncInfo.Instance, so processor events are dispatched there,
			// not to this class.
			SyncInfo.Instance.P2PProcessor.InvitationReceived += new InvitationReceivedEventHandler(SyncInfo.Instance.P2PProcessor_InvitationReceived);
			SyncInfo.Instance.P2PProcessor.PeerAdded += new PeerAddedEventHandler(SyncInfo.Instance.P2PProcessor_PeerAdded);
			SyncInfo.Instance.P2PProcessor.PeerChanged += new PeerChangedEventHandler(SyncInfo.Instance.P2PProcessor_PeerChanged);
			SyncInfo.Instance.P2PProcessor.PeerDeleted += new PeerDeletedEventHandler(SyncInfo.Instance.P2PProcessor_PeerDeleted);
			SyncInfo.Instance.P2PProcessor.ServerConnected += new ServerConnectedEventHandler(SyncInfo.Instance.P2PProcessor_ServerConnected);
			SyncInfo.Instance.P2PProcessor.ServerDisconnected += new ServerDisconnectedEventHandler(SyncInfo.Instance.P2PProcessor_ServerDisconnected);
			SyncInfo.Instance.P2PProcessor.TeamChanged += new TeamChangedEventHandler(SyncInfo.Instance.P2PProcessor_TeamChanged);
			SyncInfo.Instance.P2PProcessor.TeamDeleted += new TeamDeletedEventHandler(SyncInfo.Instance.P2PProcessor_TeamDeleted);
			SyncInfo.Instance.P2PProcessor.InvitationDeleted += new InvitationDeletedEventHandler(SyncInfo.Instance.P2PProcessor_InvitationDeleted);
			SyncInfo.Instance.P2PProcessor.MessageSent += new MessageSentEventHandler(SyncInfo.Instance.P2PProcessor_MessageSent);
			SyncInfo.Instance.P2PProcessor.MessageReceived += new MessageReceivedEventHandler(SyncInfo.Instance.P2PProcessor_MessageReceived);
			SyncInfo.Instance.P2PProcessor.SyncWarningAdded += new SyncWarningAddedEventHandler(SyncInfo.Instance.P2PProcessor_SyncWarningAdded);
			SyncInfo.Instance.P2PProcessor.SyncWarningDeleted += new SyncWarningDeletedEventHandler(SyncInfo.Instance.P2PProcessor_SyncWarningDeleted);
			SyncInfo.Instance.P2PProcessor.LocalPeerDeleted += new LocalPeerDeletedEventHandler(SyncInfo.Instance.P2PProcessor_LocalPeerDeleted);
			SyncInfo.Instance.P2PProcessor.TeamUnreadChanged += new TeamUnreadChangedEventHandler(SyncInfo.Instance.P2PProcessor_TeamUnreadChanged);
			SyncInfo.Instance.P2PProcessor.ListeningPortChanged += new ListeningPortChangedEventHandler(SyncInfo.Instance.P2PProcessor_ListeningPortChanged);
			SyncInfo.Instance.P2PProcessor.IllegalFileChange += new IllegalFileChangeEventHandler(SyncInfo.Instance.P2PProcessor_IllegalFileChange);
			SyncInfo.Instance.P2PProcessor.NetworkSizeWarning += new NetworkSizeWarningEventHandler(SyncInfo.Instance.P2PProcessor_NetworkSizeWarning);
			SyncInfo.Instance.P2PProcessor.NetworkSizeExceeded += new NetworkSizeExceededEventHandler(SyncInfo.Instance.P2PProcessor_NetworkSizeExceeded);
			
			// After the events are hooked, option values are fetched from the processor for the
			// current edition.
			SyncInfo.Instance.P2PProcessor.GetAllOptions(m_isFreeEdition);
			
			this.m_ProcessEventsRegistered = true;
		}

		[CLSCompliant(false)]
		public bool HandleError(ErrorNumber errorNumber, bool suppressInvalidUser, bool suppressNoConnectionDialog)
		{
			// The result says whether the caller can continue. It is false only for
			// ServerNoConnection, NotEnoughUserDiskSpace, ApplicationDestructed, NoNetwork and
			// SentInvitationDuplicated, and true for every other code, including those reaching
			// default. Several callers store it as serverAvailable.
			bool canContinue = true;
			switch (errorNumber)
			{
				// OK returns at once, with no log line or dialog.
				case ErrorNumber.OK:
					return canContinue;
				case ErrorNumber.DiskFull:
					// disk full
					SyncInfo.Instance.InfoLog.Write(ErrorIO.ID.Disk_full.ToString()+": " + errorNumber.ToString(), true);
					// The dialog result is not read; the box only informs the user.
					System.Windows.Forms.DialogResult diskResult = System.Windows.Forms.MessageBox.Show(SyncInfo.Instance.Language.TransMsg((LanguageKeys)37), SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_Attention));
					break;
				case ErrorNumber.NoWritePermission:
					//not enough rank
					SyncInfo.Instance.InfoLog.Write(ErrorIO.ID.No_Write_permission.ToString()+": " + errorNumber.ToString(), true);
					System.Windows.Forms.DialogResult rankResult = System.Windows.Forms.MessageBox.Show(SyncInfo.Instance.Language.TransMsg((LanguageKeys)38), SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_Attention));
					break;
				// suppressInvalidUser silences both the log line and the dialog, and the return
				// value stays true either way.
				case ErrorNumber.InvalidUser:
					// Invalid user
					if (!suppressInvalidUser)
					{
						SyncInfo.Instance.InfoLog.Write(ErrorIO.ID.Invalid_User.ToString()+": " + errorNumber.ToString(), true);
						System.Windows.Forms.DialogResult invalidResult = System.Windows.Forms.MessageBox.Show(SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_IncorrectEmailPassword), SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_Attention));
					}
					break;
				case ErrorNumber.NoReadPermission:
					//not enough rank
					SyncInfo.Instance.InfoLog.Write(ErrorIO.ID.No_Read_permission.ToString()+": " + errorNumber.ToString(), true);
					System.Windows.Forms.MessageBox.Show(SyncInfo.Instance.Language.TransMsg((LanguageKeys)139), SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_Attention));
					break;
				case ErrorNumber.AlreadyLocked:
					//object is locked
					SyncInfo.Instance.InfoLog.Write(ErrorIO.ID.Is_Locked.ToString()+": " + errorNumber.ToString(), true);
					System.Windows.Forms.MessageBox.Show(SyncInfo.Instance.Language.TransMsg((LanguageKeys)275), SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_Attention));
					break;
				case ErrorNumber.ServerNoConnection:
					// No connection to server
					SyncInfo.Instance.InfoLog.Write(ErrorIO.ID.No_Connection.ToString()+": " + errorNumber.ToString(), true);
					// Connection-type errors show ShowNoConnectionDialog instead of a message box,
					// and the caller can suppress it.
					if (!suppressNoConnectionDialog) SyncInfo.Instance.ShowNoConnectionDialog();
					canContinue = false;
					break;
				case ErrorNumber.NotEnoughSyncDiskSpace:
					// Not enough sync disk space
					SyncInfo.Instance.InfoLog.Write(ErrorIO.ID.Not_enough_Syncdiskspace.ToString()+": " + errorNumber.ToString(), true);
					System.Windows.Forms.MessageBox.Show(SyncInfo.Instance.Language.TransMsg((LanguageKeys)276), SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_Attention));
					break;
				case ErrorNumber.NotEnoughUserDiskSpace:
					// Not enough user disk space
					SyncInfo.Instance.InfoLog.Write(ErrorIO.ID.Not_enough_User_diskspace.ToString()+": " + errorNumber.ToString(), true);
					// This disk-space code is treated like a connection failure: the same optional
					// dialog and the same false return.
					if (!suppressNoConnectionDialog) SyncInfo.Instance.ShowNoConnectionDialog();
					canContinue = false;
					break;
				case ErrorNumber.LocalPeerExists:
					SyncInfo.Instance.InfoLog.Write(ErrorIO.ID.Local_peer_exist.ToString()+": " + errorNumber.ToString(), true);
					System.Windows.Forms.MessageBox.Show(SyncInfo.Instance.Language.TransMsg((LanguageKeys)141), SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_Attention));
					break;
				case ErrorNumber.ApplicationDestructed:
				case ErrorNumber.NoNetwork:
					// Both codes share one branch and log under an ErrorIO.ID cast from a literal.
					SyncInfo.Instance.InfoLog.Write(((ErrorIO.ID)17).ToString()+": " + errorNumber.ToString(), true);
					if (!suppressNoConnectionDialog) SyncInfo.Instance.ShowNoConnectionDialog();
					canContinue = false;
					break;
				// Duplicated sent invitations show nothing but still return false.
				case ErrorNumber.SentInvitationDuplicated:
					// Don't show
					canContinue = false;
					break;
				default:
					// Any other code shows the translated registration-failure text with the
					// processor's description, then returns true.
					System.Windows.Forms.MessageBox.Show(SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_FailedToRegisterNewUser)+": "+SyncInfo.Instance.P2PProcessor.ErrorDescription);
					SyncInfo.Instance.InfoLog.Write("HandleError() unknown error: "+SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
					break;
			} // switch

			return canContinue;
		}

		public bool IsRegistered
		{
			get{ return m_ismRegistered;}
			set{ m_ismRegistered = value;}
		}

		public bool RegisterInProgress {get{return m_ismRegisterInProgress;}}
		public bool IsStarted {get{return m_ismStarted;}}
		/// <summary>
		/// Returns false when there is no processor instead of throwing; GetErrorDescription and
		/// GetCurrentServerConnType read the processor without that check.
		/// </summary>
		public bool IsConnected {get{return SyncInfo.Instance.P2PProcessor != null && SyncInfo.Instance.P2PProcessor.IsConnected;}}
		public string GetErrorDescription()		{return SyncInfo.Instance.P2PProcessor.ErrorDescription;}
		public CurrentConnectionType GetCurrentServerConnType()
		{
			// None and Direct map one to one; every other processor connection type is reported as
			// ViaProxy.
			if (SyncInfo.Instance.P2PProcessor.CurrentConnectionType == P2PProcessor.ConnectionType.None) return CurrentConnectionType.None;
			else if (SyncInfo.Instance.P2PProcessor.CurrentConnectionType == P2PProcessor.ConnectionType.Direct) return CurrentConnectionType.Direct;
			return CurrentConnectionType.ViaProxy;
		}

		/// <summary>
		/// Identity cached by RegisterNewUser or Register; Register empties the password.
		/// </summary>
		private string m_ismEmailAddress;
		private string m_ismUserName;
		private string m_ismDeviceName;
		private string m_ismPassword;
		[CLSCompliant(false)]
		public ulong OwnPeerID {get{return m_peerUniqueID;}}

		/// <summary>
		/// Set by a successful account creation or login, and writable from outside through
		/// IsRegistered.
		/// </summary>
		private bool m_ismRegistered;
		/// <summary>
		/// True after a successful Start in Init; reset to false whenever Init drops the processor.
		/// </summary>
		private bool m_ismStarted;
		/// <summary>
		/// True while RegisterNewUser or Register runs; the option accessors pass its negation to
		/// the processor.
		/// </summary>
		private bool m_ismRegisterInProgress;
		/// <summary>
		/// Set from the processor's PeerUniqueId after a successful account creation or login, and
		/// 0 before that.
		/// </summary>
		private ulong m_peerUniqueID;
		private bool m_isFreeEdition	= false;

		/// <summary>
		/// These hold the network name and team id only while RescanTeam runs; afterwards they are
		/// reset to empty and 0.
		/// </summary>
		private string m_rescanNetworkName = string.Empty;
		private ulong m_rescanP2PTeamID = 0;
		/// <summary>
		/// Non-null only while a rescan runs, and used as the busy marker in RescanTeam.
		/// </summary>
		private P2PProcessor.Team m_currentTeam = null;
		
		/// <summary>
		/// First-in, first-out queue of processor events; every method that touches it locks on the
		/// list itself.
		/// </summary>
		private ArrayList m_ArrayListP2PEvents = null;
		/// <summary>
		/// Set once RegisterProcessEvents has attached the handlers, so they are never attached
		/// twice.
		/// </summary>
		private bool m_ProcessEventsRegistered = false;
	}
}
