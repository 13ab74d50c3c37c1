using System;
using System.Runtime.InteropServices;
using System.Collections.Specialized;
using System.Diagnostics;
using Microsoft.Win32;

namespace BELVITOR
{
    /// <summary>
    /// This is an utility class of registry operations.
    /// </summary>
    public sealed class RegistryIO
    {
        /// <summary>
        /// The private constructor blocks instances, so all members are reached statically.
        /// </summary>
        private RegistryIO()
        {
        }

        /// <summary>
        /// The root names the methods of this class recognise, as their root comparisons read them
        /// (hidden strings: ResourceStrings).
        /// </summary>
        public static class RegBranch
        {
            public static readonly string HKEY_LOCAL_MACHINE = ResourceStrings.GetString(-595228943);
        }

        /// <summary>
        /// This function validates if the registry key is present or not.
        /// It searches through the registry LocalMachine and CurrentUser in order
        /// to check if the key is present or not, respectively.
        /// </summary>
        /// <param name="searchKey">Subkey path to be searched for existence in the registry</param>
        /// <param name="log">The logger object. It is optional, with null it doesnt log.</param>
        /// <returns>True if the key exists, otherwise false</returns>
        public static bool CheckRegistryForKey(string searchKey, LogIO log)
        {
            bool foundflag = false;

            try
            {
                // LocalMachine is checked first. CurrentUser is only opened when LocalMachine
                // lacks the key, so a key in either hive yields true.
                using (RegistryKey subKey = Registry.LocalMachine.OpenSubKey(searchKey))
                {
                    if (subKey == null)
                    {
                        using (RegistryKey subKey1 = Registry.CurrentUser.OpenSubKey(searchKey))
                        {
                            if (subKey1 != null)
                            {
                                foundflag = true;
                                subKey1.Close();
                            }
                        }
                    }
                    else
                    {
                        foundflag = true;
                        subKey.Close();
                    }
                }            
            }
            catch (Exception regSearchEx)
            {
                if (log != null)
                {
                    log.Write(ResourceStrings.GetString(-595229379) + searchKey + ResourceStrings.GetString(-595229440) + regSearchEx, true);
                }

                foundflag = false;
            }

            return foundflag;
        }

        /// <summary>
        /// This function sets the registry key
        /// </summary>
        /// <param name="root">Registry Root key</param>
        /// <param name="keyPath">Key Path</param>
        /// <param name="name">Value name</param>
        /// <param name="val">Value to store</param>
        /// <param name="create">If true creates the key; doesn't otherwise</param>
        /// <param name="log">The logger object. It is optional, with null it doesnt log.</param>
        public static void SetRegistryKeyValue(string root, string keyPath, string name, string[] val, bool create, LogIO log)
        {
            RegistryKey registryKey = null;

            try
            {
                // Only the five root names below are accepted. Any other root returns silently
                // without writing or logging.
                if (root == ResourceStrings.GetString(-595228943))
                {
                    registryKey = Registry.LocalMachine.OpenSubKey(keyPath, true);
                }
                else if (root == ResourceStrings.GetString(-595228934))
                {
                    registryKey = Registry.CurrentUser.OpenSubKey(keyPath, true);
                }
                else if (root == ResourceStrings.GetString(-595228945))
                {
                    registryKey = Registry.ClassesRoot.OpenSubKey(keyPath, true);
                }
                else if (root == ResourceStrings.GetString(-595228976))
                {
                    registryKey = Registry.CurrentConfig.OpenSubKey(keyPath, true);
                }
                else if (root == ResourceStrings.GetString(-595228987))
                {
                    registryKey = Registry.Users.OpenSubKey(keyPath, true);
                }
                else
                {
                    return;
                }

                // An existing key is opened writable and written to. A missing key is created only
                // when create is true.
                if (registryKey != null)
                {
                    // The value is stored as MultiString. An array containing a null element makes
                    // SetValue throw, and the exception is logged by the catch below.
                    registryKey.SetValue(name, val, RegistryValueKind.MultiString);
                }
                else if (create)
                {
                    if (root == ResourceStrings.GetString(-595228943))
                    {
                        registryKey = Registry.LocalMachine.CreateSubKey(keyPath);
                    }
                    else if (root == ResourceStrings.GetString(-595228934))
                    {
                        registryKey = Registry.CurrentUser.CreateSubKey(keyPath);
                    }
                    else if (root == ResourceStrings.GetString(-595228945))
                    {
                        registryKey = Registry.ClassesRoot.CreateSubKey(keyPath);
                    }
                    else if (root == ResourceStrings.GetString(-595228976))
                    {
                        registryKey = Registry.CurrentConfig.CreateSubKey(keyPath);
                    }
                    else if (root == ResourceStrings.GetString(-595228987))
                    {
                        registryKey = Registry.Users.CreateSubKey(keyPath);
                    }
                    else
                    {
                        return;
                    }

                    if (registryKey != null)
                    {
                        registryKey.SetValue(name, val, RegistryValueKind.MultiString);
                    }                    
                }
                else if ((keyPath != ResourceStrings.GetString(-595228978)) && (log != null))
                {
                    log.Write(ResourceStrings.GetString(-595229024) + keyPath, true);
                }
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log.Write(ResourceStrings.GetString(-595229055) + ex, true);
                }
            }
            finally
            {
                // The key is closed on every path, including the early returns inside the try.
                if (registryKey != null)
                {
                    registryKey.Close();
                }
            }
        }

