namespace BELLEBEX
{
    public partial class LicenseLogic
    {
        // placeholders of the licence-exceeded texts: the limit and the current count
        private const string MAX_FS_NETWORKS_STR = "XXX-MAX-XXX";
        private const string FS_CUR_PEERS_STR = "XXX-CURRENT-XXX";
    }
}
