namespace DSS
{
    /// <summary>Where a work item is kept.</summary>
    public enum LocationStatus
    {
        Local = 0,
        Server = 1,
        OnServer = 2,
        SharedFolder = 3,
    }
}
