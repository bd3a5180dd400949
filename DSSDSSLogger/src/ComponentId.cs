namespace DSS.DSSLogger
{
    /// <summary>
    /// Component ids that callers cast to ComponentType.
    /// </summary>
    public enum ComponentId
    {
        OptionManager = ComponentType.OptionManager,
    }
}
