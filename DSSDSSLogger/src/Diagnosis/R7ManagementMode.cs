namespace DSS.DSSLogger.Diagnosis
{
    /// <summary>
    /// How a workgroup R7 install is managed (registry ConfigManagementMode 0, 1 or 20).
    /// </summary>
    public enum R7ManagementMode
    {
        R7_INDIVIDUAL,
        R7_ALLUSERS,
        R7_SCP_MANAGEMENT,
        R7_INVALID,
    }
}
