/*
 * Guards device objects against deletion while they are in use, and holds the data, event
 * arguments and enum conversions passed between the device layer and the audio SDK.
 * ObjectExclusion keeps a reference count under a lock, plus a removal flag that is only ever set:
 * once removal is requested, new references are refused, and WaitRemoveObject blocks until the
 * count reaches zero. AutoCriticalSection takes references through DeviceController.IncrementRef
 * in its constructors and treats a nonzero result as success. It gives them back through
 * DecrementRef in Dispose, sub-device first and parent device last. The remaining classes are
 * plain data holders, shallow-cloned settings, and switch-based mappings between OlyAudComLib
 * enums and this namespace's enums.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace DSS.DeviceOperation
{
    /// <summary>
    /// Reference counter with a removal gate. Every read and write of the count happens under
    /// lockRefCount. The removal flag starts false, is set to true in two places, and is never
    /// cleared in the code shown.
    /// </summary>
    class ObjectExclusion
    {
        /// <summary>
        /// Lock object for m_refCount. m_prepareRemove is written outside this lock but read inside
        /// it by IncrementRef.
        /// </summary>
        object lockRefCount = new object();
        /// <summary>
        /// Number of live references. DecrementRef never lets it go below zero.
        /// </summary>
        private volatile int m_refCount = 0;
        /// <summary>
        /// Once true, IncrementRef refuses every new reference by returning 0, for the rest of this
        /// object's life.
        /// </summary>
        private volatile bool m_prepareRemove = false;

        /// <summary>
        /// Blocks the caller until every existing reference is released. The flag is raised first
        /// so no new reference can be taken and the count can only fall. For example, with a count
        /// of 2, after two DecrementRef calls the next poll sees 0 and the loop exits. If a holder
        /// never releases, the loop never ends.
        /// </summary>
        internal void WaitRemoveObject()
        {
            m_prepareRemove = true;
            // Polls instead of waiting on a signal. The lock is held only for the check, so
            // DecrementRef can run between polls.
            for (;;)
            {
                lock (lockRefCount)
                {
                    if (m_refCount == 0)
                    {
                        break;
                    }
                }
                // Sleeping outside the lock gives holders a 10 ms window to release before the
                // next check.
                System.Threading.Thread.Sleep(10);
            }
        }
        /// <summary>
        /// Non-blocking form of the same check. It also raises the removal flag, so even when it
        /// returns false because the count is still nonzero, later IncrementRef calls are refused.
        /// </summary>
        internal bool CanRemove()
        {
            m_prepareRemove = true;
            lock (lockRefCount)
            {
                if (m_refCount == 0)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the new count, which is 1 or more on success, or 0 once removal has begun.
        /// Because a successful increment is at least 1, 0 can serve as the failure value.
        /// </summary>
        internal int IncrementRef()
        {
            lock (lockRefCount)
            {
                // The flag is checked under the same lock as the count. Once a remover has seen a
                // count of zero, the flag was already set, so no reference can slip in afterwards.
                if (m_prepareRemove)
                {
                    return 0;
                }
                // Pre-increment returns the updated count, so the first reference taken yields 1.
                return ++m_refCount;
            }
        }
        /// <summary>
        /// Releases one reference and returns the remaining count. Extra calls at zero leave it at
        /// 0 rather than making it negative.
        /// </summary>
        internal int DecrementRef()
        {
            lock (lockRefCount)
            {
                if (m_refCount != 0)
                {
                    --m_refCount;
                }
                return m_refCount;
            }
        }
    }

    /// <summary>
    /// DSS.DeviceOperation.AutoCriticalSectionクラス
    /// デバイスオブジェクトを排除レベルCritical(デッドロックが起こらない限り排除されない)に設定する
    /// AutoCriticalSectionクラスのインスタンスを生成すると排除レベルはInfoに移行し、
    /// AutoCriticalSectionクラスのインスタンスがDisposeされると、排除レベルはDebugに移行する
    /// 
    /// 処理サンプル:
    /// void DoSomethingProcess()
    ///	{
    ///		using(AutoCriticalSection cs = new AutoCriticalSection(m_device))
    ///		{
    ///			if(cs.IsEnable())
    ///			{    // デバイスオブジェクトが排除レベルDebugから排除レベルInfoに移行し排除できない状態
    ///				m_device.DoSomething(...);
    ///			}
    ///		}    //ここでusing破棄によりデバイスオブジェクトの排除レベルがCriticalからDebugに移行する
    /// }
    /// 
    /// void DeleteButtonProc()
    /// {
    ///     .....
    ///     .....
    ///     .....
    ///		DeviceController.DeleteDevice(m_device);
    /// }
    /// </summary>
    public class AutoCriticalSection : IDisposable
    {
        /// <summary>
        /// Makes Dispose run its body at most once, so references are released only once however
        /// many times it is called.
        /// </summary>
        private bool disposed = false;

        /// <summary>
        /// Each of these fields stays null unless its IncrementRef succeeded, so Dispose releases
        /// only the references that were actually taken.
        /// </summary>
        private Device m_device = null;
        private StorageDevice m_storagedevice = null;
        private HIDDevice m_hiddevice = null;
        private AudioDevice m_audiodevice = null;

        /// <summary>
        /// True when at least one reference was taken. A refused IncrementRef still produces a
        /// constructed object with every field null, so callers check this before touching the
        /// device.
        /// </summary>
        public bool IsEnable()
        {
            if (m_device != null || m_storagedevice != null || m_hiddevice != null || m_audiodevice != null)
            {
                return true;
            }
            return false;
        }

        private DeviceObjectKind m_objectkind = DeviceObjectKind.Unknown;

        /// <summary>
        /// 引数に指定されたデバイスオブジェクトをDeleteDeviceメソッドによる削除を排除状態にセットし
        /// Criticalのセクションスコープにする
        /// </summary>
        /// <param name="device">デバイスオブジェクト</param>
        public AutoCriticalSection(Device device)
        {
            // A result of 0 means the reference was refused. m_device then stays null and IsEnable
            // returns false.
            if (0 != DeviceController.IncrementRef(device))
            {
                m_device = device;
            }
        }
        /// <summary>
        /// 引数に指定されたデバイスオブジェクトのサブオブジェクトをDeleteDeviceメソッドによる削除を
        /// 排除状態にセットしCriticalのセクションスコープにする
        /// </summary>
        /// <param name="device">デバイスオブジェクト</param>
        /// <param name="objectkind">デバイスオブジェクトのサブオブジェクト種類</param>
        public AutoCriticalSection(Device device, DeviceObjectKind objectkind)
        {
            m_objectkind = objectkind;

            // The parent device is referenced before its sub-device, so both are held while the
            // sub-device reference is being taken.
            if (0 != DeviceController.IncrementRef(device))
            {
                m_device = device;
                // On success each case returns early, holding both the parent and the sub-device
                // reference. A refused sub-device, or any other kind such as Unknown, falls
                // through to the release below.
                switch (objectkind)
                {
                    case DeviceObjectKind.Storage:
                        if (0 != DeviceController.IncrementRef(device.storageDev))
                        {
                            m_storagedevice = device.storageDev;
                            return;
                        }
                        break;

                    case DeviceObjectKind.Hid:
                        if (0 != DeviceController.IncrementRef(device.hidDev))
                        {
                            m_hiddevice = device.hidDev;
                            return;
                        }
                        break;

                    // Audio has no single-argument constructor in this class, so this case is the
                    // only path shown that guards an audio sub-device.
                    case DeviceObjectKind.Audio:
                        if (0 != DeviceController.IncrementRef(device.audioDev))
                        {
                            m_audiodevice = device.audioDev;
                            return;
                        }
                        break;
                }

                // Undoes the parent reference, so a failed request leaves no count held and the
                // section disabled. For example, kind Hid with the HID increment returning 0 ends
                // with all four fields null and the parent count back where it started.
                DeviceController.DecrementRef(device);
                m_device = null;
            }
        }

        /// <summary>
        /// 引数に指定されたデバイスオブジェクトのストレージオブジェクトをDeleteDeviceメソッドによる削除を排除状態にセットし
        /// Criticalのセクションスコープにする
        /// </summary>
        /// <param name="storagedevice">ストレージオブジェクト</param>
        public AutoCriticalSection(StorageDevice storagedevice)
        {
            // Takes a reference on the storage object alone, without one on its parent device.
            if (0 != DeviceController.IncrementRef(storagedevice))
            {
                m_storagedevice = storagedevice;
            }
        }

        /// <summary>
        /// 引数に指定されたデバイスオブジェクトのHIDデバイスオブジェクトをDeleteDeviceメソッドによる削除を排除状態にセットし
        /// Criticalのセクションスコープにする
        /// </summary>
        /// <param name="hiddevice">HIDデバイスオブジェクト</param>
        public AutoCriticalSection(HIDDevice hiddevice)
        {
            // Takes a reference on the HID object alone, without one on its parent device.
            if (0 != DeviceController.IncrementRef(hiddevice))
            {
                m_hiddevice = hiddevice;
            }
        }

        /// <summary>
        /// The finalizer passes false, which skips every DecrementRef. References are therefore
        /// released only when Dispose is called, typically at the end of a using block.
        /// </summary>
        ~AutoCriticalSection()
        {
            Dispose(false);
        }
        /// <summary>
        /// Releases the references held by this section. Calling it again does nothing because of
        /// the disposed flag.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            // The finalizer has nothing left to do after an explicit Dispose, so it is suppressed.
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the isDisposing path calls DeviceController. The disposed flag is set on both
        /// paths, so any later call returns at once.
        /// </summary>
        protected virtual void Dispose(bool isDisposing)
        {
            if (!this.disposed)
            {
                if (isDisposing)
                {
                    //SubDeviceは、DecrementRefを先に呼ぶと、先にDeviceの参照カウントが下がって、
                    //Critical状態(0)になってしまうため、SubDevice削除後にDeviceを削除する
                    if (m_storagedevice != null)
                    {
                        // At most one of the three sub-device fields is non-null, since each
                        // constructor sets at most one of them.
                        DeviceController.DecrementRef(m_storagedevice);
                    }
                    if (m_hiddevice != null)
                    {
                        DeviceController.DecrementRef(m_hiddevice);
                    }
                    if (m_audiodevice != null)
                    {
                        DeviceController.DecrementRef(m_audiodevice);
                    }


                    if (m_device != null)
                    {
                        // This field is set by both the one- and two-argument Device constructors,
                        // and is released after any sub-device reference.
                        DeviceController.DecrementRef(m_device);
                    }
                }
                this.disposed = true;
            }
        }
    }

    /// <summary>
    /// DSS.DeviceOperation.ActiveMediaChangeEventArgsクラス
    /// マニュファクチャラ固有IFのMediaソースイベント引数データ
    /// </summary>
    public class ActiveMediaChangeEventArgs:System.EventArgs
    {
        /// <summary>
        /// -1 means no index was supplied, as with the constructor that takes only a media kind.
        /// </summary>
        private int activeIndex = -1;	//!<　アクティブメディアのインデクス/^
        /// <summary>
        /// UnSupport means no media kind was supplied, as with the constructor that takes only an
        /// index.
        /// </summary>
        private MediaSetting activeMedia = MediaSetting.UnSupport;	//!<　アクティブメディアのメディア種別/^

        public ActiveMediaChangeEventArgs(int index)
        {
            this.activeIndex = index;
        }
        public ActiveMediaChangeEventArgs(MediaSetting media)
        {
            this.activeMedia = media;
        }
        public ActiveMediaChangeEventArgs(MediaSetting media, int index)
        {
            this.activeIndex = index;
            this.activeMedia = media;
        }
        /// <summary>
        /// 新しいアクティブメディアインデックス取得
        /// </summary>
        public int activeMediaIndex
        {
            get { return this.activeIndex; }
        }
        /// <summary>
        /// 新しいアクティブメディア種別取得
        /// </summary>
        public MediaSetting activeMediaSetting
        {
            get { return this.activeMedia; }
        }
    }
    /// <summary>
    /// DSS.DeviceOperation.AuthorIDChangeEventArgsクラス
    /// マニュファクチャラ固有IFの変更イベント引数データ
    /// </summary>
    public class AuthorIDChangeEventArgs : System.EventArgs
    {
        private string changeAuthorID;	//!<　ユーザーID/^
        public AuthorIDChangeEventArgs(string authorID)
        {
            // Stored exactly as given; a null or empty ID is not rejected.
            this.changeAuthorID = authorID;
        }

        /// <summary>
        /// 変更済ユーザーID取得
        /// </summary>
        public string authorID
        {
            get { return this.changeAuthorID; }
        }
    }

    /// <summary>
    /// DSS.DeviceOperation.ButtonEventArgsクラス
    /// マニュファクチャラ固有IFのボタン処理済イベント引数データ
    /// </summary>
    public class ButtonEventArgs : System.EventArgs
    {
        private ButtonNotifyButtonKind eventButtonKind;		//!< ボタン種別/^
        private ButtonNotifyEventKind buttonEventKind;		//!< ボタンイベント種別/^
        private System.Windows.Forms.Keys modifier;	//!< モディファイアー補佐キー/^
        
        /// <summary>
        /// The two-argument form sets the modifier to Keys.None, the same result as passing no
        /// modifier keys to the three-argument form.
        /// </summary>
        public ButtonEventArgs(ButtonNotifyButtonKind button, ButtonNotifyEventKind eventKind)
        {
            this.eventButtonKind = button;
            this.buttonEventKind = eventKind;
            this.modifier = Keys.None;
        }
        public ButtonEventArgs(ButtonNotifyButtonKind button, ButtonNotifyEventKind eventKind, Keys modifierKey)
        {
            this.eventButtonKind = button;
            this.buttonEventKind = eventKind;
            this.modifier = modifierKey;
        }

        /// <summary>
        /// ボタン種別アクセスプロパティ
        /// </summary>
        public ButtonNotifyButtonKind ButtonMessage
        {
            // ButtonMessage and ModifierKeysInfo have setters while EventType is read-only. A
            // handler can therefore rewrite the button and modifier on a shared argument object,
            // but not the event kind.
            get { return this.eventButtonKind; }
            set { this.eventButtonKind = value; }
        }
        /// <summary>
        /// イベント種別アクセスプロパティ
        /// </summary>
        public ButtonNotifyEventKind EventType
        {
            get { return this.buttonEventKind; }
        }
        /// <summary>
        /// モディファイアー補佐キーアクセスプロパティ
        /// </summary>
        public Keys ModifierKeysInfo
        {
            get { return this.modifier; }
            set { this.modifier = value; }
        }
    }

    /// <summary>
    /// DSS.DeviceOperation.DeviceInfoクラス
    /// デバイス制御インターフェイスのデバイス情報用データ
    /// </summary>
    public class DeviceInfo
    {
        /// <summary>
        /// The strings start empty rather than null. The numeric fields and status start at their
        /// zero value.
        /// </summary>
        public string product = "";			//!< 製品名/^
        public uint venderID;				//!< ベンダーID/^
        public uint productID;				//!< プロダクトID/^
        public string serialNumber = "";	//!< シリアルナンバー(最長15記号)/^
        public uint version;				//!< バージョン/^
        public DeviceStatus status;			//!< デバイス状態/^
        public uint deviceHandle;			//!< デバイスハンドル/^
    }

    /// <summary>
    /// DSS.DeviceOperation.DeviceManagerIDクラス
    /// IOLDeviceManagerインターフェイス関連GUIDデータ
    /// </summary>
    class DeviceManagerID
    {
        /// <summary>
        /// GUID_IOADvrSettings3
        /// </summary>		
        public static Guid IID_IOADvrSettings3 = new Guid(0xD27E602D, 0x5D5A, 0x4C0C, 0xAB, 0x9F, 0x95, 0x38, 0x25, 0x1D, 0x7F, 0x3E);
        /// <summary>
        /// IID_IOADvrCapabilities2
        /// </summary>		
        public static Guid IID_IOADvrCapabilities2 = new Guid(0x13FAF8BA, 0xD30A, 0x4EC9, 0xA3, 0x6F, 0x70, 0xB8, 0xA8, 0x99, 0x8C, 0x7A);
        /// <summary>
        /// IID_IOARmSettings2
        /// </summary>		
        public static Guid IID_IOARmSettings2 = new Guid(0x309E18E0, 0xABB3, 0x4A7B, 0xB1, 0x4C, 0xCA, 0x49, 0x2C, 0xEB, 0xF4, 0xA8);
        /// <summary>
        /// IID_IOARmCapabilities2
        /// </summary>		
        public static Guid IID_IOARmCapabilities2 = new Guid(0x73ADD64C, 0x9F40, 0x4C22, 0xA4, 0x4C, 0x4F, 0x6F, 0xE3, 0xD1, 0x39, 0xE1);
        /// <summary>
        /// IID_IOAFsCapabilities
        /// </summary>		
        public static Guid IID_IOAFsCapabilities = new Guid(0x17B47D8B, 0x6954, 0x4213, 0xAE, 0xB8, 0x06, 0xF0, 0x81, 0xBD, 0xE7, 0xB0);
        /// <summary>
        /// IID_IOAManufacturerDvrDevice
        /// </summary>		
        public static Guid IID_IOAManufacturerDvrDevice = new Guid(0x9BE55A99, 0xFA0D, 0x4FA1, 0x91, 0x27, 0x2C, 0x03, 0x4A, 0xBB, 0xAE, 0x58);
        /// <summary>
        /// GUID_IOAManufacturerDvrDevice2
        /// </summary>		
        public static Guid IID_IOAManufacturerDvrDevice2 = new Guid(0x9743197C, 0x2A8D, 0x4DC5, 0xBE, 0x40, 0xE7, 0xBF, 0xCB, 0x3D, 0xBD, 0x29);
        /// <summary>
        /// GUID_IID_IOLDMFolderPropertyList4
        /// </summary>		
        public static Guid IID_IOLDMFolderPropertyList4 = new Guid(0x91B958C5, 0x43CA, 0x407D, 0x81, 0x86, 0xC6, 0x34, 0xF1, 0x17, 0xF5, 0x5D);
        /// <summary>
        /// GUID_IOAManufacturerDvrDevice3
        /// </summary>		
        public static Guid IID_IOAManufacturerDvrDevice3 = new Guid(0x9AADD001, 0x1C9F, 0x42FE, 0x9E, 0xF8, 0xC1, 0x02, 0x37, 0x19, 0x79, 0xF4);
        /// <summary>
        /// GUID_IOAManufacturerDvrDevice4
        /// </summary>		
        public static Guid IID_IOAManufacturerDvrDevice4 = new Guid(0x98339239, 0x8574, 0x4078, 0xB4, 0x61, 0x01, 0x26, 0x18, 0x1E, 0x16, 0xA0);
        /// <summary>
        /// IID_IOAFirmwareUpdate
        /// </summary>		
        public static Guid IID_IOAFirmwareUpdate = new Guid(0xD178DB88, 0x730F, 0x493B, 0x8A, 0xC5, 0xBB, 0xD1, 0xB1, 0x17, 0xAA, 0x5F);

    }

    /// <summary>
    /// DSS.DeviceOperation.CustomButtonIDクラス
    /// ボタン機能
    /// </summary>
    public class CustomButtonID
    {
        /// <summary>
        /// Pairs one button with the function assigned to it.
        /// DirectrecConfigurationInfo.functionList holds an array of these.
        /// </summary>
        public ButtonID buttonID;		//!< ボタンID/^
        public DirectrecFunctionID functionID;	//!< 機能ID/^
    }

    /// <summary>
    /// DSS.DeviceOperation.DirectrecConfigurationInfoクラス
    /// デバイス制御インターフェイスのDirectrec仕様用データ
    /// </summary>
    public class DirectrecConfigurationInfo : System.ICloneable
    {
        /// <summary>
        /// Starts empty rather than null, so a new instance has a usable string before any device
        /// data is read.
        /// </summary>
        public string userID = "";			// UserID
        public DrBeepSound beepSound = DrBeepSound.UnSupport;	// Command Beep
        /// <summary>
        /// Default 2 matches the fallback that both trackball sensitivity conversions below use for
        /// unknown values.
        /// </summary>
        public uint sensitivity = 2;		// Sensitivity
        public bool buttonClick;			// Button Click on/off
        public bool trackBall;				// Touch Pad on/off
        public uint ClickLockSensitivity;	// Long press sensitivity
        /// <summary>
        /// Left null until assigned. Clone copies only this reference, so a clone shares the same
        /// array and CustomButtonID objects.
        /// </summary>
        public CustomButtonID[] functionList; // ボタン機能
        public object Clone()
        {
            // MemberwiseClone is shallow. Value fields and string references are copied, but
            // functionList points to the same array in both the original and the clone.
            return this.MemberwiseClone();
        }
        /// <summary>
        /// オーディオSDKのタイプからデバイスインターフェイスのタイプに変換
        /// </summary>
        /// <param name="value">オーディオSDKのタイプ</param>
        /// <returns>デバイスインターフェイスのタイプ</returns>
        static internal DrBeepSound ToDeviceOperation(OlyAudComLib.oaBeepSounds value)
        {
            // Low1 and Low2 both map to Volume1, so this direction loses which of the two the SDK
            // reported. Any unlisted SDK value becomes UnSupport.
            switch (value)
            {
                case OlyAudComLib.oaBeepSounds.oaBeepSoundsOff:
                    return DrBeepSound.OFF;

                case OlyAudComLib.oaBeepSounds.oaBeepSoundsLow1:
                    return DrBeepSound.Volume1;

                case OlyAudComLib.oaBeepSounds.oaBeepSoundsLow2:
                    return DrBeepSound.Volume1;

                case OlyAudComLib.oaBeepSounds.oaBeepSoundsMid:
                    return DrBeepSound.Volume2;

                case OlyAudComLib.oaBeepSounds.oaBeepSoundsHigh:
                    return DrBeepSound.Volume3;

                default:
                    return DrBeepSound.UnSupport;
            }
        }
        /// <summary>
        /// デバイスインターフェイスのタイプからオーディオSDKのタイプに変換
        /// </summary>
        /// <param name="value">デバイスインターフェイスのタイプ</param>
        /// <returns>オーディオSDKのタイプ</returns>
        static internal OlyAudComLib.oaBeepSounds ToAudioSDK(DrBeepSound value, SupportDirectrecFunction supportFunction)
        {
            // Volume1 maps back to Low2 only when supportFunction includes the BeepVolumeSetting
            // bit, otherwise to Low1. For example, Volume1 with flags lacking that bit gives Low1.
            // UnSupport and any other value become Off.
            switch (value)
            {
                case DrBeepSound.OFF:
                    return OlyAudComLib.oaBeepSounds.oaBeepSoundsOff;
                case DrBeepSound.Volume1:
                    if ((supportFunction & SupportDirectrecFunction.BeepVolumeSetting) == SupportDirectrecFunction.BeepVolumeSetting)
                    {
                        return OlyAudComLib.oaBeepSounds.oaBeepSoundsLow2;
                    }
                    return OlyAudComLib.oaBeepSounds.oaBeepSoundsLow1;

                case DrBeepSound.Volume2:
                    return OlyAudComLib.oaBeepSounds.oaBeepSoundsMid;

                case DrBeepSound.Volume3:
                    return OlyAudComLib.oaBeepSounds.oaBeepSoundsHigh;

                default:
                    return OlyAudComLib.oaBeepSounds.oaBeepSoundsOff;
            }
        }
        /// <summary>
        /// オーディオSDKのタイプからデバイスインターフェイスのタイプに変換
        /// </summary>
        /// <param name="value">オーディオSDKのタイプ</param>
        /// <returns>デバイスインターフェイスのタイプ</returns>
        static internal uint ToDeviceOperation(OlyAudComLib.oaTrackBallSensitivity value)
        {
            // Auto maps to 0 and levels 1 to 4 map to 1 to 4. Anything else falls back to 2.
            switch (value)
            {
                case OlyAudComLib.oaTrackBallSensitivity.oaTrackBallSensitivityAuto:
                    return 0;
                case OlyAudComLib.oaTrackBallSensitivity.oaTrackBallSensitivity1:
                    return 1;
                case OlyAudComLib.oaTrackBallSensitivity.oaTrackBallSensitivity2:
                    return 2;
                case OlyAudComLib.oaTrackBallSensitivity.oaTrackBallSensitivity3:
                    return 3;
                case OlyAudComLib.oaTrackBallSensitivity.oaTrackBallSensitivity4:
                    return 4;

                default:
                    return 2;
            }
        }
        /// <summary>
        /// デバイスインターフェイスのタイプからオーディオSDKのタイプに変換
        /// </summary>
        /// <param name="value">デバイスインターフェイスのタイプ</param>
        /// <returns>オーディオSDKのタイプ</returns>
        static internal OlyAudComLib.oaTrackBallSensitivity ToAudioSDK(uint value)
        {
            // Inverse of the mapping above, so 0 to 4 round-trip. Out-of-range input such as 7
            // gives Sensitivity2, matching the default of the sensitivity field.
            switch (value)
            {
                case 0:
                    return OlyAudComLib.oaTrackBallSensitivity.oaTrackBallSensitivityAuto;
                case 1:
                    return OlyAudComLib.oaTrackBallSensitivity.oaTrackBallSensitivity1;
                case 2:
                    return OlyAudComLib.oaTrackBallSensitivity.oaTrackBallSensitivity2;
                case 3:
                    return OlyAudComLib.oaTrackBallSensitivity.oaTrackBallSensitivity3;
                case 4:
                    return OlyAudComLib.oaTrackBallSensitivity.oaTrackBallSensitivity4;

                default:
                    return OlyAudComLib.oaTrackBallSensitivity.oaTrackBallSensitivity2;
            }
        }
        /// <summary>
        /// オーディオSDKのタイプからデバイスインターフェイスのタイプに変換
        /// </summary>
        /// <param name="value">オーディオSDKのタイプ</param>
        /// <returns>デバイスインターフェイスのタイプ</returns>
        static internal DirectrecFunctionID ToDeviceOperation (OlyAudComLib.oaFunctionID value)
        {
            // One-to-one mapping by name for every listed SDK function. Any value outside the
            // listed set becomes Disable.
            switch (value)
            {
                case OlyAudComLib.oaFunctionID.oaFunctionIDDisable:
                    return DirectrecFunctionID.Disable;
                case OlyAudComLib.oaFunctionID.oaFunctionIDIndex:
                    return DirectrecFunctionID.Index;
                case OlyAudComLib.oaFunctionID.oaFunctionIDPriority:
                    return DirectrecFunctionID.Priority;
                case OlyAudComLib.oaFunctionID.oaFunctionIDInsertRec:
                    return DirectrecFunctionID.InsertRec;
                case OlyAudComLib.oaFunctionID.oaFunctionIDRev:
                    return DirectrecFunctionID.Rev;
                case OlyAudComLib.oaFunctionID.oaFunctionIDPlay:
                    return DirectrecFunctionID.Play;
                case OlyAudComLib.oaFunctionID.oaFunctionIDFF:
                    return DirectrecFunctionID.FF;
                case OlyAudComLib.oaFunctionID.oaFunctionIDRec:
                    return DirectrecFunctionID.Rec;
                case OlyAudComLib.oaFunctionID.oaFunctionIDStop:
                    return DirectrecFunctionID.Stop;
                case OlyAudComLib.oaFunctionID.oaFunctionIDNew:
                    return DirectrecFunctionID.New;
                case OlyAudComLib.oaFunctionID.oaFunctionIDRew:
                    return DirectrecFunctionID.Rew;
                case OlyAudComLib.oaFunctionID.oaFunctionIDVolumeDown:
                    return DirectrecFunctionID.VolumeDown;
                case OlyAudComLib.oaFunctionID.oaFunctionIDVolumeUp:
                    return DirectrecFunctionID.VolumeUp;
                case OlyAudComLib.oaFunctionID.oaFunctionIDMute:
                    return DirectrecFunctionID.Mute;
                case OlyAudComLib.oaFunctionID.oaFunctionIDMouseL:
                    return DirectrecFunctionID.MouseL;
                case OlyAudComLib.oaFunctionID.oaFunctionIDMouseR:
                    return DirectrecFunctionID.MouseR;
                case OlyAudComLib.oaFunctionID.oaFunctionIDMouseW:
                    return DirectrecFunctionID.MouseW;
                case OlyAudComLib.oaFunctionID.oaFunctionIDScrollDown:
                    return DirectrecFunctionID.ScrollDown;
                case OlyAudComLib.oaFunctionID.oaFunctionIDScrollUp:
                    return DirectrecFunctionID.ScrollUp;
                case OlyAudComLib.oaFunctionID.oaFunctionIDBarcodeScan:
                    return DirectrecFunctionID.BarcodeScan;
                case OlyAudComLib.oaFunctionID.oaFunctionIDApplication:
                    return DirectrecFunctionID.Application;
                case OlyAudComLib.oaFunctionID.oaFunctionIDFuncA:
                    return DirectrecFunctionID.Func_A;
                case OlyAudComLib.oaFunctionID.oaFunctionIDFuncB:
                    return DirectrecFunctionID.Func_B;
                case OlyAudComLib.oaFunctionID.oaFunctionIDFuncC:
                    return DirectrecFunctionID.Func_C;
                case OlyAudComLib.oaFunctionID.oaFunctionIDFuncD:
                    return DirectrecFunctionID.Func_D;
                case OlyAudComLib.oaFunctionID.oaFunctionIDFuncE:
                    return DirectrecFunctionID.Func_E;
                case OlyAudComLib.oaFunctionID.oaFunctionIDFuncF:
                    return DirectrecFunctionID.Func_F;
                case OlyAudComLib.oaFunctionID.oaFunctionIDFuncG:
                    return DirectrecFunctionID.Func_G;
                case OlyAudComLib.oaFunctionID.oaFunctionIDFuncH:
                    return DirectrecFunctionID.Func_H;
                default:
                    return DirectrecFunctionID.Disable;
            }
        }
        /// <summary>
        /// デバイスインターフェイスのタイプからオーディオSDKのタイプに変換
        /// </summary>
        /// <param name="value">デバイスインターフェイスのタイプ</param>
        /// <returns>オーディオSDKのタイプ</returns>
        static internal OlyAudComLib.oaFunctionID ToAudioSDK(DirectrecFunctionID value)
        {
            // Exact inverse of the mapping above for every listed member, so each function ID
            // round-trips. Unlisted values become Disable.
            switch (value)
            {
                case DirectrecFunctionID.Disable:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDDisable;
                case DirectrecFunctionID.Index:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDIndex;
                case DirectrecFunctionID.Priority:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDPriority;
                case DirectrecFunctionID.InsertRec:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDInsertRec;
                case DirectrecFunctionID.Rev:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDRev;
                case DirectrecFunctionID.Play:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDPlay;
                case DirectrecFunctionID.FF:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDFF;
                case DirectrecFunctionID.Rec:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDRec;
                case DirectrecFunctionID.Stop:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDStop;
                case DirectrecFunctionID.New:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDNew;
                case DirectrecFunctionID.Rew:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDRew;
                case DirectrecFunctionID.VolumeDown:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDVolumeDown;
                case DirectrecFunctionID.VolumeUp:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDVolumeUp;
                case DirectrecFunctionID.Mute:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDMute;
                case DirectrecFunctionID.MouseL:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDMouseL;
                case DirectrecFunctionID.MouseR:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDMouseR;
                case DirectrecFunctionID.MouseW:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDMouseW;
                case DirectrecFunctionID.ScrollDown:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDScrollDown;
                case DirectrecFunctionID.ScrollUp:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDScrollUp;
                case DirectrecFunctionID.BarcodeScan:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDBarcodeScan;
                case DirectrecFunctionID.Application:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDApplication;
                case DirectrecFunctionID.Func_A:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDFuncA;
                case DirectrecFunctionID.Func_B:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDFuncB;
                case DirectrecFunctionID.Func_C:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDFuncC;
                case DirectrecFunctionID.Func_D:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDFuncD;
                case DirectrecFunctionID.Func_E:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDFuncE;
                case DirectrecFunctionID.Func_F:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDFuncF;
                case DirectrecFunctionID.Func_G:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDFuncG;
                case DirectrecFunctionID.Func_H:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDFuncH;
                default:
                    return OlyAudComLib.oaFunctionID.oaFunctionIDDisable;
            }
        }
    }
    /// <summary>
    /// DSS.DeviceOperation.MicSettingProfileクラス
    /// マイク収録モードプロファイル
    /// </summary>
    public class MicSettingProfile
    {
        /// <summary>
        /// 指向性
        /// </summary>
        public MicSettingDirectivity Directivity { get; set; }
        /// <summary>
        /// ノイズキャンセル
        /// </summary>
        public MicSettingNoiseCancel NoiseCancel { get; set; }
        /// <summary>
        /// 自動ゲイン
        /// </summary>
        public bool EnablesAutoGain { get; set; }
        /// <summary>
        /// Audio Device SDKのOA_MICSETTINGPROFILE構造体と
        /// DSS.DeviceOperation.MicSettingProfileクラスの変換
        /// </summary>
        /// <param name="oaProfile"></param>
        public MicSettingProfile(OlyAudComLib.OA_MICSETTINGPROFILE oaProfile)
        {
            // The direct casts keep the SDK's raw numbers, so they depend on both enums using the
            // same numeric values. A number with no matching member passes through unnamed rather
            // than failing.
            Directivity = (MicSettingDirectivity)oaProfile.directivity;
            NoiseCancel = (MicSettingNoiseCancel)oaProfile.noiseCancel;
            // Convert.ToBoolean turns the SDK field into a bool; for a numeric field any nonzero
            // value gives true.
            EnablesAutoGain = Convert.ToBoolean(oaProfile.autoGain);
        }
    }

    /// <summary>
    /// DSS.DeviceOperation.RecordingSettingクラス
    /// デバイス制御インターフェイスの収録設定用データ
    /// </summary>
    public class RecordingSetting : System.ICloneable
    {
        /// <summary>
        /// プロファイルのタイプ
        /// deprecated:Not use.
        /// </summary>
        public MicSettingProfileType supportedMicSettingProfileType;
        /// <summary>
        /// プロファイル
        /// </summary>
        public Dictionary<MicSettingProfileType, MicSettingProfile> micSettingProfileList = new Dictionary<MicSettingProfileType, MicSettingProfile>();
        /// <summary>
        /// マイクスタンド検出
        /// deprecated:Not use.
        /// </summary>
        public MicStandDetection micStandDetection = MicStandDetection.UnSupport;
        /// <summary>
        /// 現在使用可能なプロファイルのタイプ
        /// </summary>
        public MicSettingProfileType activeMicSettingProfileType;
        /// <summary>
        /// 動作モード
        /// </summary>
        public MicMotionControl micMotionControl;

        /// <summary>
        /// Shallow copy: the clone shares micSettingProfileList and its MicSettingProfile objects
        /// with the original. Adding, removing or editing a profile through one is therefore seen
        /// through the other.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }
    }
}
