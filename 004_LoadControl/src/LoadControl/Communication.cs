/// <summary>
/// Adapter fields plus the download and upload limits passed into the rate controller.
/// </summary>
internal struct BandwidthSample
{
    internal int Index;
    internal int Type;
    internal int Mtu;
    internal int SpeedHigh;
    internal int SpeedLow;
    internal int Status;
    internal int AdminState;
    internal int DownloadLimit;
    internal int Reserved1;
    internal int Reserved2;
    internal int Reserved3;
    internal int UploadLimit;

    // Bounds the fuzzy rules grade their inputs against (lower < upper): cg/ch the highest upload and ck/cl the
    // highest download seen (kB/s), cc/cd the processor headroom (100 minus the load, in percent).
    internal int cc;
    internal int cd;
    internal int cg;
    internal int ch;
    internal int ck;
    internal int cl;
    // Floors the manual upload (cf) and download (cj) rates are not lowered below.
    internal int cf;
    internal int cj;

    /// <summary>
    /// A sample for an adapter of this type: the maxima are graded from the values LoadControl starts them at
    /// up to what such an adapter carries (a wireless one less than a wired one).
    /// </summary>
    internal BandwidthSample(System.Net.NetworkInformation.NetworkInterfaceType type) : this()
    {
        Type = (int)type;
        cc = 0;
        cd = 100;
        cg = LoadControl.LoadControl.uploadStartValue;
        ck = LoadControl.LoadControl.downloadStartValue;
        if (type == System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211)
        {
            ch = 1000;
            cl = 5000;
        }
        else
        {
            ch = 10000;
            cl = 50000;
        }
        cf = 5;
        cj = 5;
    }
}

namespace LoadControl
{
    public enum RulesResultType
    {
        Low = 1,
        Medium,
        High
    }
}
