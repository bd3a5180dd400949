/*
 * Routes log messages to one shared IDssLog file logger and writes the logging settings that
 * logger reads from the current user's registry. The three core Output overloads each fetch the
 * logger through GetInstance and call the IDssLog method named after the LogType; the MethodBase
 * overloads and OutputAndAssert only reshape arguments and forward. LoggingEnable writes an
 * OutputPath of base folder plus today's yyyy-MM-dd subfolder under two parent keys and sets
 * EnableLogging to 1 under each listed component's subkey. UpdateOutputPath rewrites that path
 * later. GetLogFoldersForDelete and DeleteLogFolders find and remove dated subfolders older than a
 * cutoff.
 */
using DorviRel.Utility.DPMDevice;
using DSS.DSSLogger;
using DSS.UploadLib;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using IODMSCloudAppControllerKey = DorviRel.Utility.Logger;


namespace DorviRel.Utility
{
    public class Logger
    {
        /// <summary>
        /// Each member selects the IDssLog method of the same name in the Output overloads; a value
        /// cast from an integer outside these five falls to the default branch and logs nothing.
        /// </summary>
        public enum LogType
        {
            Debug,
            Error,
            Fatal,
            Info,
            Warn
        }

        // OptionData Path
        private const string cREGISTORY_LOGGING = @"Software\OBVOZA\DSSPlayerPro\Logging";    // Run Dssplayerpro adopt Options Settings Value
        /// <summary>
        /// Second parent key: it receives the same OutputPath as cREGISTORY_LOGGING and holds the
        /// subkeys for the Device Manager and Server VD components, per
        /// ConvertComponentToRegistryKey.
        /// </summary>
        private const string cREGISTORY_AUDIOSDK_LOGGING = @"Software\Minoza\AudioSDK\Logging";    // Run Dssplayerpro adopt Options Settings Value
        // Value Name
        private const string cVALUENAME_OUTPUTPATH = "OutputPath";


        //PCUI
        internal const string cDICTATION_MODULE = "Dictation Module";
        /// <summary>
        /// These display names are what callers put in LoggingEnable's list.
        /// ConvertComponentToRegistryName turns each into one of the cCOMPONENT_ subkey names
        /// below, and ConvertComponentToRegistryKey picks its parent key. Device Detector has a
        /// name mapping but no parent key, so it never gets a subkey.
        /// </summary>
        internal const string cTRANSCRIPTION_MODULE = "Transcription Module";
        internal const string cDEVICE_DETECTOR = "Device Detector";
        internal const string cPLAYBACK_CONTROL_WINDOW = "Playback Control Window";
        internal const string cTRANSCRIBE_BAR = "Transcribe Bar";
        internal const string cDEVICE_MANAGER = "Device Manager";
        internal const string cAUDIO_PROCEDURE = "Audio Procedure";
        internal const string cOPTION_MANAGER = "Option Manager";
        internal const string cDORVETRO_CLOUD_APP = "DorviRel";
        internal const string cEMAIL = "EMail";
        internal const string cUPDATE_MANAGER = "Update Manager";
        internal const string cSERVER_VD = "Server Virtual Driver";
        internal const string cSPEECH_RECOGNITION = "Speech Recognition";

