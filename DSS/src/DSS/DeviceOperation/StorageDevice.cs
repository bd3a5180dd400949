/*
 * Wraps one device object from OlyAudComLib and turns its drive, folder, author ID, active media,
 * clock, job number and file-list operations into methods that report failures mainly as
 * ResultCode values or empty results. Each operation reads DeviceType at call time and casts the
 * shared ioaDevice to the interface for that type (ODI recorder, DVR, general device or media).
 * ODI-only features go through the ODIDevice built by the constructor and its
 * systemInfo.system3Info chain. Author ID and active-media changes flow from ODIDevice into
 * OnChangeAuthorID and OnChangeActiveMedia, which fill in unknown values from the device and
 * re-raise them to a single subscriber. A hidden WinForms control marshals some calls to the
 * constructing thread, remote desktop sessions get UNC share paths instead of drive letters, and
 * the parentDevice setter must run before any call that needs the handle or product ID.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using OlyAudComLib;

namespace DSS.DeviceOperation
{
    /// <summary>
    /// Class that manages storage device recognized by AudioSDK
    ///
    /// Supported devices are the following
    /// DVR    : DB5100, DVT6000, etc
    /// General: DM10/20/30, WS853, etc.
    /// ODI    : DP-(O)20(II) and 21(II) with FW version 2.0
    ///
    /// Unsupported devices are the following
    /// DP-20, 21, RD21
    /// </summary>
    public class StorageDevice : IDisposable
    {
        /// <summary>
        /// true if disposed, else false
        /// </summary>
        private bool disposed;

        /// <summary>
        /// IOADevice type object
        /// </summary>
        private IOADevice ioaDevice;

        /// <summary>
        /// IOADvrCapabilities type object
        /// </summary>
        private IOADvrCapabilities2 dvrCapabilities;

        /// <summary>
        /// IOAManufacturerDvrDevice type object
        /// </summary>
        private IOAManufacturerDvrDevice2 manufacturerDvr;

        /// <summary>
        /// IOAFileControl type object
        /// </summary>
        private IOAFileControl ioaFileControl;

        /// <summary>
        /// variable of ODIDevice class
        /// </summary>
        private ODIDevice odiDevClass = null;

        /// <summary>
        /// variable of Device class
        /// </summary>
        private Device parentDeviceClass;

        /// <summary>
        /// variable of marketing name
        /// </summary>
        private string modelName;

        /// <summary>
        /// Product ID of DM10/20/30, which has no folder F and G
        /// </summary>
        private const uint DM10_20_30ProductID = 0x00000209;

        /// <summary>
        /// control for invoke UI thread
        /// </summary>
        private Control invokeControl = null;

        /// <summary>
        /// Max number of displayable characters of folder at ODI version 3
        /// </summary>
        internal const uint ODI_V3_FOLDER_NAME_LEN = 16;

        /// <summary>
        /// Max number of displayable characters of folder at ODI
        /// </summary>
        private const uint ODI_FOLDER_NAME_LEN = 12;

        /// <summary>
        /// Max number of displayable characters of folder at DVR
        /// </summary>
        private const uint DVR_FOLDER_NAME_LEN = 8;

        /// <summary>
        /// Path without drive letter generated when accessing device connected to RDS
        /// </summary>
        private const string UncPrefix = @"\\{0}\MinozaDevice_{1}$";

        /// <summary>
        /// Object exclusion control
        /// </summary>
        private ObjectExclusion objectexclusion = new ObjectExclusion();

        /// <summary>
        /// Get Model name
        /// </summary>
        internal string ModelName
        {
            // Only this class can read the name back; outside code can only assign it.
            private get
            {
                return this.modelName;
            }
            set
            {
                this.modelName = value;

                // Propagate the value to ODIDevice if it's said to have been created.
                if (this.odiDevClass != null)
                {
                    // Only ODI devices have odiDevClass, so for every other device type the name
                    // is kept here alone; for ODI devices both copies stay equal after each
                    // assignment.
                    this.odiDevClass.ModelName = this.modelName;
                }
            }
        }

        /// <summary>
        /// Get device handle
        /// </summary>
        /// <returns>Device handle.</returns>
        internal uint GetDeviceHandle()
        {
            // Passes the call straight to the parent Device, so parentDevice must have been
            // assigned first; otherwise this dereferences a null field and throws.
            return this.parentDeviceClass.GetDeviceHandle();
        }

        /// <summary>
        /// Check wether device operation class can remove
        /// </summary>
        /// <returns>true: dereferenced</returns>
        internal bool CanRemove()
        {
            // Reference counting is done entirely by the ObjectExclusion instance created with
            // this object; these three members pass its results through unchanged.
            return this.objectexclusion.CanRemove();
        }

        /// <summary>
        /// Increment referenced count
        /// </summary>
        /// <returns>result</returns>
        internal int IncrementRef()
        {
            return this.objectexclusion.IncrementRef();
        }

        /// <summary>
        /// Decrement referenced count
        /// </summary>
        /// <returns>result</returns>
        internal int DecrementRef()
        {
            return this.objectexclusion.DecrementRef();
        }

        /// <summary>
        /// Set the reference to the parent device class that manages this device class
        /// </summary>
        internal Device parentDevice
        {
            set
            {
                // There is only a setter; the stored Device supplies the handle for
                // GetDeviceHandle and the product ID that GetFolderName checks.
                this.parentDeviceClass = value;
            }
        }

        /// <summary>
        /// Get object of ODI device
        /// </summary>
        public ODIDevice odiDev
        {
            // Null for every device type other than odt_ODIDvr, because the constructor creates it
            // only for that type, and Dispose sets it back to null.
            get { return this.odiDevClass; }
        }

        /// <summary>
        /// Windows Terminal Services call that GetTerminalServerClientNameWTSAPI uses to read the
        /// remote desktop client's machine name for the current session.
        /// </summary>
        [DllImport("Wtsapi32.dll")]
        private static extern bool WTSQuerySessionInformation(IntPtr hServer, int sessionId, WtsInfoClass wtsInfoClass, out IntPtr sessionInfo, out uint sessionInfoSize);

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ioaDevice">IOADevice object</param>
        /// <param name="dvrCapabilities">IOADvrCapabilities2 object</param>
        /// <param name="dvrSettings">dvrSettings object</param>
        /// <param name="manufacturerDvr">IOAManufacturerDvrDevice2 object</param>
        internal StorageDevice(IOADevice ioaDevice, IOADvrCapabilities2 dvrCapabilities, IOADvrSettings3 dvrSettings, IOAManufacturerDvrDevice2 manufacturerDvr)
        {
            // The control belongs to the thread running this constructor; later Invoke and
            // BeginInvoke calls on it run their delegates on that same thread, which SetAuthorID
            // and SetDownloadProgress depend on.
            this.invokeControl = new Control();
            this.invokeControl.CreateControl();
            this.ioaDevice = ioaDevice;
            this.dvrCapabilities = dvrCapabilities;
            this.manufacturerDvr = manufacturerDvr;
            // A file-control object owned by this instance; GetWCSDownloadFiles hands it to each
            // WCSDownloadDictation it builds.
            this.ioaFileControl = new OAFileControlClass();

            // Create an instance of ODIDevice if it's said to be an ODI device
            if (this.ioaDevice.DeviceType == oaDeviceType.odt_ODIDvr)
            {
                // dvrSettings is used only here, so it has no effect for non-ODI devices.
                this.odiDevClass = new ODIDevice(this.ioaDevice, dvrCapabilities, dvrSettings);
                // These subscriptions route ODIDevice notifications through OnChangeAuthorID and
                // OnChangeActiveMedia, which replace unknown values before re-raising them to this
                // class's own single subscriber.
                this.odiDevClass.SubscribeAuthorIDChangeNotify(this.OnChangeAuthorID);
                this.odiDevClass.SubscribeActiveMediaChangeNotify(this.OnChangeActiveMedia);
            }
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~StorageDevice()
        {
            // Finalizer path: passing false skips the managed cleanup of unsubscribing and
            // disposing ODIDevice, because those objects may already have been finalized.
            this.Dispose(false);
        }

        /// <summary>
        /// Referred releaser
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            // After explicit disposal the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Releaser
        /// </summary>
        /// <param name="isDisposing">true:referred</param>
        protected virtual void Dispose(bool isDisposing)
        {
            // The flag makes a repeated call harmless: a second Dispose(true) skips all cleanup.
            if (!this.disposed)
            {
                if (isDisposing)
                {
                    MethodBase currentMethod = MethodBase.GetCurrentMethod();
                    Logger.LogDebug(currentMethod, "[000] Start");
                    // The kept handlers are removed before ODIDevice is disposed, so a
                    // notification arriving during teardown finds no subscriber and is dropped by
                    // the null check in the matching On handler.
                    this.UnsubscribeAuthorIDChangeNotify();
                    this.UnsubscribeActiveMediaChangeNotify();
                    Logger.LogDebug(currentMethod, "[001] odiDevClass");
                    if (this.odiDevClass != null)
                    {
                        this.odiDevClass.Dispose();
                        this.odiDevClass = null;
                    }

                    Logger.LogDebug(currentMethod, "[999] End");
                }
            }

            // Set on both the explicit and the finalizer path, so any later call does nothing.
            this.disposed = true;
        }

        #region Active Media Change Notify
        /// <summary>
        /// Delegate
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">ActiveMediaChangeEventArgs</param>
        public delegate void DelegateChangeActiveMedia(object sender, ActiveMediaChangeEventArgs e);

        /// <summary>
        /// Delegate
        /// </summary>
        private event DelegateChangeActiveMedia ActiveMediaChangeNotify;

        /// <summary>
        /// keepActiveMediaChangeNotify
        /// </summary>
        private DelegateChangeActiveMedia keepActiveMediaChangeNotify = null;

        /// <summary>
        /// Subscription processing for receiving active media change notify.
        /// </summary>
        /// <param name="function">Handler to be registered.</param>
        public void SubscribeActiveMediaChangeNotify(DelegateChangeActiveMedia function)
        {
            // Only the first handler is kept; later calls are ignored until Dispose clears the
            // slot, so at most one listener is ever attached.
            if (this.keepActiveMediaChangeNotify == null)
            {
                this.keepActiveMediaChangeNotify = function;
                this.ActiveMediaChangeNotify += this.keepActiveMediaChangeNotify;
            }
        }

        /// <summary>
        /// Process to cancel subscription of active media change notification.
        /// </summary>
        private void UnsubscribeActiveMediaChangeNotify()
        {
            if (this.keepActiveMediaChangeNotify != null)
            {
                // Removes exactly the handler stored by SubscribeActiveMediaChangeNotify and
                // clears the slot; it is called only from Dispose.
                this.ActiveMediaChangeNotify -= this.keepActiveMediaChangeNotify;
                this.keepActiveMediaChangeNotify = null;
            }
        }

        /// <summary>
        /// Call delegate handler process when changing active media.
        /// </summary>
        /// <param name="sender">Notification source.</param>
        /// <param name="e">event argument.</param>
        private void OnChangeActiveMedia(object sender, ActiveMediaChangeEventArgs e)
        {
            if (this.ActiveMediaChangeNotify != null)
            {
                // An index of -1 means the sender did not know the active volume, so it is looked
                // up through GetActiveVolumeIndex and a new argument is built from the original
                // setting and the found index. Example: the device reports media value 1 with two
                // volumes, and the subscriber receives index 1.
                if (e.activeMediaIndex == -1)
                {
                    int result;
                    // Only Sdk_Exception suppresses the event; other failures such as
                    // Sdk_Unsuported still raise it, carrying the -1 that GetActiveVolumeIndex
                    // leaves in result.
                    if (this.GetActiveVolumeIndex(out result) == ResultCode.Sdk_Exception)
                    {
                        return;
                    }

                    ActiveMediaChangeEventArgs arg = new ActiveMediaChangeEventArgs(e.activeMediaSetting, result);
                    this.ActiveMediaChangeNotify(this, arg);
                }
                else
                {
                    // A known index is forwarded untouched.
                    this.ActiveMediaChangeNotify(this, e);
                }
            }
        }

        /// <summary>
        /// Invoke the method that is notorified ActiveMedia is changed to call it on UI
        /// </summary>
        internal void AllSetChangeActiveMedia()
        {
            // Builds an argument from -1 and routes it through OnChangeActiveMedia, which queries
            // the device for the current volume index whenever the argument reports -1; nothing
            // happens unless a handler is subscribed.
            ActiveMediaChangeEventArgs ar = new ActiveMediaChangeEventArgs(-1);
            this.OnChangeActiveMedia(this, ar);
        }
        #endregion

        #region AuthorID Change Notify
        /// <summary>
        /// Delegate
        /// </summary>
        private event Device.DelegateAuthorIDChangeNotify AuthorIDChangeNotify;

        /// <summary>
        /// keepAuthorIDChangeNotify
        /// </summary>
        private Device.DelegateAuthorIDChangeNotify keepAuthorIDChangeNotify = null;

        /// <summary>
        /// Subscription processing for receiving Author ID change notify.
        /// </summary>
        /// <param name="function">Handler to be registered.</param>
        internal void SubscribeAuthorIDChangeNotify(Device.DelegateAuthorIDChangeNotify function)
        {
            // Same single-slot rule as the active-media subscription: the first handler wins and
            // stays until Dispose.
            if (this.keepAuthorIDChangeNotify == null)
            {
                this.keepAuthorIDChangeNotify = function;
                this.AuthorIDChangeNotify += this.keepAuthorIDChangeNotify;
            }
        }

        /// <summary>
        /// Process to cancel subscription of Author ID change notification.
        /// </summary>
        private void UnsubscribeAuthorIDChangeNotify()
        {
            if (this.keepAuthorIDChangeNotify != null)
            {
                this.AuthorIDChangeNotify -= this.keepAuthorIDChangeNotify;
                this.keepAuthorIDChangeNotify = null;
            }
        }

        /// <summary>
        /// Call delegate handler process when changing Author ID.
        /// </summary>
        /// <param name="sender">Notification source.</param>
        /// <param name="e">event argument.</param>
        private void OnChangeAuthorID(object sender, AuthorIDChangeEventArgs e)
        {
            // All work, including the device query below, is skipped when no handler is attached.
            if (this.AuthorIDChangeNotify != null)
            {
                if (this.ioaDevice == null)
                {
                    Logger.LogInfo(MethodBase.GetCurrentMethod(), "ioaDevice is null");
                    return;
                }

                // Only ODI recorders forward author ID changes; for any other type the
                // notification is logged and dropped.
                if (this.ioaDevice.DeviceType != oaDeviceType.odt_ODIDvr)
                {
                    Logger.LogInfo(MethodBase.GetCurrentMethod(), "Unsupported Device");
                    return;
                }

                // An empty ID from the sender is treated as unknown and replaced with a fresh read
                // through the static GetAuthorID; any other value is passed on as received.
                if (e.authorID == string.Empty)
                {
                    AuthorIDChangeEventArgs arg = new AuthorIDChangeEventArgs(GetAuthorID(this.ioaDevice));
                    this.AuthorIDChangeNotify(this, arg);
                    return;
                }

                this.AuthorIDChangeNotify(this, e);
            }
        }

        /// <summary>
        /// Get device Author ID
        /// </summary>
        /// <param name="device">Target device</param>
        /// <returns>AuthorID</returns>
        internal static string GetAuthorID(IOADevice device)
        {
            string ret = string.Empty;
            // The device type selects which interface exposes UserID; the read is wrapped in a
            // lambda so Device.CatchAudioSdkReturnCode can perform it with string.Empty as its
            // fallback value.
            Func<string> func = null;
            if (device.DeviceType == oaDeviceType.odt_ODIDvr)
            {
                IOADvrDevice dvr = (IOADvrDevice)device;
                func = () => dvr.UserID;
            }
            else if (device.DeviceType == oaDeviceType.odt_GeneralDevice)
            {
                IOAGeneralDevice general = (IOAGeneralDevice)device;
                func = () => general.UserID;
            }
            else
            {
                // Any type other than ODI recorder or general device yields an empty string rather
                // than an error code.
                Logger.LogError(MethodBase.GetCurrentMethod(), "Unsupported device");
                return string.Empty;
            }

            if (func != null)
            {
                ret = Device.CatchAudioSdkReturnCode(func, string.Empty);
            }

            // A null or empty read becomes string.Empty; otherwise only the end is trimmed, so "AB
            // " comes back as "AB" while leading blanks are kept.
            if (String.IsNullOrEmpty(ret))
            {
                ret = string.Empty;
            }
            else
            {
                ret = ret.TrimEnd();
            }

            //ODIではGetUserIDで末尾に半角スペースが付いて手元に返ってくるためTrimする
            return ret;
        }

        /// <summary>
        /// Get authorID that is set this device.
        /// </summary>
        /// <param name="authorID">Author ID</param>
        /// <returns>ResultCode</returns>
        public ResultCode GetAuthorID(out string authorID)
        {
            try
            {
                // Wraps the static reader in ResultCode form: unsupported types give
                // Sdk_Unsuported, any exception gives Sdk_Exception, and authorID is string.Empty
                // on every failure path.
                authorID = string.Empty;
                if ((this.ioaDevice.DeviceType != oaDeviceType.odt_ODIDvr) && (this.ioaDevice.DeviceType != oaDeviceType.odt_GeneralDevice))
                {
                    Logger.LogError(MethodBase.GetCurrentMethod(), "Unsupported device");
                    return ResultCode.Sdk_Unsuported;
                }

                authorID = GetAuthorID(this.ioaDevice);
                return ResultCode.Success;
            }
            catch (Exception e)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), e);
                authorID = string.Empty;
                return ResultCode.Sdk_Exception;
            }
        }

        /// <summary>
        /// Set Author ID.
        /// </summary>
        /// <param name="authorID">Author ID to set to the device.</param>
        /// <returns>Processing result.</returns>
        public ResultCode SetAuthorID(string authorID)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();

            if (this.ioaDevice == null)
            {
                Logger.LogError(currentMethod, "this.ioaDevice == null");
                return ResultCode.Sdk_Exception;
            }

            // Validation is left to Device.CheckAuthorID and runs before any device access, so a
            // rejected ID never reaches the device.
            bool isValid = Device.CheckAuthorID(authorID);
            if (isValid == false)
            {
                Logger.LogError(currentMethod, "!isValid");
                return ResultCode.Sdk_InvalidArgument;
            }

            try
            {
                // Writing is limited to ODI recorders, although the static GetAuthorID can also
                // read general devices.
                if (this.ioaDevice.DeviceType != oaDeviceType.odt_ODIDvr)
                {
                    Logger.LogError(currentMethod, "Invalid DeviceType=[{0}]", this.ioaDevice.DeviceType.ToString());
                    return ResultCode.Sdk_Unsuported;
                }

                IOADvrDevice dvr = (IOADvrDevice)this.ioaDevice;
                dvr.UserID = authorID;

                // The value is read back to confirm the write. Since the read is trimmed at the
                // end, the comparison uses authorID.TrimEnd(): writing "AB " and reading "AB"
                // counts as success, while any other difference gives Sdk_UnexpectedReturn.
                string getAuthorID = GetAuthorID(this.ioaDevice);
                if (getAuthorID != authorID.TrimEnd())
                {
                    Logger.LogError(currentMethod, "UserID does not set correctly");
                    return ResultCode.Sdk_UnexpectedReturn;
                }

                // The notification goes out only when a handler exists and the invoke control is
                // still created, and it carries the value read back from the device rather than
                // the caller's string.
                if ((this.AuthorIDChangeNotify != null) && (this.invokeControl != null) && (this.invokeControl.Created))
                {
                    AuthorIDChangeEventArgs arg = new AuthorIDChangeEventArgs(getAuthorID);
                    try
                    {
                        // BeginInvoke queues the handler on the control's thread; exceptions
                        // thrown by the handler are logged there and never affect this method's
                        // result.
                        var result = this.invokeControl.BeginInvoke(new MethodInvoker(() =>
                        {
                            try
                            {
                                this.AuthorIDChangeNotify(this, arg);
                            }
                            catch (Exception ex)
                            {
                                Logger.LogError(currentMethod, ex);
                            }
                        }));

                        // Wait for 2 seconds or until the process is complete.
                        result.AsyncWaitHandle.WaitOne(2000, false);
                    }
                    catch (Exception ex)
                    {
                        // Failures to queue or wait are only logged; the device write has already
                        // been confirmed, so the method still returns Success.
                        Logger.LogError(currentMethod, ex);
                    }
                }
            }
            catch (Exception e)
            {
                // Exceptions from the type check, the write or the read-back are all reported as
                // Sdk_UnexpectedReturn.
                Logger.LogError(currentMethod, e);
                return ResultCode.Sdk_UnexpectedReturn;
            }

            return ResultCode.Success;
        }
        #endregion

        /// <summary>
        /// Get Volume number.
        /// </summary>
        /// <param name="volumeNum">Volume number.</param>
        /// <returns>Processing result.</returns>
        public ResultCode GetVolumeNum(out uint volumeNum)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();
            // volumeNum stays 0 on every failure path.
            volumeNum = 0;
            try
            {
                if (this.ioaDevice == null)
                {
                    Logger.LogError(currentMethod, "this.ioaDevice == null");
                    return ResultCode.Sdk_Exception;
                }

                // ODI recorders and general devices report their own drive count, and a plain
                // media device always counts as one volume. odt_DvrDevice is not handled here and
                // returns Sdk_Unsuported, whereas GetVolumeName accepts it.
                if (this.ioaDevice.DeviceType == oaDeviceType.odt_ODIDvr)
                {
                    IOADvrDevice dvr = (IOADvrDevice)this.ioaDevice;
                    volumeNum = dvr.DriveCount;
                }
                else if (this.ioaDevice.DeviceType == oaDeviceType.odt_GeneralDevice)
                {
                    IOAGeneralDevice general = (IOAGeneralDevice)this.ioaDevice;
                    volumeNum = general.DriveCount;
                }
                else if (this.ioaDevice.DeviceType == oaDeviceType.odt_Media)
                {
                    volumeNum = 1;
                }
                else
                {
                    Logger.LogError(MethodBase.GetCurrentMethod(), "Unsupported device");
                    return ResultCode.Sdk_Unsuported;
                }
            }
            catch (Exception e)
            {
                Logger.LogError(currentMethod, e);
                return ResultCode.Sdk_Exception;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// Get Active Volume number.
        /// </summary>
        /// <param name="activeIndex">Active Volume number.</param>
        /// <returns>Processing result.</returns>
        public ResultCode GetActiveVolumeIndex(out int activeIndex)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();
            // -1 is what callers see on every failure path, and OnChangeActiveMedia forwards that
            // value as it is.
            activeIndex = -1;

            MediaSetting activeMedia = MediaSetting.UnSupport;
            // GetActiveMedia chooses the ODI or general-device path, and its failure code is
            // returned unchanged.
            ResultCode result = this.GetActiveMedia(out activeMedia);
            if (result != ResultCode.Success)
            {
                return result;
            }

            if (activeMedia == MediaSetting.UnSupport)
            {
                Logger.LogError(currentMethod, "activeMedia == MediaSetting.UnSupport");
                return ResultCode.Sdk_Unsuported;
            }

            uint volumeNum = 0;
            result = this.GetVolumeNum(out volumeNum);
            if (result != ResultCode.Success)
            {
                Logger.LogError(currentMethod, "Failed GetVolumeNum(out volumeNum)");
                return result;
            }

            // The media setting's numeric value is used directly as the volume index, so it must
            // be below the volume count. Example: value 1 with two volumes gives index 1, while
            // value 1 with a single volume fails with Sdk_UnexpectedReturn.
            if (volumeNum <= (uint)activeMedia)
            {
                Logger.LogError(currentMethod, "volumeNum <= (uint)activeMedia");
                return ResultCode.Sdk_UnexpectedReturn;
            }

            activeIndex = (int)activeMedia;
            return ResultCode.Success;
        }

        /// <summary>
        /// Get active media from set voice file folder
        /// </summary>
        /// <param name="media">MediaSetting enum</param>
        /// <returns>ResultCode</returns>
        public ResultCode GetActiveMedia(out MediaSetting media)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();
            media = MediaSetting.UnSupport;

            ResultCode result;
            // Only ODI recorders and general devices have an active medium. ioaDevice must be
            // non-null here, since it is read before either helper runs and a null field throws
            // NullReferenceException to the caller.
            if (this.ioaDevice.DeviceType == oaDeviceType.odt_ODIDvr)
            {
                result = this.GetActiveMediaForDvr(out media);
            }
            else if (this.ioaDevice.DeviceType == oaDeviceType.odt_GeneralDevice)
            {
                result = this.GetActiveMediaForGeneral(out media);
            }
            else
            {
                Logger.LogError(currentMethod, "Unsupported device");
                return ResultCode.Sdk_Unsuported;
            }

            return result;
        }

        /// <summary>
        /// Get active media from set voice file folder
        /// </summary>
        /// <param name="media">MediaSetting enum</param>
        /// <returns>ResultCode</returns>
        private ResultCode GetActiveMediaForDvr(out MediaSetting media)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();
            media = MediaSetting.UnSupport;

            try
            {
                if (this.ioaDevice == null)
                {
                    Logger.LogError(currentMethod, "this.ioaDevice == null");
                    return ResultCode.Sdk_Exception;
                }

                if (this.ioaDevice.DeviceType != oaDeviceType.odt_ODIDvr)
                {
                    Logger.LogError(currentMethod, "Unsupported device");
                    return ResultCode.Sdk_Unsuported;
                }

                // The ODI path needs the whole chain odiDev, systemInfo and system3Info; each
                // missing link is logged separately and reported as Sdk_Exception, and system3Info
                // performs the actual read.
                if (this.odiDev == null)
                {
                    Logger.LogError(currentMethod, "odiDev == null");
                    return ResultCode.Sdk_Exception;
                }

                if (this.odiDev.systemInfo == null)
                {
                    Logger.LogError(currentMethod, "odiDev.systemInfo == null");
                    return ResultCode.Sdk_Exception;
                }

                if (this.odiDev.systemInfo.system3Info == null)
                {
                    Logger.LogError(currentMethod, "odiDev.systemInfo.system3Info == null");
                    return ResultCode.Sdk_Exception;
                }

                return this.odiDev.systemInfo.system3Info.GetActiveMedia(out media);
            }
            catch (Exception exception)
            {
                Logger.LogError(currentMethod, exception);
                return ResultCode.Sdk_Exception;
            }
        }

        /// <summary>
        /// Get active media from set voice file folder
        /// </summary>
        /// <param name="media">MediaSetting enum</param>
        /// <returns>ResultCode</returns>
        private ResultCode GetActiveMediaForGeneral(out MediaSetting media)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();
            media = MediaSetting.UnSupport;

            try
            {
                if (this.ioaDevice == null)
                {
                    Logger.LogError(currentMethod, "this.ioaDevice == null");
                    return ResultCode.Sdk_Exception;
                }

                if (this.ioaDevice.DeviceType != oaDeviceType.odt_GeneralDevice)
                {
                    Logger.LogError(currentMethod, "Unsupported device");
                    return ResultCode.Sdk_Unsuported;
                }

                var ioaGeneralDevice = (IOAGeneralDevice)this.ioaDevice;
                // The SDK property is narrowed to a byte inside Device.CatchAudioSdkReturnCode and
                // mapped by BasicGeneralSetting.ToMediaSetting; a value that maps to UnSupport
                // still returns Success here and is rejected later by GetActiveVolumeIndex.
                byte activeMedia = Device.CatchAudioSdkReturnCode(() => (byte)ioaGeneralDevice.ActiveMedia);
                media = BasicGeneralSetting.ToMediaSetting(activeMedia);
                return ResultCode.Success;
            }
            catch (Exception exception)
            {
                Logger.LogError(currentMethod, exception);
                return ResultCode.Sdk_Exception;
            }
        }

        /// <summary>
        /// Set active media for this voice file folder
        /// </summary>
        /// <param name="media">MediaSetting enum</param>
        /// <returns>ResultCode</returns>
        public ResultCode SetActiveMedia(MediaSetting media)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();

            ResultCode result;
            // Changing the medium is supported only for ODI recorders; general devices can report
            // their active medium through this class but not change it.
            if (this.ioaDevice.DeviceType == oaDeviceType.odt_ODIDvr)
            {
                result = this.SetActiveMediaForDvr(media);
            }
            else
            {
                Logger.LogError(currentMethod, "Unsupported device");
                return ResultCode.Sdk_Unsuported;
            }

            return result;
        }

        /// <summary>
        /// Set active media for this voice file folder
        /// </summary>
        /// <param name="media">MediaSetting enum</param>
        /// <returns>ResultCode</returns>
        private ResultCode SetActiveMediaForDvr(MediaSetting media)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();
            try
            {
                if (this.ioaDevice == null)
                {
                    Logger.LogError(currentMethod, "this.ioaDevice == null");
                    return ResultCode.Sdk_Exception;
                }

                if (this.ioaDevice.DeviceType != oaDeviceType.odt_ODIDvr)
                {
                    Logger.LogError(currentMethod, "Unsupported device");
                    return ResultCode.Sdk_Unsuported;
                }

                if (this.odiDev == null)
                {
                    Logger.LogError(currentMethod, "odiDev == null");
                    return ResultCode.Sdk_Exception;
                }

                if (this.odiDev.systemInfo == null)
                {
                    Logger.LogError(currentMethod, "odiDev.systemInfo == null");
                    return ResultCode.Sdk_Exception;
                }

                if (this.odiDev.systemInfo.system3Info == null)
                {
                    Logger.LogError(currentMethod, "odiDev.systemInfo.system3Info == null");
                    return ResultCode.Sdk_Exception;
                }

                // Uses the same null chain as GetActiveMediaForDvr; system3Info performs the write
                // and its ResultCode is returned as is.
                return this.odiDev.systemInfo.system3Info.SetActiveMedia(media);
            }
            catch (Exception exception)
            {
                Logger.LogError(currentMethod, exception);
                return ResultCode.Sdk_Exception;
            }
        }

        /// <summary>
        /// Get volume names (drive paths of the device).
        /// </summary>
        /// <param name="name">Volume names.</param>
        /// <returns>Processing result.</returns>
        public ResultCode GetVolumeName(out string[] name)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();
            name = null;
            if (this.ioaDevice == null)
            {
                Logger.LogError(currentMethod, "this.ioaDevice == null");
                return ResultCode.Sdk_Exception;
            }

            uint maxVolume = 0;
            // DVR devices are cast to IOADvrDevice just like ODI recorders, so this method covers
            // four device types.
            if ((this.ioaDevice.DeviceType == oaDeviceType.odt_ODIDvr) ||
                (this.ioaDevice.DeviceType == oaDeviceType.odt_DvrDevice))
            {
                maxVolume = ((IOADvrDevice)this.ioaDevice).DriveCount;
            }
            else if (this.ioaDevice.DeviceType == oaDeviceType.odt_GeneralDevice)
            {
                maxVolume = ((IOAGeneralDevice)this.ioaDevice).DriveCount;
            }
            else if (this.ioaDevice.DeviceType == oaDeviceType.odt_Media)
            {
                maxVolume = 1;
            }
            else
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "Unsupported device");
                return ResultCode.Sdk_Unsuported;
            }

            // A device reporting zero drives is treated as an SDK failure.
            if (maxVolume == 0)
            {
                Logger.LogError(currentMethod, "maxVolume == 0");
                return ResultCode.Sdk_Exception;
            }

            List<string> list = new List<string>();
            string externalDriveLetter = string.Empty;
            string builtInDriveLetter = string.Empty;
            string singleDriveLetter = string.Empty;
            // Set when the SDK refuses a local drive letter with aeClientOnly, which happens when
            // the device is reached through a remote desktop session; it switches the code below
            // to remote letters and UNC share paths.
            bool hasClientOnlyRestriction = false;
            try
            {
                if ((this.ioaDevice.DeviceType == oaDeviceType.odt_ODIDvr) || (this.ioaDevice.DeviceType == oaDeviceType.odt_DvrDevice))
                {
                    try
                    {
                        IOADvrDevice dvr = (IOADvrDevice)this.ioaDevice;
                        // A single-drive device uses the DVR letter alone; otherwise the
                        // capability bitmask decides which of the built-in (omt_DVR) and external
                        // (omt_MS) letters are queried. Example: a mask with only omt_DVR set
                        // fills builtInDriveLetter and leaves externalDriveLetter empty.
                        if (maxVolume == 1)
                        {
                            singleDriveLetter = dvr.DriveLetter[oaMediaType.omt_DVR];
                        }
                        else
                        {
                            oaMediaType mediaSupported = (OlyAudComLib.oaMediaType)this.dvrCapabilities.Menu_General_MediaTypes_Supported;
                            bool isInternalEnabled = (mediaSupported & oaMediaType.omt_DVR) > 0;
                            bool isExternalEnabled = (mediaSupported & oaMediaType.omt_MS) > 0;
                            if (isInternalEnabled)
                            {
                                builtInDriveLetter = dvr.DriveLetter[oaMediaType.omt_DVR];
                            }

                            if (isExternalEnabled)
                            {
                                externalDriveLetter = dvr.DriveLetter[oaMediaType.omt_MS];
                            }
                        }
                    }
                    catch (System.Runtime.InteropServices.COMException comEx)
                    {
                        // aeClientOnly is absorbed so the remote block below can fill the letters;
                        // any other COM error, and any non-COM exception, propagates to the outer
                        // catch.
                        if (comEx.ErrorCode == (int)Errors.aeClientOnly)
                        {
                            hasClientOnlyRestriction = true;
                        }
                        else
                        {
                            // Rethrow to execute Err10 process
                            throw;
                        }
                    }
                }
                else if (this.ioaDevice.DeviceType == oaDeviceType.odt_GeneralDevice)
                {
                    // General devices do not consult the capability mask: with more than one
                    // drive, both the built-in and the external letter are queried.
                    IOAGeneralDevice general = (IOAGeneralDevice)this.ioaDevice;
                    if (maxVolume == 1)
                    {
                        try
                        {
                            singleDriveLetter = general.DriveLetter[oaMediaType.omt_DVR];
                        }
                        catch (System.Runtime.InteropServices.COMException comEx)
                        {
                            if (comEx.ErrorCode == (int)Errors.aeClientOnly)
                            {
                                hasClientOnlyRestriction = true;
                            }
                            else
                            {
                                // Rethrow to execute Err10 process
                                throw;
                            }
                        }
                        catch
                        {
                            // Rethrow to execute Err10 process
                            throw;
                        }
                    }
                    else
                    {
                        try
                        {
                            builtInDriveLetter = general.DriveLetter[oaMediaType.omt_DVR];
                        }
                        catch (System.Runtime.InteropServices.COMException comEx)
                        {
                            if (comEx.ErrorCode == (int)Errors.aeClientOnly)
                            {
                                hasClientOnlyRestriction = true;
                            }
                            else
                            {
                                // Rethrow to execute Err10 process
                                throw;
                            }
                        }
                        catch (Exception exception)
                        {
                            // Only the built-in letter may fail quietly: a non-COM failure is
                            // logged as a warning and the external letter is still tried, whereas
                            // the other reads rethrow.
                            Logger.LogWarn(currentMethod, exception);
                        }

                        try
                        {
                            externalDriveLetter = general.DriveLetter[oaMediaType.omt_MS];
                        }
                        catch (System.Runtime.InteropServices.COMException comEx)
                        {
                            if (comEx.ErrorCode == (int)Errors.aeClientOnly)
                            {
                                hasClientOnlyRestriction = true;
                            }
                            else
                            {
                                // Rethrow to execute Err10 process
                                throw;
                            }
                        }
                        catch
                        {
                            // Rethrow to execute Err10 process
                            throw;
                        }
                    }
                }
                else if (this.ioaDevice.DeviceType == oaDeviceType.odt_Media)
                {
                    // A media device has a single letter; on aeClientOnly the remote letter comes
                    // from IOAManufacturerMediaDevice and is turned into a share path at once.
                    IOAMediaDevice device = (IOAMediaDevice)this.ioaDevice;
                    try
                    {
                        singleDriveLetter = device.DriveLetter;
                    }
                    catch (System.Runtime.InteropServices.COMException comEx)
                    {
                        if (comEx.ErrorCode == (int)Errors.aeClientOnly)
                        {
                            singleDriveLetter = ((IOAManufacturerMediaDevice)this.ioaDevice).RemoteDriveLetter;
                            hasClientOnlyRestriction = true;

                            string terminalClientName = GetTerminalServerClientNameWTSAPI();
                            Logger.LogDebug(currentMethod, "Client machine name : {0}", terminalClientName);
                            // The letter is only meaningful on the remote desktop client, so it is
                            // wrapped into a share name on that machine. Client "PC01" with letter
                            // "E" gives \\PC01\MinozaDevice_E$.
                            singleDriveLetter = string.Format(UncPrefix, terminalClientName, singleDriveLetter);
                        }
                        else
                        {
                            // Rethrow to execute Err10 process
                            throw;
                        }
                    }
                    catch
                    {
                        // Rethrow to execute Err10 process
                        throw;
                    }
                }

                // Remote letters for DVR and general devices come from manufacturerDvr. The block
                // runs whenever the flag is set and that object exists, which includes a media
                // device flagged above, whose single letter is then read again from
                // manufacturerDvr.
                if (hasClientOnlyRestriction && this.manufacturerDvr != null)
                {
                    string terminalClientName = GetTerminalServerClientNameWTSAPI();
                    Logger.LogDebug(currentMethod, "Client machine name : {0}", terminalClientName);
                    if (maxVolume == 1)
                    {
                        try
                        {
                            singleDriveLetter = this.manufacturerDvr.RemoteDriveLetter[oaMediaType.omt_DVR];
                            singleDriveLetter = string.Format(UncPrefix, terminalClientName, singleDriveLetter);
                        }
                        catch
                        {
                            // Rethrow to execute Err10 process
                            throw;
                        }
                    }
                    else
                    {
                        try
                        {
                            builtInDriveLetter = this.manufacturerDvr.RemoteDriveLetter[oaMediaType.omt_DVR];
                            builtInDriveLetter = string.Format(UncPrefix, terminalClientName, builtInDriveLetter);
                        }
                        catch (Exception exception)
                        {
                            // As on the local path, a missing built-in remote letter is only a
                            // warning, while a failure on the external one aborts with
                            // Sdk_Error_Ioa_Generic.
                            Logger.LogWarn(currentMethod, exception);
                        }

                        try
                        {
                            externalDriveLetter = this.manufacturerDvr.RemoteDriveLetter[oaMediaType.omt_MS];
                            externalDriveLetter = string.Format(UncPrefix, terminalClientName, externalDriveLetter);
                        }
                        catch
                        {
                            // Rethrow to execute Err10 process
                            throw;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Every rethrown error lands here. Because the finally block still runs, name
                // receives whatever letters were gathered before the failure even though the
                // result is Sdk_Error_Ioa_Generic.
                Logger.LogError(currentMethod, exception);
                return ResultCode.Sdk_Error_Ioa_Generic;
            }
            finally
            {
                // The order is fixed: external, then built-in, then single letter. Empty strings
                // are skipped, so a device with only a built-in letter yields a one-element array.
                if (externalDriveLetter != string.Empty)
                {
                    list.Add(externalDriveLetter);
                }

                if (builtInDriveLetter != string.Empty)
                {
                    list.Add(builtInDriveLetter);
                }

                if (singleDriveLetter != string.Empty)
                {
                    list.Add(singleDriveLetter);
                }

                name = list.ToArray();
                // Local letters get a colon, so "E" becomes "E:"; UNC share paths are left without
                // one.
                string suffix = ":";
                if (hasClientOnlyRestriction)
                {
                    suffix = string.Empty;
                }

                for (int i = 0; i < name.Length; i++)
                {
                    name[i] = string.Format("{0}{1}", name[i], suffix);
                }
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// Get client machine name
        /// </summary>
        /// <returns>Client machine name</returns>
        private static string GetTerminalServerClientNameWTSAPI()
        {
            string clientName = "";
            try
            {
                // In the WTS API, IntPtr.Zero is the current server handle and -1 the current
                // session, so the query asks for the client name of the session this process runs
                // in.
                int sessionId = -1;
                IntPtr addrClientName = System.IntPtr.Zero;
                uint uiClientName;
                StorageDevice.WTSQuerySessionInformation(System.IntPtr.Zero, (int)sessionId, WtsInfoClass.WTSClientName, out addrClientName, out uiClientName);
                // The returned buffer is read as an ANSI string; on an exception the error is
                // logged and the empty string is returned instead.
                clientName = Marshal.PtrToStringAnsi(addrClientName);
            }
            catch (Exception exception)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), exception);
            }

            return clientName;
        }

        /// <summary>
        /// Convert from DeviceVoiceFolderNo to oaDeviceFolder
        /// </summary>
        /// <param name="folderNo">folder number to convert</param>
        /// <returns>converted oaDeviceFolder</returns>
        private oaDeviceFolder DeviceVoiceFolderToAudiSDK(DeviceVoiceFolderNo folderNo)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();
            // Maps the seven folders one to one; any other value logs and throws, and every caller
            // in this class catches that and turns it into a ResultCode or an empty result.
            switch (folderNo)
            {
                case DeviceVoiceFolderNo.FolderA:
                    return oaDeviceFolder.odf_A;
                case DeviceVoiceFolderNo.FolderB:
                    return oaDeviceFolder.odf_B;
                case DeviceVoiceFolderNo.FolderC:
                    return oaDeviceFolder.odf_C;
                case DeviceVoiceFolderNo.FolderD:
                    return oaDeviceFolder.odf_D;
                case DeviceVoiceFolderNo.FolderE:
                    return oaDeviceFolder.odf_E;
                case DeviceVoiceFolderNo.FolderF:
                    return oaDeviceFolder.odf_F;
                case DeviceVoiceFolderNo.FolderG:
                    return oaDeviceFolder.odf_G;
                default:
                    Logger.LogError(currentMethod, "Folder number is not in valid range");
                    throw new Exception("Folder number is not in valid range");
            }
        }

        /// <summary>
        /// Get Voice file folder name.
        /// </summary>
        /// <param name="folderNo">Folder number.</param>
        /// <param name="name">Voice file folder name.</param>
        /// <returns>Processing result.</returns>
        public ResultCode GetFolderName(DeviceVoiceFolderNo folderNo, out string name)
        {
            // name is string.Empty on every failure path, including a null read from the SDK.
            name = string.Empty;

            MethodBase currentMethod = MethodBase.GetCurrentMethod();
            if (this.ioaDevice == null)
            {
                Logger.LogError(currentMethod, "this.ioaDevice == null");
                return ResultCode.Sdk_Exception;
            }

            if ((this.ioaDevice.DeviceType != oaDeviceType.odt_ODIDvr) &&
                (this.ioaDevice.DeviceType != oaDeviceType.odt_DvrDevice) &&
                (this.ioaDevice.DeviceType != oaDeviceType.odt_GeneralDevice) &&
                (this.ioaDevice.DeviceType != oaDeviceType.odt_Media))
            {
                Logger.LogError(currentMethod, "Invalid DeviceType=[{0}]", this.ioaDevice.DeviceType.ToString());
                return ResultCode.Sdk_Unsuported;
            }

            // The range check works on the numeric value, so a value cast from an integer outside
            // FolderA to FolderG is rejected before any conversion.
            if (((int)folderNo < (int)DeviceVoiceFolderNo.FolderA) ||
                ((int)folderNo > (int)DeviceVoiceFolderNo.FolderG))
            {
                Logger.LogError(currentMethod, "Invalid folderNo=[{0}]", folderNo.ToString());
                return ResultCode.Sdk_InvalidArgument;
            }

            // For ODI devices with system3Info, the device's own folder count further limits the
            // request: when the property list reads successfully and numOfEntry is below the
            // folder's numeric value, the call fails with Sdk_InvalidArgument. If the list cannot
            // be read, this check is skipped.
            if (this.odiDev != null &&
                this.odiDev.systemInfo != null &&
                this.odiDev.systemInfo.system3Info != null)
            {
                FolderPropertyList folderPropertyList = null;
                if (this.odiDev.systemInfo.system3Info.GetFolderPropertyList(out folderPropertyList) == ResultCode.Success &&
                    folderPropertyList.numOfEntry < (ushort)folderNo)
                {
                    Logger.LogError(currentMethod, "Invalid folderNo, folderNo=[{0}] numOfEntry=[{1}]", folderNo.ToString(), folderPropertyList.numOfEntry.ToString());
                    return ResultCode.Sdk_InvalidArgument;
                }
            }

        // F and every later folder are refused for this product ID. parentDeviceClass must be set,
        // because this check runs outside the try block and a null parent would throw.
        if (this.parentDeviceClass.GetProductID() == DM10_20_30ProductID &&
            folderNo >= DeviceVoiceFolderNo.FolderF)
        {
            Logger.LogError(currentMethod, "folderNo (" + folderNo.ToString() + ") invalidArgument");
            return ResultCode.Sdk_InvalidArgument;
        }

            try
            {
                oaDeviceFolder folder = this.DeviceVoiceFolderToAudiSDK(folderNo);
                // Each device type has its own FolderName indexer, and all take the converted
                // folder.
                if ((this.ioaDevice.DeviceType == oaDeviceType.odt_ODIDvr) ||
                    (this.ioaDevice.DeviceType == oaDeviceType.odt_DvrDevice))
                {
                    IOADvrDevice dvr = (IOADvrDevice)this.ioaDevice;
                    name = dvr.FolderName[folder];
                }
                else if (this.ioaDevice.DeviceType == oaDeviceType.odt_GeneralDevice)
                {
                    IOAGeneralDevice general = (IOAGeneralDevice)this.ioaDevice;
                    name = general.FolderName[folder];
                }
                else if (this.ioaDevice.DeviceType == oaDeviceType.odt_Media)
                {
                    IOAMediaDevice device = (IOAMediaDevice)this.ioaDevice;
                    name = device.FolderName[folder];
                }

                if (name == null)
                {
                    name = string.Empty;
                    return ResultCode.Sdk_UnexpectedReturn;
                }

                // Trailing padding is removed; a name made only of blanks becomes empty and is
                // reported as Sdk_UnexpectedReturn below.
                name = name.TrimEnd();
            }
            catch (Exception exception)
            {
                Logger.LogError(currentMethod, exception);
                return ResultCode.Sdk_UnexpectedReturn;
            }

            if (string.IsNullOrEmpty(name))
            {
                return ResultCode.Sdk_UnexpectedReturn;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// Set Voice file folder name.
        /// </summary>
        /// <param name="folderNo">Folder number.</param>
        /// <param name="name">Voice file folder name.</param>
        /// <returns>Processing result.</returns>
        public ResultCode SetFolderName(DeviceVoiceFolderNo folderNo, string name)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();
            // The checks run in a fixed order, each with its own code: null name gives
            // Sdk_ParamNull, then the missing device, the wrong type, a folder out of range
            // (Sdk_InvalidParamRange), a blank name (Sdk_InvalidArgument) and finally the length
            // limit.
            if (name == null)
            {
                Logger.LogError(currentMethod, "name == null");
                return ResultCode.Sdk_ParamNull;
            }

            if (this.ioaDevice == null)
            {
                Logger.LogError(currentMethod, "this.ioaDevice == null");
                return ResultCode.Sdk_Exception;
            }

            // Only ODI recorders and DVR devices can be renamed; general and media devices can be
            // read by GetFolderName but not written.
            if ((this.ioaDevice.DeviceType != oaDeviceType.odt_ODIDvr) &&
                (this.ioaDevice.DeviceType != oaDeviceType.odt_DvrDevice))
            {
                Logger.LogError(currentMethod, "Invalid DeviceType=[{0}]", this.ioaDevice.DeviceType.ToString());
                return ResultCode.Sdk_Unsuported;
            }

            if (((int)folderNo < (int)DeviceVoiceFolderNo.FolderA) ||
                ((int)folderNo > (int)DeviceVoiceFolderNo.FolderG))
            {
                Logger.LogError(currentMethod, "Invalid folderNo=[{0}]", folderNo.ToString());
                return ResultCode.Sdk_InvalidParamRange;
            }

            // Both ends are trimmed before the length check, so "  Work  " is stored as "Work" and
            // counts as four characters.
            string setName = name.Trim();
            if (String.IsNullOrEmpty(setName))
            {
                Logger.LogError(currentMethod, "Invalid setName");
                return ResultCode.Sdk_InvalidArgument;
            }

            // The length limit depends on the device: an ODI device with system3Info allows 16
            // characters, one without it 12, and every device without odiDev 8. Example: a
            // 13-character name passes only on the first kind.
            if (this.odiDev != null)
            {
                if (this.odiDev.systemInfo != null && this.odiDev.systemInfo.system3Info != null)
                {
                    if (setName.Length > ODI_V3_FOLDER_NAME_LEN)
                    {
                        Logger.LogError(currentMethod, "Invalid setName.Length=[{0}]", setName.Length.ToString());
                        return ResultCode.Sdk_InvalidParamRange;
                    }
                }
                else
                {
                    if (setName.Length > ODI_FOLDER_NAME_LEN)
                    {
                        Logger.LogError(currentMethod, "Invalid setName.Length=[{0}]", setName.Length.ToString());
                        return ResultCode.Sdk_InvalidParamRange;
                    }
                }
            }
            else
            {
                if (setName.Length > DVR_FOLDER_NAME_LEN)
                {
                    Logger.LogError(currentMethod, "Invalid setName.Length=[{0}]", setName.Length.ToString());
                    return ResultCode.Sdk_InvalidParamRange;
                }
            }

            try
            {
                // The conversion sits inside the try, so an enum value it cannot map ends as
                // Sdk_UnexpectedReturn rather than an exception.
                oaDeviceFolder folder = this.DeviceVoiceFolderToAudiSDK(folderNo);
                IOADvrDevice dvr = (IOADvrDevice)this.ioaDevice;
                dvr.FolderName[folder] = setName;
            }
            catch (Exception exception)
            {
                Logger.LogError(currentMethod, exception);
                return ResultCode.Sdk_UnexpectedReturn;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// SetFolderNames
        /// </summary>
        /// <param name="folderNameList">folderNameList</param>
        /// <param name="option">option</param>
        /// <returns>ResultCode</returns>
        public ResultCode SetFolderNames(List<string> folderNameList, UpdateOption option)
        {
            ResultCode resultcode = ResultCode.Success;
            // List positions map to folder values 1 to 7 in order, and any entry past the seventh
            // is ignored. Every entry is attempted even after a failure, and the first failing
            // code is the one reported. A null list throws here, outside any try.
            for (int i = 0, folderIndex = 1; i < folderNameList.Count && folderIndex <= 7; i++, folderIndex++)
            {
                var setResult = this.SetFolderName((DeviceVoiceFolderNo)folderIndex, folderNameList[i]);
                if (resultcode == ResultCode.Success && setResult != ResultCode.Success)
                {
                    resultcode = setResult;
                }
            }

            // return if you want to do nothing to voice file (nosend option)
            if (option == UpdateOption.NoSend)
            {
                return resultcode;
            }

            try
            {
                // For ODI devices with system3Info, ResetDvrSettingsForGet runs after the renames;
                // an exception from it replaces the collected result with ResultCode.Errors.
                if (this.odiDevClass != null &&
                    this.odiDevClass.systemInfo != null &&
                    this.odiDevClass.systemInfo.system3Info != null)
                {
                    this.odiDevClass.systemInfo.system3Info.ResetDvrSettingsForGet();
                }
            }
            catch (Exception e)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), e);
                return ResultCode.Errors;
            }

            return resultcode;
        }

        /// <summary>
        /// Set date and time in the device.
        /// </summary>
        /// <param name="pcDateTime">Date And Time value that you want to set to the device.</param>
        /// <returns>Processing result.</returns>
        public ResultCode SetDate(DateTime pcDateTime)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();
            if (this.ioaDevice == null)
            {
                Logger.LogError(currentMethod, "this.ioaDevice == null");
                return ResultCode.Sdk_Exception;
            }

            try
            {
                // Only ODI recorders and general devices accept a clock value, and the DateTime is
                // assigned as passed in.
                if (this.ioaDevice.DeviceType == oaDeviceType.odt_ODIDvr)
                {
                    var dvr = (IOADvrDevice)this.ioaDevice;
                    dvr.DateAndTime = pcDateTime;
                }
                else if (this.ioaDevice.DeviceType == oaDeviceType.odt_GeneralDevice)
                {
                    var general = (IOAGeneralDevice)this.ioaDevice;
                    general.DateAndTime = pcDateTime;
                }
                else
                {
                    Logger.LogError(MethodBase.GetCurrentMethod(), "Unsupported device");
                    return ResultCode.Sdk_Unsuported;
                }
            }
            catch (Exception exception)
            {
                Logger.LogError(currentMethod, exception);
                return ResultCode.Sdk_UnexpectedReturn;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// Get the job number set in the storage device
        /// </summary>
        /// <param name="jobNumber">job-number</param>
        /// <returns>ResultCode</returns>
        public ResultCode GetJobNumber(out uint jobNumber)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();
            // uint.MaxValue is what callers see whenever the method fails.
            jobNumber = uint.MaxValue;

            // Check device
            if (this.ioaDevice == null)
            {
                Logger.LogError(currentMethod, "this.ioaDevice == null");
                return ResultCode.Sdk_Exception;
            }

            if (this.ioaDevice.DeviceType != oaDeviceType.odt_ODIDvr)
            {
                Logger.LogError(currentMethod, "Device not supported");
                return ResultCode.Sdk_Unsuported;
            }

            // The job number itself is read from IOADvrDevice, but the ODI system3Info chain must
            // exist; a missing link is reported here as Sdk_Unsuported, unlike the Sdk_Exception
            // used by the active-media helpers.
            if (this.odiDev == null)
            {
                Logger.LogError(currentMethod, "odiDev == null");
                return ResultCode.Sdk_Unsuported;
            }

            if (this.odiDev.systemInfo == null)
            {
                Logger.LogError(currentMethod, "odiDev.systemInfo == null");
                return ResultCode.Sdk_Unsuported;
            }

            if (this.odiDev.systemInfo.system3Info == null)
            {
                Logger.LogError(currentMethod, "odiDev.systemInfo.system3Info == null");
                return ResultCode.Sdk_Unsuported;
            }

            try
            {
                IOADvrDevice odiDevice = (IOADvrDevice)this.ioaDevice;
                jobNumber = odiDevice.JobNumber;
            }
            catch (Exception ex)
            {
                Logger.LogError(currentMethod, ex);
                return ResultCode.Sdk_UnexpectedReturn;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// Set job number to the device
        /// </summary>
        /// <param name="jobNumber">job-number</param>
        /// <returns>ResultCode</returns>
        public ResultCode SetJobNumber(uint jobNumber)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();

            // Check device
            if (this.ioaDevice == null)
            {
                Logger.LogError(currentMethod, "ioaDevice == null");
                return ResultCode.Sdk_Exception;
            }

            if (this.ioaDevice.DeviceType != oaDeviceType.odt_ODIDvr)
            {
                Logger.LogError(currentMethod, "Device not supported");
                return ResultCode.Sdk_Unsuported;
            }

            // Same precondition chain as GetJobNumber; the value is written as given to
            // IOADvrDevice.JobNumber, and any SDK exception becomes Sdk_UnexpectedReturn.
            if (this.odiDev == null)
            {
                Logger.LogError(currentMethod, "odiDev == null");
                return ResultCode.Sdk_Unsuported;
            }

            if (this.odiDev.systemInfo == null)
            {
                Logger.LogError(currentMethod, "odiDev.systemInfo == null");
                return ResultCode.Sdk_Unsuported;
            }

            if (this.odiDev.systemInfo.system3Info == null)
            {
                Logger.LogError(currentMethod, "odiDev.systemInfo.system3Info == null");
                return ResultCode.Sdk_Unsuported;
            }

            try
            {
                IOADvrDevice odiDevice = (IOADvrDevice)this.ioaDevice;
                odiDevice.JobNumber = jobNumber;
            }
            catch (Exception e)
            {
                Logger.LogError(currentMethod, e);
                return ResultCode.Sdk_UnexpectedReturn;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// Delegate to call SetDownloadProgress on the UI thread
        /// </summary>
        /// <param name="progress">completion rate</param>
        /// <returns>ResultCode</returns>
        private delegate ResultCode SetDownloadProgressDelegate(byte progress);

        /// <summary>
        /// Set the notification of progress bar transfer completion to the device
        /// </summary>
        /// <param name="progress">completion rate</param>
        /// <returns>ResultCode</returns>
        public ResultCode SetDownloadProgress(byte progress)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();

            // Only a completed transfer is accepted: any value below 100 is rejected, and values
            // from 100 to 255 all lead to the same DisplayDownloadCompleted call.
            if (progress < 100)
            {
                return ResultCode.Sdk_InvalidArgument;
            }

            if (this.invokeControl != null && this.invokeControl.Created)
            {
                if (this.invokeControl.InvokeRequired)
                {
                    // Off the control's thread, the method calls itself on that thread through
                    // Invoke and waits for it, returning its ResultCode; on that second pass
                    // InvokeRequired is false and execution continues below. If the control is
                    // missing or not created, everything runs on the current thread.
                    return (ResultCode)this.invokeControl.Invoke(new SetDownloadProgressDelegate(this.SetDownloadProgress), new object[] { progress });
                }
            }

            // Check device
            #region device check
            if (this.ioaDevice == null)
            {
                Logger.LogError(currentMethod, "this.ioaDevice == null");
                return ResultCode.Sdk_Exception;
            }

            if (this.ioaDevice.DeviceType != oaDeviceType.odt_ODIDvr)
            {
                Logger.LogError(currentMethod, "Device not supported");
                return ResultCode.Sdk_Unsuported;
            }

            if (this.odiDev == null)
            {
                Logger.LogError(currentMethod, "odiDev == null");
                return ResultCode.Sdk_Unsuported;
            }

            if (this.odiDev.systemInfo == null)
            {
                Logger.LogError(currentMethod, "odiDev.systemInfo == null");
                return ResultCode.Sdk_Unsuported;
            }

            if (this.odiDev.systemInfo.system3Info == null)
            {
                Logger.LogError(currentMethod, "odiDev.systemInfo.system3Info == null");
                return ResultCode.Sdk_Unsuported;
            }
            #endregion

            try
            {
                IOADvrDevice odiDevice = (IOADvrDevice)this.ioaDevice;
                // The device receives only the completion signal; the progress value is not passed
                // on.
                odiDevice.DisplayDownloadCompleted();
            }
            catch (Exception e)
            {
                Logger.LogError(currentMethod, e);
                return ResultCode.Sdk_UnexpectedReturn;
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// Get folder path of General Device
        /// </summary>
        /// <param name="folderPathList">folder path list to return</param>
        /// <returns>ResultCode</returns>
        public ResultCode GetFolderPathList(out string[] folderPathList)
        {
            MethodBase currentMethod = MethodBase.GetCurrentMethod();
            folderPathList = null;

            // Check device
            #region device check
            if (this.ioaDevice == null)
            {
                Logger.LogError(currentMethod, "this.ioaDevice == null");
                return ResultCode.Sdk_Exception;
            }

            if (this.ioaDevice.DeviceType != oaDeviceType.odt_GeneralDevice)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), "Unsupported device");
                return ResultCode.Sdk_Unsuported;
            }
            #endregion

            List<string> list = new List<string>();

            try
            {
                IOAGeneralDevice ioaGeneralDevice = (IOAGeneralDevice)this.ioaDevice;
                // Reads the paths of folders A through E in order, five in all; folders F and G
                // are not queried.
                for (oaDeviceFolder folder = oaDeviceFolder.odf_A; folder <= oaDeviceFolder.odf_E; ++folder)
                {
                    string path = ioaGeneralDevice.FolderPath[folder];
                    list.Add(path);
                }
            }
            catch (Exception exception)
            {
                System.Runtime.InteropServices.COMException cex = exception as System.Runtime.InteropServices.COMException;
                if (cex != null)
                {
                    // aeFolderPath ends the scan early with Success, and the finally block hands
                    // back the paths gathered so far. Example: a failure on folder C yields the
                    // paths of A and B. Any other exception gives Sdk_UnexpectedReturn, also with
                    // the partial list.
                    if (cex.ErrorCode == (int)Errors.aeFolderPath)
                    {
                        return ResultCode.Success;
                    }
                }

                Logger.LogError(currentMethod, exception);
                return ResultCode.Sdk_UnexpectedReturn;
            }
            finally
            {
                folderPathList = list.ToArray();
            }

            return ResultCode.Success;
        }

        /// <summary>
        /// Get the voice file to send to WCS.
        /// </summary>
        /// <param name="noGUIDList">List of voice files without GUID</param>
        /// <param name="finishedOnly">Set the processing target to complete only</param>
        /// <param name="targetMedia">Media to retrieve</param>
        /// <returns>List of voice files processed by WCS</returns>
        public List<IWCSDownloadDictation> GetWCSDownloadFiles(Dictionary<DeviceVoiceFolderNo, IReadOnlyList<string>> noGUIDList, bool finishedOnly, oaMediaType targetMedia)
        {
            List<IWCSDownloadDictation> dictList = new List<IWCSDownloadDictation>();
            try
            {
                // Distinct removes duplicates that Enum.GetValues returns when several names share
                // one number, so no folder is scanned twice. Folders missing from noGUIDList, or
                // listed with no names, are skipped without touching the device.
                foreach (DeviceVoiceFolderNo enumValue in Enum.GetValues(typeof(DeviceVoiceFolderNo)).Cast<DeviceVoiceFolderNo>().Distinct())
                {
                    if (noGUIDList.ContainsKey(enumValue))
                    {
                        var existsGUID = noGUIDList[enumValue];
                        if (existsGUID.Count > 0)
                        {
                            IOAEnumDvrFile listFiles = this.GetFiles(this.DeviceVoiceFolderToAudiSDK(enumValue), targetMedia);
                            if (listFiles != null && listFiles.Count > 0)
                            {
                                for (int i = 0; i < listFiles.Count; i++)
                                {
                                    // Next is called once per counted file, so the enumerator is
                                    // consumed exactly once.
                                    IOADeviceFile deviceFile = listFiles.Next();
                                    IOAFile file = (IOAFile)deviceFile;
                                    // File names are matched against the caller's names for that
                                    // folder, ignoring case.
                                    var findKey = existsGUID.FirstOrDefault(g => g.Equals(file.FileName, StringComparison.OrdinalIgnoreCase));
                                    if (findKey != null)
                                    {
                                        if (finishedOnly == false || (file.DssDictationStatus == DssDictationStatus.finished))
                                        {
                                            IOAManufacturerFile2 manFile = (IOAManufacturerFile2)file;
                                            // Only files with no download GUID yet are returned;
                                            // when finishedOnly is true, files whose dictation
                                            // status is not finished are also left out.
                                            if (manFile != null && string.IsNullOrEmpty(manFile.DssDownloadGUID))
                                            {
                                                dictList.Add(new WCSDownloadDictation(deviceFile, this.ioaFileControl));
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return dictList;
            }
            catch (Exception ex)
            {
                // Any failure, including a folder value DeviceVoiceFolderToAudiSDK cannot map,
                // ends the scan, and the files collected so far are still returned.
                Logger.LogError(MethodBase.GetCurrentMethod(), string.Empty, ex);
                return dictList;
            }
        }

        /// <summary>
        /// Get a list of voice files under device and specified folder name
        /// </summary>
        /// <param name="folder">Folder name</param>
        /// <param name="targetMedia">Media to retrieve</param>
        /// <returns>List of obtained voice files</returns>
        public IOAEnumDvrFile GetFiles(oaDeviceFolder folder, oaMediaType targetMedia)
        {
            IOAEnumDvrFile enumDvrFile = null;

            try
            {
                // Returns null instead of throwing: for a null device, for device types other than
                // ODI, general or media, and after any logged exception.
                if (this.ioaDevice == null)
                {
                    return enumDvrFile;
                }

                if (this.ioaDevice.DeviceType == oaDeviceType.odt_ODIDvr)
                {
                    enumDvrFile = ((IOADvrDevice)this.ioaDevice).GetFileList(targetMedia, folder);
                }
                else if (this.ioaDevice.DeviceType == oaDeviceType.odt_GeneralDevice)
                {
                    enumDvrFile = ((IOAGeneralDevice)this.ioaDevice).GetFileList(targetMedia, folder);
                }
                else if (this.ioaDevice.DeviceType == oaDeviceType.odt_Media)
                {
                    // Media devices list by folder alone, so targetMedia has no effect for them.
                    enumDvrFile = ((IOAMediaDevice)this.ioaDevice).GetFileList(folder);
                }

                return enumDvrFile;
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodBase.GetCurrentMethod(), ex);
                return enumDvrFile;
            }
        }
    }
}
