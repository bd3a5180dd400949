/*
 * Runs automatic mail receiving in the background at an interval given in minutes. For Recv or
 * All, StartProcess clears the cancel flag, starts a named thread that only sleeps for one
 * interval, and launches ThreadReceiveProcess asynchronously through a delegate. That loop calls
 * TransferOperationExec.myInstance.StartTransferOperation in Auto mode once right away and then
 * after every interval. Terminate sets the cancel flag, bumps a generation number so a running
 * loop ends at its next check, and aborts the static thread. Send mode performs no work in
 * Initialize, StartProcess or Terminate.
 */
namespace DSS.TransferOperationLib
{
    using System.Threading;

    /// <summary>
    /// 送受信Thread用のクラス
    /// </summary>
    public class SRThread
    {
        /// <summary>自動送信間隔</summary>
        private uint sendingInterval;
        /// <summary>自動受信間隔</summary>
        private uint receivingInterval;
        /// <summary>送信キャンセル</summary>
        private bool sendCancel;
        /// <summary>受信キャンセル</summary>
        private bool receiveCancel;
        /// <summary>受信用スレッド</summary>
        public static Thread receiveThreading;
        /// <summary>受信時のスレッド処理</summary>
        private ThreadReceiveAsync receiveProcess;
        /// <summary>受信処理の世代番号</summary>
        private int receiveGeneration;

        /// <summary>
        /// 送信インターバルタイム
        /// </summary>
        public uint SendingIntervalTime
        {
            get { return this.sendingInterval; }
            set { this.sendingInterval = value; }
        }

        /// <summary>
        /// 送信インターバルタイム単位：ミリ秒
        /// </summary>
        public int SendingIntervalTimeMinute
        {
            // Converts minutes to milliseconds using MINUTE_DEFAULT 60 and SECOND_DEFAULT 1000, so
            // 5 gives 300000. The product is formed in long, and the cast to int keeps it exact
            // only up to 35791 minutes.
            get { return (int)((long)this.sendingInterval * StaticValues.MINUTE_DEFAULT * StaticValues.SECOND_DEFAULT); }
        }

        /// <summary>
        /// 受信インターバルタイム
        /// </summary>
        public uint ReceivingIntervalTime
        {
            get { return this.receivingInterval; }
            set { this.receivingInterval = value; }
        }

        /// <summary>
        /// 受信インターバルタイム単位：ミリ秒
        /// </summary>
        public int ReceivingIntervalTimeMinute
        {
            // ThreadReceiveProcess reads this again after each triggered receive, so a changed
            // ReceivingIntervalTime applies from the next cycle on.
            get { return (int)((long)this.receivingInterval * StaticValues.MINUTE_DEFAULT * StaticValues.SECOND_DEFAULT); }
        }

        /// <summary>
        /// 送信実行:true/キャンセル:false
        /// </summary>
        public bool IsSendCancel
        {
            get { return this.sendCancel; }
            set { this.sendCancel = value; }
        }

        /// <summary>
        /// 受信実行:true/キャンセル:false
        /// </summary>
        public bool IsReceiveCancel
        {
            // The receive loops run while this is false; setting it true makes them stop at their
            // next check.
            get { return this.receiveCancel; }
            set { this.receiveCancel = value; }
        }

        /// <summary>
        /// 送受信Threadの設定
        /// </summary>
        /// <param name="mode">動作種別</param>
        /// <returns>処理結果</returns>
        public static TransferResult Initialize(TransferMode mode)
        {
            TransferOperationExec.myInstance.LogObject.Info(StaticValues.TO_THREAD_CLASSNAME,
                                                 "Initialize",
                                                 StaticValues.INFO_TO_METHOD_START);

            // Success is returned for Recv, All and Send even when there is no thread to start;
            // only an unknown mode gives E_Invalid.
            TransferResult res = TransferResult.Success;
            switch (mode)
            {
                case TransferMode.Recv:
                    // Starts the existing static thread object only when StartProcess has created
                    // it and it has not been started yet.
                    if (receiveThreading != null && (receiveThreading.ThreadState & ThreadState.Unstarted) != 0)
                    {
                        receiveThreading.Start();
                    }
                    break;

                case TransferMode.All:
                    // As for Recv, a thread that has already started is left alone, because Start
                    // on a started thread throws ThreadStateException.
                    if (receiveThreading != null && (receiveThreading.ThreadState & ThreadState.Unstarted) != 0)
                    {
                        receiveThreading.Start();
                    }
                    break;

                case TransferMode.Send:
                    // 送信処理なしのため、Break
                    break;

                default:
                    res = TransferResult.E_Invalid;
                    TransferOperationExec.myInstance.LogObject.Fatal(StaticValues.TO_THREAD_CLASSNAME,
                                                          "Initialize",
                                                          StaticValues.FATAL_TO_3);
                    break;
            }

            TransferOperationExec.myInstance.LogObject.Info(StaticValues.TO_THREAD_CLASSNAME,
                                                 "Initialize",
                                                 StaticValues.INFO_TO_METHOD_END);

            return res;
        }


