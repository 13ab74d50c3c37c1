using BELDADEX;

using BELLEBEX;

using BELVITOR;

namespace SYDERAInterface
{
	/// <summary>
	/// Thin facade over LicenseInfo and LicenseLogic for the screens. Apart from
	/// ConnectionIsOnline, every member dereferences license or logic, so InitLicense must run
	/// before any of them is used.
	/// </summary>
	public class LicenseWrapper
	{
		#region Private Fields

		private LicenseInfo license;
		private LicenseLogic logic;
		#endregion

		#region LicenseWrapper Constructor

		public LicenseWrapper()
		{
		}

		#endregion

		/// <summary>
		/// Initialises the licence  -  if already activated or if prgramm starts with "syncnow.exe -start"
		/// </summary>
		public void InitLicense()
		{
			// Both objects are rebuilt on every call, so calling InitLicense again throws away any
			// state held by the previous LicenseLogic.
			license = new LicenseInfo(SyncInfo.Instance.IniData.ConfigPath);
			logic = new LicenseLogic(license);
		}

		/// <summary>
		/// Is called at startup in MainForm Constructor. 
		/// Returns the LicenseDialogType which has to be shown
		/// </summary>
		/// <returns>Which license dialog type to open at startup</returns>
		public LicenseDialogType DialogTypeAtStartup(string strAction, bool firstStart)
		{
			return logic.DialogTypeAtStartup(strAction, firstStart);
		}

		/// <summary>
		/// Activate by key in keyType.Edition
		/// Sets the license, checks limit and shows the infoDlg if exceeded
		/// </summary>
		/// <param name="key"></param>
		/// <returns>No error, NoConnection, KeyNotFound, InvalidKeyFormat, Demo or UnknownNetworkError</returns>
		public ErrorIO.ID ActivateKey(string key)
		{
			// Overwritten by the out argument of Activate; the initial value is never read.
			bool isOnline = true;

			GUIInterface.Instance.GuiLog.WriteTrace("Activating key in online mode...", false);

			int errID = license.Activate(key, SyncInfo.Instance.ThisPeer.EmailAddress, SyncInfo.Instance.ThisPeer.PeerName,
				SyncInfo.Instance.ThisPeer.p2pPeerID,
				GUIInterface.Instance.Language.GetActiveLanguageShort(), out isOnline);
			// Offline is checked before the error code, so an offline attempt always reports
			// NoConnection and shows the dialog, whatever errID holds.
			if (!isOnline)
			{
				SyncInfo.Instance.ShowNoConnectionDialog();
				return ErrorIO.ID.NoConnection;
			}
			else if (errID == 0)
			{
				// Logs in only after a successful activation, and only when not already connected.
				if (!SyncInfo.Instance.P2PState.IsConnected)
				{
					SyncInfo.Instance.LogIn();
				}
				// The edition must be copied into logic before the checks below, because they run
				// against logic's own copy and not against the licence.
				logic.Edition = license.CurrentEdition;
				logic.CheckLicenseRestrictions();
				logic.CheckForShowLicense();

				return ErrorIO.ID.NoError;
			}
			else
			{
				// The raw code is logged here because the switch below folds several codes into
				// UnknownNetworkError.
				GUIInterface.Instance.GuiLog.Write(@"Activating key online failed: " + errID.ToString(), true);
				switch (errID)
				{
					// -2, -1, 3, 4 and 5 all map to the same result as unlisted codes, so the
					// screens cannot tell them apart.
					case -2:
					case -1:
					case 3:
					case 4:
					case 5:
						return ErrorIO.ID.UnknownNetworkError;
					case 1:
						return ErrorIO.ID.KeyNotFound;
					case 2:
						return ErrorIO.ID.InvalidKeyFormat;
					case 6:
						// The caller gets Demo here with no success path run, so logic.Edition is
						// left unchanged.
						return ErrorIO.ID.Demo;
					default:
						return ErrorIO.ID.UnknownNetworkError;
				}
			}
		}

