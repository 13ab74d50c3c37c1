using System;
using System.IO;
using BELDADEX;
using SYDERAInterface;

namespace SYDERA.Tests
{
    /// <summary>
    /// The program a test starts before a second start of the main program: on the config folder of its environment
    /// it signs up a new user as the first-start wizard does (the account made by the engine stand-in, then logged in)
    /// and creates the folder networks its arguments name.
    /// Exit code 0 when it did.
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
                GUIInterface gui = GUIInterface.Instance;
                StartTests.WaitFor(() => gui.IsP2PStarted, 60);
                ErrorIO.ID error;
                if (gui.SavePeerInfo(false, true, true, "Me", "secret", "me@example.org", out error))
                {
                    gui.LogIn();
                    StartTests.WaitFor(() => gui.IsConnected, 60);
                    result = 0;
                    // Folder networks named on the command line, each with its default folder.
                    foreach (string name in args)
                        if (gui.CreateFSNetwork(name, true, false, string.Empty, 0L, 0L, 10, QuotaSizeLimitExceededAction.WarningOnly) == string.Empty)
                            result = 1;
                }
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
            }
            // The sync engine's thread would keep the process.
            Environment.Exit(result);
            return result;
        }
    }
}
