using System;
using System.IO;
using System.Windows.Forms;
using BELDADEX;

namespace SYDERA
{
    /// <summary>
    /// The members of the tray form that its callers use and SyncService.cs does not hold.
    /// </summary>
    public sealed partial class SyncService
    {
        /// <summary>
        /// While true, the tray icon's right-click menu is not shown (NotifyIcon.doMouseUp).
        /// </summary>
        internal static bool m_isBusy;

        /// <summary>
        /// The program's 500 ms timer (created at the end of SyncService_Load; off when started with
        /// .traystart): hands the notifications the engine queued for the user interface to
        /// ProcessUserNotifications, refreshes the main window from the caches the engine changed, runs the
        /// load control's passes and ends its pause, shows the statistics balloon once balloonTimeout ticks
        /// after the start and hands a saved problem report to the mail worker once a minute.
        /// </summary>
        private void FormTimer_Tick(object sender, EventArgs e)
        {
            // Mono holds a timer back while its Tick handler runs (and its message loop spins meanwhile): the
            // notifications are handled from the message queue, so ticks keep coming while a dialog they open
            // is modal, as on .NET, and notifications that close or activate that dialog reach it.
            BeginInvoke(new MethodInvoker(ProcessUserNotifications));

            if (formMain != null && !formMain.IsDisposed && formMain.Visible)
            {
                formMain.RefreshGuiCaches(false);
            }

            if (loadControlPro != null)
            {
                if (isPaused && loadControlPro.CurrentPauseDuration == 0)
                {
                    ResumeSynchronization();
                }

                if (!loadControlPro.worker.IsBusy)
                {
                    loadControlPro.Start();
                }
            }

            refreshCounter++;
            if (refreshCounter == balloonTimeout)
            {
                ShowStatisticsBalloon(10000);
            }

            refreshCounter2++;
            if (refreshCounter2 >= 120 && !backgroundWorkerMail.IsBusy)
            {
                refreshCounter2 = 0;
                string[] reports = Directory.GetFiles(MiscIO.AppDataPath + Path.DirectorySeparatorChar + "Temp", "report*.dat");
                if (reports.Length > 0)
                {
                    backgroundWorkerMail.RunWorkerAsync(reports[0]);
                }
            }
        }

        private partial struct BandwidthItem
        {
            internal BandwidthItem(int bandwidth, string label)
            {
                Bandwidth = bandwidth;
                Label = label;
            }
        }
    }
}
