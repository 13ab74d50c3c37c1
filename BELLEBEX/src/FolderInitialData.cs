/*
 * Describes one received folder set: the author peer, the network, and the related folder paths,
 * plus runtime flags. AppendToXml writes a Folder element whose first child is a Folders element
 * with attributes Folder_0 to Folder_n. The XML constructor reads that same layout back. Imported,
 * MessageShown, FolderPaths and NetworkID are not written to XML, so a reloaded object starts with
 * false, false, an empty string, and whatever networkId the caller passes in.
 */
namespace BELLEBEX
{
    using BELVITOR;
    using System;
    using System.Collections.Specialized;
    using System.Xml;

    public class FolderInitialData : OLInitialData
    {
        private string m_NetworkID;
        private string m_AuthorPeerID;
        private StringCollection m_Folders;
        private bool m_MessageShown;
        private bool m_Imported;
        private string folderPaths;

        /// <summary>
        /// relatedFolders is stored by reference, so later changes to that collection by the caller
        /// show up in Folders.
        /// </summary>
        public FolderInitialData(string networkId, string smallId, int count, long size, string author, StringCollection relatedFolders) : base(smallId, count, size)
        {
            this.m_AuthorPeerID = author;
            this.m_Folders = relatedFolders;
            this.m_Imported = false;
            this.m_MessageShown = false;
            this.folderPaths = string.Empty;
            this.m_NetworkID = networkId;
        }

        public FolderInitialData(XmlNode node, string networkId) : base(node)
        {
            // The node must have an AuthorPeerID attribute; otherwise GetNamedItem returns null
            // and reading Value throws.
            this.m_AuthorPeerID = node.Attributes.GetNamedItem("AuthorPeerID").Value;
            this.m_NetworkID = networkId;
            this.m_Imported = false;
            this.m_MessageShown = false;
            this.folderPaths = string.Empty;
            this.m_Folders = new StringCollection();
            if (node.HasChildNodes)
            {
                XmlNode firstChild = node.FirstChild;
                // Only the first child is examined, and every attribute value is taken whatever
                // its name. For example, Folder_0="A", Folder_1="B", Folder_2="A" yields A, B,
                // because duplicates are skipped.
                if ((firstChild.Name == "Folders") && (firstChild.Attributes.Count > 0))
                {
                    foreach (XmlAttribute attribute in firstChild.Attributes)
                    {
                        string folder = attribute.Value;
                        if (!this.m_Folders.Contains(folder))
                        {
                            this.m_Folders.Add(folder);
                        }
                    }
                }
            }
        }

        public override void AppendToXml(XmlNode node)
        {
            XmlElement folderElement = node.OwnerDocument.CreateElement("Folder");
            folderElement.SetAttribute("DataFileID", this.DataFileID);
            folderElement.SetAttribute("FilesCount", this.FilesCount.ToString());
            folderElement.SetAttribute("FilesTotalSize", this.FilesTotalSize.ToString());
            // This value is produced by DateIO when the XML is written, not taken from a stored
            // field.
            folderElement.SetAttribute("DateTimeReceived", DateIO.GetDateAsString1());
            folderElement.SetAttribute("AuthorPeerID", this.m_AuthorPeerID);
            XmlNode appended = node.AppendChild(folderElement);
            // Folders becomes the first child of the new element, which is the position the XML
            // constructor checks. When the list is empty the element has no attributes, and the
            // reader then skips it.
            XmlElement foldersElement = appended.OwnerDocument.CreateElement("Folders");
            for (int i = 0; i < this.m_Folders.Count; i++)
            {
                foldersElement.SetAttribute("Folder_" + i.ToString(), this.m_Folders[i]);
            }
            appended.AppendChild(foldersElement);
        }

        public string AuthorPeerID
        {
            get
            {
                return this.m_AuthorPeerID;
            }
        }

        public string NetworkID
        {
            get
            {
                return this.m_NetworkID;
            }
        }

        /// <summary>
        /// Returns the live collection, not a copy.
        /// </summary>
        public StringCollection Folders
        {
            get
            {
                return this.m_Folders;
            }
        }

        public bool Imported
        {
            get
            {
                return this.m_Imported;
            }
            set
            {
                this.m_Imported = value;
            }
        }

        public bool MessageShown
        {
            get
            {
                return this.m_MessageShown;
            }
            set
            {
                this.m_MessageShown = value;
            }
        }

        public string FolderPaths
        {
            get
            {
                return this.folderPaths;
            }
            set
            {
                this.folderPaths = value;
            }
        }
    }
}
