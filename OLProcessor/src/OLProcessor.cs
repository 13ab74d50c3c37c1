/*
 * Gives COM callers one entry point to Outlook store, folder, item, network-table and
 * version-database work. Most members pass their arguments to one shared OSToolsClass instance and
 * either return its result unchanged or turn an integer flag into a bool with "!= 0". The store-
 * and folder-listing calls retry up to three times and reinitialise that shared instance when the
 * failure text reports an uninitialised Outlook session. Version-database calls go through a
 * hashtable that holds one OLVersionDBWrapperClass per network id; the first use of an id creates
 * its wrapper, and DeleteOLVersionDB removes it. Contact queries wrap the tools' collections in
 * OLFolderCollection and OLContactCollection.
 */
using System;
using System.Collections;

using OLStandardLib;
using VersionDBWrapperLib;


namespace OLProcessor
{
	/// <summary>
	/// <b>OL Processor</b> provides all functionality for OutLook databases.<br>
	/// Access via <b>Com</b>.
	/// </summary>
	public sealed class OLProcessor : IOLProcessor
	{
		// member variables
		readonly OLStandardLib.OSToolsClass m_osTools;
		// "network id" -> VersionDBWrapperLib.OLVersionDBWrapperClass
		Hashtable m_htVersionDB;
		/// <summary>
		/// Set while ReloadNetworkState runs, so a call that arrives before the current reload
		/// finishes returns at once instead of starting a second reload. It is a plain bool with no
		/// lock around it.
		/// </summary>
		bool m_bTryingToReloadNetwork;

		// methodes
		public OLProcessor()
		{
			// Created once per processor and shared by every forwarding member, by the retry loops
			// that UnInit/Init it in place, and by the progress properties that read its state.
			m_osTools = new OLStandardLib.OSToolsClass();
			// Maps a network id to its OLVersionDBWrapperClass. CreateOLVersionDB adds entries and
			// DeleteOLVersionDB removes them.
			m_htVersionDB = new Hashtable();
		}

		public void OnApplicationClose()
		{
			m_osTools.OnApplicationClose();
		}

		#region methods
		public void AddCategory(string profileName, string categoryName)
		{
			m_osTools.AddCategory(profileName, categoryName);
		}

		/// <summary>
		/// Add a record-id to the network translation table.
		/// </summary>
		public bool AddRecordIDToTable(string newEntryID, string newRecordID, string folderID, string networkID, bool update)
		{
			return m_osTools.AddRecordIDToTable(newEntryID, newRecordID, folderID, networkID, update);
		}

		/// <summary>
		/// Compact OutLook database.
		/// </summary>
		public void CompressDatabase()
		{
			m_osTools.CompressDatabase();
		}

		/// <summary>
		/// Create a folder at a given path.
		/// </summary>
		public string CreateFolder(string newFolderName, string profileName, string storeId, string folderPath, string folderType)
		{
			return m_osTools.CreateFolder(newFolderName, profileName, storeId, folderPath, folderType);
		}

		/// <summary>
		/// Delete a folder, including all items.
		/// </summary>
		public void DeleteFolder(string profileName, string storeId, string folderPath, bool removeComplete)
		{
			m_osTools.DeleteFolder(profileName, storeId, folderPath, removeComplete);
		}

		/// <summary>
		/// Delete a folder table.
		/// </summary>
		public void DeleteFolderTable(string networkId, string folderId)
		{
			m_osTools.DeleteFolderTable(networkId, folderId);
		}

		public void DeleteNetwork(string networkId)
		{
			// The version database goes before the tools' network data. DeleteOLVersionDB goes
			// through GetVersionDBWrapper, so an id with no cached wrapper first gets one created
			// and then deleted.
			DeleteOLVersionDB(networkId);
			m_osTools.DeleteNetwork(networkId);
		}

		/// <summary>Check whether a folder exists.
		/// </summary>
		public int FolderExists(string profileName, string storeId, string storeName, string passWord, string folderId, string folderPath)
		{
			return m_osTools.FolderExists(profileName, storeId, storeName, passWord, folderId, folderPath);
		}

		/// <summary>
		/// Check whether an OL entry exists.
		/// </summary>
		public bool ExistsOLEntry(string networkID, string entryID, string searchFolderID, out string foundFolderID)
		{
			// foundFolderID is whatever the tools set, so read it only when the result is true.
			return m_osTools.ExistsOLEntry(networkID, entryID, searchFolderID, out foundFolderID);
		}