        // Components.exe
        private const string cCOMPONENT_DICTATIONMODULE = "DictationModule";
        private const string cCOMPONENT_TRANSCRIPTIONMODULE = "TranscriptionModule";
        private const string cCOMPONENT_DEVICEDETECTOR = "DeviceDetector";
        private const string cCOMPONENT_DIRECTRECORDINGWINDOW = "DirectRecordingWindow";
        private const string cCOMPONENT_PLAYBACKCONTROLWINDOW = "PlaybackControlWindow";
        private const string cCOMPONENT_TRANSCRIBEBAR = "TranscribeBar";
        private const string cCOMPONENT_AUDIOSDK = "AudioSDK";
        private const string cCOMPONENT_AUDIOPROCEDURE = "AudioProcedure";
        private const string cCOMPONENT_OPTIONMANAGER = "OptionManager";
        private const string cCOMPONENT_ODMSCLOUDAPP = "DorviRel";
        private const string cCOMPONENT_EMAIL = "EmailFTP";
        private const string cCOMPONENT_UPDATE_MANAGER = "UpdateManager";
        /// <summary>
        /// Value name written under each component subkey; LoadLoggingEnable stores it as DWORD 1.
        /// </summary>
        private const string cENABLELOGGING = "EnableLogging";
        private const string cCOMPONENT_SERVER_VD = "ServerVD";
        private const string cCOMPONENT_SPEECH_RECGNITION = "SpeechRecognition";
        /// <summary>
        /// Taken only by UpdateOutputPath; the other registry writers and the lazy logger creation
        /// run without it.
        /// </summary>
        private static object LockObjec = new object();

        /// <summary>
        /// One registry value to write: its name, its data as a string, and the kind SetValue
        /// should store it as.
        /// </summary>
        class RegistryEntry
        {
            public string m_name;
            public string m_value;
            public RegistryValueKind m_kind;

            public RegistryEntry(string name, string value, RegistryValueKind kind)
            {
                this.m_name = name;
                this.m_value = value;
                this.m_kind = kind;
            }
        }

        // The default output path for the log
        private const string cLOGPATH = @"DORVETRO Desktop App\Log";

        /// <summary>
        /// TickCount baseline, set only when GetInstance creates the default logger; CreateInstance
        /// leaves it unchanged.
        /// </summary>
        private static int startTime;
        /// <summary>
        /// The single logger shared by all Output calls; CreateInstance or the first GetInstance
        /// assigns it.
        /// </summary>
        private static IDssLog dssLog;


        public Logger()
        {
        }

        /// <summary>
        /// Writes the output path and enables logging for the listed components, using Documents
        /// plus cLOGPATH when basePath is null or empty. The bool result is discarded, so any
        /// exception during the registry writes is swallowed and the caller cannot tell whether it
        /// worked.
        /// </summary>
        public static void LoggingEnable(string basePath)
        {
            // logging settings to registory.
            _ = Logger.CreateNewRegistory(new List<string> {
                Logger.cDICTATION_MODULE,
                Logger.cTRANSCRIPTION_MODULE,
                Logger.cPLAYBACK_CONTROL_WINDOW,
                Logger.cTRANSCRIBE_BAR,
                Logger.cAUDIO_PROCEDURE,
                Logger.cOPTION_MANAGER,
                IODMSCloudAppControllerKey.cDORVETRO_CLOUD_APP,
                Logger.cEMAIL,
                Logger.cSPEECH_RECOGNITION,
                Logger.cUPDATE_MANAGER,
                Logger.cDEVICE_MANAGER,
                Logger.cSERVER_VD}, basePath);
        }

        /// <summary>
        /// Picks the component type for the shared logger. Call it before the first Output, or
        /// GetInstance creates an DorviRel logger instead.
        /// </summary>
        public static void CreateInstance(ComponentType type)
        {
            // New DssLog Setting
            dssLog = LogManager.GetFileLogger(type);
        }
        /// <summary>
        /// Writes path plus the current local date folder (path D:\Logs becomes D:\Logs\yyyy-MM-dd)
        /// to both parent keys. Unlike CreateNewRegistory, it only opens existing keys, so
        /// LoggingEnable must have created them first. OpenSubKey returns null for a missing key,
        /// and the SetValue call then throws.
        /// </summary>
        public static void UpdateOutputPath(string path)
        {
            lock (LockObjec)
            {
                string folder = OutputLogFolderPath(path);
                Registry.CurrentUser.OpenSubKey(cREGISTORY_LOGGING, true).SetValue(cVALUENAME_OUTPUTPATH, folder, RegistryValueKind.String);
                Registry.CurrentUser.OpenSubKey(cREGISTORY_AUDIOSDK_LOGGING, true).SetValue(cVALUENAME_OUTPUTPATH, folder, RegistryValueKind.String);
            }
        }

