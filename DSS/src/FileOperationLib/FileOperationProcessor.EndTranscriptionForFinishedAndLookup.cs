using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DSS;
using DSS.Common;
using DSS.DictationLib;
using DSS.DictationXMLLib;
using DSS.DssFormat;
using DSS.FileOperationLib.Log;
using DSS.FolderLib;
using DSS.CommonGUILib;
using DSS.GUIResourceLib;
using OptionManagement;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;

namespace DSS.FileOperationLib
{
    internal partial class FileOperationProcessor
    {
        #region "メソッド"

        #region for DNS Only
        public ResultCode EndTranscription_ForDNS_ForFinished(
            ref DictationReference targetDictationRef,
            DictationStatus status,
            string dictationPassword,
            out WorkItemProperties adaptationDataItem,
            out CommandSpecification commandSpec,
            DateTime tarnscriptionFinishTime)
        {

            adaptationDataItem = null;
            commandSpec = new CommandSpecification(true, AsyncCommand.Unknown);

            if (status != DictationStatus.Finished)
            {
                Logging.Error(CLASSNAME, "EndTranscription_ForDNS_ForFinished", "Finished専用関数です");
            }

            if (targetDictationRef == null)
            {
                Logging.Error(CLASSNAME, "EndTranscription_ForDNS_ForFinished", ResultCode.Common_TargetItemEmptyError.ToString());
                return ResultCode.Common_TargetItemEmptyError;
            }

            Logging.Info(CLASSNAME, "EndTranscription_ForDNS_ForFinished", "EndTranscription_ForDNSを開始");


            if (!File.Exists(targetDictationRef.FilePath))
            {
                Logging.Error(CLASSNAME, "EndTranscription_ForDNS_ForFinished", ResultCode.Common_FileNotFoundError.ToString());
                System.Windows.Forms.MessageBox.Show(Glossary.GetString(2207), Glossary.GetString(1134), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return ResultCode.Common_FileNotFoundError;
            }

            Logging.Debug(CLASSNAME, "EndTranscription_ForDNS_ForFinished", Logging.Args("targetDictationRef.FilePath", status));

            #region 時間に関する情報
            DateTime endTime;

            endTime = tarnscriptionFinishTime != DateTime.MinValue ? tarnscriptionFinishTime : DateTime.Now;
            #endregion

            /*--- 音声ドキュメントの処理フォルダをコントローラ管理にする ---*/
            #region 音声データの入っているフォルダをコントローラ管理に変更
            FolderReference targetFolder;
            CreateFolderReference(out targetFolder, targetDictationRef.FolderPath);

            // 音声ドキュメントを処理中に見せる(ここで見せておかないと音声ドキュメントのファイルに原紙ファイルのヘッダを書き込むときにロックがかかってしまう)
            // ここはコントローラーの状態を反映させるだけなので、コントローラ側の状態は無視する...
            #region 音声ドキュメントを処理中に見せる
            CommandSpecification associateSpec;
            AssociateDocument_ForDNS(targetDictationRef.VRWorkDoc, targetFolder, targetDictationRef, out associateSpec);
            #endregion

            #endregion
            /*--- ここまで ---*/

            #region 現在ファイル
            GetLatestDictation(ref targetDictationRef);
            #endregion

            //フォルダの情報更新
            #region 音声ドキュメントを処理中に見せる
            Logging.Info(CLASSNAME, "EndTranscription_ForDNS_ForFinished",
                        "音声ファイルを、現在のフォルダで情報を更新");

            lock (PCFolderRootSync)
            {
                DssHeaderResult hret = DssHeaderResult.Success;
                Folder sfolder = null;
                string getpath = "";
                WorkItemProperties titem = null;

                sfolder = GetFolder(targetDictationRef.FolderPath);
                if (sfolder == null)
                {
                    Logging.Error(CLASSNAME, "EndTranscription_ForDNS_ForFinished", "Get source folder:" + Logging.Str("targetDictationRef.IDString"));
                    return ResultCode.Common_TargetItemError;
                }
                lock (sfolder.workItemSync)
                {
                    if (!sfolder.WorkItems.TryGetValue(targetDictationRef.IDString, out titem) ||
                            titem == null)
                    {
                        Logging.Error(CLASSNAME, "EndTranscription_ForDNS_ForFinished", "Get item:" + Logging.Str("targetDictationRef.IDString"));
                        return ResultCode.Common_TargetItemError;
                    }
                    sfolder.SuspendWatch();

                    #region dss_header
#if !DEBUG
                    // Release版はthrowできなくする.
                    DssHeaderControl.EnableThrowException = false;
#endif

                    bool headerres = false;
                    getpath = titem.FilePath;
                    DictationXML dxml = new DictationXML(getpath);
                    dxml.Lock();
                    dxml.LoadFromManageFile();

                    //--- TranscriptionDuration取得
                    TranscriptionDurationCounter.Finish(status);
                    titem.TranscriptionDuration = TranscriptionDurationCounter.Duration;
                    dxml.TranscriptionDuration = TranscriptionDurationCounter.Duration;
                    using (DssHeaderControl hctl = DssHeaderControl.GetHeaderControl(getpath))
                    {
                        DssHeaderInfo pres = new DssHeaderInfo();
                        if ((hctl != null) && hctl.HasHeader)
                        {
                            pres.TypistID = hctl.TypistID;
                            pres.StatusWord = hctl.StatusWord;
                            pres.ProcessWord = hctl.ProcessWord;
                            if (hctl.LastError == DssHeaderResult.Success)
                            {
                                headerres = true;
                            }
                        }

                        // 属性変更時属性が戻ってしまうので属性を一時保存しておく
                        bool readonlyOn = (hctl != null && hctl.AttributeFlag == DssAttributeFlag.ReadOnly) ?
                            true : false;
                        bool existsReadOnly = false;
                        FileAttributes tattr;
                        if (FileOperationUtilities.GetFileFileAttributes(getpath, out tattr))
                        {
                            existsReadOnly = ((tattr & FileAttributes.ReadOnly) == FileAttributes.ReadOnly);
                        }

                        /*- TranscriptionCompletedDateは日付の取れる段階で初期化 -*/
                        titem.TranscriptionCompletedDate = endTime;
                        dxml.TranscriptionCompletedDate = titem.TranscriptionCompletedDate;
                        /*- 管理ファイル再構築フラグを更新 -*/
                        if (dxml.RebuildManagefile == 1)
                        {
                            dxml.RebuildManagefile = 9;
                        }
                        /*- ヘッダにステータスを設定 -*/
                        titem.DictationProcess = DictationProcess.Complete;
                        titem.DictationStatus = status;
                        UpdateDictationProcessStatus(titem, headerres, ref pres, true, dxml);

                        //--- 編集記録追加
                        if (titem.EditHistory == null)
                        {
                            titem.EditHistory = new Queue<EditJobHistory>();
                        }
                        EditJobHistory job = new EditJobHistory();
                        job.Editor = new UserInfo(System.Environment.MachineName, System.Environment.UserName);
                        job.EditDate = endTime;
                        if (status == DictationStatus.Finished)
                        {
                            job.Kind = EditJobHistory.JobKind.FinishTranscript;
                        }
                        else
                        {
                            job.Kind = EditJobHistory.JobKind.BreakTranscript;
                        }
                        job.Category = EditJobHistory.HistoryKind.COUNT;
                        titem.EditHistory.Enqueue(job);
                        dxml.EditHistory = titem.EditHistory;
                        // throw発生時だけ前の値で上書きする
                        // これをつけない場合作成できない音声がReorderListで表示され続けてしまう
                        if (headerres)
                        {
                            if (existsReadOnly == true)
                            {
                                FileOperationUtilities.RemoveReadOnlyAttribute(getpath);
                            }
                            if (readonlyOn == true)
                            {
                                hctl.AttributeFlag = DssAttributeFlag.Normal;
                            }
                            hctl.StatusWord = pres.StatusWord;

                            if (hctl.LastError == DssHeaderResult.Success)
                            {
                                hctl.ProcessWord = pres.ProcessWord;
                                if (hctl.LastError == DssHeaderResult.Success)
                                {
                                    hctl.TypistID = pres.TypistID;
                                }
                            }
                            hret = hctl.LastError;

                            if (readonlyOn == true)
                            {
                                hctl.AttributeFlag = DssAttributeFlag.ReadOnly;
                            }
                            if (existsReadOnly == true)
                            {
                                FileOperationUtilities.AddReadOnlyAttribute(getpath);
                            }
                        }

                        if (hret != DssHeaderResult.Success)
                        {
                            // 処理中ドキュメントの削除前の状態に戻るように指示
                            // 直前の「仕事中」が仕事中により上書きされるので直前の仕事中を保存しておく
                            if (previousDictationInfo != null &&
                                previousDictationInfo.FileName == targetDictationRef.FileName)
                            {
                                // 直前の「仕事中」情報からステータスを引き継ぐ
                                titem.DictationProcess = previousDictationInfo.Process;
                                titem.DictationStatus = previousDictationInfo.Status;
                                UpdateDictationProcessStatus(titem, headerres, ref pres, true, dxml);

                                // ワードトランスクライバの動作状態を引き継ぐ
                                titem.TranscriptionStartedDate = previousDictationInfo.TranscriptionStartedDate;
                                dxml.TranscriptionStartedDate = titem.TranscriptionStartedDate;
                                titem.Transcriptionist = previousDictationInfo.Transcriptionist;
                                dxml.Transcriptionist = titem.Transcriptionist;

                                // タイピストを引き継がせる
                                titem.TypistID = previousDictationInfo.TypistID;
                                UpdateDictationTypsitID(titem, headerres, ref pres, true, dxml);
                            }
                            else
                            {
                                // 直前の仕事中情報がない場合には処理状態を初期化する
                                titem.DictationProcess = DictationProcess.None;
                                titem.DictationStatus = DictationStatus.Finished;
                                UpdateDictationProcessStatus(titem, headerres, ref pres, true, dxml);

                                // 開始日時を未設定にし、作業者を現在のユーザーにする
                                titem.TranscriptionStartedDate = DateTime.MinValue;
                                dxml.TranscriptionStartedDate = titem.TranscriptionStartedDate;
                                titem.Transcriptionist = new UserInfo(System.Environment.MachineName, System.Environment.UserName);
                                dxml.Transcriptionist = titem.Transcriptionist;

                                // タイピストを消しておく
                                titem.TypistID = string.Empty;
                                UpdateDictationTypsitID(titem, headerres, ref pres, true, dxml);
                            }

                            // 終了処理がコケたときは履歴を上書き現在のフォルダから作りなおしができるようにする
                            // 仕事中になる操作があった場合は編集履歴にも記録する
                            if (titem.EditHistory == null)
                            {
                                titem.EditHistory = new Queue<EditJobHistory>();
                            }
                            EditJobHistory failedEndJob = new EditJobHistory();
                            failedEndJob.Editor = new UserInfo(System.Environment.MachineName, System.Environment.UserName);
                            failedEndJob.EditDate = endTime;
                            failedEndJob.Kind = EditJobHistory.JobKind.BreakTranscript;
                            failedEndJob.Category = EditJobHistory.HistoryKind.COUNT;
                            titem.EditHistory.Enqueue(failedEndJob);
                            dxml.EditHistory = titem.EditHistory;

                            // throw発生時だけ前の値で上書きする
                            // これをつけない場合作成できない音声がReorderListで表示され続けてしまう
                            if (headerres)
                            {
                                if (existsReadOnly == true)
                                {
                                    FileOperationUtilities.RemoveReadOnlyAttribute(getpath);
                                }
                                if (readonlyOn == true)
                                {
                                    hctl.AttributeFlag = DssAttributeFlag.Normal;
                                }
                                hctl.StatusWord = pres.StatusWord;

                                if (hctl.LastError == DssHeaderResult.Success)
                                {
                                    hctl.ProcessWord = pres.ProcessWord;
                                    if (hctl.LastError == DssHeaderResult.Success)
                                    {
                                        hctl.TypistID = pres.TypistID;
                                    }
                                }
                                hret = hctl.LastError;

                                if (readonlyOn == true)
                                {
                                    hctl.AttributeFlag = DssAttributeFlag.ReadOnly;
                                }
                                if (existsReadOnly == true)
                                {
                                    FileOperationUtilities.AddReadOnlyAttribute(getpath);
                                }
                                // 先送りファイルから戻ってきたときには、インストラクションコメントのファイル名をコピーしておく
                                // 作成完了ボタンを押した後にも使うため
                                SyncHeaderToInstructionComment(titem);
                            }
                        }
                        dxml.ValidateDictationXML("EndTranscription -2");
                        dxml.Save(titem);
                        dxml.Unlock();
                        DeviceFlush(titem);
                    }
                    #endregion
                    sfolder.ChangeItem(titem, Folder.EventType.Innner);

                    sfolder.ResumeWatch();
                }
                if (hret != DssHeaderResult.Success)
                {
                    var strMessage = string.Format("ヘッダの書き換えに失敗しました. Ret:{0}", hret.ToString());
                    Logging.Error(CLASSNAME, "EndTranscription_ForDNS_ForFinished", strMessage);
                }
            }
            #endregion

            #region 現在ファイル
            GetLatestDictation(ref targetDictationRef);
            #endregion

            #region ドキュメントを見せる
            Logging.Info(CLASSNAME, "EndTranscription_ForDNS_ForFinished",
                       "MyDocumentに置いた状態で、ドキュメントの情報を更新");

            Folder mdfolder = GetFolderFromPath(Path.GetDirectoryName(targetDictationRef.LinkFilePath));
            if (mdfolder != null)
            {
                mdfolder.SuspendWatch();

                lock (mdfolder.workItemSync)
                {
                    WorkItemProperties titem = null;
                    if (!mdfolder.WorkItems.TryGetValue(targetDictationRef.LinkFilePath, out titem) ||
                            titem == null)
                    {
                        Logging.Error(CLASSNAME, "EndTranscription_ForDNS_ForFinished", "Get item:" + Logging.Str("targetDictationRef.LinkFilePath"));
                    }
                    else
                    {
                        UpdateDocumentFromDictation(titem, targetDictationRef);
                        mdfolder.ChangeItem(titem, Folder.EventType.Innner);
                    }
                }

                mdfolder.ResumeWatch();

                SyncNotify notify = new SyncNotify();
                notify.ChangedItemNotice();
            }
            #endregion

            #region 現在ファイル
            GetLatestDictation(ref targetDictationRef);
            #endregion

            #region 適応データ作成
            bool m_transcriptType = false; // これからは作成しない / 旧環境からの切り替えの場合は作成しない
            Logging.Info(CLASSNAME, "EndTranscription_ForDNS_ForFinished", string.Format("Adaptationデータ作成条件 : {0}", m_transcriptType));
            if (m_transcriptType == true)
            {
                bool bRetry = false;
                do
                {
                    bRetry = false;

                    Folder transcriptsFolder = GetFolderFromType(FolderType.Adaptation);

                    adaptationDataItem = null;
                    if (CopyDictationSetAsAdaptationData(transcriptsFolder, targetDictationRef, out adaptationDataItem) !=
                        ResultCode.Success)
                    {
                        adaptationDataItem = null;
                        bRetry = (MessageBox.Show(Glossary.GetStringTrimAccesskey(2418),
                                                        Glossary.GetStringTrimAccesskey(1028),
                                                        MessageBoxButtons.RetryCancel,
                                                        MessageBoxIcon.Error,
                                                        MessageBoxDefaultButton.Button1) == DialogResult.Retry);
                    }
                } while (bRetry);

            }
            #endregion

            #region 現在ファイル
            GetLatestDictation(ref targetDictationRef);
            #endregion

            #region ファイル移動(finished)
            lock (PCFolderRootSync)
            {
                ResultCode endRet = ResultCode.Success;
                Folder sfolder = null;
                WorkItemProperties titem = null;

                sfolder = GetFolder(targetDictationRef.FolderPath);
                if (sfolder == null)
                {
                    Logging.Error(CLASSNAME, "EndTranscription_ForDNS_ForFinished", "Get source folder:" + Logging.Str("targetDictationRef.IDString"));
                    return ResultCode.Common_TargetItemError;
                }
                lock (sfolder.workItemSync)
                {
                    if (!sfolder.WorkItems.TryGetValue(targetDictationRef.IDString, out titem) ||
                            titem == null)
                    {
                        Logging.Error(CLASSNAME, "EndTranscription_ForDNS_ForFinished", "Get item:" + Logging.Str("targetDictationRef.IDString"));
                        return ResultCode.Common_TargetItemError;
                    }

                    sfolder.SuspendWatch();

                    if (sfolder.MyFolderType != FolderType.Finished)
                    {
                        if (titem.DictationStatus == DictationStatus.Finished)
                        {
                            WorkItemProperties newTItem = null;

                            //--- 移動処理

                            ResultCode finishRet = MoveDictationOnFinishedForDNS(sfolder.TargetPath, titem, out newTItem, true);
                            if (finishRet == ResultCode.Success)
                            {
                                Logging.Info(CLASSNAME, "EndTranscription_ForDNS_ForFinished", "Finishedフォルダへ移動しました.");
                                if (newTItem != null)
                                {
                                    ChangedFile cf = new ChangedFile(titem.FilePath, newTItem);
                                    List<ChangedFile> list = new List<ChangedFile>();
                                    list.Add(cf);
                                    FileOperation.Instance.NotifyChangeCompleted(list, ChangeCompletedEventArgs.CommandType.AutoCorrection);
                                    titem = newTItem;
                                }
								endRet = finishRet;
                            }
                            else if (finishRet == ResultCode.Common_CantMove_BecauseOfControl)
                            {
                                Logging.Warn(CLASSNAME, "EndTranscription_ForDNS_ForFinished", "「Ownershipによる移動制限」または「AutoCollectionがOff」のため移動しませんでした.");
                                if (sfolder != null && titem != null)
                                {
                                    sfolder.ChangeItem(titem, Folder.EventType.Innner);
                                }
                                // 移動しなかったのだけが理由のとき、正常とする
                                endRet = ResultCode.Success;
                            }
                            else
                            {
                                Logging.Error(CLASSNAME, "EndTranscription_ForDNS_ForFinished", string.Format("Finishedフォルダへ移動できませんでした.　Err:{0}", finishRet.ToString()));
                                if (sfolder != null && titem != null)
                                {
                                    sfolder.ChangeItem(titem, Folder.EventType.Innner);
                                }
                                endRet = finishRet;
                            }

                            SyncNotify notify = new SyncNotify();
                            notify.ChangedItemNotice();
                        }
                        else
                        {
                            Logging.Warn(CLASSNAME, "EndTranscription_ForDNS_ForFinished", "Finishedステータスに変更できていません");
                        }
                    }
                    targetDictationRef = new DictationReference(titem);
                    sfolder.ResumeWatch();
                }
                if (endRet != ResultCode.Success)
                {
                    return endRet;
                }
            }
            #endregion

            #region 現在ファイル
            WorkItemProperties tempItem = null;
            lock (PCFolderRootSync)
            {
                Folder sfolder = GetFolder(targetDictationRef.FolderPath);
                lock (sfolder.workItemSync)
                {
                    tempItem = GetWorkItemPropertiesFromCache(sfolder, targetDictationRef.FilePath);
                }
                if (tempItem == null)
                {
                    Logging.Error(CLASSNAME, "EndTranscription_ForDNS_ForFinished", "tempItemがnullです.");
                    return ResultCode.Common_TargetItemError;
                }
            }
            #endregion

            return ResultCode.Success;
        }
        #endregion

        #region for Others(not DSS Only)
        /// <summary> 
        /// 音声・原紙の情報から格音声情報(DictationReference)を作成します。
        /// </summary> 
        /// <param name="filePath">音声ファイルのパス</param>
        /// <param name="dictationReference">作成した音声情報</param>
        /// <returns>ResultCode.Success:成功 
        ///          それ以外:失敗
        /// </returns>
        internal ResultCode GetDictationReferenceFromPath(string filePath, out DictationReference dictationReference)
        {
            dictationReference = null;

            WorkItemProperties workItemProperties = null;

            if (filePath == null)
            {
                Logging.Error(
                    CLASSNAME, "GetDictationFromPath",
                    ResultCode.E_INVALIDARG.ToString());
                return ResultCode.Common_TargetItemEmptyError;
            }
            if (filePath == "" || !File.Exists(filePath))
            {
                Logging.Error(
                    CLASSNAME, "GetDictationFromPath",
                    ResultCode.E_INVALIDARG.ToString());
                return ResultCode.E_INVALIDARG;
            }

            Logging.Debug(CLASSNAME, "GetDictationFromPath", Logging.Args(filePath));
            FileInfo fileInfo = null;
            try
            {
                fileInfo = new FileInfo(filePath);
            }
            catch (Exception ex)
            {
                Logging.Error(CLASSNAME, "GetDictationFromPath", "new FileInfo()", ex);
                return ResultCode.Common_TargetItemError;
            }

            MakeNewDictationPropertyFromManageInfo(fileInfo, out workItemProperties);
            if (workItemProperties == null)
            {
                MakeNewDictationProperty(
                    fileInfo,
                    out workItemProperties,
                    false, //outputManageFile
                    false,
                    DSSLicenseIDCheck.MinozaOnly);
            }

            if (workItemProperties == null)
            {
                Logging.Error(
                    CLASSNAME, "GetDictationFromPath",
                    ResultCode.Common_TargetItemError.ToString());
                return ResultCode.Common_TargetItemError;
            }

            // 音声情報を作成する
            dictationReference = new DictationReference(workItemProperties);
            return ResultCode.Success;
        }

        /// <summary> 
        /// 音声・原紙の情報から格音声情報(DictationReference)を作成します。
        /// </summary> 
        /// <param name="filePath">音声ファイルのパス</param>
        /// <param name="dictationReference">作成した音声情報</param>
        /// <returns>ResultCode.Success:成功 
        ///          それ以外:失敗
        /// </returns>
        internal static ResultCode GetDictationFromPath(string filePath, 
                                                out DictationReference dictationReference,
                                                DSSLicenseIDCheck licenseIDCheck,
                                                bool outputManageFile = true)
        {
            dictationReference = null;

            WorkItemProperties workItemProperties = null;

            if (filePath == null)
            {
                Logging.Error(
                    CLASSNAME, "GetDictationFromPath",
                    ResultCode.E_INVALIDARG.ToString());
                return ResultCode.Common_TargetItemEmptyError;
            }
            if (filePath == "" || !File.Exists(filePath))
            {
                Logging.Error(
                    CLASSNAME, "GetDictationFromPath",
                    ResultCode.E_INVALIDARG.ToString());
                return ResultCode.E_INVALIDARG;
            }

            Logging.Debug(CLASSNAME, "GetDictationFromPath", Logging.Args(filePath));
            FileInfo fileInfo = null;
            try
            {
                fileInfo = new FileInfo(filePath);
            }
            catch (Exception ex)
            {
                Logging.Error(CLASSNAME, "GetDictationFromPath", "new FileInfo()", ex);
                return ResultCode.Common_TargetItemError;
            }

            MakeNewDictationPropertyFromManageInfo(fileInfo, out workItemProperties);
            if (workItemProperties == null)
            {
                MakeNewDictationProperty(
                    fileInfo,
                    out workItemProperties,
                    outputManageFile, //outputManageFile
                    false,
                    licenseIDCheck);
            }

            if (workItemProperties == null)
            {
                Logging.Error(
                    CLASSNAME, "GetDictationFromPath",
                    ResultCode.Common_TargetItemError.ToString());
                return ResultCode.Common_TargetItemError;
            }

            // 音声情報を作成する
            dictationReference = new DictationReference(workItemProperties);
            return ResultCode.Success;
        }

        /// <summary> 
        /// 音声・原紙の情報から格音声情報(DictationReference)を作成します。
        /// </summary> 
        /// <param name="filePath">音声ファイルのパス</param>
        /// <param name="dictationReference">作成した音声情報</param>
        /// <param name="isUpdateBackupDate">音声ファイル情報をファイルの日付情報でアップグレードすべきかどうかの可否(不可の場合はファイルに記録された日付情報になる)</param>
        /// <returns>ResultCode.Success:成功 
        ///          それ以外:失敗
        /// </returns>
        internal static ResultCode GetDictationFromPath(string filePath, 
                                                out DictationReference dictationReference,
                                                DSSLicenseIDCheck licenseIDCheck,
                                                string password,
                                                bool isUpdateBackupDate)
        {
            dictationReference = null;

            WorkItemProperties workItemProperties = null;

            if (filePath == null)
            {
                Logging.Error(
                    CLASSNAME, "GetDictationFromPath",
                    ResultCode.E_INVALIDARG.ToString());
                return ResultCode.Common_TargetItemEmptyError;
            }
            if (filePath == "" || !File.Exists(filePath))
            {
                Logging.Error(
                    CLASSNAME, "GetDictationFromPath",
                    ResultCode.E_INVALIDARG.ToString());
                return ResultCode.E_INVALIDARG;
            }

            Logging.Debug(CLASSNAME, "GetDictationFromPath", Logging.Args(filePath));
            FileInfo fileInfo = null;
            try
            {
                fileInfo = new FileInfo(filePath);
            }
            catch (Exception ex)
            {
                Logging.Error(CLASSNAME, "GetDictationFromPath", "new FileInfo()", ex);
                return ResultCode.Common_TargetItemError;
            }

            MakeNewDictationPropertyFromManageInfo(fileInfo, out workItemProperties);
            if (workItemProperties == null)
            {
                MakeNewDictationProperty(fileInfo,
                                out workItemProperties,
                                true, false,
                                licenseIDCheck,
                                /*dictationEncription*/password, isUpdateBackupDate);
            }

            if (workItemProperties == null)
            {
                Logging.Error(
                    CLASSNAME, "GetDictationFromPath",
                    ResultCode.Common_TargetItemError.ToString());
                return ResultCode.Common_TargetItemError;
            }

            // 音声情報を作成する
            dictationReference = new DictationReference(workItemProperties);
            return ResultCode.Success;
        }

        //--- インストラクションコメントファイルを関連付け
        internal ResultCode AssociateInstructionComment(DictationReference dictation)
        {
            if (dictation == null)
            {
                Logging.Error(
                    CLASSNAME, "AssociateInstructionComment",
                    ResultCode.Common_TargetItemEmptyError.ToString());
                return ResultCode.Common_TargetItemEmptyError;
            }

            string instructionCommentName = FileOperationUtilities.GetInstructionCommentFileName(dictation.FilePath);

            string instructionCommentPath = instructionCommentName;
            if (!File.Exists(instructionCommentPath))
            {
                Logging.Error(
                        CLASSNAME, "AssociateInstructionComment",
                        ResultCode.Common_InstructionCommentNotFoundError.ToString());
                return ResultCode.Common_InstructionCommentNotFoundError;
            }
            Logging.Debug(
                CLASSNAME, "AssociateInstructionComment",
                Logging.Args(dictation.FilePath));

            WorkItemProperties item = null;
            Folder sfolder = null;

            // フォルダが見つからない場合はエラーリターン
            lock (PCFolderRootSync)
            {
                sfolder = GetFolderFromPath(dictation.FolderPath);
                if (sfolder == null)
                {
                    Logging.Error(CLASSNAME, "AssociateInstructionComment", "Get folder:" + Logging.Str("dictation.FolderPath"));
                    return ResultCode.E_FAIL;
                }
            }

            // 音声ドキュメントが見つからない場合はエラーリターン
            item = GetWorkItemPropertiesFromCache(sfolder, dictation.IDString);
            if (item == null)
            {
                Logging.Error(CLASSNAME, "AssociateInstructionComment", "Get item:" + Logging.Str("dictation.IDString"));
                return ResultCode.E_FAIL;
            }

            lock (sfolder.workItemSync)
            {
                item.InstructionCommentName = Path.GetFileName(instructionCommentName);

                DictationXML dxml = new DictationXML(dictation.IDString);
                dxml.Lock();
                if (dxml.LoadFromManageFile())
                {
                    dxml.InstructionCommentName = item.InstructionCommentName;
                    dxml.ValidateDictationXML("AssociateInstructionComment");
                    dxml.Save(item);
                }
                dxml.Unlock();
                sfolder.ChangeItem(item, Folder.EventType.Innner);
            }

            return ResultCode.Success;
        }
        #endregion

        #endregion
    }
}
