/*
 * Builds the header fragment of an invitation's XML and keeps the creator and timestamps it wrote
 * in public fields.
 */
using System;


namespace BELLEBEX
{
	/// <summary>
	/// Summary description for OLInvitationHeader.
	/// </summary>
	public class OLInvitationHeader
	{
		#region Constructors
		
		public OLInvitationHeader()
		{
		}

		#endregion

		#region Methods

		public string CreateNewHeader(string strPeerID)
		{
			this.strPeerIDCreatedBy = strPeerID;
			// Each call overwrites the stored fields, and the two timestamps come from separate
			// UtcNow reads.
			this.strCreatedDate = BELVITOR.DateIO.GetDateAsString2(DateTime.UtcNow);
			this.strLastModified = BELVITOR.DateIO.GetDateAsString2(DateTime.UtcNow);
			return "<header><peerId>"+strPeerID+"</peerId><createDate>"+this.strCreatedDate+"</createDate>"+
                "<lastModified>" + this.strLastModified + "</lastModified>" + "</header>" ;
		}
		#endregion
		#region Data Members

		public string strPeerIDCreatedBy;
		public string strCreatedDate;
		public string strLastModified;

		#endregion
	}
}