		public bool SearchAndCopyOLEntry(string networkID, string entryId, string folderId, out string newEntryID)
		{
			return m_osTools.SearchAndCopyOLEntry(networkID, entryId, folderId, out newEntryID);
		}

		public string GetAllNetworkTables()
		{
			return m_osTools.GetAllNetworkTables();
		}

		public string GetDuplicateStores()
		{
			return m_osTools.GetDuplicateStores();
		}

		public string GetCategories(string entryID, string storeName)
		{
			return m_osTools.GetCategories(entryID, storeName);
		}

		/// <summary> 
		/// Returns the number of records in the given database table.
		/// </summary>
		public int GetDBTableRecordCount(string tableName)
		{
			return m_osTools.GetDBTableRecordCount(tableName);
		}

		public string GetEntryIDByRecordID(string recordID, string folderID, string networkID)
		{
			return m_osTools.GetEntryIDByRecordID(recordID, folderID, networkID);
		}

		/// <summary>
		/// Get the number of MSG files in a folder.
		/// </summary>
		public int GetFolderCapacity(string profileName, string storeMapiId, string folderPath)
		{
			return m_osTools.GetFolderCapacity(profileName, storeMapiId, folderPath);
		}

		/// <summary>
		/// Get the number of MSG files in a folder.
		/// </summary>
		public int GetFolderCapacityByFolderId(string folderId)
		{
			return m_osTools.GetFolderCapacityByFolderId(folderId);
		}

		public string GetMsgInfoByFile(string fileName, bool bEncrypted)
		{
			return m_osTools.GetMsgInfoByFile(fileName, bEncrypted);
		}

		public string GetRecordIDByEntryID(string entryID, string folderID, string networkID)
		{
			return m_osTools.GetRecordIDByEntryID(entryID, folderID, networkID);
		}

		public void ImportFolder(string networkID, string folderID, string sourcePath, string sourceFileMask, string tempFolderPath, bool updateTranslations, bool bEncrypted, bool saveDB, string createdOn, string createdBy, int version, string history)
		{
			// All twelve arguments go through in the same order. Any change to the signature must
			// match the tools' ImportFolder parameter order exactly.
			m_osTools.ImportFolder(
				networkID, 
				folderID, 
				sourcePath, 
				sourceFileMask, 
				tempFolderPath, 
				updateTranslations, 
				bEncrypted, 
				saveDB, 
				createdOn, 
				createdBy, 
				version, 
				history);
		}

		public string ImportMSGtoFolder(string filePath, string folderID, bool checkLinks, bool replaceEntryID, string recordID, bool bEncrypted, bool saveDB)
		{
			return m_osTools.ImportMSGtoFolder(filePath, folderID, checkLinks, replaceEntryID, recordID, bEncrypted, saveDB);
		}

		public void InterruptCurrentThread()
		{
			m_osTools.InterruputCurrentThread();
		}

		public void MoveFolderContent(string profileName, string storeId, string folderPathSource, string folderPathDestination)
		{
			m_osTools.MoveFolderContent(profileName, storeId, folderPathSource, folderPathDestination);
		}

		public string MoveItembyEntryID(string entryID, string sourceFolderID, string targetFolderID)
		{
			return m_osTools.MoveItembyEntryID(entryID, sourceFolderID, targetFolderID);
		}

		public void CreateNetwork(string networkID, string tempFolderPath, string filePath, bool entryIdEqualsRecordId, bool bTranslate, bool saveDB, string createdOn, string createdBy, int version, string history)
		{
			m_osTools.CreateNetwork(networkID, tempFolderPath, filePath, entryIdEqualsRecordId, bTranslate, saveDB, createdOn, createdBy, version, history);
		}

		public string ReadCategories(string profileName)
		{
			return m_osTools.ReadCategories(profileName);
		}

		public void RegenLinksInFolder(string folderID)
		{
			m_osTools.RegenLinksInFolder(folderID);
		}

		public void RemoveItemByEntryID(string entryID, string folderID)
		{
			m_osTools.RemoveItembyEntryID(entryID, folderID);
		}

		public void RemoveItemCompleteByEntryID(string entryID, string folderID)
		{
			m_osTools.RemoveItemCompletebyEntryID(entryID, folderID);
		}

		public void RemoveRecordIDFromTable(string recordID, string folderID, string networkID)
		{
			m_osTools.RemoveRecordIDFromTable(recordID, folderID, networkID);
		}

