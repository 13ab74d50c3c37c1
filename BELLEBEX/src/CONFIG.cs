namespace BELLEBEX
{
    /// <summary>
    /// Paths and names read from the team custom data and from the Outlook toolkit's profile list.
    /// </summary>
    public static class CONFIG
    {
        // the value of a profile's default flag when it is the default profile
        public const string _1 = "1";

        public static class XML
        {
            public static class Element
            {
                // the shared folders in an Outlook network's custom data
                public const string SyncFolders = "data/managerFolders";
                // the network type entry in a network's custom data (TeamInfo, written by XmlIO.AddParam)
                public const string TeamInformation = "TeamInfo/data[@name='Type']";
            }

            public static class Attribute
            {
                // value attribute of a TeamInfo entry
                public const string Type = "value";
                // attributes of a profile in the profile list
                public const string ProfileName = "Name";
                public const string IsDefault = "IsDefault";
            }
        }

        public static class Outlook
        {
            // the profile Outlook creates by default
            public const string StandardProfile = "Outlook";
        }
    }
}
