/*
 * Starts the desktop app as a single instance. Main hooks a last-chance exception handler, loads
 * or defaults the stored options and the glossary language, turns on logging and logs how the
 * process was activated. It then asks for a named execution authorization. A second process that
 * cannot get it packs its command-line arguments into the shared data and exits. The first process
 * runs the hidden form's message loop with that shared data and then disposes everything in a
 * fixed order. NotifyDictation is a small JSON-serializable pair of audio file name and priority.
 */
using DSS.DSSLogger;
using DSS.GUIControlLib;
using DSS.GUIResourceLib;
using DSS.UtilityLib;
using DSS.WorkflowLib;
using Newtonsoft.Json;
using DorviRel.Utility;
using OptionManagement;
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Activation;

namespace DorviRel
{
    /// <summary>
    /// 録音通知設定クラス
    /// </summary>
    public class NotifyDictation
    {
        /// <summary>
        /// Only code in this assembly can construct it. Newtonsoft writes AudioFileName under the
        /// key "File Name" and Priority under its own property name.
        /// </summary>
        internal NotifyDictation(string fileName, string priority)
        {
            AudioFileName = fileName;
            Priority = priority;
        }

        /// <summary>
        /// 音声ファイルの名前
        /// </summary>
        [JsonProperty("File Name")]
        public string AudioFileName { get; set; }

        /// <summary>
        /// 優先度
        /// </summary>
        public string Priority { get; set; }
    }

    /// <summary>
    /// メインプログラム
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Used as the main thread's name prefix and as the caption of both error dialogs.
        /// </summary>
        private const string ModuleName = "DORVETRO Cloud Desktop App";
        /// <summary>
        /// First part of the error dialog text on both failure paths; the exception message is
        /// appended after it.
        /// </summary>
        private const string ContactDealerMessage = "An unexpected error occurred. Please contact your DalveRio dealer.";
        /// <summary>
        /// Holds the single-instance authorization for the whole life of the first process and is
        /// released during the final teardown.
        /// </summary>
        private static ExecuteAuthorize authorize = null;
        /// <summary>
        /// The authorization name works out to "DorviRelMutexPreventMultiRun", because nameof
        /// yields only the namespace identifier.
        /// </summary>
        private static string cMUTEX_PREVENT_MULTI_RUN = nameof(DorviRel) + "MutexPreventMultiRun";
        /// <summary>
        /// Created only after the single-instance check passes, and disposed at the end of Main.
        /// </summary>
        private static AutoPlayCanceler canceler = null;

