namespace DSS.UpdateManagerLibrary
{
    /// <summary>
    /// Retry and timeout settings for the update manager's downloads.
    /// </summary>
    public class UpdateManagerSettings
    {
        /// <summary>
        /// Retries after the first failed try.
        /// </summary>
        public int MaximumRetries { get; set; } = 3;

        /// <summary>
        /// Wait before a retry, in seconds.
        /// </summary>
        public int RetryDelay { get; set; } = 5;

        /// <summary>
        /// Request and read/write timeout, in seconds.
        /// </summary>
        public int RequestTimeout { get; set; } = 100;
    }
}
