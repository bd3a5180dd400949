/*
 * Represents a connected button device and relays its button presses to one subscriber on the
 * thread of invokeControl. device_OnButtonNotify adds each event to a shared ConcurrentQueue, then
 * runs OnButtonEventNotify asynchronously through the delegate's BeginInvoke. That method posts
 * the subscriber call to invokeControl's thread and hands over the whole queue, so the subscriber
 * reads the queued events from it. Subscriptions keep one handler per notification kind, and
 * Dispose removes them before running DisposeHelper under lockDispose, switching to
 * invokeControl's thread when the caller is on another one. Reference counting and the removal
 * check are passed through to objectexclusion.
 */
namespace DSS.DeviceOperation
{
    using System;
    using System.Collections.Concurrent;
    using System.Diagnostics;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    /// HIDデバイス(Instant button)を表現するクラス
    /// </summary>
    public partial class HIDDevice : IDisposable
    {
        /// <summary>
        /// BodyPhoneデバイスからのキー情報を格納しているConcurrentQueue
        /// </summary>
        private ConcurrentQueue<ASDKButtonEventInfo> _buttonInfoQueue;

        /// <summary>
        /// Set by the first Dispose call, whether from Dispose() or the finalizer, so later calls
        /// do nothing.
        /// </summary>
        private bool disposed;

        /// <summary>
        /// ASDK Device interface
        /// </summary>
        private OlyAudComLib.IOADevice ioaDevice;

        /// <summary>
        /// Exposed through directrecDev and given the parent device whenever parentDevice is set.
        /// </summary>
        private DirectrecDevice directrecDevClass;

        /// <summary>
        /// Handed to the parent's RemoveChildReleaseThread on the thread pool and removed from
        /// DeviceController's list by ReleaseProcess.
        /// </summary>
        private Thread releaseThread;

        /// <summary>
        /// Source of the device handle and owner of the release work queued in ReleaseProcess.
        /// </summary>
        private Device parentDeviceClass;

        /// <summary>
        /// デバイス接続が確定している場合のボタンタイプ キャッシュ値
        /// </summary>
        private ButtonType keepButtonType;

        /// <summary>
        /// Holds the reference count and answers CanRemove; this class adds no logic of its own
        /// around it.
        /// </summary>
        private ObjectExclusion objectexclusion;

        /// <summary>
        /// ボタン情報通知のキャッシュ値
        /// </summary>
        private DelegateButtonEventNotification keepButtonEventNotify;

        /// <summary>
        /// Thread owner for button notifications; while it is null, OnButtonEventNotify drops
        /// notifications and Dispose runs DisposeHelper on the calling thread.
        /// </summary>
        private Control invokeControl;

        /// <summary>
        /// Held for the whole time Dispose waits on the cross-thread Invoke of DisposeHelper.
        /// </summary>
        private object lockHidAdvise;

        /// <summary>
        /// The one author ID handler attached to AuthorIDChangeNotify; kept so
        /// UnsubscribeAuthorIDChangeNotify can detach exactly that delegate.
        /// </summary>
        private Device.DelegateAuthorIDChangeNotify keepAuthorIDChangeNotify;

        /// <summary>
        /// 二重Dispose抑止ロック用(直列で実行させる)
        /// </summary>
        private object lockDispose;

        private object lockDispose2;

        public DirectrecDevice directrecDev
        {
            get
            {
                return this.directrecDevClass;
            }
        }

        /// <summary>
        /// Write-only; the value is also forwarded to directrecDevClass when that object exists, so
        /// both point at the same parent.
        /// </summary>
        internal Device parentDevice { set { this.parentDeviceClass = value; if (this.directrecDevClass != null) { this.directrecDevClass.parentDevice = value; } } }

        /// <summary>
        /// 操作キューに入っていないかどうかを確認する
        /// </summary>
        internal bool CanRemove()
        {
            bool result = false;

            // The result comes only from objectexclusion.
            result = this.objectexclusion.CanRemove();

            return result;
        }

        /// <summary>
        /// このクラスで管理しているデバイスハンドルを取得する
        /// </summary>
        internal uint GetDeviceHandle()
        {
            uint deviceHandle = 0;
            // Requires parentDevice to have been set first; the handle belongs to the parent, not
            // to this object.
            deviceHandle = this.parentDeviceClass.GetDeviceHandle();

            return deviceHandle;
        }

