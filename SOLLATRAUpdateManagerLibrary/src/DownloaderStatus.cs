namespace DSS.UpdateManagerLibrary
{
    /// <summary>
    /// State of a Downloader, as passed to DownloaderStatusChanged.
    /// </summary>
    public enum DownloaderStatus
    {
        Downloading,
        Failed,
        HashError,
        Finished,
        Canceled,
        /// <summary>
        /// The name 010 waits for; the same value as Finished.
        /// </summary>
        Final = Finished,
    }
}
