namespace DSS.DeviceOperation
{
    /// <summary>
    /// Clock format shown on the recorder, as the device reports it.
    /// </summary>
    public enum TimeFormat : int
    {
        UnSupport = 250,
        Hour12 = 0,
        Hour24
    }
}
