/*
 * Gets the native microphone and speaker enumeration interfaces by calling the library's first
 * exported function with the requested interface GUID. The returned COM object is cast to that
 * interface. Each getter returns null when the call reports failure or any exception is thrown, so
 * callers must check for null.
 */
namespace DSS.DeviceOperation
{
    using System;
    using System.Runtime.InteropServices;

    internal class AudioProcWrapper
    {
        /// <summary>
        /// EntryPoint "#1" binds by export ordinal 1, not by name; the GUID is marshalled as a
        /// pointer to the struct, and the object comes back as an IUnknown.
        /// </summary>
        [DllImport("AudioProc.dll",
            EntryPoint = "#1",
            CharSet = CharSet.Unicode)]
        internal static extern int AP_GetInstance(
            [In, MarshalAs(UnmanagedType.LPStruct)] Guid riid,
            [MarshalAs(UnmanagedType.IUnknown)] out object ppvObject);

        internal static IEnumMicrophoneDevice GetEnumMicrophoneDevice()
        {
            IEnumMicrophoneDevice enumMic = null;
            {
                try
                {
                    object obj;
                    int hret = AudioProcWrapper.AP_GetInstance(typeof(IEnumMicrophoneDevice).GUID, out obj);
                    // The return value is an HRESULT, so any non-negative value, S_FALSE included,
                    // counts as success; a negative one leaves enumMic null.
                    if (0 <= hret)
                    {
                        enumMic = (IEnumMicrophoneDevice)obj;
                    }
                }
                catch (Exception)
                {
                }
            }
            return enumMic;
        }

        internal static IEnumSpeakerDevice GetEnumSpeakerDevice()
        {
            IEnumSpeakerDevice enumSpk = null;
            {
                try
                {
                    object obj;
                    int hret = AudioProcWrapper.AP_GetInstance(typeof(IEnumSpeakerDevice).GUID, out obj);
                    // Same HRESULT test as the microphone getter; failures and exceptions both
                    // leave enumSpk null.
                    if (0 <= hret)
                    {
                        enumSpk = (IEnumSpeakerDevice)obj;
                    }
                }
                catch (Exception)
                {
                }
            }
            return enumSpk;
        }
    }
}
