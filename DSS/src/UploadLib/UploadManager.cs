/*
 * Runs a batch of dictation files through optional backup, a copy into the upload cache and
 * optional deletion of the originals, and reports progress through UploadProgressEvent. A caller
 * first fills the target list with SetUploadTargetFiles or SetUploadTargetFilesDPM, sets
 * BackupHelper, Device and the option properties, and then calls one of the Execute methods. The
 * Execute methods share the per-run counters, the current phase and the current file name with the
 * Raise helpers, which turn them into an overall percentage. The job-data variants raise
 * EditJobEvent for each file, copy the file to a temporary folder, reload and save its properties
 * there, and back up and upload that edited copy instead of the original. Each step returns an
 * UploadResult, and an error or cancel from backup, temporary copy or upload stops the whole run
 * at once.
 */
using DSS.CommonGUILib;
using DSS.DictationLib;
using DSS.DictationXMLLib;
using DSS.DssFormat;
using DSS.FileOperationLib;
using DSS.FileOperationLib.Log;
using DSS.WorkflowLib;
using DorviRel.Utility.DPMDevice;
using DssAppCore.Upload;
using System;
using System.Collections.Generic;
using System.IO;

namespace DSS.UploadLib
{
    /// <summary>
    /// SpeechLink BackupList機能で使われているファイル転送処理を纏めたライブラリ
    /// DL部分をUploadに置き換えています
    /// </summary>
    public class UploadManager
    {
        // アップロード対象
        List<DictationReference> UploadDictations = new List<DictationReference>();

        /// <summary>
        /// Items handed to SetUploadTargetFilesDPM, kept as given; the DPM run matches them to
        /// targets by FileName to read each one's edit flag and its StorageDevicePath.
        /// </summary>
        private List<DPMUploadAudioItem> DPMUploadAudioItems = new List<DPMUploadAudioItem>();
        // 進捗イベント
        public event EventHandler<UploadProgressEventArgs> UploadProgressEvent;
        // 進捗デリゲート
        public delegate void UploadingEventHandler(object sender, UploadingEventArgs e);

        // jobデータ編集イベント
        public event EventHandler<EditJobEventArgs> EditJobEvent;

        // jobデータ編集
        public delegate void EditJobEventHandler(object sender, EditJobEventArgs e);

        // 進捗中の状態
        private UploadPhase _currentPhase;
        // キャンセルフラグ
        private volatile bool _isCanceled;
        /// <summary>
        /// Static, so every instance shares this one lock when it sets or clears _currentFileCopy.
        /// </summary>
        private static object _fileCopyLocker = new object();
        // コピー中のファイルコピー
        private FileCopyWrapper _currentFileCopy;

        // backup folder path
        public string BackupPath { get; set; }

        // download folder path
        public string DownloadPath { get; set; }

        // downloadfolder name 
        public string DownloadFolderName { get; set; }

        // Delete Original File
        public bool IsDeleteOriginal { get; set; }

        //Is Edit job data
        public bool IsEditJobData { get; set; }

        // BackupHelper
        public IBackupFolderHelper BackupHelper { get; set; }
        // Storage Device
        public DSS.DeviceOperation.Device Device { get; set; }

        // Target Count
        private int _targetCount;

        // Index
        private int _currentIndex;

        /// <summary>
        /// Set to true whenever a file is unreadable or not an upload target; no shown code sets it
        /// back to false, so once set it stays true on this instance.
        /// </summary>
        public bool IsWarnNonUploadFiles { get; private set; }

        public List<string> DeleteTaragetFiles { get; set; }

        public UploadManager()
        {
            UploadDictations = new List<DictationReference>();
            DPMUploadAudioItems = new List<DPMUploadAudioItem>();
        }

        // 現在処理中ファイル名
        private string _currentFilePath = string.Empty;

        /// <summary>
        /// Upload処理
        /// </summary>
        /// <returns></returns>
        public UploadResult ExecuteUpload()
        {
            // Assigned by every step, but each error or cancel is returned from inside the loop,
            // so reaching the end means no such result occurred.
            UploadResult result = UploadResult.Success;

            // _targetCount and _currentIndex feed CalcTotalPercent, so the index must advance once
            // per finished item for the bar to move on to the next file's share.
            _targetCount = this.UploadDictations.Count;
            _currentIndex = 0;

            foreach (var item in this.UploadDictations)
            {
                _currentFilePath = item.FileName;
                _currentPhase = UploadPhase.None;

                //フォルダコピー時の進捗バー表示
                RaiseProgressPhaseStart();

                // アップロードファイル名取得
                string uploadFileName = string.Empty;
                // For a target file uploadFileName becomes the source directory plus the name with
                // a minute-second suffix; otherwise it stays the item's full FilePath, and that
                // path is still used as the backup name below.
                bool needUpload = CheckAndConvertUploadFileName(item, out uploadFileName);
                if (!needUpload)
                {
                    IsWarnNonUploadFiles = true;
                }

                // バックアップファイルパス
                var backupSrcFilePath = item.FilePath;
                // When no backup is made, the upload reads the original file directly.
                var backupFilePath = backupSrcFilePath;
                // バックアップ
                if (BackupHelper.IsNeedBackup)
                {
                    // On success backupFilePath points at the new backup copy, so the upload below
                    // reads the backup rather than the original.
                    result = BackupProc(backupSrcFilePath, uploadFileName, out backupFilePath);
                    if (result.IsError() || result.IsCanceld())
                    {
                        return result;
                    }
                }

                // Files that are not upload targets still get backed up above, and only then may
                // be deleted below.
                if (needUpload == true)
                {
                    //jobdataの編集無で、外部暗号化されているファイルをアップロードする場合はタグ情報をつける
                    BackupHelper.WriteCriptInfoForUpload();
                    // アップロード
                    result = UploadProc(backupFilePath, uploadFileName);
                    if (result.IsError() || result.IsCanceld())
                    {
                        return result;
                    }
                }

                // バックアップ成功後、元ファイルを削除する場合
                if (IsDeleteOriginal && (needUpload || BackupHelper.IsNeedBackup))
                {
                    // The delete result is not checked; the loop carries on to the next item.
                    result = DeleteOriginalFileProc(item.FilePath, this.Device);
                }

                // Advanced for every item, including non-target ones, so the progress share per
                // file stays steady.
                _currentIndex++;
            }

            // Raising the finish event with phase Complete and index equal to the count lets the
            // percentage reach its cap of 100.
            _currentPhase = UploadPhase.Complete;
            RaiseProgressPhseFinish();
            System.Threading.Thread.Sleep(1000);

            // Any result left from the last delete is dropped and the run reports Success.
            result = UploadResult.Success;

            return result;
        }

