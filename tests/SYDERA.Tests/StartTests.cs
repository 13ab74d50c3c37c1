using System;
using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace SYDERA.Tests
{
    /// <summary>
    /// The main program started as the README says (no argument), in a new process on a fresh machine: settings,
    /// registry and Outlook data below a new folder. What it did is read from the files it leaves and its logs.
    /// </summary>
    public partial class StartTests
    {
        static readonly string Folder = Path.GetDirectoryName(typeof(StartTests).Assembly.Location);
        // The program as built: SYDERA/bin/<configuration>/net48, beside this project's bin/<configuration>/net48.
        internal static readonly string Exe = Path.GetFullPath(Path.Combine(Folder, "../../../../../SYDERA/bin", new DirectoryInfo(Folder).Parent.Name, "net48/SYDERA.exe"));

        internal static void WaitFor(Func<bool> condition, int seconds)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.Now < end, "timed out");
                Thread.Sleep(500);
            }
        }

        internal static Process Start(string program, string root, string args = "")
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "--debug \"" + program + "\" " + args);
            psi.UseShellExecute = false;
            psi.WorkingDirectory = Path.GetDirectoryName(program);
            // Mono takes the documents from HOME, the application data from XDG_CONFIG_HOME, the machine registry from
            // MONO_REGISTRY_PATH; the Outlook toolkit stand-in keeps its data in OLSTANDARDLIB_DATA.
            psi.EnvironmentVariables["HOME"] = Path.Combine(root, "home");
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(root, "appdata");
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(root, "registry");
            psi.EnvironmentVariables["OLSTANDARDLIB_DATA"] = Path.Combine(root, "outlook");
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            return Process.Start(psi);
        }

        /// <summary>A fresh user folder on which the sign-up program (Program.cs) has signed up a user.</summary>
        internal static string SignedUp()
        {
            string root = Path.Combine(Path.GetTempPath(), "sydera-tests-" + Guid.NewGuid().ToString("N"));
            using (Process signUp = Start(typeof(StartTests).Assembly.Location, root))
            {
                Assert.True(signUp.WaitForExit(180000) && signUp.ExitCode == 0, "sign-up failed");
            }
            return root;
        }

        // The program's logs (GUI, engine), read while it writes them.
        internal static string Logs(string root)
        {
            string dir = Path.Combine(root, "appdata", "SYDERA", "logs", "tmpLog");
            string text = string.Empty;
            if (Directory.Exists(dir))
                foreach (string file in Directory.GetFiles(dir))
                    using (StreamReader reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete)))
                        text += reader.ReadToEnd();
            return text;
        }

        [Fact]
        public void FirstStartOpensTheMainWindowAndTheWizard()
        {
            string root = Path.Combine(Path.GetTempPath(), "sydera-tests-" + Guid.NewGuid().ToString("N"));
            using (Process program = Start(Exe, root))
            {
                try
                {
                    // The first-start wizard (its account page) comes up over the main window.
                    WaitFor(() => Logs(root).Contains("dialogLogin"), 120);
                    string config = Path.Combine(root, "appdata", "SYDERA", "Config");
                    Assert.True(File.Exists(Path.Combine(config, "ISN4OL.ini")) && File.Exists(Path.Combine(config, "lc.dat")));
                    string logs = Logs(root);
                    Assert.Contains("P2PProcessor is started.", logs);
                    Assert.Contains("networklist=lvFiles", logs);
                }
                finally
                {
                    program.Kill();
                }
            }
        }

        [Fact]
        public void SecondStartOpensTheMainWindowFromTheTimer()
        {
            string root = SignedUp();
            using (Process program = Start(Exe, root))
            {
                try
                {
                    // A known user gets no wizard; the timer hands the trial notice on, which opens the main window
                    // and its licence page.
                    WaitFor(() => Logs(root).Contains("dialogEditionInfo"), 120);
                    string logs = Logs(root);
                    Assert.Contains("SyncService_Load: finished", logs);
                    Assert.Contains("networklist=lvFiles", logs);
                    Assert.Contains("networklist=lvNetworks", logs);
                    Assert.DoesNotContain("dialogLogin", logs);
                }
                finally
                {
                    program.Kill();
                }
            }
        }
    }
}
