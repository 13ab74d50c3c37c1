using System;
using System.Collections;
using System.IO;
using System.Threading;
using BELDADEX;
using Xunit;

namespace SYDERAInterface.Tests
{
    /// <summary>The program's interface as it first starts on a machine: fresh settings and Outlook data folders.</summary>
    public class GUIFixture
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "gui-tests-" + Guid.NewGuid().ToString("N"));
        public readonly GUIInterface Gui;

        public GUIFixture()
        {
            // Mono takes the application data folder from XDG_CONFIG_HOME.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(Root, "appdata"));
            Environment.SetEnvironmentVariable("OLSTANDARDLIB_DATA", Path.Combine(Root, "outlook"));
            Gui = GUIInterface.Instance;
        }

        public static void WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(200);
            }
        }
    }

    [CollectionDefinition("GUI")]
    public class GUICollection : ICollectionFixture<GUIFixture> { }

    [Collection("GUI")]
    public class GUIInterfaceTests
    {
        readonly GUIFixture fixture;
        readonly GUIInterface gui;

        public GUIInterfaceTests(GUIFixture fixture)
        {
            this.fixture = fixture;
            gui = fixture.Gui;
        }

        [Fact]
        public void FirstStartRunsOnATrialLicence()
        {
            Assert.NotNull(gui.License.LicenseInfo);
            Assert.True(gui.License.IsTrial);
        }

        [Fact]
        public void ScriptHostsListsAndRemovesATeam()
        {
            // Signed up as the wizard does it: a new account saved, then logged in.
            if (!gui.IsConnected)
            {
                ErrorIO.ID error;
                Assert.True(gui.SavePeerInfo(false, true, true, "Me", "secret", "me@example.org", out error));
                gui.LogIn();
            }
            GUIFixture.WaitFor(() => gui.IsP2PStarted && gui.IsConnected, 60);
            string dir = Directory.CreateDirectory(Path.Combine(fixture.Root, "script")).FullName;
            string script = Path.Combine(dir, "teams.xml");
            File.WriteAllText(script, "<root>" +
                "<host_fs_network><attributes name=\"Team A\"/></host_fs_network>" +
                "<export_fsn_list><attributes name=\"fs\" path=\"" + dir + "\"/></export_fsn_list>" +
                "<remove_fs_network><attributes name=\"Team A\" deleteData=\"true\"/></remove_fs_network>" +
                "</root>");

            gui.StartScriptProcessor(script, true);
            GUIFixture.WaitFor(() =>
            {
                UserNotification un = gui.ForwardUserNotification();
                return un != null && un.CustomParameter1 == "Script completed...";
            }, 120);

            Assert.Contains("name=\"Team A\"", File.ReadAllText(Path.Combine(dir, "fs_list.xml")));
            Assert.True(string.IsNullOrEmpty(gui.GetNetworkIDFromName("Team A")));
        }

        static GuiCacheNetwork OLTeam(string id, Role role)
        {
            return new GuiCacheNetwork(id, id, NetworkType.Integrated, NetworkStatus.Ready, false, new ArrayList(), new ArrayList(),
                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, role);
        }

        static GuiCacheNetwork FSTeam(string id, Role role)
        {
            return new GuiCacheNetwork(id, id, NetworkType.Filesharing, NetworkStatus.Ready, false, new ArrayList(), string.Empty,
                string.Empty, false, role, 0, 0, 0, QuotaSizeLimitExceededAction.WarningOnly);
        }

        [Fact]
        public void RightsFollowTheOwnRoleInTheTeam()
        {
            RightManagementWrapper rights = gui.RightManagement;
            ArrayList ol = gui.CacheOLNetworksUnsafe, fs = gui.CacheFSNetworksUnsafe;
            // Holding the caches keeps the engine from rebuilding them meanwhile.
            lock (ol.SyncRoot)
            lock (fs.SyncRoot)
            {
                GuiCacheNetwork[] olTeams = { OLTeam("ol-admin", Role.Administrator), OLTeam("ol-owner", Role.Owner), OLTeam("ol-user", Role.User), OLTeam("ol-guest", Role.Guest) };
                GuiCacheNetwork[] fsTeams = { FSTeam("fs-admin", Role.Administrator), FSTeam("fs-owner", Role.Owner) };
                ol.AddRange(olTeams);
                fs.AddRange(fsTeams);
                try
                {
                    Assert.True(rights.AssignRoleAllowed("ol-admin") && rights.InviteAllowed("ol-admin") && rights.UninviteAllowed("ol-admin")
                        && rights.AddFolderAllowed("ol-admin") && rights.RemoveFolderAllowed("ol-admin"));
                    // an owner manages members and folders, not roles
                    Assert.True(rights.InviteAllowed("ol-owner") && rights.AddFolderAllowed("ol-owner"));
                    Assert.False(rights.AssignRoleAllowed("ol-owner"));
                    foreach (string id in new[] { "ol-user", "ol-guest", "no-such-team" })
                        Assert.False(rights.InviteAllowed(id) || rights.UninviteAllowed(id) || rights.AddFolderAllowed(id) || rights.AssignRoleAllowed(id));
                    // file sharing teams follow their own table and have no folders to manage
                    Assert.True(rights.AssignRoleAllowed("fs-admin") && rights.InviteAllowed("fs-admin"));
                    Assert.False(rights.AssignRoleAllowed("fs-owner"));
                    Assert.False(rights.AddFolderAllowed("fs-admin"));
                    Assert.Equal(Role.Owner, rights.GetOwnPeerRole("ol-owner"));
                    Assert.Null(rights.GetOLNetworkPermissions(Role.Number));
                }
                finally
                {
                    foreach (GuiCacheNetwork team in olTeams)
                        ol.Remove(team);
                    foreach (GuiCacheNetwork team in fsTeams)
                        fs.Remove(team);
                }
            }
        }
    }
}
