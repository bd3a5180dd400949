namespace DSS.GUIResourceLib
{
    /// <summary>
    /// Message ids by meaning, as FileOperationLib names them for the split dialogs. They are the
    /// StringResourceIds ids of the same dialogs in the edit path (MessageID).
    /// </summary>
    public static class SR
    {
        /// <summary>
        /// "{0} has the status {1}." ({0} file name, {1} status)
        /// </summary>
        public const int QST_FOP_UNACCEPTABLE_STATUS = StringResourceIds.IDS_ERROR_STATUS_MESSAGE;

        /// <summary>
        /// Asks whether to change the status and go on.
        /// </summary>
        public const int QST_CONTINUE_PROCESSING = StringResourceIds.IDS_ERROR_STATUS_UPDATE_MESSAGE;

        /// <summary>
        /// Title of these dialogs.
        /// </summary>
        public const int FORM_DSS = StringResourceIds.IDS_WARNING;

        /// <summary>
        /// Asks whether to go on with a file another typist works on ({0} file name, {1} typist).
        /// </summary>
        public const int QST_CONTINUE_EXECUE_OTHER_USER_FILE = StringResourceIds.IDS_OTHER_TRANSCRIPTION_MESSAGE;
    }
}
