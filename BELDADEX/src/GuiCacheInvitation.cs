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
				// A folder network's team is named "<name>-<network ID>", the ID a GUID: it is the
				// last 36 characters. Other names keep the text after the last underscore.
				string lastCharacters = teamName.Length > 36 ? teamName.Substring(teamName.Length - 36) : string.Empty;
				Guid folderNetworkID;
				this.networkID = Guid.TryParse(lastCharacters, out folderNetworkID) ? lastCharacters : teamName.Substring(teamName.LastIndexOf('_') + 1).Trim();
				this.hostName = hostName;
				this.recipient = recipientEmail;
				// The custom data is <Invitation Role=".." InvitedEmail=".."/> (FSNetwork).
				int offset = customData.IndexOf(@"Role=""");
				if (offset != -1) {
					offset += 6;
					this.role = customData.Substring(offset, customData.IndexOf('"', offset) - offset);
				}
				offset = customData.IndexOf(@"InvitedEmail=""");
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
