using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;
using BELDADEX;
using SYDERAInterface;
using Xunit;

namespace SYDERA.Tests
{
    /// <summary>
    /// The wizard's jobs, run by the sign-up program (Program.cs) on a fresh user folder after the sign-up: the pages
    /// are filled and their buttons clicked as a user would.
    /// </summary>
    public class WizardTests
    {
        /// <summary>"network folder": the main window's new-network wizard; "reminder": the trial reminder. 0 when the
        /// wizard ended by itself.</summary>
        internal static int Run(string[] args)
        {
            WizardDialog wizard = new WizardDialog(new MainDialog(null));
            if (args[0] == "network")
            {
                wizard.dropboxOperationType = WizardDialog.OperationType.CreateOLNetwork;
                wizard.Show();
                ((ControlAnyNetworkName)wizard.MainPanel).networkName.Text = "Team";
                wizard.buttonNext.PerformClick();
                ControlFSSelectFolder page = (ControlFSSelectFolder)wizard.MainPanel;
                page.optCustomRadio.Checked = true;
                page.optCustomPath.Text = args[1];
                wizard.buttonNext.PerformClick();
            }
            else
            {
                wizard.dropboxOperationType = WizardDialog.OperationType.ShowLicense;
                wizard.licenseDialog_.Type = LicenseDialogType.NEAREXPIRATION_TRIAL;
                wizard.Show();
                string keepTesting = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Key_KeepTesting);
                foreach (Control button in wizard.buttonNext.Parent.Controls)
                    if (button.Text == keepTesting && button.Left >= 0 && button.Right <= wizard.ClientSize.Width)
                        ((Button)button).PerformClick();
            }
            return wizard.IsDisposed ? 0 : 2;
        }

        static int RunJob(string root, string args)
        {
            using (Process job = StartTests.Start(typeof(WizardTests).Assembly.Location, root, args))
            {
                Assert.True(job.WaitForExit(180000), "timed out");
                return job.ExitCode;
            }
        }

        [Fact]
        public void AFolderChoiceMakesTheNetworkAndEndsTheWizard()
        {
            string root = Path.Combine(Path.GetTempPath(), "sydera-tests-" + Guid.NewGuid().ToString("N"));
            string folder = Path.Combine(root, "docs");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            Assert.Equal(0, RunJob(root, "network \"" + folder + "\""));
            Assert.Contains("<Folder>" + folder + "</Folder>", File.ReadAllText(Path.Combine(root, "appdata", "SYDERA", "Config", "P2PEngine.xml")));
        }

        [Fact]
        public void KeepTestingLeavesTheTrialReminder()
        {
            Assert.Equal(0, RunJob(Path.Combine(Path.GetTempPath(), "sydera-tests-" + Guid.NewGuid().ToString("N")), "reminder"));
        }
    }
}
