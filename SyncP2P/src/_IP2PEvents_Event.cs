/*
 * Lists the events a P2P object raises; each event's delegate type fixes its handler's arguments.
 * ComEventInterface pairs this interface with the _IP2PEvents source interface and the provider
 * type. As a result, += on a P2P reference goes through _IP2PEvents_EventProvider rather than a
 * field-backed event. The interface is hidden and not COM-visible, so it is used only from .NET.
 */
namespace SyncP2P
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The .NET event side of the _IP2PEvents source interface: P2PClass raises these events, and
    /// _IP2PEvents_EventProvider connects a handler to the engine's connection point when it is added.
    /// </summary>
    [ComEventInterface(typeof(_IP2PEvents), typeof(_IP2PEvents_EventProvider)), TypeLibType(TypeLibTypeFlags.FHidden), ComVisible(false)]
    public interface _IP2PEvents_Event
    {
        /// <summary>
        /// PeerAdded and PeerDeleted handlers receive the peer and its team as COM interface
        /// objects.
        /// </summary>
        event _IP2PEvents_PeerAddedEventHandler PeerAdded;
        event _IP2PEvents_PeerChangedEventHandler PeerChanged;
        event _IP2PEvents_PeerDeletedEventHandler PeerDeleted;
        event _IP2PEvents_InvitationReceivedEventHandler InvitationReceived;
        event _IP2PEvents_ServerConnectedEventHandler ServerConnected;
        event _IP2PEvents_ServerDisconnectedEventHandler ServerDisconnected;
        event _IP2PEvents_MessageReceivedEventHandler MessageReceived;
        event _IP2PEvents_MessageSentEventHandler MessageSent;
        event _IP2PEvents_TeamChangedEventHandler TeamChanged;
        event _IP2PEvents_TeamDeletedEventHandler TeamDeleted;
        event _IP2PEvents_TeamUnreadChangedEventHandler TeamUnreadChanged;
        event _IP2PEvents_EmailConfirmedEventHandler EmailConfirmed;
        event _IP2PEvents_InvitationRejectedEventHandler InvitationRejected;
        event _IP2PEvents_InvitationDeletedEventHandler InvitationDeleted;
        event _IP2PEvents_SyncWarningAddedEventHandler SyncWarningAdded;
        event _IP2PEvents_SyncWarningDeletedEventHandler SyncWarningDeleted;
        event _IP2PEvents_LocalPeerDeletedEventHandler LocalPeerDeleted;
        event _IP2PEvents_ListeningPortChangedEventHandler ListeningPortChanged;
        event _IP2PEvents_ActiveTransferStartedEventHandler ActiveTransferStarted;
        /// <summary>
        /// IllegalFileChange, NetworkSizeWarning and NetworkSizeExceeded share one argument list
        /// (file name, P2PFileOperation, team id), so a single method can serve all three.
        /// </summary>
        event _IP2PEvents_IllegalFileChangeEventHandler IllegalFileChange;
        event _IP2PEvents_NetworkSizeWarningEventHandler NetworkSizeWarning;
        event _IP2PEvents_NetworkSizeExceededEventHandler NetworkSizeExceeded;
        event _IP2PEvents_FileSyncStatusEventHandler FileSyncStatus;
    }
}
