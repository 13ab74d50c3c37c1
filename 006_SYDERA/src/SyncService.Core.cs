using System;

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
        /// ProcessUserNotifications. Ticks also come while a dialog it opened is modal, so notifications that
        /// close or activate that dialog reach it.
        /// </summary>
        private void FormTimer_Tick(object sender, EventArgs e)
        {
            ProcessUserNotifications();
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
