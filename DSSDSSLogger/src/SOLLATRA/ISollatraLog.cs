namespace SOLLATRA.SOLLATRALogger
{
    /// <summary>
    /// The DSS.DSSLogger log under its SOLLATRA name.
    /// </summary>
    public interface ISollatraLog : DSS.DSSLogger.IDssLog
    {
    }
}
