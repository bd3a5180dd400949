namespace DSS.DeviceOperation
{
    /// <summary>
    /// Sound quality of the WAV conversion done on wireless download, as the device reports it.
    /// </summary>
    public enum WAVConversionSoundQuality : ushort
    {
        UnSupport = 250,
        Standard = 0,
        High
    }
}
