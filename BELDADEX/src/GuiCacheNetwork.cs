/*
 * Holds a GUI-side snapshot of one network: names and IDs, type, status, role, member and folder
 * lists. It also holds either store and download details or a file-sharing path with quota
 * settings. Two constructors fill these two shapes, and Clone picks between them by the network
 * type, so a copy carries only the fields of the shape its type selects. Lists are shallow-copied
 * on clone, so copies get their own lists but share the element objects.
 */
using System;
using System.Collections;

namespace BELDADEX {
	public class GuiCacheNetwork : ICloneable{
		private string name = String.Empty;
		private string id = String.Empty;
		private string profileName = String.Empty;
		private string storeName = String.Empty;
		private string storeID = String.Empty;
		private NetworkType type;
		private NetworkStatus status;
		private bool isManager;
		/// <summary>
		/// Peers and Folders are returned as the stored lists themselves, so callers that add or
		/// remove entries change this object's state.
		/// </summary>
		private ArrayList peers;
		private ArrayList folders;
		private string fsPath = String.Empty;
		private string invited;
		private string dlStatus;
		private bool unReadStatus = false;
		private Role role;
		private long quotaSize;
		private long currentSize;
		private int quotaWarningLimit;
		private QuotaSizeLimitExceededAction quotaExceededAction;

		/// <summary>
		/// Used for networks with folders, a profile and a store. Quota size and current size stay
		/// 0, the unread flag stays false, the warning limit is set to 10 and the exceeded action
		/// to WarningOnly.
		/// </summary>
		public GuiCacheNetwork(string paramName, string paramId, NetworkType paramType, NetworkStatus paramStatus, bool paramIsManager, ArrayList paramPeers, ArrayList paramFolders, string paramProfileName, string paramStoreName, string paramInvited, string paramDlStatus, string paramStoreId, Role paramRole) {
			this.name = paramName;
			this.id = paramId;
			this.type = paramType;
			this.status = paramStatus;
			this.isManager = paramIsManager;
			this.peers = paramPeers;
			this.folders = paramFolders;
			this.profileName = paramProfileName;
			this.storeName = paramStoreName;
			this.fsPath = String.Empty;
			this.invited = paramInvited;
			this.dlStatus = paramDlStatus;
			this.storeID = paramStoreId;
			this.role = paramRole;
			this.quotaWarningLimit = 10;
			this.quotaExceededAction = QuotaSizeLimitExceededAction.WarningOnly;
		}

		/// <summary>
		/// Used for file-sharing networks. Folders and download status stay null, while profile,
		/// store name and store ID are set to empty strings.
		/// </summary>
		public GuiCacheNetwork(string paramName, string paramId, NetworkType paramType, NetworkStatus paramStatus, bool paramIsManager, ArrayList paramPeers, string paramFsPath, string paramInvited, bool paramUnreadStatus, Role paramRole, long paramQuotaSize, long paramCurrentSize, int paramQuotaWarning, QuotaSizeLimitExceededAction paramQuotaSizeExceededAction) {
			this.name = paramName;
			this.id = paramId;
			this.type = paramType;
			this.status = paramStatus;
			this.isManager = paramIsManager;
			this.peers = paramPeers;
			this.profileName = String.Empty;
			this.storeName = String.Empty;
			this.storeID = String.Empty;
			this.fsPath = paramFsPath;
			this.invited = paramInvited;
			this.unReadStatus = paramUnreadStatus;
			this.role = paramRole;
			this.quotaSize = paramQuotaSize;
			this.currentSize = paramCurrentSize;
			this.quotaWarningLimit = paramQuotaWarning;
			this.quotaExceededAction = paramQuotaSizeExceededAction;
		}

		/// <summary>
		/// Produces the name followed by the ID in parentheses, for example "Docs (42)" for name
		/// "Docs" and ID "42".
		/// </summary>
		public override string ToString() {
			return this.name + " (" + this.id + ")";
		}

		#region ICloneable Members

		public object Clone() {
			// A Filesharing network is copied through the file-sharing constructor, so its folder
			// list and download status come out null in the copy and its profile and store fields
			// empty.
			if (this.type == NetworkType.Filesharing) {
				ArrayList cloneFolders = null;
				// A null peer list stays null in the copy, and a non-null one is copied with
				// ArrayList.Clone, which copies only the list and not its elements.
				if (this.peers != null)
					cloneFolders = (ArrayList) this.peers.Clone();

				return new GuiCacheNetwork(this.name, this.id, this.type, this.status, this.isManager, cloneFolders, this.fsPath, this.invited, this.unReadStatus, this.role, this.quotaSize, this.currentSize, this.quotaWarningLimit, this.quotaExceededAction);
			} else {
				// Every other type goes through the first constructor. The copy loses FSPath, the
				// unread flag, the quota size and the current size, and its warning limit and
				// action are reset to 10 and WarningOnly.
				ArrayList clonePeers = null;
				ArrayList cloneFolders = null;
				if (this.peers != null)
					clonePeers = (ArrayList) this.peers.Clone();
				if (this.folders != null)
					cloneFolders = (ArrayList) this.folders.Clone();

				return new GuiCacheNetwork(this.name, this.id, this.type, this.status, this.isManager, clonePeers, cloneFolders, this.profileName, this.storeName, this.invited, this.dlStatus, this.storeID, this.role);
			}
		}

		#endregion

		#region Properties
		public string Profile { get {return this.profileName; } set { this.profileName = value; } }
		public string StoreName { get { return this.storeName; } set { this.storeName = value; } }
		public string StoreID { get { return this.storeID; } set { this.storeID = value; } }
		public string Name { get { return this.name; } set { this.name = value; } }
		public string ID { get { return this.id; } set { this.id = value; } }
		public NetworkType Type { get { return this.type; } set { this.type = value; } }
		public NetworkStatus Status { get { return this.status; } set { this.status = value; } }
		public bool IsManager { get { return this.isManager; } set { this.isManager = value; } }
		public ArrayList Peers { get { return this.peers; } }
		public ArrayList Folders { get { return this.folders; } }
		public string FSPath { get { return this.fsPath; } set { this.fsPath = value; } }
		public string InvitedFrom { get { return this.invited; } set { this.invited = value; } }
		public string DownloadStatus { get { return this.dlStatus; } set { this.dlStatus = value; } }
		/// <summary>
		/// Unread and Role have no setters, so they change only by constructing a new object.
		/// </summary>
		public bool Unread { get { return this.unReadStatus; } }
		public Role Role { get { return this.role; } }
		public long QuotaSize { get { return this.quotaSize; } set { this.quotaSize = value; } }
		public long CurrentSFolderSize { get { return this.currentSize; } set { this.currentSize = value; } }
		public int QuotaWarningLimit { get { return this.quotaWarningLimit; } set { this.quotaWarningLimit = value; } }
		public QuotaSizeLimitExceededAction QuotaSizeExceededAction	{ get { return this.quotaExceededAction; } set { this.quotaExceededAction = value; } }
		#endregion
	}
}