        /// <summary>
        /// UploadMail処理
        /// </summary>
        /// <returns></returns>
        public UploadResult ExecuteUploadMail()
        {
            // Same loop as ExecuteUpload but with no backup step, so uploads read straight from
            // the original files.
            UploadResult result = UploadResult.Success;

            _targetCount = this.UploadDictations.Count;
            _currentIndex = 0;

            foreach (var item in this.UploadDictations)
            {
                _currentFilePath = item.FileName;
                _currentPhase = UploadPhase.None;

                //フォルダコピー時の進捗バー表示
                RaiseProgressPhaseStart();

                // アップロードファイル名取得
                string uploadFileName = string.Empty;
                bool needUpload = CheckAndConvertUploadFileName(item, out uploadFileName);
                if (!needUpload)
                {
                    IsWarnNonUploadFiles = true;
                }

                // バックアップファイルパス
                var backupSrcFilePath = item.FilePath;

                // Non-target files are not uploaded, yet the delete below still runs for them
                // whenever IsDeleteOriginal is set, because no backup or upload condition guards
                // it here.
                if (needUpload == true)
                {
                    //jobdataの編集無で、外部暗号化されているファイルをアップロードする場合はタグ情報をつける
                    BackupHelper.WriteCriptInfoForUpload();
                    // アップロード
                    result = UploadProc(item.FilePath, uploadFileName);
                    if (result.IsError() || result.IsCanceld())
                    {
                        return result;
                    }
                }

                // バックアップ成功後、元ファイルを削除する場合
                if (IsDeleteOriginal)
                {
                    // The delete result is not checked and the loop goes on.
                    result = DeleteOriginalFileProc(item.FilePath, this.Device);
                }

                _currentIndex++;
            }

            _currentPhase = UploadPhase.Complete;
            RaiseProgressPhseFinish();
            System.Threading.Thread.Sleep(1000);

            result = UploadResult.Success;

            return result;
        }
        /// <summary>
        /// Upload処理_JobEdit付
        /// </summary>
        /// <returns></returns>
        public UploadResult ExecuteUploadWithEditJobData()
        {
            // Only target files are processed; each one goes through edit, temporary copy, reload,
            // backup, upload, optional delete and temporary cleanup in that order.
            UploadResult result = UploadResult.Success;

            _targetCount = this.UploadDictations.Count;
            _currentIndex = 0;

            foreach (var item in this.UploadDictations)
            {
                _currentFilePath = item.FileName;
                _currentPhase = UploadPhase.None;

                RaiseProgressPhaseStart();

                // 対象外ファイルはスキップ
                bool isUploadTargetFile = IsUploadTargetFile(item);
                // Non-target files get no backup, upload or delete, and the index increment sits
                // inside the else branch, so they do not advance _currentIndex.
                if (!isUploadTargetFile)
                {
                    IsWarnNonUploadFiles = true;
                }
                else
                {
                    //アップロードアイテムを復元
                    var editJobItem = new DictationReference((WorkItemProperties)item);

                    //jobone編集とシステム情報つける
                    JobDataEdit(editJobItem, EditJobDataCommonDialog.StyleType.Upload, Path2.GetDrivePath(editJobItem.FilePath), "", false);

                    //コピー先をTempフォルダにする
                    string tmpPath;
                    // The temporary copy takes the edited file name, so later steps see the name
                    // the user chose in the edit dialog.
                    result = CopyProcToTemporary(item.FilePath, editJobItem.EditedFileName, out tmpPath);
                    if (result.IsError() || result.IsCanceld())
                    {
                        return result;
                    }

                    WorkItemProperties origItem = null;
                    WorkItemProperties overwriteItem = null;
                    //読み込み直し(この時データベースからJobdataの情報を取り込まない)
                    DictationItemWithoutConvert_viaTemporary(tmpPath, editJobItem, ref overwriteItem, out origItem);

                    // バックアップファイル名
                    var backupFileName = ConvertUploadFileNameFromRenamedFileName(item, editJobItem.EditedFileName);

                    // バックアップ
                    var backupFilePath = tmpPath;
                    // Without a backup, backupFilePath stays at the temporary copy and the upload
                    // reads from there.
                    if (BackupHelper.IsNeedBackup)
                    {
                        // The backup is copied from the edited temporary file; item.FilePath only
                        // serves as the fallback value of backupFilePath.
                        result = BackupProcFromTemporary(item.FilePath, backupFileName, tmpPath, out backupFilePath);
                        if (result.IsError() || result.IsCanceld())
                        {
                            return result;
                        }
                    }

                    if (isUploadTargetFile == true)
                    {
                        //jobdataの編集無で、外部暗号化されているファイルをアップロードする場合はタグ情報をつける
                        BackupHelper.WriteCriptInfoForUpload();
                        // アップロード
                        result = UploadProc(backupFilePath, backupFileName);
                        if (result.IsError() || result.IsCanceld())
                        {
                            return result;
                        }
                    }
                    // バックアップ成功後、元ファイルを削除する場合
                    if (IsDeleteOriginal)
                    {
                        // The original is deleted only after the upload has returned without error
                        // or cancel.
                        result = DeleteOriginalFileProc(item.FilePath, this.Device);
                    }


                    // Removes the whole temporary download folder, which is the folder
                    // CopyProcToTemporary wrote this item into.
                    FileOperator.DeleteFiolder(Path.GetDirectoryName(tmpPath), true);
                    // The index goes up only here, inside the target branch.
                    _currentIndex++;

                }

            }

            _currentPhase = UploadPhase.Complete;
            RaiseProgressPhseFinish();
            System.Threading.Thread.Sleep(1000);

            result = UploadResult.Success;

            return result;
        }

