/*
 * Opens dictations for editing and takes them back out of editing again. GetEditableDictation
 * either builds a reference for a new recording in the recording tray, or takes an existing work
 * item and marks it Recording; when that item lives outside the tray, it copies the item into the
 * tray. GetEditableDictationForCapture builds a new Recording work item for a chosen folder and
 * returns it as a reference. EndEditDictation puts the edited item into the save folder or leaves
 * it in place, writes its final status and edit history to the management XML and updates the
 * folder lists. The previousDictationInfo field links the two sides: GetEditableDictation sets it
 * from the item's old state, and EndEditDictation reads it back for a BackedUp finish. Work on
 * shared folder state runs under PCFolderRootSync, with folder watches suspended around file
 * changes.
 */
using DSS.DictationLib;
using DSS.DictationXMLLib;
using DSS.FolderLib;
using DSS.CommonGUILib;
using DSS.WorkflowLib;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using DSS.UtilityLib;
using DSS.FileOperationLib.Log;
using DSS.GUIResourceLib;
using System.Threading;
using static DSS.FileOperationLib.FileOperationUtilities;
using OptionManagement;

namespace DSS.FileOperationLib
{
    internal partial class FileOperationProcessor
    {
        #region  パブリック メソッド

        /// <summary>
        /// 編集用ディクテーションを取得する
        /// </summary>
        /// <param name="targetDictation">対象ディクテーション</param>
        /// <param name="editableDictation">再生するディクテーション</param>
        /// <returns>結果コード</returns>
        internal ResultCode GetEditableDictation(
                    DictationReference targetDictation,
                    out DictationReference editableDictation,
                    out FolderReference defaultSaveFolder,
                    bool voiceRecognition)
        {
            // Both outputs are cleared first, so every early return below leaves the caller with
            // null for the reference and for the save folder.
            editableDictation = null;
            defaultSaveFolder = null;
            // 録音トレイの取得
            Folder recordFolder = GetFolderFromType(FolderType.RecordingTray);
            // srcFolder is only assigned on the path for an existing item; a new recording never
            // sets it.
            Folder srcFolder = null;

            //クライアントでない
            if (MyModuleType != ModuleType.Client)
            {
                // Only the Client module may open dictations for editing; other modules return
                // here before any folder watch or file is touched.
                Logging.Error(CLASSNAME, nameof(GetEditableDictation), ResultCode.DssFileOperationClientModuleNonSupported.ToString());
                return ResultCode.DssFileOperationClientModuleNonSupported;
            }

            // 録音トレイ取得エラー
            if (recordFolder == null)
            {
                // Without a recording tray there is nowhere to put the editable copy, so the call
                // fails before any status changes.
                Logging.Error(CLASSNAME, nameof(GetEditableDictation), ResultCode.FileOperationGetEditableFailed.ToString());
                return ResultCode.FileOperationGetEditableFailed;
            }

            // 対象ディクテーションのオフライン判定
            if (targetDictation != null
                && !FolderAccessChecker.GetInstance().IsOnline(targetDictation.FolderPath))
            {
                // The offline check applies only to an existing target; a null target means a new
                // recording and skips it. The error is also reported through
                // NotifySyncCommandError before returning.
                NotifySyncCommandError(ResultCode.FileOperationTargetFolderIsOffline, targetDictation);
                return ResultCode.FileOperationTargetFolderIsOffline;
            }

            // 対象の"ファイルーごとのアクセス権限"チェック
            FileAccessAuthority authority = DictationLib.FileAccessAuthority.GetAuthority(targetDictation?.FilePath);

            // For a new recording the authority is requested with a null path. Dispose is also
            // called explicitly inside this block: on the validation-failure path, and after the
            // target's process and status have been changed, before the copy to the recording
            // tray.
            using (authority)
            {
                // 現在の対象ディクテーションの最新情報取得
                GetLatestDictation(ref targetDictation);
                // targetFolderRef stays null for a new recording and is only passed to the
                // validation checks that follow.
                FolderReference targetFolderRef = null;
                ResultCode resultCode;

                // 全てのコマンドの実施可能チェック
                if (targetDictation != null)
                {
                    // If the folder reference cannot be built, validation is skipped and the code
                    // takes the same failure branch as a rejected command.
                    resultCode = CreateFolderReference(out targetFolderRef, targetDictation.FolderPath);

                    if (resultCode == ResultCode.Success)
                    {
                        // Validation runs against the refreshed target obtained from
                        // GetLatestDictation, using the JUDGE_INSTR_EDITTABLE command and the
                        // current module type.
                        resultCode = ValidateExecuteCommand.ValidateCommnad(targetDictation, targetFolderRef, Common.MainCommand.JUDGE_INSTR_EDITTABLE, MyModuleType);
                    }

                    if (resultCode != ResultCode.Success)
                    {
                        // On rejection, the work item is read again from its folder's list and
                        // pushed back through ChangeItem, followed by a change notice, so the GUI
                        // shows the item's current state. The client-module code is returned
                        // whichever check failed.
                        authority.Dispose();
                        WorkItemProperties workItem = null;
                        DictationReference wkrefDictation;

                        //再度取得してGUIへ状態を戻す。
                        Folder oldFolder = GetFolder(Path.GetDirectoryName(targetDictation.IDString));
                        // The folder is found from the directory part of IDString, and the work
                        // item is looked up under the full IDString as its key.
                        oldFolder.WorkItems.TryGetValue(targetDictation.IDString, out workItem);
                        wkrefDictation = new DictationReference(workItem);
                        oldFolder.ChangeItem(wkrefDictation, Folder.EventType.Innner);
                        SyncNotify sNotify = new SyncNotify();
                        sNotify.ChangedItemNotice();

                        NotifySyncCommandError(resultCode, targetDictation);

                        return ResultCode.DssFileOperationClientModuleNonSupported;
                    }

                    //編集不可能なステータスチェック。ダイアログへの折り返しメッセージを追加
                    if (ValidateExecuteCommand.IsShowDialogOfUnacceptableStatus(targetDictation, targetFolderRef, Common.MainCommand.JUDGE_INSTR_EDITTABLE, MyModuleType))
                    {
                        // The dialog text combines the file name and current status with a second
                        // message line. Cancel aborts with FileOperationCanceled; OK resets the
                        // target to process Nothing and status Recording, then continues.
                        string message = string.Format(Glossary.GetString(MessageID.MsgID2101), targetDictation.FileName, targetDictation.DictationStatus);
                        StringBuilder sb = new StringBuilder();
                        sb.Append(message);
                        sb.Append(Environment.NewLine);
                        sb.Append(Glossary.GetString(MessageID.MsgID2102));

                        if (MessageBox.Show(sb.ToString(), Glossary.GetString(MessageID.MsgID1988), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning)
                            == DialogResult.Cancel)
                        {
                            return ResultCode.FileOperationCanceled;
                        }
                        ChangeDictationProcessStatus(targetDictation, DictationProcess.Nothing, DictationStatus.Recording, out CommandSpecification spec);
                    }
                    //他人タイピストーメッセージを表示
                    if (ValidateExecuteCommand.IsShowDialogOfOthersTranscription(targetDictation, targetFolderRef, Common.MainCommand.JUDGE_INSTR_EDITTABLE, MyModuleType))
                    {
                        // This warning can follow the status dialog in the same call. Yes
                        // continues and No aborts; neither answer changes the item here.
                        string message = string.Format(Glossary.GetString(MessageID.MsgID2100), targetDictation.FileName, targetDictation.TypistID);

                        if (MessageBox.Show(message, Glossary.GetString(MessageID.MsgID1988), MessageBoxButtons.YesNo, MessageBoxIcon.Warning)
                            == DialogResult.No)
                        {
                            return ResultCode.FileOperationCanceled;
                        }
                    }
                }

                // The debug entry logs the target's file name, or null for a new recording.
                Logging.Debug(CLASSNAME, nameof(GetEditableDictation), Logging.Args(targetDictation != null ? Logging.Str(targetDictation.FileName) : null));

                // 編集履歴オブジェクトを作る
                EditJobHistory history = new EditJobHistory();
                // One history entry records the machine and user name. Its kind is
                // OpenedForEditting for an existing target and RecordingStarting for a new one,
                // and it is appended to whichever work item is produced.
                history.Editor = new UserInfo(Environment.MachineName, Environment.UserName);
                history.Kind = targetDictation != null
                    ? EditJobHistory.JobKind.OpenedForEditting
                    : EditJobHistory.JobKind.RecordingStarting;
                history.Category = EditJobHistory.HistoryKind.WorkFlow;
                history.EditDate = DateTime.Now;

                // 録音トレイの監視停止
                recordFolder.SuspendWatch();

                // 新規データの場合
                if (targetDictation == null)
                {
                    // 録音
                    WorkItemProperties newDictation = new WorkItemProperties(DictationXMLLib.WorkItemKind.Dictation);

                    // 編集履歴を追加
                    newDictation.EditHistory = new Queue<EditJobHistory>();
                    // A new recording's history starts with just this one entry.
                    newDictation.EditHistory.Enqueue(history);
                    // Only the reference and its name are prepared here; no audio or management
                    // file is written on this path.
                    editableDictation = new DictationReference(newDictation);

                    // 音声認識の場合は、拡張子がdra、それ以外はマイクで録音したことを示すため拡張子mdrを使用
                    if (voiceRecognition)
                    {
                        // A voice-recognition recording gets a generator call with its last flag
                        // true and the ".dra" extension. Otherwise the flag is false and
                        // GetNewRecordingExtension supplies the extension. Both calls pass
                        // DateTime.Now for both time arguments.
                        editableDictation.FileName = fleNameGenerator.GetFileName(null, newDictation.PriorityStatus, DateTime.Now, DateTime.Now, true) + ".dra";
                    }
                    else
                    {
                        editableDictation.FileName = fleNameGenerator.GetFileName(null, newDictation.PriorityStatus, DateTime.Now, DateTime.Now, false) + GetNewRecordingExtension();
                    }

                    // 録音トレイのパス設定
                    editableDictation.FolderPath = recordFolder.TargetPath;

                    // パス長のチェック
                    string tempPath = editableDictation.FilePath;
                    // When PlasticMaxPath returns true it has rewritten the path. Only the file
                    // name is taken back from it, so the folder stays the recording tray.
                    if (Path2.PlasticMaxPath(ref tempPath))
                    {
                        editableDictation.FileName = Path.GetFileName(tempPath);
                    }

                    // 既存のファイルと名前が重複する場合は、ファイル名にシーケンシャル番号を付ける
                    if (File.Exists(editableDictation.FilePath))
                    {
                        // If a file with the generated name already exists, GetSequentialName
                        // proposes another name. If that call does not return Success, the
                        // generated name is kept.
                        string newPath = String.Empty;
                        if (FilenameGenerater.GetSequentialName(out newPath, editableDictation.FilePath) == ResultCode.Success)
                        {
                            editableDictation.FileName = Path.GetFileName(newPath);
                        }
                    }
                }
                // 新規データでない場合（再生または編集要求）
                else
                {
                    // -----------------------
                    // 親フォルダの取得
                    WorkItemProperties targetWorkItem = null;

                    // The lock order here is PCFolderRootSync first and then the source folder's
                    // workItemSync. Any code taking both locks should follow the same order.
                    lock (PCFolderRootSync)
                    {
                        // 対象フォルダの取得
                        srcFolder = this.GetFolderAutoJudge(null, targetDictation.FilePath);

                        // The recording tray's watch was suspended just above, so each failure in
                        // this block resumes it before returning.
                        if (srcFolder == null)
                        {
                            Logging.Error(CLASSNAME, nameof(GetEditableDictation), "Get source folder:" + Logging.Str("targetDictation.IDString"));
                            recordFolder.ResumeWatch();
                            return ResultCode.FileOperationGetEditableFailed;
                        }

                        if (srcFolder.WorkItems == null)
                        {
                            Logging.Error(CLASSNAME, nameof(GetEditableDictation), "No Workitems");
                            recordFolder.ResumeWatch();
                            return ResultCode.FileOperationGetEditableFailed;
                        }

                        // The target file must pass FilePreCheckDelete before it can be opened;
                        // any other result code is returned to the caller unchanged.
                        ResultCode resultDelete = FileOperationUtilities.FilePreCheckDelete(targetDictation.FilePath, out FileInfo commonDocument);
                        if (resultDelete != ResultCode.Success)
                        {
                            Logging.Warn(CLASSNAME, nameof(GetEditableDictation), "FileAccessCheck Fail" + resultDelete.ToString());
                            recordFolder.ResumeWatch();
                            return resultDelete;
                        }
                        // Holding workItemSync keeps the source list from changing between the
                        // item lookup and the later list updates.
                        lock (srcFolder.workItemSync)
                        {
                            // Like the other failure paths in this block, this early return
                            // resumes the recording tray's watch.
                            if (!srcFolder.WorkItems.TryGetValue(targetDictation.IDString, out targetWorkItem) || targetWorkItem == null)
                            {
                                Logging.Error(CLASSNAME, nameof(GetEditableDictation), "Get item:" + Logging.Str("targetDictation.IDString"));
                                recordFolder.ResumeWatch();
                                return ResultCode.FileOperationGetEditableFailed;
                            }

                            //以前の録音Dataの状態を保持しておく。
                            previousDictationInfo = new PreviousDictationInfo(targetDictation);

                            // 同じフォルダ内の場合は録音データのプロセスとステータスのみが必要
                            editableDictation = new DictationReference(targetWorkItem);

                            // On this path the editable reference always gets status Recording.
                            // Its process is VoiceRecognition or Nothing, depending on the flag.
                            if (voiceRecognition)
                            {
                                // 音声認識あり
                                editableDictation.DictationProcess = DictationProcess.VoiceRecognition;
                            }
                            else
                            {
                                // 音声認識なし
                                editableDictation.DictationProcess = DictationProcess.Nothing;
                            }
                            editableDictation.DictationStatus = DictationStatus.Recording;

                            // An item without history gets an empty queue, so the opening entry
                            // can be appended.
                            if (editableDictation.EditHistory == null)
                            {
                                editableDictation.EditHistory = new Queue<EditJobHistory>();
                            }
                            editableDictation.EditHistory.Enqueue(history);

                            // 対象ディクテーションのプロセスとステータスを更新
                            if (IsDeviceFolder(targetDictation.FolderPath) == false)
                            { 
                                // The target's new process and status are written only when it is
                                // not in a device folder; device items keep their stored state.
                                FileOperationUtilities.ChangeDictationProcessStatus(targetDictation, editableDictation.DictationProcess, editableDictation.DictationStatus, false, true);
                            }

                            // The file authority is released here, before the file is resolved,
                            // copied and removed from its source folder.
                            authority.Dispose();

                            // 録音や読上用のファイル一時トレイの場合は、親フォルダから移動
                            if (srcFolder.MyFolderType != FolderType.RecordingTray)
                            {
                                // Plastic向けの処理（Forward）
                                string resolveName = string.Empty;
                                // The name is resolved against the recording tray path plus the
                                // item's file name. The returned action (None, Rename, Overwrite
                                // or Cancel) decides how the copy and the tray list are handled,
                                // and resolveName holds the resulting full path.
                                FileOperationUtilities.ResolveFileAction resolveFileAction = FileOperationUtilities.GetResolveFileName(Path2.Combine(recordFolder.TargetPath, targetWorkItem.FileName), out resolveName, true);
                                // Cancel or an empty resolved name ends the open before anything
                                // is copied; the target's process and status, already changed
                                // above, are put back here.
                                if (resolveFileAction == FileOperationUtilities.ResolveFileAction.Cancel || string.IsNullOrEmpty(resolveName))
                                {
                                    Logging.Info(CLASSNAME, nameof(GetEditableDictation), "Resolve filenameによる処理中断");
                                    if (IsDeviceFolder(targetDictation.FolderPath) == false)
                                    {
                                        FileOperationUtilities.ChangeDictationProcessStatus(targetDictation, previousDictationInfo.Process, previousDictationInfo.Status, false, true);
                                    }
                                    recordFolder.ResumeWatch();


                                    // Clearing the reference means a cancelled open hands the
                                    // caller nothing; defaultSaveFolder is still null from the
                                    // start of the method.
                                    editableDictation = null;
                                    return ResultCode.FileOperationCanceled;
                                }


                                // 上書きの場合の流れ
                                if (resolveFileAction == FileOperationUtilities.ResolveFileAction.Overwrite)
                                {
                                    // For Overwrite, the reference is pointed at the file already
                                    // in the tray, and that file set is deleted before the copy
                                    // lands on the same name.
                                    editableDictation.FolderPath = recordFolder.TargetPath;
                                    editableDictation.FileName = Path.GetFileName(resolveName);
                                    FileOperationUtilities.DeleteItemFileSet(editableDictation);
                                }

                                // The source folder's watch is suspended only for the duration of
                                // the copy and is resumed straight after it.
                                srcFolder.SuspendWatch();
                                // 録音トレイをコピー先しいして設定し、DockAutoConvertに引き渡す
                                FolderReference inboxRef = new FolderReference(recordFolder.TargetPath, FolderType.RecordingTray);
                                // Device items are copied with conversion to DS2, and AutoRename
                                // is set only when the resolved action is Rename. Other items are
                                // copied under the resolved name without a format setting. The
                                // before and after work items from Execute are not read here.
                                bool isDeviceItem = IsDeviceFolder(targetWorkItem.FilePath);
                                if (isDeviceItem)
                                {
                                    FileCopyAutoConvert switchboardFileCopyService = new FileCopyAutoConvert(inboxRef, targetWorkItem);

                                    if (resolveFileAction == FileOperationUtilities.ResolveFileAction.Rename)
                                    {
                                        switchboardFileCopyService.AutoRename = true;
                                    }
                                    else
                                    {
                                        switchboardFileCopyService.AutoRename = false;
                                    }

                                    // 指定フォーマットに変換する
                                    switchboardFileCopyService.ConvertFormat = OptionManagement.AudioFormat.DS2;

                                    switchboardFileCopyService.Execute(true, out WorkItemProperties beforeWorkItem, out WorkItemProperties afterWorkItem);
                                }
                                else
                                {
                                    FileCopyAutoConvert switchboardFileCopyService = new FileCopyAutoConvert(inboxRef, targetWorkItem)
                                    {
                                        NewName = Path.GetFileName(resolveName)
                                    };

                                    switchboardFileCopyService.Execute(false, out WorkItemProperties beforeWorkItem, out WorkItemProperties afterWorkItem);
                                }

                                srcFolder.ResumeWatch();


                                // 移動元から削除
                                if (isDeviceItem == false)
                                {
                                    // Only non-device items are removed from their source folder's
                                    // list; a device item stays listed where it was.
                                    srcFolder.DeleteItem(targetWorkItem, Folder.EventType.Innner);
                                }

                                // 録音トレイのフォルダー情報を取得して反映
                                DictationXML targetDictionXML = new DictationXML(resolveName);
                                targetDictionXML.Lock();
                                if (targetDictionXML.LoadFromManageFile())
                                {
                                    editableDictation.FolderPath = targetDictionXML.FolderPath;
                                    editableDictation.FileName = targetDictionXML.FileName;
                                    editableDictation.LastMovedDate = targetDictionXML.LastMovedDate;
                                    editableDictation.OriginalLocation = targetDictation.FilePath;
                                    targetDictionXML.OriginalLocation = targetDictation.FilePath;

                                    // バージョンチェック
                                    targetDictionXML.ValidateDictationXML(nameof(GetEditableDictation) + " -1");

                                    targetDictionXML.Save(editableDictation);
                                }
                                else
                                {
                                    editableDictation.FolderPath = recordFolder.TargetPath;
                                    editableDictation.OriginalLocation = targetDictation.FilePath;
                                }
                                // Once the XML lock is released, None and Rename add a new entry
                                // to the tray's list, while Overwrite changes the entry that
                                // already exists under that name.
                                targetDictionXML.Unlock();

                                // 編集可能データを録音トレイに追加（イベントサービスを使わない）
                                if (resolveFileAction == FileOperationUtilities.ResolveFileAction.None
                                    || resolveFileAction == FileOperationUtilities.ResolveFileAction.Rename)
                                {
                                    // 新規追加
                                    recordFolder.AddItem(editableDictation, Folder.EventType.Innner);
                                }
                                else
                                {
                                    // 上書き指定
                                    recordFolder.ChangeItem(editableDictation, Folder.EventType.Innner);
                                }
                                // The operation log records this as a move from the source folder
                                // into the recording tray.
                                FileOperation.Instance.Processor.OperationLog.ItemMoved(targetWorkItem, srcFolder, recordFolder);
                            }
                            // 録音トレイにある場合
                            else
                            {
                                // An item already in the tray is neither copied nor deleted; only
                                // its list entry is refreshed with the Recording state.
                                recordFolder.ChangeItem(editableDictation, Folder.EventType.Innner);
                            }
                            // UpdateHeaderEditInfo is passed both the editable reference and the
                            // work item it was built from.
                            UpdateHeaderEditInfo(editableDictation, targetWorkItem);

                            // ファイル設定データの内容も更新
                            DictationXML DictationXML = new DictationXML(editableDictation.FilePath);
                            DictationXML.Lock();
                            DictationXML.LoadFromManageFile();
                            DictationXML.DictationProcess = editableDictation.DictationProcess;
                            DictationXML.DictationStatus = editableDictation.DictationStatus;
                            DictationXML.EditHistory = editableDictation.EditHistory;

                            // バージョンチェック
                            DictationXML.ValidateDictationXML(nameof(GetEditableDictation) + " -2");
                            DictationXML.Save(editableDictation);

                            DictationXML.Unlock();

                        }

                        // 編集完了を即時監視対象に登録する
                        if (editableDictation != null)
                        {
                            // The default save folder is the source folder when the item came from
                            // an ordinary folder. When the item was already in the tray, it is the
                            // folder of OriginalLocation, if that is set and the folder is found;
                            // otherwise it stays null.
                            Folder destFolder;
                            // 通常フォルダから
                            if (srcFolder.MyFolderType != FolderType.RecordingTray)
                            {
                                this.GetPCFolderReference(out defaultSaveFolder, srcFolder, false);
                            }
                            else
                            {
                                // 読上モードからのみ
                                if (string.IsNullOrEmpty(editableDictation.OriginalLocation) == false)
                                {
                                    destFolder = GetFolderAutoJudge(null, editableDictation.OriginalLocation);

                                    if (destFolder != null)
                                    {
                                        this.GetPCFolderReference(out defaultSaveFolder, destFolder, false);
                                    }
                                }
                            }
                        }
                        // The change notice is sent only on the path for an existing item; a new
                        // recording returns without it.
                        SyncNotify sNotify = new SyncNotify();
                        sNotify.ChangedItemNotice();
                    }
                }
            }
            // Both paths end here. For a new recording, the caller gets a reference naming a file
            // in the tray that has not been written yet.
            return ResultCode.Success;
        }


