/*
 * Stores one member of a network as shown in the GUI: user and peer identities, manager flag,
 * online state, role, invited email, license edition and admin flag. Every value is fixed by the
 * constructor and read back through getters only, so changing any of them needs a new object. Role
 * and LicenseType return the peerRole and editionType fields.
 */
namespace BELDADEX {
	public class GuiCacheNetworkPeer {
		private string userEmail;
		private string userName;
		private string userID;
		private string peerName;
		private string peerID;
		private bool isManager;
		private bool onlineState;
		private Role peerRole;
		private string invitedEmail;
		private EditionType editionType;
		private bool adminAllowed;
		public GuiCacheNetworkPeer(string userEmail, string userName, string userID, string peerName, string peerID, bool isManager, bool onlineState, Role peerRole, string invitedEmail, EditionType type, bool adminAllowed) {
			this.userEmail = userEmail;
			this.userName = userName;
			this.userID = userID;
			this.peerName = peerName;
			this.peerID = peerID;
			this.isManager = isManager;
			this.onlineState = onlineState;
			this.peerRole = peerRole;
			this.invitedEmail = invitedEmail;
			this.editionType = type;
			this.adminAllowed = adminAllowed;
		}

		#region Properties
		public string UserEmail { get {return this.userEmail; } }
		public string UserName { get { return this.userName; } }
		public string UserID { get { return this.userID; } }
		public string PeerName { get { return this.peerName; } }
		public string PeerID { get { return this.peerID; } }
		public bool IsManager { get { return this.isManager; } }
		public bool OnlineState { get { return this.onlineState; } }
		public Role Role { get { return this.peerRole; } }
		public EditionType LicenseType { get { return this.editionType; } }
		public bool AdminAllowed { get { return this.adminAllowed; } }
		public string InvitedEmail { get { return this.invitedEmail; } }
		#endregion
	}
}
