/*
 * Declares managed wrappers for native COM classes that run a peer-to-peer file-sharing engine.
 * P2PClass is the root object: it takes account, option and logging calls, hands out peer, team,
 * file, message and invitation objects by id or by name, and raises the engine's notifications as
 * .NET events. The other classes are the COM classes behind those returned objects, each with a
 * few action methods and read-only properties. Every member is an extern InternalCall stub, so the
 * runtime forwards each call to the native object, converting strings to BSTRs and objects to COM
 * interface pointers, and no logic runs in managed code.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace SyncP2P
{
    /// <summary>
    /// Because of ComImport and the Guid, `new P2PClass()` asks COM to create the native object
    /// with that class id. With ClassInterfaceType.None no class interface is generated, so callers
    /// work through the implemented interfaces. The ComSourceInterfaces string is a null-separated
    /// list of event interfaces ending in a double null. No PreserveSig is set, so a failing
    /// HRESULT from any member is thrown as an exception, separate from the bool a method returns.
    /// </summary>
    [ComImport]
    [ComSourceInterfaces("SyncP2P._IP2PEvents\0\0")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("F7BC46BC-3A0F-4BCC-9686-8456F565C834")]
    public class P2PClass : IP2P, P2P, _IP2PEvents_Event
    {
        /// <summary>
        /// Every stub here has both a DispId and a signature, and both must stay equal to the
        /// native component's, since calls made through IDispatch are routed by these ids.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1)]
        public virtual extern bool Start();
        /// <summary>
        /// Arguments go across in declaration order, and adjacent parameters share types: four
        /// strings, then two bools. Swapping existingUser and deletePrevious, or any two of the
        /// strings, still compiles but silently changes what the native side receives.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        public virtual extern bool CreatePeer([In] [MarshalAs(UnmanagedType.BStr)] string Email, [In] [MarshalAs(UnmanagedType.BStr)] string userName, [In] [MarshalAs(UnmanagedType.BStr)] string password, [In] [MarshalAs(UnmanagedType.BStr)] string Device, [In] bool existingUser, [In] bool deletePrevious);
        /// <summary>
        /// Options are plain name/value string pairs, so no type checking of values happens in
        /// managed code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern bool SetOption([In] [MarshalAs(UnmanagedType.BStr)] string Name, [In] [MarshalAs(UnmanagedType.BStr)] string value);
        /// <summary>
        /// The returned BSTR is copied into a managed string and freed by the marshaler, so callers
        /// own only the managed copy.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetOption([In] [MarshalAs(UnmanagedType.BStr)] string Name);
        /// <summary>
        /// Login and Logoff take no arguments, so the account they act on must come from state
        /// already held by the native object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern bool Login();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(7)]
        public virtual extern bool Logoff();
        /// <summary>
        /// The jump from 7 to 10 is not free space: ids 8 and 9 belong to the userName and Error
        /// properties below.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        public virtual extern bool Stop();
        /// <summary>
        /// Ids are 64-bit unsigned values. The result is a runtime-callable wrapper over the native
        /// peer, whose class here is P2PPeerClass.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(15)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern P2PPeer GetPeer([In] ulong UniqueId);
        /// <summary>
        /// Looks up a peer by a string instead of the ulong id GetPeer takes. The string parameter
        /// keeps the name peerName.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern P2PPeer GetPeerByEmail([In] [MarshalAs(UnmanagedType.BStr)] string peerName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(17)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern P2PTeam GetTeam([In] ulong UniqueId);
        /// <summary>
        /// Teams can be fetched by ulong id through GetTeam or by name here. Both return the same
        /// P2PTeam interface type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(18)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern P2PTeam GetTeamByName([In] [MarshalAs(UnmanagedType.BStr)] string TeamName);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern P2PFile GetFile([In] ulong FileUniqueId);
        /// <summary>
        /// A relative name is paired with a team id here, whereas GetFileByAbsoluteName at id 21
        /// takes the full path alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern P2PFile GetFileByRelativeName([In] [MarshalAs(UnmanagedType.BStr)] string relativeFilename, [In] ulong teamUid);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(21)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern P2PFile GetFileByAbsoluteName([In] [MarshalAs(UnmanagedType.BStr)] string FullFilename);
        /// <summary>
        /// SendMessage takes a P2PMessage object, the same interface type CreateMessage returns.
        /// The class behind it, P2PMessageClass, exposes AddRecipient.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(24)]
        public virtual extern bool SendMessage([In] [MarshalAs(UnmanagedType.Interface)] P2PMessage message);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(25)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern P2PMessage CreateMessage([In] [MarshalAs(UnmanagedType.BStr)] string messageBody);
        /// <summary>
        /// Uses a ulong message id, the same type as P2PMessageClass.UniqueId and the argument of
        /// DeleteMessage.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(26)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern P2PMessage GetMessageW([In] ulong MessageUniqueId);
        /// <summary>
        /// ShareFile and UpdateFile return the P2PFile they act on; DeleteFile, with the same
        /// single string argument, returns only a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(30)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern P2PFile ShareFile([In] [MarshalAs(UnmanagedType.BStr)] string Filename);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(31)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern P2PFile UpdateFile([In] [MarshalAs(UnmanagedType.BStr)] string Filename);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(32)]
        public virtual extern bool DeleteFile([In] [MarshalAs(UnmanagedType.BStr)] string Filename);
        /// <summary>
        /// System.Array goes to COM as a SAFEARRAY. The C# declaration does not fix the element
        /// type, so what the array holds is up to the caller. The batch variants also take a team
        /// id that the single-file methods do not.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(33)]
        public virtual extern bool ShareFiles([In] Array fileNames, [In] ulong teamUid);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(34)]
        public virtual extern bool UpdateFiles([In] Array fileNames, [In] ulong teamUid);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(35)]
        public virtual extern bool DeleteFiles([In] Array fileNames, [In] ulong teamUid);
        /// <summary>
        /// Nine arguments, including four adjacent strings and two adjacent ulongs, SizeLimit then
        /// currentSize, so ordering mistakes compile. The size settings have the same types as
        /// P2PInvitationClass's SizeLimit, SizeUsed, SizeWarningPercent and SizeLimitAction.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(36)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern P2PTeam CreateTeam([In] [MarshalAs(UnmanagedType.BStr)] string Name, [In] [MarshalAs(UnmanagedType.BStr)] string Folder, [In] [MarshalAs(UnmanagedType.BStr)] string customData, [In] [MarshalAs(UnmanagedType.BStr)] string teamPeerCustomData, [In] bool WatchFolder, [In] ulong SizeLimit, [In] ulong currentSize, [In] uint warningSizePercent, [In] OverSizeAction action);
        /// <summary>
        /// Returns nothing, so its only failure signal is an exception from a failing HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(37)]
        public virtual extern void DeleteAccount();
        /// <summary>
        /// Takes an account folder and a log file name as plain strings. No path checking happens
        /// in managed code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(38)]
        public virtual extern bool Init([In] [MarshalAs(UnmanagedType.BStr)] string accountFolder, [In] [MarshalAs(UnmanagedType.BStr)] string logFilename);
        /// <summary>
        /// The account data comes back as one string. The two bools only choose what it includes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(41)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAccountInfo([In] bool returnCustomData, [In] bool returnUsersForInvitedTeams);
        /// <summary>
        /// Unlike GetAccountInfo, takes a user name and password explicitly and has no flag for
        /// invited-team users.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(42)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAccountInfo2([In] [MarshalAs(UnmanagedType.BStr)] string userName, [In] [MarshalAs(UnmanagedType.BStr)] string password, [In] bool returnCustomData);
        /// <summary>
        /// Takes a peer id of the same ulong type GetPeer uses.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(43)]
        public virtual extern bool DeletePeerFromServer([In] ulong UniqueId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(44)]
        public virtual extern bool SendConfirmationEmail();
        /// <summary>
        /// Turns a file name into a P2PInvitation, whose class P2PInvitationClass carries Respond,
        /// Delete, RemoveUser and Cancel.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(45)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern P2PInvitation ProcessInvitationFile([In] [MarshalAs(UnmanagedType.BStr)] string Filename);
        /// <summary>
        /// Joins a team by ulong id and binds it to the given local folder.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(46)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern P2PTeam JoinExistingTeam([In] ulong teamUid, [In] [MarshalAs(UnmanagedType.BStr)] string Folder);
        /// <summary>
        /// IsValidAccount checks an email and password pair; DoesUserExist below takes the email
        /// alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(47)]
        public virtual extern bool IsValidAccount([In] [MarshalAs(UnmanagedType.BStr)] string Email, [In] [MarshalAs(UnmanagedType.BStr)] string password);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(48)]
        public virtual extern bool DoesUserExist([In] [MarshalAs(UnmanagedType.BStr)] string Email);
        /// <summary>
        /// An invitation is identified by the pair of team id and email, not by a single id.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(49)]
        [return: MarshalAs(UnmanagedType.Interface)]
        public virtual extern P2PInvitation GetInvitation([In] ulong teamUid, [In] [MarshalAs(UnmanagedType.BStr)] string Email);
        /// <summary>
        /// Removes a message by the same ulong id GetMessageW takes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(50)]
        public virtual extern bool DeleteMessage([In] ulong MessageUniqueId);
        /// <summary>
        /// Both limits are 32-bit unsigned values, passed through unchanged.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(52)]
        public virtual extern void SetLogParams([In] uint logLevel, [In] uint maxFileSize);
        /// <summary>
        /// Sets custom data for the local peer as a whole, whereas P2PPeerClass.Get/SetCustomData
        /// are keyed by team id.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(53)]
        public virtual extern bool UpdateLocalPeerCustomData([In] [MarshalAs(UnmanagedType.BStr)] string customData);
        /// <summary>
        /// The expiry date is passed as text, not as a date type, so no date conversion happens in
        /// managed code.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(55)]
        public virtual extern bool LicenseUser([In] [MarshalAs(UnmanagedType.BStr)] string licenseKey, [In] [MarshalAs(UnmanagedType.BStr)] string expiryDate);
        /// <summary>
        /// The wait length is a uint in milliseconds, so it cannot be negative and tops out near
        /// 49.7 days.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(61)]
        public virtual extern void DemoWait([In] uint milliseconds);
        /// <summary>
        /// InsertStat and UpdateStat share the key/description string pair; UpdateStat adds the
        /// insertIfChanged flag.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(62)]
        public virtual extern void InsertStat([In] [MarshalAs(UnmanagedType.BStr)] string key, [In] [MarshalAs(UnmanagedType.BStr)] string description);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(63)]
        public virtual extern void UpdateStat([In] [MarshalAs(UnmanagedType.BStr)] string key, [In] [MarshalAs(UnmanagedType.BStr)] string description, [In] bool insertIfChanged);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(64)]
        public virtual extern void SaveStats();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(65)]
        public virtual extern void TakeFolderScreenshot();
        /// <summary>
        /// Speeds here are ulong, while the UploadSpeed and DownloadSpeed properties are uint. A
        /// property value widens implicitly into these parameters, but not the other way.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(66)]
        public virtual extern void SetControlPoint([In] ulong upSpeed, [In] ulong downSpeed, [In] [MarshalAs(UnmanagedType.BStr)] string timestamp);
        /// <summary>
        /// Identifies the other user by email and the team by ulong id.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(68)]
        public virtual extern void UpdateOthersRights([In] [MarshalAs(UnmanagedType.BStr)] string Email, [In] ulong TeamUniqueId);
        /// <summary>
        /// The @ lets `file`, a contextual keyword in newer C#, serve as the parameter name.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(69)]
        public virtual extern void DoOverSizeLimitAction([In] [MarshalAs(UnmanagedType.BStr)] string @file, [In] ulong TeamUniqueId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(70)]
        public virtual extern void DisableLoadControl();
        /// <summary>
        /// Takes the team id first, then the peer id. Both are ulong, so swapping them compiles.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(71)]
        public virtual extern void RemoveOtherPeerFromTeam([In] ulong TeamUniqueId, [In] ulong PeerUniqueId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(72)]
        public virtual extern void DeleteOtherTeam([In] ulong TeamUniqueId);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(73)]
        public virtual extern void InviteOtherTeam();
        /// <summary>
        /// All additional addresses travel as one string each way through GetAdditionalEmails and
        /// SetAdditionalEmails, so any splitting is left to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(75)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetAdditionalEmails();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(76)]
        public virtual extern bool SetAdditionalEmails([In] [MarshalAs(UnmanagedType.BStr)] string additionalEmails);

        // Properties; their dispatch ids fill the gaps the methods leave.
        [DispId(3)]
        public virtual extern ulong PeerUniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; }
        /// <summary>
        /// Getter only, like every property in this file. No managed code can assign these values.
        /// </summary>
        [DispId(8)]
        public virtual extern string userName { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// The error state is exposed as properties: the ErrorNumber enum here and the text in
        /// ErrorDescription at id 11.
        /// </summary>
        [DispId(9)]
        public virtual extern ErrorNumber Error { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] get; }
        [DispId(11)]
        public virtual extern string ErrorDescription { [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Collections come back as COM interfaces, one wrapper type per kind: teams, peers,
        /// invitations, messages and sync warnings.
        /// </summary>
        [DispId(12)]
        public virtual extern CP2PTeamCollection Teams { [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(13)]
        public virtual extern CP2PPeerCollection Peers { [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(14)]
        public virtual extern CP2PInvitationCollection ReceivedInvitations { [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// 0x16 is 22, which with 0x17 = 23 fills the gap between GetFileByAbsoluteName (21) and
        /// SendMessage (24).
        /// </summary>
        [DispId(0x16)]
        public virtual extern CP2PInvitationCollection SentInvitations { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x16)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x17)]
        public virtual extern CP2PMessageCollection ReceivedMessages { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x17)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// 0x1b, 0x1c and 0x1d are 27, 28 and 29, the ids between GetMessageW (26) and ShareFile
        /// (30).
        /// </summary>
        [DispId(0x1b)]
        public virtual extern CP2PMessageCollection SentMessages { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x1c)]
        public virtual extern CP2PMessageCollection AllMessages { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x1d)]
        public virtual extern CP2PSyncWarningCollection SyncWarnings { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1d)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// 0x27 = 39 and 0x28 = 40 sit between Init (38) and GetAccountInfo (41).
        /// </summary>
        [DispId(0x27)]
        public virtual extern string LocalMacAddress { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x28)]
        public virtual extern TransferStatus FileSharingTransferStatus { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x28)] get; }
        /// <summary>
        /// 0x33 is 51, between DeleteMessage (50) and SetLogParams (52). It shares the
        /// TransferStatus type with FileSharingTransferStatus.
        /// </summary>
        [DispId(0x33)]
        public virtual extern TransferStatus OutlookTransferStatus { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x33)] get; }
        /// <summary>
        /// 0x36 is 54, between UpdateLocalPeerCustomData (53) and LicenseUser (55).
        /// </summary>
        [DispId(0x36)]
        public virtual extern ulong StoredFileSize { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x36)] get; }
        /// <summary>
        /// 0x38, 0x39 and 0x3a are 56, 57 and 58, after LicenseUser (55) and before DemoWait (61).
        /// </summary>
        [DispId(0x38)]
        public virtual extern uint UploadSpeed { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x38)] get; }
        [DispId(0x39)]
        public virtual extern uint DownloadSpeed { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x39)] get; }
        [DispId(0x3a)]
        public virtual extern ServerConnectionType ConnectionType { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3a)] get; }

        // Events of the _IP2PEvents source interface, connected through _IP2PEvents_EventProvider.
        public virtual extern event _IP2PEvents_PeerAddedEventHandler PeerAdded;
        /// <summary>
        /// Each handler must match its event's delegate type, since the runtime calls it when the
        /// native object fires the matching source-interface method.
        /// </summary>
        public virtual extern event _IP2PEvents_PeerChangedEventHandler PeerChanged;
        public virtual extern event _IP2PEvents_PeerDeletedEventHandler PeerDeleted;
        public virtual extern event _IP2PEvents_InvitationReceivedEventHandler InvitationReceived;
        /// <summary>
        /// ServerConnected and ServerDisconnected are separate events, so tracking connection state
        /// takes handlers on both.
        /// </summary>
        public virtual extern event _IP2PEvents_ServerConnectedEventHandler ServerConnected;
        public virtual extern event _IP2PEvents_ServerDisconnectedEventHandler ServerDisconnected;
        public virtual extern event _IP2PEvents_MessageReceivedEventHandler MessageReceived;
        public virtual extern event _IP2PEvents_MessageSentEventHandler MessageSent;
        public virtual extern event _IP2PEvents_TeamChangedEventHandler TeamChanged;
        public virtual extern event _IP2PEvents_TeamDeletedEventHandler TeamDeleted;
        public virtual extern event _IP2PEvents_TeamUnreadChangedEventHandler TeamUnreadChanged;
        public virtual extern event _IP2PEvents_EmailConfirmedEventHandler EmailConfirmed;
        public virtual extern event _IP2PEvents_InvitationRejectedEventHandler InvitationRejected;
        public virtual extern event _IP2PEvents_InvitationDeletedEventHandler InvitationDeleted;
        /// <summary>
        /// SyncWarningAdded and SyncWarningDeleted report changes to the set of warnings that the
        /// SyncWarnings collection exposes.
        /// </summary>
        public virtual extern event _IP2PEvents_SyncWarningAddedEventHandler SyncWarningAdded;
        public virtual extern event _IP2PEvents_SyncWarningDeletedEventHandler SyncWarningDeleted;
        public virtual extern event _IP2PEvents_LocalPeerDeletedEventHandler LocalPeerDeleted;
        public virtual extern event _IP2PEvents_ListeningPortChangedEventHandler ListeningPortChanged;
        public virtual extern event _IP2PEvents_ActiveTransferStartedEventHandler ActiveTransferStarted;
        public virtual extern event _IP2PEvents_IllegalFileChangeEventHandler IllegalFileChange;
        public virtual extern event _IP2PEvents_NetworkSizeWarningEventHandler NetworkSizeWarning;
        public virtual extern event _IP2PEvents_NetworkSizeExceededEventHandler NetworkSizeExceeded;
        /// <summary>
        /// FileSyncStatus closes the list of events declared for the source interface.
        /// </summary>
        public virtual extern event _IP2PEvents_FileSyncStatusEventHandler FileSyncStatus;
    }

    /// <summary>
    /// No explicit values are given, so the members are numbered 0 to 5 in the order written.
    /// Inserting or reordering members changes every number after that point.
    /// </summary>
    public enum P2PFileOperation
    {
        ModifyOperation,
        RenameOperation,
        MoveOperation,
        DeleteOperation,
        AddOperation,
        UnsetReadOnlyOperation,
    }

    /// <summary>
    /// COM class behind the P2PFile objects the root object returns. CheckOut, CheckIn and Resync
    /// are its only actions; everything else is read-only.
    /// </summary>
    [Guid("980B6A58-A8BE-4968-BC84-0C6A994BE6AB")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [ComImport]
    public class P2PFileClass : IP2PFile, P2PFile
    {
        /// <summary>
        /// CheckOut at 3 and CheckIn at 4 sit between the ids properties TeamUniqueId (2) and
        /// Filename (5).
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        public virtual extern bool CheckOut();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(4)]
        public virtual extern bool CheckIn();
        /// <summary>
        /// Resync's id 19 lies above the highest property id, 16.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(19)]
        public virtual extern bool Resync();

        // Properties; their dispatch ids fill the gaps the methods leave.
        [DispId(1)]
        public virtual extern ulong UniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        [DispId(2)]
        public virtual extern ulong TeamUniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; }
        [DispId(5)]
        public virtual extern string Filename { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(6)]
        public virtual extern string FullFilename { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(7)]
        public virtual extern ulong FileSize { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get; }
        /// <summary>
        /// CheckSum, Version and ModifiedDate each have a Local-prefixed twin of the same type. The
        /// dates are strings, not date types.
        /// </summary>
        [DispId(8)]
        public virtual extern string CheckSum { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(9)]
        public virtual extern uint Version { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] get; }
        [DispId(10)]
        public virtual extern string ModifiedDate { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(11)]
        public virtual extern string OwnerUser { [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(12)]
        public virtual extern string LocalCheckSum { [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(13)]
        public virtual extern uint LocalVersion { [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] get; }
        [DispId(14)]
        public virtual extern string LocalModifiedDate { [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// SyncStatus and SyncType are raw uints, not enums, so their values are not named in
        /// managed code.
        /// </summary>
        [DispId(15)]
        public virtual extern uint SyncStatus { [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] get; }
        [DispId(16)]
        public virtual extern uint SyncType { [MethodImpl(MethodImplOptions.InternalCall), DispId(16)] get; }
    }

    /// <summary>
    /// COM class behind the P2PMessage objects CreateMessage and GetMessageW return. AddRecipient
    /// is its only action.
    /// </summary>
    [Guid("1B23C98F-2FEA-4487-B979-0EFEE8FC1F6C")]
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class P2PMessageClass : IP2PMessage, P2PMessage
    {
        /// <summary>
        /// Recipients are added by ulong peer id, the type of P2PPeerClass.UniqueId.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(6)]
        public virtual extern bool AddRecipient([In] ulong peerUId);

        // Properties; their dispatch ids fill the gaps the methods leave.
        [DispId(1)]
        public virtual extern ulong UniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        [DispId(2)]
        public virtual extern string Body { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        public virtual extern ulong SenderUniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; }
        /// <summary>
        /// An object marshaled as UnmanagedType.Struct is a VARIANT, so the date arrives as a boxed
        /// value whose runtime type the caller must check before casting.
        /// </summary>
        [DispId(4)]
        public virtual extern object ReceivedDate { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.Struct)] get; }
    }

    /// <summary>
    /// COM class behind the P2PPeer objects GetPeer and GetPeerByEmail return. Its custom-data
    /// methods are keyed by team id.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("B70E25F9-3F89-451A-B64A-D4DDAD6047CF")]
    [ComImport]
    public class P2PPeerClass : IP2PPeer, P2PPeer
    {
        /// <summary>
        /// Custom data is stored per team, so the same peer can hold different strings for
        /// different team ids.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string GetCustomData([In] ulong teamUid);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern bool SetCustomData([In] ulong teamUid, [In] [MarshalAs(UnmanagedType.BStr)] string customData);

        // Properties; their dispatch ids fill the gaps the methods leave.
        [DispId(1)]
        public virtual extern ulong UniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        [DispId(2)]
        public virtual extern string Email { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        public virtual extern string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        public virtual extern string Device { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(5)]
        public virtual extern bool Online { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] get; }
        /// <summary>
        /// Four address strings are exposed as separate properties, IPAddress through IPAddress3,
        /// at ids 6 to 9.
        /// </summary>
        [DispId(6)]
        public virtual extern string IPAddress { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(7)]
        public virtual extern string IPAddress1 { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(8)]
        public virtual extern string IPAddress2 { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(9)]
        public virtual extern string IPAddress3 { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Version here is a string, whereas P2PFileClass.Version is a uint.
        /// </summary>
        [DispId(10)]
        public virtual extern string Version { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// COM class for sync warnings, with two ways to resolve a warning and one way to delete it.
    /// </summary>
    [ComImport]
    [ClassInterface(ClassInterfaceType.None)]
    [Guid("BA84ACC3-F019-42E3-B606-5099E2AD70D5")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    public class P2PSyncWarningClass : IP2PSyncWarning, P2PSyncWarning
    {
        /// <summary>
        /// Resolve and ResolveConflictRename both return SyncWarningResult; the latter adds a
        /// renameBackup flag. Delete returns only a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(12)]
        public virtual extern SyncWarningResult Resolve();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(13)]
        public virtual extern bool Delete();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(14)]
        public virtual extern SyncWarningResult ResolveConflictRename([In] bool renameBackup);

        // Properties; their dispatch ids fill the gaps the methods leave.
        [DispId(1)]
        public virtual extern ulong UniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        [DispId(2)]
        public virtual extern SyncWarningType Type { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; }
        /// <summary>
        /// Filename stands apart from LocalFilename and LocalFolder, which give the local side of
        /// the warning.
        /// </summary>
        [DispId(3)]
        public virtual extern string Filename { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        public virtual extern string LocalFilename { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(5)]
        public virtual extern string LocalFolder { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(6)]
        public virtual extern ulong TeamUniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; }
    }

    /// <summary>
    /// COM class behind the P2PInvitation objects that ProcessInvitationFile and GetInvitation
    /// return.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [Guid("AB640490-9340-4B7E-B334-4C99108AF327")]
    [ClassInterface(ClassInterfaceType.None)]
    public class P2PInvitationClass : IP2PInvitation, P2PInvitation
    {
        /// <summary>
        /// Respond takes a folder, teamPeerCustomData and watch-folder flag of the same types as
        /// CreateTeam's Folder, teamPeerCustomData and WatchFolder, led by a bool with the same
        /// name as the Response property.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(5)]
        public virtual extern bool Respond([In] bool Response, [In] [MarshalAs(UnmanagedType.BStr)] string Folder, [In] [MarshalAs(UnmanagedType.BStr)] string teamPeerCustomData, [In] bool WatchFolder);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(8)]
        public virtual extern bool Delete();
        /// <summary>
        /// Removes a user by email, the same key type GetInvitation pairs with a team id.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(11)]
        public virtual extern bool RemoveUser([In] [MarshalAs(UnmanagedType.BStr)] string Email);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(16)]
        public virtual extern bool Cancel();

        // Properties; their dispatch ids fill the gaps the methods leave.
        [DispId(1)]
        public virtual extern string HostName { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(2)]
        public virtual extern string RecipientEmail { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// The bool Response property shares its name with Respond's first parameter.
        /// </summary>
        [DispId(3)]
        public virtual extern bool Response { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; }
        [DispId(4)]
        public virtual extern string TeamName { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(6)]
        public virtual extern ulong TeamUniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; }
        [DispId(7)]
        public virtual extern string TeamCustomData { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(9)]
        public virtual extern string customData { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// SizeLimit, SizeUsed, SizeWarningPercent and SizeLimitAction have the types of
        /// CreateTeam's size arguments: ulong, ulong, uint and OverSizeAction.
        /// </summary>
        [DispId(10)]
        public virtual extern ulong SizeLimit { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] get; }
        [DispId(12)]
        public virtual extern ulong SizeUsed { [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] get; }
        [DispId(13)]
        public virtual extern uint SizeWarningPercent { [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] get; }
        [DispId(14)]
        public virtual extern OverSizeAction SizeLimitAction { [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] get; }
    }
}