        /// <summary>
        /// 参照をカウントアップする
        /// </summary>
        internal int IncrementRef()
        {
            int result = 0;

            // Returns the count reported by objectexclusion; every increment should be matched by
            // a DecrementRef.
            result = this.objectexclusion.IncrementRef();

            return result;
        }

        /// <summary>
        /// 参照をカウントダウンする
        /// </summary>
        internal int DecrementRef()
        {
            int result = 0;

            result = this.objectexclusion.DecrementRef();

            return result;
        }

        /// <summary>
        ///  OAuxCtrlComponent.dllのOnButtonNotify 発行
        /// </summary>
        /// <param name="buttonID">ボタンID</param>
        /// <param name="functionID">ファンクションID</param>
        /// <param name="buttonEvent">ボタンイベント</param>
        private void device_OnButtonNotify(OlyAudComLib.oaButtonID buttonID, OlyAudComLib.oaFunctionID functionID, OlyAudComLib.oaButtonEvent buttonEvent)
        {
            // キーリストエンキュー
            _buttonInfoQueue.Enqueue(new ASDKButtonEventInfo(buttonID, functionID, buttonEvent));

            // ボタンイベント通知
            var buttonNotifyDelegate = new ButtonNotifyDelegate(this.OnButtonEventNotify);
            // The event is already in the queue before the async call starts, so a notification
            // may find several queued events when earlier ones were not yet read.
            // ButtonNotifyCallback receives the delegate as state so it can complete the call.
            buttonNotifyDelegate.BeginInvoke(_buttonInfoQueue, new AsyncCallback(ButtonNotifyCallback), buttonNotifyDelegate);
        }

        /// <summary>ボタンイベント通知のコールバック．</summary>
        /// <param name="ar">通知結果</param>
        private static void ButtonNotifyCallback(IAsyncResult ar)
        {
            // AsyncState holds the same delegate instance passed to BeginInvoke, and EndInvoke
            // must be called on that instance.
            var asyncResult = (ButtonNotifyDelegate)ar.AsyncState;
            asyncResult.EndInvoke(ar);
        }

        /// <summary>
        /// 変数やコールバック関数の宣言(ボタンイベント通知用, イベント定義)
        /// </summary>
        private event DelegateButtonEventNotification ButtonEventNotify;

        /// <summary>
        /// ボタンイベント通知委譲
        /// </summary>
        /// <param name="function"></param>
        internal void SubscribeButtonEventNotify(DelegateButtonEventNotification function)
        {
            // Only the first handler is kept: subscribing A and then B leaves only A attached
            // until UnsubscribeButtonEventNotify clears the cache.
            if (this.keepButtonEventNotify == null)
            {
                this.keepButtonEventNotify = function;
                this.ButtonEventNotify += this.keepButtonEventNotify;
            }
        }

        /// <summary>
        /// ボタンイベント通知委譲解除
        /// </summary>
        private void UnsubscribeButtonEventNotify()
        {
            if (this.keepButtonEventNotify != null)
            {
                this.ButtonEventNotify -= this.keepButtonEventNotify;
                this.keepButtonEventNotify = null;
            }
        }

