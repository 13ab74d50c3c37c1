/*
 * Tests for DatabaseIO against the folders of the shared SyncInfo fixture. The first test stores
 * user notices, writes their schedules straight into the UserMessages table with SQLite, and
 * checks which ones GetActualUserMessages hands out and that a second call returns none. The
 * second checks that BuildDBStructure answers an empty string for a file that is not a database.
 * The third writes a server into the engine's database and reads it back.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using BELDADEX;
using Xunit;

namespace BELLEBEX.Tests
{
    /// <summary>
    /// Tests in one xUnit collection share the fixture and never run in parallel, so files one test
    /// writes are still there for the next.
    /// </summary>
    [Collection("SyncInfo")]
    public class DatabaseIOTests
    {
        readonly SyncInfoFixture fixture;

        public DatabaseIOTests(SyncInfoFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Times are written as local yyyyMMddHHmmss text, and every other field is fixed, so
        /// notices differ only in ID, window, text and duration.
        /// </summary>
        static Hashtable Message(string id, DateTime from, DateTime to, string text, string duration)
        {
            Hashtable message = new Hashtable();
            message[DBConstants.ID] = id;
            message[DBConstants.Start] = from.ToString("yyyyMMddHHmmss");
            message[DBConstants.End] = to.ToString("yyyyMMddHHmmss");
            message[DBConstants.Message] = text;
            message[DBConstants.Duration] = duration;
            message[DBConstants.Type] = "info";
            message[DBConstants.Style] = "plain";
            message[DBConstants.Shown] = "0";
            message[DBConstants.Buttons] = "OK";
            message[DBConstants.Inients] = string.Empty;
            return message;
        }

        [Fact]
        public void StoredNoticesAreReadBackOnceWhileTheirWindowAndScheduleAreDue()
        {
            // The notices' database sits beside the application data folder; a fresh machine has none.
            string database = Path.Combine(Directory.GetParent(fixture.Info.DataPath).FullName, "SyncronizerData.sqlite");
            // Holds only while no earlier test in the collection has stored a notice.
            Assert.False(File.Exists(database));
            Assert.Empty(DatabaseIO.GetActualUserMessages());

            DateTime now = DateTime.Now;
            DatabaseIO.StoreUserMessage(Message("1", now.AddHours(-1), now.AddHours(1), "draft", "0"));
            // This reuses the ID of the line before, and the expected result lists this text and
            // not "draft", so the later store replaces the earlier one.
            DatabaseIO.StoreUserMessage(Message("1", now.AddHours(-1), now.AddHours(1), "Don't miss the update", "0"));
            // Its window ended an hour ago, so it is never due.
            DatabaseIO.StoreUserMessage(Message("2", now.AddHours(-3), now.AddHours(-2), "expired", "0"));
            // An ID with a quote is stored escaped and marked shown by parameter.
            DatabaseIO.StoreUserMessage(Message("3'a", now.AddHours(-1), now.AddHours(1), "scheduled, due", "60"));
            // Its schedule is now with a 60-minute duration, so it falls due an hour from now and
            // is left out; 3'a, scheduled two hours ago, has been due for an hour.
            DatabaseIO.StoreUserMessage(Message("4", now.AddHours(-1), now.AddHours(1), "scheduled, later", "60"));
            DatabaseIO.StoreUserMessage(Message("5", now.AddHours(-1), now.AddHours(1), "scheduled by day, due", "60"));
            // A schedule is a UTC time, with or without the day prefix; the notice is due its duration (minutes) after it.
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + database))
            {
                connection.Open();
                foreach (KeyValuePair<string, DateTime> schedule in new Dictionary<string, DateTime> { { "3'a", DateTime.UtcNow.AddHours(-2) }, { "4", DateTime.UtcNow }, { "5", DateTime.UtcNow.AddHours(-2) } })
                {
                    SQLiteCommand command = new SQLiteCommand("UPDATE UserMessages SET Schedule = @schedule WHERE ID = @id", connection);
                    command.Parameters.AddWithValue("@schedule", (schedule.Key == "5" ? "day:" : "") + schedule.Value.ToString("yyyy-MM-dd HH:mm:ss"));
                    command.Parameters.AddWithValue("@id", schedule.Key);
                    // One row per ID shows each notice was stored once under its literal ID, quote
                    // included.
                    Assert.Equal(1, command.ExecuteNonQuery());
                }
            }

            List<UserNotification> due = DatabaseIO.GetActualUserMessages();
            Assert.Equal(new[] { "Don't miss the update", "scheduled by day, due", "scheduled, due" }, due.Select(n => n.Message).OrderBy(m => m).ToArray());
            UserNotification notice = due.First(n => n.CustomParameter1 == "1");
            Assert.Equal(UserNotification.MessageType.Database, notice.MsgType);
            // The expected value lists the ID, buttons, type, style and shown fields that Message
            // sets, in that order, each ending in a semicolon, with the empty last field adding
            // nothing.
            Assert.Equal("1;OK;info;plain;0;", notice.CustomParameter2);
            // Each notice is handed out once.
            Assert.Empty(DatabaseIO.GetActualUserMessages());
        }

        [Fact]
        public void TheStructureOfAFileThatIsNoDatabaseIsEmpty()
        {
            string file = Path.Combine(Directory.GetParent(fixture.Info.DataPath).FullName, "broken.sqlite");
            File.WriteAllText(file, "this is not a database, but long enough to be read as its header page");
            Assert.Equal(string.Empty, DatabaseIO.BuildDBStructure(file));
        }

        [Fact]
        public void TheServerWrittenToTheEnginesDatabaseIsReadBack()
        {
            // SyncInfo's start rebuilds the database in the config folder; GUIInterface names it there.
            string database = fixture.Info.IniData.ConfigPath + "\\SNData.db";
            Assert.True(File.Exists(database));
            // The rebuilt database holds no server yet.
            Assert.Equal(string.Empty, DatabaseIO.GetServerFromDatabase(database, fixture.Info.InfoLog));

            DatabaseIO.SetServerInDatabase(database, "relay.example.org", "4000", fixture.Info.InfoLog);
            Assert.Equal("relay.example.org", DatabaseIO.GetServerFromDatabase(database, fixture.Info.InfoLog));
            // The second write replaces the first; the port is not read back here.
            DatabaseIO.SetServerInDatabase(database, "other.example.org", "default", fixture.Info.InfoLog);
            Assert.Equal("other.example.org", DatabaseIO.GetServerFromDatabase(database, fixture.Info.InfoLog));
        }
    }
}
