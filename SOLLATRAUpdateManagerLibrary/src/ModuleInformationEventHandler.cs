namespace DSS.UpdateManagerLibrary
{
    /// <summary>
    /// Raised when a module's download starts, retries or ends; end is true for the last call.
    /// </summary>
    public delegate void StatusChangedEventHandler(ModuleInformation info, ModuleStatus status, int failCount, bool end);

    /// <summary>
    /// Raised while a module downloads; progress is in percent.
    /// </summary>
    public delegate void InProgressEventHandler(ModuleInformation info, int progress, long curSize, long totalSize);

    /// <summary>
    /// Raised before a module's update runs.
    /// </summary>
    public delegate void UpdateBeginEventHandler(ModuleInformation info, string restartPath);

    /// <summary>
    /// Raised after a module's update has run, with its exit code.
    /// </summary>
    public delegate void UpdateEndEventHandler(ModuleInformation info, string restartPath, int exitCode);
}
