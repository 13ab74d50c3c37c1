using System;

namespace BELDADEX
{
	/// <summary>
	/// Exception raised when the store is full.
	/// </summary>
	[Serializable] 
	public class OLStoreFullException : Exception
	{
		public OLStoreFullException( string message ) : base(message)
		{
		}
	}
}
