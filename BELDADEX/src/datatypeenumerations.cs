namespace BELDADEX
{
	public enum CurrentConnectionType
	{
        DirectConnection = 0,
		Proxy = 1,
		NoConnection = 2,
		// The sync engine's names (P2PState.GetCurrentServerConnType).
		Direct = DirectConnection,
		ViaProxy = Proxy,
		None = NoConnection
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
        /// <summary>
        /// The sync engine's names of the editions above (Undefined: the empty edition), then the
        /// editions that have no counterpart.
        /// </summary>
        Undefined = Empty,
        SpecialType = Special,
        CtType = CTEdition,
        ChipType = ChipEdition,
        PersonalType = Personal,
        PersonalEditionType = Personal,
        BusinessEditionType = Business,
        ManagerType = Manager,
        ComputerBildEdition = ComputerBild,
        ComputerBild0908Edition = ComputerBild0908,
        WindowsIntern0908Edition = WindowsIntern0908,
        InternetIntern0908Edition = InternetIntern0908,
        PCPraxisEdition = PCPraxis,
        PersonalProType = 23,
        VelvaTroType = 24,
        GarreLixType = 25,
        ZenbeRenType = 26,
        TRIAL = 27,
        EDITION_LITE = 28,
        EDITION_PRO = 29,
        EDITION_CORPORATE = 30,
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
        Perpetual = 2,
        /// <summary>
        /// The sync engine's names: Unknown (the empty edition) is Empty; OneTime (a one-time purchase,
        /// no expiry date) and UNLIMITED are Perpetual; Yearly (expires a year on) is Limited. Day30 and
        /// Product, the editions' defaults, have no counterpart.
        /// </summary>
        Unknown = Empty,
        OneTime = Perpetual,
        UNLIMITED = Perpetual,
        Yearly = Limited,
        Day30 = 3,
        Product = 4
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
