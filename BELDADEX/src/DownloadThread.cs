using System;

namespace BELDADEX
{
	/// <summary>
	/// Downloads DownloadUrl with WebDownload, reporting progress through ProgressCallback and handing the
	/// data to CompleteCallback, whose answer is the result of Download.
	/// </summary>
	public class DownloadThread
	{
		public string DownloadUrl = string.Empty;

		public event DownloadCompleteHandler CompleteCallback;
		public event DownloadProgressHandler ProgressCallback;

		/// <summary>
		/// Blocks until the download ends. False when nothing arrived; otherwise the answer of
		/// CompleteCallback (true when none is set). bytesProcessed is the count really read, so a handler
		/// can tell a download cut short from a whole one.
		/// </summary>
		public bool Download()
		{
			WebDownload webDownload = new WebDownload();
			byte[] data = webDownload.DownloadData(this.DownloadUrl, new DownloadProgressHandler(this.OnProgress));

			if (data == null || data.Length == 0)
				return false;

			DownloadCompleteHandler complete = this.CompleteCallback;
			if (complete == null)
				return true;

			return complete(data, webDownload.di.totalBytesRead);
		}

		private void OnProgress(int bytesRead, int totalBytes)
		{
			DownloadProgressHandler progress = this.ProgressCallback;
			if (progress != null)
				progress(bytesRead, totalBytes);
		}
	}
}
