using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using BELDADEX;
using BELLEBEX;
using BELVITOR;
using Xunit;

namespace SYDERAInterface.Tests
{
    /// <summary>The licence rules of BELLEBEX's LicenseInfo and LicenseLogic, on the licence the interface builds at start.</summary>
    public class LicenseTests
    {
        [Fact]
        public void ExpiredTrialIsRefused() { Program.Run<LicenseTests>(nameof(ExpiredTrial)); }

        static void ExpiredTrial(string root)
        {
            // The hidden trial date an install 20 days ago left on this machine (no licence file yet).
            DateTime firstInstall = DateTime.Now.AddDays(-20);
            string snFolder = Directory.CreateDirectory(Path.Combine(Directory.GetParent(MiscIO.AppDataPath).ToString(), "sn")).FullName;
            FileIO.WriteDateToFile(Path.Combine(snFolder, "sno_trial_date.dat"), firstInstall.ToString(DateIO.PATTERN_FULL_AS_STRING));

            GUIInterface gui = GUIInterface.Instance;
            LicenseInfo licence = gui.License.LicenseInfo;
            // the trial runs 14 days from the first install
            Assert.True(licence.IsTrial);
            Assert.Equal(firstInstall.AddDays(14).ToString(DateIO.PATTERN_FULL_AS_STRING), licence.ExpiresOn);
            Assert.True(licence.IsExpired());
            // the engine's start-up check reports it expired
            GUIInterfaceTests.WaitFor(() =>
            {
                UserNotification un = gui.ForwardUserNotification();
                return un != null && un.CustomParameter1 == LicenseDialogType.LICENCEEXPIRED.ToString();
            }, 60);
            Assert.True(gui.License.LicenseLogic.LicenseLimitsExceeded);
        }

        [Fact]
        public void ActivationRefusedByTheServerReportsTheError() { Program.Run<LicenseTests>(nameof(RefusedActivation)); }

        static void RefusedActivation(string root)
        {
            // Every web request of the process goes through a proxy on this machine that refuses each key.
            TcpListener server = new TcpListener(IPAddress.Loopback, 0);
            server.Start();
            string requested = null;
            new Thread(() =>
            {
                while (true)
                {
                    using (TcpClient client = server.AcceptTcpClient())
                    using (NetworkStream stream = client.GetStream())
                    {
                        string request = new StreamReader(stream).ReadLine();
                        if (request.Contains("activation.php"))
                            requested = request;
                        byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.0 200 OK\r\nContent-Type: text/xml\r\n\r\n" +
                            "<license><status>invalid</status><description>limited</description></license>");
                        stream.Write(answer, 0, answer.Length);
                    }
                }
            }) { IsBackground = true }.Start();
            WebRequest.DefaultWebProxy = new WebProxy("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);

            GUIInterface gui = GUIInterface.Instance;
            LicenseInfo licence = gui.License.LicenseInfo;
            bool online;
            Assert.Equal(1, licence.Activate("ABCDE-FGHIJ-KLMNO-PQRST", "me@example.org", "Me", 0, "EN", out online));
            Assert.True(online);
            Assert.StartsWith("GET http://activation.example/", requested);
            // the refused key is not kept: the trial stays as it was
            Assert.True(licence.IsTrial && licence.IsValid);
            Assert.Equal(string.Empty, licence.LicenseKey);
        }
    }
}
