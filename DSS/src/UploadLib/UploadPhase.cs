namespace DSS.UploadLib
{
    /// <summary>
    /// The stages of an upload.
    /// </summary>
    public enum UploadPhase
    {
        /// <summary>
        /// Lists the stages of an upload in the order they run; GetStartPercent relies on it.
        /// </summary>
        None = 0,
        Backup = 1,
        CopyToUploadCache = 2,
        OriginalFileDelete = 3,
        Complete = 4,
    }
}
