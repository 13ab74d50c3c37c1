using System;
using System.IO;
using System.Xml;
using System.Collections;

using BELLEBEX;

namespace SYDERAInterface
{
    public partial class ScriptProcessor
    {
        #region Private Methods

        /// <summary>
        /// Reads the folders of a command: each child of the folders node is one folder, its
        /// attributes taken by position like the command's own, e.g.
        /// <folder path="Inbox\Team" type="IPF.Note"/>.
        /// </summary>
        /// <param name="tagNode">the folders node</param>
        /// <returns>folder path -> list of the other attribute values, the folder type first</returns>
        private Hashtable GetFolders(XmlNode tagNode)
        {
            Hashtable collection = new Hashtable();

            foreach (XmlNode folderNode in tagNode.ChildNodes)
            {
                // Comments and text have no attributes and are skipped, as is a folder without a
                // path.
                if (folderNode.Attributes == null || folderNode.Attributes.Count == 0)
                {
                    continue;
                }

                ArrayList values = new ArrayList();
                for (int i = 1; i < folderNode.Attributes.Count; i++)
                {
                    values.Add(folderNode.Attributes[i].Value);
                }

                collection[folderNode.Attributes[0].Value] = values;
            }

            return collection;
        }

        /// <summary>
        /// Synchronizes every OL network now by rescanning it.
        /// </summary>
        private void SyncOSN()
        {
            try
            {
                foreach (OLNetwork network in SyncInfo.Instance.OLNetworks)
                {
                    m_guiInterface.RescanNetwork(network.NetworkID);
                    m_guiInterface.WriteLog("Synchronized network: " + network.NetworkName, false);
                }
            }
            catch (System.Exception e)
            {
                m_guiInterface.WriteLog("Error occurred while synchronizing networks: " + e.ToString(), true);
            }
        }

        /// <summary>
        /// Creates the folders of every OL network that its network file lists but its private
        /// store lacks.
        /// </summary>
        private void SyncTagsFromFile()
        {
            try
            {
                foreach (OLNetwork network in SyncInfo.Instance.OLNetworks)
                {
                    OLStoreInfo store = network.PrivateStore;
                    if (store == null || network.PrivateFolders == null)
                    {
                        continue;
                    }

                    foreach (OLFolder folder in network.PrivateFolders)
                    {
                        string completePath = folder.FolderPath.TrimEnd(new char[] { '\\' });
                        string folderType = string.Empty;

                        if (!m_guiInterface.ExistsOLFolder(store.Profile, store.MapiID, completePath, out folderType))
                        {
                            string folderName = Path.GetFileName(completePath);
                            string parentPath = completePath.Substring(0, completePath.Length - folderName.Length).TrimEnd(new char[] { '\\' });

                            if (m_guiInterface.CreateOLFolder(folderName, store.Profile, store.MapiID, parentPath, folder.FolderType))
                            {
                                m_guiInterface.WriteLog("Created folder " + completePath + " of network: " + network.NetworkName, false);
                            }
                            else
                            {
                                m_guiInterface.WriteLog("Couldnot create folder " + completePath + " of network: " + network.NetworkName, true);
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                m_guiInterface.WriteLog("Error occurred while creating network folders: " + e.ToString(), true);
            }
        }

        /// <summary>
        /// Checks that the folders of every OL network exist in its private store with their
        /// type, and logs each one that does not.
        /// </summary>
        private void VerifyTags()
        {
            try
            {
                foreach (OLNetwork network in SyncInfo.Instance.OLNetworks)
                {
                    OLStoreInfo store = network.PrivateStore;
                    if (store == null || network.PrivateFolders == null)
                    {
                        continue;
                    }

                    foreach (OLFolder folder in network.PrivateFolders)
                    {
                        string completePath = folder.FolderPath.TrimEnd(new char[] { '\\' });
                        string folderType = string.Empty;

                        if (!m_guiInterface.ExistsOLFolder(store.Profile, store.MapiID, completePath, out folderType))
                        {
                            m_guiInterface.WriteLog("Folder missing in network " + network.NetworkName + ": " + completePath, true);
                        }
                        else if (folderType != folder.FolderType)
                        {
                            m_guiInterface.WriteLog("Folder type differs in network " + network.NetworkName + ": " + completePath + " : " + folderType, true);
                        }
                        else
                        {
                            m_guiInterface.WriteTrace("Folder verified in network " + network.NetworkName + ": " + completePath, false);
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                m_guiInterface.WriteLog("Error occurred while verifying network folders: " + e.ToString(), true);
            }
        }

        /// <summary>
        /// Logs every OL network with its ID and status.
        /// </summary>
        private void QueryOSN()
        {
            try
            {
                foreach (OLNetwork network in SyncInfo.Instance.OLNetworks)
                {
                    m_guiInterface.WriteLog("Network: " + network.NetworkName + " : " + network.NetworkID + " : " + network.Status.ToString(), false);
                }
            }
            catch (System.Exception e)
            {
                m_guiInterface.WriteLog("Error occurred while querying networks: " + e.ToString(), true);
            }
        }

        #endregion
    }
}
