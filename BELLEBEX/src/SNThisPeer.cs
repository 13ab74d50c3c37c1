using System;
using System.Xml;
using System.IO;
using BELVITOR;
using BELDADEX;

namespace BELLEBEX
{
	/// <summary>
	/// Represents the peer on this system.
	/// </summary>
	public class SNThisPeer
	{
		bool registered;
		bool expertMode;
		bool useIntegrated;
		string eMail;
		string userName;
		string userID;
		string peerName;
		string peerID;
		ThisPeerLicenseInfo licenseInfo;
		string p2pPeerIDHexString;
		string password = string.Empty;

		/// <summary>
		/// Creates an unregistered SNThisPeer
		/// </summary>
		public SNThisPeer()
		{
			this.registered = false;
			// An unregistered peer has no license, so WriteToXmlFile and SetLicense callers must
			// not rely on LicenseInfo being set.
			this.licenseInfo = null;
		}

		/// <summary>
		/// Creates a registered SNThisPeer
		/// </summary>
		/// <param name="expertMode"></param>
		/// <param name="useIntegrated"></param>
		/// <param name="userName"></param>
		/// <param name="userID"></param>
		/// <param name="peerName"></param>
		/// <param name="peerID"></param>
		/// <param name="password"></param>
		/// <param name="email"></param>
		public SNThisPeer( bool expertMode,
			bool useIntegrated,
			string userName,
			string userID,
			string peerName,
			string peerID,
			string password,
			string email )
		{
			this.registered = true;
			this.expertMode = expertMode;
			this.useIntegrated = useIntegrated;
			this.eMail = email;
			this.userName = userName;
			this.userID = userID;
			this.peerName = peerName;
			this.peerID = peerID;
			this.password = password;
			// A registered peer starts from the current global license and no p2p id; P2PPeerID is
			// then written as an empty attribute.
			this.licenseInfo = new ThisPeerLicenseInfo( SyncInfo.Instance.LicenseInfo );
			this.p2pPeerIDHexString = string.Empty;
		}

		/// <summary>
		/// Reads an SNThisPeer from xml at a specified path.
		/// </summary>
		/// <param name="path">the path to read from.</param>
		public SNThisPeer( string path )
		{
			this.registered = false;
			if ( !File.Exists( path ) )
				return;

			XmlDocument xmlDoc = new XmlDocument();
			try
			{
				while ( !FileIO.CheckForUnlockRead( path ) )
				{
					SyncInfo.Instance.InfoLog.WriteTrace( "The file is busy["
						+ path
						, false );
					return;
				}

				try
				{
					string xmlAsString = BELVITOR.FileIO.ReadTextFileWithoutLock( path );

					SyncInfo.Instance.InfoLog.WriteTrace( "readTextFileWithoutLock="
						+ xmlAsString + "\r\nOLProcessor: " + SyncInfo.Instance.OLProcessor.ToString(), false );

					xmlAsString = EncryptionIO.DecryptString( xmlAsString, SyncInfo.Instance.OLProcessor, true, false );

					xmlDoc.LoadXml( xmlAsString );

					XmlNode root = xmlDoc.SelectSingleNode( "PeerInfo" );

					this.userName = root.Attributes.GetNamedItem( "UserName" ).Value.ToString();
					this.eMail = root.Attributes.GetNamedItem( "Email" ).Value.ToString();
					this.userID = root.Attributes.GetNamedItem( "UserID" ).Value.ToString();
					this.peerName = root.Attributes.GetNamedItem( "PeerName" ).Value.ToString();
					this.peerID = root.Attributes.GetNamedItem( "PeerID" ).Value.ToString();
					// Matches the "True" written by bool.ToString in WriteToXmlFile; any other
					// text, including "true", reads as false.
					this.expertMode = ( root.Attributes.GetNamedItem( "ExpertMode" ).Value.ToString() == "True" );
					this.useIntegrated = ( root.Attributes.GetNamedItem( "UseIntegrated" ).Value.ToString() == "True" );

					// P2PPeerID is optional on read, so a file without it still loads, with an
					// empty id that p2pPeerID reports as 0.
					XmlNode hpeerID = root.Attributes.GetNamedItem( "P2PPeerID" );
					if ( hpeerID != null )
						this.p2pPeerIDHexString = hpeerID.Value.ToString();
					else
						this.p2pPeerIDHexString = string.Empty;

                    XmlNode licenseInfoNode = root.SelectSingleNode("ThisPeerLicenseInfo");
                    this.licenseInfo = new ThisPeerLicenseInfo(licenseInfoNode);
                   
					// Set only after every required attribute and the license node were read; any
					// missing attribute throws a NullReferenceException above and the peer stays
					// unregistered.
					this.registered = true;
				}
				catch ( Exception e )
				{
					// A main file that fails to parse is cloned into the log as ThisPeerBackup and
					// deleted, so the next start sees no file and stays unregistered; a path
					// ending in backup.xml is left in place.
					if ( !path.ToLower().EndsWith( "backup.xml" ) )
					{
						SyncInfo.Instance.InfoLog.WriteTrace( "Having Trouble writing ThisPeer file " + e.ToString(), true );
						SyncInfo.Instance.InfoLog.WriteClone( path, "ThisPeerBackup", true );
						FileIO.DeleteFileComplete( path );
					}
					return;
				}
			}
			catch ( Exception e )
			{
				SyncInfo.Instance.InfoLog.WriteTrace( "Critically Having Trouble Reading ThisPeer file XML file." + e.ToString(), false );

				// no recovery from this situation
				throw e;
			}
		}

