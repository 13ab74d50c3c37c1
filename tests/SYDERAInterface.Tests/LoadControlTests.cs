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
            load.CurrentPauseDuration = 15;
            Assert.Equal(15, load.CurrentPauseDuration);
        }
    }
}
