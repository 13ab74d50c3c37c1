namespace SYDERA
{
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Gives menu items an image index and a font (the tray menu's designer component). The tray menu sets no
    /// image (-1) and no font, so its items are drawn by the system as they are.
    /// </summary>
    public class MenuExtender : Component
    {
        private readonly Hashtable imageIndexes = new Hashtable();

        public MenuExtender(IContainer container)
        {
            container.Add(this);
        }

        public Font Font { get; set; }

        public bool SystemFont { get; set; }

        public void SetImageIndex(MenuItem menuItem, int index)
        {
            imageIndexes[menuItem] = index;
        }
    }
}
