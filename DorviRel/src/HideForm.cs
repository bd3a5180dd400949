/*
 * A hidden tray form that runs the desktop app: startup checks, cloud login, device connections,
 * uploads, new-dictation notifications, mail reception and firmware update prompts. Form_Load sets
 * the tray icon and menu text and posts Process, which cleans old files, checks the remote
 * environment and conflicting tools, creates the device, dictation and upload objects, and then
 * logs in from the command line or the stored tokens. LoginProc fills _loginInfo,
 * _relationsResponse and _userType; the device, upload and mail code all read these fields, and
 * Logout clears _loginInfo. Later commands arrive through ShareData and are routed to
 * PlayStadalone or CloudProcess. Callbacks from worker threads are marshalled to the UI thread
 * with Invoke or BeginInvoke before they touch controls.
 */
using DSS;
using DSS.CommonGUILib;
using DSS.DeviceOperation;
using DSS.DictationLib;
using DSS.DssFormat;
using DSS.FileOperationLib;
using DSS.GUIControlLib;
using DSS.GUIResourceLib;
using DSS.TransferOperationLib;
using DSS.UploadLib;
using FileUpload = DSS.UploadLib.FileUpload;
using DSS.UtilityLib;
using DSS.WorkflowLib;
using static DSS.TransferOperationLib.TransferOperationExec;
using DorviRel.Utility;
using Logger = DorviRel.Utility.Logger;
using CloudApi.Model;
using CloudCommLib;
using CloudCommLib.Model;
using CloudCommLib.Utility;
using DeviceDetectorToolLib;
using Newtonsoft.Json;
using Notification = DorviRel.Notification;
using CommonGUILib = DSS.CommonGUILib;
using TransferOperationLib = DSS.TransferOperationLib;
using OlyAudComLib;
using DorviRel.Utility.DPMDevice;
using DorviRel.Utility.UpdateManager;
using OptionManagement;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.IO.Compression;
using System.Media;
using System.Net;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Windows.ApplicationModel;
using Windows.ApplicationModel.Background;
using Windows.Storage;
using System.Windows.Forms;

namespace DorviRel
{
  public partial class HideForm : Form
  {
    /// <summary>
    /// ローカルにログイン履歴がある時に有効な時間
    /// ログイン後18時間はログイン履歴を認める
    /// </summary>
    private const double LOGIN_MAX_TIME = 18.0;

    /// <summary>
    /// Created in Form_Load only to receive ConnectNotify, which is just logged; the session kind
    /// and driver flags are read through RemoteSession's static members in Process.
    /// </summary>
    private RemoteSession remoteSession;
    /// <summary>
    /// Backing field for ShareData; the setter keeps the ReceiveCommand subscription on whichever
    /// instance is current, and Form_Closed disposes it.
    /// </summary>
    private PlaybackControlShareData _shareData;
    /// <summary>
    /// Created in Process; it plays cloud and local dictations and raises PlayProcessStart and
    /// PlayProcessEnd, which toggle the playback flags and the Settings menu.
    /// </summary>
    private OperateDictationFile _fileDictation;
    /// <summary>
    /// Taken from UtilDataManager during Process; if it is null, startup stops. SelectUploadDialog
    /// reads and writes its import-dialog default setting.
    /// </summary>
    private UsrOtherSettings OptionOtherData;
    private DeviceController deviceController;
    /// <summary>
    /// Non-null only between a successful LoginProc and Logout; device connect handling, the Upload
    /// menu, the settings-dialog restart of mail and InitializeMailFunction all test it.
    /// </summary>
    private LoginInfo _loginInfo;
    /// <summary>
    /// Response of GetRelations from the last login; upload code reads AuthorId, AuthorIdList and
    /// WorkTypeList from it, so those paths need a completed login.
    /// </summary>
    private GetRelationsResponse _relationsResponse;
    /// <summary>
    /// Set by LoginProc to Author when the relations response has a non-blank AuthorId, otherwise
    /// Typist; it picks the device types, the mail menus and the typist-only notification setup.
    /// </summary>
    private CloudUserType _userType;
    private FileUpload _fileUpload;
    private DeviceManagerHelper _deviceManagerHelper;
    /// <summary>
    /// DeviceController_DeviceConnectionNotify ignores events while this is false; SignOutAndSignIn
    /// clears it for the length of the logout.
    /// </summary>
    private bool _isStartProcessFinished;
    /// <summary>
    /// Index of the next animation frame; SetIconStatus resets it to zero, and animTimer_Tick wraps
    /// it when it passes the end of the frame list.
    /// </summary>
    private int _animIconIndex;
    /// <summary>
    /// Last status applied to the tray icon; SetIconStatus returns at once when asked for the same
    /// status again, so the animation is not restarted.
    /// </summary>
    private UploadStatus _iconStatus;
    /// <summary>
    /// Created for typists in LoginProc to watch the Notification folder; FolderCreate handles each
    /// new file.
    /// </summary>
    private FolderWatcher _folderWatcher;
    /// <summary>
    /// Created on demand by NotificationWindowInit and disposed and set to null when the window
    /// closes, so the next notification builds a new one.
    /// </summary>
    private NotificationWindowTM _notifyWindow;
    /// <summary>
    /// Day of the last backup and log cleanup; both delete methods set it to today, and
    /// DateChangeCheckTimer_Tick compares it with today.
    /// </summary>
    private DateTime _deleteBaseDate;
    private UpdateNotificationWindow _notifyUpdateWindow;
    /// <summary>
    /// Stops a second settings dialog from opening while one is shown, for example from a
    /// double-click on the tray icon.
    /// </summary>
    private bool _isShowSettingsDialog;
    /// <summary>
    /// Set on the background update thread once an update has been reported; UpdateCheck then does
    /// nothing until DateChangeCheckTimer_Tick clears it on a new day.
    /// </summary>
    private volatile bool _isUpdateNotified;
    /// <summary>
    /// True while UpdateCheckProc runs on the thread pool; UpdateCheck returns without starting
    /// another check while it is set.
    /// </summary>
    private volatile bool _isUpdateCheckRunning;
    /// <summary>
    /// Receives every window message through WndProc once Process has created it; DPMDeviceManager
    /// is built on top of it.
    /// </summary>
    private DPMDeviceMonitor _dpmDeviceMonitor;
    private DPMDeviceManager _dpmDeviceManager;
    /// <summary>
    /// Cloud typist ID of the logged-in user, resolved by user name in GetTypistID; null for
    /// authors or when the lookup fails, and FolderCreate then shows no notification.
    /// </summary>
    private decimal? _loginTypistID = null;
    /// <summary>
    /// True while a local file is playing; CloudProcess refuses cloud playback while it is set, and
    /// PlayProcessEnd clears it.
    /// </summary>
    private volatile bool isPlayStandalone = false;
    /// <summary>
    /// True from PlayProcessStart to PlayProcessEnd; it blocks local playback and, together with an
    /// active upload, blocks another cloud playback.
    /// </summary>
    private volatile bool isPlayDictation = false;

    /// <summary>
    /// Win32 command value for GetWindow, passed as the uCmd argument of the declaration below.
    /// </summary>
    private const int GW_ENABLEDPOPUP = 6;
    /// <summary>
    /// P/Invoke to user32 GetWindow; with SetLastError true, the Win32 error code can be read
    /// through Marshal.GetLastWin32Error after a failed call.
    /// </summary>
    [DllImport("user32.dll", SetLastError = true)]
    public static extern IntPtr GetWindow(IntPtr hWnd, int uCmd);

    /// <summary>
    /// Non-null only while mail reception is set up; InitializeMailFunction creates it,
    /// TerminateMailFunction clears it, and the mail methods and menus treat null as mail being
    /// off.
    /// </summary>
    private TransferOperation transferOperation = null;
    /// <summary>
    /// Filled as an out argument of TransferOperation.Initialize; it owns the FileUpload used for
    /// mailed files and raises the status events handled by TransferExec_ChangeStatusbarSetting.
    /// </summary>
    private TransferOperationExec transferExec = null;

    /// <summary>
    /// 実行時に渡されたコマンドライン
    /// </summary>
    public string[] CommandLines { get; set; } = new string[0];

    /// <summary>
    /// 転記指示書ファイル出力先フォルダ
    /// </summary>
    private string transcriptTargetFolder = string.Empty;

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public HideForm()
    {
      // Builds only the tray icon, the context menu and the three timers; no cloud, device or file
      // work is done until Form_Load and Process.
      this.InitializeComponent();
    }

