using System;
using System.Xml;

namespace BELLEBEX
{
    /// <summary>
    /// A peer's permissions, each held as a "+" or "-" string so it round-trips through XML
    /// attributes unchanged.
    /// </summary>
    public class NetworkPeerRights
    {
        private String m_CreateNetwork;    // Einladen und Exportieren eines neuen Users erlaubt
        private String m_DeleteNetwork;    // Netzwerk löschen
        private String m_DeleteUser;       // User löschen
        private String m_AddFolder;        // neuen Ordner erlauben
        private String m_CheckLic;         // Checken der Nutzungsbedingungen erlauben
        private String m_DeleteFolder;     // ausstehender Ordner ablehnen
        private String m_ExportData;       // Export der eigenen Dateien erlauben
        
        /// <summary>
        /// A manager gets every right and anyone else gets none; finer mixes only arrive through
        /// the XML constructor.
        /// </summary>
        public NetworkPeerRights(bool manager)
        {
            if (manager)
            {
                this.m_CreateNetwork = "+";    // Einladen und Exportieren eines neuen Users erlaubt
                this.m_DeleteNetwork = "+";    // Netzwerk löschen
                this.m_DeleteUser = "+";       // User löschen
                this.m_AddFolder = "+";        // neuen Ordner erlauben
                this.m_CheckLic = "+";         // Checken der Nutzungsbedingungen erlauben
                this.m_DeleteFolder = "+";     // ausstehender Ordner ablehnen
                this.m_ExportData = "+";       // Export der eigenen Dateien erlauben
            }
            else
            {
                this.m_CreateNetwork = "-";    // Einladen und Exportieren eines neuen Users erlaubt
                this.m_DeleteNetwork = "-";    // Netzwerk löschen
                this.m_DeleteUser = "-";       // User löschen
                this.m_AddFolder = "-";        // neuen Ordner erlauben
                this.m_CheckLic = "-";         // Checken der Nutzungsbedingungen erlauben
                this.m_DeleteFolder = "-";     // ausstehender Ordner ablehnen
                this.m_ExportData = "-";       // Export der eigenen Dateien erlauben
            }
        }

        /// <summary>
        /// Every attribute is required, and a missing one throws. The field m_CreateNetwork is read
        /// from the attribute InviteUser, so the field and attribute names must not be matched by
        /// name alone.
        /// </summary>
        public NetworkPeerRights(XmlNode node)
        {
            this.m_CreateNetwork = node.Attributes.GetNamedItem("InviteUser").Value.ToString();    // Einladen und Exportieren eines neuen Users erlaubt
            this.m_DeleteNetwork = node.Attributes.GetNamedItem("DeleteNetwork").Value.ToString();    // Netzwerk löschen
            this.m_DeleteUser = node.Attributes.GetNamedItem("DeleteUser").Value.ToString();       // User löschen
            this.m_AddFolder = node.Attributes.GetNamedItem("AddFolder").Value.ToString();        // neuen Ordner erlauben
            this.m_CheckLic = node.Attributes.GetNamedItem("CheckLic").Value.ToString();         // Checken der Nutzungsbedingungen erlauben
            this.m_DeleteFolder = node.Attributes.GetNamedItem("DeleteFolder").Value.ToString();     // ausstehender Ordner ablehnen
            this.m_ExportData = node.Attributes.GetNamedItem("ExportData").Value.ToString();       // Export der eigenen Dateien erlauben
        }

        /// <summary>
        /// Writes the same attribute names the XML constructor reads; renaming one side breaks
        /// reloading saved peers.
        /// </summary>
        public void AppendToXml(XmlNode peerNode)
        {
            XmlElement rightsNode = peerNode.OwnerDocument.CreateElement("NetworkPeerRight");
            rightsNode.SetAttribute("InviteUser", this.m_CreateNetwork);
            rightsNode.SetAttribute("DeleteNetwork", this.m_DeleteNetwork);
            rightsNode.SetAttribute("DeleteUser", this.m_DeleteUser);
            rightsNode.SetAttribute("AddFolder", this.m_AddFolder);
            rightsNode.SetAttribute("CheckLic", this.m_CheckLic);
            rightsNode.SetAttribute("DeleteFolder", this.m_DeleteFolder);
            rightsNode.SetAttribute("ExportData", this.m_ExportData);
            peerNode.AppendChild(rightsNode);
        }

        /// <summary>
        /// Gibt true zurück, wenn das Einladen eines Users erlaubt ist.
        /// </summary>
        public bool InviteUserAllowed
        {
            // Each check denies only on the exact value "-"; "+", an empty string or any other
            // value counts as allowed.
            get
            {
                if (this.m_CreateNetwork != "-")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gibt true zurück, wenn das Löschen eines Netzwerks erlaubt ist.
        /// </summary>
        public bool DeleteNetworkAllowed
        {
            get
            {
                if (this.m_DeleteNetwork != "-")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gibt true zurück, wenn das Löschen eines Users erlaubt ist.
        /// </summary>
        public bool DeleteUserAllowed
        {
            get
            {
                if (this.m_DeleteUser != "-")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gibt true zurück, wenn das Hinzufügen eines Ordners erlaubt ist.
        /// </summary>
        public bool AddFolderAllowed
        {
            get
            {
                if (this.m_AddFolder != "-")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gibt true zurück, wenn das Löschen eines Ordners erlaubt ist.
        /// </summary>
        public bool DeleteFolderAllowed
        {
            get
            {
                if (this.m_DeleteFolder != "-")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gibt true zurück, wenn der Export von Daten erlaubt ist.
        /// </summary>
        public bool ExportDataCompetent
        {
            get
            {
                if (this.m_ExportData != "-")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Gibt true zurück, wenn der lokale Lizenzcheck erlaubt ist.
        /// </summary>
        public bool CheckLicenseCompetent
        {
            get
            {
                if (this.m_CheckLic != "-")
                    return true;
                else
                    return false;
            }
        }
    }
}
