/*
 * Numbers the columns of the list view from 0 to 21, with ten generic option columns among them,
 * so each column can be addressed by a fixed integer index.
 */
namespace DorviRel
{
    /// <summary>
    /// 一覧の列項目
    /// </summary>
    public enum ColumnItem
    {
        PriorityLevel = 0,
        FileName = 1,
        AuthorID = 2,
        WorkTypeID = 3,
        Folder = 4,
        Received = 5,
        Sender = 6,
        OptionItem01 = 7,
        OptionItem02 = 8,
        OptionItem03 = 9,
        OptionItem04 = 10,
        OptionItem05 = 11,
        OptionItem06 = 12,
        OptionItem07 = 13,
        OptionItem08 = 14,
        OptionItem09 = 15,
        OptionItem10 = 16,
        Transcriptionist = 17,
        TranscriptionCompleted = 18,
        Document = 19,
        Comment = 20,
        SentDate = 21,
    }
}
