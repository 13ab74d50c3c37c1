namespace BELDADEX
{
	/// <summary>
	/// Keys of the message tables DatabaseIO stores user messages from.
	/// </summary>
	public sealed class DBConstants
	{
		public const string ID = "ID";
		public const string Start = "Start";
		public const string End = "End";
		public const string Message = "Message";
		public const string Duration = "Duration";
		public const string Type = "Type";
		public const string Style = "Style";
		public const string Shown = "Shown";
		public const string Buttons = "Buttons";
		public const string Inients = "Inients";

		private DBConstants() { }
	}
}
