/*
 * Defines the edition and duration types a license can carry, plus a table of preset editions,
 * each holding a name, trial days and six count limits. Every SNEdition value is built through one
 * constructor that leaves ProductID empty and Length at -1. SNEditions holds one preset per
 * edition as instance fields, so every SNEditions object builds its own set.
 */
using System.Xml.XPath;
using System.Security.Cryptography;

namespace CheckUpgrade
{
    /// <summary>
    /// Each member has an explicit value; Empty, at -1, lies below the 0 to 22 range used by all
    /// the other members.
    /// </summary>
    public enum EditionType
    {
        Empty = -1,

		Unknown = 0,
		Special = 1,
		Beta = 2,
		Home = 3,
		Pro = 4,
		Free = 5,
		FileSharing = 6,
		CTEdition = 7,
		ComputerHoyEdition = 8,
		PCActualEdition = 9,
		PCMagazinEdition = 10,
		ExtendedTrial = 11,
		Press = 12,
		ComputerBild = 13,
		ComputerBild0908 = 14,
		WindowsIntern0908 = 15,
		InternetIntern0908 = 16,

        Personal = 17,
        Business = 18,
        Manager = 19,
        CTKollaborationEdition = 20,
        ZalneTia = 21,
        ZalneTia0908 = 22
    }

    /// <summary>
    /// Has no member with value 0, so a default-initialised DurationType matches none of the named
    /// values.
    /// </summary>
    public enum DurationType
    {
        Empty = -1,
        Limited = 1,
        Perpetual = 2
    }

    /// <summary>
    /// An edition and its limits. A struct: LicenseInfo takes a copy from SNEditions and fills in the product
    /// id, name, duration and length.
    /// </summary>
    public struct SNEdition
    {
        public string ProductID;
        public DurationType DurationType;
        public string Name;
        /// <summary>
        /// -1 in most presets below; 14 only in FileSharing, ManagerEdition, BusinessEdition and
        /// PersonalEdition.
        /// </summary>
        public int DaysTrialExpiresAfter;
        public int MaxCountOfOLFolders;
        public int MaxCountOfOLPeers;
        public int MaxCountOfOLNetworks;
        public int MaxCountOfFSFolders;
        public int MaxCountOfFSPeers;
        public int MaxCountOfFSNetworks;
        /// <summary>
        /// Starts at -1 from the constructor, so -1 means no length has been set yet.
        /// </summary>
        public int Length;
        public EditionType Type;

        /// <summary>
        /// Arguments run type, duration, name, trial days, then the three OL limits (folders,
        /// peers, networks), then the three FS limits in the same order; ProductID and Length take
        /// no argument.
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
            Length = -1;
            Type = type;
        }
    }

    /// <summary>
    /// The editions a product id maps to (LicenseInfo.GetCurrentEdition), each with its type and limits.
    /// </summary>
    public class SNEditions
    {
        /// <summary>
        /// Traced through the constructor: 5 OL folders, 2 OL peers, 1 OL network, 1 FS folder, 2
        /// FS peers, 1 FS network, and trial days of -1.
        /// </summary>
        public SNEdition Free = new SNEdition(EditionType.Free, DurationType.Perpetual, "Free", -1, 5, 2, 1, 1, 2, 1);
        public SNEdition Special = new SNEdition(EditionType.Special, DurationType.Perpetual, "Special Edition", -1, 5, 2, 1, 25, 2, 1);
        /// <summary>
        /// Sets all three OL limits to 0 and each FS limit to 50; CTKollaborationEdition below also
        /// has zero OL limits.
        /// </summary>
        public SNEdition FileSharing = new SNEdition(EditionType.FileSharing, DurationType.Perpetual, "FileSharing", 14, 0, 0, 0, 50, 50, 50);
        public SNEdition CTEdition = new SNEdition(EditionType.CTEdition, DurationType.Perpetual, "c't-Edition", -1, 5, 2, 1, 25, 2, 1);
        public SNEdition CTKollaborationEdition = new SNEdition(EditionType.CTKollaborationEdition, DurationType.Perpetual, "c't Edition Kollaboration", -1, 0, 0, 0, 25, 3, 2);
        public SNEdition ComputerHoyEdition = new SNEdition(EditionType.ComputerHoyEdition, DurationType.Perpetual, "Computer Hoy Edition", -1, 5, 2, 1, 25, 2, 1);
        public SNEdition PCActualEdition = new SNEdition(EditionType.PCActualEdition, DurationType.Perpetual, "PC Actual Edition", -1, 5, 2, 1, 25, 2, 1);
        public SNEdition PCMagazinEdition = new SNEdition(EditionType.PCMagazinEdition, DurationType.Perpetual, "PC Magazin Edition", -1, 5, 2, 1, 25, 2, 1);
        public SNEdition WindowsIntern0908Edition = new SNEdition(EditionType.WindowsIntern0908, DurationType.Perpetual, "Windows Intern Edition", -1, 5, 2, 1, 1, 2, 1);
        public SNEdition InternetIntern0908Edition = new SNEdition(EditionType.InternetIntern0908, DurationType.Perpetual, "Internet Intern Edition", -1, 5, 2, 1, 1, 2, 1);
        public SNEdition ZalneTiaEdition = new SNEdition(EditionType.ZalneTia, DurationType.Perpetual, "Zalnetia Edition", -1, 5, 2, 1, 1, 2, 1);
        public SNEdition ZalneTia0908Edition = new SNEdition(EditionType.ZalneTia0908, DurationType.Perpetual, "Zalnetia-Edition", -1, 5, 2, 1, 1, 2, 1);
        public SNEdition ManagerEdition = new SNEdition(EditionType.Manager, DurationType.Perpetual, "Manager Edition", 14, 3000, 100, 100, 100, 100, 100);
        /// <summary>
        /// The only preset with DurationType.Limited; every other preset here is Perpetual.
        /// </summary>
        public SNEdition BusinessEdition = new SNEdition(EditionType.Business, DurationType.Limited, "Business Edition", 14, 3000, 50, 50, 50, 50, 50);
        public SNEdition PersonalEdition = new SNEdition(EditionType.Personal, DurationType.Perpetual, "Personal Edition", 14, 300, 3, 2, 10, 3, 10);
    }
}
