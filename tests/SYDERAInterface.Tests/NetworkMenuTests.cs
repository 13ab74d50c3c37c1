using System.Collections;
using BELDADEX;
using Xunit;

namespace SYDERAInterface.Tests
{
    /// <summary>
    /// A folder network as the main window sees it in the interface's cache: it passes the checks of the network
    /// menu, the right-click menu and the add and remove folder items.
    /// </summary>
    public class NetworkMenuTests
    {
        [Fact]
        public void AFolderNetworkPassesTheMenusChecks() { Program.Run<NetworkMenuTests>(nameof(FolderNetwork)); }

        static GuiCacheNetwork Cached(GUIInterface gui, string id)
        {
            ArrayList cache = gui.CacheFSNetworksUnsafe;
            lock (cache.SyncRoot)
                foreach (GuiCacheNetwork network in cache)
                    if (network.ID == id)
                        return network;
            return null;
        }

        static void FolderNetwork(string root)
        {
            GUIInterface gui = GUIInterface.Instance;
            GUIInterfaceTests.WaitFor(() => gui.IsP2PStarted, 60);
            ErrorIO.ID error;
            Assert.True(gui.SavePeerInfo(false, true, true, "Me", "secret", "me@example.org", out error), error.ToString());
            gui.LogIn();
            GUIInterfaceTests.WaitFor(() => gui.IsConnected, 60);
            string id = gui.CreateFSNetwork("Alpha", true, false, string.Empty, 0L, 0L, 10, QuotaSizeLimitExceededAction.WarningOnly);
            GUIInterfaceTests.WaitFor(() => Cached(gui, id) != null, 60);

            GuiCacheNetwork alpha = Cached(gui, id);
            // MainDialog.2.cs DoAdd and OnContextMenuClick, maindialog.6.cs network menu, MainDialog.7.cs right-click menu
            Assert.True(alpha.Type == NetworkType.OwnedNetwork && alpha.Status == NetworkStatus.Online);
            Assert.True(alpha.Status == NetworkStatus.Good && alpha.Status == NetworkStatus.OCSyncEnabled);
        }
    }
}
