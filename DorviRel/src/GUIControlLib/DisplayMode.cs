namespace DSS.GUIControlLib
{
    /// <summary>
    /// What the player bar is opened for.
    /// </summary>
    public enum DisplayMode
    {
        /// <summary>
        /// Transcribing a dictation from the cloud.
        /// </summary>
        TranscriptionMode,

        /// <summary>
        /// Playing a local dictation file on its own.
        /// </summary>
        StandAlonePlayerMode,
    }
}