        /// <summary>
        /// This function sets the registry key
        /// </summary>
        /// <param name="root">Registry Root key</param>
        /// <param name="keyPath">Key Path</param>
        /// <param name="name">Value name</param>
        /// <param name="val">Value to store</param>
        /// <param name="create">If true creates the key; doesn't otherwise</param>
        /// <param name="log">The logger object. It is optional, with null it doesnt log.</param>
        public static void SetRegistryKeyValue(string root, string keyPath, string name, string val, bool create, LogIO log)
        {
            RegistryKey registryKey = null;

            try
            {
                if (root == ResourceStrings.GetString(-595228943))
                {
                    registryKey = Registry.LocalMachine.OpenSubKey(keyPath, true);
                }
                else if (root == ResourceStrings.GetString(-595228934))
                {
                    registryKey = Registry.CurrentUser.OpenSubKey(keyPath, true);
                }
                else if (root == ResourceStrings.GetString(-595228945))
                {
                    registryKey = Registry.ClassesRoot.OpenSubKey(keyPath, true);
                }
                else if (root == ResourceStrings.GetString(-595228976))
                {
                    registryKey = Registry.CurrentConfig.OpenSubKey(keyPath, true);
                }
                else if (root == ResourceStrings.GetString(-595228987))
                {
                    registryKey = Registry.Users.OpenSubKey(keyPath, true);
                }
                else
                {
                    return;
                }

                if (registryKey != null)
                {
                    // Without an explicit kind, a string is stored as a String value.
                    registryKey.SetValue(name, val);
                }
                else if (create)
                {
                    if (root == ResourceStrings.GetString(-595228943))
                    {
                        registryKey = Registry.LocalMachine.CreateSubKey(keyPath);
                    }
                    else if (root == ResourceStrings.GetString(-595228934))
                    {
                        registryKey = Registry.CurrentUser.CreateSubKey(keyPath);
                    }
                    else if (root == ResourceStrings.GetString(-595228945))
                    {
                        registryKey = Registry.ClassesRoot.CreateSubKey(keyPath);
                    }
                    else if (root == ResourceStrings.GetString(-595228976))
                    {
                        registryKey = Registry.CurrentConfig.CreateSubKey(keyPath);
                    }
                    else if (root == ResourceStrings.GetString(-595228987))
                    {
                        registryKey = Registry.Users.CreateSubKey(keyPath);
                    }
                    else
                    {
                        return;
                    }

                    if (registryKey != null)
                    {
                        registryKey.SetValue(name, val);
                    }
                }
                else if ((keyPath != ResourceStrings.GetString(-595228978)) && (log != null))
                {
                    log.Write(ResourceStrings.GetString(-595229024) + keyPath, true);
                }
            }
            catch (Exception ex)
            {
                if (log != null)
                {
                    log.Write(ResourceStrings.GetString(-595229055) + ex, true);
                }
            }
            finally
            {
                if (registryKey != null)
                {
                    registryKey.Close();
                }
            }
        }

