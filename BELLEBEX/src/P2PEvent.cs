/*
 * Carries one peer-to-peer event as a type plus optional data: up to three unsigned IDs, a name
 * string and an object payload. Each constructor fills a different subset and leaves the rest at
 * zero, empty or null. IsEqual compares every slot.
 */
using System;

namespace BELLEBEX
{
	public class P2PEvent
	{
		/// <summary>
		/// Values follow declaration order from InvitationReceived = 0, so ActiveTransferStarted is
		/// 14. Inserting a member shifts the values of every member after it.
		/// </summary>
		public enum EventType
		{ Unknown = -1, InvitationReceived = 0, PeerAdded, PeerChanged, PeerDeleted, TeamChanged, TeamDeleted, InvitationFileClicked,
			InvitationDeleted, MessageSent, MessageReceived, SyncWarningAdded, SyncWarningDeleted, TeamUnreadChanged, SntLinkClicked, ActiveTransferStarted }

		private EventType type;
		private ulong id1;
		private ulong id2;
		private ulong id3;
		private string xdata;
		private object pdata;

		public P2PEvent()
		{
			type = EventType.Unknown;
			xdata = String.Empty;

			id1 = 0;
			id2 = 0;
			id3 = 0;
			pdata = null;
		}
		
		public P2PEvent(EventType t, string name)
		{
			type = t;
			xdata = name;

			id1 = 0;
			id2 = 0;
			id3 = 0;
			pdata = null;
		}

		/// <summary>
		/// ulong is not CLS-compliant, so members that take or return it are marked this way.
		/// </summary>
		[CLSCompliant(false)]
		public P2PEvent(EventType t, ulong id)
		{
			type = t;
			xdata = String.Empty;

			id1 = id;
			id2 = 0;
			id3 = 0;
			pdata = null;
		}

		[CLSCompliant(false)]
		public P2PEvent(EventType t, ulong i1, ulong i2)
		{
			type = t;
			xdata = String.Empty;

			id1 = i1;
			id2 = i2;
			id3 = 0;
			pdata = String.Empty;
		}

		/// <summary>
		/// Here the single ID goes into ID3, not ID1 as in the one-ID constructor.
		/// </summary>
		[CLSCompliant(false)]
		public P2PEvent(EventType t, ulong id, object data)
		{
			type = t;
			id1 = 0;
			id2 = 0;
			xdata = String.Empty;
			id3 = id;
			pdata = data;
		}

		public bool IsEqual(P2PEvent ev)
		{
			// Data is compared with == on object, which is reference equality. Payloads from the
			// two-ID constructor share the same String.Empty reference and so match each other.
			if (this.type == ev.Type && this.id1 == ev.ID1 &&
				this.id2 == ev.ID2 && this.id3 == ev.ID3 && this.xdata == ev.Name && this.Data == ev.Data)
			{
					return true;
			}
			return false;
		}

		public EventType Type
		{
			get { return this.type; }
		}
		
		[CLSCompliant(false)]
		public ulong ID1
		{
			get { return this.id1; }
		}
		[CLSCompliant(false)]
		public ulong ID2
		{
			get { return this.id2; }
		}
		[CLSCompliant(false)]
		public ulong ID3
		{
			get { return this.id3; }
		}

		public string Name
		{
			get { return this.xdata; }
		}

		public object Data
		{
			get { return this.pdata; }
			set { this.pdata = value; }
		}
	}
}
