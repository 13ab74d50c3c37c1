namespace BELDADEX
{
	/// <summary>
	/// Container class for information on an Outlook folder.
	/// </summary>
	public class OutlookFolderInfo
	{
		private object m_baseFolder;
		private string m_folderName;
		private string m_folderPath;
		private bool m_isDefault;

		/// <summary>
		/// Constructor initializing with specific values.
		/// </summary>
		/// <param name="baseFolder">A folder object with which the OutlookFolderInfo should be initialized with</param>
		/// <param name="folderName">The name of folder</param>
		/// <param name="folderPath">Complete folder path</param>
		/// <param name="isDefault">Indication wether the folder is the default one.</param>
		public OutlookFolderInfo( object baseFolder, string folderName, string folderPath, bool isDefault )
		{
			// Values are kept as given with no checks; a null name or path passes straight through
			// to the getters.
			m_baseFolder = baseFolder;
			m_folderName = folderName;
			m_folderPath = folderPath;
			m_isDefault = isDefault;
		}

		//--------------
		// BaseFolder
		//--------------
		/// <summary>
		/// Gets the basefolder object
		/// </summary>
		public object BaseFolder
		{
			// Returns the same folder object that was passed in; the holder never disposes or
			// releases it.
			get{return m_baseFolder;}
		}

		//--------------
		// FolderName
		//--------------
		/// <summary>
		/// Gets the folder name of folder.
		/// </summary>
		public string FolderName
		{
			get{return m_folderName;}
		}

		//--------------
		// FolderPath
		//--------------
		/// <summary>
		/// Gets folder path.
		/// </summary>
		public string FolderPath
		{
			get{return m_folderPath;}
		}

		//--------------
		// IsDefault
		//--------------
		/// <summary>
		/// Gets wether folder is the default folder.
		/// </summary>
		public bool IsDefault
		{
			// Fixed at construction; the holder never updates it if the default folder changes.
			get{return m_isDefault;}
		}
	}
}
