namespace OptionManagement
{
    /// <summary>
    /// Registry root a value is read from.
    /// </summary>
    public enum RegType
    {
        HKEY_CURRENT_USER,
        HKEY_LOCAL_MACHINE,
    }
}
