/*
 * Connects COM connection-point events to .NET delegates. The provider wraps an object's
 * IConnectionPointContainer and has an add_ and remove_ pair for each event kind, which subscribe
 * or unsubscribe one handler. The connection point is looked up lazily on the first add. Every add
 * creates its own _IP2PEvents_SinkHelper, advises it on that connection point and keeps it, with
 * its cookie, in one shared list. A remove finds the first helper holding an equal delegate of the
 * matching kind and unadvises it by cookie. If that helper was the only one left, it also releases
 * the connection point and drops the list, so the next add starts over. All add and remove calls
 * lock on the provider instance.
 */
namespace SyncP2P 
{
  using System;
  using System.IO.IsolatedStorage;
  using System.Collections;
  using System.Threading;
  using System.Runtime.InteropServices;

	internal sealed partial class _IP2PEvents_EventProvider : _IP2PEvents_Event, IDisposable
	{
		/// <summary>
		/// Keeps the container for later use. The cast throws InvalidCastException at construction
		/// if the object does not support IConnectionPointContainer; for a COM object the cast
		/// queries for that interface. No connection point is looked up until the first add_ call.
		/// </summary>
		public _IP2PEvents_EventProvider(Object ConnectionPointContainer) {m_ConnectionPointContainer = (System.Runtime.InteropServices.ComTypes.IConnectionPointContainer)ConnectionPointContainer;} 

		/// <summary>
		/// Source of the connection point. It is set once by the constructor and never replaced, so
		/// Init can run again after a full teardown.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPointContainer m_ConnectionPointContainer;
		/// <summary>
		/// Holds one sink helper per live subscription, in the order they were added. It is null
		/// before the first add and again after the last helper is removed; remove_ methods test
		/// for null and do nothing in that case.
		/// </summary>
		private ArrayList m_aEventSinkHelpers;

		/// <summary>
		/// Connection point for the event interface. It is null until Init runs and is reset to
		/// null when the last subscription is removed; every add_ checks it for null to decide
		/// whether to call Init.
		/// </summary>
		private System.Runtime.InteropServices.ComTypes.IConnectionPoint m_ConnectionPoint;

		/// <summary>
		/// Looks up the connection point and creates an empty helper list. It is called only from
		/// add_ methods while the lock is held, and only when m_ConnectionPoint is null.
		/// </summary>
		private void Init()
		{
			System.Runtime.InteropServices.ComTypes.IConnectionPoint tmp;
			// Interface identifier of the event interface, built from 16 bytes in Guid byte-array
			// order; FindConnectionPoint takes it by ref.
			Guid g = new Guid(new Byte[]{0xcb,0xcd,0xfc,0xea,0xba,0xf6,0xf0,0x4d,0x81,0xa2,0x92,0x41,0x2c,0x21,0x5e,0x18});

			// If the container has no connection point for this identifier, the call throws.
			// m_ConnectionPoint then stays null, and the add_ call that triggered Init passes the
			// exception on without advising anything.
			m_ConnectionPointContainer.FindConnectionPoint(ref g, out tmp);
			m_ConnectionPoint = (System.Runtime.InteropServices.ComTypes.IConnectionPoint)tmp;
			// The list is created only after the lookup succeeds, so a failed lookup leaves both
			// fields null and the next add_ retries Init.
			m_aEventSinkHelpers = new ArrayList();
		}

