using System;




namespace BELDADEX
{
	/// <summary>
	/// Class that describes a sent invitation. Used to cancel an invitation.
	/// </summary>
	public class SentInvitation
	{
		private string networkID = String.Empty;
		private string recipient = String.Empty;
		private string role = String.Empty;

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="sentInvitation">the email CoSign sent for the invitation</param>
		public SentInvitation(string sentInvitation)
		{
			string startToken = (Global.Decrypt(-155246077));
			string endByToken = (Global.Decrypt(-155246026));
			string roleStartToken = (Global.Decrypt(-155246045));

			// Any failure, such as null input or a missing token (IndexOf returns -1 and Substring
			// throws), stops parsing. Fields already set keep their values and the rest stay
			// empty.
			try
			{
				// Searches run on a lower-cased copy, so tokens match only if they are lower case,
				// and the indexes assume lowering keeps the length.
				int startIndex = sentInvitation.ToLower().IndexOf(startToken);
				// The network ID is the second '_'-separated piece before the start token.
				networkID = sentInvitation.Substring(0, startIndex).Split('_')[1].Trim() ;
				int endIndex = sentInvitation.ToLower().IndexOf(endByToken);
				recipient = sentInvitation.Substring(startIndex + startToken.Length, endIndex - (startIndex + startToken.Length)).Split(':')[1].Trim();

				startIndex = sentInvitation.ToLower().IndexOf(roleStartToken);
				role = sentInvitation.Substring(startIndex + roleStartToken.Length);

				endIndex = role.IndexOf((Global.Decrypt(-155245621)));
				role = role.Substring(0, endIndex);
			}
			catch (Exception)
			{}
		}

		/// <summary>
		/// Network ID for the sent invitation
		/// </summary>
		public string NetworkID
		{
			get {return networkID;}
		}

		/// <summary>
		/// Recipient e-mail address
		/// </summary>
		public string Recipient
		{
			get {return recipient;}
		}

		/// <summary>
		/// Role
		/// </summary>
		public string Role
		{
			get {return role;}
		}

	}
}
