namespace DSS.DSSLogger
{
    /// <summary>
    /// The registry root a RegistryAccessor call reads or writes.
    /// </summary>
    public enum RegType
    {
        HKEY_LOCAL_MACHINE,
        HKEY_CURRENT_USER,
    }
}
