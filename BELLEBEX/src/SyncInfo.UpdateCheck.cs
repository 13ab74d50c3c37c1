/*
 * Asks a remote version-check service whether an update or notice applies to this client, and also
 * provides helpers to close Outlook and a sync service process and to total compressed folder data
 * on disk. CheckForUpdate builds a query from peer, license, language and version values,
 * downloads an XML reply and walks its top-level elements. English-tagged update entries go
 * through ProcessUpdateMessage, and English-tagged message-form entries go through
 * ParseMessageForm. Both helpers apply the same kinds of filters (version ranges, edition, trial
 * status, peer ID, license key) and take their text from the placeholder that matches the active
 * language. Failures inside the check are logged rather than thrown, so callers get empty results
 * instead of exceptions.
 */
using System;

using System.Collections;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Windows.Forms;

using BELDADEX;
using BELVITOR;

using BELLEBEX;
namespace BELLEBEX
{
	public sealed partial class SyncInfo 
	{
		/// <summary>
		/// Returns the update URL from the last applicable update entry, or an empty string.
		/// messageToDisplay and updateVersion come from that same entry, and msgToDisplay holds the
		/// last parsed message form, or null when none was parsed. All out values are set first, so
		/// every exit path leaves them defined.
		/// </summary>
		public string CheckForUpdate(System.Version curVersion, out string messageToDisplay, out Hashtable msgToDisplay, out System.Version updateVersion) {
			log.WriteTrace("Loading version information...", false);
			string str5 = string.Empty;
			messageToDisplay = string.Empty;
			msgToDisplay = null;
			updateVersion = null;
			System.Version osVersion = null;
			System.Version clientVersion = null;
			try
			{
				osVersion = System.Environment.OSVersion.Version;
			}
			catch
			{
				this.log.WriteTrace("Error retrieving OS version, setting OS version to 0.0.0.0", false);
				osVersion = new System.Version(0, 0, 0, 0);
			}
			try
			{
				clientVersion = new System.Version(this.olVersion);
			}
			catch
			{
				this.log.WriteTrace("Error retrieving program version, setting program version to 0.0.0.0", false);
				clientVersion = new System.Version(0, 0, 0, 0);
			}
			string str7 = "https://versioncheck.example/checkversion.asmx/checkcurrent";
			XmlDocument xdoc = new XmlDocument();
			// With no resolver, the parser does not fetch external DTDs or entities that the
			// downloaded reply refers to.
			xdoc.XmlResolver = null;
			WebClient client = new WebClient();
			// If any value here throws, str7 keeps the bare service address and the download below
			// still runs, just without a query string.
			try {
				str7 = str7 + "?clientid=" + this.ThisPeer.PeerID + "&p2pclientid=" + this.ThisPeer.p2pPeerID.ToString() + "&licensekey=" + this.LicenseInfo.LicenseKey + "&productkey=" + this.LicenseInfo.ProductId + "&language=" + this.Language.ActiveLanguageDescription.ShortName + "&programver=" + curVersion.ToString() + "&osver=" + osVersion.ToString() + "&clientver=" + clientVersion.ToString();
			}
			catch (Exception exception1) {
				this.log.WriteTrace("Error retrieving xml from website: " + exception1.ToString(), true);
			}
			try
			{
				// DownloadData blocks until the reply is read; network and HTTP errors go to the
				// catch below and leave the out values at their defaults.
				byte[] buffer = client.DownloadData(str7);
				if (buffer.Length != 0) {
					xdoc.LoadXml(Encoding.UTF8.GetString(buffer));
					// Only a root element named syncclient (in any case) that has children is
					// processed; any other reply is ignored without a log entry.
					if ((xdoc.DocumentElement.Name.ToLower() == "syncclient") && xdoc.DocumentElement.HasChildNodes)
					{
						System.Xml.XmlNodeList childNodes = xdoc.DocumentElement.ChildNodes;
						foreach (XmlNode node in childNodes)
						{
							// Only the first attribute is read, and it must equal "en"; the active
							// language is chosen later inside the placeholder elements. A node
							// with no attributes makes Attributes[0] throw, which ends the whole
							// loop in the catch.
							if (((node.Name.ToLower() == "messagetodisplay") && (node.Attributes[0].Value.ToLower() == "en")) && node.HasChildNodes)
							{
								string noticeMessage;
								System.Version noticeVersion;
								string noticeUrl = this.ProcessUpdateMessage(node, curVersion, osVersion, clientVersion, this.Language, out noticeMessage, out noticeVersion);
								// An entry that filtered itself out returns an empty URL and a
								// null version, so it leaves earlier results alone; a later
								// applicable entry overwrites them.
								if ((noticeUrl.Length > 0) || (noticeVersion != null))
								{
									str5 = noticeUrl;
									messageToDisplay = noticeMessage;
									updateVersion = noticeVersion;
								}
							}
							else if (((node.Name.ToLower() == "messageformtodisplay") && (node.Attributes[0].Value.ToLower() == "en")) && node.HasChildNodes)
							{
								msgToDisplay = this.ParseMessageForm(node, curVersion, osVersion, clientVersion, this.Language);
								// A parsed form has at most ten entries (textAlign plus nine
								// message attributes), so more than nine means every one was
								// present. Only such complete forms are stored, while partial ones
								// are still returned through msgToDisplay.
								if ((msgToDisplay != null) && (msgToDisplay.Count > 9))
								{
									DatabaseIO.StoreUserMessage(msgToDisplay);
								}
							}
						}
					}
				}
				else
				{
					this.log.WriteTrace("Invalid Xml, try again later", false);
				}
			}
			catch (Exception exception2)
			{
				this.log.WriteTrace("Error processing version information xml file. " + exception2.ToString(), false);
			}
			finally
			{
				client.Dispose();
			}
			return str5;
		}