        /// <summary>
        /// 送受信スレッド開始
        /// </summary>
        /// <param name="mode">動作種別</param>
        /// <returns>処理結果</returns>
        public TransferResult StartProcess(TransferMode mode)
        {
            TransferOperationExec.myInstance.LogObject.Info(StaticValues.TO_THREAD_CLASSNAME,
                                                 "StartProcess",
                                                 StaticValues.INFO_TO_METHOD_START);

            // The result starts as Error, so Send mode, which creates nothing, reports Error here
            // even though Initialize reports Success for it.
            TransferResult res = TransferResult.Error;
            switch (mode)                   // 送受信モードで分岐
            {
                case TransferMode.Recv:
                    // The flag must be cleared before the loop is launched; otherwise a loop
                    // started after an earlier Terminate would exit at once.
                    this.IsReceiveCancel = false;
                    receiveThreading = new Thread(new ThreadStart(this.ThreadReceiveProcessInterval));
                    receiveThreading.Name = "SRThread - ThreadReceiveProcessInterval(Recv)";
                    receiveThreading.Start();

                    // 処理の開始
                    this.receiveProcess = new ThreadReceiveAsync(this.ThreadReceiveProcess);          // 受信スレッド処理をデリゲートに登録
                    // BeginInvoke runs ThreadReceiveProcess on a thread-pool thread; no callback
                    // is given, so this method does not wait for it.
                    this.receiveProcess.BeginInvoke(null, null); // 受信処理スレッド開始

                    res = TransferResult.Success;
                    break;

                case TransferMode.All:
                    this.IsReceiveCancel = false;
                    receiveThreading = new Thread(new ThreadStart(this.ThreadReceiveProcessInterval));
                    receiveThreading.Name = "SRThread - ThreadReceiveProcessInterval(All)";
                    receiveThreading.Start();

                    // 処理の開始
                    this.receiveProcess = new ThreadReceiveAsync(this.ThreadReceiveProcess);          // 受信スレッド処理をデリゲートに登録
                    this.receiveProcess.BeginInvoke(null, null); // 受信処理スレッド開始

                    res = TransferResult.Success;
                    break;

                case TransferMode.Send:
                    // 送信処理なしのため、Break
                    break;

                default:
                    res = TransferResult.E_Invalid;
                    TransferOperationExec.myInstance.LogObject.Fatal(StaticValues.TO_THREAD_CLASSNAME,
                                                          "StartProcess",
                                                          StaticValues.FATAL_TO_3);
                    break;
            }

            TransferOperationExec.myInstance.LogObject.Info(StaticValues.TO_THREAD_CLASSNAME,
                                                 "StartProcess",
                                                 StaticValues.INFO_TO_METHOD_END);

            return res;
        }

        /// <summary>
        /// 送受信スレッド終了
        /// </summary>
        /// <param name="mode">動作種別</param>
        /// <returns>処理結果</returns>
        public TransferResult Terminate(TransferMode mode)
        {
            TransferOperationExec.myInstance.LogObject.Info(StaticValues.TO_THREAD_CLASSNAME,
                                                 "Terminate",
                                                 StaticValues.INFO_TO_METHOD_START);

            // Send and unknown modes both leave the result at Error; unlike StartProcess, an
            // unknown mode here does not return E_Invalid.
            TransferResult res = TransferResult.Error;
            switch (mode)                       // 送受信モードで分岐
            {
                case TransferMode.Recv:
                    this.IsReceiveCancel = true;
                    // Bumping the generation ends the old loop even if a following StartProcess
                    // clears the cancel flag before that loop wakes from its one-minute sleep.
                    this.receiveGeneration++;
                    receiveThreading.Abort();
                    // Dropping the delegate reference does not stop the running loop; the flag and
                    // the generation above do.
                    this.receiveProcess = null;
                    res = TransferResult.Success;
                    break;

                case TransferMode.All:
                    this.IsReceiveCancel = true;
                    this.receiveGeneration++;
                    receiveThreading.Abort();
                    this.receiveProcess = null;
                    res = TransferResult.Success;
                    break;

                case TransferMode.Send:
                    break;

                default:
                    TransferOperationExec.myInstance.LogObject.Fatal(StaticValues.TO_THREAD_CLASSNAME,
                                                          "Terminate",
                                                          StaticValues.FATAL_TO_3);
                    break;
            }

            TransferOperationExec.myInstance.LogObject.Info(StaticValues.TO_THREAD_CLASSNAME,
                                                 "Terminate",
                                                 StaticValues.INFO_TO_METHOD_END);
            return res;
        }

        /// <summary>
        /// 受信処理を実行するスレッド API
        /// </summary>
        public void ThreadReceiveProcess()
        {
            // The generation is captured before the wait, so the loop below belongs to this start
            // only; a Terminate in between makes it exit without receiving.
            int generation = this.receiveGeneration;
            // The loop spins, yielding with Sleep(0), until the exec instance has a
            // FileUploadObject or receiving is cancelled.
            while (!this.IsReceiveCancel)       // 受信中断要求チェックループ
            {
                if (TransferOperationExec.myInstance.FileUploadObject != null)  // 送受信設定情報インスタンスチェック
                {
                    break;
                }
                Thread.Sleep(0);
            }
            // Seeding the countdown with one minute makes the first pass subtract it to 0 and
            // receive at once.
            int interval = 60 * 1000;//一分
            while (!this.IsReceiveCancel && generation == this.receiveGeneration)       // 受信中断要求チェックループ
            {
                // The countdown moves in one-minute steps. With a 5-minute interval, 300000
                // becomes 240000, 180000, 120000, 60000 and then 0, so the next receive comes five
                // sleeps later. An interval of 0 triggers a receive every minute.
                interval -= 60 * 1000;
                if (interval <= 0)
                {
                    TransferOperationExec teIns = TransferOperationExec.myInstance;
                    if (teIns != null)
                    {
                        teIns.StartTransferOperation(TransferMode.Recv, SendReceiveOption.Auto);
                    }
                    interval = this.ReceivingIntervalTimeMinute;
                }
                Thread.Sleep(60 * 1000);
            }
        }

        /// <summary>
        /// 受信処理のインターバル管理を行うスレッド API
        /// </summary>
        public void ThreadReceiveProcessInterval()
        {
            // This thread does no receiving itself; it sleeps for one receive interval and then
            // ends.
            Thread.Sleep(this.ReceivingIntervalTimeMinute);
        }
    }
}
