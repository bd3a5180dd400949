namespace DSS.GUIResourceLib
{
    /// <summary>
    /// Message ids by number, as FileOperationLib names them. Each one is the StringResourceIds
    /// id of the same number.
    /// </summary>
    public static class MessageID
    {
        public const int MsgID1988 = StringResourceIds.IDS_WARNING;
        public const int MsgID2100 = StringResourceIds.IDS_OTHER_TRANSCRIPTION_MESSAGE;
        public const int MsgID2101 = StringResourceIds.IDS_ERROR_STATUS_MESSAGE;
        public const int MsgID2102 = StringResourceIds.IDS_ERROR_STATUS_UPDATE_MESSAGE;
    }
}
