namespace DSS.DssFormat
{
    /// <summary>Encryption state of a dictation file.</summary>
    public enum DssEncryptStatus
    {
        /// <summary>Not encrypted.</summary>
        Invalid = 0,
        /// <summary>Encrypted with a password.</summary>
        Valid = 1,
        Encrypted = Valid,
    }
}
