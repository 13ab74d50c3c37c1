using System.Collections;

namespace BELLEBEX
{
    /// <summary>
    /// Sorts Outlook folders into their tree by path: GetFolders(parent) answers the folders whose
    /// nearest added ancestor is parent, GetFolders(null) the folders under no other added folder.
    /// </summary>
    public class FolderFilter
    {
        private ArrayList folders = new ArrayList();

        public void Add(OLFolder folder)
        {
            this.folders.Add(folder);
        }

        /// <summary>
        /// A new list of the direct children of parent among the added folders, in the order added.
        /// </summary>
        public ArrayList GetFolders(OLFolder parent)
        {
            ArrayList result = new ArrayList();
            foreach (OLFolder folder in this.folders)
            {
                if (this.GetParent(folder) == parent)
                {
                    result.Add(folder);
                }
            }
            return result;
        }

        /// <summary>
        /// The added folder with the longest path that contains the folder's path, or null.
        /// </summary>
        private OLFolder GetParent(OLFolder folder)
        {
            string path = Normalize(folder.FolderPath);
            OLFolder parent = null;
            foreach (OLFolder candidate in this.folders)
            {
                string candidatePath = Normalize(candidate.FolderPath);
                if (candidate != folder && path.Length > candidatePath.Length && path.StartsWith(candidatePath)
                    && (parent == null || candidatePath.Length > Normalize(parent.FolderPath).Length))
                {
                    parent = candidate;
                }
            }
            return parent;
        }

        /// <summary>
        /// Lower case with one closing backslash, so "Team\Proj" and "team\proj\" compare equal.
        /// </summary>
        private static string Normalize(string path)
        {
            return (path ?? string.Empty).TrimEnd('\\').ToLower() + "\\";
        }
    }
}
