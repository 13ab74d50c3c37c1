using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using BELDADEX;
using BELVITOR;
using P2PProcessor;

namespace BELLEBEX
{
	/// <summary>
	/// Retrieves the synchronization information.
	/// </summary>
	public sealed partial class SyncInfo
	{
        #region public Methods

        /// <summary>
		/// Updates the synchronization list.
		/// </summary>
		public void UpdateSyncActivityList(ListView lv, ImageList il) 
		{
				// There is no null check on P2PProcessor here, unlike in the status getters below.
				this.P2PProcessor.UpdateSyncActivityList(lv,il);
            
        } // ...End UpdateSyncActivityList().

		public Hashtable GetOLTransferStatus()
		{
			// Returns null when there is no processor, so callers must check for it. Otherwise
			// each entry maps a direction to a table with the keys "Bytes" and "Files".
			if(this.P2PProcessor != null)
			{
				Hashtable TransferStatus = new Hashtable();
				Hashtable e;

				// FromPeer
				e = new Hashtable();
				e.Add("Bytes",this.P2PProcessor.OutlookTransferStatus.FromPeer.Bytes);
				e.Add("Files",this.P2PProcessor.OutlookTransferStatus.FromPeer.Files);
				TransferStatus.Add("FromPeer",e);

				// FromServer
				e = new Hashtable();
				e.Add("Bytes",this.P2PProcessor.OutlookTransferStatus.FromServer.Bytes);
				e.Add("Files",this.P2PProcessor.OutlookTransferStatus.FromServer.Files);
				TransferStatus.Add("FromServer",e);

				// ToServer
				e = new Hashtable();
				e.Add("Bytes",this.P2PProcessor.OutlookTransferStatus.ToServer.Bytes);
				e.Add("Files",this.P2PProcessor.OutlookTransferStatus.ToServer.Files);
				TransferStatus.Add("ToServer",e);

				return TransferStatus;
			}
			else
			{
				return null;
			}
		} // ...End GetOLTransferStatus().

		public Hashtable GetFSTransferStatus()
		{
			if(this.P2PProcessor != null)
			{
				Hashtable TransferStatus = new Hashtable();
				Hashtable e;

				// FromPeer
				e = new Hashtable();
				e.Add("Bytes",this.P2PProcessor.FileSharingTransferStatus.FromPeer.Bytes);
				e.Add("Files",this.P2PProcessor.FileSharingTransferStatus.FromPeer.Files);
				TransferStatus.Add("FromPeer",e);

				// FromServer
				e = new Hashtable();
				e.Add("Bytes",this.P2PProcessor.FileSharingTransferStatus.FromServer.Bytes);
				e.Add("Files",this.P2PProcessor.FileSharingTransferStatus.FromServer.Files);
				TransferStatus.Add("FromServer",e);

				// ToServer
				e = new Hashtable();
				e.Add("Bytes",this.P2PProcessor.FileSharingTransferStatus.ToServer.Bytes);
				e.Add("Files",this.P2PProcessor.FileSharingTransferStatus.ToServer.Files);
				TransferStatus.Add("ToServer",e);

				return TransferStatus;
			}
			else
			{
				return null;
			}
		} // ...End GetFSTransferStatus().

		/// <summary>
		/// Gets the upload speed.
		/// </summary>
		public long GetUploadSpeed()
		{
			// Reports 0 when akj is absent, which cannot be told apart from a real speed of zero.
			if(guiCache != null)
				return guiCache.UploadSpeed;
			else
				return 0;
		} // ...End GetUploadSpeed().

		/// <summary>
		/// Gets the download speed.
		/// </summary>
		public long GetDownloadSpeed()
		{
			if(guiCache != null)
				return guiCache.DownloadSpeed;
			else
				return 0;
		} // ...End GetDownloadSpeed().

