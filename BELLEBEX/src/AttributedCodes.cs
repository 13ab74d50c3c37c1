namespace BELLEBEX
{
    /// <summary>
    /// Names of the Outlook toolkit's version database tables, as the log names them.
    /// </summary>
    public static class AttributedCodes
    {
        public static class TABLE_NAME
        {
            // a folder's state table
            public const string FULL_STATE = "FullState";
        }
    }
}
