/*
 * Describes a set of initial data files by id, file count, total size, creation date and creator
 * peer, with a flag that marks whether the data fields are set. It can be created empty, from
 * values stamped with the current date, or from an XML node. AppendToXml writes the fields back as
 * attributes of an initialData element, so the node constructor can read them again. When the flag
 * is false, only the creator attribute is written.
 */
using System;
using System.Xml;
using BELVITOR;


namespace BELLEBEX
{
	/// <summary>
	/// Summary description for OLInitialData.
	/// </summary>
	public class OLInitialData
	{
		#region Constructors

		/// <summary>
		/// Both the empty and the value constructors take the creator from the current peer when
		/// there is one; otherwise it stays empty.
		/// </summary>
		public OLInitialData()
		{
			this.m_bIsValid = false;
			if ( SyncInfo.Instance.ThisPeer != null )
			{
				m_strCreator = SyncInfo.Instance.ThisPeer.PeerID;
			}
		}

		public OLInitialData( string id, int count, long size)
		{
			this.m_bIsValid = true;
			this.m_strID = id;
			this.m_iFileCount = count;
			this.m_lFilesTotalSize = size;
			this.m_strDateCreated = DateIO.GetDateAsString1();
			if ( SyncInfo.Instance.ThisPeer != null )
			{
				m_strCreator = SyncInfo.Instance.ThisPeer.PeerID;
			}
		}

		public OLInitialData( XmlNode node )
		{
			this.m_bIsValid = false;
			// dataFileId alone decides validity, and once it is present numFiles, dataFileSize and
			// date must be present too, with the counts parseable, or this throws.
			if ( node.Attributes.GetNamedItem( "dataFileId" ) != null )
			{
				this.m_strID = node.Attributes.GetNamedItem( "dataFileId" ).Value.ToString();
				this.m_iFileCount = Int32.Parse( node.Attributes.GetNamedItem( "numFiles" ).Value.ToString() );
				this.m_lFilesTotalSize = Int64.Parse( node.Attributes.GetNamedItem( "dataFileSize" ).Value.ToString() );
				this.m_strDateCreated = node.Attributes.GetNamedItem( "date" ).Value;
				this.m_bIsValid = true;
			}
			if( node.Attributes.GetNamedItem( "creator" ) != null )
			{
				this.m_strCreator = node.Attributes.GetNamedItem( "creator" ).Value;
			}
			else
			{
				this.m_strCreator = String.Empty;
			}
		}
		
		#endregion

		#region Methods
		public virtual void AppendToXml( XmlNode node )
		{
			XmlElement xmlInitialData = node.OwnerDocument.CreateElement( "initialData" );
			if ( this.m_bIsValid )
			{
				xmlInitialData.SetAttribute( "dataFileId", this.m_strID );
				xmlInitialData.SetAttribute( "numFiles", this.m_iFileCount.ToString() );
				xmlInitialData.SetAttribute( "dataFileSize", this.m_lFilesTotalSize.ToString() );
				xmlInitialData.SetAttribute( "date", this.m_strDateCreated );
			}
			xmlInitialData.SetAttribute( "creator", this.m_strCreator );
			node.AppendChild( xmlInitialData );
		}

		#endregion

		#region Misc. Operations

		public bool Created
		{
			get{ return this.m_bIsValid;}
		}

		public string DataFileID
		{
			get{ return this.m_strID;}
		}

		public int FilesCount
		{
			get{ return this.m_iFileCount;}
		}

		public long FilesTotalSize
		{
			get{ return this.m_lFilesTotalSize;}
		}
		
		/// <summary>
		/// Parses the stored string on every read; that string is null for an instance built
		/// without data.
		/// </summary>
		public DateTime CreatedDate
		{
			get{ return DateIO.ConvertStringtoDate1( this.m_strDateCreated ); }
		}

		public string CreationDate
		{
			get
			{
				return m_strDateCreated;
			}
			set
			{
				m_strDateCreated = value;
			}
		}

		public string Creator
		{
			get{ return this.m_strCreator;}
		}

		#endregion

		#region DataMembers

		private string m_strID = string.Empty;
		private int m_iFileCount;
		private long m_lFilesTotalSize;
		private string m_strDateCreated;
		private bool m_bIsValid;
		private string m_strCreator = string.Empty;

		#endregion
	}
}
