// Lookups of the strings this program keeps hidden in an embedded resource (q.dy is T1_Diag.StringEncrypter; LHelp.nl15
// and Trans.dy are the same kind of lookup in other builds of the main window). That resource does not ship, so every
// id answers string.Empty.
namespace T1_Diag
{
    internal static class StringEncrypter
    {
        internal static string dy(int id)
        {
            return string.Empty;
        }
    }
}

namespace SYDERA
{
    internal static class LHelp
    {
        internal static string nl15(string id)
        {
            return string.Empty;
        }
    }

    internal static class Trans
    {
        internal static string dy(int id)
        {
            return string.Empty;
        }
    }
}
