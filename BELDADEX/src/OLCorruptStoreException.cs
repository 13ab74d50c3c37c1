using System;

namespace BELDADEX
{
	/// <summary>
	/// Exception raised when error may be corrected by creating a clean item store.
	/// </summary>
	[Serializable] 
	public class OLCorruptStoreException : Exception
	{
		/// <summary>
		/// Carries only a message; there is no inner-exception constructor.
		/// </summary>
		public OLCorruptStoreException( string message ) : base(message)
		{
		}
	}
}
