using System;
using System.Windows.Forms;
using SyncP2P;
using BELDADEX;


namespace P2PProcessor
{
	/// <summary>
	/// Summary description for Peer.
	/// </summary>
	public class Peer
	{
		/// <summary>
		/// Wrapped service object; every property and method reads through it, so it must be
		/// non-null before any member other than Retrieve or BasePeer is used.
		/// </summary>
		SyncP2P.P2PPeer			m_Peer;
		IP2PProcessor		m_P2PProcessor;

		/// <summary>
		/// Initializes a new instance of the <see cref="Peer"/> class.
		/// </summary>
		/// <param name="peer">The peer.</param>
		/// <param name="proc">The proc.</param>
		public Peer(P2PPeer peer,IP2PProcessor proc)
		{
			m_P2PProcessor=proc;
			m_Peer = peer;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Peer"/> class.
		/// </summary>
		/// <param name="proc">The proc.</param>
		public Peer( IP2PProcessor proc )
		{
			m_P2PProcessor = proc;
			// Starts with a fresh, empty service peer object so members can be called before
			// Retrieve or BasePeer supplies a real one.
			m_Peer = new SyncP2P.P2PPeerClass();
		}

		/// <summary>
		/// Retrieves the based on unique peer ID.
		/// </summary>
		/// <param name="peerUniqueId">The peer unique id.</param>
		/// <returns></returns>
		public bool Retrieve( ulong peerUniqueId )
		{
			// The field is overwritten even when the lookup returns null, so a failed Retrieve
			// leaves this wrapper without a peer and later property reads will fail.
			m_Peer = m_P2PProcessor.GetP2P().GetPeer( peerUniqueId );
			return m_Peer != null;
		}

		/// <summary>
		/// Retrieves the based on peer emailAddress.
		/// </summary>
		/// <param name="peerEmailAddress">The peer's email address.</param>
		/// <returns></returns>
		public bool Retrieve( string peerEmailAddress )
		{
			// Same rule as the id lookup: a miss replaces the current peer with null rather than
			// keeping the previous one.
			m_Peer = m_P2PProcessor.GetP2P().GetPeerByEmail( peerEmailAddress );
			return m_Peer != null;
		}

		/// <summary>
		/// Gets the unique id.
		/// </summary>
		/// <value>The unique id.</value>
		public ulong UniqueId
		{
			get
			{
				return m_Peer.UniqueId;
			}
		}

		/// <summary>
		/// Gets the email.
		/// </summary>
		/// <value>The email.</value>
		public string Email
		{
			get 
			{
				return m_Peer.Email;
			}
		}
		
		/// <summary>
		/// Gets the name.
		/// </summary>
		/// <value>The name.</value>
		public string Name
		{
			get
			{
				return m_Peer.Name;
			}
		}

		/// <summary>
		/// Gets the device.
		/// </summary>
		/// <value>The device.</value>
		public string Device
		{
			get
			{
				return m_Peer.Device;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this <see cref="Peer"/> is online.
		/// </summary>
		/// <value><c>true</c> if online; otherwise, <c>false</c>.</value>
		public bool Online
		{
			get
			{
				return m_Peer.Online;
			}
		}

		/// <summary>
		/// Gets the IP address.
		/// </summary>
		/// <value>The IP address.</value>
		public string IPAddress
		{
			get
			{
				return m_Peer.IPAddress;
			}
		}

		/// <summary>
		/// Gets the IP address1.
		/// </summary>
		/// <value>The IP address1.</value>
		public string IPAddress1
		{
			get
			{
				return m_Peer.IPAddress1;
			}
		}

		/// <summary>
		/// Gets the IP address2.
		/// </summary>
		/// <value>The IP address2.</value>
		public string IPAddress2
		{
			get
			{
				return m_Peer.IPAddress2;
			}
		}


		/// <summary>
		/// Gets the IP address3.
		/// </summary>
		/// <value>The IP address3.</value>
		public string IPAddress3
		{
			get
			{
				return m_Peer.IPAddress3;
			}
		}

		/// <summary>
		/// Sets the peer.
		/// </summary>
		/// <value>The peer.</value>
		public P2PPeer BasePeer
		{
			set
			{
				m_Peer = value;
			}
		}

		/// <summary>
		/// create file as string for listview...
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			// Produces "Name is using Device )"; the text ends with a closing parenthesis that has
			// no opening one, and list views show exactly this text.
			return m_Peer.Name + " is using " + m_Peer.Device + " )";
		}

		/// <summary>
		/// create file as string for listview...
		/// </summary>
		/// <returns></returns>
		public string NameAndDevice
		{
			get
			{
				// Must stay identical to ToString so bound list controls and direct ToString
				// callers show the same label.
				return m_Peer.Name + " is using " + m_Peer.Device + " )";
			}
		}

		/// <summary>
		/// Returns the version that a particular peer is using.
		/// </summary>
		/// <value>The version.</value>
		public string Version
		{
			get 
			{
				return m_Peer.Version;
			}
		}


		/// <summary>
		/// Gets the custom data.
		/// </summary>
		/// <param name="teamID">The team ID.</param>
		/// <returns></returns>
		public string GetCustomData(ulong teamID)
		{
			// Custom data is kept per team, so the same peer can hold different data in each team
			// it belongs to.
			return m_Peer.GetCustomData(teamID);
		}

		/// <summary>
		/// Sets the custom data.
		/// </summary>
		/// <param name="teamID">The team ID.</param>
		/// <param name="data">The data.</param>
		public void SetCustomData(ulong teamID, string data)
		{
			m_Peer.SetCustomData(teamID,data);
		}


		/// <summary>
		/// Gets or sets the peer info.
		/// </summary>
		/// <value>The peer info.</value>
		public string PeerInfo
		{
			// This property is a placeholder: reads always return an empty string and writes are
			// discarded.
			get{return string.Empty;}
			set{}
		}
	}
}
