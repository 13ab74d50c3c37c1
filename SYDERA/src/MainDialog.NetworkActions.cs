/*
 * Runs the main dialog's network actions (adding, opening, joining, configuring and removing
 * networks) and looks networks up in two shared caches, one for Outlook networks and one for
 * folder networks. Which list is visible, lvFiles or lvNetworks, decides whether the Outlook path
 * or the folder path is taken. The add, join and configure actions follow the same order: a
 * connection check and license-limit checks, then StopSyncing with SnMutexGuiSleepON set, a modal
 * WizardDialog with one operation type, and finally the flag is cleared and StartSyncing is
 * called. Lookups scan the Outlook cache first and the folder cache second, some under each
 * cache's SyncRoot lock.
 */
using GlacialComponents.Controls;
using BELDADEX;
using SYDERAInterface;
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace SYDERA
{
	public sealed partial class MainDialog : Form
	{
		/// <summary>
		/// Picks the kind of network from the visible list: lvFiles visible means the Outlook path,
		/// otherwise the folder path. The Outlook wizard is reached only when Outlook is installed
		/// and at least one profile exists. Each failed check shows a message box and returns
		/// without stopping syncing.
		/// </summary>
		private void AddNetwork()
		{
			if (this.lvFiles.Visible)
			{
				if (!GUIInterface.Instance.IsOutlookInstalled())
				{
					MessageBox.Show(this.lang.TransMsg(LanguageKeys.N0165), this.lang.TransMsg(LanguageKeys.N0057), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}
				XmlElement oLProfiles = GUIInterface.Instance.GetOLProfiles();
				// A null profile element and an element with no children are rejected alike.
				if (oLProfiles == null || !oLProfiles.HasChildNodes)
				{
					MessageBox.Show(this.lang.TransMsg(LanguageKeys.N1025), this.lang.TransMsg(LanguageKeys.N0057), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
					return;
				}
				this.AddOutlookNetwork();
				return;
			}
			this.AddFolderNetwork();
		}

		/// <summary>
		/// Passes the Tag of the single selected item in the visible list to OpenNetwork. With no
		/// items, no selection or more than one selected item, OpenNetwork receives string.Empty.
		/// </summary>
		private void HandleSelectedNetwork()
		{
			string str = string.Empty;
			if (this.lvFiles.Visible)
			{
				if (this.lvFiles.Items.Count > 0 && this.lvFiles.SelectedItems.Count == 1)
				{
					str = ((GLItem)this.lvFiles.SelectedItems[0]).Tag.ToString();
				}
			}
			else if (this.lvNetworks.Items.Count > 0 && this.lvNetworks.SelectedItems.Count == 1)
			{
				str = ((GLItem)this.lvNetworks.SelectedItems[0]).Tag.ToString();
			}
			this.OpenNetwork(str);
		}

		/// <summary>
		/// Returns true only when data is non-null, dataLength equals expectedDownloadSize and the
		/// file on disk then has that same length. For example, with an expected size of 5000, a
		/// dataLength of 5000 and a 5000-byte file, the result is true. The whole data array is
		/// written; dataLength is only compared. On any false result, the finally block deletes the
		/// file, clears SnMutexGuiSleepON and restarts syncing. On success, neither step is taken
		/// here.
		/// </summary>
		private bool SaveUpgradeFile(byte[] data, int dataLength)
		{
			bool flag = false;
			this.downloadWaitDialog.lblStatusDescription.Text = this.lang.TransMsg(LanguageKeys.N0199);
			string str = Path.GetTempPath() + MiscIO.AppName(LanguageKeys.AppNameSyncService) + MiscIO.SyncUpgradeFileExtension;
			FileStream fileStream = null;
			BinaryWriter binaryWriter = null;
			try
			{
				if (data != null && dataLength == this.expectedDownloadSize)
				{
					// FileMode.CreateNew throws if the file already exists, so a leftover file is
					// removed first.
					if (File.Exists(str))
					{
						File.Delete(str);
					}
					fileStream = new FileStream(str, FileMode.CreateNew);
					binaryWriter = new BinaryWriter(fileStream);
					binaryWriter.Write(data);
					// Closing here flushes the bytes before FileInfo measures the length. The
					// Close in the finally block covers the path where an exception skipped this
					// line.
					binaryWriter.Close();
					if (new FileInfo(str).Length == (long)this.expectedDownloadSize)
					{
						flag = true;
					}
				}
			}
			catch (Exception exception)
			{
				GUIInterface.Instance.WriteLog("IUPD-6088: Exception in sync upgrade process - " + exception.ToString(), true);
			}
			finally
			{
				if (binaryWriter != null)
				{
					binaryWriter.Close();
				}
				// Any failure, including an exception or a size mismatch, ends with no upgrade
				// file left in the temp folder.
				if (!flag)
				{
					if (File.Exists(str))
					{
						File.Delete(str);
					}
					GUIInterface.Instance.SnMutexGuiSleepON = false;
					GUIInterface.Instance.StartSyncing();
				}
			}
			return flag;
		}

		/// <summary>
		/// Adding is allowed while ExistingOLNetworks + 1 &lt;= MaxOLNetworks. For example, with a
		/// maximum of 3 and 2 existing networks, 3 &lt;= 3 passes; with 3 existing, the license
		/// dialog is shown instead. isCreatingNetwork is true only while the wizard is open.
		/// Because the catch only logs, the flag reset and StartSyncing run even when the wizard
		/// throws.
		/// </summary>
		private void AddOutlookNetwork()
		{
			if (!this.CheckConnection())
			{
				return;
			}
			if (GUIInterface.Instance.License.ExistingOLNetworks + 1 <= GUIInterface.Instance.License.MaxOLNetworks)
			{
				this.Cursor = Cursors.WaitCursor;
				GUIInterface.Instance.StopSyncing();
				GUIInterface.Instance.SnMutexGuiSleepON = true;
				// The wait cursor covers only StopSyncing; the default cursor is restored before
				// the modal wizard opens.
				this.Cursor = Cursors.Default;
				this.isCreatingNetwork = true;
				try
				{
					WizardDialog wizardDialog = new WizardDialog(this)
					{
						dropboxOperationType = WizardDialog.OperationType.Outlook
					};
					wizardDialog.ShowDialog(this);
				}
				catch (Exception exception)
				{
					GUIInterface.Instance.WriteLog("IUIM-6015: Exception in AddOutlook Network - " + exception.ToString(), true);
				}
				this.isCreatingNetwork = false;
				GUIInterface.Instance.SnMutexGuiSleepON = false;
				GUIInterface.Instance.StartSyncing();
				return;
			}
			// The over-limit text is N0390, with N0391 added on a new line only when at least one
			// network already exists, and then the %max% and %exist% placeholders are filled. With
			// a maximum of 1 and 1 existing network, both texts appear and both placeholders
			// become "1".
			string transMsg = GUIInterface.Instance.Language.TransMsg(LanguageKeys.N0390);
			if (GUIInterface.Instance.License.ExistingOLNetworks != 0)
			{
				transMsg = string.Concat(transMsg, "\r\n", this.lang.TransMsg(LanguageKeys.N0391));
			}
			transMsg = transMsg.Replace("%max%", GUIInterface.Instance.License.MaxOLNetworks.ToString());
			transMsg = transMsg.Replace("%exist%", GUIInterface.Instance.License.ExistingOLNetworks.ToString());
			this.ShowLicenseDialog(LicenseDialogType.Invitation, transMsg);
		}

		/// <summary>
		/// Follows the same steps as AddOutlookNetwork but uses the folder-network counters and the
		/// CreateOLNetwork operation. It does not set isCreatingNetwork.
		/// </summary>
		private void AddFolderNetwork()
		{
			if (!this.CheckConnection())
			{
				return;
			}
			if (GUIInterface.Instance.License.ExistingFSNetworks + 1 <= GUIInterface.Instance.License.MaxFSNetworks)
			{
				this.Cursor = Cursors.WaitCursor;
				GUIInterface.Instance.StopSyncing();
				GUIInterface.Instance.SnMutexGuiSleepON = true;
				this.Cursor = Cursors.Default;
				try
				{
					WizardDialog wizardDialog = new WizardDialog(this)
					{
						dropboxOperationType = WizardDialog.OperationType.CreateOLNetwork
					};
					wizardDialog.ShowDialog(this);
				}
				catch (Exception exception)
				{
					GUIInterface.Instance.WriteLog("IUIM-6025: Exception in AddFolder Network - " + exception.ToString(), true);
				}
				GUIInterface.Instance.SnMutexGuiSleepON = false;
				GUIInterface.Instance.StartSyncing();
				return;
			}
			string transMsg = GUIInterface.Instance.Language.TransMsg(LanguageKeys.N0392);
			if (GUIInterface.Instance.License.ExistingFSNetworks != 0)
			{
				transMsg = string.Concat(transMsg, "\r\n", this.lang.TransMsg(LanguageKeys.N0393));
			}
			// A MaxFSNetworks of 0 fills %max% with the N0162 text instead of "0".
			transMsg = transMsg.Replace("%max%", (GUIInterface.Instance.License.MaxFSNetworks == 0 ? this.lang.TransMsg(LanguageKeys.N0162) : GUIInterface.Instance.License.MaxFSNetworks.ToString()));
			transMsg = transMsg.Replace("%exist%", GUIInterface.Instance.License.ExistingFSNetworks.ToString());
			this.ShowLicenseDialog(LicenseDialogType.Invitation, transMsg);
		}

		/// <summary>
		/// Applies license limits before the JoinOLNetwork wizard opens. For Outlook networks the
		/// checks run in this order: network count, peers, folders, member addresses. For folder
		/// networks they run in this order: network count, peers, member addresses. The first
		/// failing check shows its license dialog and returns before syncing is stopped.
		/// </summary>
		private void AcceptInvitation(GuiCacheNetwork oNetwork)
		{
			if (!this.CheckConnection())
			{
				return;
			}
			ArrayList arrayLists = null;
			int peersOfInvitedNetwork = -1;
			// Personal and free licenses pass true to PeersOfInvitedNetwork; other licenses pass
			// false.
			if (!GUIInterface.Instance.License.IsPersonal && !GUIInterface.Instance.License.IsFree)
			{
				peersOfInvitedNetwork = GUIInterface.Instance.License.PeersOfInvitedNetwork(oNetwork.Name, oNetwork.ID, false, out arrayLists);
			}
			else
			{
				arrayLists = new ArrayList();
				peersOfInvitedNetwork = GUIInterface.Instance.License.PeersOfInvitedNetwork(oNetwork.Name, oNetwork.ID, true, out arrayLists);
			}
			if (oNetwork.Type == NetworkType.Outlook)
			{
				int foldersOfInvitedNetwork = GUIInterface.Instance.License.FoldersOfInvitedNetwork(oNetwork.Name, oNetwork.ID);
				if (GUIInterface.Instance.License.ExistingOLNetworks + 1 > GUIInterface.Instance.License.MaxOLNetworks)
				{
					string transMsg3 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.N0390);
					if (GUIInterface.Instance.License.ExistingOLNetworks != 0)
					{
						transMsg3 = string.Concat(transMsg3, "\r\n", this.lang.TransMsg(LanguageKeys.N0391));
					}
					transMsg3 = transMsg3.Replace("%max%", GUIInterface.Instance.License.MaxOLNetworks.ToString());
					transMsg3 = transMsg3.Replace("%exist%", GUIInterface.Instance.License.ExistingOLNetworks.ToString());
					this.ShowLicenseDialog(LicenseDialogType.Invitation, transMsg3);
					return;
				}
				// The joining user counts as one more peer. With MaxOLPeers 5, an invited network
				// with 5 peers gives 6 > 5 and is refused, while 4 peers pass. A count of -1 skips
				// this check.
				if (peersOfInvitedNetwork != -1 && peersOfInvitedNetwork + 1 > GUIInterface.Instance.License.MaxOLPeers)
				{
					string transMsg1 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.N0395);
					transMsg1 = transMsg1.Replace("%max%", GUIInterface.Instance.License.MaxOLPeers.ToString());
					transMsg1 = transMsg1.Replace("%exist%", peersOfInvitedNetwork.ToString());
					this.ShowLicenseDialog(LicenseDialogType.Invitation, transMsg1);
					return;
				}
				// Invited folders are added to the folders already used. With 3 invited, 8
				// existing and a maximum of 10, the sum 11 is over the limit, and 11 is what
				// %exist% shows. A count of -1 skips this check.
				if (foldersOfInvitedNetwork != -1 && foldersOfInvitedNetwork + GUIInterface.Instance.License.ExistingOLFolders > GUIInterface.Instance.License.MaxOLFolders)
				{
					string transMsg2 = GUIInterface.Instance.Language.TransMsg(LanguageKeys.N0397);
					transMsg2 = transMsg2.Replace("%max%", GUIInterface.Instance.License.MaxOLFolders.ToString());
					transMsg2 = transMsg2.Replace("%exist%", (foldersOfInvitedNetwork + GUIInterface.Instance.License.ExistingOLFolders).ToString());
					this.ShowLicenseDialog(LicenseDialogType.Invitation, transMsg2);
					return;
				}
				// For personal and free licenses, any listed address that differs from the user's
				// email (compared in lower case) blocks the join. A list holding only the user's
				// own address, or an empty list, passes.
				if ((GUIInterface.Instance.License.IsPersonal || GUIInterface.Instance.License.IsFree) && arrayLists != null)
				{
					foreach (string current in arrayLists)
					{
						if (current.ToLower() != GUIInterface.Instance.GetUserEmail().ToLower())
						{
							this.ShowLicenseDialog(LicenseDialogType.Invitation, GUIInterface.Instance.Language.TransMsg(LanguageKeys.N0936));
							return;
						}
					}
				}
			}
			else
			{
				if (GUIInterface.Instance.License.ExistingFSNetworks + 1 > GUIInterface.Instance.License.MaxFSNetworks)
				{
					string str = GUIInterface.Instance.Language.TransMsg(LanguageKeys.N0392);
					if (GUIInterface.Instance.License.ExistingFSNetworks != 0)
					{
						str = string.Concat(str, "\r\n", this.lang.TransMsg(LanguageKeys.N0393));
					}
					str = str.Replace("%max%", (GUIInterface.Instance.License.MaxFSNetworks == 0 ? this.lang.TransMsg(LanguageKeys.N0162) : GUIInterface.Instance.License.MaxFSNetworks.ToString()));
					str = str.Replace("%exist%", GUIInterface.Instance.License.ExistingFSNetworks.ToString());
					this.ShowLicenseDialog(LicenseDialogType.Invitation, str);
					return;
				}
				// Same peer rule as the Outlook branch, here against MaxFSPeers.
				if (peersOfInvitedNetwork != -1 && peersOfInvitedNetwork + 1 > GUIInterface.Instance.License.MaxFSPeers)
				{
					string transMsg = this.lang.TransMsg(LanguageKeys.N0396);
					transMsg = transMsg.Replace("%max%", GUIInterface.Instance.License.MaxFSPeers.ToString());
					transMsg = transMsg.Replace("%exist%", peersOfInvitedNetwork.ToString());
					this.ShowLicenseDialog(LicenseDialogType.Invitation, transMsg);
					return;
				}
				if ((GUIInterface.Instance.License.IsPersonal || GUIInterface.Instance.License.IsFree) && arrayLists != null)
				{
					foreach (string current in arrayLists)
					{
						if (current.ToLower() != GUIInterface.Instance.GetUserEmail().ToLower())
						{
							this.ShowLicenseDialog(LicenseDialogType.Invitation, GUIInterface.Instance.Language.TransMsg(LanguageKeys.N0937));
							return;
						}
					}
				}
			}
			// All checks have passed at this point. The wizard receives the invited network
			// through wizdata_.InviterNetwork, and afterwards the view switches to files for
			// Outlook networks and to networks for all others.
			this.Cursor = Cursors.WaitCursor;
			GUIInterface.Instance.StopSyncing();
			GUIInterface.Instance.SnMutexGuiSleepON = true;
			this.Cursor = Cursors.Default;
			try
			{
				WizardDialog wizardDialog = new WizardDialog(this)
				{
					dropboxOperationType = WizardDialog.OperationType.JoinOLNetwork
				};
				wizardDialog.wizdata_.InviterNetwork = oNetwork;
				wizardDialog.ShowDialog(this);
				if (oNetwork.Type != NetworkType.Outlook)
				{
					this.SetState(MainDialog.ProgramState.networks);
				}
				else
				{
					this.SetState(MainDialog.ProgramState.files);
				}
			}
			catch (Exception exception)
			{
				GUIInterface.Instance.WriteLog("IUIM-6039: Exception in Invitation - " + exception.ToString(), true);
			}
			GUIInterface.Instance.SnMutexGuiSleepON = false;
			GUIInterface.Instance.StartSyncing();
		}

		/// <summary>
		/// Uses the same stop-sync and wizard sequence with the ModifyFolderQuota operation, but
		/// skips the connection and license checks. The view is then switched by network type, as
		/// in AcceptInvitation.
		/// </summary>
		private void ConfigureNetwork(GuiCacheNetwork oNetwork)
		{
			this.Cursor = Cursors.WaitCursor;
			GUIInterface.Instance.StopSyncing();
			GUIInterface.Instance.SnMutexGuiSleepON = true;
			this.Cursor = Cursors.Default;
			try
			{
				WizardDialog wizardDialog = new WizardDialog(this)
				{
					dropboxOperationType = WizardDialog.OperationType.ModifyFolderQuota
				};
				wizardDialog.wizdata_.InviterNetwork = oNetwork;
				wizardDialog.ShowDialog(this);
				if (oNetwork.Type != NetworkType.Outlook)
				{
					this.SetState(MainDialog.ProgramState.networks);
				}
				else
				{
					this.SetState(MainDialog.ProgramState.files);
				}
			}
			catch (Exception exception)
			{
				GUIInterface.Instance.WriteLog("IUIM-5511: Exception Configure Network - " + exception.ToString(), true);
			}
			GUIInterface.Instance.SnMutexGuiSleepON = false;
			GUIInterface.Instance.StartSyncing();
		}

		/// <summary>
		/// Records a statistic (item under MenuFS, or MenuOA for any non-FileSystem type) and saves
		/// it before the removal is attempted, so it is stored even when removal fails. On success,
		/// the first item of the matching list is selected and that list takes focus.
		/// </summary>
		internal void RemoveNetwork(string item, string id, NetworkType netType, bool deleteConfigXML)
		{
			this.Cursor = Cursors.WaitCursor;
			if (netType == NetworkType.FileSystem)
			{
				GUIInterface.Instance.InsertStat("MenuFS", item);
			}
			else
			{
				GUIInterface.Instance.InsertStat("MenuOA", item);
			}
			GUIInterface.Instance.SaveStats();
			if (!GUIInterface.Instance.RemoveNetwork(id, !deleteConfigXML)) // deleting its configuration too is not silent: this peer leaves the team
			{
				if (netType == NetworkType.FileSystem)
				{
					GUIInterface.Instance.InsertStat("MenuFS", "RemoveFail");
				}
				else
				{
					GUIInterface.Instance.InsertStat("MenuOA", "RemoveFail");
				}
				GUIInterface.Instance.SaveStats();
			}
			else if (netType == NetworkType.FileSystem)
			{
				if (this.lvNetworks.Items.Count > 0)
				{
					this.lvNetworks.Items[0].Selected = true;
				}
				this.lvNetworks.Select();
				GUIInterface.Instance.InsertStat("MenuFS", "CancelRemove");
				GUIInterface.Instance.SaveStats();
			}
			else
			{
				if (this.lvFiles.Items.Count > 0)
				{
					this.lvFiles.Items[0].Selected = true;
				}
				this.lvFiles.Select();
				GUIInterface.Instance.InsertStat("MenuOA", "CancelRemove");
				GUIInterface.Instance.SaveStats();
			}
			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// The outer columns have fixed widths of 20 and 74, and the middle column takes the rest.
		/// For example, a list 400 wide gives the middle column 400 - 94 = 306. The list must have
		/// at least three columns.
		/// </summary>
		private void ResizeListColumns(GlacialList list)
		{
			list.BeginUpdate();
			list.Columns[0].Width = 20;
			list.Columns[2].Width = 74;
			list.Columns[1].Width = list.Width - 94;
			list.EndUpdate();
		}

		private void ShowRegistrationWizard()
		{
			WizardDialog wizardDialog = new WizardDialog(this)
			{
				dropboxOperationType = WizardDialog.OperationType.WelcomePage
			};
			wizardDialog.ShowDialog(this);
		}

		/// <summary>
		/// Returns true at once when connected. Otherwise it shows NoConnectionDialog modally and
		/// returns false whatever the user chooses. The help URL opens only when the dialog closes
		/// with OK and ShowHelp set.
		/// </summary>
		internal bool CheckConnection()
		{
			if (GUIInterface.Instance.IsConnected)
			{
				return true;
			}
			NoConnectionDialog noConnectionDialog = new NoConnectionDialog(GUIInterface.Instance.Language);
			if (noConnectionDialog.ShowDialog(this) == System.Windows.Forms.DialogResult.OK && noConnectionDialog.ShowHelp)
			{
				MiscIO.LaunchTrackingUrl(this.lang, LanguageKeys.N0662, UserActionSource.SourceEnum.IconMenuHelp, false, string.Empty);
			}
			return false;
		}

		/// <summary>
		/// Returns the first network with a matching ID, checking the Outlook cache before the
		/// folder cache, so an ID present in both yields the Outlook entry. clone selects a copy or
		/// the cached object itself. Returns null when neither cache matches. No lock is taken on
		/// either cache here.
		/// </summary>
		internal GuiCacheNetwork FindNetwork(string id, bool clone)
		{
			GuiCacheNetwork guiCacheNetwork;
			GuiCacheNetwork guiCacheNetwork1;
			IEnumerator enumerator = GUIInterface.Instance.CacheOLNetworksUnsafe.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					GuiCacheNetwork current = (GuiCacheNetwork)enumerator.Current;
					if (current.ID == id)
					{
						if (clone)
						{
							guiCacheNetwork = (GuiCacheNetwork)current.Clone();
						}
						else
						{
							guiCacheNetwork = current;
						}
						return guiCacheNetwork;
					}
				}
			}
			finally
			{
				// Disposes the enumerator when it implements IDisposable, as a foreach loop would.
				IDisposable disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			IEnumerator enumerator1 = GUIInterface.Instance.CacheFSNetworksUnsafe.GetEnumerator();
			try
			{
				while (enumerator1.MoveNext())
				{
					GuiCacheNetwork guiCacheNetwork2 = (GuiCacheNetwork)enumerator1.Current;
					if (guiCacheNetwork2.ID == id)
					{
						if (clone)
						{
							guiCacheNetwork1 = (GuiCacheNetwork)guiCacheNetwork2.Clone();
						}
						else
						{
							guiCacheNetwork1 = guiCacheNetwork2;
						}
						return guiCacheNetwork1;
					}
				}
			}
			finally
			{
				IDisposable disposable1 = enumerator1 as IDisposable;
				if (disposable1 != null)
				{
					disposable1.Dispose();
				}
			}
			return null;
		}

		/// <summary>
		/// Scans only the given list and returns the first ID match, a clone or the cached object,
		/// or null. It takes no lock; GetNetwork and GetSelectedNetwork hold the list's SyncRoot
		/// around each call.
		/// </summary>
		internal GuiCacheNetwork FindNetworkInList(ArrayList normalNetworks, string id, bool clone)
		{
			GuiCacheNetwork guiCacheNetwork;
			IEnumerator enumerator1 = normalNetworks.GetEnumerator();
			try
			{
				while (enumerator1.MoveNext())
				{
					GuiCacheNetwork current = (GuiCacheNetwork)enumerator1.Current;
					if (current.ID == id)
					{
						if (clone)
						{
							guiCacheNetwork = (GuiCacheNetwork)current.Clone();
						}
						else
						{
							guiCacheNetwork = current;
						}
						return guiCacheNetwork;
					}
				}
			}
			finally
			{
				IDisposable disposable = enumerator1 as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			return null;
		}

		/// <summary>
		/// An empty id returns null without any lookup. The Outlook cache is searched under its own
		/// lock, and only on a miss is the folder cache locked and searched. One lock is released
		/// before the next is taken, so both are never held at once. The cached object is returned,
		/// not a clone.
		/// </summary>
		internal GuiCacheNetwork GetNetwork(string id)
		{
			GuiCacheNetwork guiCacheNetwork = null;
			if (id != string.Empty)
			{
				object syncRoot = GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot;
				Monitor.Enter(syncRoot);
				try
				{
					guiCacheNetwork = this.FindNetworkInList(GUIInterface.Instance.CacheOLNetworksUnsafe, id, false);
				}
				finally
				{
					Monitor.Exit(syncRoot);
				}
				if (guiCacheNetwork == null)
				{
					object obj = GUIInterface.Instance.CacheFSNetworksUnsafe.SyncRoot;
					Monitor.Enter(obj);
					try
					{
						guiCacheNetwork = this.FindNetworkInList(GUIInterface.Instance.CacheFSNetworksUnsafe, id, false);
					}
					finally
					{
						Monitor.Exit(obj);
					}
				}
			}
			return guiCacheNetwork;
		}

		/// <summary>
		/// In the files state with exactly one lvFiles item selected, that item's Tag is looked up
		/// in the Outlook cache only. With more than one selected, the result is null. When the
		/// state is not files, or nothing in lvFiles is selected, the first selected lvNetworks
		/// item is looked up in the folder cache.
		/// </summary>
		internal GuiCacheNetwork GetSelectedNetwork()
		{
			GuiCacheNetwork guiCacheNetwork = null;
			if (this.currentProgram == MainDialog.ProgramState.files && this.lvFiles.SelectedItems.Count > 0)
			{
				string str = string.Empty;
				if (this.lvFiles.Items.Count > 0 && this.lvFiles.SelectedItems.Count == 1)
				{
					str = ((GLItem)this.lvFiles.SelectedItems[0]).Tag.ToString();
					if (str != string.Empty)
					{
						object syncRoot = GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot;
						Monitor.Enter(syncRoot);
						try
						{
							guiCacheNetwork = this.FindNetworkInList(GUIInterface.Instance.CacheOLNetworksUnsafe, str, false);
						}
						finally
						{
							Monitor.Exit(syncRoot);
						}
					}
				}
			}
			else if (this.lvNetworks.Items.Count > 0 && this.lvNetworks.SelectedItems.Count > 0)
			{
				string str1 = ((GLItem)this.lvNetworks.SelectedItems[0]).Tag.ToString();
				if (str1 != string.Empty)
				{
					object obj = GUIInterface.Instance.CacheFSNetworksUnsafe.SyncRoot;
					Monitor.Enter(obj);
					try
					{
						guiCacheNetwork = this.FindNetworkInList(GUIInterface.Instance.CacheFSNetworksUnsafe, str1, false);
					}
					finally
					{
						Monitor.Exit(obj);
					}
				}
			}
			return guiCacheNetwork;
		}

		/// <summary>
		/// Returns true as soon as either cache holds the ID. Returning from inside the try still
		/// runs the finally blocks, which dispose the enumerator and release that cache's lock.
		/// </summary>
		private bool NetworkExists(string networkId)
		{
			object syncRoot = GUIInterface.Instance.CacheOLNetworksUnsafe.SyncRoot;
			Monitor.Enter(syncRoot);
			try
			{
				IEnumerator enumerator = GUIInterface.Instance.CacheOLNetworksUnsafe.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						if (((GuiCacheNetwork)enumerator.Current).ID != networkId)
						{
							continue;
						}
						return true;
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
			}
			finally
			{
				Monitor.Exit(syncRoot);
			}
			// The Outlook cache's lock has been released before the folder cache's lock is taken.
			object obj = GUIInterface.Instance.CacheFSNetworksUnsafe.SyncRoot;
			Monitor.Enter(obj);
			try
			{
				IEnumerator enumerator1 = GUIInterface.Instance.CacheFSNetworksUnsafe.GetEnumerator();
				try
				{
					while (enumerator1.MoveNext())
					{
						if (((GuiCacheNetwork)enumerator1.Current).ID != networkId)
						{
							continue;
						}
						return true;
					}
				}
				finally
				{
					IDisposable disposable1 = enumerator1 as IDisposable;
					if (disposable1 != null)
					{
						disposable1.Dispose();
					}
				}
			}
			finally
			{
				Monitor.Exit(obj);
			}
			return false;
		}
	}
}
