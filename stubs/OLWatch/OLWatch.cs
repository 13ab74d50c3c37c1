// Stand-in for OLWatch, the Outlook watcher the program starts beside itself (SyncInfo.CheckIfOLWatchIsRunning), part
// of the Outlook host that the OLStandardLib stand-in replaces. Every two seconds it compares the items of the folders
// that have translation tables in that stand-in's data folder (OLSTANDARDLIB_DATA) with its journal of the pass
// before, and for each item created, changed, moved or deleted it writes a notification file (*.req, UTF-16) into
// the notification folder: the first argument, else <data>/notification. The first line is the message type
// (create, modify, move, delete), then key:value lines: entry_id, home_folder_id, network_id, row_id,
// parent_folder_id (a move's target folder), entry_type (the item's MessageClass) and, for the program's own item
// classes (IPM.Note.SN.*), special. <data>/OLWatch.state holds its process id and the time of its last pass; a
// <data>/OLWatch.validate file makes it rebuild its journal from the items as they are, without notifications.
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;

namespace OLWatch
{
    static class Program
    {
        static string data;
        static string notifications;
        static int written;

        static void Main(string[] args)
        {
            string folder = Environment.GetEnvironmentVariable("OLSTANDARDLIB_DATA");
            data = Path.GetFullPath(string.IsNullOrEmpty(folder)
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OLStandardLib")
                : folder);
            notifications = args.Length > 0 ? args[0] : Path.Combine(data, "notification");
            while (true)
            {
                try
                {
                    Pass();
                }
                catch (Exception e)
                {
                    Console.Error.WriteLine(e.Message);
                }
                Thread.Sleep(2000);
            }
        }

        /// <summary>An item seen in a network's folder: "network \t folder \t entry id \t stamp".</summary>
        static void Pass()
        {
            string journal = Path.Combine(data, "OLWatch.journal"), validate = Path.Combine(data, "OLWatch.validate");
            List<string[]> items = Items();
            if (File.Exists(journal) && !File.Exists(validate))
            {
                List<string[]> before = File.ReadAllLines(journal).Select(l => l.Split('\t')).ToList();
                foreach (string[] item in items)
                {
                    string[] old = before.FirstOrDefault(b => b[0] == item[0] && b[2] == item[2]);
                    if (old == null)
                        Notify("create", item, item[1]);
                    else if (old[1] != item[1])
                        Notify("move", item, old[1], "parent_folder_id:" + item[1]);
                    else if (old[3] != item[3])
                        Notify("modify", item, item[1]);
                }
                foreach (string[] old in before.Where(b => !items.Any(i => i[0] == b[0] && i[2] == b[2])))
                    Notify("delete", old, old[1]);
            }
            File.WriteAllLines(journal, items.Select(i => string.Join("\t", i)));
            File.Delete(validate);
            File.WriteAllLines(Path.Combine(data, "OLWatch.state"),
                new[] { Process.GetCurrentProcess().Id.ToString(), ((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds).ToString() });
        }

        /// <summary>The items of every folder that has a translation table ("network id_folder id").</summary>
        static List<string[]> Items()
        {
            List<string[]> items = new List<string[]>();
            foreach (string table in Query("SELECT name FROM sqlite_master WHERE type = 'table'"))
            {
                string network = table.Substring(0, table.LastIndexOf('_')), folder = table.Substring(table.LastIndexOf('_') + 1);
                string dir = FolderDir(folder);
                if (Directory.Exists(dir))
                    foreach (string file in Directory.GetFiles(dir, "*.msg"))
                        items.Add(new[] { network, folder, Path.GetFileNameWithoutExtension(file), File.GetLastWriteTimeUtc(file).Ticks + "/" + new FileInfo(file).Length });
            }
            return items;
        }

        static List<string> Query(string sql, params object[] values)
        {
            List<string> rows = new List<string>();
            string tables = Path.Combine(data, "ENTRIES.TT");
            if (!File.Exists(tables))
                return rows;
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + tables + ";Pooling=False;Read Only=True"))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                {
                    for (int i = 0; i < values.Length; i++)
                        command.Parameters.AddWithValue("@p" + i, values[i]);
                    using (SQLiteDataReader reader = command.ExecuteReader())
                        while (reader.Read())
                            rows.Add(Convert.ToString(reader.GetValue(0)));
                }
            }
            return rows;
        }

        /// <summary>A folder id is the hex of the folder's path below the data folder.</summary>
        static string FolderDir(string id)
        {
            byte[] bytes = new byte[id.Length / 2];
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = Convert.ToByte(id.Substring(i * 2, 2), 16);
            return Path.Combine(data, Encoding.UTF8.GetString(bytes).Replace('/', Path.DirectorySeparatorChar));
        }

        static void Notify(string type, string[] item, string homeFolder, params string[] more)
        {
            List<string> lines = new List<string> { type, "entry_id:" + item[2], "home_folder_id:" + homeFolder, "network_id:" + item[0] };
            string recordId = Query("SELECT RecordID FROM [" + item[0] + "_" + homeFolder + "] WHERE EntryID = @p0", item[2]).FirstOrDefault();
            if (!string.IsNullOrEmpty(recordId))
                lines.Add("row_id:" + recordId);
            lines.AddRange(more);
            string file = Path.Combine(FolderDir(item[1]), item[2] + ".msg");
            string itemClass = File.Exists(file) ? MessageClass(file) : string.Empty;
            if (itemClass.Length > 0)
                lines.Add("entry_type:" + itemClass);
            if (itemClass.StartsWith("IPM.Note.SN."))
                lines.Add("special:" + itemClass);
            Directory.CreateDirectory(notifications);
            string name = Path.Combine(notifications, DateTime.UtcNow.Ticks + "_" + (written++));
            File.WriteAllLines(name + ".tmp", lines, Encoding.Unicode);
            File.Move(name + ".tmp", name + ".req");
        }

        /// <summary>The "MessageClass: ..." line of the item's header.</summary>
        static string MessageClass(string file)
        {
            byte[] bytes = File.ReadAllBytes(file);
            int start = bytes.Length >= 8 && bytes[0] == 0xD0 && bytes[1] == 0xCF ? 8 : 0; // after the .msg signature
            foreach (string line in Encoding.UTF8.GetString(bytes, start, bytes.Length - start).Split('\n').TakeWhile(l => l.Trim().Length > 0))
                if (line.StartsWith("MessageClass:"))
                    return line.Substring(13).Trim();
            return string.Empty;
        }
    }
}