		/// <summary>
		/// Writes this SNThisPeer to a specified path.
		/// </summary>
		/// <param name="path">The path to write to.</param>
		public void WriteToXmlFile( string path )
		{
			try
			{
				System.Xml.XmlDocument doc = new System.Xml.XmlDocument();

				XmlProcessingInstruction pi = doc.CreateProcessingInstruction( "xml", "version='1.0' encoding='UTF-8'" );
				XmlNode p0 = doc.AppendChild( pi );
				XmlElement root = doc.CreateElement( "PeerInfo" );
				root.SetAttribute( "Email", this.eMail );
				root.SetAttribute( "UserName", this.userName );
				root.SetAttribute( "UserID", this.userID );
				root.SetAttribute( "PeerName", this.peerName );
				root.SetAttribute( "PeerID", this.peerID );
				root.SetAttribute( "UseIntegrated", this.useIntegrated.ToString() );
				root.SetAttribute( "ExpertMode", this.expertMode.ToString() );
				root.SetAttribute( "P2PPeerID", this.p2pPeerIDHexString );
				// Throws when licenseInfo is null, as after the parameterless constructor; the
				// outer catch logs it and no file is written.
				this.licenseInfo.AppendToXml( root );
				doc.AppendChild( root );

				StringWriter sw = new StringWriter();
				XmlTextWriter xw = new XmlTextWriter( sw );
				doc.WriteTo( xw );
				// The XML is encrypted with the OLProcessor key; the reading constructor decrypts
				// with the same key, so a changed OLProcessor makes saved files unreadable.
				string xmlStr = EncryptionIO.EncryptString( sw.ToString(), SyncInfo.Instance.OLProcessor );
				// StreamWriter truncates the existing file before writing, so a failure during
				// Write can leave it partial; the rethrow is caught by the outer handler and only
				// logged, so callers never see the error.
				using ( StreamWriter file = new StreamWriter( path ) )
				{
					try
					{
						file.Write( xmlStr );
					}
					catch ( Exception e )
					{
						SyncInfo.Instance.InfoLog.Write( "Had trouble writing the SNThisPeer to Disk, the application will not be able to recover."
							+ e.ToString(), true );
						throw e;
					}
				}
				SyncInfo.Instance.InfoLog.WriteTrace( "Wrote the SNThisPeer to the path: "
					+ path, false );
			}
			catch ( Exception e )
			{
				SyncInfo.Instance.InfoLog.Write( "Error writing the file to path: " + path + " exception " + e.ToString(), true );
			}
		}

		/// <summary>
		/// Sets the license information.
		/// </summary>
		/// <param name="info">The information.</param>
		/// <param name="path">The path for this thispeer file.</param>
		public void SetLicense( LicenseInfo info, string path )
		{
			SyncInfo.Instance.InfoLog.Write( "Changing the Thispeer license info", false );
			// The license is replaced in memory first, then persisted; a failed write is only
			// logged, so memory and disk can differ.
			this.licenseInfo = new ThisPeerLicenseInfo( info );
			this.WriteToXmlFile( path );
		}

		#region Getters and Setters
		/// <summary>
		/// Gets the name of the user
		/// </summary>
		public string UserName
		{
			get
			{
				return this.userName;
			}
		}
		/// <summary>
		/// The email address field
		/// </summary>
		public string EmailAddress
		{
			get
			{
				return this.eMail;
			}
		}
		/// <summary>
		/// The user id for ths SNUser
		/// </summary>
		public string UserID
		{
			get
			{
				return this.userID;
			}
		}
		/// <summary>
		/// The peer name for this SNPeer
		/// </summary>
		public string PeerName
		{
			get
			{
				return this.peerName;
			}
		}
		/// <summary>
		/// The peer id for this SNPeer
		/// </summary>
		public string PeerID
		{
			get
			{
				return this.peerID;
			}
		}
		/// <summary>
		/// Whether or not the peer is registered
		/// </summary>
		public bool IsRegistered
		{
			get
			{
				return this.registered;
			}
		}
		/// <summary>
		/// The information on the license for this peer.
		/// </summary>
		public ThisPeerLicenseInfo LicenseInfo
		{
			get
			{
				return this.licenseInfo;
			}
		}
		/// <summary>
		/// The p2p peer id, or 0 when none is known.
		/// </summary>
		[CLSCompliant( false )]
		public ulong p2pPeerID
		{
			set
			{
				this.p2pPeerIDHexString = value.ToString();
			}
			get
			{
				// The stored text is decimal despite the field name: the setter uses
				// ulong.ToString, so 255 is kept as "255" and parsed back with ulong.Parse.
				if ( !string.IsNullOrEmpty( this.p2pPeerIDHexString ) )
					return ulong.Parse( this.p2pPeerIDHexString );
				return 0;
			}
		}

		/// <summary>
		/// Determines whether or not the peer should use integrated security
		/// </summary>
		public bool UseIntegrated
		{
			get
			{
				return this.useIntegrated;
			}
			set
			{
				this.useIntegrated = value;
			}
		}

		///<summary>
		///Determines whether or not the user has expert mode
		///</summary>
		public bool ExpertMode
		{
			get
			{
				return this.expertMode;
			}
		}

		/// <summary>
		/// The file name of the peer's own XML file, Peer.snx, which SyncInfo.InitUser reads.
		/// </summary>
		public string XmlFileName
		{
			get
			{
				return SyncInfo.peerFileName;
			}
		}
		#endregion
	}
}
