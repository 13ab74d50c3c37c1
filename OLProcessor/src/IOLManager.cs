/*
 * Declares a logon outcome enum and one interface for a component that manages profiles, stores
 * and folders and moves items between them and files. The interface also keeps per-network tables
 * pairing entry IDs with record IDs, a per-network version database, and progress and watch state
 * that callers read through get-only properties. Several methods share the same trailing
 * createdOn, createdBy, version and history arguments. The version database's record methods take
 * those same fields, so one set of metadata can travel from import or export into stored records.
 */
using System;
using System.Security.Cryptography;

namespace OLProcessor
{
      /// <summary>
      /// With no explicit values, the first three members are 0, 1 and 2.
      /// </summary>
      public enum LogonResult
      {
            lrOk,
            lrNeedPst,
            lrNeedExch,
            // The names the sync engine uses: a logon that went through is lrOk; a failed one has a value of its own.
            LogonSuccessful = lrOk,
            /// <summary>
            /// With the explicit 3, LogonFailed cannot equal any of the first three members.
            /// LogonSuccessful is 0, the same as lrOk, so a switch cannot use both as case labels.
            /// Enum.ToString on 0 may give either name.
            /// </summary>
            LogonFailed = 3
      }

      #region IOLProcessor

      public interface IOLProcessor
      {
            void OnApplicationClose();

            #region Categories

            void AddCategory(string profileName, string categoryName);
            string ReadCategories(string profileName);

            #endregion

            #region ENTRIES.TT

            /// <summary>
            /// The update flag lets a caller say whether an existing pairing for this key may be
            /// changed. The bool result reports the outcome.
            /// </summary>
            bool AddRecordIDToTable(string newEntryID, string newRecordID, string folderID, string networkID, bool update);
            void CompressDatabase();
            string CreateFolder(string newFolderName, string profileName, string storeId, string folderPath, string folderType);
            void DeleteFolder(string profileName, string storeId, string folderPath, bool removeComplete);
            void DeleteFolderTable(string networkId, string folderId);
            void DeleteNetwork(string networkId);
            /// <summary>
            /// C# makes an implementation assign foundFolderID on every return path, even when it
            /// returns false. Callers should only rely on it after a true result.
            /// </summary>
            bool ExistsOLEntry(string networkID, string entryID, string searchFolderID, out string foundFolderID);
            bool SearchAndCopyOLEntry(string networkID, string entryId, string folderId, out string newEntryID);
            int FolderExists(string profileName, string storeId, string storeName, string passWord, string folderId, string folderPath);
            string GetAllNetworkTables();
            string GetCategories(string entryID, string storeName);
            int GetDBTableRecordCount(string tableName);
            string GetDuplicateStores();
            /// <summary>
            /// This and GetRecordIDByEntryID take the same folder and network pair and differ only
            /// in which ID is given and which is returned.
            /// </summary>
            string GetEntryIDByRecordID(string recordID, string folderID, string networkID);
            int GetFolderCapacity(string profileName, string storeMapiId, string folderPath);
            int GetFolderCapacityByFolderId(string folderId);
            string GetMsgInfoByFile(string fileName, bool bEncrypted);
            string GetRecordIDByEntryID(string entryID, string folderID, string networkID);
            /// <summary>
            /// sourceFileMask is a pattern, as in JoinAndDecodeFiles, so one import can read a set
            /// of split files rather than a single path.
            /// </summary>
            void ImportFolder(
                  string networkID,
                  string folderID,
                  string sourcePath,
                  string sourceFileMask,
                  string tempFolderPath,
                  bool updateTranslations,
                  bool bEncrypted,
                  bool saveDB,
                  string createdOn,
                  string createdBy,
                  int version,
                  string history);
            string ImportMSGtoFolder(string filePath, string folderID, bool checkLinks, bool replaceEntryID, string recordID, bool bEncrypted, bool saveDB);
            void InterruptCurrentThread();
            void MoveFolderContent(string profileName, string storeId, string folderPathSource, string folderPathDestination);
            string MoveItembyEntryID(string entryID, string sourceFolderID, string targetFolderID);
            /// <summary>
            /// The saveDB flag and the trailing metadata match ImportFolder and
            /// ExportSingleFolderByID. A caller that fills the version database should pass the
            /// same values to each of these methods.
            /// </summary>
            void CreateNetwork(
                  string networkID,
                  string tempFolderPath,
                  string filePath,
                  bool entryIdEqualsRecordId,
                  bool bTranslate,
                  bool saveDB,
                  string createdOn,
                  string createdBy,
                  int version,
                  string history);
            void RegenLinksInFolder(string folderID);
            void RemoveItemByEntryID(string entryID, string folderID);
            void RemoveItemCompleteByEntryID(string entryID, string folderID);
            void RemoveRecordIDFromTable(string recordID, string folderID, string networkID);
            string ReturnProfiles();
            void SaveItemByEntryID(string entryID, string folderID, string filePath, bool checkLinks, bool bEncrypted);
            bool TranslationTableExists(string networkID);

            #endregion ENTRIES.TT

