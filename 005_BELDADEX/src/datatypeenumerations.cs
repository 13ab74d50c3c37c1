namespace BELDADEX
{
	public enum CurrentConnectionType
	{
        DirectConnection = 0,
		Proxy = 1,
		NoConnection = 2
	}
	

	
    /// <summary>
    /// Values are numbered explicitly; keep them stable if they are stored or compared as integers.
    /// "nur für Anzeige" marks editions listed for display only.
    /// </summary>
    public enum EditionType
    {
        Empty = -1, //nur für Testpurpose	
        Unknown = 0,  // nur für Anzeige	
        Special = 1, //NFR, internal test, etc.
		Beta = 2,
        Home = 3,
        Pro = 4,
        Free = 5,
        FileSharing = 6, //nur für Anzeige	
        CTEdition = 7, //nur für Anzeige	
        ComputerHoyEdition = 8, // nur für Anzeige	
        PCActualEdition = 9, //nur für Anzeige
        PCMagazinEdition = 10, //nur für Anzeige
        ExtendedTrial = 11, //nur für Anzeige
        Press = 12, //nur für Anzeige
        ComputerBild = 13, //nur für Anzeige
        ComputerBild0908 = 14, //nur für Anzeige
        WindowsIntern0908 = 15, //nur für Anzeige
        InternetIntern0908 = 16, //nur für Anzeige
        Personal = 17,
        Business = 18,
        Manager = 19,
        CTKollaborationEdition = 20, //nur für Anzeige	
        ChipEdition = 21, //nur für Anzeige	
        PCPraxis = 22, //nur für Anzeige	
    }



    public enum DurationType
    {
        /// <summary>
        /// Both None and Empty mean no real license duration; Empty is negative, like
        /// EditionType.Empty.
        /// </summary>
        None = 0, // for state if no license is used, e.g. a free version -> typ Home
        Empty = -1,  // for test purpose

        Limited = 1,
        Perpetual = 2
    }



    //Language description
    public struct LanguageDescription
    {
        public string LanguageCode;
        public string ShortName;
        public string NativeName;
        public string EnglishName;
        public string PicCreateNewPath;
        public string PicUseExistingPath;
    }


}
