namespace SYDERA
{
    /// <summary>The proxy protocols the proxy page offers (their names are what GUIInterface.SetProxyServer takes).</summary>
    internal enum ProxyProtocols
    {
        HTTP,
        SOCKS5
    }
}
