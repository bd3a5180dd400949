namespace DSS.UpdateManagerLibrary
{
    /// <summary>
    /// How a module is installed; matched against the management attribute of a feed module.
    /// </summary>
    public enum ManagementType
    {
        /// <summary>
        /// Firmware that is written into a device.
        /// </summary>
        Embedded,
    }
}
