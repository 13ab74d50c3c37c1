/*
 * Appends comma-separated log fields to a dated CSV file whose name is built from the current date
 * and the application name. The constructor cuts the folder down to its three newest CSV files,
 * then writes a header row. Each WriteEntry call opens the file, appends one field, and closes it
 * again, so no writer stays open between calls. When the file passes about one megabyte, it is
 * renamed with an "old_" prefix before the next write. If a file cannot be opened, writing falls
 * back to the same path with a suffix appended.
 */
using System;
using System.Collections.Generic;
using System.IO;


//**************************************************************************************************
/// <summary>
/// CSVファイル書込みクラス
/// </summary>
internal sealed class FileLogger
{
    /// <summary>CSVファイル管理</summary>
    private StreamWriter csvWriter;
    /// <summary>ログファイルの出力パス</summary>
    private string CsvPath = string.Empty;
    /// <summary>CSVヘッダ行</summary>
    private string headerLine = "datetime,app,process,thread,core,CPU,Load,Area";

    //**********************************************************************************************
    /// <summary>
    /// コンストラクタ
    /// </summary>
    /// <param name="CsvFolder">CSV出力フォルダ</param>
    /// <param name="appName">アプリケーション名</param>
    public FileLogger(string CsvFolder, string appName)
    {
        // The name starts with the current date, so a new file is used each day.
        string csvFile = DateTime.Now.ToString("yyyy-MM-dd") + StringResolver.LookupString(-1281765045) + appName + ".csv";
        // PruneOldLogs reads the CsvPath field, not its parameter, so at this point the field must
        // hold the folder rather than the full file path.
        CsvPath = CsvFolder;

        //CSV管理中のフォルダを整理
        PruneOldLogs(CsvFolder);

        // With no folder given, the file name alone is used as a relative path, which resolves
        // against the current directory.
        if ( string.IsNullOrEmpty(CsvFolder) )
        {
            CsvPath = csvFile;
        }
        else
        {
            CsvPath = CsvFolder + Path.DirectorySeparatorChar + csvFile;
        }

        // WriteLine adds a line break before and after the header, so each session's entries start
        // on a fresh row below it.
        try
        {
            //CSVファイルを開く
            csvWriter = new StreamWriter(CsvPath, true);

            //ヘッダ出力
            csvWriter.WriteLine(Environment.NewLine + headerLine);
        }
        catch (Exception)
        {
            //例外発生時変わりのファイルを開く
            try
            {
                //こっちのファイルを開く
                csvWriter = new StreamWriter(CsvPath + StringResolver.LookupString(-1281764708), true);
                // If this second open also fails, the exception is swallowed and the constructor
                // returns with no file written.
                csvWriter.WriteLine(Environment.NewLine + headerLine);
            }
            catch
            {
            }
        }
        finally
        {
            // csvWriter is still null here when both opens failed.
            if (csvWriter != null)
            {
                // The writer is closed at once; WriteEntry reopens the file for each entry.
                csvWriter.Close();
            }
        }
    }