    /// <summary>
    /// 初回起動時の初期化処理
    /// </summary>
    /// <param name="sender">起動したフォーム</param>
    /// <param name="e">起動時引数</param>
    private void Form_Load(object sender, EventArgs e)
    {
      // 初期アイコン設定
      this.notifyIcon.Icon = DorviRel.Utility.IconLoader.LoadIconFromResource("ODMSCDAp");

      // Glossry
      SetGuiStrings();

      // Runs before any login, so the result depends on the initial _userType; LoginProc and every
      // opening of the menu apply it again.
      this.ShowHideMailMenus();

      Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Form_Load), "RemoteSession object create start.");
      // The session object is created before Process runs, so the remote checks there can read
      // RemoteSession's static state.
      this.remoteSession = new RemoteSession();
      this.remoteSession.ConnectNotify += this.RemorteSession_RemoteEvent;
      Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Form_Load), "RemoteSession object create end.");

      // 初期化処理
      this.BeginInvoke(new Action(this.Process));
    }

    /// <summary>
    /// Formが閉じられた
    /// </summary>
    /// <param name="sender">閉じられたForm</param>
    /// <param name="e">閉じた理由を含むイベント引数</param>
    private void Form_Closed(object sender, FormClosedEventArgs e)
    {
      // Mail reception is stopped first, while the option and transfer objects are still alive,
      // because TerminateMailFunction waits for a running receive to finish.
      this.TerminateMailFunction();

      // Unsubscribed so the RemoteSession no longer holds a reference to this closing form.
      this.remoteSession.ConnectNotify -= this.RemorteSession_RemoteEvent;

      // Both objects are disposed and cleared; the null-conditional calls cover a close during
      // startup, before Process has created them.
      this._shareData?.Dispose();
      this._shareData = null;

      this._fileDictation?.Dispose();
      this._fileDictation = null;

      // Only the reference is dropped; the watcher's event subscription to FolderCreate is not
      // removed here.
      this._folderWatcher = null;
    }

    private void Exit_Click(object sender, EventArgs e)
    {
      // Close raises FormClosed, so Form_Closed does all the cleanup for the Exit menu.
      this.Close();
    }

    /// <summary>
    /// FormMainのShareData
    /// </summary>
    public PlaybackControlShareData ShareData
    {
      get
      {
        // Returns the current shared-data object, or null until one has been assigned.
        return this._shareData;
      }
      set
      {
        // The handler is removed from the old instance only when a different object is assigned;
        // the new value is then subscribed without a null check, so a null value throws at the
        // subscription line.
        if (this._shareData != null
            && this._shareData != value)
        {
          this._shareData.ReceiveCommand -= this.ShareData_ReceiveCommand;
        }

        this._shareData = value;
        this._shareData.ReceiveCommand += this.ShareData_ReceiveCommand;
      }
    }

    /// <summary>
    /// 起動時初期化処理
    /// </summary>
    private async void Process()
    {
      // Form_Load posts Process with BeginInvoke; this check re-posts it if it is ever called off
      // the UI thread, since it shows dialogs and touches controls.
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new Action(this.Process));
        return;
      }

      Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "起動時初期化開始");

      // Cleanup runs before anything else; LogFolderDelete and BackupFolderDelete both set
      // _deleteBaseDate to today, which the date-check timer started next needs. That timer fires
      // every 300000 ms, that is every 5 minutes.
      this.LogFolderDelete();
      this.DeleteRecognitionFiles();
      this.DeleteDictFiles();
      this.BackupFolderDelete();
      this.dateChangeCheckTimer.Start();

      // Comoplement native support device check
      DSS.DeviceOperation.DeviceController.AdditionalDeviceCheck += DorviRel.Utility.DeviceManagerHelper.IsNativeSupportDevice;

      // API基底URL設定
      string cloudURL = ConfigureFile.GetInstance().ConfigureInformation.DORVETROCloudApiBaseURL;
      // The API base URL has to be set before LoginProc makes any CloudCommunication call.
      CloudCommunication.GetInstance().Initalize(cloudURL);

      // UsrOtherSettings オブジェクト 取得
      this.OptionOtherData = UtilDataManager.GetInstance().UserOtherSettings;
      // The options object is required by the upload dialog and other settings code, so startup is
      // stopped with an error dialog instead of continuing without it.
      if (this.OptionOtherData == null)
      {
        Log.Output(Log.LogType.Error, nameof(HideForm), nameof(Process), "OptionManager情報を取得できない。アプリを起動しない");
        MessageBox.Show(Glossary.GetString(2214), Glossary.GetString(1028), MessageBoxButtons.OK, MessageBoxIcon.Error);

        // 起動中止
        this.Close();
        return;
      }

      // リモート環境の確認
      if (RemoteSession.Session == RemoteMode.Local)
      {
        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "RemoteSession=Local");
      }
      else if (RemoteSession.Session == RemoteMode.Citrix)
      {
        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "RemoteSession=Citrix");
        // The Citrix and Terminal Service branches test the same two conditions in a different
        // order with the same result: startup stops only when the license type is not
        // MinozaLocalLicense and the external setting does not allow standalone use in a remote
        // session.
        if (CommonMethods.LicenseType != CommonMethods.LicenseCheckType.MinozaLocalLicense)
        {
          if (ExternalSettings.IsEnabledStandaloneRemoteEnv())
          {
            // 特殊設定で許可してある場合はチェックしない
            Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "特殊設定によりRemote環境下でのStandalone起動を許可");
          }
          else
          {
            Log.Output(Log.LogType.Error, nameof(HideForm), nameof(Process), "仮想環境ではStandaloneアプリを起動しない");
            MessageBox.Show(Glossary.GetString(2363), Glossary.GetString(1019), MessageBoxButtons.OK, MessageBoxIcon.Error);

            // 起動中止
            this.Close();
            return;
          }
        }
        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "Citrix RemoteSession connect start.");

        // A session counts as having no driver when neither the client driver nor the server VD is
        // enabled; this only produces a warning, skipped for Linux sessions, and startup goes on.
        bool isCitrixDriverDisabled = (!RemoteSession.EnableClientDriver && !RemoteSession.EnableServerVD);

        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "Citrix RemoteSession connect end.");

        // Linux対応 VD仮想チャンネル登録確認
        if (isCitrixDriverDisabled && !RemoteSession.IsLinuxSession)
        {
          Log.Output(Log.LogType.Warn, nameof(HideForm), nameof(Process), "Citrix Client Virtual Driverが接続されていない");

          MessageBox.Show(Glossary.GetString(2073), Glossary.GetString(1028), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
      else if (RemoteSession.Session == RemoteMode.TS)
      {
        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "RemoteSession=TerminalService");
        if (ExternalSettings.IsEnabledStandaloneRemoteEnv())
        {
          // 特殊設定で許可してある場合はチェックしない
          Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "特殊設定によりRemote環境下でのStandalone起動を許可");
        }
        else if (CommonMethods.LicenseType != CommonMethods.LicenseCheckType.MinozaLocalLicense)
        {
          Log.Output(Log.LogType.Error, nameof(HideForm), nameof(Process), "仮想環境ではStandaloneアプリを起動しない");
          MessageBox.Show(Glossary.GetString(2364), Glossary.GetString(1019), MessageBoxButtons.OK, MessageBoxIcon.Error);

          // 起動中止
          this.Close();
          return;
        }

        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "Terminal Service RemoteSession connect start.");

        // Same driver test as in the Citrix branch; the warning text differs, and a missing driver
        // does not stop startup here either.
        bool isTSDriverDisabled = (!RemoteSession.EnableClientDriver && !RemoteSession.EnableServerVD);

        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "Terminal Service RemoteSession connect end.");

        // Linux対応 VD仮想チャンネル登録確認
        if (isTSDriverDisabled && !RemoteSession.IsLinuxSession)
        {
          Log.Output(Log.LogType.Warn, nameof(HideForm), nameof(Process), "Terminal Service Client Virtual Driverが接続されていない");

          MessageBox.Show(Glossary.GetString(2074), Glossary.GetString(1028), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
      // The device helpers get this form so they can call back into it, for example
      // RequestFileUploadFromDevice and RequestDPMFileUpload.
      this._deviceManagerHelper = new DeviceManagerHelper(this);
      this._dpmDeviceMonitor = new DPMDeviceMonitor();
      this._dpmDeviceManager = new DPMDeviceManager(this._dpmDeviceMonitor, this);

      // When the DPM manager detects a new device it calls ShowAddDeviceDialog, which shows a
      // modal dialog owned by this form.
      this._dpmDeviceManager.AddDeviceCallback(ShowAddDeviceDialog);

      // 画面の初期化の前にDeviceOperationのインスタンスが取得できるかを確かめておく
      Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "画面の初期化の前にDeviceOperationのインスタンスが取得できるかを確かめておく");

      // Only a probe with the DS2 selector; a null result produces a warning, and startup still
      // goes on to create the real controller below.
      if (DeviceController.GetInstanceWithDeviceSelector(oaDeviceType.oaDeviceTypeDs2) == null)
      {
        Log.Output(Log.LogType.Warn, nameof(HideForm), nameof(Process), "DeviceOperationのインスタンスが取得できなかった");
        MessageBox.Show(Glossary.GetString(2120), Glossary.GetString(1988), MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }

      Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "DeviceButtonEventConverterのインスタンスを生成");
      // Called only so the converter singleton exists before device events start; the returned
      // instance is not kept.
      DeviceButtonEventConverter.GetInstance();

      Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "DeviceControllerのインスタンスを取得");
      // Device events are not wired here; LoginProc restarts the controller with the user's device
      // types and subscribes DeviceConnectionNotify.
      this.deviceController = DeviceController.GetInstance();

      Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "Dictationファイル操作オブジェクトの作成");
      this._fileDictation = new OperateDictationFile(this);
      // These handlers keep isPlayDictation, isPlayStandalone and the Settings menu in step with
      // playback.
      this._fileDictation.PlayProcessEnd += this.PlayProcessEnd;
      this._fileDictation.PlayProcessStart += this.PlayProcessStart;
      Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "Dictationファイル操作オブジェクトの作成終了");

      // The upload object and its callbacks are created before any login, so dialog and device
      // uploads can share one instance.
      this.FileUploadInitalize();
      DeviceDetectorTool detectorTool;

      Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "DeviceDetectorの検知");

      detectorTool = DeviceDetectorTool.GetInstance();

      // Each conflicting tool (DeviceDetector here, ODTD below) gets a Yes/No prompt: Yes kills
      // the other process and continues, No closes this app instead.
      if (detectorTool.IsDeviceDetectorRunning() == true)
      {
        // 警告を表示し、[はい]が押されたときはDDを強制終了
        if (MessageBox.Show(Glossary.GetString(3009), Glossary.GetString(3000), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
        {
          //プロセスの強制終了
          Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "DeviceDetectorのプロセスを終了");
          detectorTool.DeviceDetectorCheckAndKill();
        }
        //[いいえ]が押されたときはアプリを停止
        else
        {
          Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "DeviceDetectorを優先してDesktopAppは起動しない");
          this.Close();
          return;
        }
      }

      // ODTD起動中チェック
      Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "ODTDの検知");

      DeviceDetectorTool detectorTool1;
      // A second instance variable is fetched from the same GetInstance call for the ODTD check.
      detectorTool1 = DeviceDetectorTool.GetInstance();

      if (detectorTool1.IsODTDRunning() == true)
      {
        // 警告を表示し、[はい]が押されたときはODTDを強制終了
        if (MessageBox.Show(Glossary.GetString(3354), Glossary.GetString(3000), MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
        {
          //プロセスの強制終了
          Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "ODTDのプロセスを終了");
          detectorTool1.ODTDCheckAndKill();
        }
        //[いいえ]が押されたときはアプリを停止
        else
        {
          Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "ODTDを優先してDesktopAppは起動しない");
          this.Close();
          return;
        }
      }

      Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "Update確認");
      // Starts the check on a background task and returns at once; any update notice is marshalled
      // back to the UI thread later.
      this.UpdateCheck();

      // The command line picks the start mode: local playback, a login with the passed tokens, or
      // anything else, which tries the stored login.
      CommandType cmdType = CommandHelper.GetCommandType(this.CommandLines);
      Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "コマンドラインタイプ=" + cmdType.ToString());
      if (cmdType == CommandType.play_stadalone)
      {
        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "ローカルファイル再生で起動");
        this.PlayStadalone();
      }
      else if (cmdType == CommandType.login)
      {
        try
        {

          Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "ログイン画面から起動");
          // The login command is parsed into tokens and language, and LoginProc uses them in place
          // of the stored login.
          LoginInfo loginInfo = CommandHelper.AnalyzeCloudCommand(this.CommandLines) as LoginInfo;
          await this.LoginProc(loginInfo);
        }
        catch (Exception ex)
        {
          // Errors that CheckCloudError recognises keep their own code and message; any other
          // exception is reported as a network error with code 400 and a fixed placeholder
          // message.
          int code = 0;
          string message = null;
          var cloudError = CloudApiErrorHelper.CheckCloudError(ex, out code, out message);
          string errorMsg;
          if (cloudError.IsCloudError())
          {
            errorMsg = CloudApiErrorMessageHelper.GetCloudErrorString(false, cloudError, code, message);
          }
          else
          {
            errorMsg = CloudApiErrorMessageHelper.GetCloudErrorString(false, CloudError.NetworkError, 400, "****");
          }
          MessageBox.Show(errorMsg, Glossary.GetString(3000), MessageBoxButtons.OK, MessageBoxIcon.Error);

          Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "ログイン画面からのログイン情報でログイン不可、ログイン画面起動");
          // After a failed login the state is reset and the login page is opened, so the user can
          // log in again.
          this.SignOutAndSignIn();
        }
      }
      else
      {
        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "オプションなし/Cloudファイル再生で起動");
        CfgDapMode cfgDapMode = null;
        UtilDataManager.GetInstance().OptionManager.GetCfgDapMode(ref cfgDapMode);
        bool isNeedLogout = false;
        // isNeedLogout is true when the stored login is 18 hours old or older; the tokens are
        // still returned so the branches below can tell "none stored" from "expired".
        LoginInfo loginInfo = this.GetLatestLoginInfo(cfgDapMode, out isNeedLogout);
        if (loginInfo == null)
        {
          Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "最終ログイン情報なし、ログイン画面起動");
          this.DisplayLoginPage();
        }
        else if (isNeedLogout)
        {
          Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "最終ログイン情報あり、期限切れ、ログイン画面起動");
          this.SignOutAndSignIn();
        }
        else
        {
          try
          {
            Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "最終ログイン情報あり、最終ログイン情報でログイン");
            await this.LoginProc(loginInfo);
          }
          catch (Exception)
          {
            Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "最終ログイン情報あり、最終ログイン情報でログイン不可、ログイン画面起動");
            // Any failure with the stored tokens, including an expired token rejected by the
            // server, falls back to a fresh sign-in.
            this.SignOutAndSignIn();
          }
        }
      }

      // Set on every path that reaches this point, including the failed-login paths, so device
      // events are handled from now on.
      this._isStartProcessFinished = true;

      Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "起動時初期化終了");
    }

    /// <summary>
    /// 期限の過ぎた認識結果ファイルを削除する。
    /// </summary>
    private void DeleteRecognitionFiles()
    {
      // Recognition results are kept in a fixed folder under the user's Personal folder, separate
      // from the configurable Dict and Backup folders.
      string recognitionPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"DORVETRO Desktop App\Recognition");

      // 90日間認識結果ファイルを保存
      int recognitionFileSaveDays = 90;

      // Recognitionフォルダを作成しておく。
      if (!Directory.Exists(recognitionPath))
      {
        // A folder that has just been created has no files to expire, so the method ends here.
        Directory.CreateDirectory(recognitionPath);
        return;
      }

      try
      {
        foreach (string recognitionfilename in Directory.GetFiles(recognitionPath, "*", SearchOption.TopDirectoryOnly))
        {
          // 更新日+90日経過している場合は、削除する
          DateTime lastWriteDate = File.GetLastWriteTime(recognitionfilename).AddDays(recognitionFileSaveDays).Date;
          if (lastWriteDate <= DateTime.Now.Date)
          {
            File.Delete(recognitionfilename);
          }
        }
      }
      catch (Exception ex)
      {
        MethodBase thisMethod = MethodBase.GetCurrentMethod();
        // One failure, such as a locked file, ends the loop, so the remaining files wait for the
        // next start.
        Log.Output(Log.LogType.Error, thisMethod, "Recognitionフォルダ内のファイル削除に失敗", ex);
      }
    }

    /// <summary>
    /// 起動時にDict内のフォルダ、ファイルを削除する
    /// </summary>
    private void DeleteDictFiles()
    {
      string strDictPath = PathHelper.DictationFolder;
      // Everything in the Dict folder is removed at startup; if the folder does not exist, the
      // enumeration throws DirectoryNotFoundException, which the catch below logs.
      System.IO.DirectoryInfo di = new System.IO.DirectoryInfo(strDictPath);

      try
      {
        foreach (System.IO.FileInfo fi in di.EnumerateFiles())
        {
          // FileInfo.Delete throws on a read-only file, so the attribute is cleared first.
          if ((fi.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
          {
            fi.Attributes = FileAttributes.Normal;
          }
          fi.Delete();
        }

        foreach (System.IO.DirectoryInfo di2 in di.EnumerateDirectories())
        {
          // Subfolders are deleted recursively with their contents; the first error stops the
          // whole cleanup.
          di2.Delete(true);
        }
      }
      catch (Exception ex)
      {
        MethodBase thisMethod = MethodBase.GetCurrentMethod();
        Log.Output(Log.LogType.Error, thisMethod, "Dict内のフォルダ、ファイル削除に失敗", ex);
      }
    }

    /// <summary>
    /// アップデートチェック処理
    /// </summary>
    private void UpdateCheck()
    {
      var thisMethod = MethodBase.GetCurrentMethod();

      Log.Output(Log.LogType.Info, thisMethod, "チェックリクエスト開始");

      // Two guards: an update already reported, or a check still running, means no new background
      // check is started.
      if (this._isUpdateNotified)
      {
        Log.Output(Log.LogType.Info, thisMethod, "既に通知済みのため、チェックは行わない");
        return;
      }

      if (this._isUpdateCheckRunning)
      {
        Log.Output(Log.LogType.Info, thisMethod, "チェック実行中のため、今回は何もしない");
        return;
      }

      // The check runs on the thread pool because it downloads update information; its handlers
      // use Invoke to reach the UI thread.
      Task.Run(new Action(() => this.UpdateCheckProc()));

      Log.Output(Log.LogType.Info, thisMethod, "チェックリクエスト終了");
    }

    private void UpdateCheckProc()
    {
      var thisMethod = MethodBase.GetCurrentMethod();

      Log.Output(Log.LogType.Info, thisMethod, "チェック開始");

      bool isUpdate = false;

      try
      {
        // The flag is set inside the task, and the finally block clears it even when CheckUpdate
        // throws.
        this._isUpdateCheckRunning = true;

        var ver = Package.Current.Id.Version;
        string currentVersion = $"{ver.Major}.{ver.Minor}.{ver.Build}";

        Log.Output(Log.LogType.Info, thisMethod, "現在のバージョン：" + currentVersion);

        using (var model = new UpdateManagerModel())
        {
          // URL取得
          string urlInfo = ConfigureFile.GetInstance().ConfigureInformation.SoftwareUpdateInfoURL;

          // The handlers are attached only for this one check and removed before the model is
          // disposed.
          model.DownloadConfim += this.UpdateNotifyHandler;
          model.DownloadError += this.UpdateCheckErrorHandler;

          model.Initialize();
          // A true result marks the update as found, which makes later UpdateCheck calls return
          // early until the date changes.
          if (model.CheckUpdate(
            "DORVETRO Cloud",
            "DORVETRO Cloud Desktop App",
            UpdateServiceWrapper.InstallMode.NonInstall.ToString(),
            currentVersion,
            urlInfo,
            true,
            true))
          {
            isUpdate = true;
          }

          model.DownloadConfim -= this.UpdateNotifyHandler;
          model.DownloadError -= this.UpdateCheckErrorHandler;
        }

        if (isUpdate)
        {
          this._isUpdateNotified = true;
        }
      }
      finally
      {
        this._isUpdateCheckRunning = false;
      }

      Log.Output(Log.LogType.Info, thisMethod, $"チェック終了(アップデートあり？：{isUpdate})");
    }

    /// <summary>
    /// アップデート確認ファイルダウンロード後のコールバック
    /// </summary>
    /// <param name="info"></param>
    /// <param name="language"></param>
    /// <param name="descriptionFilePath"></param>
    /// <param name="styleSheetFilePath"></param>
    /// <returns></returns>
    private bool UpdateNotifyHandler(DSS.UpdateManagerLibrary.ModuleInformation info, string language, string descriptionFilePath, string styleSheetFilePath)
    {
      // 通知をメインスレッドに返して通知処理を行なう
      this.Invoke(new Action<DSS.UpdateManagerLibrary.ModuleInformation>(this.UpdateNotify), info);

      // Always returns true, after the synchronous Invoke has finished showing the notification on
      // the UI thread.
      return true;
    }

    /// <summary>
    /// アップデート通知
    /// </summary>
    /// <param name="info"></param>
    private void UpdateNotify(DSS.UpdateManagerLibrary.ModuleInformation info)
    {
      // Runs on the UI thread. The update window is created once per open window and is only shown
      // when it is not already visible; the sound plays on every notice.
      MethodBase thisMethod = MethodBase.GetCurrentMethod();

      Log.Output(Log.LogType.Info, thisMethod, "開始");

      // 通知ウィンドウの初期化
      this.NotificationUpdateWindowInit(info.ModuleVersionString);
      // 通知用ウィンドウを表示する
      if (!this._notifyUpdateWindow.Visible)
      {
        ShowNotificationWindow(this._notifyUpdateWindow);
      }

      // サウンド設定
      NotificationSound();

      Log.Output(Log.LogType.Info, thisMethod, "終了");
    }

    /// <summary>
    /// アップデートチェックエラーハンドル
    /// </summary>
    /// <param name="webExpStatus"></param>
    /// <param name="autoCheck"></param>
    private void UpdateCheckErrorHandler(WebExceptionStatus webExpStatus, bool autoCheck)
    {
      // エラー通知をメインスレッドに返してエラー通知を行なう
      this.Invoke(new Action(this.UpdateCheckError));
    }

    /// <summary>
    /// アップデートチェック結果通知
    /// </summary>
    private void UpdateCheckError()
    {
      // Only logs start and end; a failed update check shows nothing to the user.
      MethodBase thisMethod = MethodBase.GetCurrentMethod();

      Log.Output(Log.LogType.Info, thisMethod, "開始");

      Log.Output(Log.LogType.Info, thisMethod, "終了");
    }

    /// <summary>
    /// フォルダ作成監視時
    /// </summary>
    private void FolderCreate(object sender, FileSystemEventArgs e)
    {
      // Watcher events arrive off the UI thread, so the call is re-posted with the same arguments
      // before any window is touched.
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new Action<object, FileSystemEventArgs>(this.FolderCreate), sender, e);
        return;
      }

      string filePath = e.FullPath;
      // The short pause gives the writer of the file time to finish. A file that is already gone
      // returns before the try, so the finally cleanup does not run for it.
      Thread.Sleep(100);
      if (!File.Exists(e.FullPath))
      {
        return;
      }

      try
      {
        // Every return inside this try still reaches the finally block, which deletes the
        // notification file, so skipped notifications are not handled again.
        if (!this._loginTypistID.HasValue)
        {
          Log.Output(Log.LogType.Info, "Notification", "Notification Window", "Do Not Display. because Logined Typist ID is null.");
          return;
        }

        CfgWfNotification cfg;
        UtilDataManager.GetInstance().OptionManager.GetCfgWfNotification(out cfg);
        // Only the value 1 in the new-dictation setting turns the popup on; any other value drops
        // the notification.
        if (cfg.uiNotificationNotifyNewDictation != 1)
        {
          Log.Output(Log.LogType.Info, "Notification", "Notification Window", "Do Not Display");
          return; //新着通知ポップアップ: 通知しない
        }

        // 通知ウィンドウ 初期化
        this.NotificationWindowInit();

        // ファイル読み込み
        Notification.NotifyDataJson info;
        using (var fs = File.OpenRead(e.FullPath))
        using (var sr = new StreamReader(fs, Encoding.UTF8))
        {
          // The text is parsed twice. If the file holds a JSON object, the first pass gives a
          // token whose ToString is the same JSON; if it holds a JSON string that contains JSON,
          // the first pass unwraps it. Either way the second pass gets object JSON.
          info = JsonConvert.DeserializeObject<Notification.NotifyDataJson>(JsonConvert.DeserializeObject(sr.ReadToEnd()).ToString());
        }

        // Notifications for dictations assigned to another typist are dropped; only the logged-in
        // typist's ID matches.
        if (info.newDictation.TypistID != this._loginTypistID)
        {
          Log.Output(Log.LogType.Info, "Notification", "Notification Window", "Do Not Display. because Dictation's Typist ID is not login user.");
          return; //新着通知ポップアップ: 通知しない
        }

        var ndictation = new NotifyDictation(info.newDictation.AudioFileName, info.newDictation.Priority);
        var list = this._notifyWindow.DictationList;
        // The list is read, extended and assigned back through the property, so the window sees an
        // assignment and not just a change to a list it already holds.
        list.Add(ndictation);
        Log.Output(Log.LogType.AccessLog, "Notification", "File:" + info.newDictation.AudioFileName, filePath ?? "");
        this._notifyWindow.DictationList = list;

        // 通知用ウィンドウを表示する
        if (!this._notifyWindow.Visible)
        {
          ShowNotificationWindow(this._notifyWindow);
        }

        // サウンド設定
        NotificationSound();
      }
      finally
      {
        // Errors while deleting are ignored, so cleanup never throws out of the event handler.
        try
        {
          if (File.Exists(filePath))
          {
            Log.Output(Log.LogType.AccessLog, "Notification", "Delete", filePath ?? "");
            File.Delete(filePath);
          }
        }
        catch
        {

        }
      }
    }

    private void RemorteSession_RemoteEvent(object sender, RemoteSessionEventArgs e)
    {
      // Only logs the event; nothing else depends on it.
      Log.Output(Log.LogType.Info, "WorkArea", "RemorteSession_RemoteEvent", "イベント発生しました");
    }

    /// <summary>
    /// 最終ログイン情報を取得取得する。
    /// </summary>
    /// <param name="dapMode">最終情報を取得するオブジェクト</param>
    /// <param name="isNeedLogout">データが古く、ログアウトが必要かどうか</param>
    /// <returns>最終ログイン情報</returns>
    private LoginInfo GetLatestLoginInfo(CfgDapMode dapMode, out bool isNeedLogout)
    {
      isNeedLogout = false;

      // No stored login time means no stored login at all, and the caller opens the login page.
      if (!dapMode.LatestLoginTime.HasValue)
      {
        return null;
      }

      DateTime latestLoginTime = dapMode.LatestLoginTime.Value;
      TimeSpan span = DateTime.Now - latestLoginTime;
      // Worked example with LOGIN_MAX_TIME 18.0: a login 17.5 hours ago is reused, while one 18.0
      // or more hours ago sets isNeedLogout and leads to a fresh sign-in.
      if (span.TotalHours >= LOGIN_MAX_TIME)
      {
        isNeedLogout = true;
      }

      // The stored tokens and language are packed into the same LoginInfo shape a login command
      // produces, so LoginProc handles both sources the same way.
      LoginInfo loginInfo = new LoginInfo();
      loginInfo.CommandType = CommandType.login;
      loginInfo.Command = CommandType.login.ToString();
      loginInfo.AccessToken = dapMode.LatestLoginAccessToken;
      loginInfo.RefreshToken = dapMode.LatestLoginRefreshToken;
      loginInfo.Language = dapMode.LatestLoginLanguage;

      return loginInfo;
    }

    /// <summary>
    /// ログイン画面を表示する
    /// </summary>
    private void DisplayLoginPage()
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();
      Log.Output(Log.LogType.Info, thisMethod, "開始");
      // Only opens the configured login URL; LoginProc runs later, when a login command reaches
      // Process or CloudProcess.
      string loginPage = ConfigureFile.GetInstance().ConfigureInformation.DORVETROCloudLoginURL;

      System.Diagnostics.Process.Start(loginPage);

      Log.Output(Log.LogType.Info, thisMethod, "終了");
    }

    /// <summary>
    /// Dictation管理画面を表示する
    /// </summary>
    private void DisplayDictationListPage()
    {
      // Called after playback ends, when the option for refreshing the dictation list is on.
      string dictationListPage = ConfigureFile.GetInstance().ConfigureInformation.DORVETROCloudDictationListURL;
      System.Diagnostics.Process.Start(dictationListPage);
    }

    /// <summary>
    /// ファイルアップロードの初期化
    /// </summary>
    private void FileUploadInitalize()
    {
      this._fileUpload = new FileUpload();
      this._fileUpload.ParentForm = this;
      // Two callbacks: a warning dialog when some files were not uploaded, and an end-of-upload
      // hook that currently does nothing.
      this._fileUpload.AddInformUploadFinishedCallback(this.ShowUploadFinishedDialog);
      this._fileUpload.AddEndUploadCallback(() => this.UpdateContextMenuItemForNotBusy());
    }

    /// <summary>
    /// 音声ファイルアップロード実行
    /// </summary>
    /// <param name="files">音声ファイルパスリスト</param>
    /// <param name="isDelete">削除フラグ</param>
    /// <param name="helper">バックアップヘルパー</param>
    /// <param name="device">デバイス</param>
    /// <param name="cfgWfAuthorID">Author情報</param>
    /// <param name="cfgWfWorktypeIDs">WorkType情報</param>
    /// <param name="isEditJobData">ファイル転送時にJOBデータを編集するかどうか</param>
    private void FileUploadStart(List<string> files, bool isDelete, BackupFolderHelper helper, Device device, CfgWfAuthorID cfgWfAuthorID, List<CfgWfWorktypeID> cfgWfWorktypeIDs, bool isEditJobData)
    {
      // The shared FileUpload is reconfigured on each start, so every property is set again before
      // Start.
      this._fileUpload.IsDelete = isDelete;
      this._fileUpload.BackupHelper = helper;
      this._fileUpload.Device = device;
      this._fileUpload.IsEditJobData = isEditJobData;
      this._fileUpload.WfAuthorID = cfgWfAuthorID;
      this._fileUpload.WfWorktypeIDs = cfgWfWorktypeIDs;

      this._fileUpload.Start(files);
    }

    /// <summary>
    /// 音声ファイルアップロード実行
    /// </summary>
    /// <param name="files">音声ファイルパスリスト（ステレオチャンネルはSTL extendを含む）</param>
    /// <param name="isDelete">削除フラグ</param>
    /// <param name="helper">バックアップヘルパー</param>
    /// <param name="cfgWfAuthorID">Author情報</param>
    /// <param name="cfgWfWorktypeIDs">WorkType情報</param>
    /// <param name="isEditJobData">ファイル転送時にJOBデータを編集するかどうか</param>
    private void FileUploadStartDPM(List<DPMUploadAudioItem> files, bool isDelete, BackupFolderHelper helper, CfgWfAuthorID cfgWfAuthorID, List<CfgWfWorktypeID> cfgWfWorktypeIDs, bool isEditJobData)
    {
      // The DPM variant leaves Device unchanged, and adds the author list from the relations
      // response, which needs a completed login.
      this._fileUpload.IsDelete = isDelete;
      this._fileUpload.BackupHelper = helper;
      this._fileUpload.IsEditJobData = isEditJobData;
      this._fileUpload.WfAuthorID = cfgWfAuthorID;
      this._fileUpload.WfWorktypeIDs = cfgWfWorktypeIDs;
      this._fileUpload.AuthorIDList = this._relationsResponse.AuthorIdList;

      this._fileUpload.Start(files);
    }

    /// <summary>
    /// 音声ファイルのアップロードを完了時にダイアログを表示
    /// </summary>
    /// <param name="form">表示先のForm</param>
    private void ShowUploadFinishedDialog(Form form)
    {
      // Warns only when the upload flagged files it did not upload; a normal finish shows nothing.
      if (this._fileUpload.IsWarnNonUploadFiles)
      {
        MessageBox.Show(Glossary.GetString(3010), Glossary.GetString(1988), MessageBoxButtons.OK, MessageBoxIcon.Warning);
      }
    }

    /// <summary>
    /// アップロード終了時の処理
    /// </summary>
    public void UpdateContextMenuItemForNotBusy()
    {
    }

    /// <summary>
    /// クラウド処理
    /// </summary>
    private async void CloudProcess()
    {
      // Reached from ShareData_ReceiveCommand through BeginInvoke; the check keeps every UI and
      // login step on the UI thread.
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new Action(this.CloudProcess));
        return;
      }

      CommandType cmdType = CommandHelper.GetCommandType(this.CommandLines);
      Log.Output(Log.LogType.Info, nameof(HideForm), nameof(CloudProcess), "コマンドラインタイプ=" + cmdType.ToString());
      // A cloud playback request is refused while a local file is playing; a login request is
      // still handled in that state.
      if (cmdType == CommandType.play_cloud && this.isPlayStandalone)
      {
        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(CloudProcess), "ファイル関連付け再生中のため、再生は行わない");
        MessageBox.Show(Glossary.GetString(3011), Glossary.GetString(3000), MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }
      else if (cmdType == CommandType.login)
      {
        try
        {
          Log.Output(Log.LogType.Info, nameof(HideForm), nameof(CloudProcess), "ログインリクエスト");
          LoginInfo loginInfo = CommandHelper.AnalyzeCloudCommand(this.CommandLines) as LoginInfo;
          // Same error handling as the login branch of Process: show the cloud or network error,
          // then sign out and open the login page.
          await this.LoginProc(loginInfo);
        }
        catch (Exception ex)
        {
          int code = 0;
          string message = null;
          var cloudError = CloudApiErrorHelper.CheckCloudError(ex, out code, out message);
          string errorMsg;
          if (cloudError.IsCloudError())
          {
            errorMsg = CloudApiErrorMessageHelper.GetCloudErrorString(false, cloudError, code, message);
          }
          else
          {
            errorMsg = CloudApiErrorMessageHelper.GetCloudErrorString(false, CloudError.NetworkError, 400, "****");
          }
          MessageBox.Show(errorMsg, Glossary.GetString(3000), MessageBoxButtons.OK, MessageBoxIcon.Error);

          Log.Output(Log.LogType.Info, nameof(HideForm), nameof(Process), "ログイン画面からのログイン情報でログイン不可、ログイン画面起動");
          this.SignOutAndSignIn();
        }
      }
      else if (cmdType == CommandType.play_cloud)
      {
        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(CloudProcess), "Cloudファイル再生リクエスト");
        // The playback command is parsed into a PlaybackInfo whose AudioId is later parsed as a
        // decimal.
        PlaybackInfo playBackinfo = CommandHelper.AnalyzeCloudCommand(this.CommandLines) as PlaybackInfo;
        await this.PlaybackCloudProc(playBackinfo);
      }
      else
      {
        // Unknown commands are only logged.
        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(CloudProcess), "未知のコマンドのため、無視");
      }
    }

    /// <summary>
    /// ログイン処理
    /// </summary>
    /// <param name="info">ログイン情報</param>
    /// <returns></returns>
    private async Task LoginProc(LoginInfo info)
    {
      // Exceptions from the API calls are not caught here; Process and CloudProcess catch them,
      // show an error and sign out.
      MethodBase thisMethod = MethodBase.GetCurrentMethod();

      Log.Output(Log.LogType.Info, thisMethod, "開始");

      // ログイン
      CloudCommunication.GetInstance().SetToken(info.AccessToken, info.RefreshToken);
      CloudCommunication communicator = CloudCommunication.GetInstance();
      // Relations are fetched with the new tokens; the result decides the user type and supplies
      // author and work-type data for uploads.
      GetRelationsResponse relationResponse =
        communicator.ApiCallWrapper(() => communicator.UsersApi.GetRelations());

      this._relationsResponse = relationResponse;
      this._loginInfo = info;
      CloudUserType userType = CloudUserType.Unknown;
      // A blank or whitespace AuthorId means the account is a typist; any other value makes it an
      // author.
      if (string.IsNullOrWhiteSpace(relationResponse.AuthorId))
      {
        userType = CloudUserType.Typist;
      }
      else
      {
        userType = CloudUserType.Author;
      }
      this._userType = userType;

      CfgDapMode cfgDapMode = null;
      UtilDataManager.GetInstance().OptionManager.GetCfgDapMode(ref cfgDapMode);

      // When the role differs from the last login, the option store is rebuilt for the matching
      // module type, and cfgDapMode is reloaded from the new store before it is changed.
      if (cfgDapMode.LatestLoginMode != userType && (userType == CloudUserType.Author || userType == CloudUserType.Typist))
      {
        UtilDataManager.DestoryInstance();
        ModuleType newModuleType = ModuleType.eDesktopAppTypist;
        if (userType == CloudUserType.Author)
        {
          newModuleType = ModuleType.eDesktopAppAuthor;
        }

        UtilDataManager.CreateInstance(newModuleType, true, false);
        UtilDataManager.GetInstance().OptionManager.GetCfgDapMode(ref cfgDapMode);
      }

      // The tokens, role, time and language are saved so the next start can reuse them within the
      // 18-hour window of GetLatestLoginInfo.
      cfgDapMode.LatestLoginAccessToken = info.AccessToken;
      cfgDapMode.LatestLoginRefreshToken = info.RefreshToken;

      cfgDapMode.LatestLoginMode = userType;
      cfgDapMode.LatestLoginTime = DateTime.Now;
      cfgDapMode.LatestLoginLanguage = info.Language;
      UtilDataManager.GetInstance().OptionManager.SetCfgDapMode(cfgDapMode);
      UtilDataManager.GetInstance().OptionManager.Save();

      // The language code from the login is mapped to a glossary ID, and the menu text is reloaded
      // in that language.
      CommonData.DefaultLanguage = ConvertGlossaryLangID(info.Language);
      Glossary.Initialize(@"app", ConvertGlossaryLangID(info.Language));
      this.SetGuiStrings();

      // The Login item is disabled while logged in; ShowUserNameMenu then adds the user name to
      // its text.
      this.loginToolStripMenuItem.Enabled = false;

      // Typists get mail reception restarted with the current options; for authors any running
      // mail function is stopped.
      if (this._userType == CloudUserType.Typist)
      {
        this.RestartMailFunction();
      }
      else
      {
        this.TerminateMailFunction();
      }

      // The name returned here is also the key GetTypistID uses to find the typist ID; on failure
      // it is empty and no typist matches.
      string userName = this.ShowUserNameMenu();

      if (this._userType == CloudUserType.Typist)
      {
        this._loginTypistID = GetTypistID(userName);
      }
      else
      {
        this._loginTypistID = null;
      }

      this.ShowHideMailMenus();

      // Any files already cached for upload are sent at once; after that, the retry timer tries
      // again every 600000 ms, which is 10 minutes.
      this.FileUploadToCloudStart();
      this.uploadRetryTimer.Start();

      this._isStartProcessFinished = true;

      Log.Output(Log.LogType.Info, thisMethod, "DeviceControllerを確定したユーザを元にデバイスを選択してリスタート");
      // Authors use only DS2 devices; typists also get foot switches through the added FTSW flag.
      oaDeviceType type = oaDeviceType.oaDeviceTypeDs2;
      if (userType == CloudUserType.Typist)
      {
        type |= oaDeviceType.oaDeviceTypeFtsw;
        Log.Output(Log.LogType.Info, thisMethod, "TypistなのでFTSWも検知対象に追加");
      }
      // The handler is removed before the restart and added after it, so no connection event
      // arrives mid-restart and repeated logins keep only one subscription.
      this.deviceController.DeviceConnectionNotify -= this.DeviceController_DeviceConnectionNotify;
      this._deviceManagerHelper.ClearConnectList();
      this._deviceManagerHelper.LoginInfo = this._loginInfo;
      this._deviceManagerHelper.RelationsResponse = this._relationsResponse;
      this._deviceManagerHelper.UserType = this._userType;
      this.deviceController.RestartDeviceManagerWithDeviceSelector(type);
      this.deviceController.DeviceConnectionNotify += this.DeviceController_DeviceConnectionNotify;
      this.deviceController.StartDeviceNotify();

      this._dpmDeviceManager.LoginInfo = this._loginInfo;
      this._dpmDeviceManager.RelationsResponse = this._relationsResponse;
      this._dpmDeviceManager.UserType = this._userType;

      // Posted instead of called directly, so the full DPM device scan runs after LoginProc has
      // returned to the message loop.
      this.BeginInvoke((Action)(() => this._dpmDeviceMonitor.CheckDeviceAll()));

      this.UpdateCheck();

      // Typist用の通知機能
      if (this._userType == CloudUserType.Typist)
      {
        // 通知機能起動  
        string filePath = Path.Combine(ApplicationData.Current.LocalFolder.Path, "Notification");
        // The Notification folder under the app's local data is where new-dictation files appear
        // for FolderCreate to read.
        if (!Directory.Exists(filePath))
        {
          Directory.CreateDirectory(filePath);
        }

        this._folderWatcher = new FolderWatcher(filePath);
        this._folderWatcher.FolderCreatedEvent += this.FolderCreate;

        // A failed notification-hub registration only shows a warning; the background task and
        // folder watcher are still set up.
        try
        {
          // 通知登録
          await Notification.RegisterNotification.RegisterWithNotificationHub();
        }
        catch
        {
          Log.Output(Log.LogType.Info, thisMethod, "NotificationHubへの登録でエラーのため、メッセージ表示");
          MessageBox.Show(Glossary.GetString(3357), Glossary.GetString(3000), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        var pushTrigger = new PushNotificationTrigger();
        Notification.RegisterNotification.RegisterBackgroundTaskWithSystem(pushTrigger);

        // Events are switched on last, after registration, so a notification file is handled only
        // once the watcher is fully set up.
        this._folderWatcher.SetEnableRaisingEvents(true);
      }

      Log.Output(Log.LogType.Info, thisMethod, "終了");
    }

    /// <summary>
    /// ログイン情報の言語をGlossaryの言語IDに変換する
    /// </summary>
    /// <param name="longinInfoLang">ログイン情報の言語</param>
    /// <returns>Glossaryの言語ID</returns>
    public static string ConvertGlossaryLangID(string longinInfoLang)
    {
      // Four codes are mapped, and anything else falls back to English; for example "fr" gives
      // "FRA" and "ja" gives "ENU". A null argument makes ContainsKey throw ArgumentNullException.
      Dictionary<string, string> langTable = new Dictionary<string, string>();
      langTable.Add("en", "ENU");
      langTable.Add("fr", "FRA");
      langTable.Add("de", "DEU");
      langTable.Add("es", "ESP");
      if (langTable.ContainsKey(longinInfoLang))
      {
        return langTable[longinInfoLang];
      }

      return langTable["en"];
    }

    /// <summary>
    /// 画面の文字列を設定する
    /// </summary>
    private void SetGuiStrings()
    {
      // Called at load and again after each login, so the menu follows the glossary language
      // chosen by the last login.
      this.loginToolStripMenuItem.Text = Glossary.GetString(3035);
      this.uploadToCloudToolStripMenuItem.Text = Glossary.GetString(3036);
      this.autoEmailReceiptToolStripMenuItem.Text = Glossary.GetString(3157);
      this.manualEmailReceiptToolStripMenuItem.Text = Glossary.GetString(3158);
      this.settingsToolStripMenuItem.Text = Glossary.GetString(3037);
      this.legalNoticestoolStripMenuItem.Text = Glossary.GetString(3038);
      this.trademarksToolStripMenuItem.Text = Glossary.GetString(3039);
      this.thirdPartySoftwareToolStripMenuItem.Text = Glossary.GetString(3040);
      this.versionToolStripMenuItem.Text = Glossary.GetString(3042);
      this.exitToolStripMenuItem.Text = Glossary.GetString(3041);
      this.notifyIcon.Text = Glossary.GetString(3000);
    }

    /// <summary>
    /// クラウド再生プロセス
    /// </summary>
    /// <param name="playback">再生情報</param>
    private async Task PlaybackCloudProc(PlaybackInfo playback)
    {
      // A new cloud playback is refused while the dictation being played is still uploading; both
      // audio IDs are logged.
      if (this.isPlayDictation && this._fileDictation?.IsUploading == true)
      {
        Logger.Output(Logger.LogType.Info, "HideForm", "PlaybackCloudProc", string.Format("Playback中のDictationがUpload中のため、再生をブロック:アップロード中の音声[{0}],ブロックされた音声[{1}]", (this._fileDictation?.AudioFileID).GetValueOrDefault(), playback.AudioId));
        MessageBox.Show(Glossary.GetString(3351), Glossary.GetString(3000), MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }

      // Playback is marked as started before the download, so the Settings menu is disabled even
      // if the download takes a while.
      this.PlayProcessStart();

      // 格納先フォルダパスを作成
      string destFolder = PathHelper.DictationFolder;
      if (!Directory.Exists(destFolder))
      {
        Logger.Output(Logger.LogType.Info, nameof(PlaybackCloudProc), "DestFolder", "Create Folder");
        Directory.CreateDirectory(destFolder);
      }
      Logger.Output(Logger.LogType.Debug, nameof(PlaybackCloudProc), "DestFolder", destFolder ?? "");

      // AudioId must be numeric, or decimal.Parse throws FormatException; when
      // StartPlayProcessAsync returns true, the form signs out and opens the login page.
      if (await this._fileDictation.StartPlayProcessAsync(decimal.Parse(playback.AudioId), this._userType, destFolder))
      {
        this.RequestSignOutAndSignIn();
      }
    }

    private void PlayProcessStart()
    {
      // Set here and cleared in PlayProcessEnd; CloudProcess, PlayStadalone and PlaybackCloudProc
      // all test these flags.
      this.isPlayDictation = true;
      this.settingsToolStripMenuItem.Enabled = false;
    }

    private void PlayProcessEnd(bool isPageUpadate)
    {
      // Both playback flags are cleared on any end of playback, whichever kind was running.
      if (this.isPlayStandalone)
      {
        this.isPlayStandalone = false;
      }

      if (this.isPlayDictation)
      {
        this.isPlayDictation = false;

        // 転記用指示書Temp削除
        try
        {
          // Deletion errors are ignored, so a locked temporary folder never stops playback from
          // ending.
          if (!string.IsNullOrEmpty(this.transcriptTargetFolder)
          && Directory.Exists(this.transcriptTargetFolder))
          {
            Directory.Delete(this.transcriptTargetFolder, true);
          }
        }
        catch
        {
        }

        if (isPageUpadate)
        {
          // 設定に応じてCloud画面を再表示
          CfgDapGeneral dapGeneralOptionitem = null;
          UtilDataManager.GetInstance().OptionManager.GetCfgDapGeneral(out dapGeneralOptionitem);
          // The dictation list page is reopened only when the page-update argument is set and the
          // general option asks for it.
          if (dapGeneralOptionitem.UpdateDictationListView)
          {
            this.DisplayDictationListPage();
          }
        }
      }

      // Re-enabled on every end of playback, matching the disable in PlayProcessStart and
      // PlayStadalone.
      this.settingsToolStripMenuItem.Enabled = true;
    }

    /// <summary>
    /// ShareDataのコマンドライン受信時
    /// </summary>
    private void ShareData_ReceiveCommand(object sender, EventArgs e)
    {
      // The shared command line holds one argument per line, so splitting on the newline rebuilds
      // the same array shape that Process reads.
      string commandLines = this.ShareData.CommandLine;
      this.CommandLines = commandLines.Split('\n');

      CommandType cmdType = CommandHelper.GetCommandType(this.CommandLines);
      Log.Output(Log.LogType.Info, nameof(HideForm), nameof(ShareData_ReceiveCommand), "コマンドラインタイプ=" + cmdType.ToString());
      // Local playback and cloud commands are posted to the UI thread; a command of type unknown
      // is dropped without any log.
      if (cmdType == CommandType.play_stadalone)
      {
        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(ShareData_ReceiveCommand), "ローカルファイル再生リクエスト");
        this.BeginInvoke(new Action(this.PlayStadalone));
      }
      else if (cmdType != CommandType.unknown)
      {
        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(ShareData_ReceiveCommand), "Cloudからのリクエスト");
        this.BeginInvoke(new Action(this.CloudProcess));
      }
    }

    /// <summary>
    /// 指定されたファイルを再生
    /// </summary>
    private void PlayStadalone()
    {
      // Also posted from ShareData_ReceiveCommand; the check keeps the dialogs and playbar calls
      // on the UI thread.
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new Action(this.PlayStadalone));
        return;
      }

      if (this.isPlayDictation)
      {
        MessageBox.Show(Glossary.GetString(3011), Glossary.GetString(3000), MessageBoxButtons.OK, MessageBoxIcon.Information);
        return;
      }

      // Any open playbar is closed before the new file's checks; if a check fails, nothing is
      // playing.
      this._fileDictation.ClosePlayBar();

      string filePath = "";
      // With -O or -P the path is the third argument, otherwise the second; for example ["app",
      // "-P", "\"C:\\x\\a.dss\""] selects the quoted third item, and the quotes are removed below.
      if (string.Compare(this.CommandLines[1], "-O", true) == 0)
      {
        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(PlayStadalone), "「開く」オプションで起動。");
        filePath = this.CommandLines[2];
      }
      else if (string.Compare(this.CommandLines[1], "-P", true) == 0)
      {
        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(PlayStadalone), "「再生」オプションで起動。");
        filePath = this.CommandLines[2];
      }
      else
      {
        Log.Output(Log.LogType.Info, nameof(HideForm), nameof(PlayStadalone), "単独起動。");
        filePath = this.CommandLines[1];
      }

      // ダブルクォーテーションで囲まれていれば、囲みを取る。
      if ((filePath.Length >= 2) && (filePath.Substring(0, 1) == @"""") && (filePath.Substring(filePath.Length - 1, 1) == @""""))
      {
        filePath = filePath.Substring(1, filePath.Length - 2);
      }

      //拡張子取得
      string extention = "";
      // The extension starts at the last dot; "a.Ds2" gives ".Ds2", which the case-insensitive
      // checks below accept. A name with no dot, or a dot only at index 0, gets an empty extension
      // and is rejected.
      int dotCount = filePath.LastIndexOf('.');
      if (dotCount > 0)
      {
        extention = filePath.Substring(dotCount);
      }

      // 拡張子がdss, wma, wav, ds2, mp3以外のファイルの場合
      if (string.Compare(extention, ".dss", true) != 0 &&
          string.Compare(extention, ".wma", true) != 0 &&
          string.Compare(extention, ".wav", true) != 0 &&
          string.Compare(extention, ".ds2", true) != 0 &&
          string.Compare(extention, ".mp3", true) != 0 &&
          string.Compare(extention, ".$dss", true) != 0 &&
          string.Compare(extention, ".$wav", true) != 0 &&
          string.Compare(extention, ".$wma", true) != 0 &&
          string.Compare(extention, ".$mp3", true) != 0)
      {
        Log.Output(Log.LogType.Error, nameof(HideForm), nameof(PlayStadalone), "DSSファイル以外のものが指定されました。");
        MessageBox.Show(Glossary.GetString(2019), Glossary.GetString(1141), MessageBoxButtons.OK, MessageBoxIcon.Stop);
        return;
      }

      //ファイル存在確認
      string tmpPath = filePath;
      if (!File.Exists(tmpPath))
      {
        Log.Output(Log.LogType.Error, nameof(HideForm), nameof(PlayStadalone), "ファイルが存在しません。");
        MessageBox.Show(Glossary.GetString(2021), Glossary.GetString(1141), MessageBoxButtons.OK, MessageBoxIcon.Stop);
        return;
      }

      // ディレクトリパスの確認
      if (tmpPath.LastIndexOf('\\') == -1)
      {
        Log.Output(Log.LogType.Error, nameof(HideForm), nameof(PlayStadalone), "ディレクトリパスが不正です。");
        MessageBox.Show(Glossary.GetString(2019), Glossary.GetString(1141), MessageBoxButtons.OK, MessageBoxIcon.Stop);
        return;
      }

      // Dictationの作成
      DictationReference dictation = null;
      FileOperation.GetDictationFromPath(tmpPath, out dictation);

      // A null result means the file could not be read as a dictation; the same error dialog as
      // for a wrong extension is shown.
      if (dictation == null)
      {
        Log.Output(Log.LogType.Error, nameof(HideForm), nameof(PlayStadalone), "Dictationの作成に失敗しました。");
        MessageBox.Show(Glossary.GetString(2019), Glossary.GetString(1141), MessageBoxButtons.OK, MessageBoxIcon.Stop);
        return;
      }

      // Set just before playback starts, so only a valid file blocks cloud playback and the
      // Settings menu.
      this.isPlayStandalone = true;
      this.settingsToolStripMenuItem.Enabled = false;

      this._fileDictation.StartStandalonePlay(dictation);
    }

    /// <summary>
    /// デバイス接続通知時
    /// </summary>
    /// <param name="Sender">The sender.</param>
    /// <param name="e">The <see cref="DeviceController.DeviceConnectEventArgs"/> instance containing the event data.</param>
    private void DeviceController_DeviceConnectionNotify(object Sender, DeviceController.DeviceConnectEventArgs e)
    {
      // Events are ignored during startup and sign-out; after that, connecting a device with
      // nobody logged in opens the login page instead of handling the device.
      if (!this._isStartProcessFinished)
      {
        return;
      }

      if (this._loginInfo == null && e.connectEvent == DeviceController.DeviceConnectEvent.EventConnect)
      {
        this.DisplayLoginPage();
        return;
      }

      this._deviceManagerHelper.DeviceConnectionNotify(e);
    }

    #region メニュー

    /// <summary>
    /// 商標の表示
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Trademarks_Click(object sender, EventArgs e)
    {
      // Opens the shared trademark display.
      CommonMethods.ShowTrademarks();
    }

    /// <summary>
    /// サードパーティソフトウェアに関するお知らせの表示
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ThirdPartySoftware_Click(object sender, EventArgs e)
    {
      CommonMethods.ShowThirdPartySoftware();
    }
    /// <summary>
    /// クラウドアップロード画面表示
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void UploadToCloud_Click(object sender, EventArgs e)
    {
      // The form's own handle is passed as the dialog's parent.
      this.SelectUploadDialog(this.Handle);
    }


    /// <summary>
    /// メインメニューからアップロードダイアログ呼び出し
    /// </summary>
    /// <param name="perentHandle"></param>
    public void SelectUploadDialog(IntPtr perentHandle)
    {
      // 選択可能なファイルの拡張子
      string strDictFileType = Glossary.GetString(1523);
      // The filter is built from NUL-separated description and pattern pairs, ending with a double
      // NUL after the all-files pair.
      string strStereoFileType = Glossary.GetString(1524);
      string strDictFileExt = "(*.DSS;*.DS2;*.WAV;*.MP3)\x0000*.DSS;*.DS2;*.WAV;*.MP3;\x0000";
      string strStereoFileExt = "(*.$DSS;*.$WAV;*.$MP3)\x0000*.$DSS;*.$WAV;*.$MP\x0000";
      string strAllFiles = Glossary.GetString(1018);
      string strAllFileType = "(*.*)\x0000" + "*.*" + "\x0000\x0000";
      string strFilter = strDictFileType + strDictFileExt
             + strStereoFileType + strStereoFileExt
             + strAllFiles + strAllFileType;

      // May be null; then the delete-original checkbox keeps the dialog's default and no setting
      // is saved.
      CfgWfImport cfgWfImport = UtilDataManager.GetInstance().CfgImport;

      using (ImportDictationDialog dialog = new ImportDictationDialog(string.Empty, string.Empty, strFilter, perentHandle))
      {
        string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        dialog.ImportDistination = path;

        if (cfgWfImport != null)
        {
          // 転送後に元ファイルを削除する(ファイル転送機能で使用)
          if (cfgWfImport.uiDeleteDeleteOriginal == 1)
          {
            dialog.OriginalDeleteCheck = true;
          }
        }

        // 入力値の保持が有効かどうか
        dialog.DefaultCheck = (this.OptionOtherData.uiImportDialogDefaultSetting == 1) ? true : false;

        // Modal; the choices are read from the dialog after it closes, while it is still inside
        // the using block.
        dialog.ShowDialog();

        // On OK every chosen file gets a new header before one upload is started for the whole
        // list, with a backup helper stamped with the author and start time.
        if (dialog.ImportDialogResult == DialogResult.OK)
        {
          DateTime startUploadTime = DateTime.Now;
          var helper = new BackupFolderHelper(
            this._relationsResponse.AuthorId,
            startUploadTime,
            BackupFolderHelper.TargetType.Local,
            BackupFolderHelper.DeviceType.OM_DVR);
          foreach (var filePath in dialog.FileName)
          {
            DssHeaderControl.DssHeaderInitialize();
            using (var headerControl = DssHeaderControl.GetHeaderControl(filePath, false))
            {
              if (headerControl.LicenseID != DssLicenseID.DSS_UNCERTIFIED)  // 非認定ファイル以外のときのみヘッダーを更新
              {
                var authorID = headerControl.AuthorID;
                authorID = string.IsNullOrEmpty(authorID) ? authorID : authorID.Replace(" ", "_");
                // Levels 0 to 7 count as normal and higher levels as priority; for example level 7
                // stays Normal and level 8 becomes Priority.
                var priorityStatus = headerControl.PriorityLevel <= 7 ? DssPriorityStatus.Normal : DssPriorityStatus.Priority;
                headerControl.DSSNewHeader(filePath);     // 確定送信者名を"STANDALONE",優先度を"3"に変更するために　DSSNewHeader　を呼び出す必要
                PropertySetInLock(headerControl, () => headerControl.AuthorID = authorID.ToUpper());   // AuthorIDはDSSNewHeaderで新規ヘッダーを書く過程のとき、大文字で保存されるので。
                PropertySetInLock(headerControl, () => headerControl.PriorityStatus = priorityStatus);  // 優先度もDSSNewHeaderで新規ヘッダーを書く過程のとき、標準に戻ったので。
              }
            }

            // The header library is set up and finalized again for each file.
            DssHeaderControl.DssHeaderFinalize();
          }
          // No device, author or work-type settings are passed, so the uploaded files keep the
          // headers written above.
          this.FileUploadStart(dialog.FileName, dialog.OriginalDeleteCheck, helper, null, null, null, false);  //Cloud Upload機能では、JOB情報編集を行わない。
        }
        // The delete-original choice is saved only when the "keep input values" box is ticked; it
        // is copied into a fresh options object and written back.
        if (dialog.DefaultCheck && cfgWfImport != null)
        {
          cfgWfImport.uiDeleteDeleteOriginal = (uint)(dialog.OriginalDeleteCheck ? 1 : 0);

          // 設定を反映する
          OptionManagement.OptionManager om = UtilDataManager.GetInstance().OptionManager;
          CfgWfImport setCfgWfImport = null;
          om.GetCfgWfImport(ref setCfgWfImport);
          if (setCfgWfImport != null)
          {
            setCfgWfImport.uiDeleteDeleteOriginal = cfgWfImport.uiDeleteDeleteOriginal;
            om.SetCfgWfImport(setCfgWfImport);
          }
        }

        // 入力値の保持チェックボックスの状態を保持する
        this.OptionOtherData.uiImportDialogDefaultSetting = dialog.DefaultCheck ? 1u : 0u;
      }
      // Upload of any cached files is posted, so it starts after this dialog handling has
      // returned.
      Log.Output(Log.LogType.Info, "FileEventOperation", "ImportDictation", "メソッド終了");

      this.Refresh();

      this.BeginInvoke(new Action(this.FileUploadToCloudStart));
    }

    /// <summary>
    /// ファイルの属性を変更させないようにファイルのプロパティーの属性をセットする。
    /// </summary>
    /// <param name="headerControl"></param>
    /// <param name="action"></param>
    private void PropertySetInLock(DssHeaderControl headerControl, Action action)
    {
      // The attribute flag is cleared while the setter runs and then put back, so changing a
      // header property does not change the file's attribute flag.
      DssAttributeFlag attribute = headerControl.AttributeFlag;
      headerControl.AttributeFlag = DssAttributeFlag.DSS_ATTRIBUTE_FALSE;

      action();

      headerControl.AttributeFlag = attribute;
    }

    /// <summary>
    /// このアプリケーションの情報表示
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Version_Click(object sender, EventArgs e)
    {
      // Shown modeless; the staging flag from the configuration is passed to the dialog.
      VersionDialog versionInfo = new VersionDialog(ConfigureFile.GetInstance().ConfigureInformation.IsStaging);
      versionInfo.Show();
    }

    /// <summary>
    /// 設定ダイアログ表示
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void SettingsTool_Click(object sender, EventArgs e)
    {
      // Guards against a second dialog, for example from a double-click on the tray icon while one
      // is already open.
      if (this._isShowSettingsDialog)
      {
        return;
      }
      // Mail reception is stopped for the whole time the dialog is open.
      this.TerminateMailFunction();

      // The menu's enabled state is saved and restored in finally, so playback's own disable of
      // this item survives the dialog.
      bool isMenuEnable = this.settingsToolStripMenuItem.Enabled;

      try
      {
        this.settingsToolStripMenuItem.Enabled = false;

        this._isShowSettingsDialog = true;

        using (DesktopAppSettingDialog dialog = new DesktopAppSettingDialog(UtilDataManager.GetInstance().OptionManager))
        {
          dialog.DataFolderChange += this.UpdateDataFolder;
          dialog.DirectRecording = false;
          dialog.TopMost = this.TopMost;
          dialog.InstructionComment = false;
          dialog.StartPosition = FormStartPosition.CenterScreen;
          dialog.ShowDialog();
          dialog.DataFolderChange -= this.UpdateDataFolder;
        }
      }
      finally
      {
        this._isShowSettingsDialog = false;
        this.settingsToolStripMenuItem.Enabled = isMenuEnable;
      }

      // After the dialog, a logged-in typist gets mail set up again; since TerminateMailFunction
      // cleared transferOperation, this is normally the InitializeMailFunction path.
      if (this._loginInfo != null && this._userType == CloudUserType.Typist)
      {
        if (this.transferOperation == null)
        {
          this.InitializeMailFunction();
        }
        else
        {
          StartMailFunction();
        }
      }
    }

    /// <summary>
    /// データフォルダを更新する。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void UpdateDataFolder(object sender, EventArgs e)
    {
      // Only reroutes the log output; other folders are not touched here.
      LogFolderUpdate();
    }

    #endregion

    #region ログイン、アカウント実装

    /// <summary>
    /// ログアウトしてログイン画面を表示する
    /// </summary>
    public void RequestSignOutAndSignIn()
    {
      // Safe to call from any thread; the sign-out runs later on the UI thread.
      this.BeginInvoke(new Action(this.SignOutAndSignIn));
    }

    /// <summary>
    /// ログアウトしてログイン画面を表示する
    /// </summary>
    private void SignOutAndSignIn()
    {
      // The flag is false during the logout so device events that arrive while the controller
      // restarts are ignored.
      this._isStartProcessFinished = false;
      this.Logout();
      this.DisplayLoginPage();
      this._isStartProcessFinished = true;
    }

    /// <summary>
    /// ログアウトを行う
    /// </summary>
    private void Logout()
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();
      Log.Output(Log.LogType.Info, thisMethod, "開始");

      // Mail stops and the device controller restarts with DS2 only; DeviceConnectionNotify stays
      // unsubscribed, so device events are not handled until the next LoginProc.
      this.TerminateMailFunction();

      this.deviceController.DeviceConnectionNotify -= this.DeviceController_DeviceConnectionNotify;
      // Only the login info is cleared; _userType and _relationsResponse keep the previous user's
      // values until the next login.
      this._loginInfo = null;
      this._deviceManagerHelper.LoginInfo = null;
      this._deviceManagerHelper.ClearConnectList();
      Log.Output(Log.LogType.Info, thisMethod, "DeviceControllerをリスタート");
      this.deviceController.RestartDeviceManagerWithDeviceSelector(oaDeviceType.oaDeviceTypeDs2);

      Log.Output(Log.LogType.Info, thisMethod, "終了");
    }

    /// <summary>
    /// ログイン画面表示メニューがクリック
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void Login_Click(object sender, EventArgs e)
    {
      // Opens the login page; the item is disabled while a user is logged in.
      this.DisplayLoginPage();
    }

    #endregion ログイン、アカウント実装

    #region クラウド通信実装

    /// <summary>
    /// ＤＰＭデバイスからのファイルアップロードのリクエスト
    /// </summary>
    public void RequestDPMFileUpload()
    {
      // The backup helper is stamped with the author and time of this request; Invoke blocks the
      // caller until the UI thread has started the upload.
      DateTime startUploadTime = DateTime.Now;
      var helper = new BackupFolderHelper(
        this._relationsResponse.AuthorId,
        startUploadTime,
        BackupFolderHelper.TargetType.Device,
        BackupFolderHelper.DeviceType.PHI_DPM);
      this.Invoke(new Action<List<DPMUploadAudioItem>, BackupFolderHelper>(this.FileUploadFromDPMDevice), this._dpmDeviceManager.DPMUploadAudioItems, helper);
    }

    /// <summary>
    /// デバイスからのファイルアップロードのリクエスト
    /// </summary>
    /// <param name="uploadFilePathList">アップロードするファイルのパス</param>
    public void RequestFileUploadFromDevice(List<string> uploadFilePathList, BackupFolderHelper helper, Device device, bool isForceEditJobData)
    {
      // Called from device code; Invoke runs FileUploadFromDevice on the UI thread and blocks
      // until it returns.
      this.Invoke(new Action<List<string>, BackupFolderHelper, Device, bool>(this.FileUploadFromDevice), uploadFilePathList, helper, device, isForceEditJobData);
    }

    /// <summary>
    /// デバイスからファイルアップロードをダイアログ無しで実行する。
    /// </summary>
    /// <param name="uploadFilePathList"></param>
    /// <param name="helper"></param>
    /// <param name="device"></param>
    /// <param name="isForceEditJobData"></param>
    private void FileUploadFromDevice(List<string> uploadFilePathList, BackupFolderHelper helper, Device device, bool isForceEditJobData)
    {
      //アプリ設定のダウンロード設定を取得。
      CfgWfDownload cfg;
      UtilDataManager.GetInstance().OptionManager.GetCfgWfDownload(out cfg);
      bool displayJobData = false;
      if (cfg != null)
      {
        // Job data is edited when the download option equals 1 or the caller forces it.
        displayJobData = cfg.uiDisplayJobDataPromptForDataEveryTimeAFileIsDownloaded == 1;
      }
      if (isForceEditJobData)
      {
        displayJobData = true;
      }

      //CfgWf
      CfgWfAuthorID cfgWfAuthorID = null;
      List<CfgWfWorktypeID> cfgWfWorktypeIDs = null;
      // Only authors send their author ID and work types with the upload; for typists both stay
      // null.
      if (this._userType == CloudUserType.Author)
      {
        cfgWfAuthorID = new CfgWfAuthorID();
        cfgWfAuthorID.strId = this._relationsResponse.AuthorId;

        cfgWfWorktypeIDs = new List<CfgWfWorktypeID>();
        this.SetWorkTypeIDs(this._relationsResponse.WorkTypeList, ref cfgWfWorktypeIDs);
      }

      this.FileUploadStart(uploadFilePathList, true, helper, device, cfgWfAuthorID, cfgWfWorktypeIDs, displayJobData);
    }

    private void SetWorkTypeIDs(List<OptionItemList> workTypeList, ref List<CfgWfWorktypeID> cfgWfWorktypeIDs)
    {
      foreach (var worktypeInfo in workTypeList)
      {
        var cfgWorktypeID = new CfgWfWorktypeID();

        // WorkTypeの設定
        cfgWorktypeID.strId = worktypeInfo.WorkTypeId;
        // Every work type from the cloud gets the same fixed barcode and scan settings; only IDs,
        // labels, defaults and initial display differ.
        cfgWorktypeID.uiBarcode = 2;  //外部バーコードをOFF

        // オプション項目候補の設定
        foreach (var itemInfo in worktypeInfo._OptionItemList)
        {
          var cfgWfOptionItem = new CfgWfOptionItem();
          cfgWfOptionItem.strLabel = itemInfo.Label;
          cfgWfOptionItem.uiEnable = 1;
          string checkString = itemInfo.DefaultValue;
          // The whole default value, from index 0 to its length, goes through
          // CheckOptionValueString, and the checked string is stored as the default.
          string defaultString = CommonGUILib.StringCheck.CheckOptionValueString(checkString, 0, checkString.Length).resultCheckStr;

          cfgWfOptionItem.strDefault = defaultString;
          uint initDisplay = 0;   //None
          // A null InitialValueType becomes 0 through GetValueOrDefault and takes the default
          // branch, giving uiInitDisplay 1; type 3 maps to 3.
          switch (itemInfo.InitialValueType.GetValueOrDefault())
          {
            case 1:   //Fixed
              initDisplay = 2;  //常に初期値を表示
              break;

            case 2:   //Latest
              initDisplay = 1;   //初期値を表示しない
              break;

            case 3:   //Automatic(都度記入)
              initDisplay = 3;
              break;
            default:    
              //Web側で存在しない（None）の場合、初期表示しないにしておく。
              initDisplay = 1;  //初期値を表示しない
              break;
          }
          cfgWfOptionItem.uiInitDisplay = initDisplay;
          cfgWfOptionItem.uiScanStart = 1;
          // Every option item is given the same scan range, 1 to 20.
          cfgWfOptionItem.uiScanEnd = 20;
          cfgWfOptionItem.strValueInputLastTime = string.Empty;

          cfgWorktypeID.arrOptionItemList.Add(cfgWfOptionItem);
        }

        cfgWfWorktypeIDs.Add(cfgWorktypeID);
      }
    }

    /// <summary>
    /// DPM音声ファイルアップロードリクエスト
    /// </summary>
    private void FileUploadFromDPMDevice(List<DPMUploadAudioItem> audioItems, BackupFolderHelper helper)
    {
      //アプリ設定のダウンロード設定を取得。
      CfgWfDownload cfg;
      // Same job-data and author handling as FileUploadFromDevice, but without the force flag.
      UtilDataManager.GetInstance().OptionManager.GetCfgWfDownload(out cfg);
      bool displayJobData = false;
      if (cfg != null)
      {
        displayJobData = cfg.uiDisplayJobDataPromptForDataEveryTimeAFileIsDownloaded == 1;
      }

      //CfgWf
      CfgWfAuthorID cfgWfAuthorID = null;
      List<CfgWfWorktypeID> cfgWfWorktypeIDs = null;
      if (this._userType == CloudUserType.Author)
      {
        cfgWfAuthorID = new CfgWfAuthorID();
        cfgWfAuthorID.strId = this._relationsResponse.AuthorId;

        cfgWfWorktypeIDs = new List<CfgWfWorktypeID>();
        this.SetWorkTypeIDs(this._relationsResponse.WorkTypeList, ref cfgWfWorktypeIDs);
      }
      this.FileUploadStartDPM(audioItems, true, helper, cfgWfAuthorID, cfgWfWorktypeIDs, displayJobData);
    }

    /// <summary>
    /// デバイスからのファイルアップロードの終了通知
    /// </summary>
    public void CompletedFileUploadFromDevice()
    {
      // Invoke blocks the device caller until the finish dialog has been closed.
      this.Invoke(new Action(this.CompletedUploadFromDevice));
    }

    /// <summary>
    /// デバイスからのファイルアップロードの終了でダイアログを表示する。
    /// </summary>
    private void CompletedUploadFromDevice()
    {
      if (this.InvokeRequired)
      {
        this.BeginInvoke(new Action(this.CompletedUploadFromDevice));
        return;
      }

      // Modal and owned by this form; the using block disposes it after it closes.
      using (FinishUploadDialog uploadFinishDialog = new FinishUploadDialog())
      {
        uploadFinishDialog.Owner = this;
        uploadFinishDialog.ShowDialog();
      }
    }

    /// <summary>
    /// クラウドへのファイルアップロード開始のリクエスト
    /// </summary>
    public void RequestFileUploadToCloudStart()
    {
      // Lets other threads start the cloud upload on the UI thread.
      this.Invoke(new Action(this.FileUploadToCloudStart));
    }

    /// <summary>
    /// オフライン保管ファイルを強制的にアップロード
    /// </summary>
    public void FileUploadToCloudStart()
    {
      // Nothing happens while an upload is running; otherwise the handlers are removed and added
      // again, so repeated calls never stack subscriptions.
      if (!Uploader.GetInstance().IsUploading())
      {
        Uploader.GetInstance().UploadStart -= this.UploadStartHandler;
        Uploader.GetInstance().UploadFileChange -= this.UploadFileChangeHandler;
        Uploader.GetInstance().UploadComplete -= this.UploadCompletedHandler;
        Uploader.GetInstance().UploadError -= this.UploadErrorHandler;

        // The uploader gets the latest relations before each start, so a new login's author data
        // is used.
        Uploader.GetInstance().RelationsResponse = this._relationsResponse;
        Uploader.GetInstance().UploadStart += this.UploadStartHandler;
        Uploader.GetInstance().UploadFileChange += this.UploadFileChangeHandler;
        Uploader.GetInstance().UploadComplete += this.UploadCompletedHandler;
        Uploader.GetInstance().UploadError += this.UploadErrorHandler;
        Uploader.GetInstance().StartUpload();
      }
    }

    /// <summary>
    /// アップロード開始時
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private void UploadStartHandler(object sender, EventArgs eventArgs)
    {
      // Each uploader event is relayed to the UI thread with a blocking Invoke.
      this.Invoke(new Action(this.UploadStart));
    }

    /// <summary>
    /// アップロード開始
    /// </summary>
    private void UploadStart()
    {
      // The retry timer pauses during the upload; the completed and error handlers restart it.
      this.uploadRetryTimer.Stop();
      this.uploadToCloudToolStripMenuItem.Enabled = false;
      this.SetIconStatus(UploadStatus.Uploading);
    }

    /// <summary>
    /// アップロードファイル変更完了時
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private void UploadFileChangeHandler(object sender, EventArgs eventArgs)
    {
      this.Invoke(new Action(this.UploadFileChange));
    }

    /// <summary>
    /// アップロードファイル変更
    /// </summary>
    private void UploadFileChange()
    {
      // Counts the files still waiting in the first cached upload folder, or 0 when there is none;
      // with 3 left, the tooltip becomes the glossary text followed by "3 ".
      BackupFolderHelper cacheObject = BackupFolderHelper.GetFirstUploadCacheObject();
      int remainFile = 0;
      if (cacheObject != null)
      {
        remainFile = cacheObject.GetUploadRemainFileNumbers();
      }

      this.notifyIcon.Text = Glossary.GetString(3014) + remainFile + " ";
    }

    /// <summary>
    /// アップロードエラー時
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private void UploadErrorHandler(object sender, EventArgs eventArgs)
    {
      this.Invoke(new Action<EventArgs>(this.UploadError), eventArgs);
    }

    /// <summary>
    /// アップロードエラー
    /// </summary>
    /// <param name="eventArgs"></param>
    private void UploadError(EventArgs eventArgs)
    {
      // On error the icon shows failure, the tooltip is reset, the menu is re-enabled and the
      // retry timer restarts.
      this.SetIconStatus(UploadStatus.Failed);
      this.notifyIcon.Text = Glossary.GetString(3000);

      UploadErrorEventArgs args = eventArgs as UploadErrorEventArgs;
      if (args != null)
      {
        // The message is built from the upload result, HTTP status and error code, and shown in a
        // popup that closes by itself.
        string message = CloudApiErrorMessageHelper.GetCloudErrorString(true, args.Result, args.StatusCode, args.ErrorCode);
        this.ShowAutoCloseErrorPopupMessage(message);
      }

      this.uploadToCloudToolStripMenuItem.Enabled = true;
      this.uploadRetryTimer.Start();

      // When the error calls for a new login, the user is signed out and the login page is opened.
      if (args != null && CloudApiErrorMessageHelper.ConvertUploadResultToCloudError(args.Result).IsLogin())
      {
        //再ログイン要求メッセージが出た時はログアウト状態にしてログイン画面を表示する。
        this.RequestSignOutAndSignIn();
      }
    }

    /// <summary>
    /// アップロード完了時
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private void UploadCompletedHandler(object sender, EventArgs eventArgs)
    {
      this.Invoke(new Action<EventArgs>(this.UploadCompleted), eventArgs);
    }

    /// <summary>
    /// アップロード完了
    /// </summary>
    /// <param name="eventArgs"></param>
    private void UploadCompleted(EventArgs eventArgs)
    {
      // Success resets the icon, tooltip and menu, and restarts the retry timer.
      this.SetIconStatus(UploadStatus.Completed);
      this.notifyIcon.Text = Glossary.GetString(3000);
      this.uploadToCloudToolStripMenuItem.Enabled = true;
      this.uploadRetryTimer.Start();

      // 音声転送枚数表示処理
      CompletedEventArgs args = eventArgs as CompletedEventArgs;
      if (args != null)
      {
        // The balloon shows for 5000 ms only when at least one file was sent; the extra popup
        // stays 3 × 60 × 1000 = 180000 ms.
        if (args.TransferFileCount > 0)
        {
          this.notifyIcon.ShowBalloonTip(5000, Glossary.GetString(3007), Glossary.GetString(3008), ToolTipIcon.Info);
          if (args.PlayTimeTooLongToRecognitionFileCount > 0)
          {
            string message = Glossary.GetString(3359);
            int intervalMilliseconds = 3 * 60 * 1000;   // 3分
            this.ShowAutoCloseErrorPopupMessage(message, intervalMilliseconds);
          }
        }
      }
    }

    /// <summary>
    /// 通知ウィンドウの初期化
    /// </summary>
    private void NotificationWindowInit()
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();
      Log.Output(Log.LogType.Info, thisMethod, "開始");

      // Built only when no window exists; an open window is reused, and new dictations are added
      // to its list.
      if (this._notifyWindow == null)
      {
        // ユーザーごとのウィンドウオプション取得
        OptionManager op = UtilDataManager.GetInstance().OptionManager;
        UsrWcNotificationWindow windowsOption;
        op.GetUsrWcNotificationWindow(out windowsOption);

        // 通知ウィンドウ
        this._notifyWindow = new NotificationWindowTM(windowsOption);
        this._notifyWindow.FormClosed += new FormClosedEventHandler(this.NotificationWindow_FormClosed);

        // アプリケーションの通知オプションを取得
        CfgWfNotification cfgNotify;
        op.GetCfgWfNotification(out cfgNotify);

        // アプリケーションの通知オプションから設定
        int closetime = 0;
        // With auto-close on, the closing time in seconds is used, for example 10 gives 10000 ms;
        // with it off, 0 is passed.
        if (cfgNotify.uiNotificationAutoClosing == 1)
        {
          closetime = (int)(cfgNotify.uiNotificationClosingTime);
        }

        this._notifyWindow.AutoCloseTime = closetime * 1000;

        List<ColumnItem> itemList = new List<ColumnItem>();
        // The new-dictation window shows two columns, priority level and file name.
        itemList.Add(ColumnItem.PriorityLevel);
        itemList.Add(ColumnItem.FileName);

        this._notifyWindow.DisplayColumn = itemList;
        Log.Output(Log.LogType.Info, thisMethod, "NotificationWindowTMを生成");
      }

      Log.Output(Log.LogType.Info, thisMethod, "終了");
    }

    /// <summary>
    /// アップデート通知ウィンドウの初期化
    /// </summary>
    private void NotificationUpdateWindowInit(string version)
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();
      Log.Output(Log.LogType.Info, thisMethod, "開始");

      // The version is passed only when the window is first created; an open window keeps the
      // version it was built with.
      if (this._notifyUpdateWindow == null)
      {
        // ユーザーごとのウィンドウオプション取得
        OptionManager op = UtilDataManager.GetInstance().OptionManager;
        UsrWcNotificationWindow windowsOption;
        op.GetUsrWcNotificationWindow(out windowsOption);

        // 通知ウィンドウ
        this._notifyUpdateWindow = new UpdateNotificationWindow(windowsOption, version);
        this._notifyUpdateWindow.FormClosed += new FormClosedEventHandler(this.NotificationWindow_FormClosed);

        List<ColumnItem> itemList = new List<ColumnItem>();
        // An empty column list is assigned to the update window.
        this._notifyUpdateWindow.DisplayColumn = itemList;

        Log.Output(Log.LogType.Info, thisMethod, "UpdateNotificationWindowを生成");
      }

      Log.Output(Log.LogType.Info, thisMethod, "終了");
    }

    /// <summary>
    /// 通知ウィンドウ Close時
    /// ダイアログClose時のみダイアログのリソースを解放する
    /// </summary>
    /// <param name="sender">送信元のフォーム</param>
    /// <param name="e">閉じた理由を含むイベント引数</param>
    private void NotificationWindow_FormClosed(object sender, FormClosedEventArgs e)
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();
      Log.Output(Log.LogType.Info, thisMethod, "開始");

      try
      {
        // The sender's type picks which field to dispose and clear, so the next notice creates a
        // fresh window.
        if (sender is NotificationWindowTM)
        {
          this._notifyWindow.Dispose();
          this._notifyWindow = null;
        }
        if (sender is UpdateNotificationWindow)
        {
          this._notifyUpdateWindow.Dispose();
          this._notifyUpdateWindow = null;
        }
      }
      catch (Exception ex)
      {
        // Failures while disposing are logged and not passed on.
        Logger.Output(Logger.LogType.Error, thisMethod, "ダイアログのCloseに失敗", ex);
      }

      Log.Output(Log.LogType.Info, thisMethod, "終了");
    }

    /// <summary>
    /// 通知ウィンドウの表示
    /// </summary>
    private void ShowNotificationWindow(NotificationWindowBase dialog)
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();
      Log.Output(Log.LogType.Info, thisMethod, "開始");

      try
      {
        if (dialog == null)
        {
          Logger.Output(Logger.LogType.Error, thisMethod, "dialog == null");
          return;
        }

        // Both notification windows are checked, so a new one is moved off the other if they would
        // overlap.
        var windows = new List<NotificationWindowBase> { this._notifyWindow, this._notifyUpdateWindow };

        // The window first takes its default position. On each overlap it is moved relative to the
        // other window; if that clears the overlap, the outer loop checks again, and if not,
        // placement stops where it is.
        dialog.SetDisplayInformation();
        while (true)
        {
          bool isOverrapFound = false;
          foreach (var window in windows)
          {
            if (window != null && window != dialog)
            {
              var dialogRect = new Rectangle(dialog.Location, dialog.Size);
              var windowRect = new Rectangle(window.Location, window.Size);
              if (dialogRect.IntersectsWith(windowRect))
              {
                isOverrapFound = true;
                dialog.SetDisplayInformation(window.Location.Y, window.Height);

                dialogRect = new Rectangle(dialog.Location, dialog.Size);
                if (!dialogRect.IntersectsWith(windowRect))
                {
                  break;
                }
                isOverrapFound = false;
                break;
              }
            }
          }

          if (!isOverrapFound)
          {
            break;
          }
        }
      }
      catch (Exception ex)
      {
        Logger.Output(Logger.LogType.Error, thisMethod, "ダイアログのLocation設定", ex);
      }

      try
      {
        // Showing is in its own try, so a placement error does not stop the window from appearing.
        dialog.Show();
      }
      catch (Exception ex)
      {
        Logger.Output(Logger.LogType.Error, thisMethod, "ダイアログの表示", ex);
      }

      Log.Output(Log.LogType.Info, thisMethod, "終了");
    }

    /// <summary>
    /// 通知サウンド
    /// </summary>
    private void NotificationSound()
    {
      try
      {
        CfgDapNotification cfgDapNotification = null;
        UtilDataManager.GetInstance().OptionManager.GetCfgDapNotification(ref cfgDapNotification);
        // The Asterisk system sound plays only when sound notification is on; any error is logged.
        if (cfgDapNotification.EnableSoundNotification)
        {
          SystemSounds.Asterisk.Play();
        }
      }
      catch (Exception ex)
      {
        Log.Output(Log.LogType.Error, nameof(HideForm), "NotificationSound Exception", string.Empty, ex);
      }
    }

    #endregion クラウド通信実装

    #region システムトレイ、アイコン制御

    /// <summary>
    /// アイコンがステータス変更
    /// </summary>
    /// <param name="status">ステータス</param>
    public void SetIconStatus(UploadStatus status)
    {
      // Repeats of the same status return early, so the animation is not restarted on every file
      // change.
      if (this._iconStatus == status)
      {
        return;
      }

      this._iconStatus = status;

      switch (status)
      {
        // Completed and Failed stop the animation and show a fixed icon; Uploading starts the
        // timer and draws the first frame at once.
        case UploadStatus.Completed:
          this.animTimer.Stop();
          this.notifyIcon.Icon = IconCollection.GetInstance().SuccessIcon;
          break;

        case UploadStatus.Failed:
          this.animTimer.Stop();
          this.notifyIcon.Icon = IconCollection.GetInstance().ErrorIcon;
          break;

        case UploadStatus.Uploading:
          this.animTimer.Start();
          this._animIconIndex = 0;
          this.animTimer_Tick(this.animTimer, EventArgs.Empty);
          break;
      }
    }

    /// <summary>
    /// アイコン動きを追加する。
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void animTimer_Tick(object sender, EventArgs e)
    {
      // The index wraps to 0 after the last frame; the second check keeps an empty frame list from
      // being indexed.
      if (this._animIconIndex >= IconCollection.GetInstance().AnimIcon.Count)
      {
        this._animIconIndex = 0;
      }

      if (this._animIconIndex < IconCollection.GetInstance().AnimIcon.Count)
      {
        this.notifyIcon.Icon = IconCollection.GetInstance().AnimIcon[this._animIconIndex++];
      }
    }

    #endregion システムトレイ、アイコン制御

    #region タイマー制御

    /// <summary>
    /// 日付の切替確認用タイマー
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void DateChangeCheckTimer_Tick(object sender, EventArgs e)
    {
      // The timer is stopped while the work runs and started again at the end, so ticks cannot
      // overlap.
      this.dateChangeCheckTimer.Stop();

      // Runs once per new day: both delete methods set _deleteBaseDate to today, so later ticks on
      // the same day skip this.
      if (DateTime.Compare(DateTime.Today, this._deleteBaseDate) > 0)
      {
        this.BackupFolderDelete();
        this.LogFolderDelete();

        this.LogFolderUpdate();
        // Clearing the flag lets the next UpdateCheck call, for example at the next login, check
        // again.
        this._isUpdateNotified = false;
      }

      this.dateChangeCheckTimer.Start();
    }

    #region バックアップフォルダー削除処理

    /// <summary>
    /// backup削除
    /// </summary>
    private void BackupFolderDelete()
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();

      // バックアップ保持日数
      const int hogeLimitday = 90;

      // 削除対象ファイルの基準日
      this._deleteBaseDate = DateTime.Today;

      // Backup folders older than 90 days, counted from today, are listed and deleted.
      string filePath = PathHelper.BackupRootFolder;

      #region 保存期限切れフォルダー削除
      List<string> backupFolderList = DorviRel.Utility.BackupFolderHelper.GetBackupFoldersForDelete(filePath, this._deleteBaseDate, hogeLimitday);
      if (backupFolderList.Any())
      {
        Logger.Output(Logger.LogType.Info, thisMethod, "期限の過ぎたバックアップフォルダを削除します");
        BackupFolderHelper.DeleteBackupFolders(backupFolderList);
      }
      #endregion
    }
    #endregion


    private void LogFolderUpdate()
    {
      var thisMethod = System.Reflection.MethodBase.GetCurrentMethod();
      // Log output is pointed at the current log folder and the logger is created again, so a
      // changed data folder takes effect.
      Logger.UpdateOutputPath(PathHelper.LogFolder);
      Logger.CreateInstance(DSS.DSSLogger.ComponentType.DORVETRO_CloudDesktopApp);
    }

    /// <summary>
    /// ログ削除
    /// </summary>
    private void LogFolderDelete()
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();
      // Logs are kept for 30 days, counted from today, which also becomes the new base date.
      const int hogeLimitday = 30;
      _deleteBaseDate = DateTime.Today;
      string filePath = PathHelper.LogFolder;
      List<string> logFolderList = Logger.GetLogFoldersForDelete(filePath, this._deleteBaseDate, hogeLimitday);
      if (logFolderList.Any())
      {
        Logger.Output(Logger.LogType.Info, thisMethod, "期限の過ぎたログフォルダを削除します");
        Logger.DeleteLogFolders(logFolderList);
      }
    }

    /// <summary>
    /// アップロードのリトライ処理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void UploadRetryTimer_Tick(object sender, EventArgs e)
    {
      // Every 10 minutes, an upload is started only when none is running and the first cached
      // folder still has files left.
      this.uploadRetryTimer.Stop();

      if (!Uploader.GetInstance().IsUploading())
      {

        BackupFolderHelper cacheObject = BackupFolderHelper.GetFirstUploadCacheObject();
        if (cacheObject != null
          && cacheObject.GetUploadRemainFileNumbers() > 0)
        {
          this.FileUploadToCloudStart();
        }
      }

      this.uploadRetryTimer.Start();
    }

    #endregion タイマー制御

    #region 通知アイコン関連操作

    /// <summary>
    /// 通知アイコンダブルクリック時
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void NotifyIcon_DoubleClick(object sender, EventArgs e)
    {
      // A double-click opens settings only while the menu item is enabled, that is, while no
      // playback or settings dialog is active.
      if (this.settingsToolStripMenuItem.Enabled)
      {
        this.SettingsTool_Click(sender, e);
      }
    }

    #endregion 通知アイコン関連操作

    #region #メール

    /// <summary>
    /// メール処理用スレッドを起動する
    /// </summary>
    private bool InitializeMailFunction()
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();

      Log.Output(Log.LogType.Info, thisMethod, "メソッドがコールされた");

      // ログインしていない場合やTypist以外の場合は対象外
      if ((this._loginInfo == null) || (this._userType != CloudUserType.Typist))
      {
        Log.Output(Log.LogType.Info, thisMethod, "ログインしていない、もしくはAuthorのため、メール受信を行わない");
        return false;
      }

      // プロファイルが設定されていない場合は処理を抜ける
      if (HasMailReceiveProfile() == false)
      {
        Log.Output(Log.LogType.Info, thisMethod, "プロファイルが設定されていないため、メール受信を行わない");
        return false;
      }

      var omOptions = UtilDataManager.GetInstance().OptionManager;
      transferOperation = new TransferOperation(omOptions);
      // transferExec is filled in as an out argument. AlreadyInitialized counts as success but returns
      // early without subscribing events or creating a FileUpload.
      TransferResult result = transferOperation.Initialize(UtilDataManager.GetInstance().ModuleType, AppCoreModule.SystemType, omOptions, out transferExec);
      // Any other result drops both objects, so the rest of the code sees mail as off.
      if (result != TransferResult.Success && result != TransferResult.AlreadyInitialized)
      {
        Log.Output(Log.LogType.Error, thisMethod, "transferOperationが初期化できないため、メール受信を行わない");
        transferOperation = null;
        transferExec = null;
        return false;
      }
      if (result == TransferResult.AlreadyInitialized)
      {
        Log.Output(Log.LogType.Info, thisMethod, "transferOperationは初期化済み");
        return true;
      }

      if (transferExec != null)
      {
        // イベントを登録
        transferExec.ChangeStatusbarSetting += TransferExec_ChangeStatusbarSetting;

        DateTime startUploadTime = DateTime.Now;
        // Files received by mail are uploaded with deletion on, no device, and a backup helper
        // stamped with the author, or an empty author if no relations are loaded.
        var helper = new BackupFolderHelper(
          _relationsResponse?.AuthorId ?? string.Empty,
          startUploadTime,
          BackupFolderHelper.TargetType.Local,
          BackupFolderHelper.DeviceType.OM_DVR);
        FileUpload fu = new FileUpload();
        fu.IsDelete = true;
        fu.BackupHelper = helper;
        fu.Device = null;

        transferExec.FileUploadObject = fu;
      }
      else
      {
        Log.Output(Log.LogType.Error, thisMethod, "TransferOperationExecが初期化されていないため、メール受信を行わない");
        transferOperation = null;
        transferExec = null;
        return false;
      }
      Log.Output(Log.LogType.Info, thisMethod, "メール受信の準備ができた");
      return true;
    }

    /// <summary>
    /// メール処理用スレッドを停止する
    /// </summary>
    private void TerminateMailFunction()
    {
      // Does nothing when mail is off; otherwise it stops reception, waits for the current run,
      // terminates and clears both objects.
      MethodBase thisMethod = MethodBase.GetCurrentMethod();

      Log.Output(Log.LogType.Info, thisMethod, "メソッドがコールされた");

      if (transferOperation == null)
      {
        Log.Output(Log.LogType.Info, thisMethod, "メール用スレッドは起動していない");
        return;
      }

      Log.Output(Log.LogType.Info, thisMethod, "メール用スレッドを終了");
      StopMailFunction();

      // 受信処理が終わるのを待つ(最大10秒)
      int waitInterval = 100;
      // The loop ends when the count passes 100, so it sleeps at most 101 × 100 ms; DoEvents keeps
      // the UI responding meanwhile.
      int intervalMax = 100;
      int intervalCount = 0;

      while (transferOperation.IsProcessing)
      {
        System.Windows.Forms.Application.DoEvents();
        Thread.Sleep(waitInterval);
        intervalCount++;
        if (intervalCount > intervalMax) break;
      }

      // Terminate is called even if the wait timed out while processing was still running.
      transferOperation.Terminate(TransferMode.Recv);
      transferOperation = null;
      transferExec = null;
    }

    /// <summary>
    /// メール用機能を再起動する
    /// </summary>
    private bool RestartMailFunction()
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();

      Log.Output(Log.LogType.Info, thisMethod, "メソッドがコールされた");

      Log.Output(Log.LogType.Info, thisMethod, "メール用スレッドの再起動");
      // The old transfer objects are always dropped first, so the new setup reads the current
      // options and profiles.
      TerminateMailFunction();
      return InitializeMailFunction();
    }

    /// <summary>
    /// メール受信を開始する
    /// </summary>
    private void StartMailFunction()
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();

      Log.Output(Log.LogType.Info, thisMethod, "メソッドがコールされた");

      // Only starts reception when the transfer object exists.
      if (transferOperation == null)
      {
        Log.Output(Log.LogType.Info, thisMethod, "メール用スレッドは起動していない");
        return;
      }

      Log.Output(Log.LogType.Info, thisMethod, "メール受信を開始");
      transferOperation.StartTransferOperation(TransferMode.Recv);
    }

    /// <summary>
    /// メール受信を停止する
    /// </summary>
    private void StopMailFunction()
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();

      Log.Output(Log.LogType.Info, thisMethod, "メソッドがコールされた");

      if (transferOperation == null)
      {
        Log.Output(Log.LogType.Info, thisMethod, "メール用スレッドは起動していない");
        return;
      }

      Log.Output(Log.LogType.Info, thisMethod, "メール受信を停止");
      transferOperation.StopTransferOperation(TransferMode.Recv);
    }

    /// <summary>
    /// 自動受信を行うのかを返す
    /// </summary>
    /// <returns>true = 自動受信を行う、false = 自動受信を行わない</returns>
    private bool IsEnableMailAutoReceive()
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();

      // 送受信設定を取得する
      if (UtilDataManager.GetInstance().OptionManager.GetCfgMfSendReceive(out CfgMfSendReceive cfg) != OptionManagement.Return.Success)
      {
        Log.Output(Log.LogType.Error, thisMethod, "送受信設定が取得できない");
        return false;
      }
      // Auto receive counts as on only when the stored value is exactly 1.
      return cfg.uiReceiveIntervalAutomaticallyReceive.Equals(1u);
    }

    /// <summary>
    /// 自動受信の状態を設定する
    /// </summary>
    /// <param name="isEnable">true = 自動受信を行う、false = 自動受信を行わない</param>
    /// <returns></returns>
    private bool SetEnableMailAutoReceive(bool isEnable)
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();

      // 送受信設定を取得する
      if (UtilDataManager.GetInstance().OptionManager.GetCfgMfSendReceive(out CfgMfSendReceive cfg) != OptionManagement.Return.Success)
      {
        Log.Output(Log.LogType.Error, thisMethod, "送受信設定が取得できない");
        return false;
      }

      // The change is written through a cache and applied with ApplyCache; false is returned when
      // reading the settings or applying the cache fails.
      CacheOptionManager cacheOptionManager;
      UtilDataManager.GetInstance().OptionManager.CreateCache(out cacheOptionManager);
      TransferOperationLib.OptionType optionType = isEnable ? TransferOperationLib.OptionType.Enable : TransferOperationLib.OptionType.Disable;
      cfg.uiReceiveIntervalAutomaticallyReceive = (uint)optionType;
      cacheOptionManager.SetCfgMfSendReceive(cfg);
      OptionManagement.Return ret = UtilDataManager.GetInstance().OptionManager.ApplyCache();
      Log.Output(Log.LogType.Info, thisMethod, $"自動受信設定を変更(Enable={isEnable})");

      if (ret != OptionManagement.Return.Success)
      {
        return false;
      }
      return true;
    }

    /// <summary>
    /// 自動受信チェックを設定と等しくする
    /// </summary>
    private void InitAutoEmailReceiptToolStripMenuChecked()
    {
      // The check mark is read from the stored option each time the menu opens, not from the last
      // click.
      this.autoEmailReceiptToolStripMenuItem.Checked = this.IsEnableMailAutoReceive();
    }

    /// <summary>
    /// 自動受信メニューを有効にする
    /// </summary>
    private void EnableAutoEmailReceiptToolStripMenu()
    {
      // Enabled only for a typist with mail set up and at least one e-mail profile.
      if ((this._userType != CloudUserType.Typist) || (transferOperation == null))
      {
        this.autoEmailReceiptToolStripMenuItem.Enabled = false;
        return;
      }
      this.autoEmailReceiptToolStripMenuItem.Enabled = this.HasMailReceiveProfile();
    }

    /// <summary>
    /// メール受信のプロファイルが設定されているか
    /// </summary>
    /// <returns>E-mail profile list holds at least one profile</returns>
    private bool HasMailReceiveProfile()
    {
      ArrayList profiles = new ArrayList();
      // The profile list must be read successfully and hold at least one entry.
      return UtilDataManager.GetInstance().OptionManager.GetCfgMfEmailProfileList(ref profiles) == Return.retSuccess && profiles.Count > 0;
    }

    /// <summary>
    /// 手動受信メニューを有効にする
    /// </summary>
    private void EnableManualEmailReceiptToolStripMenu()
    {
      if ((this._userType != CloudUserType.Typist) || (transferOperation == null))
      {
        this.manualEmailReceiptToolStripMenuItem.Enabled = false;
        return;
      }
      this.manualEmailReceiptToolStripMenuItem.Enabled = this.HasMailReceiveProfile();
    }

    /// <summary>
    /// 自動受信メニューのクリック時
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void AutoEmailReceiptMenu_Click(object sender, EventArgs e)
    {
      // CheckOnClick has already flipped the check mark when Click is raised, so the new state is
      // saved only when it differs from the stored option.
      if (this.autoEmailReceiptToolStripMenuItem.Checked != this.IsEnableMailAutoReceive())
      {
        this.SetEnableMailAutoReceive(this.autoEmailReceiptToolStripMenuItem.Checked);
      }
    }

    /// <summary>
    /// 手動受信メニューのクリック時
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void ManualEmailReceiptMenu_Click(object sender, EventArgs e)
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();

      Log.Output(Log.LogType.Info, thisMethod, "メソッドがコールされた");

      if (transferOperation == null)
      {
        Log.Output(Log.LogType.Error, thisMethod, "TransferOperationが初期化されていないため、メール受信を行わない");
        return;
      }

      Log.Output(Log.LogType.Info, thisMethod, "TransferOperationのStartTransferOperation(Recv)へ");
      // メール受信
      TransferResult result = transferOperation.StartTransferOperation(TransferMode.Recv);

      // The error texts are built before the receive result is passed to the shared error display.
      CommonMethods.CreateErrorMessages();

      CommonMethods.ErrorMessageShow(CommonMethods.CommandModuleType.TransferOperation, result);
    }

    /// <summary>
    /// メール送受信状態の変更ハンドル
    /// </summary>
    private void TransferExec_ChangeStatusbarSetting(object sender, ChangeStatusbarSettingEventArgs e)
    {
      // The status is checked against each case in turn; ReceivingSaveFile runs the save-start
      // handler and then the save-end handler.
      if (e.changeStatus == TransferStatusId.ReceivingStart)
      {
        ReceiveMailStartHandler(sender, e);
      }

      if (e.changeStatus == TransferStatusId.ReceivingSaveFile)
      {
        ReceiveMailSaveFileStartHandler(sender, e);
      }

      if (e.changeStatus == TransferStatusId.ReceivingErrorPass || e.changeStatus == TransferStatusId.ReceivingError)
      {
        ReceiveMailErrorHandler(sender, e);
      }

      if (e.changeStatus == TransferStatusId.ReceivingSaveFile)
      {
        ReceiveMailSaveFileEndHandler(sender, e);
      }

      if (e.changeStatus == TransferStatusId.ReceivingEnd)
      {
        ReceiveMailEndHandler(sender, e);
      }
    }

    /// <summary>
    /// メール受信開始ハンドル
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private void ReceiveMailStartHandler(object sender, EventArgs eventArgs)
    {
      // Each relay uses a blocking Invoke, so the transfer thread waits until the UI thread has
      // handled the status.
      this.Invoke(new Action<EventArgs>(this.ReceiveMailStart), eventArgs);
    }

    /// <summary>
    /// メール受信開始ハンドル(マルチスレッドSAFE)
    /// </summary>
    private void ReceiveMailStart(EventArgs eventArgs)
    {

    }

    /// <summary>
    /// メールファイルの保存開始ハンドル
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private void ReceiveMailSaveFileStartHandler(object sender, EventArgs eventArgs)
    {
      this.Invoke(new Action<EventArgs>(this.ReceiveMailSaveFileStart), eventArgs);
    }

    /// <summary>
    /// メールファイルの保存開始ハンドル(マルチスレッドSAFE)
    /// </summary>
    private void ReceiveMailSaveFileStart(EventArgs eventArgs)
    {
      // Before each mailed file is saved, the backup helper of the mail FileUpload is given the
      // current author and time.
      string author = _relationsResponse?.AuthorId ?? string.Empty;
      DateTime now = DateTime.Now;
      transferExec.FileUploadObject.BackupHelper.UpdateAuthorAndStartTimeForMail(author, now);
    }

    /// <summary>
    /// メールファイルの保存完了ハンドル
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private void ReceiveMailSaveFileEndHandler(object sender, EventArgs eventArgs)
    {
      // Relays the save-end status to the UI thread.
      this.Invoke(new Action<EventArgs>(this.ReceiveMailSaveFileEnd), eventArgs);
    }

    /// <summary>
    /// メールファイルの保存完了ハンドル(マルチスレッドSAFE)
    /// </summary>
    /// <param name="eventArgs"></param>
    private void ReceiveMailSaveFileEnd(EventArgs eventArgs)
    {
      // 処理なし
    }

    /// <summary>
    /// メール受信完了ハンドル
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private void ReceiveMailEndHandler(object sender, EventArgs eventArgs)
    {
      this.Invoke(new Action<EventArgs>(this.ReceiveMailEnd), eventArgs);
    }

    /// <summary>
    /// メール受信完了ハンドル(マルチスレッドSAFE)
    /// </summary>
    private void ReceiveMailEnd(EventArgs eventArgs)
    {
      // When a receive ends, the cloud upload is started, which sends any received files.
      this.RequestFileUploadToCloudStart();
    }

    /// <summary>
    /// メール受信エラーハンドル
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    private void ReceiveMailErrorHandler(object sender, EventArgs eventArgs)
    {
      // Relays both receive error statuses to the UI thread.
      this.Invoke(new Action<EventArgs>(this.ReceiveMailError), eventArgs);
    }

    /// <summary>
    /// メール受信エラー
    /// </summary>
    /// <param name="eventArgs"></param>
    private void ReceiveMailError(EventArgs eventArgs)
    {
      // Only status events carry the error details; any other argument type is ignored.
      ChangeStatusbarSettingEventArgs args = eventArgs as ChangeStatusbarSettingEventArgs;
      if (args == null)
      {
        return;
      }

      // 3774873604：リストファイルが見つかりません
      // このエラーはモーダルを出さない
      if (args.extendstatus == 0xE1000004)
      {
        return;
      }

      // The transfer library's dialog text is shown in the auto-closing popup; empty text shows
      // nothing.
      string message = args.changeDialogMessage;
      this.ShowAutoCloseErrorPopupMessage(message);
    }

    /// <summary>
    /// エラーを表示する
    /// </summary>
    /// <param name="message">表示する文字列</param>
    /// <param name="interval">自動で閉じるまでの時間(ミリ秒)</param>
    private void ShowAutoCloseErrorPopupMessage(string message, int? interval = null)
    {
      // The popup is modeless and owned by this form; DoEvents lets it paint at once, and a null
      // interval keeps the dialog's own close time.
      if (!string.IsNullOrWhiteSpace(message))
      {
        PopupMessageDialog dialog = new PopupMessageDialog();
        dialog.SetMessageText(message);
        dialog.Owner = this;
        dialog.StartPosition = FormStartPosition.CenterScreen;
        if (interval.HasValue)
        {
          dialog.SetCloseTimerInterval(interval.Value);
        }

        dialog.Show();
        System.Windows.Forms.Application.DoEvents();
      }
    }

    /// <summary>
    /// ウインドウメニューが開くときの処理
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void PopupMenuStrip_Opened(object sender, EventArgs e)
    {
      // Each time the menu opens, the mail items, the auto-receive check mark and the Upload item
      // are refreshed from the current state.
      this.ShowHideMailMenus();
      this.EnableAutoEmailReceiptToolStripMenu();
      this.EnableManualEmailReceiptToolStripMenu();
      this.InitAutoEmailReceiptToolStripMenuChecked();
      this.EnableUploadToCloudToolStripMenu();
    }

    /// <summary>
    /// メールメニューの表示状態を変更する
    /// </summary>
    private void ShowHideMailMenus()
    {
      // Authors get no mail items or their separators; any other user type shows them.
      if (_userType == CloudUserType.Author)
      {
        this.toolStripSeparatorForMail.Visible = false;
        this.autoEmailReceiptToolStripMenuItem.Visible = false;
        this.manualEmailReceiptToolStripMenuItem.Visible = false;
        this.toolStripSeparatorForMail2.Visible = false;

        return;
      }

      this.toolStripSeparatorForMail.Visible = true;
      this.autoEmailReceiptToolStripMenuItem.Visible = true;
      this.manualEmailReceiptToolStripMenuItem.Visible = true;
      this.toolStripSeparatorForMail2.Visible = true;
    }

    /// <summary>
    /// クラウドへのデータ送信メニューを有効にする
    /// </summary>
    private void EnableUploadToCloudToolStripMenu()
    {
      // Upload is only offered while someone is logged in.
      this.uploadToCloudToolStripMenuItem.Enabled = this._loginInfo != null;
    }

    /// <summary>
    /// ログインユーザー名を表示する
    /// </summary>
    private string ShowUserNameMenu()
    {
      string userName = string.Empty;
      try
      {
        CloudCommunication communicator = CloudCommunication.GetInstance();
        // The user name comes from the cloud; on failure it stays empty, and the finally block
        // still sets the menu text, ending in " : ".
        var myUser = communicator.ApiCallWrapper(() => communicator.UsersApi.GetMyUser());

        userName = myUser.UserName;
        Log.Output(Log.LogType.AccessLog, nameof(HideForm), nameof(ShowUserNameMenu), "ログインユーザー名：" + myUser.UserName);
      }
      catch (Exception e)
      {
        Log.Output(Log.LogType.Error, nameof(ShowUserNameMenu), "Error", "ログインユーザー名が取得できませんでした", e);
      }
      finally
      {
        this.loginToolStripMenuItem.Text = Glossary.GetString(3035) + " : " + userName;   //ログイン
      }

      return userName;
    }

    /// <summary>
    /// TypistIDを取得する
    /// </summary>
    private decimal? GetTypistID(string loginUserName)
    {
      MethodBase thisMethod = MethodBase.GetCurrentMethod();
      decimal? typistID = null;
      try
      {
        CloudCommunication communicator = CloudCommunication.GetInstance();
        GetTypistsResponse response =
          communicator.ApiCallWrapper(() => communicator.AccountsApi.GetTypists());
        // The first typist whose name exactly matches the login user name wins; no match or an
        // error leaves the ID null.
        foreach (var typist in response.Typists)
        {
          if (typist.Name == loginUserName)
          {
            typistID = typist.Id;
            break;
          }
        }

        Log.Output(Log.LogType.AccessLog, thisMethod, $"Typist Name：{loginUserName} = TypistID : {typistID}");
      }
      catch (Exception e)
      {
        Log.Output(Log.LogType.Error, thisMethod, "TypistIDが取得できませんでした", e);
      }

      return typistID;
    }

    /// <summary>
    /// 音声デバイス認させるかどうか確認するダイアログを表示する。
    /// </summary>
    private void ShowAddDeviceDialog()
    {
      // Modal and owned by this form; the using block disposes it after it closes.
      using (var detectedDialog = new DeviceDetectedDialog())
      {
        detectedDialog.Owner = this;
        detectedDialog.ShowDialog();
      }
    }

    protected override void WndProc(ref Message m)
    {
      // The DPM monitor sees every window message before default handling; until Process creates
      // it, messages go straight to the base.
      if (this._dpmDeviceMonitor != null)
      {
        List<ConnectedDeviceDPM> connectedDeviceInfo;
        this._dpmDeviceMonitor.DeviceMessageProc(ref m, out connectedDeviceInfo);
      }
      base.WndProc(ref m);
    }

    #endregion #メール

    #region [IUpdateStep]

    /// <summary>
    /// ファームウェアアップデート前処理
    /// </summary>
    /// <param name="model">アップデートモデル</param>
    /// <param name="device">アップデート対象デバイス</param>
    /// <param name="firmInfo">ファームウェア情報</param>
    /// <returns>True : 処理成功、False : 処理失敗</returns>
    public bool OnPreFirmwareUpdate(UpdateManagerModel model, FirmUpDevice device, FirmwareInformation firmInfo)
    {
      // Called from the update code; Invoke runs the prompt on the UI thread and returns the
      // user's answer.
      return (bool)this.Invoke(new Func<UpdateManagerModel, FirmUpDevice, FirmwareInformation, bool>(this.PreFirmwareUpdate), model, device, firmInfo);
    }

    /// <summary>
    /// なぜかintermediateで定義したOnPreFirmwareUpdaeがメインスレッドで実行されない
    /// 今回はパッチ対応なので強引に制御
    /// </summary>
    /// <param name="model"></param>
    /// <param name="device"></param>
    /// <param name="firmInfo"></param>
    /// <returns></returns>
    private bool PreFirmwareUpdate(UpdateManagerModel model, FirmUpDevice device, FirmwareInformation firmInfo)
    {
      // Marshals to the UI thread again if needed, so the dialog is always created there.
      if (this.InvokeRequired)
      {
        return (bool)this.Invoke(new Func<UpdateManagerModel, FirmUpDevice, FirmwareInformation, bool>(this.PreFirmwareUpdate), model, device, firmInfo);
      }

      MethodBase thisMethod = MethodBase.GetCurrentMethod();
      Log.Output(Log.LogType.Info, thisMethod, "開始");

      CustomNotificationDialog notification = null;

      try
      {
        // アップデート確認ダイアログを表示
        string message = string.Format(Glossary.GetString(3365), firmInfo.PackageName, firmInfo.ModuleVersionString);
        // The prompt shows the package name and version with Yes, No and detail buttons; only Yes
        // lets the update go ahead.
        notification = new CustomNotificationDialog(message, SystemIcons.Information, CustomNotificationDialog.ButtonStyle.YesNoDetail);
        notification.SetDescription(CommonData.DefaultLanguage, firmInfo.DescriptonPath, model.SheetFilePath);
        notification.Owner = this;

        // 最前面で表示したいので、ShowDialogへ飛ぶ前にTopMostの状態を変更する
        notification.TopMost = true;
        // TopMost is on while showing so the prompt appears above other windows, and is switched
        // off once shown so it does not stay on top.
        notification.Shown += (s, e) =>
        {
          notification.TopMost = false;
          notification.BringToFront();
        };

        this.NotificationSound();
        return notification.ShowDialog() == DialogResult.Yes;
      }
      finally
      {
        notification?.Dispose();
        Log.Output(Log.LogType.Info, thisMethod, "終了");
      }
    }

    /// <summary>
    /// ファームウェアアップデート終了通知を実施する
    /// </summary>
    /// <param name="device">ファームウェアのアップデートを行ったデバイス情報</param>
    /// <param name="success">ファームウェア更新の成否</param>
    public void OnNotifyEndFirmwareUpdate(FirmUpDevice device, bool success)
    {
      // Invoke blocks the update code until the result dialog, if any, is closed.
      this.Invoke(new Action<FirmUpDevice, bool>(this.NotifyEndFirmwareUpdate), device, success);
    }

    /// <summary>
    /// OnNotifyEndFirmwareUpdateがメインスレッドで実行されない対策
    /// </summary>
    /// <param name="device">ファームウェアのアップデートを行ったデバイス情報</param>
    /// <param name="success">ファームウェア更新の成否</param>
    private void NotifyEndFirmwareUpdate(FirmUpDevice device, bool success)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<FirmUpDevice, bool>(this.NotifyEndFirmwareUpdate), device, success);
        return;
      }

      MethodBase thisMethod = MethodBase.GetCurrentMethod();

      Log.Output(Log.LogType.Info, thisMethod, "開始");

      CustomNotificationDialog notification = null;

      try
      {
        if (success)
        {
          // A success dialog appears only for the copy update method; other successful methods
          // show nothing, while any failure shows an error dialog.
          if (device.FirmwareUpdateMethod == FirmUpDevice.UpdateMethod.Copy)
          {
            // OptionMangerからの情報を使用する場合、Glossaryが切り替わってしまうので注意
            string message = Glossary.GetString(3366);
            notification = new CustomNotificationDialog(message, SystemIcons.Information, CustomNotificationDialog.ButtonStyle.OK);
            notification.Owner = this;

            // 最前面で表示したいので、ShowDialogへ飛ぶ前にTopMostの状態を変更する
            notification.TopMost = true;
            notification.Shown += (s, e) =>
            {
              notification.TopMost = false;
              notification.BringToFront();
            };

            notification.ShowDialog();
          }
        }
        else
        {
          string message = Glossary.GetString(3367);
          notification = new CustomNotificationDialog(message, SystemIcons.Error, CustomNotificationDialog.ButtonStyle.OK);
          notification.Owner = this;

          // 最前面で表示したいので、ShowDialogへ飛ぶ前にTopMostの状態を変更する
          notification.TopMost = true;
          notification.Shown += (s, e) =>
          {
            notification.TopMost = false;
            notification.BringToFront();
          };

          notification.ShowDialog();
        }
      }
      finally
      {
        // Dispose runs on every path, including the success path where no dialog was created.
        notification?.Dispose();

        Log.Output(Log.LogType.Info, thisMethod, "終了");
      }
    }
    #endregion [IUpdateStep]
  }
}
