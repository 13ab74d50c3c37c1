namespace BELDADEX {
    /// <summary>
    /// A struct, so a default instance has every limit at zero and strings null.
    /// </summary>
    public struct SNEdition {
        public string ProductID;
        public DurationType DurationType;
        public string Name;
        public int DaysTrialExpiresAfter;
        public int MaxCountOfOLFolders;
        public int MaxCountOfOLPeers; 
        public int MaxCountOfOLNetworks; 
        public int MaxCountOfFSFolders;
        public int MaxCountOfFSPeers;
        public int MaxCountOfFSNetworks; 
        /// <summary>
        /// Length is a separate field alongside the day count; both default to zero.
        /// </summary>
        public int Length;
        public EditionType Type;
    }
}
