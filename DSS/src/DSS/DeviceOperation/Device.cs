/*
 * Wraps one SDK device for the application. It takes capability, settings, manufacturer and
 * firmware-update interfaces from the root IOADevice, builds storage, HID and audio child objects,
 * keeps identity and mode data in a private KeepDataClass, and passes author-ID, button and
 * settings-change callbacks on as its own events. Setup runs through CreateSdkInterface and then
 * CreateDeviceInfo, which builds storage, HID, the cached data and then audio. Teardown runs
 * through DeleteDeviceInfo or Dispose, which wait until each child's reference count allows
 * removal before ClearDevice releases the COM interfaces. Each child reference is guarded by its
 * own lock, and the disconnectProcess flag makes the public child accessors return null and most
 * operations return Busy. A set DEVICEMODE_BIT_AUTHORID bit in the cached mode marks a USB mode
 * switch in progress, and most getters and setters then answer Exclusion.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using OlyAudComLib;
using System.Runtime.InteropServices;
using System.Reflection;
using System.Threading;
using System.Collections.Concurrent;

namespace DSS.DeviceOperation
{
    /// <summary>
    /// 各デバイスクラス
    /// </summary>
    public partial class Device : IDisposable
    {

        #region ---- 型定義

        /// <summary>
        /// モード状態を通知するイベント
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">モード状態</param>
        public delegate void DelegateModeChangeNotify(object sender, ModeChangeEventArgs e);

        /// <summary>
        /// オーサリングIDの設定状態を通知するイベント
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">オーサリングを行ったデバイスのハンドル情報</param>
        public delegate void DelegateAuthorIDChangeNotify(object sender, AuthorIDChangeEventArgs e);

        /// <summary>
        /// ボタン押下通知を行うイベント
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">ボタン情報</param>
        public delegate void DelegateButtonEventNotify(object sender, ButtonEventArgs e);

        /// <summary>
        /// 録音機設定を通知するイベント
        /// </summary>
        /// <param name="sender">イベント発生者</param>
        /// <param name="e">変更通知</param>
        /// <param name="param">付属情報</param>
        public delegate void DelegateChangeDeviceSetting(object sender, ChangedSetting changedSetting, uint param);

        #endregion

        #region ---- モデル定義
        /// <summary>
        /// These names are compared by exact string against keepData.modelName, which holds the SDK
        /// device name with trailing whitespace trimmed. SupportsTrackBall, IsDS9500 and
        /// IsCommunicationEnable depend on these exact spellings, so changing a value changes which
        /// devices those checks accept.
        /// </summary>
        public  const string ModelNameDS3300 = "DS-3300";
        public  const string ModelNameDS3400 = "DS-3400";
        public  const string ModelNameDS3500 = "DS-3500";
        public  const string ModelNameDS4000 = "DS-4000";
        public  const string ModelNameDS5000 = "DS-5000";
        public const string ModelNameDS5000iD = "DS5000ID"; // DS-5000(iD)は100%だと正しい型名が取得できないため、特別に正しい名前を割り当てています
        public  const string ModelNameDS5500 = "DS-5500";
        public  const string ModelNameDS7000 = "DS-7000";
        public const string ModelNameDS9000 = "DS-9000";
        public const string ModelNameDS9100 = "DS-9100";
        public const string ModelNameDS9500 = "DS-9500";
        public const string ModelNameDS9600 = "DS-9600";
        public const string ModelNameDS2400 = "DS-2400";
        public const string ModelNameDS2500 = "DS-2500";
        public const string ModelNameDS2600 = "DS-2600";
        public const string ModelNameDS2700 = "DS-2700";
        public const string ModelNameDS2800 = "DS-2800";
        public  const string ModelNameDR1000 = "DR-1000";
        public  const string ModelNameDR2000 = "DR-2000";
        public  const string ModelNameDR2100 = "DR-2100";
        public   const string ModelNameDR1200 = "DR-1200";
        public   const string ModelNameDR2200 = "DR-2200";
        public  const string ModelNameDR2300 = "DR-2300";
        public const string ModelNameRM4110S = "RM-4110S";
        public const string ModelNameRM4100S = "RM-4100S";
        public const string ModelNameRM4010P = "RM-4010P";
        public const string ModelNameRM4015P = "RM-4015P";
        public const string ModelNameRM4000P = "RM-4000P";
        public const string ModelNameRemovableDrive = "Removable Drive";
        public const string ModelNameRS31 = "RS31";
        public const string ModelNameRS32 = "RS32";
        public const string ModelNameRS31H = "RS31H";
        public const string ModelNameRS27H = "RS27H";
        public const string ModelNameRS28H = "RS28H";
        public const string ModelNameRS27_28 = "FootSwitch RS Series";
        public const string ModelNameRS31N = "RS31N";
        public const string ModelNameRS27N = "RS27N";
        public const string ModelNameRS28N = "RS28N";
        #endregion

        #region ---- 定義データ

        /// <summary>
        /// DS2400(Storage用)のProductID
        /// </summary>
        public const uint ProductIDDS2400Storage = 0x22A;

        /// <summary>
        /// DS2400(Composite用)のProductID
        /// </summary>
        public const uint ProductIDDS2400Composite = 0x22B;

        /// <summary>
        /// DS2500(Storage用)のProductID
        /// </summary>
        public const uint ProductIDDS2500Storage = 0x260;

        /// <summary>
        /// DS2500(Composite用)のProductID
        /// </summary>
        public const uint ProductIDDS2500Composite = 0x261;

        /// <summary>
        /// DS3400(Storage用)のProductID
        /// </summary>
        public const uint ProductIDDS3400Storage = 0x234;

        /// <summary>
        /// DS3400(Composite用)のProductID
        /// </summary>
        public const uint ProductIDDS3400Composite = 0x235;

        /// <summary>
        /// RecMic(Normal)のProductID
        /// </summary>
        public const uint ProductIDRM4000P = 0x296;

        /// <summary>
        /// RecMic(Collar)のProductID
        /// </summary>
        public const uint ProductIDRM4010P = 0x297;

        /// <summary>
        /// RecMic(Button)のProductID
        /// </summary>
        public const uint ProductIDRM4015P = 0x298;

        /// <summary>
        /// RecMic2(Normal)のProductID
        /// </summary>
        public const uint ProductIDRM4100S = 0x299;

        /// <summary>
        /// RecMic2(External)のProductID
        /// </summary>
        public const uint ProductIDRM4110S = 0x29A;

        /// <summary>
        /// FootSwitch(三踏)のProductID
        /// </summary>
        public const uint ProductIDFsThreePedal = 0x218;

        /// <summary>
        /// FootSwitch(四踏)のProductID
        /// </summary>
        public const uint ProductIDFsFourPedal = 0x25F;

        /// <summary>
        /// HC(three buttons)のProductID
        /// </summary>
        public const uint ProductIDHcThreeButtons = 0x26E;

        /// <summary>
        /// Sentinel returned by the byte and bool overloads of CatchAudioSdkReturnCode when the SDK
        /// raises one of the COM errors listed in IsWellKnownErrorCode. It lets callers tell a
        /// not-supported reading apart from a real 0 or 1.
        /// </summary>
        public const byte SdkUnsupportByte = 0xFA;
        /// <summary>
        /// Sentinel returned by the UInt16 overload on a well-known COM error. The UInt32 overload
        /// without a default argument also returns this value, widened to 32 bits.
        /// </summary>
        public const UInt16 SdkUnsupportUshort = 0xFAFA;

        #endregion

        #region ---- メンバ変数


        /// <summary>
        /// Set at the end of Dispose(bool) on both the managed and finalizer paths, so later
        /// Dispose calls return at once. The managed path returns before setting it when ioaDevice
        /// is already null.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Root SDK device. Its DeviceType decides which interface fields CreateSdkInterface fills.
        /// ClearDevice releases it and sets it to null, and many methods then treat the object as
        /// already released.
        /// </summary>
        private IOADevice ioaDevice;
        /// <summary>
        /// The fields from here down to _firmwareUpdateForDVR are views obtained from ioaDevice in
        /// CreateSdkInterface. For a given device type only some of them are set and the rest stay
        /// null, so every user checks for null or catches the failure.
        /// </summary>
        private IOADvrCapabilities2 dvrCapabilities;
        private IOADvrSettings3 dvrSettings;
        private IOARmCapabilities2 rmCapabilities;
        private IOARmSettings2 rmSettings;
        private IOAFsCapabilities fsCapabilities;
        private IOAManufacturerDvrDevice2 manufacturerDvr;
        private IOAManufacturerDvrDevice3 _manufacturerDvr3;
        private IOAFirmwareUpdate _firmwareUpdateForDVR;
        /// <summary>
        /// Child wrappers built in CreateDeviceInfo. IncrementRef, DecrementRef and the
        /// Clear*Device loops read and replace each one only under its matching lock, and a child
        /// is cleared only after its own reference count allows removal.
        /// </summary>
        private StorageDevice storageDevClass;
        private HIDDevice hidDevClass;
        private AudioDevice audioDevClass;
        /// <summary>
        /// Cached device data read at setup. Getters such as GetMode, GetProductID, GetType and
        /// GetSerialNumber answer from it without touching the SDK.
        /// </summary>
        private KeepDataClass keepData;

        /// <summary>
        /// Product sub-kind chosen in CheckDeviceDetailType from the cached device type and product
        /// ID. It steers button mapping, LED control, audio feature flags and the choice of
        /// microphone and speaker lists.
        /// </summary>
        private MinozaDeviceDetailType detailType;
        /// <summary>
        /// Set by NotifyDisconnectProcess. While true, the storageDev, hidDev and audioDev
        /// accessors return null, and most public operations return Busy instead of reaching the
        /// device.
        /// </summary>
        private bool disconnectProcess;

        /// <summary>
        /// DeleteDeviceInfo polls until this list is empty. Threads leave the list through
        /// RemoveChildReleaseThread.
        /// </summary>
        private List<Thread> childReleaseThreadList = new List<Thread>();

        /// <summary>
        /// Ws互換情報DL時に、優先して取得するメディア
        /// </summary>
        private oaMediaType preferentialMedia;

        /// <summary>
        /// Reference counter for the Device object itself. CanRemove, and IncrementRef and
        /// DecrementRef with DeviceObjectKind.Device, go straight to it without taking any of the
        /// child locks.
        /// </summary>
        private ObjectExclusion objectexclusion;

        /// <summary>
        /// UIスレッドで処理を行うためのコントロール
        /// </summary>
        private Control invokeControl;

        /// <summary>
        /// Each lock protects the matching child field. IncrementRef, DecrementRef and the
        /// Clear*Device loops take it, as do CreateHIDClass and CreateAudioClass when they assign
        /// their child.
        /// </summary>
        private object lockHidDevice = new object();
        private object lockStorageDevice = new object();
        private object lockAudioDevice = new object();

        /// <summary>
        /// オーサリングIDの最大長
        /// </summary>
        private const UInt32 AUTHORID_MAX_LEN = 16;

        /// <summary>
        /// lockDispose2 serialises the COM releases inside ClearDevice. lockDispose covers the
        /// Dispose teardown and DeleteStorageInformation, so the two cannot interleave.
        /// </summary>
        private object lockDispose2 = new object();
        private object lockDispose = new object();

        /// <summary>
        /// Backing field for AlreadyWCSChecked. This class only stores the value and never reads it
        /// itself.
        /// </summary>
        private bool alreadyWCSChecked;

        #endregion

        #region ---- プロパティ定義

        /// <summary>
        /// StorageDeviceアクセスClass
        /// </summary>
        public StorageDevice storageDev { get { return (disconnectProcess == true ? null : storageDevClass); } }

        /// <summary>
        /// HIDDeviceアクセスClass
        /// </summary>
        public HIDDevice hidDev { get { return (disconnectProcess == true ? null : hidDevClass); } }

        /// <summary>
        /// AudioDeviceアクセスClass
        /// </summary>
        public AudioDevice audioDev { get { return (disconnectProcess == true ? null : audioDevClass); } }

        /// <summary>
        /// 汎用機種かどうか
        /// </summary>
        public bool IsGeneralDevice
        {
            // True only for DvrGeneral, the sub-kind CheckDeviceDetailType assigns to
            // MinozaGeneral devices. Before that method runs, detailType still holds the enum's
            // default value.
            get
            {
                if (detailType == MinozaDeviceDetailType.DvrGeneral)
                {
                    return true;
                }
                return false;
            }
        }
        /// <summary>
        /// 製品の詳細種別
        /// </summary>
        public MinozaDeviceDetailType DeviceDetailType { get { return detailType; } }

        #endregion

        /// <summary>
        /// Asks only the Device-level counter. The children are checked separately by the
        /// Clear*Device loops.
        /// </summary>
        internal Boolean CanRemove()
        {
            return objectexclusion.CanRemove();
        }

        /// <summary>
        /// Sends the increment to the counter for the requested object kind. Child kinds are
        /// counted under their lock. When the child does not exist, because it is not yet created
        /// or already cleared, the method returns 0 instead of a count.
        /// </summary>
        internal Int32 IncrementRef(DeviceObjectKind objectkind)
        {
            switch (objectkind)
            {
                case DeviceObjectKind.Device:
                    return objectexclusion.IncrementRef();

                case DeviceObjectKind.Hid:
                    lock (this.lockHidDevice)
                    {
                        if (this.hidDevClass != null)
                        {
                            return this.hidDevClass.IncrementRef();
                        }
                    }
                    break;

                case DeviceObjectKind.Storage:
                    lock (this.lockStorageDevice)
                    {
                        if (this.storageDevClass != null)
                        {
                            return this.storageDevClass.IncrementRef();
                        }
                    }
                    break;
                
                case DeviceObjectKind.Audio:
                    lock (this.lockAudioDevice)
                    {
                        if (this.audioDevClass != null)
                        {
                            return this.audioDevClass.IncrementRef();
                        }
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// Release side of IncrementRef, and a missing child again yields 0. The decrement happens
        /// under the same lock the Clear*Device loops use, so a clear cannot slip in between the
        /// null check and the decrement.
        /// </summary>
        internal Int32 DecrementRef(DeviceObjectKind objectkind)
        {
            switch (objectkind)
            {
                case DeviceObjectKind.Device:
                    return this.objectexclusion.DecrementRef();

                case DeviceObjectKind.Hid:
                    lock (this.lockHidDevice)
                    {
                        if (this.hidDevClass != null)
                        {
                            return this.hidDevClass.DecrementRef();
                        }
                    }
                    break;

                case DeviceObjectKind.Storage:
                    lock (this.lockStorageDevice)
                    {
                        if (this.storageDevClass != null)
                        {
                            return this.storageDevClass.DecrementRef();
                        }
                    }
                    break;

                case DeviceObjectKind.Audio:
                    lock (this.lockAudioDevice)
                    {
                        if (this.audioDevClass != null)
                        {
                            return this.audioDevClass.DecrementRef();
                        }
                    }
                    break;
            }
            return 0;
        }

        /// <summary>
        /// HIDDeviceクラスを解放できるまで待って解放する
        /// </summary>
        private void ClearHidDevice()
        {
            MethodBase mbase = MethodBase.GetCurrentMethod();
            Logger.LogDebug(mbase, "[000] Start");

            // Polls with no timeout. The lock is held for one check only and is released during
            // the 10 ms sleep, so other threads can call DecrementRef. The loop ends when the
            // field is already null or when CanRemove reports that no users remain.
            while (true)
            {
                Logger.LogDebug(mbase, "[001] トライ");
                lock (this.lockHidDevice)
                {
                    if (this.hidDevClass == null)
                    {
                        Logger.LogDebug(mbase, "hidDevClassなし");
                        break;
                    }

                    if (this.hidDevClass.CanRemove())
                    {
                        // Unlinks the child from this Device before disposing it. Nulling the
                        // field afterwards makes later IncrementRef and DecrementRef calls for the
                        // HID kind return 0.
                        this.hidDevClass.parentDevice = null;
                        this.hidDevClass.Dispose();
                        this.hidDevClass = null;
                        break;
                    }
                }
                Thread.Sleep(10);
            }

            Logger.LogDebug(mbase, "[999] End");
        }

        /// <summary>
        /// StorageDeviceクラスを解放できるまで待って解放する
        /// </summary>
        private void ClearStorageDevice()
        {
            MethodBase mbase = MethodBase.GetCurrentMethod();
            Logger.LogDebug(mbase, "[000] Start");

            // Same wait-then-release pattern as ClearHidDevice, applied to the storage child under
            // lockStorageDevice. It also has no timeout.
            while (true)
            {
                Logger.LogDebug(mbase, "[001] トライ");
                lock (this.lockStorageDevice)
                {
                    if (this.storageDevClass == null)
                    {
                        Logger.LogDebug(mbase, "storageDevClassなし");
                        break;
                    }

                    if (this.storageDevClass.CanRemove())
                    {
                        this.storageDevClass.parentDevice = null;
                        this.storageDevClass.Dispose();
                        this.storageDevClass = null;
                        break;
                    }
                }
                Thread.Sleep(10);
            }

            Logger.LogDebug(mbase, "[999] End");
        }

        /// <summary>
        /// AudioDeviceクラスを解放できるまで待って解放する
        /// </summary>
        private void ClearAudioDevice()
        {
            MethodBase mbase = MethodBase.GetCurrentMethod();
            Logger.LogDebug(mbase, "[000] Start");

            // Same polling as the other two clears. Once CanRemove is true, the audio child is
            // only dropped from the field.
            while (true)
            {
                Logger.LogDebug(mbase, "[001] トライ");
                lock (this.lockAudioDevice)
                {
                    if (this.audioDevClass == null)
                    {
                        Logger.LogDebug(mbase, "audioDevなし");
                        break;
                    }

                    if (this.audioDevClass.CanRemove())
                    {
                        this.audioDevClass = null;
                        break;
                    }
                }
                Thread.Sleep(10);
            }

            Logger.LogDebug(mbase, "[999] End");
        }

        /// <summary>
        /// イベント:モード通知
        /// </summary>
        public event DelegateModeChangeNotify ModeChangeNotify;

        /// <summary>
        /// イベント:オーサリングID通知
        /// </summary>
        private event DelegateAuthorIDChangeNotify AuthorIDChangeNotify;

        /// <summary>
        /// Holds the single delegate added through SubscribeAuthorIDChangeNotify, so that
        /// UnsubscribeAuthorIDChangeNotify removes exactly that handler.
        /// </summary>
        private DelegateAuthorIDChangeNotify keepAuthorIDChangeNotify;

        ///<summary>
        ///オーサリングIDが更新された場合に通知を行うイベントの登録を行います
        ///</summary>
        ///<param name="function">[IN] 処理関数</param>
        ///<remarks>
        /// USBデバイスに紐づけられているイベント情報を通知します。
        ///</remarks>
        public void SubscribeAuthorIDChangeNotify(DelegateAuthorIDChangeNotify function)
        {
            // Only the first subscriber is registered. Later calls are ignored until Dispose runs
            // UnsubscribeAuthorIDChangeNotify and clears the stored delegate.
            if (keepAuthorIDChangeNotify == null)
            {
                keepAuthorIDChangeNotify = function;
                this.AuthorIDChangeNotify += keepAuthorIDChangeNotify;
            }
        }

        /// <summary>
        /// Called at the start of Dispose's managed path. It does nothing when no handler was
        /// subscribed.
        /// </summary>
        private void UnsubscribeAuthorIDChangeNotify()
        {
            if (keepAuthorIDChangeNotify != null)
            {
                this.AuthorIDChangeNotify -= keepAuthorIDChangeNotify;
                keepAuthorIDChangeNotify = null;
            }
        }

        /// <summary>
        /// オーサリングIDが更新された場合に通知を行う
        /// </summary>
        /// <param name="sender">推移通知を受け取ったイベント</param>
        /// <param name="e">イベントパラメータ</param>
        private void OnChangeAuthorID(object sender, AuthorIDChangeEventArgs e)
        {
            keepData.authorID = e.authorID; // 通知をしてきたハンドルとは異なるハンドルを通知している可能性が有るため、ハンドルチェック&Viewへの通知は前回同様行う。

            // The cache above is updated even when no controller is running, but the event is
            // raised only while a DeviceController instance exists and has not started ending. The
            // storage and HID children call this through their subscriptions, and Flush calls it
            // directly with an empty ID.
            if ((DeviceController.GetNowInstance() == null) || (DeviceController.GetNowInstance().endProcess == true))
            {
                return; // DeviceControllerが既存していない場合は何もしない
            }

            if (AuthorIDChangeNotify != null)
            {
                AuthorIDChangeNotify(this, e);
            }
        }

        /// <summary>
        /// イベント:ボタン押下通知
        /// </summary>
        public event DelegateButtonEventNotify ButtonEventNotify;

        /// <summary>
        /// ボタン押下通知を行う
        /// </summary>
        /// <param name="buttonEventQueue"></param>
        private void OnButtonEventNotify(ConcurrentQueue<ASDKButtonEventInfo> buttonEventQueue)
        {
            // Each call consumes at most one queued event. The call ends without notifying when
            // the controller is absent or ending, the queue is empty, or the entry carries
            // oaButtonEventNone.
            if ((DeviceController.GetNowInstance() == null) || (DeviceController.GetNowInstance().endProcess == true))
            {
                return; // DeviceControllerが既存していない場合は何もしない
            }

            ASDKButtonEventInfo asdkButtonEventInfo;

            if (!buttonEventQueue.TryDequeue(out asdkButtonEventInfo))
            {
                return;
            }

            oaButtonID btnId = asdkButtonEventInfo.ButtonID;
            oaFunctionID btnFunctionId = asdkButtonEventInfo.FunctionID;
            oaButtonEvent btnEvent = asdkButtonEventInfo.ButtonEvent;

            if (btnEvent == oaButtonEvent.oaButtonEventNone)
            {
                return;
            }

            // Nothing is raised unless a handler is attached and buttonNotify is still true. It
            // defaults to true and SetButtonEventControl can turn it off.
            if ((ButtonEventNotify != null) && (this.keepData.buttonNotify == true))
            {

                ButtonNotifyButtonKind buttonKind = ButtonNotifyButtonKind.ButtonUnknown;
                // Maps the SDK button ID to the application's button kind. IDs not listed here
                // keep ButtonUnknown and are dropped below without notification.
                switch (btnId)
                {
                    case oaButtonID.oaButtonIDStop:
                        buttonKind = ButtonNotifyButtonKind.ButtonStop;
                        break;
                    case oaButtonID.oaButtonIDPlay:
                        buttonKind = ButtonNotifyButtonKind.ButtonPlay;
                        break;
                    case oaButtonID.oaButtonIDRewind:
                        buttonKind = ButtonNotifyButtonKind.ButtonRew;
                        break;
                    case oaButtonID.oaButtonIDFastForward:
                        buttonKind = ButtonNotifyButtonKind.ButtonFF;
                        break;
                    case oaButtonID.oaButtonIDRec:
                        buttonKind = ButtonNotifyButtonKind.ButtonRec;
                        break;
                    case oaButtonID.oaButtonIDErase:
                        buttonKind = ButtonNotifyButtonKind.ButtonErase;
                        break;
                    case oaButtonID.oaButtonIDIndex:
                        buttonKind = ButtonNotifyButtonKind.ButtonIndex;
                        break;
                    case oaButtonID.oaButtonIDMenu:
                        buttonKind = ButtonNotifyButtonKind.ButtonMenu;
                        break;
                    case oaButtonID.oaButtonIDFolder:
                        buttonKind = ButtonNotifyButtonKind.ButtonFolder;
                        break;
                    case oaButtonID.oaButtonIDDisplay:
                        buttonKind = ButtonNotifyButtonKind.ButtonDisplay;
                        break;
                    case oaButtonID.oaButtonIDNew:
                        buttonKind = ButtonNotifyButtonKind.ButtonNew;
                        break;
                    case oaButtonID.oaButtonIDRev:
                        buttonKind = ButtonNotifyButtonKind.ButtonRev;
                        break;
                    case oaButtonID.oaButtonIDVolDown:
                        buttonKind = ButtonNotifyButtonKind.ButtonVolumeDown;
                        break;
                    case oaButtonID.oaButtonIDVolUp:
                        buttonKind = ButtonNotifyButtonKind.ButtonVolumeUp;
                        break;
                    case oaButtonID.oaButtonIDCustomA:
                        buttonKind = ButtonNotifyButtonKind.ButtonFuncA;
                        break;
                    case oaButtonID.oaButtonIDCustomB:
                        buttonKind = ButtonNotifyButtonKind.ButtonFuncB;
                        break;
                    case oaButtonID.oaButtonIDCcfSwitchFfMuteListen:
                        // The two foot-switch IDs swap meaning by product. On HcThreeButtons the
                        // FF/mute/listen switch reports FootSwitchFF and the rewind/mute switch
                        // reports FootSwitchRew. On every other product the two are reversed.
                        if (DeviceDetailType == MinozaDeviceDetailType.HcThreeButtons)
                        {
                            buttonKind = ButtonNotifyButtonKind.ButtonFootSwitchFF; // 初期状態のFF用ボタンを通知
                        }
                        else
                        {
                            buttonKind = ButtonNotifyButtonKind.ButtonFootSwitchRew; // 初期状態のREW用ボタンを通知
                        }
                        break;
                    case oaButtonID.oaButtonIDCcfSwitchListen:
                        buttonKind = ButtonNotifyButtonKind.ButtonFootSwitchListen;
                        break;
                    case oaButtonID.oaButtonIDCcfSwitchRewindMute:
                        if (DeviceDetailType == MinozaDeviceDetailType.HcThreeButtons)
                        {
                            buttonKind = ButtonNotifyButtonKind.ButtonFootSwitchRew; // 初期状態のREW用ボタンを通知
                        }
                        else
                        {
                            buttonKind = ButtonNotifyButtonKind.ButtonFootSwitchFF; // 初期状態のFF用ボタンを通知
                        }
                        break;
                    case oaButtonID.oaButtonIDCustomC:
                        buttonKind = ButtonNotifyButtonKind.ButtonFuncC;
                        break;
                    case oaButtonID.oaButtonIDMouseL:
                        buttonKind = ButtonNotifyButtonKind.ButtonMouseL;
                        break;
                    case oaButtonID.oaButtonIDMouseR:
                        buttonKind = ButtonNotifyButtonKind.ButtonMouseR;
                        break;
                    case oaButtonID.oaButtonIDCustomD:
                        buttonKind = ButtonNotifyButtonKind.ButtonFuncD;
                        break;
                    case oaButtonID.oaButtonIDCustomE:
                        buttonKind = ButtonNotifyButtonKind.ButtonFuncE;
                        break;
                    case oaButtonID.oaButtonIDInsert:
                        buttonKind = ButtonNotifyButtonKind.ButtonInsert;
                        break;
                    case oaButtonID.oaButtonIDCcfSwitchTop:
                        buttonKind = ButtonNotifyButtonKind.ButtonFootSwitchTop;
                        break;
                    case oaButtonID.oaButtonIDMouseC:
                        buttonKind = ButtonNotifyButtonKind.ButtonMouseW;
                        break;
                    case oaButtonID.oaButtonIDCustomF:
                        buttonKind = ButtonNotifyButtonKind.ButtonFuncF;
                        break;
                    case oaButtonID.oaButtonIDCustomG:
                        buttonKind = ButtonNotifyButtonKind.ButtonFuncG;
                        break;
                    case oaButtonID.oaButtonIDCustomH:
                        buttonKind = ButtonNotifyButtonKind.ButtonFuncH;
                        break;
                }

                if (buttonKind != ButtonNotifyButtonKind.ButtonUnknown)
                {
                    // 対象となるボタンIDだった場合は通知処理を行う
                    var sendbuttondata = new ButtonEventArgs(buttonKind, (ButtonNotifyEventKind)btnEvent);

                    // ダイレクトレック独自のキー操作を行う場合は、機能IDをチェックして、事前登録がない場合は通知を禁止する
                    if (keepData.deviceType == DeviceTypeKind.MinozaDirectrec)
                    {
                        // Converts the button kind back to a ButtonID so the Directrec part can
                        // look up the function assigned to that button. Kinds with no matching
                        // ButtonID become UnSupport.
                        ButtonID id = GetButtonIdFromMessage(sendbuttondata.ButtonMessage);
                        // 機能IDをチェック
                        DirectrecFunctionID functionID = DirectrecFunctionID.Application;

                        if ((this.hidDev != null) && (this.hidDev.directrecDev != null))
                        {
                            // The function lookup happens only when the HID child and its
                            // Directrec part exist. Otherwise functionID stays Application and the
                            // event goes through.
                            this.hidDev.directrecDev.GetCurrentFunction(id, out functionID);
                            if (functionID == DirectrecFunctionID.None)
                            {
                                return; // ダイレクトレック独自機能がないならば要求が来ても無視する
                            }
                        }

                        Keys modifierkeys = Keys.None;

                        // Only one modifier is recorded. Shift wins, and Control is checked only
                        // when Shift is not held, so Shift+Control is reported as Shift alone.
                        if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                        {
                            modifierkeys |= Keys.Shift;
                        }
                        else if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                        {
                            modifierkeys |= Keys.Control;
                        }
                        sendbuttondata.ModifierKeysInfo = modifierkeys; // 押下されている修飾機能キーを控えておく。
                    }

                    // The event kind is a straight numeric cast of the SDK button event, so
                    // ButtonNotifyEventKind must keep the same values as oaButtonEvent.
                    ButtonEventNotify(this, sendbuttondata);
                }
            }
        }

        /// <summary>
        /// Converts a notify button kind into the ButtonID used by the Directrec function lookup.
        /// Kinds with no case, such as Erase, Menu, Folder, Display and the foot-switch kinds,
        /// return UnSupport. ButtonMouseW maps to MouseC.
        /// </summary>
        private ButtonID GetButtonIdFromMessage(ButtonNotifyButtonKind message)
        {
            ButtonID id = ButtonID.UnSupport;

            switch (message)
            {
                case ButtonNotifyButtonKind.ButtonStop:
                    id = ButtonID.Stop;
                    break;
                case ButtonNotifyButtonKind.ButtonPlay:
                    id = ButtonID.Play;
                    break;
                case ButtonNotifyButtonKind.ButtonRew:
                    id = ButtonID.Rew;
                    break;
                case ButtonNotifyButtonKind.ButtonFF:
                    id = ButtonID.FF;
                    break;
                case ButtonNotifyButtonKind.ButtonRec:
                    id = ButtonID.Rec;
                    break;
                case ButtonNotifyButtonKind.ButtonNew:
                    id = ButtonID.New;
                    break;
                case ButtonNotifyButtonKind.ButtonRev:
                    id = ButtonID.Rev;
                    break;
                case ButtonNotifyButtonKind.ButtonVolumeDown:
                    id = ButtonID.VolumeDown;
                    break;
                case ButtonNotifyButtonKind.ButtonVolumeUp:
                    id = ButtonID.VolumeUp;
                    break;
                case ButtonNotifyButtonKind.ButtonFuncA:
                    id = ButtonID.CustomA;
                    break;
                case ButtonNotifyButtonKind.ButtonFuncB:
                    id = ButtonID.CustomB;
                    break;
                case ButtonNotifyButtonKind.ButtonFuncC:
                    id = ButtonID.CustomC;
                    break;
                case ButtonNotifyButtonKind.ButtonMouseL:
                    id = ButtonID.MouseL;
                    break;
                case ButtonNotifyButtonKind.ButtonMouseR:
                    id = ButtonID.MouseR;
                    break;
                case ButtonNotifyButtonKind.ButtonMouseW:
                    id = ButtonID.MouseC;
                    break;
                case ButtonNotifyButtonKind.ButtonFuncD:
                    id = ButtonID.CustomD;
                    break;
                case ButtonNotifyButtonKind.ButtonFuncE:
                    id = ButtonID.CustomE;
                    break;
                case ButtonNotifyButtonKind.ButtonFuncF:
                    id = ButtonID.CustomF;
                    break;
                case ButtonNotifyButtonKind.ButtonFuncG:
                    id = ButtonID.CustomG;
                    break;
                case ButtonNotifyButtonKind.ButtonFuncH:
                    id = ButtonID.CustomH;
                    break;
                case ButtonNotifyButtonKind.ButtonIndex:
                    id = ButtonID.Index;
                    break;
                case ButtonNotifyButtonKind.ButtonInsert:
                    id = ButtonID.Insert;
                    break;

            }

            return id;
        }


        /// <summary>
        /// デストラクタ
        /// FxCopの警告は予想通り発生している
        /// </summary>
        ~Device()
        {
            // Finalizer path. Dispose(false) skips all managed teardown, so the children and COM
            // interfaces are not released here.
            Dispose(false);
        }

        /// <summary>
        /// 本クラスが確保している資源を解放する
        /// </summary>
        public void Dispose()
        {
            // Runs the managed teardown. Calling SuppressFinalize afterwards keeps the finalizer
            // from running Dispose(false) later.
            Dispose(true);

            // このインスタンスは Dispose(Boolean) により既に解放されているため、
            // GC は、Finalize() メソッドをこれ以上呼び出しません。
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// リソースを解放する
        /// </summary>
        /// <param name="isDisposing">マネージリソースを解放する場合はtrue,解放しない場合はfalse</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // 既にDisposeされていた場合
            if (this.disposed)
            {
                return;
            }

            // マネージリソースの解放処理
            if (isDisposing)
            {
                // The order of teardown matters. The author-ID handler is removed first.
                // DirectrecII LED and volume settings are restored while the audio and HID
                // children still exist. Then, under lockDispose, each child is waited out and
                // released before ClearDevice releases the COM interfaces the children were built
                // on.
                MethodBase mbase = MethodBase.GetCurrentMethod();
                Logger.LogInfo(mbase, "[000] Start");

                UnsubscribeAuthorIDChangeNotify();

                // Skipped once disconnectProcess is set. ResetDirectrecIISetting repeats both
                // checks itself.
                if ((!this.disconnectProcess) && DeviceDetailType.HasFlag(MinozaDeviceDetailType.DrDirectrecII))
                {
                    ResetDirectrecIISetting();
                }

                lock (this.lockDispose)
                {
                    // A null ioaDevice means ClearDevice already ran. Returning here also leaves
                    // the disposed flag unset.
                    if (this.ioaDevice == null)
                    {
                        Logger.LogInfo(mbase, "this.ioaDevice == null");
                        Logger.LogInfo(mbase, "[999] End");
                        return; // Disposeは繰り返し呼ばれてもよいため、先に進まないようにする
                    }

                    Logger.LogInfo(mbase, "[001] ClearHidDevice");
                    this.ClearHidDevice();
                    Logger.LogInfo(mbase, "[002] ClearStorageDevice");
                    this.ClearStorageDevice();
                    Logger.LogInfo(mbase, "[003] ClearAudioDevice");
                    this.ClearAudioDevice();

                    // When invokeControl exists and the current thread is not its owner,
                    // ClearDevice runs synchronously through Invoke on the control's thread.
                    // Exceptions thrown inside the delegate or by Invoke are logged rather than
                    // rethrown, so a failing release does not abort Dispose.
                    if ((this.invokeControl != null) && this.invokeControl.InvokeRequired)
                    {
                        Logger.LogInfo(mbase, "[004] ClearDevice(Invoke)");

                        try
                        {
                            this.invokeControl.Invoke(new MethodInvoker(
                                                    delegate
                                                    {
                                                        try
                                                        {
                                                            this.ClearDevice();
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            Logger.LogError(mbase, "delegateに失敗", ex);
                                                        }
                                                    }));
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError(mbase, "Invokeに失敗", ex);
                        }
                    }
                    else
                    {
                        Logger.LogInfo(mbase, "[004] ClearDevice");
                        this.ClearDevice();
                    }
                }

                Logger.LogInfo(mbase, "[999] End");
            }

            // Disposeが呼び出されたフラグを立てる
            this.disposed = true;
        }


        /// <summary>
        /// IAODeviceを利用して各種のセッティングやSDKのインターフェースを作成を行う
        /// </summary>
        private void CreateSdkInterface()
        {
            // Fills the interface fields that match ioaDevice.DeviceType. DVR devices get
            // capabilities, settings, two manufacturer views and firmware update. RM devices get
            // capabilities and settings. Foot switches get capabilities, and general devices get
            // only the manufacturer view. Other types get none. An exception is logged, and any
            // fields already assigned in that branch stay set.
            MethodBase mbase = MethodBase.GetCurrentMethod();

            if (this.ioaDevice == null)
            {
                Logger.LogError(mbase, "this.ioaDevice == null");
                return; // Dispose()を2回以上使われた場合に、ここへ来ることになるため.
            }

            try
            {
                Logger.LogInfo(mbase, "DeviceType=[{0}]", this.ioaDevice.DeviceType.ToString());

                if (this.ioaDevice.DeviceType == oaDeviceType.oaDeviceTypeDvrDevice)
                {
                    IOADvrDevice device = (IOADvrDevice)this.ioaDevice;
                    this.dvrCapabilities = GetIOADvrCapabilities2(device);
                    this.dvrSettings = GetIOADvrSettings(device);
                    this.manufacturerDvr = GetIOAManufacturerDvrDevice(device);
                    this._manufacturerDvr3 = GetIOAManufacturerDvrDevice3(device);
                    this._firmwareUpdateForDVR = GetIOAFirmwareUpdateForDVR(device);
                }
                else if (this.ioaDevice.DeviceType == oaDeviceType.oaDeviceTypeRmDevice)
                {
                    IOARmDevice2 device = (IOARmDevice2)this.ioaDevice;
                    this.rmCapabilities = GetIOARmCapabilities(device);
                    this.rmSettings = GetIOARmSettings(device);
                }
                else if (this.ioaDevice.DeviceType == oaDeviceType.oaDeviceTypeFsDevice)
                {
                    IOAFsDevice device = (IOAFsDevice)this.ioaDevice;
                    this.fsCapabilities = GetIOAFsCapabilities(device);
                }
                else if (this.ioaDevice.DeviceType == oaDeviceType.oaDeviceTypeGeneralDevice)
                {
                    IOAGeneralDevice device = (IOAGeneralDevice)this.ioaDevice;
                    this.manufacturerDvr = GetIOAManufacturerDvrDevice(device);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(mbase, ex);
            }
        }

        /// <summary>
        /// deviceinfoクラスの後始末を行う
        /// </summary>
        /// <param name="oaDevice">SDKのデバイスインターフェース</param>
        internal bool DeleteDeviceInfo(IOADevice oaDevice, bool audioDeviceReset, UInt32 deviceType)
        {
            // Rebinds this object to a new SDK device. The old interfaces are released, the new
            // device is stored and its interfaces acquired, the three children are waited out and
            // cleared, and the call then blocks until every child release thread has removed
            // itself. A null oaDevice is logged and returns false without changing anything.
            if (oaDevice == null)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "oaDevice == null");
                return false;
            }

            this.ClearDevice();

            this.ioaDevice = oaDevice;
            this.CreateSdkInterface(); // CreateSdkInterface()で必要な情報はClearDevice()で破棄されない情報を使用しているので、問題ないはず

            // The children are cleared after the new interfaces exist. Each clear blocks until
            // that child's reference count allows removal.
            this.ClearStorageDevice();
            this.ClearHidDevice();
            this.ClearAudioDevice();

            // With audioDeviceReset set, the remembered microphone and speaker names are wiped.
            // GetFixMicrophone and GetFixSpeaker then return Unavailable until SetMicrophone or
            // SetSpeaker runs again.
            if (audioDeviceReset == true)
            {
                keepData.microphoneName = "";
                keepData.speakerName = "";
            }


            // Polls every 10 ms with no timeout. The list shrinks only through
            // RemoveChildReleaseThread.
            while (childReleaseThreadList.Count != 0)
            {
                Thread.Sleep(10);
            }

            return true;
        }


        /// <summary>
        /// deviceinfoクラスの情報を生成する
        /// </summary>
        internal void CreateDeviceInfo(bool audioDeviceReset, UInt32 deviceType)
        {
            // The order matters. The storage and HID children are built first because SetKeepData
            // reads the author ID, recorder info and Directrec support through them. The audio
            // child comes last because its feature mask depends on the device type and detail type
            // that SetKeepData fills.
            this.CreateStorageClass();
            this.CreateHIDClass();
            this.SetKeepData();
            this.CreateAudioClass();

            // SetCoreKeepData clears the microphone and speaker match flags for HIDAudio and
            // Composite modes. Without an audio reset they are set back to true, so names stored
            // earlier stay usable.
            if (audioDeviceReset == false)
            {
                keepData.micMatchCondition = true;
                keepData.speakerMatchCondition = true;
            }

            // The event carries the cached mode bits and the caller's deviceType value. It is
            // raised synchronously on the calling thread, unlike the marshalled raise in
            // DeleteStorageInformation.
            if ((ModeChangeNotify != null) && (DeviceController.GetNowInstance() != null) && (DeviceController.GetNowInstance().endProcess == false))
            {
                ModeChangeEventArgs e = new ModeChangeEventArgs(this.keepData.deviceMode, deviceType);
                ModeChangeNotify(this, e);
            }
        }

        /// <summary>
        /// ストレージ情報を削除する
        /// </summary>
        internal void DeleteStorageInformation()
        {
            MethodBase mbase = MethodBase.GetCurrentMethod();

            lock (this.lockDispose)
            {
                // The storage bit is dropped before the null check, so the cached mode loses
                // storage even when no storage child exists. For example, a cached Composite mode
                // keeps its audio, HID and composite bits and only loses the storage bit.
                keepData.deviceMode &= ~(UInt32)(DEVICEMODE_BIT_STORAGE);
                if (this.storageDevClass == null)
                {
                    Logger.LogError(mbase, "storageDevClass == null");
                    return; // Disposeは繰り返し呼ばれてもよいため、先に進まないようにする
                }

                // Waits for the storage child's users to finish, then disposes it. All of this
                // happens while lockDispose is held, so Dispose cannot run at the same time.
                this.ClearStorageDevice();

                if ((ModeChangeNotify != null) && (DeviceController.GetNowInstance() != null) && (DeviceController.GetNowInstance().endProcess == false))
                {
                    ModeChangeEventArgs e = new ModeChangeEventArgs(this.keepData.deviceMode, 0);
                    // When this is not the control's thread, the notification is queued with
                    // BeginInvoke and the caller waits at most 1000 ms. The wait result is
                    // ignored, so a slow handler may still be running after this method returns.
                    // The type argument is 0 on this path.
                    if ((this.invokeControl != null) && this.invokeControl.InvokeRequired)
                    {
                        try
                        {
                            this.invokeControl.BeginInvoke(new MethodInvoker(
                                        delegate
                                        {
                                            try
                                            {
                                                ModeChangeNotify(this, e);
                                            }
                                            catch (Exception ex)
                                            {
                                                Logger.LogError(mbase, ex);
                                            }
                                        })).AsyncWaitHandle.WaitOne(1000, false);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError(mbase, ex);
                        }
                    }
                    else
                    {
                        ModeChangeNotify(this, e);
                    }
                }
            }
        }


        /// <summary>
        /// デバイスから取得された情報の保存を行う
        /// </summary>
        private void SetKeepData()
        {
            // SetCoreKeepData must run first. It creates keepData and sets deviceType, modelName
            // and productID, which the mode, Directrec-support and detail-type steps all read.
            if (this.ioaDevice == null)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "this.ioaDevice == null");
                return; // Dispose()を2回以上使われた場合に、ここへ来ることになるため.
            }

            this.SetCoreKeepData();
            this.SetModeKeepData();
            this.SetDirectrecSupportInfo();
            this.CheckDeviceDetailType();
        }

        private void SetCoreKeepData()
        {
            // keepData is created once and reused across DeleteDeviceInfo/CreateDeviceInfo cycles.
            // Fields not overwritten below survive a reconnect: the author ID, the button
            // settings, and the microphone and speaker names.
            if (this.keepData == null)
            {
                keepData = new KeepDataClass();
                if (this.keepData == null)
                {
                    Logger.LogError(MethodBase.GetCurrentMethod(), "this.ioaDevice == null");
                    return; // Dispose()を2回以上使われた場合に、ここへ来ることになるため.
                }
            }

            keepData.deviceHandle = this.ioaDevice.Handle;
            keepData.modelName = GetDeviceName(this.ioaDevice);
            keepData.venderID = GetVendorID(this.ioaDevice);
            keepData.productID = GetProductID(this.ioaDevice);
            // This value comes from the SDK capabilities. For recorders, KeepMinozaDeviceData
            // may replace it with the recorder's own non-zero supportUSB.
            keepData.supportChangeMode = this.GetSupportChangeUSBMode();
            // The SDK device type is cast directly to DeviceTypeKind, so the two enums share
            // numeric values. Every later device-type check in this class reads this cached value.
            keepData.deviceType = (DeviceTypeKind)this.ioaDevice.DeviceType;

            //古いRecMicが接続されている場合に、GetModelNameで[0]が取得された。
            //現在の仕様で[0]が取得されないかチェックしきれていないので、
            //SerialNumber、SubVersion取得処理でもExceptionが発生しないように修正する。
            try
            {
                keepData.serialNumber = GetSerialNumber(this.ioaDevice);
                keepData.mailVersion = GetMainVersion(this.ioaDevice);
                keepData.subVersion = GetSubVersion(this.ioaDevice);
            }
            catch
            {
                // Any failure resets all three values, so a serial number read successfully is
                // discarded if a version read then throws.
                keepData.serialNumber = "";
                keepData.mailVersion = 0;
                keepData.subVersion = 0;
            }

            // Maps the reported USB mode to cached mode bits. For example, HIDAudio gives
            // DEVICEMODE_BIT_AUDIO + DEVICEMODE_BIT_HID and clears both match flags, so
            // GetFixMicrophone answers OutOfCondition until SetMicrophone runs or CreateDeviceInfo
            // restores the flags. An unsupported mode leaves the mode at 0.
            SetModeKind dMode = this.GetDeviceMode();

            if (dMode == SetModeKind.Storage)
            {
                keepData.deviceMode = Device.DEVICEMODE_BIT_STORAGE;
            }
            else if (dMode == SetModeKind.HIDAudio)
            {
                keepData.deviceMode = (Device.DEVICEMODE_BIT_AUDIO + Device.DEVICEMODE_BIT_HID);
                keepData.micMatchCondition = false;
                keepData.speakerMatchCondition = false;
            }
            else if (dMode == SetModeKind.HID)
            {
                keepData.deviceMode = Device.DEVICEMODE_BIT_HID;
            }
            else if (dMode == SetModeKind.Composite)
            {
                keepData.deviceMode = Device.DEVICEMODE_BIT_STORAGE + Device.DEVICEMODE_BIT_AUDIO + Device.DEVICEMODE_BIT_HID + Device.DEVICEMODE_BIT_COMPOSITE; // 3つ全てのデバイスが使用可能とする
                keepData.micMatchCondition = false;
                keepData.speakerMatchCondition = false;
            }
            else
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "Invalid mode=[{0}]", dMode.ToString());
                keepData.deviceMode = 0;
            }

            // On a reconnect the storage child may already exist and receives the refreshed model
            // name. During CreateDeviceInfo it is the child built just before.
            if (this.storageDevClass != null)
            {
                this.storageDevClass.ModelName = this.keepData.modelName;
            }
        }

        /// <summary>
        /// デバイス名を取得する。
        /// </summary>
        /// <param name="ioaDevice">デバイス</param>
        /// <returns>デバイス名</returns>
        internal static string GetDeviceName(IOADevice ioaDevice)
        {
            // A well-known COM error yields an empty name, and other errors reach the caller.
            // Trailing whitespace is trimmed, which the exact model-name comparisons rely on.
            return CatchAudioSdkReturnCode(() => ioaDevice.DeviceName, string.Empty).TrimEnd();
        }

        /// <summary>
        /// ベンダーIDを取得する。
        /// </summary>
        /// <param name="ioaDevice">デバイス</param>
        /// <returns>ベンダーID</returns>
        internal static UInt32 GetVendorID(IOADevice ioaDevice)
        {
            // Returns 0 on a well-known COM error. Other exceptions reach the caller.
            return CatchAudioSdkReturnCode(() => ioaDevice.VendorID, 0);
        }

        /// <summary>
        /// プロダクトIDを取得する。
        /// </summary>
        /// <param name="ioaDevice">デバイス</param>
        /// <returns>プロダクトID</returns>
        internal static UInt32 GetProductID(IOADevice ioaDevice)
        {
            // Same fallback as GetVendorID: 0 on a well-known COM error.
            return  CatchAudioSdkReturnCode(() => ioaDevice.ProductID, 0);
        }

        /// <summary>
        /// シリアルナンバーを取得する。
        /// </summary>
        /// <param name="ioaDevice">デバイス</param>
        /// <returns>シリアルナンバー</returns>
        internal static string GetSerialNumber(IOADevice ioaDevice)
        {
            // Returns an empty string on a well-known COM error and trims trailing whitespace.
            // IsCommunicationEnable treats an empty result as a lost device.
            return CatchAudioSdkReturnCode(() => ioaDevice.SerialNumber, string.Empty).TrimEnd();
        }

        /// <summary>
        /// メインバージョンを取得する。
        /// </summary>
        /// <param name="ioaDevice">デバイス</param>
        /// <returns>メインバージョン</returns>
        private static UInt32 GetMainVersion(IOADevice ioaDevice)
        {
            // The raw 32-bit value is cached, and GetVersion later splits it into a high word and
            // a low word.
            return CatchAudioSdkReturnCode(() => ioaDevice.FirmwareVersion, 0);
        }

        /// <summary>
        /// サブバージョンを取得する。
        /// 読み取り対象となる機能が未実装やHWにない場合はゼロ
        /// </summary>
        /// <param name="ioaDevice">デバイス</param>
        /// <returns>サブバージョン</returns>
        private static UInt32 GetSubVersion(IOADevice ioaDevice)
        {
            // A device object that does not implement IOAManufacturerDevice throws
            // InvalidCastException on this cast. Like any other exception here, including an
            // unknown COM error rethrown by CatchAudioSdkReturnCode, it is logged and gives 0, and
            // GetVersion then leaves the sub version empty.
            try
            {
                IOAManufacturerDevice ioaMfDevice = (IOAManufacturerDevice)ioaDevice;
                if (ioaMfDevice != null)
                {
                    return CatchAudioSdkReturnCode(() => ioaMfDevice.SubCPUVersion, 0);
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "SubCPUVersion取得に失敗", ex);
                return 0;
            }
        }

        /// <summary>
        /// ボタン種別を取得する。
        /// </summary>
        /// <param name="ioaDevice">デバイス</param>
        /// <returns>ボタン種別</returns>
        internal static ButtonType GetButtonType(IOADevice ioaDevice)
        {
            // This overload has no default argument. A well-known error gives SdkUnsupportByte,
            // which the cast turns into a ButtonType with that numeric value.
            return (ButtonType)CatchAudioSdkReturnCode(() => (byte)ioaDevice.ButtonType);
        }

        /// <summary>
        /// モードを取得する
        /// </summary>
        /// <returns>モード設定状態</returns>
        internal SetModeKind GetDeviceMode()
        {
            // Only DVR devices ask the hardware. General and Bs devices are reported as Storage,
            // RM devices as HIDAudio and foot switches as HID. Any exception is logged and yields
            // UnSupport, including the one from a null manufacturerDvr on a DVR.
            try
            {
                oaDeviceType dType = this.ioaDevice.DeviceType;

                if (dType == oaDeviceType.oaDeviceTypeDvrDevice)
                {
                    // A well-known COM error from the USBMode read gives 0 before the value is
                    // mapped.
                    return ToSetModeKind(CatchAudioSdkReturnCode(() => (uint)this.manufacturerDvr.USBMode, 0));
                }
                else if (dType == oaDeviceType.oaDeviceTypeGeneralDevice)
                {
                    return SetModeKind.Storage;
                }
                else if (dType == oaDeviceType.oaDeviceTypeRmDevice)
                {
                    return SetModeKind.HIDAudio;
                }
                else if (dType == oaDeviceType.oaDeviceTypeFsDevice)
                {
                    return SetModeKind.HID;
                }
                else if (dType == oaDeviceType.oaDeviceTypeBsDevice)
                {
                    return SetModeKind.Storage;
                }
                else
                {
                    Logger.LogDebug(MethodBase.GetCurrentMethod(), "Unsupported USB Mode=[{0}]", this.ioaDevice.DeviceType.ToString());
                    return SetModeKind.UnSupport;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                return SetModeKind.UnSupport;
            }
        }

        /// <summary>
        /// 変更可能なモードを取得する
        /// </summary>
        /// <returns>モード設定状態</returns>
        private UInt32 GetSupportChangeUSBMode()
        {
            // Translates the SDK's supported-mode flags into this class's mode bits. Only DVR and
            // foot-switch devices report them. A missing capabilities interface, another device
            // type or any exception gives 0, and then none of SetMode's or Reconnect's support
            // checks pass.
            try
            {
                if (this.ioaDevice.DeviceType == oaDeviceType.oaDeviceTypeDvrDevice)
                {
                    if (this.dvrCapabilities == null)
                    {
                        return 0;
                    }
                    return ToSupportSetModeKind((OlyAudComLib.oaUSBModes)this.dvrCapabilities.Menu_General_USBModes_Supported);
                }
                else if (this.ioaDevice.DeviceType == oaDeviceType.oaDeviceTypeFsDevice)
                {
                    if (this.fsCapabilities == null)
                    {
                        return 0;
                    }
                    return ToSupportSetModeKind((OlyAudComLib.oaUSBModes)this.fsCapabilities.USBModes_Supported);
                }
                else
                {
                    Logger.LogDebug(MethodBase.GetCurrentMethod(), "Unsupported USB Mode=[{0}]", this.ioaDevice.DeviceType.ToString());
                    return 0;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                return 0;
            }
        }

        /// <summary>
        /// IOADvrSettings3を取得する
        /// </summary>
        /// <returns>IOADvrSettings3</returns>
        internal static IOADvrSettings3 GetIOADvrSettings(IOADvrDevice device)
        {
            // QueryDvrFunctionInterface serves only as a probe. When it returns a non-zero
            // pointer, the device object itself is cast to the settings interface, otherwise null
            // is returned. A failed query or cast is logged and also gives null.
            try
            {
                IntPtr pointer = IntPtr.Zero;
                Guid riid = DeviceManagerID.IID_IOADvrSettings3;
                device.QueryDvrFunctionInterface(ref riid, ref pointer);
                object managedObject = (pointer != IntPtr.Zero) ? device : null;
                return (IOADvrSettings3)managedObject;
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                return null;
            }
        }

        /// <summary>
        /// SDKのIOADvrSettings3を開放を行います
        /// </summary>
        internal static void ReleaseIOADvrSettings(ref IOADvrSettings3 settings)
        {
            // Releases the COM reference only for real COM objects and nulls the caller's variable
            // through ref, so a second call on the same field does nothing. Errors are logged and
            // swallowed.
            try
            {
                if (settings != null)
                {
                    if (Marshal.IsComObject(settings)) Marshal.ReleaseComObject(settings);
                    settings = null;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// SDKのIOADvrSettings3情報のリセットを行います
        /// </summary>
        internal static void ResetIOADvrSettings(IOADvrDevice device, ref IOADvrSettings3 settings)
        {
            // Refreshes a cached settings view. The old reference is released and nulled before
            // the probe runs again, so if the probe fails the caller ends up with null rather than
            // the old interface.
            ReleaseIOADvrSettings(ref settings);
            settings = GetIOADvrSettings(device);
        }

        /// <summary>
        /// SDKのIOADvrCapabilities2を取得を行う
        /// </summary>
        internal static IOADvrCapabilities2 GetIOADvrCapabilities2(IOADvrDevice device)
        {
            // Same probe-then-cast pattern as GetIOADvrSettings, for the DVR capabilities
            // interface.
            try
            {
                IntPtr pointer = IntPtr.Zero;
                Guid riid = DeviceManagerID.IID_IOADvrCapabilities2;
                device.QueryDvrFunctionInterface(ref riid, ref pointer);
                object managedObject = (pointer != IntPtr.Zero) ? device : null;
                return (IOADvrCapabilities2)managedObject;
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                return null;
            }
        }

        /// <summary>
        /// SDKのIOADvrCapabilities2を開放を行います
        /// </summary>
        internal static void ReleaseIOADvrCapabilities2(ref IOADvrCapabilities2 capabilities)
        {
            // Same release pattern: release only real COM objects, null the ref, log any error.
            try
            {
                if (capabilities != null)
                {
                    if (Marshal.IsComObject(capabilities)) Marshal.ReleaseComObject(capabilities);
                    capabilities = null;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// SDKのIOARmSettings2を取得を行う
        /// </summary>
        internal static IOARmSettings2 GetIOARmSettings(IOARmDevice2 device)
        {
            // RM counterpart of the DVR probe, using QueryRmFunctionInterface. It returns null
            // when the device reports no such interface.
            try
            {
                IntPtr pointer = IntPtr.Zero;
                Guid riid = DeviceManagerID.IID_IOARmSettings2;
                device.QueryRmFunctionInterface(ref riid, ref pointer);
                object managedObject = (pointer != IntPtr.Zero) ? device : null;
                return (IOARmSettings2)managedObject;
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                return null;
            }
        }

        /// <summary>
        /// SDKのIOARmSettings2を開放を行います
        /// </summary>
        internal static void ReleaseIOARmSettings(ref IOARmSettings2 settings)
        {
            // Same release pattern as the DVR helpers, applied to the RM settings view.
            try
            {
                if (settings != null)
                {
                    if (Marshal.IsComObject(settings)) Marshal.ReleaseComObject(settings);
                    settings = null;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// SDKのIOARmSettings2情報のリセットを行います
        /// </summary>
        internal static void ResetIOARmSettings(IOARmDevice2 device, ref IOARmSettings2 settings)
        {
            // Releases and then reacquires the RM settings view. The caller's variable is null if
            // the new probe fails.
            ReleaseIOARmSettings(ref settings);
            settings = GetIOARmSettings(device);
        }

        /// <summary>
        /// SDKのIOARmCapabilities2を取得を行う
        /// </summary>
        internal static IOARmCapabilities2 GetIOARmCapabilities(IOARmDevice2 device)
        {
            // Probe-then-cast for the RM capabilities interface, with null on failure.
            try
            {
                IntPtr pointer = IntPtr.Zero;
                Guid riid = DeviceManagerID.IID_IOARmCapabilities2;
                device.QueryRmFunctionInterface(ref riid, ref pointer);
                object managedObject = (pointer != IntPtr.Zero) ? device : null;
                return (IOARmCapabilities2)managedObject;
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                return null;
            }
        }

        /// <summary>
        /// SDKのIOARmCapabilities2を開放を行います
        /// </summary>
        internal static void ReleaseIOARmCapabilities(ref IOARmCapabilities2 capabilities)
        {
            // Same COM-only release and ref nulling as the other helpers.
            try
            {
                if (capabilities != null)
                {
                    if (Marshal.IsComObject(capabilities)) Marshal.ReleaseComObject(capabilities);
                    capabilities = null;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// SDKのIOAFsCapabilitiesを取得を行う
        /// </summary>
        private static IOAFsCapabilities GetIOAFsCapabilities(IOAFsDevice device)
        {
            // Foot-switch probe. GetSupportChangeUSBMode and IsSupportUSBMode5FS treat a null
            // result as no supported modes.
            try
            {
                IntPtr pointer = IntPtr.Zero;
                Guid riid = DeviceManagerID.IID_IOAFsCapabilities;
                device.QueryFsFunctionInterface(ref riid, ref pointer);
                object managedObject = (pointer != IntPtr.Zero) ? device : null;
                return (IOAFsCapabilities)managedObject;
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                return null;
            }
        }

        /// <summary>
        /// SDKのIOAFsCapabilitiesを開放を行います
        /// </summary>
        internal static void ReleaseIOAFsCapabilities(ref IOAFsCapabilities capabilities)
        {
            // Same release pattern, applied to the foot-switch capabilities.
            try
            {
                if (capabilities != null)
                {
                    if (Marshal.IsComObject(capabilities)) Marshal.ReleaseComObject(capabilities);
                    capabilities = null;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// SDKのIOAManufacturerDevice2を取得を行います
        /// </summary>
        internal static IOAManufacturerDvrDevice2 GetIOAManufacturerDvrDevice(IOADvrDevice device)
        {
            // There is no probe here. The device object is cast directly, so the cast alone
            // decides support. An unsupported interface throws InvalidCastException, which is
            // logged and returns null.
            try
            {
                IntPtr pointer;
                pointer = IntPtr.Zero;
                object managedObject = device;
                return (IOAManufacturerDvrDevice2)managedObject;
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                return null;
            }
        }

        /// <summary>
        /// SDKのIOAManufacturerDevice2を取得を行います
        /// </summary>
        internal static IOAManufacturerDvrDevice2 GetIOAManufacturerDvrDevice(IOAGeneralDevice device)
        {
            // Overload for general devices. CreateStorageClass passes its result to the storage
            // child for them.
            try
            {
                IntPtr pointer;
                pointer = IntPtr.Zero;
                object managedObject = device;
                return (IOAManufacturerDvrDevice2)managedObject;
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                return null;
            }
        }

        /// <summary>
        /// SDKのIOAManufacturerDevice2を開放を行います
        /// </summary>
        internal static void ReleaseIOAManufacturerDvrDevice(ref IOAManufacturerDvrDevice2 manufacturerDvr)
        {
            // Same COM-only release and ref nulling.
            try
            {
                if (manufacturerDvr != null)
                {
                    if (Marshal.IsComObject(manufacturerDvr)) Marshal.ReleaseComObject(manufacturerDvr);
                    manufacturerDvr = null;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// SDKのIOAManufacturerDevice3を取得を行います
        /// </summary>
        internal static IOAManufacturerDvrDevice3 GetIOAManufacturerDvrDevice3(IOADvrDevice device)
        {
            // Direct cast, like the version-2 getter. A failed cast is logged and gives null.
            try
            {
                IntPtr pointer;
                pointer = IntPtr.Zero;
                object managedObject = device;
                return (IOAManufacturerDvrDevice3)managedObject;
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                return null;
            }
        }

        /// <summary>
        /// SDKのIOAManufacturerDevice3を開放を行います
        /// </summary>
        internal static void ReleaseIOAManufacturerDvrDevice3(ref IOAManufacturerDvrDevice3 manufacturerDvr3)
        {
            // Same release pattern for the version-3 manufacturer view.
            try
            {
                if (manufacturerDvr3 != null)
                {
                    if (Marshal.IsComObject(manufacturerDvr3)) Marshal.ReleaseComObject(manufacturerDvr3);
                    manufacturerDvr3 = null;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// SDKのIOAFirmwareUpdateを取得を行う
        /// </summary>
        internal static IOAFirmwareUpdate GetIOAFirmwareUpdateForDVR(IOADvrDevice device)
        {
            // Probe-then-cast for the firmware-update interface. GetIOAFirmwareUpdateObjectForDVR
            // hands the cached result out as it is.
            try
            {
                IntPtr pointer = IntPtr.Zero;
                Guid riid = DeviceManagerID.IID_IOAFirmwareUpdate;
                device.QueryDvrFunctionInterface(ref riid, ref pointer);
                object managedObject = (pointer != IntPtr.Zero) ? device : null;
                return (IOAFirmwareUpdate)managedObject;
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                return null;
            }
        }

        /// <summary>
        /// SDKのIOAFirmwareUpdateを開放を行います
        /// </summary>
        internal static void ReleaseIOAFirmwareUpdateForDVR(ref IOAFirmwareUpdate firmwareUpdate)
        {
            // Same release pattern for the firmware-update view.
            try
            {
                if (firmwareUpdate != null)
                {
                    if (Marshal.IsComObject(firmwareUpdate)) Marshal.ReleaseComObject(firmwareUpdate);
                    firmwareUpdate = null;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// SDKのIOADeviceを開放を行う
        /// </summary>
        internal static void ReleaseIOADevice(ref IOADevice device)
        {
            // Nulling the caller's variable through ref is what makes the ioaDevice == null checks
            // elsewhere in this class report the device as released.
            try
            {
                if (device != null)
                {
                    if (Marshal.IsComObject(device)) Marshal.ReleaseComObject(device);
                    device = null;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
            }
        }

        /// <summary>
        /// デバイスのモード情報の初期化を行います
        /// </summary>
        private void SetModeKeepData()
        {
            // An empty author ID leaves the cached ID untouched. GetAuthorID returns one during a
            // mode switch or disconnect, or when the read fails. For DVR devices,
            // KeepMinozaDeviceData may then replace supportChangeMode.
            if (this.keepData == null)
            {
                return; // Dispose()を2回以上使われた場合に、ここへ来ることになるため.
            }

            String authorID = this.GetAuthorID();
            if (authorID != "")
            {
                keepData.authorID = authorID;
            }
            if (this.keepData.deviceType == DeviceTypeKind.MinozaDVR)
            {
                this.KeepMinozaDeviceData();
            }
        }

        /// <summary>
        /// 管理製品がサポートするダイレクトレック製品機能の抽出を行う
        /// </summary>
        private void SetDirectrecSupportInfo()
        {
            if (this.keepData == null)
            {
                return;  // Dispose()を2回以上使われた場合に、ここへ来ることになるため.
            }

            if (this.keepData.deviceType != DeviceTypeKind.MinozaDirectrec)
            {
                return;  // ダイレクトレック製品ではないならば、サポート機能の抽出は行わない。
            }

            // 個別仕様に対応する為に、各デバイスからサポートする機能情報を取得して、その後対象を除外する形で仕様を実現する。
            SupportDirectrecFunction supportFunction = SupportDirectrecFunction.None;

            supportFunction |= SupportDirectrecFunction.BeepVolumeSetting; // 現状でビープ音設定はDirectrec全般に対応しているが、将来の規格縮小時を見据えて処理を分離しておく。
            supportFunction |= SupportDirectrecFunction.VolumeControl; // 現状でマイク・スピーカ感度設定はDirectrec全般に対応しているが、将来の規格縮小時を見据えて処理を分離しておく。
            supportFunction |= SupportDirectrecFunction.PowerMode; // 現状でパワーモード設定はDirectrec全般に対応しているが、将来の規格縮小時を見据えて処理を分離しておく。
            // Builds the Directrec feature mask. For example, product ID ProductIDRM4110S with
            // model name ModelNameRM4110S gets beep, volume, power, trackball and recording
            // settings. A model outside SupportsTrackBall whose product ID is not one of the five
            // RM constants gets only the first three.
            if (SupportsTrackBall(this.keepData.modelName))
            {
                supportFunction |= SupportDirectrecFunction.TrackBallSetting;
            }
            if (IsRecMic2(this.keepData.productID))
            {
                supportFunction |= SupportDirectrecFunction.RecordingSetting; // RecMic2を検出出来る場合のみ録音設定機能をサポートする
            }

            // The mask is passed to the Directrec part of the HID child, so CreateHIDClass must
            // run before SetKeepData. Otherwise the mask is never delivered.
            if ((this.hidDev != null) && (this.hidDev.directrecDev != null))
            {
                this.hidDev.directrecDev.SupportFunction = supportFunction;
            }
        }


        /// <summary>
        /// RecMic2判定
        /// </summary>
        /// <param name="productId">製品ID</param>
        /// <returns>True:RecMic2の製品ID False:RecMic2の製品ID以外</returns>
        private static bool IsRecMic2(UInt32 productId)
        {
            // Matches the product ID against the five RM product ID constants.
            // CheckDeviceDetailType uses the result to choose between DrRecMic2 and DrRecMic1, and
            // SetDirectrecSupportInfo uses it to enable recording settings.
            if (productId == ProductIDRM4000P
                || productId == ProductIDRM4010P
                || productId == ProductIDRM4015P
                || productId == ProductIDRM4100S
                || productId == ProductIDRM4110S)
            {
                return true;
            }
            return false;
        }

        private static bool SupportsTrackBall(string modelName)
        {
            // Exact match against six model names, so a name that differs in spacing or case does
            // not match.
            if (modelName == ModelNameRM4110S
                || modelName == ModelNameRM4010P
                || modelName == ModelNameRM4015P
                || modelName == ModelNameDR2300
                || modelName == ModelNameDR2200
                || modelName == ModelNameDR1200)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// DirectrecII向けに音量制御を無効にする
        /// </summary>
        private void ChangeDirectrecIISettingForDORVETRO()
        {
            // Applies only to DrDirectrecII sub-kinds that have a Directrec part, and asks that
            // part to disable volume control. The matching ResetVolumeControl call is in
            // ResetDirectrecIISetting.
            if (!DeviceDetailType.HasFlag(MinozaDeviceDetailType.DrDirectrecII))
            {
                return;
            }

            if ((this.hidDev != null) && (this.hidDev.directrecDev != null))
            {
                this.hidDev.directrecDev.DisableVolumeControl();
            }
        }

        /// <summary>
        /// DirectrecIIのLED・音量制御の設定を元に戻す
        /// </summary>
        private void ResetDirectrecIISetting()
        {
            MethodBase mbase = MethodBase.GetCurrentMethod();

            // Both guards repeat the condition Dispose checks, so the method does nothing when
            // called in any other state.
            if (this.disconnectProcess)
            {
                return;
            }

            if (!DeviceDetailType.HasFlag(MinozaDeviceDetailType.DrDirectrecII))
            {
                return;
            }

            Logger.LogInfo(mbase, "DirectrecII設定のリセット処理を開始");

            if (this.audioDev != null)
            {
                // The LED is switched to command control, turned off, and then handed back to the
                // device, all under the audio lock so the audio child cannot be cleared midway.
                // The HID volume reset follows under the HID lock.
                lock (this.lockAudioDevice)
                {
                    this.audioDev.SetLEDControlMode(LEDControlMode.Command);
                    this.ChangeLed(DrLedConditionType.Off);
                    this.audioDev.SetLEDControlMode(LEDControlMode.Device);
                }
            }

            if ((this.hidDev != null) && (this.hidDev.directrecDev != null))
            {
                lock (this.lockHidDevice)
                {
                    this.hidDev.directrecDev.ResetVolumeControl();
                }
            }

            Logger.LogInfo(mbase, "DirectrecII設定のリセット処理を終了");
        }

        /// <summary>
        /// LEDの状態を変更する
        /// </summary>
        /// <param name="condition">LEDの状態</param>
        public void ChangeLed(DrLedConditionType condition)
        {
            // RecMic2 is tested first, so a detail type carrying both flags takes the RecMic2
            // call. A type with neither flag changes nothing.
            if (this.audioDev == null)
            {
                return;
            }

            if (DeviceDetailType.HasFlag(MinozaDeviceDetailType.DrRecMic2))
            {
                this.audioDev.ChangeLedForRecMic2(condition);
            }
            else if (DeviceDetailType.HasFlag(MinozaDeviceDetailType.DrRecMic1))
            {
                this.audioDev.ChangeLedForDirectrecII(condition);
            }
        }

        /// <summary>
        /// ICレコーダの詳細種別を取得する
        /// </summary>
        private void CheckDeviceDetailType()
        {
            if (this.keepData == null)
            {
                return;
            }

            String modelName = this.keepData.modelName;
            // An empty cached name is filled from the SDK through GetModelName, unless a
            // disconnect is in progress.
            if(string.IsNullOrEmpty(modelName))
            {
                GetModelName(out modelName);
            }

            // Chooses detailType from the cached device type. DVR gives DvrDictationModel, General
            // gives DvrGeneral, Directrec splits on IsRecMic2, foot switches split on three
            // product IDs, and Media gives RemovableDrive. A foot switch with another product ID,
            // or any other device type, leaves detailType as it was.
            if (this.keepData.deviceType == DeviceTypeKind.MinozaDVR)
            {
                this.detailType = MinozaDeviceDetailType.DvrDictationModel;
            }
            else if (this.keepData.deviceType == DeviceTypeKind.MinozaGeneral)
            {
                this.detailType = MinozaDeviceDetailType.DvrGeneral;
            }
            else if (this.keepData.deviceType == DeviceTypeKind.MinozaDirectrec)
            {
                if (IsRecMic2(this.keepData.productID))
                {
                    this.detailType = MinozaDeviceDetailType.DrRecMic2;
                }
                else
                {
                    this.detailType = MinozaDeviceDetailType.DrRecMic1;
                }
            }
            else if (this.keepData.deviceType == DeviceTypeKind.MinozaFootSwitch)
            {
                if (this.keepData.productID == ProductIDFsThreePedal)
                {
                    this.detailType = MinozaDeviceDetailType.FsThreePedal;
                }
                else if (this.keepData.productID == ProductIDFsFourPedal)
                {
                    this.detailType = MinozaDeviceDetailType.FsFourPedal;
                }
                else if (this.keepData.productID == ProductIDHcThreeButtons)
                {
                    this.detailType = MinozaDeviceDetailType.HcThreeButtons;
                }
            }
            else if (this.keepData.deviceType == DeviceTypeKind.Media)
            {
                this.detailType = MinozaDeviceDetailType.RemovableDrive;
            }
        }

        /// <summary>
        /// レコーダー情報から変更可能なUSBモードを控える
        /// </summary>
        private void KeepMinozaDeviceData()
        {
            // Each link of the storage chain is checked, and any missing link or failed read keeps
            // the capability value from SetCoreKeepData.
            if (this.storageDev == null || this.storageDev.odiDev == null 
                || this.storageDev.odiDev.recorderInfo == null)
            {
                return;
            }

            RecorderCoreInfo dInfo = null;
           
            if (this.storageDev.odiDev.recorderInfo.GetRecorderCoreInfo(out dInfo) != ResultCode.Success)
            {
                return;
            }

            if (dInfo.supportUSB != 0)
            {
                this.keepData.supportChangeMode = dInfo.supportUSB;
            }
        }

        /// <summary>
        /// Storageクラスを作成する
        /// </summary>
        private void CreateStorageClass()
        {
            // Only DVR, general and Bs devices get a storage child, and other types leave
            // storageDevClass null. The child is built without lockStorageDevice and receives the
            // interface fields as CreateSdkInterface left them, null ones included.
            oaDeviceType dType = this.ioaDevice.DeviceType;

            if ((dType == oaDeviceType.oaDeviceTypeDvrDevice)
                || (dType == oaDeviceType.oaDeviceTypeGeneralDevice)
                || (dType == oaDeviceType.oaDeviceTypeBsDevice))
            {
                this.storageDevClass = new StorageDevice(this.ioaDevice, this.dvrCapabilities, this.dvrSettings, this.manufacturerDvr);
                this.storageDevClass.parentDevice = this;

                if ((dType == oaDeviceType.oaDeviceTypeDvrDevice) || (dType == oaDeviceType.oaDeviceTypeGeneralDevice))
                {
                    // Bs devices are left out of author-ID notification. The subscription goes
                    // through the storageDev accessor, so nothing is subscribed if a disconnect is
                    // already flagged.
                    this.storageDev.SubscribeAuthorIDChangeNotify(OnChangeAuthorID);
                }
            }
        }

        /// <summary>
        /// デバイスが保持するFIFOバッファやボイスレコーダに保存されているワークメモリの情報を識別メモリに書き込みます。
        /// </summary>
        public Boolean Flush()
        {
            //切断処理中かどうか等はStorageDevice側で確認するので、ここでは常にStorageDevの有無を見ればよいはず

            if (this.storageDev == null || this.storageDev.odiDev == null)
            {
                // Needs both the storage child and its odiDev. Otherwise it reports false and
                // changes nothing.
                return false;
            }


            // Raising an empty author ID clears the cached ID and notifies subscribers before
            // every active media of the storage child is marked as changed.
            AuthorIDChangeEventArgs e = new AuthorIDChangeEventArgs("");          
            OnChangeAuthorID(this,e);
            if (this.storageDev != null)
            {
                this.storageDev.AllSetChangeActiveMedia();
            }
            return true;
        }


        /// <summary>
        /// HIDDeviceクラスを作成する
        /// </summary>
        private void CreateHIDClass()
        {
            // Every device type gets a HID child, built under lockHidDevice with the RM
            // interfaces. Those interfaces are null for non-RM devices.
            lock (lockHidDevice)
            {
                this.hidDevClass = new HIDDevice(this.ioaDevice, this.rmCapabilities, this.rmSettings);
                this.hidDevClass.parentDevice = this;
            }

            if (this.hidDevClass != null)
            {
                this.hidDevClass.SubscribeAuthorIDChangeNotify(OnChangeAuthorID);
            }
            // Button events are subscribed through the hidDev accessor, so during a disconnect
            // only the author-ID subscription on the raw field is made.
            if (this.hidDev != null)
            {
                this.hidDev.SubscribeButtonEventNotify(OnButtonEventNotify);
            }
        }

        /// <summary>
        /// AudioDeviceクラスを作成する
        /// </summary>
        private void CreateAudioClass()
        {
            // DVR, general and RM devices get an audio child, with a feature mask that depends on
            // the sub-kind. A DrDirectrecII Directrec device gets default mic sense,
            // voice-recognition mic sense, LED control mode and Directrec LED status. A
            // DvrDictationModel recorder gets default mic sense, LED control mode and DVR LED
            // status. A DvrGeneral device gets no features.
            oaDeviceType dType = this.ioaDevice.DeviceType;

            if ((dType == oaDeviceType.oaDeviceTypeDvrDevice) 
                || (dType == oaDeviceType.oaDeviceTypeGeneralDevice) 
                || (dType == oaDeviceType.oaDeviceTypeRmDevice))
            {
                // If SetKeepData never created the cache, the method returns without building an
                // audio child.
                if (this.keepData == null)
                {
                    return ;
                }

                SupportAudioFunction supportAudioFunc = SupportAudioFunction.None;

                // マイク検知モードの情報を取得
                if (this.keepData.deviceType == DeviceTypeKind.MinozaDirectrec)
                {
                    supportAudioFunc |= SupportAudioFunction.MicSenseDefault;

                    if (this.detailType.HasFlag(MinozaDeviceDetailType.DrDirectrecII))
                    {
                        // 音声認識モードの情報を取得
                        supportAudioFunc |= SupportAudioFunction.MicSenseVoiceRecog;

                        // LED制御モードの情報を取得
                        supportAudioFunc |= SupportAudioFunction.LEDCtrlMode;

                        // ダイレクトレックのLED情報を取得
                        supportAudioFunc |= SupportAudioFunction.DrLedStatus;
                    }
                }
                else if (this.keepData.deviceType == DeviceTypeKind.MinozaDVR || this.keepData.deviceType == DeviceTypeKind.MinozaGeneral)
                {
                    if(this.detailType == MinozaDeviceDetailType.DvrDictationModel)
                    {
                        supportAudioFunc |= SupportAudioFunction.MicSenseDefault;
                        supportAudioFunc |= SupportAudioFunction.LEDCtrlMode;

                        // ダイレクトレックのLED情報は取得しない。DRON-904
                        supportAudioFunc |= SupportAudioFunction.DvrLedStatus;
                    }
                }

                lock (lockAudioDevice)
                {
                    this.audioDevClass = new AudioDevice(this.ioaDevice, this.keepData.deviceType, supportAudioFunc);
                }
            }
        }
        
        /// <summary>
        /// オーサリングIDの事前取得を実施する
        /// </summary>
        /// <returns>オーサリングID</returns>
        /// <remarks>デバイスの状態が切断状態ならば空文字を返す</remarks>
        private String GetAuthorID()
        {
            // Returns an empty string when a mode switch is flagged, a disconnect is in progress,
            // the device type has no author ID, or the child's read fails. Recorder types read
            // through the storage child and Directrec through the HID child's Directrec part. A
            // successful read has trailing whitespace trimmed.
            String authorID = "";
            string tmpStr = "";

            if (((UInt32)(keepData.deviceMode & DEVICEMODE_BIT_AUTHORID)) > 0 || disconnectProcess)
            {
                return authorID; // 切断処理中はデバイス情報を取得しても、破損した情報が帰ってくるため、アクセスしないようにする(DS5000で異なる内容の認証IDが帰ってくる事象の対策)
            }

            if (this.keepData.deviceType == DeviceTypeKind.MinozaDVR || this.keepData.deviceType == DeviceTypeKind.MinozaGeneral)
            {
                if (storageDev != null && storageDev.GetAuthorID(out tmpStr) == ResultCode.Success)
                {
                    authorID = tmpStr;
                }
            }
            else if (keepData.deviceType == DeviceTypeKind.MinozaDirectrec)
            {
                if (hidDev != null && hidDev.directrecDev != null && (hidDev.directrecDev.GetAuthorID(out tmpStr) == ResultCode.Success))
                {
                    authorID = tmpStr;
                }
            }

            if (authorID != "")
            {
                authorID = authorID.TrimEnd(null);
            }

            return authorID;
        }

        /// <summary>
        /// オーサリングIDをデバイスに設定する
        /// </summary>
        /// <returns>設定処理の成否</returns>
        /// <remarks>デバイスの状態が切断状態ならば切断状態で戻す</remarks>
        private ResultCode SetAuthorIDToDevice(String authorID)
        {
            // Validation runs before the busy checks, so an invalid ID gets InvalidArg even during
            // a mode switch. Types other than recorder and Directrec get UnSupportedDevice. A
            // recorder or Directrec device without the needed child keeps the initial OtherError.
            ResultCode ret = ResultCode.OtherError;

            if (CheckAuthorID(authorID) == false)
            {
                return ResultCode.InvalidArg;
            }

            if (((UInt32)(keepData.deviceMode & DEVICEMODE_BIT_AUTHORID)) > 0 || disconnectProcess)
            {
                return ResultCode.OtherError; // 切断処理中はデバイス情報を取得しても、破損した情報が帰ってくるため、アクセスしないようにする(DS5000で異なる内容の認証IDが帰ってくる事象の対策)
            }

            if (keepData.deviceType == DeviceTypeKind.MinozaDVR || this.keepData.deviceType == DeviceTypeKind.MinozaGeneral)
            {
                if (this.storageDev != null)
                {
                    ret = storageDev.SetAuthorID(authorID);
                }
            }
            else if (keepData.deviceType == DeviceTypeKind.MinozaDirectrec)
            {
                if ((hidDev != null) && (hidDev.directrecDev != null))
                {
                    ret = hidDev.directrecDev.SetAuthorID(authorID);
                }
            }
            else
            {
                ret = ResultCode.UnSupportedDevice;
            }

            return ret;
        }

        /// <summary>
        /// SDKで例外が発生した際に既知の捕捉名であることを判別して、
        /// 既知の場合は例外を送出せずに定義している値を返す
        /// </summary>
        internal static byte CatchAudioSdkReturnCode(Func<byte> function)
        {
            // Only COMExceptions with a well-known code become SdkUnsupportByte. Other COM errors
            // are rethrown by the bare throw with their stack intact, and non-COM exceptions are
            // not caught at all.
            byte result = 0;
            try
            {
                result = function();
            }
            catch (COMException ex)
            {
                if (Device.IsWellKnownErrorCode(((uint)ex.ErrorCode)))
                {
                    result = Device.SdkUnsupportByte;
                }
                else
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// SDKで例外が発生した際に既知の捕捉名であることを判別して、
        /// 既知の場合は例外を送出せずに定義している値を返す
        /// </summary>
        internal static UInt16 CatchAudioSdkReturnCode(Func<UInt16> function)
        {
            // Same as the byte overload, but with the 16-bit sentinel.
            UInt16 result = 0;
            try
            {
                result = function();
            }
            catch (COMException ex)
            {
                if (Device.IsWellKnownErrorCode(((uint)ex.ErrorCode)))
                {
                    result = Device.SdkUnsupportUshort;
                }
                else
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// SDKで例外が発生した際に既知の捕捉名であることを判別して、
        /// 既知の場合は例外を送出せずに定義している値を返す
        /// </summary>
        internal static byte CatchAudioSdkReturnCode(Func<bool> function)
        {
            // Turns a bool reading into a byte: true gives 1, false gives 0, and a well-known COM
            // error gives SdkUnsupportByte, so callers can tell three states apart.
            byte result = 0;
            try
            {
                if (function())
                {
                    result = 1;
                }
                else
                {
                    result = 0;
                }
            }
            catch (COMException ex)
            {
                if (Device.IsWellKnownErrorCode(((uint)ex.ErrorCode)))
                {
                    result = Device.SdkUnsupportByte;
                }
                else
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// SDKで例外が発生した際に既知の捕捉名であることを判別して、
        /// 既知の場合は例外を送出せずに定義している値を返す
        /// </summary>
        internal static UInt32 CatchAudioSdkReturnCode(Func<UInt32> function)
        {
            // No default parameter here. A well-known error returns SdkUnsupportUshort widened to
            // 32 bits.
            UInt32 result = 0;
            try
            {
                result = function();
            }
            catch (COMException ex)
            {
                if (Device.IsWellKnownErrorCode(((uint)ex.ErrorCode)))
                {
                    result = Device.SdkUnsupportUshort;
                }
                else
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// SDKで例外が発生した際に既知の捕捉名であることを判別して、
        /// 既知の場合は例外を送出せずに定義している値を返す
        /// </summary>
        internal static UInt32 CatchAudioSdkReturnCode(Func<UInt32> function, UInt32 defaultValue)
        {
            // Used by the identity getters, where the caller chooses the fallback value, usually
            // 0.
            UInt32 result = 0;
            try
            {
                result = function();
            }
            catch (COMException ex)
            {
                if (Device.IsWellKnownErrorCode(((uint)ex.ErrorCode)))
                {
                    result = defaultValue;
                }
                else
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// ストレージクラスで統一している文字列をプロパティから取得する際のエラー回避メソッド
        /// </summary>
        internal static string CatchAudioSdkReturnCode(Func<string> function, string defaultValue)
        {
            // String version with a caller-supplied fallback, used for the name and serial-number
            // reads.
            string result = string.Empty;
            try
            {
                result = function();
            }
            catch (COMException ex)
            {
                if (Device.IsWellKnownErrorCode(((uint)ex.ErrorCode)))
                {
                    result = defaultValue;
                }
                else
                {
                    throw;
                }
            }

            return result;
        }

        /// <summary>
        /// 各 IOA プロパティアクセス時の例外が通常に発生し得るものか判定する
        /// </summary>
        static private Boolean IsWellKnownErrorCode(uint code)
        {
            // AudioSDKの仕様として、以下のエラーコードをプロパティアクセス処理が変な COM Erorr が返されることがあるので、
            // それを確認したらデフォルト値が返すようにする。
            // CO_E_OBJNOTCONNECTED は FS でも ScanDeviceList 中に拾われることを確認。
            if (code == (uint)IOADeviceErrorCode.IOAERROR_E_PROPERTY || code == (uint)IOADeviceErrorCode.IOAERROR_REGDB_E_CLASSNOTREG ||
                code == (uint)IOADeviceErrorCode.IOAERROR_E_HANDLE || code == (uint)IOADeviceErrorCode.IOAERROR_400||
                code == (uint)IOADeviceErrorCode.IOAERROR_CO_E_OBJNOTCONNECTED || code == (uint)IOADeviceErrorCode.IOAERROR_400B)
            {
                // Six codes count as well known. Every CatchAudioSdkReturnCode overload uses this
                // list to choose between returning a fallback and rethrowing.
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 名指定での開放処理要求を切断処理八通す
        /// </summary>
        internal void NotifyDisconnectProcess()
        {
            // Only sets the flag. The child accessors start returning null at once, and Dispose
            // then skips the DirectrecII reset.
            this.disconnectProcess = true;
        }

        /// <summary>
        /// オーサリングIDチェック(FAT32のLFN仕様でチェックを行う)
        /// </summary>
        /// <returns>真偽</returns>
        internal static Boolean CheckAuthorID(String authorID, int maxLength)
        {
            // Length is counted in bytes of the system default code page, not in characters, and
            // an empty ID or one longer than maxLength fails. With maxLength 16, a 16-character
            // ASCII ID passes and a 17-character one fails. A null ID throws from GetBytes,
            // whereas the single-argument overload returns false.
            byte[] buf = Encoding.Default.GetBytes(authorID);
            if (buf.Length == 0 || buf.Length > maxLength)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// オーサリングIDチェック(FAT32のLFN仕様でチェックを行う)
        /// </summary>
        /// <returns>真偽</returns>
        internal static Boolean CheckAuthorID(String authorID)
        {
            // Same byte-length rule with the fixed limit AUTHORID_MAX_LEN of 16. In a code page
            // where each character takes two bytes, eight such characters (16 bytes) pass and nine
            // (18 bytes) fail.
            if (authorID == null)
            {
                return false;
            }

            byte[] buf = Encoding.Default.GetBytes(authorID);
            if (buf.Length == 0 || buf.Length > AUTHORID_MAX_LEN)
            {
                return false;
            }

            return true;
        }

        #region 取得処理

        /// <summary>
        /// 製品IDを取得する
        /// </summary>
        /// <returns>取得したプロダクトID</returns>
        public UInt32 GetProductID()
        {
            // Returns the value cached at setup without querying the device.
            return keepData.productID;
        }

        /// <summary>
        /// デバイスハンドルを取得する
        /// </summary>
        /// <returns>取得したハンドル値</returns>
        public UInt32 GetDeviceHandle()
        {
            // Returns the handle cached by SetCoreKeepData. GetDeviceInformation reads the live
            // handle instead.
            return keepData.deviceHandle;
        }

        /// <summary>
        /// ボタン通知有無を設定する
        /// </summary>
        /// <param name="sendEvent">ボタン通知有無</param>
        /// <param name="sendMode">通知するイベント</param>
        public void SetButtonEventControl(bool sendEvent, uint sendMode)
        {
            // sendEvent gates OnButtonEventNotify. sendMode is stored with DEVICEMODE_BIT_AUTHORID
            // stripped, so this call cannot enable that bit in buttonNotifyMode.
            this.keepData.buttonNotify = sendEvent;
            this.keepData.buttonNotifyMode = sendMode;
            if ((keepData.buttonNotifyMode & DEVICEMODE_BIT_AUTHORID) > 0) // DS-3300の設定変更ボタンを未サポートとしているため  
            {
                keepData.buttonNotifyMode &= ~(UInt32)DEVICEMODE_BIT_AUTHORID;
            }

        }

        /// <summary>
        /// 変更可能なモードを取得する
        /// </summary>
        /// <param name="supportSetMode">変更可能なデバイスモード</param>
        /// <returns>取得処理の成否</returns>
        public ResultCode GetSupportSetMode(out UInt32 supportSetMode)
        {
            // Returns the capability bits from SetCoreKeepData, possibly replaced by the
            // recorder's own value, and always reports Success.
            supportSetMode = keepData.supportChangeMode;
            return ResultCode.Success;
        }

        /// <summary>
        /// デバイスのモードを取得する
        /// </summary>
        /// <param name="deviceMode">デバイスのモード</param>
        /// <returns>取得処理の成否</returns>
        public ResultCode GetMode(out UInt32 deviceMode)
        {
            // Includes DEVICEMODE_BIT_AUTHORID while a mode switch is pending, so callers see that
            // bit as well.
            deviceMode = keepData.deviceMode;
            return ResultCode.Success;
        }

        /// <summary>
        /// デバイスモードを設定する
        /// </summary>
        /// <param name="deviceMode">設定するデバイスのモード</param>
        /// <returns>設定処理の成否</returns>
        public ResultCode SetMode(SetModeKind deviceMode)
        {
            // The checks run in a fixed order. A disconnect gives Busy, a non-DVR SDK type or
            // cached type gives UnSupportedDevice, and a pending switch gives Exclusion. Only then
            // is the requested mode validated.
            if (this.disconnectProcess) return ResultCode.Busy;

            // プリンシパルの判定
            if (this.ioaDevice.DeviceType != oaDeviceType.oaDeviceTypeDvrDevice)
            {
                return ResultCode.UnSupportedDevice;
            }

            // 安全対策
            if (keepData.deviceType != DeviceTypeKind.MinozaDVR)
            {
                return ResultCode.UnSupportedDevice;
            }

            if (((UInt32)(keepData.deviceMode & DEVICEMODE_BIT_AUTHORID)) > 0)
            {
                return ResultCode.Exclusion;
            }

            // A mode is rejected when the device does not support it or is already in it. With the
            // cached mode equal to DEVICEMODE_BIT_STORAGE, asking for Storage returns InvalidArg.
            // Asking for Composite succeeds only if supportChangeMode has
            // DEVICEMODE_BIT_COMPOSITE. SetModeKind.HID and UnSupport always return InvalidArg
            // here.
            if (deviceMode == SetModeKind.Storage)
            {
                if ((keepData.supportChangeMode & DEVICEMODE_BIT_STORAGE) == 0)
                {
                    return ResultCode.InvalidArg;
                }
                else if (keepData.deviceMode == DEVICEMODE_BIT_STORAGE)
                {
                    return ResultCode.InvalidArg;
                }
            }
            else if (deviceMode == SetModeKind.HIDAudio)
            {
                if ((keepData.supportChangeMode & DEVICEMODE_BIT_AUDIO) == 0)
                {
                    return ResultCode.InvalidArg;
                }
                else if (keepData.deviceMode == (DEVICEMODE_BIT_AUDIO + DEVICEMODE_BIT_HID))
                {
                    return ResultCode.InvalidArg;
                }
            }
            else if (deviceMode == SetModeKind.Composite)
            {
                if ((keepData.supportChangeMode & DEVICEMODE_BIT_COMPOSITE) == 0)
                {
                    return ResultCode.InvalidArg;
                }
                else if ((keepData.deviceMode & DEVICEMODE_BIT_COMPOSITE) != 0)
                {
                    return ResultCode.InvalidArg;
                }
            }
            else
            {
                return ResultCode.InvalidArg;
            }


            if (this.ioaDevice == null)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "this.ioaDevice == null");
                return ResultCode.API_SDK_ERROR; // Dispose()を2回以上使われた場合に、ここへ来ることになるため.
            }

            if (this.manufacturerDvr == null)
            {
                // DSシリーズ以外が此処へ到達するとは考え難いが、念のためロギング処理を実施しておく
                Logger.LogError(MethodBase.GetCurrentMethod(), "this.manufacturerDvr == null");
                return ResultCode.API_SDK_ERROR; // Dispose()を2回以上使われた場合に、ここへ来ることになるため.
            }

            // All three children are waited out and released before ChangeMode, and each clear
            // blocks until that child has no users left.
            this.ClearStorageDevice();

            System.Diagnostics.Trace.WriteLine("Dispose HID");

            this.ClearHidDevice();
            this.ClearAudioDevice();

            try
            {
                oaUSBModes setmodeusb = ToOaUSBModes(deviceMode);

                this.manufacturerDvr.ChangeMode(setmodeusb); // 内部Devクラスを全て解除していないと接続処理に失敗するため注意  
                keepData.deviceMode |= Device.DEVICEMODE_BIT_AUTHORID; // モード切替中に制御を停止することを意図しているため、USBModeHIDAudio時のレコーダー認証ビット欄を利用して、処理の排他を行っておく。
            }
            catch (COMException ex)
            {
                // A COM failure in ChangeMode is reported as UnSupportedDevice. The children stay
                // released and the pending-switch bit is not set.
                Logger.LogError(MethodBase.GetCurrentMethod(), "Fail to ChangeMode", ex);
                return ResultCode.UnSupportedDevice;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// RecMicのファウとウェア種類を取得する
        /// </summary>
        /// <returns></returns>
        public bool IsLinuxDevice()
        {
            // Uses an 'as' cast, so a device without IOAManufacturerDevice2 returns false. StateEx
            // must equal deviceStateExFlagIsLinuxDevice exactly, so a state combining other flags
            // returns false. Only COM errors are caught and other exceptions propagate.
            bool ret = false;
            try
            {
                IOAManufacturerDevice2 manuDevice = this.ioaDevice as IOAManufacturerDevice2;
                if(manuDevice != null)
                {
                    if (manuDevice.StateEx == deviceStateExFlag.deviceStateExFlagIsLinuxDevice)
                    {
                        ret = true;
                    }
                }
                else
                {
                    ret = false;
                }
            }
            catch (COMException ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "Fail to GetStateEx", ex);
                ret = false;
            }

            return ret;
        }

        /// <summary>
        /// デバイスモードをSDKのUSBモードに変換する
        /// </summary>
        internal static oaUSBModes ToOaUSBModes(SetModeKind value)
        {
            // Maps each of the four concrete modes one to one. UnSupport or any other value throws
            // a plain Exception, so callers validate first, as SetMode and Reconnect do.
            switch (value)
            {
                case SetModeKind.Storage:
                    return oaUSBModes.oaUSBModeStorageClass;

                case SetModeKind.Composite:
                    return oaUSBModes.oaUSBModeCompositeClass;

                case SetModeKind.HID:
                    return oaUSBModes.oaUSBModeHIDClass;

                case SetModeKind.HIDAudio:
                    return oaUSBModes.oaUSBModeHIDClass_AudioClass;

                default:
                    throw new Exception(String.Format("Invalid value=[{0}]", value.ToString()));
            }
        }

        /// <summary>
        /// SDKのUSBモードをデバイスモードに変換する
        /// </summary>
        internal static SetModeKind ToSetModeKind(uint value)
        {
            // Tests the flags in a fixed order and returns the first whose bits are all present:
            // Storage, then HIDAudio, then HID, then Composite. A value carrying several mode
            // flags maps to the earliest match, and a value matching none gives UnSupport.
            if ((value & (uint)oaUSBModes.oaUSBModeStorageClass) == (uint)oaUSBModes.oaUSBModeStorageClass)
            {
                return SetModeKind.Storage;
            }
            else if ((value & (uint)oaUSBModes.oaUSBModeHIDClass_AudioClass) == (uint)oaUSBModes.oaUSBModeHIDClass_AudioClass)
            {
                return SetModeKind.HIDAudio;
            }
            else if ((value & (uint)oaUSBModes.oaUSBModeHIDClass) == (uint)oaUSBModes.oaUSBModeHIDClass)
            {
                return SetModeKind.HID;
            }
            else if ((value & (uint)oaUSBModes.oaUSBModeCompositeClass) == (uint)oaUSBModes.oaUSBModeCompositeClass)
            {
                return SetModeKind.Composite;
            }

            return SetModeKind.UnSupport;
        }

        /// <summary>
        /// SDKのサポートUSBモードを変更可能なデバイスモードに変換する
        /// </summary>
        internal static UInt32 ToSupportSetModeKind(oaUSBModes value)
        {
            // Unlike ToSetModeKind, this collects every supported mode rather than the first. Each
            // SDK flag found adds its own mode bit, so a value with both the storage and composite
            // flags gives DEVICEMODE_BIT_STORAGE | DEVICEMODE_BIT_COMPOSITE.
            UInt32 ret = 0;
            if (((int)value & (int)oaUSBModes.oaUSBModeStorageClass) == (int)oaUSBModes.oaUSBModeStorageClass)
            {
                ret |= Device.DEVICEMODE_BIT_STORAGE;
            }
            if (((int)value & (int)oaUSBModes.oaUSBModeHIDClass_AudioClass) == (int)oaUSBModes.oaUSBModeHIDClass_AudioClass)
            {
                ret |= Device.DEVICEMODE_BIT_AUDIO;
            }
            if (((int)value & (int)oaUSBModes.oaUSBModeHIDClass) == (int)oaUSBModes.oaUSBModeHIDClass)
            {
                ret |= Device.DEVICEMODE_BIT_HID;
            }
            if (((int)value & (int)oaUSBModes.oaUSBModeCompositeClass) == (int)oaUSBModes.oaUSBModeCompositeClass)
            {
                ret |= Device.DEVICEMODE_BIT_COMPOSITE;
            }
            return ret;
        }

        /// <summary>
        /// 再接続処理を実施
        /// </summary>
        /// <param name="deviceMode">デバイスのモード</param>
        /// <returns>設定処理の成否</returns>
        public ResultCode Reconnect(SetModeKind deviceMode)
        {
            // Same guards as SetMode, but only Storage and Composite are accepted and the current
            // mode is not compared, so a reconnect into the mode already in use is allowed.
            if (this.disconnectProcess) return ResultCode.Busy;

            // プリンシパルの判定
            if (this.ioaDevice.DeviceType != oaDeviceType.oaDeviceTypeDvrDevice)
            {
                return ResultCode.UnSupportedDevice;
            }

            // 安全対策
            if (keepData.deviceType != DeviceTypeKind.MinozaDVR)
            {
                return ResultCode.UnSupportedDevice;
            }

            if (((UInt32)(keepData.deviceMode & DEVICEMODE_BIT_AUTHORID)) > 0)
            {
                return ResultCode.Exclusion;
            }

            if (deviceMode == SetModeKind.Storage)
            {
                if ((keepData.supportChangeMode & DEVICEMODE_BIT_STORAGE) == 0)
                {
                    return ResultCode.InvalidArg;
                }
            }
            else if (deviceMode == SetModeKind.Composite)
            {
                if ((keepData.supportChangeMode & DEVICEMODE_BIT_COMPOSITE) == 0)
                {
                    return ResultCode.InvalidArg;
                }
            }
            else
            {
                return ResultCode.InvalidArg;
            }


            if (this.ioaDevice == null)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "this.ioaDevice == null");
                return ResultCode.API_SDK_ERROR; // Dispose()を2回以上使われた場合に、ここへ来ることになるため.
            }

            if (this.manufacturerDvr == null)
            {
                // DSシリーズ以外が此処へ到達するとは考え難いが、念のためロギング処理を実施しておく
                Logger.LogError(MethodBase.GetCurrentMethod(), "this.manufacturerDvr == null");
                return ResultCode.API_SDK_ERROR; // Dispose()を2回以上使われた場合に、ここへ来ることになるため.
            }

            this.ClearStorageDevice();

            System.Diagnostics.Trace.WriteLine("Dispose HID");

            this.ClearHidDevice();
            this.ClearAudioDevice();

            {
                // There is no try block here, so a COM failure from ChangeMode reaches the caller
                // after the children have already been released.
                oaUSBModes setmodeusb = ToOaUSBModes(deviceMode);

                this.manufacturerDvr.ChangeMode(setmodeusb); // 内部Devクラスを全て解除していないと接続処理に失敗するため注意
                keepData.deviceMode |= Device.DEVICEMODE_BIT_AUTHORID; // モード切替中に制御を停止することを意図しているため、USBModeHIDAudio時のレコーダー認証ビット欄を利用して、処理の排他を行っておく。
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// デバイスの製品名を取得します。
        /// </summary>
        /// <param name="name">デバイスの製品名</param>
        /// <returns> 取得処理の成否</returns>
        public ResultCode GetModelName(out string name)
        {
            // Returns the cached name and refreshes it from the SDK only when it is empty and no
            // disconnect is flagged. It reports Success even if the name stays empty.
            name = keepData.modelName;
            if (String.IsNullOrEmpty(name))
            {
                if (!this.disconnectProcess)
                {
                    keepData.modelName = GetDeviceName(ioaDevice);
                    name = keepData.modelName;
                }
                else
                {
                    Logger.LogWarn(MethodBase.GetCurrentMethod(), "this.disconnectProcess is true.");
                }
            }

            return ResultCode.Success;
        }



        /// <summary>
        /// マイク名を取得する(固定条件が取れないならば一致するマイク名称を返す)
        /// </summary>
        /// <param name="micName">マイク名</param>
        /// <returns>取得処理の成否</returns>
        public ResultCode GetMicrophone(out string micName)
        {
            micName = "";

            if (this.disconnectProcess) return ResultCode.Busy;

            // GetFixMicrophone runs before the pending-switch check, but during a switch Exclusion
            // still takes precedence. Disabled, OutOfCondition and Success are returned as they
            // are. Only Unavailable, meaning no stored name, falls through to the controller's
            // lists of unmatched devices.
            ResultCode ret = GetFixMicrophone(out micName);

            if (((UInt32)(keepData.deviceMode & DEVICEMODE_BIT_AUTHORID)) > 0)
            {
                return ResultCode.Exclusion;
            }

            if (ret != ResultCode.Unavailable)
            {
                return ret;
            }

            DeviceController caller = DeviceController.GetInstance();

            if (caller != null)
            {
                String[] olyusbName = null;
                String[] ds5000Name = null;
                string[] gpMicName = null;
                String[] ccName = null;

                // Takes the first entry of the list that matches the sub-kind, falling back to the
                // first ccName entry: RecMic1 uses olyusbName, RecMic2 uses ds5000Name, and
                // recorders use gpMicName. Other device kinds get no name and end with
                // Unavailable.
                caller.GetNoMatchMinozaMic(out olyusbName, out ds5000Name, out gpMicName, out ccName);
                if (DeviceDetailType == MinozaDeviceDetailType.DrRecMic1)
                {
                    if (olyusbName.Length != 0)
                    {
                        micName = olyusbName[0];
                    }
                    else if (ccName.Length != 0)
                    {
                        micName = ccName[0];
                    }
                }
                else if (DeviceDetailType == MinozaDeviceDetailType.DrRecMic2)
                {
                    if (ds5000Name.Length != 0)
                    {
                        micName = ds5000Name[0];
                    }
                    else if (ccName.Length != 0)
                    {
                        micName = ccName[0];
                    }
                }
                else if (keepData.deviceType == DeviceTypeKind.MinozaDVR || keepData.deviceType == DeviceTypeKind.MinozaGeneral)
                {
                    if (gpMicName.Length != 0)
                    {
                        micName = gpMicName[0];
                    }
                    else if (ccName.Length != 0)
                    {
                        micName = ccName[0];
                    }
                }

                if (!String.IsNullOrEmpty(micName))
                { // マイク名が取れたなら処理成功で戻る。
                    return ResultCode.Success;
                }
            }

            return ResultCode.Unavailable;
        }

        /// <summary>
        /// 特に条件を付けずにマイク名を取得する
        /// </summary>
        /// <param name="micName">マイク名</param>
        /// <returns>取得処理の成否</returns>
        public ResultCode GetFixMicrophone(out string micName)
        {
            // Three outcomes come before a name is returned. No audio bit gives Disabled, a
            // cleared match flag gives OutOfCondition, and an empty stored name gives Unavailable.
            micName = "";

            if ((keepData.deviceMode & DEVICEMODE_BIT_AUDIO) == 0)
            {
                return ResultCode.Disabled;
            }

            if (!this.keepData.micMatchCondition)
            {
                return ResultCode.OutOfCondition;
            }

            micName = keepData.microphoneName;
            if (micName == "")
            {
                return ResultCode.Unavailable;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// マイク更新情報を設定する
        /// </summary>
        /// <param name="micName">マイク名</param>
        /// <returns>設定処理の成否</returns>
        /// <remarks>完全一致するものが見つからないか、取得結果が古い可能性あります</remarks>
        public ResultCode SetMicrophone(String micName)
        {
            // Stores the name and turns matching back on, so GetFixMicrophone returns this name
            // from now on.
            if (this.disconnectProcess) return ResultCode.Busy;

            if ((keepData.deviceMode & DEVICEMODE_BIT_AUDIO) == 0)
            {
                return ResultCode.Disabled;
            }

            keepData.microphoneName = micName;
            keepData.micMatchCondition = true;
            return ResultCode.Success;
        }

        /// <summary>
        /// スピーカー名を取得する(固定条件が取れないならば一致するスピーカー名称を返す)
        /// </summary>
        /// <param name="speakerName">スピーカー名</param>
        /// <returns>取得処理の成否</returns>
        public ResultCode GetSpeaker(out String speakerName)
        {
            speakerName = "";

            if (this.disconnectProcess) return ResultCode.Busy;

            // Mirrors GetMicrophone, using the speaker cache and the controller's speaker lists.
            ResultCode ret = GetFixSpeaker(out speakerName);

            if (((UInt32)(keepData.deviceMode & DEVICEMODE_BIT_AUTHORID)) > 0)
            {
                return ResultCode.Exclusion;
            }

            if (ret != ResultCode.Unavailable)
            {
                return ret;
            }

            DeviceController caller = DeviceController.GetInstance();

            if (caller != null)
            {
                String[] olyusbName = null;
                String[] ds5000Name = null;
                String[] gpName = null;
                String[] ccName = null;

                // Same first-entry selection as for microphones, with gpName for recorders and
                // ccName as the fallback.
                caller.GetNoMatchMinozaSpeaker(out olyusbName, out ds5000Name, out gpName, out ccName);
                if (DeviceDetailType == MinozaDeviceDetailType.DrRecMic1)
                {
                    if (olyusbName.Length != 0)
                    {
                        speakerName = olyusbName[0];
                    }
                    else if (ccName.Length != 0)
                    {
                        speakerName = ccName[0];
                    }
                }
                else if (DeviceDetailType == MinozaDeviceDetailType.DrRecMic2)
                {
                    if (ds5000Name.Length != 0)
                    {
                        speakerName = ds5000Name[0];
                    }
                    else if (ccName.Length != 0)
                    {
                        speakerName = ccName[0];
                    }
                }
                else if (keepData.deviceType == DeviceTypeKind.MinozaDVR || keepData.deviceType == DeviceTypeKind.MinozaGeneral)
                {
                    if (gpName.Length != 0)
                    {
                        speakerName = gpName[0];
                    }
                    else if (ccName.Length != 0)
                    {
                        speakerName = ccName[0];
                    }
                }

                if (!String.IsNullOrEmpty(speakerName))
                { // スピーカー名が取れたなら処理成功で戻る。
                    return ResultCode.Success;
                }
            }

            return ResultCode.Unavailable;
        }

        /// <summary>
        /// 特に条件を付けずにスピーカー名を取得する
        /// </summary>
        /// <param name="speakerName">スピーカー名</param>
        /// <returns>取得処理の成否</returns>
        public ResultCode GetFixSpeaker(out String speakerName)
        {
            // Runs the same three checks as GetFixMicrophone against the speaker fields.
            speakerName = "";

            if ((keepData.deviceMode & DEVICEMODE_BIT_AUDIO) == 0)
            {
                return ResultCode.Disabled;
            }

            if (!this.keepData.speakerMatchCondition)
            {
                return ResultCode.OutOfCondition;
            }

            speakerName = keepData.speakerName;
            if (speakerName == "")
            {
                return ResultCode.Unavailable;
            }

            return ResultCode.Success;
        }


        /// <summary>
        /// スピーカ更新情報を設定する
        /// </summary>
        /// <param name="speakerName">スピーカー名</param>
        /// <returns>設定処理の成否</returns>
        /// <remarks>完全一致するものが見つからないか、取得結果が古い可能性あります</remarks>
        public ResultCode SetSpeaker(String speakerName)
        {
            // Mirrors SetMicrophone for the speaker name and its match flag.
            if (this.disconnectProcess) return ResultCode.Busy;

            if ((keepData.deviceMode & DEVICEMODE_BIT_AUDIO) == 0)
            {
                return ResultCode.Disabled;
            }

            keepData.speakerName = speakerName;
            keepData.speakerMatchCondition = true;
            return ResultCode.Success;
        }

        /// <summary>
        /// オーサリングIDを取得する
        /// </summary>
        /// <param name="authorIDString">オーサリングID</param>
        /// <returns>取得処理の成否</returns>
        public ResultCode GetAuthorID(out String authorIDString)
        {
            String authorID = "";

            // During a disconnect the device is not read at all. A fresh non-empty ID replaces the
            // cache, but an empty one does not, so the last known ID is returned and may be empty.
            // The result is always Success.
            if (this.disconnectProcess == false)
            {
                authorID = this.GetAuthorID();
            }

            if ((authorID != keepData.authorID) && (authorID != ""))
            {
                keepData.authorID = authorID;
            }

            authorIDString = keepData.authorID;
            return ResultCode.Success;
        }

        /// <summary>
        /// オーサリングIDを設定する
        /// </summary>
        /// <param name="authorIDString">オーサリングID</param>
        /// <returns>設定処理の成否</returns>
        /// <remarks>設定に成功したならば、レコーダー状態も最新の状態となっている</remarks>
        public ResultCode SetAuthorID(String authorIDString)
        {
            if (this.disconnectProcess) return ResultCode.Busy;

            // The cache is updated only after the device accepts the ID, so a failed write keeps
            // the previous value.
            if ((keepData.deviceMode & DEVICEMODE_BIT_AUTHORID) > 0)
            {
                return ResultCode.Exclusion;
            }

            ResultCode ret = SetAuthorIDToDevice(authorIDString);
            if (ret == ResultCode.Success)
            {
                keepData.authorID = authorIDString;
            }

            return ret;
        }
        /// <summary>
        /// Adds the busy checks around the private lookup and turns an UnKnown result into
        /// OtherError.
        /// </summary>
        public ResultCode GetButtonType(out ButtonType type)
        {
            type = ButtonType.UnKnown;

            if (this.disconnectProcess) return ResultCode.Busy;
            if (((UInt32)(keepData.deviceMode & DEVICEMODE_BIT_AUTHORID)) > 0)
            {
                return ResultCode.Exclusion;
            }
            type = this.GetButtonType();
            if (type == ButtonType.UnKnown)
            {
                return ResultCode.OtherError;
            }
            return ResultCode.Success;
        }

        /// <summary>
        /// Asks the HID operation info first. Only when that gives UnKnown does a DVR fall back to
        /// the recorder core info read through the storage child.
        /// </summary>
        private ButtonType GetButtonType()
        {
            ButtonType buttonType = ButtonType.UnKnown;
            if (this.disconnectProcess)
            {
                return buttonType;
            }

            if (this.hidDev != null)
            {
                HIDOperation hidInfo = null;
                if (hidDev.GetHIDOperation(out hidInfo) == ResultCode.Success)
                {
                    buttonType = hidInfo.buttonType;
                }
            }

            if (buttonType == ButtonType.UnKnown)
            {
                if (keepData.deviceType == DeviceTypeKind.MinozaDVR && this.storageDev != null && storageDev.odiDev != null)
                {
                    RecorderCoreInfo dInfo = null;
                    if (storageDev.odiDev.recorderInfo.GetRecorderCoreInfo(out dInfo) == ResultCode.Success)
                    {
                        buttonType = dInfo.buttonType;
                    }
                }
            }

            return buttonType;
        }


        /// <summary>
        /// デバイスの種別を取得する
        /// </summary>
        /// <param name="type">デバイスの種別</param>
        /// <returns>取得処理の成否</returns>
        public ResultCode GetType(out DeviceTypeKind type)
        {
            // Cached type from setup. IsCommunicationEnable, IsProDvrDevice and IsDvrDevice all go
            // through this method.
            type = keepData.deviceType;
            return ResultCode.Success;
        }

        /// <summary>
        /// デバイスの情報を取得する
        /// </summary>
        /// <param name="devInfo">デバイスの情報</param>
        /// <returns>取得処理の成否</returns>
        public ResultCode GetDeviceInformation(out DeviceInfo devInfo)
        {
            MethodBase mbase = MethodBase.GetCurrentMethod();
            devInfo = null;

            if (this.disconnectProcess)
            {
                Logger.LogError(mbase, "切断処理中");
                return ResultCode.Busy;
            }
            if (((UInt32)(keepData.deviceMode & DEVICEMODE_BIT_AUTHORID)) > 0)
            {
                Logger.LogError(mbase, "モード切替中");
                return ResultCode.Exclusion;
            }
            if (this.ioaDevice == null)
            {
                Logger.LogError(mbase, "this.ioaDevice == null");
                return ResultCode.API_SDK_ERROR; // Dispose()を2回以上使われた場合に、ここへ来ることになるため.
            }

            // Apart from the model name, these fields are read live from the SDK, so an unknown
            // COM error from any of these reads reaches the caller.
            devInfo = new DeviceInfo();
            devInfo.product = keepData.modelName;
            devInfo.venderID = GetVendorID(this.ioaDevice);
            devInfo.productID = GetProductID(this.ioaDevice);
            devInfo.serialNumber = GetSerialNumber(this.ioaDevice);
            devInfo.version = GetMainVersion(this.ioaDevice);
            devInfo.deviceHandle = this.ioaDevice.Handle;

            return ResultCode.Success;
        }


        /// <summary>
        /// RM設定書き変え機能
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public ResultCode GetDeviceSetting(out IOARmSettings2 setting)
        {
            // Runs a fresh probe on every call and reports Success even when the result is null.
            // The cast throws InvalidCastException when the device is not an RM device.
            setting = GetIOARmSettings((IOARmDevice2)this.ioaDevice);
            return ResultCode.Success;
        }


        /// <summary>
        /// DVRの設定情報取得
        /// DR-2100取得の為に追加
        /// </summary>
        /// <param name="setting"></param>
        /// <returns></returns>
        public ResultCode GetDvrDeviceSetting(out IOADvrSettings3 setting)
        {
            // Runs a fresh DVR settings probe on every call, reporting Success even for a null
            // result. The cast throws for non-DVR devices.
            setting = GetIOADvrSettings((IOADvrDevice)this.ioaDevice);
            return ResultCode.Success;
        }

        /// <summary>
        /// DVRの機能情報取得
        /// </summary>
        /// <param name="cpabilities"></param>
        /// <returns></returns>
        public ResultCode GetDvrCapabilities(out IOADvrCapabilities2 cpabilities)
        {
            // Runs a fresh DVR capabilities probe on every call, with the same
            // Success-even-on-null behaviour.
            cpabilities = GetIOADvrCapabilities2((IOADvrDevice)this.ioaDevice);
            return ResultCode.Success;
        }

        /// <summary>
        /// ファームウェアシリアル番号を取得する
        /// </summary>
        /// <param name="serialNum">バージョン番号</param>
        /// <returns>取得処理の成否</returns>
        public ResultCode GetSerialNumber(out String serialNum)
        {
            // Returns the cached serial, which is empty if the read at setup failed.
            serialNum = "";

            if (keepData == null)
            {
                return ResultCode.OtherError;
            }

            serialNum = keepData.serialNumber;

            return ResultCode.Success;
        }

        /// <summary>
        /// ファームウェアバージョンを取得する
        /// </summary>
        /// <param name="mainVersion">メインバージョン番号</param>
        /// <param name="subVersion">サブバージョン番号</param>
        /// <returns>取得処理の成否</returns>
        public ResultCode GetVersion(out String mainVersion, out String subVersion)
        {

            mainVersion = "";
            subVersion = "";

            if (keepData == null)
            {
                return ResultCode.OtherError;
            }

            UInt32 integer = 0;
            UInt32 decimalPlaces = 0;
            UInt32 decimalPlaces2 = 0;
            // The decimal separator comes from the current culture, which is also the culture
            // double.Parse uses by default, so the built string parses correctly.
            String dilimiter = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;


            // 変換時間短縮のために計算で行う
            {

                // メイン(3-01)
                integer = ((keepData.mailVersion & 0xffff0000) >> 16);
                // The high 16 bits give the integer part, and the low 16 bits are split into tens
                // and units. For 0x00030001: integer 3, then 1 / 10 = 0 and 1 % 10 = 1, giving
                // "3.01". A low word of 25 gives "3.25".
                UInt32 work = (keepData.mailVersion & (0x0000ffff));
                decimalPlaces = (work / 10);
                decimalPlaces2 = (work % 10);

                // A low word of 100 or more produces three fractional digits before rounding. For
                // example, 123 builds "3.123", which is formatted as "3.12".
                mainVersion = (double.Parse(String.Format("{0}{1}{2}{3}", integer, dilimiter, decimalPlaces, decimalPlaces2))).ToString("#0.00");

                // サブ(0-01)
                if (keepData.subVersion != 0)
                {
                    // Reached only for a non-zero sub version. A zero sub version leaves
                    // subVersion as the empty string rather than "0.00".
                    integer = ((keepData.subVersion & 0xffff0000) >> 16);
                    UInt32 work2 = (keepData.subVersion & (0x0000ffff));
                    decimalPlaces = (work2 / 10);
                    decimalPlaces2 = (work2 % 10);

                    subVersion = (double.Parse(String.Format("{0}{1}{2}{3}", integer, dilimiter, decimalPlaces, decimalPlaces2))).ToString("#0.00");
                }
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// デバイスに対して通信が行える状態ならば真(実体があるのか？不通状態になっていないか？)
        /// </summary>
        /// <returns>真偽</returns>
        /// <remarks>切断でなくても用途に合わないデバイスが対象ならば失敗するので注意</remarks>
        public Boolean IsCommunicationEnable()
        {
            DeviceTypeKind devType;

            this.GetType(out devType);

            // Non-recorder types are reported as usable without any check.
            if (devType != DeviceTypeKind.MinozaDVR
                && devType != DeviceTypeKind.MinozaGeneral
                && devType != DeviceTypeKind.MinozaDirectrec)
            {
                // ICレコーダー以外は、ここまで到達しているならば常時OKとステータスである。
                return true;
            }

            // Devices with the deviceStateExFlagIsLinuxDevice state and removable drives also skip
            // the serial-number probe.
            if(this.IsLinuxDevice() == true)
            {
                return true;
            }
            if(keepData.modelName.CompareTo(Device.ModelNameRemovableDrive)  == 0 )
            {
                return true;
            }

            if ((((UInt32)(keepData.deviceMode & DEVICEMODE_BIT_AUTHORID)) > 0) || this.disconnectProcess)
            {
                return true; // モード切替を行っているならば、常時Busy状態を返す
            }

            // A recorder in HID or audio mode counts as reachable without probing.
            if (devType == DeviceTypeKind.MinozaDVR || devType == DeviceTypeKind.MinozaGeneral)
            {
                if (((UInt32)(keepData.deviceMode & (DEVICEMODE_BIT_AUDIO | DEVICEMODE_BIT_HID))) > 0)
                {
                    return true;  // HID・Audioモードならば通信可能とする
                }
            }

            if (this.ioaDevice == null)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "this.ioaDevice == null");
                return false; // Dispose()が実施済みのため、外部インターフェースが切断状態となっている
            }


            // エラー応答があるならば、切断扱い
            string tmpStr = "";
            // The final test reads the serial number live. An exception or an empty result means
            // the device is treated as gone.
            try
            {
                tmpStr = GetSerialNumber(this.ioaDevice);
            }
            catch (Exception e)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), e);
                return false; // Dispose()が実施済みのため、外部インターフェースが切断状態となっている(デバイスIDでの転送停止は無視するよう委ねる)
            }
            if (string.IsNullOrEmpty(tmpStr))
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "serialNumber IsNullOrEmpty");
                return false;
            }

            // それ以外は、モード切替中ではないので使用可能である(他の操作でここへ遷移する場合は、設計ミス)
            return true;
        }


        /// <summary>
        /// デバイス種別情報を数値に変換する
        /// </summary>
        /// <returns>変換した情報</returns>
        public UInt32 GetEventDeviceType()
        {
            // Storage adds 1 and HID adds 2, while the audio and composite bits are ignored. A
            // Composite device gives 3, HIDAudio gives 2, storage only gives 1, and no mode gives
            // 0.
            UInt32 ret = 0;

            if (((UInt32)(keepData.deviceMode & DEVICEMODE_BIT_STORAGE)) > 0)
            {
                ret++;
            }
            if (((UInt32)(keepData.deviceMode & DEVICEMODE_BIT_HID)) > 0)
            {
                ret += 2;
            }

            return ret;
        }

        /// <summary>
        /// 読み取り専用モードが有効になっているかを確認する
        /// </summary>
        /// <returns>真偽</returns>
        public bool EnablesReadOnlyMode()
        {
            // Holds an AutoCriticalSection for the storage kind for the whole check. A missing
            // link in the storage chain, a failed read, or a setting other than On gives false.
            using (AutoCriticalSection lckobj = new AutoCriticalSection(this, DeviceObjectKind.Storage))
            {
                if (this.storageDev == null || this.storageDev.odiDev == null
                    || this.storageDev.odiDev.systemInfo == null || this.storageDev.odiDev.systemInfo.system3Info == null)
                {
                    return false;
                }

                SecuritySetting dInfo = null;
                ResultCode code = this.storageDev.odiDev.systemInfo.system3Info.GetSecuritySetting(out dInfo);
                if (code == ResultCode.Success && dInfo != null && dInfo.enableReadOnlyMode == OnOffSetting.On)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 読み取り専用属性の状態取得(IOAManufacturerDevice3.ReadOnlyAttribute)
        /// </summary>
        /// <returns>デバイスの現在のメディアの ReadOnly-Attribute</returns>
        public bool GetReadOnlyAttribute()
        {
            // Always reads the internal-memory entry. Exceptions, including the one from a null
            // _manufacturerDvr3, reach the caller; GetReadOnlyAttrAccess turns them into false.
            return this._manufacturerDvr3.ReadOnlyAttribute[oaMediaType.oaMediaTypeInternalMemory];
        }

        /// <summary>
        /// 読み取り専用属性の設定(IOAManufacturerDevice3.ReadOnlyAttribute)
        /// </summary>
        /// <param name="readOnly">デバイスの現在のメディアの ReadOnly-Attribute</param>
        public void SetReadOnlyAttribute(bool readOnly)
        {
            // Failures are only logged, and the caller gets no indication of them.
            try
            {
                // 読み取り専用属性は内蔵メモリ固定で設定する
                this._manufacturerDvr3.ReadOnlyAttribute[oaMediaType.oaMediaTypeInternalMemory] = readOnly;
            }
            catch (Exception e)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), e);
            }
        }

        /// <summary>
        /// Devの読み取り専用属性のアクセス有無
        /// </summary>
        /// <param name="readOnlyAttr">Devの読み取り専用属性</param>
        /// <returns>読み取り専用属性のアクセス有無の結果<br/>
        /// True:読み取り専用属性へのアクセス成功；
        /// False:読み取り専用属性へのアクセス失敗</returns>
        public bool GetReadOnlyAttrAccess(out bool readOnlyAttr)
        {
            MethodBase mBase = MethodBase.GetCurrentMethod();

            // The return value says whether the read worked. readOnlyAttr carries the attribute
            // itself and stays false on failure.
            bool readOnlyAttrAccess = true;
            readOnlyAttr = false;

            try
            {
                readOnlyAttr = this.GetReadOnlyAttribute();
            }
            catch (Exception)
            {
                // 接続直後などで読み取り専用属性の参照に失敗した場合は、アクセス失敗として返す
                readOnlyAttrAccess = false;
                Logger.LogWarn(mBase, "AudioSDK ReadOnlyAttribute access exception is occuerd.");
            }
            Logger.LogInfo(mBase, "Device ReadOnlyAttribute = {0}", readOnlyAttr);
            return readOnlyAttrAccess;
        }

        /// <summary>
        /// 種別が ProDvr かどうかを検知する
        /// </summary>
        /// <returns>ProDvr型番>
        /// True:ProDvr型番
        /// False:ProDvr型番以外</returns>
        public bool IsProDvrDevice()
        {

            // True only for MinozaDVR. MinozaGeneral counts in IsDvrDevice but not here.
            DeviceTypeKind type;
            GetType(out type);

            if (type == DeviceTypeKind.MinozaDVR)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 種別が DVR かどうかを検知する
        /// </summary>
        /// <returns>DVR型番>
        /// True:DVR型番
        /// False:DVR型番以外</returns>
        public bool IsDvrDevice()
        {

            DeviceTypeKind type;
            GetType(out type);

            if (type == DeviceTypeKind.MinozaDVR || type == DeviceTypeKind.MinozaGeneral)
            {
                return true;
            }
            return false;
        }

        #endregion

        #region 設定変更通知処理

        /// <summary>
        /// デバイス設定変更通知を行うイベント
        /// </summary>
        public event DelegateChangeDeviceSetting ChangeDeviceSetting;

        /// <summary>
        /// Without an invokeControl the notification is dropped. Otherwise it is queued on the
        /// control's thread, and the caller waits up to 1000 ms without checking whether it
        /// finished. Exceptions from the handler or from BeginInvoke are logged.
        /// </summary>
        private void device_OnDeviceSettingsChangeNotify(oaChangedSetting changedSetting, uint param)
        {
            if(this.invokeControl != null)
            {
                try
                {
                    // メッセージポンプの干渉を受けてしまうので、こちらで処理を分担させることでデッドロックを回避する
                    this.invokeControl.BeginInvoke(new MethodInvoker(
                                         delegate
                                         {

                                             try
                                             {
                                                 this.OnDeviceSettingsChangeNotify(changedSetting, param);
                                             }
                                             catch (Exception ex)
                                             {
                                                 Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                                             }
                                         })).AsyncWaitHandle.WaitOne(1000, false);
                }
                catch(Exception ex)
                {
                    Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                }
            }
        }

        internal void OnDeviceSettingsChangeNotify(oaChangedSetting changedSetting, uint param)
        {

            MethodBase mbase = MethodBase.GetCurrentMethod();

            // モード関連の変更通知の場合はオーサリングIDを再取得する
            if (((changedSetting & oaChangedSetting.oaChangedSettingUSBMode) != 0)
            || ((changedSetting & oaChangedSetting.oaChangedSettingOMDSMode) != 0)
            || ((changedSetting & oaChangedSetting.oaChangedSettingWSMode) != 0))
            {
                // This assignment also stores an empty ID, for example while the mode-switch bit
                // is set. The other author-ID refreshes in this class keep the old value in that
                // case.
                keepData.authorID = this.GetAuthorID();
            }

            // A change to HID button customisation is forwarded to the Directrec part through
            // NotifyButtonCustomChanged when that part exists.
            if(((changedSetting & oaChangedSetting.oaChangedSettingHIDButton) != 0) 
                 && (this.hidDev != null) && (this.hidDev.directrecDev!=null))
            {
                this.hidDev.directrecDev.NotifyButtonCustomChanged();
            }

            // 切断遷移→イベント通知→コンストラクタでのイベント解除を行っている可能性があるので、確認して通知を行う
            if ((ChangeDeviceSetting != null) && (DeviceController.GetNowInstance() != null) && (DeviceController.GetNowInstance().endProcess == false))
            {
                // The SDK flags are cast directly to ChangedSetting, so the two enums share bit
                // values. param is passed through unchanged.
                ChangedSetting dChanged = (ChangedSetting)changedSetting;
                ChangeDeviceSetting(this, dChanged, param);            
            }
        }
        #endregion

        /// <summary>
        /// デバイスクラスが確保しているSDKインターフェースを開放
        /// </summary>
        private void ClearDevice()
        {
            MethodBase mbase = MethodBase.GetCurrentMethod();

            Logger.LogDebug(mbase, "[000] Start");
            lock (this.lockDispose2)
            {
                // Under lockDispose2, every interface field is released and nulled only while
                // ioaDevice is still set, so a second call finds ioaDevice null and releases
                // nothing. The version-3 manufacturer and firmware-update views are released after
                // the root device.
                if (this.ioaDevice != null)
                {
                    Device.ReleaseIOADvrCapabilities2(ref this.dvrCapabilities);
                    Device.ReleaseIOADvrSettings(ref this.dvrSettings);
                    Device.ReleaseIOAManufacturerDvrDevice(ref this.manufacturerDvr);
                    Device.ReleaseIOARmCapabilities(ref this.rmCapabilities);
                    Device.ReleaseIOARmSettings(ref this.rmSettings);
                    Device.ReleaseIOAFsCapabilities(ref this.fsCapabilities);
                    Device.ReleaseIOADevice(ref this.ioaDevice);

                    Device.ReleaseIOAManufacturerDvrDevice3(ref this._manufacturerDvr3);
                    Device.ReleaseIOAFirmwareUpdateForDVR(ref this._firmwareUpdateForDVR);
                }
            }
            Logger.LogDebug(mbase, "[999] End");
        }

        /// <summary>
        /// 終了スレッドを負を回復させるメソッド
        /// </summary>
        /// <param name="removeThread"></param>
        internal void RemoveChildReleaseThread(Object removeThread)
        {
            // The parameter must be a Thread, or the cast throws. A name is set only if the thread
            // has none, and the thread is then removed from the list DeleteDeviceInfo waits on.
            Thread myThread = (Thread)removeThread;
            if (myThread.Name == null)
            {
                myThread.Name = "Device - removeThread";
            }
            this.childReleaseThreadList.Remove(myThread);
        }

        /// <summary>
        /// WCS確認済みかどうか
        /// </summary>
        public bool AlreadyWCSChecked
        {
            get { return alreadyWCSChecked; }
            set { alreadyWCSChecked = value; }
        }

        /// <summary>
        /// DS-9500かどうかを判定する
        /// </summary>
        /// <returns>真偽</returns>
        public bool IsDS9500()
        {
            // Exact comparison of the cached model name with ModelNameDS9500.
            if (keepData.modelName.CompareTo(ModelNameDS9500) == 0)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// デバイスから口述管理DBを取得して出力する
        /// </summary>
        /// <param name="outputPath">出力先パス</param>
        /// <returns>取得処理の成否</returns>
        public bool GetDictationManageDB(string outputPath)
        {
            bool result = false;
            IOADvrDevice device = (IOADvrDevice)this.ioaDevice;

            try
            {
                // The cast throws InvalidCastException for devices without the version-4
                // interface, and the catch returns false. The export writes to outputPath for the
                // media chosen by GetWCSDownloadTargetMedia.
                IOAManufacturerDvrDevice4 manufacturerDvr4 = (IOAManufacturerDvrDevice4)device;

                if (manufacturerDvr4 != null)
                {
                    oaMediaType media = GetWCSDownloadTargetMedia();
                    manufacturerDvr4.GetDictationManageDB(media, outputPath);
                    result = true;
                    // The version-4 reference is released only after a successful export.
                    if (Marshal.IsComObject(manufacturerDvr4)) Marshal.ReleaseComObject(manufacturerDvr4);
                    manufacturerDvr4 = null;
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                result = false;
            }

            return result;
        }

        /// <summary>
        /// WCSでダウンロードする口述ファイルを取得する
        /// </summary>
        /// <param name="noGUIDList">フォルダ毎のGUID一覧</param>
        /// <param name="finishedOnly">完了済みのみを対象とする場合は真</param>
        /// <returns>ダウンロード対象一覧</returns>
        public List<IWCSDownloadDictation> GetWCSDownloadFiles(Dictionary<DeviceVoiceFolderNo, IReadOnlyList<string>> noGUIDList, bool finishedOnly)
        {
            // Returns null, not an empty list, when no storage child is available, including
            // during a disconnect. Otherwise the storage child filters by noGUIDList and
            // finishedOnly on the chosen media.
            if (this.storageDev != null)
            {
                oaMediaType media = GetWCSDownloadTargetMedia();
                return this.storageDev.GetWCSDownloadFiles(noGUIDList, finishedOnly, media);
            }
            return null;
        }

        /// <summary>
        /// WCSでダウンロードする対象のメディアを取得する
        /// </summary>
        /// <returns>対象メディア</returns>
        private oaMediaType GetWCSDownloadTargetMedia()
        {
            // The choice is made once and cached in preferentialMedia, with the default enum value
            // meaning not yet chosen. For a DVR the active media is used if available; otherwise
            // the other one of SD card and internal memory is taken. Other devices use internal
            // memory.
            if (this.preferentialMedia == default(oaMediaType))
            {
                if (this.ioaDevice.DeviceType == oaDeviceType.oaDeviceTypeDvrDevice)
                {
                    oaMediaType activeMedia = ((IOADvrDevice)this.ioaDevice).ActiveMedia;
                    if (this._manufacturerDvr3.IsMediaAvailable(activeMedia))
                    {
                        this.preferentialMedia = activeMedia;
                    }
                    else if (activeMedia == oaMediaType.oaMediaTypeSDCard)
                    {
                        this.preferentialMedia = oaMediaType.oaMediaTypeInternalMemory;
                    }
                    else
                    {
                        this.preferentialMedia = oaMediaType.oaMediaTypeSDCard;
                    }
                }
                else
                {
                    this.preferentialMedia = oaMediaType.oaMediaTypeInternalMemory;
                }
            }
            return this.preferentialMedia;
        }

        /// <summary>
        /// 使用可能なアクティブメディアを取得する
        /// </summary>
        /// <returns>アクティブメディア</returns>
        public oaMediaType GetFixedActiveMedia()
        {
            // Same selection rule as GetWCSDownloadTargetMedia, but recomputed on every call with
            // no caching, so it follows media changes.
            oaMediaType fixedMedia = default(oaMediaType);
            if (this.ioaDevice.DeviceType == oaDeviceType.oaDeviceTypeDvrDevice)
            {
                oaMediaType activeMedia = ((IOADvrDevice)this.ioaDevice).ActiveMedia;
                if (this._manufacturerDvr3.IsMediaAvailable(activeMedia))
                {
                    fixedMedia = activeMedia;
                }
                else if (activeMedia == oaMediaType.oaMediaTypeSDCard)
                {
                    fixedMedia = oaMediaType.oaMediaTypeInternalMemory;
                }
                else
                {
                    fixedMedia = oaMediaType.oaMediaTypeSDCard;
                }
            }
            else
            {
                fixedMedia = oaMediaType.oaMediaTypeInternalMemory;
            }
            return fixedMedia;
        }

        /// <summary>
        /// フットスイッチがUSBモード5をサポートしているかを判定する
        /// </summary>
        /// <returns>真偽</returns>
        public bool IsSupportUSBMode5FS()
        {
            // Only foot switches with capabilities can answer true. DVRs, other types and any
            // error give false.
            try
            {
                if (this.ioaDevice.DeviceType == oaDeviceType.oaDeviceTypeDvrDevice)
                {
                    return false;
                }
                else if (this.ioaDevice.DeviceType == oaDeviceType.oaDeviceTypeFsDevice)
                {
                    if (this.fsCapabilities == null)
                    {
                        return false;
                    }
                    return this.fsCapabilities.USBModes_Supported.HasFlag(oaUSBModes.oaUSBMode5);
                }
                return false;
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                return false;
            }
        }

        /// <summary>
        /// SDKのデバイスオブジェクトを取得する
        /// </summary>
        public OADevice GetOADeviceObject()
        {
            // An 'as' cast that gives null if the root device is not an OADevice or has already
            // been released.
            return this.ioaDevice as OADevice;
        }

        /// <summary>
        /// SDKのIOAFirmwareUpdateを取得する
        /// </summary>
        public IOAFirmwareUpdate GetIOAFirmwareUpdateObjectForDVR()
        {
            // Returns the cached field, which is null for non-DVR devices, after a failed probe,
            // or after ClearDevice.
            return this._firmwareUpdateForDVR;
        }

        /// <summary>
        /// デバイスから取得した情報の控え
        /// </summary>
        private class KeepDataClass
        {
            public UInt32 deviceHandle;
            /// <summary>
            /// Main firmware version read at setup. GetVersion splits it into a high word and a low
            /// word.
            /// </summary>
            public UInt32 mailVersion;
            public UInt32 subVersion;
            public UInt32 venderID;
            public UInt32 productID;
            /// <summary>
            /// Bitmask of DEVICEMODE_BIT_* values. Having DEVICEMODE_BIT_AUTHORID set here marks a
            /// pending mode switch.
            /// </summary>
            public UInt32 deviceMode;
            /// <summary>
            /// Bits of the modes SetMode and Reconnect may switch to. A value of 0 blocks every
            /// switch.
            /// </summary>
            public UInt32 supportChangeMode;
            public DeviceTypeKind deviceType;
            public String serialNumber = "";
            public String modelName = "";
            public String authorID = "";
            public String microphoneName = "";
            public String speakerName = "";
            /// <summary>
            /// Defaults to true, so button events flow until SetButtonEventControl turns them off.
            /// </summary>
            public bool buttonNotify = true;
            public UInt32 buttonNotifyMode = 14;
            /// <summary>
            /// Cleared for HIDAudio and Composite setups. While false, the fixed microphone and
            /// speaker getters answer OutOfCondition.
            /// </summary>
            public bool micMatchCondition = true;
            public bool speakerMatchCondition = true;
        }

        /// <summary>
        /// モード変更通知通知用イベント引数定義
        /// </summary>
        public class ModeChangeEventArgs : EventArgs
        {
            /// <summary>
            /// コンストラクタ
            /// </summary>
            /// <param name="mode">設定時のデバイスモード</param>
            /// <param name="type">設定時のデバイスタイプ</param>
            public ModeChangeEventArgs(UInt32 mode, UInt32 type)
            {
                // Both values are copied when the event is created, so later changes to the cache
                // do not affect an event already raised.
                this.nowMode = mode;
                this.nowType = type;
            }

            private UInt32 nowMode;
            private UInt32 nowType;

            /// <summary>
            /// デバイスの種別
            /// </summary>
            public UInt32 deviceMode { get { return nowMode; } }

            /// <summary>
            /// デバイスのタイプ
            /// </summary>
            public UInt32 deviceType { get { return nowType; } }
        }

    }
}
