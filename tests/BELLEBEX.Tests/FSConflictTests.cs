using System;
using System.IO;
using Xunit;
using P2P = P2PProcessor;

namespace BELLEBEX.Tests
{
    /// <summary>File sharing conflicts: sync warnings of the engine (stand-in) on a team, solved as the sync loop does.</summary>
    [Collection("SyncInfo")]
    public class FSConflictTests
    {
        readonly SyncInfoFixture fixture;

        public FSConflictTests(SyncInfoFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void AWarningOnAnUnreadableFileIsSolvedOnceReadableAutomaticallyOrByTheUsersRename()
        {
            SyncInfo info = fixture.Info;
            // The engine as P2PState.Init creates it, signed up and logged in.
            if (info.P2PProcessor == null)
                info.P2PProcessor = P2P.P2PProcessor.GetInstance(info.IniData.ConfigPath, info.IniData.LogPath + @"\p2pfatsync.log", info.Language, info.IniData.SNLogLevel, info.IniData.MaxLogSize, info.InfoLog);
            P2P.IP2PProcessor processor = info.P2PProcessor;
            Assert.True(processor.Start());
            if (!processor.IsConnected && !processor.SCNCreateUserAccount("me@example.org", "Me", "Laptop", "secret", false, false))
                Assert.True(processor.SCNLogin());
            string folder = Directory.CreateDirectory(Path.Combine(fixture.Root, "team")).FullName;
            Assert.NotNull(processor.SCNCreateNewTeam("Team", folder, "team data", "my data", false, 0, 0, 0, P2P.OversizeLimitAction.WarningOnly));

            // The engine's events reach the conflict list as SyncEngine.SyncWarningAdded/Deleted pass them on.
            FSConflictManagement conflicts = new FSConflictManagement();
            processor.SyncWarningAdded += conflicts.ConflictAdded;
            processor.SyncWarningDeleted += warning => conflicts.ConflictDeleted(warning.ID.ToString());

            string automatic = Path.Combine(folder, "automatic.txt"), renamed = Path.Combine(folder, "renamed.txt");
            File.WriteAllText(automatic, "a");
            File.WriteAllText(renamed, "b");
            FileStream locked = new FileStream(automatic, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            Assert.False(processor.ShareFile(automatic));
            // Still unreadable: the automatic solution fails and the conflict stays listed.
            Assert.True(conflicts.AnyConflictExists());
            locked.Close();
            Assert.False(conflicts.AnyConflictExists());

            locked = new FileStream(renamed, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            Assert.False(processor.ShareFile(renamed));
            // The conflict list as ActionBuildFilesystemConflicts builds it; the dialog asks the user.
            conflicts.InitConflicts();
            P2P.SyncWarning warning = (P2P.SyncWarning)processor.GetSyncWarnings()[0];
            Assert.Contains("clientfolder=\"" + renamed + "\"", conflicts.GetConflictData(warning.ID.ToString()));
            conflicts.UserSolvedConflictUpdate(warning.ID.ToString(), 1);
            Assert.NotEqual(string.Empty, conflicts.GetConflictData(warning.ID.ToString()));
            locked.Close();
            conflicts.UserSolvedConflictUpdate(warning.ID.ToString(), 1);
            Assert.Equal(string.Empty, conflicts.GetConflictData(warning.ID.ToString()));
            Assert.Empty(processor.GetSyncWarnings());
        }
    }
}
