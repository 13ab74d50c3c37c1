namespace BELLEBEX
{
    public sealed partial class SyncInfo
    {
        // P2P engine options (P2PProcessor.GetOption / SetOption) and their boolean values
        public const string INI_NODE_SERVER_ADDRESS = "System.ServerAddress";
        public const string INI_NODE_SERVER_PORT = "System.ServerPort";
        public const string INI_NODE_PROXYSVR_FORCED = "System.ProxyServerForced";
        public const string INI_NODE_PROXY_ENABLED = "System.ProxyEnabled";
        public const string INI_NODE_PROXY_ADDRESS = "System.ProxyAddress";
        public const string INI_NODE_PROXY_PORT = "System.ProxyPort";
        public const string INI_NODE_PROXY_TYPE = "System.ProxyType";
        public const string INI_NODE_STORE_ENABLED = "SCN.StoreAndForward";
        public const string INI_NODE_NUM_CONS = "System.NumberOfConnections";
        public const string INI_NODE_LISTENING_PORT = "System.ListeningPort";
        public const string INI_NODE_PORT_AUTOCHANGE = "System.PortAutoChange";
        public const string INI_NODE_DISABLE_SHELLUI_TEAMFUNCS = "SCN.DisableShellUITeamFunctions";
        public const string INI_VALUE_TRUE = "true";
        public const string INI_VALUE_FALSE = "false";

        // the account info XML of the P2P server: element names and attributes
        public const string XML_ACCOUNTINFO_USER = "user";
        public const string XML_ACCOUNTINFO_PEER = "peer";
        public const string XML_ACCOUNTINFO_SENT_INVITATION = "sentInvitation";
        public const string XML_ACCOUNTINFO_OWN_TEAM = "ownTeam";
        public const string XML_ATTR_NAME = "name";
        public const string XML_ATTR_EMAIL = "email";
        public const string XML_ATTR_PEERID = "peerId";
        public const string XML_ATTR_MACADDRESS = "macAddress";
        public const string XML_ATTR_PEERS = "peers";
        public const string XML_ATTR_NUMMOBILEPEERS = "numMobilePeers";
        public const string XML_ATTR_TEAMCUSTOMDATA = "teamCustomData";
        // an Outlook network's team is named network name + separator + network ID
        public const string INVITATION_SEPERATOR = " -- ";

        // root element of the messages peers exchange (OLResponse); the tags of the two older
        // message generations are not known, so they are the current one
        public const string NetworkMessageTag = "OLMessage";
        public const string NetworkMessageTag_Old = NetworkMessageTag;
        public const string NetworkMessageTag_OldOld = NetworkMessageTag;
        public const string XPATH_Root = NetworkMessageTag;

        /// <summary>
        /// The application data folder; its parent holds SyncronizerData.sqlite.
        /// </summary>
        public string DataPath
        {
            get { return this.appDataPath; }
        }
    }
}
