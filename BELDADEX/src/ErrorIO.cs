using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace BELDADEX
{
	/// <summary>
	/// Error numbers of the program, the texts shown for them, the numbered log texts, and the mapping of
	/// Outlook (MAPI) COM errors onto the OL* exceptions.
	/// </summary>
	public sealed class ErrorIO
	{
		/// <summary>
		/// Error numbers. The "no error" spellings the parts use are all 0. The values of LicenseActivation,
		/// UserStopAppEvent and UserStopGuiRequest are also the program's exit codes.
		/// </summary>
		public enum ID
		{
			NoError = 0,
			NO_ERROR = NoError,
			No_Error = NoError,
			OkNoError = NoError,
			OK = NoError,
			_0_OK = NoError,
			None = NoError,

			Exception = 1,
			LicenseActivation = 2,
			UserStopAppEvent = 3,
			UserStopGuiRequest = 4,
			KeyNotFound = 5,
			InvalidKeyFormat = 6,
			Demo = 7,

			// Errors the peer-to-peer engine reports (P2PState.HandleError).
			Disk_full = 8,
			No_Write_permission = 9,
			Invalid_User = 10,
			No_Read_permission = 11,
			Is_Locked = 12,
			Not_enough_Syncdiskspace = 14,
			Not_enough_User_diskspace = 15,
			Local_peer_exist = 16,

			// Input checks (SyncInfo.Check*).
			EMAIL_INCORRECT = 20,
			PARTNERNAME_INCORRECT = 21,
			PEERNAME_INCORRECT = 22,
			PASSWORD_INCORRECT = 23,
			NETWORK_NAME_INC = 24,
			NETWORKNAME_OL_EXIST = 25,
			NETWORKNAME_FS_EXIST = 26,
			LOCAL_PORT_INVALID = 27,
			Mail_NotAvailable = 28,

			// Folder paths.
			FS_PATH_NOT_EXISTS = 30,
			FS_PATH_WRONG = 31,
			FS_PATH_EXISTS = 32,
			FS_NEW_PATH_EXISTS = 33,
			FS_PATH_ALREADY_EXISTS_OTHERSYNC = 34,
			FS_NEW_NETWORK_WITH_C_FOLDER_NOT_EMPTY = 35,
			FSPathSyncstructure = 36,
			SourceDoesNotExist = 37,
			SyncFolderIsMapped = 38,
			// The wizard's names of the engine's folder answers above.
			EmptyFolderExists = FS_NEW_NETWORK_WITH_C_FOLDER_NOT_EMPTY,
			DefaultFSFoldersPathExists = FS_NEW_PATH_EXISTS,
			GenericDefaultFSFoldersPathError = FS_PATH_WRONG,
			BranchFSAlreadyExists = FS_PATH_EXISTS,
			BranchSyncInProgress = FSPathSyncstructure,
			FILE_IS_LOCKED = 44,

			// Networks, members and licence limits.
			PermissionToImportDenied = 50,
			LICENSEDPEERS_PER_FS_NETWORK_EXCEEDED = 51,
			ERROR_USER_OVER_TRIAL_PEERS = 52,
			UnknownNetworkError = 53,

			// Account check and registration (SyncInfo.SavePeerInfo).
			AccountAlreadyExists = 112,
			AccountNotVerified = 113,
			AccountNotValid = 122,
			AccountInfoMissing = 123,
			RegisterUserFailed = 124,

			_127_No_Connection = 127,
			No_Connection = _127_No_Connection,
			NoConnection = _127_No_Connection,
			_128_Not_Done = 128,
		}

		private ErrorIO() { }

		/// <summary>
		/// The text shown to the user for an error number.
		/// </summary>
		public static LanguageKeys GetErrorTxt(ID id)
		{
			switch (id)
			{
				case ID.EMAIL_INCORRECT: return LanguageKeys.Key_InvalidEmailAddress;
				case ID.PARTNERNAME_INCORRECT: return LanguageKeys.Key_InvalidUserName;
				case ID.PEERNAME_INCORRECT: return LanguageKeys.Key_InvalidComputerName;
				case ID.PASSWORD_INCORRECT: return LanguageKeys.Key_InvalidPassword;
				case ID.NETWORK_NAME_INC: return LanguageKeys.Key_InvalidNetworkName;
				case ID.NETWORKNAME_OL_EXIST: return LanguageKeys.Key_OLGroupNameExists;
				case ID.NETWORKNAME_FS_EXIST: return LanguageKeys.Key_SFolderNameExists;
				case ID.LOCAL_PORT_INVALID: return LanguageKeys.Key_InvalidLocalPort;
				case ID.Mail_NotAvailable: return LanguageKeys.Key_EmailAddressNotEqual;

				case ID.FS_PATH_NOT_EXISTS: return LanguageKeys.Key_PathNotExists;
				case ID.SourceDoesNotExist: return LanguageKeys.Key_PathNotFound;
				case ID.FS_PATH_WRONG:
				case ID.SyncFolderIsMapped: return LanguageKeys.Key_InvalidFSPath;
				case ID.FS_PATH_EXISTS:
				case ID.FS_NEW_PATH_EXISTS: return LanguageKeys.Key_FolderNameExists;
				case ID.FS_PATH_ALREADY_EXISTS_OTHERSYNC:
				case ID.FSPathSyncstructure: return LanguageKeys.Key_FolderAlreadyWatched;
				case ID.FS_NEW_NETWORK_WITH_C_FOLDER_NOT_EMPTY: return LanguageKeys.Key_UseExistingFolderAlert;
				case ID.FILE_IS_LOCKED:
				case ID.Is_Locked: return LanguageKeys.Key_FileLockedInUse;

				case ID.PermissionToImportDenied:
				case ID.No_Write_permission:
				case ID.No_Read_permission: return LanguageKeys.Key_AccessFilesharingPathDenied;
				case ID.LICENSEDPEERS_PER_FS_NETWORK_EXCEEDED: return LanguageKeys.Key_LicenseLimitsExceededFSPeers;
				case ID.ERROR_USER_OVER_TRIAL_PEERS: return LanguageKeys.Key_LicenseWarningLimitsExceededSupport;
				case ID.UnknownNetworkError: return LanguageKeys.Key_UnknownErrorOccured;
				case ID.Disk_full:
				case ID.Not_enough_Syncdiskspace:
				case ID.Not_enough_User_diskspace: return LanguageKeys.Key_MessageOLNotEnoughDisk;
				case ID.Local_peer_exist: return LanguageKeys.Key_ComputerNameAlreadyExists;

				case ID.KeyNotFound:
				case ID.InvalidKeyFormat:
				case ID.LicenseActivation: return LanguageKeys.Key_LicenseActivationInvalidKey;
				case ID.Demo: return LanguageKeys.Key_LicenseWrongProduct;

				case ID.AccountAlreadyExists: return LanguageKeys.Key_AccountAlreadyExists;
				case ID.AccountNotVerified:
				case ID.Invalid_User: return LanguageKeys.Key_IncorrectEmailPassword;
				case ID.AccountNotValid:
				case ID.AccountInfoMissing: return LanguageKeys.Key_AccountDoesNotExist;
				case ID.RegisterUserFailed: return LanguageKeys.Key_FailedToRegisterNewUser;
				case ID.NoConnection: return LanguageKeys.Key_NoConnectionDialogMsg;

				default: return LanguageKeys.Key_UnknownErrorOccured;
			}
		}

		// The numbered log texts. Their wording is not in the program, so the number itself marks the line.

		public static string InfoText(int id)
		{
			return "[I" + id + "] ";
		}

		public static string OLError(int id)
		{
			return "[OL" + id + "] ";
		}

		public static string FileIOError(int id)
		{
			return "[F" + id + "] ";
		}

		public static string UserText(int id)
		{
			return "[U" + id + "] ";
		}

		// MAPI error codes (mapicode.h) of the Outlook store.
		private const int MAPI_E_NO_ACCESS = unchecked((int)0x80070005);
		private const int MAPI_E_NOT_ENOUGH_DISK = unchecked((int)0x8004010D);
		private const int MAPI_E_DISK_ERROR = unchecked((int)0x80040116);
		private const int MAPI_E_UNCONFIGURED = unchecked((int)0x8004011C);
		private const int MAPI_E_CORRUPT_STORE = unchecked((int)0x80040600);
		private const int MAPI_E_STORE_FULL = unchecked((int)0x8004060C);

		/// <summary>
		/// A COM error of the Outlook store as the OL* exception that names it; anything else is returned
		/// as it is.
		/// </summary>
		public static Exception GetCOMException(Exception e)
		{
			COMException comException = e as COMException;
			if (comException == null)
				return e;

			switch (comException.ErrorCode)
			{
				case MAPI_E_NO_ACCESS: return new OLAccessException1(e.Message);
				case MAPI_E_NOT_ENOUGH_DISK: return new OLNotEnoughDiskException(e.Message);
				case MAPI_E_DISK_ERROR: return new OLDiskErrorException(e.Message);
				case MAPI_E_UNCONFIGURED: return new OLUnconfiguredException(e.Message);
				case MAPI_E_CORRUPT_STORE: return new OLCorruptStoreException(e.Message);
				case MAPI_E_STORE_FULL: return new OLStoreFullException(e.Message);
				default: return e;
			}
		}

		/// <summary>
		/// Shows the error to the user: the caller's message, followed by what the Outlook exception means.
		/// </summary>
		public static void HandleCOMError(Exception e, string message, LanguageIO lng)
		{
			Exception error = GetCOMException(e);
			string text = message;

			if (error is OLStoreFullException)
				text += Environment.NewLine + Environment.NewLine + lng.TransMsg(LanguageKeys.Key_MessageOLStoreFull);
			else if (error is OLCorruptStoreException)
				text += Environment.NewLine + Environment.NewLine + lng.TransMsg(LanguageKeys.Key_MessageOLCorruptStore);
			else if (error is OLNotEnoughDiskException)
				text += Environment.NewLine + Environment.NewLine + lng.TransMsg(LanguageKeys.Key_MessageOLNotEnoughDisk);
			else if (error is OLDiskErrorException)
				text += Environment.NewLine + Environment.NewLine + lng.TransMsg(LanguageKeys.Key_MessageOLDiskError);
			else if (error is OLUnconfiguredException)
				text += Environment.NewLine + Environment.NewLine + lng.TransMsg(LanguageKeys.Key_MessageOLUnconfigured);
			else if (error is OLAccessException1 || error is OLAccessException2)
				text += Environment.NewLine + Environment.NewLine + lng.TransMsg(LanguageKeys.Key_OutlookDataAccess);

			MessageBox.Show(text, lng.TransMsg(LanguageKeys.Key_Error), MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
