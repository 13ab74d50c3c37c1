namespace SYDERAInterface
{
	using System;
    using System.Collections;
    using System.Xml;
    using System.Drawing;
    using System.IO;
    using System.IO.Compression;
    using System.Windows.Forms;
    using Microsoft.Win32;
    using System.Diagnostics;
    using System.Net.NetworkInformation;
    using System.Runtime.InteropServices;
    using System.Security.Principal;
    using BELLEBEX;
    using BELDADEX;
    using BELVITOR;

	/// <summary>
	/// Summary description for GUI_Interface.
	/// </summary>
	public sealed class GUIInterface
	{
		#region static members
		/// <summary>
		/// Volatile so that the unlocked read in Instance sees the fully built object that another
		/// thread published under the lock.
		/// </summary>
		private static volatile GUIInterface m;
		/// <summary>
		/// Lock object for the first creation of the singleton only. After that, reads of Instance
		/// never take this lock.
		/// </summary>
		private static Object mutex = new Object();
		#endregion

		/// <summary>
		/// privat hashtable for the own devices DMD150802_0941
		/// </summary>
		private Hashtable ownDevices;

		/// <summary>
		/// instance on the background thread (BT processor)
		/// <see cref="BELLEBEX.SyncEngine"/>
		/// </summary>
		private BELLEBEX.SyncEngine syncEngine;

		/// <summary>
		/// data management for the synchronization 
		/// <see cref="BELLEBEX.SyncInfo"/> 
		/// </summary>
		private	BELLEBEX.SyncInfo syncInfo;

		/// <summary>
		/// logging on the GUI
		/// <see cref="BELVITOR.LogIO"/>
		/// </summary>
		private BELVITOR.LogIO	guiLog;

		/// <summary>
		/// access to snArchive language resources
		/// <see cref="BELDADEX.LanguageIO"/>
		/// </summary>
		private BELDADEX.LanguageIO	lang;

	    /// <summary>
	    /// licensing stuff. Wrappers around licensing files and handling
	    /// </summary>
	    private LicenseWrapper	licWrapper;

		/// <summary>
		/// right management for rights management protected e-mail atachments OL2007 onwards
		/// </summary>
		private RightManagementWrapper RightMnmt;

	    /// <summary>
	    /// indicates whether the synchronization is paused
	    /// </summary>
	    private bool syncPaused;

		private bool serverAvailable;
		private bool snMutexGuiSleepON = false;
		private string ownUserName = string.Empty;	// Own current user name
		public bool isUnknownUser;
		public static string strAction = string.Empty; // modes: removepeer

		/// <summary>
		/// Static pass-through to the SyncInfo flag, usable before the GUIInterface singleton
		/// exists. StopSyncing reads the same flag to decide whether to end the process.
		/// </summary>
		public static bool IsAppCloseRequested
		{
			get
			{
				return SyncInfo.Instance.CloseRequested;
			}
			set
			{
				SyncInfo.Instance.CloseRequested = value;
			}
		}

		#region Constructors
		/// <summary>
		/// Constructor of the singleton. Initializes BELLEBEX and all variables.
		/// </summary>
		private GUIInterface()
		{
			this.syncInfo = SyncInfo.Instance;
			if (this.guiLog == null)
			{
				this.guiLog = new BELVITOR.LogIO(this.syncInfo.IniData.LogPath, "GUI", ".log", this.syncInfo.IniData.SNLogLevel, this.syncInfo.IniData.MaxLogSize, this.syncInfo.IniData.MaxFileCloneDaysArch, this.syncInfo.IniData.OverAllLogSize, this.syncInfo.InfoLog);
			}
			// The shared info log sends its error references to the GUI log, so this must run
			// after guiLog exists.
			this.syncInfo.InfoLog.ErrorRefLog = this.guiLog;
		    string sExecutablePath = Application.ExecutablePath;
		    sExecutablePath = Path.GetDirectoryName(sExecutablePath);
            this.lang = new BELDADEX.LanguageIO(this.syncInfo.IniData.Language, sExecutablePath, this.guiLog);
			this.syncInfo.Language = this.lang;
			
			licWrapper = new LicenseWrapper();
			guiLog.WriteTrace("start initializing license", false);
			licWrapper.InitLicense();
			guiLog.WriteTrace("license initialized", false);
			syncInfo.LicenseInfo = licWrapper.LicenseInfo;
			syncInfo.LicenseLogic = licWrapper.LicenseLogic;

			// An unknown edition ends the process here, before the user init or the sync engine is
			// built. Nothing below this point runs without a recognised license.
			if (syncInfo.LicenseInfo.CurrentEdition.Type == BELDADEX.EditionType.Unknown)
			{
				MessageBox.Show
					( this.lang.TransMsg(BELDADEX.LanguageKeys.msgLicenseNotValid)
					, this.GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error );
				syncInfo.InfoLog.Write("Program finishes because the license could not be validated with error number 588",true);
				// Environment.Exit does not return, so with an unknown edition
				// syncInfo.LicenseInfo is never used past this point.
				Environment.Exit((int)ErrorIO.ID.LicenseActivation);
			}
                
            // Matched by substring on the edition name, so any edition whose name contains "Trial"
            // or "Home" shows the warning screen.
            if (syncInfo.LicenseInfo.CurrentEdition.Name.Contains("Trial") || syncInfo.LicenseInfo.CurrentEdition.Name.Contains("Home"))
		    {
		        try
		        {
		            ProcessStartInfo psi = new ProcessStartInfo();
		            psi.FileName = GetBinDir() + Path.DirectorySeparatorChar + "TrialWarningScreen.exe";
		            psi.Arguments = Language.ActiveLanguageDescription.LanguageCode;
		            var tscProcess = Process.Start(psi);
		            // This blocks the constructor, and so the first Instance access, until the
		            // warning screen closes.
		            tscProcess.WaitForExit();

		            syncInfo.InfoLog.Write("TrialWarningScreenResults", false);
		            // Exit code 3 is the only result that lets start-up go on. Any other code ends
		            // the process with UserStopAppEvent.
		            if (tscProcess.ExitCode != 3)
		            {
		                Environment.Exit((int) ErrorIO.ID.UserStopAppEvent);
		            }
		        }
		        catch (Exception ex)
		        {
		            syncInfo.InfoLog.Write("Error while starting trial warning screen. " + ex, true);
		        }
		    }

			syncInfo.CheckIfOLWatchIsRunning(true);
			RightMnmt = new RightManagementWrapper();
			guiLog.WriteTrace("start user init", false);	
			// The result is stored in the public isUnknownUser field for the GUI to read.
			isUnknownUser = syncInfo.InitUser();
			guiLog.WriteTrace("user init done", false);		
			guiLog.WriteTrace("start instancing P2P stuff", false);				
			// The engine is created only after license and user init. syncInfo.SyncEngine is set
			// right after, so code running in SyncInfo cannot reach the engine before this line.
			this.syncEngine = new BELLEBEX.SyncEngine(true);
			guiLog.WriteTrace("SyncEngine processor instanced", false);
			syncInfo.SyncEngine = syncEngine;
			// set peer id for tracking
			MiscIO.SetTrackingPeerID(syncInfo.ThisPeer.PeerID);
		}
		#endregion

        /// <summary>
        /// Store the own SID in the registry for the monitoring app
        /// </summary>
        public void StoreUserSID()
        {
            string sRegSubPath = @"Software\Evvovik Networks\";
            try
            {
                string[] regInfoValues = new string[] { GetUserSID(), DateTime.Now.ToString(Defs.c_sDateFormat) };
                // The hive is passed as the enum name text, not as a path. RegistryIO decides how
                // that maps to a hive.
                RegistryIO.SetRegistryKeyValue(Environment.SpecialFolder.LocalApplicationData.ToString(),
                    sRegSubPath, @"LastUserSign", regInfoValues, true, Instance.GuiLog);
                WriteTrace("Successfully stored User SID in " + @"HKEY_LOCAL_MACHINE\" + sRegSubPath + @"LastUserSign", false);
            }
            catch (Exception ex)
            {
                WriteLog("Error while storing user SID: " + ex, true);
            }
        }
        /// <summary>
        /// Try to read the own SID via .NET
        /// </summary>
        /// <returns></returns>
        private string GetUserSID()
        {
            WindowsIdentity f_oUserIdentity = WindowsIdentity.GetCurrent();
            return f_oUserIdentity.User.Value;
        }

        /// <summary>
        /// Store the wlan name and MAC address and GUID of the connected WiFi network in a registry value for the monitoring app
        /// </summary>
        public void StoreWlanDetails()
        {
            IntPtr handle = IntPtr.Zero;
            uint serviceVersion = 0;
            try
            {
                if (BELVITOR.WlanIO.WlanOpenHandle(1, IntPtr.Zero, ref serviceVersion, ref handle) == 0)
                {
                    try
                    {
                        IntPtr ppInterfaceList = IntPtr.Zero;
                        if (BELVITOR.WlanIO.WlanOpenHandle(1, IntPtr.Zero, ref serviceVersion, ref handle) == 0)
                        {
                            if (BELVITOR.WlanIO.WlanEnumInterfaces(handle, IntPtr.Zero, ref ppInterfaceList) == 0)
                            {
                                // The list is copied into a managed structure before the native
                                // memory is freed, so reading interfaceList after the free stays
                                // valid.
                                BELVITOR.WlanIO.WLAN_INTERFACE_INFO_LIST interfaceList = new BELVITOR.WlanIO.WLAN_INTERFACE_INFO_LIST(ppInterfaceList);
                                BELVITOR.WlanIO.WlanFreeMemory(ppInterfaceList);
                                BELVITOR.WlanIO.WLAN_CONNECTION_ATTRIBUTES connectionAttributes = new BELVITOR.WlanIO.WLAN_CONNECTION_ATTRIBUTES();
                                for (int index = 0; index < interfaceList.dwNumberofItems; index++)
                                {
                                    if (interfaceList.InterfaceInfo[index].isState == BELVITOR.WlanIO.WLAN_INTERFACE_STATE.wlan_interface_state_connected)
                                    {
                                        Guid IId = interfaceList.InterfaceInfo[index].InterfaceGuid;
                                        if (BELVITOR.WlanIO.WlanQueryInterface(handle, ref IId, BELVITOR.WlanIO.WLAN_INTF_OPCODE.wlan_intf_opcode_current_connection,
                                            IntPtr.Zero, out serviceVersion, ref ppInterfaceList, IntPtr.Zero) == 0)
                                        {

                                            // The connection data is copied out before
                                            // WlanFreeMemory below releases the native buffer.
                                            connectionAttributes = (BELVITOR.WlanIO.WLAN_CONNECTION_ATTRIBUTES)Marshal.PtrToStructure(ppInterfaceList, typeof(BELVITOR.WlanIO.WLAN_CONNECTION_ATTRIBUTES));
                                            string strSSID = connectionAttributes.wlanAssociationAttributes.dot11Ssid.ucSSID;
                                            string strProfile = connectionAttributes.strProfileName;
                                            string strName = string.Empty,
                                                strType = string.Empty,
                                                strDescr = string.Empty;
                                            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
                                            {
                                                // The adapter is matched by GUID to fill in the
                                                // name, type and description. If no adapter matches,
                                                // these stay empty strings.
                                                if (new Guid(nic.Id) == IId)
                                                {
                                                    strName = nic.Name;
                                                    strType = nic.NetworkInterfaceType.ToString();
                                                    strDescr = nic.Description;
                                                    break;
                                                }
                                            }
                                            Instance.WriteTrace("GUID: " + strName, false);
                                            Instance.WriteTrace("Profile: " + strProfile, false); // user-named WLAN Name
                                            Instance.WriteTrace("SSID: " + strSSID, false); // true-WIFI SSD
                                            Instance.WriteTrace("NIC type: " + strType, false);
                                            Instance.WriteTrace("NIC type description: " + strDescr, false);
                                            BELVITOR.WlanIO.WlanFreeMemory(ppInterfaceList);
                                            string sRegSubPath = @"Software\Evvovik Networks\";
                                            string[] regInfoValues = new string[] { strProfile, strSSID, strName, DateTime.Now.ToString(Defs.c_sDateFormat) };
                                            RegistryIO.SetRegistryKeyValue(Environment.SpecialFolder.LocalApplicationData.ToString(), sRegSubPath, @"LastWLAN", regInfoValues, true, Instance.GuiLog);
                                            Instance.WriteTrace("Successfully stored WLAN info in " + @"HKEY_LOCAL_MACHINE\" + sRegSubPath + @"LastWLAN", false);
                                        }
                                    }
                                }
                                WriteTrace("GetWlanDetails finished", false);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        Instance.WriteLog("Error while reading transceiver/WLAN info: " + ex.ToString(), true);
                    }
                    finally
                    {
                        // The handle is closed on every path once the open succeeded.
                        if (handle != IntPtr.Zero)
                        {
                            BELVITOR.WlanIO.WlanCloseHandle(handle, IntPtr.Zero);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog("Error while trying to open a WLAN connection (and handle): " + ex.ToString(), true);
            }
        }

        /// <summary>
        /// Bundle all of the snUpdate and/or settings that need to be re-applied after an update check in a hashtable and store this data in
        /// reg_sn from where the windows service executes the actual re-application of the settings
        /// </summary>
        public void StoreSettingsForService()
        {
            Hashtable resultTable = new Hashtable();
            //serializedResultTable can be further specified. i.e. for update with _Service end for intall with _Client
            string serializedResultTable = "serializedResultTable";

            // adding the path information to the serialized file name i.e. full path
            string configDir = Path.GetDirectoryName(MiscIO.ConfigFilePath);
            string serializedFileFullPath = configDir + Path.DirectorySeparatorChar + serializedResultTable;

            Hashtable absInfo = new Hashtable();

            try
            {
                string PA = RegistryIO.GetRegistryKeyValue(Environment.SpecialFolder.LocalApplicationData.ToString(), @"Software\Evvovik Networks\", @"PA", GuiLog);
                string BuildVersion = RegistryIO.GetRegistryKeyValue(Environment.SpecialFolder.LocalApplicationData.ToString(), @"Software\Evvovik Networks\", @"BuildVersion", GuiLog);
                string config = RegistryIO.GetRegistryKeyValue(Environment.SpecialFolder.LocalApplicationData.ToString(), @"Software\Evvovik Networks\", @"config", GuiLog);
                string[] LastUpdWLAN = RegistryIO.GetRegistryKeyValue(Environment.SpecialFolder.LocalApplicationData.ToString(), @"Software\Evvovik Networks\", @"LastUpdWLAN");
                string[] LastUser = RegistryIO.GetRegistryKeyValue(Environment.SpecialFolder.LocalApplicationData.ToString(), @"Software\Evvovik Networks\", @"LastUserSign");
                string[] LastWLAN = RegistryIO.GetRegistryKeyValue(Environment.SpecialFolder.LocalApplicationData.ToString(), @"Software\Evvovik Networks\", @"LastWLAN");

                // Hashtable.Add throws on a duplicate key. Each key here is distinct, so adding
                // one value twice would end the save in the catch.
                absInfo.Add("PA", PA);
                absInfo.Add("BuildVersion", BuildVersion);
                absInfo.Add("config", config);
                absInfo.Add("LastUpdWLAN", LastUpdWLAN);
                absInfo.Add("LastUserSign", LastUser);
                absInfo.Add("LastWLAN", LastWLAN);

                FileIO.SaveHashtable(absInfo, serializedFileFullPath);

                WriteTrace("Successfully stored serializedResultTable", false);
            }
            catch (Exception e)
            {
                WriteLog("Error while storing settings for service: " + e.ToString(), true);
            }
        }
        public void CheckEnergySaveSettings()
        {
            // One Process object is reused for every powercfg call. Each Start uses the StartInfo
            // arguments current at that moment.
            System.Diagnostics.Process process = new System.Diagnostics.Process();
            int AC = 0;
            int DC = 0;
            // Runs only on mains power, on an OS with major version 6 or above, and when the user
            // has not turned the check off. All other cases only log their reason.
            try
            {
                Instance.GuiLog.WriteTrace("Checking for IsRunningOnBattery. OfflineAutoSendReceive is preventing the syncura to have a stable connection!!! " + MiscIO.IsRunningOnBattery, false);
                if (!MiscIO.IsRunningOnBattery && !(System.Environment.OSVersion.Version.Major <= 5) && this.GetSettingForEnergySaveCheckEnabled())
                {
                    System.Diagnostics.ProcessStartInfo startInfo = new System.Diagnostics.ProcessStartInfo();
                    string powerCFG_Output = string.Empty;
                    startInfo.FileName = Environment.GetFolderPath(Environment.SpecialFolder.System) + @"\powercfg.exe";
                    if (System.IO.File.Exists(startInfo.FileName))
                    {
                        startInfo.CreateNoWindow = true;
                        // process.StartInfo is the same object as startInfo, so setting Arguments
                        // on startInfo afterwards still affects later starts.
                        process.StartInfo = startInfo;
                        process.StartInfo.UseShellExecute = false;
                        process.StartInfo.RedirectStandardOutput = true;
                        startInfo.Arguments = " /q";
                        string lineString = string.Empty;
                        System.Collections.Generic.List<string> lineList = new System.Collections.Generic.List<string>();

                        process.Start();
                        // Waits a fixed second so that powercfg output is ready for the
                        // Peek-driven read loop below. Peek stops at the first moment no data is
                        // buffered.
                        System.Threading.Thread.Sleep(1000);

                        while (process.StandardOutput.Peek() >= 0)
                        {
                            lineString = process.StandardOutput.ReadLine();
                            lineList.Add(lineString);
                        }

                        // Fewer than 51 output lines is taken as an unusable listing, and nothing
                        // is shown.
                        if (lineList != null && lineList.Count > 50)
                        {
                            int lineNumber = lineList.FindIndex(line => line.IndexOf("(powerdata.inf) ") > -1) + 5;
                            string lineOfInterest = lineList[lineNumber];

                            int accessIndexAC = lineOfInterest.IndexOf(@"Addr 00:0x");

                            if (accessIndexAC > -1)
                            {
                                // Takes the "0x" value that ends the "Addr 00:0x" match, up to the
                                // next space, drops the "0x" prefix and parses the rest as hex.
                                string acceptExitWaitValueAC = lineOfInterest.Substring(accessIndexAC + 8).Split(new char[] { ' ' })[0];
                                acceptExitWaitValueAC = acceptExitWaitValueAC.Substring(2);

                                AC = int.Parse(acceptExitWaitValueAC, System.Globalization.NumberStyles.HexNumber);
                            }

                            lineNumber = lineList.FindIndex(line => line.IndexOf("(powerdata.inf) ") > -1) + 5;
                            lineOfInterest = lineList[lineNumber];

                            int accessIndexDC = lineOfInterest.IndexOf(@"Addr 00:0x");

                            if (accessIndexDC > -1)
                            {
                                string acceptExitWaitValueDC = lineOfInterest.Substring(accessIndexDC + 8).Split(new char[] { ' ' })[0];
                                acceptExitWaitValueDC = acceptExitWaitValueDC.Substring(2);

                                DC = int.Parse(acceptExitWaitValueDC, System.Globalization.NumberStyles.HexNumber);
                            }

                            // The dialog appears only when either parsed value is above 0. If
                            // neither marker line matched, both stay 0 and the user is not asked.
                            if (AC > 0 || DC > 0)
                            {
                                FrmMessageBig fMSG = new FrmMessageBig();
                                fMSG.Size = new Size(fMSG.Size.Width, 200);
                                fMSG.Text = GetProductName();
                                fMSG.label1.Size = new Size(fMSG.label1.Size.Width, 80);
                                fMSG.label1.TextAlign = ContentAlignment.TopLeft;
                                fMSG.label1.Text = Language.TransMsg(LanguageKeys.EnergySaveCheck);
                                fMSG.btn3.Text = Language.TransMsg(LanguageKeys.Yes);
                                fMSG.btn1.Text = Language.TransMsg(LanguageKeys.No);
                                fMSG.btn2.Visible = false;
                                fMSG.btn1.Left = fMSG.Width / 2 - fMSG.btn1.Width - 10;
                                fMSG.btn3.Left = fMSG.Width / 2 + 10;
                                fMSG.checkBoxDisable.Text = Language.TransMsg(LanguageKeys.MsgCheckEnergySaveSetting);
                                fMSG.checkBoxDisable.Visible = true;
                                fMSG.linkLabelHelp.Text = Language.TransMsg(LanguageKeys.HowToDisableEnergySave);
                                fMSG.linkLabelHelp.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(linkLabel1_LinkClicked);
                                fMSG.linkLabelHelp.Visible = true;
                                fMSG.StartPosition = FormStartPosition.CenterScreen;
                                fMSG.TopLevel = true;
                                fMSG.TopMost = true;
                                fMSG.Select();
                                fMSG.Focus();
                                fMSG.btn3.Select();
                                fMSG.btn3.Focus();
                                fMSG.BringToFront();

                                // The check box is read after the dialog closes, whatever button
                                // was pressed, so the check can be turned off while declining.
                                DialogResult msgDR = fMSG.ShowDialog();

                                if (fMSG.checkBoxDisable.Checked)
                                {
                                    SetSettingForEnergySaveCheckEnabled(false);
                                }

                                // Only a Yes result writes the settings. The same value index is
                                // written first for AC and then for DC. Empty powercfg output is
                                // logged as an error for each one.
                                if (msgDR == DialogResult.Yes)
                                {

                                    startInfo.Arguments = " /setacvalueindex 04eecbdf-086f-4e38-a1d5-4acbaf5da159 19cbb8fa-5279-450e-9fac-8a3d5fedd0c1 300";
                                    process.Start();
                                    powerCFG_Output = process.StandardOutput.ReadToEnd();
                                    if (string.IsNullOrEmpty(powerCFG_Output))
                                    {
                                        Instance.GuiLog.WriteTrace("Error while setting energy save settings (AC):", false);
                                    }
                                    else
                                    {
                                        Instance.GuiLog.WriteTrace(powerCFG_Output, false);
                                    }
                                    startInfo.Arguments = " /setdcvalueindex 04eecbdf-086f-4e38-a1d5-4acbaf5da159 19cbb8fa-5279-450e-9fac-8a3d5fedd0c1 300";
                                    process.Start();
                                    powerCFG_Output = process.StandardOutput.ReadToEnd();
                                    if (string.IsNullOrEmpty(powerCFG_Output))
                                    {
                                        Instance.GuiLog.WriteTrace("Error while setting energy save settings (DC):", false);
                                    }
                                    else
                                    {
                                        Instance.GuiLog.WriteTrace(powerCFG_Output, false);
                                    }

                                }
                                else
                                {
                                    Instance.GuiLog.WriteTrace("Transmit Buffer size not set. Go to Energy Save settings and change the value manually.", false);
                                }
                            }
                            else
                            {
                                Instance.GuiLog.WriteTrace("User decided not to check energy save settings.", false);
                            }
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else
                {
                    if (!this.GetSettingForEnergySaveCheckEnabled())
                    {
                        Instance.GuiLog.WriteTrace("User disabled energy save check.", false);
                    }
                    else if (MiscIO.IsRunningOnBattery)
                    {
                        Instance.GuiLog.WriteTrace("Notebook running on battery. No energy save check done.", false);
                    }
                    else if (System.Environment.OSVersion.Version.Major < 6)
                    {
                        Instance.GuiLog.WriteTrace("Energy Save Settings only avaliable in Windows Vista and 7 machines.", false);
                    }
                }
            }
            catch (Exception ex)
            {
                Instance.GuiLog.WriteTrace("Error (Ignore!!) while setting energy save settings: " + ex, false);
            }
        }
        /// <summary>
        /// Opens the help page on how to turn off energy saving, for the link in the energy-save
        /// dialog.
        /// </summary>
        private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            MiscIO.LaunchTrackingUrl(Instance.Language, LanguageKeys.HowToDisableEnergySaveUrlPart, UserActionSource.SourceEnum.HowToDisableEnergySave, false, string.Empty);
        }
		
        /// <summary>
        /// Unpack and copy the standard ressouces to the syncura config directory
        /// </summary>
		public static void ExpandSyncuraRessources()
		{
			// Dynamic loading of the library
			System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFile(System.Windows.Forms.Application.StartupPath + "\\SYDERAInterface.dll");

			// Reading what resources are embedded into the library
			string[] resourcesList = assembly.GetManifestResourceNames();

			// publish all resources
			foreach( string resource in resourcesList)
			{
				// if it is a ttf_*.png or a syncura ini-file
				if (resource.StartsWith("SYDERAInterface.SyncuraResources."))
				{
					System.IO.Stream stream = assembly.GetManifestResourceStream(resource);
					// The file name is the resource name with the namespace prefix removed. For
					// example, "SYDERAInterface.SyncuraResources.a.ini" becomes "a.ini".
					string sResourceFileName = resource.Substring("SYDERAInterface.SyncuraResources.".Length);
					string configDir = Path.GetDirectoryName(MiscIO.ConfigFilePath);
				    
                    #region Try to fix 0 bytes file issue
                    // Try to fix 0 bytes file issue
                    string sFileDestinationPath = configDir + Path.DirectorySeparatorChar + sResourceFileName;
                    // A zero-byte file left by an earlier failed copy is deleted so the check
                    // below writes it again.
                    if (File.Exists(sFileDestinationPath))
                    {
                        FileInfo fi = new FileInfo(sFileDestinationPath);
                        if (fi.Length == 0)
                        {
                            FileIO.DeleteFileComplete(sFileDestinationPath);
                        }
                    }
                    #endregion

					// Files that already exist with content are never overwritten, so local
					// changes to them survive.
					if (!System.IO.File.Exists(sFileDestinationPath))
					{
						//BinaryReader for fast copy
						BinaryReader reader = new BinaryReader(stream);
						//create a file stream where the recources should be written to
						FileStream fstream = System.IO.File.Create(sFileDestinationPath);					
						//size of the buffer for the stream
						int intLength = Convert.ToInt32(reader.BaseStream.Length); 
						try
						{
							//write file			
							fstream.Write(reader.ReadBytes(intLength),0,intLength);
							fstream.Flush();
						}
						catch(Exception ex)
						{
                            // A write failure only shows a message box. The partly written file
                            // stays, and a zero-length file is replaced on the next run.
                            MessageBox.Show("Error while storing syncura resources: " + ex.ToString());
						}
						finally
						{
							//close filestream and reader's underlying stream
							fstream.Close();		
							// Closing the reader also closes the resource stream it wraps.
							reader.Close();
						}                        
					}
				}
			}
		}
		/// <summary>
		/// Checks whether the specified version of Outlook is installed as click-to-run
		/// </summary>
		/// <param name="mainVersion">the main version to test</param>
		/// <returns>true if a click-to-run installation of that version exists</returns>
		public bool IsClickToRunOutlookInstalled(string mainVersion)
		{
			return syncInfo.IsClickToRunOutlookInstalled(mainVersion);
		}
		/// <summary>
		/// request the sn-service to check all transaction table entries
		/// </summary>
		public void CheckTTIntegrity()
		{
			syncInfo.SyncEngine.CheckTTsIntegrity();
		}
		/// <summary>
		/// retrieve next user notification from the cache
		/// </summary>
		/// <returns>the oldest user notification or null</returns>
		public UserNotification ForwardUserNotification()
		{
			// use the next user notification if available.
			UserNotification oUserNotification = syncInfo.GUICache.GetNextUserNotification();
			return oUserNotification;
		}
		/// <summary>
		/// for the about box
		/// </summary>
		/// <returns>the product name</returns>
		public string GetProductName()
		{
			return "EVVOVIK Sync";
		}
		/// <summary>
		/// provides the configuration path 
		/// </summary>
		/// <returns></returns>
		public string GetConfigPath()
		{
			return syncInfo.IniData.ConfigPath;
		}
		/// <summary>
		/// provide the own peer file name, so the manual transfer is able to read its own file
		/// </summary>
		/// <returns></returns>
		public string GetThisPeerFileName()
		{
			return syncInfo.ThisPeerFileName;
		}
		/// <summary>
		/// Building a new sqlite-database if the old schema is not compatible with the snUpdate.
		/// </summary>
		/// <param name="translationPath">Path to the translation resources</param>
		/// <returns></returns>
		public string BuildDBStructure(string translationPath)
		{
			return DatabaseIO.BuildDBStructure(translationPath);
		}
		/// <summary>
		/// Outlook profile names to be presented in the lists of the Outlook integration 
		/// </summary>
		/// <returns>XML list to be processed with XmlNodeEnumerator</returns>
		public XmlDocument ProcessOLProfiles()
		{
			return syncInfo.ProcessOLProfiles();
		}
		
		/// <summary>
		/// pack all available network info files into an archive and copy the archive to peer's own directory for import on another peer
		/// </summary>
		public void PackNetworkInfos()
		{
			syncInfo.PackNetworkInfos();
		}
		/// <summary>
		/// similar as for temp directory. ist needed for manual transfer of network info. 
		/// </summary>
		/// <returns></returns>
		public string GetTempPath()
		{
			return syncInfo.IniData.TempPath;
		}
		/// <summary>
		/// provides the decryption with the password
		/// </summary>
		/// <returns>decrypted string</returns>
		public string DecryptString(string encrypted, string password)
		{
			return EncryptionIO.DecryptString(encrypted, password);
		}
		/// <summary>
		/// provides the encryption with the password
		/// </summary>
		/// <returns>encrypted string</returns>
		public string EncryptString(string decrypted, string password)
		{
			return EncryptionIO.EncryptString1(decrypted, password);
		}
		/// <summary>
		/// Easy to use zip functionality, that can be used for the GUI. The files of the list 'paths'
		/// will be compressed in one file named 'archiveName'. append on 0 overwrites an existing file,
		/// on 1 attachs the new files to an existing file
		/// </summary>
		/// <param name="archiveName">Name of archive file with the complete path</param>
		/// <param name="paths">List of the files to compress</param>
		/// <param name="append">if 0, overwrite an existing file. if 1 attach the new files to an 
		/// existing file</param>
		/// <returns></returns>
		public void AddFilesToArchive( string archiveName, string[] paths, int append)
		{
			ZipWrapper.AddFilesToArchive( archiveName, paths, append);
		}
		/// <summary>
		/// <see cref="IniData.LogPath"/>
		/// </summary>
		/// <returns>the path to the log direcotry</returns>
		public string GetLogDirPath()
		{
			return syncInfo.IniData.LogPath;
		}
		/// <summary>
		/// <see cref="IniData.TranslationPath"/>
		/// </summary>
		/// <returns>the path to the translation directory</returns>
		public string GetTranslationPath()
		{
			return syncInfo.IniData.TranslationPath;
		}
		/// <summary>
		/// Returns path to directory, containing legitimations.
		/// </summary>
		/// <returns>path to legitimation directory</returns>
		public string GetLegitimationsPath ()
		{
			return syncInfo.IniData.LegitimationPath;
		}
		/// <summary>
		/// Returns path to directory, containing user notifications.
		/// </summary>
		/// <returns>user notification directory</returns>
		public string GetNotificationsPath ()
		{
			return syncInfo.IniData.NotificationPath;
		}
		/// <summary>
		/// for rotation thread in GUI2
		/// </summary>
		public void RemoveLogs()
		{
			syncInfo.RemoveLogs ();
		}
		/// <summary>
		/// similar as for log and temp directory. ist needed for manual transfer of network info. 
		/// </summary>
		/// <returns>network info file directory</returns>
		public string GetNetworkPrivateFilesPath()
		{
			return syncInfo.NetworkPrivateFilesPath;
		}
		/// <summary>
		/// creates a pattern for the peer network info files so the interface is able to assemble a file name. 
		/// the format for the files is peernetworkinfo_PeerUniqueName_PeerUniqueID.zip
		/// </summary>
		public string GetPrivateNetworkInfoFilePattern()
		{
			return SyncInfo.GetPrivateNetworkInfoFilePattern();
		}
		/// <summary>
		/// creates a full qualified path, if it does not exitst yet
		/// </summary>
		/// <param name="path">the path to be checked</param>
		/// <returns>true if created or available, false if an error happened</returns>
		public bool CreateDirectory(string path)
		{
			return FileIO.CreateDirectory(path);
		}			
		/// <summary>
		/// a normal file copy. The target directory must exist, if not, the function throws an exception
		/// </summary>
		/// <param name="source">the file to be copied</param>
		/// <param name="target">directory where the file resides after copy</param>
		public void CopyFile(string source, string target)
		{
			BELVITOR.FileIO.CopyFile(source, target);
		}
		/// <summary>
		/// deletes a file including the repaired archived files in the log directory
		/// </summary>
		/// <param name="path">fully qualified path to file</param>
		/// <returns>true if removed, false if not possible or path was null</returns>
		public bool DeleteFileComplete(string path)
		{
			return BELVITOR.FileIO.DeleteFileComplete(path);
		}	

		/// <summary>
		/// deletes an directory including the standard operation for direcoties such as reach read only attributes
		/// </summary>
		/// <param name="path">fully qualified path to file</param>
		/// <param name="recursive">if true, remove subdirectories and files in the directory as well.</param>
		/// <param name="resetAttributes">if true reset the DirectoryAttributes property attributes on a directory to Normal</param>
		/// <see cref="System.IO.DirectoryInfo"/>
		public void RemoveDirectory(string path, bool recursive, bool resetAttributes)
		{
			BELVITOR.FileIO.RemoveDirectory(path, recursive, resetAttributes);
		}	
		/// <summary>
		/// returns whether the start tab should be initialized with files
		/// </summary>
		/// <returns>if start tab should be initialized with files</returns>
		public bool GetStartTabFiles()
		{
			return syncInfo.IniData.StartTabFiles;
		}
		/// <summary>
		/// store possible changes of the specified property in snuapdate.ini
		/// </summary>
		/// <param name="startTabFiles">value of StartTabFiles property</param>
		/// <returns>true if value changed</returns>
		public bool SaveStartTab(bool startTabFiles)
		{
			try
			{
				SyncInfo syncInfo = SyncInfo.Instance;
				if (syncInfo.IniData.StartTabFiles != startTabFiles)
				{
					SyncInfo.Instance.IniData.Ini.IniWriteValue("Preferences", "StartTabFiles", startTabFiles.ToString() );
					SyncInfo.Instance.IniData.StartTabFiles = startTabFiles;
					return true;
				}
				else
					return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// provides the size of the initialization data
		/// </summary>
		/// <param name="networkId"></param>
		/// <returns></returns>
		public string GetInitialDataSize(string networkId)
		{
			OLNetwork oNetwork = syncInfo.GetOLNetworkByID(networkId);
			string sSizeUnit = "bytes";

			// An empty string means the network is unknown, has no initial data, or that data is
			// not created yet.
			if (oNetwork != null && oNetwork.InitialData != null && oNetwork.InitialData.Created)
			{
				// Calculate incrementing every 1000 (SI-unit)
				double dSize = (float)oNetwork.InitialData.FilesTotalSize;

				if (dSize > 1000)
				{
					dSize = Math.Round(dSize / 1000, 2);
					sSizeUnit = "KB";
				}

				if (dSize > 1000)
				{
					dSize = Math.Round(dSize / 1000, 2);
					sSizeUnit = "MB";
				}

				// GB is the largest unit. Anything larger stays in GB, for example "2500GB".
				if (dSize > 1000)
				{
					dSize = Math.Round(dSize / 1000, 2);
					sSizeUnit = "GB";
				}

				// double.ToString uses the current culture, so the decimal separator follows the
				// user's locale.
				return dSize.ToString() + sSizeUnit;
			}
			else
			{
				return "";
			}
		}
		/// <summary>
		/// returns the unique peer id of the own device with the given name
		/// </summary>
		/// <param name="deviceName">name of the own device as selected in the gui by name</param>
		/// <returns>connection ID of the peer or zero if error</returns>
		public UInt64 GetUniquePeerIDFromName(string deviceName)
		{
			UInt64 uniqueDevice = 0;
			// Matched by the string form of each value. The first match wins, so with duplicate
			// device names the key found first in the table is returned. 0 means no match.
			foreach (System.Collections.DictionaryEntry device in ownDevices) 
			{
				if (deviceName == device.Value.ToString())
				{
					// Keys are converted with Convert.ToUInt64, so they must hold values in the
					// unsigned 64-bit range.
					uniqueDevice = Convert.ToUInt64(device.Key);
					return uniqueDevice;
				}
			}
			return uniqueDevice;
		}
		/// <summary>
		/// checks if a peer with the name supplied is in a network
		/// this is required so password is not passed over a shared but "hotjoin" network
		/// </summary>
		/// <param name="deviceName">peer name to be checked</param>
		/// <returns>true if a peer with this name is part of a network</returns>
		public bool IsPeerInNetwork(string deviceName)
		{
			bool bFound = false;

			// The caches are read without locking, as the CacheFSNetworksUnsafe and
			// CacheOLNetworksUnsafe names say.
			foreach (GuiCacheNetwork network in this.CacheFSNetworksUnsafe)
			{
				foreach (GuiCacheNetworkPeer peer in network.Peers)
				{
					if (peer.PeerName == deviceName)
					{
						bFound = true;
						break;
					}
				}
				if (bFound) break;
			}
			if (!bFound)
			{
				foreach (GuiCacheNetwork network in this.CacheOLNetworksUnsafe)
				{
					foreach (GuiCacheNetworkPeer peer in network.Peers)
					{
						if (peer.PeerName == deviceName)
						{
							bFound = true;
							break;
						}
					}
					if (bFound) break;
				}
			}
			return bFound;
		}
		public bool ExistsOLFolder(string profilName, string storeID, string folderPath, out string folderType)
		{
			return syncInfo.ExistsOLFolder(profilName, storeID, folderPath, out folderType);
		}

		public bool CreateOLFolder(string folderName, string profileName, string storeMapiID, string folderPath, string folderType)
		{
			return syncInfo.CreateOLFolder(folderName, profileName, storeMapiID, folderPath, folderType);
		}

		/// <summary>
		/// transforms the internal representation of folders to an xml format
		/// </summary>
		/// <param name="folderList"></param>
		/// <returns></returns>
		/// <remarks>
		/// initial implemenation is using XmlDocument 
		/// </remarks>
		public string FoldersAsXml(System.Collections.ArrayList folderList)
		{
			// Writes the XML declaration first, then one "folders" root holding each folder's own
			// XML. Every item in the list must be a TagFolderInfo or the cast throws.
			XmlDocument doc = new XmlDocument();

			// create the headers and internal hashtables
			XmlProcessingInstruction xmlDec= doc.CreateProcessingInstruction("xml", "version='1.0' encoding='utf-8'");
			doc.AppendChild(xmlDec);
			XmlElement xmlData = doc.CreateElement("folders");

			// loop through the network lists and append all info
			foreach (TagFolderInfo folderInfo in folderList)
			{
				folderInfo.AppendToXml(xmlData);
			}
			doc.AppendChild(xmlData);

			System.IO.StringWriter buffWriter = new System.IO.StringWriter();
			XmlTextWriter textWriter = new XmlTextWriter(buffWriter);
			doc.WriteTo(textWriter);
			// StringWriter text is UTF-16, whatever encoding the declaration names.
			return buffWriter.ToString();
		}
		/// <summary>
		/// provides a new entry in the statistics database
		/// </summary>
		/// <param name="key"></param>
		/// <param name="val"></param>
		public void InsertStat(string key, string val)
		{
			syncInfo.InsertStat(key, val);
		}
		/// <summary>
		/// provides a new entry in the statistics database
		/// </summary>
		/// <param name="key"></param>
		/// <param name="val"></param>
		/// <param name="insertIfChanged"></param>
		public void UpdateStat(string key, string val, bool insertIfChanged)
		{
			syncInfo.UpdateStat(key, val, insertIfChanged);
		}
		/// <summary>
		/// saves the currently collected statistics into the database
		/// </summary>
		public void SaveStats()
		{
			syncInfo.SaveStats();
		}
		/// <summary>
		/// saves the sent and receive rate that was collected from the GUI in the statistics database
		/// </summary>
		/// <param name="uploadBandwidth"></param>
		/// <param name="downloadBandwidth"></param>
		/// <param name="timestamp"></param>
		public void SendLoadValues(int uploadBandwidth, int downloadBandwidth, string timestamp)
		{
			syncInfo.SendLoadValues(uploadBandwidth, downloadBandwidth, timestamp);
		}
		/// <summary>
		/// get the bin directory of the EVVOVIK Sync installation
		/// </summary>
		/// <returns>the bin directory</returns>
		public string GetBinDir()
		{
			return MiscIO.GetAppPath(this.guiLog) + Path.DirectorySeparatorChar;
		}
		/// <summary>
		/// returns the name of the own peer
		/// </summary>
		/// <returns>own name of the selected peer, empty for error</returns>
		public string GetPeerName()
		{
			if (syncInfo.ThisPeer == null)
				return string.Empty;
			return syncInfo.ThisPeer.PeerName;
		}
		/// <summary>
		/// returns the name of the selected user
		/// used as derived from the selected profile
		/// </summary>
		/// <returns>user name, empty for error</returns>
		public string GetUserName()
		{
			if (syncInfo.ThisPeer == null)
				return string.Empty;
			return syncInfo.ThisPeer.UserName;
		}
		/// <summary>
		/// returns the e_mail of the selected user
		/// </summary>
		/// <returns>mail address, empty for error</returns>
		public string GetUserEmail()
		{
			if (syncInfo.ThisPeer == null)
				return string.Empty;
			return syncInfo.ThisPeer.EmailAddress;
		}
		/// <summary>
		/// returns the own peer id
		/// </summary>
		/// <returns>id of the own peer, empty for error </returns>
		public string GetPeerId()
		{
			if (syncInfo.ThisPeer == null)
				return string.Empty;
			return syncInfo.ThisPeer.PeerID;
		}
		/// <summary>
		/// returns the description of the last p2p problem
		/// </summary>
		/// <returns>description, empty for error </returns>
		public string GetP2PProcessorErrorDescription()
		{
			// Guarded on ThisPeer, although the value comes from P2PState.
			if (syncInfo.ThisPeer == null)
				return string.Empty;
			return syncInfo.P2PState.GetErrorDescription();
		}
		/// <summary>
		/// converts the connection status in a easily displayable form
		/// </summary>
		/// <returns>connection type, empty for error</returns>
		public string GetConnectionStatus()
		{
			// "D" means disconnected and "Connected" (what the program's windows compare with) means
			// connected. An empty string means no P2P state yet.
			if (syncInfo.P2PState != null)
			{
				if (!syncInfo.P2PState.IsConnected)
					return "D";
				return "Connected";
			}
			return String.Empty;
		}
		/// <summary>
		/// ask the own user to log on
		/// </summary>
		/// <returns>a flag whether the login was triggered</returns>
		public bool LogIn()
		{
			return SyncInfo.Instance.LogIn();
		}
        /// <summary>
        /// hand in the info that the connection has changed to online
        /// </summary>
		public void ConnectionIsOnline() 
		{
			if (licWrapper != null)
				licWrapper.ConnectionIsOnline();
		}
		/// <summary>
		/// Get the current IP address of the EVVOVIK Sync server.
		/// </summary>
		/// <returns>IP address of the EVVOVIK Sync server or string.Empty</returns>
		public string GetServerIP() 
		{
			string retVal = string.Empty;
			try
			{
				retVal = SyncInfo.Instance.P2PState.GetServerAddress();
			}
			catch (Exception ex)
			{
				// Errors are logged and an empty string is returned, so callers treat empty as
				// unknown.
				this.guiLog.Write("Error while retrieving server IP address: " + ex.ToString(), true); 
			}
			return retVal;
		}
		/// <summary>
		/// Try to set a new IP address for the EVVOVIK Sync server.
		/// </summary>
		/// <param name="newIP">Must not be String.Empty</param>
		/// <remarks>
		/// The syncServer will not be started until the P2PProcessor is reloaded to achieve this the GUI
		/// must restart the GUI</remarks>
		/// <returns>true if successful</returns>
		public bool SetServerIP(string newIP) 
		{
			// Comparing with the current address happens outside the try, so an exception from
			// GetServerAddress reaches the caller.
			bool retVal = false;
			// no need to set it if it is the same
			if (SyncInfo.Instance.P2PState.GetServerAddress() == newIP)
				return retVal;
			try
			{
				retVal = SyncInfo.Instance.P2PState.SetServerAddress(newIP);
			}
			catch (Exception ex)
			{
				guiLog.Write("Error while setting server IP address: " + ex.ToString(), true);
				retVal = false;
			}
			return retVal;
		}
		/// <summary>
		/// Get the current port of the EVVOVIK Sync server.
		/// </summary>
		/// <returns>the current server port or String.Empty</returns>
		public string GetServerPort() 
		{
			string retVal = string.Empty;
			try
			{
				retVal = SyncInfo.Instance.P2PState.GetServerPort();
			}
			catch (Exception ex)
			{
				this.guiLog.Write("Error while retrieving server port: " + ex.ToString(), true);
			}
			return retVal;
		}
		/// <summary>
		/// Try to set a new port for the EVVOVIK Sync server.
		/// </summary>
		/// <param name="newPort">Must not be String.Empty</param>
		/// <remarks>
		/// The syncServer will not be started until the P2PProcessor is reloaded to achieve this the GUI
		/// must restart the EVVOVIK Sync.</remarks>
		/// <returns>true if successful</returns>
		public bool SetServerPort(string newPort) 
		{
			bool retVal = false;
			// no need to set it if it is the same
			if (SyncInfo.Instance.P2PState.GetServerPort() == newPort)
				return retVal;
			try
			{
				retVal = SyncInfo.Instance.P2PState.SetServerPort(newPort);
			}
			catch (Exception ex)
			{
				guiLog.Write("Error while setting port: " + ex.ToString(), true);
				retVal = false;
			}
			return retVal;
		}
		/// <summary>
		/// Get the peer's port.
		/// </summary>
		/// <returns>The peer's port as string or String.Empty</returns>
		public string GetPeerListeningPort() 
		{
			string retVal = string.Empty;
			try
			{
				retVal = SyncInfo.Instance.P2PState.GetPeerListeningPort();
			}
			catch (Exception ex)
			{
				this.guiLog.Write("Error while retrieving peer listening port: " + ex.ToString(), true);
			}
			return retVal;
		}

		/// <summary>
		/// Try to set a new port on which the peer is listening.
		/// </summary>
		/// <param name="newPort">Must not be String.Empty</param>
		/// <remarks></remarks>
		/// <returns>true if successful</returns>
		public bool SetPeerListeningPort(string newPort) 
		{
			bool retVal = false;
			// no need to set it if it is the same
			if (SyncInfo.Instance.P2PState.GetPeerListeningPort() == newPort)
				return retVal;
			try
			{
				retVal = SyncInfo.Instance.P2PState.SetPeerListeningPort(newPort);
			}
			catch (Exception ex)
			{
				guiLog.Write("Error while setting port: " + ex.ToString(), true);
				retVal = false;
			}
			return retVal;
		}

		/// <summary>
		/// Get the auto change port setting for the P2P processor.
		/// </summary>
		/// <returns>the boolean value of the setting e.g. true or false</returns>
		public bool GetAutoChangePort() 
		{
			bool retVal = false;
			try
			{
				retVal = SyncInfo.Instance.P2PState.GetAutoChangePort();
			}
			catch (Exception ex)
			{
				this.guiLog.Write("Error while retrieving auto change port info: " + ex.ToString(), true);
			}
			return retVal;
		}

		/// <summary>
		/// Get the ID of the network that has the name specified.
		/// </summary>
		/// <param name="networkName">The network's name to search for</param>
		/// <returns>ID of the network</returns>
		public string GetNetworkIDFromName(string networkName)
		{
			return SyncInfo.Instance.GetNetworkIDFromName (networkName);
		}

		/// <summary>
		/// Try to set the auto change port setting for the P2P processor.
		/// </summary>
		/// <param name="autoChange">bool value e.g. true or false</param>
		/// <returns>true if successful</returns>
		public bool SetAutoChangePort(bool autoChange) 
		{
			bool retVal = false;
			try
			{
				retVal = SyncInfo.Instance.P2PState.SetAutoChangePort(autoChange);
			}
			catch (Exception ex)
			{
				guiLog.Write("Error while setting auto change port to " + autoChange + ": " + ex.ToString(), true); 
			}
			return retVal;
		}
		
		/// <summary>
		/// Returns the default path for new file sharing networks which includes a file directory name
		/// (not file name!).
		/// </summary>
		/// <returns>The full path to the default directory for file shares without a file name</returns>
		public string GetDefaultFSFoldersPath() 
		{
			return SyncInfo.Instance.GetDefaultFSFoldersPath ();
		}
		/// <summary>
		/// Returns the current path for new Outlook networks which includes a file directory name
		/// (not file name!).
		/// </summary>
		/// <returns>The full path to the default directory for file shares without a file name</returns>
		public string GetFSFoldersPath() 
		{
			return SyncInfo.Instance.IniData.FileSharingPath; 
		}
		/// <summary>
		/// Checks and sets a new default path for file shares.
		/// </summary>
		/// <param name="fsPath">Full path to the new default path for file shares</param>
		/// <returns>Returns false if syncura is not allowed to read and write to the path specified</returns>
		public bool SetFSPathForOLNetworks(string fsPath)
		{
			// if the path is different to the current path make sure that access to the new
			// path can be granted
			try
			{
				if(SyncInfo.Instance.IniData.FileSharingPath != fsPath)
				{
					ErrorIO.ID errorNo = SyncInfo.Instance.CheckFSPathForOLNetworks(fsPath);
					if (errorNo != ErrorIO.ID.OkNoError )
					{
				        // A missing source has its own message. Every other error code is
				        // translated through ErrorIO.
				        if (errorNo == ErrorIO.ID.SourceDoesNotExist)
                        {
                            MessageBox.Show(Language.TransMsg(LanguageKeys.CreateDefaultShareFolderFailed), GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }
                        else
                        {
                            MessageBox.Show(Language.TransMsg(ErrorIO.GetErrorTxt(errorNo)), Language.TransMsg(LanguageKeys.msgTitleError), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        }
                        return false;
					}
					else
					{
						MessageBox.Show(Language.TransMsg(LanguageKeys.FSPathToBeTransferd), GetProductName(), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
						SyncInfo.Instance.IniData.FileSharingPath = fsPath;
						return true;
					}
				}
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// <see cref="SetSettingsForUnreadPopups"/>
		/// </summary>
		/// <returns>if popups for unread items are shown</returns>
		public bool GetSettingsForUnreadPopups()
		{
			return SyncInfo.Instance.IniData.ShowUnreadPopup;
		}
		/// <summary>
		/// <see cref="GetSettingsForUnreadPopups"/>
		/// </summary>
		/// <param name="showUnreadPopup">if popups for unread items shall be shown</param>
		public void SetSettingsForUnreadPopups(bool showUnreadPopup)
		{
			if(SyncInfo.Instance.IniData.ShowUnreadPopup != showUnreadPopup)
				SyncInfo.Instance.IniData.ShowUnreadPopup = showUnreadPopup;
		}
		/// <summary>
		/// <see cref="SetSettingsForShortcuts"/>
		/// </summary>
		/// <returns>if the shortcuts should be shown, default is no</returns>
		public bool GetSettingsForShortcuts()
		{
			return SyncInfo.Instance.IniData.Shortcuts;
		}
		/// <summary>
		/// sets whether shortcuts are shown in the network overview
		/// </summary>
		/// <param name="shortcuts"></param>
		public void SetSettingsForShortcuts(bool shortcuts)
		{
			if(SyncInfo.Instance.IniData.Shortcuts != shortcuts)
				SyncInfo.Instance.IniData.Shortcuts = shortcuts;
		}
		public bool GetSettingsForSyncStatusDetails()
		{
			return SyncInfo.Instance.IniData.SyncStatusDetails;
		}
		public void SetSettingsForSyncStatusDetails(bool details)
		{
			if(SyncInfo.Instance.IniData.SyncStatusDetails != details)
				SyncInfo.Instance.IniData.SyncStatusDetails = details;
		}
		public bool GetSettingForFastSync()
		{
			return SyncInfo.Instance.IniData.FastSync;
		}
		public bool GetSettingForAutomaticConflictSolution()
		{
			return SyncInfo.Instance.IniData.AutomaticConflictSolution;
		}
		public bool GetSettingForAddSubfoldersAutomatically()
		{
			return SyncInfo.Instance.IniData.AddSubfoldersAutomatically;
		}
		public bool GetSettingForConfirmAddedSubfoldersAutomatically()
		{
			return SyncInfo.Instance.IniData.ConfirmAddedSubfoldersAutomatically;
		}
		public bool GetStoreAndForward()
		{
			return SyncInfo.Instance.P2PState.GetStoreAndForward();
		}
		public bool SetStoreAndForward(bool enable)
		{
			return SyncInfo.Instance.P2PState.SetStoreAndForward(enable);
		}
		public int GetNumberConnections()
		{
			return SyncInfo.Instance.P2PState.GetNumberConnections();
		}
		public bool SetNumberConnections(int num)
		{
			return SyncInfo.Instance.P2PState.SetNumberConnections(num);
		}
		public void SetSettingForHideOutlook(bool hideOutlook)
		{
			SyncInfo.Instance.IniData.HideOutlook = hideOutlook;
		}
		public bool GetSettingForHideOutlook()
		{
			return SyncInfo.Instance.IniData.HideOutlook;
		}
		public void SetSettingForDoNotRememberLicense(bool doNotremember)
		{
			SyncInfo.Instance.IniData.DoNotRememberLicense = doNotremember;
		}
		public bool GetSettingForDoNotRememberLicense()
		{
			return SyncInfo.Instance.IniData.DoNotRememberLicense;
		}
		public bool GetSettingForEnergySaveCheckEnabled()
		{
			return SyncInfo.Instance.IniData.EnergySaveCheckEnabled;
		}
		public bool GetSettingForComressDatabase()
		{
			return SyncInfo.Instance.IniData.CompressDatabaseOnNextStartup;
		}
		public bool SetSettingForCompressDatabase(bool compress)
		{
			try
			{
				if(SyncInfo.Instance.IniData.CompressDatabaseOnNextStartup != compress)
				{
					SyncInfo.Instance.IniData.CompressDatabaseOnNextStartup = compress;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		public bool SetSettingForEnergySaveCheckEnabled(bool energySaveCheckEnabled)
		{
			try
			{
				if(SyncInfo.Instance.IniData.EnergySaveCheckEnabled != energySaveCheckEnabled)
				{
					SyncInfo.Instance.IniData.EnergySaveCheckEnabled = energySaveCheckEnabled;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		public bool SetSettingForFastSync(bool fastSync)
		{
			try
			{
				if(SyncInfo.Instance.IniData.FastSync != fastSync)
				{
					SyncInfo.Instance.IniData.FastSync = fastSync;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		public bool SetSettingForAutomaticConflictSolution(bool automaticConflictSolution)
		{
			try
			{
				if(SyncInfo.Instance.IniData.AutomaticConflictSolution != automaticConflictSolution)
				{
					SyncInfo.Instance.IniData.AutomaticConflictSolution = automaticConflictSolution;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		public bool SetSettingForAddSubfoldersAutomatically(bool addSubfoldersAutomatically)
		{
			try
			{
				if(SyncInfo.Instance.IniData.AddSubfoldersAutomatically != addSubfoldersAutomatically)
				{
					SyncInfo.Instance.IniData.AddSubfoldersAutomatically = addSubfoldersAutomatically;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		public bool SetSettingForConfirmAddedSubfoldersAutomatically(bool confirmAddedSubfoldersAutomatically)
		{
			try
			{
				if(SyncInfo.Instance.IniData.ConfirmAddedSubfoldersAutomatically != confirmAddedSubfoldersAutomatically)
				{
					SyncInfo.Instance.IniData.ConfirmAddedSubfoldersAutomatically = confirmAddedSubfoldersAutomatically;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// <see cref="SetSettingForAutomaticalUpdates"/>
		/// </summary>
		/// <returns>if it is allowed to searc for updates in the internet</returns>
		public bool GetSettingForAutomaticalUpdates()
		{
			return SyncInfo.Instance.IniData.SearchForUpdate;
		}
		/// <summary>
		/// <see cref="GetSettingForAutomaticalUpdates"/>
		/// </summary>
		/// <param name="searchForUpdate">if syncura is allowed to find updates in the internet</param>
		/// <returns>true if the value changed</returns>
		public bool SetSettingForAutomaticalUpdates(bool searchForUpdate)
		{
			try
			{
				if(SyncInfo.Instance.IniData.SearchForUpdate != searchForUpdate)
				{
					SyncInfo.Instance.IniData.SearchForUpdate = searchForUpdate;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		public bool GetSettingForMessageErrors()
		{
			return SyncInfo.Instance.IniData.MessageErrors;
		}
		public bool SetSettingForMessageErrors(bool messageErrors)
		{
			try
			{
				if(SyncInfo.Instance.IniData.MessageErrors != messageErrors)
				{
					SyncInfo.Instance.IniData.MessageErrors = messageErrors;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Get the network interface settings stored in the ini-file
		/// </summary>
		/// <returns>the stored network interface settings</returns>
		public string GetNetworkInterfaceSettings()
		{
			return SyncInfo.Instance.IniData.NetworkInterfaceSettings;
		}

		/// <summary>
		/// <see cref="GetNetworkInterfaceSettings"/>
		/// </summary>
		public bool SetNetworkInterfaceSettings(string networkInterfaceSettings)
		{
			try
			{
				if (SyncInfo.Instance.IniData.NetworkInterfaceSettings != networkInterfaceSettings)
				{
					SyncInfo.Instance.IniData.NetworkInterfaceSettings = networkInterfaceSettings;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
        /// <summary>
        /// Retrieve the current setting from the ini-file, set by the GUI.
        /// </summary>
        /// <returns>value of StartWithWindows in ini-file</returns>
        public bool GetSettingForStartWithWindows()
        {
            return SyncInfo.Instance.IniData.StartWithWindows;
        }

        /// <summary>
        /// Store the current setting to the ini-file, set by the GUI.
        /// </summary>
        /// <param name="startWithWindows">value of startWithWindows</param>
        public bool SetSettingForStartWithWindows(bool startWithWindows)
        {
            try
            {
                if (SyncInfo.Instance.IniData.StartWithWindows != startWithWindows)
                {
                    SyncInfo.Instance.IniData.StartWithWindows = startWithWindows;
                    return true;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

		/// <summary>
		/// Retrieve the current setting from the ini-file, set by the GUI.
		/// </summary>
		/// <returns>value of AllowRemovableDrives in ini-file</returns>
		public bool GetSettingForAllowRemovableDrives()
		{
			return SyncInfo.Instance.IniData.AllowRemovableDrives;
		}

		/// <summary>
		/// Store the current setting to the ini-file, set by the GUI.
		/// </summary>
		/// <param name="allowRemovableDrives">value of AllowRemovableDrives</param>
		public bool SetSettingForAllowRemovableDrives(bool allowRemovableDrives)
		{
			try
			{
				if (SyncInfo.Instance.IniData.AllowRemovableDrives != allowRemovableDrives)
				{
					SyncInfo.Instance.IniData.AllowRemovableDrives = allowRemovableDrives;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Get the current setting for starting EVVOVIK Sync automatically with Windows from the service.
		/// </summary>
		/// <returns>the value of autostart e.g. the command line string or empty string</returns>
		public string GetStartWithWindows()
		{
			return syncInfo.GetStartupValue();
		}

		/// <summary>
		/// Try to set the setting for starting EVVOVIK Sync automatically with Windows from the service.
		/// </summary>
		/// <param name="autoStart">true for automatic start with Windows startup,
		/// false for starting only by hand</param>
		/// <remarks>
		/// This method writes the setting directly to the Windows Registry. It is not stored in the
		/// ini-file. This means after an installation of the EVVOVIK Sync, the setting value depends on what
		/// was selected in the installer. Same for deinstallation.
		/// </remarks>
		/// <returns>true if successful</returns>
		public bool SetStartWithWindows(bool autoStart)
		{
			// An existing autostart entry only counts as enabled when its text before the first
			// '/' starts with a double quote and names an existing file. Otherwise it is treated
			// as disabled, so asking to enable it rewrites the entry.
			try
			{
                string oldValue = syncInfo.GetStartupValue();
				// Any non-empty startup value counts as enabled at first.
				bool oldSettingEnabled = oldValue.Length > 0 ? true : false;
                if (oldSettingEnabled)
                {
                    // For example, "\"C:\\app\\x.exe\" /min" gives "\"C:\\app\\x.exe\"". Quotes
                    // are removed only for the file-exists test, and the leading quote itself is
                    // required.
                    string syncuraPath = oldValue.Split(new char[] { '/' })[0].Trim();
                    if (!File.Exists(syncuraPath.Trim(new char[] { '"' })) || syncuraPath[0] != '"')
                    {
                        oldSettingEnabled = false;
                    }
                }
				// The value is written only when the effective state differs. true means a write
				// happened, not that the result was checked.
				if (oldSettingEnabled != autoStart)
				{
					syncInfo.SetStartupValue(autoStart);
					return true;
				}
				else
					return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Get the maximum log size of syncura.log and sydera.log in KB.
		/// </summary>
		/// <returns>maximum log size in KB</returns>
		public int GetSettingForMaxLogSize()
		{
			return SyncInfo.Instance.IniData.MaxLogSize;
		}
		/// <summary>
		/// Set the maximum log size of syncura.log and sydera.log in KB.
		/// </summary>
		/// <param name="maxLogSize">new maximum log size</param>
		/// <returns>true if new value is different from existing, otherwise false.</returns>
		public bool SetSettingForMaxLogSize(int maxLogSize)
		{
			try
			{
				if (SyncInfo.Instance.IniData.MaxLogSize != maxLogSize)
				{
					SyncInfo.Instance.IniData.MaxLogSize = maxLogSize;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Set the active language description including name and language code.
		/// </summary>
		/// <param name="activeLanguage">language description</param>
		/// <returns>true if new language is different from existing, otherwise false.</returns>
		public bool SetSettingForActiveLanguage(string activeLanguage)
		{
			try
			{
				if (SyncInfo.Instance.IniData.Language != activeLanguage)
				{
					SyncInfo.Instance.IniData.Language = activeLanguage;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Set the last date time the trial screen where displayed
		/// </summary>
		/// <param name="dateTime">Date of the last trial Date</param>
		/// <returns>true if no error occurred</returns>
		public bool SetSettingsForLastDateTrialScreenDisplayed(long dateTime)
		{
			// Returns true whether or not the stored value changed. Only an exception gives false.
			try
			{
				if (SyncInfo.Instance.IniData.LastDateTrialScreenDisplayed != dateTime)
				{
					SyncInfo.Instance.IniData.LastDateTrialScreenDisplayed = dateTime;
				}
				return true;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Returns the date of the last trial screen that was displayed.
		/// </summary>
		/// <returns>Time Element</returns>
		public long GetSettingForLastDateTrialScreenDisplayed()
		{
			return SyncInfo.Instance.IniData.LastDateTrialScreenDisplayed;
		}
		/// <summary>
		/// Retrieve setting whether balloon tips are enabled. 
		/// </summary>
		/// <returns>value of BalloonTipsEnabled in ini-file</returns>
		public bool GetSettingForBalloonTipsEnabled()
		{
			return SyncInfo.Instance.IniData.BalloonTipsEnabled;
		}
		/// <summary>
		/// Store the setting to the ini-file making whether balloon tips are enabled settings affective.
		/// </summary>
		/// <param name="balloonTipsEnabled">value of balloonTipsEnabled</param>
		public bool SetSettingForBalloonTipsEnabled(bool balloonTipsEnabled)
		{
			try
			{
				if (SyncInfo.Instance.IniData.BalloonTipsEnabled != balloonTipsEnabled)
				{
					SyncInfo.Instance.IniData.BalloonTipsEnabled = balloonTipsEnabled;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Get the maximum log size in MB.
		/// </summary>
		/// <returns>maximum log size in MB</returns>
		public int GetSettingForAllLogSize()
		{
			return SyncInfo.Instance.IniData.OverAllLogSize;
		}
		/// <summary>
		/// Set the maximum log size in MB.
		/// </summary>
		/// <returns>true if new value is different from existing, otherwise false.</returns>
		public bool SetSettingForAllLogSize(int allLogSize)
		{
			try
			{
				if (SyncInfo.Instance.IniData.OverAllLogSize != allLogSize)
				{
					SyncInfo.Instance.IniData.OverAllLogSize = allLogSize;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Retrieve setting for current log level. 
		/// </summary>
		/// <returns>value of LogLevel in ini-file</returns>
		public int GetSettingForLogLevel()
		{
			return SyncInfo.Instance.IniData.SNLogLevel;
		}
		/// <summary>
		/// Store the setting to the ini-file making log level settings affective.
		/// </summary>
		/// <param name="logLevel">value of LogLevel</param>
		public bool SetSettingForLogLevel(int logLevel)
		{
			try
			{
				if (SyncInfo.Instance.IniData.SNLogLevel != logLevel)
				{
					SyncInfo.Instance.IniData.SNLogLevel = logLevel;
					SyncInfo.Instance.IniData.OSLogLevel = logLevel;
					SyncInfo.Instance.IniData.OWLogLevel = logLevel;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Pushes the current ini log settings into both live log objects, the shared info log and
		/// the GUI log. Until this runs, changed settings have no effect on logging.
		/// </summary>
		public void UpdateLogInstances()
		{
			SyncInfo.Instance.InfoLog.SetLogParams(
				SyncInfo.Instance.IniData.SNLogLevel,
				SyncInfo.Instance.IniData.MaxLogSize,
				SyncInfo.Instance.IniData.MaxFileCloneDaysArch,
				SyncInfo.Instance.IniData.OverAllLogSize);
			guiLog.SetLogParams(
				SyncInfo.Instance.IniData.SNLogLevel,
				SyncInfo.Instance.IniData.MaxLogSize,
				SyncInfo.Instance.IniData.MaxFileCloneDaysArch,
				SyncInfo.Instance.IniData.OverAllLogSize);
		}

		/// <summary>
		/// Get details about the current p2p server connection.
		/// Peridodic refresh in servicesection
		/// </summary>
		/// <returns>translated current server connection metod</returns>
		public string GetCurrConnTypeAsString()
		{
			CurrentConnectionType currType = SyncInfo.Instance.P2PState.GetCurrentServerConnType();
			string result = String.Empty;
			if(!SyncInfo.Instance.P2PState.IsConnected)
				result  = lang.TransMsg(LanguageKeys.CurrServerConnNone);
			else
			{
				switch (currType)
				{
					case CurrentConnectionType.DirectConnection:
						result = lang.TransMsg(LanguageKeys.CurrServerConnDirect);
						break;
					case CurrentConnectionType.Proxy:
						// The back end reports one type for both proxy kinds. The ini ManualProxy
						// flag decides which label is shown.
						if (GetManualProxy)
							result = lang.TransMsg(LanguageKeys.CurrServerConnManualProxy);
						else
							result = lang.TransMsg(LanguageKeys.CurrServerConnAutoProxy);
						break;
					default:
						result = lang.TransMsg(LanguageKeys.CurrServerConnNone);
						break;
				}
			}
			return result;
		}
		/// <summary>
		/// Get current connection type. 
		/// Peridodic refresh in servicesection
		/// </summary>
		/// <returns>
		/// CurrentConnectionType.DirectConnection,
		/// CurrentConnectionType.Proxy,
		/// CurrentConnectionType.NoConnection,
		/// </returns>
		public BELDADEX.CurrentConnectionType GetCurrSvrConnType()
		{
			CurrentConnectionType currType = SyncInfo.Instance.P2PState.GetCurrentServerConnType();
			if(!SyncInfo.Instance.P2PState.IsConnected)
				currType = CurrentConnectionType.NoConnection;
			else
			{
				switch (currType)
				{
					case CurrentConnectionType.DirectConnection:
						currType = CurrentConnectionType.DirectConnection;
						break;
					case CurrentConnectionType.Proxy:
						currType = CurrentConnectionType.Proxy;
						break;
					default:
						currType = CurrentConnectionType.NoConnection;
						break;
				}
			}
			return currType;
		}
		/// <summary>
		/// Retrieve setting for AutomaticLoadControlEnabled. 
		/// </summary>
		/// <returns>value of AutomaticLoadControlEnabled in ini-file</returns>
		public bool GetAutomaticLoadControl
		{
			get
			{
				return SyncInfo.Instance.IniData.AutomaticLoadControlEnabled;
			}
		}
		/// <summary>
		/// Store the setting to the ini-file
		/// </summary>
		/// <param name="enabled">value of AutomaticLoadControlEnabled</param>
		public bool SetAutomaticLoadControl(bool enabled)
		{
			try
			{
				if (SyncInfo.Instance.IniData.AutomaticLoadControlEnabled != enabled)
				{
					SyncInfo.Instance.IniData.AutomaticLoadControlEnabled = enabled;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Retrieve setting whether automatic load control is shown. 
		/// </summary>
		/// <returns>value of ShowAutomaticLoadControl in ini-file</returns>
		public bool GetShowAutomaticLoadControl
		{
			get
			{
				return SyncInfo.Instance.IniData.ShowAutomaticLoadControl;
			}
		}
		/// <summary>
		/// Store the setting to the ini-file
		/// </summary>
		/// <param name="enabled">value of ShowAutomaticLoadControl</param>
		public bool SetShowAutomaticLoadControl(bool enabled)
		{
			try
			{
				if (SyncInfo.Instance.IniData.ShowAutomaticLoadControl != enabled)
				{
					SyncInfo.Instance.IniData.ShowAutomaticLoadControl = enabled;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Get monitoring setting enabled.
		/// </summary>
		/// <returns>ini file value</returns>
		public bool GetDiskQuotaEnabled()
		{
			return SyncInfo.Instance.IniData.DiskQuotaMonitoringEnabled;
		}
		/// <summary>
		/// Set monitoring setting enabled.
		/// </summary>
		/// <param name="enabled"></param>
		/// <returns></returns>
		public bool SetDiskQuotaEnabled(bool enabled)
		{
			try
			{
				if (SyncInfo.Instance.IniData.DiskQuotaMonitoringEnabled != enabled)
				{
					SyncInfo.Instance.IniData.DiskQuotaMonitoringEnabled = enabled;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Get quota settings warning type.
		/// </summary>
		/// <returns>% or MB</returns>
		public int GetDiskQuotaWarngingType()
		{
			return SyncInfo.Instance.IniData.DiskQuotaWarningType;
		}
		/// <summary>
		/// Set quota settings warning type.
		/// </summary>
		/// <param name="quotaType"></param>
		/// <returns></returns>
		public bool SetDiskQuotaWarningType(int quotaType)
		{
			try
			{
				if (SyncInfo.Instance.IniData.DiskQuotaWarningType != quotaType)
				{
					SyncInfo.Instance.IniData.DiskQuotaWarningType = quotaType;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Get quota settings size.
		/// </summary>
		/// <returns></returns>
		public int GetDiskQuotaMonitoringSize()
		{
			return SyncInfo.Instance.IniData.DiskQuotaMonitoringSize;
		}
/// <summary>
/// Set quota settings size.
/// </summary>
/// <param name="quotaSize"></param>
/// <returns></returns>
		public bool SetDiskQuotaMonitoringSize(int quotaSize)
		{
			try
			{
				if (SyncInfo.Instance.IniData.DiskQuotaMonitoringSize != quotaSize)
				{
					SyncInfo.Instance.IniData.DiskQuotaMonitoringSize = quotaSize;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// Request the over disk quota exceeded action of the network with this teamID. DMD170371_0000
		/// </summary>
		/// <param name="teamID"></param>
		/// <returns>The action type to user selected during the team configuration or default is inform user per team</returns>
		public QuotaSizeLimitExceededAction GetOverSizeLimitAction(ulong teamID)
		{
			return SyncInfo.Instance.GetExistingNetworkQuotaSizeExceededAction(teamID);
		}
		public bool GetAutoProxyFound
		{
			get
			{
				return SyncInfo.Instance.IniData.AutoProxyFound;
			}
		}
		public bool SetAutoProxyFound(bool found)
		{
			try
			{
				if(SyncInfo.Instance.IniData.AutoProxyFound != found)
				{
					SyncInfo.Instance.IniData.AutoProxyFound = found;	
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}		
		}				
		public bool GetAutomaticProxy
		{
			get
			{
				return SyncInfo.Instance.IniData.AutomaticProxy;
			}
		}
		public bool SetAutomaticProxy(bool enabled)
		{
			try
			{
				if(SyncInfo.Instance.IniData.AutomaticProxy != enabled)
				{
					SyncInfo.Instance.IniData.AutomaticProxy = enabled;	
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}		
		}			
		public string  GetAutomaticProxyServerAddress
		{
			get
			{
				return SyncInfo.Instance.IniData.AutomaticProxyAddress;
			}
		}
		public bool SetAutomaticProxyServerAddress(string address)
		{
			// Unlike the other setters, true is returned both when the address changed and when it
			// was already equal. false means only that an exception occurred.
			try
			{
				if (SyncInfo.Instance.IniData.AutomaticProxyAddress != address)
				{
					SyncInfo.Instance.IniData.AutomaticProxyAddress = address;	
				}
				return true;
			}
			catch
			{
				return false;
			}		
		}			
		public int GetAutomaticProxyServerPort
		{
			get
			{
				return SyncInfo.Instance.IniData.AutomaticProxyPort;
			}
		}
		public bool SetAutomaticProxyServerPort(int proxyPort)
		{
			try
			{
				if(SyncInfo.Instance.IniData.AutomaticProxyPort != proxyPort)
				{
					SyncInfo.Instance.IniData.AutomaticProxyPort = proxyPort;	
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}		
		}
		
		public string GetAutomaticProxyServerType
		{
			get
			{
				return SyncInfo.Instance.IniData.AutomaticProxyType;
			}
		}
		public bool SetAutomaticProxyServerType(string type)
		{
			try
			{
				if(SyncInfo.Instance.IniData.AutomaticProxyType != type)
				{
					SyncInfo.Instance.IniData.AutomaticProxyType = type;	
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}		
		}			
		public bool GetManualProxy
		{
			get
			{
				return SyncInfo.Instance.IniData.ManualProxy;
			}
		}
		public bool SetManualProxy(bool enabled)
		{
			try
			{
				if(SyncInfo.Instance.IniData.ManualProxy != enabled)
				{
					SyncInfo.Instance.IniData.ManualProxy = enabled;	
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}		
		}					
		public string  GetManualProxyServerAddress
		{
			get
			{
				return SyncInfo.Instance.IniData.ManualProxyAddress;
			}
		}
		public bool SetManualProxyServerAddress(string address)
		{
			try
			{
				if (SyncInfo.Instance.IniData.ManualProxyAddress != address)
				{
					SyncInfo.Instance.IniData.ManualProxyAddress = address;	
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}		
		}			
		public int GetManualProxyServerPort
		{
			get
			{
				return SyncInfo.Instance.IniData.ManualProxyPort;
			}
		}
		public bool SetManualProxyServerPort(int port)
		{
			try
			{
				if(SyncInfo.Instance.IniData.ManualProxyPort != port)
				{
					SyncInfo.Instance.IniData.ManualProxyPort = port;	
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}		
		}			
		public string GetManualProxyServerType
		{
			get
			{
				return SyncInfo.Instance.IniData.ManualProxyType;
			}
		}
		public bool SetManualProxyServerType(string type)
		{
			try
			{
				if(SyncInfo.Instance.IniData.ManualProxyType != type)
				{
					SyncInfo.Instance.IniData.ManualProxyType = type;	
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}		
		}	
		public bool GetProxyForced()
		{
			return SyncInfo.Instance.P2PState.GetProxyServerForced();
		}
		public bool SetProxyForced(bool forced)
		{
			return SyncInfo.Instance.P2PState.SetProxyServerForced(forced);
		}
		public bool GetProxyEnabled()
		{
			return SyncInfo.Instance.P2PState.GetProxyEnabled();
		}
		public bool SetProxyEnabled(bool enabled)
		{
			return SyncInfo.Instance.P2PState.SetProxyEnabled(enabled);
		}
		public string GetProxyServerAddress()
		{
			return SyncInfo.Instance.P2PState.GetProxySvrAddress();
		}
		public bool SetProxyServerAddress(string proxyAddress)
		{
			return SyncInfo.Instance.P2PState.SetProxySvrAddress(proxyAddress);
		}
		public int GetProxyServerPort()
		{
			return SyncInfo.Instance.P2PState.GetProxySvrPort();
		}
		public bool SetProxyServerPort(int proxyPort)
		{
			return SyncInfo.Instance.P2PState.SetProxySvrPort(proxyPort);
		}
		public string GetProxyServerType()
		{
			return SyncInfo.Instance.P2PState.GetProxyType();
		}
		public bool SetProxyServerType(string proxyType)
		{
			return SyncInfo.Instance.P2PState.SetProxyType(proxyType);
		}
		public string GetLastKnownSyncFolderPath 
		{
			get
			{
				return SyncInfo.Instance.IniData.KnownFilePath;
			}
		}
		public bool SetLastKnownSyncFolderPath(string path)
		{
			try
			{
				if(SyncInfo.Instance.IniData.KnownFilePath != path)
				{
					SyncInfo.Instance.IniData.KnownFilePath = path;
					return true;
				}
				return false;
			}
			catch
			{
				return false;
			}	
		}
		/// <summary>
		/// stop synchronization by means of putting the sn-mutex BT is waiting for
		/// </summary>
		/// <remarks>
		/// shall be used as few as possible and always completed by the opposite method
		/// sleeping is preferred in any given context
		/// </remarks>
		/// <see cref="BELLEBEX.SyncEngine.StopSyncRun"/>
		public void StopSyncing()
		{
			syncInfo.InfoLog.WriteTrace("StopSyncing called", false);
			if (this.syncEngine.StopSyncRun())
			{
				if (syncInfo.CloseRequested)
				{
					guiLog.Write("GUI shall be terminated - exiting", true);
					// Exits with UserStopGuiRequest. No code after StopSyncing in the calling
					// method runs in this case.
					Environment.Exit((int)BELDADEX.ErrorIO.ID.UserStopGuiRequest);
				}
			}
		}
		/// <summary>
		/// restart synchronization by putting the interface item into non signaled
		/// </summary>
		/// <remarks>
		/// shall always be human call to ensure that the peer does not "turn to sleep"
		/// </remarks>
		/// <see cref="BELLEBEX.SyncEngine.ContinueSyncRun"/>
		public void StartSyncing()
		{
			syncInfo.InfoLog.WriteTrace("StartSyncing called", false);
			this.syncEngine.ContinueSyncRun();
		}
		/// <summary>
		/// Use SyncInfo's ShowError method for displaying an error and storing it properly.
		/// This method is only used in the C++ code.
		/// </summary>
		/// <param name="ex">the exception</param>
		public void ShowError(Exception ex)
		{
			syncInfo.ShowError(ex);
		}

		/// <summary>
		/// Mark the network with this networkID as read
		/// </summary>
		/// <param name="networkID">the id the network that must be marked as read</param>
		/// <returns>if marking as read was successful</returns>
		public bool MarkRead(string networkID)
		{
			// An unknown ID gives a null network and a NullReferenceException to the caller.
			SyncInfo sync = syncInfo;
			FSNetwork fsn = sync.GetFSNetworkByID(networkID);
			return fsn.MarkRead ();
		}

		/// <summary>
		/// Mark the network with this networkID as unread
		/// </summary>
		/// <param name="networkID">the id the network that must be marked as unread</param>
		/// <returns>if marking as unread was successful</returns>
		public bool MarkUnread(string networkID)
		{
			SyncInfo sync = syncInfo;
			FSNetwork fsn = sync.GetFSNetworkByID(networkID);
			return fsn.MarkUnread ();
		}

		/// <summary>
		/// Check whether a newer version is available
		/// </summary>
		/// <seealso cref="SyncInfo.CheckForUpdate"/> 
		public string CheckForUpdate(Version curVersion, out string messageToDisplay, out Hashtable msgToDisplay, out Version updateVersion)
		{
			return syncInfo.CheckForUpdate(curVersion, out messageToDisplay, out msgToDisplay, out updateVersion);
		}

		/// <summary>
		/// Request close of the GUI's event loop.
		/// </summary>
		public void RequestClose()
		{
			syncInfo.CloseRequested = true;
		}
       
        /// <summary>
        /// Tear down the GUI
        /// </summary>
		public void Closed()
        {
            syncInfo.Closed();
        }

		/// <summary>
		/// react to an outside request for cleanup
		/// </summary>
		public void RequestClean()
		{
			syncEngine.CleanOrphanedResponses();
			syncEngine.TidyUpRequests();
			syncEngine.CleanNotifications();
			syncEngine.CleanLegitimations();
		}
		/// <summary>
		/// Menue item mini monitor selected
		/// </summary>
		public void RequestMiniMonitor()
		{
			syncEngine.RequestMiniMonitor();
		}
		/// <summary>
		/// for debugging only: displays a list of the timers in a MessageBox and a trace
		/// </summary>
		public void ShowTimerDebug()
		{
			syncEngine.ShowTimerDebug();
		}


		/// <summary>
		/// saves the first page of the wizard stores static information about the peer and the account
		/// </summary>
		/// <param name="expertMode">whether expert mode is activated</param>
		/// <param name="useIntegrated">
		/// whether security of the Windows Domain or the SNDB's imlementation is used
		/// </param>
		/// <param name="newUser">whether the user is new</param>
		/// <param name="partnerName">the user name</param>
		/// <param name="password">users password</param>
		/// <param name="emailAddress">users mail addess specified for new users, for old users fetches the existing address</param>
		/// <param name="errorNumber">in the case of error this will hold the information for display</param>
		public bool SavePeerInfo(bool expertMode, bool useIntegrated, bool newUser, string partnerName,
			string password, string emailAddress, out ErrorIO.ID errorNumber)
		{
			// The own user name is updated only when saving succeeded.
			bool ret = syncInfo.SavePeerInfo(expertMode, useIntegrated, newUser, partnerName,
				password, emailAddress, out errorNumber);
			if (ret)
				ownUserName = partnerName;
			return ret;
		}
		/// <summary>
		/// provides a hastable of parameters that are usually feed from the backend. The information is required to presented
		/// a message box to the user and par for the non existing delegate implementation
		/// </summary>
		/// <returns></returns>
		public System.Collections.Hashtable GetStatistics()
		{
			return DatabaseIO.GetStatistics();
		}
		/// <summary>
		/// store the fact that the snUpdate about the update was already shown. so it is not repeated next time.
		/// </summary>
		public void StoreUpdateMessageShown(Version updateVersion)
		{
			DatabaseIO.StoreUpdateMessageShown(updateVersion);
		}
		/// <summary>
		///  store thae fact that the user message has been read
		/// </summary>
		/// <param name="message">message that was read</param>
		public void StoreUserMessage(System.Collections.Hashtable message)
		{
			DatabaseIO.StoreUserMessage(message);
		}
		/// <summary>
		/// query whether the debug menu should be visible
		/// </summary>
		/// <returns>if debug menu shall be shown</returns>
		public bool IsDebugVisible()
		{
			// The debug menu appears only at the two debug log levels.
			if (guiLog.curLogLevel == BELVITOR.LogIO.LOGLEVELS.TRACE ||
				guiLog.curLogLevel == BELVITOR.LogIO.LOGLEVELS.TRACECLONE)
				return true;
			else
				return false;
		}
		/// <summary>
		/// provide a new user nofification in the GUI's cache while updating the list
		/// </summary>
		/// <param name="un">the user notification in form of a Usernotification class inctance</param>
		public void AddUserNotificationToCache(UserNotification un)
		{
			syncInfo.GUICache.AddUserNotificationToGUICache(un);
		}
		/// <summary>
		/// shows the current release notes in the default browser.
		/// </summary>
		public void ShowChangeLog()
		{
			MiscIO.LaunchTrackingUrl(this.Language, LanguageKeys.ChangeLogUrlPart, UserActionSource.SourceEnum.ChangeLog, false, string.Empty);
		}
		/// <summary>
		/// route the remove network call into the sync info. menu entity in the FS/OL network overview menu
		/// </summary>
		/// <param name="networkID">the network that shall be removed</param>
		/// <param name="silent">whether other peers are not informed about removing this network</param>
		public bool RemoveNetwork(string networkID, bool silent)
		{
			bool ret = true;
			snMutexGuiSleepON = true;
			try
			{
				ret = SyncInfo.Instance.RemoveNetwork(networkID, silent);
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error removing networkID=" + networkID + ": " + ex.ToString(), true);
			}
			snMutexGuiSleepON = false;
			return ret;
		}
		/// <summary>
		/// route the remove peer from server call into the p2p state
		/// </summary>
		/// <param name="peerUniqueID">peer's unique device ID</param>
		/// <returns>result of removing the peer from the server</returns>
		public bool RemovePeerFromServer(UInt64 peerUniqueID)
		{
			bool ret = true;
            StopSyncing();
			try
			{
				ret = SyncInfo.Instance.P2PState.RemovePeerFromServer(peerUniqueID);
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error removing peerIds: " + ex.ToString(), true);
			}
            StartSyncing();
			return ret;
		}
		public void TidyUpAccount()
		{
			syncInfo.P2PProcessor_LocalPeerDeleted();
		}
		/// <summary>
		/// return the conflict data as an xml structure. the structure is formatted as the 
		/// outlook contact with the exception that all email addresses are added
		/// each is preceeded by the path to the property's value e.g. physicalDeliveryOfficeName.
		/// </summary>
		/// <returns>the conflict data in form of an xml</returns>
		public string GetOLConflictData()
		{
			string ConflictData = string.Empty;
            StopSyncing();
			try
			{
				ConflictData = syncEngine.GetOLConflictData();
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error while retriving Outlook Conflict Data: " + ex.ToString(), true);
			}
            StartSyncing();
            return ConflictData;
		}

		/// <summary>
		/// allows the user to collapse the olc
		/// </summary>
		/// <param name="selected">the value chosen by the user</param>
		/// <returns>true whether ok, false whether something went wrong</returns>
		public bool UserSolvedOLConflict(int selected)
		{
			bool ret = true;
            StopSyncing();
			try
			{
				ret = syncEngine.UserSolvedOLConflict(selected);
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error while solving Outlook conflict: " + ex.ToString(), true);
			}
            StartSyncing();
			return ret;
		}

		/// <summary>
		/// react to GUI closes conflict message event
		/// </summary>
		public void OLConflictMessageClosed()
		{
			syncEngine.OLConflictMessageClosed();
		}

		/// <summary>
		/// Declines the network invitation for the given network.
		/// </summary>
		/// <param name="networkID">the network of the invitation</param>
		public void DeclineInvitation(string networkID)
		{
			// The result of the decline is not passed back to the caller.
			bool refused = syncInfo.DeclineInvitation(networkID);
		}

		public void InvitationFileClicked()
		{
			syncInfo.InvitationFileClicked();
		}

		public void SntProtocolLinkClicked(string link)
		{
			syncInfo.SntProtocolLinkClicked(link);
		}

		public void SetServerInDatabase(string server, string port)
		{
			DatabaseIO.SetServerInDatabase(syncInfo.IniData.ConfigPath + Defs.c_sDatabaseName, server, port, this.guiLog);
		}

		public string GetServerFromDatabase()
		{
			return DatabaseIO.GetServerFromDatabase(syncInfo.IniData.ConfigPath + Defs.c_sDatabaseName, this.guiLog);
		}

		/// <summary>
		/// Instantiate a ScriptProcessor object and run the the specified installation script.
		/// </summary>
		/// <param name="path">The file to hand to the ScriptProcessor object</param>
		/// <param name="displayGUI">Whether the ScriptProcessor displays its status</param>
		public void StartScriptProcessor(string path, bool displayGUI)
		{
			ScriptProcessor scriptProcessor = new ScriptProcessor(path, this);
			WriteTrace("Starting the ScriptProcessor", false);
			scriptProcessor.Start(displayGUI);
			WriteTrace("ScriptProcessor finished", false);
		}

		/// <summary>
		/// combine the parameter and build a string of it.
		/// </summary>
		/// <param name="param"></param>
		/// <returns></returns>
		public string BuildInterProcessMessage (IntPtr param)
		{
			return buildString.BuildStr(param);
		}
		BuildString buildString = new BuildString();
		#region file sharing stuff
		public void SolveFSConflict(string conflictID)
		{
			syncEngine.FSConflicts.SolveConflict(conflictID);
		}
		public void DeleteFSConflict(string conflictID)
		{
			syncEngine.FSConflicts.ConflictDeleted(conflictID);
		}
		public string GetFSConflictDescription(string conflictID)
		{
			return conflictID;
		}
		public string GetAllFSConflictData()
		{
			return syncEngine.FSConflicts.DumpConflictsState();
		}
		public string GetFSConflictData(string conflictID)
		{
			return syncEngine.FSConflicts.GetConflictData(conflictID);
		}
		/// <summary>
		/// The user's choice in the conflict dialog: useBackup (keep the current version) gives the local copy the
		/// generated name, else the current version gets it.
		/// </summary>
		public void UserSolvedFSConflict(string conflictID, bool useBackup)
		{
			syncEngine.FSConflicts.UserSolvedConflictUpdate(conflictID, useBackup ? 1 : 2);
		}
		#endregion
		/// <summary>
		/// When called, this method requests that the sync engine performs a rescan on the network specified
		/// </summary>
		/// <param name="networkID"></param>
		public void RescanNetwork(string networkID) 
		{
            StopSyncing();
			try
			{
                SyncInfo.Instance.RescanNetwork(networkID, true);
            }
			catch (Exception ex) 
			{
			    guiLog.Write("Error while rescanning network: " + ex.ToString(), true);
			}
            StartSyncing();
			return;
		}
		/// <summary>
		/// request the SN Service to display the dialog of the diagnostics. 
		/// this manuall request is not limited to occasionally occurences.
		/// the only limitation is that a previously await procedure is not completed. 
		/// </summary>
		public void RequestDiagnosticsDialog()
		{
			// Always passed as a manual request, which the summary says is not limited to the
			// occasional automatic timing.
			bool manualCall = true;
			syncEngine.RequestDiagnosticsDialog(manualCall);
		}
		
		public System.Collections.Generic.List<OutlookFolderInfo> GetAllOLContactFolders(string profile)
		{
			return syncInfo.GetAllOLContactFolders(profile);
		}
		
		public System.Collections.Generic.List<OutlookContactInfo> GetAllOLContacts(string profile, OutlookFolderInfo olFolderInfo)
		{
			return syncInfo.GetAllOLContacts(profile, olFolderInfo);
		}
		
		public XmlElement GetOLProfiles()
		{
			return SyncInfo.Instance.GetOLProfiles();
		}
		public XmlElement GetOLProfileStores(string profileName)
		{
			return SyncInfo.Instance.GetOLProfileStores(profileName);
		}
		public XmlElement GetOLStoreFolders(TagStoreInfo info)
		{
			return SyncInfo.Instance.GetOLStoreFolders(info.strProfile, info.strID);
		}
		public ArrayList GetKnownUsersNames()
		{
			return SyncInfo.Instance.GetKnownUsersNames();
		}
		public ArrayList GetKnownUsers()
		{
			return SyncInfo.Instance.GetKnownUsers();
		}
		public ArrayList GetKnownUserEmails()
		{
			return SyncInfo.Instance.GetKnownUsers();
		}
		/// <summary>
		/// A store already marked logged-in is not logged into again. A successful logon sets the
		/// flag on the passed object, so later calls skip the back end.
		/// </summary>
		public  bool LogonToStore(TagStoreInfo info)
		{
			if(info.bLoggedIn)
				return true;
			else if (SyncInfo.Instance.LogonToStore(info.strProfile, info.strID, info.strPassword))
			{
				info.bLoggedIn = true;
				return true;
			}
			else
				return false;
		}
		
		public bool IsOLFolderSynchronized(string folderMapiID)
		{
			return SyncInfo.Instance.IsOLFolderSynchronized(folderMapiID);
		}
		public void UpdateSyncActivityList(System.Windows.Forms.ListView lv, System.Windows.Forms.ImageList il)
		{
			SyncInfo.Instance.UpdateSyncActivityList(lv, il);
		}
		public long GetStoredFileSize()
		{
			return SyncInfo.Instance.GetStoredFileSize();
		}
		public Hashtable GetOLTransferStatus()
		{
			return SyncInfo.Instance.GetOLTransferStatus();
		}
		public Hashtable GetFSTransferStatus()
		{
			return SyncInfo.Instance.GetFSTransferStatus();
		}
		public long GetUploadSpeed()
		{
			return SyncInfo.Instance.GetUploadSpeed();
		}
		public long GetDownloadSpeed()
		{
			return SyncInfo.Instance.GetDownloadSpeed();
		}
		/// <summary>
		/// get the message for displaying the tool tip on tray icon
		/// </summary>
		/// <returns>string representing the tool tip message</returns>
		public string GetToolTipMessage()
		{
			try
			{
				// get hashtable with the transfer status of the Outlook networks, one sub table per queue
				// (SyncInfo names them after their direction: ToServer, FromServer, FromPeer)
				Hashtable olTransferStatus = Instance.GetOLTransferStatus();
				Hashtable olUpload = (Hashtable)olTransferStatus["ToServer"];
				Hashtable olDownload = (Hashtable)olTransferStatus["FromServer"];
				Hashtable olPending = (Hashtable)olTransferStatus["FromPeer"];

				// get hashtable with the transfer status of the file sharing networks, one sub table per queue
				Hashtable fsTransferStatus = Instance.GetFSTransferStatus();
				Hashtable fsUpload = (Hashtable)fsTransferStatus["ToServer"];
				Hashtable fsDownload = (Hashtable)fsTransferStatus["FromServer"];
				Hashtable fsPending = (Hashtable)fsTransferStatus["FromPeer"];

				// sum up the totals of all queues per network type
				long outlookFiles = (long)olUpload[Defs.c_sKLangTotalStatus]
					+ (long)olDownload[Defs.c_sKLangTotalStatus]
					+ (long)olPending[Defs.c_sKLangTotalStatus];
				long fileSharingFiles = (long)fsUpload[Defs.c_sKLangTotalStatus]
					+ (long)fsDownload[Defs.c_sKLangTotalStatus]
					+ (long)fsPending[Defs.c_sKLangTotalStatus];

				// add the number of Outlook and file sharing files to msgStringText
				string msgStringText = Defs.c_sNewLine + Language.TransMsg(LanguageKeys.uploadQueue) + Defs.c_sDLMsgInformation + Language.TransMsg(LanguageKeys.Outlook) + Defs.c_sColonNewLine + outlookFiles.ToString();
				msgStringText = msgStringText + Defs.c_sNewLine + Language.TransMsg(LanguageKeys.uploadQueue) + Defs.c_sDLMsgInformation + Language.TransMsg(LanguageKeys.Filesharing) + Defs.c_sColonNewLine + fileSharingFiles.ToString();

				return msgStringText;
			}
			catch (Exception ex)
			{
				WriteLog(Defs.c_sError + ex.ToString(), true);
				return string.Empty;
			}
		}
		public bool AbortedByUser
		{
			get
			{
				return SyncInfo.Instance.AbortedByUser;
			}
			set
			{
				SyncInfo.Instance.AbortedByUser = value;
			}
		}
		public bool UninvitedDuringImport
		{
			get
			{
				return SyncInfo.Instance.UninvitedDuringImport;
			}
			set
			{
				SyncInfo.Instance.UninvitedDuringImport = value;
			}
		}

		public string InitOLIntegratedNetwork(string name, string profile, string store, string folders)
		{
			return SyncInfo.Instance.InitOLIntegratedNetwork(name, profile, store, folders);
		}
		public bool ExpandOLIntegratedNetwork(string networkID, string folders)
		{
			bool ret = true;
            StopSyncing();
			snMutexGuiSleepON = true;
			try
			{
				ret = SyncInfo.Instance.ExpandOLIntegratedNetwork(networkID, folders);
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error expanding the OL network" + ex.ToString(), true);
                StartSyncing();
				snMutexGuiSleepON = false;
			}
			if (!ret)
			{
				guiLog.Write("Error expanding the OL network - refreshing the backend failed", true);
                StartSyncing();
				snMutexGuiSleepON = false;
			}
			return ret;
		}
		/// <summary>
		/// The pattern for the network changes below is: stop syncing, raise the sleep flag, call
		/// the back end, then lower the flag and restart syncing. The exception is caught so the
		/// flag reset and restart always run. On an exception an empty string is returned.
		/// </summary>
		public string CreateFSNetwork(string name, bool createDefaultFolder, bool useExistingFolder, string folderPath, long quotaSize, long currentSize, int quotaWarning, QuotaSizeLimitExceededAction quotaSizeLimitExceededAction)
		{
			string ret = string.Empty;
			StopSyncing();
			snMutexGuiSleepON = true;
			try
			{
				ret = SyncInfo.Instance.CreateFSNetwork(name, createDefaultFolder, useExistingFolder, folderPath, quotaSize, currentSize, quotaWarning, quotaSizeLimitExceededAction);
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error creating the new FS network" + ex.ToString(), true);
			}
			snMutexGuiSleepON = false;
			StartSyncing();
			return ret;
		}
		/// <summary>
		/// Same stop, flag, call, reset, restart order as CreateFSNetwork. An empty string is
		/// returned if the join throws.
		/// </summary>
		public string JoinIntegratedNetwork(string networkID, string path, bool defaultFolder, bool existingFolder)
		{
			string ret = string.Empty;
            StopSyncing();
			snMutexGuiSleepON = true;
			try
			{
				ret = SyncInfo.Instance.JoinIntegratedNetwork(networkID, path, defaultFolder, existingFolder);
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error joining the new FS network" + ex.ToString(), true);
			}
			snMutexGuiSleepON = false;
			StartSyncing();
			return ret;
		}

		/// <summary>
		/// ret starts as true, so an exception thrown by the join is logged and reported to the
		/// caller as success.
		/// </summary>
		public bool JoinOLIntegratedNetwork(string networkID, string profileName, string storeInfo, bool importIntoExisting, System.Windows.Forms.Form ownerForm)
		{
			bool ret = true;
            StopSyncing();
			snMutexGuiSleepON = true;
			try
			{
				ret = SyncInfo.Instance.JoinOLIntegratedNetwork(networkID, profileName, storeInfo, importIntoExisting, ownerForm);
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error joining the new OL network" + ex.ToString(), true);
			}
			snMutexGuiSleepON = false;
			StartSyncing();
			return ret;
		}

		/// <summary>
		/// Syncs the current state of the quota settings to the GUI's cache and writes the corresponding
		/// ini value. If the network is in state partially synchonized create and share the new quota policies to
		/// the joined peers.
		/// </summary>
		/// <param name="oCurNetwork">The GUI's cache of that network</param>
		/// <returns></returns>
		public bool UpdateFSNetworkQuota(GuiCacheNetwork oCurNetwork)
		{
            StopSyncing();
			snMutexGuiSleepON = true;
			bool ret = true;
			try
			{
				FSNetwork oNetwork = SyncInfo.Instance.GetFSNetworkByID(oCurNetwork.ID);
				// Team custom data is written only when UpdateQuotaSettings reports that it
				// applied the values. Otherwise the method returns false without writing.
				if(FSNetwork.UpdateQuotaSettings(oNetwork, oCurNetwork))
                    oNetwork.WriteTeamCustomData();
                else
                    ret = false;
			}
			catch
			{
				ret = false;
			}
			snMutexGuiSleepON = false;
			StartSyncing();
			return ret;
		}

		/// <summary>
		/// ret starts as true, so an import that throws is reported as success after it is logged.
		/// </summary>
		public bool ImportAdditionalFolders(String composedID, System.Windows.Forms.Form ownerForm)
		{
			bool ret = true;
            StopSyncing();
			snMutexGuiSleepON = true;
			try
			{
				ret = SyncInfo.Instance.ImportAdditionalFolders(composedID, ownerForm);
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error importing more OL folders" + ex.ToString(), true);
			}
			snMutexGuiSleepON = false;
			StartSyncing();
			return ret;
		}
		/// <summary>
		/// get a flag if an Outlook Network id that exists, by supplying its composedId
		/// </summary>
		/// <param name="networkName">
		/// the networks composed id</param>
		/// <returns>
		/// true or false depending on if the network exists
		/// </returns>
		public bool OLNetworkExists(string networkName)
		{
			return syncInfo.OLNetworkExists(networkName);
		}
		/// <summary>
		/// Request the OLNetwork object for this name
		/// </summary>
		/// <param name="networkName">the networks composed id</param>
		/// <returns></returns>
		public BELLEBEX.OLNetwork GetOLNetworkByName(string networkName)
		{
			return syncInfo.GetOLNetworkByName(networkName);
		}
		/// <summary>
		/// Request the FSNetwork object for this name
		/// </summary>
		/// <param name="networkName">the networks composed id</param>
		/// <returns></returns>
		public BELLEBEX.FSNetwork GetFSNetworkByName(string networkName)
		{
			return syncInfo.GetFSNetworkByName(networkName);
		}
		/// <summary>
		/// returns the list of currently offline network peers for balloon
		/// </summary>
		/// <returns>arraylist of strings, one per peer, containing name (user), e-mail</returns>
		public System.Collections.ArrayList GetOfflinePeers(string networkId)
		{
			System.Collections.ArrayList offlinePeers = new System.Collections.ArrayList();

			// search the file sharing networks
			BELLEBEX.FSNetwork fsNetwk = syncInfo.GetFSNetworkByID(networkId);

		    if (fsNetwk != null)
			{

				foreach (BELLEBEX.SNNetworkPeer peer in fsNetwk.Peers)
				{
					// Needs syncInfo.ThisPeer to be set. With a null ThisPeer this comparison
					// throws.
					if (peer.PeerID != syncInfo.ThisPeer.PeerID &&
							peer.OnlineState == false)
					{
						offlinePeers.Add(peer.PeerName + Defs.c_sDLMsgInformation + 
							peer.UserEmail + Defs.c_sSqm4 );
					}
				}
			}
			else
			{
				// search the outlook networks 
				OLNetwork olNetwk = syncInfo.GetOLNetworkByID(networkId);

				if (olNetwk != null)
				{

					foreach (BELLEBEX.SNNetworkPeer peer in olNetwk.Peers)
					{
						if (peer.PeerID != syncInfo.ThisPeer.PeerID &&
							peer.OnlineState == false)
						{
							offlinePeers.Add(peer.PeerName + Defs.c_sDLMsgInformation +
								peer.UserEmail + Defs.c_sSqm4 );
						}
					}
				}
			}
			
			return offlinePeers;
		}
		/// <summary>
		/// True as soon as one peer other than the own peer is online. An unknown network ID gives
		/// false. The FS lookup comes before the OL lookup, as in GetOfflinePeers.
		/// </summary>
		public bool IsAnyoneOnline(string networkId)
		{
			bool oneonline = false;

			// search the file sharing networks
			BELLEBEX.FSNetwork fsNetwk = syncInfo.GetFSNetworkByID(networkId);

			if (fsNetwk != null)
			{

				foreach (BELLEBEX.SNNetworkPeer peer in fsNetwk.Peers)
				{
					if (peer.PeerID != syncInfo.ThisPeer.PeerID && peer.OnlineState == true)
					{
						oneonline = true;
						break;
					}
				}
			}
			else
			{
				// search the outlook networks 
				OLNetwork olNetwk = syncInfo.GetOLNetworkByID(networkId);

				if (olNetwk != null)
				{
					foreach (BELLEBEX.SNNetworkPeer peer in olNetwk.Peers)
					{
						if (peer.PeerID != syncInfo.ThisPeer.PeerID && peer.OnlineState == true)
						{
							oneonline = true;
							break;
						}
					}
				}
			}

			return oneonline;
		}
		/// <summary>
		/// Only Outlook networks are checked. An ID that is not an OL network is logged and gives
		/// false.
		/// </summary>
		public bool CheckDownloadComplete(string networkID, bool bLogResults)
		{
			OLNetwork olNwk = SyncInfo.Instance.GetOLNetworkByID(networkID);

			if (olNwk == null) {
				SyncInfo.Instance.InfoLog.Write ("Could not find networkID in ol networks: " + networkID, true); 
				return false; 
			}

			return olNwk.CheckDownloadComplete(bLogResults); 
		}
		public bool CreationDataInProgress(string networkID)
		{
			return SyncInfo.Instance.CreationDataInProgress(networkID);
		}
		public ArrayList GetPeersForCreationData(string networkID)
		{
			return SyncInfo.Instance.GetPeersForCreationData(networkID);
		}
		public bool ChargePeerForCreationData(string networkID, string peer)
		{
			return SyncInfo.Instance.ChargePeerForCreationData(networkID, peer);
		}
		public string GetManagerUserName(string networkID)
		{
			return SyncInfo.Instance.GetManagerUserName(networkID);
		}
		/// <summary>
		/// ret starts as true, so a removal that throws is reported as success after it is logged.
		/// </summary>
		public bool RemoveFolder(string networkID, string folderID)
		{
			bool ret = true;
            StopSyncing();
			snMutexGuiSleepON = true;
			try
			{
				ret = SyncInfo.Instance.RemoveFolder(networkID, folderID);
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error removing folder" + ex.ToString(), true);
			}
			snMutexGuiSleepON = false;
			StartSyncing();
			return ret;
		}
		public ErrorIO.ID  InviteUsersToOLIntegratedNetwork(
			string networkID, System.Collections.ArrayList users, 
			System.Collections.ArrayList roles, System.Collections.ArrayList invalidEmails,
			System.Windows.Forms.Form ownerForm)
		{
			// 0 is the starting result, returned as-is when the invite call throws.
			ErrorIO.ID ret = 0;
            StopSyncing();
			snMutexGuiSleepON = true;
			try
			{
				ret = SyncInfo.Instance.InviteUsersToOLIntegratedNetwork(networkID, users, roles, invalidEmails, ownerForm);
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error inviting users to OL network" + ex.ToString(), true);
			}
			snMutexGuiSleepON = false;
			StartSyncing();
			return ret;
		}
		/// <summary>
		/// Uses the OL invite path with no users, roles or invalid-email lists. The result is
		/// reduced to a bool: only OkNoError counts as success.
		/// </summary>
		public bool CreateDataForOLNetwork(string networkID, System.Windows.Forms.Form ownerForm)
		{
			ErrorIO.ID ret = 0;
            StopSyncing();
			snMutexGuiSleepON = true;
			try
			{
				ret = SyncInfo.Instance.InviteUsersToOLIntegratedNetwork(networkID, null, null, null, ownerForm);
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error creating data for OL network" + ex.ToString(), true);
			}
			snMutexGuiSleepON = false;
			StartSyncing();
            if(ret != ErrorIO.ID.OkNoError)
                return false;

            return true;
		}
		public bool InviteUsersToOLExpandedNetwork(string networkID, System.Collections.ArrayList users, string folders, System.Windows.Forms.Form ownerForm)
		{
			bool ret = true;
			try
			{
				ret = SyncInfo.Instance.InviteUsersToOLExpandedNetwork(networkID, users, folders, ownerForm);
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error inviting users to Expanded OL network" + ex.ToString(), true);
			}
            snMutexGuiSleepON = false;
            StartSyncing();
			return ret;
		}
		/// <summary>
		/// Same stop, flag, call, reset, restart pattern. The ErrorIO value is passed straight
		/// through, or 0 when the call throws.
		/// </summary>
		public ErrorIO.ID InviteUsersToFSNetwork(string networkID, System.Collections.ArrayList users, System.Collections.ArrayList roles, System.Collections.ArrayList invalidEmails)
		{
			ErrorIO.ID ret = 0;
            StopSyncing();
			snMutexGuiSleepON = true;
			try
			{
				ret = SyncInfo.Instance.InviteUsersToFSNetwork(networkID, users, roles, invalidEmails);
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error inviting users to FS network" + ex.ToString(), true);
			}
			snMutexGuiSleepON = false;
			StartSyncing();
			return ret;
		}
		public bool InviteUsersNeedExport(string networkID)
		{
			return SyncInfo.Instance.InviteUsersNeedExport(networkID);
		}
		/// <summary>
		/// Unlike most wrappers here, the default is false, and an exception also sets false
		/// explicitly.
		/// </summary>
		public bool RemovePeerFromNetwork(string networkID, string userName, string peerName, string peerID, bool suppressMessages)
		{
			bool ret = false;
            StopSyncing();
			snMutexGuiSleepON = true;
			try
			{
				ret = SyncInfo.Instance.RemovePeerFromNetwork(networkID, userName, peerName, peerID, suppressMessages);
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error removing peer from network" + ex.ToString(), true);
				ret = false;
			}
			snMutexGuiSleepON = false;
			StartSyncing();
			return ret;
		}
		/// <summary>
		/// The license key is forwarded to the P2P layer with the expiry date only when activation
		/// returns OkNoError. Syncing is paused for the whole activation.
		/// </summary>
		public ErrorIO.ID  ActivateLicense(string licenseKey)
		{
			ErrorIO.ID ret = 0;
            StopSyncing();
			snMutexGuiSleepON = true;
			try
			{
				ret = licWrapper.ActivateKey(licenseKey);
				if (ret == ErrorIO.ID.OkNoError) 
					SyncInfo.Instance.P2PLicenseUser (licenseKey, licWrapper.ExpiresOn());
			}
			catch (Exception ex) 
			{
				guiLog.Write("Error activating license" + ex.ToString(), true);
			}
			snMutexGuiSleepON = false;
            StartSyncing();
            return ret;
		}

		public void CheckLicense()
		{
			this.licWrapper.LicenseLogic.CheckLicense();
		}

		/// <summary>
		/// hand a logging string to the GUI's logging instance 
		/// </summary>
		/// <param name="line">the text to log</param>
		public void WriteToBuffer (string line)
		{
			this.guiLog.WriteToBuffer(line);
		}
        /// <summary>
        /// hand a logging string to the GUI's trace function
        /// </summary>
        /// <param name="line">the text to log</param>
		public void WriteTrace (string line, bool error)
		{
			this.guiLog.WriteTrace(line, error);
		}
        /// <summary>
        /// hand a logging string to the GUI's logging instance / always 
        /// </summary>
        /// <param name="line">the text to log</param>
		public void WriteLog (string line, bool error)
		{
			this.guiLog.Write(line, error);
		}
        /// <summary>
        /// hand a logging string to the GUI's trace 
        /// </summary>
        /// <param name="line">the text to log</param>
		public void WriteTraceSection (string line)
		{
			this.guiLog.WriteTraceSection(line);
		}
		/// <summary>
		/// provide the path to the log directory, used e.g. in the dialog that collect the files for support
		/// </summary>
		public string LogPath
		{
			get
			{
				return this.guiLog.LogPath;
			}
		}
		#region IniData Java Equivalents
		/// <summary>
		/// provide the ini_file path, used e.g. in the dialog that collect the files for support
		/// </summary>
		public string IniFilePath
		{
			get
			{
				return SyncInfo.Instance.IniData.IniFileName;
			}
		}
		#endregion
		/// <summary>
		/// check a mail address entered in the wizzard
		/// </summary>
		/// <param name="str">mail address</param>
		public ErrorIO.ID CheckEmailAddress( string str)
		{
			return syncInfo.CheckEmailAddress( str);
		}
		/// <summary>
		/// check an account name entered in the wizzard
		/// </summary>
		/// <param name="str">account name</param>
		public ErrorIO.ID  CheckPartnerName( string str)
		{
			return syncInfo.CheckPartnerName( str) ;
		}
		/// <summary>
		/// check an peer name entered in the wizzard
		/// </summary>
		/// <param name="str">peer name</param>
		public ErrorIO.ID  CheckPeerName( string str)
		{
			return syncInfo.CheckPeerName( str) ;
		}
		/// <summary>
		/// check the password entered in the wizzard
		/// </summary>
		/// <param name="str">usres password</param>
		public ErrorIO.ID  CheckPassword( string str)
		{
			return syncInfo.CheckPassword( str) ;
		}
		/// <summary>
		/// check a network name entered in the wizzard
		/// </summary>
		/// <param name="str">name of the sycu network</param>
		public ErrorIO.ID  CheckNetworkName( string str)
		{
			return syncInfo.CheckNetworkName( str) ;
		}
		/// <summary>
		/// check a path entered in the wizzard
		/// </summary>
		/// <param name="path">file sharing path</param>
		public ErrorIO.ID  CheckFSPathForFSNetwork( Role invitedAs, string path, string name, bool useExisting)
		{
			return syncInfo.CheckFSPathForFSNetwork( invitedAs, path, name, useExisting);
		}

		public ErrorIO.ID CheckDefaultFSPath(Role invitedAs, string name, ref string path)
		{
			return syncInfo.CheckDefaultFSPath(invitedAs, name, ref path);
		}

		/// <summary>
		/// check a new File Sharing path ( that is to be copied)
		/// </summary>
		/// <param name="path">the new directory for the File Sharing networks</param>
		/// <param name="name">name of the network</param>
		/// <param name="newPath">path of its copy</param>
		/// <returns>error code according to check</returns>
		public ErrorIO.ID CheckNewFSPathForFSNetwork( string path, string name, ref string newPath)
		{
			return syncInfo.CheckNewFSPathForFSNetwork( path, name, ref newPath);
		}

		/// <summary>
		///  peers configured file sharing path must not be within the directory structure of a network. Such a tree structure refers to the case of a IP network structure as well as to a USB device 
		/// </summary>
		/// <param name="path">the new path</param>
		/// <returns>FSPathSyncstructure if the path is within a synchronized network</returns>
		public ErrorIO.ID IsFSFolderSynchronized(string path)
		{
			if (syncInfo.IsFSFolderSynchronized(path))
				return ErrorIO.ID.FSPathSyncstructure;
			return ErrorIO.ID.OkNoError;
        }
		/// <summary>
		/// Check if the supplied port number contains characters other than numbers
		/// and is safe for the FIREWALL
        /// </summary>
		/// <param name="port">network's port</param>
		public ErrorIO.ID CheckLocalPort(string port)
		{
			return syncInfo.CheckLocalPort(port);
		}
		/// <summary>
		/// is Outlook installed
		/// </summary>
		public bool IsOutlookInstalled()
		{
			return syncInfo.OutlookInstalled;
		}
		/// <summary>
		/// query whether the backend is using 64bit Outlook 
		/// </summary>
		public bool IsOutlook64bit()
		{
			return syncInfo.IsOL64bit;
		}
		public string GetOutlookVersion()
		{
			return syncInfo.OlVersion;
		}
		/// <summary>
		/// Both null and an empty list count as no invitations.
		/// </summary>
		public bool InvitationsAvailable()
		{
			ArrayList invitations = SyncInfo.Instance.P2PState.GetReceivedInvitations();
			if (invitations != null && invitations.Count > 0) return true;
			return false;
		}
		/// <summary>
		/// Get all known sent invitations from cache.
		/// </summary>
		/// <returns>The list of the sent invitations, or null of there are none</returns>
		public System.Collections.ArrayList GetSentInvitations()
		{
			return SyncInfo.Instance.P2PState.GetSentInvitations();
		}
		/// <summary>
		/// Remove the specified sent invitation from the list of known sent
		/// invitations.
		/// It is assumed the given GuiCacheInvitation was returned by GetSentInvations.
		/// NetworkID and recipient there are the primary key to identify the invitation.
		/// </summary>
		/// <param name="si">A GuiCacheInvitation as returned by GetSentInvitations</param>
        /// <returns>if the invitation was removed from the list</returns>
		public bool RemoveSentInvitation(GuiCacheInvitation si)
		{
			return SyncInfo.Instance.P2PState.RemoveSentInvitation(si.NetworkID, si.Recipient);
		}
		public void GetInvitationNetworkCountByType(ref int countOL, ref int countFS)
		{
			SyncInfo.Instance.P2PState.GetInvitationCountByType(ref countOL, ref countFS);
		}
		/// <summary>
		/// The out parameters replace serverAvailable and ownDevices, so OwnDevices and
		/// ServerAvailable reflect only the latest call. Success means the back end returned a
		/// non-empty peer ID.
		/// </summary>
		public bool GetAccountInfo(bool suppressNoConnectionDialog)
		{
			serverAvailable = false;
			string peerID;
			// ownDevices is set to an empty table before the call, in case the back end does not
			// assign it.
			ownDevices = new Hashtable();
			ownUserName = syncInfo.P2PState.GetAccountInfo(out serverAvailable, out ownDevices, out peerID, suppressNoConnectionDialog);
			return (peerID != string.Empty);
		}
		public bool LeaveTeam(string teamName)
		{
			return SyncInfo.Instance.P2PState.LeaveTeam(teamName);
		}
		/// <summary>
		/// collects information about the p2p disposition
		/// </summary>
		/// <returns>dispo information</returns>
		public string ReturnP2PDebugInformation()
		{
			// Returns two lines, each starting with a newline. The "ServerAvailable" label shows
			// IsRegistered, not the serverAvailable field.
			return "\nIsConnected: " + syncInfo.P2PState.IsConnected.ToString() +
			       "\nServerAvailable: " + syncInfo.P2PState.IsRegistered.ToString();
		}
		/// <summary>
		/// Singleton method
		/// </summary>
		/// <returns>the only instance of GUIInterface</returns>
		public static GUIInterface Instance
		{
			// Double-checked lock: the first null test skips the lock on every call after
			// creation. The second test inside the lock stops two threads that both saw null from
			// each building an instance. This depends on m being volatile, so that a thread never
			// sees a reference to a half-built object.
			get
			{
				//the exended double check lock (from java's memory model)
				if (m == null) 
				{ 
					lock(mutex) 
					{ 
						if(m == null) 
						{ 
							m = new GUIInterface(); 
						} 
					} 
				} 
				return m; 
			}
		}
		/// <summary>
		/// reference to the language object of the lower level
		/// </summary>
		public LanguageIO Language
		{
			get
			{
				return this.lang;
			}
		}
		/// <summary>
		/// translation of a language key given by its number
		/// <see cref="LanguageIO.TransMsg(int)"/>
		/// </summary>
		public string TransMsg(int langKey)
		{
			return this.lang.TransMsg(langKey);
		}
		/// <summary>
		/// reference to the logging object on the GUI level
		/// </summary>
		/// <returns>logging instance</returns>
		public LogIO GuiLog
		{
			get
			{
				return this.guiLog;
			}
		}
		/// <summary>
		/// Set while a change (a wizard, a removal) has stopped syncing; no other change starts meanwhile.
		/// </summary>
		public bool SnMutexGuiSleepON
		{
			get
			{
				return this.snMutexGuiSleepON;
			}
			set
			{ 
				this.snMutexGuiSleepON = value;
			}
		}
		/// <summary>
		/// indicator that the Outlook networks cache has been updated
		/// </summary>
		public bool CacheOLNetworksChanged
		{
			get
			{
				return this.syncInfo.GUICache.OutlookNetworksChanged;
			}
			set
			{
				this.syncInfo.GUICache.OutlookNetworksChanged = value;
			}
		}
		/// <summary>
		/// provide the cached OL Networks for unsafe access, where locks are already done by the BT
		/// <see cref="GUICache.OutlookNetworks"/>
		/// </summary>
		public ArrayList CacheOLNetworksUnsafe
		{
			get
			{
				return this.syncInfo.GUICache.OutlookNetworks;
			}
		}
		/// <summary>
		/// provide the cached FS Networks for unsafe access, where locks are already done by the BT
		/// <see cref="GUICache.FilesharingNetworks"/>
		/// </summary>
		public ArrayList CacheFSNetworksUnsafe
		{
			get
			{
				return this.syncInfo.GUICache.FilesharingNetworks;
			}
		}
		public bool ServerAvailable
		{
			get
			{
				return this.serverAvailable;
			}
		}
		public bool SetProxyServer(string address, int port, string type)
		{
			return SyncInfo.Instance.SetProxyServer(address, port, type);
		}
/// <summary>
/// Get the additional email addresses separated by ';'
/// </summary>
/// <returns></returns>
		public string GetAdditionalEmails()
		{
			return SyncInfo.Instance.P2PState.GetAdditionalEmails();
		}

		public bool SetAdditionalEmails(string addresses)
		{
			return SyncInfo.Instance.P2PState.SetAdditionalEmails(addresses);
		}

		public ArrayList GetOwnUsedEmails()
		{
			return SyncInfo.Instance.P2PState.GetOwnUsedEmails();
		}
		public bool IsConnected
		{
			get
			{
				return SyncInfo.Instance.P2PState.IsConnected;
			}
		}
		public bool IsP2PStarted
		{
			get
			{
				return SyncInfo.Instance != null && SyncInfo.Instance.P2PState != null && SyncInfo.Instance.P2PState.IsStarted;
			}        
		}
        /// <summary>
		/// query whether the team management functions are disabled in the shell UI
        /// </summary>
        /// <returns>a flag whether the teams management items shall be disabled</returns>
        public bool GetDisableShellUITeamFunctions()
        {
            return SyncInfo.Instance.P2PState.GetDisableShellUITeamFunctions();
        }
        /// <summary>
		/// set whether the team management functions are disabled in the shell UI
        /// </summary>
        /// <returns>result of storing the flag</returns>
        public bool SetDisableShellUITeamFunctions(bool disableTeamFuncs)
        {
            return SyncInfo.Instance.P2PState.SetDisableShellUITeamFunctions(disableTeamFuncs);
        }

		/// <summary>
		/// returns the hashtable with the own devices from trusted peers that could be imported. 
		/// </summary>
		/// <returns>list of user's peers</returns>
		public Hashtable OwnDevices
		{
			get
			{
				return this.ownDevices;
			}
		}
		public string	OwnUserName
		{
			get
			{
				return this.ownUserName;
			}
		}
		public bool CacheFSNetworksChanged
		{
			get
			{
				return this.syncInfo.GUICache.FilesharingNetworksChanged;
			}
			set
			{
				this.syncInfo.GUICache.FilesharingNetworksChanged = value;
			}
		}
		public bool StartedByService
		{
			get
			{
				return this.syncInfo.StartedByService;
			}
			set
			{
				this.syncInfo.StartedByService = value;
			}
		}
		public bool TrayMenuNeedsRefresh
		{
			get
			{
				return this.syncInfo.GUICache.TrayMenuNeedsRefresh;
			}
			set
			{
				this.syncInfo.GUICache.TrayMenuNeedsRefresh = value;
			}
		}
		public bool TrayMenuForceRefresh
		{
			get
			{
				return this.syncInfo.GUICache.TrayMenuForceRefresh;
			}
			set
			{
				this.syncInfo.GUICache.TrayMenuForceRefresh = value;
			}
		}
		public bool UpdateMessageShown
		{
			get
			{
				return this.syncInfo.UpdateMessageShown;
			}
			set
			{
				this.syncInfo.UpdateMessageShown = value;
			}
		}
	    /// <summary>
	    /// provide the license wrapper instance to the front end
	    /// </summary>
	    public LicenseWrapper License
	    {
	        get
	        {
	            return licWrapper;
	        }
	    }
        /// <summary>
        /// indicates that a snUpdate response shall be displayed when requested. 
        /// async access so the display operation that is deferred form notification arrival can take place
        /// </summary>
        public bool WaitForDisplayed
        {
            get
            {
                return this.syncInfo.WaitForDisplayed;
            }
            set
            {
                this.syncInfo.WaitForDisplayed = value;
            }
        }
        /// <summary>
        /// indicates that snService has detected wakeup from standby flag 
        /// <see cref="SyncInfo.WakeupFromStandby"/>
        /// </summary>
        public bool WakeupFromStandby
        {
            get
            {
                return this.syncInfo.WakeupFromStandby;
            }
            set
            {
                this.syncInfo.WakeupFromStandby = value;
            }
        }
		/// <summary>
		/// instance of the rights management wrapper class that provides initialize and enable/disable the RM functionality
		/// </summary>
		public RightManagementWrapper RightManagement
		{
			get
			{
				return RightMnmt;
			}
		}
		/// <summary>
		/// indicates the first pass of the GUI's refresh timer
		/// </summary>
		public bool FirstRefresh
		{
			get 
			{
				return syncInfo.FirstRefresh;
			}
		}
	    /// <summary>
	    /// Pauses synchronization if true
	    /// </summary>
	    public bool SynchronizationPaused
	    {
            get
            {
                return syncPaused;
            }
            // Assigns both the local flag and the SyncInfo flag. The getter returns only the local
            // copy, so changes made straight in SyncInfo are not shown here.
            set
            {
                syncInfo.SynchronizationPaused = syncPaused = value;
            }
	    }

		public struct OLFolder
		{
			public string folderName;
			public string folderType;
		}
	}
}
