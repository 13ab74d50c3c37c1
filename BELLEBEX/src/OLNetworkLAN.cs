/*
 * Mirrors a shared LAN folder into a per-network local folder, and keeps a saved table of file
 * operations made while the LAN folder cannot be written. The constructor builds the local folder
 * under a "$networks_local" sibling of NetworkPrivateFilesPath and loads the per-network table
 * file. HashFileOperation records operations into that table. SynchronizePaths copies new or newer
 * LAN files down and deletes local files the LAN lacks. IsLANAvailable decides whether syncing and
 * teardown act at all. When the instance Remove runs while the LAN is unavailable, it saves the
 * pending table with LAN-folder keys, which the static Remove, called for example from
 * CheckForDeleted, later replays against the LAN folder.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.IO;

namespace BELLEBEX
{
    public partial class OLNetworkLAN
    {
        /// <summary>
        /// Local mirror folder for this network. When set, it ends with a directory separator so a
        /// bare file name can be appended. It is emptied when the folder cannot be created.
        /// </summary>
        private string localNetFolderPath = String.Empty;
        /// <summary>
        /// Shared LAN folder exactly as passed in. Paths are formed by appending a bare file name
        /// to it, here and in the static Remove, so it needs a trailing separator for those paths
        /// to fall inside the folder.
        /// </summary>
        private string lanNetFolderPath = String.Empty;
        /// <summary>
        /// File holding the pending-operation table. HashFileOperation writes it with string keys,
        /// the offline branch of Remove rewrites it with array keys, and the static Remove finds it
        /// again by rebuilding the same name from the network ID.
        /// </summary>
        private string networkIDPath = String.Empty;
        /// <summary>
        /// Built in the constructor from the same parts as networkIDPath, so both fields name one
        /// file.
        /// </summary>
        private string hashIDPath;
        private Hashtable netChangesHashPre;  // hashtable with file name keys and FileOperation values, it contains changes that have been locally made while LAN is unavailable
        /// <summary>
        /// Loaded from hashIDPath in the constructor and emptied at the start of each
        /// SynchronizePaths call.
        /// </summary>
        private Hashtable netChangesHashAdd;
        
        
        /// <summary>
        /// Builds the local folder path and loads both tables; a missing table file yields an empty
        /// table. If the folder cannot be created, this is logged and LocalFolderPath is left
        /// empty. Callers can use IsValid to learn whether the local folder exists.
        /// </summary>
        public OLNetworkLAN(string netFolder, string networkID)
        {
            this.lanNetFolderPath = netFolder;
            string oldHashPath = SyncInfo.Instance.NetworkPrivateFilesPath;
            // Example: NetworkPrivateFilesPath "C:\data\priv" is cut after its last separator to
            // "C:\data\", giving "C:\data\$networks_local". With no separator, LastIndexOf returns
            // -1, the +1 makes it 0, and the result is the relative "$networks_local".
            // CheckForDeleted and CheckForLANNetwork derive the same root the same way.
            this.localNetFolderPath = oldHashPath.Substring(0, oldHashPath.LastIndexOf(Path.DirectorySeparatorChar) + 1) + "$networks_local";
            // Appends the ID and a trailing separator, so ID "7" gives
            // "C:\data\$networks_local\7\". SynchronizePaths relies on that separator when it
            // appends file names.
            this.localNetFolderPath = this.localNetFolderPath + Path.DirectorySeparatorChar + networkID + Path.DirectorySeparatorChar;
            // Because of short-circuiting, CreateDirectory runs only when the folder is missing,
            // and the error branch runs only when that attempt returns false.
            if (!Directory.Exists(this.localNetFolderPath) && !BELVITOR.FileIO.CreateDirectory(this.localNetFolderPath))
            {
                SyncInfo.Instance.InfoLog.Write("Chyba pri vytvoreni lokalni slozky site: " + this.localNetFolderPath, true);
                this.localNetFolderPath = String.Empty;
            }
            // Same "network_<id>_local.ole" name inside NetworkPrivateFilesPath that the static
            // Remove rebuilds, so both sides meet on one file.
            this.networkIDPath = SyncInfo.Instance.NetworkPrivateFilesPath + Path.DirectorySeparatorChar + "network_" + networkID + "_local.ole";
            if (File.Exists(networkIDPath))
            {
                // The table saved by HashFileOperation has file-name string keys and FileOperation
                // values.
                this.netChangesHashPre = BELVITOR.FileIO.LoadHashtable(this.networkIDPath);
            }
            else
            {
                this.netChangesHashPre = new Hashtable();
            }

            this.hashIDPath = SyncInfo.Instance.NetworkPrivateFilesPath + Path.DirectorySeparatorChar + "network_" + networkID + "_local.ole";
            if (File.Exists(hashIDPath))
            {
                this.netChangesHashAdd = BELVITOR.FileIO.LoadHashtable(this.hashIDPath);
            }
            else
            {
                this.netChangesHashAdd = new Hashtable();
            }
        }

        /// <summary>
        /// Tears down this network's local state. When the LAN folder is not writable, nothing is
        /// deleted: the pending operations are re-keyed and saved so they can be replayed later.
        /// Otherwise the local folder, the table file and the hashIDPath file are deleted in that
        /// order. Any delete failure is logged and rethrown, so the later deletions are skipped.
        /// </summary>
        public void Remove()
        {
            while (true)
            {
                if (!this.IsLANAvailable())
                {
                    SyncInfo.Instance.InfoLog.WriteTrace("LAN sitovani neaktivni, nema se smazat.", false);                    
                    // Each key becomes a two-element array {file name key, LAN folder}. The static
                    // Remove treats element 0 as the source and builds the target as element 1
                    // plus the source's file name: a key "x\a.txt" with LAN folder "D:\lan\" gives
                    // the target "D:\lan\a.txt".
                    Hashtable hashNew = new Hashtable();

                    foreach (DictionaryEntry de in this.netChangesHashPre)
                    {
                        string key = (string)de.Key;
                        FileOperation op = (FileOperation)de.Value;
                        string[] newKey = new string[] { key, this.lanNetFolderPath };
                        hashNew.Add(newKey, op);
                    }

                    // Overwrites the same file HashFileOperation writes, so from here on it holds
                    // only array-keyed entries.
                    BELVITOR.FileIO.SaveHashtable(hashNew, this.networkIDPath);

                    return;
                }

                if (Directory.Exists(this.localNetFolderPath))
                {
                    try
                    {
                        // A recursive delete removes every file and subfolder of the mirror.
                        Directory.Delete(this.localNetFolderPath, true);

                        SyncInfo.Instance.InfoLog.WriteTrace("Smazana lokalni slozka site.", false);                        
                    }
                    catch (Exception e)
                    {
                        SyncInfo.Instance.InfoLog.Write("Chyba pri mazani lokalni slozky site.", true);
                        throw e;
                    }
                }
                
                if (File.Exists(this.networkIDPath))
                {
                    try
                    {
                        File.Delete(this.networkIDPath);
                        SyncInfo.Instance.InfoLog.WriteTrace("Smazan soubor hashTable.", false);

                    }
                    catch (Exception e)
                    {
                        SyncInfo.Instance.InfoLog.Write("Chyba pri mazani souboru s hashTable.", true);
                        throw e;
                    }
                }

                if (File.Exists(this.hashIDPath))
                {
                    try
                    {
                        File.Delete(this.hashIDPath);
                        SyncInfo.Instance.InfoLog.WriteTrace("Smazan soubor neaktualizované verze souborů v LAN síti.", false);

                    }
                    catch (Exception e)
                    {
                        SyncInfo.Instance.InfoLog.Write("Chyba pri mazani souboru neaktualizovaných verzí souborů v LAN síti.", true);
                        throw e;
                    }
                }

                return;
            }
        }

        /// <summary>
        /// Mirrors the top level of the LAN folder into the local folder. It returns false on a
        /// listing error, a failed overwrite or a failed local delete. It returns true when every
        /// step passes, and also when the LAN folder is not writable, in which case no file is
        /// touched. Example: LAN holds a.txt (newer) and b.txt, local holds a.txt and c.txt; a.txt
        /// is overwritten, b.txt is copied and c.txt is deleted.
        /// </summary>
        public bool SynchronizePaths()
        {
            while (true)
            {
                // Cleared on every call, even when the LAN check below fails.
                this.netChangesHashAdd.Clear();

                if (this.IsLANAvailable())
                {
                    string[] localFiles = null, lanFiles = null;
                    StringCollection localCollection = new StringCollection();

                    // get folder files
                    try
                    {
                        // GetFiles without a SearchOption lists only the folder's top level, so
                        // subfolders are neither copied nor deleted.
                        localFiles = Directory.GetFiles(this.localNetFolderPath, "*");
                        if (localFiles.Length != 0)
                        {
                            localCollection.AddRange(localFiles);
                        }
                        localFiles = Directory.GetFiles(this.localNetFolderPath, "*");
                        if (localFiles.Length != 0)
                        {
                            localCollection.AddRange(localFiles);
                        }
                        localFiles = Directory.GetFiles(this.localNetFolderPath, "*.*");
                        if (localFiles.Length != 0)
                        {
                            localCollection.AddRange(localFiles);
                        }
                        localFiles = Directory.GetFiles(this.localNetFolderPath, ".*");
                        if (localFiles.Length != 0)
                        {
                            localCollection.AddRange(localFiles);
                        }
                        if (localCollection.Count > 0)
                        {
                            // When nothing was collected, localFiles keeps the empty array from
                            // the last GetFiles call, which the length checks below treat as no
                            // files.
                            localFiles = new string[localCollection.Count];
                            localCollection.CopyTo(localFiles, 0);
                        }
                        localCollection.Clear();

                        lanFiles = Directory.GetFiles(this.lanNetFolderPath, "*");
                        if (lanFiles.Length != 0)
                        {
                            localCollection.AddRange(lanFiles);
                        }
                        lanFiles = Directory.GetFiles(this.lanNetFolderPath, "*");
                        if (lanFiles.Length != 0)
                        {
                            localCollection.AddRange(lanFiles);
                        }
                        lanFiles = Directory.GetFiles(this.lanNetFolderPath, "*.*");
                        if (lanFiles.Length != 0)
                        {
                            localCollection.AddRange(lanFiles);
                        }
                        lanFiles = Directory.GetFiles(this.lanNetFolderPath, ".*");
                        if (lanFiles.Length != 0)
                        {
                            localCollection.AddRange(lanFiles);
                        }
                        if (localCollection.Count > 0)
                        {
                            lanFiles = new string[localCollection.Count];
                            localCollection.CopyTo(lanFiles, 0);
                        }
                    }
                    catch (Exception e)
                    {
                        // Any listing failure, such as a missing folder, ends the sync before
                        // anything is copied or deleted.
                        SyncInfo.Instance.InfoLog.Write("Chyba pri ziskavani souboru ze slozky.\n" + e.ToString(), true);
                        return false;
                    }

                    StringCollection localCollectionOfFiles = new StringCollection();
                    if (localFiles != null && localFiles.Length != 0)
                    {
                        localCollectionOfFiles.AddRange(localFiles);
                    }
                    StringCollection lanCollectionOfFiles = new StringCollection();
                    if (lanFiles != null && lanFiles.Length != 0)
                    {
                        lanCollectionOfFiles.AddRange(lanFiles);
                    }
                    
                    StringCollection changesToJabberHub = new StringCollection();

                    foreach (string s in lanCollectionOfFiles) // nove nebo modifikovane soubory
                    {
                        // Matching below is an exact, case-sensitive string comparison. It works
                        // because GetFiles prefixes each result with the folder string it was
                        // given, so the same prefix plus the file name reproduces the listed path.
                        string newLocal = this.localNetFolderPath + Path.GetFileName(s);
                        string sLocal = s;
                        
                        if (!localCollectionOfFiles.Contains(newLocal)) // kontrola nad novymi soubory, prekopirovat do local
                        {
                            try
                            {
                                // Copies without overwriting. A failure is logged and only this
                                // file is skipped; it then has no local copy, so the delete pass
                                // below does not see it.
                                File.Copy(sLocal, newLocal);
                            }
                            catch (Exception e)
                            {
                                SyncInfo.Instance.InfoLog.Write("Chyba pri prekopirovavani z LAN slozky.\n" + e.ToString(), true);
                                continue;
                            }
                        }
                        else // kontrola nad modifikovanymi soubory
                        {
                            try
                            {
                                // Compares UTC write times and replaces the local copy only when
                                // the LAN file is strictly newer; an equal or older LAN time
                                // leaves the local file as it is.
                                DateTime localTime = File.GetLastWriteTimeUtc(newLocal);
                                DateTime lanTime = File.GetLastWriteTimeUtc(sLocal);
                                if (lanTime.CompareTo(localTime) > 0)
                                {
                                    try
                                    {
                                        // A local file that cannot be overwritten ends the whole
                                        // sync with false, leaving later LAN files unprocessed and
                                        // the delete pass unrun.
                                        File.Copy(sLocal, newLocal, true);
                                    }
                                    catch
                                    {
                                        SyncInfo.Instance.InfoLog.Write("Neni mozne prepsat lokalni verzi souboru, pravdepodobne je zamceny jinou aplikaci.", true);
                                        return false;
                                    }
                                }
                            }
                            catch
                            {                                
                                changesToJabberHub.Add(s); // vychylka v LAN adresari - neprovadet smazani
                            }
                        }
                    }

                    foreach (string s in changesToJabberHub) // vychylky v LAN adresari - kontrola datumu zmeny
                    {
                        lanCollectionOfFiles.Remove(s);
                    }

                    // Deletes each local file whose name has no match in the LAN list, so any file
                    // present only locally is removed.
                    foreach (string s in localCollectionOfFiles)
                    {
                        string newLAN = this.lanNetFolderPath + Path.GetFileName(s);
                        if (!lanCollectionOfFiles.Contains(newLAN))
                        {
                            try
                            {
                                File.Delete(s);
                            }
                            catch
                            {
                                SyncInfo.Instance.InfoLog.Write("Chyba pri mazani z lokalni slozky.", true);
                                // The first failed delete returns false and leaves the remaining
                                // local files unchecked.
                                return false;
                            }
                        }
                    }
                }

                // Also reached when the LAN folder is unavailable, so true alone does not mean a
                // sync happened.
                return true;
            }
        }

        /// <summary>
        /// Keeps only the latest operation for each file. An existing entry is removed first
        /// because Hashtable.Add throws on a duplicate key, so recording change and then delete for
        /// one file leaves only delete. The whole table is saved after every call.
        /// </summary>
        public void HashFileOperation(FileOperation op, string fileName)
        {
            while (true)
            {
                Hashtable ht = this.netChangesHashPre;
                if (ht.ContainsKey(fileName))
                {
                    this.netChangesHashPre.Remove(fileName);
                }
                this.netChangesHashPre.Add(fileName, op);
                BELVITOR.FileIO.SaveHashtable(netChangesHashPre, this.networkIDPath);

                return;
            }
        }

        /// <summary>
        /// True only when the local mirror folder exists on disk at the time of the call.
        /// </summary>
        public bool IsValid()
        {
            while (true)
            {
                if (Directory.Exists(this.localNetFolderPath))
                {
                    return true;
                }

                return false;
            }            
        }

        /// <summary>
        /// Cleans up mirrors of networks no longer listed. Each subfolder of "$networks_local"
        /// whose name is not in netIDs has its pending operations replayed by Remove(id), and the
        /// folder is deleted only when that returns true. Names are compared exactly and
        /// case-sensitively, and nothing happens when the root folder is absent.
        /// </summary>
        public static void CheckForDeleted(StringCollection netIDs)
        {
            string oldHashPath = SyncInfo.Instance.NetworkPrivateFilesPath;
            string hashPath = oldHashPath.Substring(0, oldHashPath.LastIndexOf(Path.DirectorySeparatorChar) + 1) + "$networks_local";

            if(!Directory.Exists(hashPath))
            {
                return;
            }
            
            string[] dirs = Directory.GetDirectories(hashPath);

            foreach (string s in dirs)
            {
                string id = Path.GetFileName(s);
                if (!netIDs.Contains(id))
                {
                    if (OLNetworkLAN.Remove(id)) 
                    {
                        // An exception from this delete reaches the caller and stops the scan of
                        // the remaining folders.
                        Directory.Delete(s, true); // delete folder with empty hashtable   
                    }
                    
                }
            }
        }

        //static methods
        public static bool Remove(string networkID)
        {
            // Replays the table that an offline instance Remove saved. It returns true when
            // nothing is left pending: either no file exists, or every entry was handled and the
            // file is deleted. Keys must be string arrays {source path, LAN folder}; an entry that
            // fails the cast is logged and stays in the table.
            string filePath = SyncInfo.Instance.NetworkPrivateFilesPath + Path.DirectorySeparatorChar + "network_" + networkID + "_local.ole";

            if (File.Exists(filePath))
            {
                Hashtable ht = BELVITOR.FileIO.LoadHashtable(filePath);
                Hashtable htRemove = new Hashtable();

                string[] files = null;
                FileOperation fileOp = FileOperation.none;

                // Array keys are compared by reference, so ht.Remove below finds an entry only
                // through the same array instance taken from ht, which is what htRemove stores.
                foreach (DictionaryEntry de in ht)
                {
                    try
                    {
                        files = (string[])de.Key;
                        fileOp = (FileOperation)de.Value;
                    }
                    catch
                    {
                        SyncInfo.Instance.InfoLog.Write("Neplatny zaznam v hashTable pri mazani LAN site", true);
                        continue;
                    }

                    // change and undefined copy the source over the LAN file named by element 1
                    // plus the source's file name. A missing source is only logged, and the entry
                    // still counts as handled.
                    if (fileOp == FileOperation.change || fileOp == FileOperation.undefined)
                    {
                        string oldPath = files[0];
                        string newPath = files[1] + Path.GetFileName(oldPath);
                        try
                        {
                            if (!File.Exists(oldPath))
                            {
                                SyncInfo.Instance.InfoLog.Write("OLNetworkLAN <microsoft>operation remove file</microsoft> <microsoft>microsoft-net-traffic</microsoft> soubor local nenalezen " + oldPath, false);
                            }
                            else
                            {
                                File.Copy(oldPath, newPath, true);
                            }

                            htRemove.Add(files, fileOp);
                            // Skips the delete and deleteDirectory checks, which this operation
                            // cannot match.
                            continue;
                        }
                        catch
                        {
                            SyncInfo.Instance.InfoLog.Write("Chyba pri kopirovani souboru z local pri mazani LAN site", true);

                            // At the first failure, entries already handled are dropped from ht
                            // and the method returns false at once, so the rest of the table is
                            // not visited.
                            foreach (DictionaryEntry removed in htRemove)
                            {
                                ht.Remove(removed.Key);
                            }
              
                            return false;
                        }
                   
                    }
                
                    if (fileOp == FileOperation.delete)
                    {
                        // delete removes the LAN file of that name. A missing target is logged and
                        // still counts as handled.
                        string pathToDelete = files[1] + Path.GetFileName(files[0]);
                        try
                        {
                            if (File.Exists(pathToDelete))
                            {
                                File.Delete(pathToDelete);
                            }
                            else
                            {
                                SyncInfo.Instance.InfoLog.Write("OLNetworkLAN <microsoft>operation remove file</microsoft> soubor " + pathToDelete + " neexistuje pro smazani", false);
                            }

                            htRemove.Add(files, fileOp);
                        }
                        catch
                        {
                            SyncInfo.Instance.InfoLog.Write("Chyba pri mazani souboru pri mazani LAN site", true);

                            foreach (DictionaryEntry removed in htRemove)
                            {
                                ht.Remove(removed.Key);
                            }
                            
                            return false;
                        }
                    }

                    if (fileOp == FileOperation.deleteDirectory)
                    {
                        // deleteDirectory removes the LAN folder of that name recursively; a
                        // missing folder is logged and still counts as handled.
                        string folderToDelete = files[1] + Path.GetFileName(files[0]);
                        try
                        {
                            if (Directory.Exists(folderToDelete))
                            {
                                Directory.Delete(folderToDelete, true);
                                
                            }
                            else
                            {
                                SyncInfo.Instance.InfoLog.Write("Adresar " + folderToDelete + " neexistuje pro smazani", false);
                            }

                            htRemove.Add(files, fileOp);
                        }
                        catch
                        {
                            SyncInfo.Instance.InfoLog.Write("Chyba pri mazani adresare pri mazani LAN site", true);

                            foreach (DictionaryEntry removed in htRemove)
                            {
                                ht.Remove(removed.Key);
                            }

                            return false;
                        }
                    }               
                }

                // vymazat reseni konfliktu   
                foreach (DictionaryEntry key in htRemove)
                {
                    // Entries are removed only after the loop, because a Hashtable cannot be
                    // changed while it is being enumerated.
                    ht.Remove(key.Key);
                }

                // Only change, undefined, delete and deleteDirectory are acted on, so entries with
                // any other FileOperation value, or with bad keys, remain. For example, three
                // entries with two handled leave one entry, which is saved, and the method returns
                // false.
                if (ht.Count == 0)
                {
                    File.Delete(filePath);

                    return true;
                }

                BELVITOR.FileIO.SaveHashtable(ht, filePath);

                return false;
            }

            // No table file means nothing is pending, so cleanup of the folder may go ahead.
            return true;
        }

        /// <summary>
        /// True when the local mirror folder for networkID exists under the same "$networks_local"
        /// root the constructor uses. It checks neither the table file nor the LAN folder.
        /// </summary>
        public static bool CheckForLANNetwork(string networkID)
        {
            string oldHashPath = SyncInfo.Instance.NetworkPrivateFilesPath;
            string networkIDPath = oldHashPath.Substring(0, oldHashPath.LastIndexOf(Path.DirectorySeparatorChar) + 1) + "$networks_local" + Path.DirectorySeparatorChar + networkID + Path.DirectorySeparatorChar;

            if (!Directory.Exists(networkIDPath))
            {
                return false;
            }

            return true;            
        }

        //properties
        public string LocalFolderPath
        {
            get 
            {
                while (true)
                {
                    // Empty when the constructor could not create the folder; otherwise it ends
                    // with a separator.
                    return this.localNetFolderPath;
                }
            }            
        }

        public string LANFolderPath
        {
            get
            {
                while (true)
                {
                    // Returned exactly as passed to the constructor.
                    return this.lanNetFolderPath;
                }
            }
        }

        #region private methods

        private bool IsLANAvailable()
        {
            while (true)
            {
                // Passes the LAN folder, a file name made of this peer's ID plus ".olock", and the
                // info log to BELVITOR.FileIO.CheckWriteAccessToFolder. SynchronizePaths and
                // Remove both branch on the result.
                return BELVITOR.FileIO.CheckWriteAccessToFolder(this.lanNetFolderPath, SyncInfo.Instance.ThisPeer.PeerID + ".olock", SyncInfo.Instance.InfoLog);
            }
        }

        #endregion
    }
}
