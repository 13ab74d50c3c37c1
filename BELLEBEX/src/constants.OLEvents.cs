namespace BELLEBEX
{
    /// <summary>
    /// The Outlook event names of the older notification processing (SyncEngine.LegacyNotificationLoop), the special
    /// item lines it skips and the clone types it logs under.
    /// </summary>
    public static class constants
    {
        // message types of a notification file (its first line, in lower case)
        public const string OLEVENT_RECORDEDIT_BACKUP = "record_backup";
        public const string OLEVENT_RECORDEDIT_BACKUPCREATE = "record_backupcreate";
        public const string OLEVENT_RECORDEDIT_RECORDADD = "record_add";
        public const string OLEVENT_RECORDEDIT_RECORDCREATE = "record_create";
        public const string OLEVENT_RECORDEDIT_RECORDEDIT = "record_edit";
        public const string OLEVENT_RECORDEDIT_RECORDMOVE = "record_move";
        public const string OLEVENT_RECORDEDIT_RECORDDELETE = "record_delete";
        public const string OLEVENT_FOLDEREDIT_FOLDERRENAME = "folder_rename";
        public const string OLEVENT_FOLDEREDIT_FOLDERMOVE = "folder_move";
        public const string OLEVENT_FOLDEREDIT_FOLDERCREATE = "folder_create";
        public const string OLEVENT_FOLDEREDIT_SUBFOLDERCREATE = "subfolder_create";

        // special entry lines of a notification file (OLNotification.SpecialEntryType)
        public const string SPECIAL_ITEM_CALLLOG = "special:calllog";
        public const string SPECIAL_ITEM_CONTACTS = "special:contacts";
        public const string SPECIAL_ITEM_CALENDAR = "special:calendar";
        public const string SPECIAL_ITEM_DISTLIST = "special:distlist";

        // extension of a record file sent beside a request
        public const string SNFILETYPE_RECORD = ".snr";

        // clone types of LogIO.WriteClone
        public const string FILEPREFIX_OUTLOOKHIDDEN = "Outlook Hidden";
        public const string FILEPREFIX_OUTLOOKUNSYNCABLE = "Outlook Unsyncable";
        public const string FILEPREFIX_XMLSYNCREQUEST = "XML Sync Request";
    }
}
