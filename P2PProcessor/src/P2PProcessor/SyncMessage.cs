using System;
using SyncP2P;
using System.Runtime.InteropServices;

namespace P2PProcessor
{
	/// <summary>
	/// Summary description for SyncMessage.
	/// </summary>
	public class SyncMessage
	{
		/// <summary>
		/// Service message object released in the finalizer; it is created by the service for text
		/// constructors or passed in by the caller.
		/// </summary>
		SyncP2P.P2PMessage m_Message;
		P2PProcessor _p2pProcessor;

		/// <summary>
		/// Initializes a new instance of the <see cref="SyncMessage"/> class.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="proc">The proc.</param>
		public SyncMessage( P2PMessage message ,P2PProcessor proc)
		{
			m_Message = message;
			_p2pProcessor = proc;
		}

		
		/// <summary>
		/// Initializes a new instance of the <see cref="SyncMessage"/> class.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="proc">The proc.</param>
		public SyncMessage(string text, P2PProcessor proc)
		{
			_p2pProcessor = proc;
			m_Message = _p2pProcessor.GetP2P().CreateMessage( text );
		}

		
		/// <summary>
		/// Initializes a new instance of the <see cref="SyncMessage"/> class.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="p2pPeerID">The p2p peer ID.</param>
		/// <param name="proc">The proc.</param>
		public SyncMessage(string text, ulong p2pPeerID, P2PProcessor proc)
		{
			_p2pProcessor = proc;
			// The message is created before the recipient is added, because the recipient is
			// attached to that message object.
			m_Message = _p2pProcessor.GetP2P().CreateMessage( text );
			m_Message.AddRecipient( p2pPeerID );
		}

		/// <summary>
		/// Releases the COM reference when the wrapper is collected; any failure is swallowed
		/// because exceptions must not escape a finalizer.
		/// </summary>
		~SyncMessage()
		{
			try
			{
				Marshal.ReleaseComObject( m_Message );
				m_Message = null;
			}
			catch
			{
			}
			
		}

		/// <summary>
		/// Adds the recipient.
		/// </summary>
		/// <param name="p2pPeerID">The p2p peer ID.</param>
		public void AddRecipient( ulong p2pPeerID )
		{
			m_Message.AddRecipient( p2pPeerID );
		}

		/// <summary>
		/// Sends this instance.
		/// </summary>
		/// <returns></returns>
		public bool Send()
		{
			return _p2pProcessor.GetP2P().SendMessage( m_Message );
		}

		/// <summary>
		/// Deletes this instance.
		/// </summary>
		/// <returns></returns>
		public bool Delete()
		{
			// Deletion goes through the service by id, so the message object itself stays
			// referenced until this wrapper is finalized.
			return _p2pProcessor.GetP2P().DeleteMessage( m_Message.UniqueId );
		}

		/// <summary>
		/// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
		/// </returns>
		public override string ToString()
		{
			return m_Message.Body;
		}

		/// <summary>
		/// Gets the ID.
		/// </summary>
		/// <value>The ID.</value>
		public ulong ID
		{
			get{ return m_Message.UniqueId; }
		}

		/// <summary>
		/// Gets the text.
		/// </summary>
		/// <value>The text.</value>
		public string Text
		{
			get{ return m_Message.Body; }
		}

		/// <summary>
		/// Gets the sender ID.
		/// </summary>
		/// <value>The sender ID.</value>
		public ulong SenderID
		{
			get{ return m_Message.SenderUniqueId; }
		}

		/// <summary>
		/// Gets the received date.
		/// </summary>
		/// <value>The received date.</value>
		public DateTime ReceivedDate
		{
			// The service value is cast directly; it must hold a DateTime or the cast throws.
			get { return ( DateTime )m_Message.ReceivedDate; }
		}
	}
}
