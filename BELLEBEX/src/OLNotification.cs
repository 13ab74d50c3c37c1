/*
 * Loads one notification text file into an object. The first line, lowercased, becomes the message
 * type. Later lines of the form "key:value" fill identifier and path fields, and each of those
 * lines is also concatenated into Text. The constructor assigns a new GUID, marks the notification
 * unprocessed and reads the file at once; RemoveNotificationFile later deletes it. FileCreated
 * comes from the file's creation time and is the key OLNotificationTimeComparer uses, so
 * OLNotificationCollection.Sort orders notifications by when their files were created.
 */
using System;
using System.IO;

namespace BELLEBEX
{
    public class OLNotification
    {
        // variables
        private string entryId;
        private string targetEntryId;
        private string recordId;
        /// <summary>
        /// Filled from either a "home_folder_id:" or a "home_directory" line; if both appear, the
        /// later line in the file wins.
        /// </summary>
        private string folderId;
        /// <summary>
        /// Filled from "parent_folder_id:" lines.
        /// </summary>
        private string targetFolderId;
        /// <summary>
        /// Filled from "target_folder_id:" lines.
        /// </summary>
        private string parentFolderId;
        private string networkId;
        private string messageType;
        private string filePath;
        private DateTime fileCreated;
        /// <summary>
        /// Generated anew for each instance, so two objects read from the same file get different
        /// values.
        /// </summary>
        private string guid;
        private string folderPath;
        private string entryType;
        private string specialEntryType;
        /// <summary>
        /// False after construction; only the Processed setter changes it.
        /// </summary>
        private bool processed;
        /// <summary>
        /// Collects the raw lines after the first, joined with no separator.
        /// </summary>
        private string entry = string.Empty;

        // constructor
        public OLNotification(string path)
        {
            // Set before reading, because ReadNotificationFile reads the file named by this field.
            this.filePath = path;
            this.guid = System.Guid.NewGuid().ToString();
            this.processed = false;
            this.ReadNotificationFile();
        }

        // function - read notification file into this object
        public void ReadNotificationFile()
        {
            // Resets these fields so that a missing or unreadable file leaves them empty rather
            // than null. messageType and fileCreated are not reset here and keep their earlier or
            // default values.
            this.entryId = string.Empty;
            this.targetEntryId = string.Empty;
            this.recordId = string.Empty;
            this.folderId = string.Empty;
            this.targetFolderId = string.Empty;
            this.networkId = string.Empty;
            this.folderPath = string.Empty;
            this.entryType = string.Empty;
            this.specialEntryType = string.Empty;
            
            if (File.Exists(this.filePath))
            {
                // Waits for the file to become readable, passing 5 to WaitForUnlockRead. On
                // failure the method returns with the fields still empty and nothing read.
                if (!BELVITOR.FileIO.WaitForUnlockRead(this.filePath,5))
                {
                    SyncInfo.Instance.InfoLog.WriteTrace("Nelze zpracovat: ", false);
                    return; // soubor se nepodarilo odemknout pro cteni
                }
            }
            else
            {
                SyncInfo.Instance.InfoLog.WriteTrace("Chyba - nenalezen soubor hlaseni: " + this.filePath, false);
                return;
            }

            System.IO.StreamReader fileReader = null;
            try
            {
                fileReader = BELVITOR.FileIO.OpenReadTextFileWithoutLockUnicode(this.filePath);
                // process file line by line
                this.messageType = fileReader.ReadLine().ToLower();

                // Peek returns -1 at the end of the stream, which ends the loop.
                while (fileReader.Peek() != -1)
                {
                    string readLine = fileReader.ReadLine();
                    // Lines are joined with no separator, so the lines "a" and "b" give Text "ab".
                    this.entry = this.entry + readLine;
                    // Lines of six characters or fewer are not parsed, though they still go into
                    // Text. For example, "path:a" (6 characters) leaves folderPath empty, while
                    // "path:ab" sets it to "ab".
                    if (readLine.Length > 6)
                    {
                        if (readLine.StartsWith("entry_id:"))
                        {
                            // Replace removes every occurrence of the key text in the line, not
                            // only the leading one.
                            this.entryId = readLine.Replace("entry_id:", string.Empty);
                        }
                        else if (readLine.StartsWith("target_entry_id:"))
                        {
                            this.targetEntryId = readLine.Replace("target_entry_id:", string.Empty);
                        }
                        else if (readLine.StartsWith("row_id:"))
                        {
                            this.recordId = readLine.Replace("row_id:", string.Empty);
                        }
                        else if (readLine.StartsWith("home_folder_id:"))
                        {
                            this.folderId = readLine.Replace("home_folder_id:", string.Empty);
                        }
                        else if (readLine.StartsWith("home_directory"))
                        {
                            // The test has no colon but the removal includes one, so
                            // "home_directory:X" yields "X".
                            this.folderId = readLine.Replace("home_directory:", string.Empty);
                        }
                        else if (readLine.StartsWith("network_id:"))
                        {
                            this.networkId = readLine.Replace("network_id:", string.Empty);
                        }
                        else if (readLine.StartsWith("parent_folder_id:"))
                        {
                            this.targetFolderId = readLine.Replace("parent_folder_id:", string.Empty);
                        }
                        else if (readLine.StartsWith("db_path:"))
                        {
                            this.folderPath = readLine.Replace("db_path:", string.Empty);
                        }
                        else if (readLine.StartsWith("path:"))
                        {
                            // Both "db_path:" and "path:" write folderPath; the later line wins.
                            this.folderPath = readLine.Replace("path:", string.Empty);
                        }
                        else if (readLine.StartsWith("target_folder_id:"))
                        {
                            this.parentFolderId = readLine.Replace("target_folder_id:", string.Empty);
                        }
                        else if (readLine.StartsWith("entry_type:"))
                        {
                            this.entryType = readLine.Replace("entry_type:", string.Empty);
                        }
                        else if (readLine.StartsWith("special:") || readLine.StartsWith("special_entry_type:"))
                        {
                            // Keeps the whole line with its key, so "special:x" is stored as
                            // "special:x".
                            this.specialEntryType = readLine;
                        }
                    }
                }

                //get file created time
                this.fileCreated = File.GetCreationTime(this.filePath);
            }
            catch (Exception e)
            {
                // Any read or parse error is only logged. Fields set before the error keep their
                // values, and fileCreated is left as it was.
                SyncInfo.Instance.InfoLog.Write("Chyba pri cteni notifikace: " + e.ToString(), true);
            }
            finally
            {
                if (fileReader != null)
                {
                    // Closing in finally releases the file even when parsing throws.
                    fileReader.Close();
                }
            }

            return;
        }