        /// <summary>
        /// 端末上で録音したファイルから、指定フォルダに新規データの編集用ディクテーションを取得
        /// 
        /// </summary>
        /// <param name="targetFolderRef">送り先フォルダ</param>
        /// <param name="fileName">送り先ファイル名</param>
        /// <param name="editableDictationRef">編集用ディクテーション</param>
        /// <returns>結果コード</returns>
        internal ResultCode GetEditableDictationForCapture(
                    FolderReference targetFolderRef,
                    string fileName,
                    out DictationReference editableDictationRef)
        {
            // The output is cleared first, so invalid arguments and a missing folder leave it
            // null.
            editableDictationRef = null;
            // 編集後のワークアイテム
            WorkItemProperties targetWorkItem = null;

            // The folder reference, its TargetPath, its PathIs and the file name must all be
            // non-null. An empty file name is not rejected here.
            if ((targetFolderRef == null)
                || (targetFolderRef.TargetPath == null)
                || (targetFolderRef.TargetPath.PathIs == null)
                || (fileName == null))
            {
                Logging.Error(CLASSNAME, nameof(GetEditableDictationForCapture), ResultCode.ParameterInvalid.ToString());
                return ResultCode.ParameterInvalid;
            }

            Logging.Debug(CLASSNAME, nameof(GetEditableDictationForCapture), Logging.Args(Logging.Str(targetFolderRef.TargetPath)));

            // 編集履歴オブジェクトを作る
            EditJobHistory history = new EditJobHistory();
            // The single history entry marks this as a recording started on this machine by the
            // current user.
            history.Editor = new UserInfo(Environment.MachineName, Environment.UserName);
            // 録音開始
            history.Kind = EditJobHistory.JobKind.RecordingStarting;
            // ワークフロー
            history.Category = EditJobHistory.HistoryKind.WorkFlow;
            history.EditDate = DateTime.Now;

            // The folder lookup and the naming of the new item run under PCFolderRootSync.
            lock (PCFolderRootSync)
            {
                // 対象フォルダの取得
                Folder destFolder = this.GetFolderFromPath(targetFolderRef.TargetPath.PathIs);

                // A missing folder fails before its watch is suspended.
                if (destFolder == null)
                {
                    Logging.Error(CLASSNAME, nameof(GetEditableDictationForCapture), "Get folder:" + Logging.Str("targetFolderRef.TargetPath"));
                    return ResultCode.FileOperationGetEditableFailed;
                }

                // ファイル通知解除
                destFolder.SuspendWatch();

                // 録音データを作る
                targetWorkItem = new WorkItemProperties(DictationXMLLib.WorkItemKind.Dictation);
                // The new item starts with the RecordingStarting entry as its only history,
                // process Nothing and status Recording, and it lives in the destination folder's
                // TargetPath.
                targetWorkItem.EditHistory = new Queue<EditJobHistory>();
                targetWorkItem.EditHistory.Enqueue(history);
                targetWorkItem.FileName = fileName;
                targetWorkItem.FolderPath = destFolder.TargetPath;
                targetWorkItem.DictationProcess = DictationProcess.Nothing;
                targetWorkItem.DictationStatus = DictationStatus.Recording;

                // 既存のファイルと名前が重複する場合は、ファイル名にシーケンシャル番号を付ける
                if (File.Exists(targetWorkItem.FilePath))
                {
                    string newPath = String.Empty;
                    // A name clash is resolved by GetSequentialName; if that fails, the caller's
                    // file name is kept.
                    if (FilenameGenerater.GetSequentialName(out newPath, targetWorkItem.FilePath) == ResultCode.Success)
                    {
                        targetWorkItem.FileName = Path.GetFileName(newPath);
                    }
                }
                // This method writes no file itself; the reference only carries the chosen folder,
                // name and initial state.
                editableDictationRef = new DictationReference(targetWorkItem);
            }

            return ResultCode.Success;
        }


