using System;

namespace BELDADEX
{
	/// <summary>
	/// Exception raised when wehter there is not enough disk space left to 
	/// create the store
	/// </summary>
	[Serializable] 
	public class OLNotEnoughDiskException : Exception
	{
		public OLNotEnoughDiskException( string message ) : base(message)
		{
		}
	}
}
