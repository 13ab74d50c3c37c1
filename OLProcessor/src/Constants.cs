namespace OLProcessor
{
	/// <summary>
	/// Values shared with the Outlook toolkit and the Outlook watcher.
	/// </summary>
	public class Constants
	{
		// Message classes of the program's own special items, as the watcher reports them.
		public const string ITEMCLASS_SN_CANCEL = "IPM.Note.SN.Cancel";
		public const string ITEMCLASS_SN_CONFLICT = "IPM.Note.SN.Conflict";
		public const string ITEMCLASS_SN_NACCEPT = "IPM.Note.SN.NotAccepted";
		public const string ITEMCLASS_SN_SYNCMSG = "IPM.Note.SN.SyncMessage";

		// Extension of an item saved as a file.
		public const string FILEEXT_TYPE_MSG = ".msg";

		// The creator recorded for an item that was there before the network shared it.
		public const string SN_INITIALOBJECTID = "SN_INITIAL_OBJECT";
	}

	/// <summary>
	/// The toolkit's ProgressStatus1 codes: what a running import, export or move is doing.
	/// </summary>
	public enum CProgressStatus
	{
		Scaning,
		Applying,
		Compressing,
		Decompressing
	}

	/// <summary>
	/// The same ProgressStatus1 codes under the names the import uses: 0 checking the folder, 1 moving the
	/// subfolders' content, 2 writing items, 3 reading items back, 4 attached files.
	/// </summary>
	public class ProgressStatus1
	{
		public const int inFolderCheck = (int)CProgressStatus.Scaning;
		public const int subfolderContent = (int)CProgressStatus.Applying;
		public const int output = (int)CProgressStatus.Compressing;
		public const int input = (int)CProgressStatus.Decompressing;
		public const int attachedFiles = 4;
	}
}
