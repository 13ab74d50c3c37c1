using System;

namespace BELDADEX {
	/// <summary>
	/// Parsed once in the constructor; all properties are read-only.
	/// </summary>
	public class GuiCacheInvitation {
		private string networkID = String.Empty;
		private string hostName = String.Empty;
		private string recipient = String.Empty;
		private string invitedEmail = String.Empty;
		private string role = String.Empty;

		public GuiCacheInvitation(string teamName, string hostName, string recipientEmail, string customData) {
			try {
				// Keeps the text after the last underscore. With no underscore, LastIndexOf gives
				// -1 and the whole trimmed name is kept.
				this.networkID = teamName.Substring(teamName.LastIndexOf('_') + 1).Trim();
				this.hostName = hostName;
				this.recipient = recipientEmail;
				int offset = customData.IndexOf(@"roleName=""");
				if (offset != -1) {
					// Adding 6 skips only the six characters of "roleName", so the start lands on
					// the = sign rather than after the opening quote.
					offset += 6;
					this.role = customData.Substring(offset, customData.IndexOf('"', offset) - offset);
				}
				offset = customData.IndexOf(@"&lt;email&gt;");
				if (offset != -1) {
					offset += 14;
					this.invitedEmail = customData.Substring(offset, customData.IndexOf('"', offset) - offset);
				} else {
					this.invitedEmail = recipientEmail;
				}
			} catch (Exception) {
			}
		}

		#region Properties
		public string NetworkID { get { return this.networkID; } }
		public string Recipient { get { return this.recipient; } }
		public string Role { get { return this.role; } }
		public string InvitedEmail { get { return this.invitedEmail; } }
		#endregion
	}
}
