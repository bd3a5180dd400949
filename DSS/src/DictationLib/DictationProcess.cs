/*
 * Lists a dictation's process steps; the manage file stores one by member name, and None, being 0,
 * is where a new work item starts.
 */
namespace DSS
{
    /// <summary>Process step a dictation is in.</summary>
    public enum DictationProcess
    {
        None = 0,
        New = 1,
        Nothing = 2,
        NA = 3,
        Undefined = 4,
        Idle = 5,
        Busy = 6,
        Editing = 7,
        CommitEditing = 8,
        EditedCompleted = 9,
        Transcription = 10,
        SpeechRecognition = 11,
        VoiceRecognition = 12,
        Applied = 13,
        Complete = 14,
    }
}
