using System;

namespace BELDADEX
{
	/// <summary>
	/// Select informations of an Outlook contact.
	/// </summary>
	public class OutlookContactInfo : IComparable
	{
		private string m_company;
		private string m_forname;
		private string m_surname;
		private string m_displayname;
		private string m_email1;
		private string m_email2;
		private string m_email3;

		/// <summary>
		/// Default constructor.
		/// </summary>
		public OutlookContactInfo()
		{
			// Fields start empty rather than null, so CompareTo can join them without null parts.
			m_company		= String.Empty;
			m_forname		= String.Empty;
			m_surname		= String.Empty;
			m_displayname	= String.Empty;
			m_email1		= String.Empty;
			m_email2		= String.Empty;
			m_email3		= String.Empty;
		}

		/// <summary>
		/// Constructor initializing with specified values.
		/// </summary>
		public OutlookContactInfo( string company, string foreName, string surName, string displayName, string email1, string email2, string email3 )
		{
			// Values are stored as given; nulls here join as empty text in CompareTo.
			m_company		= company;
			m_forname		= foreName;
			m_surname		= surName;
			m_displayname	= displayName;
			m_email1		= email1;
			m_email2		= email2;
			m_email3		= email3;
		}

		//-----------
		// CompareTo
		//-----------
		/// <summary>
		/// Compare to another object.
		/// </summary>
		/// <param name="obj">The other object for comparison</param>
		/// <returns>The string comparison of the combined contact fields, or -1 if the object is not a contact.</returns>
		public int CompareTo( object obj )
		{
			// A non-contact, null included, always compares as less, so the order is not symmetric
			// with other types.
			if( obj is OutlookContactInfo )
			{
				// Fields are joined without a separator, so ("ab","c") and ("a","bc") compare
				// equal. Example: display "Ann" and surname "Lee" join as "AnnLee".
				string objStr = this.m_displayname+this.m_surname+this.m_forname+this.m_company+this.m_email1+this.m_email2+this.m_email3;
				OutlookContactInfo that = (OutlookContactInfo)obj;
				string thisStr = that.m_displayname+that.m_surname+that.m_forname+that.m_company+that.m_email1+that.m_email2+that.m_email3;
				// Culture-sensitive string comparison of the two joined texts.
				return objStr.CompareTo( thisStr );
			}//if

			return -1;
		}

		/// <summary>
		/// Gets contacts company.
		/// </summary>
		public object Company
		{
			get{return m_company;}
		}

		/// <summary>
		/// Get the ForeName of the contact.
		/// </summary>
		public string ForeName
		{
			get{return m_forname;}
		}


		/// <summary>
		/// Gets the surname of the contact.
		/// </summary>
		public string SurName
		{
			get{return m_surname;}
		}


		/// <summary>
		/// Gets the Displayname of the contact.
		/// </summary>
		public object DisplayName
		{
			get{return m_displayname;}
		}

		/// <summary>
		/// Gets the first email address for the contact.
		/// </summary>
		public string Email1
		{
			get{return m_email1;}
		}

		/// <summary>
		/// Gets the second email address for the contact.
		/// </summary>
		public string Email2
		{
			get{return m_email2;}
		}

		/// <summary>
		/// GEts the third email address for the contact.
		/// </summary>
		public string Email3
		{
			get{return m_email3;}
		}
	}
}
