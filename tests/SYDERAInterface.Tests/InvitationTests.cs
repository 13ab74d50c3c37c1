using System.Collections;
using System.IO;
using BELDADEX;
using Xunit;

namespace SYDERAInterface.Tests
{
    /// <summary>
    /// A user invites another into a folder network; the other, on a machine below the first one's folder, reads the
    /// invitation file from the notification folder, sees it listed, joins it and opens a file of it by a link.
    /// </summary>
    public class InvitationTests
    {
        [Fact]
        public void InvitedUserJoinsByTheInvitationFile()
        {
            string root = Path.Combine(Path.GetTempPath(), "gui-tests-" + System.Guid.NewGuid().ToString("N"));
            Program.Run<InvitationTests>(nameof(Invite), root);
            Program.Run<InvitationTests>(nameof(Join), Path.Combine(root, "b"));
        }

        static void Invite(string root) { InviteTo("Docs", root); }

        static void InviteTo(string name, string root)
        {
            GUIInterface gui = GUIInterfaceTests.SignUp("Alice", "alice@example.org");
            string folder = Directory.CreateDirectory(Path.Combine(root, name)).FullName;
            string id = gui.CreateFSNetwork(name, false, true, folder, 0, 0, 10, QuotaSizeLimitExceededAction.WarningOnly);
            GUIInterfaceTests.WaitFor(() => gui.RightManagement.GetOwnPeerRole(id) != Role.Unknown, 30);
            // the creator on a trial (ManagerLimit) may invite
            Assert.True(gui.RightManagement.InviteAllowed(id));
            Assert.Equal(ErrorIO.ID.NO_ERROR, gui.InviteUsersToFSNetwork(id, new ArrayList { "bob@example.org" }, new ArrayList(), new ArrayList()));
            Assert.Single(Directory.GetFiles(Path.Combine(root, "appdata", "SYDERA", "Config", "Invitations", "bob@example.org"), "*.sni"));
        }

        /// <summary>Bob reads the invitation Invite wrote for him; the id of the network it lists.</summary>
        static string Received(GUIInterface gui, string root, string name = "Docs")
        {
            string sni = Directory.GetFiles(Path.Combine(root, "..", "appdata", "SYDERA", "Config", "Invitations", "bob@example.org"))[0];
            File.Copy(sni, Path.Combine(gui.GetNotificationsPath(), name + ".sni"));
            gui.InvitationFileClicked();
            // the invitation is listed
            string id = null;
            GUIInterfaceTests.WaitFor(() => (id = gui.GetNetworkIDFromName(name)) != string.Empty, 60);
            return id;
        }

        [Fact]
        public void AnInvitationToANumberedTeamIsDroppedAtTheNextStart()
        {
            string root = Path.Combine(Path.GetTempPath(), "gui-tests-" + System.Guid.NewGuid().ToString("N"));
            Program.Run<InvitationTests>(nameof(InviteNumbered), root);
            Program.Run<InvitationTests>(nameof(ReceiveNumbered), Path.Combine(root, "b"));
            Program.Run<InvitationTests>(nameof(StartAgain), Path.Combine(root, "b"));
        }

        static void InviteNumbered(string root) { InviteTo("Team_5", root); }

        static void ReceiveNumbered(string root) { Received(GUIInterfaceTests.SignUp("Bob", "bob@example.org"), root, "Team_5"); }

        static void StartAgain(string root)
        {
            // teams named Team_<digits> are left out of the networks read at the start, and their invitations deleted
            GUIInterface gui = GUIInterface.Instance;
            GUIInterfaceTests.WaitFor(() => gui.IsP2PStarted, 60);
            GUIInterfaceTests.WaitFor(() => BELLEBEX.SyncInfo.Instance.P2PProcessor.GetReceivedInvitations().Count == 0, 60);
            Assert.Equal(string.Empty, gui.GetNetworkIDFromName("Team_5"));
        }

