/*
 * Holds nine yes/no rights a member has in a network and round-trips them through XML attributes.
 * The rights start either all false or from a fixed table chosen by Role. ReadFromXmlNode and
 * WriteToXmlNode use the same nine attribute names and the literal strings "true" and "false", so
 * a set written by one reads back unchanged by the other. Differ compares two sets flag by flag.
 * Every flag is also a read-write property, so a role's defaults can be overridden after
 * construction.
 */
using System.Xml;
namespace BELDADEX {
	public class FSNetworkPermissions {
		/// <summary>
		/// Each flag starts false, so the parameterless constructor grants nothing until values are
		/// set or read from XML.
		/// </summary>
		private bool inviteAllowed = false;
		private bool deleteNetworkAllowed = false;
		private bool modifyPermissionsAllowed = false;
		private bool assignRoleAllowed = false;
		private bool addAllowed = false;
		private bool modifyAllowed = false;
		private bool deleteAllowed = false;
		private bool modifyOwnAllowed = false;
		private bool deleteOwnAllowed = false;
		public FSNetworkPermissions() {}

		/// <summary>
		/// Constructor for creating a FSNetworkPermissions with default permissions for the parameter role passed in.
		/// </summary>
		/// <param name="role"></param>
		public FSNetworkPermissions(Role role) {
			// Each case assigns all nine flags, so the result depends only on the role and not on
			// the field initializers.
			switch (role) {
				#region Administrator
				// Administrator is the only role that gets every flag, including changing
				// permissions and assigning roles.
				case Role.Administrator:
					inviteAllowed = true;
					deleteNetworkAllowed = true;
					modifyPermissionsAllowed = true;
					assignRoleAllowed = true;
					addAllowed = true;
					modifyAllowed = true;
					deleteAllowed = true;
					modifyOwnAllowed = true;
					deleteOwnAllowed = true;
					break;
				#endregion
				#region Super User
				// SuperUser may add, modify and delete any item but has no network-level rights
				// such as inviting or deleting the network.
				case Role.SuperUser:
					inviteAllowed = false;
					deleteNetworkAllowed = false;
					modifyPermissionsAllowed = false;
					assignRoleAllowed = false;
					addAllowed = true;
					modifyAllowed = true;
					deleteAllowed = true;
					modifyOwnAllowed = true;
					deleteOwnAllowed = true;
					break;
				#endregion
				#region User
				// User may add items but can modify or delete only its own.
				case Role.User:
					inviteAllowed = false;
					deleteNetworkAllowed = false;
					modifyPermissionsAllowed = false;
					assignRoleAllowed = false;
					addAllowed = true;
					modifyAllowed = false;
					deleteAllowed = false;
					modifyOwnAllowed = true;
					deleteOwnAllowed = true;
					break;
				#endregion
				#region Guest
				// Guest gets no rights at all, the same result as the default branch.
				case Role.Guest:
					inviteAllowed = false;
					deleteNetworkAllowed = false;
					modifyPermissionsAllowed = false;
					assignRoleAllowed = false;
					addAllowed = false;
					modifyAllowed = false;
					deleteAllowed = false;
					modifyOwnAllowed = false;
					deleteOwnAllowed = false;
					break;
				#endregion
				#region StaticAdministrator
				// StaticAdministrator and Owner get the same flags: everything except changing
				// permissions and assigning roles.
				case Role.StaticAdministrator:
					inviteAllowed = true;
					deleteNetworkAllowed = true;
					modifyPermissionsAllowed = false;
					assignRoleAllowed = false;
					addAllowed = true;
					modifyAllowed = true;
					deleteAllowed = true;
					modifyOwnAllowed = true;
					deleteOwnAllowed = true;
					break;
				#endregion
				#region StaticSuperUser
				// StaticSuperUser matches SuperUser flag for flag.
				case Role.StaticSuperUser:
					inviteAllowed = false;
					deleteNetworkAllowed = false;
					modifyPermissionsAllowed = false;
					assignRoleAllowed = false;
					addAllowed = true;
					modifyAllowed = true;
					deleteAllowed = true;
					modifyOwnAllowed = true;
					deleteOwnAllowed = true;
					break;
				#endregion
				#region Owner
				case Role.Owner:
					inviteAllowed = true;
					deleteNetworkAllowed = true;
					modifyPermissionsAllowed = false;
					assignRoleAllowed = false;
					addAllowed = true;
					modifyAllowed = true;
					deleteAllowed = true;
					modifyOwnAllowed = true;
					deleteOwnAllowed = true;
					break;
				#endregion
				// Any Role value not listed above, including one cast from an out-of-range
				// integer, falls here and gets no rights.
				default:
					inviteAllowed = false;
					deleteNetworkAllowed = false;
					modifyPermissionsAllowed = false;
					assignRoleAllowed = false;
					addAllowed = false;
					modifyAllowed = false;
					deleteAllowed = false;
					modifyOwnAllowed = false;
					deleteOwnAllowed = false;
					break;
			}
		}

