using System;

namespace BELDADEX
{
	/// <summary>
	/// Exception raised when the database encounteres security problems and cannot
	/// change the permissions.
	/// </summary>
	[Serializable] 
	public class OLAccessException1 : Exception
	{
		/// <summary>
		/// Carries only a message; there is no inner-exception constructor.
		/// </summary>
		public OLAccessException1( string message ) : base(message)
		{
		}
	}
}
