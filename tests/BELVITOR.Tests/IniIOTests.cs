/*
 * Checks that IniIO writes and reads values by section and key in a temporary file, and the exact
 * text it leaves.
 */
using System;
using System.IO;
using BELVITOR;
using Xunit;

namespace BELVITOR.Tests
{
    public class IniIOTests
    {
        [Fact]
        public void WrittenValuesAreReadBackPerSectionAndKey()
        {
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".ini");
            IniIO ini = new IniIO(path);
            ini.IniWriteValue("Preferences", "Language", "de");
            ini.IniWriteValue("Network", "Port", "8080");
            ini.IniWriteValue("Preferences", "StartTab", "2");
            // Writing an existing key replaces its value in place, so Language stays the first key
            // of its section.
            ini.IniWriteValue("Preferences", "Language", "fr");

            // Section and key lookups ignore case.
            Assert.Equal("fr", ini.IniReadValue("preferences", "LANGUAGE"));
            Assert.Equal("2", IniIO.GetIniValue("StartTab", path, "Preferences"));
            Assert.Equal("8080", ini.IniReadValue("Network", "Port"));
            // A missing key reads as an empty string, and a missing section returns the default
            // given.
            Assert.Equal(string.Empty, ini.IniReadValue("Network", "Missing"));
            Assert.Equal("x", ini.IniReadValue("Nowhere", "Port", "x"));
            // Sections keep the order they were first written in, keys keep the order they were
            // added, and no blank lines are written.
            Assert.Equal(new[] { "[Preferences]", "Language=fr", "StartTab=2", "[Network]", "Port=8080" }, File.ReadAllLines(path));
        }
    }
}
