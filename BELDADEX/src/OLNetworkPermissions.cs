using System.Xml;

namespace BELDADEX
{
	/// <summary>
	/// Class containing the network security permissions.
	/// </summary>
	public class OLNetworkPermissions
	{
		// All variables need to be added to ReadFromXmlNode and WriteToXmlNode
		private bool m_allowInvite;
		/// <summary>
		/// Every flag defaults to false, so the parameterless constructor grants nothing.
		/// </summary>
		private bool m_allowUninvite;
		private bool m_allowAddFolder;
		private bool m_allowRemoveFolder;
		private bool m_allowModifyPermissions;
		private bool m_allowAssignRoles;
		private bool m_allowAdd;
		private bool m_allowModify;
		private bool m_allowDelete;
		private bool m_allowModifyOwn;
		private bool m_allowDeleteOwn;

		/// <summary>
		/// Default constructor
		/// </summary>
		public OLNetworkPermissions()
		{
		}

		/// <summary>
		/// Initializes  new instance of OLNetworkPermissions using a specific role.
		/// </summary>
		/// <param name="role">Role of perminssion</param>
		public OLNetworkPermissions(Role role)
		{
			// Each case assigns all eleven flags, so a new flag must be added to every case, to
			// both XML methods and to Differ.
			switch( role )
			{
				case Role.Administrator:
					m_allowInvite				= true;
					m_allowUninvite				= true;
					m_allowAddFolder			= true;
					m_allowRemoveFolder			= true;
					m_allowModifyPermissions	= true;
					m_allowAssignRoles			= true;
					m_allowAdd					= true;
					m_allowModify				= true;
					m_allowDelete				= true;
					m_allowModifyOwn			= true;
					m_allowDeleteOwn			= true;
					break;

				// SuperUser and StaticSuperUser grant the same set: item rights only, no
				// membership, folder or permission rights.
				case Role.SuperUser:
					m_allowInvite				= false;
					m_allowUninvite				= false;
					m_allowAddFolder			= false;
					m_allowRemoveFolder			= false;
					m_allowModifyPermissions	= false;
					m_allowAssignRoles			= false;
					m_allowAdd					= true;
					m_allowModify				= true;
					m_allowDelete				= true;
					m_allowModifyOwn			= true;
					m_allowDeleteOwn			= true;
					break;

				// A User may add items but may modify or delete only their own.
				case Role.User:
					m_allowInvite				= false;
					m_allowUninvite				= false;
					m_allowAddFolder			= false;
					m_allowRemoveFolder			= false;
					m_allowModifyPermissions	= false;
					m_allowAssignRoles			= false;
					m_allowAdd					= true;
					m_allowModify				= false;
					m_allowDelete				= false;
					m_allowModifyOwn			= true;
					m_allowDeleteOwn			= true;
					break;

				case Role.Guest:
					m_allowInvite				= false;
					m_allowUninvite				= false;
					m_allowAddFolder			= false;
					m_allowRemoveFolder			= false;
					m_allowModifyPermissions	= false;
					m_allowAssignRoles			= false;
					m_allowAdd					= false;
					m_allowModify				= false;
					m_allowDelete				= false;
					m_allowModifyOwn			= false;
					m_allowDeleteOwn			= false;
					break;

				// StaticAdministrator and Owner grant the same set: everything except modifying
				// permissions and assigning roles.
				case Role.StaticAdministrator:
					m_allowInvite				= true;
					m_allowUninvite				= true;
					m_allowAddFolder			= true;
					m_allowRemoveFolder			= true;
					m_allowModifyPermissions	= false;
					m_allowAssignRoles			= false;
					m_allowAdd					= true;
					m_allowModify				= true;
					m_allowDelete				= true;
					m_allowModifyOwn			= true;
					m_allowDeleteOwn			= true;
					break;

				case Role.StaticSuperUser:
					m_allowInvite				= false;
					m_allowUninvite				= false;
					m_allowAddFolder			= false;
					m_allowRemoveFolder			= false;
					m_allowModifyPermissions	= false;
					m_allowAssignRoles			= false;
					m_allowAdd					= true;
					m_allowModify				= true;
					m_allowDelete				= true;
					m_allowModifyOwn			= true;
					m_allowDeleteOwn			= true;
					break;

				case Role.Owner:
					m_allowInvite				= true;
					m_allowUninvite				= true;
					m_allowAddFolder			= true;
					m_allowRemoveFolder			= true;
					m_allowModifyPermissions	= false;
					m_allowAssignRoles			= false;
					m_allowAdd					= true;
					m_allowModify				= true;
					m_allowDelete				= true;
					m_allowModifyOwn			= true;
					m_allowDeleteOwn			= true;
					break;

				// An unknown role grants nothing, the same as Guest.
				default:
					m_allowInvite				= false;
					m_allowUninvite				= false;
					m_allowAddFolder			= false;
					m_allowRemoveFolder			= false;
					m_allowModifyPermissions	= false;
					m_allowAssignRoles			= false;
					m_allowAdd					= false;
					m_allowModify				= false;
					m_allowDelete				= false;
					m_allowModifyOwn			= false;
					m_allowDeleteOwn			= false;
					break;
			}//switch
		}