		/// <summary>
		/// Gets the default FS folder path.
		/// </summary>
		public string GetDefaultFSFoldersPath()
		{
			// Returns only the last folder name of the Personal folder, not a full path, despite
			// the method name.
			return Path.GetFileName(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
		} // ...End GetDefaultFSFoldersPath().

		/// <summary>
		/// Checks the email address.
		/// </summary>
		public ErrorIO.ID CheckEmailAddress(string str)
		{
			// The length test comes first, so short input never reaches IsEmailAddress. A null
			// string throws here.
			if(str.Length < 4 || !MiscIO.IsEmailAddress(str))
				return ErrorIO.ID.EMAIL_INCORRECT;

			return ErrorIO.ID.NO_ERROR;
		} // ...End CheckEmailAddress().

		/// <summary>
		/// Checks the partner name.
		/// </summary>
		public ErrorIO.ID CheckPartnerName(string str)
		{
			// The length limits are 2 to 127, inclusive at both ends.
			if(str.Length < 2 || str.Length > 127 || !MiscIO.IsAlphaNumericI(str))
				return ErrorIO.ID.PARTNERNAME_INCORRECT;

			return ErrorIO.ID.NO_ERROR;
		} // ...End CheckPartnername().

		/// <summary>
		/// Checks the peer name.
		/// </summary>
		public ErrorIO.ID CheckPeerName(string str)
		{
			if(str.Length < 2 || str.Length > 127 || !MiscIO.IsAlphaNumericII(str))
				return ErrorIO.ID.PEERNAME_INCORRECT;

			return ErrorIO.ID.NO_ERROR;
		} // ...End CheckPeerName().

		/// <summary>
		/// Checks the outlook password.
		/// </summary>
		public ErrorIO.ID CheckPassword(string str)
		{
			// The length limits are 5 to 127, inclusive at both ends.
			if(str.Length < 5 || str.Length > 127 || !MiscIO.IsAlphaNumericI(str))
			return ErrorIO.ID.PASSWORD_INCORRECT;

			return ErrorIO.ID.NO_ERROR;
		} // ...End CheckPassword().
		
		/// <summary>
		/// Checks the network name.
		/// </summary>
		public ErrorIO.ID CheckNetworkName(string str)
		{
			if (str.Length < 3 || str.Length > 90 || !MiscIO.IsAlphaNumericI(str))
				return ErrorIO.ID.NETWORK_NAME_INC;
			else
			{
				// With neither network list present, a syntactically valid name is always
				// accepted.
				if (olNetworks == null && fsNetworks == null)
				{
					return ErrorIO.ID.NO_ERROR;
				}
				else
				{
					if (olNetworks != null)
					{
						// The locks stop the lists from changing during the loops. Names are
						// compared without regard to case, and the OL networks are checked before
						// the FS networks.
						lock (olNetworks.SyncRoot) 
						{
							foreach (OLNetwork olnetwork in olNetworks) 
							{
								if (olnetwork.NetworkName.ToLower() == str.ToLower()) 
								{
									return ErrorIO.ID.NETWORKNAME_OL_EXIST;
								}
							}
						}
					}

					if (fsNetworks != null)
					{
						lock (fsNetworks.SyncRoot) 
						{
							foreach (FSNetwork fsnetwork in fsNetworks) 
							{
								if (fsnetwork.NetworkName.ToLower() == str.ToLower()) 
								{
									return ErrorIO.ID.NETWORKNAME_FS_EXIST;
								}
							}
						}
					}
						
				}
			}

			return ErrorIO.ID.NO_ERROR;
		} // ...End CheckNetworkName().

		/// <summary>
		/// Checks the FS path against the OL networks.
		/// </summary>
		public ErrorIO.ID CheckFSPathForOLNetworks(string path)
		{
			// The existence check comes first, so a missing folder is reported as not existing
			// rather than as a wrong path.
			if (!Directory.Exists(path))
			{
				return ErrorIO.ID.FS_PATH_NOT_EXISTS;
			}
			
			// Convert the path to a readable form.
			path = path.ToLower().TrimEnd(new Char[]{Path.DirectorySeparatorChar});

			// Take a look at the reserved paths.
			if (path == (Environment.GetEnvironmentVariable("SystemDrive") ?? string.Empty).ToLower()			
				|| path == Environment.GetFolderPath(Environment.SpecialFolder.System).ToLower()
				|| path == Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToLower() 
				|| path == Environment.GetFolderPath(Environment.SpecialFolder.Desktop).ToLower() 
				)
			{
				return ErrorIO.ID.FS_PATH_WRONG;
			}
			
			//Check if the directory is local
			if (FileIO.IsNetworkShare(path) || FileIO.IsDriveRemote(path))
			{
				return ErrorIO.ID.FS_PATH_WRONG;
			}
				
			// Convert the path to avoid matches like C:\xy against C:\x
			path = path + Path.DirectorySeparatorChar;

			// Check against the paths of all FSNetworks.
			if (fsNetworks != null)
			{
				lock (fsNetworks.SyncRoot) 
				{	
					string tmp;
					foreach(FSNetwork fsnet in fsNetworks)
					{
						if(fsnet.FileSharingPath != String.Empty)
						{
							tmp = fsnet.FileSharingPath;
							// Indexing the last character is done only after the empty check,
							// because an empty string would throw here.
							if(tmp[tmp.Length - 1] != Path.DirectorySeparatorChar)
								tmp = tmp + Path.DirectorySeparatorChar;

							// Check if the network path starts with it, show error if thats true.
							if(path.ToLower().StartsWith(tmp.ToLower()))
							{
								return ErrorIO.ID.FS_PATH_ALREADY_EXISTS_OTHERSYNC;
							}
						} // End If.
					} // End Foreach.
				} // End Lock.
			} // End If.

			return ErrorIO.ID.NO_ERROR;
		} // ...End CheckFSPathForOLNetworks().

		/// <summary>
		/// Checks the FS path.
		/// </summary>
		public ErrorIO.ID CheckFSPathForFSNetwork(Role invitedAs, string path, string name, bool useExisting)
		{
			// Check for the explicit existence of the directory.
			if (!Directory.Exists(path))
			{
				return ErrorIO.ID.FS_PATH_NOT_EXISTS;
			}
			
			// The folder as given, for the file system, which may tell case (the checks below compare in lower case).
			string folder = path.Trim().TrimEnd(new Char[]{Path.DirectorySeparatorChar}) + Path.DirectorySeparatorChar + (useExisting ? string.Empty : name + Path.DirectorySeparatorChar);

			// Convert the path to a readable form.
			path = path.ToLower().TrimEnd(new Char[]{Path.DirectorySeparatorChar});

			// Create path. If not existing, expand with the name of the network.
			string resPath = path.Trim();
			// From here on resPath always ends with a separator, so every reserved path below has
			// one added before comparing.
			resPath = resPath + Path.DirectorySeparatorChar;
			if (!useExisting)
			{
				// For a new folder the network name becomes a subfolder, e.g. "d:\data" plus
				// "Team" gives "d:\data\team\". The checks then apply to that subfolder, which may
				// not exist yet.
				resPath = resPath + name.ToLower() + Path.DirectorySeparatorChar;
			}
				
			// Take a look at the reserved paths.
			if (resPath == (Environment.GetEnvironmentVariable("SystemDrive") ?? string.Empty).ToLower() + Path.DirectorySeparatorChar
				|| resPath == Environment.GetFolderPath(Environment.SpecialFolder.System).ToLower() + Path.DirectorySeparatorChar
				|| resPath == Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles).ToLower() + Path.DirectorySeparatorChar
				|| resPath == Environment.GetFolderPath(Environment.SpecialFolder.Desktop).ToLower() + Path.DirectorySeparatorChar
				|| (RegistryIO.GetRegistryKeyValue(SystemInfo.REG_PATH+"\\"+SystemInfo.REG_PROGRAMFILES,SystemInfo.REG_VALUENAME_INSTALL_LOCATION,SystemInfo.REG_VALUENAME_VALUEDATA,Instance.InfoLog).ToLower() != string.Empty && RegistryIO.GetRegistryKeyValue(SystemInfo.REG_PATH+"\\"+SystemInfo.REG_PROGRAMFILES,SystemInfo.REG_VALUENAME_INSTALL_LOCATION,SystemInfo.REG_VALUENAME_VALUEDATA,Instance.InfoLog).ToLower().StartsWith(resPath))
				|| (RegistryIO.GetRegistryKeyValue(SystemInfo.REG_PATH+"\\"+SystemInfo.REG_PROGRAMFILES,SystemInfo.REG_VALUENAME_BIN_DIRECTORY,SystemInfo.REG_VALUENAME_VALUEDATA,Instance.InfoLog).ToLower() != string.Empty && RegistryIO.GetRegistryKeyValue(SystemInfo.REG_PATH+"\\"+SystemInfo.REG_PROGRAMFILES,SystemInfo.REG_VALUENAME_BIN_DIRECTORY,SystemInfo.REG_VALUENAME_VALUEDATA,Instance.InfoLog).ToLower().StartsWith(resPath))
				|| (Directory.GetParent(MiscIO.AppDataPath).ToString().ToLower().StartsWith(resPath))
				|| (resPath.IndexOf(Directory.GetParent(MiscIO.AppDataPath).ToString().ToLower()) > -1 && path.IndexOf(Environment.UserName.ToLower()) > 0)
				)
			{
				// Rejects the system, program and desktop roots, any target that contains the
				// install or binary folder, and any target that contains or lies inside the parent
				// of the application-data folder when the path holds the user name. The registry
				// is read twice for each value.
				return ErrorIO.ID.FS_PATH_WRONG;
			}
			
			//Check if the directory is local and not used already
			if (useExisting && Path.GetPathRoot(path) == path)
			{
				return ErrorIO.ID.FS_PATH_WRONG;
			}
			
			if (FileIO.IsNetworkShare(path) || FileIO.IsDriveRemote(path))
			{
				return ErrorIO.ID.FS_PATH_WRONG;
			}

			if (IsFSFolderSynchronized(resPath))
			{
				return ErrorIO.ID.FS_PATH_ALREADY_EXISTS_OTHERSYNC;
			}
			
			// A target that contains the FileSharingPath of air is refused. Unlike the other
			// checks, no separator is added to that path before comparing.
			if (iniData.FileSharingPath.ToLower().StartsWith(resPath))
			{
				return ErrorIO.ID.FS_PATH_WRONG;
			}

			resPath = folder;
			// Check if the folder exists
			if (useExisting && !Directory.Exists(resPath))
			{
				return ErrorIO.ID.FS_PATH_NOT_EXISTS;
			}

			// Show warning if this folder is not empty whiel trying to create a new invited network that meanse that the inviter would sync
			// senseless files later
			if (invitedAs == Role.Creator && Directory.Exists(resPath))
			{
				if (Directory.GetFiles(resPath).Length > 0)
				{
					return ErrorIO.ID.FS_NEW_NETWORK_WITH_C_FOLDER_NOT_EMPTY;
				}
			}

			return ErrorIO.ID.NO_ERROR;
		}

