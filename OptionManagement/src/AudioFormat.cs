namespace OptionManagement
{
    /// <summary>
    /// Audio format a dictation is converted to.
    /// </summary>
    public enum AudioFormat
    {
        None = 0,
        none = None,
        DS2,
        DVF,
        WAVE_16BIT,
    }
}
