/*
 * Collects refused file operations and refused Outlook operations as two separate
 * first-in-first-out lists, and undoes refused file operations on request. Producers append
 * through the Add methods, and consumers drain through GetNext or GetFileOperationsOfType after an
 * ExistsFor check. Every add and every removal locks the list it touches, so threads can share one
 * instance. UndoFileOperation does not touch the lists: it takes the entry as a parameter, so
 * draining and undoing are separate steps.
 */
using System;
using System.Collections;
using System.IO;

using BELVITOR;
using BELDADEX;

namespace BELLEBEX
{
    /// <summary>
    /// List that stores all denied operations.
    /// </summary>
    public class UnpermittedOperationQueue
    {
        /// <summary>
        /// Holds UnpermittedFileOperation items in arrival order; the list object itself is the
        /// lock for every add and removal.
        /// </summary>
        private ArrayList fileOperations;
        /// <summary>
        /// Holds UnpermittedOutlookOperation items, locked the same way as fileOperations but
        /// independently, so file and Outlook traffic never block each other.
        /// </summary>
        private ArrayList outlookOperations;

        /// <summary>
        /// Default-Constructor.
        /// </summary>
        public UnpermittedOperationQueue()
        {
            // Both lists exist from construction on and are never reassigned, so the lock targets
            // are never null or replaced.
            this.fileOperations = new ArrayList();
            this.outlookOperations = new ArrayList();
        }
        /// <summary>
        /// Adds a new operation.
        /// </summary>
        public void AddOutlookOperation(OutlookOperation type, string name, string folder)
        {
            UnpermittedOutlookOperation unpermittedOperation = new UnpermittedOutlookOperation(type, name, folder);

            // Adding takes the same lock as the readers, so an add never overlaps a dequeue on
            // another thread.
            lock (this.outlookOperations)
            {
                this.outlookOperations.Add(unpermittedOperation);
            }
        }

        /// <summary>
        /// Adds a new operation.
        /// </summary>
        [CLSCompliant(false)]
        public void AddFileOperation(SyncFileOperation type, string folder,
                                string fName, string fullFName, ulong tID)
        {
            // The CLSCompliant(false) attribute on this method is needed because tID is a ulong,
            // which is not a CLS type.
            UnpermittedFileOperation unpermittedOperation;

            unpermittedOperation = new UnpermittedFileOperation(type, folder, fName, fullFName, tID);

            lock (this.fileOperations)
            {
                this.fileOperations.Add(unpermittedOperation);
            }
        }

        /// <summary>
        /// Returns and then removes the next operation.
        /// </summary>
        public UnpermittedOutlookOperation GetNextOutlookOperation()
        {
            UnpermittedOutlookOperation operation = null;
            // Trace pairs use @ on entry and # on exit; both are written outside the lock, so
            // logging does not happen while the list is held.
            SyncInfo.Instance.InfoLog.WriteTrace("@UnpermittedOperationQueue.GetNextOutlookOperation()", false);
            lock (this.outlookOperations)
            {
                // An empty queue yields null rather than an exception, so callers must check the
                // result.
                if (this.outlookOperations.Count > 0)
                {
                    operation = (UnpermittedOutlookOperation)this.outlookOperations[0];
                    // Taking index 0 and then removing it gives FIFO order: the oldest refused
                    // operation comes out first.
                    this.outlookOperations.RemoveAt(0);
                }
            }
            SyncInfo.Instance.InfoLog.WriteTrace("#UnpermittedOperationQueue.GetNextOutlookOperation()", false);

            return operation;
        }

        /// <summary>
        /// Returns and then removes the next operation.
        /// </summary>
        public UnpermittedFileOperation GetNextFileOperation()
        {
            UnpermittedFileOperation operation = null;
            SyncInfo.Instance.InfoLog.WriteTrace("@UnpermittedOperationQueue.GetNextFileOperation()", false);

            lock (this.fileOperations)
            {
                if (this.fileOperations.Count > 0)
                {
                    operation = (UnpermittedFileOperation)this.fileOperations[0];
                    this.fileOperations.RemoveAt(0);
                }
            }
            SyncInfo.Instance.InfoLog.WriteTrace("#UnpermittedOperationQueue.GetNextFileOperation()", false);

            return operation;
        }