        /// <summary>
        /// 編集用ディクテーションを元の場所に戻す（読上オプションが有効の場合のみ）
        /// </summary>
        /// <param name="targetDictationRef">編集用ディクテーションの情報</param>
        /// <param name="status">読上モードで編集したディクテーションの状態</param>
        /// <param name="saveFolderRef">保存先フォルダー参照</param>
        /// <param name="saveFileName">保存フォルダー名</param>
        /// <param name="newDictation">新規データならtrue</param>
        /// <param name="originalStatus">編集前の状態</param>
        /// <param name="autoSend">自動送信するかどうか</param>
        /// <returns>結果コード</returns>
        internal ResultCode EndEditDictation(
                    DictationReference targetDictationRef,
                    DictationStatus status,
                    FolderReference saveFolderRef,
                    string saveFileName,
                    bool newDictation,
                    DictationStatus originalStatus,
                    bool autoSend)
        {
            // 編集後のワークアイテム
            Folder destFolder = null;
            // srcFolder is resolved later from the edited item's current folder path.
            Folder srcFolder = null;
            WorkItemProperties destWorkItem = null;
            // destDictationXML is used twice: first to read the moved copy's location, then to
            // write the final state.
            DictationXML destDictationXML = null;

            EditJobHistory history;

            // ディクテーションチェック
            if ((targetDictationRef == null)
                || (targetDictationRef.FolderPath == null)
                || (targetDictationRef.FilePath == null))
            {
                Logging.Error(CLASSNAME, nameof(EndEditDictation), ResultCode.ParameterInvalid.ToString());
                return ResultCode.ParameterInvalid;
            }
            // ステータスチェック
            if (status != DictationStatus.Recorded
                && status != DictationStatus.Backup
                && status != DictationStatus.BackedUp)
            {
                Logging.Error(CLASSNAME, nameof(EndEditDictation), ResultCode.DssFileOperationStatusInvalid.ToString());
                return ResultCode.DssFileOperationStatusInvalid;
            }

            // 保存先がnull で編集対象から戻す時
            if (saveFolderRef == null)
            {
                // With no save folder, the recording tray is used only when the item already sits
                // there; the path comparison ignores case. A non-null reference is rebuilt from
                // its PathIs, so folder type and auto-backup settings come fresh. One without a
                // TargetPath is used as passed.
                if (String.Compare(targetDictationRef.FolderPath, GetFolderPathFromType(FolderType.RecordingTray), true) == 0)
                {
                    CreateFolderReference(out saveFolderRef, ConvertFolderTypes(FolderType.RecordingTray));
                }
            }
            else if (saveFolderRef.TargetPath != null)
            {
                CreateFolderReference(out saveFolderRef, saveFolderRef.TargetPath.PathIs);
            }

            // 保存先がnull いかんともしがたいエラー
            if (saveFolderRef == null)
            {
                Logging.Error(CLASSNAME, nameof(EndEditDictation), ResultCode.ParameterInvalid.ToString());
                return ResultCode.ParameterInvalid;
            }

            // Virtual folders cannot hold the saved file and are refused.
            if (IsVirtualFolder(saveFolderRef.FolderType))
            {
                Logging.Error(CLASSNAME, nameof(EndEditDictation), "Virtual Folder");
                return ResultCode.DssFileOperationStatusInvalid;
            }


            // ディクテーション管理情報が存在しない場合
            if ((targetDictationRef.IDString == null) || !File.Exists(targetDictationRef.FilePath))
            {
                Logging.Error(CLASSNAME, nameof(EndEditDictation), ResultCode.DssFileOperationSourceConflicted.ToString());
                return ResultCode.DssFileOperationSourceConflicted;
            }

            // 編集履歴を作る
            history = new EditJobHistory();
            history.Editor = new UserInfo(Environment.MachineName, Environment.UserName);
            history.Category = EditJobHistory.HistoryKind.WorkFlow;
            history.EditDate = DateTime.Now;

            // The history kind depends on two things. A new item ends with
            // RecordingFinishAnnotationMode for Recorded and RecordingFinish otherwise; an
            // existing item ends with EndEdittingAnnotationMode or EndEditting on the same rule.
            if (newDictation)
            {
                history.Kind = (status == DictationStatus.Recorded)
                    ? EditJobHistory.JobKind.RecordingFinishAnnotationMode
                    : EditJobHistory.JobKind.RecordingFinish;
            }
            else
            {
                history.Kind = (status == DictationStatus.Recorded)
                    ? EditJobHistory.JobKind.EndEdittingAnnotationMode
                    : EditJobHistory.JobKind.EndEditting;
            }

            // 文字起こし完了を除き、かつファイル名が必要な場合は元ファイル名
            if ((status != DictationStatus.Recorded && status != DictationStatus.Backup)
                    || String.IsNullOrEmpty(saveFileName))
            {
                saveFileName = targetDictationRef.FileName;
            }
            // The whole move, the list updates and any automatic backup run under
            // PCFolderRootSync; only the final change notice runs outside it.
            lock (PCFolderRootSync)
            {
                // 対象フォルダの取得
                destFolder = this.GetFolder(saveFolderRef.IDString);
                if (destFolder == null)
                {
                    Logging.Error(CLASSNAME, nameof(EndEditDictation), "Get dest folder:" + Logging.Str("saveFolderRef.TargetPath"));
                    return ResultCode.FileOperationGetEditableFailed;
                }

                // An offline destination is redirected to GetOfflinePath; only when that also
                // gives null does the call fail as offline.
                string targetPath = destFolder.TargetPath;
                if (!Folder.IsOnline(targetPath))
                {
                    targetPath = GetOfflinePath(destFolder);
                }

                if (targetPath == null)
                {
                    Logging.Error(CLASSNAME, nameof(EndEditDictation), ResultCode.FileOperationTargetFolderIsOffline.ToString());
                    return ResultCode.FileOperationTargetFolderIsOffline;
                }

                // 編集元のフォルダを取得
                string saveFilePath = Path2.Combine(targetPath, saveFileName);
                string srcFolderPath = targetDictationRef.FolderPath;
                // Paths are compared after upper-casing. For example, "C:\Tray" and "c:\tray"
                // count as the same folder and the item is updated in place, but any other textual
                // difference counts as a move.
                bool folderChanged = srcFolderPath.ToUpper().CompareTo(targetPath.ToUpper()) != 0;
                bool isTargetDevice = IsDeviceFolder(targetPath);
                srcFolder = GetFolderFromPath(srcFolderPath);
                // A source folder is required only when the item moves; in place, all work is done
                // through the destination folder.
                if (folderChanged && srcFolder == null)
                {
                    Logging.Error(CLASSNAME, nameof(EndEditDictation), "Get source folder:" + Logging.Str("srcFolderpath"));
                    return ResultCode.FileOperationGetEditableFailed;
                }

                // This work item only feeds the operation log, carrying just the save name: a
                // created entry for a new item, an edited entry otherwise.
                WorkItemProperties newWorkItem = new WorkItemProperties(DictationXMLLib.WorkItemKind.Dictation);
                newWorkItem.FileName = saveFileName;

                if (newDictation)
                {
                    FileOperation.Instance.Processor.OperationLog.ItemCreated(newWorkItem, srcFolder);
                }
                else
                {
                    FileOperation.Instance.Processor.OperationLog.ItemEdited(newWorkItem);
                }

                // The source watch is suspended only for a move, and it is resumed below under the
                // same condition.
                if (folderChanged)
                {
                    // 監視停止 編集転送元
                    srcFolder.SuspendWatch();
                }

                // 監視停止 転送先
                destFolder.SuspendWatch();

                // --------------------------------
                // 予約ファイルを登録してダブルバックアップ防止
                FileInfo resvInfo = null;
                ResultCode result = ResultCode.Success;
                // A reservation file next to the save path is created only for a move to a
                // non-device folder. If it cannot be created, the whole update is skipped, the
                // watches are resumed and the failure code is returned.
                if (folderChanged && !isTargetDevice)
                {
                    result = FileOperationUtilities.CreateManageResevFile(FileOperationUtilities.GetManagementResvFileName(saveFilePath), out resvInfo);
                    if (result != ResultCode.Success)
                    {
                        Logging.Error(CLASSNAME, nameof(EndEditDictation), "CreateManageResevFile");
                    }
                }
                // --------------------------------

                if (result == ResultCode.Success)
                {
                    // For a move, a new WorkItemProperties is built from the source entry. In
                    // place, the destination list's own entry is used, so the assignments below
                    // change the listed item directly.
                    if (folderChanged)
                    {
                        // 移動
                        WorkItemProperties srcWorkItem = null;
                        // This return and the next one resume the suspended folder watches and
                        // delete the reservation file first.
                        if (!srcFolder.WorkItems.TryGetValue(targetDictationRef.IDString, out srcWorkItem) || srcWorkItem == null)
                        {
                            Logging.Error(CLASSNAME, nameof(EndEditDictation), "Get item:" + Logging.Str("targetDictationRef.IDString"));
                            resvInfo?.Delete();
                            destFolder.ResumeWatch();
                            srcFolder.ResumeWatch();
                            return ResultCode.FileOperationGetEditableFailed;
                        }
                        destWorkItem = new WorkItemProperties(srcWorkItem);
                    }
                    else
                    {
                        // 同じフォルダ内の場合は録音データのプロセスとステータスのみが必要
                        if (!destFolder.WorkItems.TryGetValue(targetDictationRef.IDString, out destWorkItem) || destWorkItem == null)
                        {
                            // This in-place path never creates a reservation file, so only the
                            // destination watch needs resuming.
                            Logging.Error(CLASSNAME, nameof(EndEditDictation), "Get item:" + Logging.Str("targetDictationRef.IDString"));
                            destFolder.ResumeWatch();
                            return ResultCode.FileOperationGetEditableFailed;
                        }
                    }

                    // 機器送信フォルダに操作した場合に発生
                    if (isTargetDevice)
                    {
                        // For a device target, the item's file set is deleted and nothing is
                        // copied or written to XML; below, the item is only removed from the
                        // source list.
                        FileOperationUtilities.DeleteItemFileSet(destWorkItem);
                    }
                    else
                    {
                        // OriginalLocation is taken from the edited reference before the item is
                        // updated, so that a non-Recorded finish can keep it.
                        string orignalLocation = targetDictationRef.OriginalLocation;

                        // 実ファイルの移動・コピー
                        FileCopyAutoConvert autoConvert = new FileCopyAutoConvert(
                                        new FolderReference(targetPath, destFolder.MyFolderType),
                                        destWorkItem) { NewName = saveFileName };

                        // The file is copied into the resolved target path under the save name;
                        // Execute is called with false, as for non-device copies elsewhere.
                        autoConvert.Execute(false, out WorkItemProperties beforeWorkItem, out WorkItemProperties afterWorkItem);


                        // 移動の場合はディクテーション管理情報の更新
                        if (folderChanged)
                        {
                            // After a move, the copied file's management XML supplies the new
                            // folder and moved date; if it does not load, the target path is used
                            // as the folder.
                            destDictationXML = new DictationXML(Path2.Combine(targetPath, saveFileName));

                            destDictationXML.Lock();
                            if (destDictationXML.LoadFromManageFile())
                            {
                                destWorkItem.FolderPath = destDictationXML.FolderPath;
                                destWorkItem.LastMovedDate = destDictationXML.LastMovedDate;
                            }
                            else
                            {
                                destWorkItem.FolderPath = targetPath;
                            }
                            destDictationXML.Unlock();
                            FileOperation.Instance.Processor.OperationLog.ItemMoved(destWorkItem, srcFolder, destFolder);
                        }

                        // 編集完了の内容で更新
                        destWorkItem.FileName = saveFileName;
                        // The save name and lock flag are taken from the finished edit, and the
                        // process always ends as Nothing.
                        destWorkItem.IsLocked = targetDictationRef.IsLocked;

                        destWorkItem.DictationProcess = DictationProcess.Nothing;

                        destWorkItem.DictationStatus = status;
                        // CompletedDate is set to now only for Recorded; Backup and BackedUp reset
                        // it to DateTime.MinValue.
                        destWorkItem.CompletedDate = (status == DictationStatus.Recorded) ? DateTime.Now : DateTime.MinValue;

                        // ネットワークの場合
                        if (Folder.IsNetworkFolder(destWorkItem.FolderPath))
                        {
                            // Items saved into a network folder are marked as being in a shared
                            // folder.
                            destWorkItem.Location = LocationStatus.SharedFolder;
                        }

                        // 編集履歴が無い場合は作る
                        if (destWorkItem.EditHistory == null)
                        {
                            destWorkItem.EditHistory = new Queue<EditJobHistory>();
                        }

                        // 編集完了の情報で上書き
                        if ((targetDictationRef.EditHistory != null) && (0 < targetDictationRef.EditHistory.Count) && !targetDictationRef.EditHistory.Equals(destWorkItem.EditHistory))
                        {
                            destWorkItem.EditHistory = new Queue<EditJobHistory>(targetDictationRef.EditHistory.ToArray());
                        }

                        // An item with no history gets a RecordingStarting entry dated with its
                        // CreatedDate. The end entry then follows, so an empty history ends with
                        // two entries.
                        if (destWorkItem.EditHistory.Count == 0)
                        {
                            EditJobHistory createHistory = new EditJobHistory();
                            createHistory.Editor = new UserInfo(Environment.MachineName, Environment.UserName);
                            createHistory.Kind = EditJobHistory.JobKind.RecordingStarting;
                            createHistory.Category = EditJobHistory.HistoryKind.WorkFlow;
                            createHistory.EditDate = destWorkItem.CreatedDate;

                            destWorkItem.EditHistory.Enqueue(createHistory);
                        }

                        destWorkItem.EditHistory.Enqueue(history);
                        // UpdateHeaderEditInfo is given the updated work item and the caller's
                        // reference.
                        UpdateHeaderEditInfo(destWorkItem, targetDictationRef);


                        // 状態をディクテーション管理情報に書き込む
                        destDictationXML = new DictationXML(saveFilePath);
                        destDictationXML.Lock();
                        destDictationXML.LoadFromManageFile();

                        // Recorded and Backup write the new process, status, history and lock
                        // flag. BackedUp instead restores the process, status, created date and
                        // completed date saved by GetEditableDictation in previousDictationInfo,
                        // to both the XML and the work item.
                        if (status == DictationStatus.Recorded
                                || status == DictationStatus.Backup)
                        {
                            destDictationXML.DictationProcess = destWorkItem.DictationProcess;
                            destDictationXML.DictationStatus = destWorkItem.DictationStatus;
                            destDictationXML.EditHistory = destWorkItem.EditHistory;

                            destDictationXML.IsLocked = destWorkItem.IsLocked;
                        }
                        else
                        {
                            destDictationXML.DictationProcess = previousDictationInfo.Process;
                            destDictationXML.DictationStatus = previousDictationInfo.Status;
                            destDictationXML.CreatedDate = previousDictationInfo.CreatedDate;
                            destDictationXML.CompletedDate = previousDictationInfo.CompletedDate;

                            destWorkItem.DictationProcess = previousDictationInfo.Process;
                            destWorkItem.DictationStatus = previousDictationInfo.Status;
                            destWorkItem.CreatedDate = previousDictationInfo.CreatedDate;
                            destWorkItem.CompletedDate = previousDictationInfo.CompletedDate;

                        }
                        // Any finish other than Recorded keeps the original location, so the item
                        // can still be traced back to where it was opened from.
                        if (status != DictationStatus.Recorded)
                        {
                            // 完了以外の場合は元ファイルの場所を保持する
                            destWorkItem.OriginalLocation = orignalLocation;
                            destDictationXML.OriginalLocation = destWorkItem.OriginalLocation;
                        }
                        // CompletedDate is written after the branch so the XML matches the item,
                        // including the restored date on the BackedUp path.
                        destDictationXML.CompletedDate = destWorkItem.CompletedDate;

                        // バージョン更新
                        destDictationXML.ValidateDictationXML(nameof(EndEditDictation));

                        destDictationXML.Save(destWorkItem);
                        destDictationXML.Unlock();
                    }
                }

                // A 50 ms pause comes before the reservation file is removed and the watches are
                // resumed.
                Thread.Sleep(50);

                // ファイル通知登録
                if (resvInfo != null)
                {
                    // 予約ファイルを削除
                    resvInfo.Delete();
                    resvInfo = null;
                }
                // The watches are resumed even when the reservation failed; only after that is the
                // failure code returned.
                destFolder.ResumeWatch();
                if (folderChanged)
                {
                    srcFolder.ResumeWatch();
                }
                // 移動先で登録
                if (result != ResultCode.Success)
                {
                    // A reservation failure returns here, leaving both folder lists unchanged.
                    return result;
                }

                // A device target only loses its source entry. A move deletes the source entry and
                // adds the new one to the destination. In place, the entry is changed when the
                // name is the same; for example, "a" saved as "b" deletes "a" and adds "b".
                if (isTargetDevice)
                {
                    srcFolder.DeleteItem(targetDictationRef, Folder.EventType.Innner);
                }
                else if (folderChanged)
                {
                    srcFolder.DeleteItem(targetDictationRef, Folder.EventType.Innner);
                    destFolder.AddItem(destWorkItem, Folder.EventType.Innner);
                }
                else
                {
                    if (targetDictationRef.FileName == destWorkItem.FileName)
                    {
                        destFolder.ChangeItem(destWorkItem, Folder.EventType.Innner);
                    }
                    else
                    {
                        destFolder.DeleteItem(targetDictationRef, Folder.EventType.Innner);
                        destFolder.AddItem(destWorkItem, Folder.EventType.Innner);
                    }
                }

                // 作業完了に自動でバックアップする
                if (status == DictationStatus.Recorded)
                {
                    // Automatic backup runs only for a Recorded finish, and only when the item is
                    // new or was not Recorded before. Re-editing an already Recorded item
                    // therefore does not back it up again.
                    if (newDictation || originalStatus != DictationStatus.Recorded)
                    {
                        // 自動バックアップ
                        if (saveFolderRef.AutoBackup != null && saveFolderRef.AutoBackup.Enabled)
                        {
                            // The backup uses the destination folder and the updated work item,
                            // and only happens when the rebuilt save folder reference has
                            // AutoBackup enabled.
                            FileOperationUtilities.BackupItem(destFolder, destWorkItem, null, false, null, null);
                        }
                    }
                }
            }

            // The change notice goes out once the lock is released, after every path that reached
            // the end.
            SyncNotify sNotify = new SyncNotify();
            sNotify.ChangedItemNotice();

            return ResultCode.Success;
        }
        #endregion
    }
}
