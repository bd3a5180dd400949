/*
 * Packs a dictation into a zip, uploads the zip to cloud blob storage and, for new uploads,
 * registers it with the cloud and may start automatic transcription. There are two entry paths:
 * one takes a file path and password and is treated as a new upload, the other takes a
 * DictationReference and a file list and is treated as a backup. Both paths go through
 * SetUploadTargetFiles, which filters by format and license, writes the zip and builds the request
 * parameters, and then through UploadAsync. SetUploadTargetFiles stores the recording time that
 * UploadAsync later reads, so it must run first on the same instance. The transcription steps save
 * a TranscribeInfo through UploadHelper between cloud calls.
 */
using DSS.DictationLib;
using DSS.FileOperationLib;
using DSS.GUIControlLib.Utility.DesktopApp;
using DSS.UploadLib;
using CloudApi.Model;
using CloudCommLib;
using CloudCommLib.Utility;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

namespace DorviRel.Utility
{
    /// <summary>
    /// One instance carries the result of its uploads: StatusCode, ErrorCode and
    /// IsTooLongToRecognition are only ever assigned, never reset, so a reused instance keeps
    /// values from earlier calls.
    /// </summary>
    public class FileUpload
    {
        /// <summary>
        /// Recording time, in milliseconds, of the dictation last passed to SetUploadTargetFiles;
        /// it is 0 until that method runs. UploadAsync compares it with SpeechRecognitionThreshold.
        /// </summary>
        private int _uploadDicationDuration;
        /// <summary>
        /// 60 × 60 × 1000 = 3,600,000 ms, one hour; the check in UploadAsync is strictly less-than,
        /// so a recording of exactly one hour is also skipped.
        /// </summary>
        private const int SpeechRecognitionThreshold = 3600000; // 音声認識の閾値[ms]

        /// <summary>
        /// Keeps 200 unless a failure in UploadAsync is classified as a cloud error; other
        /// exceptions leave it unchanged.
        /// </summary>
        public int StatusCode { get; private set; } = 200;
        /// <summary>
        /// Assigned together with StatusCode, only in the cloud-error branch of UploadAsync.
        /// </summary>
        public string ErrorCode { get; private set; } = string.Empty;
        /// <summary>
        /// ファイルアップロードヘルパクラス
        /// </summary>
        public BackupFolderHelper UploadHelper { get; set; }

        /// <summary>
        /// アップロード時間が１時間以上でアップロードされたかどうか
        /// </summary>
        public bool IsTooLongToRecognition { get; private set; }

        #region コンストラクタ
        /// <summary>
        /// コンストラクタ
        /// </summary>
        public FileUpload()
        {
        }
        #endregion

        /// <summary>
        /// New-upload entry: the working folder is the "Upload" subfolder of the dictation folder,
        /// and it is created if missing.
        /// </summary>
        public async Task<UploadResult> StartAsync(string uploadFile, string password)
        {
            var uploadFolder = Path.Combine(PathHelper.DictationFolder, "Upload");
            if (!Directory.Exists(uploadFolder))
            {
                Directory.CreateDirectory(uploadFolder);
            }

            // The overload chosen here passes true to UploadAsync, so the file is also registered
            // and may be transcribed.
            return await ExecuteAsync(uploadFile, uploadFolder, password);
        }

        /// <summary>
        /// アップロード(バックアップ)
        /// </summary>
        public async Task<UploadResult> StartAsync(DictationReference uploadDictation, string uploadFolder, string zipFileName, List<string> uploadTargetFiles)
        {
            // Backup entry: the caller chooses the working folder and zip name, and UploadAsync
            // runs with false, so only the blob upload happens.
            return await ExecuteAsync(uploadDictation, uploadFolder, zipFileName, uploadTargetFiles);
        }

        /// <summary>
        /// Returns BAD_REQUEST without any network call when the file is rejected; otherwise it
        /// returns whatever UploadAsync returns.
        /// </summary>
        private async Task<UploadResult> ExecuteAsync(string uploadFile, string uploadFolder, string password)
        {
            // アップロード対象ファイルをセット
            var uploadItem = SetUploadTargetFiles(uploadFile, uploadFolder, password);

            // Null comes back when the format or license check fails; in that case no zip was
            // written.
            if (uploadItem == null)
            {
                // 対象がない場合、扱えないファイルのため、エラーを返す
                return UploadResult.BAD_REQUEST;
            }

            // アップロード処理を実行
            return await UploadAsync(uploadItem, true);
        }

