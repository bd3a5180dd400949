/*
 * Writes a diagnostic block for one component to an ILogWriter: a system information header with
 * the OS description, a blank line, then a module section listing that component's files.
 * Diagnosis is the only entry point. It runs the OS step first, then the module step. The module
 * step gets full file paths from GetModuleList and passes each one to
 * FileInformation.PrintFileInfo. Two static fields cache the OS string and the player checker, so
 * every caller of this static class shares them after the first use.
 */
using System.IO;
using System.Collections;

namespace DSS.DSSLogger.Diagnosis
{
    /// <summary>
    /// DSSDiagnosis クラスの概要の説明です。
    /// </summary>
    internal static class DSSDiagnosis
    {
        // for internal caching
        private static string OSName;
        /// <summary>
        /// Created lazily by GetModuleList on its first call and reused on every later call; only
        /// that method reads it.
        /// </summary>
        private static DSSPlayerChecker dssChecker;

        /// <summary>
        /// 診断情報の出力を行います
        /// </summary>
        /// <param name="component"></param>
        /// <param name="writer"></param>
        public static void Diagnosis(ComponentType component, ILogWriter writer)
        {
            // None or a missing writer produces no output. Any exception during output is
            // swallowed so diagnostics never break logging.
            if (component == ComponentType.None || writer == null) return;

            try
            {
                // 共通
                CheckOperatingSystem(writer);   // OS
                CheckDSSPlayer(writer);         // DSS Player
                // The empty line separates the system section from the module section in the log.
                writer.WriteLine("");

                // Runs last, inside the same try, so an exception from the OS step skips the whole
                // module section.
                ModuleInformation(component, writer);
            }
            catch
            {
            }
        }

        private static void CheckOperatingSystem(ILogWriter writer)
        {
            // The OS string is computed once and reused; an empty result is retried on the next
            // call.
            if (string.IsNullOrEmpty(OSName))
            {
                OSName = OSChecker.GetOperatingSystemInfo();
            }

            writer.WriteLine("===== System Information =====");
            // If OSName is still null, string concatenation treats it as empty, so the line ends
            // right after the colon.
            writer.WriteLine("    OS : " + OSName);
        }

        private static void CheckDSSPlayer(ILogWriter writer)
        {
        }

        private static void ModuleInformation(ComponentType component, ILogWriter writer)
        {
            // Lists the executables and DLLs to report per component; unknown components give an
            // empty list and no header.
            ArrayList moduleList = GetModuleList(component);

            if (moduleList.Count > 0)
            {
                writer.WriteLine("===== Module Info =====");

                // Each element is cast to string; the list holds only Path.Combine results, and
                // files print in the order they were added.
                foreach (string fileName in moduleList)
                {
                    FileInformation.PrintFileInfo(fileName, writer);
                }
            }
        }

