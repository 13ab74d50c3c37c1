namespace BELLEBEX
{
    /// <summary>
    /// The message types of an Outlook notification: the text of a notification file's first line
    /// (OLNotification.MessageType, read in lower case).
    /// </summary>
    public static class OLNotificationMessageType
    {
        public const string Create = "create";
        public const string Modify = "modify";
        public const string Move = "move";
        public const string Delete = "delete";
        public const string RecordModify = "record_modify";
        public const string RecordUnlink = "record_unlink";
        public const string RecordDelete = "record_delete";
        public const string FolderCreate = "folder_create";
        public const string FolderModify = "folder_modify";
        public const string FolderDelete = "folder_delete";
    }
}
