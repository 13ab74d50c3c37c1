namespace SYDERA
{
    /// <summary>
    /// The folder types a new Outlook folder can be created with (ControlCreateFolder's privacy choice, in its
    /// order), as they are handed to the Outlook toolkit.
    /// </summary>
    public static class RAConstants
    {
        public const string STRING_OLADMIN = "OLADMIN";
        public const string STRING_OLFOLDER = "OLFOLDER";
        public const string STRING_OLPRIV = "OLPRIV";
        public const string STRING_OLPRIVT = "OLPRIVT";
        public const string STRING_OLPUBLIC = "OLPUBLIC";
    }
}
