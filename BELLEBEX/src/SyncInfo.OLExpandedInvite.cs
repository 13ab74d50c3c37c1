/*
 * Exports a set of folders of an existing OL network into package files, puts them in the
 * network's file sharing area and records them as the network's initial data.
 * InviteUsersToOLExpandedNetwork first resolves the network and its P2P team. It then clears the
 * temp area, sizes each folder to split a wait-dialog progress bar, and asks OLProcessor to export
 * each folder, polling its progress and error flags until each one finishes. The resulting EG*.SN3
 * files are renamed with an ID from MiscIO.GetSmallID(4), copied and shared, and a
 * FolderInitialData entry keyed by that ID is stored on the network. User aborts and failures
 * outside the export loop roll back the shared files, the entry and the folders themselves, and
 * the dialog, if shown, is closed on every path.
 */
using System;
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Forms;
using System.IO;

using BELVITOR;
using BELDADEX;
using System.Threading;
using OLProcessor;
using P2PProcessor;

namespace BELLEBEX
{
    public sealed partial class SyncInfo
    {
        #region Methods
        
        #region New OL
        
        #region	InviteUsersToOLExpandedNetwork


        /// <summary>
        /// Invites specified users to an existing OL network
        /// </summary>
        /// <param name="networkID">The ID of the network</param>
        /// <param name="users">Users to join the network</param>
        /// <param name="foldersAsXml">The initial content to share among network members. If null, no content will be shared.</param>
        /// <param name="ownerForm">the form that shows this wait dialog</param>
        /// <returns>True if success</returns>
        
