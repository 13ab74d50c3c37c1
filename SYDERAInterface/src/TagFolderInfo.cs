/*
 * Describes one folder read from an XML element. The constructor copies the folder's name, type,
 * item type, default flag and MAPI id from the element's attributes. It also gives the folder a
 * newly generated id and builds its path from a given prefix. AppendToXml writes these values back
 * out as a new child element. CompareTo orders folders by the built path, so sorting groups them
 * by path.
 */
using System;
using System.Windows.Forms;
using System.Xml;


namespace SYDERAInterface
{
    public class TagFolderInfo: IComparable
    {
        private string strName;
        private string strID;
        private string strMapiID;
        private string strType;
        private string strPath;
        private string strIPMType;
        private bool bDefault;
        /// <summary>
        /// Every attribute read here must exist on the node, because GetNamedItem returns null for
        /// a missing one and reading .Value then throws.
        /// </summary>
        public TagFolderInfo(XmlNode node, string path)
        {
            strName = node.Attributes.GetNamedItem(a.k( -1593432614)).Value;
            // The id is a new GUID on each construction, so building from the same node twice
            // gives two different ids.
            strID = Guid.NewGuid().ToString();
            strType = node.Attributes.GetNamedItem(a.k( -1593426976)).Value;
            strIPMType = node.Attributes.GetNamedItem(a.k( -1593426947)).Value;
            // The folder is default for any value other than the one compared against, including
            // the same text in a different case.
            bDefault = (node.Attributes.GetNamedItem(a.k( -1593426997)).Value.CompareTo(a.k( -1593434101)) == 0 ? false : true);
            strMapiID = node.Attributes.GetNamedItem(a.k( -1593426983)).Value;
            // The path is the given prefix, then the name, then a fixed suffix.
            strPath = path + strName + a.k( -1593433662);
        }

        /// <summary>
        /// Any object that is not a TagFolderInfo, null included, returns -1, so this folder sorts
        /// ahead of it; otherwise the string comparison of the two paths decides.
        /// </summary>
        public int CompareTo(Object obj)
        {
            if (obj is TagFolderInfo)
            {
                TagFolderInfo fi = (TagFolderInfo)obj;
                return strPath.CompareTo(fi.strPath);
            }

            return -1;
        }
        public void AppendToXml(XmlNode node)
        {
            // The element is created by node's owner document, so node must belong to a document
            // and must not be the document itself, whose OwnerDocument is null.
            XmlElement elel = node.OwnerDocument.CreateElement(a.k( -1593426985));
            elel.SetAttribute(a.k( -1593427013), strName);
            elel.SetAttribute(a.k( -1593427020), strID);
            elel.SetAttribute(a.k( -1593431003), strPath);
            elel.SetAttribute(a.k( -1593427057), strMapiID);
            elel.SetAttribute(a.k( -1593426947), strIPMType);
            elel.SetAttribute(a.k( -1593430950), strType);
            // bool.ToString writes the flag as "True" or "False".
            elel.SetAttribute(a.k( -1593430953), bDefault.ToString());
            node.AppendChild(elel);
        }

        public string FolderName { get { return strName; } }
        public string FolderID { get { return strID; } }
        /// <summary>
        /// Only the MAPI id and the path can change after construction; the other properties keep
        /// the values read from the node.
        /// </summary>
        public string FolderMapiID { get { return strMapiID; } set { strMapiID = value; } }
        public string FolderType { get { return strType; } }
        public string FolderPath { get { return strPath; } set { strPath = value; } }
        public string FolderIPMType { get { return strIPMType; } }
        public bool IsDefault { get { return bDefault; } }

        /// <summary>
        /// Folder types (the container class a folder holds) that the folder tree shows with their own icon.
        /// </summary>
        public static class ExchUIGenericFolders
        {
            public const string ExchUIFolderInbox = "IPF.Note";
            public const string ExchUIFolderCalendar = "IPF.Appointment";
            public const string ExchUIFolderContact = "IPF.Contact";
            public const string ExchUIFolderTask = "IPF.Task";
            public const string ExchUIFolderNote = "IPF.StickyNote";
            public const string ExchUIFolderSearch = "IPF.Search";
        }

        /// <summary>
        /// Item classes of task and journal folders (compared with FolderIPMType) and the type of a sync folder.
        /// </summary>
        public static class ExchUIDefinedFolders
        {
            public const string ExchUIFolderIPMTask = "IPM.Task";
            public const string ExchUIFolderIPMJournal = "IPM.Activity";
            public const string ExchUIFolderSFolder = "IPF.SFolder";
        }
    }
}
