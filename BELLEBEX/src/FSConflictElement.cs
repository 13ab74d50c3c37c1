using System;
using System.IO;
using System.Xml;
using P2PProcessor;

namespace BELLEBEX
{
    /// <summary>
    /// One file sharing conflict shown to the user: a sync warning of the P2P engine together with
    /// the network it belongs to.
    /// </summary>
    public class FSConflictElement
    {
        private SyncWarning m_Warning;
        private string m_ID;
        private string m_NetworkID;
        private FSNetwork m_Network;
        private bool m_DialogShow;

        [CLSCompliant(false)]
        public FSConflictElement(SyncWarning warning)
        {
            this.m_Warning = warning;
            this.m_ID = warning.ID.ToString();
            this.m_NetworkID = string.Empty;
            this.m_DialogShow = false;

            // The warning names the team; the network is the file sharing network of that team.
            if (SyncInfo.Instance.FSNetworks != null)
            {
                foreach (FSNetwork network in SyncInfo.Instance.FSNetworks)
                {
                    if (network.P2PTeamID == warning.TeamID)
                    {
                        this.m_NetworkID = network.NetworkID;
                        this.m_Network = network;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The warning's unique ID as text.
        /// </summary>
        public string ID
        {
            get { return this.m_ID; }
        }

        /// <summary>
        /// The ID of the file sharing network, empty when no loaded network has the warning's team.
        /// </summary>
        public string NetworkID
        {
            get { return this.m_NetworkID; }
        }

        /// <summary>
        /// The full local path of the file in conflict.
        /// </summary>
        public string Filename
        {
            get { return this.m_Warning.FullFilename; }
        }

        /// <summary>
        /// The other copy of a rename conflict: the shared file the warning names (relative to the network's folder);
        /// empty for the other warnings.
        /// </summary>
        public string BackupFile
        {
            get { return this.Auto || this.m_Network == null ? string.Empty : Path.Combine(this.m_Network.FileSharingPath, this.m_Warning.Filename); }
        }

        /// <summary>
        /// Every warning but a rename conflict is solved without asking: a rename conflict needs
        /// the user to choose which copy gets the generated name.
        /// </summary>
        public bool Auto
        {
            get { return this.m_Warning.Type != SyncP2P.SyncWarningType.ConflictRename.ToString(); }
        }

        /// <summary>
        /// True while the conflict dialog for this element is shown.
        /// </summary>
        public bool DialogShow
        {
            get { return this.m_DialogShow; }
            set { this.m_DialogShow = value; }
        }

        public bool Resolve()
        {
            return this.m_Warning.Resolve();
        }

        /// <summary>
        /// True gives the local file the generated name, false the other copy.
        /// </summary>
        public bool ResolveConflictRename(bool renameLocal)
        {
            return this.m_Warning.ResolveConflictRename(renameLocal);
        }

        public bool Delete()
        {
            return this.m_Warning.Delete();
        }

        /// <summary>
        /// Adds this conflict as a network element under the document's conflicts root (created when the document has
        /// none), as the conflict list and the conflict dialog read it: folderid (the conflict's ID), network (its
        /// name), folder (the file's name in the network), attention (the user must choose), and for the dialog the
        /// current version (olfolder) and the other copy (clientfolder, its name clientcomputer, its date computer).
        /// </summary>
        public void AppendToXml(XmlDocument xmlDoc)
        {
            XmlElement root = xmlDoc.DocumentElement;
            if (root == null)
            {
                root = xmlDoc.CreateElement("conflicts");
                xmlDoc.AppendChild(root);
            }

            XmlElement conflict = xmlDoc.CreateElement("network");
            conflict.SetAttribute("folderid", this.ID);
            conflict.SetAttribute("network", this.m_Network == null ? this.NetworkID : this.m_Network.NetworkName);
            conflict.SetAttribute("folder", this.m_Warning.Filename);
            conflict.SetAttribute("attention", XmlConvert.ToString(!this.Auto));
            conflict.SetAttribute("olfolder", this.BackupFile == string.Empty ? this.Filename : this.BackupFile);
            conflict.SetAttribute("computer", File.GetLastWriteTime(this.Filename).ToString());
            conflict.SetAttribute("clientfolder", this.Filename);
            conflict.SetAttribute("clientcomputer", Path.GetFileName(this.Filename));
            root.AppendChild(conflict);
        }
    }
}
