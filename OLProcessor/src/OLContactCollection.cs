using OLStandardLib;

namespace OLProcessor
{
	/// <summary>
	/// An Outlook contact as the toolkit reads it.
	/// </summary>
	public class OLProcessorContact
	{
		readonly OSOutlookContact m_contact;

		public OLProcessorContact(OSOutlookContact contact)
		{
			m_contact = contact;
		}

		public string Company
		{ get { return m_contact.Company; } }

		public string Forename
		{ get { return m_contact.Forename; } }

		public string Surname
		{ get { return m_contact.Surname; } }

		public string Displayname
		{ get { return m_contact.Displayname; } }

		public string Email1
		{ get { return m_contact.Email1; } }

		public string Email2
		{ get { return m_contact.Email2; } }

		public string Email3
		{ get { return m_contact.Email3; } }
	}

	/// <summary>
	/// The toolkit's contact collection, handing out OLProcessorContact.
	/// </summary>
	public class OLContactCollection
	{
		readonly OSOutlookContactCollection m_contacts;

		public OLContactCollection(OSOutlookContactCollection contacts)
		{
			m_contacts = contacts;
		}

		public int Count
		{ get { return m_contacts.Count; } }

		public OLProcessorContact GetAt(uint index)
		{
			return new OLProcessorContact(m_contacts.GetAt(index));
		}
	}
}
