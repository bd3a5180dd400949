/*
 * Tracks the devices reported by a device manager, keeps a list of the supported ones, raises
 * connect and disconnect events for them, and pairs each audio-capable device with a system
 * microphone name and a speaker name. One shared instance is created through GetInstance or
 * GetInstanceWithDeviceSelector. Its constructor makes a hidden Control used to marshal work onto
 * one thread, starts the manager, lists the devices already connected, enumerates microphones and
 * speakers, fills per-kind match lists and assigns endpoints. Manager notifications run on
 * thread-pool threads in the nested notify class and go to ProcessAddconnectDevice or
 * ProcessDisConnectDevice, which queue list changes and events onto the control's thread. When
 * audio endpoints appear or vanish, background waits poll the endpoint lists for up to ten seconds
 * and shift assignments in the match lists; Dispose releases the devices, waits for release
 * threads, terminates the manager and clears the shared instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows.Forms;
using System.Reflection;
using OlyAudComLib;
using System.Diagnostics;


namespace DSS.DeviceOperation
{
    /// <summary>
    /// デバイス接続／切断管理クラス
    /// </summary>
    public partial class DeviceController :IDisposable
    {
        #region 生成・破棄
        /// <summary>
        /// デストラクタ
        /// </summary>
        ~DeviceController()
        {
            // The finalizer passes false, so only the disposed flag is set. No logging, locking or
            // device release runs on the finalizer thread.
            Dispose(false);
        }
        public void Dispose()
        {
            // Dispose(true) performs the full release. SuppressFinalize then keeps the finalizer
            // from calling Dispose(false) later on an object that is already released.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// インスタンス破棄
        /// </summary>
        /// <param name="isDisposing"></param>
        protected virtual void Dispose(bool isDisposing)
        {
            // Once disposed is set, later calls do nothing, so calling Dispose twice releases
            // devices only once.
            if (!disposed)
            {
                if (isDisposing)
                {
                    // lockDispose serializes concurrent Dispose calls, so two threads cannot run
                    // ReleaseProcess at the same time.
                    lock (lockDispose)
                    {
                        MethodBase targetMethod = MethodBase.GetCurrentMethod();
                        Logger.LogInfo(targetMethod, "[000] Start");
                        // With no manager the method returns from inside the lock before disposed
                        // is assigned. In that case disposed stays false, and a later Dispose call
                        // enters this block again.
                        if (this.deviceManager == null)
                        {
                            Logger.LogInfo(targetMethod, "deviceManagerなし");
                            Logger.LogInfo(targetMethod, "[999] End");
                            return;
                        }
                        Logger.LogInfo(targetMethod, "[001] ReleaseProcess");
                        // ReleaseProcess disposes every listed device, waits until
                        // releaseThreadList is empty and terminates the manager. It then nulls the
                        // shared instance, so the next GetInstance call builds a new controller.
                        ReleaseProcess();
                        Logger.LogInfo(targetMethod, "[999] End");
                    }
                }
                disposed = true;
            }
        }
        #endregion

        // 破棄済みフラグ
        private bool disposed = false;
        // DeviceControllerのインスタンス
        private static DeviceController devControllerInstance = null;
        // 接続している全てのデバイス一覧
        private List<Device> connectDeviceList = new List<Device>();
        /// <summary>
        /// 解放スレッド一覧
        /// </summary>
        private List<System.Threading.Thread> releaseThreadList = new List<System.Threading.Thread>();

        /// <summary>
        /// DVR用マイク一覧
        /// </summary>
        private List<AudioDeviceMatchCondition> audioDVRMicMatchingList = new List<AudioDeviceMatchCondition>();
        /// <summary>
        /// 外部指向性マイク用マイク一覧
        /// </summary>
        private List<AudioDeviceMatchCondition> audioRecMic1MicMatchingList = new List<AudioDeviceMatchCondition>();
        /// <summary>
        /// 全指向性マイク用マイク一覧
        /// </summary>
        private List<AudioDeviceMatchCondition> audioRecMic2MicMatchingList = new List<AudioDeviceMatchCondition>();
        /// <summary>
        /// USBオーディオ用マイク一覧
        /// </summary>
        private List<AudioDeviceMatchCondition> audioUSBMicMatchingList = new List<AudioDeviceMatchCondition>();
        /// <summary>
        /// DVR用スピーカー一覧
        /// </summary>
        private List<AudioDeviceMatchCondition> audioDVRSpeakerMatchingList = new List<AudioDeviceMatchCondition>();
        /// <summary>
        /// 外部指向性マイク用スピーカー一覧
        /// </summary>
        private List<AudioDeviceMatchCondition> audioRecMic1SpeakerMatchingList = new List<AudioDeviceMatchCondition>();
        /// <summary>
        /// 全指向性マイク用スピーカー一覧
        /// </summary>
        private List<AudioDeviceMatchCondition> audioRecMic2SpeakerMatchingList = new List<AudioDeviceMatchCondition>();
        /// <summary>
        /// USBオーディオ用スピーカー一覧
        /// </summary>
        private List<AudioDeviceMatchCondition> audioUSBSpeakerMatchingList = new List<AudioDeviceMatchCondition>();

        // デバイスモード：オーディオ有効
        private const uint SupportModeAudio = 2u;
        // デバイスモード：モード切替中
        private const uint SupportModeChanging = 16u;

        /// <summary>
        /// オーディオデバイスのカテゴリ
        /// </summary>
        private enum AudioDeviceKind
        {
            /// <summary>
            /// This is the default kind returned by GetMicDeviceKind and GetSpeakerDeviceKind when
            /// a name contains none of the known substrings. Names of this kind are put in no match
            /// list and are ignored by the shifting logic.
            /// </summary>
            Athor = 0,
            /// <summary>
            /// A name is classed as this kind when it contains either the DVR mic or speaker
            /// substring or the DVR audio substring, so both kinds of endpoint share the DVR lists.
            /// </summary>
            MinozaDVR = 1,
            MinozaRecMic1 = 2,
            MinozaRecMic2 = 3,
            /// <summary>
            /// USB is tested last in the kind checks. A name that contains both a device-specific
            /// substring and "USB" is therefore classed as the device kind.
            /// </summary>
            USB = 4,
        }

        // イベントタイプ接続
        public enum DeviceConnectEvent
        {
            /// <summary>
            /// The value is 1. Connect and EventConnect are aliases with the same value, so a
            /// listener comparing against any of the three names gets equal results.
            /// </summary>
            EventAddConnection = 1, // 接続
            /// <summary>
            /// The value is 2, and Remove is an alias for it. ProcessDisConnectDevice queues this
            /// value through ProcessEventNotify.
            /// </summary>
            EvendDisConnection = 2, // 切断
            Connect = EventAddConnection,
            EventConnect = EventAddConnection,
            Remove = EvendDisConnection
        }

        // イベントタイプ条件
        public enum EventDeviceType
        {
            StorageDevice = 1,
            HidDevice = 2,
        }

        // コールバック用引数クラス
        public class DeviceConnectEventArgs : EventArgs
        {
            // コンストラクタ
            public DeviceConnectEventArgs(DeviceConnectEvent DevEvent,Device dev,uint etype)
            {
                this.myEvent = DevEvent;
                this.eventDevice = dev;
                // etype holds a raw number whose meaning depends on the caller. AllDeviceNotify
                // passes 0, the new-device path passes the manager's device type, and the
                // disconnect path passes whatever deviceType ProcessDisConnectDevice received.
                this.eventType = etype;
            }

            // 引数プロパティ
            public DeviceConnectEvent connectEvent
            {
                get { return myEvent; }
            }

            private DeviceConnectEvent myEvent;

            public Device targetDevice
            {
                get { return eventDevice; }
            }

            private Device eventDevice;

            /// <summary>
            /// Exposes etype unchanged. Listeners cannot tell from it alone which caller produced
            /// the value.
            /// </summary>
            public uint targetDeviceType
            {
                get { return eventType; }
            }

            private uint eventType;
        }

        // コールバック登録
        // コールバック呼び出し用のデリゲートを作成します
        public delegate void DelegateDeviceConnectionNotify(object sender, DeviceController.DeviceConnectEventArgs e);
        // 正確なイベントを知りたい場合は これを使用
        public event DeviceController.DelegateDeviceConnectionNotify DeviceConnectionNotify;
        /// <summary>
        /// This is true after StartDeviceNotify and false again after either restart method.
        /// Connect and disconnect events are raised only while it is true, a listener is attached
        /// and endProcess is false.
        /// </summary>
        public bool StartEvent
        {
            get
            {
                return startEvent;
            }
        }
        private bool startEvent = false;

        #region インスタンス取得
        /// <summary>
        /// インスタンス作成
        /// </summary>
        /// <returns></returns>
        public static DeviceController GetInstance()
        {
            // Creation is lazy. If the constructor throws, the exception is swallowed and null is
            // returned, and the next call tries to construct again.
            try
            {
                if (devControllerInstance == null)
                {
                    // インスタンスの作成
                    devControllerInstance = new DeviceController();

                }
            }
            catch (Exception)
            {
                // Clearing the reference on failure means no half-built controller is kept as the
                // shared instance.
                devControllerInstance = null;
            }
            return devControllerInstance;
        }
        /// <summary>
        /// インスタンス作成
        /// </summary>
        /// <param name="deviceSelectType"></param>
        /// <returns></returns>
        public static DeviceController GetInstanceWithDeviceSelector(oaDeviceType deviceSelectType)
        {
            // An existing controller is reused. Instead of building a second one, its manager is
            // torn down and rebuilt with the new selector, and its listeners stay attached.
            try
            {
                // The restart method returns at once when deviceManager is null, so the null check
                // after it covers that case by creating a manager with the requested selector.
                // When the restart already built one, that second call does nothing because it
                // only creates a manager when the field is null.
                if (devControllerInstance == null)
                {
                    // インスタンスの作成
                    devControllerInstance = new DeviceController(deviceSelectType);

                }
                else
                {
                    // マネージャを開放し
                    // 指定マネージャで 再初期化処理実施
                    devControllerInstance.RestartDeviceManagerWithDeviceSelector(deviceSelectType);
                    // デバイスマネージャが初期化できていない場合
                    if (devControllerInstance.deviceManager == null)
                    {
                        // 再度指定した値での 初期化処理実施
                        devControllerInstance.InitializeDeviceManagerWithDeviceSelector(deviceSelectType);
                    }

                }
            }
            catch (Exception)
            {
                // Any exception from construction or restart clears the shared reference, so the
                // caller receives null and the next call starts fresh.
                devControllerInstance = null;
            }
            return devControllerInstance;
        }

        /// <summary>
        /// インスタンス取得
        /// </summary>
        /// <remarks>
        /// Device, HIDDevice, StorageDevice, AudioDeviceから呼び出し(Device._parent)
        /// </remarks>
        /// <returns></returns>
        internal static DeviceController GetNowInstance()
        {
            // Returns the current shared instance without creating one. It is null before the
            // first GetInstance call and after ReleaseProcess, so callers such as OnDeviceNotify
            // must check for null.
            return devControllerInstance;
        }

		#endregion

        #region DeviceManager
        // DeviceManagerは自動で消えない。
        // 繰り返し使うもののため

        // デバイス管理クラス
        private IOADeviceManager deviceManager = null;
        /// <summary>
        /// Kept so the manager's events reach this class. It is made anew with every new manager.
        /// </summary>
        private DeviceNotifyInfoASDK deviceNotify = null;
        /// <summary>
        /// スレッド用
        /// コントローラー呼び出しのために 
        /// </summary>
        private Control invokeControl = null;
        /// <summary>
        /// ReleaseProcess sets this before releasing devices. OnDeviceNotify then drops
        /// notifications, and the add and disconnect paths stop raising events.
        /// </summary>
        internal bool endProcess = false;

        // デバイスマネージャ操作
        // 初期化
        private void InitializeDeviceManager()
        {
            // A manager is created only when the field is null, so a second call keeps the
            // existing one. Errors are logged and not rethrown, so callers can learn of a failure
            // only from the state of deviceManager.
            try
            {
                // NULLの場合のみ生成
                if (deviceManager == null)
                {
                    deviceManager = new OADeviceManager();
                    // A fixed selector value is passed here. The selector overload below passes
                    // the caller's value instead.
                    deviceManager.Initialize((oaDeviceType)55);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// This works like InitializeDeviceManager but initializes with the caller's selector.
        /// GetInstanceWithDeviceSelector and RestartDeviceManagerWithDeviceSelector use it.
        /// </summary>
        private void InitializeDeviceManagerWithDeviceSelector(oaDeviceType deviceSelectType)
        {
            try
            {
                // NULLの場合のみ生成
                if (deviceManager == null)
                {
                    deviceManager = new OADeviceManager();
                    deviceManager.Initialize(deviceSelectType);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// 廃棄・解放
        /// </summary>
        private void TerminateDeviceManager()
        {
            // Terminate runs before the field is cleared. If Terminate throws, the field still
            // holds the old manager, and the error is only logged and traced.
            try
            {
                if (deviceManager != null)
                {
                    deviceManager.Terminate();
                    deviceManager = null;
                }
            }
            catch (Exception exp)
            {
                // エラー発生時は ログを吐くのみ
                Logger.LogError(MethodInfo.GetCurrentMethod(), "Release device manager", exp);
                System.Diagnostics.Trace.WriteLine("ERR : " + "Release device manager");
            }
        }

        #endregion

        #region Init
        /// <summary>
        /// The constructor is private, so instances come only from GetInstance and
        /// GetInstanceWithDeviceSelector, which keep the single shared reference.
        /// </summary>
        private DeviceController()
        {
            // The control belongs to the thread that builds the controller. Each later BeginInvoke
            // on it queues work to that thread's message loop, which is how the notification
            // threads reach a single thread.
            this.invokeControl = new Control();      // コントロールを作成
            // Without a created handle, BeginInvoke on the control throws
            // InvalidOperationException, so the handle is forced here, before any notification can
            // arrive.
            this.invokeControl.CreateControl();      // ハンドルを作成
            // デバイスマネージャの初期化
            InitializeDeviceManager();
            // 初期化（すでに接続済のデバイスを登録する）
            AddConnectedDeviceList();
            // The order is required. The device list must exist before matching,
            // CreateInitMicMatchList reads audioMicDeviceList filled by this call, and
            // MatchMicAndMinozaDevice needs both the device list and the match lists.
            GetMicDeviceList(out audioMicDeviceList);
            CreateInitMicMatchList();
            MatchMicAndMinozaDevice();
            // The speaker steps follow the same order as the microphone steps. They use
            // audioSpeakerDeviceList and the speaker match lists, which are separate from the
            // microphone lists.
            GetSpeakerDeviceList(out audioSpeakerDeviceList);
            CreateInitSpeakerMatchList();
            MatchSpeakerAndMinozaDevice();
            // The notify object is created last, after the device list and the audio assignments
            // exist. On a new object the field is always null here.
            if (this.deviceNotify == null)
            {
                // デバイスマネージャから通知が来た際の関数を登録
                deviceNotify = new DeviceNotifyInfoASDK(this.deviceManager);
            }
        }

        /// <summary>
        /// This variant follows the same setup sequence as the parameterless constructor but
        /// initializes the manager with the caller's selector.
        /// </summary>
        private DeviceController(oaDeviceType deviceType)
        {
            this.invokeControl = new Control();      // コントロールを作成
            this.invokeControl.CreateControl();      // ハンドルを作成
            // デバイスマネージャの初期化
            InitializeDeviceManagerWithDeviceSelector(deviceType);
            // 初期化（すでに接続済のデバイスを登録する）
            AddConnectedDeviceList();
            GetMicDeviceList(out audioMicDeviceList);
            CreateInitMicMatchList();
            MatchMicAndMinozaDevice();
            GetSpeakerDeviceList(out audioSpeakerDeviceList);
            CreateInitSpeakerMatchList();
            MatchSpeakerAndMinozaDevice();

            if (this.deviceNotify == null)
            {
                // デバイスマネージャから通知が来た際の関数を登録
                deviceNotify = new DeviceNotifyInfoASDK(this.deviceManager);
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private void AddConnectedDeviceList()
        {
            // 接続されているデバイスの数だけ繰り返し
            for (uint cnt = 0; cnt < deviceManager.DeviceCount; cnt++)
            {
                // Each index has its own try block, so a failure reading one device is logged and
                // the loop moves on to the next index.
                try
                {
                    // デバイスクラス生成
                    Device d = new Device(deviceManager.GetDeviceByIndex(cnt));
                    // デバイスデータが存在する場合
                    if (d != null)
                    {
                        // デバイスリストに追加
                        string modelName;
                        // The model name is read here only for the log line below.
                        // IsSupportedDevice reads the name again for its own check.
                        d.GetModelName(out modelName);
                        if (IsSupportedDevice(d))
                        {
                            // No duplicate-handle check is made. Callers run this on an empty
                            // list: the constructor starts empty, and both restart methods empty
                            // the list first.
                            connectDeviceList.Add(d);
                        }
                        else
                        {
                            Logger.LogInfo(MethodInfo.GetCurrentMethod(), "Device is not supported. Model Name: {0}", modelName);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(MethodInfo.GetCurrentMethod(), ex);
                }
            }
        }
        #endregion

        #region ReleaseProcess
        /// <summary>
        /// 開放時処理
        /// </summary>
        public void RestartDeviceManager()
        {
            // デバイスマネージャが初期化されていない場合
            if (deviceManager == null)
            {
                // 何もしない
                return;
            }
            // Each pass disconnects the first device. ProcessDisConnectDevice leaves a device in the
            // middle of a mode change in connectDeviceList, so that one is taken out here.
            while(connectDeviceList.Count != 0)
            {
                Device d = connectDeviceList[0];
                // The device mode is passed as the deviceType argument. ProcessDisConnectDevice
                // tests bit 2 of it when the device is in the middle of a mode change.
                uint deviceType = (uint)d.GetDeviceMode();
                // In the normal case this removes the device from the list, disposes it, and
                // queues a disconnect event if notifications are started.
                ProcessDisConnectDevice(d.GetDeviceHandle(), deviceType);
                // A device that ProcessDisConnectDevice left in the list is removed and disposed
                // here. Without this, the loop would pick the same first device forever.
                if (connectDeviceList.Contains(d))
                {
                    // RemoveDeviceFromList blocks until the device reports CanRemove, so this loop
                    // can wait on devices that are still referenced.
                    RemoveDeviceFromList(d);
                    d.Dispose();
                }
            }

            // デバイスマネージャの解放処理
            try
            {
                // デバイスマネージャの解放
                TerminateDeviceManager();
            }
            catch (Exception)
            {
                // エラー発生時は ログを吐くのみ
                System.Diagnostics.Trace.WriteLine("ERR : " + "Release device manager");
                return;
            }
            // フラグをOffに
            startEvent = false;
            // デバイスマネージャを再初期化
            try
            {
                // startEvent was cleared just above. After the restart, listeners receive events
                // only once StartDeviceNotify is called again, and that call also replays every
                // device.
                InitializeDeviceManager();
            }
            catch (Exception)
            {
                // On failure the shared reference is cleared, so the next GetInstance call builds
                // a new controller.
                devControllerInstance = null;
                return;
            }
            //再取得
            AddConnectedDeviceList();
            // The new manager's notices reach this class too.
            deviceNotify = new DeviceNotifyInfoASDK(this.deviceManager);
        }

        /// <summary>
        /// This works like RestartDeviceManager but initializes the new manager with the given
        /// selector. GetInstanceWithDeviceSelector calls it on an existing instance.
        /// </summary>
        public void RestartDeviceManagerWithDeviceSelector(oaDeviceType newDeviceSelectType)
        {
            // デバイスマネージャが初期化されていない場合
            if (deviceManager == null)
            {
                // 何もしない
                return;
            }
            // Same drain loop as in RestartDeviceManager. A device left listed after the
            // disconnect call is removed and disposed here.
            while (connectDeviceList.Count != 0)
            {
                Device d = connectDeviceList[0];
                uint deviceType = (uint)d.GetDeviceMode();
                ProcessDisConnectDevice(d.GetDeviceHandle(), deviceType);
                if (connectDeviceList.Contains(d))
                {
                    RemoveDeviceFromList(d);
                    d.Dispose();
                }
            }

            // デバイスマネージャの解放処理
            try
            {
                // デバイスマネージャの解放
                TerminateDeviceManager();
            }
            catch (Exception)
            {
                // エラー発生時は ログを吐くのみ
                System.Diagnostics.Trace.WriteLine("ERR : " + "Release device manager");
                return;
            }
            // フラグをOffに
            startEvent = false;
            // デバイスマネージャを再初期化
            try
            {
                // The new selector takes effect here. The match lists are not rebuilt, so the
                // existing audio assignments stay in place.
                InitializeDeviceManagerWithDeviceSelector(newDeviceSelectType);
            }
            catch (Exception)
            {
                // On failure the shared reference is cleared, so the next factory call constructs
                // a fresh controller.
                devControllerInstance = null;
                return;
            }
            //再取得
            AddConnectedDeviceList();
            // The new manager's notices reach this class too.
            deviceNotify = new DeviceNotifyInfoASDK(this.deviceManager);
        }
        /// <summary>
        /// 解放予定スレッド一覧から削除する
        /// </summary>
        /// <param name="removeThread"></param>
        internal void RemoveReleaseThread(System.Threading.Thread removeThread)
        {
            // ReleaseProcess polls releaseThreadList until it is empty. Any thread placed in that
            // list must be removed through this method, or disposal never finishes.
            releaseThreadList.Remove(removeThread);
        }

        /// <summary>
        /// メモリ解放時の処理
        /// </summary>
        private void ReleaseProcess()
        {
            Logger.LogInfo(MethodInfo.GetCurrentMethod(), "[000] Start");
            Trace.WriteLine(MethodInfo.GetCurrentMethod().Name + Environment.NewLine);
            // The flag is set before the lock is taken. Notifications that arrive while devices
            // are being released are then ignored, and no events are raised for them.
            endProcess = true;
            // Holding lockDeviceList while the list is emptied keeps the ref-count methods and
            // RemoveDeviceFromList from touching the list at the same time.
            lock (lockDeviceList)
            {
                Logger.LogInfo(MethodInfo.GetCurrentMethod(), "{0}台のデバイスを解放します", connectDeviceList.Count);
                // The list is walked from the end, and the index is recomputed from the new count
                // after each removal. For example, with 3 devices it removes index 2, then 1, then
                // 0, and ends when i becomes -1.
                int i = connectDeviceList.Count - 1;
                while (i >= 0)
                {
                    // 各デバイスを解放する
                    Device device = connectDeviceList[i];
                    // The device is taken out of the list before Dispose. CanRemove is not
                    // consulted here, unlike in RemoveDeviceFromList.
                    connectDeviceList.RemoveAt(i);
                    Logger.LogInfo(MethodInfo.GetCurrentMethod(), "----- Remove Device({0}) -----", i);
                    if (device != null)
                    {
                        device.Dispose();
                    }
                    i = connectDeviceList.Count - 1;
                }
            }

            Logger.LogInfo(MethodInfo.GetCurrentMethod(), "[001] All devices was removed from connectDeviceList.");
            // 解放スレッドの終了を待つ
            while (releaseThreadList.Count > 0)
            {
                System.Diagnostics.Trace.WriteLine("Waite ReleaseProcess");
                // The list is polled every 100 ms with no timeout. The loop ends only when every
                // listed release thread has called RemoveReleaseThread.
                Thread.Sleep(100);
            }
            Logger.LogInfo(MethodInfo.GetCurrentMethod(), "[002] All releaseThreadLists finished.");

            // デバイスマネージャの解放
            System.Diagnostics.Trace.WriteLine("Start DeviceController ReleaseProcess");
            if (deviceManager != null)
            {
                // The manager is terminated only after all devices are gone and the release
                // threads have finished, so none of them still uses the manager.
                TerminateDeviceManager();
                Logger.LogInfo(MethodInfo.GetCurrentMethod(), "[003] TerminateDeviceManager finished.");
            }

            // Initialize the static class
            devControllerInstance = null;
            Logger.LogInfo(MethodInfo.GetCurrentMethod(), "[999] End");
        }
		#endregion

        //DeviceManager
        #region デバイスマネージャ操作

        /// <summary>
        /// 接続済デバイスリストからコピー
        /// </summary>
        /// <param name="deviceList"></param>
        public void GetDeviceList(out Device[] deviceList)
        {
            // 実データを渡したら 戻り値が変更可能となるためコピーを渡す
            deviceList = connectDeviceList.ToArray();
        }

        /// <summary>
        /// ReChoRecマネージャー対応の為、
        /// DVR系と外部指向性を接続リストを返す
        /// </summary>
        /// <param name="deviceList"></param>
        public void GetDvrAndRecMicList(out Device[] deviceList)
        {
            // 実データを渡したら 戻り値が変更可能となる為コピーを渡す
            deviceList = (from d in connectDeviceList
                          where d.DeviceDetailType == MinozaDeviceDetailType.DvrDictationModel
                             || d.DeviceDetailType.HasFlag(MinozaDeviceDetailType.DrDirectrecII)
                          select d).ToArray<Device>();
        }
        #endregion

        #region デバイス通知操作

        /// <summary>
        /// 非同期イベントの開始
        /// </summary>
        public void StartDeviceNotify()
        {
            // 既に指定されている場合は何もしない
            if (this.startEvent)
                return;

            // The flag is set before the replay. Devices added later on the control thread are
            // then reported by the add path, while devices already listed are reported by
            // AllDeviceNotify.
            this.startEvent = true;
            // The replay lets a listener that subscribes after startup still receive a connect
            // event for every device found earlier.
            AllDeviceNotify();

        }
        /// <summary>
        /// 全てのデバイスをコールバックに通知する
        /// </summary>
        public void AllDeviceNotify()
        {
            // With no listeners nothing happens. startEvent is not checked, so this method reports
            // all devices whenever it is called directly.
            if (this.DeviceConnectionNotify != null)
            {
                // Each listed device is reported as connected with a type value of 0, on the
                // caller's thread and in list order.
                for (int i = 0; i < connectDeviceList.Count; i++)
                {
                    // デバイス接続
                    DeviceConnectEventArgs args = new DeviceConnectEventArgs(DeviceConnectEvent.EventAddConnection,
                                                                                        connectDeviceList[i], 0);
                    //イベント通知
                    this.DeviceConnectionNotify(this, args);
                }
            }
        }
        #endregion

        /// <summary>
        /// 接続中のフットスイッチの機種名を返す（最初に見つかった機種を返す）
        /// </summary>
        /// <returns>対象機種名</returns>
        public string GetSupportedFSModelName()
        {
            // The result is empty when no foot switch with a non-empty model name is connected.
            // Otherwise the first such device in list order wins.
            string modelName = string.Empty;
            foreach (var device in connectDeviceList)
            {
                // Only the two foot-switch detail types are considered; every other device is
                // skipped.
                if (device.DeviceDetailType == MinozaDeviceDetailType.FsFourPedal ||
                    device.DeviceDetailType == MinozaDeviceDetailType.FsThreePedal)
                {
                    string mName;
                    device.GetModelName(out mName);
                    // A foot switch whose model name is empty is skipped, and the search continues
                    // with the next device.
                    if (!string.IsNullOrEmpty(mName))
                    {
                        modelName = mName;
                        break;
                    }
                }
            }
            return modelName;
        }

        #region デバイス接続・切断処理

        /// <summary>
        /// デバイス接続時の処理
        /// </summary>
        /// <param name="deviceHandle">デバイスハンドル</param>
        /// <param name="deviceType">デバイスタイプ</param>
        public void ProcessAddconnectDevice(uint deviceHandle, uint deviceType)
        {
            // This runs on a thread-pool thread from OnDeviceNotify. Manager calls and list
            // changes are pushed onto the control's thread with BeginInvoke.
            MethodBase targetMethod = MethodBase.GetCurrentMethod();
            if (this.deviceManager == null)
            {
                Logger.LogError(targetMethod, "this.deviceManager == null");
                return;
            }
            IOADevice ioaDevice = null;
            // GetDevice is queued to the control thread, and this thread waits for it. An
            // exception inside the lambda is logged there and leaves ioaDevice null.
            try
            {
                // デバイスをコントロールのスレッドで取得する
                IAsyncResult getDeviceResult = invokeControl.BeginInvoke(new MethodInvoker(() =>
                {
                    try
                    {
                        ioaDevice = deviceManager.GetDevice(deviceHandle);
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(targetMethod, ex);
                    }
                }));
                // WaitOne returns when the queued call finishes or after 5000 ms, whichever comes
                // first. The false argument is exitContext.
                getDeviceResult.AsyncWaitHandle.WaitOne(5000, false);
                // If the wait timed out or no device came back, the connect is dropped. The queued
                // call may still run later, but its result is then never read.
                if (!getDeviceResult.IsCompleted || ioaDevice == null)
                {
                    return;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(targetMethod, ex);
                return;
            }

            Device deviceData = null;
            // The handle lookup runs on this notification thread. A match means a Device for this
            // handle is already listed.
            bool find = FindDeviceClass(deviceHandle, out deviceData);
            // A handle that is already listed is refreshed in place, so listeners keep the same
            // Device object and no new connect event is raised.
            if (find)
            {
                // 同じデバイスが接続済み
                Trace.WriteLine("Find Same Device.");
                // DeleteDeviceInfo with false acts as a gate. The CreateDeviceInfo(false) step is
                // queued only when it returns true.
                if (deviceData.DeleteDeviceInfo(ioaDevice, false, deviceType))
                {
                    try
                    {
                        // The call is queued without waiting. Its errors are logged on the control
                        // thread and never reach this method.
                        invokeControl.BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                ProcessAddconnectDeviceInvoke(ConnectDeviceJobType.SameDevice, deviceData, ioaDevice, deviceType);
                            }
                            catch (Exception ex)
                            {
                                Logger.LogError(targetMethod, ex);
                            }
                        }));
                    }
                    catch (Exception ex)
                    {
                        Logger.LogError(targetMethod, ex);
                    }
                }
            }
            else
            {
                // No Device has this handle. The next step checks whether a device in the middle
                // of a mode change has come back under it.
                try
                {
                    // モード切替中のデバイスを探す
                    IAsyncResult findResult = invokeControl.BeginInvoke(new MethodInvoker(() =>
                    {
                        // FindModeChangeDevice runs on the control thread. Its results go into the
                        // captured locals find and deviceData.
                        try
                        {
                            find = FindModeChangeDevice(ioaDevice, deviceType, out deviceData);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError(targetMethod, ex);
                        }
                    }));
                    // The wait is 3000 ms. If the lookup has not run by then, the method returns
                    // and the device is neither matched nor added.
                    findResult.AsyncWaitHandle.WaitOne(3000, false);
                    if (!findResult.IsCompleted)
                    {
                        return;
                    }
                    // find and deviceData are read only after IsCompleted is confirmed, so the
                    // values written by the lambda are present.
                    if (find)
                    {
                        Trace.WriteLine("Find Match Changing Device.");
                        // True marks the mode-change case. The later CreateDeviceInfo(true) is
                        // queued only when this call succeeds.
                        if (deviceData.DeleteDeviceInfo(ioaDevice, true, deviceType))
                        {
                            invokeControl.BeginInvoke(new MethodInvoker(() =>
                            {
                                try
                                {
                                    ProcessAddconnectDeviceInvoke(ConnectDeviceJobType.ModeChandeDevice, deviceData, ioaDevice, deviceType);
                                }
                                catch (Exception ex)
                                {
                                    Logger.LogError(targetMethod, ex);
                                }
                            }));
                        }
                    }
                    else
                    {
                        // A device that is neither listed nor matched is treated as new.
                        // deviceData is null at this point, and ProcessAddconnectDeviceInvoke
                        // builds the Device.
                        Trace.WriteLine("New Device.");
                        invokeControl.BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                ProcessAddconnectDeviceInvoke(ConnectDeviceJobType.NewDevice, deviceData, ioaDevice, deviceType);
                            }
                            catch (Exception ex)
                            {
                                Logger.LogError(targetMethod, ex);
                            }
                        }));
                    }
                }
                catch (Exception ex)
                {
                    Logger.LogError(targetMethod, ex);
                }
            }
        }

        /// <summary>
        /// デバイス接続処理（コントロールのスレッドで実行）
        /// </summary>
        /// <param name="jobMode">処理タイプ</param>
        /// <param name="DeviceData">対象デバイス</param>
        /// <param name="ioaDevice">接続デバイス</param>
        /// <param name="deviceType">デバイスタイプ</param>
        internal void ProcessAddconnectDeviceInvoke(ConnectDeviceJobType jobMode, Device DeviceData, IOADevice ioaDevice, uint deviceType)
        {
            // Runs on the control thread. All three job types end in AddAudioDeviceToAddDevice, so
            // audio assignment can start for refreshed devices as well as new ones.
            switch (jobMode)
            {
                case ConnectDeviceJobType.SameDevice:
                    // The same-device path rebuilds the device info with false. The mode-change
                    // path below passes true to the same method.
                    DeviceData.CreateDeviceInfo(false, deviceType);
                    break;
                case ConnectDeviceJobType.ModeChandeDevice:
                    DeviceData.CreateDeviceInfo(true, deviceType);
                    break;
                case ConnectDeviceJobType.NewDevice:
                    // The null argument is replaced by a Device built from the manager's object.
                    DeviceData = new Device(ioaDevice);
                    string modelName;
                    DeviceData.GetModelName(out modelName);
                    // A device that fails the check is not listed and gets no event.
                    // AddAudioDeviceToAddDevice below still runs for it.
                    if (IsSupportedDevice(DeviceData))
                    {
                        connectDeviceList.Add(DeviceData);
                        // The new device is reported synchronously on the control thread, with the
                        // manager's device type as the event's type value.
                        if (startEvent && DeviceConnectionNotify != null && !endProcess)
                        {
                            DeviceConnectEventArgs args = new DeviceConnectEventArgs(DeviceConnectEvent.EventAddConnection, DeviceData, deviceType);
                            this.DeviceConnectionNotify(this, args);
                        }
                    }
                    else
                    {
                        Logger.LogInfo(MethodInfo.GetCurrentMethod(), "Device is not supported. Model Name: {0}", modelName);
                    }
                    break;
            }
            // Microphone and speaker waits start when the device now reports audio mode; this
            // returns early for a null device.
            AddAudioDeviceToAddDevice(DeviceData);
        }

        /// <summary>
        /// 接続デバイスのマイク・スピーカーの追加を待つ
        /// </summary>
        /// <param name="DeviceData">対象デバイス</param>
        private void AddAudioDeviceToAddDevice(Device DeviceData)
        {
            // A null device is ignored.
            if (DeviceData == null)
            {
                return;
            }
            uint mode = 0;
            // When the mode cannot be read, no audio waits are started.
            if (DeviceData.GetMode(out mode) != ResultCode.ResOK)
            {
                return;
            }
            // Only the audio bit is tested. For example, mode 18 (16 | 2) starts the waits even
            // though the changing bit is set, while mode 16 does not.
            if ((mode & SupportModeAudio) > 0)
            {
                Trace.WriteLine("Now Support Audio Mode And HIDconnect");
                DeviceTypeKind deviceKind;
                // deviceKind is used only as a success check. A failed type read stops the method
                // before any wait starts.
                if (DeviceData.GetType(out deviceKind) != ResultCode.ResOK)
                {
                    return;
                }
                ThreadMethodDelegateWaitAddMicrophone addMicrophone = new ThreadMethodDelegateWaitAddMicrophone(WaitAddMicrophone);
                ThreadMethodDelegateWaitAddSpeaker addSpeaker = new ThreadMethodDelegateWaitAddSpeaker(WaitAddSpeaker);
                Trace.WriteLine("Minoza Audio Device");
                // BeginInvoke on the delegate runs WaitAddMicrophone on a thread-pool thread. No
                // completion callback is given, so an exception there is never observed.
                addMicrophone.BeginInvoke(DeviceData, null, this);
                // The speaker wait runs in parallel with the microphone wait, and each polls its
                // own endpoint list.
                addSpeaker.BeginInvoke(DeviceData, null, this);
            }
        }

        /// <summary>
        /// デバイス切断時の処理
        /// </summary>
        /// <param name="deviceHandle">デバイスハンドル</param>
        /// <param name="deviceType">デバイスタイプ</param>
        public void ProcessDisConnectDevice(uint deviceHandle, uint deviceType)
        {
            // A handle that is not listed is ignored. Unsupported devices were never listed, so
            // their disconnects end here.
            Device DeviceData = null;
            if (!FindDeviceClass(deviceHandle, out DeviceData))
            {
                Trace.WriteLine("No Find Match Device");
                return;
            }
            string mic = "";
            string speaker = "";
            // The assigned names are read while the Device is still alive, so the remove waits can
            // use them after Dispose below.
            DeviceData.GetFixMicrophone(out mic);
            DeviceData.GetFixSpeaker(out speaker);
            uint currentMode;
            // When the mode cannot be read, the device is handled as a normal disconnect.
            if (DeviceData.GetMode(out currentMode) == ResultCode.ResOK)
            {
                Trace.WriteLine("mode = " + currentMode.ToString() + "event type = " + deviceType.ToString());
                // For example, currentMode 18 has the changing bit set. The device is kept listed
                // so that FindModeChangeDevice can match it by handle when it reconnects.
                if ((currentMode & SupportModeChanging) > 0)
                {
                    // モード切替中のデバイス
                    Trace.WriteLine("DisConnect Device is Mode Change Device");
                    // The remove waits start only when the device had audio enabled and bit 2 of
                    // the passed type value is set. For example, type 3 qualifies and type 1 does
                    // not.
                    if ((currentMode & SupportModeAudio) > 0 && (deviceType & 2u) != 0)
                    {
                        Trace.WriteLine("DisConnect Device is Audio Device");
                        new ThreadMethodDelegateWaitRemoveSpeaker(WaitRemoveSpeaker).BeginInvoke(speaker, null, this);
                        new ThreadMethodDelegateWaitRemoveMicrophone(WaitRemoveMicrophone).BeginInvoke(mic, null, this);
                    }
                    // The method returns without removing, disposing or raising an event, so a
                    // device in a mode change stays in connectDeviceList.
                    return;
                }
            }
            // The device is told about the disconnect before the event, the list removal and
            // Dispose.
            DeviceData.NotifyDisconnectProcess();
            // The event is queued to the control thread without waiting, so it can run after the
            // lines below have finished.
            if (startEvent && DeviceConnectionNotify != null && !endProcess)
            {
                Trace.WriteLine("DisConnect Device");
                try
                {
                    invokeControl.BeginInvoke(new MethodInvoker(() =>
                    {
                        try
                        {
                            ProcessEventNotify(DeviceConnectEvent.EvendDisConnection, DeviceData, deviceType);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError(MethodInfo.GetCurrentMethod(), ex);
                        }
                    }));
                }
                catch (Exception ex)
                {
                    Logger.LogError(MethodInfo.GetCurrentMethod(), ex);
                }
            }
            // The mode is read again after NotifyDisconnectProcess. Either this value's audio bit
            // or a known endpoint name starts the remove waits.
            uint lastMode = 0;
            DeviceData.GetMode(out lastMode);
            // This blocks until the device reports CanRemove, spinning every 10 ms outside the
            // lock.
            RemoveDeviceFromList(DeviceData);
            // For example, with mic "" and the audio bit set, the wait still starts, but
            // WaitRemoveMicrophone returns at once unless "" is in audioMicDeviceList.
            if (mic != "" || (lastMode & SupportModeAudio) > 0)
            {
                Trace.WriteLine("Wait Remove Mic");
                new ThreadMethodDelegateWaitRemoveMicrophone(WaitRemoveMicrophone).BeginInvoke(mic, null, this);
            }
            if (speaker != "" || (lastMode & SupportModeAudio) > 0)
            {
                Trace.WriteLine("Wait Remove Speaker");
                new ThreadMethodDelegateWaitRemoveSpeaker(WaitRemoveSpeaker).BeginInvoke(speaker, null, this);
            }
            // Dispose comes after list removal. The ref-count methods look up devices in the list,
            // so they no longer find this one by then.
            DeviceData.Dispose();
        }

        /// <summary>
        /// イベント通知
        /// </summary>
        /// <param name="e">イベント</param>
        /// <param name="dev">対象デバイス</param>
        /// <param name="mode">デバイスタイプ</param>
        internal void ProcessEventNotify(DeviceConnectEvent e, Device dev, uint mode)
        {
            // There is no null check on the event here. The queued callers test for listeners
            // before they queue this call.
            DeviceConnectEventArgs args = new DeviceConnectEventArgs(e, dev, mode);
            this.DeviceConnectionNotify(this, args);
        }

        /// <summary>
        /// 接続リストからデバイスハンドルが一致するデバイスを探す
        /// </summary>
        /// <param name="DeviceHandle">デバイスハンドル</param>
        /// <param name="devClass">一致したデバイス</param>
        /// <returns>true - 見つかった</returns>
        internal bool FindDeviceClass(uint DeviceHandle, out Device devClass)
        {
            // The whole list is scanned without stopping, so when two entries share a handle the
            // last one is returned. No lock is taken.
            bool find = false;
            devClass = null;
            for (int i = 0; i < connectDeviceList.Count; i++)
            {
                if (DeviceHandle == connectDeviceList[i].GetDeviceHandle())
                {
                    devClass = connectDeviceList[i];
                    find = true;
                }
            }
            return find;
        }

        /// <summary>
        /// 接続リストにデバイスハンドルが一致するデバイスがあるか確認する
        /// </summary>
        /// <param name="DeviceHandle">デバイスハンドル</param>
        /// <returns>true - 見つかった</returns>
        internal bool FindDeviceClass(uint DeviceHandle)
        {
            // This overload returns at the first matching handle. The ref-count methods call it
            // while holding lockDeviceList.
            for (int i = 0; i < connectDeviceList.Count; i++)
            {
                if (DeviceHandle == connectDeviceList[i].GetDeviceHandle())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// モード切替中のデバイスから接続デバイスに一致するものを探す
        /// </summary>
        /// <param name="ioaDevice">接続デバイス</param>
        /// <param name="deviceType">デバイスタイプ</param>
        /// <param name="devClass">一致したデバイス</param>
        /// <returns>true - 見つかった</returns>
        internal bool FindModeChangeDevice(IOADevice ioaDevice, uint deviceType, out Device devClass)
        {
            devClass = null;
            bool find = false;
            // A device whose DeviceType is not the value tested here returns false without
            // scanning, so the caller treats it as new.
            if (ioaDevice.DeviceType != (oaDeviceType)1)
            {
                return false;
            }
            uint newHandle = ioaDevice.Handle;
            Trace.WriteLine("NEW Handle:" + newHandle.ToString());
            for (int i = 0; i < connectDeviceList.Count; i++)
            {
                uint mode = 0;
                connectDeviceList[i].GetMode(out mode);
                // Only entries with the changing bit (16) are compared. For example, mode 18
                // qualifies and mode 2 does not.
                if ((mode & SupportModeChanging) > 0)
                {
                    Trace.WriteLine("Find ModeChanging Device.");
                    uint handle = connectDeviceList[i].GetDeviceHandle();
                    Trace.WriteLine("Handle:" + handle.ToString());
                    // A device is matched when the reconnecting device has the same handle as the
                    // mode-changing entry. The first such entry is returned.
                    if (newHandle == handle)
                    {
                        Trace.WriteLine("Success Matching Device.");
                        devClass = connectDeviceList[i];
                        find = true;
                        break;
                    }
                }
            }
            return find;
        }

        /// <summary>
        /// オーディオ機器名が対象のオーディオ機器か判定する
        /// </summary>
        /// <param name="audioName">オーディオ機器名</param>
        /// <returns>true - 対象のオーディオ機器</returns>
        public static bool IsMinozaAudio(string audioName)
        {
            // A null name returns false instead of throwing.
            if (audioName == null)
            {
                return false;
            }
            OperatingSystem os = Environment.OSVersion;
            // Spaces are removed and both sides are upper-cased, so matching is a case-insensitive
            // substring test. For example, "Microphone Control (DR)" becomes
            // "MICROPHONECONTROL(DR)" and matches.
            string name = audioName.Replace(" ", "").ToUpper();
            bool result = false;
            // On NT 5.1 or later the device-specific substrings are tested; any other system only
            // checks for "USB". For example, version 6.1 takes the first branch and 5.0 takes the
            // else.
            if (os.Platform == PlatformID.Win32NT &&
                ((os.Version.Major == 5 && os.Version.Minor >= 1) || os.Version.Major >= 6))
            {
                // "USB" is not in this list, so on newer systems a name that only contains "USB"
                // returns false.
                if (name.IndexOf(minozaDVRSpeaker.ToUpper()) >= 0 ||
                    name.IndexOf(MinozaRecMic1Speaker.ToUpper()) >= 0 ||
                    name.IndexOf(MinozaDSSpeaker.ToUpper()) >= 0 ||
                    name.IndexOf(minozaDVRMic.ToUpper()) >= 0 ||
                    name.IndexOf(MinozaRecMic1Mic.ToUpper()) >= 0 ||
                    name.IndexOf(MinozaDSMic.ToUpper()) >= 0 ||
                    name.IndexOf(minozaDVRAudio.ToUpper()) >= 0 ||
                    name.IndexOf(MinozaRecMic2.ToUpper()) >= 0)
                {
                    result = true;
                }
            }
            else if (name.IndexOf(usbAudioDevice.ToUpper()) >= 0)
            {
                result = true;
            }
            return result;
        }
        #endregion

        #region スレッド・委譲型からの呼び出し用 static関係
        // スレッドからブロードキャストする場合は必ずstaticの関数じゃないとおかしなところで解放処理がされる。

        public static event IsSupportDeviceAdditionalCheckDelegate AdditionalDeviceCheck;
        #endregion

        #region 関数

        /// <summary>
        /// 設定取得対象機種判定用
        /// </summary>
        /// <param name="device">対象デバイス</param>
        /// <returns>true - サポート対象, false - サポート対象外</returns>
        private bool IsSupportedDevice(Device device)
        {
            string modelName;
            device.GetModelName(out modelName);
            // サポート対象外の機種
            string[] devices = {"DS-4000","DS-3300","DR-2000","DR-1000", "RS32"};
            // The model name is compared exactly, case-sensitively, with a fixed list of excluded
            // names. A match rejects the device before the extra check.
            foreach (string wkModelName in devices)
            {
                if (modelName == wkModelName)
                {
                    return false;
                }
            }
            
            // 追加判定
            if (AdditionalDeviceCheck != null && !AdditionalDeviceCheck(device))
            {
                // Subscribers to the static event can veto a device. With several subscribers, the
                // multicast call returns only the last subscriber's result.
                return false;
            }
            return true;
        }

        /// <summary>
        /// 仮想デバイスを取得
        /// </summary>
        /// <param name="deviceModel">機種名</param>
        /// <param name="DeviceData">仮想デバイス</param>
        /// <returns></returns>
        public ResultCode GetVirtualDevice(DeviceModel deviceModel, out Device DeviceData)
        {
            // The out value is set to null first, so it is null on every failure path.
            DeviceData = null;

            MethodBase targetMethod = MethodBase.GetCurrentMethod();
            if (this.deviceManager == null)
            {
                Logger.LogError(targetMethod, "this.deviceManager == null");
                return ResultCode.ResFail;
            }
            else
            {
                //指定した機種名が存在するか確認する
                bool bModel = false;
                // The value must be a defined member of DeviceModel. For example, an integer cast
                // to DeviceModel that names no member fails here before the manager is called.
                DeviceModel[] arRegio = (DeviceModel[])Enum.GetValues(typeof(DeviceModel));
                foreach (DeviceModel itemModel in arRegio)
                {
                    if (deviceModel == itemModel)
                    {
                        bModel = true;
                        break;
                    }
                }
                if (!bModel)
                {
                    Logger.LogError(targetMethod, "DeviceModel not found");
                    return ResultCode.ResFail;
                }
                try
                {
                    // The virtual device is wrapped in a new Device but is not added to
                    // connectDeviceList, so it raises no events and is not released by
                    // ReleaseProcess.
                    IOADevice device = deviceManager.GetVirtualDevice((int)deviceModel);    // IOADevice型で取得した
                    DeviceData = new Device(device);
                    return ResultCode.ResOK;
                }
                catch (Exception ex)
                {
                    Logger.LogError(targetMethod, ex);
                    return ResultCode.ResFail;
                }                
            }
        }
        #endregion

        #region デバイス通知

        private partial class DeviceNotifyInfoASDK
        {
            // デバイスマネージャからの通知
            private static void deviceManager_OnDeviceNotify(oaDeviceEvent eventType, UInt32 deviceHandle)
            {
                // 通知先の関数への委譲型を作る
                DeviceNotifyDelegate delHasnleDecNotify =
                    new DeviceNotifyDelegate(OnDeviceNotify);

                // バックグラウンドスレッドで実行する
                delHasnleDecNotify.BeginInvoke(eventType, deviceHandle, new AsyncCallback(DeviceNotifyCallback), delHasnleDecNotify);
            }

            // バックグラウンドスレッドでの処理完了後のコールバック
            private static void DeviceNotifyCallback(IAsyncResult ar)
            {
                // 非同期処理を終了する
                try
                {
                    ((DeviceNotifyDelegate)ar.AsyncState).EndInvoke(ar);
                }
                catch (Exception ex)
                {
                    // EndInvoke rethrows anything OnDeviceNotify let escape, including COM errors
                    // other than the ignored one. Logging here keeps it from going unobserved.
                    Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                }
            }

            /// <summary>
            /// OnDeviceNotify runs through BeginInvoke on this delegate, so it runs on a
            /// thread-pool thread. EndInvoke in DeviceNotifyCallback throws again any exception
            /// that OnDeviceNotify let escape, and the callback logs it.
            /// </summary>
            private delegate void DeviceNotifyDelegate(oaDeviceEvent eventType, UInt32 deviceHandle);

            private static void OnDeviceNotify(oaDeviceEvent eventType, UInt32 deviceHandle)
            {
                // The method is static, so it looks up the current instance each time. After
                // ReleaseProcess it finds null or endProcess set and drops the notification.
                DeviceController dController = DeviceController.GetNowInstance();

                if (dController == null || dController.endProcess)
                {
                    return;
                }
                try
                {
                    switch (eventType)
                    {
                        case oaDeviceEvent.oaConnect:
                            // The manager is copied to a local, so a restart that nulls the field
                            // after the check cannot turn the next call into a null dereference.
                            IOADeviceManager dm = dController.deviceManager;
                            if (dm != null)
                            {
                                // The device type comes from the manager at notification time and
                                // is passed on as the type value for the connect path.
                                UInt32 deviceType = (UInt32)((IOADevice)dm.GetDevice(deviceHandle)).DeviceType;
                                dController.ProcessAddconnectDevice(deviceHandle, deviceType);
                            }
                            break;
                        case oaDeviceEvent.oaDisconnect:
                            Device deviceData = null;
                            if (dController.FindDeviceClass(deviceHandle, out deviceData))
                            {
                                if (deviceData != null)
                                {
                                    DeviceTypeKind deviceKind;
                                    // The result code is ignored. deviceKind is cast and passed as
                                    // deviceType, and ProcessDisConnectDevice tests bit 2 of it
                                    // for devices in a mode change.
                                    deviceData.GetType(out deviceKind);
                                    dController.ProcessDisConnectDevice(deviceHandle, (UInt32)deviceKind);
                                }
                            }
                            break;
                    }
                }
                catch (System.Runtime.InteropServices.COMException comEx)
                {
                    // Only this one COM error code is ignored. Any other COMException is rethrown
                    // and resurfaces from EndInvoke in DeviceNotifyCallback, which logs it.
                    if (comEx.ErrorCode != -2147213055)
                    {
                        // throw without an argument keeps the original stack trace for the log
                        // written in DeviceNotifyCallback.
                        throw;
                    }
                }
            }
        }
        #endregion

        #region ファンクション

        /// <summary>
        /// サポート対象機種の追加判定用デリゲート
        /// </summary>
        /// <param name="device">対象デバイス</param>
        /// <returns>true - サポート対象</returns>
        public delegate bool IsSupportDeviceAdditionalCheckDelegate(Device device);

        /// <summary>
        /// 接続デバイス処理タイプ
        /// </summary>
        internal enum ConnectDeviceJobType
        {
            /// <summary>
            /// A handle that is already listed; the Device is refreshed in place.
            /// </summary>
            SameDevice = 1,
            /// <summary>
            /// A mode-changing device matched by handle; the Device is refreshed with the
            /// mode-change flag.
            /// </summary>
            ModeChandeDevice = 2,
            /// <summary>
            /// Unknown handle; a new Device is built and, when supported, listed.
            /// </summary>
            NewDevice = 3,
        }
        #endregion

        //********************************
        //マイク関係
        //********************************

        #region スレッド用

        private delegate void ThreadMethodDelegateWaitAddMicrophone(Device targetDevice);
        /// <summary>
        /// These delegates exist so the static wait methods can run on thread-pool threads through
        /// BeginInvoke.
        /// </summary>
        private delegate void ThreadMethodDelegateWaitRemoveMicrophone(string mic);
        private delegate void ThreadMethodDelegateWaitAddSpeaker(Device targetDevice);
        private delegate void ThreadMethodDelegateWaitRemoveSpeaker(string speaker);

        #endregion

        #region マイク準備

        /// <summary>
        /// マイクを対象デバイスごとに分けて取得する
        /// </summary>
        /// <param name="recMic1MicList">対象：外部指向性マイク</param>
        /// <param name="recMic2MicList">対象：全指向性マイク</param>
        /// <param name="dvrMicList">対象：ボイスレコーダー本体マイク・オーディオ</param>
        /// <param name="usbMicList">対象：USBオーディオマイク</param>
        public void GetNoMatchMinozaMic(out string[] recMic1MicList, out string[] recMic2MicList, out string[] dvrMicList, out string[] usbMicList)
        {
            // All four outputs are set to null first. Every normal path reaches the ToArray calls,
            // which replace them with arrays, possibly empty.
            recMic1MicList = null;
            recMic2MicList = null;
            dvrMicList = null;
            usbMicList = null;

            // 接続済みの全マイクから、割り当て済みのマイクを除外して返す

            // マイクが割り当て済みのデバイスを取得する
            Device[] deviceList;
            // Passing true collects the audio devices that already have a microphone, and their
            // names are excluded from every candidate list below.
            GetSupportMicMinozaDevice(out deviceList, true);
            List<string> allMic = new List<string>();
            if (deviceList != null)
            {
                for (int i = 0; i < deviceList.Length; i++)
                {
                    string mic = "";
                    if (deviceList[i].GetFixMicrophone(out mic) == ResultCode.ResOK)
                    {
                        if (mic != "")
                        {
                            allMic.Add(mic);
                        }
                    }
                }
            }
            // Only names for which GetFixMicrophone returned ResOK and that are not empty are
            // excluded.
            string[] removeMic = allMic.ToArray();

            List<string> recMic1MicMatchList;
            // Each candidate list is a substring filter over the current audioMicDeviceList.
            GetSpecityMic(MinozaRecMic1Mic, out recMic1MicMatchList);
            RemoveSpecifyMic(recMic1MicMatchList, removeMic);

            List<string> recMic2MicMatchList;
            GetSpecityMic(MinozaRecMic2, out recMic2MicMatchList);
            RemoveSpecifyMic(recMic2MicMatchList, removeMic);

            List<string> dvrMicMatchList;
            GetSpecityMic(minozaDVRMic, out dvrMicMatchList);
            RemoveSpecifyMic(dvrMicMatchList, removeMic);

            List<string> dsMicMatchList;
            // DVR audio endpoints count as DVR microphones as well and are merged into the DVR
            // list below.
            GetSpecityMic(minozaDVRAudio, out dsMicMatchList);
            RemoveSpecifyMic(dsMicMatchList, removeMic);

            List<string> usbMicMatchList;
            // Any name containing "USB" lands here, so a name can also appear in one of the device
            // lists.
            GetSpecityMic(usbAudioDevice, out usbMicMatchList);
            RemoveSpecifyMic(usbMicMatchList, removeMic);

            recMic1MicList = recMic1MicMatchList.ToArray();
            recMic2MicList = recMic2MicMatchList.ToArray();
            // Union drops duplicates. For example, a name in both the DVR mic list and the DVR
            // audio list appears once.
            dvrMicList = dvrMicMatchList.Union(dsMicMatchList).ToArray();
            usbMicList = usbMicMatchList.ToArray();
        }

        /// <summary>
        /// オーディオリストの指定文字列を含むオーディオ機器名を取得する
        /// </summary>
        /// <param name="matchString">対象文字列</param>
        /// <param name="micList">対象オーディオ機器名のリスト</param>
        private void GetSpecityMic(string matchString, out List<string> micList)
        {
            micList = new List<string>();
            for (int i = 0; i < audioMicDeviceList.Count; i++)
            {
                // Spaces are removed from the endpoint name but the match string is only
                // lower-cased, so a match string must contain no spaces. The constants used here
                // have none.
                string device = audioMicDeviceList[i].Replace(" ", "").ToLower();
                string match = matchString.ToLower();
                if (device.Contains(match))
                    micList.Add(audioMicDeviceList[i]);
            }
        }

        /// <summary>
        /// 指定したマイク一覧からマイクを除外する
        /// </summary>
        /// <param name="speakerList">オリジナルリスト</param>
        /// <param name="specifyDevice">除去対象マイクリスト</param>
        private void RemoveSpecifyMic(List<string> speakerList, string[] specifyDevice)
        {
            // Names are compared exactly and case-sensitively. After a removal i is decremented,
            // so the element that moved into slot i is checked next. For example, in [A,B,C],
            // removing B rechecks index 1, which now holds C.
            for (int i = 0; i < speakerList.Count; i++)
            {
                for (int j = 0; j < specifyDevice.Length; j++)
                {
                    if (string.Compare(speakerList[i], specifyDevice[j], false) == 0)
                    {
                        speakerList.RemoveAt(i);
                        i--;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Filled by the constructor and later read, edited or replaced by the static wait methods
        /// from pool threads.
        /// </summary>
        private List<string> audioMicDeviceList;                    // 全マイクデバイスのリスト
        private List<string> audioSpeakerDeviceList;                // 全スピーカーデバイスのリスト

        // 接続デバイスの対応種類
        private const string MinozaRecMic1Mic = "MicrophoneControl(DR)";           // 外部指向性マイク
        /// <summary>
        /// This substring serves for both microphones and speakers; GetSpeakerDeviceKind and
        /// GetNoMatchMinozaSpeaker use it too.
        /// </summary>
        private const string MinozaRecMic2 = "AudioControl(RM)";                   // 全方向性マイク（ＲＭ）
        private const string minozaDVRMic = "MicrophoneControl(DVR)";              // voice recorder本体マイク
        /// <summary>
        /// Used by IsMinozaAudio. GetMicDeviceKind does not test it, so a name carrying only this
        /// substring is classed as USB or Athor.
        /// </summary>
        private const string MinozaDSMic = "MicrophoneControl(DS-";                // DSマイク
        /// <summary>
        /// Matches any name containing these three letters, whatever the device.
        /// </summary>
        private const string usbAudioDevice = "USB";                                // USBオーディオマイク
        private const string MinozaRecMic1Speaker = "SpeakerControl(DR)";          //　外部指向性マイク
        private const string minozaDVRSpeaker = "SpeakerControl(DVR)";             // voice recorder本体
        private const string MinozaDSSpeaker = "SpeakerControl(DS-";               // DSスピーカー
        /// <summary>
        /// Appears in both microphone and speaker names, and both kind checks class it as DVR.
        /// </summary>
        private const string minozaDVRAudio = "AudioControl(DVR)";                 // オーディオ
        /// <summary>
        /// マイクとオーディオデバイスの一致を探すための情報を記録するクラス
        /// </summary>
        private class AudioDeviceMatchCondition
        {
            // デバイス情報
            private Device targetDevice = null;                     // 接続済みデバイス情報を（１パターン毎に）保持
            /// <summary>
            /// The endpoint name is fixed at construction; only the assigned device changes.
            /// </summary>
            private string audioDevice = "";                        // オーディオデバイス接続情報を保持

            // 接続済みデバイスとオーディオと接続状況を保持おクラスを作成
            public AudioDeviceMatchCondition(string newAudioDevice, Device matchDevice)
            {
                audioDevice = newAudioDevice;
                targetDevice = matchDevice;
            }

            // オーディオデバイス情報（名前）
            public string audioDeviceName
            {
                get { return audioDevice; }
            }

            // 接続済みデバイスのデバイス情報
            public Device matchingDevice
            {
                get { return targetDevice; }
                // The shift loops move assignments between entries through this setter.
                set { targetDevice = value; }
            }
        }

        /// <summary>
        /// 全マイク名を取得する
        /// </summary>
        /// <param name="micList"></param>
        /// <returns>取得マイク数</returns>
        private int GetMicDeviceList(out List<string> micList)
        {
            // A new list is always returned, and it is empty when no enumerator is available.
            micList = new List<string>();

            // 取得
            IEnumMicrophoneDevice micEnum = AudioProcWrapper.GetEnumMicrophoneDevice();
            if (micEnum != null)
            {
                int micCount = micEnum.GetCount();
                for (int i = 0; i < micCount; i++)
                {
                    string micName = "";
                    // A return of 0 means success. Failed indexes are skipped, so the count can be
                    // lower than GetCount.
                    if (micEnum.GetDeviceName(i, out micName) == 0)
                    {
                        micList.Add(micName);
                        Trace.WriteLine("GetMic : " + micName);
                    }
                }
                // COMオブジェクト開放
                Marshal.ReleaseComObject(micEnum);
            }
            // WaitRemoveMicrophone compares this count with the known list's count to detect a
            // removal.
            return micList.Count;
        }

        /// <summary>
        /// リストをオーディオデバイスごとに登録
        /// </summary>
        private void CreateInitMicMatchList()
        {
            // Each endpoint goes into one list by kind, in enumeration order, with no device
            // assigned. Athor names are dropped. The lists are appended to and never cleared here.
            for (int i = 0; i < audioMicDeviceList.Count; i++)
            {
                AudioDeviceKind deviceKind = GetMicDeviceKind(audioMicDeviceList[i]);
                AudioDeviceMatchCondition newList = new AudioDeviceMatchCondition(audioMicDeviceList[i], null);
                if (deviceKind == AudioDeviceKind.MinozaRecMic1)
                {
                    audioRecMic1MicMatchingList.Add(newList);
                }
                else if (deviceKind == AudioDeviceKind.MinozaRecMic2)
                {
                    audioRecMic2MicMatchingList.Add(newList);
                }
                else if (deviceKind == AudioDeviceKind.MinozaDVR)
                {
                    audioDVRMicMatchingList.Add(newList);
                }
                else if (deviceKind == AudioDeviceKind.USB)
                {
                    audioUSBMicMatchingList.Add(newList);
                }
            }
        }



        /// <summary>
        /// 指定したマイクの条件に接続デバイスを設定する
        /// </summary>
        /// <param name="micName"></param>
        /// <param name="matchDevice"></param>
        private void ResetMicMatchCondition(string micName, Device matchDevice)
        {
            List<AudioDeviceMatchCondition> selectList;
            // The name decides the list, since the kind is derived from it. A name of kind Athor
            // leaves every list unchanged.
            AudioDeviceKind deviceKind = GetMicDeviceKind(micName);
            if (deviceKind == AudioDeviceKind.MinozaRecMic1)
            {
                selectList = audioRecMic1MicMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.MinozaRecMic2)
            {
                selectList = audioRecMic2MicMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.MinozaDVR)
            {
                selectList = audioDVRMicMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.USB)
            {
                selectList = audioUSBMicMatchingList;
            }
            else
            {
                return;
            }
            for (int i = 0; i < selectList.Count; i++)
            {
                // CompareTo is a culture-sensitive comparison. Every entry with an equal name is
                // given the device, not only the first.
                if (selectList[i].audioDeviceName.CompareTo(micName) == 0)
                {
                    selectList[i].matchingDevice = matchDevice;
                }
            }
        }

        /// <summary>
        /// 追加したオーディオデバイスの条件リストに対応しているマッチング条件が無い場合は、条件リストに接続デバイス情報を追加する
        /// </summary>
        /// <param name="micName"></param>
        /// <param name="matchDevice"></param>
        private void AddMicMatchList(string micName, Device matchDevice)
        {
            List<AudioDeviceMatchCondition> selectList;
            AudioDeviceKind deviceKind = GetMicDeviceKind(micName);
            if (deviceKind == AudioDeviceKind.MinozaRecMic1)
            {
                selectList = audioRecMic1MicMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.MinozaRecMic2)
            {
                selectList = audioRecMic2MicMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.MinozaDVR)
            {
                selectList = audioDVRMicMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.USB)
            {
                selectList = audioUSBMicMatchingList;
            }
            else
            {
                Trace.WriteLine("new mic not minoza");
                // A name of kind Athor gets no list entry, and the device is given an empty
                // microphone name instead.
                if (matchDevice != null)
                {
                    matchDevice.SetMicrophone("");
                }
                return;
            }

            if (selectList == null)
            {
                selectList = new List<AudioDeviceMatchCondition>();
            }

            // 追加ポジションを探す
            int insertIndex = 0;
            // insertIndex ends as the index of the first entry with the same name, or as Count
            // when there is none.
            for (int i = 0; i < selectList.Count; i++)
            {
                if (selectList[i].audioDeviceName.CompareTo(micName) == 0)
                {
                    break;
                }
                else
                {
                    insertIndex++;
                }
            }
            Trace.WriteLine("add position : " + insertIndex);

            // 追加する新規マイク情報を作成
            AudioDeviceMatchCondition newMatchInfo = new AudioDeviceMatchCondition(micName, null);

            // 追加
            selectList.Insert(insertIndex, newMatchInfo);

            // 追加位置から最後の1件前までループ
            for (int i = insertIndex; i < selectList.Count - 1; i++)
            {
                // 次のマイクに通知デバイスをずらす
                selectList[i].matchingDevice = selectList[i + 1].matchingDevice;
                // Example with a new name: in [X(d1), Y(d2)], adding Z inserts at index 2, the
                // shift loop does not run, and Z takes the new device. When a same-named entry
                // exists, each device from insertIndex on moves one slot toward the front, and the
                // new device takes the last slot.
                if (selectList[i].matchingDevice != null)
                {
                    selectList[i].matchingDevice.SetMicrophone(selectList[i].audioDeviceName);
                }
            }

            // ひとつずれた後に 最後のマイクに取得してきた通知デバイスをセットする
            selectList[selectList.Count - 1].matchingDevice = matchDevice;

            // 受け取ったデバイスが有効化の場合に最後のマイクをセットする
            if (matchDevice != null)
            {
                Trace.WriteLine("match mic for new device : " + selectList[selectList.Count - 1].audioDeviceName);
                // The new device is told the name of the last entry, which is where it was placed
                // above.
                matchDevice.SetMicrophone(selectList[selectList.Count - 1].audioDeviceName);
            }
        }

        /// <summary>
        /// 指定したオーディオデバイスの条件リストから予測情報を削除し、オーディオデバイスをずらす
        /// </summary>
        /// <param name="matchMicName"></param>
        /// <param name="deleteMicName"></param>
        /// <returns></returns>
        private string RemoveMicMatch(string matchMicName, string deleteMicName)
        {
            // Returns the name of the removed entry, or "" when the name's kind is Athor or its
            // list is empty.
            string retName = "";
            List<AudioDeviceMatchCondition> selectList;
            // The list is chosen by the kind of the removed name, not by the expected name.
            AudioDeviceKind deviceKind = GetMicDeviceKind(deleteMicName);
            if (deviceKind == AudioDeviceKind.MinozaRecMic1)
            {
                selectList = audioRecMic1MicMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.MinozaRecMic2)
            {
                selectList = audioRecMic2MicMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.MinozaDVR)
            {
                selectList = audioDVRMicMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.USB)
            {
                selectList = audioUSBMicMatchingList;
            }
            else
            {
                Trace.WriteLine("remove mic athor");
                return retName;
            }
            if (selectList == null || selectList.Count < 1)
            {
                Trace.WriteLine("remove mic no find");
                return retName;
            }
            int matchIndex = -1;
            int deleteIndex = -1;
            // The loop does not stop early, so both indexes refer to the last matching entries.
            for (int i = 0; i < selectList.Count; i++)
            {
                if (selectList[i].audioDeviceName.CompareTo(matchMicName) == 0)
                {
                    matchIndex = i;
                }
                if (selectList[i].audioDeviceName.CompareTo(deleteMicName) == 0)
                {
                    deleteIndex = i;
                }
            }

            // 削除位置が指定位置の場合
            if (matchIndex == deleteIndex || selectList[deleteIndex].matchingDevice == null)
            {
                // When the removed entry is the expected one, or has no device, it is simply
                // dropped and no assignment moves.
                retName = selectList[deleteIndex].audioDeviceName;
                selectList.RemoveAt(deleteIndex);
            }
            else
            {
                // 指定位置が見つからないのであれば次から
                if (matchIndex == -1)
                {
                    // When the expected name is not in the list, shifting starts from the first
                    // entry.
                    matchIndex = 0;
                }

                for (int i = matchIndex; i < deleteIndex; i++)
                {
                    // Example: in [A(d1), B(d2), C(d3)], with A expected and C removed, d2 moves
                    // to A, d3 moves to B, and C is dropped. Each device after the expected slot
                    // moves up one name.
                    selectList[i].matchingDevice = selectList[i + 1].matchingDevice;
                    if (selectList[i].matchingDevice != null)
                    {
                        selectList[i].matchingDevice.SetMicrophone(selectList[i].audioDeviceName);
                    }
                }

                retName = selectList[deleteIndex].audioDeviceName;
                selectList.RemoveAt(deleteIndex);
            }

            Trace.WriteLine("remove mic name : " + retName);
            return retName;
        }

        /// <summary>
        /// マイク名からマイクの分類区分を取得する
        /// </summary>
        /// <param name="micName"></param>
        /// <returns></returns>
        private AudioDeviceKind GetMicDeviceKind(string micName)
        {
            AudioDeviceKind retKind = AudioDeviceKind.Athor;

            // スペースを除去し英大文字を英小文字に変換
            string device = micName.Replace(" ", "").ToLower();
            string recMic1 = MinozaRecMic1Mic.ToLower();
            string recMic2 = MinozaRecMic2.ToLower();
            string dvrMic = minozaDVRMic.ToLower();
            string dvrAudio = minozaDVRAudio.ToLower();
            string usb = usbAudioDevice.ToLower();
            // The order of the tests decides the kind. For example, a name containing both
            // "AudioControl(RM)" and "USB" is classed as RecMic2.
            if (device.Contains(recMic1))
            {

                retKind = AudioDeviceKind.MinozaRecMic1;
            }
            else if (device.Contains(recMic2))
            {
                retKind = AudioDeviceKind.MinozaRecMic2;
            }
            else if (device.Contains(dvrMic) || device.Contains(dvrAudio))
            {
                // DVR microphones and DVR audio endpoints share one kind, and so one match list.
                retKind = AudioDeviceKind.MinozaDVR;
            }
            else if (device.Contains(usb))
            {
                retKind = AudioDeviceKind.USB;
            }
            return retKind;
        }

        /// <summary>
        /// マイクが未割り当ての接続デバイスにマイクを割り当てる
        /// </summary>
        private void MatchMicAndMinozaDevice()
        {
            // Passing false collects the audio devices that are not changing mode and have no
            // microphone yet.
            Device[] deviceList = null;
            GetSupportMicMinozaDevice(out deviceList, false);
            if (deviceList == null || deviceList.Length < 1)
            {
                return;
            }
            Device recMic1Device = null;
            Device recMic2Device = null;
            Device dvrDevice = null;
            // 対象の全デバイスから 種類毎に一つだけを選択し 各変数に保持する
            PickOutOneDevice(deviceList, out recMic1Device, out recMic2Device, out dvrDevice);
            // When no kind has exactly one device, nothing is matched, and the waiting devices get
            // an empty microphone name.
            if (recMic1Device == null && recMic2Device == null && dvrDevice == null)
            {
                SetNoMicrophoneToWaitDevice(deviceList);
                return;
            }

            // 割り当てられていないマイクを取得
            string[] recMic1MicList = null;
            string[] recMic2MicList = null;
            string[] dvrMicList = null;
            string[] usbMicList = null;
            // The candidates are the endpoint names of each kind that no device holds yet.
            GetNoMatchMinozaMic(out recMic1MicList, out recMic2MicList, out dvrMicList, out usbMicList);

            // マッチング処理
            MatchMicAndOneDeviceOfKind(recMic1MicList, recMic2MicList, dvrMicList, usbMicList, recMic1Device, recMic2Device, dvrDevice);

            // 割り当てられなかったデバイスの処理
            SetNoMicrophoneToWaitDevice(deviceList);
        }

        /// <summary>
        /// 指定した条件の接続デバイスを取得
        /// </summary>
        /// <param name="audioMicMinozaList">指定条件接続デバイス</param>
        /// <param name="micMatch">条件</param>
        private void GetSupportMicMinozaDevice(out Device[] audioMicMinozaList, bool micMatch)
        {
            // The output stays null, not an empty array, when nothing qualifies, so callers test
            // for null.
            audioMicMinozaList = null;
            List<Device> micMinozaList = new List<Device>();
            // 接続されているすべてのデバイスを検索
            for (int i = 0; i < connectDeviceList.Count; i++)
            {
                // デバイスモードを取得
                uint mode = 0;
                connectDeviceList[i].GetMode(out mode);

                // オーディオが有効かつモード切替中でない場合にマッチングをする
                if ((mode & SupportModeAudio) != 0 &&
                    (mode & SupportModeChanging) == 0)
                {
                    string mic = "";
                    // Devices reporting ResWaitOtherMic are left out of both groups.
                    if (connectDeviceList[i].GetFixMicrophone(out mic) != ResultCode.ResWaitOtherMic)
                    {
                        // micMatch false selects devices whose microphone name is empty; true
                        // selects those with a name.
                        if (micMatch == false && mic == "")
                        {
                            micMinozaList.Add(connectDeviceList[i]);
                        }
                        else if (micMatch == true && mic != "")
                        {
                            micMinozaList.Add(connectDeviceList[i]);
                        }
                    }
                }
            }
            if (micMinozaList.Count > 0)
            {
                // 対象が存在すればリストを返す
                audioMicMinozaList = micMinozaList.ToArray();
            }
        }


        /// <summary>
        /// 取得済みのデバイスリストから
        /// 種類ごとに１件のみの場合にそのデバイスを返す
        /// </summary>
        /// <param name="deviceList">全接続デバイスリスト</param>
        /// <param name="recMic1Device">外部指向性マイク</param>
        /// <param name="recMic2Device">全指向性マイク</param>
        /// <param name="dvrDevice">ボイスレコーダー</param>
        private void PickOutOneDevice(Device[] deviceList, out Device recMic1Device, out Device recMic2Device, out Device dvrDevice)
        {
            // A kind is picked only when exactly one device of it is present. For example, a
            // second DrRecMic1 resets the pick to null, and a third leaves it null because the
            // count is no longer 1.
            recMic1Device = null;
            recMic2Device = null;
            dvrDevice = null;
            int recMic1Count = 0;
            int recMic2Count = 0;
            int dvrCount = 0;
            for (int i = 0; i < deviceList.Length; i++)
            {
                MinozaDeviceDetailType deviceType = deviceList[i].DeviceDetailType;
                if (deviceType == MinozaDeviceDetailType.DrRecMic1)
                {
                    recMic1Count++;
                    if (recMic1Count == 1)
                    {
                        recMic1Device = deviceList[i];
                    }
                    else
                    {
                        recMic1Device = null;
                    }
                }
                else if (deviceType == MinozaDeviceDetailType.DrRecMic2)
                {
                    recMic2Count++;
                    if (recMic2Count == 1)
                    {
                        recMic2Device = deviceList[i];
                    }
                    else
                    {
                        recMic2Device = null;
                    }
                }
                else if (deviceType == MinozaDeviceDetailType.DvrDictationModel ||
                    deviceType == MinozaDeviceDetailType.DvrGeneral)
                {
                    // DvrDictationModel and DvrGeneral share one count, so one device of each also
                    // clears the DVR pick.
                    dvrCount++;
                    if (dvrCount == 1)
                    {
                        dvrDevice = deviceList[i];
                    }
                    else
                    {
                        dvrDevice = null;
                    }
                }
            }
        }

        /// <summary>
        /// 取得したマイク一覧から 種類ごとにマイクを割り当てる
        /// </summary>
        /// <param name="recMic1MicList"></param>
        /// <param name="recMic2MicList"></param>
        /// <param name="dvrMicList"></param>
        /// <param name="usbMicList"></param>
        /// <param name="recMic1Device"></param>
        /// <param name="recMic2Device"></param>
        /// <param name="dvrDevice"></param>
        private void MatchMicAndOneDeviceOfKind(string[] recMic1MicList, string[] recMic2MicList, string[] dvrMicList, string[] usbMicList, Device recMic1Device, Device recMic2Device, Device dvrDevice)
        {
            bool recMic1Process = false;
            // A microphone is assigned only when exactly one unassigned candidate of the kind is
            // left. With none the kind stays waiting for the USB microphone; with several the else
            // branch marks it as done, so it is not offered the USB microphone either.
            if (recMic1Device != null && recMic1MicList.Length <= 1)
            {
                // With exactly one candidate, the device gets it and the match list records the
                // device. With none, the kind stays pending for the USB step.
                if (recMic1MicList.Length != 0)
                {
                    recMic1Device.SetMicrophone(recMic1MicList[0]);
                    recMic1Process = true;
                    // Recording the device against the name lets the shift logic in
                    // AddMicMatchList and RemoveMicMatch move it later.
                    ResetMicMatchCondition(recMic1MicList[0], recMic1Device);
                }
            }
            else
            {
                recMic1Process = true;
            }

            bool recMic2Process = false;
            if (recMic2Device != null && recMic2MicList.Length <= 1)
            {
                if (recMic2MicList.Length != 0)
                {
                    recMic2Device.SetMicrophone(recMic2MicList[0]);
                    recMic2Process = true;
                    ResetMicMatchCondition(recMic2MicList[0], recMic2Device);
                }
            }
            else
            {
                recMic2Process = true;
            }

            bool dvrProcess = false;
            if (dvrDevice != null && dvrMicList.Length <= 1)
            {
                if (dvrMicList.Length != 0)
                {
                    dvrDevice.SetMicrophone(dvrMicList[0]);
                    dvrProcess = true;
                    ResetMicMatchCondition(dvrMicList[0], dvrDevice);
                }
            }
            else
            {
                dvrProcess = true;
            }

            // USBマイクが１つの場合は未割り当てのデバイスに割り当てる
            if (usbMicList.Length == 1)
            {
                // The USB microphone is used only when exactly one of the three kinds is still
                // pending. For example, with recMic1 pending and the other two done, recMic1 gets
                // it; with two kinds pending, no branch matches.
                if (recMic1Process == false)
                {
                    if (recMic2Process == true)
                    {
                        if (dvrProcess == true)
                        {
                            recMic1Device.SetMicrophone(usbMicList[0]);
                            recMic1Process = true;
                            ResetMicMatchCondition(usbMicList[0], recMic1Device);
                            return;
                        }
                    }
                }
                if (recMic1Process == true)
                {
                    if (recMic2Process == false)
                    {
                        if (dvrProcess == true)
                        {
                            recMic2Device.SetMicrophone(usbMicList[0]);
                            recMic2Process = true;
                            ResetMicMatchCondition(usbMicList[0], recMic2Device);
                            return;
                        }
                    }
                }
                if (recMic1Process == true)
                {
                    if (recMic2Process == true)
                    {
                        if (dvrProcess == false)
                        {
                            dvrDevice.SetMicrophone(usbMicList[0]);
                            dvrProcess = true;
                            ResetMicMatchCondition(usbMicList[0], dvrDevice);
                            return;
                        }
                    }
                }
            }

            // When nothing matched, the devices still waiting are handled by
            // SetNoMicrophoneToWaitDevice in the caller.
            return;
        }

        /// <summary>
        /// マイク待ち状態のデバイスに 「マイクなし」をセットする
        /// </summary>
        /// <param name="deviceList"></param>
        private void SetNoMicrophoneToWaitDevice(Device[] deviceList)
        {
            for (int i = 0; i < deviceList.Length; i++)
            {
                string dummay = "";
                // Only devices still reporting ResWaitMic are changed. They get an empty
                // microphone name.
                if (deviceList[i].GetFixMicrophone(out dummay) == ResultCode.ResWaitMic)
                {
                    deviceList[i].SetMicrophone("");
                }
            }
        }

        /// <summary>
        /// マイクの削除を待つ
        /// </summary>
        /// <remarks>
        /// 最大10秒間マイク一覧を取得し、マイクの数が変わった場合に削除されたマイクを条件リストから外す
        /// </remarks>
        /// <param name="mic">削除対象のマイク</param>
        public static void WaitRemoveMicrophone(string mic)
        {
            // Runs on a thread-pool thread through BeginInvoke. It reads the shared instance
            // directly, not through GetNowInstance.
            DateTime dateTimeStart = DateTime.Now;
            DateTime dateTimeEnd = dateTimeStart;
            TimeSpan timeSpan = new TimeSpan(0, 0, 10);
            Trace.WriteLine("WaitRemoveMicrophone : " + mic);
            bool micFlag = false;
            // A name that is not in the known list, such as "", ends the method at once, without
            // the rematch at the end.
            foreach (string listmic in devControllerInstance.audioMicDeviceList)
            {
                if (mic.CompareTo(listmic) == 0)
                {
                    micFlag = true;
                    break;
                }
            }
            if (micFlag == false)
            {
                Trace.WriteLine("No Mic " + mic);
                return;
            }
            bool removeFlag = false;
            // The list is polled once a second until a change is handled or 10 s have passed. The
            // time is taken at the top of each pass, so the last poll can start just under 10 s.
            while (dateTimeEnd.Subtract(dateTimeStart) < timeSpan)
            {
                if (removeFlag == true)
                {
                    break;
                }
                dateTimeEnd = DateTime.Now;
                List<string> newMicList = null;
                int count = devControllerInstance.GetMicDeviceList(out newMicList);
                Trace.WriteLine("audioMicDeviceList.Count = " + devControllerInstance.audioMicDeviceList.Count + " now Device count = " + count);
                // A removal is detected by the count alone. For example, 4 known names and 3 now
                // listed trigger the search for the missing one.
                if (count != devControllerInstance.audioMicDeviceList.Count)
                {
                    string removeMic = "";
                    for (int i = 0; i < devControllerInstance.audioMicDeviceList.Count; i++)
                    {
                        string oldMic = devControllerInstance.audioMicDeviceList[i];
                        // The first known name missing from the new list is taken as removed; it
                        // need not be the mic passed in.
                        if (newMicList.IndexOf(oldMic) == -1)
                        {
                            removeMic = devControllerInstance.audioMicDeviceList[i];
                            break;
                        }
                    }
                    Trace.WriteLine("Delete Mic : " + removeMic);
                    // Assignments are shifted starting from the given mic's slot, and the removed
                    // name's entry is dropped.
                    string deleteName = devControllerInstance.RemoveMicMatch(mic, removeMic);
                    if (deleteName.Length > 0)
                    {
                        // On success only the removed name leaves the known list. When nothing was
                        // removed, the whole list is replaced by the fresh enumeration.
                        devControllerInstance.audioMicDeviceList.Remove(deleteName);
                    }
                    else
                    {
                        devControllerInstance.audioMicDeviceList = newMicList;
                    }
                    removeFlag = true;
                }
                if (removeFlag == false)
                {
                    // No sleep follows a handled change, so the loop exits on its next check.
                    Thread.Sleep(1000);
                }
            }
            // Runs after a handled change or a timeout, handing free microphones to devices that
            // have none.
            devControllerInstance.MatchMicAndMinozaDevice();
        }

        /// <summary>
        /// マイクの追加を待つ
        /// </summary>
        /// <remarks>
        /// 最大10秒間マイク一覧を取得し、新しいマイクが見つかった場合に対象デバイスに割り当てる
        /// 見つからない場合は「マイクなし」をセットする
        /// </remarks>
        /// <param name="targetDevice">対象デバイス</param>
        public static void WaitAddMicrophone(Device targetDevice)
        {
            DateTime dateTimeStart = DateTime.Now;
            DateTime dateTimeEnd = dateTimeStart;
            TimeSpan timeSpan = new TimeSpan(0, 0, 10);
            bool addFlag = false;
            // Polls once a second for up to 10 s, looking for a name that is not yet known.
            while (dateTimeEnd.Subtract(dateTimeStart) < timeSpan)
            {
                if (addFlag == true)
                {
                    break;
                }
                dateTimeEnd = DateTime.Now;
                List<string> deviceList = null;
                devControllerInstance.GetMicDeviceList(out deviceList);
                Trace.WriteLine("now mic count = " + deviceList.Count + "list mic count = " + devControllerInstance.audioMicDeviceList.Count);
                for (int i = 0; i < deviceList.Count; i++)
                {
                    string newMic = deviceList[i];
                    // The first enumerated name missing from the known list is taken as this
                    // device's new microphone.
                    if (devControllerInstance.audioMicDeviceList.IndexOf(newMic) < 0)
                    {
                        Trace.WriteLine("Find New Mic");
                        // The name is added to the known list before matching, so a parallel wait
                        // no longer sees it as new.
                        devControllerInstance.audioMicDeviceList.Add(newMic);
                        devControllerInstance.AddMicMatchList(newMic, targetDevice);
                        addFlag = true;
                        break;
                    }
                }
                // The thread sleeps even after a success. For example, a name found on the first
                // poll ends the method after about 1 s.
                Thread.Sleep(1000);
            }
            if (addFlag == false)
            {
                Trace.WriteLine("No Match Mic");
                // On timeout the device gets an empty microphone name, so it no longer counts as
                // waiting.
                targetDevice.SetMicrophone("");
            }
        }

        #endregion
        #region マイク参照カウンタ

        /// <summary>
        /// デバイスの参照カウンタを増やす
        /// 
        /// スレッドから呼び出すためstaticに変更する
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        internal static int IncrementRef(Device device)
        {
            // These static wrappers return 0 when no controller exists, for example after
            // ReleaseProcess has nulled it.
            if (devControllerInstance != null)
            {
                return devControllerInstance.InnerIncrementRef(device);
            }
            return 0;
        }
        /// <summary>
        /// デバイスの参照カウンタを減らす
        /// 
        /// スレッドから呼び出すためstaticに変更する
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        internal static int DecrementRef(Device device)
        {
            if (devControllerInstance != null)
            {
                return devControllerInstance.InnerDecrementRef(device);
            }
            return 0;
        }

        /// <summary>
        /// HIDデバイスの参照カウンタを増やす
        /// 
        /// スレッドから呼び出すためstaticに変更する
        /// </summary>
        /// <param name="hiddevice"></param>
        /// <returns></returns>
        internal static int IncrementRef(HIDDevice hiddevice)
        {
            // Same wrapper for HID objects; the count is kept on the listed Device, not on the HID
            // object.
            if (devControllerInstance != null)
            {
                return devControllerInstance.InnerIncrementRef(hiddevice);
            }
            return 0;
        }
        /// <summary>
        /// HIDデバイスの参照カウンタを減らす
        /// 
        /// スレッドから呼び出すためstaticに変更する
        /// </summary>
        /// <param name="hiddevice"></param>
        /// <returns></returns>
        internal static int DecrementRef(HIDDevice hiddevice)
        {
            if (devControllerInstance != null)
            {
                return devControllerInstance.InnerDecrementRef(hiddevice);
            }
            return 0;
        }

        /// <summary>
        /// ストレージデバイスの参照カウンタを増やす
        /// </summary>
        /// <param name="storagedevice"></param>
        /// <returns></returns>
        internal static int IncrementRef(StorageDevice storagedevice)
        {
            // Same wrapper for storage objects, forwarding to the matching instance method under
            // lockDeviceList.
            if (devControllerInstance != null)
            {
                return devControllerInstance.InnerIncrementRef(storagedevice);
            }
            return 0;
        }
        /// <summary>
        /// ストレージデバイスの参照カウンタを減らす
        /// </summary>
        /// <param name="storagedevice"></param>
        /// <returns></returns>
        internal static int DecrementRef(StorageDevice storagedevice)
        {
            if (devControllerInstance != null)
            {
                return devControllerInstance.InnerDecrementRef(storagedevice);
            }
            return 0;
        }

        /// <summary>
        /// オーディオデバイスの参照カウンタを増やす
        /// </summary>
        /// <param name="audiodevice"></param>
        /// <returns></returns>
        internal static int IncrementRef(AudioDevice audiodevice)
        {
            // Same wrapper for audio objects; the instance method finds the owning Device by
            // reference.
            if (devControllerInstance != null)
            {
                return devControllerInstance.InnerIncrementRef(audiodevice);
            }
            return 0;
        }
        /// <summary>
        /// オーディオデバイスの参照カウンタを減らす
        /// </summary>
        /// <param name="audiodevice"></param>
        /// <returns></returns>
        internal static int DecrementRef(AudioDevice audiodevice)
        {
            if (devControllerInstance != null)
            {
                return devControllerInstance.InnerDecrementRef(audiodevice);
            }
            return 0;
        }

        /// <summary>
        /// 対象のデバイスを接続リストから削除する
        /// 削除可能になるまでループする
        /// </summary>
        /// <param name="device">対象デバイス</param>
        private void RemoveDeviceFromList(Device device)
        {
            // CanRemove is checked under the lock, and the 10 ms sleep happens outside it, so
            // ref-count calls can take the lock meanwhile. There is no timeout, and a null device
            // returns at once.
            while (true)
            {
                lock (lockDeviceList)
                {
                    if (device == null)
                    {
                        break;
                    }
                    if (device.CanRemove() == true)
                    {
                        connectDeviceList.Remove(device);
                        break;
                    }
                }
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// スレッドから呼び出しに対応
        ///
        /// デバイスの参照カウンタを増やす
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        internal int InnerIncrementRef(Device device)
        {
            //スレッドからの呼び出し対応
            lock (lockDeviceList)
            {
                if (device != null)
                {
                    // The count changes only while the device's handle is still listed. After
                    // removal the call returns 0, so a released device cannot be counted up again.
                    if (FindDeviceClass(device.GetDeviceHandle()) == true)
                    {
                        // ここまで来たら参照カウンタを加算する。
                        return device.IncrementRef(DeviceObjectKind.Device);
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// スレッド呼び出しに対応
        ///
        /// デバイスの参照カウンタを減らす
        /// </summary>
        /// <param name="device"></param>
        /// <returns></returns>
        internal int InnerDecrementRef(Device device)
        {
            //スレッドからの呼び出し対応
            lock (lockDeviceList)
            {
                if (device != null)
                {
                    // The decrement uses the same gate, so a device no longer listed returns 0 and
                    // keeps its count.
                    if (FindDeviceClass(device.GetDeviceHandle()))
                    {
                        // ここまで来たら参照カウンタを減算する。
                        return device.DecrementRef(DeviceObjectKind.Device);
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// スレッド呼び出しに対応
        ///
        /// HIDデバイスの参照カウンタを増やす
        /// </summary>
        /// <param name="hiddevice"></param>
        /// <returns></returns>
        internal int InnerIncrementRef(HIDDevice hiddevice)
        {
            //スレッドからの呼び出し対応
            lock (lockDeviceList)
            {
                if (hiddevice != null)
                {
                    for (int i = 0; i < connectDeviceList.Count; i++)
                    {
                        // The HID object is matched to its Device by handle, and the Hid-kind
                        // counter on that Device changes.
                        if (hiddevice.GetDeviceHandle() == connectDeviceList[i].GetDeviceHandle())
                        {
                            // ここまで来たら参照カウンタを加算する。
                            return connectDeviceList[i].IncrementRef(DeviceObjectKind.Hid);
                        }
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// スレッド呼び出しに対応
        ///
        /// HIDデバイスの参照カウンタを減らす
        /// </summary>
        /// <param name="hiddevice"></param>
        /// <returns></returns>
        internal int InnerDecrementRef(HIDDevice hiddevice)
        {
            //スレッドからの呼び出し対応
            lock (lockDeviceList)
            {
                if (hiddevice != null)
                {
                    for (int i = 0; i < connectDeviceList.Count; i++)
                    {
                        // The same handle match as the increment, so both calls act on the same
                        // listed Device.
                        if (hiddevice.GetDeviceHandle() == connectDeviceList[i].GetDeviceHandle())
                        {
                            // ここまで来たら参照カウンタを減算する。
                            return connectDeviceList[i].DecrementRef(DeviceObjectKind.Hid);
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// ストレージデバイスの参照カウンタを増やす
        /// </summary>
        /// <param name="storagedevice"></param>
        /// <returns></returns>
        internal int InnerIncrementRef(StorageDevice storagedevice)
        {
            //スレッドからの呼び出し対応
            lock (lockDeviceList)
            {
                if (storagedevice != null)
                {
                    for (int i = 0; i < connectDeviceList.Count; i++)
                    {
                        // The storage object is matched by handle, and the Storage-kind counter on
                        // the listed Device changes.
                        if (storagedevice.GetDeviceHandle() == connectDeviceList[i].GetDeviceHandle())
                        {
                            // ここまで来たら参照カウンタを加算する。
                            return connectDeviceList[i].IncrementRef(DeviceObjectKind.Storage);
                        }
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// ストレージデバイスの参照カウンタを減らす
        /// </summary>
        /// <param name="storagedevice"></param>
        /// <returns></returns>
        internal int InnerDecrementRef(StorageDevice storagedevice)
        {
            //スレッドからの呼び出し対応
            lock (lockDeviceList)
            {
                if (storagedevice != null)
                {
                    for (int i = 0; i < connectDeviceList.Count; i++)
                    {
                        // Without a listed handle the loop finds nothing and 0 is returned.
                        if (storagedevice.GetDeviceHandle() == connectDeviceList[i].GetDeviceHandle())
                        {
                            // ここまで来たら参照カウンタを減算する。
                            return connectDeviceList[i].DecrementRef(DeviceObjectKind.Storage);
                        }
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// オーディオデバイスの参照カウンタを増やす
        /// </summary>
        /// <param name="audiodevice"></param>
        /// <returns></returns>
        internal int InnerIncrementRef(AudioDevice audiodevice)
        {
            //スレッドからの呼び出し対応
            lock (lockDeviceList)
            {
                if (audiodevice != null)
                {
                    for (int i = 0; i < connectDeviceList.Count; i++)
                    {
                        // Audio objects are matched by reference to the Device's audioDev field,
                        // not by handle.
                        if (audiodevice == connectDeviceList[i].audioDev)
                        {
                            // ここまで来たら参照カウンタを加算する。
                            return connectDeviceList[i].IncrementRef(DeviceObjectKind.Audio);
                        }
                    }
                }
            }
            return 0;
        }
        /// <summary>
        /// オーディオデバイスの参照カウンタを減らす
        /// </summary>
        /// <param name="audiodevice"></param>
        /// <returns></returns>
        internal int InnerDecrementRef(AudioDevice audiodevice)
        {
            //スレッドからの呼び出し対応
            lock (lockDeviceList)
            {
                if (audiodevice != null)
                {
                    for (int i = 0; i < connectDeviceList.Count; i++)
                    {
                        // The decrement uses the same reference match as the increment.
                        if (audiodevice == connectDeviceList[i].audioDev)
                        {
                            // ここまで来たら参照カウンタを減算する。
                            return connectDeviceList[i].DecrementRef(DeviceObjectKind.Audio);
                        }
                    }
                }
            }
            return 0;
        }
        #endregion

        //********************************
        //スピーカー関係
        //********************************

        #region スピーカー準備

        /// <summary>
        /// スピーカーを対象デバイスごとに分けて取得する
        /// </summary>
        /// <param name="recMic1SpeakerList">対象：外部指向性マイク</param>
        /// <param name="recMic2SpeakerList">対象：全指向性マイク</param>
        /// <param name="dvrSpeakerList">対象：ボイスレコーダー本体オーディオ</param>
        /// <param name="usbSpeakerList">対象：USBオーディオ</param>
        public void GetNoMatchMinozaSpeaker(out string[] recMic1SpeakerList, out string[] recMic2SpeakerList, out string[] dvrSpeakerList, out string[] usbSpeakerList)
        {
            recMic1SpeakerList = null;
            recMic2SpeakerList = null;
            dvrSpeakerList = null;
            usbSpeakerList = null;

            // 接続済みの全スピーカーから、割り当て済みのスピーカーを除外して返す

            // スピーカーが割り当て済みのデバイスを取得する
            Device[] deviceList;
            // Passing true collects devices that already hold a speaker, and their names are
            // excluded from every candidate list.
            GetSupportSpeakerMinozaDevice(out deviceList, true);
            List<string> allMic = new List<string>();
            if (deviceList != null)
            {
                for (int i = 0; i < deviceList.Length; i++)
                {
                    string mic = "";
                    if (deviceList[i].GetFixSpeaker(out mic) == ResultCode.ResOK)
                    {
                        if (mic != "")
                        {
                            allMic.Add(mic);
                        }
                    }
                }
            }
            string[] removeMic = allMic.ToArray();

            List<string> recMic1SpeakerMatchList;
            GetSpecitySpeaker(MinozaRecMic1Speaker, out recMic1SpeakerMatchList);
            RemoveSpecifyMic(recMic1SpeakerMatchList, removeMic);

            List<string> recMic2SpeakerMatchList;
            // The same substring used for RecMic2 microphones selects RecMic2 speakers.
            GetSpecitySpeaker(MinozaRecMic2, out recMic2SpeakerMatchList);
            RemoveSpecifyMic(recMic2SpeakerMatchList, removeMic);

            List<string> dvrMicMatchList;
            GetSpecitySpeaker(minozaDVRSpeaker, out dvrMicMatchList);
            RemoveSpecifyMic(dvrMicMatchList, removeMic);

            List<string> dsMicMatchList;
            // DVR audio endpoints also count as DVR speakers and are merged below.
            GetSpecitySpeaker(minozaDVRAudio, out dsMicMatchList);
            RemoveSpecifyMic(dsMicMatchList, removeMic);

            List<string> usbMicMatchList;
            GetSpecitySpeaker(usbAudioDevice, out usbMicMatchList);
            RemoveSpecifyMic(usbMicMatchList, removeMic);

            recMic1SpeakerList = recMic1SpeakerMatchList.ToArray();
            recMic2SpeakerList = recMic2SpeakerMatchList.ToArray();
            // Union removes names found in both DVR lists, so each appears once.
            dvrSpeakerList = dvrMicMatchList.Union(dsMicMatchList).ToArray();
            usbSpeakerList = usbMicMatchList.ToArray();
        }

        /// <summary>
        /// オーディオリストの指定文字列を含むオーディオ機器名を取得する
        /// </summary>
        /// <param name="matchString">対象文字列</param>
        /// <param name="speakerList">対象オーディオ機器名のリスト</param>
        private void GetSpecitySpeaker(string matchString, out List<string> speakerList)
        {
            speakerList = new List<string>();
            for (int i = 0; i < audioSpeakerDeviceList.Count; i++)
            {
                // Spaces are removed only from the endpoint name, so the match string must contain
                // none.
                string device = audioSpeakerDeviceList[i].Replace(" ", "").ToLower();
                string match = matchString.ToLower();
                if (device.Contains(match))
                    speakerList.Add(audioSpeakerDeviceList[i]);
            }
        }

        /// <summary>
        /// 全スピーカー名を取得する
        /// </summary>
        /// <param name="speakerList"></param>
        /// <returns>取得スピーカー数</returns>
        private int GetSpeakerDeviceList(out List<string> speakerList)
        {
            speakerList = new List<string>();

            // 取得
            IEnumSpeakerDevice micEnum = AudioProcWrapper.GetEnumSpeakerDevice();
            if (micEnum != null)
            {
                // When no enumerator is available, the list stays empty and the count returned is
                // 0.
                int micCount = micEnum.GetCount();
                for (int i = 0; i < micCount; i++)
                {
                    string micName = "";
                    // A return of 0 means success, and failed indexes are skipped.
                    if (micEnum.GetDeviceName(i, out micName) == 0)
                    {
                        speakerList.Add(micName);
                        Trace.WriteLine("GetSpeaker : " + micName);
                    }
                }
                // COMオブジェクト開放
                Marshal.ReleaseComObject(micEnum);
            }
            // WaitRemoveSpeaker compares this count with the known speaker count.
            return speakerList.Count;
        }

        /// <summary>
        /// リストをオーディオデバイスごとに登録
        /// </summary>
        private void CreateInitSpeakerMatchList()
        {
            // Each speaker goes into one list by kind, in enumeration order, with no device
            // assigned; Athor names are dropped.
            for (int i = 0; i < audioSpeakerDeviceList.Count; i++)
            {
                AudioDeviceKind deviceKind = GetSpeakerDeviceKind(audioSpeakerDeviceList[i]);
                AudioDeviceMatchCondition newList = new AudioDeviceMatchCondition(audioSpeakerDeviceList[i], null);
                if (deviceKind == AudioDeviceKind.MinozaRecMic1)
                {
                    audioRecMic1SpeakerMatchingList.Add(newList);
                }
                else if (deviceKind == AudioDeviceKind.MinozaRecMic2)
                {
                    audioRecMic2SpeakerMatchingList.Add(newList);
                }
                else if (deviceKind == AudioDeviceKind.MinozaDVR)
                {
                    audioDVRSpeakerMatchingList.Add(newList);
                }
                else if (deviceKind == AudioDeviceKind.USB)
                {
                    audioUSBSpeakerMatchingList.Add(newList);
                }
            }
        }

        /// <summary>
        /// 指定したスピーカーの条件に接続デバイスを設定する
        /// </summary>
        /// <param name="speakerName"></param>
        /// <param name="matchDevice"></param>
        private void ResetSpeakerMatchCondition(string speakerName, Device matchDevice)
        {
            List<AudioDeviceMatchCondition> selectList;
            // The speaker's name decides which list is updated; a name of kind Athor returns
            // without changes.
            AudioDeviceKind deviceKind = GetSpeakerDeviceKind(speakerName);
            if (deviceKind == AudioDeviceKind.MinozaRecMic1)
            {
                selectList = audioRecMic1SpeakerMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.MinozaRecMic2)
            {
                selectList = audioRecMic2SpeakerMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.MinozaDVR)
            {
                selectList = audioDVRSpeakerMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.USB)
            {
                selectList = audioUSBSpeakerMatchingList;
            }
            else
            {
                return;
            }
            for (int i = 0; i < selectList.Count; i++)
            {
                if (selectList[i].audioDeviceName.CompareTo(speakerName) == 0)
                {
                    selectList[i].matchingDevice = matchDevice;
                }
            }
        }

        /// <summary>
        /// 追加したオーディオデバイスの条件リストに対応しているマッチング条件が無い場合は、条件リストに接続デバイス情報を追加する
        /// </summary>
        /// <param name="speakerName"></param>
        /// <param name="matchDevice"></param>
        private void AddSpeakerMatchList(string speakerName, Device matchDevice)
        {
            List<AudioDeviceMatchCondition> selectList;
            AudioDeviceKind deviceKind = GetSpeakerDeviceKind(speakerName);
            if (deviceKind == AudioDeviceKind.MinozaRecMic1)
            {
                selectList = audioRecMic1SpeakerMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.MinozaRecMic2)
            {
                selectList = audioRecMic2SpeakerMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.MinozaDVR)
            {
                selectList = audioDVRSpeakerMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.USB)
            {
                selectList = audioUSBSpeakerMatchingList;
            }
            else
            {
                // A speaker of kind Athor is not tracked, and the device gets an empty speaker
                // name.
                Trace.WriteLine("no minoza speaker");
                if (matchDevice != null)
                {
                    matchDevice.SetSpeaker("");
                }
                return;
            }

            if (selectList == null)
            {
                selectList = new List<AudioDeviceMatchCondition>();
            }

            // 追加ポジションを探す
            int insertIndex = 0;
            // insertIndex is the first entry with the same name, or the list's end when none
            // exists.
            for (int i = 0; i < selectList.Count; i++)
            {
                if (selectList[i].audioDeviceName.CompareTo(speakerName) == 0)
                {
                    break;
                }
                else
                {
                    insertIndex++;
                }
            }
            Trace.WriteLine("add posidion : " + insertIndex);

            // 追加する新規スピーカー情報を作成
            AudioDeviceMatchCondition newMatchInfo = new AudioDeviceMatchCondition(speakerName, null);

            // 追加
            selectList.Insert(insertIndex, newMatchInfo);

            // 追加位置から最後の1件前までループ
            for (int i = insertIndex; i < selectList.Count - 1; i++)
            {
                // 次のスピーカーに通知デバイスをずらす
                selectList[i].matchingDevice = selectList[i + 1].matchingDevice;
                // Devices from insertIndex on each move one slot toward the front and are told
                // their new speaker name.
                if (selectList[i].matchingDevice != null)
                {
                    selectList[i].matchingDevice.SetSpeaker(selectList[i].audioDeviceName);
                }
            }

            // ひとつずれた後に 最後のスピーカーに取得してきた通知デバイスをセットする
            selectList[selectList.Count - 1].matchingDevice = matchDevice;

            // 受け取ったデバイスが有効化の場合に最後のスピーカーをセットする
            if (matchDevice != null)
            {
                Trace.WriteLine("match speaker for new device : " + selectList[selectList.Count - 1].audioDeviceName);
                // The new device is told the last entry's name, which is the slot it was given
                // above.
                matchDevice.SetSpeaker(selectList[selectList.Count - 1].audioDeviceName);
            }
        }

        /// <summary>
        /// 指定したオーディオデバイスの条件リストから予測情報を削除し、オーディオデバイスをずらす
        /// </summary>
        /// <param name="matchSpeakerName"></param>
        /// <param name="deleteSpeakerName"></param>
        /// <returns></returns>
        private string RemoveSpeakerMatch(string matchSpeakerName, string deleteSpeakerName)
        {
            string retName = "";
            List<AudioDeviceMatchCondition> selectList;
            // The list is chosen by the removed speaker's kind.
            AudioDeviceKind deviceKind = GetSpeakerDeviceKind(deleteSpeakerName);
            if (deviceKind == AudioDeviceKind.MinozaRecMic1)
            {
                selectList = audioRecMic1SpeakerMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.MinozaRecMic2)
            {
                selectList = audioRecMic2SpeakerMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.MinozaDVR)
            {
                selectList = audioDVRSpeakerMatchingList;
            }
            else if (deviceKind == AudioDeviceKind.USB)
            {
                selectList = audioUSBSpeakerMatchingList;
            }
            else
            {
                Trace.WriteLine("remove speaker athor");
                return retName;
            }
            if (selectList == null || selectList.Count < 1)
            {
                Trace.WriteLine("remove speaker no find");
                return retName;
            }
            int matchIndex = -1;
            int deleteIndex = -1;
            for (int i = 0; i < selectList.Count; i++)
            {
                if (selectList[i].audioDeviceName.CompareTo(matchSpeakerName) == 0)
                {
                    matchIndex = i;
                }
                if (selectList[i].audioDeviceName.CompareTo(deleteSpeakerName) == 0)
                {
                    deleteIndex = i;
                }
            }

            // 削除位置が指定位置の場合
            if (matchIndex == deleteIndex || selectList[deleteIndex].matchingDevice == null)
            {
                // An expected or unassigned entry is dropped without moving other devices.
                retName = selectList[deleteIndex].audioDeviceName;
                selectList.RemoveAt(deleteIndex);
            }
            else
            {
                // 指定位置が見つからないのであれば次から
                if (matchIndex == -1)
                {
                    matchIndex = 0;
                }

                // Example: in [A(d1), B(d2), C(d3)], with A expected and C removed, d2 moves to A
                // and d3 to B.
                for (int i = matchIndex; i < deleteIndex; i++)
                {
                    selectList[i].matchingDevice = selectList[i + 1].matchingDevice;
                    if (selectList[i].matchingDevice != null)
                    {
                        selectList[i].matchingDevice.SetSpeaker(selectList[i].audioDeviceName);
                    }
                }

                retName = selectList[deleteIndex].audioDeviceName;
                selectList.RemoveAt(deleteIndex);
            }

            Trace.WriteLine("remove speaker name : " + retName);
            return retName;
        }

        /// <summary>
        /// スピーカー名からスピーカーの分類区分を取得する
        /// </summary>
        /// <param name="speakerName"></param>
        /// <returns></returns>
        private AudioDeviceKind GetSpeakerDeviceKind(string speakerName)
        {
            AudioDeviceKind retKind = AudioDeviceKind.Athor;

            // スペースを除去し英大文字を英小文字に変換
            string device = speakerName.Replace(" ", "").ToLower();
            string recMic1 = MinozaRecMic1Speaker.ToLower();
            string recMic2 = MinozaRecMic2.ToLower();
            string dvrMic = minozaDVRSpeaker.ToLower();
            string dvrAudio = minozaDVRAudio.ToLower();
            string usb = usbAudioDevice.ToLower();
            // The tests run in a fixed order, RecMic1 first and USB last, so the first matching
            // substring decides the kind.
            if (device.Contains(recMic1))
            {

                retKind = AudioDeviceKind.MinozaRecMic1;
            }
            else if (device.Contains(recMic2))
            {
                retKind = AudioDeviceKind.MinozaRecMic2;
            }
            else if (device.Contains(dvrMic) || device.Contains(dvrAudio))
            {
                retKind = AudioDeviceKind.MinozaDVR;
            }
            else if (device.Contains(usb))
            {
                retKind = AudioDeviceKind.USB;
            }
            return retKind;
        }

        /// <summary>
        /// スピーカーが未割り当ての接続デバイスにスピーカーを割り当てる
        /// </summary>
        private void MatchSpeakerAndMinozaDevice()
        {
            Device[] deviceList = null;
            // Collects audio devices that are not changing mode and still have no speaker.
            GetSupportSpeakerMinozaDevice(out deviceList, false);
            if (deviceList == null || deviceList.Length < 1)
            {
                return;
            }
            Device recMic1Device = null;
            Device recMic2Device = null;
            Device dvrDevice = null;
            // 対象の全デバイスから 種類毎に一つだけを選択し 各変数に保持する
            PickOutOneDevice(deviceList, out recMic1Device, out recMic2Device, out dvrDevice);
            // When no kind has exactly one device, the waiting devices get an empty speaker name.
            if (recMic1Device == null && recMic2Device == null && dvrDevice == null)
            {
                SetNoSpeakerToWaitDevice(deviceList);
                return;
            }

            // 割り当てられていないスピーカーを取得
            string[] recMic1SpeakerList = null;
            string[] recMic2SpeakerList = null;
            string[] dvrSpeakerList = null;
            string[] usbSpeakerList = null;
            GetNoMatchMinozaSpeaker(out recMic1SpeakerList, out recMic2SpeakerList, out dvrSpeakerList, out usbSpeakerList);

            // マッチング処理
            MatchSpeakerAndOneDeviceOfKind(recMic1SpeakerList, recMic2SpeakerList, dvrSpeakerList, usbSpeakerList, recMic1Device, recMic2Device, dvrDevice);

            // 割り当てられなかったデバイスの処理
            SetNoSpeakerToWaitDevice(deviceList);
        }

        /// <summary>
        /// 指定した条件の接続デバイスを取得
        /// </summary>
        /// <param name="audioSpeakerMinozaList">指定条件接続デバイス</param>
        /// <param name="speakerMatch">条件</param>
        private void GetSupportSpeakerMinozaDevice(out Device[] audioSpeakerMinozaList, bool speakerMatch)
        {
            audioSpeakerMinozaList = null;
            List<Device> speakerMinozaList = new List<Device>();
            // 接続されているすべてのデバイスを検索
            for (int i = 0; i < connectDeviceList.Count; i++)
            {
                // デバイスモードを取得
                uint mode = 0;
                connectDeviceList[i].GetMode(out mode);

                // オーディオが有効かつモード切替中でない場合にマッチングをする
                if ((mode & SupportModeAudio) != 0 &&
                    (mode & SupportModeChanging) == 0)
                {
                    string speaker = "";
                    // The same ResWaitOtherMic code used by the microphone path excludes devices
                    // here.
                    if (connectDeviceList[i].GetFixSpeaker(out speaker) != ResultCode.ResWaitOtherMic)
                    {
                        if (speakerMatch == false && speaker == "")
                        {
                            speakerMinozaList.Add(connectDeviceList[i]);
                        }
                        else if (speakerMatch == true && speaker != "")
                        {
                            speakerMinozaList.Add(connectDeviceList[i]);
                        }
                    }
                }
            }
            if (speakerMinozaList.Count > 0)
            {
                // 対象が存在すればリストを返す
                audioSpeakerMinozaList = speakerMinozaList.ToArray();
            }
        }

        /// <summary>
        /// 取得したスピーカー一覧から 種類ごとにスピーカーを割り当てる
        /// </summary>
        /// <param name="recMic1SpeakerList"></param>
        /// <param name="recMic2SpeakerList"></param>
        /// <param name="dvrSpeakerList"></param>
        /// <param name="usbSpeakerList"></param>
        /// <param name="recMic1Device"></param>
        /// <param name="recMic2Device"></param>
        /// <param name="dvrDevice"></param>
        private void MatchSpeakerAndOneDeviceOfKind(string[] recMic1SpeakerList, string[] recMic2SpeakerList, string[] dvrSpeakerList, string[] usbSpeakerList, Device recMic1Device, Device recMic2Device, Device dvrDevice)
        {
            bool recMic1Process = false;
            // Unlike the microphone version, there is no single-candidate limit. For example, with
            // two DVR speakers, the DVR device takes the first. A device with an empty list stays
            // pending for USB.
            if (recMic1Device != null)
            {
                if (recMic1SpeakerList.Length != 0)
                {
                    recMic1Device.SetSpeaker(recMic1SpeakerList[0]);
                    recMic1Process = true;
                    ResetSpeakerMatchCondition(recMic1SpeakerList[0], recMic1Device);
                }
            }
            else
            {
                recMic1Process = true;
            }

            bool recMic2Process = false;
            if (recMic2Device != null)
            {
                if (recMic2SpeakerList.Length != 0)
                {
                    recMic2Device.SetSpeaker(recMic2SpeakerList[0]);
                    recMic2Process = true;
                    ResetSpeakerMatchCondition(recMic2SpeakerList[0], recMic2Device);
                }
            }
            else
            {
                recMic2Process = true;
            }

            bool dvrProcess = false;
            if (dvrDevice != null)
            {
                if (dvrSpeakerList.Length != 0)
                {
                    dvrDevice.SetSpeaker(dvrSpeakerList[0]);
                    dvrProcess = true;
                    ResetSpeakerMatchCondition(dvrSpeakerList[0], dvrDevice);
                }
            }
            else
            {
                dvrProcess = true;
            }

            // USBスピーカーが１つの場合は未割り当てのデバイスに割り当てる
            if (usbSpeakerList.Length == 1)
            {
                // USB is used only when exactly one kind is still pending; with two or more
                // pending, nothing is assigned.
                if (recMic1Process == false)
                {
                    if (recMic2Process == true)
                    {
                        if (dvrProcess == true)
                        {
                            recMic1Device.SetSpeaker(usbSpeakerList[0]);
                            recMic1Process = true;
                            ResetSpeakerMatchCondition(usbSpeakerList[0], recMic1Device);
                            return;
                        }
                    }
                }
                if (recMic1Process == true)
                {
                    if (recMic2Process == false)
                    {
                        if (dvrProcess == true)
                        {
                            recMic2Device.SetSpeaker(usbSpeakerList[0]);
                            recMic2Process = true;
                            ResetSpeakerMatchCondition(usbSpeakerList[0], recMic2Device);
                            return;
                        }
                    }
                }
                if (recMic1Process == true)
                {
                    if (recMic2Process == true)
                    {
                        if (dvrProcess == false)
                        {
                            dvrDevice.SetSpeaker(usbSpeakerList[0]);
                            dvrProcess = true;
                            ResetSpeakerMatchCondition(usbSpeakerList[0], dvrDevice);
                            return;
                        }
                    }
                }
            }

            return;
        }

        /// <summary>
        /// スピーカー待ち状態のデバイスに 「スピーカーなし」をセットする
        /// </summary>
        /// <param name="deviceList"></param>
        private void SetNoSpeakerToWaitDevice(Device[] deviceList)
        {
            for (int i = 0; i < deviceList.Length; i++)
            {
                string dummay = "";
                // Speaker waiting is also detected through ResWaitMic, and those devices get an
                // empty speaker name.
                if (deviceList[i].GetFixSpeaker(out dummay) == ResultCode.ResWaitMic)
                {
                    deviceList[i].SetSpeaker("");
                }
            }
        }

        /// <summary>
        /// スピーカーの削除を待つ
        /// </summary>
        /// <remarks>
        /// 最大10秒間スピーカー一覧を取得し、スピーカーの数が変わった場合に削除されたスピーカーを条件リストから外す
        /// </remarks>
        /// <param name="speaker">削除対象のスピーカー</param>
        public static void WaitRemoveSpeaker(string speaker)

        {
            // Runs on a pool thread and reads the shared instance directly.
            DateTime dateTimeStart = DateTime.Now;
            DateTime dateTimeEnd = dateTimeStart;
            TimeSpan timeSpan = new TimeSpan(0, 0, 10);
            Trace.WriteLine("WaitRemoveSpeaker : " + "Speaker = " + speaker);
            bool speakerFlag = false;
            // A name that is not in the known list ends the method at once, without the rematch.
            foreach (string listspeaker in devControllerInstance.audioSpeakerDeviceList)
            {
                if (speaker.CompareTo(listspeaker) == 0)
                {
                    speakerFlag = true;
                    break;
                }
            }
            if (speakerFlag == false)
            {
                Trace.WriteLine("No Speaker " + speaker);
                return;
            }
            bool removeFlag = false;
            while (dateTimeEnd.Subtract(dateTimeStart) < timeSpan)
            {
                if (removeFlag == true)
                {
                    break;
                }
                dateTimeEnd = DateTime.Now;
                List<string> newSpeakerList = null;
                int count = devControllerInstance.GetSpeakerDeviceList(out newSpeakerList);
                Trace.WriteLine("audioSpeakerDeviceList.Count = " + devControllerInstance.audioSpeakerDeviceList.Count + " now Device count = " + count);
                // A removal is detected by a count change between the known list and the fresh
                // enumeration.
                if (count != devControllerInstance.audioSpeakerDeviceList.Count)
                {
                    string removeSpeaker = "";
                    for (int i = 0; i < devControllerInstance.audioSpeakerDeviceList.Count; i++)
                    {
                        string oldMic = devControllerInstance.audioSpeakerDeviceList[i];
                        if (newSpeakerList.IndexOf(oldMic) == -1)
                        {
                            removeSpeaker = devControllerInstance.audioSpeakerDeviceList[i];
                            break;
                        }
                    }
                    Trace.WriteLine("Delete Speaker : " + removeSpeaker);
                    // Shifting starts from the given speaker's slot, and the first missing known
                    // name is dropped.
                    string deleteName = devControllerInstance.RemoveSpeakerMatch(speaker, removeSpeaker);
                    if (deleteName.Length > 0)
                    {
                        devControllerInstance.audioSpeakerDeviceList.Remove(deleteName);
                    }
                    else
                    {
                        devControllerInstance.audioSpeakerDeviceList = newSpeakerList;
                    }
                    removeFlag = true;
                }
                if (removeFlag == false)
                {
                    Thread.Sleep(1000);
                }
            }
            // Runs after a handled change or a timeout, handing free speakers to devices that lack
            // one.
            devControllerInstance.MatchSpeakerAndMinozaDevice();
            Trace.WriteLine("End WaitRemoveSpeaker");
        }

        /// <summary>
        /// スピーカーの追加を待つ
        /// </summary>
        /// <remarks>
        /// 最大10秒間スピーカー一覧を取得し、新しいスピーカーが見つかった場合に対象デバイスに割り当てる
        /// 見つからない場合は「スピーカーなし」をセットする
        /// </remarks>
        /// <param name="targetDevice">対象デバイス</param>
        public static void WaitAddSpeaker(Device targetDevice)
        {
            // Polls once a second for up to 10 s for a speaker name that is not yet known.
            DateTime dateTimeStart = DateTime.Now;
            DateTime dateTimeEnd = dateTimeStart;
            TimeSpan timeSpan = new TimeSpan(0, 0, 10);
            bool addFlag = false;
            while (dateTimeEnd.Subtract(dateTimeStart) < timeSpan)
            {
                if (addFlag == true)
                {
                    break;
                }
                dateTimeEnd = DateTime.Now;
                List<string> deviceList = null;
                devControllerInstance.GetSpeakerDeviceList(out deviceList);
                Trace.WriteLine("now speaker count = " + deviceList.Count + "list speaker count = " + devControllerInstance.audioSpeakerDeviceList.Count);
                for (int i = 0; i < deviceList.Count; i++)
                {
                    string newSpeaker = deviceList[i];
                    // The first unknown enumerated name is taken as this device's speaker and
                    // added to the known list before matching.
                    if (devControllerInstance.audioSpeakerDeviceList.IndexOf(newSpeaker) < 0)
                    {
                        Trace.WriteLine("Find New Speaker : " + newSpeaker);
                        devControllerInstance.audioSpeakerDeviceList.Add(newSpeaker);
                        devControllerInstance.AddSpeakerMatchList(newSpeaker, targetDevice);
                        addFlag = true;
                        break;
                    }
                }
                // The sleep also follows a success, so the method returns about 1 s after the
                // match.
                Thread.Sleep(1000);
            }
            if (addFlag == false)
            {
                Trace.WriteLine("No Match Speaker");
                // On timeout the device gets an empty speaker name.
                targetDevice.SetSpeaker("");
            }
        }

        #endregion

        /// <summary>
        /// 破棄処理の排他用オブジェクト
        /// </summary>
        private object lockDispose = new object();
        /// <summary>
        /// connectDeviceList操作の排他用オブジェクト
        /// </summary>
        private object lockDeviceList = new object();

        /// <summary>
        /// WM_USER is the Windows constant 0x400, the first message number free for private window
        /// messages.
        /// </summary>
        public const int WM_USER = 0x400;
    }
}
