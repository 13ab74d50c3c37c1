using System;
using System.IO;
using System.Text;
using BELVITOR;

namespace BELLEBEX
{
    /// <summary>
    /// Provides high-level management, reading and writing of application settings stored in a .ini file.
    /// </summary>
    public class IniData
    {
        #region Properties
        /// <summary>
        /// The name of the INI file
        /// </summary>
        public string IniFileName
        {get{return qo;}}
        /// <summary>
        /// The watch.dll assembly name
        /// </summary>
        public string OLWatchAssemblyName
        {get{return "OLWatch";}}
        /// <summary>
        /// Path to /config folder
        /// </summary>
        public string ConfigPath
        {get{return qt;}}
        /// <summary>
        /// Path to /translation folder
        /// </summary>
        public string TranslationPath
        {get{return qu;}}
        /// <summary>
        /// Path to /legitimation folder
        /// </summary>
        public string LegitimationPath
        {get{return qv;}}
        /// <summary>
        /// Path to /notification folder
        /// </summary>
        public string NotificationPath
        {get{return qw;}}
        /// <summary>
        /// Path to /temporary folder
        /// </summary>
        public string TempPath
        {get{return qx;}}
        /// <summary>
        /// Path to /logs folder
        /// </summary>
        public string LogPath
        {get{return qy;}}
        /// <summary>
        /// Path to /testfiles folder
        /// </summary>
        public string TestPath
        {get{return qz;}}
        /// <summary>
        /// Path to /room folder
        /// </summary>
        public string FileSharingPath
        {
            get{return ra;}
            set
            {
                ra = value;
                // Every setter assigns the field and then writes the key straight away, so each
                // change hits the file immediately and setting a value twice writes twice.
                tp.IniWriteValue("Folders","FileSharingPath",ra);
            }
        }
        /// <summary>
        /// Path to the version database folder
        /// </summary>
        public string VersionDBPath
        {get{return rb;}}
        /// <summary>
        /// Delay for removing requests
        /// </summary>
        public int DelayRemoveRequests
        {get{return rc;}}
        /// <summary>
        /// Delay for removing responses
        /// </summary>
        public int DelayRemoveResponses
        {get{return rd;}}
        /// <summary>
        /// Last time the trial screen was displayed
        /// </summary>
        public long LastDateTrialScreenDisplayed
        {
            get{return sq;}
            set
            {
                // Stored as the decimal text of the long. ReadIniFile parses it with
                // Convert.ToInt64 and falls back to 0.
                sq=value; tp.IniWriteValue("Folders","LastDateTrialScreenDisplayed",Convert.ToString(sq));
            }
        }
        /// <summary>
        /// Check to send report statistics
        /// </summary>
        public bool ReportStats
        {get{return ss;} set{ss=value;tp.IniWriteValue("Preferences","ReportStats",Convert.ToString(ss));}
        }
        /// <summary>
        /// Balloon Tips enabled/disabled flag
        /// </summary>
        public bool BalloonTipsEnabled
        {
            get{ return sr; } 
            set
            {
                // Convert.ToString on a bool gives "True" or "False", which Convert.ToBoolean
                // reads back.
                sr=value;tp.IniWriteValue("Preferences","BalloonTipsEnabled",Convert.ToString(sr));
            }

        }
        #region Losversion related
        /// <summary>
        /// LOS log level
        /// </summary>
        public int SNLogLevel
        {
            get{return re;}
            // This key lives in the Folders section, not in an OSLog section.
            set {re=value;tp.IniWriteValue("Folders","SNLogLevel",Convert.ToString(re));}
        }
        /// <summary>
        /// Max LOS Log size
        /// </summary>
        public int MaxLogSize
        {get{return rg;}
            set {rg=value;tp.IniWriteValue("Folders","MaxLogSize",Convert.ToString(rg));}}
        /// <summary>
        /// Number of days between clone folder switch
        /// </summary>
        public int MaxFileCloneDaysArch
        {get{return rh;}
            set{rh=value;tp.IniWriteValue("Folders","MaxFileCloneDaysArch",Convert.ToString(rh));}}
        /// <summary>
        /// Overall LOS log size
        /// </summary>
        public int OverAllLogSize
        {get{return ri;}
            set {ri=value;tp.IniWriteValue("Folders","OverAllLogSize",Convert.ToString(ri));}}
        /// <summary>
        /// Customizable settings of LOS Network interfaces
        /// </summary>
        public string NetworkInterfaceSettings
        {get{return sv;}
            set{sv=value;tp.IniWriteValue("Preferences","NetworkInterfaceSettings",sv);}}
        /// <summary>
        /// Level of exchange support
        /// </summary>
        public int ExchangeSupport
        {
            // Read-only here. ReadIniFile keeps it at 1 or above.
            get{ return rj;}
        }
        #endregion
        /// <summary>
        /// Current language string
        /// </summary>
        public string Language
        {
            get{return rk;}
            set
            {
                // The text is stored as given. No check is made against the names chosen in
                // CreateIniFileWithDefaults.
                rk = value; tp.IniWriteValue("Preferences","Language",rk);
            }
        }
        /// <summary>
        /// OSLog log level
        /// </summary>
        public int OSLogLevel
        {
            get {return rl;}
            // OSLogLevel and OWLogLevel share the key name LogLevel and are kept apart only by
            // their section.
            set{rl=value;tp.IniWriteValue("OSLog","LogLevel",Convert.ToString(rl));}
        }
        /// <summary>
        /// OWLog log level
        /// </summary>
        public int OWLogLevel
        {get{return rm;}
            set{rm=value;tp.IniWriteValue("OWLog","LogLevel",Convert.ToString(rm));}
        }
        /// <summary>
        /// Path to OSLog.txt file
        /// </summary>
        public string OSLogFile
        {get{return rq;}}
        /// <summary>
        /// Path to OWLog.txt file
        /// </summary>
        public string OWLogFile
        {get{return rr;}}
        /// <summary>
        /// The level of compression
        /// </summary>
        public int CompressLevel
        {get{return ru;}}
        /// <summary>
        /// CheckPrivate flag
        /// </summary>
        public bool CheckPrivate
        {
            get{return rv;}
        }
        /// <summary>
        /// Popup for error messages
        /// </summary>
        public bool MessageErrors
        {
            get{ return rw; }
            set{  rw=value; tp.IniWriteValue("Preferences","MessageErrors",Convert.ToString(rw));}        
        }
        /// <summary>
        /// StartWithWindows flag
        /// </summary>
        public bool StartWithWindows
        {
            get{ return ry;}
            set
            { ry=value; tp.IniWriteValue("Preferences","StartWithWindows",Convert.ToString(ry));}
        }
        /// <summary>
        /// AllowRemovableDrives
        /// </summary>
        public bool AllowRemovableDrives
        {
            get{ return rz; } 
            set
            {
                rz=value;tp.IniWriteValue("Preferences","AllowRemovableDrives",Convert.ToString(rz));
            }
        }     
        /// <summary>
        /// SearchForUpdate
        /// </summary>
        public bool SearchForUpdate
        {
            get{ return rx; }
            set
            {
                rx=value;tp.IniWriteValue("Preferences","SearchForUpdate",Convert.ToString(rx));
            }
        }
        /// <summary>
        /// ConfirmAddedSubfoldersAutomatically
        /// </summary>
        public bool ConfirmAddedSubfoldersAutomatically
        {
            get{ return sd; }
            set
            {
                sd=value;tp.IniWriteValue("Preferences","ConfirmAddedSubfoldersAutomatically",Convert.ToString(sd));
            }
        }
        /// <summary>
        /// AddSubfoldersAutomatically
        /// </summary>
        public bool AddSubfoldersAutomatically
        {
            get{ return sc; }
            set
            {
                sc=value;tp.IniWriteValue("Preferences","AddSubfoldersAutomatically",Convert.ToString(sc));
            }
        }
        /// <summary>
        /// Automatically solve conflicts flag
        /// </summary>
        public bool AutomaticConflictSolution
        {
            get{ return sb; }
            set
            {
                sb=value;tp.IniWriteValue("Preferences","AutomaticConflictSolution",Convert.ToString(sb));
            }
        }
        /// <summary>
        /// FastSync
        /// </summary>
        public bool FastSync
        {
            get{ return sa; }
            set
            {
                sa=value; tp.IniWriteValue("Preferences","FastSync",Convert.ToString(sa));
            }
        }
        /// <summary>
        /// CompressDatabaseOnNextStartup
        /// </summary>
        public bool CompressDatabaseOnNextStartup
        {
            get{ return sh;}
            set
            {
                sh=value; tp.IniWriteValue("Preferences","CompressDatabaseOnNextStartup",Convert.ToString(sh));}
        }
        /// <summary>
        /// Hide Outlook Window flag
        /// </summary>
        public bool HideOutlook
        {
            get{ return sf; } 
            set
            {
                sf=value;tp.IniWriteValue("Preferences","HideOutlook",Convert.ToString(sf));
            }
        }
        /// <summary>
        /// DoNotRememberLicense
        /// </summary>
        public bool DoNotRememberLicense
        {
            get{ return se; } 
            set
            {
                se=value;tp.IniWriteValue("Preferences","DoNotRememberLicense",Convert.ToString(se));
            }
        }
        /// <summary>
        /// Energy save mode check enabled flag
        /// </summary>
        public bool EnergySaveCheckEnabled
        {
            get{return sg;} set{sg=value;tp.IniWriteValue("Preferences","EnergySaveCheckEnabled",Convert.ToString(sg));}
        }
        /// <summary>
        /// DB peer id to be removed
        /// </summary>
        public int PeerToRemove
        {
            get{ return so; }
            set
            {
                so=value; tp.IniWriteValue("Preferences","PeerToRemove",Convert.ToString(so));
            }
        }
        // Readonly properties
        /// <summary>
        /// SuppressNonWatched
        /// </summary>
        public bool SuppressNonWatched
        {get{return si;}}
        /// <summary>
        /// Check if error displayed
        /// </summary>
        public bool ShowNotProcessedNotifsError
        {get{return sj;}}
        /// <summary>
        /// CustomCountOfOLPeers
        /// </summary>
        public int CustomCountOfOLPeers
        {get{return ti;}}
        /// <summary>
        /// CustomCountOfFSPeers
        /// </summary>
        public int CustomCountOfFSPeers
        {get{return tj;}}
        /// <summary>
        /// CustomCountOfFSNetworks
        /// </summary>
        public int CustomCountOfFSNetworks
        {get{return tk;}}
        /// <summary>
        /// CustomCountOfOLNetworks
        /// </summary>
        public int CustomCountOfOLNetworks
        {get{return tl;}}
        /// <summary>
        /// CustomCountOfOLFolders
        /// </summary>
        public int CustomCountOfOLFolders
        {get{return tm;}}
        /// <summary>
        /// ShortCuts
        /// </summary>
        public bool Shortcuts
        {
            get{ return sl;} 
            set
            {
                sl=value; tp.IniWriteValue("Folders","Shortcuts",Convert.ToString(sl));
            }
        }
        /// <summary>
        /// SyncStatusDetails
        /// </summary>
        public bool SyncStatusDetails
        {
            get{ return sm; } 
            set
            {sm=value;tp.IniWriteValue("Folders","SyncStatusDetails",Convert.ToString(sm));}
        }
        /// <summary>
        /// ShowUnreadPopup
        /// </summary>
        public bool ShowUnreadPopup
        {
            get{return sn;}
            set
            {
                sn=value; tp.IniWriteValue("Folders","ShowUnreadPopup",Convert.ToString(sn));
            }
        }
        /// <summary>
        /// StartTabFiles
        /// </summary>
        public bool StartTabFiles
        {
            get{return sk;}
            // This setter changes the field only. The stored StartTabFiles key is written only by
            // CreateIniFileWithDefaults.
            set{sk=value;}
        }
        /// <summary>
        /// Known file path
        /// </summary>
        public string KnownFilePath
        {
            get{return sp;}
            set
            {
                sp = value;
                tp.IniWriteValue("Folders","KnownFilePath",Convert.ToString(sp));
            }
        }
        /// <summary>
        /// AutomaticLoadControlEnabled
        /// </summary>
        public bool AutomaticLoadControlEnabled
        {
            get{ return st; } 
            set
            {
                st=value;tp.IniWriteValue("Preferences","AutomaticLoadControlEnabled",Convert.ToString(st));}
        }
        /// <summary>
        /// ShowAutomaticLoadControl
        /// </summary>
        public bool ShowAutomaticLoadControl
        {
            get{ return su; }
            set
            {
                su=value;tp.IniWriteValue("Preferences","ShowAutomaticLoadControl",Convert.ToString(su));
            }
        }
        #region Disk Quota
        /// <summary>
        /// Disk Quota Monitoring
        /// </summary>
        public bool DiskQuotaMonitoringEnabled
        {
            get{ return qp; } 
            set
            {
                qp=value;tp.IniWriteValue("Preferences","DiskQuotaMonitoringEnabled",Convert.ToString(qp));
            }
        }
        /// <summary>
        /// Monitoring warn type
        /// </summary>
        public int DiskQuotaWarningType
        {
            get{ return qq; }
            set
            {
                // Integers are written with ToString in the current culture and read back with
                // Convert.ToInt32.
                qq=value;tp.IniWriteValue("Preferences","DiskQuotaWarningType",qq.ToString());
            }
        }
        /// <summary>
        /// Monitoring warn threshold
        /// </summary>
        public int DiskQuotaMonitoringSize
        {
            get{ return qr; } 
            set
            {
                qr=value;tp.IniWriteValue("Preferences","DiskQuotaMonitoringSize",qr.ToString());
            }
        }
        #endregion
        #region Network
        /// <summary>
        /// AutoProxyFound
        /// </summary>
        public bool AutoProxyFound
        {
            get{ return sw; }
            set
            {
                sw=value;tp.IniWriteValue("Preferences","AutoProxyFound",Convert.ToString(sw));
            }
        }
        /// <summary>
        /// AutomaticProxy
        /// </summary>
        public bool AutomaticProxy
        {
            get{return sx;}
            set{sx=value;tp.IniWriteValue("Preferences","AutomaticProxy",Convert.ToString(sx));}
        }
        /// <summary>
        /// AutomaticProxyAddress
        /// </summary>
        public string AutomaticProxyAddress
        {
            get{return sy;}
            set{sy=value;tp.IniWriteValue("Preferences","AutomaticProxyAddress",Convert.ToString(sy));}
        }
        /// <summary>
        /// AutomaticProxyPort
        /// </summary>
        public int AutomaticProxyPort
        {
            get{return sz;}
            set
            {
                // No port range is enforced. Any int, including 0 or a negative number, is stored.
                sz=value;tp.IniWriteValue("Preferences","AutomaticProxyPort",sz.ToString());
            }
        }
        /// <summary>
        /// AutomaticProxyType
        /// </summary>
        public string AutomaticProxyType
        {
            get{ return ta; } 
            set
            {
                ta=value;tp.IniWriteValue("Preferences","AutomaticProxyType",Convert.ToString(ta));
            }
        }   
        /// <summary>
        /// ManualProxy
        /// </summary>
        public bool ManualProxy
        {
            get{ return tb; }
            set
            {
                tb=value;tp.IniWriteValue("Preferences","ManualProxy",Convert.ToString(tb));
            }
        }   
        /// <summary>
        /// ManualProxyAddress
        /// </summary>
        public string ManualProxyAddress
        {
            get{ return tc; }
            set
            {
                tc=value;tp.IniWriteValue("Preferences","ManualProxyAddress",Convert.ToString(tc));
            }
        }
        /// <summary>
        /// ManualProxyPort
        /// </summary>
        public int ManualProxyPort
        {
            get{ return td; }
            set
            {
                td=value;tp.IniWriteValue("Preferences","ManualProxyPort",td.ToString());
            }
        }
        /// <summary>
        /// ManualProxyType
        /// </summary>
        public string ManualProxyType
        {
            get{ return te; }
            set
            {
                te=value;tp.IniWriteValue("Preferences","ManualProxyType",Convert.ToString(te));
            }
        }
        /// <summary>
        /// SyncSpecialMessageTypesEnabled
        /// </summary>
        public bool SyncSpecialMessageTypesEnabled
        {
            get{ return tn; } set{tn=value;tp.IniWriteValue("Preferences","SyncSpecialMessageTypesEnabled",Convert.ToString(tn));}}
        /// <summary>
        /// File age value for cleanup deletion mechanism.
        /// </summary>
        public int AgeFilesToCleanup
        {get{return to;} set{to=value;tp.IniWriteValue("Preferences","AgeFilesToCleanup",to.ToString());}}
        #endregion
        /// <summary>
        /// Ini file handling mechanism
        /// </summary>
        public IniIO Ini
        {get{return tp;}}
        #endregion
        #region Variables

