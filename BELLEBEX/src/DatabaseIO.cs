/*
 * Reads and writes SQLite database files through System.Data.SQLite. One set of methods works on a
 * SyncronizerData.sqlite file in the parent folder of SyncInfo.Instance.DataPath: StoreUserMessage
 * writes notification rows there, GetActualUserMessages reads them back and marks the ones it
 * returns, and StoreUpdateMessageShown records update versions. Other methods take a database path
 * and read or write server and port settings, run a start counter that triggers a checksum command
 * and a vacuum, list tables with record counts, or collect network statistics. Each method that
 * takes no connection opens its own pooled connection for that call, and all SQL text comes from
 * DBRequestStrings. Database errors are mostly caught and logged, so callers get an empty or
 * partial result rather than an exception.
 */
using System;
using System.Collections.Generic;

using System.IO;
using BELVITOR;
using BELDADEX;
using System.Data.Common;
using System.Data;
using System.Data.SQLite;
using System.Collections;

using System.Windows.Forms;
using BELLEBEX;

namespace BELLEBEX
{
    /// <summary>
    /// This Class will handle the Necessary Database Calls that are required for the application ran.
    /// </summary>
    public static class DatabaseIO
    {
        /// <summary>
        /// Prepares a value for a single-quoted SQL literal by doubling every single quote, so it's
        /// becomes it''s; a null value becomes an empty string instead of throwing.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the stored notifications whose time window and schedule allow them to be shown
        /// now, and marks each returned row in the database with the DBRequestStrings.s3 command.
        /// The result is empty when the file is missing, when the s1 count is zero, or when an
        /// error happens before any row is read.
        /// </summary>
        public static List<UserNotification> GetActualUserMessages()
        {
            List<UserNotification> storylist = new List<UserNotification>();

            // The database sits one folder above DataPath; the array holds only that folder, so
            // the loop below runs once.
            string fullSyncFolder = Directory.GetParent(SyncInfo.Instance.DataPath).ToString();
            string[] sqlitepathes = new string[] { fullSyncFolder };

            foreach (string s in sqlitepathes)
            {
                string databasePath = s + @"\SyncronizerData.sqlite";
                string conString = string.Empty;
                SQLiteConnection conn = null;
                SQLiteCommand command = null;

                // A missing file is only logged and yields the empty list, so nothing is created
                // here, unlike the store methods.
                if (File.Exists(databasePath))
                    conString = @"Data Source=" + databasePath + ";Pooling=true;FailIfMissing=false";
                else
                {
                    SyncInfo.Instance.InfoLog.Write("Concat not find sqliat file: " + databasePath, true);
                    return storylist;
                }

                try
                {
                    conn = new SQLiteConnection(conString);
                    conn.Open();
                    command = new SQLiteCommand();
                    command.Connection = conn;

                    // The s1 query returns a count; zero means there is nothing to read, and the
                    // empty list is returned.
                    command.CommandText = DBRequestStrings.s1;
                    if (Convert.ToInt32(command.ExecuteScalar()) == 0)
                        return storylist;

                    command.CommandText = DBRequestStrings.s2;

                    // Column layout used below: 1 ID, 2 window start, 3 window end, 4 delay in
                    // minutes, 5 message text, 6 to 10 button data, 11 schedule.
                    SQLiteDataReader reader = command.ExecuteReader();

                    while (reader.Read())
                    {
                        #region Read Table Rows

                        int rows = 0;
                        if (reader.HasRows)
                        {
                            DateTime fromTime = DateTime.MaxValue;
                            DateTime toTime = DateTime.MinValue;
                            int fromDays = 0;
                            int toDays = 0;

                            bool execute = false;
                            long ID = 0;
                            string schedule = "";
                            // An ID that fails to convert is kept as 0, and the row is still
                            // processed.
                            try { ID = Convert.ToInt32(reader[1]); }
                            catch { ID = 0; }

                            // An empty schedule means the row is shown as soon as its window is
                            // open.
                            try { schedule = reader[11].ToString(); }
                            catch { schedule = ""; }

                            // A 14-character start and end are read as exact timestamps; values of
                            // one to three characters are read as day counts compared with the
                            // license days left; any other shape leaves execute false and the row
                            // is skipped.
                            if (reader[2].ToString().Length == 14 && reader[3].ToString().Length == 14)
                            {
                                // Text Value with exact date
                                fromTime = DateIO.ConvertStringtoDate2(reader[2].ToString());
                                toTime = DateIO.ConvertStringtoDate2(reader[3].ToString());
                                // Both bounds are strict, so a row is not shown at the exact start
                                // or end moment.
                                if (fromTime < DateTime.Now && DateTime.Now < toTime)
                                {
                                    // With no schedule the row is shown at once; with a schedule,
                                    // column 4 must be non-empty, and an empty column 4 skips the
                                    // row.
                                    if (schedule == "")
                                    {
                                        execute = true;
                                        rows = 1;
                                    }
                                    else if (reader[4].ToString() != "")
                                    {
                                        DateTime scheduletime = DateIO.ConvertStringtoDate1(schedule.Replace("day:", string.Empty));

                                        // After removing the "day:" prefix, the schedule text is
                                        // parsed, its ticks are taken as UTC and converted to
                                        // local time, and the column 4 minutes are added; a row
                                        // scheduled 90 minutes ago with a delay of 60 is shown,
                                        // while one with a delay of 120 waits.
                                        DateTime systemTime = DateTime.Parse(schedule.Replace("day:", string.Empty));
                                        systemTime = new DateTime(systemTime.Ticks, DateTimeKind.Utc);
                                        scheduletime = systemTime.ToLocalTime();

                                        int duration = Convert.ToInt32(reader[4]);
                                        DateTime executeTime = scheduletime.AddMinutes(duration);

                                        if (executeTime <= DateTime.Now)
                                        {
                                            execute = true;
                                            rows = 2;
                                        }
                                        else
                                        {
                                            rows = 3;
                                        }
                                    }
                                    else
                                    {
                                        rows = 4;
                                    }
                                }
                                else
                                {
                                    rows = 5;
                                }
                            }
                            else if (reader[2].ToString().Length < 4 && reader[3].ToString().Length < 4 &&
                                    reader[2].ToString().Length > 0 && reader[3].ToString().Length > 0)
                            {
                                fromDays = Convert.ToInt32(reader[2]);
                                toDays = Convert.ToInt32(reader[3]);
                                // For example, a range of 0 to 30 with 12 license days left opens
                                // the window; 31 days left does not, and the row is skipped.
                                int p = SyncInfo.Instance.LicenseInfo.DaysLeft();
                                // Numeric value with License days
                                if (fromDays <= p && p <= toDays)
                                {
                                    if (schedule == "")
                                    {
                                        execute = true;
                                        rows = 1;
                                    }
                                    else if (reader[4].ToString() != "")
                                    {
                                        DateTime scheduletime = DateIO.ConvertStringtoDate1(schedule.Replace("day:", string.Empty));

                                        DateTime systemTime = DateTime.Parse(schedule.Replace("day:", string.Empty));
                                        systemTime = new DateTime(systemTime.Ticks, DateTimeKind.Utc);
                                        scheduletime = systemTime.ToLocalTime();

                                        int duration = Convert.ToInt32(reader[4]);
                                        DateTime executeTime = scheduletime.AddMinutes(duration);

                                        if (executeTime <= DateTime.Now)
                                        {
                                            execute = true;
                                            rows = 2;
                                        }
                                        else
                                        {
                                            rows = 3;
                                        }
                                    }
                                    else
                                    {
                                        rows = 4;
                                    }
                                }
                                else
                                {
                                    rows = 5;
                                }
                            }

                            // Only rows that passed both checks become notifications and are
                            // marked in the database.
                            if (execute)
                            {
                                // Parsing buttons
                                string buttons = ID.ToString() + ";" + reader[9].ToString() + ";" +
                                    reader[6].ToString() + ";" + reader[7].ToString() + ";" + reader[8].ToString()
                                    + ";" + reader[10].ToString();
                                // The button text packs the ID and columns 9, 6, 7, 8 and 10 into
                                // one semicolon-separated string, and the column 1 text is passed
                                // separately as the notification's key.
                                UserNotification story = new UserNotification(reader[5].ToString(),
                                    BELDADEX.UserNotification.NotificationButtons.DoNothingDoNotShowAgain,
                                    BELDADEX.UserNotification.MessageType.Database, false, 0, System.Drawing.Color.Black, reader[1].ToString(), buttons, false, false);

                                // List.Contains uses UserNotification's equality, so a row equal
                                // to one already collected is not added again, yet it is still
                                // marked below.
                                if (!storylist.Contains(story))
                                    storylist.Add(story);

                                // The mark runs on the same connection while the reader is still
                                // open, and the ID is passed as the @ID parameter rather than
                                // joined into the text.
                                SQLiteCommand updatecommand = new SQLiteCommand(conn);
                                updatecommand.CommandText = DBRequestStrings.s3;
                                updatecommand.Parameters.AddWithValue("@ID", reader[1].ToString());
                                updatecommand.ExecuteNonQuery();
                            }
                        }

                        #endregion
                    }
                    reader.Close();

                    if (command != null)
                        command.Dispose();
                    // Returning from inside the try still runs the finally block, which closes the
                    // connection.
                    return storylist;
                }
                catch (Exception e)
                {
                    // Rows collected before the failure are returned together with the logged
                    // error.
                    SyncInfo.Instance.InfoLog.Write(DBRequestStrings.s5 + e.ToString(), true);
                    return storylist;
                }
                finally
                {
                    if (conn != null)
                        conn.Close();
                }
            }

            return storylist;
        }

