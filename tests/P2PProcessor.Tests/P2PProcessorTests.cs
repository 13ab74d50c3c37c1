/*
 * Drives the single P2PProcessor of the process through login, team creation, invitations, file
 * sharing, deletion and restart. ProcessorFixture gets the instance once for the whole test class,
 * starts it and creates an account. The tests share that instance, so connection state and Error
 * carry from one test to the next. Each test therefore uses its own team name and fresh folders,
 * and CreateTeam logs in again when an earlier test left the processor disconnected.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

namespace P2PProcessor.Tests
{
    /// <summary>The one processor of the process, as the program gets it: started, with an account logged in.</summary>
    public class ProcessorFixture
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "p2p-tests-" + Guid.NewGuid().ToString("N"));
        public readonly P2PProcessor Processor;

        public ProcessorFixture()
        {
            // GetInstance returns the one processor of the process, set up with its config folder
            // and log file below this fixture's root.
            Processor = P2PProcessor.GetInstance(Path.Combine(Root, "config"), Path.Combine(Root, "p2pfatsync.log"), null, 1, 1, null);
            Assert.True(Processor.Start());
            Assert.True(Processor.SCNCreateUserAccount("me@example.org", "Me", "Laptop", "secret", false, false));
        }

        public string NewFolder()
        {
            return Directory.CreateDirectory(Path.Combine(Root, Guid.NewGuid().ToString("N"))).FullName;
        }

        public Team CreateTeam(string name, string folder)
        {
            // An earlier test can leave the processor logged off, and team creation is done only
            // while connected.
            if (!Processor.IsConnected)
                Assert.True(Processor.SCNLogin());
            return Processor.SCNCreateNewTeam(name, folder, "team data", "my data", false, 0, 0, 0, OversizeLimitAction.WarningOnly);
        }
    }

    public class P2PProcessorTests : IClassFixture<ProcessorFixture>
    {
        readonly ProcessorFixture fixture;
        readonly P2PProcessor processor;

        public P2PProcessorTests(ProcessorFixture fixture)
        {
            this.fixture = fixture;
            processor = fixture.Processor;
        }

        [Fact]
        public void LoginRaisesTheConnectedState()
        {
            // Logging off first makes the login below a real change of state, so ServerConnected
            // fires exactly once.
            if (processor.IsConnected)
                Assert.True(processor.SCNLogoff());
            int connected = 0;
            processor.ServerConnected += () => connected++;

            Assert.True(processor.SCNLogin());
            Assert.True(processor.IsConnected);
            Assert.Equal(1, connected);
            Assert.NotEqual(0UL, processor.PeerUniqueId);
            Assert.Equal("me@example.org", processor.GetPeer(processor.PeerUniqueId).Email);
            // A second login is refused as already connected, which the program counts as registered.
            Assert.False(processor.SCNLogin());
            Assert.Equal((ErrorNumber)20, processor.Error);
        }

        [Fact]
        public void CreatedTeamIsFoundByNameAndANameIsTakenOnce()
        {
            Team team = fixture.CreateTeam("Docs -- 1", fixture.NewFolder());

            Assert.Equal(team.UniqueId, processor.GetTeambyName("Docs -- 1").UniqueId);
            string folder = Path.Combine(fixture.Root, "never-made");
            // The second team of the same name is refused with null and TeamExists, and its folder
            // is not created.
            Assert.Null(fixture.CreateTeam("Docs -- 1", folder));
            Assert.Equal(ErrorNumber.TeamExists, processor.Error);
            Assert.False(Directory.Exists(folder));
        }

        [Fact]
        public void InvitedUserJoinsThroughTheInvitationFile()
        {
            Team team = fixture.CreateTeam("Shared -- 2", fixture.NewFolder());
            Assert.True(processor.SCNInvitePeer(team, "friend@example.org", "template", "Shared", "invitation data", P2PUserRights.ModifyOwn));
            Assert.False(processor.SCNInvitePeer(team, "friend@example.org", "template", "Shared", "invitation data", P2PUserRights.ModifyOwn));
            Assert.Equal(ErrorNumber.SentInvitationDuplicated, processor.Error);
            // The invitation is written as exactly one .sni file under
            // config/Invitations/<recipient email>.
            string file = Directory.GetFiles(Path.Combine(fixture.Root, "config", "Invitations", "friend@example.org"), "*.sni").Single();
            // The team is deleted before joining; the invitation file alone still carries its
            // name, data and unique id.
            Assert.True(processor.SCNDeleteTeam(team));

            Invitation invitation = processor.ProcessInvitationFile(file);
            Assert.Equal("Shared -- 2", invitation.TeamName);
            Assert.Equal("team data", invitation.TeamCustomData);
            string folder = fixture.NewFolder();
            Team joined = processor.SCNJoinTeam(invitation, true, folder, "my data", false);

            Assert.Equal(team.UniqueId, joined.UniqueId);
            Assert.Equal(folder, joined.Folder);
            // Joining with the same invitation a second time gives null.
            Assert.Null(processor.SCNJoinTeam(invitation, true, folder, "my data", false));
        }

        [Fact]
        public void SharedFileIsGotBack()
        {
            string folder = fixture.NewFolder();
            Team team = fixture.CreateTeam("Files -- 3", folder);
            File.WriteAllText(Path.Combine(folder, "notes.txt"), "hello");

            Assert.True(processor.ShareFile(Path.Combine(folder, "notes.txt")));
            SyncFile file = processor.GetFile("notes.txt", team.UniqueId);
            // The size is 5 bytes, the length of "hello".
            Assert.Equal(5UL, file.FileSize);
            Assert.Equal(Path.Combine(folder, "notes.txt"), file.FullFilename);
            Assert.Equal(team.UniqueId, file.TeamUniqueId);
            Assert.Null(processor.GetFile("other.txt", team.UniqueId));
        }

        [Fact]
        public void DeletedTeamIsGone()
        {
            Team team = fixture.CreateTeam("Old -- 4", fixture.NewFolder());
            ulong deleted = 0;
            processor.TeamDeleted += t => deleted = t.UniqueId;

            Assert.True(processor.SCNDeleteTeam(team));
            Assert.Equal(team.UniqueId, deleted);
            Assert.Null(processor.GetTeambyName("Old -- 4"));
            // Deleting a team that is already gone returns false.
            Assert.False(processor.SCNDeleteTeam(team));
        }

        [Fact]
        public void MissingTeamFolderFillsNotAvailablePaths()
        {
            string folder = fixture.NewFolder();
            Team team = fixture.CreateTeam("Moved -- 5", folder);
            Directory.Delete(folder);
            Assert.True(processor.Stop());

            // Starting with a team folder missing fails and records that folder under the team's
            // id in NotAvailablePaths.
            Assert.False(processor.Start());
            Assert.Equal(folder, processor.NotAvailablePaths[team.UniqueId]);
            Assert.Single(processor.NotAvailablePaths);
            // Pointing the team at an existing folder lets the next Start succeed, and the list of
            // missing paths is emptied.
            Assert.True(processor.GetTeam(team.UniqueId).InitFolder(fixture.NewFolder()));
            Assert.True(processor.Start());
            Assert.Empty(processor.NotAvailablePaths);
        }
    }
}
