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
        /// Designer-style setup; BeginInit/SuspendLayout pairs must stay matched with
        /// EndInit/ResumeLayout at the end.
        /// </summary>
        private void InitializeComponent()
        {
            this.anx = new global::System.ComponentModel.Container();
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(MainDialog));
            this.aqh = new global::System.Windows.Forms.ImageList(this.anx);
            this.any = new global::System.Windows.Forms.MainMenu(this.anx);
            this.anz = new global::System.Windows.Forms.MenuItem();
            this.aqy = new global::System.Windows.Forms.MenuItem();
            this.aoa = new global::System.Windows.Forms.MenuItem();
            this.aob = new global::System.Windows.Forms.MenuItem();
            this.arc = new global::System.Windows.Forms.MenuItem();
            aoc = new global::System.Windows.Forms.MenuItem();
            aod = new global::System.Windows.Forms.MenuItem();
            aoe = new global::System.Windows.Forms.MenuItem();
            aof = new global::System.Windows.Forms.MenuItem();
            aog = new global::System.Windows.Forms.MenuItem();
            are = new global::System.Windows.Forms.MenuItem();
            ard = new global::System.Windows.Forms.MenuItem();
            aoh = new global::System.Windows.Forms.MenuItem();
            aoi = new global::System.Windows.Forms.MenuItem();
            aoj = new global::System.Windows.Forms.MenuItem();
            aok = new global::System.Windows.Forms.MenuItem();
            aol = new global::System.Windows.Forms.MenuItem();
            aom = new global::System.Windows.Forms.MenuItem();
            aon = new global::System.Windows.Forms.MenuItem();
            ara = new global::System.Windows.Forms.MenuItem();
            aoo = new global::System.Windows.Forms.MenuItem();
            aox = new global::System.Windows.Forms.MenuItem();
            aoy = new global::System.Windows.Forms.MenuItem();
            aoz = new global::System.Windows.Forms.MenuItem();
            apa = new global::System.Windows.Forms.MenuItem();
            apc = new global::System.Windows.Forms.MenuItem();
            apd = new global::System.Windows.Forms.MenuItem();
            apb = new global::System.Windows.Forms.MenuItem();
            aot = new global::System.Windows.Forms.MenuItem();
            aop = new global::System.Windows.Forms.MenuItem();
            aoq = new global::System.Windows.Forms.MenuItem();
            aor = new global::System.Windows.Forms.MenuItem();
            aos = new global::System.Windows.Forms.MenuItem();
            aou = new global::System.Windows.Forms.MenuItem();
            aov = new global::System.Windows.Forms.MenuItem();
            aow = new global::System.Windows.Forms.MenuItem();
            ape = new global::System.Windows.Forms.MenuItem();
            apf = new global::System.Windows.Forms.MenuItem();
            apg = new global::System.Windows.Forms.MenuItem();
            aph = new global::System.Windows.Forms.MenuItem();
            api = new global::System.Windows.Forms.MenuItem();
            apj = new global::System.Windows.Forms.MenuItem();
            apk = new global::System.Windows.Forms.MenuItem();
            apl = new global::System.Windows.Forms.MenuItem();
            apn = new global::System.Windows.Forms.MenuItem();
            apm = new global::System.Windows.Forms.MenuItem();
            apo = new global::System.Windows.Forms.MenuItem();
            app = new global::System.Windows.Forms.MenuItem();
            sbStatus = new global::System.Windows.Forms.StatusBar();
            aqr = new global::System.Windows.Forms.StatusBarPanel();
            aqs = new global::System.Windows.Forms.StatusBarPanel();
            aqt = new global::System.Windows.Forms.StatusBarPanel();
            aqj = new global::System.Windows.Forms.ToolTip(this.anx);
            aqa = new global::System.Windows.Forms.Label();
            aqd = new global::System.Windows.Forms.Label();
            aqe = new global::System.Windows.Forms.Label();
            aqb = new global::System.Windows.Forms.Label();
            aqc = new global::System.Windows.Forms.Label();
            aqf = new global::System.Windows.Forms.Label();
            aqg = new global::System.Windows.Forms.Label();
            aqk = new global::System.Windows.Forms.ContextMenu();
            aqv = new global::System.Windows.Forms.Label();
            aqq = new global::System.Windows.Forms.LinkLabel();
            aqw = new global::System.Windows.Forms.Label();
            aqx = new global::System.Windows.Forms.Panel();
            aqu = new global::System.Windows.Forms.PictureBox();
            aqz = new global::System.Drawing.Printing.PrintDocument();
            arb = new global::System.Windows.Forms.Label();
            aps = new global::System.Windows.Forms.PictureBox();
            apr = new global::System.Windows.Forms.PictureBox();
            apw = new global::System.Windows.Forms.PictureBox();
            apy = new global::System.Windows.Forms.PictureBox();
            apx = new global::System.Windows.Forms.PictureBox();
            apz = new global::System.Windows.Forms.PictureBox();
            apv = new global::System.Windows.Forms.PictureBox();
            apt = new global::System.Windows.Forms.PictureBox();
            apq = new global::System.Windows.Forms.PictureBox();
            apu = new global::System.Windows.Forms.PictureBox();
            aql = new global::BELDADEX.SNButton();
            ((global::System.ComponentModel.ISupportInitialize)(this.aqr)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.aqs)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.aqt)).BeginInit();
            this.aqx.SuspendLayout();
            ((global::System.ComponentModel.ISupportInitialize)(this.aqu)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.aps)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apr)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apw)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apy)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apx)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apz)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apv)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apt)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apq)).BeginInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apu)).BeginInit();
            this.SuspendLayout();
            // 
            // aqh
            // 
            aqh.ImageStream = ((global::System.Windows.Forms.ImageListStreamer)(resources.GetObject(q.dy(-85622227))));
            aqh.TransparentColor = global::System.Drawing.Color.Transparent;
            // The list's resource key is hidden behind q.dy and its images do not ship: blank images stand in for the
            // 18 the key names below and the network lists use.
            for (int i = 0; i < 18; i++) aqh.Images.Add(new global::System.Drawing.Bitmap(16, 16));
            aqh.Images.SetKeyName(0, string.Empty);
            aqh.Images.SetKeyName(1, string.Empty);
            aqh.Images.SetKeyName(2, string.Empty);
            aqh.Images.SetKeyName(3, string.Empty);
            aqh.Images.SetKeyName(4, string.Empty);
            aqh.Images.SetKeyName(5, string.Empty);
            aqh.Images.SetKeyName(6, string.Empty);
            aqh.Images.SetKeyName(7, string.Empty);
            aqh.Images.SetKeyName(8, string.Empty);
            aqh.Images.SetKeyName(9, string.Empty);
            aqh.Images.SetKeyName(10, string.Empty);
            aqh.Images.SetKeyName(11, string.Empty);
            aqh.Images.SetKeyName(12, string.Empty);
            aqh.Images.SetKeyName(13, string.Empty);
            aqh.Images.SetKeyName(14, q.dy(-85606209));
            aqh.Images.SetKeyName(15, q.dy(-85606180));
            aqh.Images.SetKeyName(16, q.dy(-85606150));
            aqh.Images.SetKeyName(17, q.dy(-85606119));
            // 
            // any
            // 
            any.MenuItems.AddRange(new global::System.Windows.Forms.MenuItem[] {
            anz,
            aob,
            aox,
            aop,
            ape});
            // 
            // anz
            // 
            anz.Index = 0;
            anz.MenuItems.AddRange(new global::System.Windows.Forms.MenuItem[] {
            aqy,
            aoa});
            anz.Text = q.dy(-85606086);
            anz.Select += new global::System.EventHandler(this.mlMenuItemViewDetails_Popup);
            // 
            // aqy
            // 
            aqy.Index = 0;
            aqy.Text = q.dy(-85606089);
            aqy.Click += new global::System.EventHandler(this.mlMenuItemViewDetails_Click);
            // 
            // aoa
            // 
            aoa.Index = 1;
            aoa.Text = q.dy(-85606077);
            aoa.Click += new global::System.EventHandler(delegate(global::System.Object i, global::System.EventArgs e)
                       {
                           GUIInterface.Instance.RequestClose();
                       });
            // 
            // aob
            // 
            aob.Index = 1;
            aob.MenuItems.AddRange(new global::System.Windows.Forms.MenuItem[] {
            arc,
            aoc,
            aod,
            aoe,
            aof,
            aog,
            are,
            ard,
            aoh,
            aoi,
            aoj,
            aok,
            aol,
            aom,
            aon,
            ara,
            aoo});
            aob.Text = q.dy(-85606052);
            aob.Popup += new global::System.EventHandler(this.mlContextMenu_Popup);
            // 
            // arc
            // 
            arc.Index = 0;
            arc.Text = q.dy(-85606037);
            arc.Visible = false;
            arc.Click += new global::System.EventHandler(this.OnMenuItemNoAction);
            // 
            // aoc
            // 
            aoc.Index = 1;
            aoc.Text = q.dy(-85606012);
            aoc.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.AddNetwork();
                       });
            // 
            // aod
            // 
            aod.Index = 2;
            aod.Text = q.dy(-85605977);
            aod.Visible = false;
            aod.Click += new global::System.EventHandler(this.mlMenuItemListMembers_Click);
            // 
            // aoe
            // 
            aoe.Index = 3;
            aoe.Text = q.dy(-85605949);
            aoe.Visible = false;
            aoe.Click += new global::System.EventHandler(this.mlMenuItemDownloadFile_Click);
            // 
            // aof
            // 
            aof.Index = 4;
            aof.Text = q.dy(-85605912);
            aof.Visible = false;
            aof.Click += new global::System.EventHandler(this.mlMenuItemMarkAsRead_Click);
            // 
            // aog
            // 
            aog.Index = 5;
            aog.Text = q.dy(-85605891);
            aog.Visible = false;
            aog.Click += new global::System.EventHandler(this.mlMenuItemMarkAsUnRead_Click);
            // 
            // are
            // 
            are.Index = 6;
            are.Text = q.dy(-85618011);
            // 
            // ard
            // 
            ard.Index = 7;
            ard.Text = q.dy(-85604864);
            ard.Visible = false;
            ard.Click += new global::System.EventHandler(this.OnMenuItemNoAction);
            // 
            // aoh
            // 
            aoh.Index = 8;
            aoh.Text = q.dy(-85604804);
            aoh.Visible = false;
            aoh.Click += new global::System.EventHandler(this.mlMenuItemOpen_Click);
            // 
            // aoi
            // 
            aoi.Index = 9;
            aoi.Text = q.dy(-85604772);
            aoi.Visible = false;
            aoi.Click += new global::System.EventHandler(this.InviteMembers_Click);
            // 
            // aoj
            // 
            aoj.Index = 10;
            aoj.Text = q.dy(-85604753);
            aoj.Visible = false;
            aoj.Click += new global::System.EventHandler(this.UninviteMember_Click);
            // 
            // aok
            // 
            aok.Index = 11;
            aok.Text = q.dy(-85618011);
            aok.Visible = false;
            // 
            // aol
            // 
            aol.Index = 12;
            aol.Text = q.dy(-85604749);
            aol.Visible = false;
            aol.Click += new global::System.EventHandler(this.mlMenuItemAddFolder_Click);
            // 
            // aom
            // 
            aom.Index = 13;
            aom.Text = q.dy(-85604710);
            aom.Visible = false;
            aom.Click += new global::System.EventHandler(this.mlMenuItemRemoveFolder_Click);
            // 
            // aon
            // 
            aon.Index = 14;
            aon.Text = q.dy(-85618011);
            aon.Visible = false;
            // 
            // ara
            // 
            ara.Index = 15;
            ara.Text = q.dy(-85604675);
            ara.Visible = false;
            ara.Click += new global::System.EventHandler(this.mlMenuItemNetworkShare_Click);
            // 
            // aoo
            // 
            aoo.Index = 16;
            aoo.Text = q.dy(-85604649);
            aoo.Visible = false;
            aoo.Click += new global::System.EventHandler(this.mlMenuItemAssignRole_Click);
            // 
            // aox
            // 
            aox.Index = 2;
            aox.MenuItems.AddRange(new global::System.Windows.Forms.MenuItem[] {
            aoy,
            aoz,
            apa,
            apc,
            apd,
            apb,
            aot});
            aox.Text = q.dy(-85604617);
            // 
            // aoy
            // 
            aoy.Index = 0;
            aoy.Text = q.dy(-85604608);
            aoy.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.aqp.FoldersList.Items.Clear();
                           this.SetState(MainDialog.ProgramState.networks);
                           if(this.arv)
                               this.OnReset();
                       });
            // 
            // aoz
            // 
            aoz.Index = 1;
            aoz.Text = q.dy(-85617210);
            aoz.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.aqp.PeersList.Items.Clear();
                           this.SetState(MainDialog.ProgramState.files);
                           if(this.arv)
                               this.OnReset();
                       });
            // 
            // apa
            // 
            apa.Index = 2;
            apa.Text = q.dy(-85618011);
            // 
            // apc
            // 
            apc.Index = 3;
            apc.Shortcut = global::System.Windows.Forms.Shortcut.AltF4;
            apc.Text = q.dy(-85604580);
            apc.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.Close();
                       });
            // 
            // apd
            // 
            apd.Index = 4;
            apd.Text = q.dy(-85604571);
            apd.Click += new global::System.EventHandler(this.mlMenuItemOpenNetworksFolder_Click);
            // 
            // apb
            // 
            apb.Index = 5;
            apb.Text = q.dy(-85618011);
            // 
            // aot
            // 
            aot.Index = 6;
            aot.Text = q.dy(-85604533);
            aot.Click += new global::System.EventHandler(this.mlMenuItemQuit_Click);
            // 
            // aop
            // 
            aop.Index = 3;
            aop.MenuItems.AddRange(new global::System.Windows.Forms.MenuItem[] {
            aoq,
            aor,
            aos,
            aou,
            aov,
            aow});
            aop.Text = q.dy(-85604527);
            // 
            // aoq
            // 
            aoq.Index = 0;
            aoq.Text = q.dy(-85604507);
            // 
            // aor
            // 
            aor.Index = 1;
            aor.Text = q.dy(-85618011);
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
            // aou
            // 
            aou.Index = 3;
            aou.Text = q.dy(-85604479);
            aou.Click += new global::System.EventHandler(this.mlMenuItemOptions_Click);
            // 
            // aov
            // 
            aov.Index = 4;
            aov.Shortcut = global::System.Windows.Forms.Shortcut.CtrlD;
            aov.ShowShortcut = false;
            aov.Text = q.dy(-85604449);
            aov.Visible = false;
            aov.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           GUIInterface.Instance.RequestDiagnosticsDialog();
                       });
            // 
            // aow
            // 
            aow.Index = 5;
            aow.Shortcut = global::System.Windows.Forms.Shortcut.CtrlShiftD;
            aow.Text = q.dy(-85604419);
            aow.Visible = false;
            aow.Click += new global::System.EventHandler(this.munMailDiagnostic_Click);
            // 
            // ape
            // 
            ape.Index = 4;
            ape.MenuItems.AddRange(new global::System.Windows.Forms.MenuItem[] {
            apf,
            apg,
            aph,
            api,
            apj,
            apk,
            apl,
            apn,
            apm,
            apo,
            app});
            ape.Text = q.dy(-85604410);
            // 
            // apf
            // 
            apf.Index = 0;
            apf.Shortcut = global::System.Windows.Forms.Shortcut.F1;
            apf.Text = q.dy(-85604410);
            apf.Click += new global::System.EventHandler(this.mlMenuItemHelp_Click);
            // 
            // apg
            // 
            apg.Index = 1;
            apg.Text = q.dy(-85618011);
            // 
            // aph
            // 
            aph.Index = 2;
            aph.Text = q.dy(-85604397);
            aph.Click += new global::System.EventHandler(this.mlMenuItemMyAccount_Click);
            // 
            // api
            // 
            api.Index = 3;
            api.Text = q.dy(-85604383);
            api.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           GUIInterface.Instance.CheckLicense();
                           if(GUIInterface.Instance.License.IsExceeded)
                               this.ShowLicenseDialog(LicenseDialogType.LicenseExceeded, GUIInterface.Instance.License.LicenseExceededReason);
                           else
                               this.ShowLicenseDialog(LicenseDialogType.LicenseInformation, q.dy(-85602435));
                       });
            // 
            // apj
            // 
            apj.Index = 4;
            apj.Text = q.dy(-85605365);
            apj.Click += new global::System.EventHandler(this.mlMenuItemUnReadFileFolders_Click);
            // 
            // apk
            // 
            apk.Index = 5;
            apk.Shortcut = global::System.Windows.Forms.Shortcut.CtrlR;
            apk.Text = q.dy(-85605360);
            apk.Click += new global::System.EventHandler(this.mlMenuItemCheckForUpdates_Click);
            // 
            // apl
            // 
            apl.Index = 6;
            apl.Text = q.dy(-85605320);
            apl.Click += new global::System.EventHandler(this.mlMenuItemBuy_Click);
            // 
            // apn
            // 
            apn.Index = 7;
            apn.Text = q.dy(-85605273);
            apn.Click += new global::System.EventHandler(this.mlMenuItemFeedback_Click);
            // 
            // apm
            // 
            apm.Index = 8;
            apm.Text = q.dy(-85605233);
            apm.Visible = false;
            apm.Click += new global::System.EventHandler(this.mlMenuItemSendLog_Click);
            // 
            // apo
            // 
            apo.Index = 9;
            apo.Text = q.dy(-85618011);
            // 
            // app
            // 
            app.Index = 10;
            app.Text = q.dy(-85605217);
            app.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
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
            aqr,
            aqs,
            aqt});
            this.sbStatus.ShowPanels = true;
            this.sbStatus.Size = new global::System.Drawing.Size(492, 22);
            this.sbStatus.TabIndex = 0;
            this.sbStatus.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.ark.ShowSyncStatus();
                       });
            // 
            // aqr
            // 
            aqr.AutoSize = global::System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            aqr.BorderStyle = global::System.Windows.Forms.StatusBarPanelBorderStyle.None;
            aqr.MinWidth = 60;
            aqr.Name = q.dy(-85605173);
            aqr.Text = q.dy(-85605166);
            aqr.ToolTipText = q.dy(-85605137);
            aqr.Width = 275;
            // 
            // aqs
            // 
            aqs.BorderStyle = global::System.Windows.Forms.StatusBarPanelBorderStyle.None;
            aqs.Icon = ((global::System.Drawing.Icon)(resources.GetObject(q.dy(-85605132))));
            aqs.MinWidth = 60;
            aqs.Name = q.dy(-85605100);
            aqs.ToolTipText = q.dy(-85605071);
            // 
            // aqt
            // 
            aqt.BorderStyle = global::System.Windows.Forms.StatusBarPanelBorderStyle.None;
            aqt.Icon = ((global::System.Drawing.Icon)(resources.GetObject(q.dy(-85605030))));
            aqt.MinWidth = 60;
            aqt.Name = q.dy(-85604996);
            aqt.ToolTipText = q.dy(-85604965);
            // 
            // aqa
            // 
            aqa.BackColor = global::System.Drawing.Color.Transparent;
            aqa.Font = new global::System.Drawing.Font(q.dy(-85619715), 9.75F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            aqa.ForeColor = global::System.Drawing.Color.Black;
            aqa.Location = new global::System.Drawing.Point(57, 10);
            aqa.Name = q.dy(-85616903);
            aqa.Size = new global::System.Drawing.Size(260, 20);
            aqa.TabIndex = 0;
            aqa.Text = q.dy(-85604954);
            aqa.Visible = false;
            aqa.TextChanged += new global::System.EventHandler(this.munBrowseOnline_Click);
            // 
            // aqd
            // 
            aqd.Anchor = (((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left) | global::System.Windows.Forms.AnchorStyles.Right));
            aqd.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(188)))), ((int)(((byte)(129)))));
            aqd.Location = new global::System.Drawing.Point(8, 463);
            aqd.Name = q.dy(-85604919);
            aqd.Size = new global::System.Drawing.Size(476, 1);
            aqd.TabIndex = 24;
            // 
            // aqe
            // 
            aqe.Anchor = (((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) | global::System.Windows.Forms.AnchorStyles.Left));
            aqe.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(188)))), ((int)(((byte)(129)))));
            aqe.Location = new global::System.Drawing.Point(8, 115);
            aqe.Name = q.dy(-85604897);
            aqe.Size = new global::System.Drawing.Size(1, 348);
            aqe.TabIndex = 25;
            // 
            // aqb
            // 
            aqb.Font = new global::System.Drawing.Font(q.dy(-85619715), 10F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            aqb.ForeColor = global::System.Drawing.Color.White;
            aqb.Location = new global::System.Drawing.Point(47, 58);
            aqb.Name = q.dy(-85604893);
            aqb.Size = new global::System.Drawing.Size(85, 20);
            aqb.TabIndex = 26;
            aqb.Text = q.dy(-85604608);
            aqb.Visible = false;
            aqb.TextChanged += new global::System.EventHandler(delegate(System.Object i, System.EventArgs e)
                       {
                           if(this.currentProgram == MainDialog.ProgramState.networks)
                               this.apq.Refresh();
                           else
                               this.apt.Refresh();
                       });
            // 
            // aqc
            // 
            aqc.Font = new global::System.Drawing.Font(q.dy(-85619715), 10F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            aqc.ForeColor = global::System.Drawing.Color.White;
            aqc.Location = new global::System.Drawing.Point(179, 58);
            aqc.Name = q.dy(-85604875);
            aqc.Size = new global::System.Drawing.Size(88, 20);
            aqc.TabIndex = 27;
            aqc.Text = q.dy(-85617210);
            aqc.Visible = false;
            aqc.TextChanged += new global::System.EventHandler(this.apaBrowse_Click);
            // 
            // aqf
            // 
            aqf.Anchor = (((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Bottom) | global::System.Windows.Forms.AnchorStyles.Right));
            aqf.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(171)))), ((int)(((byte)(188)))), ((int)(((byte)(129)))));
            aqf.Location = new global::System.Drawing.Point(483, 115);
            aqf.Name = q.dy(-85603838);
            aqf.Size = new global::System.Drawing.Size(1, 348);
            aqf.TabIndex = 28;
            // 
            // aqg
            // 
            aqg.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(76)))), ((int)(((byte)(89)))));
            aqg.Font = new global::System.Drawing.Font(q.dy(-85619715), 9F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            aqg.ForeColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            aqg.Location = new global::System.Drawing.Point(36, 89);
            aqg.Name = q.dy(-85603799);
            aqg.Size = new global::System.Drawing.Size(260, 20);
            aqg.TabIndex = 26;
            aqg.Text = q.dy(-85603783);
            aqg.Visible = false;
            aqg.TextChanged += new global::System.EventHandler(this.munBrowseFS_Click);
            // 
            // aqv
            // 
            aqv.Anchor = (((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) | global::System.Windows.Forms.AnchorStyles.Right));
            aqv.BackColor = global::System.Drawing.Color.White;
            aqv.Font = new global::System.Drawing.Font(q.dy(-85619715), 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            aqv.Location = new global::System.Drawing.Point(0, 0);
            aqv.Name = q.dy(-85603770);
            aqv.Size = new global::System.Drawing.Size(455, 85);
            aqv.TabIndex = 0;
            // 
            // aqq
            // 
            aqq.BackColor = global::System.Drawing.Color.White;
            aqq.LinkColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(50)))), ((int)(((byte)(101)))), ((int)(((byte)(204)))));
            aqq.Location = new global::System.Drawing.Point(40, 100);
            aqq.Name = q.dy(-85603729);
            aqq.Size = new global::System.Drawing.Size(392, 23);
            aqq.TabIndex = 39;
            aqq.TabStop = true;
            aqq.Text = q.dy(-85603714);
            aqq.LinkClicked += new global::System.Windows.Forms.LinkLabelLinkClickedEventHandler(delegate(global::System.Object e, global::System.Windows.Forms.LinkLabelLinkClickedEventArgs i)
                                       {
                                           if(this.currentProgram == MainDialog.ProgramState.files)
                                               BELDADEX.MiscIO.LaunchTrackingUrl(this.arn, LanguageKeys.GUIMainDialog_318_XMLFilePathStart, UserActionSource.SourceEnum.TrackingX, false, string.Empty);
                                           else
                                               BELDADEX.MiscIO.LaunchTrackingUrl(this.arn, LanguageKeys.GUIMainDialog_319_XMLFilePathStart, UserActionSource.SourceEnum.TrackingC, false, string.Empty);
                                       });
            // 
            // aqw
            // 
            aqw.Anchor = (((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) | global::System.Windows.Forms.AnchorStyles.Right));
            aqw.BackColor = global::System.Drawing.Color.White;
            aqw.Font = new global::System.Drawing.Font(q.dy(-85619715), 8.25F, global::System.Drawing.FontStyle.Bold, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            aqw.Location = new global::System.Drawing.Point(0, 0);
            aqw.Name = q.dy(-85603709);
            aqw.Size = new global::System.Drawing.Size(455, 20);
            aqw.TabIndex = 40;
            aqw.Text = q.dy(-85603690);
            // 
            // aqx
            // 
            aqx.BackColor = global::System.Drawing.Color.White;
            aqx.Controls.Add(aqv);
            aqx.Controls.Add(aqw);
            aqx.Controls.Add(aqu);
            aqx.Controls.Add(aqq);
            aqx.Enabled = false;
            aqx.Location = new global::System.Drawing.Point(15, 130);
            aqx.Name = q.dy(-85603649);
            aqx.Size = new global::System.Drawing.Size(455, 224);
            aqx.TabIndex = 41;
            aqx.Visible = false;
            // 
            // aqu
            // 
            aqu.Image = ((global::System.Drawing.Image)(resources.GetObject(q.dy(-85619532))));
            aqu.Location = new global::System.Drawing.Point(0, 95);
            aqu.Name = q.dy(-85619492);
            aqu.Size = new global::System.Drawing.Size(34, 34);
            aqu.TabIndex = 38;
            aqu.TabStop = false;
            // 
            // arb
            // 
            arb.Anchor = (((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) | global::System.Windows.Forms.AnchorStyles.Right));
            arb.BackColor = global::System.Drawing.Color.Transparent;
            arb.Font = new global::System.Drawing.Font(q.dy(-85619715), 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            arb.ForeColor = global::System.Drawing.Color.Black;
            arb.Location = new global::System.Drawing.Point(265, 10);
            arb.Name = q.dy(-85610157);
            arb.Size = new global::System.Drawing.Size(220, 40);
            arb.TabIndex = 42;
            arb.Text = q.dy(-85603643);
            arb.TextAlign = global::System.Drawing.ContentAlignment.TopRight;
            // 
            // aps
            // 
            this.aps.Cursor = global::System.Windows.Forms.Cursors.Hand;
            this.aps.Image = ((global::System.Drawing.Image)(resources.GetObject(q.dy(-85603606))));
            this.aps.Location = new global::System.Drawing.Point(141, 51);
            this.aps.Name = q.dy(-85603593);
            this.aps.Size = new global::System.Drawing.Size(130, 29);
            this.aps.TabIndex = 22;
            this.aps.TabStop = false;
            this.aps.Paint += new global::System.Windows.Forms.PaintEventHandler(this.FSApp_Paint);
            // 
            // apr
            // 
            this.apr.Cursor = global::System.Windows.Forms.Cursors.Hand;
            this.apr.Image = ((global::System.Drawing.Image)(resources.GetObject(q.dy(-85603558))));
            this.apr.Location = new global::System.Drawing.Point(141, 51);
            this.apr.Name = q.dy(-85603527);
            this.apr.Size = new global::System.Drawing.Size(130, 29);
            this.apr.TabIndex = 18;
            this.apr.TabStop = false;
            this.apr.Click += new global::System.EventHandler(this.munStartSync_Click);
            this.apr.Paint += new global::System.Windows.Forms.PaintEventHandler(delegate(global::System.Object i, global::System.Windows.Forms.PaintEventArgs e)
                       {
                           SetLabelFontStyle(this.aqc, System.Drawing.FontStyle.Regular);
                           BELDADEX.GuiUtilities.DrawLabelOnPictureBox(this, this.aqc, this.apr, e.Graphics);
                           this.aoc.Enabled = false;
                       });
            // 
            // apw
            // 
            this.apw.Location = new global::System.Drawing.Point(0, 0);
            this.apw.Name = q.dy(-85603506);
            this.apw.Size = new global::System.Drawing.Size(57, 51);
            this.apw.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.apw.TabIndex = 30;
            this.apw.TabStop = false;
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
            // apz
            // 
            this.apz.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(66)))), ((int)(((byte)(76)))), ((int)(((byte)(89)))));
            this.apz.Cursor = global::System.Windows.Forms.Cursors.Hand;
            this.apz.Location = new global::System.Drawing.Point(13, 85);
            this.apz.Name = q.dy(-85603378);
            this.apz.Size = new global::System.Drawing.Size(300, 24);
            this.apz.TabIndex = 31;
            this.apz.TabStop = false;
            this.apz.Click += new global::System.EventHandler(this.munConfigure_Click);
            this.apz.Paint += new global::System.Windows.Forms.PaintEventHandler(delegate(global::System.Object sender, global::System.Windows.Forms.PaintEventArgs e)
                       {
                           BELDADEX.GuiUtilities.DrawLabelOnPictureBox(this, this.aqg, this.apz, e.Graphics);
                       });
            this.apz.MouseDown += new global::System.Windows.Forms.MouseEventHandler(this.apaSettings_MouseDown);
            this.apz.MouseEnter += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.aqg.ForeColor = System.Drawing.Color.White;
                           this.apz.Image = new Bitmap(this.GetType(), q.dy(-85599727));
                       });
            this.apz.MouseLeave += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.aqg.ForeColor = System.Drawing.Color.White;
                           this.apz.Image = new Bitmap(this.GetType(), q.dy(-85602822));
                       });
            // 
            // apv
            // 
            this.apv.Location = new global::System.Drawing.Point(0, 0);
            this.apv.Name = q.dy(-85603362);
            this.apv.Size = new global::System.Drawing.Size(492, 50);
            this.apv.SizeMode = global::System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.apv.TabIndex = 29;
            this.apv.TabStop = false;
            this.apv.Paint += new global::System.Windows.Forms.PaintEventHandler(this.OCAppDescOnline_Paint);
            // 
            // apt
            // 
            this.apt.Cursor = global::System.Windows.Forms.Cursors.Hand;
            this.apt.Image = ((global::System.Drawing.Image)(resources.GetObject(q.dy(-85603354))));
            this.apt.Location = new global::System.Drawing.Point(8, 51);
            this.apt.Name = q.dy(-85604347);
            this.apt.Size = new global::System.Drawing.Size(130, 29);
            this.apt.TabIndex = 23;
            this.apt.TabStop = false;
            this.apt.Click += new global::System.EventHandler(delegate(global::System.Object e, global::System.EventArgs i)
                       {
                           this.aqp.FoldersList.Items.Clear();
                           this.SetState(MainDialog.ProgramState.networks);
                       });
            this.apt.Paint += new global::System.Windows.Forms.PaintEventHandler(this.OCAppOnline_MouseLeave);
            // 
            // apq
            // 
            this.apq.Cursor = global::System.Windows.Forms.Cursors.Hand;
            this.apq.Image = ((global::System.Drawing.Image)(resources.GetObject(q.dy(-85604310))));
            this.apq.Location = new global::System.Drawing.Point(8, 51);
            this.apq.Name = q.dy(-85604297);
            this.apq.Size = new global::System.Drawing.Size(130, 29);
            this.apq.TabIndex = 17;
            this.apq.TabStop = false;
            this.apq.Paint += new global::System.Windows.Forms.PaintEventHandler(this.OCAppOnline_Paint);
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
            // aql
            // 
            this.aql.Anchor = (((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right)));
            this.aql.ButtonType = global::BELDADEX.SNButton.IconType.BlackX;
            this.aql.Cursor = global::System.Windows.Forms.Cursors.Hand;
            this.aql.Font = new global::System.Drawing.Font(q.dy(-85619715), 9F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.aql.IconPositionX = 10;
            this.aql.IconPositionY = 6;
            this.aql.IconVisible = true;
            this.aql.Location = new global::System.Drawing.Point(364, 10);
            this.aql.Name = q.dy(-85604234);
            this.aql.PixMoveToRight = 9;
            this.aql.Size = new global::System.Drawing.Size(120, 26);
            this.aql.TabIndex = 37;
            this.aql.Text = q.dy(-85604220);
            this.aql.Visible = false;
            this.aql.Click += new global::System.EventHandler(this.apaConsole_Click);
            // 
            // MainDialog
            // 
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Inherit;
            this.BackColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(242)))), ((int)(((byte)(242)))));
            this.ClientSize = new global::System.Drawing.Size(492, 496);
            this.Controls.Add(arb);
            this.Controls.Add(aqx);
            this.Controls.Add(this.aql);
            this.Controls.Add(this.aqc);
            this.Controls.Add(this.aps);
            this.Controls.Add(this.apr);
            this.Controls.Add(this.apw);
            this.Controls.Add(this.apy);
            this.Controls.Add(this.apx);
            this.Controls.Add(this.aqg);
            this.Controls.Add(this.apz);
            this.Controls.Add(this.aqa);
            this.Controls.Add(this.apv);
            this.Controls.Add(this.aqf);
            this.Controls.Add(this.aqb);
            this.Controls.Add(this.aqe);
            this.Controls.Add(this.aqd);
            this.Controls.Add(this.apt);
            this.Controls.Add(this.apq);
            this.Controls.Add(this.sbStatus);
            this.Controls.Add(this.apu);
            this.Font = new global::System.Drawing.Font(q.dy(-85620048), 9.75F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject(q.dy(-85619791))));
            this.Menu = this.any;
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
            ((global::System.ComponentModel.ISupportInitialize)(this.aqr)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.aqs)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.aqt)).EndInit();
            this.aqx.ResumeLayout(false);
            ((global::System.ComponentModel.ISupportInitialize)(this.aqu)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.aps)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apr)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apw)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apy)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apx)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apz)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apv)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apt)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apq)).EndInit();
            ((global::System.ComponentModel.ISupportInitialize)(this.apu)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
