/*
 * Checks that IniData writes a settings file with its defaults and reads back what its setters
 * stored. NewIni makes the file in a unique temporary folder with CreateIniFileWithDefaults. Each
 * test then reads it through a separate IniData with ReadIniFile, so the assertions see only what
 * reached the file.
 */
using System;
using System.IO;
using Xunit;

namespace BELLEBEX.Tests
{
    /// <summary>The settings file as SyncInfo.loadIni makes and reads it.</summary>
    public class IniDataTests
    {
        static string NewIni(string language, out string root)
        {
            // The Guid-named parent keeps each call on its own folder, so tests never share a
            // settings file; the returned root is where the default subfolders are made.
            root = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "ini-tests-" + Guid.NewGuid().ToString("N"), "SYDERA")).FullName;
            string file = Path.Combine(root, "ISN4OL.ini");
            // The root passed here is the base of the default paths checked later, such as
            // root/Config and root/logs/OSLog.txt.
            new IniData(file).CreateIniFileWithDefaults(root, language);
            return file;
        }

        [Fact]
        public void AFreshFileGivesTheDefaultsAndTheFoldersItNames()
        {
            string root;
            // The language code "de" comes back from the file as the name "Deutsch".
            IniData ini = new IniData(NewIni("de", out root));
            ini.ReadIniFile();

            Assert.Equal("Deutsch", ini.Language);
            Assert.Equal(Path.Combine(root, "Config"), ini.ConfigPath);
            // By default the version database lives in the config folder itself.
            Assert.Equal(ini.ConfigPath, ini.VersionDBPath);
            Assert.Equal(Path.Combine(root, "logs", "OSLog.txt"), ini.OSLogFile);
            Assert.Equal(2, ini.SNLogLevel);
            Assert.Equal(1, ini.ExchangeSupport);
            Assert.Equal(21, ini.AgeFilesToCleanup);
            Assert.True(ini.StartWithWindows);
            Assert.True(ini.AddSubfoldersAutomatically);
            Assert.True(ini.EnergySaveCheckEnabled);
            Assert.False(ini.AutomaticConflictSolution);
            Assert.True(ini.AutomaticProxy);
            // Making the defaults also creates every folder the file names, not only the paths;
            // the folder is passed as the assertion message so a failure shows which one is
            // missing.
            foreach (string folder in new[] { ini.ConfigPath, ini.NotificationPath, ini.LegitimationPath, ini.LogPath, ini.TempPath, ini.FileSharingPath })
                Assert.True(Directory.Exists(folder), folder);
        }

        [Fact]
        public void SettingsWrittenThroughTheSettersAreReadBack()
        {
            string root;
            // "xx" is no known code, so the file falls back to English, as the next assertion
            // checks.
            string file = NewIni("xx", out root);
            IniData ini = new IniData(file);
            ini.ReadIniFile();
            Assert.Equal("English", ini.Language);

            // Each setter writes straight to the file, with no separate save; the second IniData
            // below sees every value.
            ini.Language = "Français";
            ini.SNLogLevel = 4;
            ini.FastSync = true;
            ini.StartWithWindows = false;
            ini.AutomaticProxy = false;
            ini.ManualProxyAddress = "proxy.example.org";
            ini.ManualProxyPort = 3128;
            ini.DiskQuotaWarningType = 2;
            ini.LastDateTrialScreenDisplayed = 638400000000000000L;
            // Setting this path also creates the folder, which is checked after the reread.
            ini.FileSharingPath = Path.Combine(root, "shared");
            // An exchange level of 0 is not kept: it is raised to 1 and stored.
            ini.Ini.IniWriteValue("OSLog", "ExchangeSupport", "0");

            // A new instance rereads the file, so nothing read here comes from the first
            // instance's fields.
            IniData again = new IniData(file);
            again.ReadIniFile();
            Assert.Equal("Français", again.Language);
            Assert.Equal(4, again.SNLogLevel);
            Assert.True(again.FastSync);
            Assert.False(again.StartWithWindows);
            Assert.False(again.AutomaticProxy);
            Assert.Equal("proxy.example.org", again.ManualProxyAddress);
            Assert.Equal(3128, again.ManualProxyPort);
            Assert.Equal(2, again.DiskQuotaWarningType);
            Assert.Equal(638400000000000000L, again.LastDateTrialScreenDisplayed);
            Assert.Equal(Path.Combine(root, "shared"), again.FileSharingPath);
            Assert.True(Directory.Exists(again.FileSharingPath));
            Assert.Equal(1, again.ExchangeSupport);
            Assert.Equal("1", again.Ini.IniReadValue("OSLog", "ExchangeSupport"));
        }
    }
}
