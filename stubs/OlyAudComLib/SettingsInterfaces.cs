// Stand-in for the settings and capability interfaces of OlyAudComLib, the USB recorder SDK (COM).
// Generated member list: each setting is a plain property or get_/set_ pair over the recorder's store.
namespace OlyAudComLib
{
    using System;

    [System.Runtime.InteropServices.Guid("D27E602D-5D5A-4C0C-AB9F-9538251D7F3E")]
    public interface IOADvrSettings3
    {
        ushort Advanced_AuthorList_ActiveEntryNo { get; set; }
        byte Advanced_AuthorList_CurrentEntryCount { get; set; }
        oaLock Advanced_AuthorList_Lock { get; set; }
        bool Advanced_AuthorList_SelectionPrompt { get; set; }
        bool Advanced_AuthorList_SelectionPrompt_EnableFilter { get; set; }
        oaLock Advanced_AuthorList_SelectionPrompt_Lock { get; set; }
        oaDSSModes Advanced_Dictation_DSSMode { get; set; }
        byte Advanced_Dictation_DSSMode_Lock { get; set; }
        oaDownloadFileTypes Advanced_Dictation_DownloadFileType { get; set; }
        byte Advanced_Dictation_DownloadFileType_Lock { get; set; }
        oaRecordingOperations Advanced_Dictation_RecordingOperation { get; set; }
        byte Advanced_Dictation_RecordingOperation_Lock { get; set; }
        byte Advanced_Display_FileInformation { get; set; }
        byte Advanced_Display_FileInformation_Lock { get; set; }
        byte Advanced_Display_LEDColor_Lock { get; set; }
        byte Advanced_Display_LedColor_Lock { get; set; }
        byte Advanced_Display_LedColor_Play { get; set; }
        byte Advanced_Display_LedColor_WriteInsertRec { get; set; }
        byte Advanced_Display_LedColor_WriteOverwriteRec { get; set; }
        byte Advanced_Display_LowerArea { get; set; }
        byte Advanced_Display_LowerArea_Lock { get; set; }
        byte Advanced_Display_MiddleArea { get; set; }
        byte Advanced_Display_MiddleArea_Lock { get; set; }
        byte Advanced_Display_UpperArea { get; set; }
        byte Advanced_Display_UpperArea_Lock { get; set; }
        bool Advanced_Download_ClockSynchronization { get; set; }
        ushort Advanced_Download_Delete_Condition { get; set; }
        ushort Advanced_Download_Delete_PurgeDays { get; set; }
        bool Advanced_Download_EnableWirelessDownload { get; set; }
        byte Advanced_Download_EnableWirelessDownload_Lock { get; set; }
        bool Advanced_Download_Rename { get; set; }
        OA_DOWNLOAD_RENAME_ELEMENT Advanced_Download_RenameElement { get; set; }
        ushort Advanced_Download_RenameSeparator { get; set; }
        bool Advanced_Download_WAVConversion { get; set; }
        ushort Advanced_Download_WAVConversionSoundQuality { get; set; }
        OA_DOWNLOAD_WIRELESS_COMMUNICATION_SERVICE Advanced_Download_WirelessCommunicationService { get; set; }
        byte Advanced_FunctionButton_FunctionList_Lock { get; set; }
        byte Advanced_FunctionButton_Function_Lock { get; set; }
        byte Advanced_FunctionButton_RecButtonMode { get; set; }
        byte Advanced_FunctionButton_RecButtonMode_Lock { get; set; }
        byte Advanced_FunctionButton_SlideSwitchMode { get; set; }
        byte Advanced_FunctionButton_SlideSwitchMode_Lock { get; set; }
        oaSliderTypes Advanced_FunctionButton_SliderType { get; set; }
        byte Advanced_FunctionButton_SliderType_Lock { get; set; }
        oaBeepEvents Advanced_General_BeepEventType { get; set; }
        byte Advanced_General_BeepEventType_Lock { get; set; }
        bool Advanced_General_EnableRemovableMedia { get; set; }
        byte Advanced_General_EnableRemovableMedia_Lock { get; set; }
        bool Advanced_General_Permission_FileDelete { get; set; }
        byte Advanced_General_Permission_Lock { get; set; }
        bool Advanced_General_Permission_MenuSet { get; set; }
        bool Advanced_General_Permission_RewButton { get; set; }
        byte Advanced_General_PriorityLevel { get; set; }
        bool Advanced_General_SlideSwitchGuide { get; set; }
        byte Advanced_General_SlideSwitchGuide_Lock { get; set; }
        byte Advanced_General_SplashMessage_Lock { get; set; }
        string Advanced_General_SplashMessage_String { get; set; }
        byte Advanced_General_SplashMessage_Type { get; set; }
        byte Advanced_HandsFree_Destination { get; set; }
        bool Advanced_HandsFree_EnableAutoMicMode { get; set; }
        byte Advanced_HandsFree_FootPedalOperation { get; set; }
        byte Advanced_HandsFree_Lock { get; set; }
        byte Advanced_HandsFree_OperationType { get; set; }
        byte Advanced_MailProfileList_EntryCount { get; set; }
        byte Advanced_MailProfileList_Lock { get; set; }
        byte Advanced_Mail_Delete_Condition { get; set; }
        byte Advanced_Mail_Delete_Lock { get; set; }
        ushort Advanced_Mail_Delete_PurgeDays { get; set; }
        string Advanced_Mail_Message { get; set; }
        byte Advanced_Mail_Preset_Lock { get; set; }
        string Advanced_Mail_Subject { get; set; }
        bool Advanced_NetworkList_EnableWiFi { get; set; }
        byte Advanced_NetworkList_EnableWiFi_Lock { get; set; }
        byte Advanced_NetworkList_EntryCount { get; set; }
        byte Advanced_NetworkList_Lock { get; set; }
        bool Advanced_NetworkList_SendPrompt { get; set; }
        byte Advanced_NetworkList_SendPrompt_Lock { get; set; }
        bool Advanced_Security_Authentication_EnablePINAuth { get; set; }
        bool Advanced_Security_Authentication_EnableUINUnlock { get; set; }
        byte Advanced_Security_Authentication_Lock { get; set; }
        oaPINAuthModes Advanced_Security_Authentication_PINAuthMode { get; set; }
        byte Advanced_Security_Authentication_PINAuthTryCount { get; set; }
        bool Advanced_Security_DataLossPrevention { get; set; }
        byte Advanced_Security_DataLossPrevention_Lock { get; set; }
        byte Advanced_Security_PINCode_Lock { get; set; }
        byte Advanced_WorktypeList_ActiveEntryNo { get; set; }
        byte Advanced_WorktypeList_EntryCount { get; set; }
        bool Advanced_WorktypeList_SelectionPrompt { get; set; }
        byte Advanced_WorktypeList_SelectionPrompt_Lock { get; set; }
        byte Advanced_WorktypeList_Worktype_Lock { get; set; }
        bool Menu_Display_BackLight { get; set; }
        byte Menu_Display_BackLightTimer { get; set; }
        byte Menu_Display_BackLightTimer_Lock { get; set; }
        byte Menu_Display_BackLight_Lock { get; set; }
        bool Menu_Display_Backlight { get; set; }
        byte Menu_Display_Backlight_Lock { get; set; }
        oaBrightness Menu_Display_Brightness { get; set; }
        byte Menu_Display_Brightness_Lock { get; set; }
        byte Menu_Display_Contrast { get; set; }
        byte Menu_Display_Contrast_Lock { get; set; }
        byte Menu_Display_DateFormat { get; set; }
        byte Menu_Display_DateFormat_Lock { get; set; }
        byte Menu_Display_DimLightTime_Lock { get; set; }
        byte Menu_Display_DimLightTimer { get; set; }
        byte Menu_Display_DimLightTimer_Lock { get; set; }
        byte Menu_Display_DimLight_Time { get; set; }
        bool Menu_Display_LEDMode { get; set; }
        byte Menu_Display_LEDMode_Lock { get; set; }
        oaLanguages Menu_Display_Language { get; set; }
        byte Menu_Display_Language_Lock { get; set; }
        bool Menu_Display_LedMode { get; set; }
        byte Menu_Display_LedMode_Lock { get; set; }
        byte Menu_Display_LightingTime { get; set; }
        byte Menu_Display_LightingTime_Lock { get; set; }
        byte Menu_Display_TimeFormat { get; set; }
        byte Menu_Display_TimeFormat_Lock { get; set; }
        byte Menu_General_BeepSound { get; set; }
        byte Menu_General_CueReview_Lock { get; set; }
        bool Menu_General_CueReview_Sound { get; set; }
        oaCueReviewSpeed Menu_General_CueReview_Speed { get; set; }
        byte Menu_General_EnableBeep_Lock { get; set; }
        byte Menu_General_MediaType { get; set; }
        byte Menu_General_MediaType_Lock { get; set; }
        byte Menu_General_PowerSaveMode { get; set; }
        byte Menu_General_PowerSaveMode_Lock { get; set; }
        byte Menu_General_ReviewSkip { get; set; }
        byte Menu_General_ReviewSkip_Lock { get; set; }
        uint Menu_General_USBMode { get; set; }
        byte Menu_General_USBMode_Lock { get; set; }
        byte Menu_General_Volume { get; set; }
        byte Menu_Mail_Lock { get; set; }
        oaRecordingFormats Menu_Recording_Format { get; set; }
        byte Menu_Recording_Format_Lock { get; set; }
        byte Menu_Recording_MicrophoneMode { get; set; }
        byte Menu_Recording_MicrophoneMode_Lock { get; set; }
        oaMicrophoneSensitivity Menu_Recording_MicrophoneSensitivity { get; set; }
        byte Menu_Recording_MicrophoneSensitivity_Lock { get; set; }
        bool Menu_Recording_VCVAMode { get; set; }
        byte Menu_Recording_VCVAMode_Lock { get; set; }
        OA_AUTHORPROFILE get_Advanced_AuthorList_AuthorProfile(ushort key1);
        void set_Advanced_AuthorList_AuthorProfile(ushort key1, OA_AUTHORPROFILE value);
        oaLEDColor get_Advanced_Display_LEDColor(oaLEDColorOperation key1);
        void set_Advanced_Display_LEDColor(oaLEDColorOperation key1, oaLEDColor value);
        string get_Advanced_Download_DownloadPath(oaDeviceFolder key1);
        void set_Advanced_Download_DownloadPath(oaDeviceFolder key1, string value);
        OA_FOLDERPROPERTY get_Advanced_FolderPropertyList_FolderProperty(oaDeviceFolder key1);
        void set_Advanced_FolderPropertyList_FolderProperty(oaDeviceFolder key1, OA_FOLDERPROPERTY value);
        oaDvrFunctionID get_Advanced_FunctionButton_Function(oaButtonID key1, oaFunctionButtonMode key2);
        void set_Advanced_FunctionButton_Function(oaButtonID key1, oaFunctionButtonMode key2, oaDvrFunctionID value);
        oaHandsFreeFunctionID get_Advanced_HandsFree_Function(oaButtonID key1);
        void set_Advanced_HandsFree_Function(oaButtonID key1, oaHandsFreeFunctionID value);
        ushort get_Advanced_MailProfileList_AuthorId(ushort key1);
        void set_Advanced_MailProfileList_AuthorId(ushort key1, ushort value);
        OA_PROFILE_SMTPAUTH_INCOMING get_Advanced_MailProfileList_IncomingServer(ushort key1);
        void set_Advanced_MailProfileList_IncomingServer(ushort key1, OA_PROFILE_SMTPAUTH_INCOMING value);
        OA_PROFILE_SMTPAUTH_LOGON get_Advanced_MailProfileList_LogonInformation(ushort key1);
        void set_Advanced_MailProfileList_LogonInformation(ushort key1, OA_PROFILE_SMTPAUTH_LOGON value);
        string get_Advanced_MailProfileList_MailAddress(ushort key1);
        void set_Advanced_MailProfileList_MailAddress(ushort key1, string value);
        string get_Advanced_MailProfileList_ProfileName(ushort key1);
        void set_Advanced_MailProfileList_ProfileName(ushort key1, string value);
        bool get_Advanced_MailProfileList_SMTPAuthentication(ushort key1);
        void set_Advanced_MailProfileList_SMTPAuthentication(ushort key1, bool value);
        byte get_Advanced_MailProfileList_SMTPAuthenticationType(ushort key1);
        void set_Advanced_MailProfileList_SMTPAuthenticationType(ushort key1, byte value);
        OA_PROFILE_SERVER_INFORMATION get_Advanced_MailProfileList_ServerInformation(ushort key1);
        void set_Advanced_MailProfileList_ServerInformation(ushort key1, OA_PROFILE_SERVER_INFORMATION value);
        string get_Advanced_NetworkList_NetworkName(ushort key1);
        void set_Advanced_NetworkList_NetworkName(ushort key1, string value);
        OA_NETWORK_SECURITY_BASIC get_Advanced_NetworkList_SecurityBasic(ushort key1);
        void set_Advanced_NetworkList_SecurityBasic(ushort key1, OA_NETWORK_SECURITY_BASIC value);
        OA_NETWORK_SECURITY_ENTERPRISE get_Advanced_NetworkList_SecurityEnterprise(ushort key1);
        void set_Advanced_NetworkList_SecurityEnterprise(ushort key1, OA_NETWORK_SECURITY_ENTERPRISE value);
        oaNetworkSecurityType get_Advanced_NetworkList_SecurityType(ushort key1);
        OA_WORKTYPE get_Advanced_WorktypeList_WorkType(ushort key1);
        void set_Advanced_WorktypeList_WorkType(ushort key1, OA_WORKTYPE value);
        ushort get_Menu_Mail_ActiveMailProfileNo(ushort key1);
        void set_Menu_Mail_ActiveMailProfileNo(ushort key1, ushort value);
        string get_Menu_Mail_MailAddress(ushort key1, ushort key2);
        void set_Menu_Mail_MailAddress(ushort key1, ushort key2, string value);
        ushort get_Menu_Mail_AddressBookEntryCount(ushort author);
        oaHandsFreeFunctionID get_Advanced_HandsFree_Function(byte functionType);
        uint get_Advanced_FunctionButton_FunctionList(oaButtonID button, oaFunctionButtonMode mode);
        void set_Advanced_Security_PINCode(string oldPinCode, string newPinCode);
        void Export(string path);
        void Import(string path);
        void Reset();
        void Transfer();
    }

