using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

/// <summary>
/// Class NetworkMonitor.
/// </summary>
internal sealed class NetworkMonitor
{

    /// <summary>
    /// Occurs when [network change].
    /// </summary>
    private ActionCallback NetworkChange;
    /// <summary>
    /// The NIC's
    /// </summary>
    private NetworkInterface[] NICs;
    /// <summary>
    /// The nc count
    /// </summary>
    private int NCCount;
    /// <summary>
    /// The NIC
    /// </summary>
    private NetworkInterface NIC;
    /// <summary>
    /// The _NIC master
    /// </summary>
    private NetworkInterface _NIC;
    /// <summary>
    /// The stat
    /// </summary>
    private IPv4InterfaceStatistics stat;
    /// <summary>
    /// The bandwidth sample
    /// </summary>
    private BandwidthSample sample;
    /// <summary>
    /// The _PC cpu
    /// </summary>
    private PerformanceCounter _PCCpu = new PerformanceCounter();
    /// <summary>
    /// The _PC memory
    /// </summary>
    private PerformanceCounter _PCMemory = new PerformanceCounter();
    /// <summary>
    /// The _PC nw bytes received
    /// </summary>
    private PerformanceCounter _PCNwBytesReceived = new PerformanceCounter();
    /// <summary>
    /// The _PC nw bytes sent
    /// </summary>
    private PerformanceCounter _PCNwBytesSent = new PerformanceCounter();
    /// <summary>
    /// The _PC nw queue length
    /// </summary>
    private PerformanceCounter _PCNwQueueLength = new PerformanceCounter();
    /// <summary>
    /// The _PC total byte
    /// </summary>
    private PerformanceCounter _PCTotalByte = new PerformanceCounter();
    /// <summary>
    /// The _PC total byte received
    /// </summary>
    private PerformanceCounter _PCTotalByteReceived = new PerformanceCounter();
    /// <summary>
    /// The _PC total byte sent
    /// </summary>
    private PerformanceCounter _PCTotalByteSent = new PerformanceCounter();

    /// <summary>
    /// The lc
    /// </summary>
    private LoadControl.LoadControl lc;
    /// <summary>
    /// The is category enable
    /// </summary>
    private bool isCategoryEnable;
    /// <summary>
    /// The is pcc pu enable
    /// </summary>
    private bool isPCCPUEnable;
    /// <summary>
    /// Whether the memory counter can be read
    /// </summary>
    private bool isPCMemoryEnable;
    /// <summary>
    /// Whether the counter of all bytes sent and received can be read
    /// </summary>
    private bool isPCTotalByteEnable;
    /// <summary>
    /// Whether the adapter's bytes received counter can be read
    /// </summary>
    private bool isPCNwBytesReceivedEnable;
    /// <summary>
    /// Whether the adapter's bytes sent counter can be read
    /// </summary>
    private bool isPCNwBytesSentEnable;
    /// <summary>
    /// Whether the counter of all bytes received can be read
    /// </summary>
    private bool isPCTotalByteReceivedEnable;
    /// <summary>
    /// Whether the counter of all bytes sent can be read
    /// </summary>
    private bool isPCTotalByteSentEnable;
    /// <summary>
    /// The is queue length enable
    /// </summary>
    private bool isQueueLengthEnable;

    /// <summary>
    /// Initializes a new instance of the <see cref="NetworkMonitor" /> class.
    /// </summary>
    /// <param name="LC">The lc.</param>
    public NetworkMonitor(LoadControl.LoadControl LC)
    {
        // lc must be set first, because every check below logs through lc.Log.
        lc = LC;
        // The adapter is resolved and the bandwidth sample created only when the counter
        // categories exist. Otherwise sample stays null, and UpdateInfo would throw on it.
        if (GetPerfCounter() == true)
        {
            lc.InterfaceType = ResolveActiveInterface();
            CreateInfo();
        }
    }