		/// <summary>
		/// path is an out value: it is always overwritten with the Personal folder plus the network
		/// name, even when an error is returned.
		/// </summary>
		public ErrorIO.ID CheckDefaultFSPath(Role invitedAs, string name, ref string path)
		{
			path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			path = path + Path.DirectorySeparatorChar + name;
			
			if (Directory.Exists(path))
			{
				if (invitedAs == Role.Creator)
				{
					if (Directory.GetFiles(path).Length > 0)
					{
						return ErrorIO.ID.FS_NEW_NETWORK_WITH_C_FOLDER_NOT_EMPTY;
					}
				}

				// An existing folder is reported as FS_PATH_EXISTS even when it is empty, so
				// callers must treat this code as information rather than as a hard failure.
				return ErrorIO.ID.FS_PATH_EXISTS;
			}

			return ErrorIO.ID.NO_ERROR;
		}


		/// <summary>
		/// Checks the FS path for an FS network.
		/// </summary>
		public ErrorIO.ID CheckNewFSPathForFSNetwork(string path, string name, ref string resPath)
		{
			// Convert the path to a readable form (its case kept for the file system).
			path = path.TrimEnd(new Char[]{Path.DirectorySeparatorChar});
						
			// Create path. If not existing, expand with the name of the network.
			resPath = path.Trim();
			// resPath is an out value. Unlike the path check above, it carries no trailing separator.
			resPath = resPath + Path.DirectorySeparatorChar + name;
			
			if (Directory.Exists(resPath))
			{
				return ErrorIO.ID.FS_NEW_PATH_EXISTS;
			}

			return ErrorIO.ID.NO_ERROR;
		} // ...End CheckNewFSPathForFSNetwork().
				
