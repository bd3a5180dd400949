/*
 * Ends a transcription session for one dictation and commits the new status to the cached work
 * item, its management XML and, when present, the DSS audio header. It first checks the reference
 * and audio file. For Finished it associates the work document and stamps the same completion time
 * on the linked document. If the requested status is neither Uploaded nor Finished, or a header
 * write fails, it restores the earlier process and status or resets them. After a successful
 * Finished commit it moves the dictation to a Finished folder, rebuilds the caller's reference at
 * the new location and pushes the result into the linked document. Locks nest as PCFolderRootSync,
 * then the folder's workItemSync, then the link folder's workItemSync, and folder watching is
 * suspended around each file write.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Windows.Forms;

using DSS.DssFormat;
using DSS.CommonGUILib;

using DictationReference = DSS.DictationLib.DictationReference;
using Folder = DSS.FolderLib.Folder;
using FolderReference = DSS.FolderLib.FolderReference;
using WorkItemProperties = DSS.DictationLib.WorkItemProperties;
using Logging = DSS.FileOperationLib.Log.Logging;

namespace DSS.FileOperationLib
{
    internal partial class FileOperationProcessor
    {
        #region EndTranscription_ForDNS:ディクテーションの終了

        /// <summary>
        /// ディクテーションを終了する（完了区分のステータス変更）
        /// </summary>
        /// <param name="targetDictationRef">終了するディクテーション</param>
        /// <param name="status">新しいディクテーションの状態</param>
        /// <param name="dictationPassword">ディクテーションのパスワード</param>
        /// <param name="commandSpec">コマンド発行要求</param>
        /// <returns>終了結果</returns>
        public ResultCode EndTranscription_ForDNS(ref DictationReference targetDictationRef, DictationStatus status, string dictationPassword, out CommandSpecification commandSpec)
        {
            // コマンド発行要求を確認するために既定値を設定する。
            commandSpec = new CommandSpecification(hasCommand: true, preCommand: AsyncCommand.Unknown);

            // A null reference returns ParameterError before anything is logged as started;
            // commandSpec has already been assigned, so the out parameter is set on this path too.
            if (targetDictationRef == null)
            {
                Logging.Error(CLASSNAME, "EndTranscription_ForDNS", ResultCode.ParameterError.ToString());
                return ResultCode.ParameterError;
            }

            Logging.Info(CLASSNAME, "EndTranscription_ForDNS", "EndTranscription_ForDNSを開始");

            // A missing audio file shows a modal warning on the calling thread and returns
            // FileOpenError before any folder, cache or XML state is touched.
            if (!File.Exists(targetDictationRef.FilePath))
            {
                Logging.Error(CLASSNAME, "EndTranscription_ForDNS", ResultCode.FileOpenError.ToString());
                MessageBox.Show(
                        GUIResourceLib.Glossary.GetString("NeedAudioToProcessCannotProcessWithoutAudio"),
                        GUIResourceLib.Glossary.GetString("GUIPlayAudio"),
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return ResultCode.FileOpenError;
            }

            Logging.Debug(CLASSNAME, "EndTranscription_ForDNS", Logging.Args(targetDictationRef.FilePath, status));

            // 開始時に試聴終了時間を記録する。
            DateTime transcriptionCompleted = DateTime.Now;
            // These locals start from the reference and may be replaced in the Finished branch.
            // They are later written to both the work item and the XML whenever the status is
            // Uploaded or Finished.
            string linkFilePath = targetDictationRef.LinkFilePath;
            string vRWorkDoc = targetDictationRef.VRWorkDoc;
            // isSearchMode is never changed in this method, so the later link update runs whenever
            // the linked item is found.
            bool isSearchMode = false;

            // Only Finished associates the work document and stamps the linked document's
            // completion date; Uploaded and other statuses go straight to the main update.
            if (status == DictationStatus.Finished)
            {
                FolderReference folderRef;
                CommandSpecification associateCommandSpec;
                // AssociateDocument_ForDNS receives targetDictationRef and the locals are reread
                // from it right afterwards, so they reflect whatever that call left on the
                // reference; its command spec and return value are not used.
                CreateFolderReference(out folderRef, targetDictationRef.FolderPath);
                AssociateDocument_ForDNS(targetDictationRef.VRWorkDoc, folderRef, targetDictationRef, out associateCommandSpec);
                linkFilePath = targetDictationRef.LinkFilePath;
                vRWorkDoc = targetDictationRef.VRWorkDoc;

                // Status is already Finished here, so in effect only the lock flag is tested; a
                // locked reference skips the cache lookup and the linked-document update.
                if (status == DictationStatus.Finished && !targetDictationRef.IsLocked)
                {
                    //本来流れであれば、ロックされて進まない。

                    WorkItemProperties tempItem = null;
                    // The root lock is taken before the folder's workItemSync, the same nesting
                    // used by the main update below.
                    lock (PCFolderRootSync)
                    {
                        Folder tempFolder = GetFolder(targetDictationRef.FolderPath);
                        if (tempFolder == null)
                        {
                            Logging.Error(CLASSNAME, "EndTranscription_ForDNS", "Get source folder:" + Logging.Str("targetDictationRef.FolderPath"));
                            return ResultCode.SasInformationNotFound;
                        }
                        lock (tempFolder.workItemSync)
                        {
                            // This cache lookup is keyed by FilePath, whereas the main update
                            // below looks the item up by IDString.
                            tempItem = GetWorkItemPropertiesFromCache(tempFolder, targetDictationRef.FilePath);
                        }
                    }
                    // A missing folder or cached item returns SasInformationNotFound before this
                    // method writes the dictation's own XML or header.
                    if (tempItem == null)
                    {
                        Logging.Error(CLASSNAME, "EndTranscription_ForDNS", "tempItemがnullです.");
                        return ResultCode.SasInformationNotFound;
                    }

                    // With an empty link path on the cached item, the locals keep the values read
                    // back after association.
                    if (!string.IsNullOrEmpty(tempItem.LinkFilePath))
                    {
                        Folder linkFolder = GetFolderFromPath(Path.GetDirectoryName(tempItem.LinkFilePath));
                        if (linkFolder != null)
                        {
                            // Watching on the link folder is suspended around the XML rewrite and
                            // resumed only after the lock is released and a 50 ms sleep.
                            linkFolder.SuspendWatch();

                            lock (linkFolder.workItemSync)
                            {
                                WorkItemProperties item = null;
                                // A missing or null link item is only logged; the method goes on
                                // without stamping the linked document's completion date.
                                if (!linkFolder.WorkItems.TryGetValue(tempItem.LinkFilePath, out item) || item == null)
                                {
                                    Logging.Error(CLASSNAME, "EndTranscription_ForDNS", "Get item:" + Logging.Str("tempItem.LinkFilePath"));
                                }
                                else
                                {
                                    // The document XML is locked before loading and unlocked
                                    // afterwards whether or not the load succeeded.
                                    DictationXMLLib.DictationXML linkDictationXML = new DictationXMLLib.DictationXML(tempItem.LinkFilePath, DictationXMLLib.WorkItemKind.Document);
                                    if (linkDictationXML != null)
                                    {
                                        linkDictationXML.Lock();
                                        if (linkDictationXML.LoadFromManageFile())
                                        {
                                            // The same transcriptionCompleted value is later given
                                            // to the dictation item, so both sides share one
                                            // completion time.
                                            item.TranscriptionCompletedDate = transcriptionCompleted;
                                            linkDictationXML.TranscriptionCompletedDate = transcriptionCompleted;
                                            linkDictationXML.ValidateDictationXML("EndTranscription -1");
                                            linkDictationXML.Save(item);
                                        }
                                        linkDictationXML.Unlock();
                                    }

                                    // ChangeItem is raised even when the manage file failed to
                                    // load and nothing was saved.
                                    linkFolder.ChangeItem(item, Folder.EventType.Innner);
                                }
                            }

                            Thread.Sleep(50);
                            linkFolder.ResumeWatch();

                            SyncNotify syncManager = new SyncNotify();
                            // The change notice is sent after watching resumes.
                            syncManager.ChangedItemNotice();
                        }
                        // Values from the cached item override the ones read back after
                        // association.
                        linkFilePath = tempItem.LinkFilePath;
                        vRWorkDoc = tempItem.VRWorkDoc;
                    }
                }
            }

            // headerResult holds the last header write result. ret stays Success until the move
            // step, so the check before the move depends on headerResult alone.
            DssHeaderResult headerResult = DssHeaderResult.Success;
            ResultCode ret = ResultCode.Success;

            Folder folder = null;
            string filePath = "";
            WorkItemProperties item2 = null;

            // The root lock is held for the whole commit, move and link update. The link folder
            // lock is always taken inside the folder lock, and that order must be kept.
            lock (PCFolderRootSync)
            {
                folder = GetFolder(targetDictationRef.FolderPath);
                if (folder == null)
                {
                    Logging.Error(CLASSNAME, "EndTranscription_ForDNS", "Get source folder:" + Logging.Str("targetDictationRef.IDString"));
                    return ResultCode.SasInformationNotFound;
                }

                lock (folder.workItemSync)
                {
                    // A missing folder or item returns SasInformationNotFound while both locks are
                    // released by the lock statements.
                    if (!folder.WorkItems.TryGetValue(targetDictationRef.IDString, out item2) || item2 == null)
                    {
                        Logging.Error(CLASSNAME, "EndTranscription_ForDNS", "Get item:" + Logging.Str("targetDictationRef.IDString"));
                        return ResultCode.SasInformationNotFound;
                    }

                    // 常時EnableThrowExceptionがfalseになる前提のようなので、値を保持してそのように振る舞う。
                    bool enable = DssHeaderControl.EnableThrowException;
                    // With throwing disabled, header failures are read from LastError rather than
                    // caught.
                    DssHeaderControl.EnableThrowException = false;
                    // Watching stays suspended until ResumeWatch after the using block, so it
                    // covers the XML save and the header rewrite.
                    folder.SuspendWatch();
                    bool isDssHeader = false;
                    filePath = item2.FilePath;
                    DictationXMLLib.DictationXML dictationXML = new DictationXMLLib.DictationXML(filePath);
                    dictationXML.Lock();
                    // The load result is not checked; whatever is set below is saved together with
                    // item2 at the end of the block.
                    dictationXML.LoadFromManageFile();

                    // ファイルを操作する前に、試聴時間を確定しておく。
                    TranscriptionDurationCounter.Finish(status);
                    item2.TranscriptionDuration = TranscriptionDurationCounter.Duration;
                    dictationXML.TranscriptionDuration = TranscriptionDurationCounter.Duration;

                    // GetHeaderControl may yield null, which the checks below guard; the control
                    // is disposed before watching resumes.
                    using (DssHeaderControl dssHeaderControl = DssHeaderControl.GetHeaderControl(filePath, false))
                    {
                        DssHeaderInfo newHeaderInfo = new DssHeaderInfo();
                        // newHeaderInfo is seeded from the current header so that the update
                        // helpers change only the words they set. isDssHeader is true only when
                        // the reads left LastError at Success.
                        if (null != dssHeaderControl && dssHeaderControl.HasHeader)
                        {
                            newHeaderInfo.TypistID = dssHeaderControl.TypistID;
                            newHeaderInfo.StatusWord = dssHeaderControl.StatusWord;
                            newHeaderInfo.ProcessWord = dssHeaderControl.ProcessWord;

                            if (DssHeaderResult.Success == dssHeaderControl.LastError)
                            {
                                isDssHeader = true;                     // 後続処理でdss-format準拠のファイルかどうか
                            }
                        }

                        // 属性が読み取り専用だったら一時解除
                        bool isAttributeOn = dssHeaderControl != null && dssHeaderControl.AttributeFlag == DssAttributeFlag.On;
                        // 一時保管：ファイルの読み取り専用を保持する。
                        // ※headerControl上では記録しない。
                        bool isReadOnlyOn = false;

                        FileAttributes fileAttributes = new FileAttributes();
                        // If attributes can't be read, isReadOnlyOn stays false and the read-only
                        // attribute is not toggled.
                        if (FileOperationUtilities.GetFileFileAttributes(filePath, out fileAttributes))
                        {
                            isReadOnlyOn = ((fileAttributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);
                        }

                        // Uploaded and Finished both commit the edit; only Finished also sets the
                        // completion date.
                        if (DictationStatus.Uploaded == status || DictationStatus.Finished == status)
                        {
                            if (DictationStatus.Finished == status)
                            {
                                // 完了区分へ変更する場合
                                item2.TranscriptionCompletedDate = transcriptionCompleted;
                                dictationXML.TranscriptionCompletedDate = item2.TranscriptionCompletedDate;
                            }
                            item2.LinkFilePath = linkFilePath;
                            dictationXML.LinkFilePath = linkFilePath;
                            item2.VRWorkDoc = vRWorkDoc;
                            dictationXML.VRWorkDoc = vRWorkDoc;

                            if (dictationXML.RebuildManagefile == 1)
                            {
                                dictationXML.RebuildManagefile = 9;
                            }

                            // newHeaderInfo is passed by ref together with the XML, and the header
                            // words written below come from newHeaderInfo after this call.
                            item2.DictationProcess = DictationProcess.CommitEditing;
                            item2.DictationStatus = status;
                            UpdateDictationProcessStatus(item2, isDssHeader, ref newHeaderInfo, true,
                                dictationXML);

                            // 最終編集日の更新
                            if (item2.EditHistory == null)
                            {
                                item2.EditHistory = new Queue<EditJobHistory>();
                            }
                            // Each commit appends one history entry with this machine and user and
                            // the shared timestamp. Finished records DictationCompleteCodeHType
                            // and Uploaded records DictationCommitCodeHType; the XML is given the
                            // same queue.
                            EditJobHistory history = new EditJobHistory();
                            history.Editor = new UserInfo(Environment.MachineName, Environment.UserName);
                            history.EditDate = transcriptionCompleted;

                            if (DictationStatus.Finished == status)
                            {
                                history.Kind = EditJobHistory.JobKind.DictationCompleteCodeHType;
                            }
                            else
                            {
                                history.Kind = EditJobHistory.JobKind.DictationCommitCodeHType;
                            }
                            history.Category = EditJobHistory.HistoryKind.HType;
                            item2.EditHistory.Enqueue(history);
                            dictationXML.EditHistory = item2.EditHistory;

                            // The read-only attribute and the header flag are cleared first.
                            // Status, process and typist are then written, each only if the
                            // previous write succeeded, and both attributes are restored
                            // afterwards. For example, if the StatusWord write fails, ProcessWord
                            // and TypistID are not written and headerResult carries that error.
                            if (isDssHeader)
                            {
                                // 属性が読み取り専用だったら一時解除
                                if (isReadOnlyOn)
                                {
                                    FileOperationUtilities.RemoveReadOnlyAttribute(filePath);
                                }
                                if (isAttributeOn)
                                {
                                    dssHeaderControl.AttributeFlag = DssAttributeFlag.Off;
                                }
                                dssHeaderControl.StatusWord = newHeaderInfo.StatusWord;
                                if (DssHeaderResult.Success == dssHeaderControl.LastError)
                                {
                                    dssHeaderControl.ProcessWord = newHeaderInfo.ProcessWord;
                                    if (DssHeaderResult.Success == dssHeaderControl.LastError)
                                    {
                                        dssHeaderControl.TypistID = newHeaderInfo.TypistID;
                                    }
                                }

                                // 後続処理で1件でも代入が失敗したら終了処理を終わらせるために、
                                // 直前のLastErrorを確認する。
                                headerResult = dssHeaderControl.LastError;

                                // 変更した属性を戻す
                                if (isAttributeOn)
                                {
                                    dssHeaderControl.AttributeFlag = DssAttributeFlag.On;
                                }
                                if (isReadOnlyOn)
                                {
                                    FileOperationUtilities.AddReadOnlyAttribute(filePath);
                                }
                            }
                        }

                        // Restore runs when the status is neither Uploaded nor Finished, or when
                        // the commit's header write did not succeed; for example, Uploaded with a
                        // failed StatusWord write.
                        if ((DictationStatus.Uploaded != status && DictationStatus.Finished != status) || DssHeaderResult.Success != headerResult)
                        {
                            // 終了以外への変更、または終了処理の途中で失敗した場合は、元の状態に戻す
                            if (previousDictationInfo != null && previousDictationInfo.FileName == targetDictationRef.FileName)
                            {
                                item2.DictationProcess = previousDictationInfo.Process;
                                item2.DictationStatus = previousDictationInfo.Status;
                                UpdateDictationProcessStatus(item2, isDssHeader, ref newHeaderInfo, true,
                                    dictationXML);

                                item2.TranscriptionStartedDate = previousDictationInfo.TranscriptionStartedDate;
                                dictationXML.TranscriptionStartedDate = item2.TranscriptionStartedDate;
                                item2.Transcriptionist = previousDictationInfo.Transcriptionist;
                                dictationXML.Transcriptionist = item2.Transcriptionist;
                                item2.TypistID = previousDictationInfo.TypistID;
                                UpdateDictationTypsitID(item2, isDssHeader, ref newHeaderInfo, true, dictationXML);
                            }
                            else
                            {
                                item2.DictationProcess = DictationProcess.None;
                                item2.DictationStatus = DictationStatus.Finished;
                                UpdateDictationProcessStatus(item2, isDssHeader, ref newHeaderInfo, true, dictationXML);

                                item2.TranscriptionStartedDate = DateTime.MinValue;
                                dictationXML.TranscriptionStartedDate = item2.TranscriptionStartedDate;
                                item2.Transcriptionist = new UserInfo(
                                        Environment.MachineName,
                                        Environment.UserName);
                                dictationXML.Transcriptionist = item2.Transcriptionist;
                                item2.TypistID = String.Empty;
                                UpdateDictationTypsitID(item2, isDssHeader, ref newHeaderInfo, true, dictationXML);
                            }

                            // 最終編集日の更新
                            if (item2.EditHistory == null)
                            {
                                item2.EditHistory = new Queue<EditJobHistory>();
                            }
                            // The restore path always records DictationCommitCodeHType.
                            EditJobHistory history = new EditJobHistory();
                            history.Editor = new UserInfo(Environment.MachineName, Environment.UserName);
                            history.EditDate = transcriptionCompleted;
                            history.Kind = EditJobHistory.JobKind.DictationCommitCodeHType;
                            history.Category = EditJobHistory.HistoryKind.HType;
                            item2.EditHistory.Enqueue(history);
                            dictationXML.EditHistory = item2.EditHistory;

                            // The same guarded write sequence as the commit; headerResult is
                            // overwritten with the restore's LastError.
                            if (isDssHeader)
                            {
                                // 属性が読み取り専用だったら一時解除
                                if (isReadOnlyOn)
                                {
                                    FileOperationUtilities.RemoveReadOnlyAttribute(filePath);
                                }

                                if (isAttributeOn)
                                {
                                    dssHeaderControl.AttributeFlag = DssAttributeFlag.Off;
                                }
                                dssHeaderControl.StatusWord = newHeaderInfo.StatusWord;
                                if (DssHeaderResult.Success == dssHeaderControl.LastError)
                                {
                                    dssHeaderControl.ProcessWord = newHeaderInfo.ProcessWord;
                                    if (DssHeaderResult.Success == dssHeaderControl.LastError)
                                    {
                                        dssHeaderControl.TypistID = newHeaderInfo.TypistID;
                                    }
                                }

                                // 後続処理で1件でも代入が失敗したら終了処理を終わらせるために、
                                // 直前のLastErrorを確認する。
                                headerResult = dssHeaderControl.LastError;

                                // 変更した属性を戻す
                                if (isAttributeOn)
                                {
                                    dssHeaderControl.AttributeFlag = DssAttributeFlag.On;
                                }
                                if (isReadOnlyOn)
                                {
                                    FileOperationUtilities.AddReadOnlyAttribute(filePath);
                                }

                                // The instruction comment is synced only on the restore path with
                                // a valid DSS header.
                                SyncHeaderToInstructionComment(item2);
                            }
                        }

                        // Validate, save and unlock run on every path through this block, so the
                        // XML lock taken above is always released.
                        dictationXML.ValidateDictationXML("EndTranscription -2");
                        dictationXML.Save(item2);
                        dictationXML.Unlock();

                        // DeviceFlush runs after the XML save and before watching resumes.
                        DeviceFlush(item2);
                        // For a Finished commit whose header succeeded, ChangeItem is left to the
                        // move step. That step raises it itself except when the move succeeds.
                        if (DictationStatus.Finished != status || DssHeaderResult.Success != headerResult)
                        {
                            folder.ChangeItem(item2, Folder.EventType.Innner);
                        }
                    }

                    // The 50 ms pause precedes ResumeWatch, and workItemSync is still held.
                    Thread.Sleep(50);
                    folder.ResumeWatch();
                }

                // ファイル操作が終了したら、移動先を記録
                filePath = item2.FolderPath;
                string fileName = item2.FileName;

                // Because ret is still Success here, a header failure alone skips the move and
                // ChangeItem and is only logged below.
                if (ResultCode.Success == ret && DssHeaderResult.Success == headerResult)
                {
                    // A move is attempted only for Finished status when the current folder is not
                    // already a Finished folder; otherwise ChangeItem is raised in place.
                    if (DictationStatus.Finished == status && folder.MyFolderType != FolderType.Finished)
                    {
                        WorkItemProperties moveOutItem = null;
                        // Success takes the moved item's location. SASError is logged as a warning
                        // and turned into Success. Any other code is returned after ChangeItem is
                        // raised so the cache still sees a change.
                        ResultCode retMove = MoveDictationOnFinishedForDNS(folder.TargetPath, item2, out moveOutItem, true);
                        if (ResultCode.Success == retMove)
                        {
                            Logging.Info(CLASSNAME, "EndTranscription_ForDNS", "Finishedフォルダへ移動しました.");

                            if (moveOutItem != null)
                            {
                                filePath = moveOutItem.FolderPath;
                                fileName = moveOutItem.FileName;
                            }
                            ret = retMove;
                        }
                        else if (ResultCode.SASError == retMove)
                        {
                            // OwnerShip機能により、ファイルを移動できない場合
                            Logging.Warn(CLASSNAME, "EndTranscription_ForDNS", "「Ownershipによる移動制限」または「AutoCollectionがOff」のため移動しませんでした.");// 動作上、エラーではない。

                            // 後続処理でキャッシュの差異を検出できないとキャッシュを変更をしないが、必ず変更していることを確認して処理を行う。
                            // つまり適当な検出用の変更操作。
                            if (folder != null && item2 != null)
                            {
                                folder.ChangeItem(item2, Folder.EventType.Innner);
                            }

                            ret = ResultCode.Success;
                        }
                        else
                        {
                            Logging.Error(CLASSNAME, "EndTranscription_ForDNS", string.Format("Finishedフォルダへ移動できませんでした.\u3000Err:{0}", retMove.ToString()));

                            // 上記に同じ。
                            if (folder != null && item2 != null)
                            {
                                folder.ChangeItem(item2, Folder.EventType.Innner);
                            }

                            ret = retMove;
                        }

                        // The notice is sent after any move outcome.
                        SyncNotify syncManager = new SyncNotify();
                        syncManager.ChangedItemNotice();
                    }
                    else
                    {
                        Logging.Info(CLASSNAME, "EndTranscription_ForDNS", "Finishedステータスでないか、元々Finishedフォルダのため移動不要です.");

                        if (folder != null && item2 != null)
                        {
                            folder.ChangeItem(item2, Folder.EventType.Innner);
                        }
                    }
                }

                // Header and result failures are logged separately; both can appear for one call.
                if (headerResult != DssHeaderResult.Success)
                {
                    string message = string.Format("ヘッダの書き換えに失敗しました. Ret:{0}", headerResult.ToString());
                    Logging.Error(CLASSNAME, "EndTranscription_ForDNS", message);
                }
                if (ret != ResultCode.Success)
                {
                    string message = string.Format("失敗しました. Ret:{0}", ret.ToString());
                    Logging.Error(CLASSNAME, "EndTranscription_ForDNS", message);
                }

                // The caller's reference is rebuilt from item2 and then pointed at the post-move
                // folder and file name, so it reflects the move even when an error is returned
                // below.
                targetDictationRef = new DictationReference(item2);
                if (targetDictationRef.FolderPath != filePath)
                {
                    targetDictationRef.FolderPath = filePath;
                }
                if (targetDictationRef.FileName != fileName)
                {
                    targetDictationRef.FileName = fileName;
                }

                // A failed move returns here, before the linked document is touched.
                if (ret != ResultCode.Success)
                {
                    return ret;
                }

                //リンク先ファイルを更新
                if (!string.IsNullOrEmpty(targetDictationRef.LinkFilePath))
                {
                    // orientation-10559 GWとの連携機能対応
                    if (DictationStatus.Uploaded != status && DictationStatus.Finished != status)
                    {
                        // 完了処理以外の場合は、編集内容を変更していないため終了状態で返す。
                        return ret;
                    }

                    // The folder's workItemSync is taken again under the still-held root lock, and
                    // the link folder's lock is nested inside it.
                    lock (folder.workItemSync)
                    {
                        WorkItemProperties linkItem = null;
                        Folder linkFolder = null;

                        string linkFolderPath = Path.GetDirectoryName(targetDictationRef.LinkFilePath);

                        // A missing link folder or link item sets ItemReadError. Whenever the
                        // folder is found, watching on it is still resumed.
                        linkFolder = GetFolderFromPath(linkFolderPath);
                        if (null == linkFolder)
                        {
                            ret = ResultCode.ItemReadError;
                        }
                        else
                        {
                            linkFolder.SuspendWatch();

                            lock (linkFolder.workItemSync)
                            {
                                if (!linkFolder.WorkItems.TryGetValue(targetDictationRef.LinkFilePath, out linkItem) || linkItem == null)
                                {
                                    Logging.Error(CLASSNAME, "EndTranscription_ForDNS", "Get item:" + Logging.Str("targetDictationRef.LinkFilePath"));
                                    ret = ResultCode.ItemReadError;
                                }
                                else if (!isSearchMode)
                                {
                                    // 待機モードで書き換えない場合、自動連携機能で書き換える
                                    UpdateDocumentFromDictation(linkItem, item2);
                                    linkFolder.ChangeItem(linkItem, Folder.EventType.Innner);
                                }
                            }

                            // リンクフォルダ側を監視を再開してから、ローカルな通知を行う。
                            Thread.Sleep(50);
                            linkFolder.ResumeWatch();
                        }
                    }
                    // An ItemReadError returns after the dictation was already saved and possibly
                    // moved.
                    if (ret != ResultCode.Success)
                    {
                        return ret;
                    }

                    SyncNotify syncManager = new SyncNotify();
                    // The notice is sent after the link folder's watch resumes.
                    syncManager.ChangedItemNotice();
                }
                else
                {
                    // No link path is only a warning, and ret is returned unchanged.
                    Logging.Warn(CLASSNAME, "EndTranscription_ForDNS", "Get item:" + Logging.Str("targetDictationRef.LinkFilePath"));
                }
            }

            // This return is reached after the link update or the missing-link warning.
            return ret;
        }
        #endregion
    }
}