    /// <summary>
    /// Networks the change.
    /// </summary>
    /// <param name="EventH">The event h.</param>
    internal void AddInterfaceChanged(ActionCallback EventH)
    {
        ActionCallback NetworkChange2 = NetworkChange;
        ActionCallback NetworkChange3;

        // This is a lock-free add: the handler is combined with the current delegate and swapped
        // in only if no other thread changed the field in between. Otherwise the loop retries with
        // the newer value.
        do
        {
            NetworkChange3 = NetworkChange2;
            ActionCallback combined = (ActionCallback)System.Delegate.Combine(NetworkChange3, EventH);
            NetworkChange2 = System.Threading.Interlocked.CompareExchange<ActionCallback>(ref NetworkChange, combined, NetworkChange3);
        }
        while (NetworkChange2 != NetworkChange3);
    }

    /// <summary>
    /// Networks the change.
    /// </summary>
    /// <param name="EventH">The event h.</param>
    internal void RemoveInterfaceChanged(ActionCallback EventH)
    {
        ActionCallback NetworkChange2 = NetworkChange;
        ActionCallback NetworkChange3;

        // This is the lock-free remove. It has the same retry loop as the add, so two threads
        // running at once cannot lose each other's update.
        do
        {
            NetworkChange3 = NetworkChange2;
            ActionCallback removed = (ActionCallback)System.Delegate.Remove(NetworkChange3, EventH);
            NetworkChange2 = System.Threading.Interlocked.CompareExchange<ActionCallback>(ref NetworkChange, removed, NetworkChange3);
        }
        while (NetworkChange2 != NetworkChange3);
    }


    /// <summary>
    /// Determines whether [is category exists].
    /// </summary>
    /// <returns>bool.</returns>
    public bool CategoriesExist()
    {
        // These three categories are checked together; if any one is missing, all counter reads
        // report 0.
        string[] instNames = { "Processor", "Memory", "Network Interface" };

        try
        {
            foreach (string instName in instNames)
            {
                if (!PerformanceCounterCategory.Exists(instName))
                {
                    string errLog = "[Error] Could not find PerformanceCounterCategory. [" + instName + "]";
                    if (lc.Log != null)
                    {
                        lc.Log.WriteEntry(errLog, false);
                    }

                    return false;
                }
            }

        }
        catch (UnauthorizedAccessException ex)
        {
            string errLog = "[Error] UnauthorizedAccessException:" + ex.ToString();
            if (lc.Log != null)
            {
                lc.Log.WriteEntry(errLog, false);
            }

            return false;
        }
        catch (Exception exPC)
        {
            string errLog = "[Error] PerformanceCounterCategory.Exists():" + exPC.ToString();
            if (lc.Log != null)
            {
                lc.Log.WriteEntry(errLog, false);
            }

            return false;
        }


        return true;
    }
    

