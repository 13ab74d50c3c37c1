namespace BELDADEX {
    public enum Role {
        Unknown = -1,
        Administrator = 0,
        SuperUser = 1,
        User = 2,
        Guest = 3,
        StaticAdministrator = 4,
        StaticSuperUser = 5,
        Owner = 6,
        /// <summary>
        /// Number equals the count of defined roles from zero; Unknown is excluded.
        /// </summary>
        Number = 7
    }
}
