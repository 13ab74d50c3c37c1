/*
 * Saves and restores the state of a sync network, and handles the folder and peer chores that go
 * with it. WritePrivateNetworkFile writes an XML network file. LoadNetworkInfoFile reads it back
 * and then fills in the rest of the state, either from the P2P team or from a received invitation.
 * networkStatus decides what is stored and checked: Created keeps only identity fields, any other
 * status adds the file sharing path and team, and Closed also adds store details, the folder list
 * and pending invites. Other helpers remove deleted folders from a store, resolve relative folder
 * paths, decode invitation data, assign peer roles and send initial-data messages.
 */
using System;
using System.Collections;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows.Forms;
using System.Xml;
using P2PProcessor;
using BELVITOR;
using BELDADEX;

namespace BELLEBEX
{
#pragma warning disable 1591

	public partial class OLNetwork
	{
        /// <summary>
        /// Does nothing unless folders is non-null and removeFolders is true. The user must then
        /// answer Yes to two dialogs in a row, and any other answer returns with nothing changed.
        /// The work then runs in two passes. The first pass moves content out of qualifying
        /// non-empty folders into a timestamped holding folder. The second pass deletes the
        /// folders, the empty root and the holding folder. If any move throws, the second pass is
        /// skipped entirely, so no folder is deleted after a failed move.
        /// </summary>
        private void DeleteDeletedFolders(string rootPath, string storeName, string storeID, ArrayList folders, bool removeFolders)
        {
            if (folders == null)
            {
                return;
            }

            if (removeFolders)
            {
                // The first dialog text and the trace entry share this string, which joins
                // translated fragments with rootPath.
                string text = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_OutlookGroup) + "ЕӘЕөЙҘГҺГһГ…ЙҚГҺГҡЕҸГҺГ•зҮ§ГіЙҜГҺГ–ГҺГӯГҺГҡГ…ЙҹГҺГӢГҺГӣГүГҺГ•ГҺГҸЕҸГҺГҘ" + rootPath + " " + SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_HasBeenRemoved) + "ЙІГҺГ–ГҺГӯГҺГҡГ…ЙҹГҺГӢГҺГӣГүГҺГ“зҮ§ГіГҺГӯГҺГҺГҺГҸГҺГ•ГҺГҸЕ“ГҺГ”ГҺГ“ЙңГҺГӯГүГҺГ—ГҺГҷГүГҺГҹГҺГёзҮ§Г“ГҺГӢГҺГӣГҺГӨГҺГӣГүГҺГ• " + SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_RemoveRelatedOutlookFolders);
                SyncInfo.Instance.InfoLog.WriteTrace(text, false);
                DialogResult dialogResult = SyncInfo.ShowCustomMessageBox(SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_Attention), text, SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_Yes), SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_No), FormStartPosition.CenterScreen, true, true, true);
                if (dialogResult != DialogResult.Yes)
                {
                    return;
                }
                SyncInfo.Instance.InfoLog.WriteTrace("ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§ГіГҺГ—ГҺГӣГҺГҸГҺГӢГөЕҺГҺГЎГҺГёГҺГўГҺГӣГҺГӨГҺГӣГҺГҸГҺГһГҺГўГҸГҺГӣГҺГ”ГҺГӣГҚГҺГӘГҺГӣГҺГҸГҺГӯГҸГҺГҸГҺГЎГҺГ“зҮ§ГіГҺГҸГҺГўГҺГЎГҺГўГҺГӣГҺГҘГҸГҺГӣГҺГҸзҮ§Г№ГҺГўГҺГӣГҺГ”ГҺГ•ГҺГӢГҺГёзҡЎГҺГЎГҺГӣГҺГҘ", false);
                string text2 = SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_ConfirmRemoveOLFolders);
                dialogResult = SyncInfo.ShowCustomMessageBox(SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_Attention), text2, SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_Yes), SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_No), FormStartPosition.CenterScreen, true, true, true);
                if (dialogResult != DialogResult.Yes)
                {
                    return;
                }
                SyncInfo.Instance.InfoLog.WriteTrace("ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§ГіГҺГ“ГҺГӣГҺГҙГҺГӣГҺГҸГҺГЎГҺГЎГҺГӯГҺГЎГҺГҘГҺГўГҸГҺГҘГҸГҺГЎзҚ©ГҺГ“ГҺГӣГҺГҺГҺГҸГҺГ•ГҺГҸЕ“ГҺГ”ГҺГ“ЙңГҺГӯГүГҺГ—ГҺГҙГҺГӣГҺГҸГҺГЎГҺГЎГҺГӣГҺГҜГҺГҸГҺГЎзҮ§ГіГҺГҺГҺГҸГҺГңГҸГҺГӢГҺГ§ГҺГҸзҮ§ГіГҺГӣГҺГҜГҸГҺГӣГҺГ”ГҺГ“ГҺГӯГҺГһГҺГ”ГҺГһГҺГӣГҺГ—", false);
                // Every folder moved in this call shares one holding folder, because the name is
                // computed once from the current time before the loop starts.
                string currentTimeFormatForFolder = "ГёГҺГ“ГҺГӣГҺГҙГҺГӣГҺГҸГҺГЎГҺГЎГҺГӣГҺГҜГҺГҸГҺГЎзҘҗГ“ГҺГ–ГҺГ”" + DateTime.Now.ToString("_yyyy-MM-dd hh-mm-ss");
                bool flag = false;
                string textOut;
                foreach (object obj in folders)
                {
                    OLFolder olfolder = (OLFolder)obj;
                    // A folder qualifies if it is not a default folder, or if its path has more
                    // than one segment. For example, "\Inbox\Sub\" trims to "Inbox\Sub" and splits
                    // into 2 parts, so it qualifies even when IsDefault is true. A default
                    // "\Inbox\" gives 1 part and is skipped, so top-level default folders are
                    // never moved or deleted.
                    if (!olfolder.IsDefault || olfolder.FolderPath.Trim(new char[]
					{
						'\\'
					}).Split(new char[]
					{
						'\\'
					}).Length > 1)
                    {
                        // Only folders that exist and hold at least one item have their content
                        // moved. Empty folders go straight to the second pass.
                        if (SyncInfo.Instance.OLProcessor.IsFolderExists(storeName, storeID, olfolder.FolderPath, out textOut) && SyncInfo.Instance.OLProcessor.GetFolderCapacity(storeName, storeID, olfolder.FolderPath) > 0)
                        {
                            string sourcePath = olfolder.FolderPath;
                            // The new subfolder takes the last name of the source folder's path,
                            // so its contents stay recognisable inside the holding folder.
                            string text3 = "ГёГҺГ“ГҺГӣГҺГҙГҺГӣГҺГҸГҺГЎГҺГЎГҺГӣГҺГҜГҺГҸГҺГЎзҘҗГ“ГҺГ–ГҺГ”" + FileIO.GetFoldernameOfPath(olfolder.FolderPath);
                            string targetPath = currentTimeFormatForFolder + "зҪЎГ—ГҺГҺГҺГўГҺГӣ" + text3;
                            string folderPath = targetPath.TrimEnd(new char[]
							{
								'\\'
							});
                            // Cutting at the last occurrence of the separator string used to build
                            // targetPath leaves the parent path for the new subfolder. This parent
                            // is the holding folder whenever text3 adds no further separator.
                            int num = folderPath.LastIndexOf("зҪЎГ—ГҺГҺГҺГўГҺГӣ");
                            folderPath = folderPath.Substring(0, num);
                            string textOut2 = string.Empty;
                            try
                            {
                                // The holding folder is created only when the first non-empty
                                // folder needs it. Checking on each pass keeps later folders from
                                // creating it twice.
                                if (!SyncInfo.Instance.OLProcessor.IsFolderExists(storeName, storeID, currentTimeFormatForFolder, out textOut2))
                                {
                                    SyncInfo.Instance.OLProcessor.CreateFolder(currentTimeFormatForFolder, storeName, storeID, string.Empty, "ЕўГҺГ—");
                                }
                                SyncInfo.Instance.OLProcessor.CreateFolder(text3, storeName, storeID, folderPath, olfolder.FolderType);
                                // The move must come after both CreateFolder calls, because the
                                // target path has to exist first.
                                SyncInfo.Instance.OLProcessor.MoveFolderContent(storeName, storeID, sourcePath, targetPath);
                            }
                            catch (Exception ex)
                            {
                                SyncInfo.Instance.InfoLog.Write("ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГўГҺГ”ГҺГӣГҺГҸГҝГҺГ“ГҺГӣГҺГҺГҺГ”ГҺГўГҺГӣГҺГҜГҺГҸГҺГ”ГҺГӣгенetic ГҺГ”ГҺГӣГҺГҜГҺГҸзҮ§ГіГҺГ”ГҺГҹГҺГҸГҺГӣ" + olfolder.FolderPath + "ГҺГҸГҺГўГҺГЎ ГҺГҜГҺГҸГҺГӣГҺГҸГҺГ”ГҺГӣГҺГҜГҺГҸ" + ex.ToString(), true);
                                // Recording the failure here is what blocks the deletion pass
                                // below, so content that could not be moved is kept.
                                flag = true;
                            }
                        }
                    }
                }
                if (!flag)
                {
                    // The enumerator is walked by hand and disposed in finally, which behaves the
                    // same as a foreach loop.
                    IEnumerator enumerator = folders.GetEnumerator();
					try
					{
                        while (enumerator.MoveNext())
                        {
                            OLFolder olfolder2 = (OLFolder)enumerator.Current;
                            if (!olfolder2.IsDefault || olfolder2.FolderPath.Trim(new char[]
						{
							'\\'
						}).Split(new char[]
						{
							'\\'
						}).Length > 1)
                            {
                                // Each folder's existence is checked again, because the first pass
                                // only checked folders that had content.
                                if (SyncInfo.Instance.OLProcessor.IsFolderExists(storeName, storeID, olfolder2.FolderPath, out textOut))
                                {
                                    try
                                    {
                                        // The trailing backslash is trimmed before the capacity
                                        // check and the delete, although the existence check above
                                        // used the untrimmed path. The second argument to
                                        // DeleteFolder is true only when the folder reports zero
                                        // items.
                                        if (SyncInfo.Instance.OLProcessor.GetFolderCapacity(storeName, storeID, olfolder2.FolderPath.TrimEnd(new char[]
										{
											'\\'
										})) == 0)
                                        {
                                            SyncInfo.Instance.OLProcessor.DeleteFolder(storeName, storeID, olfolder2.FolderPath.TrimEnd(new char[]
											{
												'\\'
											}), true);
                                        }
                                        else
                                        {
                                            SyncInfo.Instance.OLProcessor.DeleteFolder(storeName, storeID, olfolder2.FolderPath.TrimEnd(new char[]
											{
												'\\'
											}), false);
                                        }
                                    }
                                    catch (Exception ex2)
                                    {
                                        // A failed delete is logged and the loop moves on, so one
                                        // bad folder does not stop the others from being removed.
                                        SyncInfo.Instance.InfoLog.Write("ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГўГҺГ”ГҺГӣГҺГҸГҝГҺГ“ГҺГӣГҺГҺГҺГ”ГҺГўГҺГӣГҺГҜГҺГҸГҺГ”ГҺГӣ генetic ГҺГ”ГҺГӣГҺГҜГҺГҸ " + olfolder2.FolderPath + "ГҺГҸГҺГўГҺГЎ ГҺГҜГҺГҸГҺГӣГҺГҸГҺГ”ГҺГӣГҺГҜГҺГҸ" + ex2.ToString(), true);
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        IDisposable disposable = enumerator as IDisposable;
                        if (disposable != null)
                        {
                            disposable.Dispose();
                        }
                    }
                    // The root folder is removed only if rootPath is non-empty, the folder still
                    // exists, and it has become empty after its children were deleted.
                    if (rootPath.Length > 0 && SyncInfo.Instance.OLProcessor.IsFolderExists(storeName, storeID, rootPath, out textOut) && SyncInfo.Instance.OLProcessor.GetFolderCapacity(storeName, storeID, rootPath) == 0)
                    {
                        SyncInfo.Instance.OLProcessor.DeleteFolder(storeName, storeID, rootPath, true);
                    }
                    // Deleting the holding folder is tried even when nothing was moved and it was
                    // never created. Any exception is logged rather than thrown.
                    try
                    {
                        SyncInfo.Instance.OLProcessor.DeleteFolder(storeName, storeID, currentTimeFormatForFolder, false);
                    }
                    catch (Exception ex3)
                    {
                        SyncInfo.Instance.InfoLog.Write("ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГўГҺГ”ГҺГӣГҺГҸГҝГҺГ“ГҺГӣГҺГҺГҺГ”ГҺГўГҺГӣГҺГҜГҺГҸГҺГ”ГҺГӣГҺГҜГҺГҸ" + currentTimeFormatForFolder + "ГҺГҸГҺГўГҺГЎ ГҺГҜГҺГҸГҺГӣГҺГҸГҺГ”ГҺГӣГҺГҜГҺГҸ" + ex3.ToString(), true);
                    }
                }
            }
        }

        /// <summary>
        /// Gathers one message fragment for each required field that equals string.Empty. It logs
        /// them all in a single entry and returns false, or returns true when none are missing. A
        /// null string field does not equal string.Empty, so it is not reported here.
        /// </summary>
        private bool ValidateInitOLNetwork()
        {
            string text = string.Empty;
            if (this.networkID == string.Empty)
            {
                text += "ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§ГҝГҺГӣГҺГ“ГҺГҸзҮ§ГіГҺГӣГҺГҜГҺГҸГҺГӣГҸГҺГӢГҺГёзҡЎГҺГўГҺГӣГҺГҘГҺГӣГҺГҙ; ";
            }
            if (this.networkName == string.Empty)
            {
                text += "ГөЕёГҸГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§ГіГҺГ•ГҺГЎГҸГҺГӣГҸГҺГ–ГҺГӣГҺГҘ; ";
            }
            if (this.ownerEmail == string.Empty)
            {
                text += "ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§ГіГҺГӣГҺГҜГҺГҸГҺГӣГҸГҺГӢГҺГёзҡЎГҺГўГҺГӣГҺГҘГҺГӣГҺГҙзҡўГҺГһГҺГҸГҺГҷГҺГўГүГҺГҙгҮ–; ";
            }
            if (this.userName == string.Empty)
            {
                text += "ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§ГіГҺГ”ГҺГҜГҺГҺГүГҺГЎзҮ§ГҝГҺГӣГҺГ“ГҺГҸзҮ§ГіГҺГӣГҺГҜГҺГҸГҺГӣГҸГҺГӢГҺГёзҡЎГҺГўГҺГӣГҺГҘГҺГӣГҺГҙ; ";
            }
            if (this.userID == string.Empty)
            {
                text += "ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§ГіГҺГ”ГҺГҜГҺГҺГүГҺГЎзҮ§Г№Г“ГҺГҡГүГҺГҺ; ";
            }
            if (this.peerName == string.Empty)
            {
                text += "ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§Г№Г”ГҺГҹГҺГ”ГҺГӣГҺГҰГҺГӣГҺГҡГҺГүГҺГЎ; ";
            }
            if (this.peerID == string.Empty)
            {
                text += "ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§Г№ГҙГҺГҸГҺГЎГҺГ“зҮ§ГіГ“ГҺГҮГҺГӣГҺГ“GT ; ";
            }
            if (this.storeName == string.Empty)
            {
                text += "ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§Г№ГҘГҺГӣГҺГҸГҺГңГҸГҺГ—ГҺГӣГҺГ—зҮ§ГіГҺГӣГҺГҜГҺГҸГҺГӣГҸГҺГӢГҺГёзҡЎГҺГўГҺГӣГҺГҘГҺГӣГҺГҙ; ";
            }
            if (this.privateFilePath == string.Empty)
            {
                text += "ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§Г№Г“ГҺГӣГҺГ–ГҺГӣГүГҺГ“ вҖў ГёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§Г№ГҘГҺГӣГҺГҚГҺГӣГҺГҸГҺГЎзҮ§ГіГҺГӣГҺГҜГҺГҸГҺГӣГҸГҺГӢГҺГёзҡЎГҺГўГҺГӣГҺГҘГҺГӣГҺГҙ; ";
            }
            // Any status other than Created also needs the file sharing path, the peer list, this
            // peer and the P2P team. A Closed network therefore passes both this block and the
            // next one.
            if (this.networkStatus != NetworkStatus.Created)
            {
                if (this.fileSharingPath == string.Empty)
                {
                    text += "EС•PГҺГёзҮ§Г№Г“ГҺГӣГҺГ–ГҺГӣГүГҺГ“ Exchange; ";
                }
                if (this.peerList == null)
                {
                    text += "ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§Г№ГҚГҺГӣГҺГҸГҺГўГҺГ“ГҺГҹГҺГӣГҺГҡГҺГң; ";
                }
                if (this.thisPeer == null)
                {
                    text += "ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§ГіГҺГҜГҺГҺГүГҺГЎ; ";
                }
                if ((object)this.p2pTeam == null)
                {
                    text += "ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§Г№ГҘГҺГӣГҺГҸГҺГңГҸГҺГ—ГҺГӣГҺГ— P2P; ";
                }
            }
            // A Closed network must also have its folders, store details and folder list loaded,
            // since WritePrivateNetworkFile serialises them for that status.
            if (this.networkStatus == NetworkStatus.Closed)
            {
                if (this.networkFolders == null)
                {
                    text += "ЕёГҸГӣГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§ГіГҺГҜГҺГҸГҺГЎГҺГЎГҺГӣГҺГҜГҺГҸГҺГЎзҮ§ГҝГҺГЎГҺГЎГҺГңГҺГЎ; ";
                }
                if (this.storeInfo == null)
                {
                    text += "EС•PГҺГёзҮ§Г№ГҙГҺГӣГҺГҸГҺГЎГҺГҜ (Store); ";
                }
                if (this.storeInfo == null)
                {
                    text += "EС•PГҺГёзҮ§Г№ГҙГҺГӣГҺГҸГҺГЎГҺГҜ (Store); ";
                }
                if (this.foldersList == null)
                {
                    text += "EС•PГҺГёзҮ§Г№Г”ГҺГҚГңГҺГ—О“О“зҮ§Г№ГҜГҺГ–ГҺГ–ГҺГ•ГҺГӣГҺГҜГҺГҸГҺГўGT; ";
                }
            }
            if (!(text == string.Empty))
            {
                SyncInfo.Instance.InfoLog.Write("clsOLNetwork: ГөЕёГҸГҺГЎГҺГӣГҺГҡГҸГҺГҢГҺГёГҺГ—зҮ§ГіГҺГӣГҺГҜГҺГҸГҺГӣГҸГҺГӢГҺГёзҡЎГҺГўГҺГӣГҺГҘ : " + text, true);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adds every folder to a FolderFilter and returns whatever GetFolders(null) yields.
        /// BuildFolderListForFile uses this when the SuppressNonWatched setting is on.
        /// </summary>
        private ArrayList YankNotWatchedFoldersFromFolderList(ArrayList folders)
        {
            FolderFilter folderFilter = new FolderFilter();
            foreach (OLFolder olfolder in folders)
            {
                folderFilter.Add(olfolder);
            }
            return folderFilter.GetFolders(null);
        }

        /// <summary>
        /// Sends the author of e a MsgInitialData message that carries the data file ID and this
        /// peer's ID. If the author is not among the known peers, only a log entry is written. Both
        /// send failures and exceptions are logged but never thrown, so callers cannot tell whether
        /// the message was delivered.
        /// </summary>
        private void InformNewTeamMember(FolderInitialData e)
        {
            SNNetworkPeer snnetworkPeer = this.GetPeerById(e.AuthorPeerID);
            if (snnetworkPeer == null)
            {
                SyncInfo.Instance.InfoLog.Write("InformNewTeamMember: peer " + e.AuthorPeerID + " not found", true);
                return;
            }
            try
            {
                XmlDocument xmlDocument = new XmlDocument();
                // The declaration says utf-16 to match the in-memory string that InnerXml produces
                // and SendSyncMessage sends.
                XmlProcessingInstruction xmlProcessingInstruction = xmlDocument.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-16\"");
                xmlDocument.AppendChild(xmlProcessingInstruction);
                XmlElement xmlElement = xmlDocument.CreateElement("MsgInitialData");
                xmlElement.SetAttribute("DataFileID", e.DataFileID);
                xmlElement.SetAttribute("OwnerPeerID", this.ThisPeer.PeerID);
                xmlDocument.AppendChild(xmlElement);
                if (!SyncInfo.Instance.P2PProcessor.SendSyncMessage(xmlDocument.InnerXml, snnetworkPeer.P2PPeerID))
                {
                    SyncInfo.Instance.InfoLog.Write("MEпЈЈ| ГҺгққГҺГ–ГҺГўГүГҺГҹГҺГҹГҺгққ ГҺга‘ГҺГӣга‘ГҺгққГҺГЎ ГҺГӣ (InitialData) ГҺGT ГҺГ•ГҺР”ГҺГқ ГҺГҺГҺГҸ ГҺГҢga‘ГҺГі: " + e.AuthorPeerID, true);
                }
                else
                {
                    SyncInfo.Instance.InfoLog.WriteTrace("ðПГӣГҺГҸ ГҺВЈГӣга‘ГҺга‘ГӣГҺ ГҺга‘ГҺГӣга‘ГҺгққГҺГ§ГҺГӣГҺГҜ (InitialData)ГҺГЎ ГҺga‘ГҺГЎГҺГЎГҺГңГҺГЎГҺгққГҺГўГҺГӣ: " + e.AuthorPeerID, false);
                }
            }
            catch
            {
                SyncInfo.Instance.InfoLog.Write("ГҺг‘ЕёГҸГҺЕҹГҺGTГ—ГҺГўГҺГ—ГҺга‘ГҺгққ: ГћГҺГўГҺГӣГҺГқ ГҺГҺГҺГҸ ГҺВЈГӣга‘ГҺга‘ГӣГҺ ГҺга‘ГҺГӣга‘ГҺгққГҺГ§ГҺГӣГҺГҜ (InitialData)ГҺГЎ ГҺGTГҺГЎГҺГў ГҺгққГҺгққГҺГҜГҺГ• ГҺ", true);
            }
        }

        /// <summary>
        /// Maps a path relative to another peer's tree onto this peer's folders. For example,
        /// "A\B\C\" trims to "A\B\C" with lastIndex 3, so the parent is "A\B\". If a network folder
        /// has exactly that path, the result is the FolderPath that GetFolderById returns for that
        /// folder's ID, plus "C\". If no parent match is found, the path is prefixed with
        /// networkName when that folder exists in the store, and otherwise returned unchanged.
        /// </summary>
        private string GetRelativeToOurRootFolder(string relativePath)
        {
            string text = relativePath.TrimEnd(new char[]
			{
				'\\'
			});
            int lastIndex = text.LastIndexOf('\\');

            // A lastIndex of 0 or -1 means there is no parent segment to match, so the lookup is
            // skipped.
            if (lastIndex > 0)
            {
                string text2 = text.Substring(0, lastIndex + 1);
                foreach (object obj in this.networkFolders)
                {
                    OLFolder olfolder = (OLFolder)obj;
                    if (olfolder.FolderPath == text2)
                    {
                        OLFolder folderById = this.GetFolderById(olfolder.FolderID);
                        // The tail is taken from the untrimmed relativePath, so a trailing
                        // backslash in the input is kept in the result.
                        return folderById.FolderPath + relativePath.Substring(lastIndex + 1);
                    }
                }
            }
            string textOut;
            if (SyncInfo.Instance.OLProcessor.IsFolderExists(this.storeInfo.Profile, this.storeInfo.MapiID, this.networkName, out textOut))
            {
                return this.networkName + "зҪЎГ—ГҺГҺГҺГўГҺГӣ" + relativePath;
            }
            return relativePath;
        }

        /// <summary>
        /// Reads the ROLE and TEAMID attributes from the INVITATION root element of the received
        /// invitation's custom data. A missing attribute leaves the matching ref argument
        /// unchanged. Any exception resets both arguments to Undefined and empty, even if one was
        /// already set; causes include a load failure or a ROLE that does not name a Role member.
        /// </summary>
        private void CheckDecodeExchangeTeamInvitation(ref Role role, ref string teamId)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            try
            {
                xmlDocument.LoadXml(this.receivedInvitation.CustomData);
                XmlNode xmlNode = xmlDocument.SelectSingleNode("INVITATION");
                if (xmlNode != null)
                {
                    if (xmlNode.Attributes.GetNamedItem("ROLE") != null)
                    {
                        string value = xmlNode.Attributes.GetNamedItem("ROLE").Value;
                        role = (Role)Enum.Parse(typeof(Role), value);
                    }
                    if (xmlNode.Attributes.GetNamedItem("TEAMID") != null)
                    {
                        teamId = xmlNode.Attributes.GetNamedItem("TEAMID").Value;
                    }
                }
            }
            catch
            {
                role = Role.Undefined;
                teamId = string.Empty;
            }
        }

        /// <summary>
        /// Gives peer a role and writes it to the peer's custom data for this team. The role comes
        /// from the first other peer (a different PeerID) that has the same email, compared
        /// case-insensitively, and an active role other than Undefined, OutLook, Unavailable or
        /// Revoked. If the license forbids Admin, an inherited Admin becomes Revoked for the owner
        /// and User for anyone else.
        /// </summary>
        private void SetRoleOfExchangeTeamInvitation(SNNetworkPeer peer, ArrayList peers)
        {
            Role role = Role.Undefined;
            foreach (object obj in peers)
            {
                SNNetworkPeer snnetworkPeer = (SNNetworkPeer)obj;
                if (snnetworkPeer.UserEmail.ToLower() == peer.UserEmail.ToLower() && snnetworkPeer.PeerID != peer.PeerID && snnetworkPeer.Role != Role.Undefined && snnetworkPeer.Role != Role.OutLook && snnetworkPeer.Role != Role.Unavailable && snnetworkPeer.Role != Role.Revoked)
                {
                    role = snnetworkPeer.Role;
                    break;
                }
            }
            if (role != Role.Undefined)
            {
                if (role == Role.Admin && !SyncInfo.Instance.LicenseInfo.AdminAllowed)
                {
                    if (this.ownerEmail.ToLower() == peer.UserEmail.ToLower())
                    {
                        role = Role.Revoked;
                    }
                    else
                    {
                        role = Role.User;
                    }
                }
            }
            else if (this.ownerEmail.ToLower() == peer.UserEmail.ToLower())
            {
                if (SyncInfo.Instance.LicenseInfo.AdminAllowed)
                {
                    role = Role.Admin;
                }
                else
                {
                    role = Role.Revoked;
                }
            }
            else
            {
                role = Role.User;
            }
            peer.Role = role;
            peer.WritePeerCustomData(this.teamID, false);
        }

        /// <summary>
        /// Builds the network file as XML and saves it to privateFilePath. When bReloadNetworkState
        /// is set, it then asks the processor to reload, which happens only after a successful save
        /// because both calls sit in one try. Failures are logged and shown in a message box
        /// instead of being thrown, so callers always continue.
        /// </summary>
        public void WritePrivateNetworkFile(bool bReloadNetworkState)
        {
            XmlDocument xmlDocument = new XmlDocument();
            XmlProcessingInstruction xmlProcessingInstruction = xmlDocument.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-16\"");
            xmlDocument.AppendChild(xmlProcessingInstruction);
            XmlElement xmlElement = xmlDocument.CreateElement("ГҺГӣГҺГҷГҺГищГЁГҲаРЈг…ПҹГҝГҺГӣГҺГҡГүГҺГҺГҺГӣГҺГҙ");
            BELVITOR.XmlIO.AddParam(xmlElement, "ГҺГҺГҺГўГҺГўГҺГӣГҺГЎГҺГӣГҺГҸГҺГўГҺГ—ГҺГЎГҺГҸГҺГҷГҺГўГҺГўГҺГҺГңГҺГЎ", this.networkType.ToString());
            BELVITOR.XmlIO.AddParam(xmlElement, "NetworkStatus", this.networkStatus.ToString());
            BELVITOR.XmlIO.AddParam(xmlElement, "ГҺГҺГҺГўГҺГўГҺГӣГҺГЎГҺГӣГҺГҸГҺГўГҺГ—ГҺГЎГҺГҸГҺГҷГҺГўГҺГ“ГҺГҺГҺГҸГҺГЎГҺГҡГҺГЎ", this.networkName);
            BELVITOR.XmlIO.AddParam(xmlElement, "ГҺГҺГҺГўГҺГўГҺГӣГҺГЎГҺГӣГҺГҸГҺГўГҺГ—ГҺГЎГҺГҸГҺГҷГҺГўГҺГ м", this.networkID);
            BELVITOR.XmlIO.AddParam(xmlElement, "ГҺГӣГҺГЎГҺГўГҺГӣГҺГқГҺГӣГҺГҡГҺГ—ГҺГӣГҺГҡГҺГң", this.teamID.ToString());
            BELVITOR.XmlIO.AddParam(xmlElement, "ГҺГӣГҺГҷГҺГҪГҺГўГүГҺР”ГҸГңГҺГһГҺГӣГҚГҺГҡГҺГЎГҺГў", this.importIntoExisting.ToString());
            // The sharing path is written only for statuses other than Created, which matches the
            // checks in ValidateInitOLNetwork and the reads in LoadNetworkInfoFile.
            if (this.networkStatus != NetworkStatus.Created)
            {
                BELVITOR.XmlIO.AddParam(xmlElement, "ГҺГӣГҺГӣГҺГҹГҺГҸГҺГһГҺГңГҺГ•ГҺГўГҺГқГҺГҸГҺГҷГҺГҰГҺГўГүГҺГҺГҺГӣГҺГҜГҺГЎ", this.fileSharingPath);
            }
            // Only a Closed network writes its profile, store element, folders and pending
            // invites. The loader reads these only for Closed as well.
            if (this.networkStatus == NetworkStatus.Closed)
            {
                BELVITOR.XmlIO.AddParam(xmlElement, "ГҺГӣГҺГЎГҺГӣГҺГҙГҺГӣГҺГЎГҺГӣГҺГҸГҺГЎГҺГӣГҺГҺГҺГўГҺГӣГҺГң", this.storeInfo.Profile);
                XmlElement xmlElement2 = xmlDocument.CreateElement("ГҺГӣГҺГЎГҺГӣГҺГҙГҺГӣГҺГЎГҺГӣГҺГҸГҺГўГҺГ—ГҺГЎГҺГҸГҺГҷ");
                xmlElement2.SetAttribute("TYPE", "STORE");
                xmlElement2.SetAttribute("NAME", this.storeInfo.Name);
                xmlElement2.SetAttribute("ENTRYID", this.storeInfo.MapiID);
                // DISPLAYED holds storeInfo.Encode of this peer's user name. The loader passes it
                // to storeInfo.Decode when the attribute is present.
                xmlElement2.SetAttribute("DISPLAYED", this.storeInfo.Encode(SyncInfo.Instance.ThisPeer.UserName));
                XmlElement xmlElement3 = xmlElement2;
                string name = "EXCHANGE";
                bool isExchange = this.storeInfo.IsExchange;
                xmlElement3.SetAttribute(name, isExchange.ToString());
                // Each OLFolder adds its own element. The loader turns every child of the store
                // element back into an OLFolder, so nothing else may be appended there.
                foreach (object obj in this.foldersList)
                {
                    OLFolder olfolder = (OLFolder)obj;
                    XmlElement xmlElement4 = olfolder.ToXml(xmlElement2);
                    xmlElement2.AppendChild(xmlElement4);
                }
                xmlElement.AppendChild(xmlElement2);
                // pendingInvites is created on demand so the loop below can run. With no invites,
                // an empty element is still written.
                if (this.pendingInvites == null)
                {
                    this.pendingInvites = new ArrayList();
                }
                XmlElement xmlElement5 = xmlDocument.CreateElement("ГҺГӣГҺГўГҺГӣГҺГқГҺГӣГҺГҡГҺГ—ГҺГӣГҺГҡГҺГңГҺГўГҺГҜ");
                foreach (object obj2 in this.pendingInvites)
                {
                    InvitationOutgoing invitationOutgoing = (InvitationOutgoing)obj2;
                    invitationOutgoing.AppendToXml(xmlElement5);
                }
                xmlElement.AppendChild(xmlElement5);
            }
            xmlDocument.AppendChild(xmlElement);
            try
            {
                // The result of the wait is not checked. Save runs either way, and a file that is
                // still locked surfaces as an exception in the catch below.
                FileIO.WaitForUnlockWrite(this.privateFilePath, 5);
                xmlDocument.Save(this.privateFilePath);
                SyncInfo.Instance.InfoLog.WriteTrace("Network file written: " + this.privateFilePath, false);
                if (bReloadNetworkState)
                {
                    SyncInfo.Instance.InfoLog.WriteTrace("Reloading network state", false);
                    SyncInfo.Instance.OLProcessor.ReloadNetworkState();
                    SyncInfo.Instance.InfoLog.WriteTrace("Network state reloaded", false);
                }
            }
            catch (Exception ex)
            {
                SyncInfo.Instance.InfoLog.Write("ЕқГ·ГҺГӣГҺГўГҺГўГҺГҺГ—зҮ§Г№'ГҺГӣГҺГҜГҺГҸГҺГ—ГҺГЎГҺГҸГҺГҷГҺГҰГҺГўГҺГңГҺГһzzГ“ГҺГӣГҺГҺГҺГУГҺГ”ГҺГңГҺГХЈГ–ГҺГӣГҺГҙГҺГӣГҺГҸГҺГЎГҺГЎГҺГӣГҺГҜГҺГҸГҺГЎ WriteNetworkfile(): " + ex.ToString(), true);
                MessageBox.Show(SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_ErrorSavingPNF), SyncInfo.Instance.Language.TransMsg(LanguageKeys.Key_Error), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

		/// <summary>
		/// Loads the network file into the fields and then completes loading from the team or from
		/// the invitation. It returns false on a read timeout, a file that cannot be parsed, or a
		/// team that cannot be found. Only the load and the importIntoExisting read are guarded, so
		/// a missing required node throws out of this method.
		/// </summary>
		private bool LoadNetworkInfoFile(string filePath)
		{
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.XmlResolver = null;
			bool result = false;
			if (!FileIO.WaitForUnlockRead(filePath, 5))
			{
				SyncInfo.Instance.InfoLog.WriteTrace("TimeOut Reading File " + filePath, false);
				return result;
			}
			try
			{
				xmlDocument.Load(filePath);
			}
			catch (Exception ex)
			{
				this.WriteOpenLogMessage(ex.ToString());
				SyncInfo.Instance.InfoLog.Write("Failed to load the File: " + filePath, true);
				// A copy of the unreadable file is kept with the ".Corrupted" suffix so it can be
				// examined after the failed load.
				SyncInfo.Instance.InfoLog.WriteClone(filePath, ".Corrupted");
				return false;
			}
			string value = xmlDocument.SelectSingleNode("ПқFГҺГҡГүГҺГ–ГҺГўГҺГўГҺГҺГ—ГҺГўГөЕўГҺГ”ГҺГӣГҺГЎГҺГӣГҺGTГҺГҡГҺГ“ГҺГӣГҺГўГҺГӣГҺГқ").Attributes.GetNamedItem("VALUE").Value.ToString();
			this.networkType = (NetworkType)Enum.Parse(typeof(NetworkType), value);
			string value2 = xmlDocument.SelectSingleNode("ПқFГҺГҡГүГҺГ–ГҺГўГҺГўГҺГҺГ—ГҺГўГөЕЎГҺГҺГҺГҺГҸГҺГўга‘ГҺГҹГҺГўГҺГҜГҺГҸГҺГЎГҺГҡ").Attributes.GetNamedItem("VALUE").Value.ToString();
			this.networkStatus = (NetworkStatus)Enum.Parse(typeof(NetworkStatus), value2);
			this.networkID = xmlDocument.SelectSingleNode("ПқFГҺГҡГүГҺГ–ГҺГўГҺГўГҺГҺГ—ГҺГўГөЕӣГҺГўГҺГӣГҺГЎГҺГӣГҺГҡГҺГ“ГҺГӣГҺГўГҺГӣГҺГқ").Attributes.GetNamedItem("VALUE").Value.ToString();
			this.networkName = xmlDocument.SelectSingleNode("ПқFГҺГҡГүГҺГ–ГҺГўГҺГўГҺГҺГ—ГҺГўГөЕҡГҺГҺГҺГўГҺГӣГҺГҺГҺГңГҺГһ").Attributes.GetNamedItem("VALUE").Value.ToString();
			// importIntoExisting is optional. If the node is missing or its value is not a valid
			// bool, it falls back to false.
			try
			{
				this.importIntoExisting = bool.Parse(xmlDocument.SelectSingleNode("ПқFГҺГҡГүГҺГ–ГҺГўГҺГўГҺГҺГ—ГҺГўГөЕӣГҺГўГҺГӣГҺГўГҺГӣГҺГЎГҺГӣГҺГἠe").Attributes.GetNamedItem("VALUE").Value);
			}
			catch
			{
				this.importIntoExisting = false;
			}
			// The store and folder data are read only for Closed, which mirrors what
			// WritePrivateNetworkFile writes for that status.
			if (this.networkStatus == NetworkStatus.Closed)
			{
				this.storeInfo.Profile = xmlDocument.SelectSingleNode("ПқFГҺГҡГүГҺГ–ГҺГўГҺГўГҺГҺГ—ГҺГўГөЕўГҺГӣГҺГҸГҺГЎГҺГҜ").Attributes.GetNamedItem("VALUE").Value.ToString();
				this.storeInfo.Name = xmlDocument.SelectSingleNode("ПқFГҺГҡГүГҺГ–ГҺГўГҺГўГҺГҺГ—ГҺГўГөЕқГҺГҜГҺГҸГҺГЎГҺГҜ").Attributes.GetNamedItem("NAME").Value.ToString();
				this.storeInfo.MapiID = xmlDocument.SelectSingleNode("ПқFГҺГҡГүГҺГ–ГҺГўГҺГўГҺГҺГ—ГҺГўГөЕқГҺГҜГҺГҸГҺГЎГҺГҜ").Attributes.GetNamedItem("ENTRYID").Value.ToString();
				XmlNode displayedNode = xmlDocument.SelectSingleNode("ПқFГҺГҡГүГҺГ–ГҺГўГҺГўГҺГҺГ—ГҺГўГөЕқГҺГҜГҺГҸГҺГЎГҺГҜ").Attributes.GetNamedItem("DISPLAYED");
				if (displayedNode != null)
				{
					this.storeInfo.Decode(displayedNode.Value);
				}
				XmlNode exchangeNode = xmlDocument.SelectSingleNode("ПқFГҺГҡГүГҺГ–ГҺГўГҺГўГҺГҺГ—ГҺГўГөЕқГҺГҜГҺГҸГҺГЎГҺГҜ").Attributes.GetNamedItem("EXCHANGE");
				if (exchangeNode != null)
				{
					this.storeInfo.IsExchange = bool.Parse(exchangeNode.Value);
				}
				XmlNode xmlNode = xmlDocument.SelectSingleNode("ПқFГҺГҡГүГҺГ–ГҺГўГҺГўГҺГҺГ—ГҺГўГөЕқГҺГҜГҺГҸГҺГЎГҺГҜ");
				// foldersList is replaced rather than merged, so folders already in memory are
				// dropped in favour of the file's contents.
				this.foldersList = new ArrayList();
				foreach (object obj in xmlNode.ChildNodes)
				{
					XmlNode xmlNode2 = (XmlNode)obj;
					OLFolder olfolder = new OLFolder(xmlNode2);
					this.foldersList.Add(olfolder);
				}
				// pendingInvites is reset even when the invites node is missing, which leaves an
				// empty list instead of stale entries.
				this.pendingInvites = new ArrayList();
				XmlNode xmlNode3 = xmlDocument.SelectSingleNode("ПқFГҺГҡГүГҺГ–ГҺГўГҺГўГҺГҺГ—ГҺГўГўГҺГӣГҺГҡГҺГ”ПқВҙГҺГЁГҺГўГҺГҜ");
				if (xmlNode3 != null)
				{
					foreach (object obj2 in xmlNode3.ChildNodes)
					{
						XmlNode xmlNode4 = (XmlNode)obj2;
						InvitationOutgoing invitationOutgoing = new InvitationOutgoing(xmlNode4);
						this.pendingInvites.Add(invitationOutgoing);
					}
				}
			}
			string value3 = xmlDocument.SelectSingleNode("ПқFГҺГҡГүГҺГ–ГҺГўГҺГўГҺГҺГ—ГҺГўГөЕҜГҺГўГҺГ–ГҺГҺГӣ").Attributes.GetNamedItem("VALUE").Value.ToString();
			// ulong.Parse throws on a missing or non-numeric value, and nothing here catches it.
			ulong uniqueID = ulong.Parse(value3);
			if (this.networkStatus != NetworkStatus.Created)
			{
				this.fileSharingPath = xmlDocument.SelectSingleNode("ПқFГҺГҡГүГҺГ–ГҺГўГҺГўГҺГҺГ—ГҺГўГөГәГҺгққГҺГўГҺГўГҺГӣ").Attributes.GetNamedItem("VALUE").Value.ToString();
				this.p2pTeam = SyncInfo.Instance.P2PProcessor.GetTeam(uniqueID);
				// If the P2P processor no longer knows the team, the file is renamed to
				// ".processed" so it is not loaded again, and the method returns false.
				if ((object)this.p2pTeam == null)
				{
					SyncInfo.Instance.InfoLog.Write("Team:" + uniqueID.ToString() + " ГҺm's ГҺКқГё?ГҺ ГҺГӣГҺ ГҺб—ңГҺ ГҺб—ңГҺ ГҺСӨГҺО–ГҺГ“ГҺГ—ГҺО— ГҺГӣГҺ ГҺГҺГҺ ГҺВҫ ГҺ’ГҺ§ГҺГқГЎГҺГӣГҺ ГҺГӣГҺГҺГ— ГҺГҺГҺ ГҺВҫ ГҺВј ГҺВҜГҺ ГҺГӣГҺ ГҺСӨ P2P! ГҺб—кқ®ГҺ ГҺГӣГҺс§«ГҺѕГҺ ГҺГӣГҺ ГҺб—™ГҺ ГҺВҝГҺ ГҺ’ГҺs ГҺб—ңГҺ ГҺб—ҷГҺ ГҺ’ГҺВҝ networkfile", true);
					try
					{
						// An older ".processed" copy is deleted first, because File.Move throws
						// when the destination already exists.
						if (File.Exists(filePath + ".processed"))
						{
							FileIO.DeleteFileComplete(filePath + ".processed");
						}
						File.Move(filePath, filePath + ".processed");
					}
					catch (Exception ex2)
					{
						SyncInfo.Instance.InfoLog.Write("ГҺНҪГҺгққГҺГҺГҺ ГҺГўГҺ ГҺГ“ ГҺВөГҺгққ ГҺВЈГҺСӨГҺС§ГҺР„ГҺВҫГҺ С”ГҺ ГҺVГҺ ГҺСӨГҺО”ГҺ В·ГҺ 4: " + ex2.ToString(), true);
					}
					return false;
				}
				// teamID is taken from the live team instead of the file value, so the rest of the
				// load works with the processor's own ID.
				this.teamID = this.p2pTeam.UniqueId;
				result = this.LoadNetworkInfoFromTeam();
			}
			else
			{
				// A Created network has no team yet. The stored ID becomes teamID, and the rest of
				// the state comes from the invitation found under P2PTeamName.
				this.teamID = uniqueID;
				this.receivedInvitation = SyncInfo.Instance.P2PProcessor.GetReceivedInvitationbyTeamName(this.P2PTeamName);
				result = this.LoadFromInvitation();
			}
			return result;
		}

		/// <summary>
		/// Builds the folder list as an XML string made of identity parameters, a WATCHED folder
		/// element tagged with storeName, per-folder initial data and optional overall initial
		/// data. Any exception is logged and an empty string is returned, so callers must treat an
		/// empty result as a failure.
		/// </summary>
		private string BuildFolderListForFile()
		{
			try
			{
				XmlDocument xmlDocument = new XmlDocument();
				XmlProcessingInstruction xmlProcessingInstruction = xmlDocument.CreateProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-16\"");
				XmlNode xmlNode = xmlDocument.AppendChild(xmlProcessingInstruction);
				XmlElement xmlElement = xmlDocument.CreateElement("FolderList");
				BELVITOR.XmlIO.AddParam(xmlElement, "ГҺГҺГҺГўГҺГўГҺГӣГҺГЎГҺГӣГҺГҸГҺГўГҺГ—ГҺГЎГҺГҸГҺГҷГҺГўГҺГўГҺГҺГңГҺГЎ", this.networkType.ToString());
				BELVITOR.XmlIO.AddParam(xmlElement, "ГҺГҺГҺГўГҺГўГҺГӣГҺГЎГҺГӣГҺГҸГҺГўГҺГ—ГҺГЎГҺГҸГҺГҷГҺГўГҺГ м", this.networkID);
				BELVITOR.XmlIO.AddParam(xmlElement, "ГҺГҺГҺГўГҺГўГҺГӣГҺГЎГҺГӣГҺГҸГҺГўГҺГ—ГҺГЎГҺГҸГҺГҷГҺГўГҺГ“ГҺГҺГҺГҸГҺГЎГҺГҡГҺГЎ", this.networkName);
				BELVITOR.XmlIO.AddParam(xmlElement, "ГҺГӣГҺГҷГҺГищГЁГҲаРЈг…ПҹГҝГҺГўГүГҺГӣГҺГҺГҺГӣГҺГҜГҺГЎ", this.peerID);
				BELVITOR.XmlIO.AddParam(xmlElement, "DriveLetter", this.peerName);
				BELVITOR.XmlIO.AddParam(xmlElement, "MyIPID", this.userID);
				BELVITOR.XmlIO.AddParam(xmlElement, "ГҺГҺГҺГўГҺГўГҺГӣГҺГЎГҺГӣГҺГҸГҺГўГҺГ—ГҺГЎГҺГҸГҺГҷГҺГўГҺГңГҺГӣГҺГҜГҺГҺГҺГүГҺГЎ", this.userName);
				BELVITOR.XmlIO.AddParam(xmlElement, "OwnerEmail", this.ownerEmail);
				XmlElement xmlElement2 = xmlDocument.CreateElement("ГҺГӣГҺГЎГҺГӣГҺГҙГҺГӣГҺГЎГҺГӣГҺГҸГҺГўГҺГ—ГҺГЎГҺГҸГҺГҷ");
				xmlElement2.SetAttribute("TYPE", "WATCHED");
				xmlElement2.SetAttribute("TEAM", this.storeName);
				ArrayList arrayList;
				// With SuppressNonWatched on, the list is first passed through
				// YankNotWatchedFoldersFromFolderList. Otherwise every network folder is written.
				if (SyncInfo.Instance.IniData.SuppressNonWatched)
				{
					arrayList = this.YankNotWatchedFoldersFromFolderList(this.networkFolders);
				}
				else
				{
					arrayList = this.networkFolders;
				}
				foreach (object obj in arrayList)
				{
					OLFolder olfolder = (OLFolder)obj;
					XmlElement xmlElement3 = xmlDocument.CreateElement("FOLDER");
					xmlElement3.SetAttribute("ID", olfolder.FolderID);
					xmlElement3.SetAttribute("FOLDERTYPE", olfolder.FolderType);
					xmlElement3.SetAttribute("PATH", olfolder.FolderPath);
					xmlElement3.SetAttribute("IPMTYPE", olfolder.FolderIPMType);
					// DEFAULT is written as "1" or "0" rather than as the bool's text form.
					xmlElement3.SetAttribute("DEFAULT", olfolder.IsDefault ? "1" : "0");
					xmlElement2.AppendChild(xmlElement3);
				}
				// folderInitialData is created on demand. Its entries come out in Hashtable order,
				// which is not insertion order, and they are placed on the root ahead of the
				// folder element.
				if (this.folderInitialData == null)
				{
					this.folderInitialData = new Hashtable();
				}
				foreach (object obj2 in this.folderInitialData.Values)
				{
					FolderInitialData folderInitialData = (FolderInitialData)obj2;
					folderInitialData.AppendToXml(xmlElement);
				}
				xmlElement.AppendChild(xmlElement2);
				if (this.initialData != null)
				{
					this.initialData.AppendToXml(xmlElement);
				}
				xmlDocument.AppendChild(xmlElement);
				// The document is written through a StringWriter, so the result is an in-memory
				// UTF-16 string, which matches the encoding declared above.
				StringWriter stringWriter = new StringWriter();
				XmlTextWriter xmlTextWriter = new XmlTextWriter(stringWriter);
				xmlDocument.WriteTo(xmlTextWriter);
				return stringWriter.ToString();
			}
			catch (Exception ex)
			{
				SyncInfo.Instance.InfoLog.Write("BuildFolderListForFile(): " + ex.ToString(), true);
				return string.Empty;
			}
		}
	}

#pragma warning restore 1591
}
