using System;

namespace DSS.DSSLogger.Diagnosis
{
    /// <summary>
    /// The R7 modules installed.
    /// </summary>
    [Flags]
    public enum R7Module
    {
        R7_NONE = 0,
        R7_DM = 1,
        R7_TM = 2,
    }
}