        /// <summary>
        /// アップロードの実行処理。バックアップのときに使用する。
        /// </summary>
        /// <param name="uploadDictation">アップロードするファイルの情報</param>
        /// <param name="uploadFolder">アップロード時に使用する作業用フォルダのパス</param>
        /// <param name="zipFileName">アップロードするファイルのパス</param>
        /// <param name="uploadTargetFiles">圧縮対象ファイルを追加するリスト。ここには圧縮対象ファイルが入ってる。</param>
        private async Task<UploadResult> ExecuteAsync(DictationReference uploadDictation, string uploadFolder, string zipFileName, List<string> uploadTargetFiles)
        {
            // アップロード対象ファイルをセット
            var uploadItem = SetUploadTargetFiles(uploadDictation, uploadFolder, zipFileName, uploadTargetFiles);

            // Same rejection rule as the new-upload path.
            if (uploadItem == null)
            {
                // 対象がない場合、扱えないファイルのため、エラーを返す
                return UploadResult.BAD_REQUEST;
            }

            // アップロード処理を実行
            return await UploadAsync(uploadItem, false);
        }

        /// <summary>
        /// アップロード対象ファイルを設定する
        /// </summary>
        public UploadItem SetUploadTargetFiles(string file, string uploadFolder, string password)
        {
            // OM-4767 調査4 ５ アップロード用のフォルダがフォルダ実行時に応じて削除される対応
            if (!Directory.Exists(uploadFolder))
            {
                // Checked again here because this method is public and can be called without going
                // through StartAsync.
                Directory.CreateDirectory(uploadFolder);
            }

            UploadItem uploadItem = null;
            DictationReference dict;
            // Reads the dictation's metadata through the out parameter, using the password; the
            // license flag passed here does not filter anything, because the license filter is
            // IsLicenseAllowUpload below.
            FileOperation.GetDictationFromPath(file, out dict, DSSLicenseIDCheck.AllowAllLicense, password, true);
            // Stored before the allow check, so even a rejected file overwrites the duration that
            // UploadAsync reads.
            _uploadDicationDuration = dict.RecordingTime;

            // Only an allowed file gets a zip and an UploadItem; otherwise null is returned.
            if (IsFileAllowUpload(dict))
            {
                // The zip holds the audio file and a sidecar named by appending ".xml", e.g.
                // "Rec01.ds2" and "Rec01.ds2.xml". The audio file is first, which
                // AutoTranscriptionProcess relies on through UploadFiles[0].
                var uploadTargetFiles = new List<string>()
                {
                    file,
                    file + ".xml"
                };

                // 圧縮
                var zipFile = Path.Combine(uploadFolder, dict.FileName + ".zip");
                // The zip is named from dict.FileName, e.g. FileName "Rec01" gives
                // "<uploadFolder>\Rec01.zip"; the request parameters carry only "Rec01.zip".
                uploadItem = new UploadItem()
                {
                    UploadFiles = uploadTargetFiles,
                    UploadZipFile = zipFile,
                    Params = CreateUploadItemParam(dict, Path.GetFileName(zipFile)),
                };
                // Compression runs after the item is built and is not wrapped in try, so a failure
                // here propagates out of StartAsync instead of becoming an UploadResult.
                AudioFileArchive.CompressZipFile(uploadTargetFiles, zipFile);
            }

            // Null signals a rejected file to ExecuteAsync.
            return uploadItem;
        }

