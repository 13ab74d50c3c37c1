namespace SYDERA
{
    using System.Windows.Forms;

    /// <summary>
    /// The label the program places on its message forms for a longer text.
    /// </summary>
    public class CustomLabel : Label
    {
    }
}
