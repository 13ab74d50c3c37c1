/*
 * Declares a managed wrapper for a COM class, found by its GUID, whose members have no managed
 * bodies. Each extern method and property getter forwards to the native object through the
 * runtime's COM interop layer. Strings cross as BSTRs, the peer collection crosses as a COM
 * interface pointer, and enums and integers pass by value. Callers create an instance, then use
 * the methods to change team membership, rights, folder settings and network size limits, and read
 * the properties for current state. Nineteen of the twenty-five methods return a bool reported by
 * the native side.
 */
namespace SyncP2P
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with this GUID lets `new P2PTeamClass()` create the registered COM object, and
    /// FCanCreate marks it creatable. ClassInterfaceType.None exposes no class interface of its
    /// own, so the members are reached through IP2PTeam or P2PTeam.
    /// </summary>
    [ComImport, Guid("6EBE2829-FC88-4DFA-A3CF-59FBE1D195C9"), TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None)]
    public class P2PTeamClass : IP2PTeam, P2PTeam
    {
        /// <summary>
        /// DispId values identify each member for late-bound IDispatch calls, so they must not
        /// change. Rights pass by value as a UserRights number: 0, 1 or 2.
        /// </summary>
        [DispId(1)]
        public virtual extern bool InviteUser([In, MarshalAs(UnmanagedType.BStr)] string Email, [In, MarshalAs(UnmanagedType.BStr)] string emailTemplate, [MarshalAs(UnmanagedType.BStr), In] string emailTemplateName, [MarshalAs(UnmanagedType.BStr), In] string customData, [In] UserRights rights);
        [DispId(2)]
        public virtual extern bool SetCustomData([MarshalAs(UnmanagedType.BStr), In] string customData);
        [DispId(3)]
        public virtual extern bool RemoveUser([MarshalAs(UnmanagedType.BStr), In] string Email);
        [DispId(4)]
        public virtual extern bool ChangeName([MarshalAs(UnmanagedType.BStr), In] string newName);
        [DispId(5)]
        public virtual extern bool Delete();
        [DispId(10)]
        public virtual extern bool ChangeFolder([MarshalAs(UnmanagedType.BStr), In] string newFolder);
        [DispId(12)]
        public virtual extern bool InitFolder([MarshalAs(UnmanagedType.BStr), In] string Folder);
        [DispId(13)]
        public virtual extern bool LeaveTeam();
        [DispId(0x11)]
        public virtual extern bool SetWatchFolder([In] bool WatchFolder);
        [DispId(0x12)]
        public virtual extern bool Rescan();
        /// <summary>
        /// Peers are named here by a 64-bit id, the same type as UniqueId, while SetRights and
        /// RemoveUser take an email instead.
        /// </summary>
        [DispId(0x13)]
        public virtual extern bool RemovePeer([In] ulong peerUId);
        [DispId(0x15)]
        public virtual extern bool MarkRead();
        [DispId(0x16)]
        public virtual extern bool MarkUnread();
        [DispId(0x17)]
        public virtual extern bool SetRights([MarshalAs(UnmanagedType.BStr), In] string Email, [In] UserRights newRights);
        /// <summary>
        /// GetRights looks a user up by peer id, while SetRights identifies the user by email, so a
        /// round trip needs both keys.
        /// </summary>
        [DispId(0x18)]
        public virtual extern UserRights GetRights([In] ulong peerUId);
        [DispId(0x19)]
        public virtual extern ulong GetNetworkSize();
        [DispId(0x1a)]
        public virtual extern ulong GetNetworkSizeLimit();
        /// <summary>
        /// The warning threshold can be read as an absolute ulong or as a uint percent. The getters
        /// pair with setters 0x1e and 0x1f.
        /// </summary>
        [DispId(0x1b)]
        public virtual extern ulong GetNetworkSizeWarning();
        [DispId(0x1c)]
        public virtual extern uint GetNetworkSizeWarningPercent();
        [DispId(0x1d)]
        public virtual extern bool SetNetworkSizeLimit([In] ulong size);
        [DispId(30)]
        public virtual extern bool SetNetworkSizeWarning([In] ulong size);
        [DispId(0x1f)]
        public virtual extern bool SetNetworkSizeWarningPercent([In] uint size);
        [DispId(0x20)]
        public virtual extern bool IsNetworkSizeWarningPercent();
        [DispId(0x21)]
        public virtual extern OverSizeAction GetOverSizeLimitAction();
        [DispId(0x22)]
        public virtual extern bool SetOverSizeLimitAction([In] OverSizeAction action);
        [DispId(0x23)]
        public virtual extern bool TestNetworkIntegrity();

        // Properties; their dispatch ids fill the gaps the methods leave.
        [DispId(6)]
        public virtual extern string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(7)]
        public virtual extern ulong UniqueId { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] get; }
        [DispId(8)]
        public virtual extern string Folder { [MethodImpl(MethodImplOptions.InternalCall), DispId(8)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Peers comes back as a COM interface pointer wrapped in a runtime callable wrapper, not
        /// as a managed copy.
        /// </summary>
        [DispId(9)]
        public virtual extern CP2PPeerCollection Peers { [MethodImpl(MethodImplOptions.InternalCall), DispId(9)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        /// <summary>
        /// This property is read-only, and its value is written through SetCustomData (DispId 2).
        /// </summary>
        [DispId(11)]
        public virtual extern string customData { [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// This property is read-only, and it is changed through SetWatchFolder (DispId 0x11).
        /// </summary>
        [DispId(14)]
        public virtual extern bool WatchFolder { [MethodImpl(MethodImplOptions.InternalCall), DispId(14)] get; }
        [DispId(0x14)]
        public virtual extern bool Unread { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x14)] get; }
    }
}
