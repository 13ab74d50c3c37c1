/*
 * One member row of a network details report, holding the name, role and computer text read from
 * the first three columns of a member ListView row. NetworkDetails creates one per row and
 * collects them into the list the reports bind to.
 */
namespace SYDERA
{
    class NetworkDetailsMember
    {
        private string netMemberName;
        private string netMemberRole;
        private string netMemberComputer;

        /// <summary>
        /// Stores the strings as given, with no trimming and no null check.
        /// </summary>
        public NetworkDetailsMember(string netName, string netRole, string netComputer)
        {
            this.netMemberName = netName;
            this.netMemberRole = netRole;
            this.netMemberComputer = netComputer;
        }

        public string networkDetailsMemberName
        {
            get
            {
                return this.netMemberName;
            }
            set
            {
                this.netMemberName = value;
            }
        }

        public string networkDetailsMemberRole
        {
            get
            {
                return this.netMemberRole;
            }
            set
            {
                this.netMemberRole = value;
            }
        }

        public string networkDetailsMemberComputer
        {
            get
            {
                return this.netMemberComputer;
            }
            set
            {
                this.netMemberComputer = value;
            }
        }
    }
}
