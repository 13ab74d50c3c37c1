/*
 * Connects .NET handlers of _IP2PEvents_Event to the engine's event source and tears those
 * connections down. The explicit event accessors route each add and remove to this provider's
 * per-event add_ or remove_ method. Finalize walks m_aEventSinkHelpers, whose m_dwCookie values
 * identify the advise connections, and unadvises each one before releasing m_ConnectionPoint. The
 * list and the connection point are the state the two sides share.
 */
namespace SyncP2P
{
  using System;
  using System.Collections;
  using System.Threading;
  using System.Runtime.InteropServices;

	internal sealed partial class _IP2PEvents_EventProvider
	{
		/// <summary>
		/// These are explicit implementations, so the events are reachable only through an
		/// _IP2PEvents_Event reference. A += lands in add_PeerAdded and so on, with one add/remove
		/// pair per event.
		/// </summary>
		event _IP2PEvents_PeerAddedEventHandler _IP2PEvents_Event.PeerAdded { add { add_PeerAdded(value); } remove { remove_PeerAdded(value); } }
		event _IP2PEvents_PeerChangedEventHandler _IP2PEvents_Event.PeerChanged { add { add_PeerChanged(value); } remove { remove_PeerChanged(value); } }
		event _IP2PEvents_PeerDeletedEventHandler _IP2PEvents_Event.PeerDeleted { add { add_PeerDeleted(value); } remove { remove_PeerDeleted(value); } }
		event _IP2PEvents_InvitationReceivedEventHandler _IP2PEvents_Event.InvitationReceived { add { add_InvitationReceived(value); } remove { remove_InvitationReceived(value); } }
		event _IP2PEvents_ServerConnectedEventHandler _IP2PEvents_Event.ServerConnected { add { add_ServerConnected(value); } remove { remove_ServerConnected(value); } }
		event _IP2PEvents_ServerDisconnectedEventHandler _IP2PEvents_Event.ServerDisconnected { add { add_ServerDisconnected(value); } remove { remove_ServerDisconnected(value); } }
		event _IP2PEvents_MessageReceivedEventHandler _IP2PEvents_Event.MessageReceived { add { add_MessageReceived(value); } remove { remove_MessageReceived(value); } }
		event _IP2PEvents_MessageSentEventHandler _IP2PEvents_Event.MessageSent { add { add_MessageSent(value); } remove { remove_MessageSent(value); } }
		event _IP2PEvents_TeamChangedEventHandler _IP2PEvents_Event.TeamChanged { add { add_TeamChanged(value); } remove { remove_TeamChanged(value); } }
		event _IP2PEvents_TeamDeletedEventHandler _IP2PEvents_Event.TeamDeleted { add { add_TeamDeleted(value); } remove { remove_TeamDeleted(value); } }
		event _IP2PEvents_TeamUnreadChangedEventHandler _IP2PEvents_Event.TeamUnreadChanged { add { add_TeamUnreadChanged(value); } remove { remove_TeamUnreadChanged(value); } }
		event _IP2PEvents_EmailConfirmedEventHandler _IP2PEvents_Event.EmailConfirmed { add { add_EmailConfirmed(value); } remove { remove_EmailConfirmed(value); } }
		event _IP2PEvents_InvitationRejectedEventHandler _IP2PEvents_Event.InvitationRejected { add { add_InvitationRejected(value); } remove { remove_InvitationRejected(value); } }
		event _IP2PEvents_InvitationDeletedEventHandler _IP2PEvents_Event.InvitationDeleted { add { add_InvitationDeleted(value); } remove { remove_InvitationDeleted(value); } }
		event _IP2PEvents_SyncWarningAddedEventHandler _IP2PEvents_Event.SyncWarningAdded { add { add_SyncWarningAdded(value); } remove { remove_SyncWarningAdded(value); } }
		event _IP2PEvents_SyncWarningDeletedEventHandler _IP2PEvents_Event.SyncWarningDeleted { add { add_SyncWarningDeleted(value); } remove { remove_SyncWarningDeleted(value); } }
		event _IP2PEvents_LocalPeerDeletedEventHandler _IP2PEvents_Event.LocalPeerDeleted { add { add_LocalPeerDeleted(value); } remove { remove_LocalPeerDeleted(value); } }
		event _IP2PEvents_ListeningPortChangedEventHandler _IP2PEvents_Event.ListeningPortChanged { add { add_ListeningPortChanged(value); } remove { remove_ListeningPortChanged(value); } }
		event _IP2PEvents_ActiveTransferStartedEventHandler _IP2PEvents_Event.ActiveTransferStarted { add { add_ActiveTransferStarted(value); } remove { remove_ActiveTransferStarted(value); } }
		event _IP2PEvents_IllegalFileChangeEventHandler _IP2PEvents_Event.IllegalFileChange { add { add_IllegalFileChange(value); } remove { remove_IllegalFileChange(value); } }
		event _IP2PEvents_NetworkSizeWarningEventHandler _IP2PEvents_Event.NetworkSizeWarning { add { add_NetworkSizeWarning(value); } remove { remove_NetworkSizeWarning(value); } }
		event _IP2PEvents_NetworkSizeExceededEventHandler _IP2PEvents_Event.NetworkSizeExceeded { add { add_NetworkSizeExceeded(value); } remove { remove_NetworkSizeExceeded(value); } }
		event _IP2PEvents_FileSyncStatusEventHandler _IP2PEvents_Event.FileSyncStatus { add { add_FileSyncStatus(value); } remove { remove_FileSyncStatus(value); } }

		/// <summary>
		/// Disconnects every sink still advised and releases the connection point.
		/// </summary>
		public void Finalize()
		{
			// The provider's own monitor is held for the whole walk over the sink list.
			Monitor.Enter(this);
			try
			{
				// With no connection point there is nothing to unadvise or release, and the method
				// just returns.
				if (m_ConnectionPoint != null)
				{
					// The count is read once. With two helpers, indices 0 and 1 are unadvised in
					// order and the loop stops at 2. With none, the loop is skipped and only the
					// release runs.
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							// The cookie from the helper's advise call tells the connection point
							// which sink to drop.
							m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
							index += 1;
						} while (index < eventCount);
					}
					// Releases the wrapper's reference to the connection point, after the sinks
					// are unadvised.
					Marshal.ReleaseComObject(m_ConnectionPoint);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				// Any exception from the loop or the release has already been caught and discarded
				// by here; the monitor is released either way.
				Monitor.Exit(this);
			}
		}
	}
}