        /// <summary>
        /// Inserts a notification into the SyncronizerData.sqlite file, or updates it when its ID
        /// is already stored. The Hashtable must hold every key read below; a missing key gives a
        /// null value whose ToString throws, and that error is caught and logged with nothing
        /// written.
        /// </summary>
        public static void StoreUserMessage(Hashtable message)
        {
            string fullSyncFolder = Directory.GetParent(SyncInfo.Instance.DataPath).ToString();
            string[] sqlitepathes = new string[] { fullSyncFolder };

            foreach (string s in sqlitepathes)
            {
                string databasePath = s + @"\SyncronizerData.sqlite";
                string conString = string.Empty;
                SQLiteConnection conn = null;
                SQLiteCommand command = null;

                // A missing database is created by the open below (FailIfMissing=false).
                if (!File.Exists(databasePath))
                    SyncInfo.Instance.InfoLog.Write(DBRequestStrings.s6 + databasePath, true);
                conString = @"Data Source=" + databasePath + ";Pooling=true;FailIfMissing=false";

                try
                {
                    conn = new SQLiteConnection(conString);
                    conn.Open();
                    command = new SQLiteCommand();
                    command.Connection = conn;

                    // As in GetActualUserMessages, s1 returns a count; when it is zero, s7 runs
                    // first so that the lookup and write below have something to work on.
                    command.CommandText = DBRequestStrings.s1;
                    if (Convert.ToInt32(command.ExecuteScalar()) == 0)
                    {
                        command.CommandText = DBRequestStrings.s7;
                        command.ExecuteNonQuery();
                    }
                    // Check Of the user Message was already shown
                    command.CommandText = DBRequestStrings.s8 + EscapeSqlValue(message[BELDADEX.DBConstants.ID].ToString()) + DBRequestStrings.s4;
                    // A null scalar from the ID lookup chooses the insert; any returned value
                    // chooses the update.
                    if (command.ExecuteScalar() == null)
                    {
                        // The insert lists ID, Start, End, Message, Duration, Type, Style, Shown,
                        // Buttons and Inients in that order, separated by s10 and closed by s11,
                        // each value escaped.
                        command.CommandText = DBRequestStrings.s9 + EscapeSqlValue(message[BELDADEX.DBConstants.ID].ToString()) + DBRequestStrings.s10 + EscapeSqlValue(message[BELDADEX.DBConstants.Start].ToString()) + DBRequestStrings.s10 +
                            EscapeSqlValue(message[BELDADEX.DBConstants.End].ToString()) + DBRequestStrings.s10 + EscapeSqlValue(message[BELDADEX.DBConstants.Message].ToString()) + DBRequestStrings.s10 + EscapeSqlValue(message[BELDADEX.DBConstants.Duration].ToString()) + DBRequestStrings.s10 +
                            EscapeSqlValue(message[BELDADEX.DBConstants.Type].ToString()) + DBRequestStrings.s10 + EscapeSqlValue(message[BELDADEX.DBConstants.Style].ToString()) + DBRequestStrings.s10 + EscapeSqlValue(message[BELDADEX.DBConstants.Shown].ToString()) + DBRequestStrings.s10 +
                            EscapeSqlValue(message[BELDADEX.DBConstants.Buttons].ToString()) + DBRequestStrings.s10 +
                            EscapeSqlValue(message[BELDADEX.DBConstants.Inients].ToString()) + DBRequestStrings.s11;
                        command.ExecuteNonQuery();
                    }
                    else
                    {
                        // The update writes the same nine fields between their own
                        // DBRequestStrings parts and puts the ID last, before s4, to select the
                        // row.
                        command.CommandText = DBRequestStrings.s12 + EscapeSqlValue(message[BELDADEX.DBConstants.Start].ToString()) + DBRequestStrings.s13 + EscapeSqlValue(message[BELDADEX.DBConstants.End].ToString()) + DBRequestStrings.s14 +
                            EscapeSqlValue(message[BELDADEX.DBConstants.Message].ToString()) + DBRequestStrings.s15 + EscapeSqlValue(message[BELDADEX.DBConstants.Duration].ToString()) + DBRequestStrings.s16 + EscapeSqlValue(message[BELDADEX.DBConstants.Type].ToString()) + DBRequestStrings.s17 +
                            EscapeSqlValue(message[BELDADEX.DBConstants.Style].ToString()) + DBRequestStrings.s18 + EscapeSqlValue(message[BELDADEX.DBConstants.Shown].ToString()) + DBRequestStrings.s19 +
                            EscapeSqlValue(message[BELDADEX.DBConstants.Buttons].ToString()) + DBRequestStrings.s76 + EscapeSqlValue(message[BELDADEX.DBConstants.Inients].ToString()) + DBRequestStrings.s20 +
                            EscapeSqlValue(message[BELDADEX.DBConstants.ID].ToString()) + DBRequestStrings.s4;
                        command.ExecuteNonQuery();
                    }
                    if (command != null)
                        command.Dispose();
                }
                catch (Exception e) { SyncInfo.Instance.InfoLog.Write(DBRequestStrings.s5 + e.ToString(), true); }
                finally { if (conn != null) conn.Close(); }
            }
        }

