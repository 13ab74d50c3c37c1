using System.Xml.XPath;
using System.Security.Cryptography;

namespace CheckUpgrade
{
    /// <summary>
    /// Form1_Load treats FileSharing, CTEdition, Personal, Business, Manager and
    /// CTKollaborationEdition as qualifying editions for the upgrade.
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
        CTKollaborationEdition = 20
    }

    public enum DurationType
    {
        Empty = -1,
        Limited = 1,
        Perpetual = 2
    }
}
