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
            ulong team;
            FolderSyncTests.NetworkOnAFolder(root, out team);
            string id = BELLEBEX.SyncInfo.Instance.GetFSNetworkByName("Team").NetworkID;
            GUIInterfaceTests.WaitFor(() => Cached(gui, id) != null, 60);

            GuiCacheNetwork network = Cached(gui, id);
            // MainDialog.2.cs DoAdd and OnContextMenuClick, maindialog.6.cs network menu, MainDialog.7.cs right-click menu
            Assert.True(network.Type == NetworkType.OwnedNetwork && network.Status == NetworkStatus.Online);
            Assert.True(network.Status == NetworkStatus.Good && network.Status == NetworkStatus.OCSyncEnabled);
        }
    }
}
