namespace DSS.DssFormat
{
    /// <summary>Recording quality of a dictation file.</summary>
    public struct DssQualityDetail
    {
        /// <summary>Number of audio channels (0 when unknown).</summary>
        public int Channels;
    }
}
