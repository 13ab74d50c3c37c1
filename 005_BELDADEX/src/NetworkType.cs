namespace BELDADEX {
    /// <summary>
    /// Value 1 is not defined; casting 1 still compiles but names no member.
    /// </summary>
    public enum NetworkType
    {
        Unknown = -1,
        Integrated = 0,
        Filesharing = 2,
    }
}
