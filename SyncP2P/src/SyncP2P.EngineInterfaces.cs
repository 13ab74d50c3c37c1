/*
 * Declares managed views of a peer-to-peer sync engine that lives in COM: the main IP2P interface
 * plus file, invitation and message interfaces and index-and-enumerate collections. Each GUID is
 * the interface id the runtime asks the COM object for when a reference is cast to that interface.
 * None of the members has a managed body, so every call crosses the interop layer, which turns
 * strings into BSTRs and wraps returned interface pointers. Objects are found from IP2P by 64-bit
 * unique ids, names or collection properties, and ids read from one object, such as a file's
 * TeamUniqueId, are what the id-taking lookups expect.
 */
using System;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace SyncP2P
{
    /// <summary>
    /// Members of a ComImport interface map to slots in declaration order, so reordering or
    /// inserting members changes which native entry an early-bound call reaches, while the DispId
    /// values serve calls made through IDispatch. No PreserveSig is set, so a failing HRESULT
    /// surfaces as an exception even on bool-returning methods. Nothing in these declarations
    /// enforces a call order such as Init before Start.
    /// </summary>
    [Guid("1ED2A303-5426-4B08-BE8A-6B5C1F9CEA15")]
    [TypeLibType(4160)]
    [ComImport]
    public interface IP2P
    {
        /// <summary>
        /// The bool is a separate success value from the HRESULT, and in COM interfaces a bool is
        /// marshaled as VARIANT_BOOL by default.
        /// </summary>
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        bool Start();
        /// <summary>
        /// All six arguments are input-only, and the four strings are copied into BSTRs that the
        /// marshaler frees after the call.
        /// </summary>
        [DispId(2), MethodImpl(MethodImplOptions.InternalCall)]
        bool CreatePeer([In, MarshalAs(UnmanagedType.BStr)] string Email, [In, MarshalAs(UnmanagedType.BStr)] string userName, [In, MarshalAs(UnmanagedType.BStr)] string password, [In, MarshalAs(UnmanagedType.BStr)] string Device, [In] bool existingUser, [In] bool deletePrevious);
        /// <summary>
        /// SetOption and GetOption exchange options purely as name and value strings, so nothing at
        /// compile time checks a name or the value's format.
        /// </summary>
        [DispId(4), MethodImpl(MethodImplOptions.InternalCall)]
        bool SetOption([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string value);
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        string GetOption([In, MarshalAs(UnmanagedType.BStr)] string Name);
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        bool Login();
        [DispId(7), MethodImpl(MethodImplOptions.InternalCall)]
        bool Logoff();
        [DispId(10), MethodImpl(MethodImplOptions.InternalCall)]
        bool Stop();
        /// <summary>
        /// A null interface pointer comes back as a null reference, so callers of this and the
        /// other lookups need to handle null.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(15), MethodImpl(MethodImplOptions.InternalCall)]
        P2PPeer GetPeer([In] ulong UniqueId);
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        P2PPeer GetPeerByEmail([In, MarshalAs(UnmanagedType.BStr)] string peerName);
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x11), MethodImpl(MethodImplOptions.InternalCall)]
        P2PTeam GetTeam([In] ulong UniqueId);
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x12), MethodImpl(MethodImplOptions.InternalCall)]
        P2PTeam GetTeamByName([In, MarshalAs(UnmanagedType.BStr)] string TeamName);
        /// <summary>
        /// The relative-name lookup pairs the path with a team id, while the absolute-name lookup
        /// takes the full path alone.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x13), MethodImpl(MethodImplOptions.InternalCall)]
        P2PFile GetFile([In] ulong FileUniqueId);
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(20), MethodImpl(MethodImplOptions.InternalCall)]
        P2PFile GetFileByRelativeName([In, MarshalAs(UnmanagedType.BStr)] string relativeFilename, [In] ulong teamUid);
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x15)]
        P2PFile GetFileByAbsoluteName([In, MarshalAs(UnmanagedType.BStr)] string FullFilename);
        /// <summary>
        /// SendMessage takes the same P2PMessage type that CreateMessage returns.
        /// </summary>
        [DispId(0x18), MethodImpl(MethodImplOptions.InternalCall)]
        bool SendMessage([In, MarshalAs(UnmanagedType.Interface)] P2PMessage message);
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall)]
        P2PMessage CreateMessage([In, MarshalAs(UnmanagedType.BStr)] string messageBody);
        /// <summary>
        /// Takes the same 64-bit message id type that DeleteMessage does.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall)]
        P2PMessage GetMessageW([In] ulong MessageUniqueId);
        /// <summary>
        /// ShareFile, UpdateFile and DeleteFile take a single filename and no team id, unlike the
        /// batch forms that follow.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(30), MethodImpl(MethodImplOptions.InternalCall)]
        P2PFile ShareFile([In, MarshalAs(UnmanagedType.BStr)] string Filename);
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x1f), MethodImpl(MethodImplOptions.InternalCall)]
        P2PFile UpdateFile([In, MarshalAs(UnmanagedType.BStr)] string Filename);
        [DispId(0x20), MethodImpl(MethodImplOptions.InternalCall)]
        bool DeleteFile([In, MarshalAs(UnmanagedType.BStr)] string Filename);
        /// <summary>
        /// The untyped Array lets any element type compile, and the interop layer passes it as a
        /// SAFEARRAY together with the team id.
        /// </summary>
        [DispId(0x21), MethodImpl(MethodImplOptions.InternalCall)]
        bool ShareFiles([In] Array fileNames, [In] ulong teamUid);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x22)]
        bool UpdateFiles([In] Array fileNames, [In] ulong teamUid);
        [DispId(0x23), MethodImpl(MethodImplOptions.InternalCall)]
        bool DeleteFiles([In] Array fileNames, [In] ulong teamUid);
        /// <summary>
        /// Nine positional parameters where three strings sit side by side and two ulong sizes are
        /// adjacent, so swapping arguments of the same type still compiles; OverSizeAction travels
        /// as its underlying integer.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x24)]
        P2PTeam CreateTeam([In, MarshalAs(UnmanagedType.BStr)] string Name, [In, MarshalAs(UnmanagedType.BStr)] string Folder, [In, MarshalAs(UnmanagedType.BStr)] string customData, [In, MarshalAs(UnmanagedType.BStr)] string teamPeerCustomData, [In] bool WatchFolder, [In] ulong SizeLimit, [In] ulong currentSize, [In] uint warningSizePercent, [In] OverSizeAction action);
        /// <summary>
        /// Returns nothing, so failure shows only as an exception from the HRESULT.
        /// </summary>
        [DispId(0x25), MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteAccount();
        [DispId(0x26), MethodImpl(MethodImplOptions.InternalCall)]
        bool Init([In, MarshalAs(UnmanagedType.BStr)] string accountFolder, [In, MarshalAs(UnmanagedType.BStr)] string logFilename);
        /// <summary>
        /// Two bool flags select what the returned string includes, while GetAccountInfo2 takes a
        /// user name and password explicitly.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x29)]
        string GetAccountInfo([In] bool returnCustomData, [In] bool returnUsersForInvitedTeams);
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2a)]
        string GetAccountInfo2([In, MarshalAs(UnmanagedType.BStr)] string userName, [In, MarshalAs(UnmanagedType.BStr)] string password, [In] bool returnCustomData);
        /// <summary>
        /// Takes the same 64-bit id type that GetPeer uses.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2b)]
        bool DeletePeerFromServer([In] ulong UniqueId);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2c)]
        bool SendConfirmationEmail();
        /// <summary>
        /// ProcessInvitationFile reads an invitation from a file, and JoinExistingTeam pairs a team
        /// id with a local folder.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x2d), MethodImpl(MethodImplOptions.InternalCall)]
        P2PInvitation ProcessInvitationFile([In, MarshalAs(UnmanagedType.BStr)] string Filename);
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x2e), MethodImpl(MethodImplOptions.InternalCall)]
        P2PTeam JoinExistingTeam([In] ulong teamUid, [In, MarshalAs(UnmanagedType.BStr)] string Folder);
        /// <summary>
        /// IsValidAccount takes an email and password, while DoesUserExist checks the email alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x2f)]
        bool IsValidAccount([In, MarshalAs(UnmanagedType.BStr)] string Email, [In, MarshalAs(UnmanagedType.BStr)] string password);
        [DispId(0x30), MethodImpl(MethodImplOptions.InternalCall)]
        bool DoesUserExist([In, MarshalAs(UnmanagedType.BStr)] string Email);
        /// <summary>
        /// Looks up an invitation by team id and recipient email rather than by a single unique id.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x31), MethodImpl(MethodImplOptions.InternalCall)]
        P2PInvitation GetInvitation([In] ulong teamUid, [In, MarshalAs(UnmanagedType.BStr)] string Email);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(50)]
        bool DeleteMessage([In] ulong MessageUniqueId);
        /// <summary>
        /// Both limits are unsigned, so negative values cannot be passed.
        /// </summary>
        [DispId(0x34), MethodImpl(MethodImplOptions.InternalCall)]
        void SetLogParams([In] uint logLevel, [In] uint maxFileSize);
        [DispId(0x35), MethodImpl(MethodImplOptions.InternalCall)]
        bool UpdateLocalPeerCustomData([In, MarshalAs(UnmanagedType.BStr)] string customData);
        [DispId(0x37), MethodImpl(MethodImplOptions.InternalCall)]
        bool LicenseUser([In, MarshalAs(UnmanagedType.BStr)] string licenseKey, [In, MarshalAs(UnmanagedType.BStr)] string expiryDate);
        /// <summary>
        /// The uint wait caps at 4,294,967,295 milliseconds, roughly 49.7 days.
        /// </summary>
        [DispId(0x3d), MethodImpl(MethodImplOptions.InternalCall)]
        void DemoWait([In] uint milliseconds);
        /// <summary>
        /// InsertStat, UpdateStat and SaveStats work on key and description strings, and
        /// UpdateStat's third flag is passed straight through.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3e)]
        void InsertStat([In, MarshalAs(UnmanagedType.BStr)] string key, [In, MarshalAs(UnmanagedType.BStr)] string description);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3f)]
        void UpdateStat([In, MarshalAs(UnmanagedType.BStr)] string key, [In, MarshalAs(UnmanagedType.BStr)] string description, [In] bool insertIfChanged);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40)]
        void SaveStats();
        [DispId(0x41), MethodImpl(MethodImplOptions.InternalCall)]
        void TakeFolderScreenshot();
        /// <summary>
        /// The timestamp is a plain string rather than a DateTime, so its format is not fixed by
        /// this signature.
        /// </summary>
        [DispId(0x42), MethodImpl(MethodImplOptions.InternalCall)]
        void SetControlPoint([In] ulong upSpeed, [In] ulong downSpeed, [In, MarshalAs(UnmanagedType.BStr)] string timestamp);
        /// <summary>
        /// The email comes first and then the team id, the same shape as DoOverSizeLimitAction.
        /// </summary>
        [DispId(0x44), MethodImpl(MethodImplOptions.InternalCall)]
        void UpdateOthersRights([In, MarshalAs(UnmanagedType.BStr)] string Email, [In] ulong TeamUniqueId);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x45)]
        void DoOverSizeLimitAction([In, MarshalAs(UnmanagedType.BStr)] string file, [In] ulong TeamUniqueId);
        [DispId(70), MethodImpl(MethodImplOptions.InternalCall)]
        void DisableLoadControl();
        /// <summary>
        /// Both ids are ulong, so passing the peer id first compiles silently and sends the values
        /// to the wrong parameters.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x47)]
        void RemoveOtherPeerFromTeam([In] ulong TeamUniqueId, [In] ulong PeerUniqueId);
        [DispId(0x48), MethodImpl(MethodImplOptions.InternalCall)]
        void DeleteOtherTeam([In] ulong TeamUniqueId);
        [DispId(0x49), MethodImpl(MethodImplOptions.InternalCall)]
        void InviteOtherTeam();
        /// <summary>
        /// Additional emails are read and written as one string, not as an array.
        /// </summary>
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x4b)]
        string GetAdditionalEmails();
        [DispId(0x4c), MethodImpl(MethodImplOptions.InternalCall)]
        bool SetAdditionalEmails([In, MarshalAs(UnmanagedType.BStr)] string additionalEmails);

        // Properties; their dispatch ids fill the gaps the methods leave.
        [DispId(3)]
        ulong PeerUniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; }
        /// <summary>
        /// Every property in these interfaces is get-only; strings come back as BSTRs copied into
        /// managed strings.
        /// </summary>
        [DispId(8)]
        string userName { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Error and ErrorDescription are the members here that expose error detail beyond the bool
        /// results.
        /// </summary>
        [DispId(9)]
        ErrorNumber Error { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] get; }
        [DispId(11)]
        string ErrorDescription { [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Each collection property returns a fresh interface reference from the COM object.
        /// </summary>
        [DispId(12)]
        CP2PTeamCollection Teams { [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(13)]
        CP2PPeerCollection Peers { [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(14)]
        CP2PInvitationCollection ReceivedInvitations { [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// Sent and received invitations share one collection type.
        /// </summary>
        [DispId(0x16)]
        CP2PInvitationCollection SentInvitations { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x16)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x17)]
        CP2PMessageCollection ReceivedMessages { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x17)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// SentMessages, ReceivedMessages and AllMessages all share the CP2PMessageCollection type.
        /// </summary>
        [DispId(0x1b)]
        CP2PMessageCollection SentMessages { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1b)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x1c)]
        CP2PMessageCollection AllMessages { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1c)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x1d)]
        CP2PSyncWarningCollection SyncWarnings { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x1d)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x27)]
        string LocalMacAddress { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x27)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Both transfer-status properties return the same TransferStatus enum.
        /// </summary>
        [DispId(0x28)]
        TransferStatus FileSharingTransferStatus { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x28)] get; }
        [DispId(0x33)]
        TransferStatus OutlookTransferStatus { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x33)] get; }
        [DispId(0x36)]
        ulong StoredFileSize { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x36)] get; }
        /// <summary>
        /// Both speeds are 32-bit here, while SetControlPoint takes 64-bit speeds.
        /// </summary>
        [DispId(0x38)]
        uint UploadSpeed { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x38)] get; }
        [DispId(0x39)]
        uint DownloadSpeed { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x39)] get; }
        [DispId(0x3a)]
        ServerConnectionType ConnectionType { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x3a)] get; }
    }

    /// <summary>
    /// Exposes a single tracked file: three actions plus read-only metadata. Several properties
    /// come in pairs with a Local prefix, such as CheckSum and LocalCheckSum, each pair having the
    /// same type.
    /// </summary>
    [Guid("CF23541C-75A9-4A7E-8EDF-E3E76B4856D5")]
    [TypeLibType(4160)]
    [ComImport]
    public interface IP2PFile
    {
        /// <summary>
        /// CheckOut, CheckIn and Resync each report success as a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        bool CheckOut();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        bool CheckIn();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x13)]
        bool Resync();

        // Properties; their dispatch ids fill the gaps the methods leave.
        [DispId(1)]
        ulong UniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        /// <summary>
        /// The team id type matches what GetTeam and the batch file methods take.
        /// </summary>
        [DispId(2)]
        ulong TeamUniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; }
        [DispId(5)]
        string Filename { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(6)]
        string FullFilename { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(7)]
        ulong FileSize { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get; }
        /// <summary>
        /// CheckSum and LocalCheckSum are strings, so compare them as text.
        /// </summary>
        [DispId(8)]
        string CheckSum { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(9)]
        uint Version { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] get; }
        /// <summary>
        /// ModifiedDate and LocalModifiedDate are strings, not DateTime values, so their format is
        /// not fixed by these declarations.
        /// </summary>
        [DispId(10)]
        string ModifiedDate { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(11)]
        string OwnerUser { [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(12)]
        string LocalCheckSum { [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(13)]
        uint LocalVersion { [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] get; }
        [DispId(14)]
        string LocalModifiedDate { [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// SyncStatus and SyncType are raw uint values with no enum here to name them.
        /// </summary>
        [DispId(15)]
        uint SyncStatus { [MethodImpl(MethodImplOptions.InternalCall), DispId(15)] get; }
        [DispId(16)]
        uint SyncType { [MethodImpl(MethodImplOptions.InternalCall), DispId(16)] get; }
    }

    /// <summary>
    /// Indexed, enumerable view of files that has the same shape as the other collection interfaces
    /// below. Inheriting IEnumerable is what lets C# foreach bind to GetEnumerator.
    /// </summary>
    [Guid("66C3DC65-B9F8-4289-8281-57351C462696")]
    [TypeLibType(4288)]
    [ComImport]
    public interface IP2PFileCollection : IEnumerable
    {
        /// <summary>
        /// The index is unsigned, so negative values cannot be passed, and these declarations state
        /// neither its base nor its upper bound.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        P2PFile Item([In] uint Index);
        /// <summary>
        /// DispId -4 is the standard COM id for the new-enumerator member, and
        /// EnumeratorToEnumVariantMarshaler wraps the returned IEnumVARIANT as a .NET IEnumerator.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
        IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Exposes one team invitation. Its size properties mirror CreateTeam's SizeLimit, currentSize,
    /// warningSizePercent and action parameters in type.
    /// </summary>
    [Guid("38FBDF95-9476-4152-BF5F-A40E5698EB58")]
    [TypeLibType(4160)]
    [ComImport]
    public interface IP2PInvitation
    {
        /// <summary>
        /// Respond's Folder, teamPeerCustomData and WatchFolder parameters match the ones
        /// CreateTeam takes, along with the accept-or-decline bool.
        /// </summary>
        [DispId(5), MethodImpl(MethodImplOptions.InternalCall)]
        bool Respond([In] bool Response, [In, MarshalAs(UnmanagedType.BStr)] string Folder, [In, MarshalAs(UnmanagedType.BStr)] string teamPeerCustomData, [In] bool WatchFolder);
        [DispId(8), MethodImpl(MethodImplOptions.InternalCall)]
        bool Delete();
        /// <summary>
        /// Removes a user by email, the same key that GetInvitation takes.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(11)]
        bool RemoveUser([In, MarshalAs(UnmanagedType.BStr)] string Email);
        [DispId(0x10), MethodImpl(MethodImplOptions.InternalCall)]
        bool Cancel();

        // Properties; their dispatch ids fill the gaps the methods leave.
        [DispId(1)]
        string HostName { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(2)]
        string RecipientEmail { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        bool Response { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; }
        [DispId(4)]
        string TeamName { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(6)]
        ulong TeamUniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; }
        [DispId(7)]
        string TeamCustomData { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(9)]
        string customData { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(10)]
        ulong SizeLimit { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] get; }
        [DispId(12)]
        ulong SizeUsed { [MethodImpl(MethodImplOptions.InternalCall), DispId(12)] get; }
        [DispId(13)]
        uint SizeWarningPercent { [MethodImpl(MethodImplOptions.InternalCall), DispId(13)] get; }
        /// <summary>
        /// Read back as the OverSizeAction enum that CreateTeam accepts.
        /// </summary>
        [DispId(14)]
        OverSizeAction SizeLimitAction { [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] get; }
    }

    /// <summary>
    /// Same index-plus-enumerator shape as the file collection, with P2PInvitation items.
    /// </summary>
    [TypeLibType(4160)]
    [Guid("3E866213-413F-440F-BAE3-F7A71882835B")]
    [ComImport]
    public interface IP2PInvitationCollection : IEnumerable
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        P2PInvitation Item([In] uint Index);
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
        IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Exposes one message: a single AddRecipient method that takes a peer's 64-bit id, and
    /// read-only message data.
    /// </summary>
    [Guid("8E43DAD0-F6A3-4E69-A267-9CBC78513CE6")]
    [TypeLibType(4160)]
    [ComImport]
    public interface IP2PMessage
    {
        [DispId(6), MethodImpl(MethodImplOptions.InternalCall)]
        bool AddRecipient([In] ulong peerUId);

        // Properties; their dispatch ids fill the gaps the methods leave.
        [DispId(1)]
        ulong UniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        [DispId(2)]
        string Body { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// The sender id has the same type that GetPeer takes.
        /// </summary>
        [DispId(3)]
        ulong SenderUniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] get; }
        /// <summary>
        /// UnmanagedType.Struct on an object means a VARIANT, so the runtime type of the returned
        /// value depends on the variant type the engine sends.
        /// </summary>
        [DispId(4)]
        object ReceivedDate { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.Struct)] get; }
    }

    /// <summary>
    /// Same index-plus-enumerator shape as the other collections, with P2PMessage items.
    /// </summary>
    [Guid("7149C4E1-E92C-4DC1-81E2-DD9832473D60")]
    [TypeLibType(4160)]
    [ComImport]
    public interface IP2PMessageCollection : IEnumerable
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(1)]
        P2PMessage Item([In] uint Index);
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4), MethodImpl(MethodImplOptions.InternalCall)]
        IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Same index-plus-enumerator shape, with P2PMessageRecipient items.
    /// </summary>
    [Guid("14FF607B-4791-4B70-AB85-C37093921482")]
    [TypeLibType(4160)]
    [ComImport]
    public interface IP2PMessageRecipientCollection : IEnumerable
    {
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(1), MethodImpl(MethodImplOptions.InternalCall)]
        P2PMessageRecipient Item([In] uint Index);
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(-4)]
        IEnumerator GetEnumerator();
    }
}