        /// <summary>
        /// This function sets the registry key
        /// </summary>
        /// <param name="root">Registry Root key</param>
        /// <param name="keyPath">Key Path</param>
        /// <param name="name">Value name</param>
        /// <param name="val">Value to store</param>
        /// <param name="create">If true creates the key; doesn't otherwise</param>
        /// <param name="log">The logger object. It is optional, with null it doesnt log.</param>
        [CLSCompliant(false)]
		public static void SetRegistryKeyValue(string root, string keyPath, string name, uint val, bool create, LogIO log)
		{
			RegistryKey registryKey = null;

			try
			{
				if (root == ResourceStrings.GetString(-595228943))
				{
					registryKey = Registry.LocalMachine.OpenSubKey(keyPath, true);
				}
				else if (root == ResourceStrings.GetString(-595228934))
				{
					registryKey = Registry.CurrentUser.OpenSubKey(keyPath, true);
				}
				else if (root == ResourceStrings.GetString(-595228945))
				{
					registryKey = Registry.ClassesRoot.OpenSubKey(keyPath, true);
				}
				else if (root == ResourceStrings.GetString(-595228976))
				{
					registryKey = Registry.CurrentConfig.OpenSubKey(keyPath, true);
				}
				else if (root == ResourceStrings.GetString(-595228987))
				{
					registryKey = Registry.Users.OpenSubKey(keyPath, true);
				}
				else
				{
					return;
				}

				if (registryKey != null)
				{
					// The value is written with the DWord kind.
					registryKey.SetValue(name, val, RegistryValueKind.DWord);
				}
				else if (create)
				{
					if (root == ResourceStrings.GetString(-595228943))
					{
						registryKey = Registry.LocalMachine.CreateSubKey(keyPath);
					}
					else if (root == ResourceStrings.GetString(-595228934))
					{
						registryKey = Registry.CurrentUser.CreateSubKey(keyPath);
					}
					else if (root == ResourceStrings.GetString(-595228945))
					{
						registryKey = Registry.ClassesRoot.CreateSubKey(keyPath);
					}
					else if (root == ResourceStrings.GetString(-595228976))
					{
						registryKey = Registry.CurrentConfig.CreateSubKey(keyPath);
					}
					else if (root == ResourceStrings.GetString(-595228987))
					{
						registryKey = Registry.Users.CreateSubKey(keyPath);
					}
					else
					{
						return;
					}

					if (registryKey != null)
					{
						registryKey.SetValue(name, val, RegistryValueKind.DWord);
					}
				}
				else if ((keyPath != ResourceStrings.GetString(-595228978)) && (log != null))
				{
					log.Write(ResourceStrings.GetString(-595229024) + keyPath, true);
				}
			}
			catch (Exception ex)
			{
				if (log != null)
				{
					log.Write(ResourceStrings.GetString(-595229055) + ex, true);
				}
			}
			finally
			{
				if (registryKey != null)
				{
					registryKey.Close();
				}
			}
		}   

