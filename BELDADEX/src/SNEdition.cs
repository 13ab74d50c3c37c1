/*
 * An edition's record: its product id, duration kind, name, trial days, its type, a length and the
 * most Outlook and file-sharing folders, peers and networks it allows.
 */
namespace BELDADEX {
    public struct SNEdition {
        public string ProductID;
        public DurationType DurationType;
        public string Name;
        public int DaysTrialExpiresAfter;
        /// <summary>
        /// The limits come in pairs by network kind: OL for Outlook networks, FS for file-sharing
        /// networks.
        /// </summary>
        public int MaxCountOfOLFolders;
        public int MaxCountOfOLPeers; 
        public int MaxCountOfOLNetworks; 
        public int MaxCountOfFSFolders;
        public int MaxCountOfFSPeers;
        public int MaxCountOfFSNetworks; 
        public int Length;
        public EditionType Type;

        /// <summary>
        /// An edition with its limits; LicenseInfo takes a copy from SNEditions and fills in the product id,
        /// name, duration and length.
        /// </summary>
        public SNEdition(EditionType type, DurationType durationType, string name, int daysTrialExpiresAfter,
            int maxCountOfOLFolders, int maxCountOfOLPeers, int maxCountOfOLNetworks,
            int maxCountOfFSFolders, int maxCountOfFSPeers, int maxCountOfFSNetworks)
        {
            ProductID = string.Empty;
            DurationType = durationType;
            Name = name;
            DaysTrialExpiresAfter = daysTrialExpiresAfter;
            MaxCountOfOLFolders = maxCountOfOLFolders;
            MaxCountOfOLPeers = maxCountOfOLPeers;
            MaxCountOfOLNetworks = maxCountOfOLNetworks;
            MaxCountOfFSFolders = maxCountOfFSFolders;
            MaxCountOfFSPeers = maxCountOfFSPeers;
            MaxCountOfFSNetworks = maxCountOfFSNetworks;
            // Length has no constructor parameter, so a constructed edition starts at -1, while
            // default(SNEdition) leaves it 0 and the strings null.
            Length = -1;
            Type = type;
        }
    }
}
