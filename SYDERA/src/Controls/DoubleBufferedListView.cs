namespace SYDERA.Controls
{
    using System.Windows.Forms;

    /// <summary>
    /// A ListView that paints through a back buffer, so the transfer list does not flicker while it is refreshed.
    /// </summary>
    public class DoubleBufferedListView : ListView
    {
        public DoubleBufferedListView()
        {
            DoubleBuffered = true;
        }
    }
}
