namespace BELLEBEX
{
    /// <summary>
    /// Names of the network data the manager shares in the team's custom data (data/network,
    /// data/managerFolders/...), and texts of the library's message boxes.
    /// </summary>
    public static class BelleBex
    {
        // attribute holding the value of data/network, data/managerPeerID and the other manager items
        public const string SYNC_ELEMENT_KEY = "value";
        // attributes of a folder under data/managerFolders
        public const string SYNC_ELEMENT_ID = "id";
        public const string SYNC_ELEMENT_PATH = "path";
        public const string SYNC_ELEMENT_OUTLOOK_PATH = "outlookPath";
        // the outlookPath value of a folder that has no Outlook path
        public const string SYNC_VAL_OUTLOOK_PATH = "false";
        public const string SEPARATOR_SEMICOMMA = ";";
        // caption of the library's message boxes
        public const string LicenseString = SyncInfo.productName;
    }
}
