// Stand-in for the Windows Shell COM interop (Shell32), which Linux does not have: plain classes with the members
// BELVITOR's FileIO calls, working on folders on disk. The recycle bin is the freedesktop trash
// (~/.local/share/Trash); a shell link is saved as a small text file naming its target, description and icon.
using System;
using System.Collections;
using System.IO;

namespace Shell32
{
    public enum ShellSpecialFolderConstants
    {
        ssfBITBUCKET = 10
    }

    public interface IShellDispatch
    {
        Folder NameSpace(object vDir);
    }

    public interface IShellDispatch6 : IShellDispatch
    {
    }

    public class ShellClass : IShellDispatch6
    {
        /// <summary>A folder path, or ssfBITBUCKET for the trash; null where the folder does not exist.</summary>
        public Folder NameSpace(object vDir)
        {
            string path = vDir is int && (int)vDir == (int)ShellSpecialFolderConstants.ssfBITBUCKET
                ? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Trash")
                : Convert.ToString(vDir);
            bool trash = !(vDir is string);
            string files = trash ? Path.Combine(path, "files") : path;
            return Directory.Exists(files) ? new Folder(files, trash ? Path.Combine(path, "info") : null) : null;
        }
    }

    public class Folder
    {
        private readonly string path;
        private readonly string infoPath;

        internal Folder(string path, string infoPath)
        {
            this.path = path;
            this.infoPath = infoPath;
        }

        public FolderItems Items()
        {
            return new FolderItems(this, path);
        }

        /// <summary>Column 0: the item's name; column 1: the folder it came from (for the trash, its original folder).</summary>
        public string GetDetailsOf(object vItem, int iColumn)
        {
            FolderItem item = (FolderItem)vItem;
            if (iColumn == 0)
                return item.Name;
            string info = infoPath == null ? null : Path.Combine(infoPath, item.Name + ".trashinfo");
            if (info != null && File.Exists(info))
                foreach (string line in File.ReadAllLines(info))
                    if (line.StartsWith("Path="))
                        return Path.GetDirectoryName(Uri.UnescapeDataString(line.Substring(5)));
            return path;
        }
    }

    public class FolderItems : IEnumerable
    {
        private readonly Folder folder;
        private readonly string path;

        internal FolderItems(Folder folder, string path)
        {
            this.folder = folder;
            this.path = path;
        }

        public FolderItem Item(object index)
        {
            string full = Path.Combine(path, Convert.ToString(index));
            return File.Exists(full) || Directory.Exists(full) ? new FolderItem(full) : null;
        }

        public IEnumerator GetEnumerator()
        {
            foreach (string entry in Directory.GetFileSystemEntries(path))
                yield return new FolderItem(entry);
        }
    }

    public class FolderItem
    {
        internal FolderItem(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string Name
        {
            get { return System.IO.Path.GetFileName(Path); }
        }

        /// <summary>The item as a shell link, to be filled and saved.</summary>
        public object GetLink
        {
            get { return new ShellLinkObject(Path); }
        }
    }

    public interface IShellLinkDual2
    {
        string Path { get; set; }
        string Description { get; set; }
        void SetIconLocation(string bs, int iIcon);
        void Save(object vWhere);
    }

    public class ShellLinkObject : IShellLinkDual2
    {
        private readonly string linkFile;
        private string icon = string.Empty;

        internal ShellLinkObject(string linkFile)
        {
            this.linkFile = linkFile;
        }

        public string Path { get; set; }

        public string Description { get; set; }

        public void SetIconLocation(string bs, int iIcon)
        {
            icon = bs + "," + iIcon;
        }

        /// <summary>Writes the link to its own file, or to the path given.</summary>
        public void Save(object vWhere)
        {
            File.WriteAllLines(vWhere as string ?? linkFile, new[] { "[Shortcut]", "Target=" + Path, "Description=" + Description, "Icon=" + icon });
        }
    }
}