    /// <summary>
    /// This returns false only when a category is missing. A single counter that fails just clears
    /// its own flag, so the matching read returns 0 and the others keep working.
    /// </summary>
    private bool GetPerfCounter()
    {
        isCategoryEnable = CategoriesExist();
        if (!isCategoryEnable)
        {
            string errLog = StringResolver.LookupString(-1281763809);
            if (lc.Log != null)
            {
                lc.Log.WriteEntry(errLog, false);
            }

            return false;
        }

        //Processor\\% Processor Time","_Total",
        try
        {
            _PCCpu.CategoryName = "Processor";
            _PCCpu.CounterName = "% Processor Time";
            _PCCpu.InstanceName = "_Total";
            // The first NextValue of a rate counter only sets the baseline and returns 0. Calling
            // it here also shows early whether the counter can be read.
            _PCCpu.NextValue();
            isPCCPUEnable = true;
        }
        catch
        {
            isPCCPUEnable = false;
        }
        //Memory\\% Committed Bytes in Use
        try
        {
            _PCMemory.CategoryName = "Memory";
            _PCMemory.CounterName = "% Committed Bytes in Use";
            _PCMemory.NextValue();
            isPCMemoryEnable = true;
        }
        catch
        {
            isPCMemoryEnable = false;
        }

        //Network Interface\\Bytes Received/sec","_Total",
        try
        {
            _PCTotalByteReceived.CategoryName = "Network Interface";
            _PCTotalByteReceived.CounterName = "Bytes Received/sec";
            _PCTotalByteReceived.InstanceName = "_Total";
            _PCTotalByteReceived.NextValue();
            isPCTotalByteReceivedEnable = true;
        }
        catch
        {
            isPCTotalByteReceivedEnable = false;
        }

        //Network Interface\\Bytes Sent/sec","_Total"
        try
        {
            _PCTotalByteSent.CategoryName = "Network Interface";
            _PCTotalByteSent.CounterName = "Bytes Sent/sec";
            _PCTotalByteSent.InstanceName = "_Total";
            _PCTotalByteSent.NextValue();
            isPCTotalByteSentEnable = true;
        }
        catch
        {
            isPCTotalByteSentEnable = false;
        }

        //Network Interface\\Bytes Total/sec","_Total"
        try
        {
            _PCTotalByte.CategoryName = "Network Interface";
            _PCTotalByte.CounterName = "Bytes Total/sec";
            _PCTotalByte.InstanceName = "_Total";
            _PCTotalByte.NextValue();
            isPCTotalByteEnable = true;
        }
        catch
        {
            isPCTotalByteEnable = false;
        }

        return true;
    }

