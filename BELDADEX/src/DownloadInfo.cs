using System;
using System.Collections;
using System.IO;
using System.Net;

namespace BELDADEX
{
	/// <summary>
	/// State of one WebDownload.DownloadData call, passed through its asynchronous callbacks.
	/// </summary>
	internal class DownloadInfo
	{
		public WebRequest requestor;
		public DownloadProgressHandler progress;

		/// <summary>Content-Length of the response; stays -1 when the server sends none.</summary>
		public int totalBytesToRead = -1;
		public byte[] responseBuffer;

		/// <summary>False when the length is unknown: the bytes are then collected in collectedBytes.</summary>
		public bool knownLength = true;
		public ArrayList collectedBytes;

		public Stream stream;
		public byte[] bufferRead = new byte[1024];
		public int totalBytesRead;
	}
}
