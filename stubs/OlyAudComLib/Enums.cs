// Stand-in for the enums of OlyAudComLib, the USB recorder SDK (COM). Where the project spells one
// SDK value several ways, every spelling is a member with the same value.
namespace OlyAudComLib
{
    using System;

    /// <summary>Device kinds; also a selector of kinds for IOADeviceManager.Initialize.</summary>
    [Flags]
    public enum oaDeviceType
    {
        oaDeviceTypeDvrDevice = 1,
        oaDeviceTypeDVR = 1, oaDeviceTypeDvr = 1, odt_DvrDevice = 1, odt_ODIDvr = 1, oaDeviceType_DVR = 1, oaDeviceTypeDs2 = 1,
        oaDeviceTypeRmDevice = 2,
        oaDeviceTypeRM = 2, oaDeviceType_Recorder_Microphone = 2,
        oaDeviceTypeFsDevice = 4,
        oaDeviceTypeFtsw = 4,
        oaDeviceTypeGeneralDevice = 16,
        odt_GeneralDevice = 16,
        oaDeviceTypeBsDevice = 32,
        odt_Media = 32
    }

    public enum oaDeviceEvent { oaConnect = 1, oaDisconnect = 2 }

    public enum oaMediaType
    {
        oaMTInternal = 1, oaMediaTypeInternalMemory = 1, omt_DVR = 1,
        oaMTRemovable = 2, oaMediaTypeSDCard = 2, omt_MS = 2
    }

    public enum oaDeviceFolder
    {
        oaDeviceFolderA = 1, odf_A = 1, oaDeviceFolder_1 = 1,
        oaDeviceFolderB = 2, odf_B = 2, oaDeviceFolder_2 = 2,
        oaDeviceFolderC = 3, odf_C = 3, oaDeviceFolder_3 = 3,
        oaDeviceFolderD = 4, odf_D = 4, oaDeviceFolder_4 = 4,
        oaDeviceFolderE = 5, odf_E = 5, oaDeviceFolder_5 = 5,
        oaDeviceFolderF = 6, odf_F = 6, oaDeviceFolder_6 = 6,
        oaDeviceFolderG = 7, odf_G = 7, oaDeviceFolder_7 = 7
    }

    /// <summary>Dictation status kept in a DSS file header.</summary>
    public enum oaDssDictationStatus { inDictation = 0, finished = 1, pending = 2 }
    /// <summary>Other spellings of oaDssDictationStatus.</summary>
    public static class DssDictationStatus
    {
        public const oaDssDictationStatus inDictation = oaDssDictationStatus.inDictation;
        public const oaDssDictationStatus finished = oaDssDictationStatus.finished;
        public const oaDssDictationStatus pending = oaDssDictationStatus.pending;
    }
    public static class DssDictationStatusCode
    {
        public const oaDssDictationStatus inDictation = oaDssDictationStatus.inDictation;
        public const oaDssDictationStatus finished = oaDssDictationStatus.finished;
        public const oaDssDictationStatus pending = oaDssDictationStatus.pending;
    }

    public enum oaAudioQuality
    {
        DSS_SP = 0, DSS_LP, DSS_QP,
        PCM_SD_16bit, PCM_HD_16bit, PCM_UHD_16bit,
        MP3_96, MP3_114, MP3_128, MP3_160, MP3_Variable,
        MIXED
    }

    /// <summary>HRESULTs the SDK raises in COMException.ErrorCode.</summary>
    public enum Errors
    {
        aeClientOnly = unchecked((int)0x80042002),
        aeFolderPath = unchecked((int)0x80042003)
    }

    public enum IOADeviceErrorCode : uint
    {
        IOAERROR_400 = 0x80040400,
        IOAERROR_400B = 0x8004040B,
        IOAERROR_E_HANDLE = 0x80070006,
        IOAERROR_E_PROPERTY = 0x80042004,
        IOAERROR_CO_E_OBJNOTCONNECTED = 0x800401FD,
        IOAERROR_REGDB_E_CLASSNOTREG = 0x80040154
    }

    /// <summary>HRESULTs of the audio functions.</summary>
    public enum COMErrorCode : uint
    {
        IF_DEV_CANT_PROCESS = 0x80043001,
        IF_DEV_NO_DEVICE_FOUND = 0x80043101,
        IF_DEV_SEND_CMD_FAILED = 0x80043201
    }

    [Flags]
    public enum deviceStateExFlag { deviceStateExFlagNone = 0, deviceStateExFlagIsLinuxDevice = 1 }