        /// <summary>
        /// ボタンイベント変更 Asynchronous
        /// </summary>
        private void OnButtonEventNotify(ConcurrentQueue<ASDKButtonEventInfo> buttonEventQueue)
        {
            DeviceController Instance = DeviceController.GetNowInstance();
            // A notification is skipped when there is no subscriber or control, or when the
            // controller is missing or ending; the events then stay in the queue.
            if (this.ButtonEventNotify != null && this.invokeControl != null && Instance != null && !Instance.endProcess)
            {
                try
                {
                    if (!this.invokeControl.IsDisposed)
                    {
                        // BeginInvoke posts without waiting, so this thread-pool call returns at
                        // once, and exceptions from the handler are logged on the control's
                        // thread.
                        this.invokeControl.BeginInvoke((MethodInvoker)delegate
                        {
                            try
                            {
                                this.ButtonEventNotify(buttonEventQueue);
                            }
                            catch (Exception ex)
                            {
                                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                            }
                        });

                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                }
            }
        }

        /// <summary>
        /// 著者ID変更
        /// </summary>
        private event Device.DelegateAuthorIDChangeNotify AuthorIDChangeNotify;

        /// <summary>
        /// 著者IDの変更通知委譲
        /// </summary>
        /// <param name="function"></param>
        internal void SubscribeAuthorIDChangeNotify(Device.DelegateAuthorIDChangeNotify function)
        {
            // Same single-handler rule as the button subscription: later calls are ignored while a
            // handler is cached.
            if (this.keepAuthorIDChangeNotify == null)
            {
                this.keepAuthorIDChangeNotify = function;
                this.AuthorIDChangeNotify += this.keepAuthorIDChangeNotify;
            }
        }

        /// <summary>
        /// 著者IDの変更通知委譲解除
        /// </summary>
        private void UnsubscribeAuthorIDChangeNotify()
        {
            if (this.keepAuthorIDChangeNotify != null)
            {
                this.AuthorIDChangeNotify -= this.keepAuthorIDChangeNotify;
                this.keepAuthorIDChangeNotify = null;
            }
        }

        private void OnChangeAuthorID(object sender, AuthorIDChangeEventArgs e)
        {
            // Raised on the caller's thread, with this object as the sender, without marshalling
            // to invokeControl.
            if (this.AuthorIDChangeNotify != null)
            {
                this.AuthorIDChangeNotify(this, e);
            }
        }

        /// <summary>
        /// ファイナライザの処理
        /// </summary>
        ~HIDDevice()
        {
            // Passing false skips all managed cleanup; the finalizer only marks the object
            // disposed.
            this.Dispose(false);
        }

        /// <summary>
        /// Disposeイベントの処理
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);

            // Finalization is no longer needed once managed cleanup has run.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disopse処理(解放，終了時に呼ぶ)
        /// </summary>
        /// <param name="isDisposing"></param>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!this.disposed)
            {
                if (isDisposing)
                {
                    MethodBase method;
                    method = MethodInfo.GetCurrentMethod();
                    Logger.LogDebug(method, "[000] Start");

                    // 著者IDの変更通知委譲解除
                    this.UnsubscribeAuthorIDChangeNotify();
                    // Handlers are detached before teardown, so notifications that arrive during
                    // DisposeHelper reach no subscriber.
                    this.UnsubscribeButtonEventNotify();

                    // Serializes DisposeHelper between threads that call Dispose at the same time.
                    lock (this.lockDispose)
                    {
                        Trace.WriteLine("Start HID Dispose");

                        // When the caller is not on the control's thread, DisposeHelper is run
                        // there through Invoke; otherwise it runs directly.
                        if (this.invokeControl != null && this.invokeControl.InvokeRequired)
                        {
                            Logger.LogDebug(method, "[001] DisposeHelper()をInvokeで実行");

                            lock (this.lockHidAdvise)
                            {
                                try
                                {
                                    // Invoke blocks until DisposeHelper finishes on the control's
                                    // thread; errors inside it are logged by the inner catch, and
                                    // errors from Invoke itself by the outer one.
                                    this.invokeControl.Invoke((MethodInvoker)delegate
                                    {
                                        try
                                        {
                                            this.DisposeHelper();
                                        }
                                        catch (Exception e)
                                        {
                                            Logger.LogError(method, "delegateに失敗", e);
                                        }
                                    });


                                }
                                catch (Exception e)
                                {
                                    // デバイス切断済みなどでエラーが起きるケースあり
                                    Logger.LogError(method, "Invokeに失敗", e);
                                }
                            }
                        }
                        else
                        {
                            Logger.LogDebug(method, "[001] DisposeHelper()を実行");
                            this.DisposeHelper();
                        }
                    }

                    Logger.LogDebug(method, "[999] End");
                }
                // Set even when DisposeHelper failed, so Dispose is never retried.
                this.disposed = true;
            }
        }


