/*
 * Names the installation's registry location: the machine hive, a product subkey and the names of
 * the values kept under it.
 */
namespace BELLEBEX
{
    /// <summary>
    /// Registry names of the program's installation.
    /// </summary>
    public static class SystemInfo
    {
        public const string REG_PATH = "HKEY_LOCAL_MACHINE";
        /// <summary>
        /// Built from SyncInfo.productName, so changing the product name changes this key path.
        /// </summary>
        public const string REG_PROGRAMFILES = @"SOFTWARE\" + SyncInfo.productName;
        public const string REG_VALUENAME_INSTALL_LOCATION = "InstallLocation";
        public const string REG_VALUENAME_BIN_DIRECTORY = "BinDirectory";
        public const string REG_VALUENAME_VALUEDATA = "Path";
    }
}
