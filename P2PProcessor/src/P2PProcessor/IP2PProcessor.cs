using System;
using BELDADEX;
using SyncP2P;
using System.Windows.Forms;
using System.Collections;

namespace P2PProcessor
{
	/// <summary>
	/// Summary description for Delegates.
	/// </summary>
	public delegate void InvitationReceivedEventHandler( Invitation  oInvitation );
	public delegate void ServerDisconnectedEventHandler( );
	public delegate void ServerConnectedEventHandler();
	public delegate void PeerAddedEventHandler( Peer oPeer,Team oTeam );
	public delegate void PeerChangedEventHandler( Peer oPeer );
	public delegate void PeerDeletedEventHandler( Peer oPeer,Team oTeam );
	public delegate void TeamChangedEventHandler( Team oTeam );
	public delegate void TeamDeletedEventHandler( Team oTeam );
	public delegate void InvitationDeletedEventHandler( ulong teamID );
	public delegate void MessageSentEventHandler( SyncMessage oMessage, Peer oPeer );
	public delegate void MessageReceivedEventHandler( SyncMessage oMessage );
	public delegate void SyncWarningAddedEventHandler( SyncWarning oWarning );
	public delegate void SyncWarningDeletedEventHandler( SyncWarning oWarning );
	public delegate void LocalPeerDeletedEventHandler( );
	public delegate void TeamUnreadChangedEventHandler( Team oTeam );
	public delegate void ListeningPortChangedEventHandler();
	/// <summary>
	/// File events carry the team id, not a Team wrapper, so handlers look up the team themselves
	/// when they need it.
	/// </summary>
	public delegate void IllegalFileChangeEventHandler( string filename, SyncFileOperation operation, ulong teamID );
	public delegate void NetworkSizeWarningEventHandler( string fileName, SyncFileOperation operation, ulong teamID );
	public delegate void NetworkSizeExceededEventHandler( string fileName, SyncFileOperation operation, ulong teamID );
	/// <summary>
	/// Hands the raw service transfer to handlers without wrapping it, unlike the other events.
	/// </summary>
	public delegate void ActiveTransferStartedEventHandler( SyncP2P.ActiveTransfer oTransfer );


