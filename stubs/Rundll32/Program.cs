// Stand-in for the Windows desktop's opener, rundll32.exe url.dll,FileProtocolHandler <folder or address>, which the
// program starts to open a folder or a web address (the leading "url.dll,FileProtocolHandler" may be left out): it
// hands the folder or address on to the Linux desktop's opener, xdg-open (Debian's xdg-utils), and answers its exit
// code (2 when xdg-open is missing). Backslashes in a folder or file path become slashes.
using System;
using System.Diagnostics;

namespace Rundll32
{
    static class Program
    {
        static int Main(string[] args)
        {
            int first = args.Length > 0 && args[0].StartsWith("url.dll,", StringComparison.OrdinalIgnoreCase) ? 1 : 0;
            if (args.Length <= first)
                return 1;
            string target = string.Join(" ", args, first, args.Length - first);
            if (!target.Contains("://"))
                target = target.Replace('\\', '/'); // a Windows path as the code builds it
            ProcessStartInfo startInfo = new ProcessStartInfo("xdg-open", "\"" + target.Replace("\"", "\\\"") + "\"");
            startInfo.UseShellExecute = false;
            try
            {
                using (Process opener = Process.Start(startInfo))
                {
                    opener.WaitForExit();
                    return opener.ExitCode;
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
                return 2;
            }
        }
    }
}
