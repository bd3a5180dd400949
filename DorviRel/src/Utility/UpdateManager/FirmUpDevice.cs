/*
 * Wraps a device's OADevice and its IOAFirmwareUpdate object, both fetched once in the
 * constructor. Through them it reports the device type, name, serial number, a combined firmware
 * version, the update method and the connection state. FirmwareUpdate passes a firmware file to
 * the update object and starts the update with a given progress listener.
 */
using DSS.DeviceOperation;
using OlyAudComLib;

namespace DorviRel.Utility.UpdateManager
{
    public class FirmUpDevice
    {
        public enum DeviceType
        {
            DVR,
            RecMic,
            Other,
        }

        public enum UpdateMethod
        {
            Command,
            Copy,
        }

        public DeviceType Type
        {
            get
            {
                // Only DVRs and recorder microphones get their own value; any other library type
                // maps to Other.
                oaDeviceType type = oaDevice_.DeviceType;
                if (type == oaDeviceType.oaDeviceType_DVR)
                {
                    return DeviceType.DVR;
                }
                else if (type == oaDeviceType.oaDeviceType_Recorder_Microphone)
                {
                    return DeviceType.RecMic;
                }
                else
                {
                    return DeviceType.Other;
                }
            }
        }

        public string DeviceName
        {
            get { return oaDevice_.DeviceName; }
        }

        public string SerialNumber
        {
            get { return oaDevice_.SerialNumber; }
        }

        public uint FirmwareVersion
        {
            get
            {
                // The upper 16 bits are the build and the lower 16 the fix, weighted by 1e9 and
                // 1e6. For example, 0x00020003 gives build 2 and fix 3, which is 2,003,000,000.
                uint buildVersion = (uint)(oaDevice_.FirmwareVersion >> 16);
                uint fixVersion = (uint)(oaDevice_.FirmwareVersion & 0x0000ffff);
                return (buildVersion * (uint)1e9) + (fixVersion * (uint)1e6);
            }
        }

        public UpdateMethod FirmwareUpdateMethod
        {
            // Casts by number, so 0 becomes Command and 1 becomes Copy, following the order of the
            // enum.
            get { return (UpdateMethod)oaFirmwareUpdate.FirmwareUpdateMethod; }
        }

        public FirmUpDevice(Device device)
        {
            oaDevice_ = device.GetOADeviceObject();
            oaFirmwareUpdate = device.GetIOAFirmwareUpdateObjectForDVR();
        }

        public void FirmwareUpdate(string firmware_path, OAProgressEvent eventListener)
        {
            // The file path is prepared first, and then StartUpdate receives the listener that
            // gets the callbacks.
            oaFirmwareUpdate.PrepareFirmware(firmware_path);
            oaFirmwareUpdate.StartUpdate(eventListener);
        }

        public bool IsConnected()
        {
            // Any nonzero State value counts as connected.
            return ((uint)oaDevice_.State) != 0;
        }

        private readonly OADevice oaDevice_;
        private readonly IOAFirmwareUpdate oaFirmwareUpdate;
    }
}
