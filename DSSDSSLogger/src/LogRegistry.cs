/*
 * Holds the logging settings for one component, read from HKEY_CURRENT_USER under a key supplied
 * by an optional registry monitor or else a fixed base key. The constructor loads every setting
 * into fields, then subscribes to the monitor's change event and starts it. Each change reloads
 * all settings before raising regChange, so subscribers read the new values through the
 * properties. Every reader falls back to a default on a missing key, a missing value or a value of
 * the wrong type. Dispose unsubscribes and drops the monitor and the subscribers.
 */
using System;
using System.IO;

namespace DSS.DSSLogger
{
    /// <summary>
    /// Carries no arguments; handlers are expected to read the updated properties of LogRegistry.
    /// </summary>
    delegate void RegistryChange();  // ローカルで使用するデリゲート

    class LogRegistry : IDisposable
    {
        #region Private Member

        /// <summary>
        /// Picks both the settings subkey and the log file name.
        /// </summary>
        private ComponentType component;
        private string outputFile = "";
        private bool loggingEnabled;
        private LevelType level = LevelType.LevelInfo;
        private LockingModelType lockingModel;
        private bool traceEnabled;

        internal const string BaseRegistryKey = @"Software\OBVOZA\DSSPlayerPro\Logging";
        private const string OutputPahtValueName = "OutputPath";
        private const string EnableLoggingValueName = "EnableLogging";
        private const string LevleValueName = "Level";
        private const string EnableTraceValueName = "EnableTrace";
        private const string LockingModelValueName = "LockingModel";

        /// <summary>
        /// May be null; then settings are read once and RegistrySubName falls back to
        /// BaseRegistryKey.
        /// </summary>
        private RegistryUtils.RegistryMonitor monitor;

        #endregion

