namespace DSS.DssFormat
{
    /// <summary>A verbal comment (spoken heading) recorded in a dictation file.</summary>
    public struct DssVerbalComment
    {
        /// <summary>Start of the comment, in milliseconds.</summary>
        public int StartPosition;

        /// <summary>End of the comment, in milliseconds.</summary>
        public int EndPosition;
    }
}
