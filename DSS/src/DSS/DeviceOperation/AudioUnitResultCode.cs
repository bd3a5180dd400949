namespace DSS.DeviceOperation
{
    /// <summary>
    /// Failures of the audio unit wrapper. AudioDevice returns them cast to ResultCode, so they
    /// take values outside ResultCode's own range.
    /// </summary>
    public enum AudioUnitResultCode
    {
        NullReferenceException = 0x1001,
        NotSupportedException,
        InvalidInput,
        ExceptionOccurred
    }
}
