using System;
using SOLLATRA.UpdateManagerLibrary;

namespace DSS.UpdateManagerLibrary
{
    /// <summary>
    /// Raised when a download starts, retries or ends; end is true for the last call.
    /// </summary>
    public delegate void DownloaderStatusChangedEventHandler(Downloader sender, DownloaderStatus status, int failCount, bool end);

    /// <summary>
    /// Raised for each block read: size bytes of total have been written.
    /// </summary>
    public delegate void DownloaderInProgressEventHandler(Downloader sender, long size, long total);

    /// <summary>
    /// Raised for each failed try, with the number of failures so far.
    /// </summary>
    public delegate void DownloaderErrorEventHandler(Downloader sender, int failCount, Exception ex);
}
