using System;
using System.IO;
using BELDADEX;
using Xunit;

namespace BELLEBEX.Tests
{
    /// <summary>
    /// SyncInfo.Instance (one per process) on a fresh application data folder, as the program's start sets its
    /// paths; the language is given, as a setup caller gives it, since no service file names one.
    /// </summary>
    public class SyncInfoFixture
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "bellebex-tests-" + Guid.NewGuid().ToString("N"));
        public readonly SyncInfo Info;

        public SyncInfoFixture()
        {
            Environment.SetEnvironmentVariable("OLSTANDARDLIB_DATA", Path.Combine(Root, "outlook"));
            SyncInfo.LanguageCode = "en";
            MiscIO.AppDataPath = Path.Combine(Root, "appdata", "SYDERA");
            Info = SyncInfo.Instance;
        }
    }

    [CollectionDefinition("SyncInfo")]
    public class SyncInfoCollection : ICollectionFixture<SyncInfoFixture> { }
}
