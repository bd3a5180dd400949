/*
 * Holds a recorder's RecorderInformation and SystemInformation, built in the constructor from the
 * device's capabilities and settings when a device interface is given. Author ID and active media
 * changes raised by SystemInformation are relayed to one subscriber each, posted to the thread of
 * a hidden Control created in the constructor, and each relay waits up to 2000 ms for the
 * subscriber. ModelName pushes its value into both information objects. Dispose detaches the
 * subscribers, disposes SystemInformation and drops RecorderInformation.
 */
namespace DSS.DeviceOperation
{
    using System;
    using System.Reflection;
    using System.Windows.Forms;

    public class ODIDevice : IDisposable
    {
        private bool disposed;

        // ASDK Device interface.
        private OlyAudComLib.IOADevice ioaDevice;

        /// <summary>
        /// Built before systemInfoClass, which receives it in its constructor.
        /// </summary>
        private RecorderInformation recorderInfoClass;

        private SystemInformation systemInfoClass;

        // ボディフォン型番キャッシュ
        private string modelName;

        /// <summary>
        /// Created on the constructing thread; relayed notifications run on that thread through its
        /// message loop.
        /// </summary>
        private Control invokeControl;

        private Device.DelegateAuthorIDChangeNotify keepAuthorIDChangeNotify;

        private StorageDevice.DelegateChangeActiveMedia keepActiveMediaChangeNotify;

        internal string ModelName
        {
            // Only this class can read the cached name; the setter is the way to update it.
            private get { return this.modelName; }
            set
            {
                this.modelName = value;
                // Either object may be null: neither exists without a device, and systemInfoClass
                // is also missing when the device is not an IOADvrDevice.
                if (this.systemInfoClass != null)
                {
                    this.systemInfoClass.ModelName = this.modelName;
                }
                if (this.recorderInfoClass != null)
                {
                    this.recorderInfoClass.ModelName = this.modelName;
                }
            }
        }

        public RecorderInformation recorderInfo { get { return this.recorderInfoClass; } }

        public SystemInformation systemInfo { get { return this.systemInfoClass; } }

        internal ODIDevice(OlyAudComLib.IOADevice ioaDevice, OlyAudComLib.IOADvrCapabilities2 dvrCapabilities, OlyAudComLib.IOADvrSettings3 dvrSettings)
        {
            this.invokeControl = new Control();
            // Forces creation of the handle, so the Created checks in the relays pass and
            // BeginInvoke has a target.
            this.invokeControl.CreateControl();
            this.ioaDevice = ioaDevice;

            // With a null device neither object is created, and recorderInfo and systemInfo return
            // null.
            if (this.ioaDevice != null)
            {
                // RecorderInformationオブジェクトの生成
                this.CreateRecorderInfo(dvrCapabilities);

                // SystemInformationオブジェクトの生成
                this.CreateSystemInfo(dvrCapabilities, dvrSettings);
            }
        }

