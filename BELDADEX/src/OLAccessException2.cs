using System;

namespace BELDADEX
{
	/// <summary>
	/// Exception raised when the database were not able to change the
	/// created file's creation time.
	/// </summary>
	[Serializable] 
	public class OLAccessException2 : Exception
	{
		/// <summary>
		/// Carries only a message; there is no inner-exception constructor.
		/// </summary>
		public OLAccessException2( string message ) : base(message)
		{
		}
	}
}
