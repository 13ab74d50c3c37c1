/*
 * Presents a SyncP2P invitation through read-only properties that pass each read straight to the
 * wrapped object. Delete and Cancel forward to it and return its result. The object is either
 * supplied or created by the parameterless constructor, and BaseInvitation can replace it later,
 * after which every property reads the new one.
 */
namespace P2PProcessor
{
	public class Invitation
	{
		private SyncP2P.P2PInvitation m_p2pInvitation;

		public Invitation(SyncP2P.P2PInvitation invitation)
		{
			m_p2pInvitation = invitation;
		}

		public Invitation()
		{
			// Creates a fresh SyncP2P invitation, so the field is never null after this
			// constructor.
			m_p2pInvitation = new SyncP2P.P2PInvitationClass();
		}

		public bool Delete()
		{
			return m_p2pInvitation.Delete();
		}

		public bool Cancel()
		{
			return m_p2pInvitation.Cancel();
		}

		public string HostName
		{
			get
			{
				return m_p2pInvitation.HostName;
			}
		}

		public string RecipientEmail
		{
			get
			{
				return m_p2pInvitation.RecipientEmail;
			}
		}

		public bool Response
		{
			get
			{
				return m_p2pInvitation.Response;
			}
		}

		public string TeamName
		{
			get
			{
				return m_p2pInvitation.TeamName;
			}
		}

		public ulong TeamID
		{
			get
			{
				return m_p2pInvitation.TeamUniqueId;
			}
		}

		public string TeamCustomData
		{
			get
			{
				return m_p2pInvitation.TeamCustomData;
			}
		}

		public string CustomData
		{
			get
			{
				return m_p2pInvitation.customData;
			}
		}

		public ulong QuotaSizeLimit
		{
			get
			{
				return m_p2pInvitation.SizeLimit;
			}
		}

		public ulong InitialFolderSize
		{
			get
			{
				return m_p2pInvitation.SizeUsed;
			}
		}

		public uint QuotaWarningSize
		{
			get
			{
				return m_p2pInvitation.SizeWarningPercent;
			}
		}

		public OversizeLimitAction QuotaSizeExceededAction
		{
			get
			{
				// The raw value is cast without a range check, so a number with no matching name
				// still comes through as an unnamed enum value.
				return (OversizeLimitAction)m_p2pInvitation.SizeLimitAction;
			}
		}

		public SyncP2P.P2PInvitation BaseInvitation
		{
			get
			{
				return m_p2pInvitation;
			}
			set
			{
				m_p2pInvitation = value;
			}
		}

		public override string ToString()
		{   
			// Labels fetched from StringDecoder by id are joined with the team name, host,
			// recipient, custom data and team custom data in that order; a null field adds nothing
			// because concatenation treats null as empty.
			return StringDecoder.Get(308224126) + m_p2pInvitation.TeamName + StringDecoder.Get(308224107) + 
				m_p2pInvitation.HostName + StringDecoder.Get(308224101) + m_p2pInvitation.RecipientEmail + StringDecoder.Get(308224072) 
				 + m_p2pInvitation.customData + StringDecoder.Get(308224060) + m_p2pInvitation.TeamCustomData;
				
		}

	}
}
