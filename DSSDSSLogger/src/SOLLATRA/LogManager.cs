namespace SOLLATRA.SOLLATRALogger
{
    /// <summary>
    /// DSS.DSSLogger.LogManager under its SOLLATRA name.
    /// </summary>
    public static class LogManager
    {
        public static ISollatraLog GetFileLogger(ComponentType component)
        {
            return (ISollatraLog)DSS.DSSLogger.LogManager.GetFileLogger((DSS.DSSLogger.ComponentType)component);
        }
    }
}