        /// <summary>
        /// Upload処理_JobEdit付(DPM)
        /// </summary>
        /// <returns></returns>
        public UploadResult ExecuteUploadWithEditJobDataDPM()
        {
            // DPM variant: per item it chooses between the edited path and the plain backup path,
            // then always uploads and optionally deletes both the local copy and the matching
            // device file.
            UploadResult result = UploadResult.Success;

            _targetCount = this.UploadDictations.Count;
            _currentIndex = 0;

            foreach (var item in this.UploadDictations)
            {
                _currentFilePath = item.FileName;
                _currentPhase = UploadPhase.None;

                RaiseProgressPhaseStart();

                // plugin設定の値を取得
                bool isEditJobData = IsEditJobData;
                // Starting from the IsEditJobData setting, a matching DPM item can only switch
                // editing on: the value ends up true when the setting is on or any item with the
                // same FileName has its flag set.
                foreach (var dictationItem in DPMUploadAudioItems)
                {
                    if (item.FileName == dictationItem.FileName)
                    {
                        if (dictationItem.IsEditJobData)
                        {
                            isEditJobData = dictationItem.IsEditJobData;//設定値が編集有で、該当ファイルが編集有の場合のみバックアップ・編集バックアップ両方対応
                            break;
                        }
                    }
                }

                // Cleared for every item so the cleanup at the end can tell whether a temporary
                // file was made.
                var tmpPath = string.Empty;
                var backupSrcFilePath = string.Empty;
                var backupFilePath = string.Empty;
                var backupFileName = string.Empty;

                // Edit branch: mirrors ExecuteUploadWithEditJobData for one item, leaving
                // backupFilePath and backupFileName ready for the shared upload step below.
                if (isEditJobData)
                {
                    //アップロードアイテムを復元
                    var editJobItem = new DictationReference((WorkItemProperties)item);

                    //jobone編集とシステム情報つける
                    JobDataEdit(editJobItem, EditJobDataCommonDialog.StyleType.Upload, Path2.GetDrivePath(editJobItem.FilePath), "", false);

                    //導入案件など
                    //OKボタンで失敗していたら業務メタ情報(内容名、作成者、メモ)を空にしているため
                    //AuthIDがなければ失敗したとみなし、Uploadが成功でも再編集無しで削除するように変更
                    if (string.IsNullOrEmpty(editJobItem.AuthorID))
                    {
                        Logging.Debug("UploadManager", "ExecuteUploadWithEditJobDataDPM", "ユーザによってCancelされたか、EditJobdeataが失敗している " + editJobItem.FileName);
                        FileOperator.DeleteFiolder(Path.GetDirectoryName(editJobItem.FilePath), true);
                        break;
                    }

                    //コピー先をTempフォルダにする
                    result = CopyProcToTemporary(item.FilePath, editJobItem.EditedFileName, out tmpPath);
                    if (result.IsError() || result.IsCanceld())
                    {
                        return result;
                    }

                    WorkItemProperties origItem = null;
                    WorkItemProperties overwriteItem = null;
                    //読み込み直し(この時データベースからJobdataの情報を取り込まない)
                    DictationItemWithoutConvert_viaTemporary(tmpPath, editJobItem, ref overwriteItem, out origItem);

                    // バックアップファイル名
                    backupFileName = ConvertUploadFileNameFromRenamedFileName(item, editJobItem.EditedFileName);

                    // バックアップ
                    backupSrcFilePath = item.FilePath;
                    // With no backup, the upload reads the edited temporary copy.
                    backupFilePath = tmpPath;
                    if (BackupHelper.IsNeedBackup)
                    {
                        result = BackupProcFromTemporary(backupSrcFilePath, backupFileName, tmpPath, out backupFilePath);
                        if (result.IsError() || result.IsCanceld())
                        {
                            return result;
                        }
                    }
                }
                else
                {
                    // Plain branch: the same name rule as ExecuteUpload, so for a target file the
                    // backup and upload use the minute-second suffixed name, and for any other
                    // file the item's full path.
                    backupSrcFilePath = item.FilePath;
                    backupFilePath = backupSrcFilePath;
                    backupFileName = string.Empty;
                    // The return value is ignored, so in this method non-target files are still
                    // uploaded, under their original path name.
                    CheckAndConvertUploadFileName(item, out backupFileName); //カウントアップバックアップ用のファイル名
                    // バックアップ
                    if (BackupHelper.IsNeedBackup)
                    {
                        result = BackupProc(backupSrcFilePath, backupFileName, out backupFilePath);
                        if (result.IsError() || result.IsCanceld())
                        {
                            return result;
                        }
                    }
                }

                //jobdataの編集無で、外部暗号化されているファイルをアップロードする場合はタグ情報をつける
                BackupHelper.WriteCriptInfoForUpload();
                // アップロード
                result = UploadProc(backupFilePath, backupFileName);
                // Upload runs in both branches without a target check.
                if (result.IsError() || result.IsCanceld())
                {
                    return result;
                }

                // バックアップ成功後、元ファイルを削除する場合
                if (IsDeleteOriginal)
                {
                    // First deletes the local file, then every device file whose DPM item shares
                    // the dictation's FileName; only the last delete result stays in result.
                    result = DeleteOriginalFileProc(item.FilePath, this.Device);
                    // Matching is by file name only, so several DPM entries with one name all have
                    // their StorageDevicePath deleted.
                    foreach (var downloadlink in DPMUploadAudioItems)
                    {
                        if (item.FileName == downloadlink.FileName)
                        {
                            result = DeleteOriginalFileProc(downloadlink.StorageDevicePath, this.Device);
                        }
                    }
                }

                // tmpPath is set only in the edit branch, so cleanup is limited to that case.
                if (isEditJobData)
                {
                    FileOperator.DeleteFiolder(Path.GetDirectoryName(tmpPath), true);
                }


                _currentIndex++;
            }

            _currentPhase = UploadPhase.Complete;
            RaiseProgressPhseFinish();
            System.Threading.Thread.Sleep(1000);

            result = UploadResult.Success;

            return result;
        }

