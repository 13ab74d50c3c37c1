/*
 * Loads button images by name from the assembly's embedded resources through one shared
 * ResourceManager; each property read fetches the image and casts it to Bitmap again.
 */
using System.Drawing;
using System.Resources;

namespace BELDADEX
{
	/// <summary>
	/// The button skins and icons SNButton draws, from UserFilesResources.resx.
	/// </summary>
	internal static class UserFilesResources
	{
		/// <summary>
		/// The base name has to match the namespace and resx name of the embedded resource set, or
		/// the lookups cannot find it.
		/// </summary>
		private static readonly ResourceManager resourceManager =
			new ResourceManager("BELDADEX.UserFilesResources", typeof(UserFilesResources).Assembly);

		internal static Bitmap button
		{
			get { return (Bitmap)resourceManager.GetObject("button"); }
		}

		internal static Bitmap button_over
		{
			get { return (Bitmap)resourceManager.GetObject("button_over"); }
		}

		internal static Bitmap button_click
		{
			get { return (Bitmap)resourceManager.GetObject("button_click"); }
		}

		internal static Bitmap next_next_icon
		{
			get { return (Bitmap)resourceManager.GetObject("next_next_icon"); }
		}

		internal static Bitmap previous_back_icon
		{
			get { return (Bitmap)resourceManager.GetObject("previous_back_icon"); }
		}
	}
}
