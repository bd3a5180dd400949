namespace DSS.DSSLogger.Diagnosis
{
    /// <summary>
    /// The R7 install mode (registry InstallMode 0 or 1).
    /// </summary>
    public enum R7InstallMode
    {
        R7_STANDALONE,
        R7_WORKGROUP,
        R7_INVALID,
    }
}
