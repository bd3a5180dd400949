/*
 * Copies dictation files from a connected DPM device into the temp folder and hands them to the
 * parent form for upload. The constructor subscribes ProcessConnect to the monitor's
 * AddDeviceEvent. Each event runs the add-device callbacks, takes the first connected device and
 * starts DownloadFolders. DownloadFolders runs ExecuteDownload on a worker thread. ExecuteDownload
 * lists the device's files, checks each file's AuthorID against the signed-in user or firm, warns
 * once on the UI thread if any file fails the check, and lets a DPMDeviceFileExtractor copy the
 * files. On success the items are exposed through DPMUploadAudioItems and the form is asked to
 * upload them; the form's upload steps are then reset and restarted whatever the result. UserType
 * and RelationsResponse must be set before a device arrives, because the AuthorID check reads
 * them.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using CloudApi.Model;
using CloudCommLib.Model;
using DSS.DssFormat;
using DSS.GUIControlLib;
using DSS.GUIResourceLib;
using DSS.UploadLib;
using DorviRel.Utility;
using static DorviRel.HideForm;

namespace DorviRel.Utility.DPMDevice
{
    public class DPMDeviceManager
    {
        public delegate void DownloadingEventHandler(object sender, DownloadingEventArgs e);
        public Action ProgressCancelDelegate;

        /// <summary>
        /// Wait checks this on each poll, so setting it cuts a wait short.
        /// </summary>
        private bool isTerminateProgram;
        /// <summary>
        /// ProcessConnect sets this to true as soon as a device is added.
        /// </summary>
        private bool isDownloading;

        /// <summary>
        /// ダウンロード/アップロード対象ファイル情報
        /// </summary>
        private List<DPMUploadAudioItem> _dPMUploadAudioItems;   // DPM用

        /// <summary>
        /// DPMデバイスモニター
        /// </summary>
        private DPMDeviceMonitor deviceManager;

        /// <summary>
        /// 親フォーム
        /// </summary>
        private HideForm ParentForm;

        /// <summary>
        /// デバイスのダウンロードフォルダをチェック
        /// </summary>
        private Action addDeviceCallback;

        /// <summary>
        /// ダウンロード開始
        /// </summary>
        private Action startDownloadCallback;

        /// <summary>
        /// ダウンロード完了
        /// </summary>
        private Action endDownloadCallback;

        /// <summary>
        /// エラー表示
        /// </summary>
        private Action<ErrorType> informErrorOccurredCallback;

        ///// <summary>
        ///// サインイン情報
        ///// </summary>
        public LoginInfo LoginInfo { get; set; }

        /// <summary>
        /// 自ファームの情報
        /// </summary>
        public GetRelationsResponse RelationsResponse { get; set; }

        /// <summary>
        /// サインイン結果がグループNAかインハウスユーザーか格納
        /// </summary>
        [SuppressMessage("コードの品質", "IDE0052:読み取られていないプライベート メンバーを削除", Justification = "<保留中>")]
        public OptionManagement.CloudUserType UserType { get; set; }

        /// <summary>
        /// ダウンロード対象音声情報
        /// </summary>
        public List<DPMUploadAudioItem> DPMUploadAudioItems => _dPMUploadAudioItems;

        /// <summary>
        /// ダウンロード開始が連打で実施されないようにするための排他フラグ
        /// </summary>
        private bool _isExecuteDownload;
        
        /// <summary>
        /// ダウンロードの中止処理で使用する DPMデバイスからのダウンロード情報
        /// </summary>
        private DPMDeviceFileExtractor _currentDPMFileExtractor;

        //ドラッグ＆ドロップアップロード対応：Mod--->
        //現状の仕組みではオフィスデバイスを接続後すぐにダウンロードを開始するため、先にドロップされてしまう可能性がある
        //→ドロップされるまでファイルを削除しないように対応
        private bool deletesOriginalFile = true;
        /// <summary>
        /// DownloadFolders resets this field and deletesOriginalFile at the start of every run,
        /// then copies both into locals, so the background download uses the values captured at
        /// that moment.
        /// </summary>
        private string destinationFolderPath = string.Empty;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="devmgr">デバイス電源接続監視マネージャ</param>
        /// <param name="form">親フォーム</param>
        public DPMDeviceManager(DPMDeviceMonitor devmgr, HideForm form)
        {
            Log.Output(Log.LogType.Trace, MethodBase.GetCurrentMethod(), "IN");
            this.deviceManager = devmgr;
            // From here on, every AddDeviceEvent of the monitor runs ProcessConnect; the finalizer
            // removes the handler.
            this.deviceManager.AddDeviceEvent += ProcessConnect;
            // 親フォーム
            this.ParentForm = form;

            Log.Output(Log.LogType.Trace, MethodBase.GetCurrentMethod(), "OUT");
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~DPMDeviceManager()
        {
            //デバイス電源接続監視マネージャのイベント削除
            this.deviceManager.AddDeviceEvent -= ProcessConnect;
        }

        /// <summary>
        /// Blocks the calling thread for up to waitSec seconds, polling every 250 ms so that
        /// isTerminateProgram can end it early. For example, waitSec 2 gives at most about 8
        /// sleeps. A zero or negative waitSec returns at the first check.
        /// </summary>
        private void Wait(int waitSec)
        {
            DateTime start = DateTime.Now;
            while (true)
            {
                if ((DateTime.Now - start).TotalSeconds >= waitSec || this.isTerminateProgram)
                {
                    break;
                }
                else
                {
                    System.Threading.Thread.Sleep(250);
                }
            }
        }

        public void AddDeviceCallback(Action action)
        {
            // The delegate is multicast: each call adds another handler and all of them run in
            // order when a device is added. Adding the same action twice runs it twice.
            this.addDeviceCallback += action;
        }

        /// <summary>
        /// デバイスチェック追加のコールバック呼び出し
        /// </summary>
        private void ExecuteDeviceAddCallback()
        {
            // Called without a null check, so at least one handler must have been added through
            // AddDeviceCallback before a device connects.
            addDeviceCallback();
        }

        /// <summary>
        /// ダウンロード開始コールバック
        /// </summary>
        private void ExecuteStartDownloadCallback()
        {
            // The start, end and error callbacks are optional; each Execute method does nothing
            // when none is assigned.
            if (startDownloadCallback == null)
                return;

            startDownloadCallback();
        }

        /// <summary>
        /// ダウンロード終了コールバック
        /// </summary>
        private void ExecuteEndDownloadCallback()
        {
            if (endDownloadCallback == null)
                return;

            endDownloadCallback();
        }

        /// <summary>
        /// エラー発生コールバック
        /// </summary>
        /// <param name="errorCode"></param>
        private void ExecuteInformErrorOccurredCallback(ErrorType errorCode)
        {
            if (informErrorOccurredCallback == null)
                return;

            informErrorOccurredCallback(errorCode);
        }

        /// <summary>
        /// ONDECK品番チェックOK後
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="e"></param>
        private void ProcessConnect(object Sender, AddDeviceEventArgs e)
        {
            // ダウンロード中にする
            this.isDownloading = true;
            
            // デバイスのダウンロードフォルダをチェックコールバック
            this.ExecuteDeviceAddCallback();

            // Only the first device is downloaded. With no devices, FirstOrDefault yields null and
            // ExecuteDownload returns ErrorNoDownloadDevice.
            List<ConnectedDeviceDPM> connectedDeviceDPMs = this.deviceManager.GetDevices();
            // ダウンロード実行
            DownloadFolders(connectedDeviceDPMs.FirstOrDefault());
           
        }
              

        /// <summary>
        /// フォルダ内のファイルをダウンロード実施
        /// </summary>
        /// <param name="connectedDevice">接続されたデバイス情報</param>
        private async void DownloadFolders(ConnectedDeviceDPM connectedDevice)
        {
            //ドラッグ＆ドロップアップロード対応：Mod--->
            //ドロップされていないとオリジナルファイルを削除しないのでドロップしない限りは削除しないように固定化しておく
            this.deletesOriginalFile = true;

            // テンポラリFolderのパスをファイル格納フォルダとする
            this.destinationFolderPath = PathHelper.TempFolder;
            //<---ドラッグ＆ドロップアップロード対応：Mod

            string destinationFolderPath = this.destinationFolderPath;
            // deletesOriginalFile is always true at this point, so the extractor is always told to
            // delete the originals.
            bool deletesOriginalFile = this.deletesOriginalFile;

            // An empty temp folder path ends the run before any device access. The error callback
            // receives FolderCheckError, and the form calls below are skipped.
            if (string.IsNullOrEmpty(destinationFolderPath))
            {
                // ERROR_FOLDER_CHECK_ERROR
                ExecuteInformErrorOccurredCallback(ErrorType.FolderCheckError);
                return;
            }

            // ExecuteDownload is async. Task.Run unwraps its Task<DownloadResult>, so resultDL
            // holds the final result rather than the inner task.
            DownloadResult resultDL = await Task.Run(() => { return ExecuteDownload(connectedDevice, destinationFolderPath, DateTime.Today, deletesOriginalFile); });
            // Only Success triggers RequestDPMFileUpload. NoTargetFiles, warnings, cancellation
            // and errors skip it, while the two form calls after this block run in every case.
            if (resultDL == DownloadResult.Success)
            {
                this.ParentForm.RequestDPMFileUpload();
            }

            //リセットのため呼び出し
            this.ParentForm.CompletedFileUploadFromDevice();//ドラッグ＆ドロップアップロード対応

            //デバイスアップロード後にアップロード処理を開始する 
            this.ParentForm.RequestFileUploadToCloudStart();
        }

        /// <summary>
        /// デバイス内のフォルダからファイルを検索し、指定フォルダにダウンロードする
        /// </summary>
        /// <param name="connectedDevice"></param>
        /// <param name="destPath"></param>
        /// <param name="downloadTime"></param>
        /// <param name="isDeleteOrg"></param>
        /// <returns></returns>
        private async Task<DownloadResult> ExecuteDownload(ConnectedDeviceDPM connectedDevice, string destPath, DateTime downloadTime, bool isDeleteOrg)
        {
            // ダウンロード開始ボタンの排他制御
            if (this._isExecuteDownload)
            {
                // A new request that arrives while a download is running is turned away, not
                // queued. This return comes before the try, so the running download's flag is left
                // set.
                return DownloadResult.WarnDownloadProcessing;
            }

            try
            {
                this._isExecuteDownload = true;

                DPMDeviceFileExtractor dPMFileExtractor = new DPMDeviceFileExtractor();
                // Holds the extractor for the length of the download; finally clears it again.
                this._currentDPMFileExtractor = dPMFileExtractor;
                // This is checked after the flag is raised, so the finally still resets the flag
                // on this early return.
                if (connectedDevice == null)
                {
                    return DownloadResult.ErrorNoDownloadDevice;
                }

                List<string> deviceFileList = new List<string>();

                // ダウンロード対象ファイル列挙
                string sourcePath = connectedDevice.DriveLetter + @":\";
                // Files are listed from the drive root; for example, DriveLetter "E" gives "E:\".
                DownloadResult resultEnum = await Task.Run(() => { return dPMFileExtractor.GetTargetFiles(sourcePath, out deviceFileList); });
                // An enumeration error and a device with no target files both end the run before
                // any AuthorID check or copy.
                if (resultEnum.IsError())
                {
                    Log.Output(Log.LogType.Error, MethodBase.GetCurrentMethod(), string.Format("ダウンロードファイル列挙でエラーが発生しました：{0}", resultEnum));
                    return resultEnum;
                }
                else if (resultEnum == DownloadResult.NoTargetFiles)
                {
                    Log.Output(Log.LogType.Warn, MethodBase.GetCurrentMethod(), string.Format("ダウンロード対象がありません：{0}", resultEnum));
                    return resultEnum;
                }
                Log.Output(Log.LogType.Warn, MethodBase.GetCurrentMethod(), string.Format("ダウンロード対象ファイルがありました：{0}", deviceFileList.Count));

                // AuthorIdのチェック
                bool isOtherAuthorId = false;   // 権限のない別アカウントの音声情報が存在するか
                
                    foreach (string deviceFile in deviceFileList)
                {
                    // Files that fail the check are still passed to the extractor, marked as not
                    // owned; the failure only raises the warning flag.
                    bool isOwnerAudio = CheckAuthorID(deviceFile, this.UserType, this.RelationsResponse.AuthorIdList, this.RelationsResponse.AuthorId);
                        dPMFileExtractor.SetDownloadAudioItem(deviceFile, isOwnerAudio);
                        if (!isOwnerAudio)
                        {
                            isOtherAuthorId = true;
                        }
                    }
                
                // The warning is shown at most once per download, however many files failed.
                // Invoke blocks this worker until the user closes the box on the UI thread.
                if (isOtherAuthorId)
                {
                    // 「ダウンロードリストに含まれる一部ファイルに存在しないAuthorIDが含まれています」（Verup2で追加）
                    ParentForm.Invoke((MethodInvoker)delegate ()
                    {
                        MessageBox.Show(ParentForm, Glossary.GetString(3352), Glossary.GetString(3000), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    });
                }
                

                // ファイルチェック＆ダウンロード実行
                dPMFileExtractor.IsDeleteOriginal = isDeleteOrg;
                // ダウンロード実施（スレッド側に任せる。）
                resultEnum = await Task.Run(() => { return dPMFileExtractor.ExecuteDownload(); });

                // A cancelled or failed download leaves DPMUploadAudioItems holding the previous
                // successful run's items, or null.
                if (!resultEnum.IsError() && !resultEnum.IsCanceld())
                {
                    this._dPMUploadAudioItems = dPMFileExtractor.DPMDownloadedAudioItems;
                }
                return resultEnum;
            }
            finally
            {
                // Runs on every path inside the try, including the null-device return and
                // exceptions, so a failed run does not lock out later connections.
                this._isExecuteDownload = false;
                this._currentDPMFileExtractor = null;
            }
        }

        /// <summary>
        /// AuthorIDのベリファイ
        /// </summary>
        /// <param name="device">音声ファイルパス</param>
        /// <param name="userType">サインインしているユーザの種別</param>
        /// <param name="authorList">自ファームに登録しているAuthorIDのリスト</param>
        /// <param name="loginUserID">ログインしているAuthorID</param>
        /// <returns></returns>
        private bool CheckAuthorID(string device, OptionManagement.CloudUserType userType, List<string> authorList, string loginUserID)
        {
            MethodBase mb = System.Reflection.MethodBase.GetCurrentMethod();
            // The header library is initialized before the file header is opened; using disposes
            // the header control when the check ends.
            DssHeaderControl.DssHeaderInitialize();
            using (var headerControl = DssHeaderControl.GetHeaderControl(device, false))
            {
                // AuthorIDのチェック
                if (userType != OptionManagement.CloudUserType.IndividualUser)
                {
                    // For any user type other than IndividualUser, the header's AuthorID must
                    // appear in the firm's list. For example, the list {"A1","B2"} accepts "B2"
                    // and rejects "C3"; the comparison is exact and case-sensitive.
                    if (!authorList.Any(e => e == headerControl.AuthorID))
                    {
                        Logger.Output(Logger.LogType.Warn, mb, "デバイス内の音声ファイルのAuthorIDが未登録(DPMデバイス)");
                        return false;
                    }
                }
                else
                {
                    // An IndividualUser's files must carry exactly the signed-in AuthorID.
                    if (loginUserID != headerControl.AuthorID)
                    {
                        Logger.Output(Logger.LogType.Warn, mb, "ログインユーザとAuthorIDが一致しない音声ファイルあり(DPMデバイス)");
                        return false;
                    }
                }
            }


            // Reached only when the applicable check passed.
            return true;
        }

    }

    /// <summary>
    /// Immutable event data: the constructor fixes the flag and the property exposes it read-only.
    /// </summary>
    public class DownloadingEventArgs : EventArgs
    {
        private bool isDownloading;

        /// <summary>
        /// ダウンロード中かどうか
        /// </summary>
        public bool IsDownloading => isDownloading;

        /// <summary>
        /// ダウンロード実施状態を保持する
        /// </summary>
        /// <param name="isDownloading">ダウンロード中フラグ</param>
        public DownloadingEventArgs(bool isDownloading)
        {
            this.isDownloading = isDownloading;
        }
    }

    /// <summary>
    /// Same read-only pattern, for the debug-log flag.
    /// </summary>
    public class DebugLogingEventArgs : EventArgs
    {
        private bool isOutputDebugLog;
        public bool IsOutputDebugLog => isOutputDebugLog;

        /// <summary>
        /// デバッグログ出力状態を保持する
        /// </summary>
        /// <param name="isOutputDebugLog">デバッグログ出力フラグ</param>
        public DebugLogingEventArgs(bool isOutputDebugLog)
        {
            this.isOutputDebugLog = isOutputDebugLog;
        }
    }
}
