namespace SOLLATRA.SOLLATRALogger
{
    /// <summary>
    /// The DSS.DSSLogger components that the SOLLATRA parts log as, with the same values.
    /// </summary>
    public enum ComponentType
    {
        GalraZo = DSS.DSSLogger.ComponentType.GalraZo,
        COM_COMMON = DSS.DSSLogger.ComponentType.COM_COMMON,
        DataTransferBetweenModules = DSS.DSSLogger.ComponentType.DataTransferBetweenModules,
    }
}
