/*
 * Holds a peer's license key and edition type, built either from the local LicenseInfo or from an
 * XML element that AppendToXml wrote, so it round-trips through a peer node. Identity rests on the
 * key alone: IsEqual and IsIncluded ignore the edition type, which only feeds AdminAllowed.
 */
using System;
using System.Xml;
using System.Collections;
using System.Security;
using System.Security.Cryptography;
using BELDADEX;

namespace BELLEBEX
{
    public class NetworkPeerLicenseInfo
    {
        private String m_LicenseKey;
        private EditionType m_Type;
 
        public NetworkPeerLicenseInfo(LicenseInfo info)
        {
            m_LicenseKey = info.LicenseKey;
            m_Type = info.CurrentEdition.Type;
        }

        /// <summary>
        /// Expects the element that AppendToXml produces; a missing Key attribute throws here,
        /// while a missing or unparseable Type falls back to EDITION_LITE. Enum.Parse is
        /// case-sensitive and also accepts numeric text.
        /// </summary>
        public NetworkPeerLicenseInfo(XmlNode node)
        {
            m_LicenseKey = node.Attributes.GetNamedItem("Key").Value.ToString();
            try
            {
                String s = node.Attributes.GetNamedItem("Type").Value.ToString();
                m_Type = (EditionType)Enum.Parse(typeof(EditionType), s);
            }
            catch
            {
                m_Type = EditionType.EDITION_LITE;
            }
        }

        public void AppendToXml(XmlNode peerNode)
        {
            XmlElement licenseNode = peerNode.OwnerDocument.CreateElement("NetworkPeerLicenseInfo");
            licenseNode.SetAttribute("Key", m_LicenseKey);
            licenseNode.SetAttribute("Type", m_Type.ToString());
            peerNode.AppendChild(licenseNode);
        }

        /// <summary>
        /// Linear scan; an empty list yields false, and an element that is not a
        /// NetworkPeerLicenseInfo makes the foreach cast throw.
        /// </summary>
        public bool IsIncluded(ArrayList licenses)
        {
            foreach (NetworkPeerLicenseInfo n in licenses)
            {
                if (IsEqual(n))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Ordinal key comparison via string ==, so two null keys count as equal.
        /// </summary>
        public bool IsEqual(NetworkPeerLicenseInfo license)
        {
            String key = this.m_LicenseKey;
            if (key == license.m_LicenseKey)
                return true;
            return false;
        }

        /// <summary>
        /// Ausgabe des Netzwerk-Rechner-Schlüssel
        /// </summary>
        /// <returns>Netzwerk-Rechner-Schlüssel</returns>
        public override string ToString()
        {
            return m_LicenseKey;
        }

        //
        // Properties
        //

        /// <summary>
        /// Gibt den Rechner-Schlüssel zurück bzw. setzt diesen.
        /// </summary>
        public String LicenseKey
        {
            get { return m_LicenseKey; }
            set { m_LicenseKey = value; }
        }

        /// <summary>
        /// Gibt die Rechner-Lizenz zurück.
        /// </summary>
        public EditionType Type
        {
            get { return this.m_Type; }
        }

        /// <summary>
        /// True only for the corporate and pro editions; a type loaded as the lite fallback never
        /// qualifies.
        /// </summary>
        public bool AdminAllowed
        {
            get
            {
                if (this.m_Type == EditionType.EDITION_CORPORATE ||
                    this.m_Type == EditionType.EDITION_PRO)
                    return true;
                else
                    return false;
            }
        }
    }
}
