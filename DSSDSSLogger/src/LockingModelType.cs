namespace DSS.DSSLogger
{
    /// <summary>
    /// How the log file is held: opened for each line (Minimal) or kept open (Always).
    /// </summary>
    enum LockingModelType
    {
        LockingMinimal,
        LockingAlways,
    }
}
