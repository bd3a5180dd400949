/*
 * Starts the long-running file operations as background commands: copy, import, export,
 * adaptation-data export, conversion, split, join, encrypt, decrypt, device download and device
 * upload. Each starter method runs the same sequence. It rejects null or empty arguments, then
 * returns ERR_FVP_WORKING when IsWorking reports that kind of command as busy. It then fills a
 * command-specific param object and calls Start on a new command object. Only if Start succeeds is
 * the object added, with its AsyncCommand value, to workingCommand under workingCommandSync.
 * Import and download also copy workflow options from MyOptionmanager into the param. Split and
 * join first refresh and validate each dictation, and they may ask the user through message boxes
 * before anything is queued.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using System.Text;
using DSS.DeviceOperation;
using DSS.DictationLib;
using DSS.FileOperationLib.CommandParams;
using DSS.FileOperationLib.CommandProc;
using DSS.FileOperationLib.Log;
using DSS.FolderLib;
using DSS.Common;
using DSS.GUIResourceLib;
using OptionManagement;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// ファイル操作系一式
    /// </summary>
    internal partial class FileOperationProcessor
    {
        #region CopyItems 系

        /// <summary>
        /// 複数ファイルのコピー
        /// </summary>
        /// <param name="command">実行コマンドの種類(DoExecuteCutCommandから呼ばれる場合はCut、それ以外はCopy)</param>
        /// <param name="destFolder">コピー先フォルダ</param>
        /// <param name="srcFileList">ソースファイル名の配列</param>
        /// <param name="effect">コピー効果（行わない,上書き、上書き確認）</param>
        /// <param name="started">処理の開始時刻</param>
        /// <param name="commandSpec">フレーム構成処理へのコマンド送信パラメータの出力先</param>
        /// <returns>処理結果</returns>
        internal ResultCode CopyItems(AsyncCommand command, FolderReference destFolder, List<string> srcFileList, CopyEffect effect, DateTime started, out CommandSpecification commandSpec)
        {
            // The out parameter must be assigned before any return. This method leaves it null on
            // every path, including success, so callers of CopyItems always receive a null
            // specification.
            commandSpec = null;
            MethodBase mb = MethodBase.GetCurrentMethod();
            // Nulls are rejected first so the element checks below can index srcFileList without a
            // null reference.
            if (destFolder == null || srcFileList == null)
            {
                //異常終了：パラメータ不正
                Logging.Error(CLASSNAME, "CopyItems", ((int)ResultCode.ERR_CD_FOP_INVALID_PARAM).ToString());
                return ResultCode.ERR_CD_FOP_INVALID_PARAM;
            }
            // Only the first entry is inspected. For example, ["", "a.dss"] is rejected with
            // ERR_FOP_NOTSELECTED_SOURCEFILE, while ["a.dss", null] passes this check and reaches
            // the command unchanged.
            if (srcFileList.Count == 0 || srcFileList[0] == null || srcFileList[0].Length == 0)
            {
                //異常終了：（コピー元が取得できない）ソースファイルが選択されていません
                Logging.Error(CLASSNAME, "CopyItems", ((int)ResultCode.ERR_FOP_NOTSELECTED_SOURCEFILE).ToString());
                return ResultCode.ERR_FOP_NOTSELECTED_SOURCEFILE;
            }

            if (srcFileList.Count == 0)
            {
                //警告終了：処理対象が存在しない
                Logging.Warn(CLASSNAME, "CopyItems", ((int)ResultCode.ERR_WARN_NODATA).ToString());
                return ResultCode.ERR_WARN_NODATA;
            }

            // The busy check uses the caller's command value, so a Cut and a Copy are judged
            // separately by whatever IsWorking tracks for each kind.
            if (IsWorking(command))
            {
                Logging.Warn(CLASSNAME, "CopyItems", msgWorking);
                return ResultCode.ERR_FVP_WORKING;
            }

            //一件以上処理対象が存在すれば、フレーム構成処理へのコマンド送信パラメータを作って値を詰めていく
            CopyDictationParam param = new CopyDictationParam();
            //コピー先フォルダ
            param.DestFolder = destFolder;
            //コピー対象データのフルパス配列
            param.SourceFileList = srcFileList;
            //コピー効果
            param.CopyEffect = effect;

            //新しいスレッドを作成してここではサブスレッドの生成まで
            CopyDictationCommand cpCmd = new CopyDictationCommand(started, command);

            //非同期処理開始。
            if (cpCmd.Start(param, true) == false)
            {
                //異常終了：直接実行コマンドの起動に失敗
                Logging.Error(CLASSNAME, "CopyItems", msgAsyncCommandStartError);
                // When Start returns false, nothing is registered in workingCommand, so no entry
                // is left behind for a command that never ran.
                return ResultCode.ERR_FOP_OTHER;
            }

            // Registration comes after a successful Start and is done under workingCommandSync,
            // because workingCommand is shared by every starter in this class. The key is the
            // command object and the value is the AsyncCommand passed by the caller.
            lock (workingCommandSync) { this.workingCommand.Add(cpCmd, command); }

            // NO_ERROR here only means the background command was started; the copy itself
            // finishes later on the command's own thread.
            return ResultCode.NO_ERROR;
        }
        #endregion

        #region ImportItems 系

        /// <summary>
        /// 複数ファイルの取り込み
        /// </summary>
        /// <param name="destFolder">コピー先フォルダ</param>
        /// <param name="srcFileList">ソースファイル名の配列</param>
        /// <param name="deleteOption">削除するか否か(trueは削除する、falseは削除しない)</param>
        /// <param name="started">処理の開始時刻</param>
        /// <param name="commandSpec">フレーム構成処理へのコマンド送信パラメータの出力先</param>
        /// <returns>処理結果</returns>
        internal ResultCode ImportItems(FolderReference destFolder, List<string> srcFileList, bool deleteOption, DateTime started, out CommandSpecification commandSpec)
        {
            // It is cleared first so every early return below leaves the caller with null. It is
            // replaced by a real specification only once the busy check has passed.
            commandSpec = null;

            if (destFolder == null || srcFileList == null)
            {
                //異常終了：パラメータ不正
                Logging.Error(CLASSNAME, "ImportItems", ((int)ResultCode.ERR_CD_FOP_INVALID_PARAM).ToString());
                return ResultCode.ERR_CD_FOP_INVALID_PARAM;
            }
            // Like CopyItems, only element 0 is checked for null or empty text; any later entries
            // are handed to the import command as they are.
            if (srcFileList.Count == 0 || srcFileList[0] == null || srcFileList[0].Length == 0)
            {
                //異常終了：（コピー元が取得できない）ソースファイルが選択されていません
                Logging.Error(CLASSNAME, "ImportItems", ((int)ResultCode.ERR_FOP_NOTSELECTED_SOURCEFILE).ToString());
                return ResultCode.ERR_FOP_NOTSELECTED_SOURCEFILE;
            }

            // Import is always tracked under AsyncCommand.ImportFile, so a second import is
            // refused while one is registered, whichever caller starts it.
            if (IsWorking(AsyncCommand.ImportFile))
            {
                Logging.Warn(CLASSNAME, "ImportItems", msgWorking);
                return ResultCode.ERR_FVP_WORKING;
            }

            // The specification is assigned before Start. If Start then fails, the caller still
            // gets this object together with ERR_FOP_OTHER.
            commandSpec = new CommandSpecification(false, AsyncCommand.ImportFile);
            CfgWfGeneral cfgWf = null;
            CfgWfImport wfImport = null;
            UsrOtherSettings otherSettings = null;
            ((IOptionManager)MyOptionmanager).GetCfgWfImport(ref wfImport);
            // otherSettings is filled here but is not read anywhere else in this method.
            MyOptionmanager.GetUsrOtherSettings(out otherSettings);

            //一件以上処理対象が存在すれば、フレーム構成処理へのコマンド送信パラメータを作って値を詰めていく
            ImportDictationParam param = new ImportDictationParam();
            //コピー先フォルダ
            param.DestFolder = destFolder;
            //コピー対象データのフルパス配列
            param.SourceFileList = srcFileList;
            if (cfgWf != null) { param.AutoRename = cfgWf.uiResolveFilename == 1; }
            // Every option below depends on wfImport being available. Note that deleteOption is
            // copied into the param only inside this block, so with no import settings the
            // caller's delete request is not applied.
            if (wfImport != null)
            {
                //指定画面を常に表示するか
                param.JobDataEdit = wfImport.uiDisplayJobDataPromptForDataEveryTimeAFileIsDownloaded == 0 ? false : true;
                //原本削除するか
                param.OriginalDelete = deleteOption;
                // Data Loss Prevention overrides the caller's delete request. This happens only
                // when the first source path is recognized as a device folder and that device
                // reports read-only mode. The short-circuit order means IsDeviceFolder is called
                // only when deletion was requested.
                if (param.OriginalDelete && IsDeviceFolder(srcFileList[0], out Device device) && device.EnablesReadOnlyMode())
                {
                    // The flag is forced off so the import command never deletes originals from a
                    // device in read-only mode. The change is logged so the ignored request can be
                    // traced.
                    param.OriginalDelete = false;
                    Logging.Info(System.Reflection.MethodBase.GetCurrentMethod(), $"{nameof(param.OriginalDelete)} : -> False (Data Loss Preventionが有効)");
                }
                //削除時の確認ダイアログを表示するか
                param.OriginalDeleteConfirm = wfImport.uiDeleteDisplayConfirmationDialog == 0 ? false : true;
                //暗号化されているDssファイルを削除するか
                param.DeleteLockedFile = wfImport.uiDeleteDeleteLockedDSSFile == 0 ? false : true;
                // [FileNameFormat]
                if (wfImport.uiRename == 1)
                {
                    // The rename format and its separator are set only when uiRename is exactly 1.
                    // Any other value leaves both at the param's defaults, so no rename pattern is
                    // applied.
                    param.RenameFormat = wfImport.arrRenameFormat;
                    param.RenameFormatSeparator = wfImport.uiRenameFormatSeparator;
                }
            }

            //新しいスレッドを作成してここではサブスレッドの生成まで
            ImportDictationCommand imCmd = new ImportDictationCommand(started);

            //非同期処理開始。
            if (imCmd.Start(param, true) == false)
            {
                //異常終了：直接実行コマンドの起動に失敗
                Logging.Error(CLASSNAME, "ImportItems", msgAsyncCommandStartError);
                // The import command is not registered when it fails to start, so a later
                // ImportItems call will not be refused as busy because of it.
                return ResultCode.ERR_FOP_OTHER;
            }

            // The object is registered under the fixed ImportFile kind, which matches the value
            // checked by IsWorking above.
            lock (workingCommandSync) { this.workingCommand.Add(imCmd, AsyncCommand.ImportFile); }

            return ResultCode.NO_ERROR;
        }

        #endregion

        #region ExportItems 系
        /// <summary>
        /// Exports dictations and/or documents from srcFolder to a plain destination path, with
        /// optional deletion of the originals. Either list may be null, but not both.
        /// </summary>
        public ResultCode ExportItems(AsyncCommand command, FolderReference srcFolder, List<DictationReference> srcDictationList, List<DocumentReference> srcDocumentList, string destFolderPath, bool isDelete, DeleteKinds deleteOption, DateTime started, out CommandSpecification commandSpec)
        {
            commandSpec = null;

            // One of the two source lists may be null, because an export may carry only dictations
            // or only documents. Both null, a null source folder or a null destination path
            // returns ERR_CD_FOP_INVALID_PARAM. Empty lists are not rejected here.
            if (srcFolder == null || (srcDictationList == null && srcDocumentList == null) || destFolderPath == null)
            {
                //異常終了：パラメータ不正
                Logging.Error(CLASSNAME, "ExportItems", ((int)ResultCode.ERR_CD_FOP_INVALID_PARAM).ToString());
                return ResultCode.ERR_CD_FOP_INVALID_PARAM;
            }

            // The busy check uses the caller's command, so different export kinds passed in
            // through command are judged independently.
            if (IsWorking(command))
            {
                Logging.Warn(CLASSNAME, "ExportItems", msgWorking);
                return ResultCode.ERR_FVP_WORKING;
            }

            // The specification always names ExportDictationFile, while the workingCommand entry
            // below records the caller's command value.
            commandSpec = new CommandSpecification(false, AsyncCommand.ExportDictationFile);
            //一件以上処理対象が存在すれば、フレーム構成処理へのコマンド送信パラメータを作って値を詰めていく
            ExportFileParam param = new ExportFileParam();
            //対象データを格納したフォルダ
            param.SourceFolder = srcFolder;
            //対象データの「データファイル名以外のフルパス」配列
            param.SourceDictationList = srcDictationList;
            //対象データの「原稿ファイル名以外のフルパス」配列
            param.SourceDocumentList = srcDocumentList;
            //書き出し先フォルダ
            param.DestFolder = destFolderPath;
            //原本を削除するか
            param.OriginalDelete = isDelete;
            //削除の種類
            param.DeleteKind = deleteOption;

            //新しいスレッドを作成してここではサブスレッドの生成まで
            ExportFileCommand exportCmd = new ExportFileCommand(started);
            //非同期処理開始。
            if (exportCmd.Start(param, true) == false)
            {
                //異常終了：直接実行コマンドの起動に失敗
                Logging.Error(CLASSNAME, "ExportItems", msgAsyncCommandStartError);
                return ResultCode.ERR_FOP_OTHER;
            }

            // The export command object is registered with the caller's command value, which is
            // the same value tested by IsWorking above.
            lock (workingCommandSync) { this.workingCommand.Add(exportCmd, command); }

            return ResultCode.NO_ERROR;
        }

        /// <summary>
        /// Starts a background export of adaptation data for one dictation into destFolderPath. The
        /// dictation is looked up in the cache by its file path.
        /// </summary>
        public ResultCode ExportAdaptationData(AsyncCommand command, WorkItemProperties srcDictation, string destFolderPath, out CommandSpecification commandSpec)
        {
            commandSpec = null;

            // Only srcDictation is checked; destFolderPath is passed on without a null or empty
            // check.
            if (srcDictation == null)
            {
                //異常終了：パラメータ不正
                Logging.Error(CLASSNAME, "ExportAdaptationData", ((int)ResultCode.ERR_CD_FOP_INVALID_PARAM).ToString());
                return ResultCode.ERR_CD_FOP_INVALID_PARAM;
            }

            if (IsWorking(command))
            {
                Logging.Warn(CLASSNAME, "ExportAdaptationData", msgWorking);
                return ResultCode.ERR_FVP_WORKING;
            }
            // The command and the source item are logged before any work begins, so the request is
            // recorded even if Start later fails.
            Logging.Info(CLASSNAME, "ExportAdaptationData", Logging.Args(command, srcDictation));

            commandSpec = new CommandSpecification(false, AsyncCommand.ExportAdaptationData);
            // The cached DictationReference is looked up by the work item's FilePath. What comes
            // back is placed directly into the param without a check in this method.
            GetDictationReferenceFromCache(srcDictation.FilePath, out DictationReference srcDictationRef);
            //一件以上処理対象が存在すれば、フレーム構成処理へのコマンド送信パラメータを作って値を詰めていく
            ExportAdaptationDataParam param = new ExportAdaptationDataParam()
            {
                SourceDictationRef = srcDictationRef,
                DestFolderPath = destFolderPath,
            };

            //新しいスレッドを作成してここではサブスレッドの生成まで
            ExportAdaptationDataCommand exportCmd = new ExportAdaptationDataCommand(DateTime.Now);
            //非同期処理開始。
            if (exportCmd.Start(param, false) == false)
            {
                //異常終了：直接実行コマンドの起動に失敗
                Logging.Error(CLASSNAME, "ExportAdaptationData", msgAsyncCommandStartError);
                return ResultCode.ERR_FOP_OTHER;
            }

            lock (workingCommandSync) { this.workingCommand.Add(exportCmd, command); }

            return ResultCode.NO_ERROR;
        }
        #endregion

        #region ConvertItems 系

        /// <summary>
        /// 複数ファイルの変換を開始する
        /// </summary>
        /// <param name="parentFolder">変換元の親フォルダ</param>
        /// <param name="tagetPath"> ファイルの保存先パス</param>
        /// <param name="dictationList">変更対象のワーク一覧</param>
        /// <param name="audioFormat">変換先の音声形式</param>
        /// <param name="isDelete">原本削除を行うかどうか</param>
        /// <param name="deleteOption">削除実行時のオプション</param>
        /// <param name="started">処理の開始時刻</param>
        /// <param name="commandSpec">フレーム構成処理へのコマンド送信パラメータの出力先</param>
        /// <returns>処理結果</returns>
        internal ResultCode ConvertItems(FolderReference parentFolder, string tagetPath, List<DictationReference> dictationList, AudioFormat audioFormat, bool isDelete, DeleteKinds deleteOption, DateTime started, out CommandSpecification commandSpec)
        {
            commandSpec = null;

            // tagetPath is not part of this check, so a null destination path is handed to the
            // convert command as it is.
            if (parentFolder == null || dictationList == null)
            {
                //異常終了：パラメータ不正
                Logging.Error(CLASSNAME, "ConvertItems", ((int)ResultCode.ERR_CD_FOP_INVALID_PARAM).ToString());
                return ResultCode.ERR_CD_FOP_INVALID_PARAM;
            }

            // An empty list is answered with the warning code ERR_WARN_NODATA but is logged at
            // error level. Nothing is started in that case.
            if (dictationList.Count == 0)
            {
                //異常終了：ワークが選択されていない
                Logging.Error(CLASSNAME, "ConvertItems", ((int)ResultCode.ERR_WARN_NODATA).ToString());
                return ResultCode.ERR_WARN_NODATA;
            }

            // Conversion is tracked under the fixed ConvertDictation kind, so only one conversion
            // can be registered at a time.
            if (IsWorking(AsyncCommand.ConvertDictation))
            {
                Logging.Warn(CLASSNAME, "ConvertItems", msgWorking);
                return ResultCode.ERR_FVP_WORKING;
            }

            commandSpec = new CommandSpecification(false, AsyncCommand.ConvertDictation);

            //一件以上処理対象が存在すれば、フレーム構成処理へのコマンド送信パラメータを作って値を詰めていく
            ConvertDictationParam param = new ConvertDictationParam();
            //親フォルダ
            param.ParentFolder = parentFolder;
            //変換後の保存先パス
            param.DestPath = tagetPath;
            //処理対象のワーク一覧
            param.DictationList = dictationList;
            //変換後の音声形式（※エンコード情報）
            param.AudioFormat = audioFormat;
            //原本削除を行うかどうか
            param.OriginalDelete = isDelete;
            //削除実行時のオプション
            param.DeleteKind = deleteOption;

            //新しいスレッドを作成してここではサブスレッドの生成まで
            ConvertDictationCommand convertCmd = new ConvertDictationCommand(started);

            //非同期処理開始。
            if (convertCmd.Start(param, true) == false)
            {
                //異常終了：直接実行コマンドの起動に失敗
                Logging.Error(CLASSNAME, "ConvertItems", msgAsyncCommandStartError);
                return ResultCode.ERR_FOP_OTHER;
            }

            // The conversion is registered only after a successful Start, under the same
            // ConvertDictation kind that the busy check tests.
            lock (workingCommandSync) { this.workingCommand.Add(convertCmd, AsyncCommand.ConvertDictation); }

            return ResultCode.NO_ERROR;
        }
        #endregion

        /// <summary>
        /// ファイル分割処理
        /// </summary>
        /// <param name="parentFolder">分割元の親フォルダ</param>
        /// <param name="targetDictation">変更対象のワーク</param>
        /// <param name="fileNames">分割後のファイル名一覧</param>
        /// <param name="splitPosition">分割位置</param>
        /// <param name="audioFormat">分割後の音声形式</param>
        /// <param name="started">処理の開始時刻</param>
        /// <param name="commandSpec">フレーム構成処理へのコマンド送信パラメータの出力先</param>
        /// <returns>処理結果</returns>
        internal ResultCode SplitItems(FolderReference parentFolder, DictationReference targetDictation, Queue<string> fileNames, int splitPosition, AudioFormat audioFormat, DateTime started, out CommandSpecification commandSpec)
        {
            // It stays null on every early return, including user cancellation, and is set only
            // just before the command is started.
            commandSpec = null;

            // All three references must be present. Note that splitPosition and audioFormat get no
            // range or value check here.
            if (parentFolder == null || targetDictation == null || fileNames == null)
            {
                //異常終了：パラメータ不正
                Logging.Error(CLASSNAME, "SplitItems", ((int)ResultCode.ERR_CD_FOP_INVALID_PARAM).ToString());
                return ResultCode.ERR_CD_FOP_INVALID_PARAM;
            }

            // デバイスのファイルはサポート外
            if (IsDeviceFolder(targetDictation.FolderPath))
            {
                Logging.Error(CLASSNAME, "SplitItems", "DeviceFile");
                // Work items stored on a device folder are refused before any refresh, validation
                // or dialog takes place.
                return ResultCode.ERR_FVP_WORKING;
            }

            // 最新のワーク
            GetLatestDictation(ref targetDictation);

            // 事前条件検証
            ResultCode preExeRet = ValidateExecuteCommand.ValidateCommnad(targetDictation, parentFolder, MainCommand.Split, MyModuleType);
            // If the refreshed dictation fails the precondition check for MainCommand.Split, a
            // one-item error list with the validator's code is reported through
            // NotifySyncCommandError. The caller then gets ERR_FOP_CANNOT_BE_PROCESSED.
            if (preExeRet != ResultCode.NO_ERROR)
            {
                List<ERROR_WORKITEM> lsErrorWorkItem = new List<ERROR_WORKITEM>();
                ERROR_WORKITEM erWorkItem = new ERROR_WORKITEM();
                erWorkItem.item = targetDictation;
                erWorkItem.code = preExeRet;
                lsErrorWorkItem.Add(erWorkItem);
                NotifySyncCommandError(ResultCode.ERR_FOP_CANNOT_BE_PROCESSED, lsErrorWorkItem);
                return ResultCode.ERR_FOP_CANNOT_BE_PROCESSED;
            }

            //処理可否判定：Copy/Move/ExportTypistで選択不能なワークA~F以外は確認
            if (ValidateExecuteCommand.IsShowDialogOfUnacceptableStatus(targetDictation, parentFolder, MainCommand.Split, MyModuleType) == true)
            {
                // The message is built from the localized unacceptable-status text, formatted with
                // the file name and the current status, followed by a newline and the localized
                // continue question.
                string strInfo = String.Format(Glossary.GetString(SR.QST_FOP_UNACCEPTABLE_STATUS), targetDictation.FileName, targetDictation.DictationStatus);
                StringBuilder strBld = new StringBuilder();
                strBld.Append(strInfo);
                strBld.Append("\n");
                strBld.Append(Glossary.GetString(SR.QST_CONTINUE_PROCESSING));

                // Choosing Cancel ends the call with ERR_FOP_NO_ERROR_BUT_NO_PROCESSING before any
                // status change, so a cancelled split leaves the dictation untouched.
                if (MessageBox.Show(strBld.ToString(), Glossary.GetString(SR.FORM_DSS), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                {
                    return ResultCode.ERR_FOP_NO_ERROR_BUT_NO_PROCESSING;
                }

                // 処理対象のワークの状態がA,B,C,F以外ならA,Bにする
                CommandSpecification commandSpecEnd;

                // After OK, the status is set to Editing with process NA. The returned
                // specification is discarded. This change happens before the fileNames count and
                // busy checks, so it remains even if one of those checks then returns an error.
                ChangeDictationProcessStatus(targetDictation, DictationProcess.NA, DictationStatus.Editing, out commandSpecEnd);

            }

            // 他人の実施中であれば確認メッセージ
            if (ValidateExecuteCommand.IsShowDialogOfOthersTranscription(targetDictation, parentFolder, MainCommand.Split, MyModuleType) == true)
            {
                // If another typist's work is in progress on this dictation, the user gets a
                // Yes/No prompt naming the file and the TypistID. Answering No returns
                // ERR_FOP_NO_ERROR_BUT_NO_PROCESSING.
                DialogResult msgRet = MessageBox.Show(string.Format(Glossary.GetString(SR.QST_CONTINUE_EXECUE_OTHER_USER_FILE), targetDictation.FileName, targetDictation.TypistID), Glossary.GetString(SR.FORM_DSS), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                if (msgRet == DialogResult.No)
                {
                    return ResultCode.ERR_FOP_NO_ERROR_BUT_NO_PROCESSING;
                }
            }


            //分割ファイルが２つ以外を指定されたらはじく
            if (fileNames.Count != 2)
            {
                //異常終了：ソースファイルが選択されていません
                Logging.Error(CLASSNAME, "SplitItems", ((int)ResultCode.ERR_FOP_NOTSELECTED_SOURCEFILE).ToString());
                return ResultCode.ERR_FOP_NOTSELECTED_SOURCEFILE;
            }

            if (IsWorking(AsyncCommand.SplitDictation))
            {
                Logging.Warn(CLASSNAME, "SplitItems", msgWorking);
                return ResultCode.ERR_FVP_WORKING;
            }

            // The specification is created only once all checks and dialogs have passed, just
            // before the split command is built.
            commandSpec = new CommandSpecification(false, AsyncCommand.SplitDictation);

            //フレーム構成処理へのコマンド送信パラメータを作って値を詰めていく
            SplitDictationParam param = new SplitDictationParam();
            //処理対象のワークの入っているフォルダ
            param.Folder = parentFolder;
            //変更対象のワーク
            param.Dictation = targetDictation;
            //出力先リスト
            param.FileNames = fileNames;
            //分割位置
            param.SplitPosition = splitPosition;
            //分割後の音声形式
            param.AudioFormat = audioFormat;

            //新しいスレッドを作成してここではサブスレッドの生成まで
            SplitDictationCommand splitCmd = new SplitDictationCommand(started);

            //非同期処理開始。
            if (splitCmd.Start(param, true) == false)
            {
                //異常終了：直接実行コマンドの起動に失敗
                Logging.Error(CLASSNAME, "SplitItems", msgAsyncCommandStartError);
                return ResultCode.ERR_FOP_OTHER;
            }

            // The split is registered under the fixed SplitDictation kind, which matches the
            // earlier IsWorking check.
            lock (workingCommandSync) { this.workingCommand.Add(splitCmd, AsyncCommand.SplitDictation); }

            return ResultCode.NO_ERROR;
        }

        /// <summary>
        /// ファイル結合処理
        /// </summary>
        /// <param name="parentFolder">結合元の親フォルダ</param>
        /// <param name="dictationList">変更対象のワーク一覧</param>
        /// <param name="fileName">結合後のファイル名</param>
        /// <param name="audioFormat">結合後の音声形式</param>
        /// <param name="started">処理の開始時刻</param>
        /// <param name="commandSpec">フレーム構成処理へのコマンド送信パラメータの出力先</param>
        /// <returns>処理結果</returns>
        internal ResultCode JoinItems(FolderReference parentFolder, List<DictationReference> dictationList, string fileName, AudioFormat audioFormat, DateTime started, out CommandSpecification commandSpec)
        {
            // It stays null through validation, dialogs and cancellation, and is set only once the
            // join is about to start.
            commandSpec = null;

            if (parentFolder == null || dictationList == null || fileName == null)
            {
                //異常終了：パラメータ不正
                Logging.Error(CLASSNAME, "JoinItems", ((int)ResultCode.ERR_CD_FOP_INVALID_PARAM).ToString());
                return ResultCode.ERR_CD_FOP_INVALID_PARAM;
            }

            // デバイスのファイルはサポート外
            if (IsDeviceFolder(dictationList[0].FolderPath))
            {
                Logging.Error(CLASSNAME, "SplitItems", "DeviceFile");
                return ResultCode.ERR_FVP_WORKING;
            }

            // Validation failures are collected here across the loop, so they can be reported
            // together in one NotifySyncCommandError call after the loop.
            List<ERROR_WORKITEM> lsErrorWorkItem = new List<ERROR_WORKITEM>();

            // This is set when the user cancels either dialog. It makes the method return quietly
            // without reporting any errors collected so far.
            bool bolIsCancel = false;
            // Only items that pass validation and every dialog are added here. Comparing its size
            // with the input size later shows whether any item was rejected.
            List<DictationReference> lsExecuteDictation = new List<DictationReference>();

            foreach (DictationReference srcDict in dictationList)
            {
                // A local copy is needed because the foreach variable cannot be passed by ref to
                // GetLatestDictation.
                DictationReference dictation = srcDict;
                // 最新のワーク
                GetLatestDictation(ref dictation);

                // 事前条件検証
                ResultCode preExeRet = ValidateExecuteCommand.ValidateCommnad(dictation, parentFolder, MainCommand.Concat, MyModuleType);
                // A failing item is recorded with its code, and the loop continues with the next
                // one. This way every invalid item is gathered before anything is reported.
                if (preExeRet != ResultCode.NO_ERROR)
                {
                    ERROR_WORKITEM erWorkItem = new ERROR_WORKITEM();
                    erWorkItem.item = dictation;
                    erWorkItem.code = preExeRet;
                    lsErrorWorkItem.Add(erWorkItem);
                    continue;
                }

                //処理可否判定：Copy/Move/ExportTypistで選択不能なワークA~F以外は確認
                if (ValidateExecuteCommand.IsShowDialogOfUnacceptableStatus(dictation, parentFolder, MainCommand.Concat, MyModuleType) == true)
                {
                    string strInfo = String.Format(Glossary.GetString(SR.QST_FOP_UNACCEPTABLE_STATUS), dictation.FileName, dictation.DictationStatus);
                    StringBuilder strBld = new StringBuilder();
                    strBld.Append(strInfo);
                    strBld.Append("\n");
                    strBld.Append(Glossary.GetString(SR.QST_CONTINUE_PROCESSING));

                    // Cancel on any item stops the whole loop, and no further items are examined
                    // or shown to the user.
                    if (MessageBox.Show(strBld.ToString(), Glossary.GetString(SR.FORM_DSS), MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.Cancel)
                    {
                        bolIsCancel = true;
                        break;
                    }

                    // 処理対象のワークの状態がA,B,C,F以外ならA,Bにする
                    CommandSpecification commandSpecEnd;

                    // On OK, this item's status is changed to Editing with process NA right away.
                    // Items processed before a later cancel keep that change.
                    ChangeDictationProcessStatus(dictation, DictationProcess.NA, DictationStatus.Editing, out commandSpecEnd);

                }

                // 他人の実施中であれば確認メッセージ
                if (ValidateExecuteCommand.IsShowDialogOfOthersTranscription(dictation, parentFolder, MainCommand.Concat, MyModuleType) == true)
                {
                    DialogResult msgRet = MessageBox.Show(string.Format(Glossary.GetString(SR.QST_CONTINUE_EXECUE_OTHER_USER_FILE), dictation.FileName, dictation.TypistID), Glossary.GetString(SR.FORM_DSS), MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
                    if (msgRet == DialogResult.No)
                    {
                        // Answering No for any item aborts the whole join and leaves the items
                        // that were already examined as they are.
                        bolIsCancel = true;
                        break;
                    }
                }
                lsExecuteDictation.Add(dictation);

            }

            //前提確認で問題があったら
            if (bolIsCancel == true)
            {
                // Cancellation takes priority: errors gathered before the cancel are not reported,
                // and the caller gets the no-processing code.
                return ResultCode.ERR_FOP_NO_ERROR_BUT_NO_PROCESSING;
            }

            //前提確認で問題があるアイテムがあったらエラー
            if (dictationList.Count != lsExecuteDictation.Count)
            {
                if (lsErrorWorkItem != null && lsErrorWorkItem.Count > 0)
                {
                    NotifySyncCommandError(ResultCode.ERR_FOP_CANNOT_BE_PROCESSED, lsErrorWorkItem);
                }

                return ResultCode.ERR_FOP_CANNOT_BE_PROCESSED;
            }

            //最小結合数
            if (dictationList.Count < 2)
            {
                //異常終了：繋ぐファイルが足りない時//エラーメッセージ「ソースファイルを選択してください。（登録テーブル.登録番号=80080）」
                Logging.Error(CLASSNAME, "JoinItems", ((int)ResultCode.ERR_FOP_NOTSELECTED_SOURCEFILE).ToString());
                return ResultCode.ERR_FOP_NOTSELECTED_SOURCEFILE;
            }

            if (IsWorking(AsyncCommand.JoinDictation))
            {
                Logging.Warn(CLASSNAME, "JoinItems", msgWorking);
                return ResultCode.ERR_FVP_WORKING;
            }

            commandSpec = new CommandSpecification(false, AsyncCommand.JoinDictation);

            //フレーム構成処理へのコマンド送信パラメータを作って値を詰めていく
            JoinDictationParam param = new JoinDictationParam();
            //処理対象のワークの入っているフォルダ
            param.Folder = parentFolder;
            //処理対象のワークのリスト
            param.DictationList = dictationList;

            param.FileName = fileName;

            //音声形式
            param.AudioFormat = audioFormat;

            //新しいスレッドを作成してここではサブスレッドの生成まで
            JoinDictationCommand joinCmd = new JoinDictationCommand(started);

            //非同期処理開始。
            if (joinCmd.Start(param, true) == false)
            {
                //異常終了：直接実行コマンドの起動に失敗
                Logging.Error(CLASSNAME, "JoinItems", msgAsyncCommandStartError);
                return ResultCode.ERR_FOP_OTHER;
            }

            // The join is registered under the fixed JoinDictation kind, matching the busy check
            // above.
            lock (workingCommandSync) { this.workingCommand.Add(joinCmd, AsyncCommand.JoinDictation); }

            return ResultCode.NO_ERROR;
        }

        /// <summary>
        /// ワークファイル、文書ファイルのそれぞれの暗号化（ローカルディスクの場合のみ）
        /// </summary>
        /// <param name="command">暗号化になる実行コマンドの種類</param>
        /// <param name="targetFolder">処理対象のフォルダ</param>
        /// <param name="dictationList">処理対象のワーク一覧</param>
        /// <param name="started">処理の開始時刻</param>
        /// <param name="commandSpec">フレーム構成処理へのコマンド送信パラメータの出力先</param>
        /// <returns>処理結果</returns>
        internal ResultCode EncryptItems(AsyncCommand command, FolderReference targetFolder, List<DictationReference> dictationList, List<DocumentReference> documentList, DateTime started, out CommandSpecification commandSpec)
        {
            commandSpec = null;

            // Either list may be null as long as the other is not. targetFolder is not checked and
            // is passed through as it is.
            if (dictationList == null && documentList == null)
            {
                Logging.Error(CLASSNAME, "EncryptItems", ((int)ResultCode.ERR_CD_FOP_INVALID_PARAM).ToString());
                return ResultCode.ERR_CD_FOP_INVALID_PARAM;
            }

            // The busy check and the registration both use the caller's command value, so distinct
            // encryption commands are tracked separately.
            if (IsWorking(command))
            {
                Logging.Warn(CLASSNAME, "EncryptItems", msgWorking);
                return ResultCode.ERR_FVP_WORKING;
            }

            // The caller's command value is used for the specification, the EncryptFileCommand
            // constructor and the workingCommand entry alike.
            commandSpec = new CommandSpecification(false, command);

            // 暗号化処理のパラメータ
            EncryptFileParam param = new EncryptFileParam();
            param.Folder = targetFolder;
            param.DictationList = dictationList;
            param.DocumentList = documentList;

            //複数ファイルを対象としたcommand処理
            EncryptFileCommand command_thread = new EncryptFileCommand(started, command);

            //非同期処理開始。
            if (command_thread.Start(param, true) == false)
            {
                //異常終了：直接実行コマンドの起動に失敗
                Logging.Error(CLASSNAME, "EncryptItems", msgAsyncCommandStartError);
                return ResultCode.ERR_FOP_OTHER;
            }

            // The encryption command is added only after Start succeeds, keyed by the command
            // object and paired with the caller's command value.
            lock (workingCommandSync) { this.workingCommand.Add(command_thread, command); }

            return ResultCode.NO_ERROR;
        }

        /// <summary>
        /// ワークファイル、文書ファイルのそれぞれの暗号化解除（ローカルディスクの場合のみ）
        /// </summary>
        /// <param name="command">暗号化解除になる実行コマンドの種類</param>
        /// <param name="targetFolder">処理対象のフォルダ</param>
        /// <param name="dictationList">処理対象のワーク一覧</param>
        /// <param name="started">処理の開始時刻</param>
        /// <param name="commandSpec">フレーム構成処理へのコマンド送信パラメータの出力先</param>
        /// <returns>処理結果</returns>
        internal ResultCode DecryptItems(AsyncCommand command, FolderReference targetFolder, List<DictationReference> dictationList, List<DocumentReference> documentList, DateTime started, out CommandSpecification commandSpec)
        {
            commandSpec = null;

            // This is the same rule as EncryptItems: at least one list must be non-null, and
            // targetFolder is not checked.
            if (dictationList == null && documentList == null)
            {
                Logging.Error(CLASSNAME, "DecryptItems", ((int)ResultCode.ERR_CD_FOP_INVALID_PARAM).ToString());
                return ResultCode.ERR_CD_FOP_INVALID_PARAM;
            }

            if (IsWorking(command))
            {
                Logging.Warn(CLASSNAME, "DecryptItems", msgWorking);
                return ResultCode.ERR_FVP_WORKING;
            }

            // The specification carries the caller's command value, which is also passed to
            // DecryptFileCommand and used for registration.
            commandSpec = new CommandSpecification(false, command);

            // 暗号化解除処理のパラメータ
            DecryptFileParam param = new DecryptFileParam();
            param.Folder = targetFolder;
            param.DictationList = dictationList;
            param.DocumentList = documentList;

            // 複数ファイルを対象としたcommand処理 
            DecryptFileCommand command_thread = new DecryptFileCommand(started, command);

            //非同期処理開始。
            if (command_thread.Start(param, true) == false)
            {
                //異常終了：直接実行コマンドの起動に失敗
                Logging.Error(CLASSNAME, "DecryptItems", msgAsyncCommandStartError);
                return ResultCode.ERR_FOP_OTHER;
            }

            // The decryption command is registered under workingCommandSync only after a
            // successful Start.
            lock (workingCommandSync) { this.workingCommand.Add(command_thread, command); }

            return ResultCode.NO_ERROR;
        }

        #region DownloadItems系

        /// <summary>
        /// 複数ファイルのダウンロード(デバイスからローカルへのコピー)
        /// </summary>
        /// <param name="command">実行コマンドの種類(DownloadFromDevice/AutoDownloadFromDevice/WCSDownload)</param>
        /// <param name="srcFolderList">コピー元フォルダの配列</param>
        /// <param name="destFolderList">コピー先フォルダの配列</param>
        /// <param name="dictationList">コピー先ファイル名の配列</param>
        /// <param name="effect">コピー効果（行わない,上書き、上書き確認）</param>
        /// <param name="disableAdvancedDownload">全項目ダウンロード抑止オプションをtrueにするかのフラグ</param>
        /// <param name="showComplete">終了時に完了メッセージを表示するならば真</param>
        /// <param name="enablesDataLossPrevention">Data Loss Prevention有効</param>
        /// <param name="started">処理の開始時刻</param>
        /// <param name="commandSpec"></param>
        /// <returns>処理結果</returns>
        public ResultCode DownloadItems(AsyncCommand command, List<FolderReference> srcFolderList, List<FolderReference> destFolderList, List<DictationReference> dictationList, CopyEffect effect, bool disableAdvancedDownload, bool showComplete, DateTime started, bool enablesDataLossPrevention, out CommandSpecification commandSpec)
        {
            // CommandSpecification is never created in this method, so the caller always receives
            // null, whatever the outcome.
            commandSpec = null;

            MethodBase mb = MethodBase.GetCurrentMethod();
            if (srcFolderList == null || destFolderList == null)
            {
                //異常終了：パラメータ不正
                Logging.Error(mb, ((int)ResultCode.ERR_CD_FOP_INVALID_PARAM).ToString());
                return ResultCode.ERR_CD_FOP_INVALID_PARAM;
            }
            // Downloading specific files needs an explicit dictation list. The other download
            // kinds may pass null, and the null is stored in param.DictationList as it is.
            if (command == AsyncCommand.DownloadFilesFromDevice && dictationList == null)
            {
                //ファイル指定ダウンロードでdictationList指定がない場合はパラメータ不正
                Logging.Error(mb, ((int)ResultCode.ERR_CD_FOP_INVALID_PARAM).ToString());
                return ResultCode.ERR_CD_FOP_INVALID_PARAM;
            }

            // All four download kinds are checked together. For example, an auto download that is
            // still registered blocks a manual DownloadFromDevice request with ERR_FVP_WORKING.
            if (IsWorking(AsyncCommand.DownloadFromDevice) || IsWorking(AsyncCommand.DownloadFilesFromDevice) || IsWorking(AsyncCommand.AutoDownloadFromDevice) || IsWorking(AsyncCommand.WCSDownload))
            {
                Logging.Warn(mb, msgWorking);
                return ResultCode.ERR_FVP_WORKING;
            }

            CfgWfGeneral cfgWf = null;
            CfgWfDownload wfDownload = null;
            // The download workflow settings are read with an out argument. If they are not
            // available, every option in the block below keeps the param's default.
            MyOptionmanager.GetCfgWfDownload(out wfDownload);

            //異常処理等じゃなかったらCommandParam作ってgoSubする
            DownloadDictationParam param = new DownloadDictationParam();
            param.SourceFolderList = srcFolderList;      //コピー対象ファイル情報をまとめた構造体

            param.DestFolderList = destFolderList;
            param.DictationList = dictationList;
            param.Effect = effect;
            // The caller's showComplete flag is stored unconditionally, unlike the workflow
            // options that follow.
            param.ShowComplete = showComplete;

            //ログ出力用文字列を作る
            StringBuilder sb = new StringBuilder();
            // The log text starts with a newline and a start marker, and each applied option is
            // appended as a tab-indented line. The whole option set is logged at the end as a
            // single Info entry.
            sb.AppendLine(Environment.NewLine + "Options ---------->");

            if (cfgWf != null)
            {
                param.AutoRename = cfgWf.uiResolveFilename == 1;
                sb.AppendFormat($"\t自動変名 : [{param.AutoRename}]" + Environment.NewLine);
            }

            // All workflow-driven options, including the caller's Data Loss Prevention flag, are
            // applied only when wfDownload is available. Without it, enablesDataLossPrevention is
            // not stored in the param.
            if (wfDownload != null)
            {
                //指定画面を常に表示するか
                param.JobDataEdit = wfDownload.uiDisplayJobDataPromptForDataEveryTimeAFileIsDownloaded == 0 ? false : true;
                sb.AppendFormat($"\tJobDataEdit : [{param.JobDataEdit}]" + Environment.NewLine);
                //原本削除するか
                param.OriginalDelete = wfDownload.uiDeleteDeleteOriginal == 0 ? false : true;
                sb.AppendFormat($"\tOriginalDelete : [{param.OriginalDelete}]" + Environment.NewLine);
                //Data Loss Prevention有効
                param.DataLossPrevention = enablesDataLossPrevention;
                sb.AppendFormat($"\tDataLossPrevention : [{param.DataLossPrevention}]" + Environment.NewLine);
                //削除時の確認ダイアログを表示するか
                param.OriginalDeleteConfirm = wfDownload.uiDeleteDisplayConfirmationDialog == 0 ? false : true;
                sb.AppendFormat($"\tOriginalDeleteConfirm : [{param.OriginalDeleteConfirm}]" + Environment.NewLine);
                //暗号化されているDssファイルを削除するか
                param.DeleteLockedFile = wfDownload.uiDeleteDeleteLockedDSSFile == 0 ? false : true;
                sb.AppendFormat($"\tDeleteLockedFile : [{param.DeleteLockedFile}]" + Environment.NewLine);
                // DL時のリネームを有効にする
                if (wfDownload.uiRename == 1)
                {
                    sb.AppendLine("\tDL時のリネーム : 有効");
                    param.RenameFormat = wfDownload.arrRenameFormat;
                    param.RenameFormatSeparator = wfDownload.uiRenameFormatSeparator;
                }
                //DL一覧画面を表示するか
                param.SelectDictationWithAutoDownload = wfDownload.uiAutoDownloadOptionPromptForSelectingTheFileToDownload == 1;
                sb.AppendFormat($"\tSelectDictationWithAutoDownload : [{param.SelectDictationWithAutoDownload}]" + Environment.NewLine);
            }
            sb.Append("Options <----------");
            // The whole option set is logged once, before Start, so the log reflects what was
            // requested even if the command fails to start.
            Logging.Info(mb, sb.ToString());

            //新しいスレッドを作成してここではサブスレッドの生成まで
            DownloadDictationCommand command_thread = new DownloadDictationCommand(started, command);

            //非同期処理開始。
            if (command_thread.Start(param, true) == false)
            {
                //異常終了：直接実行コマンドの起動に失敗
                Logging.Error(mb, msgAsyncCommandStartError);
                return ResultCode.ERR_FOP_OTHER;
            }

            // The command object is registered with the caller's download kind, which is one of
            // the four kinds tested by the busy check above.
            lock (workingCommandSync) { this.workingCommand.Add(command_thread, command); }

            return ResultCode.NO_ERROR;
        }
        #endregion

        #region UploadItems系
        /// <summary>
        /// 複数ファイルのアップロード(ローカルからデバイスへのコピー)
        /// </summary>
        /// <param name="srcFolder">ソースファイルリスト(ワークの入っているフォルダ)</param>
        /// <param name="dictationList">ソースファイルリスト(ワーク)</param>
        /// <param name="fileList">ソースファイルリスト(ファイル)</param>
        /// <param name="destFolder">コピー先フォルダ</param>
        /// <param name="effect">コピー効果（行わない,上書き、上書き確認）</param>
        /// <param name="started">処理の開始時刻</param>
        /// <param name="commandSpec">フレーム構成処理へのコマンド送信パラメータの出力先</param>
        /// <returns>処理結果</returns>
        public ResultCode UploadItems(FolderReference srcFolder, List<DictationReference> dictationList, List<string> fileList, FolderReference destFolder, CopyEffect effect, DateTime started, out CommandSpecification commandSpec)
        {
            commandSpec = null;

            //異常処理等じゃなかったらCommandParam作ってgoSubする
            if ((dictationList == null && fileList == null) || destFolder == null)
            {
                //異常終了：パラメータ不正
                Logging.Error(CLASSNAME, "UploadItems", ((int)ResultCode.ERR_CD_FOP_INVALID_PARAM).ToString());
                return ResultCode.ERR_CD_FOP_INVALID_PARAM;
            }
            // Uploads are tracked under the fixed UploadToDevice kind, so only one upload may be
            // registered at a time.
            if (IsWorking(AsyncCommand.UploadToDevice))
            {
                Logging.Warn(CLASSNAME, "UploadItems", msgWorking);
                return ResultCode.ERR_FVP_WORKING;
            }

            // The specification is set before Start, so on a start failure the caller receives it
            // together with ERR_FOP_OTHER.
            commandSpec = new CommandSpecification(false, AsyncCommand.UploadToDevice);

            //一件以上処理対象が存在すれば、フレーム構成処理へのコマンド送信パラメータを作って値を詰めていく
            UploadDictationParam param = new UploadDictationParam();
            param.SourceFolder = srcFolder;
            param.DestFolder = destFolder;
            // Both lists are passed on as they are. Either one may be null, as long as the other
            // is not.
            param.DictationList = dictationList;
            param.FileList = fileList;
            param.Effect = effect;

            //新しいスレッドを作成してここではサブスレッドの生成まで
            UploadDictationCommand command_thread = new UploadDictationCommand(started);
            if (command_thread.Start(param, true) == false)
            {
                //異常終了：直接実行コマンドの起動に失敗
                Logging.Error(CLASSNAME, "UploadItems", msgAsyncCommandStartError);
                return ResultCode.ERR_FOP_OTHER;
            }

            // The upload is registered under UploadToDevice, matching the busy check above.
            lock (workingCommandSync) { this.workingCommand.Add(command_thread, AsyncCommand.UploadToDevice); }

            return ResultCode.NO_ERROR;
        }

        #endregion

        /// <summary>
        /// 選択中のワークファイルが復元の対象かどうかを判定する
        /// </summary>
        public bool IsEnabledRestore(WorkItemProperties workItem)
        {
            return true;
        }
    }
}
