namespace DSS.DeviceOperation
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Enumerator of the Windows microphones that AudioProc hands out. The methods follow
    /// IEnumAudioDevice in vtable order.
    /// </summary>
    [ComImport]
    [Guid("F2BD62F2-155B-523F-9C9A-34E27B20D416")]
    [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    internal interface IEnumMicrophoneDevice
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
