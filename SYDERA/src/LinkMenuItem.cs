using System.Windows.Forms;

namespace SYDERA
{
    /// <summary>
    /// A tray menu item that carries the address it opens (SyncService.miLink_Click).
    /// </summary>
    public class LinkMenuItem : MenuItem
    {
        public string Url;
    }
}
