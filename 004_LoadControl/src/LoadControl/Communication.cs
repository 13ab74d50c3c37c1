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
