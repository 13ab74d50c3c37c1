namespace SYDERA
{
    /// <summary>
    /// Names the address book reads: the attributes of the profile list (BELLEBEX CONFIG) and the columns of its
    /// contacts grid, which are the properties of OutlookContactInfo. A contact with several addresses is split
    /// into rows that each carry one address in Email1 (the visible address column); Email2/Email3 and the
    /// fore name are hidden.
    /// </summary>
    public static class Constants
    {
        public const string OLDetailsContactName = BELLEBEX.CONFIG.XML.Attribute.ProfileName;
        public const string OLDetailsContactIsDefault = BELLEBEX.CONFIG.XML.Attribute.IsDefault;
        public const string S_TRUE = BELLEBEX.CONFIG._1;

        public const string LOADCONTACT_COMPANY = "Company";
        public const string LOADCONTACT_DISPLAYNAME = "DisplayName";
        public const string LOADCONTACT_SEPARATED_EMAIL1 = "SurName";
        public const string LOADCONTACT_ADDRESS = "Email1";
        public const string LOADCONTACT_EMAIL1 = "ForeName";
        public const string LOADCONTACT_EMAIL2 = "Email2";
        public const string LOADCONTACT_EMAIL3 = "Email3";
    }
}
