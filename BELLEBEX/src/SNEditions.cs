/*
 * Holds a fixed catalogue of SNEdition values, one public field per edition variant. Each is built
 * from an EditionType, a DurationType, a display name and seven integers whose meaning lies in
 * SNEdition's constructor. These are instance fields, neither static nor readonly, so every
 * SNEditions object constructs its own set and a holder of an instance can replace any entry.
 * Several entries share an EditionType and differ only in duration, name or numbers, so a caller
 * needing one variant must pick its field rather than look it up by type.
 */
using System.Resources;


using BELDADEX;
using SNEdition = BELDADEX.SNEdition;

namespace BELLEBEX
{
	public class SNEditions
	{
		/// <summary>
		/// Placeholder with EditionType.Undefined, DurationType.Unknown, an empty name and -1 in
		/// every numeric slot, distinct from the Unknown entry below.
		/// </summary>
		public SNEdition Empty						= new SNEdition(EditionType.Undefined, DurationType.Unknown, string.Empty, -1, -1, -1, -1, -1, -1, -1);
		/// <summary>
		/// Like FileSharing below, its display name comes from the enum member's ToString rather
		/// than a literal, so renaming that member changes the shown name.
		/// </summary>
		public SNEdition Unknown					= new SNEdition(EditionType.Unknown, DurationType.Product, EditionType.Unknown.ToString(), -1, 0, 0, 0, 1, 2, 1);
		public SNEdition Free						= new SNEdition(EditionType.Free, DurationType.Day30, "SyncNinja Free", -1, 5, 2, 1, 1, 2, 1);
		public SNEdition Special					= new SNEdition(EditionType.Special, DurationType.Day30, "Special Edition", -1, 5, 2, 1, 25, 2, 1);
		/// <summary>
		/// Shares every integer with Press except the first, which is 14 here and 30 there.
		/// </summary>
		public SNEdition ExtendedTrial				= new SNEdition(EditionType.ExtendedTrial, DurationType.Product, "Extended Trial", 14, 3000, 50, 25, 25, 50, 25);
		public SNEdition Press						= new SNEdition(EditionType.Press, DurationType.Product, "Press", 30, 3000, 50, 25, 25, 50, 25);
		public SNEdition FileSharing				= new SNEdition(EditionType.FileSharing, DurationType.Product, EditionType.FileSharing.ToString(), -1, 0, 0, 0, 50, 50, 50);
		public SNEdition CTEdition					= new SNEdition(EditionType.CTEdition , DurationType.Day30, "ct Edition", -1, 5, 2, 1, 25, 2, 1);
		public SNEdition CTKollaborationEdition	= new SNEdition(EditionType.CTKollaborationEdition, DurationType.Day30, "c't Kollaboration Edition", -1, 0, 0, 0, 25, 3, 2);
		public SNEdition ChipEdition				= new SNEdition(EditionType.ChipEdition, DurationType.Day30, "CHIP Edition", -1, 0, 0, 0, 25, 3, 2);
		public SNEdition PCPraxisEdition			= new SNEdition(EditionType.PCPraxisEdition, DurationType.Day30, "PCPraxis Edition", -1, 0, 0, 0, 25, 3, 2);
		public SNEdition ComputerHoyEdition		= new SNEdition(EditionType.ComputerHoyEdition, DurationType.Day30, "Computer Hoy Edition", -1, 5, 2, 1, 25, 2, 1);
		public SNEdition PCActualEdition			= new SNEdition(EditionType.PCActualEdition, DurationType.Day30, "PC Actual Edition", -1, 5, 2, 1, 25, 2, 1);
		public SNEdition PCMagazinEdition			= new SNEdition(EditionType.PCMagazinEdition, DurationType.Day30, "PC Magazin Edition", -1, 5, 2, 1, 25, 2, 1);
		public SNEdition ComputerBildEdition		= new SNEdition(EditionType.ComputerBildEdition, DurationType.Day30, "Computer Bild Edition", -1, 5, 3, 1, 1, 3, 1);
		/// <summary>
		/// Same display name and integers as the previous entry, differing only in EditionType, so
		/// the two cannot be told apart by name.
		/// </summary>
		public SNEdition ComputerBild0908Edition	= new SNEdition(EditionType.ComputerBild0908Edition, DurationType.Day30, "Computer Bild Edition", -1, 5, 3, 1, 1, 3, 1);
		public SNEdition WindowsIntern0908Edition	= new SNEdition(EditionType.WindowsIntern0908Edition, DurationType.Day30, "Windows Intern August 2008 Edition", -1, 5, 2, 1, 1, 2, 1);
		public SNEdition InternetIntern0908Edition= new SNEdition(EditionType.InternetIntern0908Edition, DurationType.Day30, "Internet Intern August 2008 Edition", -1, 5, 2, 1, 1, 2, 1);
		public SNEdition ManagerEdition			= new SNEdition(EditionType.Manager, DurationType.Day30, "Manager Edition", 14, 3000, 100, 100, 100, 100, 100);
		public SNEdition BusinessEdition			= new SNEdition(EditionType.Business, DurationType.Day30, "Business Edition", 14, 3000, 50, 50, 50, 50, 50);
		public SNEdition PersonalEdition			= new SNEdition(EditionType.Personal, DurationType.Day30, "Personal Edition", 14, 300, 3, 2, 10, 3, 10);
		/// <summary>
		/// Same name and integers as PersonalEdition; only the duration differs, Product here
		/// instead of Day30.
		/// </summary>
		public SNEdition PersonalEditionSylavik	= new SNEdition(EditionType.Personal, DurationType.Product, "Personal Edition", 14, 300, 3, 2, 10, 3, 10);
		public SNEdition Personal2EditionSylavik	= new SNEdition(EditionType.Personal, DurationType.Product, "Personal Edition 2 non-expiring", 14, 300, 2, 2, 10, 2, 10);
		public SNEdition Personal5EditionSylavik	= new SNEdition(EditionType.Personal, DurationType.Product, "Personal Edition 5 non-expiring", 14, 1000, 5, 5, 20, 5, 20);
		public SNEdition BusinessEditionSylavik	= new SNEdition(EditionType.Business, DurationType.Product, "Business Edition", 14, 3000, 50, 50, 50, 50, 50);
		/// <summary>
		/// From BusinessEditionSylavik through Business5EditionSylavik the type and numbers are
		/// identical; only the display name separates them.
		/// </summary>
		public SNEdition Business2EditionSylavik	= new SNEdition(EditionType.Business, DurationType.Product, "Business Edition 2 non-expiring", 14, 3000, 50, 50, 50, 50, 50);
		public SNEdition Business3EditionSylavik	= new SNEdition(EditionType.Business, DurationType.Product, "Business Edition 3 non-expiring", 14, 3000, 50, 50, 50, 50, 50);
		public SNEdition Business5EditionSylavik	= new SNEdition(EditionType.Business, DurationType.Product, "Business Edition 5 non-expiring", 14, 3000, 50, 50, 50, 50, 50);
		public SNEdition ManagerEditionSylavik		= new SNEdition(EditionType.Manager, DurationType.Product, "Manager Edition", 14, 3000, 100, 100, 100, 100, 100);
		/// <summary>
		/// These FileSharing variants all pass 0 for the second, third and fourth integers and vary
		/// only the last three.
		/// </summary>
		public SNEdition FileSharingPersonalSylavik	= new SNEdition(EditionType.FileSharing, DurationType.Product, "FileSharing Personal non-expiring", 14, 0, 0, 0, 10, 3, 10);
		public SNEdition FileSharingPersonal5Sylavik= new SNEdition(EditionType.FileSharing, DurationType.Product, "FileSharing Personal 5 non-expiring", 14, 0, 0, 0, 20, 5, 20);
		public SNEdition FileSharingBisunessSylavik	= new SNEdition(EditionType.FileSharing, DurationType.Product, "FileSharing Business non-expiring", 14, 0, 0, 0, 50, 10, 50);
		public SNEdition FileSharingManagerSylavik	= new SNEdition(EditionType.FileSharing, DurationType.Product, "FileSharing Manager non-expiring", 14, 0, 0, 0, 100, 20, 100);
		/// <summary>
		/// Same display name as FileSharingBisunessSylavik but far smaller final values (2, 2, 2
		/// against 50, 10, 50), so the shown name does not tell which applies.
		/// </summary>
		public SNEdition FileSharingBusiness1Sylavik= new SNEdition(EditionType.FileSharing, DurationType.Product, "FileSharing Business non-expiring", 14, 0, 0, 0, 2, 2, 2);
	}
}
