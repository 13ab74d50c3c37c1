using OLStandardLib;

namespace OLProcessor
{
	/// <summary>
	/// An Outlook folder as the toolkit lists it (contact folders); GetBaseFolder gives the toolkit's folder back.
	/// </summary>
	public class OLProcessorFolder
	{
		readonly OSOutlookFolder m_folder;

		public OLProcessorFolder(OSOutlookFolder folder)
		{
			m_folder = folder;
		}

		public string Name
		{ get { return m_folder.Name; } }

		public string Path
		{ get { return m_folder.Path; } }

		public bool IsDefault
		{ get { return m_folder.IsDefault; } }

		public OSOutlookFolder GetBaseFolder()
		{
			return m_folder;
		}
	}

	/// <summary>
	/// The toolkit's folder collection, handing out OLProcessorFolder.
	/// </summary>
	public class OLFolderCollection
	{
		readonly OSOutlookFolderCollection m_folders;

		public OLFolderCollection(OSOutlookFolderCollection folders)
		{
			m_folders = folders;
		}

		public int Count
		{ get { return m_folders.Count; } }

		public OLProcessorFolder GetAt(uint index)
		{
			return new OLProcessorFolder(m_folders.GetAt(index));
		}
	}
}
