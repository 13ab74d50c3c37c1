namespace BELDADEX {
    /// <summary>
    /// Value 1 is not defined; casting 1 still compiles but names no member.
    /// </summary>
    public enum NetworkType
    {
        Unknown = -1,
        Integrated = 0,
        Filesharing = 2,
        /// <summary>
        /// The other parts' names of the two types: the Outlook (online) network (an Email invitation; the
        /// main window's OL, Outlook, Online) and the file-sharing network (a FileSynchronization
        /// invitation; FS, FileSystem). The names after OwnedNetwork have no counterpart.
        /// </summary>
        Email = Integrated,
        OL = Integrated,
        Outlook = Integrated,
        Online = Integrated,
        FileSynchronization = Filesharing,
        FS = Filesharing,
        FileSystem = Filesharing,
        /// <summary>The main window's network with folders of its own (its add and remove folder items).</summary>
        OwnedNetwork = Filesharing,
        SelfHosting = 4,
        Local = 5,
        Buddy = 6,
        DevicePeer = 7,
        OLNetDefault = 8,
        PERSONAL = 9,
        Primary = 10,
        Secondary = 11,
        User = 12,
    }
}