            /// <summary>
            /// Unlike FolderExists, which returns an int and takes a folder ID and password, this
            /// one answers yes or no. It also hands back a type string through strType.
            /// </summary>
            bool IsFolderExists(string profileName, string storeId, string folderPath, out string strType);
            string ReturnProfileStores(string profileName, bool checkAccess);
            /// <summary>
            /// Callers get a LogonResult rather than an exception or bool, so they must tell
            /// LogonFailed apart from lrNeedPst and lrNeedExch.
            /// </summary>
            LogonResult LogonToStore(string ProfileName, string EntryId, string UserName, string Password);
            string ReturnStoreFolders(string profileName, string EntryId);
            /// <summary>
            /// The three comparisons differ by source. CompareItems1 compares two stored items,
            /// CompareItems2 two files, and CompareItems3 one stored item against one file. Only
            /// the overloads that read files take bEncrypted.
            /// </summary>
            bool CompareItems1(string entryId1, string folderId1, string entryId2, string folderId2, string fieldsToIgnore);
            bool CompareItems2(string msgFile1, string msgFile2, string fieldsToIgnore, bool bEncrypted);
            bool CompareItems3(string entryId, string folderId, string filePath, string fieldsToIgnore, bool bEncrypted);
            void ExportSingleFolderByID(
                  string networkId,
                  string tempFolderPath,
                  string filePath,
                  string exportFolderId,
                  bool EIDEqualsRID,
                  bool translate,
                  bool saveDB,
                  string createdOn,
                  string createdBy,
                  int version,
                  string history);
            void CreateFolderTable(string networkId, string folderId);
            bool TTStructureCheck(string networkId, string folderId);
            string EncryptString(string msg, string pswd);
            string DecryptString(string msg, string pswd);
            void ReloadNetworkState();

            void ValidateCheck();
            int VerifyOLWState();
            void ExecuteOLWValidation();
            void ResetOLWTimerState();
            /// <summary>
            /// The output is named by destFile, while the join side reads every file matching a
            /// mask. Both use tmpFolder as working space.
            /// </summary>
            void EncodeAndDevideFile(string sourceFile, string destFile, string tmpFolder);
            void JoinAndDecodeFiles(string sourceFileMask, string destFile, string tmpFolder);

            /// <summary>
            /// The fingerprint is read by entry ID here, but OLVersionDBSetFingerprint stores the
            /// same three strings keyed by record ID.
            /// </summary>
            bool GetFingerprint(string networkID, string entryID, out string fpContent, out string fpAttachment, out string fpComplete);
            bool GetFingerprintFromFile(string filename, bool encrypted, out string fpContent, out string fpAttachment, out string fpComplete);

            OLFolderCollection GetAllContactFolders(string profile, bool excludeWaste);
            OLContactCollection GetAllContacts(string profile, OLProcessorFolder contactFolder);

            // Progress Properties
            byte ProgressStatusFlags { get; }
            /// <summary>
            /// All progress members are read-only, so a caller follows a running operation by
            /// polling them. ProgressPosition and ProgressPosition2 give two separate positions.
            /// </summary>
            bool ProgressHasErrorFlags { get; }
            double ProgressPosition { get; }
            double ProgressPosition2 { get; }
            bool ProgressFinished { get; }

            int ProgressStatus1 { get; }
            int ProgressStatus2 { get; }
            string ProgressStatus1Text { get; }
            string ProgressStatus2Text { get; }

            // OLW & OL Process Watch Properties
            bool OLWatchRunning { get; }
            bool OLRunning { get; }

            // OLW Validation Properties
            bool IsValidationInProgress { get; }

            // OL Version Structure methods
            void CreateOLVersionDB(string networkID);
            void DeleteOLVersionDB(string networkID);
            bool ExistsOLVersionDB(string networkID);
            /// <summary>
            /// This fills the version database for one network from its entry tables, stamping
            /// every record with the single set of metadata passed here.
            /// </summary>
            void OLVersionDBFillFromTT(
                  string networkID,
                  string createdOn,
                  string createdBy,
                  int version,
                  string history);
            /// <summary>
            /// The bool result tells whether the record was found. As with every out parameter, all
            /// six outputs are assigned even when false is returned.
            /// </summary>
            bool OLVersionDBGetRecord(
                  string networkID,
                  string recordID,
                  out string folderId,
                  out string createdOn,
                  out string createdBy,
                  out int version,
                  out int outOfDate,
                  out string history);
            void OLVersionDBAddRecord(
                  string networkID,
                  string recordID,
                  string folderID,
                  string createdOn,
                  string createdBy,
                  int version,
                  int outOfDate,
                  string history);
            void OLVersionDBDeleteRecord(string networkID, string recordID);
            /// <summary>
            /// Unlike OLVersionDBAddRecord, which returns nothing, this reports success as a bool.
            /// A caller can use it to fall back to adding the record.
            /// </summary>
            bool OLVersionDBUpdateRecord(
                  string networkID,
                  string recordID,
                  string folderID,
                  string createdOn,
                  string createdBy,
                  int version,
                  int outOfDate,
                  string history);
            void OLVersionDBDeleteRecordsOfFolder(string networkID, string folderID);
            /// <summary>
            /// The set and get methods share the key and the content, attachment and complete
            /// order. Keep the three strings in that order when passing them between the two.
            /// </summary>
            bool OLVersionDBSetFingerprint(string networkID, string recordID, string fpContent, string fpAttachment, string fpComplete);
            bool OLVersionDBGetFingerprint(string networkID, string recordID, out string fpContent, out string fpAttachment, out string fpComplete);
      }

      #endregion
}
