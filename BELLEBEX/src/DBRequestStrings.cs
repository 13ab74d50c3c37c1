namespace BELLEBEX
{
    /// <summary>
    /// The SQL and log texts DatabaseIO uses. Where DatabaseIO puts a value into a statement, the
    /// statement is split around a quoted literal: the text before it ends with an opening quote and
    /// the text after it starts with the closing one; s3 takes its value as the parameter @ID.
    /// SyncronizerData.sqlite holds the tables UserMessages (server notices, created here),
    /// UpdateMessages (update notices shown, created here) and Files (synchronized files; nothing
    /// in the repo writes or creates it, so the statistics read 0); SNData.db holds the table
    /// Settings (ID, Name, Value), created when RebuildSQLiteDatabase finds no database at start.
    /// </summary>
    public static class DBRequestStrings
    {
        /// <summary>
        /// The word that stands for the default server or port: such a value leaves the extra keys
        /// and the port as they are.
        /// </summary>
        public const string Default = "default";

        // server notices (SyncronizerData.sqlite)
        public const string s1 = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = 'UserMessages'";
        // columns 0..11 as GetActualUserMessages reads them
        public const string s2 = "SELECT RowID, ID, StartTime, EndTime, Duration, Message, Type, Style, Shown, Buttons, Inients, Schedule FROM UserMessages WHERE Displayed = 0";
        public const string s3 = "UPDATE UserMessages SET Displayed = 1 WHERE ID = @ID";
        public const string s4 = "'";
        public const string s5 = "ERROR DatabaseIO: ";
        public const string s6 = "StoreUserMessage: creating the database ";
        public const string s7 = "CREATE TABLE UserMessages (RowID INTEGER PRIMARY KEY AUTOINCREMENT, ID TEXT, StartTime TEXT, EndTime TEXT, Duration TEXT, Message TEXT, Type TEXT, Style TEXT, Shown TEXT, Buttons TEXT, Inients TEXT, Schedule TEXT, Displayed INTEGER NOT NULL DEFAULT 0)";
        public const string s8 = "SELECT ID FROM UserMessages WHERE ID = '";
        public const string s9 = "INSERT INTO UserMessages (ID, StartTime, EndTime, Message, Duration, Type, Style, Shown, Buttons, Inients) VALUES ('";
        public const string s10 = "', '";
        public const string s11 = "')";
        public const string s12 = "UPDATE UserMessages SET StartTime = '";
        public const string s13 = "', EndTime = '";
        public const string s14 = "', Message = '";
        public const string s15 = "', Duration = '";
        public const string s16 = "', Type = '";
        public const string s17 = "', Style = '";
        public const string s18 = "', Shown = '";
        public const string s19 = "', Buttons = '";
        public const string s76 = "', Inients = '";
        public const string s20 = "' WHERE ID = '";

        // update notices (SyncronizerData.sqlite)
        public const string s21 = "StoreUpdateMessageShown: creating the database ";
        public const string s22 = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = 'UpdateMessages'";
        public const string s23 = "CREATE TABLE UpdateMessages (Version TEXT PRIMARY KEY, ShownCount INTEGER NOT NULL DEFAULT 0, LastShown TEXT)";
        public const string s24 = "SELECT Version FROM UpdateMessages WHERE Version = '";
        public const string s25 = "INSERT INTO UpdateMessages (Version, ShownCount, LastShown) VALUES ('";
        public const string s26 = "', 1, datetime('now', 'localtime'))";
        public const string s27 = "UPDATE UpdateMessages SET ShownCount = ShownCount + 1, LastShown = datetime('now', 'localtime') WHERE Version = '";

        // structure of a database
        public const string s28 = "SELECT name FROM sqlite_master WHERE type = 'table' ORDER BY name";
        public const string s29 = ": ";
        public const string s30 = "\r\n";
        public const string s31 = "ERROR BuildDBStructure: ";
        public const string s32 = "VACUUM";

        // SNData.db
        public const string s77 = "CREATE TABLE IF NOT EXISTS Settings (ID INTEGER PRIMARY KEY AUTOINCREMENT, Name TEXT UNIQUE, Value TEXT)";
        public const string s33 = "UpdateWrongFileVersion: checking the database";
        public const string s34 = "PRAGMA integrity_check";
        public const string s35 = "ERROR UpdateWrongFileVersion: ";
        // columns 0..2: ID, Name, Value
        public const string s36 = "SELECT ID, Name, Value FROM Settings WHERE Name = 'Server'";
        public const string s37 = "ERROR GetServerFromDatabase: ";
        public const string s38 = "UPDATE Settings SET Value = '";
        public const string s39 = "' WHERE Name = 'Server'";
        public const string s40 = "INSERT INTO Settings (Name, Value) VALUES ('Server', '";
        public const string s41 = "')";
        public const string s42 = "' WHERE Name = 'LoginServer'";
        public const string s43 = "INSERT INTO Settings (Name, Value) VALUES ('LoginServer', '";
        public const string s44 = "' WHERE Name = 'RelayServer'";
        public const string s45 = "INSERT INTO Settings (Name, Value) VALUES ('RelayServer', '";
        public const string s46 = "' WHERE Name = 'StoreAndForwardServer'";
        public const string s47 = "INSERT INTO Settings (Name, Value) VALUES ('StoreAndForwardServer', '";
        public const string s48 = "' WHERE Name = 'UpdateServer'";
        public const string s49 = "INSERT INTO Settings (Name, Value) VALUES ('UpdateServer', '";
        // the attachment URLs are built from the stored server
        public const string s50 = "UPDATE Settings SET Value = 'http://' || (SELECT Value FROM Settings WHERE Name = 'Server') || '/attachments/upload' WHERE Name = 'AttachmentUploadUrl'";
        public const string s51 = "INSERT INTO Settings (Name, Value) SELECT 'AttachmentUploadUrl', 'http://' || Value || '/attachments/upload' FROM Settings WHERE Name = 'Server'";
        public const string s52 = "UPDATE Settings SET Value = 'http://' || (SELECT Value FROM Settings WHERE Name = 'Server') || '/attachments/download' WHERE Name = 'AttachmentDownloadUrl'";
        public const string s53 = "INSERT INTO Settings (Name, Value) SELECT 'AttachmentDownloadUrl', 'http://' || Value || '/attachments/download' FROM Settings WHERE Name = 'Server'";
        public const string s54 = "UPDATE Settings SET Value = 'http://' || (SELECT Value FROM Settings WHERE Name = 'Server') || '/attachments/delete' WHERE Name = 'AttachmentDeleteUrl'";
        public const string s55 = "INSERT INTO Settings (Name, Value) SELECT 'AttachmentDeleteUrl', 'http://' || Value || '/attachments/delete' FROM Settings WHERE Name = 'Server'";
        public const string s56 = "' WHERE Name = 'StoreAndForwardPort'";
        public const string s57 = "INSERT INTO Settings (Name, Value) VALUES ('StoreAndForwardPort', '";
        public const string s58 = "ERROR SetServerInDatabase: ";
        public const string s59 = "UPDATE Settings SET Value = '0' WHERE Name = 'StoreAndForward'";
        public const string s60 = "ERROR DisableStoreAndForward: ";
        public const string s61 = "SELECT ID, Name, Value FROM Settings WHERE Name = 'VacuumCounter'";
        public const string s62 = "INSERT INTO Settings (Name, Value) VALUES ('VacuumCounter', '0')";
        public const string s63 = "' WHERE Name = 'VacuumCounter'";
        public const string s64 = "VACUUM";
        public const string s65 = "ERROR RebuildSQLiteDatabase: ";

        // statistics: keys of the table GetStatistics returns, then its two queries
        public const string s66 = "FSNetworks";
        public const string s67 = "OLNetworks";
        public const string s68 = "Networks";
        public const string s69 = "Folders";
        public const string s70 = "OnlineFiles";
        public const string s71 = "Members";
        public const string s72 = "SELECT COUNT(*) FROM Files";
        public const string s73 = "SELECT IFNULL(SUM(Size), 0) FROM Files";
        public const string s74 = "Files";
        public const string s75 = "Bytes";
    }
}