        /// <summary>
        /// Returns the logger set by CreateInstance if there is one. Otherwise it creates a file
        /// logger for the default component type and starts the startTime clock. A null from
        /// LogManager is stored as is, so the next call tries again.
        /// </summary>
        private static IDssLog GetInstance()
        {
            if (dssLog != null)
            {
                return dssLog;
            }
            dssLog = LogManager.GetFileLogger(ComponentType.DorviRel);
            startTime = Environment.TickCount;
            return dssLog;
        }

        public static void OutputTime(string messege)
        {
            string str = string.Format("Time:,{0},{1}", Environment.TickCount - startTime, messege);
        }

        /// <summary>
        /// Re-reads the shared logger on each call and drops the message silently when none could
        /// be obtained.
        /// </summary>
        public static void Output(LogType enumType, string className, string methodName, string message)
        {
            dssLog = Logger.GetInstance();
            if (dssLog == null)
            {
                return;
            }
            switch (enumType)
            {
                case LogType.Debug:
                    dssLog.Debug(className, methodName, message);
                    break;
                case LogType.Error:
                    dssLog.Error(className, methodName, message);
                    break;
                case LogType.Fatal:
                    dssLog.Fatal(className, methodName, message);
                    break;
                case LogType.Info:
                    dssLog.Info(className, methodName, message);
                    break;
                case LogType.Warn:
                    dssLog.Warn(className, methodName, message);
                    break;
                default:
                    break;
            }
        }