        static void Join(string root)
        {
            GUIInterface gui = GUIInterfaceTests.SignUp("Bob", "bob@example.org");
            string id = Received(gui, root);
            string folder = Directory.CreateDirectory(Path.Combine(root, "Docs")).FullName;
            File.WriteAllText(Path.Combine(folder, "readme.txt"), "hello");
            Assert.NotEqual(string.Empty, gui.JoinIntegratedNetwork(id, folder, false, true));
            // joined with the host as member, and kept
            System.Threading.Thread.Sleep(3000);
            GuiCacheNetwork joined = BELLEBEX.SyncInfo.Instance.GetFSNetworkByID(id).ToGUIObject();
            Assert.Equal(NetworkStatus.Sharing, joined.Status);
            Assert.Equal(2, joined.Peers.Count);
            // a link to a file of the network (name in any case) finds it
            gui.SntProtocolLinkClicked(".syncprotocol:sntp://DOCS/readme.txt");
            string log = Path.Combine(root, "appdata", "SYDERA", "logs", "tmpLog");
            GUIInterfaceTests.WaitFor(() => Directory.GetFiles(log, "*BELLEBEX*").Length > 0 && Read(Directory.GetFiles(log, "*BELLEBEX*")[0]).Contains("Process start info is " + folder), 30);
        }

        [Fact]
        public void InvitedUserJoinsByScript()
        {
            string root = Path.Combine(Path.GetTempPath(), "gui-tests-" + System.Guid.NewGuid().ToString("N"));
            Program.Run<InvitationTests>(nameof(Invite), root);
            Program.Run<InvitationTests>(nameof(JoinByScript), Path.Combine(root, "b"));
        }

        static void JoinByScript(string root)
        {
            GUIInterface gui = GUIInterfaceTests.SignUp("Bob", "bob@example.org");
            string id = Received(gui, root);
            RunJoinScript(gui, root);
            // the invited network is exported, then joined into its default folder, whatever the pass phrase
            Assert.Contains("NetworkID=\"" + id + "\"", File.ReadAllText(Path.Combine(root, "fs_list.xml")));
            Assert.Equal(NetworkStatus.Sharing, BELLEBEX.SyncInfo.Instance.GetFSNetworkByID(id).Status);
            Assert.Equal(Path.Combine(root, "home", "Docs"), BELLEBEX.SyncInfo.Instance.GetFSNetworkByID(id).FileSharingPath);
        }

        /// <summary>Runs the script that exports the network list and joins Docs with a pass phrase.</summary>
        static void RunJoinScript(GUIInterface gui, string root)
        {
            string script = Path.Combine(root, "join.xml");
            File.WriteAllText(script, "<root><export_onn_list><attributes name=\"fs\" path=\"" + root + "\"/></export_onn_list>" +
                "<join_fs_network><attributes name=\"Docs\" passphrase=\"secret1\"/></join_fs_network></root>");
            gui.StartScriptProcessor(script, true);
            GUIInterfaceTests.WaitFor(() =>
            {
                UserNotification un = gui.ForwardUserNotification();
                return un != null && un.CustomParameter1 == "Script completed...";
            }, 120);
        }

        [Fact]
        public void FailedJoinByScriptIsLoggedAsNotJoined()
        {
            string root = Path.Combine(Path.GetTempPath(), "gui-tests-" + System.Guid.NewGuid().ToString("N"));
            Program.Run<InvitationTests>(nameof(Invite), root);
            Program.Run<InvitationTests>(nameof(JoinByScriptOnAFile), Path.Combine(root, "b"));
        }

        static void JoinByScriptOnAFile(string root)
        {
            GUIInterface gui = GUIInterfaceTests.SignUp("Bob", "bob@example.org");
            Received(gui, root);
            // a file stands where the default folder would be made, so the join fails
            File.WriteAllText(Path.Combine(root, "home", "Docs"), "in the way");
            RunJoinScript(gui, root);
            string log = Read(Directory.GetFiles(gui.LogPath, "*GUI*", SearchOption.AllDirectories)[0]);
            Assert.Contains("Network not joined: Docs", log);
            Assert.DoesNotContain("Network joined: Docs", log);
        }

        internal static string Read(string file)
        {
            using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
                return reader.ReadToEnd();
        }
    }
}