        public bool InviteUsersToOLExpandedNetwork(string networkID,ArrayList users, string foldersAsXml, Form ownerForm)
        {
            // tempName is declared outside the try because the outer catch uses it to find the
            // shared files and the initial-data entry to remove.
            WaitDialog          waitDialog = null;
            FolderInitialData   folderInitialData = null;
            string              tempName = string.Empty;
            // retValue becomes true only after the initial data entry is stored and written; every
            // failure or abort path leaves it false.
            bool                retValue=false;
            OLNetwork           olNetwork=GetOLNetworkByID(networkID);

            // A missing network ends the call before any dialog or file work, so the catch blocks
            // below can rely on olNetwork being set.
            if(olNetwork == null)
            {
                    log.Write("Cannot find the OL Network with ID:"+networkID+" in the SyncInfo!",true);
                    return false;
            }
            
            // An empty folder list returns false at once; nothing has been exported or shared yet.
            ArrayList arStoreInfo = olNetwork.GetFoldersListByXML(foldersAsXml);
            StringCollection scNewIDOtherFolders = new StringCollection();
            if(arStoreInfo.Count==0)
                return false;

            log.WriteTraceSection("Inviting users to OL expanded network");

            // The team is only checked for existence; a missing one ends with false before the
            // try, so no rollback runs.
            global::P2PProcessor.Team team = this.p2pProcessor.GetTeam(olNetwork.P2PTeamID);
            if(team == null)
            {
                log.Write("Cannot find the P2P Network with ID:"+olNetwork.P2PTeamID+" in the SyncInfo!",true);
                return false;
            }

            try
            {
                log.WriteTraceSection("Preparing to create OL links for all users");
                /////////////////////////////////////////////////////////////////////////
                
                int     imax=0,iVal=0;
                // percentage and sharedSpace are reused across the sizing and export loops;
                // totalSharedSpace sums every folder's capacity and divides each folder's share of
                // the bar.
                double  percentage=0,sharedSpace=0,totalSharedSpace=0;
                
                //we need to estimate the amount of work to be done in 
                //this operation and update progress bar accordingly

                int initialFolderPercentage=3;
                // The bar is split as 0 to 3 for preparation (set to 1, then 2, then 3), 3 to 97
                // for the folder exports in proportion to capacity, and 97 to 100 for packaging
                // and finishing.
                int finalPercentage=3;
                string message1=string.Empty,
                       message2=string.Empty,
                       message3=string.Empty;
               // Copies of OLProcessor.ProgressStatus1 and ProgressStatus2, read on each poll;
               // status 1 or 2 chooses the first label's text.
               long ProgressStatus1=0;
				long ProgressStatus2=0;

                try
                {
                // Without an owner form the method runs with no dialog, so no progress is shown
                // and no abort can be requested.
                if(ownerForm!=null)
                {
                    waitDialog=new WaitDialog(languageIO,ownerForm,true);
                    waitDialog.lblHeader.Text=languageIO.TransMsg(LanguageKeys.LKoffline_Exporting_data);
                    waitDialog.idOL=true;
                    waitDialog.picBoxIcon.Visible=true;
                    waitDialog.Text="OL Export";   
                    waitDialog.Opacity=100;
                    waitDialog.lblStatusDescription.Text = languageIO.TransMsg(LanguageKeys.LKPreparing)+" "+
                                                            languageIO.TransMsg(LanguageKeys.LKto_create_initial_data);

                    waitDialog.progressBarComplete.Value=0;
                    waitDialog.progressBarComplete.Visible=true;
                    waitDialog.Show();
                    waitDialog.Refresh();
                    // DoEvents lets the newly shown dialog paint and take input while this method
                    // keeps the UI thread busy.
                    System.Windows.Forms.Application.DoEvents();
                    waitDialog.BringToFront();
                }
               


                //We need to estimate and distribute the proportion of progress for each folder relative to its size
                //Let's calculate the total size of folders first
                
                imax=0;
                
				lock(OLNetworks.SyncRoot)
				{
					foreach(OLNetwork lnet in OLNetworks)
					{
						if(lnet.PrivateFolders!=null)
							imax+=lnet.PrivateFolders.Count;
					}
				}
				
                // The temp area is emptied first so the later EG*.SN3 scan of the 0000 subfolder
                // only sees files from this run.
                if(!Directory.Exists(iniData.TempPath))
                {
                    Directory.CreateDirectory(iniData.TempPath);
                }
                //delete the existing folders and content in the temp directory
                string [] dirs=Directory.GetDirectories(iniData.TempPath);
                foreach(string dd in dirs)
                {
					Directory.Delete(dd,true);
                }

                string [] ss=Directory.GetFiles(iniData.TempPath);
                foreach(string f in ss)
                {
                    FileIO.DeleteFileComplete(f);
                }


                
                // Every folder export writes into this one subfolder, which is scanned for
                // packages and removed once the initial data is recorded.
                string newDir=iniData.TempPath+@"\0000";
                
                Directory.CreateDirectory(newDir);
                

                // Start time for the timing trace written after packaging when the log level is 2
                // or more.
                DateTime beginCreateExport = DateTime.UtcNow;

                if(waitDialog!=null)
                {
                    waitDialog.progressBarComplete.Value=1;
                    waitDialog.Refresh();
                    System.Windows.Forms.Application.DoEvents();
                    waitDialog.BringToFront();
                }

                //now we move to an arraylist of primary folders;
                try
                {
                    iVal=0;
                    ArrayList arExportInfo=new ArrayList(arStoreInfo.Count);
                    // The date and initial history are computed once so every exported folder
                    // carries the same modification date and history.
                    string modificationDate = BELVITOR.DateIO.GetDateAsString1();
                    string initialHistory = OLVersionDBItem.GetInitialHistory(modificationDate, thisPeer.PeerID, 0);
                    
                    // Each folder's ID is collected for the FolderInitialData record, and an info
                    // array is built: [0] start percentage, [1] capacity (later its share of the
                    // bar), [2] folder name, [3] whether the capacity was positive.
                    foreach(OLFolder stTemp in arStoreInfo)
                    {
                        scNewIDOtherFolders.Add(stTemp.FolderID);

                        object [] arInfo=new object[4];
                        //What is the default space alot for each local folder?
                        sharedSpace=this.OLProcessor.GetFolderCapacity(
                            olNetwork.PrivateStore.Profile,
                            olNetwork.PrivateStore.MapiID,
                            stTemp.FolderPath);
                        
                        // A positive capacity marks the folder as initialized; zero is replaced by
                        // 10 so the folder still gets a slice of the bar and is marked
                        // uninitialized; a negative value is kept as is and also marked
                        // uninitialized.
                        if(sharedSpace>0)
                            arInfo[3]=true;
                        else
                        {
                            if(sharedSpace==0)
                                sharedSpace=10; // Assign 10M;
                            arInfo[3]=false;
                        }
                        
                        

                        totalSharedSpace+=sharedSpace;

                        arInfo[0]=0d; //percentage
                        arInfo[1]=sharedSpace;
                        arInfo[2]=FileIO.GetFoldernameOfPath(stTemp.FolderPath);

                        // Inserting at iVal as it counts up appends, so arExportInfo keeps the
                        // order of arStoreInfo; the export loop pairs them by index.
                        arExportInfo.Insert(iVal,arInfo);
                        iVal++;
                    }

                    //Let's update the dialog to show that we're about to do exportation
                    if(waitDialog!=null)
                    {
                        waitDialog.progressBarComplete.Value=initialFolderPercentage-1;
                        waitDialog.Refresh();
                        System.Windows.Forms.Application.DoEvents();
                        waitDialog.BringToFront();

                        // Start points and shares are assigned only when a dialog exists, since
                        // only the dialog branch of the export loop reads them.
                        percentage=initialFolderPercentage;
                        iVal=0;
                        for(;iVal<arExportInfo.Count;iVal++)
                        {
                            object [] arInfo=(object[])arExportInfo[iVal];
                            sharedSpace=(double)arInfo[1];

                            // Worked example: capacities 30 and 10 give a total of 40; the first
                            // folder gets 94*30/40 = 70.5 points starting at 3, the second
                            // 94*10/40 = 23.5 starting at 73.5, ending at 97.
                            double partOfWork=((100-initialFolderPercentage-finalPercentage)*sharedSpace)/totalSharedSpace;

                            arInfo[0]=percentage;
                            arInfo[1]=partOfWork;

                            percentage+=partOfWork;
                            arExportInfo[iVal]=arInfo;
                        }
                    }

                    if(waitDialog!=null)
                    {
                        waitDialog.progressBarComplete.Value=3;
                        waitDialog.Refresh();
                        System.Windows.Forms.Application.DoEvents();
                        waitDialog.BringToFront();
                    }

                    iVal=0;

                    message1=Language.TransMsg(LanguageKeys.LKExporting_offline_folder)+" : ";
                    message2=Language.TransMsg(LanguageKeys.LKcreating_offline_package_for)+" : ";
                    message3=Language.TransMsg(LanguageKeys.LKprogress_info)+" : ";
                    double folderStartPercentage=0;
                    double folderPartOfWork=0;
                    double folderPartOfWorkOneUnit=0;
                    string folderName=string.Empty;

                    foreach(OLFolder olfolder in arStoreInfo)
                    {
                        // The abort check, the skip for uninitialized folders and the per-folder
                        // progress setup all sit inside this dialog branch; with no dialog every
                        // folder goes straight to export.
                        if(waitDialog!=null)
                        {
                            if(waitDialog.AbortedByUser)
                            {     
                                AbortedByUser = true;
                                break;
                            }

                            // iVal advances only here, keeping arExportInfo in step with the
                            // folder being handled.
                            object [] arInfo=(object[])arExportInfo[iVal];
                            
                            iVal++;

                            folderStartPercentage=(double)arInfo[0];
                            folderPartOfWork=(double)arInfo[1];
                            // Dividing by 100 treats ProgressPosition as a percentage of this
                            // folder's work: with a 70.5 share starting at 3, position 50 puts the
                            // bar at 3 + 50*0.705 = 38.25, shown as 38.
                            folderPartOfWorkOneUnit=folderPartOfWork/100;
                            folderName=(string)arInfo[2];

                            percentage=folderStartPercentage;
                                            
                            bool isLocalFolderInitialized = (bool)arInfo[3];
                            // A folder whose capacity was not positive is not exported; only a
                            // table for it is created under the network, then the loop moves on.
                            if (isLocalFolderInitialized == false)
                            {
                                try
                                {
                                    // Setting Value outside the bar's range throws
                                    // ArgumentOutOfRangeException, so failures here are ignored to
                                    // keep the export going.
                                    waitDialog.progressBarComplete.Value=(int)percentage;
                                }
                                catch(Exception ){}

                                waitDialog.lblStatusDescription.Text = message2 + folderName;
                                waitDialog.lblStatusDescription2.Text = string.Empty;
                                waitDialog.Refresh();
                                System.Windows.Forms.Application.DoEvents();
                                waitDialog.BringToFront();

                                OLProcessor.CreateFolderTable(olNetwork.NetworkID, olfolder.FolderID);

                                continue;
                            }                            
                        }

                        
                        // The export is started here and then polled below until
                        // OLProcessor.ProgressFinished turns true.
                        OLProcessor.ExportSingleFolderByID(
                            olNetwork.NetworkID,
                            iniData.TempPath,
                            newDir,
                            olfolder.FolderID,
                            
                            true,//refreshDatabase
                            true,//password protected
                            true,//append date to virtual file name
                            modificationDate,
                            thisPeer.PeerID, //from peer
                            0,
                            initialHistory);
                        
                        // Polls every 100 ms, pumping messages each time so an abort from the
                        // dialog can be seen; an abort interrupts the processor's current thread
                        // and leaves the poll.
                        while(!OLProcessor.ProgressFinished)
                        {
                            if(waitDialog!=null)
                            {
                                if(waitDialog.AbortedByUser)
                                {     
                                    AbortedByUser = true;
                                    this.OLProcessor.InterruptCurrentThread();
                                    break;
                                }

                                ProgressStatus1=this.OLProcessor.ProgressStatus1;
                                ProgressStatus2=0;

                                percentage=folderStartPercentage+(this.OLProcessor.ProgressPosition)*folderPartOfWorkOneUnit;
                                try
                                {
                                    waitDialog.progressBarComplete.Value=(int)percentage;
                                }
                                catch(Exception ){}
                            
                                if(ProgressStatus1>0)
                                {
                                    // ProgressStatus2 is only read when ProgressStatus1 is
                                    // positive; otherwise it stays 0 and the second label is
                                    // cleared.
                                    if(ProgressStatus1==1)
                                        waitDialog.lblStatusDescription.Text=message1+folderName;
                                    if(ProgressStatus1==2)
                                        waitDialog.lblStatusDescription.Text=message2+folderName;
                                    ProgressStatus2=this.OLProcessor.ProgressStatus2;
                                }
                                if(ProgressStatus2>0)
                                {
                                    waitDialog.lblStatusDescription2.Text=message3+ProgressStatus2.ToString();
                                }
                                else
                                {
                                    waitDialog.lblStatusDescription2.Text=string.Empty;
                                }
                                waitDialog.Refresh();
                                waitDialog.BringToFront();
                            
                            }
                            System.Windows.Forms.Application.DoEvents();
                            Thread.Sleep(100);
                        }
                        
                        if(waitDialog!=null)
                        {
                            // After an abort the folder loop also stops, skipping the error flag
                            // check for this folder.
                            if(waitDialog.AbortedByUser)
                            {     
                                AbortedByUser = true;
                                break;
                            }
                        }

                        // Error flags from the processor become an exception that the catch below
                        // turns into a false result.
                        if(this.OLProcessor.ProgressHasErrorFlags)
                        {
                            throw(new Exception("Error during Exporting: "+this.OLProcessor.ProgressStatusFlags));
                        }
                    }
                }
                catch(Exception ecxception)
                {
                    // Export-stage failures end the method here with false; the finally block
                    // still closes the dialog.
                    log.Write("Error while exporting: "+ecxception.ToString(),true);
                    
                    return false;
                }
                
                if(waitDialog!=null)
                {
                    if(waitDialog.AbortedByUser)
                    {     
                        
                        AbortedByUser = true;
                        // An abort is raised as UserAbortException so both outer catches skip
                        // their error boxes but the cleanup still runs.
                        throw(new UserAbortException("Client aborted. Initial content folders creation process failed."));
                    }

                    waitDialog.progressBarComplete.Value=100-finalPercentage;
                    waitDialog.lblStatusDescription.Text=Language.TransMsg(LanguageKeys.LKFinalizing);
                    waitDialog.lblStatusDescription2.Text=string.Empty;
                    waitDialog.Refresh();
                    System.Windows.Forms.Application.DoEvents();
                    waitDialog.BringToFront();
                }
                
                try
                {
                    // The integrity check runs only when no NF*.SNC notification files are
                    // pending, and the count is stored once the scan succeeds; any failure here is
                    // logged and does not stop the invitation.
                    string [] files = Directory.GetFiles(iniData.NotificationPath,"NF*.SNC");
                    syncEngine.CountOfNotifications = files.Length;
                    if(files.Length==0)
                    {
                        string createdSummarySQLiteFile = string.Empty;
                        syncEngine.CheckTTsIntegrity(olNetwork, true, ref createdSummarySQLiteFile);
                    }
                }
                catch(Exception e)
                {
                    log.Write("SyncInfo.SAImportFromSSEXE : Failed to scan and process pending TTs - "+e.ToString(), true);
                }

                // Each package file gets a new name: a file EGx.SN3 becomes EG-<tempName>-EGx.SN3,
                // which the rollback pattern EG-<tempName>-EG*.SN3 finds again.
                string [] arFileWhatTheFuck = Directory.GetFiles(newDir,"EG*.SN3");
                int totalZipFiles = arFileWhatTheFuck.Length;
                string newZipName = string.Empty;
                // tempName identifies this batch: it prefixes the shared file names and keys the
                // FolderInitialData entry.
                tempName = BELDADEX.MiscIO.GetSmallID(4);
                long zipfilesSizeInBytes = 0;
                
                try
                {
                    int counter = arFileWhatTheFuck.Length;
                    int sercertnumber = 1;
                    // Each file is copied to the sharing path, counted into the byte total,
                    // deleted locally, then shared through P2PProcessor; a failure part way leaves
                    // earlier files shared, and the rollback deletes them by pattern.
                    foreach (string file in arFileWhatTheFuck)
                    {
                        newZipName = "EG-" + tempName + "-" + Path.GetFileName(file);

                        if (waitDialog != null)
                        {
                            waitDialog.lblStatusDescription2.Text = Language.TransMsg(BELDADEX.LanguageKeys.LKzipping) + " : " + sercertnumber.ToString() + " / " + counter.ToString();
                            waitDialog.Refresh();
                            waitDialog.BringToFront();
                            sercertnumber++;
                        }
                        string destPath = olNetwork.FileSharingPath + @"\" + newZipName;
                        FileIO.CopyFile(file, destPath);
                        // The size is read from the local file before it is deleted.
                        zipfilesSizeInBytes += FileIO.GetFileSizeinBytes(file);
                        FileIO.DeleteFileComplete(file);
                        log.WriteTrace("Folder file " + destPath + " is copied into the communication area ", false);

                        this.P2PProcessor.ShareFile(destPath);
                    }
                }
                catch (Exception ex)
                {
                    // A copy or share failure is logged and rethrown so the rollback runs.
                    InfoLog.Write("Error zip files to a communication location: " + ex.ToString(), true);
                    throw;
                }

                InfoLog.WriteTrace("Zip is Ok, Files are placed in Area", false);
                
                InfoLog.WriteTrace("(" + totalZipFiles.ToString() + ") in total file added to the communication area", false);

                try
                {
                    //Update Progress bar
                    if(waitDialog!=null)
                    {
                        // Moves the bar by one, from 97 to 98 after the finalizing step; an
                        // out-of-range value is ignored.
                        try{waitDialog.progressBarComplete.Value+=1;}
                        catch(Exception){}
                        waitDialog.lblStatusDescription2.Text=string.Empty;
                        waitDialog.Refresh();
                    }

                    //Progress debug
                    if((int)InfoLog.curLogLevel >= 2)
                    {
                        DateTime endCreateExport = DateTime.UtcNow;
                        // The elapsed time is only logged when the clock moved forward.
                        if (endCreateExport > beginCreateExport)
                        {
                            TimeSpan ddd = endCreateExport - beginCreateExport;
                            InfoLog.WriteTrace("Time taken for initial folder creation endTime-currentTime=" + ddd.ToString(), false);
                        }
                    }
                    
                    // The collection is created on first use so the new entry has somewhere to go.
                    if(olNetwork.FolderInitialDataCollection==null)
                    {
                        olNetwork.FolderInitialDataCollection=new Hashtable();
                    }

                    // The record carries the batch ID, file count, total byte size, this peer's ID
                    // and the exported folder IDs, and is marked Imported and MessageShown before
                    // it is stored.
                    folderInitialData=new FolderInitialData(olNetwork.NetworkID, 
                        tempName,
                        totalZipFiles, 
                        zipfilesSizeInBytes, 
                        this.ThisPeer.PeerID,
						scNewIDOtherFolders);

					folderInitialData.Imported = true;
                    folderInitialData.MessageShown=true;
                    // Hashtable.Add throws on an existing key, so a repeated tempName fails here
                    // and leads to the rollback.
                    olNetwork.FolderInitialDataCollection.Add(tempName,folderInitialData);
                    InfoLog.WriteTrace(" Added to network " + olNetwork.NetworkID + " : tempname=" + tempName + " : number of files=" + totalZipFiles.ToString() + " : zipfilesSizeInBytes=" + zipfilesSizeInBytes.ToString() + " via processing peer " + this.ThisPeer.PeerID + " fromPeer=" + scNewIDOtherFolders.Count.ToString(), false);

					//We clear the subfolders and remove the temp folder
                    BELVITOR.FileIO.RemoveDirectory(newDir,true,true);
                
                    olNetwork.WriteTeamCustomData();

                    Instance.InfoLog.WriteTrace(" team custome data written", false);

                    if(waitDialog!=null)
                    {
                        waitDialog.progressBarComplete.Value=100;
                        waitDialog.Refresh();
                    }
                                        
                    retValue=true;

                    InfoLog.WriteTrace("Invitation Finished OK" + olNetwork.NetworkName + "  network ID = " + olNetwork.NetworkID, false);
                    InfoLog.WriteTraceSection("Finished Inviting users to OL expanded network");
                }
                catch(Exception e)
                {
                    // Errors in this stage are logged and rethrown so the outer catch removes the
                    // shared files and any entry already added.
                    InfoLog.Write("Error while invitation...: "+e.ToString(),true);
                    throw;
                }
                }
                catch(Exception exc)
                {
                    // Types are compared exactly: a UserAbortException is only traced, anything
                    // else is logged and reported to the user, and both are rethrown to the
                    // cleanup.
                    if (exc.GetType() == typeof(UserAbortException))
                        InfoLog.WriteTrace("User aborted process. Deleting created files...", false);
                    else
                    {
                        InfoLog.Write("Error while invitation: " + exc.ToString(), true);
                        MessageBox.Show(Language.TransMsg(LanguageKeys.LKfailed), Language.TransMsg(LanguageKeys.LKerror), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                    }
                    throw;
                }
            }
            catch(Exception exception)
            {
                string emsg = languageIO.TransMsg(LanguageKeys.LKfailed);
                log.Write("Error while invitation: " + exception.ToString(), true);

                // Exact type comparison means subclasses of the access exceptions fall to the
                // general branch; the two access exceptions add privilege hints to the message,
                // and user aborts get no message box.
                if (exception.GetType() == typeof(OLAccessException1))
                {
                    emsg += Environment.NewLine;
                    emsg += languageIO.TransMsg(LanguageKeys.LKcheck_olaccess_privileges);
                    MessageBox.Show(emsg, languageIO.TransMsg(LanguageKeys.LKerror), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                }
                else if (exception.GetType() == typeof(OLAccessException2))
                {
                    emsg += Environment.NewLine;
                    emsg += languageIO.TransMsg(LanguageKeys.LKcheck_olaccess_privileges);
                    emsg += Environment.NewLine;
                    emsg += languageIO.TransMsg(LanguageKeys.LKmigrate_olsecurities_by_admin);
                    MessageBox.Show(emsg, languageIO.TransMsg(LanguageKeys.LKerror), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                }
                else if (exception.GetType() != typeof(UserAbortException))
                    MessageBox.Show(emsg, languageIO.TransMsg(LanguageKeys.LKerror), MessageBoxButtons.OK, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
                //Let's clean some data
                string [] pfiles = Directory.GetFiles(olNetwork.FileSharingPath,
                    "EG-"+tempName+"-EG*.SN3");
                // Every shared file of this batch is deleted and the deletion recorded through
                // HashFileOperation.
                foreach(string file in pfiles)
                {
                    FileIO.DeleteFileComplete(file);
                    olNetwork.HashFileOperation(FileOperation.delete,file);
                }

                // The batch's initial data entry, if it was stored, is removed by its tempName
                // key.
                if(olNetwork.FolderInitialDataCollection!=null && olNetwork.FolderInitialDataCollection.Count>0
                    && olNetwork.FolderInitialDataCollection.Contains(tempName)==true)
                    olNetwork.FolderInitialDataCollection.Remove(tempName);

                ArrayList puroselyreservedforfuturearray = new ArrayList();
                // Each folder offered for sharing is removed from the network; IDs removed
                // successfully go to UpdateFoldersInPNF, failures are only logged.
                foreach(OLFolder tempFolder in arStoreInfo)
                {
                    if(this.RemoveFolder(olNetwork.NetworkID, tempFolder.FolderID)==true)
                    {
                        this.log.WriteTrace("Completely deleted Privatefolder by "+tempFolder.FolderID,false);
                        puroselyreservedforfuturearray.Add(tempFolder.FolderID);
                    }
                    else
                    {
                        this.log.Write("Failed to delete privatefolder : "+tempFolder.FolderID,true);
                    }
                }
                olNetwork.UpdateFoldersInPNF(puroselyreservedforfuturearray);
            }
            
            finally
            {
                // Runs on success, on every failure and on abort, including the false return from
                // the export catch.
                if(waitDialog!=null)
                {
                    waitDialog.Close();
                    waitDialog=null;
                    log.WriteTrace("Wait Dialog is closed now", false);
                }
            }
            // The outer catch does not rethrow, so after a failure or abort retValue is still
            // false and the method returns false instead of throwing.
            return retValue;
        }

        #endregion

        #endregion
        #endregion
    }
}