		/// <summary>
		/// Checks the local port.
		/// </summary>
		/// <param name="port"></param>
		/// <returns>
		/// NO_ERROR if the port is valid.
		/// </returns>
		public ErrorIO.ID CheckLocalPort(string port)
		{
			try
			{
				// Non-numeric, empty, null or overflowing input throws. The exception is caught,
				// and the code falls through to LOCAL_PORT_INVALID, the same as a port outside 1
				// to 65535.
				int locPort = int.Parse(port);

				if (locPort >= 1 && locPort <= 65535)
				{
					return ErrorIO.ID.NO_ERROR;
				}
			}
			catch
			{
			}

			return ErrorIO.ID.LOCAL_PORT_INVALID;
		} // ...CheckLocalPort().

		/// <summary>
		/// Shows a small custom messagebox.
		/// </summary>
		public static void ShowCustomMessageBox(string titleText, string text, System.Windows.Forms.FormStartPosition position, bool topLevel, bool topMost)
		{
			// Texts longer than 150 characters go to the big form, which receives the same
			// arguments. Every overload below follows this same 150-character rule.
			if(text.Length > 150)
			{
				ShowBigCustomMessageBox(titleText,text,position,topLevel,topMost);
				return;
			}

			FrmMessage frm = new FrmMessage();
			frm.Text = titleText;

			frm.label1.Text = text;
			// Only btn2 is shown for a single-button box, so its result is the one that closes the
			// dialog.
			frm.btn1.Visible = false;
			frm.btn3.Visible = false;
			frm.btn2.Visible = true;
			frm.btn2.Text = "OK";
			
			frm.StartPosition = position;
			frm.TopLevel = topLevel;
			frm.TopMost = topMost;

			// Stelle sicher, dass das Fenster den Focus bekommt.
			frm.Select();
			frm.Focus();
			frm.BringToFront();

			// Show messagebox
			frm.ShowDialog();
		} // ...End ShowCustomMessageBox().