        /// <summary>
        /// Records that the message for the given update version was shown: it inserts a row for a
        /// version not yet stored or runs the s27 command for one that is. A missing database file
        /// is logged and then created by the open.
        /// </summary>
        public static void StoreUpdateMessageShown(Version updateVersion)
        {
            string fullSyncFolder = Directory.GetParent(SyncInfo.Instance.DataPath).ToString();
            string[] sqlitepathes = new string[] { fullSyncFolder };

            foreach (string s in sqlitepathes)
            {
                string databasePath = s + @"\SyncronizerData.sqlite";
                string conString = string.Empty;
                SQLiteConnection conn = null;
                SQLiteCommand command = null;

                // A missing database is created by the open below (FailIfMissing=false).
                if (!File.Exists(databasePath))
                    SyncInfo.Instance.InfoLog.Write(DBRequestStrings.s21 + databasePath, true);
                conString = @"Data Source=" + databasePath + ";Pooling=true;FailIfMissing=false";

                try
                {
                    conn = new SQLiteConnection(conString);
                    conn.Open();
                    command = new SQLiteCommand();
                    command.Connection = conn;

                    // Check if Exists
                    command.CommandText = DBRequestStrings.s22;
                    if (command.Connection != null)
                        if (Convert.ToInt32(command.ExecuteScalar()) == 0)
                        {
                            // When the s22 count is zero, s23 runs once before the version lookup.
                            command.CommandText = DBRequestStrings.s23;
                            command.ExecuteNonQuery();
                        }

                    // The version text is placed straight into the SQL; a null updateVersion
                    // throws here, and the error is caught and logged.
                    command.CommandText = DBRequestStrings.s24 + updateVersion.ToString() + DBRequestStrings.s4;
                    if (command.ExecuteScalar() == null)
                    {
                        command.CommandText = DBRequestStrings.s25 + updateVersion.ToString() + DBRequestStrings.s26;
                        command.ExecuteNonQuery();
                    }
                    else
                    {
                        command.CommandText = DBRequestStrings.s27 + updateVersion.ToString() + DBRequestStrings.s4;
                        command.ExecuteNonQuery();
                    }

                    if (command != null)
                        command.Dispose();
                }
                catch (Exception e) { SyncInfo.Instance.InfoLog.Write(DBRequestStrings.s5 + e.ToString(), true); }
                finally { if (conn != null) conn.Close(); }
            }
        }


