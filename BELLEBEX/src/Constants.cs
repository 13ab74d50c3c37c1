namespace BELLEBEX
{
    /// <summary>
    /// Names and values of a network's files in its sharing folder and of its private file.
    /// </summary>
    public class Constants
    {
        // suffixes of files the P2P engine is still transferring or manages itself
        public const string P2PFileDownloaded = ".p2pdownloaded";
        public const string P2PFileScheduled = ".p2p";
        public const string PlatformManagedFile = "desktop.ini";

        // GetDownloadStatus answers a percentage of the initial data found
        public const string StatusNotDownloaded = "0";
        public const string StatusDownloaded = "100";

        // placeholder of the folder count in the NotManagerFoundInvMessage text
        public const string VarUserSend = "<count>";
        // joins network ID and data file ID in the key of an invitation notification
        public const string UserNotificationKeyJoinToken = "|";
        // file in the config folder with the members waiting for a folder's initial data
        public const string WaitingList = "WaitingList.dat";
        // initial data packages are named prefix + data file ID + "-" + package name
        public const string DataFilePrefix = "EG-";
        public const string NetworkFileExtension = ".snx";
        public const string XMLExtension = ".xml";

        // the folder elements of the private network file and their path attribute
        public const string FolderId = ".//FOLDER";
        public const string UIPath = "PATH";

        // the Outlook toolkit's values, under the names the engine uses them by
        public const string SN_INITIALOBJECTID = OLProcessor.Constants.SN_INITIALOBJECTID;
        public const string FILEEXT_TYPE_MSG = OLProcessor.Constants.FILEEXT_TYPE_MSG;
    }
}