    [Flags]
    public enum oaUSBModes
    {
        oaUSBModeStorageClass = 1,
        oaUSBModeHIDClass_AudioClass = 2,
        oaUSBModeHIDClass = 4,
        oaUSBModeCompositeClass = 8,
        oaUSBMode5 = 16
    }

    public enum oaChangedSetting
    {
        oaChangedSettingHIDButton = 1,
        oaChangedSettingUSBMode = 2,
        oaChangedSettingOMDSMode = 4,
        oaChangedSettingWSMode = 8
    }

    public enum oaButtonType { oaButtonTypeButtonBased = 0, oaButtonTypeSliderBased = 1 }

    public enum oaButtonEvent { oaButtonEventNone = 0, oaButtonEventPush = 1, oaButtonEventRelease = 2 }

    public enum oaButtonID
    {
        oaButtonIDStop = 1, oaButtonIDPlay, oaButtonIDRewind, oaButtonIDFastForward, oaButtonIDRec, oaButtonIDErase,
        oaButtonIDIndex, oaButtonIDMenu, oaButtonIDFolder, oaButtonIDDisplay, oaButtonIDNew, oaButtonIDRev,
        oaButtonIDVolDown, oaButtonIDVolUp, oaButtonIDInsert,
        oaButtonIDCustomA, oaButtonIDCustomB, oaButtonIDCustomC, oaButtonIDCustomD, oaButtonIDCustomE,
        oaButtonIDCustomF, oaButtonIDCustomG, oaButtonIDCustomH,
        oaButtonIDMouseL, oaButtonIDMouseR, oaButtonIDMouseC,
        oaButtonIDHandsFreeREW, oaButtonIDHandsFreeListen, oaButtonIDHandsFreeFF, oaButtonIDHandsFreeTOP,
        oaButtonIDCcfSwitchTop, oaButtonIDCcfSwitchListen, oaButtonIDCcfSwitchRewindMute, oaButtonIDCcfSwitchFfMuteListen,
        Custom_9, Custom_A, Custom_B, Backspace
    }

    public enum oaFunctionID
    {
        oaFunctionIDDisable = 0,
        oaFunctionIDIndex = 0x02, oaFunctionIDPriority = 0x04, oaFunctionIDInsertRec = 0x08, oaFunctionIDRev = 0x09,
        oaFunctionIDPlay = 0x0a, oaFunctionIDFF = 0x0b, oaFunctionIDRec = 0x0c, oaFunctionIDStop = 0x0d,
        oaFunctionIDNew = 0x0e, oaFunctionIDRew = 0x0f, oaFunctionIDVolumeDown = 0x10, oaFunctionIDVolumeUp = 0x11,
        oaFunctionIDMute = 0x12, oaFunctionIDMouseL = 0x28, oaFunctionIDMouseR, oaFunctionIDMouseW,
        oaFunctionIDScrollDown, oaFunctionIDScrollUp, oaFunctionIDBarcodeScan, oaFunctionIDApplication = 0x32,
        oaFunctionIDFuncA, oaFunctionIDFuncB, oaFunctionIDFuncC, oaFunctionIDFuncD, oaFunctionIDFuncE,
        oaFunctionIDFuncF, oaFunctionIDFuncG, oaFunctionIDFuncH
    }

    /// <summary>Function assigned to a recorder button (same codes as FunctionID).</summary>
    public enum oaDvrFunctionID : byte
    {
        oaDvrFnIdDisable = 0x00, oaDvrFnIdFolderButton = 0x01, oaDvrFnIdIndexButton = 0x02, oaDvrFnIdDisplayButton = 0x03,
        oaDvrFnIdPriorityMode = 0x04, oaDvrFnIdRecordingMode = 0x05, oaDvrFnIdMicSenceMode = 0x06, oaDvrFnIdVCVAMode = 0x07,
        oaDvrFnIdInsertRecMode = 0x08, oaDvrFnIdFileLock = 0x09, oaDvrFnIdSpeedButton = 0x0A, oaDvrFnIdVerbalButton = 0x0B,
        oaDvrFnIdPendingButton = 0x0C, oaDvrFnIdNewButton = 0x0E, oaDvrFnIdInformation = 0x0F, oaDvrFnIdMenu = 0x10,
        oaDvrFnIdFileCopy = 0x11, oaDvrFnIdFolderCopy = 0x12, oaDvrFnIdAllCopy = 0x13, oaDvrFnIdSend = 0x31,
        oaDvrFnIdWiFi = 0x32, oaDvrFnIdVoiceRecognition = 0x33, oaDvrFnIdList = 0x34, oaDvrFnIdFilter = 0x35,
        oaDvrFnIdMicMode = 0x36
    }
    public enum oaButtonFunctionID { oaButtonFunctionIDDisable = 0 }

