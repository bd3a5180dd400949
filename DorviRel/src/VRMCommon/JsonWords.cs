namespace VRMCommon
{
    /// <summary>
    /// One word of the speech recognition result the cloud puts into the dictation's zip
    /// ("&lt;audio id&gt;.json": the word objects, separated by commas).
    /// </summary>
    public class JsonWords
    {
        /// <summary>The recognised word.</summary>
        public string Word { get; set; }

        /// <summary>Start of the word in the audio, in 100-nanosecond units.</summary>
        public long Offset { get; set; }

        /// <summary>Length of the word in the audio, in 100-nanosecond units.</summary>
        public long Duration { get; set; }
    }
}
