/*
 * Imports the folders listed in one FolderInitialData entry, chosen by dataFileID, from .dat files
 * in the shared data directory into the local store, using the OLProcessor held by
 * SyncInfo.Instance. The single method first empties the temp directory, logs on the profile and
 * drops existing folder tables for the listed folders. It then splits the progress bar across the
 * folders by the size of their data files. For each folder it creates the folder, moving aside the
 * content of an already filled one, copies the folder's data files into the temp path and starts
 * ImportFolder. Every OLProcessor operation is followed by polling ProgressFinished,
 * ProgressPosition and the status properties, with Application.DoEvents and a short sleep so the
 * optional WaitDialog keeps repainting. Finally the entry is marked Imported and stored, links are
 * regenerated and temp files are deleted; the shared isProcessing flag is held true for the whole
 * run.
 */
using BELVITOR;
using BELDADEX;
using System;
using System.IO;
using System.Collections;
using OLProcessor;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Threading;

namespace BELLEBEX
{
	public partial class OLNetwork
	{
        /// <summary>
        /// Returns false when the entry is missing, the share directory is absent, logon fails or
        /// dropping folder tables throws; any other exception reaching the outer catch is logged
        /// and, unless it is a user cancel, reported through ErrorIO, and the method then returns
        /// true. When ownerForm is null no WaitDialog is created and the guarded dialog updates are
        /// skipped.
        /// </summary>
        public bool ImportAddedFolders(string dataFileID, Form ownerForm)
        {
            // Both flags are set before the entry lookup; isProcessing is cleared again on the
            // early return below or in the finally block for every path inside the try.
            this.isProcessing = true;
            networkStatus = NetworkStatus.Importing;
            // A null collection and a missing key are treated alike, and the cast below relies on
            // the stored value being a FolderInitialData.
            if (folderInitialData == null || !folderInitialData.ContainsKey(dataFileID))
            {
                SyncInfo.Instance.InfoLog.Write("ImportAddedFolders(): FolderInitialData is null", true);
                this.isProcessing = false;
                return false;
            }
            FolderInitialData fid = (FolderInitialData)folderInitialData[dataFileID];

            // i and j are reused: i as a folder index for progressMax, j as an upper bound and
            // later as the suffix counter for the parent name.
            int i = 0;
            int j = 0;
            // Polling interval in milliseconds for every progress loop below.
            int waitTime = 100;

            string[] asFiles;
            string tempPath = SyncInfo.Instance.IniData.TempPath;

            double d1 = 0, d2 = 0;
            double[] progressMax;
            // Percent of the overall bar reserved before the per-folder imports (the bar is
            // stepped to 1, 2 and 3 during setup) and after them (the bar is set to 98, 99 and 100
            // at the end), so folders share the range 3 to 97.
            int scanProgressMax = 3;
            int beforeExportProgressMax = 3;

            // Translated status prefixes are looked up once per phase and reused on every polling
            // tick.
            string s1 = string.Empty;
            string s2 = string.Empty;
            string s3 = string.Empty;
            string s4 = string.Empty;

            WaitDialog wf = null;

            try
            {
                if (ownerForm != null)
                {
                    wf = new WaitDialog(SyncInfo.Instance.Language, ownerForm, false);
                    wf.Show();
                    wf.lblStatusDescription.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_ImportingToTempFldrCache) + " " + SyncInfo.Instance.Language.TransMsg(LanguageKeys.Copy_Suffix);
                    wf.progressBarComplete.Value = 0;
                    wf.Refresh();
                    Application.DoEvents();
                    wf.BringToFront();
                }

                #region Clear TempPath content
                // Removes leftovers from earlier runs in tempPath, the directory later passed to
                // ImportFolder. Each failed delete is logged and skipped, and a failure to list
                // the directory is logged, so cleanup problems never stop the import.
                try
                {
                    string[] subDirs = Directory.GetDirectories(tempPath);
                    foreach (string sDir in subDirs)
                    {
                        try
                        {
                            Directory.Delete(sDir, true);
                        }
                        catch (Exception e2)
                        {
                            SyncInfo.Instance.InfoLog.Write("LoadNetworkData(): Directory.Delete() -> " + e2.ToString(), true);
                        }
                    }
                    asFiles = Directory.GetFiles(tempPath);
                    foreach (string sFile in asFiles)
                    {
                        try
                        {
                            FileIO.DeleteFileComplete(sFile);
                        }
                        catch (Exception e3)
                        {
                            SyncInfo.Instance.InfoLog.Write("LoadNetworkData(): DeleteFileComplete() -> " + e3.ToString(), true);
                        }
                    }
                }
                catch (Exception e1)
                {
                    SyncInfo.Instance.InfoLog.Write("LoadNetworkData(): " + e1.ToString(), true);
                }
                #endregion

                #region Import
                SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): Starting import", false);
                // The warning box is shown even when ownerForm is null; the finally block still
                // closes the dialog.
                if (!Directory.Exists(this.fileSharingPath))
                {
                    SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): Data directory does not exist", false);
                    {
                        string sMsg = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_CannotReadMasterFile).Replace("##File_Path##", fileSharingPath);
                        MessageBox.Show(sMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    return false;
                }
                // The returned list fixes the order in which folders are created, imported, given
                // progress slices and relinked in all later loops.
                ArrayList objFolders = CreateFoldersData(fid);
                SyncInfo.Instance.InfoLog.Write("LoadNetworkData(): Before SetupToLoadNetworkData()", false);
                // The logon result is kept in the encryptedData field as well as gating the
                // import; false stops before any store folder is touched.
                encryptedData = (Profile_Logon());
                if (!encryptedData)
                {
                    SyncInfo.Instance.InfoLog.Write("LoadNetworkData(): Cannot setup to load network data", true);
                    return false;
                }
                // Set to true and not changed here; it is passed to ImportFolder for every folder.
                bool bIsStoreEncrypted = true;
                try
                {
                    // Folder tables for the folders being imported are deleted only when a
                    // translation table exists for this network and FolderUIDTable.xml is present
                    // in the translation path. A failure here calls AbortImport and returns false,
                    // the only path in this method that calls AbortImport.
                    if (SyncInfo.Instance.OLProcessor.TranslationTableExists(this.networkID))
                    {
                        string sTableFile2 = SyncInfo.Instance.IniData.TranslationPath + Path.DirectorySeparatorChar + "FolderUIDTable.xml";
                        if (File.Exists(sTableFile2))
                        {
                            foreach (string sFolder in fid.Folders)
                            {
                                SyncInfo.Instance.OLProcessor.DeleteFolderTable(this.networkID, sFolder);
                                SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): Deleting folder " + sFolder, false);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    SyncInfo.Instance.InfoLog.Write("LoadNetworkData(): SetTranslationInfo() -> " + e.ToString(), true);
                    AbortImport();
                    return false;
                }

                // Bar steps 1, 2 and 3 mark the end of the setup stages: logon and table cleanup,
                // progress planning, folder creation.
                if (wf != null)
                {
                    wf.progressBarComplete.Value = 1;
                    wf.Refresh();
                    Application.DoEvents();
                    wf.BringToFront();
                }
                #endregion

                i = 0;

                #region Initialize progressMax
                // Each progressMax entry ends up holding the bar value reached when that folder's
                // import finishes. Weights are the summed sizes of the folder's .dat files in the
                // share, with 10 used when a folder has none so it still gets a slice; d2 is the
                // total weight.
                progressMax = new double[objFolders.Count];
                if (progressMax.Length > 1)
                {
                    foreach (OLFolder objFolder in objFolders)
                    {
                        progressMax[i] = 0;
                        string tempDir = this.fileSharingPath;
                        asFiles = Directory.GetFiles(tempDir, "*" + objFolder.FolderID + ".dat");
                        foreach (string sKey in asFiles)
                        {
                            System.IO.FileInfo filInfo = new System.IO.FileInfo(sKey);
                            progressMax[i] += filInfo.Length;
                        }
                        if (progressMax[i] == 0) progressMax[i] = 10;
                        d2 += progressMax[i];
                        i++;
                    }
                    i = 0;
                    j = progressMax.Length;
                    for (; i < j; i++)
                    {
                        // The 94 percent between the two reserves is divided by weight and
                        // accumulated. Example with three folders weighing 200, 600 and 200 (d2 =
                        // 1000): dAux is 18.8, 56.4 and 18.8, giving 21.8, 78.2 and, for the last
                        // folder, 97 set directly so accumulated floating-point error cannot shift
                        // the end point.
                        double dAux = (100 - scanProgressMax - beforeExportProgressMax) * progressMax[i] / d2;
                        if (i == 0)
                        {
                            progressMax[i] = (scanProgressMax + dAux);
                        }
                        else if (i == (j - 1))
                        {
                            progressMax[i] = 100 - beforeExportProgressMax;
                        }
                        else
                        {
                            progressMax[i] = (progressMax[i - 1] + dAux);
                        }
                        SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): progressMax[i] = " + progressMax[i].ToString() + ";", false);
                    }
                }
                else
                {
                    // With a single folder its import takes the whole range from 3 to 97.
                    progressMax[0] = 100 - beforeExportProgressMax;
                    SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): progressMax[0] = 100", false);
                }
                #endregion

