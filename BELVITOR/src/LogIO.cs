using System;
using System.Collections.Specialized;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections;
namespace BELVITOR
{
	public sealed class LogIO
	{
        public delegate void BufferLineAddedEventHandler(string newLine);
        private event BufferLineAddedEventHandler BufferLineAdded;
        #region variables
        /// <summary>
        /// NORMAL and VERBOSE are the trace levels under the names the sync engine's job steps use
        /// (a timing line where WriteTrace writes, an error where the level is not NONE).
        /// </summary>
        public enum LOGLEVELS { NONE, ERROR, TRACE, TRACECLONE, NORMAL = TRACE, VERBOSE = TRACECLONE }
        private StringCollection logBuffer;
        private static LogIO errorRefLog;
        private string logPath;
        private string logName;
        private string logNameForError;
        private string extensionName;
        /// <summary>
        /// cloneLogPath is static and is reassigned by each constructor, so all instances copy
        /// clones into the folder of the last one created.
        /// </summary>
        private static string cloneLogPath;
        private long logFileSize;
        public long overAllLogSize = 10;		//max. overall logsize
        private bool traceToBuffer;
        /// <summary>
        /// maxCloneFileDaysArch is static, so SetLogParams on any instance changes the retention
        /// used by all of them.
        /// </summary>
        public static int maxCloneFileDaysArch;     //max. days to store clone files
        public LOGLEVELS curLogLevel;
        public const int logBufferLength = 100;
        public const int logParts = 7;
        /// <summary>Labels of the ids in an activity/trace line: request or record id, the network id after
        /// the inner prefix, the parts joined by the internal separator.</summary>
        public const string SNPrefix = "SN#";
        public const string SNPrefixInner = "NET#";
        public const string SNSeperatorInternal = " | ";
        #endregion

        [DllImport("Kernel32.dll")]
        public static extern Int32 GetCurrentThreadId();
      

        #region Constructor
        public LogIO(string path, string name, string extension, int level, int logSize, int cloneFileDaysArch, int overAllLogSize, LogIO errorReferenceLog)
        {
            // errorRefLog is static, so every LogIO instance shares the reference log of the most
            // recently built instance, or the one last set through ErrorRefLog.
            errorRefLog = errorReferenceLog;
            logName = name;
            logNameForError = "OLDockProcessor";
            extensionName = extension;

            logPath = path;

            //Create the folder here if it does not exist.
            cloneLogPath = logPath + Path.DirectorySeparatorChar + "CloneLog";
            logBuffer = new StringCollection();

            if (!Directory.Exists(logPath))
            {
                FileIO.CreateDirectory(logPath);
            }
            if (!Directory.Exists(cloneLogPath))
            {
                FileIO.CreateDirectory(cloneLogPath);
            }
            SetLogParams(level, logSize, cloneFileDaysArch, overAllLogSize);
        }
        #endregion

       
        #region public methods
        #region SetLogParams
        public void SetLogParams
            (
            int level,
            int logfileSize,
            int cloneFileDaysArch,
            int overAll
            )
        {
            // The previous level is saved before the switch so a level change writes a visible
            // section header, while re-applying the same level writes only a trace line.
            LOGLEVELS lastLogLevel = curLogLevel;
            if (cloneFileDaysArch > 10)
                cloneFileDaysArch = 10;
            // The per-file cap shares the buffer length constant, so changing logBufferLength also
            // changes the largest allowed log file size (100 units).
            if (logfileSize > logBufferLength)
                logfileSize = logBufferLength;
            if (overAll > 200)             //max 200 MB
                overAll = 200;

            switch (level)
            {
                case 1:
                    curLogLevel = LOGLEVELS.ERROR;
                    break;
                case 2:
                    curLogLevel = LOGLEVELS.TRACE;
                    break;
                case 3:
                    curLogLevel = LOGLEVELS.TRACECLONE;
                    break;
                default:
                    curLogLevel = LOGLEVELS.NONE;
                    break;
            }

            // The sizes are scaled by 1024000 bytes per unit, not 1048576. The int cast wraps
            // above about 2097 units, and the caps above (100 and 200) stay below that limit.
            // The log file keeps its size limit at every level, as lines that Write logs still go
            // to it.
            logFileSize = (int)logfileSize * 1024000;
            // With level NONE, the clone retention of 0 days makes CheckFilesForRemoving delete
            // every file older than one full day.
            if (curLogLevel == LOGLEVELS.NONE)
            {
                maxCloneFileDaysArch = 0;
                overAllLogSize = 0;
            }
            else
            {
                maxCloneFileDaysArch = cloneFileDaysArch;
                overAllLogSize = (int)overAll * 1024000;
            }
            
            if (curLogLevel != LOGLEVELS.NONE)
            {
                if (lastLogLevel != curLogLevel)
                {
                    WriteTraceSection("*** Log level = " + (level).ToString());
                }
                else
                {
                    WriteTrace("Log level = " + (level).ToString(), false);
                }
            }
        }
        #endregion

