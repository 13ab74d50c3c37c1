/*
 * Runs the first import of a shared network's folders into a mail store behind a modal wait
 * dialog, and removes this peer or team from the peer-to-peer group. InitialImport clears the temp
 * directory, checks the share and the profile logon, and splits the progress bar by data-file size
 * per folder. It moves any existing folder content into a uniquely named undo tree, then imports
 * each folder through SyncInfo.Instance.OLProcessor by polling its progress fields, and finally
 * relinks folders and clears temp files. networkStatus stays failed on disk until the last step
 * writes ImportFinished. DeleteOrLeave either deletes the whole team or removes this peer's ID or
 * user.
 */
namespace BELLEBEX
{
	using System;
	using System.Windows.Forms;
	using System.IO;

	using BELDADEX;
	using BELVITOR;
	using OLProcessor;
	using P2PProcessor;
	
	public partial class OLNetwork
	{
		/// <summary>
		/// Any abort, failure or exception ends in AbortImport and a plain return, so callers learn
		/// the outcome only from networkStatus and the SyncInfo flags, not from an exception or
		/// return value.
		/// </summary>
		public void InitialImport(string profileName, string storeInfo, bool importIntoExisting, Form ownerForm)
		{
			double startperc = 0;
			int curfilenum = 0, numoffiles = 0, waitTime = 100;
			string[] files;
			string exportpath;
			double itemCountD = 0;
			double[] folderPercD;
			// Percent of the bar kept before the first folder's span (attItemsMaxPercD) and after
			// the last folder's span (statiItemsMaxPercD); the reserved tail is filled in later by
			// the fixed steps 98, 99 and 100.
			int attItemsMaxPercD = 3, statiItemsMaxPercD = 3;
			string statusrepresentationStr1 = string.Empty, statusrepresentationStr2 = string.Empty, 
				statusrepresentationStr3 = string.Empty, statusrepresentationStr4 = string.Empty;
			string undoProfileName;
			WaitDialog waitDialog1 = null;
			DateTime t1, t2;
			string hist;

			// Stored on the instance so that other members of OLNetwork, such as
			// Profile_LoadInitialData, can read it during this import.
			this.importIntoExisting = importIntoExisting;
			this.loaded = false;
			SyncInfo.Instance.InfoLog.WriteTrace("Initial import, previous network status: " + this.networkStatus.ToString("G"), false);
			// Set to failed before any work, so every early return below leaves the network marked
			// failed.
			networkStatus = NetworkStatus.failed;

			try 
			{
				waitDialog1 = new WaitDialog(SyncInfo.Instance.Language, ownerForm, true);
				waitDialog1.Show();
				waitDialog1.lblStatusDescription.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.form_generaluser_sstatus_it_progressbar_appitemscheck) + ": " + SyncInfo.Instance.Language.TransMsg(LanguageKeys.message_please_wait);
				waitDialog1.progressBarComplete.Value = 0;
				waitDialog1.Refresh();
				Application.DoEvents();
				waitDialog1.BringToFront();

				// The temp directory is the staging area: attachment streams are copied here and
				// ImportFolder reads from it, so leftovers from an earlier run must be removed
				// first.
				exportpath = SyncInfo.Instance.IniData.TempPath;
				// clean up temp dir
				try 
				{
					string[] folders = Directory.GetDirectories(exportpath);
					foreach (string folder in folders) 
					{
						try 
						{
							// Each subfolder and file is deleted in its own try, so one locked
							// entry is logged and skipped without stopping the cleanup or the
							// import.
							Directory.Delete(folder, true);
						} 
						catch (Exception e) 
						{
							SyncInfo.Instance.InfoLog.Write(ErrorIO.FileIOError(103) + e.ToString(), true);
						}
					}
					files = Directory.GetFiles(exportpath);
					foreach (string file in files) 
					{
						try 
						{
							FileIO.DeleteFileComplete(file);
						} 
						catch (Exception e) 
						{
							SyncInfo.Instance.InfoLog.Write(ErrorIO.FileIOError(104) + e.ToString(), true);
						}
					}                
				} 
				catch (Exception e) 
				{
					SyncInfo.Instance.InfoLog.Write(ErrorIO.FileIOError(102) + e.ToString(), true);
				}

				SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.InfoText(157), false);
				
