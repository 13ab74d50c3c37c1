/*
 * Opens WaitDialog and NoConnectionDialog in English and checks that each shows, gets an icon and
 * closes; the wait dialog's title must be the English text.
 */
using System.Windows.Forms;
using Xunit;

namespace BELDADEX.Tests
{
    [Collection("LanguageIO")]
    public class DialogTests
    {
        /// <summary>Both dialogs load their images and icons from the embedded resources when they are built.</summary>
        [Fact]
        public void WaitDialogAndNoConnectionDialogOpen()
        {
            LanguageIO lng = LanguageIOTests.English();

            using (WaitDialog wait = new WaitDialog(lng, null, true))
            {
                wait.Show();
                // DoEvents lets the shown form handle its pending messages before the asserts run.
                Application.DoEvents();
                Assert.Equal("Please wait ...", wait.Text);
                Assert.NotNull(wait.Icon);
                wait.Close();
            }

            using (NoConnectionDialog noConnection = new NoConnectionDialog(lng))
            {
                noConnection.Show();
                Application.DoEvents();
                Assert.NotNull(noConnection.Icon);
                noConnection.Close();
            }
        }
    }
}
