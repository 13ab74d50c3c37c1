namespace BELDADEX
{
    /// <summary>
    /// Value 2 is named Unused but still a valid member; keep explicit numbers stable.
    /// </summary>
    public enum QuotaSizeLimitExceededAction
    {
        MoveFile = 0,
        DeleteFile = 1,
        Unused = 2,
        WarningOnly = 3,
    }
}