        /// <summary>
        /// ボタン情報を取得する。
        /// </summary>
        /// <param name="hidOpeInfo">ボタン型番、キーリストの取得結果</param>
        /// <returns>成功失敗コード</returns>
        internal ResultCode GetHIDOperation(out HIDOperation hidOpeInfo)
        {
            // Returns PointerInvalidError with hidOpeInfo null when there is no device, and
            // UnKnownError with an UnKnown result on a query exception. Only FileType1 and
            // SliderType are cached: if the first query returns SliderType, later calls skip the
            // device, but any other type is queried again on each call.
            MethodBase method = MethodInfo.GetCurrentMethod();
            hidOpeInfo = null;

            // ボタン型番とキーリストの取得
            if (this.ioaDevice == null)
            {
                Logger.LogError(method, "this.ioaDevice == null");
                return ResultCode.PointerInvalidError;
            }

            hidOpeInfo = new HIDOperation();
            if (this.keepButtonType != ButtonType.UnKnown)
            {
                // 接続中は キャッシュした値を使用する。                
                hidOpeInfo.buttonType = this.keepButtonType;
            }
            else
            {
                // 初回接続時は デバイスに問い合わせる。               
                try
                {
                    hidOpeInfo.buttonType = Device.GetButtonType(this.ioaDevice);
                }
                catch (Exception e)
                {
                    Logger.LogError(method, e);
                    hidOpeInfo.buttonType = ButtonType.UnKnown;
                    return ResultCode.UnKnownError;
                }

                // 取得に成功した場合は 以降の問い合わせのためにキャッシュする
                if (hidOpeInfo.buttonType == ButtonType.FileType1 || hidOpeInfo.buttonType == ButtonType.SliderType)
                {
                    this.keepButtonType = hidOpeInfo.buttonType;
                }
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// 保持すべきデバイス情報を取得する。
        /// </summary>
        private void GetKeepData()
        {
            MethodBase method = MethodInfo.GetCurrentMethod();

            if (this.ioaDevice == null)
            {
                Logger.LogError(method, "this.ioaDevice == null");
                return;
            }

            // ボタン型番の取得
            try
            {
                // The cache is reset before the query, so a failed or unrecognized result leaves
                // UnKnown and the next GetHIDOperation queries the device again.
                this.keepButtonType = ButtonType.UnKnown;
                ButtonType buttonType = Device.GetButtonType(this.ioaDevice);

                // 取得に成功した場合は 以降の問い合わせのためにキャッシュする
                if (buttonType == ButtonType.FileType1 || buttonType == ButtonType.SliderType)
                {
                    this.keepButtonType = buttonType;
                }

            }
            catch (Exception e)
            {
                //ボタン型番の取得に失敗したケースは無視し、到達できた部分で情報を表現する
                Logger.LogError(method, e);
            }
        }

        /// <summary>
        /// Connect release Process
        /// </summary>
        private void ReleaseProcess()
        {
            // Queues the parent's RemoveChildReleaseThread with releaseThread as its state, names
            // the thread if it has no name yet, and removes it from DeviceController's list. With
            // no parent, only the removal happens.
            MethodBase method = MethodInfo.GetCurrentMethod();

            Trace.WriteLine("HID ReleaseProcess");

            if (this.parentDeviceClass != null)
            {
                // release処理をスレッドプールに登録
                ThreadPool.QueueUserWorkItem(new WaitCallback(this.parentDeviceClass.RemoveChildReleaseThread), this.releaseThread);
                if (this.releaseThread.Name == null)
                {
                    this.releaseThread.Name = "HIDDevice - releaseThread";
                }
            }

            Trace.WriteLine("HID Release : QueueUserWorkItem");

            DeviceController devController = DeviceController.GetNowInstance();
            if (devController != null)
            {
                // リストから削除
                devController.RemoveReleaseThread(this.releaseThread);
            }

            Trace.WriteLine("HID Release : devController.RemoveReleaseThread(this.releaseThread);");
        }

        /// <summary>
        /// ボタンイベント情報取得委譲
        /// </summary>
        /// <param name="buttonEventQueue"></param>
        private delegate void ButtonNotifyDelegate(ConcurrentQueue<ASDKButtonEventInfo> buttonEventQueue);

        /// <summary>
        /// ボタンを押下/開放時に呼ばれるデリゲート
        /// </summary>
        /// <param name="buttonEventQueue">ボタンイベント情報のキュー</param>
        public delegate void DelegateButtonEventNotification(ConcurrentQueue<ASDKButtonEventInfo> buttonEventQueue);
    }
}