    //**********************************************************************************************
    /// <summary>
    /// 古いCSVファイルの削除
    /// </summary>
    /// <param name="csvFolder">CSV出力フォルダ</param>
    public void PruneOldLogs(string csvFolder)
    {
        try
        {
            SortedList<DateTime, string> fileTimestampArr = new SortedList<DateTime, string>();

            // The do/while(false) runs its body exactly once.
            do
            {
                //(5).過去.csvファイルの検索
                string[] ForDeleteFolderPathFiles = Directory.GetFiles(CsvPath, "*.csv");

                if (ForDeleteFolderPathFiles != null)
                {
                    // Files are collected only when there are more than three. Otherwise the list
                    // stays empty, the delete count below is negative, and nothing is deleted.
                    if (ForDeleteFolderPathFiles.Length > 3)
                    {
                        foreach (string foundFile in ForDeleteFolderPathFiles)
                        {
                            DateTime fileTimestamp = File.GetLastWriteTime(foundFile);

                            // SortedList rejects duplicate keys. A file with the same last-write
                            // time as one already listed is moved forward one second at a time
                            // until its key is unique.
                            while (fileTimestampArr.ContainsKey(fileTimestamp))
                            {
                                fileTimestamp = fileTimestamp.AddSeconds(1);
                            }

                            fileTimestampArr.Add(fileTimestamp, foundFile);
                        }
                    }
                }


                //(4).3サイクル以上前のファイルを削除
                int DeleteCountFolderIndex = fileTimestampArr.Count - 3;
                // The oldest files are deleted first. For example, with 5 files the count is 5 - 3
                // = 2, so the two oldest are removed and three remain.
                for (int i = 0; i < DeleteCountFolderIndex; i++)
                {
                    // If a delete throws, the loop stops and the outer catch ignores the error.
                    // Files already deleted stay deleted.
                    File.Delete(fileTimestampArr.Values[0]);
                    fileTimestampArr.RemoveAt(0);
                }
            }
            while (false);
        }
        catch (Exception)
        {
            //何もしない
        }
    }


    //**********************************************************************************************
    /// <summary>
    /// csvファイルにロギング出力
    /// </summary>
    /// <param name="message">出力内容</param>
    /// <param name="forLog">先頭に日時を入れる場合true</param>
    public void WriteEntry(string message, bool forLog)
    {
        try
        {
            //設定したファイルサイズを超えた場合、過去ログをリネーム
            if (File.Exists(CsvPath))
            {
                FileInfo CsvFileInfo = new FileInfo(CsvPath);

                // 1MB足したらログローテション
                if (CsvFileInfo.Length > (1*1000*1024) )
                {
                    string oldFileName = Path.Combine(Path.GetDirectoryName(CsvPath),
                                       "old_" + DateTime.Now.ToString(StringResolver.LookupString(-1281764680))
                                       + StringResolver.LookupString(-1281765045) + Path.GetFileName(CsvPath));
                    File.Move(CsvPath, oldFileName);
                }
            }

            //ログファイルに追記
            csvWriter = new StreamWriter(CsvPath, true);

            // No line break is written in either branch, so each call adds one field to the
            // current row.
            if (forLog == true)
            {
                //先頭に日時を入れる
                string timestamp = StringResolver.LookupString(-1281764659) + DateTime.Now.ToShortDateString()+"," + DateTime.Now.ToLongTimeString()+"," + message;
                csvWriter.Write(timestamp);
                // The separating comma is added only when a message follows the date and time.
                if( string.IsNullOrEmpty(message) == false )
                {
                    csvWriter.Write(",");
                }
            }
            else
            {
                csvWriter.Write(message+",");
            }
            csvWriter.Flush();
        }
        catch (Exception)
        {
            //例外発生時は変わりのファイル書き込み
            csvWriter = new StreamWriter(CsvPath + StringResolver.LookupString(-1281764708), true);

            if (forLog == true)
            {
                //先頭に日時を入れる
                string timestamp = StringResolver.LookupString(-1281764659) + DateTime.Now.ToShortDateString() + "," + DateTime.Now.ToLongTimeString() + "," + message;
                csvWriter.Write(timestamp);
                if (string.IsNullOrEmpty(message) == false)
                {
                    csvWriter.Write(",");
                }
            }
            else
            {
                csvWriter.Write(message + ",");
            }
            csvWriter.Flush();
        }
        finally
        {
            csvWriter.Close();
        }
    }

    //**********************************************************************************************
    /// <summary>
    /// ログ出力パス取得
    /// </summary>
    /// <returns>ログ出力パス</returns>
    public string GetFilePath()
    {
        String logPath = CsvPath;
        return logPath;
    }

    //**********************************************************************************************
    /// <summary>
    /// ログ出力パスセット
    /// </summary>
    /// <param name="CsvPath">ログ出力パス</param>
    public void SetFilePath(string CsvPath)
    {
        // Later WriteEntry calls write to this path, but no header is written to it.
        this.CsvPath = CsvPath;
    }
}
