/*
 * Invites users to an OL network, builds the initial import data that invitees receive, and lets
 * the local peer join, decline or finish importing networks it was invited to.
 * InviteUsersToOLIntegratedNetwork first records an own-computers invitation and sends one e-mail
 * invitation per user through the p2p processor, saving the invitation list once. On the first
 * invitation for a network it also has olProcessor export the network into a cleared temp import
 * folder, shows progress while it polls, and copies the results into the network's sharing folder
 * under a shared random prefix. It then shares them and stores an OLInitialData record in the team
 * custom data. The join methods set the refreshRequired or networksChanged fields, which
 * JoinIntegratedNetwork passes to guiCache.Refresh and then resets. Several paths run the same
 * translation-table integrity check, and only when the notification folder is empty.
 */
namespace BELLEBEX
{
	using System;
	using System.Collections.Generic;
	using System.Collections;
	using System.IO;
	using System.Data.SQLite;
	using System.Drawing.Imaging;
	using System.Runtime.CompilerServices;
	using System.Security.Cryptography;
	using System.Threading;
	using System.Windows.Forms;
	
	using System.Linq;
	using System.Xml.Serialization;
	
	using BELDADEX;
	using BELVITOR;
	using P2PProcessor;
	using OLProcessor;
	
    public sealed partial class SyncInfo
    {
        // synchronized-process to invite users for an OL-network. If the network is not available (because of disconnect)
        // then the process will be canceled
        public BELDADEX.ErrorIO.ID InviteUsersToOLIntegratedNetwork(string networkID, ArrayList users, ArrayList roles, ArrayList emails, Form ownerForm)
        {
            // Starts as NoError; a failed send for one user turns it into Exception but the work
            // goes on, while lookup failures and errors in building the initial data give
            // PermissionToImportDenied.
            BELDADEX.ErrorIO.ID error = BELDADEX.ErrorIO.ID.NoError;
            
			OLNetwork olNetwork = null;
            global::P2PProcessor.Team team = null;
            InvitationOutgoing invitation = null;
            bool exists;
            // Set whenever the Invitations list gains an entry, so the private network file is
            // written once after the user loop rather than once per user.
            bool bWrite=false;
            
			InfoLog.WriteTraceSection ("Begin InviteUsersToOLIntegratedNetwork ");
            
			// A network ID with no OL network returns before any invitation, dialog or file work
			// is done.
			olNetwork = GetOLNetworkByID (networkID);
            WaitDialog waitDialog = null;
            if (olNetwork == null)
            {
                InfoLog.Write ("The OLNetwork-Object to invite users does not exist (" + networkID + ")", true);
                
                // The same code is returned for a missing network and for a missing team, so the
                // caller cannot tell them apart by the result.
                return BELDADEX.ErrorIO.ID.PermissionToImportDenied;
            }
            
            // The team found through the network's P2PTeamID is the target of every SCNInvitePeer
            // call below.
            team = p2pProcessor.GetTeam(olNetwork.P2PTeamID);
            if (team == null)
            {
                InfoLog.Write ("the corresponding ECA-Team doesn't exist for network (" + "ID=" + olNetwork.P2PTeamID.ToString() + ")", true);
                return BELDADEX.ErrorIO.ID.PermissionToImportDenied;
            }

            try
            {
				// is invitation for own computers there?
				exists = false;
                // Scans the whole list to see whether an own-computers invitation is already
                // present, so repeated calls add at most one.
                foreach (InvitationOutgoing i in olNetwork.Invitations)
                {
                    if (i.Type == InvitationOutgoing.InvitationType.OwnComputers)
                    {
                        exists = true;
                    }
                }
                
				if (!exists)
                {
                    // The own-computers invitation has an empty receiver and carries this peer's
                    // own role.
                    invitation = new InvitationOutgoing(InvitationOutgoing.InvitationType.OwnComputers, string.Empty, olNetwork.ThisPeer.Role);
                    olNetwork.Invitations.Add(invitation);
                    bWrite = true;
                }
                // A null user list becomes an empty one, so the loop runs zero times and the
                // method still goes on to build the initial data.
                if (users == null)
                {
                    users = new ArrayList();
                }
                foreach (string userID in users)
                {
                    // is there already an email-invitation for the olNetwork
                    exists = false;
                    // Scans the invitation list for an e-mail invitation that already names this
                    // user.
                    foreach (InvitationOutgoing i in olNetwork.Invitations)
                    {
                        if (i.Type == InvitationOutgoing.InvitationType.EMail && i.Receiver == userID)
                        {
                            exists = true;
                        }
                    }

					// Checked once per user; losing the connection sets Exception and skips all
					// remaining users, but the invitations already sent are still saved and the
					// initial data is still built.
					if (!this.P2PConnected(true))
                    {
                        error = BELDADEX.ErrorIO.ID.Exception;
                        // ABORT FURTHER USERS
                        break;
                    }

					// Role falls back to User when roles is null, too short or holds a non-Role
					// value, because the catch below swallows the failure. Example: users
					// {"a","b"} and roles {Admin} give "b" index 1, which is out of range, so "b"
					// is invited as User.
					Role role = Role.User;
                    try
                    {
                        // IndexOf returns the first match, so a user ID listed twice gets the role
                        // of its first position both times.
                        int index = users.IndexOf (userID);
						role = (Role)roles[index];
                    }
                    catch
                    {
                    }
                    
					// The invitation object is built before sending but is added to the list only
					// after SCNInvitePeer reports success.
					invitation = new InvitationOutgoing(InvitationOutgoing.InvitationType.EMail, userID, role);
                    // The custom XML sent with the invitation is built from the role and receiver
                    // chosen for this user.
                    string OLCustomDataXmlToSend = olNetwork.CreateInvitationCustomDataXML(role, userID);
                    string message = languageIO.TransMsg(LanguageKeys.Key_EmailTemplateOLSync); // message inviation
					
					try
					{
						Instance.InfoLog.WriteTrace (
							"Sending Invitation to " + team.ToString() + " (" + userID + ")\n" + 
							message + "\n" + 
							OLCustomDataXmlToSend + "\n" +
							global::P2PProcessor.P2PUserRights.Invite.ToString() + ".", false);
						// The network name, the custom XML and the Invite right go with each
						// invitation; a false result is handled as a failed send for this user
						// only.
						if (!this.p2pProcessor.SCNInvitePeer (team, userID, message, olNetwork.NetworkName,
	                                       OLCustomDataXmlToSend, global::P2PProcessor.P2PUserRights.Invite))
	                    {
	                        // The processor's ErrorDescription is read right after the failing
	                        // call, so the trace holds the reason for this user's failure.
	                        InfoLog.WriteTrace ("SCNInvitatePeer-Error:\r\n" + this.P2PProcessor.ErrorDescription, false);
	                        // The user ID is appended to the caller's emails list, and the caller
	                        // sees it because the same list object is changed. A null emails list
	                        // would make this step throw into the catch below.
	                        error = BELDADEX.ErrorIO.ID.Exception;
	
	                        // in case of error, put the user's mail address into the email-list which are notified
	                        // the import-error. The email-list is passed via ref and can possibly modified by the caller of the function
	                        emails.Add(userID);
	                    }
	                    else
	                    {
	                        // seems to be sended without problems. So write the invitation into the list of invitations
	                        // the invitation is even send
	                        olNetwork.Invitations.Add(invitation);
	                        // Only successfully sent invitations are recorded, so a later call can
	                        // try to invite a failed user again.
	                        bWrite = true;
	                    }
					}
					catch (Exception e)
	                {
	                    // A thrown exception is logged and marks the result as Exception, but
	                    // unlike a false return it does not add the user to the emails list.
	                    InfoLog.WriteTrace("SCNInvitatePeer-Error:\r\n" + e.ToString(), true);
	                    error = BELDADEX.ErrorIO.ID.Exception;
	                }
       			}
                // The private network file is written only when the own-computers invitation or at
                // least one e-mail invitation was added.
                if (bWrite)
                {
                    InfoLog.WriteTrace ("Try to write invitations...", false);
                    olNetwork.WritePrivateNetworkFile(false);
                }

                // has the network also initial-import-data:
                if (olNetwork.InitialData != null)
                {
                    // A network that already has initial data keeps it; the method returns the
                    // invitation result, so the heavy export below runs only on the first
                    // invitation.
                    InfoLog.WriteTrace ("The Network " + olNetwork.NetworkName + " has already initial data to be imported.", false);

                    // This early return still passes through the finally block, where waitDialog
                    // is still null at this point.
                    return error;
                }
                // An empty OLInitialData is stored in the team custom data before the export
                // starts. The catch block resets it to null if anything fails, and on success it
                // is replaced by the filled record.
                olNetwork.InitialData = new OLInitialData();
                olNetwork.WriteTeamCustomData();

                #region do the real job

                // this is a very rough progress-state-indicator for captured data
                int progressOffsetInPercent = 100; // default offset for synchronize
                bool bMakeDbCopy = false;
                bool bUpdateSharedInformations = true;
                // The bar value is 1 + ProgressPosition × 0.98, so a position of 50 shows 50 and a
                // position of 100 shows 99. The bar reaches 100 only after all files have been
                // copied.
                double collectVersionsToInitalPercentage = 0.98;
                int increaseProgressBarAmount = 1;

                #region clear temp folder

                // The whole temp folder is emptied so that the later scan of the import folder
                // finds only files from this run.
                string tempPath = iniData.TempPath;

                // Created first so that the following GetDirectories and GetFiles calls have a
                // folder to read.
                if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);
                try
                {
                    string[] foldersToDelete = Directory.GetDirectories(tempPath);

                    foreach (string folder in foldersToDelete)
                    {
                        try
                        {
                            // Each folder and file is deleted in its own try, so one locked entry
                            // is logged and skipped without stopping the rest.
                            Directory.Delete(folder, true);
                        }
                        catch (Exception ex5)
                        {
                            InfoLog.Write("Error by deleting folder from temp-folder: '" + folder + "'\r\n" + ex5.ToString(), true);
                        }
                    }

                    string[] filesToDelete = Directory.GetFiles(tempPath);

                    foreach (string file in filesToDelete)
                    {
                        try
                        {
                            FileIO.DeleteFileComplete(file);
                        }
                        catch (Exception ex6)
                        {
                            InfoLog.Write("Error by deleting file from temp-folder: '" + file + "'\r\n" + ex6.ToString(), true);
                        }
                    }
                }
                catch (Exception ex4)
                {
                    InfoLog.Write("Error by clearing temp-folder: " + ex4.ToString(), true);
                }

                #endregion

                // The import folder is created after the clearing step, so it starts empty and
                // collects the CreateNetwork output and the encoded version database.
                tempPath += "import";
                Directory.CreateDirectory(tempPath);

                // UTC start time, read later to log how long pit generation, copying and hashing
                // took.
                DateTime nowTime = DateTime.UtcNow;


                // All tables are created, and a database copy is made, only when no translation
                // table exists yet for this network; both flags carry the same value.
                bool bCreateAllTables = !olProcessor.TranslationTableExists(olNetwork.NetworkID);
                bMakeDbCopy = bCreateAllTables;
                
                // The file name is "db." + NetworkID + ".db"; for network ID "N1" this is
                // VersionDBPath + separator + "db.N1.db".
                string versionDBFilePath = iniData.VersionDBPath + Path.DirectorySeparatorChar + "db." + olNetwork.NetworkID + ".db";

                // Shared information is updated only when no version database for this network
                // exists yet.
                if (File.Exists(versionDBFilePath)) bUpdateSharedInformations = false;

                string initialBestHistoricalDate = DateIO.GetDateAsString1();
                // The initial history is built from the current date string, this peer's ID and
                // zero, and the same date and peer ID go to CreateNetwork with it.
                string initialHistory = OLVersionDBItem.GetInitialHistory(initialBestHistoricalDate, thisPeer.PeerID, (uint)0);
                
				try
				{
	                #region WaitDialog
	                
	                // prepare GUI with progress bar on the corresponding formular
	                if (ownerForm != null)
	                {
	                    // The dialog exists only when an owner form is given; every later UI step
	                    // checks for null, so a null owner form runs the export without any
	                    // progress display.
	                    waitDialog = new WaitDialog(languageIO, ownerForm, true);
	                    waitDialog.lblHeader.Text = languageIO.TransMsg(LanguageKeys.Key_PrepareOLDataForSync);
	                    waitDialog.idOL = true;
	                    waitDialog.picBoxIcon.Visible = true;
	                    waitDialog.Text = "SN - Import";
	                    waitDialog.linkLblFAQ.Text = Language.TransMsg(LanguageKeys.Key_FAQOLExport);
	                    waitDialog.faqID = 101;
	                    waitDialog.currentLang = Language.ActiveLanguage;
	                    waitDialog.linkLblFAQ.Visible = true;
	                    waitDialog.Opacity = 100;
	                    waitDialog.progressBarComplete.Value = 0;
	                    waitDialog.progressBarStatus.Value = 0;
	                    waitDialog.progressBarComplete.Visible = true;
	                    waitDialog.progressBarStatus.Visible = false;
	                    waitDialog.Show();
	                    waitDialog.lblStatusDescription.Text = languageIO.TransMsg(LanguageKeys.Key_PreparingOLGroup);
	                    waitDialog.Refresh();
	                    // Lets the message queue run so the freshly shown dialog paints before the
	                    // long work begins on this thread.
	                    Application.DoEvents();
	                    waitDialog.BringToFront();
	                }

	                #endregion

	                InfoLog.WriteTrace("create network with networkId: '" + olNetwork.NetworkID +
	                    "' and corr. workingPath: '" + iniData.TempPath + "' and temp-path: '" + tempPath + "'." +
	                    " bA=" + bCreateAllTables.ToString() +
	                    " bD=" + bMakeDbCopy.ToString() + ".", false);

					// Starts the export into the temp import folder; the polling loop below waits
					// for it through ProgressFinished.
					olProcessor.CreateNetwork(olNetwork.NetworkID, iniData.TempPath, tempPath,
					       bCreateAllTables, bMakeDbCopy, bUpdateSharedInformations,
					       initialBestHistoricalDate, thisPeer.PeerID, 0, initialHistory);

				}
				catch (Exception ex)
                {
                    // Any failure while setting up the dialog or starting CreateNetwork is
                    // rethrown as OLAccessException1, which the outer catch answers with the
                    // data-access message.
                    InfoLog.Write("overalluot:\r\n" + ex.ToString(), true);
                    error = BELDADEX.ErrorIO.ID.PermissionToImportDenied;
                    throw new OLAccessException1("Cannot synchronize Versions with internal Version-Database...\n");
                }

                // The status prefixes are translated once here instead of on every poll.
                string textProcessStatus1 = languageIO.TransMsg(LanguageKeys.Key_ImportProgressCheckOLFolder) + ":\r\n";
                string textProcessStatus2 = languageIO.TransMsg(LanguageKeys.Key_ImportProgressExportOLFolder) + ":\r\n";
                string textProcessStatus3 = languageIO.TransMsg(LanguageKeys.Key_ImportProgressItem) + ":\r\n";
                string tmpProgressDescriptionText = string.Empty;

                // Each pass checks for a user abort, refreshes the bar and labels, pumps messages
                // and sleeps, until the processor reports that it has finished.
                while (!olProcessor.ProgressFinished)
                {
                    if (waitDialog != null && waitDialog.AbortedByUser)
                    {
                        // The abortedByUser field is set and the processor's thread is
                        // interrupted; the later abort check then throws UserAbortException.
                        abortedByUser = true;
                        olProcessor.InterruptCurrentThread();
                        break;
                    }

                    if (waitDialog != null)
                    {
                        try
                        {
                            // ProgressBar.Value throws when it is outside the bar's range, and the
                            // empty catch leaves the bar unchanged in that case.
                            waitDialog.progressBarComplete.Value = increaseProgressBarAmount +
                                (int)(olProcessor.ProgressPosition * collectVersionsToInitalPercentage);
                        }
                        catch (Exception)
                        {
                        }
                                           
                        // Status 1 prefixes the text with the check-folder label and status 2 with
                        // the export-folder label. Any other value of 1 or more leaves the label
                        // unchanged, and ProgressStatus2 is read only when the status is at least
                        // 1.
                        long type = olProcessor.ProgressStatus1;
                        long v2 = 0;
                        if (type >= 1)
                        {
                            tmpProgressDescriptionText = olProcessor.ProgressStatus1Text;

                            if (type == 1) waitDialog.lblStatusDescription.Text = textProcessStatus1 + tmpProgressDescriptionText;
                            if (type == 2) waitDialog.lblStatusDescription.Text = textProcessStatus2 + tmpProgressDescriptionText;

                            v2 = olProcessor.ProgressStatus2;
                        }
                        // The item-count line appears only for a positive count; otherwise it is
                        // cleared, so a stale count does not stay on screen.
                        if (v2 > 0)
                        {
                            waitDialog.lblStatusDescription2.Text = textProcessStatus3 + v2.ToString();
                        }
                        else
                        {
                            waitDialog.lblStatusDescription2.Text = String.Empty;
                        }
                        waitDialog.Refresh();
                        waitDialog.BringToFront();
                    
                    }
                    Application.DoEvents();
                    // Sleeping between polls keeps the loop from busy-waiting while DoEvents keeps
                    // the dialog responsive.
                    Thread.Sleep(progressOffsetInPercent); // not very intuitive but in combination with the 
                                                           // ProcessWindow it should be good
                }

                if (waitDialog != null)
                {
                    // Shown once polling ends, before the file steps that follow.
                    waitDialog.lblStatusDescription.Text = languageIO.TransMsg(LanguageKeys.Key_Finishing);
                    waitDialog.lblStatusDescription2.Text = String.Empty;

                    waitDialog.Refresh();
                    Application.DoEvents();
                    waitDialog.BringToFront();
                }

                // Processor error flags are checked before the abort flag, so when both apply the
                // user sees the data-access message rather than an abort.
                if (olProcessor.ProgressHasErrorFlags)
                {
                    throw new OLAccessException2("ProgressStatus-Flags:\n" + olProcessor.ProgressStatusFlags.ToString());
                }

                // Reached after the loop has broken on abort; throwing sends control to the catch,
                // which removes the pit files and clears the initial data.
                if (waitDialog != null && waitDialog.AbortedByUser)
                {
                    abortedByUser = true;
                    throw new UserAbortException("Cancel by user");
                }
                
                // now remove all local files and pits
                try
                {
                    // The notification count is stored on the sync engine, and the integrity check
                    // runs only when no notification files are waiting; any failure here is only
                    // logged.
                    string[] fileNames = Directory.GetFiles(iniData.NotificationPath, "*.*");
                    syncEngine.CountOfNotifications = fileNames.Length;
                    // Check the resulting tables' integrity if function had not been cancelled
                    if (fileNames.Length == 0) 
                    {
                        string errMsg = string.Empty;
                        syncEngine.CheckTTsIntegrity(olNetwork, true, ref errMsg);
                    }
                }
                catch (Exception exe) 
                {
                    InfoLog.Write("Error: SyncEngine.FirstSynchProcedure::CheckTTsIntegrity: \r\n" + exe.ToString(), true); 
                }

                // delete from network folder all pits to avoid false positive results when hashing it.
                string[] pitsPaths = Directory.GetFiles(olNetwork.FileSharingPath, "*.pit");
                // A pit is deleted only if it can be opened for writing within the wait given to
                // WaitForUnlockWrite; a pit that stays locked is left in place and not hashed.
                foreach (string pitPath in pitsPaths)
                {
                    if (FileIO.WaitForUnlockWrite(pitPath, 5))
                    {
                        FileIO.DeleteFileComplete(pitPath);
                        // Each deletion is passed to the network's hash bookkeeping, so the
                        // sharing folder's hash state matches its contents.
                        olNetwork.HashFileOperation(FileOperation.delete, pitPath);
                    }
                }
                
                // Checked again after CreateNetwork, so a version database created during the
                // export is also included.
                if (File.Exists(versionDBFilePath))
                {
                    try
                    {
                        // req_12:
                        // first encode the dbfile and store it in temppath (for copy it has to be a temp-output-path)
                        string targetFilePath = tempPath + Path.DirectorySeparatorChar +
                            Path.GetFileNameWithoutExtension(versionDBFilePath) + ".versiondb";
                        // Writes the encoded database into the import folder as
                        // "<name>.versiondb", e.g. "db.N1.versiondb"; a failure is only logged, so
                        // the initial data may go out without it.
                        olProcessor.EncodeAndDevideFile (versionDBFilePath, targetFilePath, iniData.TempPath);
                    }
                    catch (Exception e)
                    {
                        InfoLog.WriteTrace ("Error by copying version-db's:\r\n" + e.ToString(), true);
                    }
                }
                
                // get all files from temp-folder
                pitsPaths = Directory.GetFiles(tempPath, "*.*");
                // Counts every file in the import folder, including the encoded version database;
                // this count is stored in OLInitialData.
                int numberOfFiles = pitsPaths.Length;
                // One short ID is shared by all files of this initial data: with ID "ab12", file
                // "x.pit" is copied as "initab12_x.pit".
                string initialID = MiscIO.GetSmallID(4);
                long initialImportSize = 0;

                try
                {
                    int ctr = 1;
                    string relativeFileName = string.Empty;
                    foreach (string pitPath in pitsPaths)
                    {
                        
                        relativeFileName = "init" + initialID + "_" + Path.GetFileName(pitPath);
                        
                        #region wait dialog
                        
                        if (waitDialog != null)
                        {
                            waitDialog.lblStatusDescription2.Text = languageIO.TransMsg(LanguageKeys.Key_CopyFile) +
                                ":\r\n" + ctr.ToString() + "/" + numberOfFiles.ToString();
                            waitDialog.Refresh();
                            waitDialog.BringToFront();
                            ctr++;
                        }
                        
                        #endregion

                        // A separator is added only when the sharing path lacks a trailing one, so
                        // both "S\" and "S" give "S\init…".
                        string targetPitPath = olNetwork.FileSharingPath;
                        if (olNetwork.FileSharingPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                        {
                            targetPitPath = olNetwork.FileSharingPath + relativeFileName;
                        }
                        else
                        {
                            targetPitPath = olNetwork.FileSharingPath + Path.DirectorySeparatorChar + relativeFileName;
                        }
                        // The size is read from the source before it is deleted, and the copy is
                        // shared only after the source is gone.
                        FileIO.CopyFile(pitPath, targetPitPath);
                        initialImportSize += FileIO.GetFileSizeinBytes(pitPath);
                        FileIO.DeleteFileComplete(pitPath);

                        InfoLog.WriteTrace("Copied initialData-file to '" + targetPitPath + ".", false);
                        // Each copied file is handed to the p2p layer for sharing as soon as it is
                        // in place.
                        P2PProcessor.ShareFile(targetPitPath);
                    }
                }
                catch (Exception e)
                {
                    InfoLog.Write("Error by init-data-copying or pit-deleting...\r\n" + e.ToString(), true);
                    // Rethrown to the outer catch, which clears pits and the placeholder initial
                    // data; files copied before the failure stay shared unless they are .pit
                    // files.
                    throw e;
                }
                if (waitDialog != null)
                {
                    waitDialog.lblStatusDescription2.Text = string.Empty;
                    waitDialog.lblStatusDescription2.Refresh();
                    Application.DoEvents();
                }
                InfoLog.WriteTrace("EVERYTHING DONE:\r\n", false);
                InfoLog.WriteTrace("No. of pits='" + numberOfFiles.ToString() + "'.", false);
                #region log time
                // zeit-log, wieviel zeit wird gebraucht, um pit-dateien zu erstellen
                if ((int)log.curLogLevel >= 2)
                {
                    DateTime tmpNowTime = DateTime.UtcNow;
                    if (tmpNowTime > nowTime)
                    {
                        System.TimeSpan ts = tmpNowTime - nowTime;
                        InfoLog.WriteTrace("pit generation, copy and hashing took: " + ts.ToString(), false); 
                    }
                }
                #endregion 
                // The filled record holds the shared ID, the file count and the summed byte size
                // of the copied files; it is written to the team custom data at the end of the
                // try.
                olNetwork.InitialData = new OLInitialData(initialID, numberOfFiles, initialImportSize);
                InfoLog.WriteTrace("NetworkData: \r\n" + initialID + ", with #files=" +
                    numberOfFiles.ToString() + ", totsize=" + initialImportSize.ToString(), false);
                // req_12: delete temppath after creation
                FileIO.RemoveDirectory(tempPath, true, true);

                InfoLog.WriteTrace("The app. has done the initial-synchronization for network '" + olNetwork.NetworkName +
                    "' with id='" + olNetwork.NetworkID, false);
                InfoLog.WriteTraceSection("fn: InviteUsersToOLIntegratedNetwork");
                
                if (waitDialog != null)
                {
                    // Set explicitly because the polling formula tops out at 99.
                    waitDialog.progressBarComplete.Value = 100;
                    waitDialog.Refresh();
                    waitDialog.BringToFront();
                }
                #endregion

                // Saves the filled initial-data record, replacing the empty one stored before the
                // export.
                olNetwork.WriteTeamCustomData();
				
            }
            catch (Exception ex)
            {
                // Exception types are compared exactly, so subclasses of the handled types fall
                // into the generic branch. Every branch returns PermissionToImportDenied, and only
                // a user abort shows no message box.
                string strErr4User = languageIO.TransMsg(LanguageKeys.Key_InvitationFailedRestart);
                InfoLog.Write("Overall error in InviteUsers:\r\n" + ex.ToString(), true);
                // Failures while starting the export add the data-access text to the restart
                // message.
                if (ex.GetType() == typeof(OLAccessException1))
                {
                    strErr4User += "\n\n";
                    strErr4User += languageIO.TransMsg(LanguageKeys.Key_OutlookDataAccess);
                    MessageBox.Show(strErr4User, languageIO.TransMsg(LanguageKeys.Key_Attention),
                                    MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1,
                                    MessageBoxOptions.DefaultDesktopOnly);
                    
                    // Also cancel the invitation process with respective error code since initial import of this share is not complete
                    error = BELDADEX.ErrorIO.ID.PermissionToImportDenied;
                }
                else if (ex.GetType() == typeof(OLAccessException2))
                {
                    // Processor error flags add both the data-access text and the
                    // profile-and-store hint.
                    strErr4User += "\n\n";
                    strErr4User += languageIO.TransMsg(LanguageKeys.Key_OutlookDataAccess);
                    strErr4User += "\n\n";
                    strErr4User += languageIO.TransMsg(LanguageKeys.Key_CheckOutlookProfileAndStore);
                    MessageBox.Show(strErr4User, languageIO.TransMsg(LanguageKeys.Key_Attention),
                                    MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1,
                                    MessageBoxOptions.DefaultDesktopOnly);

                    // Also cancel the invitation process with respective error code since initial import of this share is not complete
                    error = BELDADEX.ErrorIO.ID.PermissionToImportDenied;
                }
                else if (ex.GetType() == typeof(UserAbortException))
                {
                    // Don't log as error or warning since this type of exception is handled like noncritical
                    InfoLog.WriteTrace("Func.::InviteUserFromOutgoingTable():: User aborted operation in olNetwork: '" + olNetwork.NetworkName + "'.", false);

                    // Also cancel the invitation process with respective error code since initial import of this share is not complete
                    error = BELDADEX.ErrorIO.ID.PermissionToImportDenied;
                }
                else
                {
                    // Any other failure, including a copy error, shows only the restart message.
                    MessageBox.Show(strErr4User, languageIO.TransMsg(LanguageKeys.Key_Attention),
                                    MessageBoxButtons.OK, MessageBoxIcon.Stop, MessageBoxDefaultButton.Button1,
                                    MessageBoxOptions.DefaultDesktopOnly);

                    // Also cancel the invitation process with respective error code since initial import of this share is not complete
                    error = BELDADEX.ErrorIO.ID.PermissionToImportDenied;
                }

                // the OL-overallData might be destroyed!
                // so clear the pits-directory!
                string[] pitsPaths = Directory.GetFiles(olNetwork.FileSharingPath, "*.pit");
                // Every .pit file in the sharing folder is deleted without the unlock wait,
                // including copies this run made with a .pit extension.
                foreach (string pitPath in pitsPaths)
                {
                    FileIO.DeleteFileComplete(pitPath);
                }

                // now delete the initialID in TeamCustomData
                olNetwork.InitialData = null;
                // Clearing and saving the initial data lets a later invitation pass the
                // InitialData check and rebuild it.
                olNetwork.WriteTeamCustomData();		
    
				// Returning here still runs the finally block, so the dialog is closed on failure
				// too.
				return (error);
            }
            finally
            {
                // close wait dialog
                if (waitDialog != null)
                {
                    // The dialog is closed on every exit after the try begins, whether the method
                    // returns normally, early, or from the catch.
                    waitDialog.Close();
                    waitDialog = null;
                    InfoLog.WriteTrace("finally - waitDialog closed", false);
                }
            }

            // Reached after a full build; the result is NoError or the Exception value left by the
            // invitation loop.
            return error;
        }
        
