/*
 * Exposes the Win32 GetDriveType function to code in the same assembly.
 */
namespace BELVITOR
{
	public sealed class DriveIO
	{
    [System.Runtime.InteropServices.DllImport("kernel32.dll", EntryPoint = "GetDriveType")]
    internal static extern int GetDriveType(string rootPathName);

    /// <summary>
    /// The constructor is private, so other classes cannot create instances.
    /// </summary>
    private DriveIO()
    {
    }
	}
}