        /// <summary>
        /// Returns if an operation exists.
        /// </summary>
        public bool ExistsForOutlook()
        {
            // Count is read without the lock, so another thread may add or remove right after; a
            // following GetNext can still return null.
            if (this.outlookOperations.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns if an operation exists.
        /// </summary>
        public bool ExistsForFiles()
        {
            // Same unlocked Count check as ExistsForOutlook, applied to the file list.
            if (this.fileOperations.Count == 0)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns all operations of the given type as ArrayList.
        /// </summary>
        public ArrayList GetFileOperationsOfType(SyncFileOperation type)
        {
            ArrayList newList = new ArrayList();

            //### FIND ALL TYPES
            lock (this.fileOperations)
            {
                // The index advances only when nothing was removed, because RemoveAt shifts the
                // next item into slot i. Example: [CREATE, DELETE, CREATE] with type CREATE: at
                // i=0 CREATE matches and the list becomes [DELETE, CREATE]; at i=0 DELETE does not
                // match, so i becomes 1; at i=1 CREATE matches and the list becomes [DELETE]; both
                // CREATE items are returned in their original order.
                for (int i = 0; i < this.fileOperations.Count; )
                {
                    UnpermittedFileOperation unpermittedOp = (UnpermittedFileOperation)this.fileOperations[i];
                    if (unpermittedOp.Type == type)
                    {
                        newList.Add(unpermittedOp);
                        this.fileOperations.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }

            return newList;
        }

        /// <summary>
        /// Undoes a NotFile-Operation.
        /// </summary>
        public ErrorIO.ID UndoFileOperation(UnpermittedFileOperation operation)
        {
            // Only the CREATE branch can change this value; every other failure is logged and
            // swallowed, so NO_ERROR does not prove the undo succeeded. Types without a case
            // return NO_ERROR untouched.
            ErrorIO.ID result = ErrorIO.ID.NO_ERROR;
            SyncInfo.Instance.InfoLog.WriteTrace("@UnpermittedOperationQueue.UndoFileOperation() -  Type: " + operation.Type.ToString() + " - File: " + operation.FullFilename, false);

            switch (operation.Type)
            {
                case SyncFileOperation.CREATE:
                    try
                    {
                        // errorCode stays NO_ERROR when nothing was recycled, so the log below
                        // only fires for a failed recycle-bin move.
                        int errorCode = (int)ErrorIO.ID.NO_ERROR;
                        bool locked = false;
                        if (File.Exists(operation.FullFilename))
                        {
                            // When FileIO.CheckForUnlockWrite fails, a set read-only flag is
                            // treated as the possible cause and cleared before a second check.
                            if (!FileIO.CheckForUnlockWrite(operation.FullFilename))
                            {
                                locked = true;
                                SyncInfo.Instance.InfoLog.Write("   UnpermittedOperationQueue.UndoFileOperation() - File '" + operation.FullFilename + "' is locked", false);
                                if ((File.GetAttributes(operation.FullFilename) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                                {
                                    SyncInfo.Instance.InfoLog.Write("Entferne ReadOnly", false);
                                    // XOR clears only the ReadOnly bit here, because this branch
                                    // runs only when that bit is set; if the second check still
                                    // fails, the flag stays cleared.
                                    File.SetAttributes(operation.FullFilename, File.GetAttributes(operation.FullFilename) ^ FileAttributes.ReadOnly);
                                    if (!FileIO.CheckForUnlockWrite(operation.FullFilename))
                                    {
                                        result = ErrorIO.ID.FILE_IS_LOCKED;
                                    }
                                    else
                                    {
                                        locked = false;
                                    }
                                }
                                else
                                {
                                    result = ErrorIO.ID.FILE_IS_LOCKED;
                                }
                            }

                            // A locked file is left in place and reported as FILE_IS_LOCKED
                            // instead of being sent to the recycle bin.
                            if (!locked)
                            {
                                errorCode = FileIO.MoveFileToRecycleBin(operation.FullFilename);
                            }
                        }
                        else if (Directory.Exists(operation.FullFilename))
                        {
                            // A created directory is recycled only when
                            // FileIO.ExistsFileInDirectory reports false; otherwise it is kept and
                            // no error is reported.
                            if (!FileIO.ExistsFileInDirectory(operation.FullFilename))
                            {
                                errorCode = FileIO.MoveFileToRecycleBin(operation.FullFilename);
                            }
                        }

                        if (errorCode != (int)ErrorIO.ID.NO_ERROR)
                        {
                            SyncInfo.Instance.InfoLog.Write("   UnpermittedOperationQueue.UndoFileOperation() - Error deleting file '" + operation.FullFilename + "' - Error: " + errorCode.ToString(), false);
                        }
                    }
                    catch (Exception e)
                    {
                        // Exceptions in each branch are caught and logged with the failing type's
                        // tag, so file-system exceptions do not leave the method.
                        SyncInfo.Instance.InfoLog.Write("ERROR@UnpermittedOperationQueue.UndoFileOperation() - CREATE - " + e.ToString(), true);
                    }
                    break;

                case SyncFileOperation.DELETE:
                    try
                    {
                        // The refused deletion is undone by resyncing the entry found by Filename
                        // and TeamID; when GetFile returns null, nothing happens and no error is
                        // reported.
                        P2PProcessor.SyncFile f = SyncInfo.Instance.P2PProcessor.GetFile(operation.Filename, operation.TeamID);
                        if (f != null)
                        {
                            f.Resync();
                        }
                    }
                    catch (Exception e)
                    {
                        SyncInfo.Instance.InfoLog.Write("ERROR@UnpermittedOperationQueue.UndoFileOperation() - DELETE DEL - " + e.ToString(), true);
                    }
                    break;
                case SyncFileOperation.DELETE_DIRECTORY:
                    try
                    {
                        // Handled the same way as DELETE, with its own log tag.
                        P2PProcessor.SyncFile f = SyncInfo.Instance.P2PProcessor.GetFile(operation.Filename, operation.TeamID);
                        if (f != null)
                        {
                            f.Resync();
                        }
                    }
                    catch (Exception e)
                    {
                        SyncInfo.Instance.InfoLog.Write("ERROR@UnpermittedOperationQueue.UndoFileOperation() - DELETE_DIRECTORY DEL - " + e.ToString(), true);
                    }
                    break;

                case SyncFileOperation.MOVE:
                    try
                    {
                        // NewFullFilename is moved back to FullFilename, checking for a file
                        // before a directory; if the target name already exists, File.Move or
                        // Directory.Move throws and the exception is only logged.
                        if (File.Exists(operation.NewFullFilename))
                        {
                            File.Move(operation.NewFullFilename, operation.FullFilename);
                        }
                        else if (Directory.Exists(operation.NewFullFilename))
                        {
                            Directory.Move(operation.NewFullFilename, operation.FullFilename);
                        }
                        else //probabely already moved and response is missing
                        {
                            P2PProcessor.SyncFile f = SyncInfo.Instance.P2PProcessor.GetFile(operation.Filename, operation.TeamID);
                            if (f != null)
                            {
                                f.Resync();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        SyncInfo.Instance.InfoLog.Write("ERROR@UnpermittedOperationQueue.UndoFileOperation() - MOVE DEL - " + e.ToString(), true);
                    }
                    break;
                case SyncFileOperation.RENAME:
                    try
                    {
                        // Same reversal as MOVE, with its own log tag.
                        if (File.Exists(operation.NewFullFilename))
                        {
                            File.Move(operation.NewFullFilename, operation.FullFilename);
                        }
                        else if (Directory.Exists(operation.NewFullFilename))
                        {
                            Directory.Move(operation.NewFullFilename, operation.FullFilename);
                        }
                        else //probabely already moved and response is missing
                        {
                            P2PProcessor.SyncFile f = SyncInfo.Instance.P2PProcessor.GetFile(operation.Filename, operation.TeamID);
                            if (f != null)
                            {
                                f.Resync();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        SyncInfo.Instance.InfoLog.Write("ERROR@UnpermittedOperationQueue.UndoFileOperation() - RENAME DEL - " + e.ToString(), true);
                    }
                    break;

                case SyncFileOperation.CHANGE:
                    try
                    {
                        // A refused change is answered by making the file read-only; the content
                        // is not restored here, and an empty or missing path is skipped.
                        if ((operation.FullFilename != string.Empty) && (File.Exists(operation.FullFilename)))
                        {
                            File.SetAttributes(operation.FullFilename, File.GetAttributes(operation.FullFilename) | FileAttributes.ReadOnly);
                        }
                    }
                    catch (Exception e)
                    {
                        SyncInfo.Instance.InfoLog.Write("ERROR@UnpermittedOperationQueue.UndoFileOperation() - CHANGE - " + e.ToString(), true);
                    }
                    break;
            }

            return result;
        }
    }
}