        /// <summary>
        /// Returns the network ID after a join, "DefaultFolder" when a file-system join ran without
        /// error but left the network invited or unloaded, and an empty string in every other case.
        /// </summary>
        public string JoinIntegratedNetwork(string networkID, string folderPath, bool defaultFolder, bool existingFolder)
        {
            InfoLog.WriteTraceSection("Synchronize::JoinIntegratedNetwork(" + networkID + ", " + folderPath + ".");
            
			OLNetwork olNetwork = null;
            FSNetwork fsNetwork = null;
            // An OL network with this ID takes precedence; the file-system list is searched only
            // when no OL network matches.
            if ((olNetwork = GetOLNetworkByID(networkID)) == null)
            {
                if ((fsNetwork = GetFSNetworkByID(networkID)) == null)
                {
                    InfoLog.WriteTraceSection("Synchronize::JoinIntegratedNetwork: Cannot find network");
                    return string.Empty;
                }

                // close message
                CloseMessageToGUI(UserNotification.MessageType.NetInvitation1LockedByCompleteness, fsNetwork.NetworkID, string.Empty);
                
                // create directory, if neccessary
                folderPath = getStorageFolder(defaultFolder, existingFolder, fsNetwork.NetworkName, folderPath);

                // The join result and the network's state are both checked, because success here
                // does not by itself mean the network is loaded.
                bool noError = fsNetwork.JoinFSNetwork(folderPath);
                if (fsNetwork.Status == NetworkStatus.Invited || !fsNetwork.Loaded)
                {
                    if (!noError)
                    {
                        // Show no messagebox since network came from integration-import
                        // so no network might be there
                        RemoveFSNetworkFromList(fsNetwork.NetworkID, true);
                        // A failed join removes the network from the list without a message box
                        // and returns an empty string.
                        return string.Empty;
                    }
                    else
                    {
                        // no valid file-system-network, but DefaultFolder...
                        return "DefaultFolder";
                    }
                }
                
                // network has been joined
                networksChanged = true;

                // req_06:
                // create shortcut of fs-network
                if (iniData.Shortcuts) FileIO.CreateDesktopShortcutForNetwork(fsNetwork.NetworkName, fsNetwork.FileSharingPath);
                
                // create a link to favorites
                CreateFavoritesLink(fsNetwork.NetworkName, fsNetwork.FileSharingPath);
            }
            else
            {
                // close message
                CloseMessageToGUI(UserNotification.MessageType.NetInvitation1LockedByCompleteness, olNetwork.NetworkID, string.Empty);
            
                // olNetwork is assigned and the iniData directory NOT changed.
                bool noError = olNetwork.JoinIntegrated();
                // An OL join counts only when the network has left the Invited state and is
                // loaded; otherwise an empty string is returned whether or not an error occurred.
                if (olNetwork.Status == NetworkStatus.Invited || !olNetwork.Loaded)
                {                    
                    if (!noError)
                    {
                        // A team ID of zero leads to olNetwork.Remove() before the network is
                        // taken off the list.
                        if (olNetwork.P2PTeamID == 0)
                        {
                            // the network was not loaded, so it was created
                            // clean-up datastructure since already removed from disk
                            // before removing clean also ECA-user
                            olNetwork.Remove();
                        }

                        // Show no messagebox since network came from integration-import
                        // so no network might be there
                        RemoveOLNetworkFromList(olNetwork.NetworkID, true);
                    }
                    // A network still invited after an error-free join stays in the list.
                    return string.Empty;
                }
                
                // network has been joined
                refreshRequired = true;
            }
            // The file-system path sets networksChanged and the OL path sets refreshRequired. Both
            // flags are passed to the GUI cache and then reset, so they hold state only between
            // one join and its refresh.
            InfoLog.WriteTrace("Synchronize::JoinIntegratedNetwork: bRefreshListsNetworks=" + this.refreshRequired.ToString() +
                " bActivate=" + this.networksChanged.ToString() + ".", false);

            // rebuild GUI-networkviewer-structures after join happened
            this.guiCache.Refresh(this.refreshRequired, this.networksChanged);
            
            // reset for further use
            this.refreshRequired = this.networksChanged = false;
            // The input ID is returned unchanged as the sign of a successful join.
            return networkID;
        }