	/// <summary>
	/// Get the error number back
	/// </summary>
	/// <remarks>
	/// If senstive data is listed here, then the error 
	/// number should not be included
	/// </remarks>
	public enum ErrorNumber
	{
		/// <remarks>
		/// If the operation was successful then this code is returned
		/// </remarks>
		Success					= 0,
		/// <remarks>
		/// If a new username was being created and the username already
		/// exists then this result will be returned.
		/// </remarks>
		UsernameExists			= 1,
		/// <remarks>
		/// If the username and password do not match then this result
		/// is returned.  This error is returned when trying to login
		/// with an account that does not exist or with the responses to
		/// a forgotten password operation.
		/// </remarks>
		UnknwonUser				= 2,
		/// <remarks>
		/// Either a new team is being created and the team name is 
		/// duplicated for this user or the user has no access to this
		/// team
		/// </remarks>
		TeamExists				= 3,
		/// <remarks>
		/// Either this is a bogus GUID or the user has been removed
		/// from the team.
		/// </remarks>
		InvalidTeam				= 4,
		/// <remarks>
		/// The file requested for any number of operations does not
		/// exist in this team.
		/// </remarks>
		InvalidFile				= 5,
		/// <remarks>
		/// When creating a new file, the file already exists.
		/// </remarks>
		FileExists				= 6,
		/// <remarks>
		/// The user is already invited to this team and she hasn't
		/// accepted.
		/// </remarks>
		UserAlreadyInvited		= 7,
		/// <remarks>
		/// The invitation to the user does not exist because
		/// the user never received an invitation.
		/// </remarks>
		UserNotInvited			= 8,
		/// <remarks>
		/// If the user that the invitation is sent to already
		/// belongs to this machine's account, throws this
		/// error.
		/// </remarks>
		UserAlreadyOnTeam		= 9,
		/// <remarks>
		/// Account validation failed at some point.
		/// </remarks>
		InvalidLogon			= 10,
		/// <remarks>
		/// You are trying to create a team or create a username
		/// that has a tab or a newline in the name.
		/// </remarks>
		InvalidCharacters		= 11,
		/// <remarks>
		/// Bad response from the server.
		/// </remarks>
		InvalidServerResponse	= 12,
		/// <remarks>
		/// The server failed to respond in a timely fashion.  This
		/// has specific meaning on the client and is due to the model.
		/// </remarks>
		ServerTimeout			= 13,
		/// <remarks>
		/// The server returned some error we did not recognize.
		/// </remarks>
		ServerReturnedUnknownError = 14,
		/// <remarks>
		/// The previously open transaction was somehow closed
		/// before sending all data.
		/// </remarks>
		ServerTransactionDisconnected = 15,
		/// <remarks>
		/// The parameters were somehow garbled and the server
		/// can't know what to do.
		/// </remarks>
		InvalidParameterError	= 16,
		/// <remarks>
		/// The server should be connected before this operation
		/// takes place.
		/// </remarks>
		ServerNotConnected		= 17,
		/// <remarks>
		/// Something bad happened to the internal object table
		/// where the shared objects are stored.
		/// </remarks>
		ObjectNotRetrieved		= 18,
		/// <remarks>
		/// A file is locked and can't be opened at this time.
		/// </remarks>
		FileLocked				= 19,
		/// <remarks>
		/// The server is already connected and the connect process
		/// is aborted.
		/// </remarks>
		ServerAlreadyConnected	= 20,
		/// <remarks>
		/// The server is already disconnected and the connect process
		/// is aborted.
		/// </remarks>
		ServerAlreadyDisconnected	= 21,
		/// <remarks>
		/// The trial has finished.
		/// </remarks>
		TrialFinished			= 22,
		/// <remarks>
		/// Invalid activation key
		/// </remarks>
		InvalidActivationKey	= 23,
		/// <remarks>
		/// Error sending email
		/// </remarks>
		ErrorSendingEmail		= 24,
		/// <remarks>
		/// Missing shared folder
		/// </remarks>
		MissingSharedFolder		= 25,
		/// <remarks>
		/// Service already started
		/// </remarks>
		AlreadyStarted			= 26,
		/// <remarks>
		/// No network
		/// </remarks>
		NoNetwork				= 27,
		/// <remarks>
		/// The names the sync engine (BELLEBEX) checks: the first six are other names of the codes
		/// above, the rest have numbers of their own.
		/// </remarks>
		OK						= Success,
		InvalidUser				= UnknwonUser,
		SentInvitationDuplicated	= UserAlreadyInvited,
		InvitationNotFound		= UserNotInvited,
		ServerNoConnection		= ServerNotConnected,
		AlreadyLocked			= FileLocked,
		DiskFull				= 30,
		NoWritePermission		= 31,
		NoReadPermission		= 32,
		NotEnoughSyncDiskSpace	= 33,
		NotEnoughUserDiskSpace	= 34,
		LocalPeerExists			= 35,
		ApplicationDestructed	= 36,
		LimitedizeTeamUnallowed	= 37,
		InvitationNotForMe		= 38,
		peerAlreadyExists		= 39,
		couldNotAutomaticallyJoinTeam	= 40,
	}

	/// <summary>
	/// Reports how the client is currently connected; NoConnection means neither a direct nor a
	/// proxy connection is in use.
	/// </summary>
	public enum ConnectionType
	{
		DirectConnetion,
		Proxy,
		NoConnection,
		Direct = DirectConnetion,
		None = NoConnection,
	}

	/// <summary>
	/// Action taken when a team exceeds its network size limit.
	/// </summary>
	public enum OversizeLimitAction
	{
		/// <summary>
		/// These numbers are cast straight to the service enum, so they must not be renumbered.
		/// </summary>
		WarningOnly		= 0,
		MoveFile		= 1,
		DeleteFile		= 2,
		Unused			= 3,
		/// <summary>
		/// Quota actions of the sync engine (BELLEBEX), with numbers of their own.
		/// </summary>
		Undefined		= 4,
		CancelAddFile	= 5,
		ContinueAddFile	= 6,
		AskInvitedUser	= 7,
		InformInvitedUserAndContinueAddFile	= 8,
		AddToExistingSpace	= 9,
		UnshareSpace	= 10,
		BackupNewSpace	= 11,
		VersionNewSpace	= 12,
	}

	/// <summary>
	/// Rights of a user within a team.
	/// </summary>
	public enum P2PUserRights
	{
		/// <summary>
		/// Used in a numeric cast when setting rights, and translated by name when reading them;
		/// renumbering breaks the cast.
		/// </summary>
		ReadOnly		= 0,
		ModifyOwn		= 1,
		FullAccess		= 2,
		/// <summary>
		/// The sync engine's (BELLEBEX) names: read-write is ModifyOwn, read-write-invite is
		/// FullAccess; Invite and TEAM_CANNOT_INIT have numbers of their own.
		/// </summary>
		ReadWrite		= ModifyOwn,
		ReadWriteInvite	= FullAccess,
		Invite			= 3,
		TEAM_CANNOT_INIT	= 4,
	}

