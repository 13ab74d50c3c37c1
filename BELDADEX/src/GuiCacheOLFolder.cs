/*
 * Holds a folder's ID, type and path, set once by the constructor and read-only afterwards. A null
 * argument stays null, since the constructor replaces the empty-string initializers.
 */
using System;

namespace BELDADEX {
	public class GuiCacheOLFolder {
		private string folderID = String.Empty;
		private string folderType = String.Empty;
		private string folderPath = String.Empty;

		public GuiCacheOLFolder(string folderID, string folderType, string folderPath) {
			this.folderID = folderID;
			this.folderType = folderType;
			this.folderPath = folderPath;
		}

		#region Properties
		public string FolderID { get { return this.folderID; } }
		public string FolderType { get { return this.folderType; } }
		public string FolderPath { get { return this.folderPath; } }
		#endregion
	}
}
