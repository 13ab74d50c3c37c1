namespace GlacialComponents.Controls
{
	/// <summary>
	/// This enum indicates the type of change that has occurred, and allows you specify which
	/// type of refreshing should occur.
	/// </summary>
	public enum ChangedTypes
	{
		/// <summary>
		/// Whole control redraw without a specific change.
		/// </summary>
		GeneralInvalidate,
		SubItemChanged,
		SubItemCollectionChanged,
		ItemChanged,
		ItemCollectionChanged,
		ColumnChanged,
		ColumnCollectionChanged,
		FocusedChanged,
		SelectionChanged,
		ColumnStateChanged
	}

	public enum ColumnStates
	{
		/// <summary>
		/// Visual state of a column header: normal, pressed or mouse-over.
		/// </summary>
		csNone,
		csPressed,
		csHot
	}
    
	/// <summary>
	/// All known/active embedded controls
	/// </summary>
	public enum GLActivatedEmbeddedTypes
	{
		/// <summary>
		/// None means no embedded editor is active. UserType means a custom GLEmbeddedControl is
		/// used.
		/// </summary>
		None,
		UserType,
		TextBox,
		ComboBox
	}

	/// <summary>
	/// Specify the way the control will be rendered.
	/// </summary>
	public enum GLControlStyles
	{
		Normal,
		SuperFlat,
		XP
	}
}
