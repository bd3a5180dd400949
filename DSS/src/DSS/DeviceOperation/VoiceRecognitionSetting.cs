namespace DSS.DeviceOperation
{
    /// <summary>
    /// Voice recognition property of a recorder folder, as the device reports it.
    /// </summary>
    public enum VoiceRecognitionSetting
    {
        UnSupport = 250,
        Off = 0,
        On
    }
}
