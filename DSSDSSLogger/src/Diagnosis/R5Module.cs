namespace DSS.DSSLogger.Diagnosis
{
    /// <summary>
    /// The module whose patches PatchInformation lists.
    /// </summary>
    public enum R5Module
    {
        R5_NONE,
        R5_DM,
        R5_TM,
    }
}
