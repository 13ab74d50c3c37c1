namespace BELLEBEX
{
    /// <summary>
    /// Kinds of file operations.
    /// </summary>
    public enum FileOperation : int
    {
        /// <summary>
        /// The values are fixed integers; the order is not a sequence, since deleteDirectory comes
        /// after change.
        /// </summary>
        create = 0,
        delete = 1,
        change = 2,
        deleteDirectory = 3,
        none = 4,
        share = 5,
        undefined = 6,
    }
}
