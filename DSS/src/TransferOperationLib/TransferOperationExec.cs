/*
 * Receives dictation attachments from a mail account and reports progress to the UI. Initialize
 * must run first: it sets the logger, creates the shared static status objects and starts an
 * SRThread timer when automatic receive is enabled. SetNewProperty later restarts or stops that
 * timer when the send/receive settings change. StartTransferOperation launches an STA worker that
 * runs ReceiveProcess under sendReceiveLock; for eMsConfigPanel this goes through GetMail, which
 * picks the default profile, connects, lists mails per folder with RecvMailList and hands them to
 * receiveMail to filter, download, upload and optionally delete. StopTransferOperation only sets
 * ReceiveCancelFlag, which the listing and mail loops poll, and status changes reach the UI thread
 * through UpdateGUIStatus and a Control created in the constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using DSS.DSSLogger;
using DSS.DssFormat;
using DSS.UploadLib;
using OptionManagement;
using SOLLATRA.TransferOperationLib;

namespace DSS.TransferOperationLib
{
    /// <summary>
    /// ファイル転送共通処理クラス
    /// </summary>
    public class TransferOperationExec
    {
        #region privateメンバ

        /// <summary>
        /// OptionManagerからの呼出区分
        /// </summary>
        private ModuleType myModuleType;
        /// <summary>
        /// システム種別
        /// </summary>
        private enumSystemType mySystemType;
        /// <summary>
        /// OptionManagerオブジェクト
        /// </summary>
        private OptionManager optionManagerObject;
        /// <summary>
        /// オプション制御で受信中かどうかのフラグ
        /// </summary>
        private volatile bool receiveFlag;

        /// <summary>
        /// ReceiveProcess holds this lock for the whole receive. A second worker started while one
        /// is running waits here instead of running alongside it, so two receives never share the
        /// static status objects, the temp folder or the receive-list file at the same moment.
        /// Nothing else in this class takes the lock.
        /// </summary>
        private object sendReceiveLock = new object();
        /// <summary>
        /// 受信定時スレッド
        /// </summary>
        private SRThread receiveThread;
        /// <summary>
        /// 受信実行をキャンセルするかどうか
        /// </summary>
        private bool receiveCancelFlag;
        /// <summary>
        /// ログ出力オブジェクト
        /// </summary>
        private IDssLog logObject;
        /// <summary>
        /// Static, so it points at whichever instance last completed Initialize. SetNewProperty
        /// creates and starts the replacement timer thread through this reference rather than
        /// through this, so with two instances the timer always lands on the last one initialized.
        /// </summary>
        internal static TransferOperationExec myInstance;
        /// <summary>
        /// Shared detail status whose StatusId and detail message feed CreateEventUpdatedStatusbar.
        /// It is static, created in Initialize and cleared both when a start is accepted and again
        /// at the top of GetMail, so its contents describe the current or latest run only.
        /// </summary>
        internal static TransferStatus transferOperationStatus;
        /// <summary>
        /// Shared progress counters. RecvMailList sets Total to the number of folders and counts
        /// them off; receiveMail then resets Total to the number of mails and counts those, so the
        /// percentage shown restarts at zero between listing and downloading.
        /// </summary>
        internal static SendReceiveStatus sendReceiveStatusObject;
        /// <summary>
        /// Mode of a start that is in progress, or NoUse. It is read only by the timer busy check
        /// at the top of StartTransferOperation and is set back to NoUse before that method
        /// returns.
        /// </summary>
        internal static TransferMode selectedMode;
        private const bool NonVPN = false;
        // ステータス SEND_FILE_STATUS

        /// <summary>
        /// B （EJ）消去中を表す。
        /// </summary>
        private const string STAT_BUSY = "B";

        /// <summary>
        /// C （EJ）消去完了を表す。
        /// </summary>
        private const string STAT_COMP = "C";

        /// <summary>
        /// D （EJ）消去済み表す。
        /// </summary>
        private const string STAT_DONE = "D";

        /// <summary>
        /// 送信と受信
        /// </summary>
        public static System.Threading.Thread sendProcessThreading = null;

        /// <summary>
        /// TM送信
        /// </summary>
        public static System.Threading.Thread sendTmDictationProcessThreading = null;

        /// <summary>
        /// 受信
        /// </summary>
        public static System.Threading.Thread receiveProcessThreading = null;
        /// <summary>
        /// 送受信オプション
        /// </summary>
        public SendReceiveOption SRoption;

        /// <summary>
        /// 自動実行かの設定値
        /// </summary>
        private bool IsExecAutomatic = false;

        /// <summary>
        /// 送受信種別を格納
        /// </summary>
        private TransferMode _eSendAndRecv;

        /// <summary>
        /// メディア種別
        /// </summary>
        private bool _email = false;
        /// <summary>
        ///  UPLOADクラス
        /// </summary>
        public DSS.UploadLib.FileUpload FileUploadObject { get; set; }

        #endregion

        #region publicプロパティ

        /// <summary>
        /// OptionManagerからの呼出区分へのアクセサ
        /// </summary>
        public ModuleType MyModuleType
        {
            get { return myModuleType; }
            set { myModuleType = value; }
        }

        /// <summary>
        /// システム種別へのアクセサ
        /// </summary>
        public enumSystemType MySystemType
        {
            get { return mySystemType; }
            set { mySystemType = value; }
        }

        /// <summary>
        /// OptionManagerオブジェクトへのアクセサ
        /// </summary>
        public OptionManager OptionManagerObject
        {
            get { return optionManagerObject; }
            set { optionManagerObject = value; }
        }

        /// <summary>
        /// オプション制御で受信中かどうかのフラグへのアクセサ
        /// </summary>
        public bool IsReceiveStatus
        {
            // The backing field is volatile, so a write made on the worker thread is seen by the
            // busy checks that run on other threads without taking sendReceiveLock.
            get { return receiveFlag; }
            set { receiveFlag = value; }
        }

        /// <summary>
        /// 受信定時スレッドへのアクセサ
        /// </summary>
        public SRThread ReceiveThread
        {
            get { return receiveThread; }
            set { receiveThread = value; }
        }

        /// <summary>
        /// 受信実行をキャンセルするかどうかへのアクセサ
        /// </summary>
        public bool ReceiveCancelFlag
        {
            // Written by StopTransferOperation from the caller's thread and polled on the worker
            // thread by RecvMailList, CheckRecvlistCancel and the mail loop in receiveMail;
            // ReceiveProcess clears it when a receive ends.
            get { return receiveCancelFlag; }
            set { receiveCancelFlag = value; }
        }

        /// <summary>
        /// ログ出力オブジェクトへのアクセサ
        /// </summary>
        public IDssLog LogObject
        {
            get { return logObject; }
            set { logObject = value; }
        }

        /// <summary>
        /// Names of management files gathered during a run. GetMail shows the ETraFailedXMLCaution
        /// status when the list is not empty, UpdateGUIStatus passes it into the error text for
        /// that code, and a SEND_START status empties it.
        /// </summary>
        private List<TransferErrorData> _aryFaildManageFileName = new List<TransferErrorData>();
        #endregion

        #region 参照ドメイン

        /// <summary>
        /// A mail whose From address or From display name contains any of these strings as a
        /// substring counts as relayed and is skipped by receiveMail before any attachment is read.
        /// </summary>
        readonly String[] REPLACE_ADDRESS = { @"relay_system@service-hub.example", @"relay_system2@service-hub.example" };
        /// <summary>
        /// Compared against the part of the sender address after the first '@'. A sender in one of
        /// these domains is skipped the same way as a relay address, even when the address itself
        /// is not listed above.
        /// </summary>
        readonly String[] REPLACE_ODP_DOMAIN = { @"service-hub.example" };
        #endregion
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public TransferOperationExec( )
        {
            // The control is created on the constructing (UI) thread so worker threads can marshal
            // status events back through Invoke; construct this object on the UI thread.
            this.invokeControl = new Control( );
            // CreateControl builds the window handle now; Invoke needs a handle, and the handle
            // belongs to the thread that created it, so every later Invoke from a worker runs its
            // delegate on this constructing thread.
            this.InvokeControl.CreateControl( );
            // Holds the per-run error state and the receive, mail and auto/manual kinds that
            // UpdateGUIStatus copies into each status event.
            this._errStatus = new TransferOperationGuiTxtTank( );
        }

        #endregion

        #region publicメソッド

        #region 初期設定

        /// <summary>
        /// 初期設定
        /// </summary>
        /// <param name="moduleType">OptionManagerからの呼出区分
        /// <para>eMsIntrPanel:受信</para>
        /// <para>eMsConfigPanel:オプション制御</para>
        /// </param>
        /// <param name="systemType">enumSystemType:システム種類</param>
        /// <param name="optionManager">OptionManager:OptionManagerオブジェクト</param>
        /// <param name="transferopeInstance">TransferOperationExec:インスタンス</param>
        /// <returns>処理結果</returns>
        public TransferResult Initialize(ModuleType moduleType, enumSystemType systemType, OptionManager optionManager, out TransferOperationExec transferopeInstance)
        {
            // The logger is set only here. The other public methods call LogObject without a null
            // check, so calling any of them before Initialize throws a NullReferenceException
            // before their own try blocks.
            LogObject = LogManager.GetFileLogger(ComponentType.DeviceOperation);
            LogObject.Info("TransferOperationExec", "Initialize", "Method_Start");

            // Starts as Error and is overwritten on every path that returns, so Error itself is
            // never returned from this method.
            TransferResult funcResult = TransferResult.Error;

            #region 引数チェック

            // The argument is checked before any static is replaced, so a failed call leaves the
            // status objects and myInstance from an earlier Initialize in place.
            if (null == optionManager)
            {
                // OptionManagerがnull
                transferopeInstance = null;

                funcResult = TransferResult.E_EmptyArgument;

                LogObject.Error("TransferOperationExec", "Initialize", "引数：OptionManagerの値が不正");

                return funcResult;
            }
            #endregion
            // `this` is never null, so the failure branch below cannot be reached.
            transferopeInstance = this;
            if (transferopeInstance.Equals(null))
            {
                funcResult = TransferResult.E_Invalid;

                LogObject.Error("TransferOperationExec", "Initialize", "TransferOperationのインスタンス作成失敗");
            }
            else
            {
                // TransferOperation情報クラス生成
                transferOperationStatus = new TransferStatus();
                // 送信受信状況情報クラス生成
                sendReceiveStatusObject = new SendReceiveStatus();
                // The statics are replaced on each successful call, so status objects held by
                // earlier callers through GetTransferStatus stop receiving updates once another
                // Initialize runs.
                myInstance = transferopeInstance;
                MyModuleType = moduleType;
                MySystemType = systemType;
                OptionManagerObject = optionManager;
                // NoUse clears any leftover mode, so the first timer start after Initialize is
                // never refused by the busy check in StartTransferOperation.
                selectedMode = TransferMode.NoUse;
                ReceiveCancelFlag = false;

                #region 送受信スレッドの設定

                // 送受信オプション情報を取得
                CfgMfSendReceive sendReceiveInfo = null;
                // The early returns inside this try skip the Method_End log at the bottom; any
                // exception from reading options or starting the thread becomes E_Invalid after a
                // Fatal log.
                try
                {

                    //送受信オプション情報を取得
                    if (((IOptionManager)optionManager).GetCfgMfSendReceive(out sendReceiveInfo) !=
                        OptionManagement.Return.NoError)
                    {
                        //OptionManagerの取得処理失敗
                        funcResult = TransferResult.E_Invalid_OptionManager_SendReceive;

                        LogObject.Error("TransferOperationExec", "Initialize",
                                             "OptionManagerのSendReceive情報取得処理失敗");

                        return funcResult;
                    }

                    // With no send/receive settings stored the method still succeeds, but no timer
                    // is started; receiveThread stays null and Terminate then returns Success at
                    // once.
                    if (null == sendReceiveInfo)
                    {
                        //送受信オプション情報が存在しない
                        funcResult = TransferResult.Success;

                        return funcResult;
                    }

                    // The timer thread starts only when automatic receive is on (1) and the
                    // interval in minutes is above 0.
                    if (sendReceiveInfo.uiReceiveIntervalAutomaticallyReceive.Equals(1u) &&
                        sendReceiveInfo.uiReceiveIntervalInterval > 0)
                    {
                        //送受信オプションの設定値が
                        //「受信周期タイマ制御を行う」かつ「周期時間（分）」が0より大きい場合は
                        //受信定時スレッドを開始する
                        transferopeInstance.receiveThread = new SRThread();
                        transferopeInstance.receiveThread.ReceivingIntervalTime =
                            sendReceiveInfo.uiReceiveIntervalInterval;
                        // The new SRThread is already stored in receiveThread before StartProcess
                        // runs, so after a failed start the field still holds it and a later
                        // Terminate or SetNewProperty acts on that object.
                        if (transferopeInstance.receiveThread.StartProcess
                            (TransferMode.Recv) !=
                            TransferResult.Success)
                        {
                            funcResult = TransferResult.E_StartingThread;

                            LogObject.Error("TransferOperationExec", "Initialize",
                                                 "receiveThreadのStartProcess処理失敗");

                            return funcResult;
                        }
                    }
                }
                catch (Exception e)
                {
                    LogObject.Error("TransferOperationExec", "Initialize",
                                         "自動送受信Threadの開始処理で例外");
                    LogObject.Fatal("TransferOperationExec", "Initialize",
                                         "自動送受信Threadの初期設定時：", e);
                    funcResult = TransferResult.E_Invalid;

                    return funcResult;
                }
                finally
                {
                    // This only drops the local reference; the settings object returned by
                    // OptionManager is not otherwise released.
                    if (null != sendReceiveInfo)
                    {
                        sendReceiveInfo = null;
                    }
                }
                #endregion

                // Reached when the timer thread was started or was not needed because automatic
                // receive is off or the interval is 0.
                funcResult = TransferResult.Success;
            }
            LogObject.Info("TransferOperationExec", "Initialize", "Method_End");
            return funcResult;
        }
        #endregion

        #region 終了

        /// <summary>
        /// 終了
        /// </summary>
        /// <param name="mode">
        /// Recv:受信のみ実施
        /// All:受信実施
        /// </param>
        /// <returns>処理結果</returns>
        public TransferResult Terminate(TransferMode mode)
        {
            // The invoke control is disposed before the switch, so it happens for every mode,
            // including an invalid one that returns E_InvalidArgument.
            LogObject.Info("TransferOperationExec", "Terminate", "Method_Start");

            TransferResult funcResult = TransferResult.Error;
            // The invoke control is disposed first, so status updates after Terminate fail inside
            // UpdateGUIStatus's catch and are only logged.
            invokeControl.Dispose();
            //引数のモードによって処理分岐
            switch (mode)
            {
                // Recv and All both stop only the receive timer thread; Recv passes its own mode
                // and All passes Recv explicitly, so SRThread receives Recv in both cases. After a
                // successful stop receiveThread keeps its reference.
                case TransferMode.Recv:

                    #region 受信のみモード時の処理

                    //受信定時スレッドが開始されているかどうかチェック
                    if (receiveThread == null)
                    {
                        //開始されていない場合は正常終了
                        funcResult = TransferResult.Success;

                        return funcResult;
                    }

                    //受信定時スレッドが終了できるかチェック
                    if (receiveThread.Terminate(mode) != TransferResult.Success)
                    {
                        // A failed stop is reported as E_StoppingThread and the method returns at
                        // once, leaving receiveThread set.
                        funcResult = TransferResult.E_StoppingThread;

                        LogObject.Error("TransferOperationExec", "Terminate",
                                             "receiveThreadのTerminate処理失敗");

                        return funcResult;
                    }
                    #endregion

                    break;
                // Unlike the Recv branch, an exception thrown while stopping is caught and only
                // logged here, after which execution reaches the Success at the end of the method.
                case TransferMode.All:

                    #region 送受信モード時の処理

                    //受信定時スレッドが開始されているかどうかチェック
                    if (receiveThread == null)
                    {
                        //開始されていない場合は正常終了
                        funcResult = TransferResult.Success;

                        return funcResult;
                    }
                    try
                    {
                        if (receiveThread != null)
                        {
                            if (receiveThread.Terminate(TransferMode.Recv) != TransferResult.Success)
                            {
                                funcResult = TransferResult.E_StoppingThread;
                                LogObject.Error("TransferOperationExec", "Terminate",
                                              "receiveThreadのTerminate処理失敗");
                            }

                        }
                        if (funcResult == TransferResult.E_StoppingThread)
                        {
                            return funcResult;
                        }
                    }
                    catch (Exception e)
                    {
                        LogObject.Error("TransferOperationExec", "Terminate",
                                        "Terminate処理時に例外");
                        LogObject.Fatal("TransferOperationExec", "Terminate",
                                             "Terminate処理時:",
                                             e);
                    }
                    finally
                    {
                        // Method_End is logged only in this branch's finally; the Recv and Send
                        // branches leave the method without it.
                        LogObject.Info("TransferOperationExec", "Terminate", "Method_End");

                    }

                    #endregion

                    break;
                // Send has no thread of its own, so it only gets the dispose above and returns
                // Success.
                case TransferMode.Send:
                    break;
                default:

                    // Any mode outside Recv, All and Send returns E_InvalidArgument, and the
                    // invoke control is already disposed by then.
                    funcResult = TransferResult.E_InvalidArgument;

                    LogObject.Fatal("TransferOperationExec", "Terminate",
                                         "modeの値異常");
                    return funcResult;
            }

            funcResult = TransferResult.Success;

            return funcResult;
        }
        #endregion

        #region 送受信情報取得
        /// <summary>
        /// 送受信状況情報を返す
        /// </summary>
        /// <returns>送受信状況情報</returns>
        public SendReceiveStatus GetTransferStatus()
        {
            // Returns the shared static object itself, so the caller sees the live counters that
            // the worker thread changes during a receive.
            return sendReceiveStatusObject;
        }
        #endregion

        #region ファイル転送情報取得
        /// <summary>
        /// ファイル転送情報を返す
        /// </summary>
        /// <returns>ファイル転送情報</returns>
        public TransferStatus GetTransferStatusDetail()
        {
            // Returns the shared static object itself; its StatusId changes while a receive runs.
            return transferOperationStatus;
        }
        #endregion

        #region 送受信開始
        /// <summary>
        /// 送受信開始
        /// </summary>
        /// <param name="mode">送受信のモード
        /// <para>オプション制御ではTransferMode.Sendのみ
        /// (スレッド起動で送信と受信処理を行う)</para>
        /// <para>スレッドの起動タイミングは以下
        /// ・オプション制御に「受信定周期タイマ制御を行う」で、
        ///   「周期時間」に0以上がセットされている時：起動
        /// ・オプション制御に「受信定周期タイマ制御を行う」で、
        ///   「周期時間」に0がセットされている時：起動しない
        /// ・オプション制御に「受信定周期タイマ制御を行う」のチェックを外した時：起動しない
        /// ・アプリケーション終了時：オプション設定で0をセット(起動中の場合は終了する)</para>
        /// </param>
        /// <returns>送受信成否</returns>
        public TransferResult StartTransferOperation(TransferMode mode)
        {
            // Manual start with no option: SendReceiveOption.NoUse is not Timer, so the busy check
            // is skipped, and it is not Auto, so the manual receive method is used.
            return StartTransferOperation(mode, SendReceiveOption.NoUse);
        }
        public TransferResult StartTransferOperation(TransferMode mode, SendReceiveOption option)
        {
            // Forwards with false as the third argument.
            return StartTransferOperation(mode, option, false);
        }
        /// <summary>
        /// Only launches the worker; it returns before any mail is received, so the result says
        /// whether the launch succeeded, not whether the receive did.
        /// </summary>
        public TransferResult StartTransferOperation(TransferMode mode, SendReceiveOption option, bool tmDictationFlag)
        {
            LogObject.Info("TransferOperationExec", "StartTransferOperation", "Method_Start");

            TransferResult funcResult = TransferResult.Error;

            // A timer-triggered start is refused only while a receive of the same mode is already
            // running; manual starts skip this check.
            if (option == SendReceiveOption.Timer && IsReceiveStatus == true
                && selectedMode != TransferMode.NoUse && selectedMode == mode)
            {
                // A_Processing is the only result that tells the caller a receive was already
                // running; the other busy case below still returns Success.
                funcResult = TransferResult.A_Processing;
                LogObject.Warn("TransferOperationExec", "StartTransferOperation", "手動での送信または受信実行中");
                return funcResult;
            }
            // Stored before the mode check, so it holds the latest requested option even when no
            // thread is started.
            this.SRoption = option;
            try
            {
                // Set before the status objects are cleared and reset after the switch; while it
                // holds mode, a concurrent timer start for the same mode can be refused.
                selectedMode = mode;
                // Status objects are shared statics, so a new start clears progress left from any
                // earlier run.
                sendReceiveStatusObject.Clear();
                transferOperationStatus.Clear();
                // Recv and All both launch only a receive worker and Send launches nothing. The
                // difference is that Recv also sets _eSendAndRecv, which ReceiveProcess needs
                // before it sends SEND_START and which the status events report.
                switch (mode)
                {
                    case TransferMode.Recv:
                        // When a receive is already running no second thread is started and the
                        // method still returns Success. Example: a manual Recv while a timer
                        // receive runs leaves the running one alone and reports Success.
                        if (IsReceiveStatus == false)
                        {
                            // 受信処理を開始
                            ReceiveCancelFlag = false;
                            _eSendAndRecv = TransferMode.Recv;
                            // Auto makes ReceiveProcess set IsExecAutomatic to true, which the
                            // status and error text report as an automatic run; any other option
                            // is treated as manual.
                            if (option == SendReceiveOption.Auto)//自動
                            {
                                receiveProcessThreading =
                                    new System.Threading.Thread(
                                        new ThreadStart(ReceiveProcessAuto));
                                receiveProcessThreading.Name = "TransferOperationExec - ReceiveProcessAuto";
                            }
                            else
                            {
                                receiveProcessThreading =
                                    new System.Threading.Thread(
                                        new ThreadStart(ReceiveProcessManual));
                                receiveProcessThreading.Name = "TransferOperationExec - ReceiveProcessManual";
                            }
                            // The worker thread is STA because the receive path shows MessageBox
                            // dialogs and may drive Outlook through COM.
                            receiveProcessThreading.SetApartmentState(ApartmentState.STA);
                            // The thread is not marked as a background thread, so a receive in
                            // progress keeps the process alive until ReceiveProcess returns.
                            receiveProcessThreading.Start();
                        }
                        break;
                    case TransferMode.All:
                        // Same launch as Recv, but _eSendAndRecv keeps whatever value it had from
                        // an earlier call, so SEND_START is sent only if that value is Recv.
                        if (IsReceiveStatus == false)
                        {
                            // 受信処理を開始
                            ReceiveCancelFlag = false;
                            if (option == SendReceiveOption.Auto)//自動
                            {
                                receiveProcessThreading =
                                    new System.Threading.Thread(new ThreadStart(ReceiveProcessAuto));
                                receiveProcessThreading.Name = "TransferOperationExec - ReceiveProcessAuto(All)";
                            }
                            else
                            {
                                receiveProcessThreading =
                                    new System.Threading.Thread(new ThreadStart(ReceiveProcessManual));
                                receiveProcessThreading.Name = "TransferOperationExec - ReceiveProcessManual(All)";
                            }
                            receiveProcessThreading.SetApartmentState(ApartmentState.STA);
                            // Same STA setting as the Recv branch, for the same dialog and COM
                            // reasons.
                            receiveProcessThreading.Start();
                        }
                        break;
                    case TransferMode.Send:
                        break;
                    default:

                        funcResult = TransferResult.E_InvalidArgument;

                        LogObject.Fatal("TransferOperationExec", "StartTransferOperation",
                                             "modeの値異常");

                        break;
                }
                // selectedMode is reset right after the thread is launched, so the busy check
                // above only covers the short window inside this method.
                selectedMode = TransferMode.NoUse;
                // Success is returned even for an invalid mode, because this line overwrites the
                // E_InvalidArgument set in the default branch.
                funcResult = TransferResult.Success;
            }
            catch (Exception e)
            {
                LogObject.Error("TransferOperationExec", "StartTransferOperation",
                                     "送受信Threadの起動時に例外");
                LogObject.Fatal("TransferOperationExec", "StartTransferOperation",
                                     "送受信Thread起動時", e);
                // Both flags are reset after a failed launch so the next start is not treated as
                // busy or as cancelled.
                IsReceiveStatus = false;
                ReceiveCancelFlag = false;
                funcResult = TransferResult.E_Invalid;
            }
            LogObject.Info("TransferOperationExec", "StartTransferOperation", "Method_End");

            return funcResult;
        }
        #endregion

        #region 送受信中断
        /// <summary>
        /// 送受信中断
        /// </summary>
        /// <param name="mode">送受信のモード
        /// <para>オプション制御ではTransferMode.Recvのみ
        /// (受信処理実行＝受信中止で送信と受信を中断)</para>
        /// </param>
        /// <returns>送受信成否</returns>
        public TransferResult StopTransferOperation(TransferMode mode)
        {
            // Stopping does not wait for the worker: it only raises ReceiveCancelFlag. The worker
            // sees it between folders in RecvMailList, inside the library through
            // CheckRecvlistCancel, and between mails in receiveMail; a download already started is
            // not interrupted here.
            LogObject.Info("TransferOperationExec", "StopTransferOperation", "Method_Start");

            TransferResult funcResult = TransferResult.Error;

            // Recv and All behave the same here because both starts launch the same receive
            // worker.
            switch (mode)
            {
                case TransferMode.Recv:

                    #region 受信のみモード時の処理
                    ReceiveCancelFlag = true;
                    funcResult = TransferResult.Success;
                    #endregion
                    break;

                case TransferMode.All:

                    #region 送受信モード時の処理

                    ReceiveCancelFlag = true;
                    funcResult = TransferResult.Success;
                    #endregion
                    break;

                // Send sets no flag, and funcResult stays at its initial Error, so stopping with
                // Send returns Error.
                case TransferMode.Send:

                    break;
                default:

                    funcResult = TransferResult.E_InvalidArgument;

                    LogObject.Fatal("TransferOperationExec", "StopTransferOperation",
                                         "modeの値異常");
                    break;
            }

            LogObject.Info("TransferOperationExec", "StopTransferOperation", "Method_End");

            return funcResult;
        }
        #endregion
        #region 接続(テストメソッド）
        /// <summary>
        /// 接続(テストメソッド）
        /// </summary>
        /// <returns>送受信成否</returns>
        public TransferResult Connect()
        {
            // Tests the default profile by connecting to its outgoing server and disconnecting
            // again; no mail is sent or received.
            LogObject.Info("TransferOperationExec", "Connect", "Method_Start");

            TransferResult funcResult = TransferResult.Error;

            OptionManager logOptonManager;
            logOptonManager = OptionManagerObject;
            CfgMfEmailProfile logEmailProfile;

            // GetEmailDefaultProfile returns Success with a profile, or one of its own error codes
            // with a null profile.
            TransferResult resultGetEmailProfile = GetEmailDefaultProfile(logOptonManager, out logEmailProfile);
            // Every branch below assigns the same value, so the profile error is returned
            // unchanged whatever it is.
            if (resultGetEmailProfile != TransferResult.Success)
            {
                if (resultGetEmailProfile == TransferResult.E_Invalid_OptionManager_EmailProfileList)
                {
                    funcResult = resultGetEmailProfile;
                }
                else if (resultGetEmailProfile == TransferResult.E_Invalid_EmptyEmailProfile)
                {
                    funcResult = resultGetEmailProfile;
                }
                else if (resultGetEmailProfile == TransferResult.E_Invalid_EmptyDefaultEmailProfile)
                {
                    funcResult = resultGetEmailProfile;
                }
                else
                {
                    funcResult = resultGetEmailProfile;
                }
                LogObject.Error("TransferOperationExec", "Connect", "GetEmailDefaultProfile処理失敗");
                return funcResult;
            }

            funcResult = connectMailProcess(logEmailProfile);

            LogObject.Info("TransferOperationExec", "Connect", "Method_End");

            return funcResult;
        }

        public TransferResult Connect(string profileName)
        {
            LogObject.Info("TransferOperationExec", "Connect", "Method_Start");

            // Only the empty string is rejected here. A null name goes on to the search and
            // matches only a profile whose name is also null; otherwise the result is
            // A_NoMatching.
            if (profileName == String.Empty)
            {
                return TransferResult.E_EmptyArgument;
            }

            OptionManager logOptonManager;
            logOptonManager = OptionManagerObject;
            CfgMfEmailProfile logEmailProfile = null;
            ArrayList logEmailProfileList = new ArrayList();
            // EmailProfileListの値を取得
            logEmailProfile = null;
            // The profile list is read directly here rather than through GetEmailDefaultProfile,
            // because the match is by name instead of by the default flag.
            if (((IOptionManager)logOptonManager).GetCfgMfEmailProfileList(ref logEmailProfileList)
                != OptionManagement.Return.NoError)
            {
                #region Error
                int e_r5 = -99997;
                LogObject.Error("TransferOperationExec", "Connect", "OptionManagerのEmailProfileList情報取得処理失敗");
                // The numeric code is cast straight to TransferResult and returned as is.
                return (TransferResult)e_r5;
                #endregion
            }
            // An empty profile list gets its own numeric code, distinct from the no-match result
            // below.
            if (logEmailProfileList.Count == 0)
            {
                #region Error
                int e_r5 = -99975;
                LogObject.Error("TransferOperationExec", "Connect", "OptionManagerのEmailProfileList情報のデータが存在しない");
                return (TransferResult)e_r5;
                #endregion
            }
            // The first profile whose name equals profileName exactly and case-sensitively wins;
            // later profiles with the same name are ignored.
            foreach (CfgMfEmailProfile data in logEmailProfileList)
            {
                if (data.strProfileName == profileName)
                {
                    logEmailProfile = data;
                    break;
                }
            }
            if (null == logEmailProfile)
            {
                // Returns before the Method_End log, without any connection attempt.
                return TransferResult.A_NoMatching;
            }
            TransferResult funcResult = connectMailProcess(logEmailProfile);

            LogObject.Info("TransferOperationExec", "Connect", "Method_End");

            return funcResult;
        }
        /// <summary>
        /// Test connection for one profile. For a uiProtocol other than 1, 2 or 6 the type stays
        /// eEnumMailTypeDefaultValue and is still passed to Connect, so the library's reply decides
        /// the result.
        /// </summary>
        private TransferResult connectMailProcess(CfgMfEmailProfile optionEmailProfile)
        {
            LogObject.Info("TransferOperationExec", "connectMailProcess", "Method_Start");

            OptionManager optionManagerObject = OptionManagerObject;

            DSS.Mail.DSSMail dssMailconnectionObject = null;

            DSS.Mail.EnumMailType mailServerType = DSS.Mail.EnumMailType.eEnumMailTypeDefaultValue;
            // The mapping here differs from GetConnectMailType, which sends 1 and 2 to POP and
            // IMAP4 for receiving.
            switch (optionEmailProfile.uiProtocol)
            {
                // Protocols 1 and 2 (POP3 and IMAP4) are tested through their outgoing SMTP
                // server, because the connection data below is built for Send.
                case 1:
                    mailServerType = DSS.Mail.EnumMailType.eSMTP;
                    break;
                case 2:
                    mailServerType = DSS.Mail.EnumMailType.eSMTP;
                    break;
                case 6:
                    mailServerType = DSS.Mail.EnumMailType.eOutlook;
                    break;
            }
            DSS.Mail.MailConnect mailConnectionData = new DSS.Mail.MailConnect();

            // With protocol 1 and outgoing setting 3, this call first runs connectIncommingServer
            // as a side effect; its result is not used, but its status events still reach the UI.
            GetMailServerConfig(optionEmailProfile, SendReceiveType.Send,
                                    ref mailConnectionData);

            dssMailconnectionObject = new DSS.Mail.DSSMail();
            // A failed connect returns before the try below, so Disconnect is not called on that
            // path.
            if (dssMailconnectionObject.Connect(mailServerType, mailConnectionData)
                != DSS.Mail.EnumDSSMailResult.OK)
            {
                #region Error
                int e_r5 = -99986;
                LogObject.Error("TransferOperationExec", "connectMailProcess",
                                     "メールサーバへのConnectに失敗");
                return (TransferResult)e_r5;
                #endregion

            }
            try
            {
                // A failed or throwing disconnect is only logged; the test result below is
                // unchanged by it.
                if (dssMailconnectionObject.Disconnect() != DSS.Mail.EnumDSSMailResult.OK)
                {
                    LogObject.Error("TransferOperationExec", "connectMailProcess",
                                         "メールサーバ接続の切断処理失敗");
                }
            }
            catch (Exception e)
            {
                LogObject.Error("TransferOperationExec", "connectMailProcess",
                                     "メールサーバの切断時に例外");
                LogObject.Fatal("TransferOperationExec", "connectMailProcess",
                                     "メールサーバの切断時：", e);
            }
            finally
            {
                // Setting these locals to null only drops references; the caller's profile object
                // is not changed and the mail object is not disposed here.
                if (optionEmailProfile != null)
                {
                    optionEmailProfile = null;
                }
                if (dssMailconnectionObject != null)
                {
                    dssMailconnectionObject = null;
                }
            }

            // The value 0 is cast to TransferResult and returned whenever the connect step
            // succeeded.
            int funcResult = 0;

            LogObject.Info("TransferOperationExec", "connectMailProcess", "Method_End");

            return (TransferResult)funcResult;

        }
        #endregion

        #region 新プロパティ場取得
        /// <summary>
        /// 処理開始時に呼ばれるメソッド
        /// </summary>
        /// <param name="e">OptionManagerからのイベント引数</param>
        public void SetNewProperty(OptionManagerEventArgs e)
        {
            // Runs when OptionManager reports a settings change; only a change of the send/receive
            // kind is acted on, all others just log start and end.
            LogObject.Info("TransferOperationExec", "SetNewProperty", "Method_Start");

            // Four cases follow: settings present with a timer running restarts it on an interval
            // change or stops it when automatic receive is off; settings present without a timer
            // start one when automatic receive is on; no settings stop a running timer.
            if (e.uiDataType == (uint)OptionManagerDataKind.SendReceive)
            {
                CfgMfSendReceive sendReceiveSetting = null;
                // Exceptions from the option read or the thread calls are logged and swallowed;
                // the method has no result, so the caller is not told about any failure.
                try
                {
                    // A failed settings read returns without touching the running timer.
                    if (((IOptionManager)OptionManagerObject).GetCfgMfSendReceive(out sendReceiveSetting) !=
                        OptionManagement.Return.NoError)
                    {
                        LogObject.Error("TransferOperationExec", "SetNewProperty",
                                             "OptionManagerのSendReceive情報取得処理失敗");
                        return;
                    }
                    // Shared by every branch; when set, it only adds one more error log line at
                    // the end.
                    bool isError = false;
                    // Settings exist: the branch chosen depends on whether a timer thread is
                    // currently held in ReceiveThread.
                    if (sendReceiveSetting != null)
                    {
                        //送受信オプション情報が存在する
                        if (ReceiveThread != null)
                        {
                            //受信定時スレッドが存在する（開始している）場合
                            if (sendReceiveSetting.uiReceiveIntervalAutomaticallyReceive.Equals(1u))
                            {
                                //受信部が開始中の為、受信時間間隔を取得して比較
                                //比較した結果、受信時間間隔が異なる場合
                                if (myInstance.receiveThread.ReceivingIntervalTime != sendReceiveSetting.uiReceiveIntervalInterval)
                                {
                                    //受信定時スレッドが終了できるかチェック
                                    if (ReceiveThread.Terminate(TransferMode.Recv) == TransferResult.Success)
                                    {
                                        // Reached only when the old thread stopped and the
                                        // interval differs. Example: a timer running every 10
                                        // minutes and a new setting of 20 gives a new SRThread
                                        // with ReceivingIntervalTime 20; a new setting of 10
                                        // changes nothing. If the old thread cannot be stopped it
                                        // is kept and no error is flagged.
                                        myInstance.receiveThread = new SRThread();
                                        myInstance.receiveThread.ReceivingIntervalTime = sendReceiveSetting.uiReceiveIntervalInterval;
                                        if (myInstance.receiveThread.StartProcess(TransferMode.Recv)
                                            != TransferResult.Success)
                                        {
                                            //受信定時スレッドの開始処理失敗
                                            isError = true;
                                            LogObject.Error("TransferOperationExec", "SetNewProperty", "receiveThreadのStartProcess処理失敗");
                                        }
                                    }
                                }
                            }
                            else
                            {
                                //受信定時スレッドが終了できるかチェック
                                if (ReceiveThread.Terminate(TransferMode.Recv) != TransferResult.Success)
                                {
                                    //受信定時スレッドの終了処理失敗
                                    isError = true;
                                    // Automatic receive was switched off, so the timer is stopped.
                                    LogObject.Error("TransferOperationExec", "SetNewProperty", "receiveThreadのTerminate処理失敗");
                                }
                                // The reference is dropped even if the stop failed, so a new timer
                                // thread can be created later.
                                ReceiveThread = null;
                            }
                        }
                        else
                        {
                            // No timer is held and automatic receive is on, so a new one starts.
                            // Unlike Initialize, this path does not require the interval to be
                            // above 0 before starting.
                            if (sendReceiveSetting.uiReceiveIntervalAutomaticallyReceive.Equals(1u))
                            {
                                //受信定時スレッドが存在しない（開始していない）場合は新スレッドを開始する。
                                myInstance.receiveThread = new SRThread();
                                myInstance.receiveThread.ReceivingIntervalTime = sendReceiveSetting.uiReceiveIntervalInterval;
                                // The new thread is stored in myInstance.receiveThread before
                                // StartProcess, so it stays referenced even when its start fails.
                                if (myInstance.receiveThread.StartProcess(TransferMode.Recv)
                                    != TransferResult.Success)
                                {
                                    //受信定時スレッドの開始処理失敗
                                    isError = true;
                                    LogObject.Error("TransferOperationExec", "SetNewProperty", "receiveThreadのStartProcess処理失敗");
                                }

                            }

                        }
                        // Logged only; the timer state left by the failed step stays as it is.
                        if (isError)
                        {
                            LogObject.Error("TransferOperationExec", "SetNewProperty",
                                   "自動送受信のThreadへの設定に失敗");
                        }
                    }
                    else
                    {
                        // The send/receive settings are gone, so a running timer is stopped and
                        // its reference dropped.
                        if (ReceiveThread != null)
                        {
                                //受信部が開始中のため、受信部のスレッドを止める
                                //受信定時スレッドが終了できるかチェック
                                if (ReceiveThread.Terminate(TransferMode.Recv) != TransferResult.Success)
                                {
                                    //受信定時スレッドの終了処理失敗
                                    isError = true;
                                    LogObject.Error("TransferOperationExec", "SetNewProperty", "receiveThreadのTerminate処理失敗");
                                }
                                // Cleared whatever Terminate returned, for the same reason as in
                                // the branch above.
                                ReceiveThread = null;
                            
                        }
                        if (isError)
                        {
                            LogObject.Error("TransferOperationExec", "SetNewProperty",
                                   "自動送受信のThreadへの設定に失敗");
                        }
                    }
                }
                catch (Exception exception)
                {
                    // A thrown exception skips the rest of the branch, so the timer may be left
                    // stopped but still referenced, or running with its old interval.
                    LogObject.Error("TransferOperationExec", "SetNewProperty",
                                         "自動送受信のThreadへの設定で例外");
                    LogObject.Fatal("TransferOperationExec", "SetNewProperty",
                                         "自動送受信設定時：", exception);
                }
                finally
                {
                    if (sendReceiveSetting != null)
                    {
                        sendReceiveSetting = null;
                    }
                }
            }

            LogObject.Info("TransferOperationExec", "SetNewProperty", "Method_End");
        }
        #endregion

        #endregion

        #region privateメソッド

        #region 受信処理（自動開始）
        /// <summary>
        /// 受信処理（自動開始）
        /// </summary>
        private void ReceiveProcessAuto()
        {
            // Both entry points pass true as the first argument; they differ only in whether the
            // run is marked automatic.
            ReceiveProcess( true, true );
        }

        /// <summary>
        /// 受信処理（手動開始）
        /// </summary>
        private void ReceiveProcessManual()
        {
            // Manual start: IsExecAutomatic becomes false, so status and error text report a
            // manual run.
            ReceiveProcess( true, false );
        }

        /// <summary>
        /// 受信処理
        /// </summary>

        private void ReceiveProcess(bool isFirst, bool isExexuteAuto)
        {
            // Worker body. The flag is set once before waiting for the lock and once after taking
            // it; the finally block clears it, then SEND_END is sent even when an exception was
            // thrown.
            LogObject.Info("TransferOperationExec", "ReceiveProcess", "Method_Start");

            IsReceiveStatus = true;

            // Receives are serialized by this lock; IsReceiveStatus is set before waiting so the
            // timer start check sees a receive as busy while a second one is queued.
            lock (sendReceiveLock)
            {
                LogObject.Info("TransferOperationExec", "ReceiveProcess", "lock start");

                // Set again because the previous holder's finally cleared it while this thread was
                // waiting. Example: receive A runs, B waits with the flag true, A ends and clears
                // it, B enters and sets it back to true for its own run.
                IsReceiveStatus = true;
                // Stored in a field because GetMail and the status events read it later on this
                // same thread.
                IsExecAutomatic = isExexuteAuto;
                try
                {
                    OptionManager optionManagerObject = OptionManagerObject;

                    // SEND_START resets the error state, the progress counters and the failed file
                    // list, so it is sent only when the last Recv-branch start set _eSendAndRecv
                    // to Recv; otherwise error state from an earlier run carries into this one.
                    if (isFirst && TransferMode.Recv == this._eSendAndRecv)
                    {
                        UpdateGUIStatus(TransferStatusId.SEND_START);
                    }

                    // Only eMsConfigPanel receives mail; for any other module type the run sends
                    // only the start and end statuses.
                    switch (myModuleType)
                    {
                        case ModuleType.eMsConfigPanel:
                            LogObject.Debug("□□□", "□□□", "Email開始(TM)");
                            TransferResult result = receiveMailGetConfig(optionManagerObject);
                            LogObject.Debug("□□□", "□□□", "Email終了");
                            // A failed receive is only logged; error details have already been
                            // pushed to the UI by GetMail.
                            if (result != TransferResult.Success)
                            {
                                LogObject.Error("TransferOperationExec", "ReceiveProcess", "受信処理に失敗");
                            }

                            break;
                    }

                }
                catch (Exception e)
                {
                    LogObject.Error("TransferOperationExec", "ReceiveProcess",
                                         "受信処理時に例外");
                    LogObject.Fatal("TransferOperationExec", "ReceiveProcess",
                                         "受信処理時：", e);
                }
                finally
                {
                    // Clearing both flags in finally lets the next start run after an exception,
                    // and stops a cancel from leaking into the next run.
                    IsReceiveStatus = false;
                    ReceiveCancelFlag = false;
                    // SEND_END is sent even after an exception, so the UI always sees the run end;
                    // it goes through Invoke while sendReceiveLock is still held.
                    UpdateGUIStatus(TransferStatusId.SEND_END);
                }
            }
            LogObject.Info("TransferOperationExec", "ReceiveProcess", "Method_End");
        }
        #endregion

        #region ファイル名フォーマットチェック
        /// <summary>
        /// ファイル名フォーマットチェック
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        /// <param name="guid">GUID</param>
        /// <param name="stat">ステータス</param>
        /// <param name="originalName">オリジナルファイル名</param>
        /// <returns>チェック結果(true=フォーマットに沿っている/false=フォーマットに沿っていない)</returns>
        private bool AnalyzeFileFormat(string fileName, out string guid, out string stat, out string originalName)
        {
            // Splits a name of the form GUID_letter_rest. The method also returns true for a name
            // that does not match the pattern, with guid and stat left null and originalName set
            // to the whole name, so true means "usable", not "matched". False comes only from an
            // exception, for example a null fileName making Regex.IsMatch throw
            // ArgumentNullException.
            guid = null;
            stat = null;
            originalName = null;

            try
            {

                //正規表現パターン
                if (!Regex.IsMatch(fileName,
                                  "^[0-9a-fA-F]{8}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{4}-[0-9a-fA-F]{12}_[a-zA-Z]{1}_.+"))
                {
                    originalName = fileName;

                    return true;
                }

                // Because the pattern fixes where both underscores are, neither IndexOf below can
                // return -1 on this path.
                int index = 0;
                index = fileName.IndexOf("_");
                //GUIDの取得
                guid = fileName.Substring(0, index);

                // The GUID has no '_', so the first '_' ends it and the second '_' ends the status
                // letter. Example: "…-0123456789ab_D_rec.dss" gives stat "D" and originalName
                // "rec.dss".
                fileName = fileName.Remove(0, (index + 1));
                index = fileName.IndexOf("_");

                //ステータスの取得
                stat = fileName.Substring(0, index);

                // Everything after the status letter and its underscore is kept, including any
                // later underscores. Example: GUID_C_a_b.dss leaves a_b.dss.
                fileName = fileName.Remove(0, (index + 1));

                //オリジナルファイル名の取得

                originalName = fileName;

                return true;
            }
            catch (Exception)
            {

                // The out values set before the exception keep whatever they held; guid may
                // already be set when false is returned.
                return false;
            }
        }
        #endregion

        #region メール受信(DSSConfig画面の自動受信) - receiveMailGetConfig

        /// <summary>
        /// メール受信(DSSConfig画面の自動受信) - receiveMailGetConfig
        /// </summary>
        /// <param name="optionManagerObject"></param>
        /// <returns></returns>
        private TransferResult receiveMailGetConfig(
            OptionManager optionManagerObject)
        {
            #region メール処理

            // Delegates straight to GetMail; the region name is the only place where the
            // config-screen receive is named.
            return GetMail(optionManagerObject);
            #endregion
        }
        #endregion メール受信(DSSConfig画面の自動受信) - receiveMailGetConfig
        #region メールリストソート
        /// <summary>
        /// 日付順に並べたメールコレクションを返す。
        /// </summary>
        /// <param name="recvMailParamsesObject"></param>
        /// <returns></returns>
        private List<DSS.Mail.RecvMailParams> MailListSort(DSS.Mail.RecvMailParamses recvMailParamsesObject)
        {
            // オブジェクト変換
            List<DSS.Mail.RecvMailParams> sortedList = new List<DSS.Mail.RecvMailParams>(recvMailParamsesObject.Count);
            // The list is pre-sized to the mail count because every mail is inserted once.
            sortedList.Capacity = recvMailParamsesObject.Count;
            // Each mail is inserted once into the list built so far, which stays sorted by date
            // ascending.
            foreach (DSS.Mail.RecvMailParams mailOne in recvMailParamsesObject)
            {
                // This is an insertion sort by date. Equal dates are inserted after existing ones,
                // so the order from the server is kept for ties. It runs in O(n²), which is fine
                // for mailbox-sized lists.
                int i = 0;
                // The scan stops at the first entry strictly later than mailOne; when none is
                // later, i ends at Count.
                for (; i < sortedList.Count; i++)
                {
                    if (sortedList[i].date > mailOne.date)
                    {
                        break;
                    }
                }
                // Inserting at i keeps the order. Example: dates 10:00, 09:00, 10:00 arriving in
                // that order give 09:00 then 10:00 then the second 10:00, which lands after the
                // first because the comparison is strict.
                sortedList.Insert(i, mailOne);
            }
            return sortedList;
        }
        #endregion
        #region 受信 - receiveMail
        /// <summary>
        /// 受信を行う
        /// </summary>
        /// <param name="recvMailParamsesObject"></param>
        /// <param name="mailConnect"></param>
        /// <param name="optionEmailProfile"></param>
        /// <param name="serverSave"></param>
        /// <returns></returns>
        private TransferResult receiveMail(DSS.Mail.RecvMailParamses recvMailParamsesObject,
                                     DSS.Mail.DSSMail mailConnect, CfgMfEmailProfile optionEmailProfile,
                                     uint serverSave)
        {
            // Walks the listed mails oldest first; filters out mails and attachments that do not
            // fit the device rules; downloads, renames and uploads the one accepted attachment;
            // saves the last-received time after each mail; and, when mails are not kept on the
            // server, deletes the accepted ones at the end.
            LogObject.Info("TransferOperationExec", "receiveMail", "Method_Start");

            TransferResult funcResult = TransferResult.Error;

            DSS.Mail.EnumDSSMailResult mailResult = DSS.Mail.EnumDSSMailResult.NG_DEFAULT;

            DSS.Mail.RecvMailParams recvMailParamsOne = null;

            try
            {
                // Only the two panel module types may receive. Any other type returns E_Invalid,
                // but the finally block still runs and records the result with recvMailParamsOne
                // still null.
                switch (myModuleType)
                {
                    case ModuleType.eMsIntrPanel:
                    case ModuleType.eMsConfigPanel:
                        //受信データの数だけ処理
                        break;
                    default:
                        funcResult = TransferResult.E_Invalid;

                        LogObject.Fatal("TransferOperationExec", "receiveMail",
                                             "MyModuleTypeの値異常");

                        UpdateFailedGUIStatus(EnumDSSTransfer.ETraExceptionError);

                        return funcResult;

                }
                //受信データを格納する構造体のオブジェクト生成
                DSS.Mail.RecvMailFile mailDataRecv = new DSS.Mail.RecvMailFile();
                //切り替わるタイミングで状態表示を変更する
                UpdateGUIStatus(TransferStatusId.SEND_RECEIVING);

                string tempPath = String.Empty;
                string tempFilepath = String.Empty;

                String DssFileName = String.Empty;

                // saveFormat is not used further in this method; uploads go through
                // FileUploadObject instead.
                DSS.FileOperationLib.FileOperation saveFormat = DSS.FileOperationLib.FileOperation.Instance;

                //Format保存用バッファ
                List<DSS.FileOperationLib.FileOperation.ReceivedFiles> saveReceive = new List<DSS.FileOperationLib.FileOperation.ReceivedFiles>();
                // Used only to call IsOLMENC on each attachment name.
                DSS.WorkflowLib.MailAttachedFileCrypt crypt = new DSS.WorkflowLib.MailAttachedFileCrypt();

                // Total counts every listed mail, including ones that are later skipped, so the
                // percentage rises for each mail that reaches the end of the loop body.
                sendReceiveStatusObject.Total = recvMailParamsesObject.Count;
                sendReceiveStatusObject.Processing = 0;
                sendReceiveStatusObject.UpdateProgress();

                UpdateGUIStatus(TransferStatusId.SEND_RECEIVING);


                /****************************************************************************************************/
                /* ファイルの受信処理 StartPoint */
                /****************************************************************************************************/
                List<DSS.Mail.RecvMailParams> processedRecvMailParamsList = new List<DSS.Mail.RecvMailParams>();
                // Sorting first makes the saved last-received time rise monotonically as the loop
                // advances.
                List<DSS.Mail.RecvMailParams> sortedList = MailListSort(recvMailParamsesObject);
                // MinValue when no time is stored, so every listed mail is newer than it and the
                // first processed mail sets it.
                DateTime recvWhenTheReceptionIsManipulate = DateTime.MinValue;
                if (!optionEmailProfile.strLastDateTime.Equals(String.Empty))
                {
                    LogObject.Info("TransferOperationExec", "receiveMail", "LastDate:" + optionEmailProfile.strLastDateTime);
                    // ParseExact throws if the stored time does not match DATETIME_FORMAT; the
                    // exception propagates out of receiveMail.
                    recvWhenTheReceptionIsManipulate = DateTime.ParseExact(optionEmailProfile.strLastDateTime, StaticValues.DATETIME_FORMAT, null);
                }

                // Mails are walked oldest first (see MailListSort), so the saved last-received
                // time only moves forward and a stopped run resumes from the newest mail handled.
                foreach (DSS.Mail.RecvMailParams mailOne in sortedList)
                {
                    // A cancel stops the loop only at a mail whose date differs from the stored
                    // last-received time; a mail dated exactly at that time is still processed
                    // after cancel.
                    if ((ReceiveCancelFlag == true) && (recvWhenTheReceptionIsManipulate != mailOne.date))
                    {
                        break;
                    }

                    // The receive-list file counts how often this mail was already attempted for
                    // the profile; at three or more the user is asked whether to skip it, so one
                    // failing mail cannot block every later run.
                    uint mailRecvListDataCount = GetMailRecvListDataCount(mailOne, optionEmailProfile.uiProfileId);
                    // The count is per profile id, so the same mail seen through two profiles is
                    // counted separately.
                    if (3 <= mailRecvListDataCount)
                    {
                        // A hidden TopMost form is used as the owner so the warning opens above
                        // other windows from this worker thread; it is disposed as soon as the
                        // dialog closes.
                        Form IF_DlgMaster = new Form();
                        IF_DlgMaster.Hide();
                        IF_DlgMaster.TopMost = true;

                        // Message and caption are glossary resource strings, filled with the
                        // sender name, mail date and subject.
                        string strDlgBox = String.Format(DSS.GUIResourceLib.Glossary.GetString(3142),
                            mailOne.From.Name, mailOne.date, mailOne.subject);

                        DialogResult dr = MessageBox.Show(
                            IF_DlgMaster,
                            strDlgBox,
                            DSS.GUIResourceLib.Glossary.GetString(1988),
                            MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);

                        IF_DlgMaster.Dispose();

                        // Choosing OK records the mail as handled and advances the last-received
                        // time past it, so the next run's list no longer includes it.
                        if (DialogResult.OK == dr)
                        {
                            UpdateMailRecvListFile(true, mailOne, optionEmailProfile.uiProfileId);
                            // The time only moves forward. Example: stored 10:00 and a skipped
                            // mail dated 09:30 keep 10:00, while a mail dated 10:30 moves it to
                            // 10:30.
                            if (recvWhenTheReceptionIsManipulate < mailOne.date)
                            {
                                recvWhenTheReceptionIsManipulate = mailOne.date;
                            }
                            String skipDtStr = recvWhenTheReceptionIsManipulate.ToString(StaticValues.DATETIME_FORMAT);
                            optionEmailProfile.strLastDateTime = skipDtStr;
                            // A failed save is only logged; the skip is still recorded in the
                            // receive-list file above.
                            if (((IOptionManager)optionManagerObject).SetCfgMfEmailProfile(optionEmailProfile) !=
                                OptionManagement.Return.NoError)
                            {
                                LogObject.Error("TransferOperationExec", "receiveMailGetConfig",
                                                        "OptionManagerのEmailProfile情報更新処理失敗");
                            }
                            continue;
                        }
                    }

                    // Also reached after Cancel in the dialog above, so that mail is attempted
                    // again. The last mail to get this far is what the finally block records as
                    // succeeded or failed.
                    recvMailParamsOne = mailOne;

                    // A mail with any X-Mailer header is skipped; only mails without one are taken
                    // as sent by a supported device.
                    if (!string.IsNullOrWhiteSpace(mailOne.Mailer))
                    {
                        // No log line identifies the mail; the loop moves on without counting
                        // progress or changing the last-received time for it.
                        LogObject.Warn("TransferOperationExec", "mail has X-Mailer value",
                                        "メール送信対応のデバイス以外から送信されたメールのため、受信対象外");
                        continue;
                    }
                    else
                    {
                        Boolean rcvMail = false;
                        // Sender address or display name containing one of the relay addresses
                        // marks the mail as relayed, and such mails are skipped below.
                        foreach (string replaceAddress in REPLACE_ADDRESS)
                        {
                            // && binds tighter than ||, so this reads as (address set and contains
                            // the string) or (name set and contains the string).
                            if ((!string.IsNullOrEmpty(mailOne.From.Address) && mailOne.From.Address.Contains(replaceAddress))
                                || !string.IsNullOrEmpty(mailOne.From.Name) && mailOne.From.Name.Contains(replaceAddress))
                            {
                                rcvMail = true;
                                break;
                            }
                        }

                        // The domain check runs only when no relay address matched.
                        if (!rcvMail)
                        {
                            try
                            {
                                string domain = String.Empty;
                                // Throws if From.Address is null; the catch below logs it and the
                                // mail is then treated as not relayed.
                                int address_length = mailOne.From.Address.Length;
                                // The domain is the text after the first '@'. With no '@' the
                                // domain stays empty and the domain check is skipped.
                                int index = mailOne.From.Address.IndexOf('@');

                                if (index != -1)
                                {
                                    domain = mailOne.From.Address.Substring(index + 1);
                                }

                                if (!string.IsNullOrEmpty(domain))
                                {
                                    foreach (string replaceAddress in REPLACE_ODP_DOMAIN)
                                    {
                                        // The domain match is exact and case-insensitive, so a
                                        // subdomain of a listed domain does not match.
                                        if (domain.ToLower().Equals(replaceAddress.ToLower()))
                                        {
                                            rcvMail = true;
                                            break;
                                        }
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                LogObject.Error("TransferOperationExec", "receiveMail", "送信者ODPの置き換え Domainチェックエラー", e);
                            }
                        }

                        if (rcvMail)
                        {
                            LogObject.Warn("TransferOperationExec", "mail from ODDS",
                                            "メール送信対応のデバイス以外から送信されたメールのため、受信対象外");
                            continue;
                        }
                    }

                    // Fetched for each mail; the same folder is deleted in the finally block when
                    // the method leaves.
                    tempFilepath = TransferOperationPathAccess.GetTempPath(myModuleType, MailFTP.Mail, SendReceiveType.Receive);

                    // The buffer holds only the current mail's accepted file, so the upload below
                    // sees nothing from an earlier mail.
                    saveReceive.Clear();

                    tempPath = String.Empty;
                    // A copy is sorted so the mail object's own file order is untouched; with at
                    // most one file allowed, the sort does not change anything.
                    List<String> sortedFileList = new List<string>();
                    foreach (String file in mailOne.Files)
                    {
                        sortedFileList.Add(file);
                    }
                    sortedFileList.Sort();
                    // More than one attachment means the mail did not come from a supported
                    // device, so the whole mail is skipped.
                    if (1 < sortedFileList.Count)
                    {
                        /* ***************************************
                         * メール送信対応デバイスの仕様
                         * ・添付ファイルは1つのみ
                         * **************************************  */
                        LogObject.Warn("TransferOperationExec", "too many attached files",
                                        "メール送信対応のデバイス以外から送信されたメールのため、受信対象外");
                        continue;
                    }

                    // Both names start empty and are reset after each file, so the management-file
                    // branch below sees an empty tmpManageFileName.
                    String tmpManageFileName = String.Empty;
                    String tmpEncFileName = String.Empty;

                    // Set to Success for each mail that reaches here, so the finally block records
                    // success unless a later step in this mail fails and returns.
                    funcResult = TransferResult.Success;

                    // 受信対象のメールであれば下記処理に入る
                    foreach (String file in sortedFileList)
                    {
                        bool isManagementFile = false;

                        String fileOrg = file;
                        try
                        {
                            // Characters invalid in a file name are replaced with '_' before the
                            // name is used to build a local path.
                            foreach (char c in Path.GetInvalidFileNameChars())
                            {
                                // Example: a name containing ':' or '?' gets '_' at each of those
                                // positions.
                                fileOrg = fileOrg.Replace(c, '_');
                            }
                            //path+filenameの長さを制限する
                            {
                                //ファイルネーム（拡張子以外）
                                String strFilenameBrowse = Path.GetFileNameWithoutExtension(fileOrg);
                                // The temp folder plus the base name is capped at 249 characters
                                // (254 - 5), leaving room for the extension. Example: with a
                                // 200-character folder, the base name is cut to 49 characters.
                                if (254 - 5 < strFilenameBrowse.Length + tempFilepath.Length)
                                {
                                    // adjustIdx is negative when the folder path alone is longer
                                    // than 249 characters; Substring then throws, the catch below
                                    // logs it, and fileOrg keeps the name with only the character
                                    // replacement.
                                    int adjustIdx = 254 - 5 - tempFilepath.Length;
                                    strFilenameBrowse = strFilenameBrowse.Substring(0, adjustIdx);

                                    fileOrg = strFilenameBrowse + Path.GetExtension(fileOrg);
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            LogObject.Error("TransferOperationExec", "receiveMail", "ファイル名変換失敗", ex);
                        }

                        // Files recognised by crypt.IsOLMENC keep their own name in the temp
                        // folder; any other file gets a generated temp name and is moved to its
                        // real name after download.
                        if (crypt.IsOLMENC(fileOrg))
                        {
                            // Rooted path in the temp folder, under the file's own cleaned name.
                            tempPath = Path.Combine(tempFilepath, fileOrg);
                        }
                        else
                        {
                            // A generated temp name from the shared file-access helper; the file
                            // is moved to its cleaned name after the download.
                            tempPath = TransferOperationFileAccess.GetTempFileName(myModuleType,
                                                                        MailFTP.Mail,
                                                                        SendReceiveType.Receive);
                        }

                        switch (myModuleType)
                        {
                            case ModuleType.eMsIntrPanel:
                            case ModuleType.eMsConfigPanel:
                                // When tempPath is already rooted, as in the IsOLMENC branch,
                                // Path.Combine returns it unchanged, so FilePath equals tempPath.
                                // FileName keeps the attachment's name as it appears in the mail,
                                // before cleaning, so the library can find it there.
                                mailDataRecv.FilePath = Path.Combine(tempFilepath, tempPath);
                                mailDataRecv.FileName = file;

                                break;
                        }

                        //対象外のファイルかどうかチェックする
                        if (fileOrg.EndsWith(StaticValues.MANAGEMENT_EXTENSION, StringComparison.CurrentCultureIgnoreCase))
                        {
                            // DssFileName drops the management extension so the
                            // dictation-extension test below runs against the name before it; for
                            // other files it equals fileOrg.
                            DssFileName = fileOrg.Substring(0, (fileOrg.Length - StaticValues.MANAGEMENT_EXTENSION.Length));
                            isManagementFile = true;
                        }
                        else
                        {
                            DssFileName = fileOrg;
                        }

                        bool isDictationFile = false;
                        // Only these extensions count as dictation files, matched
                        // case-insensitively on the end of the name after the management extension
                        // has been removed.
                        foreach (string ext in new string[] { "DSS", "DS2", "WAV", "MP3" })
                        {
                            // The match has no leading dot, so any name whose last letters are one
                            // of these qualifies, with or without a dot before them.
                            if (DssFileName.EndsWith(ext, StringComparison.CurrentCultureIgnoreCase))
                            {
                                isDictationFile = true;
                                break;
                            }
                        }

                        // A non-dictation attachment is skipped before any download, leaving
                        // saveReceive empty for this mail.
                        if (!isDictationFile)
                        {
                            LogObject.Warn("TransferOperationExec",
                                                "attached file is not dictation",
                                                "一致するデータが存在しない");
                            continue;
                        }

                        // Names longer than 12 characters (8.3 plus the dot) are rejected because
                        // supported devices send only 8.3 names.
                        if (fileOrg.Length > 12)
                        {
                            // The limit counts the whole cleaned name. Example: REC00001.DS2 has
                            // 12 characters and passes; REC000001.DS2 has 13 and is skipped before
                            // download.
                            LogObject.Warn("TransferOperationExec",
                                               "attached file name is not 8.3 format",
                                              "メール送信対応のデバイス以外から送信されたメールのため、受信対象外");
                            continue;
                        }
                        //受信ファイル名、受信データの格納場所を設定
                        LogObject.Debug("■■■", "■■■", "ファイル受信開始", mailDataRecv.FileName);
                        // The download happens only after every name check has passed, into
                        // mailDataRecv.FilePath.
                        mailResult = mailConnect.Recvfile(recvMailParamsOne, mailDataRecv);
                        if (mailResult != DSS.Mail.EnumDSSMailResult.OK)
                        {
                            UpdateFailedGUIStatus(mailResult, mailConnect.GetLatestLibErrorCode,
                                mailConnect.GetLatestLibErrorText);

                            // The failure status has already been pushed with the library's last
                            // error code and text.
                            funcResult = TransferResult.E_Invalid_Mail_RecvFile;

                            LogObject.Error("TransferOperationExec", "receiveMail",
                                                 "メールサーバからのRecvlistの取得失敗");

                            // A failed download aborts the whole run and skips the server-side
                            // delete step; the finally block still clears the temp folder and
                            // records the failure.
                            return funcResult;
                        }
                        LogObject.Debug("■■■", "■■■", "ファイル受信終了");

                        //再保存用のバッファに追加
                        DSS.FileOperationLib.FileOperation.ReceivedFiles sObject = new DSS.FileOperationLib.FileOperation.ReceivedFiles();
                        // Points at the cleaned final name in the temp folder, which is where the
                        // move below leaves the file.
                        sObject.receivedFile = Path.Combine(tempFilepath, fileOrg);
                        sObject.receivedMethod = DSS.FileOperationLib.FileOperation.SendReceiveMethod.EMail;

                        sObject.mailFrom = recvMailParamsOne.From.Address;
                        DSS.Mail.MailAddresses cc = recvMailParamsOne.cc;
                        List<String> ccList = new List<string>();
                        foreach (DSS.Mail.MailAddress c in cc)
                        {
                            ccList.Add(c.Address);
                        }
                        sObject.MailCc = ccList;
                        sObject.mailSubject = recvMailParamsOne.subject.ToString();
                        // Trailing null characters are trimmed from the body before it is stored.
                        sObject.mailBody = recvMailParamsOne.text.TrimEnd('\0');
                        DSS.Mail.MailAddresses to = recvMailParamsOne.to;
                        List<String> toList = new List<string>();
                        foreach (DSS.Mail.MailAddress t in to)
                        {
                            toList.Add(t.Address);
                        }
                        sObject.MailTo = toList;
                        String tempPathDcsFile = String.Empty;

                        sObject.encrypted = false;

                        // tmpManageFileName is reset to empty after each file and never set in
                        // between, so as written this branch never runs and every file takes the
                        // plain move below.
                        if (isManagementFile && !string.IsNullOrEmpty(tmpManageFileName)
                            && fileOrg.ToLower().IndexOf(tmpManageFileName.ToLower()) == 0)
                        {
                            String tmpFileName = Path.Combine(tempFilepath, tmpEncFileName + StaticValues.MANAGEMENT_EXTENSION);
                            TransferOperationFileAccess.Move(tempPath, tmpFileName);
                            UpdateManageFileOfDecrypt(Path.Combine(tempFilepath, tmpEncFileName));//管理ファイルの更新
                            sObject.receivedFile = tmpFileName;
                        }
                        else
                        {
                            // The downloaded file gets its cleaned name inside the temp folder,
                            // which receivedFile already refers to.
                            TransferOperationFileAccess.Move(tempPath, Path.Combine(tempFilepath, fileOrg));
                        }

                        tmpManageFileName = String.Empty;
                        tmpEncFileName = String.Empty;
                        saveReceive.Add(sObject);

                        //ファイルを削除
                        if (File.Exists(tempPath))
                        {
                            if (tempPath != tempPathDcsFile)
                            {
                                TransferOperationFileAccess.Delete(tempPath);
                            }
                        }
                    }

                    // Empty when the only attachment was filtered out or the mail had none; such a
                    // mail skips upload, deletion and the time advance inside this block, but
                    // still reaches the progress update below.
                    if (saveReceive.Count > 0)
					{
                    //ファイル保存処理
                    UpdateGUIStatus(TransferStatusId.SEND_SAVE_FILE_START);

                    // Only the first saved file is uploaded; with one attachment per mail,
                    // saveReceive holds at most one entry.
                    if (FileUploadObject.ExecuteUploadForMail(saveReceive[0].receivedFile).IsError())
                    {
                        // An upload error ends the whole run. Mails handled earlier keep their
                        // saved last-received time but are not deleted from the server, because
                        // the delete step below is skipped.
                        saveReceive.Clear();

                        funcResult = TransferResult.E_Invalid;

                        LogObject.Error("TransferOperationExec", "receiveMail",
                                            "FileOperationのSaveReceiveFile処理失敗");

                        UpdateFailedGUIStatus(EnumDSSTransfer.ETraOptionmanagerAccessError);

                        return funcResult;
                    }

                    UpdateGUIStatus(TransferStatusId.SEND_SAVE_FILE_END);
                    saveReceive.Clear();

                    // If the upload reports files that were not uploaded, the mail is neither
                    // queued for deletion nor counted, and the last-received time is not advanced
                    // for it.
                    if (FileUploadObject.IsWarnNonUploadFiles)
                    {
                        continue;
                    }
                    //サーバにメールを残さない場合は削除対象に追加
                    if (serverSave == 0)
                        {
                            // Queued only after a successful upload with no upload warnings;
                            // deletion itself waits until every mail has been handled.
                            processedRecvMailParamsList.Add(mailOne);
                        }
                        //処理結果の書き込み
                        if (recvWhenTheReceptionIsManipulate < mailOne.date)
                        {
                            // The same forward-only rule as in the skip dialog; the value is saved
                            // to the profile just below.
                            recvWhenTheReceptionIsManipulate = mailOne.date;
                        }
					}
					// The progress counter and the saved last-received time are updated for every
					// mail that gets this far, even one whose attachment was filtered out, so
					// skipped mails are not offered again.
					sendReceiveStatusObject.Increment();
                    // The percentage is Processing over the mail Total set at the top of this
                    // method.
                    sendReceiveStatusObject.UpdateProgress();

                    UpdateGUIStatus(TransferStatusId.SEND_RECEIVING);
                    // The time is saved after each mail, so a later failure or exception leaves
                    // the profile pointing at the last mail that got this far. A failed save is
                    // only logged.
                    String dtStr = recvWhenTheReceptionIsManipulate.ToString(StaticValues.DATETIME_FORMAT);
                    optionEmailProfile.strLastDateTime = dtStr;
                    if (((IOptionManager)optionManagerObject).SetCfgMfEmailProfile(optionEmailProfile) !=
                        OptionManagement.Return.NoError)
                    {
                        LogObject.Error("TransferOperationExec", "receiveMailGetConfig",
                                                "OptionManagerのEmailProfile情報更新処理失敗");
                    }
                }
                /****************************************************************************************************/
                /* ファイルの受信処理 EndPoint */
                /****************************************************************************************************/
                /****************************************************************************************************/
                /* 受信サーバーに残っているメールを削除する処理 StartPoint */
                /****************************************************************************************************/

                if (serverSave == 0)
                {
                    // A SortedDictionary orders the mails by server message id. Add throws on a
                    // duplicate id, and that exception propagates out of receiveMail.
                    SortedDictionary<int, DSS.Mail.RecvMailParams> mailDictionary = new SortedDictionary<int, DSS.Mail.RecvMailParams>();
                    // Only mails queued after a successful upload are looked up; all others stay
                    // on the server.
                    for (int i = 0; i < processedRecvMailParamsList.Count; i++)
                    {
                        DSS.Mail.RecvMailParams one = processedRecvMailParamsList[i];
                        int messageId = 0;
                        // Mails with no valid positive id are left on the server.
                        if (mailConnect.GetMessageId(one, ref messageId) != DSS.Mail.EnumDSSMailResult.OK
                            || 0 >= messageId)
                        {
                            LogObject.Error("TransferOperationExec", "receiveMail",
                                      "メールサーバのメール削除処理失敗");
                            continue;
                        }
                        // The key is the server message id, so the dictionary keeps the mails in
                        // ascending id order.
                        mailDictionary.Add(messageId, one);
                    }

                    int mailDictionaryCount = mailDictionary.Keys.Count;
                    int[] messageIdArray = new int[mailDictionaryCount];
                    // Keys come out ascending, so mailList below is ordered by message id from low
                    // to high.
                    mailDictionary.Keys.CopyTo(messageIdArray, 0);

                    List<DSS.Mail.RecvMailParams> mailList = new List<DSS.Mail.RecvMailParams>();
                    for (int j = 0; j < mailDictionaryCount; j++)
                    {
                        var key = messageIdArray[j];
                        mailList.Add(mailDictionary[key]);
                    }

                    // Deleting from the highest id downward keeps the lower ids valid on servers
                    // that renumber messages after a delete.
                    for (int i = mailList.Count - 1; i >= 0; i--)
                    {
                        DSS.Mail.RecvMailParams one = mailList[i];

                        // A failed delete is logged and the loop goes on with the next lower id.
                        if (mailConnect.Deletemail(one) !=
                            DSS.Mail.EnumDSSMailResult.OK)
                        {
                            LogObject.Error("TransferOperationExec", "receiveMail",
                                      "メールサーバのメール削除処理失敗");
                        }
                        // Logged for each mail attempted, whether or not the delete call
                        // succeeded.
                        LogObject.Info("TransferOperationExec", "receiveMail",
                                            "Deleted Mail " + one.nMessageID);

                    }
                }
                // Reached after all mails were walked or the loop was cancelled.
                funcResult = TransferResult.Success;

                LogObject.Info("TransferOperationExec", "receiveMail", "Method_End");
            }
            finally
            {
                // Runs on every exit, including early returns and exceptions, so downloaded files
                // left in the temp folder are removed.
                TransferOperationPathAccess.DelTempPath(myModuleType,
                                            MailFTP.Mail,
                                            SendReceiveType.Receive);

                // The outcome is recorded against the last mail handled, so a failed mail's
                // attempt count grows toward the skip prompt above.
                UpdateMailRecvListFile((funcResult == TransferResult.Success), recvMailParamsOne, optionEmailProfile.uiProfileId);
            }
            /****************************************************************************************************/
            /* 受信サーバーに残っているメールを削除する処理 EndPoint */
            /****************************************************************************************************/
            return funcResult;
        }
        #endregion

        #region メールサーバ情報取得
        /// <summary>
        /// メールサーバ情報取得
        /// </summary>
        /// <param name="optionEmailProfile">メール設定情報</param>
        /// <param name="type">送受信種別</param>
        /// <param name="mailConnectionData">メールサーバの取得情報</param>
        private void GetMailServerConfig(
            CfgMfEmailProfile optionEmailProfile,
            SendReceiveType type,
            ref DSS.Mail.MailConnect mailConnectionData)
        {
            // Fills mailConnectionData for the profile. Protocols 1 and 2 read the SMTP or POP
            // settings depending on type, protocol 6 uses the account and profile name, and any
            // other protocol writes the defaults set here.
            LogObject.Info("TransferOperationExec", "GetMailServerConfig", "Method_Start");

            string userName = string.Empty;
            string hostName = string.Empty;
            string mailPassword = string.Empty;
            // Defaults: default port, no SMTP auth, no SSL, mode UseConfigration, empty user, host
            // and password.
            uint port = StaticValues.PORT_DEFAULT;
            bool isSMTPAuth = false;
            DSS.Mail.enumSSLType sslType = DSS.Mail.enumSSLType.SSLType_None;
            DSS.Mail.enumSSLMode sslMode = DSS.Mail.enumSSLMode.UseConfigration;

            if (optionEmailProfile.uiProtocol.Equals(1u) ||
                optionEmailProfile.uiProtocol.Equals(2u))
            {
                //メールプロトコル(POP3/IMAP4)の場合

                #region SMTPサーバ情報取得

                if (type == SendReceiveType.Send)
                {
                    //送信で使用する場合
                    port = optionEmailProfile.clsDetail.uiPortSettingSMTPPort;

                    hostName = optionEmailProfile.strServerInformationOutgoing;

                    // Only 0 and 1 are mapped; any other value leaves SSLType_None. Example: a
                    // stored 2 connects without SSL.
                    if (optionEmailProfile.clsDetail.uiPortSettingSMTPSSL.Equals(0u))
                    {
                        sslType = DSS.Mail.enumSSLType.SSLType_None;
                    }
                    else if (optionEmailProfile.clsDetail.uiPortSettingSMTPSSL.Equals(1u))
                    {
                        sslType = DSS.Mail.enumSSLType.SSLType_SSL;
                    }
                    // The stored number is cast straight to enumSSLMode, so the setting values
                    // must match that enum.
                    sslMode = (DSS.Mail.enumSSLMode)optionEmailProfile.clsDetail.uiPortSettingSMTPSSLMode;

                    // Without outgoing authentication, user name, password and isSMTPAuth keep
                    // their empty and false defaults.
                    if (optionEmailProfile.clsDetail.uiOutgoingServerAuthentication == 1) // 認証する場合
                    {
                        // Setting 1 reuses the receive account and password; setting 2 uses the
                        // separate outgoing account; setting 3 is handled below.
                        if (optionEmailProfile.clsDetail.uiOutgoingServerValue == 1) // 受信サーバと同じ設定を使用する場合
                        {
                            userName = optionEmailProfile.strAccountName;
                            mailPassword = optionEmailProfile.strPassword;
                            isSMTPAuth = true;

                        }
                        else if (optionEmailProfile.clsDetail.uiOutgoingServerValue == 2) // 送信用の個別設定を使用
                        {
                            userName = optionEmailProfile.clsDetail.strOutgoingServerName;
                            mailPassword = optionEmailProfile.clsDetail.strOutgoingServerPass;
                            isSMTPAuth = true;

                        }
                        else if (optionEmailProfile.clsDetail.uiOutgoingServerValue == 3)  //POP3の受信サーバ設定を使用する場合
                        {
                            // With setting 3 the incoming server is test-connected only for
                            // protocol 1 and its result is not used; user, password and isSMTPAuth
                            // stay at their defaults in both cases.
                            if (optionEmailProfile.uiProtocol.Equals(1u))
                            {
                                connectIncommingServer(optionEmailProfile);
                            }
                        }

                    }
                    #endregion
                }
                else if (type == SendReceiveType.Receive)
                {
                    #region POP3,IMAP4受信サーバ情報取得
                    // POP port and SSL fields are used for both protocol 1 and protocol 2 when
                    // receiving.
                    port = optionEmailProfile.clsDetail.uiPortSettingPOPPort;

                    hostName = optionEmailProfile.strServerInformationIncomming;

                    if (optionEmailProfile.clsDetail.uiPortSettingPOPSSL.Equals(0u))
                    {
                        sslType = DSS.Mail.enumSSLType.SSLType_None;
                    }
                    else if (optionEmailProfile.clsDetail.uiPortSettingPOPSSL.Equals(1u))
                    {
                        sslType = DSS.Mail.enumSSLType.SSLType_SSL;
                    }

                    // The same direct enum cast as for SMTP, so the POP setting values must line
                    // up with enumSSLMode.
                    sslMode = (DSS.Mail.enumSSLMode)optionEmailProfile.clsDetail.uiPortSettingPOPSSLMode;

                    userName = optionEmailProfile.strAccountName;
                    mailPassword = optionEmailProfile.strPassword;

                    #endregion
                }
            }
            else if (optionEmailProfile.uiProtocol.Equals(6u))
            {
                // Outlookの送受信の場合
                userName = optionEmailProfile.strAccountName;
                mailPassword = optionEmailProfile.strPassword;
                // For protocol 6 the host field carries the profile name, and sslMode keeps its
                // default.
                hostName = optionEmailProfile.strProfileName;
                port = StaticValues.PORT_DEFAULT;
                sslType = DSS.Mail.enumSSLType.SSLType_None;
            }
            // Written through the ref parameter, so the caller's variable holds these values after
            // the call.
            mailConnectionData.userName = userName;
            mailConnectionData.hostName = hostName;
            mailConnectionData.SetSSLParam(sslType, sslMode);
            mailConnectionData.port = port;
            mailConnectionData.isSMTPAuth = isSMTPAuth;
            mailConnectionData.password = mailPassword;

            LogObject.Info("TransferOperationExec", "GetMailServerConfig", "Method_End");
        }
        #endregion

        #region 受信サーバ接続確認
        /// <summary>
        /// POP3,IMAP4サーバに送信処理が接続出来るか確認
        /// </summary>
        /// <param name="optionEmailProfile">メール設定情報</param>
        private TransferResult connectIncommingServer(CfgMfEmailProfile optionEmailProfile)
        {
            // Connects to the incoming server as ePOP and disconnects again, sending
            // SEND_CONNECTING first and a failure status on error, so these events reach the UI
            // even when called from the Connect test path.
            LogObject.Info("TransferOperationExec", "connectIncommingServer", "Method_Start");

            OptionManager optionManagerObject = OptionManagerObject;

            DSS.Mail.DSSMail dssMailconnectionObject = null;
            ChangeStatusbarSettingEventArgs statusBarEventOne = new ChangeStatusbarSettingEventArgs();

            UpdateGUIStatus(TransferStatusId.SEND_CONNECTING);

            // Always ePOP; the only caller in this class calls it for protocol 1.
            DSS.Mail.EnumMailType mailServerType = DSS.Mail.EnumMailType.ePOP;

            DSS.Mail.MailConnect mailConnectionData = new DSS.Mail.MailConnect();

            GetMailServerConfig(optionEmailProfile, SendReceiveType.Receive, ref mailConnectionData);

            dssMailconnectionObject = new DSS.Mail.DSSMail();

            DSS.Mail.EnumDSSMailResult mailResult = dssMailconnectionObject.Connect(mailServerType, mailConnectionData);

            if (mailResult != DSS.Mail.EnumDSSMailResult.OK)
            {
                // The failure status carries the mail library's last error code and text.
                UpdateFailedGUIStatus(mailResult, dssMailconnectionObject.GetLatestLibErrorCode,
                          dssMailconnectionObject.GetLatestLibErrorText);

                int e_r5 = -99986;

                LogObject.Error("TransferOperationExec", "connectIncommingServer",
                                     "メールサーバへのConnectに失敗");

                // Same raw numeric code as a failed connect in connectMailProcess.
                return (TransferResult)e_r5;
            }
            try
            {
                if (dssMailconnectionObject.Disconnect() !=
                    DSS.Mail.EnumDSSMailResult.OK)
                {
                    LogObject.Error("TransferOperationExec", "connectIncommingServer",
                                         "メールサーバ接続の切断処理失敗");

                }
            }
            catch (Exception e)
            {
                LogObject.Error("TransferOperationExec", "connectIncommingServer",
                                     "メールサーバの切断時に例外");
                LogObject.Fatal("TransferOperationExec", "connectIncommingServer",
                                     "メールサーバの切断時：", e);
            }
            finally
            {
                if (optionEmailProfile != null)
                {
                    optionEmailProfile = null;
                }
                if (dssMailconnectionObject != null)
                {
                    dssMailconnectionObject = null;
                }
            }

            int funcResult = 0;

            LogObject.Info("TransferOperationExec", "connectIncommingServer", "Method_End");

            return (TransferResult)funcResult;
        }
        #endregion
        #region メールプロファイル設定取得

        /// <summary>
        /// メールプロファイル設定取得
        /// </summary>
        /// <param name="optionManagerObject">optionManagerObject</param>
        /// <param name="optionEmailProfile"></param>
        /// <returns></returns>
        private TransferResult GetEmailDefaultProfile(
            OptionManager optionManagerObject,
            out CfgMfEmailProfile optionEmailProfile)
        {
            // Picks the profile flagged as default. The results are, in order: list read failed,
            // list empty, a default found (Success), no default flagged.
            LogObject.Info("TransferOperationExec", "GetEmailDefaultProfile", "Method_Start");

            TransferResult funcResult = TransferResult.Error;

            ArrayList optionEmailProfileList = new ArrayList();

            optionEmailProfile = null;
            if (((IOptionManager)optionManagerObject).GetCfgMfEmailProfileList(ref optionEmailProfileList)
                != OptionManagement.Return.NoError)
            {
                funcResult = TransferResult.E_Invalid_OptionManager_EmailProfileList;

                LogObject.Error("TransferOperationExec", "GetEmailDefaultProfile",
                                     "OptionManagerのEmailProfileList情報取得処理失敗");

                return funcResult;
            }
            if (optionEmailProfileList.Count == 0)
            {
                funcResult = TransferResult.E_Invalid_EmptyEmailProfile;

                LogObject.Error("TransferOperationExec", "GetEmailDefaultProfile",
                                     "OptionManagerのEmailProfileList情報のデータが存在しない");

                return funcResult;
            }

            // The first profile with uiProfileDefault equal to 1 wins. Example: three profiles
            // with the second and third flagged return the second.
            foreach (CfgMfEmailProfile data in optionEmailProfileList)
            {
                if (data.uiProfileDefault.Equals(1u))
                {
                    optionEmailProfile = data;
                    funcResult = TransferResult.Success;

                    return funcResult;
                }
            }

            // Any pass that finishes the loop leaves funcResult at Error, so this branch runs
            // whenever no default was found; Method_End is logged only on this path.
            if (funcResult == TransferResult.Error)
            {
                funcResult = TransferResult.E_Invalid_EmptyDefaultEmailProfile;

                LogObject.Error("TransferOperationExec", "GetEmailDefaultProfile",
                                    "デフォルト設定されているプロファイルが存在しない");
            }

            LogObject.Info("TransferOperationExec", "GetEmailDefaultProfile", "Method_End");

            return funcResult;
        }

        #endregion
        #region Decrypt - ファイルの復号

        /// <summary>
        /// ファイルの復号
        /// </summary>
        /// <param name="dest"></param>
        /// <param name="source"></param>
        /// <param name="password"></param>
        /// <returns></returns>
        private TransferResult Decrypt(ref String dest, String source, String password, bool olmencFlg)
        {
            // olmencFlg selects MailAttachedFileCrypt; otherwise DssCryptMulti.DecryptFile is
            // used. A non-success result from either gives E_Encrypt.
            LogObject.Info("TransferOperationExec", "Decrypt", "Method_Start");

            DSS.WorkflowLib.MailAttachedFileCrypt crypt = new DSS.WorkflowLib.MailAttachedFileCrypt();

            //OLMENCであるかどうかを判定
            if (olmencFlg)
            {
                if (crypt.Decrypt(ref dest, source, password) != ResultCode.SUCCESS)
                {
                    LogObject.Error("TransferOperationExec", "Decrypt", "MailAttachedFileCryptのDecrypt処理失敗");
                    return TransferResult.E_Encrypt;
                }

            }
            else
            {
                DssProgressFunc dssProgressFunc = null;

                // Called with no progress callback; any nonzero return counts as failure.
                if (DssCryptMulti.DecryptFile(dest, source,
                                              password, dssProgressFunc,
                                              0, false) != 0)
                {
                    LogObject.Error("TransferOperationExec", "Decrypt", "DssCryptのDecryptFile処理失敗");
                    return TransferResult.E_Encrypt;
                }
            }

            int funcResult = 0;
            LogObject.Info("TransferOperationExec", "Decrypt", "Method_Start");

            return (TransferResult)funcResult;

        }

        #endregion

        #region Decryptで生成されたOLMENCの付いているパスに直す
        /// <summary>
        /// Decryptで生成されたOLMENCの付いているパスに直す
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        private string DecryptRename(string path)
        {
            // Example: a path ending in REC.$DS2 has extension .$DS2, which becomes .DS2, giving
            // REC.DS2 in the same folder. A name whose extension lacks ".$" is returned with the
            // same parts.
            string dest = path;

            string extension = Path.GetExtension(dest);
            //暗号化の拡張子には「.$」がついているため、除去しておく
            extension = extension.Replace(".$", ".");

            //フルパス名を作成
            dest = Path.Combine(Path.GetDirectoryName(dest), Path.GetFileNameWithoutExtension(dest) + extension);
            return dest;

        }
        #endregion

        #region 復号後の管理ファイルの情報を修正
        /// <summary>
        /// Marks the management file for path as not encrypted and renames the file it names. It
        /// returns false for an empty path, when loading fails, or when validation or saving
        /// throws, since the catch swallows the exception.
        /// </summary>
        private bool UpdateManageFileOfDecrypt(string path)
        {
            if (String.IsNullOrEmpty(path))
            {
                return false;
            }
            DictationXMLLib.DictationXML dictationXml = new DictationXMLLib.DictationXML(path);
            bool retBool = false;
            // The lock is held across load and save and released even when saving fails.
            dictationXml.Lock();

            // When loading fails nothing is changed, but Unlock below still runs.
            if (dictationXml.LoadFromManageFile())
            {
                try
                {
                    dictationXml.IsEncrypted = false;
                    dictationXml.FileName = System.IO.Path.GetFileName(path);
                    dictationXml.ValidateDictationXML("UpdateManageFileOfDecrypt");
                    dictationXml.Save();
                    retBool = true;
                }
                catch (Exception)
                {
                }
            }

            dictationXml.Unlock();
            return retBool;
        }
        #endregion

        #region メールを受信	- GetMail
        /// <summary>
        /// GetMail
        /// </summary>
        /// <param name="optionManagerObject"></param>
        /// <returns></returns>
        private TransferResult GetMail(
            OptionManager optionManagerObject)
        {
            // Whole mail receive for one run. It resets status, picks the default profile,
            // connects, lists the mails and passes them to receiveMail; the inner finally
            // disconnects and the outer finally sends the XML caution and SEND_FINISHED statuses
            // on every path.
            LogObject.Info("TransferOperationExec", "receiveMailGetConfig", "Method_Start");

            CfgMfEmailProfile optionEmailProfile = null;
            /* メール通信状況をリセットする */
            transferOperationStatus.Clear();
            sendReceiveStatusObject.Clear();
            TransferResult funcResult = TransferResult.Error;
            DSS.Mail.EnumDSSMailResult mailResult = DSS.Mail.EnumDSSMailResult.NG_DEFAULT;

            // The kind fields are set before SEND_INIT so the first event already reports a mail
            // receive and the right auto/manual mode.
            _errStatus.SendRecv = TransferOperationGuiTxtTank.eSendRecv.recv;
            _errStatus.AutoManual_boolAuto = IsExecAutomatic;
            _errStatus.MailFtp = TransferOperationGuiTxtTank.eMailFtp.mail;

            _errStatus.SendRecv = TransferOperationGuiTxtTank.eSendRecv.recv;
            //送受信ステータスを初期状態に同期する。
            UpdateGUIStatus(TransferStatusId.SEND_INIT);


            try
            {

                // Without a default profile no connection is attempted, and the outer finally
                // still reports SEND_FINISHED.
                TransferResult resultGetEmailProfile = GetEmailDefaultProfile(optionManagerObject, out optionEmailProfile);

                if (resultGetEmailProfile != TransferResult.Success)
                {
                    // The profile error code is returned, while the status shown is
                    // ETraOptionmanagerAccessError.
                    funcResult = GetErrorReturnValue(resultGetEmailProfile);
                    UpdateFailedGUIStatus(EnumDSSTransfer.ETraOptionmanagerAccessError);

                    return funcResult;
                }

                // Stored so error text can name the profile used.
                _errStatus.ProfileName = optionEmailProfile.strProfileName;

                // 1 means keep mail on the server; GetConnectMailType overwrites it only for
                // protocols 1 and 2.
                uint serverSave = 1;
                DSS.Mail.EnumMailType mailServerType = GetConnectMailType(optionEmailProfile, ref serverSave);
                LogObject.Debug("■■■", "□□□", "DSSMaiインスタンス生成開始");
                DSS.Mail.DSSMail mailConnect = new DSS.Mail.DSSMail();
                LogObject.Debug("■■■", "□□□", "DSSMaiインスタンス生成終了");

                try
                {
                    DSS.Mail.MailConnect mailConnectionData = default(DSS.Mail.MailConnect);
                    // Filled as for a receive: POP settings for protocols 1 and 2, account and
                    // profile name for protocol 6.
                    GetMailServerConfig(optionEmailProfile, SendReceiveType.Receive, ref mailConnectionData);

                    //OAuthクラスでの判定処理
                    mailConnectionData.IsOutlook = DSSMailOAuth.OAuthOutlook.GetInstance().IsUseOAuthCertification(optionEmailProfile.uiWebMailType, optionEmailProfile.clsDetail.uiOAuth);
                    
                    // Sent just before the connect attempt; RecvMailList sends this status again
                    // after each folder.
                    UpdateGUIStatus(TransferStatusId.SEND_CONNECTING);

                    DSS.Mail.RecvMailParamses recvMailParamsesObject;

                    // A target inbox list is given only for eOutlook and only when the profile has
                    // selected inboxes; otherwise none is set.
                    if (mailServerType == DSS.Mail.EnumMailType.eOutlook)
                    {
                        LogObject.Debug("■■■", "□□□", "Outlook 受信Box設定開始");
                        if (optionEmailProfile.arrSelectedInbox != null && optionEmailProfile.arrSelectedInbox.Count != 0)
                        {
                            String[] targetInbox = optionEmailProfile.arrSelectedInbox.ToArray();
                            mailConnect.SetTargetInboxKeyList(ref targetInbox);
                        }
                        LogObject.Debug("■■■", "□□□", "Outlook 受信Box設定終了");
                    }

                    LogObject.Debug("■■■", "□□□", "mailサーバに接続開始");
                    // A failed connect returns E_Invalid_Mail_Connect; the inner finally still
                    // calls Disconnect and the outer finally sends SEND_FINISHED.
                    mailResult = mailConnect.Connect(mailServerType, mailConnectionData);
                    if (mailResult != DSS.Mail.EnumDSSMailResult.OK)
                    {
                        UpdateFailedGUIStatus(mailResult, mailConnect.GetLatestLibErrorCode, mailConnect.GetLatestLibErrorText);

                        funcResult = TransferResult.E_Invalid_Mail_Connect;

                        LogObject.Error("TransferOperationExec", "receiveMailGetConfig",
                                            "メールサーバへのConnectに失敗");

                        return funcResult;
                    }
                    LogObject.Debug("■■■", "□□□", "mailサーバに接続終了");

                    //メール受信処理用に設定された構造体のオブジェクト生成
                    recvMailParamsesObject = new DSS.Mail.RecvMailParamses();

                    //メール・リストを取得
                    funcResult = RecvMailList(mailConnect, optionEmailProfile,
                                          ref recvMailParamsesObject);

                    // A cancel during listing counts as success; the user-cancel status is shown
                    // either way.
                    if (funcResult != TransferResult.Success)
                    {
                        // Cancel is checked after a failed listing, because RecvMailList reports a
                        // cancel as Error.
                        if (ReceiveCancelFlag)
                        {
                            LogObject.Info("TransferOperationExec", "receiveMailGetConfig",
                               "RecvMailList cansel");
                            funcResult = TransferResult.Success;
                            UpdateFailedGUIStatus(EnumDSSTransfer.ETraUserCansel);
                        }
                        else
                        {
                            UpdateFailedGUIStatus(EnumDSSTransfer.ETraUserCansel);
                            funcResult = TransferResult.E_Invalid_Mail_RecvList;
                            LogObject.Error("TransferOperationExec", "receiveMailGetConfig",
                                                "メールサーバからのRecvlistの取得失敗");

                        }
                        return funcResult;
                    }

                    // With no mails listed, receiveMail is not called and the run ends as Success.
                    if (0 < recvMailParamsesObject.Count)
                    {
                        LogObject.Debug("■■■", "□□□", "mailサーバからメール受信開始");

                        // serverSave decides whether accepted mails are deleted from the server
                        // when receiveMail finishes.
                        TransferResult receiveMailResult = receiveMail(recvMailParamsesObject, mailConnect,
                                                                 optionEmailProfile, serverSave);
                        LogObject.Debug("■■■", "□□□", "mailサーバからメール受信終了");

                        if (receiveMailResult != TransferResult.Success)
                        {
                            LogObject.Error("TransferOperationExec", "receiveMailGetConfig",
                                                "receiveMail処理失敗");

                            // A receiveMail failure is the one error from the listing stage onward
                            // that leaves with its own code.
                            return receiveMailResult;
                        }
                    }
                }
                catch (Exception e)
                {
                    LogObject.Error("TransferOperationExec", "receiveMailGetConfig", "メール受信時に例外");
                    LogObject.Fatal("TransferOperationExec", "receiveMailGetConfig", "メール受信時：", e);
                    UpdateFailedGUIStatus(EnumDSSTransfer.ETraExceptionError);
                    funcResult = TransferResult.E_Invalid;
                }
                finally
                {
                    // Runs after every connect attempt, including a failed one; a failed
                    // disconnect sends its own failure status.
                    mailResult = mailConnect.Disconnect();
                    if (mailResult != DSS.Mail.EnumDSSMailResult.OK)
                    {
                        UpdateFailedGUIStatus(mailResult, mailConnect.GetLatestLibErrorCode, mailConnect.GetLatestLibErrorText);

                        LogObject.Error("TransferOperationExec", "receiveMailGetConfig",
                                            "メールサーバ接続の切断処理失敗");

                    }
                }
            }
            finally
            {
                // Runs on every exit, so the UI always gets SEND_FINISHED, after the XML caution
                // when failed management files were recorded.
                if (0 < _aryFaildManageFileName.Count)
                {
                    UpdateFailedGUIStatus(EnumDSSTransfer.ETraFailedXMLCaution);
                }
                // CreateEventUpdatedStatusbar maps this status to 100 percent.
                UpdateGUIStatus(TransferStatusId.SEND_FINISHED);
            }
            // The exceptions and errors caught above still end as Success here; only early returns
            // carry an error code out.
            funcResult = TransferResult.Success;

            LogObject.Info("TransferOperationExec", "receiveMailGetConfig", "Method_End");

            return funcResult;
        }

        #endregion

        private TransferResult RecvMailList(DSS.Mail.DSSMail mailConnect, CfgMfEmailProfile optionEmailProfile,
                                  ref DSS.Mail.RecvMailParamses recvMailParamsesObject)
        {
            // The same stored last-received time as in receiveMail; only mails from that time
            // onward are asked for. MinValue asks for all mails.
            DateTime recvWhenTheReceptionIsManipulate = DateTime.MinValue;
            if (!optionEmailProfile.strLastDateTime.Equals(String.Empty))
            {
                LogObject.Info("TransferOperationExec", "RecvMailList", "LastDate:" + optionEmailProfile.strLastDateTime);
                recvWhenTheReceptionIsManipulate = DateTime.ParseExact(optionEmailProfile.strLastDateTime, StaticValues.DATETIME_FORMAT, null);
            }

            LogObject.Debug("■■■", "□□□", "受信するフォルダ一覧の取得開始");
            DSS.Mail.EnumDSSMailResult mailResult;
            // Starts empty, so if SearchList leaves it unchanged, Total becomes 0 and no folder is
            // read.
            string[] targets = new string[0];
            // With no OK result from SearchList, no folder is listed and the result is Error.
            mailResult = mailConnect.SearchList(ref targets);
            LogObject.Debug("■■■", "□□□", "受信するフォルダ一覧の取得終了:" + targets.Length);

            TransferResult result;
            // The counters restart here for the folder count; receiveMail later resets them for
            // the mail count.
            sendReceiveStatusObject.Clear();
            // Example: three folders give steps of about 33, 67 and 100 percent as each folder is
            // listed.
            sendReceiveStatusObject.Total = targets.Length;
            if (mailResult == DSS.Mail.EnumDSSMailResult.OK)
            {
                // mailResult is overwritten by each folder's Recvlist, so the value tested after
                // the loop is the one from the last folder listed.
                foreach (string target in targets)
                {
                    // A cancel is checked before each folder; the folder being listed can also
                    // stop early through the callback below.
                    if (ReceiveCancelFlag)
                    {
                        break;
                    }

                    LogObject.Debug("■■■", "□□□", "フォルダ毎に指定時以降のメッセージ取得開始:" + target + ":" + recvWhenTheReceptionIsManipulate);
                    // The callback lets the library stop a long listing when cancel is requested;
                    // it is cleared afterwards so no stale delegate stays attached.
                    mailConnect.CheckRecvlistCancel = CheckRecvlistCancel;
                    // The same collection object is passed for every folder, so mails from all
                    // folders end up in one collection for receiveMail.
                    mailResult = mailConnect.Recvlist(target, ref recvMailParamsesObject, recvWhenTheReceptionIsManipulate);
                    mailConnect.CheckRecvlistCancel = null;
                    LogObject.Debug("■■■", "□□□", "フォルダ毎に指定時以降のメッセージ取得終了" + recvMailParamsesObject.Count);

                    sendReceiveStatusObject.Increment();
                    sendReceiveStatusObject.UpdateProgress();
                    UpdateGUIStatus(TransferStatusId.SEND_CONNECTING);
                }
            }

            // A cancel yields Error even when every folder listed, and GetMail turns that into
            // Success with the cancel status.
            if (ReceiveCancelFlag)
            {
                result = TransferResult.Error;
            }
            else if (mailResult == DSS.Mail.EnumDSSMailResult.OK)
            {
                result = TransferResult.Success;
            }
            else
            {
                result = TransferResult.Error;
            }

            return result;
        }

        #region CheckRecvlistCancel(GetMailから呼ばれる）
        /// <summary>
        /// CheckRecvlistCancel(GetMailから呼ばれる）
        /// </summary>
        /// <returns></returns>
        private bool CheckRecvlistCancel()
        {
            // Handed to the mail library during Recvlist, so it is read on the worker thread.
            return this.ReceiveCancelFlag;
        }
        #endregion CheckRecvlistCancel

        #region GetMailのエラーソース用コードチェック処理
        /// <summary>
        /// GetMailのエラーコード用チェック処理
        /// </summary>
        /// <param name="resultGetEmailProfile"></param>
        /// <returns></returns>
        private TransferResult GetErrorReturnValue(TransferResult resultGetEmailProfile)
        {
            // Every branch returns its argument unchanged; the method's only other effect is the
            // error log line.
            TransferResult funcResult = TransferResult.Error;

            if (resultGetEmailProfile == TransferResult.E_Invalid_OptionManager_EmailProfileList)
            {
                funcResult = resultGetEmailProfile;
            }
            else if (resultGetEmailProfile == TransferResult.E_Invalid_EmptyEmailProfile)
            {
                funcResult = resultGetEmailProfile;
            }
            else if (resultGetEmailProfile == TransferResult.E_Invalid_EmptyDefaultEmailProfile)
            {
                funcResult = resultGetEmailProfile;
            }
            else
            {
                funcResult = resultGetEmailProfile;
            }

            LogObject.Error("TransferOperationExec", "receiveMailGetConfig",
                                "GetEmailDefaultProfile処理失敗");
            return funcResult;
        }
        #endregion GetMailのエラーソース用コードチェック処理

        #region GetMailにてメール接続を実施する前に必要な情報回収プロトコルによってMAILTypeとserverSaveFlagのを得る
        /// <summary>
        /// Maps uiProtocol 1 to ePOP, 2 to eIMAP4 and 6 to eOutlook; any other value gives
        /// eEnumMailTypeDefaultValue and leaves serverSave as passed in.
        /// </summary>
        private static DSS.Mail.EnumMailType GetConnectMailType(CfgMfEmailProfile optionEmailProfile, ref uint serverSave)
        {
            DSS.Mail.EnumMailType mailServerType = DSS.Mail.EnumMailType.eEnumMailTypeDefaultValue;
            switch (optionEmailProfile.uiProtocol)
            {
                case 1:
                    mailServerType = DSS.Mail.EnumMailType.ePOP;
                    // Only POP3 and IMAP4 read the keep-on-server setting; Outlook keeps the
                    // caller's default of 1, so nothing is ever deleted for it.
                    serverSave = optionEmailProfile.clsDetail.uiDeliveryServerSave;
                    break;
                case 2:
                    mailServerType = DSS.Mail.EnumMailType.eIMAP4;
                    serverSave = optionEmailProfile.clsDetail.uiDeliveryServerSave;
                    break;
                case 6:
                    mailServerType = DSS.Mail.EnumMailType.eOutlook;
                    break;
            }
            return mailServerType;
        }
        #endregion GetMailにてメール接続を実施する前に必要な情報回収プロトコルによってMAILTypeとserverSaveFlagのを得る

        #region メール受信用リストファイルを更新する
        /// <summary>
        /// メール受信用リストファイルを更新する
        /// </summary>
        /// <param name="isTrue">受信に成功したかどうか</param>
        /// <param name="mailOne"></param>
        private void UpdateMailRecvListFile(bool isTrue, DSS.Mail.RecvMailParams mailOne, uint uiProfileId)
        {
            // A new MailRecvListFile is created per call; the outcome is stored under the profile
            // id. The finally in receiveMail may pass a null mail when no mail reached the
            // download stage.
            MailRecvListFile mailRecvListFileClass = new MailRecvListFile();
            mailRecvListFileClass.SetLastMail(uiProfileId, isTrue, mailOne);

        }
        #endregion メール受信用リストファイルを更新する

        #region メール受信用リストにメールデータがすでにあるか調べる
        /// <summary>
        /// メール受信用リストにメールデータがすでにあるか調べる
        /// </summary>
        /// <param name="mailOne"></param>
        /// <returns></returns>
        private uint GetMailRecvListDataCount(DSS.Mail.RecvMailParams mailOne, uint uiProfileId)
        {
            // The count read here is the attempt count that receiveMail compares against 3 before
            // asking to skip a mail.
            MailRecvListFile mailRecvListFileClass = new MailRecvListFile();
            return mailRecvListFileClass.GetLastMailCount(uiProfileId, mailOne);
        }
        #endregion メール受信用リストにメールデータがすでにあるか調べる

        #endregion

        #region protected イベント
        //共通関数
        /// <summary>
        /// 変更用Eventハンドラ
        /// </summary>
        public event TransferEventHandler ChangeStatusbarSetting;

        /// <summary>
        /// 動作スレッドとの調整用Formのプロパティ
        /// </summary>
        protected Control InvokeControl { get { return invokeControl; } }
        /// <summary>
        /// Readonly and created in the constructor; Terminate disposes it, after which each Invoke
        /// throws and the status update is only logged.
        /// </summary>
        private readonly Control invokeControl;

        /// <summary>
        /// ステータスバー表示変更と表示データへの格納処理
        /// </summary>
        /// <param name="e"></param>
        protected virtual void CreateEventUpdatedStatusbar(ChangeStatusbarSettingEventArgs e)
        {
            // A finished run shows 100 percent even when not every mail was counted. Example: 7 of
            // 10 mails gives 70 during the run and 100 once the status is SEND_FINISHED.
            int progress = 0;
            // A finished run always shows 100%, even when some items were skipped.
            if (transferOperationStatus.StatusId == TransferStatusId.SEND_FINISHED
                &&
                sendReceiveStatusObject.GetProgress() < 100
            )
            {
                progress = 100;
            }
            else
            {
                progress = sendReceiveStatusObject.GetProgress();
            }

            // The event also carries the automatic flag, the send/receive mode and the mail flag
            // held in this instance's fields.
            e.UpdatedEventArgs(transferOperationStatus.StatusId, progress,
                                     transferOperationStatus.GetDetailMessageString(),
                                     this.IsExecAutomatic, _eSendAndRecv, _email
                                     );
            // Invoke happens only when there are subscribers; without any, only the event
            // arguments are updated.
            if (ChangeStatusbarSetting != null)
            {
                // Invoke blocks the worker until the UI thread has handled the event.
                invokeControl.Invoke
                    (new TransferEventHandler(ChangeStatusbarInvoke),
                     new object[] { this, e });
            }
        }
        /// <summary>
        /// 変更用Invokeハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ChangeStatusbarInvoke(object sender, ChangeStatusbarSettingEventArgs e)
        {
            // Checked again on the UI thread because handlers may have been removed while the call
            // waited to run.
            if (ChangeStatusbarSetting != null)
            {
                ChangeStatusbarSetting(sender, e);
            }
        }

        #endregion

        #region メール受信 - UpdateGUIStatus - ステータス更新イベントで呼ばれるイベント
        /// <summary>
        /// メール受信 - UpdateGUIStatus - ステータス更新イベントで呼ばれるイベント
        /// </summary>
        /// <param name="status"></param>
        private void UpdateGUIStatus(TransferStatusId status)
        {
            // A plain status carries no error code, so only SEND_START, SEND_FAILED and
            // SEND_FAILED_DLG_AUTOOPEN change the error state in the main overload.
            UpdateGUIStatus(status, null, 0, string.Empty);
        }
        private void UpdateFailedGUIStatus(object r5errorcode)
        {
            // Error code only, with library code 0 and empty library text.
            UpdateFailedGUIStatus(r5errorcode, 0, string.Empty);
        }
        private void UpdateFailedGUIStatus(object r5errorcode, int liberrorcode, string liberrormessage)
        {
            // Converts the library's int code to uint; in the default unchecked context a negative
            // code wraps, so -1 becomes 4294967295.
            UpdateFailedGUIStatus(r5errorcode, (uint)liberrorcode, liberrormessage);
        }

        /// <summary>
        /// Decides whether a failure status should open its error dialog without user action.
        /// </summary>
        private bool IsAutoOpenErrorCode(object r5errorcode) //エラーダイアログを自動で開く対象か
        {
            bool ret = false;
            // Only the CONFIG_AUTHENTICATE mail result opens the dialog automatically; every other
            // code yields SEND_FAILED.
            if ((DSS.Mail.EnumDSSMailResult)r5errorcode == DSS.Mail.EnumDSSMailResult.CONFIG_AUTHENTICATE)
            {
                ret = true;
            }
            return ret;
        }

        private void UpdateFailedGUIStatus(object r5errorcode, uint liberrorcode, string liberrormessage)
        {
            // The failure status sent to the UI is chosen here from the code alone.
            TransferStatusId dlg = TransferStatusId.SEND_FAILED;

            if (IsAutoOpenErrorCode(r5errorcode))
            {
                dlg = TransferStatusId.SEND_FAILED_DLG_AUTOOPEN;
            }
            UpdateGUIStatus(dlg, r5errorcode, liberrorcode, liberrormessage);
        }

        private void UpdateGUIStatus(TransferStatusId status, object r5errorcode, uint liberrorcode, string liberrormessage)
        {
            // Any exception in building or delivering the status, including one thrown by a UI
            // handler, is caught and logged, so status reporting never stops a receive.
            try
            {
                ChangeStatusbarSettingEventArgs statusBarEventOne = new ChangeStatusbarSettingEventArgs();
                statusBarEventOne.changeStatus = status;
                // SEND_START resets the error flag, code, progress and failed file list for the
                // new run.
                if (TransferStatusId.SEND_START == status)
                {
                    _errStatus.IsErrorOccured = false;
                    _errStatus.r5errorcode = 0;

                    sendReceiveStatusObject.Clear();

                    _aryFaildManageFileName.Clear();
                }
                else if (TransferStatusId.SEND_FAILED == status ||
                    TransferStatusId.SEND_FAILED_DLG_AUTOOPEN == status)
                {
                    _errStatus.IsErrorOccured = true;
                    // A null code becomes 0; any other value must be a boxed uint-compatible enum,
                    // or the unbox throws and is logged by the catch.
                    _errStatus.r5errorcode = r5errorcode == null ? 0u : (uint)r5errorcode;
                    object fileNameMapsOrNull = null;
                    // Only the XML caution code attaches the failed file list to the error text;
                    // other codes pass null.
                    if ((EnumDSSTransfer)r5errorcode == EnumDSSTransfer.ETraFailedXMLCaution)
                    {
                        fileNameMapsOrNull = _aryFaildManageFileName;
                    }
                    // The dialog text is built from the error code, the library's code and text,
                    // and the file list when present.
                    statusBarEventOne.changeDialogMessage = _errStatus.GetR5TransferErrorText(
                        r5errorcode, liberrorcode, liberrormessage,
                        fileNameMapsOrNull);
                }
                // Stays false from the first failure until the next SEND_START. Example: a failed
                // download followed by SEND_FINISHED still reports not all successful.
                statusBarEventOne.IsAllSuccess = !_errStatus.IsErrorOccured;
                statusBarEventOne.extendstatus = _errStatus.r5errorcode;

                // Progress comes from the shared counters as they stand at this moment.
                statusBarEventOne.changeProgress = sendReceiveStatusObject.GetProgress();



                // Field value 0 maps to automatic, Send and mail; any other value maps to manual,
                // Receive and not mail.
                statusBarEventOne.IsExecAutomatic = (0 == (int)_errStatus.AutoManual) ? true : false;
                // The event's mode comes from _errStatus, not from _eSendAndRecv, so it reflects
                // what GetMail set there.
                statusBarEventOne.eSendAndRecv = (0 == (int)_errStatus.SendRecv) ? TransferMode.Send : TransferMode.Recv;
                statusBarEventOne.IsMail = (0 == (int)_errStatus.MailFtp) ? true : false;
                // Invoke runs the handler on the control's thread and waits for it, so this worker
                // pauses until the UI has handled the status.
                invokeControl.Invoke(
                    new TransferEventHandler(ChangeStatusbarInvoke),
                    new object[] { this, statusBarEventOne });
            }
            catch (Exception e)
            {
                LogObject.Error("TransferOperationGuiTxtTank", "UpdateGUIStatus", "StatusBar更新時のエラー", e);
            }
        }
        /// <summary>
        /// Error and kind state for the current run, created in the constructor and read by every
        /// status update.
        /// </summary>
        TransferOperationGuiTxtTank _errStatus;
        #endregion
    }
}
