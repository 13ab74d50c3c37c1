namespace SYDERAInterface
{
	/// <summary>
	/// Lookup of the strings TagStoreInfo and TagFolderInfo keep hidden in an embedded resource. That resource
	/// does not ship, so every id answers string.Empty.
	/// </summary>
	internal static class a
	{
		internal static string k(int id)
		{
			return string.Empty;
		}
	}
}
