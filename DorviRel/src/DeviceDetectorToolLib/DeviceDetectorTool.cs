using System.Diagnostics;

namespace DeviceDetectorToolLib
{
    /// <summary>
    /// デバイス検知ツール
    /// Finds the other recorder tools that would compete for the device, by process name, and
    /// ends them when the user agrees.
    /// </summary>
    public class DeviceDetectorTool
    {
        private const string DeviceDetectorProcessName = "DeviceDetector";
        private const string ODTDProcessName = "ODTD";

        private static readonly DeviceDetectorTool instance = new DeviceDetectorTool();

        private DeviceDetectorTool()
        {
        }

        /// <summary>
        /// インスタンスを取得する
        /// </summary>
        public static DeviceDetectorTool GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// DeviceDetector が起動中か
        /// </summary>
        public bool IsDeviceDetectorRunning()
        {
            return IsRunning(DeviceDetectorProcessName);
        }

        /// <summary>
        /// DeviceDetector を強制終了する
        /// </summary>
        public void DeviceDetectorCheckAndKill()
        {
            Kill(DeviceDetectorProcessName);
        }

        /// <summary>
        /// ODTD が起動中か
        /// </summary>
        public bool IsODTDRunning()
        {
            return IsRunning(ODTDProcessName);
        }

        /// <summary>
        /// ODTD を強制終了する
        /// </summary>
        public void ODTDCheckAndKill()
        {
            Kill(ODTDProcessName);
        }

        private static bool IsRunning(string processName)
        {
            return Process.GetProcessesByName(processName).Length > 0;
        }

        private static void Kill(string processName)
        {
            foreach (var process in Process.GetProcessesByName(processName))
            {
                process.Kill();
                process.WaitForExit();
            }
        }
    }
}
