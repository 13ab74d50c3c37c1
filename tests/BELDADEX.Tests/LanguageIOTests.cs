using System;
using System.IO;
using BELDADEX;
using BELVITOR;
using Xunit;

namespace BELDADEX.Tests
{
    /// <summary>LanguageIO keeps the loaded language in static fields: its tests run one after another.</summary>
    [CollectionDefinition("LanguageIO", DisableParallelization = true)]
    public class LanguageIOCollection { }

    [Collection("LanguageIO")]
    public class LanguageIOTests
    {
        internal static LanguageIO English(string language = "English", string folder = null)
        {
            string logFolder = Path.Combine(Path.GetTempPath(), "beldadex-tests");
            Directory.CreateDirectory(logFolder);
            LogIO log = new LogIO(logFolder, "GUI", "log", 1, 10, 1, 10, null);
            // The language file ships beside the assemblies, the folder the program passes (no trailing separator).
            return new LanguageIO(language, folder ?? AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar), log);
        }

        [Fact]
        public void LoadsTheEnglishFileAndTranslatesByKey()
        {
            LanguageIO lng = English();

            Assert.Equal("Cancel", lng.TransMsg(LanguageKeys.Key_Cancel));
            Assert.Equal("Please wait ...", lng.TransMsg(LanguageKeys.Key_PleaseWait));
            // The permissions window's title.
            Assert.Equal("Permissions", lng.TransMsg(LanguageKeys.Key_Permissions));
            // Callers that hold the key as a number (60 is Key_Cancel).
            Assert.Equal("Cancel", lng.TransMsg(60));
            Assert.Equal("EN", lng.GetActiveLanguageShort());
            Assert.Equal("EN", lng.ActiveLanguageDescription.ShortName);
            Assert.True(lng.AvailableLanguages.ContainsKey("English"));
        }

        [Fact]
        public void FallsBackToEnglishAndToTheKeyName()
        {
            // A language without a file of its own is shown in English.
            LanguageIO lng = English("Klingon");
            Assert.Equal("Cancel", lng.TransMsg(LanguageKeys.Key_Cancel));
            Assert.Equal("EN", lng.GetActiveLanguageShort());

            // A key without a text answers its own name.
            Assert.Equal("99999", lng.TransMsg((LanguageKeys)99999));

            // Without the English file there is nothing to fall back on.
            string empty = Path.Combine(Path.GetTempPath(), "beldadex-no-language");
            Directory.CreateDirectory(empty);
            ArgumentException missing = Assert.Throws<ArgumentException>(() => English("English", empty));
            Assert.Equal("Fallback language resources missing!", missing.Message);
        }
    }
}
