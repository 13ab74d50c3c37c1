/*
 * Starts the main program on a signed-up user's folder with an invitation file as its argument,
 * then checks from the logs that the invitation is listed and from the disk that the file was
 * taken in.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SYDERA.Tests
{
    /// <summary>An invitation file double-clicked: the program, started with it, lists the invitation it holds.</summary>
    public class InvitationTests
    {
        [Fact]
        public void StartWithAnInvitationFileListsTheInvitation()
        {
            string root = StartTests.SignedUp();
            // An invitation file as the engine writes it for the recipient: the team's data names it and its manager.
            string team = "&lt;TeamInfo&gt;";
            foreach (string data in new[] { "Type=FileSynchronization", "ID=1", "Name=Docs", "ManagerPeerID=2", "ManagerPeerName=pc", "ManagerUserID=3", "ManagerUserName=Alice", "ManagerEmail=alice@example.org" })
                team += "&lt;data name=\"" + data.Replace("=", "\" value=\"") + "\" /&gt;";
            string sni = Path.Combine(root, "Docs.sni");
            File.WriteAllText(sni, "<Invitation><HostEmail>alice@example.org</HostEmail><HostPeerId>7</HostPeerId><HostName>Alice</HostName>" +
                "<RecipientEmail>me@example.org</RecipientEmail><TeamName>Docs-1</TeamName><TeamUniqueId>8</TeamUniqueId><TeamCustomData>" + team +
                "&lt;/TeamInfo&gt;</TeamCustomData><customData>&lt;Invitation Role=\"Manager\" InvitedEmail=\"me@example.org\" /&gt;</customData></Invitation>");
            // The path is quoted so it stays a single argument even if it contains spaces.
            using (Process program = StartTests.Start(StartTests.Exe, root, "\"" + sni + "\""))
            {
                try
                {
                    // The network list with one cache appears once the invitation is handled,
                    // which gives up to 180 seconds.
                    StartTests.WaitFor(() => StartTests.Logs(root).Contains("networklist=lvNetworks, caches=1"), 180);
                    Assert.Contains("Invitation received:Docs-1", StartTests.Logs(root));
                    // The program removes the invitation file once it has read it.
                    Assert.False(File.Exists(sni));
                }
                finally
                {
                    // The program does not exit by itself, so it is killed in finally even when an
                    // assertion fails.
                    program.Kill();
                }
            }
        }
    }
}
