using System.IO;
using System.Xml;
using BELDADEX;
using Xunit;

namespace SYDERAInterface.Tests
{
    /// <summary>File-sharing conflicts of a running folder network: what the engine cannot solve by itself reaches the user.</summary>
    public class FileConflictTests
    {
        [Fact]
        public void ALockedFileIsSolvedByItselfAndARenameConflictByTheUsersChoice() { Program.Run<FileConflictTests>(nameof(Conflicts)); }

        static void Conflicts(string root)
        {
            GUIInterface gui = GUIInterface.Instance;
            ulong team;
            string folder = FolderSyncTests.NetworkOnAFolder(root, out team);
            FileStream locked = new FileStream(Path.Combine(folder, "locked.txt"), FileMode.Create, FileAccess.ReadWrite, FileShare.None);
            // a second copy whose name differs only in case, which a Windows peer cannot hold
            File.WriteAllText(Path.Combine(folder, "A.txt"), "other copy");
            GUIInterfaceTests.WaitFor(() =>
            {
                UserNotification un = gui.ForwardUserNotification();
                return un != null && un.Action == UserNotification.ActionType.ShowFSConflictList;
            }, 90);
            // the list and the dialog read their data
            XmlDocument list = new XmlDocument();
            list.LoadXml(gui.GetAllFSConflictData());
            string id = list.SelectSingleNode("/*/network[@attention='true']").Attributes["folderid"].Value;
            Assert.Contains("clientfolder=\"" + Path.Combine(folder, "A.txt") + "\"", gui.GetFSConflictData(id));
            locked.Close();
            // keep the current version: the other copy gets a new name and is shared beside it
            gui.UserSolvedFSConflict(id, true);
            Assert.Equal("other copy", File.ReadAllText(Path.Combine(folder, "A (2).txt")));
            GUIInterfaceTests.WaitFor(() => gui.GetAllFSConflictData() == string.Empty, 90);
            P2PProcessor.IP2PProcessor engine = BELLEBEX.SyncInfo.Instance.P2PProcessor;
            Assert.Empty(engine.GetSyncWarnings());
            Assert.NotNull(engine.GetFile("A (2).txt", team));
            Assert.NotNull(engine.GetFile("locked.txt", team));
        }
    }
}