		public void ConnectionIsOnline()
		{
			// Called on connection events, which can arrive before InitLicense, so a missing
			// licence is skipped.
			if (license == null)
				return;
			license.SaveLicenseToPeers();
		}


		#region Limits Functions

		/// <summary>
		/// Returns the number of peers (in total) in the invited network
		/// </summary>
		/// <param name="networkName"></param>
		/// <param name="networkID"></param>
		/// <param name="complete">Also returns the members which are not registered (this option seems slow)</param>
		/// <param name="users">Returns an array of users</param>
		/// <returns>Number of members</returns>
		public int PeersOfInvitedNetwork(string networkName, string networkID, bool complete,
			out System.Collections.ArrayList users)
		{
			return logic.PeersOfInvitedNetwork(networkName, networkID, complete, out users);
		}

		/// <summary>
		/// Returns the number of folders in the invited network
		/// </summary>
		/// <param name="networkName"></param>
		/// <param name="networkID"></param>
		/// <returns></returns>
		public int FoldersOfInvitedNetwork(string networkName, string networkID)
		{
			return logic.FoldersOfInvitedNetwork(networkName, networkID);
		}

		/// <summary>
		/// Returns the number of peers in the online network
		/// </summary>
		/// <param name="networkID"></param>
		/// <returns></returns>
		public int PeersOfOLNetwork(string networkID)
		{
			return logic.PeersOfOLNetwork(networkID);
		}

		public int MobilePeersOfOLNetwork(string networkID)
		{
			return logic.MobilePeersOfOLNetwork(networkID);
		}

		public int NotMobilePeersOfOLNetwork(string networkID)
		{
			return logic.NotMobilePeersOfOLNetwork(networkID);
		}

		/// <summary>
		/// Returns the number of peers in the online network
		/// </summary>
		/// <param name="networkID"></param>
		/// <returns></returns>
		public int PeersOfFSNetwork(string networkID)
		{
			return logic.PeersOfFSNetwork(networkID);
		}

		public int MobilePeersOfFSNetwork(string networkID)
		{
			return logic.MobilePeersOfFSNetwork(networkID);
		}

		public int NotMobilePeersOfFSNetwork(string networkID)
		{
			return logic.NotMobilePeersOfFSNetwork(networkID);
		}

		#endregion

		#region Some getters

		/// <summary>
		/// Returns the date when the license expires (expiry date) or an empty string if it's unlimited time
		/// </summary>
		/// <returns>DateString or empty string</returns>
		public string ExpiresOn()
		{
			// Only the exact spellings "never" and "Never" count as unlimited; other casings go on
			// to be parsed as a date.
			if (license.ExpiresOn == "never" || license.ExpiresOn == "Never")
				return string.Empty;
			else if (license.ExpiresOn == string.Empty)
				return string.Empty;
			else
				return DateIO.ConvertStringtoDate2(license.ExpiresOn).ToString("d");
		}

		public LicenseInfo LicenseInfo
		{
			get { return license; }
		}

		public LicenseLogic LicenseLogic
		{
			get { return logic; }
		}

		public int DaysTrialExpiresAfter
		{
			get { return license.CurrentEdition.DaysTrialExpiresAfter; }
		}

		public bool LicenseLimitsExceeded
		{
			get { return logic.LicenseLimitsExceeded; }
		}

		public string LicenseExceededReason
		{
			// Reuses the small exceeded-licence dialog text as the reason string.
			get { return logic.GetLicenseText(LicenseDialogType.LicenseExceededSmall); }
		}

		public bool IsExceeded
		{
			get { return logic.IsExceeded; }
		}

		public int ExistingOLNetworks
		{
			get { return logic.ExistingOLNetworks(); }
		}
		public int ExistingFSNetworks
		{
			get { return logic.ExistingFSNetworks(); }
		}

