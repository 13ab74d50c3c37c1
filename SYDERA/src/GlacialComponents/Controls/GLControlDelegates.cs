using System;

namespace GlacialComponents.Controls
{
	/// <summary>
	/// Delegate for raising of the ListChanged Event.  This is used by the internal classes
	/// to indicate a change in the internal state.
	/// </summary>
	public delegate void ChangedEventHandler(object source, ChangedEventArgs e);
}
