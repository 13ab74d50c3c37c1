/*
 * An Outlook installation's type, product name, version and 64-bit flag.
 */
namespace BELDADEX {
    public struct OutlookInstallInfo {
        public string Type;
        public string ProductName;
        public string Version;
        public bool Is64Bit;
    }
}
