namespace DSS.DssFormat
{
    /// <summary>Object word of a dictation file's header (what kind of recording it holds).</summary>
    public enum DssObjectWord : ushort
    {
        None = 0,
    }
}
