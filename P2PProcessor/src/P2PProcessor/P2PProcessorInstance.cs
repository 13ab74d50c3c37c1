/*
 * Keeps one P2PProcessor per process and the fields its other part relies on. GetInstance builds
 * the processor once under a static lock and hands the same object to every later caller. The
 * constructor creates the engine and routes each engine event to its _p2p_ handler, which wraps
 * the raw data and raises the matching public event. It then sets log parameters and calls Init.
 * The server connect and disconnect handlers keep isConnected, and the transfer-started handler
 * fills activeTransfers under its SyncRoot.
 */
using SyncP2P;
using BELDADEX;
using BELVITOR;
using System;
using System.Windows.Forms;


namespace P2PProcessor
{
    public partial class P2PProcessor
    {
        //singleton object used for locking
        static readonly object syncRoot = new object();

        #region Singleton Pattern
        /// <summary>
        /// creates and returns the instance of this singleton class
        /// </summary>
        /// <param name="strConfigPath"></param>
        /// <param name="strLogFullPath"></param>
        /// <param name="lang"></param>
        /// <param name="logLevel"></param>
        /// <param name="maxLogFileSize"></param>
        /// <param name="log"></param>
        /// <returns></returns>
        static volatile P2PProcessor instance;
        /// <summary>
        /// Only the first successful call uses its arguments; later calls return the existing
        /// instance unchanged.
        /// </summary>
        public static P2PProcessor GetInstance(string strConfigPath, 
                                               string strLogFullPath,
                                               LanguageIO lang,
                                               int logLevel,
                                               int maxLogFileSize,
                                               LogIO log)
        {
            lock (syncRoot)
            {
                // If the constructor throws, instance stays null and the exception propagates, so
                // the next call tries again.
                if (instance == null)
                    instance = new P2PProcessor(strConfigPath, 
                                                strLogFullPath, 
                                                lang,
                                                logLevel,
                                                maxLogFileSize,
                                                log);
            }
            return instance;
        }
       

        #endregion Singleton Pattern

        /// <summary>
        /// Creates the engine, hooks its events to the _p2p_ handlers, sets its log parameters and
        /// initialises it with the account folder and the log file. The engine is the class named by
        /// the appSettings key "P2PEngine" of the program's configuration (an assembly-qualified type
        /// name), else the engine's COM class.
        /// </summary>
        private P2PProcessor(string strConfigPath,
                             string strLogFullPath,
                             LanguageIO lang,
                             int logLevel,
                             int maxLogFileSize,
                             LogIO log)
        {
            language = lang;
            appLog = log;

            // When the key is absent the COM class P2PClass is used; a named type that cannot be
            // resolved throws, because throwOnError is true.
            string engineType = System.Configuration.ConfigurationManager.AppSettings["P2PEngine"];
            p2p = (P2P)Activator.CreateInstance(engineType != null ? Type.GetType(engineType, true) : typeof(P2PClass));

            // Handlers are attached before SetLogParams and Init, so events the engine raises from
            // that point on are forwarded.
            p2p.InvitationReceived += new _IP2PEvents_InvitationReceivedEventHandler(_p2p_InvitationReceived);
            p2p.ServerDisconnected += new _IP2PEvents_ServerDisconnectedEventHandler(_p2p_ServerDisconnected);
            p2p.ServerConnected += new _IP2PEvents_ServerConnectedEventHandler(_p2p_ServerConnected);
            p2p.PeerChanged += new _IP2PEvents_PeerChangedEventHandler(_p2p_PeerChanged);
            p2p.PeerDeleted += new _IP2PEvents_PeerDeletedEventHandler(_p2p_PeerDeleted);
            p2p.PeerAdded += new _IP2PEvents_PeerAddedEventHandler(_p2p_PeerAdded);
            p2p.TeamChanged += new _IP2PEvents_TeamChangedEventHandler(_p2p_TeamChanged);
            p2p.TeamDeleted += new _IP2PEvents_TeamDeletedEventHandler(_p2p_TeamDeleted);
            p2p.InvitationDeleted += new _IP2PEvents_InvitationDeletedEventHandler(_p2p_InvitationDeleted);
            p2p.MessageSent += new _IP2PEvents_MessageSentEventHandler(_p2p_MessageSent);
            p2p.MessageReceived += new _IP2PEvents_MessageReceivedEventHandler(_p2p_MessageReceived);
            p2p.SyncWarningAdded += new _IP2PEvents_SyncWarningAddedEventHandler(_p2p_SyncWarningAdded);
            p2p.SyncWarningDeleted += new _IP2PEvents_SyncWarningDeletedEventHandler(_p2p_SyncWarningDeleted);
            p2p.LocalPeerDeleted += new _IP2PEvents_LocalPeerDeletedEventHandler(_p2p_LocalPeerDeleted);
            p2p.TeamUnreadChanged += new _IP2PEvents_TeamUnreadChangedEventHandler(_p2p_TeamUnreadChanged);
            p2p.ListeningPortChanged += new _IP2PEvents_ListeningPortChangedEventHandler(_p2p_ListeningPortChanged);
            // This engine event has no public counterpart; its handler only adds the transfer to
            // activeTransfers.
            p2p.ActiveTransferStarted += new _IP2PEvents_ActiveTransferStartedEventHandler(_p2p_ActiveTransferStarted);
            p2p.IllegalFileChange += new _IP2PEvents_IllegalFileChangeEventHandler(_p2p_IllegalFileChange);
            p2p.NetworkSizeWarning += new _IP2PEvents_NetworkSizeWarningEventHandler(_p2p_NetworkSizeWarning);
            p2p.NetworkSizeExceeded += new _IP2PEvents_NetworkSizeExceededEventHandler(_p2p_NetworkSizeExceeded);

            // The int values are cast without a range check, so a logLevel of -1 arrives as
            // 4294967295.
            SetLogParams((uint)logLevel, (uint)maxLogFileSize);
            // A failed Init does not throw: the processor is still stored and returned, and the
            // failure is only logged when a log was given.
            if (!Init(strConfigPath, strLogFullPath))
                WriteAppLog("P2P engine Init failed: " + ErrorDescription, true);
        }

        /// <summary>
        /// Set by the server connect and disconnect handlers and exposed read-only through
        /// IsConnected.
        /// </summary>
        private Boolean isConnected = false;
        /// <summary>
        /// Stays null until the first transfer starts, so every reader checks for null before
        /// taking the SyncRoot lock.
        /// </summary>
        private volatile ActiveTransferCollection activeTransfers = null;

        /// <summary>
        /// Supplies the translated "unknown" and "completed" texts shown in the sync activity list.
        /// </summary>
        private LanguageIO language;
        private P2P p2p;
    }
}
