/*
 * Names the Win32 WTS_INFO_CLASS values passed to WTSQuerySessionInformation; each number must
 * equal its Win32 counterpart, since native code receives the integer.
 */
namespace DSS.DeviceOperation
{
    /// <summary>
    /// Win32 WTS_INFO_CLASS: the session information WTSQuerySessionInformation returns.
    /// </summary>
    internal enum WtsInfoClass
    {
        WTSInitialProgram = 0,
        WTSApplicationName = 1,
        WTSWorkingDirectory = 2,
        WTSOEMId = 3,
        WTSSessionId = 4,
        WTSUserName = 5,
        WTSWinStationName = 6,
        WTSDomainName = 7,
        WTSConnectState = 8,
        WTSClientBuildNumber = 9,
        WTSClientName = 10
    }
}