    [System.Runtime.InteropServices.Guid("13FAF8BA-D30A-4EC9-A36F-70B8A8998C7A")]
    public interface IOADvrCapabilities2
    {
        byte Advanced_AuthorList_MaxCount { get; set; }
        byte Advanced_Dictation_DSSModes_Supported { get; set; }
        byte Advanced_Dictation_DownloadFileTypes_Supported { get; set; }
        byte Advanced_Dictation_RecordingOperations_Supported { get; set; }
        byte Advanced_FolderPropertyList_FolderCount { get; set; }
        byte Advanced_FunctionButton_ButtonCount { get; set; }
        byte Advanced_FunctionButton_SliderTypes_Supported { get; set; }
        byte Advanced_General_BeepEventTypes_Supported { get; set; }
        byte Advanced_General_SplashMessage_Size { get; set; }
        byte Advanced_Security_Authentication_PINAuthModes_Supported { get; set; }
        byte Advanced_Security_Authentication_PINAuthTry_MaxCount { get; set; }
        oaEncryptionLevels Advanced_Security_FolderEncryption_Supported { get; set; }
        byte Advanced_WorktypeList_MaxCount { get; set; }
        byte Menu_Display_Languages_Supported { get; set; }
        byte Menu_General_File_FileMaxCount { get; set; }
        byte Menu_General_LCDContrast_MaxValue { get; set; }
        byte Menu_General_MediaTypes_Supported { get; set; }
        byte Menu_General_PowerSaveModes_Supported { get; set; }
        byte Menu_General_USBModes_Supported { get; set; }
        byte Menu_General_VoiceFolderFormats_Supported { get; set; }
        byte Menu_Playback_Volume_MaxValue { get; set; }
        byte Menu_Recording_Formats_Supported { get; set; }
        byte Menu_Recording_MicrophoneSensitivity_Supported { get; set; }
    }

