/*
 * Builds the main window's five-menu bar, status bar, tab pictures and empty-list panel, wiring
 * each to its handlers.
 */
namespace SYDERA 
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.Windows.Forms;
    using BELDADEX;
    using SYDERAInterface;
    using Microsoft.Reporting.WinForms;
    using BELVITOR;
    using q = T1_Diag.StringEncrypter;

    public sealed partial class MainDialog : Form
    {
        /// <summary>
        /// Layout stays suspended until every control is added, so the form lays out once at the
        /// end.
        /// </summary>
        private void InitializeComponent()
        {
            this.designerComponents = new global::System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(MainDialog));
            this.ilNetworkIcons = new global::System.Windows.Forms.ImageList(this.designerComponents);
            this.mainMenu = new global::System.Windows.Forms.MainMenu(this.designerComponents);
            this.miDetailsMenu = new global::System.Windows.Forms.MenuItem();
            this.miViewDetails = new global::System.Windows.Forms.MenuItem();
            this.miExit = new global::System.Windows.Forms.MenuItem();
            this.miNetworksMenu = new global::System.Windows.Forms.MenuItem();
            this.miNoDownloads = new global::System.Windows.Forms.MenuItem();
            miAddNetwork = new global::System.Windows.Forms.MenuItem();
            miListMembers = new global::System.Windows.Forms.MenuItem();
            miDownloadFiles = new global::System.Windows.Forms.MenuItem();
            miMarkAsRead = new global::System.Windows.Forms.MenuItem();
            miMarkAsUnread = new global::System.Windows.Forms.MenuItem();
            miSeparatorOpen = new global::System.Windows.Forms.MenuItem();
            miNoUploads = new global::System.Windows.Forms.MenuItem();
            miOpenNetwork = new global::System.Windows.Forms.MenuItem();
            miInviteMembers = new global::System.Windows.Forms.MenuItem();
            miUninviteMember = new global::System.Windows.Forms.MenuItem();
            miSeparatorFolders = new global::System.Windows.Forms.MenuItem();
            miAddFolder = new global::System.Windows.Forms.MenuItem();
            miRemoveFolder = new global::System.Windows.Forms.MenuItem();
            miSeparatorShare = new global::System.Windows.Forms.MenuItem();
            miShareNetwork = new global::System.Windows.Forms.MenuItem();
            miAssignRole = new global::System.Windows.Forms.MenuItem();
            miProgramMenu = new global::System.Windows.Forms.MenuItem();
            miShowNetworks = new global::System.Windows.Forms.MenuItem();
            miShowFiles = new global::System.Windows.Forms.MenuItem();
            miSeparatorClose = new global::System.Windows.Forms.MenuItem();
            miClose = new global::System.Windows.Forms.MenuItem();
            miOpenNetworkFolder = new global::System.Windows.Forms.MenuItem();
            miSeparatorQuit = new global::System.Windows.Forms.MenuItem();
            miQuit = new global::System.Windows.Forms.MenuItem();
            miToolsMenu = new global::System.Windows.Forms.MenuItem();
            aoq = new global::System.Windows.Forms.MenuItem();
            miSeparatorOptions = new global::System.Windows.Forms.MenuItem();
            aos = new global::System.Windows.Forms.MenuItem();
            miOptions = new global::System.Windows.Forms.MenuItem();
            miDiagnostics = new global::System.Windows.Forms.MenuItem();
            miMailDiagnostics = new global::System.Windows.Forms.MenuItem();
            miHelpMenu = new global::System.Windows.Forms.MenuItem();
            miHelp = new global::System.Windows.Forms.MenuItem();
            miSeparatorAccount = new global::System.Windows.Forms.MenuItem();
            miMyAccount = new global::System.Windows.Forms.MenuItem();
            miLicenseInfo = new global::System.Windows.Forms.MenuItem();
            miUnreadFileFolders = new global::System.Windows.Forms.MenuItem();
            miCheckForUpdates = new global::System.Windows.Forms.MenuItem();
            miBuy = new global::System.Windows.Forms.MenuItem();
            miFeedback = new global::System.Windows.Forms.MenuItem();
            miSendLog = new global::System.Windows.Forms.MenuItem();
            miSeparatorAbout = new global::System.Windows.Forms.MenuItem();
            miAbout = new global::System.Windows.Forms.MenuItem();
            sbStatus = new global::System.Windows.Forms.StatusBar();
            sbpStatus = new global::System.Windows.Forms.StatusBarPanel();
            sbpUploadSpeed = new global::System.Windows.Forms.StatusBarPanel();
            sbpDownloadSpeed = new global::System.Windows.Forms.StatusBarPanel();
            toolTipUserName = new global::System.Windows.Forms.ToolTip(this.designerComponents);
            lblUserName = new global::System.Windows.Forms.Label();
            lblListBorderBottom = new global::System.Windows.Forms.Label();
            lblListBorderLeft = new global::System.Windows.Forms.Label();
            lblNetworksTab = new global::System.Windows.Forms.Label();
            lblFilesTab = new global::System.Windows.Forms.Label();
            lblListBorderRight = new global::System.Windows.Forms.Label();
            lblAddNetwork = new global::System.Windows.Forms.Label();
            cmNetworkList = new global::System.Windows.Forms.ContextMenu();
            lblNoNetworksMessage = new global::System.Windows.Forms.Label();
            lnkNoNetworksLogin = new global::System.Windows.Forms.LinkLabel();
            lblNoNetworksHeader = new global::System.Windows.Forms.Label();
            pnlNoNetworks = new global::System.Windows.Forms.Panel();
            picNoNetworksIcon = new global::System.Windows.Forms.PictureBox();
            printDocument = new global::System.Drawing.Printing.PrintDocument();
            lblLicense = new global::System.Windows.Forms.Label();
            picFilesTabActive = new global::System.Windows.Forms.PictureBox();
            picFilesTabInactive = new global::System.Windows.Forms.PictureBox();
            picSyncStatus = new global::System.Windows.Forms.PictureBox();
            apy = new global::System.Windows.Forms.PictureBox();
            apx = new global::System.Windows.Forms.PictureBox();
            picAddNetwork = new global::System.Windows.Forms.PictureBox();
            picHeader = new global::System.Windows.Forms.PictureBox();
            picNetworksTabInactive = new global::System.Windows.Forms.PictureBox();
            picNetworksTabActive = new global::System.Windows.Forms.PictureBox();
            apu = new global::System.Windows.Forms.PictureBox();
            btnCloseDetails = new global::BELDADEX.SNButton();
            ((global::System.ComponentModel.ISupportInitialize)(this.sbpStatus)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.sbpUploadSpeed)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.sbpDownloadSpeed)).BeginInit();
            this.pnlNoNetworks.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.picNoNetworksIcon)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.picFilesTabActive)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.picFilesTabInactive)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.picSyncStatus)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apy)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apx)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.picAddNetwork)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.picHeader)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.picNetworksTabInactive)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.picNetworksTabActive)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apu)).BeginInit();
            this.SuspendLayout();
            // 
            // ilNetworkIcons
            // 
            ilNetworkIcons.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject(q.dy(-85622227))));
            ilNetworkIcons.TransparentColor = global::System.Drawing.Color.Transparent;
            // The list's resource key is hidden behind q.dy and its images do not ship: blank images stand in for the
            // 18 the key names below and the network lists use.
            for (int i = 0; i < 18; i++) ilNetworkIcons.Images.Add(new global::System.Drawing.Bitmap(16, 16));
            ilNetworkIcons.Images.SetKeyName(0, string.Empty);
            ilNetworkIcons.Images.SetKeyName(1, string.Empty);
            ilNetworkIcons.Images.SetKeyName(2, string.Empty);
            ilNetworkIcons.Images.SetKeyName(3, string.Empty);
            ilNetworkIcons.Images.SetKeyName(4, string.Empty);
            ilNetworkIcons.Images.SetKeyName(5, string.Empty);
            ilNetworkIcons.Images.SetKeyName(6, string.Empty);
            ilNetworkIcons.Images.SetKeyName(7, string.Empty);
            ilNetworkIcons.Images.SetKeyName(8, string.Empty);
            ilNetworkIcons.Images.SetKeyName(9, string.Empty);
            ilNetworkIcons.Images.SetKeyName(10, string.Empty);
            ilNetworkIcons.Images.SetKeyName(11, string.Empty);
            ilNetworkIcons.Images.SetKeyName(12, string.Empty);
            ilNetworkIcons.Images.SetKeyName(13, string.Empty);
            ilNetworkIcons.Images.SetKeyName(14, q.dy(-85606209));
            ilNetworkIcons.Images.SetKeyName(15, q.dy(-85606180));
            ilNetworkIcons.Images.SetKeyName(16, q.dy(-85606150));
            ilNetworkIcons.Images.SetKeyName(17, q.dy(-85606119));
            // 
            // mainMenu
            // 
            mainMenu.MenuItems.AddRange(new global::System.Windows.Forms.MenuItem[] {
            miDetailsMenu,
            miNetworksMenu,
            miProgramMenu,
            miToolsMenu,
            miHelpMenu});
            // 
            // miDetailsMenu
            // 
            miDetailsMenu.Index = 0;
            miDetailsMenu.MenuItems.AddRange(new global::System.Windows.Forms.MenuItem[] {
            miViewDetails,
            miExit});
            miDetailsMenu.Text = q.dy(-85606086);
            miDetailsMenu.Select += new global::System.EventHandler(this.mlMenuItemViewDetails_Popup);
            // 
            // miViewDetails
            // 
            miViewDetails.Index = 0;
            miViewDetails.Text = q.dy(-85606089);
            miViewDetails.Click += new global::System.EventHandler(this.mlMenuItemViewDetails_Click);
            // 
            // miExit
            // 
            miExit.Index = 1;
            miExit.Text = q.dy(-85606077);
            miExit.Click += new global::System.EventHandler(delegate(global::System.Object i, global::System.EventArgs e)
                       {
                           GUIInterface.Instance.RequestClose();
                       });
            // 
            // miNetworksMenu
            // 
            miNetworksMenu.Index = 1;
            miNetworksMenu.MenuItems.AddRange(new global::System.Windows.Forms.MenuItem[] {
            miNoDownloads,
            miAddNetwork,
            miListMembers,
            miDownloadFiles,
            miMarkAsRead,
            miMarkAsUnread,
            miSeparatorOpen,
            miNoUploads,
            miOpenNetwork,
            miInviteMembers,
            miUninviteMember,
            miSeparatorFolders,
            miAddFolder,
            miRemoveFolder,
            miSeparatorShare,
            miShareNetwork,
            miAssignRole});
            miNetworksMenu.Text = q.dy(-85606052);
            miNetworksMenu.Popup += new global::System.EventHandler(this.mlContextMenu_Popup);
            // 
            // miNoDownloads
            // 
            miNoDownloads.Index = 0;
            miNoDownloads.Text = q.dy(-85606037);
            miNoDownloads.Visible = false;
            miNoDownloads.Click += new global::System.EventHandler(this.OnMenuItemNoAction);
            // 
            // miAddNetwork
            // 
            miAddNetwork.Index = 1;
            miAddNetwork.Text = q.dy(-85606012);
            miAddNetwork.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.AddNetwork();
                       });
            // 
            // miListMembers
            // 
            miListMembers.Index = 2;
            miListMembers.Text = q.dy(-85605977);
            miListMembers.Visible = false;
            miListMembers.Click += new global::System.EventHandler(this.mlMenuItemListMembers_Click);
            // 
            // miDownloadFiles
            // 
            miDownloadFiles.Index = 3;
            miDownloadFiles.Text = q.dy(-85605949);
            miDownloadFiles.Visible = false;
            miDownloadFiles.Click += new global::System.EventHandler(this.mlMenuItemDownloadFile_Click);
            // 
            // miMarkAsRead
            // 
            miMarkAsRead.Index = 4;
            miMarkAsRead.Text = q.dy(-85605912);
            miMarkAsRead.Visible = false;
            miMarkAsRead.Click += new global::System.EventHandler(this.mlMenuItemMarkAsRead_Click);
            // 
            // miMarkAsUnread
            // 
            miMarkAsUnread.Index = 5;
            miMarkAsUnread.Text = q.dy(-85605891);
            miMarkAsUnread.Visible = false;
            miMarkAsUnread.Click += new global::System.EventHandler(this.mlMenuItemMarkAsUnRead_Click);
            // 
            // miSeparatorOpen
            // 
            miSeparatorOpen.Index = 6;
            miSeparatorOpen.Text = q.dy(-85618011);
            // 
            // miNoUploads
            // 
            miNoUploads.Index = 7;
            miNoUploads.Text = q.dy(-85604864);
            miNoUploads.Visible = false;
            miNoUploads.Click += new global::System.EventHandler(this.OnMenuItemNoAction);
            // 
            // miOpenNetwork
            // 
            miOpenNetwork.Index = 8;
            miOpenNetwork.Text = q.dy(-85604804);
            miOpenNetwork.Visible = false;
            miOpenNetwork.Click += new global::System.EventHandler(this.mlMenuItemOpen_Click);
            // 
            // miInviteMembers
            // 
            miInviteMembers.Index = 9;
            miInviteMembers.Text = q.dy(-85604772);
            miInviteMembers.Visible = false;
            miInviteMembers.Click += new global::System.EventHandler(this.InviteMembers_Click);
            // 
            // miUninviteMember
            // 
            miUninviteMember.Index = 10;
            miUninviteMember.Text = q.dy(-85604753);
            miUninviteMember.Visible = false;
            miUninviteMember.Click += new global::System.EventHandler(this.UninviteMember_Click);
            // 
            // miSeparatorFolders
            // 
            miSeparatorFolders.Index = 11;
            miSeparatorFolders.Text = q.dy(-85618011);
            miSeparatorFolders.Visible = false;
            // 
            // miAddFolder
            // 
            miAddFolder.Index = 12;
            miAddFolder.Text = q.dy(-85604749);
            miAddFolder.Visible = false;
            miAddFolder.Click += new global::System.EventHandler(this.mlMenuItemAddFolder_Click);
            // 
            // miRemoveFolder
            // 
            miRemoveFolder.Index = 13;
            miRemoveFolder.Text = q.dy(-85604710);
            miRemoveFolder.Visible = false;
            miRemoveFolder.Click += new global::System.EventHandler(this.mlMenuItemRemoveFolder_Click);
            // 
            // miSeparatorShare
            // 
            miSeparatorShare.Index = 14;
            miSeparatorShare.Text = q.dy(-85618011);
            miSeparatorShare.Visible = false;
            // 
            // miShareNetwork
            // 
            miShareNetwork.Index = 15;
            miShareNetwork.Text = q.dy(-85604675);
            miShareNetwork.Visible = false;
            miShareNetwork.Click += new global::System.EventHandler(this.mlMenuItemNetworkShare_Click);
            // 
            // miAssignRole
            // 
            miAssignRole.Index = 16;
            miAssignRole.Text = q.dy(-85604649);
            miAssignRole.Visible = false;
            miAssignRole.Click += new global::System.EventHandler(this.mlMenuItemAssignRole_Click);
            // 
            // miProgramMenu
            // 
            miProgramMenu.Index = 2;
            miProgramMenu.MenuItems.AddRange(new global::System.Windows.Forms.MenuItem[] {
            miShowNetworks,
            miShowFiles,
            miSeparatorClose,
            miClose,
            miOpenNetworkFolder,
            miSeparatorQuit,
            miQuit});
            miProgramMenu.Text = q.dy(-85604617);
            // 
            // miShowNetworks
            // 
            miShowNetworks.Index = 0;
            miShowNetworks.Text = q.dy(-85604608);
            miShowNetworks.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.detailPanel.FoldersList.Items.Clear();
                           this.SetState(MainDialog.ProgramState.networks);
                           if(this.isShowingDetails)
                               this.OnReset();
                       });
            // 
            // miShowFiles
            // 
            miShowFiles.Index = 1;
            miShowFiles.Text = q.dy(-85617210);
            miShowFiles.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.detailPanel.PeersList.Items.Clear();
                           this.SetState(MainDialog.ProgramState.files);
                           if(this.isShowingDetails)
                               this.OnReset();
                       });
            // 
            // miSeparatorClose
            // 
            miSeparatorClose.Index = 2;
            miSeparatorClose.Text = q.dy(-85618011);
            // 
            // miClose
            // 
            miClose.Index = 3;
            miClose.Shortcut = global::System.Windows.Forms.Shortcut.AltF4;
            miClose.Text = q.dy(-85604580);
            miClose.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.Close();
                       });
            // 
            // miOpenNetworkFolder
            // 
            miOpenNetworkFolder.Index = 4;
            miOpenNetworkFolder.Text = q.dy(-85604571);
            miOpenNetworkFolder.Click += new global::System.EventHandler(this.mlMenuItemOpenNetworksFolder_Click);
            // 
            // miSeparatorQuit
            // 
            miSeparatorQuit.Index = 5;
            miSeparatorQuit.Text = q.dy(-85618011);
            // 
            // miQuit
            // 
            miQuit.Index = 6;
            miQuit.Text = q.dy(-85604533);
            miQuit.Click += new global::System.EventHandler(this.mlMenuItemQuit_Click);
            // 
            // miToolsMenu
            // 
            miToolsMenu.Index = 3;
            miToolsMenu.MenuItems.AddRange(new global::System.Windows.Forms.MenuItem[] {
            aoq,
            miSeparatorOptions,
            aos,
            miOptions,
            miDiagnostics,
            miMailDiagnostics});
            miToolsMenu.Text = q.dy(-85604527);
            // 
            // aoq
            // 
            aoq.Index = 0;
            aoq.Text = q.dy(-85604507);
            // 
            // miSeparatorOptions
            // 
            miSeparatorOptions.Index = 1;
            miSeparatorOptions.Text = q.dy(-85618011);
            // 
            // aos
            // 
            aos.Index = 2;
            aos.Text = q.dy(-85604494);
            aos.Visible = false;
            aos.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                       });
            // 
            // miOptions
            // 
            miOptions.Index = 3;
            miOptions.Text = q.dy(-85604479);
            miOptions.Click += new global::System.EventHandler(this.mlMenuItemOptions_Click);
            // 
            // miDiagnostics
            // 
            miDiagnostics.Index = 4;
            miDiagnostics.Shortcut = global::System.Windows.Forms.Shortcut.CtrlD;
            miDiagnostics.ShowShortcut = false;
            miDiagnostics.Text = q.dy(-85604449);
            miDiagnostics.Visible = false;
            miDiagnostics.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           GUIInterface.Instance.RequestDiagnosticsDialog();
                       });
            // 
            // miMailDiagnostics
            // 
            miMailDiagnostics.Index = 5;
            miMailDiagnostics.Shortcut = global::System.Windows.Forms.Shortcut.CtrlShiftD;
            miMailDiagnostics.Text = q.dy(-85604419);
            miMailDiagnostics.Visible = false;
            miMailDiagnostics.Click += new global::System.EventHandler(this.munMailDiagnostic_Click);
            // 
            // miHelpMenu
            // 
            miHelpMenu.Index = 4;
            miHelpMenu.MenuItems.AddRange(new global::System.Windows.Forms.MenuItem[] {
            miHelp,
            miSeparatorAccount,
            miMyAccount,
            miLicenseInfo,
            miUnreadFileFolders,
            miCheckForUpdates,
            miBuy,
            miFeedback,
            miSendLog,
            miSeparatorAbout,
            miAbout});
            miHelpMenu.Text = q.dy(-85604410);
            // 
            // miHelp
            // 
            miHelp.Index = 0;
            miHelp.Shortcut = global::System.Windows.Forms.Shortcut.F1;
            miHelp.Text = q.dy(-85604410);
            miHelp.Click += new global::System.EventHandler(this.mlMenuItemHelp_Click);
            // 
            // miSeparatorAccount
            // 
            miSeparatorAccount.Index = 1;
            miSeparatorAccount.Text = q.dy(-85618011);
            // 
            // miMyAccount
            // 
            miMyAccount.Index = 2;
            miMyAccount.Text = q.dy(-85604397);
            miMyAccount.Click += new global::System.EventHandler(this.mlMenuItemMyAccount_Click);
            // 
            // miLicenseInfo
            // 
            miLicenseInfo.Index = 3;
            miLicenseInfo.Text = q.dy(-85604383);
            miLicenseInfo.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           GUIInterface.Instance.CheckLicense();
                           if(GUIInterface.Instance.License.IsExceeded)
                               this.ShowLicenseDialog(LicenseDialogType.LicenseExceeded, GUIInterface.Instance.License.LicenseExceededReason);
                           else
                               this.ShowLicenseDialog(LicenseDialogType.LicenseInformation, q.dy(-85602435));
                       });
            // 
            // miUnreadFileFolders
            // 
            miUnreadFileFolders.Index = 4;
            miUnreadFileFolders.Text = q.dy(-85605365);
            miUnreadFileFolders.Click += new global::System.EventHandler(this.mlMenuItemUnReadFileFolders_Click);
            // 
            // miCheckForUpdates
            // 
            miCheckForUpdates.Index = 5;
            miCheckForUpdates.Shortcut = global::System.Windows.Forms.Shortcut.CtrlR;
            miCheckForUpdates.Text = q.dy(-85605360);
            miCheckForUpdates.Click += new global::System.EventHandler(this.mlMenuItemCheckForUpdates_Click);
            // 
            // miBuy
            // 
            miBuy.Index = 6;
            miBuy.Text = q.dy(-85605320);
            miBuy.Click += new global::System.EventHandler(this.mlMenuItemBuy_Click);
            // 
            // miFeedback
            // 
            miFeedback.Index = 7;
            miFeedback.Text = q.dy(-85605273);
            miFeedback.Click += new global::System.EventHandler(this.mlMenuItemFeedback_Click);
            // 
            // miSendLog
            // 
            miSendLog.Index = 8;
            miSendLog.Text = q.dy(-85605233);
            miSendLog.Visible = false;
            miSendLog.Click += new global::System.EventHandler(this.mlMenuItemSendLog_Click);
            // 
            // miSeparatorAbout
            // 
            miSeparatorAbout.Index = 9;
            miSeparatorAbout.Text = q.dy(-85618011);
            // 
            // miAbout
            // 
            miAbout.Index = 10;
            miAbout.Text = q.dy(-85605217);
            miAbout.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.ShowAboutBox();
                       });
            // 
            // sbStatus
            // 
            this.sbStatus.Font = new global::System.Drawing.Font(q.dy(-85618144), 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.sbStatus.Location = new global::System.Drawing.Point(0, 474);
            this.sbStatus.Name = q.dy(-85605209);
            this.sbStatus.Panels.AddRange(new global::System.Windows.Forms.StatusBarPanel[] {
            sbpStatus,
            sbpUploadSpeed,
            sbpDownloadSpeed});
            this.sbStatus.ShowPanels = true;
            this.sbStatus.Size = new global::System.Drawing.Size(492, 22);
            this.sbStatus.TabIndex = 0;
            this.sbStatus.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.owningSyncService.ShowSyncStatus();
                       });
            // 
            // sbpStatus
            // 
            sbpStatus.AutoSize = global::System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            sbpStatus.BorderStyle = global::System.Windows.Forms.StatusBarPanelBorderStyle.None;
            sbpStatus.MinWidth = 60;
            sbpStatus.Name = q.dy(-85605173);
            sbpStatus.Text = q.dy(-85605166);
            sbpStatus.ToolTipText = q.dy(-85605137);
            sbpStatus.Width = 275;
            // 
            // sbpUploadSpeed
            // 
            sbpUploadSpeed.BorderStyle = global::System.Windows.Forms.StatusBarPanelBorderStyle.None;
            sbpUploadSpeed.Icon = ((global::System.Drawing.Icon)(resources.GetObject(q.dy(-85605132))));
            sbpUploadSpeed.MinWidth = 60;
            sbpUploadSpeed.Name = q.dy(-85605100);
            sbpUploadSpeed.ToolTipText = q.dy(-85605071);
            // 
            // sbpDownloadSpeed
            // 
            sbpDownloadSpeed.BorderStyle = global::System.Windows.Forms.StatusBarPanelBorderStyle.None;
            sbpDownloadSpeed.Icon = ((global::System.Drawing.Icon)(resources.GetObject(q.dy(-85605030))));
            sbpDownloadSpeed.MinWidth = 60;
            sbpDownloadSpeed.Name = q.dy(-85604996);
            sbpDownloadSpeed.ToolTipText = q.dy(-85604965);
            // 
            // lblUserName
            // 
            lblUserName.BackColor = global::System.Drawing.Color.Transparent;
            lblUserName.Font = new global::System.Drawing.Font(q.dy(-85619715), 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblUserName.ForeColor = global::System.Drawing.Color.Black;
            lblUserName.Location = new global::System.Drawing.Point(57, 10);
            lblUserName.Name = q.dy(-85616903);
            lblUserName.Size = new global::System.Drawing.Size(260, 20);
            lblUserName.TabIndex = 0;
            lblUserName.Text = q.dy(-85604954);
            lblUserName.Visible = false;
            lblUserName.TextChanged += new global::System.EventHandler(this.munBrowseOnline_Click);
            // 
            // lblListBorderBottom
            // 
            lblListBorderBottom.Anchor = (((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left) | global::System.Windows.Forms.AnchorStyles.Right));
            lblListBorderBottom.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(188)))), ((int)(((byte)(129)))));
            lblListBorderBottom.Location = new global::System.Drawing.Point(8, 463);
            lblListBorderBottom.Name = q.dy(-85604919);
            lblListBorderBottom.Size = new global::System.Drawing.Size(476, 1);
            lblListBorderBottom.TabIndex = 24;
            // 
            // lblListBorderLeft
            // 
            lblListBorderLeft.Anchor = (((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) | global::System.Windows.Forms.AnchorStyles.Left));
            lblListBorderLeft.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(188)))), ((int)(((byte)(129)))));
            lblListBorderLeft.Location = new global::System.Drawing.Point(8, 115);
            lblListBorderLeft.Name = q.dy(-85604897);
            lblListBorderLeft.Size = new global::System.Drawing.Size(1, 348);
            lblListBorderLeft.TabIndex = 25;
            // 
            // lblNetworksTab
            // 
            lblNetworksTab.Font = new global::System.Drawing.Font(q.dy(-85619715), 10F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblNetworksTab.ForeColor = global::System.Drawing.Color.White;
            lblNetworksTab.Location = new global::System.Drawing.Point(47, 58);
            lblNetworksTab.Name = q.dy(-85604893);
            lblNetworksTab.Size = new global::System.Drawing.Size(85, 20);
            lblNetworksTab.TabIndex = 26;
            lblNetworksTab.Text = q.dy(-85604608);
            lblNetworksTab.Visible = false;
            lblNetworksTab.TextChanged += new global::System.EventHandler(delegate(System.Object i, System.EventArgs e)
                       {
                           if(this.currentProgram == MainDialog.ProgramState.networks)
                               this.picNetworksTabActive.Refresh();
                           else
                               this.picNetworksTabInactive.Refresh();
                       });
            // 
            // lblFilesTab
            // 
            lblFilesTab.Font = new global::System.Drawing.Font(q.dy(-85619715), 10F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblFilesTab.ForeColor = global::System.Drawing.Color.White;
            lblFilesTab.Location = new global::System.Drawing.Point(179, 58);
            lblFilesTab.Name = q.dy(-85604875);
            lblFilesTab.Size = new global::System.Drawing.Size(88, 20);
            lblFilesTab.TabIndex = 27;
            lblFilesTab.Text = q.dy(-85617210);
            lblFilesTab.Visible = false;
            lblFilesTab.TextChanged += new global::System.EventHandler(this.apaBrowse_Click);
            // 
            // lblListBorderRight
            // 
            lblListBorderRight.Anchor = (((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) | global::System.Windows.Forms.AnchorStyles.Right));
            lblListBorderRight.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(188)))), ((int)(((byte)(129)))));
            lblListBorderRight.Location = new global::System.Drawing.Point(483, 115);
            lblListBorderRight.Name = q.dy(-85603838);
            lblListBorderRight.Size = new global::System.Drawing.Size(1, 348);
            lblListBorderRight.TabIndex = 28;
            // 
            // lblAddNetwork
            // 
            lblAddNetwork.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(76)))), ((int)(((byte)(89)))));
            lblAddNetwork.Font = new global::System.Drawing.Font(q.dy(-85619715), 9F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblAddNetwork.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            lblAddNetwork.Location = new global::System.Drawing.Point(36, 89);
            lblAddNetwork.Name = q.dy(-85603799);
            lblAddNetwork.Size = new global::System.Drawing.Size(260, 20);
            lblAddNetwork.TabIndex = 26;
            lblAddNetwork.Text = q.dy(-85603783);
            lblAddNetwork.Visible = false;
            lblAddNetwork.TextChanged += new global::System.EventHandler(this.munBrowseFS_Click);
            // 
            // lblNoNetworksMessage
            // 
            lblNoNetworksMessage.Anchor = (((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) | global::System.Windows.Forms.AnchorStyles.Right));
            lblNoNetworksMessage.BackColor = global::System.Drawing.Color.White;
            lblNoNetworksMessage.Font = new global::System.Drawing.Font(q.dy(-85619715), 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblNoNetworksMessage.Location = new global::System.Drawing.Point(0, 0);
            lblNoNetworksMessage.Name = q.dy(-85603770);
            lblNoNetworksMessage.Size = new global::System.Drawing.Size(455, 85);
            lblNoNetworksMessage.TabIndex = 0;
            // 
            // lnkNoNetworksLogin
            // 
            lnkNoNetworksLogin.BackColor = global::System.Drawing.Color.White;
            lnkNoNetworksLogin.LinkColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(101)))), ((int)(((byte)(204)))));
            lnkNoNetworksLogin.Location = new global::System.Drawing.Point(40, 100);
            lnkNoNetworksLogin.Name = q.dy(-85603729);
            lnkNoNetworksLogin.Size = new global::System.Drawing.Size(392, 23);
            lnkNoNetworksLogin.TabIndex = 39;
            lnkNoNetworksLogin.TabStop = true;
            lnkNoNetworksLogin.Text = q.dy(-85603714);
            lnkNoNetworksLogin.LinkClicked += new global::System.Windows.Forms.LinkLabelLinkClickedEventHandler(delegate(global::System.Object e, global::System.Windows.Forms.LinkLabelLinkClickedEventArgs i)
                                       {
                                           if(this.currentProgram == MainDialog.ProgramState.files)
                                               BELDADEX.MiscIO.LaunchTrackingUrl(this.lang, LanguageKeys.GUIMainDialog_318_XMLFilePathStart, UserActionSource.SourceEnum.TrackingX, false, string.Empty);
                                           else
                                               BELDADEX.MiscIO.LaunchTrackingUrl(this.lang, LanguageKeys.GUIMainDialog_319_XMLFilePathStart, UserActionSource.SourceEnum.TrackingC, false, string.Empty);
                                       });
            // 
            // lblNoNetworksHeader
            // 
            lblNoNetworksHeader.Anchor = (((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) | global::System.Windows.Forms.AnchorStyles.Right));
            lblNoNetworksHeader.BackColor = global::System.Drawing.Color.White;
            lblNoNetworksHeader.Font = new global::System.Drawing.Font(q.dy(-85619715), 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblNoNetworksHeader.Location = new global::System.Drawing.Point(0, 0);
            lblNoNetworksHeader.Name = q.dy(-85603709);
            lblNoNetworksHeader.Size = new global::System.Drawing.Size(455, 20);
            lblNoNetworksHeader.TabIndex = 40;
            lblNoNetworksHeader.Text = q.dy(-85603690);
            // 
            // pnlNoNetworks
            // 
            pnlNoNetworks.BackColor = global::System.Drawing.Color.White;
            pnlNoNetworks.Controls.Add(lblNoNetworksMessage);
            pnlNoNetworks.Controls.Add(lblNoNetworksHeader);
            pnlNoNetworks.Controls.Add(picNoNetworksIcon);
            pnlNoNetworks.Controls.Add(lnkNoNetworksLogin);
            pnlNoNetworks.Enabled = false;
            pnlNoNetworks.Location = new global::System.Drawing.Point(15, 130);
            pnlNoNetworks.Name = q.dy(-85603649);
            pnlNoNetworks.Size = new global::System.Drawing.Size(455, 224);
            pnlNoNetworks.TabIndex = 41;
            pnlNoNetworks.Visible = false;
            // 
            // picNoNetworksIcon
            // 
            picNoNetworksIcon.Image = ((global::System.Drawing.Image)(resources.GetObject(q.dy(-85619532))));
            picNoNetworksIcon.Location = new global::System.Drawing.Point(0, 95);
            picNoNetworksIcon.Name = q.dy(-85619492);
            picNoNetworksIcon.Size = new global::System.Drawing.Size(34, 34);
            picNoNetworksIcon.TabIndex = 38;
            picNoNetworksIcon.TabStop = false;
            // 
            // lblLicense
            // 
            lblLicense.Anchor = (((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) | global::System.Windows.Forms.AnchorStyles.Right));
            lblLicense.BackColor = global::System.Drawing.Color.Transparent;
            lblLicense.Font = new global::System.Drawing.Font(q.dy(-85619715), 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            lblLicense.ForeColor = global::System.Drawing.Color.Black;
            lblLicense.Location = new global::System.Drawing.Point(265, 10);
            lblLicense.Name = q.dy(-85610157);
            lblLicense.Size = new global::System.Drawing.Size(220, 40);
            lblLicense.TabIndex = 42;
            lblLicense.Text = q.dy(-85603643);
            lblLicense.TextAlign = global::System.Drawing.ContentAlignment.TopRight;
            // 
            // picFilesTabActive
            // 
            this.picFilesTabActive.Cursor = global::System.Windows.Forms.Cursors.Hand;
            this.picFilesTabActive.Image = ((global::System.Drawing.Image)(resources.GetObject(q.dy(-85603606))));
            this.picFilesTabActive.Location = new global::System.Drawing.Point(141, 51);
            this.picFilesTabActive.Name = q.dy(-85603593);
            this.picFilesTabActive.Size = new global::System.Drawing.Size(130, 29);
            this.picFilesTabActive.TabIndex = 22;
            this.picFilesTabActive.TabStop = false;
            this.picFilesTabActive.Paint += new global::System.Windows.Forms.PaintEventHandler(this.FSApp_Paint);
            // 
            // picFilesTabInactive
            // 
            this.picFilesTabInactive.Cursor = global::System.Windows.Forms.Cursors.Hand;
            this.picFilesTabInactive.Image = ((global::System.Drawing.Image)(resources.GetObject(q.dy(-85603558))));
            this.picFilesTabInactive.Location = new global::System.Drawing.Point(141, 51);
            this.picFilesTabInactive.Name = q.dy(-85603527);
            this.picFilesTabInactive.Size = new global::System.Drawing.Size(130, 29);
            this.picFilesTabInactive.TabIndex = 18;
            this.picFilesTabInactive.TabStop = false;
            this.picFilesTabInactive.Click += new global::System.EventHandler(this.munStartSync_Click);
            this.picFilesTabInactive.Paint += new global::System.Windows.Forms.PaintEventHandler(delegate(global::System.Object i, global::System.Windows.Forms.PaintEventArgs e)
                       {
                           SetLabelFontStyle(this.lblFilesTab, System.Drawing.FontStyle.Regular);
                           BELDADEX.GuiUtilities.DrawLabelOnPictureBox(this, this.lblFilesTab, this.picFilesTabInactive, e.Graphics);
                           this.miAddNetwork.Enabled = false;
                       });
            // 
            // picSyncStatus
            // 
            this.picSyncStatus.Location = new global::System.Drawing.Point(0, 0);
            this.picSyncStatus.Name = q.dy(-85603506);
            this.picSyncStatus.Size = new global::System.Drawing.Size(57, 51);
            this.picSyncStatus.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picSyncStatus.TabIndex = 30;
            this.picSyncStatus.TabStop = false;
            // 
            // apy
            // 
            this.apy.Image = ((global::System.Drawing.Image)(resources.GetObject(q.dy(-85603478))));
            this.apy.Location = new global::System.Drawing.Point(0, 0);
            this.apy.Name = q.dy(-85603466);
            this.apy.Size = new global::System.Drawing.Size(56, 50);
            this.apy.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.apy.TabIndex = 34;
            this.apy.TabStop = false;
            this.apy.Visible = false;
            // 
            // apx
            // 
            this.apx.Image = ((global::System.Drawing.Image)(resources.GetObject(q.dy(-85603428))));
            this.apx.Location = new global::System.Drawing.Point(0, 0);
            this.apx.Name = q.dy(-85603400);
            this.apx.Size = new global::System.Drawing.Size(56, 50);
            this.apx.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.apx.TabIndex = 33;
            this.apx.TabStop = false;
            this.apx.Visible = false;
            // 
            // picAddNetwork
            // 
            this.picAddNetwork.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(76)))), ((int)(((byte)(89)))));
            this.picAddNetwork.Cursor = global::System.Windows.Forms.Cursors.Hand;
            this.picAddNetwork.Location = new global::System.Drawing.Point(13, 85);
            this.picAddNetwork.Name = q.dy(-85603378);
            this.picAddNetwork.Size = new global::System.Drawing.Size(300, 24);
            this.picAddNetwork.TabIndex = 31;
            this.picAddNetwork.TabStop = false;
            this.picAddNetwork.Click += new global::System.EventHandler(this.munConfigure_Click);
            this.picAddNetwork.Paint += new global::System.Windows.Forms.PaintEventHandler(delegate(global::System.Object sender, global::System.Windows.Forms.PaintEventArgs e)
                       {
                           BELDADEX.GuiUtilities.DrawLabelOnPictureBox(this, this.lblAddNetwork, this.picAddNetwork, e.Graphics);
                       });
            this.picAddNetwork.MouseDown += new global::System.Windows.Forms.MouseEventHandler(this.apaSettings_MouseDown);
            this.picAddNetwork.MouseEnter += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.lblAddNetwork.ForeColor = System.Drawing.Color.White;
                           this.picAddNetwork.Image = new Bitmap(this.GetType(), q.dy(-85599727));
                       });
            this.picAddNetwork.MouseLeave += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.lblAddNetwork.ForeColor = System.Drawing.Color.White;
                           this.picAddNetwork.Image = new Bitmap(this.GetType(), q.dy(-85602822));
                       });
            // 
            // picHeader
            // 
            this.picHeader.Location = new global::System.Drawing.Point(0, 0);
            this.picHeader.Name = q.dy(-85603362);
            this.picHeader.Size = new global::System.Drawing.Size(492, 50);
            this.picHeader.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picHeader.TabIndex = 29;
            this.picHeader.TabStop = false;
            this.picHeader.Paint += new global::System.Windows.Forms.PaintEventHandler(this.OCAppDescOnline_Paint);
            // 
            // picNetworksTabInactive
            // 
            this.picNetworksTabInactive.Cursor = global::System.Windows.Forms.Cursors.Hand;
            this.picNetworksTabInactive.Image = ((global::System.Drawing.Image)(resources.GetObject(q.dy(-85603354))));
            this.picNetworksTabInactive.Location = new global::System.Drawing.Point(8, 51);
            this.picNetworksTabInactive.Name = q.dy(-85604347);
            this.picNetworksTabInactive.Size = new global::System.Drawing.Size(130, 29);
            this.picNetworksTabInactive.TabIndex = 23;
            this.picNetworksTabInactive.TabStop = false;
            this.picNetworksTabInactive.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.detailPanel.FoldersList.Items.Clear();
                           this.SetState(MainDialog.ProgramState.networks);
                       });
            this.picNetworksTabInactive.Paint += new global::System.Windows.Forms.PaintEventHandler(this.OCAppOnline_MouseLeave);
            // 
            // picNetworksTabActive
            // 
            this.picNetworksTabActive.Cursor = global::System.Windows.Forms.Cursors.Hand;
            this.picNetworksTabActive.Image = ((global::System.Drawing.Image)(resources.GetObject(q.dy(-85604310))));
            this.picNetworksTabActive.Location = new global::System.Drawing.Point(8, 51);
            this.picNetworksTabActive.Name = q.dy(-85604297);
            this.picNetworksTabActive.Size = new global::System.Drawing.Size(130, 29);
            this.picNetworksTabActive.TabIndex = 17;
            this.picNetworksTabActive.TabStop = false;
            this.picNetworksTabActive.Paint += new global::System.Windows.Forms.PaintEventHandler(this.OCAppOnline_Paint);
            // 
            // apu
            // 
            this.apu.Anchor = (((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) | global::System.Windows.Forms.AnchorStyles.Right));
            this.apu.BackColor = global::System.Drawing.Color.Transparent;
            this.apu.Image = ((global::System.Drawing.Image)(resources.GetObject(q.dy(-85604262))));
            this.apu.Location = new global::System.Drawing.Point(8, 80);
            this.apu.Name = q.dy(-85604251);
            this.apu.Size = new global::System.Drawing.Size(476, 35);
            this.apu.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.apu.TabIndex = 15;
            this.apu.TabStop = false;
            // 
            // btnCloseDetails
            // 
            this.btnCloseDetails.Anchor = (((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right)));
            this.btnCloseDetails.ButtonType = global::BELDADEX.SNButton.IconType.BlackX;
            this.btnCloseDetails.Cursor = global::System.Windows.Forms.Cursors.Hand;
            this.btnCloseDetails.Font = new global::System.Drawing.Font(q.dy(-85619715), 9F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCloseDetails.IconPositionX = 10;
            this.btnCloseDetails.IconPositionY = 6;
            this.btnCloseDetails.IconVisible = true;
            this.btnCloseDetails.Location = new global::System.Drawing.Point(364, 10);
            this.btnCloseDetails.Name = q.dy(-85604234);
            this.btnCloseDetails.PixMoveToRight = 9;
            this.btnCloseDetails.Size = new global::System.Drawing.Size(120, 26);
            this.btnCloseDetails.TabIndex = 37;
            this.btnCloseDetails.Text = q.dy(-85604220);
            this.btnCloseDetails.Visible = false;
            this.btnCloseDetails.Click += new global::System.EventHandler(this.apaConsole_Click);
            // 
            // MainDialog
            // 
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.ClientSize = new global::System.Drawing.Size(492, 496);
            this.Controls.Add(lblLicense);
            this.Controls.Add(pnlNoNetworks);
            this.Controls.Add(this.btnCloseDetails);
            this.Controls.Add(this.lblFilesTab);
            this.Controls.Add(this.picFilesTabActive);
            this.Controls.Add(this.picFilesTabInactive);
            this.Controls.Add(this.picSyncStatus);
            this.Controls.Add(this.apy);
            this.Controls.Add(this.apx);
            this.Controls.Add(this.lblAddNetwork);
            this.Controls.Add(this.picAddNetwork);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.picHeader);
            this.Controls.Add(this.lblListBorderRight);
            this.Controls.Add(this.lblNetworksTab);
            this.Controls.Add(this.lblListBorderLeft);
            this.Controls.Add(this.lblListBorderBottom);
            this.Controls.Add(this.picNetworksTabInactive);
            this.Controls.Add(this.picNetworksTabActive);
            this.Controls.Add(this.sbStatus);
            this.Controls.Add(this.apu);
            this.Font = new global::System.Drawing.Font(q.dy(-85620048), 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject(q.dy(-85619791))));
            this.Menu = this.mainMenu;
            this.MinimumSize = new global::System.Drawing.Size(472, 496);
            this.Name = q.dy(-85604203);
            this.Text = q.dy(-85618239);
            this.Closing += new global::System.ComponentModel.CancelEventHandler(this.MainDialog_OnClosing);
            this.Load += new global::System.EventHandler(this.MainDialog_Load);
            this.KeyPress += new global::System.Windows.Forms.KeyPressEventHandler(this.MainFormClass_KeyPress);
            this.Resize += new global::System.EventHandler(delegate(global::System.Object i, global::System.EventArgs e)
                       {
                           this.RefreshTitle();
                       });
            ((global::System.ComponentModel.ISupportInitialize)(this.sbpStatus)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.sbpUploadSpeed)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.sbpDownloadSpeed)).EndInit();
            this.pnlNoNetworks.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.picNoNetworksIcon)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.picFilesTabActive)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.picFilesTabInactive)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.picSyncStatus)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apy)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apx)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.picAddNetwork)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.picHeader)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.picNetworksTabInactive)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.picNetworksTabActive)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apu)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
