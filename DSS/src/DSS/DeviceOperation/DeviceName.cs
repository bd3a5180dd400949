namespace DSS.DeviceOperation
{
    /// <summary>
    /// Model names as the recorder reports them; the same names as Device's ModelName constants.
    /// </summary>
    internal static class DeviceName
    {
        internal const string DS3400 = Device.ModelNameDS3400;
        internal const string DS3500 = Device.ModelNameDS3500;
        internal const string DS5000 = Device.ModelNameDS5000;
        internal const string DS5500 = Device.ModelNameDS5500;
        internal const string DS7000 = Device.ModelNameDS7000;
        internal const string DS9000 = Device.ModelNameDS9000;
        internal const string DS9100 = Device.ModelNameDS9100;
        internal const string DS9500 = Device.ModelNameDS9500;
        internal const string DS9600 = Device.ModelNameDS9600;
    }
}
