namespace DSS.DSSLogger
{
    /// <summary>
    /// Logging level read from the registry (Level value 0-6). A message is written when its level
    /// is not above the set level.
    /// </summary>
    enum LevelType
    {
        LevelOff,
        LevelFatal,
        LevelError,
        LevelWarn,
        LevelInfo,
        LevelDebug,
        LevelAll,
    }
}
