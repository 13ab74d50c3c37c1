/*
 * Creates one ResourceManager for the embedded SYDERA.Properties.Resources on first access and
 * reads a single bitmap from it by name.
 */
namespace SYDERA.Properties
{
    using System.Drawing;
    using System.Resources;

    /// <summary>The program's named resources (Properties/Resources.resx): the images the licence page loads.</summary>
    internal static class Resources
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager
        {
            get
            {
                // The manager is built on the first access and reused afterwards.
                if (resourceMan == null)
                {
                    resourceMan = new ResourceManager("SYDERA.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static Bitmap v653new
        {
            // GetObject returns null for an unknown name, and the cast then yields null rather
            // than throwing.
            get { return (Bitmap)ResourceManager.GetObject("v653new"); }
        }
    }
}
