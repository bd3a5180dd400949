namespace DSS.DssFormat
{
    /// <summary>Licence ID written in a dictation file's header.</summary>
    public enum DssLicenseID
    {
        DSS_UNCERTIFIED = 0,
        Minoza = 1,
        /// <summary>The licence that allows an upload; 010 names it AVR.</summary>
        SecureDictation = 2,
        AVR = SecureDictation,
        DP_Enterprise = 3,
    }
}
