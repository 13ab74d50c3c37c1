/*
 * Copies the rows of WinForms ListView controls into ArrayLists of simple row objects, and the
 * report forms bind those lists as report data sources. One constructor reads a member list and an
 * OL folder list and leaves the sync folder path empty. The other reads only the member list and
 * takes a sync folder path, leaving the folder collection empty. Each constructor first builds a
 * single header row from translated captions, then walks the ListView rows in order. The lists are
 * filled only during construction, and the Get methods return those same list objects.
 */
using System;
using System.Collections;
using BELDADEX;

namespace SYDERA
{
    class NetworkDetails
    {
        /// <summary>
        /// Holds one NetworkDetailsHeader, added before any row is read, so it is present even when
        /// reading the rows fails.
        /// </summary>
        private ArrayList oNetworkHeaders;
        private ArrayList oNetworkMembers;
        /// <summary>
        /// Filled only by the constructor that takes an OL folder ListView; the other constructor
        /// leaves it empty and leaves olFolderList null.
        /// </summary>
        private ArrayList oNetworkOLFolders;
        private string netName;
        private System.Windows.Forms.ListView netMemberList;
        private System.Windows.Forms.ListView olFolderList;
        private string syncFolderPath;
        private BELDADEX.NetworkType netType;

        /// <summary>
        /// The OL report form uses this constructor; the sync folder path is set to an empty
        /// string, so the header's path property reads empty.
        /// </summary>
        public NetworkDetails(string networkName, System.Windows.Forms.ListView memberList, System.Windows.Forms.ListView olFolderList, BELDADEX.NetworkType networkType)
        {
            netName = networkName;
            netMemberList = memberList;
            this.olFolderList = olFolderList;
            this.syncFolderPath = string.Empty;
            netType = networkType;

            // Captions are translated before the try block, so a failure in the language lookup
            // reaches the caller instead of being logged.
            string netMember = SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.SYNC_CONSOLE_RPT_MEMBER);
            string netRole = SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.SYNC_CONSOLE_RPT_ROLE);
            string netComputer = SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.SYNC_CONSOLE_RPT_COMPUTER);
            string netSyncFolder = SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.SYNC_CONSOLE_RPT_SYNC_FOLDER);
            string netOLFolder = SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.SYNC_CONSOLE_RPT_OLFOLDER);
            
            oNetworkHeaders = new ArrayList();
            oNetworkMembers = new ArrayList();
            oNetworkOLFolders = new ArrayList();

            try
            {
                this.oNetworkHeaders.Add(new NetworkDetailsHeader(this.netName, netMember, netRole, netComputer, netSyncFolder, netOLFolder, this.syncFolderPath));
                
                // Each member row must have at least three subitems, read by column position as
                // name, role and computer; a row with fewer makes the SubItems indexer throw.
                for (int iIdx = 0; iIdx < this.netMemberList.Items.Count; iIdx++)
                {
                    string memberName = this.netMemberList.Items[iIdx].SubItems[0].Text;
                    string memberRole = this.netMemberList.Items[iIdx].SubItems[1].Text;
                    string memberComputer = this.netMemberList.Items[iIdx].SubItems[2].Text;
                                                            
                    this.oNetworkMembers.Add(new NetworkDetailsMember(memberName, memberRole, memberComputer));                    
                }

                // Both loops share one try block, so this loop runs only after every member row
                // was read. With three member rows where the second has only two columns, the
                // member list keeps only the first row and no folders are read.
                for (int iIdx = 0; iIdx < this.olFolderList.Items.Count; iIdx++)
                {
                    // Only the first column of each folder row is used.
                    string olFolderString = this.olFolderList.Items[iIdx].SubItems[0].Text;

                    this.oNetworkOLFolders.Add(new NetworkDetailsOLFolder(olFolderString));
                }
            }
            catch (Exception fillExp)
            {
                // The error is logged and not rethrown, so the object is still built with whatever
                // rows were added before the failure; callers get partial lists rather than an
                // exception.
                SYDERAInterface.GUIInterface.Instance.WriteLog("NETWORKDETAILS.FILL: " + fillExp.ToString(), true);
            }
        }

        /// <summary>
        /// The sync folder report form uses this constructor; the given path is stored and passed
        /// into the header row.
        /// </summary>
        public NetworkDetails(string networkName, System.Windows.Forms.ListView memberList, string networkSyncFolderPath, BELDADEX.NetworkType networkType)
        {
            netName = networkName;
            netMemberList = memberList;
            this.syncFolderPath = networkSyncFolderPath;
            netType = networkType;

            string netMember = SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.SYNC_CONSOLE_RPT_MEMBER);
            string netRole = SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.SYNC_CONSOLE_RPT_ROLE);
            string netComputer = SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.SYNC_CONSOLE_RPT_COMPUTER);
            string netSyncFolder = SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.SYNC_CONSOLE_RPT_SYNC_FOLDER);
            string netOLFolder = SYDERAInterface.GUIInterface.Instance.Language.TransMsg(BELDADEX.LanguageKeys.SYNC_CONSOLE_RPT_OLFOLDER);

            oNetworkHeaders = new ArrayList();
            oNetworkMembers = new ArrayList();
            oNetworkOLFolders = new ArrayList();

            try
            {
                this.oNetworkHeaders.Add(new NetworkDetailsHeader(this.netName, netMember, netRole, netComputer, netSyncFolder, netOLFolder, this.syncFolderPath));

                for (int iIdx = 0; iIdx < this.netMemberList.Items.Count; iIdx++)
                {
                    string memberName = this.netMemberList.Items[iIdx].SubItems[0].Text;
                    string memberRole = this.netMemberList.Items[iIdx].SubItems[1].Text;
                    string memberComputer = this.netMemberList.Items[iIdx].SubItems[2].Text;

                    this.oNetworkMembers.Add(new NetworkDetailsMember(memberName, memberRole, memberComputer));
                }                
            }
            catch (Exception fillExp)
            {
                SYDERAInterface.GUIInterface.Instance.WriteLog("NETWORKDETAILS.FILL: " + fillExp.ToString(), true);
            }
        }

        public string networkDetailsNetworkName
        {
            get
            {
                return this.netName;
            }
            set
            {
                this.netName = value;
            }
        }

        /// <summary>
        /// Assigning a new ListView here does not refill the member collection, because rows are
        /// read only in the constructors.
        /// </summary>
        public System.Windows.Forms.ListView networkDetailsMemberList
        {
            get
            {
                return this.netMemberList;
            }
            set
            {
                this.netMemberList = value;
            }
        }

        public System.Windows.Forms.ListView networkDetailsOLFolderList
        {
            get
            {
                return this.olFolderList;
            }
            set
            {
                this.olFolderList = value;
            }
        }

        public string networkDetailsSyncFolderPath
        {
            get
            {
                return this.syncFolderPath;
            }
            set
            {
                this.syncFolderPath = value;
            }
        }

        public BELDADEX.NetworkType networkDetailsNetworkType
        {
            get
            {
                return netType;
            }
            set
            {
                netType = value;
            }
        }

        /// <summary>
        /// Returns the field itself, so changes made through the returned list show in later calls
        /// and in anything bound to it.
        /// </summary>
        public ArrayList GetNetworkHeaders()
        {
            return this.oNetworkHeaders;
        }

        public ArrayList GetNetworkMembers()
        {
            return this.oNetworkMembers;
        }

        public ArrayList GetNetworkOLFolders()
        {
            return this.oNetworkOLFolders;
        }
    }
}