        /// <summary>
        /// アップロード対象ファイルを設定する
        /// </summary>
        public UploadItem SetUploadTargetFiles(DictationReference uploadDictation, string uploadFolder, string zipFileName, List<string> uploadTargetFiles)
        {
            // OM-4767 調査4 ５ アップロード用のフォルダがフォルダ実行時に応じて削除される対応
            if (!Directory.Exists(uploadFolder))
            {
                Directory.CreateDirectory(uploadFolder);
            }

            UploadItem uploadItem = null;
            // As in the other overload, this is set before the allow check.
            _uploadDicationDuration = uploadDictation.RecordingTime;

            if (IsFileAllowUpload(uploadDictation))
            {
                var uploadFiles = new List<string>();
                // An empty list means nothing was prepared, so every file under the dictation's
                // folder, searched recursively, is gathered except .zip files. This keeps an
                // earlier zip from being packed into the new one.
                if (uploadTargetFiles.Count == 0)
                {
                    // ローカル保存の場合、圧縮対象ファイルが設定されていないので、対象ファイルをpickupしてリストに設定する。
                    var pickupFiles = Directory.GetFiles(uploadDictation.FolderPath, "*", SearchOption.AllDirectories).Where(
                         (file) =>
                         {
                             return Path.GetExtension(file) != ".zip";
                         }
                     );
                    // The filtered sequence is enumerated here, so the folder contents at this
                    // moment decide what gets zipped.
                    uploadFiles.AddRange(pickupFiles);
                }
                else
                {
                    // 既に作成した圧縮フォルダがある場合、そのディレクトリ配下のファイルを圧縮対象とする。
                    uploadFiles.AddRange(uploadTargetFiles);
                }

                // 圧縮
                uploadItem = new UploadItem()
                {
                    UploadFiles = uploadFiles,
                    UploadZipFile = Path.Combine(uploadFolder, zipFileName),
                    Params = CreateUploadItemParam(uploadDictation, Path.GetFileName(zipFileName)),
                };
                // The zip is written at uploadFolder joined with zipFileName, while Params receive
                // only its file-name part.
                AudioFileArchive.CompressZipFile(uploadFiles, uploadItem.UploadZipFile);
            }

            return uploadItem;
        }

        /// <summary>
        /// A file is uploaded only when both the format check and the license check pass.
        /// </summary>
        private bool IsFileAllowUpload(DictationReference item)
        {
            bool allow = false;
            if (IsFileExtenstionAllowUpload(item) && IsLicenseAllowUpload(item))
            {
                allow = true;
            }

            return allow;
        }

        /// <summary>
        /// Only DSS, DSS_PRO, WAV and DS2 formats pass; every other DssFileFormat value is
        /// rejected.
        /// </summary>
        private bool IsFileExtenstionAllowUpload(DictationReference item)
        {
            bool allow;
            switch (item.FileFormat)
            {
                case DSS.DssFormat.DssFileFormat.DSS:
                case DSS.DssFormat.DssFileFormat.DSS_PRO:
                case DSS.DssFormat.DssFileFormat.WAV:
                case DSS.DssFormat.DssFileFormat.DS2:
                    allow = true;
                    break;
                default:
                    allow = false;
                    break;
            }

            return allow;
        }

        /// <summary>
        /// Only dictations whose LicenseID is AVR pass; any other license ID blocks the upload even
        /// for an allowed format.
        /// </summary>
        private bool IsLicenseAllowUpload(DictationReference item)
        {
            // DSS-7636
            // DR70、DR70Pro は、ライセンスがAVRの場合のみ Upload する。
            return item.LicenseID == DSS.DssFormat.DssLicenseID.AVR;
        }

