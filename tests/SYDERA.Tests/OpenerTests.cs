using System;
using System.IO;
using BELDADEX;
using Xunit;

namespace SYDERA.Tests
{
    /// <summary>
    /// A folder, a web address and a new mail opened by the program reach the desktop's opener (xdg-open, here a
    /// script on PATH that writes down what it was given) through the opener stand-in beside the program.
    /// </summary>
    public class OpenerTests
    {
        [Fact]
        public void AFolderAndAnAddressReachTheDesktopsOpener()
        {
            string bin = Path.Combine(Path.GetTempPath(), "sydera-opener-" + Guid.NewGuid().ToString("N"));
            string opened = Path.Combine(bin, "opened");
            Directory.CreateDirectory(bin);
            File.WriteAllText(Path.Combine(bin, "xdg-open"), "#!/bin/sh\necho \"$1\" >> \"" + opened + "\"\n");
            System.Diagnostics.Process.Start("chmod", "+x \"" + Path.Combine(bin, "xdg-open") + "\"").WaitForExit();
            Environment.SetEnvironmentVariable("PATH", bin + ":" + Environment.GetEnvironmentVariable("PATH"));

            MiscIO.LaunchUrl(bin, false);
            StartTests.WaitFor(() => File.Exists(opened) && File.ReadAllText(opened).Contains(bin + "\n"), 60);
            MiscIO.LaunchUrl("https://www.sync.example/help?a=1&b=2", false);
            StartTests.WaitFor(() => File.ReadAllText(opened).Contains("https://www.sync.example/help?a=1&b=2\n"), 60);
            MiscIO.OpenEmailWindow("bob@example.org", "Invitation to share folders");
            StartTests.WaitFor(() => File.ReadAllText(opened).Contains("mailto:bob@example.org?subject=Invitation%20to%20share%20folders\n"), 60);
        }
    }
}
