namespace SYDERA
{
    /// <summary>
    /// Which permission table the Permissions dialog shows: that of an Outlook network or of a file-sharing network.
    /// </summary>
    public enum PermissionType
    {
        NetworkPermissions,
        FSNetworkPermissions
    }
}