    public interface IOARmSettings
    {
        byte Basic_General_ClickLock { get; set; }
    }

    [System.Runtime.InteropServices.Guid("309E18E0-ABB3-4A7B-B14C-CA492CEBF4A8")]
    public interface IOARmSettings2 : IOARmSettings
    {
        oaBeepSounds Basic_General_BeepSound { get; set; }
        bool Basic_General_ButtonClickSuppression { get; set; }
        bool Basic_General_EnableTrackBall { get; set; }
        bool Basic_General_EnableVolumeControl { get; set; }
        byte Basic_General_MicMotionControl { get; set; }
        byte Basic_General_MicStandDetection { get; set; }
        oaTrackBallSensitivity Basic_General_TrackBallSensitivity { get; set; }
        byte Basic_MicSetting_ActiveProfile { get; set; }
        oaFunctionID get_Basic_CustomButton_Function(oaButtonID button);
        OA_MICSETTINGPROFILE get_Basic_MicSetting_Profile(uint profileType);
        void set_Basic_CustomButton_Function(oaButtonID button, oaFunctionID function);
        void Transfer();
    }

    [System.Runtime.InteropServices.Guid("73ADD64C-9F40-4C22-A44C-4F6FE3D139E1")]
    public interface IOARmCapabilities2
    {
        byte Basic_MicSetting_ProfileType_Supported { get; set; }
        void Basic_CustomButton_CustomizableButtons_List(uint maxCount, ref oaButtonID first);
    }

    [System.Runtime.InteropServices.Guid("17B47D8B-6954-4213-AEB8-06F081BDE7B0")]
    public interface IOAFsCapabilities
    {
        oaUSBModes USBModes_Supported { get; set; }
    }

}