		/// <summary>
		/// Simplifies reading the settings from the XML manifest.
		/// </summary>
		/// <param name="node">The XmlNode defining the FSNetworkPermissions.</param>
		public void ReadFromXmlNode(XmlNode node) {
			// A null node leaves all current flags unchanged.
			if (node == null)
				return;
			// All nine attributes must be present, because GetNamedItem returns null for a missing
			// one and reading Value then throws, possibly after earlier flags were already
			// overwritten. Only the exact, case-sensitive text "true" sets a flag, so "True", "1"
			// or anything else clears it.
			this.inviteAllowed = (node.Attributes.GetNamedItem("inv_allowed").Value == "true");
			this.deleteNetworkAllowed = (node.Attributes.GetNamedItem("del_net_allowed").Value == "true");
			this.modifyPermissionsAllowed = (node.Attributes.GetNamedItem("prm_allowed").Value == "true");
			this.assignRoleAllowed = (node.Attributes.GetNamedItem("asg_allowed").Value == "true");
			this.addAllowed = (node.Attributes.GetNamedItem("add_allowed").Value == "true");
			this.modifyAllowed = (node.Attributes.GetNamedItem("mod_allowed").Value == "true");
			this.deleteAllowed = (node.Attributes.GetNamedItem("del_allowed").Value == "true");
			this.modifyOwnAllowed = (node.Attributes.GetNamedItem("mod_own_allowed").Value == "true");
			this.deleteOwnAllowed = (node.Attributes.GetNamedItem("del_own_allowed").Value == "true");
		}

		/// <summary>
		/// Simplifies the process of writing the permissions flags to XML.
		/// </summary>
		/// <param name="node">The XmlElement node to write the flags to.</param>
		public void WriteToXmlNode(XmlElement node) {
			if (node == null)
				return;
			// Writes all nine attributes every time, in the format ReadFromXmlNode expects,
			// replacing any existing attributes of the same name.
			node.SetAttribute("inv_allowed", this.inviteAllowed ? "true" : "false");
			node.SetAttribute("del_net_allowed", this.deleteNetworkAllowed ? "true" : "false");
			node.SetAttribute("prm_allowed", this.modifyPermissionsAllowed ? "true" : "false");
			node.SetAttribute("asg_allowed", this.assignRoleAllowed ? "true" : "false");
			node.SetAttribute("add_allowed", this.addAllowed ? "true" : "false");
			node.SetAttribute("mod_allowed", this.modifyAllowed ? "true" : "false");
			node.SetAttribute("del_allowed", this.deleteAllowed ? "true" : "false");
			node.SetAttribute("mod_own_allowed", this.modifyOwnAllowed ? "true" : "false");
			node.SetAttribute("del_own_allowed", this.deleteOwnAllowed ? "true" : "false");
		}

		/// <summary>
		/// Detects changes between two FSNetworkPermissions objects.
		/// </summary>
		/// <param name="permissions">The FSNetworkPermissions object to compare with.</param>
		/// <returns>True if the permissions differ, false otherwise.</returns>
		public bool Differ(FSNetworkPermissions permissions) {
			// Returns true as soon as any one flag differs. The argument must not be null, since
			// its fields are read directly.
			if (
				this.inviteAllowed != permissions.inviteAllowed ||
				this.deleteNetworkAllowed != permissions.deleteNetworkAllowed ||
				this.modifyPermissionsAllowed != permissions.modifyPermissionsAllowed ||
				this.assignRoleAllowed != permissions.assignRoleAllowed ||
				this.addAllowed != permissions.addAllowed ||
				this.modifyAllowed != permissions.modifyAllowed ||
				this.deleteAllowed != permissions.deleteAllowed ||
				this.modifyOwnAllowed != permissions.modifyOwnAllowed ||
				this.deleteOwnAllowed != permissions.deleteOwnAllowed)
				return true;
			return false;
		}

		#region Properties
		public bool InviteAllowed { get { return this.inviteAllowed; } set { this.inviteAllowed = value; } }
		public bool DeleteNetworkAllowed { get { return this.deleteNetworkAllowed; } set { this.deleteNetworkAllowed = value; } }
		/// <summary>
		/// UninviteAllowed has no field of its own: it reads and writes deleteNetworkAllowed, so
		/// setting it also changes DeleteNetworkAllowed and the del_net_allowed attribute.
		/// </summary>
		public bool UninviteAllowed { get { return this.deleteNetworkAllowed; } set { this.deleteNetworkAllowed = value; } }
		public bool ModifyPermissionsAllowed { get { return this.modifyPermissionsAllowed; } set { this.modifyPermissionsAllowed = value; } }
		public bool AssignRoleAllowed { get { return this.assignRoleAllowed; } set { this.assignRoleAllowed = value; } }
		public bool AddAllowed { get { return this.addAllowed; } set { this.addAllowed = value; } }
		public bool ModifyAllowed { get { return this.modifyAllowed; } set { this.modifyAllowed = value; } }
		public bool DeleteAllowed { get { return this.deleteAllowed; } set { this.deleteAllowed = value; } }
		public bool ModifyOwnAllowed { get { return this.modifyOwnAllowed; } set { this.modifyOwnAllowed = value; } }
		public bool DeleteOwnAllowed { get { return this.deleteOwnAllowed; } set { this.deleteOwnAllowed = value; } }
		#endregion
	}
}