        /// <summary>
        /// Returns false at once when the p2p state is not connected; otherwise it reports whether
        /// SCNRejectInvitation succeeded, logging the processor's ErrorDescription on failure.
        /// </summary>
        [CLSCompliant(false)]
        public bool DeclineInvitationDirectly(global::P2PProcessor.Invitation invitation)
        {
            if (!this.p2pState.IsConnected) return false;

            InfoLog.WriteTrace("Synchronize::DeclineInvitationDirectly( invitation= " + invitation.ToString(), false);
            if (!this.p2pProcessor.SCNRejectInvitation(invitation))
            {
                InfoLog.Write("Synchronize::DeclineInvitationDirectly(): Error=" + this.P2PProcessor.ErrorDescription, true);
                return false;
            }
            return true;
        }
        
        /// <summary>
        /// Looks for an OL network first and a file-system network second, and asks the user to
        /// confirm. It returns true only when the answer is Yes and the network's own
        /// DeclineInvitation succeeds; only then is the network removed from its list.
        /// </summary>
        public bool DeclineInvitation(string networkID)
        {
            OLNetwork olNetwork = null;
            FSNetwork fsNetwork = null;
            if ((olNetwork = GetOLNetworkByID(networkID)) != null)
            {
                // possible only if network is not loaded
                string declineInvitation = languageIO.TransMsg(LanguageKeys.Key_DeclineOLGroupInvite);
                // The custom message box gets a translated title, the text, Yes and No labels and
                // a centered start position.
                DialogResult result = ShowCustomMessageBox(Instance.Language.TransMsg(LanguageKeys.Key_DeclineInvitation), declineInvitation, Instance.Language.TransMsg(LanguageKeys.Key_Yes), Instance.Language.TransMsg(LanguageKeys.Key_No), FormStartPosition.CenterScreen, true, true, false);
                
                if (result == DialogResult.Yes)
                {
                    // A No answer or a failed decline leaves the network in the list and falls
                    // through to return false.
                    if (olNetwork.DeclineInvitation())
                    {
                        // network has been removed
                        this.RemoveOLNetworkFromList(networkID, true);
                        return true;
                    }
                }
            }
            else if ((fsNetwork = GetFSNetworkByID(networkID)) != null)
            {
                // possible only if network is not joined
                string declineInvitation = this.languageIO.TransMsg(LanguageKeys.Key_DeclineSFolderInvite);
                DialogResult result = ShowCustomMessageBox(Instance.Language.TransMsg(LanguageKeys.Key_DeclineInvitation), declineInvitation, Instance.Language.TransMsg(LanguageKeys.Key_Yes), Instance.Language.TransMsg(LanguageKeys.Key_No), FormStartPosition.CenterScreen, true, true, false);
                
                if (result == DialogResult.Yes)
                {
                    if (fsNetwork.DeclineInvitation())
                    {
                        // network has been removed
                        RemoveFSNetworkFromList(networkID, true);
                        return true;
                    }
                }
            }
            else
            {
                // An unknown ID is only logged, and the method returns false.
                this.InfoLog.Write("Synchronize::DeclineInvitation: Cannot find network with ID " + networkID + ".", true);
            }
            return false;
        }

