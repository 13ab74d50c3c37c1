using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Threading;
using BELDADEX;
using Xunit;

namespace SYDERAInterface.Tests
{
    /// <summary>
    /// The program's interface as it first starts on a machine. Each test runs its job in a new process (Program.Run):
    /// the interface is one per process and reads its files beside the program.
    /// </summary>
    public class GUIInterfaceTests
    {
        internal static void WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(200);
            }
        }

        /// <summary>Signs up as the wizard does it once the engine runs: a new account saved, then logged in.</summary>
        internal static GUIInterface SignUp(string name, string email)
        {
            GUIInterface gui = GUIInterface.Instance;
            WaitFor(() => gui.IsP2PStarted, 60);
            ErrorIO.ID error;
            Assert.True(gui.SavePeerInfo(false, true, true, name, "secret", email, out error), error.ToString());
            gui.LogIn();
            WaitFor(() => gui.IsConnected, 60);
            return gui;
        }

        [Fact]
        public void FirstStartRunsOnATrialLicence() { Program.Run<GUIInterfaceTests>(nameof(FirstStart)); }

        static void FirstStart(string root)
        {
            GUIInterface gui = GUIInterface.Instance;
            // settings and licence written, a trial of the business edition's 14 days, the engine started
            string config = Path.Combine(root, "appdata", "SYDERA", "Config");
            Assert.True(File.Exists(Path.Combine(config, "ISN4OL.ini")) && File.Exists(Path.Combine(config, "lc.dat")));
            Assert.True(gui.License.IsTrial);
            Assert.True(gui.License.LicenseInfo.IsValid);
            Assert.Equal(14, gui.License.DaysLeft);
            Assert.False(gui.License.LicenseInfo.IsExpired());
            // the engine's thread starts the peer-to-peer engine
            WaitFor(() => gui.IsP2PStarted, 60);
        }

        [Fact]
        public void ScriptHostsListsAndRemovesATeam() { Program.Run<GUIInterfaceTests>(nameof(Script)); }

        static void Script(string root)
        {
            GUIInterface gui = SignUp("Me", "me@example.org");
            string dir = Directory.CreateDirectory(Path.Combine(root, "script")).FullName;
            string script = Path.Combine(dir, "teams.xml");
            string folderB = Path.Combine(root, "shared", "B");
            File.WriteAllText(script, "<root>" +
                "<host_fs_network><attributes name=\"Team A\"/></host_fs_network>" +
                "<host_fs_network><attributes name=\"Team B\" pass=\"secret42\" folder=\"" + folderB + "\" sector=\"512\" quota=\"5000000\"/></host_fs_network>" +
                "<export_fsn_list><attributes name=\"fs\" path=\"" + dir + "\"/></export_fsn_list>" +
                "<remove_fs_network><attributes name=\"Team A\" deleteData=\"true\"/></remove_fs_network>" +
                "<verify_fs_network_online><attributes name=\"Team B\"/></verify_fs_network_online>" +
                "</root>");

            gui.StartScriptProcessor(script, true);
            WaitFor(() =>
            {
                UserNotification un = gui.ForwardUserNotification();
                return un != null && un.CustomParameter1 == "Script completed...";
            }, 120);

            Assert.Contains("name=\"Team A\"", File.ReadAllText(Path.Combine(dir, "fs_list.xml")));
            Assert.True(string.IsNullOrEmpty(gui.GetNetworkIDFromName("Team A")));
            // engine teams are named <network>-<id>: A's is gone, B's has the folder and quota the script names
            var engine = BELLEBEX.SyncInfo.Instance.P2PProcessor;
            string[] teams = engine.GetTeamNames().Cast<string>().ToArray();
            Assert.DoesNotContain(teams, n => n.StartsWith("Team A-"));
            var teamB = engine.GetTeambyName(teams.Single(n => n.StartsWith("Team B-")));
            Assert.Equal(folderB, teamB.Folder);
            Assert.Equal(5000000UL, teamB.GetNetworkSizeLimit);
            // a wait for a network with no wait time given waits none
            string log = InvitationTests.Read(Directory.GetFiles(gui.LogPath, "*GUI*", SearchOption.AllDirectories)[0]);
            Assert.DoesNotContain("Error occurred while processing Script file", log);
        }

        [Fact]
        public void DiagnosticsReadTheProgramsPeerAndIniFiles() { Program.Run<GUIInterfaceTests>(nameof(Diagnostics)); }

        static void Diagnostics(string root)
        {
            GUIInterface gui = SignUp("Me", "me@example.org");
            // as Ctrl+D asks for it: the sync engine opens the window on its own thread and fills it
            gui.RequestDiagnosticsDialog();
            // its info box shows the program's ini file as it opens
            BELLEBEX.Diagnostics dialog = null;
            WaitFor(() => (dialog = System.Windows.Forms.Application.OpenForms.OfType<BELLEBEX.Diagnostics>().FirstOrDefault()) != null
                && dialog.Controls.Find("peerDataPath", true)[0].Text == gui.IniFilePath, 60);
            Assert.True(File.Exists(dialog.iniPath) && File.Exists(dialog.peerFilePath));
            Assert.Contains("Email=\"me@example.org\"", dialog.strXMLAll);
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
        public void RightsFollowTheOwnRoleInTheTeam() { Program.Run<GUIInterfaceTests>(nameof(Rights)); }

        static void Rights(string root)
        {
            GUIInterface gui = GUIInterface.Instance;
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
        }
    }
}
