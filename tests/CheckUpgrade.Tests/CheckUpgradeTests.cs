using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using BELVITOR;
using CheckUpgrade;
using Xunit;

namespace CheckUpgrade.Tests
{
    /// <summary>
    /// Runs CheckUpgrade.exe as the installer does, with its application data folder in a fresh temporary folder.
    /// </summary>
    public class CheckUpgradeTests
    {
        // LicenseInfo's built-in password (LicenseInfo.password); the drive serial is appended to it.
        private const string Password = "PASSWORD_PLACEHOLDER";

        private readonly string appData = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

        /// <summary>Where Form1 looks for the stored licence, under this test's application data folder.</summary>
        private string LicencePath()
        {
            string path = (string)typeof(Form1).GetField("localLicensePath", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(new Form1(new string[0]));
            string relative = path.Substring(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData).Length);
            return appData + relative.Replace('\\', '/');
        }

        /// <summary>Stores a valid licence of the given product, made and saved with LicenseInfo's own code.</summary>
        private void StoreLicence(string productId)
        {
            LicenseInfo licence = (LicenseInfo)FormatterServices.GetUninitializedObject(typeof(LicenseInfo));
            licence.Parse("<root><status>ok</status><product><id>" + productId + "</id><type>1</type></product></root>");
            Directory.CreateDirectory(Path.GetDirectoryName(LicencePath()));
            licence.SaveLicenseInformation(LicencePath(), Password + FileIO.GetDriveVolumeSerial(null));
        }

        private Process Start()
        {
            ProcessStartInfo info = new ProcessStartInfo("mono", "CheckUpgrade.exe de") { UseShellExecute = false };
            info.EnvironmentVariables["XDG_CONFIG_HOME"] = appData;
            return Process.Start(info);
        }

        private void AssertDialogShows()
        {
            using (Process process = Start())
            {
                bool exited = process.WaitForExit(8000);
                if (!exited)
                    process.Kill();
                Assert.False(exited, "the dialog should stay open, but the program exited with " + (exited ? process.ExitCode : 0));
            }
        }

        [Fact]
        public void QualifyingLicenceExitsWithOneBeforeTheDialog()
        {
            StoreLicence("127");
            using (Process process = Start())
            {
                Assert.True(process.WaitForExit(30000));
                Assert.Equal(1, process.ExitCode);
            }
        }

        [Fact]
        public void LicenceOfAnotherEditionShowsTheDialog()
        {
            StoreLicence("5");
            AssertDialogShows();
        }

        [Fact]
        public void NoLicenceShowsTheDialog()
        {
            AssertDialogShows();
        }
    }
}