        /// <summary>
        /// Returns true only when the initial import leaves the network in the ImportFinished state
        /// and loaded; the outcome is read from these two properties after InitialImport runs.
        /// </summary>
        public bool JoinOLIntegratedNetwork(string networkID, string profileName, string storeInfo,
                                            bool importIntoExisting, Form ownerForm)
        {
            InfoLog.WriteTraceSection("Synchronize::InvitationAccepted::JoinOLIntegratedNetwork( networkID= " + networkID + 
                ", profileName=" + profileName +
                ", storeInfo=" + storeInfo + ", importIntoExisting=" + importIntoExisting.ToString() + ")");
            
            OLNetwork olNetwork = null;
            if ((olNetwork = GetOLNetworkByID(networkID)) == null)
            {
                InfoLog.WriteTraceSection("Synchronize: cannot find network.");
                return false;
            }

            // synchronisation should be done after joining, so inform the user who invited him to the group
            // on success and send confirmation
            
            // close message
            CloseMessageToGUI(UserNotification.MessageType.NetInvitation1LockedByOfflineImport, olNetwork.NetworkID, string.Empty);

            // Trigger initial import if I'm an offline-import-invitee
            olNetwork.InitialImport(profileName, storeInfo, importIntoExisting, ownerForm);
            // The integrity check and the status change below run only after a finished import.
            if (olNetwork.Status == NetworkStatus.ImportFinished && olNetwork.Loaded)
            {
                try
                {
                    string[] fileNames = Directory.GetFiles(iniData.NotificationPath, "*.*");
                    syncEngine.CountOfNotifications = fileNames.Length;
                    // Check the resulting tables' integrity if function had not been cancelled
                    if (fileNames.Length == 0)
                    {
                        string errMsg = string.Empty;
                        syncEngine.CheckTTsIntegrity(olNetwork, true, ref errMsg);
                    }
                }
                catch (Exception exe)
                {
                    InfoLog.Write("Error: SyncEngine.FirstSynchProcedure::CheckTTsIntegrity: \r\n" + exe.ToString(), true);
                }

                // tell own peers that this peer has finished initial import (since peer added itself to own peer list)
                olNetwork.ThisPeer.Status = BELDADEX.NetworkPeerStatus.Online;
                // The peer is marked Online locally in every case, but the peer custom data goes
                // to the team only while the p2p connection is up.
                if (SyncInfo.Instance.P2PConnected(false)) olNetwork.ThisPeer.WritePeerCustomData(olNetwork.P2PTeamID, true);

                InfoLog.WriteTrace("Synchronize::JoinOLIntegratedNetwork: Import has been finished.", false);

                // inform gui to refresh informations
                this.guiCache.Refresh(true, false);
                // The GUI is refreshed before returning true, so the lists show the imported
                // network.
                return true;
            }
            return false;
        }

