using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BELVITOR;
using Microsoft.Win32;

namespace BELDADEX
{
	/// <summary>
	/// Helpers the program shares: its paths, processes, web links, the checks of user input and the facts
	/// about the machine that are logged.
	/// </summary>
	public sealed class MiscIO
	{
		#region Program paths and state

		/// <summary>True in the copy the Windows service started.</summary>
		public static bool startedByService = false;

		public static string ApplicationPath = string.Empty;
		public static string ConfigFilePath = string.Empty;
		public static string AppDataPath = string.Empty;

		/// <summary>The folder, below the user's application data, that holds the program's Config folder.</summary>
		private const string AppDataFolderName = "SYDERA";
		private const string ConfigFolderName = "Config";
		private const string ConfigFileName = "ISN4OL.ini";

		/// <summary>Extension of the program update SaveUpgradeFile stores in the temp folder.</summary>
		public const string SyncUpgradeFileExtension = ".exe";

		public const string FRAMEWORK_NOT_INSTALLED = "not installed";
		public const string OUTLOOKTYPE_NONE = "none";
		public const string OUTLOOKTYPE_OUTLOOK = "Outlook";

		private static string trackingPeerID = string.Empty;
		private static bool fileSharing = false;
		private static readonly Random random = new Random();

		private MiscIO() { }

		/// <summary>The folder of the program, ending with a separator.</summary>
		public static string GetAppPath()
		{
			return GetAppPath(null);
		}

		public static string GetAppPath(LogIO log)
		{
			string path = string.Empty;
			try
			{
				path = Application.StartupPath;
				if (!path.EndsWith(Path.DirectorySeparatorChar.ToString()))
					path += Path.DirectorySeparatorChar;
			}
			catch (Exception e)
			{
				if (log != null)
					log.Write("GetAppPath: " + e, true);
			}
			return path;
		}

		/// <summary>The program's settings file, in the Config folder below the user's application data.</summary>
		public static string GetConfigPath()
		{
			string appData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppDataFolderName);
			string configFolder = Path.Combine(appData, ConfigFolderName);
			if (!Directory.Exists(configFolder))
				Directory.CreateDirectory(configFolder);
			return Path.Combine(configFolder, ConfigFileName);
		}

		/// <summary>The program name a key of the AppName* kind stands for, e.g. AppNameSyncService gives SyncService.</summary>
		public static string AppName(LanguageKeys appNameKey)
		{
			string name = appNameKey.ToString();
			return name.StartsWith("AppName") ? name.Substring("AppName".Length) : name;
		}

		public static void SetFileSharing(bool isFileSharing, LogIO log)
		{
			if (fileSharing != isFileSharing && log != null)
				log.WriteTrace("File sharing mode: " + isFileSharing, false);
			fileSharing = isFileSharing;
		}

		/// <summary>True when the licence is a file-sharing one: no Outlook synchronisation then.</summary>
		public static bool IsFileSharing(LogIO log)
		{
			return fileSharing;
		}

		#endregion

		#region Web links and mail

		/// <summary>The peer id added to the links the program opens.</summary>
		public static void SetTrackingPeerID(string peerID)
		{
			trackingPeerID = peerID ?? string.Empty;
		}

		/// <summary>
		/// Opens the web page of urlKey (its text in the language file is the address), or the given url when
		/// useGivenUrl is set, telling the page where the user came from and, once known, the peer id.
		/// </summary>
		public static void LaunchTrackingUrl(LanguageIO lng, LanguageKeys urlKey, UserActionSource.SourceEnum source, bool useGivenUrl, string givenUrl)
		{
			string url = useGivenUrl && !string.IsNullOrEmpty(givenUrl) ? givenUrl : lng.TransMsg(urlKey);

			url += (url.IndexOf('?') < 0 ? "?" : "&") + "source=" + source;
			if (!string.IsNullOrEmpty(trackingPeerID))
				url += "&peerid=" + Uri.EscapeDataString(trackingPeerID);

			LaunchUrl(url, false);
		}

