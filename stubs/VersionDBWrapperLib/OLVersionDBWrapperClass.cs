// Stand-in for the Outlook toolkit's version database COM wrapper (VersionDBWrapperLib), which Linux does not have.
// A real store on SQLite: one file per network, db.<network id>.db, in the toolkit stand-in's data folder (the
// OLSTANDARDLIB_DATA environment variable, see OLStandardLib), holding each record's version, creator, history and
// fingerprints. FillFromTT reads the toolkit stand-in's translation tables (ENTRIES.TT in the same folder).
// Results are ints as the COM wrapper returns them: nonzero for success.
using System;
using System.Data.SQLite;
using System.IO;

namespace VersionDBWrapperLib
{
    public class OLVersionDBWrapperClass
    {
        static string DataFolder
        {
            get
            {
                string folder = Environment.GetEnvironmentVariable("OLSTANDARDLIB_DATA");
                return string.IsNullOrEmpty(folder)
                    ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OLStandardLib")
                    : folder;
            }
        }

        static string DBFile(string networkID)
        {
            return Path.Combine(DataFolder, "db." + networkID + ".db");
        }

        static SQLiteConnection Open(string networkID)
        {
            Directory.CreateDirectory(DataFolder);
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + DBFile(networkID) + ";Pooling=False");
            connection.Open();
            Execute(connection, "CREATE TABLE IF NOT EXISTS Versions (RecordID TEXT PRIMARY KEY, FolderID TEXT, CreatedOn TEXT, " +
                "CreatedBy TEXT, Version INTEGER, OutOfDate INTEGER, History TEXT, FpContent TEXT, FpAttachment TEXT, FpComplete TEXT)");
            return connection;
        }

        static int Execute(SQLiteConnection connection, string sql, params object[] values)
        {
            using (SQLiteCommand command = Command(connection, sql, values))
                return command.ExecuteNonQuery();
        }

        static SQLiteCommand Command(SQLiteConnection connection, string sql, object[] values)
        {
            SQLiteCommand command = connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < values.Length; i++)
                command.Parameters.AddWithValue("@p" + i, values[i]);
            return command;
        }

        public void CreateOLVersionDB(string networkID)
        {
            using (Open(networkID)) { }
        }

        public void DeleteOLVersionDB(string networkID)
        {
            File.Delete(DBFile(networkID));
        }

        public int ExistOLVersionDB(string networkID)
        {
            return File.Exists(DBFile(networkID)) ? 1 : 0;
        }

        /// <summary>A record for every record id of the network's translation tables that has none yet.</summary>
        public void FillFromTT(string networkID, string createdOn, string createdBy, int version, string history)
        {
            string tt = Path.Combine(DataFolder, "ENTRIES.TT");
            if (!File.Exists(tt))
                return;
            using (SQLiteConnection connection = Open(networkID))
            {
                Execute(connection, "ATTACH DATABASE @p0 AS tt", tt);
                // The translation tables are named "<network id>_<folder id>".
                using (SQLiteCommand tables = Command(connection, "SELECT name FROM tt.sqlite_master WHERE type = 'table' AND substr(name, 1, length(@p0)) = @p0", new object[] { networkID + "_" }))
                using (SQLiteDataReader reader = tables.ExecuteReader())
                    while (reader.Read())
                    {
                        string table = reader.GetString(0);
                        Execute(connection, "INSERT OR IGNORE INTO Versions (RecordID, FolderID, CreatedOn, CreatedBy, Version, OutOfDate, History) " +
                            "SELECT RecordID, @p0, @p1, @p2, @p3, 0, @p4 FROM tt.[" + table + "]",
                            table.Substring(networkID.Length + 1), createdOn, createdBy, version, history);
                    }
            }
        }

        public int GetRecord(string networkID, string recordID, out string folderId, out string createdOn, out string createdBy, out int version, out int outOfDate, out string history)
        {
            folderId = createdOn = createdBy = history = string.Empty;
            version = outOfDate = 0;
            using (SQLiteConnection connection = Open(networkID))
            using (SQLiteCommand command = Command(connection, "SELECT FolderID, CreatedOn, CreatedBy, Version, OutOfDate, History FROM Versions WHERE RecordID = @p0", new object[] { recordID }))
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                if (!reader.Read())
                    return 0;
                folderId = reader.GetString(0);
                createdOn = reader.GetString(1);
                createdBy = reader.GetString(2);
                version = reader.GetInt32(3);
                outOfDate = reader.GetInt32(4);
                history = reader.GetString(5);
                return 1;
            }
        }

        public void AddRecord(string networkID, string recordID, string folderID, string createdOn, string createdBy, int version, int outOfDate, string history)
        {
            using (SQLiteConnection connection = Open(networkID))
                Execute(connection, "INSERT OR REPLACE INTO Versions (RecordID, FolderID, CreatedOn, CreatedBy, Version, OutOfDate, History) VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6)",
                    recordID, folderID, createdOn, createdBy, version, outOfDate, history);
        }

        public void DeleteRecord(string networkID, string recordID)
        {
            using (SQLiteConnection connection = Open(networkID))
                Execute(connection, "DELETE FROM Versions WHERE RecordID = @p0", recordID);
        }

        public int UpdateRecord(string networkID, string recordID, string folderID, string createdOn, string createdBy, int version, int outOfDate, string history)
        {
            using (SQLiteConnection connection = Open(networkID))
                return Execute(connection, "UPDATE Versions SET FolderID = @p1, CreatedOn = @p2, CreatedBy = @p3, Version = @p4, OutOfDate = @p5, History = @p6 WHERE RecordID = @p0",
                    recordID, folderID, createdOn, createdBy, version, outOfDate, history) > 0 ? 1 : 0;
        }

        public void DeleteRecordsOfFolder(string networkID, string folderID)
        {
            using (SQLiteConnection connection = Open(networkID))
                Execute(connection, "DELETE FROM Versions WHERE FolderID = @p0", folderID);
        }

        /// <summary>Stores the fingerprints on the record; 0 when the record does not exist.</summary>
        public int SetFingerprint(string networkID, string recordID, string fpContent, string fpAttachment, string fpComplete)
        {
            using (SQLiteConnection connection = Open(networkID))
                return Execute(connection, "UPDATE Versions SET FpContent = @p1, FpAttachment = @p2, FpComplete = @p3 WHERE RecordID = @p0",
                    recordID, fpContent, fpAttachment, fpComplete) > 0 ? 1 : 0;
        }

        /// <summary>The complete fingerprint; empty when the record or its fingerprint does not exist.</summary>
        public string GetFingerprint(string networkID, string recordID, out string fpContent, out string fpAttachment)
        {
            fpContent = fpAttachment = string.Empty;
            using (SQLiteConnection connection = Open(networkID))
            using (SQLiteCommand command = Command(connection, "SELECT FpContent, FpAttachment, FpComplete FROM Versions WHERE RecordID = @p0 AND FpComplete IS NOT NULL", new object[] { recordID }))
            using (SQLiteDataReader reader = command.ExecuteReader())
            {
                if (!reader.Read())
                    return string.Empty;
                fpContent = reader.GetString(0);
                fpAttachment = reader.GetString(1);
                return reader.GetString(2);
            }
        }
    }
}
