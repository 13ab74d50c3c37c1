/*
 * Drives automatic bandwidth control. Each background pass reads CPU and traffic figures from
 * NetworkMonitor, raises the highest-seen upload and download rates, runs them with CPU headroom
 * through FuzzyController, and sends the resulting rates to the GUI interface. Manual upload and
 * download values for each interface live in a Hashtable keyed by interface name, which is
 * restored from and saved to XML text held by the GUI interface. Construction loads these
 * settings; DoWorkStartup then resets the maxima and records or restores the current interface's
 * values, and the monitor calls it again whenever the interface changes. A one-minute timer counts
 * down a pause in minutes, and during the pause, as when automatic control is off, the rate
 * controller gets zero updates.
 */
using System;
using System.Net.NetworkInformation;
using System.Xml;
using System.ComponentModel;
using System.Timers;
using System.Collections;
using System.Threading;

namespace LoadControl
{
    /// <summary>
    /// Owns the monitor, rate controller, logger and fuzzy controller, wiring them together in
    /// Initialize; the public members let a GUI read and set rates.
    /// </summary>
    public sealed class LoadControl
    {
        #region Members
        public const int downloadStartValue = 100;
        public const int uploadStartValue = 20;
        /// <summary>
        /// Third fuzzy input: downloadStartValue minus the CPU total, which is the processor
        /// headroom; updateBackgroundManualBandwiths refreshes it on every pass.
        /// </summary>
        private int smoothedTCPPacketDrop;
        internal NetworkMonitor Monitor;
        internal LoadRateController Bandwidth;
        internal FileLogger Log;
        private FuzzyController rules;

        internal NetworkInterfaceType InterfaceType;
        internal string InterfaceName;
        //Hashtable on form key=interface description, value= hashtable
        //with upload and download values =bandwith for the interface
        private Hashtable automaticLoadControlBandwidths;
        public System.ComponentModel.BackgroundWorker worker;
        internal System.Timers.Timer PauseTimer; //pauses automatic load control
        /// <summary>
        /// Monitor id and host address at the last detected change; both are null until the first
        /// pass, so NetworkChange reports a change on that pass.
        /// </summary>
        private string laststore;
        private string lastip;
        private int numberOfNetworkInterfaces;
        /// <summary>
        /// Returns the live table that the worker and the settings code lock and change, not a
        /// copy.
        /// </summary>
        public Hashtable UsedNetworkInterfaces
        {
            get { return automaticLoadControlBandwidths; }
        }

        /// <summary>
        /// Starts at 1000; it serves as the default manual rate and as the value sent in place of
        /// rates above 1000 on some passes of DoWork.
        /// </summary>
        internal long InterfaceSpeed = 1000;

        public long MaxNetworkInterfaceSpeed
        {
            get { return InterfaceSpeed; }
        }

        /// <summary>
        /// Highest rates seen; passes only raise them, and DoWorkStartup puts them back to the
        /// start values.
        /// </summary>
        private int maxAutomaticUploadBandwidth = uploadStartValue, maxAutomaticDownloadBandwidth = downloadStartValue;

        public float MaxAutomaticUploadBandwidth
        {
            get { return maxAutomaticUploadBandwidth; }
        }

        public float MaxAutomaticDownloadBandwidth
        {
            get { return maxAutomaticDownloadBandwidth; }
        }
        internal float ManualUploadValue;
        internal float ManualDownloadValue;
        public float ManualUploadBandwidth
        {
            get { return ManualUploadValue; }
        }

        public float ManualDownloadBandwidth
        {
            get { return ManualDownloadValue; }
        }

        public float CurrentAutomaticUploadBandwidth
        {
            get { return Bandwidth.GetPrimaryRate(); }
        }

        public float CurrentAutomaticDownloadBandwidth
        {
            get { return Bandwidth.GetSecondaryRate(); }
        }
        internal bool AutomaticEnabled = true;
        public bool AutomaticLoadControl
        {
            get { return AutomaticEnabled; }
            set { AutomaticEnabled = value; }
        }
        /// <summary>
        /// Minutes left in a pause of automatic control; pauseExpired lowers it once per timer
        /// tick.
        /// </summary>
        internal int PauseDuration;
        public int CurrentPauseDuration
        {
            get { return PauseDuration; }
            set
            {
                PauseDuration = value;
                // Only a positive value starts the timer; setting zero leaves a running timer to
                // stop itself on its next tick.
                if (PauseDuration > 0 && !PauseTimer.Enabled)
                    PauseTimer.Start();
            }
        }
        private SYDERAInterface.GUIInterface sock;
        #endregion
        #region Constructor
        /// <summary>
        /// Instanciate LoadControl
        /// </summary>
        /// <param name="guiIf">GUI interface</param>
        public LoadControl(SYDERAInterface.GUIInterface guiIf)
        {
            sock = guiIf;
            Initialize();
            
        }
        #endregion //Constructor