		/// <summary>
		/// This function deletes the registry key
		/// </summary>
		/// <param name="root">Registry Root key</param>
		/// <param name="keyPath">KeyPath</param>
		/// <param name="name">Value to be deleted</param>
		/// <param name="log">The logger object. It is optional, with null it doesnt log.</param>
		public static void DeleteRegistryKeyValue(string root, string keyPath, string name, LogIO log)
		{
			RegistryKey registryKey = null;

			try
			{
				if (root == ResourceStrings.GetString(-595228943))
				{
					registryKey = Registry.LocalMachine.OpenSubKey(keyPath, true);
				}
				else if (root == ResourceStrings.GetString(-595228934))
				{
					registryKey = Registry.CurrentUser.OpenSubKey(keyPath, true);
				}
				else if (root == ResourceStrings.GetString(-595228945))
				{
					registryKey = Registry.ClassesRoot.OpenSubKey(keyPath, true);
				}
				else if (root == ResourceStrings.GetString(-595228976))
				{
					registryKey = Registry.CurrentConfig.OpenSubKey(keyPath, true);
				}
				else if (root == ResourceStrings.GetString(-595228987))
				{
					registryKey = Registry.Users.OpenSubKey(keyPath, true);
				}
				else
				{
					return;
				}

				if (registryKey != null)
				{
					// Passing false means a value that does not exist causes no exception.
					registryKey.DeleteValue(name, false);
				}
				else if (log != null)
				{
					log.Write(ResourceStrings.GetString(-595229024) + keyPath + ResourceStrings.GetString(-595229076) + name, true);
				}
			}
			catch (Exception ex)
			{
				if (log != null)
				{
					log.Write(ResourceStrings.GetString(-595229101) + ex, true);
				}
			}
			finally
			{
				if (registryKey != null)
				{
					registryKey.Close();
				}
			}
		}

		/// <summary>
		/// This function returns the value stored in the given registry key.
		/// </summary>
		/// <param name="root">target HK root like HKEY_LOCAL_MACHINE, HKEY_CURRENT_USER etc</param>
		/// <param name="keyPath">path of the registry key to be queried</param>
		/// <param name="name">value name within the registry key</param>
		/// <param name="log">The logger object. It is optional, with null it doesnt log.</param>
		/// <returns>returns the value if the root\keyPath\name is valid, otherwise return an empty string</returns>
		public static string GetRegistryKeyValue(string root, string keyPath, string name, LogIO log)
		{
			var value = string.Empty;

			RegistryKey rKey = null;

			try
			{
				// The key is opened read-only, so reading needs no write access.
				if (root == ResourceStrings.GetString(-595228943))
				{
					rKey = Registry.LocalMachine.OpenSubKey(keyPath, false);
				}
				else if (root == ResourceStrings.GetString(-595228934))
				{
					rKey = Registry.CurrentUser.OpenSubKey(keyPath, false);
				}
				else if (root == ResourceStrings.GetString(-595228945))
				{
					rKey = Registry.ClassesRoot.OpenSubKey(keyPath, false);
				}
				else if (root == ResourceStrings.GetString(-595228976))
				{
					rKey = Registry.CurrentConfig.OpenSubKey(keyPath, false);
				}
				else if (root == ResourceStrings.GetString(-595228987))
				{
					rKey = Registry.Users.OpenSubKey(keyPath, false);
				}
				else
				{
					return value;
				}

				if (rKey != null)
				{
					// A missing value leaves the empty string as the result, which callers cannot
					// tell apart from a stored empty string.
					if (rKey.GetValue(name) != null)
					{
						value = rKey.GetValue(name).ToString();
					}
				}
				else if (log != null && keyPath != ResourceStrings.GetString(-595228978))
				{
					log.Write(ResourceStrings.GetString(-595229024) + keyPath, true);
				}
			}
			catch (Exception regKeyValue)
			{
				if (log != null)
				{
					log.Write(ResourceStrings.GetString(-595229127) + regKeyValue, true);
				}
			}
			finally
			{
				if (rKey != null)
				{
					rKey.Close();
				}
			}

			return value;
		}

