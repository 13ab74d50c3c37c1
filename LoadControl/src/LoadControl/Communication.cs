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

    // Bounds the fuzzy rules grade their inputs against (lower < upper): the highest upload and download seen
    // (kB/s) and the processor headroom (100 minus the load, in percent).
    internal int CpuHeadroomLower;
    internal int CpuHeadroomUpper;
    internal int UploadMaxLower;
    internal int UploadMaxUpper;
    internal int DownloadMaxLower;
    internal int DownloadMaxUpper;
    // Floors the manual upload and download rates are not lowered below.
    internal int UploadFloor;
    internal int DownloadFloor;

    /// <summary>
    /// A sample for an adapter of this type: the maxima are graded from the values LoadControl starts them at
    /// up to what such an adapter carries (a wireless one less than a wired one).
    /// </summary>
    internal BandwidthSample(System.Net.NetworkInformation.NetworkInterfaceType type) : this()
    {
        Type = (int)type;
        CpuHeadroomLower = 0;
        CpuHeadroomUpper = 100;
        UploadMaxLower = LoadControl.LoadControl.uploadStartValue;
        DownloadMaxLower = LoadControl.LoadControl.downloadStartValue;
        if (type == System.Net.NetworkInformation.NetworkInterfaceType.Wireless80211)
        {
            UploadMaxUpper = 1000;
            DownloadMaxUpper = 5000;
        }
        else
        {
            UploadMaxUpper = 10000;
            DownloadMaxUpper = 50000;
        }
        UploadFloor = 5;
        DownloadFloor = 5;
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
