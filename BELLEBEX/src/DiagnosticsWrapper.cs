/*
 * Runs a diagnostics dialog on a thread of its own and fills it with data gathered from the shared
 * SyncInfo state. Process handles at most one thing per call, so a caller has to call it
 * repeatedly. It starts the dialog thread when the dialog is requested, replaces the thread after
 * the dialog has closed, and otherwise serves the first pending request flag found on the dialog
 * or one of its parts. Most handlers collect their data on the calling thread, store it in fields
 * of the dialog, and then use Invoke so that a refresh method runs on the dialog's thread. The
 * dialog is kept in a static field, so every wrapper instance shares it.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using BELLEBEX;
using BELDADEX;
using BELVITOR;

namespace BELLEBEX
{
    public partial class DiagnosticsWrapper
    {
        /// <summary>
        /// Shared by all instances because it is static. It is assigned on the dialog thread in
        /// RunDiagnosticsDialog and read on the caller's thread by Process and the handlers, which
        /// is why every UI refresh goes through diagDialog.Invoke and is guarded by IsDisposed
        /// checks.
        /// </summary>
        private static Diagnostics diagDialog;

        /// <summary>
        /// Fore color for list cells that flag a problem, such as a missing folder or a count lower
        /// than the one it is compared with.
        /// </summary>
        private Color m_errorColor = Color.Red;
        /// <summary>
        /// Fore color for the row and the cells that belong to the local peer in the peers list.
        /// </summary>
        private Color m_thisPeersColor = Color.FromArgb(126, 176, 25);

        // dialog processing flags
        private bool bDialogRequested;
        /// <summary>
        /// Backs bAbortOperation. UpdatePeersListView polls it between peers and sets it back to
        /// false when it stops early.
        /// </summary>
        private bool bResetOperation;
        /// <summary>
        /// Backs bRefreshRequested. Both constructors set it, and the parameterless one sets it to
        /// true.
        /// </summary>
        private bool m_bRefreshRequested;
        private bool bActivateItemRequested;
        
        // data from dialog
        private string m_selectedNetworkID = string.Empty;
        private string m_selectedPeerID = string.Empty;
        /// <summary>
        /// Trace log taken from SyncInfo in both constructors. Every method writes its progress and
        /// its errors here, with the second argument true for errors.
        /// </summary>
        internal LogIO oLogIO;

        // dialog is process in own thread
        private Thread oDialogThread = new Thread(new ThreadStart(RunDiagnosticsDialog));
        /// <summary>
        /// Snapshot of the dialog thread's state, taken in Process just before the switch. Its
        /// initial value is overwritten before it is ever read.
        /// </summary>
        private ThreadState eThreadState = ThreadState.Unstarted;

        /// <summary>
        /// Initializes the new instance of the DiagnosticsWrapper class
        /// </summary>
        public DiagnosticsWrapper()
        {
            // The parameterless form always starts with a refresh requested.
            bRefreshRequested = true;
            oLogIO = SyncInfo.Instance.InfoLog;

            this.oLogIO.WriteTrace("Initialized DiagnosticsWrapper", false);
        }

        /// <summary>
        /// Initializes the new instance of the DiagnosticsWrapper class
        /// </summary>
        /// <param name="bRefreshRequested">true | false</param>
        public DiagnosticsWrapper(bool bRefreshRequested)
        {
            // Same setup as the parameterless constructor, except that the caller chooses the
            // initial refresh flag.
            this.bRefreshRequested = bRefreshRequested;
            oLogIO = SyncInfo.Instance.InfoLog;

            this.oLogIO.WriteTrace("Initialized DiagnosticsWrapper", false);
        }

        /// <summary>
        /// The color for errors in the Details ListView
        /// </summary>
        public Color errorColor
        {
            get
            {
                return m_errorColor;
            }
            set
            {
                m_errorColor = value;
            }
        }

        /// <summary>
        /// The color for this peer in the Details ListView
        /// </summary>
        public Color thisPeersColor
        {
            get
            {
                return m_thisPeersColor;
            }
            set
            {
                m_thisPeersColor = value;
            }
        }

        /// <summary>
        /// Shall the diagnostics dialog be visible?
        /// </summary>
        public bool bDiagnosticsDialogRequested
        {
            // Process reads this to decide whether to start the dialog thread. It sets the flag
            // back to false once the dialog thread has stopped, so the dialog stays closed until
            // it is requested again.
            get
            {
                return bDialogRequested;
            }
            set
            {
                bDialogRequested = value;
            }
        }

        /// <summary>
        /// Shall the active operation be aborted?
        /// </summary>
        public bool bAbortOperation
        {
            // UpdatePeersListView checks this before each peer and once after the peer loop. When
            // it is true, the method sets it back to false and returns without handing any data to
            // the dialog.
            get
            {
                return bResetOperation;
            }
            set
            {
                bResetOperation = value;
            }
        }
        
        /// <summary>
        /// Shall the dialog be refreshed with new data?
        /// </summary>
        public bool bRefreshRequested
        {
            get
            {
                return m_bRefreshRequested;
            }
            set
            {
                m_bRefreshRequested = value;
            }
        }

        /// <summary>
        /// Has an item been activated within the diag dialog?
        /// </summary>
        public bool itemActivated
        {
            get
            {
                return bActivateItemRequested;
            }
            set
            {
                bActivateItemRequested = value;
            }
        }

        /// <summary>
        /// Returns the network selected within the diag dialog
        /// </summary>
        public string selectedNetworkID
        {
            get
            {
                return m_selectedNetworkID;
            }
            set
            {
                m_selectedNetworkID = value;
            }
        }

        /// <summary>
        /// Returns the network peer selected within the diag dialog
        /// </summary>
        public string selectedPeerID
        {
            get
            {
                return m_selectedPeerID;
            }
            set
            {
                m_selectedPeerID = value;
            }
        }


        /// <summary>
        /// Runs the actual dialog (thread entry)
        /// </summary>
        public static void RunDiagnosticsDialog()
        {
            // The form is created here, on the dialog thread, so that this thread owns its window
            // handle and message loop. Each run replaces the shared static with a fresh form.
            diagDialog = new Diagnostics();
            if (diagDialog != null && !diagDialog.IsDisposed)
            {
                // Application.Run blocks until the form closes. The thread then ends, and Process
                // sees its state as Stopped.
                Application.Run(diagDialog);
            }
            else
            {
                if (diagDialog != null)
                {
                    diagDialog.Dispose();
                }
                diagDialog = new Diagnostics();
                Application.Run(diagDialog);
            }
        }

        /// <summary>
        /// Initiates the processing of all diag dialog events/requests
        /// </summary>
        public void Process()
        {
            //---------------------------------------------------
            // start thread or process events depending on state
            //---------------------------------------------------
            if (bDiagnosticsDialogRequested)
            {
                //---------------------
                // start thread or dialog
                // only once
                //---------------------
                if (oDialogThread.ThreadState != ThreadState.Running)
                {
                    //----------------
                    // process dialog
                    //----------------
                    this.oLogIO.WriteTrace("execute events", false);
                    // Every state other than Running reaches this switch. Only Unstarted and
                    // Stopped are acted on; any other state falls through to the return below, so
                    // no request is served in that call.
                    eThreadState = oDialogThread.ThreadState;
                    switch (eThreadState)
                    {
                        case ThreadState.Unstarted:
                            {
                                // Starting the thread is all this call does. Requests are served
                                // on later calls, once the thread is Running and the form has a
                                // handle.
                                this.oLogIO.WriteTrace("start thread", false);

                                // start thread
                                oDialogThread.Start();
                                return;
                            }
                        case ThreadState.Stopped:
                            {
                                // diag has been closed
                                bDiagnosticsDialogRequested = false;
                                // When the form closes, Application.Run returns and the thread
                                // ends in Stopped. A Thread object cannot be started a second
                                // time, so a new one is prepared for the next request, and the
                                // request flag is cleared first so that the dialog does not reopen
                                // by itself.
                                this.oLogIO.WriteTrace("diag dialog has been closed - shutdown", false);

                                // next time new thread needed
                                oDialogThread = new Thread(new ThreadStart(RunDiagnosticsDialog));
                                return;
                            }
                    }
                    // Reached for states such as a thread that is still starting or is waiting.
                    // Processing resumes on a later call, once the state reads Running.
                    return;
                }
            }
            
            //---------------------
            // process operations
            //---------------------
            if (oDialogThread.ThreadState == ThreadState.Running && diagDialog != null && diagDialog.IsHandleCreated)
            {
                // Requests are served only while the thread runs and the form has a window handle,
                // because Control.Invoke needs that handle. The checks below form a priority
                // order: the first pending flag wins, its handler runs, and the method returns.
                // For example, a network click and a pending "GET NETWORKS" request in the same
                // call lead to the peers list being built first and the networks list on the next
                // call.
                this.oLogIO.WriteTrace("process operations", false);

                // A network click is served only when a network ID is set. The ID is passed to
                // UpdatePeersListView, and the click flag is reset only after that method has
                // returned.
                if (diagDialog.oDiagNetwork.bNetworkClicked && diagDialog.oDiagNetwork.selectedNetworkID != null)
                {
                    this.oLogIO.WriteTrace("refresh network peers list on user request", false);

                    // network clicked -> refresh peers list
                    UpdatePeersListView(diagDialog.oDiagNetwork.selectedNetworkID);
                    // reset
                    diagDialog.oDiagNetwork.bNetworkClicked = false;
                    return;
                }

                // A peer click passes both the selected network and the selected peer to
                // UpdatePeerDetails. Resetting the flag afterwards keeps the same click from being
                // served twice.
                if (diagDialog.oDiagNetwork.bPeerClicked && diagDialog.oDiagNetwork.selectedPeerID != null)
                {
                    this.oLogIO.WriteTrace("refresh peers detail on user request", false);

                    // peer clicked -> refresh peer details
                    UpdatePeerDetails(diagDialog.oDiagNetwork.selectedNetworkID, diagDialog.oDiagNetwork.selectedPeerID);
                    // reset
                    diagDialog.oDiagNetwork.bPeerClicked = false;
                    return;
                }

                // start up
                if (diagDialog.peerInfoRequested)
                {
                    // The peer data (paths) is read before the meta data, whose refresh shows both;
                    // the flag is cleared only after both have run.
                    this.oLogIO.WriteTrace("refresh peer info after startup", false);

                    GetPeerData();
                    UpdateMetaData();
                    diagDialog.peerInfoRequested = false;

                    return;
                }

                // "EMPTY CHANGE JOURNAL" was clicked
                if (diagDialog.oDiagValidateOLW.bOLWValidationShallBeExecuted)
                {
                    this.oLogIO.WriteTrace("rebuild conflict journals on user request", false);
                    // Invoke waits for the dialog's refresh to finish, so this flag is cleared
                    // only after both the rebuild and the refresh have returned.
                    ExecuteOLWValidation();
                    diagDialog.oDiagValidateOLW.bOLWValidationShallBeExecuted = false;
                    return;
                }

                // "VALIDATE" was clicked
                if (diagDialog.oDiagValidateOLW.bOLWShallBeValidated)
                {
                    this.oLogIO.WriteTrace("validate conflict journals on user request", false);
                    // ValidateOLW records the current journal state and then lets the dialog's
                    // validation part run with it.
                    ValidateOLW();
                    return;
                }

                // "CHECK FOLDERS" was clicked
                if (diagDialog.oDiagCheckFolders.bPopulateFoldersListView)
                {
                    this.oLogIO.WriteTrace("validate network folders on user request", false);
                    // The whole scan of teams, networks and folders runs on the calling thread.
                    // Only the final list refresh is marshalled to the dialog.
                    UpdateFoldersListView();
                    diagDialog.oDiagCheckFolders.bPopulateFoldersListView = false;
                    return;
                }

                // "GET NETWORKS" was clicked
                if (diagDialog.oDiagNetwork.bPopulateNetworksListView)
                {
                    this.oLogIO.WriteTrace("refresh network details on user requests", false);
                    // Builds one row per online-store network and replaces the networks list in
                    // the dialog.
                    UpdateNetworksListView();
                    diagDialog.oDiagNetwork.bPopulateNetworksListView = false;
                    return;
                }

                // "GET CUSTOM DATA" was clicked
                if (diagDialog.oDiagNetwork.bShowCustomData)
                {
                    // This is the last check, so the branch needs no return. It still clears its
                    // flag, so that the next call does not show the data again.
                    this.oLogIO.WriteTrace("retrieve custom data on user request", false);
                    DisplayCustomData();

                    // reset
                    diagDialog.oDiagNetwork.bShowCustomData = false;
                }
            }
        }

        /// <summary>
        /// Displays the custom data in a browser
        /// </summary>
        private void DisplayCustomData()
        {
            try
            {
                // Both the form and its network part are checked, because either may be disposed
                // by the time the request is served. If either one is disposed, the request is
                // dropped without any message.
                if (!diagDialog.IsDisposed && !diagDialog.oDiagNetwork.IsDisposed)
                {
                    XmlDocument xmlDocument = new XmlDocument();
                    
                    // decrypt overview
                    string strXML = FileIO.ReadTextFileWithoutLock(diagDialog.oDiagNetwork.peerFilePath);
                    string strXMLDecrypted = EncryptionIO.DecryptString(strXML, SyncInfo.Instance.OLProcessor, true, false);

                    // write raw xml
                    this.oLogIO.WriteTrace("option - displays the raw xml data", false);
                    // The temporary folder is created when it is missing. The trailing backslash
                    // makes the path name the folder itself.
                    if (!Directory.Exists(diagDialog.oDiagNetwork.tempPath + "\\"))
                    {
                        bool CreateDir = FileIO.CreateDirectory(diagDialog.oDiagNetwork.tempPath + "\\");
                    }
                    // LoadXml parses the network part's customData string. Malformed data throws
                    // an XmlException before any file is written, and the catch below only logs
                    // it.
                    xmlDocument.LoadXml(diagDialog.oDiagNetwork.customData);
                    xmlDocument.Save(diagDialog.oDiagNetwork.tempPath + "\\" + diagDialog.oDiagNetwork.temporaryXMLCustomDataFileName);

                    // refresh
                    Diagnostics.RefreshDelegate oDel = new Diagnostics.RefreshDelegate(diagDialog.oDiagNetwork.ShowCustomData);
                    // ShowCustomData runs on the dialog thread only after the file has been saved,
                    // and this thread waits for it to finish.
                    diagDialog.Invoke(oDel);
                }
                else
                {
                    // silent
                }
                this.oLogIO.WriteTrace("option - displays the raw xml data - END", false);
            }
            catch (Exception ex)
            {
                // Errors in this handler are only written to the log; no message box is shown.
                this.oLogIO.WriteTrace("displays error: " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// Verifies journal state and renews associated memberships
        /// </summary>
        private void ValidateOLW()
        {
            try
            {
                this.oLogIO.WriteTrace("option - reset Conflict Journals", false);

                // check journal state bevore validation
                if (!diagDialog.IsDisposed && !diagDialog.oDiagValidateOLW.IsDisposed)
                {
                    // The journal state is read through the OL processor before the dialog is
                    // refreshed, so PerformOLWvalidation runs with the value that is current at
                    // that moment.
                    diagDialog.oDiagValidateOLW.currentOLWtimeStamp = SyncInfo.Instance.OLProcessor.VerifyOLWState();

                    // refresh
                    Diagnostics.RefreshDelegate oDel = new Diagnostics.RefreshDelegate(diagDialog.oDiagValidateOLW.PerformOLWvalidation);
                    diagDialog.Invoke(oDel);
                }
                else
                {
                    // silent
                }
                this.oLogIO.WriteTrace("option - reset Conflict Journals - END", false);
            }
            catch (Exception ex)
            {
                // MessageBox.Show is given no owner window here, so the box is not tied to the
                // dialog's form.
                MessageBox.Show(ex.ToString());
                this.oLogIO.WriteTrace("process error: " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// Empties the journal of selected olw networks and rebuilds the membership table
        /// </summary>
        private void ExecuteOLWValidation()
        {
            try
            {
                this.oLogIO.WriteTrace("option - rebuild Conflict Journals", false);

                // set timestamps before the validation is executed
                if (!diagDialog.IsDisposed && !diagDialog.oDiagValidateOLW.IsDisposed)
                {
                    // Both timestamps are taken by reading the journal state before the rebuild
                    // runs, so both fields describe the state as it was before
                    // ExecuteOLWValidation. The dialog's PerformExecuteOLWvalidation is invoked
                    // only after the rebuild has finished.
                    diagDialog.oDiagValidateOLW.lastOLWtimeStamp = SyncInfo.Instance.OLProcessor.VerifyOLWState();
                    diagDialog.oDiagValidateOLW.measureOLWtimeStamp = SyncInfo.Instance.OLProcessor.VerifyOLWState();
                    SyncInfo.Instance.OLProcessor.ExecuteOLWValidation();

                    // refresh
                    Diagnostics.RefreshDelegate oDel = new Diagnostics.RefreshDelegate(diagDialog.oDiagValidateOLW.PerformExecuteOLWvalidation);
                    object[] oParameter = { };
                    // Passing an empty parameter array is the same as calling the delegate without
                    // arguments. The returned value is not used.
                    object aResult = diagDialog.Invoke(oDel, oParameter);
                }
                else
                {
                    // silent
                }
                this.oLogIO.WriteTrace("option - rebuild Conflict Journals - END", false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                this.oLogIO.WriteTrace("process error: " + ex.ToString(), true);
            }
        }
        
        /// <summary>
        /// Checks  all folders associated with networks and orphaned folders
        /// </summary>
        private void UpdateFoldersListView()
        {
            // Builds the two lists of the folder check, one for file system networks and one for
            // online-store networks. Each row holds type, network name, team and path. The teams
            // are walked twice: the first pass only counts, so that the arrays can be sized, and
            // the second pass fills them. In each pass the shared folder root is also scanned for
            // subfolders whose name matches no online-store network ID.
            int FSNetworkCounter = 0;
            int OLNetworkCounter = 0;
            int FSActiveNetworkCounter = 0;
            int OLActiveNetworkCounter = 0;
            int FSFolderExists = 0;
            int OLFolderExists = 0;
            int FSArrayCounter = 0;
            int OLArrayCounter = 0;
            // Number of subfolders under the sharing root that match no OL network. It is added to
            // the OL array size and is also handed to the dialog.
            int OrphanedOLFolders = 0;
            ListViewItem[] FSArrayData;
            ListViewItem[] OLArrayData;
            string strNetworkType = string.Empty;
            string strPath = string.Empty;

            try
            {
                this.oLogIO.WriteTrace("option - validate network folders", false);

                // count networks assigned to teams
                foreach (string strTeamName in SyncInfo.Instance.P2PProcessor.GetTeamNames())
                {
                    // A team counts once for each OL or FS network bound to its unique ID. A team
                    // without any network still reserves one slot in both arrays. Example: team A
                    // with one OL and one FS network, team B with none, and team C with two OL
                    // networks give OLNetworkCounter 1+1+2 = 4 and FSNetworkCounter 1+1 = 2.
                    bool bHasNetworkAssigned = false;
                    P2PProcessor.Team pTeam = SyncInfo.Instance.P2PProcessor.GetTeambyName(strTeamName);
                    this.oLogIO.WriteTrace("check OL networks", false);
                    foreach (OLNetwork oPotentialOLNetwork in SyncInfo.Instance.OLNetworks)
                    {
                        if (oPotentialOLNetwork != null && oPotentialOLNetwork.P2PTeamID == pTeam.UniqueId)
                        {
                            // team has a network assigned
                            bHasNetworkAssigned = true;
                            OLNetworkCounter += 1;
                        }
                    }
                    this.oLogIO.WriteTrace("check FS networks", false);
                    foreach (FSNetwork oPotentialFSNetwork in SyncInfo.Instance.FSNetworks)
                    {
                        if (oPotentialFSNetwork != null && oPotentialFSNetwork.P2PTeamID == pTeam.UniqueId)
                        {
                            // team has a network assigned
                            bHasNetworkAssigned = true;
                            FSNetworkCounter += 1;
                        }
                    }

                    if (bHasNetworkAssigned == false)
                    {
                        // team has no network assigned
                        OLNetworkCounter += 1;
                        FSNetworkCounter += 1;
                    }
                }

                // count active filesystem networks and their existing folders
                this.oLogIO.WriteTrace("count FS networks and folders", false);
                foreach (FSNetwork oFSNetwork in SyncInfo.Instance.FSNetworks)
                {
                    // Only WORK and READY count as active. The folder test below does not depend
                    // on the status, so a network in another state whose folder exists still adds
                    // to FSFolderExists.
                    if (oFSNetwork.Status == NetworkStatus.WORK || oFSNetwork.Status == NetworkStatus.READY)
                    {
                        FSActiveNetworkCounter += 1;
                    }
                    if (System.IO.Directory.Exists(oFSNetwork.FileSharingPath))
                    {
                        FSFolderExists += 1;
                    }
                }

                // count active online store networks and their existing folders
                this.oLogIO.WriteTrace("count OL networks and folders", false);
                foreach (OLNetwork oOLNetwork in SyncInfo.Instance.OLNetworks)
                {
                    if (oOLNetwork.Status == NetworkStatus.WORK || oOLNetwork.Status == NetworkStatus.READY)
                    {
                        OLActiveNetworkCounter += 1;
                    }
                    if (System.IO.Directory.Exists(oOLNetwork.FileSharingPath))
                    {
                        OLFolderExists += 1;
                    }
                }

                // check if there are more folders in the file system than associated with the team > orphaned folders
                this.oLogIO.WriteTrace("check for orphaned folders", false);
                // A subfolder's name is its last backslash-separated segment, so a folder
                // <root>\N1 is looked up as network ID N1. A folder with no matching OL network
                // adds one to both OLFolderExists and OrphanedOLFolders.
                foreach (string strPotentialOrphanedFolder in System.IO.Directory.GetDirectories(SyncInfo.Instance.IniData.FileSharingPath))
                {
                    string[] parts = strPotentialOrphanedFolder.Split(new char[] { '\\' });
                    string strPartName = parts[parts.Length - 1];

                    // check if folder is used by olw
                    if (SyncInfo.Instance.GetOLNetworkByID(strPartName) == null)
                    {
                        OLFolderExists += 1;
                        OrphanedOLFolders += 1;
                    }
                }

                // The array size is the largest of three counts. For the OL array the team rows and
                // the orphan rows are counted together, because both are written to it. Slots left
                // unfilled stay null, so the consumer must handle nulls.
                FSArrayData = new ListViewItem[Math.Max(Math.Max(FSNetworkCounter, FSActiveNetworkCounter), FSFolderExists)];
                // With the example teams above and two orphaned folders, the OL array gets Max(4 +
                // 2, active count, folder count) slots, which is at least 6. The FS array gets at
                // least 2.
                OLArrayData = new ListViewItem[Math.Max(Math.Max(OLNetworkCounter + OrphanedOLFolders, OLActiveNetworkCounter), OLFolderExists)];

                // Only a placeholder. Every row below replaces it with a new item before the row
                // is stored.
                ListViewItem fileItem = new ListViewItem();

                // analyze networks, associated teams and respective folders
                this.oLogIO.WriteTrace("analyze networks, associated teams and respective folders", false);
                foreach (string strTeamName in SyncInfo.Instance.P2PProcessor.GetTeamNames())
                {
                    // Second pass over the same teams in the same order. Rows are appended in team
                    // order, and for each team its OL rows come before its FS rows.
                    bool bHasNetworkAssigned = false;
                    P2PProcessor.Team pTeam = SyncInfo.Instance.P2PProcessor.GetTeambyName(strTeamName);

                    // network analysis
                    this.oLogIO.WriteTrace("check OL networks", false);
                    foreach (OLNetwork oPotentialOLNetwork in SyncInfo.Instance.OLNetworks)
                    {
                        if (oPotentialOLNetwork != null && oPotentialOLNetwork.P2PTeamID == pTeam.UniqueId)
                        {
                            // team has a network assigned
                            strNetworkType = "OL";
                            // SubItems[0] is the item text, so after name and team are added the
                            // path cell has index 3. UseItemStyleForSubItems is false so that the
                            // error color can be set on that single cell.
                            fileItem = new ListViewItem(strNetworkType);
                            fileItem.UseItemStyleForSubItems = false;
                            fileItem.SubItems.Add(oPotentialOLNetwork.NetworkName);
                            fileItem.SubItems.Add(strTeamName);
                            strPath = oPotentialOLNetwork.FileSharingPath;
                            // check if folder path exists
                            if (System.IO.Directory.Exists(oPotentialOLNetwork.FileSharingPath))
                            {
                                // Image index 3 goes to a row whose folder exists and 2 to one
                                // whose folder is missing. FS rows use the same pair.
                                fileItem.ImageIndex = 3;
                                fileItem.SubItems.Add(strPath);
                            }
                            else
                            {
                                fileItem.ImageIndex = 2;
                                // A missing folder replaces the path with an error text, so the
                                // row no longer shows which path was checked.
                                fileItem.SubItems.Add("\\ file(s) missing");
                                fileItem.SubItems[3].ForeColor = this.errorColor;
                            }
                            bHasNetworkAssigned = true;
                            OLArrayData[OLArrayCounter] = fileItem;
                            OLArrayCounter += 1;
                        }
                    }
                    this.oLogIO.WriteTrace("check FS networks", false);
                    foreach (FSNetwork oPotentialFSNetwork in SyncInfo.Instance.FSNetworks)
                    {
                        if (oPotentialFSNetwork != null && oPotentialFSNetwork.P2PTeamID == pTeam.UniqueId)
                        {
                            // team has a network assigned
                            strNetworkType = oPotentialFSNetwork.Type.ToString();
                            // FS rows show the network's own Type as their first cell, while OL
                            // rows show the fixed text OL.
                            fileItem = new ListViewItem(strNetworkType);
                            fileItem.UseItemStyleForSubItems = false;
                            fileItem.SubItems.Add(oPotentialFSNetwork.NetworkName);
                            fileItem.SubItems.Add(strTeamName);
                            strPath = oPotentialFSNetwork.FileSharingPath;
                            // check if folder exists
                            if (System.IO.Directory.Exists(oPotentialFSNetwork.FileSharingPath))
                            {
                                fileItem.ImageIndex = 3;
                                fileItem.SubItems.Add(strPath);
                            }
                            else
                            {
                                fileItem.ImageIndex = 2;
                                fileItem.SubItems.Add("\\ file(s) missing");
                                fileItem.SubItems[3].ForeColor = this.errorColor;
                            }
                            bHasNetworkAssigned = true;
                            FSArrayData[FSArrayCounter] = fileItem;
                            FSArrayCounter += 1;
                        }
                    }

                    // check if associated team has a folder per se
                    if (!bHasNetworkAssigned)
                    {
                        // team has no network assigned
                        this.oLogIO.WriteTrace("check FS networks, no network assigned to team", false);
                        // A team without networks gets a row whose name cell is colored as an
                        // error. Its path cell shows the team's own folder, or an error text when
                        // that folder does not exist.
                        fileItem = new ListViewItem("n/a");
                        fileItem.UseItemStyleForSubItems = false;
                        fileItem.SubItems.Add("not assigned");
                        fileItem.SubItems[1].ForeColor = this.errorColor;
                        fileItem.SubItems.Add(strTeamName);
                        // check if path exists
                        if (!System.IO.Directory.Exists(pTeam.Folder))
                        {
                            fileItem.SubItems.Add("\\ folder is empty");
                            fileItem.SubItems[3].ForeColor = this.errorColor;
                        }
                        else
                        {
                            fileItem.SubItems.Add(pTeam.Folder);
                        }
                        // This row always gets the missing-folder image. WatchFolder then decides
                        // which list receives it; the slot reserved for this team in the other
                        // array stays null.
                        fileItem.ImageIndex = 2;

                        // what kind of network is it?
                        if (pTeam.WatchFolder)
                        {
                            // put entry into filesystem array
                            FSArrayData[FSArrayCounter] = fileItem;
                            FSArrayCounter += 1;
                        }
                        else
                        {
                            // put entry into onlinestore array
                            OLArrayData[OLArrayCounter] = fileItem;
                            OLArrayCounter += 1;
                        }
                    }
                }

                // network folders done, now go through all folders
                this.oLogIO.WriteTrace("analyze all network folders", false);

                // The sharing root is listed a second time here. Every folder without a matching
                // OL network becomes a row in the OL array, after all team rows.
                foreach (string strPotentialOrphanedFolder in System.IO.Directory.GetDirectories(SyncInfo.Instance.IniData.FileSharingPath))
                {
                    string[] parts = strPotentialOrphanedFolder.Split(new char[] { '\\' });
                    string strPartName = parts[parts.Length - 1];

                    // check if folder is used by olw
                    if (SyncInfo.Instance.GetOLNetworkByID(strPartName) == null)
                    {
                        // folder is orphaned
                        fileItem = new ListViewItem("n/a");
                        // ForeColor is set on the item while UseItemStyleForSubItems keeps its
                        // default of true, so the error color applies to the whole row.
                        fileItem.ForeColor = this.errorColor;
                        fileItem.SubItems.Add("missing");
                        fileItem.SubItems.Add("n/a");
                        fileItem.SubItems.Add(strPotentialOrphanedFolder);
                        fileItem.ImageIndex = 2;
                        OLArrayData[OLArrayCounter] = fileItem; // is put into array for olw networks
                        OLArrayCounter += 1;
                    }
                }

                // synchronize with main thread
                if (!diagDialog.IsDisposed && !diagDialog.oDiagCheckFolders.IsDisposed)
                {
                    // The orphan count and both arrays are stored on the folders part, and
                    // PerformFoldersListViewRefresh is then invoked on the dialog thread. Invoke
                    // returns only after that refresh is done.
                    diagDialog.oDiagCheckFolders.orphanedOLFolders = OrphanedOLFolders;
                    diagDialog.oDiagCheckFolders.foldersDetailsDataFS = FSArrayData;
                    diagDialog.oDiagCheckFolders.foldersDetailsDataOL = OLArrayData;

                    // refresh tab FoldersDiagState
                    Diagnostics.RefreshDelegate oDel = new Diagnostics.RefreshDelegate(diagDialog.oDiagCheckFolders.PerformFoldersListViewRefresh);
                    diagDialog.Invoke(oDel);
                }
                else
                {
                    // silent
                }
                
                // done
                this.oLogIO.WriteTrace("option - validate network folders - END", false);
            }
            catch (Exception ex)
            {
                // Any exception ends up here, for example one from Directory.GetDirectories when
                // the sharing root does not exist. In that case nothing is passed to the dialog.
                MessageBox.Show(ex.ToString());
                this.oLogIO.WriteTrace("process error: " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// Generates diag network list view dynamically
        /// </summary>
        private void UpdateNetworksListView()
        {
            try
            {
                // One row per OL network, so the array is sized from the network count and the
                // slots are filled in list order.
                int itemCount = SyncInfo.Instance.OLNetworks.Count;
                ListViewItem[] itemData = new ListViewItem[itemCount];
                // This hashtable carries the two paths reported next to the list: the local peer
                // file name and the ProcessTool folder under the user's application data.
                Hashtable basicNetworkData = new Hashtable();
                ListViewItem listItem = null;
                int itemCounter = 0;

                this.oLogIO.WriteTrace("option - refresh networks list", false);

                // get basic data first and fill up hashtable
                basicNetworkData.Add("processAgent", SyncInfo.Instance.ThisPeerFileName);
                basicNetworkData.Add("processTool", System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + "ProcessTool");
                                
                // networks
                foreach (OLNetwork oNetwork in SyncInfo.Instance.OLNetworks)
                {
                    // variable assignments
                    Hashtable peersResponses = SyncInfo.Instance.SyncEngine.GetHashtableOfResponses(oNetwork);
                    // The responses table fetched just above is per network, and its keys are peer
                    // IDs. It is used further down to test whether a peer has a response entry.
                    int requestedFilesCount = 0;
                    int peerRequestsCount = 0;

                    this.oLogIO.WriteTrace("fill network relevant collections with items", false);
                    int folderCapacity = 0;
                    int recordCount = 0;
                    int recordCountMismatches = 0;

                    // compare the records of each private folder with the folder's capacity
                    if (oNetwork.PrivateFolders != null)
                    {
                        if (oNetwork.PrivateFolders.Count != 0)
                        {
                            foreach (OLFolder oFolder in oNetwork.PrivateFolders)
                            {
                                // Each private folder maps to a database table named after the
                                // network ID and the folder ID joined by an underscore, for
                                // example N1_F7. Its record count is compared with the capacity
                                // reported for that folder in the private store, and each folder
                                // where the two differ adds one mismatch. With three folders of
                                // which one differs, the cell shows 1.
                                string strTableName = oNetwork.NetworkID + "_" + oFolder.FolderID;
                                recordCount = SyncInfo.Instance.OLProcessor.GetDBTableRecordCount(strTableName);
                                folderCapacity = SyncInfo.Instance.OLProcessor.GetFolderCapacity(oNetwork.PrivateStore.Profile, oNetwork.PrivateStore.MapiID, oFolder.FolderPath);
                                if (recordCount != folderCapacity)
                                {
                                    recordCountMismatches += 1;
                                }
                            }
                        }
                    }
                    
                    // instantiation of the list view item
                    listItem = new ListViewItem(oNetwork.NetworkName);
                    listItem.UseItemStyleForSubItems = false;

                    // network status
                    listItem.SubItems.Add(oNetwork.Status.ToString());

                    // number of folders whose records do not match the folder's content
                    if (oNetwork.Status == NetworkStatus.WORK)
                    {
                        // The mismatch count is shown only for a network in WORK state, even
                        // though it is computed for every network above.
                        listItem.SubItems.Add(recordCountMismatches.ToString());
                    }
                    else // hide
                    {
                        listItem.SubItems.Add("n/a");
                    }

                    // number of all invitations belonging to network
                    if (oNetwork.Invitations != null)
                    {
                        listItem.SubItems.Add(oNetwork.Invitations.Count.ToString());
                    }
                    else
                    {
                        listItem.SubItems.Add("n/a");
                    }
                    this.oLogIO.WriteTrace("count files", false);

                    // files in the file sharing folder
                    if (Directory.Exists(oNetwork.FileSharingPath))
                    {
                        // Only .zip files directly inside the sharing folder are counted;
                        // Directory.GetFiles with a pattern does not search subfolders.
                        listItem.SubItems.Add(Directory.GetFiles(oNetwork.FileSharingPath, "*.zip").Length.ToString());
                    }
                    else
                    {
                        listItem.SubItems.Add("n/a");
                    }
                    
                    this.oLogIO.WriteTrace("check peers", false);
                    // A network without peers gets n/a in all three of the last cells, so every
                    // row has the same number of columns.
                    if (oNetwork.Peers.Count != 0)
                    {
                        foreach (SNNetworkPeer networkPeer in oNetwork.Peers)
                        {
                            if (peersResponses.ContainsKey(networkPeer.PeerID))
                            {
                                // count requests of this peer
                                requestedFilesCount = SyncInfo.Instance.SyncEngine.GetCountOfAllPeersRequests(oNetwork.ThisPeer.PeerID, oNetwork);
                            }

                            // count requests of the network peer
                            peerRequestsCount = SyncInfo.Instance.SyncEngine.GetCountOfAllPeersRequests(networkPeer.PeerID, oNetwork);
                        }
                        // After the zip count, the columns are: requested files, peer requests and
                        // number of peers.
                        listItem.SubItems.Add(requestedFilesCount.ToString());
                        listItem.SubItems.Add(peerRequestsCount.ToString());
                        this.oLogIO.WriteTrace("count peers", false);
                        listItem.SubItems.Add(oNetwork.Peers.Count.ToString());
                    }
                    else
                    {
                        listItem.SubItems.Add("n/a");
                        listItem.SubItems.Add("n/a");
                        listItem.SubItems.Add("n/a");
                    }

                    // add tag info, network id
                    listItem.Tag = oNetwork.NetworkID;

                    // insert items into array
                    itemData[itemCounter] = listItem;

                    // increment
                    itemCounter += 1;
                }
                
                // synchronize with main thread
                if (!diagDialog.IsDisposed && !diagDialog.oDiagNetwork.IsDisposed)
                {
                    // The network rows and the path hashtable are stored on the network part
                    // before PerformNetworkListViewRefresh is invoked on the dialog thread.
                    diagDialog.oDiagNetwork.networkDetailsData = itemData;
                    diagDialog.oDiagNetwork.diagNetworkMetaData = basicNetworkData;

                    // refresh
                    Diagnostics.RefreshDelegate oDel = new Diagnostics.RefreshDelegate(diagDialog.oDiagNetwork.PerformNetworkListViewRefresh);
                    diagDialog.Invoke(oDel);
                }
                else
                {
                    // silent
                }
                this.oLogIO.WriteTrace("option - refresh networks list - END", false);
            }
            catch (Exception ex)
            {
                // Errors are only logged, and the list already shown in the dialog stays as it
                // was.
                this.oLogIO.WriteTrace("thrown error: " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// Gets details for current network
        /// </summary>
        /// <param name="strID">network id</param>
        private void UpdatePeersListView(string strID)
        {
            // Builds the peers list and the header texts for the network whose ID equals strID.
            // Only a network in WORK or READY state gets peer rows; an inactive one gets empty
            // header entries. If no network matches, itemData stays null and the hashtable stays
            // empty, and both are still handed to the dialog.
            Hashtable peersResponses = new Hashtable();
            Hashtable basicNetworkData = new Hashtable();
            ListViewItem[] itemData = null;
            string strFoundFilesCount = System.String.Empty;
            string strRequestedFilesCount = System.String.Empty;
            string strCurrentPeersFilesCount = System.String.Empty;
            string strManagersFilesCount = System.String.Empty;
            bool bIsPeerOnline = false;
            int itemIndex = 0;
            ListViewItem listItem = null;

            try
            {
                this.oLogIO.WriteTrace("start", false);

                // iterate over networks
                foreach (OLNetwork network in SyncInfo.Instance.OLNetworks)
                {
                    this.oLogIO.WriteTrace("check network", false);

                    // is it the clicked network ?
                    if (network.NetworkID.Equals(strID))
                    {
                        // verify status
                        if (network.Status == NetworkStatus.WORK || network.Status == NetworkStatus.READY)
                        {
                            // get array of peerDataArray length
                            int peerDataArrayLength = network.Peers.Count;
                            // One slot per peer. Every slot is filled unless the user aborts, and
                            // in that case nothing reaches the dialog.
                            itemData = new ListViewItem[peerDataArrayLength];

                            // put header into collection
                            this.oLogIO.WriteTrace("get title text", false);
                            basicNetworkData.Add("titleText", "Network Details for: " + network.NetworkName);

                            // put network related path variables into collection for operations
                            this.oLogIO.WriteTrace("get network paths", false);
                            basicNetworkData.Add("P2P_Network.xml", network.PrivateNetworkFile);
                            basicNetworkData.Add("filesharingPath", network.FileSharingPath);
                            // The team is looked up by the network's team ID, and its CustomData
                            // is passed to the dialog under the BrowserCustomData key.
                            basicNetworkData.Add("BrowserCustomData", SyncInfo.Instance.P2PProcessor.GetTeam(network.P2PTeamID).CustomData);

                            this.oLogIO.WriteTrace("check network, analyze peers", false);

                            // get details about each peer
                            foreach (SNNetworkPeer networkPeer in network.Peers)
                            {
                                // Checked before each peer, so that processing can stop between
                                // rows. Clearing the flag here limits the abort to this single
                                // run.
                                if (bAbortOperation)
                                {
                                    // user has cancelled operation, get out
                                    this.oLogIO.WriteTrace("operation aborted by user", false);
                                    bAbortOperation = false;
                                    return;
                                }

                                // amount of files offered and requested
                                peersResponses = SyncInfo.Instance.SyncEngine.GetHashtableOfResponses(network);
                                // The responses table was fetched again just above for this peer,
                                // so each row uses the responses as they are at that moment.
                                // listItem is cleared before the new row is built.
                                listItem = null;

                                // display peer state
                                if (networkPeer.OnlineState)
                                {
                                    bIsPeerOnline = true;
                                }
                                else
                                {
                                    bIsPeerOnline = false;
                                }

                                this.oLogIO.WriteTrace("count files now", false);
                                // The local peer is recognised by comparing IDs as strings. Its
                                // row gets the own-peer color and a (me) suffix.
                                if (networkPeer.PeerID.ToString().Equals(SyncInfo.Instance.ThisPeer.PeerID))
                                {
                                    listItem = new ListViewItem(networkPeer.PeerName + " (me)");
                                    listItem.ForeColor = this.thisPeersColor;
                                }
                                else
                                {
                                    listItem = new ListViewItem(networkPeer.PeerName);
                                }

                                // use styles for all subitems
                                listItem.UseItemStyleForSubItems = false;

                                // offered
                                this.oLogIO.WriteTrace("count files now - detected", false);
                                // A peer with no response entry gets "n/a" as its offered cell, so
                                // the fixed index 2 used below still points at the requested cell.
                                if (peersResponses.ContainsKey(networkPeer.PeerID))
                                {
                                    // key detected
                                    strFoundFilesCount = peersResponses[networkPeer.PeerID].ToString();
                                    // The offered cell shows the peer's response count over the
                                    // local peer's total requests. For example, 5 / 8 is colored
                                    // red because 5 is less than 8. Convert.ToInt32 throws on a
                                    // count that is not numeric, which ends the whole refresh in
                                    // the catch below.
                                    int intFoundFilesCount = SyncInfo.Instance.SyncEngine.GetCountOfAllPeersRequests(network.ThisPeer.PeerID, network);
                                    strRequestedFilesCount = intFoundFilesCount.ToString();

                                    // color row red, if current peer it doesnt tell relevant difference
                                    if (networkPeer.PeerID.Equals(SyncInfo.Instance.ThisPeer.PeerID))
                                    {
                                        // for current peer comparison makes no sense, number of all requests will always be more
                                        listItem.SubItems.Add("---");
                                        // For the local peer the comparison is replaced by ---,
                                        // colored like the rest of its row.
                                        listItem.SubItems[1].ForeColor = this.thisPeersColor;
                                    }
                                    else
                                    {
                                        listItem.SubItems.Add(strFoundFilesCount + " / " + strRequestedFilesCount);

                                        if (System.Convert.ToInt32(strFoundFilesCount) < System.Convert.ToInt32(strRequestedFilesCount))
                                        {
                                            listItem.SubItems[1].ForeColor = this.errorColor;
                                        }
                                    }
                                }
                                else
                                {
                                    // key not found
                                    listItem.SubItems.Add("n/a");
                                }

                                // get number of files for each peer
                                strCurrentPeersFilesCount = SyncInfo.Instance.SyncEngine.GetCountOfSelectedPeersRequests(networkPeer.PeerID, network)[0].ToString();
                                // Element 0 in the line above and element 1 here come from two
                                // separate calls with the same arguments. Together they form the
                                // requested cell, first value over second value.
                                strManagersFilesCount = SyncInfo.Instance.SyncEngine.GetCountOfSelectedPeersRequests(networkPeer.PeerID, network)[1].ToString();

                                // requested
                                if (networkPeer.PeerID.Equals(SyncInfo.Instance.ThisPeer.PeerID))
                                {
                                    // for current peer comparison makes no sense, number of all requests will always be more
                                    listItem.SubItems.Add("---");
                                    listItem.SubItems[2].ForeColor = this.thisPeersColor;
                                }
                                else
                                {
                                    // count the number of requests the peer deposited compared to the files offered by the network around
                                    listItem.SubItems.Add(strCurrentPeersFilesCount + " / " + strManagersFilesCount);

                                    // The cell turns red when the first value is below the second.
                                    // For example, 2 / 4 is red, and 4 / 4 keeps the default
                                    // color.
                                    if (System.Convert.ToInt32(strCurrentPeersFilesCount) < System.Convert.ToInt32(strManagersFilesCount) && !networkPeer.PeerID.Equals(SyncInfo.Instance.ThisPeer.PeerID))
                                    {
                                        listItem.SubItems[2].ForeColor = this.errorColor;
                                    }
                                }

                                // attach tagdata, used when navigating list
                                listItem.Tag = networkPeer.PeerID;

                                // online state of the peer
                                listItem.ImageIndex = Convert.ToInt32(bIsPeerOnline);

                                // add data to array for final displaying
                                itemData[itemIndex] = listItem;

                                // increment array index counter
                                itemIndex++;
                            }

                            // Checked once more after the loop, so an abort requested while the
                            // last peer was being built also keeps the rows built so far from
                            // being shown.
                            if (bAbortOperation)
                            {
                                // user has cancelled operation, get out
                                this.oLogIO.WriteTrace("operation aborted by user", false);
                                bAbortOperation = false;
                                return;
                            }

                            // put peers header and network info into collection
                            basicNetworkData.Add("peersTitleText", "Peers of: " + network.NetworkName);
                            // ToString is called on the team ID, network ID, team name and manager
                            // ID. If any of them is null, this throws and the catch below reports
                            // it.
                            basicNetworkData.Add("networkInfoText", "Team ID: " + network.P2PTeamID.ToString() + " | Network ID: " + network.NetworkID.ToString() + " | Team: " + network.P2PTeamName.ToString() + " | Manager ID: " + network.ManagerPeerID.ToString() + " | Manager: " + network.ManagerUserName);
                        }
                        else
                        {
                            // network is not active, nothing to display
                            basicNetworkData.Add("titleText", string.Empty);
                            // The same six keys are added as for an active network, so the dialog
                            // finds every key in both cases. Here the values are empty, except for
                            // the info text, which is n/a.
                            basicNetworkData.Add("P2P_Network.xml", string.Empty);
                            basicNetworkData.Add("filesharingPath", string.Empty);
                            basicNetworkData.Add("BrowserCustomData", string.Empty);
                            basicNetworkData.Add("peersTitleText", string.Empty);
                            basicNetworkData.Add("networkInfoText", "n/a");
                        }
                    }
                    else
                    {
                        // no changes, verify other networks
                    }
                }

                // synchronize with main thread
                if (!diagDialog.IsDisposed && !diagDialog.oDiagNetwork.IsDisposed)
                {
                    // fill related detail list
                    diagDialog.oDiagNetwork.peerDetailsData = itemData;
                    // Both fields are replaced together before PerformNetworkPeersListViewRefresh
                    // is invoked on the dialog thread.
                    diagDialog.oDiagNetwork.diagNetworkMetaData = basicNetworkData;
                    Diagnostics.RefreshDelegate oDel = new Diagnostics.RefreshDelegate(diagDialog.oDiagNetwork.PerformNetworkPeersListViewRefresh);
                    diagDialog.Invoke(oDel);
                }
                else
                {
                    // silent
                }
                this.oLogIO.WriteTrace("end", false);
            }
            catch (Exception ex)
            {
                // Also reached through a duplicate key, because Hashtable.Add throws when more
                // than one network has the ID strID.
                MessageBox.Show(ex.ToString());
                this.oLogIO.WriteTrace("unregularity: " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// Determines data associated with the current client and its user
        /// </summary>
        private void UpdateMetaData()
        {
            // Collects the local peer's identity and two configured paths, and counts orphaned
            // folders under the sharing root in the same way the folder check does. Both results
            // are then handed to the form.
            Hashtable metaData = new Hashtable();
            int OrphanedOLFolders = 0;

            try
            {
                this.oLogIO.WriteTrace("option - refresh network meta data", false);

                //---------------------
                // find orphaned folders
                // verify if networkid can be found within xml, otherwise it is an orphaned networkfolder
                //---------------------
                this.oLogIO.WriteTrace("find orphaned folders", false);

                // A subfolder whose last path segment matches no OL network ID counts as orphaned.
                // Only the count is kept here, not the paths.
                foreach (string strPotentialOrphanedFolder in System.IO.Directory.GetDirectories(SyncInfo.Instance.IniData.FileSharingPath))
                {
                    string[] parts = strPotentialOrphanedFolder.Split(new char[] { '\\' });
                    string strPartName = parts[parts.Length - 1];

                    // check if folder is used by olw
                    if (SyncInfo.Instance.GetOLNetworkByID(strPartName) == null)
                    {
                        OrphanedOLFolders += 1;
                    }
                }


                // put peer data into collection
                metaData.Add("DemoUser", "" + SyncInfo.Instance.ThisPeer.PeerID);
                // Each of these three values is concatenated with an empty string, which turns it
                // into a string and turns a null value into an empty string.
                metaData.Add("DemoPass", "" + SyncInfo.Instance.ThisPeer.PeerName);
                metaData.Add("managingMail", "" + SyncInfo.Instance.ThisPeer.EmailAddress);
                // The two paths from the ini data are added as they are, without that conversion.
                metaData.Add("P2PNOTIFICATIONS", SyncInfo.Instance.IniData.NotificationPath);
                metaData.Add("IdentityPath", SyncInfo.Instance.IniData.LegitimationPath);

                // synchronize with main thread
                if (!diagDialog.IsDisposed)
                {
                    // update listview with meta data
                    diagDialog.orphanedOLFolders = OrphanedOLFolders;
                    // Only the form's own disposal is checked, because this data goes to the form
                    // itself and not to one of its parts.
                    diagDialog.diagMetaData = metaData;

                    // refresh
                    Diagnostics.RefreshDelegate oDel = new Diagnostics.RefreshDelegate(diagDialog.PerformPeerInfoRefresh);
                    // In Process this runs after GetPeerData, so the paths and the decrypted data
                    // are already stored on the form when PerformPeerInfoRefresh is invoked.
                    diagDialog.Invoke(oDel);
                }
                else
                {
                    // no refresh
                }
                // done
                this.oLogIO.WriteTrace("option - refresh network meta data - END", false);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
                this.oLogIO.WriteTrace("process error: " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// Refreshes the paths and the decrypted peer data of the dialog
        /// </summary>
        private void GetPeerData()
        {
            try
            {
                // read overview (without lock)
                string xmlString = SyncInfo.Instance.ThisPeerFileName;
                // The peer file is read before the disposal check, so a read error is logged even
                // when the dialog is already gone.
                string strXml = FileIO.ReadTextFileWithoutLock(xmlString);

                // dialog might be disposed
                if (!diagDialog.IsDisposed)
                {
                    // refresh path info
                    diagDialog.iniPath = SyncInfo.Instance.IniData.IniFileName;
                    // These are plain field writes from the calling thread with no Invoke; this
                    // method does not redraw the form.
                    diagDialog.peerFilePath = SyncInfo.Instance.ThisPeerFileName;
                    // The same ProcessTool folder under application data that
                    // UpdateNetworksListView reports as processTool.
                    diagDialog.tempPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "\\" + "ProcessTool";

                    // decrypt overview
                    diagDialog.strXMLAll = EncryptionIO.DecryptString(strXml, SyncInfo.Instance.OLProcessor, true, false);
                    // configFolderPath receives the ini file name, the same value that iniPath
                    // gets above.
                    diagDialog.configFolderPath = SyncInfo.Instance.IniData.IniFileName;

                    // application path
                    diagDialog.appPath = MiscIO.GetAppPath();
                }
                this.oLogIO.WriteTrace("option - refresh peer data - END", false);
            }
            catch (Exception ex)
            {
                // Errors are only logged. Fields set before the failure keep their new values.
                this.oLogIO.WriteTrace("unregularity: " + ex.ToString(), true);
            }
        }
    }
}
