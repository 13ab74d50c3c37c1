// The program's user settings (a Visual Studio Settings.settings in the original build, which is not in the repo):
// the settings the program reads, with their defaults.
namespace SYDERA.Properties
{
    using System.Configuration;
    using System.Drawing;

    /// <summary>
    /// Each property reads and writes the store under the string key that matches its name. When
    /// nothing is stored, its DefaultSettingValue text applies, converted to the property's type;
    /// "492, 496", for example, becomes Size(492, 496).
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        /// <summary>
        /// Synchronized wraps the single instance, so access through Default is synchronized across
        /// threads.
        /// </summary>
        private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

        public static Settings Default => defaultInstance;

        /// <summary>
        /// The value is application-scoped and read-only at run time, so there is no setter; it
        /// defaults to an empty string.
        /// </summary>
        [ApplicationScopedSetting]
        [DefaultSettingValue("")]
        public string DownloadBranding => (string)this["DownloadBranding"];

        /// <summary>
        /// User-scoped values are written through the setter and kept per user once the settings
        /// are saved.
        /// </summary>
        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public Point MainDialogLoc
        {
            get => (Point)this["MainDialogLoc"];
            set => this["MainDialogLoc"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("492, 496")]
        public Size MainDialogSize
        {
            get => (Size)this["MainDialogSize"];
            set => this["MainDialogSize"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("0, 0")]
        public Point TransferStatusLoc
        {
            get => (Point)this["TransferStatusLoc"];
            set => this["TransferStatusLoc"] = value;
        }

        [UserScopedSetting]
        [DefaultSettingValue("658, 297")]
        public Size TransferStatusSize
        {
            get => (Size)this["TransferStatusSize"];
            set => this["TransferStatusSize"] = value;
        }
    }
}
