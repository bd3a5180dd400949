namespace DSS.UpdateManagerLibrary
{
    /// <summary>
    /// Download state of a module, kept in its XML under manager/status.
    /// </summary>
    public enum ModuleStatus
    {
        None,
        Downloading,
        /// <summary>
        /// The file is downloaded and its hash matches.
        /// </summary>
        Completed,
        /// <summary>
        /// The download failed or the hash did not match.
        /// </summary>
        Failed,
        /// <summary>
        /// The module has been applied; its downloaded files are no longer needed.
        /// </summary>
        Finished,
    }
}
