using System;

namespace BELDADEX
{
	/// <summary>
	/// Exception raised when the database is trying to do stuff while it has not been
	/// configured.
	/// </summary>
	[Serializable] 
	public class OLUnconfiguredException : Exception
	{
		public OLUnconfiguredException( string message ) : base(message)
		{
		}
	}
}