        /// <summary>
        /// composedID has the form "&lt;networkID&gt;_&lt;peerID&gt;"; "N1_P7" gives network "N1"
        /// and peer "P7", and any further parts are ignored. A null or empty ID returns false
        /// before splitting.
        /// </summary>
        public bool ImportAdditionalFolders(string composedID, Form ownerForm)
        {
            // to detect further process of this notification
            if (composedID == null || composedID == "" || composedID == string.Empty) return false;

            String[] ids = composedID.Split('_');
            string networkID = ids[0];
            string peerID = ids[1];

            // A missing network is traced as an error and returns false before the notification is
            // closed.
            OLNetwork olNetwork = GetOLNetworkByID(networkID);
            if (olNetwork == null)
            {
                InfoLog.WriteTrace("Synchronize: cannot find network.", true);
                return false;
            }

            // close message
            CloseMessageToGUI(UserNotification.MessageType.NetAdditionalFolders, olNetwork.NetworkID, string.Empty);
            
            // import additional folders by using previously saved v-db
            if (olNetwork.ImportAddedFolders(peerID, ownerForm))
            {
                // After a successful import the GUI is refreshed first, and then the integrity
                // check runs if no notifications are waiting.
                InfoLog.WriteTrace("Synchronize::ImportAdditionalFolders: Import successfully finished.", false);
                
                // inform gui to refresh informations
                this.guiCache.Refresh(true, false);

                InfoLog.WriteTrace("Synchronize::ImportAdditionalFolders: SyncFinished.", false);
                try
                {
                    string[] fileNames = Directory.GetFiles(iniData.NotificationPath, "*.*");
                    syncEngine.CountOfNotifications = fileNames.Length;
                    // Check the resulting tables' integrity if function had not been cancelled
                    if (fileNames.Length == 0)
                    {
                        string errMsg = string.Empty;
                        // A failed integrity check is only logged, and the method still returns
                        // true.
                        syncEngine.CheckTTsIntegrity(olNetwork, true, ref errMsg);
                    }
                }
                catch (Exception exe) 
                {
                    Instance.InfoLog.Write("Error: SyncEngine.FirstSynchProcedure::CheckTTsIntegrity: \r\n" + exe.ToString(), true);
                }
            }
            else
            {
                // A failed import returns false without refreshing the GUI or running the
                // integrity check.
                InfoLog.Write("Synchronize::ImportAdditionalFolders: " +
                    "The network could not import folders from departing peer.", true);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Both cleanup checks share one try, so an exception in the first skips the second; the
        /// error is logged and not rethrown.
        /// </summary>
        public void RemoveLogs()
        {
            try
            {
                this.InfoLog.CheckFilesForRemoving();
                this.InfoLog.CheckOverallLogsForRemoving(this.iniData.LogPath, this.log.overAllLogSize);
            }
            catch (Exception e)
            {
                InfoLog.Write("Error in RemoveLogs: " + e.ToString(), true);
            }
        }
    }
}
