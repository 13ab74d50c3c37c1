namespace BELDADEX
{
	/// <summary>
	/// Lookup of the strings this assembly keeps hidden (SentInvitation's tokens). The resource holding them
	/// does not ship, so every id answers string.Empty.
	/// </summary>
	internal static class Global
	{
		internal static string Decrypt(int id)
		{
			return string.Empty;
		}
	}
}