		/// <summary>
		/// A null node leaves the current values unchanged. Every attribute must be present; a
		/// missing one makes GetNamedItem return null and the Value access throw.
		/// </summary>
		public void ReadFromXmlNode( XmlNode node )
		{
			if( node == null )
				return;

			// Only the exact text "1" reads as true; "true", "0" or any other text reads as false.
			m_allowInvite				= (node.Attributes.GetNamedItem("allowInvite").Value=="1");
			m_allowUninvite				= (node.Attributes.GetNamedItem("allowUninvite").Value=="1");
			m_allowAddFolder			= (node.Attributes.GetNamedItem("allowAddFolder").Value=="1");
			m_allowRemoveFolder			= (node.Attributes.GetNamedItem("allowRemoveFolder").Value=="1");
			m_allowModifyPermissions	= (node.Attributes.GetNamedItem("allowModifyPermissions").Value=="1");
			m_allowAssignRoles			= (node.Attributes.GetNamedItem("allowAssignRoles").Value=="1");
			m_allowAdd					= (node.Attributes.GetNamedItem("allowAdd").Value=="1");
			m_allowModify				= (node.Attributes.GetNamedItem("allowModify").Value=="1");
			m_allowDelete				= (node.Attributes.GetNamedItem("allowDelete").Value=="1");
			m_allowModifyOwn			= (node.Attributes.GetNamedItem("allowModifyOwn").Value=="1");
			m_allowDeleteOwn			= (node.Attributes.GetNamedItem("allowDeleteOwn").Value=="1");
		}

		/// <summary>
		/// Writes "1" or "0" per flag, the form ReadFromXmlNode reads back; a null element writes
		/// nothing.
		/// </summary>
		public void WriteToXmlNode( XmlElement node )
		{
			if( node == null )
				return;

			node.SetAttribute( "allowInvite",				m_allowInvite				?"1":"0");
			node.SetAttribute( "allowUninvite",				m_allowUninvite				?"1":"0");
			node.SetAttribute( "allowAddFolder",			m_allowAddFolder			?"1":"0");
			node.SetAttribute( "allowRemoveFolder",			m_allowRemoveFolder			?"1":"0");
			node.SetAttribute( "allowModifyPermissions",	m_allowModifyPermissions	?"1":"0");
			node.SetAttribute( "allowAssignRoles",			m_allowAssignRoles			?"1":"0");
			node.SetAttribute( "allowAdd",					m_allowAdd					?"1":"0");
			node.SetAttribute( "allowModify",				m_allowModify				?"1":"0");
			node.SetAttribute( "allowDelete",				m_allowDelete				?"1":"0");
			node.SetAttribute( "allowModifyOwn",			m_allowModifyOwn			?"1":"0");
			node.SetAttribute( "allowDeleteOwn",			m_allowDeleteOwn			?"1":"0");
		}

