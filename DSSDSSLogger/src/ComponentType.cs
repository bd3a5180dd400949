namespace DSS.DSSLogger
{
    /// <summary>
    /// The component that writes a log. Its name is the log file name (&lt;name&gt;.log) and the
    /// settings subkey under the logging registry key.
    /// </summary>
    public enum ComponentType
    {
        None,
        DictationModule,
        TranscriptionModule,
        NotificationManager,
        PlaybackControlWindow,
        DirectRecordingWindow,
        TranscribeBar,
        EmailFTP,
        OptionManager,
        UpdateManager,
        SpeechRecognition,
        SCPClient,
        ProfileConverter,
        DorviRel,
        /// <summary>
        /// The program's own log; Logger.LoggingEnable enables it under the DorviRel key.
        /// </summary>
        DAP = DorviRel,
        DORVETRO_CloudDesktopApp = DorviRel,
        GalraZo,
        COM_COMMON,
        COT_DEVICEOPERATION,
        DeviceOperation,
        SendReceiveOperation,
        DataTransferBetweenModules,
    }
}
