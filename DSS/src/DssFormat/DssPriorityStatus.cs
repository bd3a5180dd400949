namespace DSS.DssFormat
{
    /// <summary>Priority of a dictation.</summary>
    public enum DssPriorityStatus
    {
        Normal = 0,
        Priority = 1,
    }
}
