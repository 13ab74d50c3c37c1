// Stand-in for the Outlook toolkit COM interop (OLStandardLib), which needs Outlook on Windows: a plain toolkit that
// keeps its "Outlook" in a data folder on disk, named by the OLSTANDARDLIB_DATA environment variable (default: the
// user's local application data folder/OLStandardLib):
//   <data>/<profile>/                    a profile; a ".default" file in it marks the default profile
//   <data>/<profile>/<store>/            a store (its root folder); ".default" and ".archive" files mark it
//   <data>/<profile>/<store>/<folder>/   folders and subfolders; a ".class" file holds the container class
//   <folder>/<entry id>.msg              an item: the 8-byte .msg signature, then "Name: value" lines, an empty
//                                        line and the body (UTF-8)
//   <data>/ENTRIES.TT                    the translation tables (SQLite): table "<network id>_<folder id>" maps
//                                        record ids to entry ids
// Store and folder ids are the hex of their path below the data folder. A data folder that does not exist is
// created with one profile ("Outlook") and one store ("Personal Folders"). The Outlook watcher stand-in (OLWatch)
// shares the folder: its state file tells whether it runs, and a validation request is a file there.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using VersionDBWrapperLib;

namespace OLStandardLib
{
    public class OSToolsClass
    {
        static readonly byte[] MsgSignature = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };
        // The key and IV of BELVITOR.EncryptionIO's binary encryption, so that an item saved encrypted here
        // decrypts there (and the other way round).
        static readonly byte[] FileKey = Encoding.ASCII.GetBytes("KEY_PLACEHOLDER_0123456789ABCDEF");
        static readonly byte[] FileIV = Encoding.ASCII.GetBytes("IV_PLACEHOLDER__");

        string root;
        bool interrupted;

        public OSToolsClass()
        {
            Init();
        }

        #region session

        /// <summary>Starts the session on the data folder, creating a first profile and store where it is missing.</summary>
        public void Init()
        {
            string folder = Environment.GetEnvironmentVariable("OLSTANDARDLIB_DATA");
            root = Path.GetFullPath(string.IsNullOrEmpty(folder)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OLStandardLib")
                : folder);
            if (Directory.Exists(root))
                return;
            string store = Path.Combine(root, "Outlook", "Personal Folders");
            string[,] folders = { { "Inbox", "IPF.Note" }, { "Calendar", "IPF.Appointment" }, { "Contacts", "IPF.Contact" }, { "Deleted Items", "IPF.Note" } };
            for (int i = 0; i < folders.GetLength(0); i++)
            {
                Directory.CreateDirectory(Path.Combine(store, folders[i, 0]));
                File.WriteAllText(Path.Combine(store, folders[i, 0], ".class"), folders[i, 1]);
            }
            File.WriteAllText(Path.Combine(root, "Outlook", ".default"), string.Empty);
            File.WriteAllText(Path.Combine(store, ".default"), string.Empty);
        }

        public void UnInit()
        {
            root = null;
        }

        public void OnApplicationClose()
        {
            UnInit();
        }

        string Root
        {
            get
            {
                if (root == null || !Directory.Exists(root))
                    throw new COMException("Outlook session is not initialized.");
                return root;
            }
        }

        #endregion

        #region ids and paths

        static string ToId(string relative)
        {
            return BitConverter.ToString(Encoding.UTF8.GetBytes(relative)).Replace("-", string.Empty);
        }

