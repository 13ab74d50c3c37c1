using System;

namespace BELDADEX
{
	/// <summary>
	/// The mail account data MailData carries: sender, recipients and the SMTP server with its login. MailData
	/// stores the fields encrypted and LoadSerializedMailData decrypts them.
	/// </summary>
	[Serializable]
	public class Data
	{
		public string from;
		public string to;
		public string cc;

		public string server;
		public string user;
		public string pass;
	}
}
