// Stand-in for OADeviceManager of OlyAudComLib, the USB recorder SDK (COM). No USB is read: when the
// environment variable DORVIREL_RECORDER_DIR names a folder, one recorder is connected whose storage
// is that folder. The folder appearing or going away raises the connect and disconnect events.
namespace OlyAudComLib
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Threading;

    public class OADeviceManager : IOADeviceManager
    {
        /// <summary>Environment variable naming the folder that is the connected recorder's storage.</summary>
        public const string RecorderDirVariable = "DORVIREL_RECORDER_DIR";

        /// <summary>How often the folder is checked for connection changes, in milliseconds.</summary>
        private const int PollInterval = 1000;

        /// <summary>Handle of the one recorder the stand-in can connect.</summary>
        private const uint RecorderHandle = 1;

        private readonly object sync = new object();
        private readonly List<OADevice> devices = new List<OADevice>();
        private oaDeviceType selector;
        private Timer pollTimer;

        public event OADeviceNotifyEventHandler OnDeviceNotify;

        public uint DeviceCount
        {
            get { lock (this.sync) { return (uint)this.devices.Count; } }
        }

        public void Initialize(oaDeviceType deviceSelector)
        {
            lock (this.sync)
            {
                this.selector = deviceSelector;
                this.devices.Clear();
                string folder = ConnectedFolder();
                if (folder != null && this.Selects(oaDeviceType.oaDeviceTypeDvrDevice))
                {
                    this.devices.Add(new OADevice(folder, RecorderHandle));
                }
                this.pollTimer = new Timer(this.Poll, null, PollInterval, PollInterval);
            }
        }

        public void Terminate()
        {
            lock (this.sync)
            {
                if (this.pollTimer != null)
                {
                    this.pollTimer.Dispose();
                    this.pollTimer = null;
                }
                this.devices.Clear();
            }
        }

        public IOADevice GetDeviceByIndex(uint index)
        {
            lock (this.sync)
            {
                if (index >= this.devices.Count)
                {
                    throw new COMException("No device at this index.", unchecked((int)0x80042001));
                }
                return this.devices[(int)index];
            }
        }

        public IOADevice GetDevice(uint handle)
        {
            lock (this.sync)
            {
                foreach (OADevice device in this.devices)
                {
                    if (device.Handle == handle)
                    {
                        return device;
                    }
                }
            }
            throw new COMException("No device with this handle.", unchecked((int)0x80042001));
        }

        public IOADevice GetVirtualDevice(int deviceModel)
        {
            // The stand-in has no model tables to build a recorder without hardware.
            throw new COMException("Virtual devices are not supported.", unchecked((int)0x80042008));
        }

        private bool Selects(oaDeviceType type)
        {
            return (this.selector & type) == type;
        }

        /// <summary>The recorder folder the environment names, or null when none is connected.</summary>
        private static string ConnectedFolder()
        {
            string folder = Environment.GetEnvironmentVariable(RecorderDirVariable);
            if (string.IsNullOrEmpty(folder) || !Directory.Exists(folder))
            {
                return null;
            }
            return Path.GetFullPath(folder);
        }

        /// <summary>Raises connect or disconnect when the recorder folder appears or goes away.</summary>
        private void Poll(object state)
        {
            oaDeviceEvent? change = null;
            lock (this.sync)
            {
                if (this.pollTimer == null)
                {
                    return;
                }
                string folder = this.Selects(oaDeviceType.oaDeviceTypeDvrDevice) ? ConnectedFolder() : null;
                OADevice current = this.devices.Count > 0 ? this.devices[0] : null;
                if (current != null && (folder == null || folder != current.StorageFolder))
                {
                    this.devices.Clear();
                    current.Disconnect();
                    change = oaDeviceEvent.oaDisconnect;
                }
                else if (current == null && folder != null)
                {
                    this.devices.Add(new OADevice(folder, RecorderHandle));
                    change = oaDeviceEvent.oaConnect;
                }
            }
            if (change.HasValue && this.OnDeviceNotify != null)
            {
                this.OnDeviceNotify(change.Value, RecorderHandle);
            }
        }
    }
}
