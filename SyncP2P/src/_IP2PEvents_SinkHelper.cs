/*
 * Receives event callbacks through the _IP2PEvents interface and relays each one to a delegate
 * held in a public field, so handlers can be attached per event without implementing the whole
 * interface. Each interface method checks its own delegate field and invokes it with the same
 * arguments, or does nothing when that field is null. The internal constructor starts every field
 * at null, so code in the same assembly creates the helper and stores the delegates it wants;
 * callbacks that arrive earlier are dropped.
 */
using System.Runtime.InteropServices;

namespace SyncP2P {
	/// <summary>
	/// FHidden hides the type from type library browsers, and ClassInterfaceType.None stops a class
	/// interface from being generated, so COM clients reach this object only through the interfaces
	/// it implements, here _IP2PEvents.
	/// </summary>
	[TypeLibType(TypeLibTypeFlags.FHidden)]
	[ClassInterface(ClassInterfaceType.None)]
	public sealed class _IP2PEvents_SinkHelper : _IP2PEvents {
		/// <summary>
		/// One public delegate field per interface method; because these are multicast delegates,
		/// several handlers can be combined into one field with += and all of them run, in order,
		/// on each callback.
		/// </summary>
		public _IP2PEvents_PeerAddedEventHandler m_PeerAddedDelegate;
		public _IP2PEvents_PeerChangedEventHandler m_PeerChangedDelegate;
		public _IP2PEvents_PeerDeletedEventHandler m_PeerDeletedDelegate;
		public _IP2PEvents_InvitationReceivedEventHandler m_InvitationReceivedDelegate;
		public _IP2PEvents_ServerConnectedEventHandler m_ServerConnectedDelegate;
		public _IP2PEvents_ServerDisconnectedEventHandler m_ServerDisconnectedDelegate;
		public _IP2PEvents_MessageReceivedEventHandler m_MessageReceivedDelegate;
		public _IP2PEvents_MessageSentEventHandler m_MessageSentDelegate;
		public _IP2PEvents_TeamChangedEventHandler m_TeamChangedDelegate;
		public _IP2PEvents_TeamDeletedEventHandler m_TeamDeletedDelegate;
		public _IP2PEvents_TeamUnreadChangedEventHandler m_TeamUnreadChangedDelegate;
		public _IP2PEvents_EmailConfirmedEventHandler m_EmailConfirmedDelegate;
		public _IP2PEvents_InvitationRejectedEventHandler m_InvitationRejectedDelegate;
		public _IP2PEvents_InvitationDeletedEventHandler m_InvitationDeletedDelegate;
		public _IP2PEvents_SyncWarningAddedEventHandler m_SyncWarningAddedDelegate;
		public _IP2PEvents_SyncWarningDeletedEventHandler m_SyncWarningDeletedDelegate;
		public _IP2PEvents_LocalPeerDeletedEventHandler m_LocalPeerDeletedDelegate;
		public _IP2PEvents_ListeningPortChangedEventHandler m_ListeningPortChangedDelegate;
		public _IP2PEvents_ActiveTransferStartedEventHandler m_ActiveTransferStartedDelegate;
		public _IP2PEvents_IllegalFileChangeEventHandler m_IllegalFileChangeDelegate;
		public _IP2PEvents_NetworkSizeWarningEventHandler m_NetworkSizeWarningDelegate;
		public _IP2PEvents_NetworkSizeExceededEventHandler m_NetworkSizeExceededDelegate;
		public _IP2PEvents_FileSyncStatusEventHandler m_FileSyncStatusDelegate;
		/// <summary>
		/// Set to zero by the constructor and otherwise neither read nor written in this class, so
		/// any other value has to be stored from outside it.
		/// </summary>
		public int m_dwCookie;
		/// <summary>
		/// Every method below follows the same pattern: if the matching field is null the event is
		/// dropped without error; otherwise the delegate runs synchronously on the calling thread,
		/// and any exception it throws propagates out of this method.
		/// </summary>
		public void PeerAdded(P2PPeer peer,P2PTeam team) {
			if (m_PeerAddedDelegate != null) { m_PeerAddedDelegate(peer,team); return; }
		}
		public void PeerChanged(P2PPeer peer) {
			if (m_PeerChangedDelegate != null) { m_PeerChangedDelegate(peer); return; }
		}
		public void PeerDeleted(P2PPeer peer,P2PTeam team) {
			if (m_PeerDeletedDelegate != null) { m_PeerDeletedDelegate(peer,team); return; }
		}
		public void InvitationReceived(P2PInvitation invitation) {
			if (m_InvitationReceivedDelegate != null) { m_InvitationReceivedDelegate(invitation); return; }
		}
		public void ServerConnected() {
			if (m_ServerConnectedDelegate != null) { m_ServerConnectedDelegate(); return; }
		}
		public void ServerDisconnected() {
			if (m_ServerDisconnectedDelegate != null) { m_ServerDisconnectedDelegate(); return; }
		}
		public void MessageReceived(P2PMessage message) {
			if (m_MessageReceivedDelegate != null) { m_MessageReceivedDelegate(message); return; }
		}
		public void MessageSent(P2PMessage message, P2PPeer peer) {
			if (m_MessageSentDelegate != null) { m_MessageSentDelegate(message,peer); return; }
		}
		public void TeamChanged(P2PTeam team) {
			if (m_TeamChangedDelegate != null) { m_TeamChangedDelegate(team); return; }
		}
		public void TeamDeleted(P2PTeam team) {
			if (m_TeamDeletedDelegate != null) { m_TeamDeletedDelegate(team); return; }
		}
		public void TeamUnreadChanged(P2PTeam team) {
			if (m_TeamUnreadChangedDelegate != null) { m_TeamUnreadChangedDelegate(team); return; }
		}
		public void EmailConfirmed(string email) {
			if (m_EmailConfirmedDelegate != null) { m_EmailConfirmedDelegate(email); return; }
		}
		/// <summary>
		/// The rejected invitation arrives only as its ulong id plus a details string, not as a
		/// P2PInvitation object, so a handler has to match the id against invitations it already
		/// holds.
		/// </summary>
		public void InvitationRejected(ulong invitationId, string details) {
			if (m_InvitationRejectedDelegate != null) { m_InvitationRejectedDelegate(invitationId,details); return; }
		}
		public void InvitationDeleted(ulong invitationId) {
			if (m_InvitationDeletedDelegate != null) { m_InvitationDeletedDelegate(invitationId); return; }
		}
		public void SyncWarningAdded(P2PSyncWarning warning) {
			if (m_SyncWarningAddedDelegate != null) { m_SyncWarningAddedDelegate(warning); return; }
		}
		public void SyncWarningDeleted(P2PSyncWarning warning) {
			if (m_SyncWarningDeletedDelegate != null) { m_SyncWarningDeletedDelegate(warning); return; }
		}
		public void LocalPeerDeleted() {
			if (m_LocalPeerDeletedDelegate != null) { m_LocalPeerDeletedDelegate(); return; }
		}
		public void ListeningPortChanged() {
			if (m_ListeningPortChangedDelegate != null) { m_ListeningPortChangedDelegate(); return; }
		}
		public void ActiveTransferStarted(ActiveTransfer transfer) {
			if (m_ActiveTransferStartedDelegate != null) { m_ActiveTransferStartedDelegate(transfer); return; }
		}
		/// <summary>
		/// IllegalFileChange, NetworkSizeWarning and NetworkSizeExceeded share the same (path,
		/// operation, value) signature and forward their arguments unchanged; only the delegate
		/// field that is checked and invoked differs.
		/// </summary>
		public void IllegalFileChange(string path, P2PFileOperation operation, ulong value) {
			if (m_IllegalFileChangeDelegate != null) { m_IllegalFileChangeDelegate(path,operation,value); return; }
		}
		public void NetworkSizeWarning(string path, P2PFileOperation operation, ulong value) {
			if (m_NetworkSizeWarningDelegate != null) { m_NetworkSizeWarningDelegate(path,operation,value); return; }
		}
		public void NetworkSizeExceeded(string path, P2PFileOperation operation, ulong value) {
			if (m_NetworkSizeExceededDelegate != null) { m_NetworkSizeExceededDelegate(path,operation,value); return; }
		}
		/// <summary>
		/// The uint id and int status are passed through as raw numbers, with no mapping of status
		/// to any enum or range check.
		/// </summary>
		public void FileSyncStatus(uint id, int status) {
			if (m_FileSyncStatusDelegate != null) { m_FileSyncStatusDelegate(id,status); return; }
		}
		/// <summary>
		/// Internal, so only code in this assembly can create the sink; the explicit null and zero
		/// assignments match the defaults a new object already has, leaving every event ignored
		/// until a delegate is stored in its field.
		/// </summary>
		internal _IP2PEvents_SinkHelper() {
			m_dwCookie = 0;
			m_PeerAddedDelegate=null;
			m_PeerChangedDelegate=null;
			m_PeerDeletedDelegate=null;
			m_InvitationReceivedDelegate=null;
			m_ServerConnectedDelegate=null;
			m_ServerDisconnectedDelegate=null;
			m_MessageReceivedDelegate=null;
			m_MessageSentDelegate=null;
			m_TeamChangedDelegate=null;
			m_TeamDeletedDelegate=null;
			m_TeamUnreadChangedDelegate=null;
			m_EmailConfirmedDelegate=null;
			m_InvitationRejectedDelegate=null;
			m_InvitationDeletedDelegate=null;
			m_SyncWarningAddedDelegate=null;
			m_SyncWarningDeletedDelegate=null;
			m_LocalPeerDeletedDelegate=null;
			m_ListeningPortChangedDelegate=null;
			m_ActiveTransferStartedDelegate=null;
			m_IllegalFileChangeDelegate=null;
			m_NetworkSizeWarningDelegate=null;
			m_NetworkSizeExceededDelegate=null;
			m_FileSyncStatusDelegate=null;
		}
	}
}