    public enum oaFunctionButtonMode
    {
        oaFunctionButtonModeStop = 1, oaFunctionButtonMode_Stop = 1,
        oaFunctionButtonModeNew = 2, oaFunctionButtonMode_New = 2,
        oaFunctionButtonModeList = 3, oaFunctionButtonMode_List = 3,
        oaFunctionButtonModeRec = 4, oaFunctionButtonMode_Rec = 4,
        oaFunctionButtonModePlay = 5, oaFunctionButtonMode_Play = 5
    }

    public enum oaHandsFreeFunctionType : byte
    {
        oaHandsFreeFunctionTypeREW = 0, oaHandsFreeFunctionTypeListen, oaHandsFreeFunctionTypeFF, oaHandsFreeFunctionTypeTop
    }

    public enum oaHandsFreeFunctionID : byte
    {
        oaHandsFreeFunctionID_FootSWButtonDisable = 0, oaHandsFreeFunctionID_FootSWRevButton, oaHandsFreeFunctionID_FootSWFfButton,
        oaHandsFreeFunctionID_FootSWPlayButton, oaHandsFreeFunctionID_FootSWStopButton, oaHandsFreeFunctionID_FootSWRecButton,
        oaHandsFreeFunctionID_FootSWIndexButton, oaHandsFreeFunctionID_FootSWInsertButton, oaHandsFreeFunctionID_FootSWNewButton,
        oaHandsFreeFunctionID_FootSWPriorityButton, oaHandsFreeFunctionID_FootSWEofBofButton
    }

    public enum oaFootPedalOperation : byte { oaFootPedalOperation_FootSWShortPush = 0, oaFootPedalOperation_FootSWContinuousPush }
    public enum oaDestination : byte { oaDestination_Japan = 0, oaDestination_USA_EU = 1, oaDestination_USA = 2, oaDestination_EU = 3 }

    public enum oaMicrophoneSensitivity
    {
        oaMicrophoneSensitivityDictation = 0x01, oaMSDictation = 0x01, oaHigh = 0x01,
        oaMicrophoneSensitivityConference = 0x02, oaMSConference = 0x02, oaMid = 0x02,
        oaMicrophoneSensitivityVariable = 0x04, oaHandy = 0x04,
        oaMicrophoneSensitivityLecture = 0x08, oaMSLecture = 0x08, oaLow = 0x08,
        oaMicrophoneSensitivityCloseTalk = 0x10, oaMSLineIn = 0x10,
        oaMicrophoneSensitivityVoiceReco = 0x40,
        oaMicrophoneSensitivityUnknown = 0x80
    }
    public enum oaMicrophoneMode : byte { Stereo_Conf = 0, Conf_8CH = 1 }

