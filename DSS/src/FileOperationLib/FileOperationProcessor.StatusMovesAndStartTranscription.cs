/*
 * Moves finished transcriptions into their completion folders, decrypts an encrypted document into
 * a plain working copy, and starts transcription or read-only correction of a dictation. The start
 * paths look up the cached work item under PCFolderRootSync and then the folder's workItemSync.
 * They stamp typist, process and status into the managed XML file and the dictation header through
 * UpdateManagedFileForStartTranscription, then choose what to launch. DecryptDocument runs after
 * those locks are released and may rewrite the path later given to Process.Start. IsMyTypistID and
 * the start paths regulate the Windows user name the same way, so a typist recorded at start
 * matches the later ownership check.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Threading;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Permissions;

using DSS.DictationXMLLib;
using DSS.DssFormat;
using DSS.DictationLib;
using DSS.FolderLib;
using DSS.UtilityLib;
using DSS.CommonGUILib;
using DSS.FileOperationLib.Log;
using DSS.GUIResourceLib;
using DSS.CryptionLibrary;
using OptionManagement;

namespace DSS.FileOperationLib
{
	internal partial class FileOperationProcessor
	{
        /// <summary>
        /// 入力された文書 List を、Convertedに移動する
        /// </summary>
        /// <param name="targetItemArray">対象文書のリスト</param>
        /// <param name="bNotify">ユーザーに通知するか</param>
        /// <returns>操作が行われたか</returns>
        internal bool MoveDictationArrayOnStatusChanged2(List<WorkItemProperties> targetItemArray, bool bNotify)
        {
            // A null or empty list is an argument error: nothing is moved, no notice is sent and
            // false comes back.
            if (targetItemArray == null || 0 == targetItemArray.Count)
            {
                Logging.Error(CLASSNAME, "MoveDictationArrayOnStatusChanged2", unchecked(ResultCode.ErrorArgumentIsNull).ToString());
                return false;
            }

            // Becomes true as soon as any one item is moved; a single success is enough for the
            // notice at the end, even when other items were skipped.
            bool isMoved = false;

            foreach (WorkItemProperties targetItem in targetItemArray)
            {
                // The root lock is taken and released per item, so other threads can change the
                // folder tree between two items of the same list.
                lock (PCFolderRootSync)
                {
                    // The source folder is found from the item's FolderPath with GetFolder, while
                    // the destination below is resolved from a full path with GetFolderFromPath.
                    Folder srcFolder = GetFolder(targetItem.FolderPath);
                    // A missing source folder ends the whole batch with false, even when earlier
                    // items were already moved; in that case no change notice is sent for them.
                    if (null == srcFolder)
                    {
                        Logging.Error(CLASSNAME, "MoveDictationArrayOnStatusChanged2", "Get source folder:" + Logging.Str("targetItem.FolderPath"));
                        return false;
                    }
                    
                    // Folders whose type does not qualify for automatic collection are skipped
                    // rather than treated as an error, so the rest of the list is still processed.
                    if (!IsValidFolderForAutoCollection(srcFolder.MyFolderType))
                    {
                        // 手動収集では自動収集を行わない
                        continue;
                    }
                    // 処理が終わったら転記中に含まれていた文書を同期フォルダに移動する
                    string destFolderPath = "";

                    // 行き先フォルダを取得
                    if (ResultCode.Success != GetFinishedFolder(targetItem, out destFolderPath))
                    {
                        // Having no finished folder for this item is not an error; the item simply
                        // stays where it is and the loop goes on.
                        continue;
                    }

                    // 行き先フォルダを設定
                    Folder destFolder = GetFolderFromPath(destFolderPath);
                    // A finished-folder path that does not resolve to a known folder aborts the
                    // whole batch with false, unlike the skip just above.
                    if (null == destFolder)
                    {
                        Logging.Error(CLASSNAME, "MoveDictationsOnStatusChanged2", "Get dest folder:" + Logging.Str("destFolderPath"));
                        return false;
                    }

                    // 監視を止める
                    srcFolder.SuspendWatch();
                    // Watching is suspended on both source and destination for the duration of the
                    // move and resumed afterwards in the reverse order.
                    destFolder.SuspendWatch();

                    // 転記中文書を処理済へ移動
                    if (ResultCode.Success == MoveDictationOnStatusFinished(targetItem, ref srcFolder, ref destFolder, false))
                    {
                        // MoveDictationOnStatusFinished itself refuses items that are not
                        // Transcription/Finished, belong to another typist, or already sit in the
                        // destination; such refusals just leave isMoved unchanged.
                        isMoved = true;
                    }

                    // 監視を再開
                    destFolder.ResumeWatch();
                    srcFolder.ResumeWatch();
                }
            }

            // The non-short-circuit & on two bools gives the same result as &&; one notice goes
            // out for the whole batch, and only when notification was asked for and at least one
            // item moved.
            if (bNotify & isMoved)
            {
                SyncNotify syncNotify = new SyncNotify();
                syncNotify.ChangedItemNotice();
            }

            return isMoved;
        }

        /// <summary>
        /// 指定文書を指定フォルダへ現在の状態に応じて移動する
        /// </summary>
        /// <param name="targetItem">対象文書</param>
        /// <param name="srcFolder">移動前のフォルダ</param>
        /// <param name="destFolder">移動後のフォルダ</param>
        /// <returns>処理結果</returns>
        private ResultCode MoveDictationOnStatusFinished(WorkItemProperties targetItem, ref Folder srcFolder, ref Folder destFolder, bool isEndTranscription)
        {
            // srcFolder is used only for the same-folder check; both folders come in by ref but
            // neither is reassigned here.
            if (null == targetItem || null == srcFolder || null == destFolder)
            {
                Logging.Error(CLASSNAME, "MoveDictationOnStatusFinished", string.Format("Ret:{0}, MoveItemFileSet:{1}",
                    unchecked(ResultCode.ErrorArgumentIsNull).ToString(), Logging.Str("targetItem.FileName")));
                return unchecked(ResultCode.ErrorArgumentIsNull);
            }

            // Paths are compared case-insensitively through ToLower, so 'C:\Done' and 'c:\done'
            // count as the same folder and the request ends with ErrorCancel.
            if (srcFolder.TargetPath.ToLower() == destFolder.TargetPath.ToLower())
            {
                Logging.Error(CLASSNAME, "MoveDictationOnStatusFinished", string.Format("Ret:{0}, MoveItemFileSet:{1}",
                    unchecked(ResultCode.ErrorCancel).ToString(), Logging.Str("targetItem.FileName")));
                return unchecked(ResultCode.ErrorCancel);
            }

            // Only the pair Transcription and Finished may move; any other pair, for example
            // Transcription with Working, gives ErrorUnknownStatus.
            if ((DictationProcess.Transcription != targetItem.DictationProcess) || (DictationStatus.Finished != targetItem.DictationStatus))
            {	// 転記終了中ではない
                Logging.Warn(CLASSNAME, "MoveDictationOnStatusFinished", string.Format("'{0}'は、Transcription.Finishedではない", Logging.Str("targetItem.FileName")));
                return unchecked(ResultCode.ErrorUnknownStatus);
            }

            // In the dictation module IsMyTypistID always passes; in other modules an item typed
            // by another user is refused with the same ErrorUnknownStatus.
            if (!IsMyTypistID(targetItem))
            {
                Logging.Warn(CLASSNAME, "MoveDictationOnStatusFinished", string.Format("'{0}'は、他人がタイプしたもの", Logging.Str("targetItem.FileName")));
                return unchecked(ResultCode.ErrorUnknownStatus);
            }

            Cursor orgCursor;

            // The current cursor is saved here and restored after CopyToManageFolder on both
            // success and failure; the early returns above never change it.
            orgCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            Thread.Sleep(100);			// そのままだと待機カーソルになってない

            // 行き先フォルダのアクセスが禁止されたのなら、復帰可能なのでアクセス権の確認を行っておく
            Folder.IsOnline(destFolder.TargetPath, true);

            WorkItemProperties newItem;
            // The result of the online check above is not used; the copy decides the outcome. The
            // item created by the copy is dropped here, whereas the DNS variant hands it back.
            ResultCode ret = CopyToManageFolder(destFolder, targetItem, false, true, out newItem, isEndTranscription);
            if (ret != ResultCode.Success)
            {
                Logging.Error(CLASSNAME, "MoveDictationOnStatusFinished", "MoveItemFileSet:" + Logging.Str("targetItem.FileName"));
            }
            Cursor.Current = orgCursor;
            return ret;
        }

        /// <summary>
        /// 指定文書を指定フォルダへ現在の状態に応じて移動する
        /// </summary>
        /// <param name="targetItem">対象文書</param>
        /// <param name="srcFolder">移動前のフォルダ</param>
        /// <param name="destFolder">移動後のフォルダ</param>
        /// <returns>処理結果</returns>
        private ResultCode MoveDictationOnStatusFinishedForDNS(WorkItemProperties targetItem, ref Folder srcFolder, ref Folder destFolder, out WorkItemProperties newItem, bool isEndTranscription)
        {
            // newItem is cleared first, so every early return leaves it null; only
            // CopyToManageFolder can fill it.
            newItem = null;
            if (null == targetItem || null == srcFolder || null == destFolder)
            {
                Logging.Error(CLASSNAME, "MoveDictationOnStatusFinished", string.Format("Ret:{0}, MoveItemFileSet:{1}",
                    unchecked(ResultCode.ErrorArgumentIsNull).ToString(), Logging.Str("targetItem.FileName")));
                return unchecked(ResultCode.ErrorArgumentIsNull);
            }

            // Same checks in the same order as MoveDictationOnStatusFinished, with the same result
            // codes; the only difference is that the copied item is returned to the caller.
            if (srcFolder.TargetPath.ToLower() == destFolder.TargetPath.ToLower())
            {
                Logging.Error(CLASSNAME, "MoveDictationOnStatusFinished", string.Format("Ret:{0}, MoveItemFileSet:{1}",
                    unchecked(ResultCode.ErrorCancel).ToString(), Logging.Str("targetItem.FileName")));
                return unchecked(ResultCode.ErrorCancel);
            }

            if ((DictationProcess.Transcription != targetItem.DictationProcess) || (DictationStatus.Finished != targetItem.DictationStatus))
            {	// 転記終了中ではない
                Logging.Warn(CLASSNAME, "MoveDictationOnStatusFinished", string.Format("'{0}'は、Transcription.Finishedではない", Logging.Str("targetItem.FileName")));
                return unchecked(ResultCode.ErrorUnknownStatus);
            }

            if (!IsMyTypistID(targetItem))
            {
                Logging.Warn(CLASSNAME, "MoveDictationOnStatusFinished", string.Format("'{0}'は、他人がタイプしたもの", Logging.Str("targetItem.FileName")));
                return unchecked(ResultCode.ErrorUnknownStatus);
            }

            Cursor orgCursor;

            orgCursor = Cursor.Current;
            Cursor.Current = Cursors.WaitCursor;
            Thread.Sleep(100);			// そのままだと待機カーソルになってない

            // 行き先フォルダのアクセスが禁止されたのなら、復帰可能なのでアクセス権の確認を行っておく
            Folder.IsOnline(destFolder.TargetPath, true);
           
            // newItem is passed straight through from CopyToManageFolder whatever the result code,
            // so the caller decides by the returned code whether to use it.
            ResultCode ret = CopyToManageFolder(destFolder, targetItem, false, true, out newItem, isEndTranscription);
            if (ret != ResultCode.Success)
            {
                Logging.Error(CLASSNAME, "MoveDictationOnStatusFinished", "MoveItemFileSet:" + Logging.Str("targetItem.FileName"));
            }
            Cursor.Current = orgCursor;
            return ret;
        }

        /// <summary>
        /// メッセージ送信者IDによるチェック
        /// </summary>
        /// <param name="item">ファイル同期情報</param>
        /// <returns>決裁済みかどうか</returns>
        private bool IsMyTypistID(WorkItemProperties item)
        {
            // In the dictation module every item counts as the user's own, without looking at the
            // item at all, not even for null.
            if (ModuleType.DictationModule == myModuleType)
            {
                return true;
            }

            if (null == item)
            {
                return false;
            }

            // An item with no recorded typist belongs to nobody and is refused.
            if (string.IsNullOrEmpty(item.TypistID))
            {
                return false;
            }

            string userID = System.Environment.UserName;
            // The same RegulateSingleByteString call with the same character set is used when
            // StartTranscription writes TypistID, so both sides are regulated identically and can
            // match.
            userID = FileOperationUtilities.RegulateSingleByteString(userID, "/\\?*:|\"<>. ", CONNECT_PROMPT);
            // string.Compare without options is culture-sensitive and case-sensitive; only zero,
            // meaning equal names, counts as the user's own item.
            return 0 == string.Compare(item.TypistID, userID);
        }

        /// <summary>
        /// 暗号化されたファイルを復号化してテンポラリ・フォルダに出力する
        /// </summary>
        /// <param name="filePath">対象ファイルフルパス</param>
        /// <param name="docPassword">暗号化/復号化パスワード</param>
        /// <returns>処理結果</returns>
        internal ResultCode DecryptDocument(ref string filePath, ref string docPassword)
        {
            // Holds the linked document's work item when it can be found; it supplies the second
            // password source tried below.
            WorkItemProperties linkItem = null;
            // One dialog is created lazily, reused for every prompt in the retry loop, and
            // disposed on cancel or at the end.
            DecryptDialog decDialog = null;

            // The root lock and then the folder's workItemSync stay held for the whole decryption,
            // modal dialogs included, so threads waiting on either lock wait until the user
            // answers.
            lock (PCFolderRootSync)
            {
                // 文書フォルダの取得
                string documentFolderPath = Path.GetDirectoryName(filePath);
                Folder documentFolder = GetFolderFromPath(documentFolderPath);
                // The file must lie in a known folder and be present in that folder's cache;
                // otherwise ErrorArgumentIsIncorrect comes back and filePath is left unchanged.
                if (null == documentFolder)
                {
                    Logging.Error(CLASSNAME, "DecryptDocument", "Get folder:" + Logging.Str("docFolderPath"));
                    return unchecked(ResultCode.ErrorArgumentIsIncorrect);
                }

                lock (documentFolder.workItemSync)
                {
                    // 文書アイテムの取得
                    WorkItemProperties documentItem = GetWorkItemPropertiesFromCache(documentFolder, filePath);
                    if (null == documentItem)
                    {
                        Logging.Error(CLASSNAME, "DecryptDocument", "Get item:filePath");
                        return unchecked(ResultCode.ErrorArgumentIsIncorrect);
                    }

                    // An unencrypted document returns Success at once; filePath keeps pointing at
                    // the original file and docPassword is not changed.
                    if (!documentItem.IsEncrypted)
                    {
                        Logging.Info(CLASSNAME, "DecryptDocument", "復号の必要なし");
                        return ResultCode.Success;
                    }

                    // A missing link folder or link item is only logged; decryption carries on
                    // without the linked password source.
                    if (!string.IsNullOrEmpty(documentItem.LinkFilePath))
                    {	// リンクファイルを取得
                        string linkFolderPath = Path.GetDirectoryName(documentItem.LinkFilePath);
                        Folder linkFolder = GetFolder(linkFolderPath);
                        if (null == linkFolder)
                        {
                            Logging.Error(CLASSNAME, "DecryptDocument", "Get source folder:" + Logging.Str("documentItem.LinkFilePath"));
                        }
                        else
                        {
                            lock (linkFolder.workItemSync)
                            {
                                if (!linkFolder.WorkItems.TryGetValue(documentItem.LinkFilePath, out linkItem) || null == linkItem)
                                {
                                    Logging.Error(CLASSNAME, "DecryptDocument", "Get item:" + Logging.Str("documentItem.LinkFilePath"));
                                }
                            }
                        }
                    }

                    // 文書整形前の編集者のパスワードを取得
                    string decPassword = string.Empty;
                    // passwordType records where the current password came from: 3 the caller's
                    // docPassword, 2 the linked item's default, 1 this document's default, 0 typed
                    // by the user. Sources are tried in that order until one gives a non-empty
                    // password.
                    uint passwordType = 3;
                    if (!string.IsNullOrEmpty(docPassword))
                    {
                        passwordType = 3;
                        decPassword = docPassword;
                    }

                    // The linked item is consulted only when no caller password was given or it
                    // was empty.
                    if (string.IsNullOrEmpty(decPassword) && (null != linkItem))
                    {
                        passwordType = 2;
                        GetDefaultDecryptPassword(linkItem, out decPassword);
                    }

                    // 書き起こしの復号化パスワードを取得
                    if (string.IsNullOrEmpty(decPassword))
                    {
                        passwordType = 1;
                        GetDefaultDecryptPassword(documentItem, out decPassword);
                    }

                    // 必要に応じてユーザーから情報を入力させる
                    if (string.IsNullOrEmpty(decPassword))
                    {
                        // No source produced a password, so the user is asked; cancelling the
                        // dialog ends with ErrorCancel.
                        passwordType = 0;

                        if (null == decDialog)
                        {
                            decDialog = new DecryptDialog();
                        }

                        decDialog.FileName = Path.GetFileName(filePath);
                        if (DialogResult.OK == decDialog.ShowDialog())
                        {
                            // The typed password is the first one tried in the conversion loop
                            // below.
                            decPassword = decDialog.inputPassword;
                        }
                        else
                        {
                            decDialog.Dispose();
                            return unchecked(ResultCode.ErrorCancel);
                        }
                    }

                    // A separate FolderReference for the document folder is built so its
                    // auto-encryption switch can be turned off for this conversion alone.
                    FolderReference folderRef = new FolderReference(documentFolderPath, documentFolder.MyFolderType);

                    // 暗号化フラグを無効にしてコンバータのインスタンスを取得
                    if ((null != folderRef.AutoEncryption) && folderRef.AutoEncryption.Enabled)
                    {
                        // Only this temporary reference is changed, so the converter created from
                        // it does not apply the folder's automatic encryption.
                        folderRef.AutoEncryption.Enabled = false;
                    }

                    // The converter is then set to keep the name, convert to 16-bit WAVE, apply no
                    // encryption password and decrypt with the chosen one.
                    FileCopyAutoConvert converter = new FileCopyAutoConvert(folderRef, documentItem);

                    // 自動暗号化を行わないのだから、
                    converter.AutoRename = false;
                    converter.ConvertFormat = OptionManagement.AudioFormat.WAVE_16BIT;
                    converter.EncryptPassword = null;
                    converter.DecryptPassword = decPassword;

                    // 文書の末尾の_OLMENCをとった結果が.仲拡張子なら、その結果にする
                    string oldFileName = Path.GetFileNameWithoutExtension(documentItem.FileName);
                    // A trailing _OLMENC is stripped case-insensitively, only when it ends the
                    // name and something precedes it. For 'memo_olmenc.dss' the index is 4 and 4 +
                    // 7 equals the length 11, so NewName becomes 'memo.dss'; 'a_OLMENC_x.dss'
                    // keeps its name because the marker is not at the end.
                    int lastOLMIndex = oldFileName.ToUpper().LastIndexOf("_OLMENC");
                    if (lastOLMIndex > 0 && (lastOLMIndex + "_OLMENC".Length == oldFileName.Length))
                    {
                        converter.NewName = oldFileName.Remove(lastOLMIndex) + Path.GetExtension(documentItem.FileName);
                    }

                    // destPath is read after NewName is set; it is checked for overwriting below
                    // and replaces filePath once decryption succeeds.
                    string destPath = converter.OutputPath;
                    // 出力先に同じファイルがあるか
                    DialogResult overwriteAnswer = DialogResult.Yes;
                    // The overwrite question is asked only when the output is a different file,
                    // compared case-insensitively, and that file already exists; writing onto the
                    // input path itself is never asked about.
                    if (filePath.ToUpper() != destPath.ToUpper() && File.Exists(destPath))
                    {
                        overwriteAnswer = MessageBox.Show(string.Format(Glossary.GetString(1273), Path.GetFileName(destPath)), Glossary.GetString(1244), MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    }

                    // Answering No cancels the whole decryption with ErrorCancel and disposes any
                    // dialog already created.
                    if (DialogResult.Yes != overwriteAnswer)
                    {
                        if (null != decDialog)
                        {
                            decDialog.Dispose();
                        }
                        return unchecked(ResultCode.ErrorCancel);
                    }

                    // 指定されたInputFileがあるかの検査はConvertでRegulatePathする時に行われる

                    ResultCode convertRC = ResultCode.ErrorUnknown;
                    WorkItemProperties newItem = null;
                    WorkItemProperties oldItem = null;
                    // Repeats until a conversion succeeds or the user cancels the password dialog;
                    // there is no retry limit while the user keeps entering passwords.
                    while (true)
                    {
                        // With an empty password the conversion is skipped and convertRC keeps its
                        // last failure value, so the loop moves straight on to the next password
                        // source.
                        if (!string.IsNullOrEmpty(converter.DecryptPassword))
                        {
                            convertRC = converter.Execute(false, out newItem, out oldItem);
                        }

                        if (ResultCode.Success == convertRC)
                        {	// 書き起こし返送かつ返送暗号化ならパスワード保存
                            // The password that worked goes back to the caller through
                            // docPassword, whichever source it came from, so later calls can reuse
                            // it.
                            docPassword = decPassword;

                            // 指定されたパスワードで開けた場合は暗号化場所をデフォールトに変える
                            SetEncryptedLocation(newItem, false);

                            // 変換ログを保存する
                            OperationLog.ItemDecrypted(documentItem);

                            // 元のファイルを削除してから新規ファイルを登録する
                            lock (documentFolder.workItemSync)
                            {
                                // 旧文書をキャッシュから消す
                                if (null != oldItem)
                                {
                                    // The cache is rebuilt in this order: the converter's old
                                    // item, if it reported one, is removed, then the encrypted
                                    // document is removed, the new item is added, and the linked
                                    // item is pointed at destPath.
                                    documentFolder.DeleteItem(oldItem, Folder.EventType.Innner);
                                }

                                // 旧文書をキャッシュから消す
                                documentFolder.DeleteItem(documentItem, Folder.EventType.Innner);

                                /// 新規文書もキャッシュに入れる
                                documentFolder.AddItem(newItem, Folder.EventType.Innner);

                                bool isEncryptionChanged;
                                // The linked document, if any, is redirected to the decrypted file
                                // at destPath.
                                UpdateLinkedItemTargetFile(documentItem, destPath, out isEncryptionChanged);
                            }
                            // filePath now names the decrypted output, which is what
                            // StartTranscription then launches.
                            filePath = destPath;
                            break;
                        }
                        else
                        {	// 発声者用のパスワードだったらautoENCをクリアして編集者用のパスワードを取り出す
                            // A failure with an automatic source steps down one level: from 3 with
                            // a linked item the link password is fetched, from 2 the document's
                            // own default is fetched. Without a linked item the step from 3 to 2
                            // fetches nothing, so the same password is tried once more before
                            // level 1.
                            if (passwordType > 1)
                            {
                                passwordType--;
                                if (null != linkItem && passwordType > 1)
                                {
                                    passwordType = 2;
                                    GetDefaultDecryptPassword(linkItem, out decPassword);
                                }
                                else if (passwordType == 1)
                                {
                                    passwordType = 1;
                                    GetDefaultDecryptPassword(documentItem, out decPassword);
                                }
                                converter.DecryptPassword = decPassword;
                            }
                            else
                            {
                                // Arriving here at level 0 means the password the user typed
                                // failed, so a warning is shown before prompting again; at level 1
                                // the prompt appears without a warning.
                                if (passwordType == 0)
                                {
                                    MessageBox.Show(string.Format(Glossary.GetString(2049), Path.GetFileName(filePath)), Glossary.GetString(1244), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                }

                                passwordType = 0;
                                if (null == decDialog)
                                {
                                    decDialog = new DecryptDialog();
                                }

                                // The retry prompt shows the output file name, whereas the first
                                // prompt showed the input file name.
                                decDialog.FileName = Path.GetFileName(destPath);
                                if (DialogResult.OK == decDialog.ShowDialog())
                                {
                                    converter.DecryptPassword = decDialog.inputPassword;
                                    decPassword = decDialog.inputPassword;
                                }
                                else
                                {
                                    if (null != decDialog)
                                    {
                                        decDialog.Dispose();
                                    }
                                    return unchecked(ResultCode.ErrorCancel);
                                }
                            }
                        }
                    }
                }
            }
            // On success the dialog is disposed only after both locks have been released.
            if (null != decDialog)
            {
                decDialog.Dispose();
            }
            return ResultCode.Success;
        }

        /// <summary>
        ///指定された文書に対して、清書を開始できるかの処理から、アプリ起動までの処理を行う
        /// </summary>
        /// <param name="targetDictationRef">対象文書アイテムへの参照</param>
        /// <param name="commandSpec">コマンドスペック</param>
        /// <returns></returns>
        internal ResultCode StartTranscription(DictationReference targetDictationRef, out CommandSpecification commandSpec, ref string docPassword)
        {
            // Short form with update set to true and textCorrection set to false, so the item is
            // refreshed first and the chosen application is launched.
            return StartTranscription(targetDictationRef, out commandSpec, ref docPassword, true, false);
        }

        internal ResultCode StartTranscription(DictationReference targetDictationRef, out CommandSpecification commandSpec, ref string docPassword, bool update, bool textCorrection)
        {
            // commandSpec is assigned before any check, so callers always receive a value, even on
            // error returns.
            commandSpec = new CommandSpecification(true, AsyncCommand.Unknown);
            // Only the transcription module may start transcription, except in text-correction
            // mode, which any module may use.
            if (ModuleType.TranscriptionModule != myModuleType && !textCorrection)
            {
                Logging.Error(CLASSNAME, "StartTranscription", (ResultCode.ErrorWrongModule).ToString());
                return unchecked(ResultCode.ErrorWrongModule);
            }

            if (null == targetDictationRef)
            {
                Logging.Error(CLASSNAME, "StartTranscription", (ResultCode.ErrorArgumentIsNull).ToString());
                return unchecked(ResultCode.ErrorArgumentIsNull);
            }

            // An offline folder is reported through NotifySyncCommandError and returns
            // ErrorWrongMachine before any lock or file access.
            if (!FolderAccessChecker.GetInstance().IsOnline(targetDictationRef.FolderPath))
            {
                NotifySyncCommandError(ResultCode.ErrorWrongMachine, (WorkItemProperties)targetDictationRef);
                return ResultCode.ErrorWrongMachine;
            }

            FolderReference destFolderRef = null;
            CreateFolderReference(out destFolderRef, targetDictationRef.FolderPath);

            string linkedFilePath;
            bool isAppBoot = false;
            // notifyChanged collects bit flags from the update steps: 4 is set by
            // UpdateManagedFileForStartTranscription, and the bits 1, 2 and 4 select the notices
            // sent at the end.
            uint notifyChanged = 0;

            // The access authority for the dictation file is held until this using block ends,
            // covering the refresh, the managed-file update and the boot preparation but not
            // decryption or the launch.
            using (FileAccessAuthority.GetAuthority(targetDictationRef.FilePath))
            {
                // 文書情報取得
                if (update)
                {
                    // With update set, targetDictationRef is replaced by its latest state before
                    // anything reads it.
                    GetLatestDictation(ref targetDictationRef);
                }

                Logging.Debug(CLASSNAME, "StartTranscription", Logging.Args(targetDictationRef.FilePath));

                string transcriptionist = System.Environment.UserName;
                // The same regulation as in IsMyTypistID, so the TypistID written here is exactly
                // what that check later compares against.
                transcriptionist = FileOperationUtilities.RegulateSingleByteString(transcriptionist, "/\\?*:|\"<>. ", CONNECT_PROMPT);

                // 日付時間
                DateTime startedDate = System.DateTime.Now;

                // 文書フォルダの取得
                WorkItemProperties targetItem = null;
                lock (PCFolderRootSync)
                {
                    Folder targetFolder = GetFolder(targetDictationRef.FolderPath);
                    if (null == targetFolder)
                    {
                        Logging.Error(CLASSNAME, "StartTranscription", "Get source folder:" + Logging.Str("targetDictationRef.IDString"));
                        return unchecked(ResultCode.ErrorArgumentIsIncorrect);
                    }

                    lock (targetFolder.workItemSync)
                    {
                        // 文書アイテムの取得
                        if (!targetFolder.WorkItems.TryGetValue(targetDictationRef.IDString, out targetItem) || null == targetItem)
                        {
                            Logging.Error(CLASSNAME, "StartTranscription", "Get item:" + Logging.Str("targetDictationRef.IDString"));
                            return unchecked(ResultCode.ErrorArgumentIsIncorrect);
                        }

                        // 満了日を送信プロパティのパスワードに上書きする
                        if (null != targetItem.ReplyEncryption &&
                            targetItem.ReplyEncryption.EncryptionType == ReplyEncryption.EncryptionPlace.Follow &&
                            !string.IsNullOrEmpty(docPassword))
                        {
                            // With Follow reply encryption a caller-supplied password becomes the
                            // reply password; this happens before the managed-file update, which
                            // can copy it into the routing attribute.
                            targetItem.ReplyEncryption.Password = docPassword;
                        }

                        // previousDictationInfo and TranscriptionDurationCounter are class-wide
                        // state replaced on every start; the counter begins from the item's stored
                        // duration.
                        previousDictationInfo = new PreviousDictationInfo(targetItem);
                        bool isTranscription = ModuleType.TranscriptionModule == myModuleType;
                        TranscriptionDurationCounter = new TranscriptionDuration(targetItem.TranscriptionDuration, isTranscription);

                        // Header exceptions are switched off around the update and the earlier
                        // setting is put back afterwards; inside the update, header errors are
                        // read from LastError instead.
                        bool throwException = DssHeaderControl.EnableThrowException;
                        DssHeaderControl.EnableThrowException = false;

                        // Watching is suspended while the managed file is rewritten, and
                        // ChangeItem publishes the new state as an internal event before watching
                        // resumes.
                        targetFolder.SuspendWatch();

                        UpdateManagedFileForStartTranscription(targetDictationRef, transcriptionist, startedDate, ref notifyChanged, ref targetItem);
                        Thread.Sleep(50);

                        //serverにアクセスするISharedMessageIFを抜けるので
                        //copyDictationでwatcherからのエラーを抜けるためにはここにおく必要がある
                        targetFolder.ChangeItem(targetItem, Folder.EventType.Innner);

                        targetFolder.ResumeWatch();

                        DssHeaderControl.EnableThrowException = throwException;

                        // 有効なアプリがある場合は、そのアプリケーションを起動し
                        // ExecuteControlの更新処理に移行する
                        BootType bootType;
                        // SelectTemplateApprication decides what to boot: a template is prepared
                        // from the item, a linked file is prepared from its path, and a plain
                        // application needs no preparation. Any other boot type or a failure
                        // leaves isAppBoot false and nothing is launched.
                        if (ResultCode.Success == SelectTemplateApprication(targetItem, out linkedFilePath, out bootType))
                        {
                            switch (bootType)
                            {
                                case BootType.Template:
                                    // 編集文書の場合は、ユーザがPCで編集した内容を編集文書に反映させる
                                    ReadyToTemplate(ref linkedFilePath, targetItem, targetFolder,
                                                    startedDate, transcriptionist, ref notifyChanged);
                                    isAppBoot = true;
                                    break;

                                case BootType.LinkedFile:
                                    ReadyToLinkedFile(ref linkedFilePath);
                                    isAppBoot = true;
                                    break;

                                case BootType.Application:
                                    isAppBoot = true;
                                    break;
                            }
                        }
                    }
                }
            }

            // アプリ起動
            if (isAppBoot)
            {
                // Decryption runs after all locks are released. Only ErrorCancel aborts the start;
                // any other result still launches whatever path linkedFilePath holds.
                ResultCode decRc = DecryptDocument(ref linkedFilePath, ref docPassword);
                if (ResultCode.ErrorCancel == decRc)
                {
                    return decRc;
                }
                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = linkedFilePath;
                // In text-correction mode the file is decrypted but not opened, and an empty path
                // is never launched.
                if (!string.IsNullOrEmpty(startInfo.FileName) && !textCorrection)
                {
                    try
                    {
                        // The Process handle is disposed right away while the started application
                        // keeps running; a launch failure is only logged, and the method still
                        // returns Success.
                        using (Process.Start(startInfo))
                        {
                        }
                    }
                    catch (Exception ex)
                    {
                        Logging.Error(CLASSNAME, "StartTranscription", "Process.Start()", ex);
                    }
                }
            }

            // Bit 2 asks for a folder-added notice.
            if ((notifyChanged & 2) > 0)
            {
                SyncNotify syncNotify = new SyncNotify();
                syncNotify.AddFolderNotice();
            }

            // The item-changed notice goes out when bit 1 is set without bit 2, or when bit 4 is
            // set. For example 1 or 4 sends it, 3 alone sends only the folder notice above, and 6
            // sends both.
            if ((notifyChanged & 3) == 1 || (notifyChanged & 4) > 0)
            {
                SyncNotify syncNotify = new SyncNotify();
                syncNotify.ChangedItemNotice();
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// Lighter variant that treats the passed reference as the work item itself: no online
        /// check, no cache lookup, no watch suspension, no ChangeItem and no application launch.
        /// </summary>
        internal ResultCode StartTranscription(DictationReference targetDictationRef, out CommandSpecification commandSpec, ref string docPassword, bool update)
        {
            commandSpec = new CommandSpecification(true, AsyncCommand.Unknown);
            // Unlike the five-argument form there is no text-correction exception; any module
            // other than transcription is refused.
            if (ModuleType.TranscriptionModule != myModuleType)
            {
                Logging.Error(CLASSNAME, "StartTranscription", (ResultCode.ErrorWrongModule).ToString());
                return unchecked(ResultCode.ErrorWrongModule);
            }

            if (null == targetDictationRef)
            {
                Logging.Error(CLASSNAME, "StartTranscription", (ResultCode.ErrorArgumentIsNull).ToString());
                return unchecked(ResultCode.ErrorArgumentIsNull);
            }

            uint notifyChanged = 0;

            using (FileAccessAuthority.GetAuthority(targetDictationRef.FilePath))
            {
                Logging.Debug(CLASSNAME, "StartTranscription", Logging.Args(targetDictationRef.FilePath));

                string transcriptionist = System.Environment.UserName;
                transcriptionist = FileOperationUtilities.RegulateSingleByteString(transcriptionist, "/\\?*:|\"<>. ", CONNECT_PROMPT);

                // 日付時間
                DateTime startedDate = System.DateTime.Now;

                // The reference is used directly as the work item, so its own properties are
                // changed in place instead of those of a cached copy.
                WorkItemProperties targetItem = targetDictationRef;

                lock (PCFolderRootSync)
                {
                    // A supplied password becomes the item's encryption password, which the update
                    // then puts on the managed file before saving.
                    if (!string.IsNullOrEmpty(docPassword))
                    {
                        targetItem.EncryptionPassword = docPassword;
                    }
                    previousDictationInfo = new PreviousDictationInfo(targetItem);

                    bool isTranscription = ModuleType.TranscriptionModule == myModuleType;
                    TranscriptionDurationCounter = new TranscriptionDuration(targetItem.TranscriptionDuration, isTranscription);

                    bool throwException = DssHeaderControl.EnableThrowException;
                    DssHeaderControl.EnableThrowException = false;

                    UpdateManagedFileForStartTranscription(targetDictationRef, transcriptionist, startedDate, ref notifyChanged, ref targetItem);
                    Thread.Sleep(50);

                    DssHeaderControl.EnableThrowException = throwException;
                }
            }

            // Only the item-changed notice is checked here; this overload never sends the
            // folder-added notice.
            if ((notifyChanged & 3) == 1 || (notifyChanged & 4) > 0)
            {
                SyncNotify syncNotify = new SyncNotify();
                syncNotify.ChangedItemNotice();
            }

            return ResultCode.Success;
        }


        /// <summary>
        /// Prepares an item for read-only correction: the same lookup and reply-password rule as
        /// StartTranscription, but with no module check, the managed file and header untouched, and
        /// nothing launched; at most the linked file is decrypted.
        /// </summary>
        internal ResultCode StartCorrection_ReadOnlyMode(DictationReference targetDictationRef, out CommandSpecification commandSpec, ref string docPassword, bool update)
        {
            commandSpec = new CommandSpecification(true, AsyncCommand.Unknown);

            if (null == targetDictationRef)
            {
                Logging.Error(CLASSNAME, "StartTranscription", (ResultCode.ErrorArgumentIsNull).ToString());
                return unchecked(ResultCode.ErrorArgumentIsNull);
            }

            // An offline folder is reported and refused before the file authority or any lock is
            // taken.
            if (!FolderAccessChecker.GetInstance().IsOnline(targetDictationRef.FolderPath))
            {
                NotifySyncCommandError(ResultCode.ErrorWrongMachine, (WorkItemProperties)targetDictationRef);
                return ResultCode.ErrorWrongMachine;
            }

            FolderReference destFolderRef = null;
            CreateFolderReference(out destFolderRef, targetDictationRef.FolderPath);

            string linkedFilePath;
            bool isAppBoot = false;

            using (FileAccessAuthority.GetAuthority(targetDictationRef.FilePath))
            {
                // 文書情報取得
                if (update)
                {
                    GetLatestDictation(ref targetDictationRef);
                }

                Logging.Debug(CLASSNAME, "StartTranscription", Logging.Args(targetDictationRef.FilePath));

                WorkItemProperties targetItem = null;
                lock (PCFolderRootSync)
                {
                    Folder targetFolder = GetFolder(targetDictationRef.FolderPath);
                    if (null == targetFolder)
                    {
                        Logging.Error(CLASSNAME, "StartTranscription", "Get source folder:" + Logging.Str("targetDictationRef.IDString"));
                        return unchecked(ResultCode.ErrorArgumentIsIncorrect);
                    }

                    lock (targetFolder.workItemSync)
                    {
                        // 文書アイテムの取得
                        if (!targetFolder.WorkItems.TryGetValue(targetDictationRef.IDString, out targetItem) || null == targetItem)
                        {
                            Logging.Error(CLASSNAME, "StartTranscription", "Get item:" + Logging.Str("targetDictationRef.IDString"));
                            return unchecked(ResultCode.ErrorArgumentIsIncorrect);
                        }

                        // 満了日を送信プロパティのパスワードに上書きする
                        if (null != targetItem.ReplyEncryption &&
                            targetItem.ReplyEncryption.EncryptionType == ReplyEncryption.EncryptionPlace.Follow &&
                            !string.IsNullOrEmpty(docPassword))
                        {
                            targetItem.ReplyEncryption.Password = docPassword;
                        }

                        // previousDictationInfo is replaced here as well, but the duration counter
                        // is left as it was.
                        previousDictationInfo = new PreviousDictationInfo(targetItem);

                        // 有効なアプリがあるかチェックし、アプリがある場合は起動用に値を取る
                        if (ResultCode.Success == GetLinkedFilePath(targetItem, out linkedFilePath))
                        {
                            isAppBoot = true;
                        }
                    }
                }
            }

            // アプリ起動
            if (isAppBoot)
            {
                // Only a cancelled decryption is reported; other decryption failures still return
                // Success, and the decrypted path stays local while docPassword may have been
                // updated.
                ResultCode decRc = DecryptDocument(ref linkedFilePath, ref docPassword);
                if (ResultCode.ErrorCancel == decRc)
                {
                    return decRc;
                }
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// 管理ファイルの情報を更新する
        /// </summary>
        /// <param name="targetDictationRef">選択された文書への参照</param>
        /// <param name="transcriptionist">転記操作を行っている人</param>
        /// <param name="startedDate">転記開始日時</param>
        /// <param name="notifyChanged">変更情報を通知するかどうか</param>
        /// <param name="dictationItem">文書アイテム</param>
        /// <returns></returns>
        private bool UpdateManagedFileForStartTranscription(
            DictationReference targetDictationRef, string transcriptionist, DateTime startedDate, ref uint notifyChanged, ref WorkItemProperties dictationItem)
        {
            // updateHeaderStruct decides whether the dictation header is written back;
            // updateStartedDate decides whether the managed file receives a new start date.
            bool updateHeaderStruct = false;
            bool updateStartedDate = false;

            DictationXML manageFile = new DictationXML(dictationItem.FilePath);
            DssHeaderResult error = DssHeaderResult.Success;

            // The managed file is locked and loaded before the header is opened and unlocked only
            // after the optional save, so every XML change below happens inside that lock.
            manageFile.Lock();
            manageFile.LoadFromManageFile();
            // The header control is looked up by IDString and disposed when the using block ends,
            // after any header writes.
            using (DssHeaderControl headerControl = DssHeaderControl.GetHeaderControl(targetDictationRef.IDString, false))
            {
                bool fileHeader = (null != headerControl);
                DssHeaderInfo dssHeaderInfo = new DssHeaderInfo();
                // Header values are copied only when a header exists, and they are written back
                // only if reading left LastError at Success.
                if (fileHeader && headerControl.HasHeader)
                {
                    dssHeaderInfo.TypistID = headerControl.TypistID;
                    dssHeaderInfo.StatusWord = headerControl.StatusWord;
                    dssHeaderInfo.ProcessWord = headerControl.ProcessWord;

                    if (DssHeaderResult.Success == headerControl.LastError)
                    {
                        updateHeaderStruct = true;
                    }

                    Logging.Debug(MethodBase.GetCurrentMethod().DeclaringType.Name, MethodBase.GetCurrentMethod().Name
                        , "dssHeaderInfo.TypistID=[{0}] dssHeaderInfo.StatusWord=[{1}] dssHeaderInfo.ProcessWord=[{2}] updateHeaderStruct=true"
                        , dssHeaderInfo.TypistID
                        , dssHeaderInfo.StatusWord
                        , dssHeaderInfo.ProcessWord);
                }

                // A new start date is set when the item was not yet in transcription or never had
                // one. Resuming an item already in Transcription with a date keeps the original
                // date, and the managed file's date is then left alone.
                if (dictationItem.DictationProcess != DictationProcess.Transcription || dictationItem.TranscriptionStartedDate == DateTime.MinValue)
                {	// 未処理，転記処理中でないor転記開始日時が初期化値なら
                    updateStartedDate = true;
                    dictationItem.TranscriptionStartedDate = startedDate;
                }

                // Transcriptionist records the machine and the raw user name, whereas TypistID
                // receives the regulated name.
                dictationItem.Transcriptionist = new UserInfo(Environment.MachineName, Environment.UserName);
                dictationItem.TypistID = transcriptionist;
                // dssHeaderInfo is passed by ref so the typist helper and then the process/status
                // helper can fill in the values written to the header below.
                UpdateDictationTypsitID(dictationItem, updateHeaderStruct, ref dssHeaderInfo, true, manageFile);

                // Starting always sets Transcription and Working, whatever the previous process
                // and status were.
                dictationItem.DictationProcess = DictationProcess.Transcription;
                dictationItem.DictationStatus = DictationStatus.Working;
                UpdateDictationProcessStatus(dictationItem, updateHeaderStruct, ref dssHeaderInfo, true, manageFile);

                //送信プロパティのファイル単位暗号化かつ清書時，DSSヘッダーに満了日を保存
                if (null != dictationItem.ReplyEncryption &&
                    dictationItem.ReplyEncryption.EncryptionType == ReplyEncryption.EncryptionPlace.Follow &&
                    string.IsNullOrEmpty(manageFile.RoutingAttribute.Password))
                {
                    // The reply encryption is copied into the routing attribute only while the
                    // managed file has no routing password, so an existing one is kept.
                    manageFile.RoutingAttribute = dictationItem.ReplyEncryption;
                }

                // A missing history queue is created so the start entry can always be appended.
                if (dictationItem.EditHistory == null)
                {
                    dictationItem.EditHistory = new Queue<EditJobHistory>();
                }

                // 履歴を更新
                EditJobHistory editJobHistory = new EditJobHistory();
                editJobHistory.Editor = new UserInfo(Environment.MachineName, Environment.UserName);
                editJobHistory.EditDate = DateTime.Now;
                editJobHistory.Kind = EditJobHistory.JobKind.StartTranscription;
                editJobHistory.Category = EditJobHistory.HistoryKind.Normal;
                dictationItem.EditHistory.Enqueue(editJobHistory);
                // The whole history queue is handed to the managed file, not just the new entry.
                manageFile.EditHistory = dictationItem.EditHistory;

                if (updateStartedDate)
                {
                    manageFile.TranscriptionStartedDate = dictationItem.TranscriptionStartedDate;
                }

                // Bit 4 is set unconditionally, so the caller sends the item-changed notice after
                // every update that reaches this point.
                notifyChanged |= 4;

                if (updateHeaderStruct)
                {
                    // ディクテーションヘッダにIDを書き込む
                    headerControl.TypistID = dssHeaderInfo.TypistID;
                    headerControl.StatusWord = dssHeaderInfo.StatusWord;
                    headerControl.ProcessWord = dssHeaderInfo.ProcessWord;
                    // error takes the header's LastError after the three writes, and decides below
                    // whether the managed file is saved.
                    error = headerControl.LastError;
                    // 作業指示 → ファイルヘッダ
                    SyncHeaderToInstructionComment(dictationItem);
                }
            }

            // The item's encryption password is placed on the managed file before the save.
            manageFile.EncriptionPassword = dictationItem.EncryptionPassword;
            // A header save failure is treated as success so the managed file is still saved; any
            // other header error skips the save but still unlocks.
            error = (error == DssHeaderResult.SaveHeaderFailed ? DssHeaderResult.Success : error);
            if (DssHeaderResult.Success == error)
            {
                manageFile.ValidateDictationXML("UpdateManagedFileForStartTranscription");
                Logging.Debug(MethodBase.GetCurrentMethod().DeclaringType.Name
                            , MethodBase.GetCurrentMethod().Name
                            , "dictationItem.TypistID=[{0}] dictationItem.DictationProcess=[{1}] dictationItem.DictationStatus=[{2}]"
                            , dictationItem.TypistID
                            , dictationItem.DictationProcess
                            , dictationItem.DictationStatus
                            );
                /// 過剰コードにより暗号化フォルダの編集文書以外の処理状況が変わった可能性があるのでDictationItemを渡す
                bool isSuccessSave = manageFile.Save(dictationItem);
                // The save result is only logged; it does not change the return value.
                Logging.Info(MethodBase.GetCurrentMethod().DeclaringType.Name
                            , MethodBase.GetCurrentMethod().Name
                            , "manageFile.Save() isSuccessSave=[{0}]"
                            , isSuccessSave
                            );
            }
            // Unlock runs whether or not the save took place.
            manageFile.Unlock();

            DeviceFlush(dictationItem);

            // The return value is always true; failures show up only in the log.
            return true;
        }
    }
}