		/// <summary>
		/// Shows a small custom messagebox.
		/// </summary>
		public static void ShowCustomMessageBox(string titleText, string text, string btn1Text, System.Windows.Forms.FormStartPosition position, bool topLevel, bool topMost)
		{
			if(text.Length > 150)
			{
				ShowBigCustomMessageBox(titleText,text,btn1Text,position,topLevel,topMost);
				return;
			}

			FrmMessage frm = new FrmMessage();
			frm.Text = titleText;

			frm.label1.Text = text;
			frm.btn1.Visible = false;
			frm.btn3.Visible = false;
			frm.btn2.Visible = true;
			frm.btn2.Text = btn1Text;
			
			frm.StartPosition = position;
			frm.TopLevel = topLevel;
			frm.TopMost = topMost;

			// Stelle sicher, dass das Fenster den Focus bekommt.
			frm.Select();
			frm.Focus();
			frm.BringToFront();

			// Show messagebox
			frm.ShowDialog();

		} // ...End ShowCustomMessageBox().
	
		/// <summary>
		/// Shows a small custom messagebox.
		/// </summary>
		public static System.Windows.Forms.DialogResult ShowCustomMessageBox(string titleText, string text, string btn1Text, string btn2Text, System.Windows.Forms.FormStartPosition position, bool topLevel, bool topMost, bool select1)
		{
			if(text.Length > 150)
			{
				return ShowBigCustomMessageBox(titleText,text,btn1Text,btn2Text,position,topLevel,topMost,select1);
			}

			FrmMessage frm = new FrmMessage();
			frm.Text = titleText;

			frm.label1.Text = text;

			frm.btn1.Text = btn1Text;
			// The second caption goes on btn3, not on btn2, because btn2 is hidden in two-button
			// mode.
			frm.btn3.Text = btn2Text;
			frm.btn2.Visible = false;
			// The two buttons are placed 10 pixels either side of the centre. For example, a form
			// 400 wide with 80-wide buttons puts btn1 at 110 and btn3 at 210.
			frm.btn1.Left = frm.Width / 2 - frm.btn1.Width - 10;
			frm.btn3.Left = frm.Width / 2 + 10;

			frm.StartPosition = position;
			frm.TopLevel = topLevel;
			frm.TopMost = topMost;

			// Stelle sicher, dass das Fenster den Focus bekommt.
			frm.Select();
			frm.Focus();

			// Setze den Fokus auf Button 1, wenn select1 = true ist
			if(select1)
			{
				frm.btn1.Select();
				frm.btn1.Focus();
			}
			else
			{
				frm.btn3.Select();
				frm.btn3.Focus();
			}

			frm.BringToFront();
			// Only this overload forces the window to the foreground before it is shown modally.
			MiscIO.SetForegroundWindowEx(frm);

			// Show messagebox
			return frm.ShowDialog();

		} // ...End ShowCustomMessageBox().

