namespace DSS.DssFormat
{
    /// <summary>Lock attribute in a dictation file's header.</summary>
    public enum DssAttributeFlag
    {
        /// <summary>Not locked.</summary>
        Normal = 0,
        DSS_ATTRIBUTE_FALSE = Normal,
        Off = Normal,
        Unlock = Normal,
        /// <summary>Locked (read only).</summary>
        Lock = 1,
        Locked = Lock,
        On = Lock,
        ReadOnly = Lock,
    }
}