                if (wf != null)
                {
                    wf.progressBarComplete.Value = 2;
                    wf.Refresh();
                    Application.DoEvents();
                    wf.BringToFront();
                }

                #region Create fldrAddedParent
                // Picks a parent folder name that does not yet exist in the store: ADDED_ROOT_
                // plus the store MapiID, then with _1, _2 and so on appended. Example: if both the
                // bare name and the _1 variant exist, sParent becomes the _2 variant. The folder
                // itself is created later, only when needed.
                string sStore = storeInfo.Profile;
                string sParentName = ("ADDED_ROOT_" + storeInfo.MapiID);
                string sParent = sParentName;
                j = 1;
                SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): IsFolderExists(\"" + sStore + "\", \"" + storeInfo.MapiID + "\", \"" + sParent + "\", ...)", false);
                while (SyncInfo.Instance.OLProcessor.IsFolderExists(sStore, storeInfo.MapiID, sParent, out _))
                {
                    sParent = (sParentName + ("_" + j++.ToString()));
                }
                SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): new value for sParent is " + sParent, false);

                // Ensures the parent folder is created at most once, by the first folder that
                // needs to move content aside.
                bool bIsAddedAlready = false;
                #endregion

                #region Create folders
                foreach (OLFolder objFolder in objFolders)
                {
                    int nFolderCapacity = 0;

                    #region Update folder list
                    if (wf != null)
                    {
                        wf.lblStatusDescription2.Text = string.Empty;
                        wf.Refresh();
                        Application.DoEvents();
                        wf.BringToFront();
                    }
                    string sFolderName = objFolder.FolderName;
                    // FolderPath is expected to end with the folder name plus a backslash; the
                    // parent path is everything before the last such occurrence. Example:
                    // "Root\Projects\" with name "Projects" gives "Root\". If that text is not
                    // found, LastIndexOf returns -1 and Substring throws, which ends the import in
                    // the outer catch.
                    string sFolderParentPath = objFolder.FolderPath.Substring(0, objFolder.FolderPath.LastIndexOf(sFolderName + @"\"));
                    if (wf != null)
                    {
                        wf.lblStatusDescription.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_CreatingFolder) + " " + sFolderName;
                        wf.Refresh();
                        Application.DoEvents();
                    }
                    #endregion

                    #region Capacity, set parent folder if needed
                    // Capacity is read only for a folder that already exists, so it stays 0 for
                    // new folders and the move-aside branch below runs only for existing folders
                    // with a capacity above zero.
                    bool bExists = SyncInfo.Instance.OLProcessor.IsFolderExists(sStore, storeInfo.MapiID, objFolder.FolderPath, out _);
                    if (bExists)
                    {
                        nFolderCapacity = SyncInfo.Instance.OLProcessor.GetFolderCapacity(sStore, storeInfo.MapiID, objFolder.FolderPath);
                        SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): GetFolderCapacity(store: " + sStore + ", storeMapiID: " + storeInfo.MapiID + ", " + objFolder.FolderPath + ") -> " + nFolderCapacity.ToString(), false);
                    }
                    SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): CreateFolder(\"" + sFolderName + "\", \"" + sStore + "\", \"" + storeInfo.MapiID + "\", \"" + sFolderParentPath + "\", \"" + objFolder.FolderType + "\")", false);
                    string sFldrMapiID = SyncInfo.Instance.OLProcessor.CreateFolder(sFolderName, sStore, storeInfo.MapiID, sFolderParentPath, objFolder.FolderType);
                    // The MapiID returned by CreateFolder is kept on the OLFolder and written to
                    // the private network file before that folder is imported.
                    objFolder.FolderMapiID = sFldrMapiID;
                    string sFolderImportPath = objFolder.FolderPath;
                    // The alternate location mirrors the folder path under the unique parent, and
                    // sTrimmedPath is its parent path. Example: parent ADDED_ROOT_X_1 and
                    // FolderPath "Root\Projects\" give "ADDED_ROOT_X_1\Root\Projects\" and
                    // sTrimmedPath "ADDED_ROOT_X_1\Root".
                    string sAltFolderImportPath = sParent + @"\" + objFolder.FolderPath;
                    string sTrimmedPath = sAltFolderImportPath.TrimEnd(new char[] { '\\' });
                    int nIndex = sTrimmedPath.LastIndexOf(@"\");
                    sTrimmedPath = sTrimmedPath.Substring(0, nIndex);
                    string sAltImportFldrName = objFolder.FolderName;
                    #endregion

                    #region Leave folder
                    try
                    {
                        // For an existing folder with capacity, the parent is created at the store
                        // root with folder type "InBox", a folder of the same name and type is
                        // created at the mirrored path, and the existing content is moved there
                        // before any import into the original path.
                        if (nFolderCapacity > 0)
                        {
                            if (!bIsAddedAlready)
                            {
                                SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): CreateFolder(\"" + sParent + "\", \"" + sStore + "\", \"" + storeInfo.MapiID + "\", \"" + string.Empty + "\")", false);
                                SyncInfo.Instance.OLProcessor.CreateFolder(sParent, sStore, storeInfo.MapiID, string.Empty, "InBox");
                                bIsAddedAlready = true;
                            }

                            if (wf != null)
                            {
                                wf.lblStatusDescription.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_MovingFolder) + " " + sAltImportFldrName;
                                wf.Refresh();
                                Application.DoEvents();
                                wf.BringToFront();
                            }
                            SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): CreateFolder(\"" + sAltImportFldrName + "\", \"" + sStore + "\", \"" + storeInfo.MapiID + "\", \"" + sTrimmedPath + "\", \"" + objFolder.FolderType + "\")", false);
                            SyncInfo.Instance.OLProcessor.CreateFolder(sAltImportFldrName, sStore, storeInfo.MapiID, sTrimmedPath, objFolder.FolderType);
                            SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): MoveFolderContent(\"" + sStore + "\", \"" + storeInfo.MapiID + "\", \"" + sFolderImportPath + "\", \"" + sAltFolderImportPath + "\")", false);
                            SyncInfo.Instance.OLProcessor.MoveFolderContent(sStore, storeInfo.MapiID, sFolderImportPath, sAltFolderImportPath);

                            s1 = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_ImportingToTempFldrCache);
                            s2 = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_Moving);
                            // The move is followed by polling until ProgressFinished; the second
                            // label shows the percent during the scanning and applying phases.
                            // Error flags are checked only after the loop ends and are turned into
                            // an OLAccessException2.
                            while (!SyncInfo.Instance.OLProcessor.ProgressFinished)
                            {
                                if (wf != null)
                                {
                                    if (SyncInfo.Instance.OLProcessor.ProgressStatus1 == (int)CProgressStatus.Scaning)
                                    {
                                        wf.lblStatusDescription2.Text = s1 + " " + ((int)SyncInfo.Instance.OLProcessor.ProgressPosition).ToString() + "%";
                                    }
                                    else if (SyncInfo.Instance.OLProcessor.ProgressStatus1 == (int)CProgressStatus.Applying)
                                    {
                                        wf.lblStatusDescription2.Text = s2 + " " + ((int)SyncInfo.Instance.OLProcessor.ProgressPosition).ToString() + "%";
                                    }
                                    wf.Refresh();
                                }
                                Application.DoEvents();
                                Thread.Sleep(waitTime);
                            }
                            SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): End of MoveFolderContent(\"" + sFolderImportPath + "\", \"" + sAltFolderImportPath, false);
                            if (SyncInfo.Instance.OLProcessor.ProgressHasErrorFlags)
                            {
                                throw new OLAccessException2("ProgressHasErrorFlags = " + SyncInfo.Instance.OLProcessor.ProgressStatusFlags.ToString());
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // The exception is logged here and rethrown, so the outer catch handles it
                        // and logs it a second time.
                        SyncInfo.Instance.InfoLog.Write("LoadNetworkData(): " + e.ToString(), true);
                        throw e;
                    }
                    #endregion
                }
                #endregion

                // The bar stands at 3, the start of the first folder's slice, and d1 tracks the
                // last value shown.
                if (wf != null)
                {
                    wf.progressBarComplete.Value = 3;
                    wf.lblStatusDescription.Text = string.Empty;
                    wf.lblStatusDescription2.Text = string.Empty;
                    wf.Refresh();
                    Application.DoEvents();
                    wf.BringToFront();
                    d1 = wf.progressBarComplete.Value;
                }

                #region Import folders one by one
                DateTime dtStart;
                dtStart = DateTime.UtcNow;

                i = 0;
                s1 = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_ImportingToTempFldrCache);
                s2 = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_Scanning);
                s3 = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_Applying);
                s4 = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_Reading);
                // One initial history string, built from the entry's creation date and creator, is
                // passed to every ImportFolder call.
                string sInitialHistory = OLVersionDBItem.GetInitialHistory(fid.CreationDate, fid.Creator, 0);
                foreach (OLFolder objFolder in objFolders)
                {
                    // Cancellation is checked between folders, so a cancel leaves the folders
                    // already imported in place; the import is not marked done.
                    if (wf != null && wf.AbortedByUser)
                    {
                        SyncInfo.Instance.AbortedByUser = true;
                        throw new UserAbortException("Sync process cancelled by user.");
                    }

                    if (wf != null)
                    {
                        wf.lblStatusDescription.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_CopyingFolder) + " " + objFolder.FolderName;
                        wf.lblStatusDescription2.Text = String.Empty;
                        wf.Refresh();
                        Application.DoEvents();
                        wf.BringToFront();
                    }

                    // Only files matching *<DataFileID>_<FolderID>.dat in the share are copied,
                    // each to tempPath as <FolderID> plus its extension, with overwrite enabled.
                    asFiles = Directory.GetFiles(this.fileSharingPath, "*" + fid.DataFileID + @"_" + objFolder.FolderID + ".dat");
                    int nTotalFiles = asFiles.Length;
                    int nCurFile = 1;
                    foreach (string sFile in asFiles)
                    {
                        System.IO.FileInfo fInfo = new System.IO.FileInfo(sFile);
                        fInfo.CopyTo(tempPath + @"\" + objFolder.FolderID + Path.GetExtension(sFile), true);
                        if (wf != null)
                        {
                            wf.lblStatusDescription2.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_Copying) + " " + nCurFile.ToString() + " of " + nTotalFiles.ToString();
                            wf.Refresh();
                        }
                        nCurFile++;
                    }
                    // The folder is recorded in the private network file before ImportFolder is
                    // called, so the entry is written even if the import below then throws.
                    AppendFolderToPrivateNetworkFile(objFolder.FolderName, objFolder.FolderID, objFolder.FolderMapiID, objFolder.FolderPath, objFolder.FolderType, objFolder.IsDefault, false, true);

                    try
                    {
                        SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): ImportFolder(\"" + objFolder.FolderID + "\", \"" + tempPath + "\", \"" + objFolder.FolderID + "\", \"" + SyncInfo.Instance.IniData.TempPath + "\", " + bIsStoreEncrypted + ")", false);

                        SyncInfo.Instance.OLProcessor.ImportFolder(networkID, objFolder.FolderID, tempPath, objFolder.FolderID, SyncInfo.Instance.IniData.TempPath, bIsStoreEncrypted, false, true, fid.CreationDate, fid.AuthorPeerID, 0, sInitialHistory);

                        // Maps the processor's 0 to 100 ProgressPosition onto this folder's slice
                        // of the bar. Continuing the example, the second folder spans 21.8 to
                        // 78.2, so ratio is 0.564 and position 50 shows 21.8 + 28.2 = 50.
                        double dPrevPos = 0;
                        if (i == 0)
                        {
                            dPrevPos = scanProgressMax;
                        }
                        else
                        {
                            dPrevPos = progressMax[i - 1];
                        }
                        double ratio = (progressMax[i] - dPrevPos) * 0.01;

                        while (!SyncInfo.Instance.OLProcessor.ProgressFinished)
                        {
                            // A cancel during the import calls InterruptCurrentThread and leaves
                            // the loop; the UserAbortException is raised just after the loop.
                            if (wf != null && wf.AbortedByUser)
                            {
                                SyncInfo.Instance.AbortedByUser = true;
                                SyncInfo.Instance.OLProcessor.InterruptCurrentThread();
                                break;
                            }
                            d1 = dPrevPos + SyncInfo.Instance.OLProcessor.ProgressPosition * ratio;
                            // Any exception from setting the bar value, such as a value outside
                            // the bar's range, is ignored so polling continues.
                            try
                            {
                                wf.progressBarComplete.Value = (int)d1;
                            }
                            catch (Exception)
                            {
                            }
                            if (wf != null)
                            {
                                // The second label shows the current phase; the applying,
                                // compressing and decompressing phases append ProgressStatus2, and
                                // an unknown phase clears the label.
                                switch (SyncInfo.Instance.OLProcessor.ProgressStatus1)
                                {
                                    case (int)CProgressStatus.Scaning:
                                        wf.lblStatusDescription2.Text = s1;
                                        break;
                                    case (int)CProgressStatus.Applying:
                                        wf.lblStatusDescription2.Text = s2 + " " + SyncInfo.Instance.OLProcessor.ProgressStatus2.ToString();
                                        break;
                                    case (int)CProgressStatus.Compressing:
                                        wf.lblStatusDescription2.Text = s3 + " " + SyncInfo.Instance.OLProcessor.ProgressStatus2.ToString();
                                        break;
                                    case (int)CProgressStatus.Decompressing:
                                        wf.lblStatusDescription2.Text = s4 + " " + SyncInfo.Instance.OLProcessor.ProgressStatus2.ToString();
                                        break;
                                    default:
                                        wf.lblStatusDescription2.Text = string.Empty;
                                        break;
                                }
                                wf.Refresh();
                                Application.DoEvents();
                                wf.BringToFront();
                            }

                            Thread.Sleep(waitTime);
                        }
                        if (wf != null && wf.AbortedByUser)
                        {
                            SyncInfo.Instance.AbortedByUser = true;
                            throw new UserAbortException("Sync process cancelled by user.");
                        }
                        if (SyncInfo.Instance.OLProcessor.ProgressHasErrorFlags)
                        {
                            throw new OLAccessException2("ProgressHasErrorFlags = " + SyncInfo.Instance.OLProcessor.ProgressStatusFlags.ToString());
                        }
                        // On success the bar is set to the folder's end value, which the next
                        // folder uses as its start.
                        d1 = progressMax[i];
                        if (wf != null)
                        {
                            wf.progressBarComplete.Value = (int)d1;
                            wf.Refresh();
                            Application.DoEvents();
                        }
                    }
                    catch (Exception e)
                    {
                        // A user cancel is logged without the error flag and rethrown unchanged;
                        // other exceptions are logged and passed through ErrorIO.GetCOMException
                        // before being rethrown to the outer handler.
                        if (e.GetType() == typeof(UserAbortException))
                        {
                            SyncInfo.Instance.InfoLog.Write("LoadNetworkData(): Viewer aborted by user.", false);
                        }
                        else
                        {
                            SyncInfo.Instance.InfoLog.Write("LoadNetworkData(): " + e.ToString(), true);
                            e = ErrorIO.GetCOMException(e);
                        }
                        throw e;
                    }
                    SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): ...End of the processing of folder: " + objFolder.FolderID, false);

                    i++;
                }
                #endregion

                if (wf != null)
                {
                    wf.lblStatusDescription.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_Adding2Network) + " "
                                                   + SyncInfo.Instance.Language.TransMsg(LanguageKeys.Copy_Suffix);
                    wf.lblStatusDescription2.Text = string.Empty;
                    wf.progressBarComplete.Value = 98;
                    wf.Refresh();
                    Application.DoEvents();
                }

                SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): Importing process over", false);

                // Execution time is written only at TRACE log level or higher, and only when the
                // clock has moved forward since dtStart.
                if ((int)SyncInfo.Instance.InfoLog.curLogLevel >= (int)LogIO.LOGLEVELS.TRACE)
                {
                    DateTime dtEnd = DateTime.UtcNow;
                    if (dtEnd > dtStart)
                    {
                        TimeSpan span = dtEnd - dtStart;
                        SyncInfo.Instance.InfoLog.Write("LoadNetworkData() -> Exec time = " + span.ToString(), false);
                    }
                }

                // Imported is set only after every folder has been imported; a cancel or error
                // skips this, so the entry is not stored as imported.
                fid.Imported = true;
                StoreAddedNetworkData(fid);

                if (wf != null)
                {
                    wf.lblStatusDescription.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_Adding2Cache) + " "
                                                   + SyncInfo.Instance.Language.TransMsg(LanguageKeys.Copy_Suffix);
                    wf.Refresh();
                    Application.DoEvents();
                }
                // Link regeneration is best effort: a failure is logged and the remaining folders
                // are still processed.
                foreach (OLFolder objFolder in objFolders)
                {
                    try
                    {
                        SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): RegenLinksInFolder(" + objFolder.FolderID + ")", false);
                        SyncInfo.Instance.OLProcessor.RegenLinksInFolder(objFolder.FolderID);
                        SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): End of RegenLinksInFolder(" + objFolder.FolderID + ")", false);
                    }
                    catch (Exception exc)
                    {
                        SyncInfo.Instance.InfoLog.Write("LoadNetworkData(): RegenLinksInFolder(): \r\n" + exc.ToString(), true);
                    }
                }

                if (wf != null)
                {
                    wf.progressBarComplete.Value = 99;
                    wf.lblStatusDescription.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_DeletingTempFiles);
                    wf.Refresh();
                    Application.DoEvents();
                }

                // Only files in tempPath are deleted, not subdirectories; an exception here goes
                // to the outer catch.
                foreach (string sFile in Directory.GetFiles(tempPath))
                    FileIO.DeleteFileComplete(sFile);

                if (wf != null)
                {
                    wf.progressBarComplete.Value = 100;
                    wf.Refresh();
                    Application.DoEvents();
                }
                return true;
            }
            catch (Exception e)
            {
                // A UserAbortException is passed over silently; any other exception is logged and
                // reported through ErrorIO.HandleCOMError with a translated message.
                if (e.GetType() != typeof(UserAbortException))
                {
                    SyncInfo.Instance.InfoLog.Write("LoadNetworkData(): " + e.ToString(), true);
                    string sMsg = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Msg_CannotAddNetworkData);
                    ErrorIO.HandleCOMError(e, sMsg, SyncInfo.Instance.Language);
                }
                return true;
            }
            finally
            {
                // Runs on every exit from the try, including the early returns for a missing
                // share, a failed logon or a failed table cleanup, so the dialog is always closed
                // and isProcessing reset.
                this.isProcessing = false;
                if (wf != null)
                {
                    wf.Close();
                    wf = null;
                    SyncInfo.Instance.InfoLog.WriteTrace("LoadNetworkData(): wf.Close() executed OK.", false);
                }
            }
        }
	}
}
