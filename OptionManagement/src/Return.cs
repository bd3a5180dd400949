namespace OptionManagement
{
    /// <summary>
    /// Result of an option manager call. The parts name success in four ways; all four are the
    /// same value.
    /// </summary>
    public enum Return
    {
        retSuccess = 0,
        NoError = retSuccess,
        NORMAL = retSuccess,
        Success = retSuccess,
        retError = 1,
    }
}