        /// <summary>
        /// job data edit
        /// </summary>
        /// <param name="workItem"></param>
        /// <param name="styleType"></param>
        /// <param name="deviceDrive"></param>
        /// <param name="password"></param>
        /// <param name="save"></param>
        /// <returns>Result Code</returns>
        private ResultCode JobDataEdit(WorkItemProperties workItem, EditJobDataCommonDialog.StyleType styleType, string deviceDrive, string password, bool save)
        {
            // Without a work item no event is raised.
            if (workItem == null)
            {
                return ResultCode.Failure_NoTargettedFile;
            }

            // Stays Failure when nobody subscribes to EditJobEvent or a handler throws, since the
            // exception is swallowed.
            ResultCode ret = ResultCode.Failure;

            try
            {
                //
                // 通知 job dataの編集
                //
                if (this.EditJobEvent != null)
                {
                    // Handlers edit the work item in place and report through args.Result, which
                    // is read once they return.
                    EditJobEventArgs args = new EditJobEventArgs(workItem, styleType, deviceDrive, password, save);
                    EditJobEvent(this, args);
                    ret = args.Result;
                }
            }
            catch (Exception)
            {
            }

            return ret;
        }
        /// <summary>
        /// new DictationItemを一時フォルダで再読み込みし、ダウンロード中データと紐づけ直す
        /// </summary>
        /// <param name="destPath">ファイルパス</param>
        /// <param name="workItem">元ファイルのデータ</param>
        /// <param name="overwriteItem">ダウンロード中データと入れ替える</param>
        /// <param name="newItem">再読み込みしたネストデータ</param>
        /// <returns></returns>
        private ResultCode DictationItemWithoutConvert_viaTemporary(string destPath, WorkItemProperties workItem, ref WorkItemProperties overwriteItem, out WorkItemProperties newItem)
        {
            // newItem is null on the early failure return, and overwriteItem is then left as the
            // caller passed it.
            newItem = null;
            ResultCode ret = ResultCode.Failure;

            // DictationMigrationに移したデータを取得
            DictationReference workDictation;
            // Reads the temporary copy as a dictation; if that fails, nothing is saved and Failure
            // is returned.
            if (FileOperation.GetDictationFromPath(destPath, out workDictation, DSSLicenseIDCheck.None, true) != ResultCode.Success)
            {
                return ret;
            }
            // The caller gets the dictation read from the temporary path through this ref
            // parameter.
            overwriteItem = workDictation;

            //データをLoadし直す
            FileOperationProcessor.MakeNewDictationProperty(new FileInfo(destPath), out newItem, true, false, DSSLicenseIDCheck.None, false);

            //ファイルダウンロードの結果
            newItem.DownloadDate = workItem.DownloadDate;

            // For DCT, DSS and ORGTGFoot files the created and completed dates are kept as read
            // from the reloaded file; for every other format they are taken from the pre-edit
            // item.
            if (workItem.FileFormat != DssFileFormat.DCT && workItem.FileFormat != DssFileFormat.DSS && workItem.FileFormat != DssFileFormat.ORGTGFoot)
            {
                //時刻復元
                newItem.CreatedDate = workItem.CreatedDate;
                //復元しろし
                newItem.CompletedDate = workItem.CompletedDate;
            }

            //改めて、「ファイルコピーの結果」の状態を保存しておく。
            DictationXML dictationXML = new DictationXML(newItem.FilePath, newItem.ObjectKind);
            // The XML is locked around SaveAll so the reloaded properties are written in one go
            // before CopyJobData reads them back.
            dictationXML.Lock();
            dictationXML.SaveAll(newItem);
            dictationXML.Unlock();

            //jobone編集でプロパティ値を更新しちゃうので、データベース補正はbackup完了後で。
            ret = CopyJobData(newItem, workItem);

            return ret;
        }

        ///	<summary>
        ///	DictationMigrationに入力されているものをDictaitionTableに上書き保存しにいく
        ///	</summary>
        ///	<param name="workItem">DictationMigrationから上書きされちゃうもの</param>
        ///	<param name="origItem">上書きしちゃうもの</param>
        protected ResultCode CopyJobData(WorkItemProperties workItem, WorkItemProperties origItem)
        {
            // Returns Failure_NoTargettedFile for a null target; origItem is not checked here.
            if (workItem == null)
            {
                return ResultCode.Failure_NoTargettedFile;
            }

            // Stays Failure if anything throws before UpdateDictationInfo returns, since the outer
            // catch swallows the exception.
            ResultCode ret = ResultCode.Failure;	// 戻り値
            DssHeaderResult headerResult = DssHeaderResult.S_OK;

            try
            {
                // Locks and loads the management data first so UpdateDictationInfo works against
                // the stored state of the file.
                DictationXML dictationXML = new DictationXML(workItem.FilePath, workItem.ObjectKind);
                dictationXML.Lock();
                dictationXML.LoadFromManageFile();
                bool isDictationUpdate;
                bool result = false;
                try
                {

                    //ロック解除によせて書く処理
                    if (workItem.IsLocked && origItem.IsLocked)
                    {
                        // Runs only when both items are locked: clears the file's read-only bit,
                        // sets the header flag to Normal and marks workItem unlocked, so the
                        // update below can write to the file.
                        System.IO.FileAttributes attribute;
                        attribute = System.IO.File.GetAttributes(workItem.FilePath);
                        // Removes only the read-only bit and keeps the rest; e.g. ReadOnly|Archive
                        // becomes Archive.
                        attribute &= ~System.IO.FileAttributes.ReadOnly;
                        System.IO.File.SetAttributes(workItem.FilePath, attribute);

                        // Any failure in this unlock step is swallowed, and the update below still
                        // runs.
                        DssHeaderControl.GetHeaderControl(workItem.FilePath, false).AttributeFlag = DssAttributeFlag.Normal;
                        workItem.IsLocked = false;
                    }

                }
                catch (Exception)
                {
                }

                // JobdataEditで設定した項目に、PublicDictationのデータから作成したワークアイテムの項目を上書き
                ret = FileOperation.Instance.Processor.UpdateDictationInfo(origItem, workItem, dictationXML, out isDictationUpdate, out result, true, out headerResult);

                dictationXML.Unlock();
            }
            catch (Exception)
            {
            }

            // On success this is the result of UpdateDictationInfo, in which the values of
            // origItem are written over the reloaded workItem.
            return ret;
        }


