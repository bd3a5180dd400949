/*
 * Uploads what sits in the backup folder's upload cache, one cache object at a time, on a single
 * background task owned by a shared instance. Each pass either sends a pending auto-transcription
 * request or uploads the object's target files. Files are deleted once they succeed, and the loop
 * ends when no cache object is left. Encrypted DSS files get a password from the folder's crypt
 * data or, failing that, from RelationsResponse. Events report the start, each file, completion
 * with counts, and errors.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using CloudApi.Model;
using DSS.DssFormat;
using DSS.UploadLib;
using CloudCommLib.Utility;

namespace DorviRel.Utility
{
    public class UploadErrorEventArgs : EventArgs
    {
        public DSS.UploadLib.UploadResult Result { get; private set; }
        public int StatusCode { get; private set; } = 200;
        public string ErrorCode { get; private set; } = string.Empty;
   
        public UploadErrorEventArgs(DSS.UploadLib.UploadResult result, int statusCode, string errorCode)
        {
            Result = result;
            StatusCode = statusCode;
            ErrorCode = errorCode;
        }
    }

    public class CompletedEventArgs : EventArgs
    {
        /// <summary>
        /// Counts successful uploads and, among them, those flagged as too long for recognition.
        /// </summary>
        public int TransferFileCount { get; private set; }
        public int PlayTimeTooLongToRecognitionFileCount { get; private set; }

        public CompletedEventArgs(int transFileCount, int tooLongToRecognitionFileCount)
        {
            TransferFileCount = transFileCount;
            PlayTimeTooLongToRecognitionFileCount = tooLongToRecognitionFileCount;
        }
    }

    public class Uploader
    {
        private static Uploader _instance;

        private Task _uploadTask;

        public event EventHandler UploadStart;

        public event EventHandler UploadFileChange;

        public event EventHandler UploadComplete;

        public event EventHandler UploadError;

        /// <summary>
        /// A failed attempt waits one minute before the next, with at most five attempts per file.
        /// </summary>
        private const int RETRY_INTERVAL_MS = 1000 * 60; // 1分
        private const int RETRY_MAX_COUNT = 5;

        private Uploader()
        {
        }

        /// <summary>
        /// インスタンスを返す
        /// </summary>
        /// <returns></returns>
        public static Uploader GetInstance()
        {
            if (_instance == null)
            {
                _instance = new Uploader();
            }
            return _instance;
        }

        /// <summary>
        /// Consulted only when an encrypted file's folder gives no password.
        /// </summary>
        public GetRelationsResponse RelationsResponse { get; set; }

        /// <summary>
        /// アップロード開始
        /// </summary>
        public void StartUpload()
        {
            // A new run starts only when none exists or the last one has finished, whether it ran
            // to completion, faulted or was cancelled, since IsCompleted is true for all three; a
            // call during a run does nothing.
            if (_uploadTask == null || _uploadTask.IsCompleted)
            {
                _uploadTask?.Dispose();
                _uploadTask = null;
                // Task.Run with an async delegate returns a task for the whole UploadTask, so
                // IsUploading stays true until the loop ends, not just until the first await.
                Task task = Task.Run(UploadTask);
                _uploadTask = task;
            }
        }

        /// <summary>
        /// アップロード中かどうかを返す
        /// </summary>
        /// <returns></returns>
        public bool IsUploading()
        {
            return _uploadTask != null && !_uploadTask.IsCompleted;
        }

        /// <summary>
        /// 現在のファイルを転送を行う
        /// </summary>
        private async Task UploadTask()
        {
            try
            {
                UploadStart?.Invoke(this, EventArgs.Empty);
                int transferCount = 0;
                int tooLongRecognitionCount = 0;
                while (true)
                {
                    // Each pass starts again from the first cache object, so progress depends on
                    // the deletions below removing finished work.
                    BackupFolderHelper helper = BackupFolderHelper.GetFirstUploadCacheObject();
                    if (helper == null)
                    {
                        var completedEventArgs = new CompletedEventArgs(transferCount, tooLongRecognitionCount);
                        UploadComplete?.Invoke(this, completedEventArgs);
                        break;
                    }
                    TranscribeInfo tInfo = helper.ReadTranscribeInfo();
                    if (tInfo != null)
                    {
                        // 自動音声認識依頼の場合
                        FileUpload fileUpload = new FileUpload()
                        {
                            UploadHelper = helper
                        };
                        await fileUpload.ConvertAndRequestAutoTranscribe(tInfo);
                        string coversionFilePath = tInfo.GetDictationFilePath();
                        // If the request throws, these deletions are skipped and the catch raises
                        // UploadError.
                        helper.DeleteTranscribeInfo();
                        helper.DeleteFile(new FileInfo(coversionFilePath));
                        continue;
                    }
                    IEnumerable<FileInfo> transFiles = helper.GetUploadTargetFiles();
                    foreach (FileInfo finfo in transFiles)
                    {
                        UploadFileChange?.Invoke(this, EventArgs.Empty);
                        // Only DSS_XML files whose header says encrypted get a password; every
                        // other file uploads with the empty string.
                        bool isTargetEncryption = IsTargetEncryption(finfo.FullName);
                        string password = string.Empty;
                        if (isTargetEncryption)
                        {
                            password = helper.CriptInfo.GetFolderPassword(finfo.FullName);
                            if (string.IsNullOrWhiteSpace(password))
                            {
                                if (RelationsResponse?.IsEncrypted == true)
                                {
                                    // When IsEncrypted is true, a blank folder password falls back
                                    // to the relation password; a blank relation password still
                                    // gives the empty string.
                                    string encryptionPassword = string.IsNullOrWhiteSpace(RelationsResponse.EncryptionPassword) ? string.Empty : RelationsResponse.EncryptionPassword;
                                    password = encryptionPassword;
                                }
                            }
                        }
                        bool isSuccessfulTransfer = false;
                        for (int retryCount = 0; retryCount < RETRY_MAX_COUNT; retryCount++)
                        {
                            // A fresh FileUpload per attempt, so the StatusCode and ErrorCode read
                            // below belong to this attempt.
                            FileUpload fileUpload = new FileUpload();
                            fileUpload.UploadHelper = helper;
                            DSS.UploadLib.UploadResult ret = await fileUpload.StartAsync(finfo.FullName, password);
                            if (ret.IsSuccess())
                            {
                                helper.DeleteFile(finfo);
                                isSuccessfulTransfer = true;
                                transferCount++;
                                if (fileUpload.IsTooLongToRecognition)
                                {
                                    tooLongRecognitionCount++;
                                }
                                break;
                            }
                            // A cloud error ends the whole run at once without retrying, leaving
                            // this file and the rest in the cache.
                            if (ret.IsError() && CloudCommLib.Utility.CloudErrorExtensions.IsCloudError(CloudApiErrorMessageHelper.ConvertUploadResultToCloudError(ret)))
                            {
                                UploadError?.Invoke(this, new UploadErrorEventArgs(ret, fileUpload.StatusCode, fileUpload.ErrorCode));
                                return;
                            }
                            // The sleep also follows the fifth failure, so a file that never
                            // succeeds spends five minutes (5 × 60,000 ms) asleep, blocking this
                            // thread, before UploadError.
                            Thread.Sleep(RETRY_INTERVAL_MS);
                        }
                        if (isSuccessfulTransfer == false)
                        {
                            // This error carries EventArgs.Empty, so handlers must test for
                            // UploadErrorEventArgs to tell a cloud error from retries running out
                            // or an exception.
                            UploadError?.Invoke(this, EventArgs.Empty);
                            return;
                        }
                        password = null;
                    }
                }
            }
            catch (Exception)
            {
                UploadError?.Invoke(this, EventArgs.Empty);
                // The task ends faulted, and StartUpload counts that as completed, so a later call
                // can start a fresh run.
                throw;
            }
        }

        /// <summary>
        /// セキュリティ対象ファイルである判定を行う
        /// </summary>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool IsTargetEncryption(string filePath)
        {
            bool isTargetEncryption = false;
            try
            {
                // The header library is initialized and finalized around each single check.
                DssHeaderControl.DssHeaderInitialize();
                using (DssHeaderControl dhc = DssHeaderControl.GetHeaderControl(filePath, false))
                {
                    if (dhc.FileFormat == DssFileFormat.DSS_XML)
                    {
                        isTargetEncryption = dhc.EncryptionStatus == DssEncryptStatus.Encrypted;
                    }
                }
                DssHeaderControl.DssHeaderFinalize();
            }
            catch (Exception)
            {
                // 異常時は、非対象とする。
            }
            // Any exception, including an unreadable header, gives false, so that file uploads
            // without a password.
            return isTargetEncryption;
        }
    }
}