        /// <summary>
        /// This Function creates a String of Databaseobject Names and their Record counts.
        /// </summary>
        /// <param name="translationPath">The translation Path.</param>
        /// <returns>Formatted String with Name and the Count of Records</returns>
        public static string BuildDBStructure(string translationPath)
        {
            string tableNames = string.Empty;

            string[] sqlitepathes = new string[] { translationPath };

            foreach (string s in sqlitepathes)
            {

            // Unlike the other methods, the path given is the database file itself, and a missing
            // file returns an empty string.
            string databasePath = s;
            string conString = string.Empty;
            SQLiteConnection conn = null;
            DataSet ds = null;
            SQLiteDataAdapter da = null;
            SQLiteCommand command = null;

            if (File.Exists(databasePath))
                conString = @"Data Source=" + databasePath + ";Pooling=true;FailIfMissing=false";
            else
                return string.Empty;

            try
            {
                conn = new SQLiteConnection(conString);
                conn.Open();
                ds = new DataSet();
                da = new SQLiteDataAdapter();
                command = new SQLiteCommand();
                command.Connection = conn;
                command.CommandText = DBRequestStrings.s28;
                da.SelectCommand = command;
                // The s28 query fills the DataSet; its first table gives one object name per row
                // in column 0.
                da.Fill(ds);
                command.Dispose();
                // The connection is closed before the counts are taken, because the counts come
                // from OLProcessor rather than from this connection.
                if (conn != null)
                    conn.Close();
                DataTable dt = null;

                // if there are tables available -> get objectname + count and store it in tableNames
                if (ds.Tables.Count > 0)
                {
                    dt = ds.Tables[0];
                    foreach (DataRow dr in dt.Rows)
                    {
                        string objectname = dr.ItemArray.GetValue(0).ToString();
                        // Each name is passed to GetDBTableRecordCount, and the text grows as
                        // name, s29, count, s30 for every row, in the row order of the query.
                        int objectcount = SyncInfo.Instance.OLProcessor.GetDBTableRecordCount(objectname);
                        tableNames = tableNames + objectname + DBRequestStrings.s29 + objectcount.ToString() + DBRequestStrings.s30;
                    }
                }
            }

            catch (Exception e)
            {
                // A failure keeps the text built so far, so a partial list can be returned.
                SyncInfo.Instance.InfoLog.Write(DBRequestStrings.s31 + e.ToString(), true);
            }
            finally
            {
                // The command in s32 runs whenever a connection object was created, even after a
                // read error, and reopens the connection because it was closed above.
                if (conn != null)
                {
                    // A database that cannot be opened or vacuumed is logged like the reading above.
                    try
                    {
                        //Build a command to execute a vacuum
                        command = new SQLiteCommand();
                        command.Connection = conn;
                        command.CommandText = DBRequestStrings.s32;
                        // Open the connection if it is not already open
                        if (conn.State != ConnectionState.Open) conn.Open();
                        command.ExecuteNonQuery();
                        // dispose the command
                        command.Dispose();
                        if (conn != null)
                            conn.Close();
                    }
                    catch (Exception e) { SyncInfo.Instance.InfoLog.Write(DBRequestStrings.s31 + e.ToString(), true); }
                }
            }
            }
            return tableNames;
        }