        /// <summary>
        /// アップロード対象ファイルを設定します
        /// </summary>
        /// <param name="files"></param>
        public UploadResult SetUploadTargetFiles(List<string> files)
        {
            // Appends to the existing list without clearing it, so repeated calls accumulate
            // targets, and the empty check counts all of them.
            UploadResult result = UploadResult.Success;

            foreach (var file in files)
            {
                DictationReference dictation = null;

                // With a device attached in VPN mode the file is read by the device-specific
                // loader; in every other case the common path loader is used.
                if (this.Device != null)
                {
                    if (RemoteSession.IsVpnMode == true)
                    {
                        GetDictationFromDevicePath(file, out dictation);
                    }
                    else
                    {
                        FileOperation.GetDictationFromPath(file, out dictation, DSSLicenseIDCheck.None, false);
                    }
                }
                else
                {
                    FileOperation.GetDictationFromPath(file, out dictation, DSSLicenseIDCheck.None, false);
                }

                // A file that cannot be read as a dictation is left out and reported like a
                // non-target file.
                if (dictation == null)
                {
                    IsWarnNonUploadFiles = true;
                    continue;
                }
                UploadDictations.Add(dictation);
            }

            // NoTargetFiles is returned only when no file at all could be read; partial failures
            // still return Success with the warning flag set.
            if (UploadDictations.Count == 0)
            {
                result = UploadResult.NoTargetFiles;
            }

            return result;
        }

        /// <summary>
        /// アップロード対象ファイルを設定します(DPM用)
        /// </summary>
        /// <param name="files"></param>
        public UploadResult SetUploadTargetFilesDPM(List<DPMUploadAudioItem> files)
        {
            // Reads each item from its DownloadFilePath; unreadable items set the warning flag and
            // are left out of UploadDictations.
            UploadResult result = UploadResult.Success;

            foreach (var file in files)
            {
                DictationReference dictation = null;
                FileOperation.GetDictationFromPath(file.DownloadFilePath, out dictation, DSSLicenseIDCheck.None, false);
                if (dictation == null)
                {
                    IsWarnNonUploadFiles = true;
                    continue;
                }
                UploadDictations.Add(dictation);
            }
            // The full list is stored, unreadable items included, because the DPM run looks
            // entries up by file name.
            DPMUploadAudioItems = files;

            if (UploadDictations.Count == 0)
            {
                result = UploadResult.NoTargetFiles;
            }

            return result;
        }

        /// <summary>
        /// デバイス上のファイルからディクテーションを取得します(VPN接続時)
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="dictationReference"></param>
        /// <returns></returns>
        private ResultCode GetDictationFromDevicePath(string filePath, out DictationReference dictationReference)
        {
            // Leaves dictationReference null on failure, which SetUploadTargetFiles treats as an
            // unreadable file.
            dictationReference = null;
            WorkItemProperties workItem;
            if (!FileOperationProcessor.MakeNewDictationPropertyWithoutIndex_DeviceVpn(filePath, out workItem, false, false))
            {
                return ResultCode.Failure;
            }
            dictationReference = new DictationReference(workItem);
            return ResultCode.Success;
        }