        // privates
        /// <summary>
        /// The ini file name
        /// </summary>
        private string qo;

        private bool sk=true; // tabFiles startup page
        private bool sr=true; // Balloon tips enabled

        private bool qp; // DiskQuotaMonitoringEnabled
        private int qq; // DiskQuotaWarningType
        private int qr; // DiskQuotaMonitoringSize

        private string qs; // MainfolderPath
        private string qt; // ConfigPath
        private string qu; // TranslationPath
        private string qv; // LegitimationPath
        private string qw; // NotificationPath
        private string qx; // TempPath
        private string qy; // LogPath
        private string qz; // TestPath
        private string ra; // FileSharingPath
        private string rb; // VersionDBPath
        private int rc; // DelayRemoveRequests
        private int rd; // DelayRemoveResponses
        private int re; // SNLogLevel
        private int rg; // MaxLogSize
        private int rh; // MaxFileCloneDaysArch
        private int ri; // OverAllLogSize
        private int rj; // ExchangeSupport
        private string rk; // Language
        private int rl; // OSLogLevel
        private int rm; // OWLogLevel
        private int rn;
        private int rp;
        private string rq; // OSLogFile
        private string rr; // OWLogFile
        private string rs;
        private string rt;
        private int ru; // CompressLevel
        private bool rv; // CheckPrivate
        private bool rw; // MessageErrors
        private bool rx; // SearchForUpdate
        private bool ry; // StartWithWindows
        private bool rz; // AllowRemovableDrives
        private long sq; // LastDateTrialScreenDisplayed
        private bool ss=false; // ReportStats

