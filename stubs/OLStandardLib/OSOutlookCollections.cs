// Part of the OLStandardLib stand-in (see OSToolsClass.cs): the folder and contact collections the toolkit hands out.
using System.Collections.Generic;

namespace OLStandardLib
{
    public class OSOutlookFolder
    {
        internal OSOutlookFolder(string entryID, string name, string path, bool isDefault)
        {
            EntryID = entryID;
            Name = name;
            Path = path;
            IsDefault = isDefault;
        }

        public string EntryID { get; }

        public string Name { get; }

        /// <summary>The folder's path below its store, e.g. "Contacts\".</summary>
        public string Path { get; }

        public bool IsDefault { get; }
    }

    public class OSOutlookFolderCollection
    {
        internal readonly List<OSOutlookFolder> Items = new List<OSOutlookFolder>();

        public int Count
        {
            get { return Items.Count; }
        }

        public OSOutlookFolder GetAt(uint index)
        {
            return Items[(int)index];
        }
    }

    /// <summary>A contact item's fields (Company, Forename, Surname, Displayname, Email1-3); missing ones are empty.</summary>
    public class OSOutlookContact
    {
        readonly Dictionary<string, string> fields;

        internal OSOutlookContact(Dictionary<string, string> fields)
        {
            this.fields = fields;
        }

        string Field(string name)
        {
            string value;
            return fields.TryGetValue(name, out value) ? value : string.Empty;
        }

        public string Company { get { return Field("Company"); } }

        public string Forename { get { return Field("Forename"); } }

        public string Surname { get { return Field("Surname"); } }

        public string Displayname { get { return Field("Displayname"); } }

        public string Email1 { get { return Field("Email1"); } }

        public string Email2 { get { return Field("Email2"); } }

        public string Email3 { get { return Field("Email3"); } }
    }

    public class OSOutlookContactCollection
    {
        internal readonly List<OSOutlookContact> Items = new List<OSOutlookContact>();

        public int Count
        {
            get { return Items.Count; }
        }

        public OSOutlookContact GetAt(uint index)
        {
            return Items[(int)index];
        }
    }
}
