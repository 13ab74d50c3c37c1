using System.IO;
using BELDADEX;
using Xunit;

namespace BELLEBEX.Tests
{
    /// <summary>The folder checks the wizard's folder page asks before a network is made.</summary>
    [Collection("SyncInfo")]
    public class FolderCheckTests
    {
        readonly SyncInfoFixture fixture;

        public FolderCheckTests(SyncInfoFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void AFolderWithFilesIsTakenAsNamedAndTheRootAndAMissingFolderAreRefusedWithTheirOwnText()
        {
            string folder = Directory.CreateDirectory(Path.Combine(fixture.Root, "Docs")).FullName;
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            Assert.Equal(ErrorIO.ID.OK, fixture.Info.CheckFSPathForFSNetwork(Role.MASTER, folder, "Team", true));
            // The root is the wizard's path error, a missing folder has its own text.
            Assert.Equal(ErrorIO.ID.GenericDefaultFSFoldersPathError, fixture.Info.CheckFSPathForFSNetwork(Role.MASTER, "/", "Team", true));
            Assert.Equal(LanguageKeys.Key_PathNotExists, ErrorIO.GetErrorTxt(fixture.Info.CheckFSPathForFSNetwork(Role.MASTER, folder + "x", "Team", true)));
            // A new folder below an existing one of the network's name brings up the wizard's question.
            string newPath = string.Empty;
            Assert.Equal(ErrorIO.ID.DefaultFSFoldersPathExists, fixture.Info.CheckNewFSPathForFSNetwork(fixture.Root, "Docs", ref newPath));
        }
    }
}