        /// <summary>
        /// メインプロセスエントリー
        /// コマンドライン引数は、Application.Run() 中にサブスレッドで取得可能となるので、
        /// CommandLines を設定しておき、HideForm のコンストラクタで CommonMethods.GetCommandLines()
        /// で取得するようにしている。
        /// Application.Run() の実行前に CommonMethods.GetCommandLines() を実行しても
        /// コマンドライン引数は取得できない。
        /// </summary>
        [STAThread]
        private static void Main()
        {
            Thread.CurrentThread.Name = $"{ModuleName} - Main Thread";
            // Attached before options and logging are set up, so failures during that setup also
            // reach the handler.
            Thread.GetDomain().UnhandledException += Application_UnhandledException;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            InitializeOptionManager();

            Logger.LoggingEnable(PathHelper.LogFolder);
            Logger.UpdateOutputPath(PathHelper.LogFolder);
            Logger.CreateInstance(ComponentType.DAP);

            // 起動方法と引数をログに出力する
            var arg = AppInstance.GetActivatedEventArgs();
            // When no activation arguments are available, the raw command line is logged instead.
            if (arg is null)
            {
                Logger.Output(
                    Logger.LogType.Debug,
                    MethodBase.GetCurrentMethod().DeclaringType.Name,
                    "Args is null", "Unable to recognize startup method");
                // コマンドライン引数の情報をログ出力にのこす
                Logger.Output(
                    Logger.LogType.Debug,
                    MethodBase.GetCurrentMethod().DeclaringType.Name,
                    "Command line string", Environment.CommandLine ?? "");
            }
            else
            {
                // Only Launch and Protocol get their own log entries; any other kind is logged by
                // its enum name.
                switch (arg.Kind)
                {
                    case ActivationKind.Launch:
                        {
                            Logger.Output(
                                Logger.LogType.Debug,
                                MethodBase.GetCurrentMethod().DeclaringType.Name,
                                "Activate Launch ", "Launch Start");
                        }
                        break;

                    case ActivationKind.Protocol:
                        {
                            // URLスキームなどを使用して起動された場合
                            var protocol = arg as ProtocolActivatedEventArgs;
                            Logger.Output(
                                Logger.LogType.Debug,
                                MethodBase.GetCurrentMethod().DeclaringType.Name,
                                "Activate Protocol", protocol.Uri.ToString() ?? "");
                        }
                        break;

                    default:
                        Logger.Output(
                            Logger.LogType.Debug,
                            MethodBase.GetCurrentMethod().DeclaringType.Name,
                            "default Args", arg.Kind.ToString() ?? "");
                        break;
                }
            }

            // Created before the instance check because both outcomes use it: a second process
            // writes its arguments into it, while the first process hands it to HideForm.
            var shareData = new PlaybackControlShareData();

            //　二重起動チェック
            authorize = ExecuteAuthorize.GetAuthorize(cMUTEX_PREVENT_MULTI_RUN);
            // A null result means another process already holds the authorization.
            if (null == authorize)
            {
                // 既にアプリケーションが起動中の場合は、パラメータを共有メモリに保存して終了する。
                Logger.Output(Logger.LogType.Info, MethodBase.GetCurrentMethod().DeclaringType.Name,
                    MethodBase.GetCurrentMethod().Name, "既に他のプロセスが起動しています（二重起動）。");
                // Joins the arguments with "\n" between them, so "a" and "b" become "a\nb". The
                // separator is added only once the builder is non-empty, so an empty first
                // argument followed by "b" gives just "b".
                var cmds = new System.Text.StringBuilder();
                foreach (var cmd in CommonMethods.GetCommandLines())
                {
                    if (cmds.ToString() != "")
                    {
                        cmds.Append("\n");
                    }
                    cmds.Append(cmd);
                }
                shareData.CommandLine = cmds.ToString();
                Logger.Output(Logger.LogType.Info, MethodBase.GetCurrentMethod().DeclaringType.Name,
                    MethodBase.GetCurrentMethod().Name, "共有メモリに情報を設定したため、サブプロセスを終了する");
                // This return skips the whole teardown at the end of Main.
                return;
            }

            // 他プロセス起動中の AudoPlay 防止オブジェクトの起動
            canceler = new AutoPlayCanceler();

            // Only exceptions that escape the message loop are caught here. After the dialog,
            // execution falls through to the normal teardown.
            try
            {
                Application.Run(new HideForm { ShareData = shareData, CommandLines = CommonMethods.GetCommandLines() });
            }
            catch (Exception exceptionInfo)
            {
                // A failure while logging is swallowed so the dialog is still shown.
                try
                {
                    Logger.Output(Logger.LogType.Error, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "予期せぬエラーによりプログラムを終了します。", exceptionInfo);
                }
                catch (Exception)
                {
                }

                // 予期せぬエラーが発生しました。\n\n販売店にお問い合わせください。\n\n詳細: メッセージ
                string message = $"{ContactDealerMessage}{Environment.NewLine}{Environment.NewLine}Detail:{Environment.NewLine}{exceptionInfo.Message}";
                // The dialog text is ContactDealerMessage, a blank line, "Detail:" and then the
                // exception message on its own line.
                MessageBox.Show(message, ModuleName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // プロセスを終了する前の終了処理
            shareData.Dispose();
            AppCoreModule.Dispose();
            // Options are written after the core module is disposed and before the data manager
            // instance is destroyed.
            UtilDataManager.GetInstance().WriteOptionData();
            UtilDataManager.DestoryInstance();
            authorize.Dispose();
            canceler.Dispose();
            Logger.Output(Logger.LogType.Info, MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name, "メインプロセスを終了");
            // The logger is released last, so the closing info line above is still written.
            LogManager.ReleaseLogger();
        }

        /// <summary>
        /// OptionManager 異常チェック
        /// </summary>
        private static void InitializeOptionManager()
        {
            // The instance starts as DAP so the stored login mode can be read. It is rebuilt later
            // if that mode turns out to be MY_MINOZA.
            UtilDataManager.CreateInstance(ModuleType.DAP, true, isEncryptMode: false);
            CfgDapMode cfgDapMode = null;
            // Passed in as null; the option manager fills it through the ref parameter.
            UtilDataManager.GetInstance().OptionManager.GetCfgDapMode(ref cfgDapMode);

            UtilDataManager.GetInstance().OptionManager.GetCfgDapGeneral(out CfgDapGeneral cfgDapGeneral);

            CfgDapNotification cfgDapNotification = null;
            UtilDataManager.GetInstance().OptionManager.GetCfgDapNotification(ref cfgDapNotification);

            //ログインモードがnoneの場合は既定のクラウドアカウントに設定。
            if (cfgDapMode.LatestLoginMode == CloudUserType.None)
            {
                // A stored mode of None is replaced with MINOZA_CLOUD. The login time, tokens and
                // language are cleared so that none of them carries over.
                cfgDapMode.LatestLoginMode = CloudUserType.MINOZA_CLOUD;
                cfgDapMode.LatestLoginTime = null;
                cfgDapMode.LatestLoginAccessToken = string.Empty;
                cfgDapMode.LatestLoginRefreshToken = string.Empty;
                cfgDapMode.LatestLoginLanguage = string.Empty;
                UtilDataManager.GetInstance().OptionManager.SetCfgDapMode(cfgDapMode);
            }

            // 録音データの保存先フォルダの設定が無ければデフォルトで設定
            if (string.IsNullOrEmpty(cfgDapGeneral.DataFolderPath))
            {
                // Personal resolves to the user's Documents folder.
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "DORVETRO Desktop App");
                // Stored with a trailing backslash, for example "...\Documents\DORVETRO Desktop
                // App\".
                if (!path.EndsWith("\\"))
                {
                    // Path.Combine adds no trailing separator, so one is appended here before the
                    // path is stored.
                    path += "\\";
                }
                cfgDapGeneral.DataFolderPath = path;
                UtilDataManager.GetInstance().OptionManager.SetCfgDapGeneral(cfgDapGeneral);
            }

            // Saves the defaults set above before the instance may be destroyed and recreated.
            UtilDataManager.GetInstance().OptionManager.Save();
            if (cfgDapMode.LatestLoginMode == CloudUserType.MY_MINOZA)
            {
                //アカウントタイプの取り違い防止のため再度設定を行う。
                UtilDataManager.DestoryInstance();
                // Rebuilt with the module type that matches the stored login mode, keeping the
                // same flags as the first creation.
                UtilDataManager.CreateInstance(ModuleType.MY_MINOZA, true, isEncryptMode: false);
            }

            Glossary.CheckOldSetting = false;
            // Uses the current default language unless a login language is stored; a stored
            // language is converted to a glossary language ID first.
            string lang = CommonData.DefaultLanguage;
            if (!string.IsNullOrWhiteSpace(cfgDapMode.LatestLoginLanguage))
            {
                lang = HideForm.ConvertGlossaryLangID(cfgDapMode.LatestLoginLanguage);
            }

            // GUI-Resource の初期化
            if (!CommonMethods.GlossaryInitializeResult(Glossary.Initialize("app", lang)))
            {
                // On failed initialization the method returns without changing DefaultLanguage,
                // and Main carries on.
                return;
            }
            // The default language is updated only after the glossary accepted it.
            CommonData.DefaultLanguage = lang;
        }

        /// <summary>
        /// ハンドルされない例外を受け取りログファイルに出力する
        /// </summary>
        /// <param name="sender">イベントソース</param>
        /// <param name="unhandledException">イベントオブジェクト</param>
        private static void Application_UnhandledException(object sender, UnhandledExceptionEventArgs unhandledException)
        {
            // Starts as the base text; the detail part is appended only when ExceptionObject is an
            // Exception.
            string message = ContactDealerMessage;
            try
            {
                var exceptionInfo = unhandledException.ExceptionObject as Exception;
                // Creates the logger here because the handler is attached before Main creates it.
                Logger.CreateInstance(ComponentType.DAP);

                MethodBase methodBase = MethodBase.GetCurrentMethod();
                if (exceptionInfo != null)
                {
                    message = $"{message}{Environment.NewLine}{Environment.NewLine}Detail:{Environment.NewLine}{exceptionInfo.Message}";
                    Logger.Output(Logger.LogType.Fatal, methodBase.DeclaringType.Name, methodBase.Name, "予期せぬエラーによりプログラムを終了します。", exceptionInfo);
                }
                else
                {
                    Logger.Output(Logger.LogType.Fatal, methodBase.DeclaringType.Name, methodBase.Name, "予期せぬエラーによりプログラムを終了します。");
                }
            }
            catch (Exception)
            {
            }

            // Shown even when logging above threw, because that exception is swallowed.
            MessageBox.Show(message, ModuleName, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