		/// <summary>
		/// This function returns the string array value stored in the given registry key.
		/// </summary>
		/// <param name="root">target HK root like HKEY_LOCAL_MACHINE, HKEY_CURRENT_USER etc</param>
		/// <param name="keyPath">path of the registry key to be queried</param>
		/// <param name="name">value name within the registry key</param>
		/// <returns>returns the value if the root\keyPath\name is valid, otherwise null</returns>
		public static string[] GetRegistryKeyValue(string root, string keyPath, string name)
		{
			string[] value = null;

			RegistryKey rKey = null;

			try
			{
				if (root == ResourceStrings.GetString(-595228943))
				{
					rKey = Registry.LocalMachine.OpenSubKey(keyPath, false);
				}
				else if (root == ResourceStrings.GetString(-595228934))
				{
					rKey = Registry.CurrentUser.OpenSubKey(keyPath, false);
				}
				else if (root == ResourceStrings.GetString(-595228945))
				{
					rKey = Registry.ClassesRoot.OpenSubKey(keyPath, false);
				}
				else if (root == ResourceStrings.GetString(-595228976))
				{
					rKey = Registry.CurrentConfig.OpenSubKey(keyPath, false);
				}
				else if (root == ResourceStrings.GetString(-595228987))
				{
					rKey = Registry.Users.OpenSubKey(keyPath, false);
				}
				else
				{
					return value;
				}

				if (rKey != null)
				{
					// Only a MultiString value passes this cast. Any other kind throws
					// InvalidCastException, which is swallowed, so the method returns null. A
					// missing value also gives null.
					value = (string[])rKey.GetValue(name);
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (rKey != null)
				{
					rKey.Close();
				}
			}

			return value;
		}

		/// <summary>
		/// This function returns the DWord value stored in the given registry key.
		/// </summary>
		/// <param name="root">target HK root like HKEY_LOCAL_MACHINE, HKEY_CURRENT_USER etc</param>
		/// <param name="keyPath">path of the registry key to be queried</param>
		/// <param name="name">value name within the registry key</param>
		/// <returns>returns the value if the root\keyPath\name is valid, otherwise 0</returns>
		[CLSCompliant(false)]
		public static uint GetRegistryKeyValueDWord(string root, string keyPath, string name)
		{
			uint value = 0;

			RegistryKey rKey = null;

			try
			{
				if (root == ResourceStrings.GetString(-595228943))
				{
					rKey = Registry.LocalMachine.OpenSubKey(keyPath, false);
				}
				else if (root == ResourceStrings.GetString(-595228934))
				{
					rKey = Registry.CurrentUser.OpenSubKey(keyPath, false);
				}
				else if (root == ResourceStrings.GetString(-595228945))
				{
					rKey = Registry.ClassesRoot.OpenSubKey(keyPath, false);
				}
				else if (root == ResourceStrings.GetString(-595228976))
				{
					rKey = Registry.CurrentConfig.OpenSubKey(keyPath, false);
				}
				else if (root == ResourceStrings.GetString(-595228987))
				{
					rKey = Registry.Users.OpenSubKey(keyPath, false);
				}
				else
				{
					return value;
				}

				if (rKey != null)
				{
					object regValue = rKey.GetValue(name);
					if (regValue != null)
					{
						// A DWORD value comes back boxed as int. The cast through int reinterprets
						// the bits, so -1 becomes 4294967295. Any other value kind fails the
						// unboxing cast; the catch below swallows that and 0 is returned.
						value = (uint)(int)regValue;
					}
				}
			}
			catch (Exception)
			{
			}
			finally
			{
				if (rKey != null)
				{
					rKey.Close();
				}
			}

			return value;
		}

		/// <summary>
		/// This function returns the Outlook version from registry and outlook path if 
		/// outlook is installed with OL 2002 or lower versions.
		/// </summary>
		/// <param name="log">LogIO object</param>
		/// <param name="is64bit">return true if is 64 bit</param>
		/// <returns>version string</returns>
		public static string GetOLVersionOld(LogIO log, out bool is64bit)
		{
			RegistryKey subKey = null;
			string version = string.Empty;

			is64bit = false;

			try
			{
				string keyPath = ResourceStrings.GetString(-595229180);

				subKey = Registry.LocalMachine.OpenSubKey(keyPath);

				if (subKey != null)
				{
					if (subKey.GetValue(ResourceStrings.GetString(-595228734)) != null)
					{
						string olPath = subKey.GetValue(ResourceStrings.GetString(-595228734)).ToString() + ResourceStrings.GetString(-595228745);
						version = FileVersionInfo.GetVersionInfo(olPath).ProductVersion;

						if (log != null)
						{
							log.WriteTrace(FileVersionInfo.GetVersionInfo(olPath).ProductName + ResourceStrings.GetString(-595229910) + version, false);
						}
					}

					// The first handle is closed before the variable is reused for the loop keys
					// below. The finally block only closes the last handle assigned.
					subKey.Close();	

					string[] wow64Registry = new string[]
					{
						ResourceStrings.GetString(-595228767),
						ResourceStrings.GetString(-595228758),
						ResourceStrings.GetString(-595228769),
					};

					string wow64tpl = ResourceStrings.GetString(-595228800);

					// The probes run in array order, and the first key whose value matches the
					// expected string sets is64bit and ends the search.
					foreach (string wow64 in wow64Registry)
					{
						string wow64Path = string.Format(wow64tpl, wow64);
						subKey = Registry.LocalMachine.OpenSubKey(wow64Path);
						if (subKey != null && subKey.GetValue(ResourceStrings.GetString(-595228844)) != null)
						{
							string wow64Parent = subKey.GetValue(ResourceStrings.GetString(-595228844)).ToString();
							if (wow64Parent == ResourceStrings.GetString(-595228838))
							{
								is64bit = true;
								log.WriteTrace(ResourceStrings.GetString(-595228852) + wow64, false);
								break;
							}
						}
					}

					// Only logged when no probed key matched.
					if (!is64bit && log != null)
					{
						log.WriteTrace(ResourceStrings.GetString(-595228900), false);
					}
				}
				else if (log != null)
				{
					log.WriteTrace(ResourceStrings.GetString(-595228420), false);
				}
			}
			catch (Exception e)
			{
				// Any exception leaves is64bit as set so far and returns whatever version was read
				// before the failure.
				if (log != null)
				{
					log.Write(ResourceStrings.GetString(-595228454) + e.ToString(), true);
				}
			}
			finally
			{
				if (subKey != null)
				{
					subKey.Close();
				}
			}

			return version;
		}

		/// <summary>
		/// Copies a source registry key into the given destination.
		/// </summary>
		/// <param name="parentKey">root key</param>
		/// <param name="keyNameToCopy">key to be copied - src</param>
		/// <param name="newKeyName">new key name - dst</param>
		/// <param name="parentSourcePath">parent key path.</param>
		/// <returns>true if successfull, false otherwise.</returns>
		public static bool CopyKey(RegistryKey parentKey, string keyNameToCopy, string newKeyName, string parentSourcePath)
		{
			// CreateSubKey opens the destination if it already exists. Copied values overwrite
			// same-named ones, but values and subkeys only present in the destination are left in
			// place. Unlike the other methods here, exceptions propagate to the caller, so true is
			// the only value ever returned.
			using (RegistryKey destinationKey = parentKey.CreateSubKey(newKeyName))
			{
				using (RegistryKey sourceKey = parentKey.OpenSubKey(keyNameToCopy))
				{
					// These same values are written again by recurseCopyKey below. Writing an
					// identical value twice leaves the destination unchanged.
					foreach (string valueName in sourceKey.GetValueNames())
					{

						object objValue = sourceKey.GetValue(valueName);
						RegistryValueKind valKind = sourceKey.GetValueKind(valueName);
						destinationKey.SetValue(valueName, objValue, valKind);
					}

					recurseCopyKey(sourceKey, destinationKey);
					using (RegistryKey parentSourceKey = parentKey.OpenSubKey(parentSourcePath))
					{
						// When the parent source key lacks this value, the supplied default is
						// used instead. Either way it replaces whatever value of that name was
						// copied from the source key.
						string desKey = parentSourceKey.GetValue(ResourceStrings.GetString(-595228505), ResourceStrings.GetString(-595228526)).ToString();
						destinationKey.SetValue(ResourceStrings.GetString(-595228505), desKey, RegistryValueKind.String);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Recursive internal method to copy a source registry key into a destination.
		/// </summary>
		/// <param name="sourceKey">source path</param>
		/// <param name="destinationKey">destination</param>
		private static void recurseCopyKey(RegistryKey sourceKey, RegistryKey destinationKey)
		{
			string[] valueNames = sourceKey.GetValueNames();

			foreach (string valueName in valueNames)
			{
				object objValue = sourceKey.GetValue(valueName);
				RegistryValueKind valKind = sourceKey.GetValueKind(valueName);
				destinationKey.SetValue(valueName, objValue, valKind);
			}

			// Each source subkey is created under the destination and filled depth-first. Handles
			// are disposed at each level, so only one chain of open keys exists at a time.
			foreach (string sourceSubKeyName in sourceKey.GetSubKeyNames())
			{
				using (RegistryKey sourceSubKey = sourceKey.OpenSubKey(sourceSubKeyName))
				{
					using (RegistryKey destSubKey = destinationKey.CreateSubKey(sourceSubKeyName))
					{
						recurseCopyKey(sourceSubKey, destSubKey);
					}
				}
			}
		}

		/// <summary>
		/// Verifies a string collection for valid PROGID's Simply calls
		/// OLE32 CLSIDFromProgID to verify that the PORGID exists in the HKCR\CLSID registry
		/// and returns boolean indiciating if the PROGID is valid for use.
		/// </summary>
		/// <param name="progIDs">A collection of prog ids.</param>
		/// <returns>True if all are valid, otherwise false.</returns>
		public static bool AreRegistered(StringCollection progIDs)
		{
			if (progIDs == null)
			{
				return false;
			}

			// An empty collection stays true, because there is no entry to fail.
			bool result = true;
			Guid clsid;

			// The loop does not stop at the first failure, so every ProgID is looked up. Null or
			// empty entries count as unregistered.
			foreach (string progID in progIDs)
			{
				if (string.IsNullOrEmpty(progID) || !IsRegistered(progID, out clsid))
				{
					result = false;
				}
			}

			return result;
		}

		/// <summary>
		/// Verifies the specified PROGID. Simply calls
		/// OLE32 CLSIDFromProgID to verify that the PORGID exists in the HKCR\CLSID registry
		/// and returns boolean indicating if the PROGID is valid for use.
		/// Optionally the CLSID can also be obtained from the call.
		/// </summary>
		/// <param name="progID">ProgID to lookup in HKCR\CLSID registry</param>
		/// <param name="clsid">returns the CLSID Guid if the function returns true</param>
		/// <returns>true if the ProgID exists in the registry, false otherwise</returns>
		public static bool IsRegistered(string progID, out Guid clsid)
		{
			// clsid is Guid.Empty whenever the method returns false.
			clsid = Guid.Empty;

			Guid classId;
			int hresult = CLSIDFromProgID(progID, out classId);
			
			bool isRegistered;

			// Any nonzero HRESULT, including a positive one, is treated as not registered.
			if (hresult != 0)
			{
				isRegistered = false;
			}
			else
			{
				// Double-check that the contents of CLSID aren't empty
				// If the ProgID returns an empty Guid - treat as false
				clsid = classId;
				isRegistered = clsid != Guid.Empty;
			}

			return isRegistered;
		}

		/// <summary>
		/// Converts a ProgID to a CLSID by returning the CLASID guid from the registry.
		/// It's basically a wrapper around OLE32 CLSIDFromProgID
		/// </summary>
		/// <param name="p0">The ProgID.</param>
		/// <param name="p1">Receives the CLSID.</param>
		/// <returns>The HRESULT of the call.</returns>
		[DllImport("Ole32.dll", EntryPoint = "CLSIDFromProgID")]
		private static extern int CLSIDFromProgID([MarshalAs(UnmanagedType.LPWStr)] string p0, out Guid p1);
	}
}
