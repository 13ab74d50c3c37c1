using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using BELDADEX;
using Xunit;

namespace SYDERAInterface.Tests
{
    /// <summary>
    /// The program the tests start: it sets the paths as the main program does before it first touches the interface
    /// (SyncService_Load) and runs one job (a static method of a test class, given as Class.Method); exit code 0 when
    /// the job's checks hold.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            int result = 1;
            try
            {
                MiscIO.ApplicationPath = BELVITOR.FileIO.ApplicationPath = MiscIO.GetAppPath();
                MiscIO.ConfigFilePath = BELVITOR.FileIO.ConfigFilePath = MiscIO.GetConfigPath();
                MiscIO.AppDataPath = BELVITOR.FileIO.AppDataPath = Directory.GetParent(Path.GetDirectoryName(MiscIO.ConfigFilePath)).ToString();
                string[] job = args[0].Split('.');
                typeof(Program).Assembly.GetType("SYDERAInterface.Tests." + job[0]).GetMethod(job[1], BindingFlags.Static | BindingFlags.NonPublic).Invoke(null, new object[] { args[1] });
                result = 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e is TargetInvocationException ? e.InnerException : e);
            }
            // The sync engine's thread would keep the process.
            Environment.Exit(result);
            return result;
        }

        /// <summary>Runs a job in a new process on a fresh machine: settings, registry and Outlook data below root.</summary>
        public static void Run<T>(string method, string root = null)
        {
            string job = typeof(T).Name + "." + method;
            root = root ?? Path.Combine(Path.GetTempPath(), "gui-tests-" + Guid.NewGuid().ToString("N"));
            ProcessStartInfo psi = new ProcessStartInfo("mono", "--debug \"" + Assembly.GetExecutingAssembly().Location + "\" " + job + " \"" + root + "\"");
            psi.UseShellExecute = false;
            psi.RedirectStandardError = true;
            // Mono takes the documents (default share folders) from HOME, the application data folder from
            // XDG_CONFIG_HOME, the machine registry (the first install date) from MONO_REGISTRY_PATH; the Outlook
            // toolkit stand-in keeps its data in OLSTANDARDLIB_DATA.
            psi.EnvironmentVariables["HOME"] = Path.Combine(root, "home");
            psi.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(root, "appdata");
            psi.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(root, "registry");
            psi.EnvironmentVariables["OLSTANDARDLIB_DATA"] = Path.Combine(root, "outlook");
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (Process child = Process.Start(psi))
            {
                System.Threading.Tasks.Task<string> errors = child.StandardError.ReadToEndAsync();
                if (!child.WaitForExit(180000))
                    child.Kill();
                Assert.True(child.HasExited && child.ExitCode == 0, job + ": " + errors.Result);
            }
        }
    }
}