		/// <summary>
		/// Shows a small custom messagebox.
		/// </summary>
		public static System.Windows.Forms.DialogResult ShowCustomMessageBox(string titleText, string text, string btn1Text, string btn2Text, string btn3Text, System.Windows.Forms.FormStartPosition position, bool topLevel, bool topMost, int selectButton)
		{
			if(text.Length > 150)
			{
				return ShowBigCustomMessageBox(titleText,text,btn1Text,btn2Text,btn3Text,position,topLevel,topMost,selectButton);
			}

			FrmMessage frm = new FrmMessage();
			frm.Text = titleText;

			frm.label1.Text = text;

			frm.btn1.Text = btn1Text;
			frm.btn2.Text = btn2Text;
			frm.btn3.Text = btn3Text;

			frm.StartPosition = position;
			frm.TopLevel = topLevel;
			frm.TopMost = topMost;

			// Stelle sicher, dass das Fenster den Focus bekommt.
			frm.Select();
			frm.Focus();

			// A selectButton value other than 1, 2 or 3 leaves the focus at its default.
			if(selectButton == 1)
			{
				frm.btn1.Select();
				frm.btn1.Focus();
			}
			else if(selectButton == 2)
			{
				frm.btn2.Select();
				frm.btn2.Focus();
			}
			else if(selectButton == 3)
			{
				frm.btn3.Select();
				frm.btn3.Focus();
			}

			frm.BringToFront();

			// Show messagebox
			return frm.ShowDialog();
		} // ...End ShowCustomMessageBox()
		
		/// <summary>
		/// Shows a big custom messagebox.
		/// </summary>
		public static void ShowBigCustomMessageBox(string titleText, string text, System.Windows.Forms.FormStartPosition position, bool topLevel, bool topMost)
		{
			FrmMessageBig frm = new FrmMessageBig();
			frm.Text = titleText;

			frm.label1.Text = text;
			frm.btn1.Visible = false;
			frm.btn3.Visible = false;
			frm.btn2.Visible = true;
			frm.btn2.Text = "OK";
			
			frm.StartPosition = position;
			frm.TopLevel = topLevel;
			frm.TopMost = topMost;

			// Stelle sicher, dass das Fenster den Focus bekommt.
			frm.Select();
			frm.Focus();
			frm.BringToFront();

			// Show messagebox
			frm.ShowDialog();
		} // ...End ShowBigCustomMessageBox().

		/// <summary>
		/// Shows a big custom messagebox.
		/// </summary>
		public static void ShowBigCustomMessageBox(string titleText, string text, string btn1Text, System.Windows.Forms.FormStartPosition position, bool topLevel, bool topMost)
		{
			FrmMessageBig frm = new FrmMessageBig();
			frm.Text = titleText;
			frm.label1.Text = text;
			frm.btn1.Visible = false;
			frm.btn3.Visible = false;
			frm.btn2.Visible = true;
			frm.btn2.Text = btn1Text;
			
			frm.StartPosition = position;
			frm.TopLevel = topLevel;
			frm.TopMost = topMost;

			// Stelle sicher, dass das Fenster den Focus bekommt.
			frm.Select();
			frm.Focus();
			frm.BringToFront();

			// Show messagebox
			frm.ShowDialog();

		} // ...End ShowBigCustomMessageBox().
	
