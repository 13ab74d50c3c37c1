/*
 * Drives OLProcessor through listing profiles, stores and folders, creating folders, version
 * records, fingerprints and recovery after a dropped session. Each test sets OLSTANDARDLIB_DATA to
 * its own folder before making the processor, and Dispose deletes that folder. Several tests start
 * from DefaultStoreId, the store flagged IsDefault in the Outlook profile.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using OLProcessor;
using Xunit;

// Through OLProcessor as the sync engine uses it, on the Outlook toolkit stand-in's data folder (a fresh one per test).
public class OLProcessorTests : IDisposable
{
    readonly string data = Path.Combine(Path.GetTempPath(), "olp-" + Guid.NewGuid().ToString("N"));
    readonly OLProcessor.OLProcessor olp;

    public OLProcessorTests()
    {
        // Set before the constructor runs, so the processor is made on this test's folder.
        Environment.SetEnvironmentVariable("OLSTANDARDLIB_DATA", data);
        olp = new OLProcessor.OLProcessor();
    }

    public void Dispose()
    {
        // The recursive delete removes every file and folder the test left behind.
        Directory.Delete(data, true);
    }

    static XmlNode Select(string xml, string xpath)
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(xml);
        return doc.SelectSingleNode(xpath);
    }

    string DefaultStoreId()
    {
        // The XPath takes the children of the root element and picks the one whose IsDefault
        // attribute is "1".
        return Select(olp.ReturnProfileStores("Outlook", false), "*/*[@IsDefault='1']").Attributes["StoreID"].Value;
    }

    [Fact]
    public void ProfilesStoresAndFoldersAreListedFromTheDataFolder()
    {
        Directory.CreateDirectory(Path.Combine(data, "Work", "Archive 2020"));
        // The empty .archive file beside the store folder makes the listing mark that store as an
        // archive.
        File.WriteAllText(Path.Combine(data, "Work", "Archive 2020", ".archive"), string.Empty);

        XmlNode profiles = Select(olp.ReturnProfiles(), "*");
        // Work appears as a second profile next to Outlook only because of the folder made above.
        Assert.Equal(2, profiles.ChildNodes.Count);
        Assert.Equal("1", profiles.SelectSingleNode("*[@Name='Outlook']").Attributes["IsDefault"].Value);
        XmlNode archive = Select(olp.ReturnProfileStores("Work", false), "*/*");
        Assert.Equal("Archive 2020", archive.Attributes["Name"].Value);
        Assert.Equal("1", archive.Attributes["IsArchive"].Value);
        XmlNode store = Select(olp.ReturnStoreFolders("Outlook", DefaultStoreId()), "*/*");
        Assert.Equal("Personal Folders", store.Attributes["Name"].Value);
        Assert.Equal("IPF.Contact", store.SelectSingleNode("Folder[@Name='Contacts']").Attributes["Class"].Value);
    }

    [Fact]
    public void CreatedFolderIsFound()
    {
        string storeId = DefaultStoreId();
        string teamId = olp.CreateFolder("Team", "Outlook", storeId, string.Empty, "IPF.Note");
        // The parent path is relative to the store root and ends with a backslash; an empty string
        // puts the folder at the top.
        string projectId = olp.CreateFolder("Project", "Outlook", storeId, "Team\\", "IPF.Appointment");

        string type;
        Assert.True(olp.IsFolderExists("Outlook", storeId, "Team\\Project\\", out type));
        Assert.Equal("IPF.Appointment", type);
        // Paths are matched from the store root, so Project is not found without its parent Team.
        Assert.False(olp.IsFolderExists("Outlook", storeId, "Project\\", out type));
        XmlNode project = Select(olp.ReturnStoreFolders("Outlook", storeId), ".//Folder[@Name='Project']");
        Assert.Equal(projectId, project.Attributes["EntryIDOfFolder"].Value);
        // ParentPath is written without the trailing backslash that CreateFolder takes.
        Assert.Equal("Team", project.Attributes["ParentPath"].Value);
        // In the folder listing, a subfolder's node sits inside its parent's node.
        Assert.Equal(teamId, project.ParentNode.Attributes["EntryIDOfFolder"].Value);
    }

    [Fact]
    public void VersionRecordIsAddedReadBackAndUpdated()
    {
        // A history is entries of the form "date,peer,version" joined by ";", as the later
        // assertion on the updated history shows.
        new OLVersionDBItem("NET1", "REC1", "F1", "2024-01-02 03:04:05", "peerA", 1, 0,
            OLVersionDBItem.GetInitialHistory("2024-01-02 03:04:05", "peerA", 1)).AddRecord(olp);

        OLVersionDBItem item = new OLVersionDBItem(olp, "NET1", "REC1");
        Assert.True(item.Loaded);
        Assert.Equal(1, item.Version);
        Assert.Equal("peerA", item.CreatedBy);
        // AddToHistory and the property changes stay in memory until UpdateRecord writes them.
        item.AddToHistory(2, "peerB", "2024-02-01 00:00:00");
        item.Version = 2;
        item.FolderID = "F2";
        Assert.True(item.UpdateRecord(olp, false));

        string folderId, createdOn, createdBy, history;
        int version, outOfDate;
        Assert.True(olp.OLVersionDBGetRecord("NET1", "REC1", out folderId, out createdOn, out createdBy, out version, out outOfDate, out history));
        Assert.Equal(new object[] { "F2", 2, "2024-01-02 03:04:05,peerA,1;2024-02-01 00:00:00,peerB,2" }, new object[] { folderId, version, history });
        // A record that was never stored gives Loaded false rather than an exception.
        Assert.False(new OLVersionDBItem(olp, "NET1", "REC2").Loaded);
    }

    [Fact]
    public void UpdateOfARecordNoLongerStoredAddsItOnlyWithoutUpdateOnly()
    {
        OLVersionDBItem item = new OLVersionDBItem("NET1", "REC1", "F1", "2024-01-02", "peerA", 3, 0, "h");
        // With updateOnly true, a record that is not stored is neither updated nor added, and the
        // call returns false; with false it is added.
        Assert.False(item.UpdateRecord(olp, true));
        Assert.False(new OLVersionDBItem(olp, "NET1", "REC1").Loaded);
        Assert.True(item.UpdateRecord(olp, false));
        Assert.Equal(3, new OLVersionDBItem(olp, "NET1", "REC1").Version);
    }

    [Fact]
    public void FingerprintOfAnImportedItemIsStoredAndRead()
    {
        string folderId = olp.CreateFolder("Shared", "Outlook", DefaultStoreId(), string.Empty, "IPF.Note");
        olp.CreateFolderTable("NET1", folderId);
        string file = Path.Combine(data, "item.msg");
        File.WriteAllBytes(file, Encoding.UTF8.GetBytes("Subject: Hello\nLastModified: 2024-01-02 03:04:05\n\nBody text"));
        // The item is imported with record id REC1, and GetRecordIDByEntryID then maps the new
        // entry id back to that record id.
        string entryId = olp.ImportMSGtoFolder(file, folderId, true, true, "REC1", false, false);
        Assert.Equal("REC1", olp.GetRecordIDByEntryID(entryId, folderId, "NET1"));
        OLVersionDBItem item = new OLVersionDBItem("NET1", "REC1", folderId, "2024-01-02", "peerA", 0, 0, "h");
        item.AddRecord(olp);

        // The fingerprint is worked out from the imported item and stored on the version record;
        // the stored values must equal the ones read from the item.
        Assert.True(item.GetAndWriteFingerprint(olp, entryId));
        string content, attachment, complete, stored, storedAttachment, storedComplete;
        Assert.True(olp.GetFingerprint("NET1", entryId, out content, out attachment, out complete));
        Assert.True(olp.OLVersionDBGetFingerprint("NET1", "REC1", out stored, out storedAttachment, out storedComplete));
        Assert.Equal(new[] { content, attachment, complete }, new[] { stored, storedAttachment, storedComplete });
        // The message info is the subject and the last-modified value joined by '#'.
        Assert.Equal("Hello#2024-01-02 03:04:05", olp.GetMsgInfoByFile(file, false));
    }

    [Fact]
    public void ProfileStoresAndStoreFoldersReconnectAfterTheSessionDropped()
    {
        string storeId = DefaultStoreId();
        // After the session is closed, each listing call still succeeds, so it opens the session
        // again.
        olp.OnApplicationClose();
        Assert.Contains("Personal Folders", olp.ReturnProfileStores("Outlook", true));
        olp.OnApplicationClose();
        Assert.Contains("Inbox", olp.ReturnStoreFolders("Outlook", storeId));
    }

    [Fact]
    public void OtherFailuresAreRethrownAfterTheLastTry()
    {
        // An unknown profile is not recovered by retrying; the COMException from the last try
        // names the profile.
        COMException e = Assert.Throws<COMException>(() => olp.ReturnProfileStores("NoSuchProfile", true));
        Assert.Contains("NoSuchProfile", e.Message);
    }
}
