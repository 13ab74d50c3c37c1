namespace BELLEBEX
{
    /// <summary>
    /// The conflict management's hidden strings (numbered S1..S26, P1). Their text does not ship:
    /// each answers string.Empty. DecryptedMsgExtension is the extension of a saved item.
    /// </summary>
    public static class SafeNetLanguageStatic
    {
        public const string S1 = "";
        public const string S2 = "";
        public const string S3 = "";
        public const string S4 = "";
        public const string S5 = "";
        public const string S6 = "";
        public const string S7 = "";
        public const string S8 = "";
        public const string S9 = "";
        public const string S10 = "";
        public const string S17 = "";
        public const string S24 = "";
        public const string S26 = "";
        public const string P1 = "";
        public const string DecryptedMsgExtension = OLProcessor.Constants.FILEEXT_TYPE_MSG;
    }
}
