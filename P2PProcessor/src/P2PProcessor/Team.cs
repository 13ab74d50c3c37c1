using SyncP2P;
using BELDADEX;

namespace P2PProcessor
{
	/// <summary>
	/// Summary description for Team.
	/// </summary>
	public class Team
	{
		/// <summary>
		/// Wrapped service team; Create and Retrieve replace it only on success, so a failed lookup
		/// keeps the previous team.
		/// </summary>
		P2PTeam			m_Team;
		IP2PProcessor		m_P2PProcessor;

		/// <summary>
		/// Initializes a new instance of the <see cref="Team"/> class.
		/// </summary>
		/// <param name="team">The team.</param>
		/// <param name="proc">The proc.</param>
		public Team( P2PTeam team,IP2PProcessor proc )
		{
			m_P2PProcessor = proc;
			m_Team = team;
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="Team"/> class.
		/// </summary>
		/// <param name="proc">The proc.</param>
		public Team( IP2PProcessor proc )
		{
			m_P2PProcessor = proc;
			m_Team = new P2PTeamClass();
		}

		/// <summary>
		/// Changes the folder.
		/// </summary>
		/// <param name="newFolder">The new folder.</param>
		/// <returns></returns>
		public bool ChangeFolder( string newFolder)
		{
			return m_Team.ChangeFolder( newFolder );
		}


		/// <summary>
		/// Changes the name.
		/// </summary>
		/// <param name="newName">The new name.</param>
		/// <returns></returns>
		public bool ChangeName( string newName )
		{
			return m_Team.ChangeName( newName );
		}

		/// <summary>
		/// Creates the specified name.
		/// </summary>
		/// <param name="Name">The name.</param>
		/// <param name="Folder">The folder.</param>
		/// <param name="customData">The custom data.</param>
		/// <param name="teamPeerCustomData">The team peer custom data.</param>
		/// <param name="quotaSize">The quota size.</param>
		/// <param name="currentSize">The current size.</param>
		/// <param name="quotaWarning">The quota warning.</param>
		/// <param name="watchFolder">if set to <c>true</c> [watch folder].</param>
		/// <param name="quotaOversizeLimitAction">The quota oversize limit action.</param>
		/// <returns></returns>
		public bool Create( string Name, string Folder, string customData, string teamPeerCustomData, ulong quotaSize, ulong currentSize, uint quotaWarning, bool watchFolder, OversizeLimitAction quotaOversizeLimitAction )
		{
			// The service argument order differs from this method's: watchFolder comes before the
			// quota values. The quota action is cast by its numeric value, so both enums must keep
			// the same numbering.
			P2PTeam t = m_P2PProcessor.GetP2P().CreateTeam( Name, Folder, customData, teamPeerCustomData, watchFolder, quotaSize, currentSize, quotaWarning, (SyncP2P.OverSizeAction)quotaOversizeLimitAction);
			if ( t != null )
			{
				m_Team = t;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Deletes this instance.
		/// </summary>
		/// <returns></returns>
		public bool Delete()
		{
			return m_Team.Delete();
		}

		/// <summary>
		/// Initializes the folder.
		/// </summary>
		/// <param name="Folder">The folder.</param>
		/// <returns></returns>
		public bool InitFolder( string Folder )
		{
			return m_Team.InitFolder( Folder );
		}


		/// <summary>
		/// Invites the user.
		/// </summary>
		/// <param name="eMail">The e mail.</param>
		/// <param name="template">The template.</param>
		/// <param name="name">The name.</param>
		/// <param name="customdata">The customdata.</param>
		/// <param name="rights">The rights.</param>
		/// <returns></returns>
		public bool InviteUser( string eMail, string template, string name, string customdata, P2PUserRights rights )
		{
			// Rights are cast by numeric value; ReadOnly=0, ModifyOwn=1, FullAccess=2 must match
			// the service enum.
			return m_Team.InviteUser(eMail, template, name, customdata, (SyncP2P.UserRights)rights);
		}


		/// <summary>
		/// Leaves the team.
		/// </summary>
		/// <returns></returns>
		public bool LeaveTeam()
		{
			return m_Team.LeaveTeam();
		}


		/// <summary>
		/// Removes the user.
		/// </summary>
		/// <param name="User">The user.</param>
		/// <returns></returns>
		public bool RemoveUser( string User )
		{
			return m_Team.RemoveUser( User );
		}
		
		/// <summary>
		/// Removes the peer.
		/// </summary>
		/// <param name="PeerUniqueID">The peer unique ID.</param>
		/// <returns></returns>
		public bool RemovePeer( ulong PeerUniqueID )
		{
			return m_Team.RemovePeer( PeerUniqueID );
		}


		/// <summary>
		/// Retrieves the specified team unique ID.
		/// </summary>
		/// <param name="TeamUniqueID">The team unique ID.</param>
		/// <returns></returns>
		public bool Retrieve( ulong TeamUniqueID )
		{
			P2PTeam t = m_P2PProcessor.GetP2P().GetTeam( TeamUniqueID );
			if ( t != null )
			{
				m_Team = t;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// Retrieves the by name.
		/// </summary>
		/// <param name="Name">The name.</param>
		/// <returns></returns>
		public bool Retrieve( string Name )
		{
			P2PTeam t = m_P2PProcessor.GetP2P().GetTeamByName( Name );
			if ( t != null )
			{
				m_Team = t;
				return true;
			}
			else
				return false;
		}

		/// <summary>
		/// create team as string for listview...
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// List label in the form "Name ( id )", for example "Docs ( 42 )".
			return m_Team.Name + " ( " + m_Team.UniqueId.ToString() + " )";
		}


		/// <summary>
		/// Sets the custom data.
		/// </summary>
		/// <param name="data">The data.</param>
		public void SetCustomData( string data )
		{
			m_Team.SetCustomData( data );
		}


		/// <summary>
		/// Rescans this instance.
		/// </summary>
		/// <returns></returns>
		public bool Rescan()
		{
			return m_Team.Rescan();
		}


		/// <summary>
		/// Gets the folder.
		/// </summary>
		/// <value>The folder.</value>
		public string Folder
		{
			get 
			{
				return m_Team.Folder;
			}
		}


		/// <summary>
		/// Gets the peers.
		/// </summary>
		/// <value>The peers.</value>
		public CP2PPeerCollection Peers
		{
			get { return m_Team.Peers; }
		}


		/// <summary>
		/// Gets the unique id.
		/// </summary>
		/// <value>The unique id.</value>
		public ulong UniqueId
		{
			get { return m_Team.UniqueId; }
		}


		/// <summary>
		/// Sets the team.
		/// </summary>
		/// <value>The team.</value>
		public P2PTeam BaseTeam
		{
			set { m_Team = value; }
		}


		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get { return m_Team.Name; }
		}


		/// <summary>
		/// Gets the custom data.
		/// </summary>
		/// <value>The custom data.</value>
		public string CustomData
		{
			get { return m_Team.customData ; }
		}


		/// <summary>
		/// Gets or sets a value indicating whether [watch folder].
		/// </summary>
		/// <value><c>true</c> if [watch folder]; otherwise, <c>false</c>.</value>
		public bool WatchFolder
		{
			get { return m_Team.WatchFolder; }
			// The setter goes through a service call, and reads come from the service, so the
			// value read back is whatever the service keeps.
			set { m_Team.SetWatchFolder( value ); }
		}

		/// <summary>
		/// Marks this instance read.
		/// </summary>
		/// <returns></returns>
		public bool MarkRead()
		{
			return m_Team.MarkRead();
		}

		/// <summary>
		/// Marks this instance unread.
		/// </summary>
		/// <returns></returns>
		public bool MarkUnread()
		{
			return m_Team.MarkUnread();
		}


		/// <summary>
		/// Gets a value indicating whether this <see cref="Team"/> is unread.
		/// </summary>
		/// <value><c>true</c> if unread; otherwise, <c>false</c>.</value>
		public bool Unread
		{
			get { return m_Team.Unread; }
		}

		/// <summary>
		///Returns the size in bytes of all files stored on the network.
		/// </summary>
		/// <returns></returns>
		public ulong GetNetworkSize
		{
			get { return m_Team.GetNetworkSize(); }
		}


		/// <summary>
		/// Gets the network size limit.
		/// </summary>
		/// <returns></returns>
		public ulong GetNetworkSizeLimit
		{
			get { return m_Team.GetNetworkSizeLimit(); }
		}

		/// <summary>
		/// Sets the network size limit.
		/// </summary>
		/// <param name="size">The size.</param>
		public void SetNetworkSizeLimit( ulong size )
		{
			m_Team.SetNetworkSizeLimit( size );
		}

		/// <summary>
		/// Gets the network size warning.
		/// </summary>
		/// <returns></returns>
		public ulong GetNetworkSizeWarning
		{
			get { return m_Team.GetNetworkSizeWarning(); }
		}

		
		/// <summary>
		/// Sets the network size warning.
		/// </summary>
		/// <param name="size">The size.</param>
		public void SetNetworkSizeWarning( ulong size )
		{
			m_Team.SetNetworkSizeWarning( size );
		}
		
		/// <summary>
		/// Gets the network size percent.
		/// </summary>
		/// <returns></returns>
		public uint GetNetworkSizePercent
		{
			// A percentage threshold, separate from the byte-count warning returned by
			// GetNetworkSizeWarning.
			get { return m_Team.GetNetworkSizeWarningPercent(); }
		}
		
		/// <summary>
		/// Sets the network percent warning.
		/// </summary>
		/// <param name="percent">The percent.</param>
		public void SetNetworkPercentWarning( uint percent )
		{
			m_Team.SetNetworkSizeWarningPercent( percent );
		}
		
		/// <summary>
		/// Gets the network oversize limit action.
		/// </summary>
		/// <returns></returns>
		public OversizeLimitAction GetNetworkOversizeLimitAction
		{
			get 
			{
				// Converted by numeric value; an out-of-range service value produces an undefined
				// member of the local enum.
				return (OversizeLimitAction)m_Team.GetOverSizeLimitAction();
			}
		}

		/// <summary>
		/// Sets the network oversize action.
		/// </summary>
		/// <param name="oversizeLimitAction">The oversize limit action.</param>
		public void SetNetworkOversizeAction( OversizeLimitAction oversizeLimitAction)
		{
			// Converted by numeric value, so the local and service enums must keep the same
			// numbers.
			m_Team.SetOverSizeLimitAction((SyncP2P.OverSizeAction)oversizeLimitAction);
		}


		/// <summary>
		/// Sets the team's permssions for the given user.
		/// </summary>
		/// <param name="email">The email.</param>
		/// <param name="rights">The rights.</param>
		/// <returns></returns>
		public bool SetRights( string email, P2PUserRights rights )
		{
			return m_Team.SetRights( email, (SyncP2P.UserRights)rights );
		}

		/// <summary>
		/// Gets the rights.
		/// </summary>
		/// <param name="peerID">The peer ID.</param>
		/// <returns></returns>
		public P2PUserRights GetRights( ulong peerID )
		{
			// Reading rights is translated by name rather than cast.
			SyncP2P.UserRights rights = m_Team.GetRights( peerID );
			switch( rights )
			{
				case SyncP2P.UserRights.FullAccess:
					return P2PUserRights.FullAccess;
				case SyncP2P.UserRights.ModifyOwn:
					return P2PUserRights.ModifyOwn;
				case SyncP2P.UserRights.ReadOnly:
				// Any unrecognised right falls back to ReadOnly, the most restrictive option.
				default:
					return P2PUserRights.ReadOnly;
			}
		}
	}
}
