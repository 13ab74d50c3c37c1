/*
 * Describes one mail recipient and converts it to the native MAPI recipient structure, defaulting
 * to the To type.
 */
namespace BELDADEX
{
	/// <summary>
	/// Provides an object representation of a mail recipient.
	/// </summary>
	public class MailRecipient
	{
		public string Address;
		public string DisplayName;
		/// <summary>
		/// Used when a constructor is given no type.
		/// </summary>
		public MapiMailMessage.RecipientType RecipientType = MapiMailMessage.RecipientType.To;

		public MailRecipient(string address)
		{
			this.Address = address;
		}

		public MailRecipient(string address, string displayName)
		{
			this.Address = address;
			this.DisplayName = displayName;
		}

		public MailRecipient(string address,MapiMailMessage.RecipientType recipientType)
		{
			this.Address = address;
			this.RecipientType = recipientType;
		}

		public MailRecipient(string address, string displayName, MapiMailMessage.RecipientType recipientType)
		{
			this.Address = address;
			this.DisplayName = displayName;
			this.RecipientType = recipientType;
		}


		internal MapiMailMessage.NativeApi.MapiRecipientDesc GetNativeApiDesc()
		{
			MapiMailMessage.NativeApi.MapiRecipientDesc recipientDescription = new MapiMailMessage.NativeApi.MapiRecipientDesc();
			for(;;)
			{
				// Without a display name the address is sent as the name and the address field
				// stays null; with one, both are set.
				if(this.DisplayName == null)
				{
					recipientDescription.name = this.Address;
					break;
				}
				recipientDescription.name = this.DisplayName;
				recipientDescription.address = this.Address;
				break;
			}

			// The enum value becomes the recipient class: To 1, CC 2, BCC 3.
			recipientDescription.recipientClass = (int)RecipientType;
			return recipientDescription;
		}
	}
}