		public string ReturnProfiles()
		{
			return m_osTools.ReturnProfiles();
		}

		public void SaveItemByEntryID(string entryID, string folderID, string filePath, bool checkLinks, bool bEncrypted)
		{
			m_osTools.SaveItembyEntryID(entryID, folderID, filePath, checkLinks, bEncrypted);
		}

		public bool TranslationTableExists(string networkID)
		{
			return m_osTools.TranslationTableExists(networkID);
		}

		#endregion methods

		#region ver 1.3.1.
		public string ReturnProfileStores(string profileName, bool checkAccess)
		{
			// Up to three attempts. For example, attempt 0 throws with the session message, the
			// tools are UnInit'ed and Init'ed, attempt 1 succeeds and its store list is returned.
			// Other exceptions are retried without reinitialising.
			for (int i = 0; i < 3; ++i)
			{
				try
				{
					return m_osTools.ReturnProfileStores(profileName, checkAccess);
				}
				catch (Exception e)
				{
					// The phrase is searched in e.ToString(), which holds the type, message, inner
					// exceptions and stack trace. A match anywhere in that text triggers the
					// reinitialisation.
					if (e.ToString().IndexOf("Outlook session is not initialized.") != -1)
					{
						m_osTools.UnInit();
						m_osTools.Init();
					}

					// On the third failure (i == 2) the bare throw re-raises the caught exception
					// with its stack trace intact. Earlier failures are swallowed so the loop can
					// try again.
					if (i == 2)
						throw;
				}
			}
			// The loop only ends by returning a result or rethrowing at i == 2, so this line is
			// there to satisfy the compiler's need for a return path.
			return string.Empty;
		}
		#endregion

		#region ver 1.3.2.
		public LogonResult LogonToStore(
			string ProfileName,
			string EntryId,
			string UserName,
			string Password)
		{
			// The tools' result becomes a LogonResult by a plain cast, so nothing here checks that
			// the value matches a named member.
			return (LogonResult)m_osTools.LogonToStore(ProfileName, EntryId, UserName, Password);
		}

		public string ReturnStoreFolders(
			string profileName,
			string EntryId
			)
		{
			// Same three-attempt retry and session reinitialisation as ReturnProfileStores, with
			// the same rethrow on the third failure.
			for (int i = 0; i < 3; ++i)
			{
				try
				{
					return m_osTools.ReturnStoreFolders(profileName, EntryId);
				}
				catch (Exception e)
				{
					if (e.ToString().IndexOf("Outlook session is not initialized.") != -1)
					{
						m_osTools.UnInit();
						m_osTools.Init();
					}

					if (i == 2)
						throw;
				}
			}
			return string.Empty;
		}
		#endregion

		#region ver 1.5
		public bool CompareItems1(string entryId1, string folderId1, string entryId2, string folderId2, string fieldsToIgnore)
		{
			return m_osTools.CompareItems1(entryId1, folderId1, entryId2, folderId2, fieldsToIgnore);
		}

		public bool CompareItems2(string msgFile1, string msgFile2, string fieldsToIgnore, bool bEncrypted)
		{
			return m_osTools.CompareItems2(msgFile1, msgFile2, fieldsToIgnore, bEncrypted);
		}

		public bool CompareItems3(string entryId, string folderId, string filePath, string fieldsToIgnore, bool bEncrypted)
		{
			return m_osTools.CompareItems3(entryId, folderId, filePath, fieldsToIgnore, bEncrypted);
		}

		public bool IsFolderExists(string profileName, string storeId, string folderPath, out string strType)
		{
			// Unlike FolderExists, which returns the tools' int as it is, any non-zero result here
			// becomes true. strType holds whatever the tools wrote into it.
			return m_osTools.IsFolderExists(profileName, storeId, folderPath, out strType) != 0;
		}
		#endregion ver 1.5

		#region ver 1.6
		public void ExportSingleFolderByID(string networkId, string tempFolderPath, string filePath, string exportFolderId, bool EIDEqualsRID, bool translate,
			bool saveDB, string createdOn, string createdBy, int version, string history)
		{
			m_osTools.ExportSingleFolderByID(networkId, tempFolderPath, filePath, exportFolderId, EIDEqualsRID, translate, saveDB, createdOn, createdBy, version, history);
		}

		public void CreateFolderTable(string networkId, string folderId)
		{
			m_osTools.CreateFolderTable(networkId, folderId);
		}

