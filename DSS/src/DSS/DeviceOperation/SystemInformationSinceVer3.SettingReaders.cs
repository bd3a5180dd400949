/*
 * Reads the recorder's advanced settings from the owner's dvrSettingsForGet object and converts
 * each raw value with System.Convert into a byte, ushort or bool. Nested reader classes store the
 * button, mode or profile index, or a settings interface, in fields, so that indexed properties
 * can be read through a method with no parameters. The rest of the file declares the enumerations,
 * a password struct and two interfaces that name the codes used by the device operations: COM and
 * SDK error codes, button and function IDs, setting values, model numbers and capability bitmasks.
 * Many setting enums reserve 250 for UnSupport, and several define alias names that share one
 * value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DSS.DeviceOperation
{
    public partial class SystemInformationSinceVer3 : IDisposable
    {
            /// <summary>
            /// Like each getter here, this reads the property again on every call and keeps no
            /// cached copy, so dvrSettingsForGet must already be assigned. Convert.ToByte throws
            /// OverflowException for a number outside 0–255 rather than truncating it.
            /// </summary>
            private byte GetNetworkListLock()
            {
                return Convert.ToByte(this.dvrSettingsForGet.Advanced_NetworkList_Lock);
            }
            /// <summary>
            /// If the property holds a number, Convert.ToBoolean maps 0 to false and any other
            /// value to true, so a raw 2 also reads as enabled.
            /// </summary>
            private bool GetDownloadEnableWirelessDownload()
            {
                return Convert.ToBoolean(this.dvrSettingsForGet.Advanced_Download_EnableWirelessDownload);
            }
            private byte GetDownloadEnableWirelessDownloadLock()
            {
                return Convert.ToByte(this.dvrSettingsForGet.Advanced_Download_EnableWirelessDownload_Lock);
            }
            private bool GetDownloadClockSynchronization()
            {
                return Convert.ToBoolean(this.dvrSettingsForGet.Advanced_Download_ClockSynchronization);
            }
            /// <summary>
            /// The condition comes back as a bare ushort, not as a DownloadDeleteCondition.
            /// Convert.ToUInt16 throws OverflowException for negative values or values above 65535.
            /// </summary>
            private ushort GetDownloadDeleteCondition()
            {
                return Convert.ToUInt16(this.dvrSettingsForGet.Advanced_Download_Delete_Condition);
            }
            private ushort GetDownloadDeletePurgeDays()
            {
                return Convert.ToUInt16(this.dvrSettingsForGet.Advanced_Download_Delete_PurgeDays);
            }
            private bool GetDownloadRename()
            {
                return Convert.ToBoolean(this.dvrSettingsForGet.Advanced_Download_Rename);
            }
            private bool GetDownloadWavConversion()
            {
                return Convert.ToBoolean(this.dvrSettingsForGet.Advanced_Download_WAVConversion);
            }
            private ushort GetDownloadWavConversionSoundQuality()
            {
                return Convert.ToUInt16(this.dvrSettingsForGet.Advanced_Download_WAVConversionSoundQuality);
            }
            private ushort GetDownloadRenameSeparator()
            {
                // The bare number lines up with RenameSeparator only if a caller casts it. For
                // example, 2 cast to RenameSeparator gives HYPHEN and 4 gives UNDERSCORE.
                return Convert.ToUInt16(this.dvrSettingsForGet.Advanced_Download_RenameSeparator);
            }
            private byte GetMailProfileListLock()
            {
                return Convert.ToByte(this.dvrSettingsForGet.Advanced_MailProfileList_Lock);
            }
            private byte GetMailPresetLock()
            {
                return Convert.ToByte(this.dvrSettingsForGet.Advanced_Mail_Preset_Lock);
            }
            private byte GetMailDeleteLock()
            {
                return Convert.ToByte(this.dvrSettingsForGet.Advanced_Mail_Delete_Lock);
            }
            /// <summary>
            /// Unlike GetDownloadDeleteCondition, this narrows the value to byte, so a stored 300
            /// throws here, while the download variant would return it.
            /// </summary>
            private byte GetMailDeleteCondition()
            {
                return Convert.ToByte(this.dvrSettingsForGet.Advanced_Mail_Delete_Condition);
            }
            private ushort GetMailDeletePurgeDays()
            {
                return Convert.ToUInt16(this.dvrSettingsForGet.Advanced_Mail_Delete_PurgeDays);
            }
                /// <summary>
                /// Holds the owner, the button and the mode in public fields, so that the
                /// two-argument indexed property can be read by the parameterless GetFunction. All
                /// three fields must be assigned first; if owner is unset, the call ends in
                /// NullReferenceException.
                /// </summary>
                private sealed class FunctionButtonFunctionReader
                {
                    public SystemInformationSinceVer3 owner;
                    public OlyAudComLib.oaFunctionButtonMode mode;
                    public OlyAudComLib.oaButtonID oaButton;
                    /// <summary>
                    /// Passes the button first and the mode second to the indexed getter, then
                    /// narrows the result to byte under the same 0–255 rule as the lock getters.
                    /// </summary>
                    internal byte GetFunction()
                    {
                        return Convert.ToByte(this.owner.dvrSettingsForGet.get_Advanced_FunctionButton_Function(this.oaButton, this.mode));
                    }
                }
                /// <summary>
                /// Unlike the other readers, this one holds an IOADvrSettings3 reference itself
                /// instead of the owner, so it reads from whatever settings object was put in
                /// settings.
                /// </summary>
                private sealed class HandsFreeOperationTypeReader
                {
                    public OlyAudComLib.IOADvrSettings3 settings;
                    internal byte GetOperationType()
                    {
                        return Convert.ToByte(this.settings.Advanced_HandsFree_OperationType);
                    }
                }
                /// <summary>
                /// Both methods read the same profileIndex slot of the mail profile list through
                /// the owner, so profileIndex and owner must be set before either method is called.
                /// </summary>
                private sealed class MailProfileAuthenticationReader
                {
                    public ushort profileIndex;
                    public SystemInformationSinceVer3 owner;
                    internal bool GetSmtpAuthentication()
                    {
                        return Convert.ToBoolean(this.owner.dvrSettingsForGet.get_Advanced_MailProfileList_SMTPAuthentication(this.profileIndex));
                    }
                    /// <summary>
                    /// Cast to ProfileSMTPAuthenticationType, a result of 0 is LOGON (also named
                    /// SMTP) and 1 is POP_SMTP.
                    /// </summary>
                    internal byte GetSmtpAuthenticationType()
                    {
                        return Convert.ToByte(this.owner.dvrSettingsForGet.get_Advanced_MailProfileList_SMTPAuthenticationType(this.profileIndex));
                    }
                }
    }
    /// <summary>
    /// These are COM HRESULTs stored as unsigned decimals, so every failure code has its top bit
    /// set and is larger than int.MaxValue. An unchecked cast of a negative int HRESULT to this
    /// enum lands on the matching member.
    /// </summary>
    internal enum APErrorCode : uint
    {
        S_OK = 0u,
        S_FALSE = 1u,
        E_ABORT = 2147500036u,
        E_ACCESSDENIED = 2147942405u,
        E_FAIL = 2147500037u,
        E_HANDLE = 2147942406u,
        E_INVALIDARG = 2147942487u,
        E_NOINTERFACE = 2147500034u,
        E_NOTIMPL = 2147500033u,
        E_OUTOFMEMORY = 2147942414u,
        E_PENDING = 2147483658u,
        E_POINTER = 2147500035u,
        E_UNEXPECTED = 2147549183u,
        /// <summary>
        /// The members after this one count up by one from it: AP_E_FILE_NOT_SUPPORT is 2684358658
        /// and AP_E_TIMEOUT is 2684358665. AP_E_PROCESSING then jumps to an explicit 2684358672,
        /// and AP_E_SIZE_EXCEED follows it as 2684358673.
        /// </summary>
        AP_E_INVALID_PASSWORD = 2684358657u,
        AP_E_FILE_NOT_SUPPORT,
        AP_E_FILE_NOTOPEN,
        AP_E_FILE_OPENING,
        AP_E_DEVICE_NOTFOUND,
        AP_E_NOT_SELECTION,
        AP_E_NOT_DSSFILE,
        AP_E_NOT_ENCRYPTED,
        AP_E_TIMEOUT,
        AP_E_PROCESSING = 2684358672u,
        AP_E_SIZE_EXCEED
    }
    /// <summary>
    /// Unknown is set explicitly to -1, so Dictation after it becomes 0, Conference 1, Variable 2,
    /// VoiceRecognitionOrCloseTalk 3 and Lecture 4. This matches RecSensitivity only for 0 and 1;
    /// RecSensitivity puts Lecture at 2.
    /// </summary>
    public enum AudioRecSense
    {
        UnSupport = 250,
        Unknown = -1,
        Dictation,
        Conference,
        Variable,
        VoiceRecognitionOrCloseTalk,
        Lecture
    }
    /// <summary>
    /// Each member has an explicit value and the list is not in numeric order, so moving a member
    /// changes nothing, while adding one without a value would count on from the member before it.
    /// </summary>
    public enum AudioSDKErrorCode : uint
    {
        E_OA_NO_DEVICE = 2147754241u,
        E_OA_UNSUPPORTED_PARAMETER = 2147754243u,
        E_OA_UNSUPPORTED_PROPERTY = 2147754244u,
        E_OA_TEMPORARILY_UNSUPPORTED = 2147754245u,
        E_OA_VIRTUAL_DEVICE_UNSUPPORTED = 2147754248u,
        E_OA_REMOTE_DEVICE_UNSUPPORTED = 2147755778u,
        E_OA_FIRMWARE_UPDATE_IN_PROGRESS = 2147755266u,
        E_OA_DEVICE_COMMUNICATION_ERROR = 2147754496u
    }
    /// <summary>
    /// ON is an alias of All (0), so Enum.ToString on 0 may return either name; Individual is 1.
    /// </summary>
    public enum BarcodeOption
    {
        UnSupport = 250,
        All = 0,
        Individual,
        ON = All
    }
    /// <summary>
    /// PreEnd follows Error as 2. Each member except UnSupport is a single bit, so an OR of several
    /// stays readable: Error | TimeNotification gives 9.
    /// </summary>
    public enum BeepEventType
    {
        UnSupport = 250,
        Error = 1,
        PreEnd,
        ButtonOperation = 4,
        TimeNotification = 8,
        Notification = 16,
        RecordingStartStop = 32
    }
    /// <summary>
    /// Off is 1 and On follows as 2, while the volume levels are single bits from 4 to 16, so no
    /// member takes the value 0.
    /// </summary>
    public enum BeepSoundSetting: int
    {
        Off = 1,
        On,
        Volume1 = 4,
        Volume2 = 8,
        Volume3 = 16,
        UnSupport = 250
    }
    /// <summary>
    /// Implicit members count on from the member above them in the list, not from the largest value
    /// so far: Play through Rev are 2–12, CustomB is 16, FootSwitchListen 18, FootSwitchFF 19,
    /// MouseR 22, CustomE 24, CustomG 28 and CustomH 29. Together the members cover every value
    /// from 1 to 30 exactly once.
    /// </summary>
    public enum ButtonID: int
    {
        UnSupport = 250,
        Stop = 1,
        Play,
        Rew,
        FF,
        Rec,
        Erase,
        Index,
        Memu,
        Folder,
        Display,
        New,
        Rev,
        VolumeUp = 14,
        VolumeDown = 13,
        CustomA = 15,
        CustomB,
        CustomC = 20,
        CustomD = 23,
        CustomE,
        CustomF = 27,
        CustomG,
        CustomH,
        Insert = 25,
        FootSwitchRew = 17,
        FootSwitchListen,
        FootSwitchFF,
        FootSwitchTop = 26,
        MouseL = 21,
        MouseR,
        MouseC = 30
    }
    /// <summary>
    /// From ButtonStop through ButtonFuncC, subtracting ButtonMessageBase gives the ButtonID value,
    /// e.g. 1528 − 1527 = 1 = ButtonID.Stop and 1547 − 1527 = 20 = ButtonID.CustomC. Later members
    /// do not follow this: ButtonMouseL − 1527 is 23, while ButtonID.MouseL is 21.
    /// </summary>
    public enum ButtonNotifyButtonKind: int
    {
        StatusNotify = 1524,
        ButtonMessageBase = 1527,
        ButtonStop = 1528,
        ButtonPlay = 1529,
        ButtonRew = 1530,
        ButtonFF = 1531,
        ButtonRec = 1532,
        ButtonErase = 1533,
        ButtonIndex = 1534,
        ButtonMenu = 1535,
        ButtonFolder = 1536,
        ButtonDisplay = 1537,
        ButtonNew = 1538,
        ButtonRev = 1539,
        ButtonVolumeDown = 1540,
        ButtonVolumeUp = 1541,
        ButtonFuncA = 1542,
        ButtonFuncB = 1543,
        ButtonFootSwitchRew = 1544,
        ButtonFootSwitchListen = 1545,
        ButtonFootSwitchFF = 1546,
        ButtonFuncC = 1547,
        ButtonPriority = 1548,
        ButtonInsert = 1549,
        ButtonMouseL = 1550,
        ButtonMouseR = 1551,
        ButtonMouseW = 1552,
        ButtonScrollDown = 1553,
        ButtonScrollUp = 1554,
        ButtonApplication = 1555,
        /// <summary>
        /// ButtonFuncD through ButtonFuncH count on from ButtonApplication as 1556–1560, which ends
        /// just below the explicit ButtonBarcode value of 1561.
        /// </summary>
        ButtonFuncD,
        ButtonFuncE,
        ButtonFuncF,
        ButtonFuncG,
        ButtonFuncH,
        ButtonBarcode = 1561,
        ButtonMute = 1562,
        ButtonFootSwitchTop = 1563,
        ButtonUnknown = 0
    }
    /// <summary>
    /// StartNotify shares 1 with PushButton, and EndNotify shares 0 with None. A raw value alone
    /// cannot show which meaning applies; that depends on which notification delivered it.
    /// </summary>
    public enum ButtonNotifyEventKind : int
    {
        None = 0,
        PushButton = 1,
        ReleaseButton = 2,
        // StatusNotify Event
        StartNotify = 1,
        EndNotify = 0
    }
    /// <summary>
    /// FileType1 is an alias of the member ButtonType (0). Inside the enum body, that name means
    /// the member, not the enum type.
    /// </summary>
    public enum ButtonType
    {
        UnKnown = 250,
        ButtonType = 0,
        SliderType = 1,
        FileType1 = ButtonType
    }
    /// <summary>
    /// Each member is one bit, so several changes can be reported together: OA_CHANGED_USERID |
    /// OA_CAHNGED_SIO is 0x0006, and HasFlag tests each bit.
    /// </summary>
    [Flags]
    public enum ChangedSetting : int
    {
        OA_CHANGED_BUTTONCUSTOMIZE = 0x0001,
        OA_CHANGED_USERID = 0x0002,
        OA_CAHNGED_SIO = 0x0004,
        OA_CAHNGED_AUTHORLIST = 0x0008,
        OA_CAHNGED_ACTIVEMEDIA = 0x0010,
        OA_CAHNGED_FOLDERPROPERTY = 0x0020
    }
    /// <summary>
    /// The members are not declared in numeric order: UsEu is 1, between Japan at 0 and Us at 2.
    /// </summary>
    public enum Country
    {
        Japan = 0,
        Us = 2,
        Eu = 3,
        UsEu = 1
    }
    /// <summary>
    /// NO_RECPROCESSING and PROTECTED_FILE are aliases of ClassicDss (0) and DssPro (1), not
    /// separate modes.
    /// </summary>
    public enum DSSMode
    {
        UnSupport = 250,
        ClassicDss = 0,
        DssPro,
        NO_RECPROCESSING = ClassicDss,
        PROTECTED_FILE = DssPro
    }
    public enum DateFormat : int
    {
        UnSupport = 250,
        ymd = 0,
        mdy,
        dmy
    }
    /// <summary>
    /// Every model has an explicit value and the values are not contiguous, so reordering the list
    /// is harmless, but changing a number changes which stored value the name matches.
    /// </summary>
    public enum DeviceModel: int
    {
        DVR_DS2500 = 1027,
        DVR_DS2600 = 1028,
        DVR_DS2700 = 1029,
        DVR_DS7000 = 3,
        DVR_DS9000 = 7,
        DVR_DS9100 = 8,
        DVR_DS9500 = 6,
        DVR_DS9600 = 9,
        DVR_DS3500 = 4,
        DVR_DS5500 = 5,
        DVR_DS5000 = 1,
        DVR_DS3400 = 2,
        RM_4110 = 533,
        RM_4100 = 532,
        RM_4015 = 531,
        RM_4010 = 530,
        RM_4000 = 529,
        RM_2300 = 513,
        RM_2200 = 514,
        RM_2100 = 515,
        RM_1200 = 516,
        RM_2000 = 258,
        RM_1000 = 257,
        FS_31H = 769,
        FS_28H = 770,
        FS_27H = 771
    }
    /// <summary>
    /// Device is 0 and the other kinds are 1, 2, 4 and 16.
    /// </summary>
    public enum DeviceObjectKind
    {
        Device = 0,
        Storage = 1,
        Hid = 2,
        Audio = 4,
        Unknown = 16,
        /// <summary>
        /// The recorder's storage, whose settings DeviceManagerHelper reads and writes under this
        /// name (AutoCriticalSection holds no sub-object for Device).
        /// </summary>
        DESKTOP_OBJECT = Storage,
        /// <summary>
        /// StorageDevice and DESKTOP_OBJECT both equal Storage (1), so three names share one value
        /// and formatting 1 may show any of them.
        /// </summary>
        StorageDevice = Storage
    }
    /// <summary>
    /// The high byte separates the groups: 0x00 for the first three, then 0x01, 0x02, 0x03 and
    /// 0x05. Implicit members count on inside a group, e.g. RecorderCoreInfo is 0x0101,
    /// VoiceDisplayInfo is 0x0206 and OptionIDTable is 0x020F.
    /// </summary>
    public enum DeviceSettingChangeDVRItem : ushort
    {
        // DeviceInformation
        UserID = 0x0001, FolderName, DateTime,
        DeviceInfo = 0x0100, RecorderCoreInfo, DisplaySupportInfo, PlaybackSupportInfo, RecordSupportInfo, RecordVoiceGuidance, RecordIconData,
        GeneralMenuInfo = 0x0201, AlarmPlayBackInfo, VoiceGuidanceInfo, VoicePlaybackInfo, VoiceRecordInfo, VoiceDisplayInfo,
        TimerRecordingInfo, MusicPlaybackInfo, MusicDisplayInfo, CommentTableInfo,
        FolderTableInfo, JobDatabaseInfo, AuthorIDTable, WorkTypeIDTable, OptionIDTable,
        // Setting
        BasicGeneralSetting = 0x0301, BasicPlaybackSetting, BasicRecordingSetting, BasicDisplaySetting, AdvancedGeneralSetting,
        SecuritySetting, DictationSetting, JobDataList,
        /// <summary>
        /// AuthorProfileList's explicit 0x0309 is the same value it would get by counting on from
        /// JobDataList (0x0308). AdvancedDisplaySetting is set to 0x030E, so 0x030D is left unused.
        /// </summary>
        AuthorProfileList = 0x0309, FolderPropertyList, FunctionButtonSetting, FootPedalSetting, AdvancedDisplaySetting = 0x030E,
        FunctionCustomizeInfo = 0x0501, CustomizeButtonInfo, FootPedalOperation, OptionItemNameTable,
        GreetingMessageTable = 0x0505
    }
    public enum DeviceSettingChangeDirectrecItem : ushort
    {
        // Device Information
        ModelName = 0x0, FirmwareVersion = 0x02,
        // Setting
        UserID = 0x05, SerialID = 0x06, SwitchStatus = 0x0a, SwitchForm = 0x0c,
        /// <summary>
        /// Each member here is explicit, and the numbers have gaps, e.g. from 0x06 to 0x0a.
        /// </summary>
        BeepSound = 0x0e, ButtonCustomize = 0x0f, ButtonClickSuppression = 0x10
    }
    public enum DeviceSettingChangeLargeItem : ushort
    {
        ChangeOther = 0x0, ChangeDVR = 0x01, ChangeStorage = 0x02, ChangeHID = 0x03,
        ChangeDirectrec = 0x04, ChangeAudioControl = 0x05
    }
    public enum DeviceStatus
    {
        Ready = 0,
        Busy,
        NoConnect
    }
    /// <summary>
    /// All is 7, which is MinozaDVR | MinozaDirectrec | MinozaFootSwitch (1 + 2 + 4). AllEx is 55,
    /// which adds MinozaGeneral and Media (7 + 16 + 32). DESKTOP and CHARGING_SLOT are both aliases
    /// of MinozaDVR.
    /// </summary>
    public enum DeviceTypeKind : int
    {
        MinozaDVR = 1,
        MinozaDirectrec = 2,
        MinozaFootSwitch = 4,
        MinozaGeneral = 16,
        Media = 32,
        All = 7,
        AllEx = 55,
        DESKTOP = MinozaDVR,
        CHARGING_SLOT = MinozaDVR
    }
    /// <summary>
    /// NoSpecify is 65535, the largest ushort. FolderA through FolderG are 1–7; FolderEndNo and
    /// FOLDER_7 both equal FolderG.
    /// </summary>
    public enum DeviceVoiceFolderNo : int
    {
        NoSpecify = 65535,
        FolderA = 1,
        FolderB,
        FolderC,
        FolderD,
        FolderE,
        FolderF,
        FolderG,
        FolderEndNo = 7,
        FOLDER_1 = FolderA,
        FOLDER_2 = FolderB,
        FOLDER_3 = FolderC,
        FOLDER_4 = FolderD,
        FOLDER_5 = FolderE,
        FOLDER_6 = FolderF,
        FOLDER_7 = FolderG
    }
    /// <summary>
    /// The values are positions, not durations: Sec30 is 0, Min5 is 3 and AlwaysON is 4. The same
    /// holds for LightingTimeSetting, SkipInterval and SleepMode.
    /// </summary>
    public enum DimLightTimeSetting : int
    {
        UnSupport = 250,
        Sec30 = 0,
        Min1,
        Min2,
        Min5,
        AlwaysON
    }
    public enum DirectrecFunctionID : int
    {
        Disable = 0x00,
        Index = 0x02,
        Priority = 0x04,
        InsertRec = 0x08,
        Rev = 0x09,
        Play = 0x0a,
        FF = 0x0b,
        Rec = 0x0c,
        Stop = 0x0d,
        New = 0x0e,
        Rew = 0x0f,
        VolumeDown = 0x10,
        VolumeUp = 0x11,
        Mute = 0x12,
        /// <summary>
        /// MouseR through BarcodeScan count on as 0x29–0x2D. After Application (0x32), Func_A
        /// through Func_H take 0x33–0x3A.
        /// </summary>
        MouseL = 0x28,
        MouseR,
        MouseW,
        ScrollDown,
        ScrollUp,
        BarcodeScan,
        Application = 0x32,
        Func_A,
        Func_B,
        Func_C,
        Func_D,
        Func_E,
        Func_F,
        Func_G,
        Func_H,
        None = Disable,
        /// <summary>
        /// The eight monitor-volume members run from 0x3B to 0x42: the four upload values first,
        /// then the four download values.
        /// </summary>
        AudioUploadMonitorVolume_Down_DownProgress = 0x3B,
        AudioUploadMonitorVolume_Down_Up,
        AudioUploadMonitorVolume_Up_UpProgress,
        AudioUploadMonitorVolume_Up_Up,
        AudioDownloadMonitorVolume_Down_DownProgress,
        AudioDownloadMonitorVolume_Down_Up,
        AudioDownloadMonitorVolume_Up_UpProgress,
        AudioDownloadMonitorVolume_Up_Up
    }
    /// <summary>
    /// BLANK is 255, and the members from FileName count on from 0, so OptionItem1 is 5 and
    /// OptionItem10 is 14.
    /// </summary>
    public enum DisplayAreaSetting : int
    {
        UnSupport = 250,
        BLANK = 255,
        FileName = 0x00,
        AuthorID,
        WorkType,
        LevelMeter,
        RecordingTime,
        OptionItem1,
        OptionItem2,
        OptionItem3,
        OptionItem4,
        OptionItem5,
        OptionItem6,
        OptionItem7,
        OptionItem8,
        OptionItem9,
        OptionItem10
    }
    public enum DownloadDeleteCondition
    {
        UnSupport = 250,
        OFF = 0,
        DOWNLOAD,
        TRANSCRIPTION
    }
    public enum DownloadSetting : int
    {
        UnSupport = 250,
        AllFiles = 0,
        EOLFiles,
        FINISHED = EOLFiles
    }
    public enum DrBeepSound: uint
    {
        UnSupport = 250,
        OFF = 0,
        Volume1,
        Volume2,
        Volume3
    }
    public enum DrLEDColor: uint
    {
        UnSupport = 250,
        Red = 0,
        Green,
        Blue
    }
    public enum DrLEDSwitchStatus: uint
    {
        UnSupport = 250,
        Off = 0,
        BlinkSlow,
        BlinkQuick,
        On
    }
    public enum DrLedConditionType: uint
    {
        Unknown = 250,
        Off = 0,
        Rec,
        InsertStop,
        InsertRec,
        VerbalRec,
        New,
        AddIndex
    }
    public enum EAPMethod
    {
        UnSupport = 250,
        EAP_PEAP = 0,
        EAP_TLS,
        EAP_TTLS,
        EAP_PWD
    }
    public enum EditFlag: int
    {
        UnSupport = 250,
        Allowed = 0,
        Denied
    }
    public enum EnableSetting
    {
        UnSupport = 250,
        Enable = 0,
        Disable
    }
    public enum EncryptionFormat
    {
        UnSupport = 250,
        Standard = 0,
        High,
        NONE = Standard,
        AES256 = High
    }
    /// <summary>
    /// Each folder's password is a separate string field. In a default struct every field is null,
    /// not empty.
    /// </summary>
    public struct EncryptionPassword 
    {
        public string folderA;
        public string folderB;
        public string folderC;
        public string folderD;
        public string folderE;
        public string folderF;
        public string folderG;
    }
    /// <summary>
    /// OptionItem6's explicit 0x07 is the same value that counting on from OptionItem5 (0x06) would
    /// give, and OptionItem10 ends at 11.
    /// </summary>
    public enum FileInformationSetting : int
    {
        UnSupport = 250,
        DateTime = 0x0,
        WorkType = 0x01,
        OptionItem1 = 0x02,
        OptionItem2,
        OptionItem3,
        OptionItem4,
        OptionItem5,
        OptionItem6 = 0x07,
        OptionItem7,
        OptionItem8,
        OptionItem9,
        OptionItem10
    }
    public enum FootSwitchOperationType
    {
        UnSupport = 250,
        Dictation = 0,
        Transcription
    }
    /// <summary>
    /// Every value is explicit; 0x1a–0x1d and 0x2b–0x30 are not assigned to any member.
    /// </summary>
    public enum FunctionID : int
    {
        UnSupport = 250,
        Disable = 0x00,
        FolderButton = 0x01,
        IndexButton = 0x02,
        DisplayButton = 0x03,
        PriorityMode = 0x04,
        RecordingMode = 0x05,
        MicSenceMode = 0x06,
        VCVAMode = 0x07,
        InsertRecMode = 0x08,
        FileLock = 0x09,
        SpeedButton = 0x0a,
        VerbalButton = 0x0b,
        PendingButton = 0x0c,
        RecButton = 0x0d,
        NewButton = 0x0e,
        Information = 0x0f,
        Menu = 0x10,
        FileCopy = 0x11,
        FolderCopy = 0x12,
        AllCopy = 0x13,
        GetPCTime = 0x14,
        DirectRecording = 0x15,
        UserSelectA = 0x16,
        UserSelectB = 0x17,
        AllFileDownload = 0x18,
        InsertRecFunction = 0x19,
        FootSWShortPush = 0x1e,
        FootSWContinuousPush = 0x1f,
        FootSWRevButton = 0x20,
        FootSWPlayButton = 0x21,
        FootSWFfButton = 0x22,
        FootSWRecButton = 0x23,
        FootSWStopButton = 0x24,
        FootSWNewButton = 0x25,
        FootSWButtonDisable = 0x26,
        FootSWInsertButton = 0x27,
        FootSWIndexButton = 0x28,
        FootSWPriorityButton = 0x29,
        FootSWEofBofButton = 0x2a,
        Send = 0x31,
        Wifi = 0x32,
        VoiceRecognition = 0x33,
        List = 0x34,
        Filter = 0x35,
        MicMode = 0x36
    }
    /// <summary>
    /// This is a COM interface derived from IUnknown. The methods must stay in this order because
    /// ComImport maps them to vtable slots by position. PreserveSig makes each call return the
    /// native int directly instead of throwing on a failure HRESULT.
    /// </summary>
    [ComImport]
    [Guid("1BBED02D-F787-46ed-83DF-BB31E642491B")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    interface IEnumAudioDevice
    {
        [PreserveSig]
        int GetCount();
        /// <summary>
        /// The native LPWStr comes back through the out parameter as a managed string; the int
        /// return is the raw result code.
        /// </summary>
        [PreserveSig]
        int GetDeviceName([MarshalAs(UnmanagedType.I4), In] int index, [MarshalAs(UnmanagedType.LPWStr)] out string deviceName);
        [PreserveSig]
        int GetStandardDevice();
        [PreserveSig]
        int FindDeviceName([MarshalAs(UnmanagedType.LPWStr), In] string deviceName );
        [PreserveSig]
        int Compare( ref IEnumAudioDevice pTarget);
    }
    /// <summary>
    /// This interface declares the steps for downloading a dictation: its folder, name and
    /// duration, a download into a temporary file path, reading and writing a GUID string,
    /// restoring status and cleaning up. It does not itself enforce any order of calls.
    /// </summary>
    public interface IWCSDownloadDictation
    {
        DeviceVoiceFolderNo GetDeviceFolder();
        string GetFileName();
        int GetDuration();
        string GetDownloadTempFilePath();
        bool DownloadToTemp();
        string ReadDownloadGUID();
        bool WriteDownloadGUID(string guid);
        bool RestoreStatus();
        void CleanUp();
    }
    public enum InputButtonDefault
    {
        UnSupport = 250,
        Default = 0,
        Blank,
        Prev,
        INITIAL = Default,
        FREE = Blank,
        RECENT = Prev
    }
    public enum LEDControlMode
    {
        UnSupport = 250,
        Device = 0,
        Command
    }
    /// <summary>
    /// The colours here are single bits (Blue 4, ORANGE 8, Yellow 16), while LedColor numbers them
    /// 3, 4 and 5. Only Off, Red and Green have equal values in both, so the other colours cannot
    /// be cast from one enum to the other.
    /// </summary>
    public enum LEDSwitchCondition
    {
        UnSupport = 250,
        Off = 0,
        Red = 1,
        Green = 2,
        Blue = 4,
        ORANGE = 8,
        Yellow = 16
    }
    /// <summary>
    /// Each SupportLanguage bit is 1 shifted left by the matching value here: English 1 gives 0x2,
    /// and Brazilian 13 gives 0x2000.
    /// </summary>
    public enum LanguageSetting : int
    {
        UnSupport = 250,
        Japanese = 0,
        English,
        French,
        German,
        Italian,
        Spanish,
        Russian,
        Chinese,
        Polish,
        Czech,
        Swedish,
        Danish,
        Dutch,
        Brazilian
    }
    public enum LedColor
    {
        UnSupport = 250,
        Off = 0,
        Red,
        Green,
        Blue,
        Orange,
        Yellow
    }
    public enum LightingTimeSetting: int
    {
        UnSupport = 250,
        Sec5 = 0,
        Sec10,
        Sec30,
        Min1,
        Min2,
        Min5
    }
    public enum LockSetting
    {
        UnSupport = 250,
        Unlock = 0,
        Lock
    }
    
    /// <summary>
    /// Internal and MicroSDCard share 0; Removal, SDCard and REMOVABLEDISK share 1.
    /// </summary>
    public enum MediaSetting
    {
        UnSupport = 250,
        Internal = 0,
        MicroSDCard = 0,
        Removal = 1,
        SDCard = 1,
        REMOVABLEDISK = Removal
    }
    /// <summary>
    /// UnSupport is 0, so HasFlag(UnSupport) returns true for every value; only a test with ==
    /// tells it apart.
    /// </summary>
    [Flags]
    public enum MicMotionControl
    {
        UnSupport = 0,
        Off = 1,
        AutoMute = 2
    }
    public enum MicSettingDirectivity
    {
        Off = 0,
        Low,
        Middle,
        High
    }
    public enum MicSettingNoiseCancel
    {
        Off = 0,
        Low,
        Middle,
        High
    }
    /// <summary>
    /// UserSetting is 0x10000, well above the low bits, and Off is an alias of UnSupport (0).
    /// </summary>
    [Flags]
    public enum MicSettingProfileType
    {
        UnSupport = 0,
        SpeechRecognition = 1,
        NoiseEnvironmentForSpeechRecognition = 2,
        NoiseEnvironmentForDictation = 4,
        UserSetting = 65536,
        Off = UnSupport
    }
    public enum MicStandDetection
    {
        Off = 0,
        Auto,
        UnSupport = 250
    }
    public enum MicrophoneMode
    {
        Dictation1 = 1,
        Dictation2 = 2,
        Conference = 4,
        UnSupport = 250
    }
    /// <summary>
    /// These are bits, while SetModeKind uses counted values. Only Storage (1) has the same number
    /// in both; SetModeKind.Composite (4) equals ModeKind.HID here.
    /// </summary>
    public enum ModeKind : int
    {
        Storage = 1,
        Audio = 2,
        HID = 4,
        Composite = 8,
        ModeChanging = 16
    }
    public enum NetworkSecurityType
    {
        UnSupport = 250,
        NONE = 0,
        WEP,
        WPA2_PSK,
        IEEE802_1X
    }
    /// <summary>
    /// The values overlap bit-wise, so HasFlag gives false matches: DrRecMic1 (0x10006) contains
    /// every bit of DrDirectrecII (0x10002). An exact model is found only by testing with ==.
    /// ChargingSlot, Recorder, FS and FSMode5 are aliases.
    /// </summary>
    [Flags]
    public enum MinozaDeviceDetailType: uint
    {
        Unknown = 0,
        DvrDictationModel = 1,
        DvrGeneral = 16,
        DrDirectrecII = 65538,
        DrRecMic1 = 65542,
        DrRecMic2 = 65546,
        FsThreePedal = 131073,
        FsFourPedal = 131074,
        HcThreeButtons = 135169,
        RemovableDrive = 196609,
        ChargingSlot = DvrDictationModel,
        Recorder = DrDirectrecII,
        FS = FsThreePedal,
        FSMode5 = FsFourPedal
    }
    public enum OnOffSetting
    {
        UnSupport = 250,
        Off = 0,
        On,
        OFF = Off,
        ON = On,
        OnOffSetting_ON = On
    }
    public enum Phase2Auth
    {
        UnSupport = 250,
        PHASE2_NONE = 0,
        PHASE2_PAP,
        PHASE2_MSCHAP,
        PHASE2_MSCHAPV2,
        PHASE2_GTC
    }
    public enum PlaySpeedMode
    {
        UnSupport = 250,
        Nomal = 0,
        Slow,
        Fast
    }
    public enum ProfileSMTPAuthenticationType
    {
        UnSupport = 250,
        LOGON = 0,
        POP_SMTP,
        SMTP = LOGON
    }
    public enum ProfileSecurityType
    {
        UnSupport = 250,
        NONE = 0,
        SSL_TLS,
        STARTTLS
    }
    public enum RecButtonMode
    {
        UnSupport = 250,
        Toggle = 0,
        Continuously
    }
    public enum RecFunction
    {
        UnSupport = 250,
        OverWrite = 0,
        Append,
        Insert
    }
    /// <summary>
    /// The codes are explicit and not contiguous. DS2_SP, DS2_QP, PCM_16bit and MP3_64kbps are
    /// aliases of DssSP (0), DssQP (6), Pcm44kHz16bitMono (48) and Mp3_64kbpsMono (72).
    /// </summary>
    public enum RecMode
    {
        UnSupport = 250,
        DssSP = 0,
        DssLP = 1,
        DssALP = 4,
        DssQP = 6,
        WmaHQ = 16,
        WmaSHQ = 17,
        WmaXQ = 18,
        WmaSXQ = 19,
        WmaLP = 20,
        WmaSLP = 21,
        WmaSP = 22,
        WmaSSP = 23,
        Wma160kbpsStereo = 25,
        WmvLp = 36,
        WmvSp = 38,
        Pcm44kHz16bitMono = 48,
        Pcm44kHz16bitStereo = 49,
        Pcm48kHz16bitMono = 50,
        Pcm48kHz16bitStereo = 51,
        Pcm96kHz16bitMono = 52,
        Pcm96kHz16bitStereo = 53,
        Pcm44kHz24bitMono = 54,
        Pcm44kHz24bitStereo = 55,
        Pcm48kHz24bitStereo = 57,
        Pcm88kHz16bitStereo = 59,
        Pcm88kHz24bitStereo = 61,
        Pcm96kHz24bitStereo = 63,
        Mp3_128kbpsStereo = 65,
        Mp3_192kbpsStereo = 67,
        Mp3_256kbpsStereo = 69,
        Mp3_320kbpsStereo = 71,
        Mp3_64kbpsMono = 72,
        DS2_SP = DssSP,
        DS2_QP = DssQP,
        PCM_16bit = Pcm44kHz16bitMono,
        MP3_64kbps = Mp3_64kbpsMono
    }
    public enum RecSensitivity: int
    {
        UnSupport = 250,
        Dictation = 0,
        Conference,
        Lecture,
        CloseTalk
    }
    /// <summary>
    /// Each mode is one bit, unlike RecMode's counted codes; DSS_SP is 2 here but RecMode.DssSP is
    /// 0. DSS_LP, DSS_SP and DSS_QP equal SupportFormat's DssLP, DssSP and DssQP (1, 2, 4).
    /// </summary>
    public enum RecordingMode : int
    {
        DSS_LP = 0x00000001,
        DSS_SP = 0x00000002,
        DSS_QP = 0x00000004,
        PCM_44_16bit_mono = 0x00002000,
        PCM_44_16bit_stereo = 0x00010000,
        MP3_128kbps = 0x00200000,
        MP3_192kbps = 0x00400000,
        MP3_256kbps = 0x00800000,
        MP3_320kbps = 0x01000000
    }
    public enum RenameSeparator
    {
        UnSupport = 250,
        NONE = 0,
        SPACE,
        HYPHEN,
        PERIOD,
        UNDERSCORE
    }
    public enum ReviewSkipSetting
    {
        skipUnSupport = 0,
        skip1sec = 1,
        skip3sec = 2,
        skip5sec = 4,
        UnSupport = 250
    }
    public enum RewMode
    {
        UnSupport = 250,
        Nomal = 0,
        Rew1s,
        Rew2s
    }
    /// <summary>
    /// NewOrFolder takes the 250 that other enums use for UnSupport. Stop through VolumeUp are
    /// 1–14, as in ButtonID, and FunctionA, FunctionB and FunctionC take 15, 16 and 20, the values
    /// of ButtonID's CustomA, CustomB and CustomC.
    /// </summary>
    public enum SaveButton: int
    {
        NewOrFolder = 250,
        Stop = 1,
        Play,
        Rew,
        Ff,
        Rec,
        Erase,
        Index,
        Menu,
        Folder,
        Disp,
        New,
        Rev,
        VolumeDown,
        VolumeUp,
        FunctionA,
        FunctionB,
        FunctionC = 20
    }
    public enum SendDeleteCondition
    {
        UnSupport = 250,
        OFF = 0,
        SEND,
        DAYS
    }
    public enum SetModeKind: int
    {
        UnSupport = 0,
        Storage = 1,
        HIDAudio = 2,
        HID = 3,
        Composite = 4
    }
    public enum SkipInterval: int
    {
        UnSupport = 250,
        FileSkip = 0,
        Sec10,
        Sec30,
        Min1,
        Min5,
        Min10
    }
    public enum SleepMode
    {
        UnSupport = 250,
        Off = 0,
        Min5,
        Min10,
        Min20,
        Min30,
        Hour1,
        Hour2
    }
    public enum SliderType
    {
        UnSupport = 250,
        TypeA = 0,
        TypeB,
        TypeC
    }
    public enum SplashMessage
    {
        UnSupport = 250,
        TimeDayGreeting = 0,
        CustomMessage
    }
    /// <summary>
    /// None is 0 even though it is listed last; the other members are single bits from 1 to 16.
    /// </summary>
    [Flags]
    public enum SupportAudioFunction : uint
    {
        MicSenseDefault = 1,
        MicSenseVoiceRecog = 2,
        LEDCtrlMode = 4,
        DvrLedStatus = 8,
        DrLedStatus = 16,
        None = 0
    }
    /// <summary>
    /// Each value is 1 shifted left by the matching DSSMode value: ClassicDss 0 gives 1, and DssPro
    /// 1 gives 2.
    /// </summary>
    public enum SupportDSSMode: int
    {
        ClassicDss = 1,
        DssPro = 2
    }
    [Flags]
    public enum SupportDirectrecFunction : uint
    {
        None = 0,
        BeepVolumeSetting = 1,
        VolumeControl = 2,
        PowerMode = 4,
        TrackBallSetting = 8,
        RecordingSetting = 16
    }
    /// <summary>
    /// Each format is one bit from 0x01 to 0x4000, so a device's supported set can be held as an OR
    /// of members.
    /// </summary>
    public enum SupportFormat : int
    {
        DssLP = 0x01,
        DssSP = 0x02,
        DssQP = 0x04,
        DssALP = 0x08,
        DssASP = 0x10,
        WmaStandard = 0x20,
        WmaMinoza = 0x40,
        WmaDrmPD = 0x80,
        WmaDrmJANUS = 0x100,
        Mp3 = 0x200,
        Mp3Pro = 0x400,
        AAC = 0x800,
        OGGVorbis = 0x1000,
        audible = 0x2000,
        PCM = 0x4000
    }
    public enum SupportLanguage
    {
        Japanese = 0x1,
        English = 0x2,
        French = 0x4,
        German = 0x8,
        Italian = 0x10,
        Spanish = 0x20,
        Russian = 0x40,
        Chinese = 0x80,
        Polish = 0x100,
        Czech = 0x200,
        Swedish = 0x400,
        Danish = 0x800,
        Dutch = 0x1000,
        Brazilian = 0x2000
    }
}