				// check networkpath
				if (!Directory.Exists(this.fileSharingPath)) 
				{
					SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.FileIOError(105), false);
					string errMessage = SyncInfo.Instance.Language.TransMsg(LanguageKeys.errmsg_syncwizard_networkpath).Replace("%1", this.fileSharingPath);
					MessageBox.Show(errMessage);
					AbortImport();
					return;
				}

				SyncInfo.Instance.InfoLog.Write(ErrorIO.InfoText(120), false);

				// Logon depends on the profile and store data loaded just before it, so these two
				// calls must stay in this order.
				this.Profile_LoadInitialData(profileName, storeInfo, importIntoExisting);
				this.loaded = this.Profile_Logon();
				if (this.loaded == false) 
				{
					SyncInfo.Instance.InfoLog.Write(ErrorIO.OLError(101), true);
					AbortImport();
					return;
				}

				// An incomplete set of shared files makes the user stop with a warning, before any
				// folder in the store is touched.
				if (!this.CheckDownloadComplete(true)) 
				{
					SyncInfo.Instance.InfoLog.Write(ErrorIO.InfoText(131), false);
					MessageBox.Show(SyncInfo.Instance.Language.TransMsg(LanguageKeys.errmsg_syncwizard_archive_incomplete), SyncInfo.Instance.Language.TransMsg(LanguageKeys.form_generalerrmsg_caption), MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1);
					AbortImport();
					return;
				}

				// temp settings:
				bool importIntoRealProfile = true;
				bool doNotSupportUndoFallback = true;

				try 
				{
					// Only checks whether a translation table exists for this network; an
					// exception here aborts the import, but the File.Exists result is not used.
					if (SyncInfo.Instance.OLProcessor.TranslationTableExists(this.networkID)) 
					{
						string translationTablePath = SyncInfo.Instance.IniData.TranslationPath;
						string translationTablePathWithFileName = translationTablePath + Path.DirectorySeparatorChar + SyncInfo.translationTableName;
						File.Exists(translationTablePathWithFileName);
					}
				} 
				catch (Exception e) 
				{
					SyncInfo.Instance.InfoLog.Write(ErrorIO.OLError(102) + e.ToString(), true);
					AbortImport();
					return;
				}

				waitDialog1.progressBarComplete.Value = 1;
				waitDialog1.Refresh();
				Application.DoEvents();