		/// <summary>Opens the address in the user's web browser; with addPeerID the tracking peer id is added.</summary>
		public static void LaunchUrl(string url, bool addPeerID)
		{
			if (string.IsNullOrEmpty(url))
				return;

			if (addPeerID && !string.IsNullOrEmpty(trackingPeerID))
				url += (url.IndexOf('?') < 0 ? "?" : "&") + "peerid=" + Uri.EscapeDataString(trackingPeerID);

			try
			{
				// The desktop's opener beside the program (stubs/Rundll32) hands it on.
				Process.Start(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "rundll32.exe"), "url.dll,FileProtocolHandler \"" + url + "\"");
			}
			catch (Exception)
			{
				// No opener to hand it to: nothing else to do.
			}
		}

		/// <summary>Opens a new mail to the address in the user's mail program.</summary>
		public static void OpenEmailWindow(string to, string subject)
		{
			LaunchUrl("mailto:" + to + "?subject=" + Uri.EscapeDataString(subject ?? string.Empty), false);
		}

		private const string SignUpFailedUrl = "https://www.sync.example/signupfailed";

		/// <summary>Reports a failed account sign-up to the product's web server.</summary>
		public static void PostSignUpFailedData(string email, string machineName, string language,
			string displayVersion, string version, string dmVersion)
		{
			string data = "email=" + Uri.EscapeDataString(email ?? string.Empty)
				+ "&machine=" + Uri.EscapeDataString(machineName ?? string.Empty)
				+ "&language=" + Uri.EscapeDataString(language ?? string.Empty)
				+ "&displayversion=" + Uri.EscapeDataString(displayVersion ?? string.Empty)
				+ "&version=" + Uri.EscapeDataString(version ?? string.Empty)
				+ "&dmversion=" + Uri.EscapeDataString(dmVersion ?? string.Empty);

			using (WebClient client = new WebClient())
			{
				client.Headers[HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
				client.UploadString(SignUpFailedUrl, data);
			}
		}

		#endregion

		#region Processes

		public static uint GetCurrentProcessId()
		{
			return (uint)Process.GetCurrentProcess().Id;
		}

		/// <summary>The ids (uint) of the running processes of that name.</summary>
		public static ArrayList GetProcessByName(string processName)
		{
			ArrayList ids = new ArrayList();
			foreach (Process process in Process.GetProcessesByName(processName))
				ids.Add((uint)process.Id);
			return ids;
		}

		/// <summary>Is a process of that name running? The own process counts only with countOwnProcess.</summary>
		public static bool TestOfRunningProgram(string processName, bool countOwnProcess)
		{
			uint own = GetCurrentProcessId();
			foreach (uint id in GetProcessByName(processName))
			{
				if (countOwnProcess || id != own)
					return true;
			}
			return false;
		}

		public static void Kill(uint processId)
		{
			Process.GetProcessById((int)processId).Kill();
		}

		/// <summary>Ends every other process of that name; true when one was ended.</summary>
		public static bool CloseProgramIfRunning(string processName)
		{
			bool closed = false;
			uint own = GetCurrentProcessId();
			foreach (uint id in GetProcessByName(processName))
			{
				if (id == own)
					continue;
				try
				{
					Process process = Process.GetProcessById((int)id);
					process.Kill();
					process.WaitForExit(5000);
					closed = true;
				}
				catch (Exception)
				{
					// Ended meanwhile or not ours to end.
				}
			}
			return closed;
		}

		/// <summary>Starts a program from its path, without a window when hidden.</summary>
		public static void StartProcess(string path, bool hidden)
		{
			ProcessStartInfo startInfo = new ProcessStartInfo(path);
			startInfo.WorkingDirectory = Path.GetDirectoryName(path);
			startInfo.UseShellExecute = false;
			startInfo.CreateNoWindow = hidden;
			if (hidden)
				startInfo.WindowStyle = ProcessWindowStyle.Hidden;
			Process.Start(startInfo);
		}

		/// <summary>Gives memory no longer in use back.</summary>
		public static void SaveMemory()
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();
			GC.Collect();
		}

		#endregion

		#region Windows

		/// <summary>
		/// On Windows XP the dialogs take the system's message font (Tahoma there) instead of the one set in
		/// the designer; with includeControls the controls of the form too.
		/// </summary>
		public static void FormatForWinXP(Form form, bool includeControls)
		{
			OperatingSystem os = Environment.OSVersion;
			if (form == null || os.Platform != PlatformID.Win32NT || os.Version.Major != 5)
				return;

			Font font = new Font(SystemFonts.MessageBoxFont.FontFamily, form.Font.Size, form.Font.Style);
			form.Font = font;
			if (includeControls)
			{
				foreach (Control control in form.Controls)
					control.Font = new Font(font.FontFamily, control.Font.Size, control.Font.Style);
			}
		}

		/// <summary>Brings the form to the front and gives it the focus, restoring it when minimised.</summary>
		public static void SetForegroundWindowEx(Form form)
		{
			if (form == null)
				return;
			if (form.WindowState == FormWindowState.Minimized)
				form.WindowState = FormWindowState.Normal;
			bool topMost = form.TopMost;
			form.TopMost = true;
			form.BringToFront();
			form.Activate();
			form.TopMost = topMost;
		}

		public static bool IsRunningOnBattery
		{
			get
			{
				try
				{
					return SystemInformation.PowerStatus.PowerLineStatus == PowerLineStatus.Offline;
				}
				catch (Exception)
				{
					return false;
				}
			}
		}

		#endregion

		#region Machine facts

		public static Version GetOSVersion()
		{
			return Environment.OSVersion.Version;
		}

		public static string GetOSName()
		{
			return Environment.OSVersion.VersionString;
		}

		/// <summary>"64" or "32".</summary>
		public static string GetOSBitness()
		{
			return Environment.Is64BitOperatingSystem ? "64" : "32";
		}

		/// <summary>The installed .NET Framework 4 version from the registry, else FRAMEWORK_NOT_INSTALLED.</summary>
		public static string GetFrameworkVersion()
		{
			try
			{
				using (RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\NET Framework Setup\NDP\v4\Full"))
				{
					if (key != null && key.GetValue("Version") != null)
						return key.GetValue("Version").ToString();
				}
			}
			catch (Exception)
			{
			}
			return FRAMEWORK_NOT_INSTALLED;
		}

		/// <summary>The Outlook installed on this machine; Type is OUTLOOKTYPE_NONE when there is none.</summary>
		public static OutlookInstallInfo GetInstalledOutlookInfo(LogIO log)
		{
			OutlookInstallInfo info = new OutlookInstallInfo();
			info.Version = RegistryIO.GetOLVersionOld(log, out info.Is64Bit);
			if (string.IsNullOrEmpty(info.Version))
			{
				info.Type = OUTLOOKTYPE_NONE;
				info.ProductName = string.Empty;
				info.Version = string.Empty;
			}
			else
			{
				info.Type = OUTLOOKTYPE_OUTLOOK;
				info.ProductName = "Microsoft Outlook";
			}
			return info;
		}

		#endregion

		#region Text rules

		private static readonly Regex emailAddress = new Regex(
			@"^[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+(\.[A-Za-z0-9!#$%&'*+/=?^_`{|}~-]+)*@([A-Za-z0-9]([A-Za-z0-9-]*[A-Za-z0-9])?\.)+[A-Za-z]{2,}$");

		public static bool IsEmailAddress(string text)
		{
			return text != null && emailAddress.IsMatch(text);
		}

		/// <summary>Letters, digits, spaces and - _ . @ (user names, passwords, network names).</summary>
		public static bool IsAlphaNumericI(string text)
		{
			if (text == null)
				return false;
			foreach (char c in text)
			{
				if (!char.IsLetterOrDigit(c) && " -_.@".IndexOf(c) < 0)
					return false;
			}
			return true;
		}

		/// <summary>Letters, digits, - and _ (computer names).</summary>
		public static bool IsAlphaNumericII(string text)
		{
			if (text == null)
				return false;
			foreach (char c in text)
			{
				if (!char.IsLetterOrDigit(c) && c != '-' && c != '_')
					return false;
			}
			return true;
		}

		/// <summary>A random id of that many upper-case letters and digits.</summary>
		public static string GetSmallID(int length)
		{
			const string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			StringBuilder id = new StringBuilder(length);
			lock (random)
			{
				for (int i = 0; i < length; i++)
					id.Append(chars[random.Next(chars.Length)]);
			}
			return id.ToString();
		}

		/// <summary>
		/// Shortens a path to at most maxLength characters for display: the first part and as many of the
		/// last parts as fit stay, "..." stands for the rest. A file name alone that is too long is cut
		/// and ends with "...".
		/// </summary>
		public static string PathToFit(int maxLength, string path)
		{
			const string ellipsis = "...";
			if (string.IsNullOrEmpty(path) || path.Length <= maxLength)
				return path;

			char[] separators = { '\\', '/' };
			int firstEnd = path.IndexOfAny(separators);
			int lastStart = path.LastIndexOfAny(separators);
			if (firstEnd < 0 || lastStart <= firstEnd)
				return maxLength > ellipsis.Length ? path.Substring(0, maxLength - ellipsis.Length) + ellipsis : ellipsis.Substring(0, Math.Max(0, maxLength));

			string head = path.Substring(0, firstEnd + 1) + ellipsis;
			int tailStart = lastStart;
			if (head.Length + path.Length - tailStart > maxLength)
			{
				string name = path.Substring(lastStart + 1);
				return name.Length <= maxLength ? name : PathToFit(maxLength, name);
			}

			// Take in parent folders from the end as long as the whole still fits.
			while (true)
			{
				int previous = path.LastIndexOfAny(separators, tailStart - 1);
				if (previous <= firstEnd || head.Length + path.Length - previous > maxLength)
					break;
				tailStart = previous;
			}
			return head + path.Substring(tailStart);
		}

		#endregion
	}
}
