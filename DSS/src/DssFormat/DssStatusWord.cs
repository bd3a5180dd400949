namespace DSS.DssFormat
{
    /// <summary>Status word of a dictation file's header (the state within its step).</summary>
    public enum DssStatusWord : ushort
    {
        None = 0,
    }
}