        #region Static Members
        private static Random generator = new Random();
        /// <summary>
        /// Pass count shared by all instances; DoWork uses it to pick passes 7 to 9 of each cycle.
        /// </summary>
        private static int counter = 0;
        #endregion //Static Members
        #region Interface Methods
        /// <summary>
        /// Start the load control backround thread
        /// </summary>
        public void Start()
        {
            // BackgroundWorker runs DoWork once on a pool thread for each call, and throws if an
            // earlier run is still busy.
            worker.RunWorkerAsync();

        }

        /// <summary>
        /// Stop the load control backround thread
        /// </summary>
        public void Stop()
        {
            // Only requests cancellation; it does not interrupt a pass that is already running.
            worker.CancelAsync();
        }

        public void IncreaseBandwith()
        {
            Bandwidth.RaiseRates(5);
        }

        public void DecreaseBandwith()
        {
            Bandwidth.LowerRates(5);
        }

        /// <summary>
        /// Method to allow updates to guicontrol to update upstream bandwith
        /// </summary>
        /// <param name="val">Bandwith value</param>
        public void SetUpstreamBandwith(int val)
        {
            Bandwidth.SetPrimaryRate(val);
        }

        /// <summary>
        /// Method to allow updates from guicontrol to update downstream bandwith
        /// </summary>
        /// <param name="val">Bandwith value</param>
        public void SetDownstreamBandwith(int val)
        {
            Bandwidth.SetSecondaryRate(val);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Helper function for the constructor
        /// </summary>
        private void Initialize()
        {
            // Log and Monitor are created first because the later constructors take them; the
            // table must exist before LoadSettings and DoWorkStartup use it.
            Log = new FileLogger(sock.LogPath, "LoadControl");
            Monitor = new NetworkMonitor(this);
            Bandwidth = new LoadRateController(this);
            rules = new FuzzyController(Monitor, Log);
            automaticLoadControlBandwidths = new Hashtable();

            worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(this.DoWork);
            PauseTimer = new System.Timers.Timer();
            // One tick per minute, so PauseDuration counts minutes.
            PauseTimer.Interval = 1000 * 60;
            PauseTimer.AutoReset = true;
            // An interface change reruns DoWorkStartup, which resets the maxima and loads or
            // records that interface's manual values.
            Monitor.AddInterfaceChanged(new ActionCallback((o,a) => { DoWorkStartup(); }));
            PauseTimer.Elapsed += new ElapsedEventHandler(this.pauseExpired);
            LoadSettings();
            // Values not found in the stored settings stay 0 and fall back to the interface speed,
            // which is initially 1000.
            if (ManualUploadValue == 0)
                ManualUploadValue = MaxNetworkInterfaceSpeed;
            if (ManualDownloadValue == 0)
                ManualDownloadValue = MaxNetworkInterfaceSpeed;
            DoWorkStartup();
            
        }

        /// <summary>
        /// Runs at construction and on each interface change. It resets the maxima to the start
        /// values and refreshes monitor info. It then either records the current interface with its
        /// manual values and saves the settings, or restores that interface's stored values. Errors
        /// are logged and leave whatever was set before the failure.
        /// </summary>
        private void DoWorkStartup()
        {
                    maxAutomaticDownloadBandwidth = downloadStartValue;
                    maxAutomaticUploadBandwidth = uploadStartValue;
                   
                    try
                    {

                        Monitor.CreateInfo();
                        // An empty name skips both branches, so the manual values stay as they
                        // were.
                        if (!String.IsNullOrEmpty(InterfaceName) && !automaticLoadControlBandwidths.Contains(InterfaceName))
                        {
                            lock (automaticLoadControlBandwidths)
                            {
                                Hashtable ht = new Hashtable();
                                // A zero manual value is replaced by the interface speed, or by
                                // 100000 if the speed is not positive; for example, a speed of 0
                                // gives 100000.
                                ManualUploadValue = ManualUploadValue == 0 ? (InterfaceSpeed > 0 ? InterfaceSpeed : 100000) : ManualUploadValue;
                                ManualDownloadValue = ManualDownloadValue == 0 ? (InterfaceSpeed > 0 ? InterfaceSpeed : 100000) : ManualDownloadValue;
                                ht["UploadBandwidth"] = ManualUploadValue;
                                ht["DownloadBandwidth"] = ManualDownloadValue;
                                automaticLoadControlBandwidths.Add(InterfaceName, ht);
                                // Persists each newly seen interface as soon as it is added.
                                SaveSettings(); //save automatic settings whenever a new interface is added
                            }
                        }
                        else if (!String.IsNullOrEmpty(InterfaceName))
                        {
                            Hashtable ht = automaticLoadControlBandwidths[InterfaceName] as Hashtable;
                            // Stored values are floats, and they are turned into text and parsed
                            // back; a value that does not parse falls back to the automatic
                            // maximum, which was just reset, so upload becomes 20.
                            if (!float.TryParse(ht["UploadBandwidth"].ToString(), out ManualUploadValue))
                            {
                                ManualUploadValue = maxAutomaticUploadBandwidth;
                            }
                            if (!float.TryParse(ht["DownloadBandwidth"].ToString(), out ManualDownloadValue))
                            {
                                ManualDownloadValue = maxAutomaticDownloadBandwidth;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (Log != null)
                            Log.WriteEntry("Exception loading bandwith: " + ex.ToString(), true);
                    }

        }

        /// <summary>
        /// Timer callback on a pool thread. It decrements the count once per tick while it is
        /// positive, and the first tick that finds zero stops the timer; for example, a value of 3
        /// keeps the timer running for four ticks.
        /// </summary>
        private void pauseExpired(object source, ElapsedEventArgs e)
        {
            if (PauseDuration > 0)
            {
                PauseDuration -= 1;
            }
            else
                PauseTimer.Stop();
        }

        /// <summary>
        /// One pass: it detects network changes, registers the interface, updates the maxima from
        /// the monitor and the GUI rates, runs the fuzzy rules unless paused or disabled, and sends
        /// the rates. Exceptions are logged, and the pass always ends with a two-second sleep.
        /// </summary>
        private void DoWork(object sender, DoWorkEventArgs e)
        {
            if (e.Cancel)
            {
                return;
            }
            try
            {

                // Log entries below carry no labels, so their order identifies each value; they
                // are written only while automatic control is on.
                if (AutomaticEnabled)
                    Log.WriteEntry(string.Empty, true);

                // On the first pass, or after the monitor id or host address changes, resolves the
                // active interface and records the new id, address and interface count.
                if (NetworkChange())
                {
                    InterfaceType = Monitor.ResolveActiveInterface();
                    laststore = Monitor.GetId();
                    lastip = GetHostIp();
                    numberOfNetworkInterfaces = NetworkInterface.GetAllNetworkInterfaces().Length;
 
                }

                // Adds the current interface with its manual values if the startup path has not
                // already added it; an existing entry is left unchanged.
                Hashtable ht = new Hashtable();
                ht.Add("UploadBandwidth", ManualUploadValue);
                ht.Add("DownloadBandwidth", ManualDownloadValue);
                lock (automaticLoadControlBandwidths)
                {
                    if (!String.IsNullOrEmpty(InterfaceName) && !automaticLoadControlBandwidths.Contains(InterfaceName))
                        automaticLoadControlBandwidths.Add(InterfaceName, ht);
                }

                if (AutomaticEnabled)
                {
                    Log.WriteEntry(AutomaticEnabled.ToString(), false);
                    Log.WriteEntry(automaticLoadControlBandwidths.Count.ToString(), false);
                    Log.WriteEntry(InterfaceType.ToString(), false);
                    Log.WriteEntry(InterfaceName, false);
                    Log.WriteEntry(InterfaceSpeed.ToString(), false);
                }
                updateBackgroundManualBandwiths();
                if (AutomaticEnabled)
                {
                    Log.WriteEntry(smoothedTCPPacketDrop.ToString(), false);
                    Log.WriteEntry(maxAutomaticDownloadBandwidth.ToString(), false);
                    Log.WriteEntry(maxAutomaticUploadBandwidth.ToString(), false);
                }
                // GUI-reported speeds are divided by 1000 after the cast, so 250000 becomes 250;
                // they can only raise the maxima.
                int uploadUsingRUDP = (int)sock.GetUploadSpeed() / 1000; 
                int downloadUsingRUDP = (int)sock.GetDownloadSpeed() / 1000;

                if (uploadUsingRUDP > maxAutomaticUploadBandwidth)
                    maxAutomaticUploadBandwidth = uploadUsingRUDP;
                if (downloadUsingRUDP > maxAutomaticDownloadBandwidth)
                    maxAutomaticDownloadBandwidth = downloadUsingRUDP;
                #region Learning
                // The monitor gets the maxima before the rules run; the three rule calls then run
                // in this order before the outputs are read.
                Monitor.UpdateInfo(maxAutomaticDownloadBandwidth, maxAutomaticUploadBandwidth);
                if (AutomaticEnabled && PauseDuration == 0)
                {
                    rules.FuzzifyInputs(maxAutomaticUploadBandwidth, maxAutomaticDownloadBandwidth, smoothedTCPPacketDrop);
                    rules.EvaluateRules();
                    rules.ComputeOutputs();
                    Bandwidth.UpdatePrimaryRate(rules.GetPrimaryOutput(), Monitor.GetInfo().DownloadLimit);
                    Bandwidth.UpdateSecondaryRate(rules.GetSecondaryOutput(), Monitor.GetInfo().UploadLimit);
                }
                else
                {
                    // When paused or disabled, the rate controller gets zero for both the output
                    // and the limit.
                    Bandwidth.UpdatePrimaryRate(0, 0);
                    Bandwidth.UpdateSecondaryRate(0, 0);
                }

                if (AutomaticEnabled)
                {

                    Log.WriteEntry(Bandwidth.GetSecondaryRate().ToString(), false);
                    Log.WriteEntry(Bandwidth.GetPrimaryRate().ToString(), false);
                }

                // Rates are scaled by 1000 for sending, so 2.5 becomes 2500.
                int up = (int)(1000 * Bandwidth.GetPrimaryRate());
                int down = (int)(1000 * Bandwidth.GetSecondaryRate());
                if (AutomaticEnabled)
                {
                    // The counter runs from 1 to 11 and then resets to 0. On counts 7, 8 and 9,
                    // any rate above 1000 is sent as InterfaceSpeed instead, for example 2500
                    // becomes 1000 at the default speed; count 10 changes nothing.
                    counter++;
                    if (counter > 6 && counter < 10)
                    {
                        if (up > 1000)
                            up = (int)InterfaceSpeed;
                        if (down > 1000)
                            down = (int)InterfaceSpeed;
                    }
                    else if (counter > 10)
                        counter = 0;
                }
                // The timestamp is UTC with microseconds and ends in Z because the time is UTC.
                sock.SendLoadValues(up, down, DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss.ffffff K"));
                if (AutomaticEnabled)
                {
                Log.WriteEntry(down.ToString(), false);
                Log.WriteEntry(up.ToString(), false);
                }
                #endregion //Learning
            }
            catch (Exception ex)
            {
                // An error ends the pass early and skips the send, but the sleep below still runs.
                Log.WriteEntry("Exception doing some work: " + ex.ToString(), false);
            }
            finally
            {
                System.Threading.Thread.Sleep(2000); //sleep to prevent too high CPU usage
            }
            
        }

        /// <summary>
        /// Compares ordinally with the values stored at the last change, and fetches the host
        /// address only when the id matches. A null address from GetHostIp leaves lastip null, so
        /// every pass counts as a change until an address is found.
        /// </summary>
        private bool NetworkChange()
        {
            string store = Monitor.GetId();
            if (laststore == null ||
                 !String.Equals(store, laststore, StringComparison.Ordinal))
            {
                return true;
            }

            string ip = GetHostIp();

            if (lastip == null ||
                 !String.Equals(ip, lastip, StringComparison.Ordinal))
            {
                return true;
            }

            return false;
        }

        private String GetHostIp()
        {
            try
            {
                // Connecting a UDP socket sends nothing, but makes the system choose the local
                // address for that route, and that address is returned; any failure gives null.
                using (System.Net.Sockets.UdpClient client = new System.Net.Sockets.UdpClient("111.111.111.111", 1))
                {
                    return ((System.Net.IPEndPoint)client.Client.LocalEndPoint).Address.ToString();
                }

            }
            catch
            {
                return null;
            }


        }

        #region NetworkBandwithMemory
        /// <summary>
        /// Fills the table from the XML text the GUI interface returns, with one child of the root
        /// per interface carrying name, upload and download attributes. Existing entries are
        /// replaced, and the entry matching InterfaceName also sets the manual values. Any failure
        /// stops the loop silently and keeps the entries read before it.
        /// </summary>
        internal void LoadSettings()
        {

            XmlDocument doc = new XmlDocument();
            // A null resolver keeps external entities and DTDs from being fetched.
            doc.XmlResolver = null;

            try
            {
                doc.LoadXml(sock.GetNetworkInterfaceSettings());
                foreach (XmlNode node in doc.SelectSingleNode("SkypeLoadControl").ChildNodes)
                {
                    string key = node.Attributes.GetNamedItem("InterfaceName").Value.ToString();
                    float uploadbi = float.Parse(node.Attributes.GetNamedItem("UploadBandwidth").Value);
                    float downloadbi = float.Parse(node.Attributes.GetNamedItem("DownloadBandwidth").Value);
                    Hashtable ht = new Hashtable();
                    ht.Add("UploadBandwidth", uploadbi);
                    ht.Add("DownloadBandwidth", downloadbi);
                    if (key == InterfaceName)
                    {
                        ManualUploadValue = uploadbi;
                        ManualDownloadValue = downloadbi;
                    }
                    lock (automaticLoadControlBandwidths)
                    {
                        if (!automaticLoadControlBandwidths.Contains(key))
                            automaticLoadControlBandwidths.Add(key, ht);
                        else
                            automaticLoadControlBandwidths[key] = ht;
                    }
                }
            }
            catch (Exception)
            {
            }

        }

        /// <summary>
        /// Saves the bandwith set for all interfaces to maintain between runs of the program.
        /// </summary>
        internal void SaveSettings()
        {
            try
            {
                XmlDocument doc = new XmlDocument();
                XmlNode currNode = doc.CreateNode(XmlNodeType.XmlDeclaration, string.Empty, string.Empty);
                doc.AppendChild(currNode);

                XmlElement node = doc.CreateElement(string.Empty, "SkypeLoadControl", string.Empty);
                doc.AppendChild(node);

                lock (automaticLoadControlBandwidths)
                {
                    foreach (DictionaryEntry de in automaticLoadControlBandwidths)
                    {
                        // Entries with an empty name are not written.
                        if (!String.IsNullOrEmpty(de.Key.ToString()))
                        {
                            node = doc.CreateElement("Interface");
                            node.SetAttribute("InterfaceName", de.Key.ToString());
                            Hashtable ht = (Hashtable)de.Value;
                            node.SetAttribute("UploadBandwidth", ht["UploadBandwidth"].ToString());
                            node.SetAttribute("DownloadBandwidth", ht["DownloadBandwidth"].ToString());
                            // ChildNodes[1] is the root element, since the declaration is child 0.
                            doc.ChildNodes[1].AppendChild(node);
                        }
                    }
                }

                // A failure while building the document means this call is never made; exceptions
                // are swallowed.
                sock.SetNetworkInterfaceSettings(doc.OuterXml);
            }
            catch (Exception)
            {
            }
        }
        #endregion

        /// <summary>
        /// Reads the monitor figures in this order on each pass. The CPU total becomes the headroom
        /// input, and the second received and sent readings can raise the download and upload
        /// maxima.
        /// </summary>
        private void updateBackgroundManualBandwiths()
        {
            try
            {
                int numUplinksSaturated = 0;
                int pdclimit = 0;
                int avgUploadBg = 0;

                numUplinksSaturated = (int)Monitor.ReadCpuTotal();
                float avgUploadFg = Monitor.ReadBytesReceived();
                Monitor.ReadBytesSent();
                Monitor.ReadQueueLength();
                pdclimit = (int)Monitor.ReadBytesReceivedAgain();
                avgUploadBg = (int)Monitor.ReadBytesSentAgain();

                if (avgUploadBg > maxAutomaticUploadBandwidth)
                    maxAutomaticUploadBandwidth = avgUploadBg;
                if (pdclimit > maxAutomaticDownloadBandwidth)
                    maxAutomaticDownloadBandwidth = pdclimit;

                // For example, a CPU total of 35 gives 100 - 35 = 65.
                smoothedTCPPacketDrop = downloadStartValue - numUplinksSaturated;
            }
            catch (Exception ex)
            {
                Log.WriteEntry("UpdateBackground Exception: " + ex.ToString(), false);
            }
        }

        #endregion
        #region Properties

        /// <summary>
        /// Gets the current networkinterface name
        /// </summary>
        public string CurrentNetworkInterfaceName
        {
            get
            {
                return InterfaceName;
            }
        }

        public string CurrentNetworkInterfaceType
        {
            get
            {
                return InterfaceType.ToString();
            }
        }

        #endregion //Properties

    }
}