        /// <summary>
        /// IsDictationProeprtyより厳し目で行いました
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool IsFileAllowUpload(DictationReference item)
        {
            // Requires both an accepted format and the accepted license.
            bool result = false;
            if (IsFileExtenstionAllowUpload(item) == true && IsLicenseAllowUpload(item) == true)
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// 拡張子がアップロードしていいファイルだった場合 = true
        /// それ以外 = false
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool IsFileExtenstionAllowUpload(DictationReference item)
        {
            bool result;
            // Only DCT, DSS, WAV and MP3 pass; any other format, ORGTGFoot included, is refused.
            switch (item.FileFormat)
            {
                case DssFileFormat.DCT:
                case DssFileFormat.DSS:
                case DssFileFormat.WAV:
                case DssFileFormat.MP3:
                    result = true;
                    break;
                default:
                    result = false;
                    break;
            }
            return result;
        }

        /// <summary>
        /// ライセンスがアップロードしてもいいライセンスだった場合 = true
        /// それ以外 = false
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool IsLicenseAllowUpload(DictationReference item)
        {
            // Only the SecureDictation license passes.
            return (item.LicenseID == DssLicenseID.SecureDictation);
        }

        /// <summary>
        /// 処理状況がアップロードしていいステイタスだった場合 = true
        /// それ以外 = false
        /// </summary>
        /// <param name="item"></param>
        /// <returns></returns>
        private bool IsStatusAllowUpload(DictationReference item)
        {
            // Accepts exactly three pairs: Editing with Fixed, EditedCompleted with Fixed, and
            // EditedCompleted with Rejected.
            bool result = false;
            if ((item.DictationProcess == DictationProcess.Editing // 編集中
                && item.DictationStatus == DictationStatus.Fixed) // 確定
                || (item.DictationProcess == DictationProcess.EditedCompleted // 完了
                && item.DictationStatus == DictationStatus.Fixed) // 確定
                || (item.DictationProcess == DictationProcess.EditedCompleted // 完了
                && item.DictationStatus == DictationStatus.Rejected)) // 差戻し
            {
                result = true;
            }
            return result;
        }

        /// <summary>
        /// アップロード処理
        /// </summary>
        private UploadResult UploadProc(string sourceFilePath, string uploadFileName)
        {
            // A cancel flag set earlier makes this step return before any progress event or copy.
            if (_isCanceled == true)
            {
                return UploadResult.DownloadCanceled;
            }
            // The phase set here decides which slice of the file's progress share CalcTotalPercent
            // fills while the copy runs.
            _currentPhase = UploadPhase.CopyToUploadCache;
            RaiseProgressPhaseStart();

            try
            {
                string srcPath = sourceFilePath;

                // コピーファイルはファイル名を上書きします
                string destPath = BackupHelper.GetUploadCacheFilePath(uploadFileName);
                // The folder of the cache path is created first, since the copy needs it to exist.
                string destDir = Path.GetDirectoryName(destPath);
                UploadResult result = this.CreateBackupFolder(destDir);
                if (result.IsError())
                {
                    // A folder creation failure is reported as ErrorMoveToDownloadFolder, not as a
                    // cache copy error.
                    return UploadResult.ErrorMoveToDownloadFolder;
                }

                // A new wrapper is made per copy; its progress events come back through
                // FileCopyUpdateProgress, which can also pass on a cancel.
                FileCopyWrapper fileCopy = new FileCopyWrapper();

                fileCopy.UpdateProgressEvent += FileCopyUpdateProgress;
                lock (_fileCopyLocker)
                {
                    _currentFileCopy = fileCopy;
                }

                // Passing this makes the manager the owner object that FileCopyUpdateProgress
                // reads back from the event arguments.
                result = fileCopy.FileCopy(this, srcPath, destPath);

                try
                {
                    // Clears read-only on the copy, which may carry the source's attribute; a
                    // failure here is ignored and does not change the result.
                    FileInfo destNew = new FileInfo(destPath);
                    destNew.IsReadOnly = false;
                }
                catch
                {
                }
                lock (_fileCopyLocker)
                {
                    _currentFileCopy = null;
                }
                // A copy error maps to ErrorCopyUploadCache, while an exception anywhere in the
                // try maps to ErrorMoveToDownloadFolder.
                return result.IsError() ? UploadResult.ErrorCopyUploadCache : UploadResult.Success;
            }
            catch (Exception)
            {
                return UploadResult.ErrorMoveToDownloadFolder;
            }
            finally
            {
                // Runs on every path after the phase started, early error returns included, so a
                // phase finish event follows each phase start.
                RaiseProgressPhseFinish();
            }
        }

        /// <summary>
        /// バックアップフォルダを作成します
        /// </summary>
        public UploadResult CreateBackupFolder(string backupRootPath)
        {
            // Used for every destination folder, not only backups; both a false return and an
            // exception yield ErrorCreateBackupFolder.
            UploadResult result = UploadResult.Success;

            try
            {
                // CreateFolder is also called when the folder already exists, and only its false
                // return counts as an error.
                if (!FileOperator.CreateFolder(backupRootPath))
                {
                    result = UploadResult.ErrorCreateBackupFolder;
                }
            }
            catch (Exception)
            {
                result = UploadResult.ErrorCreateBackupFolder;
            }

            return result;
        }


        /// <summary>
        /// ターゲットでのファイル存在チェック
        /// 同名のタイムスタンプ有ファイルが存在する場合は、
        /// 「同名_タイムスタンプ.dss」のパスが返る
        /// </summary>
        /// <param name="srcFilePath"></param>
        /// <param name="targetPath"></param>
        /// <param name="renamedFilePath"></param>
        /// <returns></returns>
        public UploadResult SearchTargetFile(string srcFilePath, string targetPath, out string renamedFilePath)
        {
            // renamedFilePath stays empty when the target folder is missing.
            renamedFilePath = string.Empty;

            // A missing target folder counts as a check error, not as file absent.
            if (!Directory.Exists(targetPath)) return UploadResult.ErrorFileCheck;

            bool exist;
            bool error;

            // The helper reports an error separately from existence, and the error takes priority
            // over the exist flag.
            exist = FileOperator.IsExistSameFile(srcFilePath, targetPath, out renamedFilePath, out error);
            //ファイルが存在するかどうかをチェック(ドラッグ&ドロップ操作対策強化版)
            if (error)
            {
                return UploadResult.ErrorFileCheck;
            }
            if (!exist)
            {
                return UploadResult.SameFileNotExist;
            }
            else
            {
                return UploadResult.SameFileExist;
            }
        }

        /// <summary>
        /// バックアップ処理
        /// </summary>
        private UploadResult BackupProc(string sourceFilePath, string backupFileName, out string backupFilePath)
        {
            // Defaults to the source path so that on cancel the caller still holds a usable path.
            backupFilePath = sourceFilePath;
            if (_isCanceled == true)
            {
                return UploadResult.DownloadCanceled;
            }
            // Backup gets its own phase so the progress bar shows it as a separate stage of the
            // file.
            _currentPhase = UploadPhase.Backup;
            RaiseProgressPhaseStart();

            try
            {
                string srcPath = sourceFilePath;

                // バックアップファイルパス
                backupFilePath = BackupHelper.GetBackupFilePath(backupFileName);
                // The folder comes from whatever path BackupHelper builds for the given name.
                string destDir = Path.GetDirectoryName(backupFilePath);

                UploadResult result = this.CreateBackupFolder(destDir);
                if (result.IsError())
                {
                    return UploadResult.ErrorCopyBackup;
                }

                FileCopyWrapper fileCopy = new FileCopyWrapper();

                fileCopy.UpdateProgressEvent += FileCopyUpdateProgress;
                lock (_fileCopyLocker)
                {
                    _currentFileCopy = fileCopy;
                }

                // With a device in VPN mode the source is read through the remote copy; otherwise
                // a normal file copy is used.
                if (this.Device != null)
                {
                    if (RemoteSession.IsVpnMode == true)
                    {
                        result = fileCopy.FileCopyFromRemote(this, srcPath, backupFilePath);
                    }
                    else
                    {
                        result = fileCopy.FileCopy(this, srcPath, backupFilePath);
                    }
                }
                else
                {
                    result = fileCopy.FileCopy(this, srcPath, backupFilePath);
                }

                try
                {
                    FileInfo destNew = new FileInfo(backupFilePath);
                    destNew.IsReadOnly = false;
                }
                catch
                {
                }

                lock (_fileCopyLocker)
                {
                    _currentFileCopy = null;
                }
                // Both a copy error and an exception are reported as ErrorCopyBackup.
                return result.IsError() ? UploadResult.ErrorCopyBackup : UploadResult.Success;
            }
            catch (Exception)
            {
                return UploadResult.ErrorCopyBackup;
            }
            finally
            {
                RaiseProgressPhseFinish();
            }
        }
        /// <summary>
        /// Copies a source file into a fixed download folder under the system temp path, named
        /// after the edited file name, and reports progress under the Backup phase.
        /// </summary>
        private UploadResult CopyProcToTemporary(string sourceFilePath, string editedFileName, out string tmpFilePath)
        {
            tmpFilePath = sourceFilePath;
            if (_isCanceled == true)
            {
                return UploadResult.DownloadCanceled;
            }
            _currentPhase = UploadPhase.Backup;
            RaiseProgressPhaseStart();

            try
            {
                string srcPath = sourceFilePath;
                // Every item uses this same folder, which the callers delete after each item.
                string destDir = FileOperationLib.Path2.Combine(Path.GetTempPath(), "OBVOZA\\DorviRel\\Download");

                UploadResult result = this.CreateBackupFolder(destDir);
                if (result.IsError())
                {
                    return UploadResult.ErrorCopyBackup;
                }
                // A file already in the folder with the same edited name is the copy target.
                string destPath = System.IO.Path.Combine(destDir, editedFileName);
                tmpFilePath = destPath;

                FileCopyWrapper fileCopy = new FileCopyWrapper();

                fileCopy.UpdateProgressEvent += FileCopyUpdateProgress;
                lock (_fileCopyLocker)
                {
                    _currentFileCopy = fileCopy;
                }

                if (this.Device != null)
                {
                    if (RemoteSession.IsVpnMode == true)
                    {
                        result = fileCopy.FileCopyFromRemote(this, srcPath, destPath);
                    }
                    else
                    {
                        result = fileCopy.FileCopy(this, srcPath, destPath);
                    }
                }
                else
                {
                    result = fileCopy.FileCopy(this, srcPath, destPath);
                }

                try
                {
                    FileInfo destNew = new FileInfo(destPath);
                    destNew.IsReadOnly = false;
                }
                catch
                {
                }

                lock (_fileCopyLocker)
                {
                    _currentFileCopy = null;
                }
                return result.IsError() ? UploadResult.ErrorCopyBackup : UploadResult.Success;
            }
            catch (Exception)
            {
                return UploadResult.ErrorCopyBackup;
            }
            finally
            {
                RaiseProgressPhseFinish();
            }
        }
        /// <summary>
        /// バックアップ処理(temporaryから)
        /// </summary>
        private UploadResult BackupProcFromTemporary(string sourceFilePath, string backupFileName, string tempFilePath, out string backupFilePath)
        {
            // sourceFilePath is used only as the default for backupFilePath; the data copied comes
            // from tempFilePath.
            backupFilePath = sourceFilePath;
            if (_isCanceled == true)
            {
                return UploadResult.DownloadCanceled;
            }
            _currentPhase = UploadPhase.Backup;
            RaiseProgressPhaseStart();

            try
            {

                // バックアップファイルパス
                backupFilePath = BackupHelper.GetBackupFilePath(backupFileName);
                string destDir = Path.GetDirectoryName(backupFilePath);

                UploadResult result = this.CreateBackupFolder(destDir);
                if (result.IsError())
                {
                    return UploadResult.ErrorCopyBackup;
                }

                FileCopyWrapper fileCopy = new FileCopyWrapper();

                fileCopy.UpdateProgressEvent += FileCopyUpdateProgress;
                lock (_fileCopyLocker)
                {
                    _currentFileCopy = fileCopy;
                }

                // Always a local copy, since the temporary file sits on this machine even when the
                // original is on a remote device.
                result = fileCopy.FileCopy(this, tempFilePath, backupFilePath);

                try
                {
                    FileInfo destNew = new FileInfo(backupFilePath);
                    destNew.IsReadOnly = false;
                }
                catch
                {
                }

                lock (_fileCopyLocker)
                {
                    _currentFileCopy = null;
                }
                return result.IsError() ? UploadResult.ErrorCopyBackup : UploadResult.Success;
            }
            catch (Exception)
            {
                return UploadResult.ErrorCopyBackup;
            }
            finally
            {
                RaiseProgressPhseFinish();
            }
        }


        /// <summary>
        /// アップロード対象ファイルであるか
        /// </summary>
        /// <param name="sourceFileRef"></param>
        /// <returns></returns>
        private bool IsUploadTargetFile(DictationReference sourceFileRef)
        {
            // A file must pass the format and license checks and have a non-blank AuthorID.
            if (IsFileAllowUpload(sourceFileRef) == false)
            {
                return false;
            }
            else if (string.IsNullOrWhiteSpace(sourceFileRef.AuthorID))
            {
                // Whitespace-only author IDs count as missing.
                return false;
            }

            return true;
        }

        /// <summary>
        /// アップロードファイル取得
        /// </summary>
        /// <param name="sourceFileRef"></param>
        /// <returns></returns>
        private string ConvertUploadFileName(DictationReference sourceFileRef)
        {
            // Applies the renamed-name rule with the file's own current name.
            return ConvertUploadFileNameFromRenamedFileName(sourceFileRef, sourceFileRef.FileName);
        }
        /// <summary>
        /// リネーム時にアップロードファイル名取得
        /// </summary>
        /// <param name="sourceFileRef"></param>
        /// <param name="newName"></param>
        /// <returns></returns>
        private string ConvertUploadFileNameFromRenamedFileName(DictationReference sourceFileRef, string newName)
        {
            // Keeps the source directory and appends the created time's minutes and seconds; e.g.
            // newName A.dss with CreatedDate 10:07:42 gives A_0742.dss in the source folder.
            return Path.Combine(Path.GetDirectoryName(sourceFileRef.FilePath), Path.GetFileNameWithoutExtension(newName) + "_" + sourceFileRef.CreatedDate.ToString("mmss") + Path.GetExtension(newName));
        }


        /// <summary>
        /// アップロードファイル名チェック
        /// </summary>
        /// <param name="sourceFileRef"></param>
        /// <param name="convertedFileName"></param>
        private bool CheckAndConvertUploadFileName(DictationReference sourceFileRef, out string convertedFileName)
        {
            // A non-target file gets its full original path back, and the return value tells
            // callers it is not a target.
            convertedFileName = sourceFileRef.FilePath;
            if (IsUploadTargetFile(sourceFileRef) == false)
            {
                return false;
            }
            // Only target files get the suffixed name.
            convertedFileName = ConvertUploadFileName(sourceFileRef);
            return true;
        }

        /// <summary>
        /// ファイルコピー進捗を受け取る
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FileCopyUpdateProgress(object sender, FileCopyEventArgs e)
        {
            // The owner is the object passed to FileCopy; events without an UploadManager owner
            // are ignored.
            UploadManager owner = e.OwnerObject as UploadManager;

            if (owner == null)
            {
                return;
            }

            owner.RaiseProgress(e);
            // The cancel flag of this instance is passed back to the copy through the event args
            // after each progress report.
            if (_isCanceled)
            {
                e.IsCanceled = true;
            }
        }

        /// <summary>
        /// アップロード完了後の元ファイル削除処理
        /// </summary>
        private UploadResult DeleteOriginalFileProc(string sourceFilePath, DSS.DeviceOperation.Device device)
        {
            // After a cancel the original is kept.
            if (_isCanceled == true)
            {
                return UploadResult.DownloadCanceled;
            }

            // Deletion is a phase of its own, so the bar moves through it even though no copy
            // progress is reported.
            _currentPhase = UploadPhase.OriginalFileDelete;
            RaiseProgressPhaseStart();

            //ライトプロテクト性能の取得及び設定。

            bool remainder = false;
            // These flags remember whether write protection was switched off, so it is switched
            // back on only in that case.
            bool getResult = false;
            bool enableSwitch = false;
            // Uses the device passed in, not this.Device; the callers in this class pass
            // this.Device.
            if (device != null)
            {
                enableSwitch = device.EnablesReadOnlyMode();
                if (enableSwitch == true)
                {
                    getResult = device.GetReadOnlyAttrAccess(out remainder);
                    if (getResult == true)
                    {
                        if (remainder == true)
                        {
                            device.SetReadOnlyAttribute(false);
                        }
                    }
                }
            }
            // 元ファイルを削除
            if (this.Device != null)
            {
                if (RemoteSession.IsVpnMode == true)
                {
                    FileOperator.DeleteFileFromRemote(sourceFilePath);
                }
                else
                {
                    FileOperator.DeleteFile(sourceFilePath);
                }
            }
            else
            {
                FileOperator.DeleteFile(sourceFilePath);
            }
            //ライトプロテクト性能の復帰
            if (device != null)
            {
                // Restores protection only when it was on before and was turned off above;
                // remainder is true here, so the attribute is set again.
                if (enableSwitch == true)
                {
                    if (getResult == true)
                    {
                        if (remainder == true)
                        {
                            device.SetReadOnlyAttribute(remainder);
                        }
                    }
                }
            }
            // Returns Success after any deletion attempt, since the delete calls' outcomes are not
            // examined.
            RaiseProgressPhseFinish();

            return UploadResult.Success;
        }

        /// <summary>
        /// 進捗中
        /// </summary>
        /// <param name="e"></param>
        private void RaiseProgress(FileCopyEventArgs e)
        {
            // Takes the handler into a local first so a concurrent unsubscribe cannot leave a null
            // between the check and the call.
            var action = UploadProgressEvent;
            if (action != null && !_isCanceled)
            {
                // The name shown is from the copy's source path, while the phase events use
                // _currentFilePath.
                string destFileName = Path.GetFileName(e.SourceFilePath);
                int progressPercent = CalcTotalPercent(_currentIndex, _targetCount, _currentPhase, e.Progress);
                UploadProgressEventArgs args =
                	new UploadProgressEventArgs(destFileName, DownloadFolderName, _currentPhase, progressPercent, e.Remain);

                action(this, args);
            }
        }

        /// <summary>
        /// 進捗率
        /// </summary>
        /// <param name="index"></param>
        /// <param name="totalCount"></param>
        /// <param name="phase"></param>
        /// <param name="progress"></param>
        /// <returns></returns>
        private int CalcTotalPercent(int index, int totalCount, UploadPhase phase, int progress)
        {
            // Each file owns 100/totalCount percent of the bar, and a phase fills the part of that
            // share given by its start and span.
            double percentPerFiles = 100.0 / totalCount;
            double percentPerFile = percentPerFiles / 100.0;

            double percent = phase.GetPhasePercent() / 100.0;
            double progressPercentPerFile = (progress * percent);
            double currentPercentPerFile = (phase.GetStartPercent() + progressPercentPerFile) * percentPerFile;

            // E.g. with 4 files, index 1, a phase starting at 20 that spans 50 and copy progress
            // 40: (20 + 40 × 0.5) × 0.25 = 10, plus 1 × 25 gives 35.
            double totalPercent = index * percentPerFiles + currentPercentPerFile;

            // Capped so rounding or a Complete phase cannot report more than 100.
            if (totalPercent >= 100)
            {
                totalPercent = 100;
            }
            return (int)totalPercent;
        }

        /// <summary>
        /// 処理部分完了
        /// </summary>
        private void RaiseProgressPhseFinish()
        {
            var action = UploadProgressEvent;
            if (action != null && !_isCanceled)
            {
                // Same share math as RaiseProgress with phase progress fixed at 100 and nothing
                // remaining.
                string destFileName = string.IsNullOrEmpty(_currentFilePath) ? string.Empty : Path.GetFileName(_currentFilePath);
                int progressPercent = CalcTotalPercent(_currentIndex, _targetCount, _currentPhase, 100);
                UploadProgressEventArgs args =
                	new UploadProgressEventArgs(destFileName, DownloadFolderName, _currentPhase, progressPercent, 0);

                action(this, args);
            }
        }

        /// <summary>
        /// 処理部分開始
        /// </summary>
        private void RaiseProgressPhaseStart()
        {
            var action = UploadProgressEvent;
            if (action != null && !_isCanceled)
            {
                string destFileName = string.IsNullOrEmpty(_currentFilePath) ? string.Empty : Path.GetFileName(_currentFilePath);
                // Phase progress 0 marks the start of the current phase; with phase None this is
                // the start of the file's share.
                int progressPercent = CalcTotalPercent(_currentIndex, _targetCount, _currentPhase, 0);
                UploadProgressEventArgs args =
                	new UploadProgressEventArgs(destFileName, DownloadFolderName, _currentPhase, progressPercent, 0);

                action(this, args);
            }
        }

        /// <summary>
        /// releaseリソース
        /// </summary>
        public virtual void Dispose()
        {
        }
    }
}
