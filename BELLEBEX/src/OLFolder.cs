/*
 * Holds one folder's name, ids, type, path, IPM type and default flag, which can be set from
 * values, copied from another instance or read from an XML node's attributes. ToXml writes the
 * same seven attributes into a new folderInfo element, so the XmlNode constructor can read that
 * element back. CompareTo orders folders by a culture-sensitive comparison of their paths.
 */
using System;
using System.Xml;

namespace BELLEBEX
{
	/// <summary>
	/// Summary description for OLFolder.
	/// </summary>
	public class OLFolder : IComparable
	{
		public OLFolder(string strFolderName, string strFolderID, string strfolderMapiID, string strFolderType, string strFolderPath, string strFolderIPMType, bool bIsDefault)
		{
			this.m_strFolderName = strFolderName;
			this.m_strFolderID = strFolderID;
			this.m_strFolderMapiID = strfolderMapiID;
			this.m_strFolderType = strFolderType;
			this.m_strFolderPath = strFolderPath;
			this.m_strFolderIPMType = strFolderIPMType;
			this.m_IsDefault = bIsDefault;
		}
		
		/// <summary>
		/// copy constructor
		/// </summary>
		/// <param name="rf"></param>
		public OLFolder(OLFolder rf)
		{
			m_strFolderID = rf.m_strFolderID;
			m_strFolderName = rf.m_strFolderName;
			m_strFolderMapiID = rf.m_strFolderMapiID;
			m_strFolderType = rf.m_strFolderType;
			m_strFolderPath = rf.m_strFolderPath;
			m_strFolderIPMType = rf.m_strFolderIPMType;
			m_IsDefault = rf.m_IsDefault;
		}
		
		/// <summary>
		/// All seven attributes must be present, because GetNamedItem returns null for a missing
		/// one and reading Value then throws NullReferenceException.
		/// </summary>
		public OLFolder(XmlNode node)
		{
			this.m_strFolderID = node.Attributes.GetNamedItem("folderId").Value;
			this.m_strFolderName = node.Attributes.GetNamedItem("name").Value;
			this.m_strFolderType = node.Attributes.GetNamedItem("type").Value;
			this.m_strFolderIPMType = node.Attributes.GetNamedItem("ipmType").Value;
			m_IsDefault = false;
			string strIsDefault = node.Attributes.GetNamedItem("isDefault").Value;

			// Only these three spellings set the flag, and any other text such as "1" or "yes"
			// leaves it false; ToXml writes bool.ToString, which gives "True" and so round-trips.
			if(strIsDefault == "True" || strIsDefault == "true" || strIsDefault == "TRUE")
				m_IsDefault = true;
			this.m_strFolderMapiID = node.Attributes.GetNamedItem("mapiId").Value;
			
			this.m_strFolderPath = node.Attributes.GetNamedItem("folderPath").Value;
		}

		/// <summary>
		/// The node is used only for its OwnerDocument, and the new element is returned without
		/// being attached, so the caller must append it; an XmlDocument passed here has a null
		/// OwnerDocument.
		/// </summary>
		public XmlElement ToXml(XmlNode node)
		{
			// folderInfo
			XmlElement folderInfo = node.OwnerDocument.CreateElement("folderInfo");
			folderInfo.SetAttribute("name", this.m_strFolderName);
			folderInfo.SetAttribute("folderId", this.m_strFolderID);
			folderInfo.SetAttribute("folderPath", this.m_strFolderPath);
			folderInfo.SetAttribute("mapiId", this.m_strFolderMapiID);
			folderInfo.SetAttribute("ipmType", this.m_strFolderIPMType ) ;
			folderInfo.SetAttribute("type", this.m_strFolderType) ;
			folderInfo.SetAttribute("isDefault", this.m_IsDefault.ToString()) ;
			return folderInfo;
		}

		#region IComparable Members

		/// <summary>
		/// Any object that is not an OLFolder, null included, makes this instance sort first; a
		/// null path on the other folder sorts before any non-null path.
		/// </summary>
		public int CompareTo(object obj)
		{
			if(obj is OLFolder)
			{
				OLFolder rf = (OLFolder)obj;
				return this.m_strFolderPath.CompareTo(rf.m_strFolderPath);
			}
			else
			{
				return -1;
			}
		}

		#endregion
		#region FoldersMember Information
		
		public string FolderName
		{
			get
			{
				return m_strFolderName;
			}
			set
			{
				m_strFolderName = value;
			}
		}

		/// <summary>
		/// FolderID, FolderType, FolderIPMType and IsDefault have no setter, so they change only
		/// through a constructor.
		/// </summary>
		public string FolderID
		{
			get
			{
				return this.m_strFolderID;
			}
		}

		public string FolderMapiID
		{
			get
			{
				return this.m_strFolderMapiID;
			}
			set
			{
				this.m_strFolderMapiID = value;
			}
		}

		public string FolderType
		{
			get
			{
				return this.m_strFolderType;
			}
		}

		public string FolderPath
		{
			get
			{
				return this.m_strFolderPath;
			}
			set
			{
				this.m_strFolderPath = value;
			}
		}

		public string FolderIPMType
		{
			get
			{
				return this.m_strFolderIPMType;
			}
		}

		public bool IsDefault
		{
			get
			{
				return this.m_IsDefault;
			}
		}

		private string m_strFolderID;
		private string m_strFolderName;
		private	string m_strFolderMapiID;
		private string m_strFolderType;
		private string m_strFolderPath;
		private string m_strFolderIPMType;
		private bool m_IsDefault;
		
		#endregion
	}
}
