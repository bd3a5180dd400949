// Stand-in for the device, manager and file interfaces of OlyAudComLib, the USB recorder SDK (COM).
namespace OlyAudComLib
{
    using System;
    using System.Runtime.InteropServices;

    public delegate void OADeviceNotifyEventHandler(oaDeviceEvent eventType, uint deviceHandle);
    public delegate void OAButtonNotifyEventHandler(oaButtonID buttonID, oaFunctionID functionID, oaButtonEvent buttonEvent);
    public delegate void OADeviceSettingsChangeNotifyEventHandler(oaChangedSetting changedSetting, uint param);

    /// <summary>
    /// A COM indexed property (<c>x.Name[key]</c>) as the SDK offers it.
    /// </summary>
    public sealed class OAIndexedProperty<TKey, TValue>
    {
        private readonly Func<TKey, TValue> getter;
        private readonly Action<TKey, TValue> setter;

        public OAIndexedProperty(Func<TKey, TValue> getter, Action<TKey, TValue> setter)
        {
            this.getter = getter;
            this.setter = setter;
        }

        public TValue this[TKey key]
        {
            get { return this.getter(key); }
            set
            {
                if (this.setter == null)
                {
                    throw new COMException("The property is read-only.", unchecked((int)0x80042004));
                }
                this.setter(key, value);
            }
        }
    }

    public interface IOADeviceManager
    {
        event OADeviceNotifyEventHandler OnDeviceNotify;
        uint DeviceCount { get; }
        void Initialize(oaDeviceType deviceSelector);
        void Terminate();
        IOADevice GetDeviceByIndex(uint index);
        IOADevice GetDevice(uint handle);
        IOADevice GetVirtualDevice(int deviceModel);
    }

    public interface IOADevice
    {
        event OAButtonNotifyEventHandler OnButtonNotify;
        event OADeviceSettingsChangeNotifyEventHandler OnDeviceSettingsChangeNotify;
        string DeviceName { get; }
        oaDeviceType DeviceType { get; }
        uint FirmwareVersion { get; }
        uint Handle { get; }
        uint ProductID { get; }
        uint VendorID { get; }
        string SerialNumber { get; }
        oaButtonType ButtonType { get; }
    }

    public interface IOADvrDevice : IOADevice
    {
        oaMediaType ActiveMedia { get; }
        oaDestination Destination { get; }
        uint DriveCount { get; }
        OAIndexedProperty<oaMediaType, string> DriveLetter { get; }
        OAIndexedProperty<oaDeviceFolder, string> FolderName { get; }
        uint JobNumber { get; set; }
        oaLEDControlMode LEDControlMode { get; set; }
        oaMicrophoneSensitivity MicrophoneSensitivity { get; set; }
        string UserID { get; set; }
        DateTime DateAndTime { set; }
        oaLEDColor LEDColor { set; }
        void DisplayDownloadCompleted();
        IOAEnumDvrFile GetFileList(oaMediaType media, oaDeviceFolder folder);
        void QueryDvrFunctionInterface(ref Guid riid, ref IntPtr pointer);
    }

    public interface IOAGeneralDevice : IOADevice
    {
        oaMediaType ActiveMedia { get; }
        uint DriveCount { get; }
        OAIndexedProperty<oaMediaType, string> DriveLetter { get; }
        OAIndexedProperty<oaDeviceFolder, string> FolderName { get; }
        OAIndexedProperty<oaDeviceFolder, string> FolderPath { get; }
        string UserID { get; }
        DateTime DateAndTime { set; }
        IOAEnumDvrFile GetFileList(oaMediaType media, oaDeviceFolder folder);
    }

    public interface IOAMediaDevice : IOADevice
    {
        string DriveLetter { get; }
        OAIndexedProperty<oaDeviceFolder, string> FolderName { get; }
        IOAEnumDvrFile GetFileList(oaDeviceFolder folder);
    }

    public interface IOARmDevice : IOADevice
    {
        oaLEDControlMode LEDControlMode { get; set; }
        oaMicrophoneSensitivity MicrophoneSensitivity { get; set; }
    }

    public interface IOARmDevice2 : IOARmDevice
    {
        string UserID { get; set; }
        void set_ControlLED(oaRmLEDColor color, int status);
        void QueryRmFunctionInterface(ref Guid riid, ref IntPtr pointer);
    }

    public interface IOAFsDevice : IOADevice
    {
        void QueryFsFunctionInterface(ref Guid riid, ref IntPtr pointer);
    }

    public interface IOAManufacturerDevice
    {
        uint SubCPUVersion { get; }
    }

    public interface IOAManufacturerDevice2
    {
        deviceStateExFlag StateEx { get; }
    }

    [Guid("9743197C-2A8D-4DC5-BE40-E7BFCB3DBD29")]
    public interface IOAManufacturerDvrDevice2
    {
        OAIndexedProperty<oaMediaType, string> RemoteDriveLetter { get; }
        oaUSBModes USBMode { get; }
        void ChangeMode(oaUSBModes mode);
    }

    [Guid("9AADD001-1C9F-42FE-9EF8-C102371979F4")]
    public interface IOAManufacturerDvrDevice3
    {
        OAIndexedProperty<oaMediaType, bool> ReadOnlyAttribute { get; }
        bool IsMediaAvailable(oaMediaType media);
    }

    [Guid("98339239-8574-4078-B461-0126181E16A0")]
    public interface IOAManufacturerDvrDevice4
    {
        void GetDictationManageDB(oaMediaType media, string outputPath);
    }

    public interface IOAManufacturerMediaDevice
    {
        string RemoteDriveLetter { get; }
    }

    /// <summary>Receives the progress of a firmware update.</summary>
    public interface OAProgressEvent
    {
        void Begin();
        void End();
        void Progress(OAFile pOAFile, uint percentSingle, uint percentTotal);
        void FileControlError(OAFile pOAFile, oaOperationCode opCode, int result);
    }

    [Guid("D178DB88-730F-493B-8AC5-BBD1B117AA5F")]
    public interface IOAFirmwareUpdate
    {
        oaFirmwareUpdateMethod FirmwareUpdateMethod { get; }
        void PrepareFirmware(string firmwarePath);
        void StartUpdate(OAProgressEvent listener);
    }

    public interface IOAEnumDvrFile
    {
        int Count { get; }
        IOADeviceFile Next();
    }

    public interface IOADeviceFile
    {
        oaDeviceFolder DeviceFolder { get; }
    }

    public interface IOAFile
    {
        string FileName { get; }
        string FileFullPath { get; }
        uint AudioDuration { get; }
        oaDssDictationStatus DssDictationStatus { get; set; }
    }

    public interface IOAManufacturerFile2
    {
        string DssDownloadGUID { get; set; }
    }

    public interface IOAFileControl
    {
        bool FailIfExists { get; set; }
        void Download(OADeviceFile file, string destinationPath, bool deleteAfterDownload, oaProcessingMode mode, object progress);
    }
}