        #region Write
        /// <summary>
        /// Write always logs to the own log regardless of level. An error also copies the line and
        /// the recent buffer into the shared error log, with blank lines around it, followed by the
        /// reference log's buffer.
        /// </summary>
        public void Write(string strLine, bool error)
        {
            wrtHlp_WriteError(strLine, logName, error);
            if (error == true)
            {
                wrtHlp_WriteError("", logNameForError, false);
                wrtHlp_WriteError(strLine, logNameForError, true);
                wrtHlp_WriteError("", logNameForError, false);
                // The buffer dump goes into the error log so the lines before the failure are kept
                // next to it.
                WriteBufferToLog();
                wrtHlp_WriteError("", logNameForError, false);
                if (errorRefLog != null)
                    errorRefLog.WriteBufferToLog();
            }
            if (traceToBuffer)
                WriteToBuffer(strLine + ";" + error.ToString());
        }
        /// <summary>A line that is no error.</summary>
        public void Write(string strLine)
        {
            Write(strLine, false);
        }
        #endregion

        #region Write Traces
        #region WriteTrace
        public void WriteTrace(string strLine, bool error)
        {
            if (curLogLevel == LOGLEVELS.TRACE || curLogLevel == LOGLEVELS.TRACECLONE)
            {
                wrtHlp_WriteError(strLine, logName, error);
            }
            if (traceToBuffer)
                WriteToBuffer(strLine);
        }
        /// <summary>A trace line that is no error.</summary>
        public void WriteTrace(string strLine)
        {
            WriteTrace(strLine, false);
        }
        #endregion
        #region WriteTraceSection
        public void WriteTraceSection(string strLine)
        {
            
            if (curLogLevel == LOGLEVELS.TRACE || curLogLevel == LOGLEVELS.TRACECLONE)
            {
                wrtHlp_WriteError(@"———————————————————————————————————————————————————————————————————", logName, false);
                wrtHlp_WriteError(strLine, logName, false);
            }
            if (traceToBuffer)
                WriteToBuffer(strLine);
        }
        #endregion
        #endregion