        #region Constructor/Destractor

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="component">ComponentType</param>
        internal LogRegistry(ComponentType component, RegistryUtils.RegistryMonitor monitor)
        {
            this.component = component;
            this.monitor = monitor;

            // Settings are loaded before the handler is attached, so the properties are valid
            // before any change can be reported.
            LoadSettings();
            StartRegistryMonitor();
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~LogRegistry()
        {
            Dispose();
        }

        public void Dispose()
        {
            // イベントハンドラの登録解除
            StopRegistryMonitor();

            // With the monitor cleared, RegistrySubName returns BaseRegistryKey from here on.
            monitor = null;
            regChange = null;
        }

        #endregion

        #region internal Properties

        /// <summary>
        /// Getter
        /// </summary>
        internal bool LoggingEnabled
        {
            get { return loggingEnabled; }
        }

        /// <summary>
        /// Getter
        /// </summary>
        internal string OutputFileName
        {
            get { return outputFile; }
        }

        /// <summary>
        /// Getter
        /// </summary>
        internal LevelType LoggingLevel
        {
            get { return level; }
        }

        /// <summary>
        /// Getter
        /// </summary>
        internal LockingModelType LockingModel
        {
            get { return lockingModel; }
        }

        /// <summary>
        /// Getter
        /// </summary>
        internal bool TraceEnabled
        {
            get { return traceEnabled; }
        }

        #endregion

        #region Load Settings

        /// <summary>
        /// レジストリ情報を読み込む
        /// </summary>
        private void LoadSettings()
        {
            // The output file is recomputed on every load, which may create folders and, when no
            // folder is configured, the registry key.
            outputFile = GetOutputFileName();
            loggingEnabled = GetEnabledSetting();
            level = GetLevelSetting();
            lockingModel = GetLockingModelSetting();
            traceEnabled = GetTraceSetting();
        }

        /// <summary>
        /// OutputFileNameを取得する
        /// </summary>
        /// <returns></returns>
        private string GetOutputFileName()
        {
            string outputFileName = "";
            try
            {
                string outputFolder = "";
                // OutputPath is read from the shared key itself, not from the per-component subkey
                // used by the other settings.
                Microsoft.Win32.RegistryKey skey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(RegistrySubName);
                if (skey != null)
                {
                    // A non-string value makes this cast throw, which lands in the catch and uses
                    // the default folder without a date subfolder.
                    outputFolder = (string)skey.GetValue(OutputPahtValueName);
                    skey.Close();
                }

                // When no folder is configured, the key is created and the default folder is used
                // with a date subfolder, e.g. Documents\DORVETRO Desktop App\Log\2024-03-05. A
                // configured folder gets no date subfolder.
                if (string.IsNullOrEmpty(outputFolder))
                {
                    // デフォルトのレジストリがないのでデフォルト Path を確定
                    Microsoft.Win32.Registry.CurrentUser.CreateSubKey(RegistrySubName).Close();

                    outputFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), GetDefaultOutputPath());
                    DateTime date = DateTime.Now;
                    // The date is local time at load, so a reload on a later day moves the log
                    // into a new date folder.
                    outputFolder = Path.Combine(outputFolder, date.ToString("yyyy-MM-dd"));
                }

                // Runs for configured folders as well, so a configured but missing folder is
                // created.
                if (!Directory.Exists(outputFolder))
                {
                    Directory.CreateDirectory(outputFolder);
                }
                outputFileName = Path.Combine(outputFolder, GenerateLogFileName());
            }
            catch (Exception ex)
            {
                // Fallback path: default folder under the Personal folder, no date subfolder; the
                // file name is built the same way as in the try block.
                string outputFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), GetDefaultOutputPath());
                Directory.CreateDirectory(outputFolder);
                outputFileName = Path.Combine(outputFolder, GenerateLogFileName());
            }

            return outputFileName;
        }

        /// <summary>
        /// Getter
        /// </summary>
        /// <returns></returns>
        private LevelType GetLevelSetting()
        {
            // Info is the result for a missing key, a non-integer value and any number not matched
            // below.
            LevelType level = LevelType.LevelInfo;

            try
            {
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(GetTargetRegistryName());
                if (regKey != null)
                {
                    try
                    {
                        // An absent value defaults to 4, which maps to Info. A value stored as a
                        // string makes the unboxing cast throw and falls to the inner catch.
                        int levelNumber = (int)regKey.GetValue(LevleValueName, 4);

                        if (levelNumber == 1)
                        {
                            level = LevelType.LevelFatal;   // Fatal
                        }
                        else if (levelNumber == 2)
                        {
                            level = LevelType.LevelError;   // Error
                        }
                        else if (levelNumber == 3)
                        {
                            level = LevelType.LevelWarn;   // Warn
                        }
                        else if (levelNumber == 4)
                        {
                            level = LevelType.LevelInfo;   // Info
                        }
                        else if (levelNumber == 5)
                        {
                            level = LevelType.LevelDebug;   // debug
                        }
                        else if (levelNumber == 0)
                        {
                            level = LevelType.LevelOff;   // off
                        }
                        else if (levelNumber > 5)
                        {
                            level = LevelType.LevelAll;    // All
                        }
                    }
                    catch
                    {
                        level = LevelType.LevelInfo;
                    }
                    finally
                    {
                        regKey.Close();
                    }
                }
            }
            catch
            {
                level = LevelType.LevelInfo;
            }

            return level;
        }

        /// <summary>
        /// Getter
        /// </summary>
        /// <returns>true:ログを出力する false:ログを出力しない</returns>
        private bool GetEnabledSetting()
        {
            bool ret = false;

            try
            {
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(GetTargetRegistryName());
                if (regKey != null)
                {
                    try
                    {
                        // Only exactly 1 enables logging; 0, 2 or a missing value all disable it.
                        int value = (int)regKey.GetValue(EnableLoggingValueName, 0);
                        if (value == 1)
                        {
                            ret = true;
                        }
                        else
                        {
                            ret = false;
                        }
                    }
                    catch
                    {
                        ret = false;
                    }
                    finally
                    {
                        regKey.Close();
                    }
                }
                else
                {
                    ret = false;
                }
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// Getter
        /// </summary>
        /// <returns></returns>
        private LockingModelType GetLockingModelSetting()
        {
            LockingModelType ret = LockingModelType.LockingMinimal;

            try
            {
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(GetTargetRegistryName());
                if (regKey != null)
                {
                    try
                    {
                        // Only 1 selects LockingAlways; every other value, or a missing one, keeps
                        // LockingMinimal.
                        int value = (int)regKey.GetValue(LockingModelValueName , 0);
                        if (value == 1)
                        {
                            ret = LockingModelType.LockingAlways;
                        }
                        else
                        {
                            ret = LockingModelType.LockingMinimal;
                        }
                    }
                    catch
                    {
                        ret = LockingModelType.LockingMinimal;
                    }
                    finally
                    {
                        regKey.Close();
                    }
                }
            }
            catch
            {
                ret = LockingModelType.LockingMinimal;
            }

            return ret;
        }

        /// <summary>
        /// Getter
        /// </summary>
        /// <returns>true:enable false:disable</returns>
        private bool GetTraceSetting()
        {
            bool ret = false;

            try
            {
                Microsoft.Win32.RegistryKey regKey = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(GetTargetRegistryName());
                if (regKey != null)
                {
                    try
                    {
                        // Same rule as EnableLogging: only 1 turns tracing on.
                        int value = (int)regKey.GetValue(EnableTraceValueName, 0);
                        if (value == 1)
                        {
                            ret = true;
                        }
                        else
                        {
                            ret = false;
                        }
                    }
                    catch
                    {
                        ret = false;
                    }
                    finally
                    {
                        regKey.Close();
                    }
                }
            }
            catch
            {
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// ログファイルに付けるコンポーネント名を取得する
        /// </summary>
        /// <remarks>
        /// component の名前を返すことになりました
        /// </remarks>
        /// <returns></returns>
        private string GetComponentName()
        {
            // The enum member name is used as is, e.g. ComponentType.SCPClient gives "SCPClient".
            return component.ToString();
        }

        /// <summary>
        /// ログのファイル名を生成する
        /// </summary>
        /// <returns></returns>
        private string GenerateLogFileName()
        {
            // One file per component, e.g. "SCPClient.log" inside the chosen output folder.
            return GetComponentName() + ".log";
        }

        #endregion

        #region Monitor Methods

        /// <summary>
        /// レジストリの監視を開始する
        /// </summary>
        private void StartRegistryMonitor()
        {
            if (monitor == null) return;
            // Attached before Start so that no change raised once monitoring begins is missed.
            monitor.RegChanged += new EventHandler(OnRegChanged);
            monitor.Start();
        }

        /// <summary>
        /// レジストリの監視を終了する
        /// </summary>
        private void StopRegistryMonitor()
        {
            if (monitor == null) return;
            // Removal with a new delegate works because delegates compare equal when target and
            // method match. The monitor is not stopped here.
            monitor.RegChanged -= new EventHandler(OnRegChanged);
        }

        #endregion

        #region Event definitions as internal

        /// <summary>
        /// Raised only after LoadSettings has refreshed every field.
        /// </summary>
        internal event RegistryChange regChange;

        #endregion

        #region Event Handlers

        /// <summary>
        /// レジストリの変更があった際に呼ばれるハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnRegChanged(object sender, EventArgs e)
        {
            // Reloading first means handlers of regChange see the new values, not the old ones.
            LoadSettings();
            if (regChange != null)
            {
                regChange.Invoke(); // 呼出し側にも変更を通知する
            }
        }

        #endregion

        #region private methods

        /// <summary>
        /// The base key for all settings; a monitor can supply its own sub name in place of
        /// BaseRegistryKey.
        /// </summary>
        private string RegistrySubName
        {
            get
            {
                if (monitor != null)
                {
                    return monitor.GetRegistrySubName();
                }
                return BaseRegistryKey;
            }
        }

        private string GetTargetRegistryName()
        {
            // ProfileConverter reads its settings from the SCPClient subkey, e.g. BaseRegistryKey
            // + "\SCPClient", while its log file still carries its own component name.
            if (component == ComponentType.ProfileConverter)
            {
                return RegistrySubName + "\\" + ComponentType.SCPClient.ToString();

            }
            return RegistrySubName + "\\" + GetComponentName();
        }

        private string GetDefaultOutputPath()
        {
            // Relative path, combined with the user's Personal folder by GetOutputFileName.
            return @"DORVETRO Desktop App\Log";
        }

        #endregion
    }
}
