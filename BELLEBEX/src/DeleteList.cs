namespace BELLEBEX
{
    using BELDADEX;
    using System;
    using System.Collections;
    using System.Collections.Specialized;
    using System.IO;

    public class DeleteList
    {
        private Hashtable pathsToRemove;
        private Hashtable failedPaths;

        public DeleteList()
        {
            this.pathsToRemove = new Hashtable();
            this.failedPaths = new Hashtable();
        }

        /// <summary>
        /// Deletes every queued file that still exists and reports successes to each network; files
        /// that could not be deleted become the new queue for the next call.
        /// </summary>
        public void Delete()
        {
            if (this.pathsToRemove != null)
            {
                if (this.pathsToRemove.Count > 0)
                {
                    // One list per known network, so a path whose stored network ID matches none
                    // of them makes the Add below throw.
                    Hashtable table = new Hashtable();
                    foreach (OLNetwork current in SyncInfo.Instance.OLNetworks)
                    {
                        table.Add(current.NetworkID, new StringCollection());
                    }
                    lock (this.pathsToRemove)
                    {
                        foreach (DictionaryEntry entry in this.pathsToRemove)
                        {
                            string str = entry.Key.ToString();
                            string key = entry.Value.ToString();
                            // Paths already gone are dropped from the queue without being reported
                            // to any network.
                            if (File.Exists(str))
                            {
                                if (BELVITOR.FileIO.DeleteFileComplete(str))
                                {
                                    SyncInfo.Instance.InfoLog.WriteTrace("+++" + str + "+++ Deleted", false);
                                    ((StringCollection) table[key]).Add(str);
                                }
                                else if (!this.failedPaths.Contains(str))
                                {
                                    this.failedPaths.Add(str, key);
                                }
                            }
                        }
                        // The queue is refilled inside the lock so callers locking the table never see
                        // a half-updated queue; it empties the queue on full success.
                        this.pathsToRemove.Clear();
                        foreach (DictionaryEntry failed in this.failedPaths)
                        {
                            this.pathsToRemove.Add(failed.Key, failed.Value);
                        }
                    }
                    // A fresh table is needed so the next call starts with no recorded failures.
                    this.failedPaths = new Hashtable();
                    foreach (OLNetwork network2 in SyncInfo.Instance.OLNetworks)
                    {
                        network2.HashDeleteFiles((StringCollection) table[network2.NetworkID]);
                    }
                }
            }
        }

        /// <summary>
        /// Callers add path-to-network-ID pairs here, and should lock the table while doing so
        /// because Delete rewrites it.
        /// </summary>
        public Hashtable PathsToRemove
        {
            get
            {
                return this.pathsToRemove;
            }
            set
            {
                this.pathsToRemove = value;
            }
        }
    }
}
