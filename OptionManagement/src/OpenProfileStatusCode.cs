namespace OptionManagement
{
    /// <summary>
    /// Outcome of loading a user file, ordered by severity (a later value is worse).
    /// </summary>
    public enum OpenProfileStatusCode
    {
        SUCCESS = 0,
        LASTTIME_SETTINGWASFAILED,
        LOAD_BACKUPFILE,
        LOAD_DEFAULTFILE,
        LOAD_FAIL,
    }
}
