using System.Collections;
using System.IO;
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

        /// <summary>A folder network "Team" as the main window's list holds it; answers its ID.</summary>
        static string ListedNetwork(string root)
        {
            GUIInterface gui = GUIInterface.Instance;
            ulong team;
            FolderSyncTests.NetworkOnAFolder(root, out team);
            string id = BELLEBEX.SyncInfo.Instance.GetFSNetworkByName("Team").NetworkID;
            GUIInterfaceTests.WaitFor(() => Cached(gui, id) != null, 60);
            return id;
        }

        static void FolderNetwork(string root)
        {
            GuiCacheNetwork network = Cached(GUIInterface.Instance, ListedNetwork(root));
            // MainDialog.GuiInterface.cs DoAdd and OnContextMenuClick, MainDialog.MainMenu.cs network menu, MainDialog.ListEvents.cs right-click menu
            Assert.True(network.Type == NetworkType.OwnedNetwork && network.Status == NetworkStatus.Online);
            Assert.True(network.Status == NetworkStatus.Good && network.Status == NetworkStatus.OCSyncEnabled);
        }

        [Fact]
        public void TheOwnerLeavingFromTheDetailsRemovesTheNetwork() { Program.Run<NetworkMenuTests>(nameof(Leave)); }

        static void Leave(string root)
        {
            GUIInterface gui = GUIInterface.Instance;
            string id = ListedNetwork(root);
            gui.InviteUsersToFSNetwork(id, new ArrayList { "bob@example.org" }, new ArrayList { Role.User }, new ArrayList());
            // the details list the invitation under its network, with the role chosen (MainDialog.Refresh.cs SetPeers)
            GuiCacheInvitation invitation = (GuiCacheInvitation)Assert.Single(gui.GetSentInvitations());
            Assert.Equal(id + " bob@example.org User", invitation.NetworkID + " " + invitation.InvitedEmail + " " + invitation.Role);

            // the uninvite item on the own member row (MainDialog.Core.cs UninviteMember_Click)
            GuiCacheNetworkPeer own = (GuiCacheNetworkPeer)Cached(gui, id).Peers[0];
            Assert.True(gui.RemovePeerFromNetwork(id, own.UserName, own.PeerName, own.PeerID, true));
            GUIInterfaceTests.WaitFor(() => Cached(gui, id) == null, 30);
            Assert.Equal(string.Empty, gui.GetNetworkIDFromName("Team"));
            Assert.False(File.Exists(Path.Combine(root, "appdata", "SYDERA", "Config", "FSNetworkPrivate" + id + ".xml")));
        }
    }
}