	/// <summary>
	/// Operations and events exposed by the peer-to-peer processor.
	/// </summary>
	public interface IP2PProcessor
	{
		/// <summary>
		/// Callbacks that receive raw service objects. An implementation is expected to wrap them
		/// and raise the matching typed event below.
		/// </summary>
		void _p2p_InvitationReceived( SyncP2P.P2PInvitation pInvitation );
		void _p2p_ServerDisconnected();
		void _p2p_ServerConnected();
		void _p2p_PeerChanged( SyncP2P.P2PPeer pPeer );
		void _p2p_PeerDeleted( SyncP2P.P2PPeer pPeer, SyncP2P.P2PTeam pTeam );
		void _p2p_PeerAdded( SyncP2P.P2PPeer pPeer, SyncP2P.P2PTeam pTeam );
		void _p2p_TeamChanged( SyncP2P.P2PTeam pTeam );
		void _p2p_TeamDeleted( SyncP2P.P2PTeam pTeam );
		void _p2p_InvitationDeleted( ulong teamID );
		void _p2p_MessageSent( SyncP2P.P2PMessage pMessage, SyncP2P.P2PPeer pPeer );
		void _p2p_MessageReceived( SyncP2P.P2PMessage pMessage );
		void _p2p_SyncWarningAdded( SyncP2P.P2PSyncWarning pWarning );
		void _p2p_SyncWarningDeleted( SyncP2P.P2PSyncWarning pWarning );
		void _p2p_LocalPeerDeleted();
		void _p2p_TeamUnreadChanged( SyncP2P.P2PTeam pTeam );
		void _p2p_ListeningPortChanged();
		void _p2p_ActiveTransferStarted( SyncP2P.ActiveTransfer activeTransfer );
		/// <summary>
		/// File operation arrives as the service type, while the public events expose
		/// SyncFileOperation, so the implementation converts it.
		/// </summary>
		void _p2p_IllegalFileChange( string filename, SyncP2P.P2PFileOperation operation, ulong teamID );
		void _p2p_NetworkSizeWarning( string fileName, SyncP2P.P2PFileOperation operation, ulong teamID );
		void _p2p_NetworkSizeExceeded( string fileName, SyncP2P.P2PFileOperation operation, ulong teamID );

		event InvitationReceivedEventHandler InvitationReceived;
		event ServerDisconnectedEventHandler ServerDisconnected;
		event ServerConnectedEventHandler ServerConnected;
		event PeerChangedEventHandler PeerChanged;
		event PeerDeletedEventHandler PeerDeleted;
		event PeerAddedEventHandler PeerAdded;
		event TeamChangedEventHandler TeamChanged;
		event TeamDeletedEventHandler TeamDeleted;
		event InvitationDeletedEventHandler InvitationDeleted;
		event MessageSentEventHandler MessageSent;
		event MessageReceivedEventHandler MessageReceived;
		event SyncWarningAddedEventHandler SyncWarningAdded;
		event SyncWarningDeletedEventHandler SyncWarningDeleted;
		event LocalPeerDeletedEventHandler LocalPeerDeleted;
		event TeamUnreadChangedEventHandler TeamUnreadChanged;
		event ListeningPortChangedEventHandler ListeningPortChanged;
		event IllegalFileChangeEventHandler IllegalFileChange;
		event NetworkSizeWarningEventHandler NetworkSizeWarning;
		event NetworkSizeExceededEventHandler NetworkSizeExceeded;

