using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DSS.GUIControlLib;

namespace DorviRel.Utility.DPMDevice
{
    /// <summary>
    /// Watches for DPM devices: removable drives that hold dictations. Windows reports a drive
    /// arriving with WM_DEVICECHANGE to the form, which passes its messages to DeviceMessageProc.
    /// </summary>
    public class DPMDeviceMonitor
    {
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVTYP_VOLUME = 0x00000002;

        /// <summary>
        /// A DPM device was connected.
        /// </summary>
        public event EventHandler<AddDeviceEventArgs> AddDeviceEvent;

        /// <summary>
        /// Handles a window message: a volume arriving that is a DPM device raises AddDeviceEvent.
        /// </summary>
        /// <param name="m">window message</param>
        /// <param name="connectedDevices">the DPM devices the message reports (empty for other messages)</param>
        public void DeviceMessageProc(ref Message m, out List<ConnectedDeviceDPM> connectedDevices)
        {
            connectedDevices = new List<ConnectedDeviceDPM>();
            if (m.Msg != WM_DEVICECHANGE || m.WParam.ToInt32() != DBT_DEVICEARRIVAL || m.LParam == IntPtr.Zero)
            {
                return;
            }

            // DEV_BROADCAST_VOLUME: dbcv_size, dbcv_devicetype, dbcv_reserved, dbcv_unitmask
            if (Marshal.ReadInt32(m.LParam, 4) != DBT_DEVTYP_VOLUME)
            {
                return;
            }
            int unitMask = Marshal.ReadInt32(m.LParam, 12);
            for (int i = 0; i < 26; i++)
            {
                if ((unitMask & (1 << i)) != 0)
                {
                    string driveLetter = ((char)('A' + i)).ToString();
                    if (IsDPMDevice(new DriveInfo(driveLetter)))
                    {
                        connectedDevices.Add(new ConnectedDeviceDPM { DriveLetter = driveLetter });
                    }
                }
            }

            if (connectedDevices.Any())
            {
                Log.Output(Log.LogType.Info, MethodBase.GetCurrentMethod(), "DPM device connected: " + string.Join(",", connectedDevices.Select(e => e.DriveLetter)));
                this.AddDeviceEvent?.Invoke(this, new AddDeviceEventArgs(connectedDevices.First().DriveLetter));
            }
        }

        /// <summary>
        /// The DPM devices connected now.
        /// </summary>
        public List<ConnectedDeviceDPM> GetDevices()
        {
            return DriveInfo.GetDrives().Where(IsDPMDevice)
                .Select(e => new ConnectedDeviceDPM { DriveLetter = e.Name.Substring(0, 1) }).ToList();
        }

        /// <summary>
        /// Raises AddDeviceEvent if a DPM device is already connected (at sign-in).
        /// </summary>
        public void CheckDeviceAll()
        {
            ConnectedDeviceDPM device = GetDevices().FirstOrDefault();
            if (device != null)
            {
                this.AddDeviceEvent?.Invoke(this, new AddDeviceEventArgs(device.DriveLetter));
            }
        }

        /// <summary>
        /// Whether a drive is a DPM device: a ready removable drive with a letter ("E:\") that holds
        /// dictations.
        /// </summary>
        private static bool IsDPMDevice(DriveInfo drive)
        {
            try
            {
                if (drive.DriveType != DriveType.Removable || !drive.IsReady || !drive.Name.EndsWith(@":\"))
                {
                    return false;
                }
                return new DPMDeviceFileExtractor().GetTargetFiles(drive.RootDirectory.FullName, out _) == DownloadResult.Success;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