		/// <summary>
		/// Applies each filter child of an update entry in document order and returns an empty
		/// string with a null versionToUpdate as soon as one rejects the client. When none rejects
		/// it, the method returns the updateurl attribute of the matching placeholder and sets
		/// versionToUpdate to the version read from the version child, which stays null if there
		/// was none.
		/// </summary>
		private string ProcessUpdateMessage(XmlNode node, System.Version curVersion, System.Version os, System.Version clientV, LanguageIO lio, out string messageToDisplay, out System.Version versionToUpdate) {
			string innerText = string.Empty;
			messageToDisplay = string.Empty;
			versionToUpdate = null;
			System.Version version = null;
			System.Version version2 = null;
			System.Version version3 = null;
			// version is the offered update version; version2 and version3 are reused as the min
			// and max bounds of whichever range child is being read.
			System.Xml.XmlNodeList childNodes = node.ChildNodes;
			foreach (XmlNode node2 in childNodes)
			{
				if (node2.HasChildNodes)
				{
					if (node2.Name.ToLower() == "version")
					{
						foreach (XmlNode node3 in node2.ChildNodes)
						{
							if (node3.Name.ToLower() == "messagetodisplay")
							{
								// Every bound is read from its element's first attribute and must
								// parse as a version string, or the Version constructor throws out
								// to CheckForUpdate's catch.
								version = new System.Version(node3.Attributes[0].Value);
							}
							if (node3.Name.ToLower() == "minversion")
							{
								version2 = new System.Version(node3.Attributes[0].Value);
							}
							if (node3.Name.ToLower() == "maxversion")
							{
								version3 = new System.Version(node3.Attributes[0].Value);
							}
						}
						// This trace writes all three versions; a missing messagetodisplay,
						// minversion or maxversion is written as an empty value.
						this.InfoLog.WriteTrace("  cli: " + curVersion.ToString() + "  verRange: " + version + " minVer: " + version2 + " maxVer: " + version3, false);
						// With an offer of 2.1 and a client at 2.0, the offer is newer; if min 1.5
						// and max 1.9 are both given, 2.0 falls outside and the entry is dropped.
						// If either bound is missing, the range check is skipped. A missing or
						// not-newer offer version takes the else branch, because the Version
						// comparison treats null as lower.
						if (version > curVersion)
						{
							if (((version2 != null) && (version3 != null)) && ((curVersion < version2) || (curVersion > version3)))
							{
								this.InfoLog.WriteTrace("  The revision version does not require an upgrade", false);
								return string.Empty;
							}
						}
						else
						{
							this.InfoLog.WriteTrace("  The revision version does not require an upgrade", false);
							return string.Empty;
						}
					}
					if ((node2.Name.ToLower() == "os") && (os != null))
					{
						// The bounds are cleared so that values from the version child do not
						// carry into the OS range.
						version2 = null;
						version3 = null;
						foreach (XmlNode node4 in node2.ChildNodes)
						{
							if (node4.Name.ToLower() == "minversion")
							{
								version2 = new System.Version(node4.Attributes[0].Value);
							}
							if (node4.Name.ToLower() == "maxversion")
							{
								version3 = new System.Version(node4.Attributes[0].Value);
							}
						}
						// As with the version trace, a missing minversion or maxversion is written
						// as an empty value before the null checks below are reached.
						this.InfoLog.WriteTrace("  os: " + os.ToString() + " minVer: " + version2 + " maxVer: " + version3, false);
						// Both bounds are needed; with a single bound, the OS check passes.
						if ((version2 != null) && (version3 != null))
						{
							if ((os < version2) || (os > version3))
							{
								this.InfoLog.WriteTrace("  The update is not applicable to this operating system.", false);
								return string.Empty;
							}
						}
					}
					if ((node2.Name.ToLower() == "clientversion") && (clientV != null))
					{
						version2 = null;
						version3 = null;
						foreach (XmlNode node10 in node2.ChildNodes)
						{
							if (node10.Name.ToLower() == "minversion")
							{
								version2 = new System.Version(node10.Attributes[0].Value);
							}
							if (node10.Name.ToLower() == "maxversion")
							{
								version3 = new System.Version(node10.Attributes[0].Value);
							}
						}
						this.InfoLog.WriteTrace("  clientV: " + clientV.ToString() + " minVer: " + version2 + " maxVer: " + version3, false);
						if ((version2 != null) && (version3 != null))
						{
							if ((clientV < version2) || (clientV > version3))
							{
								this.InfoLog.WriteTrace("  The update is not applicable with this program version.", false);
								return string.Empty;
							}
						}
					}
					// The first child's first attribute decides: "all" accepts every edition;
					// otherwise some child's first attribute must match the current edition's
					// product ID exactly, case-sensitively.
					if (node2.Name.ToLower() == "language")
					{
						if (node2.ChildNodes[0].Attributes[0].Value.ToLower() != "all")
						{
							bool flag = false;
							foreach (XmlNode node5 in node2.ChildNodes)
							{
								if (node5.Attributes[0].Value == this.LicenseInfo.currentEdition.ProductID)
								{
									flag = true;
									break;
								}
							}
							if (!flag)
							{
								this.InfoLog.WriteTrace("  Not applicable for the user language.", false);
								return string.Empty;
							}
						}
						// A second attribute on the first child restricts by license state even
						// when the first says "all": "registeraccount" keeps the entry only for
						// trial licenses and "trialaccount" only for non-trial ones.
						if (node2.ChildNodes[0].Attributes.Count > 1)
						{
							if ((node2.ChildNodes[0].Attributes[1].Value.ToLower() == "registeraccount") && !this.LicenseInfo.IsTrial)
							{
								this.InfoLog.WriteTrace("  License Key provided 'Registered' status for criteria requiring unregistered 'Trial' license key (program edition)", false);
								return string.Empty;
							}
							if ((node2.ChildNodes[0].Attributes[1].Value.ToLower() == "trialaccount") && this.LicenseInfo.IsTrial)
							{
								this.InfoLog.WriteTrace("  License Key provided 'Unregistered' status for criteria requiring registered license key (program edition).", false);
								return string.Empty;
							}
						}
					}
					// Uses the same "all"-or-match rule as the language element, compared against
					// this peer's ID; the licensekey block below repeats the rule for the license
					// key.
					if ((node2.Name.ToLower() == "peerid") && (node2.ChildNodes[0].Attributes[0].Value.ToLower() != "all"))
					{
						bool flag2 = false;
						foreach (XmlNode node6 in node2.ChildNodes)
						{
							if (node6.Attributes[0].Value == this.ThisPeer.PeerID)
							{
								flag2 = true;
								break;
							}
						}
						if (!flag2)
						{
							this.InfoLog.WriteTrace("  Not applicable to the current peer.", false);
							return string.Empty;
						}
					}
					if ((node2.Name.ToLower() == "licensekey") && (node2.ChildNodes[0].Attributes[0].Value.ToLower() != "all"))
					{
						bool flag3 = false;
						foreach (XmlNode node7 in node2.ChildNodes)
						{
							if (node7.Attributes[0].Value == this.LicenseInfo.LicenseKey)
							{
								flag3 = true;
								break;
							}
						}
						if (!flag3)
						{
							this.InfoLog.WriteTrace("  Not applicable to the current license key.", false);
							return string.Empty;
						}
					}
					if (node2.Name.ToLower() == "placeholder")
					{
						foreach (XmlNode node8 in node2.ChildNodes)
						{
							// A placeholder child applies only when it has at least two
							// attributes, its first names the active language (compared
							// case-insensitively) and its second is "registeraccount". The first
							// such child supplies the message and URL, and then the loop stops.
							if ((((node8.Attributes.Count >= 2) && (node8.Attributes[0].Value.ToLower() == lio.ActiveLanguageDescription.ShortName.ToLower())) && node8.HasChildNodes) && (node8.Attributes[1].Value.ToLower() == "registeraccount"))
							{
								this.InfoLog.WriteTrace("  Processing placeholder information (language=" + lio.ActiveLanguageDescription.ShortName, false);
								foreach (XmlNode node9 in node8.ChildNodes)
								{
									if ((node9.Name.ToLower() == "message") && (node9.Attributes.Count > 0))
									{
										messageToDisplay = node9.Attributes[0].Value;
									}
									if ((node9.Name.ToLower() == "updateurl") && (node9.Attributes.Count > 0))
									{
										innerText = node9.Attributes[0].Value;
										this.InfoLog.WriteTrace("  updateURL = " + innerText, false);
									}
								}
								break;
							}
						}
					}
				}
			}
			// Reached only when no filter returned early, so an entry without a placeholder still
			// counts as applicable with an empty URL; CheckForUpdate then keeps it only if
			// versionToUpdate is non-null.
			this.InfoLog.WriteTrace("There is an upgrade version", false);
			versionToUpdate = version;
			return innerText;
		}


