namespace SYDERA
{
    using System;

    /// <summary>Click and double click on the tray icon; the event arguments are MouseEventArgs.</summary>
    public delegate void ClickEventHandler(object sender, EventArgs e);

    /// <summary>A balloon of the tray icon was shown, closed, timed out or clicked.</summary>
    public delegate void BalloonEventHandler(object sender);

    /// <summary>The task bar was recreated and the tray icon must be added again.</summary>
    public delegate void ReloadEventHandler();
}