        private bool sa; // FastSync
        private bool sb; // AutomaticConflictsolution
        private bool sc; // AddSubfoldersAutomatically
        private bool sd=false; // ConfirmAddedSubfoldersAutomatically
        private bool se; // DoNotRememberLicense
        private bool sg; // EnergySaveCheckEnabled
        private bool sf; // HideOutlookArchive
        private bool sh=false; // CompressDatabaseOnNextStartup
        private bool si; // SuppressNonWatched
        private bool sj=false; // ShowNotProcessedNotifsError
        private int so=0; // PeerToRemove
        private string sp;
        private bool sl = false; // ShoutcutKey
        private bool sm = false; // SyncStatusDetailsToSN
        private bool sn=false; // ShowUnreadPopup in tray
        private bool st=false; // AutomaticLoadControlEnabled
        private bool su=false; // ShowAutomaticLoadControl
        private string sv;//NetworkInterfaceSettings

        private bool sw;// AutoProxyFound
        private bool sx=true; // AutomaticProxy
        private string sy=String.Empty;// AutomaticProxyAddress
        private int sz=0;// AutomaticProxyPort
        private string ta=String.Empty;// AutomaticProxyType
        private bool tb=false; // ManualProxy
        private string tc=String.Empty;// ManualProxyAddress
        private int td=0;// ManualProxyPort
        private string te=String.Empty;// ManualProxyType
        private string tf=String.Empty; // Licensee 
        private string tg=String.Empty; // Product info
        private string th=String.Empty; // Activation key
        private int ti; // CustomCountOfOLPeers
        private int tj; // CustomCountOfFSPeers
        private int tk; // CustomCountOfFSNetworks
        private int tl; // CustomCountOfOLNetworks
        private int tm; // CustomCountOfOLFolders
        private bool tn=false; // SyncSpecialMessageTypesEnabled
        private int to=21; // AgeFilesToCleanup days

