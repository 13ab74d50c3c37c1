using System.Text;
using System.Runtime.InteropServices;

namespace BELVITOR
{
    public class IniIO
    {
        private string path;

        /// <summary>
        /// The Unicode entry points are used so section, key and value strings are not converted to
        /// the ANSI code page.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int WritePrivateProfileString(string section, string key, string value, string filePath);

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(string section, string key, string defaultValue, StringBuilder returnedString, int bufferSize, string filePath);

        /// <summary>
        /// constructor for INIIO
        /// </summary>
        /// <param name="INIPath">full pathname to ini file</param>
        public IniIO(string INIPath)
        {
            path = INIPath;
        }

        /// <summary>
        /// reads a local ini-file and return the value of a specific property in ini-file
        /// </summary>
        /// <param name="propertyName">property which should be retreived from ini-file</param>
        /// <param name="iniPath">path to Ini file</param>
        /// <param name="section">section in ini file</param>
        /// <returns></returns>
        public static string GetIniValue(string propertyName, string iniPath, string section)
        {
            return new IniIO(iniPath).IniReadValue(section, propertyName);
        }

        /// <summary>
        /// sets a specific property to a specific value in ini-file
        /// </summary>
        /// <param name="propertyName">name of property</param>
        /// <param name="iniPath">full pathname to ini file</param>
        /// <param name="section">sectionname in ini file</param>
        /// <param name="val">which should be setted in ini-file on that property</param>
        public static void SetIniValue(string propertyName, string iniPath, string section, string val)
        {
            new IniIO(iniPath).IniWriteValue(section, propertyName, val);
        }

        /// <summary>
        /// Writes data to the INI file
        /// </summary>
        /// <param name="section">the section in the INI file to write to.</param>
        /// <param name="key">the key to write to</param>
        /// <param name="value">the value to write to</param>
        public void IniWriteValue(string section, string key, string value)
        {
            // The lock only orders writes made through this one instance. Other instances or
            // processes writing the same file are not coordinated.
            lock (this)
            {
                WritePrivateProfileString(section, key, value, path);
                
            }
        }

        /// <summary>
        /// reads a value from the INI-File
        /// </summary>
        /// <param name="section">The section in the INI file.</param>
        /// <param name="key">the key to read from.</param>
        /// <param name="defaultValue">the default value for if there is no existing key/value pair.</param>
        /// <returns>the value from the INI file, or the default value if there is no existing key.</returns>
        public string IniReadValue(string section, string key, string defaultValue)
        {
            // Values longer than 1023 characters are cut off by the API, since the buffer also
            // holds the terminating null. The return value, which is the copied length, is
            // ignored.
            StringBuilder returnedString = new StringBuilder(1024);
            GetPrivateProfileString(section, key, defaultValue, returnedString, 1024, path);
            return returnedString.ToString();
        }

        /// <summary>
        /// reads a value from the INI-File
        /// </summary>
        /// <param name="section">The section in the INI-file.</param>
        /// <param name="key">The key to read from.</param>
        /// <returns>the value from the INI file.</returns>
        public string IniReadValue(string section, string key)
        {
            // A missing key gives an empty string, so it cannot be told apart from a key that is
            // present but empty.
            return IniReadValue(section, key, string.Empty);
        }

    }

}
