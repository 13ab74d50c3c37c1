/*
 * Holds the single header row of a network details report: the network name, the sync folder path,
 * and the translated captions for the member, role, computer, sync folder and OL folder columns.
 * NetworkDetails creates one and puts it in its header list, which the report forms bind as a data
 * source.
 */
namespace SYDERA
{
    class NetworkDetailsHeader
    {
        private string netName;
        private string syncFolderPath;
        private string headerSyncFolder;
        private string headerOLFolder;
        private string headerMemberName;
        private string headerMemberRole;
        private string headerMemberComputer;

        /// <summary>
        /// Arguments are taken by position: the fifth is stored as the OL folder caption and the
        /// sixth as the sync folder caption, so any caller must follow this parameter order.
        /// </summary>
        public NetworkDetailsHeader(string hdrNetName, string hdrMember, string hdrRole, string hdrComputer, string hdrOLFolder, string hdrSyncFolder, string hdrSFPath)
        {
            this.netName = hdrNetName;
            this.headerMemberName = hdrMember;
            this.headerMemberRole = hdrRole;
            this.headerMemberComputer = hdrComputer;
            this.headerOLFolder = hdrOLFolder;
            this.headerSyncFolder = hdrSyncFolder;
            this.syncFolderPath = hdrSFPath;
        }

        /// <summary>
        /// A binding source exposes public property names to the report as field names, so renaming
        /// any of these properties changes the fields the report sees.
        /// </summary>
        public string networkDetailsHeaderNetworkName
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
        /// Empty when built for the OL report, which passes no sync folder path.
        /// </summary>
        public string networkDetailsHeaderSyncFolderPath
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

        public string networkDetailsHeaderSyncFolder
        {
            get
            {
                return this.headerSyncFolder;
            }
            set
            {
                this.headerSyncFolder = value;
            }
        }

        public string networkDetailsHeaderOLFolder
        {
            get
            {
                return this.headerOLFolder;
            }
            set
            {
                this.headerOLFolder = value;
            }
        }

        public string networkDetailsHeaderMemberName
        {
            get
            {
                return this.headerMemberName;
            }
            set
            {
                this.headerMemberName = value;
            }
        }

        public string networkDetailsHeaderMemberRole
        {
            get
            {
                return this.headerMemberRole;
            }
            set
            {
                this.headerMemberRole = value;
            }
        }

        public string networkDetailsHeaderMemberComputer
        {
            get
            {
                return this.headerMemberComputer;
            }
            set
            {
                this.headerMemberComputer = value;
            }
        }
    }
}
