namespace BELVITOR
{
    /// <summary>
    /// Lookup of the strings this assembly keeps hidden in an embedded resource. That resource does not ship, so
    /// every id answers string.Empty.
    /// </summary>
    internal static class ResourceStrings
    {
        internal static string GetString(int id)
        {
            return string.Empty;
        }
    }
}
