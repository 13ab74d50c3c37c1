using System.IO;
using BELDADEX;
using Xunit;

namespace SYDERAInterface.Tests
{
    /// <summary>A folder network made on a folder with files follows the folder while the program runs.</summary>
    public class FolderSyncTests
    {
        /// <summary>Signed up as the wizard does it once the engine runs, with a folder network on a folder holding a.txt.</summary>
        internal static string NetworkOnAFolder(string root, out ulong team)
        {
            GUIInterface gui = GUIInterfaceTests.SignUp("Me", "me@example.org");
            string folder = Directory.CreateDirectory(Path.Combine(root, "Team")).FullName;
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            Assert.NotEqual(string.Empty, gui.CreateFSNetwork("Team", false, true, folder, 0, 1, 0, QuotaSizeLimitExceededAction.WarningOnly));
            team = BELLEBEX.SyncInfo.Instance.GetFSNetworkByName("Team").P2PTeamID;
            return folder;
        }

        [Fact]
        public void FilesAddedChangedAndDeletedReachTheNetwork() { Program.Run<FolderSyncTests>(nameof(Follow)); }

        static void Follow(string root)
        {
            GUIInterface gui = GUIInterface.Instance;
            ulong team;
            string folder = NetworkOnAFolder(root, out team);
            P2PProcessor.IP2PProcessor engine = BELLEBEX.SyncInfo.Instance.P2PProcessor;
            Directory.CreateDirectory(Path.Combine(folder, "sub"));
            File.WriteAllText(Path.Combine(folder, "sub", "b.txt"), new string('b', 2000));
            File.WriteAllText(Path.Combine(folder, "a.txt"), new string('a', 4000));
            // the statistics' used space is what the engine holds, in kilobytes
            GUIInterfaceTests.WaitFor(() => gui.GetStoredFileSize() == 6, 30);
            Assert.Equal(2u, engine.GetFile("a.txt", team).Version);
            File.Delete(Path.Combine(folder, "a.txt"));
            GUIInterfaceTests.WaitFor(() => gui.GetStoredFileSize() == 2, 30);
            Assert.Null(engine.GetFile("a.txt", team));
        }
    }
}
