namespace DSS.DeviceOperation
{
    /// <summary>
    /// Whether a setter only stages the settings in the SDK buffer or also sends them to the
    /// recorder. Each file names the staging choice its own way; those names are one value.
    /// </summary>
    public enum UpdateOption
    {
        /// <summary>The settings are staged in the buffer and sent to the recorder.</summary>
        ActivateSettings = 0,
        NO_BACKUP = ActivateSettings,

        /// <summary>The settings are only staged in the buffer; nothing is sent.</summary>
        SetDataToDVROnly = 1,
        Set = SetDataToDVROnly,
        None = SetDataToDVROnly,
        NoUpdate = SetDataToDVROnly,
        AUTO_UPDATE_OFF = SetDataToDVROnly,
        SetOnly = SetDataToDVROnly,
        OnlySetAtBuff = SetDataToDVROnly,
        ReserveSettings = SetDataToDVROnly,
        NoSend = SetDataToDVROnly
    }
}
