namespace BELLEBEX
{
    public partial class SyncEngine
    {
        // the folder a conflicting item is moved to
        private const string CONFLICT_FOLDER = "Conflicts";
    }
}