		bool IsConnected { get; }
		/// <summary>
		/// The underlying service object that Peer, Team, SyncFile and SyncMessage use for lookups;
		/// it must be available before any Retrieve call.
		/// </summary>
		SyncP2P.P2P GetP2P();
		bool Init( string accountFolder, string logFileName );
		void InsertStat( string key, string val );
		void UpdateStat( string key, string val, bool insertIfChanged );
		void SaveStats();
		void SetControlPoint( ulong upstreamBandwidth, ulong downstreamBandwidth, string timestamp );
		void SetLogParams( uint logLevel, uint maxLogFileSizeInMB );
		Hashtable NotAvailablePaths { get; }
		/// <summary>
		/// Error and ErrorDescription describe the last failed operation; the bool-returning
		/// methods report only success or failure.
		/// </summary>
		ErrorNumber Error { get; }
		string ErrorDescription { get; }
		bool SCNLogin();
		bool SCNLogoff();
		bool SendSyncMessage( string text, Peer peer );
		bool SendSyncMessage( string text, ulong p2pPeerID );
		SyncMessage CreateSyncMessage( string text );
		SyncMessage GetSyncMessage( ulong uniqueId );
		bool DeleteSyncMessage( SyncMessage message );
		ArrayList GetReceivedSyncMessages();
		ArrayList GetSentSyncMessages();
		ArrayList GetAllSyncMessages();
		ArrayList GetTeamNames();
		Peer GetPeer( ulong peerUniqueID );
		Peer GetPeerByEmail( string email );
		ArrayList GetPeers();
		ArrayList GetSentInvitations();
		bool RemoveSentInvitation( ulong teamId, string recipientEmail );
		bool SCNRemovePeerFromServer( ulong peerUniqueID );
		Team GetTeam( ulong teamUniqueId );
		Team GetTeambyName( string teamName );
		ArrayList GetReceivedInvitations();
		Invitation GetReceivedInvitationbyTeamName( string teamName );
		bool SCNRejectInvitation( Invitation inv );
		string SCNGetAccountInfo( bool complete );
		string SCNGetAccountInfo2( string eMail, string passWord );
		bool SCNIsValidAccount( string eMail, string passWord );
		bool SCNDoesUserExist( string eMail );
		ArrayList GetPeersOfTeam( Team team );
		ArrayList GetTeamIDsOfPeer( ulong peerID );
		ArrayList GetTeamsOfPeer( ulong peerID );
		bool SCNCreateUserAccount( string email, string username, string device, string password, bool existingPeer, bool deletePrevious );
		void DeleteUserAccount();
		bool SCNInvitePeer( Team team, string eMail, string template, string name, string customData, P2PUserRights rights );
		string SCNChangeTeamName( Team team, string newName );
		string ChangeTeamSharedFolder( Team team, string newLocation );
		/// <summary>
		/// Parameter order matches the service call, with watchFolder before the quota values,
		/// which differs from Team.Create.
		/// </summary>
		Team SCNCreateNewTeam( string teamName, string folderPath, string customData, string teamPeerCustomData, bool watchFolder, ulong quotaSize, ulong currentSize, uint quotaWarning, OversizeLimitAction quotaOversizeLimitAction );
		bool SCNDeleteTeam( Team team );
		/// <summary>
		/// The accept flag says whether the invitation is accepted or declined.
		/// </summary>
		Team SCNJoinTeam( Invitation invitation, bool accept, string folderPath, string peerMetaData, bool watchFolder );
		bool SCNLeaveTeam( Team team );
		bool SCNRemoveUser( Team team, string email );
		bool SCNRemovePeer( Team team, ulong peerID );
		void SCNSetPeerCustomData( ulong teamUniqueID, ulong peerUniqueID, string customData );
		string GetPeerCustomData( ulong teamUniqueID, ulong peerUniqueID );
		bool SetAdditionalEmails( string addresses );
		string GetAdditionalEmails();
		bool SetDefaultOptions( bool setDefaultValues, bool isFreeEdition );
		void GetAllOptions( bool isFreeEdition );
		string GetOption( string optionName, bool getNew );
		void SetAllOptions( bool isFreeEdition );
		bool SetOption( string optionName, string optionValue, bool setNew );
		ArrayList GetSyncWarnings();
		SyncWarning GetSyncWarning( ulong id );
		void CleanUpActiveTransfersList();
		bool Start();
		bool Stop();
		bool SCNLicenseUser( string licenseKey, string expiryDate );
		bool WaitForDisplayed { get; set; }
		/// <summary>
		/// Fills the given controls directly, so it touches Windows Forms objects and must run on
		/// the thread that owns them.
		/// </summary>
		void UpdateSyncActivityList( ListView lv, ImageList il );
		long UploadSpeed { get; }
		long DownloadSpeed { get; }
		ActiveTransferCollection ActiveTransfers { get; }
		string UserName { get; }
		ulong PeerUniqueId { get; }
		Hashtable Options { get; }
		string LocalMacAddress { get; }
		SyncFile GetFile( string filename, ulong teamId );
		bool ShareFile( string filename );
		/// <summary>
		/// Arrays are passed untyped; each element is expected to be a file name string.
		/// </summary>
		bool ShareFiles( Array filenames, ulong teamUniqueId );
		bool DeleteFile( string filename );
		bool DeleteFiles( Array filenames, ulong teamUniqueId );
		bool UpdateFile( string filename );
		bool IsConflictValid( uint conflictID );
		Invitation ProcessInvitationFile( string filename );
		TransferStatus FileSharingTransferStatus { get; }
		TransferStatus OutlookTransferStatus { get; }
		ulong StoredFileSize { get; }
		ConnectionType CurrentConnectionType { get; }
	}
}
