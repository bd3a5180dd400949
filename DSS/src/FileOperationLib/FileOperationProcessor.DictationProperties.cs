/*
 * Dictation property changes are written to two places: the audio file header through
 * DssHeaderControl, and the XML manage file through DictationXML. Each Change* method rejects a
 * null reference, and most also reject a locked one. Each then holds PCFolderRootSync while it
 * writes, and a DictationXML is always used in the order Lock, LoadFromManageFile, set,
 * ValidateDictationXML, Save, then Unlock in a finally. After a successful write, a SyncNotify
 * change notice is sent. The Update* methods only copy one WorkItemProperties value into a header
 * info object passed by ref and/or a manage file the caller has already loaded, so the caller must
 * save both. UpdateDictationLockStatus also writes the operation log and the file's ReadOnly
 * attribute. SaveDictationRecordingTime writes only the manage file and relies on the DictationXML
 * lock alone.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using DSS.DssFormat;
using DSS.DictationLib;
using DSS.DictationXMLLib;
using DSS.FileOperationLib.Log;
using System.Threading;

namespace DSS.FileOperationLib
{
    internal partial class FileOperationProcessor
    {
        #region public function

        /// <summary>
        /// Writes notes to the header, when the audio file has one, and to the manage file. A null
        /// reference or null notes returns PendingOperationFileReadErrorGeneral before anything is
        /// touched. An empty string is not rejected and is written like any other value.
        /// </summary>
        internal ResultCode ChangeDictationNotes(
            DictationReference targetDictationRef, string notes, out CommandSpecification commandSpec)
        {
            // The out parameter is assigned before any check, so every return path, including the
            // early error returns, hands back the same CommandSpecification(true,
            // AsyncCommand.Unknown).
            commandSpec = new CommandSpecification(true, AsyncCommand.Unknown);
            // rc changes only in the catch block below, so the rc == Success tests inside the lock
            // always pass in this flow.
            ResultCode rc = ResultCode.Success;

            if (targetDictationRef == null || notes == null)
            {
                Logging.Error(CLASSNAME, "ChangeDictationNotes", ResultCode.PendingOperationFileReadErrorGeneral.ToString());
                return ResultCode.PendingOperationFileReadErrorGeneral;
            }

            Logging.Debug(CLASSNAME, "ChangeDictationNotes", Logging.Args(targetDictationRef.FilePath, notes));

            // 音声ファイルのアクセスチェック
            if (targetDictationRef.IsLocked)
            {
                // A locked dictation is refused before the shared lock is taken, so neither the
                // header nor the manage file is changed.
                Logging.Warn(CLASSNAME, "ChangeDictationNotes", ResultCode.FileProcessFileLocked.ToString());
                return ResultCode.FileProcessFileLocked;
            }


            // The header write and the manage-file write both run under PCFolderRootSync, so other
            // code that locks the same object cannot interleave with this pair of writes.
            lock (this.PCFolderRootSync)
            {
                try
                {
                    // A null header control skips only the header part. Here the manage file is
                    // still written, because that block sits outside this if.
                    DssHeaderControl headerControl = DssHeaderControl.GetHeaderControl(targetDictationRef.IDString, false);
                    if (headerControl != null)
                    {
                        // Without a header, the notes reach only the manage file.
                        // SyncHeaderToInstructionComment runs only when the header notes were
                        // actually set, while the control is still open.
                        if (headerControl.HasHeader)
                        {
                            headerControl.Notes = notes;
                            SyncHeaderToInstructionComment(targetDictationRef);
                        }
                        headerControl.Dispose();
                    }

                    if (rc == ResultCode.Success)
                    {
                        DictationXML dictationXML = new DictationXML(targetDictationRef.IDString);

                        // The XML lock is released in the finally even when Load, Validate or Save
                        // throws. The exception then reaches the outer catch, which turns it into
                        // FileProcessFileUnknownError.
                        dictationXML.Lock();
                        try
                        {
                            // If the manage file fails to load, nothing is written but rc stays
                            // Success, so the caller still gets Success and a sync notice.
                            if (dictationXML.LoadFromManageFile())
                            {
                                // ファイルの書き込み
                                dictationXML.Notes = notes;
                                dictationXML.ValidateDictationXML("ChangeDictationNotes");
                                dictationXML.Save();
                            }
                        }
                        finally
                        {
                            dictationXML.Unlock();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Any exception, from the header or the XML, becomes
                    // FileProcessFileUnknownError. A header change made before the failure is not
                    // undone.
                    Logging.Error(CLASSNAME, "ChangeDictationNotes", string.Empty, ex);
                    rc = ResultCode.FileProcessFileUnknownError;
                }
            }

            // The notice is sent after the shared lock is released, and only when rc is still
            // Success.
            if (rc == ResultCode.Success)
            {
                // Tray同期通知
                SyncNotify syncNotify = new SyncNotify();
                syncNotify.ChangedItemNotice();
            }

            return rc;
        }

        /// <summary>
        /// Stores the playback position in the header and the manage file. Only the upper bound is
        /// checked: with RecordingTime 120, a position of 120 passes and 121 returns
        /// PendingOperationFilePlaybackPositionError. Negative values are not checked.
        /// </summary>
        internal ResultCode ChangeDictationPlaybackPosition(
            DictationReference targetDictationRef, int position, out CommandSpecification commandSpec, bool isForceWrite)
        {
            commandSpec = new CommandSpecification(true, AsyncCommand.Unknown);
            ResultCode rc = ResultCode.Success;

            if (targetDictationRef == null)
            {
                Logging.Error(CLASSNAME, "ChangeDictationPlaybackPosition", ResultCode.PendingOperationFileReadErrorGeneral.ToString());
                return ResultCode.PendingOperationFileReadErrorGeneral;
            }

            // The range check runs before the lock check, so an out-of-range position is refused
            // even when isForceWrite is true.
            if (position > targetDictationRef.RecordingTime)
            {
                Logging.Error(CLASSNAME, "ChangeDictationPlaybackPosition", ResultCode.PendingOperationFilePlaybackPositionError.ToString());
                return ResultCode.PendingOperationFilePlaybackPositionError;
            }

            Logging.Debug(CLASSNAME, "ChangeDictationPlaybackPosition", Logging.Args(targetDictationRef.FilePath, position));

            // 音声ファイルのアクセスチェック
            if (targetDictationRef.IsLocked)
            {
                // isForceWrite only bypasses the IsLocked refusal. The write itself then follows
                // the same path as an unlocked file, with an Info log entry.
                if (isForceWrite)
                {
                    //音声ファイルがロックされていても、強制的に書き込む
                    Logging.Info(CLASSNAME, "ChangeDictationPlaybackPosition", "FileLockされているが、再生位置を強制的に書き込み");
                }
                else
                {
                    Logging.Warn(CLASSNAME, "ChangeDictationPlaybackPosition", ResultCode.FileProcessFileLocked.ToString());
                    return ResultCode.FileProcessFileLocked;
                }
            }


            lock (this.PCFolderRootSync)
            {
                try
                {
                    DssHeaderControl headerControl = DssHeaderControl.GetHeaderControl(targetDictationRef.IDString, false);
                    // Unlike ChangeDictationNotes, the manage-file write is nested in this if.
                    // When GetHeaderControl returns null, nothing is written, yet the method
                    // returns Success and still sends the sync notice.
                    if (headerControl != null)
                    {
                        if (headerControl.HasHeader)
                        {
                            headerControl.PlaybackPosition = position;
                        }
                        headerControl.Dispose();

                        if (rc == ResultCode.Success)
                        {
                            DictationXML dictationXML = new DictationXML(targetDictationRef.IDString);

                            dictationXML.Lock();
                            try
                            {
                                if (dictationXML.LoadFromManageFile())
                                {
                                    // ファイルの書き込み
                                    dictationXML.PlaybackPosition = position;
                                    dictationXML.ValidateDictationXML("ChangeDictationPlaybackPosition");
                                    dictationXML.Save();
                                }
                            }
                            finally
                            {
                                dictationXML.Unlock();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.Error(CLASSNAME, "ChangeDictationPlaybackPosition", string.Empty, ex);
                    rc = ResultCode.FileProcessFileUnknownError;
                }
            }

            if (rc == ResultCode.Success)
            {
                // Tray同期通知
                SyncNotify syncNotify = new SyncNotify();
                syncNotify.ChangedItemNotice();
            }

            return rc;
        }

        /// <summary>
        /// Writes only the manage file: the header and IsLocked are not consulted. recordingTime is
        /// stored unchecked, so zero or negative values are accepted here, unlike in
        /// SaveDictationRecordingTime.
        /// </summary>
        internal ResultCode ChangeDictationRecordingTime(
            DictationReference targetDictationRef, int recordingTime, out CommandSpecification commandSpec)
        {
            commandSpec = new CommandSpecification(true, AsyncCommand.Unknown);
            ResultCode rc = ResultCode.Success;

            if (targetDictationRef == null)
            {
                Logging.Error(CLASSNAME, "ChangeDictationRecordingTime", ResultCode.PendingOperationFileReadErrorGeneral.ToString());
                return ResultCode.PendingOperationFileReadErrorGeneral;
            }

            Logging.Debug(CLASSNAME, "ChangeDictationRecordingTime", Logging.Args(targetDictationRef.FilePath, recordingTime));

            lock (this.PCFolderRootSync)
            {
                try
                {
                    // This test always sees Success at this point, since rc is reassigned only in
                    // the catch.
                    if (rc == ResultCode.Success)
                    {
                        DictationXML dictationXML = new DictationXML(targetDictationRef.IDString);

                        dictationXML.Lock();
                        try
                        {
                            // A failed load writes nothing and still ends in Success plus a sync
                            // notice.
                            if (dictationXML.LoadFromManageFile())
                            {
                                // ファイルの書き込み
                                dictationXML.RecordingTime = recordingTime;
                                dictationXML.ValidateDictationXML("ChangeDictationRecordingTime");
                                dictationXML.Save();
                            }
                        }
                        finally
                        {
                            dictationXML.Unlock();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.Error(CLASSNAME, "ChangeDictationRecordingTime", string.Empty, ex);
                    rc = ResultCode.FileProcessFileUnknownError;
                }
            }

            if (rc == ResultCode.Success)
            {
                // Tray同期通知
                SyncNotify syncNotify = new SyncNotify();
                syncNotify.ChangedItemNotice();
            }

            return rc;
        }

        /// <summary>
        /// Stores the completed date in the manage file only. There is no IsLocked check and no
        /// header access, and the DateTime value is stored as given.
        /// </summary>
        internal ResultCode ChangeDictationCompletedDate(
            DictationReference targetDictationRef, DateTime completedDate, out CommandSpecification commandSpec)
        {
            commandSpec = new CommandSpecification(true, AsyncCommand.Unknown);
            ResultCode rc = ResultCode.Success;

            if (targetDictationRef == null)
            {
                Logging.Error(CLASSNAME, "ChangeDictationCompletedDate", ResultCode.PendingOperationFileReadErrorGeneral.ToString());
                return ResultCode.PendingOperationFileReadErrorGeneral;
            }

            Logging.Debug(CLASSNAME, "ChangeDictationCompletedDate", Logging.Args(targetDictationRef.FilePath, completedDate));

            lock (this.PCFolderRootSync)
            {
                try
                {
                    if (rc == ResultCode.Success)
                    {
                        DictationXML dictationXML = new DictationXML(targetDictationRef.IDString);

                        dictationXML.Lock();
                        try
                        {
                            // As in the other Change* methods, a manage file that fails to load is
                            // silently skipped and the result stays Success.
                            if (dictationXML.LoadFromManageFile())
                            {
                                // ファイルの書き込み
                                dictationXML.CompletedDate = completedDate;
                                dictationXML.ValidateDictationXML("ChangeDictationCompletedDate");
                                dictationXML.Save();
                            }
                        }
                        finally
                        {
                            dictationXML.Unlock();
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.Error(CLASSNAME, "ChangeDictationCompletedDate", string.Empty, ex);
                    rc = ResultCode.FileProcessFileUnknownError;
                }
            }

            if (rc == ResultCode.Success)
            {
                // Tray同期通知
                SyncNotify syncNotify = new SyncNotify();
                syncNotify.ChangedItemNotice();
            }

            return rc;
        }

        /// <summary>
        /// VR置換状態変更
        /// </summary>
        /// <param name="targetDictationRef"></param>
        /// <param name="value"></param>
        /// <param name="commandSpec"></param>
        /// <returns></returns>
        internal ResultCode ChangeDictationVoiceRecognition(
            DictationReference targetDictationRef, bool value, out CommandSpecification commandSpec)
        {
            // Unlike the other Change* methods, the header is opened here only to see whether
            // GetHeaderControl returns a control; no header field is written.
            commandSpec = new CommandSpecification(true, AsyncCommand.Unknown);
            ResultCode rc = ResultCode.Success;

            if (targetDictationRef == null)
            {
                Logging.Error(CLASSNAME, "ChangeDictationVoiceRecognition", ResultCode.PendingOperationFileReadErrorGeneral.ToString());
                return ResultCode.PendingOperationFileReadErrorGeneral;
            }

            // 音声ファイルのアクセスチェック
            if (targetDictationRef.IsLocked)
            {
                Logging.Warn(CLASSNAME, "ChangeDictationVoiceRecognition", ResultCode.FileProcessFileLocked.ToString());
                return ResultCode.FileProcessFileLocked;
            }


            lock (this.PCFolderRootSync)
            {
                try
                {
                    DssHeaderControl headerControl = DssHeaderControl.GetHeaderControl(targetDictationRef.IDString, false);
                    if (headerControl != null)
                    {
                        // The control is disposed at once. Its only effect is to gate the
                        // manage-file write: a null control means no write, but the result is
                        // still Success.
                        headerControl.Dispose();
                        if (rc == ResultCode.Success)
                        {
                            DictationXML dictationXML = new DictationXML(targetDictationRef.IDString);

                            dictationXML.Lock();
                            try
                            {
                                if (dictationXML.LoadFromManageFile())
                                {
                                    // ファイルの書き込み
                                    dictationXML.VoiceRecognition = value;
                                    // RecognitionDone is always set to the same value as
                                    // VoiceRecognition, so both flags in the manage file move
                                    // together.
                                    dictationXML.RecognitionDone = value;
                                    dictationXML.ValidateDictationXML("ChangeDictationVoiceRecognition");
                                    dictationXML.Save();
                                }
                            }
                            finally
                            {
                                dictationXML.Unlock();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logging.Error(CLASSNAME, "ChangeDictationVoiceRecognition", string.Empty, ex);
                    rc = ResultCode.FileProcessFileUnknownError;
                }
            }

            if (rc == ResultCode.Success)
            {
                // Tray同期通知
                SyncNotify syncNotify = new SyncNotify();
                syncNotify.ChangedItemNotice();
            }

            return rc;
        }

        #endregion public function

        #region internal function

        /// <summary>
        /// Applies workItem.IsLocked to the header's AttributeFlag and to the manage file, writes a
        /// lock/unlock operation log entry, and sets or clears ReadOnly on the audio file. It takes
        /// no lock and saves neither the header info nor manageFile; the caller does that.
        /// </summary>
        internal ResultCode UpdateDictationLockStatus(
                WorkItemProperties workItem, bool updateHeader, ref DssHeaderInfo dssHeaderInfo,
                bool updateManageFile, DictationXML manageFile)
        {
            string path;
            ResultCode rc;

            if (workItem == null)
            {
                rc = ResultCode.PendingOperationFileReadErrorGeneral;
                Logging.Error(CLASSNAME, MethodBase.GetCurrentMethod().Name, rc.ToString());
                return ResultCode.PendingOperationFileReadErrorGeneral;
            }

            // A null manageFile is an error only when updateManageFile is true. With
            // updateManageFile false, it is never touched.
            if (updateManageFile && manageFile == null)
            {
                rc = ResultCode.PendingOperationFileReadErrorGeneral;
                Logging.Error(CLASSNAME, MethodBase.GetCurrentMethod().Name, rc.ToString());
                return ResultCode.PendingOperationFileReadErrorGeneral;
            }

            Logging.Debug(CLASSNAME, "UpdateDictationLockStatus", Logging.Args(
                              workItem.FileName, updateHeader, dssHeaderInfo, updateManageFile, manageFile));

            // ヘッダの更新
            if (updateHeader)
            {
                // The test is IsLocked == true, so the Lock flag is set only for true. Any other
                // value writes Unlock, and the same rule picks the log entry and the attribute
                // change below.
                dssHeaderInfo.AttributeFlag = (workItem.IsLocked == true) ?
                    DssAttributeFlag.Lock : DssAttributeFlag.Unlock;
            }

            // 管理ファイルの更新
            if (updateManageFile)
            {
                // The manage file gets IsLocked as is, with no conversion, whereas the header gets
                // an attribute flag.
                manageFile.IsLocked = workItem.IsLocked;
            }

            // 操作ログの出力
            if (workItem.IsLocked == true)
            {
                // The operation log entry is written before the attribute change. A later
                // SetAttributes failure still leaves the lock or unlock logged.
                this.opearionLog.ItemLocked(workItem);
            }
            else
            {
                this.opearionLog.ItemUnlocked(workItem);
            }

            // ファイルの更新日時の同期取りは実施しない

            StringBuilder filePath = new StringBuilder();
            filePath.Append(workItem.FolderPath);
            filePath.Append("\\");
            filePath.Append(workItem.FileName);
            // The path is FolderPath, one backslash, then FileName; folder C:\Dict and file a.dss
            // give C:\Dict\a.dss.
            path = filePath.ToString();

            // ファイルの属性を修正する
            try
            {
                // Reading the current attributes first keeps every other flag. For example,
                // Archive|ReadOnly with an unlock becomes Archive alone, and Archive with a lock
                // becomes Archive|ReadOnly.
                FileAttributes fileAttribute = File.GetAttributes(path);
                if (workItem.IsLocked == true)
                {
                    fileAttribute |= FileAttributes.ReadOnly;
                }
                else
                {
                    fileAttribute &= (~FileAttributes.ReadOnly);
                }
                File.SetAttributes(path, fileAttribute);
            }
            catch (Exception ex)
            {
                // Returning FileProcessFileUnknownError here does not undo the in-memory header
                // and manage-file changes made above. Those changes are still saved if the caller
                // writes them.
                Logging.Error(CLASSNAME, "UpdateDictationLockStatus", string.Empty, ex);
                rc = ResultCode.FileProcessFileUnknownError;
                return rc;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// Copies PriorityLevel into the header info and/or the manage file in memory. With both
        /// flags false, the method only validates its arguments and logs.
        /// </summary>
        internal ResultCode UpdateDictationPriorityLevel(
                WorkItemProperties workItem, bool updateHeader, ref DssHeaderInfo dssHeaderInfo,
                bool updateManageFile, DictationXML manageFile)
        {
            // The same null rules as UpdateDictationLockStatus: a null workItem always fails, and
            // a null manageFile fails only when it would be written.
            if (workItem == null || (updateManageFile == true && manageFile == null))
            {
                Logging.Error(CLASSNAME, MethodBase.GetCurrentMethod().Name, ResultCode.PendingOperationFileReadErrorGeneral.ToString());
                return ResultCode.PendingOperationFileReadErrorGeneral;
            }

            Logging.Debug(CLASSNAME, "UpdateDictationPriorityLevel", Logging.Args(
                              workItem.FileName, updateHeader, dssHeaderInfo, updateManageFile, manageFile));


            // ヘッダの更新
            if (updateHeader)
            {
                dssHeaderInfo.PriorityLevel = workItem.PriorityLevel;
            }

            // 管理ファイルの更新
            if (updateManageFile)
            {
                manageFile.PriorityLevel = workItem.PriorityLevel;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// Copies AuthorID the same way; the value is taken as is, with no null or length check.
        /// </summary>
        internal ResultCode UpdateDictationAuthorID(
                    WorkItemProperties workItem, bool updateHeader, ref DssHeaderInfo dssHeaderInfo,
                    bool updateManageFile, DictationXML manageFile)
        {
            if (workItem == null || (updateManageFile == true && manageFile == null))
            {
                Logging.Error(CLASSNAME, MethodBase.GetCurrentMethod().Name, ResultCode.PendingOperationFileReadErrorGeneral.ToString());
                return ResultCode.PendingOperationFileReadErrorGeneral;
            }

            Logging.Debug(CLASSNAME, "UpdateDictationAuthorID", Logging.Args(
                              workItem.FileName, updateHeader, dssHeaderInfo, updateManageFile, manageFile));


            // ヘッダの更新
            if (updateHeader)
            {
                dssHeaderInfo.AuthorID = workItem.AuthorID;
            }

            // 管理ファイルの更新
            if (updateManageFile)
            {
                manageFile.AuthorID = workItem.AuthorID;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// Copies TypistID into the header info and/or the manage file, following the same rules as
        /// the other Update* methods.
        /// </summary>
        internal ResultCode UpdateDictationTypsitID(
            WorkItemProperties workItem, bool updateHeader, ref DssHeaderInfo dssHeaderInfo,
            bool updateManageFile, DictationXML manageFile)
        {
            if (workItem == null || (updateManageFile == true && manageFile == null))
            {
                Logging.Error(CLASSNAME, MethodBase.GetCurrentMethod().Name, ResultCode.PendingOperationFileReadErrorGeneral.ToString());
                return ResultCode.PendingOperationFileReadErrorGeneral;
            }

            Logging.Debug(CLASSNAME, "UpdateDictationTypsitID", Logging.Args(
                              workItem.FileName, updateHeader, dssHeaderInfo, updateManageFile, manageFile));

            // ヘッダの更新
            if (updateHeader)
            {
                dssHeaderInfo.TypistID = workItem.TypistID;
            }

            // 管理ファイルの更新
            if (updateManageFile)
            {
                manageFile.TypistID = workItem.TypistID;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// The header stores process and status as a DssProcessWord and a DssStatusWord converted
        /// from the work item's values. The manage file stores DictationProcess and DictationStatus
        /// unchanged.
        /// </summary>
        internal ResultCode UpdateDictationProcessStatus(
            WorkItemProperties workItem, bool updateHeader, ref DssHeaderInfo dssHeaderInfo,
            bool updateManageFile, DictationXML manageFile)
        {
            if (workItem == null || (updateManageFile == true && manageFile == null))
            {
                Logging.Error(CLASSNAME, MethodBase.GetCurrentMethod().Name, ResultCode.PendingOperationFileReadErrorGeneral.ToString());
                return ResultCode.PendingOperationFileReadErrorGeneral;
            }

            Logging.Debug(CLASSNAME, "UpdateDictationProcessStatus", Logging.Args(
                              workItem.FileName, updateHeader, dssHeaderInfo, updateManageFile, manageFile));


            // ヘッダの更新
            if (updateHeader)
            {
                DssProcessWord tempProcessWord;
                DssStatusWord tempStatusWord;
                // The conversion routine depends on the folder: a device folder uses
                // ConvertDictationProcessStatusWithoutManagefile, and any other folder uses
                // ConvertDictationProcessStatus. Both fill the same two out values.
                if (this.IsDeviceFolder(workItem.FolderPath) == true)
                {
                    // 管理ファイルを参照せずにWorkItemPropertiesから変換する
                    FileOperationUtilities.ConvertDictationProcessStatusWithoutManagefile(
                        workItem.DictationProcess, workItem.DictationStatus, out tempProcessWord, out tempStatusWord);
                }
                else
                {
                    FileOperationUtilities.ConvertDictationProcessStatus(
                        workItem.DictationProcess, workItem.DictationStatus, out tempProcessWord, out tempStatusWord);
                }
                // Both words are assigned together, so the header never gets a process word from
                // one conversion and a status word from another.
                dssHeaderInfo.ProcessWord = tempProcessWord;
                dssHeaderInfo.StatusWord = tempStatusWord;
            }

            // 管理ファイルの更新
            if (updateManageFile)
            {
                manageFile.DictationProcess = workItem.DictationProcess;
                manageFile.DictationStatus = workItem.DictationStatus;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// PriorityStatus goes to the optional header info (DssOptionalInfo), not to DssHeaderInfo,
        /// so the caller must save that optional block.
        /// </summary>
        internal ResultCode UpdateDictationPriorityStatus(WorkItemProperties workItem,
                bool updateHeader, ref DssOptionalInfo dssOptionHeaderInfo,
                bool updateManageFile, DictationXML manageFile)
        {
            if (workItem == null || (updateManageFile == true && manageFile == null))
            {
                Logging.Error(CLASSNAME, MethodBase.GetCurrentMethod().Name, ResultCode.PendingOperationFileReadErrorGeneral.ToString());
                return ResultCode.PendingOperationFileReadErrorGeneral;
            }

            Logging.Debug(CLASSNAME, "UpdateDictationPriorityStatus", Logging.Args(
                              workItem.FileName, updateHeader, dssOptionHeaderInfo, updateManageFile, manageFile));


            // ヘッダの更新
            if (updateHeader)
            {
                dssOptionHeaderInfo.PriorityStatus = workItem.PriorityStatus;
            }

            // 管理ファイルの更新
            if (updateManageFile)
            {
                manageFile.PriorityStatus = workItem.PriorityStatus;
            }

            return ResultCode.Success;
        }


        /// <summary>
        /// Copies WorkTypeID into the optional header info and/or the manage file, without checking
        /// the value.
        /// </summary>
        internal ResultCode UpdateDictationWorkTypeID(
            WorkItemProperties workItem, bool updateHeader, ref DssOptionalInfo dssOptionHeaderInfo,
            bool updateManageFile, DictationXML manageFile)
        {
            if (workItem == null || (updateManageFile == true && manageFile == null))
            {
                Logging.Error(CLASSNAME, MethodBase.GetCurrentMethod().Name, ResultCode.PendingOperationFileReadErrorGeneral.ToString());
                return ResultCode.PendingOperationFileReadErrorGeneral;
            }

            Logging.Debug(CLASSNAME, "UpdateDictationWorkTypeID", Logging.Args(
                              workItem.FileName, updateHeader, dssOptionHeaderInfo, updateManageFile, manageFile));


            // ヘッダの更新
            if (updateHeader)
            {
                dssOptionHeaderInfo.WorkTypeID = workItem.WorkTypeID;
            }

            // 管理ファイルの更新
            if (updateManageFile)
            {
                manageFile.WorkTypeID = workItem.WorkTypeID;
            }

            return ResultCode.Success;
        }


        internal ResultCode UpdateDictationOptionItem(WorkItemProperties workItem,
            bool updateHeader, ref DssOptionalInfo dssOptionHeaderInfo,
            bool updateManageFile, DictationXML manageFile)
        {
            if (workItem == null || (updateManageFile == true && manageFile == null))
            {
                Logging.Error(CLASSNAME, MethodBase.GetCurrentMethod().Name, ResultCode.PendingOperationFileReadErrorGeneral.ToString());
                return ResultCode.PendingOperationFileReadErrorGeneral;
            }

            Logging.Debug(CLASSNAME, "UpdateDictationOptionItem", Logging.Args(
                              workItem.FileName, updateHeader, dssOptionHeaderInfo, updateManageFile, manageFile));


            // ヘッダの更新
            if (updateHeader)
            {
                // OptionItemData decides the header value: when present it is converted by
                // ConvertHeaderOptionItems, and when null the header's OptionItems is cleared to
                // null rather than converted.
                if (workItem.OptionItemData != null)
                {
                    dssOptionHeaderInfo.OptionItems = ConvertHeaderOptionItems(workItem);
                }
                else
                {
                    dssOptionHeaderInfo.OptionItems = null;
                }
            }

            // 管理ファイルの更新
            if (updateManageFile)
            {
                // The manage file always gets OptionItemData directly, null included, so clearing
                // works in both places.
                manageFile.OptionItemData = workItem.OptionItemData;
            }

            return ResultCode.Success;
        }


        /// <summary>
        /// Copies Notes into the optional header info and/or the manage file. Unlike
        /// ChangeDictationNotes, a null Notes value is not rejected and is assigned as is.
        /// </summary>
        internal ResultCode UpdateDictationNotes(
            WorkItemProperties workItem, bool updateHeader, ref DssOptionalInfo dssOptionHeaderInfo,
            bool updateManageFile, DictationXML manageFile)
        {
            if (workItem == null || (updateManageFile == true && manageFile == null))
            {
                Logging.Error(CLASSNAME, MethodBase.GetCurrentMethod().Name, ResultCode.PendingOperationFileReadErrorGeneral.ToString());
                return ResultCode.PendingOperationFileReadErrorGeneral;
            }

            Logging.Debug(CLASSNAME, "UpdateDictationNotes", Logging.Args(
                              workItem.FileName, updateHeader, dssOptionHeaderInfo, updateManageFile, manageFile));


            // ヘッダの更新
            if (updateHeader)
            {
                dssOptionHeaderInfo.Notes = workItem.Notes;
            }

            // 管理ファイルの更新
            if (updateManageFile)
            {
                manageFile.Notes = workItem.Notes;
            }

            return ResultCode.Success;
        }

        #endregion internal function

        /// <summary>
        /// Saves a recording time to the manage file identified by path. A null or empty path, or a
        /// time of zero or less, returns PendingOperationFilePlaybackPositionError without touching
        /// anything.
        /// </summary>
        internal ResultCode SaveDictationRecordingTime(string path, int time)
        {
            if (string.IsNullOrEmpty(path) || time <= 0)
            {
                return ResultCode.PendingOperationFilePlaybackPositionError;
            }

            // errorCode starts as FileProcessFileUnknownError and becomes Success only after Save
            // returns. A manage file that fails to load therefore yields the unknown-error code
            // with no log entry.
            ResultCode errorCode = ResultCode.FileProcessFileUnknownError;
            try
            {
                // The path is passed straight to the DictationXML constructor, where the Change*
                // methods pass IDString. PCFolderRootSync is not taken here, so only the
                // DictationXML lock serializes this write.
                DictationXML dictationXML = new DictationXML(path);

                dictationXML.Lock();
                try
                {
                    if (dictationXML.LoadFromManageFile())
                    {
                        // 録音時間を保存する
                        dictationXML.RecordingTime = time;

                        // ファイルの書き込み
                        dictationXML.ValidateDictationXML(MethodBase.GetCurrentMethod().Name);
                        dictationXML.Save();
                        errorCode = ResultCode.Success;
                    }
                }
                finally
                {
                    // Unlock runs even if Load, Validate or Save throws. The outer catch then logs
                    // the exception and leaves errorCode at its unknown-error value.
                    dictationXML.Unlock();
                }
            }

            catch (Exception ex)
            {
                Logging.Error(CLASSNAME, MethodBase.GetCurrentMethod().Name, string.Empty, ex);
            }

            // No SyncNotify change notice is sent from this method, whatever the result.
            return errorCode;
        }
    }
}
