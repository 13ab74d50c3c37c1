using System;
using System.Collections;

namespace BELDADEX
{
	/// <summary>
	/// Specialized collection for mapi mail recipients.
	/// </summary>
	public partial class RecipientCollection : CollectionBase
	{
		/// <summary>
		/// Default constructor. Constructs an empty collection.
		/// </summary>
		public RecipientCollection()
		{
		}

		//-----
		// Add
		//-----
		/// <summary>
		/// Adds a mail recipient to the collection.
		/// </summary>
		/// <param name="value">Recipient to add to the collection</param>
		public void Add (MailRecipient value)
		{
			// No null or duplicate check; the same recipient may be added more than once.
			List.Add(value);
		}

		/// <summary>
		/// Constructs a simple TO recipient and adds it to the collection
		/// </summary>
		/// <param name="address">Email address of recipient.</param>
		public void Add( string address )
		{
			// Builds a recipient with the single-argument constructor; its type and display name
			// come from MailRecipient.
			Add( new MailRecipient( address ) );
		}

		/// <summary>
		/// Constructs a simple TO recipient and adds it to the collection.
		/// </summary>
		/// <param name="address">Email address of recipient</param>
		/// <param name="displayName">Regular name of recipient</param>
		public void Add( string address, string displayName)
		{
			Add( new MailRecipient( address, displayName ) );
		}

		/// <summary>
		///  Constructs a recipient without a display name and adds it to the collection 
		/// </summary>
		/// <param name="address">Email address of recipient</param>
		/// <param name="recipientType">The way to handle the address, ie CC, BCC or TO</param>
		public void Add( string address, MapiMailMessage.RecipientType recipientType )
		{
			// The address is kept as given; the recipient type decides TO, CC or BCC handling.
			Add( new MailRecipient( address, recipientType ) );
		}

		/// <summary>
		/// Constructs a recipient and adds it to the collection
		/// </summary>
		/// <param name="address">Email address</param>
		/// <param name="displayName">Regular name of recipient</param>
		/// <param name="recipientType">The way to handle the address, ie CC, BCC or TO</param>
		public void Add( string address, string displayName, MapiMailMessage.RecipientType recipientType )
		{
			Add( new MailRecipient( address, displayName, recipientType ) );
		}

		//---------
		// Indexer
		//---------
		/// <summary>
		/// Gets a MailRecipient at specified index.
		/// </summary>
		public MailRecipient this[ int index ]  
		{
			// Read-only indexer; an out-of-range index throws from the list, and items change only
			// through Add and the base removals.
			get { return( (MailRecipient) List[index] ); }
		}

		//-------------------
		// GetRecipientArray
		//-------------------
		internal RecipientArray GetRecipientArray()
		{
			// The returned array is disposable and should be disposed by the caller once the
			// recipients have been used.
			return new RecipientArray( this );
		}

		internal partial struct RecipientArray : IDisposable
		{
			/// <summary>
			/// Handle and count owned by this array; they are set and released by its other
			/// members.
			/// </summary>
			private IntPtr m_handle;
			private int m_count;
		}
	}
}
