namespace DSS.DeviceOperation
{
    using System;
    using System.Reflection;
    using System.Windows.Forms;
    using OlyAudComLib;

    public partial class Device
    {
        #region ---- モード定義
        /// <summary>
        /// Bits of keepData.deviceMode, one per mode the device is in (the ModeKind values).
        /// </summary>
        internal const UInt32 DEVICEMODE_BIT_STORAGE = (UInt32)ModeKind.Storage;
        internal const UInt32 DEVICEMODE_BIT_AUDIO = (UInt32)ModeKind.Audio;
        internal const UInt32 DEVICEMODE_BIT_HID = (UInt32)ModeKind.HID;
        internal const UInt32 DEVICEMODE_BIT_COMPOSITE = (UInt32)ModeKind.Composite;
        /// <summary>
        /// Set by SetMode and Reconnect while the device switches mode; author ID access waits for
        /// it to clear.
        /// </summary>
        internal const UInt32 DEVICEMODE_BIT_AUTHORID = (UInt32)ModeKind.ModeChanging;
        #endregion

        /// <summary>
        /// Wraps a device the SDK reports: queries its SDK interfaces, builds the storage, HID and
        /// audio wrappers, and listens for the device's settings changes. Runs on the thread that
        /// owns the controller, which invokeControl is then bound to.
        /// </summary>
        /// <param name="ioaDevice">SDKのデバイスインターフェース</param>
        internal Device(IOADevice ioaDevice)
        {
            MethodBase mbase = MethodBase.GetCurrentMethod();
            Logger.LogInfo(mbase, "[000] Start");

            this.ioaDevice = ioaDevice;
            this.objectexclusion = new ObjectExclusion();
            this.invokeControl = new Control();
            this.invokeControl.CreateControl();
            this.preferentialMedia = oaMediaType.oaMTInternal;

            this.CreateSdkInterface();
            this.CreateDeviceInfo(true, (UInt32)ioaDevice.DeviceType);

            this.ioaDevice.OnDeviceSettingsChangeNotify += this.device_OnDeviceSettingsChangeNotify;

            Logger.LogInfo(mbase, "[999] End");
        }
    }
}
