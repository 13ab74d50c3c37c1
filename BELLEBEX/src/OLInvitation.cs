/*
 * Holds the fields shared by the invitation kinds: ids, path, peer ids, network name, data file
 * count, type and file name. It has no behaviour of its own; derived classes fill the settable
 * properties in their constructors, and any field not assigned keeps its default.
 */
using BELVITOR;


namespace BELLEBEX
{
	/// <summary>
	/// Summary description for OLInvitation.
	/// </summary>
	public abstract class OLInvitation
	{
		#region Constructors

		public OLInvitation()
		{
		}

		#endregion
		
		#region Public Members

		public string InvitationID
		{
			get{ return this.m_strInvitationID; }
			set{ this.m_strInvitationID = value; }
		}

		public OPSInvitationType InvitationType
		{
			get{ return this.m_oInvitationType; }
			set{ this.m_oInvitationType = value; }
		}

		public string InvitationPath
		{
			get{ return this.m_strInvitationPath; }
			set{ this.m_strInvitationPath = value;}
		}

		public string SmallID
		{
			get{ return this.m_strSmallID; }
			set{ this.m_strSmallID = value; }
		}

		public string PeerId
		{
			get{ return this.m_strPeerID; }
			set{ this.m_strPeerID = value; }
		}

		public string AuthorPeerId
		{
			get{ return this.m_strAuthorPeerID; }
			set{ this.m_strAuthorPeerID = value;}
		}

		public string NetworkName
		{
			get{ return this.m_strNetworkName; }
			set{ this.m_strNetworkName = value;}
		}
		
		public int CountOfDataFiles
		{
			get{ return this.m_iCountOfDataFiles; }
			set{ this.m_iCountOfDataFiles = value; }
		}

		/// <summary>
		/// Every string property starts as null, since none of the fields has an initializer.
		/// </summary>
		public string InvitationFileName
		{
			get{ return this.m_strInvitationFileName; }
			set{ this.m_strInvitationFileName = value; }
		}
		#endregion

		#region OPS Data Members
		
		private string m_strPeerID;
		private string m_strAuthorPeerID;
		private string m_strNetworkName;
		private int m_iCountOfDataFiles;
		private string m_strInvitationID;
		/// <summary>
		/// UnKnown is the first member, so it is the default value of m_oInvitationType until a
		/// constructor assigns a type.
		/// </summary>
		public enum OPSInvitationType {UnKnown,
										SinglePartners,
										MultiplePeers,
										MultiplePartners
									  }

		private OPSInvitationType m_oInvitationType;
		private string m_strInvitationPath;
		private string m_strSmallID;
		private string m_strInvitationFileName;

		#endregion
	}
}
