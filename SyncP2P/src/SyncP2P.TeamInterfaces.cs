/*
 * Declares managed views of COM dual interfaces for a native component that shares folders among
 * teams of peers, plus two enums passed across that boundary. None of the members has a managed
 * body, so every call goes through the runtime's COM wrappers to the native side. A team exposes
 * its peers through Peers. The peer and team collections yield items by uint index or through
 * foreach via the enumerator marshaler. Peers and teams carry ulong UniqueId values, which other
 * calls take back as teamUid or peerUId keys, while some team calls name users by email instead.
 */
namespace SyncP2P
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The explicit values pin Sent to 0 and Received to 1, so reordering the members does not
    /// change their integers.
    /// </summary>
    public enum InvitationType
    {
        Sent = 0,
        Received = 1
    }

    /// <summary>
    /// Members take the implicit values 0 through 3 in declaration order and cross to the native
    /// side as those integers, so inserting or reordering members would change what it reads.
    /// </summary>
    public enum OverSizeAction
    {
        ActionWarnOnly,
        ActionMoveFile,
        ActionDeleteFile,
        ActionUnused
    }

    /// <summary>
    /// 0x1040 is TypeLibTypeFlags.FDual combined with FDispatchable, so the interface can be called
    /// through its vtable or by dispatch id. ComImport maps members to vtable slots in declaration
    /// order, so no member may be moved, inserted or removed.
    /// </summary>
    [ComImport, Guid("EE8A22D6-E8CD-46BD-ABB4-2B7C72DC5E54"), TypeLibType(0x1040)]
    public interface IP2PPeer
    {
        /// <summary>
        /// Both custom data calls take a teamUid alongside the peer, so reads and writes are
        /// addressed per team. The returned BSTR is turned into a managed string by the marshaler.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(13)][return: MarshalAs(UnmanagedType.BStr)]
        string GetCustomData([In] ulong teamUid);
        /// <summary>
        /// Without PreserveSig, a failing HRESULT surfaces as a COMException, and the bool is the
        /// native retval, marshaled as a VARIANT_BOOL by default on COM interfaces.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(14)]
        bool SetCustomData([In] ulong teamUid, [MarshalAs(UnmanagedType.BStr), In] string customData);

        // Properties; their dispatch ids fill the gaps the methods leave.
        [DispId(1)]
        ulong UniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        [DispId(2)]
        string Email { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(3)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        string Device { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(5)]
        bool Online { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] get; }
        [DispId(6)]
        string IPAddress { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(7)]
        string IPAddress1 { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(8)]
        string IPAddress2 { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(9)]
        string IPAddress3 { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(10)]
        string Version { [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] [return: MarshalAs(UnmanagedType.BStr)] get; }
    }

    /// <summary>
    /// The collection is read through Item with a uint index or through foreach.
    /// </summary>
    [ComImport, Guid("68C4CBB0-748E-47C4-8BD8-756C7DCD11DD"), TypeLibType(0x1040)]
    public interface IP2PPeerCollection : IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)][return: MarshalAs(UnmanagedType.Interface)]
        P2PPeer Item([In] uint Index);
        /// <summary>
        /// DispId -4 is DISPID_NEWENUM. The custom marshaler wraps the native IEnumVARIANT as an
        /// IEnumerator so foreach works. The new modifier redeclares the method so it takes a slot
        /// in this interface's own vtable.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)][return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// The collection offers only enumeration, with no indexed Item, so warnings are reached by
    /// iterating.
    /// </summary>
    [ComImport, Guid("4DD682CB-B96A-454F-9A96-11FC190EAA12"), TypeLibType(0x1040)]
    public interface IP2PSyncWarningCollection : IEnumerable
    {
        /// <summary>
        /// The enumerator is non-generic, so each warning comes back as an object and needs a cast.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)][return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Users are addressed in two ways. InviteUser, RemoveUser and SetRights take an email, while
    /// RemovePeer and GetRights take a peer UniqueId, so a caller may need both values from an
    /// IP2PPeer.
    /// </summary>
    [ComImport, Guid("C65624A5-25F7-4038-9B70-C668CC7BC24D"), TypeLibType(0x1040)]
    public interface IP2PTeam
    {
        /// <summary>
        /// Every string goes across as a BSTR, with a null string passed as a null BSTR. The rights
        /// travel as the UserRights enum's integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)]
        bool InviteUser([MarshalAs(UnmanagedType.BStr), In] string Email, [MarshalAs(UnmanagedType.BStr), In] string emailTemplate, [MarshalAs(UnmanagedType.BStr), In] string emailTemplateName, [MarshalAs(UnmanagedType.BStr), In] string customData, [In] UserRights rights);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(2)]
        bool SetCustomData([MarshalAs(UnmanagedType.BStr), In] string customData);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(3)]
        bool RemoveUser([MarshalAs(UnmanagedType.BStr), In] string Email);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(4)]
        bool ChangeName([MarshalAs(UnmanagedType.BStr), In] string newName);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(5)]
        bool Delete();
        /// <summary>
        /// ChangeFolder and InitFolder both take a folder path string. The Folder property is the
        /// only reader of the path.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(10)]
        bool ChangeFolder([MarshalAs(UnmanagedType.BStr), In] string newFolder);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(12)]
        bool InitFolder([MarshalAs(UnmanagedType.BStr), In] string Folder);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(13)]
        bool LeaveTeam();
        /// <summary>
        /// This is paired with the read-only WatchFolder property. Rescan is a separate call that
        /// takes no arguments.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x11)]
        bool SetWatchFolder([In] bool WatchFolder);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x12)]
        bool Rescan();
        [DispId(0x13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool RemovePeer([In] ulong peerUId);
        /// <summary>
        /// MarkRead and MarkUnread take no arguments and pair with the read-only Unread property.
        /// </summary>
        [DispId(0x15), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool MarkRead();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x16)]
        bool MarkUnread();
        [DispId(0x17), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool SetRights([MarshalAs(UnmanagedType.BStr), In] string Email, [In] UserRights newRights);
        /// <summary>
        /// GetRights looks a user up by peer UniqueId, unlike SetRights above, which takes an
        /// email.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x18)]
        UserRights GetRights([In] ulong peerUId);
        /// <summary>
        /// The size values are ulongs with no unit fixed here. The limit and the warning each have
        /// their own getter and setter.
        /// </summary>
        [DispId(0x19), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        ulong GetNetworkSize();
        [DispId(0x1a), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        ulong GetNetworkSizeLimit();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1b)]
        ulong GetNetworkSizeWarning();
        /// <summary>
        /// The warning threshold has a ulong absolute form and a uint percent form.
        /// IsNetworkSizeWarningPercent reports a bool alongside them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1c)]
        uint GetNetworkSizeWarningPercent();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x1d)]
        bool SetNetworkSizeLimit([In] ulong size);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(30)]
        bool SetNetworkSizeWarning([In] ulong size);
        [DispId(0x1f), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool SetNetworkSizeWarningPercent([In] uint size);
        [DispId(0x20), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool IsNetworkSizeWarningPercent();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x21)]
        OverSizeAction GetOverSizeLimitAction();
        [DispId(0x22), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool SetOverSizeLimitAction([In] OverSizeAction action);
        [DispId(0x23), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool TestNetworkIntegrity();

        // Properties; their dispatch ids fill the gaps the methods leave.
        [DispId(6)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(7)]
        ulong UniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get; }
        [DispId(8)]
        string Folder { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Peers is typed as CP2PPeerCollection and marshaled as an interface pointer, which the
        /// runtime wraps before returning.
        /// </summary>
        [DispId(9)]
        CP2PPeerCollection Peers { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// This property is read-only. SetCustomData is the only call here that writes team custom
        /// data.
        /// </summary>
        [DispId(11)]
        string customData { [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(14)]
        bool WatchFolder { [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] get; }
        [DispId(0x14)]
        bool Unread { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x14)] get; }
    }

    /// <summary>
    /// The collection has the same shape as IP2PPeerCollection, except that Item returns P2PTeam.
    /// </summary>
    [ComImport, Guid("4519E4E5-A62F-495E-8425-AC3965465FE4"), TypeLibType(0x1040)]
    public interface IP2PTeamCollection : IEnumerable
    {
        /// <summary>
        /// Because PreserveSig is not set, a failing HRESULT for a bad index reaches the caller as
        /// an exception rather than a return value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(1)][return: MarshalAs(UnmanagedType.Interface)]
        P2PTeam Item([In] uint Index);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(-4)][return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType="System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        new IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Guid and TypeLibType are listed in a different order from the other interfaces, and
    /// attribute order has no effect.
    /// </summary>
    [ComImport, TypeLibType(0x1040), Guid("3978BC98-DB0E-4707-8F61-1D11B5C268E8")]
    public interface IP2PSyncWarning
    {
        /// <summary>
        /// Resolve and ResolveConflictRename both return a SyncWarningResult, while Delete returns
        /// a bool. renameBackup is the only input that shapes a resolution.
        /// </summary>
        [DispId(12), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        SyncWarningResult Resolve();
        [DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        bool Delete();
        [DispId(14), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        SyncWarningResult ResolveConflictRename([In] bool renameBackup);

        // Properties; their dispatch ids fill the gaps the methods leave.
        [DispId(1)]
        ulong UniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] get; }
        [DispId(2)]
        SyncWarningType Type { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] get; }
        [DispId(3)]
        string Filename { [MethodImpl(MethodImplOptions.InternalCall), DispId(3)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(4)]
        string LocalFilename { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(5)]
        string LocalFolder { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// TeamUniqueId is a ulong like IP2PTeam.UniqueId, so a warning can be matched to a team by
        /// comparing the two.
        /// </summary>
        [DispId(6)]
        ulong TeamUniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] get; }
    }
}
