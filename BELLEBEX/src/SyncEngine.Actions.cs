/*
 * Holds the step handlers that SyncEngine runs in turn; each shares one signature and reports
 * success as a bool. Every handler returns true at once when Continue is set while snMutexOn is
 * on. Otherwise it runs one job: rebuilding the conflict managers, checking networks, invitations,
 * messages or drives, running Synchronize or DoMaintenance, or feeding the debug list. Most
 * handlers first store a step label in the shared activity field and buffer it through logIO. Any
 * exception is caught, written to logIO unless LogTiming is NONE, and turned into false. Trace
 * lines go to InfoLog only at NORMAL or VERBOSE.
 */
using System;
using System.Drawing;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;

using OLProcessor;
using BELDADEX;
using BELVITOR;
using IWshRuntimeLibrary;
using d=RentaLin.SnString;

namespace BELLEBEX
{
	/// <summary>
	/// The SyncEngine class is the core synchronization engine.
	/// </summary>
	public partial class SyncEngine
	{
        #region Actions

		/// <summary>
		/// Each run replaces olConflictManagement with a new instance tied to this engine and
		/// builds its conflicts from ownResponses, so the earlier instance is dropped. If
		/// BuildConflicts throws, the field already holds the new, partly built instance and the
		/// method returns false.
		/// </summary>
		private bool ActionBuildOutlookConflicts(LogIO.LOGLEVELS LogTiming, bool OnlyAfterStart, bool Continue)
		{
			// Skipping here still reports success, so the caller treats the step as done while
			// snMutexOn holds.
			if (Continue && snMutexOn)
			{
				return true;
			}

			try
			{
				activity = d.u(-1289662510);
				logIO.WriteToBuffer(activity);

				olConflictManagement = new OLConflictManagement(this);
				olConflictManagement.BuildConflicts(ownResponses);

				if (LogTiming == LogIO.LOGLEVELS.NORMAL || LogTiming == LogIO.LOGLEVELS.VERBOSE)
				{
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289662483), false);
				}