        /// <summary>The folder (or store) directory an id names.</summary>
        string Dir(string id)
        {
            byte[] bytes = new byte[id.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(id.Substring(i * 2, 2), 16);
            return Path.Combine(Root, Encoding.UTF8.GetString(bytes).Replace('/', Path.DirectorySeparatorChar));
        }

        string IdOf(string dir)
        {
            return ToId(Relative(dir));
        }

        string Relative(string dir)
        {
            return Path.GetFullPath(dir).Substring(Root.Length + 1).Replace(Path.DirectorySeparatorChar, '/');
        }

        /// <summary>A folder given by its path below the store ("Team\Project\", "" for the store's root).</summary>
        string FolderDir(string storeId, string folderPath)
        {
            string path = (folderPath ?? string.Empty).Trim('\\').Replace('\\', Path.DirectorySeparatorChar);
            return path.Length == 0 ? Dir(storeId) : Path.Combine(Dir(storeId), path);
        }

        /// <summary>The store directory that holds a folder directory.</summary>
        string StoreDirOf(string dir)
        {
            string[] parts = Relative(dir).Split('/');
            return Path.Combine(Root, parts[0], parts[1]);
        }

        static string ClassOf(string dir)
        {
            string file = Path.Combine(dir, ".class");
            return File.Exists(file) ? File.ReadAllText(file).Trim() : "IPF.Note";
        }

        string ProfileDir(string profileName)
        {
            if (string.IsNullOrEmpty(profileName))
                profileName = Directory.GetDirectories(Root).Select(Path.GetFileName).FirstOrDefault(p => File.Exists(Path.Combine(Root, p, ".default")));
            string dir = profileName == null ? null : Path.Combine(Root, profileName);
            if (dir == null || !Directory.Exists(dir))
                throw new COMException("The profile \"" + profileName + "\" does not exist.");
            return dir;
        }

        static string Flag(string dir, string marker)
        {
            return File.Exists(Path.Combine(dir, marker)) ? "1" : "0";
        }

        #endregion

        #region profiles, stores and folders

        public string ReturnProfiles()
        {
            XmlDocument doc = new XmlDocument();
            XmlElement profiles = (XmlElement)doc.AppendChild(doc.CreateElement("Profiles"));
            foreach (string dir in Directory.GetDirectories(Root))
            {
                XmlElement profile = (XmlElement)profiles.AppendChild(doc.CreateElement("Profile"));
                profile.SetAttribute("Name", Path.GetFileName(dir));
                profile.SetAttribute("IsDefault", Flag(dir, ".default"));
            }
            return doc.OuterXml;
        }

        public string ReturnProfileStores(string profileName, bool checkAccess)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement stores = (XmlElement)doc.AppendChild(doc.CreateElement("Stores"));
            foreach (string dir in Directory.GetDirectories(ProfileDir(profileName)))
            {
                XmlElement store = (XmlElement)stores.AppendChild(doc.CreateElement("Store"));
                store.SetAttribute("Name", Path.GetFileName(dir));
                store.SetAttribute("StoreID", IdOf(dir));
                store.SetAttribute("IsDefault", Flag(dir, ".default"));
                store.SetAttribute("IsArchive", Flag(dir, ".archive"));
            }
            return doc.OuterXml;
        }

        /// <summary>The store's folder tree: the store's root as a Folder node holding its folders, nested.</summary>
        public string ReturnStoreFolders(string profileName, string EntryId)
        {
            XmlDocument doc = new XmlDocument();
            XmlElement folders = (XmlElement)doc.AppendChild(doc.CreateElement("Folders"));
            string store = Dir(EntryId);
            if (!Directory.Exists(store))
                throw new COMException("The store does not exist.");
            AppendFolder(folders, store, store);
            return doc.OuterXml;
        }

        void AppendFolder(XmlElement parent, string dir, string store)
        {
            string path = dir == store ? string.Empty : dir.Substring(store.Length + 1).Replace(Path.DirectorySeparatorChar, '\\') + "\\";
            XmlElement folder = (XmlElement)parent.AppendChild(parent.OwnerDocument.CreateElement("Folder"));
            folder.SetAttribute("Name", Path.GetFileName(dir));
            folder.SetAttribute("Class", ClassOf(dir));
            folder.SetAttribute("ContainerClass", ClassOf(dir));
            folder.SetAttribute("EntryIDOfFolder", IdOf(dir));
            folder.SetAttribute("ParentPath", path.Length == 0 ? string.Empty : path.Substring(0, path.Length - 1 - Path.GetFileName(dir).Length).TrimEnd('\\'));
            folder.SetAttribute("FolderPath", path);
            foreach (string sub in Directory.GetDirectories(dir).OrderBy(d => d))
                AppendFolder(folder, sub, store);
        }

        /// <summary>0 when the store exists (no credentials needed), else 3 (LogonFailed).</summary>
        public int LogonToStore(string ProfileName, string EntryId, string UserName, string Password)
        {
            return Directory.Exists(Dir(EntryId)) ? 0 : 3;
        }

        /// <summary>A store is a folder of its profile, so no store is added twice: always empty.</summary>
        public string GetDuplicateStores()
        {
            return string.Empty;
        }

        public int IsFolderExists(string profileName, string storeId, string folderPath, out string strType)
        {
            string dir = FolderDir(storeId, folderPath);
            strType = Directory.Exists(dir) ? ClassOf(dir) : string.Empty;
            return Directory.Exists(dir) ? 1 : 0;
        }

        public int FolderExists(string profileName, string storeId, string storeName, string passWord, string folderId, string folderPath)
        {
            return Directory.Exists(string.IsNullOrEmpty(folderId) ? FolderDir(storeId, folderPath) : Dir(folderId)) ? 1 : 0;
        }

