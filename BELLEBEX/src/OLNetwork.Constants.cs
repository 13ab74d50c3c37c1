namespace BELLEBEX
{
    public partial class OLNetwork
    {
        // separators of the logged P2P calls
        private const string sComma = ", ";
        private const string sCommaNull = ", null";
    }
}
