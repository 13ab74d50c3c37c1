namespace BELLEBEX
{
    /// <summary>
    /// Paths in a team's custom data.
    /// </summary>
    public static class EncAPIGlobal
    {
        // the entries of the custom data root: walking their siblings finds the folder and datafile entries
        public const string sTagName = "data/*";
    }
}
