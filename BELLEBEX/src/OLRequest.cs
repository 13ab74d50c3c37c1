/*
 * Models one sync request exchanged between peers of a network, kept as an encrypted XML file with
 * an optional companion message file under the same name and a different extension. The path
 * constructor decrypts and parses such a file, retrying with a second decryption mode and with
 * CheckRequestEngineData, which repairs cut-off text; a file that still fails is deleted, and
 * Loaded shows whether loading succeeded. The field constructor creates a new outgoing request for
 * this peer, and SendSyncRequest numbers it per network, then serializes and encrypts it to a
 * given path. SendResponse answers a loaded request by direct message or by response file, and
 * RemoveComplete or RemoveDirectly dispose of its files.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using System.Collections;
using d=RentaLin.SnString;

namespace BELLEBEX
{
    public sealed class OLRequest
    {
        #region enums

        /// <summary>
        /// Written into the XML as its enum name and read back case-insensitively by
        /// getRequestType.
        /// </summary>
        public enum SNRequestType
        {
            StatusRequest,
            SNRequest
        }

        #endregion

        #region private members

        private SNRequestType m_SNRequestType;
        private string m_strReqestCreated;
        /// <summary>
        /// Filled only when a file is loaded; SendSyncRequest computes and writes its own counter
        /// without storing it here.
        /// </summary>
        private long m_Sequence;
        private string m_strRequestID;
        private string m_strAuthorName;
        private string m_strAuthorID;
        private string m_strNetworkID;
        private string m_strRecordID;
        private string m_strPreferredFolderID;
        private string m_strTargetFolderID;
        private bool m_bRemoveFlag;
        private bool m_bRemoveCompleteFlag;
        private bool m_bAddOnlyFlag;
        private bool m_bItemAttached;
        private DateTime m_RequestReceived;
        private System.Collections.ArrayList m_History;
        private bool m_bRequestSent;
        private string m_strXMLFilePath;
        /// <summary>
        /// Companion message file: the XML path with its extension changed; set on load only for
        /// SNRequest.
        /// </summary>
        private string m_strMSGFilePath;
        /// <summary>
        /// True only after a full parse or after the field constructor finishes; callers check it
        /// before using the other fields.
        /// </summary>
        private bool m_bLoaded;
        /// <summary>
        /// -1 marks a request whose file has no version node.
        /// </summary>
        private int m_Version = -1;

        #endregion

        public OLRequest(string xmlFilePath)
        {
            m_bLoaded = false;

            // A missing file leaves Loaded false and every field at its default, with nothing
            // logged.
            if (!File.Exists(xmlFilePath))
                return;

            m_strXMLFilePath = xmlFilePath;

            m_strMSGFilePath = string.Empty;

            string syncData = string.Empty;
            string enginesyncData = string.Empty;

            try
            {
                XmlDocument syncRequest = new XmlDocument();
                syncRequest.XmlResolver = null;

                try
                {
                    // If the file stays locked, only a trace is written and the constructor
                    // returns with Loaded false, leaving the file in place.
                    if (!BELVITOR.FileIO.WaitForUnlockRead(m_strXMLFilePath, 5))
                    {
                        SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289732885) + m_strXMLFilePath);
                        return;
                    }

                    // First attempt: decrypt with the last flag false and parse; on failure the
                    // text is repaired, and only if repair fails is the file decrypted again with
                    // the flag true and the same parse-then-repair sequence repeated.
                    syncData = BELVITOR.EncryptionIO.DecryptString(BELVITOR.FileIO.ReadTextFileWithoutLock(m_strXMLFilePath), SyncInfo.Instance.OLProcessor, false);
                    try
                    {
                        syncRequest.LoadXml(syncData);
                    }
                    catch
                    {
                        // An empty result means the decrypted text could not be repaired, which
                        // triggers the second decryption.
                        enginesyncData = CheckRequestEngineData(syncData);
                        if (enginesyncData == string.Empty)
                        {
                            syncData = BELVITOR.EncryptionIO.DecryptString(BELVITOR.FileIO.ReadTextFileWithoutLock(m_strXMLFilePath), SyncInfo.Instance.OLProcessor, true);

                            try
                            {
                                syncRequest.LoadXml(syncData);
                            }
                            catch (Exception dbex)
                            {
                                enginesyncData = CheckRequestEngineData(syncData);
                                if (enginesyncData == string.Empty)
                                {
                                    // Both decryptions failed to parse and neither could be
                                    // repaired, so control goes to the cleanup below.
                                    throw dbex;
                                }
                                else
                                {
                                    syncRequest.LoadXml(enginesyncData);
                                }
                            }
                        }
                        else
                        {
                            syncRequest.LoadXml(enginesyncData);
                        }
                    }


                }
                catch (Exception exc)
                {
                    // The unreadable file is logged, cloned into the log and deleted both locally
                    // and through P2PProcessor, together with any companion message file; failures
                    // during this cleanup are ignored, and Loaded stays false.
                    SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289710952) + m_strXMLFilePath + d.u(-1289733996) + exc.ToString(), true);
                    try
                    {
                        SyncInfo.Instance.InfoLog.WriteClone(m_strXMLFilePath, d.u(-1289710932), true);
                        BELVITOR.FileIO.DeleteFileComplete(m_strXMLFilePath);
                        SyncInfo.Instance.P2PProcessor.DeleteFile(m_strXMLFilePath);

                        m_strMSGFilePath = Path.ChangeExtension(m_strXMLFilePath, d.u(-1289698600));
                        if (File.Exists(m_strMSGFilePath))
                        {
                            BELVITOR.FileIO.DeleteFileComplete(m_strMSGFilePath);
                            SyncInfo.Instance.P2PProcessor.DeleteFile(m_strMSGFilePath);
                        }
                    }
                    catch
                    {
                    }
                    return;
                }


                // These nodes and attributes are mandatory: a missing one throws
                // NullReferenceException, which the outer catch treats like a corrupt file and
                // deletes it.
                m_strRequestID = syncRequest.SelectSingleNode(d.u(-1289710766)).Attributes.GetNamedItem(d.u(-1289746120)).Value;
                m_Sequence = Convert.ToInt64(syncRequest.SelectSingleNode(d.u(-1289710728)).Attributes.GetNamedItem(d.u(-1289710829)).Value);
                m_SNRequestType = getRequestType(syncRequest.SelectSingleNode(d.u(-1289710836)).Attributes.GetNamedItem(d.u(-1289744642)).Value);
                m_strReqestCreated = syncRequest.SelectSingleNode(d.u(-1289710808)).Attributes.GetNamedItem(d.u(-1289710647)).Value;

                // The version node is optional; int.Parse still throws when it holds a non-numeric
                // value.
                if (syncRequest.SelectSingleNode(d.u(-1289710597)) != null)
                {
                    m_Version = int.Parse(syncRequest.SelectSingleNode(d.u(-1289710597)).Attributes.GetNamedItem(d.u(-1289710689)).Value);
                }
                else
                {
                    m_Version = -1;
                }

                try
                {
                    // The add-only flag is optional: a missing node or attribute falls back to
                    // false instead of failing the load.
                    m_bAddOnlyFlag = getXMLBoolValue(syncRequest.SelectSingleNode(d.u(-1289710711)).Attributes.GetNamedItem(d.u(-1289710675)).Value);
                }
                catch
                {
                    m_bAddOnlyFlag = false;
                }

                // getXMLBoolValue counts any text other than the true string as false.
                m_bRemoveFlag = getXMLBoolValue(syncRequest.SelectSingleNode(d.u(-1289711521)).Attributes.GetNamedItem(d.u(-1289711492)).Value);
                m_bRemoveCompleteFlag = getXMLBoolValue(syncRequest.SelectSingleNode(d.u(-1289711505)).Attributes.GetNamedItem(d.u(-1289711612)).Value);
                m_bItemAttached = getXMLBoolValue(syncRequest.SelectSingleNode(d.u(-1289711569)).Attributes.GetNamedItem(d.u(-1289711418)).Value);

                m_strNetworkID = syncRequest.SelectSingleNode(d.u(-1289711381)).Attributes.GetNamedItem(d.u(-1289711477)).Value;
                
                try
                {
                    // A missing record ID is logged with the path and rethrown, so the outer catch
                    // logs again and deletes the file.
                    m_strRecordID = syncRequest.SelectSingleNode(d.u(-1289711487)).Attributes.GetNamedItem(d.u(-1289711455)).Value;
                }
                catch (Exception exc2)
                {
                    SyncInfo.Instance.InfoLog.Write(d.u(-1289711265) + xmlFilePath, true);
                    throw exc2;
                }
                
                m_strPreferredFolderID = syncRequest.SelectSingleNode(d.u(-1289711296)).Attributes.GetNamedItem(d.u(-1289745963)).Value;
                // The target folder goes through the XmlIO helper instead of direct attribute
                // access like its neighbours.
                m_strTargetFolderID = BELVITOR.XmlIO.GetXMLAttributeValue(syncRequest.SelectSingleNode(d.u(-1289711264)), d.u(-1289711302));
                

                m_strAuthorID = syncRequest.SelectSingleNode(d.u(-1289711318)).Attributes.GetNamedItem(d.u(-1289711165)).Value;
                m_strAuthorName = syncRequest.SelectSingleNode(d.u(-1289711118)).Attributes.GetNamedItem(d.u(-1289711217)).Value;
                XmlNode history = syncRequest.SelectSingleNode(d.u(-1289711182));
                m_History = new System.Collections.ArrayList();
                // Entries keep file order; each history child needs both attributes, and a missing
                // history node throws.
                foreach (System.Xml.XmlNode peerhist in history.ChildNodes)
                {
                    m_History.Add(new OLRequestHistoryEntry(peerhist.Attributes.GetNamedItem(d.u(-1289708080)).Value.ToString(), peerhist.Attributes.GetNamedItem(d.u(-1289692805)).Value.ToString()));
                }

                // A request read from disk counts as already sent.
                m_bRequestSent = true;
                // The received time is the file's creation time, not a value stored in the XML.
                m_RequestReceived = System.IO.File.GetCreationTime(m_strXMLFilePath);

                // Only SNRequest gets a message path; StatusRequest keeps the empty string, so
                // RemoveDirectly skips its message file.
                if (m_SNRequestType == SNRequestType.SNRequest)
                {
                    m_strMSGFilePath = Path.ChangeExtension(m_strXMLFilePath, d.u(-1289698600));
                }
            }
            catch (Exception exc)
            {
                // The exact type comparison matches IOException only; subclasses such as
                // FileNotFoundException take the branch that deletes the file.
                if (exc.GetType() == typeof(IOException))
                {
                    SyncInfo.Instance.InfoLog.Write(d.u(-1289709991) + xmlFilePath + d.u(-1289709973) + exc.ToString(), false);
                }
                else
                {
                    SyncInfo.Instance.InfoLog.Write(d.u(-1289709983) + xmlFilePath + d.u(-1289709973) + exc.ToString(), true);
                    try
                    {
                        SyncInfo.Instance.InfoLog.WriteClone(m_strXMLFilePath, d.u(-1289710932), true);
                        BELVITOR.FileIO.DeleteFileComplete(m_strXMLFilePath);
                        SyncInfo.Instance.P2PProcessor.DeleteFile(m_strXMLFilePath);
                        m_strMSGFilePath = Path.ChangeExtension(m_strXMLFilePath, d.u(-1289698600));

                        if (File.Exists(m_strMSGFilePath))
                        {
                            BELVITOR.FileIO.DeleteFileComplete(m_strMSGFilePath);
                            SyncInfo.Instance.P2PProcessor.DeleteFile(m_strMSGFilePath);
                        }
                    }
                    catch
                    {
                    }
                    return;
                }
            }

            m_bLoaded = true;
            return;
        }

        /// <summary>
        /// A built request has no XML path until SendSyncRequest supplies one, and a null message
        /// path unless MSGFilePath is set.
        /// </summary>
        public OLRequest(SNRequestType oNewRequestType, string date, int newVersion, string strNewNetworkID, string strNewRecordID, string strNewPreferedFolderID, string strNewTargetFolderID,
                            bool bNewRemoveFlag, bool bNewRemoveCompleteFlag, bool bAddOnlyFlag, bool bNewItemAttached, System.Collections.ArrayList oNewHistory)
        {
            m_bLoaded = false;

            m_strReqestCreated = date;
            m_Version = newVersion;
            m_strAuthorName = SyncInfo.Instance.ThisPeer.PeerName;
            m_strAuthorID = SyncInfo.Instance.ThisPeer.PeerID;
            // Each built request gets a new GUID as its ID.
            m_strRequestID = System.Guid.NewGuid().ToString();
            m_bRequestSent = false;
            
            m_SNRequestType = oNewRequestType;
            m_strNetworkID = strNewNetworkID;
            m_strRecordID = strNewRecordID;
            m_strPreferredFolderID = strNewPreferedFolderID;
            m_strTargetFolderID = strNewTargetFolderID;
            m_bRemoveFlag = bNewRemoveFlag;
            m_bRemoveCompleteFlag = bNewRemoveCompleteFlag;
            m_bAddOnlyFlag = bAddOnlyFlag;
            m_bItemAttached = bNewItemAttached;
            m_History = oNewHistory;
            m_strXMLFilePath = string.Empty;

            m_bLoaded = true;

            return;
        }

        /// <summary>
        /// Upper bound on history entries written by SendSyncRequest.
        /// </summary>
        private static int m_iMaxHistory = 120;
        public void SendSyncRequest(string path)
        {
            // A request without a record ID is logged and rejected before any state or file
            // changes.
            if (m_strRecordID == null || m_strRecordID == String.Empty)
            {
                SyncInfo.Instance.InfoLog.Write(d.u(-1289710025) + m_strNetworkID + d.u(-1289709832) + m_strPreferredFolderID + d.u(-1289709846) + m_strRequestID, true);
                throw new Exception(d.u(-1289709922));
            }

            // Stays 0 for StatusRequest; only SNRequest draws a number from the table.
            long sequence = 0;

            m_strXMLFilePath = path;

            string network_conf_path = SyncInfo.Instance.IniData.ConfigPath;
            // Table of the last sequence number used for each network ID.
            Hashtable sequences = BELVITOR.FileIO.LoadHashtable(network_conf_path + System.IO.Path.DirectorySeparatorChar + d.u(-1289709907));

            if (m_SNRequestType == SNRequestType.SNRequest)
            {
                // Example: if the table holds 4 for this network, the request gets 5 and 5 is
                // stored; the first request for a network gets 1.
                if (sequences.ContainsKey(NetworkID))
                {
                    sequence = Convert.ToInt64(sequences[NetworkID]) + 1;
                    sequences[NetworkID] = sequence;
                }
                else
                {
                    sequence = 1;
                    sequences.Add(NetworkID, sequence);
                }
                
                try
                {
                    // The updated table is stored under AppDataPath; a save failure is only
                    // logged, and the request is still written with the new number.
                    BELVITOR.FileIO.SaveHashtable(sequences, BELDADEX.MiscIO.AppDataPath + d.u(-1289709740));
                }
                catch (Exception exc)
                {
                    SyncInfo.Instance.InfoLog.Write(d.u(-1289709717) + exc.ToString(), true);
                }
            }

            StringBuilder requestToSave = new StringBuilder(string.Empty);

            requestToSave.Append(d.u(-1289738739));
            // Free-text fields are escaped for XML, while the type name, version, sequence and
            // flag strings go in unchanged.
            requestToSave.Append(d.u(-1289709822) + System.Security.SecurityElement.Escape(m_strRequestID) + d.u(-1289709772) + m_SNRequestType.ToString() + d.u(-1289709787) + System.Security.SecurityElement.Escape(m_strReqestCreated) + d.u(-1289711036));
            requestToSave.Append(d.u(-1289709621) + m_Version.ToString() + d.u(-1289698873));
            requestToSave.Append(d.u(-1289709571) + sequence.ToString() + d.u(-1289698873));
            requestToSave.Append(d.u(-1289709594) + System.Security.SecurityElement.Escape(m_strNetworkID) + d.u(-1289698873));
            requestToSave.Append(d.u(-1289709676) + System.Security.SecurityElement.Escape(m_strRecordID) + d.u(-1289698873));
            requestToSave.Append(d.u(-1289709638) + getXMLBoolString(m_bRemoveFlag) + d.u(-1289698873));
            requestToSave.Append(d.u(-1289709651) + getXMLBoolString(m_bRemoveCompleteFlag) + d.u(-1289698873));
            requestToSave.Append(d.u(-1289710520) + getXMLBoolString(m_bAddOnlyFlag) + d.u(-1289698873));
            requestToSave.Append(d.u(-1289710478) + getXMLBoolString(m_bItemAttached) + d.u(-1289698873));
            requestToSave.Append(d.u(-1289710561) + System.Security.SecurityElement.Escape(m_strPreferredFolderID) + d.u(-1289698873));
            requestToSave.Append(d.u(-1289710579) + System.Security.SecurityElement.Escape(m_strTargetFolderID) + d.u(-1289698873));
            requestToSave.Append(d.u(-1289710539) + System.Security.SecurityElement.Escape(m_strAuthorID) + d.u(-1289698873));
            requestToSave.Append(d.u(-1289710372) + System.Security.SecurityElement.Escape(m_strAuthorName) + d.u(-1289698873));
            // This string-table fragment and the two appended after the history are the markers
            // CheckRequestEngineData looks for when repairing a file.
            requestToSave.Append(d.u(-1289710337));

            // Example: 150 history entries write only indices 0 to 119 and log a trace; as
            // AddToHistory inserts at the front, the oldest entries are dropped.
            int maxarrayindex = m_History != null ? m_History.Count : 0;
            if (maxarrayindex > m_iMaxHistory)
            {
                maxarrayindex = m_iMaxHistory;
                SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289710353), true);
            }

            if (m_History != null)
                for (int i = 0; i < maxarrayindex; i++)
                    requestToSave.Append(d.u(-1289710250) + System.Security.SecurityElement.Escape(((OLRequestHistoryEntry)m_History[i]).PeerID) + d.u(-1289710215) + System.Security.SecurityElement.Escape(((OLRequestHistoryEntry)m_History[i]).TimeStamp.ToString()) + d.u(-1289710227));

            requestToSave.Append(d.u(-1289710309));
            requestToSave.Append(d.u(-1289710326));

            // Encrypted with the same shared processor the path constructor decrypts with.
            string encString = BELVITOR.EncryptionIO.EncryptString(requestToSave.ToString(), SyncInfo.Instance.OLProcessor);
            StreamWriter sw = new StreamWriter(m_strXMLFilePath);

            try
            {
                sw.Write(encString);
                // RequestSent becomes true only after the write succeeds and is reset to false
                // when it throws.
                m_bRequestSent = true;
            }
            catch (Exception ex)
            {
                SyncInfo.Instance.InfoLog.Write(d.u(-1289710273) + ex.ToString(), true);
                m_bRequestSent = false;
                throw ex;
            }
            finally
            {
                sw.Close();
                sw = null;
            }
            return;
        }

        public string SendResponse(string path)
        {
            // The response carries this request's ID and this peer's identity.
            OLResponse response = new OLResponse(m_strRequestID, string.Empty, SyncInfo.Instance.ThisPeer.PeerID, SyncInfo.Instance.ThisPeer.PeerName);

            bool haveTheOtherPeerMessageReceptionFeature = false;

            // A direct message needs the author to be known in this network with a nonzero P2P ID
            // and the ResponseWithMessage setting on.
            if (SyncInfo.Instance.GetPeerByPeerID(m_strNetworkID, m_strAuthorID) != null && SyncInfo.Instance.GetPeerByPeerID(m_strNetworkID, m_strAuthorID).P2PPeerID != 0)
            {
                haveTheOtherPeerMessageReceptionFeature = SyncInfo.Instance.GetPeerByPeerID(m_strNetworkID, m_strAuthorID).ResponseWithMessage;
            }

            if (haveTheOtherPeerMessageReceptionFeature)
            {
                string sResponseString = response.SyncResponseMessage(m_strNetworkID, m_SNRequestType);
                // A null or empty message sends nothing, writes no file and ends in the final
                // return null.
                if (sResponseString != null)
                    if (sResponseString != string.Empty)
                    {
                        SyncInfo.Instance.P2PProcessor.SendSyncMessage(sResponseString, SyncInfo.Instance.GetPeerByPeerID(m_strNetworkID, m_strAuthorID).P2PPeerID);
                        SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289710119) + m_strRequestID + d.u(-1289710097) + SyncInfo.Instance.GetPeerByPeerID(m_strNetworkID, m_strAuthorID).PeerName + d.u(-1289748480) + SyncInfo.Instance.GetPeerByPeerID(m_strNetworkID, m_strAuthorID).PeerID + d.u(-1289729506));

                        // Null tells the caller that no response file exists; only the file branch
                        // returns a path.
                        return null;
                    }
            }
            else
            {
                response.SyncResponseFile(path, m_SNRequestType);
                SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289710178) + m_strRequestID + d.u(-1289710156));
                return response.XMLFilePath;
            }
            return null;
        }

        public void RemoveComplete(OLNetwork net)
        {
            // The XML path is queued in PathsToRemove with the network ID as value; with a null
            // network nothing is queued.
            if (!SyncInfo.Instance.Dl.PathsToRemove.Contains(this.m_strXMLFilePath))
                if (net != null)
                    lock (SyncInfo.Instance.Dl.PathsToRemove)
                    {
                        SyncInfo.Instance.Dl.PathsToRemove.Add(this.m_strXMLFilePath, net.NetworkID);

                    }
            // The message file is queued only when an item is attached and that path is not queued
            // yet.
            if (this.m_bItemAttached && !SyncInfo.Instance.Dl.PathsToRemove.Contains(this.m_strMSGFilePath))
                if (net != null)
                    lock (SyncInfo.Instance.Dl.PathsToRemove)
                    {
                        SyncInfo.Instance.Dl.PathsToRemove.Add(this.m_strMSGFilePath, net.NetworkID);
                    }
            return;
        }

        public void RemoveDirectly(OLNetwork net)
        {
            // Deletes at once instead of queueing; the trace is written only when
            // DeleteFileComplete reports success.
            if (this.m_strXMLFilePath != string.Empty)
                if (File.Exists(this.m_strXMLFilePath))
                    if (BELVITOR.FileIO.DeleteFileComplete(this.m_strXMLFilePath))
                        SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289729420) + m_strXMLFilePath + d.u(-1289729506));

            if (this.m_bItemAttached && m_strMSGFilePath != string.Empty)
                if (File.Exists(this.m_strMSGFilePath))
                    if (BELVITOR.FileIO.DeleteFileComplete(this.m_strMSGFilePath))
                        SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289729420) + m_strMSGFilePath + d.u(-1289729506));
            return;
        }

        /// <summary>
        /// Lowercases before comparing; any unrecognised value falls back to StatusRequest.
        /// </summary>
        internal static SNRequestType getRequestType(string SNType)
        {
            SNRequestType temptype = SNRequestType.StatusRequest;
            string sType = SNType.ToLower();
            if (sType == d.u(-1289692887))
                temptype = SNRequestType.StatusRequest;

            if (sType == d.u(-1289710172))
                temptype = SNRequestType.SNRequest;
            
            return temptype;
        }

        /// <summary>
        /// A request without an attached item is complete at once; otherwise it is complete only
        /// when the message file exists.
        /// </summary>
        public bool TransferredCompletely
        {
            get
            {
                if (this.m_bItemAttached)
                    return File.Exists(MSGFilePath);
                else
                    return true;
            }
        }

        /// <summary>
        /// New entries go to index 0, so the list runs newest first; the list is created on first
        /// use.
        /// </summary>
        public void AddToHistory(OLRequestHistoryEntry hEntry)
        {
            if (m_History == null)
                m_History = new System.Collections.ArrayList();
            m_History.Insert(0, hEntry);
        }

        /// <summary>
        /// The true string here is the same one getXMLBoolValue compares against, so written flags
        /// read back unchanged.
        /// </summary>
        private string getXMLBoolString(bool value)
        {
            if (value)
                return d.u(-1289739932);
            else
                return d.u(-1289689309);
        }

        private bool getXMLBoolValue(string text)
        {
            if (text.ToLower() == d.u(-1289739932))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Tries to rebuild a decrypted request whose XML did not parse; an empty result means it
        /// cannot be rebuilt.
        /// </summary>
        private string CheckRequestEngineData(string syncData)
        {
            if (syncData == null)
                return string.Empty;
            if (syncData == string.Empty)
                return string.Empty;

            // Both an opening marker and the history marker written by SendSyncRequest must be
            // present, or the text is rejected.
            if (syncData.IndexOf(d.u(-1289713068)) == -1)
                return string.Empty;

            if (syncData.IndexOf(d.u(-1289710337)) == -1)
                return string.Empty;
            
            // If both closing fragments written by SendSyncRequest are already present, the text
            // is returned unchanged after a trace.
            if (syncData.IndexOf(d.u(-1289710309)) != -1 && syncData.IndexOf(d.u(-1289710326)) != -1)
            {
                SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289713029) + syncData + d.u(-1289713144));
                return syncData;
            }

            // Otherwise everything from the last occurrence of this marker on is cut off and
            // replaced with a fixed closing fragment.
            int position = syncData.LastIndexOf(d.u(-1289713117));
            if (position == -1)
            {
                SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289713029) + syncData + d.u(-1289712929));
                return string.Empty;
            }
            else
            {
                string editedsyncData = syncData.Substring(0, position) + d.u(-1289712956);
                return editedsyncData;
            }
        }

        #region properties
        /// <summary>
        /// 0 for built requests, since only the loading constructor assigns it.
        /// </summary>
        public long Sequence
        {
            get { return this.m_Sequence; }
        }
        
        public SNRequestType RequestType
        {
            get { return this.m_SNRequestType; }
        }

        public string RequestID
        {
            get { return this.m_strRequestID; }
        }

        public string AuthorName
        {
            get { return this.m_strAuthorName; }
        }

        public string AuthorID
        {
            get { return this.m_strAuthorID; }
        }

        public string NetworkID
        {
            get { return this.m_strNetworkID; }
        }

        public string RecordID
        {
            get { return this.m_strRecordID; }
        }

        public string PreferredFolderID
        {
            get { return this.m_strPreferredFolderID; }
        }

        public string TargetFolderID
        {
            get { return this.m_strTargetFolderID; }
        }

        public bool ItemAttached
        {
            get { return this.m_bItemAttached; }
            // Changing this alters what RemoveComplete, RemoveDirectly and TransferredCompletely
            // do with the message file.
            set { this.m_bItemAttached = value; }
        }

        public System.Collections.ArrayList History
        {
            get { return this.m_History; }
        }

        public bool AddOnlyFlag
        {
            get { return this.m_bAddOnlyFlag; }
        }

        public bool RemoveFlag
        {
            get { return this.m_bRemoveFlag; }
        }

        public bool RemoveCompleteFlag
        {
            get { return this.m_bRemoveCompleteFlag; }
        }

        public string RequestCreated
        {
            get { return this.m_strReqestCreated; }
        }

        public DateTime RequestReceived
        {
            get { return this.m_RequestReceived; }
        }

        public bool RequestSent
        {
            get { return this.m_bRequestSent; }
        }

        public string MSGFilePath
        {
            get { return this.m_strMSGFilePath; }
            // Lets callers supply the companion path for built requests, where it is otherwise
            // null.
            set { this.m_strMSGFilePath = value; }
        }

        public bool Loaded
        {
            get { return this.m_bLoaded; }
        }

        public string XMLFilePath
        {
            get { return this.m_strXMLFilePath; }
        }

        public int Version
        {
            get { return this.m_Version; }
            // SendSyncRequest writes the current value into the version node of the file.
            set { this.m_Version = value; }
        }
        #endregion
    }
}