		/// <summary>
		/// Gives the handler its own sink helper and its own COM advise. Adding the same handler
		/// twice therefore creates two helpers and two cookies, and each must be removed by a
		/// separate call.
		/// </summary>
		public void add_PeerAdded(_IP2PEvents_PeerAddedEventHandler handler)
		{
			// Locks on this instance so that Init, Advise and the list update happen as one step
			// with respect to every other add_ and remove_ call.
			Monitor.Enter(this);
			try
			{
				// First subscription, or the first after a full teardown: find the connection
				// point and create the list.
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				// Advise hands the helper to the COM source and returns the cookie that Unadvise
				// needs later. If Advise throws, the helper is never added to the list.
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				// Stored on the helper because remove_ reaches the cookie only through the helper
				// it finds in the list.
				eventSinkHelper.m_dwCookie = cookie;
				// Only the PeerAdded delegate field is set on this helper. That is how
				// remove_PeerAdded tells its helpers apart from those of other events in the
				// shared list.
				eventSinkHelper.m_PeerAddedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				// Runs even when Init or Advise throws, so a failed subscription never leaves the
				// lock held.
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes one registration of the handler. It scans the list from the front and stops at
		/// the first helper whose PeerAdded delegate equals the handler, so a handler added twice
		/// needs two calls. A handler that was never added, or a call made before any add_, changes
		/// nothing.
		/// </summary>
		public void remove_PeerAdded(_IP2PEvents_PeerAddedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				// Null means no subscription of any kind is live.
				if (m_aEventSinkHelpers != null)
				{
					// Count is read before any removal. The loop exits with break right after its
					// single removal, so this count is never used for indexing a shortened list.
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							// Helpers created by other add_ methods have a null PeerAdded field
							// and are skipped. Delegate Equals compares target and method, so a
							// new delegate built from the same method and instance still matches.
							if (eventSinkHelper.m_PeerAddedDelegate != null && eventSinkHelper.m_PeerAddedDelegate.Equals((_IP2PEvents_PeerAddedEventHandler)handler))
							{
								// The helper leaves the list before Unadvise is called. If
								// Unadvise throws, the exception leaves the method with the helper
								// already gone from the list and the lock released.
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								// eventCount is the count before this removal, so 1 means the list
								// is now empty. Example: with helpers [A, B], removing A sees
								// eventCount 2 and the connection point stays; removing B next
								// sees eventCount 1 and tears down.
								if (eventCount == 1)
								{
									// Releases the runtime callable wrapper for the connection
									// point. Nulling both fields makes the next add_ call Init
									// again.
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							// No match at this position, so move on. With 3 helpers and no match,
							// the loop tests indexes 0, 1 and 2 and then ends.
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Uses the same subscription path as add_PeerAdded, but the new helper carries only the
		/// PeerChanged delegate. Helpers for different events share one connection point and one
		/// list, each with its own cookie.
		/// </summary>
		public void add_PeerChanged(_IP2PEvents_PeerChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				// remove_PeerChanged matches on this field.
				eventSinkHelper.m_PeerChangedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first helper whose PeerChanged delegate equals the handler. The teardown at
		/// eventCount 1 counts helpers of every event, so the connection point survives while any
		/// other subscription remains.
		/// </summary>
		public void remove_PeerChanged(_IP2PEvents_PeerChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_PeerChangedDelegate != null && eventSinkHelper.m_PeerChangedDelegate.Equals((_IP2PEvents_PeerChangedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								// Example: one PeerChanged helper plus one MessageSent helper
								// gives eventCount 2, so removing the PeerChanged helper keeps the
								// connection point for the other.
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes a PeerDeleted handler under the instance lock. The handler is stored as
		/// given; remove_PeerDeleted skips helpers whose PeerDeleted field is null.
		/// </summary>
		public void add_PeerDeleted(_IP2PEvents_PeerDeletedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_PeerDeletedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Scans in the order helpers were added and removes at most one helper per call. The lock
		/// is held for the whole scan, the Unadvise and the possible release.
		/// </summary>
		public void remove_PeerDeleted(_IP2PEvents_PeerDeletedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_PeerDeletedDelegate != null && eventSinkHelper.m_PeerDeletedDelegate.Equals((_IP2PEvents_PeerDeletedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Calls Init lazily, then advises a fresh helper whose only delegate is the
		/// InvitationReceived handler and appends it to the shared list.
		/// </summary>
		public void add_InvitationReceived(_IP2PEvents_InvitationReceivedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				// The cookie returned here is the only handle Unadvise accepts for this helper,
				// which is why it is kept on the helper.
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_InvitationReceivedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Finds the first helper holding an equal InvitationReceived delegate and drops it from
		/// the list. It then unadvises that helper's cookie and, if it was the last helper of any
		/// kind, releases the connection point.
		/// </summary>
		public void remove_InvitationReceived(_IP2PEvents_InvitationReceivedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_InvitationReceivedDelegate != null && eventSinkHelper.m_InvitationReceivedDelegate.Equals((_IP2PEvents_InvitationReceivedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes a ServerConnected handler. On the first add after construction or after a
		/// full teardown, the Init call here creates the list that the Add below appends to.
		/// </summary>
		public void add_ServerConnected(_IP2PEvents_ServerConnectedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_ServerConnectedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Does nothing when the list is null or empty. Otherwise it stops at the first equal
		/// ServerConnected delegate and removes only that helper.
		/// </summary>
		public void remove_ServerConnected(_IP2PEvents_ServerConnectedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_ServerConnectedDelegate != null && eventSinkHelper.m_ServerConnectedDelegate.Equals((_IP2PEvents_ServerConnectedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								// Only removing the sole remaining subscription triggers the
								// release below.
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes a ServerDisconnected handler with its own helper and cookie. A later remove_
		/// with an equal delegate undoes exactly one such call.
		/// </summary>
		public void add_ServerDisconnected(_IP2PEvents_ServerDisconnectedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_ServerDisconnectedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Matches on the ServerDisconnected field only, so helpers for the connected event are
		/// never touched here even when they hold the same target object.
		/// </summary>
		public void remove_ServerDisconnected(_IP2PEvents_ServerDisconnectedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_ServerDisconnectedDelegate != null && eventSinkHelper.m_ServerDisconnectedDelegate.Equals((_IP2PEvents_ServerDisconnectedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes a MessageReceived handler. Advise runs while the lock is held, so no remove_
		/// can release the connection point between the Init check and the Advise.
		/// </summary>
		public void add_MessageReceived(_IP2PEvents_MessageReceivedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_MessageReceivedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first MessageReceived helper whose delegate equals the handler. A handler
		/// that is not found leaves the list, the cookies and the connection point unchanged.
		/// </summary>
		public void remove_MessageReceived(_IP2PEvents_MessageReceivedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_MessageReceivedDelegate != null && eventSinkHelper.m_MessageReceivedDelegate.Equals((_IP2PEvents_MessageReceivedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes a MessageSent handler. The helper is appended to the end of the list, so
		/// removal scans find older registrations first.
		/// </summary>
		public void add_MessageSent(_IP2PEvents_MessageSentEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_MessageSentDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Unadvises the first equal MessageSent registration. When the list held exactly that one
		/// helper, both fields return to null.
		/// </summary>
		public void remove_MessageSent(_IP2PEvents_MessageSentEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_MessageSentDelegate != null && eventSinkHelper.m_MessageSentDelegate.Equals((_IP2PEvents_MessageSentEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes a TeamChanged handler through a lazily found connection point and a new
		/// helper with its own cookie.
		/// </summary>
		public void add_TeamChanged(_IP2PEvents_TeamChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_TeamChangedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes one TeamChanged registration. The break after the removal means duplicate
		/// registrations of the same handler stay in place until further calls.
		/// </summary>
		public void remove_TeamChanged(_IP2PEvents_TeamChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_TeamChangedDelegate != null && eventSinkHelper.m_TeamChangedDelegate.Equals((_IP2PEvents_TeamChangedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes a TeamDeleted handler. If Init fails here, nothing is stored and the
		/// exception reaches the caller after the lock is released.
		/// </summary>
		public void add_TeamDeleted(_IP2PEvents_TeamDeletedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_TeamDeletedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first helper whose TeamDeleted delegate equals the handler. A null list, as
		/// before any add or after a full teardown, makes this a no-op.
		/// </summary>
		public void remove_TeamDeleted(_IP2PEvents_TeamDeletedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_TeamDeletedDelegate != null && eventSinkHelper.m_TeamDeletedDelegate.Equals((_IP2PEvents_TeamDeletedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes a TeamUnreadChanged handler, storing the delegate and cookie on a helper of
		/// its own.
		/// </summary>
		public void add_TeamUnreadChanged(_IP2PEvents_TeamUnreadChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_TeamUnreadChangedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes one TeamUnreadChanged registration. Example: three helpers with the match at
		/// index 2 are checked at 0, 1 and 2, and only the last is removed.
		/// </summary>
		public void remove_TeamUnreadChanged(_IP2PEvents_TeamUnreadChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_TeamUnreadChangedDelegate != null && eventSinkHelper.m_TeamUnreadChangedDelegate.Equals((_IP2PEvents_TeamUnreadChangedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes an EmailConfirmed handler. Each call adds one Advise on the shared connection
		/// point.
		/// </summary>
		public void add_EmailConfirmed(_IP2PEvents_EmailConfirmedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_EmailConfirmedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Finds and unadvises the first equal EmailConfirmed registration, releasing the
		/// connection point when it was the last helper left.
		/// </summary>
		public void remove_EmailConfirmed(_IP2PEvents_EmailConfirmedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_EmailConfirmedDelegate != null && eventSinkHelper.m_EmailConfirmedDelegate.Equals((_IP2PEvents_EmailConfirmedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes an InvitationRejected handler with a fresh helper, leaving existing helpers
		/// and their cookies unchanged.
		/// </summary>
		public void add_InvitationRejected(_IP2PEvents_InvitationRejectedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_InvitationRejectedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes at most one InvitationRejected registration per call, matching by delegate
		/// equality and skipping helpers for other events.
		/// </summary>
		public void remove_InvitationRejected(_IP2PEvents_InvitationRejectedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_InvitationRejectedDelegate != null && eventSinkHelper.m_InvitationRejectedDelegate.Equals((_IP2PEvents_InvitationRejectedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes an InvitationDeleted handler. If m_ConnectionPoint is non-null, Init is
		/// skipped and the existing list is reused.
		/// </summary>
		public void add_InvitationDeleted(_IP2PEvents_InvitationDeletedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_InvitationDeletedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first equal InvitationDeleted registration. With no match, the loop runs
		/// once per helper and then returns.
		/// </summary>
		public void remove_InvitationDeleted(_IP2PEvents_InvitationDeletedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_InvitationDeletedDelegate != null && eventSinkHelper.m_InvitationDeletedDelegate.Equals((_IP2PEvents_InvitationDeletedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes a SyncWarningAdded handler, giving it a helper and cookie of its own on the
		/// shared connection point.
		/// </summary>
		public void add_SyncWarningAdded(_IP2PEvents_SyncWarningAddedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_SyncWarningAddedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Unadvises one SyncWarningAdded registration. The last-helper test uses the count taken
		/// before removal.
		/// </summary>
		public void remove_SyncWarningAdded(_IP2PEvents_SyncWarningAddedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_SyncWarningAddedDelegate != null && eventSinkHelper.m_SyncWarningAddedDelegate.Equals((_IP2PEvents_SyncWarningAddedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes a SyncWarningDeleted handler through the same lazy Init and Advise steps as
		/// the other add_ methods.
		/// </summary>
		public void add_SyncWarningDeleted(_IP2PEvents_SyncWarningDeletedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_SyncWarningDeletedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first helper whose SyncWarningDeleted delegate equals the handler and keeps
		/// the connection point while other helpers remain.
		/// </summary>
		public void remove_SyncWarningDeleted(_IP2PEvents_SyncWarningDeletedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_SyncWarningDeletedDelegate != null && eventSinkHelper.m_SyncWarningDeletedDelegate.Equals((_IP2PEvents_SyncWarningDeletedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes a LocalPeerDeleted handler. The helper's cookie is set right after Advise,
		/// before the helper becomes visible in the list.
		/// </summary>
		public void add_LocalPeerDeleted(_IP2PEvents_LocalPeerDeletedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_LocalPeerDeletedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes one LocalPeerDeleted registration. Example: if the list holds only that helper,
		/// eventCount is 1 and the connection point is released.
		/// </summary>
		public void remove_LocalPeerDeleted(_IP2PEvents_LocalPeerDeletedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_LocalPeerDeletedDelegate != null && eventSinkHelper.m_LocalPeerDeletedDelegate.Equals((_IP2PEvents_LocalPeerDeletedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes a ListeningPortChanged handler with a new helper advised on the shared
		/// connection point.
		/// </summary>
		public void add_ListeningPortChanged(_IP2PEvents_ListeningPortChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_ListeningPortChangedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Finds the first equal ListeningPortChanged delegate, removes that helper and unadvises
		/// its cookie.
		/// </summary>
		public void remove_ListeningPortChanged(_IP2PEvents_ListeningPortChangedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_ListeningPortChangedDelegate != null && eventSinkHelper.m_ListeningPortChangedDelegate.Equals((_IP2PEvents_ListeningPortChangedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes an ActiveTransferStarted handler. Like every add_, it never checks for an
		/// existing equal handler.
		/// </summary>
		public void add_ActiveTransferStarted(_IP2PEvents_ActiveTransferStartedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_ActiveTransferStartedDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first ActiveTransferStarted registration that matches. A second equal
		/// registration needs another call.
		/// </summary>
		public void remove_ActiveTransferStarted(_IP2PEvents_ActiveTransferStartedEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_ActiveTransferStartedDelegate != null && eventSinkHelper.m_ActiveTransferStartedDelegate.Equals((_IP2PEvents_ActiveTransferStartedEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes an IllegalFileChange handler through lazy Init and a per-handler Advise.
		/// </summary>
		public void add_IllegalFileChange(_IP2PEvents_IllegalFileChangeEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_IllegalFileChangeDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Unadvises one IllegalFileChange registration. If that leaves no helpers, it also
		/// releases the connection point and drops the list.
		/// </summary>
		public void remove_IllegalFileChange(_IP2PEvents_IllegalFileChangeEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_IllegalFileChangeDelegate != null && eventSinkHelper.m_IllegalFileChangeDelegate.Equals((_IP2PEvents_IllegalFileChangeEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes a NetworkSizeWarning handler, storing its cookie on the helper for later
		/// Unadvise.
		/// </summary>
		public void add_NetworkSizeWarning(_IP2PEvents_NetworkSizeWarningEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_NetworkSizeWarningDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first helper whose NetworkSizeWarning delegate equals the handler and does
		/// nothing if none does.
		/// </summary>
		public void remove_NetworkSizeWarning(_IP2PEvents_NetworkSizeWarningEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_NetworkSizeWarningDelegate != null && eventSinkHelper.m_NetworkSizeWarningDelegate.Equals((_IP2PEvents_NetworkSizeWarningEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes a NetworkSizeExceeded handler. Each call adds one helper to the list and one
		/// Advise on the connection point.
		/// </summary>
		public void add_NetworkSizeExceeded(_IP2PEvents_NetworkSizeExceededEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_NetworkSizeExceededDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes one NetworkSizeExceeded registration, tearing down the connection point only
		/// when it was the sole helper.
		/// </summary>
		public void remove_NetworkSizeExceeded(_IP2PEvents_NetworkSizeExceededEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_NetworkSizeExceededDelegate != null && eventSinkHelper.m_NetworkSizeExceededDelegate.Equals((_IP2PEvents_NetworkSizeExceededEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Subscribes a FileSyncStatus handler with its own helper and cookie on the shared
		/// connection point.
		/// </summary>
		public void add_FileSyncStatus(_IP2PEvents_FileSyncStatusEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_ConnectionPoint == null)
					Init();
				_IP2PEvents_SinkHelper eventSinkHelper = new _IP2PEvents_SinkHelper();
				int cookie = 0;
				m_ConnectionPoint.Advise(eventSinkHelper, out cookie);
				eventSinkHelper.m_dwCookie = cookie;
				eventSinkHelper.m_FileSyncStatusDelegate = handler;
				m_aEventSinkHelpers.Add(eventSinkHelper);
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Removes the first equal FileSyncStatus registration. A null or empty list, or no match,
		/// leaves everything unchanged.
		/// </summary>
		public void remove_FileSyncStatus(_IP2PEvents_FileSyncStatusEventHandler handler)
		{
			Monitor.Enter(this);
			try
			{
				if (m_aEventSinkHelpers != null)
				{
					int eventCount = m_aEventSinkHelpers.Count;
					int index = 0;
					if (0 < eventCount)
					{
						do
						{
							_IP2PEvents_SinkHelper eventSinkHelper = (_IP2PEvents_SinkHelper)m_aEventSinkHelpers[index];
							
							if (eventSinkHelper.m_FileSyncStatusDelegate != null && eventSinkHelper.m_FileSyncStatusDelegate.Equals((_IP2PEvents_FileSyncStatusEventHandler)handler))
							{
								m_aEventSinkHelpers.RemoveAt(index);
								m_ConnectionPoint.Unadvise(eventSinkHelper.m_dwCookie);
								if (eventCount == 1)
								{
									Marshal.ReleaseComObject(m_ConnectionPoint);
									m_ConnectionPoint = null;
									m_aEventSinkHelpers = null;
								}
								break;
							}
							
							index += 1;
						} while (index < eventCount);
					}
				}
			}
			finally
			{
				Monitor.Exit(this);
			}
		}

		/// <summary>
		/// Calls Finalize for this instance and then GC.SuppressFinalize, so the garbage collector
		/// does not run the finalizer for this object again.
		/// </summary>
		public void Dispose()
		{
			// Finalize runs first; SuppressFinalize afterwards only cancels the collector's own
			// later call.
			Finalize();
			GC.SuppressFinalize(this);
		}

	}
}