		public bool TTStructureCheck(string networkId, string folderId)
		{
			// Any non-zero result from the structure check counts as passed.
			return m_osTools.TTStructureCheck(networkId, folderId) != 0;
		}

		public string EncryptString(string msg, string pswd)
		{
			return m_osTools.EncryptString(msg, pswd);
		}

		public string DecryptString(string msg, string pswd)
		{
			return m_osTools.DecryptString(msg, pswd);
		}

		public void ReloadNetworkState()
		{
			// Re-entry guard: a call made while a reload is still running does nothing.
			if (m_bTryingToReloadNetwork)
				return;

			m_bTryingToReloadNetwork = true;
			// Any failure in the tools is replaced by an ApplicationException with a fixed
			// message, so the caller does not see the original exception. The finally clears the
			// flag on both success and failure, so later reloads are not blocked.
			try { m_osTools.ReloadNetworkState(); }
			catch { throw new ApplicationException("Error in ReloadNetworkState"); }
			finally { m_bTryingToReloadNetwork = false; }
		}
		#endregion ver 1.6

		#region ver 1.9
		public void ValidateCheck()
		{
			m_osTools.ValidateStructure();
		}

		public int VerifyOLWState()
		{
			return m_osTools.VerifyOLWState();
		}

		public void ExecuteOLWValidation()
		{
			m_osTools.ExecuteOLWValidation();
		}

		public void ResetOLWTimerState()
		{
			m_osTools.ResetOLWTimerState();
		}
		#endregion ver 1.9

		#region ver 2.2
		public void EncodeAndDevideFile(string sourceFile, string destFile, string tmpFolder)
		{
			m_osTools.EncodeAndDevideFile(sourceFile, destFile, tmpFolder);
		}

		public void JoinAndDecodeFiles(string sourceFileMask, string destFile, string tmpFolder)
		{
			m_osTools.JoinAndDecodeFiles(sourceFileMask, destFile, tmpFolder);
		}
		#endregion ver 2.2

		#region ver 6.3

		public OLFolderCollection GetAllContactFolders(string profile, bool excludeWaste)
		{
			// The raw OSOutlookFolderCollection is wrapped before it goes back to callers, so they
			// only handle OLFolderCollection.
			OSOutlookFolderCollection col =
			m_osTools.GetAllContactFolders(profile, excludeWaste);

			OLFolderCollection ret = new OLFolderCollection(col);
			return ret;
		}

		/*
		 * Returns all Contacts in the given folder
		 */
		public OLContactCollection GetAllContacts(
			string profile,
			OLProcessorFolder contactFolder)
		{
			// A null contactFolder passes null to the tools. Otherwise the folder object beneath
			// the wrapper comes from GetBaseFolder.
			OSOutlookContactCollection col =
				m_osTools.GetOutlookContacts(
					profile,
					(contactFolder == null ? null : contactFolder.GetBaseFolder()));

			OLContactCollection ret = new OLContactCollection(col);
			return ret;
		}

		#endregion

		#region Progress Properties
		public byte ProgressStatusFlags
		{ get { return m_osTools.ProgressStatusFlags; } }

		/// <summary>
		/// True when the tools report an error-flag count or mask above zero.
		/// </summary>
		public bool ProgressHasErrorFlags
		{ get { return m_osTools.ProgressHasErrorFlags > 0; } }

		public double ProgressPosition
		{ get { return m_osTools.ProgressPosition; } }

		public double ProgressPosition2
		{ get { return m_osTools.ProgressPosition2; } }

		/// <summary>
		/// The tools expose finished as an integer, and any non-zero value means finished.
		/// </summary>
		public bool ProgressFinished
		{ get { return m_osTools.ProgressFinished != 0; } }
		#endregion Progress Properties

		#region OLW Properties

		public int ProgressStatus1
		{ get { return m_osTools.ProgressStatus1; } }

		public string ProgressStatus1Text
		{ get { return m_osTools.ProgressStatus1Text; } }


		public int ProgressStatus2
		{ get { return m_osTools.ProgressStatus2; } }

		public string ProgressStatus2Text
		{ get { return m_osTools.ProgressStatus2Text; } }

		/// <summary>
		/// This and the next two properties turn the tools' integer states into bools with "!= 0".
		/// </summary>
		public bool OLWatchRunning
		{ get { return m_osTools.IsOLWatchRunning != 0; } }