		/// <summary>
		/// Returns null as soon as a filter rejects the client; otherwise it returns a Hashtable of
		/// display settings. The filters mirror ProcessUpdateMessage, except that the version child
		/// here gives only an inclusive range, with no test for a newer offered version.
		/// </summary>
		private Hashtable ParseMessageForm(XmlNode node, System.Version curVersion, System.Version os, System.Version clientV, LanguageIO lio) {
			Hashtable hashtable = new Hashtable();
			string alignment = "center";
			System.Xml.XmlNodeList childNodes = node.ChildNodes;
			System.Version version2 = null;
			System.Version version3 = null;
			// textAlign is added only when the form element has some attribute, and it defaults to
			// "center" when textalign itself is absent; a form with no attributes gets no
			// textAlign key.
			if (node.Attributes.Count > 0)
			{
				if (node.Attributes.GetNamedItem("textalign") != null)
				{
					alignment = node.Attributes["textalign"].Value;
				}
				hashtable.Add("textAlign", alignment);
			}
			foreach (XmlNode node2 in childNodes)
			{
				if (node2.HasChildNodes)
				{
					if (node2.Name.ToLower() == "version")
					{
						foreach (XmlNode node3 in node2.ChildNodes)
						{
							if (node3.Name.ToLower() == "minversion")
							{
								version2 = new System.Version(node3.Attributes[0].Value);
							}
							if (node3.Name.ToLower() == "maxversion")
							{
								version3 = new System.Version(node3.Attributes[0].Value);
							}
						}
						if ((version2 != null) && (version3 != null))
						{
							// Once the range passes, continue moves to the next child. The bounds
							// are inclusive, so 2.0 within 1.0 to 2.0 passes.
							if ((curVersion >= version2) && (curVersion <= version3))
							{
								continue;
							}
							return null;
						}
					}
					if (node2.Name.ToLower() == "os")
					{
						version2 = null;
						version3 = null;
						foreach (XmlNode node4 in node2.ChildNodes)
						{
							if (node4.Name.ToLower() == "minversion")
							{
								version2 = new System.Version(node4.Attributes[0].Value);
							}
							if (node4.Name.ToLower() == "maxversion")
							{
								version3 = new System.Version(node4.Attributes[0].Value);
							}
						}
						if ((version2 != null) && (version3 != null))
						{
							if ((os >= version2) && (os <= version3))
							{
								continue;
							}
							return null;
						}
					}
					if (node2.Name.ToLower() == "clientversion")
					{
						version2 = null;
						version3 = null;
						foreach (XmlNode node5 in node2.ChildNodes)
						{
							if (node5.Name.ToLower() == "minversion")
							{
								version2 = new System.Version(node5.Attributes[0].Value);
							}
							if (node5.Name.ToLower() == "maxversion")
							{
								version3 = new System.Version(node5.Attributes[0].Value);
							}
						}
						if ((version2 != null) && (version3 != null))
						{
							if ((clientV >= version2) && (clientV <= version3))
							{
								continue;
							}
							return null;
						}
					}
					if (node2.Name.ToLower() == "language")
					{
						if (node2.ChildNodes[0].Attributes[0].Value.ToLower() != "all")
						{
							bool flag = false;
							foreach (XmlNode node6 in node2.ChildNodes)
							{
								if (node6.Attributes[0].Value == this.LicenseInfo.currentEdition.ProductID)
								{
									flag = true;
									break;
								}
							}
							if (!flag)
							{
								return null;
							}
						}
						if (node2.ChildNodes[0].Attributes.Count > 1)
						{
							if ((node2.ChildNodes[0].Attributes[1].Value.ToLower() == "registeraccount") && !this.LicenseInfo.IsTrial)
							{
								return null;
							}
							if ((node2.ChildNodes[0].Attributes[1].Value.ToLower() == "trialaccount") && this.LicenseInfo.IsTrial)
							{
								return null;
							}
						}
					}
					if ((node2.Name.ToLower() == "peerid") && (node2.ChildNodes[0].Attributes[0].Value.ToLower() != "all"))
					{
						bool flag2 = false;
						foreach (XmlNode node7 in node2.ChildNodes)
						{
							if (node7.Attributes[0].Value == this.ThisPeer.PeerID)
							{
								flag2 = true;
								break;
							}
						}
						if (!flag2)
						{
							return null;
						}
					}
					if ((node2.Name.ToLower() == "licensekey") && (node2.ChildNodes[0].Attributes[0].Value.ToLower() != "all"))
					{
						bool flag3 = false;
						foreach (XmlNode node8 in node2.ChildNodes)
						{
							if (node8.Attributes[0].Value == this.LicenseInfo.LicenseKey)
							{
								flag3 = true;
								break;
							}
						}
						if (!flag3)
						{
							return null;
						}
					}
					if (node2.Name.ToLower() == "placeholder")
					{
						foreach (XmlNode node9 in node2.ChildNodes)
						{
							// Unlike ProcessUpdateMessage, any placeholder child in the active
							// language qualifies, with no license-state attribute required.
							if (((node9.Attributes.Count >= 1) && (node9.Attributes[0].Value.ToLower() == lio.ActiveLanguageDescription.ShortName.ToLower())) && node9.HasChildNodes)
							{
								System.Xml.XmlNodeList childNodes2 = node9.ChildNodes;
								foreach (XmlNode node10 in childNodes2)
								{
									if (node10.Name.ToLower() == "message")
									{
										if (node10.Attributes.Count > 0)
										{
											// Keys keep the attribute spelling, except that
											// minversion and maxversion are stored as minVersion
											// and maxVersion. Hashtable.Add throws on a repeated
											// key, so two message elements that carry the same
											// attribute end parsing in the caller's catch.
											if (node10.Attributes.GetNamedItem("title") != null)
											{
												hashtable.Add("title", node10.Attributes["title"].Value);
											}
											if (node10.Attributes.GetNamedItem("body") != null)
											{
												hashtable.Add("body", node10.Attributes["body"].Value);
											}
											if (node10.Attributes.GetNamedItem("acceptButtonLabel") != null)
											{
												hashtable.Add("acceptButtonLabel", node10.Attributes["acceptButtonLabel"].Value);
											}
											if (node10.Attributes.GetNamedItem("cancelButtonLabel") != null)
											{
												hashtable.Add("cancelButtonLabel", node10.Attributes["cancelButtonLabel"].Value);
											}
											if (node10.Attributes.GetNamedItem("windowHeight") != null)
											{
												hashtable.Add("windowHeight", node10.Attributes["windowHeight"].Value);
											}
											if (node10.Attributes.GetNamedItem("minversion") != null)
											{
												hashtable.Add("minVersion", node10.Attributes["minversion"].Value);
											}
											if (node10.Attributes.GetNamedItem("maxversion") != null)
											{
												hashtable.Add("maxVersion", node10.Attributes["maxversion"].Value);
											}
											if (node10.Attributes.GetNamedItem("gravity") != null)
											{
												hashtable.Add("gravity", node10.Attributes["gravity"].Value);
											}
											if (node10.Attributes.GetNamedItem("windowName") != null)
											{
												hashtable.Add("windowName", node10.Attributes["windowName"].Value);
											}
										}
									}
								}
								break;
							}
						}
					}
				}
			}
			return hashtable;
		}

