/*
 * Holds one store with its profile, name, id, and default and Exchange flags, set either directly
 * or from an XML element's attributes. ToXml turns the name, id, profile, password and Exchange
 * flag into a standalone XML string headed by a processing instruction. The default and logged-in
 * flags are not written.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace SYDERAInterface
{
    public class TagStoreInfo
    {      
        public string strName;
        public bool bDefault;
        public string strID;
        public bool bLoggedIn;
        public string strProfile;
        /// <summary>
        /// strPassword starts empty rather than null, so ToXml writes an empty attribute when no
        /// password was set.
        /// </summary>
        public string strPassword = string.Empty;
        public bool bExchange = false;

        /// <summary>
        /// Leaves every string except strPassword null and every flag false.
        /// </summary>
        public TagStoreInfo()
        {
        }
        public TagStoreInfo(string sProfile, string sName, string sID)
        {
            this.strProfile = sProfile;
            this.strName = sName;      
            this.strID = sID;
            bDefault = false;
            bExchange = false;
        }

        public TagStoreInfo( string sProfile, XmlNode node )
        {
            this.strProfile = sProfile;
            // The name, id and default attributes are required, because .Value on a missing one
            // throws; the type attribute is optional and is checked for null first.
            this.strName = node.Attributes.GetNamedItem(a.k( -1593432614)).Value;
            this.strID = node.Attributes.GetNamedItem(a.k( -1593426983)).Value;
            string strDefault = node.Attributes.GetNamedItem(a.k( -1593426997)).Value;
            // The value is lowercased before the comparison, so its case does not matter.
            bDefault = strDefault.ToLower().Equals(a.k( -1593430687)) ? true : false;
            string strType = string.Empty;
            if( node.Attributes.GetNamedItem( a.k( -1593426976 ) ) != null )
            {
                strType = node.Attributes.GetNamedItem( a.k( -1593426976 ) ).Value;
            }
            // The type is matched ignoring case, and only a match sets bExchange.
            if( strType.ToLower().Equals( a.k( -1593427046 ) ) )
            {
                bExchange = true;
            }
        }

        public override string ToString()
        {
            return this.strName;
        }

        public string ToXml()
        {
            // A new document is built on each call, so the result holds only this store's single
            // element.
            XmlDocument dom = new XmlDocument();
            XmlProcessingInstruction pLastElement = null;

            pLastElement = dom.CreateProcessingInstruction(a.k( -1593432741),
               a.k( -1593432747));

            dom.AppendChild(pLastElement);
            
            XmlElement elel = dom.CreateElement(a.k( -1593426837));               
            elel.SetAttribute(a.k( -1593427013), strName);
            elel.SetAttribute(a.k( -1593427020), strID);
            elel.SetAttribute(a.k( -1593426841), strProfile);
            elel.SetAttribute(a.k( -1593426827), strPassword);
            // A true flag is written with the same string that the XML constructor accepts as true
            // for the default flag.
            elel.SetAttribute(a.k( -1593427046 ), bExchange ? a.k( -1593430687 ) : a.k( -1593426878 ) );

            dom.AppendChild(elel);
                
           StringWriter sw = new StringWriter();
            XmlTextWriter xWriter = new XmlTextWriter(sw);
            // WriteTo sends the processing instruction and the element through the writer into sw,
            // whose text is returned.
            dom.WriteTo(xWriter);

            return sw.ToString();
        }
    }
}