        /// <summary>
        /// Runs the s34 command once on a connection the caller has already opened and leaves that
        /// connection open. RebuildSQLiteDatabase calls it on every fifth start and on a reset; a
        /// failure is logged and not passed on.
        /// </summary>
        public static void UpdateWrongFileVersion(SQLiteConnection conn, LogIO log)
        {
            log.WriteTrace(DBRequestStrings.s33, false);
            SQLiteCommand dbcommand = null;

            // calculate the checksum and detect possible manipulations in the database
            try
            {
                dbcommand = new SQLiteCommand();
                dbcommand.Connection = conn;
                dbcommand.CommandText = DBRequestStrings.s34;
                dbcommand.ExecuteNonQuery();

                if (dbcommand != null)
                    dbcommand.Dispose();
            }
            catch (Exception e)
            {
                log.Write(DBRequestStrings.s35 + e.ToString(), true);
            }
        }

        /// <summary>
        /// Returns the text in the third column of the first row from the s36 query, or an empty
        /// string when the file is missing, no row exists, the row has fewer than three columns, or
        /// the read fails.
        /// </summary>
        public static string GetServerFromDatabase(string databasePath, LogIO log)
        {
            string retval = string.Empty;

            string conString = string.Empty;
            SQLiteConnection conn = null;
            SQLiteCommand command = null;

            if (File.Exists(databasePath))
                conString = @"Data Source=" + databasePath + ";Pooling=true;FailIfMissing=false";
            else
                return retval;

            try
            {
                conn = new SQLiteConnection(conString);
                conn.Open();
                command = new SQLiteCommand();
                command.Connection = conn;
                command.CommandText = DBRequestStrings.s36;

                SQLiteDataReader rdr = command.ExecuteReader(CommandBehavior.SingleResult);

                // The value is taken from the first row; with no row the result stays empty.
                if (rdr.Read() && rdr.FieldCount > 2)
                {
                    retval = rdr[2].ToString();
                }

                if (rdr != null)
                    rdr.Close();

                if (command != null)
                    command.Dispose();
            }
            catch (Exception e)
            {
                // On failure the empty string is still returned after logging.
                log.Write(DBRequestStrings.s37 + e.ToString(), true);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }

            return retval;
        }