		/// <summary>
		/// Keeps prompting while an OUTLOOK process is running and returns false only when the user
		/// picks Abort; if Outlook is not running at the start, it returns true without prompting.
		/// The text argument is replaced by the translated prompt before it is shown.
		/// </summary>
		public bool CloseOutlook(string text)
		{
			bool flag;
			DialogResult retry = DialogResult.None;
			while (MiscIO.TestOfRunningProgram("OUTLOOK", true))
			{
				text = this.languageIO.TransMsg(LanguageKeys.Outlook_Message_2);
				string str = text.Replace("\n", Environment.NewLine);
				retry = MessageBox.Show(str, BelleBex.LicenseString, MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
				// Ignore asks for confirmation, and OK then closes OUTLOOK repeatedly until none
				// remains. Cancel or Retry simply go round again and prompt anew while Outlook is
				// still running.
				if (retry == DialogResult.Ignore)
				{
					if (MessageBox.Show(this.languageIO.TransMsg(LanguageKeys.Outlook_Message_3), this.languageIO.TransMsg(LanguageKeys.Shared_String_2), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.OK)
					{
						while (MiscIO.TestOfRunningProgram("OUTLOOK", true))
						{
							MiscIO.CloseProgramIfRunning("OUTLOOK");
						}
						this.log.WriteTrace("Outlook was closed by the user manually", false);
					}
				}
				else if (retry == DialogResult.Abort)
				{
					break;
				}
			}
			if (retry == DialogResult.Abort)
			{
				flag = false;
			}
			else
			{
				this.log.WriteTrace("Outlook is closed by the user. Precced ahead operation.", false);
				flag = true;
			}
			return flag;
		}

		public bool CloseSyncServiceComplete()
		{
			bool flag = true;
			if (MiscIO.TestOfRunningProgram("SyncFwk", true))
			{
				foreach (uint num in MiscIO.GetProcessByName ("SyncFwk"))
				{
					try
					{
						int handle = Win32IO.FindWindow(null, "Sync Framework Service");
						// WM_CLOSE lets the service shut down by itself before the kill.
						Win32IO.PostMessage(handle, Win32IO.WM_CLOSE, 0, 0);
						// 25 sleeps of 200 ms give the service about five seconds to exit, and
						// DoEvents keeps this thread's window messages processed meanwhile.
						for (int i = 0; i < 0x19; i += 1)
						{
							Thread.Sleep(0xc8);
							Application.DoEvents();
						}
						// Kill runs only if SyncFwk is still found after the wait, and it receives
						// the current loop value.
						if (MiscIO.TestOfRunningProgram("SyncFwk", true))
						{
							MiscIO.Kill(num);
						}
						// flag is reassigned on each pass, so the result reflects only the last
						// pass: a failure followed by a success still returns true.
						flag = true;
					}
					catch (Exception exception)
					{
						string str = "Error trying to close Sync Service.";
						MessageBox.Show(str + " Error Message: " + (exception.InnerException ?? exception).ToString(), languageIO.TransMsg(LanguageKeys.Error_String_8), MessageBoxButtons.OK, MessageBoxIcon.Hand);
						flag = false;
					}
				}
			}
			return flag;
		}
		/// <summary>
		/// Sums the sizes in bytes of one folder's .gz files. For prefix "p", smallID "7" and
		/// folderID "12", the pattern is "p7_12_*.gz". A directory that cannot be listed gives 0.
		/// </summary>
		public long GetSizeOfFolderData(string fileSharingPath, string smallID, string folderID, string prefix)
		{
			string[] files = null;
			long num = 0;
			try
			{
				files = Directory.GetFiles(fileSharingPath, prefix + smallID + "_" + folderID + "_*.gz");
			}
			catch
			{
				return 0L;
			}
			foreach (string str in files)
			{
				FileInfo info = new FileInfo(str);
				num += info.Length;
			}
			return num;
		}

	}
}