		public int ExistingOLFolders
		{
			get { return logic.ExistingOLFolders(); }
		}

		public int MaxOLFolders
		{
			get { return logic.MaxOLFolders; }
		}
		public int MaxOLPeers
		{
			get { return logic.MaxOLPeers; }
		}
		public int MaxOLNetworks
		{
			get { return logic.MaxOLNetworks; }
		}
		public int MaxFSFolders
		{
			get { return logic.MaxFSFolders; }
		}
		public int MaxFSPeers
		{
			get { return logic.MaxFSPeers; }
		}
		public int MaxFSNetworks
		{
			get { return logic.MaxFSNetworks; }
		}

		public string EditionName
		{
			get { return license.CurrentEdition.Name; }
		}
		/// <summary>
		/// IsPerpetual and IsTimeLimited test separate DurationType values, so both can be false
		/// for another duration type.
		/// </summary>
		public bool IsPerpetual
		{
			get { return license.CurrentEdition.DurationType == DurationType.Perpetual; }
		}
		public int Length
		{
			get { return license.CurrentEdition.Length; }
		}
		public bool IsTrial
		{
			get { return license.IsTrial; }
		}
		public bool IsTimeLimited
		{
			get { return license.CurrentEdition.DurationType == DurationType.Limited; }
		}


		public bool IsManager
		{
			get { return license.IsManager; }
		}
		public bool IsBusiness
		{
			get { return license.IsBusiness; }
		}
		public bool IsPersonal
		{
			get { return license.IsPersonal; }
		}
		public bool IsVelvaTro
		{
			get { return license.IsVelvaTro; }
		}
		public bool IsChip
		{
			get { return license.IsChip; }
		}
		public bool IsGarreLix
		{
			get { return license.IsGarreLix; }
		}
		public bool IsCt
		{
			get { return license.IsCt; }
		}
		public bool IsCtKoll
		{
			get { return license.IsCtKoll; }
		}
		public bool IsComputerHoy
		{
			get { return license.CurrentEdition.Type == EditionType.ComputerHoyEdition; }
		}
		public bool IsPCPraxis
		{
			get { return license.CurrentEdition.Type == EditionType.PCPraxis; }
		}

		public bool AdminAllowed
		{
			get { return license.AdminAllowed; }
		}

		public object[] GetInvitableRoles()
		{
			return license.GetInvitableRoles();
		}
		public object[] GetManageRoles()
		{
			return license.GetManageRoles();
		}

		public string LicenseKey
		{
			get { return license.LicenseKey; }
		}

		public bool IsFree
		{
			get { return license.IsFree; }
		}
		public bool IsHome
		{
			get { return license.IsHome; }
		}
		public bool IsPro
		{
			get { return license.IsPro; }
		}

		public bool IsSpecial
		{
			get { return license.IsSpecial; }
		}

		public bool IsFileSharing
		{
			get { return license.IsFileSharing; }
		}

		public string Description
		{
			get { return license.Description; }
		}

		public bool IsUpgradePossible
		{
			get { return license.IsUpgradePossible(); }
		}

		/// <summary>
		/// Returns how many days the license will still be valid. Returns -1 if unlimited time.
		/// </summary>
		/// <returns></returns>
		public int DaysLeft
		{
			// Per the summary, -1 stands for unlimited time; check for it before doing date
			// arithmetic with the result.
			get { return license.DaysLeft(); }
		}
		/// <summary>
		/// If the linsence is the wrong or old edition, this string returns the error
		/// </summary>
		public string WrongEdition
		{
			get { return license.WrongEdition; }
		}

		public string UpgradeURL
		{
			get { return license.UpgradeURL; }
		}
		public string DownloadURL
		{
			get { return license.DownloadURL; }
		}
		public string FaqURL
		{
			get { return license.FaqURL; }
		}
		#endregion
	}
}