		/// <summary>
		/// Shows a big custom messagebox.
		/// </summary>
		public static System.Windows.Forms.DialogResult ShowBigCustomMessageBox(string titleText, string text, string btn1Text, string btn2Text, System.Windows.Forms.FormStartPosition position, bool topLevel, bool topMost, bool select1)
		{
			FrmMessageBig frm = new FrmMessageBig();
			frm.Text = titleText;
			frm.label1.Text = text;
			frm.btn1.Text = btn1Text;
			frm.btn3.Text = btn2Text;
			frm.btn2.Visible = false;
			frm.btn1.Left = frm.Width / 2 - frm.btn1.Width - 10;
			frm.btn3.Left = frm.Width / 2 + 10;
			
			frm.StartPosition = position;
			frm.TopLevel = topLevel;
			frm.TopMost = topMost;

			// Stelle sicher, dass das Fenster den Focus bekommt.
			frm.Select();
			frm.Focus();

			// Setze den Fokus auf Button 1, wenn select1 = true ist
			if(select1)
			{
				frm.btn1.Select();
				frm.btn1.Focus();
			}
			else
			{
				frm.btn3.Select();
				frm.btn3.Focus();
			}
			
			frm.BringToFront();

			// Show messagebox
			return frm.ShowDialog();
		} // ...End ShowBigCustomMessageBox().

		/// <summary>
		/// Shows a big custom messagebox.
		/// </summary>
		public static System.Windows.Forms.DialogResult ShowBigCustomMessageBox(string titleText, string text, string btn1Text, string btn2Text, string btn3Text, System.Windows.Forms.FormStartPosition position, bool topLevel, bool topMost, int selectButton)
		{
			FrmMessageBig frm = new FrmMessageBig();
			frm.Text = titleText;
			frm.label1.Text = text;
			frm.btn1.Text = btn1Text;
			frm.btn2.Text = btn2Text;
			frm.btn3.Text = btn3Text;

			frm.StartPosition = position;
			frm.TopLevel = topLevel;
			frm.TopMost = topMost;

			// Stelle sicher, dass das Fenster den Focus bekommt.
			frm.Select();
			frm.Focus();

			if(selectButton == 1)
			{
				frm.btn1.Select();
				frm.btn1.Focus();
			}
			else if(selectButton == 2)
			{
				frm.btn2.Select();
				frm.btn2.Focus();
			}
			else if(selectButton == 3)
			{
				frm.btn3.Select();
				frm.btn3.Focus();
			}
			
			frm.BringToFront();

			// Show messagebox
			return frm.ShowDialog();
		} // ...End ShowBigCustomMessageBox().

		#region Sync Requests

		/// <summary>
		/// Returns the first characters of the request search pattern.
		/// </summary>
		public static string GetFirstCharsOfRequest()
		{
			// Uses the non-status pattern "reqf*.xml", so the result is always "re". The status
			// pattern would give the same two characters.
			return GetRequestSearchPattern(false).Substring(0,2);
		} // ...End GetFirstCharsOfRequest().
		public static string GetFirstCharsOfResponse()
		{
			// Always "re" from "res*.xml". The request and response prefixes share these two
			// characters, so this alone cannot tell a request from a response.
			return GetResponseSearchPattern().Substring(0,2);
		} // ...End GetFirstCharsOfResponse().
		
		private static readonly Random s_recordIdRandom = new Random();