        /// <summary>
        /// 出力目するため対象のファイルリストを返します
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        private static ArrayList GetModuleList(ComponentType component)
        {
            // A fresh list is built on each call, so nothing carries over between components.
            ArrayList list = new ArrayList();

            // The checker reads HKLM in its constructor, so it is created only once and reused.
            if (dssChecker == null)
            {
                dssChecker = new DSSPlayerChecker();
            }

            // ODMSインストールパスを取得
            string v7Path = dssChecker.GetR7InstalledPath();

            // Each branch joins the install folder with a file name, for example "C:\App" and
            // "GUIControl.dll" giving "C:\App\GUIControl.dll". If the folder is null, Path.Combine
            // throws, and the catch in Diagnosis ends output with no module section.
            if (component == ComponentType.DictationModule)
            {
                list.Add(Path.Combine(v7Path, "DictationModule.exe"));
                list.Add(Path.Combine(v7Path, "DssAppCore.dll"));
                list.Add(Path.Combine(v7Path, "DeviceOperation.dll"));
                list.Add(Path.Combine(v7Path, "GUIControl.dll"));
            }
            else if (component == ComponentType.TranscriptionModule)
            {
                list.Add(Path.Combine(v7Path, "TranscriptionModule.exe"));
                list.Add(Path.Combine(v7Path, "DssAppCore.dll"));
                list.Add(Path.Combine(v7Path, "DeviceOperation.dll"));
                list.Add(Path.Combine(v7Path, "GUIControl.dll"));
            }
            else if (component == ComponentType.NotificationManager)
            {
                // The notification component also reports the transcription module executable
                // alongside its own.
                list.Add(Path.Combine(v7Path, "Notification.exe"));
                list.Add(Path.Combine(v7Path, "TranscriptionModule.exe"));
            }
            else if (component == ComponentType.PlaybackControlWindow)
            {
                list.Add(Path.Combine(v7Path, "PlaybackControl.exe"));
            }
            else if (component == ComponentType.DirectRecordingWindow)
            {
                // Windows hosted by other modules report their host executables rather than files
                // of their own.
                list.Add(Path.Combine(v7Path, "DictationModule.exe"));
                list.Add(Path.Combine(v7Path, "PlaybackControl.exe"));
            }
            else if (component == ComponentType.TranscribeBar)
            {
                list.Add(Path.Combine(v7Path, "TranscriptionModule.exe"));
                list.Add(Path.Combine(v7Path, "PlaybackControl.exe"));
            }
            else if (component == ComponentType.EmailFTP)
            {
                list.Add(Path.Combine(v7Path, "DSSFTP.dll"));
                list.Add(Path.Combine(v7Path, "DSSMailEMail.dll"));
                list.Add(Path.Combine(v7Path, "DSSMailGroupWise.dll"));
                list.Add(Path.Combine(v7Path, "DSSMailIF.dll"));
                list.Add(Path.Combine(v7Path, "DSSMailOutlook.dll"));
                list.Add(Path.Combine(v7Path, "DSSMailNotes.dll"));
                list.Add(Path.Combine(v7Path, "DSSMailParam.dll"));
            }
            else if (component == ComponentType.OptionManager)
            {
                list.Add(Path.Combine(v7Path, "OptionManager.dll"));
                list.Add(Path.Combine(v7Path, "OptionXML.dll"));
            }
            else if (component == ComponentType.UpdateManager)
            {
                // This update component and the DorviRel branch below both report the same single
                // executable.
                list.Add(Path.Combine(v7Path, "DORVETRODesktopApp.exe"));
            }
            else if (component == ComponentType.SpeechRecognition)
            {
                list.Add(Path.Combine(v7Path, "DictationModule.exe"));
                list.Add(Path.Combine(v7Path, "TranscriptionModule.exe"));
                list.Add(Path.Combine(v7Path, "DssAppCore.dll"));
                list.Add(Path.Combine(v7Path, "GUIControl.dll"));
            }
            else if (component == ComponentType.SCPClient || component == ComponentType.ProfileConverter)
            {
                string scpPath = GetSCPClientInstalledPath();
                list.Add(Path.Combine(scpPath, "SCPClient.exe"));
                list.Add(Path.Combine(scpPath, "FendaRix.dll"));
            }
            else if (component == ComponentType.DorviRel)
            {
                list.Add(Path.Combine(v7Path, "DORVETRODesktopApp.exe"));
            }

            // Components with no branch, including None, return an empty list, so
            // ModuleInformation writes nothing.
            return list;
        }

        private static string GetSCPClientInstalledPath()
        {
            // Returns "" when the key is missing, so Path.Combine yields bare file names that
            // resolve against the current directory. The opened key is not closed here.
            Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey("SOFTWARE\\Minoza\\SCPClient\\Install");
            string installedPath = "";
            if (registryKey != null)
            {
                // If the value named "Path" is absent, GetValue returns null and the cast keeps
                // null. Path.Combine then throws, and Diagnosis swallows the exception. A
                // non-string value makes the cast throw instead.
                installedPath = (string)registryKey.GetValue("Path");
            }

            return installedPath;
        }
    }
}
