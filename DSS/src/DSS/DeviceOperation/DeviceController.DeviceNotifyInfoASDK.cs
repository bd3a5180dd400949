namespace DSS.DeviceOperation
{
    using OlyAudComLib;

    public partial class DeviceController
    {
        private partial class DeviceNotifyInfoASDK
        {
            /// <summary>
            /// Listens for the manager's connect and disconnect notices.
            /// </summary>
            /// <param name="deviceManager">デバイスマネージャ</param>
            internal DeviceNotifyInfoASDK(IOADeviceManager deviceManager)
            {
                if (deviceManager != null)
                {
                    deviceManager.OnDeviceNotify += deviceManager_OnDeviceNotify;
                }
            }
        }
    }
}
