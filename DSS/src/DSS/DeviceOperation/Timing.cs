namespace DSS.DeviceOperation
{
    /// <summary>
    /// When the recorder asks for the PIN.
    /// </summary>
    public enum Timing
    {
        UnSupport = 250,
        PowerOn = 0,
        PowerOnAndSleepOut
    }
}
