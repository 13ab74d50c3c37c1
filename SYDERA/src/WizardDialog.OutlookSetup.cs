/*
 * Holds the data records the wizard pages fill in, and the steps that create, join or extend
 * Outlook-integrated and folder-sync networks through GUIInterface.Instance. Each network step
 * reads wizdata_, syncFolder_ or outlookJoin_, calls the backend, closes any wait dialog,
 * refreshes the MainDialog caches and, on failure, shows an error and may remove the network from
 * the config by name. Other helpers load Outlook profiles, stores and folders from backend XML
 * into list boxes and trees, collect checked folders, test and apply a manual proxy, and ask for a
 * store password. The rest handles button clicks, help, painting and button sizing. parentForm_
 * must be a MainDialog, because every cast to it is dereferenced at once.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using GlacialComponents.Controls;
using BELDADEX;
using UserNotification=BELDADEX.UserNotification;
using SYDERAInterface;
using BELVITOR;
using System.Net.NetworkInformation;

namespace SYDERA
{
	/// <summary>
	/// Summary description for WizardDialog.
	/// </summary>
	public partial class WizardDialog : Form
	{
		/// <summary>
		/// Shared state passed between wizard pages; InviterNetwork is the network record that the
		/// create and join steps read and whose ID they overwrite. The ArrayList fields start empty
		/// so pages can add to them without a null check.
		/// </summary>
		internal sealed class WizardData
		{
			public BELDADEX.GuiCacheNetwork InviterNetwork;
			public ArrayList PeersFromInvitation = new ArrayList();
			public ArrayList InvitedEmails = new ArrayList();
			public ArrayList invitedRecipientEmails_noinvites = new ArrayList();
			public ArrayList invitedRecipientRoles = new ArrayList();
			public ArrayList invitedRecipientRoleIndices = new ArrayList();
			public ArrayList olInvitedUsers = new ArrayList();
			public ArrayList dlgEmails = new ArrayList();
			public ArrayList duplicates = new ArrayList();
			public Role PeerRole;
			public NetworkType PeerNetworkType;
			public string PeerID;
			public string PeerNetworkRole;
			public ArrayList PeerKeys = new ArrayList();
			public string PeerNickname;
			public string PeerInternalId;
			public int sizeType;
			public bool InviteCopyToSelf;
			public WizardProtocolType WizardProtocol;
			// Values the pages of the other builds keep here as well.
			public string InvitationNetworkId = string.Empty;
			public string InviteMessage = string.Empty;
			public Role InviteRole;
			public string InviteSubject = string.Empty;
			public AfterSignupSetup SetupModeAfterSignup;
			public FolderPolicy Policy;
			public int QuotaGuarantee;
			public PrState processState;
			public string supplFile = string.Empty;
		}

		/// <summary>
		/// Folder choices read by CreateOLFolder and JoinOLFolder. As a struct it is copied on
		/// assignment, so changes must be made on the syncFolder_ field itself, not on a local
		/// copy.
		/// </summary>
		internal struct SyncFolderData
		{
			public bool SyncFolderWasCreated;
			public bool SharedFolderWasUsed;
			public bool SyncFolderWasSelected;
			public string CustomPath;
		}

		/// <summary>
		/// Profile chooses which stores FillOutlookStores loads; Store is the saved choice it tries
		/// to select again by comparing ToXml text.
		/// </summary>
		private struct OutlookSetupData
		{
			public string Profile;
			public TagStoreInfo Store;
			public bool OverWrite;
			public ArrayList Stores;
		}

		internal sealed class LicenseDialogData
		{
			public LicenseDialogType Type;
			public LicenseDialogType Operation;
			public string Message;
		}

		/// <summary>
		/// Profile, TagStorePeerData and XmlTagData are the inputs to InitOLIntegratedNetwork;
		/// XmlTagData is also passed to ExpandOLIntegratedNetwork.
		/// </summary>
		private struct OutlookJoinData
		{
			public string Profile;
			public string TagStorePeerData;
			public string XmlTagData;
			public bool FolderExisted;
			public string PendingInvitation;
			public bool needExport;
		}

		/// <summary>
		/// The proxy fields feed TestAndApplyProxy, where ProxyPort, a string, is parsed with
		/// int.Parse; Username is sent by ReportSignUpFailure.
		/// </summary>
		private struct LoginData
		{
			public bool IsNew;
			public string Username;
			public string Password;
			public string Nickname;
			public bool IsWizcontinue;
			public string ProxyAddress;
			public string ProxyPort;
			public string ProxyProtocol;
			public bool isOpenToNet;
		}

		/// <summary>
		/// Returns 1 when the backend gives back a new network ID, -1 when it returns the
		/// account-exists code, and 0 when it returns an empty string or throws. Only the 0 case
		/// shows an error and removes the network from the config.
		/// </summary>
		private int CreateOLFolder()
		{
			int num = 0;

			BELDADEX.WaitDialog waitDialog = (parentForm_ as MainDialog).ShowWaitDialog(SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.WD_MSG_RegisterAccount), SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.WD_CAPTION_CreateAccount));
						
			string newnetwork = string.Empty;

            try
            {
                SYDERAInterface.GUIInterface.Instance.WriteTrace("RegisterAccount:" + " " + wizdata_.InviterNetwork.Name + " "
                    + syncFolder_.SyncFolderWasCreated.ToString() + " " + syncFolder_.SyncFolderWasSelected.ToString() + " " + syncFolder_.SharedFolderWasUsed.ToString() + " " + syncFolder_.CustomPath + " "
                    + wizdata_.InviterNetwork.QuotaSize.ToString() + " " + wizdata_.InviterNetwork.QuotaWarningLimit.ToString() + " " + wizdata_.InviterNetwork.QuotaSizeExceededAction.ToString() + " ", false);
                // An exception is only logged, which leaves newnetwork empty, so the result
                // becomes 0.
                newnetwork = SYDERAInterface.GUIInterface.Instance.CreateFSNetwork(wizdata_.InviterNetwork.Name, syncFolder_.SyncFolderWasCreated, syncFolder_.SyncFolderWasSelected, syncFolder_.CustomPath, wizdata_.InviterNetwork.QuotaSize, wizdata_.InviterNetwork.CurrentSFolderSize, wizdata_.InviterNetwork.QuotaWarningLimit, wizdata_.InviterNetwork.QuotaSizeExceededAction);

            }
			catch(Exception ex)
			{
				SYDERAInterface.GUIInterface.Instance.WriteLog("Create FullSync account exception:" + ex.ToString(), true);
			}

			// The exception is caught above, so the wait dialog is closed on every path before the
			// refresh and any message box.
			waitDialog.Close();

			// For example, "REGISTERACCT_NE_ERR_ACCT_EXISTS" gives -1, "" gives 0 and any other
			// string gives 1.
			if(newnetwork == string.Empty)
			{
				num = 0;
			}
			else if(newnetwork == "REGISTERACCT_NE_ERR_ACCT_EXISTS")
			{
				num = -1;
			}
			else
			{
				num = 1;
			}

			// For 1 the ID becomes the new network ID, and for 0 it becomes the empty string; for
			// -1 the previous ID is kept.
			if(num >=0 )
			{
				wizdata_.InviterNetwork.ID = newnetwork;
			}

			// Automate the process of refreshing of the network tree,
			// After adding the new network, make sure to update the control tree
			(parentForm_ as MainDialog).RefreshGuiCaches(true);

			// The -1 case falls through with no message and no removal, so the caller must handle
			// an existing account.
			if(num == 0)
			{
				//Failed creating new FullSync account.
				string mbErrorText = SYDERAInterface.GUIInterface.Instance.Language.TransMsg( BELDADEX.LanguageKeys.LANGKEY_CreateNewNetworkError );
				SYDERAInterface.GUIInterface.Instance.WriteLog( "Failed creating new FullSync account./notify",true );
				(parentForm_ as MainDialog).owningSyncService.ShowMessageBox(
					UserNotification.MessageType.Error, 
					mbErrorText, 
					UserNotification.NotificationButtons.OK, 
					false, 
					0, 
					mbErrorText, 
					string.Empty, 
					Color.Black, 
					false, 
					false
					);

				//remove from config
                if (SYDERAInterface.GUIInterface.Instance.LeaveTeam(wizdata_.InviterNetwork.Name))
                {
                    SYDERAInterface.GUIInterface.Instance.WriteLog("Removed Network", false);
                }
                else
                {
                    SYDERAInterface.GUIInterface.Instance.WriteLog("Failed removing network", true);
                }
			}

			return num;
		}

		/// <summary>
		/// Uses the same 1 / -1 / 0 result mapping as CreateOLFolder, but shows no wait dialog, no
		/// message box and does not refresh the GUI caches.
		/// </summary>
		private int JoinOLFolder()
		{
			int num = 0;

			SYDERAInterface.GUIInterface.Instance.WriteTrace("Create new Exchange profile: " + " " + wizdata_.InviterNetwork.ID + " " + syncFolder_.CustomPath + " ", false);
			string newnetwork = string.Empty;

			try
			{
				// useDefaultFolder_ and useCustomFolder_ are passed along with the custom path.
				newnetwork = SYDERAInterface.GUIInterface.Instance.JoinIntegratedNetwork(wizdata_.InviterNetwork.ID, syncFolder_.CustomPath, useDefaultFolder_, useCustomFolder_);
			}
			catch(Exception ex)
			{				
				SYDERAInterface.GUIInterface.Instance.WriteLog("Create new Exchange profile exception: " + ex.ToString(), true);
			}

			if(newnetwork == string.Empty)
			{
				num = 0;
			}
			else if(newnetwork == "REGISTERACCT_NE_ERR_ACCT_EXISTS")
			{
				num = -1;
			}
			else
			{
				num = 1;
			}

			// Unlike CreateOLFolder, both a failure (0) and an existing account (-1) remove the
			// network from the config by name.
			if (num <= 0)
			{
				// couldn't create new network, remove the previous ID from the config XML
				if (SYDERAInterface.GUIInterface.Instance.LeaveTeam(wizdata_.InviterNetwork.Name))
				{
					SYDERAInterface.GUIInterface.Instance.WriteLog("Removed Exchange profile", false);
				}
				else
				{
					SYDERAInterface.GUIInterface.Instance.WriteLog("Failed removing Exchange profile", true);
				}
			}
			return num;
		}

		/// <summary>
		/// Returns true on failure and false on success, the reverse of what the backend call
		/// reports.
		/// </summary>
		private bool CreateNewOLProfileFromExistingPeerProfile()
		{
			bool flag = false;

			// Set before the backend call, so it stays true whatever the outcome.
			outlookJoin_.FolderExisted = true;

    		BELDADEX.WaitDialog waitDialog = (parentForm_ as MainDialog).ShowWaitDialog( SYDERAInterface.GUIInterface.Instance.Language.TransMsg( BELDADEX.LanguageKeys.WD_MSG_Joiningstorenetwork ),  SYDERAInterface.GUIInterface.Instance.Language.TransMsg( BELDADEX.LanguageKeys.WD_CAPTION_Joiningstorenetwork ) );

			waitDialog.idOL = true;
			waitDialog.picBoxIcon.Visible = true;
			waitDialog.Text = "";

			SYDERAInterface.GUIInterface.Instance.WriteTrace("ExpandOLIntegratedNetwork:" + " " + wizdata_.InviterNetwork.ID  + " " + outlookJoin_.XmlTagData + " ", false);
			// ExpandOLIntegratedNetwork reports success, so the result is negated to fit this
			// method's true-on-failure convention.
			flag = !SYDERAInterface.GUIInterface.Instance.ExpandOLIntegratedNetwork(wizdata_.InviterNetwork.ID, outlookJoin_.XmlTagData);

			System.Threading.Thread.Sleep(500);//set visual indicator that we are done

			waitDialog.Close();

			// Automate the process of refreshing of the network tree,
			// After adding the new network, make sure to update the control tree
			(parentForm_ as MainDialog).RefreshGuiCaches(true);

			// On failure only the error is shown; unlike CreateNewOLProfile, this method does not
			// remove the network from the config.
			if (flag)
			{
				string mbErrorText = SYDERAInterface.GUIInterface.Instance.Language.TransMsg( BELDADEX.LanguageKeys.LANGKEY_ExpandOLIntegratedNetworkError );
				SYDERAInterface.GUIInterface.Instance.WriteLog( "Failed updating new FullSync account./notify",true );
				(parentForm_ as MainDialog).owningSyncService.ShowMessageBox(
					UserNotification.MessageType.Error, 
					mbErrorText, 
					UserNotification.NotificationButtons.OK, 
					false, 
					0, 
					mbErrorText, 
					string.Empty, 
					Color.Black, 
					false, 
					false
					);

			}
			return flag;
		}

		/// <summary>
		/// Creates the integrated network from outlookJoin_ and returns true on failure; an empty
		/// ID from the backend counts as failure. On success the new ID is stored in
		/// wizdata_.InviterNetwork.ID.
		/// </summary>
		private bool CreateNewOLProfile()
		{
			bool flag = false;

			BELDADEX.WaitDialog waitDialog = (parentForm_ as MainDialog).ShowWaitDialog(SYDERAInterface.GUIInterface.Instance.Language.TransMsg( BELDADEX.LanguageKeys.WD_MSG_CreatingaFSAccount )	,  SYDERAInterface.GUIInterface.Instance.Language.TransMsg( BELDADEX.LanguageKeys.WD_CAPTION_CreateStoreNetwork ) );

			waitDialog.idOL	= true;
			waitDialog.picBoxIcon.Visible = true;
			waitDialog.Text = "";

			string newnetwork = string.Empty;
			// create store network
			SYDERAInterface.GUIInterface.Instance.WriteTrace("InitOLIntegratedNetwork:" + " " + wizdata_.InviterNetwork.Name + " " 
				+ outlookJoin_.Profile + " " + outlookJoin_.TagStorePeerData + " " + outlookJoin_.XmlTagData + " ", false 
				);
			// There is no try/catch around this call, so any exception it throws reaches the
			// caller.
			newnetwork = SYDERAInterface.GUIInterface.Instance.InitOLIntegratedNetwork(wizdata_.InviterNetwork.Name, outlookJoin_.Profile, outlookJoin_.TagStorePeerData, outlookJoin_.XmlTagData);
			
			waitDialog.Close();

			if(newnetwork == string.Empty)
			{
				flag = true;
			}
			else
			{
				wizdata_.InviterNetwork.ID = newnetwork;
			}

			// Automate the process of refreshing of the network tree,
			// After adding the new network, make sure to update the control tree
			(parentForm_ as MainDialog).RefreshGuiCaches(true);

			// On failure, after the error box, the network is removed from the config by
			// InviterNetwork.Name, and the result of the removal is logged.
			if(flag)
			{
				//Failed creating new FullSync account.
				string mbErrorText = SYDERAInterface.GUIInterface.Instance.Language.TransMsg( BELDADEX.LanguageKeys.LANGKEY_CreateStoreNetworkError );
				SYDERAInterface.GUIInterface.Instance.WriteLog( "Failed creating new FullSync account./notify",true );
				(parentForm_ as MainDialog).owningSyncService.ShowMessageBox(
					UserNotification.MessageType.Error, 
					mbErrorText, 
					UserNotification.NotificationButtons.OK, 
					false, 
					0, 
					mbErrorText, 
					string.Empty, 
					Color.Black, 
					false, 
					false
					);

				//remove from config
				if(SYDERAInterface.GUIInterface.Instance.LeaveTeam(wizdata_.InviterNetwork.Name))
					SYDERAInterface.GUIInterface.Instance.WriteLog("Removed Network", false);
				else
					SYDERAInterface.GUIInterface.Instance.WriteLog("Failed removing network", true);
			}

			return flag;
		}

		/// <summary>
		/// Fills the list with the stores of the profile in outlookSetup_.Profile and selects one of them. An
		/// exact match with the saved store wins. Otherwise the default store is picked, and
		/// failing that the first item.
		/// </summary>
		private void FillOutlookStores(ListBox listBox)
		{
			listBox.Items.Clear();
			this.Cursor = Cursors.WaitCursor;

			//get stores info for the selected network's profile ID - either global or local network
			XmlElement xmlStoreProfs = SYDERAInterface.GUIInterface.Instance.GetOLProfileStores(outlookSetup_.Profile);

			bool result = false;
			// An exact match is selected even when the default store was selected earlier. In a
			// single-selection ListBox the later SetSelected call replaces the earlier one, so the
			// exact match is what stays selected.
			foreach(XmlNode xmlProf in xmlStoreProfs.ChildNodes)
			{
				TagStoreInfo tagStore = new TagStoreInfo(outlookSetup_.Profile, xmlProf);
				int index = listBox.Items.Add(tagStore);
				// The null check lets the first run, with no saved store, fall back to the default
				// store. Stores are compared by their serialized XML text, not by reference.
				if ((outlookSetup_.Store != null) && ( tagStore.ToXml() == outlookSetup_.Store.ToXml() ) )
				{
					result = true;
					listBox.SetSelected(index, true);
				}

				if((tagStore.bDefault) && (result == false))
				{
					result = true;
					listBox.SetSelected(index, true);
				}
			}

			// An empty profile is only logged here; FillOutlookFolders also shows a message box.
			if (listBox.Items.Count == 0)
			{
				SYDERAInterface.GUIInterface.Instance.WriteLog("No stores in this profile, chose another", false);
			}
			else if (result == false)
			{
				listBox.SetSelected(0, true);
			}

			this.Cursor = Cursors.Default;
		}

		private void FillOutlookProfiles(ListBox listBox)
		{
			XmlElement allOLProfs = SYDERAInterface.GUIInterface.Instance.GetOLProfiles();
			listBox.Items.Clear();
			foreach(XmlNode i in allOLProfs.ChildNodes)
			{
				string profAttr = i.Attributes.GetNamedItem("Name").Value;
				SYDERAInterface.GUIInterface.Instance.WriteLog("Found Profile: " + profAttr, false);
				int index = listBox.Items.Add(profAttr);
				// Every profile whose check attribute equals profilecheckAttributeValue gets
				// selected; in a single-selection ListBox the last one wins.
				XmlNode myAttrNode = i.Attributes.GetNamedItem(profilecheckAttributeName);
				if ( myAttrNode != null )
				{
					if ( myAttrNode.Value.Equals(profilecheckAttributeValue))
						listBox.SetSelected(index, true);
				}
			}
		}

		/// <summary>
		/// Fills the tree with the stores of the profile in outlookJoin_.Profile. In StoreChange mode only the
		/// store already bound to the account is shown.
		/// </summary>
		private void FillOutlookFolders(TreeView treeView)
		{
			// The handler is removed before it is added, so repeated calls leave exactly one
			// OnStoreNodeExpand subscription.
			treeView.BeforeExpand -= new TreeViewCancelEventHandler(OnStoreNodeExpand);
			treeView.BeforeExpand += new TreeViewCancelEventHandler(OnStoreNodeExpand);
			treeView.Nodes.Clear();
			this.Cursor = Cursors.WaitCursor;

			//get stores info for the selected network's profile ID - either global or local network
			XmlElement xmlStoreProfs = SYDERAInterface.GUIInterface.Instance.GetOLProfileStores(outlookJoin_.Profile);

			TreeNode defaultStore = null;

			// BeginUpdate suspends repainting while the nodes are added and the default store is
			// expanded; EndUpdate below resumes it.
			treeView.BeginUpdate();
			foreach(XmlNode xmlProf in xmlStoreProfs.ChildNodes)
			{
				TagStoreInfo tagStore = new TagStoreInfo(outlookJoin_.Profile, xmlProf);
				// In StoreChange mode, every store whose strID differs from the network's StoreID
				// is skipped, so at most the matching store is listed.
				if (dropboxOperationType == OperationType.StoreChange && wizdata_.InviterNetwork.StoreID != tagStore.strID)
					continue;

				TreeNode node = new TreeNode(tagStore.strName);
				if(tagStore.bDefault == true)
					defaultStore = node;

				node.ImageIndex = 1;
				node.SelectedImageIndex = 1;				
				node.Tag = tagStore;
				// The empty placeholder child gives the store node an expand button before its
				// folders are known; expanding it raises BeforeExpand and so OnStoreNodeExpand.
				node.Nodes.Add(string.Empty);
				
				treeView.Nodes.Add(node);

				// Processes pending window messages between stores so the UI keeps responding
				// while the list loads.
				Application.DoEvents();
			}

			if(treeView.Nodes.Count == 0)
			{
				SYDERAInterface.GUIInterface.Instance.WriteLog("No stores in this profile, chose another", false);
				MessageBox.Show( this, SYDERAInterface.GUIInterface.Instance.Language.TransMsg( BELDADEX.LanguageKeys.LANGKEY_NoStores ), SYDERAInterface.GUIInterface.Instance.Language.TransMsg( BELDADEX.LanguageKeys.LANGKEY_Caution ) );
			}
			else
			{
				// With no default store, the first listed store is selected instead.
				if(defaultStore == null && treeView.Nodes.Count != 0)
					defaultStore = treeView.Nodes[0];

				if(defaultStore != null)
				{
					treeView.SelectedNode = defaultStore;
										
					// The store is expanded only after a successful logon; Expand raises
					// BeforeExpand, which loads the folders.
					if(SYDERAInterface.GUIInterface.Instance.LogonToStore((TagStoreInfo)defaultStore.Tag))
						defaultStore.Expand();
				}
			}

			treeView.EndUpdate();

			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// Walks the tree depth-first below parentNode, not including parentNode itself, and
		/// appends the Tag of each checked node, a parent before its children. anyChecked is only
		/// ever set to true, so the caller must start it as false.
		/// </summary>
		private void CheckSelectedFolders(TreeNode parentNode, ArrayList checkedTags, ref bool anyChecked)
		{
			foreach(TreeNode i in parentNode.Nodes)
			{
				if(i.Checked == true)
				{
					checkedTags.Add(i.Tag);
					anyChecked = true;
				}

				if(i.Nodes.Count > 0)
				{
					CheckSelectedFolders(i, checkedTags, ref anyChecked);
				}
			}		
		}

		/// <summary>
		/// Pings the proxy with a timeout in milliseconds. Only when the ping succeeds does it try
		/// SetProxyServer, and only when that succeeds does it save the manual proxy settings and
		/// turn them on. Any exception, including one from Ping.Send or from int.Parse on a
		/// non-numeric port, is logged as a ping exception, and nothing is applied.
		/// </summary>
		private void TestAndApplyProxy(int timeout)
		{
			SYDERAInterface.GUIInterface.Instance.WriteTrace("Testing Proxy:" + " " + loginData_.ProxyAddress, false);

			Ping ping = new Ping();
			try
			{
				PingReply reply = ping.Send(loginData_.ProxyAddress, timeout);
				if(reply.Status == System.Net.NetworkInformation.IPStatus.Success)
				{
					// Attempt to add the manual proxy
					bool bSuccess;
					bSuccess = SYDERAInterface.GUIInterface.Instance.SetProxyServer(loginData_.ProxyAddress, int.Parse(loginData_.ProxyPort), loginData_.ProxyProtocol);
					if(bSuccess == false)
					{
						SYDERAInterface.GUIInterface.Instance.WriteLog("Failed setting proxy: " + loginData_.ProxyAddress + ":" + loginData_.ProxyPort, true);
					}
					else
					{
						// Address, port and type are all saved before SetManualProxy(true) turns
						// the manual proxy on.
						SYDERAInterface.GUIInterface.Instance.SetManualProxyServerAddress(loginData_.ProxyAddress);
						SYDERAInterface.GUIInterface.Instance.SetManualProxyServerPort(int.Parse(loginData_.ProxyPort));
						SYDERAInterface.GUIInterface.Instance.SetManualProxyServerType(loginData_.ProxyProtocol);

						SYDERAInterface.GUIInterface.Instance.SetManualProxy(true);

						SYDERAInterface.GUIInterface.Instance.WriteTrace("Applied manual proxy: " + loginData_.ProxyAddress + ":" + loginData_.ProxyPort, false);
					}

				}
				else
				{
					SYDERAInterface.GUIInterface.Instance.WriteLog("Pinging proxy returned: " + reply.Status.ToString(), true);
				}
			}
			catch(Exception ex)
			{
				SYDERAInterface.GUIInterface.Instance.WriteLog("Ping exception: " + ex.ToString(), true);
			}

		}

		/// <summary>
		/// Shows the password dialog modally. It returns false on cancel and leaves
		/// store.strPassword unchanged; otherwise it writes the entered password to
		/// store.strPassword and returns true.
		/// </summary>
		private bool AskStorePassword(TagStoreInfo store)
		{
			LoginPstDialog loginPstDialog = new LoginPstDialog(this);
			loginPstDialog.labelStoreValue.Text = store.strName;
			loginPstDialog.labelProfileValue.Text = store.strProfile;
			
			BELDADEX.MiscIO.SetForegroundWindowEx(loginPstDialog);
			loginPstDialog.ShowDialog(this);

			if(loginPstDialog.canceled)
				return false;

			store.strPassword = loginPstDialog.password;
			return true;
		}

		/// <summary>
		/// Recursively adds one node per folder in the XML under parentNode, passing each folder's
		/// path down as its children's parent path. A child's subtree is built before its node is
		/// attached to the parent.
		/// </summary>
		private void AddFolderNodes(XmlNode folders, TreeNode parentNode, string parentPath)
		{
			TagFolderInfo tagFolder = null;

			foreach(XmlNode i in folders)
			{
				tagFolder = new TagFolderInfo(i, parentPath);

				// Task and journal IPM folders and search folders are left out, together with all
				// their subfolders, because the recursion happens only inside this branch.
				if (tagFolder.FolderIPMType != SYDERAInterface.TagFolderInfo.ExchUIDefinedFolders.ExchUIFolderIPMTask && tagFolder.FolderIPMType != SYDERAInterface.TagFolderInfo.ExchUIDefinedFolders.ExchUIFolderIPMJournal && tagFolder.FolderType != SYDERAInterface.TagFolderInfo.ExchUIGenericFolders.ExchUIFolderSearch)
				{
					TreeNode node = new TreeNode(tagFolder.FolderName);
					node.Tag = tagFolder;

					// Folders already synchronized are still listed but drawn in light gray.
					if(SYDERAInterface.GUIInterface.Instance.IsOLFolderSynchronized(tagFolder.FolderMapiID))
					{
						node.ForeColor = System.Drawing.Color.LightGray;
					}

					// Inbox, calendar, contact, task, note and SFolder folders get image indices 2
					// to 7; any other folder type keeps the TreeView's default image.
					if(tagFolder.FolderType.Equals(SYDERAInterface.TagFolderInfo.ExchUIGenericFolders.ExchUIFolderInbox ))
					{
						node.ImageIndex = 2;
						node.SelectedImageIndex = 2;						
					}
					else if(tagFolder.FolderType.Equals(SYDERAInterface.TagFolderInfo.ExchUIGenericFolders.ExchUIFolderCalendar ))
					{
						node.ImageIndex = 3;
						node.SelectedImageIndex = 3;
					}				
					else if(tagFolder.FolderType.Equals(SYDERAInterface.TagFolderInfo.ExchUIGenericFolders.ExchUIFolderContact ))
					{
						node.ImageIndex = 4;
						node.SelectedImageIndex = 4;
					}
					else if(tagFolder.FolderType.Equals(SYDERAInterface.TagFolderInfo.ExchUIGenericFolders.ExchUIFolderTask ))
					{
						node.ImageIndex = 5;
						node.SelectedImageIndex = 5;
					}
					else if(tagFolder.FolderType.Equals(SYDERAInterface.TagFolderInfo.ExchUIGenericFolders.ExchUIFolderNote ))
					{
						node.ImageIndex = 6;
						node.SelectedImageIndex = 6;
					}
					else if(tagFolder.FolderType.Equals(SYDERAInterface.TagFolderInfo.ExchUIDefinedFolders.ExchUIFolderSFolder ))
					{
						//SFolders
						node.ImageIndex = 7;
						node.SelectedImageIndex = 7;

					}

					//check if this folder has subfolders, recursive
					if(i.ChildNodes.Count > 0)
					{
						AddFolderNodes(i, node, tagFolder.FolderPath);
					}

					parentNode.Nodes.Add(node);
				}
			}
		}

		/// <summary>
		/// Logs the error ID and posts it with the user name, machine name, active language, the
		/// entry assembly version and the file version of n.exe in the bin directory.
		/// szDisplayVersion carries the same text as the log line. Every exception is swallowed, so
		/// a failed report never interrupts the wizard.
		/// </summary>
		private void ReportSignUpFailure(BELDADEX.ErrorIO.ID errorId)
		{
			try
			{
				SYDERAInterface.GUIInterface.Instance.WriteLog("Sending signup failure data to CCP: " + errorId.ToString(), true);

				string szDisplayVersion = "Sending signup failure data to CCP: " + errorId.ToString();
				string szVersion = System.Reflection.Assembly.GetEntryAssembly().GetName().Version.ToString();

				string szDataDir = SYDERAInterface.GUIInterface.Instance.GetBinDir() + System.IO.Path.DirectorySeparatorChar.ToString() + "n.exe";
				System.Diagnostics.FileVersionInfo myFileVersionInfo = System.Diagnostics.FileVersionInfo.GetVersionInfo (szDataDir);
				string szDMVersion    = myFileVersionInfo.FileVersion;

				MiscIO.PostSignUpFailedData ( loginData_.Username,	System.Environment.MachineName,
					SYDERAInterface.GUIInterface.Instance.Language.ActiveLanguage,
					szDisplayVersion, szVersion, szDMVersion
					);
			}
			catch
			{
			}
		}

		private void buttonNext_Click(object sender, EventArgs e)
		{
			// Only a trial license in the trial-license page takes the OpenBuyOrUpgradePage path.
			if(CurrentPage == local.EditionInfo && SYDERAInterface.GUIInterface.Instance.License.IsTrial)
			{
				OpenBuyOrUpgradePage();
			}
			else
			{
				// Any other page, or a non-trial license on this page, goes to ActivateScreen.
				ActivateScreen();
			}
		}

		private void Buy_Click(object sender, EventArgs e)
		{
			OpenBuyOrUpgradePage();
		}

		private void logoBox_Paint(object sender, PaintEventArgs e)
		{
			// Drawing errors are swallowed so that painting the logo never throws.
			try
			{
				BELDADEX.GuiUtilities.DrawLabelOnPictureBox(this, labelTitle, logoBox, e.Graphics);
			}
			catch 
			{
				return;
			}
		}

		private void labelTitle_TextChanged(object sender, EventArgs e)
		{
			// The title is drawn onto the picture box, so the box must repaint when the text
			// changes.
			logoBox.Refresh();
		}

		private void WizardDialog_HelpRequested(object sender, HelpEventArgs e)
		{
			BELDADEX.MiscIO.LaunchTrackingUrl( SYDERAInterface.GUIInterface.Instance.Language, BELDADEX.LanguageKeys.URL_Help, UserActionSource.SourceEnum.WizardHelp, false, string.Empty );
			// Marking the request handled stops the default help handling after the help URL
			// opens.
			e.Handled = true;
		}

		private void WizardDialog_Closed(object sender, EventArgs e)
		{
			Dispose(true);
		}

		/// <summary>
		/// Sizes the button to fit its text. Text wider than 100 px gets 20 px of padding. Narrower
		/// text gets a width from 100 to 120, with less padding the further the text falls short.
		/// For example, text 90 px wide on a plain button gives diffX = 10 and padding 10, so a
		/// width of 110. The buttonNext and buttonBack buttons also subtract a 16 px icon allowance first.
		/// </summary>
		private void SetNavigationButtons(SNButton button)
		{
			Graphics graphics = this.CreateGraphics();			
			SizeF sizeF = graphics.MeasureString(button.Text, button.Font );
			int minWidth = 100;
			int widthAddFactor = ((int)sizeF.Width);

			if(widthAddFactor > minWidth)
			{
				button.Width = widthAddFactor + 20;
			}				
			else if(widthAddFactor <= minWidth)
			{
				int diffX = 0;
				// For example, text 70 px wide on buttonNext gives diffX = 100 - 70 - 16 = 14,
				// padding 6, width 106. Text 95 px wide gives diffX = -11, and Math.Abs makes that
				// 11, so padding 9 and width 109.
				if (button == buttonBack || button == buttonNext) // buttons to be right-aligned
					diffX = minWidth - widthAddFactor - ( 16 + 0 );
				else
					diffX = minWidth - widthAddFactor;

				// Text much narrower than 100 px makes paddingRight zero or negative, and the
				// width falls back to exactly 100; text 50 px wide on a plain button gives diffX
				// 50, padding -30, width 100.
				int paddingRight = 20 - System.Math.Abs(diffX);
								
				if( paddingRight > 0 && paddingRight <= 20)
					button.Width = minWidth + paddingRight;
				else
					button.Width = minWidth;
			}

			// Next is placed 10 px from the right edge of panelButtons, level with Cancel, and its
			// icon sits 24 px from its right edge.
			if (button == buttonNext)
			{
				// back button to be right-aligned
				buttonNext.Location = new Point(panelButtons.Width - buttonNext.Width - 10, buttonCancel.Location.Y);

				button.IconPositionX = button.Width - 24;
			}

			// Back is placed 10 px to the left of Next, so Next must be sized and placed first.
			if (button == buttonBack)
			{
				// nothing button to be right-aligned
				buttonBack.Location = new Point(buttonNext.Location.X - buttonBack.Width - 10, buttonCancel.Location.Y);
			}
		}
	}
}
