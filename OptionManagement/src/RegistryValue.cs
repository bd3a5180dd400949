namespace OptionManagement
{
    /// <summary>
    /// Values written to the registry by the option manager.
    /// </summary>
    public static class RegistryValue
    {
        /// <summary>DSSOLE OLEType: linked.</summary>
        public const int OLEType_Linked = 2;
    }
}
