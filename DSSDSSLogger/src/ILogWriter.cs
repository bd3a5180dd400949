namespace DSS.DSSLogger
{
    /// <summary>
    /// A target that diagnosis output is written to, one line at a time.
    /// </summary>
    interface ILogWriter
    {
        void WriteLine(string line);
    }
}
