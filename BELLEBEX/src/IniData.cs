/*
 * Keeps the program's settings in private fields and mirrors them to an INI file through an IniIO
 * handler bound to that file's path in the constructor. CreateIniFileWithDefaults derives every
 * folder and log path from one base folder, assigns default values, empties the file and writes
 * all keys into the Folders, Preferences, OSLog, OWLog, OLLog and Membership sections. ReadIniFile
 * loads those keys back into the fields, creating deep folders that are missing and writing back a
 * few entries that are empty or zero. Every setter except StartTabFiles's stores its value and
 * then writes that single key at once, so the section and key names used by the setters,
 * CreateIniFileWithDefaults and ReadIniFile must stay identical for a value to survive a restart.
 */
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
        {get{return iniFileName;}}
        /// <summary>
        /// The watch.dll assembly name
        /// </summary>
        public string OLWatchAssemblyName
        {get{return "OLWatch";}}
        /// <summary>
        /// Path to /config folder
        /// </summary>
        public string ConfigPath
        {get{return configFolderPath;}}
        /// <summary>
        /// Path to /translation folder
        /// </summary>
        public string TranslationPath
        {get{return translationPath;}}
        /// <summary>
        /// Path to /legitimation folder
        /// </summary>
        public string LegitimationPath
        {get{return legitimationPath;}}
        /// <summary>
        /// Path to /notification folder
        /// </summary>
        public string NotificationPath
        {get{return notificationPath;}}
        /// <summary>
        /// Path to /temporary folder
        /// </summary>
        public string TempPath
        {get{return tempPath;}}
        /// <summary>
        /// Path to /logs folder
        /// </summary>
        public string LogPath
        {get{return logPath;}}
        /// <summary>
        /// Path to /testfiles folder
        /// </summary>
        public string TestPath
        {get{return testPath;}}
        /// <summary>
        /// Path to /room folder
        /// </summary>
        public string FileSharingPath
        {
            // Holds the "room" folder under the base path after CreateIniFileWithDefaults, or
            // whatever Folders/FileSharingPath held at the last ReadIniFile; the field is null
            // until one of those two methods has run.
            get{return fileSharingPath;}
            set
            {
                fileSharingPath = value;
                // Writes the path exactly as given to Folders/FileSharingPath, the key ReadIniFile
                // reads. The folder is not created here; the next ReadIniFile creates it if it is
                // missing and its path has more than three parts.
                tp.IniWriteValue("Folders","FileSharingPath",fileSharingPath);
            }
        }
        /// <summary>
        /// Path to the version database folder
        /// </summary>
        public string VersionDBPath
        {get{return versionDBPath;}}
        /// <summary>
        /// Delay for removing requests
        /// </summary>
        public int DelayRemoveRequests
        {get{return delayRemoveRequests;}}
        /// <summary>
        /// Delay for removing responses
        /// </summary>
        public int DelayRemoveResponses
        {get{return delayRemoveResponses;}}
        /// <summary>
        /// Last time the trial screen was displayed
        /// </summary>
        public long LastDateTrialScreenDisplayed
        {
            // Backed by sq, a raw long from Folders/LastDateTrialScreenDisplayed. Nothing in this
            // class turns it into a date, and ReadIniFile sets it to 0 when the stored text is not
            // a whole number.
            get{return sq;}
            set
            {
                // Stored as decimal digits through Convert.ToString(long), e.g. 1234 becomes
                // "1234", which Convert.ToInt64 in ReadIniFile parses back.
                // CreateIniFileWithDefaults never writes this key, so it first appears in the file
                // when this setter runs.
                sq=value; tp.IniWriteValue("Folders","LastDateTrialScreenDisplayed",Convert.ToString(sq));
            }
        }
        /// <summary>
        /// Check to send report statistics
        /// </summary>
        public bool ReportStats
        {get{return reportStats;} set{reportStats=value;tp.IniWriteValue("Preferences","ReportStats",Convert.ToString(reportStats));}
        }
        /// <summary>
        /// Balloon Tips enabled/disabled flag
        /// </summary>
        public bool BalloonTipsEnabled
        {
            // The field initializer, CreateIniFileWithDefaults and the ReadIniFile catch all use
            // true, so balloon tips are on unless the file holds False.
            get{ return balloonTipsEnabled; } 
            set
            {
                // Convert.ToString(bool) writes "True" or "False", and Convert.ToBoolean in
                // ReadIniFile accepts exactly those words in any letter case; the same pairing
                // holds for every bool setter in this class.
                balloonTipsEnabled=value;tp.IniWriteValue("Preferences","BalloonTipsEnabled",Convert.ToString(balloonTipsEnabled));
            }

        }
        #region Losversion related
        /// <summary>
        /// LOS log level
        /// </summary>
        public int SNLogLevel
        {
            // Defaults to 2 in CreateIniFileWithDefaults. ReadIniFile parses it with no try block,
            // so non-numeric text in Folders/SNLogLevel throws out of ReadIniFile and leaves all
            // later fields unread.
            get{return snLogLevel;}
            // Stored in the Folders section rather than Preferences; ReadIniFile and
            // CreateIniFileWithDefaults use that same section, and a change here must be made in
            // all three places.
            set {snLogLevel=value;tp.IniWriteValue("Folders","SNLogLevel",Convert.ToString(snLogLevel));}
        }
        /// <summary>
        /// Max LOS Log size
        /// </summary>
        public int MaxLogSize
        {get{return maxLogSize;}
            // Any int is accepted and written as decimal text, e.g. the default 1 becomes "1"; no
            // range check happens here or when ReadIniFile parses it.
            set {maxLogSize=value;tp.IniWriteValue("Folders","MaxLogSize",Convert.ToString(maxLogSize));}}
        /// <summary>
        /// Number of days between clone folder switch
        /// </summary>
        public int MaxFileCloneDaysArch
        {get{return maxFileCloneDaysArch;}
            // Default 10 from CreateIniFileWithDefaults; read back under Folders without a try
            // block, like the other integers read in that group.
            set{maxFileCloneDaysArch=value;tp.IniWriteValue("Folders","MaxFileCloneDaysArch",Convert.ToString(maxFileCloneDaysArch));}}
        /// <summary>
        /// Overall LOS log size
        /// </summary>
        public int OverAllLogSize
        {get{return overAllLogSize;}
            // Default 12; stored under Folders next to MaxLogSize and parsed the same way in
            // ReadIniFile.
            set {overAllLogSize=value;tp.IniWriteValue("Folders","OverAllLogSize",Convert.ToString(overAllLogSize));}}
        /// <summary>
        /// Customizable settings of LOS Network interfaces
        /// </summary>
        public string NetworkInterfaceSettings
        {get{return networkInterfaceSettings;}
            // The string is written as given. CreateIniFileWithDefaults stores an empty string,
            // and ReadIniFile sets it to an empty string only if the read itself throws.
            set{networkInterfaceSettings=value;tp.IniWriteValue("Preferences","NetworkInterfaceSettings",networkInterfaceSettings);}}
        /// <summary>
        /// Level of exchange support
        /// </summary>
        public int ExchangeSupport
        {
            // Read-only. ReadIniFile replaces a stored 0 with 1 and writes the 1 back, so after a
            // successful read this is never 0; e.g. 0 becomes 1 in field and file, while 3 or -1
            // is kept unchanged.
            get{ return exchangeSupport;}
        }
        #endregion
        /// <summary>
        /// Current language string
        /// </summary>
        public string Language
        {
            // Holds one of Deutsch, Espanol, Français, Nederlands, Norsk, Polish or English after
            // CreateIniFileWithDefaults, but after ReadIniFile it is whatever text
            // Preferences/Language contains, with no check against that list.
            get{return language;}
            set
            {
                // Writes the text as given; no mapping from a language code happens here, only in
                // CreateIniFileWithDefaults.
                language = value; tp.IniWriteValue("Preferences","Language",language);
            }
        }
        /// <summary>
        /// OSLog log level
        /// </summary>
        public int OSLogLevel
        {
            // OSLog, OWLog, OLLog and Membership each have their own key named LogLevel; only the
            // section name keeps them apart, so this setter must keep the OSLog section.
            get {return osLogLevel;}
            // Written as decimal text; default 2, and ReadIniFile parses it without a try block.
            set{osLogLevel=value;tp.IniWriteValue("OSLog","LogLevel",Convert.ToString(osLogLevel));}
        }
        /// <summary>
        /// OWLog log level
        /// </summary>
        public int OWLogLevel
        {get{return owLogLevel;}
            // Goes to OWLog/LogLevel, separate from OSLog/LogLevel; default 2.
            set{owLogLevel=value;tp.IniWriteValue("OWLog","LogLevel",Convert.ToString(owLogLevel));}
        }
        /// <summary>
        /// Path to OSLog.txt file
        /// </summary>
        public string OSLogFile
        {get{return osLogFile;}}
        /// <summary>
        /// Path to OWLog.txt file
        /// </summary>
        public string OWLogFile
        {get{return owLogFile;}}
        /// <summary>
        /// The level of compression
        /// </summary>
        public int CompressLevel
        {get{return compressLevel;}}
        /// <summary>
        /// CheckPrivate flag
        /// </summary>
        public bool CheckPrivate
        {
            // Read-only; stored in the OWLog section rather than Preferences, default true, and
            // parsed without a try block, so text other than true or false throws out of
            // ReadIniFile.
            get{return checkPrivate;}
        }
        /// <summary>
        /// Popup for error messages
        /// </summary>
        public bool MessageErrors
        {
            // Default true. ReadIniFile reads it first in the Preferences group with no try block,
            // so bad text here stops all of Preferences from being read.
            get{ return messageErrors; }
            set{  messageErrors=value; tp.IniWriteValue("Preferences","MessageErrors",Convert.ToString(messageErrors));}        
        }
        /// <summary>
        /// StartWithWindows flag
        /// </summary>
        public bool StartWithWindows
        {
            // When ReadIniFile finds this key empty it assigns true through this property, so the
            // setter writes "True" before the value is read back.
            get{ return startWithWindows;}
            set
            { startWithWindows=value; tp.IniWriteValue("Preferences","StartWithWindows",Convert.ToString(startWithWindows));}
        }
        /// <summary>
        /// AllowRemovableDrives
        /// </summary>
        public bool AllowRemovableDrives
        {
            // Default false; the ReadIniFile catch also falls back to false.
            get{ return allowRemovableDrives; } 
            set
            {
                allowRemovableDrives=value;tp.IniWriteValue("Preferences","AllowRemovableDrives",Convert.ToString(allowRemovableDrives));
            }
        }     
        /// <summary>
        /// SearchForUpdate
        /// </summary>
        public bool SearchForUpdate
        {
            // Default true; parsed without a try block in ReadIniFile.
            get{ return searchForUpdate; }
            set
            {
                searchForUpdate=value;tp.IniWriteValue("Preferences","SearchForUpdate",Convert.ToString(searchForUpdate));
            }
        }
        /// <summary>
        /// ConfirmAddedSubfoldersAutomatically
        /// </summary>
        public bool ConfirmAddedSubfoldersAutomatically
        {
            // The field initializer and CreateIniFileWithDefaults give false, while the
            // ReadIniFile catch sets true when the stored text cannot be parsed, e.g. "yes" yields
            // true.
            get{ return confirmAddedSubfoldersAutomatically; }
            set
            {
                confirmAddedSubfoldersAutomatically=value;tp.IniWriteValue("Preferences","ConfirmAddedSubfoldersAutomatically",Convert.ToString(confirmAddedSubfoldersAutomatically));
            }
        }
        /// <summary>
        /// AddSubfoldersAutomatically
        /// </summary>
        public bool AddSubfoldersAutomatically
        {
            // Default true, and the ReadIniFile catch also falls back to true.
            get{ return addSubfoldersAutomatically; }
            set
            {
                addSubfoldersAutomatically=value;tp.IniWriteValue("Preferences","AddSubfoldersAutomatically",Convert.ToString(addSubfoldersAutomatically));
            }
        }
        /// <summary>
        /// Automatically solve conflicts flag
        /// </summary>
        public bool AutomaticConflictSolution
        {
            // Default false everywhere, including the ReadIniFile catch.
            get{ return automaticConflictSolution; }
            set
            {
                automaticConflictSolution=value;tp.IniWriteValue("Preferences","AutomaticConflictSolution",Convert.ToString(automaticConflictSolution));
            }
        }
        /// <summary>
        /// FastSync
        /// </summary>
        public bool FastSync
        {
            // Default false; the ReadIniFile catch gives false too.
            get{ return fastSync; }
            set
            {
                fastSync=value; tp.IniWriteValue("Preferences","FastSync",Convert.ToString(fastSync));
            }
        }
        /// <summary>
        /// CompressDatabaseOnNextStartup
        /// </summary>
        public bool CompressDatabaseOnNextStartup
        {
            // The setter persists the flag at once, and nothing in this class clears it after a
            // read, so a true value stays in the file until something sets it back to false.
            get{ return compressDatabaseOnNextStartup;}
            set
            {
                compressDatabaseOnNextStartup=value; tp.IniWriteValue("Preferences","CompressDatabaseOnNextStartup",Convert.ToString(compressDatabaseOnNextStartup));}
        }
        /// <summary>
        /// Hide Outlook Window flag
        /// </summary>
        public bool HideOutlook
        {
            // Stored as Preferences/HideOutlook; default false, including the ReadIniFile catch.
            get{ return hideOutlook; } 
            set
            {
                hideOutlook=value;tp.IniWriteValue("Preferences","HideOutlook",Convert.ToString(hideOutlook));
            }
        }
        /// <summary>
        /// DoNotRememberLicense
        /// </summary>
        public bool DoNotRememberLicense
        {
            // Backed by the field se, which ReadIniFile fills from
            // Preferences/DoNotRememberLicense with false as the catch value.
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
            // ReadIniFile passes Convert.ToString(true), not the current field, as the third
            // argument for this key, unlike the other reads; its catch also gives true.
            get{return energySaveCheckEnabled;} set{energySaveCheckEnabled=value;tp.IniWriteValue("Preferences","EnergySaveCheckEnabled",Convert.ToString(energySaveCheckEnabled));}
        }
        /// <summary>
        /// DB peer id to be removed
        /// </summary>
        public int PeerToRemove
        {
            // Starts at 0 from the field initializer. CreateIniFileWithDefaults does not write
            // this key, so it appears in the file only once this setter runs.
            get{ return peerToRemove; }
            set
            {
                // Written as decimal text under Preferences; ReadIniFile falls back to 0 when the
                // text is not a whole number.
                peerToRemove=value; tp.IniWriteValue("Preferences","PeerToRemove",Convert.ToString(peerToRemove));
            }
        }
        // Readonly properties
        /// <summary>
        /// SuppressNonWatched
        /// </summary>
        public bool SuppressNonWatched
        {get{return suppressNonWatched;}}
        /// <summary>
        /// Check if error displayed
        /// </summary>
        public bool ShowNotProcessedNotifsError
        {get{return showNotProcessedNotifsError;}}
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
            // Read from Folders without a try block, unlike SyncStatusDetails and ShowUnreadPopup,
            // which ReadIniFile reads right after it inside try blocks.
            get{ return shortcuts;} 
            set
            {
                shortcuts=value; tp.IniWriteValue("Folders","Shortcuts",Convert.ToString(shortcuts));
            }
        }
        /// <summary>
        /// SyncStatusDetails
        /// </summary>
        public bool SyncStatusDetails
        {
            // Default false; stored under Folders, and the ReadIniFile catch gives false.
            get{ return syncStatusDetails; } 
            set
            {syncStatusDetails=value;tp.IniWriteValue("Folders","SyncStatusDetails",Convert.ToString(syncStatusDetails));}
        }
        /// <summary>
        /// ShowUnreadPopup
        /// </summary>
        public bool ShowUnreadPopup
        {
            // CreateIniFileWithDefaults never assigns this field, so it writes whatever the field
            // holds at that moment, false on a fresh object.
            get{return showUnreadPopup;}
            set
            {
                showUnreadPopup=value; tp.IniWriteValue("Folders","ShowUnreadPopup",Convert.ToString(showUnreadPopup));
            }
        }
        /// <summary>
        /// StartTabFiles
        /// </summary>
        public bool StartTabFiles
        {
            // ReadIniFile fills it from Preferences/StartTabFiles, with true as the catch value.
            get{return startTabFiles;}
            // Only the field changes; no key is written, so this value lasts until the next
            // ReadIniFile or CreateIniFileWithDefaults overwrites it from or into the file.
            set{startTabFiles=value;}
        }
        /// <summary>
        /// Known file path
        /// </summary>
        public string KnownFilePath
        {
            // Empty string after CreateIniFileWithDefaults; after ReadIniFile it is the text of
            // Folders/KnownFilePath.
            get{return knownFilePath;}
            set
            {
                knownFilePath = value;
                // Convert.ToString on a string returns that string, so the path is stored exactly
                // as given.
                tp.IniWriteValue("Folders","KnownFilePath",Convert.ToString(knownFilePath));
            }
        }
        /// <summary>
        /// AutomaticLoadControlEnabled
        /// </summary>
        public bool AutomaticLoadControlEnabled
        {
            // Default false, including the ReadIniFile catch.
            get{ return automaticLoadControlEnabled; } 
            set
            {
                automaticLoadControlEnabled=value;tp.IniWriteValue("Preferences","AutomaticLoadControlEnabled",Convert.ToString(automaticLoadControlEnabled));}
        }
        /// <summary>
        /// ShowAutomaticLoadControl
        /// </summary>
        public bool ShowAutomaticLoadControl
        {
            // Default false, including the ReadIniFile catch.
            get{ return showAutomaticLoadControl; }
            set
            {
                showAutomaticLoadControl=value;tp.IniWriteValue("Preferences","ShowAutomaticLoadControl",Convert.ToString(showAutomaticLoadControl));
            }
        }
        #region Disk Quota
        /// <summary>
        /// Disk Quota Monitoring
        /// </summary>
        public bool DiskQuotaMonitoringEnabled
        {
            // Default false; the quota fields start at their type defaults, the same values
            // CreateIniFileWithDefaults writes.
            get{ return diskQuotaMonitoringEnabled; } 
            set
            {
                diskQuotaMonitoringEnabled=value;tp.IniWriteValue("Preferences","DiskQuotaMonitoringEnabled",Convert.ToString(diskQuotaMonitoringEnabled));
            }
        }
        /// <summary>
        /// Monitoring warn type
        /// </summary>
        public int DiskQuotaWarningType
        {
            // Any int is stored; default 0, and ReadIniFile falls back to 0 on text that is not a
            // whole number.
            get{ return diskQuotaWarningType; }
            set
            {
                diskQuotaWarningType=value;tp.IniWriteValue("Preferences","DiskQuotaWarningType",diskQuotaWarningType.ToString());
            }
        }
        /// <summary>
        /// Monitoring warn threshold
        /// </summary>
        public int DiskQuotaMonitoringSize
        {
            // Stored as plain integer text with no unit conversion in this class; default 0.
            get{ return diskQuotaMonitoringSize; } 
            set
            {
                diskQuotaMonitoringSize=value;tp.IniWriteValue("Preferences","DiskQuotaMonitoringSize",diskQuotaMonitoringSize.ToString());
            }
        }
        #endregion
        #region Network
        /// <summary>
        /// AutoProxyFound
        /// </summary>
        public bool AutoProxyFound
        {
            // Default false; the ReadIniFile catch also gives false.
            get{ return autoProxyFound; }
            set
            {
                autoProxyFound=value;tp.IniWriteValue("Preferences","AutoProxyFound",Convert.ToString(autoProxyFound));
            }
        }
        /// <summary>
        /// AutomaticProxy
        /// </summary>
        public bool AutomaticProxy
        {
            // The field initializer and CreateIniFileWithDefaults give true, but the ReadIniFile
            // catch sets false when the stored text cannot be parsed.
            get{return automaticProxy;}
            set{automaticProxy=value;tp.IniWriteValue("Preferences","AutomaticProxy",Convert.ToString(automaticProxy));}
        }
        /// <summary>
        /// AutomaticProxyAddress
        /// </summary>
        public string AutomaticProxyAddress
        {
            // Stored as given; empty by default, and the ReadIniFile catch gives an empty string.
            get{return automaticProxyAddress;}
            set{automaticProxyAddress=value;tp.IniWriteValue("Preferences","AutomaticProxyAddress",Convert.ToString(automaticProxyAddress));}
        }
        /// <summary>
        /// AutomaticProxyPort
        /// </summary>
        public int AutomaticProxyPort
        {
            // No range check here or in ReadIniFile, so any int, even one outside 0 to 65535, is
            // stored; default 0.
            get{return automaticProxyPort;}
            set
            {
                automaticProxyPort=value;tp.IniWriteValue("Preferences","AutomaticProxyPort",automaticProxyPort.ToString());
            }
        }
        /// <summary>
        /// AutomaticProxyType
        /// </summary>
        public string AutomaticProxyType
        {
            // Free text stored as given; empty by default.
            get{ return automaticProxyType; } 
            set
            {
                automaticProxyType=value;tp.IniWriteValue("Preferences","AutomaticProxyType",Convert.ToString(automaticProxyType));
            }
        }   
        /// <summary>
        /// ManualProxy
        /// </summary>
        public bool ManualProxy
        {
            // Default false, including the ReadIniFile catch.
            get{ return manualProxy; }
            set
            {
                manualProxy=value;tp.IniWriteValue("Preferences","ManualProxy",Convert.ToString(manualProxy));
            }
        }   
        /// <summary>
        /// ManualProxyAddress
        /// </summary>
        public string ManualProxyAddress
        {
            // Stored as given; empty by default.
            get{ return manualProxyAddress; }
            set
            {
                manualProxyAddress=value;tp.IniWriteValue("Preferences","ManualProxyAddress",Convert.ToString(manualProxyAddress));
            }
        }
        /// <summary>
        /// ManualProxyPort
        /// </summary>
        public int ManualProxyPort
        {
            // Stored as decimal text with no range check; default 0, and 0 is also the ReadIniFile
            // catch value.
            get{ return manualProxyPort; }
            set
            {
                manualProxyPort=value;tp.IniWriteValue("Preferences","ManualProxyPort",manualProxyPort.ToString());
            }
        }
        /// <summary>
        /// ManualProxyType
        /// </summary>
        public string ManualProxyType
        {
            // Free text stored as given; empty by default.
            get{ return manualProxyType; }
            set
            {
                manualProxyType=value;tp.IniWriteValue("Preferences","ManualProxyType",Convert.ToString(manualProxyType));
            }
        }
        /// <summary>
        /// SyncSpecialMessageTypesEnabled
        /// </summary>
        public bool SyncSpecialMessageTypesEnabled
        {
            // Default false, including the ReadIniFile catch.
            get{ return syncSpecialMessageTypesEnabled; } set{syncSpecialMessageTypesEnabled=value;tp.IniWriteValue("Preferences","SyncSpecialMessageTypesEnabled",Convert.ToString(syncSpecialMessageTypesEnabled));}}
        /// <summary>
        /// File age value for cleanup deletion mechanism.
        /// </summary>
        public int AgeFilesToCleanup
        {get{return ageFilesToCleanup;} set{ageFilesToCleanup=value;tp.IniWriteValue("Preferences","AgeFilesToCleanup",ageFilesToCleanup.ToString());}}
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
        private string iniFileName;

        /// <summary>
        /// Starting at true means StartTabFiles reports true even before any read;
        /// CreateIniFileWithDefaults and the ReadIniFile catch also use true.
        /// </summary>
        private bool startTabFiles=true; // tabFiles startup page
        private bool balloonTipsEnabled=true; // Balloon tips enabled

        private bool diskQuotaMonitoringEnabled; // DiskQuotaMonitoringEnabled
        private int diskQuotaWarningType; // DiskQuotaWarningType
        private int diskQuotaMonitoringSize; // DiskQuotaMonitoringSize

        /// <summary>
        /// Only CreateIniFileWithDefaults assigns this, to the config folder path, and writes it as
        /// Folders/QueryMonitor.
        /// </summary>
        private string queryMonitorPath; // MainfolderPath
        private string configFolderPath; // ConfigPath
        private string translationPath; // TranslationPath
        private string legitimationPath; // LegitimationPath
        private string notificationPath; // NotificationPath
        private string tempPath; // TempPath
        private string logPath; // LogPath
        private string testPath; // TestPath
        private string fileSharingPath; // FileSharingPath
        private string versionDBPath; // VersionDBPath
        private int delayRemoveRequests; // DelayRemoveRequests
        private int delayRemoveResponses; // DelayRemoveResponses
        private int snLogLevel; // SNLogLevel
        private int maxLogSize; // MaxLogSize
        private int maxFileCloneDaysArch; // MaxFileCloneDaysArch
        private int overAllLogSize; // OverAllLogSize
        private int exchangeSupport; // ExchangeSupport
        private string language; // Language
        private int osLogLevel; // OSLogLevel
        private int owLogLevel; // OWLogLevel
        /// <summary>
        /// No property exposes the OLLog values; this field and olLogFile come from the OLLog
        /// section, which ReadIniFile fills in when its LogFile key is empty.
        /// </summary>
        private int olLogLevel;
        /// <summary>
        /// Holds the Membership LogLevel value, 2 by default; rt holds the matching Membership
        /// LogFile path.
        /// </summary>
        private int rp;
        private string osLogFile; // OSLogFile
        private string owLogFile; // OWLogFile
        private string olLogFile;
        /// <summary>
        /// Built as requests.txt inside the logs folder, both by CreateIniFileWithDefaults and by
        /// ReadIniFile when Membership/LogFile is empty.
        /// </summary>
        private string rt;
        private int compressLevel; // CompressLevel
        private bool checkPrivate; // CheckPrivate
        private bool messageErrors; // MessageErrors
        private bool searchForUpdate; // SearchForUpdate
        private bool startWithWindows; // StartWithWindows
        private bool allowRemovableDrives; // AllowRemovableDrives
        /// <summary>
        /// Raw long behind LastDateTrialScreenDisplayed; 0 on a fresh object and after unparsable
        /// text.
        /// </summary>
        private long sq; // LastDateTrialScreenDisplayed
        private bool reportStats=false; // ReportStats

        private bool fastSync; // FastSync
        private bool automaticConflictSolution; // AutomaticConflictsolution
        private bool addSubfoldersAutomatically; // AddSubfoldersAutomatically
        private bool confirmAddedSubfoldersAutomatically=false; // ConfirmAddedSubfoldersAutomatically
        /// <summary>
        /// Backs DoNotRememberLicense; false by default.
        /// </summary>
        private bool se; // DoNotRememberLicense
        private bool energySaveCheckEnabled; // EnergySaveCheckEnabled
        private bool hideOutlook; // HideOutlookArchive
        private bool compressDatabaseOnNextStartup=false; // CompressDatabaseOnNextStartup
        private bool suppressNonWatched; // SuppressNonWatched
        private bool showNotProcessedNotifsError=false; // ShowNotProcessedNotifsError
        private int peerToRemove=0; // PeerToRemove
        private string knownFilePath;
        /// <summary>
        /// Starts false; stored under Folders with the key Shortcuts.
        /// </summary>
        private bool shortcuts = false; // ShoutcutKey
        private bool syncStatusDetails = false; // SyncStatusDetailsToSN
        private bool showUnreadPopup=false; // ShowUnreadPopup in tray
        private bool automaticLoadControlEnabled=false; // AutomaticLoadControlEnabled
        private bool showAutomaticLoadControl=false; // ShowAutomaticLoadControl
        private string networkInterfaceSettings;//NetworkInterfaceSettings

        private bool autoProxyFound;// AutoProxyFound
        /// <summary>
        /// Starts true, matching CreateIniFileWithDefaults, though the ReadIniFile catch uses
        /// false.
        /// </summary>
        private bool automaticProxy=true; // AutomaticProxy
        private string automaticProxyAddress=String.Empty;// AutomaticProxyAddress
        private int automaticProxyPort=0;// AutomaticProxyPort
        private string automaticProxyType=String.Empty;// AutomaticProxyType
        private bool manualProxy=false; // ManualProxy
        private string manualProxyAddress=String.Empty;// ManualProxyAddress
        private int manualProxyPort=0;// ManualProxyPort
        private string manualProxyType=String.Empty;// ManualProxyType
        /// <summary>
        /// tf, tg and th hold the Membership Licensee, ProductInfo and ActivationKey values.
        /// ReadIniFile writes "Unregistered", "Trial" and an empty string to those keys on every
        /// call and then reads them back into these fields.
        /// </summary>
        private string tf=String.Empty; // Licensee 
        private string tg=String.Empty; // Product info
        private string th=String.Empty; // Activation key
        /// <summary>
        /// ti, tj, tk, tl and tm are assigned only in ReadIniFile, from Folders keys, each falling
        /// back to 0; CreateIniFileWithDefaults writes whatever they hold, 0 on a fresh object.
        /// </summary>
        private int ti; // CustomCountOfOLPeers
        private int tj; // CustomCountOfFSPeers
        private int tk; // CustomCountOfFSNetworks
        private int tl; // CustomCountOfOLNetworks
        private int tm; // CustomCountOfOLFolders
        private bool syncSpecialMessageTypesEnabled=false; // SyncSpecialMessageTypesEnabled
        /// <summary>
        /// 21 is also the value CreateIniFileWithDefaults writes and the one ReadIniFile falls back
        /// to.
        /// </summary>
        private int ageFilesToCleanup=21; // AgeFilesToCleanup days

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
            // Only binds the handler to the path; nothing is read or created here, so until
            // CreateIniFileWithDefaults or ReadIniFile runs the fields hold their initializers,
            // e.g. ageFilesToCleanup is 21 and the path strings are null.
            iniFileName=iniFile;tp=new IniIO(iniFileName);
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
            if(languageCode=="de" || languageCode=="DE" || languageCode=="deu" || languageCode=="Deutsch" || languageCode=="de_CH"){language="Deutsch";}
            else if(languageCode=="es" || languageCode=="ES" || languageCode=="esp" || languageCode=="Espanol" || languageCode=="es_ES" || languageCode=="ES_ES" || languageCode=="es_MX" || languageCode=="es_AR" || languageCode=="es_CO" || languageCode=="es_CL" || languageCode=="es_PE" || languageCode=="es_VE" || languageCode=="es_EC" || languageCode=="es_GT" || languageCode=="es_CU" || languageCode=="es_BO" || languageCode=="es_DO" || languageCode=="es_HN" || languageCode=="es_PY" || languageCode=="es_SV" || languageCode=="es_NI"){language="Espanol";}
            else if(languageCode=="fr" || languageCode=="FR"){language="Français";}
            else if(languageCode=="nl" || languageCode=="NL" || languageCode=="nld" || languageCode=="Nederland" || languageCode=="nl_NL"){language="Nederlands";}
            else if(languageCode=="no" || languageCode=="NO" || languageCode=="NOR" || languageCode=="nor" || languageCode=="Norsk" || languageCode=="no_NO"){language="Norsk";}
            else if(languageCode=="pl" || languageCode=="PL"){language="Polish";}
            else{language="English";}
           
            #region Folder paths initialization
            // Language has by now been chosen by exact, case-sensitive matches above: "es_MX"
            // gives Espanol, "de_CH" gives Deutsch, but "de_DE", "fr_FR" or "Es" fall through to
            // English. Each folder below is a direct child of configPath, e.g. "C:\Data\App"
            // yields "C:\Data\App\temporary".
            tempPath=configPath+Path.DirectorySeparatorChar+"temporary";
            // "Config", as SyncInfo names the folder of this file (one folder on a case-sensitive file system too).
            configFolderPath=configPath+Path.DirectorySeparatorChar+"Config";
            // QueryMonitor and VersionDBPath both start as the config folder itself rather than a
            // subfolder.
            queryMonitorPath=configFolderPath;
            // Joined with Path.DirectorySeparatorChar, so on a system whose separator is "/" the
            // result uses "/" as well.
            notificationPath=configPath+Path.DirectorySeparatorChar+"notification";
            legitimationPath=configPath+Path.DirectorySeparatorChar+"legitimation";
            translationPath=configPath+Path.DirectorySeparatorChar+"translation";
            testPath=configPath+Path.DirectorySeparatorChar+"testfiles";
            logPath=configPath+Path.DirectorySeparatorChar+"logs";
            fileSharingPath=configPath+Path.DirectorySeparatorChar+"room";
            // The version database shares the config folder; ReadIniFile writes this same folder
            // into the file if the key is ever empty.
            versionDBPath=configFolderPath;
            #endregion
            #region Set default values
            // These two integers are stored unchanged and parsed back without a try block by
            // ReadIniFile.
            delayRemoveRequests=1440;
            delayRemoveResponses=10;
            snLogLevel=2;
            maxLogSize=1;
            maxFileCloneDaysArch=10;
            overAllLogSize=12;
            exchangeSupport=1;
            // set the default log levels
            osLogLevel=2;
            // OWLog, OLLog and the Membership level rp all start at 2, the same as OSLog.
            owLogLevel=2;
            olLogLevel=2;
            rp=2;
            // Log files sit in configPath plus "logs", the same folder as logPath; e.g.
            // "C:\Data\App" gives "C:\Data\App\logs\OSLog.txt".
            osLogFile=string.Concat(configPath,Path.DirectorySeparatorChar,"logs",Path.DirectorySeparatorChar,"OSLog.txt");
            owLogFile=string.Concat(configPath,Path.DirectorySeparatorChar,"logs",Path.DirectorySeparatorChar,"OWLog.txt");
            // These OLLog and Membership paths match what ReadIniFile rebuilds from logPath when
            // their LogFile keys are empty, provided LogPath in the file is not changed.
            olLogFile=string.Concat(configPath,Path.DirectorySeparatorChar,"logs",Path.DirectorySeparatorChar,"OLLog1.txt");
            rt=string.Concat(configPath,Path.DirectorySeparatorChar,"logs",Path.DirectorySeparatorChar,"requests.txt");
            compressLevel=6; // set the comression level
            checkPrivate=true; // check for users private
            messageErrors=true; // error messages enabled:
            searchForUpdate=true; //SearchForUpdate
            startWithWindows=true;  // start with windows
            allowRemovableDrives=false; // allow removable drives
            suppressNonWatched=true; // suppress nonwatched
            showNotProcessedNotifsError=false; // show deny error files
            startTabFiles=true; // tabFiles startup page
            shortcuts=false; // shortcuts
            syncStatusDetails=false; // communityStatusSharing
            fastSync=false; //fast sync
            automaticConflictSolution=false; // automatic conflict solution
            addSubfoldersAutomatically=true; // automatically add subfolders
            confirmAddedSubfoldersAutomatically=false; // do not ask again
            se=false; // do not remember license
            hideOutlook=false; // hideOLWatch
            balloonTipsEnabled=true; // balloon tips
            reportStats=false; // report statistics
            energySaveCheckEnabled=true; // energy save mode
            compressDatabaseOnNextStartup=false; // compress database on next start
            // An empty string rather than null, so the write below stores an empty value.
            knownFilePath=String.Empty;
            automaticLoadControlEnabled=false; // AutomaticLoadControlEnabled
            showAutomaticLoadControl=false; // ShowAutomaticLoadControl
            networkInterfaceSettings=String.Empty;
            diskQuotaMonitoringEnabled=false;
            diskQuotaWarningType=0;
            diskQuotaMonitoringSize=0;
            autoProxyFound=false;
            automaticProxy=true;
            automaticProxyAddress=String.Empty;
            automaticProxyPort=0;
            automaticProxyType=String.Empty;
            manualProxy=false;
            manualProxyAddress=String.Empty;
            manualProxyPort=0;
            manualProxyType=String.Empty;
            // The same three values ReadIniFile writes to Membership on every call.
            tf="Unregistered";
            tg="Trial";
            th=String.Empty;
            syncSpecialMessageTypesEnabled=false;
            // Matches the field initializer and the ReadIniFile catch.
            ageFilesToCleanup=21;
            #endregion  
            #region Write to ini file
            // clear the ini file before writing the initial values
            System.IO.File.WriteAllText(iniFileName, String.Empty, System.Text.Encoding.Unicode);
            #region Folders
            // The file was just emptied and rewritten with Encoding.Unicode, which
            // File.WriteAllText saves as UTF-16 with a byte order mark, so keys not written below,
            // such as PeerToRemove or LastDateTrialScreenDisplayed, are gone after this method.
            tp.IniWriteValue("Folders","TempPath",tempPath);
            tp.IniWriteValue("Folders","ConfigPath",configFolderPath);
            // Written from queryMonitorPath, which equals the config folder here.
            tp.IniWriteValue("Folders","QueryMonitor",queryMonitorPath);        
            tp.IniWriteValue("Folders","NotificationPath",notificationPath);
            tp.IniWriteValue("Folders","LegitimationPath",legitimationPath);
            tp.IniWriteValue("Folders","TranslationPath",translationPath);
            tp.IniWriteValue("Folders","TestPath",testPath);
            tp.IniWriteValue("Folders","LogPath",logPath);
            tp.IniWriteValue("Folders","FileSharingPath",fileSharingPath);
            tp.IniWriteValue("Folders","VersionDBPath",versionDBPath);
            // Integers are stored as decimal text, e.g. 1440 becomes "1440".
            tp.IniWriteValue("Folders","DelayRemoveRequests",Convert.ToString(delayRemoveRequests));
            tp.IniWriteValue("Folders","DelayRemoveResponses",Convert.ToString(delayRemoveResponses));
            tp.IniWriteValue("Folders","SNLogLevel",Convert.ToString(snLogLevel));
            tp.IniWriteValue("Folders","MaxLogSize",Convert.ToString(maxLogSize));
            tp.IniWriteValue("Folders","MaxFileCloneDaysArch",Convert.ToString(maxFileCloneDaysArch));
            tp.IniWriteValue("Folders","OverAllLogSize",Convert.ToString(overAllLogSize));
            // Shortcuts, SyncStatusDetails and ShowUnreadPopup live under Folders, the same
            // section their setters and ReadIniFile use.
            tp.IniWriteValue("Folders","Shortcuts",Convert.ToString(shortcuts));
            tp.IniWriteValue("Folders","SyncStatusDetails",Convert.ToString(syncStatusDetails));
            tp.IniWriteValue("Folders","ShowUnreadPopup",Convert.ToString(showUnreadPopup));
            // The five custom counts are written with whatever the fields hold, since this method
            // never assigns them; on a fresh object each is 0.
            tp.IniWriteValue("Folders","CustomCountOfOLPeers",Convert.ToString(ti));
            tp.IniWriteValue("Folders","CustomCountOfFSPeers",Convert.ToString(tj));
            tp.IniWriteValue("Folders","CustomCountOfFSNetworks",Convert.ToString(tk));
            tp.IniWriteValue("Folders","CustomCountOfOLNetworks",Convert.ToString(tl));
            tp.IniWriteValue("Folders","CustomCountOfOLFolders",Convert.ToString(tm));
            tp.IniWriteValue("Folders","KnownFilePath",knownFilePath);
            #endregion
            #region Preferences
            // Goes through the Language getter, which returns the name chosen at the top of this
            // method.
            tp.IniWriteValue("Preferences","Language",Language);
            tp.IniWriteValue("Preferences","MessageErrors",Convert.ToString(messageErrors));
            tp.IniWriteValue("Preferences","SearchForUpdate",Convert.ToString(searchForUpdate));
            tp.IniWriteValue("Preferences","StartWithWindows",Convert.ToString(startWithWindows));
            tp.IniWriteValue("Preferences","AllowRemovableDrives",Convert.ToString(allowRemovableDrives));
            tp.IniWriteValue("Preferences","SuppressNonWatched",Convert.ToString(suppressNonWatched));
            tp.IniWriteValue("Preferences","ShowNotProcessedNotifsError",Convert.ToString(showNotProcessedNotifsError));
            tp.IniWriteValue("Preferences","FastSync",Convert.ToString(fastSync));
            tp.IniWriteValue("Preferences","AutomaticConflictSolution",Convert.ToString(automaticConflictSolution));
            tp.IniWriteValue("Preferences","AddSubfoldersAutomatically",Convert.ToString(addSubfoldersAutomatically));
            tp.IniWriteValue("Preferences","ConfirmAddedSubfoldersAutomatically",Convert.ToString(confirmAddedSubfoldersAutomatically));
            tp.IniWriteValue("Preferences","HideOutlook",Convert.ToString(hideOutlook));// HIDE WINDOW
            tp.IniWriteValue("Preferences","DoNotRememberLicense",Convert.ToString(se));
            tp.IniWriteValue("Preferences","BalloonTipsEnabled",Convert.ToString(balloonTipsEnabled));
            tp.IniWriteValue("Preferences","ReportStats",Convert.ToString(reportStats));
            tp.IniWriteValue("Preferences","EnergySaveCheckEnabled",Convert.ToString(energySaveCheckEnabled));
            tp.IniWriteValue("Preferences","CompressDatabaseOnNextStartup",Convert.ToString(compressDatabaseOnNextStartup));
            // StartTabFiles is written here although its setter never writes it, so the file
            // always holds true after this method.
            tp.IniWriteValue("Preferences","StartTabFiles",Convert.ToString(startTabFiles));
            tp.IniWriteValue("Preferences","AutomaticLoadControlEnabled",Convert.ToString(automaticLoadControlEnabled));
            tp.IniWriteValue("Preferences","ShowAutomaticLoadControl",Convert.ToString(showAutomaticLoadControl));
            tp.IniWriteValue("Preferences","NetworkInterfaceSettings",networkInterfaceSettings);
            tp.IniWriteValue("Preferences","DiskQuotaMonitoringEnabled",Convert.ToString(diskQuotaMonitoringEnabled));
            tp.IniWriteValue("Preferences","DiskQuotaWarningType",Convert.ToString(diskQuotaWarningType));
            tp.IniWriteValue("Preferences","DiskQuotaMonitoringSize",Convert.ToString(diskQuotaMonitoringSize));
            tp.IniWriteValue("Preferences","AutoProxyFound",Convert.ToString(autoProxyFound));
            tp.IniWriteValue("Preferences","AutomaticProxy",Convert.ToString(automaticProxy));
            tp.IniWriteValue("Preferences","AutomaticProxyAddress",Convert.ToString(automaticProxyAddress));
            tp.IniWriteValue("Preferences","AutomaticProxyPort",Convert.ToString(automaticProxyPort));
            tp.IniWriteValue("Preferences","AutomaticProxyType",Convert.ToString(automaticProxyType));
            tp.IniWriteValue("Preferences","ManualProxy",Convert.ToString(manualProxy));
            tp.IniWriteValue("Preferences","ManualProxyAddress",Convert.ToString(manualProxyAddress));
            tp.IniWriteValue("Preferences","ManualProxyPort",Convert.ToString(manualProxyPort));
            tp.IniWriteValue("Preferences","ManualProxyType",Convert.ToString(manualProxyType));
            tp.IniWriteValue("Preferences","SyncSpecialMessageTypesEnabled",Convert.ToString(syncSpecialMessageTypesEnabled));
            tp.IniWriteValue("Preferences","AgeFilesToCleanup",Convert.ToString(ageFilesToCleanup));
            #endregion
            #region OSLog
            // The default of 1 is already non-zero, so ReadIniFile's repair of a stored 0 does not
            // touch a freshly created file.
            tp.IniWriteValue("OSLog","ExchangeSupport",Convert.ToString(exchangeSupport));
            tp.IniWriteValue("OSLog","LogLevel",Convert.ToString(osLogLevel));
            tp.IniWriteValue("OSLog","LogFile",osLogFile);
            tp.IniWriteValue("OSLog","CompressLevel",Convert.ToString(compressLevel));
            #endregion
            #region OWLog
            tp.IniWriteValue("OWLog","LogFile",owLogFile);
            tp.IniWriteValue("OWLog","LogLevel",Convert.ToString(owLogLevel));
            // CheckPrivate is stored in the OWLog section, next to that log's level.
            tp.IniWriteValue("OWLog","CheckPrivate",Convert.ToString(checkPrivate));
            #endregion
            #region OLLog
            // OLLog gets both keys here, so ReadIniFile's fill-in for an empty LogFile does not
            // run on a fresh file.
            tp.IniWriteValue("OLLog","LogFile",olLogFile);
            tp.IniWriteValue("OLLog","LogLevel",Convert.ToString(olLogLevel));
            #endregion
            #region Membership
            tp.IniWriteValue("Membership","LogFile",rt);
            tp.IniWriteValue("Membership","LogLevel",Convert.ToString(rp));
            // Licensee "Unregistered", ProductInfo "Trial" and an empty ActivationKey, the same
            // values ReadIniFile writes again on each call.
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
            configFolderPath=tp.IniReadValue("Folders","ConfigPath",configFolderPath);
            // A folder is created only when the path has more than three parts split at backslashes
            // and at "/" on Linux, once outer backslashes are trimmed. For example, "C:\A\B\C" splits into four parts
            // and is created, while "C:\A\B" splits into three and is left alone, which keeps the
            // shallow folder holding the executable from being created here. The same test guards
            // every folder below.
            if((!Directory.Exists(configFolderPath)) && (configFolderPath.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                // Directory.CreateDirectory also creates any missing parent folders, so one call
                // builds the whole chain for a deep path.
                System.IO.Directory.CreateDirectory(configFolderPath);
            }
            // Each read passes the field's current value as its last argument, so values set by an
            // earlier CreateIniFileWithDefaults on this object are what gets passed; on a fresh
            // object the string fields are still null. Each folder is read first and only then
            // checked and created.
            notificationPath=tp.IniReadValue("Folders","NotificationPath",notificationPath);
            if((!Directory.Exists(notificationPath)) && (notificationPath.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                System.IO.Directory.CreateDirectory(notificationPath);
            }
            translationPath=tp.IniReadValue("Folders","TranslationPath",translationPath);
            // Unlike the other folders, the existence check and creation apply to the parent of
            // translationPath, while the depth test counts translationPath itself; e.g.
            // "C:\Data\App\translation" has four parts, so "C:\Data\App" is created if missing,
            // but not the translation folder.
            if((!Directory.Exists(Directory.GetParent(translationPath).ToString())) && (translationPath.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                System.IO.Directory.CreateDirectory(Directory.GetParent(translationPath).ToString());
            }
            legitimationPath=tp.IniReadValue("Folders","LegitimationPath",legitimationPath);
            if((!Directory.Exists(legitimationPath)) && (legitimationPath.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                System.IO.Directory.CreateDirectory(legitimationPath);
            }
            // logPath must be read before the OLLog and Membership sections below, which build
            // their log file paths from it.
            logPath=tp.IniReadValue("Folders","LogPath",logPath);
            if((!Directory.Exists(logPath)) && (logPath.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                System.IO.Directory.CreateDirectory(logPath);
            }
            tempPath=tp.IniReadValue("Folders","TempPath",tempPath);
            if((!Directory.Exists(tempPath)) && (tempPath.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                System.IO.Directory.CreateDirectory(tempPath);
            }
            testPath=tp.IniReadValue("Folders","TestPath",testPath);
            if((!Directory.Exists(testPath)) && (testPath.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                System.IO.Directory.CreateDirectory(testPath);
            }
            // Folders/FileSharingPath may have been changed through the FileSharingPath setter;
            // this is where that folder is first created.
            fileSharingPath=tp.IniReadValue("Folders","FileSharingPath",fileSharingPath);
            if((!Directory.Exists(fileSharingPath)) && (fileSharingPath.Trim('\\').Split('\\', Path.DirectorySeparatorChar).Length>3))
            {
                System.IO.Directory.CreateDirectory(fileSharingPath);
            }
            // Version DB
            if(tp.IniReadValue("Folders","VersionDBPath")==string.Empty)
            {
                // When VersionDBPath is absent or empty, the config folder path just read from the
                // file is written first, so the following read returns it and the file gains the
                // key; this relies on configFolderPath having been read above.
                tp.IniWriteValue("Folders","VersionDBPath",configFolderPath);
            } 
            versionDBPath=tp.IniReadValue("Folders","VersionDBPath",configFolderPath);
            knownFilePath=tp.IniReadValue("Folders","KnownFilePath",knownFilePath);
            // These six integers and the Shortcuts flag have no try block: Convert.ToInt32 throws
            // FormatException on text such as "abc" or an empty string, which ends ReadIniFile
            // here and leaves every later field at its previous value.
            delayRemoveRequests=Convert.ToInt32(tp.IniReadValue("Folders","DelayRemoveRequests",Convert.ToString(delayRemoveRequests)));
            delayRemoveResponses=Convert.ToInt32(tp.IniReadValue("Folders","DelayRemoveResponses",Convert.ToString(delayRemoveResponses)));
            snLogLevel=Convert.ToInt32(tp.IniReadValue("Folders","SNLogLevel",Convert.ToString(snLogLevel)));
            maxLogSize=Convert.ToInt32(tp.IniReadValue("Folders","MaxLogSize",Convert.ToString(maxLogSize)));
            maxFileCloneDaysArch=Convert.ToInt32(tp.IniReadValue("Folders","MaxFileCloneDaysArch",Convert.ToString(maxFileCloneDaysArch)));
            overAllLogSize=Convert.ToInt32(tp.IniReadValue("Folders","OverAllLogSize",Convert.ToString(overAllLogSize)));
            shortcuts=Convert.ToBoolean(tp.IniReadValue("Folders","Shortcuts",Convert.ToString(shortcuts)));
            // From here each read has its own try block, so bad text resets only that field to the
            // catch value; e.g. "yes" gives false, because Convert.ToBoolean accepts only true or
            // false.
            try{syncStatusDetails=Convert.ToBoolean(tp.IniReadValue("Folders","SyncStatusDetails",Convert.ToString(syncStatusDetails)));}catch{syncStatusDetails=false;}
            try{showUnreadPopup=Convert.ToBoolean(tp.IniReadValue("Folders","ShowUnreadPopup",Convert.ToString(showUnreadPopup)));}catch{showUnreadPopup=false;}
            // The five counts fall back to 0 independently; the order of these reads does not
            // matter, since none depends on another.
            try{tj=Convert.ToInt32(tp.IniReadValue("Folders","CustomCountOfFSPeers",Convert.ToString(tj)));}catch{tj=0;}
            try{ti=Convert.ToInt32(tp.IniReadValue("Folders","CustomCountOfOLPeers",Convert.ToString(ti)));}catch{ti=0;}
            try{tk=Convert.ToInt32(tp.IniReadValue("Folders","CustomCountOfFSNetworks",Convert.ToString(tk)));}catch{tk=0;}
            try{tl=Convert.ToInt32(tp.IniReadValue("Folders","CustomCountOfOLNetworks",Convert.ToString(tl)));}catch{tl=0;}
            try{tm=Convert.ToInt32(tp.IniReadValue("Folders","CustomCountOfOLFolders",Convert.ToString(tm)));}catch{tm=0;}
            // Convert.ToInt64 accepts the full long range, so any value the setter wrote parses
            // back unchanged.
            try{sq=Convert.ToInt64(tp.IniReadValue("Folders","LastDateTrialScreenDisplayed",Convert.ToString(sq)));}catch{sq=0;}
            #endregion
            #region Preferences
            // MessageErrors, SearchForUpdate, SuppressNonWatched and ShowNotProcessedNotifsError
            // are parsed without try blocks, so bad text in any of them throws before the rest of
            // Preferences is read.
            messageErrors=Convert.ToBoolean(tp.IniReadValue("Preferences","MessageErrors",Convert.ToString(messageErrors)));
            searchForUpdate=Convert.ToBoolean(tp.IniReadValue("Preferences","SearchForUpdate",Convert.ToString(searchForUpdate)));
            suppressNonWatched=Convert.ToBoolean(tp.IniReadValue("Preferences","SuppressNonWatched",Convert.ToString(suppressNonWatched)));
            showNotProcessedNotifsError=Convert.ToBoolean(tp.IniReadValue("Preferences","ShowNotProcessedNotifsError",Convert.ToString(showNotProcessedNotifsError)));
            try{fastSync=Convert.ToBoolean(tp.IniReadValue("Preferences","FastSync",Convert.ToString(fastSync)));}catch{fastSync=false;}
            // Only an empty or absent key triggers this; a key holding "False" is left alone, so
            // the user's choice is kept.
            if(tp.IniReadValue("Preferences","StartWithWindows")==string.Empty)
            {
                // Goes through the property rather than the field so that "True" is written to the
                // file before the next line reads it.
                StartWithWindows=true;
            }
            // The catch gives true, the same default the empty-key case above writes.
            try{startWithWindows=Convert.ToBoolean(tp.IniReadValue("Preferences","StartWithWindows",Convert.ToString(startWithWindows)));}catch{startWithWindows=true;}
            try{allowRemovableDrives=Convert.ToBoolean(tp.IniReadValue("Preferences","AllowRemovableDrives",Convert.ToString(allowRemovableDrives)));}catch{allowRemovableDrives=false;}
            try{automaticConflictSolution=Convert.ToBoolean(tp.IniReadValue("Preferences","AutomaticConflictSolution",Convert.ToString(automaticConflictSolution)));}catch{automaticConflictSolution=false;}
            try{addSubfoldersAutomatically=Convert.ToBoolean(tp.IniReadValue("Preferences","AddSubfoldersAutomatically",Convert.ToString(addSubfoldersAutomatically)));}catch{addSubfoldersAutomatically=true;}
            // The catch gives true here, while both the field initializer and
            // CreateIniFileWithDefaults give false.
            try{confirmAddedSubfoldersAutomatically=Convert.ToBoolean(tp.IniReadValue("Preferences","ConfirmAddedSubfoldersAutomatically",Convert.ToString(confirmAddedSubfoldersAutomatically)));}catch{confirmAddedSubfoldersAutomatically=true;}
            try{hideOutlook=Convert.ToBoolean(tp.IniReadValue("Preferences","HideOutlook",Convert.ToString(hideOutlook)));}catch{hideOutlook=false;}
            try{se=Convert.ToBoolean(tp.IniReadValue("Preferences","DoNotRememberLicense",Convert.ToString(se)));}catch{se=false;}
            // The third argument is the constant "True" instead of the field, so the field's
            // current value plays no part in this read.
            try{energySaveCheckEnabled=Convert.ToBoolean(tp.IniReadValue("Preferences","EnergySaveCheckEnabled",Convert.ToString(true)));}catch{energySaveCheckEnabled=true;}
            try{compressDatabaseOnNextStartup=Convert.ToBoolean(tp.IniReadValue("Preferences","CompressDatabaseOnNextStartup",Convert.ToString(compressDatabaseOnNextStartup)));}catch{compressDatabaseOnNextStartup=false;}
            try{startTabFiles=Convert.ToBoolean(tp.IniReadValue("Preferences","StartTabFiles",Convert.ToString(startTabFiles)));}catch{startTabFiles=true;}
            // PeerToRemove is not created by CreateIniFileWithDefaults, so on a new file it only
            // appears after its setter runs.
            try{peerToRemove=Convert.ToInt32(tp.IniReadValue("Preferences","PeerToRemove",Convert.ToString(peerToRemove)));}catch{peerToRemove=0;}
            try{automaticLoadControlEnabled=Convert.ToBoolean(tp.IniReadValue("Preferences","AutomaticLoadControlEnabled",Convert.ToString(automaticLoadControlEnabled)));}catch{automaticLoadControlEnabled=false;}
            try{showAutomaticLoadControl=Convert.ToBoolean(tp.IniReadValue("Preferences","ShowAutomaticLoadControl",Convert.ToString(showAutomaticLoadControl)));}catch{showAutomaticLoadControl=false;}
            // A string read needs no parsing; the catch only covers a failure of the read itself.
            try{networkInterfaceSettings=tp.IniReadValue("Preferences","NetworkInterfaceSettings",networkInterfaceSettings);}catch{networkInterfaceSettings=String.Empty;}
            // Language
            language=tp.IniReadValue("Preferences","Language",language);
            try{diskQuotaMonitoringEnabled=Convert.ToBoolean(tp.IniReadValue("Preferences","DiskQuotaMonitoringEnabled",Convert.ToString(diskQuotaMonitoringEnabled)));}catch{diskQuotaMonitoringEnabled=false;}
            try{diskQuotaWarningType=Convert.ToInt32(tp.IniReadValue("Preferences","DiskQuotaWarningType",diskQuotaWarningType.ToString()));}catch{diskQuotaWarningType=0;}
            try{diskQuotaMonitoringSize=Convert.ToInt32(tp.IniReadValue("Preferences","DiskQuotaMonitoringSize",diskQuotaMonitoringSize.ToString()));}catch{diskQuotaMonitoringSize=0;}
            try{autoProxyFound=Convert.ToBoolean(tp.IniReadValue("Preferences","AutoProxyFound",Convert.ToString(autoProxyFound)));}catch{autoProxyFound=false;}
            // The catch gives false, unlike the true that the field initializer and
            // CreateIniFileWithDefaults use.
            try{automaticProxy=Convert.ToBoolean(tp.IniReadValue("Preferences","AutomaticProxy",Convert.ToString(automaticProxy)));}catch{automaticProxy=false;}
            try{automaticProxyAddress=tp.IniReadValue("Preferences","AutomaticProxyAddress",automaticProxyAddress);}catch{automaticProxyAddress=String.Empty;}
            // Port text is parsed as decimal; values such as "8080x" fall back to 0.
            try{automaticProxyPort=Convert.ToInt32(tp.IniReadValue("Preferences","AutomaticProxyPort",Convert.ToString(automaticProxyPort)));}catch{automaticProxyPort=0;}
            try{automaticProxyType=tp.IniReadValue("Preferences","AutomaticProxyType",automaticProxyType);}catch{automaticProxyType=String.Empty;}        
            try{manualProxy=Convert.ToBoolean(tp.IniReadValue("Preferences","ManualProxy",Convert.ToString(manualProxy)));}catch{manualProxy=false;}
            try{manualProxyAddress=tp.IniReadValue("Preferences","ManualProxyAddress",manualProxyAddress);}catch{manualProxyAddress=String.Empty;}
            try{manualProxyPort=Convert.ToInt32(tp.IniReadValue("Preferences","ManualProxyPort",Convert.ToString(manualProxyPort)));}catch{manualProxyPort=0;}
            try{manualProxyType=tp.IniReadValue("Preferences","ManualProxyType",manualProxyType);}catch{manualProxyType=String.Empty;}
            try{balloonTipsEnabled=Convert.ToBoolean(tp.IniReadValue("Preferences","BalloonTipsEnabled",Convert.ToString(balloonTipsEnabled)));}catch{balloonTipsEnabled=true;}
            try{reportStats=Convert.ToBoolean(tp.IniReadValue("Preferences","ReportStats",Convert.ToString(reportStats)));}catch{reportStats=false;}
            try{syncSpecialMessageTypesEnabled=Convert.ToBoolean(tp.IniReadValue("Preferences","SyncSpecialMessageTypesEnabled",Convert.ToString(syncSpecialMessageTypesEnabled)));}catch{syncSpecialMessageTypesEnabled=false;}
            // Non-numeric text falls back to 21, the same as the default.
            try{ageFilesToCleanup=Convert.ToInt32(tp.IniReadValue("Preferences","AgeFilesToCleanup",Convert.ToString(ageFilesToCleanup)));}catch{ageFilesToCleanup=21;}
            #endregion
            #region OSLog
            // Exchange channel
            exchangeSupport=Convert.ToInt32(tp.IniReadValue("OSLog","ExchangeSupport",Convert.ToString(exchangeSupport)));
            // A stored 0 is replaced by 1 in both the field and the file; e.g. ExchangeSupport=0
            // becomes 1, while 2 passes through. The Convert.ToInt32 above has no try block, so
            // non-numeric text throws before this check.
            if(exchangeSupport==0)
            {
                exchangeSupport=1;
                tp.IniWriteValue("OSLog","ExchangeSupport",Convert.ToString(exchangeSupport));
            }
            // Re-reads the value so that exchangeSupport reflects what is stored in the file after any
            // correction above.
            exchangeSupport=Convert.ToInt32(tp.IniReadValue("OSLog","ExchangeSupport",Convert.ToString(exchangeSupport)));
            // OSLog level, file and compression level are taken straight from the file; the two
            // integers are parsed without try blocks.
            osLogLevel=Convert.ToInt32(tp.IniReadValue("OSLog","LogLevel",Convert.ToString(osLogLevel)));
            osLogFile=tp.IniReadValue("OSLog","LogFile",osLogFile);
            compressLevel=Convert.ToInt32(tp.IniReadValue("OSLog","CompressLevel",Convert.ToString(compressLevel)));
            #endregion
            #region OWLog
            // OWLog file, level and CheckPrivate are read without try blocks; bad text in the
            // level or flag throws out of the method.
            owLogFile=tp.IniReadValue("OWLog","LogFile",owLogFile);
            owLogLevel=Convert.ToInt32(tp.IniReadValue("OWLog","LogLevel",Convert.ToString(owLogLevel)));
            checkPrivate=Convert.ToBoolean(tp.IniReadValue("OWLog","CheckPrivate",Convert.ToString(checkPrivate)));
            #endregion
            #region OLLog
            // An empty OLLog/LogFile rebuilds the path inside the logPath read earlier and resets
            // the level to 2, writing both keys before they are read back; e.g. "C:\Data\App\logs"
            // gives "C:\Data\App\logs\OLLog1.txt". When LogFile is present, an existing LogLevel
            // is left as it is.
            if(tp.IniReadValue("OLLog","LogFile")==string.Empty)
            {
                olLogFile=string.Concat(logPath,Path.DirectorySeparatorChar,"OLLog1.txt");
                olLogLevel=2;
                tp.IniWriteValue("OLLog","LogFile",olLogFile);
                tp.IniWriteValue("OLLog","LogLevel",Convert.ToString(olLogLevel));
            }
            olLogFile=tp.IniReadValue("OLLog","LogFile",olLogFile);
            olLogLevel=Convert.ToInt32(tp.IniReadValue("OLLog","LogLevel",Convert.ToString(olLogLevel)));
            #endregion
            #region Membership
            // Same fill-in as OLLog, with requests.txt inside logPath and level 2, done only when
            // Membership/LogFile is empty.
            if(tp.IniReadValue("Membership","LogFile")==string.Empty)
            {
                rt=string.Concat(logPath,Path.DirectorySeparatorChar,"requests.txt");
                rp=2;
                tp.IniWriteValue("Membership","LogFile",rt);
                tp.IniWriteValue("Membership","LogLevel",Convert.ToString(rp));
            }
            rt=tp.IniReadValue("Membership","LogFile",rt);
            // The level is parsed without a try block, so non-numeric text throws before the
            // Membership values below are set.
            rp=Convert.ToInt32(tp.IniReadValue("Membership","LogLevel",Convert.ToString(rp)));
            // These three writes run on every call, before the reads below, so any Licensee,
            // ProductInfo or ActivationKey text already in the file is replaced with
            // "Unregistered", "Trial" and an empty string.
            tp.IniWriteValue("Membership","Licensee","Unregistered");
            tp.IniWriteValue("Membership","ProductInfo","Trial");
            tp.IniWriteValue("Membership","ActivationKey",String.Empty);
            // The fallbacks match the values just written, so tf, tg and th end up holding those
            // same three values.
            tf=tp.IniReadValue("Membership","Licensee","Unregistered");
            tg=tp.IniReadValue("Membership","ProductInfo","Trial");
            th=tp.IniReadValue("Membership","ActivationKey",String.Empty);
            #endregion    
        }
        #endregion
        #endregion
    }
}
