using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Microsoft.Win32;

using System.Collections;
using System.Data;

namespace BELVITOR
{
   public sealed class FileIO
   {
      #region SHFileOperation

      /// <summary>
      /// Shell32 fileoperations could not deleted some files correctly.
      /// After SHFileOperation() have returned success, the files were still there.
      /// With a simple loop and some sleeps, this could solved the problem.
      /// If delete fails the function should return the value.
      /// </summary>
      public static string ApplicationPath = string.Empty;
      public static string ConfigFilePath = string.Empty;
      public static string AppDataPath = string.Empty;
      /// <summary>The path separator the Windows paths of this class use (see GetFoldernameOfPath).</summary>
      public const string DIRSEPERATOR = "\\";

      private FileIO()
      {
      }

      // Moves a file or directory (including its children) to the recycle bin.
      // @return - <c>0</c> means that the deletion was successful, and follows
      // standard shell return values.
      public static int MoveFileToRecycleBin(string path)
      {
         ShellFileOpInfo shfile = new();

         shfile.Operation = (int)FileFuncFlags.FO_DELETE;
         shfile.SourcePath = path + '\0' + '\0';
         shfile.Flags = (short)(FileOperationFlags.FOF_SILENT
            | FileOperationFlags.FOF_NOCONFIRMATION
            | FileOperationFlags.FOF_ALLOWUNDO);

         int rc = SHFileOperation(ref shfile);

         return rc;

      }  // end of MoveFileToRecycleBin

      public static bool DeleteFileComplete(string path)
      {
         if (!File.Exists(path))
            return true;

         ShellFileOpInfo shfile = new();

         shfile.Operation = (int)FileFuncFlags.FO_DELETE;
         shfile.SourcePath = path + '\0' + '\0';
         shfile.Flags = (short)(FileOperationFlags.FOF_SILENT
            | FileOperationFlags.FOF_NOCONFIRMATION);

         int rc = SHFileOperation(ref shfile);
         if (rc == 0)
            return rc == 0;

         //if an error occured while deleting, try it 5 times
         //sometimes it helps 
         try
         {
            for (int i = 0; i < 5; i++)
            {
               rc = SHFileOperation(ref shfile);
               if (rc == 0)
                  break;

               Thread.Sleep(250);
            }
         }
         catch (Exception)
         { }

         return rc == 0;  //returns false if not deleted, else returns true

      }  // end of DeleteFileComplete

      #endregion

      // --- wait until file is unlocked for read
      public static bool WaitForUnlockRead(string strPath, int iWaitInSeconds)
      {
         FileStream fs = null;
         bool bUnlocked = false;
         int iWaitTries = 0;

         if (iWaitInSeconds > 1073741823)
            iWaitInSeconds = 1073741823;

         while (!bUnlocked && iWaitTries < (iWaitInSeconds * 2))
         {
            try
            {
               fs = File.Open(strPath, FileMode.Open, FileAccess.Read, FileShare.Read);
               fs.Close();
               bUnlocked = true;
            }
            catch
            {
               bUnlocked = false;
               iWaitTries += 1;
               Thread.Sleep(500);
            }
            finally
            {
               if (fs != null)
                  fs.Close();
            }
         }

         return bUnlocked;

      }  // --- end of wait until file is unlocked for read

      // --- check if file is unlocked
      public static bool CheckForUnlockWrite(string strPath)
      {
         FileStream fs = null;

         try
         {
            fs = File.Open(strPath, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite);
            fs.Close();
            return true;
         }
         catch
         {
            return false;
         }
         finally
         {
            if (fs != null)
               fs.Close();
         }

      }  // --- end of check if file is unlocked

      // --- check if file is unlocked for read
      public static bool CheckForUnlockRead(string strPath)
      {
         FileStream fs = null;

         try
         {
            fs = File.Open(strPath, FileMode.Open, FileAccess.Read, FileShare.Read);
            fs.Close();
            return true;
         }
         catch
         {
            return false;
         }
         finally
         {
            if (fs != null)
               fs.Close();
         }

      }  // --- end of check if file is unlocked for read