		public bool OLRunning
		{ get { return m_osTools.IsOLRunning != 0; } }

		public bool IsValidationInProgress
		{ get { return m_osTools.IsValidationInProgress != 0; } }

		#endregion OLW Properties

		#region fingerprints
		public bool GetFingerprint(string networkID, string entryID, out string fpContent, out string fpAttachment, out string fpComplete)
		{
			// Success depends only on the complete fingerprint being non-null and non-empty.
			// fpContent and fpAttachment are passed out as the tools set them, even when the
			// result is false.
			fpComplete = m_osTools.GetFingerprint(networkID, entryID, out fpContent, out fpAttachment);
			if (!string.IsNullOrEmpty(fpComplete))
				return true;
			else
				return false;
		}

		public bool GetFingerprintFromFile(string filename, bool encrypted, out string fpContent, out string fpAttachment, out string fpComplete)
		{
			// Same rule as GetFingerprint, but the fingerprint is read from a file, which may be
			// encrypted.
			fpComplete = m_osTools.GetFingerprintFromFile(filename, encrypted, out fpContent, out fpAttachment);
			if (!string.IsNullOrEmpty(fpComplete))
				return true;
			else
				return false;
		}

		/// <summary>
		/// Return the VersionDBWrapperLib object. If its not already in m_htVersionDB it will be created. 
		/// </summary>
		/// <returns>True if anything was okay, false if there was an error.</returns>
		bool GetVersionDBWrapper(string networkID, out OLVersionDBWrapperClass vdbw)
		{
			// The first request for an id creates and caches its wrapper, so callers never have to
			// call CreateOLVersionDB first. The result is false only if no non-null wrapper ends
			// up stored for the id.
			if (!m_htVersionDB.Contains(networkID))
				CreateOLVersionDB(networkID);

			vdbw = (OLVersionDBWrapperClass)m_htVersionDB[networkID];
			return vdbw != null;
		}

		/// <summary>
		/// Creates a VersionDBWrapperClas object and stores it in the hashtable m_htVersionDB.
		/// </summary>
		public void CreateOLVersionDB(string networkID)
		{
			// Repeated calls for an id that is already cached return here, so each network id
			// keeps one wrapper and its CreateOLVersionDB runs once.
			if (m_htVersionDB.Contains(networkID))
				return;

			OLVersionDBWrapperClass vdbw = new OLVersionDBWrapperClass();
			// The wrapper is cached only after its own CreateOLVersionDB returns. If that call
			// throws, nothing is stored and the next request for the id tries again.
			vdbw.CreateOLVersionDB(networkID);
			m_htVersionDB[networkID] = vdbw;
		}

		/// <summary>
		/// Call <see cref="VersionDBWrapperLib.OLVersionDBWrapperClass.DeleteOLVersionDB"/> .
		/// </summary>
		public void DeleteOLVersionDB(string networkID)
		{
			OLVersionDBWrapperClass vdbw;
			// This may create a wrapper just so it can be deleted. bOkay is not read; the null
			// check on vdbw decides whether to go on.
			bool bOkay = GetVersionDBWrapper(networkID, out vdbw);
			if (vdbw == null)
				return;

			vdbw.DeleteOLVersionDB(networkID);
			// Removing the cache entry means the next use of this id creates a fresh wrapper and
			// calls its CreateOLVersionDB again.
			m_htVersionDB.Remove(networkID);
		}

		/// <summary>
		/// Call <see cref="VersionDBWrapperLib.OLVersionDBWrapperClass.ExistOLVersionDB"/> .
		/// </summary>
		public bool ExistsOLVersionDB(string networkID)
		{
			OLVersionDBWrapperClass vdbw;
			// For an id not cached yet, the wrapper's CreateOLVersionDB runs here before the
			// existence check.
			bool bOkay = GetVersionDBWrapper(networkID, out vdbw);
			if (vdbw == null)
				return false;

			// The wrapper reports existence as an integer, and any non-zero value means the
			// database exists.
			if (vdbw.ExistOLVersionDB(networkID) != 0)
				return true;
			else
				return false;
		}

		public void OLVersionDBFillFromTT(string networkID, string createdOn, string createdBy, int version, string history)
		{
			OLVersionDBWrapperClass vdbw;
			// Nothing is filled and no error is raised when no wrapper can be had for the id.
			bool bOkay = GetVersionDBWrapper(networkID, out vdbw);
			if (vdbw == null)
				return;

			vdbw.FillFromTT(networkID, createdOn, createdBy, version, history);
		}

