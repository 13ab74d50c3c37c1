using System.IO;
using BELDADEX;

namespace SYDERA
{
    /// <summary>
    /// Free space of the volume that holds a path, and the size of a folder.
    /// </summary>
    public static class DiskData
    {
        /// <summary>
        /// Bytes free for the user on the volume holding path (the mounted volume whose root is the longest
        /// prefix of the full path); 0 when none is found.
        /// </summary>
        public static long GetFreeDiskSpace(string path)
        {
            string fullPath = Path.GetFullPath(path);
            DriveInfo found = null;
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                string root = drive.RootDirectory.FullName;
                if (fullPath.StartsWith(root) && (found == null || root.Length > found.RootDirectory.FullName.Length) && drive.IsReady)
                {
                    found = drive;
                }
            }
            return found == null ? 0 : found.AvailableFreeSpace;
        }

        public static string GetFreeDiskSpaceAsMB(string path)
        {
            return new ByteConverterForDisplay(GetFreeDiskSpace(path)).ConvertForDisplay(ByteConverterForDisplay.ByteFormat.megabytes);
        }

        public static string GetFreeDiskSpaceAsGB(string path)
        {
            return new ByteConverterForDisplay(GetFreeDiskSpace(path)).ConvertForDisplay(ByteConverterForDisplay.ByteFormat.gigabytes);
        }

        public static string GetFreeDiskSpaceAsTB(string path)
        {
            return new ByteConverterForDisplay(GetFreeDiskSpace(path)).ConvertForDisplay(ByteConverterForDisplay.ByteFormat.terabytes);
        }

        /// <summary>
        /// The bytes of all files in the folder and its subfolders; 0 for a folder that does not exist.
        /// </summary>
        public static long GetCurrentDirectorySize(string path)
        {
            long size = 0;
            if (Directory.Exists(path))
            {
                foreach (string file in Directory.GetFiles(path, "*", SearchOption.AllDirectories))
                {
                    size += new FileInfo(file).Length;
                }
            }
            return size;
        }
    }
}