        /// <summary>
        /// アップロード処理に渡すパラメータを作成する
        /// </summary>
        /// <param name="dict">ファイル情報</param>
        /// <returns>パラメータ</returns>
        private AudioUploadFinishedRequest CreateUploadItemParam(DictationReference dict, string zipfileName)
        {
            // Each option item of the dictation is copied as a name/id pair, in order; a null
            // collection yields an empty list.
            var optionItemDataList = new List<AudioOptionItem>();
            if (dict.OptionItemData != null)
            {
                foreach (var dictOptionItem in dict.OptionItemData)
                {
                    var optionItemData = new AudioOptionItem(dictOptionItem.Name, dictOptionItem.Id);
                    optionItemDataList.Add(optionItemData);
                }
            }
            
            // The list is padded to exactly 10 entries with empty pairs, e.g. 3 items get 7 empty
            // ones. A list with 10 or more items is sent as is, with nothing trimmed.
            if (optionItemDataList.Count < 10)
            {
                var emptyCount = 10 - optionItemDataList.Count;
                for (int i = 0; i < emptyCount; i++)
                {
                    var optionItemData = new AudioOptionItem(string.Empty, string.Empty);
                    optionItemDataList.Add(optionItemData);
                }
            }

            // The url argument is overwritten in UploadAsync with the blob address after the
            // upload. Dates are converted to UTC and formatted with "u" (yyyy-MM-dd HH:mm:ssZ),
            // and priority is zero-padded to two digits, e.g. 5 becomes "05".
            return new AudioUploadFinishedRequest(
                url: "https://dummy",   // アップロード処理内でセットする
                authorId: dict.AuthorID,
                zipfileName: zipfileName,
                duration: dict.RecordingTime.ToString(),
                recordingDate: TimeZoneInfo.ConvertTimeToUtc(dict.CreatedDate).ToString("u"),
                finishedDate: TimeZoneInfo.ConvertTimeToUtc(dict.CompletedDate).ToString("u"),
                uploadDate: TimeZoneInfo.ConvertTimeToUtc(dict.DownloadDate).ToString("u"),
                fileSize: dict.FileSize,
                priority: ((int)dict.PriorityStatus).ToString("00"),
                fileFormat: dict.FileFormat.ToString(),
                fileComment: dict.Notes,
                jobType: dict.WorkTypeID,
                optionItemData: optionItemDataList,
                isFileEncrypted: dict.IsEncrypted
            );
        }

        /// <summary>
        /// ファイルアップロード
        /// </summary>
        /// <param name="file">ファイル</param>
        /// <param name="IsNewFileUpload">新規アップロードかどうか</param>
        public async Task<UploadResult> UploadAsync(UploadItem file, bool IsNewFileUpload)
        {
            // Stays OK unless an exception reaches the catch below.
            UploadResult result = UploadResult.OK;
            try
            {
                // ***USW***：Cloudから提供されるUploadLocation取得
                var cloud = CloudCommunication.GetInstance();
                // The upload location URL carries a SAS token in its query string, which
                // UploadBlobAsync uses to write the zip.
                var locationResponse = await cloud.ApiCallWrapperAsync(() =>
                   {
                       return cloud.FilesApi.UploadLocationAsync();
                   });

                // アップロード処理
                await CloudAzureStorage.UploadBlobAsync(locationResponse.Url, file.UploadZipFile); // 通信は Cloud アクセス以外もあるのでAPIエラーハンドラは使用しない。


                // Urlにファイル名を付与する
                var fileName = Path.GetFileName(file.UploadZipFile);
                // For a URL of the form "base?token", element 0 is "base", and the registered URL
                // becomes "base/<zip name>" without the token.
                var blobUploadUrl = locationResponse.Url.Split('?');

                // urlパラメータの前方を取得するためにlocationResponse.Urlをスプリットしている
                // blobUploadUrl[0]はSASトークンを含まないurl
                file.Params.Url = blobUploadUrl[0] + "/" + fileName;
                // Backups stop after the blob upload; only new uploads are registered and
                // considered for transcription.
                if (IsNewFileUpload)
                {
                    // 新規アップロードの場合Playbackファイル情報登録
                    var responseELink = await cloud.ApiCallWrapperAsync(() =>
                    {
                        return cloud.FilesApi.UploadFinishedAsync(file.Params, "2");
                    });

                    // DSS-7651 文字起こしリクエスト
                    if ((responseELink.IsAutoTranscription ?? false) && UploadHelper != null)
                    {
                        // DSS-8450 録音時間が1時間以上はスキップ
                        if (_uploadDicationDuration < SpeechRecognitionThreshold)
                        {
                            // アップロードオプション確認OK
                            Logger.Output(Logger.LogType.Info, nameof(FileUpload), nameof(UploadAsync), $"自動文字起こしを行う（{Path.GetFileNameWithoutExtension(file.UploadZipFile)}）");
                            // Awaited inside the same try, so an exception escaping the
                            // transcription steps makes this call report an error even though the
                            // blob is already uploaded.
                            await AutoTranscriptionProcess(file, responseELink);
                        }
                        else
                        {
                            // DSS-8450 録音時間が1時間以上の場合
                            Logger.Output(Logger.LogType.Info, nameof(FileUpload), nameof(UploadAsync), $"録音時間が1時間以上({_uploadDicationDuration.ToString()}ミリ秒)のため自動文字起こしは行わない({Path.GetFileNameWithoutExtension(file.UploadZipFile)})");
                            // Set only here, and only when the cloud asked for transcription and
                            // UploadHelper is present.
                            IsTooLongToRecognition = true;
                        }
                    }
                    else
                    {
                        // アップロードオプション確認NG
                        Logger.Output(Logger.LogType.Info, nameof(FileUpload), nameof(UploadAsync), $"自動文字起こしは行わない（{Path.GetFileNameWithoutExtension(file.UploadZipFile)}）");
                    }
                }

                // Reached only on success, so after a failure the zip stays in the working folder.
                DeleteFile(file.UploadZipFile);
            }
            catch (Exception error)
            {
                // Set first so the result is an error even if classifying the exception itself
                // finds nothing.
                result = UploadResult.UNKNOWN_ERROR;

                Logger.Output(Logger.LogType.Error, nameof(FileUpload), nameof(UploadAsync), "アップロードに失敗しました", error);
                Logger.Output(Logger.LogType.Error, nameof(FileUpload), nameof(UploadAsync), $"対象ファイル={Path.GetFileNameWithoutExtension(file.UploadZipFile)}");

                int statusCode = 0;
                string errorCode = null;
                // CheckCloudError fills the status code and error code. Only a recognised cloud
                // error maps to a specific UploadResult and updates the StatusCode and ErrorCode
                // properties.
                var cloudError = CloudApiErrorHelper.CheckCloudError(error, out statusCode, out errorCode);
                if (cloudError.IsCloudError())
                {
                    result = CloudApiErrorMessageHelper.ConvertCloudErrorToUploadResult(cloudError);
                    StatusCode = statusCode;
                    ErrorCode = errorCode;
                }
                else
                {
                    // Non-cloud failures, such as file or network errors outside the API, all
                    // report UNKNOWN_ERROR.
                    result = UploadResult.UNKNOWN_ERROR;
                }
            }

            return result;
        }

