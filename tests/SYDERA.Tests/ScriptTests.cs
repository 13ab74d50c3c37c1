/*
 * Starts the main program on a signed-up user's folder with a script argument, then checks that
 * the network the script names is hosted and that its folder is created.
 */
using System;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace SYDERA.Tests
{
    public partial class StartTests
    {
        [Fact]
        public void AScriptNamedByAPathOnThisSystemRuns()
        {
            string root = SignedUp();
            string script = Path.Combine(root, "teams.xml"), folder = Path.Combine(root, "shared", "Docs");
            File.WriteAllText(script, "<root><host_fs_network><attributes name=\"Docs\" pass=\"\" folder=\"" + folder + "\"/></host_fs_network></root>");
            // The argument is ".script;" followed by the script path, quoted so it stays a single
            // argument.
            using (Process program = Start(Exe, root, "\".script;" + script + "\""))
            {
                try
                {
                    WaitFor(() => Logs(root).Contains("Network Hosted: Docs"), 120);
                    Assert.True(Directory.Exists(folder));
                }
                finally
                {
                    // The program keeps running after it hosts the network, so it is killed in
                    // finally whatever the assertions give.
                    program.Kill();
                }
            }
        }
    }
}
