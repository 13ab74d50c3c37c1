/*
 * Represents an invitation for a peer to join a shared sync network, kept as an encrypted XML
 * file. One constructor reads such a file back: it checks that the file can be read without a
 * lock, decrypts and parses it, then copies attributes from the root element and from two selected
 * nodes into the inherited properties. A file that fails to decrypt or parse is logged, cloned
 * into the log and deleted before the error is rethrown. The other constructor builds a new
 * invitation authored by this peer, and Save writes it as escaped XML text, encrypted, to the file
 * name composed there.
 */
using System;
using System.Xml;
using System.IO;
using System.Text;
using d=RentaLin.SnString;

namespace BELLEBEX
{
    /// <summary>
    /// This class represents a invitation specifying connections peer to shared network
    /// </summary>
    public class OLPartnerInvitation : OLInvitation
    {
        /// <summary>
        /// Header used by Save; only the building constructor assigns it, so Save needs an
        /// invitation made by that constructor.
        /// </summary>
        private OLInvitationHeader m_Header;

        /// <summary>
        /// Constructor is loading the previously saved invitation file
        /// </summary>
        /// <param name="invitationPath">Invitation file path</param>
        public OLPartnerInvitation(string invitationPath)
        {
            XmlDocument invitation = new XmlDocument();
            // With no resolver the parser does not fetch external resources named in the decrypted
            // text.
            invitation.XmlResolver = null;
            InvitationFileName = invitationPath;

            try
            {
                // If the file cannot be opened for an unlocked read, only a trace is written and
                // the constructor returns with just InvitationFileName set; no exception reaches
                // the caller.
                if (!BELVITOR.FileIO.CheckForUnlockRead(invitationPath))
                {
                    SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289732885) + invitationPath, false);
                    return;
                }

                try
                {
                    // Decrypts with the processor shared through SyncInfo, the same one Save
                    // encrypts with.
                    string fileData = BELVITOR.EncryptionIO.DecryptString(BELVITOR.FileIO.ReadTextFileWithoutLock(invitationPath), SyncInfo.Instance.OLProcessor, true, false);
                    invitation.LoadXml(fileData);
                }
                catch (Exception oldexc)
                {
                    SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289708207) + oldexc.ToString(), true);
                    SyncInfo.Instance.InfoLog.WriteClone(invitationPath, d.u(-1289708172), true);
                    // A file that cannot be decrypted or parsed is copied into the log and deleted
                    // before the rethrow, so a later load will not meet it again.
                    BELVITOR.FileIO.DeleteFileComplete(invitationPath);
                    throw oldexc;
                }

                // Each attribute read here is mandatory: a missing one yields a null node and a
                // NullReferenceException, and a non-numeric count makes Convert.ToInt32 throw; the
                // outer catch logs and rethrows both.
                InvitationID = invitation.DocumentElement.Attributes.GetNamedItem(d.u(-1289746120)).Value.ToString();
                InvitationType = OPSInvitationType.SinglePartners;
                InvitationPath = invitationPath;
                SmallID = invitation.DocumentElement.Attributes.GetNamedItem(d.u(-1289698540)).Value.ToString();
                CountOfDataFiles = System.Convert.ToInt32(invitation.DocumentElement.Attributes.GetNamedItem(d.u(-1289698554)).Value);

                XmlNode sourcePeerNode = invitation.SelectSingleNode(d.u(-1289708270));
                AuthorPeerId = sourcePeerNode.Attributes.GetNamedItem(d.u(-1289698310)).Value.ToString();

                XmlNode targetPeerNode = invitation.SelectSingleNode(d.u(-1289708237));
                PeerId = targetPeerNode.Attributes.GetNamedItem(d.u(-1289708080)).Value.ToString();
                NetworkName = targetPeerNode.Attributes.GetNamedItem(d.u(-1289708093)).Value.ToString();
            }
            catch (Exception exc1)
            {
                // Also catches the rethrow from the inner block, so a file that fails to decrypt
                // or parse is logged twice.
                SyncInfo.Instance.InfoLog.Write(d.u(-1289708043) + exc1.ToString(), true);
                throw exc1;
            }
        }

        /// <summary>
        /// Constructor is used for peer initializing sync network
        /// </summary>
        /// <param name="oType">Singlepartners invitation type</param>
        /// <param name="invitationPath">Invitation file path</param>
        /// <param name="smallId">Small ID of invited peer</param>
        /// <param name="countofDataFiles">Count of files prepared for speeding sync for the peer</param>
        /// <param name="syncNetworkName">Sync network name</param>
        public OLPartnerInvitation(OPSInvitationType oType, string invitationPath, string smallId, int countofDataFiles, string syncNetworkName)
        {
            // A fresh GUID gives every built invitation its own ID and, through the name below,
            // its own file.
            InvitationID = System.Guid.NewGuid().ToString();
            InvitationType = oType;
            InvitationPath = invitationPath;
            NetworkName = syncNetworkName;
            CountOfDataFiles = countofDataFiles;
            SmallID = smallId;
            AuthorPeerId = SyncInfo.Instance.ThisPeer.PeerID;
            // PeerId gets a fixed string-table value here; Save writes it into the target node
            // that the loading constructor reads back.
            PeerId = d.u(-1289698392);
            m_Header = new OLInvitationHeader();
            // The name joins InvitationPath, a string-table piece, the new InvitationID and a
            // second string-table piece.
            InvitationFileName = InvitationPath + d.u(-1289708159) + InvitationID + d.u(-1289699183);

            return;
        }

        /// <summary>
        /// This method is saving invitation file 
        /// </summary>
        public void Save()
        {
            StringBuilder strToSave ;
            strToSave = new StringBuilder(string.Empty);

            strToSave.Append(d.u(-1289699239));
            
            // SmallID and NetworkName are escaped for XML, while InvitationID, PeerId and the
            // integer count go in unchanged.
            strToSave.Append((d.u(-1289708108) + InvitationID + d.u(-1289699325) + System.Security.SecurityElement.Escape(SmallID) + d.u(-1289699279) + CountOfDataFiles.ToString() + d.u(-1289711036)));

            strToSave.Append(m_Header.CreateNewHeader(AuthorPeerId));
            strToSave.Append(d.u(-1289710989) + PeerId + d.u(-1289711076) + System.Security.SecurityElement.Escape(NetworkName) + d.u(-1289698873));

            strToSave.Append(d.u(-1289711046));

            string encString = BELVITOR.EncryptionIO.EncryptString(strToSave.ToString(), SyncInfo.Instance.OLProcessor);
            // The writer is opened before the try, so a failure to create the file propagates
            // without the log entry below.
            StreamWriter sw = new StreamWriter(InvitationFileName);

            try
            {
                sw.Write(encString);
                SyncInfo.Instance.InfoLog.WriteTrace(d.u(-1289711069) + InvitationFileName);
            }
            catch (Exception ex)
            {
                SyncInfo.Instance.InfoLog.Write(d.u(-1289710909) + ex.ToString(), true);
                throw ex;
            }
            finally
            {
                // Closing in finally flushes the text on success and frees the file handle when
                // the write throws.
                sw.Close();
                sw = null;
            }
        }

        public OLInvitationHeader Header
        {
            get { return m_Header; }
        }
    }
}
