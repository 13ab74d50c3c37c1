/*
 * Holds an outgoing invitation's type, receiver and role, and writes it to or reads it from an XML
 * invitation element whose type attribute is a lowercase string.
 */
using System;
using System.Xml;
using BELDADEX;

namespace BELLEBEX
{
	public class InvitationOutgoing
	{
		public enum InvitationType { Username=0, EMail=1, OwnComputers=2 }

		public InvitationOutgoing(InvitationType t, string rec, Role ro)
		{
			type = t;
			receiver = rec;
			role = ro;
		}

		/// <summary>
		/// An unrecognised type string matches no branch, so type stays at its default, Username; a
		/// missing role attribute gives Role.Unknown, while an unknown role name makes Enum.Parse
		/// throw.
		/// </summary>
		public InvitationOutgoing(XmlNode node)
		{
			string s = node.Attributes.GetNamedItem("type").Value.ToString();
			if (s == "email") type = InvitationType.EMail;
			if (s == "username") type = InvitationType.Username;
			if (s == "owncomputers") type = InvitationType.OwnComputers;
			receiver = node.Attributes.GetNamedItem("receiver").Value.ToString();
			if (node.Attributes.GetNamedItem("role") != null)
			{
				role = (Role)Enum.Parse(typeof(Role), node.Attributes.GetNamedItem("role").Value);
			}
			else
			{
				role = Role.Unknown;
			}
		}

		public void AppendToXml(XmlNode node)
		{
			string s;
			if (type == InvitationType.EMail) s = "email";
			else if (type == InvitationType.Username) s = "username";
			else s = "owncomputers";

			// Role is written by its enum name, which the XML constructor parses back.
			XmlElement x = node.OwnerDocument.CreateElement("invitation");
			x.SetAttribute("type", s);
			x.SetAttribute("receiver", receiver);
			x.SetAttribute("role", role.ToString());
			node.AppendChild(x);
		}

		public InvitationType Type
		{
			get { return type; }
		}

		public string Receiver
		{
			get { return receiver; }
		}

		public Role Role
		{
			get { return role; }
		}

		private InvitationType type;
		private string receiver;
		private Role role;
	}
}
