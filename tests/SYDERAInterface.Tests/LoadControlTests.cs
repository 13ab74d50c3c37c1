using Xunit;

namespace SYDERAInterface.Tests
{
    /// <summary>
    /// The bandwidth load control as the program's start creates it over the interface (SyncService_Load), its hidden
    /// strings answering empty, then paused as the tray's Pause menu does.
    /// </summary>
    public class LoadControlTests
    {
        [Fact]
        public void TheLoadControlIsCreatedAndPaused() { Program.Run<LoadControlTests>(nameof(CreateAndPause)); }

        static void CreateAndPause(string root)
        {
            global::LoadControl.LoadControl load = new global::LoadControl.LoadControl(GUIInterface.Instance);
            load.AutomaticLoadControl = GUIInterface.Instance.GetAutomaticLoadControl;
            // one pass, as the tray's timer starts it, with no network interface resolved: it runs through
            load.Start();
            while (load.worker.IsBusy)
                System.Windows.Forms.Application.DoEvents();
            string log = InvitationTests.Read(System.IO.Directory.GetFiles(root, "*LoadControl.csv", System.IO.SearchOption.AllDirectories)[0]);
            Assert.DoesNotContain("Exception doing some work", log);
            load.CurrentPauseDuration = 15;
            Assert.Equal(15, load.CurrentPauseDuration);
        }
    }
}