		//--------
		// Differ
		//--------
		/// <summary>
		/// Checks whether or not two objects of OLNetworkPermissions differ.
		/// </summary>
		/// <param name="permissions">Permissions to check against</param>
		/// <returns>True if the objects differ, else false</returns>
		public bool Differ( OLNetworkPermissions permissions )
		{
			// Compares all eleven flags; a null argument throws. Returns true when any one flag
			// differs.
			bool permissionsDiffer = ( m_allowInvite			!= permissions.m_allowInvite			||
				m_allowUninvite				!= permissions.m_allowUninvite			||
				m_allowAddFolder			!= permissions.m_allowAddFolder			||
				m_allowRemoveFolder			!= permissions.m_allowRemoveFolder		||
				m_allowModifyPermissions	!= permissions.m_allowModifyPermissions	||
				m_allowAssignRoles			!= permissions.m_allowAssignRoles		||
				m_allowAdd					!= permissions.m_allowAdd				||
				m_allowModify				!= permissions.m_allowModify			||
				m_allowDelete				!= permissions.m_allowDelete			||
				m_allowModifyOwn			!= permissions.m_allowModifyOwn			||
				m_allowDeleteOwn			!= permissions.m_allowDeleteOwn);

			return permissionsDiffer;
		}

		/// <summary>
		/// Gets or sets wehter or not Invite is allowed.
		/// </summary>
		public bool InviteAllowed
		{
			get{return m_allowInvite;}
			set{m_allowInvite=value;}
		}

		/// <summary>
		/// Gets wehter or not Export data is allowed.
		/// </summary>
		public bool ExportDataAllowed
		{
			// No flag of its own: export follows the invite flag, so setting InviteAllowed also
			// changes this.
			get{return m_allowInvite;}
		}

		/// <summary>
		/// Gets wehter or not Delete network is allowed.
		/// </summary>
		public bool DeleteNetworkAllowed
		{
			// No flag of its own: deleting the network follows the uninvite flag.
			get{return m_allowUninvite;}
		}

		/// <summary>
		/// Gets or sets wehter or not Uninvite is allowed.
		/// </summary>
		public bool UninviteAllowed
		{
			get{return m_allowUninvite;}
			set{m_allowUninvite=value;}
		}

		/// <summary>
		/// Gets or sets wehter or not Add folder is allowed. 
		/// </summary>
		public bool AddFolderAllowed
		{
			get{return m_allowAddFolder;}
			set{m_allowAddFolder=value;}
		}

		/// <summary>
		/// Gets or sets wehter or not Remove folder is allowed. 
		/// </summary>
		public bool RemoveFolderAllowed
		{
			get{return m_allowRemoveFolder;}
			set{m_allowRemoveFolder=value;}
		}

		/// <summary>
		/// Gets or sets wehter or not modifying permissions is allowed. 
		/// </summary>
		public bool ModifyPermissionsAllowed
		{
			get{return m_allowModifyPermissions;}
			set{m_allowModifyPermissions=value;}
		}

		/// <summary>
		/// Gets or sets wehter or not assigning roles is allowed. 
		/// </summary>
		public bool AssignRoleAllowed
		{
			get{return m_allowAssignRoles;}
			set{m_allowAssignRoles=value;}
		}

		/// <summary>
		/// Gets or sets wehter or not add is allowed.
		/// </summary>
		public bool AddAllowed
		{
			get{return m_allowAdd;}
			set{m_allowAdd=value;}
		}

		/// <summary>
		/// Gets or sets wehter or not modifying is allowed. 
		/// </summary>
		public bool ModifyAllowed
		{
			get{return m_allowModify;}
			set{m_allowModify=value;}
		}

		/// <summary>
		/// Gets or sets wehter or not delete is allowed.
		/// </summary>
		public bool DeleteAllowed
		{
			get{return m_allowDelete;}
			set{m_allowDelete=value;}
		}

		/// <summary>
		/// Gets or sets wehter or not modifying own is allowed.
		/// </summary>
		public bool ModifyOwnAllowed
		{
			get{return m_allowModifyOwn;}
			set{m_allowModifyOwn=value;}
		}

		/// <summary>
		/// Gets or sets wehter or not deleting own is allowed.
		/// </summary>
		public bool DeleteOwnAllowed
		{
			get{return m_allowDeleteOwn;}
			set{m_allowDeleteOwn=value;}
		}
	}
}