      // --- wait until file is unlocked
      public static bool WaitForUnlockWrite(string strPath, int iWaitInSeconds)
      {
         FileStream fs = null;
         bool bUnlocked = false;
         int iWaitTries = 0;

         if (iWaitInSeconds > 1073741823)
            iWaitInSeconds = 1073741823;

         while (!bUnlocked && iWaitTries < (iWaitInSeconds * 2))
         {
            try
            {
               fs = File.Open(strPath, FileMode.Open, FileAccess.Write, FileShare.Write);
               fs.Close();
               bUnlocked = true;
            }
            catch
            {
               bUnlocked = false;
               iWaitTries += 1;
               Thread.Sleep(500);
            }
            finally
            {
               if (fs != null)
                  fs.Close();
            }
         }

         return bUnlocked;

      }  // --- end of wait until file is unlocked

      // --- writes utf8 text file and does not lock the file
      public static void WriteTextFileUTF8WithoutLock(string strFullPath, string strToWrite)
      {
         StreamWriter sw = new(strFullPath, false, Encoding.UTF8);
         sw.WriteLine(strToWrite);
         sw.Flush();
         sw.Close();
      }  // --- end of write text file without lock

      // --- opens stream for reading and does not lock the file
      public static Stream OpenStreamReadWithoutLock(string strPath)
      {
         return File.Open(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
      }  // --- end of open stream for reading and does not lock the file

      // --- read file content and does not lock the file
      public static string ReadTextFileWithoutLock(string strPath)
      {
         StreamReader sr = new(File.Open(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.UTF8);
         string strReturn = sr.ReadToEnd();
         sr.Close();
         return strReturn;
      }  // --- end of read file content and does not lock the file

      public static StreamReader OpenReadTextFileWithoutLockUnicode(string strPath)
      {
         return new StreamReader(File.Open(strPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite), Encoding.Unicode);
      }

      public static Stream OpenFileStreamWrite(string strPath)
      {
         return File.Open(strPath, FileMode.OpenOrCreate, FileAccess.Write);
      }
      
      public static Stream OpenFileStreamAppend(string strPath)
      {
         return File.Open(strPath, FileMode.Append, FileAccess.Write);
      }

      // --- get file size in Bytes
      public static long GetFileSizeinBytes(string strPath)
      {
         return new FileInfo(strPath).Length;
      }  // --- end of get file size in Bytes

      // --- returns last year-month-day-Hour-:-Min-:-Sec, digits
      public static string GetFileLastModified(string strPath)
      {
         if (File.Exists(strPath))
            return new FileInfo(strPath).LastWriteTimeUtc.ToString("yyMMddHHmmss");
         return string.Empty;
      }  // --- end of GetFileLastModified

      // --- creates the complete directory tree
      public static bool CreateDirectory(string strPath)
      {
         try
         {
            _ = Directory.CreateDirectory(strPath);
            return true;
         }
         catch
         {
            return false;
         }
      }  // --- end of CreateDirectory

      // --- remove file
      public static bool RemoveFile(string strFile)
      {
         if (File.Exists(strFile))
         {
            if (!DeleteFileComplete(strFile))
               return false;
         }

         return true;
      }  // --- end of remove file

      // --- remove directory
      public static void RemoveDirectory(string path, bool recursive, bool resetFileAttributes)
      {
         if (!Directory.Exists(path))
            return;

         if (recursive)
         {
            string[] dirs = Directory.GetDirectories(path);
            foreach (string dir in dirs)
            {
               RemoveDirectory(dir, recursive, resetFileAttributes);
            }
         }

         string[] files = Directory.GetFiles(path);
         foreach (string file in files)
         {
            if (resetFileAttributes)
               File.SetAttributes(file, FileAttributes.Normal);
            File.Delete(file);
         }

         if (Directory.GetDirectories(path).Length == 0
            && Directory.GetFiles(path).Length == 0)
         {
            try
            {
               Directory.Delete(path);
            }
            catch
            {
               Thread.Sleep(500);
               Directory.Delete(path);
            }
         }
      }  // --- end of remove directory

      // --- remove directory with files recursive
      public static bool RemoveDirectoryWithFilesRecursive(string path, LogIO log, string exceptFileName, bool keepLogs)
      {
         if (string.IsNullOrEmpty(path))
            return false;

         bool bDelete = true;
         try
         {
            if (Directory.Exists(path))
            {
               bDelete = true;
               string[] dirs = Directory.GetDirectories(path);
               if (dirs.Length != 0)
               {  // delete my sub folders first
                  string[] subDirs = dirs;
                  for (int i = 0; i < subDirs.Length; i++)
                  {
                     string subDir = subDirs[i];
                     if (!RemoveDirectoryWithFilesRecursive(subDir, log, exceptFileName, keepLogs))
                     {
                        if (keepLogs && log != null)
                           log.Write("Folder could not deleted: " + subDir, true);
                     }
                  }
               }
               string[] files = Directory.GetFiles(path);
               if (files.Length != 0)
               {
                  foreach (string file in files)
                  {
                     if (!string.IsNullOrEmpty(exceptFileName)
                        && Path.GetFileName(file) == exceptFileName)
                     {
                        if (keepLogs && log != null)
                           log.WriteTrace("File in directory will excepted: " + file, false);
                        bDelete = false;
                     }
                     else
                     {
                        if (!DeleteFileComplete(file))
                        {
                           if (keepLogs && log != null)
                              log.Write("File could not deleted: " + file, true);
                        }
                        else
                        {
                           if (keepLogs && log != null)
                              log.WriteTrace("File deleted: " + file, false);
                        }
                     }
                  }
               }
               files = Directory.GetFiles(path);   // get files new ! after deleting
               dirs = Directory.GetDirectories(path);  // get sub directories new ! after deleting
               if (files.Length != 0 || dirs.Length != 0)
               {
                  bDelete = false;
               }
               if (bDelete)
               {
                  if (path.IndexOf("xInstallFiles") > -1)
                  {
                     if (keepLogs && log != null)
                        log.WriteTrace("Directory deletion of xInstallFiles is not possible !! xInstallFiles has been ported to other folders! Directory excepted from deletion: " + path, false);
                  }
                  else
                  {
                     RemoveDirectory(path, false, true);
                     if (keepLogs && log != null)
                        log.WriteTrace("Directory deleted: " + path, false);
                  }
               }
            }
         }
         catch (Exception ex)
         {
            if (keepLogs && log != null)
               log.Write("Removing files and directory failed for path: " + path + " - " + ex.ToString(), true);
            return false;
         }
         return true;
      }

      // --- check if file exists
      public static bool ExistsFileInDirectory(string path)
      {
         try
         {
            if (Directory.Exists(path))
            {
               string[] files = Directory.GetFiles(path);
               if (files.Length != 0)   // if files are found, exit true
                  return true;
               string[] dirs = Directory.GetDirectories(path);
               if (dirs.Length != 0)
               {
                  foreach (string dir in dirs)
                  {
                     if (ExistsFileInDirectory(dir))
                        return true;
                  }
               }
            }
         }
         catch (Exception)
         {
            return false;
         }

         return false;
      }

      // --- copy file
      public static void CopyFile(string strSource, string strTarget)
      {
         File.Copy(strSource, strTarget, true);
      }  // --- end of copy file

      // --- move file
      public static void MoveFile(string strSource, string strTarget)
      {
         File.Move(strSource, strTarget);
      }  // --- end of move file

      // --- Copy Directory
      public static void CopyDirectory(string sourceDirName, string destDirName)
      {
         if (string.IsNullOrEmpty(sourceDirName) || string.IsNullOrEmpty(destDirName))
            return;

         //if directory not exists
         if (!Directory.Exists(sourceDirName))
            return;

         // If the destination directory doesn't exist, create it.         
         if (!Directory.Exists(destDirName))
         {
            _ = Directory.CreateDirectory(destDirName);
            File.SetAttributes(destDirName, File.GetAttributes(sourceDirName));
         }

         if (destDirName[destDirName.Length - 1] != Path.DirectorySeparatorChar)
            destDirName = destDirName + Path.DirectorySeparatorChar;

         //files
         string[] files = Directory.GetFiles(sourceDirName);
         foreach (string file in files)
         {
            File.Copy(file, destDirName + Path.GetFileName(file), true);
         }

         //sub directories
         string[] subDirs = Directory.GetDirectories(sourceDirName);
         foreach (string subDir in subDirs)
         {
            CopyDirectory(subDir, destDirName + Path.GetFileName(subDir));
         }

      }  // --- end of copy directory

      // --- Reads the stored date from file
      public static DateTime ReadDateFromFile(string path)
      {
         DateTime dtReturn = DateTime.MinValue;
         string strReturn = string.Empty;
         StreamReader objReader = null;
         bool bError = false;
         try
         {
            objReader = new StreamReader(path);
            strReturn = EncryptionIO.DecryptString(objReader.ReadToEnd(), GetDriveVolumeSerial(null));
         }
         catch (Exception)
         {
            dtReturn = DateTime.MinValue;
            bError = true;
         }
         finally
         {
            if (objReader != null)
               objReader.Close();
         }
         if (bError)
            return dtReturn;

         try
         {
            dtReturn = new DateTime(Convert.ToInt32(strReturn.Substring(0, 4)), Convert.ToInt32(strReturn.Substring(4, 2)), Convert.ToInt32(strReturn.Substring(6, 2)), Convert.ToInt32(strReturn.Substring(8, 2)), Convert.ToInt32(strReturn.Substring(10, 2)), Convert.ToInt32(strReturn.Substring(12, 2)));
         }
         catch (Exception)
         {
            try
            {
               string[] arr = strReturn.Split(new char[] { ';' });
               dtReturn = new DateTime(Convert.ToInt32(arr[0]), Convert.ToInt32(arr[1]), Convert.ToInt32(arr[2]));
            }
            catch (Exception)
            {
               dtReturn = DateTime.MinValue;
            }
         }
         return dtReturn;
      }  // --- end of Reads the stored date from file

      // --- Writes the given date to file
      public static void WriteDateToFile(string path, string instDate)
      {
         try
         {
            StreamWriter objWriter = new StreamWriter(path);
            objWriter.Write(EncryptionIO.EncryptString1(instDate, GetDriveVolumeSerial(null)));
            objWriter.Close();
         }
         catch (Exception)
         { }
      }    // --- end of Writes the given date to file

      // --- Loads the saved (in binary format) hashtable from given path
      public static Hashtable LoadHashtable(string path)
      {
         FileStream fs = null;
         try
         {
            Hashtable htLoaded = new Hashtable();

            if (File.Exists(path))
            {
               fs = new FileStream(path, FileMode.Open, FileAccess.Read);
               BinaryFormatter formatter = new BinaryFormatter();
               formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
               htLoaded = (Hashtable)formatter.Deserialize(fs);
            }

            return htLoaded;
         }
         catch
         {
            if (fs != null)
               fs.Close();

            throw;
         }
         finally
         {
            if (fs != null)
               fs.Close();
         }

      }  // --- end of Load hashtable object

      // --- Saves the given hashtable (in binary format) at given path for future usage
      public static void SaveHashtable(Hashtable ht, string path)
      {
         FileStream fs = null;
         bool bSuccess = false;
         int iWaitCount = 0;
         Exception exCatch = new Exception();
         while (!bSuccess && iWaitCount < 6)
         {
            try
            {
               fs = new FileStream(path, FileMode.OpenOrCreate, FileAccess.Write);
               BinaryFormatter formatter = new BinaryFormatter();
               formatter.AssemblyFormat = System.Runtime.Serialization.Formatters.FormatterAssemblyStyle.Simple;
               formatter.Serialize(fs, ht);
               bSuccess = true;
            }
            catch (Exception ex)
            {
               exCatch = ex;
               iWaitCount++;
               Thread.Sleep(500);
            }
            finally
            {
               if (fs != null)
                  fs.Close();
            }
         }

         if (!bSuccess)
            throw exCatch;
      }  // --- end of Save hashtable object

      // --- Retrieve items in recycled folder
      public static Hashtable GetRecycledContent(string sFolderToSearch, string sFileMask, bool bRecursive)
      {
         Hashtable oFilesFound = new PropertyCollection();

         Regex rx = null;

         if (sFolderToSearch == null)
            sFolderToSearch = string.Empty;
         else
            sFolderToSearch = sFolderToSearch.ToUpper();

         if (!string.IsNullOrEmpty(sFileMask))
            rx = new Regex(sFileMask, RegexOptions.IgnoreCase);

         Shell32.IShellDispatch shell = new Shell32.ShellClass();
         Shell32.Folder shellNamespace;

         shellNamespace = shell.NameSpace((int)Shell32.ShellSpecialFolderConstants.ssfBITBUCKET);
         if (shellNamespace == null)
            return oFilesFound;

         foreach (Shell32.FolderItem item in shellNamespace.Items())
         {
            string sName = shellNamespace.GetDetailsOf(item, 0).ToUpper();  //column 0: name
            string sMappedPath = shellNamespace.GetDetailsOf(item, 1).ToUpper();  //column 1: mapped path
            string sMappedPathAndName = sMappedPath;
            if (sMappedPathAndName[sMappedPathAndName.Length - 1] != '\\')
               sMappedPathAndName += "\\";
            sMappedPathAndName += sName;
            string sOriginalItem = item.Path;

            if (Directory.Exists(sOriginalItem))
            {
               //this is a directory
               //check if directory is equal to folderToSearch or needs a special search to find subfolder
               bool bContent = false;
               if (sFolderToSearch.Length == 0) //use the complete content
                  bContent = true;
               else
               {
                  if (sFolderToSearch.StartsWith(sMappedPathAndName))
                  {
                     //check it folder is normal folder or recycled folder
                     //normal folder (D:\Test\SPLUS\...)
                     //recycled folder (D:\$RECYCLE.BIN\Test\SPLUS\...\Subfolder)

                     string normaledFolder = sOriginalItem + sFolderToSearch.Substring(sMappedPathAndName.Length);
                     if (Directory.Exists(normaledFolder))
                     {
                        sOriginalItem = normaledFolder;
                        sMappedPathAndName = sFolderToSearch;
                        bContent = true;
                     }
                  }
               }

               //the directory or a subfolder of it must be searched always 
               if (bContent)
                  AddDirectoryContent(ref oFilesFound, sMappedPathAndName, sOriginalItem, sFolderToSearch, rx, bRecursive);
            }
            else
            {
               //this is a file, only check if the file is part of the directory structure 
               if (FileMatchesSearchCriteria(sMappedPath, sName, sFolderToSearch, rx, bRecursive) && !oFilesFound.ContainsKey(sOriginalItem))
               {
                  oFilesFound.Add(sOriginalItem, sMappedPathAndName);
               }
            }
         }

         return oFilesFound;
      }  // --- end of Retrieve items in recycled folder

      // --- adds a directory content to the hastable
      private static void AddDirectoryContent(ref Hashtable oFilesFound, string mappedPath, string originalPath, string sFolderToSearch, Regex rx, bool bRecursive)
      {
         try
         {
            //add files first
            string[] arrFiles = Directory.GetFiles(originalPath);
            foreach (string file in arrFiles)
            {
               //get file part only
               string filename = file.Substring(file.LastIndexOf("\\") + 1);
               if (FileMatchesSearchCriteria(mappedPath, filename, sFolderToSearch, rx, bRecursive))
                  oFilesFound.Add(originalPath + "\\" + filename, mappedPath + "\\" + filename);
            }

            //processing sub directories
            string[] arrDirs = Directory.GetDirectories(originalPath);
            foreach (string folder in arrDirs)
            {
               string tempFolder = folder.ToUpper();

               //get folder name only
               string foldername = tempFolder.Substring(tempFolder.LastIndexOf("\\") + 1);

               //write directory entry (will only changed if folderToSearch = SubFolder)
               bool bContent = FileMatchesSearchCriteria(mappedPath + "\\" + foldername, string.Empty, sFolderToSearch, null, bRecursive);
               if (bContent)
                  AddDirectoryContent(ref oFilesFound, mappedPath + "\\" + foldername, tempFolder, sFolderToSearch, rx, bRecursive);
            }
         }
         catch (Exception)
         {
            //ignore any errors                  
         }
      }  // --- end of adds a directory content to the hastable

      // --- Determines whether this file matches the search criteria
      // folderToSearch: path to search (after this path)
      // searchMask: regex search mask
      // bRecursive: search sub-folders or not
      // returns: files (sFolder or sMappedPath) to show or not
      private static bool FileMatchesSearchCriteria(string fileDir, string fileName, string folderToSearch, Regex searchMask, bool bRecursive)
      {
         //further folder
         if (folderToSearch.Length > 0)
         {
            //if not recursiv, the folder must match exactly
            if (bRecursive == false && fileDir != folderToSearch)
               return false;

            if (bRecursive && !fileDir.StartsWith(folderToSearch))
               return false;
         }

         //show files to search mask
         if (searchMask != null)
            return searchMask.IsMatch(fileName);

         //all results
         return true;
      }  // --- end of Check if file matches search criteria

      // --- Executes a given file
      private static void ExecuteFile(string strFile, string strLogFilename)
      {
         string exePath = Application.StartupPath + "\\SNCMDRunner.exe";
         // if log is set, write the return stream to the given file   
         string logPath = strLogFilename + ".log";

         if (!File.Exists(exePath))
            return;

         using (var process = new System.Diagnostics.Process())
         {
            process.StartInfo.FileName = exePath;
            process.StartInfo.Arguments = "\"" + strFile + "\"";
            process.StartInfo.UseShellExecute = false;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.RedirectStandardError = true;
            process.StartInfo.CreateNoWindow = true;
            StreamWriter sw = null;
            try
            {
               process.Start();
               // write to file                  
               sw = File.AppendText(logPath);
               sw.WriteLine("##################################");
               sw.WriteLine(DateTime.Now.ToString("yyMMddHHmmss"));
               sw.Write(process.StandardOutput.ReadToEnd());
               process.WaitForExit();
               sw.Write(process.StandardOutput.ReadToEnd());
            }
            catch (Exception)
            {
              
            }
            finally
            {
               if (sw != null)
                  sw.Close();
               process.Close();
            }
         }
      }  // --- end of execute


      // --- Remove files from recycle bin
      public static void RemoveFilesFromTrash()
      {
         try
         {
            int removedItems = 0;       // stores how many files removed

            // if no directory to search within, assume they wish total search
            string strSearch = string.Empty;
            string such1 = "324781403847528942365987";
            string such2 = "80914809182408942509872345";
            string such3 = "xHoloxLib${0,param,b,block,nno,c,s,sc,sn,belvitor,app,dtdb,h,p,rp,t,sp,sl,tsx,l,asc,dat,sq}$";
            string such4 = ".+\\.(?<ext2>";
            string such5 = @")$|^(?<ext1>";
            StringBuilder sb1 = new("(" + such1 + ")");
            sb1.Append("|(" + such2 + ")");
            sb1.Append("|(" + such3 + ")");
            sb1.Append("|(" + such4 + ")");
            sb1.Append("|(" + such5 + ")$");

            // Get the deleted files and folder
            Hashtable ht = GetRecycledContent(strSearch, sb1.ToString(), true);
            foreach (string key in ht.Keys)
            {
               DeleteFileComplete(key);
               removedItems++;
            }
         }
         catch (Exception)
         {
         }

         return;
      }  // --- end of Remove files from recycle bin

      // --- Check if can write to the specific folder
      public static bool CheckWriteAccessToFolder(string path, string testFileName, LogIO log)
      {
         if (string.IsNullOrEmpty(path))
            return false;

         try
         {
            if (!path.EndsWith("\\"))
               path = path + Path.DirectorySeparatorChar;

            string filename = path + testFileName;
            if (File.Exists(filename))
            {
               if (WaitForUnlockWrite(filename, 5))
                  DeleteFileComplete(filename);
            }
            else
            {
               StreamWriter w = new StreamWriter(filename);
               w.Write("testfile:?&äöüÿÿ");
               w.Close();

               if (WaitForUnlockWrite(filename, 5))
               {
                  DeleteFileComplete(filename);
               }
            }
         }
         catch
         {
            return false;
         }

         return true;
      }  // --- end of Check if can write to the specific folder

      // --- Returns the last Foldername of the complete path, without root, like C:\Test\SPLUS\SPLUS.exe => SPLUS --- e.g. for displaying the instdir folder for InstallLib => xInstallDir
      public static string GetFoldernameOfPath(string strFullPath)
      {
         if (string.IsNullOrEmpty(strFullPath))
            return string.Empty;

         strFullPath = strFullPath.TrimEnd("\\".ToCharArray());

         //index is the last backslash in path
         int index = strFullPath.LastIndexOf("\\") + 1;
         strFullPath = strFullPath.Substring(index);

         return strFullPath;
      }  // --- end of Returns the last Foldername of the complete path, without root, like C:\Test\SPLUS\SPLUS.exe => SPLUS

      // --- Retrieves the volume serial number of the given canonical driveletter
      public static string GetDriveVolumeSerial(string driveLetter)
      {
         if (string.IsNullOrEmpty(driveLetter))
         {
            //get drive of the system
            string systemDrive = Environment.GetEnvironmentVariable("SystemDrive");
            if (systemDrive != null)
            {
               driveLetter = systemDrive.Substring(0, 1);
            }
         }

         uint serNum = 0;
         uint maxCompLen = 0;
         StringBuilder VolLabel = new StringBuilder(256); // Label
         uint VolFlags = 0;
         StringBuilder FSName = new StringBuilder(256); // File System Name

         driveLetter += ":\\";

         GetVolumeInformation(driveLetter, VolLabel, (uint)VolLabel.Capacity, ref serNum, ref maxCompLen, ref VolFlags, FSName, (uint)FSName.Capacity);

         return Convert.ToString(serNum);
      }  // --- end of Get drive volume serial number

      // --- Check if this drive is a remote drive (net share)
      public static bool IsDriveRemote(string path)
      {
         if (string.IsNullOrEmpty(path))
            return false;

         string fullName = Path.GetFullPath(path);
         int index = fullName.IndexOf('\\');

         if (index > 0)
         {
            string str2 = fullName.Substring(0, index + 1);
            if (!string.IsNullOrEmpty(str2))
            {
               int driveType = DriveIO.GetDriveType(str2);
               if (driveType == 4)
                  return true;
            }
         }

         return false;
      }  // --- end of check if this drive is a remote drive

      // --- check if networkpath is a drive or a networkpath UNC (\\server\path\)
      public static bool IsNetworkShare(string path)
      {
         if (!string.IsNullOrEmpty(path))
         {
            return path.StartsWith("\\" + "\\");
         }
         return false;
      }  // --- check if networkpath is a drive or a networkpath UNC (\\server\path\)

      // --- Creates a shortcut on Desktop for network path
      public static void CreateDesktopShortcutForNetwork(string networkName, string networkPath)
      {
         try
         {
            //build a link file
            string desktopPath = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
            Shell32.ShellClass shell = new Shell32.ShellClass();
            StreamWriter outFile = new StreamWriter(desktopPath + @"\" + networkName + ".lnk", false);
            outFile.Close();

            Shell32.Folder folder = ((Shell32.IShellDispatch6)shell).NameSpace(desktopPath);
            Shell32.FolderItem folderItem = folder.Items().Item(networkName + ".lnk");

            Shell32.ShellLinkObject link = (Shell32.ShellLinkObject)folderItem.GetLink;
            ((Shell32.IShellLinkDual2)link).Path = networkPath;
            ((Shell32.IShellLinkDual2)link).Description = networkName;
            ((Shell32.IShellLinkDual2)link).SetIconLocation("%SystemRoot%\\system32\\SHELL32.dll", 1);

            ((Shell32.IShellLinkDual2)link).Save(null);
         }
         catch (Exception)
         {
         }
      }  // --- end of creates a shortcut on desktop for network path     

      #region SHFileOperationStructure

      [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
      internal struct ShellFileOpInfo
      {
         internal IntPtr WindowHandle;
         internal int Operation;
         internal string SourcePath;
         internal string TargetPath;
         internal short Flags;
         [MarshalAs(UnmanagedType.Bool)]
         internal bool AnyOperationsAborted;
         internal IntPtr NameMappings;
         internal string ProgressTitle; // only used if FOF_SIMPLEPROGRESS
      }

      internal enum FileFuncFlags
      {
         FO_DELETE = 0x3
      }

      [Flags]
      internal enum FileOperationFlags : short
      {
         FOF_SILENT = 0x4,
         FOF_NOCONFIRMATION = 0x10,
         FOF_ALLOWUNDO = 0x40
      }

      [DllImport("shell32.dll", CharSet = CharSet.Auto)]
      internal static extern int SHFileOperation(ref ShellFileOpInfo fileop);

      [DllImport("kernel32.dll")]
      private static extern int GetVolumeInformation(string RootPathName,
              StringBuilder VolumeNameBuffer, uint VolumeNameSize, ref uint VolumeSerialNumber,
              ref uint MaximumComponentLength, ref uint FileSystemFlags,
              StringBuilder FileSystemNameBuffer, uint FileSystemNameSize);

      #endregion

   }   // --- end of FileIO class
}   // --- end of namespace
