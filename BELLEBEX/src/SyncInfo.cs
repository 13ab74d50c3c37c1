/*
 * Holds the program's shared sync state in one object. Its private constructor prepares folders,
 * loads the INI settings, opens the log and rebuilds the database, and it creates the OLProcessor
 * unless CalledFromSetup is set. After construction, InitUser loads the peer file, InitP2P creates
 * the P2P state and applies a proxy, and InitNetworks loads the networks and fills the GUI cache.
 * Refresh is a polling step: it rereads the INI, peer and private network files only when their
 * modification stamps change, and it runs the heavier P2P and GUI refreshes on counters.
 * ProcessOLProfiles turns the profile, store and folder XML returned by the OLProcessor into one
 * combined document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using BELVITOR;
using BELDADEX;

namespace BELLEBEX
{
  public sealed partial class SyncInfo
  {
    /// <summary>
    /// Declared volatile so that threads see the latest reference written to it.
    /// </summary>
    private static volatile SyncInfo instance;

    private static Object instanceLock = new object();

    private SyncEngine syncEngine;

    /// <summary>
    /// Set by InitUser from Peer.snx or its .bak backup. InitNetworks checks it for null, but
    /// RefreshP2PState dereferences it directly, so InitUser has to run before Refresh.
    /// </summary>
    private SNThisPeer thisPeer;

    private LanguageIO languageIO;

    private LicenseInfo licenseInfo;

    private LicenseLogic licenseLogic;

    private IniData iniData;

    /// <summary>
    /// Stays null when CalledFromSetup is set, or when creating it throws an exception that does
    /// not end the process.
    /// </summary>
    private OLProcessor.IOLProcessor olProcessor;

    /// <summary>
    /// Refresh reads its download and upload speeds at the very start of every call, before any
    /// stop check.
    /// </summary>
    private P2PProcessor.IP2PProcessor p2pProcessor;

    /// <summary>
    /// Created once by InitP2P, and a non-null value makes later InitP2P calls return at once.
    /// SetProxyServer changes nothing while it is null or not started.
    /// </summary>
    private P2PState p2pState;

    private DeleteList deleteList = new DeleteList();

    private LogIO log;

    private bool peerOfflineMessageShown;

    private bool peerAddMessageShown;

    private bool invitationTooOldMessageShown;

    private bool updateMessageShown;

    private bool importFolderMessageShown;

    private string debugCode = string.Empty;

    private bool closeRequested;

    private int countOfSpaceFiles = countOfSpaceFilesFolderDefault;

    private DateTime timeOfNetworkRessourceTest = DateTime.Now;

    private bool statusOfNetworkRessource;

    /// <summary>
    /// When false, InitNetworks stops after showSetupInfoAndLogs, which skips the duplicate-store
    /// check and the three later network checks.
    /// </summary>
    private bool checkNetworksOnInit;

    private bool isOL64bit;

    private ArrayList deletedOLNetworks;

    private ArrayList deletedP2PNetworks;

    private int refreshCounter;

    private int p2pStateCounter;

    /// <summary>
    /// Refresh runs networkSyncRefreshGUI only once refreshCounter exceeds this value. With 20, the
    /// counter climbs from 0 to 21 over 21 calls, and the 22nd call runs the refresh and resets it,
    /// unless forceRefresh cuts in sooner. p2pStateInterval works the same way, so 40 gives every
    /// 42nd call.
    /// </summary>
    private int refreshInterval = 20;

    private int p2pStateInterval = 40;

    private int cpuLoad;

    private bool syncingStopped;

    /// <summary>
    /// Starts true, so the first Refresh runs both the P2P state check and the GUI refresh whatever
    /// the counters say. Refresh clears it only at the end of a full pass.
    /// </summary>
    private bool forceRefresh = true;

    /// <summary>
    /// Checked between the stages of Refresh. Once it is set, Refresh returns before the next
    /// stage, so forceRefresh and lastRefresh are not updated for that pass.
    /// </summary>
    private bool stopRequested;

    private bool abortedByUser;

    private bool uninvitedDuringImport;

    private string osVersion = string.Empty;

    private string netVersion = string.Empty;

    private string olVersion = string.Empty;

    private string snVersion = string.Empty;

    /// <summary>
    /// When set, CheckIfOLWatchIsRunning treats OLWatch as running and never starts it.
    /// </summary>
    private bool olWatchDisabled;

    private string appDataPath = string.Empty;

    /// <summary>
    /// Built in the constructor as appDataPath plus \Config\ISN4OL.ini. RefreshIni watches this
    /// exact path.
    /// </summary>
    internal string iniFilePath = string.Empty;

    private string appPath = string.Empty;

    private string favoritesPath = string.Empty;

    /// <summary>
    /// These hold text stamps from FileIO.GetFileLastModified. RefreshIni and RefreshUser reload
    /// when the current stamp differs from the stored one. CheckPrivateNetworkFiles reloads when a
    /// stamp sorts after the stored one.
    /// </summary>
    private string iniLastModified = string.Empty;

    private string peerLastModified = string.Empty;

    private string privateFilesLastModified = string.Empty;

    /// <summary>
    /// InitNetworks sets both lists to empty ones when no registered peer exists.
    /// CheckPrivateNetworkFiles does nothing while olNetworks is null.
    /// </summary>
    private ArrayList olNetworks;

    private ArrayList fsNetworks;

    private GUICache guiCache;

    private DateTime lastRefresh;

    private bool refreshRequired;

    private bool networksChanged;

    private bool rescanInProgress;

    private ArrayList networksToRemove;

    private UnpermittedOperationQueue unpermittedOperations;

    /// <summary>
    /// One entry per Role value 0 through 6, filled by the constructor loops, so the array index
    /// equals the Role value.
    /// </summary>
    private BELDADEX.OLNetworkPermissions[] olPermissions = new BELDADEX.OLNetworkPermissions[7];

    private BELDADEX.FSNetworkPermissions[] fsPermissions = new BELDADEX.FSNetworkPermissions[7];

    private bool synchronizationPaused;

    public const string productName = "WELVAVIA";

    public const int syncFolderPathLength = 200;

    public const int countOfSpaceFilesFolderDefault = 9500;

    public const int countOfSpaceFilesFolderGroove2007 = 4500;

    public const string strMessageCreateInitialData = "CreateInitialData";

    public const string strAddFoldersResponse = "AddFoldersResponse";

    public const string strSNResponse = "SNResponse";

    public const string strRequestItem = "SNRequestItem";

    public const string appDir = "WELVAVIA";

    public const string iniFileName = "ISN4OL.ini";

    public const string SNLogExtension = ".snlog";

    public const string logExtension = ".log";

    public const string peerFileName = "Peer.snx";

    public const string publicPeerFileName = "Peer";

    public const string networkInfoFileName = "Network-Info.snx";

    public const string privateOLNetworkInfoFileName = "SyncNetworkPrivate";

    public const string privateFSNetworkInfoFileName = "FSNetworkPrivate";

    /// <summary>
    /// Matches the files CheckPrivateNetworkFiles scans; that method passes the same pattern text
    /// directly.
    /// </summary>
    public const string privateNetworkInfoFilePattern = "SyncNetworkPrivate*.xml";

    public const string translationTableName = "Translation.db";

    private static string staticText1 = string.Empty;

    private static string staticText2 = string.Empty;

    public static string LanguageCode = string.Empty;

    /// <summary>
    /// The constructor reads this once, so it has to be set before the instance is created. When
    /// true, construction skips getMachinesInformation and the OLProcessor.
    /// </summary>
    public static bool CalledFromSetup = false;

    private SyncInfo()
    {
      // Every later path in the constructor, including the INI path and the database folder, is
      // derived from this value.
      this.appDataPath = MiscIO.AppDataPath;
      try
      {
        // Windows major version below 6 uses the Favorites special folder, and 6 or above uses a
        // Links folder under the user profile. Either way a Shared Networks subfolder is appended
        // and created.
        if (Environment.OSVersion.Version.Major < 6)
          this.favoritesPath = Environment.GetFolderPath(Environment.SpecialFolder.Favorites);
        else
          this.favoritesPath = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile) + "\\Links"; // the parent of Documents on Windows; Mono's Documents is the home folder itself
        this.favoritesPath = this.favoritesPath + Path.DirectorySeparatorChar.ToString() + "Shared Networks";
        if (!Directory.Exists(this.favoritesPath))
          Directory.CreateDirectory(this.favoritesPath);
      }
      catch (Exception ex)
      {
        // The log is created only after loadIni further down, so during construction this check is
        // false and the exception is dropped. A missing favorites folder does not stop start-up.
        if (this.log != null)
          this.log.Write("SyncInfo: favorites folder: " + ex.ToString(), true);
      }
      this.appPath = MiscIO.GetAppPath(this.log);
      this.guiCache = new GUICache();
      this.deletedOLNetworks = new ArrayList();
      this.deletedP2PNetworks = new ArrayList();
      this.unpermittedOperations = new UnpermittedOperationQueue();
      // Casting each index to Role builds one permission object per role, in the same order as the
      // Role values.
      for (int i = 0; i < 7; i++)
        this.fsPermissions[i] = new BELDADEX.FSNetworkPermissions((Role)i);
      for (int i = 0; i < 7; i++)
        this.olPermissions[i] = new BELDADEX.OLNetworkPermissions((Role)i);
      try
      {
        // An empty appDataPath skips folder creation. A failed creation only shows a message box,
        // and construction goes on to the Config subfolder.
        if (!string.IsNullOrEmpty(this.appDataPath) && !Directory.Exists(this.appDataPath))
        {
          try
          {
            Directory.CreateDirectory(this.appDataPath);
          }
          catch (Exception ex)
          {
            MessageBox.Show("Unable to create folder " + this.appDataPath + ": " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
          }
        }
        // With appDataPath C:\Data this gives C:\Data\Config\ISN4OL.ini, and configFolder below
        // becomes C:\Data\Config.
        this.iniFilePath = this.appDataPath + "\\Config\\ISN4OL.ini";
        string configFolder = Directory.GetParent(this.iniFilePath).ToString();
        if (!Directory.Exists(configFolder))
        {
          try
          {
            Directory.CreateDirectory(configFolder);
          }
          catch (Exception ex)
          {
            MessageBox.Show("Unable to create folder " + this.appDataPath + ": " + ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
          }
        }
        // Has to run before the log is built, because every log parameter passed to LogIO comes
        // from iniData.
        this.loadIni();
        this.log = new LogIO(this.iniData.LogPath, "BELLEBEX", ".snlog", this.iniData.SNLogLevel, this.iniData.MaxLogSize, this.iniData.MaxFileCloneDaysArch, this.iniData.OverAllLogSize, (LogIO)null);
        try
        {
          // The flag is cleared only when the rebuild returns without throwing, so after an
          // exception it stays set.
          bool compressDatabase = this.iniData.CompressDatabaseOnNextStartup;
          DatabaseIO.RebuildSQLiteDatabase(configFolder + "\\SNData.db", this.log, compressDatabase);
          if (compressDatabase)
            this.iniData.CompressDatabaseOnNextStartup = false;
        }
        catch (Exception ex)
        {
          this.log.Write("RebuildSQLiteDatabase: " + ex.ToString(), true);
        }
        if (!CalledFromSetup)
        {
          this.getMachinesInformation();
          try
          {
            this.olProcessor = new OLProcessor.OLProcessor();
            this.log.WriteTrace("OLProcessor created", false);
          }
          catch (Exception ex)
          {
            // Only a COMException with this exact error code brings up the reinstall dialog, in
            // German when the INI language is de or de-DE. It then ends the process with exit code
            // 74 whichever button is pressed, opening the support link first on OK. Any other
            // exception only shows a message, and construction continues with olProcessor left
            // null.
            if (ex.GetType() == typeof(COMException) && ((COMException)ex).ErrorCode == -2147221164)
            {
              DialogResult result;
              if (this.IniData.Language == "de" || this.IniData.Language == "de-DE")
                result = MessageBox.Show("Component not registered: " + Application.StartupPath + "\nBitte installieren Sie das Programm neu. Weitere Informationen anzeigen?", "Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
              else
                result = MessageBox.Show("Component not registered: " + Application.StartupPath + "\nPlease reinstall the program. Show more information?", "Error", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand, MessageBoxDefaultButton.Button1, MessageBoxOptions.DefaultDesktopOnly);
              if (result == DialogResult.OK)
                MiscIO.LaunchTrackingUrl(this.languageIO, LanguageKeys.UrlReinstallSupport, UserActionSource.SourceEnum.OLProcessorRegistration, false, string.Empty);
              Environment.Exit(74);
            }
            else
            {
              MessageBox.Show("Unable to create OLProcessor: " + ex.ToString());
            }
          }
        }
        else
        {
          this.log.WriteTrace("Called from setup - OLProcessor not created", false);
        }
      }
      catch (Exception exception)
      {
        // Any exception not handled by the inner blocks leaves the constructor, so no instance is
        // produced.
        throw exception;
      }
    }

    /// <summary>
    /// Returns true only when neither Peer.snx nor its .bak copy is registered. False means
    /// thisPeer holds a registered peer. A good main file is copied over the backup, and a good
    /// backup is copied back over an unregistered main file.
    /// </summary>
    public bool InitUser()
    {
      try
      {
        bool usedBackup = false;
        string peerPath = this.iniData.ConfigPath + Path.DirectorySeparatorChar.ToString() + "Peer.snx";
        // Path.ChangeExtension turns ...\Peer.snx into ...\Peer.bak in the same folder.
        string backupPath = Path.ChangeExtension(peerPath, ".bak");
        this.log.WriteTrace("InitUser: reading " + peerPath + ".", false);
        this.thisPeer = new SNThisPeer(peerPath);
        if (!this.thisPeer.IsRegistered)
        {
          this.log.Write("InitUser: peer file not registered, reading backup", false);
          this.thisPeer = new SNThisPeer(backupPath);
          usedBackup = true;
          if (!this.thisPeer.IsRegistered)
          {
            this.log.Write("InitUser: backup peer file not registered", false);
            // thisPeer is left holding the unregistered backup object, and peerLastModified is not
            // updated. InitNetworks then installs empty network lists, and RefreshUser sees the
            // old stamp still differing, so it calls InitUser again on every Refresh.
            return true;
          }
          FileIO.CopyFile(backupPath, peerPath);
        }
        // The stamp is read after any restore from the backup, so the copy just made does not
        // count as a change in RefreshUser.
        this.peerLastModified = FileIO.GetFileLastModified(peerPath);
        if (!usedBackup)
          FileIO.CopyFile(peerPath, backupPath);
      }
      catch (Exception exception)
      {
        this.log.Write("InitUser" + exception.ToString(), true);
        throw exception;
      }
      return false;
    }

    // The engine's start and a link given as the program's argument may both call it: the second waits for the first.
    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
    public void InitP2P(bool doNotStart)
    {
      // A non-null state means an earlier call already did the whole setup, including the proxy,
      // so nothing is redone.
      if (this.p2pState != null)
        return;
      this.log.WriteTrace("InitP2P: creating P2P state", false);
      // Without license information the P2P state is built with true as its only argument, the
      // same value passed for a free license.
      if (Instance.LicenseInfo != null)
        this.p2pState = new P2PState(Instance.LicenseInfo.IsFree);
      else
        this.p2pState = new P2PState(true);
      this.log.WriteTrace("InitP2P: detecting proxy", false);
      int attempts = 0;
      try
      {
        WebProxy defaultProxy = WebProxy.GetDefaultProxy();
        if (defaultProxy.Address != null)
        {
          this.IniData.AutomaticProxyAddress = defaultProxy.Address.Host;
          this.IniData.AutomaticProxyPort = defaultProxy.Address.Port;
          this.IniData.AutomaticProxyType = defaultProxy.Address.Scheme.ToUpper();
          this.IniData.AutoProxyFound = true;
        }
        else
        {
          this.IniData.AutoProxyFound = false;
        }
      }
      catch (Exception ex)
      {
        this.IniData.AutoProxyFound = false;
        this.log.Write("InitP2P: proxy detection failed: " + ex.ToString(), true);
      }
      // Init is called before the count is checked, so a failing start gets 21 calls with 20
      // pauses of 500 ms, about 10 seconds. The loop ends as soon as Init returns true.
      for (; !this.p2pState.Init(doNotStart) && attempts < 20; attempts++)
      {
        this.log.WriteTrace("InitP2P: waiting for P2P initialization", false);
        Thread.Sleep(500);
      }
      if (attempts >= 19)
        this.log.WriteTrace("InitP2P: P2P initialization failed", false);
      else
        this.log.WriteTrace("InitP2P: P2P initialized", false);
      // A manual proxy takes precedence over a detected one, and with neither the forced-proxy
      // flag is cleared. SetProxyServer's result is ignored, so a proxy takes effect only if the
      // P2P state has started by this point.
      if (this.IniData.ManualProxy)
      {
        this.SetProxyServer(this.IniData.ManualProxyAddress, this.IniData.ManualProxyPort, this.IniData.ManualProxyType.ToUpper());
        return;
      }
      if (this.IniData.AutomaticProxy && this.IniData.AutoProxyFound)
      {
        this.SetProxyServer(this.IniData.AutomaticProxyAddress, this.IniData.AutomaticProxyPort, this.IniData.AutomaticProxyType);
        return;
      }
      this.p2pState.SetProxyServerForced(false);
    }

    /// <summary>
    /// Returns true only when the P2P state exists, is started and all five setters finish. With no
    /// state or an unstarted one nothing changes. An exception part-way through returns false after
    /// the earlier setters have already run.
    /// </summary>
    public bool SetProxyServer(string address, int port, string type)
    {
      try
      {
        if (this.p2pState != null && this.p2pState.IsStarted)
        {
          this.p2pState.SetProxyEnabled(true);
          this.p2pState.SetProxyServerForced(true);
          this.p2pState.SetProxySvrAddress(address);
          this.p2pState.SetProxySvrPort(port);
          this.p2pState.SetProxyType(type);
          return true;
        }
      }
      catch
      {
        return false;
      }
      return false;
    }

    /// <summary>
    /// With readOnly set, networks are loaded but version databases, invitations, initial data and
    /// all GUI and check steps are skipped.
    /// </summary>
    public void InitNetworks(bool readOnly)
    {
      if (this.thisPeer != null && this.thisPeer.IsRegistered)
      {
        this.log.WriteTrace("InitNetworks: loading networks", false);
        this.parseMachineSetup();
        this.log.WriteTrace("InitNetworks: networks loaded", false);
        this.addP2PNetworks();
        if (!readOnly)
        {
          // Only networks with status Normal get a version database. The lock on SyncRoot holds
          // off any other code that locks the same root while the list is walked.
          lock (this.olNetworks.SyncRoot)
          {
            foreach (OLNetwork nt in this.olNetworks)
            {
              if (nt.Status == NetworkStatus.Normal)
                this.olProcessor.CreateOLVersionDB(nt.NetworkID);
            }
          }
          this.log.WriteTrace("InitNetworks: preparing networks", false);
          this.feedInvitations();
          this.log.WriteTrace("InitNetworks: networks prepared", false);
          this.CheckInitialData();
        }
      }
      else
      {
        // Empty lists rather than null let later loops, such as the one in CheckFavorites, run
        // over no networks.
        this.olNetworks = new ArrayList();
        this.fsNetworks = new ArrayList();
      }
      if (readOnly)
        return;
      this.log.WriteTrace("InitNetworks: refreshing GUI cache", false);
      this.guiCache.Refresh(true, true);
      this.log.WriteTrace("InitNetworks: GUI cache refreshed", false);
      this.showSetupInfoAndLogs();
      // Everything below runs only when checkNetworksOnInit is set. If checkDuplicateStores
      // returns true, the process ends with exit code 4 before any of the later checks.
      if (!this.checkNetworksOnInit)
        return;
      if (this.checkNetworksOnInit && this.checkDuplicateStores())
        Environment.Exit(4);
      this.log.WriteTrace("InitNetworks: checking networks (1)", false);
      this.showNavigatorInfoAndLogsForFS();
      this.log.WriteTrace("InitNetworks: checking networks (2)", false);
      this.organizeGUICache();
      this.log.WriteTrace("InitNetworks: checking networks (3)", false);
      this.cleanUpFolderTables();
    }

    /// <summary>
    /// Creates a shortcut for each FS network whose name plus .lnk is not contained in any file
    /// path in the favorites folder. Because Contains matches substrings, an existing Old Team.lnk
    /// also counts as the link for a network named Team. Any exception is logged and stops the
    /// remaining checks.
    /// </summary>
    public void CheckFavorites()
    {
      try
      {
        if (!Directory.Exists(this.favoritesPath))
        {
          DirectoryInfo directoryInfo = Directory.CreateDirectory(this.favoritesPath);
        }
        string[] files = Directory.GetFiles(this.favoritesPath);
        List<string> stringList = new List<string>();
        stringList.AddRange(files);
        foreach (FSNetwork fsNetwork in this.FSNetworks)
        {
          string link = stringList.Find(str => str.Contains(fsNetwork.NetworkName + ".lnk"));
          if (string.IsNullOrEmpty(link))
          {
            this.CreateFavoritesLink(fsNetwork.NetworkName, fsNetwork.FileSharingPath);
          }
        }
      }
      catch (Exception ex)
      {
        this.InfoLog.Write("CheckFavorites Exception: " + ex.ToString(), true);
      }
    }

    /// <summary>
    /// Uses the Windows Script Host shell object to write linkName.lnk into the favorites folder.
    /// The shortcut points at targetPath and uses SharedNetwork.ico from the bin folder. All
    /// exceptions are swallowed, so callers get no sign of failure.
    /// </summary>
    public void CreateFavoritesLink(string linkName, string targetPath)
    {
      try
      {
        IWshRuntimeLibrary.WshShell shell = new IWshRuntimeLibrary.WshShellClass();
        IWshRuntimeLibrary.IWshShortcut shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(this.favoritesPath + "\\" + linkName + ".lnk");
        shortcut.TargetPath = targetPath;
        shortcut.Description = "Shared Networks";
        shortcut.IconLocation = this.appPath + "\\bin" + Path.DirectorySeparatorChar.ToString() + "SharedNetwork.ico";
        shortcut.Save();
      }
      catch (Exception)
      {
      }
    }

    /// <summary>
    /// Deletes the same file name that CreateFavoritesLink writes, and ignores any error.
    /// </summary>
    public void RemoveFavoritesLink(string linkName)
    {
      string path = this.favoritesPath + "\\" + linkName + ".lnk";
      try
      {
        FileIO.DeleteFileComplete(path);
      }
      catch (Exception ex)
      {
      }
    }

    /// <summary>
    /// Returns without action when started by the service, in file-sharing mode, or when
    /// OutlookInstalled is false or there is no OLProcessor. OLWatch counts as running when the
    /// OLProcessor reports it, when any OLWatch*.lock file exists in bin, or when olWatchDisabled
    /// is set. Otherwise the assembly named in the INI is started from bin, provided the file
    /// exists.
    /// </summary>
    public void CheckIfOLWatchIsRunning(bool firstStart)
    {
      if (MiscIO.startedByService)
      {
        this.log.WriteTrace("CheckIfOLWatchIsRunning: started by service", false);
        return;
      }
      if (MiscIO.IsFileSharing(this.log))
      {
        if (firstStart)
          this.log.WriteTrace("CheckIfOLWatchIsRunning: file sharing mode", false);
        return;
      }
      if (this.OutlookInstalled && this.OLProcessor != null)
      {
        bool olWatchRunning = this.OLProcessor.OLWatchRunning;
        string[] files = new string[0];
        if (Directory.Exists(this.appPath + "\\bin"))
          files = Directory.GetFiles(this.appPath + "\\bin", "OLWatch*.lock");
        if (files.Length != 0 || this.olWatchDisabled)
          olWatchRunning = true;
        if (!olWatchRunning)
        {
          string olWatchPath = this.appPath + "\\bin" + Path.DirectorySeparatorChar.ToString() + this.IniData.OLWatchAssemblyName;
          if (!File.Exists(olWatchPath))
          {
            this.log.WriteTrace("CheckIfOLWatchIsRunning: OLWatch not found: " + olWatchPath, true);
            return;
          }
          // firstStart only changes the second WriteTrace argument, and the process is started
          // either way.
          if (firstStart)
            this.log.WriteTrace("CheckIfOLWatchIsRunning: starting OLWatch", false);
          else
            this.log.WriteTrace("CheckIfOLWatchIsRunning: starting OLWatch", true);
          MiscIO.StartProcess(olWatchPath, true);
          return;
        }
        if (firstStart)
          this.log.WriteTrace("CheckIfOLWatchIsRunning: OLWatch is running", false);
      }
    }

    public void Refresh()
    {
      this.guiCache.DownloadSpeed = this.p2pProcessor.DownloadSpeed;
      this.guiCache.UploadSpeed = this.p2pProcessor.UploadSpeed;
      // Both flags are cleared before the stages run, so the check near the end sees only what
      // this pass's stages set.
      this.refreshRequired = false;
      this.networksChanged = false;

      // The stages run in a fixed order: INI, P2P events, private network files and the peer file.
      // stopRequested is checked before each one, so a stop takes effect at the next stage
      // boundary.
      if (this.stopRequested)
        return;
      this.RefreshIni();
      if (this.stopRequested)
        return;
      this.WorkP2PEvents();
      if (this.stopRequested)
        return;
      this.CheckPrivateNetworkFiles();
      if (this.stopRequested)
        return;
      this.RefreshUser();
      if (this.stopRequested)
        return;
      // With forceRefresh set, the P2P state check runs regardless of the counter and resets it to
      // 0.
      if (this.p2pStateCounter > this.p2pStateInterval || this.forceRefresh)
      {
        this.RefreshP2PState();
        this.p2pStateCounter = 0;
      }
      else
        ++this.p2pStateCounter;
      if (this.stopRequested)
        return;
      if (this.refreshCounter > this.refreshInterval || this.forceRefresh)
      {
        this.networkSyncRefreshGUI();
        this.refreshCounter = 0;
      }
      else
        ++this.refreshCounter;
      if (this.stopRequested)
        return;
      // The GUI cache is rebuilt only when a stage set one of the flags, and each flag is passed
      // through to say what to refresh.
      if (this.refreshRequired || this.networksChanged)
      {
        this.log.WriteTrace("R:" + this.refreshRequired.ToString() + "/ N:" + this.networksChanged.ToString() + ".", false);
        this.guiCache.Refresh(this.refreshRequired, this.networksChanged);
      }
      // Only networksChanged is cleared again here, so refreshRequired keeps this pass's value
      // until the next Refresh begins.
      this.networksChanged = false;
      this.lastRefresh = DateTime.Now;
      this.forceRefresh = false;
    }

    /// <summary>
    /// Only a stamp different from iniLastModified reloads the INI. The new log level and size
    /// limits are then applied to the existing log, not to a new one.
    /// </summary>
    public void RefreshIni()
    {
      string fileLastModified = FileIO.GetFileLastModified(this.iniFilePath);
      if (!(fileLastModified != this.iniLastModified))
        return;
      this.log.WriteTrace("RefreshIni: INI has changed", false);
      this.log.WriteTrace("RefreshIni: Reading INI...", false);
      this.loadIni();
      this.log.WriteTrace("RefreshIni: Setting Log Params to " + this.iniData.SNLogLevel.ToString() + " - " + this.iniData.MaxLogSize.ToString() + " - " + this.iniData.MaxFileCloneDaysArch.ToString() + " - " + this.iniData.OverAllLogSize.ToString() + ".", false);
      this.log.SetLogParams(this.iniData.SNLogLevel, this.iniData.MaxLogSize, this.iniData.MaxFileCloneDaysArch, this.iniData.OverAllLogSize);
    }

    /// <summary>
    /// Calls InitUser when Peer.snx's stamp differs from peerLastModified. InitUser stores the new
    /// stamp when it finds a registered peer, so that change causes one reload.
    /// </summary>
    public void RefreshUser()
    {
      string fileLastModified = FileIO.GetFileLastModified(this.iniData.ConfigPath + Path.DirectorySeparatorChar.ToString() + "Peer.snx");
      if (!(fileLastModified != this.peerLastModified))
        return;
      this.log.WriteTrace("RefreshUser: Peer.snx - changed !", false);
      this.log.WriteTrace("RefreshUser: Reading Peer", false);
      this.InitUser();
    }

    /// <summary>
    /// Acts only when the peer uses the integrated connection, the P2P state is not registered and
    /// no registration is in progress. After a successful re-registration it rescans all OL
    /// networks and, if license info exists, passes the license on.
    /// </summary>
    public void RefreshP2PState()
    {
      if ((!this.thisPeer.UseIntegrated || this.p2pState.IsRegistered) || this.p2pState.RegisterInProgress)
        return;
      this.log.WriteTrace("RefreshP2PState: P2P connection lost -> Reconnecting", false);
      this.p2pState.Register(this.thisPeer);
      if (!this.p2pState.IsRegistered)
        return;
      this.RescanAllOLNetworks();
      if (this.licenseInfo == null)
        return;
      this.log.WriteTrace("RefreshP2PState: Calling P2PLicenseUser", false);
      // An expiry of Always or Immer is passed as an empty string, and any other value is passed
      // as it stands.
      this.P2PLicenseUser(this.licenseInfo.LicenseKey, this.licenseInfo.ExpiresOn == "Always" || this.licenseInfo.ExpiresOn == "Immer" ? string.Empty : this.licenseInfo.ExpiresOn);
    }

    /// <summary>
    /// Reloads all networks when a private network file's stamp sorts after
    /// privateFilesLastModified, or when the file count differs from the OL network count. For
    /// example, 3 files against 2 networks triggers a reload at the first file. The break stops
    /// after one reload. With no matching files the loop body never runs, so dropping to zero files
    /// triggers nothing.
    /// </summary>
    public void CheckPrivateNetworkFiles()
    {
      if (this.olNetworks == null)
        return;

      string[] files = Directory.GetFiles(this.NetworkPrivateFilesPath, "SyncNetworkPrivate*.xml");

      foreach (string path in files)
      {
        lock (files.SyncRoot)
        {
          string fileLastModified = FileIO.GetFileLastModified(path);
          if (fileLastModified.CompareTo(this.privateFilesLastModified) >= 1 || files.Length != this.olNetworks.Count)
          {
            this.log.WriteTrace("CheckPrivateNetworkFiles: reloading networks", false);
            this.parseMachineSetup();
            this.log.WriteTrace("CheckPrivateNetworkFiles: networks reloaded", false);
            this.GUICache.Refresh(true, false);
            break;
          }
        }
      }
    }

    /// <summary>
    /// Builds a new document with a Profiles root holding one ProfileInfo per child of the returned
    /// profile XML, each filled by ProcessOLProfileStores. On error the document built so far is
    /// still returned, and if the first call fails it has no root element at all.
    /// </summary>
    public XmlDocument ProcessOLProfiles()
    {
      XmlDocument xmlDocument = new XmlDocument();
      try
      {
        string xml = this.OLProcessor.ReturnProfiles();
        XmlDocument profilesDocument = new XMLFromCPlusPlus();
        // A null XmlResolver stops the parser from fetching external resources such as DTDs while
        // loading.
        profilesDocument.XmlResolver = null;
        profilesDocument.LoadXml(xml);
        XmlElement element = xmlDocument.CreateElement("Profiles");
        xmlDocument.AppendChild(element);
        foreach (XmlNode childNode in profilesDocument.DocumentElement.ChildNodes)
        {
          // A profile node without a Name attribute makes GetNamedItem return null and throws
          // here. That ends the loop, so that profile and every later one are left out.
          string profileName = childNode.Attributes.GetNamedItem("Name").Value;
          XmlElement profileElement = xmlDocument.CreateElement("ProfileInfo");
          profileElement.SetAttribute("Name", profileName);
          this.ProcessOLProfileStores(xmlDocument, profileElement, profileName);
          element.AppendChild((XmlNode)profileElement);
        }
      }
      catch (Exception ex)
      {
        this.InfoLog.WriteTrace("ProcessOLProfiles: " + ex.ToString(), true);
      }
      return xmlDocument;
    }

    /// <summary>
    /// Adds one StoreInfo per store node under the profile element, copying Name, StoreID,
    /// IsDefault and IsArchive. It nests the folder tree through ProcessOLStoreFolders when the
    /// store's folder XML has a child under its root.
    /// </summary>
    internal void ProcessOLProfileStores(XmlDocument targetDocument, XmlElement profileElement, string profileName)
    {
      try
      {
        string xml = this.OLProcessor.ReturnProfileStores(profileName, false);
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        xmlDocument.LoadXml(xml);
        XmlNodeList xmlNodeList = xmlDocument.SelectNodes("*/*");
        foreach (XmlNode node in xmlNodeList)
        {
          XmlElement element = targetDocument.CreateElement("StoreInfo");
          string displayName = node.Attributes.GetNamedItem("Name").Value;
          string storeId = node.Attributes.GetNamedItem("StoreID").Value;
          string isDefault = node.Attributes.GetNamedItem("IsDefault").Value;
          string isArchive = node.Attributes.GetNamedItem("IsArchive").Value;
          element.SetAttribute("Name", displayName);
          element.SetAttribute("StoreID", storeId);
          element.SetAttribute("IsDefault", isDefault);
          element.SetAttribute("IsArchive", isArchive);
          string foldersXml = this.OLProcessor.ReturnStoreFolders(profileName, storeId);
          XmlDocument foldersDocument = new XMLFromCPlusPlus();
          foldersDocument.XmlResolver = null;
          foldersDocument.LoadXml(foldersXml);
          XmlNode rootFolder = foldersDocument.SelectSingleNode("*/*");
          if (rootFolder != null)
            this.ProcessOLStoreFolders(targetDocument, rootFolder, element);
          // A store is appended only after its folders are processed. An exception in any store
          // ends the loop, so earlier stores stay in the profile and later ones are dropped.
          profileElement.AppendChild(element);
        }
      }
      catch (Exception ex)
      {
        this.InfoLog.WriteTrace("ProcessOLProfileStores: " + ex.ToString(), true);
      }
    }
  }
}