		/// <summary>
		/// Generates a random recordID.
		/// </summary>
		/// <param name="length">
		/// Length of the ID.
		/// </param>
		/// <returns>
		/// The new random ID in the given length.
		/// </returns>
		public static string GetRandomRecordID(int length)
		{
			// The result always starts with "gen". For a length of 9 or less nothing is appended,
			// so the result is exactly "gen". For a length above 9 the result has exactly that
			// many characters, e.g. 12 gives "gen" plus 9 random characters.
			StringBuilder sb = new StringBuilder("gen");

			if (length > 9)
			{
				char[] chArrOfAlphaNumbs = ("ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz1234567890").ToCharArray();
				// One shared Random serves all calls, so calls made very close together
				// continue the same sequence instead of repeating it.
				Random rnd = s_recordIdRandom;
                
				while (sb.Length < length) 
				{
					// Random.Next has an exclusive upper bound, so every one of the 62 characters
					// can be picked.
					lock (rnd) sb.Append(chArrOfAlphaNumbs[rnd.Next(0,chArrOfAlphaNumbs.Length)]);
				}
			}
			
			return sb.ToString();
		} // ...End GetRandomRecordID().

		/// <summary>
		/// Builds a response filename out of the given strings.
		/// </summary>
		/// <param name="strRequestID">GUID object.</param>
		/// <param name="strPeerName">Peer name.</param>
		public static string GetResponseFilenamebyID(string strRequestID, string strPeerName)
		{
			return "res" + strRequestID + "_" + strPeerName + ".xml";
		} // ...End GetResponseFilenamebyID().

		/// <summary>
		/// Get the GUID ID of a response.
		/// </summary>
		public static string GetResponseIDbyFilename(string strFileName)
		{
			// Takes the 36 characters right after the three-character "res" prefix, so the ID must
			// be exactly 36 characters (a GUID in its 8-4-4-4-12 form). A file name shorter than
			// 39 characters makes Substring throw.
			return Path.GetFileName(strFileName).Substring(3, 36);
		} // ...End GetResponseIDbyFilename().
		
		/// <summary>
		/// Get a search pattern for a specific firstentry uid
		/// </summary>
		public static string GetResponseSearchPattern(string strRequestID)
		{
			return "res" + strRequestID + "_*.xml";
		} // ...End GetResponseSearchPattern().

		/// <summary>
		/// Get search pattern of all response files.
		/// </summary>
		/// <seealso cref="GetResponseSearchPattern(string)"/>
		public static string GetResponseSearchPattern()
		{
			return "res*.xml";
		} // ...End GetResponseSearchPattern().

		/// <summary>
		/// Builds a request filename out of the given strings.
		/// </summary>
		public static string GetRequestFilenamebyID(string strRequestID)
		{
			return "req" + strRequestID + ".xml";
		} // ...End GetRequestFilenamebyID().

		/// <summary>
		/// Get the GUID ID of a given RequestFilename.
		/// </summary>
		public static string GetRequestIDbyFilename(string strFileName)
		{
			// Same layout as for responses: three prefix characters, then a 36-character ID. A
			// file name shorter than 39 characters makes Substring throw.
			return Path.GetFileName(strFileName).Substring(3,36);
		} // ...End GetRequestIDbyFilename().

		/// <summary>
		/// Get search pattern of all request files.
		/// </summary>
		/// <returns>
		/// A string containing the search pattern.
		/// </returns>
		public static string GetRequestSearchPattern(bool IsStatusRequest)
		{
			if (IsStatusRequest)
			{
				return "reqs*.xml";
			} 
			else
			{
				return "reqf*.xml";
			}
		} // ...End GetRequestSearchPattern().

		#endregion Sync Requests

		#region Workdir checks

		public static string GetAnyRequestSearchPattern()
		{
			// This matches ".req" as part of the extension, unlike the "req" file-name prefix used
			// above.
			return "*.req*";
		} // ...End GetAnyRequestSearchPattern().

		public static string GetAnyResponseSearchPattern()
		{
			return "*.res*";
		} // ...End GetAnyResponseSearchPattern().

		public static string GetInvitationFileSearchPattern()
		{
			return "OLInv_*.xml";
		} // ...End GetInvitationFileSearchPattern().

		public static string GetPeerfileSearchPattern()
		{
			return "rf_*.sn";
		} // ...End GetPeerfileSearchPattern().

		public static string GetPrivateNetworkInfoFilePattern()
		{
			return "SharedNetworks_-_README_-_*.txt.bak";
		} // ...End GetPrivateNetworkInfoFilePattern().

		#endregion Workdir checks

		#endregion public Methods
	} // ..//End SyncInfo Class.
} // ..//End BELLEBEX Namespace.
