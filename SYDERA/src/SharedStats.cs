namespace SYDERA
{
    /// <summary>
    /// Names and values of the usage statistics the wizard records (GUIInterface.InsertStat).
    /// </summary>
    public static class SharedStats
    {
        public const string UX_USER_INV_OL = "ux_user_inv_ol";
        public const string UX_USER_INV_FS = "ux_user_inv_fs";
        public const string UX_OLNW_INVITE = "ux_olnw_invite";
        public const string UX_OLNW_EXPAND = "ux_olnw_expand";
        public const string UX_OLNW_JOIN = "ux_olnw_join";
        public const string SUCCESS = "success";
        public const string FAILED = "failed";
    }
}
