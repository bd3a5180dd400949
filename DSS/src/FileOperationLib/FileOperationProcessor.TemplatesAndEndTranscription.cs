/*
 * Prepares the document a transcriptionist works in and writes back the job state when
 * transcription stops or ends. Template and linked-file paths go through these steps: a template
 * is turned into a new document in the My Documents managed folder and tied to the dictation. A
 * linked document sitting in an outbox, e-mail, FTP or sent-items folder is moved into My
 * Documents, and a file can instead become the dictation's speech-recognition work document. Each
 * change follows the same order: suspend folder watching, change files and work items, save the
 * dictation's XML management file between Lock and Unlock, then resume watching. The notifyChanged
 * flags tell the caller what changed: bit 2 marks a folder-structure change and bit 4 a job
 * change. EndTranscription does its work under PCFolderRootSync and sets the process, status, edit
 * history, duration and DSS header together before saving.
 */
using System;
using System.IO;
using DSS.DssFormat;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Threading;
using DSS.DictationLib;
using DSS.FolderLib;
using DSS.CommonGUILib;
using OptionManagement;
using DSS.UtilityLib;
using DSS.GUIResourceLib;
using DSS.DictationXMLLib;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// FileOperationプロセッサ
    /// </summary>
    partial class FileOperationProcessor
    {
        /// <summary>
        /// Gives back a boot target path and its BootType for a dictation. The out values start as
        /// null and BootType.None. When CheckTemplateApprication rejects the target, they are reset
        /// to an empty string and None, and the result is FAILED.
        /// </summary>
        private ResultCode SelectTemplateApprication(
            WorkItemProperties  dictationItem, 
            out string          targetFilePath, 
            out BootType        bootType)
        {
            ResultCode ret  = ResultCode.FAILED;
            bootType = BootType.None;

            targetFilePath    = null;

            if (ret == ResultCode.SUCCESS)
            {
                // A template that fails the check gets a warning dialog. Any other boot type is
                // rejected without a message. Both cases clear the target in the same way.
                if (!CheckTemplateApprication(targetFilePath, bootType))
                {
                    //返却されたテンプレートが存在していない場合
                    if (bootType == BootType.Template)
                    {
                        //業務エラー
                        MessageBox.Show(Glossary.GetString(2201),
                            Glossary.GetString(1005),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Warning);
                        targetFilePath  = string.Empty;
                        bootType          = BootType.None;
                        ret                 = ResultCode.FAILED;
                    }
                    else
                    {
                        //起動できないアプリケーションがセットされている場合
                        targetFilePath  = string.Empty;
                        bootType          = BootType.None;     
                        ret                 = ResultCode.FAILED;
                    }
                }
            }
            
            return ret;
        }

        /// <summary>
        /// Gives true when the file exists. For BootType.Template the file must also pass
        /// FilePreCheckCopy, so an existing template that cannot be opened read-only still fails.
        /// Existing applications and linked files are not lock-checked. A missing file always gives
        /// false, and a log line is written for LinkedFile, Template and Application only, so None
        /// fails silently. A null path counts as missing, because File.Exists returns false for
        /// null.
        /// </summary>
        private bool CheckTemplateApprication(string file, BootType bootType)
        {
            bool ret = true;

            //起動対象ファイルの存在の確認
            if (File.Exists(file))
            {
              if (bootType == BootType.Template)
              {
                  FileInfo fi = null;

                  //ファイル情報を取得して, 読み取り専用でロック取得ができなければNG
                  if (FileOperationUtilities.FilePreCheckCopy(file, out fi) != ResultCode.SUCCESS)
                      ret = false;
              }
            }
            else
            {
                switch (bootType)
                {
                    case BootType.LinkedFile:
                        Log.Logging.Error(CLASSNAME, "CheckTemplateApprication", Log.Logging.Str("Not Exists(LinkedFile)"));
                        break;

                    case BootType.Template:
                        Log.Logging.Error(CLASSNAME, "CheckTemplateApprication", Log.Logging.Str("Not Exists(Template)"));
                        break;
                    
                    case BootType.Application:
                        Log.Logging.Error(CLASSNAME, "CheckTemplateApprication", Log.Logging.Str("Not Exists(Application)"));
                        break;
                }

                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// ジョブに紐づく文書ファイルのパスを返す
        /// </summary>
        /// <param name="dictation">対象ジョブ</param>
        /// <param name="filepath">文書ファイルのパス</param>
        /// <returns>文書ファイルが紐づいていない場合はResultCode.SUCCESS以外</returns>
        private ResultCode GetLinkedFilePath(WorkItemProperties dictation, out string filepath)
        {
            // The out value is empty whenever the result is FAILED, so callers can test either
            // one.
            filepath = string.Empty;

            //音声認識用の作業文書を優先する
            if (!string.IsNullOrWhiteSpace(dictation.VRWorkDoc))
            {
                filepath = dictation.VRWorkDoc;
                return ResultCode.SUCCESS;
            }

            if (!string.IsNullOrEmpty(dictation.LinkFilePath))
            {
                filepath = dictation.LinkFilePath;
                return ResultCode.SUCCESS;
            }

            return ResultCode.FAILED;
        }

        /// <summary>
        /// 転写用テンプレートのパスを返す
        /// </summary>
        /// <param name="dictation">対象ジョブ</param>
        /// <param name="filepath">テンプレートのパス</param>
        /// <returns></returns>
        private ResultCode GetTranscriptionTemplate(WorkItemProperties dictation, out string filepath)
        {
            filepath = string.Empty;
            return ResultCode.SUCCESS;
        }

        /// <summary>
        /// 転写用アプリケーションのパスを返す
        /// </summary>
        /// <param name="dictation">対象ジョブ</param>
        /// <param name="filepath">アプリケーションのパス</param>
        /// <returns>アプリケーションを起動しない設定の場合はResultCode.SUCCESS以外</returns>
        private ResultCode GetTranscriptionApplication(WorkItemProperties dictation, out string filepath)
        {
            filepath = string.Empty;
            CfgWfTransctiption transcription = null;

            if (transcription == null)
            {
                return ResultCode.FAILED;
            }

            //ワープロを起動しない設定
            if (transcription.uiOpenWordProcessor == 0u)
            {
                return ResultCode.FAILED;
            }

            if (transcription.uiOpenWordProcessorValue == 1u)
            {
                filepath = transcription.strOpenWordProcessorWordProcessor;
            }

            return ResultCode.SUCCESS;
        }


        /// <summary>
        /// テンプレートからマイドキュメントに文書ファイルを作成し, ジョブに紐づける
        /// </summary>
        /// <param name="filepath">テンプレートのパス(作成した文書ファイルのパスを返す)</param>
        /// <param name="startedDate"></param>
        private ResultCode ReadyToTemplate(ref string filepath, WorkItemProperties dictationItem, Folder dictationsFolderManaged, DateTime startedDate, string transcriptionist, ref uint notifyChanged)
        {
            //複写元のテンプレートファイルパス
            string filepath_src = filepath;
            //設定先のファイルパス
            string filepath_dst;
            //マイドキュメントの管理フォルダ
            Folder myDocumentsFolderManged;

            // The new document always goes under the managed My Documents folder. Without it,
            // nothing is created and filepath is left as the template path.
            myDocumentsFolderManged = GetFolderFromType(FolderType.MyDocument);
            if (myDocumentsFolderManged == null)
            {
                Log.Logging.Error(CLASSNAME, "ReadyToTemplate", "Get folder:" + FolderType.MyDocument.ToString());
                return ResultCode.FAILED;
            }

            var fullpath = myDocumentsFolderManged.TargetPath;
            // GetFolder looks up the managed folder object for the path. A null result means no
            // folder object is registered for it yet, and the directory itself may also be absent.
            Folder targetFolder = GetFolder(fullpath);
            if (targetFolder == null)
            {
                //マイドキュメントフォルダが無かった場合は, フォルダを強制的に生成
                try
                {
                    // CreateDirectory does nothing when the directory already exists, so this step
                    // also covers a folder that exists on disk but is not yet managed.
                    Directory.CreateDirectory(fullpath);
                }
                catch (Exception ex)
                {
                    Log.Logging.Error(CLASSNAME, "ReadyToTemplate", "Directory.CreateDirectory()", ex);
                    return ResultCode.FAILED;
                }

                // The new folder object is registered as a SubFolder of My Documents and takes its
                // parent's extension list.
                if (!MakePCFolderObject(
                  fullpath,
                  FoldersTargetFile.Document,
                  FolderType.SubFolder,
                  myDocumentsFolderManged,
                  myDocumentsFolderManged.Extentions,
                  true,
                  out targetFolder))
                {
                    Log.Logging.Error(CLASSNAME, "ReadyToTemplate", "MakePCFolderObject");
                    return ResultCode.FAILED;
                }

                // After registering the new folder, bit 2 is set. Further down, that bit stops the
                // new work item from being added directly to this folder.
                SetManagedFolder(targetFolder);
                //フォルダ構成の変更を通知
                notifyChanged |= 2u;
            }

            //マイドキュメントに同名ファイルが存在していた場合は, 連番を設ける
            filepath_dst = Path2.Combine(targetFolder.TargetPath, dictationItem.FileName);
            filepath_dst = Path.ChangeExtension(filepath_dst, Path.GetExtension(filepath));
            filepath_dst = FileOperationUtilities.ExchangeDocumentsExt(filepath_dst);

            // A name that is already taken is replaced by a sequential name from
            // FilenameGenerater, so an existing document is never overwritten.
            if (File.Exists(filepath_dst))
            {
                FilenameGenerater.GetSequentialName(out filepath_dst, filepath_dst);
            }

            // filepath is a ref parameter and now holds the destination path. The caller sees this
            // new path even if a later step fails.
            filepath = filepath_dst;

            ResultCode ret = ResultCode.SUCCESS;
            WorkItemProperties added = null;

            // Watching stays suspended while the file is created and registered. Both the success
            // and failure paths reach ResumeWatch after the using block.
            targetFolder.SuspendWatch();

            // The access authority for the destination path is held only for the span of this
            // block.
            using (FileAccessAuthority.GetAuthority(filepath))
            {
                // The test only matches entries in word2007Extensions stored in the same uppercase
                // form that Path.GetExtension returns, including the leading dot.
                string ext = Path.GetExtension(filepath).ToUpper();
                bool foundWord2007 = false;

                foreach (string ws in word2007Extensions)
                {
                    if (ws == ext)
                    {
                        foundWord2007 = true;
                        break;
                    }
                }

                // Word-2007 formats try three ways in turn: building the document with
                // WordCommand, then CreateNewWordFile, then a plain copy of the template. Each
                // exception is logged and only moves on to the next way.
                if (foundWord2007)
                {
                    bool created = false;

                    try
                    {
                        created = WordController.WordCommand.CreateNewXmlDocWordFile(filepath_src, filepath);
                    }
                    catch (Exception ex)
                    {
                        Log.Logging.Error(CLASSNAME, "ReadyToTemplate", "WordCommand.CreateNewXmlDocWordFile", ex);
                    }

                    if (!created)
                    {
                        //念のため既存の方法を使います
                        try
                        {
                            created = CreateNewWordFile(filepath_src, filepath);
                        }
                        catch (Exception ex)
                        {
                            Log.Logging.Error(CLASSNAME, "ReadyToTemplate", "FileOperationProcessor.CreateNewWordFile", ex);
                        }

                        if (!created)
                        {
                            //それでもダメならテンプレートファイルをコピーする
                            FileOperationUtilities.CopyFile(new FileInfo(filepath_src), filepath);
                        }
                    }
                }
                else
                {
                    // Every other format is a byte copy of the template under the new name.
                    FileOperationUtilities.CopyFile(new FileInfo(filepath_src), filepath);
                }

                // WorkItems登録
                MakeNewDocumentPropertyFromDictation(new FileInfo(filepath), dictationItem, transcriptionist, startedDate, out added, true);
                if (added == null)
                {
                    Log.Logging.Error(CLASSNAME, "ReadyToTemplate", "MakeNewDocumentPropertyFromDictation");
                    ret = ResultCode.FAILED;
                }
                else
                {
                    // The item is added to the folder only when bit 2 is clear. Bit 2 is set here
                    // when this call created the folder, and the caller may also have set it
                    // beforehand.
                    if ((notifyChanged & 2u) == 0)
                    {
                        targetFolder.AddItem(added, Folder.EventType.Innner);
                    }
                    // The short pause comes after registering and before watching resumes.
                    Thread.Sleep(50);
                }
            }

            //ファイル監視を再開
            targetFolder.ResumeWatch();

            // On failure the dictation is not linked and the notify bits are not set. Any created
            // file stays in place, and filepath already points to it.
            if (ret != ResultCode.SUCCESS)
            {
                return ret;
            }

            // The dictation is linked only after the document is registered.
            dictationItem.LinkFilePath = filepath_dst;

            //dictationフォルダのextensions.tbl判定をスルー出来るように以下を追加
            DictationXML dictationXML = new DictationXML(dictationItem.FilePath);
            dictationXML.Lock();
            if (dictationXML.LoadFromManageFile())
            {
                dictationXML.LinkFilePath = dictationItem.LinkFilePath;
                dictationXML.ValidateDictationXML("ReadyToTemplate");
                dictationXML.Save(dictationItem);
            }
            dictationXML.Unlock();

            //ジョブの変更を通知
            notifyChanged |= 4u;

            Thread.Sleep(50);

            notifyChanged |= 2u;

            return ResultCode.SUCCESS;
        }


        /// <summary>
        /// リンク処理
        /// リンクファイルを音声認識用の作業文書として移動する
        /// </summary>
        /// <param name="filepath">リンク対象ファイルのフルパス</param>
        /// <returns></returns>
        public ResultCode LinkDocumentToDictationForDNS(ref string filepath, WorkItemProperties dictationItem, string saveFolder, bool isFinished)
        {
            // The dictation's own folder is looked up so its watcher can be suspended while the
            // job record changes.
            Folder dicFolder = GetFolder(dictationItem.FolderPath);
            //移動元のファイルパス
            string srcFilename = filepath;
            // The work document's path comes from the dictation's file path and keeps the source
            // file's extension. filepath is updated to it for the caller.
            filepath = FileOperationUtilities.GetVRTempDocFileName(dictationItem.FilePath, Path.GetExtension(filepath));

            // The file is moved before watching is suspended. Only the job record update below
            // happens with watching off.
            FileOperationUtilities.MoveFile(new FileInfo(srcFilename), filepath);

            dicFolder.SuspendWatch();

            // LinkFilePath is cleared and VRWorkDoc is set together. After this, GetLinkedFilePath
            // returns the work document.
            dictationItem.LinkFilePath = string.Empty;
            dictationItem.VRWorkDoc    = filepath;
            DictationXML dictationXML  = new DictationXML(dictationItem.FilePath);
            dictationXML.Lock();
            // The XML receives both fields only when the management file loads. The in-memory item
            // is updated either way.
            if (dictationXML.LoadFromManageFile())
            {
                dictationXML.LinkFilePath = dictationItem.LinkFilePath;
                dictationXML.VRWorkDoc = dictationItem.VRWorkDoc;
                dictationXML.ValidateDictationXML("LinkDocumentToDictation");
                dictationXML.Save(dictationItem); 
            }
            dictationXML.Unlock();
            
            // The folder is told the item changed as an internal event, before watching resumes.
            dicFolder.ChangeItem(dictationItem, Folder.EventType.Innner);

            dicFolder.ResumeWatch();

            return ResultCode.SUCCESS;
        }

        /// <summary>
        /// リンクファイルの着信元から、私の文書へ移動する
        /// 移動前にリンクファイルの移動先と既存ファイルと重複するかチェックする
        /// リンクファイルから音声ファイルを検索する
        /// 文書に紐づいていた音声は削除する
        /// リンクファイルと音声ファイルを移動させる
        /// リンクファイルのパス
        /// 音声ファイルのパス
        /// どちらも失敗時はResultCode.FAILED
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        private ResultCode ReadyToLinkedFile(ref string filepath)
        {
            // リンクファイルと音声ファイルを移動させる
            // フォルダを見つける
            var folderpath = Path.GetDirectoryName(filepath);
            // The file's folder must be a managed folder. An unmanaged directory gives FAILED, and
            // filepath stays unchanged.
            Folder currentFolder = GetFolder(folderpath);
            if (currentFolder == null)
            {
                Log.Logging.Error(CLASSNAME, "ReadyToLinkedFile", "Get source folder:" + Log.Logging.Str("openDocFolderPath"));
                return ResultCode.FAILED;
            }

            // An empty result leaves filepath untouched and still gives SUCCESS. Example: a
            // document in an ordinary folder stays where it is and opens from its current path.
            string movedfilepath = MoveLinkDocFileToMyDocument(filepath, currentFolder);
            if (!string.IsNullOrEmpty(movedfilepath))
            {
                filepath = movedfilepath;
            }

            return ResultCode.SUCCESS;
        }

        /// <summary>
        /// DictationViewrへ文章ファイルを渡す処理
        /// </summary>
        /// <param name="linkDocFilePath">貼り付けの処理前に描画されているパス</param>
        /// <param name="documentsFolderManaged">貼り付けの処理前に描画されているフォルダ</param>
        /// <returns>移動した先のパス</returns>
        private string MoveLinkDocFileToMyDocument(string linkDocFilePath, Folder documentsFolderManaged)
        {
            // An empty string is the "not moved" result for every exit before the transfer
            // succeeds.
            string ret = string.Empty;

            // Documents are moved only from the outbox, e-mail, FTP and sent-items folder types.
            // All other folders return empty right away.
            if (documentsFolderManaged.MyFolderType == FolderType.DocumentOutBox ||
                documentsFolderManaged.MyFolderType == FolderType.DocumentEMail ||
                documentsFolderManaged.MyFolderType == FolderType.DocumentFTP ||
                documentsFolderManaged.MyFolderType == FolderType.SentItem)
            {
                //貼り付け先の取得
                Folder myDocumentsFolderManaged = GetFolderFromType(FolderType.MyDocument);
                if (myDocumentsFolderManaged == null)
                {
                    return ret;
                }

                //貼り付け先の情報を作成
                FolderReference destinyFolderReference = null;
                // Builds the destination reference for My Documents. A null reference stops the
                // move before any folder watching is suspended.
                GetPCFolderReference(out destinyFolderReference, myDocumentsFolderManaged, false);
                if (destinyFolderReference == null)
                {
                    return ret;
                }

                //起動したdictation情報を取得
                WorkItemProperties srcWorkItem = GetWorkItemPropertiesFromCache(documentsFolderManaged, linkDocFilePath);
                if (srcWorkItem == null)
                {
                    return ret;
                }
                // Both folders are suspended before the transfer. Every exit after this point
                // resumes both of them.
                documentsFolderManaged.SuspendWatch();
                myDocumentsFolderManaged.SuspendWatch();

                // The transfer has no progress callback and converts audio to DVF. Execute gives
                // back the moved document and, when one exists, the audio item that went with it
                // on the source side.
                FileCopyAutoConvert fileTransfer
                    = new FileCopyAutoConvert(destinyFolderReference, srcWorkItem);
                fileTransfer.UpdateProgress = null;
                fileTransfer.ConvertFormat = OptionManagement.AudioFormat.DVF;
                WorkItemProperties movedDictation;
                WorkItemProperties deleteDictation;

                if (fileTransfer.Execute(false, out movedDictation, out deleteDictation) != ResultCode.SUCCESS)
                {
                    documentsFolderManaged.ResumeWatch();
                    myDocumentsFolderManaged.ResumeWatch();
                    return ret;
                }

                // From here on, the result is the new path, whatever happens next.
                ret = movedDictation.FilePath;

                //移動した文書の状態を更新             
                movedDictation.DictationProcess = DictationProcess.Busy;
                movedDictation.DictationStatus  = DictationStatus.InProgress;
                //dictationフォルダのextensions.tbl判定をスルー出来るように以下を追加
                DictationXML dictationXML = new DictationXML(movedDictation.FilePath, movedDictation.ObjectKind);
                dictationXML.Lock();
                dictationXML.SaveAll(movedDictation);
                dictationXML.Unlock();
     
                //移動元からworkitemの情報を削除し 私の文書にworkitemを追加する
                //移動元
                {
                    // Source work items are changed under that folder's workItemSync. This keeps
                    // folder-watch updates from touching the collection at the same time. Any
                    // attached audio is removed first, then the document itself.
                    lock (documentsFolderManaged.workItemSync)
                    {
                        //文書に紐づいていた音声を削除する
                        if (deleteDictation != null)
                        {
                            documentsFolderManaged.DeleteItem(deleteDictation, Folder.EventType.Innner);
                        }
                        //移動元から文書を削除する
                        documentsFolderManaged.DeleteItem(srcWorkItem, Folder.EventType.Innner);
                    }
                }
                //私の文書
                {
                    // The moved document is added under My Documents' own workItemSync.
                    // UpdateLinkedItemTargetFile then points items linked to the old entry at the
                    // new path.
                    lock (myDocumentsFolderManaged.workItemSync)
                    {
                        myDocumentsFolderManaged.AddItem(movedDictation, Folder.EventType.Innner);
                        bool recalculate;
                        UpdateLinkedItemTargetFile(srcWorkItem, movedDictation.FilePath, out recalculate);
                    }
                }

                documentsFolderManaged.ResumeWatch();
                myDocumentsFolderManaged.ResumeWatch();

                //同期通知
                SyncNotify syn = new SyncNotify();
                // A sync notice is sent only after both folders resume watching.
                syn.ChangedItemNotice();
            }
            return ret;
        }

        /// <summary>
        /// Saves only the Notes of a work item into its XML, under PCFolderRootSync. If the
        /// reference is not a WorkItemProperties, or anything else throws, the error is logged and
        /// nothing is saved.
        /// </summary>
        public void SaveInformation(DictationReference targetDictationRef)
        {
            lock (PCFolderRootSync)
            {
                try
                {
                    WorkItemProperties watchInfo = targetDictationRef as WorkItemProperties;

                    DictationXML dictationXML     = new DictationXML(watchInfo.FilePath);
                    dictationXML.Lock();
                    if (dictationXML.LoadFromManageFile())
                    {
                        dictationXML.Notes        = watchInfo.Notes;
                        dictationXML.ValidateDictationXML("EndTranscription -2");
                        dictationXML.Save(watchInfo);
                    }
                    dictationXML.Unlock();
                }
                catch (Exception ex)
                {
                    Log.Logging.Error(CLASSNAME, "SaveInformation", string.Empty, ex);
                }
            }
        }

        /// <summary>
        /// タイピストが転写経過を保存/完了した場合の同期処理
        /// </summary>
        /// <param name="targetDictationRef"></param>
        /// <param name="status">転写中(未完了) or 完了(転写完了)</param>
        /// <param name="commandSpec">URL発動指定</param>
        /// <returns></returns>
        public ResultCode EndTranscription(DictationReference targetDictationRef, DictationStatus status,
            string dictationPassword, out CommandSpecification commandSpec, int currentPosition)
        {
            // commandSpec is set first, so every early return still gives a value.
            commandSpec = new CommandSpecification(true, AsyncCommand.Unknown);

            if (targetDictationRef == null)
            {
                ResultCode _ret = ResultCode.EMPTY_INPUT;
                Log.Logging.Error(CLASSNAME, "EndTranscription", _ret.ToString());
                return ResultCode.EMPTY_INPUT;
            }

            // Only the transcription module may end a transcription. Any other module gets
            // ILLEGAL_STATUS before any file is touched.
            if (MyModuleType != ModuleType.TranscriptionModule)
            {
                ResultCode _ret = ResultCode.ILLEGAL_STATUS;
                Log.Logging.Error(CLASSNAME, "EndTranscription", _ret.ToString());
                return ResultCode.ILLEGAL_STATUS;
            }

            Log.Logging.Info(CLASSNAME, "EndTranscription", "EndTranscriptionを開始");

            // A missing dictation file shows a dialog and returns NOTEXISTS_TARGET_FILE before any
            // state changes.
            if (!File.Exists(targetDictationRef.FilePath))
            {
                ResultCode _ret = ResultCode.NOTEXISTS_TARGET_FILE;
                Log.Logging.Error(CLASSNAME, "EndTranscription", _ret.ToString());

                MessageBox.Show(Glossary.GetString(2207),
                                Glossary.GetString(1134),
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Exclamation);

                return ResultCode.NOTEXISTS_TARGET_FILE;
            }

            Log.Logging.Debug(CLASSNAME, "EndTranscription", Log.Logging.Args(targetDictationRef.FilePath, status));

            // One timestamp is used for both the completed date and every edit-history entry
            // written in this call.
            DateTime completedDate = DateTime.Now;
            DssHeaderResult headerResult = DssHeaderResult.Success;
            ResultCode ret = ResultCode.SUCCESS;
            {
                string fname = String.Empty;                            // ポップアップ表示用

                WorkItemProperties document = null;
                fname = targetDictationRef.FilePath;
                document = targetDictationRef as WorkItemProperties;

                #region ジョブの状態を更新する
                lock (PCFolderRootSync)
                {
                    //DssFile関連の例外出力をしない
                    DssHeaderControl.EnableThrowException = false;

                    bool hasHeaderResult = false;
                    DictationXML dictationXML = new DictationXML(fname);
                    dictationXML.Lock();
                    dictationXML.LoadFromManageFile();
                    // The duration counter is finished with the new status. Its duration is then
                    // copied to both the work item and the XML, so the two match.
                    TranscriptionDurationCounter.Finish(status);
                    document.TranscriptionDuration = TranscriptionDurationCounter.Duration;
                    dictationXML.TranscriptionDuration = TranscriptionDurationCounter.Duration;

                    // A position of -1 keeps the playback position already stored.
                    if (currentPosition != -1)
                    {
                        dictationXML.PlaybackPosition = currentPosition;
                    }
                    dictationXML.Notes                 = targetDictationRef.Notes;

                    using (var headerctrl = DssHeaderControl.GetHeaderControl(fname, false))
                    {
                        //ヘッダー書き換え用の情報を取得しておく
                        DssHeaderInfo headerInfo = new DssHeaderInfo();
                        // The header's typist, status and process words are read into headerInfo.
                        // hasHeaderResult becomes true only if that read reported Success, and
                        // every header write below depends on it.
                        if (headerctrl != null && headerctrl.HasHeader)
                        {
                            headerInfo.TypistID     = headerctrl.TypistID;
                            headerInfo.StatusWord   = headerctrl.StatusWord;
                            headerInfo.ProcessWord  = headerctrl.ProcessWord;
                            if (headerctrl.LastError == DssHeaderResult.Success)
                            {
                                hasHeaderResult = true;
                            }
                        }

                        //dssのattributeflagがtrueならfalseにセットしなおし
                        bool attrFlag = (headerctrl != null && headerctrl.AttributeFlag == DssAttributeFlag.On);

                        //システムのリードオンリー設定も解除しないと書けない
                        bool syslockFlag = false;
                        FileAttributes attr;
                        // When the attributes cannot be read, syslockFlag stays false and
                        // read-only is left as it is.
                        if (FileOperationUtilities.GetFileFileAttributes(fname, out attr))
                        {
                            syslockFlag = (attr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;
                        }


                        // Complete and Pause take the normal path. Pause also stamps the completed
                        // date and copies the caller's link path into the job.
                        if (status == DictationStatus.Complete || status == DictationStatus.Pause)
                        {
                            if (status == DictationStatus.Pause)
                            {
                                document.TranscriptionCompletedDate = completedDate;
                                dictationXML.TranscriptionCompletedDate = document.TranscriptionCompletedDate;

                                document.LinkFilePath = targetDictationRef.LinkFilePath;
                                dictationXML.LinkFilePath = document.LinkFilePath;
                            }
                            // A RebuildManagefile value of 1 is replaced by 9. Every other value
                            // is kept.
                            if (dictationXML.RebuildManagefile == 1)
                            {
                                dictationXML.RebuildManagefile = 9;
                            }
                            document.DictationProcess  = DictationProcess.Busy;
                            document.DictationStatus   = status;
                            // headerInfo is passed by ref. Its words are the ones written into the
                            // header below.
                            UpdateDictationProcessStatus(document, hasHeaderResult, ref headerInfo, true, dictationXML);

                            if (document.EditHistory == null)
                            {
                                document.EditHistory = new Queue<EditJobHistory>();
                            }

                            EditJobHistory item = new EditJobHistory();
                            item.Editor = new UserInfo(Environment.MachineName, Environment.UserName);
                            item.EditDate = completedDate;
                            // A Pause records a Resume history entry, and a Complete records a
                            // Start entry. Both are filed under the order category.
                            if (status == DictationStatus.Pause)
                            {
                                item.Kind = EditJobHistory.JobKind.Resume;    // 再開
                            }
                            else
                            {
                                item.Kind = EditJobHistory.JobKind.Start;
                            }

                            item.Category = EditJobHistory.HistoryKind.order;

                            document.EditHistory.Enqueue(item);
                            dictationXML.EditHistory = document.EditHistory;

                            // The header is written only if it was read successfully. First
                            // read-only and the attribute flag are cleared. Then StatusWord is
                            // written, ProcessWord only if that succeeded, and TypistID only if
                            // ProcessWord succeeded. The last LastError is kept, and both
                            // protections are restored afterward.
                            if (hasHeaderResult)
                            {
                                if (syslockFlag)
                                {
                                    FileOperationUtilities.RemoveReadOnlyAttribute(fname);
                                }
                                if (attrFlag)
                                {
                                    headerctrl.AttributeFlag = DssAttributeFlag.Off;
                                }
                                headerctrl.StatusWord = headerInfo.StatusWord;
                                if (headerctrl.LastError == DssHeaderResult.Success)
                                {
                                    headerctrl.ProcessWord = headerInfo.ProcessWord;
                                    if (headerctrl.LastError == DssHeaderResult.Success)
                                    {
                                        headerctrl.TypistID = headerInfo.TypistID;
                                    }
                                }
                                headerResult = headerctrl.LastError;
                                if (attrFlag)
                                {
                                    headerctrl.AttributeFlag = DssAttributeFlag.On;
                                }
                                if (syslockFlag)
                                {
                                    FileOperationUtilities.AddReadOnlyAttribute(fname);
                                }
                            }
                         }
                        // && binds tighter than ||, so this block runs for any status other than
                        // Complete or Pause, and also when the header write above failed. Example:
                        // Complete with a failed header write still enters here and rolls the job
                        // back.
                        if (status != DictationStatus.Complete && status != DictationStatus.Pause || headerResult != DssHeaderResult.Success)
                        {
                            //DNSを使用して転写* アダプタ起動で来たときに実施する
                            //アダプタ起動から通常の転写開始に来た時用の対応
                            if (previousDictationInfo != null &&
                                previousDictationInfo.FileName == targetDictationRef.FileName)
                            {
                                document.DictationProcess = previousDictationInfo.Process;
                                document.DictationStatus = previousDictationInfo.Status;
                                UpdateDictationProcessStatus(document, hasHeaderResult, ref headerInfo, true, dictationXML);

                                document.TranscriptionStartedDate = previousDictationInfo.TranscriptionStartedDate;
                                dictationXML.TranscriptionStartedDate = document.TranscriptionStartedDate;

                                document.Transcriptionist = previousDictationInfo.Transcriptionist;
                                dictationXML.Transcriptionist = document.Transcriptionist;

                                document.TypistID = previousDictationInfo.TypistID;
                                UpdateDictationTypsitID(document, hasHeaderResult, ref headerInfo, true, dictationXML);
                            }
                            else
                            {
                                //DNSで録音したときの対応(待機状態にする)
                                document.DictationProcess           = DictationProcess.Idle;
                                document.DictationStatus            = DictationStatus.Pause;
                                UpdateDictationProcessStatus(document, hasHeaderResult, ref headerInfo, true, dictationXML);

                                document.TranscriptionStartedDate   = DateTime.MinValue;
                                dictationXML.TranscriptionStartedDate = document.TranscriptionStartedDate;

                                document.Transcriptionist           = new UserInfo(Environment.MachineName, Environment.UserName);
                                dictationXML.Transcriptionist         = document.Transcriptionist;

                                document.TypistID                   = string.Empty;
                                UpdateDictationTypsitID(document, hasHeaderResult, ref headerInfo, true, dictationXML);
                            }

                            if (document.EditHistory == null)
                            {
                                document.EditHistory = new Queue<EditJobHistory>();
                            }

                            // The rollback always records a Start history entry, whatever the
                            // status was.
                            EditJobHistory item = new EditJobHistory();
                            item.Editor = new UserInfo(Environment.MachineName, Environment.UserName);
                            item.EditDate = completedDate;
                            item.Kind = EditJobHistory.JobKind.Start;
                            item.Category = EditJobHistory.HistoryKind.order;

                            document.EditHistory.Enqueue(item);
                            dictationXML.EditHistory = document.EditHistory;

                            // This header write runs the same way as in the first branch. Its
                            // LastError replaces headerResult, so a later success here allows the
                            // save.
                            if (hasHeaderResult)
                            {
                                if (syslockFlag)
                                {
                                    FileOperationUtilities.RemoveReadOnlyAttribute(fname);
                                }
                                if (attrFlag)
                                {
                                    headerctrl.AttributeFlag = DssAttributeFlag.Off;
                                }
                                headerctrl.StatusWord = headerInfo.StatusWord;
                                if (headerctrl.LastError == DssHeaderResult.Success)
                                {
                                    headerctrl.ProcessWord = headerInfo.ProcessWord;
                                    if (headerctrl.LastError == DssHeaderResult.Success)
                                    {
                                        headerctrl.TypistID = headerInfo.TypistID;
                                    }
                                }
                                headerResult = headerctrl.LastError;
                                if (attrFlag)
                                {
                                    headerctrl.AttributeFlag = DssAttributeFlag.On;
                                }
                                if (syslockFlag)
                                {
                                    FileOperationUtilities.AddReadOnlyAttribute(fname);
                                }
                                //乱暴な対応だがヘッダー整合性改修前は指示者コメントにヘッダー情報を反映していた経緯がある
                                SyncHeaderToInstructionComment(document);
                            }
                        }

                        // ヘッダリターンコードチェック
                        if (headerResult == DssHeaderResult.Success)
                        {
                            dictationXML.ValidateDictationXML("EndTranscription -2");
                            dictationXML.Save(document);
                        }

                        // Unlock and DeviceFlush run whether or not the save happened, while the
                        // header control is still open.
                        dictationXML.Unlock();

                        // Flush device buffer.. due to lost data by forecing shutdown.
                        DeviceFlush(document);
                    }

                    // The pause comes after the header control is disposed and before the result
                    // is checked.
                    Thread.Sleep(50);

                    //リトライはしない
                    if (headerResult != DssHeaderResult.Success)
                    {
                        string description = string.Format("ヘッダの書き換えに失敗しました. Ret:{0}", headerResult.ToString());
                        Log.Logging.Error(CLASSNAME, "EndTranscription", description);
                    }
                    #endregion

                    if (ret != ResultCode.SUCCESS)
                    {
                        string description = string.Format("失敗しました. Ret:{0}", ret.ToString());
                        Log.Logging.Error(CLASSNAME, "EndTranscription", description);
                    }

                    // 終了後の処理
                    if (ret != ResultCode.SUCCESS)
                    {
                        return ret;
                    }
                    #region リンク書き戻しアクセス/フォルダ表示更新イベント生成
                    // The linked document is checked only for Complete or Pause. Any other status
                    // with a link path returns SUCCESS without looking at it.
                    if (!string.IsNullOrEmpty(targetDictationRef.LinkFilePath))
                    {
                        if (status == DictationStatus.Complete || status == DictationStatus.Pause)
                        {
                            WorkItemProperties searchedItem = null;

                            Folder tgtFolder = null;

                            string tgtDirPath = Path.GetDirectoryName(targetDictationRef.LinkFilePath);

                            // The folder comes from the link path's directory. If no managed
                            // folder matches, the result is NO_EXISTS_FOLDER_STRUCT, although the
                            // job state has already been saved.
                            tgtFolder = GetFolderFromPath(tgtDirPath);
                            if (tgtFolder == null)
                            {
                                ret = ResultCode.NO_EXISTS_FOLDER_STRUCT;
                            }
                            else
                            {
                                tgtFolder.SuspendWatch();
                                //ディレクトリ監視間でWorkItems操作の排他を
                                //明確に行うための対応
                                lock (tgtFolder.workItemSync)
                                {
                                    // The link must still be a work item in that folder, looked up
                                    // under workItemSync. A missing or null entry gives
                                    // NO_EXISTS_FOLDER_STRUCT.
                                    if (!tgtFolder.WorkItems.TryGetValue(targetDictationRef.LinkFilePath, out searchedItem)
                                        || searchedItem == null)
                                    {
                                        Log.Logging.Error(CLASSNAME, "EndTranscription", "Get item:" + Log.Logging.Str("targetDictationRef.LinkFilePath"));

                                        ret = ResultCode.NO_EXISTS_FOLDER_STRUCT;
                                    }
                                }
                                Thread.Sleep(50);
                                tgtFolder.ResumeWatch();
                            }

                            // A folder sync notice is sent only when the linked item was found.
                            if (ret == ResultCode.SUCCESS)
                            {
                                //フォルダ同期通知処理
                                SyncNotify syn = new SyncNotify();
                                syn.ChangedItemNotice();
                            }
                        }
                    }
                    else
                    {
                        // A job with no link path is logged as an error, but the result stays
                        // SUCCESS.
                        Log.Logging.Error(CLASSNAME, "EndTranscription", "Get item:" + Log.Logging.Str("targetDictationRef.LinkFilePath"));
                    }
                    #endregion
                }
            }

            return ret;
        }
    }
}