    [Flags]
    public enum oaRecordingFormats : ushort
    {
        oaRFDSSLP = 0x0001, oaDSSLP = 0x0001,
        oaRFDSSSP = 0x0002, oaDSSSP = 0x0002,
        oaRFDSSQP = 0x0004, oaDSSQP = 0x0004,
        oaRFPCM44kHz16bitMono = 0x0008, oaPCM_44_16bit_mono = 0x0008,
        oaRFPCM44kHz16bitStereo = 0x0010, oaPCM_44_16bit_stereo = 0x0010,
        oaRFMP3128kbpsStereo = 0x0020, oaMP3_128kbps_mono = 0x0020,
        oaRFMP3192kbpsStereo = 0x0040, oaMP3_192kbps_mono = 0x0040,
        oaRFMP3256kbpsStereo = 0x0080, oaMP3_256kbps_mono = 0x0080,
        oaRFMP3320kbpsStereo = 0x0100, oaMP3_320kbps_mono = 0x0100,
        oaRFMP364kbpsMono = 0x0200
    }
    [Flags]
    public enum oaPowerSaveModes : byte
    {
        oaPSMOff = 0x01, oaPSMMinindidual5 = 0x02, oaPSMMinindidual10 = 0x04, oaPSMMinindidual20 = 0x08,
        oaPSMMinindidual30 = 0x10, oaPSMHourindidual1 = 0x20, oaPSMHourindidual2 = 0x40
    }
    [Flags]
    public enum oaLanguages : ushort
    {
        oaLangJapanese = 0x0001, oaLangUSEnglish = 0x0002, oaLangFrench = 0x0004, oaLangGerman = 0x0008,
        oaLangItalian = 0x0010, oaLangSpanish = 0x0020, oaLangRussian = 0x0040, oaLangChinese = 0x0080,
        oaLangPolish = 0x0100, oaLangCzech = 0x0200, oaLangSwedish = 0x0400, oaLangDanish = 0x0800,
        oaLangDutch = 0x1000, oaLangPortugueseE = 0x2000
    }
    [Flags]
    public enum oaLEDColor : byte { oaLEDCOff = 0x00, oaLEDCRed = 0x01, oaLEDCGreen = 0x02, oaLEDCBlue = 0x04, oaLEDCOrange = 0x08, oaLEDCYellow = 0x10 }
    [Flags]
    public enum oaPINAuthModes : byte { oaPINAuthModePowerOn = 0x01, oaPINAuthModePowerOnOrSleepOut = 0x02 }
    [Flags]
    public enum oaDSSModes : byte { oaDSSClassic = 0x01, oaDSSPRO = 0x02 }
    [Flags]
    public enum oaRecordingOperations : byte { oaROOverwrite = 0x01, oaROAppend = 0x02, oaROInsert = 0x04 }
    [Flags]
    public enum oaDownloadFileTypes : byte { oaDownloadFTAllFiles = 0x01, oaDownloadFTEOLFilesOnly = 0x02 }
    [Flags]
    public enum oaSliderTypes : byte { oaSliderTypeA = 0x01, oaSliderTypeB = 0x02, oaSliderTypeC = 0x04 }
    [Flags]
    public enum oaBeepEvents : byte { oaBeepEventNone = 0 }
    public enum oaBrightness : byte { oaBrightnessDefault = 0 }
    public enum oaCueReviewSpeed : byte { oaCueReviewSpeedDefault = 0 }
    [Flags]
    public enum oaEncryptionLevels : byte { oaEncryptionLevels_Standard = 0x01, oaEncryptionLevels_High = 0x02 }
    public enum oaFolderVoiceRecognition : byte { oaFolderVoiceRecognitionOff = 0, oaFolderVoiceRecognitionOn = 1, oaFolderVoiceRecognition_Unsupported = 0xFA }
    public enum oaLock : byte { oaLock_Unlocked = 0, oaLock_Locked = 1, oaLock_Unsupported = 0xFA }
    public enum oaOptionItemInitialValue : byte { oaOptionItemInitialValueDefaultOptionItem = 0, oaOptionItemInitialValueBlank, oaOptionItemInitialValuePrevious }
    public enum oaNetworkSecurityType : byte { oaNST_OpenSystem = 0, oaNST_WEP, oaNST_WPA2_PSK, oaNST_8021x }
    public enum oaLEDColorOperation
    {
        oaLEDColorOperationRecording = 0, oaLEDColorOperationOverwriteRec, oaLEDColorOperationInsertRec,
        oaLEDColorOperationPlay, oaLEDColorOperationOperating, oaLEDColorOperationEventMarking
    }
    public enum oaLEDControlMode { oaLEDControlModeDefault = 0, oaLEDControlModeApi = 1 }
    public enum oaRmLEDColor
    {
        oaRmLEDColorRedRec = 0, oaRmLEDColorRedRecVoice, oaRmLEDColorGreenRec, oaRmLEDColorGreenRecVoice,
        oaRmLEDColorBlueRec, oaRmLEDColorBlueRecVoice, oaRmLEDColorBlueIndex
    }
    public enum oaBeepSounds { oaBeepSoundsOff = 0, oaBeepSoundsLow1, oaBeepSoundsLow2, oaBeepSoundsMid, oaBeepSoundsHigh }
    public enum oaTrackBallSensitivity
    {
        oaTrackBallSensitivityAuto = 0, oaTrackBallSensitivity1, oaTrackBallSensitivity2, oaTrackBallSensitivity3, oaTrackBallSensitivity4
    }
    public enum oaProcessingMode { oaProcessingWaitForCompletion = 0, oaProcessingAsync = 1 }
    public enum oaOperationCode { oaOperationCopy = 0, oaOperationDelete = 1 }
    /// <summary>How a recorder takes new firmware: by command, or by copying the file to it.</summary>
    public enum oaFirmwareUpdateMethod { Command = 0, Copy = 1 }
}
