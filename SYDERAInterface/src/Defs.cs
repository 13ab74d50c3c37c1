namespace SYDERAInterface
{
	/// <summary>
	/// Texts GUIInterface puts together: the registry time stamps, the settings database's file name, the tool
	/// tip's queue lines and the offline peers' entries.
	/// </summary>
	internal static class Defs
	{
		// time stamp of the values stored for the monitoring app
		public const string c_sDateFormat = "yyyy-MM-dd HH:mm:ss";
		// the settings database (table Settings) in the config folder
		public const string c_sDatabaseName = "\\SNData.db";
		// the number of files in each queue of SyncInfo's transfer status tables
		public const string c_sKLangTotalStatus = "Files";
		public const string c_sNewLine = "\n";
		// "<queue> (<network type>):\n<files>" and "<peer name> (<e-mail>)"
		public const string c_sDLMsgInformation = " (";
		public const string c_sColonNewLine = "):\n";
		public const string c_sSqm4 = ")";
		public const string c_sError = "Error: ";
	}
}
