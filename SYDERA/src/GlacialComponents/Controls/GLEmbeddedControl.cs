namespace GlacialComponents.Controls
{	
	/// <summary>
	/// Contract for controls embedded in a list sub item.  Holds the 
	/// currently active list control, sub item, and item.
	/// </summary>
	public interface GLEmbeddedControl
	{
		/// <summary>
		/// Set by the list control through GLLoad so that the control knows which cell it is
		/// editing.
		/// </summary>
		GLItem Item{get;set;}

		GLSubItem SubItem{get;set;}

		GlacialList ListControl{get;set;}

		/// <summary>
		/// The text that is written back into the sub item when editing ends.
		/// </summary>
		string GLReturnText();

		bool GLLoad( GLItem item, GLSubItem subItem, GlacialList listctrl );

		void GLUnload();
	}
}
