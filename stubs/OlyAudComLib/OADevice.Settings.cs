// Stand-in for OlyAudComLib (USB recorder SDK): the settings and capabilities of the stand-in recorder,
// kept in its store so that what the project writes is read back.
namespace OlyAudComLib
{
    using System;

    public partial class OADevice
    {
        public OA_AUTHORPROFILE get_Advanced_AuthorList_AuthorProfile(ushort key1) { return this.store.Get<OA_AUTHORPROFILE>("Advanced_AuthorList_AuthorProfile|" + key1); }
        public void set_Advanced_AuthorList_AuthorProfile(ushort key1, OA_AUTHORPROFILE value) { this.store.Set("Advanced_AuthorList_AuthorProfile|" + key1, value); }
        public oaLEDColor get_Advanced_Display_LEDColor(oaLEDColorOperation key1) { return this.store.Get<oaLEDColor>("Advanced_Display_LEDColor|" + key1); }
        public void set_Advanced_Display_LEDColor(oaLEDColorOperation key1, oaLEDColor value) { this.store.Set("Advanced_Display_LEDColor|" + key1, value); }
        public string get_Advanced_Download_DownloadPath(oaDeviceFolder key1) { return this.store.Get<string>("Advanced_Download_DownloadPath|" + key1); }
        public void set_Advanced_Download_DownloadPath(oaDeviceFolder key1, string value) { this.store.Set("Advanced_Download_DownloadPath|" + key1, value); }
        public OA_FOLDERPROPERTY get_Advanced_FolderPropertyList_FolderProperty(oaDeviceFolder key1) { return this.store.Get<OA_FOLDERPROPERTY>("Advanced_FolderPropertyList_FolderProperty|" + key1); }
        public void set_Advanced_FolderPropertyList_FolderProperty(oaDeviceFolder key1, OA_FOLDERPROPERTY value) { this.store.Set("Advanced_FolderPropertyList_FolderProperty|" + key1, value); }
        public oaDvrFunctionID get_Advanced_FunctionButton_Function(oaButtonID key1, oaFunctionButtonMode key2) { return this.store.Get<oaDvrFunctionID>("Advanced_FunctionButton_Function|" + key1 + "|" + key2); }
        public void set_Advanced_FunctionButton_Function(oaButtonID key1, oaFunctionButtonMode key2, oaDvrFunctionID value) { this.store.Set("Advanced_FunctionButton_Function|" + key1 + "|" + key2, value); }
        public oaHandsFreeFunctionID get_Advanced_HandsFree_Function(oaButtonID key1) { return this.store.Get<oaHandsFreeFunctionID>("Advanced_HandsFree_Function|" + key1); }
        public void set_Advanced_HandsFree_Function(oaButtonID key1, oaHandsFreeFunctionID value) { this.store.Set("Advanced_HandsFree_Function|" + key1, value); }
        public ushort get_Advanced_MailProfileList_AuthorId(ushort key1) { return this.store.Get<ushort>("Advanced_MailProfileList_AuthorId|" + key1); }
        public void set_Advanced_MailProfileList_AuthorId(ushort key1, ushort value) { this.store.Set("Advanced_MailProfileList_AuthorId|" + key1, value); }
        public OA_PROFILE_SMTPAUTH_INCOMING get_Advanced_MailProfileList_IncomingServer(ushort key1) { return this.store.Get<OA_PROFILE_SMTPAUTH_INCOMING>("Advanced_MailProfileList_IncomingServer|" + key1); }
        public void set_Advanced_MailProfileList_IncomingServer(ushort key1, OA_PROFILE_SMTPAUTH_INCOMING value) { this.store.Set("Advanced_MailProfileList_IncomingServer|" + key1, value); }
        public OA_PROFILE_SMTPAUTH_LOGON get_Advanced_MailProfileList_LogonInformation(ushort key1) { return this.store.Get<OA_PROFILE_SMTPAUTH_LOGON>("Advanced_MailProfileList_LogonInformation|" + key1); }
        public void set_Advanced_MailProfileList_LogonInformation(ushort key1, OA_PROFILE_SMTPAUTH_LOGON value) { this.store.Set("Advanced_MailProfileList_LogonInformation|" + key1, value); }
        public string get_Advanced_MailProfileList_MailAddress(ushort key1) { return this.store.Get<string>("Advanced_MailProfileList_MailAddress|" + key1); }
        public void set_Advanced_MailProfileList_MailAddress(ushort key1, string value) { this.store.Set("Advanced_MailProfileList_MailAddress|" + key1, value); }
        public string get_Advanced_MailProfileList_ProfileName(ushort key1) { return this.store.Get<string>("Advanced_MailProfileList_ProfileName|" + key1); }
        public void set_Advanced_MailProfileList_ProfileName(ushort key1, string value) { this.store.Set("Advanced_MailProfileList_ProfileName|" + key1, value); }
        public bool get_Advanced_MailProfileList_SMTPAuthentication(ushort key1) { return this.store.Get<bool>("Advanced_MailProfileList_SMTPAuthentication|" + key1); }
        public void set_Advanced_MailProfileList_SMTPAuthentication(ushort key1, bool value) { this.store.Set("Advanced_MailProfileList_SMTPAuthentication|" + key1, value); }
        public byte get_Advanced_MailProfileList_SMTPAuthenticationType(ushort key1) { return this.store.Get<byte>("Advanced_MailProfileList_SMTPAuthenticationType|" + key1); }
        public void set_Advanced_MailProfileList_SMTPAuthenticationType(ushort key1, byte value) { this.store.Set("Advanced_MailProfileList_SMTPAuthenticationType|" + key1, value); }
        public OA_PROFILE_SERVER_INFORMATION get_Advanced_MailProfileList_ServerInformation(ushort key1) { return this.store.Get<OA_PROFILE_SERVER_INFORMATION>("Advanced_MailProfileList_ServerInformation|" + key1); }
        public void set_Advanced_MailProfileList_ServerInformation(ushort key1, OA_PROFILE_SERVER_INFORMATION value) { this.store.Set("Advanced_MailProfileList_ServerInformation|" + key1, value); }
        public string get_Advanced_NetworkList_NetworkName(ushort key1) { return this.store.Get<string>("Advanced_NetworkList_NetworkName|" + key1); }
        public void set_Advanced_NetworkList_NetworkName(ushort key1, string value) { this.store.Set("Advanced_NetworkList_NetworkName|" + key1, value); }
        public OA_NETWORK_SECURITY_BASIC get_Advanced_NetworkList_SecurityBasic(ushort key1) { return this.store.Get<OA_NETWORK_SECURITY_BASIC>("Advanced_NetworkList_SecurityBasic|" + key1); }
        public void set_Advanced_NetworkList_SecurityBasic(ushort key1, OA_NETWORK_SECURITY_BASIC value) { this.store.Set("Advanced_NetworkList_SecurityBasic|" + key1, value); }
        public OA_NETWORK_SECURITY_ENTERPRISE get_Advanced_NetworkList_SecurityEnterprise(ushort key1) { return this.store.Get<OA_NETWORK_SECURITY_ENTERPRISE>("Advanced_NetworkList_SecurityEnterprise|" + key1); }
        public void set_Advanced_NetworkList_SecurityEnterprise(ushort key1, OA_NETWORK_SECURITY_ENTERPRISE value) { this.store.Set("Advanced_NetworkList_SecurityEnterprise|" + key1, value); }
        public oaNetworkSecurityType get_Advanced_NetworkList_SecurityType(ushort key1) { return this.store.Get<oaNetworkSecurityType>("Advanced_NetworkList_SecurityType|" + key1); }
        public OA_WORKTYPE get_Advanced_WorktypeList_WorkType(ushort key1) { return this.store.Get<OA_WORKTYPE>("Advanced_WorktypeList_WorkType|" + key1); }
        public void set_Advanced_WorktypeList_WorkType(ushort key1, OA_WORKTYPE value) { this.store.Set("Advanced_WorktypeList_WorkType|" + key1, value); }
        public ushort get_Menu_Mail_ActiveMailProfileNo(ushort key1) { return this.store.Get<ushort>("Menu_Mail_ActiveMailProfileNo|" + key1); }
        public void set_Menu_Mail_ActiveMailProfileNo(ushort key1, ushort value) { this.store.Set("Menu_Mail_ActiveMailProfileNo|" + key1, value); }
        public string get_Menu_Mail_MailAddress(ushort key1, ushort key2) { return this.store.Get<string>("Menu_Mail_MailAddress|" + key1 + "|" + key2); }
        public void set_Menu_Mail_MailAddress(ushort key1, ushort key2, string value) { this.store.Set("Menu_Mail_MailAddress|" + key1 + "|" + key2, value); }
        public ushort Advanced_AuthorList_ActiveEntryNo { get { return this.store.Get<ushort>("Advanced_AuthorList_ActiveEntryNo"); } set { this.store.Set("Advanced_AuthorList_ActiveEntryNo", value); } }
        public byte Advanced_AuthorList_CurrentEntryCount { get { return this.store.Get<byte>("Advanced_AuthorList_CurrentEntryCount"); } set { this.store.Set("Advanced_AuthorList_CurrentEntryCount", value); } }
        public oaLock Advanced_AuthorList_Lock { get { return this.store.Get<oaLock>("Advanced_AuthorList_Lock"); } set { this.store.Set("Advanced_AuthorList_Lock", value); } }
        public bool Advanced_AuthorList_SelectionPrompt { get { return this.store.Get<bool>("Advanced_AuthorList_SelectionPrompt"); } set { this.store.Set("Advanced_AuthorList_SelectionPrompt", value); } }
        public bool Advanced_AuthorList_SelectionPrompt_EnableFilter { get { return this.store.Get<bool>("Advanced_AuthorList_SelectionPrompt_EnableFilter"); } set { this.store.Set("Advanced_AuthorList_SelectionPrompt_EnableFilter", value); } }
        public oaLock Advanced_AuthorList_SelectionPrompt_Lock { get { return this.store.Get<oaLock>("Advanced_AuthorList_SelectionPrompt_Lock"); } set { this.store.Set("Advanced_AuthorList_SelectionPrompt_Lock", value); } }
        public oaDSSModes Advanced_Dictation_DSSMode { get { return this.store.Get<oaDSSModes>("Advanced_Dictation_DSSMode"); } set { this.store.Set("Advanced_Dictation_DSSMode", value); } }
        public byte Advanced_Dictation_DSSMode_Lock { get { return this.store.Get<byte>("Advanced_Dictation_DSSMode_Lock"); } set { this.store.Set("Advanced_Dictation_DSSMode_Lock", value); } }
        public oaDownloadFileTypes Advanced_Dictation_DownloadFileType { get { return this.store.Get<oaDownloadFileTypes>("Advanced_Dictation_DownloadFileType"); } set { this.store.Set("Advanced_Dictation_DownloadFileType", value); } }
        public byte Advanced_Dictation_DownloadFileType_Lock { get { return this.store.Get<byte>("Advanced_Dictation_DownloadFileType_Lock"); } set { this.store.Set("Advanced_Dictation_DownloadFileType_Lock", value); } }
        public oaRecordingOperations Advanced_Dictation_RecordingOperation { get { return this.store.Get<oaRecordingOperations>("Advanced_Dictation_RecordingOperation"); } set { this.store.Set("Advanced_Dictation_RecordingOperation", value); } }
        public byte Advanced_Dictation_RecordingOperation_Lock { get { return this.store.Get<byte>("Advanced_Dictation_RecordingOperation_Lock"); } set { this.store.Set("Advanced_Dictation_RecordingOperation_Lock", value); } }
        public byte Advanced_Display_FileInformation { get { return this.store.Get<byte>("Advanced_Display_FileInformation"); } set { this.store.Set("Advanced_Display_FileInformation", value); } }
        public byte Advanced_Display_FileInformation_Lock { get { return this.store.Get<byte>("Advanced_Display_FileInformation_Lock"); } set { this.store.Set("Advanced_Display_FileInformation_Lock", value); } }
        public byte Advanced_Display_LEDColor_Lock { get { return this.store.Get<byte>("Advanced_Display_LEDColor_Lock"); } set { this.store.Set("Advanced_Display_LEDColor_Lock", value); } }
        public byte Advanced_Display_LedColor_Lock { get { return this.store.Get<byte>("Advanced_Display_LedColor_Lock"); } set { this.store.Set("Advanced_Display_LedColor_Lock", value); } }
        public byte Advanced_Display_LedColor_Play { get { return this.store.Get<byte>("Advanced_Display_LedColor_Play"); } set { this.store.Set("Advanced_Display_LedColor_Play", value); } }
        public byte Advanced_Display_LedColor_WriteInsertRec { get { return this.store.Get<byte>("Advanced_Display_LedColor_WriteInsertRec"); } set { this.store.Set("Advanced_Display_LedColor_WriteInsertRec", value); } }
        public byte Advanced_Display_LedColor_WriteOverwriteRec { get { return this.store.Get<byte>("Advanced_Display_LedColor_WriteOverwriteRec"); } set { this.store.Set("Advanced_Display_LedColor_WriteOverwriteRec", value); } }
        public byte Advanced_Display_LowerArea { get { return this.store.Get<byte>("Advanced_Display_LowerArea"); } set { this.store.Set("Advanced_Display_LowerArea", value); } }
        public byte Advanced_Display_LowerArea_Lock { get { return this.store.Get<byte>("Advanced_Display_LowerArea_Lock"); } set { this.store.Set("Advanced_Display_LowerArea_Lock", value); } }
        public byte Advanced_Display_MiddleArea { get { return this.store.Get<byte>("Advanced_Display_MiddleArea"); } set { this.store.Set("Advanced_Display_MiddleArea", value); } }
        public byte Advanced_Display_MiddleArea_Lock { get { return this.store.Get<byte>("Advanced_Display_MiddleArea_Lock"); } set { this.store.Set("Advanced_Display_MiddleArea_Lock", value); } }
        public byte Advanced_Display_UpperArea { get { return this.store.Get<byte>("Advanced_Display_UpperArea"); } set { this.store.Set("Advanced_Display_UpperArea", value); } }
        public byte Advanced_Display_UpperArea_Lock { get { return this.store.Get<byte>("Advanced_Display_UpperArea_Lock"); } set { this.store.Set("Advanced_Display_UpperArea_Lock", value); } }
        public bool Advanced_Download_ClockSynchronization { get { return this.store.Get<bool>("Advanced_Download_ClockSynchronization"); } set { this.store.Set("Advanced_Download_ClockSynchronization", value); } }
        public ushort Advanced_Download_Delete_Condition { get { return this.store.Get<ushort>("Advanced_Download_Delete_Condition"); } set { this.store.Set("Advanced_Download_Delete_Condition", value); } }
        public ushort Advanced_Download_Delete_PurgeDays { get { return this.store.Get<ushort>("Advanced_Download_Delete_PurgeDays"); } set { this.store.Set("Advanced_Download_Delete_PurgeDays", value); } }
        public bool Advanced_Download_EnableWirelessDownload { get { return this.store.Get<bool>("Advanced_Download_EnableWirelessDownload"); } set { this.store.Set("Advanced_Download_EnableWirelessDownload", value); } }
        public byte Advanced_Download_EnableWirelessDownload_Lock { get { return this.store.Get<byte>("Advanced_Download_EnableWirelessDownload_Lock"); } set { this.store.Set("Advanced_Download_EnableWirelessDownload_Lock", value); } }
        public bool Advanced_Download_Rename { get { return this.store.Get<bool>("Advanced_Download_Rename"); } set { this.store.Set("Advanced_Download_Rename", value); } }
        public OA_DOWNLOAD_RENAME_ELEMENT Advanced_Download_RenameElement { get { return this.store.Get<OA_DOWNLOAD_RENAME_ELEMENT>("Advanced_Download_RenameElement"); } set { this.store.Set("Advanced_Download_RenameElement", value); } }
        public ushort Advanced_Download_RenameSeparator { get { return this.store.Get<ushort>("Advanced_Download_RenameSeparator"); } set { this.store.Set("Advanced_Download_RenameSeparator", value); } }
        public bool Advanced_Download_WAVConversion { get { return this.store.Get<bool>("Advanced_Download_WAVConversion"); } set { this.store.Set("Advanced_Download_WAVConversion", value); } }
        public ushort Advanced_Download_WAVConversionSoundQuality { get { return this.store.Get<ushort>("Advanced_Download_WAVConversionSoundQuality"); } set { this.store.Set("Advanced_Download_WAVConversionSoundQuality", value); } }
        public OA_DOWNLOAD_WIRELESS_COMMUNICATION_SERVICE Advanced_Download_WirelessCommunicationService { get { return this.store.Get<OA_DOWNLOAD_WIRELESS_COMMUNICATION_SERVICE>("Advanced_Download_WirelessCommunicationService"); } set { this.store.Set("Advanced_Download_WirelessCommunicationService", value); } }
        public byte Advanced_FunctionButton_FunctionList_Lock { get { return this.store.Get<byte>("Advanced_FunctionButton_FunctionList_Lock"); } set { this.store.Set("Advanced_FunctionButton_FunctionList_Lock", value); } }
        public byte Advanced_FunctionButton_Function_Lock { get { return this.store.Get<byte>("Advanced_FunctionButton_Function_Lock"); } set { this.store.Set("Advanced_FunctionButton_Function_Lock", value); } }
        public byte Advanced_FunctionButton_RecButtonMode { get { return this.store.Get<byte>("Advanced_FunctionButton_RecButtonMode"); } set { this.store.Set("Advanced_FunctionButton_RecButtonMode", value); } }
        public byte Advanced_FunctionButton_RecButtonMode_Lock { get { return this.store.Get<byte>("Advanced_FunctionButton_RecButtonMode_Lock"); } set { this.store.Set("Advanced_FunctionButton_RecButtonMode_Lock", value); } }
        public byte Advanced_FunctionButton_SlideSwitchMode { get { return this.store.Get<byte>("Advanced_FunctionButton_SlideSwitchMode"); } set { this.store.Set("Advanced_FunctionButton_SlideSwitchMode", value); } }
        public byte Advanced_FunctionButton_SlideSwitchMode_Lock { get { return this.store.Get<byte>("Advanced_FunctionButton_SlideSwitchMode_Lock"); } set { this.store.Set("Advanced_FunctionButton_SlideSwitchMode_Lock", value); } }
        public oaSliderTypes Advanced_FunctionButton_SliderType { get { return this.store.Get<oaSliderTypes>("Advanced_FunctionButton_SliderType"); } set { this.store.Set("Advanced_FunctionButton_SliderType", value); } }
        public byte Advanced_FunctionButton_SliderType_Lock { get { return this.store.Get<byte>("Advanced_FunctionButton_SliderType_Lock"); } set { this.store.Set("Advanced_FunctionButton_SliderType_Lock", value); } }
        public oaBeepEvents Advanced_General_BeepEventType { get { return this.store.Get<oaBeepEvents>("Advanced_General_BeepEventType"); } set { this.store.Set("Advanced_General_BeepEventType", value); } }
        public byte Advanced_General_BeepEventType_Lock { get { return this.store.Get<byte>("Advanced_General_BeepEventType_Lock"); } set { this.store.Set("Advanced_General_BeepEventType_Lock", value); } }
        public bool Advanced_General_EnableRemovableMedia { get { return this.store.Get<bool>("Advanced_General_EnableRemovableMedia"); } set { this.store.Set("Advanced_General_EnableRemovableMedia", value); } }
        public byte Advanced_General_EnableRemovableMedia_Lock { get { return this.store.Get<byte>("Advanced_General_EnableRemovableMedia_Lock"); } set { this.store.Set("Advanced_General_EnableRemovableMedia_Lock", value); } }
        public bool Advanced_General_Permission_FileDelete { get { return this.store.Get<bool>("Advanced_General_Permission_FileDelete"); } set { this.store.Set("Advanced_General_Permission_FileDelete", value); } }
        public byte Advanced_General_Permission_Lock { get { return this.store.Get<byte>("Advanced_General_Permission_Lock"); } set { this.store.Set("Advanced_General_Permission_Lock", value); } }
        public bool Advanced_General_Permission_MenuSet { get { return this.store.Get<bool>("Advanced_General_Permission_MenuSet"); } set { this.store.Set("Advanced_General_Permission_MenuSet", value); } }
        public bool Advanced_General_Permission_RewButton { get { return this.store.Get<bool>("Advanced_General_Permission_RewButton"); } set { this.store.Set("Advanced_General_Permission_RewButton", value); } }
        public byte Advanced_General_PriorityLevel { get { return this.store.Get<byte>("Advanced_General_PriorityLevel"); } set { this.store.Set("Advanced_General_PriorityLevel", value); } }
        public bool Advanced_General_SlideSwitchGuide { get { return this.store.Get<bool>("Advanced_General_SlideSwitchGuide"); } set { this.store.Set("Advanced_General_SlideSwitchGuide", value); } }
        public byte Advanced_General_SlideSwitchGuide_Lock { get { return this.store.Get<byte>("Advanced_General_SlideSwitchGuide_Lock"); } set { this.store.Set("Advanced_General_SlideSwitchGuide_Lock", value); } }
        public byte Advanced_General_SplashMessage_Lock { get { return this.store.Get<byte>("Advanced_General_SplashMessage_Lock"); } set { this.store.Set("Advanced_General_SplashMessage_Lock", value); } }
        public string Advanced_General_SplashMessage_String { get { return this.store.Get<string>("Advanced_General_SplashMessage_String"); } set { this.store.Set("Advanced_General_SplashMessage_String", value); } }
        public byte Advanced_General_SplashMessage_Type { get { return this.store.Get<byte>("Advanced_General_SplashMessage_Type"); } set { this.store.Set("Advanced_General_SplashMessage_Type", value); } }
        public byte Advanced_HandsFree_Destination { get { return this.store.Get<byte>("Advanced_HandsFree_Destination"); } set { this.store.Set("Advanced_HandsFree_Destination", value); } }
        public bool Advanced_HandsFree_EnableAutoMicMode { get { return this.store.Get<bool>("Advanced_HandsFree_EnableAutoMicMode"); } set { this.store.Set("Advanced_HandsFree_EnableAutoMicMode", value); } }
        public byte Advanced_HandsFree_FootPedalOperation { get { return this.store.Get<byte>("Advanced_HandsFree_FootPedalOperation"); } set { this.store.Set("Advanced_HandsFree_FootPedalOperation", value); } }
        public byte Advanced_HandsFree_Lock { get { return this.store.Get<byte>("Advanced_HandsFree_Lock"); } set { this.store.Set("Advanced_HandsFree_Lock", value); } }
        public byte Advanced_HandsFree_OperationType { get { return this.store.Get<byte>("Advanced_HandsFree_OperationType"); } set { this.store.Set("Advanced_HandsFree_OperationType", value); } }
        public byte Advanced_MailProfileList_EntryCount { get { return this.store.Get<byte>("Advanced_MailProfileList_EntryCount"); } set { this.store.Set("Advanced_MailProfileList_EntryCount", value); } }
        public byte Advanced_MailProfileList_Lock { get { return this.store.Get<byte>("Advanced_MailProfileList_Lock"); } set { this.store.Set("Advanced_MailProfileList_Lock", value); } }
        public byte Advanced_Mail_Delete_Condition { get { return this.store.Get<byte>("Advanced_Mail_Delete_Condition"); } set { this.store.Set("Advanced_Mail_Delete_Condition", value); } }
        public byte Advanced_Mail_Delete_Lock { get { return this.store.Get<byte>("Advanced_Mail_Delete_Lock"); } set { this.store.Set("Advanced_Mail_Delete_Lock", value); } }
        public ushort Advanced_Mail_Delete_PurgeDays { get { return this.store.Get<ushort>("Advanced_Mail_Delete_PurgeDays"); } set { this.store.Set("Advanced_Mail_Delete_PurgeDays", value); } }
        public string Advanced_Mail_Message { get { return this.store.Get<string>("Advanced_Mail_Message"); } set { this.store.Set("Advanced_Mail_Message", value); } }
        public byte Advanced_Mail_Preset_Lock { get { return this.store.Get<byte>("Advanced_Mail_Preset_Lock"); } set { this.store.Set("Advanced_Mail_Preset_Lock", value); } }
        public string Advanced_Mail_Subject { get { return this.store.Get<string>("Advanced_Mail_Subject"); } set { this.store.Set("Advanced_Mail_Subject", value); } }
        public bool Advanced_NetworkList_EnableWiFi { get { return this.store.Get<bool>("Advanced_NetworkList_EnableWiFi"); } set { this.store.Set("Advanced_NetworkList_EnableWiFi", value); } }
        public byte Advanced_NetworkList_EnableWiFi_Lock { get { return this.store.Get<byte>("Advanced_NetworkList_EnableWiFi_Lock"); } set { this.store.Set("Advanced_NetworkList_EnableWiFi_Lock", value); } }
        public byte Advanced_NetworkList_EntryCount { get { return this.store.Get<byte>("Advanced_NetworkList_EntryCount"); } set { this.store.Set("Advanced_NetworkList_EntryCount", value); } }
        public byte Advanced_NetworkList_Lock { get { return this.store.Get<byte>("Advanced_NetworkList_Lock"); } set { this.store.Set("Advanced_NetworkList_Lock", value); } }
        public bool Advanced_NetworkList_SendPrompt { get { return this.store.Get<bool>("Advanced_NetworkList_SendPrompt"); } set { this.store.Set("Advanced_NetworkList_SendPrompt", value); } }
        public byte Advanced_NetworkList_SendPrompt_Lock { get { return this.store.Get<byte>("Advanced_NetworkList_SendPrompt_Lock"); } set { this.store.Set("Advanced_NetworkList_SendPrompt_Lock", value); } }
        public bool Advanced_Security_Authentication_EnablePINAuth { get { return this.store.Get<bool>("Advanced_Security_Authentication_EnablePINAuth"); } set { this.store.Set("Advanced_Security_Authentication_EnablePINAuth", value); } }
        public bool Advanced_Security_Authentication_EnableUINUnlock { get { return this.store.Get<bool>("Advanced_Security_Authentication_EnableUINUnlock"); } set { this.store.Set("Advanced_Security_Authentication_EnableUINUnlock", value); } }
        public byte Advanced_Security_Authentication_Lock { get { return this.store.Get<byte>("Advanced_Security_Authentication_Lock"); } set { this.store.Set("Advanced_Security_Authentication_Lock", value); } }
        public oaPINAuthModes Advanced_Security_Authentication_PINAuthMode { get { return this.store.Get<oaPINAuthModes>("Advanced_Security_Authentication_PINAuthMode"); } set { this.store.Set("Advanced_Security_Authentication_PINAuthMode", value); } }
        public byte Advanced_Security_Authentication_PINAuthTryCount { get { return this.store.Get<byte>("Advanced_Security_Authentication_PINAuthTryCount"); } set { this.store.Set("Advanced_Security_Authentication_PINAuthTryCount", value); } }
        public bool Advanced_Security_DataLossPrevention { get { return this.store.Get<bool>("Advanced_Security_DataLossPrevention"); } set { this.store.Set("Advanced_Security_DataLossPrevention", value); } }
        public byte Advanced_Security_DataLossPrevention_Lock { get { return this.store.Get<byte>("Advanced_Security_DataLossPrevention_Lock"); } set { this.store.Set("Advanced_Security_DataLossPrevention_Lock", value); } }
        public byte Advanced_Security_PINCode_Lock { get { return this.store.Get<byte>("Advanced_Security_PINCode_Lock"); } set { this.store.Set("Advanced_Security_PINCode_Lock", value); } }
        public byte Advanced_WorktypeList_ActiveEntryNo { get { return this.store.Get<byte>("Advanced_WorktypeList_ActiveEntryNo"); } set { this.store.Set("Advanced_WorktypeList_ActiveEntryNo", value); } }
        public byte Advanced_WorktypeList_EntryCount { get { return this.store.Get<byte>("Advanced_WorktypeList_EntryCount"); } set { this.store.Set("Advanced_WorktypeList_EntryCount", value); } }
        public bool Advanced_WorktypeList_SelectionPrompt { get { return this.store.Get<bool>("Advanced_WorktypeList_SelectionPrompt"); } set { this.store.Set("Advanced_WorktypeList_SelectionPrompt", value); } }
        public byte Advanced_WorktypeList_SelectionPrompt_Lock { get { return this.store.Get<byte>("Advanced_WorktypeList_SelectionPrompt_Lock"); } set { this.store.Set("Advanced_WorktypeList_SelectionPrompt_Lock", value); } }
        public byte Advanced_WorktypeList_Worktype_Lock { get { return this.store.Get<byte>("Advanced_WorktypeList_Worktype_Lock"); } set { this.store.Set("Advanced_WorktypeList_Worktype_Lock", value); } }
        public bool Menu_Display_BackLight { get { return this.store.Get<bool>("Menu_Display_BackLight"); } set { this.store.Set("Menu_Display_BackLight", value); } }
        public byte Menu_Display_BackLightTimer { get { return this.store.Get<byte>("Menu_Display_BackLightTimer"); } set { this.store.Set("Menu_Display_BackLightTimer", value); } }
        public byte Menu_Display_BackLightTimer_Lock { get { return this.store.Get<byte>("Menu_Display_BackLightTimer_Lock"); } set { this.store.Set("Menu_Display_BackLightTimer_Lock", value); } }
        public byte Menu_Display_BackLight_Lock { get { return this.store.Get<byte>("Menu_Display_BackLight_Lock"); } set { this.store.Set("Menu_Display_BackLight_Lock", value); } }
        public bool Menu_Display_Backlight { get { return this.store.Get<bool>("Menu_Display_Backlight"); } set { this.store.Set("Menu_Display_Backlight", value); } }
        public byte Menu_Display_Backlight_Lock { get { return this.store.Get<byte>("Menu_Display_Backlight_Lock"); } set { this.store.Set("Menu_Display_Backlight_Lock", value); } }
        public oaBrightness Menu_Display_Brightness { get { return this.store.Get<oaBrightness>("Menu_Display_Brightness"); } set { this.store.Set("Menu_Display_Brightness", value); } }
        public byte Menu_Display_Brightness_Lock { get { return this.store.Get<byte>("Menu_Display_Brightness_Lock"); } set { this.store.Set("Menu_Display_Brightness_Lock", value); } }
        public byte Menu_Display_Contrast { get { return this.store.Get<byte>("Menu_Display_Contrast"); } set { this.store.Set("Menu_Display_Contrast", value); } }
        public byte Menu_Display_Contrast_Lock { get { return this.store.Get<byte>("Menu_Display_Contrast_Lock"); } set { this.store.Set("Menu_Display_Contrast_Lock", value); } }
        public byte Menu_Display_DateFormat { get { return this.store.Get<byte>("Menu_Display_DateFormat"); } set { this.store.Set("Menu_Display_DateFormat", value); } }
        public byte Menu_Display_DateFormat_Lock { get { return this.store.Get<byte>("Menu_Display_DateFormat_Lock"); } set { this.store.Set("Menu_Display_DateFormat_Lock", value); } }
        public byte Menu_Display_DimLightTime_Lock { get { return this.store.Get<byte>("Menu_Display_DimLightTime_Lock"); } set { this.store.Set("Menu_Display_DimLightTime_Lock", value); } }
        public byte Menu_Display_DimLightTimer { get { return this.store.Get<byte>("Menu_Display_DimLightTimer"); } set { this.store.Set("Menu_Display_DimLightTimer", value); } }
        public byte Menu_Display_DimLightTimer_Lock { get { return this.store.Get<byte>("Menu_Display_DimLightTimer_Lock"); } set { this.store.Set("Menu_Display_DimLightTimer_Lock", value); } }
        public byte Menu_Display_DimLight_Time { get { return this.store.Get<byte>("Menu_Display_DimLight_Time"); } set { this.store.Set("Menu_Display_DimLight_Time", value); } }
        public bool Menu_Display_LEDMode { get { return this.store.Get<bool>("Menu_Display_LEDMode"); } set { this.store.Set("Menu_Display_LEDMode", value); } }
        public byte Menu_Display_LEDMode_Lock { get { return this.store.Get<byte>("Menu_Display_LEDMode_Lock"); } set { this.store.Set("Menu_Display_LEDMode_Lock", value); } }
        public oaLanguages Menu_Display_Language { get { return this.store.Get<oaLanguages>("Menu_Display_Language"); } set { this.store.Set("Menu_Display_Language", value); } }
        public byte Menu_Display_Language_Lock { get { return this.store.Get<byte>("Menu_Display_Language_Lock"); } set { this.store.Set("Menu_Display_Language_Lock", value); } }
        public bool Menu_Display_LedMode { get { return this.store.Get<bool>("Menu_Display_LedMode"); } set { this.store.Set("Menu_Display_LedMode", value); } }
        public byte Menu_Display_LedMode_Lock { get { return this.store.Get<byte>("Menu_Display_LedMode_Lock"); } set { this.store.Set("Menu_Display_LedMode_Lock", value); } }
        public byte Menu_Display_LightingTime { get { return this.store.Get<byte>("Menu_Display_LightingTime"); } set { this.store.Set("Menu_Display_LightingTime", value); } }
        public byte Menu_Display_LightingTime_Lock { get { return this.store.Get<byte>("Menu_Display_LightingTime_Lock"); } set { this.store.Set("Menu_Display_LightingTime_Lock", value); } }
        public byte Menu_Display_TimeFormat { get { return this.store.Get<byte>("Menu_Display_TimeFormat"); } set { this.store.Set("Menu_Display_TimeFormat", value); } }
        public byte Menu_Display_TimeFormat_Lock { get { return this.store.Get<byte>("Menu_Display_TimeFormat_Lock"); } set { this.store.Set("Menu_Display_TimeFormat_Lock", value); } }
        public byte Menu_General_BeepSound { get { return this.store.Get<byte>("Menu_General_BeepSound"); } set { this.store.Set("Menu_General_BeepSound", value); } }
        public byte Menu_General_CueReview_Lock { get { return this.store.Get<byte>("Menu_General_CueReview_Lock"); } set { this.store.Set("Menu_General_CueReview_Lock", value); } }
        public bool Menu_General_CueReview_Sound { get { return this.store.Get<bool>("Menu_General_CueReview_Sound"); } set { this.store.Set("Menu_General_CueReview_Sound", value); } }
        public oaCueReviewSpeed Menu_General_CueReview_Speed { get { return this.store.Get<oaCueReviewSpeed>("Menu_General_CueReview_Speed"); } set { this.store.Set("Menu_General_CueReview_Speed", value); } }
        public byte Menu_General_EnableBeep_Lock { get { return this.store.Get<byte>("Menu_General_EnableBeep_Lock"); } set { this.store.Set("Menu_General_EnableBeep_Lock", value); } }
        public byte Menu_General_MediaType { get { return this.store.Get<byte>("Menu_General_MediaType"); } set { this.store.Set("Menu_General_MediaType", value); } }
        public byte Menu_General_MediaType_Lock { get { return this.store.Get<byte>("Menu_General_MediaType_Lock"); } set { this.store.Set("Menu_General_MediaType_Lock", value); } }
        public byte Menu_General_PowerSaveMode { get { return this.store.Get<byte>("Menu_General_PowerSaveMode"); } set { this.store.Set("Menu_General_PowerSaveMode", value); } }
        public byte Menu_General_PowerSaveMode_Lock { get { return this.store.Get<byte>("Menu_General_PowerSaveMode_Lock"); } set { this.store.Set("Menu_General_PowerSaveMode_Lock", value); } }
        public byte Menu_General_ReviewSkip { get { return this.store.Get<byte>("Menu_General_ReviewSkip"); } set { this.store.Set("Menu_General_ReviewSkip", value); } }
        public byte Menu_General_ReviewSkip_Lock { get { return this.store.Get<byte>("Menu_General_ReviewSkip_Lock"); } set { this.store.Set("Menu_General_ReviewSkip_Lock", value); } }
        public uint Menu_General_USBMode { get { return this.store.Get<uint>("Menu_General_USBMode"); } set { this.store.Set("Menu_General_USBMode", value); } }
        public byte Menu_General_USBMode_Lock { get { return this.store.Get<byte>("Menu_General_USBMode_Lock"); } set { this.store.Set("Menu_General_USBMode_Lock", value); } }
        public byte Menu_General_Volume { get { return this.store.Get<byte>("Menu_General_Volume"); } set { this.store.Set("Menu_General_Volume", value); } }
        public byte Menu_Mail_Lock { get { return this.store.Get<byte>("Menu_Mail_Lock"); } set { this.store.Set("Menu_Mail_Lock", value); } }
        public oaRecordingFormats Menu_Recording_Format { get { return this.store.Get<oaRecordingFormats>("Menu_Recording_Format"); } set { this.store.Set("Menu_Recording_Format", value); } }
        public byte Menu_Recording_Format_Lock { get { return this.store.Get<byte>("Menu_Recording_Format_Lock"); } set { this.store.Set("Menu_Recording_Format_Lock", value); } }
        public byte Menu_Recording_MicrophoneMode { get { return this.store.Get<byte>("Menu_Recording_MicrophoneMode"); } set { this.store.Set("Menu_Recording_MicrophoneMode", value); } }
        public byte Menu_Recording_MicrophoneMode_Lock { get { return this.store.Get<byte>("Menu_Recording_MicrophoneMode_Lock"); } set { this.store.Set("Menu_Recording_MicrophoneMode_Lock", value); } }
        public oaMicrophoneSensitivity Menu_Recording_MicrophoneSensitivity { get { return this.store.Get<oaMicrophoneSensitivity>("Menu_Recording_MicrophoneSensitivity"); } set { this.store.Set("Menu_Recording_MicrophoneSensitivity", value); } }
        public byte Menu_Recording_MicrophoneSensitivity_Lock { get { return this.store.Get<byte>("Menu_Recording_MicrophoneSensitivity_Lock"); } set { this.store.Set("Menu_Recording_MicrophoneSensitivity_Lock", value); } }
        public bool Menu_Recording_VCVAMode { get { return this.store.Get<bool>("Menu_Recording_VCVAMode"); } set { this.store.Set("Menu_Recording_VCVAMode", value); } }
        public byte Menu_Recording_VCVAMode_Lock { get { return this.store.Get<byte>("Menu_Recording_VCVAMode_Lock"); } set { this.store.Set("Menu_Recording_VCVAMode_Lock", value); } }
        public byte Advanced_AuthorList_MaxCount { get { return this.store.Get<byte>("Advanced_AuthorList_MaxCount"); } set { this.store.Set("Advanced_AuthorList_MaxCount", value); } }
        public byte Advanced_Dictation_DSSModes_Supported { get { return this.store.Get<byte>("Advanced_Dictation_DSSModes_Supported"); } set { this.store.Set("Advanced_Dictation_DSSModes_Supported", value); } }
        public byte Advanced_Dictation_DownloadFileTypes_Supported { get { return this.store.Get<byte>("Advanced_Dictation_DownloadFileTypes_Supported"); } set { this.store.Set("Advanced_Dictation_DownloadFileTypes_Supported", value); } }
        public byte Advanced_Dictation_RecordingOperations_Supported { get { return this.store.Get<byte>("Advanced_Dictation_RecordingOperations_Supported"); } set { this.store.Set("Advanced_Dictation_RecordingOperations_Supported", value); } }
        public byte Advanced_FolderPropertyList_FolderCount { get { return this.store.Get<byte>("Advanced_FolderPropertyList_FolderCount"); } set { this.store.Set("Advanced_FolderPropertyList_FolderCount", value); } }
        public byte Advanced_FunctionButton_ButtonCount { get { return this.store.Get<byte>("Advanced_FunctionButton_ButtonCount"); } set { this.store.Set("Advanced_FunctionButton_ButtonCount", value); } }
        public byte Advanced_FunctionButton_SliderTypes_Supported { get { return this.store.Get<byte>("Advanced_FunctionButton_SliderTypes_Supported"); } set { this.store.Set("Advanced_FunctionButton_SliderTypes_Supported", value); } }
        public byte Advanced_General_BeepEventTypes_Supported { get { return this.store.Get<byte>("Advanced_General_BeepEventTypes_Supported"); } set { this.store.Set("Advanced_General_BeepEventTypes_Supported", value); } }
        public byte Advanced_General_SplashMessage_Size { get { return this.store.Get<byte>("Advanced_General_SplashMessage_Size"); } set { this.store.Set("Advanced_General_SplashMessage_Size", value); } }
        public byte Advanced_Security_Authentication_PINAuthModes_Supported { get { return this.store.Get<byte>("Advanced_Security_Authentication_PINAuthModes_Supported"); } set { this.store.Set("Advanced_Security_Authentication_PINAuthModes_Supported", value); } }
        public byte Advanced_Security_Authentication_PINAuthTry_MaxCount { get { return this.store.Get<byte>("Advanced_Security_Authentication_PINAuthTry_MaxCount"); } set { this.store.Set("Advanced_Security_Authentication_PINAuthTry_MaxCount", value); } }
        public oaEncryptionLevels Advanced_Security_FolderEncryption_Supported { get { return this.store.Get<oaEncryptionLevels>("Advanced_Security_FolderEncryption_Supported"); } set { this.store.Set("Advanced_Security_FolderEncryption_Supported", value); } }
        public byte Advanced_WorktypeList_MaxCount { get { return this.store.Get<byte>("Advanced_WorktypeList_MaxCount"); } set { this.store.Set("Advanced_WorktypeList_MaxCount", value); } }
        public byte Menu_Display_Languages_Supported { get { return this.store.Get<byte>("Menu_Display_Languages_Supported"); } set { this.store.Set("Menu_Display_Languages_Supported", value); } }
        public byte Menu_General_File_FileMaxCount { get { return this.store.Get<byte>("Menu_General_File_FileMaxCount"); } set { this.store.Set("Menu_General_File_FileMaxCount", value); } }
        public byte Menu_General_LCDContrast_MaxValue { get { return this.store.Get<byte>("Menu_General_LCDContrast_MaxValue"); } set { this.store.Set("Menu_General_LCDContrast_MaxValue", value); } }
        public byte Menu_General_MediaTypes_Supported { get { return this.store.Get<byte>("Menu_General_MediaTypes_Supported"); } set { this.store.Set("Menu_General_MediaTypes_Supported", value); } }
        public byte Menu_General_PowerSaveModes_Supported { get { return this.store.Get<byte>("Menu_General_PowerSaveModes_Supported"); } set { this.store.Set("Menu_General_PowerSaveModes_Supported", value); } }
        public byte Menu_General_USBModes_Supported { get { return this.store.Get<byte>("Menu_General_USBModes_Supported"); } set { this.store.Set("Menu_General_USBModes_Supported", value); } }
        public byte Menu_General_VoiceFolderFormats_Supported { get { return this.store.Get<byte>("Menu_General_VoiceFolderFormats_Supported"); } set { this.store.Set("Menu_General_VoiceFolderFormats_Supported", value); } }
        public byte Menu_Playback_Volume_MaxValue { get { return this.store.Get<byte>("Menu_Playback_Volume_MaxValue"); } set { this.store.Set("Menu_Playback_Volume_MaxValue", value); } }
        public byte Menu_Recording_Formats_Supported { get { return this.store.Get<byte>("Menu_Recording_Formats_Supported"); } set { this.store.Set("Menu_Recording_Formats_Supported", value); } }
        public byte Menu_Recording_MicrophoneSensitivity_Supported { get { return this.store.Get<byte>("Menu_Recording_MicrophoneSensitivity_Supported"); } set { this.store.Set("Menu_Recording_MicrophoneSensitivity_Supported", value); } }
    }
}