        /// <summary>Creates the folder below folderPath ("" for the store's root) and returns its id.</summary>
        public string CreateFolder(string newFolderName, string profileName, string storeId, string folderPath, string folderType)
        {
            string dir = Path.Combine(FolderDir(storeId, folderPath), newFolderName);
            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
                if (!string.IsNullOrEmpty(folderType))
                    File.WriteAllText(Path.Combine(dir, ".class"), folderType);
            }
            return IdOf(dir);
        }

        /// <summary>Removes the folder; without removeComplete it goes to the store's "Deleted Items".</summary>
        public void DeleteFolder(string profileName, string storeId, string folderPath, bool removeComplete)
        {
            string dir = FolderDir(storeId, folderPath);
            if (removeComplete)
            {
                Directory.Delete(dir, true);
                return;
            }
            string waste = Path.Combine(Dir(storeId), "Deleted Items");
            Directory.CreateDirectory(waste);
            Directory.Move(dir, Path.Combine(waste, Path.GetFileName(dir) + "_" + DateTime.Now.Ticks));
        }

        /// <summary>Moves the items and subfolders of one folder into another (status 0: scanning, 1: moving).</summary>
        public void MoveFolderContent(string profileName, string storeId, string folderPathSource, string folderPathDestination)
        {
            Run(() =>
            {
                string source = FolderDir(storeId, folderPathSource), target = FolderDir(storeId, folderPathDestination);
                Directory.CreateDirectory(target);
                string[] items = Directory.GetFiles(source, "*.msg"), folders = Directory.GetDirectories(source);
                Progress(0, 0, 1);
                for (int i = 0; i < items.Length && !interrupted; i++)
                {
                    File.Move(items[i], Path.Combine(target, Path.GetFileName(items[i])));
                    Progress(1, i + 1, items.Length + folders.Length);
                }
                foreach (string folder in folders)
                    Directory.Move(folder, Path.Combine(target, Path.GetFileName(folder)));
            });
        }

        /// <summary>The number of items in the folder.</summary>
        public int GetFolderCapacity(string profileName, string storeMapiId, string folderPath)
        {
            string dir = FolderDir(storeMapiId, folderPath);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.msg").Length : 0;
        }

        public int GetFolderCapacityByFolderId(string folderId)
        {
            string dir = Dir(folderId);
            return Directory.Exists(dir) ? Directory.GetFiles(dir, "*.msg").Length : 0;
        }

        #endregion

        #region items

        string ItemFile(string folderId, string entryId)
        {
            return Path.Combine(Dir(folderId), entryId + ".msg");
        }

        /// <summary>Copies an item file into the folder under a new entry id.</summary>
        string NewItem(string folderId, string file, bool encrypted)
        {
            string entryId = Guid.NewGuid().ToString("N").ToUpperInvariant();
            File.WriteAllBytes(ItemFile(folderId, entryId), ReadBytes(file, encrypted));
            return entryId;
        }

        /// <summary>The network's folder (or the one searched first) that holds the entry, else null.</summary>
        string FindEntry(string networkID, string entryID, string searchFolderID)
        {
            if (!string.IsNullOrEmpty(searchFolderID) && File.Exists(ItemFile(searchFolderID, entryID)))
                return searchFolderID;
            return NetworkFolders(networkID).FirstOrDefault(f => File.Exists(ItemFile(f, entryID)));
        }

        public bool ExistsOLEntry(string networkID, string entryID, string searchFolderID, out string foundFolderID)
        {
            foundFolderID = FindEntry(networkID, entryID, searchFolderID) ?? string.Empty;
            return foundFolderID.Length > 0;
        }

        /// <summary>Copies the entry, found in the network's folders, into folderId under a new entry id.</summary>
        public bool SearchAndCopyOLEntry(string networkID, string entryId, string folderId, out string newEntryID)
        {
            string found = FindEntry(networkID, entryId, folderId);
            newEntryID = found == null ? string.Empty : NewItem(folderId, ItemFile(found, entryId), false);
            return found != null;
        }

        /// <summary>Moves the item; it keeps its entry id.</summary>
        public string MoveItembyEntryID(string entryID, string sourceFolderID, string targetFolderID)
        {
            File.Move(ItemFile(sourceFolderID, entryID), ItemFile(targetFolderID, entryID));
            return entryID;
        }

        /// <summary>Moves the item to its store's "Deleted Items".</summary>
        public void RemoveItembyEntryID(string entryID, string folderID)
        {
            string waste = Path.Combine(StoreDirOf(Dir(folderID)), "Deleted Items");
            Directory.CreateDirectory(waste);
            File.Move(ItemFile(folderID, entryID), Path.Combine(waste, entryID + ".msg"));
        }

        public void RemoveItemCompletebyEntryID(string entryID, string folderID)
        {
            File.Delete(ItemFile(folderID, entryID));
        }

        public void SaveItembyEntryID(string entryID, string folderID, string filePath, bool checkLinks, bool bEncrypted)
        {
            byte[] bytes = File.ReadAllBytes(ItemFile(folderID, entryID));
            File.WriteAllBytes(filePath, bEncrypted ? Crypt(bytes, true) : bytes);
        }

        /// <summary>Imports the item file as a new item; a record id given is mapped to it in the folder's tables.</summary>
        public string ImportMSGtoFolder(string filePath, string folderID, bool checkLinks, bool replaceEntryID, string recordID, bool bEncrypted, bool saveDB)
        {
            string entryId = NewItem(folderID, filePath, bEncrypted);
            if (!string.IsNullOrEmpty(recordID))
                foreach (string networkID in FolderNetworks(folderID))
                    AddRecordIDToTable(entryId, recordID, folderID, networkID, replaceEntryID);
            return entryId;
        }

        /// <summary>Subject and modification date, separated by '#'.</summary>
        public string GetMsgInfoByFile(string fileName, bool bEncrypted)
        {
            Dictionary<string, string> fields = Fields(ReadBytes(fileName, bEncrypted)).ToDictionary(f => f.Key, f => f.Value);
            string subject, modified;
            fields.TryGetValue("Subject", out subject);
            if (!fields.TryGetValue("LastModified", out modified))
                modified = File.GetLastWriteTime(fileName).ToString("yyyy-MM-dd HH:mm:ss");
            return subject + "#" + modified;
        }

        public bool CompareItems1(string entryId1, string folderId1, string entryId2, string folderId2, string fieldsToIgnore)
        {
            return Compare(File.ReadAllBytes(ItemFile(folderId1, entryId1)), File.ReadAllBytes(ItemFile(folderId2, entryId2)), fieldsToIgnore);
        }

        public bool CompareItems2(string msgFile1, string msgFile2, string fieldsToIgnore, bool bEncrypted)
        {
            return Compare(ReadBytes(msgFile1, bEncrypted), ReadBytes(msgFile2, bEncrypted), fieldsToIgnore);
        }

        public bool CompareItems3(string entryId, string folderId, string filePath, string fieldsToIgnore, bool bEncrypted)
        {
            return Compare(File.ReadAllBytes(ItemFile(folderId, entryId)), ReadBytes(filePath, bEncrypted), fieldsToIgnore);
        }

        /// <summary>Equal when every field not named in fieldsToIgnore (separated by ';' or ',') and the body are equal.</summary>
        static bool Compare(byte[] item1, byte[] item2, string fieldsToIgnore)
        {
            string[] ignore = (fieldsToIgnore ?? string.Empty).Split(new[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries);
            Func<byte[], string[]> kept = item => Fields(item).Where(f => !ignore.Contains(f.Key)).Select(f => f.Key + ": " + f.Value).ToArray();
            return kept(item1).SequenceEqual(kept(item2));
        }

        /// <summary>The item's "Categories" field, for the item of that entry id in the named store.</summary>
        public string GetCategories(string entryID, string storeName)
        {
            foreach (string file in Directory.GetFiles(Root, entryID + ".msg", SearchOption.AllDirectories))
                if (Path.GetFileName(StoreDirOf(Path.GetDirectoryName(file))) == storeName)
                    return Fields(File.ReadAllBytes(file)).Where(f => f.Key == "Categories").Select(f => f.Value).FirstOrDefault() ?? string.Empty;
            return string.Empty;
        }

        /// <summary>The profile's category list, a line each in its ".categories" file.</summary>
        public void AddCategory(string profileName, string categoryName)
        {
            string file = Path.Combine(ProfileDir(profileName), ".categories");
            if (!File.Exists(file) || !File.ReadAllLines(file).Contains(categoryName))
                File.AppendAllText(file, categoryName + Environment.NewLine);
        }

        /// <summary>The profile's categories, separated by ';'.</summary>
        public string ReadCategories(string profileName)
        {
            string file = Path.Combine(ProfileDir(profileName), ".categories");
            return File.Exists(file) ? string.Join(";", File.ReadAllLines(file)) : string.Empty;
        }

        /// <summary>Items hold no links to other items here: nothing to regenerate.</summary>
        public void RegenLinksInFolder(string folderID)
        {
        }

        byte[] ReadBytes(string file, bool encrypted)
        {
            byte[] bytes = File.ReadAllBytes(file);
            return encrypted ? Crypt(bytes, false) : bytes;
        }

        /// <summary>An item's "Name: value" fields, then its body as the field "Body".</summary>
        static IEnumerable<KeyValuePair<string, string>> Fields(byte[] item)
        {
            int start = item.Take(8).SequenceEqual(MsgSignature) ? 8 : 0;
            string text = Encoding.UTF8.GetString(item, start, item.Length - start).Replace("\r\n", "\n");
            int end = text.IndexOf("\n\n");
            string header = end < 0 ? text : text.Substring(0, end);
            foreach (string line in header.Split('\n'))
            {
                int colon = line.IndexOf(':');
                if (colon > 0)
                    yield return new KeyValuePair<string, string>(line.Substring(0, colon), line.Substring(colon + 1).Trim());
            }
            yield return new KeyValuePair<string, string>("Body", end < 0 ? string.Empty : text.Substring(end + 2));
        }

        #endregion

        #region fingerprints

        /// <summary>Returns the complete fingerprint; content (all but attachments) and attachments come out.</summary>
        public string GetFingerprint(string networkID, string entryID, out string fpContent, out string fpAttachment)
        {
            string folder = FindEntry(networkID, entryID, null);
            fpContent = fpAttachment = string.Empty;
            return folder == null ? string.Empty : Fingerprint(File.ReadAllBytes(ItemFile(folder, entryID)), out fpContent, out fpAttachment);
        }

        public string GetFingerprintFromFile(string filename, bool encrypted, out string fpContent, out string fpAttachment)
        {
            return Fingerprint(ReadBytes(filename, encrypted), out fpContent, out fpAttachment);
        }

        static string Fingerprint(byte[] item, out string fpContent, out string fpAttachment)
        {
            List<KeyValuePair<string, string>> fields = Fields(item).ToList();
            fpContent = Hash(fields.Where(f => !f.Key.StartsWith("Attachment")));
            fpAttachment = Hash(fields.Where(f => f.Key.StartsWith("Attachment")));
            return Hash(fields);
        }

        static string Hash(IEnumerable<KeyValuePair<string, string>> fields)
        {
            using (MD5 md5 = MD5.Create())
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(string.Join("\n", fields.Select(f => f.Key + ": " + f.Value))))).Replace("-", string.Empty);
        }

        #endregion

        #region translation tables

        SQLiteConnection Tables()
        {
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + Path.Combine(Root, "ENTRIES.TT") + ";Pooling=False");
            connection.Open();
            return connection;
        }

        static object Query(SQLiteConnection connection, string sql, params object[] values)
        {
            using (SQLiteCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                for (int i = 0; i < values.Length; i++)
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                return command.ExecuteScalar();
            }
        }

        static string Table(string networkId, string folderId)
        {
            return "[" + networkId + "_" + folderId + "]";
        }

        static string Create(string networkId, string folderId)
        {
            return "CREATE TABLE IF NOT EXISTS " + Table(networkId, folderId) + " (RecordID TEXT PRIMARY KEY, EntryID TEXT)";
        }

        List<string> AllTables()
        {
            List<string> tables = new List<string>();
            using (SQLiteConnection connection = Tables())
            using (SQLiteCommand command = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name", connection))
            using (SQLiteDataReader reader = command.ExecuteReader())
                while (reader.Read())
                    tables.Add(reader.GetString(0));
            return tables;
        }

        /// <summary>The folders that have a table in the network.</summary>
        List<string> NetworkFolders(string networkID)
        {
            return AllTables().Where(t => t.StartsWith(networkID + "_")).Select(t => t.Substring(networkID.Length + 1)).ToList();
        }

        /// <summary>The networks that have a table for the folder.</summary>
        List<string> FolderNetworks(string folderID)
        {
            return AllTables().Where(t => t.EndsWith("_" + folderID)).Select(t => t.Substring(0, t.Length - folderID.Length - 1)).ToList();
        }

        /// <summary>Maps the record id to the entry id; an existing mapping is replaced only with update.</summary>
        public bool AddRecordIDToTable(string newEntryID, string newRecordID, string folderID, string networkID, bool update)
        {
            using (SQLiteConnection connection = Tables())
            {
                Query(connection, Create(networkID, folderID));
                Query(connection, "INSERT OR " + (update ? "REPLACE" : "IGNORE") + " INTO " + Table(networkID, folderID) + " VALUES (@p0, @p1)", newRecordID, newEntryID);
                return Convert.ToInt32(Query(connection, "SELECT changes()")) > 0;
            }
        }

        public void RemoveRecordIDFromTable(string recordID, string folderID, string networkID)
        {
            using (SQLiteConnection connection = Tables())
                if (Query(connection, "SELECT name FROM sqlite_master WHERE name = @p0", networkID + "_" + folderID) != null)
                    Query(connection, "DELETE FROM " + Table(networkID, folderID) + " WHERE RecordID = @p0", recordID);
        }

        public string GetEntryIDByRecordID(string recordID, string folderID, string networkID)
        {
            return Lookup("SELECT EntryID FROM {0} WHERE RecordID = @p0", recordID, folderID, networkID);
        }

        public string GetRecordIDByEntryID(string entryID, string folderID, string networkID)
        {
            return Lookup("SELECT RecordID FROM {0} WHERE EntryID = @p0", entryID, folderID, networkID);
        }

        string Lookup(string sql, string value, string folderID, string networkID)
        {
            using (SQLiteConnection connection = Tables())
                return Query(connection, "SELECT name FROM sqlite_master WHERE name = @p0", networkID + "_" + folderID) == null
                    ? string.Empty
                    : Convert.ToString(Query(connection, string.Format(sql, Table(networkID, folderID)), value));
        }

        public void CreateFolderTable(string networkId, string folderId)
        {
            using (SQLiteConnection connection = Tables())
                Query(connection, Create(networkId, folderId));
        }

        public void DeleteFolderTable(string networkId, string folderId)
        {
            using (SQLiteConnection connection = Tables())
                Query(connection, "DROP TABLE IF EXISTS " + Table(networkId, folderId));
        }

        public void DeleteNetwork(string networkId)
        {
            foreach (string folder in NetworkFolders(networkId))
                DeleteFolderTable(networkId, folder);
        }

        public bool TranslationTableExists(string networkID)
        {
            return NetworkFolders(networkID).Count > 0;
        }

        /// <summary>The table names ("network id_folder id"), separated by ';'.</summary>
        public string GetAllNetworkTables()
        {
            return string.Join(";", AllTables());
        }

        public int GetDBTableRecordCount(string tableName)
        {
            if (!AllTables().Contains(tableName))
                return 0;
            using (SQLiteConnection connection = Tables())
                return Convert.ToInt32(Query(connection, "SELECT COUNT(*) FROM [" + tableName + "]"));
        }

        public void CompressDatabase()
        {
            using (SQLiteConnection connection = Tables())
                Query(connection, "VACUUM");
        }

        /// <summary>Nonzero when the folder's table exists.</summary>
        public int TTStructureCheck(string networkId, string folderId)
        {
            return AllTables().Contains(networkId + "_" + folderId) ? 1 : 0;
        }

        /// <summary>Drops the mappings whose items no longer exist.</summary>
        public void ValidateStructure()
        {
            foreach (string table in AllTables())
            {
                string folder = table.Substring(table.LastIndexOf('_') + 1);
                using (SQLiteConnection connection = Tables())
                using (SQLiteCommand command = new SQLiteCommand("SELECT EntryID FROM [" + table + "]", connection))
                {
                    List<string> gone = new List<string>();
                    using (SQLiteDataReader reader = command.ExecuteReader())
                        while (reader.Read())
                            if (!File.Exists(ItemFile(folder, reader.GetString(0))))
                                gone.Add(reader.GetString(0));
                    foreach (string entry in gone)
                        Query(connection, "DELETE FROM [" + table + "] WHERE EntryID = @p0", entry);
                }
            }
        }

        #endregion

        #region networks

        /// <summary>
        /// Maps every item of the network's folders that has no record id yet (the entry id itself with
        /// entryIdEqualsRecordId, else a new one) and, with saveDB, gives it a version record.
        /// </summary>
        public void CreateNetwork(string networkID, string tempFolderPath, string filePath, bool entryIdEqualsRecordId, bool bTranslate, bool saveDB, string createdOn, string createdBy, int version, string history)
        {
            Run(() =>
            {
                foreach (string folder in NetworkFolders(networkID))
                    foreach (string item in Directory.GetFiles(Dir(folder), "*.msg"))
                    {
                        string entryId = Path.GetFileNameWithoutExtension(item);
                        string recordId = GetRecordIDByEntryID(entryId, folder, networkID);
                        if (recordId.Length == 0)
                            recordId = entryIdEqualsRecordId ? entryId : Guid.NewGuid().ToString("N").ToUpperInvariant();
                        if (bTranslate)
                            AddRecordIDToTable(entryId, recordId, folder, networkID, false);
                        if (saveDB)
                            AddVersion(networkID, recordId, folder, createdOn, createdBy, version, history);
                    }
            });
        }

        /// <summary>Writes each item of the folder to filePath as "<folder id>_<record id>.msg", encrypted.</summary>
        public void ExportSingleFolderByID(string networkId, string tempFolderPath, string filePath, string exportFolderId, bool EIDEqualsRID, bool translate,
            bool saveDB, string createdOn, string createdBy, int version, string history)
        {
            Run(() =>
            {
                CreateFolderTable(networkId, exportFolderId);
                Directory.CreateDirectory(filePath);
                string[] items = Directory.GetFiles(Dir(exportFolderId), "*.msg");
                for (int i = 0; i < items.Length && !interrupted; i++)
                {
                    string entryId = Path.GetFileNameWithoutExtension(items[i]);
                    string recordId = GetRecordIDByEntryID(entryId, exportFolderId, networkId);
                    if (recordId.Length == 0)
                        recordId = EIDEqualsRID ? entryId : Guid.NewGuid().ToString("N").ToUpperInvariant();
                    if (translate)
                        AddRecordIDToTable(entryId, recordId, exportFolderId, networkId, false);
                    if (saveDB)
                        AddVersion(networkId, recordId, exportFolderId, createdOn, createdBy, version, history);
                    SaveItembyEntryID(entryId, exportFolderId, Path.Combine(filePath, exportFolderId + "_" + recordId + ".msg"), false, true);
                    Progress(1, i + 1, items.Length);
                }
            });
        }

        /// <summary>
        /// Imports the files of sourcePath that start with sourceFileMask as new items; the record id in a file's name
        /// ("<mask>_<record id>.msg") is mapped to the new item with updateTranslations and gets a version record
        /// with saveDB.
        /// </summary>
        public void ImportFolder(string networkID, string folderID, string sourcePath, string sourceFileMask, string tempFolderPath, bool updateTranslations,
            bool bEncrypted, bool saveDB, string createdOn, string createdBy, int version, string history)
        {
            Run(() =>
            {
                CreateFolderTable(networkID, folderID);
                string[] files = Directory.GetFiles(sourcePath, sourceFileMask + "*");
                for (int i = 0; i < files.Length && !interrupted; i++)
                {
                    string entryId = NewItem(folderID, files[i], bEncrypted);
                    string recordId = Path.GetFileNameWithoutExtension(files[i]).Substring(sourceFileMask.Length).TrimStart('_');
                    if (recordId.Length > 0 && updateTranslations)
                        AddRecordIDToTable(entryId, recordId, folderID, networkID, true);
                    if (recordId.Length > 0 && saveDB)
                        AddVersion(networkID, recordId, folderID, createdOn, createdBy, version, history);
                    Progress(2, i + 1, files.Length);
                }
            });
        }

        static void AddVersion(string networkID, string recordId, string folderId, string createdOn, string createdBy, int version, string history)
        {
            OLVersionDBWrapperClass versions = new OLVersionDBWrapperClass();
            string f, c, b, h;
            int v, o;
            if (versions.GetRecord(networkID, recordId, out f, out c, out b, out v, out o, out h) == 0)
                versions.AddRecord(networkID, recordId, folderId, createdOn, createdBy, version, 0, history);
        }

        /// <summary>The file encrypted, in pieces of at most 1 MB: destFile.001, destFile.002, ...</summary>
        public void EncodeAndDevideFile(string sourceFile, string destFile, string tmpFolder)
        {
            byte[] bytes = Crypt(File.ReadAllBytes(sourceFile), true);
            const int piece = 1 << 20;
            for (int i = 0; i * piece < bytes.Length; i++)
                File.WriteAllBytes(destFile + "." + (i + 1).ToString("000"), bytes.Skip(i * piece).Take(piece).ToArray());
        }

        /// <summary>Joins the pieces that match the mask, in name order, and decrypts them into destFile.</summary>
        public void JoinAndDecodeFiles(string sourceFileMask, string destFile, string tmpFolder)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(sourceFileMask));
            byte[] bytes = Directory.GetFiles(folder, Path.GetFileName(sourceFileMask)).OrderBy(f => f).SelectMany(File.ReadAllBytes).ToArray();
            File.WriteAllBytes(destFile, Crypt(bytes, false));
        }

        /// <summary>The stand-in keeps no network state in memory: nothing to reload.</summary>
        public void ReloadNetworkState()
        {
        }

        /// <summary>Stops the running import, export or move after the item in hand.</summary>
        public void InterruputCurrentThread()
        {
            interrupted = true;
        }

        #endregion

        #region encryption

        static byte[] Crypt(byte[] data, bool encrypt)
        {
            using (SymmetricAlgorithm algorithm = SymmetricAlgorithm.Create())
            using (ICryptoTransform transform = encrypt ? algorithm.CreateEncryptor(FileKey, FileIV) : algorithm.CreateDecryptor(FileKey, FileIV))
                return transform.TransformFinalBlock(data, 0, data.Length);
        }

        /// <summary>TripleDES keyed with the MD5 hash of the password, Base64 (as BELVITOR.EncryptionIO.EncryptString).</summary>
        public string EncryptString(string msg, string pswd)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(msg);
            return Convert.ToBase64String(TripleDes(pswd, true).TransformFinalBlock(bytes, 0, bytes.Length));
        }

        public string DecryptString(string msg, string pswd)
        {
            byte[] bytes = Convert.FromBase64String(msg);
            return Encoding.UTF8.GetString(TripleDes(pswd, false).TransformFinalBlock(bytes, 0, bytes.Length));
        }

        static ICryptoTransform TripleDes(string password, bool encrypt)
        {
            TripleDESCryptoServiceProvider des = new TripleDESCryptoServiceProvider();
            des.IV = new byte[8];
            des.Key = MD5.Create().ComputeHash(Encoding.UTF8.GetBytes(password));
            return encrypt ? des.CreateEncryptor() : des.CreateDecryptor();
        }

        #endregion

        #region contacts

        /// <summary>The IPF.Contact folders of the profile's stores (without those in "Deleted Items" with excludeWaste).</summary>
        public OSOutlookFolderCollection GetAllContactFolders(string profile, bool excludeWaste)
        {
            OSOutlookFolderCollection folders = new OSOutlookFolderCollection();
            foreach (string store in Directory.GetDirectories(ProfileDir(profile)))
                foreach (string dir in Directory.GetDirectories(store, "*", SearchOption.AllDirectories).OrderBy(d => d))
                {
                    string path = dir.Substring(store.Length + 1).Replace(Path.DirectorySeparatorChar, '\\') + "\\";
                    if (ClassOf(dir) != "IPF.Contact" || (excludeWaste && path.StartsWith("Deleted Items\\")))
                        continue;
                    bool isDefault = Flag(store, ".default") == "1" && !folders.Items.Any(f => f.IsDefault);
                    folders.Items.Add(new OSOutlookFolder(IdOf(dir), Path.GetFileName(dir), path, isDefault));
                }
            return folders;
        }

        /// <summary>The contacts of the folder (null: the profile's default contact folder).</summary>
        public OSOutlookContactCollection GetOutlookContacts(string profile, OSOutlookFolder folder)
        {
            if (folder == null)
                folder = GetAllContactFolders(profile, true).Items.FirstOrDefault(f => f.IsDefault);
            OSOutlookContactCollection contacts = new OSOutlookContactCollection();
            if (folder != null)
                foreach (string item in Directory.GetFiles(Dir(folder.EntryID), "*.msg").OrderBy(f => f))
                    contacts.Items.Add(new OSOutlookContact(Fields(File.ReadAllBytes(item)).GroupBy(f => f.Key).ToDictionary(g => g.Key, g => g.First().Value)));
            return contacts;
        }

        #endregion

        #region progress and watcher

        /// <summary>Runs an import, export or move; it runs to its end before the call returns.</summary>
        void Run(Action work)
        {
            interrupted = false;
            ProgressStatusFlags = 0;
            ProgressPosition = ProgressPosition2 = 0;
            ProgressFinished = 0;
            try
            {
                work();
            }
            catch
            {
                ProgressStatusFlags = 1;
                throw;
            }
            finally
            {
                ProgressFinished = 1;
            }
        }

        void Progress(int status, int done, int total)
        {
            ProgressStatus1 = status;
            ProgressStatus2 = done;
            ProgressPosition = ProgressPosition2 = total == 0 ? 100 : 100.0 * done / total;
        }

        public byte ProgressStatusFlags { get; private set; }

        public int ProgressHasErrorFlags
        {
            get { return ProgressStatusFlags; }
        }

        public double ProgressPosition { get; private set; }

        public double ProgressPosition2 { get; private set; }

        public int ProgressFinished { get; private set; } = 1;

        public int ProgressStatus1 { get; private set; }

        public int ProgressStatus2 { get; private set; }

        public string ProgressStatus1Text
        {
            get { return ProgressStatus1.ToString(); }
        }

        public string ProgressStatus2Text
        {
            get { return ProgressStatus2.ToString(); }
        }

        /// <summary>The watcher's state file: its process id, then the time of its last pass (Unix seconds).</summary>
        string[] WatchState
        {
            get
            {
                string file = Path.Combine(Root, "OLWatch.state");
                return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
            }
        }

        public int IsOLWatchRunning
        {
            get
            {
                int pid;
                if (WatchState.Length == 0 || !int.TryParse(WatchState[0], out pid))
                    return 0;
                try
                {
                    return Process.GetProcessById(pid).HasExited ? 0 : 1;
                }
                catch (ArgumentException)
                {
                    return 0;
                }
            }
        }

        public int IsOLRunning
        {
            get { return root != null && Directory.Exists(root) ? 1 : 0; }
        }

        /// <summary>Nonzero while a validation asked for has not been done by the watcher.</summary>
        public int IsValidationInProgress
        {
            get { return File.Exists(Path.Combine(Root, "OLWatch.validate")) ? 1 : 0; }
        }

        /// <summary>The time of the watcher's last pass.</summary>
        public int VerifyOLWState()
        {
            int time;
            return WatchState.Length > 1 && int.TryParse(WatchState[1], out time) ? time : 0;
        }

        /// <summary>Asks the watcher to rebuild its journal from the items as they are now.</summary>
        public void ExecuteOLWValidation()
        {
            File.WriteAllText(Path.Combine(Root, "OLWatch.validate"), string.Empty);
        }

        /// <summary>Clears the time of the watcher's last pass.</summary>
        public void ResetOLWTimerState()
        {
            if (WatchState.Length > 0)
                File.WriteAllLines(Path.Combine(Root, "OLWatch.state"), new[] { WatchState[0], "0" });
        }

        #endregion
    }
}