        #region WriteClone
        public void WriteClone(string strSourceFilePath, string strType)
        {
            lock (this)
            {
                if (curLogLevel == LOGLEVELS.TRACECLONE)
                {
                    string strFileName = Path.GetFileName(strSourceFilePath);
                    try
                    {
                        CreateCloneDirectory();
                        // If the source stays locked for the wait period, the clone is skipped and
                        // reported as an error rather than copied half-written.
                        if (!FileIO.WaitForUnlockRead(strSourceFilePath, 5))
                        {
                            Write("File clone error due " + strSourceFilePath, true);
                            return;
                        }
                        File.Copy(strSourceFilePath, cloneLogPath + @"\" + strFileName, true);
                        wrtHlp_WriteCloneError("Clone File " + strType + " : ", strFileName);
                    }
                    catch (Exception ex)
                    {
                        Write("File clone error due " + ex, true);
                    }
                }
            }
        }
        #endregion

        #region WriteCloneForced
        /// <summary>
        /// With forceClone false this falls back to the level-checked overload. Calling it
        /// re-enters lock(this), which works because Monitor locks are reentrant on the same
        /// thread.
        /// </summary>
        public void WriteClone(string strSourceFilePath, string strType, bool forceClone)
        {
            lock (this)
            {
                if (forceClone)
                {
                    string strFileName = Path.GetFileName(strSourceFilePath);
                    try
                    {
                        CreateCloneDirectory();
                        File.Copy(strSourceFilePath, cloneLogPath + @"\" + strFileName, true);
                        wrtHlp_WriteCloneError("Clone File " + strType + " : ", strFileName);
                    }
                    catch (Exception ex)
                    {
                        Write("File clone error due " + ex, true);
                    }
                }
                else
                {
                    WriteClone(strSourceFilePath, strType);
                }
            }
        }
        #endregion

        #region WriteToBuffer
        public void WriteToBuffer(string line)
        {
            object syncRoot = logBuffer.SyncRoot;
            System.Threading.Monitor.Enter(syncRoot);
            try
            {
                // The buffer is a ring of at most logBufferLength lines, and the oldest line is
                // dropped first.
                if (logBuffer.Count >= logBufferLength)
                    logBuffer.RemoveAt(0);
                line = System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.FFF") + line;
                logBuffer.Add(line);
                // Subscriber exceptions are swallowed so a failing viewer cannot break logging.
                // Handlers run while the buffer lock is held, so they must not block or wait on
                // another thread that logs.
                try
                {
                    if (BufferLineAdded != null)
                        BufferLineAdded(line);
                }
                catch
                {
                    //do nothing
                }
            }
            finally
            {
                System.Threading.Monitor.Exit(syncRoot);
            }
        }
        #endregion

        #region WriteBufferToLog
        public void WriteBufferToLog()
        {
            // The Count check is done outside the lock, so a line added at the same time may miss
            // the header but is still dumped.
            if (logBuffer.Count > 0)
            {
                wrtHlp_WriteError(logName + " ############################# Start Buffered log #############################", logNameForError, false);
                object syncRoot = logBuffer.SyncRoot;
                // lock(this) is taken before the buffer's lock, in the order WriteClone takes them,
                // so the two cannot wait on each other.
                System.Threading.Monitor.Enter(this);
                System.Threading.Monitor.Enter(syncRoot);
                try
                {
                    foreach (string bufferLine in logBuffer)
                    {
                        wrtHlp_WriteError(bufferLine, logNameForError, false);
                    }
                }
                finally
                {
                    System.Threading.Monitor.Exit(syncRoot);
                    System.Threading.Monitor.Exit(this);
                }

                wrtHlp_WriteError(logName + " ############################## End Buffered log ##############################", logNameForError, false);
            }
        }
        #endregion

        #region CreateCloneDirectory
        public void CreateCloneDirectory()
        {
            if (!Directory.Exists(cloneLogPath))
            {
                bool result = FileIO.CreateDirectory(cloneLogPath);
            }
        }
        #endregion

        #region CheckFilesForRemoving
        public void CheckFilesForRemoving()
        {
            StringCollection FilesForRemoving = new StringCollection();
            if (Directory.Exists(logPath))
            {
                FilesForRemoving.AddRange(Directory.GetFiles(this.logPath, "*.txt"));

                FilesForRemoving.AddRange(Directory.GetFiles(logPath, "*.bak"));

                FilesForRemoving.AddRange(Directory.GetFiles(logPath, "*.log"));

                foreach (string file in FilesForRemoving)
                {
                    FileInfo fileInfo = new FileInfo(file);
                    TimeSpan difference = DateTime.Now.Subtract(fileInfo.LastWriteTime);
                    // Days counts whole days, so a file goes only after more than
                    // maxCloneFileDaysArch full days. The log folder reuses the clone retention
                    // value.
                    if (difference.Days > maxCloneFileDaysArch)
                        FileIO.DeleteFileComplete(file);
                }
            }
            try
            {
                if (Directory.Exists(cloneLogPath))
                {
                    FilesForRemoving.Clear();
                    FilesForRemoving.AddRange(Directory.GetFiles(cloneLogPath, "*.txt"));

                    FilesForRemoving.AddRange(Directory.GetFiles(cloneLogPath, "*.bak"));

                    FilesForRemoving.AddRange(Directory.GetFiles(cloneLogPath, "*.doc"));

                    FilesForRemoving.AddRange(Directory.GetFiles(cloneLogPath, "*.pdf"));

                    FilesForRemoving.AddRange(Directory.GetFiles(cloneLogPath, "*.xls"));

                    foreach (string file in FilesForRemoving)
                    {
                        FileInfo fileInfo = new FileInfo(file);
                        TimeSpan difference = DateTime.Now.Subtract(fileInfo.LastWriteTime);
                        if (difference.Days > maxCloneFileDaysArch)
                            FileIO.DeleteFileComplete(file);
                    }
                }
            }
            catch
            {
                //do nothing
            }
        }
        #endregion

        #region CheckOverallLogsForRemoving
        /// <summary>
        /// checks if summarized filesize of all logs is above the given limit.
		/// if yes, old logs will deleted until the resulting size is below the given limit.
		/// the log groups are checked one after another, unused quota of a group is passed on to the following groups.
        /// </summary>
        /// <param name="path">path to logs</param>
        public void CheckOverallLogsForRemoving(string path, long logSize)
        {
            if (Directory.Exists(path))
            {
                try
                {
                    long size = logSize;
                    //tmpLog
                    long filePart = size / logParts;

                    // The groups run in a fixed order, and each parts argument counts the groups
                    // after it (5 down to 0). Changing the order or adding a group means changing
                    // these counts and logParts together.
                    string[] arrLogs = Directory.GetFiles(path + @"\tmpLog");
                    SortedList sorted = _prepareForSorting(arrLogs);
                    filePart = _checkWithQuota(sorted, filePart, 5);

                    //Trace
                    arrLogs = Directory.GetFiles(path, @"Trace*.txt");
                    sorted = _prepareForSorting(arrLogs);
                    filePart = _checkWithQuota(sorted, filePart, 4);

                    //Service
                    arrLogs = Directory.GetFiles(path, @"Service_*.txt");
                    sorted = _prepareForSorting(arrLogs);
                    filePart = _checkWithQuota(sorted, filePart, 3);

                    //Journal
                    arrLogs = Directory.GetFiles(path, @"Journal_*.txt");
                    sorted = _prepareForSorting(arrLogs);
                    filePart = _checkWithQuota(sorted, filePart, 2);

                    //Other
                    arrLogs = Directory.GetFiles(path, @"Other_*.txt");
                    sorted = _prepareForSorting(arrLogs);
                    filePart = _checkWithQuota(sorted, filePart, 1);

                    //Error
                    arrLogs = Directory.GetFiles(path, @"Error*.txt");
                    sorted = _prepareForSorting(arrLogs);
                    filePart = _checkWithQuota(sorted, filePart, 0);
                }
                catch
                {
                    //do nothing
                }
            }
        }
        #endregion

        
        /// <summary>
        /// Subscribes to the buffer-event. A defined method will be called everytime there is a new line written to the buffer
        /// </summary>
        /// <param name="callbackMethod">a function with a string-parameter which will be called everytime a new line is added to the buffer</param>
        /// <returns>the orginal buffer</returns>
        public StringCollection SubscribeToAndReturnBuffer(BufferLineAddedEventHandler callbackMethod)
        {
            StringCollection retVal = new StringCollection();
            try
            {
                // The handler is added and the snapshot is taken under the same lock, so a
                // subscriber sees each line exactly once: either in the returned copy or through
                // the event.
                object syncRoot = logBuffer.SyncRoot;
                System.Threading.Monitor.Enter(syncRoot);
                try
                {
                    this.BufferLineAdded += callbackMethod;

                    string[] lines = new string[logBuffer.Count];
                    this.logBuffer.CopyTo(lines, 0);
                    retVal.AddRange(lines);
                }
                finally
                {
                    System.Threading.Monitor.Exit(syncRoot);
                }
            }
            catch
            {
                //swallow
            }

            return retVal;
        }



        /// <summary>
        /// Unsubscribes from the buffer-event.
        /// </summary>
        /// <param name="callbackMethod">the method which was used with subscribing to the event</param>
        public void UnSubscribeFromBuffer(BufferLineAddedEventHandler callbackMethod)
        {
            this.BufferLineAdded -= callbackMethod;
        }

        #endregion

        #region private methods

        #region _prepareForSorting
        /// <summary>
        /// Prepare the logs for sorting.
		/// Converts a collection of filepaths to a sorted list where the last write date is the key (for sorting) 
		/// and the list is containing the file infos.
		/// Because there can be the same datestamp more than one times, the loop needs to check whether the key
		/// already exists, if yes, the timestamp is adjusted about a random number of ticks and this checked again.
		/// </summary>
		/// <param name="arrLogs">array of the filepaths of the logfiles</param>
		/// <returns>sorted list, where the last write date is the key and the file info is the value</returns>
		private static SortedList _prepareForSorting(string[] arrLogs)
        {
            SortedList sorted = new SortedList();
            FileInfo objFileInfo;

            for (int arrCounter = 0; arrCounter < arrLogs.Length; arrCounter++)
            {
                objFileInfo = new FileInfo(arrLogs[arrCounter]);
                // Several files can share a last write time, so a clash gets a random offset of 1
                // to 999 ticks, retried until the key is free. This keeps every file in the list
                // and shifts its order by under 0.1 ms.
                if (!sorted.ContainsKey(objFileInfo.LastWriteTime.Ticks))
                {
                    sorted.Add(objFileInfo.LastWriteTime.Ticks, objFileInfo);
                }
                else
                { //a file with the same timestamp is already in there -> check for next before adding to sorted list
                    // A new Random per call is seeded from the clock, so quick repeats can give
                    // the same value. The while loop just tries again until a free key comes up.
                    long randomTicks = new Random().Next(1, 1000);
                    while (sorted.ContainsKey(objFileInfo.LastWriteTime.AddTicks(randomTicks).Ticks))
                    {
                        randomTicks = new Random().Next(1, 1000);
                    }
                    sorted.Add(objFileInfo.LastWriteTime.AddTicks(randomTicks).Ticks, objFileInfo);
                }
            }
            return sorted;
        }
        #endregion

        #region _checkWithQuota
        /// <summary>
		/// checks whether on adding the file size of the actual file the filepart gets over the given quota.
		/// if yes, the actual (older) file gets removed until the file part on adding the actual files size is
		/// less or equal to the defined size part (filePart).
		/// at the end of this method, the remaining quota for the next files is calculated.
        /// </summary>
        /// <param name="logFiles">sorted list, where the last write date is the key and the file info is the value</param>
        /// <param name="filePart">quota for this group of log files</param>
		/// <param name="parts">number of following log groups which share the unused quota</param>
        /// <returns>remaining quota for the next files</returns>
        private static long _checkWithQuota(SortedList logFiles, long filePart, int parts)
        {
            long sizeSum = 0;

            // This walks from the newest entry (highest ticks) to the oldest, so recent files use
            // the quota first. Any file that would push the sum past filePart is deleted, even if
            // an older, smaller file still fits after it.
            for (int counter = logFiles.Count - 1; counter >= 0; counter--)
            {
                FileInfo file = logFiles.GetByIndex(counter) as FileInfo;
                if (file != null)
                {
                    if (sizeSum + file.Length <= filePart)
                    {
                        sizeSum += file.Length;
                    }
                    else
                    {
                        // A file still locked after the wait is neither deleted nor counted, so
                        // the group can stay over its quota.
                        if (FileIO.WaitForUnlockWrite(file.FullName, 5))
                        {
                            FileIO.DeleteFileComplete(file.FullName);
                        }
                    }
                }
            }
            // Unused quota is split over the groups still to come. For example, with filePart 100
            // and sizeSum 40, ret is 60, and with parts 3 the next group gets 100 + 20 = 120. Only
            // part of the surplus is passed on, and the rest is spread over later calls.
            long ret = filePart - sizeSum;
            if (ret > 0 && parts > 0)
            {
                filePart = filePart + ret / parts;
            }
            return filePart;

        }
        #endregion


        #region wrtHlp_WriteError
        private void wrtHlp_WriteError(string strLine, string logName, bool IsError)
        {
            string dateString;
            dateString = System.DateTime.Now.ToString("yyyy_MM_dd");
            // Log files go into a tmpLog subfolder and are named per day and per log; the subfolder is
            // created with the first file of a day when it is missing.
            string logpath = this.logPath + Path.DirectorySeparatorChar + @"tmpLog\" + dateString + "_" + logName + extensionName;

            FileStream logFileStream = null;

            lock (this)
            {
                try
                {
                    if (!File.Exists(logpath))
                    {
                        Directory.CreateDirectory(this.logPath + Path.DirectorySeparatorChar + "tmpLog");
                        File.Create(logpath).Close();
                    }
                    logFileStream = (FileStream)FileIO.OpenFileStreamAppend(logpath);
                    StreamWriter streamWriter = new StreamWriter(logFileStream);

                    //Write thread ID as well

                    if (IsError)
                    {
                        // The thread ID follows the timestamp with no separator.
                        streamWriter.WriteLine(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.FFF") + GetCurrentThreadId().ToString() + " ERROR " + strLine);
                    }
                    else
                    {
                        streamWriter.WriteLine(System.DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.FFF") + GetCurrentThreadId().ToString() + " LOG " + strLine);
                    }
                    streamWriter.Flush();
                    streamWriter.Close();

                    FileInfo fileInfo = new FileInfo(logpath);
                    if (fileInfo.Exists)
                    {
                        // On reaching the size limit, the file is copied under a timestamped name
                        // and the original deleted, so the next write starts a new dated file.
                        if (fileInfo.Length >= logFileSize)
                        {
                            fileInfo.CopyTo(this.logPath + Path.DirectorySeparatorChar + @"tmpLog\" + dateString + "_" + logName + "_" + System.DateTime.Now.ToString("yyyy-MM-dd HH_mm_ss_FFF") + extensionName, true);
                            fileInfo.Delete();
                        }
                    }
                }
                catch
                {
                    //do nothing at that place to omit a loop 
                }
                finally
                {
                    if (logFileStream != null)
                    {
                        logFileStream.Close();
                    }
                }
            }
        }
        #endregion

        #region wrtHlp_WriteCloneError
        private void wrtHlp_WriteCloneError(string strLine, string strtFilenme)
        {
            string logLine = strLine + "\\" + strtFilenme;

            wrtHlp_WriteError(logLine, logName, false);

        }
        #endregion

        #endregion

        public LogIO ErrorRefLog
        {
            get { return LogIO.errorRefLog; }
            set { LogIO.errorRefLog = value; }
        }

        public string LogPath
        {
            get { return logPath; }
        }

        public bool WriteTraceToBuffer
        {
            get { return traceToBuffer; }
            set
            {
                traceToBuffer = value;
                // Toggling buffering logs the change through Write, which writes to the file
                // whatever the level.
                Write("Writing trace messages to buffer:" + traceToBuffer.ToString(), false);
            }
        }

    }
}