        /// <summary>
        /// ファイル削除
        /// </summary>
        /// <param name="file">ファイル</param>
        private void DeleteFile(string file)
        {
            // A deletion failure is only logged, so it never changes the result returned by
            // UploadAsync.
            try
            {
                if (File.Exists(file))
                {
                    File.Delete(file);
                }
            }
            catch (Exception)
            {
                Logger.Output(Logger.LogType.Warn, "DeleteFile", "DelteFIle", "File deletion failed.");
            }
        }

        #region 自動文字起こし文字起こし

        /// <summary>
        /// 自動文字起こし処理
        /// </summary>
        /// <param name="file">
        /// アップロードファイル情報
        /// </param>
        /// <param name="response">
        /// Cloudレスポンス情報
        /// </param>
        private async Task AutoTranscriptionProcess(UploadItem file, AudioUploadFinishedResponse response)
        {
            // The author ID comes from the request parameters built by CreateUploadItemParam, i.e.
            // the dictation's AuthorID.
            var AuthorId = file.Params.AuthorId;
            var taskId = response.TaskId;
            // ライセンスチェック
            if (!await CheckAuthorLicense(AuthorId, taskId))
            {
                // 文字起こし可能なライセンスがない場合、処理を終了する
                return;
            }

            var transcribeInfo = new TranscribeInfo();
            // UploadFiles[0] is the audio file on the new-upload path, because it is listed first
            // there.
            transcribeInfo.SetDictationFileName(file.UploadFiles[0]);
            transcribeInfo.SetTaskId(taskId);
            transcribeInfo.SetDictationMode(response.IsDictation);
            // The record is saved before any conversion, so a stored TranscribeInfo exists if the
            // process stops midway; ConvertAndRequestAutoTranscribe can take such a record later.
            UploadHelper.WriteTranscribeInfo(transcribeInfo);
            await ConvertAndRequestAutoTranscribe(transcribeInfo);
            // Deleted once the request step returns, whether or not it succeeded, since
            // RequestAutoTrascribe's result is ignored.
            UploadHelper.DeleteTranscribeInfo();
        }

