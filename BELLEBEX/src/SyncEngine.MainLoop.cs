/*
 * Runs the sync engine's background loop and the maintenance and check routines it schedules. Run
 * performs a one-time series of start-up steps, then registers timed FunctionDescription entries
 * and loops until the list is empty or SyncInfo.Instance.CloseRequested is set. On each pass it
 * sorts the list, picks the first entry, lets pending file operations or notifications jump the
 * queue, and attaches a CPU load level from GetCpuLoadLevel before executing. The instance fields
 * CountOfNotifications, personalMode and the unpermitted-operations state act as shared abort
 * signals: Synchronize and DoMaintenance check them between steps and return early so urgent work
 * is not delayed. After the loop ends, P2P events are flushed and the GUI is told to close.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BELVITOR;

namespace BELLEBEX
{
    public partial class SyncEngine
    {
        /// <summary>
        /// Hauptroutine des Sync-Hintergrundprozesses
        /// </summary>
        private void Run()
        {
            //Aufruf der einzelnen Subroutinen in der richtigen Reihenfolge  
            logIO.WriteToBuffer("Start run: ");
            // Holds every scheduled job; the loop below keeps running only while this list is
            // non-empty.
            List<FunctionDescription> FunctionList = new List<FunctionDescription>();
            introRunning = true;
            try
            {
                // The license check here runs only for an interactive start; when started by the
                // service it is skipped, though the scheduled CheckLicense job is still registered
                // below.
                if (!BELDADEX.MiscIO.startedByService)
                {
                    SyncInfo.Instance.LicenseLogic.CheckLicense();
                }
                // Start-up steps run once, in this fixed order, each given the current log level.
                // The order shown is P2P, pending events, request watchers, networks, conflict
                // building, the client-event alert, and PeriodicAction.
                bool flag = InitP2PStep(logIO.curLogLevel, true, false);
                ProcessPendingEvents();
                bool flag1 = InitRequestWatchersStep(logIO.curLogLevel, true, false);
                ProcessNetworksStep(logIO.curLogLevel, true, false);
                ActionBuildOutlookConflicts(logIO.curLogLevel, true, false);
                ActionBuildFilesystemConflicts(logIO.curLogLevel, true, false);
                ActionAlertURClientEventWithURSD(logIO.curLogLevel, true, false);
                PeriodicAction(logIO.curLogLevel, true, false);
                // This line is reached only if every start-up step above returned without
                // throwing.
                introPending = false;
            }
            catch (Exception ex)
            {
                // A start-up failure is logged and, for an interactive start, reported in a
                // message box, but it does not stop Run: control still goes on to build the
                // scheduler below.
                logIO.Write("ERROR InitFunctions: " + ex.ToString(), true);
                if (!BELDADEX.MiscIO.startedByService)
                {
                    MessageBox.Show(language.TransMsg(BELDADEX.LanguageKeys.UnexpectedError), "OOODataExchange Setup", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }

            // Each FunctionDescription pairs an ActionType with a numeric interval, three flags,
            // the logger and the delegate to call. The interval is what getInterval reports later.
            try
            {
                FunctionDescription Func1 = new FunctionDescription(
                    ActionType.ProcessDiagnosticsWrapper,
                    1000,
                    false,
                    true,
                    false,
                    logIO,
                    new FuncDel1(ProcessDiagnosticsWrapper));

                FunctionDescription Func2 = new FunctionDescription(
                    ActionType.ProcessDebugList,
                    1000,
                    false,
                    true,
                    false,
                    logIO,
                    new FuncDel1(ProcessDebugList));

                FunctionDescription Func4 = new FunctionDescription(
                    ActionType.InformGUIAboutUnpermittedFSActions,
                    1000,
                    false,
                    true,
                    true,
                    logIO,
                    new FuncDel1((LogIO.LOGLEVELS level, bool messgag, bool trace) =>
                    {
                        // When the trace flag is set and snMutexOn is true, the job is skipped and
                        // reported as successful, so it cannot count as a failure. The same guard
                        // opens each inline job below.
                        if (trace && snMutexOn) return true;
                        try
                        {
                            // The GUI is informed only when unpermitted file operations are
                            // actually recorded. An empty check still returns true.
                            if (SyncInfo.Instance.UnpermittedOperations.ExistsForFiles())
                            {
                                SyncInfo.Instance.InformGUIAboutUnpermittedFSActions();
                            }
                            return true;
                        }
                        catch (Exception ex)
                        {
                            // Errors are written to the log unless the level is NONE. The method
                            // then returns false, which the loop treats as a failure and stops on
                            // only if the entry is critical.
                            if (level != LogIO.LOGLEVELS.NONE)
                            {
                                logIO.Write("ERROR InformAboutSyncRequests: " + ex.ToString(), true);
                            }
                        }
                        return false;
                    }));

                FunctionDescription Func5 = new FunctionDescription(
                    ActionType.RefreshConfiguration,
                    1000,
                    false,
                    true,
                    true,
                    logIO,
                    new FuncDel1(
                    (LogIO.LOGLEVELS level, bool messgag, bool trace) =>
                    {
                        if (trace && snMutexOn) return true;
                        try
                        {
                            // activity is written to the buffer before the call, so the buffer
                            // shows which step was running if RefreshConfiguration throws.
                            activity = "INFO: Before RefreshConfiguration -> ";
                            logIO.WriteToBuffer(activity);
                            RefreshConfiguration();
                            return true;
                        }
                        catch (Exception ex)
                        {
                            if (level != LogIO.LOGLEVELS.NONE) logIO.Write("ERROR RefreshConfiguration: " + ex.ToString(), true);
                        }
                        return false;
                    }));

                // Jobs from here on pass true as the fifth argument, while the first two jobs pass
                // false; the last job, Func28, passes false for both the fourth and fifth
                // arguments.
                FunctionDescription Func6 = new FunctionDescription(
                    ActionType.CheckIfOlWatchIsRunning,
                    2000,
                    false,
                    true,
                    true,
                    logIO,
                    new FuncDel1(CheckIfOlWatchIsRunning));

                FunctionDescription Func7 = new FunctionDescription(
                    ActionType.ProcessNotifsAndRequests,
                    3000,
                    false,
                    true,
                    true,
                    logIO,
                    new FuncDel1(ProcessNotifsAndRequests));

                FunctionDescription Func9 = new FunctionDescription(
                    ActionType.CheckLicense,
                    60000,
                    false,
                    true,
                    true,
                    logIO,
                    new FuncDel1(CheckLicense));

                FunctionDescription Func12 = new FunctionDescription(
                    ActionType.CleanUpActiveTransfersList,
                    60000,
                    false,
                    true,
                    true,
                    logIO,
                    new FuncDel1((LogIO.LOGLEVELS level, bool messgag, bool trace) =>
                    {
                        if (trace && snMutexOn) return true;
                        try
                        {
                            activity = "INFO: Before DisposeTransferThread -> ";
                            logIO.WriteToBuffer(activity);
                            // The trace lines around the cleanup are written only at VERBOSE or
                            // TRACE level. The activity buffer entries are written at every level.
                            if (level == LogIO.LOGLEVELS.VERBOSE || (level == LogIO.LOGLEVELS.TRACE))
                            {
                                SyncInfo.Instance.InfoLog.WriteTrace("Start DisposeTransferThread", false);
                            }
                            SyncInfo.Instance.P2PProcessor.CleanUpActiveTransfersList();
                            activity = "INFO: After DisposeTransferThread -> ";
                            logIO.WriteToBuffer(activity);
                            if (level == LogIO.LOGLEVELS.VERBOSE || (level == LogIO.LOGLEVELS.TRACE))
                            {
                                SyncInfo.Instance.InfoLog.WriteTrace("Finish DisposeTransferThread", false);
                            }
                            return true;
                        }
                        catch (Exception ex)
                        {
                            if (level != LogIO.LOGLEVELS.NONE) logIO.Write("ERROR DisposeTransferThread: " + ex.ToString(), true);
                        }
                        return false;
                    }));

                FunctionDescription Func13 = new FunctionDescription(
                    ActionType.CheckInvitations,
                    60000,
                    false,
                    true,
                    true,
                    logIO,
                    new FuncDel1(CheckInvitations));

                FunctionDescription Func14 = new FunctionDescription(
                    ActionType.ValidateOLW,
                    60000,
                    false,
                    true,
                    true,
                    logIO,
                    new FuncDel1(ValidateOLW));

                FunctionDescription Func15 = new FunctionDescription(
                    ActionType.CheckReceivedUserMessages,
                    180000,
                    false,
                    true,
                    true,
                    logIO,
                    new FuncDel1(CheckReceivedUserMessages));


                // Registered under ActionType.CheckRequestItemMessages, but the body calls
                // ProcessSentSyncMessages.
                FunctionDescription Func18 = new FunctionDescription(
                    ActionType.CheckRequestItemMessages,
                    300000,
                    false,
                    true,
                    true,
                    logIO,
                    new FuncDel1((LogIO.LOGLEVELS level, bool messgag, bool trace) =>
                    {
                        if (trace && snMutexOn) return true;
                        try
                        {
                            activity = "INFO: Before CheckRequestItemMessages -> ";
                            logIO.WriteToBuffer(activity);
                            ProcessSentSyncMessages();
                            return true;
                        }
                        catch (Exception ex)
                        {
                            if (level != LogIO.LOGLEVELS.NONE) logIO.Write("ERROR CheckRequestItemMessages: " + ex.ToString(), true);
                        }
                        return false;
                    }));

                FunctionDescription Func20 = new FunctionDescription(
                    ActionType.ProcessMisc,
                    1800000,
                    false,
                    true,
                    true,
                    logIO,
                    new FuncDel1(ProcessMisc));

                // Registered under ActionType.CheckMessages and reuses PeriodicAction, which
                // already ran once during start-up.
                FunctionDescription Func21 = new FunctionDescription(
                    ActionType.CheckMessages,
                    1200000,
                    false,
                    true,
                    true,
                    logIO,
                    new FuncDel1(PeriodicAction));

                FunctionDescription Func26 = new FunctionDescription(
                    ActionType.SolveAllConflicts,
                    30000,
                    false,
                    true,
                    true,
                    logIO,
                    new FuncDel1((LogIO.LOGLEVELS level, bool messgag, bool trace) =>
                    {
                        if (trace && snMutexOn) return true;
                        try
                        {
                            activity = "INFO: Before SolveAllConflicts -> ";
                            logIO.WriteToBuffer(activity);
                            // Resolves file-system conflicts through fsConflictManagement; it is
                            // given its own interval here.
                            fsConflictManagement.SolveAllConflicts();
                            return true;
                        }
                        catch (Exception ex)
                        {
                            if (level != LogIO.LOGLEVELS.NONE) logIO.Write("ERROR SolveAllConflicts: " + ex.ToString(), true);
                        }
                        return false;
                    }));

                FunctionDescription Func27 = new FunctionDescription(
                    ActionType.RescanAllOLNetworks,
                    7200000,
                    false,
                    true,
                    true,
                    logIO,
                    new FuncDel1(RescanAllOLNetworks));

                FunctionDescription Func28 = new FunctionDescription(
                    ActionType.CheckIfRemovableDrivesAreAvailable,
                    1000,
                    false,
                    false,
                    false,
                    logIO,
                    new FuncDel1(CheckIfRemovableDrivesAreAvailable));

                // Entries are added in this order, with Func18 placed before Func15, but the order
                // only matters until the first Sort call reorders the list.
                FunctionList.Add(Func1);
                FunctionList.Add(Func2);
                FunctionList.Add(Func4);
                FunctionList.Add(Func5);
                FunctionList.Add(Func6);
                FunctionList.Add(Func7);
                FunctionList.Add(Func9);
                FunctionList.Add(Func12);
                FunctionList.Add(Func13);
                FunctionList.Add(Func14);
                FunctionList.Add(Func18);
                FunctionList.Add(Func15);
                FunctionList.Add(Func20);
                FunctionList.Add(Func21);
                FunctionList.Add(Func26);
                FunctionList.Add(Func27);
                FunctionList.Add(Func28);

                // The loop ends when a close is requested, when the list is empty, or when a
                // critical job fails and throws out to the catch below.
                while (FunctionList.Count > 0 && !SyncInfo.Instance.CloseRequested)
                {
                    // Pending events are processed on every pass, before any job is chosen, so
                    // they are never blocked by a slow schedule.
                    ProcessPendingEvents();

                    // TimeSinceLastCall is negative when the first entry's due time lies in the
                    // future. Example: if that due time is 20 hours ahead, TotalHours is -20,
                    // which is below -12, so every entry is reset to be due now.
                    TimeSpan TimeSinceLastCall = DateTime.Now.Subtract(FunctionList[0].getDateTimeToCall());
                    if (TimeSinceLastCall.TotalHours < -12)//stop has been hit --> reset
                    {
                        foreach (FunctionDescription function in FunctionList)
                        {
                            function.setDateTimeToCall(DateTime.Now);
                        }
                    }
                    // After sorting, the entry that FunctionDescription.Compare ranks first
                    // becomes the default choice for this pass.
                    FunctionList.Sort(FunctionDescription.Compare);

                    FunctionDescription FuncToCallNow = FunctionList[0];

                    // Pending unpermitted file operations override the sorted order: their job is
                    // marked due now and chosen, whatever the other due times are.
                    if (SyncInfo.Instance.UnpermittedOperations.ExistsForFiles())
                    {
                        FunctionDescription FuncUnpermitted = FunctionList.Find(e => e.getActionType() == ActionType.InformGUIAboutUnpermittedFSActions);
                        if (FuncUnpermitted != null)
                        {
                            FuncUnpermitted.setDateTimeToCall(DateTime.Now);
                            FuncToCallNow = FuncUnpermitted;
                        }
                    }
                    // The notification override is checked after the unpermitted-operations one,
                    // so when both apply the notification job wins. It applies only while
                    // introRunning is false and CountOfNotifications, set by
                    // CheckOLWatchNotifications, is above zero.
                    if (!introRunning && CountOfNotifications > 0)
                    {
                        FunctionDescription FuncNotifications = FunctionList.Find(e => e.getActionType() == ActionType.ProcessNotifsAndRequests);
                        if (FuncNotifications != null)
                        {
                            FuncNotifications.setDateTimeToCall(DateTime.Now);
                            FuncToCallNow = FuncNotifications;
                        }
                    }

                    // The load level is recomputed on every pass and attached only to the chosen
                    // job. A paused synchronization yields level 8, which is outside the 1 to 6
                    // range used for real CPU samples.
                    loadLevel = GetCpuLoadLevel();
                    FuncToCallNow.setLoadLevel(loadLevel);

                    // The CPU load, interval and pause state are logged only for the notification
                    // job, and only when its due time is already in the past.
                    if (FuncToCallNow.getActionType() == ActionType.ProcessNotifsAndRequests && FuncToCallNow.getDateTimeToCall() < DateTime.Now)
                    {
                        string LoadInfo = "INFO: CPU load: " + syncInfo.CPULoad.ToString() + ", interval: " + FuncToCallNow.getInterval().ToString() + ", paused: " + SyncInfo.Instance.SynchronizationPaused.ToString();
                        logIO.WriteToBuffer(LoadInfo);
                    }

                    // A false result from a non-critical job is ignored and the loop simply
                    // continues. A false result from a critical job is logged and thrown, which
                    // ends the loop and leads straight to shutdown.
                    bool Success = FuncToCallNow.execute();
                    if (!Success && FuncToCallNow.isCritical())
                    {
                        Exception FailedException = new Exception("ERROR Function failed: " + FuncToCallNow.getActionType().ToString());
                        logIO.Write(FailedException.ToString(), true);
                        throw FailedException;
                    }
                    // The 100-unit sleep spaces out the passes, so the loop does not spin
                    // continuously when jobs return immediately.
                    Thread.Sleep(100);
                }
            }
            catch (Exception ex)
            {
                // Any exception from job setup or from the loop lands here and is reported, for an
                // interactive start, with the same message box as a start-up failure. Control then
                // falls through to shutdown.
                logIO.Write("ERROR Run: " + ex.ToString(), true);
                if (!BELDADEX.MiscIO.startedByService)
                {
                    MessageBox.Show(language.TransMsg(BELDADEX.LanguageKeys.UnexpectedError), "OOODataExchange Setup", MessageBoxButtons.OK, MessageBoxIcon.Stop);
                }
            }

            try
            {
                activity = "INFO: Before WorkP2PEvents -> ";
                logIO.WriteToBuffer(activity);
                // Queued P2P events are worked off before closing. The Outlook processor is closed
                // only if one exists.
                SyncInfo.Instance.WorkP2PEvents();
                SyncInfo.Instance.InfoLog.WriteTrace("INFO: P2P events processed", false);
                if (olProcessor != null)
                {
                    olProcessor.OnApplicationClose();
                }
            }
            catch (Exception ex)
            {
                SyncInfo.Instance.InfoLog.Write("ERROR Run shutdown: " + ex.ToString(), true);
            }
            finally
            {
                SyncInfo.Instance.InfoLog.WriteTrace("INFO: Sync engine stopped", false);
                // Placed in finally, so the CloseApplication notification is queued for the GUI
                // even if the shutdown steps above throw.
                SyncInfo.Instance.GUICache.AddUserNotificationToGUICache(new BELDADEX.UserNotification(BELDADEX.UserNotification.ActionType.CloseApplication, BELDADEX.UserNotification.NotificationButtons.None, string.Empty, string.Empty));
            }
        }

        /// <summary>
        /// Ermittelt die Laststufe aus dem Mittel der letzten CPU-Werte
        /// </summary>
        private int GetCpuLoadLevel()
        {
            // Returns 8 while paused without adding a sample, so the queue's contents are not
            // changed by paused passes.
            if (SyncInfo.Instance.SynchronizationPaused)
            {
                return 8;
            }

            // Keeps a rolling window of at most six CPU samples; the oldest one is dropped once a
            // seventh arrives.
            intervals.Enqueue(syncInfo.CPULoad);
            if (intervals.Count > 6)
            {
                intervals.Dequeue();
            }

            // The queue always holds at least one sample at this point, so the division below
            // never divides by zero. Integer division truncates the result.
            int AverageLoad = 0;
            foreach (int Load in intervals)
            {
                AverageLoad += Load;
            }
            AverageLoad /= intervals.Count;

            // Worked example: samples 10, 20 and 30 sum to 60, and 60 / 3 = 20, which is below 25,
            // so the level is 2. An average of 90 or more gives level 6.
            if (AverageLoad < 10) return 1;
            if (AverageLoad < 25) return 2;
            if (AverageLoad < 50) return 3;
            if (AverageLoad < 70) return 4;
            if (AverageLoad < 90) return 5;
            return 6;
        }

        private void RefreshConfiguration()
        {
            // The shared configuration is always refreshed. In personal mode the method then
            // returns early, before the Outlook refresh flag is read or cleared.
            SyncInfo.Instance.Refresh();
            if (personalMode)
            {
                return;
            }
            if (SyncInfo.Instance.OutlookNeedRefresh)
            {
                olProcessor.ReloadNetworkState();
                SyncInfo.Instance.InfoLog.WriteTrace("INFO: Outlook refreshed", false);
                InitRequestWatchers();
            }
            // The flag is cleared whether or not a reload happened, so one refresh request causes
            // at most one reload.
            SyncInfo.Instance.OutlookNeedRefresh = false;
        }

        private void CheckOLWatchNotifications()
        {
            try
            {
                // Works in two phases across separate calls: one call starts an OLWatch
                // validation, and the next call decides whether OLWatch must be restarted.
                DateTime CurrentTime = DateTime.Now;
                TimeSpan TimeSinceNotifications = CurrentTime.Subtract(DateTimeNotifications);
                string[] NotificationFiles = Directory.GetFiles(syncInfo.IniData.NotificationPath, "*");
                // CountOfNotifications is updated from the number of files in the notification
                // folder on every call. Other methods read it and stop early whenever it is above
                // zero.
                CountOfNotifications = NotificationFiles.Length;

                if (olWatchValidationStarted)
                {
                    // The restart happens only if DateTimeNotifications is still older than the
                    // time recorded when validation began, the folder is still empty, and the
                    // engine was not started by the service.
                    if (LastUserInteraction > DateTimeNotifications && NotificationFiles.Length == 0 && !syncInfo.StartedByService)
                    {
                        SyncInfo.Instance.InfoLog.Write("WARNING: OLWatch does not respond, restarting it", true);
                        string ProgramName = "OLWatch";
                        // Closing is tried first with the name "OLWatch" and then with
                        // "OLWatch.exe". If neither succeeds, a warning is logged but the restart
                        // attempt still goes ahead.
                        if (BELDADEX.MiscIO.CloseProgramIfRunning(ProgramName))
                        {
                            SyncInfo.Instance.InfoLog.WriteTrace("INFO: OLWatch closed", false);
                        }
                        else
                        {
                            ProgramName = "OLWatch.exe";
                            if (BELDADEX.MiscIO.CloseProgramIfRunning(ProgramName))
                            {
                                SyncInfo.Instance.InfoLog.WriteTrace("INFO: OLWatch closed", false);
                            }
                            else
                            {
                                SyncInfo.Instance.InfoLog.WriteTrace("WARNING: OLWatch could not be closed", true);
                            }
                        }
                        SyncInfo.Instance.InfoLog.WriteTrace("INFO: Restarting OLWatch", false);
                        // Waits before checking for OLWatch again, giving the closed process time
                        // to go away.
                        Thread.Sleep(3000);
                        SyncInfo.Instance.CheckIfOLWatchIsRunning(false);
                    }
                    // The validation flag is cleared after every second-phase call, so the next
                    // call can start a fresh validation.
                    olWatchValidationStarted = false;
                }
                else if (NotificationFiles.Length == 0 && TimeSinceNotifications.TotalMilliseconds > 300000d)
                {
                    olWatchValidationStarted = true;
                    LastUserInteraction = DateTime.Now;
                    SyncInfo.Instance.InfoLog.WriteTrace("INFO: No notifications since " + TimeSinceNotifications.ToString() + " -> validating OLWatch", false);
                    SyncInfo.Instance.OLProcessor.ExecuteOLWValidation();
                }
            }
            catch (Exception ex)
            {
                SyncInfo.Instance.InfoLog.Write("ERROR CheckOLWatchNotifications: " + ex.ToString(), true);
            }
        }

        private void Synchronize()
        {
            try
            {
                SyncInfo.Instance.Dl.Delete();
                // StopIfLicenseExpired is called only while stopSyncing is false.
                if (!stopSyncing)
                {
                    StopIfLicenseExpired();
                }
                // The same abort test, for personal mode, unpermitted file operations or pending
                // notifications, is repeated between steps so that urgent work is not delayed by a
                // long sync. When it aborts, the steps after it are skipped until the next call.
                if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles() || CountOfNotifications > 0)
                {
                    return;
                }
                Application.DoEvents();

                // After reading notifications the abort test is run again, because
                // readNotifications may have changed the state it checks.
                readNotifications();
                if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles() || CountOfNotifications > 0)
                {
                    return;
                }
                Application.DoEvents();

                // A full pass over the networks runs when syncAllNetworks is set, or once 100
                // calls have gone by without one. Example: with the flag false on every call, the
                // counter reaches 100 on the hundredth call and that call does the full pass.
                bool SyncAllNetworks = syncAllNetworks;
                if (!SyncAllNetworks)
                {
                    syncCallsWithoutFullSync++;
                }
                if (syncCallsWithoutFullSync >= 100)
                {
                    SyncAllNetworks = true;
                }

                // If stopSyncing or personal mode blocks the full pass, the counter is not reset,
                // so it stays at 100 or more and a full pass is tried again on the next call.
                if (SyncAllNetworks && !stopSyncing && !personalMode)
                {
                    syncAllNetworks = false;
                    syncCallsWithoutFullSync = 0;
                    sentRequestFilesCount = 0;
                    // The network list is locked for the whole pass. Only connected networks whose
                    // file-sharing path exists are processed, and the loop breaks as soon as
                    // personal mode is switched on.
                    lock (syncInfo.OLNetworks.SyncRoot)
                    {
                        foreach (OLNetwork Network in syncInfo.OLNetworks)
                        {
                            if (Directory.Exists(Network.FileSharingPath) && Network.Status == BELDADEX.NetworkStatus.Connected)
                            {
                                ProcessSentSyncRequests(Network);
                            }
                            if (personalMode)
                            {
                                break;
                            }
                        }
                    }
                    // An interrupted full pass sets syncAllNetworks back to true, so it is
                    // repeated on the next call; the conflict checks below are then skipped.
                    if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles() || CountOfNotifications > 0)
                    {
                        syncAllNetworks = true;
                        return;
                    }
                    olConflictManagement.CheckConflicts(ownResponses);
                    olConflictManagement.CheckForConflictMessage();
                }

                Application.DoEvents();
                if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles() || CountOfNotifications > 0)
                {
                    return;
                }
                FinishSynchronization();
            }
            catch (Exception ex)
            {
                logIO.Write("ERROR Synchronize: " + ex.ToString(), true);
                // The exception is logged and then rethrown, so the caller sees the failure as
                // well.
                throw ex;
            }
        }

        private void DoMaintenance()
        {
            // The update check runs only if it is enabled in the ini data and no update message
            // has been shown yet. The else branch only traces which of the two conditions
            // prevented it.
            if (syncInfo.IniData.SearchForUpdate && !syncInfo.UpdateMessageShown)
            {
                try
                {
                    activity = "INFO: Before CheckForUpdate -> ";
                    logIO.WriteToBuffer(activity);
                    AssemblyName EntryAssemblyName = Assembly.GetEntryAssembly().GetName();
                    string UpdateInfo = string.Empty;
                    Hashtable UpdateData = null;
                    Version NewVersion = null;
                    SyncInfo.Instance.InfoLog.WriteTrace("INFO: Checking for update", false);
                    string UpdateText = SyncInfo.Instance.CheckForUpdate(EntryAssemblyName.Version, out UpdateInfo, out UpdateData, out NewVersion);
                    // An empty UpdateText means no update was found. Otherwise the user is
                    // notified, the flag is set in memory, and it is also stored in the database
                    // together with NewVersion.
                    if (UpdateText.Length > 0)
                    {
                        syncInfo.ShowUserNotification(
                            BELDADEX.UserNotification.MessageType.Update,
                            syncInfo.Language.TransMsg(BELDADEX.LanguageKeys.NewVersionAvailable),
                            BELDADEX.UserNotification.NotificationButtons.Download,
                            false,
                            1,
                            "Update",
                            UpdateText,
                            Color.Black,
                            false);
                        syncInfo.UpdateMessageShown = true;
                        DatabaseIO.StoreUpdateMessageShown(NewVersion);
                    }
                }
                catch (Exception ex)
                {
                    SyncInfo.Instance.InfoLog.Write("ERROR CheckForUpdate: " + ex.ToString(), true);
                }
            }
            else
            {
                if (!syncInfo.IniData.SearchForUpdate)
                {
                    SyncInfo.Instance.InfoLog.WriteTrace("INFO: Search for updates is disabled", false);
                }
                if (SyncInfo.Instance.UpdateMessageShown)
                {
                    SyncInfo.Instance.InfoLog.WriteTrace("INFO: Update message already shown", false);
                }
            }

            // Each cleanup step below is preceded by the same abort test and wrapped in a catch
            // that discards any error. A failing step therefore never stops the steps after it,
            // but an abort condition stops all the remaining ones.
            if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles() || CountOfNotifications > 0)
            {
                return;
            }
            activity = "INFO: Before RemoveLogs -> ";
            SyncInfo.Instance.InfoLog.WriteToBuffer(activity);
            try
            {
                syncInfo.RemoveLogs();
            }
            catch
            {
            }

            if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles() || CountOfNotifications > 0)
            {
                return;
            }
            activity = "INFO: Before CleanUpNetworkSettings -> ";
            SyncInfo.Instance.InfoLog.WriteToBuffer(activity);
            try
            {
                CleanUpNetworkSettings();
            }
            catch
            {
            }

            if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles() || CountOfNotifications > 0)
            {
                return;
            }
            try
            {
                SyncInfo.Instance.InfoLog.WriteTrace("Start TidyUpRequests", false);
                activity = "INFO: Before TidyUpRequests -> ";
                SyncInfo.Instance.InfoLog.WriteToBuffer(activity);
                TidyUpRequests();
                SyncInfo.Instance.InfoLog.WriteTrace("Finish TidyUpRequests", false);
            }
            catch
            {
            }

            if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles() || CountOfNotifications > 0)
            {
                return;
            }
            try
            {
                SyncInfo.Instance.InfoLog.WriteTrace("INFO: Before CleanOrphanedResponses -> ", false);
                activity = "INFO: Before CleanOrphanedResponses -> ";
                SyncInfo.Instance.InfoLog.WriteToBuffer(activity);
                CleanOrphanedResponses();
                SyncInfo.Instance.InfoLog.WriteTrace("Finish CleanOrphanedResponses", false);
            }
            catch
            {
            }

            if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles() || CountOfNotifications > 0)
            {
                return;
            }
            try
            {
                SyncInfo.Instance.InfoLog.WriteTrace("Start CheckInitialData", false);
                activity = "INFO: Before CheckInitialData -> ";
                SyncInfo.Instance.InfoLog.WriteToBuffer(activity);
                SyncInfo.Instance.CheckInitialData();
            }
            catch
            {
            }

            if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles() || CountOfNotifications > 0)
            {
                return;
            }
            try
            {
                activity = "INFO: Before CheckFavorites -> ";
                SyncInfo.Instance.InfoLog.WriteToBuffer(activity);
                SyncInfo.Instance.CheckFavorites();
            }
            catch
            {
            }

            if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles() || CountOfNotifications > 0)
            {
                return;
            }
            try
            {
                SyncInfo.Instance.InfoLog.WriteTrace("Start TidyUpP2PMessages", false);
                activity = "INFO: Before TidyUpP2PMessages -> ";
                SyncInfo.Instance.InfoLog.WriteToBuffer(activity);
                TidyUpP2PMessages();
            }
            catch
            {
            }

            if (personalMode || SyncInfo.Instance.UnpermittedOperations.ExistsForFiles() || CountOfNotifications > 0)
            {
                return;
            }
            // SaveMemory runs last, after all the other cleanup steps have had their chance to
            // run.
            activity = "INFO: Before SaveMemory -> ";
            logIO.WriteToBuffer(activity);
            try
            {
                BELDADEX.MiscIO.SaveMemory();
            }
            catch
            {
            }
        }

        public void CheckTTsIntegrity()
        {
            string ErrorText = string.Empty;
            bool AllValid = true;
            // Returns without doing anything when no network list exists or synchronization is
            // paused.
            if (SyncInfo.Instance.OLNetworks == null || SyncInfo.Instance.SynchronizationPaused)
            {
                return;
            }

            lock (syncInfo.OLNetworks.SyncRoot)
            {
                // Every network is checked without short-circuiting, so one invalid network does
                // not stop the others from being checked. Each check can add to ErrorText through
                // the ref parameter.
                foreach (OLNetwork Network in syncInfo.OLNetworks)
                {
                    if (!CheckTTsIntegrity(Network, false, ref ErrorText))
                    {
                        AllValid = false;
                    }
                }
            }

            // The error dialog is shown at most once while ttErrorShown stays true. It is also
            // held back for a call in which ttErrorSuppressed is set.
            if (!AllValid && ErrorText != string.Empty && !ttErrorShown && !ttErrorSuppressed)
            {
                ttErrorShown = true;
                string Title = language.TransMsg(BELDADEX.LanguageKeys.UnexpectedError);
                syncInfo.ShowUserNotification(BELDADEX.UserNotification.MessageType.Error, Title, BELDADEX.UserNotification.NotificationButtons.Ok, false, 5, ErrorText, string.Empty, Color.Red, false);
            }

            // ValidateCheck runs whenever any network failed its check, even if the dialog was not
            // shown. Its errors are logged and go no further.
            if (!AllValid)
            {
                SyncInfo.Instance.InfoLog.WriteTrace("INFO: Before ValidateCheck", false);
                try
                {
                    SyncInfo.Instance.OLProcessor.ValidateCheck();
                    SyncInfo.Instance.InfoLog.WriteTrace("INFO: After ValidateCheck", false);
                }
                catch (Exception ex)
                {
                    SyncInfo.Instance.InfoLog.Write("ERROR ValidateCheck: " + ex.ToString(), true);
                }
            }
            // Suppression lasts for exactly one call: it is cleared here whatever the outcome was.
            ttErrorSuppressed = false;
        }

        /// <summary>
        /// Entfernt gespeicherte Einträge von Netzwerken, die nicht mehr existieren
        /// </summary>
        private void CleanUpNetworkSettings()
        {
            // The settings file is a Hashtable keyed by network ID. If the file does not exist,
            // nothing is changed.
            string FilePath = syncInfo.IniData.ConfigPath + Path.DirectorySeparatorChar.ToString() + "NetworkSettings.dat";
            Hashtable StoredEntries = null;
            Hashtable KeptEntries = new Hashtable();
            try
            {
                if (File.Exists(FilePath))
                {
                    StoredEntries = BELVITOR.FileIO.LoadHashtable(FilePath);
                    // The network list is locked once for each stored entry, not for the whole
                    // scan.
                    foreach (DictionaryEntry Entry in StoredEntries)
                    {
                        lock (syncInfo.OLNetworks.SyncRoot)
                        {
                            foreach (OLNetwork Network in syncInfo.OLNetworks)
                            {
                                if (Entry.Key.ToString() == Network.NetworkID)
                                {
                                    // An entry is kept when its key, as a string, equals the
                                    // NetworkID of a current network. Example: stored keys A, B
                                    // and C with current networks A and C leave only A and C.
                                    KeptEntries.Add(Entry.Key, Entry.Value);
                                    break;
                                }
                            }
                        }
                    }
                    // The file is overwritten with the kept entries. If no stored key matches any
                    // network, it is saved as an empty table.
                    BELVITOR.FileIO.SaveHashtable(KeptEntries, FilePath);
                }
            }
            catch (Exception ex)
            {
                logIO.Write("ERROR CleanUpNetworkSettings: " + ex.ToString(), true);
            }
        }
    }
}
