namespace DSS.DeviceOperation
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Enumerator of the Windows speakers that AudioProc hands out. The methods follow
    /// IEnumAudioDevice in vtable order.
    /// </summary>
    [ComImport]
    [Guid("5B095678-5271-5D00-A3B3-2C03F10F7497")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEnumSpeakerDevice
    {
        [PreserveSig]
        int GetCount();
        [PreserveSig]
        int GetDeviceName([MarshalAs(UnmanagedType.I4), In] int index, [MarshalAs(UnmanagedType.LPWStr)] out string deviceName);
        [PreserveSig]
        int GetStandardDevice();
        [PreserveSig]
        int FindDeviceName([MarshalAs(UnmanagedType.LPWStr), In] string deviceName);
        [PreserveSig]
        int Compare(ref IEnumAudioDevice pTarget);
    }
}
