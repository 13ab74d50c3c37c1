namespace OLProcessor
{
	/// <summary>
	/// One record of a network's version database: the folder that holds the record, when and by whom it was
	/// created, its version, whether it is out of date, and its history. Read and written through the
	/// IOLProcessor OLVersionDB* members.
	/// </summary>
	public class OLVersionDBItem
	{
		readonly string m_networkID;
		readonly string m_recordID;
		string m_createdOn;
		string m_history;

		/// <summary>
		/// Loads the record; Loaded tells whether it exists.
		/// </summary>
		public OLVersionDBItem(IOLProcessor olProcessor, string networkID, string recordID)
		{
			m_networkID = networkID;
			m_recordID = recordID;
			string folderID, createdBy;
			int version, outOfDate;
			Loaded = olProcessor.OLVersionDBGetRecord(networkID, recordID, out folderID, out m_createdOn, out createdBy, out version, out outOfDate, out m_history);
			FolderID = folderID;
			CreatedBy = createdBy;
			Version = version;
			OutOfDate = outOfDate;
		}

		/// <summary>
		/// A record not yet stored: AddRecord writes it.
		/// </summary>
		public OLVersionDBItem(string networkID, string recordID, string folderID, string createdOn, string createdBy, int version, int outOfDate, string history)
		{
			m_networkID = networkID;
			m_recordID = recordID;
			FolderID = folderID;
			m_createdOn = createdOn;
			CreatedBy = createdBy;
			Version = version;
			OutOfDate = outOfDate;
			m_history = history;
		}

		public bool Loaded { get; private set; }

		public string FolderID { get; set; }

		public string CreatedBy { get; private set; }

		public int Version { get; set; }

		/// <summary>
		/// 1 when a newer version of the item is known than the one here, else 0.
		/// </summary>
		public int OutOfDate { get; set; }

		/// <summary>
		/// A history of one entry: "created,createdBy,version". Entries are separated by ';'.
		/// </summary>
		public static string GetInitialHistory(string createdOn, string createdBy, long version)
		{
			return createdOn + "," + createdBy + "," + version;
		}

		public void AddToHistory(int version, string createdBy, string createdOn)
		{
			string entry = GetInitialHistory(createdOn, createdBy, version);
			m_history = string.IsNullOrEmpty(m_history) ? entry : m_history + ";" + entry;
		}

		public void AddRecord(IOLProcessor olProcessor)
		{
			olProcessor.OLVersionDBAddRecord(m_networkID, m_recordID, FolderID, m_createdOn, CreatedBy, Version, OutOfDate, m_history);
			Loaded = true;
		}

		/// <summary>
		/// Writes the record back. A record that is no longer stored is added again, unless updateOnly is set.
		/// </summary>
		public bool UpdateRecord(IOLProcessor olProcessor, bool updateOnly)
		{
			if (olProcessor.OLVersionDBUpdateRecord(m_networkID, m_recordID, FolderID, m_createdOn, CreatedBy, Version, OutOfDate, m_history))
				return true;
			if (updateOnly)
				return false;
			AddRecord(olProcessor);
			return true;
		}

		/// <summary>
		/// Stores the fingerprints of the item entryID as the record's fingerprints; false when the item has none
		/// or the record does not exist.
		/// </summary>
		public bool GetAndWriteFingerprint(IOLProcessor olProcessor, string entryID)
		{
			string fpContent, fpAttachment, fpComplete;
			return olProcessor.GetFingerprint(m_networkID, entryID, out fpContent, out fpAttachment, out fpComplete)
				&& olProcessor.OLVersionDBSetFingerprint(m_networkID, m_recordID, fpContent, fpAttachment, fpComplete);
		}
	}
}
