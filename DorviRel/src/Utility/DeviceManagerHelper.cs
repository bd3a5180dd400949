using CloudApi.Model;
using CloudCommLib.Model;
using DSS;
using DSS.CFAWrapperLib;
using DSS.CommonGUILib;
using DSS.DeviceOperation;
using DSS.FileOperationLib;
using DSS.GUIControlLib;
using DSS.GUIResourceLib;
using DSS.UpdateManagerLibrary;
using DSS.WorkflowLib;
using Newtonsoft.Json;
using DorviRel.Utility.UpdateManager;
using OlyAudComLib;
using OptionManagement;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using File = System.IO.File;
using Directory = System.IO.Directory;
using System.Text;
using static DorviRel.Utility.UpdateManager.FirmwareInformation;

namespace DorviRel.Utility
{
    /// <summary>
    /// デバイスマネージャーヘルパー
    /// </summary>
    public partial class DeviceManagerHelper
    {
        /// <summary>
        /// 親フォーム
        /// </summary>
        private HideForm _parentForm;

        /// <summary>
        /// アップデートマネージャー
        /// </summary>
        private UpdateManagerModel _updateManager;

        /// <summary>
        /// デバイスが接続された通知のリスト
        /// </summary>
        private List<ConnectedDevice> _connectDevices = new List<ConnectedDevice>();

        /// <summary>
        /// デバイス処理中か？
        /// </summary>
        private bool _isDeviceProcessing;

        #region 独自考案フォルダ名

        /// <summary>
        /// 機器の個別フォルダ名A
        /// </summary>
        private const string DEVICE_FOLDER_NAMEA = "DSS_FLDA";

        /// <summary>
        /// 機器の個別フォルダ名B
        /// </summary>
        private const string DEVICE_FOLDER_NAMEB = "DSS_FLDB";

        /// <summary>
        /// 機器の個別フォルダ名C
        /// </summary>
        private const string DEVICE_FOLDER_NAMEC = "DSS_FLDC";

        /// <summary>
        /// 機器の個別フォルダ名D
        /// </summary>
        private const string DEVICE_FOLDER_NAMED = "DSS_FLDD";

        /// <summary>
        /// 機器の個別フォルダ名E
        /// </summary>
        private const string DEVICE_FOLDER_NAMEE = "DSS_FLDE";

        /// <summary>
        /// 機器の個別フォルダ名F
        /// </summary>
        private const string DEVICE_FOLDER_NAMEF = "DSS_FLDF";

        /// <summary>
        /// 機器の個別フォルダ名G
        /// </summary>
        private const string DEVICE_FOLDER_NAMEG = "DSS_FLDG";

        /// <summary>
        /// フォルダ名テーブル
        /// </summary>
        private readonly DEVICE_FOLDER_NAMES[] DEVICE_FOLDER_NAME_TABLE = new DEVICE_FOLDER_NAMES[]
            {
            new DEVICE_FOLDER_NAMES(DeviceVoiceFolderNo.FOLDER_1, DEVICE_FOLDER_NAMEA, FolderType.FOLDER1),
            new DEVICE_FOLDER_NAMES(DeviceVoiceFolderNo.FOLDER_2, DEVICE_FOLDER_NAMEB, FolderType.FOLDER2),
            new DEVICE_FOLDER_NAMES(DeviceVoiceFolderNo.FOLDER_3, DEVICE_FOLDER_NAMEC, FolderType.FOLDER3),
            new DEVICE_FOLDER_NAMES(DeviceVoiceFolderNo.FOLDER_4, DEVICE_FOLDER_NAMED, FolderType.FOLDER4),
            new DEVICE_FOLDER_NAMES(DeviceVoiceFolderNo.FOLDER_5, DEVICE_FOLDER_NAMEE, FolderType.FOLDER5),
            new DEVICE_FOLDER_NAMES(DeviceVoiceFolderNo.FOLDER_6, DEVICE_FOLDER_NAMEF, FolderType.FOLDER6),
            new DEVICE_FOLDER_NAMES(DeviceVoiceFolderNo.FOLDER_7, DEVICE_FOLDER_NAMEG, FolderType.FOLDER7)
            };
        #endregion 独自考案フォルダ名

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="form">通知先フォーム</param>
        public DeviceManagerHelper(HideForm form)
        {
            // The form is kept so that dialogs can be marshalled onto the UI thread with Invoke,
            // and so that upload, sign-out and firmware notifications can be handed back to it.
            _parentForm = form;
            // One update manager is created and initialized for each helper and shared by every
            // UpdateFirmware call. Each call reads its IsDownloading and IsExecuting state before
            // it starts any firmware work.
            _updateManager = new UpdateManagerModel();
            _updateManager.Initialize();
        }

        /// <summary>
        /// ログイン情報を取得または設定する
        /// </summary>
        public LoginInfo LoginInfo { get; set; }

        /// <summary>
        /// 関連情報を取得または設定する
        /// </summary>
        public GetRelationsResponse RelationsResponse { get; set; }

        /// <summary>
        /// ユーザ種別を取得または設定する
        /// </summary>
        public CloudUserType UserType { get; set; }

        /// <summary>
        /// ファームウェアのダウンロードが完了したかどうか
        /// </summary>
        private bool _isFirmDownloaded;

        /// <summary>
        /// ファームウェアのアップデートを確認したかどうか
        /// </summary>
        private bool _isConfirmUpdate;

        /// <summary>
        /// ファームウェアのアップデートが完了したかどうか
        /// </summary>
        private bool _isUpdateEnded;

        /// <summary>
        /// ドライブの取得結果
        /// </summary>
        private enum ResultDirectryFind
        {
            /// <summary>
            /// 成功：見つかった
            /// </summary>
            SuccessFound = 0x00000000,

            /// <summary>
            /// エラー：無効
            /// </summary>
            ErrorInvalid = 0x00000001,

            /// <summary>
            /// エラー：見つからない
            /// </summary>
            ErrorNotfound = 0x00000002,

            /// <summary>
            /// エラー：キャンセル
            /// </summary>
            ErrorCanceled = 0x00000003,

            /// <summary>
            /// エラー：認証エラー
            /// </summary>
            ErrorCertification = 0x00000004,
        }

        /// <summary>
        /// デバイス接続通知
        /// </summary>
        /// <param name="e">デバイス情報</param>
        public void DeviceConnectionNotify(DeviceController.DeviceConnectEventArgs e)
        {
            // Connect events are filtered (user signed in, model supported for the current user
            // type), queued, and a worker is started on the thread pool. Remove events drop the
            // first queued entry whose targetDevice compares equal with == to the removed device.
            // Events of any other kind fall through both branches and do nothing.
            var currentMethod = MethodBase.GetCurrentMethod();

            // イベント判定
            if (e.connectEvent == DeviceController.DeviceConnectEvent.Connect)
            {
                // 接続
                Logger.Output(Logger.LogType.Info, currentMethod, "Device Connect");

                // ログインしていなければ処理をしない
                if (LoginInfo == null)
                {
                    // The event is dropped, not deferred, so a device connected before sign-in is
                    // not queued by this path unless another Connect event arrives after LoginInfo
                    // is set.
                    Logger.Output(Logger.LogType.Info, currentMethod, "Not process because before login");
                    return;
                }

                // サポート対象か判定
                if (!IsSupportDevice(e.targetDevice, UserType))
                {
                    // Unsupported devices never enter the queue. IsSupportDevice depends on
                    // UserType, so a supported foot switch is rejected here for any user who is
                    // not a Typist.
                    Logger.Output(Logger.LogType.Info, currentMethod, "Not support device");
                    return;
                }

                // 接続されたデバイスの通知情報を格納する
                lock (_connectDevices)
                {
                    // Only the event arguments are stored. The worker selects entries whose
                    // IsProcessed is false. Nothing checks for an existing entry for the same
                    // device, so repeated Connect events add separate entries.
                    _connectDevices.Add(new ConnectedDevice { DeviceEventArgs = e });
                }

                // 処理中でなければデバイス処理開始
                Task.Run(() => DeviceProcess());
            }
            else if (e.connectEvent == DeviceController.DeviceConnectEvent.Remove)
            {
                // 切断
                Logger.Output(Logger.LogType.Info, currentMethod, "Device Disconnect");

                // 切断されたデバイスを探す
                if (_connectDevices.Count > 0)
                {
                    // A linear scan finds the index of the removed device. The index i is declared
                    // outside the loop so that RemoveAt can use it after the break.
                    var isDeviceExist = false;
                    var i = 0;
                    for (; i < _connectDevices.Count; i++)
                    {
                        if (_connectDevices[i].DeviceEventArgs.targetDevice == e.targetDevice)
                        {
                            isDeviceExist = true;
                            break;
                        }
                    }

                    // Only the first matching entry is removed, even if the same device was queued
                    // more than once. A device that was never queued, for example one rejected as
                    // unsupported, leaves the list unchanged.
                    if (isDeviceExist)
                    {
                        // 切断されたデバイスを削除する
                        lock (_connectDevices)
                        {
                            // Removing the entry also drops any UploadTargetFilePathList the
                            // worker recorded on it. The worker only rescans the list, so an entry
                            // it is already handling keeps being processed through its own
                            // reference.
                            _connectDevices.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// デバイス接続情報をクリアする
        /// </summary>
        public void ClearConnectList()
        {
            // Empties the queue under the same lock the worker uses for its scan. An entry the
            // worker has already picked is still processed to the end of its iteration, because
            // the worker holds its own reference to it.
            lock (_connectDevices)
            {
                _connectDevices.Clear();
            }
        }

        /// <summary>
        /// デバイスを確認する
        /// </summary>
        /// <param name="device">デバイス</param>
        public bool IsSupportDevice(Device device, CloudUserType userType)
        {
            // The checks run in a fixed order. A recorder flag rejects the device, listed
            // foot-switch models are accepted only for Typist users, listed recorder models are
            // accepted for any user type, and anything else is rejected. For example, a supported
            // foot switch with UserType Author returns false here, while IsNativeSupportDevice
            // returns true for the same device.
            var currentMethod = MethodBase.GetCurrentMethod();

            // 対応機種判定
            device.GetModelName(out string modelName);
            Logger.Output(Logger.LogType.Info, currentMethod, "Device Name = " + modelName);

            // RecMic対応は行わないため、判別する
            if (device.DeviceDetailType.HasFlag(MinozaDeviceDetailType.Recorder))
            {
                // HasFlag tests whether the Recorder bits are set, so any detail type that
                // includes them is rejected, even when other bits are set as well.
                Logger.Output(Logger.LogType.Info, currentMethod, "RecMic device is not support");
                return false;
            }

            // RS2の判定
            if (IsSupportFS(device))
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "FootSwitch device is support");
                // This is the only check whose result depends on the user type. The foot-switch
                // result is returned directly, so a foot switch is never tested against the
                // recorder list.
                return userType == CloudUserType.Typist;
            }

            // DVRの判定
            if (IsSupportDVR(device))
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "DVR device is support");
                // Listed recorder models are accepted for every user type. The later author-ID
                // check decides what each user may do with them.
                return true;
            }

            Logger.Output(Logger.LogType.Info, currentMethod, "Not support device");
            return false;
        }

        /// <summary>
        /// Nativeでサポートされているデバイスかの判定
        /// </summary>
        /// <param name="device">デバイス</param>
        public static bool IsNativeSupportDevice(Device device)
        {
            // Runs the same sequence as IsSupportDevice without the user-type condition, so every
            // supported foot switch returns true. Being static, it needs no helper instance or
            // sign-in state.
            var currentMethod = MethodBase.GetCurrentMethod();

            // 対応機種判定
            device.GetModelName(out string modelName);
            Logger.Output(Logger.LogType.Info, currentMethod, "Device Name = " + modelName);

            // RecMic対応は行わないため、判別する
            if (device.DeviceDetailType.HasFlag(MinozaDeviceDetailType.Recorder))
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "RecMic device is not support");
                return false;
            }

