namespace DSS.DssFormat
{
    /// <summary>Process word of a dictation file's header (which step the dictation is in).</summary>
    public enum DssProcessWord : ushort
    {
        None = 0,
    }
}