    /// <summary>
    /// Gets the NIC type.
    /// </summary>
    /// <returns>NetworkInterfaceType.</returns>
    public NetworkInterfaceType ResolveActiveInterface()
    {
        // When the categories are missing, the adapter is never looked for; NIC stays null and the
        // adapter getters return empty or zero values.
        if (!isCategoryEnable)
        {
            return NetworkInterfaceType.Unknown;
        }

        int nicCount = 0;
        NetworkInterfaceType nicType = NetworkInterfaceType.Ethernet;


        try
        {
            NIC = null;
            NICs = NetworkInterface.GetAllNetworkInterfaces();
            nicCount = NICs.Length;
            // Connecting a UDP socket sends nothing, but it makes the OS choose a route and so fix
            // the local address. That address is used to pick the adapter that carries outbound
            // traffic.
            UdpClient u = new UdpClient("10.0.0.0", 1);
            IPAddress localAddr = ((IPEndPoint)u.Client.LocalEndPoint).Address;

            foreach (NetworkInterface i in NICs)
            {
                if (i.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                {
                    continue;
                }

                if (i.NetworkInterfaceType == NetworkInterfaceType.Tunnel)
                {
                    continue;
                }

                // Adapters whose description contains "Virtual" or "Broadcom" are skipped, even
                // when they hold the local address.
                if (i.Description.Contains("Virtual"))
                {
                    continue;
                }

                if (i.Description.Contains("Broadcom"))
                {
                    continue;
                }

                // An adapter must be up, have received some IPv4 bytes, and own the routed local
                // address before it is picked.
                if (i.OperationalStatus == OperationalStatus.Up && i.GetIPv4Statistics().BytesReceived > 0)
                {
                    foreach (UnicastIPAddressInformation unicast in i.GetIPProperties().UnicastAddresses)
                    {
                        if (localAddr.ToString() != unicast.Address.ToString())
                        {
                            continue;
                        }

                        NIC = i;
                        break;
                    }
                }

                // NIC is cleared at the start of each call, so the loop stops at the first
                // adapter that matches.
                if (NIC != null)
                {
                    break;
                }
            }

            // When no adapter matches, the name is set to "Non" and Ethernet is returned. The
            // per-adapter counters keep whatever instance they had before.
            if (NIC == null)
            {
                lc.InterfaceName = "Non";
                return nicType;
            }
            // The description is changed by character replacements so it matches a performance
            // counter instance name; the check below compares it against those names.
            string result = NIC.Description.Replace(StringResolver.LookupString(-1281765069), StringResolver.LookupString(-1281765045))
                                           .Replace(StringResolver.LookupString(-1281765053), StringResolver.LookupString(-1281765029))
                                           .Replace(StringResolver.LookupString(-1281765037), StringResolver.LookupString(-1281765013));
            lc.InterfaceName = result;



            //Check Network Interface Available in Performance Counter onnot.
            PerformanceCounterCategory pcat = new PerformanceCounterCategory(StringResolver.LookupString(-1281765021));
            String[] nic_names = pcat.GetInstanceNames();
            bool isAvailable = false;
            for (int i = 0; i < nic_names.Length; i++)
            {
                if (string.Equals(nic_names[i], result, StringComparison.OrdinalIgnoreCase) == true)
                {
                    isAvailable = true;
                    break;
                }
            }

            // If the adapter has no counter instance, the per-adapter reads are switched off. This
            // call returns before the change event and before the speed update.
            if (isAvailable == false)
            {
                lc.Log.WriteEntry("Detect NIC is not available in Performance Counter." + result, false);
                isPCNwBytesReceivedEnable = false;
                isPCNwBytesSentEnable = false;
                isQueueLengthEnable = false;
                return nicType;
            }




            _PCNwBytesReceived.InstanceName = result;
            _PCNwBytesSent.InstanceName = result;
            _PCNwQueueLength.InstanceName = result;

            // The change is reported when there is no stored adapter, when the adapter Id differs,
            // or when the number of adapters has changed.
            if ((_NIC == null) || (NIC.Id != _NIC.Id) || (nicCount != NCCount))
            {
                // The stored adapter and count are updated only when a handler is attached, so
                // with no handler the change is seen again on every call.
                if (NetworkChange != null)
                {
                    lc.Log.WriteEntry("NC is changed..." + NIC.Name, true);
                    NetworkChange(this, new EventArgs());
                    NCCount = nicCount;
                    _NIC = NIC;
                }

            }

            //Get network interface type
            nicType = NIC.NetworkInterfaceType;

            //Get the nic interface speed.
            lc.InterfaceSpeed = NIC.Speed / 1000;

            //Check if the category is enable.
            try
            {
                _PCNwBytesReceived.CategoryName = StringResolver.LookupString(-1281765021);
                _PCNwBytesReceived.CounterName = StringResolver.LookupString(-1281765121);
                _PCNwBytesReceived.NextValue();
                isPCNwBytesReceivedEnable = true;
            }
            catch
            {
                isPCNwBytesReceivedEnable = false;
            }

            //Check if the category is enable.
            try
            {
                _PCNwBytesSent.CategoryName = StringResolver.LookupString(-1281765021);
                _PCNwBytesSent.CounterName = StringResolver.LookupString(-1281765376);
                _PCNwBytesSent.NextValue();
                isPCNwBytesSentEnable = true;
            }
            catch
            {
                isPCNwBytesSentEnable = false;
            }

            //Check if the category is enable.
            try
            {
                _PCNwQueueLength.CategoryName = StringResolver.LookupString(-1281765021);
                _PCNwQueueLength.CounterName = StringResolver.LookupString(-1281765331);
                _PCNwQueueLength.NextValue();
                isQueueLengthEnable = true;
            }
            catch
            {
                isQueueLengthEnable = false;
            }


        }
        catch (Exception ex)
        {
            // Any failure here is only logged, and the type found so far is returned, which is
            // Ethernet by default.
            lc.Log.WriteEntry("Detect NIC faild..." + ex.ToString(), false);
        }

        return nicType;
    }

    /// <summary>
    /// Gets the nic speed.
    /// </summary>
    /// <returns>System.Int64.</returns>
    public long GetSpeed()
    {
        if (NIC == null)
        {
            return 0;
        }

        return (NIC.Speed / 1000);
    }

    /// <summary>
    /// Gets the bytes received.
    /// </summary>
    /// <returns>System.Int64.</returns>
    public long GetBytesReceived()
    {
        // Every call takes a new statistics snapshot, and the stat field is overwritten each time.
        if (NIC == null)
        {
            stat = null;
        }
        else
        {
            stat = NIC.GetIPv4Statistics();
        }

        if (stat == null)
        {
            return 0;
        }

        return stat.BytesReceived;
    }

    /// <summary>
    /// Gets the bytes sent.
    /// </summary>
    /// <returns>System.Int64.</returns>
    public long GetBytesSent()
    {
        if (NIC == null)
        {
            stat = null;
        }
        else
        {
            stat = NIC.GetIPv4Statistics();
        }

        if (stat == null)
        {
            return 0;
        }

        return stat.BytesSent;
    }

    /// <summary>
    /// Gets the type of the nic.
    /// </summary>
    /// <returns>NetworkInterfaceType.</returns>
    public NetworkInterfaceType GetInterfaceType()
    {
        if (NIC != null)
        {
            return NIC.NetworkInterfaceType;
        }

        return NetworkInterfaceType.Unknown;
    }

    /// <summary>
    /// Gets the description of the nic.
    /// </summary>
    /// <returns>System.String.</returns>
    public String GetDescription()
    {
        if (NIC != null)
        {
            return NIC.Description;
        }

        return string.Empty;
    }

    /// <summary>
    /// Gets the name of the nic.
    /// </summary>
    /// <returns>System.String.</returns>
    public String GetName()
    {
        if (NIC != null)
        {
            return NIC.Name;
        }

        return string.Empty;
    }

    /// <summary>
    /// Gets the id.
    /// </summary>
    /// <returns>System.String.</returns>
    public String GetId()
    {
        if (NIC != null)
        {
            return NIC.Id;
        }

        return string.Empty;
    }

    /// <summary>
    /// get total CPU
    /// </summary>
    /// <returns></returns>
    public float ReadCpuTotal()
    {
        // Every read returns 0 when the categories are missing or its counter is switched off. A
        // failed read switches the counter off for good, since nothing here turns it back on.
        if (isCategoryEnable == false)
        {
            return (float)0;
        }
        if (!isPCCPUEnable)
        {
            return (float)0;
        }

        float result;
        try
        {
            result = _PCCpu.NextValue();
        }
        catch
        {
            isPCCPUEnable = false;
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Gets the active memory.
    /// </summary>
    /// <returns>System.Single.</returns>
    public float ReadCpuSecond()
    {
        // Despite the name, this reads the memory counter "% Committed Bytes in Use".
        if (isCategoryEnable == false)
        {
            return (float)0;
        }
        if (!isPCMemoryEnable)
        {
            return (float)0;
        }

        float result;
        try
        {
            result = _PCMemory.NextValue();
        }
        catch
        {
            isPCMemoryEnable = false;
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Gets the reception bytes total.
    /// </summary>
    /// <returns>System.Single.</returns>
    public float ReadCpuThird()
    {
        if (isCategoryEnable == false)
        {
            return (float)0;
        }
        if (!isPCTotalByteReceivedEnable)
        {
            return (float)0;
        }

        float result;

        try
        {
            result = _PCTotalByteReceived.NextValue();
        }
        catch
        {
            isPCTotalByteReceivedEnable = false;
            result = 0;
        }
        return result;
    }
    /// <summary>
    /// Gets the bytes send totals sec.
    /// </summary>
    /// <returns>System.Single.</returns>
    public float ReadCpuFourth()
    {
        if (isCategoryEnable == false)
        {
            return (float)0;
        }
        if (!isPCTotalByteSentEnable)
        {
            return (float)0;
        }

        float result;

        try
        {
            result = _PCTotalByteSent.NextValue();
        }
        catch
        {
            isPCTotalByteSentEnable = false;
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Gets the actual network bandwidth.
    /// </summary>
    /// <returns>System.Single.</returns>
    public float ReadCpuFifth()
    {
        if (isCategoryEnable == false)
        {
            return (float)0;
        }
        if (!isPCTotalByteEnable)
        {
            return (float)0;
        }

        float result;
        try
        {
            result = _PCTotalByte.NextValue();
        }
        catch
        {
            isPCTotalByteEnable = false;
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Gets the network bytes received.
    /// </summary>
    /// <returns>System.Single.</returns>
    public float ReadBytesReceived()
    {
        if (isCategoryEnable == false)
        {
            return (float)0;
        }
        if (!isPCNwBytesReceivedEnable)
        {
            return (float)0;
        }
        // There is an instance only after an adapter was matched to a counter instance. Until then
        // this read returns 0.
        if (string.IsNullOrEmpty(_PCNwBytesReceived.InstanceName))
        {
            return (float)0;
        }

        float result;
        try
        {
            result = _PCNwBytesReceived.NextValue();
        }
        catch
        {
            isPCNwBytesReceivedEnable = false;
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Gets the network byte sent sec.
    /// </summary>
    /// <returns>System.Single.</returns>
    public float ReadBytesSent()
    {
        if (isCategoryEnable == false)
        {
            return (float)0;
        }
        if (!isPCNwBytesSentEnable)
        {
            return (float)0;
        }
        if (string.IsNullOrEmpty(_PCNwBytesSent.InstanceName))
        {
            return (float)0;
        }

        float result;
        try
        {
            result = _PCNwBytesSent.NextValue();
        }
        catch
        {
            isPCNwBytesSentEnable = false;
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Gets the network queue length.
    /// </summary>
    /// <returns>System.Single.</returns>
    public float ReadQueueLength()
    {
        if (isCategoryEnable == false)
        {
            return (float)0;
        }
        if (!isQueueLengthEnable)
        {
            return (float)0;
        }
        if (string.IsNullOrEmpty(_PCNwQueueLength.InstanceName))
        {
            return (float)0;
        }

        float result;
        try
        {
            result = _PCNwQueueLength.NextValue();
        }
        catch
        {
            isQueueLengthEnable = false;
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Gets the network bytes sent again.
    /// </summary>
    /// <returns>System.Single.</returns>
    public float ReadBytesSentAgain()
    {

        if (isCategoryEnable == false)
        {
            return (float)0;
        }
        if (!isPCNwBytesSentEnable)
        {
            return (float)0;
        }
        if (string.IsNullOrEmpty(_PCNwBytesSent.InstanceName))
        {
            return (float)0;
        }

        float result;
        try
        {
            result = _PCNwBytesSent.NextValue();
        }
        catch
        {
            isPCNwBytesSentEnable = false;
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Gets the network bytes received again.
    /// </summary>
    /// <returns>System.Single.</returns>
    public float ReadBytesReceivedAgain()
    {
        if (isCategoryEnable == false)
        {
            return (float)0;
        }
        if (!isPCNwBytesReceivedEnable)
        {
            return (float)0;
        }
        if (string.IsNullOrEmpty(_PCNwBytesReceived.InstanceName))
        {
            return (float)0;
        }

        float result;
        try
        {
            result = _PCNwBytesReceived.NextValue();
        }
        catch
        {
            isPCNwBytesReceivedEnable = false;
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Gets the bandwidth sample.
    /// </summary>
    /// <returns>BandwidthSample.</returns>
    public BandwidthSample GetInfo()
    {
        return sample;
    }

    /// <summary>
    /// Creates the bandwidth sample.
    /// </summary>
    internal void CreateInfo()
    {
        // The sample takes the adapter type at the time it is created. A later change of adapter
        // does not replace it.
        sample = new BandwidthSample(GetInterfaceType());
    }

    /// <summary>
    /// Updates the bandwidth sample limits.
    /// </summary>
    /// <param name="upload">The upload value.</param>
    /// <param name="download">The download value.</param>
    internal void UpdateInfo(int upload, int download)
    {
        if (upload > sample.UploadLimit)
        {
            sample.UploadLimit = upload;
        }
        if (download > sample.DownloadLimit)
        {
            sample.DownloadLimit = download;
        }
    }

}
