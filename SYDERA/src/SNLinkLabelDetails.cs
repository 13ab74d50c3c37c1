namespace SYDERA
{
    using System.Windows.Forms;
    using GlacialComponents.Controls;

    /// <summary>
    /// The link shown in the last cell of a network row; it knows the row it sits in.
    /// </summary>
    public class SNLinkLabelDetails : LinkLabel
    {
        public GLItem ParentItem { get; set; }
    }
}
