namespace BELLEBEX
{
    /// <summary>
    /// Texts of the diagnostics windows.
    /// </summary>
    public static class DString
    {
        public const string sOrphanedFoldersInOL = "Orphaned folders in Outlook: ";
    }
}