        // remove notification file from the file system
        public void RemoveNotificationFile()
        {
            while (true)
            {
                if (File.Exists(this.filePath))
                {
                    // Deletes through BELVITOR.FileIO.DeleteFileComplete, and only when the file
                    // still exists.
                    bool result = BELVITOR.FileIO.DeleteFileComplete(this.filePath);
                }

                return;
            }
        }

        // properties
        public string EntryId
        {
            get
            {
                while (true)
                {
                    return this.entryId;
                }
            }
            set 
            {
                while (true)
                {
                    this.entryId = value;

                    return;
                }
            }
        }

        public string TargetEntryId
        {
            get
            {
                while (true)
                {
                    return this.targetEntryId;
                }
            }
            set
            {
                while (true)
                {
                    this.targetEntryId = value;

                    return;
                }
            }
        }

        public string RecordId
        {
            get
            {
                while (true)
                {
                    return this.recordId;
                }
            }
            set
            {
                while (true)
                {
                    this.recordId = value;

                    return;
                }
            }
        }

        public string FolderId
        {
            get
            {
                while (true)
                {
                    return this.folderId;
                }
            }
            set
            {
                while (true)
                {
                    this.folderId = value;

                    return;
                }
            }
        }

        public string FolderPath
        {
            get
            {
                while (true)
                {
                    // Taken from a "db_path:" or "path:" line; empty when neither appeared.
                    return this.folderPath;
                }
            }
        }

        public string Text
        {
            get
            {
                while (true)
                {
                    // Holds every line after the first, including lines too short to parse.
                    return this.entry;
                }
            }
        }

        public string TargetFolderId
        {
            get
            {
                while (true)
                {
                    return this.targetFolderId;
                }
            }
            set
            {
                while (true)
                {
                    this.targetFolderId = value;

                    return;
                }
            }
        }

        public string ParentFolderId
        {
            get
            {
                while (true)
                {
                    return this.parentFolderId;
                }
            }
            set
            {
                while (true)
                {
                    this.parentFolderId = value;

                    return;
                }
            }
        }

        public string NetworkId
        {
            get
            {
                // Read-only; set only from a "network_id:" line during reading.
                return this.networkId;
            }
        }

        public string MessageType
        {
            get
            {
                while (true)
                {
                    return this.messageType;
                }
            }
            set
            {
                while (true)
                {
                    this.messageType = value;

                    return;
                }
            }
        }

        public string FilePath
        {
            get
            {
                while (true)
                {
                    return this.filePath;
                }
            }
        }

        public DateTime FileCreated
        {
            get
            {
                while (true)
                {
                    // Local creation time, set only when the read gets past parsing. Otherwise it
                    // stays DateTime.MinValue, and such notifications sort first under
                    // OLNotificationTimeComparer.
                    return this.fileCreated;
                }
            }
        }

        public string Guid
        {
            get
            {
                return this.guid;
            }
        }

        public string EntryType
        {
            get
            {
                return this.entryType;
            }
        }

        public string SpecialEntryType
        {
            get
            {
                return this.specialEntryType;
            }
        }

        public bool Processed
        {
            get
            {
                while (true)
                {
                    return this.processed;
                }
            }
            set
            {
                while (true)
                {
                    this.processed = value;

                    return;
                }
            }
        }
    }
}
