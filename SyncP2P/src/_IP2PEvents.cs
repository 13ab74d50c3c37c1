/*
 * Declares a dispatch-only COM interface whose members report peer and team changes, invitations,
 * server connection state, messages, sync warnings, transfers and network size events. Calls
 * arrive through IDispatch by DispId, so the DispId, not the member name or its order, is what
 * matches a call to its handler. Team-level members pass either the team interface or its 64-bit
 * id, the same type P2PTeamClass.UniqueId returns. The _IP2PEvents_*EventHandler delegates copy
 * these signatures so handlers can be written as managed delegates.
 */
namespace SyncP2P
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("EAFCCDCB-F6BA-4DF0-81A2-92412C215E18"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IP2PEvents
    {
        /// <summary>
        /// PeerAdded and PeerDeleted also carry the team, so a handler knows whose peer list
        /// changed, while PeerChanged carries only the peer.
        /// </summary>
        [DispId(1)]
        void PeerAdded([In, MarshalAs(UnmanagedType.Interface)] P2PPeer pPeer, [MarshalAs(UnmanagedType.Interface), In] P2PTeam pTeam);
        [DispId(2)]
        void PeerChanged([In, MarshalAs(UnmanagedType.Interface)] P2PPeer pPeer);
        [DispId(3)]
        void PeerDeleted([MarshalAs(UnmanagedType.Interface), In] P2PPeer pPeer, [In, MarshalAs(UnmanagedType.Interface)] P2PTeam pTeam);
        [DispId(4)]
        void InvitationReceived([MarshalAs(UnmanagedType.Interface), In] P2PInvitation pInvitation);
        [DispId(5)]
        void ServerConnected();
        [DispId(6)]
        void ServerDisconnected();
        [DispId(7)]
        void MessageReceived([In, MarshalAs(UnmanagedType.Interface)] P2PMessage pMessage);
        [DispId(8)]
        void MessageSent([In, MarshalAs(UnmanagedType.Interface)] P2PMessage pMessage, [In, MarshalAs(UnmanagedType.Interface)] P2PPeer pPeer);
        [DispId(9)]
        void TeamChanged([In, MarshalAs(UnmanagedType.Interface)] P2PTeam pTeam);
        [DispId(10)]
        void TeamDeleted([MarshalAs(UnmanagedType.Interface), In] P2PTeam pTeam);
        [DispId(11)]
        void TeamUnreadChanged([In, MarshalAs(UnmanagedType.Interface)] P2PTeam pTeam);
        [DispId(12)]
        void EmailConfirmed([In, MarshalAs(UnmanagedType.BStr)] string Email);
        /// <summary>
        /// These two pass a team id rather than a team object, so a handler must look the team up
        /// itself.
        /// </summary>
        [DispId(13)]
        void InvitationRejected([In] ulong teamUid, [MarshalAs(UnmanagedType.BStr), In] string Email);
        [DispId(14)]
        void InvitationDeleted([In] ulong teamUid);
        [DispId(15)]
        void SyncWarningAdded([MarshalAs(UnmanagedType.Interface), In] P2PSyncWarning syncWarning);
        [DispId(0x10)]
        void SyncWarningDeleted([MarshalAs(UnmanagedType.Interface), In] P2PSyncWarning syncWarning);
        [DispId(0x11)]
        void LocalPeerDeleted();
        [DispId(0x12)]
        void ListeningPortChanged();
        [DispId(0x13)]
        void ActiveTransferStarted([MarshalAs(UnmanagedType.Interface), In] ActiveTransfer ActiveTransfer);
        /// <summary>
        /// The three file events share one shape: file name, operation, and the id of the team
        /// involved.
        /// </summary>
        [DispId(20)]
        void IllegalFileChange([MarshalAs(UnmanagedType.BStr), In] string Filename, [In] P2PFileOperation operation, [In] ulong teamUid);
        [DispId(0x15)]
        void NetworkSizeWarning([MarshalAs(UnmanagedType.BStr), In] string Filename, [In] P2PFileOperation operation, [In] ulong teamUid);
        [DispId(0x16)]
        void NetworkSizeExceeded([MarshalAs(UnmanagedType.BStr), In] string Filename, [In] P2PFileOperation operation, [In] ulong teamUid);
        /// <summary>
        /// MessageType arrives as a plain int rather than as one of this namespace's enums.
        /// </summary>
        [DispId(0x17)]
        void FileSyncStatus([In] uint timestamp, [In] int MessageType);
    }
}
