namespace DorviRel.Utility.DPMDevice
{
    /// <summary>
    /// A DPM device: a removable drive that holds dictations.
    /// </summary>
    public class ConnectedDeviceDPM
    {
        /// <summary>
        /// The drive letter, without colon ("E").
        /// </summary>
        public string DriveLetter { get; set; }
    }
}
