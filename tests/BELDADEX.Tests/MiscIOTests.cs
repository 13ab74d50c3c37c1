/*
 * Checks MiscIO's e-mail address test against good and bad samples, and PathToFit's shortening of
 * one 63-character path to several widths.
 */
using Xunit;

namespace BELDADEX.Tests
{
    public class MiscIOTests
    {
        [Theory]
        [InlineData("user@mail.example.com", true)]
        [InlineData("first.last+tag@sub.example.org", true)]
        [InlineData("user@", false)]
        [InlineData("user.example.com", false)]
        [InlineData("user@@example.com", false)]
        [InlineData("user name@example.com", false)]
        public void IsEmailAddress(string text, bool valid)
        {
            Assert.Equal(valid, MiscIO.IsEmailAddress(text));
        }

        [Fact]
        public void PathToFitKeepsTheStartAndTheEnd()
        {
            string path = @"C:\Users\someone\Documents\Shared Networks\Projects\report.docx";

            Assert.Equal(path, MiscIO.PathToFit(100, path));
            // At 30, keeping Shared Networks would make 43 characters; with only Projects kept the
            // result is 27, which fits.
            Assert.Equal(@"C:\...\Projects\report.docx", MiscIO.PathToFit(30, path));
            Assert.Equal(@"C:\...\report.docx", MiscIO.PathToFit(20, path));
            // Not even the file name fits: it is cut.
            Assert.Equal("repo...", MiscIO.PathToFit(7, path));
        }
    }
}