        /// <summary>
        /// 音声ファイルの復号化変換、自動文字起こし要求を行うメソッド
        /// </summary>
        /// <param name="transcribeInfo">
        /// TranscribeInfo.csのインスタンス
        /// </param>
        public async Task ConvertAndRequestAutoTranscribe(TranscribeInfo transcribeInfo)
        {
            // A record whose conversion already finished skips straight to the transcription
            // request, reusing the stored voice file name.
            if (!transcribeInfo.IsConvertFinished)
            {
                // On success, ConvertDictationFile has already stored the converted voice file
                // name in transcribeInfo.
                var isSucceededConvert = await ConvertDictationFile(transcribeInfo);
                if (!isSucceededConvert)
                {
                    // 復号化、音声ファイルへの変換成功しなかった場合、ファイルを削除して処理を終了する
                    UploadHelper.DeleteTranscribeInfo();
                    // Stops here without requesting transcription; the caller regains control
                    // normally because failures are reported as false, not thrown.
                    return;
                }

                transcribeInfo.IsConvertFinished = isSucceededConvert;
                // Saved again so the stored record shows the conversion as done and includes the
                // voice file name before the request is sent.
                UploadHelper.WriteTranscribeInfo(transcribeInfo);
            }

            // The bool result is not checked; failures have already been logged inside
            // RequestAutoTrascribe.
            await RequestAutoTrascribe(transcribeInfo);
        }

        /// <summary>
        /// 自動文字起こしが可能なライセンスかのチェック
        /// </summary>
        /// <param name="AuthorId"></param>
        /// <param name="taskId"></param>
        /// <returns>
        /// 自動文字起こしが可能ならtrue、可能でないならfalse
        /// </returns>
        private async Task<bool> CheckAuthorLicense(string AuthorId, decimal? taskId)
        {
            // Captured once so that every log line from this method, including those in the catch,
            // names the same method.
            var methodBase = MethodBase.GetCurrentMethod();
            try
            {
                var cloud = CloudCommunication.GetInstance();
                var response = await cloud.ApiCallWrapperAsync(() =>
                {
                    return cloud.FilesApi.FilesControllerGetAuthorLicenseAsync(AuthorId, "2");
                });
                // Only the exact strings "TRIAL" and "SPEECH_RECOGNITION" allow transcription; any
                // other value, including null, gives false.
                if (response.LicenseType == "TRIAL" || response.LicenseType == "SPEECH_RECOGNITION")
                {
                    Logger.Output(Logger.LogType.Info, methodBase, $@"自動文字起こし可能なライセンス, TaskID = ""{taskId}""");
                    return true;
                }
                Logger.Output(Logger.LogType.Info, methodBase, $@"自動文字起こし不可なライセンス, TaskID = ""{taskId}""");
                return false;
            }
            catch (Exception error)
            {
                // Any failure, cloud or not, returns false, so transcription is skipped rather
                // than the upload failing.
                Logger.Output(Logger.LogType.Error, methodBase, "ライセンス情報の取得に失敗しました", error);
                int statusCode = 0;
                string errorCode = null;
                // The status code and error code are only logged here; unlike UploadAsync, this
                // method does not store them in the properties.
                var cloudError = CloudApiErrorHelper.CheckCloudError(error, out statusCode, out errorCode);
                if (cloudError.IsCloudError())
                {
                    Logger.Output(Logger.LogType.Error, methodBase, $@"Cloudからのエラー:StatusCode = ""{statusCode}"", ErrorCode = ""{errorCode}"", TaskID = ""{taskId}""");
                }
                return false;
            }
        }