        ~ODIDevice()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);

            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (!this.disposed)
            {
                if (isDisposing)
                {
                    MethodBase method;
                    method = MethodInfo.GetCurrentMethod();
                    // Subscribers are detached before the information objects are released, so no
                    // relay reaches them afterwards.
                    Logger.LogDebug(method, "[000] Start");

                    // 著者IDの変更通知委譲解除
                    this.UnsubscribeAuthorIDChangeNotify();

                    // Active Mediaの変更通知委譲解除
                    this.UnsubscribeActiveMediaChangeNotify();

                    Logger.LogDebug(method, "[001] systemInfoClass");

                    // SystemInformation オブジェクトの解放
                    if (this.systemInfoClass != null)
                    {
                        this.systemInfoClass.Dispose();
                        this.systemInfoClass = null;
                    }
                    Logger.LogDebug(method, "[002] recorderInfoClass");

                    // RecorderInformation オブジェクトの解放
                    if (this.recorderInfoClass != null)
                    {
                        // RecorderInformation is only dereferenced here, not disposed.
                        this.recorderInfoClass = null;
                    }

                    Logger.LogDebug(method, "[999] End");
                }
                this.disposed = true;
            }
        }

        private void CreateRecorderInfo(OlyAudComLib.IOADvrCapabilities2 dvrCapabilities)
        {
            // Must run before CreateSystemInfo, which passes recorderInfoClass into
            // SystemInformation.
            this.recorderInfoClass = new RecorderInformation(this.ioaDevice, dvrCapabilities);
        }

        private void CreateSystemInfo(OlyAudComLib.IOADvrCapabilities2 dvrCapabilities, OlyAudComLib.IOADvrSettings3 dvrSettings)
        {
            // The as-cast yields null when the device lacks IOADvrDevice; then systemInfoClass
            // stays null and no change notifications are relayed.
            OlyAudComLib.IOADvrDevice ioaDvr = this.ioaDevice as OlyAudComLib.IOADvrDevice;

            if (ioaDvr == null)
            {
                Logger.LogError(System.Reflection.MethodInfo.GetCurrentMethod(), "ioaDvr = null");
                return;
            }

            this.systemInfoClass = new SystemInformation(ioaDvr, dvrCapabilities, dvrSettings, this.recorderInfoClass);

            // 著者ID変更通知発行
            this.systemInfoClass.SubscribeAuthorIDChangeNotify(this.OnChangeAuthorID);

            // 記録メディア形式変更通知 購読
            this.systemInfoClass.SubscribeActiveMediaChangeNotify(this.OnChangeActiveMedia);
        }

        /// <summary>
        /// 変数やコールバック関数の宣言(著者ID用, イベント定義)
        /// </summary>
        private event Device.DelegateAuthorIDChangeNotify AuthorIDChangeNotify;

        /// <summary>
        /// 著者IDの変更通知委譲
        /// </summary>
        /// <param name="function"></param>
        internal void SubscribeAuthorIDChangeNotify(Device.DelegateAuthorIDChangeNotify function)
        {
            // Only the first handler is kept: a second subscription is ignored until the first is
            // removed.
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
            // Created confirms that the control's handle exists, since BeginInvoke needs one.
            if (this.AuthorIDChangeNotify != null &&
                this.invokeControl != null &&
                this.invokeControl.Created)
            {
                try
                {
                    // The wait's result is ignored: after 2000 ms the caller moves on while the
                    // posted call may still run later. If this runs on invokeControl's own thread,
                    // the posted call cannot start until this method returns, so the wait lasts
                    // the full 2000 ms.
                    this.invokeControl.BeginInvoke((MethodInvoker)delegate
                    {
                        try
                        {
                            this.AuthorIDChangeNotify(this, e);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                        }
                    }).AsyncWaitHandle.WaitOne(2000, false);
                }
                catch (Exception ex)
                {
                    Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                }
            }
        }

        /// <summary>
        /// 変数やコールバック関数の宣言(Active Media Type用, イベント定義)
        /// </summary>
        private event StorageDevice.DelegateChangeActiveMedia ActiveMediaChangeNotify;

        /// <summary>
        /// Active Media Typeの変更通知委譲
        /// </summary>
        /// <param name="function"></param>
        internal void SubscribeActiveMediaChangeNotify(StorageDevice.DelegateChangeActiveMedia function)
        {
            // Same single-handler rule as the author ID subscription.
            if (this.keepActiveMediaChangeNotify == null)
            {
                this.keepActiveMediaChangeNotify = function;
                this.ActiveMediaChangeNotify += this.keepActiveMediaChangeNotify;
            }
        }

        /// <summary>
        /// Active Mediaの変更通知委譲解除
        /// </summary>
        private void UnsubscribeActiveMediaChangeNotify()
        {
            if (this.keepActiveMediaChangeNotify != null)
            {
                this.ActiveMediaChangeNotify -= this.keepActiveMediaChangeNotify;
                this.keepActiveMediaChangeNotify = null;
            }
        }

        private void OnChangeActiveMedia(object sender, ActiveMediaChangeEventArgs e)
        {
            // Same relay as OnChangeAuthorID: posted to the control's thread and waited on for up
            // to 2000 ms.
            if (this.ActiveMediaChangeNotify != null &&
                this.invokeControl != null &&
                this.invokeControl.Created)
            {
                try
                {
                    this.invokeControl.BeginInvoke((MethodInvoker)delegate
                    {
                        try
                        {
                            this.ActiveMediaChangeNotify(this, e);
                        }
                        catch (Exception ex)
                        {
                            Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                        }
                    }).AsyncWaitHandle.WaitOne(2000, false);
                }
                catch (Exception ex)
                {
                    // BeginInvokeでExceptionが起こってもこの関数内で対処できないため
                    Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                }
            }
        }
    }
}
