using System;
using System.Xml;

using BELDADEX;

namespace BELLEBEX
{
    ///<summary>
    /// Holds the license-information which is used by the client at the moment.
    ///</summary>
    public class ThisPeerLicenseInfo
    {
        private string licKey;
        private EditionType editionType;

        ///<summary>
        /// Create a new ThisPeerLicenseInfo based on the information from the license.
        ///</summary>
        public ThisPeerLicenseInfo(LicenseInfo info)
        {
            licKey = info.LicenseKey;
            editionType = info.CurrentEdition.Type;
        }

        ///<summary>
        /// Create an instance of ThisPeerLicenseInfo from an XmlNode.
        ///</summary>
        public ThisPeerLicenseInfo(System.Xml.XmlNode node)
        {
            // LicenseKey is required: if the attribute is absent, GetNamedItem yields null and
            // this line throws before any fallback runs.
            licKey = node.Attributes.GetNamedItem("LicenseKey").Value.ToString();
            try
            {
                // A missing or unknown EditionType attribute is tolerated so that peer data
                // without an edition still loads.
                string typeString = node.Attributes.GetNamedItem("EditionType").Value.ToString();
                editionType = (EditionType)Enum.Parse(typeof(EditionType), typeString);
            }
            catch
            {
                // Any parse failure falls back to TRIAL rather than failing the whole peer entry.
                editionType = EditionType.TRIAL;
            }
        }

        /// <summary>
        /// Append the info to the XmlNode of a Peer.
        /// </summary>
        public void AppendToXml(System.Xml.XmlNode peerNode)
        {
            // The element is created from the peer node's own document, because AppendChild
            // rejects nodes created in a different document.
            System.Xml.XmlElement infoElement = peerNode.OwnerDocument.CreateElement("ThisPeerLicenseInfo");
            infoElement.SetAttribute("LicenseKey", licKey);
            // The enum name is written as text, which is the form the XmlNode constructor parses
            // back with Enum.Parse.
            infoElement.SetAttribute("EditionType", editionType.ToString());
            peerNode.AppendChild(infoElement);
        }

        /// <summary>
        /// Returns if the license key in this instance is the same as the given license.
        /// </summary>
        public bool IsEqual(LicenseInfo license)
        {
            // Only the key is compared; two licenses with the same key but different editions
            // count as equal.
            if (this.licKey == license.LicenseKey)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// ToString()
        /// </summary>
        public override string ToString()
        {
            return this.licKey;
        }

        /// <summary>
        /// Returns the GetLicenseKey of the ThisPeerLicenseInfo-instance.
        /// </summary>
        public string LicenseKey
        {
            get { return licKey; }
            set { licKey = value; }
        }
    }
}
