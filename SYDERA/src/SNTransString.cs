namespace SYDERA
{
    /// <summary>
    /// Fixed pieces of text the wizard puts into or around translated messages: the placeholders the
    /// translations carry (replaced with numbers and names) and punctuation.
    /// </summary>
    public static class SNTransString
    {
        public const string MAXIMUM = "<maximum>";
        public const string USERS = "<users>";
        public const string EDITIONTYPE = "<editiontype>";
        public const string REPLACE32or64Bit = "<32or64bit>";
        public const string NEED32Bit = "32-bit\"";
        public const string NEED32Bit2Second = "\" / \"";
        public const string OEM64Bit = "OEM 64";
        public const string SPLASH_TEXT = "Syncura";
        public const string QUOTE = "\"";
        public const string COLON = ":";
        public const string BackSlash = "\\";
        public const string NewLine = "\n";
    }
}
