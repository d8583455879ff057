/*
 * Event data whose FileSaved field the constructor sets to say whether a downloaded file was
 * saved.
 */
using System;
namespace Cytanix.Interfaces
{
	public class DownloadEventArgs : EventArgs
    {
        public bool FileSaved;
        public DownloadEventArgs(bool fileSaved)
        {
            FileSaved = fileSaved;
        }
    }
}