		public bool OLVersionDBGetRecord(string networkID, string recordID, out string folderId, out string createdOn, out string createdBy, out int version, out int outOfDate, out string history)
		{
			OLVersionDBWrapperClass vdbw;
			bool bOkay = GetVersionDBWrapper(networkID, out vdbw);
			if (vdbw == null)
			{
				// C# requires every out parameter to be assigned before returning, so the
				// no-wrapper path sets empty strings and zeros.
				folderId = string.Empty;
				createdOn = string.Empty;
				createdBy = string.Empty;
				version = 0;
				outOfDate = 0;
				history = string.Empty;
				return false;
			}

			// The wrapper fills all out values itself. A zero result gives false, and the values
			// it set still reach the caller.
			if (vdbw.GetRecord(networkID, recordID, out folderId, out createdOn, out createdBy, out version, out outOfDate, out history) != 0)
				return true;
			else
				return false;
		}

		public void OLVersionDBAddRecord(string networkID, string recordID, string folderID, string createdOn, string createdBy, int version, int outOfDate, string history)
		{
			OLVersionDBWrapperClass vdbw;
			bool bOkay = GetVersionDBWrapper(networkID, out vdbw);
			// A missing wrapper makes the add a silent no-op, so callers cannot tell it was
			// skipped.
			if (vdbw == null)
				return;

			vdbw.AddRecord(networkID, recordID, folderID, createdOn, createdBy, version, outOfDate, history);
		}

		public void OLVersionDBDeleteRecord(string networkID, string recordID)
		{
			OLVersionDBWrapperClass vdbw;
			bool bOkay = GetVersionDBWrapper(networkID, out vdbw);
			if (vdbw == null)
				return;

			// As with adding, an id without a wrapper is ignored here without any signal to the
			// caller.
			vdbw.DeleteRecord(networkID, recordID);
		}

		public bool OLVersionDBUpdateRecord(string networkID, string recordID, string folderID, string createdOn, string createdBy, int version, int outOfDate, string history)
		{
			OLVersionDBWrapperClass vdbw;
			bool bOkay = GetVersionDBWrapper(networkID, out vdbw);
			if (vdbw == null)
				return false;

			// The wrapper's integer result becomes a bool, and zero means the update did not
			// succeed.
			if (vdbw.UpdateRecord(networkID, recordID, folderID, createdOn, createdBy, version, outOfDate, history) != 0)
				return true;
			else
				return false;
		}

		public void OLVersionDBDeleteRecordsOfFolder(string networkID, string folderID)
		{
			OLVersionDBWrapperClass vdbw;
			bool bOkay = GetVersionDBWrapper(networkID, out vdbw);
			if (vdbw == null)
				return;

			// Deletes all version records the wrapper has for this folder in the given network.
			vdbw.DeleteRecordsOfFolder(networkID, folderID);
		}

		public bool OLVersionDBSetFingerprint(string networkID, string recordID, string fpContent, string fpAttachment, string fpComplete)
		{
			OLVersionDBWrapperClass vdbw;
			bool bOkay = GetVersionDBWrapper(networkID, out vdbw);
			if (vdbw == null)
				return false;

			// Non-zero from the wrapper means the fingerprint was stored for the record.
			if (vdbw.SetFingerprint(networkID, recordID, fpContent, fpAttachment, fpComplete) != 0)
				return true;
			else
				return false;
		}

		public bool OLVersionDBGetFingerprint(string networkID, string recordID, out string fpContent, out string fpAttachment, out string fpComplete)
		{
			// The outputs are preset to empty so that a false return from the early exit below
			// still hands back empty strings rather than null.
			fpContent = string.Empty;
			fpAttachment = string.Empty;
			fpComplete = string.Empty;

			OLVersionDBWrapperClass vdbw;
			bool bOkay = GetVersionDBWrapper(networkID, out vdbw);
			// Unlike the other version-database methods, this one checks bOkay as well as the
			// wrapper reference before going on.
			if (!bOkay || vdbw == null)
				return false;

			fpComplete = vdbw.GetFingerprint(networkID, recordID, out fpContent, out fpAttachment);
			// Same success rule as GetFingerprint: a non-empty complete fingerprint. Here it is
			// read from the version database for a record id rather than from the live item.
			if (!string.IsNullOrEmpty(fpComplete))
				return true;
			else
				return false;
		}
		#endregion
	}
}
