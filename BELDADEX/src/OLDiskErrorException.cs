using System;

namespace BELDADEX
{
	/// <summary>
	/// Exception raised when when non recoverable disk situations occures.
	/// </summary>
	[Serializable] 
	public class OLDiskErrorException : Exception
	{
		/// <summary>
		/// Carries only a message; there is no inner-exception constructor.
		/// </summary>
		public OLDiskErrorException( string message ) : base(message)
		{
		}
	}
}