				curfilenum = 0;
				folderPercD = new double[this.foldersList.Count];
				// Size weighting is done only for two or more folders; a single folder simply
				// takes the whole range up to 100 - statiItemsMaxPercD.
				if (folderPercD.Length > 1) 
				{
					// Count images to be imported

					foreach (OLFolder folderEntry in foldersList) 
					{
						folderPercD[curfilenum] = 0;
						string exportpath1 = this.fileSharingPath;
						// A folder's weight is the total byte size of its data files in the share,
						// matched by DATAFILEPREFIX + FolderID + any extension.
						files = System.IO.Directory.GetFiles(exportpath1, Defs.DATAFILEPREFIX + folderEntry.FolderID + ".*");
						foreach (string file1 in files) 
						{
							FileInfo fi = new FileInfo(file1);
							folderPercD[curfilenum] += fi.Length;
						}
						// to enable progress percentages, empty folders are counted as 10 bytes
						if (folderPercD[curfilenum] == 0) 
						{
							folderPercD[curfilenum] = 10;
						}
						itemCountD += folderPercD[curfilenum];
						curfilenum++;
					}

					curfilenum = 0;
					numoffiles = folderPercD.Length;
					for ( ; curfilenum < numoffiles; curfilenum++) 
					{			
						// The 94 free percent is split in proportion to size. Example with sizes
						// 10, 30 and 60 (total 100): weights 9.4, 28.2 and 56.4, so the limits
						// become 3+9.4=12.4, 12.4+28.2=40.6, and 97 for the last folder.
						double weight = ((100 - attItemsMaxPercD - statiItemsMaxPercD) * folderPercD[curfilenum] / itemCountD);
						if (curfilenum == 0) 
						{
							folderPercD[curfilenum] = attItemsMaxPercD + weight;
						} 
						else if (curfilenum == numoffiles - 1) 
						{
							// The last limit is pinned to 97 instead of being summed, so the
							// ranges always end exactly at the reserved tail even with rounding in
							// the division.
							folderPercD[curfilenum] = 100 - statiItemsMaxPercD;
						} 
						else 
						{
							folderPercD[curfilenum] = folderPercD[curfilenum - 1] + weight;
						}
						SyncInfo.Instance.InfoLog.WriteTrace("Folder progress limit: " + folderPercD[curfilenum].ToString() + " %", false);
					}
				}
				else 
				{
					// Single-folder case: its range runs from attItemsMaxPercD (3) up to 97.
					folderPercD[0] = 100 - statiItemsMaxPercD;
					SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.InfoText(166) , false);
				}

				waitDialog1.progressBarComplete.Value = 2;
				waitDialog1.Refresh();
				Application.DoEvents();
				waitDialog1.BringToFront();

								
				// identify profile to be imported into
				undoProfileName = this.storeInfo.Profile;
				// Undo root name is UNDOFOLDERNAME followed by the network name; the loop below
				// picks the first candidate not yet in the store.
				string undoFolderName = Defs.UNDOFOLDERNAME + this.networkName;
				string undoStartName = undoFolderName;

				int rufCount = 1;
				SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.InfoText(123) + undoProfileName + ErrorIO.InfoText(124) + this.storeInfo.MapiID + ErrorIO.InfoText(126) + undoStartName + ErrorIO.InfoText(236), false);

				while (SyncInfo.Instance.OLProcessor.IsFolderExists(undoProfileName, this.storeInfo.MapiID, undoStartName, out hist)) 
				{
					// Post-increment makes the candidates the plain name, then name + separator +
					// 1, + 2 and so on, until IsFolderExists returns false.
					undoStartName = undoFolderName + Defs.UNDOFOLDERSEPERATOR + (rufCount++);
				}
				SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.InfoText(131) + undoStartName, false);

				// import all export-folders
				bool createNothingFolderCheck = false;
				// First pass: create every target folder and, where it already has content, move
				// that content into the undo tree before any import starts.
				foreach (OLFolder folderEntry in foldersList) 
				{	
					int oldSize = 0;
					waitDialog1.lblStatusDescription2.Text = string.Empty;
					waitDialog1.Refresh();
					Application.DoEvents();
					string folderName = FileIO.GetFoldernameOfPath(folderEntry.FolderPath);
					// FolderPath is cut before the last occurrence of the folder name followed by
					// a backslash, which leaves the parent path used by CreateFolder.
					string parentPath = folderEntry.FolderPath.Substring(0, folderEntry.FolderPath.LastIndexOf(folderName + @"\"));
					waitDialog1.lblStatusDescription.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.label_import_folder) + ": " + folderName;
					waitDialog1.Refresh();
					Application.DoEvents();
					waitDialog1.BringToFront();
					// oldSize stays 0 for folders not yet in the store, which skips the undo move
					// for them.
					if (SyncInfo.Instance.OLProcessor.IsFolderExists(undoProfileName, this.storeInfo.MapiID, folderEntry.FolderPath, out hist)) 
					{
						oldSize = SyncInfo.Instance.OLProcessor.GetFolderCapacity(undoProfileName, this.storeInfo.MapiID, folderEntry.FolderPath);
						SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.InfoText(188) + undoProfileName + ErrorIO.InfoText(187) + this.storeInfo.MapiID + ErrorIO.InfoText(123) + folderEntry.FolderPath + ErrorIO.InfoText(190) + oldSize.ToString(), false);
					}

					// create folder
					SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.OLError(103) + folderName + ErrorIO.InfoText(191) + undoProfileName + ErrorIO.InfoText(124) + this.storeInfo.MapiID + ErrorIO.InfoText(181) + parentPath + ErrorIO.InfoText(192) + folderEntry.FolderType + ErrorIO.InfoText(236), false);
					string folderMapiID2 = SyncInfo.Instance.OLProcessor.CreateFolder(folderName, undoProfileName, this.storeInfo.MapiID, parentPath, folderEntry.FolderType);

					// The ID returned by CreateFolder is kept on the folder entry for later steps
					// that use this folder list.
					folderEntry.FolderMapiID = folderMapiID2;

					string oldPath = folderEntry.FolderPath;
					// we need to create foldername plus all subfolders
					string newPath = undoStartName + FileIO.DIRSEPERATOR + folderEntry.FolderPath;

					// also prepare rollback stuff
					string undoFolderpath = newPath.TrimEnd(FileIO.DIRSEPERATOR.ToCharArray());
					int ix = undoFolderpath.LastIndexOf(FileIO.DIRSEPERATOR);
					undoFolderpath = undoFolderpath.Substring(0, ix);
					string undoParentFolderName = FileIO.GetFoldernameOfPath(folderEntry.FolderPath);
					try 
					{
						if (oldSize > 0) 
						{

							// The undo root folder is created at the store root (empty parent,
							// type IPF.Note) only once, and only when the first non-empty existing
							// folder is found.
							if (!createNothingFolderCheck) 
							{
								SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.OLError(103) + undoStartName + ErrorIO.InfoText(191) + undoProfileName + ErrorIO.InfoText(124) + this.storeInfo.MapiID + ErrorIO.InfoText(181) + string.Empty + ErrorIO.InfoText(193), false);

								SyncInfo.Instance.OLProcessor.CreateFolder(undoStartName, undoProfileName, this.storeInfo.MapiID, string.Empty, "IPF.Note");
								createNothingFolderCheck = true;
							}

							waitDialog1.lblStatusDescription.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.label_undoimp_folder) + ": " + undoParentFolderName;
							waitDialog1.Refresh();
							Application.DoEvents();
							waitDialog1.BringToFront();

							SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.OLError(103) + undoParentFolderName + ErrorIO.InfoText(191) + undoProfileName + ErrorIO.InfoText(124) + this.storeInfo.MapiID + ErrorIO.InfoText(181) + undoFolderpath + ErrorIO.InfoText(192) + folderEntry.FolderType + ErrorIO.InfoText(236), false);
							SyncInfo.Instance.OLProcessor.CreateFolder(undoParentFolderName, undoProfileName, this.storeInfo.MapiID, undoFolderpath, folderEntry.FolderType);
							SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.OLError(110) + undoProfileName + ErrorIO.InfoText(124) + this.storeInfo.MapiID + ErrorIO.InfoText(111) + oldPath + ErrorIO.InfoText(181) + newPath + ErrorIO.InfoText(236), false);
							// MoveFolderContent starts work that is tracked through the
							// OLProcessor progress properties; the loop below polls them until
							// ProgressFinished.
							SyncInfo.Instance.OLProcessor.MoveFolderContent(undoProfileName, this.storeInfo.MapiID, oldPath, newPath);

							statusrepresentationStr1 = SyncInfo.Instance.Language.TransMsg(LanguageKeys.form_generaluser_sstatus_it_progressbar_appitemscheck);
							statusrepresentationStr2 = SyncInfo.Instance.Language.TransMsg(LanguageKeys.form_generaluser_sstatus_it_progressbar_movecontent);
							// Polling with DoEvents and a 100 ms sleep keeps the dialog painted
							// while the move runs; only the folder-check and subfolder-content
							// phases update the second label.
							while (!SyncInfo.Instance.OLProcessor.ProgressFinished) 
							{
								if (SyncInfo.Instance.OLProcessor.ProgressStatus1 == ProgressStatus1.inFolderCheck) 
								{
									waitDialog1.lblStatusDescription2.Text = statusrepresentationStr1 + ": " + ((int) SyncInfo.Instance.OLProcessor.ProgressPosition).ToString() + @"%";
								} 
								else if (SyncInfo.Instance.OLProcessor.ProgressStatus1 == ProgressStatus1.subfolderContent) 
								{
									waitDialog1.lblStatusDescription2.Text = statusrepresentationStr2 + @": " + ((int) SyncInfo.Instance.OLProcessor.ProgressPosition).ToString() + @"%";
								}
								waitDialog1.Refresh();
								Application.DoEvents();
								System.Threading.Thread.Sleep(waitTime);
							}
							SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.InfoText(128) + oldPath + ErrorIO.InfoText(129) + newPath, false);

							if (SyncInfo.Instance.OLProcessor.ProgressHasErrorFlags)
							{
								// Error flags after the move are turned into an exception, which
								// is logged and rethrown by the catch below and ends the whole
								// import.
								throw new OLAccessException2(ErrorIO.InfoText(130) + SyncInfo.Instance.OLProcessor.ProgressStatusFlags.ToString());
							}
						}
					} 
					catch (Exception e) 
					{
						SyncInfo.Instance.InfoLog.Write(ErrorIO.OLError(110) + e.ToString(), true);
						throw e;
					}
				}

				waitDialog1.progressBarComplete.Value = 3;
				waitDialog1.lblStatusDescription.Text = string.Empty;
				waitDialog1.lblStatusDescription2.Text = string.Empty;
				waitDialog1.Refresh();
				Application.DoEvents();
				waitDialog1.BringToFront();

				// From here the bar starts at 3, the value just set, which matches
				// attItemsMaxPercD as the first folder's starting point.
				startperc = waitDialog1.progressBarComplete.Value;			
				
				t1 = System.DateTime.UtcNow;

				curfilenum = 0;

				statusrepresentationStr1 = SyncInfo.Instance.Language.TransMsg(LanguageKeys.form_generaluser_sstatus_it_progressbar_appitemscheck);
				statusrepresentationStr2 = SyncInfo.Instance.Language.TransMsg(LanguageKeys.label_import_progress);
				statusrepresentationStr3 = SyncInfo.Instance.Language.TransMsg(LanguageKeys.label_undoimp_progress);
				statusrepresentationStr4 = SyncInfo.Instance.Language.TransMsg(LanguageKeys.label_import_att_progress);

				// The status stays failed until every folder has been imported.
				this.networkStatus = NetworkStatus.failed;

				// Persists the failed status before importing, so a run that stops partway leaves
				// failed on disk rather than the previous status.
				WritePrivateNetworkFile(true);
				// One history value, built from the initial data's creation date and creator, is
				// passed to every ImportFolder call below.
				hist = OLVersionDBItem.GetInitialHistory(this.initialData.CreationDate, this.initialData.Creator, 0);
	
				foreach (OLFolder folderEntry in foldersList) 
				{
					if (waitDialog1.AbortedByUser) 
					{
						SyncInfo.Instance.AbortedByUser = true;
						break;
					}

					// A null team means this peer was removed from the group during the import;
					// the loop stops and the flag is turned into an UninvitedException after it.
					if (this.p2pTeam == null) 
					{
						SyncInfo.Instance.UninvitedDuringImport = true;
						break;
					}

					waitDialog1.lblStatusDescription.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.form_generaluser_sstatus_it_importingfolder) + ": " + FileIO.GetFoldernameOfPath(folderEntry.FolderPath);
					waitDialog1.lblStatusDescription2.Text = string.Empty;
					waitDialog1.Refresh();
					Application.DoEvents();

					// add all attachment streams to docfileFolder
					files = System.IO.Directory.GetFiles(this.fileSharingPath, Defs.ATTACHMENTFILEPREFIX + this.InitialData.DataFileID + @"." + folderEntry.FolderID + ".*");
					numoffiles = files.Length;
					int attcount = 1;
					foreach (string file in files) 
					{
						FileInfo fi = new FileInfo(file);
						fi.CopyTo(exportpath + FileIO.DIRSEPERATOR + folderEntry.FolderID + Path.GetExtension(file), true);
						waitDialog1.lblStatusDescription2.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.label_att_import_progress) + ": " + attcount + @"/" + numoffiles;
						waitDialog1.Refresh();
						waitDialog1.BringToFront();
						attcount++;
					}
					
					try 
					{
						SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.InfoText(133) + folderEntry.FolderID + ErrorIO.InfoText(128) + exportpath + ErrorIO.InfoText(135) + folderEntry.FolderID + ErrorIO.InfoText(138) + SyncInfo.Instance.IniData.TempPath + ErrorIO.InfoText(139) + importIntoRealProfile.ToString() + ErrorIO.InfoText(236), false);
						// ImportFolder takes the temp directory as its source, and reports
						// progress through the polled properties, not through a return value.
						SyncInfo.Instance.OLProcessor.ImportFolder(this.networkID, folderEntry.FolderID, exportpath, folderEntry.FolderID, SyncInfo.Instance.IniData.TempPath, importIntoRealProfile, false, doNotSupportUndoFallback, initialData.CreationDate, initialData.Creator, 0, hist);

						double calcStart = 0;
						if (curfilenum == 0) 
						{
							calcStart = attItemsMaxPercD;
						} 
						else 
						{
							calcStart = folderPercD[curfilenum - 1];
						}
						// Maps ProgressPosition 0..100 onto this folder's range. Example: range
						// 12.4 to 40.6 gives calcCalc 0.282, so position 50 sets the bar to 12.4 +
						// 14.1 = 26.5, shown as 26.
						double calcCalc = (folderPercD[curfilenum] - calcStart) * 0.01;

						while (!SyncInfo.Instance.OLProcessor.ProgressFinished) 
						{
							if (waitDialog1.AbortedByUser) 
							{
								SyncInfo.Instance.AbortedByUser = true;
								// The current OLProcessor work is interrupted; the break leaves
								// only the polling loop, and the check after it leaves the folder
								// loop.
								SyncInfo.Instance.OLProcessor.InterruptCurrentThread();
								break;
							}

							startperc = calcStart + SyncInfo.Instance.OLProcessor.ProgressPosition * calcCalc;
							try 
							{
								// Errors from setting the bar value are ignored, so a progress
								// value that the bar rejects does not stop the import.
								waitDialog1.progressBarComplete.Value = (int) startperc;
							} 
							catch (Exception) 
							{
							}
							
							switch (SyncInfo.Instance.OLProcessor.ProgressStatus1) 
							{
								case ProgressStatus1.inFolderCheck:
									waitDialog1.lblStatusDescription2.Text = statusrepresentationStr1;
									break;
								case ProgressStatus1.output:
									waitDialog1.lblStatusDescription2.Text = statusrepresentationStr2 + @": " + SyncInfo.Instance.OLProcessor.ProgressStatus2;
									break;
								case ProgressStatus1.input:
									waitDialog1.lblStatusDescription2.Text = statusrepresentationStr3 + @": " + SyncInfo.Instance.OLProcessor.ProgressStatus2;
									break;
								case ProgressStatus1.attachedFiles:
									waitDialog1.lblStatusDescription2.Text = statusrepresentationStr4 + @": " + SyncInfo.Instance.OLProcessor.ProgressStatus2;
									break;
								default:
									waitDialog1.lblStatusDescription2.Text = string.Empty;
									break;
							}

							waitDialog1.Refresh();
							Application.DoEvents();
							waitDialog1.BringToFront();
							
							System.Threading.Thread.Sleep(waitTime);
						}
						
						if (waitDialog1.AbortedByUser) 
						{
							SyncInfo.Instance.AbortedByUser = true;
							break;
						}

						// check if name was changed or if other details caused the function to fail
						if (SyncInfo.Instance.OLProcessor.ProgressHasErrorFlags)
						{
							// Error flags after an import are turned into an exception; the catch
							// below logs it, passes it through ErrorIO.GetCOMException and
							// rethrows the result.
							throw new OLAccessException2(ErrorIO.InfoText(136) + SyncInfo.Instance.OLProcessor.ProgressStatusFlags.ToString());
						}

						// Snaps the bar to the folder's upper limit, since polling can end before
						// ProgressPosition reaches 100.
						startperc = folderPercD[curfilenum];
						waitDialog1.progressBarComplete.Value = (int) startperc;
						waitDialog1.Refresh();
						Application.DoEvents();
				
					} 
					catch (Exception e) 
					{
						SyncInfo.Instance.InfoLog.Write(ErrorIO.OLError(107) + e.ToString(), true);
						e = ErrorIO.GetCOMException(e);
						throw e;
					}
					
					SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.InfoText(142) + folderEntry.FolderID, false);
					curfilenum++;

				}

				// A user abort or uninvite that broke the loop is turned into an exception here,
				// so that the outer catch runs AbortImport.
				if (waitDialog1.AbortedByUser) 
				{
					SyncInfo.Instance.AbortedByUser = true;
					throw new UserAbortException(ErrorIO.UserText(179));
				}

				if (SyncInfo.Instance.UninvitedDuringImport) 
				{
					throw new UninvitedException();
				}

				waitDialog1.lblStatusDescription.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.form_generaluser_sstatus_it_finishimport) + ": " + SyncInfo.Instance.Language.TransMsg(LanguageKeys.message_please_wait);
				waitDialog1.lblStatusDescription2.Text = string.Empty;
				waitDialog1.progressBarComplete.Value = 98;
				waitDialog1.Refresh();
				Application.DoEvents();
				waitDialog1.BringToFront();

				SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.InfoText(144), false);
				// Import duration is logged only at log level 2 or higher, and only when the later
				// UTC time is after the start time.
				if ((int) SyncInfo.Instance.InfoLog.curLogLevel >= 2) 
				{
					t2 = System.DateTime.UtcNow;
					if (t2 > t1) 
					{
						System.TimeSpan tspan = t2 - t1;
						SyncInfo.Instance.InfoLog.Write(ErrorIO.InfoText(150) + tspan.ToString(), false);
					}
				}

				// now relink attachments, etc.
				waitDialog1.lblStatusDescription.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.form_generaluser_sstatus_it_regenrefs) + @": " + SyncInfo.Instance.Language.TransMsg(LanguageKeys.message_please_wait);
				waitDialog1.Refresh();
				Application.DoEvents();
				waitDialog1.BringToFront();

				// Relinking runs after all folders exist; a failure in one folder is logged and
				// the remaining folders are still processed.
				foreach (OLFolder folderEntry in foldersList) 
				{
					try 
					{
						SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.InfoText(145) + folderEntry.FolderID + ErrorIO.InfoText(236), false);
						SyncInfo.Instance.OLProcessor.RegenLinksInFolder(folderEntry.FolderID);
						SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.InfoText(147) + folderEntry.FolderID, false);
	
					} 
					catch (Exception e) 
					{
						SyncInfo.Instance.InfoLog.Write(ErrorIO.OLError(108) + e.ToString(), true);
					}
				}


				waitDialog1.progressBarComplete.Value = 99;
				waitDialog1.lblStatusDescription.Text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.status_it_pleasewait);
				waitDialog1.Refresh();
				Application.DoEvents();
				waitDialog1.BringToFront();

				// clean up temp dir
				files = Directory.GetFiles(exportpath);
				foreach (string file in files) 
				{
					FileIO.DeleteFileComplete(file);
				}

				waitDialog1.progressBarComplete.Value = 100;
				waitDialog1.Refresh();
				Application.DoEvents();

				// Written only after every step succeeded, which is the one path that clears the
				// failed status set earlier.
				this.networkStatus = NetworkStatus.ImportFinished;
				WritePrivateNetworkFile(true);
				return;
			} 
			catch (Exception e) 
			{
				// AbortImport runs before the type-specific logging for every exception caught
				// here.
				AbortImport();
				if (e.GetType() == typeof(UninvitedException)) 
				{
					SyncInfo.Instance.InfoLog.Write(@"The teamspace has been deleted. The peer has been uninvited from the network """ + this.NetworkName + @""".", false);
				}
				// Only a UserAbortException skips the error log and the COM error dialog in the
				// else branch.
				if (e.GetType() == typeof(UserAbortException)) 
				{
					SyncInfo.Instance.InfoLog.Write(@"The teamspace has been exported before. The peer has been uninvited from the network """ + this.NetworkName + @""".", false);
				} 
				else 
				{
					SyncInfo.Instance.InfoLog.Write(ErrorIO.OLError(109) + e.ToString(), true);
					string errStr1 = SyncInfo.Instance.Language.TransMsg(LanguageKeys.errmsg_syncwizard);
					ErrorIO.HandleCOMError(e, errStr1, SyncInfo.Instance.Language);
				}
				return;
			} 
			finally 
			{
				// Runs on every path, including the early returns inside the try, so the wait
				// dialog is always closed.
				if (waitDialog1 != null) 
				{
					waitDialog1.Close();
					waitDialog1 = null;
					SyncInfo.Instance.InfoLog.WriteTrace(ErrorIO.InfoText(151), false);
				}
			}
		}

		/// <summary>
		/// Returns true when there is nothing to do or the removal succeeded, and false when the
		/// P2P connection check or a P2P call fails.
		/// </summary>
		public bool DeleteOrLeave(bool delete, bool reinvite)
		{
			// delete/leave Networkgroup in P2P-Network; use reinviteNetworkGroup if reinvite is set to true

			if (this.teamID == 0) 
			{
				// With no team ID there is nothing to remove, and this counts as success.
				SyncInfo.Instance.InfoLog.Write(@"networkGroupID not set! No delete/leave nor reinvitation possible - returning..", false);
				return true;
			}

			IP2PProcessor p2p = SyncInfo.Instance.P2PProcessor;
			// The team is fetched again here; a null result while networkStatus is not none is
			// taken to mean the team was already deleted or left.
			this.p2pTeam = p2p.GetTeam(this.teamID);
			
			if (this.networkStatus != NetworkStatus.none && this.p2pTeam == null) 
			{
				SyncInfo.Instance.InfoLog.Write(@"The old teamspace has already been deleted or left by this peer: " + this.networkName, false);
				return true;
			}

			if (delete) 
			{
				// SCN: the inviter leaves the networkgroup
				if (SyncInfo.Instance.P2PConnected(true) == false) 
				{
					return false;
				}
				SyncInfo.Instance.InfoLog.WriteTrace(@"Saving/Deleting/Leaving networkgroup " + this.p2pTeam.ToString() + @"..", false);
				if (SyncInfo.Instance.P2PProcessor.SCNDeleteTeam(this.p2pTeam) == false) 
				{
					SyncInfo.Instance.InfoLog.Write(@"Could not delete or leave networkgroup: " + SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
					return false;
				}
			} 
			else 
			{
				// or the invitee is uninvited from the networkgroup
				if (this.thisPeer != null) 
				{			
					// Looks for another peer entry with the same user email (compared
					// case-insensitively) but a different PeerID, meaning the same user still has
					// another peer in the group.
					bool foundotherpeerid = false;
				
					foreach (SNNetworkPeer peerEntry in this.peerList) 
					{
						if (peerEntry.UserEmail.ToLower() == this.thisPeer.UserEmail.ToLower() && peerEntry.PeerID != this.thisPeer.PeerID) 
						{
							foundotherpeerid = true; 
							break;
						}
					}

					if (SyncInfo.Instance.P2PConnected(true) == false) 
					{
						return false;
					}

					// If the user has another peer, or a reinvite follows, only this peer's ID is
					// removed; otherwise the whole user is removed from the team.
					if (foundotherpeerid || reinvite) 
					{
						SyncInfo.Instance.InfoLog.WriteTrace(@"Deleting peerid from networkgroup " + this.p2pTeam.ToString() + @": " + this.thisPeer.P2PPeerID.ToString() + @"..", false);
						if (SyncInfo.Instance.P2PProcessor.SCNRemovePeer(this.p2pTeam, this.thisPeer.P2PPeerID) == false) 
						{
							SyncInfo.Instance.InfoLog.Write(@"Could not delete peerid: " + SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
							return false;
						}
					} 
					else 
					{
						SyncInfo.Instance.InfoLog.Write(@"Deleting user from networkgroup " + this.p2pTeam.ToString() + @": " + this.thisPeer.UserEmail + @"..", false);
						if (SyncInfo.Instance.P2PProcessor.SCNRemoveUser(this.p2pTeam, this.thisPeer.UserEmail) == false) 
						{
							SyncInfo.Instance.InfoLog.Write(@"Could not delete user: " + SyncInfo.Instance.P2PProcessor.ErrorDescription, true);
							return false;
						}
					}
				}
			}

			// Also reached when not deleting and thisPeer is null, in which case no P2P call is
			// made.
			return true;
		}
	}
	

}