        /// <summary>
        /// Writes server settings when the server differs from the stored one, then writes the
        /// port, in a database file that must already exist. Each setting follows the same pattern:
        /// an s38-based command is run first, and when it changes no rows, a matching command
        /// ending in s41 runs with the same value, so a missing setting is added and an existing
        /// one is changed.
        /// </summary>
        public static void SetServerInDatabase(string databasePath, string server, string port, LogIO log)
        {
            int rows = 0;
            string conString = string.Empty;
            SQLiteConnection conn = null;
            SQLiteCommand command = null;

            if (File.Exists(databasePath))
                conString = @"Data Source=" + databasePath + ";Pooling=true;FailIfMissing=false";
            else
                return;
            try
            {
                conn = new SQLiteConnection(conString);
                conn.Open();
                command = new SQLiteCommand();
                command.Connection = conn;
                command.CommandText = DBRequestStrings.s36;

                SQLiteDataReader rdr = command.ExecuteReader(CommandBehavior.SingleResult);

                string retVal = string.Empty;
                // The current server is read the same way as in GetServerFromDatabase.
                if (rdr.Read() && rdr.FieldCount > 2)
                    retVal = rdr[2].ToString();

                if (rdr != null)
                    rdr.Close();

                // The comparison ignores case and outer spaces, so a stored "Host" and a new "
                // host " count as equal and no server setting is written.
                if (retVal.ToLower().Trim() != server.ToLower().Trim())
                {
                    // The first two settings are written for any changed server, the default
                    // included.
                    command.CommandText = DBRequestStrings.s38 + EscapeSqlValue(server) + DBRequestStrings.s39;
                    rows = command.ExecuteNonQuery();
                    if (rows == 0)
                    {
                        command.CommandText = DBRequestStrings.s40 + EscapeSqlValue(server) + DBRequestStrings.s41;
                        rows = command.ExecuteNonQuery();
                    }

                    command.CommandText = DBRequestStrings.s38 + EscapeSqlValue(server) + DBRequestStrings.s42;
                    rows = command.ExecuteNonQuery();
                    if (rows == 0)
                    {
                        command.CommandText = DBRequestStrings.s43 + EscapeSqlValue(server) + DBRequestStrings.s41;
                        rows = command.ExecuteNonQuery();
                    }

                    // When the new server equals DBRequestStrings.Default after lowercasing and
                    // trimming, only the two settings above change; otherwise three more are
                    // written along with the fixed commands s50 to s55.
                    if (server.ToLower().Trim() != DBRequestStrings.Default)
                    {
                        command.CommandText = DBRequestStrings.s38 + EscapeSqlValue(server) + DBRequestStrings.s44;
                        rows = command.ExecuteNonQuery();
                        if (rows == 0)
                        {
                            command.CommandText = DBRequestStrings.s45 + EscapeSqlValue(server) + DBRequestStrings.s41;
                            rows = command.ExecuteNonQuery();
                        }

                        command.CommandText = DBRequestStrings.s38 + EscapeSqlValue(server) + DBRequestStrings.s46;
                        rows = command.ExecuteNonQuery();
                        if (rows == 0)
                        {
                            command.CommandText = DBRequestStrings.s47 + EscapeSqlValue(server) + DBRequestStrings.s41;
                            rows = command.ExecuteNonQuery();
                        }

                        command.CommandText = DBRequestStrings.s38 + EscapeSqlValue(server) + DBRequestStrings.s48;
                        rows = command.ExecuteNonQuery();
                        if (rows == 0)
                        {
                            command.CommandText = DBRequestStrings.s49 + EscapeSqlValue(server) + DBRequestStrings.s41;
                            rows = command.ExecuteNonQuery();
                        }

                        
                        // have to update the attachment url's too
                        command.CommandText = DBRequestStrings.s50;
                        rows = command.ExecuteNonQuery();
                        if (rows == 0)
                        {
                            command.CommandText = DBRequestStrings.s51;
                            rows = command.ExecuteNonQuery();
                        }

                        command.CommandText = DBRequestStrings.s52;
                        rows = command.ExecuteNonQuery();
                        if (rows == 0)
                        {
                            command.CommandText = DBRequestStrings.s53;
                            rows = command.ExecuteNonQuery();
                        }

                        command.CommandText = DBRequestStrings.s54;
                        rows = command.ExecuteNonQuery();
                        if (rows == 0)
                        {
                            command.CommandText = DBRequestStrings.s55;
                            rows = command.ExecuteNonQuery();
                        }
                    }
                }

                // Update Store+Forward port
                if (port.Trim() != DBRequestStrings.Default)
                {
                    // The port is handled apart from the server check, so it is written even when
                    // the server is unchanged, unless its trimmed text equals the default.
                    command.CommandText = DBRequestStrings.s38 + EscapeSqlValue(port) + DBRequestStrings.s56;
                    rows = command.ExecuteNonQuery();
                    
                    if (rows == 0)
                    {
                        command.CommandText = DBRequestStrings.s57 + EscapeSqlValue(port) + DBRequestStrings.s41;
                        rows = command.ExecuteNonQuery();
                    }
                }

                if (command != null)
                    command.Dispose();
            }
            catch (Exception e)
            {
                log.Write(DBRequestStrings.s58 + e.ToString(), true);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
        }

        /// <summary>
        /// Runs the single s59 command on an existing database file; a missing file returns at once
        /// and errors are logged with s60.
        /// </summary>
        public static void DisableStoreAndForward(string databasePath, LogIO log)
        {
            string conString = string.Empty;
            SQLiteConnection conn = null;
            SQLiteCommand command = null;

            if (File.Exists(databasePath))
                conString = @"Data Source=" + databasePath + ";Pooling=true;FailIfMissing=false";
            else
                return;

            try
            {
                conn = new SQLiteConnection(conString);
                conn.Open();
                command = new SQLiteCommand();
                command.Connection = conn;
                command.CommandText = DBRequestStrings.s59;
                command.ExecuteNonQuery();

                if (command != null)
                    command.Dispose();
            }
            catch (Exception e)
            {
                log.Write(DBRequestStrings.s60 + e.ToString(), true);
            }
            finally
            {
                if (conn != null)
                    conn.Close();
            }
        }

        /// <summary>
        /// This Method will check and / or compact a database 
        /// </summary>
        /// <param name="databasePath">The database like to be compacted</param>
        public static void RebuildSQLiteDatabase(string databasePath, LogIO log, bool reset)
        {
            // The start counter kept in the database drives two actions: every fifth value runs
            // UpdateWrongFileVersion, and reaching 100 runs a vacuum and resets the counter; reset
            // forces both.
            bool executeVacuum = false;
            int count = 0;
            string conString = string.Empty;
            SQLiteConnection conn = null;
            SQLiteCommand command = null;

            // A missing database is created by the open (FailIfMissing=false), with its settings table.
            conString = @"Data Source=" + databasePath + ";Pooling=true;FailIfMissing=false";

            try
            {
                // create the connection to the database
                conn = new SQLiteConnection(conString);
                conn.Open();
                command = new SQLiteCommand();
                command.Connection = conn;
                // The s77 command runs first, before the counter lookup.
                command.CommandText = DBRequestStrings.s77;
                command.ExecuteNonQuery();

                #region check when the vacuum was executed the last time

                command.CommandText = DBRequestStrings.s61;
                // A null scalar means no counter row exists; s62 writes one and a vacuum runs on
                // this first pass.
                if (command.ExecuteScalar() == null)
                {
                    command.CommandText = DBRequestStrings.s62;
                    command.ExecuteNonQuery();
                    executeVacuum = true;
                }
                else
                {
                    SQLiteDataReader rdr = command.ExecuteReader(CommandBehavior.SingleResult);
                    if (rdr.Read())
                    {
                        if (rdr.HasRows)
                        {
                            // The counter is the third column of the row; text that does not parse
                            // throws and is logged with s65, leaving the counter unchanged.
                            count = Int32.Parse(rdr[2].ToString());
                            // increase the counter by 1 only if less than 100
                            if (count < 100)
                                count++;

                            // check every 5 starts the checksum and force during the 100er run
                            if ((count % 5 == 0) | reset)
                                UpdateWrongFileVersion(conn, log);

                            // execute vacuum if counter reachs 100 and reset counter
                            if ((count >= 100) | reset)
                            {
                                // For example, a stored 4 becomes 5 and triggers the checksum; a
                                // stored 99 becomes 100, triggers both, and is saved as 0; with
                                // reset, a stored 3 becomes 4, runs both, and is saved as 0.
                                count = 0;
                                executeVacuum = true;
                            }

                            if (rdr != null)
                                rdr.Close();

                            // The reader is closed before the same command object is reused to
                            // save the new counter.
                            command.CommandText = DBRequestStrings.s38 + count.ToString() + DBRequestStrings.s63;
                            command.ExecuteNonQuery();
                        }
                    }
                }

                #endregion


                #region execute VACUUM when NECESSARY

                // The vacuum runs after the counter is saved, both on the first pass and whenever
                // the counter reaches 100 or reset is set.
                if (executeVacuum)
                {
                    command.CommandText = DBRequestStrings.s64;
                    command.ExecuteNonQuery();
                }

                #endregion

                if (command != null)
                    command.Dispose();

                if (conn != null)
                    conn.Close();
            }
            catch (Exception e)
            { log.Write(DBRequestStrings.s65 + e.ToString(), true); }
            finally { if (conn != null) conn.Close(); }
        }

        /// <summary>
        /// Builds a table of connection and record figures from the live OL and FS networks and
        /// from the SyncronizerData.sqlite file. With SyncInfo.Instance or either network list
        /// null, an empty table is returned.
        /// </summary>
        public static Hashtable GetStatistics()
        {
            Hashtable retval = new Hashtable();

            if (SyncInfo.Instance != null &&
                SyncInfo.Instance.OLNetworks != null &&
                SyncInfo.Instance.FSNetworks != null)
            {
                string fullSyncFolder = Directory.GetParent(SyncInfo.Instance.DataPath).ToString();
                string[] sqlitepathes = new string[] { fullSyncFolder };

                foreach (string s in sqlitepathes)
                {

                string databasePath = s + @"\SyncronizerData.sqlite";
                string conString = string.Empty;
                SQLiteConnection conn = null;
                SQLiteCommand command = null;

                int olconnectios = 0;
                int fsconnections = 0;
                long onlinescan = 0;
                long localscan = 0;
                int privateFolders = 0;
                int olotherFolders = 0;
                int databaserecords = 0;
                int databaseproductrecords = 0;
                // Peers are keyed by PeerID across both network kinds, so a peer seen in several
                // networks counts once and keeps the first name found.
                Hashtable connectedpeers = new Hashtable();

                #region get Number of active OL Connections

                foreach (OLNetwork n in SyncInfo.Instance.OLNetworks)
                {
                    if (n.Status == NetworkStatus.Connected)
                    {
                        olconnectios += 1;
                        foreach (SNNetworkPeer peer in n.Peers)
                        {
                            if (!connectedpeers.ContainsKey(peer.PeerID))
                                connectedpeers.Add(peer.PeerID, peer.PeerName);
                        }

                        if (n.PrivateFolders != null && n.PrivateFolders.Count > 0)
                        {
                            privateFolders += n.PrivateFolders.Count;
                            foreach (OLFolder fil in n.PrivateFolders)
                            {
                                // A folder whose capacity cannot be read adds nothing and does not
                                // stop the count.
                                try { olotherFolders += SyncInfo.Instance.OLProcessor.GetFolderCapacityByFolderId(fil.FolderID); }
                                catch { }
                            }
                        }

                        // The out argument replaces onlinescan on each call, so it holds the value
                        // from the last connected network with a sharing path.
                        if (!string.IsNullOrEmpty(n.FileSharingPath))
                            olotherFolders += n.GetFilesCountInSpace(out onlinescan);
                    }
                }

                #endregion

                #region get number of active FS connections

                // FS networks add only their connection count and their peers.
                foreach (FSNetwork n in SyncInfo.Instance.FSNetworks)
                {
                    if (n.Status == NetworkStatus.Connected)
                    {
                        fsconnections += 1;
                        foreach (SNNetworkPeer peer in n.Peers)
                        {
                            if (!connectedpeers.ContainsKey(peer.PeerID))
                                connectedpeers.Add(peer.PeerID, peer.PeerName);
                        }
                    }
                }

                #endregion

                // These six entries are added before the file check, so a missing database still
                // returns them.
                retval.Add(DBRequestStrings.s66, fsconnections);
                retval.Add(DBRequestStrings.s67, olconnectios);
                retval.Add(DBRequestStrings.s68, olconnectios + fsconnections);
                retval.Add(DBRequestStrings.s69, privateFolders);
                retval.Add(DBRequestStrings.s70, olotherFolders);
                retval.Add(DBRequestStrings.s71, connectedpeers.Count);

                if (File.Exists(databasePath))
                    conString = @"Data Source=" + databasePath + ";Pooling=true;FailIfMissing=false";
                else
                    return retval;
                try
                {
                    conn = new SQLiteConnection(conString);
                    conn.Open();
                    command = new SQLiteCommand();
                    command.Connection = conn;

                    command.CommandText = DBRequestStrings.s72;
                    SQLiteDataReader reader = command.ExecuteReader();

                    // Each row replaces the record count, so the first column of the last row is
                    // kept.
                    while (reader.Read())
                    {
                        if (reader[0] != null)
                            databaserecords = int.Parse(reader[0].ToString());
                    }
                    reader.Close();

                    command.CommandText = DBRequestStrings.s73;
                    // The s73 values are summed over all rows; if that query fails, localscan is
                    // set to Int32.MaxValue.
                    try
                    {
                        reader = command.ExecuteReader();

                        while (reader.Read())
                        {
                            if (reader[0] != null)
                                localscan += long.Parse(reader[0].ToString());
                        }

                    }
                    catch { localscan = Int32.MaxValue; }
                    reader.Close();
                    if (command != null)
                        command.Dispose();
                    
                }
                catch (Exception) { }
                finally { if (conn != null) conn.Close(); }

                // The OL folder figure is subtracted when the result stays non-negative: 120
                // records and 20 folders give 100, while 10 records and 20 folders give 10.
                retval.Add(DBRequestStrings.s74, databaserecords >= olotherFolders ? databaserecords - olotherFolders : databaserecords);
                // The same rule applies to the scan figures, so a local sum of 50 and an online
                // value of 80 report 50.
                retval.Add(DBRequestStrings.s75, localscan >= onlinescan ? localscan - onlinescan : localscan);
                }
            }
            return retval;
        }
    }
}
