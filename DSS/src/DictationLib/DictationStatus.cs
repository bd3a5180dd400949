namespace DSS
{
    /// <summary>State of a dictation within its process step.</summary>
    public enum DictationStatus
    {
        None = 0,
        Recording = 1,
        Pause = 2,
        /// <summary>The name 010 uses for a transcription put on hold.</summary>
        Pending = Pause,
        Finished = 3,
        Recorded = 4,
        InProgress = 5,
        Transcribing = 6,
        Complete = 7,
        /// <summary>The name 010 uses for a finished transcription.</summary>
        Completed = Complete,
        Canceled = 8,
        Editing = 9,
        Fixed = 10,
        Working = 11,
        Registered = 12,
        Rejected = 13,
        Backup = 14,
        BackedUp = 15,
        Uploaded = 16,
    }
}
