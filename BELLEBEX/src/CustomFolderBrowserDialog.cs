/*
 * ShowDialog reopens the same standard folder picker in a loop until the user cancels or picks a
 * folder that passes the drive check; only an accepted folder is stored in SelectedPath and
 * logged. The drive check combines FileIO's network-share and remote-drive tests with the type of
 * the drive at the path's root.
 */
using System.IO;
using System.Windows.Forms;
using BELDADEX;
using BELVITOR;

namespace BELLEBEX
{
    /// <summary>
    /// Folder selection for a file sharing network. Unless removable drives are allowed, a folder on
    /// a removable or network drive is refused with a warning and the selection is shown again.
    /// </summary>
    public class CustomFolderBrowserDialog
    {
        private LanguageIO language;
        private LogIO log;
        private bool allowRemovableDrives;
        /// <summary>
        /// Stays empty after a cancel, because only an accepted folder is written here.
        /// </summary>
        private string selectedPath = string.Empty;

        public CustomFolderBrowserDialog(LanguageIO language, LogIO log, bool allowRemovableDrives)
        {
            this.language = language;
            this.log = log;
            this.allowRemovableDrives = allowRemovableDrives;
        }

        /// <summary>
        /// The folder chosen, empty until one is accepted.
        /// </summary>
        public string SelectedPath
        {
            get { return this.selectedPath; }
        }

        public DialogResult ShowDialog()
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.Description = this.language.TransMsg(LanguageKeys.Key_SelectFolder);
                dialog.ShowNewFolderButton = true;
                // The loop is left only by a return: a result other than OK is passed back
                // unchanged, and a refused folder shows the warning and reopens the picker.
                while (true)
                {
                    DialogResult result = dialog.ShowDialog();
                    if (result != DialogResult.OK)
                    {
                        return result;
                    }
                    // When allowRemovableDrives is true the check is skipped, so any folder is
                    // accepted.
                    if (!this.allowRemovableDrives && IsRemovableOrNetwork(dialog.SelectedPath))
                    {
                        this.log.WriteTrace("CustomFolderBrowserDialog: folder on a removable or network drive refused: " + dialog.SelectedPath, false);
                        MessageBox.Show(this.language.TransMsg(LanguageKeys.Key_AllowRemovableAndNetworkDrivesWarning), this.language.TransMsg(LanguageKeys.Key_SelectFolder), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        continue;
                    }
                    this.selectedPath = dialog.SelectedPath;
                    this.log.WriteTrace("CustomFolderBrowserDialog: folder selected: " + this.selectedPath, false);
                    return result;
                }
            }
        }

        private static bool IsRemovableOrNetwork(string path)
        {
            if (FileIO.IsNetworkShare(path) || FileIO.IsDriveRemote(path))
            {
                return true;
            }
            // For a path such as C:\Data\Team the root is C:\, whose drive type is then read; a
            // relative or empty path gives no root and counts as not removable instead of reaching
            // DriveInfo.
            string root = Path.GetPathRoot(path);
            return !string.IsNullOrEmpty(root) && new DriveInfo(root).DriveType == DriveType.Removable;
        }
    }
}
