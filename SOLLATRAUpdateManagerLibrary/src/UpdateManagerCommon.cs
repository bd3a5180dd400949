using DSS.DSSLogger;

namespace DSS.UpdateManagerLibrary
{
    /// <summary>
    /// What the update manager library's classes share.
    /// </summary>
    public static class UpdateManagerCommon
    {
        /// <summary>
        /// The update manager's log, written to the UpdateManager component's file.
        /// </summary>
        public static IDssLog Logger
        {
            get { return LogManager.GetFileLogger(ComponentType.UpdateManager); }
        }
    }
}