        /// <summary>
        /// The ini file handler
        /// </summary>
        private IniIO tp;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor that needs the ini path / file name.
        /// </summary>
        /// <param name="iniFile">The full path to the ini file</param>
        public IniData(string iniFile)
        {
            // Only stores the path and creates the handler. Nothing is read or written until
            // CreateIniFileWithDefaults or ReadIniFile is called.
            qo=iniFile;tp=new IniIO(qo);
        }
        #endregion
        #region Methods
        #region CreateIniFileWithDefaults
        /// <summary>
        /// Creates default ini file with preselected values for folder paths
        /// </summary>
        /// <param name="configPath">Path to config folder</param>
        /// <param name="languageCode">Preselected language code</param>
        public void CreateIniFileWithDefaults(string configPath,string languageCode)
        {
            // the language to use
            if(languageCode=="de" || languageCode=="DE" || languageCode=="deu" || languageCode=="Deutsch" || languageCode=="de_CH"){rk="Deutsch";}
            else if(languageCode=="es" || languageCode=="ES" || languageCode=="esp" || languageCode=="Espanol" || languageCode=="es_ES" || languageCode=="ES_ES" || languageCode=="es_MX" || languageCode=="es_AR" || languageCode=="es_CO" || languageCode=="es_CL" || languageCode=="es_PE" || languageCode=="es_VE" || languageCode=="es_EC" || languageCode=="es_GT" || languageCode=="es_CU" || languageCode=="es_BO" || languageCode=="es_DO" || languageCode=="es_HN" || languageCode=="es_PY" || languageCode=="es_SV" || languageCode=="es_NI"){rk="Espanol";}
            else if(languageCode=="fr" || languageCode=="FR"){rk="Français";}
            else if(languageCode=="nl" || languageCode=="NL" || languageCode=="nld" || languageCode=="Nederland" || languageCode=="nl_NL"){rk="Nederlands";}
            else if(languageCode=="no" || languageCode=="NO" || languageCode=="NOR" || languageCode=="nor" || languageCode=="Norsk" || languageCode=="no_NO"){rk="Norsk";}
            else if(languageCode=="pl" || languageCode=="PL"){rk="Polish";}
            else{rk="English";}
           
            #region Folder paths initialization
            // Each folder is configPath joined with a fixed sub-folder name. For example, "C:\App"
            // becomes "C:\App\temporary". A trailing separator on configPath would produce a
            // doubled one.
            qx=configPath+Path.DirectorySeparatorChar+"temporary";
            // "Config", as SyncInfo names the folder of this file (one folder on a case-sensitive file system too).
            qt=configPath+Path.DirectorySeparatorChar+"Config";
            // QueryMonitor is given the same path as ConfigPath.
            qs=qt;
            qw=configPath+Path.DirectorySeparatorChar+"notification";
            qv=configPath+Path.DirectorySeparatorChar+"legitimation";
            qu=configPath+Path.DirectorySeparatorChar+"translation";
            qz=configPath+Path.DirectorySeparatorChar+"testfiles";
            qy=configPath+Path.DirectorySeparatorChar+"logs";
            ra=configPath+Path.DirectorySeparatorChar+"room";
            // The version database folder defaults to ConfigPath. ReadIniFile falls back to
            // ConfigPath as well when the key is empty.
            rb=qt;
            #endregion
            #region Set default values
            // These defaults are written to the file below and also act as fallbacks when
            // ReadIniFile finds a key missing.
            rc=1440;
            rd=10;
            re=2;
            rg=1;
            rh=10;
            ri=12;
            rj=1;
            // set the default log levels
            rl=2;
            rm=2;
            rn=2;
            rp=2;
            // Log files sit inside the logs folder built from the same configPath. For example,
            // "C:\App" gives "C:\App\logs\OSLog.txt".
            rq=string.Concat(configPath,Path.DirectorySeparatorChar,"logs",Path.DirectorySeparatorChar,"OSLog.txt");
            rr=string.Concat(configPath,Path.DirectorySeparatorChar,"logs",Path.DirectorySeparatorChar,"OWLog.txt");
            rs=string.Concat(configPath,Path.DirectorySeparatorChar,"logs",Path.DirectorySeparatorChar,"OLLog1.txt");
            rt=string.Concat(configPath,Path.DirectorySeparatorChar,"logs",Path.DirectorySeparatorChar,"requests.txt");
            ru=6; // set the comression level
            rv=true; // check for users private
            rw=true; // error messages enabled:
            rx=true; //SearchForUpdate
            ry=true;  // start with windows
            rz=false; // allow removable drives
            si=true; // suppress nonwatched
            sj=false; // show deny error files
            sk=true; // tabFiles startup page
            sl=false; // shortcuts
            sm=false; // communityStatusSharing
            sa=false; //fast sync
            sb=false; // automatic conflict solution
            sc=true; // automatically add subfolders
            sd=false; // do not ask again
            se=false; // do not remember license
            sf=false; // hideOLWatch
            sr=true; // balloon tips
            ss=false; // report statistics
            sg=true; // energy save mode
            sh=false; // compress database on next start
            sp=String.Empty;
            st=false; // AutomaticLoadControlEnabled
            su=false; // ShowAutomaticLoadControl
            sv=String.Empty;
            qp=false;
            qq=0;
            qr=0;
            sw=false;
            sx=true;
            sy=String.Empty;
            sz=0;
            ta=String.Empty;
            tb=false;
            tc=String.Empty;
            td=0;
            te=String.Empty;
            // The Membership defaults are "Unregistered", "Trial" and an empty activation key.
            tf="Unregistered";
            tg="Trial";
            th=String.Empty;
            tn=false;
            to=21;
            #endregion  
            #region Write to ini file
            // clear the ini file before writing the initial values
            System.IO.File.WriteAllText(qo, String.Empty, System.Text.Encoding.Unicode);
            #region Folders
            tp.IniWriteValue("Folders","TempPath",qx);
            tp.IniWriteValue("Folders","ConfigPath",qt);
            tp.IniWriteValue("Folders","QueryMonitor",qs);        
            tp.IniWriteValue("Folders","NotificationPath",qw);
            tp.IniWriteValue("Folders","LegitimationPath",qv);
            tp.IniWriteValue("Folders","TranslationPath",qu);
            tp.IniWriteValue("Folders","TestPath",qz);
            tp.IniWriteValue("Folders","LogPath",qy);
            tp.IniWriteValue("Folders","FileSharingPath",ra);
            tp.IniWriteValue("Folders","VersionDBPath",rb);
            tp.IniWriteValue("Folders","DelayRemoveRequests",Convert.ToString(rc));
            tp.IniWriteValue("Folders","DelayRemoveResponses",Convert.ToString(rd));
            tp.IniWriteValue("Folders","SNLogLevel",Convert.ToString(re));
            tp.IniWriteValue("Folders","MaxLogSize",Convert.ToString(rg));
            tp.IniWriteValue("Folders","MaxFileCloneDaysArch",Convert.ToString(rh));
            tp.IniWriteValue("Folders","OverAllLogSize",Convert.ToString(ri));
            tp.IniWriteValue("Folders","Shortcuts",Convert.ToString(sl));
            tp.IniWriteValue("Folders","SyncStatusDetails",Convert.ToString(sm));
            tp.IniWriteValue("Folders","ShowUnreadPopup",Convert.ToString(sn));
            tp.IniWriteValue("Folders","CustomCountOfOLPeers",Convert.ToString(ti));
            tp.IniWriteValue("Folders","CustomCountOfFSPeers",Convert.ToString(tj));
            tp.IniWriteValue("Folders","CustomCountOfFSNetworks",Convert.ToString(tk));
            tp.IniWriteValue("Folders","CustomCountOfOLNetworks",Convert.ToString(tl));
            tp.IniWriteValue("Folders","CustomCountOfOLFolders",Convert.ToString(tm));
            tp.IniWriteValue("Folders","KnownFilePath",sp);
            #endregion
            #region Preferences
            // Written through the Language property, which returns the value just chosen above.
            tp.IniWriteValue("Preferences","Language",Language);
            tp.IniWriteValue("Preferences","MessageErrors",Convert.ToString(rw));
            tp.IniWriteValue("Preferences","SearchForUpdate",Convert.ToString(rx));
            tp.IniWriteValue("Preferences","StartWithWindows",Convert.ToString(ry));
            tp.IniWriteValue("Preferences","AllowRemovableDrives",Convert.ToString(rz));
            tp.IniWriteValue("Preferences","SuppressNonWatched",Convert.ToString(si));
            tp.IniWriteValue("Preferences","ShowNotProcessedNotifsError",Convert.ToString(sj));
            tp.IniWriteValue("Preferences","FastSync",Convert.ToString(sa));
            tp.IniWriteValue("Preferences","AutomaticConflictSolution",Convert.ToString(sb));
            tp.IniWriteValue("Preferences","AddSubfoldersAutomatically",Convert.ToString(sc));
            tp.IniWriteValue("Preferences","ConfirmAddedSubfoldersAutomatically",Convert.ToString(sd));
            tp.IniWriteValue("Preferences","HideOutlook",Convert.ToString(sf));// HIDE WINDOW
            tp.IniWriteValue("Preferences","DoNotRememberLicense",Convert.ToString(se));
            tp.IniWriteValue("Preferences","BalloonTipsEnabled",Convert.ToString(sr));
            tp.IniWriteValue("Preferences","ReportStats",Convert.ToString(ss));
            tp.IniWriteValue("Preferences","EnergySaveCheckEnabled",Convert.ToString(sg));
            tp.IniWriteValue("Preferences","CompressDatabaseOnNextStartup",Convert.ToString(sh));
            tp.IniWriteValue("Preferences","StartTabFiles",Convert.ToString(sk));
            tp.IniWriteValue("Preferences","AutomaticLoadControlEnabled",Convert.ToString(st));
            tp.IniWriteValue("Preferences","ShowAutomaticLoadControl",Convert.ToString(su));
            tp.IniWriteValue("Preferences","NetworkInterfaceSettings",sv);
            tp.IniWriteValue("Preferences","DiskQuotaMonitoringEnabled",Convert.ToString(qp));
            tp.IniWriteValue("Preferences","DiskQuotaWarningType",Convert.ToString(qq));
            tp.IniWriteValue("Preferences","DiskQuotaMonitoringSize",Convert.ToString(qr));
            tp.IniWriteValue("Preferences","AutoProxyFound",Convert.ToString(sw));
            tp.IniWriteValue("Preferences","AutomaticProxy",Convert.ToString(sx));
            tp.IniWriteValue("Preferences","AutomaticProxyAddress",Convert.ToString(sy));
            tp.IniWriteValue("Preferences","AutomaticProxyPort",Convert.ToString(sz));
            tp.IniWriteValue("Preferences","AutomaticProxyType",Convert.ToString(ta));
            tp.IniWriteValue("Preferences","ManualProxy",Convert.ToString(tb));
            tp.IniWriteValue("Preferences","ManualProxyAddress",Convert.ToString(tc));
            tp.IniWriteValue("Preferences","ManualProxyPort",Convert.ToString(td));
            tp.IniWriteValue("Preferences","ManualProxyType",Convert.ToString(te));
            tp.IniWriteValue("Preferences","SyncSpecialMessageTypesEnabled",Convert.ToString(tn));
            tp.IniWriteValue("Preferences","AgeFilesToCleanup",Convert.ToString(to));
            #endregion
            #region OSLog
            // ExchangeSupport and CompressLevel are stored in the OSLog section alongside the log
            // settings.
            tp.IniWriteValue("OSLog","ExchangeSupport",Convert.ToString(rj));
            tp.IniWriteValue("OSLog","LogLevel",Convert.ToString(rl));
            tp.IniWriteValue("OSLog","LogFile",rq);
            tp.IniWriteValue("OSLog","CompressLevel",Convert.ToString(ru));
            #endregion
            #region OWLog
            tp.IniWriteValue("OWLog","LogFile",rr);
            tp.IniWriteValue("OWLog","LogLevel",Convert.ToString(rm));
            tp.IniWriteValue("OWLog","CheckPrivate",Convert.ToString(rv));
            #endregion
            #region OLLog
            // OLLog and Membership have no public property. They are kept only in the file and in
            // the private fields.
            tp.IniWriteValue("OLLog","LogFile",rs);
            tp.IniWriteValue("OLLog","LogLevel",Convert.ToString(rn));
            #endregion
            #region Membership
            tp.IniWriteValue("Membership","LogFile",rt);
            tp.IniWriteValue("Membership","LogLevel",Convert.ToString(rp));
            tp.IniWriteValue("Membership","Licensee",tf);
            tp.IniWriteValue("Membership","ProductInfo",tg);
            tp.IniWriteValue("Membership","ActivationKey",th);                   
            #endregion
            tp.IniWriteValue(null,null,null);
            #endregion
        }
        #endregion
        #region ReadIniFile
        /// <summary>
        /// Reads all values from the ini file and write's the corresponding
        /// properties
        /// </summary>
        public void ReadIniFile()
        {
            #region Folders
            // If any directory doesn't exist, create it! (Except the parent directory of the EXE)
            qt=tp.IniReadValue("Folders","ConfigPath",qt);
            // A folder is created only when the path has more than three parts split at backslashes
            // and at "/" on Linux, once outer backslashes are trimmed. For example, "C:\A\B\C" splits into four parts
            // and is created, while "C:\A\B" splits into three and is left alone, which keeps the
            // shallow folder holding the executable from being created here. The same test guards
            // every folder below.
            if((!Directory.Exists(qt)) && (qt.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                System.IO.Directory.CreateDirectory(qt);
            }
            qw=tp.IniReadValue("Folders","NotificationPath",qw);
            if((!Directory.Exists(qw)) && (qw.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                System.IO.Directory.CreateDirectory(qw);
            }
            qu=tp.IniReadValue("Folders","TranslationPath",qu);
            // Only the parent of the translation path is ensured, not the path itself.
            // Directory.GetParent returns null for a root path, so ToString would throw on a value
            // such as "C:\".
            if((!Directory.Exists(Directory.GetParent(qu).ToString())) && (qu.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                System.IO.Directory.CreateDirectory(Directory.GetParent(qu).ToString());
            }
            qv=tp.IniReadValue("Folders","LegitimationPath",qv);
            if((!Directory.Exists(qv)) && (qv.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                System.IO.Directory.CreateDirectory(qv);
            }
            qy=tp.IniReadValue("Folders","LogPath",qy);
            if((!Directory.Exists(qy)) && (qy.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                System.IO.Directory.CreateDirectory(qy);
            }
            qx=tp.IniReadValue("Folders","TempPath",qx);
            if((!Directory.Exists(qx)) && (qx.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                System.IO.Directory.CreateDirectory(qx);
            }
            qz=tp.IniReadValue("Folders","TestPath",qz);
            if((!Directory.Exists(qz)) && (qz.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                System.IO.Directory.CreateDirectory(qz);
            }
            ra=tp.IniReadValue("Folders","FileSharingPath",ra);
            if((!Directory.Exists(ra)) && (ra.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                System.IO.Directory.CreateDirectory(ra);
            }
            // Version DB
            if(tp.IniReadValue("Folders","VersionDBPath")==string.Empty)
            {
                tp.IniWriteValue("Folders","VersionDBPath",qt);
            } 
            rb=tp.IniReadValue("Folders","VersionDBPath",qt);
            sp=tp.IniReadValue("Folders","KnownFilePath",sp);
            // These numeric and boolean reads have no try/catch. A value that does not parse
            // throws out of ReadIniFile, and every field read after it keeps its previous value.
            rc=Convert.ToInt32(tp.IniReadValue("Folders","DelayRemoveRequests",Convert.ToString(rc)));
            rd=Convert.ToInt32(tp.IniReadValue("Folders","DelayRemoveResponses",Convert.ToString(rd)));
            re=Convert.ToInt32(tp.IniReadValue("Folders","SNLogLevel",Convert.ToString(re)));
            rg=Convert.ToInt32(tp.IniReadValue("Folders","MaxLogSize",Convert.ToString(rg)));
            rh=Convert.ToInt32(tp.IniReadValue("Folders","MaxFileCloneDaysArch",Convert.ToString(rh)));
            ri=Convert.ToInt32(tp.IniReadValue("Folders","OverAllLogSize",Convert.ToString(ri)));
            // Shortcuts is stored under Folders, together with SyncStatusDetails and
            // ShowUnreadPopup.
            sl=Convert.ToBoolean(tp.IniReadValue("Folders","Shortcuts",Convert.ToString(sl)));
            // From here on, a value that does not parse is replaced by the fixed fallback in the
            // catch, and nothing is written back to the file.
            try{sm=Convert.ToBoolean(tp.IniReadValue("Folders","SyncStatusDetails",Convert.ToString(sm)));}catch{sm=false;}
            try{sn=Convert.ToBoolean(tp.IniReadValue("Folders","ShowUnreadPopup",Convert.ToString(sn)));}catch{sn=false;}
            try{tj=Convert.ToInt32(tp.IniReadValue("Folders","CustomCountOfFSPeers",Convert.ToString(tj)));}catch{tj=0;}
            try{ti=Convert.ToInt32(tp.IniReadValue("Folders","CustomCountOfOLPeers",Convert.ToString(ti)));}catch{ti=0;}
            try{tk=Convert.ToInt32(tp.IniReadValue("Folders","CustomCountOfFSNetworks",Convert.ToString(tk)));}catch{tk=0;}
            try{tl=Convert.ToInt32(tp.IniReadValue("Folders","CustomCountOfOLNetworks",Convert.ToString(tl)));}catch{tl=0;}
            try{tm=Convert.ToInt32(tp.IniReadValue("Folders","CustomCountOfOLFolders",Convert.ToString(tm)));}catch{tm=0;}
            // The value is stored as the decimal text of a long. Unparsable text gives 0.
            try{sq=Convert.ToInt64(tp.IniReadValue("Folders","LastDateTrialScreenDisplayed",Convert.ToString(sq)));}catch{sq=0;}
            #endregion
            #region Preferences
            // These four reads throw on text other than "True" or "False", ignoring case. An empty
            // value would fail as well if the handler returned it.
            rw=Convert.ToBoolean(tp.IniReadValue("Preferences","MessageErrors",Convert.ToString(rw)));
            rx=Convert.ToBoolean(tp.IniReadValue("Preferences","SearchForUpdate",Convert.ToString(rx)));
            si=Convert.ToBoolean(tp.IniReadValue("Preferences","SuppressNonWatched",Convert.ToString(si)));
            sj=Convert.ToBoolean(tp.IniReadValue("Preferences","ShowNotProcessedNotifsError",Convert.ToString(sj)));
            try{sa=Convert.ToBoolean(tp.IniReadValue("Preferences","FastSync",Convert.ToString(sa)));}catch{sa=false;}
            // A missing StartWithWindows key is written as true through the setter before the
            // read, so the key exists afterwards and the read below picks up "True".
            if(tp.IniReadValue("Preferences","StartWithWindows")==string.Empty)
            {
                StartWithWindows=true;
            }
            // A StartWithWindows value that does not parse falls back to true.
            try{ry=Convert.ToBoolean(tp.IniReadValue("Preferences","StartWithWindows",Convert.ToString(ry)));}catch{ry=true;}
            try{rz=Convert.ToBoolean(tp.IniReadValue("Preferences","AllowRemovableDrives",Convert.ToString(rz)));}catch{rz=false;}
            try{sb=Convert.ToBoolean(tp.IniReadValue("Preferences","AutomaticConflictSolution",Convert.ToString(sb)));}catch{sb=false;}
            // An AddSubfoldersAutomatically value that does not parse falls back to true. The
            // other booleans here fall back to false.
            try{sc=Convert.ToBoolean(tp.IniReadValue("Preferences","AddSubfoldersAutomatically",Convert.ToString(sc)));}catch{sc=true;}
            try{sd=Convert.ToBoolean(tp.IniReadValue("Preferences","ConfirmAddedSubfoldersAutomatically",Convert.ToString(sd)));}catch{sd=true;}
            try{sf=Convert.ToBoolean(tp.IniReadValue("Preferences","HideOutlook",Convert.ToString(sf)));}catch{sf=false;}
            try{se=Convert.ToBoolean(tp.IniReadValue("Preferences","DoNotRememberLicense",Convert.ToString(se)));}catch{se=false;}
            // The default passed here is the literal true, not the current field value, so a
            // missing key always reads as enabled.
            try{sg=Convert.ToBoolean(tp.IniReadValue("Preferences","EnergySaveCheckEnabled",Convert.ToString(true)));}catch{sg=true;}
            try{sh=Convert.ToBoolean(tp.IniReadValue("Preferences","CompressDatabaseOnNextStartup",Convert.ToString(sh)));}catch{sh=false;}
            try{sk=Convert.ToBoolean(tp.IniReadValue("Preferences","StartTabFiles",Convert.ToString(sk)));}catch{sk=true;}
            try{so=Convert.ToInt32(tp.IniReadValue("Preferences","PeerToRemove",Convert.ToString(so)));}catch{so=0;}
            try{st=Convert.ToBoolean(tp.IniReadValue("Preferences","AutomaticLoadControlEnabled",Convert.ToString(st)));}catch{st=false;}
            try{su=Convert.ToBoolean(tp.IniReadValue("Preferences","ShowAutomaticLoadControl",Convert.ToString(su)));}catch{su=false;}
            // String values are taken as read. An empty entry stays empty and is not checked.
            try{sv=tp.IniReadValue("Preferences","NetworkInterfaceSettings",sv);}catch{sv=String.Empty;}
            // Language
            rk=tp.IniReadValue("Preferences","Language",rk);
            try{qp=Convert.ToBoolean(tp.IniReadValue("Preferences","DiskQuotaMonitoringEnabled",Convert.ToString(qp)));}catch{qp=false;}
            try{qq=Convert.ToInt32(tp.IniReadValue("Preferences","DiskQuotaWarningType",qq.ToString()));}catch{qq=0;}
            try{qr=Convert.ToInt32(tp.IniReadValue("Preferences","DiskQuotaMonitoringSize",qr.ToString()));}catch{qr=0;}
            try{sw=Convert.ToBoolean(tp.IniReadValue("Preferences","AutoProxyFound",Convert.ToString(sw)));}catch{sw=false;}
            try{sx=Convert.ToBoolean(tp.IniReadValue("Preferences","AutomaticProxy",Convert.ToString(sx)));}catch{sx=false;}
            try{sy=tp.IniReadValue("Preferences","AutomaticProxyAddress",sy);}catch{sy=String.Empty;}
            try{sz=Convert.ToInt32(tp.IniReadValue("Preferences","AutomaticProxyPort",Convert.ToString(sz)));}catch{sz=0;}
            try{ta=tp.IniReadValue("Preferences","AutomaticProxyType",ta);}catch{ta=String.Empty;}        
            try{tb=Convert.ToBoolean(tp.IniReadValue("Preferences","ManualProxy",Convert.ToString(tb)));}catch{tb=false;}
            try{tc=tp.IniReadValue("Preferences","ManualProxyAddress",tc);}catch{tc=String.Empty;}
            try{td=Convert.ToInt32(tp.IniReadValue("Preferences","ManualProxyPort",Convert.ToString(td)));}catch{td=0;}
            try{te=tp.IniReadValue("Preferences","ManualProxyType",te);}catch{te=String.Empty;}
            try{sr=Convert.ToBoolean(tp.IniReadValue("Preferences","BalloonTipsEnabled",Convert.ToString(sr)));}catch{sr=true;}
            try{ss=Convert.ToBoolean(tp.IniReadValue("Preferences","ReportStats",Convert.ToString(ss)));}catch{ss=false;}
            try{tn=Convert.ToBoolean(tp.IniReadValue("Preferences","SyncSpecialMessageTypesEnabled",Convert.ToString(tn)));}catch{tn=false;}
            try{to=Convert.ToInt32(tp.IniReadValue("Preferences","AgeFilesToCleanup",Convert.ToString(to)));}catch{to=21;}
            #endregion
            #region OSLog
            // Exchange channel
            rj=Convert.ToInt32(tp.IniReadValue("OSLog","ExchangeSupport",Convert.ToString(rj)));
            // An ExchangeSupport of 0 is replaced by 1 and stored, so a zero never survives a
            // read. The value is then read back from the file.
            if(rj==0)
            {
                rj=1;
                tp.IniWriteValue("OSLog","ExchangeSupport",Convert.ToString(rj));
            }
            // Re-reads the value so that rj reflects what is stored in the file after any
            // correction above.
            rj=Convert.ToInt32(tp.IniReadValue("OSLog","ExchangeSupport",Convert.ToString(rj)));
            rl=Convert.ToInt32(tp.IniReadValue("OSLog","LogLevel",Convert.ToString(rl)));
            rq=tp.IniReadValue("OSLog","LogFile",rq);
            // CompressLevel is read as a plain integer, and no range is enforced here.
            ru=Convert.ToInt32(tp.IniReadValue("OSLog","CompressLevel",Convert.ToString(ru)));
            #endregion
            #region OWLog
            rr=tp.IniReadValue("OWLog","LogFile",rr);
            rm=Convert.ToInt32(tp.IniReadValue("OWLog","LogLevel",Convert.ToString(rm)));
            rv=Convert.ToBoolean(tp.IniReadValue("OWLog","CheckPrivate",Convert.ToString(rv)));
            #endregion
            #region OLLog
            // A missing OLLog section is rebuilt under LogPath as read above, not under the folder
            // given at creation time. That is why the Folders section must be read before this
            // block.
            if(tp.IniReadValue("OLLog","LogFile")==string.Empty)
            {
                rs=string.Concat(qy,Path.DirectorySeparatorChar,"OLLog1.txt");
                rn=2;
                tp.IniWriteValue("OLLog","LogFile",rs);
                tp.IniWriteValue("OLLog","LogLevel",Convert.ToString(rn));
            }
            rs=tp.IniReadValue("OLLog","LogFile",rs);
            // Parsing is done after the possible rewrite, so the level is 2 for a section that has
            // just been rebuilt.
            rn=Convert.ToInt32(tp.IniReadValue("OLLog","LogLevel",Convert.ToString(rn)));
            #endregion
            #region Membership
            // A missing Membership log entry is rebuilt the same way, under the LogPath read
            // above, with level 2.
            if(tp.IniReadValue("Membership","LogFile")==string.Empty)
            {
                rt=string.Concat(qy,Path.DirectorySeparatorChar,"requests.txt");
                rp=2;
                tp.IniWriteValue("Membership","LogFile",rt);
                tp.IniWriteValue("Membership","LogLevel",Convert.ToString(rp));
            }
            // Reads back the stored entry, or the rebuilt one, as the final value.
            rt=tp.IniReadValue("Membership","LogFile",rt);
            rp=Convert.ToInt32(tp.IniReadValue("Membership","LogLevel",Convert.ToString(rp)));
            tp.IniWriteValue("Membership","Licensee","Unregistered");
            tp.IniWriteValue("Membership","ProductInfo","Trial");
            tp.IniWriteValue("Membership","ActivationKey",String.Empty);
            // These values are read back after they are written, so they match what is now stored
            // in the file.
            tf=tp.IniReadValue("Membership","Licensee","Unregistered");
            tg=tp.IniReadValue("Membership","ProductInfo","Trial");
            th=tp.IniReadValue("Membership","ActivationKey",String.Empty);
            #endregion    
        }
        #endregion
        #endregion
    }
}
