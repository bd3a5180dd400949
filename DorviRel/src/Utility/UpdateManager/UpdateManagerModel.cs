/*
 * Checks a remote update feed for newer application modules and device firmware, downloads them,
 * and runs firmware updates one device at a time. A module check downloads an XML feed to the temp
 * folder, picks the highest version above the current one, and reports the outcome through the
 * confirm, nothing or error events. Firmware work starts in UpdateFirmware: a feed download, at
 * most once per day, refreshes the records in firmwareInformations_, a missing firmware file is
 * fetched on a background task, and a ready updater either runs at once or waits in a queue
 * guarded by lockObject. Initialize must run first, because it loads the firmware records that
 * every firmware path reads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using Windows.ApplicationModel;

using DSS.UpdateManagerLibrary;
using SOLLATRA.UpdateManagerLibrary;
using DSS.DeviceOperation;

namespace DorviRel.Utility.UpdateManager
{
    /// <summary>
    /// Owns the downloaded module list, the firmware records, and the single running firmware
    /// updater. It forwards events from modules and updaters to its own subscribers.
    /// </summary>
    public class UpdateManagerModel : IDisposable
    {
        // Directory path
        const string UPDATEMANAGER_FOLDER_PATH = @"OBVOZA\DesktopApp\UpdateManager";
        /// <summary>
        /// Relative to PathHelper.LocalAppFolder, unlike the folder above, which is relative to the
        /// system temp path.
        /// </summary>
        const string UPDATEMANAGER_FOLDER_PATH_FOR_FIRMWARE = "UpdateManager";

        // XSL for XML transform.
        const string cSTYLESHEET_PATH = @"DorviRel\UpdateService\RSSCore.xsl";
        /// <summary>
        /// Supplies retry count, retry delay and request timeout in seconds. CreateDownloader
        /// copies these into every downloader.
        /// </summary>
        private UpdateManagerSettings _settings = new UpdateManagerSettings();

        /// <summary>
        /// Handed to every downloader that CreateDownloader builds.
        /// </summary>
        private IWebProxy _proxy;

        /// <summary>
        /// Both separators are accepted, so CreateDir and IsInsideFolder handle paths written with
        /// either slash.
        /// </summary>
        private static readonly char[] DIRECTORY_SEPARATOR_CHARS = new char[] { '\\', '/' };

        /// <summary>
        /// Persisted firmware records, keyed by device name, plus the last feed check date. It is
        /// null until Initialize loads it.
        /// </summary>
        private FirmwareInformations firmwareInformations_;
        /// <summary>
        /// The updater now running. It is null when no firmware update is in progress. It is read
        /// and written only under lockObject, so queueing and hand-off cannot interleave.
        /// </summary>
        private FirmwareUpdater currentUpdater;
        /// <summary>
        /// Updaters that wait for currentUpdater to finish. They run in arrival order, one at a
        /// time, from the end and cancel handlers.
        /// </summary>
        private Queue<FirmwareUpdater> updaterQueue = new Queue<FirmwareUpdater>();
        /// <summary>
        /// Shared by UpdateFirmware, OnEndFirmwareUpdate and OnCancelFirmwareUpdate around
        /// currentUpdater and updaterQueue.
        /// </summary>
        private object lockObject = new object();

        /// <summary>
        /// Each backing delegate below is filled by the matching public event accessor. The private
        /// methods invoke a delegate only when it is non-null.
        /// </summary>
        private DownloadConfimEventHandler _downloadConfimEventHandler;
        private DownloadNothingEventHandler _downloadNothingEventHandler;
        private DownloadErrorEventHandler _downloadErrorEventHandler;
        private StatusChangedEventHandler _statusChangedEventHandler;
        private InProgressEventHandler _inProgressEventHandler;
        private UpdateBeginEventHandler _updateBeginEventHandler;
        private UpdateEndEventHandler _updateEndEventHandler;
        /// <summary>
        /// Created once in Initialize and reused, so BeginDownload can attach these exact instances
        /// and ModuleInformation_StatusChanged can detach them again with -=.
        /// </summary>
        private StatusChangedEventHandler _moduleStatusChanged;
        private InProgressEventHandler _moduleInProgress;

        private PreFirmwareUpdateEventHandler _preFirmwareUpdate;
        private BeginFirmwareUpdateEventHandler _beginFirmwareUpdate;
        private EndFirmwareUpdateEventHandler _endFirmwareUpdate;
        private CancelFirmwareUpdateEventHandler _cancelFirmwareUpdate;

        /// <summary>
        /// True while the firmware feed download runs asynchronously. DownloadLatestFirmware sets
        /// it and returns early while it is set. Only DownloadUpdaterInfoStatusChangedEventHandler
        /// clears it, when the download ends.
        /// </summary>
        private bool _updaterInfoDownloading;

        /// <summary>
        /// The handlers must exist before any module download attaches them. The folders must exist
        /// before downloads write into them. The firmware records load from download.dat under the
        /// firmware base folder. The method always returns true, and an exception from Load
        /// propagates to the caller.
        /// </summary>
        public bool Initialize()
        {
            UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(Initialize), "enter");

            this._moduleStatusChanged = new StatusChangedEventHandler(ModuleInformation_StatusChanged);
            this._moduleInProgress = new InProgressEventHandler(ModuleInformation_InProgress);

            InitializeSettings();
            InitializeFolders();

            string firmwareDlBaseParh = this.FirmwareDownloadPathBase;

            this.firmwareInformations_ = FirmwareInformations.Load(Path.Combine(firmwareDlBaseParh, "download.dat"));

            UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(Initialize), "leave");

            return true;
        }

        /// <summary>
        /// Only logs the three settings read from UpdateManagerSettings. It changes nothing.
        /// </summary>
        void InitializeSettings()
        {
            UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(InitializeSettings), "enter");

            UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(InitializeSettings), "MaximumRetries: {0}", this._settings.MaximumRetries);
            UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(InitializeSettings), "RetryDelay: {0}", this._settings.RetryDelay);
            UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(InitializeSettings), "RequestTimeout: {0}", this._settings.RequestTimeout);

            UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(InitializeSettings), "leave");
        }

        /// <summary>
        /// Creates the temp folder for feed files and the firmware download folder, including any
        /// missing parents.
        /// </summary>
        void InitializeFolders()
        {
            CreateDir(this.TemporaryPath);
            CreateDir(this.FirmwareDownloadPath);
        }

        /// <summary>
        /// Disposes and forgets every downloaded module. Queued or running firmware updaters are
        /// not touched.
        /// </summary>
        public void Dispose()
        {
            UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(Dispose), "enter");

            foreach (ModuleInformation module in this._list)
            {
                module.Dispose();
            }
            this._list.Clear();

            UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(Dispose), "leave");
        }

        #region Property
        /// <summary>
        /// Returns the live list itself, so callers see later additions and removals.
        /// </summary>
        public List<ModuleInformation> ModuleList
        {
            get { return this._list; }
        }
        List<ModuleInformation> _list = new List<ModuleInformation>();

        /// <summary>
        /// True as soon as any module has been added through AddModuleInformation, whatever its
        /// status.
        /// </summary>
        public bool HasUpdata
        {
            get { return this._list.Count != 0; }
        }

        /// <summary>
        /// True if at least one module is still in the Downloading status. An empty list gives
        /// false.
        /// </summary>
        public bool IsDownloading
        {
            get
            {
                foreach (ModuleInformation module in this._list)
                {
                    if (module.Status == ModuleStatus.Downloading)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// True if any module reports IsExecuting. UpdateFirmware treats this like a running
        /// updater and queues new firmware updates while it holds.
        /// </summary>
        public bool IsExecuting
        {
            get
            {
                foreach (ModuleInformation module in this._list)
                {
                    if (module.IsExecuting)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Plain pass-through of the retry settings. The values are in seconds, as CreateDownloader
        /// multiplies them by 1000.
        /// </summary>
        public int MaximumResties
        {
            get
            {
                return this._settings.MaximumRetries;
            }
        }

        public int RetryDelay
        {
            get
            {
                return this._settings.RetryDelay;
            }
        }

        public int RequestTimeout
        {
            get
            {
                return this._settings.RequestTimeout;
            }
        }
        #endregion

        #region Events

        /// <summary>
        /// Raised from CheckUpdate with the found module, an empty string, the temp save path and
        /// the stylesheet path.
        /// </summary>
        public event DownloadConfimEventHandler DownloadConfim
        {
            add { this._downloadConfimEventHandler += value; }
            remove { this._downloadConfimEventHandler -= value; }
        }

        /// <summary>
        /// A subscriber's return value is passed back to the updater. With no subscriber,
        /// OnPreUpdatingFirmware answers true.
        /// </summary>
        public event PreFirmwareUpdateEventHandler PreFirmwareUpdate
        {
            add { this._preFirmwareUpdate += value; }
            remove { this._preFirmwareUpdate -= value; }
        }

        public event BeginFirmwareUpdateEventHandler BeginFirmwareUpdate
        {
            add { this._beginFirmwareUpdate += value; }
            remove { this._beginFirmwareUpdate -= value; }
        }

        public event EndFirmwareUpdateEventHandler EndFirmwareUpdate
        {
            add { this._endFirmwareUpdate += value; }
            remove { this._endFirmwareUpdate -= value; }
        }

        public event CancelFirmwareUpdateEventHandler CancelFirmwareUpdate
        {
            add { this._cancelFirmwareUpdate += value; }
            remove { this._cancelFirmwareUpdate -= value; }
        }

        public event DownloadNothingEventHandler DownloadNothing
        {
            add { this._downloadNothingEventHandler += value; }
            remove { this._downloadNothingEventHandler -= value; }
        }
        public event DownloadErrorEventHandler DownloadError
        {
            add { this._downloadErrorEventHandler += value; }
            remove { this._downloadErrorEventHandler -= value; }
        }

        public event StatusChangedEventHandler StatusChanged
        {
            add { this._statusChangedEventHandler += value; }
            remove { this._statusChangedEventHandler -= value; }
        }

        public event InProgressEventHandler InProgress
        {
            add { this._inProgressEventHandler += value; }
            remove { this._inProgressEventHandler -= value; }
        }

        public event UpdateBeginEventHandler UpdateBegin
        {
            add { this._updateBeginEventHandler += value; }
            remove { this._updateBeginEventHandler -= value; }
        }

        public event UpdateEndEventHandler UpdateEnd
        {
            add { this._updateEndEventHandler += value; }
            remove { this._updateEndEventHandler -= value; }
        }

        #endregion

        /// <summary>
        /// Recomputed on each read from the current system temp path. Feed files and confirm save
        /// paths live here.
        /// </summary>
        private string TemporaryPath
        {
            get
            {
                return Path.Combine(System.IO.Path.GetTempPath(), UPDATEMANAGER_FOLDER_PATH);
            }
        }

        /// <summary>
        /// Resolved against the installed package location, so it needs the app to run with package
        /// identity.
        /// </summary>
        public string SheetFilePath
        {
            get
            {
                return Path.Combine(Package.Current.InstalledLocation.Path, cSTYLESHEET_PATH);
            }
        }

        /// <summary>
        /// With showConfirm set, the result goes out through events. A found update raises
        /// DownloadConfim and returns true. A clean miss raises DownloadNothing. A failed web
        /// request raises DownloadError with its status. Without showConfirm, no event fires and
        /// only whether an update exists is returned. Exceptions from FindRemoteUpdata, such as a
        /// malformed URI, are not caught here.
        /// </summary>
        public bool CheckUpdate(string packageName, string moduleName, string managementType, string currentVersion, string updateInfoUri, bool showConfirm, bool autoCheck)
        {
            UpdateManagerCommon.Logger.Debug(nameof(UpdateManagerModel), nameof(CheckUpdate), "enter(packageName = '{0}', moduleName = '{1}', managementType = '{2}', currentVersion = '{3}', updateInfoUri = '{4}', showConfirm = '{5}')",
                packageName, moduleName, managementType, currentVersion, updateInfoUri, showConfirm);

            bool res = false;
            WebExceptionStatus webStatus = WebExceptionStatus.Success;

            // webStatus tells a feed without a newer module apart from a download that failed,
            // since both yield a null module.
            ModuleInformation module = FindRemoteUpdata(packageName, moduleName, managementType, currentVersion, updateInfoUri, out webStatus);
            if (showConfirm)
            {
                if (module != null)
                {
                    UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(CheckUpdate), "Updater is exist.");

                    string path = module.BaseUrl + module.Description;
                    string savePath = Path.Combine(this.TemporaryPath, Path.GetFileName(path));

                    if (_downloadConfimEventHandler != null)
                    {
                        _downloadConfimEventHandler(module, string.Empty, savePath, this.SheetFilePath);
                    }
                    res = true;
                }
                else
                {
                    if (webStatus == WebExceptionStatus.Success)
                    {
                        UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(CheckUpdate), "Updater is not exist.");

                        if ( _downloadNothingEventHandler != null )
                        {
                            // isDsp is false only for the exact module name "firmware". Any other
                            // name, including a different case, passes true.
                            bool isDsp = moduleName == "firmware" ? false : true;
                            _downloadNothingEventHandler(isDsp, autoCheck);
                        }
                    }
                    else
                    {
                        UpdateManagerCommon.Logger.Error(nameof(UpdateManagerModel), nameof(CheckUpdate), "WebException : " + webStatus.ToString());

                        if ( _downloadErrorEventHandler != null )
                        {
                            this._downloadErrorEventHandler(webStatus, autoCheck);
                        }
                    }
                }
            }
            else
            {
                res = module != null;
            }

            UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(CheckUpdate), "leave");

            return res;
        }

        #region Firmware Update

        /// <summary>
        /// Holds download.dat, the firmware feed XML and the firmware subfolder.
        /// </summary>
        private string FirmwareDownloadPathBase
        {
            get
            {
                return Path.Combine(PathHelper.LocalAppFolder, UPDATEMANAGER_FOLDER_PATH_FOR_FIRMWARE);
            }
        }
        private string FirmwareDownloadPath
        {
            get
            {
                return Path.Combine(this.FirmwareDownloadPathBase, "firmware");
            }
        }
        private string UpdaterInfoFilePath
        {
            get
            {
                return Path.Combine(this.FirmwareDownloadPathBase, "firmware_download.xml");
            }
        }

        /// <summary>
        /// Returns true only once the feed file for today is present and non-empty and every
        /// firmware record has been refreshed from it. It returns false with isError unset in two
        /// cases: a feed download is in progress, or one was just started. It returns false with
        /// isError set when an exception occurs, for example when the XML fails to parse.
        /// </summary>
        public bool DownloadLatestFirmware(string serverUri, out bool isError)
        {
            isError = false;

            // Recreates the firmware folder on each call, since ClearFirmware may have removed it.
            CreateDir(this.FirmwareDownloadPath);

            System.Reflection.MethodBase log = System.Reflection.MethodBase.GetCurrentMethod();
            UpdateManagerCommon.Logger.Info(log, "enter");

            bool updated = false;

            try
            {
                // A second caller during the asynchronous feed download gets false right away
                // instead of starting another download to the same file.
                if (this._updaterInfoDownloading)
                {
                    Logger.Output(Logger.LogType.Info, log, "ファームウェア情報のダウンロード中");
                    UpdateManagerCommon.Logger.Info(log, "leave");
                    return false;
                }

                FileInfo registeredInfoFile = new FileInfo(this.UpdaterInfoFilePath);

                // CheckDate is compared with today's date. On the first call of a day, the old
                // feed is deleted and a fresh asynchronous download begins. The caller gets false
                // and must call again after the download ends, when CheckDate has been updated.
                if (DateTime.Today != this.firmwareInformations_.CheckDate)
                {
                    ForceDeleteFile(registeredInfoFile.FullName);

                    this._updaterInfoDownloading = true;

                    Logger.Output(Logger.LogType.Info, log, "ファームウェア情報のダウンロード開始");

                    Downloader downloader = CreateDownloader(registeredInfoFile.FullName, serverUri);
                    downloader.DownloaderStatusChanged += DownloadUpdaterInfoStatusChangedEventHandler;
                    downloader.BeginDownload();

                    UpdateManagerCommon.Logger.Info(log, "leave");
                    return false;
                }

                // Refresh rereads the file state, because the FileInfo may predate a download that
                // completed since.
                registeredInfoFile.Refresh();
                if (registeredInfoFile.Exists && registeredInfoFile.Length != 0)
                {
                    XmlDocument xmldoc = new XmlDocument();
                    xmldoc.Load(registeredInfoFile.FullName);

                    // Each record is refreshed against the same document. A record with no match
                    // in the feed is left unchanged.
                    foreach (KeyValuePair<string, FirmwareInformation> kvp in this.firmwareInformations_.InformationList)
                    {
                        UpdateFirmwareInformation(xmldoc, kvp.Value);
                    }

                    updated = true;
                }
            }
            catch (Exception exp)
            {
                UpdateManagerCommon.Logger.Error(log, "Fail to download a firmware infomation file", exp);
                updated = false;
                isError = true;
            }

            UpdateManagerCommon.Logger.Info(log, "leave");
            return updated;
        }

        /// <summary>
        /// Acts only on the final notification. A Final status records the check through
        /// UpdateCheckDate. Any other final status leaves CheckDate as it was, so the next
        /// DownloadLatestFirmware call downloads the feed again. The handler then detaches itself
        /// and clears the in-progress flag.
        /// </summary>
        void DownloadUpdaterInfoStatusChangedEventHandler(Downloader sender, DownloaderStatus status, int failCount, bool end)
        {
            if ( end )
            {
                System.Reflection.MethodBase log
                    = System.Reflection.MethodBase.GetCurrentMethod();

                if (status == DownloaderStatus.Final)
                {
                    this.firmwareInformations_.UpdateCheckDate();
                    Logger.Output(Logger.LogType.Info, log, "ファームウェア情報のダウンロード完了");
                }
                else
                {
                    Logger.Output(Logger.LogType.Warn, log, "ファームウェア情報のダウンロードができませんでした");
                }

                sender.DownloaderStatusChanged -= DownloadUpdaterInfoStatusChangedEventHandler;
                this._updaterInfoDownloading = false;
            }
        }

        /// <summary>
        /// Picks the highest-versioned Embedded entry that the feed lists for the record's package
        /// and module. For versions 3, 7 and 5, the 7 entry wins. The stored record is replaced
        /// when that version is newer or the record's status is not Completed. The method returns
        /// true only when a replacement was made. A missing entry or any exception gives false.
        /// </summary>
        private bool UpdateFirmwareInformation(XmlDocument xmlDoc, FirmwareInformation currentFirmwareInfo)
        {
            try
            {
                var lastestVersionModule = ModuleInformation.CreateList(xmlDoc, currentFirmwareInfo.PackageName, currentFirmwareInfo.ModuleName, ManagementType.Embedded.ToString(), false);
                if (lastestVersionModule.Count == 0)
                {
                    return false;
                }
                else
                {
                    var lastestVersionInfo = lastestVersionModule[0];
                    for (int i = 0; i < lastestVersionModule.Count; i++)
                    {
                        if (lastestVersionInfo.ModuleVersion < lastestVersionModule[i].ModuleVersion)
                        {
                            lastestVersionInfo = lastestVersionModule[i];
                        }
                    }
                
                    // A record whose earlier download never completed is replaced even at the same
                    // version, so its download is retried.
                    if (currentFirmwareInfo.ModuleVersion < lastestVersionInfo.ModuleVersion
                        || currentFirmwareInfo.Status != ModuleStatus.Completed)
                    {
                        // Delete old cache file
                        if (!string.IsNullOrEmpty(currentFirmwareInfo.Hash) && Directory.Exists(currentFirmwareInfo.ModuleDir))
                        {
                            // The cached files of the replaced record go away with it. A record
                            // without a hash has no cache folder to remove.
                            Directory.Delete(currentFirmwareInfo.ModuleDir, true);
                        }

                        // UpdatePackage replaces the record inside firmwareInformations_, so
                        // callers must look the record up again to see the new one, as
                        // UpdateFirmware does after calling this.
                        this.firmwareInformations_.UpdatePackage(currentFirmwareInfo.PackageName, lastestVersionInfo);
                        return true;
                    }
                }
            }
            catch (Exception exp)
            {
                UpdateManagerCommon.Logger.Error(MethodBase.GetCurrentMethod(), "Firmware upfate fail.", exp);
            }
            return false;
        }

        /// <summary>
        /// Drives one device through three steps: refresh the firmware feed, make sure the newest
        /// firmware file is downloaded, then run or queue an updater. isDownLoading reports that a
        /// background download was started. isUpdating reports that an updater was started or
        /// queued. When both are false, the device is current, the feed is still pending, the
        /// update is a duplicate, or an error was logged. Exceptions are caught and logged, not
        /// thrown.
        /// </summary>
        public void UpdateFirmware(string serverUri, Device device, out bool isDownLoading, out bool isUpdating)
        {
            System.Reflection.MethodBase log = System.Reflection.MethodBase.GetCurrentMethod();
            UpdateManagerCommon.Logger.Info(log, "enter");

            isDownLoading = false;
            isUpdating = false;

            try
            {
                FirmUpDevice fDevice = new FirmUpDevice(device);
                UpdateManagerCommon.Logger.Info(log, string.Format("UpdateFirmware Device {0}: Firmware {1}", fDevice.DeviceName, fDevice.FirmwareVersion.ToString()));

                // The device is registered before the feed check, so that a record exists for its
                // name by the time the feed refresh runs.
                this.firmwareInformations_.AddConnectedDevice(fDevice.DeviceName, fDevice.Type);

                bool isError;
                // False covers both a feed download still in progress and a failure. isError tells
                // the two apart for the log only. The caller simply calls again later.
                if (!this.DownloadLatestFirmware(serverUri, out isError))
                {
                    if (!isError)
                    {
                        Logger.Output(Logger.LogType.Info, log, "ファームウェア情報のダウンロード中");
                    }
                    else
                    {
                        Logger.Output(Logger.LogType.Error, log, "ファームウェア情報のダウンロードに失敗");
                    }
                    return;
                }

                var targetXmlInfo = new FileInfo(this.UpdaterInfoFilePath);
                if (!targetXmlInfo.Exists || targetXmlInfo.Length == 0)
                {
                    return;
                }

                // Looked up by device name, the same key that AddConnectedDevice registered above.
                FirmwareInformation firmwareInformation = this.firmwareInformations_.InformationList[fDevice.DeviceName];


                // 最新の場合は処理を抜ける
                if (fDevice.FirmwareVersion >= firmwareInformation.ModuleVersion)
                {
                    // The device already has the newest known firmware, so the downloaded firmware
                    // files are no longer kept.
                    this.ClearFirmware();
                    return;
                }

                XmlDocument xmldoc = new XmlDocument();
                xmldoc.Load(this.UpdaterInfoFilePath);

                // ExeFilePath is where a completed download of this record put the firmware file.
                FileInfo regietsedFirmwareInfo = new FileInfo(firmwareInformation.ExeFilePath);
                // ファームウェアが無い場合、取得できていない場合
                if (!regietsedFirmwareInfo.Exists || firmwareInformation.Status != ModuleStatus.Completed)
                {
                    // The firmware folder is cleared and the record is refreshed from the feed.
                    // The download then runs on a thread-pool task, because
                    // BeginDownloadingFirmware blocks until the file arrives. The update itself
                    // waits for a later UpdateFirmware call, once the file exists and the record
                    // is Completed.
                    this.ClearFirmware();
                    UpdateFirmwareInformation(xmldoc, firmwareInformation);

                    firmwareInformation = this.firmwareInformations_.InformationList[fDevice.DeviceName];
                    if (firmwareInformation.ModuleVersion > fDevice.FirmwareVersion)
                    {
                        System.Threading.Tasks.Task.Run(() => { this.BeginDownloadingFirmware(this.FirmwareDownloadPath, firmwareInformation); });

                        isDownLoading = true;
                    }
                    return;
                }

                // Reached only with an existing file and a Completed record. The version check
                // repeats the earlier comparison for this same record.
                if (regietsedFirmwareInfo.Exists && firmwareInformation.ModuleVersion > fDevice.FirmwareVersion)
                {
                    FirmwareUpdater updater = new FirmwareUpdater(fDevice, firmwareInformation);

                    // These handlers perform the hand-off to the next queued updater. Without
                    // them, the queue would never drain after the first update.
                    updater.PreFirmwareUpdate += OnPreUpdatingFirmware;
                    updater.FirmwareUpdateBegin += OnBeginFirmwareUpdate;
                    updater.FirmwareUpdateEnd += OnEndFirmwareUpdate;
                    updater.FirmwareUpdateCancel += OnCancelFirmwareUpdate;

                    lock (lockObject)
                    {
                        // A busy state means either a module is executing or an updater is
                        // current. A device that matches the running or a queued updater by both
                        // name and serial number is dropped. isUpdating then stays false.
                        if ((IsExecuting == true) || (currentUpdater != null))
                        {
                            if((currentUpdater != null) &&
                               (updater.TargetDeviceName == currentUpdater.TargetDeviceName) && 
                               (updater.TargetDeviceSerialNo == currentUpdater.TargetDeviceSerialNo))
                            {
                                //重複のため処理スキップ
                                return;
                            }

                            foreach (FirmwareUpdater curList in updaterQueue)
                            {
                                if ((updater.TargetDeviceName == curList.TargetDeviceName) &&
                                    (updater.TargetDeviceSerialNo == curList.TargetDeviceSerialNo))
                                {
                                    //重複のため処理スキップ
                                    return;
                                }
                            }

                            // The queued updater starts later from OnEndFirmwareUpdate or
                            // OnCancelFirmwareUpdate, in FIFO order.
                            updaterQueue.Enqueue(updater);
                        }
                        else
                        {
                            currentUpdater = updater;
                            // Execute is called while lockObject is held. If the updater finished
                            // synchronously and raised its end event on this thread, the end
                            // handler would take the same lock again, which the C# lock statement
                            // allows on the same thread.
                            currentUpdater.Execute();
                        }

                        isUpdating = true;
                    }
                    
                }
                UpdateManagerCommon.Logger.Info(log, "leave");
            }
            catch (Exception exp)
            {
                UpdateManagerCommon.Logger.Error(log, "Update firmware fail.", exp);
            }
        }

        /// <summary>
        /// Removes all downloaded firmware and recreates the empty folder. Failures are swallowed,
        /// so a locked file can leave the folder partly deleted or missing, and later callers run
        /// CreateDir again.
        /// </summary>
        private void ClearFirmware()
        {
            if (Directory.Exists(this.FirmwareDownloadPath))
            {
                try
                {
                    Directory.Delete(this.FirmwareDownloadPath, true);
                    // Create again
                    CreateDir(this.FirmwareDownloadPath);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// The updater receives the subscriber's answer. True is returned when nobody is
        /// subscribed, so the update goes ahead by default.
        /// </summary>
        private bool OnPreUpdatingFirmware(FirmUpDevice device, FirmwareInformation info)
        {
            UpdateManagerCommon.Logger.Info(MethodBase.GetCurrentMethod(), "");
            return (this._preFirmwareUpdate != null) ? this._preFirmwareUpdate(device, info) : true;
        }

        private void OnBeginFirmwareUpdate(FirmUpDevice device)
        {
            UpdateManagerCommon.Logger.Info(MethodBase.GetCurrentMethod(), "");
            if (this._beginFirmwareUpdate != null)
            {
                this._beginFirmwareUpdate(device);
            }
        }

        /// <summary>
        /// Notifies subscribers of the result only. errorCode is written to the log and not
        /// forwarded. The device is then dropped from the connected set, so a later UpdateFirmware
        /// for it registers the device again.
        /// </summary>
        private void OnEndFirmwareUpdate(FirmUpDevice device, bool result, int errorCode)
        {
            System.Reflection.MethodBase log = System.Reflection.MethodBase.GetCurrentMethod();

            try
            {
                UpdateManagerCommon.Logger.Info(log, string.Format("FirmwareUpdate result:{0}, error :{1}", result, errorCode));
                if (this._endFirmwareUpdate != null)
                {
                    this._endFirmwareUpdate(device, result);
                }

                this.firmwareInformations_.RemoveConnectedDevice(device.DeviceName);                

                // Hands the update slot to the next queued device, or frees it, under the same
                // lock UpdateFirmware uses to decide whether to queue. The downloaded firmware
                // folder is removed once no queued device needs it, so the next device whose
                // firmware is missing downloads it again.
                lock (lockObject)
                {
                    if (updaterQueue.Count > 0)
                    {
                        currentUpdater = updaterQueue.Dequeue();
                        currentUpdater.Execute();
                    }
                    else
                    {
                        currentUpdater = null;
                        this.ClearFirmware();
                    }
                }
            }
            catch (Exception exp)
            {
                UpdateManagerCommon.Logger.Error(log, "notification & Dequeue faild", exp);
            }
        }

        /// <summary>
        /// Mirrors OnEndFirmwareUpdate without a result. A cancel also frees the slot or starts the
        /// next queued updater, and clears the firmware when none remain.
        /// </summary>
        private void OnCancelFirmwareUpdate(FirmUpDevice device)
        {
            System.Reflection.MethodBase log = System.Reflection.MethodBase.GetCurrentMethod();

            try
            {
                UpdateManagerCommon.Logger.Info(log, "FirmwareUpdate canceled");
                if (this._cancelFirmwareUpdate != null)
                {
                    this._cancelFirmwareUpdate(device);
                }

                this.firmwareInformations_.RemoveConnectedDevice(device.DeviceName);

                lock (lockObject)
                {
                    if (updaterQueue.Count > 0)
                    {
                        currentUpdater = updaterQueue.Dequeue();
                        currentUpdater.Execute();
                    }
                    else
                    {
                        currentUpdater = null;
                        this.ClearFirmware();
                    }
                }
            }
            catch (Exception exp)
            {
                UpdateManagerCommon.Logger.Error(log, "notification & Dequeue faild", exp);
            }
        }

        /// <summary>
        /// Runs on a background task and blocks there until the file transfer ends. The destination
        /// is downloadBasePath\Hash\Description. If the path resolves outside either folder, for
        /// example through ".." segments in Description, the method logs an error and returns.
        /// Afterwards, the record is added to the module list and its own download starts, which
        /// reports status through ModuleInformation_StatusChanged.
        /// </summary>
        private void BeginDownloadingFirmware(string downloadBasePath, FirmwareInformation firmwareInfo)
        {
            string destPath = Path.Combine(downloadBasePath, firmwareInfo.Hash);
            string destFile = Path.Combine(destPath, firmwareInfo.Description);
            if (!IsInsideFolder(downloadBasePath, destFile) || !IsInsideFolder(destPath, destFile))
            {
                Logger.Output(Logger.LogType.Error, MethodBase.GetCurrentMethod(), "Firmware file path is outside the download folder");
                return;
            }
            // Path.Combine joins BaseUrl and Description. Given a BaseUrl with forward slashes,
            // the result is still a URL, because Combine only inserts a separator when BaseUrl
            // does not already end in one.
            string downloadUrl = Path.Combine(firmwareInfo.BaseUrl, firmwareInfo.Description);

            Directory.CreateDirectory(destPath);

            using (Downloader downloader = CreateDownloader(destFile, downloadUrl))
            {
                // RetryCount 2 overrides the MaximumRetries value set by CreateDownloader, for
                // this transfer only.
                downloader.RetryCount = 2;
                // ファームウェアファイルの取得
                downloader.BeginDownload();

                // Downloadが終わるまで待つ
                downloader.Join();
            }

            // Firmware情報更新処理
            AddModuleInformation(firmwareInfo);
            // The same record object serves as a ModuleInformation here, so it goes into _list and
            // gets the shared status and progress handlers.
            BeginDownload(firmwareInfo);
        }

        #endregion

        #region ModuleList

        /// <summary>
        /// A module still downloading is left alone, as is an unknown hash. Otherwise, its folder
        /// and list entry are removed and its package name is dropped from the connected devices.
        /// </summary>
        public void Delete(string hash)
        {
            UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(Delete), "enter (hash = '{0}')", hash);

            ModuleInformation module = GetModuleInformation(hash);
            if (module != null && module.Status != ModuleStatus.Downloading)
            {
                UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(Delete), "module: {0}", module.ToString());

                RemoveModuleInformation(hash);

                this.firmwareInformations_.RemoveConnectedDevice(module.PackageName);
            }

            UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(Delete), "leave");
        }

        /// <summary>
        /// Only the argument is upper-cased, so stored hashes match only when they are held in
        /// upper case. Null input throws. A miss returns null.
        /// </summary>
        public ModuleInformation GetModuleInformation(string hash)
        {
            hash = hash.ToUpper();
            foreach (ModuleInformation module in this._list)
            {
                if (module.Hash.Equals(hash))
                {
                    return module;
                }
            }

            return null;
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// Every status change is forwarded to subscribers. The final one additionally detaches the
        /// shared handlers, which BeginDownload attached, and saves the firmware records, so a
        /// completed status survives a restart.
        /// </summary>
        private void ModuleInformation_StatusChanged(ModuleInformation info, ModuleStatus status, int failCount, bool end)
        {
            if (end)
            {
                info.InProgress -= this._moduleInProgress;
                info.StatusChanged -= this._moduleStatusChanged;

                this.firmwareInformations_.Save();
                UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(ModuleInformation_StatusChanged), "Download end, status = {0}", status.ToString());
            }

            if (this._statusChangedEventHandler != null)
            {
                this._statusChangedEventHandler(info, status, failCount, end);
            }
        }

        private void ModuleInformation_InProgress(ModuleInformation info, int progress, long curSize, long totalSize)
        {
            if (this._inProgressEventHandler != null)
            {
                this._inProgressEventHandler(info, progress, curSize, totalSize);
            }
        }

        private void ModuleInformation_UpdateBegin(ModuleInformation info, string restartPath)
        {
            if (this._updateBeginEventHandler != null)
            {
                this._updateBeginEventHandler(info, restartPath);
            }
        }

        private void ModuleInformation_UpdateEnd(ModuleInformation info, string restartPath, int exitCode)
        {
            if (this._updateEndEventHandler != null)
            {
                this._updateEndEventHandler(info, restartPath, exitCode);
            }
        }

        /// <summary>
        /// Only logs the failure and the downloader's URI, path and fail count. Retries and the
        /// final status are left to the downloader.
        /// </summary>
        private void Downloader_Error(Downloader sender, int failCount, Exception ex)
        {
            UpdateManagerCommon.Logger.Error(nameof(UpdateManagerModel), nameof(Downloader_Error), "ダウンロードでネットワーク関連でエラー発生", ex);

            if (sender != null)
            {
                UpdateManagerCommon.Logger.Debug(nameof(UpdateManagerModel), nameof(Downloader_Error), "URI: '{0}'", sender.URI);
                UpdateManagerCommon.Logger.Debug(nameof(UpdateManagerModel), nameof(Downloader_Error), "Path: '{0}'", sender.Path);
                UpdateManagerCommon.Logger.Debug(nameof(UpdateManagerModel), nameof(Downloader_Error), "failCount: {0}", failCount);
            }
        }
        #endregion

        #region Private methods


        #region DownloadInfoFile
        /// <summary>
        /// Downloads the feed synchronously into the temp folder, named after the last URI segment.
        /// It returns the non-dmg module with the highest version strictly above currentVersion.
        /// For a current version of 5 and feed entries 4, 6 and 6, the first 6 wins, since ties do
        /// not replace. A failed download leaves no file, so the result is null with the web status
        /// set. The temp file is always deleted in finally, but exceptions still reach the caller.
        /// </summary>
        private ModuleInformation FindRemoteUpdata(string packageName, string moduleName, string managementType, string currentVersion, string updateInfoUri, out WebExceptionStatus webExpStatus)
        {
            UpdateManagerCommon.Logger.Debug(nameof(UpdateManagerModel), nameof(FindRemoteUpdata), "enter (packageName = '{0}', moduleName = '{1}', managementType = '{2}', currentVersion = '{3}', updateInfoUri = '{4}')",
                packageName, moduleName, managementType, currentVersion, updateInfoUri);

            ulong latestVer = ModuleInformation.VersionStringToInt(currentVersion);
            ModuleInformation latestModule = null;
            FileInfo tmpFile = null;

            webExpStatus = WebExceptionStatus.Success;

            try
            {
                string path = TemporaryPath;
                Uri uri = new Uri(updateInfoUri);
                tmpFile = new FileInfo(Path.Combine(path, Path.GetFileName(uri.AbsoluteUri)));

                // A leftover file from an earlier check is removed first, so a failed download
                // cannot be mistaken for fresh data.
                ForceDeleteFile(tmpFile.FullName);

                using (Downloader downloader = CreateDownloader(tmpFile.FullName, updateInfoUri))
                {
                    downloader.BeginDownload();
                    downloader.Join();
                    webExpStatus = downloader.DownloadExceptionStatus;
                }

                tmpFile.Refresh();
                if (tmpFile.Exists && tmpFile.Length != 0)
                {
                    XmlDocument xmlDoc = new XmlDocument();
                    xmlDoc.Load(tmpFile.FullName);

                    foreach (ModuleInformation module in ModuleInformation.CreateList(xmlDoc, packageName, moduleName, managementType, true))
                    {
                        UpdateManagerCommon.Logger.Debug(nameof(UpdateManagerModel), nameof(FindRemoteUpdata), "module: {0}", module.ToString());

                        if (module.ModuleType != "dmg")
                        {
                            ulong version = module.ModuleVersion;
                            if (version > latestVer)
                            {
                                latestVer = version;
                                latestModule = module;
                            }
                        }
                    }
                }
            }
            finally
            {
                if (tmpFile != null && tmpFile.Exists)
                {
                    tmpFile.Delete();
                }

                UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(FindRemoteUpdata), "latestVer: {0}", latestVer);
                UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(FindRemoteUpdata), "leave");
            }

            return latestModule;
        }

        /// <summary>
        /// The module performs its own download with this downloader. The shared handler instances
        /// are attached here and removed when the final status arrives.
        /// </summary>
        private void BeginDownload(ModuleInformation info)
        {
            Downloader downloader = CreateDownloader();
            downloader.Tag = info;

            info.StatusChanged += this._moduleStatusChanged;

            info.InProgress += this._moduleInProgress;

            info.BeginDownload(downloader);
        }

        /// <summary>
        /// Deletes the module's folder when it has a non-empty path. Folder errors are ignored so
        /// the entry is still removed. The module is then disposed. Only the first entry with an
        /// exactly equal hash is removed.
        /// </summary>
        private void RemoveModuleInformation(string hash)
        {
            UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(RemoveModuleInformation), "enter (hash = '{0}')", hash);

            for (int index = 0; index < this._list.Count; index++)
            {
                ModuleInformation module = this._list[index];
                if (module.Hash == hash)
                {
                    string dirPath = module.DirPath;

                    try
                    {
                        if (dirPath.Length > 0 && Directory.Exists(dirPath))
                        {
                            DirectoryInfo di = new DirectoryInfo(dirPath);
                            di.Delete(true);
                        }
                    }
                    catch (Exception) { }

                    UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(RemoveModuleInformation), "module: {0}", module.ToString());

                    this._list.RemoveAt(index);

                    module.Dispose();

                    break;
                }
            }

            UpdateManagerCommon.Logger.Info(nameof(UpdateManagerModel), nameof(RemoveModuleInformation), "leave");
        }

        /// <summary>
        /// The list keeps the module, and these handlers forward its update start and end to
        /// subscribers. They are not detached in RemoveModuleInformation.
        /// </summary>
        private void AddModuleInformation(ModuleInformation info)
        {

            info.UpdateBegin += new UpdateBeginEventHandler(ModuleInformation_UpdateBegin);
            info.UpdateEnd += new UpdateEndEventHandler(ModuleInformation_UpdateEnd);

            this._list.Add(info);
        }

        #endregion

        /// <summary>
        /// The settings hold seconds, and the downloader receives them multiplied by 1000. A
        /// RequestTimeout of 30 becomes 30000 for both timeouts, and a RetryDelay of 5 becomes
        /// 5000. Every downloader logs its errors through Downloader_Error.
        /// </summary>
        private Downloader CreateDownloader()
        {
            Downloader result = new Downloader()
            {
                Proxy = this._proxy,
                RequestTimeout = this._settings.RequestTimeout * 1000,      // 単位：秒
                ReadWriteTimeout = this._settings.RequestTimeout * 1000,    // 単位：秒
                RetryCount = this._settings.MaximumRetries,
                RetryDelay = this._settings.RetryDelay * 1000,              // 単位：秒
            };
            result.DownloaderError += new DownloaderErrorEventHandler(Downloader_Error);
            return result;
        }

        /// <summary>
        /// Sets the source and the target on a downloader that CreateDownloader has configured.
        /// Callers decide when to start it.
        /// </summary>
        private Downloader CreateDownloader(string localPath, string remoteUri)
        {
            Downloader result = CreateDownloader();
            result.URI = remoteUri;
            result.Path = localPath;
            return result;
        }
        #endregion

        #region Common Utility
        /// <summary>
        /// Creates missing parents first, by recursing on the path cut at the last separator. For
        /// "C:\a\b\", the trailing separator is trimmed, "C:\a" is handled, and then "C:\a\b" is
        /// created. An index of 0, as in "\a", skips the recursion, so an empty parent is never
        /// passed.
        /// </summary>
        private void CreateDir(string path)
        {
            if (Directory.Exists(path) == false)
            {
                path = path.TrimEnd(DIRECTORY_SEPARATOR_CHARS);
                int index = path.LastIndexOfAny(DIRECTORY_SEPARATOR_CHARS);
                if (index > 0)
                {
                    string parentPath = path.Substring(0, index);
                    CreateDir(parentPath);
                }
                Directory.CreateDirectory(path);
            }
        }

        private static bool IsInsideFolder(string basePath, string path)
        {
            // A separator is appended to the base, so a sibling that merely shares the prefix does
            // not count. With base "C:\fw", the path "C:\fw\h\x.bin" matches, but "C:\fwX\x.bin"
            // does not. Both paths are first made absolute, which resolves ".." segments. Case is
            // ignored.
            string baseFull = Path.GetFullPath(basePath).TrimEnd(DIRECTORY_SEPARATOR_CHARS) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The read-only flag is cleared first, because FileInfo.Delete fails on a read-only file.
        /// Each step has its own try, so a failure is logged and the caller continues. A missing
        /// file is a no-op.
        /// </summary>
        private void ForceDeleteFile(string path)
        {
            FileInfo file = new FileInfo(path);

            try
            {
                if (file.Exists && file.IsReadOnly)
                {
                    file.IsReadOnly = false;
                }
            }
            catch( Exception exp )
            {
                UpdateManagerCommon.Logger.Error(MethodBase.GetCurrentMethod(), "フォルダの読み取り専用属性の設定でエラー発生", exp);

            }

            try
            {
                if (file.Exists)
                {
                    file.Delete();
                }
            }
            catch (Exception exp)
            {
                UpdateManagerCommon.Logger.Error(MethodBase.GetCurrentMethod(), "フォルダの削除でエラー発生", exp);
            }
        }

        #endregion
    }
}
