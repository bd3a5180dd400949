namespace OptionManagement
{
    /// <summary>
    /// Which file the profile came from.
    /// </summary>
    public enum UseConfigFile
    {
        None = 0,
        LoginUser,
        Default,
    }
}
