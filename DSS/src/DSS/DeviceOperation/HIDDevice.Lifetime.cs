namespace DSS.DeviceOperation
{
    using System;
    using System.Collections.Concurrent;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;
    using OlyAudComLib;

    public partial class HIDDevice
    {
        /// <summary>
        /// Wraps the HID side of a device and listens for its buttons. A recorder microphone also
        /// gets its Directrec wrapper, built from the RM interfaces.
        /// </summary>
        /// <param name="ioaDevice">SDKのデバイスインターフェース</param>
        /// <param name="rmCapabilities">RMの能力情報 (RM以外はnull)</param>
        /// <param name="rmSettings">RMの設定 (RM以外はnull)</param>
        internal HIDDevice(IOADevice ioaDevice, IOARmCapabilities2 rmCapabilities, IOARmSettings2 rmSettings)
        {
            this._buttonInfoQueue = new ConcurrentQueue<ASDKButtonEventInfo>();
            this.objectexclusion = new ObjectExclusion();
            this.lockDispose = new object();
            this.lockDispose2 = new object();
            this.lockHidAdvise = new object();
            this.invokeControl = new Control();
            this.invokeControl.CreateControl();
            this.releaseThread = new Thread(this.ReleaseProcess);
            this.ioaDevice = ioaDevice;

            if (ioaDevice.DeviceType == oaDeviceType.oaDeviceTypeRmDevice)
            {
                this.directrecDevClass = new DirectrecDevice((IOARmDevice2)ioaDevice, rmCapabilities, rmSettings);
                this.directrecDevClass.SubscribeAuthorIDChangeNotify(this.OnChangeAuthorID);
            }

            this.GetKeepData();

            lock (this.lockHidAdvise)
            {
                this.ioaDevice.OnButtonNotify += this.device_OnButtonNotify;
            }
        }

        /// <summary>
        /// Stops listening for buttons, releases the Directrec wrapper and hands the release over
        /// to the parent device and the controller.
        /// </summary>
        private void DisposeHelper()
        {
            MethodBase method = MethodInfo.GetCurrentMethod();

            lock (this.lockDispose2)
            {
                if (this.ioaDevice == null)
                {
                    return;
                }

                try
                {
                    this.ioaDevice.OnButtonNotify -= this.device_OnButtonNotify;
                }
                catch (Exception e)
                {
                    Logger.LogError(method, e);
                }

                if (this.directrecDevClass != null)
                {
                    this.directrecDevClass.Dispose();
                    this.directrecDevClass = null;
                }

                this.ioaDevice = null;
                this.ReleaseProcess();
            }
        }
    }
}
