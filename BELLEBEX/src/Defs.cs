namespace BELLEBEX
{
    /// <summary>
    /// Names of the files an Outlook network's initial data is made of, and of the undo folder an
    /// import creates.
    /// </summary>
    public static class Defs
    {
        // exported folder data: prefix + folder ID + extension
        public const string DATAFILEPREFIX = "EG";
        // attachment streams: prefix + data file ID + "." + folder ID + extension
        public const string ATTACHMENTFILEPREFIX = "AT";
        // undo folder: name + network name, then separator + counter while that name is taken
        public const string UNDOFOLDERNAME = "Undo ";
        public const string UNDOFOLDERSEPERATOR = "_";
    }
}
