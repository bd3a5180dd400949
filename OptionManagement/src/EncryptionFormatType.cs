namespace OptionManagement
{
    /// <summary>
    /// Encryption format chosen for a dictation file.
    /// </summary>
    public enum EncryptionFormatType
    {
        None = 0,
    }
}
