/*
 * Wraps one recording microphone exposed through the OlyAudComLib interfaces: it reads the
 * microphone's settings, stages changes and writes them back. Reads use rmSettingsForGet, a
 * snapshot that is refreshed after each transfer. Writes go into rmSettingsForSet, which is
 * fetched on first use and committed by UpdateRmSettings, either at once or later through
 * TransferAllPages when ReserveSettings is passed. A cache of button-to-function assignments is
 * built from the capabilities and kept in step with each successful button write. Author ID
 * changes go straight to the device and are announced to one subscriber on the constructing
 * thread.
 */
using System;
using System.Reflection;
using System.Security.Permissions;
using DSS.DeviceOperation;
using OlyAudComLib;
using System.Security;
using System.Windows.Forms;
using System.Threading;
using System.Collections.Generic;

namespace DSS.DeviceOperation
{
    public partial class DirectrecDevice : IDisposable
    {
#region 変数

        // IDisposableインターフェイス実装用の変数。
        private bool disposed = false;


        // デバイス情報
        private IOARmDevice2 ioaRecMic = null;                      // 録音マイクのデバイス情報

        // Capabilities
        private IOARmCapabilities2 rmCapabilities;

        // Settings
        private OlyAudComLib.IOARmSettings2 rmSettingsForGet = null;
        /// <summary>
        /// Staged settings object that the Set methods and the volume methods write into. It is
        /// null until one of them fetches it with Device.GetIOARmSettings, and committing calls
        /// hand it by reference to Device.ReleaseIOARmSettings.
        /// </summary>
        private OlyAudComLib.IOARmSettings2 rmSettingsForSet = null;

        /// <summary>
        /// Holds the one delegate currently attached, so that exact instance can be removed again
        /// on dispose; at most one subscriber is attached at a time.
        /// </summary>
        private Device.DelegateAuthorIDChangeNotify keepAuthorIDChangeNotify = null;     // 作成者ＩＤ変更通知を購読したデリゲートの保持

        /// <summary>
        /// Hidden control used only by SetAuthorID to post the change notification, so the handler
        /// runs on the thread that constructed this object.
        /// </summary>
        private Control invokeControl = null;                       //マーシャリング用

        /// <summary>
        /// ReleaseProcess passes this value both to the parent device's child-release work and to
        /// the controller's RemoveReleaseThread.
        /// </summary>
        private Thread releaseThread = null;

        /// <summary>
        /// Set through the parentDevice property; when it is null, ReleaseProcess skips queuing the
        /// child-release work on the parent.
        /// </summary>
        private Device parentDeviceClass = null;                    // 親クラスの保持(Childリリース排他登録に利用) 

        // サポートしている機能
        private SupportDirectrecFunction drSupportInfo;

        // ボタン機能の割当て
        private const uint MaxNumOfButtonIDs = 32;                          // ボタン数
        /// <summary>
        /// Cache of button-to-function pairs built by InitButtonFunctionInfo. It is null until a
        /// build succeeds, and SetDirectrecConfigurationInfoData updates it entry by entry after
        /// each successful button write.
        /// </summary>
        private CustomButtonID[] buttonCustomInfo = null;                   // ボタンカスタマイズ情報

        /// <summary>
        /// True only between a DisableVolumeControl call that actually switched volume control off
        /// and the ResetVolumeControl call that switches it back on. ResetVolumeControl does
        /// nothing while this is false.
        /// </summary>
        private bool enablesVolumeControlKeep = false;
        #endregion

        #region イベント

        /// <summary>
        /// Private event with at most one handler. The handler is attached through
        /// SubscribeAuthorIDChangeNotify, removed on Dispose and raised by SetAuthorID.
        /// </summary>
        private event Device.DelegateAuthorIDChangeNotify AuthorIDChangeNotify;

        internal void SubscribeAuthorIDChangeNotify( Device.DelegateAuthorIDChangeNotify function )
        {
            // 購読開始
            if ( keepAuthorIDChangeNotify == null ) {
                // A second call while a delegate is held is ignored, so repeated subscription
                // never attaches a handler twice and the first subscriber wins.
                keepAuthorIDChangeNotify = function;
                this.AuthorIDChangeNotify += keepAuthorIDChangeNotify;
            }
        }

        private void UnsubscribeAuthorIDChangeNotify()
        {
            // 購読終了
            if ( keepAuthorIDChangeNotify != null ) {
                // Removes the same delegate instance that was added, then clears the slot so a new
                // subscription is accepted again.
                this.AuthorIDChangeNotify -= keepAuthorIDChangeNotify;
                keepAuthorIDChangeNotify = null;
            }
        }
        #endregion

        /// <summary>
        /// Write-only; the stored parent is used by ReleaseProcess to queue the child-release work.
        /// </summary>
        internal Device parentDevice
        {
            set { this.parentDeviceClass = value; }
        }

        /// <summary>
        /// Flag set for the connected model. The read, write and volume methods test its
        /// TrackBallSetting, RecordingSetting and VolumeControl bits before touching those
        /// settings.
        /// </summary>
        internal SupportDirectrecFunction SupportFunction
        {
            get { return drSupportInfo; }
            set { drSupportInfo = value; }
        }

        #region コンストラクタ・デストラクタ

        // コンストラクタ
        internal DirectrecDevice( IOARmDevice2 ioaRecMic, IOARmCapabilities2 rmCapabilities, IOARmSettings2 rmSettings )
        {
            // The control and its handle are created here, on the constructing thread, because
            // BeginInvoke needs a handle and runs its delegate on the thread that owns it.
            this.invokeControl = new Control();
            this.invokeControl.CreateControl();
            this.ioaRecMic = ioaRecMic;
            this.rmCapabilities = rmCapabilities;
            // The snapshot passed in becomes the read source; nothing is staged yet, so
            // rmSettingsForSet stays null.
            this.rmSettingsForGet = rmSettings;

            // The result is ignored. If the build fails, buttonCustomInfo stays null and
            // GetDirectrecConfigurationInfo tries to build it again later.
            InitButtonFunctionInfo();

        }

                
        // デストラクタ 
        ~DirectrecDevice()
        {
            // Finalizer path: Dispose(false) only marks the object disposed and skips the
            // unsubscribe and release work.
            Dispose(false);
        }

