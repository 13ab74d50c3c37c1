/*
 * Drives the wizard and the conflict list from code and checks what each leaves behind. Each test
 * makes a fresh temporary root. RunJob starts this test assembly as a separate process on that
 * root, with a job name and an optional folder. Run, inside that process, picks the job from
 * args[0], fills the pages, clicks buttons with PerformClick and returns 0 or 2. The tests read
 * that exit code and, for the network and invite jobs, the files written under the root's appdata
 * folder.
 */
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
    /// The wizard's and the conflict list's jobs, run by the sign-up program (Program.cs) on a fresh user folder after
    /// the sign-up: the pages are filled and their buttons clicked as a user would.
    /// </summary>
    public class WizardTests
    {
        /// <summary>"network folder": the main window's new-network wizard; "invite folder": a network on the folder
        /// whose members page (the network menu's manage item) is sent with bob and carol as users and a wrong address,
        /// then, its warning closed, with carol deleted and bob as a guest; "reminder": the trial reminder. 0 when the
        /// wizard ended by itself. "conflict list": Begin on the conflict list's row; 0 when the list ended its dialog
        /// and asked for that conflict's dialog.</summary>
        internal static int Run(string[] args)
        {
            // The "conflict list" job arrives as separate arguments, so only args[0] is compared
            // here.
            if (args[0] == "conflict")
            {
                ControlShowFSConflictList list = new ControlShowFSConflictList();
                list.listView1.Items.Add(new ListViewItem("Team") { Tag = "7" }).Selected = true;
                string begin = GUIInterface.Instance.Language.TransMsg(LanguageKeys.Begin);
                // The button is clicked only once the dialog is on screen, and ShowDialog below
                // blocks until the dialog ends.
                list.Shown += (sender, e) => { foreach (Control button in list.Controls) if (button.Text == begin) ((Button)button).PerformClick(); };
                list.ShowDialog();
                UserNotification asked;
                // Queued notifications of other kinds are read and dropped until the conflict
                // request or an empty queue (null) is reached.
                while ((asked = GUIInterface.Instance.ForwardUserNotification()) != null && asked.Action != UserNotification.ActionType.ShowFSConflict) { }
                // The row's Tag "7" must come back as the request's first parameter; an empty
                // queue or another id gives 2.
                return asked != null && asked.CustomParameter1 == "7" ? 0 : 2;
            }
            WizardDialog wizard = new WizardDialog(new MainDialog(null));
            if (args[0] == "invite")
            {
                GUIInterface gui = GUIInterface.Instance;
                string id = gui.CreateFSNetwork("Docs", false, true, args[1], 0, 0, 10, QuotaSizeLimitExceededAction.WarningOnly);
                // Waits up to 30 seconds until the engine reports a role for the new network,
                // before its members page is opened.
                StartTests.WaitFor(() => gui.RightManagement.GetOwnPeerRole(id) != Role.Unknown, 30);
                wizard.dropboxOperationType = WizardDialog.OperationType.ListNetworkMembers;
                wizard.wizdata_.InviterNetwork = BELLEBEX.SyncInfo.Instance.GetFSNetworkByID(id).ToGUIObject();
                wizard.Show();
                ControlAnyInviteOthers page = (ControlAnyInviteOthers)wizard.MainPanel;
                page.pnlRecipients.Controls[0].Text = "bob@example.org";
                page.pnlRecipients.Controls[1].Text = "carol@example.org";
                page.pnlRecipients.Controls[2].Text = "wrong";
                page.comboRole.SelectedIndex = page.comboRole.Items.IndexOf(Role.User.ToString());
                page.checkInviteNow.Checked = false;
                // A WinForms timer ticks only while a message loop runs, so during the click below
                // it fires inside a modal window's loop. It closes every form except the wizard,
                // which ends the warning raised by the "wrong" address.
                Timer warningClosed = new Timer { Interval = 500, Enabled = true };
                warningClosed.Tick += delegate
                {
                    // Closing a form removes it from OpenForms, so the list is copied before it is
                    // walked.
                    foreach (Form open in new System.Collections.ArrayList(Application.OpenForms))
                        if (open != wizard) open.Close();
                };
                wizard.buttonNext.PerformClick();
                // The timer is disposed before the second click so that nothing opened by that
                // step gets closed.
                warningClosed.Dispose();
                page = (ControlAnyInviteOthers)wizard.MainPanel;
                // Controls[1] is carol's box; emptying it leaves only bob, now sent as a guest.
                page.pnlRecipients.Controls[1].Text = string.Empty;
                page.comboRole.SelectedIndex = page.comboRole.Items.IndexOf(Role.Guest.ToString());
                page.checkInviteNow.Checked = false;
                wizard.buttonNext.PerformClick();
                // This job returns 0 whatever happened; the test judges it by the invitation
                // files.
                return 0;
            }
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
                // Only a button lying inside the wizard's client width is clicked, so a button
                // with the same text placed outside it is skipped.
                foreach (Control button in wizard.buttonNext.Parent.Controls)
                    if (button.Text == keepTesting && button.Left >= 0 && button.Right <= wizard.ClientSize.Width)
                        ((Button)button).PerformClick();
            }
            // The wizard ending by itself leaves it disposed; a wizard still open gives 2.
            return wizard.IsDisposed ? 0 : 2;
        }

        static int RunJob(string root, string args)
        {
            // root is the fresh user folder and args is the job line that Run reads.
            using (Process job = StartTests.Start(typeof(WizardTests).Assembly.Location, root, args))
            {
                // The job gets up to 180 seconds before the test fails.
                Assert.True(job.WaitForExit(180000), "timed out");
                return job.ExitCode;
            }
        }

        [Fact]
        public void AFolderChoiceMakesTheNetworkAndEndsTheWizard()
        {
            // The "N" format writes the GUID as 32 digits without dashes, so each run gets a new,
            // empty root.
            string root = Path.Combine(Path.GetTempPath(), "sydera-tests-" + Guid.NewGuid().ToString("N"));
            string folder = Path.Combine(root, "docs");
            Directory.CreateDirectory(folder);
            File.WriteAllText(Path.Combine(folder, "a.txt"), "a");
            // The folder is quoted so that a temp path with spaces stays one argument.
            Assert.Equal(0, RunJob(root, "network \"" + folder + "\""));
            Assert.Contains("<Folder>" + folder + "</Folder>", File.ReadAllText(Path.Combine(root, "appdata", "SYDERA", "Config", "P2PEngine.xml")));
        }

        [Fact]
        public void TheMembersPageInvitesWithTheRoleChosenAndTheAddressesLeftAfterAWrongOne()
        {
            string root = Path.Combine(Path.GetTempPath(), "sydera-tests-" + Guid.NewGuid().ToString("N"));
            string folder = Directory.CreateDirectory(Path.Combine(root, "docs")).FullName;
            Assert.Equal(0, RunJob(root, "invite \"" + folder + "\""));
            string invitations = Path.Combine(root, "appdata", "SYDERA", "Config", "Invitations");
            // Invitations are filed in one folder per address. Bob's must hold a .sni file, and
            // its role must be Guest, the role of the second send.
            string invitation = Directory.GetFiles(Path.Combine(invitations, "bob@example.org"), "*.sni")[0];
            Assert.Contains("Invitation Role=\"" + Role.Guest + "\"", File.ReadAllText(invitation));
            // No folder for carol shows that the second send went out without her.
            Assert.False(Directory.Exists(Path.Combine(invitations, "carol@example.org")));
        }

        [Fact]
        public void BeginOnAConflictEndsTheConflictList()
        {
            Assert.Equal(0, RunJob(Path.Combine(Path.GetTempPath(), "sydera-tests-" + Guid.NewGuid().ToString("N")), "conflict list"));
        }

        [Fact]
        public void KeepTestingLeavesTheTrialReminder()
        {
            Assert.Equal(0, RunJob(Path.Combine(Path.GetTempPath(), "sydera-tests-" + Guid.NewGuid().ToString("N")), "reminder"));
        }
    }
}
