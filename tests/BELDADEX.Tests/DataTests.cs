/*
 * Checks three BELVITOR data classes against fixed values: MailData reading back a BinaryFormatter
 * file of a MailData built from an account with encrypted fields, and deleting a file it cannot
 * read; FSNetworkPermissions and OLNetworkPermissions surviving a write to an XML element and a
 * read from it; and ByteConverterForDisplay's texts and numbers for each unit. Each test builds
 * its own inputs.
 */
using System.Globalization;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using System.Xml;
using BELVITOR;
using Xunit;

namespace BELDADEX.Tests
{
    public class DataTests
    {
        [Fact]
        public void MailDataLoadsAFileWrittenWithTheSameClasses()
        {
            const string key = "MAIL_DATA_KEY_PLACEHOLDER";
            Data account = new Data();
            // Every account field goes in encrypted with the one key, yet the asserts below expect
            // the loaded MailData to hold them as plain text.
            account.from = EncryptionIO.EncryptString("me@mail.example", key);
            account.to = EncryptionIO.EncryptString("support@mail.example", key);
            account.cc = EncryptionIO.EncryptString(string.Empty, key);
            account.server = EncryptionIO.EncryptString("smtp.mail.example", key);
            account.user = EncryptionIO.EncryptString("me", key);
            account.pass = EncryptionIO.EncryptString("secret", key);
            // GetTempFileName already creates an empty file, so File.Create overwrites it; the
            // same path is used again below for the unreadable-file case.
            string path = Path.GetTempFileName();
            using (FileStream stream = File.Create(path))
                new BinaryFormatter().Serialize(stream, new MailData(account, "Report", "Body text", "a@mail.example", "logs.zip", true));

            MailData mail = new MailData();
            mail.LoadSerializedMailData(path);

            Assert.Equal("me@mail.example", mail.from);
            Assert.Equal("support@mail.example", mail.to);
            Assert.Equal("smtp.mail.example", mail.server);
            Assert.Equal("secret", mail.pass);
            Assert.Equal("Report", mail.subjectText);
            Assert.True(mail.logsAttached);

            // A file that cannot be read is deleted.
            File.WriteAllText(path, "not mail data");
            new MailData().LoadSerializedMailData(path);
            Assert.False(File.Exists(path));
        }

        [Fact]
        public void PermissionsSurviveTheXmlRoundTripAndDifferByRole()
        {
            XmlDocument document = new XmlDocument();

            XmlElement fsNode = document.CreateElement("fs");
            // An object built for a role, written to the element and read into a default one, must
            // match that role's object and differ from the other role's, so the Administrator and
            // User defaults differ in at least one permission of each kind.
            new FSNetworkPermissions(Role.Administrator).WriteToXmlNode(fsNode);
            FSNetworkPermissions fsRead = new FSNetworkPermissions();
            fsRead.ReadFromXmlNode(fsNode);
            Assert.False(fsRead.Differ(new FSNetworkPermissions(Role.Administrator)));
            Assert.True(fsRead.Differ(new FSNetworkPermissions(Role.User)));

            XmlElement olNode = document.CreateElement("ol");
            new OLNetworkPermissions(Role.User).WriteToXmlNode(olNode);
            OLNetworkPermissions olRead = new OLNetworkPermissions();
            olRead.ReadFromXmlNode(olNode);
            Assert.False(olRead.Differ(new OLNetworkPermissions(Role.User)));
            Assert.True(olRead.Differ(new OLNetworkPermissions(Role.Administrator)));
        }

        [Fact]
        public void ByteConverterFormatsForDisplayAndCalculation()
        {
            // Invariant culture fixes the dot as the decimal separator, which the expected texts
            // such as 1.5KB rely on.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            Assert.Equal("1.5KB", new ByteConverterForDisplay(1536).ConvertForDisplay(ByteConverterForDisplay.ByteFormat.kilobytes));
            Assert.Equal("2.25MB", new ByteConverterForDisplay(2359296).ConvertForDisplay(ByteConverterForDisplay.ByteFormat.megabytes));
            Assert.Equal("5GB", new ByteConverterForDisplay(5L << 30).ConvertForDisplay(ByteConverterForDisplay.ByteFormat.gigabytes));
            // 1500 / 1024 is 1.4648..., so the expected 1.465 shows the value rounded to three
            // decimals.
            Assert.Equal(1.465, new ByteConverterForDisplay(1500).ConvertForCalculations(ByteConverterForDisplay.ByteFormat.kilobytes));
            // the quota page's size label and quota box: the unit without its suffix
            Assert.Equal("2.25", new ByteConverterForDisplay(2359296).ConvertForDisplay(ByteConverterForDisplay.ByteFormat.FormatMegaBytesWithoutSuffix));
            Assert.Equal(2.25, new ByteConverterForDisplay(2359296).ConvertForCalculations(ByteConverterForDisplay.ByteFormat.FormatMegaBytesWithoutSuffix));
            // 1536 bytes is 1.5 KB and gives 1, so the fraction is dropped, not rounded.
            Assert.Equal(1, ByteConverterForDisplay.ConvertBytesToKB(1536));
        }
    }
}
