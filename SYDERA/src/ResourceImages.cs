using System.Drawing;

namespace SYDERA
{
    /// <summary>Images the pages take from the system rather than from the program's resources.</summary>
    internal static class ResourceImages
    {
        /// <summary>The exclamation sign (the second failure page).</summary>
        internal static Image ExclamationImage()
        {
            return SystemIcons.Exclamation.ToBitmap();
        }
    }
}