        // リソースの解放 
        public void Dispose()
        {
            // Runs the full cleanup, then suppresses the finalizer so the cleanup is not entered a
            // second time.
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        // Dispose(bool isDisposing) 
        // このクラスが確保したリソースをすべて解放する 
        // 引数： isDisposing 
        // 破棄処理が完了しているかどうかを指定します。 
        // falseはファイナライザから呼ばれたことを示し、マネージリソースは解放しません。
        protected virtual void Dispose(bool isDisposing)
        {
            // 複数回呼ばれるのを防ぐ。 
            if (disposed == false)
            {
                // Unsubscribing and the release hand-off touch other managed objects, so they run
                // only on an explicit Dispose and never from the finalizer.
                if (isDisposing)
                {
                    this.UnsubscribeAuthorIDChangeNotify();

                    ReleaseProcess();

                }

                // 解放処理完了。
                disposed = true;
            }
        }

        #endregion

        // ボタン機能の初期化
        private ResultCode InitButtonFunctionInfo()
        {
            // Builds the button cache in three steps: list the customizable buttons from the
            // capabilities, pad the six-button layout, then read each button's assignment from
            // rmSettingsForGet. Because the cache is cleared first, any failure leaves it null
            // rather than half filled.
            MethodBase methodNameForLog = MethodInfo.GetCurrentMethod();

            if (ioaRecMic == null)
            {
                Logger.LogError(methodNameForLog, "this.ioaRecMic == null");
                return ResultCode.ArgumentError;
            }

            // ボタン機能の初期化
            buttonCustomInfo = null;

            ButtonID[] buttonArray;
            // A failure while listing the buttons is reported as UnknownError, and the cache stays
            // null.
            ResultCode resultCode = this.GetCustomizableButtons(out buttonArray);
            if (resultCode != ResultCode.NoError)
            {
                Logger.LogError(methodNameForLog, "GetCustomizableButtonsに失敗");
                return ResultCode.UnknownError;
            }

            // Example: a six-entry list without Rec becomes ten entries, with Rec, Stop, Play and
            // Rev appended in that order, so these buttons also get cache entries. Any other
            // length, or a six-entry list that already contains Rec, is used unchanged.
            if (buttonArray.Length == 6 &&
                Array.IndexOf(buttonArray, ButtonID.Rec) < 0)
            {
                // VRAに登録されているボタン設定では旧バージョン(6ボタン構成)の場合のみ、RECボタンが含まれないため事前に追加しておく。
                buttonArray = (new List<ButtonID>( buttonArray ) { ButtonID.Rec , ButtonID.Stop , ButtonID.Play , ButtonID.Rev }).ToArray();
            }

            // オペレーション用
            bool errorFlg = false;

            List<CustomButtonID> customInfos = new List<CustomButtonID>();

            // カスタマイズ情報を取得する
            for ( int i = 0 ; i < buttonArray.Length ; i++ ) {

                DirectrecFunctionID function = DirectrecFunctionID.Disable;

                // カスタマイズ機能ではないボタンはデフォルト機能をセットしておく。
                function = GetDefaultFunctionID( buttonArray[i] );

                // The out value from GetCustomButtonID is what goes into the entry. A failed read
                // is logged and flagged, and the loop continues with the remaining buttons.
                if ( this.GetCustomButtonID( buttonArray[i] , out function ) != ResultCode.NoError )
                {
                    errorFlg = true;
                    Logger.LogError( methodNameForLog , "GetCustomButtonIDに失敗({0})" , buttonArray[i].ToString() );
                }

                CustomButtonID buttonCustom = new CustomButtonID();
                buttonCustom.buttonID = buttonArray[i];
                buttonCustom.functionID = function;
                
                customInfos.Add(buttonCustom);

            }

            // A single failed button discards the whole list: the cache stays null and
            // RequestedOperationFailed is returned.
            if ( errorFlg == true ) {
                return ResultCode.RequestedOperationFailed;
            }
            buttonCustomInfo = customInfos.ToArray();
            

            return ResultCode.NoError;
        }

        // ボタンIDに対応した機能のインデックスを返す
        private int GetIndexOfButtonFunctionInfo( ButtonID buttonID )
        {
            // -1 means there is no entry. The loop does not stop at a match, so when a button ID
            // appears more than once, the index of its last entry is returned.
            int index = -1;

            if (buttonCustomInfo != null)
            {
                for (int i = 0; i < buttonCustomInfo.Length; i++)
                {
                    if (buttonCustomInfo[i].buttonID == buttonID)
                    {
                        index = i;
                    }
                }
            }

            return index;
        }

        #region パブリックメソッド

        // RecMic2詳細設定情報の取得
        public ResultCode GetRecordingSetting( out RecordingSetting recordingSetting )
        {
            // Fills a new RecordingSetting from the capabilities and the rmSettingsForGet
            // snapshot, so values staged in rmSettingsForSet but not yet transferred are not seen
            // here. When a read throws, UnknownError is returned and recordingSetting may hold a
            // partly filled object.
            MethodBase methodNameForLog = MethodInfo.GetCurrentMethod();

            recordingSetting = null;

            if ( ioaRecMic == null ) {
                Logger.LogError( methodNameForLog , "this.ioaRecMic == null" );
                return ResultCode.ArgumentError;
            }

            try
            {

                if (this.rmSettingsForGet == null)
                {
                    Logger.LogError(methodNameForLog, "settings == null");
                    return ResultCode.ArgumentError;
                }

                // 設定値取得
                recordingSetting = new RecordingSetting();

                // The supported profile types come from the capabilities as a flag mask; when the
                // mask is Off, the profile list and the active profile are left unset.
                recordingSetting.supportedMicSettingProfileType = (MicSettingProfileType)rmCapabilities.Basic_MicSetting_ProfileType_Supported;
                if (recordingSetting.supportedMicSettingProfileType != MicSettingProfileType.Off)
                {
                    recordingSetting.micSettingProfileList = GetMicSettingProfileList(recordingSetting.supportedMicSettingProfileType, this.rmSettingsForGet);
                    recordingSetting.activeMicSettingProfileType = (MicSettingProfileType)this.rmSettingsForGet.Basic_MicSetting_ActiveProfile;
                }

                Func<uint> getActiveMicMotionRemovalType = () =>
                {
                    return (uint)this.rmSettingsForGet.Basic_General_MicMotionControl;
                };
                recordingSetting.micMotionControl = (MicMotionControl)Device.CatchAudioSdkReturnCode( getActiveMicMotionRemovalType , 0u );

                Func<uint> getMicStandDetection = () =>
                {
                    return (uint)this.rmSettingsForGet.Basic_General_MicStandDetection;
                };
                recordingSetting.micStandDetection = (MicStandDetection)Device.CatchAudioSdkReturnCode( getMicStandDetection , 250u );

            }
            catch ( Exception )
            {
                return ResultCode.UnknownError;
            }

            return ResultCode.NoError;
        }

        // 設定可能な機能IDの取得
        public ResultCode GetCurrentFunction( ButtonID buttonID , out DirectrecFunctionID functionID )
        {
            // The button's default is assigned first, so the caller still receives a usable
            // function ID when ArgumentError or NotFound is returned. Example: Play with an empty
            // cache yields DirectrecFunctionID.Play together with ArgumentError.
            functionID = this.GetDefaultFunctionID( buttonID );

            if ( buttonCustomInfo == null || buttonCustomInfo.Length == 0 ) {
                return ResultCode.ArgumentError;
            }

            bool matchedButtonID = false;

            // Unlike GetIndexOfButtonFunctionInfo, this lookup stops at the first matching entry.
            for ( int i = 0 ; i < buttonCustomInfo.Length ; i++ ) {
                if ( buttonID == buttonCustomInfo[i].buttonID ) {
                    functionID = buttonCustomInfo[i].functionID;
                    matchedButtonID = true;
                    break;
                }
            }

            if ( !matchedButtonID ) {
                return ResultCode.NotFound;
            }

            return ResultCode.NoError;
        }

        private DirectrecFunctionID GetDefaultFunctionID( ButtonID buttonID )
        {
            // Buttons not listed in the switch, UnSupport among them, fall through to Disable;
            // each of the eight buttons CustomA to CustomH defaults to Application.
            DirectrecFunctionID functionID = DirectrecFunctionID.Disable;

            switch ( buttonID ) {
            case ButtonID.Stop:
                functionID = DirectrecFunctionID.Stop;
                break;
            case ButtonID.Play:
                functionID = DirectrecFunctionID.Play;
                break;
            case ButtonID.Rew:
                functionID = DirectrecFunctionID.Rew;
                break;
            case ButtonID.FF:
                functionID = DirectrecFunctionID.FF;
                break;
            case ButtonID.Rec:
                functionID = DirectrecFunctionID.Rec;
                break;
            case ButtonID.New:
                functionID = DirectrecFunctionID.New;
                break;
            case ButtonID.Rev:
                functionID = DirectrecFunctionID.Rev;
                break;
            case ButtonID.VolumeDown:
                functionID = DirectrecFunctionID.VolumeDown;
                break;
            case ButtonID.VolumeUp:
                functionID = DirectrecFunctionID.VolumeUp;
                break;
            case ButtonID.MouseL:
                functionID = DirectrecFunctionID.MouseL;
                break;
            case ButtonID.MouseR:
                functionID = DirectrecFunctionID.MouseR;
                break;
            case ButtonID.MouseC:
                functionID = DirectrecFunctionID.MouseL;
                break;
            case ButtonID.Insert:
                functionID = DirectrecFunctionID.InsertRec;
                break;
            case ButtonID.Index:
                functionID = DirectrecFunctionID.Index;
                break;
            case ButtonID.CustomA:
                functionID = DirectrecFunctionID.Application;
                break;
            case ButtonID.CustomB:
                functionID = DirectrecFunctionID.Application;
                break;
            case ButtonID.CustomC:
                functionID = DirectrecFunctionID.Application;
                break;
            case ButtonID.CustomD:
                functionID = DirectrecFunctionID.Application;
                break;
            case ButtonID.CustomE:
                functionID = DirectrecFunctionID.Application;
                break;
            case ButtonID.CustomF:
                functionID = DirectrecFunctionID.Application;
                break;
            case ButtonID.CustomG:
                functionID = DirectrecFunctionID.Application;
                break;
            case ButtonID.CustomH:
                functionID = DirectrecFunctionID.Application;
                break;
            default:
                break;
            }

            return functionID;
        }

        // 他アプリからボタンカスタマイズが変更されたことを通知
        internal void NotifyButtonCustomChanged()
        {
            Logger.LogInfo( MethodInfo.GetCurrentMethod() , "他アプリからボタンカスタマイズが変更された" );

            // The old array reference is kept because a failed rebuild leaves buttonCustomInfo
            // null. Restoring it keeps the previous assignments in use.
            CustomButtonID[] originalButtonCustom = buttonCustomInfo;

            // The rebuild reads through rmSettingsForGet as it currently stands; this method does
            // not refresh that snapshot first.
            if ( InitButtonFunctionInfo() != ResultCode.NoError ) {
                buttonCustomInfo = originalButtonCustom;
                return;
            }
        }

        // 作成者ＩＤを取得する
        internal ResultCode GetAuthorID( out string authorID )
        {

            try
            {
                Func<string> getUserID = () =>
                {
                    return ioaRecMic.UserID;
                };
                // The user ID is read through Device.CatchAudioSdkReturnCode, with String.Empty as
                // its second argument.
                authorID = Device.CatchAudioSdkReturnCode( getUserID , String.Empty );

                // 末尾の空白の除去
                authorID = authorID.TrimEnd( null );

            }
            catch ( Exception exception )
            {
                // Any exception is logged and reported as ArgumentError with an empty ID, so
                // callers that ignore the result, such as GetDirectrecConfigurationInfo, still
                // receive a non-null string.
                Logger.LogError( MethodInfo.GetCurrentMethod() , exception );

                authorID = String.Empty;
                return ResultCode.ArgumentError;
            }

            return ResultCode.NoError;
        }

        // 作成者ＩＤを設定する
        internal ResultCode SetAuthorID( string authorID )
        {
            MethodBase methodNameForLog = MethodInfo.GetCurrentMethod();

            // Device.CheckAuthorID validates the ID before the device is touched; rejection gives
            // InvalidParameter.
            bool checkID = Device.CheckAuthorID( authorID );

            // パラメータチェック
            if ( checkID == false ) {
                Logger.LogError( methodNameForLog , "checkID == false" );
                return ResultCode.InvalidParameter;
            }

            if ( ioaRecMic == null ) {
                Logger.LogError( methodNameForLog , "this.ioaRecMic == null" );
                return ResultCode.ArgumentError;
            }

            // A null current ID on the device stops the write with ArgumentError.
            if ( ioaRecMic.UserID == null ) {
                Logger.LogError( methodNameForLog , "this.ioaRecMic.UserID == null" );
                return ResultCode.ArgumentError;
            }

            try
            {
                // The ID goes straight to the device object, not into rmSettingsForSet, so it
                // takes effect immediately whatever UpdateOption the caller of
                // SetDirectrecConfigurationInfo passed.
                ioaRecMic.UserID = authorID;
            }
            catch ( Exception exception )
            {
                Logger.LogError( MethodInfo.GetCurrentMethod() , exception );
                return ResultCode.UnknownError;
            }

            // The value is read back to confirm the device kept it, ignoring trailing white space
            // on both sides. Writing "AB12  " and reading back "AB12" counts as a match; any other
            // difference gives UnknownError.
            string changedAuthorID = ioaRecMic.UserID;

            // 末尾の空白の除去
            if ( changedAuthorID != null ) {
                changedAuthorID = changedAuthorID.TrimEnd( null );
            }

            if ( changedAuthorID != authorID.TrimEnd( null ) ) {
                return ResultCode.UnknownError;
            }

            // 作成者ＩＤ変更を通知
            if ( this.AuthorIDChangeNotify != null && invokeControl != null ) {
                // The event carries the trimmed ID as read back from the device, not the caller's
                // string.
                AuthorIDChangeEventArgs eventArgs = new AuthorIDChangeEventArgs( changedAuthorID );
                try {
                    // BeginInvoke runs the handler on the thread that created invokeControl. This
                    // call waits on the returned handle for at most 2000 ms and then continues
                    // either way. Handler exceptions are logged inside the delegate and do not
                    // change the result.
                    this.invokeControl.BeginInvoke( ( MethodInvoker ) delegate
                    {
                        try {
                            this.AuthorIDChangeNotify.Invoke( this , eventArgs );
                        } catch ( Exception exception ) {
                            Logger.LogError( MethodInfo.GetCurrentMethod() , exception );
                        }
                    } ).AsyncWaitHandle.WaitOne( 2000 , false );
                } catch ( Exception exception ) {
                    Logger.LogError( MethodInfo.GetCurrentMethod() , exception );
                }
            }

            return ResultCode.NoError;
        }

        // RecMic2に関する設定情報の取得
        public ResultCode GetDirectrecConfigurationInfo( out DirectrecConfigurationInfo directrecConf )
        {
            // Builds a DirectrecConfigurationInfo from rmSettingsForGet, plus the author ID read
            // directly from the device and a copy of the button cache.
            MethodBase methodNameForLog = MethodInfo.GetCurrentMethod();

            directrecConf = null;

            if ( ioaRecMic == null ) {
                Logger.LogError( methodNameForLog , "this.ioaRecMic == null" );
                return ResultCode.ArgumentError;
            }

            try
            {

                // RecMic2の設定を取得
                if ( this.rmSettingsForGet == null ) {
                    Logger.LogError( methodNameForLog , "settings == null" );
                    return ResultCode.ArgumentError;
                }

                bool errorResult = false;

                // RecMic2の設定情報取得
                directrecConf = new DirectrecConfigurationInfo();

                string authorID;
                // ユーザーＩＤの取得
                this.GetAuthorID( out authorID );
                // The GetAuthorID result is not checked; a failed read leaves an empty string
                // here.
                directrecConf.userID = authorID;

                // 警告音
                directrecConf.beepSound = DirectrecConfigurationInfo.ToDeviceOperation( this.rmSettingsForGet.Basic_General_BeepSound );

                directrecConf.buttonClick = this.rmSettingsForGet.Basic_General_ButtonClickSuppression;

                // トラックボール
                if ( ( this.SupportFunction & SupportDirectrecFunction.TrackBallSetting ) == SupportDirectrecFunction.TrackBallSetting ) {
                    directrecConf.trackBall = this.rmSettingsForGet.Basic_General_EnableTrackBall;

                    // trackBallSensitivityだがASDK側はGeneralに入っており、使用している感度に同期される。
                    directrecConf.sensitivity = DirectrecConfigurationInfo.ToDeviceOperation( this.rmSettingsForGet.Basic_General_TrackBallSensitivity );

                    uint clockLockSensitivity;
                    // When click lock is not supported, the value is forced to 0. Any other
                    // result, including a read failure that was only logged, copies the value
                    // returned.
                    if ( GetClickLockSetting( out clockLockSensitivity, rmSettingsForGet ) == ResultCode.NotSupported )
                    {
                        directrecConf.ClickLockSensitivity = 0;
                    }
                    else
                    {
                        directrecConf.ClickLockSensitivity = clockLockSensitivity;
                    }
                }

                // 再取得(ボタンカスタマイズ情報)
                if (buttonCustomInfo == null || buttonCustomInfo.Length == 0)
                {
                    // The cache is rebuilt only when it is null or empty, so a populated cache is
                    // reused without reading the device again.
                    if (InitButtonFunctionInfo() != ResultCode.NoError)
                    {
                        errorResult = true;
                    }
                }

                // The caller receives copies, so editing the returned list cannot change the cache
                // that SetDirectrecConfigurationInfoData compares against.
                directrecConf.functionList = CloneCustomButtonID(buttonCustomInfo);

                if ( errorResult ) {
                    return ResultCode.RequestedOperationFailed;
                }

            }
            catch ( Exception )
            {
                return ResultCode.UnknownError;
            }

            return ResultCode.NoError;
        }

        /// <summary>
        /// Copies each entry into a new CustomButtonID, giving a separate array whose elements can
        /// be changed without touching the source.
        /// </summary>
        private static CustomButtonID[] CloneCustomButtonID( CustomButtonID[] sources )
        {
            List<CustomButtonID> result = new List<CustomButtonID>();
            foreach ( CustomButtonID source in sources ) {
                CustomButtonID inst = new CustomButtonID();
                inst.buttonID = source.buttonID;
                inst.functionID = source.functionID;
                result.Add( inst );
            }
            return result.ToArray();
        }

        // RecMic2で強化対応の設定が可能か取得
        public bool IsRecordingSettingSupported()
        {
            // Answered from the RecordingSetting flag in SupportFunction alone; no device call is
            // made.
            if ( this.SupportFunction.HasFlag( SupportDirectrecFunction.RecordingSetting ) )
            {
                return true;
            }
            return false;
        }

        // RecMic2でトラックボール設定が可能か取得
        public bool IsTrackBallSupported()
        {
            if ( this.SupportFunction.HasFlag( SupportDirectrecFunction.TrackBallSetting ) )
            {
                return true;
            }
            return false;
        }

        // RecMic2でクリックロック設定が可能か取得
        public bool IsClickLockSettingSupported()
        {
            // Unlike the flag-based checks above, this asks the device through
            // GetClickLockSetting. Only a NotSupported answer gives false; a read that throws is
            // logged there and still counts as supported.
            MethodBase methodNameForLog = MethodInfo.GetCurrentMethod();

            if ( ioaRecMic == null )
            {
                Logger.LogError( methodNameForLog, "this.ioaRecMic == null" );
                return false;
            }
            if ( this.rmSettingsForGet == null )
            {
                Logger.LogError( methodNameForLog, "settings == null" );
                return false;
            }

            uint clickLockSensitivity;
            if ( GetClickLockSetting( out clickLockSensitivity, rmSettingsForGet ) == ResultCode.NotSupported )
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Reads the click lock value into clickLockSensitivity. The value 64250 yields
        /// NotSupported. An exception is logged and NoError is returned, with the value left at 0
        /// if the read did not complete.
        /// </summary>
        private ResultCode GetClickLockSetting( out uint clickLockSensitivity, IOARmSettings settings )
        {
            MethodBase methodNameForLog = MethodInfo.GetCurrentMethod();

            clickLockSensitivity = 0;

            if ( settings == null )
            {
                Logger.LogError( methodNameForLog, "settings == null" );
                return ResultCode.ArgumentError;
            }

            try 
            {

                Func<uint> getClickLock = () =>
                {
                    return settings.Basic_General_ClickLock;
                };
                clickLockSensitivity = Device.CatchAudioSdkReturnCode( getClickLock );

                // 未サポート時に返される値
                if ( clickLockSensitivity == 64250u )
                {
                    return ResultCode.NotSupported;
                }
            }
            catch ( Exception ex )
            {
                Logger.LogError( methodNameForLog, ex );
            }

            return ResultCode.NoError;
        }

        #region 画面確定

        // rmSettingsForSetを設定
        private void UpdateRmSettings()
        {
            // Commits the staged object to the device with Transfer, then refreshes
            // rmSettingsForGet so later reads see the new values. With no staged object it logs
            // and returns without throwing, so callers see no failure. Exceptions from either step
            // are rethrown to the caller.
            try {
                if ( rmSettingsForSet == null ) {
                    Logger.LogError( MethodInfo.GetCurrentMethod() , "this.rmSettingsForSet == null" );
                    return;
                }

                rmSettingsForSet.Transfer();
                Device.ResetIOARmSettings( ioaRecMic , ref rmSettingsForGet );
            } catch {
                throw;
            }
        }

        // Reload
        public ResultCode LoadRmSettings()
        {
            // Refreshes the read snapshot from the device. It requires an existing snapshot, logs
            // any failure and reports it as ArgumentError, and leaves a staged object, if any,
            // untouched.
            MethodBase methodNameForLog = MethodInfo.GetCurrentMethod();

            try {
                if ( ioaRecMic == null ) {
                    Logger.LogError( methodNameForLog , "this.ioaRecMic == null" );
                    return ResultCode.ArgumentError;
                }

                if ( rmSettingsForGet == null ) {
                    Logger.LogError( methodNameForLog , "this.rmSettingsForGet == null" );
                    return ResultCode.ArgumentError;
                }

                Device.ResetIOARmSettings( ioaRecMic , ref rmSettingsForGet );
            } catch ( Exception exception ) {
                Logger.LogError( methodNameForLog , exception );
                return ResultCode.ArgumentError;
            }

            return ResultCode.NoError;
        }

        // 設定の確定
        public ResultCode TransferAllPages()
        {
            // Commits what earlier Set calls staged with ReserveSettings. The finally block passes
            // the staged object to Device.ReleaseIOARmSettings on every path, including the
            // missing-object and failed-transfer returns, so a failed commit leaves nothing
            // staged.
            MethodBase methodNameForLog;

            try {
                methodNameForLog = MethodInfo.GetCurrentMethod();
                if ( rmSettingsForSet == null ) {
                    Logger.LogError( methodNameForLog , "this.rmSettingsForSet == null" );
                    return ResultCode.ArgumentError;
                }

                // 設定の確定
                try {
                    UpdateRmSettings();
                } catch ( Exception exception ) {
                    Logger.LogError( methodNameForLog , exception );
                    return ResultCode.TransferAllPagesFailed;
                }
            } finally {
                Device.ReleaseIOARmSettings( ref rmSettingsForSet );
            }

            return ResultCode.NoError;
        }

        #endregion

        // RecMic2に関する設定情報の設定
        public ResultCode SetDirectrecConfigurationInfo( DirectrecConfigurationInfo directrecConf , UpdateOption option = UpdateOption.ActivateSettings )
        {
            // Stages the configuration into rmSettingsForSet and, unless ReserveSettings is given,
            // transfers it at once.
            MethodBase methodNameForLog = MethodInfo.GetCurrentMethod();

            // 設定パラメータチェック
            if ( directrecConf == null ) {
                Logger.LogError( methodNameForLog , "directrecConf == null" );
                return ResultCode.ArgumentNull;
            }

            if ( ioaRecMic == null ) {
                Logger.LogError( methodNameForLog , "this.ioaRecMic == null" );
                return ResultCode.ArgumentError;
            }

            ResultCode result;

            // An object already staged by an earlier ReserveSettings call is reused, so values
            // from several calls accumulate and are transferred together.
            if ( rmSettingsForSet == null ) {

                rmSettingsForSet = Device.GetIOARmSettings( ioaRecMic );

                if ( rmSettingsForSet == null ) {
                    Logger.LogError( methodNameForLog , "this.rmSettingsForSet == null" );
                    return ResultCode.ArgumentError;
                }
            }

            try {
                // Page情報を設定
                result = SetDirectrecConfigurationInfoData( rmSettingsForSet , directrecConf );

                // 設定の確定
                if ( option == UpdateOption.ReserveSettings ) {
                    // ReserveSettings returns the staging result without a transfer. The object
                    // stays staged because the finally block releases it only for
                    // ActivateSettings.
                    return result;
                }

                try {
                    UpdateRmSettings();
                } catch ( Exception exception ) {
                    Logger.LogError( methodNameForLog , exception );
                    // A transfer failure is reported only when staging had no error, so the first
                    // error found is the one returned.
                    if ( result == ResultCode.NoError ) {
                        result = ResultCode.TransferAllPagesFailed;
                    }
                }
            } finally {
                // Only ActivateSettings releases the staged object; an option that transfers
                // without releasing keeps it for further use.
                if ( option == UpdateOption.ActivateSettings ) {
                    Device.ReleaseIOARmSettings( ref rmSettingsForSet );
                }
            }

            return result;
        }

        // RecMic2に関する設定情報の設定
        private ResultCode SetDirectrecConfigurationInfoData( IOARmSettings2 settings , DirectrecConfigurationInfo directrecConf )
        {
            // Writes each group into the given settings object on its own; a failure in one group
            // is logged and the next group is still tried. The first error code recorded is kept.
            // Example: a bad author ID gives NotSupportAuthorIDFormat, and a later failed beep
            // write does not replace it.
            MethodBase methodNameForLog = MethodInfo.GetCurrentMethod();

            // 作成者ＩＤ設定
            ResultCode result = SetAuthorID( directrecConf.userID );
            if ( result != ResultCode.NoError ) {
                result = ResultCode.NotSupportAuthorIDFormat;
            }

            // 警告音
            try {
                // The beep conversion also receives SupportFunction, unlike the other conversions
                // here.
                settings.Basic_General_BeepSound = DirectrecConfigurationInfo.ToAudioSDK( directrecConf.beepSound , this.SupportFunction);
            } catch ( Exception exception ) {
                Logger.LogError( methodNameForLog , exception );
                if ( result == ResultCode.NoError ) {
                    result = ResultCode.RequestedOptionFailed;
                }
            }

            // ボタンクリック音
            try {
                settings.Basic_General_ButtonClickSuppression = directrecConf.buttonClick;
            } catch ( Exception exception ) {
                Logger.LogError( methodNameForLog , exception );
                if ( result == ResultCode.NoError ) {
                    result = ResultCode.RequestedOptionFailed;
                }
            }

            // トラックボール
            try {
                // Trackball, sensitivity and click lock are written only for models with
                // TrackBallSetting, matching the read side.
                if ( ( this.SupportFunction & SupportDirectrecFunction.TrackBallSetting ) == SupportDirectrecFunction.TrackBallSetting ) {
                    settings.Basic_General_EnableTrackBall = directrecConf.trackBall;
                    settings.Basic_General_TrackBallSensitivity = DirectrecConfigurationInfo.ToAudioSDK( directrecConf.sensitivity );
                    // The click lock value is cast to byte, so only its low eight bits reach the
                    // device; 300, for example, becomes 44.
                    settings.Basic_General_ClickLock = (byte)directrecConf.ClickLockSensitivity;

                }
            } catch ( Exception exception ) {
                Logger.LogError( methodNameForLog , exception );
                if ( result == ResultCode.NoError ) {
                    result = ResultCode.RequestedOptionFailed;
                }
            }

            // Only assignments that differ from the cache are written, so an unchanged list causes
            // no button writes. Buttons absent from the cache (index -1) and UnSupport entries are
            // skipped.
            for ( int i = 0; i < directrecConf.functionList.Length; i++ ) {
                CustomButtonID calibrationButtonID = null;
                calibrationButtonID = directrecConf.functionList[i];

                int index = this.GetIndexOfButtonFunctionInfo( calibrationButtonID.buttonID );
                if ( index >= 0 && ( this.buttonCustomInfo[index].functionID != calibrationButtonID.functionID && calibrationButtonID.buttonID != ButtonID.UnSupport ) ) {


                    try {
                        var funcN = DirectrecConfigurationInfo.ToAudioSDK( calibrationButtonID.functionID );
                        settings.set_Basic_CustomButton_Function( ( oaButtonID )calibrationButtonID.buttonID , funcN );

                    } catch ( Exception exception ) {
                        Logger.LogError( methodNameForLog , exception );
                        if ( result == ResultCode.NoError ) {
                            result = ResultCode.RequestedOptionFailed;
                        }
                        continue;
                    }
                    // The cache is updated only after a successful write, so it matches what has
                    // been staged even when ReserveSettings defers the transfer. A failed write
                    // keeps the old entry, so the next call tries again.
                    buttonCustomInfo[index].functionID = calibrationButtonID.functionID;

                }
            }

            return result;
        }

        // RecMic2詳細設定情報の設定
        public ResultCode SetRecordingSetting( RecordingSetting recordingSetting , UpdateOption option )
        {
            // Stages like SetDirectrecConfigurationInfo, but the staging outcome is checked only
            // after a transfer. With ReserveSettings the method returns NoError even if some
            // values failed to stage. A failed transfer returns TransferAllPagesFailed before the
            // staging outcome is looked at.
            MethodBase methodNameForLog = MethodInfo.GetCurrentMethod();

            // 記録方式 マイク設定 より設定可能
            if ( recordingSetting == null ) {
                Logger.LogError( methodNameForLog , "recMic2Setting == null" );
                return ResultCode.ArgumentNull;
            }

            if ( ioaRecMic == null ) {
                Logger.LogError( methodNameForLog , "this.ioaRecMic == null" );
                return ResultCode.ArgumentError;
            }

            ResultCode result;
            bool setData;

            if ( rmSettingsForSet == null ) {
                rmSettingsForSet = Device.GetIOARmSettings( ioaRecMic );

                if ( rmSettingsForSet == null ) {
                    Logger.LogError( methodNameForLog , "this.rmSettingsForSet == null" );
                    return ResultCode.ArgumentError;
                }
            }

            try {
                // Page情報を設定
                setData = SetRecordingSettingData( rmSettingsForSet , recordingSetting );

                // 設定の確定
                if ( option == UpdateOption.ReserveSettings ) {
                    return ResultCode.NoError;
                }

                try {
                    UpdateRmSettings();
                } catch ( Exception exception ) {
                    Logger.LogError( methodNameForLog , exception );
                    return ResultCode.TransferAllPagesFailed;
                }

            } finally {
                if ( option == UpdateOption.ActivateSettings ) {
                    Device.ReleaseIOARmSettings( ref rmSettingsForSet );
                }
            }

            if ( !setData ) {
                Logger.LogError( methodNameForLog , "setData == false" );
                return ResultCode.RequestedOptionFailed;
            }

            return ResultCode.NoError;
        }

        // RecMic2に関する記録設定の設定
        private bool SetRecordingSettingData( IOARmSettings2 settings , RecordingSetting recordingSetting )
        {
            // Checks the request against the current device values from GetRecordingSetting; if
            // that read fails, nothing is written and false is returned. Each of the three writes
            // has its own try, so one failure is logged and makes the result false without
            // stopping the others.
            MethodBase methodNameForLog = MethodInfo.GetCurrentMethod();

            // マイク設定 プロファイル
            RecordingSetting getData;
            ResultCode result = GetRecordingSetting( out getData );
            if ( result != ResultCode.NoError ) {
                Logger.LogError( methodNameForLog , "Error GetRecMic2Setting()=[{0}]" , result.ToString() );
                return false;
            }

            bool resultError = false;

            try
            {
                // プロファイルの選択
                if ( recordingSetting.activeMicSettingProfileType != MicSettingProfileType.Off &&
                    getData.supportedMicSettingProfileType.HasFlag( recordingSetting.activeMicSettingProfileType ) )

                {
                    // Written only when the request is not Off and its bit is in the supported
                    // mask. A type whose bit is missing from supportedMicSettingProfileType is
                    // skipped without counting as an error.
                    settings.Basic_MicSetting_ActiveProfile = (byte)recordingSetting.activeMicSettingProfileType;
                }
            }
            catch (Exception exception)
            {
                Logger.LogError(methodNameForLog, exception);
                resultError = true;
            }

            // マイク設定　マイク設定 マイク設定
            // マイクモーション制御 
            try
            {
                if ( getData.micMotionControl != MicMotionControl.UnSupport &&
                    recordingSetting.micMotionControl != MicMotionControl.UnSupport )

                {
                    // Written only when neither the device value nor the request is UnSupport; an
                    // UnSupport on either side skips the write without counting as an error.
                    settings.Basic_General_MicMotionControl = (byte)recordingSetting.micMotionControl;
                }
            }
            catch (Exception exception)
            {
                Logger.LogError(methodNameForLog, exception);
                resultError = true;
            }

            // マイク置き感度の設定
            try
            {
                {
                    if ( getData.micStandDetection != MicStandDetection.UnSupport &&
                        recordingSetting.micStandDetection != MicStandDetection.UnSupport )
                    {
                        // Same rule as mic motion control: UnSupport on either side leaves the
                        // device value unchanged.
                        settings.Basic_General_MicStandDetection = (byte)recordingSetting.micStandDetection;
                    }
                }

            }
            catch (Exception exception)
            {
                Logger.LogError(methodNameForLog, exception);
                resultError = true;
            }

            if ( resultError ) {
                return false;
            }

            return true;
        }

        // ボタンのカスタマイズ可能な機能IDの取得
        private ResultCode GetCustomizableButtons(out ButtonID[] buttonArray)
        {
            // Needs both the device and its capabilities. Any exception from the capability call
            // gives UnknownError with buttonArray left null.
            MethodBase methodNameForLog = MethodInfo.GetCurrentMethod();

            buttonArray = null;

            if (ioaRecMic == null)
            {
                Logger.LogError(methodNameForLog, "this.ioaRecMic == null");
                return ResultCode.ArgumentError;
            }

            if (rmCapabilities == null)
            {
                Logger.LogError(methodNameForLog, "this.rmCapabilities == null");
                return ResultCode.ArgumentError;
            }

            try
            {
                List<ButtonID> buttonArrayList = new List<ButtonID>();
                
                // カスタマイズ機能の割り当て可能なボタンIDの取得
                oaButtonID[] buttons = new oaButtonID[MaxNumOfButtonIDs];
                // The capability call fills a fixed buffer of MaxNumOfButtonIDs entries through a
                // reference to its first element.
                rmCapabilities.Basic_CustomButton_CustomizableButtons_List(MaxNumOfButtonIDs, ref buttons[0]);

                // Entries are copied until the -1 end marker or the end of the 32-entry buffer.
                // Example: six IDs followed by -1 give a six-element array.
                for (int i = 0; i < MaxNumOfButtonIDs; i++)
                {
                    // リストの終端
                    if ( (int)buttons[i] == -1 ) {
                        break;
                    }

                    buttonArrayList.Add((ButtonID)buttons[i]);
                }

                buttonArray = buttonArrayList.ToArray();
            }
            catch (Exception exception)
            {
                Logger.LogError(methodNameForLog, exception);
                return ResultCode.UnknownError;
            }

            return ResultCode.NoError;
        }

        /// <summary>
        /// 個別ボタンの機能割り当ての取得
        /// </summary>
        private ResultCode GetCustomButtonID( ButtonID button, out DirectrecFunctionID function )
        {
            // Reads one button's assignment from rmSettingsForGet and converts it. function is set
            // to Disable before any check, so every error path hands back Disable.
            MethodBase methodNameForLog = MethodInfo.GetCurrentMethod();

            function = DirectrecFunctionID.Disable;

            if ( button == ButtonID.UnSupport ) {
                Logger.LogError(methodNameForLog, "button == ButtonID.UnSupport");
                return ResultCode.InvalidParameter;
            }

            if ( rmSettingsForGet == null ) {
                Logger.LogError(methodNameForLog, "settings == null");
                return ResultCode.ArgumentNull;
            }

            try
            {
                oaFunctionID funcN = rmSettingsForGet.get_Basic_CustomButton_Function((oaButtonID)button);
                function = DirectrecConfigurationInfo.ToDeviceOperation(funcN);
            }
            catch (Exception exception)
            {
                Logger.LogError(methodNameForLog, exception);
                return ResultCode.UnknownError;
            }

            // 外部アプリは割り当て名がオーディオ、アプリのいずれかのものは割り当てない
            if ( function == DirectrecFunctionID.AudioUploadMonitorVolume_Down_DownProgress ||
                 function == DirectrecFunctionID.AudioUploadMonitorVolume_Down_Up ||
                 function == DirectrecFunctionID.AudioUploadMonitorVolume_Up_UpProgress ||
                 function == DirectrecFunctionID.AudioUploadMonitorVolume_Up_Up ||
                 function == DirectrecFunctionID.AudioDownloadMonitorVolume_Down_DownProgress ||
                 function == DirectrecFunctionID.AudioDownloadMonitorVolume_Down_Up ||
                 function == DirectrecFunctionID.AudioDownloadMonitorVolume_Up_UpProgress ||
                 function == DirectrecFunctionID.AudioDownloadMonitorVolume_Up_Up ) {

                // All eight audio upload and download monitor volume assignments are reported as
                // Application.
                function = DirectrecFunctionID.Application;
            }

            return ResultCode.NoError;
        }

        #region volumeControl関連

        /// <summary>
        /// ボリューム確定時にクロストークする項目を事前にOFFにする
        /// </summary>
        internal ResultCode DisableVolumeControl()
        {
            // Works as a pair with ResetVolumeControl: it switches volume control off and
            // remembers that it was on, so the reset can switch it back. When volume control is
            // already off, nothing is transferred and enablesVolumeControlKeep stays false, so the
            // later reset does nothing.
            MethodBase methodNameForLog = MethodInfo.GetCurrentMethod();

            if ( ioaRecMic == null ) {
                Logger.LogError( methodNameForLog , "this.ioaRecMic == null" );
                return ResultCode.ArgumentError;
            }

            // Models without the VolumeControl flag get NotSupported without any device call.
            if ( (SupportFunction & SupportDirectrecFunction.VolumeControl) != SupportDirectrecFunction.VolumeControl ) {
                return ResultCode.NotSupported;
            }

            try {
                
                // Shares the staged object. Values staged earlier with ReserveSettings are
                // transferred together with this change, and the object is released after a transfer.
                bool keepStaged = rmSettingsForSet != null;
                if ( rmSettingsForSet == null ) {
                    rmSettingsForSet = Device.GetIOARmSettings( ioaRecMic );
    
                    if ( rmSettingsForSet == null ) {
                        Logger.LogError( methodNameForLog , "this.rmSettingsForSet == null" );
                        return ResultCode.ArgumentError;
                    }
                }
                
                try {

                    // The current value is read from the staged object, so a value staged earlier
                    // with ReserveSettings counts here.
                    bool setting = rmSettingsForSet.Basic_General_EnableVolumeControl;
                    if ( !setting ) {
                        return ResultCode.NoError;
                    }

                    // From here on the staged object is transferred and then released, whether the
                    // transfer succeeds or throws.
                    keepStaged = false;

                    // 保持
                    enablesVolumeControlKeep = setting;

                    // 設定
                    rmSettingsForSet.Basic_General_EnableVolumeControl = false;
                    this.UpdateRmSettings();
                } finally {
                    if ( !keepStaged ) {
                        Device.ReleaseIOARmSettings( ref rmSettingsForSet );
                    }
                }
            } catch (Exception exception) {
                // Failures are logged and still reported as NoError. If the transfer threw after
                // the value was remembered, the flag stays true and a later reset still tries to
                // restore it.
                Logger.LogError( methodNameForLog , exception );
                return ResultCode.NoError;
            }
            return ResultCode.NoError;
        }

        /// <summary>
        /// ボリューム確定後に元に戻す
        /// </summary>
        internal ResultCode ResetVolumeControl()
        {
            MethodBase methodNameForLog = MethodInfo.GetCurrentMethod();

            if ( ioaRecMic == null ) {
                Logger.LogError( methodNameForLog , "this.ioaRecMic == null" );
                return ResultCode.ArgumentError;
            }

            if ((SupportFunction & SupportDirectrecFunction.VolumeControl) != SupportDirectrecFunction.VolumeControl )
            {
                return ResultCode.NotSupported;
            }

            // 保持してなければ解除しない
            if ( !enablesVolumeControlKeep ) {
                return ResultCode.NoError;
            }

            try {

                // Any staged object is reused, so reserved values go out with this transfer. The
                // finally block releases it in every case, even when it was staged before this
                // call.
                if ( rmSettingsForSet == null ) {
                    rmSettingsForSet = Device.GetIOARmSettings( ioaRecMic );

                    if ( rmSettingsForSet == null ) {
                        Logger.LogError( methodNameForLog , "this.rmSettingsForSet == null" );
                        return ResultCode.ArgumentError;
                    }
                }

                try {

                    rmSettingsForSet.Basic_General_EnableVolumeControl = enablesVolumeControlKeep;

                    this.UpdateRmSettings();

                    // The flag is cleared only after a successful transfer, so a failed restore
                    // leaves it set and a later call tries again.
                    enablesVolumeControlKeep = false;
                } finally {
                    Device.ReleaseIOARmSettings( ref rmSettingsForSet );
                }
            } catch ( Exception exception ) {
                // As in DisableVolumeControl, errors are logged and NoError is returned.
                Logger.LogError( methodNameForLog , exception );
                return ResultCode.NoError;
            }
            return ResultCode.NoError;
        }

        #endregion

        #region リリース関連

        /// <summary>
        /// リソース開放の排他処理を所持していし、それが終わったらRelease
        /// </summary>
        private void ReleaseProcess()
        {
            // リリース時にリソースの問題でスキップされないようにThreadpoolにすることで、
            // デバイスを全て閉じてからReleaseControlにいくようにする。

            // Child用のリリースロック解除待ちスレッド起動
            if ( this.parentDeviceClass != null ) {
                // The work is queued rather than called, so Dispose returns without waiting; the
                // parent receives releaseThread as the work item's state.
                ThreadPool.QueueUserWorkItem( this.parentDeviceClass.RemoveChildReleaseThread , this.releaseThread );
            }


            // No controller instance may exist, and then this step is skipped.
            DeviceController deviceControllerInstance = DeviceController.GetNowInstance();
            if ( deviceControllerInstance != null ) {
                deviceControllerInstance.RemoveReleaseThread( releaseThread );
            }
        }

        #endregion

        #endregion

        private const int cDR2000ButtonCount = 6;   // 旧機種は6つ
    }
}
