/*
 * Platform contract to download a URL into a folder, reporting completion through an event.
 */
using System;

namespace Cytanix.Interfaces
{
	public interface IDownloader
	{
		void DownloadFile(string url, string folder);
		event EventHandler<DownloadEventArgs> OnFileDownloaded;
	}
}