            // RS2の判定
            if (IsSupportFS(device))
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "FootSwitch device is support");
                return true;
            }

            // DVRの判定
            if (IsSupportDVR(device))
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "DVR device is support");
                return true;
            }

            Logger.Output(Logger.LogType.Info, currentMethod, "Not support device");
            return false;
        }

        /// <summary>
        /// サポートしているDVRか？
        /// </summary>
        /// <param name="device">デバイス</param>
        /// <returns>判定結果</returns>
        public static bool IsSupportDVR(Device device)
        {
            // The reported model name must match an entry in this fixed list exactly.
            // Enumerable.Contains on a string array uses ordinal, case-sensitive equality, so a
            // name that differs in hyphenation, spacing or case does not match.
            var supportJapanDVRList = new string[]
                                                { "DS-2600"
                                                , "DS-2700"
                                                , "DS-3400"
                                                , "DS-3500"
                                                , "DS-5000"
                                                , "DS5000ID"
                                                , "DS-5500"
                                                , "DS-7000"
                                                , "DS-9000"
                                                , "DS-9100"
                                                , "DS-9500"
                                                , "DS-9600"
                                                };

            // The result code of GetModelName is not examined. If modelName comes back null or
            // empty, the lookup simply finds no match and the method returns false.
            device.GetModelName(out string modelName);
            return supportJapanDVRList.Contains(modelName);
        }

        /// <summary>
        /// サポートしているFSか？
        /// </summary>
        /// <param name="device">デバイス</param>
        /// <returns>判定結果</returns>
        public static bool IsSupportFS(Device device)
        {
            // Three gates must all pass. The device must report USB mode 5 foot-switch support,
            // its detail type must be exactly FSMode5 or FS (compared with !=, so no other bits
            // may be set), and its model name must be in this list.
            var supportJapanFSList = new string[]
                                    { "RS31"                // DS-9600として扱う
                                    , "FootSwitch RS Series"
                                    , "RS27H"
                                    , "RS28H"
                                    , "RS31H"
                                    , "RS27N"
                                    , "RS28N"
                                    , "RS31N"
                                    };

            // Mode 5かの判定
            if (!device.IsSupportUSBMode5FS())
                return false;

            // Device Detailの判定
            if (device.DeviceDetailType != MinozaDeviceDetailType.FSMode5
                && device.DeviceDetailType != MinozaDeviceDetailType.FS)
                return false;

            // モデル名で判定
            device.GetModelName(out string modelName);
            // The name comparison is exact and case-sensitive, like the recorder list.
            if (supportJapanFSList.Contains(modelName))
                return true;

            return false;
        }

        /// <summary>
        /// 詳細設定モードをサポートするか
        /// </summary>
        /// <param name="device">接続デバイスインスタンス</param>
        /// <returns>サポート有無</returns>
        public bool IsSupportAdvancedSetting(Device device)
        {
            // サポートモデル
            string[] supportModelList =
                    { "DS-3400"
                    , "DS-3500"
                    , "DS-5000"
                    , "DS5000ID"
                    , "DS-5500"
                    , "DS-7000"
                    , "DS-9000"
                    , "DS-9100"
                    , "DS-9500"
                    , "DS-9600"
                    };
            // Uses the same exact-match lookup as IsSupportDVR over a shorter list. The two
            // leading entries of the DVR list are absent here, so those recorders skip the
            // work-type, folder-encryption and author-profile updates and keep default dictation
            // handling.
            device.GetModelName(out string modelName);

            // The result gates UpdateDevice, UpdateDictationFormat and CheckAllDictationDownload.
            return supportModelList.Contains(modelName);
        }

        /// <summary>
        /// Email設定のサポート確認
        /// </summary>
        /// <param name="device">接続デバイスインスタンス</param>
        /// <returns>サポート有無</returns>
        public bool IsSupportEmailSetting(Device device)
        {
            // サポートモデル
            string[] supportModelList =
                    { "DS-9500"
                    };
            // Only a single model name qualifies. CheckEmailUploaded returns false for every other
            // device before it reads any profile or e-mail data.
            device.GetModelName(out string modelName);

            return supportModelList.Contains(modelName);
        }

        /// <summary>
        /// デバイスの処理
        /// </summary>
        private void DeviceProcess()
        {
            // The worker loop repeatedly picks the first queued entry not yet processed and
            // handles it. It stops when none remain, when a firmware update has been applied, or
            // when a forced sign-out is requested. Every path that loops again sets IsProcessed
            // first, otherwise the next scan would return the same entry forever.
            var currentMethod = MethodBase.GetCurrentMethod();

            // 処理中は実行しない
            if (_isDeviceProcessing)
            {
                // A call made while the loop is running returns at once. The running loop still
                // picks up entries added meanwhile, because it rescans the whole list on each
                // iteration.
                return;
            }

            try
            {
                // The flag is set inside try so that the finally block clears it on every exit,
                // including break and exceptions.
                _isDeviceProcessing = true;
                Logger.Output(Logger.LogType.Info, currentMethod, "デバイス処理開始");

                // The loop ends only through one of the break statements or an exception. There is
                // no iteration limit.
                while (true)
                {
                    // 処理するデバイスを探す
                    ConnectedDevice processDevice = null;
                    // Only the scan is locked. The chosen entry is used outside the lock, so a
                    // concurrent Remove or ClearConnectList can take it off the list while it is
                    // being handled.
                    lock (_connectDevices)
                    {
                        // リスト終端までに未処理はない
                        foreach (var device in _connectDevices)
                        {
                            // The first unprocessed entry in list order wins, so devices are
                            // handled in the order their Connect events were queued.
                            if (!device.IsProcessed)
                            {
                                processDevice = device;
                                break;
                            }
                        }
                    }

                    // なければ終了
                    if (processDevice == null)
                        break;

                    // BackUpのフォルダ暗号化用の処理ができる機種か相違して制御する
                    if (processDevice.DeviceEventArgs.targetDevice.DeviceDetailType != MinozaDeviceDetailType.ChargingSlot)
                    {
                        // Only charging-slot devices go further. Anything else is marked processed
                        // and skipped, so it gets no clock sync, firmware check, author check,
                        // upload or settings write.
                        processDevice.IsProcessed = true;
                        continue;
                    }

                    // 日時合わせ
                    // ※本当は日時同期のコスト削減をしたいが、タイミングとしてClient起動時の接続機器を考慮すると
                    //   Client起動時からの接続機器OFF→ONでなければ日時の同期はしない、などの処理になってしまう
                    //   それでは逆に同期不足になってしまうので、実際に接続検知されたタイミングで同期する
                    _parentForm.Invoke(new Action<Device>(SynchronizeDateTime), processDevice.DeviceEventArgs.targetDevice);

                    // ファームウエアアップデート
                    if (UpdateFirmware(processDevice.DeviceEventArgs.targetDevice))
                    {
                        // A true result means an update was started and confirmed and has ended.
                        // The loop stops without marking this entry, so it and any later entries
                        // stay unprocessed until a new Connect event starts the worker again.
                        Logger.Output(Logger.LogType.Info, currentMethod, "ファームウェアを実施のため、デバイス処理を終了");
                        break;
                    }

                    // AuthorIDのチェック
                    if (!CheckAuthorID(processDevice.DeviceEventArgs.targetDevice
                                                , UserType
                                                , RelationsResponse.AuthorIdList
                                                , RelationsResponse.AuthorId
                                                , out bool isForceBreak
                                                , out bool isSettingUpdate
                                                , out bool isForceUpdateDevice
                                                , out bool isForceEditJobData))
                    {
                        // 強制終了時はログアウトさせる
                        if (isForceBreak)
                        {
                            // isForceBreak ends the loop and asks the form to sign out and back
                            // in. This entry is not marked, and processing resumes only when a new
                            // Connect event starts the worker.
                            Logger.Output(Logger.LogType.Info, currentMethod, "再ログイン要求");
                            _parentForm.RequestSignOutAndSignIn();
                            break;
                        }

                        // AuthorIDが合わない場合には、処理を終了する
                        processDevice.IsProcessed = true;
                        // Devices rejected because the author ID could not be read, is not in the
                        // user's list, or the user declined to change it are marked and skipped.
                        // Nothing is uploaded from them and no settings are written.
                        continue;
                    }

                    // アップロード対象のファイルを列挙する
                    var uploadFiles = GetUploadTargetFiles(processDevice.DeviceEventArgs.targetDevice);
                    // The list is also empty when CheckEmailUploaded finds an active e-mail
                    // profile, when VPN root resolution fails, or when enumeration throws. In
                    // every such case the settings update and the completion calls below still
                    // run.
                    if (uploadFiles.Count == 0)
                    {
                        // アップロード対象ファイルがない場合でもAuthorIDの書き換えをする
                        processDevice.IsProcessed = true;
                    }
                    else
                    {
                        // Folder properties are read before UpdateDevice may rewrite folder
                        // encryption further down. The backup info therefore reflects the folders
                        // as they were when the files were listed. A failed read yields null,
                        // which is passed on as is.
                        var folderPropertyList = GetFolderPropertyList(processDevice.DeviceEventArgs.targetDevice);

                        #region バックアップ情報ファイルの作成

                        // バックアップ日時を現在に設定
                        var backupDate = DateTime.Now;

                        // The backup helper is built from the signed-in user's AuthorId and the
                        // timestamp taken just above. It is handed to the form together with the
                        // file list and the device.
                        var backupHelper = new BackupFolderHelper(RelationsResponse.AuthorId,
                                                              backupDate,
                                                              BackupFolderHelper.TargetType.Device,
                                                              BackupFolderHelper.DeviceType.OM_DVR);

                        // The device's folder properties and the instance folder-name table are
                        // combined into the cipher info, which is written as the Backup hold type
                        // before the upload request is issued.
                        var criptInfo = new CriptionInfo(folderPropertyList, DEVICE_FOLDER_NAME_TABLE);
                        backupHelper.WriteCriptInfo(BackupFolderHelper.HoldType.Backup, criptInfo);

                        #endregion バックアップ情報ファイルの作成

                        // IsProcessed is set before the upload request, so the scan treats the
                        // entry as finished even though the form performs the upload.
                        processDevice.IsProcessed = true;
                        // The file list is kept on the entry so that it stays available alongside
                        // the device event for as long as the entry is in the queue.
                        processDevice.UploadTargetFilePathList = uploadFiles;

                        // アップロード処理を開始する
                        _parentForm.RequestFileUploadFromDevice(uploadFiles, backupHelper, processDevice.DeviceEventArgs.targetDevice, isForceEditJobData);
                    }

                    // フォーマット設定値の変更
                    if (isSettingUpdate)
                    {
                        // デバイス設定の更新
                        UpdateDevice(processDevice.DeviceEventArgs.targetDevice, RelationsResponse, isForceUpdateDevice);
                    }

                    // デバイスからのアップロードを完了させる
                    _parentForm.CompletedFileUploadFromDevice();

                    // 一時ファイルからクラウドへのアップロードを開始させる
                    _parentForm.RequestFileUploadToCloudStart();
                }
            }
            catch (Exception e)
            {
                // The exception is logged and rethrown. The loop runs inside Task.Run and that
                // task is discarded by DeviceConnectionNotify, so the rethrown exception ends up
                // on the faulted task. The finally block still clears the busy flag.
                Logger.Output(Logger.LogType.Error, currentMethod, "デバイス処理でエラー", e);
                throw;
            }
            finally
            {
                // This runs on every exit, so the next Connect event can always start a new loop
                // afterwards.
                Logger.Output(Logger.LogType.Info, currentMethod, "デバイス処理終了");

                // 処理終了
                _isDeviceProcessing = false;
            }
        }

        #region 受け取りファイル作成

        /// <summary>
        /// 日時を合わせる
        /// </summary>
        /// <param name="device">デバイス</param>
        private void SynchronizeDateTime(Device device)
        {
            // This method reaches the device through Invoke, so it runs on the UI thread. It reads
            // the time once and keeps the device only if it is a desktop or charging-slot type and
            // both it and its storage device can be locked. It then writes that time to the
            // storage device and shows it in a modal popup. For other device types the list stays
            // empty, no date is written and no popup appears.
            DeviceTypeKind paramDeviceTypeKind = default(DeviceTypeKind);
            var currentMethod = MethodBase.GetCurrentMethod();

            // 現在時刻の取得
            DateTime current = DateTime.Now;

            // The list holds at most one entry, the device itself, although the code below is
            // written to loop over it.
            List<Device> subDevice = new List<Device>();

            // クリティカルセクションによるアクセス権の獲得
            using (AutoCriticalSection getCs = new AutoCriticalSection(device))
            {
                // If the device lock cannot be taken, the method returns without writing a date,
                // showing the popup or logging the end message.
                if (getCs.IsEnable() == false)
                {
                    return;
                }

                // The kind returned here is the only thing that decides whether the clock is set.
                device.GetType(out paramDeviceTypeKind);
                if (paramDeviceTypeKind == DeviceTypeKind.DESKTOP || paramDeviceTypeKind == DeviceTypeKind.CHARGING_SLOT)
                {
                    // The storage-device lock only probes availability here. It is released at the
                    // end of this using block and taken again just before SetDate.
                    using (AutoCriticalSection getCsStorag = new AutoCriticalSection(device.storageDev))
                    {
                        if (getCsStorag.IsEnable() == true)
                        {
                            subDevice.Add(device);
                        }
                    }
                }
            }

            if (subDevice == null)
            {
                Logger.Output(Logger.LogType.Warn, currentMethod, "処理対象デバイスがない。リターン");
                return;
            }

            // 引数のデバイス以下の接続デバイスを一応敷けば経由で操作
            for (var index = 0; index < subDevice.Count; ++index)
            {
                // クリティカルセクションによるアクセス権の獲得
                using (AutoCriticalSection getCs = new AutoCriticalSection(subDevice[index].storageDev))
                {
                    if (getCs.IsEnable() == true)
                    {
                        // Every entry receives the timestamp captured at the start, so the popup
                        // shows exactly the value that was written. If this second lock attempt
                        // fails, the date is skipped silently.
                        subDevice[index].storageDev.SetDate(current);
                    }
                }
            }

            // The popup depends only on the list count, not on whether SetDate succeeded.
            // ShowDialog blocks the UI thread, and because DeviceProcess reached this method
            // through Invoke, the worker also waits until the user closes the popup.
            if (subDevice.Count >= 1)
            {
                using (var strForm = new PopupDialog())
                {
                    strForm.Owner = _parentForm;
                    // The plain ToString call formats the time with the current culture's date and
                    // time format. The size 14.25f and the flag true are passed to SetText as
                    // given.
                    strForm.SetText(current.ToString(), 14.25f, true);
                    strForm.StartPosition = FormStartPosition.CenterScreen;
                    strForm.ShowDialog();
                }
            }

            // This is reached in both cases, whether or not a popup was shown.
            Logger.Output(Logger.LogType.Info, currentMethod, "メソッド終了");
        }

        #endregion 受け取りファイル作成

        #region AuthorID

        /// <summary>
        /// AuthorIDのチェック
        /// </summary>
        /// <param name="device">デバイスインスタンス</param>
        /// <param name="userType">ユーザ種別</param>
        /// <param name="authorList">ユーザの取扱いAuthor一覧</param>
        /// <param name="loginUserID">ログインユーザID</param>
        /// <returns>チェック結果</returns>
        private bool CheckAuthorID(Device device, CloudUserType userType, List<string> authorList, string loginUserID, out bool isForceBreak, out bool isSettingUpdate, out bool isForceUpdateDevice, out bool isForceEditJobData)
        {
            // Decides whether a device may be processed and which follow-up steps apply, returning
            // four flags through out parameters. A default ID is accepted, with a settings update
            // only for Author users. A non-Author user is accepted only if the ID is in
            // authorList. An Author whose ID matches is accepted with a settings update. An Author
            // whose ID differs is asked: OK accepts and forces a device rewrite and job-data
            // editing, Cancel rejects.
            var currentMethod = MethodBase.GetCurrentMethod();
            // Every output starts false, so each early return leaves all four flags in a defined
            // state.
            isForceBreak = false;
            isSettingUpdate = false;
            isForceUpdateDevice = false;
            isForceEditJobData = false;
            // The author ID is read here and again in UpdateAuthorID, so a change made in between
            // is seen by the later call.
            var result = device.GetAuthorID(out string authorID);
            if (result != ResultCode.SUCCESS)
            {
                Logger.Output(Logger.LogType.Error, currentMethod, "AuthorIDが取得できない(" + result + ")");
                // A device whose author ID cannot be read is rejected with every flag false, and
                // DeviceProcess marks it and moves on.
                return false;
            }

            // AuthorIDがデフォルト値ならばOK
            if (IsDefaultAuthorID(device, authorID))
            {
                // A default ID is one equal to the model name with its hyphens removed. For
                // example, a model reported as "AB-100" with author ID "AB100" counts as default.
                Logger.Output(Logger.LogType.Info, currentMethod, "デフォルトのAuthorIDが設定されている");
                if(userType == CloudUserType.Author)
                {
                    Logger.Output(Logger.LogType.Info, currentMethod, "デフォルトのAuthorIDが設定されているが、ログインユーザがAuthorのため、デバイスの設定を行う");
                    // Only Author users get a default ID replaced later. Typist and None users
                    // still upload from the device but leave its settings unchanged.
                    isSettingUpdate = true;
                }
                return true;
            }

            // Typist and None users share this branch. Only membership in authorList matters, and
            // the lambda compares strings exactly and case-sensitively.
            if (userType != CloudUserType.Author)
            {
                // ユーザ取扱いAuthor一覧に含まれてなければNG
                if (!authorList.Any(e => e == authorID))
                {
                    // A device managed by another author is rejected for this user without any
                    // upload.
                    Logger.Output(Logger.LogType.Warn, currentMethod, "管理外のデバイスが接続された");

                    // メッセージを表示する
                    _parentForm.Invoke(new Action(() =>
                    {
                        // Invoke runs the message box on the UI thread and blocks the worker until
                        // the user dismisses it.
                        MessageBox.Show(Glossary.GetString(3047), Glossary.GetString(3000), MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation);
                    }));

                    // The device is rejected, and DeviceProcess marks it as processed.
                    return false;
                }

                Logger.Output(Logger.LogType.Info, currentMethod, "Typist/Noneが管理下にあるデバイスを接続している");
                // The device is accepted without isSettingUpdate, so an upload by a Typist or None
                // user does not rewrite the device's author ID or settings.
                return true;
            }
            else
            {
                // ユーザIDと一致しないデバイスの場合
                if (loginUserID != authorID)
                {
                    // This branch is reached only by Author users whose ID is neither the device's
                    // default nor equal to the device's current ID.
                    Logger.Output(Logger.LogType.Warn, currentMethod, "ログインユーザとAuthorIDが一致しないデバイスが接続された");

                    // 「デバイスのAuthorIDを{0}（ログインユーザのAuthorID）に修正しますか？」
                    string strMessage = string.Format(Glossary.GetString(3350), loginUserID);
                    // Invoke returns the dialog result as an object, which is cast back to
                    // DialogResult. The worker waits for the user's answer.
                    var dialogResult = (DialogResult)_parentForm.Invoke(new Func<DialogResult>(() =>
                    {
                        return MessageBox.Show(strMessage, Glossary.GetString(3000), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation);
                    }));

                    // Only OK accepts. Closing the box any other way counts as Cancel.
                    if (dialogResult == DialogResult.OK)
                    {
                        Logger.Output(Logger.LogType.Info, currentMethod, "AuthorIDの更新を選択、アップロード、デバイスの設定を行う、加えてEditJobDataを強制表示する");
                        // All three flags are set: run the settings update, overwrite the author
                        // ID in UpdateAuthorID even though it is not the default, and force the
                        // job-data editor for this upload.
                        isSettingUpdate = true;
                        isForceUpdateDevice = true;
                        isForceEditJobData = true;
                        return true;
                    }
                    else
                    {
                        Logger.Output(Logger.LogType.Info, currentMethod, "AuthorIDの更新をしないを選択、アップロード、デバイスの設定は行わない");
                        // Cancel rejects the device entirely, so there is no upload and no
                        // settings write.
                        return false;
                    }

                }

                Logger.Output(Logger.LogType.Info, currentMethod, "正規のUserとデバイスと確認できた");
                // A matching ID still triggers UpdateDevice, so work types, folder encryption and
                // author-profile priority follow the cloud. UpdateAuthorID then finds nothing to
                // rewrite.
                isSettingUpdate = true;
                return true;
            }
        }

        /// <summary>
        /// 工場出荷時AuthorIDか
        /// </summary>
        /// <param name="device">デバイスインスタンス</param>
        /// <param name="authorID">確認対象デバイスのAuthorID</param>
        /// <returns>判定結果</returns>
        private bool IsDefaultAuthorID(Device device, string authorID)
        {
            // Compares the given author ID with the device's own model name.
            var currentMethod = MethodBase.GetCurrentMethod();

            // If the model name cannot be read, the ID is treated as not default, which callers
            // handle like a user-assigned ID.
            var result = device.GetModelName(out string modelName);
            if (result != ResultCode.SUCCESS)
            {
                Logger.Output(Logger.LogType.Error, currentMethod, "モデル名が取得できない(" + result + ")");
                return false;
            }

            // ハイフンは消しておく（DS-9000からハイフンが含まれているため）
            modelName = modelName.Replace("-", "");

            // The comparison is exact and case-sensitive after every hyphen is stripped. For
            // example, the model "AB-12-3" becomes "AB123".
            return (modelName == authorID);
        }

        #endregion AuthorID

        #region デバイス設定の更新

        /// <summary>
        /// デバイス側設定の更新を行う
        /// </summary>
        /// <param name="device">デバイス</param>
        /// <param name="configInfo">デバイス設定</param>
        /// <returns></returns>
        private bool UpdateDevice(Device device, GetRelationsResponse configInfo, bool isForceUpdateDevice)
        {
            // Applies cloud settings in a fixed order. The author ID is handled for all models,
            // then, only for models with advanced settings, work types, folder encryption and
            // author-profile priority. Each step reads the device first and writes only on a
            // difference, and a failure is logged inside the helper without stopping the later
            // steps. Both return paths give true.
            var currentMethod = MethodBase.GetCurrentMethod();

            // 通常設定
            UpdateAuthorID(device, configInfo.AuthorId, isForceUpdateDevice);

            // 詳細設定の一部をサポートしない機種は早期リターン
            if (!IsSupportAdvancedSetting(device))
            {
                // Models without advanced settings receive only the author-ID step.
                Logger.Output(Logger.LogType.Info, currentMethod, "拡張設定をサポートしない");
                return true;
            }

            // 詳細設定
            // Work Type 情報
            var workTypeList = GetDeviceWorkTypeList(device);
            // A null list, caused by a lock or read failure, skips the work-type update entirely
            // rather than writing a list built only from the cloud.
            if (workTypeList != null && !IsSameWorkTypeList(workTypeList, configInfo.WorkTypeList, configInfo.ActiveWorktype))
            {
                // Prompt.Value requires Prompt to hold a value whenever the work types differ.
                UpdateWorkType(device, workTypeList, configInfo.WorkTypeList, configInfo.ActiveWorktype, configInfo.Prompt.Value);
            }

            // Folder設定
            var folderPropertyList = GetFolderPropertyList(device);
            if (folderPropertyList != null)
            {
                // The encryption values are read from the RelationsResponse property, not from the
                // configInfo argument. In DeviceProcess both are the same object. A null
                // IsEncrypted is treated as not encrypted.
                if (!IsSameFoldersEncryption(folderPropertyList, RelationsResponse.IsEncrypted ?? false, RelationsResponse.EncryptionPassword))
                {
                    UpdateFoldersEncryption(device, folderPropertyList, RelationsResponse.IsEncrypted ?? false, RelationsResponse.EncryptionPassword);
                }
            }

            // AuthorProfileList
            UpdateAuthorPriorityLevel(device, configInfo.AuthorId);
            // Failures in the steps above are not reflected in this return value.
            return true;
        }

        /// <summary>
        /// AuthorIDを更新する
        /// </summary>
        /// <param name="device">デバイス</param>
        /// <param name="loginAuthorID">ログインユーザのAuthorID</param>
        /// <param name="isForceUpdateDevice">強制書き換え実施</param>
        /// <returns></returns>
        private bool UpdateAuthorID(Device device, string loginAuthorID, bool isForceUpdateDevice)
        {
            // Writes loginAuthorID to the device only when the current ID differs and is either
            // the factory default or isForceUpdateDevice is set. For example, an ID equal to the
            // model name is rewritten, while another author's ID with force false is left
            // unchanged and true is returned.
            var currentMethod = MethodBase.GetCurrentMethod();

            var result = device.GetAuthorID(out string authorID);

            if (result != ResultCode.SUCCESS)
            {
                Logger.Output(Logger.LogType.Error, currentMethod, "AuthorIDが取得できない(" + result + ")");
                // If the ID cannot be read, nothing is written and false is returned.
                return false;
            }

            // 取得したAuthorIDがログインユーザのAuthorIDと一致していればOK
            if (loginAuthorID == authorID)
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "ログインユーザのAuthorIDとデバイスのAuthorIDが一致するのでAuthorIDの書き換えは不要");
                // Equal IDs need no write, which is the usual case after CheckAuthorID has
                // accepted an Author whose ID matches.
                return true;
            }

            // 取得したAuthorIDがデフォルトのAuthorIDでなければAuthorID書き換えを行わない
            if (!IsDefaultAuthorID(device, authorID))
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "デバイスのAuthorIDがデフォルトのAuthorIDでない");
                // The force flag comes from the OK answer in CheckAuthorID and is the only way a
                // non-default ID gets replaced.
                if (isForceUpdateDevice)
                {
                    Logger.Output(Logger.LogType.Info, currentMethod, "AuthorIDの強制書き換えを行う");
                }
                else
                {
                    Logger.Output(Logger.LogType.Info, currentMethod, "強制書き換えしないのでAuthorIDの書き換えは不要");
                    // Returns true because leaving another author's ID in place is the expected
                    // result when no force is requested.
                    return true;
                }
            }

            // クリティカルセクションに入る
            using (AutoCriticalSection cs = new AutoCriticalSection(device, DeviceObjectKind.DESKTOP_OBJECT))
            {
                // A lock failure is reported as the device-removed code. The goto jumps past the
                // write to the shared error log and return, and leaving the using block disposes
                // the lock.
                if (!cs.IsEnable())
                {
                    result = ResultCode.EXCEPT_DEVICE_WAS_REMOVED_EXT;
                    goto _Exit;
                }

                // AuthorIDを書き換える
                result = device.SetAuthorID(loginAuthorID);
                // Makes one immediate retry. The second result is final and no further attempts
                // are made.
                if (result != ResultCode.SUCCESS)
                {
                    Logger.Output(Logger.LogType.Warn, currentMethod, "AuthorIDの設定に失敗したので再チャレンジ(" + result + ")");
                    // 失敗したら一度だけ再チャレンジする
                    result = device.SetAuthorID(loginAuthorID);
                }
            }
        // The label is reached both by falling through and by the goto, so both paths log the
        // failure the same way.
        _Exit:
            if (result != ResultCode.SUCCESS)
            {
                Logger.Output(Logger.LogType.Error, currentMethod, "AuthorIDの設定に失敗(" + result + ")");
            }

            // True only when the first write or the retry succeeded.
            return (result == ResultCode.SUCCESS);
        }

        #endregion デバイス設定の更新

        #region デバイス情報のダウンロードが可能か

        /// <summary>
        /// Dictationのフォーマットを変更する
        /// </summary>
        /// <param name="device">デバイス</param>
        /// <param name="format">変更するフォーマット</param>
        /// <returns></returns>
        private bool UpdateDictationFormat(Device device, string format)
        {
            // フォーマットを変換する
            var formatDictionary = new Dictionary<string, RecMode>()
            { { "DS2(SP)", RecMode.DS2_SP },
                { "DS2(QP)", RecMode.DS2_QP },
                { "DSS", RecMode.DS2_QP },
                { "PCM", RecMode.PCM_16bit },
                { "MP3", RecMode.MP3_64kbps }
            };

            // Maps a format name to a recording mode, then on advanced-setting models changes
            // dictation protection from NO_RECPROCESSING to PROTECTED_FILE, and finally writes the
            // basic recording format if it differs. An unknown key falls back to the "DS2(QP)"
            // entry, so the lookup below cannot throw. Note that "DSS" maps to the same mode as
            // "DS2(QP)".
            if (!formatDictionary.ContainsKey(format))
            {
                // ありえないけど。。
                format = "DS2(QP)";
            }

            // The dictionary maps the name to a device mode. For example, "PCM" gives PCM_16bit.
            var convertFormat = formatDictionary[format];

            // 詳細設定未対応機種判定
            if (IsSupportAdvancedSetting(device))
            {
                // Recording Settingsの変更（DictationのWindows Media Playerの再生を可能にするために）
                // DictationSettingタブのUI上のRecProcessing設定
                var dictationSetting = GetDeviceDictationInformation(device);
                // A failed dictation read aborts before the recording format is touched.
                if (dictationSetting == null)
                {
                    return false;
                }

                // Windows Media Playerの再生を可能にする
                if (dictationSetting.dssModeSetting == DSSMode.NO_RECPROCESSING)
                {
                    // Only NO_RECPROCESSING is changed. Any other protection mode already set on
                    // the device is kept.
                    dictationSetting.dssModeSetting = DSSMode.PROTECTED_FILE;

                    // DictationSettingを更新する
                    if (!SetDeviceDictationInformation(device, dictationSetting))
                    {
                        // If this write fails, the method stops before the recording format is
                        // checked.
                        return false;
                    }
                }
            }

            // BasicSettingタブの

            // BasicRecordingSettingを取得する
            var basicRecording = GetDeviceRecordingInformation(device);
            // A null result comes from a lock failure, a missing odiDev chain or a failed read,
            // and ends the method with false.
            if (basicRecording == null)
            {
                return false;
            }

            // The format is written only when it differs, so an unchanged setting causes no device
            // write.
            if (basicRecording.recordingFormatSetting != convertFormat)
            {
                basicRecording.recordingFormatSetting = convertFormat;

                if (!SetDeviceRecordingInformation(device, basicRecording))
                {
                    return false;
                }
            }

            // Writes already made stay on the device even if a later step returned false.
            return true;
        }

        #endregion デバイス情報のダウンロードが可能か

        #region Dictation

        /// <summary>
        /// デバイスからDictation情報を取得する
        /// </summary>
        /// <param name="targetDevice">ターゲットとなるデバイス</param>
        /// <returns>取得情報</returns>
        private DictationSetting GetDeviceDictationInformation(Device targetDevice)
        {
            // Returns null when the lock fails or any link in the
            // storageDev.odiDev.systemInfo.system3Info chain is null. These links are checked from
            // the outside in, so each one is known to be non-null before the next is read.
            var currentMethod = MethodBase.GetCurrentMethod();

            // クリティカルセクションによるアクセス権の獲得
            using (AutoCriticalSection cs = new AutoCriticalSection(targetDevice, DeviceObjectKind.DESKTOP_OBJECT))
            {
                // このアプリケーションから使用権を取得出来ない場合は終了
                if (cs.IsEnable() == false)
                {
                    return null;
                }

                // 引数無効
                if (targetDevice.storageDev.odiDev == null)
                {
                    return null;
                }
                if (targetDevice.storageDev.odiDev.systemInfo == null)
                {
                    return null;
                }
                if (targetDevice.storageDev.odiDev.systemInfo.system3Info == null)
                {
                    return null;
                }

                // The read itself runs while the lock taken above is still held.
                Log.Output(Log.LogType.Info, currentMethod, "Adnubustrative Settings - Dictation情報をデバイスから取得する");
                if (targetDevice.storageDev.odiDev.systemInfo.system3Info.GetDictationSetting(out DictationSetting recSetting) != ResultCode.SUCCESS)
                {
                    Log.Output(Log.LogType.Error, currentMethod, "Adnubustrative Settings - Dictation情報の取得に失敗");
                }
                // The value is returned even after a failed read, which was only logged, and
                // callers test only for null.
                return recSetting;
            }
        }

        /// <summary>
        /// デバイスにDictation設定（Dictation data protection）情報を設定する
        /// </summary>
        /// <param name="targetDevice">ターゲットのデバイス</param>
        /// <param name="dicSetting">設定値</param>
        /// <returns>成否</returns>
        private bool SetDeviceDictationInformation(Device targetDevice, DictationSetting dicSetting)
        {
            // The write counterpart of the getter, using the same lock. A lock failure maps to the
            // device-removed code, and UpdateOption.NO_BACKUP is passed to the device write.
            var currentMethod = MethodBase.GetCurrentMethod();

            Log.Output(Log.LogType.Info, currentMethod, "Dictation Settings - Dictation情報をデバイスに設定する");
            // The code starts as SUCCESS and is overwritten either by the lock failure or by the
            // device call, so it reflects the last step attempted.
            var resultCode = ResultCode.SUCCESS;

            // クリティカルセクションによるアクセス権の獲得
            using (AutoCriticalSection cs = new AutoCriticalSection(targetDevice, DeviceObjectKind.DESKTOP_OBJECT))
            {
                // このアプリケーションから使用権を取得出来ない場合は終了
                if (cs.IsEnable() == false)
                {
                    // The goto leaves the using block, which disposes the lock before the log
                    // check at _Exit.
                    resultCode = ResultCode.EXCEPT_DEVICE_WAS_REMOVED_EXT;
                    goto _Exit;
                }

                // The device call's result decides the boolean return value directly.
                resultCode = targetDevice.storageDev.odiDev.systemInfo.system3Info.SetDictationSetting(dicSetting, UpdateOption.NO_BACKUP);
            }
        _Exit:
            if (resultCode != ResultCode.SUCCESS)
            {
                Log.Output(Log.LogType.Error, currentMethod, "Dictation Settings - Dictation情報の設定に失敗");
            }

            return (resultCode == ResultCode.SUCCESS);
        }

        #endregion Dictation

        #region Recording

        /// <summary>
        /// デバイスからRecording情報を取得する
        /// </summary>
        /// <param name="targetDevice">ターゲットとなるデバイス</param>
        /// <returns>取得情報</returns>
        private BasicRecordingSetting GetDeviceRecordingInformation(Device targetDevice)
        {
            // Unlike the dictation getter, a failed read returns null here, so
            // UpdateDictationFormat stops instead of writing back a setting it could not read.
            var currentMethod = MethodBase.GetCurrentMethod();

            // クリティカルセクションによるアクセス権の獲得
            using (AutoCriticalSection cs = new AutoCriticalSection(targetDevice, DeviceObjectKind.DESKTOP_OBJECT))
            {
                // このアプリケーションから使用権を取得出来ない場合は終了
                if (cs.IsEnable() == false)
                {
                    return null;
                }

                // 引数無効
                if (targetDevice.storageDev.odiDev == null)
                {
                    return null;
                }
                if (targetDevice.storageDev.odiDev.systemInfo == null)
                {
                    return null;
                }

                // This log call passes fixed class and method strings rather than currentMethod.
                Log.Output(Log.LogType.Info, "DeviceRecordingRetailUC"
                         , "GetDeviceInformation", "Common Settings - Recording情報をデバイスから取得する");
                if (targetDevice.storageDev.odiDev.systemInfo.system3Info.GetBasicRecordingSetting(out BasicRecordingSetting recSetting) != ResultCode.SUCCESS)
                {
                    Log.Output(Log.LogType.Error, "DeviceRecordingRetailUC"
                             , "GetDeviceInformation", "Common Settings - Recording情報の取得に失敗");
                    // Null tells UpdateDictationFormat to return false before anything is
                    // compared.
                    return null;
                }
                return recSetting;
            }
        }

        /// <summary>
        /// デバイスにBasicRecordingSettingを設定する
        /// </summary>
        /// <param name="targetDevice">ターゲットのデバイス</param>
        /// <param name="recSetting">設定値</param>
        /// <returns>成否</returns>
        private bool SetDeviceRecordingInformation(Device targetDevice, BasicRecordingSetting recSetting)
        {
            // Uses the same lock-then-write pattern as SetDeviceDictationInformation, passing
            // NO_BACKUP to the basic recording write.
            var currentMethod = MethodBase.GetCurrentMethod();

            Log.Output(Log.LogType.Info, currentMethod, "Basic Recording Settings - Basic Recording情報をデバイスに設定する");
            // The code stays SUCCESS only if the lock was taken and the device call succeeded.
            var resultCode = ResultCode.SUCCESS;

            // クリティカルセクションによるアクセス権の獲得
            using (AutoCriticalSection cs = new AutoCriticalSection(targetDevice, DeviceObjectKind.DESKTOP_OBJECT))
            {
                // このアプリケーションから使用権を取得出来ない場合は終了
                if (cs.IsEnable() == false)
                {
                    resultCode = ResultCode.EXCEPT_DEVICE_WAS_REMOVED_EXT;
                    goto _Exit;
                }

                resultCode = targetDevice.storageDev.odiDev.systemInfo.system3Info.SetBasicRecordingSetting(recSetting, UpdateOption.NO_BACKUP);
            }
        _Exit:
            if (resultCode != ResultCode.SUCCESS)
            {
                Log.Output(Log.LogType.Error, currentMethod, "Basic Recording Settings - Basic Recording情報の設定に失敗");
            }

            return (resultCode == ResultCode.SUCCESS);
        }

        #endregion Recording

        #region WorkTypeList

        /// <summary>
        /// WorkTypeList情報を比較する
        /// </summary>
        /// <param name="deviceWorkTypes">機器側情報</param>
        /// <param name="cloudWorkTypes">クラウド情報</param>
        /// <param name="activeWorktypeID">Active WorkTypeID</param>
        /// <returns>判定結果</returns>
        private bool IsSameWorkTypeList(WorkTypeList deviceWorkTypes, List<OptionItemList> cloudWorkTypes, string activeWorktypeID)
        {
            // Compares the device's work types with the cloud list and returns false at the first
            // difference: active index, entry count, then for each entry its name, barcode ON and
            // option items. The expected values mirror what UpdateWorkType writes, so a change to
            // one method needs the matching change in the other.
            var currentMethod = MethodBase.GetCurrentMethod();

            // クラウドに設定されているアクティブワークタイプが存在しない場合は先頭を使用する
            ushort cloudActiveWorkType = 0xFFFF;
            // The device stores the active work type as a position in the list, so the cloud ID is
            // turned into its index here.
            var cloudActiveIndex = -1;
            for (var i = 0; i < cloudWorkTypes.Count; i++)
            {
                if (cloudWorkTypes[i].WorkTypeId == activeWorktypeID)
                {
                    cloudActiveIndex = i;
                    break;
                }
            }

            // An empty or unknown active ID is expected on the device as 0xFFFF, the maximum
            // ushort value.
            if (cloudActiveIndex == -1)
            {
                if (string.IsNullOrWhiteSpace(activeWorktypeID))
                {
                    Logger.Output(Logger.LogType.Info, currentMethod, "CloudのactiveWorktypeが未設定");
                }
                else
                {
                    Logger.Output(Logger.LogType.Info, currentMethod, "CloudのactiveWorktypeがWorkTypeListに含まれていない");
                }
                cloudActiveWorkType = 0xFFFF;
            }
            else
            {
                // For example, an active ID matching the third cloud entry gives index 2.
                cloudActiveWorkType = (ushort)cloudActiveIndex;
            }

            // Active Worktype判定
            if (deviceWorkTypes.activeWorkTypeList != cloudActiveWorkType)
            {
                // A differing active index alone is enough to trigger UpdateWorkType.
                Logger.Output(Logger.LogType.Info, currentMethod, "activeWorkTypeListが異なる");
                return false;
            }

            // 数
            if (deviceWorkTypes.workTypeListEntry != cloudWorkTypes.Count)
            {
                // The counts are compared before both lists are indexed entry by entry.
                Logger.Output(Logger.LogType.Info, currentMethod, "エントリ数が異なる");
                return false;
            }

            // バーコード設定
            // OptionItemList
            for (var i = 0; i < cloudWorkTypes.Count; i++)
            {
                // WorkType名
                if (deviceWorkTypes.workTypeNameList[i] != cloudWorkTypes[i].WorkTypeId)
                {
                    // Names are compared exactly, including case.
                    Logger.Output(Logger.LogType.Info, currentMethod, "WorkType名が異なる");
                    return false;
                }

                // バーコード
                if (deviceWorkTypes.barcodeOptionList[i] != BarcodeOption.ON)
                {
                    // Every device entry must have barcode ON, because that is the only value
                    // UpdateWorkType writes.
                    Log.Output(Log.LogType.Info, currentMethod, "バーコード設定が異なる");
                    return false;
                }

                // オプションアイテム
                if (!IsSameOptionItems(deviceWorkTypes.optionItemDataList[i], cloudWorkTypes[i]._OptionItemList))
                {
                    // The option items of each entry are compared by IsSameOptionItems below.
                    Logger.Output(Logger.LogType.Info, currentMethod, "オプションアイテムが異なる");
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// OptionItemを比較する
        /// </summary>
        /// <param name="deviceOptionData">機器側</param>
        /// <param name="cloudOptionItems">クラウド側</param>
        /// <returns>判定結果</returns>
        private bool IsSameOptionItems(OptionItemData deviceOptionData, List<OptionItem> cloudOptionItems)
        {
            // Walks the cloud items by index and compares label, input flag, default value,
            // initial-value type and, for labelled items, barcode digits 1 and 20. It then
            // requires every remaining device label to be empty. For example, a cloud entry with
            // two items and text in the device's third label slot gives false.
            var currentMethod = MethodBase.GetCurrentMethod();

            // i is declared outside the first loop so that the second loop continues from the
            // first slot past the cloud items.
            var i = 0;
            for (i = 0; i < cloudOptionItems.Count; i++)
            {
                // ラベル
                if (deviceOptionData.labelList[i] != cloudOptionItems[i].Label)
                {
                    Logger.Output(Logger.LogType.Info, currentMethod, "ラベル名が異なる");
                    return false;
                }

                // Input is expected ON exactly when the cloud label is not blank, matching how
                // UpdateWorkType fills the slots.
                var inputFlag = string.IsNullOrWhiteSpace(cloudOptionItems[i].Label)? OnOffSetting.OFF : OnOffSetting.ON;
                if (deviceOptionData.inputList[i] != inputFlag)
                {
                    Logger.Output(Logger.LogType.Info, currentMethod, "Inputフラグが異なる");
                    return false;
                }

                if (deviceOptionData.defaultList[i] != cloudOptionItems[i].DefaultValue)
                {
                    Logger.Output(Logger.LogType.Info, currentMethod, "デフォルト値が異なる");
                    return false;
                }

                // The cloud value goes through the same conversion used for writing, so an unknown
                // cloud code is compared against RECENT.
                if (deviceOptionData.inputButtonDefaultList[i] != ConvertInitialValueTypeFromCloudToDevice(cloudOptionItems[i].InitialValueType))
                {
                    Logger.Output(Logger.LogType.Info, currentMethod, "ボタン入力初期表示値が異なる");
                    return false;
                }

                // The digit range is checked only for labelled items. Unlabelled slots are written
                // with 0 and 0 by UpdateWorkType but are not verified here.
                if (inputFlag == OnOffSetting.ON)
                {
                    if (deviceOptionData.barcordStartDigitsList[i] != 1)
                    {
                        Log.Output(Log.LogType.Info, currentMethod, "開始位置が異なる");
                        return false;
                    }

                    if (deviceOptionData.barcordStopDigitsList[i] != 20)
                    {
                        Log.Output(Log.LogType.Info, currentMethod, "終了位置が異なる");
                        return false;
                    }
                }
            }

            // ラベルの停止判定
            for (; i < deviceOptionData.labelList.Length; i++)
            {
                // A non-empty device label beyond the cloud count means the device holds extra
                // items, which counts as a difference.
                if (!string.IsNullOrEmpty(deviceOptionData.labelList[i]))
                {
                    Logger.Output(Logger.LogType.Info, currentMethod, "エントリ数が異なる");
                    return false;
                }
            }

            // Reached only when every compared slot matched and no extra device labels remain.
            return true;
        }

        /// <summary>
        /// WorkType情報を更新する
        /// </summary>
        /// <param name="device">デバイス</param>
        /// <param name="deviceWorkTypeList">機器のWorktype情報</param>
        /// <param name="cloudWorkTypes">クラウド情報</param>
        /// <param name="activeWorktypeID">Active WorkTypeID</param>
        /// <param name="isPrompt">プロンプト表示設定</param>
        /// <returns></returns>
        private bool UpdateWorkType(Device device, WorkTypeList deviceWorkTypeList, List<OptionItemList> cloudWorkTypes, string activeWorktypeID, bool isPrompt)
        {
            // The entry count is the smaller of the device maximum and the cloud count. For
            // example, a device maximum of 5 with 8 cloud work types writes only the first 5.
            var entry = (int)Math.Min(deviceWorkTypeList.maxWorkTypeList, cloudWorkTypes.Count);

            // クラウドに設定されているアクティブワークタイプが存在しない場合は先頭を使用する
            int activeIndex = -1;
            // Only the entries that will be written are searched, so an active ID beyond the
            // device maximum counts as not found.
            for (var i = 0; i < entry; i++)
            {
                if (cloudWorkTypes[i].WorkTypeId == activeWorktypeID)
                {
                    activeIndex = i;
                    break;
                }
            }

            ushort cloudActiveWorkType = 0xFFFF;
            // If the ID is not found and the cloud list has entries, the first entry (index 0)
            // becomes active. With an empty list the device gets 0xFFFF.
            if (activeIndex == -1)
            {
                cloudActiveWorkType = 0xFFFF;
                if (cloudWorkTypes.Count > 0)
                {
                    cloudActiveWorkType = 0;
                }
            }
            else
            {
                // The found index is written as is. For example, a match at position 3 makes the
                // fourth entry active.
                cloudActiveWorkType = (ushort)activeIndex;
            }

            // The work is done on the object returned by Clone, so fields not assigned below keep
            // the values Clone gave them.
            var workTypeList = (WorkTypeList)deviceWorkTypeList.Clone();

            // エントリサイズをデバイスの対応数で初期化（最大値になる）
            workTypeList.workTypeNameList = new string[entry];
            // The arrays are replaced with new ones of length entry, which drops any device
            // entries beyond the new count.
            workTypeList.barcodeOptionList = new BarcodeOption[entry];
            workTypeList.optionItemDataList = new OptionItemData[entry];
            workTypeList.workTypeListEntry = (ushort)entry;

            // やりのこしたらやらないのでは
            workTypeList.activeWorkTypeList = cloudActiveWorkType;
            // The prompt setting is written on every update but is not compared by
            // IsSameWorkTypeList, so a prompt change alone does not cause a write.
            workTypeList.promptSetting = isPrompt ? OnOffSetting.ON : OnOffSetting.OFF;

            // Work typeだけを設定する
            for (var i = 0; i < entry; i++)
            {
                // WorkType名
                workTypeList.workTypeNameList[i] = cloudWorkTypes[i].WorkTypeId;

                // バーコード
                workTypeList.barcodeOptionList[i] = BarcodeOption.ON;

                // オプションアイテム
                var optionItemData = new OptionItemData();

                // クラウドのアイテム。10（アイテム数）以上はない
                var cloudOptionItemList = cloudWorkTypes[i]._OptionItemList;
                // All ten slots are written. Missing or blank cloud items become empty, inactive
                // slots (OFF, RECENT, digits 0 and 0), which clears leftovers from an earlier
                // setting. The new OptionItemData must therefore provide at least ten slots in
                // each list.
                for (var optInd = 0; optInd < 10; optInd++)
                {
                    if (optInd >= cloudOptionItemList.Count
                        || string.IsNullOrWhiteSpace(cloudOptionItemList[optInd].Label))
                    {
                        // These cleared values are what IsSameOptionItems expects to find empty
                        // after the cloud items.
                        optionItemData.labelList[optInd] = string.Empty;
                        optionItemData.inputList[optInd] = OnOffSetting.OFF;
                        optionItemData.inputButtonDefaultList[optInd] = InputButtonDefault.RECENT;
                        optionItemData.barcordStartDigitsList[optInd] = 0;
                        optionItemData.barcordStopDigitsList[optInd] = 0;
                        optionItemData.defaultList[optInd] = string.Empty;
                    }
                    else
                    {
                        // A labelled item is written as active, with its converted initial-value
                        // type and the fixed digit range 1 to 20 that IsSameOptionItems checks.
                        optionItemData.labelList[optInd] = cloudOptionItemList[optInd].Label;
                        optionItemData.inputList[optInd] = OnOffSetting.ON;
                        optionItemData.inputButtonDefaultList[optInd] = ConvertInitialValueTypeFromCloudToDevice(cloudOptionItemList[optInd].InitialValueType);
                        optionItemData.barcordStartDigitsList[optInd] = 1;      // デフォルト
                        optionItemData.barcordStopDigitsList[optInd] = 20;      // デフォルト

                        // デフォルト値が"unset"なら空に置き換える
                        string defaultOption = cloudOptionItemList[optInd].DefaultValue;
                        // The default value is passed through StringCheck.CheckOptionValueString
                        // over its full length, and only resultCheckStr is stored. DefaultValue
                        // must not be null here, because its Length is read.
                        string resultDefault = StringCheck.CheckOptionValueString(defaultOption, 0, defaultOption.Length).resultCheckStr;
                        optionItemData.defaultList[optInd] = resultDefault;
                    }
                }

                // 結果を設定する
                workTypeList.optionItemDataList[i] = optionItemData;
            }

            // The write result is returned to UpdateDevice, which does not use it.
            return SetDeviceWorkTypeList(device, workTypeList);
        }

        /// <summary>
        /// クラウドのOption入力方式をDeviceの値に変換する
        /// </summary>
        /// <param name="cloudValue">クラウドのOption入力方式</param>
        /// <returns>変換値</returns>
        private InputButtonDefault ConvertInitialValueTypeFromCloudToDevice(decimal? cloudValue)
        {
            // A null value becomes 0, and the int cast truncates the decimal. For example, 2.7
            // becomes 2 and gives RECENT. The value 1 gives INITIAL, 2 gives RECENT, 3 gives FREE,
            // and any other value, including 0 and null, gives RECENT. The INITIAL assigned here
            // is always replaced by the switch.
            InputButtonDefault result = InputButtonDefault.INITIAL;
            switch ((int)(cloudValue ?? 0))
            {
                case 1:// Initial(初期表示 / Initial)
                    result = InputButtonDefault.INITIAL;

                    break;
                case 2:// Recent(最近の値 / Recent)
                    result = InputButtonDefault.RECENT;

                    break;
                case 3:// Free input(フリー入力 / Free input)
                    result = InputButtonDefault.FREE;

                    break;
                // The fallback is also what IsSameOptionItems compares against for unknown cloud
                // codes.
                default:
                    result = InputButtonDefault.RECENT;
                    break;
            }

            return result;
        }

        /// <summary>
        /// デバイスからWorkType情報を取得する
        /// </summary>
        /// <param name="targetDevice">ターゲットとなるデバイス</param>
        /// <returns>取得情報</returns>
        private WorkTypeList GetDeviceWorkTypeList(Device targetDevice)
        {
            // Performs the same guarded read as the other getters. A failed read is logged, and
            // workTypeList is returned as the device call left it. UpdateDevice skips the
            // work-type step only on null.
            var currentMethod = MethodBase.GetCurrentMethod();

            // クリティカルセクションによるアクセス権の獲得
            using (AutoCriticalSection cs = new AutoCriticalSection(targetDevice, DeviceObjectKind.DESKTOP_OBJECT))
            {
                // このアプリケーションから使用権を取得出来ない場合は終了
                if (cs.IsEnable() == false)
                {
                    return null;
                }

                // 引数無効
                if (targetDevice.storageDev.odiDev == null)
                {
                    return null;
                }
                if (targetDevice.storageDev.odiDev.systemInfo == null)
                {
                    return null;
                }
                if (targetDevice.storageDev.odiDev.systemInfo.system3Info == null)
                {
                    return null;
                }

                Logger.Output(Logger.LogType.Info, currentMethod, "WorktypeList情報をデバイスから取得する");
                WorkTypeList workTypeList = null;
                if (targetDevice.storageDev.odiDev.systemInfo.system3Info.GetWorkTypeList(out workTypeList) != ResultCode.SUCCESS)
                {
                    Logger.Output(Logger.LogType.Error, currentMethod, "WorktypeList情報の取得に失敗");
                }

                // The value is returned while the lock is still held, and the lock is released as
                // the using block exits.
                return workTypeList;
            }
        }

        /// <summary>
        /// デバイスにWorkTypeList情報を設定する
        /// </summary>
        /// <param name="targetDevice">ターゲットのデバイス</param>
        /// <param name="workTypeList">設定値</param>
        /// <returns>成否</returns>
        private bool SetDeviceWorkTypeList(Device targetDevice, WorkTypeList workTypeList)
        {
            // Writes the prepared list under the device lock with NO_BACKUP. A lock failure is
            // reported as the device-removed code.
            var currentMethod = MethodBase.GetCurrentMethod();

            Logger.Output(Logger.LogType.Info, currentMethod, "WorktypeList情報をデバイスに設定する");
            // The code stays SUCCESS only if the lock was taken and the device write succeeded.
            var resultCode = ResultCode.SUCCESS;

            // クリティカルセクションによるアクセス権の獲得
            using (AutoCriticalSection cs = new AutoCriticalSection(targetDevice, DeviceObjectKind.DESKTOP_OBJECT))
            {
                // このアプリケーションから使用権を取得出来ない場合は終了
                if (cs.IsEnable() == false)
                {
                    resultCode = ResultCode.EXCEPT_DEVICE_WAS_REMOVED_EXT;
                    goto _Exit;
                }

                resultCode = targetDevice.storageDev.odiDev.systemInfo.system3Info.SetWorkTypeList(workTypeList, UpdateOption.NO_BACKUP);
            }
        _Exit:
            if (resultCode != ResultCode.SUCCESS)
            {
                Logger.Output(Logger.LogType.Error, currentMethod, "WorktypeList情報の設定に失敗");
            }

            return (resultCode == ResultCode.SUCCESS);
        }

        #endregion WorkTypeList

        #region Folder

        /// <summary>
        /// 暗号化設定を比較する
        /// </summary>
        /// <param name="deviceFolderPropertyList">FolderProperty情報</param>
        /// <param name="isEncrypt">暗号化有無</param>
        /// <param name="password">パスワード</param>
        /// <returns>判定結果</returns>
        private bool IsSameFoldersEncryption(FolderPropertyList deviceFolderPropertyList, bool isEncrypt, string password)
        {
            // Checks only entries whose folderPropertyList flag is Enable and ignores disabled
            // folders. Each enabled folder must match the requested on/off state and, when it is
            // on, the same password and AES256. For example, isEncrypt false with any enabled
            // folder switched ON gives false.
            var currentMethod = MethodBase.GetCurrentMethod();

            for (var i = 0; i < deviceFolderPropertyList.numOfEntry; i++)
            {
                // Folderのみチェック
                if (deviceFolderPropertyList.folderPropertyList[i] == EnableSetting.Enable)
                {
                    // ON maps to true and every other value to false before the comparison with
                    // the cloud flag.
                    var currentFolderStatus = deviceFolderPropertyList.encryptionflgList[i] == OnOffSetting.ON;

                    if (currentFolderStatus != isEncrypt)
                    {
                        Logger.Output(Logger.LogType.Info, currentMethod, "暗号化有効/無効設定が異なる");
                        return false;
                    }

                    // The password and format are compared only for folders that are already
                    // encrypted.
                    if (currentFolderStatus)
                    {
                        // パスワードが一致しているか
                        if (deviceFolderPropertyList.encryptionPasswardList[i] != password)
                        {
                            // The password comparison is exact and case-sensitive.
                            Logger.Output(Logger.LogType.Info, currentMethod, "パスワードが異なる");
                            return false;
                        }

                        // 暗号化強度が一致しているか
                        if (deviceFolderPropertyList.encryptionFormatList[i] != EncryptionFormat.AES256)
                        {
                            // AES256 is the only strength UpdateFoldersEncryption writes, so any
                            // other value counts as a difference.
                            Logger.Output(Logger.LogType.Info, currentMethod, "暗号化強度が異なる");
                            return false;
                        }
                    }
                }
            }
            // True also when numOfEntry is 0 or no folder is enabled.
            return true;
        }

        /// <summary>
        /// 暗号化設定を更新する
        /// </summary>
        /// <param name="device">デバイス</param>
        /// <param name="deviceFolderPropertyList">機器の設定</param>
        /// <param name="isEncrypt">暗号化する/しない</param>
        /// <param name="password">クラウド上のパスワード</param>
        /// <returns></returns>
        private bool UpdateFoldersEncryption(Device device, FolderPropertyList deviceFolderPropertyList, bool isEncrypt, string password)
        {
            // Unlike the comparison, this rewrites every entry up to numOfEntry, disabled folders
            // included. "On" means the cloud password with AES256, "off" means an empty password
            // and NONE.
            var folderPropertyList = (FolderPropertyList)deviceFolderPropertyList.Clone();

            // 全Folderの暗号化設定を更新する
            for (var i = 0; i < folderPropertyList.numOfEntry; i++)
            {
                if (isEncrypt)
                {
                    // 有効化
                    folderPropertyList.encryptionflgList[i] = OnOffSetting.ON;
                    // The cloud password is copied to each entry unchanged.
                    folderPropertyList.encryptionPasswardList[i] = password;
                    folderPropertyList.encryptionFormatList[i] = EncryptionFormat.AES256;
                }
                else
                {
                    // 無効化
                    folderPropertyList.encryptionflgList[i] = OnOffSetting.OFF;
                    // Turning encryption off also clears the stored password and format, so a
                    // later comparison with "off" has nothing left to check.
                    folderPropertyList.encryptionPasswardList[i] = string.Empty;
                    folderPropertyList.encryptionFormatList[i] = EncryptionFormat.NONE;
                }
            }

            // Folder設定情報を更新する
            return SetFolderPropertyList(device, folderPropertyList);
        }

        /// <summary>
        /// デバイスからFolder情報を取得する
        /// </summary>
        /// <param name="targetDevice">ターゲットとなるデバイス</param>
        /// <returns>取得情報</returns>
        private FolderPropertyList GetFolderPropertyList(Device targetDevice)
        {
            // Called twice for each processed device: in DeviceProcess for the backup cipher info
            // and in UpdateDevice for encryption. It returns null on a lock failure or a missing
            // odiDev chain.
            var currentMethod = MethodBase.GetCurrentMethod();

            // クリティカルセクションによるアクセス権の獲得
            using (AutoCriticalSection cs = new AutoCriticalSection(targetDevice, DeviceObjectKind.DESKTOP_OBJECT))
            {
                // このアプリケーションから使用権を取得出来ない場合は終了
                if (cs.IsEnable() == false)
                {
                    return null;
                }

                // 引数無効
                if (targetDevice.storageDev.odiDev == null)
                {
                    return null;
                }
                if (targetDevice.storageDev.odiDev.systemInfo == null)
                {
                    return null;
                }
                if (targetDevice.storageDev.odiDev.systemInfo.system3Info == null)
                {
                    return null;
                }

                Logger.Output(Logger.LogType.Info, currentMethod, "Folder情報をデバイスから取得する");
                FolderPropertyList folderPropertyList;
                if (targetDevice.storageDev.odiDev.systemInfo.system3Info.GetFolderPropertyList(out folderPropertyList) != ResultCode.SUCCESS)
                {
                    Logger.Output(Logger.LogType.Error, currentMethod, "Folder情報の取得に失敗");
                }
                // The value is returned even after a failed read, which was only logged.
                return folderPropertyList;
            }
        }

        /// <summary>
        /// デバイスにFolder情報を設定する
        /// </summary>
        /// <param name="targetDevice">ターゲットのデバイス</param>
        /// <param name="folderPropertyList">設定値</param>
        /// <returns>成否</returns>
        private bool SetFolderPropertyList(Device targetDevice, FolderPropertyList folderPropertyList)
        {
            // Writes folder properties under the device lock with NO_BACKUP. A lock failure is
            // reported as the device-removed code.
            var currentMethod = MethodBase.GetCurrentMethod();
            Logger.Output(Logger.LogType.Info, currentMethod, "Folder情報をデバイスに設定する");

            // The code stays SUCCESS only if the lock was taken and the device write succeeded.
            var resultCode = ResultCode.SUCCESS;

            // クリティカルセクションによるアクセス権の獲得
            using (AutoCriticalSection cs = new AutoCriticalSection(targetDevice, DeviceObjectKind.DESKTOP_OBJECT))
            {
                // このアプリケーションから使用権を取得出来ない場合は終了
                if (cs.IsEnable() == false)
                {
                    resultCode = ResultCode.EXCEPT_DEVICE_WAS_REMOVED_EXT;
                    goto _Exit;
                }

                resultCode = targetDevice.storageDev.odiDev.systemInfo.system3Info.SetFolderPropertyList(folderPropertyList, UpdateOption.NO_BACKUP);
            }
        _Exit:
            if (resultCode != ResultCode.SUCCESS)
            {
                Logger.Output(Logger.LogType.Error, currentMethod, "Folder情報の設定に失敗");
            }

            return (resultCode == ResultCode.SUCCESS);
        }

        #endregion Folder

        #region Author Profile List

        /// <summary>
        /// AuthorProfileの優先度を更新する
        /// </summary>
        /// <param name="device">デバイス</param>
        /// <param name="loginAuthorID">ログインユーザのAuthorID</param>
        /// <returns></returns>
        private bool UpdateAuthorPriorityLevel(Device device, string loginAuthorID)
        {
            // Makes the signed-in author's profile active with priority level 7. If a profile is
            // already active, it only raises that profile's level when its ID matches
            // loginAuthorID case-insensitively. Otherwise it scans all profiles and sets level 7
            // and active on each match, so with several matches the last one ends up active. It
            // writes only when something changed.
            var currentMethod = MethodBase.GetCurrentMethod();

            var deviceAuthorProfileList = GetAuthorProfileList(device);
            if (deviceAuthorProfileList == null)
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "AuthorProfileList情報をデバイスから取得できない");
                // A failed read ends this step. Earlier steps in UpdateDevice have already been
                // written.
                return false;
            }

            // The code treats a profile count of 64250 as the device not supporting author
            // profiles, so nothing is written and true is returned.
            var authorProfileList = (AuthorProfileList)deviceAuthorProfileList.Clone();
            if (authorProfileList.numOfAuthorProfileList == 64250)
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "デバイスがAuthorProfileList情報非対応");
                return true;
            }

            var isUpdate = false;
            // The code treats 65535, the maximum ushort value, as meaning no profile is active.
            if (authorProfileList.activeAuthorProfileList != 65535)
            {
                // アクティブなAuthorProfileIDがある場合のAuthor設定
                if (string.Compare(authorProfileList.authorIDList[authorProfileList.activeAuthorProfileList], loginAuthorID, true) == 0
                    && authorProfileList.priorityLevelList[authorProfileList.activeAuthorProfileList] != 7)
                {
                    // 現状のアクティブなAuthorProfileを更新する
                    authorProfileList.priorityLevelList[authorProfileList.activeAuthorProfileList] = 7;
                    // When the active profile belongs to another author, or already has level 7,
                    // nothing changes.
                    isUpdate = true;
                }
            }
            else
            {
                // アクティブなAuthorProfileIDがないAuthor設定
                for (var i=0; i<authorProfileList.numOfAuthorProfileList; i++)
                {
                    // AuthorIDが一致するProfileを見つけ出す
                    if (string.Compare(authorProfileList.authorIDList[i], loginAuthorID, true) == 0)
                    {
                        // ProfileListを更新する
                        authorProfileList.priorityLevelList[i] = 7;
                        // A later match overwrites the active index set by an earlier one.
                        authorProfileList.activeAuthorProfileList = (ushort)i;
                        isUpdate = true;
                    }
                }
            }

            // 更新がなければ処理は終わり
            if (!isUpdate)
            {
                // With no change, the device is not written at all.
                return true;
            }

            // The whole cloned list is written back, not just the changed entry.
            return SetAuthorProfileList(device, authorProfileList);
        }

        /// <summary>
        /// デバイスからAuthorProfileList情報を取得する
        /// </summary>
        /// <param name="targetDevice">ターゲットとなるデバイス</param>
        /// <returns>取得情報</returns>
        private AuthorProfileList GetAuthorProfileList(Device targetDevice)
        {
            // Returns null on a lock failure or a missing odiDev chain. After a failed read it
            // returns whatever the out parameter holds.
            var currentMethod = MethodBase.GetCurrentMethod();

            // クリティカルセクションによるアクセス権の獲得
            using (AutoCriticalSection cs = new AutoCriticalSection(targetDevice, DeviceObjectKind.DESKTOP_OBJECT))
            {
                // このアプリケーションから使用権を取得出来ない場合は終了
                if (cs.IsEnable() == false)
                {
                    return null;
                }

                // 引数無効
                if (targetDevice.storageDev.odiDev == null)
                {
                    return null;
                }
                if (targetDevice.storageDev.odiDev.systemInfo == null)
                {
                    return null;
                }
                if (targetDevice.storageDev.odiDev.systemInfo.system3Info == null)
                {
                    return null;
                }

                Logger.Output(Logger.LogType.Info, currentMethod, "AuthorProfileList情報をデバイスから取得する");
                if (targetDevice.storageDev.odiDev.systemInfo.system3Info.GetAuthorProfileList(out AuthorProfileList authorProfileList) != ResultCode.SUCCESS)
                {
                    Logger.Output(Logger.LogType.Error, currentMethod, "AuthorProfileList情報の取得に失敗");
                }
                return authorProfileList;
            }
        }

        /// <summary>
        /// デバイスにAuthorProfileList情報を設定する
        /// </summary>
        /// <param name="targetDevice">ターゲットのデバイス</param>
        /// <param name="authorProfileList">設定値</param>
        /// <returns>成否</returns>
        private bool SetAuthorProfileList(Device targetDevice, AuthorProfileList authorProfileList)
        {
            // Writes the profile list under the device lock, passing NO_BACKUP and true to the
            // device call.
            MethodBase currentMethod = MethodBase.GetCurrentMethod();
            Logger.Output(Logger.LogType.Info, currentMethod, "AuthorProfileList情報をデバイスに設定する");

            // The code stays SUCCESS only if the lock was taken and the device write succeeded.
            ResultCode resultCode = ResultCode.SUCCESS;

            // クリティカルセクションによるアクセス権の獲得
            using (AutoCriticalSection cs = new AutoCriticalSection(targetDevice, DeviceObjectKind.DESKTOP_OBJECT))
            {
                // このアプリケーションから使用権を取得出来ない場合は終了
                if (cs.IsEnable() == false)
                {
                    resultCode = ResultCode.EXCEPT_DEVICE_WAS_REMOVED_EXT;
                    goto _Exit;
                }

                resultCode = targetDevice.storageDev.odiDev.systemInfo.system3Info.SetAuthorProfileList(authorProfileList, UpdateOption.NO_BACKUP, true);
            }
        _Exit:
            if (resultCode != ResultCode.SUCCESS)
            {
                Logger.Output(Logger.LogType.Error, currentMethod, "AuthorProfileList情報の設定に失敗");
            }

            return (resultCode == ResultCode.SUCCESS);
        }

        #endregion Author Profile List

        #region Basic Email setting

        /// <summary>
        /// デバイスから基本E-mail設定情報を取得する
        /// </summary>
        /// <param name="targetDevice">ターゲットとなるデバイス</param>
        /// <returns>取得情報</returns>
        private BasicEmail GetBasicEmailSetting(Device targetDevice)
        {
            // Follows the same guarded-read pattern as the other getters. It is used only by
            // CheckEmailUploaded.
            var currentMethod = MethodBase.GetCurrentMethod();

            // クリティカルセクションによるアクセス権の獲得
            using (AutoCriticalSection cs = new AutoCriticalSection(targetDevice, DeviceObjectKind.DESKTOP_OBJECT))
            {
                // このアプリケーションから使用権を取得出来ない場合は終了
                if (cs.IsEnable() == false)
                {
                    return null;
                }

                // 引数無効
                if (targetDevice.storageDev.odiDev == null)
                {
                    return null;
                }
                if (targetDevice.storageDev.odiDev.systemInfo == null)
                {
                    return null;
                }
                if (targetDevice.storageDev.odiDev.systemInfo.system3Info == null)
                {
                    return null;
                }

                Logger.Output(Logger.LogType.Info, currentMethod, "基本E-mail設定情報をデバイスから取得する");
                if (targetDevice.storageDev.odiDev.systemInfo.system3Info.GetBasicEmailSetting(out BasicEmail basicEmailSetting) != ResultCode.SUCCESS)
                {
                    Logger.Output(Logger.LogType.Error, currentMethod, "基本E-mail設定情報の取得に失敗");
                }
                return basicEmailSetting;
            }
        }

        /// <summary>
        /// E-mailのメールデータがデバイスのジョブに残っていないかを確認する
        /// </summary>
        /// <param name="device">デバイス情報</param>
        /// <returns>判定結果</returns>
        private bool CheckEmailUploaded(Device device)
        {
            // Returns true only when the model supports e-mail, both the profile list and the
            // e-mail setting can be read, an author profile is active, that profile has an e-mail
            // entry, and the entry has an active mail profile. A true result makes
            // GetUploadTargetFiles return an empty list, so nothing is uploaded from the device.
            var currentMethod = MethodBase.GetCurrentMethod();

            if (!IsSupportEmailSetting(device))
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "E-mailをサポートしていないデバイス");
                // False here lets the upload go ahead normally.
                return false;
            }

            // AuthorProfileList情報からアクティブなAuthorのProfileを取得する
            var authorProfileList = GetAuthorProfileList(device);
            if (authorProfileList == null)
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "AuthorProfileList情報をデバイスから取得できない");
                return false;
            }

            // BasicEmailSettingを取得する
            var basicEmailSetting = GetBasicEmailSetting(device);
            if (basicEmailSetting == null)
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "基本E-mail設定情報をデバイスから取得できない");
                return false;
            }

            // As in UpdateAuthorPriorityLevel, 65535 marks the case where no profile is active.
            if (authorProfileList.activeAuthorProfileList == 65535)
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "ActiveなAuthorIDが存在しない");
                return false;
            }

            // authorMailList is keyed by the active author profile index, and a missing or null
            // entry counts as no e-mail setting.
            if (!basicEmailSetting.authorMailList.TryGetValue(authorProfileList.activeAuthorProfileList,out AuthorMailList authorMailList)
                || authorMailList == null)
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "AuthorにE-mail設定が存在しない");
                return false;
            }

            // The same 65535 marker is used for the mail profile index.
            if (authorMailList.activeMailProfileNo == 65535)
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "アクティブなE-mail設定が存在しない");
                return false;
            }

            Logger.Output(Logger.LogType.Info, currentMethod, "アクティブなE-mail設定が存在する");
            return true;
        }

        #endregion Basic Email setting

        #region すべてのDictationをダウンロードするか

        /// <summary>
        /// すべてのDictationをダウンロードするか
        /// </summary>
        /// <param name="device">接続デバイスインスタンス</param>
        /// <returns>すべてダウンロードならTRUE</returns>
        private bool CheckAllDictationDownload(Device device)
        {
            // Downloads everything unless the device reports DownloadSetting.FINISHED. Models
            // without advanced settings and failed reads also mean everything.
            var currentMethod = MethodBase.GetCurrentMethod();

            // サポート機種か通常か
            if (!IsSupportAdvancedSetting(device))
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "AdvancedSettingがサポートされない機種のため、すべてのDictationをダウンロード");
                return true;
            }

            // 設定の取得
            var dictationSetting = GetDeviceDictationInformation(device);
            if (dictationSetting == null)
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "DictationSettingが取得できないが、すべてのDictationをダウンロード");
                return true;
            }

            // 設定取得
            if (dictationSetting.downloadFileSetting == DownloadSetting.FINISHED)
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "FinishedのDictationのみをダウンロード");
                // A false result makes GetUploadTargetFiles keep only files whose status is
                // inDictation.
                return false;
            }

            Logger.Output(Logger.LogType.Info, currentMethod, "すべてのDictationをダウンロード");
            return true;
        }

        #endregion すべてのDictationをダウンロードするか

        #region ファイルのアップロード

        /// <summary>
        /// デバイスの全天にあるファイルを取得する
        /// </summary>
        /// <param name="device">デバイス</param>
        /// <returns>ファイルリスト</returns>
        private List<string> GetUploadTargetFiles(Device device)
        {
            // Builds the list of recording paths to upload. It returns an empty list when e-mail
            // data is pending, VPN root resolution fails or anything throws, and a partial list
            // when a VPN subfolder is missing. In VPN mode each path is rebuilt from the resolved
            // subfolder. Otherwise the path the audio library reports is used.
            var currentMethod = MethodBase.GetCurrentMethod();
            List<string> fileList = new List<string>();

            try
            {
                // 基本Email設定を確認
                if (CheckEmailUploaded(device))
                {
                    // Nothing is uploaded from a device that still has an active e-mail profile.
                    return fileList;
                }

                var deviceRootPath = string.Empty;
                // Outside VPN mode the root path stays empty and is never used. In VPN mode a
                // failed resolution returns an empty list before any folder is read.
                if (RemoteSession.IsVpnMode && RegisterStorageDeviceInfo(device, out deviceRootPath) != ResultCode.SUCCESS)
                {
                    return fileList;
                }

                // すべてのDictationを取得するか
                var isAllDictation = CheckAllDictationDownload(device);

                // 全てのフォルダを探索する
                foreach (DeviceVoiceFolderNo no in Enum.GetValues(typeof(DeviceVoiceFolderNo)).Cast<DeviceVoiceFolderNo>().Distinct())
                {
                    // Enum.GetValues returns values in ascending order, and Distinct removes
                    // aliases. Values above FOLDER_7 end the scan, and the check at the bottom of
                    // the loop also stops after FOLDER_7.
                    if (no > DeviceVoiceFolderNo.FOLDER_7)
                    {
                        break;
                    }

                    // 機器にある録音ファイルの一覧を取得する
                    var audioFiles = device.storageDev.GetFiles(DeviceVoiceFolderToAudiSDK(no), device.GetFixedActiveMedia());
                    // A null or empty folder is skipped, including its VPN subfolder check.
                    if (audioFiles == null || audioFiles.Count <= 0L)
                    {
                        continue;
                    }

                    var subFolderPath = string.Empty;
                    // In VPN mode a missing subfolder returns the files collected from earlier
                    // folders, without scanning this folder or the later ones.
                    if (RemoteSession.IsVpnMode && !GetDeviceSubFolder(deviceRootPath, no, out subFolderPath))
                    {
                        return fileList;
                    }

                    // audioFiles is read as a cursor through Next, once per Count. i only counts
                    // the iterations.
                    for (var i = 0L; i < audioFiles.Count; i++)
                    {
                        // ファイル情報を取得する
                        OlyAudComLib.IOADeviceFile f = null;
                        IOAFile targetFile;
                        try
                        {
                            // Each call to Next advances the cursor, so a file that fails here is
                            // not retried.
                            f = audioFiles.Next();
                        }
                        catch (Exception e)
                        {
                            // The failing file is logged and skipped, and the loop still moves on
                            // because i increments.
                            Logger.Output(Logger.LogType.Error, currentMethod, "想定外のファイルが読み込まれた", e);
                            continue;
                        }
                        // The cast to IOAFile gives access to the dictation status and paths. If
                        // the cast throws, the outer handler empties the list.
                        targetFile = (IOAFile)f;

                        // 設定によりすべてのDictationをダウンロードしないならinDictation以外を除外する
                        if(!isAllDictation && targetFile.DssDictationStatus != DssDictationStatusCode.inDictation)
                        {
                            // Skipped files stay on the device.
                            Logger.Output(Logger.LogType.Info, currentMethod, string.Format("デバイスからのダウンロードはスキップされました。Status:{0}", targetFile.DssDictationStatus));
                            continue;
                        }

                        // VPN事にデバイス上のストレージのドライブレターが変わるので、ローカル上のフルパスを独自生成する
                        if (RemoteSession.IsVpnMode)
                        {
                            // Only the file name is kept and joined with Path2.Combine to the
                            // resolved subfolder path, because the drive letter seen over VPN can
                            // differ.
                            var deviceFileName = targetFile.FileName;
                            var localFilePath = Path2.Combine(subFolderPath, deviceFileName);
                            fileList.Add(localFilePath);
                        }
                        else
                        {
                            // Outside VPN mode the full path reported by the audio library is used
                            // as is.
                            fileList.Add(targetFile.FileFullPath);
                        }
                    }

                    // This stops the scan after the last mapped folder even if higher enum values
                    // exist.
                    if (no >= DeviceVoiceFolderNo.FOLDER_7)
                    {
                        break;
                    }
                }

                return fileList;
            }
            catch (Exception e)
            {
                // Any exception discards partial results, so the caller gets no files rather than
                // an incomplete set.
                Logger.Output(Logger.LogType.Error, currentMethod, "ファイルの列挙に失敗", e);
                fileList.Clear();
                return fileList;
            }
        }

        /// <summary>
        /// 機器がサポートする形式か
        /// </summary>
        /// <param name="audioQuality">機器の録音形式</param>
        /// <returns>判定値</returns>
        private bool IsSupportFormat(oaAudioQuality audioQuality)
        {
            // Returns false for the listed PCM, MP3 and MIXED qualities and true for every other
            // quality.
            switch (audioQuality)
            {
                // ODMSで対応しない録音形式は排除する
                case oaAudioQuality.PCM_SD_16bit:
                case oaAudioQuality.PCM_HD_16bit:
                case oaAudioQuality.PCM_UHD_16bit:
                case oaAudioQuality.MP3_96:
                case oaAudioQuality.MP3_114:
                case oaAudioQuality.MP3_128:
                case oaAudioQuality.MP3_160:
                case oaAudioQuality.MP3_Variable:
                case oaAudioQuality.MIXED:
                    return false;
            }

            return true;
        }

        /// <summary>
        /// デバイス側のフォルダ番号をAudioSDK側のフォルダ番号に変換する
        /// </summary>
        /// <param name="folderNo">デバイス側のフォルダ番号</param>
        /// <returns>AudioSDK側のフォルダ番号</returns>
        private oaDeviceFolder DeviceVoiceFolderToAudiSDK(DeviceVoiceFolderNo folderNo)
        {
            // Maps folders 1 to 7 one to one. Any other value is logged and throws, and
            // GetUploadTargetFiles catches this and returns an empty list.
            var currentMethod = MethodBase.GetCurrentMethod();

            switch (folderNo)
            {
                case DeviceVoiceFolderNo.FOLDER_1:
                    return oaDeviceFolder.oaDeviceFolder_1;
                case DeviceVoiceFolderNo.FOLDER_2:
                    return oaDeviceFolder.oaDeviceFolder_2;
                case DeviceVoiceFolderNo.FOLDER_3:
                    return oaDeviceFolder.oaDeviceFolder_3;
                case DeviceVoiceFolderNo.FOLDER_4:
                    return oaDeviceFolder.oaDeviceFolder_4;
                case DeviceVoiceFolderNo.FOLDER_5:
                    return oaDeviceFolder.oaDeviceFolder_5;
                case DeviceVoiceFolderNo.FOLDER_6:
                    return oaDeviceFolder.oaDeviceFolder_6;
                case DeviceVoiceFolderNo.FOLDER_7:
                    return oaDeviceFolder.oaDeviceFolder_7;
                default:
                    Logger.Output(Logger.LogType.Error, currentMethod, "Folder number is not in valid range");
                    throw new Exception("Folder number is not in valid range");
            }
        }

        /// <summary>
        /// デバイス内にあるドライバの最大数だけフォルダ情報を設定する
        /// </summary>
        /// <param name="device">デバイス</param>
        /// <returns>設定結果</returns>
        private ResultCode RegisterStorageDeviceInfo(Device device, out string deviceRootPath)
        {
            // Resolves the device root path for VPN mode. Under the device lock it reads the
            // folder count, folder properties and active media setting and picks drive 0 or 1.
            // GetValidDeviceFolderPath then finds an accessible drive, and that drive's path is
            // returned. Status -1 maps to FILE_NOTFOUND and -2 maps to BUFFER_UNDERFLOW.
            var currentMethod = MethodBase.GetCurrentMethod();

            deviceRootPath = string.Empty;

            using (AutoCriticalSection cs = new AutoCriticalSection(device, DeviceObjectKind.DESKTOP_OBJECT))
            {
                if (cs.IsEnable() == false)
                {
                    Trace.Write("RegisterStorageDeviceInfo" + ResultCode.EXCEPT_DEVICE_WAS_REMOVED_EXT.ToString());
                    Logger.Output(Logger.LogType.Error, currentMethod, ResultCode.EXCEPT_DEVICE_WAS_REMOVED_EXT.ToString());
                    // The same removal code is returned here as in the setting writers, so callers
                    // only see "not SUCCESS".
                    return ResultCode.EXCEPT_DEVICE_WAS_REMOVED_EXT;
                }

                device.GetModelName(out var modelName);
                Logger.Output(Logger.LogType.Info, currentMethod, "ModelName = " + modelName);

                if (device == null)
                {
                    Logger.Output(Logger.LogType.Error, currentMethod, ResultCode.EXCEPT_DEVICE_INTERNAL_ERROR.ToString());
                    return ResultCode.EXCEPT_DEVICE_INTERNAL_ERROR;
                }

                DeviceManagerHelper.DEVICE_FOLDER_NAMES[] DEVICE_FOLDER_NAME_TABLE = this.DEVICE_FOLDER_NAME_TABLE;
                var folderNameCount = DEVICE_FOLDER_NAME_TABLE.Length;
                RecorderCoreInfo paramRecorderCoorInfo;         // 機器情報（出力用バッファ）

                // Folder Proeprty No.
                var activeDrive = 0;

                // フォルダ配下にあるフォルダ
                var folderFiles = new List<string>();

                FolderPropertyList folderProperty = null;            // フォルダ操作情報

                DeviceTypeKind paramDeviceTypeKind = default(DeviceTypeKind);
                device.GetType(out paramDeviceTypeKind);

                // Without odiDev or its system info, activeDrive stays 0 and the folder-count
                // check is skipped.
                if (device.storageDev.odiDev != null)
                {
                    if (device.storageDev.odiDev.systemInfo != null && device.storageDev.odiDev.systemInfo.system3Info != null)
                    {
                        // A count of 0, which GetValidDeviceFolderCount also returns when it
                        // cannot lock or read, stops with FILE_NOTFOUND.
                        var deviceFolderCount = GetValidDeviceFolderCount(device);
                        if (deviceFolderCount == 0)
                        {
                            return ResultCode.EXCEPT_DEVICE_FILE_NOTFOUND;
                        }

                        // クリティカルセクションによるアクセス権の獲得
                        device.storageDev.odiDev.systemInfo.system3Info.GetFolderPropertyList(out folderProperty);
                        BasicGeneralSetting bgs = null;
                        // Neither read's result code is checked. A null bgs leaves drive 0 in
                        // place.
                        device.storageDev.odiDev.systemInfo.system3Info.GetBasicGeneralSetting(out bgs);

                        if (bgs != null)
                        {
                            // A removable disk as the active media selects drive 1. Any other
                            // setting keeps drive 0, the built-in memory.
                            if (bgs.activeMediaSetting == MediaSetting.REMOVABLEDISK)
                            {
                                activeDrive = 1;
                            }
                        }
                    }
                }

                // 取得先ドライブ番号　0:本体、1以上：メディア
                var status = GetValidDeviceFolderPath(device, out var targetFolderList, activeDrive);
                // -1 covers no volumes, an inconsistent range, or no reachable drive after five
                // attempts.
                if (status == -1)
                {
                    return ResultCode.EXCEPT_DEVICE_FILE_NOTFOUND;
                }

                if (status == -2)
                {
                    return ResultCode.EXCEPT_BUFFER_UNDERFLOW;
                }

                // The status is the index of the chosen drive in targetFolderList. For example, 1
                // selects the second volume's path with its trailing backslash.
                deviceRootPath = targetFolderList[status];

                return ResultCode.SUCCESS;
            }
        }

        /// <summary>
        /// デバイスの件数を取得
        /// </summary>
        /// <param name="targetDevice">対象デバイス</param>
        /// <returns>デバイスの件数</returns>
        private int GetValidDeviceFolderCount(Device targetDevice)
        {
            //クリティカルセクションによるアクセス権の獲得  
            using (AutoCriticalSection cs = new AutoCriticalSection(targetDevice, DeviceObjectKind.DESKTOP_OBJECT))
            {
                // このアプリケーションから使用権を取得出来ない場合は終了
                if (cs.IsEnable() == false)
                {
                    // A lock failure is reported as zero folders, which the caller treats as not
                    // found.
                    return 0;
                }

                if (targetDevice.storageDev.odiDev.recorderInfo != null)
                {
                    RecorderCoreInfo prmCoreInfo = null;
                    targetDevice.storageDev.odiDev.recorderInfo.GetRecorderCoreInfo(out prmCoreInfo);

                    if (prmCoreInfo != null)
                    {
                        // The recorder's maxVoiceFolder is returned directly as the folder count.
                        return prmCoreInfo.maxVoiceFolder;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// ストレージ情報からボリューム名を取得
        /// </summary>
        /// <param name="targetDevice">対象デバイス</param>
        /// <param name="targetDriveList">対処ドライブリスト</param>
        /// <param name="activeDriveNo">デフォルトのドライブ</param>
        /// <returns>フォルダパス</returns>
        private int GetValidDeviceFolderPath(Device targetDevice, out List<string> targetDriveList, int activeDriveNo)
        {
            // Returns the index of an accessible drive, -1 when no drive is found or the ranges
            // are inconsistent, or -2 for a lookup result other than found or not found. On
            // success targetDriveList holds every volume name in upper case with a trailing
            // backslash.
            var currentMethod = MethodBase.GetCurrentMethod();

            string[] checkeddrive = null;
            var realActiveDriveNo = activeDriveNo;
            string activePath = null;

            targetDriveList = new List<string>();

            uint volNum = 0;

            // Storageのドライブレター、volNumを取得（戻り値から取得件数が取れるのに不要では？）
            using (AutoCriticalSection cs = new AutoCriticalSection(targetDevice, DeviceObjectKind.DESKTOP_OBJECT))
            {
                if (cs.IsEnable())
                {
                    // Both reads run only when the lock succeeds. Otherwise checkeddrive stays
                    // null and the method returns -1.
                    targetDevice.storageDev.GetVolumeNum(out volNum);
                    targetDevice.storageDev.GetVolumeName(out checkeddrive);
                }
            }

            // DSポケットは0が初期状態か？
            if (checkeddrive == null || checkeddrive.Length == 0)
            {
                // An empty name list ends the search before volNum is considered.
                Logger.Output(Logger.LogType.Error, currentMethod, "no drive");
                return -1;
            }
            else if (volNum == 1)
            {
                // GetVolumeNumの仕様上、ドライブが無い場合はvulNumは１だが、文字が1つ以上あるためここにきてしまう。
                // そのためここではactiveDriveNoを0に書き換えておく。
                activeDriveNo = 0;
                // For example, with a single volume, a requested drive 1 becomes 0.
                realActiveDriveNo = activeDriveNo;
            }

            Trace.Write(string.Format("activeDriveNo {0} volNum {1} drive.Length {2}", activeDriveNo, volNum, checkeddrive.Length));

            // This rejects an active index outside the volume count, or more names than volumes.
            // For example, volNum 2 with three names returns -1.
            if (activeDriveNo >= volNum || checkeddrive.Length > volNum)
            {
                Logger.Output(Logger.LogType.Error, currentMethod, "drive range over");
                return -1;
            }

            // Upper-casing gives the same form as the list built at the end.
            activePath = checkeddrive[activeDriveNo].ToUpper();

            // アクセス可能なドライブを見つけ出す
            var isFound = false;
            // Up to five attempts are made. Each tries the current path and, if it is not found,
            // every other volume.
            for (var loopCount = 0; loopCount < 5; loopCount++)
            {
                ResultDirectryFind status = FolderExistForNetwork(activePath);

                // エラーか正常に見つかったか判定
                if (status != ResultDirectryFind.SuccessFound)
                {
                    if (status == ResultDirectryFind.ErrorNotfound)
                    {
                        // ドライブみつからず
                        Logger.Output(Logger.LogType.Info, currentMethod, "ResultDirectryFind.ErrorNotfound");

                        // The fallback scan skips the requested index and takes the first
                        // reachable volume, recording it as the real drive number.
                        for (uint i = 0; i < volNum; i++)
                        {
                            activePath = checkeddrive[i].ToUpper();
                            if (i != activeDriveNo && FolderExistForNetwork(activePath) == ResultDirectryFind.SuccessFound)
                            {
                                activePath = checkeddrive[i].ToUpper();
                                isFound = true;
                                realActiveDriveNo = (int)i;
                                break;
                            }
                        }
                    }
                    else
                    {
                        // Any result other than found or not found returns -2 at once.
                        return -2;
                    }
                }
                else
                {
                    isFound = true;
                }

                if (isFound)
                {
                    break;
                }
            }

            if (!isFound)
            {
                Logger.Output(Logger.LogType.Error, currentMethod, "no found");
                Trace.Write("No found");
                // No reachable drive after all attempts gives -1, which the caller maps to
                // FILE_NOTFOUND.
                return -1;
            }

            // リムーバブルメディアと内蔵メモリのパスを作成
            for (var i = 0; i < checkeddrive.Length; i++)
            {
                // Every volume's path is added, not just the active one, so the caller can index
                // the list by the returned drive number.
                activePath = checkeddrive[i].ToUpper();

                // 現在使用中のフォルダパスを作成
                AddBackslash(ref activePath);
                targetDriveList.Add(activePath);
            }

            // The returned number may differ from the requested drive when the fallback scan
            // picked another volume.
            return realActiveDriveNo;
        }

        /// <summary>
        /// パスの末尾が \ でない場合に、 \ を追加する
        /// </summary>
        /// <param name="pathName">追加される文字列</param>
        internal void AddBackslash(ref string pathName)
        {
            // pathName must not be empty, because its last character is read. Examples: "E"
            // becomes "E:\", "E:" becomes "E:\", "\dir" becomes "\dir\", and "E:\" stays
            // unchanged. The colon is added only when the path neither starts with a backslash nor
            // already ends with a colon.
            if (pathName[pathName.Length - 1] != '\\')
            {
                // "\host\home"の入力はNGのため
                // "\dir\" : OK
                // "\host\home" : 対象外処理
                // "\host\home:" : OK
                if (pathName[0] != '\\' && pathName[pathName.Length - 1] != ':')
                {
                    // ドライブレター
                    pathName = pathName + ":";
                }

                // ディレクトリパス
                pathName = pathName + "\\";
            }
        }

        /// <summary>
        /// ドライブ情報から正常のドライブを見つけ出す
        /// </summary>
        /// <param name="remotePath">対象ドライブ情報</param>
        /// <returns>判定値</returns>
        private ResultDirectryFind FolderExistForNetwork(string remotePath)
        {
            // In VPN mode the path is checked through ClientDeviceDirectory, and any exception
            // counts as not found. Otherwise Directory.Exists is used. Only SuccessFound and
            // ErrorNotfound are returned.
            var currentMethod = MethodBase.GetCurrentMethod();

            // VPN手国かつドライブレターがつぶれていない場合
            if (RemoteSession.IsVpnMode)
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "VPN");

                // The exception is swallowed, so a failing remote check falls through to
                // ErrorNotfound.
                try
                {
                    if (ClientDeviceDirectory.Exists(remotePath))
                    {
                        Logger.Output(Logger.LogType.Info, currentMethod, "VPN Drive");
                        return ResultDirectryFind.SuccessFound;
                    }
                }
                catch (Exception)
                {
                }
            }
            else
            {
                // リムーバブルメディア、内蔵メモリは野良フォルダを作らないためExist()で存在チェックすると、
                // 0、1下位のできflase(ディレクトリが作成されていない）になることがあるため、
                // 存在のみではダメかも。（おそらく前処理としてDSS_で始まるフォルダを作成しているためここでtrueになる）
                if (Directory.Exists(remotePath))
                {
                    Logger.Output(Logger.LogType.Info, currentMethod, "Local Drive");
                    return ResultDirectryFind.SuccessFound;
                }
            }

            Logger.Output(Logger.LogType.Info, currentMethod, "Not Found");
            // GetValidDeviceFolderPath reacts to this result by trying the other volumes.
            return ResultDirectryFind.ErrorNotfound;
        }

        /// <summary>
        /// デバイス配下にあるDSS_FLDを走査して返す。
        /// </summary>
        /// <param name="targetDrive">対象フォルダ</param>
        /// <param name="folderNo">フォルダ番号</param>
        /// <param name="folderPath">フォルダパス</param>
        /// <returns>成否</returns>
        private bool GetDeviceSubFolder(string targetDrive, DeviceVoiceFolderNo folderNo, out string folderPath)
        {
            // Appends the table's folder name to the drive path without a separator, so
            // targetDrive must already end with a backslash, as GetValidDeviceFolderPath provides.
            // For example, "E:\" plus the first name gives "E:\DSS_FLDA".
            Trace.Write("GetDeviceSubFolders In");
            folderPath = string.Empty;

            var folderInfo = DEVICE_FOLDER_NAME_TABLE.FirstOrDefault(e => e.folderNo == folderNo );
            // A table entry with an empty folderName makes the lookup fail.
            if(string.IsNullOrEmpty(folderInfo.folderName))
            {
                return false;
            }

            StringBuilder sb = new StringBuilder(targetDrive);
            sb.Append(folderInfo.folderName);

            var path = sb.ToString();
            bool isExist = false;
            // The same VPN switch as FolderExistForNetwork selects which existence check is used.
            if (RemoteSession.IsVpnMode)
            {
                isExist = ClientDeviceDirectory.Exists(path);
            }
            else
            {
                isExist = Directory.Exists(path);
            }

            if (isExist)
            {
                // folderPath stays empty unless the folder exists.
                folderPath = path;
                return true;
            }

            return false;
        }

        #endregion ファイルのアップロード

        #region ファームウェアアップデート

        /// <summary>
        /// ファームウエアのアップデート
        /// </summary>
        /// <param name="device">デバイス</param>
        private bool UpdateFirmware(Device device)
        {
            // Returns true only when an update was started on this device, the user confirmed it
            // and the end event arrived. Every other outcome returns false so that DeviceProcess
            // carries on with the device. The handlers are attached only for this call, and the
            // three flags are reset before and after it.
            var currentMethod = MethodBase.GetCurrentMethod();
            Logger.Output(Logger.LogType.Info, currentMethod, "開始");
            if (_updateManager.IsDownloading)
            {
                // ダウンロード中なら処理しない
                Logger.Output(Logger.LogType.Info, currentMethod, "ファームウェアダウンロード中");
                // While a download is running the device is processed normally, without waiting.
                return false;
            }

            if (_updateManager.IsExecuting)
            {
                // アップデートファームウェア情報が未確定ならば　その場で処理を終了する
                Logger.Output(Logger.LogType.Info, currentMethod, "ファームウェアアップデート中");
                // An update already running for another device also lets this one proceed without
                // firmware handling.
                return false;
            }

            // 最新のファームウェア情報を同期取得する
            var firmwareInfoURL = ConfigureFile.GetInstance().ConfigureInformation.FirmwareUpdateInfoURL;
            // Downloads the latest firmware information synchronously from the configured URL.
            // isNetwork only decides which log message is written on failure.
            if (!_updateManager.DownloadLatestFirmware(firmwareInfoURL ,out var isNetwork))
            {
                // ファームウェア情報の取得に失敗していたら、そのまま次の処理に進む
                // ※ファームウェア情報ファイルが無かった場合もここに通る
                if (!isNetwork)
                {
                    // ダウンロード中なら処理しない
                    Logger.Output(Logger.LogType.Info, currentMethod, "ファームウェア情報のダウンロード中");
                }
                else
                {
                    Logger.Output(Logger.LogType.Error, currentMethod, "ファームウェア情報のダウンロードに失敗");
                }

                return false;
            }

            // ダウンロード中イベントの登録
            try
            {
                // The flags are cleared before subscribing, so values left from an earlier device
                // cannot end the wait early.
                _isFirmDownloaded = false;
                _isConfirmUpdate = false;
                _isUpdateEnded = false;

                // The handlers are attached before the update call so that events raised during it
                // are received. The finally block detaches them on every return path.
                _updateManager.StatusChanged += StatusChangedEventHandler;
                _updateManager.PreFirmwareUpdate += PreFirmwareUpdateEventHandler;
                _updateManager.EndFirmwareUpdate += EndFirmwareUpdateEventHandler;
                _updateManager.CancelFirmwareUpdate += CancelFirmwareUpdateEventHandler;

                // ファームウェアのアップデート
                _updateManager.UpdateFirmware(firmwareInfoURL, device, out var isUpdateRequired, out var isStartUpdate);
                // With neither flag set, no update is needed.
                if (!isUpdateRequired && !isStartUpdate)
                {
                    // ファームウェアのアップデート不要
                    Logger.Output(Logger.LogType.Info, currentMethod, "ファームウェアのアップデートは不要");
                    return false;
                }
                else
                {
                    if (isUpdateRequired)
                    {
                        // ファームウェアダウンロード開始につき、今回の処理はパスする
                        Logger.Output(Logger.LogType.Info, currentMethod, "ファームウェアのダウンロードを開始");
                        // isUpdateRequired means a download has started. The device carries on
                        // normally and the update is not applied now.
                        return false;
                    }

                    if (isStartUpdate)
                    {
                        // アップデート完了待ち
                        while (!_isUpdateEnded)
                        {
                            // Busy-waits on the worker thread, yielding with Sleep(0), until
                            // EndFirmwareUpdate or CancelFirmwareUpdate sets _isUpdateEnded. It
                            // keeps spinning until one of them arrives.
                            System.Threading.Thread.Sleep(0);
                        }

                        // 中断有無判定
                        if (!_isConfirmUpdate)
                        {
                            // ファームウェアアップデートが中断されているので終了
                            Logger.Output(Logger.LogType.Info, currentMethod, "ファームウェアのアップデートがキャンセルされた");
                            // Only the confirm flag is tested. A confirmed update that ended
                            // through the cancel event therefore still reaches the final return
                            // true.
                            return false;
                        }
                    }
                    else
                    {
                        // アップデートなし（ダウンロード開始時に確認済み）
                        Logger.Output(Logger.LogType.Info, currentMethod, "ファームウェアのアップデートは不要（ファームダウンロード後）");
                        // Reached when isUpdateRequired is false but isStartUpdate is true, which
                        // cannot get here after the isStartUpdate branch above. The message
                        // reports that no update is needed.
                        return false;
                    }
                }
            }
            finally
            {
                // Detaching here keeps the handlers from acting on later, unrelated update-manager
                // events.
                _updateManager.StatusChanged -= StatusChangedEventHandler;
                _updateManager.PreFirmwareUpdate -= PreFirmwareUpdateEventHandler;
                _updateManager.EndFirmwareUpdate -= EndFirmwareUpdateEventHandler;
                _updateManager.CancelFirmwareUpdate -= CancelFirmwareUpdateEventHandler;
                // The flags are reset so the next call starts clean.
                _isFirmDownloaded = false;
                _isConfirmUpdate = false;
                _isUpdateEnded = false;
            }

            Logger.Output(Logger.LogType.Info, currentMethod, "終了");

            // A true result makes DeviceProcess stop its loop for the updated device.
            return true;
        }

        /// <summary>
        /// ファームウェアの状態が変わったら通知される
        /// </summary>
        /// <param name="info">モジュール情報</param>
        /// <param name="status">ダウンロード中か否か</param>
        private void StatusChangedEventHandler(ModuleInformation info, ModuleStatus status, int failCount, bool end)
        {
            // Only the end argument is acted on: when it is true, _isFirmDownloaded is set. The
            // module information, status and fail count are only received.
            var currentMethod = MethodBase.GetCurrentMethod();
            Logger.Output(Logger.LogType.Info, currentMethod, "開始");

            // ダウンロードが完了していれば、ダウンロード完了とする
            if (end)
            {
                Logger.Output(Logger.LogType.Info, currentMethod, "ファームウェアのダウンロード完了");
                _isFirmDownloaded = true;
            }
            Logger.Output(Logger.LogType.Info, currentMethod, "終了");
        }

        /// <summary>
        /// 通信開始時の通知を受ける
        /// </summary>
        private bool PreFirmwareUpdateEventHandler(FirmUpDevice device, FirmwareInformation info)
        {
            // Asks the parent form whether to update, then stores and returns the answer. The
            // return value goes back to the update manager, and the stored flag is read by
            // UpdateFirmware after its wait ends.
            var currentMethod = MethodBase.GetCurrentMethod();
            Logger.Output(Logger.LogType.Info, currentMethod, "開始");

            // ファームウェアアップデートのため、アップデートする/しないを確認する
            var resultDialog = _parentForm.OnPreFirmwareUpdate(_updateManager, device, info);

            // This is the flag UpdateFirmware tests to decide between true and false.
            _isConfirmUpdate = resultDialog;
            Logger.Output(Logger.LogType.Info, currentMethod, string.Format("アップデートの実施有無:{0}", resultDialog));

            Logger.Output(Logger.LogType.Info, currentMethod, "終了");

            return resultDialog;
        }

        /// <summary>
        /// ファームウェアの更新結果を受ける
        /// </summary>
        /// <param name="device">デバイス</param>
        /// <param name="success">成否</param>
        private void EndFirmwareUpdateEventHandler(FirmUpDevice device, bool success)
        {
            // Notifies the form of the result first, then sets _isUpdateEnded, which releases the
            // wait loop in UpdateFirmware. The success flag is reported to the form but does not
            // affect UpdateFirmware's return value.
            var currentMethod = MethodBase.GetCurrentMethod();
            Logger.Output(Logger.LogType.Info, currentMethod, "開始");

            _parentForm.OnNotifyEndFirmwareUpdate(device, success);
            Logger.Output(Logger.LogType.Info, currentMethod, string.Format("アップデートの成功可否:{0}", success));

            // This assignment ends the busy-wait in UpdateFirmware.
            _isUpdateEnded = true;
            Logger.Output(Logger.LogType.Info, currentMethod, "終了");

            return;
        }

        /// <summary>
        /// ファームウェアアップデートのキャンセル通知を受信
        /// </summary>
        /// <param name="device">デバイス</param>
        private void CancelFirmwareUpdateEventHandler(FirmUpDevice device)
        {
            // Ends the wait without changing _isConfirmUpdate, so the outcome depends on whether
            // the user had already confirmed.
            var currentMethod = MethodBase.GetCurrentMethod();
            Logger.Output(Logger.LogType.Info, currentMethod, "開始");

            // This has the same effect on the wait loop as the end event.
            _isUpdateEnded = true;

            Logger.Output(Logger.LogType.Info, currentMethod, "終了");

            return;
        }

        #endregion ファームウェアアップデート
    }
}
