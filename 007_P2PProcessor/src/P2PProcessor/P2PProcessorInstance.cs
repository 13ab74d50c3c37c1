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
        /// Lazily creates the single shared instance under syncRoot. The arguments only matter on
        /// the first call and are ignored on every later call.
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
        private Boolean isConnected = false;
        /// <summary>
        /// Volatile because the engine callback may create this collection on another thread while
        /// the UI reads it.
        /// </summary>
        private volatile ActiveTransferCollection activeTransfers = null;

        private LanguageIO ao;
        private P2P p2p;
    }
}