        public static void Output(LogType enumType, string className, string methodName, string message, Exception exception)
        {
            dssLog = Logger.GetInstance();
            if (dssLog == null)
            {
                return;
            }
            switch (enumType)
            {
                case LogType.Debug:
                    dssLog.Debug(className, methodName, message, exception);
                    break;
                case LogType.Error:
                    dssLog.Error(className, methodName, message, exception);
                    break;
                case LogType.Fatal:
                    dssLog.Fatal(className, methodName, message, exception);
                    break;
                case LogType.Info:
                    dssLog.Info(className, methodName, message, exception);
                    break;
                case LogType.Warn:
                    dssLog.Warn(className, methodName, message, exception);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// With no extra arguments, a call such as Output(type, cls, m, "text") binds to the plain
        /// message overload rather than this one, since C# prefers a non-expanded params match. A
        /// call passing an Exception in fifth place binds to the exception overload.
        /// </summary>
        public static void Output(LogType enumType, string className, string methodName, string format, params object[] args)
        {
            dssLog = Logger.GetInstance();
            if (dssLog == null)
            {
                return;
            }
            switch (enumType)
            {
                case LogType.Debug:
                    dssLog.Debug(className, methodName, format, args);
                    break;
                case LogType.Error:
                    dssLog.Error(className, methodName, format, args);
                    break;
                case LogType.Fatal:
                    dssLog.Fatal(className, methodName, format, args);
                    break;
                case LogType.Info:
                    dssLog.Info(className, methodName, format, args);
                    break;
                case LogType.Warn:
                    dssLog.Warn(className, methodName, format, args);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Takes the class name from method.DeclaringType, so method must belong to a type; a
        /// method with no declaring type makes this throw before anything is logged.
        /// </summary>
        public static void Output(LogType enumType, MethodBase method, string message)
        {
            Output(enumType, method.DeclaringType.Name, method.Name, message);
        }

        public static void Output(LogType enumType, MethodBase method, string message, Exception exception)
        {
            Output(enumType, method.DeclaringType.Name, method.Name, message, exception);
        }

        public static void Output(LogType enumType, MethodBase method, string format, params object[] args)
        {
            Output(enumType, method.DeclaringType.Name, method.Name, format, args);
        }

        /// <summary>
        /// Each OutputAndAssert overload forwards its arguments unchanged to the MethodBase Output
        /// overload with the same shape.
        /// </summary>
        public static void OutputAndAssert(LogType enumType, MethodBase method, string message)
        {
            Output(enumType, method, message);
        }

        public static void OutputAndAssert(LogType enumType, MethodBase method, string message, Exception exception)
        {
            Output(enumType, method, message, exception);
        }

        public static void OutputAndAssert(LogType enumType, MethodBase method, string format, params object[] args)
        {
            Output(enumType, method, format, args);
        }

        /// <summary>
        /// Gets a parent folder directly under the log folder Delete target path List.
        /// </summary>
        /// <param name="parentFolderPath">Delete parent folder path</param>
        /// <param name="timeStamp">Deletion base time information</param>
        /// <param name="deleteAdjustDates">Number of days to be subtracted from the base date and time (can specify a negative value) Subject to discard</param>
        /// <returns></returns>
        public static List<string> GetLogFoldersForDelete(string parentFolderPath, DateTime timeStamp, int deleteAdjustDates)
        {
            // Captured before the try so the catch block can name this method in its error entry.
            MethodBase currentMethodBase;
            currentMethodBase = MethodBase.GetCurrentMethod();

            try
            {
                // A missing parent folder is not an error; there is simply nothing to delete.
                if (!Directory.Exists(parentFolderPath))
                {
                    return new List<string>();
                }

                // Calculate base date time
                DateTime baseDate = timeStamp.AddDays(-1 * deleteAdjustDates);

                // Folders directly under parentFolderPath
                return Directory.EnumerateDirectories(parentFolderPath)
                    .Where(e =>
                    {
                        string strDate = Path.GetFileName(e);
                        System.Globalization.CultureInfo provider = System.Globalization.CultureInfo.InvariantCulture;
                        // Only names in exact yyyy-MM-dd form count, so a folder with a one-digit
                        // month, or any other name, is never selected. The parsed date is
                        // midnight, which matters at the cutoff. With timeStamp at 10:00 on day D
                        // and deleteAdjustDates 7, baseDate is 10:00 on day D-7, so the D-7 folder
                        // (midnight) is selected and the D-6 folder is kept. A negative
                        // deleteAdjustDates moves the cutoff after timeStamp.
                        if (DateTime.TryParseExact(strDate, @"yyyy-MM-dd", provider, System.Globalization.DateTimeStyles.None, out DateTime dt))
                        {
                            // Targeted when the folder name obtained earlier is smaller in base date.
                            if (DateTime.Compare(dt, baseDate) < 0)
                                return true;
                        }
                        return false;
                    }).ToList();  // Convert to List

            }
            catch (Exception exp)
            {
                // Output logs, but since class methods are static methods, use the following form to output logs
                Logger.Output(Logger.LogType.Error, currentMethodBase, "Deleted Folder", exp);
                // EnumerateDirectories is lazy, and ToList runs the enumeration inside the try, so
                // errors while reading the folder also land here; they are logged and an empty
                // list is returned.
                return new List<string>();
            }
        }

        /// <summary>
        /// Deletes each given folder in order via FileOperator.DeleteFiolder and logs a Debug entry
        /// after each call. There is no try here, so anything thrown by a delete stops the loop and
        /// reaches the caller, leaving later folders in place.
        /// </summary>
        public static void DeleteLogFolders(List<String> targetFolderPath)
        {
            MethodBase currentMethodBase;
            currentMethodBase = MethodBase.GetCurrentMethod();

            // folder Delete
            foreach (string folder in targetFolderPath)
            {
                FileOperator.DeleteFiolder(folder, true);

                Logger.Output(Logger.LogType.Debug, currentMethodBase, "Deleted Folder:" + folder);
            }
        }


        /// <summary>
        /// The formation of the log output destination path is determined.
        /// </summary>
        /// <returns>Log output destination path</returns>
        private static string OutputLogFolderPath(string basePath)
        {
            // Uses the local date at the moment of the call, so a path computed just before
            // midnight differs from one computed just after. The yyyy-MM-dd name is the same
            // format GetLogFoldersForDelete parses, which lets old log folders be found later;
            // basePath C:\Logs gives C:\Logs\ followed by today's date.
            DateTime now = DateTime.Now;
            //base path + Subfolder: Starting date and time  (Example: C: \ xxx \ zzz \ 2021-11-11)
            return Path.Combine(basePath, now.ToString("yyyy-MM-dd"));
        }

        /// <summary>
        /// Writes the parent keys before the per-component keys. Any exception from either step
        /// ends the method with false, so components after the failing one are left untouched.
        /// </summary>
        private static bool CreateNewRegistory(List<string> dataList, string basePath)
        {
            try
            {
                if (string.IsNullOrEmpty(basePath))
                {
                    // With no base path given, logs go under Documents\DORVETRO Desktop App\Log.
                    basePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Logger.cLOGPATH);
                }

                string folder = Logger.OutputLogFolderPath(basePath);
                Logger.CreateRegistrySubKey(Logger.cREGISTORY_LOGGING, new List<RegistryEntry> {
                    new RegistryEntry(Logger.cVALUENAME_OUTPUTPATH, folder, RegistryValueKind.String) });
                Logger.CreateRegistrySubKey(Logger.cREGISTORY_AUDIOSDK_LOGGING, new List<RegistryEntry> {
                    new RegistryEntry(Logger.cVALUENAME_OUTPUTPATH, folder, RegistryValueKind.String) });

                foreach (string component in dataList)
                {
                    string key = Logger.ConvertComponentToLoggingKey(component);
                    if (!string.IsNullOrEmpty(key))
                    {
                        _ = Logger.LoadLoggingEnable(key);
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Registry sub key creation
        /// </summary>
        /// <param name="subkey"></param>
        /// <param name="entries"></param>
        private static void CreateRegistrySubKey(string subkey, List<RegistryEntry> entries)
        {
            // Opens the key writable, creating it when absent. The existing OutputPath is read
            // once, and each entry is written only if its value differs from it, so rerunning with
            // the same folder leaves the registry unchanged; the comparison is against OutputPath
            // whatever the entry's name. The key is closed in finally whether or not a write
            // throws, and the catch just rethrows.
            RegistryKey regkey = null;

            try
            {

                regkey = Registry.CurrentUser.OpenSubKey(subkey, true);
                if (regkey == null)
                {
                    regkey = Registry.CurrentUser.CreateSubKey(subkey);
                }

                if (regkey != null && entries != null)
                {
                    string outputPath = (string)regkey.GetValue(Logger.cVALUENAME_OUTPUTPATH);
                    foreach (RegistryEntry entry in entries)
                    {
                        if (outputPath != entry.m_value)
                        {
                            regkey.SetValue(entry.m_name, entry.m_value, entry.m_kind);
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
            finally
            {
                regkey?.Close();
            }

            return;
        }

        /// <summary>
        /// Ensures the component subkey exists with EnableLogging set to 1. A new key gets the
        /// value at creation, and an existing key whose value reads as anything other than "1" is
        /// overwritten. SetValue converts the string "1" to the integer 1 for DWord, and GetValue
        /// returns an int whose ToString is "1", which the final comparison relies on.
        /// </summary>
        private static bool LoadLoggingEnable(string subkey)
        {
            RegistryKey regkey = null;

            try
            {
                regkey = Registry.CurrentUser.OpenSubKey(subkey, true);
                if (regkey == null) // OutputPath Or EnableLoging Doesn't exist
                {
                    regkey = Registry.CurrentUser.CreateSubKey(subkey, RegistryKeyPermissionCheck.ReadWriteSubTree);
                    regkey.SetValue(Logger.cENABLELOGGING, "1", RegistryValueKind.DWord);
                }

                if (regkey.GetValue(Logger.cENABLELOGGING).ToString() != "1")
                {
                    regkey.SetValue(Logger.cENABLELOGGING, "1", RegistryValueKind.DWord);
                }

                return regkey.GetValue(Logger.cENABLELOGGING).ToString() == "1";
            }
            catch
            {
                throw;
            }
            finally
            {
                regkey?.Close();
            }
        }

        /// <summary>
        /// Joins the parent logging key and the component name, for example
        /// Software\OBVOZA\DSSPlayerPro\Logging\DictationModule. An unknown component gives an
        /// empty string, and the caller skips it.
        /// </summary>
        private static string ConvertComponentToLoggingKey(string component)
        {
            string key = string.Empty;
            string ret = ConvertComponentToRegistryKey(component);
            string name = ConvertComponentToRegistryName(component);
            // For Server Virtual Driver, the parent is cREGISTORY_AUDIOSDK_LOGGING and the name is
            // ServerVD, giving that parent key followed by \ServerVD.
            if (ret != string.Empty && name != string.Empty)
            {
                key = ret + @"\" + name;
            }

            return key;
        }

        private static string ConvertComponentToRegistryName(string Component)
        {
            switch (Component)
            {
                case Logger.cDICTATION_MODULE:
                    return Logger.cCOMPONENT_DICTATIONMODULE;
                case Logger.cTRANSCRIPTION_MODULE:
                    return Logger.cCOMPONENT_TRANSCRIPTIONMODULE;
                case Logger.cDEVICE_DETECTOR:
                    return Logger.cCOMPONENT_DEVICEDETECTOR;
                case Logger.cPLAYBACK_CONTROL_WINDOW:
                    return Logger.cCOMPONENT_PLAYBACKCONTROLWINDOW;
                case Logger.cTRANSCRIBE_BAR:
                    return Logger.cCOMPONENT_TRANSCRIBEBAR;
                case Logger.cDEVICE_MANAGER:
                    // Device Manager maps to the AudioSDK subkey name, which
                    // ConvertComponentToRegistryKey places under the AudioSDK logging parent.
                    return Logger.cCOMPONENT_AUDIOSDK;
                case Logger.cAUDIO_PROCEDURE:
                    return Logger.cCOMPONENT_AUDIOPROCEDURE;
                case Logger.cOPTION_MANAGER:
                    return Logger.cCOMPONENT_OPTIONMANAGER;
                // IODMSCloudAppControllerKey is a using alias for Logger itself, so this is
                // Logger's own constant.
                case IODMSCloudAppControllerKey.cDORVETRO_CLOUD_APP:
                    return Logger.cCOMPONENT_ODMSCLOUDAPP;
                case Logger.cEMAIL:
                    return Logger.cCOMPONENT_EMAIL;
                case Logger.cUPDATE_MANAGER:
                    return Logger.cCOMPONENT_UPDATE_MANAGER;
                case Logger.cSERVER_VD:
                    return Logger.cCOMPONENT_SERVER_VD;
                case Logger.cSPEECH_RECOGNITION:
                    return Logger.cCOMPONENT_SPEECH_RECGNITION;
            }
            // Any name not listed, including null or a differently cased string, returns empty,
            // since the string switch compares ordinally.
            return string.Empty;
        }

        private static string ConvertComponentToRegistryKey(string Component)
        {
            switch (Component)
            {
                case Logger.cDEVICE_MANAGER:
                case Logger.cSERVER_VD:
                    return Logger.cREGISTORY_AUDIOSDK_LOGGING;
                case Logger.cDICTATION_MODULE:
                case Logger.cTRANSCRIPTION_MODULE:
                case Logger.cPLAYBACK_CONTROL_WINDOW:
                case Logger.cTRANSCRIBE_BAR:
                case Logger.cAUDIO_PROCEDURE:
                case Logger.cOPTION_MANAGER:
                case IODMSCloudAppControllerKey.cDORVETRO_CLOUD_APP:
                case Logger.cEMAIL:
                case Logger.cUPDATE_MANAGER:
                case Logger.cSPEECH_RECOGNITION:
                    return Logger.cREGISTORY_LOGGING;

            }
            // The cases here must agree with the name switch above; adding a component means
            // adding a case to both.
            return string.Empty;
        }
    }
}
