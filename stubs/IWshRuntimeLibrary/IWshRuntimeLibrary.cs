// Stand-in for the Windows Script Host COM interop (IWshRuntimeLibrary), which Linux does not have: CreateShortcut
// gives a shortcut that Save writes to its file as a small text file naming its target, description and icon (the
// format of the Shell32 stand-in's shell links).
using System.IO;

namespace IWshRuntimeLibrary
{
    public interface WshShell
    {
        object CreateShortcut(string PathLink);
    }

    public class WshShellClass : WshShell
    {
        public object CreateShortcut(string PathLink)
        {
            return new WshShortcut(PathLink);
        }
    }

    public interface IWshShortcut
    {
        string TargetPath { get; set; }
        string Description { get; set; }
        string IconLocation { get; set; }
        void Save();
    }

    class WshShortcut : IWshShortcut
    {
        readonly string pathLink;

        internal WshShortcut(string pathLink)
        {
            this.pathLink = pathLink;
        }

        public string TargetPath { get; set; }

        public string Description { get; set; }

        public string IconLocation { get; set; }

        public void Save()
        {
            File.WriteAllLines(pathLink, new[] { "[Shortcut]", "Target=" + TargetPath, "Description=" + Description, "Icon=" + IconLocation });
        }
    }
}
