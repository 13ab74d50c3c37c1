using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace SYDERA
{
	/// <summary>
	/// Summary description for CustomListBox.
	/// This is an "owned draw" list box - see MSDN
	/// This family of of prodecures does some custom formatting of the list box strings
	/// </summary>
	public class CustomListBox : ListBox
	{
		String boldEntry;
		ArrayList greyEntries;

		/// <summary>
		/// Constructor
		/// </summary>
		public CustomListBox()
		{
			// Without owner draw mode OnDrawItem is never called, so bold and grey would not show.
			DrawMode = DrawMode.OwnerDrawFixed;	// drawn by a procedure - NOT by default system functions
			boldEntry = String.Empty;
		}

		/// <summary>
		/// The a specified entry is to be bolded, assign it to this string 
		/// </summary>
		public string BoldEntry
		{
			get
			{
				return boldEntry;
			}
			set
			{
				boldEntry = value;
			}
		}

		/// <summary>
		/// This stores a list of the "greyed" items
		/// </summary>
		public ArrayList GrayEntries
		{
			get
			{
				return greyEntries;
			}
			set
			{
				greyEntries = value;
			}
		}

		/// <summary>
		/// OVERRIDE: Draw the list items
		/// </summary>
		/// <param name="e"></param>
		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			Brush textBrush = null;
			Font boldFont   = null;

			bool             found;

			// text of normal items
			textBrush = Brushes.Black;

			// the font of the list item
			boldFont = e.Font;

			// paint the item background
			e.DrawBackground();

			// draw the item if we're not in design mode
			if(!DesignMode && e.Index >= 0)
			{
				// see if the string is bold
				if (Items[e.Index].ToString()== BoldEntry )
				{
					// Bold keeps the family and size of the item font; only the exact,
					// case-sensitive text matching BoldEntry gets it, and a bold match is never
					// greyed.
					boldFont = new Font(boldFont.FontFamily, boldFont.Size, FontStyle.Bold);
				}
				else
				{
					found = false;
					// With no grey list set, every item that is not bold is drawn regular in
					// black.
					if(greyEntries != null)
					{
						foreach(string s in greyEntries)
						{
							// Grey matching ignores case by lowering both sides; an entry in the
							// list that is not a string throws when the loop casts it.
							if(s.ToLower() == Items[e.Index].ToString().ToLower())
							{
								found = true;
								break;
							}
						}
					}
					if(found == true)
						textBrush = Brushes.Gray;
					else
						boldFont = new Font(boldFont.FontFamily,boldFont.Size,FontStyle.Regular );
				}

				// paint the text
				e.Graphics.DrawString (Items[e.Index].ToString() ,boldFont, textBrush, e.Bounds );
				}
		}
	}
}