        /// <summary>
        /// Cloudに音声フォルダへの復号化変換要求を行うメソッド
        /// </summary>
        /// <param name="transcribeInfo">
        /// TranscribeInfo.cs のインスタンス
        /// </param>
        /// <returns>
        /// Cloudから問題なく応答が返ってきて、情報が正しく取得できた場合はtrue、それ以外はfalse
        /// </returns>
        private async Task<bool> ConvertDictationFile(TranscribeInfo transcribeInfo)
        {
            var methodBase = MethodBase.GetCurrentMethod();
            try
            {
                Logger.Output(Logger.LogType.Info, methodBase, $@"音声ファイル復号化変換を開始しました, TaskID = ""{transcribeInfo.GetTaskId()}""");
                var cloud = CloudCommunication.GetInstance();
                // The conversion is identified only by the task ID returned from the upload
                // registration.
                var request = new ConvertAudioFileRequest(transcribeInfo.GetTaskId());
                var response = await cloud.ApiCallWrapperAsync(() =>
                {
                    return cloud.TaskApi.ConvertAudioFileAsync(request, "2");

                });
                // The voice file name returned by the cloud is what RequestAutoTrascribe later
                // sends.
                transcribeInfo.SetVoiceFileName(response.VoiceFileName);
                Logger.Output(Logger.LogType.Info, methodBase, $@"音声ファイル復号化変換に成功しました, TaskID = ""{transcribeInfo.GetTaskId()}""");
                return true;
            }
            catch (Exception error)
            {
                Logger.Output(Logger.LogType.Error, methodBase, $"音声ファイル復号化変換に失敗しました", error);
                int statusCode = 0;
                string errorCode = null;
                var cloudError = CloudApiErrorHelper.CheckCloudError(error, out statusCode, out errorCode);
                if (cloudError.IsCloudError())
                {
                    Logger.Output(Logger.LogType.Error, methodBase, $@"Cloudからのエラー:StatusCode = ""{statusCode}"", ErrorCode = ""{errorCode}"", TaskID = ""{transcribeInfo.GetTaskId()}""");
                }
                // A false result makes ConvertAndRequestAutoTranscribe delete the stored record
                // and stop.
                return false;
            }
        }
        /// <summary>
        /// Cloudに自動文字起こし要求を行うメソッド
        /// </summary>
        /// <param name="transcribeInfo">
        /// TranscribeInfo.cs のインスタンス
        /// </param>
        /// <returns>
        /// Cloudから問題なく応答が返ってきて、情報が正しく取得できた場合はtrue、それ以外はfalse
        /// </returns>
        private async Task<bool> RequestAutoTrascribe(TranscribeInfo transcribeInfo)
        {
            var methodBase = MethodBase.GetCurrentMethod();
            try
            {
                Logger.Output(Logger.LogType.Info, methodBase, $@"自動文字起こし要求を開始しました, TaskID = ""{transcribeInfo.GetTaskId()}""");
                var cloud = CloudCommunication.GetInstance();
                var selectedLanguage = SRLanguageManager.GetSelectedLanguage();
                // The request combines the task ID, the converted voice file name, a fixed audio
                // description string, the language selected in SRLanguageManager, and the
                // dictation mode taken from the upload response.
                var request = new RequestAutoTranscriptionRequest(transcribeInfo.GetTaskId(), transcribeInfo.GetVoiceFileName(), "PCM16Bit16KHzMono", selectedLanguage, transcribeInfo.GetDictationMode());
                await cloud.ApiCallWrapperAsync(() =>
                {
                    // Only success or failure matters here; the response body is not read.
                    return cloud.TaskApi.AutoTranscribeRequestAsync(request, "2");
                });
                Logger.Output(Logger.LogType.Info, methodBase, $@"自動文字起こし要求に成功しました, TaskID = ""{transcribeInfo.GetTaskId()}""");
                return true;
            }
            catch (Exception error)
            {
                Logger.Output(Logger.LogType.Error, methodBase, $"自動文字起こし要求に失敗しました", error);
                int statusCode = 0;
                string errorCode = null;
                var cloudError = CloudApiErrorHelper.CheckCloudError(error, out statusCode, out errorCode);
                if (cloudError.IsCloudError())
                {
                    Logger.Output(Logger.LogType.Error, methodBase, $@"Cloudからのエラー:StatusCode = ""{statusCode}"", ErrorCode = ""{errorCode}"", TaskID = ""{transcribeInfo.GetTaskId()}""");
                }
                // Failure is logged with any cloud status and error code, and the caller continues
                // regardless.
                return false;
            }
        }
        #endregion
    }
}
