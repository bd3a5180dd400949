using System;

namespace DorviRel.Utility.DPMDevice
{
    /// <summary>
    /// A DPM device was connected.
    /// </summary>
    public class AddDeviceEventArgs : EventArgs
    {
        /// <summary>
        /// The drive letter of the connected device.
        /// </summary>
        public string DriveLetter { get; }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="driveLetter">drive letter</param>
        public AddDeviceEventArgs(string driveLetter)
        {
            this.DriveLetter = driveLetter;
        }
    }
}