				return true;
			}
			catch (Exception exception)
			{
				if (LogTiming != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289662591) + exception.ToString(), true);
				}
			}

			return false;
		}
	
		/// <summary>
		/// Replaces fsConflictManagement with a fresh instance on every call before InitConflicts
		/// runs. If InitConflicts throws, the field keeps that new instance and the result is
		/// false.
		/// </summary>
		private bool ActionBuildFilesystemConflicts(LogIO.LOGLEVELS LogTiming, bool OnlyAfterStart, bool Continue)
		{
			if (Continue && snMutexOn)
			{
				return true;
			}

			try
			{
				activity = d.u(-1289663407);
				logIO.WriteToBuffer(activity);
				
				fsConflictManagement = new FSConflictManagement();
				fsConflictManagement.InitConflicts();
			
				if (LogTiming == LogIO.LOGLEVELS.NORMAL || LogTiming == LogIO.LOGLEVELS.VERBOSE)
				{
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289663380), false);
				}

				return true;
			}
			catch (Exception exception)
			{
				if (LogTiming != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289663488) + exception.ToString(), true);
				}
			}

			return false;
		}
	
		/// <summary>
		/// createRequestWatch runs first, so it happens even when OLNetworks is null. Each network
		/// in Error status gets its own notification box, so two failing networks show two boxes.
		/// </summary>
		private bool ActionAlertURClientEventWithURSD(LogIO.LOGLEVELS LogTiming, bool OnlyAfterStart, bool Continue)
		{
			if (Continue && snMutexOn)
			{
				return true;
			}

			try
			{
				activity = d.u(-1289663280);
				logIO.WriteToBuffer(activity);

				createRequestWatch();

				if (SyncInfo.Instance.OLNetworks != null)
				{
					foreach (OLNetwork network in SyncInfo.Instance.OLNetworks)
					{
						if (LogTiming == LogIO.LOGLEVELS.NORMAL || LogTiming == LogIO.LOGLEVELS.VERBOSE)
						{
							if (network.Status == NetworkStatus.Monitoring)
							{
								SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289663249) + network.FileSharingPath, false);
							}
						}
						if (network.Status == NetworkStatus.Error)
						{
							string msg = syncInfo.Language.TransMsg(LanguageKeys.NetworkConnectionError);
							string ipport = GuiUtilities.FitStringToSize(network.NetworkName, 15);
							// The translated message has a placeholder that is replaced by the
							// network name after FitStringToSize with a limit of 15.
							msg = msg.Replace(d.u(-1289748242), ipport);

							SyncInfo.Instance.ShowUserNotification(UserNotification.MessageType.ShowBox, msg, UserNotification.NotificationButtons.Sync, false, 1, null, null, Color.Black, false);

							if (LogTiming == LogIO.LOGLEVELS.NORMAL || LogTiming == LogIO.LOGLEVELS.VERBOSE)
							{
								SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289663298) + network.NetworkName, false);
							}
						}
					}

					if (LogTiming == LogIO.LOGLEVELS.NORMAL || LogTiming == LogIO.LOGLEVELS.VERBOSE)
					{
						SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289663158) + SyncInfo.Instance.IniData.NotificationPath, false);
					}
				}

				if (LogTiming == LogIO.LOGLEVELS.NORMAL || LogTiming == LogIO.LOGLEVELS.VERBOSE)
				{
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289663208), false);
				}

				return true;
			}
			catch (Exception exception)
			{
				if (LogTiming != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289663182) + exception.ToString(), true);
				}
			}

			return false;
		}

		/// <summary>
		/// Logs its trace before setting activity, then hands off to SyncInfo.CheckMessages.
		/// </summary>
		private bool PeriodicAction(LogIO.LOGLEVELS LogTiming, bool OnlyAfterStart, bool Continue)
		{
			if (Continue && snMutexOn)
			{
				return true;
			}

			try
			{
				if (LogTiming == LogIO.LOGLEVELS.NORMAL || LogTiming == LogIO.LOGLEVELS.VERBOSE)
				{
					SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289663029), false);
				}

				activity = d.u(-1289662986);
				logIO.WriteToBuffer(activity);
				SyncInfo.Instance.CheckMessages();

				return true;
			}
			catch (Exception exception)
			{
				if (LogTiming != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289663083) + exception.ToString(), true);
				}
			}

			return false;
		}

		/// <summary>
		/// Does work only while bDiagnosticsDialogRequested is set. Otherwise it returns true
		/// without writing to the buffer or the trace.
		/// </summary>
		private bool ProcessDiagnosticsWrapper(LogIO.LOGLEVELS LogTiming, bool OnlyAfterStart, bool Continue)
		{
			if (Continue && snMutexOn)
			{
				return true;
			}

			try
			{
				if (diagnosticsWrapper.bDiagnosticsDialogRequested)
				{
					if (LogTiming == LogIO.LOGLEVELS.NORMAL || LogTiming == LogIO.LOGLEVELS.VERBOSE)
					{
						SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289663050), false);
					}

					activity = d.u(-1289665970);
					logIO.WriteToBuffer(activity);
					diagnosticsWrapper.Process();
					
					if (LogTiming == LogIO.LOGLEVELS.NORMAL || LogTiming == LogIO.LOGLEVELS.VERBOSE)
					{
						SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289665939), false);
					}
				}

				return true;
			}
			catch (Exception exception)
			{
				if (LogTiming != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289665989) + exception.ToString(), true);
				}
			}

			return false;	
		}

		/// <summary>
		/// Feeds timer.listActions only at NORMAL or VERBOSE, and never writes to
		/// logIO.WriteToBuffer. The snMutexOn branch is reached only when Continue is false,
		/// because the guard above already returns otherwise.
		/// </summary>
		private bool ProcessDebugList(LogIO.LOGLEVELS LogTiming, bool OnlyAfterStart, bool Continue)
		{
			if (Continue && snMutexOn)
			{
				return true;
			}

			try
			{
				if (LogTiming == LogIO.LOGLEVELS.NORMAL || LogTiming == LogIO.LOGLEVELS.VERBOSE)
				{
					if (snMutexOn || diagnosticsWrapper.bDiagnosticsDialogRequested)
					{
						activity = d.u(-1289665833);
						timer.listActions.Items.Add(d.u(-1289665833));

						// One item is added per call, so removing the oldest once keeps the list
						// at 25. For example, the 26th add brings the count to 26 and index 0 is
						// removed, leaving 25.
						if (timer.listActions.Items.Count > 25)
						{
							timer.listActions.Items.RemoveAt(0);
						}
					}
					else
					{
						// Tags the entry with whether the calling thread is a thread-pool thread,
						// written as True or False.
						timer.listActions.Items.Add(d.u(-1289665804) + Thread.CurrentThread.IsThreadPoolThread.ToString());

						if (timer.listActions.Items.Count > 25)
						{
							timer.listActions.Items.RemoveAt(0);							
						}
					}
				}	
					
				return true;
			}
			catch (Exception exception)
			{
				if (LogTiming != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289665902) + exception.ToString(), true);
				}
			}

			return false;
		}
		
		private bool CheckIfOlWatchIsRunning(LogIO.LOGLEVELS LogTiming, bool OnlyAfterStart, bool Continue)
		{
			if (Continue && snMutexOn)
			{
				return true;
			}

			// A run started by the service skips the check and counts as a success.
			if (syncInfo.StartedByService)
			{
				return true;
			}
			
			try
			{
				activity = d.u(-1289665751);
				logIO.WriteToBuffer(activity);
				SyncInfo.Instance.CheckIfOLWatchIsRunning(false);
				return true;
			}
			catch (Exception exception)
			{
				if (LogTiming != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289665588) + exception.ToString(), true);
				}
			}

			return false;
		}
		
		private bool ProcessNotifsAndRequests(LogIO.LOGLEVELS LogTiming, bool OnlyAfterStart, bool Continue)
		{
			if (Continue && snMutexOn)
			{
				return true;
			}

			try
			{
				// Without Outlook, during validation or while paused, the step succeeds without
				// syncing.
				if (!SyncInfo.Instance.OutlookInstalled || SyncInfo.Instance.OLProcessor.IsValidationInProgress || SyncInfo.Instance.SynchronizationPaused)
				{
					return true;
				}

				activity = d.u(-1289665645);
				logIO.WriteToBuffer(activity);
				
				Synchronize();

				// Both flags are cleared only after Synchronize returns; if it throws they keep their
				// values for the next run.
				introRunning = false;
				wakeupFromStandby = false;

				return true;
			}
			catch (Exception exception)
			{
				if (LogTiming != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289665603) + exception.ToString(), true);
				}
			}

			return false;
		}

		/// <summary>
		/// Holds the OLNetworks SyncRoot lock for the whole loop, including each network's own
		/// invitation calls. A network that is both managed by this peer and monitoring does both
		/// checks, and activity ends with the folder-invitation label.
		/// </summary>
		private bool CheckInvitations(LogIO.LOGLEVELS LogTiming, bool OnlyAfterStart, bool Continue)
		{
			if (Continue && snMutexOn)
			{
				return true;
			}

			try
			{
				if (SyncInfo.Instance.OLNetworks != null && SyncInfo.Instance.OLNetworks.Count > 0)
				{
					lock (SyncInfo.Instance.OLNetworks.SyncRoot)
					{
						foreach (OLNetwork network in SyncInfo.Instance.OLNetworks)
						{
							if (network.ThisPeer != null && network.ThisPeer.IsManager)
							{
								activity = d.u(-1289666397) + network.NetworkName;
								logIO.WriteToBuffer(activity);

								if (LogTiming == LogIO.LOGLEVELS.NORMAL || LogTiming == LogIO.LOGLEVELS.VERBOSE)
								{
									SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289666240) + network.NetworkName, false);
								}

								network.CheckInvitations();
							}

							// Folder invitations are checked with an empty string argument for
							// every monitoring network, whether or not this peer manages it.
							if (network.Status == NetworkStatus.Monitoring)
							{
								activity = d.u(-1289666273) + network.NetworkName;
								logIO.WriteToBuffer(activity);
								network.CheckFolderInvitations(string.Empty);
							}
						}
					}
				}
				return true;
			}
			catch (Exception exception)
			{
				if (LogTiming != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289666251) + exception.ToString(), true);
				}
			}

			return false;
		}

		/// <summary>
		/// Skipped while paused or when no networks exist. CheckOLWatchNotifications runs at most
		/// once per call, however many networks qualify.
		/// </summary>
		private bool ValidateOLW(LogIO.LOGLEVELS LogTiming, bool OnlyAfterStart, bool Continue)
		{
			if (Continue && snMutexOn)
			{
				return true;
			}

			try
			{
				if (SyncInfo.Instance.OLNetworks != null && SyncInfo.Instance.OLNetworks.Count > 0 && !SyncInfo.Instance.SynchronizationPaused)
				{
					bool hasPrivateFolders = false;

					// The lock is held only to find one monitoring network with private folders;
					// the OLWatch check runs after the lock is released.
					lock (SyncInfo.Instance.OLNetworks.SyncRoot)
					{
						foreach (OLNetwork network in SyncInfo.Instance.OLNetworks)
						{
							if (network.Status == NetworkStatus.Monitoring && network.PrivateFolders.Count > 0)
							{
								hasPrivateFolders = true;
								break;
							}
						}
					}

					// The flag is true only if some network was monitoring and had at least one
					// private folder.
					if (hasPrivateFolders)
					{
						activity = d.u(-1289666109);
						logIO.WriteToBuffer(activity);
						CheckOLWatchNotifications();
					}
				}
				return true;
			}
			catch (Exception exception)
			{
				if (LogTiming != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289666063) + exception.ToString(), true);
				}
			}

			return false;
		}

		/// <summary>
		/// Wraps DoMaintenance so that its failures become a logged false instead of an exception.
		/// </summary>
		private bool ProcessMisc(LogIO.LOGLEVELS LogTiming, bool OnlyAfterStart, bool Continue)
		{
			if (Continue && snMutexOn)
			{
				return true;
			}

			try
			{
				activity = d.u(-1289666156);
				logIO.WriteToBuffer(activity);

				DoMaintenance();
				
				return true;
			}
			catch (Exception exception)
			{
				if (LogTiming != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289666134) + exception.ToString(), true);
				}
			}

			return false;
		}

		/// <summary>
		/// Wraps RW_ProcessNewNotifications in the same skip, log and return pattern.
		/// </summary>
		private bool CheckReceivedUserMessages(LogIO.LOGLEVELS LogTiming, bool OnlyAfterStart, bool Continue)
		{
			if (Continue && snMutexOn)
			{
				return true;
			}

			try
			{
				activity = d.u(-1289664980);
				logIO.WriteToBuffer(activity);

				RW_ProcessNewNotifications();

				return true;
			}
			catch (Exception exception)
			{
				if (LogTiming != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289664814) + exception.ToString(), true);
				}
			}

			return false;
		}

		/// <summary>
		/// Runs only when removable drives are allowed. When CheckFileSharingPaths reports a
		/// missing path, it shows a modal box that blocks this thread until OK, then shuts down.
		/// The method still returns true afterwards.
		/// </summary>
		private bool CheckIfRemovableDrivesAreAvailable(LogIO.LOGLEVELS LogTiming, bool OnlyAfterStart, bool Continue)
		{
			string invalidPath = string.Empty;

			if (Continue && snMutexOn)
			{
				return true;
			}

			if (!syncInfo.IniData.AllowRemovableDrives)
			{
				return true;
			}

			try
			{
				activity = d.u(-1289664675);
				logIO.WriteToBuffer(activity);

				if (!SyncInfo.Instance.CheckFileSharingPaths(out invalidPath))
				{
					try
					{
						// closeText is the ApplicationWillClose text after its first '.'. If there
						// is no '.', IndexOf gives -1 and Substring(0) keeps the whole text. For
						// "A. B", the result is " B" with its leading space.
						int dotIndex = SyncInfo.Instance.Language.TransMsg(LanguageKeys.ApplicationWillClose).IndexOf('.');
						string closeText = SyncInfo.Instance.Language.TransMsg(LanguageKeys.ApplicationWillClose).Substring(dotIndex + 1);
						string msg = SyncInfo.Instance.Language.TransMsg(LanguageKeys.FileSharingPathMissing) + d.u(-1289714898) + invalidPath + d.u(-1289714728) + closeText;
						msg = msg.Replace(d.u(-1289748334), d.u(-1289743514));

						MessageBox.Show(msg, d.u(-1289726518), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

						activity = d.u(-1289664647);
						logIO.WriteToBuffer(activity);
						SyncInfo.Instance.WorkP2PEvents();
						SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289664744), false);

						if (olProcessor != null)
						{
							olProcessor.OnApplicationClose();
						}
					}
					catch (Exception closeException)
					{
						// Shutdown errors are logged here whatever LogTiming is, and they do not
						// reach the outer catch.
						SyncInfo.Instance.InfoLog.Write(d.u(-1289664761) + closeException.ToString(), true);
					}
					finally
					{
						SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289664559), false);
						// The finally block queues the CloseApplication notification for the GUI
						// even when the message box or a shutdown step threw.
						SyncInfo.Instance.GUICache.AddUserNotificationToGUICache(new UserNotification(UserNotification.ActionType.CloseApplication, UserNotification.NotificationButtons.None, string.Empty, string.Empty));
					}
				}

				return true;
			}
			catch (Exception exception)
			{
				if (LogTiming != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289664543) + exception.ToString(), true);
				}
			}

			return false;
		}

		/// <summary>
		/// Delegates the rescan to SyncInfo, with the usual guard and logging.
		/// </summary>
		private bool RescanAllOLNetworks(LogIO.LOGLEVELS LogTiming, bool OnlyAfterStart, bool Continue)
		{
			if (Continue && snMutexOn)
			{
				return true;
			}

			try
			{
				activity = d.u(-1289664590);
				logIO.WriteToBuffer(activity);

				SyncInfo.Instance.RescanAllOLNetworks();

				return true;
			}
			catch (Exception exception)
			{
				if (LogTiming != LogIO.LOGLEVELS.NONE)
				{
					logIO.Write(d.u(-1289665448) + exception.ToString(), true);
				}
			}

			return false;
		}

		/// <summary>
		/// Acts only when SyncInfo, its P2PState and its LicenseInfo exist, the peer is connected
		/// and the license reports expired. It stops syncing, then sets SynchronizationPaused,
		/// which makes ProcessNotifsAndRequests and ValidateOLW skip their work. It has no
		/// try/catch, so failures propagate to the caller.
		/// </summary>
		private void StopIfLicenseExpired()
		{
			if (SyncInfo.Instance != null && SyncInfo.Instance.P2PState != null && SyncInfo.Instance.LicenseInfo != null && SyncInfo.Instance.P2PState.IsConnected && SyncInfo.Instance.LicenseInfo.IsExpired())
			{
				SyncInfo.Instance.StopSyncing();

				SyncInfo.Instance.SynchronizationPaused = true;

				// Logoff is attempted only if P2PConnected(false) still reports a connection after
				// syncing has stopped.
				if (SyncInfo.Instance.P2PConnected(false))
				{
					bool complete = SyncInfo.Instance.P2PProcessor.SCNLogoff();
				}
			}
		}
		#endregion
	}
}
