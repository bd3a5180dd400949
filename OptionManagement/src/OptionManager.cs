/*
 * Loads, migrates, caches and saves a user's option settings. They are kept in two XML documents:
 * a per-user profile (odProfileData) and a preference document (odAppliData), each paired with a
 * default document read from the application package. Initialize must run first: it reads the
 * OLEType registry value, loads both defaults, selects or creates the user's files under the
 * roaming application-data folder, loads them with backup and default fallbacks, runs version
 * migrations and saves the results. The Get methods hand out detached copies of
 * window-configuration nodes for module section 1 or 2, and the Set methods replace the matching
 * node and write the whole document back at once. CreateCache and ApplyCache let callers edit a
 * copy of the profile and commit it in one save, after which queued change events fire through
 * evtDataChangeEvent. Load outcomes sit in static fields shared by every instance and are read
 * through status properties that reset on read.
 */
using DSS.DSSLogger;
using Microsoft.Win32;
using OptionXML;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using Windows.ApplicationModel;

namespace OptionManagement
{
    /// <summary>Class of option management (CLS_OptionManager).</summary>
    /// <matrix>CLS_OptionManager.1001.001.001.001</matrix>
    public class OptionManager : IOptionManager
    {
        #region member field

        private const string cstrAttribeFind_Group = "/@group";
        private const string cstrAttribeFind_Fixed = "/@fixed";
        private const string cstrAttribeFind_TransferLock = "/@transferLock";
        private const string cstrAttribeFind_TransferValue = "/@transferValue";
        private const string strUsrMainWindowXPath = "/root/module[@type={0}]/window_configuration/main_window";
        private const string strUsrVREditorXPath = "/root/module[@type={0}]/window_configuration/VREditor";
        private const string strUsrTCWXPath = "/root/module[@type={0}]/window_configuration/TextCorrectionWindow";
        private const string strUsrTranscribeBarXPath = "/root/module[@type={0}]/window_configuration/transcribe_bar";
        private const string strUsrPlaybackControlWindowXPath = "/root/module[@type={0}]/window_configuration/playback_control_window";
        private const string strUsrDirectrecordingWindowXPath = "/root/module[@type={0}]/window_configuration/directrecording_window";
        private const string strUsrNotificationWindowXPath = "/root/module[@type={0}]/window_configuration/notification_window";
        private const string strUsrOtherSettingsXPath = "/root/module[@type={0}]/other_settings";
        private const string strUsrTextCorrectionWindowXPath = "/root/module[@type={0}]/window_configuration/TextCorrectionWindow";
        private const string cstrProfileUserTopXPath = "/Profile/{0}";
        private const string cstrAuthorInfo = "AuthorInformation";
        private const string cstrTranscInfo = "TranscriptionInformation";
        private const string cstrIdTopXPath = "/Profile/IdInformation/Property/{0}";
        private const string cstrAuthor = "Author";
        private const string cstrTransc = "Transcriptionist";
        private const string cstrViewableOptionsTopXPath = "/Profile/IdInformation/Management/ViewableOptions/{0}";
        private const string cstrDM = "DictationModule";
        private const string cstrTM = "TranscriptionModule";
        private const string cstrCheckForTheUpdate = "CheckForTheUpdateAutomatically";
        private const string cstrEnableVoiceRecognition = "EnableVoiceRecognition";
        private const string cstrNewButton = "NewButton";
        private const string cstrUserMode = @"/DNS/UserMode";
        private const string cstrActiveProfile = @"/DNS/ActiveProfile";
        private const string cstrActiveProfileAuthorID = @"/AuthorID";
        private const string cstrDNSMap = @"/DNS/Map";

        /// <summary>
        /// Passed to WNetUseConnection as the flags argument in ShowLogin, so Windows may prompt
        /// the user for credentials when the share needs them.
        /// </summary>
        private const int CONNECT_INTERACTIVE = 0x00000008;

        private const string scpTempFolderName = @"Minoza\SCP";
        private const string strVideoConferenceRecordingXPath = "/root/module[@type={0}]/window_configuration/video_conference_recording";

        private const string cstrRedirectFile = @"redirect.xml";

        private const string cstrDefaultConfigFile = "DefaultConfig.xml";

        private const string cstrR6DefaultConfigFile = "DefaultConfigR5Updater.xml";

        private const string cstrR7DefaultConfigFile = "DefaultConfigR6Updater.xml";

        private const string cstrCustomConfigFile = "CustomConfig.xml";

        private const string cstrPreferenceFile = "Preference.xml";

        private const string cstrDefaultPreferenceFile = "DefaultPreference.xml";

        private const string cstrRegKeyDORVETRODeskTopAppInstall = @"SOFTWARE\OBVOZA\DORVETRODesktopApp\Install";
        private const string cstrRegValInstallDate = "InstallDate";
		
        private const string cstrRegValPath = "Path";

        private const string cstrRegKeyDSSOLE = @"Software\OBVOZA\DSSOLE";
        private const string cstrRegValOLEType = "OLEType";
        private const string cstrApplicationPath = @"\OMDS\DORVETRODesktopApp\";
        private const string cstrProfileLocationFolderName = "DORVETRODesktopApp";
        private const string cstrExtension = ".xml";
        /// <summary>
        /// Format shared by CnvStrToDtByCustomConfigApplyDate and
        /// CnvDtToStrByCustomConfigApplyDate: a four-digit year, two-digit month and day, a space,
        /// then 24-hour time to the second. The separators are quoted, so they stay a literal slash
        /// and colon whatever the current culture's separators are.
        /// </summary>
        private const string cstrCnvFormat = "yyyy'/'MM'/'dd' 'HH':'mm':'ss";

        //メソッド名定数ログ用文字列
        private const string cstrClassNameOptionManager = "OptionManager";
        private const string cstrMethodNameInitialize = "Initialize";
        private const string cstrMethodNameCreateCache = "CreateCache";
        private const string cstrMethodNameApplyCache = "ApplyCache";
        private const string cstrMethodNameDeleteCache = "DeleteCache";
        private const string cstrMethodNameGetUsrWcMainWindow = "GetUsrWcMainWindow";
        private const string cstrMethodNameGetUsrWcTranscribeBar = "GetUsrWcTranscribeBar";
        private const string cstrMethodNameGetUsrWcPlaybackControlWindow = "GetUsrWcPlaybackControlWindow";
        private const string cstrMethodNameGetUsrWcDirectrecordingWindow = "GetUsrWcDirectrecordingWindow";
        private const string cstrMethodNameGetUsrOtherSettings = "GetUsrOtherSettings";
        private const string cstrMethodNameSetCfgIdAuthorIdentifier = "SetCfgIdAuthorIdentifier";
        private const string cstrMethodNameSetCfgIdTranscriptionistIdentifier = "SetCfgIdTranscriptionistIdentifier";
        private const string cstrMethodNameSetCfgMnDeviceDetector = "SetCfgMnDeviceDetector";
        private const string cstrMethodNameGetUsrWcTextCorrectionWindow = "GetUsrWcTextCorrectionWindow";
        private const string cstrMethodNameSetCfgWfImport = "SetCfgWfImport";
        private const string cstrMethodNameSetCfgUsKeyboard = "SetCfgUsKeyboard";
        private const string cstrMethodNameSetCfgUsPlaybackControl = "SetCfgUsPlaybackControl";
        private const string cstrMethodNameSetCfgApplicationStatus = "SetCfgApplicationStatus";
        private const string cstrMethodNameSetUsrWcMainWindow = "SetUsrWcMainWindow";
        private const string cstrMethodNameSetUsrWcTranscribeBar = "SetUsrWcTranscribeBar";
        private const string cstrMethodNameSetUsrWcPlaybackControlWindow = "SetUsrWcPlaybackControlWindow";
        private const string cstrMethodNameSetUsrWcDirectrecordingWindow = "SetUsrWcDirectrecordingWindow";
        private const string cstrMethodNameSetUsrOtherSettings = "SetUsrOtherSettings";
        private const string cstrMethodNameSetUsrTextCorrectionWindow = "SetUsrTextCorrectionWindow";
        private const string cstrMethodNameTerminate = "Terminate";
        private const string cstrMethodNameAlias2Dir = "Alias2Dir";
        private const string cstrMethodNameDir2Alias = "Dir2Alias";
        private const string cstrMethodNameSave = "Save";
        private const string cstrMethodNameCreateOdSystemInfo = "CreateOdSystemInfo";
        private const string cstrMethodNameApplyConfigFile = "ApplyConfigFile";
        private const string cstrMethodNameApplyDefaultPreferenceFile = "ApplyDefaultPreferenceFile";
        private const string cstrMethodNameApplyPreferenceFile = "ApplyPreferenceFile";
        private const string cstrMethodNameApplyDefaultConfigFile = "ApplyDefaultConfigFile";
        private const string cstrMethodNameGetDefaultConfigFilePath = "GetDefaultConfigFilePath";
        private const string cstrMethodNameGetUserLocalConfigFilePath = "GetUserLocalConfigFilePath";
        private const string cstrMethodNameGetPreferenceFilePath = "GetPreferenceFilePath";
        private const string cstrMethodNameGetDefaultPreferenceFilePath = "GetDefaultPreferenceFilePath";
        private const string cstrMethodNameSelectUserLocalConfigFile = "SelectUserLocalConfigFile";
        private const string cstrMethodNameSelectDefaultConfigFile = "SelectDefaultConfigFile";
        private const string cstrMethodNameInitIdentifierData = "InitIdentifierData";
        private const string cstrMethodNameUpdateConfigFile = "UpdateConfigFile";
        private const string cstrMethodNameUpdatePrefernceFile = "UpdatePrefernceFile";

        //ログ文字列
        private const string cstrInfoMethodStart = "Method_Start";
        private const string cstrInfoMethodEnd = "Method_End";

        private const string cstrErrorFailedCreateOdSystemInfo = "CreateOdSystemInfo failed";
        private const string cstrErrorFailedApplyConfigFile = "ApplyConfigFile failed";
        private const string cstrErrorFailedDefaultApplyPreferenceFile = "ApplyDefaultPreferenceFile failed";
        private const string cstrErrorFailedApplyPreferenceFile = "ApplyPreferenceFile failed";
        private const string cstrErrorFailedApplyDefaultConfigFile = "ApplyDefaultConfigFile failed";
        private const string cstrErrorFailedUpdateConfigFile = "UpdateDefaultConfigFile failed";
        private const string cstrErrorFailedUpdatePreferenceFile = "UpdateDefaultPreferenceFile failed";
        private const string cstrErrorNullodProfileData = "odProfileData is null";
        private const string cstrErrorNullxNode = "xNode is null";
        private const string cstrErrorNullcacheOptionManager = "cacheOptionManager_ is null";
        private const string cstrErrorNullxDocCache = "xDocCache is null";
        private const string cstrErrorFailedFileSave = "FileSave failed";
        private const string cstrErrorNullodAppliData = "odAppliData is null";
        private const string cstrErrorNullodSystemInfo = "_odSystemInfo is null";
        private const string cstrErrorFailedSetCfgIdAuthorIdentifier = "SetCfgIdAuthorIdentifier failed";
        private const string cstrErrorFailedSetCfgIdTranscriptionistIdentifier = "SetCfgIdTranscriptionistIdentifier is failed";
        private const string cstrErrorFailedSetCfgMnLogging = "SetCfgMnLogging is failed";
        private const string cstrErrorFailedSetCfgMnDeviceDetector = "SetCfgMnDeviceDetector is failed";
        private const string cstrErrorFailedSetCfgWfImport = "SetCfgWfImport is failed";
        private const string cstrErrorFailedSetCfgUsKeyboard = "SetCfgUsKeyboard is failed";
        private const string cstrErrorFailedSetCfgUsPlaybackControl = "SetCfgUsPlaybackControl is failed";
        private const string cstrErrorFailedreplaceXmlNode = "replaceXmlNode is failed";
        private const string cstrErrorFailedFileLoad = "FileLoad is failed";
        private const string cstrErrorFailedFileLoadUseBackup = @"BackupFile was loaded";
        private const string cstrErrorFailedFileLoadUseDefault = @"DefaultFile was loaded";
        private const string cstrErrorFailedFileLoadAllFailed = @"All of the sequences to load profile were failed";
        private const string cstrErrorFileNotExists = @"file not exists";
        private const string cstrErrorFailedGetCfgIdAuthorIdentifier = @"GetCfgIdAuthorIdentifier is failed";
        private const string cstrErrorFailedGetCfgIdTranscriptionistIdentifier = @"GetCfgIdTranscriptionistIdentifier is failed";
        private const string cstrErrorFailedSelectDefaultConfigFile = "SelectDefaultConfigFile is failed";
        private const string cstrErrorCreateFolderAliasTable = "CreateFolderAliasTable is failed";
        private const string cstrErrorInitIdentifierData = "InitIdentifierData is failed";

        //警告文字列
        private const string cstrFatalCreateOdSystemInfo = @"exception:CreateOdSystemInfo";
        private const string cstrFatalFileCopy = @"exception:File.Copy";
        private const string cstrFatalRegistry = @"exception:Registry";
        private const string cstrFatalCfgAccess = @"exception:CfgAccess";
        private const string cstrFatalPreferenceAccess = @"exception:PreferenceAccess";

        private const uint cuintFileSystemRight = 0x001101BF;
        /// <summary>
        /// IsSubFolderDeletable accepts an allow rule whose rights equal exactly this value as
        /// enough on its own, even when that rule lacks the bits listed in requiredRights.
        /// </summary>
        private const FileSystemRights cGenericAll = (FileSystemRights)0x10000000;

        #endregion

        #region IOptionManager member field, property

        #region SplitProfile

        /// <summary>Synchronous object for LoadUserProfile </summary>
        private static OpenProfileStatusCode _openUserProfileStatus = OpenProfileStatusCode.SUCCESS;
        /// <summary>
        /// Error-file path that goes with _openUserProfileStatus. Both fields are static, so every
        /// OptionManager in the process reports the same profile load outcome, and
        /// SetUserProfileStatus writes both together.
        /// </summary>
        private static string _strProfileErrorPath = null;
        /// <summary>
        /// One lock guards the status and its path together, so a reader never sees a status paired
        /// with a path from a different load.
        /// </summary>
        private static object ProfileStatusSync = new object();

        #endregion


        #region SplitPreference

        /// <summary>Synchronous object for LoadUserPreference </summary>
        private static OpenProfileStatusCode _openUserPreferenceStatus =
                OpenProfileStatusCode.SUCCESS;
        /// <summary>
        /// Preference-side twin of _strProfileErrorPath, set by SetUserPreferenceStatus and shared
        /// by all instances in the same way.
        /// </summary>
        private static string _strPreferenceErrorPath = null;
        private static object PreferenceStatusSync = new object();

        #endregion
        #region public member field

        /// <summary>データ変更イベント</summary>
        public event DataChangeEventHandler evtDataChangeEvent;

        /// <summary>オプションキャッシュ</summary>
        public CacheOptionManager cacheOptionManager
        {
            // Returns the instance field as it stands: null after DeleteCache until the next
            // CreateCache builds a new cache.
            get
            {
                return cacheOptionManager_;
            }
        }

        /// <summary>プロファイル名</summary>
        public string strProfileName
        {
            get
            {
                return strProfileName_;
            }
            // Keeps the first name the profile had before a rename. The old name is recorded only
            // while none is recorded yet, a current name exists, and the new value differs
            // ignoring case. Example: "A.xml" then "b.xml" records "A.xml"; a later "c.xml" leaves
            // it as "A.xml"; "A.xml" then "a.XML" records nothing. Code inside the class assigns
            // strProfileName_ directly, which skips this tracking.
            set
            {
                if (string.IsNullOrEmpty(strOldProfileName_) && !string.IsNullOrEmpty(strProfileName_) &&
                    string.Compare(strProfileName_, value, true) != 0)
                {
                    strOldProfileName_ = strProfileName_;
                }
                strProfileName_ = value;
            }
        }

        /// <summary>旧プロファイル名</summary>
        private string strOldProfileName
        {
            get
            {
                return strOldProfileName_;
            }
        }

        /// <summary>環境設定ファイル名</summary>
        public string strUserFileName
        {
            // Path of the preference file, empty until ApplyPreferenceFile sets it. Every SetUsr
            // method writes odAppliData to this path.
            get
            {
                return _strUserFileName;
            }
        }

        /// <summary>プロファイルデータ</summary>
        public OdProfileData OdProfileData
        {
            get
            {
                return odProfileData;
            }
        }

        /// <summary>基準データ</summary>
        public OdDefaultData OdDefaultData
        {
            get
            {
                return odDefaultData;
            }
        }

        /// <summary>ユーザ管理区分</summary>
        public UserManagementCategory emUserManagementCategory
        {
            get
            {
                return _emUserManagementCategory;
            }
        }

        /// <summary>使用している構成ファイル</summary>
        public UseConfigFile emUseConfigFile
        {
            get
            {
                return _emUseConfigFile;
            }
        }

        /// <summary>Is the write open success flag.</summary>
        /// <returns>When write open was success, it is "true".
        /// When write open was falure, it is "false".</returns>
        public bool WriteOpenFileSuccess
        {
            get
            {
                return writeOpenFileSuccess;
            }
        }

        /// <summary>構成ファイルの読込状態（取得後にリセットする）</summary>
        public OpenProfileStatusCode OpenUserProfileStatus
        {
            // Read-once: returns the status held since the last read and resets it to SUCCESS, so
            // a second read right after reports SUCCESS. strProfileErrorPath is not reset and
            // keeps the last recorded path.
            get
            {
                lock (ProfileStatusSync)
                {
                    OpenProfileStatusCode status = _openUserProfileStatus;
                    _openUserProfileStatus = OpenProfileStatusCode.SUCCESS;
                    return status;
                }
            }
        }

        /// <summary>構成ファイルのエラー時の退避ファイルパス</summary>
        public string strProfileErrorPath
        {
            get
            {
                lock (ProfileStatusSync)
                {
                    return _strProfileErrorPath;
                }
            }
        }

        /// <summary>環境設定ファイルの読込状態（取得後にリセットする）</summary>
        public OpenProfileStatusCode OpenUserPreferenceStatus
        {
            // Same read-once behaviour as OpenUserProfileStatus, applied to the preference file.
            get
            {
                lock (PreferenceStatusSync)
                {
                    OpenProfileStatusCode status = _openUserPreferenceStatus;
                    _openUserPreferenceStatus = OpenProfileStatusCode.SUCCESS;
                    return status;
                }
            }
        }

        /// <summary>環境設定ファイルのエラー時の退避ファイルパス</summary>
        public string strPreferenceErrorPath
        {
            get
            {
                lock (PreferenceStatusSync)
                {
                    return _strPreferenceErrorPath;
                }
            }
        }

        /// <summary>音声認識の有効設定が変更されたか</summary>
        public bool IsEnableVRChanged
        {
            get
            {
                return isEnableVRChanged;
            }
            set
            {
                isEnableVRChanged = value;
            }
        }

        #endregion

        #region private member field
        /// <summary>
        /// Value Initialize returns when ApplyConfigFile fails; LoadConfigFile sets retSuccess only
        /// after a complete load.
        /// </summary>
        private Return _emInitializeState;
        private UserManagementCategory _emUserManagementCategory;
        #endregion

        #endregion

        #region private member field
        string strProfileName_ = string.Empty;
        string strOldProfileName_ = string.Empty;
        string repoLocalFileName_ = string.Empty;
        string _strUserFileName = string.Empty;
        CacheOptionManager cacheOptionManager_ = new CacheOptionManager();
        /// <summary>
        /// Starts true in both constructors. Once WriteCheck reports that the profile could not be
        /// opened for writing, it stays false, and LoadConfigFile skips the retry loop on later
        /// loads.
        /// </summary>
        private bool writeOpenFileSuccess;
        private bool isEnableVRChanged;
        #endregion
        #region IOptionManager メンバ

        /// <summary>
        /// Records which profile source was chosen. SelectUserLocalConfigFile sets LoginUser or
        /// None. It becomes Default when SelectDefaultConfigFile copies in the packaged default or
        /// when LoadUserProfile falls back to it.
        /// </summary>
        private UseConfigFile _emUseConfigFile;
        /// <summary>
        /// Created on the first CreateOdSystemInfo call and reused afterwards; Terminate clears it.
        /// </summary>
        private OdSystemInfo _odSystemInfo;
        /// <summary>
        /// Static, so all instances log through one file logger for the OptionManager component.
        /// </summary>
        private static IDssLog iDssLog_ = LogManager.GetFileLogger((ComponentType)ComponentId.OptionManager);
        private bool _bNotification;
        #region IOptionManager関連 public method

        #region コンストラクタ デストラクタ

        #region コンストラクタ
        /// <summary>オプション設定管理：コンストラクタ処理</summary>
        /// <matrix>CLS_OptionManager.1001.001.001.002</matrix>
        public OptionManager()
        {
            // Nothing is loaded here; the object holds no data until Initialize or
            // MinimumInitializeForPreference succeeds.
            writeOpenFileSuccess = true;
        }

        /// <summary>オプション設定管理：コンストラクタ処理</summary>
        /// <param name="strRepositoryKey">レポジトリのReportKey</param>
        /// <matrix>CLS_OptionManager.1001.001.001.002</matrix>
        public OptionManager(string strRepositoryKey)
        {
            // Same setup as the parameterless constructor.
            writeOpenFileSuccess = true;
        }
        #endregion

        #endregion

        #region 生成編集消滅

        #region 初期化、終了処理

        #region
        /// <summary>オプション設定の初期化</summary>
        /// <param name="emModelType"></param>
        /// <returns>true:成功 false:失敗</returns>
        /// <matrix>CLS_OptionManager.1001.002.001.001</matrix>
        /// <smrreqid>SMR16-000001</smrreqid>
        public Return Initialize(ModuleType emModelType, bool useSCP)
        {
            iDssLog_.Info(cstrClassNameOptionManager, cstrMethodNameInitialize, cstrInfoMethodStart);

            // The category is set to User on every call, before any step can fail.
            _emUserManagementCategory = UserManagementCategory.User;

            // The module type is stored before any loading because WriteCheck, InitIdentifierData
            // and CreateCache read these fields.
            emSysMode_ = emModelType;
            uiModelType_ = (uint)emModelType;

            // Step order matters: a registry failure stops initialization before any file is
            // touched.
            if (!CreateOdSystemInfo())
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameInitialize,
                    cstrErrorFailedCreateOdSystemInfo);
                return Return.retError;
            }

            // Loads the packaged default profile into odDefaultData, which UpdateConfigFile later
            // migrates against and CreateCache copies. A missing or unreadable default ends
            // initialization with retError.
            if (!ApplyDefaultConfigFile())
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameInitialize,
                    cstrErrorFailedApplyDefaultConfigFile);
                return Return.retError;
            }

            // Reset before the profile step. Every failure path inside ApplyConfigFile leaves this
            // at retError, so Initialize returns retError; only a complete LoadConfigFile turns it
            // into retSuccess.
            _emInitializeState = Return.retError;
            _emUseConfigFile = UseConfigFile.None;

            if (!ApplyConfigFile())
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameInitialize,
                    cstrErrorFailedApplyConfigFile);
                return this._emInitializeState;
            }

            // The default preference has to be loaded before the migration step, because
            // UpdatePreferenceFile fails when odDefaultAppliData is null.
            if (!ApplyDefaultPreferenceFile())
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameInitialize,
                    cstrErrorFailedDefaultApplyPreferenceFile);
                return Return.retError;
            }

            // Creates the preference file from the default when it is missing, and sets
            // _strUserFileName, which every SetUsr method saves to.
            if (!ApplyPreferenceFile())
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameInitialize,
                    cstrErrorFailedApplyPreferenceFile);
                return Return.retError;
            }

            bool blBool;
            // UpdateConfigFile returns false only when saving a migrated profile fails; blBool,
            // which tells whether a migration ran, does not affect the result.
            if (!UpdateConfigFile(out blBool))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameInitialize,
                    cstrErrorFailedUpdateConfigFile);
                return Return.retError;
            }

            // Migrates and saves the preference document. It runs after the profile migration, so
            // a failure here leaves the migrated profile already saved on disk.
            if (!UpdatePreferenceFile())
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameInitialize,
                    cstrErrorFailedUpdatePreferenceFile);
                return Return.retError;
            }

            // The alias step runs last; Alias2Dir and Dir2Alias return false while
            // _hstAliasToFolder is null.
            if (!CreateFolderAliasTable())
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameInitialize,
                    cstrErrorCreateFolderAliasTable);
                return Return.retError;
            }

            iDssLog_.Info(cstrClassNameOptionManager, cstrMethodNameInitialize, cstrInfoMethodEnd);

            return Return.retSuccess;
        }

        /// <summary>
        /// Lightweight start that loads only the preference document, with no registry, profile,
        /// defaults or migration. A missing preference file makes it return retError instead of
        /// copying the default, and emSysMode_ and _strUserFileName keep whatever values they had.
        /// </summary>
        public Return MinimumInitializeForPreference(ModuleType emModelType)
        {
            this.uiModelType_ = (uint)emModelType;
            if (MinimumApplyPreferenceFile())
                return Return.retSuccess;
            return Return.retError;
        }

        #endregion

        #endregion

        /// <summary>キャッシュの生成</summary>
        /// <param name="clsObj">オプションキャッシュ  ：CLS_OptionManager_CacheOptionManager</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR16-000002</smrreqid>
        public Return CreateCache(out CacheOptionManager clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameCreateCache, cstrInfoMethodStart);

            // A cache dropped by DeleteCache is rebuilt here, so CreateCache may follow
            // DeleteCache.
            if (cacheOptionManager_ == null)
            {
                cacheOptionManager_ = new CacheOptionManager();
            }

            if (odProfileData == null)
            {
                clsObj = null;
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameCreateCache, cstrErrorNullodProfileData);
                return Return.retError;
            }

            // Cloning and reparsing OuterXml gives the cache a separate XmlDocument, so edits made
            // through the cache leave odProfileData untouched until ApplyCache.
            XmlNode xNode = odProfileData.XML.Clone();
            if (xNode == null)
            {
                clsObj = null;
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameCreateCache, cstrErrorNullxNode);
                return Return.retError;
            }
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(xNode.OuterXml);
            // The cache keeps only its first profile, so the one from an earlier CreateCache is
            // dropped first; otherwise ApplyCache would write that stale copy back.
            cacheOptionManager_.DelOdProfileData();
            cacheOptionManager_.odProfile = xd;

            // The default document is copied the same way; odDefaultData is non-null after a
            // successful Initialize.
            XmlDocument xd2 = new XmlDocument();
            xd2.LoadXml(odDefaultData.XML.Clone().OuterXml);
            cacheOptionManager_.SetOdDefaultData(xd2);

            // Hands the module type stored by Initialize to the cache.
            cacheOptionManager_.Initialize(uiModelType_, emSysMode_);

            // The out value is the shared instance, not a copy: the caller edits the same object
            // that ApplyCache later reads.
            clsObj = cacheOptionManager_;
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameCreateCache, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>キャッシュの取り込み</summary>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR16-000003</smrreqid>
        public Return ApplyCache()
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameApplyCache, cstrInfoMethodStart);

            if (cacheOptionManager_ == null)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyCache, cstrErrorNullcacheOptionManager);
                return Return.retError;
            }
            XmlDocument xDocCache = cacheOptionManager_.odProfile;
            if (xDocCache == null)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyCache, cstrErrorNullxDocCache);
                return Return.retError;
            }

            // The live profile is replaced before saving. If the save below fails, memory already
            // holds the cached edits while the file still holds the old ones.
            odProfileData.XML = (XmlDocument)xDocCache.Clone();

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strProfileName_);
            // Saves to strProfileName_, the path chosen during Initialize.
            if (!optXml.FileSave(odProfileData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyCache, cstrErrorFailedFileSave);
                return Return.retError;
            }

            // Queued change events fire only after a successful save, in the order they were
            // queued. On a save failure the early return skips both them and ClearEvent, so they
            // stay queued for the next ApplyCache.
            foreach (OptionManagerEventArgs e in cacheOptionManager_.arrEvent)
            {
                if (evtDataChangeEvent != null)
                {
                    // イベントを発生する
                    evtDataChangeEvent(this, e);
                }
            }
            cacheOptionManager_.ClearEvent();

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameApplyCache, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>キャッシュの破棄</summary>
        /// <smrreqid>SMR16-000004</smrreqid>
        public void DeleteCache()
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameDeleteCache, cstrInfoMethodStart);

            // The cache's profile copy is dropped first, then the cache itself. cacheOptionManager
            // then returns null, and ApplyCache fails until CreateCache is called again.
            cacheOptionManager_.DelOdProfileData();
            cacheOptionManager_ = null;

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameDeleteCache, cstrInfoMethodEnd);

        }

        #endregion

        #region Get

        /// <summary>取得：Window構成（メインウィンドウ）</summary>
        /// <param name="clsObj">Window構成（メインウィンドウ）：CLS_UsrWc_MainWindow</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR16-000005</smrreqid>
        public Return GetUsrWcMainWindow(out UsrWcMainWindow clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetUsrWcMainWindow, cstrInfoMethodStart);

            // Get methods share one pattern: with no preference document loaded, the result is
            // retError and the out value is null.
            if (odAppliData == null)
            {
                clsObj = null;
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameGetUsrWcMainWindow, cstrErrorNullodAppliData);
                return Return.retError;
            }

            // The XPath selects the module section by uiModelType: 1 selects type 1 and every
            // other value selects type 2.
            StringBuilder sbGetNodeXPath = new StringBuilder();

            sbGetNodeXPath.AppendFormat(strUsrMainWindowXPath, uiModelType == 1 ? 1 : 2);

            // A missing node, for example in a preference file without this section, also yields
            // retError and null.
            XmlNode xNode = odAppliData.getXmlNode(sbGetNodeXPath.ToString());
            if (xNode == null)
            {
                clsObj = null;
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameGetUsrWcMainWindow, cstrErrorNullxNode);
                return Return.retError;
            }
            // Reparsing OuterXml gives the caller a detached document whose root is the selected
            // node. Changes reach the file only through SetUsrWcMainWindow.
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(xNode.OuterXml);
            // Unlike the other window objects, the main window object also receives the module
            // type.
            clsObj = new UsrWcMainWindow(xd, (ModuleType)uiModelType);
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetUsrWcMainWindow, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>取得：Windows構成（TextCorrectinWindows）</summary>
        /// <paramref name="clsObj">Window構成（TextCorrectinWindows）：CLS_UsrWc_TextCorrectinWindows</paramref>
        /// <returns>True:成功  false:失敗</returns>
        public Return GetUsrWcTextCorrectionWindow(out UsrWcTextCorrectionWindow clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetUsrWcTextCorrectionWindow, cstrInfoMethodStart);

            if (odAppliData == null)
            {
                clsObj = null;
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameGetUsrWcTextCorrectionWindow, cstrErrorNullodAppliData);
                return Return.retError;
            }

            StringBuilder sbGetNodeXPath = new StringBuilder();

            // Same lookup as GetUsrWcMainWindow, reading the TextCorrectionWindow node of the
            // current module section.
            sbGetNodeXPath.AppendFormat(strUsrTextCorrectionWindowXPath, uiModelType == 1 ? 1 : 2);

            XmlNode xNode = odAppliData.getXmlNode(sbGetNodeXPath.ToString());
            if (xNode == null)
            {
                clsObj = null;
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameGetUsrWcTextCorrectionWindow, cstrErrorNullxNode);
                return Return.retError;
            }
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(xNode.OuterXml);
            clsObj = new UsrWcTextCorrectionWindow(xd);
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetUsrWcMainWindow, cstrInfoMethodEnd);
            return Return.retSuccess;
        }


        /// <summary>取得：Window構成（トランスクライブ操作用ツールバー）</summary>
        /// <param name="clsObj">Window構成（トランスクライブ操作用ツールバー）：CLS_UsrWc_TranscribeBar</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR16-000008</smrreqid>
        public Return GetUsrWcTranscribeBar(out UsrWcTranscribeBar clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetUsrWcTranscribeBar, cstrInfoMethodStart);

            if (odAppliData == null)
            {
                clsObj = null;
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameGetUsrWcTranscribeBar, cstrErrorNullodAppliData);
                return Return.retError;
            }

            StringBuilder sbGetNodeXPath = new StringBuilder();

            // Reads transcribe_bar of the current module section; the returned object holds its
            // own copy.
            sbGetNodeXPath.AppendFormat(strUsrTranscribeBarXPath, uiModelType == 1 ? 1 : 2);

            XmlNode xNode = odAppliData.getXmlNode(sbGetNodeXPath.ToString());
            if (xNode == null)
            {
                clsObj = null;
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameGetUsrWcTranscribeBar, cstrErrorNullxNode);
                return Return.retError;
            }
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(xNode.OuterXml);
            clsObj = new UsrWcTranscribeBar(xd);
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetUsrWcTranscribeBar, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>取得：Window構成（プレイバック操作用ツールバー）</summary>
        /// <param name="clsObj">Window構成（プレイバック操作用ツールバー）：CLS_UsrWc_PlaybackControlWindow</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR16-000007</smrreqid>
        public Return GetUsrWcPlaybackControlWindow(out UsrWcPlaybackControlWindow clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetUsrWcPlaybackControlWindow, cstrInfoMethodStart);

            if (odAppliData == null)
            {
                clsObj = null;
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameGetUsrWcPlaybackControlWindow, cstrErrorNullodAppliData);
                return Return.retError;
            }

            StringBuilder sbGetNodeXPath = new StringBuilder();

            // Reads playback_control_window the same way, as a detached copy.
            sbGetNodeXPath.AppendFormat(strUsrPlaybackControlWindowXPath, uiModelType == 1 ? 1 : 2);

            XmlNode xNode = odAppliData.getXmlNode(sbGetNodeXPath.ToString());
            if (xNode == null)
            {
                clsObj = null;
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameGetUsrWcPlaybackControlWindow, cstrErrorNullxNode);
                return Return.retError;
            }
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(xNode.OuterXml);
            clsObj = new UsrWcPlaybackControlWindow(xd);
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetUsrWcPlaybackControlWindow, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>取得：Window構成（ディクテーション用直接録音ウィンドウ）</summary>
        /// <param name="clsObj">Window構成（ディクテーション用直接録音ウィンドウ）：CLS_UsrWc_DirectrecordingWindow</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR16-000006</smrreqid>
        public Return GetUsrWcDirectrecordingWindow(out UsrWcDirectrecordingWindow clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetUsrWcDirectrecordingWindow, cstrInfoMethodStart);

            if (odAppliData == null)
            {
                clsObj = null;
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameGetUsrWcDirectrecordingWindow,
                    cstrErrorNullodAppliData);
                return Return.retError;
            }

            StringBuilder sbGetNodeXPath = new StringBuilder();

            // Reads directrecording_window of the module section chosen by uiModelType.
            sbGetNodeXPath.AppendFormat(strUsrDirectrecordingWindowXPath, uiModelType == 1 ? 1 : 2);

            XmlNode xNode = odAppliData.getXmlNode(sbGetNodeXPath.ToString());
            if (xNode == null)
            {
                clsObj = null;
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameGetUsrWcDirectrecordingWindow, cstrErrorNullxNode);
                return Return.retError;
            }
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(xNode.OuterXml);
            clsObj = new UsrWcDirectrecordingWindow(xd);
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetUsrWcDirectrecordingWindow, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        public Return GetUsrWcNotificationWindow(out UsrWcNotificationWindow clsObj)
        {
            // Log entries take the class and method names through reflection, so they read
            // OptionManager and GetUsrWcNotificationWindow without name constants.
            MethodBase DecMethod = MethodBase.GetCurrentMethod();
            iDssLog_.Debug(DecMethod.DeclaringType.Name, DecMethod.Name, cstrInfoMethodStart);

            if (odAppliData == null)
            {
                clsObj = null;
                iDssLog_.Error(DecMethod.DeclaringType.Name, DecMethod.Name, cstrErrorNullodAppliData);
                return Return.retError;
            }

            StringBuilder sbGetNodeXPath = new StringBuilder();

            // Reads notification_window of the current module section.
            sbGetNodeXPath.AppendFormat(strUsrNotificationWindowXPath, uiModelType == 1 ? 1 : 2);

            XmlNode xNode = odAppliData.getXmlNode(sbGetNodeXPath.ToString());
            if (xNode == null)
            {
                clsObj = null;
                iDssLog_.Error(DecMethod.DeclaringType.Name, DecMethod.Name, cstrErrorNullxNode);
                return Return.retError;
            }
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(xNode.OuterXml);
            clsObj = new UsrWcNotificationWindow(xd);
            iDssLog_.Debug(DecMethod.DeclaringType.Name, DecMethod.Name, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>取得：その他設定（ODMSと関連する設定）</summary>
        /// <param name="clsObj">その他設定（ODMSと関連する設定）：CLS_UsrWc_OtherSettings</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR16-000009</smrreqid>
        public Return GetUsrOtherSettings(out UsrOtherSettings clsObj)
        {
            // Reads other_settings for the module section this manager was initialized for.
            return GetUsrOtherSettings(out clsObj, this.uiModelType);
        }

        public Return GetOtherUsrOtherSettings(out UsrOtherSettings clsObj)
        {
            UInt32 otherModelType;
            // Chooses the opposite module section: uiModelType 1 reads section 2, and any other
            // value, including 2, reads section 1.
            if (this.uiModelType == 1)
            {
                otherModelType = 2;
            }
            else
            {
                otherModelType = 1;
            }
            return GetUsrOtherSettings(out clsObj, otherModelType);
        }
        public Return GetDmUsrOtherSettings(out UsrOtherSettings clsObj)
        {
            // Fixed module section: 1 here and 2 in GetTmUsrOtherSettings, whatever the manager
            // was initialized with.
            return GetUsrOtherSettings(out clsObj, 1);
        }

        public Return GetTmUsrOtherSettings(out UsrOtherSettings clsObj)
        {
            return GetUsrOtherSettings(out clsObj, 2);
        }

        private Return GetUsrOtherSettings(out UsrOtherSettings clsObj, UInt32 modelType)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetUsrOtherSettings, cstrInfoMethodStart);

            if (odAppliData == null)
            {
                clsObj = null;
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameGetUsrOtherSettings, cstrErrorNullodAppliData);
                return Return.retError;
            }

            StringBuilder sbGetNodeXPath = new StringBuilder();
            // Any modelType other than 1 selects section 2, so 3 reads the same node as 2.
            sbGetNodeXPath.AppendFormat(strUsrOtherSettingsXPath, modelType == 1 ? 1 : 2);

            XmlNode xNode = odAppliData.getXmlNode(sbGetNodeXPath.ToString());
            if (xNode == null)
            {
                clsObj = null;
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameGetUsrOtherSettings, cstrErrorNullxNode);
                return Return.retError;
            }
            XmlDocument xd = new XmlDocument();
            xd.LoadXml(xNode.OuterXml);
            clsObj = new UsrOtherSettings(xd);
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetUsrOtherSettings, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        #endregion

        #region Set

        /// <summary>設定：種別識別設定（原稿作成者）</summary>
        /// <param name="clsObj">種別識別設定（原稿作成者）：CLS_CfgId_AuthorIdentifier</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR16-000016</smrreqid>
        public Return SetCfgIdAuthorIdentifier(CfgIdAuthorIdentifier clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetCfgIdAuthorIdentifier, cstrInfoMethodStart);

            // The base call changes the in-memory profile, and then the whole profile is written
            // out. If that write fails, the in-memory change stays while the file keeps the old
            // values.
            if (base.SetCfgIdAuthorIdentifier(clsObj) == Return.retError)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetCfgIdAuthorIdentifier, cstrErrorFailedSetCfgIdAuthorIdentifier);
                return Return.retError;
            }

            // A fresh OptionXml bound to strProfileName_ is made for each save; nothing is kept
            // between calls.
            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strProfileName_);
            if (!optXml.FileSave(odProfileData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetCfgIdAuthorIdentifier, cstrErrorFailedFileSave);
                return Return.retError;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetCfgIdAuthorIdentifier, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>設定：種別識別設定（タイピスト）</summary>
        /// <param name="clsObj">種別識別設定（タイピスト）：CLS_CfgId_TranscriptionistIdentifier</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR16-000017</smrreqid>
        public Return SetCfgIdTranscriptionistIdentifier(CfgIdTranscriptionistIdentifier clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetCfgIdTranscriptionistIdentifier, cstrInfoMethodStart);

            // Same update-then-save sequence as SetCfgIdAuthorIdentifier, applied to the
            // transcriptionist identifier.
            if (base.SetCfgIdTranscriptionistIdentifier(clsObj) == Return.retError)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetCfgIdTranscriptionistIdentifier, cstrErrorFailedSetCfgIdTranscriptionistIdentifier);
                return Return.retError;
            }

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strProfileName_);
            if (!optXml.FileSave(odProfileData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetCfgIdTranscriptionistIdentifier, cstrErrorFailedFileSave);
                return Return.retError;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetCfgIdTranscriptionistIdentifier, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>設定：デバイス管理（デバイス自動検出）</summary>
        /// <param name="clsObj">デバイス管理（デバイス自動検出）：CLS_CfgMn_DeviceDetector</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR16-000019</smrreqid>
        public Return SetCfgMnDeviceDetector(CfgMnDeviceDetector clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetCfgMnDeviceDetector, cstrInfoMethodStart);

            // Updates the device detector settings in memory, then saves the whole profile.
            if (base.SetCfgMnDeviceDetector(clsObj) == Return.retError)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetCfgMnDeviceDetector, cstrErrorFailedSetCfgMnDeviceDetector);
                return Return.retError;
            }

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strProfileName_);
            if (!optXml.FileSave(odProfileData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetCfgMnDeviceDetector, cstrErrorFailedFileSave);
                return Return.retError;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetCfgMnDeviceDetector, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>
        /// Raises a routing-change event with operation Set and data type CfgWfRouting, without
        /// touching or saving any document.
        /// </summary>
        public Return AdaptationRoutingRuleChangedNotify()
        {
            // The result is retSuccess in every case, including when no handler is attached and no
            // event is raised.
            int iReturn = (int)Return.retSuccess;

            if (evtDataChangeEvent != null)
            {
                OptionManagerEventArgs eventArgs = new OptionManagerEventArgs();
                eventArgs.uiOperation = (UInt32)Operation.Set;
                eventArgs.uiDataType = (UInt32)DataType.DataType_CfgWfRouting;

                // イベントを発生する
                evtDataChangeEvent(this, eventArgs);
            }

            return (Return)iReturn;
        }

        /// <summary>設定：ワークフロー（取り込み）</summary>
        /// <param name="clsObj">ワークフロー（取り込み）：CLS_CfgWf_Import</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR16-000021</smrreqid>
        public Return SetCfgWfImport(CfgWfImport clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetCfgWfImport, cstrInfoMethodStart);

            // Import settings follow the same update-then-save rule; a base failure returns before
            // anything is written.
            if (base.SetCfgWfImport(clsObj) == Return.retError)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetCfgWfImport, cstrErrorFailedSetCfgWfImport);
                return Return.retError;
            }

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strProfileName_);
            if (!optXml.FileSave(odProfileData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetCfgWfImport, cstrErrorFailedFileSave);
                return Return.retError;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetCfgWfImport, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>設定：ユーザ設定キーボード</summary>
        /// <param name="clsObj">ユーザ設定キーボード：CLS_CfgUs_Keyboard</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR16-000023</smrreqid>
        public Return SetCfgUsKeyboard(CfgUsKeyboard clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetCfgUsKeyboard, cstrInfoMethodStart);

            // Keyboard settings: in-memory update first, then the full profile save.
            if (base.SetCfgUsKeyboard(clsObj) == Return.retError)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetCfgUsKeyboard, cstrErrorFailedSetCfgUsKeyboard);
                return Return.retError;
            }

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strProfileName_);
            if (!optXml.FileSave(odProfileData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetCfgUsKeyboard, cstrErrorFailedFileSave);
                return Return.retError;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetCfgUsKeyboard, cstrInfoMethodEnd);
            return Return.retSuccess;
        }


        /// <summary>設定：ユーザ設定プレイバックコントロール</summary>
        /// <param name="clsObj">ユーザ設定プレイバックコントロール：CLS_CfgUs_PlaybackControl</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR16-000024</smrreqid>
        public Return SetCfgUsPlaybackControl(CfgUsPlayBar clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetCfgUsPlaybackControl, cstrInfoMethodStart);

            // Playback control settings, saved the same way as the other profile setters.
            if (base.SetCfgUsPlaybackControl(clsObj) == Return.retError)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetCfgUsPlaybackControl, cstrErrorFailedSetCfgUsPlaybackControl);
                return Return.retError;
            }

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strProfileName_);
            if (!optXml.FileSave(odProfileData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetCfgUsPlaybackControl, cstrErrorFailedFileSave);
                return Return.retError;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetCfgUsPlaybackControl, cstrInfoMethodEnd);
            return Return.retSuccess;
        }


        /// <summary>設定：アプリケーションステータス</summary>
        /// <param name="clsObj">アプリケーションステータス：CLS_CfgApplicationStatus</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR3.0-000040</smrreqid>
        public Return SetCfgApplicationStatus(CfgApplicationStatus clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetCfgApplicationStatus, cstrInfoMethodStart);

            // Application status is written to the profile and saved at once, so it is on disk
            // before the call returns.
            if (base.SetCfgApplicationStatus(clsObj) == Return.retError)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetCfgApplicationStatus, cstrErrorFailedSetCfgMnLogging);
                return Return.retError;
            }

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strProfileName_);
            if (!optXml.FileSave(odProfileData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetCfgApplicationStatus, cstrErrorFailedFileSave);
                return Return.retError;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetCfgApplicationStatus, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>クリア：アプリケーションステータス</summary>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR3.0-000040</smrreqid>
        public Return ClearCfgApplicationStatus()
        {
            iDssLog_.Debug(cstrClassNameOptionManager, "ClearCfgApplicationStatus", cstrInfoMethodStart);

            // Clears the status in memory through the base class and then saves, mirroring
            // SetCfgApplicationStatus.
            if (base.ClearCfgApplicationStatus() == Return.retError)
            {
                iDssLog_.Error(cstrClassNameOptionManager, "ClearCfgApplicationStatus", "ClearCfgApplicationStatus is failed");
                return Return.retError;
            }

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strProfileName_);
            if (!optXml.FileSave(odProfileData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, "ClearCfgApplicationStatus", cstrErrorFailedFileSave);
                return Return.retError;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, "ClearCfgApplicationStatus", cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>設定：Window構成（メインウィンドウ）</summary>
        /// <param name="clsObj">Window構成（メインウィンドウ）：CLS_UsrWc_MainWindow</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <matrix>CLS_OptionManager.1001.011.001.001</matrix>
        /// <smrreqid>SMR16-000036</smrreqid>
        public Return SetUsrWcMainWindow(UsrWcMainWindow clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetUsrWcMainWindow, cstrInfoMethodStart);

            if (odAppliData == null)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrWcMainWindow, cstrErrorNullodAppliData);
                return Return.retError;
            }



            // SetUsr methods share one pattern: build a replacement element, swap it into the
            // module section selected by uiModelType, then save the preference document.
            StringBuilder sbGetNodeXPath = new StringBuilder();

            sbGetNodeXPath.AppendFormat(strUsrMainWindowXPath, uiModelType == 1 ? 1 : 2);

            // The element is created by odAppliData.XML so it belongs to that document and can be
            // inserted there. Its name must match the last step of the XPath, or later Get calls
            // would not find it.
            XmlElement rigukonoekmntBuf = odAppliData.XML.CreateElement("main_window");

            // Only the content of the object's root element is copied; attributes on that root are
            // not carried over to the new element.
            rigukonoekmntBuf.InnerXml = clsObj.XML.FirstChild.InnerXml;

            // If the node cannot be replaced, nothing is saved and the file keeps its old content.
            bool blBool = odAppliData.replaceXmlNode(sbGetNodeXPath.ToString(), rigukonoekmntBuf);
            if (!blBool)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrWcMainWindow, cstrErrorFailedreplaceXmlNode);
                return Return.retError;
            }

            // Saves to the preference file named by strUserFileName, not to the profile.
            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strUserFileName);
            if (!optXml.FileSave(odAppliData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrWcMainWindow, cstrErrorFailedFileSave);
                return Return.retError;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetUsrWcMainWindow, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>設定：Window構成（トランスクライブ操作用ツールバー）</summary>
        /// <param name="clsObj">Window構成（トランスクライブ操作用ツールバー）：CLS_UsrWc_TranscribeBar</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR16-000040</smrreqid>
        public Return SetUsrWcTranscribeBar(UsrWcTranscribeBar clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetUsrWcTranscribeBar, cstrInfoMethodStart);

            if (odAppliData == null)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrWcTranscribeBar, cstrErrorNullodAppliData);
                return Return.retError;
            }

            StringBuilder sbGetNodeXPath = new StringBuilder();

            sbGetNodeXPath.AppendFormat(strUsrTranscribeBarXPath, uiModelType == 1 ? 1 : 2);

            // Same replace-and-save sequence for transcribe_bar.
            XmlElement rigukonoekmntBuf = odAppliData.XML.CreateElement("transcribe_bar");

            rigukonoekmntBuf.InnerXml = clsObj.XML.FirstChild.InnerXml;

            bool blBool = odAppliData.replaceXmlNode(sbGetNodeXPath.ToString(), rigukonoekmntBuf);
            if (!blBool)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrWcTranscribeBar, cstrErrorFailedreplaceXmlNode);
                return Return.retError;
            }

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strUserFileName);
            if (!optXml.FileSave(odAppliData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrWcTranscribeBar, cstrErrorFailedFileSave);
                return Return.retError;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetUsrWcTranscribeBar, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>設定：Window構成（プレイバック操作用ツールバー）</summary>
        /// <param name="clsObj">Window構成（プレイバック操作用ツールバー）：CLS_UsrWc_PlaybackControlWindow</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>SMR16-000039</smrreqid>
        public Return SetUsrWcPlaybackControlWindow(UsrWcPlaybackControlWindow clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetUsrWcPlaybackControlWindow, cstrInfoMethodStart);

            if (odAppliData == null)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrWcPlaybackControlWindow, cstrErrorNullodAppliData);
                return Return.retError;
            }

            StringBuilder sbGetNodeXPath = new StringBuilder();

            sbGetNodeXPath.AppendFormat(strUsrPlaybackControlWindowXPath, uiModelType == 1 ? 1 : 2);

            // Same replace-and-save sequence for playback_control_window.
            XmlElement rigukonoekmntBuf = odAppliData.XML.CreateElement("playback_control_window");

            rigukonoekmntBuf.InnerXml = clsObj.XML.FirstChild.InnerXml;

            bool blBool = odAppliData.replaceXmlNode(sbGetNodeXPath.ToString(), rigukonoekmntBuf);
            if (!blBool)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrWcPlaybackControlWindow, cstrErrorFailedreplaceXmlNode);
                return Return.retError;
            }

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strUserFileName);
            if (!optXml.FileSave(odAppliData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrWcPlaybackControlWindow, cstrErrorFailedFileSave);
                return Return.retError;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetUsrWcPlaybackControlWindow, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>設定：Window構成（ディクテーション用直接録音ウィンドウ）</summary>
        /// <param name="clsObj">Window構成（ディクテーション用直接録音ウィンドウ）：CLS_UsrWc_DirectrecordingWindow</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <matrix>CLS_OptionManager.1001.014.001.001</matrix>
        /// <smrreqid>SMR16-000038</smrreqid>
        public Return SetUsrWcDirectrecordingWindow(UsrWcDirectrecordingWindow clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetUsrWcDirectrecordingWindow, cstrInfoMethodStart);

            if (odAppliData == null)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrWcDirectrecordingWindow,
                    cstrErrorNullodAppliData);
                return Return.retError;
            }

            StringBuilder sbGetNodeXPath = new StringBuilder();

            sbGetNodeXPath.AppendFormat(strUsrDirectrecordingWindowXPath, uiModelType == 1 ? 1 : 2);

            // Same replace-and-save sequence for directrecording_window.
            XmlElement rigukonoekmntBuf = odAppliData.XML.CreateElement("directrecording_window");

            rigukonoekmntBuf.InnerXml = clsObj.XML.FirstChild.InnerXml;

            bool blBool = odAppliData.replaceXmlNode(sbGetNodeXPath.ToString(), rigukonoekmntBuf);
            if (!blBool)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrWcDirectrecordingWindow, cstrErrorFailedreplaceXmlNode);
                return Return.retError;
            }

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strUserFileName);
            if (!optXml.FileSave(odAppliData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrWcDirectrecordingWindow, cstrErrorFailedFileSave);
                return Return.retError;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetUsrWcDirectrecordingWindow, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        public Return SetUsrWcNotificationWindow(UsrWcNotificationWindow clsObj)
        {
            MethodBase DecMethod = MethodBase.GetCurrentMethod();
            iDssLog_.Debug(DecMethod.DeclaringType.Name, DecMethod.Name, cstrInfoMethodStart);

            if (odAppliData == null)
            {
                iDssLog_.Error(DecMethod.DeclaringType.Name, DecMethod.Name, cstrErrorNullodAppliData);
                return Return.retError;
            }

            StringBuilder sbGetNodeXPath = new StringBuilder();

            sbGetNodeXPath.AppendFormat(strUsrNotificationWindowXPath, uiModelType == 1 ? 1 : 2);

            // Same sequence for notification_window, with log names taken through reflection.
            XmlElement rigukonoekmntBuf = odAppliData.XML.CreateElement("notification_window");

            rigukonoekmntBuf.InnerXml = clsObj.XML.FirstChild.InnerXml;

            bool blBool = odAppliData.replaceXmlNode(sbGetNodeXPath.ToString(), rigukonoekmntBuf);
            if (!blBool)
            {
                iDssLog_.Error(DecMethod.DeclaringType.Name, DecMethod.Name, cstrErrorFailedreplaceXmlNode);
                return Return.retError;
            }

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strUserFileName);
            if (!optXml.FileSave(odAppliData.XML))
            {
                iDssLog_.Error(DecMethod.DeclaringType.Name, DecMethod.Name, cstrErrorFailedFileSave);
                return Return.retError;
            }

            iDssLog_.Debug(DecMethod.DeclaringType.Name, DecMethod.Name, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>設定：その他設定（ODMSと関連する設定）</summary>
        /// <param name="clsObj">その他設定（ODMSと関連する設定）：CLS_UsrWc_OtherSettings</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <matrix>CLS_OptionManager.1001.019.001.001</matrix>
        /// <smrreqid>SMR16-000041</smrreqid>
        public Return SetUsrOtherSettings(UsrOtherSettings clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetUsrOtherSettings, cstrInfoMethodStart);

            if (odAppliData == null)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrOtherSettings, cstrErrorNullodAppliData);
                return Return.retError;
            }

            StringBuilder sbGetNodeXPath = new StringBuilder();

            sbGetNodeXPath.AppendFormat(strUsrOtherSettingsXPath, uiModelType == 1 ? 1 : 2);

            // Writes other_settings only for the current module section; the other module's
            // section is left as it is.
            XmlElement rigukonoekmntBuf = odAppliData.XML.CreateElement("other_settings");

            rigukonoekmntBuf.InnerXml = clsObj.XML.FirstChild.InnerXml;

            bool blBool = odAppliData.replaceXmlNode(sbGetNodeXPath.ToString(), rigukonoekmntBuf);
            if (!blBool)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrOtherSettings, cstrErrorFailedreplaceXmlNode);
                return Return.retError;
            }

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strUserFileName);
            if (!optXml.FileSave(odAppliData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrOtherSettings, cstrErrorFailedFileSave);
                return Return.retError;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetUsrOtherSettings, cstrInfoMethodEnd);
            return Return.retSuccess;
        }

        /// <summary>設定：Window構成（音声認識文字処理ウィンドウ）</summary>
        /// <param name="clsObj">Window構成（音声認識文字処理ウィンドウ）：CLS_UsrWc_TextCorrectionWindow</param>
        /// <returns>true:成功 false:失敗</returns>
        public Return SetUsrTextCorrectionWindow(UsrWcTextCorrectionWindow clsObj)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetUsrTextCorrectionWindow, cstrInfoMethodStart);

            if (odAppliData == null)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrTextCorrectionWindow, cstrErrorNullodAppliData);
                return Return.retError;
            }

            StringBuilder sbGetNodeXPath = new StringBuilder();

            sbGetNodeXPath.AppendFormat(strUsrTextCorrectionWindowXPath, uiModelType == 1 ? 1 : 2);

            // The element name TextCorrectionWindow matches the XPath used by
            // GetUsrWcTextCorrectionWindow, so a value that was set reads back.
            XmlElement ele = odAppliData.XML.CreateElement("TextCorrectionWindow");

            ele.InnerXml = clsObj.XML.FirstChild.InnerXml;

            bool blBool = odAppliData.replaceXmlNode(sbGetNodeXPath.ToString(), ele);
            if (!blBool)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrTextCorrectionWindow, cstrErrorFailedreplaceXmlNode);
                return Return.retError;
            }

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strUserFileName);
            if (!optXml.FileSave(odAppliData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSetUsrTextCorrectionWindow, cstrErrorFailedFileSave);
                return Return.retError;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSetUsrTextCorrectionWindow, cstrInfoMethodEnd);
            return Return.retSuccess;
        }
        #endregion

        #region Reset

        #region 初期化、終了処理

        #region
        /// <summary>終了処理</summary>
        /// <returns>True:成功  false:失敗</returns>  
        public Return Terminate()
        {
            iDssLog_.Info(cstrClassNameOptionManager, cstrMethodNameTerminate, cstrInfoMethodStart);

            // The finally block drops all four documents. Later Get and Set calls then find
            // odAppliData null and return retError until Initialize runs again.
            try
            {
            }
            finally
            {
                odProfileData = null;
                odAppliData = null;
                odDefaultData = null;
                odRepoLocalData = null;
            }

            iDssLog_.Info(cstrClassNameOptionManager, cstrMethodNameTerminate, cstrInfoMethodEnd);

            // With the system info cleared, the next CreateOdSystemInfo builds a new object.
            _odSystemInfo = null;

            return Return.retSuccess; //Terminateでは常にretSuccessを返却する。
        }


        #endregion

        #endregion

    #endregion

    #endregion

    #region 選択

    #region 個別訂正ヘルプ表示

    #endregion

    #endregion

    #region 再生削除コピー検索表示

    #region  Drive

    /// <summary>エイリアスから実ディレクトリを取得する</summary>
    /// <param name="strAliasPath">エイリアスパス</param>
    /// <param name="strDirPath">実ディレクトリパス</param>
    /// <returns>true:成功 false:失敗</returns>
    /// <matrix>CLS_OptionManager.1001.049.001.001</matrix>
    /// <smrreqid>SMR3.0-000015</smrreqid>
    public bool Alias2Dir(string strAliasPath, out string strDirPath)
        {
            // Converts an alias path to a real directory path using _hstAliasToFolder, whose keys
            // are aliases and whose values are folders.
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameAlias2Dir, cstrInfoMethodStart);
            strDirPath = string.Empty;
            // With no alias table the result is false and strDirPath stays empty.
            if (this._hstAliasToFolder == null)
            {
                return false;
            }
            string targetAliasName = string.Empty;
            foreach (DictionaryEntry entry in this._hstAliasToFolder)
            {
                // Takes the first entry, in the table's enumeration order, whose key occurs
                // anywhere in the path, and stops there.
                if (strAliasPath.Contains(entry.Key.ToString()))
                {
                    targetAliasName = entry.Key.ToString();
                    strDirPath = entry.Value.ToString();
                    break;
                }
            }
            if (strDirPath == string.Empty)
            {
                // 該当がなければfalse
                return false;
            }

            // Example with key ALIAS1 mapped to D:\Work and input ALIAS1\sub\f.wav: a backslash is
            // added to give D:\Work\, the remainder after the six-character key is \sub\f.wav, its
            // leading backslash is removed, and the result is D:\Work\sub\f.wav. Input equal to
            // the key alone returns D:\Work unchanged.
            if (strAliasPath.Length > targetAliasName.Length)
            {
                if (!strDirPath.EndsWith(@"\"))
                {
                    strDirPath = strDirPath + @"\";
                }
                // The pattern strips any run of leading backslashes, so two backslashes after the
                // key give the same result as one.
                strDirPath = strDirPath + Regex.Replace(strAliasPath.Substring(targetAliasName.Length), @"^\\+", string.Empty);
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameAlias2Dir, cstrInfoMethodEnd);
            return true;
        }

        /// <summary>実ディレクトリから、エイリアスパスを取得する</summary>
        /// <param name="strDirPath">実ディレクトリパス</param>
        /// <param name="strAliasPath">エイリアスパス</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <matrix>CLS_OptionManager.1001.050.001.001</matrix>
        /// <smrreqid>SMR3.0-000015</smrreqid>
        public bool Dir2Alias(string strDirPath, out string strAliasPath)
        {
            // Reverse of Alias2Dir: finds a folder value contained in the directory path and swaps
            // it for its alias key.
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameDir2Alias, cstrInfoMethodStart);

            strAliasPath = string.Empty;
            if (this._hstAliasToFolder == null)
            {
                return false;
            }
            string targetFolderName = string.Empty;
            int pos = 0;
            foreach (DictionaryEntry entry in this._hstAliasToFolder)
            {
                // The first entry whose folder text occurs in the path is used, in the table's
                // enumeration order.
                if (strDirPath.Contains(entry.Value.ToString()) && pos < entry.Value.ToString().Length)
                {
                    pos = entry.Value.ToString().Length;
                    targetFolderName = entry.Value.ToString();
                    strAliasPath = entry.Key.ToString();
                    break;
                }
            }
            if (strAliasPath == string.Empty)
            {
                // 該当がなければfalse
                return false;
            }

            // The remainder after the folder text, minus its leading backslashes, is appended
            // directly to the key, and no separator is added. Example with key ALIAS1\ mapped to
            // D:\Work: D:\Work\sub\f.wav gives ALIAS1\sub\f.wav.
            if (strDirPath.Length > targetFolderName.Length)
            {
                char spChar = '\\';
                string temp = strDirPath.Substring(targetFolderName.Length);
                while (temp.Length > 0 && temp[0] == spChar)
                {
                    temp = temp.Substring(1);
                }
                strAliasPath = strAliasPath + temp;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameDir2Alias, cstrInfoMethodEnd);
            return true;
        }

        #endregion

        /// <summary>プロファイルフォルダパス取得</summary>
        /// <returns>プロファイルフォルダパス（取得できない場合は空文字）</returns>
        public string GetProfileFolderPath()
        {
            String targetDir = string.Empty;

            try
            {
                RegistryKey isExist = Registry.LocalMachine.OpenSubKey(cstrRegKeyDORVETRODeskTopAppInstall);
                if (isExist == null)
                    return targetDir;
            }

            catch (Exception)
            {
                return targetDir;
            }

            return targetDir;
        }

        #endregion

        #region 共有フォルダへのデータ書出し

        /// <summary>保存</summary>
        /// <returns>True:成功  false:失敗</returns>
        /// <matrix>CLS_OptionManager.1001.066.001.001</matrix>
        public bool Save()
        {
            // Returns false without logging an error when no profile is loaded, for example after
            // Terminate.
            iDssLog_.Info(cstrClassNameOptionManager, cstrMethodNameSave, cstrInfoMethodStart);

            if (odProfileData == null)
            {
                return false;
            }
            // Writes the whole in-memory profile to strProfileName_.
            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strProfileName_);
            if (!optXml.FileSave(odProfileData.XML))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSave, cstrErrorFailedFileSave);
                return false;
            }

            iDssLog_.Info(cstrClassNameOptionManager, cstrMethodNameSave, cstrInfoMethodEnd);
            return true;
        }
        #endregion

        #region 共有フォルダからのデータ読込

        #endregion

        #region IOptionManager関連 private method

        #region 初期化、終了処理

        #region Prev

        /// <summary>OdSystemInfoクラスのインスタンスを生成する</summary>
        /// <returns>true:成功 false:失敗</returns>
        /// <matrix>CLS_OptionManager.1002.001.001.001</matrix>
        /// <smrreqid>smr_SmrID_000042</smrreqid>
        private bool CreateOdSystemInfo()
        {
            // Reads OLEType from the current user's registry and stores it, together with a fixed
            // language, in _odSystemInfo. Initialize stops if this returns false.
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameCreateOdSystemInfo, cstrInfoMethodStart);

            UInt32 uiOldCDTaskNumb = 0;
            UInt32 uiOldTaskNumb = 0;
            UInt32 uiOLE = 0;

            // The language is always ENU; nothing here reads it from the system.
            string strLanguage = "ENU";

            try
            {
                RegistryKey regKey = Registry.CurrentUser.OpenSubKey(cstrRegKeyDSSOLE);

                if (regKey == null)
                {
                    // A missing key is created and seeded with OLEType_Linked as a DWORD. uiOLE is
                    // then set to 2 directly rather than read back from the registry.
                    regKey = Registry.CurrentUser.CreateSubKey(cstrRegKeyDSSOLE, RegistryKeyPermissionCheck.ReadWriteSubTree);

                    if (regKey == null)
                    {
                        return false;
                    }

                    regKey.SetValue(cstrRegValOLEType, RegistryValue.OLEType_Linked, RegistryValueKind.DWord);
                    regKey.Close();

                    uiOLE = 2;
                }
                else
                {
                    // An existing key without an OLEType value makes the method fail, which ends
                    // initialization.
                    object regValue = regKey.GetValue(cstrRegValOLEType);
                    if (regValue == null)
                    {
                        return false;
                    }

                    UInt32 result;
                    // The value is parsed from its text form. A DWORD read back as a negative
                    // Int32, such as -1, fails UInt32.TryParse, and so does a string value that is
                    // not a plain number.
                    if (!UInt32.TryParse(regValue.ToString(), out result))
                    {
                        return false;
                    }

                    uiOLE = result;
                }

                // The object is built once with both task counters at 0; later calls only refresh
                // uiOLE and strLanguage.
                if (_odSystemInfo == null)
                {
                    _odSystemInfo = new OdSystemInfo(uiOldCDTaskNumb, uiOldTaskNumb);
                }

                iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameCreateOdSystemInfo, cstrInfoMethodEnd);

                _odSystemInfo.uiOLE = uiOLE;
                _odSystemInfo.strLanguage = strLanguage;

                return true;
            }

            catch (Exception e)
            {
                // Any registry exception, such as denied access, is logged as fatal and reported
                // as false.
                iDssLog_.Fatal(cstrClassNameOptionManager, cstrMethodNameCreateOdSystemInfo, cstrFatalCreateOdSystemInfo, e);
                return false;
            }

        }

        /// <summary>
        /// 管理者権限であるかをチェックする
        /// </summary>
        /// <returns></returns>
        public static bool IsAnAdministrator()
        {
            // Checks the current token's role. Under UAC, a process started without elevation
            // normally reports false even for an administrator account. Exceptions reach the
            // caller, unlike in CheckAuthority.
            WindowsPrincipal principal = new WindowsPrincipal(WindowsIdentity.GetCurrent());
            return principal.IsInRole(WindowsBuiltInRole.Administrator);
        }

		/// <summary>
		/// Treats a node as locked when it carries a group or fixed attribute with a value.
		/// </summary>
		private bool IsLockedXmlNode(XmlNode xNode)
        {
            // A null node counts as not locked.
            if (xNode == null) return false;

            XmlAttribute xGroup = xNode.Attributes["group"];
            XmlAttribute xFixed = xNode.Attributes["fixed"];

            string groupValue = xGroup != null ? xGroup.Value : string.Empty;
            string fixedValue = xFixed != null ? xFixed.Value : string.Empty;

            // Example: fixed="1" returns true, while group="" with no fixed attribute returns
            // false.
            if (!string.IsNullOrEmpty(groupValue) || !string.IsNullOrEmpty(fixedValue)) return true;
            return false;
        }


        #endregion

        #region ConfigFile

        /// <summary>
        /// Runs the profile's version migrations one after another against the default document;
        /// odProfile is passed by ref so a step can replace the profile object.
        /// </summary>
        private Return UpdateProfile(ref OdProfileData odProfile, OdDefaultData odDefault)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, "UpdateProfile", cstrInfoMethodStart);

            if (odProfile == null)
            {
                iDssLog_.Error(cstrClassNameOptionManager, "UpdateProfile", cstrErrorNullodProfileData);
                return Return.retError;
            }
            if (odDefault == null)
            {
                iDssLog_.Error(cstrClassNameOptionManager, "UpdateProfile", cstrErrorNullodProfileData);
                return Return.retError;
            }

            string strVersion = string.Empty;
            // The starting version is read from the profile; if it cannot be read, nothing is
            // migrated and retError is returned.
            if (GetProfileVersion(odProfile, out strVersion) != Return.retSuccess)
            {
                iDssLog_.Error(cstrClassNameOptionManager, "UpdateProfile", cstrErrorNullxNode);
                return Return.retError;
            }

            // Starts as retError, so a profile whose version matches no case returns retError.
            // UpdateConfigFile reads that as nothing to save, not as a failure.
            Return iRtn = Return.retError;

            bool isLoop = true;
            while (isLoop)
            {
                switch (strVersion)
                {
                    case "1.0.0.0": //1.0.0.0->1.1.0.0
                        iRtn = UpdateConfigFile_1_0_0_0(ref strVersion, ref odProfile, odDefault);
                        break;
                    case "1.1.0.0": //1.1.0.0->1.2.0.0
                        iRtn = UpdateConfigFile_1_1_0_0(ref strVersion, ref odProfile, odDefault);
                        break;
                    case "1.2.0.0": //1.2.0.0->2.0.0.0
                        iRtn = UpdateConfigFile_1_2_0_0(ref strVersion, ref odProfile, odDefault);
                        break;
                    case "2.0.0.0": //2.0.0.0->2.1.0.0
                        iRtn = UpdateConfigFile_2_0_0_0(ref strVersion, ref odProfile, odDefault);
                        break;
                    case "2.1.0.0":
                        iRtn = UpdateConfigFile_2_1_0_0(ref strVersion, ref odProfile, odDefault);
                        break;
                    default:
                        isLoop = false;
                        break;
                }
                // A failed step ends the chain at once, and the steps that already ran stay
                // applied in memory.
                if (iRtn != Return.retSuccess ) break;
            }
            

            iDssLog_.Debug(cstrClassNameOptionManager, "UpdateProfile", cstrInfoMethodEnd);
            return iRtn;
        }

        /// <summary>更新 構成ファイル</summary>
        /// <param name="isExecutedUpdate">Execute状態</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <matrix>CLS_OptionManager.1002.002.001.001</matrix>
        /// <smrreqid>smr_SmrID_000045</smrreqid>
        private bool UpdateConfigFile(out bool isExecutedUpdate)
        {
            // Migrates the loaded profile and saves it only when a migration ran.
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameUpdateConfigFile, cstrInfoMethodStart);

            isExecutedUpdate = false;
            // Only retSuccess from UpdateProfile sets isExecutedUpdate and triggers a save. A
            // profile whose version matches no case and a failed step both fall through and return
            // true without saving.
            if (UpdateProfile(ref odProfileData, odDefaultData) == Return.retSuccess)
            {
                isExecutedUpdate = true;
                OptionXML.OptionXml optXml = new OptionXML.OptionXml(strProfileName_);
                // The save goes to strProfileName_; a failed save is the only way this method
                // returns false.
                if (optXml.FileSave(odProfileData.XML) == false)
                {
                    iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameUpdateConfigFile, cstrErrorFailedFileSave);
                    return false;
                }
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameUpdateConfigFile, cstrInfoMethodEnd);
            return true;
        }

        #endregion

        #region PreferenceFile

        /// <summary>更新 環境設定ファイル</summary>
        /// <returns>true:成功 false:失敗</returns>
        /// <matrix>CLS_OptionManager.1002.020.001.001</matrix>
        private bool UpdatePreferenceFile()
        {
            // Migrates the preference document with the same version loop as UpdateProfile, and
            // saves it to _strUserFileName when a step ran.
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameUpdatePrefernceFile, cstrInfoMethodStart);

            if (odAppliData == null)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameUpdatePrefernceFile, cstrErrorNullodProfileData);
                return false;
            }

            // Both the loaded preference and its default are required, so
            // ApplyDefaultPreferenceFile and ApplyPreferenceFile must have run first.
            if (odDefaultAppliData == null)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameUpdatePrefernceFile, cstrErrorNullodProfileData);
                return false;
            }

            string strVersion = string.Empty;
            // The version comes from GetPreferenceVersion; if it cannot be read, the method fails.
            if (GetPreferenceVersion(out strVersion) != Return.retSuccess)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameUpdatePrefernceFile, cstrErrorNullxNode);
                return false;
            }

            Return iRtn = Return.retError;

            bool isLoop = true;
            while (isLoop)
            {
                switch (strVersion)
                {
                    case "1.0.0.0": //1.0.0.0->1.1.0.0
                        iRtn = UpdatePreferenceFile_1_0_0_0(ref strVersion);
                        break;
                    case "1.1.0.0":
                        iRtn = UpdatePreferenceFile_1_1_0_0(ref strVersion, ref odAppliData, odDefaultAppliData);
                         break;
					default:
                        isLoop = false;
                        break;
                }
                if (iRtn != Return.retSuccess) break;
            }

            // As with the profile, retError after the loop means nothing to save, and the method
            // still returns true.
            if (iRtn == Return.retSuccess)
            {
                OptionXML.OptionXml optXml = new OptionXML.OptionXml(_strUserFileName);
                if (!optXml.FileSave(odAppliData.XML))
                {
                    iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameUpdatePrefernceFile, cstrErrorFailedFileSave);
                    return false;
                }
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameUpdatePrefernceFile, cstrInfoMethodEnd);
            return true;
        }
        #endregion

        #region WriteCheck
        /// <summary>Prescriptデータの書き込み可能チェック</summary>
        /// <param name="profileName">対象とするファイルのパス</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>smr_SmrID_000325</smrreqid>
        private bool WriteCheck(string profileName)
        {
            // 書込のチェックは選択したモジュールが書き込みモード時のみ
            if (emSysMode_ != ModuleType.typeDM && emSysMode_ != ModuleType.typeTM)
            {
                return true;
            }
            // Allows up to 20 tries, each failure followed by a 200 ms pause. A file that stays
            // locked therefore delays loading by about 20 × 200 = 4000 ms before false is
            // returned.
            const int retryLimt = 20;
            for (int i = 1; i <= retryLimt; i++)
            {
                try
                {
                    // File.OpenWrite creates the file if it is missing, and Close releases the
                    // handle at once so the real save is not blocked.
                    File.OpenWrite(profileName).Close();
                    return true;
                }
                catch (Exception e)
                {
                    string errstr = "ファイルオープンに失敗";
                    iDssLog_.Error(cstrClassNameOptionManager, "WriteCheck", errstr, e);
                    iDssLog_.Info(cstrClassNameOptionManager, "WriteCheck", "残りTry回数 : {0}", (retryLimt - i));
                }
                // The pause also follows the last failed try.
                Thread.Sleep(200);
            }
            iDssLog_.Error(cstrClassNameOptionManager, "WriteCheck", "ファイルオープンに失敗しました");
            return false;
        }

        /// <summary>構成ファイル読込</summary>
        /// <returns>true:成功 false:失敗</returns>
        /// <npdversion>11.0.0.0</npdversion>
        /// <matrix>CLS_OptionManager.1002.006.001.001</matrix>
        /// <smrreqid>smr_SmrID_000049</smrreqid>  
        private bool LoadConfigFile()
        {
            // The retry check runs only while earlier checks passed, and later loads skip it after
            // one failure. Its result only sets writeOpenFileSuccess; it does not stop the load.
            if (writeOpenFileSuccess)
            {
                // ローカルプロファイルの書き込み時のみリトライを行う（顧客要件）
                writeOpenFileSuccess = WriteCheck(strProfileName_);
            }
            // xmlファイルを読み取り専用に設定されていた場合にそれを取り除く
            File.SetAttributes(strProfileName_, FileAttributes.Normal);


            // The OptionXml bound to the profile path supplies the backup and error file names
            // that LoadUserProfile needs.
            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strProfileName_);
            XmlDocument xdMng = new XmlDocument();

            // If every load fallback fails, initialization stops and the recorded status is
            // LOAD_FAIL.
            if (!LoadUserProfile(ref optXml, ref xdMng))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyConfigFile, cstrErrorFailedFileLoad);
                return false;
            }

            // odProfileData is created only on the first load; when it already exists, the freshly
            // read document is not used.
            if (odProfileData == null)
            {
                odProfileData = new OdProfileData(xdMng);
            }

            CfgIdAuthorIdentifier clsDmIdAthId;
            if (GetCfgIdAuthorIdentifier(out clsDmIdAthId) != Return.retSuccess)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameInitIdentifierData, cstrErrorFailedGetCfgIdAuthorIdentifier);
                //↑1.	処理経路は続行し認証機能を停止する。
                //2.    異常時の処理は予め設定する。
            }

            CfgIdTranscriptionistIdentifier clsTmIdAthId;
            if (GetCfgIdTranscriptionistIdentifier(out clsTmIdAthId) != Return.retSuccess)
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameInitIdentifierData, cstrErrorFailedGetCfgIdTranscriptionistIdentifier);
                //↑1.	処理経路は続行し認証機能を停止する。
                //2.    異常時の処理は予め設定する。
            }

            // When _bNotification is set, identifier setup is skipped. Otherwise
            // InitIdentifierData writes the login name into the profile and saves it, and a
            // failure there fails the whole load.
            if (!_bNotification && !InitIdentifierData())
            {
                iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameApplyConfigFile, cstrErrorInitIdentifierData);
                _emInitializeState = Return.retError;
                return false;
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameApplyConfigFile, cstrInfoMethodEnd);
            // Only a full pass reaches this point and marks initialization as successful.
            _emInitializeState = Return.retSuccess;
            return true;
        }

        /// <summary>構成ファイル取り込み</summary>
        /// <returns>true:成功 false:失敗</returns>
        /// <matrix>CLS_OptionManager.1002.007.001.001</matrix>
        /// <smrreqid>smr_SmrID_000050</smrreqid>  
        private bool ApplyConfigFile()
        {
            // Chooses the profile file and loads it. SelectUserLocalConfigFile is tried first;
            // only when the per-user file is missing is the packaged default copied to the
            // per-user path.
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameApplyConfigFile, cstrInfoMethodStart);

            // 起動後初期化処理の中で呼び出すもののため、入口では異常処理を行わない

            if (!SelectUserLocalConfigFile() && !SelectDefaultConfigFile(GetUserLocalConfigFilePath()))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyConfigFile, cstrErrorFailedSelectDefaultConfigFile);
                return false;
            }

            // strProfileName_ now names the selected file, which LoadConfigFile opens.
            return LoadConfigFile();
        }

        /// <summary>
        /// Same file selection as ApplyConfigFile, without loading anything. The per-user path is
        /// computed first, which also creates the profile folder.
        /// </summary>
        private bool ApplyLocalConfigFile()
        {
            string strConfigFilePath = GetUserLocalConfigFilePath();
            if (SelectUserLocalConfigFile() || SelectDefaultConfigFile(strConfigFilePath))
            {
                return true;
            }
            else
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyConfigFile, cstrErrorFailedSelectDefaultConfigFile);
                return false;
            }
        }
        /// <summary>
        /// Copies one file, overwriting the target; with move set, it deletes the source
        /// afterwards. A missing source or any exception gives false, so callers can try an
        /// optional file without a separate existence check.
        /// </summary>
        private bool MyFileCopy(string strSrcFileName, string strDestination, bool move)
        {
            try
            {
                if (!File.Exists(strSrcFileName))
                {
                    return false;
                }

                File.Copy(strSrcFileName, strDestination, true);
                if (move)
                {
                    // If the delete throws, the copy has already been made but the result is
                    // false.
                    File.Delete(strSrcFileName);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>構成ファイル状態のセット</summary>
        /// <param name="status">ステータス</param>
        /// <param name="strFilePath">エラー時の退避ファイルパス</param>
        /// <returns>true : 成功 false : 失敗</returns>
        private bool SetUserProfileStatus(OpenProfileStatusCode status, string strFilePath)
        {
            // Records a profile load status only when its numeric enum value is at least that of
            // the status already held. A lower status is dropped together with its path; an equal
            // one replaces the path.
            lock (ProfileStatusSync)
            {
                if (_openUserProfileStatus <= status)
                {
                    _openUserProfileStatus = status;
                    _strProfileErrorPath = strFilePath;

                    return true;
                }
            }

            return false;
        }

        /// <summary>環境設定状態のセット</summary>
        /// <param name="status">ステータス</param>
        /// <param name="strFilePath">エラー時の退避ファイルパス</param>
        /// <returns>true : 成功 false : 失敗</returns>
        /// <smrreqid>smr_SmrID_000674</smrreqid>
        private bool SetUserPreferenceStatus(OpenProfileStatusCode status, string strFilePath)
        {
            // Same escalation rule as SetUserProfileStatus, applied to the preference file.
            lock (PreferenceStatusSync)
            {
                if (_openUserPreferenceStatus <= status)
                {
                    _openUserPreferenceStatus = status;
                    _strPreferenceErrorPath = strFilePath;

                    return true;
                }
            }

            return false;
        }
        #endregion

        #region LoadProfile
        /// <summary>構成ファイルの読み込み</summary>
        /// <param name="optxConfig">optxConfig</param>
        /// <param name="xdocConfig">xdocConfig</param>
        /// <returns>true : 成功 false : 失敗</returns>
        /// <smrreqid>smr_SmrID_000052</smrreqid>
        private bool LoadUserProfile(ref OptionXML.OptionXml optxConfig, ref XmlDocument xdocConfig)
        {
            // 過去に退避したエラーファイルを退避する
            if (MyFileCopy(optxConfig.strErrorFilePath, optxConfig.strErrorFilePathMesDone, true))
            {
                // An error file left by an earlier failed load is moved to the done name. That
                // failure is therefore reported once and not again on the next start.
                SetUserProfileStatus(OpenProfileStatusCode.LASTTIME_SETTINGWASFAILED, optxConfig.strErrorFilePathMesDone);
            }

            // 設定ファイルの読込
            if (optxConfig.FileLoad(out xdocConfig))
            {
                // A clean load returns here; no status is recorded and the error and backup files
                // are untouched.
                return true;
            }

            // 読込結果を退避
            string strErrorFilePath = optxConfig.strFilePath + optxConfig.strErrorExtension2;
            // The unreadable file is copied aside with strErrorExtension2 appended. That path is
            // what the status reports for the backup and default fallbacks.
            MyFileCopy(optxConfig.strFilePath, strErrorFilePath, false);

            // バックアップファイルが存在する場合
            string strBackupFilePath = optxConfig.strFilePath + optxConfig.strBackupExtension;
            // The backup is copied over the main file and read again. A missing backup or a second
            // read failure moves on to the default.
            if (MyFileCopy(strBackupFilePath, optxConfig.strFilePath, false) && optxConfig.FileLoad(out xdocConfig))
            {
                SetUserProfileStatus(OpenProfileStatusCode.LOAD_BACKUPFILE, strErrorFilePath);
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyConfigFile, cstrErrorFailedFileLoadUseBackup);
                return true;
            }

            // 基準ファイルからプロファイルを生成
            if (MyFileCopy(GetDefaultConfigFilePath(), optxConfig.strFilePath, false) && optxConfig.FileLoad(out xdocConfig))
            {
                // Falling back to the packaged default also marks the profile source as Default.
                _emUseConfigFile = UseConfigFile.Default;
                SetUserProfileStatus(OpenProfileStatusCode.LOAD_DEFAULTFILE, strErrorFilePath);
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyConfigFile, cstrErrorFailedFileLoadUseDefault);
                return true;
            }

            // すべて失敗した場合
            SetUserProfileStatus(OpenProfileStatusCode.LOAD_FAIL, null);
            // LOAD_FAIL carries no path; the caller then fails initialization.
            iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyConfigFile, cstrErrorFailedFileLoadAllFailed);
            return false;
        }

        #endregion

        #region LoadPreference

        /// <summary>環境設定ファイル取り込み</summary>
        /// <returns>true:成功 false:失敗</returns>
        private bool ApplyPreferenceFile()
        {
            // Makes sure the per-user preference file exists, loads it with fallbacks, and keeps
            // the document in odAppliData.
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameApplyPreferenceFile, cstrInfoMethodStart);

            // 環境設定ファイルが存在しない場合は基準ファイルをコピーする
            if (!File.Exists(GetPreferenceFilePath()))
            {
                try
                {
                    // A missing file is created from the packaged default. File.Copy without
                    // overwrite throws if the file appears in the meantime, and any exception
                    // fails this step.
                    File.Copy(GetDefaultPreferenceFilePath(), GetPreferenceFilePath());
                }
                catch (Exception)
                {
                    iDssLog_.Fatal(cstrClassNameOptionManager, cstrMethodNameApplyPreferenceFile, cstrFatalFileCopy);
                    return false;
                }
            }

            // _strUserFileName is set before the load, so SetUsr methods have a target even if
            // loading fails afterwards.
            _strUserFileName = GetPreferenceFilePath();
            // xmlファイルを読み取り専用に設定されていた場合にそれを取り除く
            File.SetAttributes(_strUserFileName, FileAttributes.Normal);

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(_strUserFileName);
            XmlDocument xd = new XmlDocument();
            if (!LoadUserPreference(ref optXml, ref xd))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyPreferenceFile, cstrErrorFailedFileLoad);
                return false;
            }

            // Only the first load creates odAppliData; an existing object is kept.
            if (odAppliData == null)
            {
                odAppliData = new OdAppliData(xd);
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameApplyPreferenceFile, cstrInfoMethodEnd);
            return true;
        }

        /// <summary>環境設定ファイルの最小限の取り込み</summary>
        /// <returns>true:成功 false:失敗</returns>
        private bool MinimumApplyPreferenceFile()
        {
            // Loads the preference file without creating it: if the file is missing, the result is
            // false.
            string strPreferenceFilePath = GetPreferenceFilePath();
            if (!File.Exists(strPreferenceFilePath))
            {
                return false;
            }

            // Read-only and other attributes are cleared so a later save can write to the file.
            File.SetAttributes(strPreferenceFilePath, FileAttributes.Normal);

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(strPreferenceFilePath);
            XmlDocument xd = new XmlDocument();
            // Uses the same fallback chain and status reporting as ApplyPreferenceFile.
            if (!LoadUserPreference(ref optXml, ref xd))
            {
                return false;
            }

            if (odAppliData == null)
            {
                odAppliData = new OdAppliData(xd);
            }

            return true;
        }

        /// <summary>環境設定ファイルの読み込み</summary>
        /// <param name="optxPrefer">optxPrefer</param>
        /// <param name="xdocPrefer">xdocPrefer</param>
        /// <returns>true : 成功 false : 失敗</returns>
        /// <smrreqid>smr_SmrID_000670</smrreqid>
        private bool LoadUserPreference(ref OptionXML.OptionXml optxPrefer, ref XmlDocument xdocPrefer)
        {
            // 過去に退避したエラーファイルを退避する
            if (MyFileCopy(optxPrefer.strErrorFilePath, optxPrefer.strErrorFilePathMesDone, true))
            {
                // Same once-only report of an earlier failure as in LoadUserProfile.
                SetUserPreferenceStatus(OpenProfileStatusCode.LASTTIME_SETTINGWASFAILED, optxPrefer.strErrorFilePathMesDone);
            }

            // 設定ファイルの読込
            if (optxPrefer.FileLoad(out xdocPrefer))
            {
                return true;
            }

            // 読込結果を退避
            string strErrorFilePath = optxPrefer.strFilePath + optxPrefer.strErrorExtension2;
            // The unreadable preference file is copied aside with strErrorExtension2 appended.
            MyFileCopy(optxPrefer.strFilePath, strErrorFilePath, false);

            // バックアップファイルが存在する場合
            string strBackupFilePath = optxPrefer.strFilePath + optxPrefer.strBackupExtension;
            // Restores the backup and then reloads, as for the profile.
            if (MyFileCopy(strBackupFilePath, optxPrefer.strFilePath, false) && optxPrefer.FileLoad(out xdocPrefer))
            {
                SetUserPreferenceStatus(OpenProfileStatusCode.LOAD_BACKUPFILE, strErrorFilePath);
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyPreferenceFile, cstrErrorFailedFileLoadUseBackup);
                return true;
            }

            // 基準ファイルからプロファイルを生成
            if (MyFileCopy(GetDefaultPreferenceFilePath(), optxPrefer.strFilePath, false) && optxPrefer.FileLoad(out xdocPrefer))
            {
                // Unlike the profile path, using the default here does not change
                // _emUseConfigFile.
                SetUserPreferenceStatus(OpenProfileStatusCode.LOAD_DEFAULTFILE, strErrorFilePath);
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyPreferenceFile, cstrErrorFailedFileLoadUseDefault);
                return true;
            }

            // すべて失敗した場合
            SetUserPreferenceStatus(OpenProfileStatusCode.LOAD_FAIL, null);
            iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyPreferenceFile, cstrErrorFailedFileLoadAllFailed);
            return false;
        }

        #endregion 

        #region DefaultData

        /// <summary>基準ファイルの取込み</summary>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>smr_SmrID_000675</smrreqid>
        private bool ApplyDefaultConfigFile()
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameApplyDefaultConfigFile, cstrInfoMethodStart);

            // The default profile comes from the application package. If its path cannot be built,
            // GetDefaultConfigFilePath returns an empty string, File.Exists reports false and this
            // step fails.
            if (!File.Exists(GetDefaultConfigFilePath()))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyDefaultConfigFile, cstrErrorFileNotExists);
                return false;
            }

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(GetDefaultConfigFilePath());
            XmlDocument xd = new XmlDocument();
            // The default is read directly, with no backup or status handling, and a load failure
            // fails initialization.
            if (!optXml.FileLoad(out xd))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyDefaultConfigFile, cstrErrorFailedFileLoad);
                return false;
            }
            // odDefaultData is created only once; a later call keeps the first default document.
            if (odDefaultData == null)
            {
                odDefaultData = new OdDefaultData(xd);
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameApplyDefaultConfigFile, cstrInfoMethodEnd);
            return true;
        }
        /// <summary>環境設定基準ファイルの取込み</summary>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>smr_SmrID_000676</smrreqid>
        private bool ApplyDefaultPreferenceFile()
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameApplyDefaultPreferenceFile, cstrInfoMethodStart);

            // Same handling for the packaged default preference file.
            if (!File.Exists(GetDefaultPreferenceFilePath()))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyDefaultPreferenceFile, cstrErrorFileNotExists);
                return false;
            }

            OptionXML.OptionXml optXml = new OptionXML.OptionXml(GetDefaultPreferenceFilePath());
            XmlDocument xd = new XmlDocument();
            if (!optXml.FileLoad(out xd))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameApplyDefaultPreferenceFile, cstrErrorFailedFileLoad);
                return false;
            }

            // odDefaultAppliData is likewise created only once.
            if (odDefaultAppliData == null)
            {
                odDefaultAppliData = new OdDefaultAppliData(xd);
            }

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameApplyDefaultPreferenceFile, cstrInfoMethodEnd);
            return true;
        }
        #endregion

        #region FilePath

        /// <summary>基準ファイルパス取得</summary>
        /// <returns>構成ファイルパス</returns>
        /// <matrix>CLS_OptionManager.1002.004.001.002</matrix>
        private string GetDefaultConfigFilePath()
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetDefaultConfigFilePath, cstrInfoMethodStart);

            try
            {
                // Package.Current throws when the process has no package identity. The exception
                // is caught, logged as fatal, and an empty path is returned.
                String basePath = Package.Current.InstalledLocation.Path;
                // The result is the install folder followed by DorviRel\DefaultConfig.xml.
                String path = Path.Combine(basePath, "DorviRel\\DefaultConfig.xml");
                return path;
            }
            catch (Exception)
            {
                iDssLog_.Fatal(cstrClassNameOptionManager, cstrMethodNameGetDefaultConfigFilePath, cstrFatalRegistry);
                return string.Empty;
            }
        }

        /// <summary>ローカル構成ファイルパス取得</summary>
        /// <returns>ローカル構成ファイルパス</returns>
        /// <matrix>CLS_OptionManager.1002.003.001.001</matrix>
        /// <smrreqid>smr_SmrID_000053</smrreqid>
        private string GetUserLocalConfigFilePath()
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetUserLocalConfigFilePath, cstrInfoMethodStart);

            try
            {
                StringBuilder strFilePath = new StringBuilder();

                // Builds the per-user profile path in the roaming profile folder, creating the
                // folder when it is missing.
                strFilePath.Append(GetMinozaProfileBasePath(cstrProfileLocationFolderName));

                if (Directory.Exists(strFilePath.ToString()) == false)
                {
                    Directory.CreateDirectory(strFilePath.ToString());
                }

                // Each Windows user gets a separate file named after the login name. Example: user
                // "jdoe" gives "…\OBVOZA\DORVETRODesktopApp\jdoe.xml".
                strFilePath.Append(Environment.UserName);
                strFilePath.Append(cstrExtension);

                iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetUserLocalConfigFilePath, cstrInfoMethodEnd);
                return strFilePath.ToString();
            }

            catch (Exception)
            {
                // Any exception, such as a failed folder creation, yields an empty path, which
                // File.Exists treats as missing.
                iDssLog_.Fatal(cstrClassNameOptionManager, cstrMethodNameGetUserLocalConfigFilePath, cstrFatalCfgAccess);
                return string.Empty;
            }

        }

        /// <summary> 環境設定ファイルパス取得 </summary>
        /// <returns> 環境設定ファイルパス </returns>
        /// <smrreqid>smr_SmrID_000678</smrreqid>
        /// <matrix>CLS_OptionManager.1002.022.001.001</matrix>
        private string GetPreferenceFilePath()
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetPreferenceFilePath, cstrInfoMethodStart);

            try
            {
                StringBuilder strFilePath = new StringBuilder();

                // Example result: ...\Roaming\OBVOZA\DORVETRODesktopApp\Preference.xml. The path
                // does not depend on the module type, so one file serves every module for this
                // user.
                strFilePath.Append(GetMinozaProfileBasePath(cstrProfileLocationFolderName));

                if (Directory.Exists(strFilePath.ToString()) == false)
                {
                    Directory.CreateDirectory(strFilePath.ToString());
                }

                strFilePath.Append(cstrPreferenceFile);

                iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetPreferenceFilePath, cstrInfoMethodEnd);
                return strFilePath.ToString();
            }

            catch (Exception)
            {
                iDssLog_.Fatal(cstrClassNameOptionManager, cstrMethodNameGetPreferenceFilePath, cstrFatalPreferenceAccess);
                return string.Empty;
            }
        }

        /// <summary>基準環境設定ファイルパス取得</summary>
        /// <returns>基準環境設定ファイルパス</returns>
        /// <matrix>CLS_OptionManager.1002.021.001.001</matrix>
        /// <smrreqid>smr_SmrID_000677</smrreqid>
        /// <npdnumber>OBVOZA-1</npdnumber>
        private string GetDefaultPreferenceFilePath()
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetDefaultPreferenceFilePath, cstrInfoMethodStart);

            try
            {
                var basePath = Package.Current.InstalledLocation.Path;
                // The result is the install folder followed by DorviRel\DefaultPreference.xml.
                String path = Path.Combine(basePath, "DorviRel\\DefaultPreference.xml");
                return path;
            }
            catch (Exception)
            {
                // A failure here is logged at debug level, unlike the fatal entry for the default
                // profile path, and the empty path makes later existence checks fail.
                iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameGetDefaultPreferenceFilePath, cstrFatalPreferenceAccess);
                return string.Empty;
            }
        }
        #endregion

        #region SelectUserfile

        /// <summary>ログイン画面表示 エクスプローラアタッチ時に使用するメソッド</summary>
        /// <param name="remotePath"></param>
        /// <matrix>CLS_OptionManager.1002.005.001.001</matrix>
        private void ShowLogin(string remotePath)
        {
            // An empty path does nothing.
            if (remotePath.Length == 0) return;

            // ログイン認証画面表示
            int capacity = 64;
            UInt32 dwResult = 0;
            UInt32 dwFlags = CONNECT_INTERACTIVE;

            StringBuilder sb = new StringBuilder(capacity);
            IOptionManager.NETRESOURCE n;
            n = new IOptionManager.NETRESOURCE();
            n.dwType = 1;
            n.lpLocalName = null;
            n.lpRemoteName = remotePath;
            // A trailing backslash is removed from the share name: \\srv\share\ becomes
            // \\srv\share.
            if (remotePath[remotePath.Length - 1] == (Char)'\\') n.lpRemoteName = remotePath.Substring(0, remotePath.Length - 1);
            n.lpProvider = null;

            IOptionManager.WNetUseConnection(IntPtr.Zero, ref n, "", "", dwFlags, sb, ref capacity, out dwResult);
        }

        /// <summary> SCPでドライブのマッピングがうまく行かないのをマッピングパスに対しWNetGetConnection呼出時に使用する メソッド </summary> 
        /// <param name="remotePath"></param>
        /// <returns></returns>
        /// <matrix>CLS_OptionManager.1002.012.001.001</matrix>
        private string GetUri(string remotePath)
        {
            // Maps a path on a drive letter that has no root directory to the UNC path of its
            // network connection; any other path comes back unchanged.
            if (remotePath.Length == 0) return "";

            StringBuilder sb = new StringBuilder(1024);
            sb.Append(remotePath);

            try
            {
                Uri uri = new Uri(remotePath);

                // ドライブが無効になっている場合は、ネットワーク接続先のパスに置き換える
                if (String.IsNullOrEmpty(uri.Host) && new DriveInfo(uri.LocalPath.Substring(0, 1)).DriveType == DriveType.NoRootDirectory)
                {
                    // capacity tells WNetGetConnection the buffer size, which is 1024 characters
                    // as set above.
                    uint capacity = (uint)sb.Capacity;
                    // Example: Z:\dict\a.wav, where Z: is mapped to \\srv\share but not connected.
                    // WNetGetConnection("Z:") fills the buffer with \\srv\share, and appending the
                    // LocalPath after its first two characters gives \\srv\share\dict\a.wav.
                    IOptionManager.WNetGetConnection(uri.LocalPath.Substring(0, 2), sb, ref capacity);
                    // An answer that does not start with two backslashes counts as a failed
                    // lookup, and the original path is restored.
                    if (sb.ToString().Substring(0, 2) == @"\\")
                    {
                        sb.Append(uri.LocalPath.Substring(2, uri.LocalPath.Length - 2));
                    }
                    else
                    {
                        iDssLog_.Fatal(cstrClassNameOptionManager, "ShowLogin", "WNetGetConnectionが失敗した。");
                        sb.Remove(0, sb.Length);
                        sb.Append(remotePath);
                    }
                }
            }
            catch (Exception e)
            {
                // 何らかの例外が発生した場合。
                iDssLog_.Fatal(cstrClassNameOptionManager, "ShowLogin", string.Empty, e);
            }

            // A path Uri cannot parse, such as a relative one, throws before the buffer changes,
            // so the input comes back as it was.
            return sb.ToString();
        }

		/// <summary>Userファイル選択処理</summary>
        /// <returns>true : 成功 false : 失敗</returns>
        /// <matrix>CLS_OptionManager.1002.009.001.001</matrix>
        private bool SelectUserLocalConfigFile()
        {
            // Selects the per-user profile when the file exists.
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSelectUserLocalConfigFile, cstrInfoMethodStart);


            string strLocalConfigFilePath = GetUserLocalConfigFilePath();

            // LoginUser is set first and reset to None if the file is missing, so the field
            // reflects the outcome either way.
            _emUseConfigFile = UseConfigFile.LoginUser;
            // ローカルファイルが存在しない場合
            if (!File.Exists(strLocalConfigFilePath))
            {
                _emUseConfigFile = UseConfigFile.None;
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSelectUserLocalConfigFile, cstrErrorFileNotExists);
                return false;
            }
            // Assigns the field directly, so the old-name tracking in the strProfileName setter is
            // bypassed.
            strProfileName_ = strLocalConfigFilePath;

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSelectUserLocalConfigFile, cstrInfoMethodEnd);
            return true;
        }

        /// <summary>基準ファイル選択処理</summary>
        /// <param name="strConfigFilePath">基準ファイルパス</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <matrix>CLS_OptionManager.1002.010.001.001</matrix>    
        /// <smrreqid>smr_SmrID_000220</smrreqid>
        private bool SelectDefaultConfigFile(string strConfigFilePath)
        {
            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSelectDefaultConfigFile, cstrInfoMethodStart);

            // 基準ファイルが存在しない場合
            if (!File.Exists(GetDefaultConfigFilePath()))
            {
                iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameSelectDefaultConfigFile, cstrErrorFileNotExists);
                return false;
            }

            // 基準ファイルがConfigファイルのパスにコピーできない場合
            try
            {
                // File.Copy without overwrite throws when the target already exists, so an
                // existing per-user file is never replaced here; the step fails instead.
                File.Copy(GetDefaultConfigFilePath(), strConfigFilePath);
            }
            catch (Exception)
            {
                iDssLog_.Fatal(cstrClassNameOptionManager, cstrMethodNameSelectDefaultConfigFile, cstrFatalFileCopy);
                return false;
            }

            // Marks the profile as created from the default and points strProfileName_ at the new
            // copy.
            _emUseConfigFile = UseConfigFile.Default;
            this.strProfileName_ = strConfigFilePath;

            iDssLog_.Debug(cstrClassNameOptionManager, cstrMethodNameSelectDefaultConfigFile, cstrInfoMethodEnd);
            return true;
        }


        #endregion

        /// <summary>権限のチェック</summary>
        /// <returns>true:管理者権限である false:管理者権限ではない</returns>
        /// <matrix>CLS_OptionManager.1002.011.001.001</matrix>   
        private bool CheckAuthority()
        {
            // Same role check as IsAnAdministrator, but any exception yields false.
            try
            {
                WindowsPrincipal principal =
                    new WindowsPrincipal(WindowsIdentity.GetCurrent());
                return principal.IsInRole(
                    WindowsBuiltInRole.Administrator);
            }
            catch (Exception)
            {
                return false;
            }

        }



        /// <summary>文字列を変換</summary>
        /// <matrix>CLS_OptionManager.1002.015.001.001</matrix>   
        /// <param name="strSrc">元となる文字列</param>
        /// <returns>変換後の日付</returns>          
        private DateTime CnvStrToDtByCustomConfigApplyDate(string strSrc)
        {
            try
            {
                // Text that does not match cstrCnvFormat exactly, including null or empty text,
                // throws here and is caught below.
                return System.DateTime.ParseExact(strSrc, cstrCnvFormat, null);
            }
            catch (Exception)
            {
                // A failed parse returns new DateTime(0), the same value as DateTime.MinValue.
                return new DateTime(0);
            }
        }


        /// <summary>日付を文字列に変換する</summary>
        /// <matrix>CLS_OptionManager.1002.016.001.001</matrix>   
        /// <param name="dtSrc">元となる日付</param>
        /// <returns>変換後の文字列返却</returns>          
        private string CnvDtToStrByCustomConfigApplyDate(DateTime dtSrc)
        {
            try
            {
                // Inverse of CnvStrToDtByCustomConfigApplyDate. Fractions of a second are dropped,
                // so a round trip truncates to whole seconds.
                return dtSrc.ToString(cstrCnvFormat);
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>日時比較</summary>
        /// <param name="dtSrc">比較に利用する日付</param>
        /// <param name="dtDst">比較それる日付</param>
        /// <matrix>CLS_OptionManager.1002.013.001.001</matrix>   
        /// <returns>1：先 0：同 -1：後</returns>
        private int CompareDateTime(DateTime dtSrc, DateTime dtDst)
        {
            //年、月、日、時、分、秒を順に比較する
            if (dtSrc.Year > dtDst.Year) return 1;
            if (dtSrc.Year < dtDst.Year) return -1;

            if (dtSrc.Month > dtDst.Month) return 1;
            if (dtSrc.Month < dtDst.Month) return -1;

            if (dtSrc.Day > dtDst.Day) return 1;
            if (dtSrc.Day < dtDst.Day) return -1;

            if (dtSrc.Hour > dtDst.Hour) return 1;
            if (dtSrc.Hour < dtDst.Hour) return -1;

            if (dtSrc.Minute > dtDst.Minute) return 1;
            if (dtSrc.Minute < dtDst.Minute) return -1;

            if (dtSrc.Second > dtDst.Second) return 1;
            if (dtSrc.Second < dtDst.Second) return -1;

            // Fields are compared only down to the second, so values that differ only in
            // milliseconds compare as equal, and DateTimeKind is ignored.
            return 0;
        }

        /// <summary>配布ファイルの適用日時の比較</summary>
        /// <param name="dtSrc">比較に利用する日付</param>
        /// <param name="dtDst">比較それる日付</param>
        /// <matrix>CLS_OptionManager.1002.017.001.001</matrix>   
        /// <returns>true：利用可能 false：利用不可</returns>
        private bool CompareCustomConfigApplyDate(DateTime dtSrc, DateTime dtDst)
        {
            try
            {
                // True only when dtSrc is strictly earlier than dtDst at one-second resolution;
                // equal times return false.
                if (CompareDateTime(dtSrc, dtDst) >= 0)
                {
                    //開始日時を終了日時を比較し、開始日時が後のとき、配布ファイルの適用日時をスルー
                    return false;
                }

                return true;

            }
            catch (Exception)
            {
                return false;
            }
        }


        /// <summary> 識別情報の初期化処理 </summary>
        /// <returns>true:成功 false:失敗</returns>
        /// <smrreqid>smr_SmrID_000223</smrreqid>
        /// <matrix>CLS_OptionManager.1002.023.001.001</matrix>
        private bool InitIdentifierData()
        {
            iDssLog_.Info(cstrClassNameOptionManager, cstrMethodNameInitIdentifierData, cstrInfoMethodStart);

            // For the dictation module, the author identifier is enabled with the Windows login
            // name and saved. The transcription module does the same for the transcriptionist
            // identifier. Any other module changes nothing and returns true.
            if (emSysMode_ == ModuleType.typeDM)
            {
                CfgIdAuthorIdentifier clsAthId;
                if (GetCfgIdAuthorIdentifier(out clsAthId) != Return.retSuccess)
                {
                    iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameInitIdentifierData, cstrErrorFailedGetCfgIdAuthorIdentifier);
                    return false;
                }

                // 原稿作成者情報を更新
                clsAthId.uiEnable = 1;
                clsAthId.uiType = 1;
                // Each start overwrites the stored login ID with the current Windows user name.
                clsAthId.strLoginID = Environment.UserName;

                // Calls this class's SetCfgIdAuthorIdentifier, which also writes the whole profile
                // file.
                if (SetCfgIdAuthorIdentifier(clsAthId) != Return.retSuccess)
                {
                    iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameInitIdentifierData, cstrErrorFailedSetCfgIdAuthorIdentifier);
                    return false;
                }
            }
            else if (emSysMode_ == ModuleType.typeTM) //タイピスト
            {
                CfgIdTranscriptionistIdentifier clsAthId;
                if (GetCfgIdTranscriptionistIdentifier(out clsAthId) != Return.retSuccess)
                {
                    iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameInitIdentifierData, cstrErrorFailedGetCfgIdTranscriptionistIdentifier);
                    return false;
                }

                // 作成者タイピスト情報を更新
                clsAthId.uiEnable = 1;
                clsAthId.uiType = 1;
                clsAthId.strLoginID = Environment.UserName;

                // Likewise saves the profile through this class's setter.
                if (SetCfgIdTranscriptionistIdentifier(clsAthId) != Return.retSuccess)
                {
                    iDssLog_.Error(cstrClassNameOptionManager, cstrMethodNameInitIdentifierData, cstrErrorFailedSetCfgIdTranscriptionistIdentifier);
                    return false;
                }
            }

            iDssLog_.Info(cstrClassNameOptionManager, cstrMethodNameInitIdentifierData, cstrInfoMethodEnd);
            return true;
        }

        /// <summary>XmlNodeのデータを、ターゲットとなるXmlDocumentに配置する</summary>
        /// <param name="strTarget">strTarget</param>
        /// <param name="xdDst">xdDst</param>
        /// <param name="xdSrc">xdSrc</param>
        /// <returns>true:成功 false:失敗</returns>
        /// <matrix>CLS_OptionManager.1002.024.001.001</matrix>
        private bool CopyConfigData(string strTarget, ref XmlDocument xdDst, ref XmlDocument xdSrc)
        {
            // Copies the node at strTarget from xdSrc into xdDst. The child content is replaced
            // entirely, but only attributes already present on the destination receive the source
            // values.
            XmlNode xNodeDst = xdDst.SelectSingleNode(strTarget);
            XmlNode xNodeSrc = xdSrc.SelectSingleNode(strTarget);
            // Both documents need a node at strTarget; SelectSingleNode takes the first match.
            if (xNodeDst == null || xNodeSrc == null)
            {
                return false;
            }

            xNodeDst.InnerXml = xNodeSrc.InnerXml;
            foreach (XmlAttribute xAtt in xNodeSrc.Attributes)
            {
                // Example: source <n a="1" b="2"/> and destination <n a="0" c="9"/> give <n a="1"
                // c="9"/>; b is not added and c is kept.
                XmlAttribute xAttDst = xNodeDst.Attributes[xAtt.Name];
                if (xAttDst != null)
                {
                    xAttDst.Value = xAtt.Value;
                }
            }
            return true;
        }

        /// <summary> OMDSフォルダーのパス取得</summary>
        /// <param name="subFolderName">サブフォルダ名なければnull</param>
        /// <returns> OMDSフォルダーのパス </returns>
        /// <matrix>CLS_OptionManager.1002.026.001.001</matrix>
        /// <npdnumber>OBVOZA-1</npdnumber>

        public static string GetMinozaProfileBasePath(string subFolderName)
        {
            // Builds the roaming application-data folder plus OBVOZA, and adds the subfolder when
            // one is given.
            var basePath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "OBVOZA");
            // A null or empty subFolderName yields the OBVOZA folder itself.
            if (string.IsNullOrEmpty(subFolderName) == false)
            {
                basePath = Path.Combine(basePath, subFolderName);
            }

            // A trailing backslash is guaranteed so callers can append a file name directly.
            // Example: "…\Roaming\OBVOZA\DORVETRODesktopApp\".
            if (basePath.EndsWith("\\") == false)
            {
                basePath += "\\";
            }

            return basePath;
        }

        /// <summary>配下にあるフォルダまたはファイルの削除権限チェック</summary>
        /// <param name="strFolderPath">strFolderPath</param>
        /// <returns>true :あり false : なし</returns>
        public static bool IsSubFolderDeletable(string strFolderPath)
        {
            // Reads the folder's access rules and decides whether the current user may delete its
            // files and subfolders. Any exception is logged and gives false.
            bool isDeletable = false;
            if (string.IsNullOrEmpty(strFolderPath))
            {
                return false;
            }
            try
            {
                WindowsIdentity currentUser = WindowsIdentity.GetCurrent();
                WindowsPrincipal principal = new WindowsPrincipal(currentUser);

                DirectoryInfo folder = new DirectoryInfo(strFolderPath);

                // フォルダのアクセス制御情報を取得する 
                DirectorySecurity folderAC = folder.GetAccessControl();
                // ファイルシステムアクセス権コレクションを取得する 
                AuthorizationRuleCollection accessRules = folderAC.GetAccessRules(true, true, typeof(NTAccount));

                // Rights that, present together in one allow rule, are taken as enough on their
                // own. For example, a Modify rule for a group the user belongs to contains every
                // bit listed here, so the loop stops with true at that rule.
                FileSystemRights requiredRights = FileSystemRights.ReadData |
                                                FileSystemRights.WriteData |
                                                FileSystemRights.AppendData |
                                                FileSystemRights.ReadExtendedAttributes |
                                                FileSystemRights.WriteExtendedAttributes |
                                                FileSystemRights.ExecuteFile |
                                                FileSystemRights.ReadAttributes |
                                                FileSystemRights.WriteAttributes |
                                                FileSystemRights.Delete |
                                                FileSystemRights.Synchronize;

                #region FolderAttribute
                // SIDを取得する 
                SecurityIdentifier owner = new SecurityIdentifier(
                    WellKnownSidType.CreatorOwnerSid, null);


                // Delete and DeleteSubdirectoriesAndFiles bits granted so far by allow rules that
                // were not enough on their own.
                FileSystemRights inheritOwner = 0;

                // Delete and DeleteSubdirectoriesAndFiles bits denied so far.
                FileSystemRights privDenyNoInherit = 0;

                // フォルダのフォルダ権限を取得する
                // 関連部分だけチェック(本処理とは直接関係しないアクセスルールがあった場合、正しい答えが得られないかもしれない)

                // 「このフォルダ、ファイル、およびサブフォルダ」フォルダを直接チェックできないため、
                // 「このフォルダのみ・サブフォルダ」と「このフォルダ、サブフォルダ、ファイル・このフォルダ、ファイルのみ」の
                // 権限チェック結果から理ロフォルダの権限をチェックする
                bool finded = true;

                // The two bits on which deleting the folder's contents depends.
                FileSystemRights filterFilesAndSubFoldersRights =
                    FileSystemRights.DeleteSubdirectoriesAndFiles |
                    FileSystemRights.Delete;

                // Rules are taken in the order GetAccessRules returns them, explicit and inherited
                // alike, and the first decisive rule ends the loop.
                foreach (FileSystemAccessRule permission in accessRules)
                {
                    bool ownerAccessRule = false;

                    string identity = permission.IdentityReference.Value;

                    // A rule applies when its identity is the user or one of the user's groups.
                    if (principal.IsInRole(identity))
                    {
                        ownerAccessRule = true;
                    }
                    else
                    {
                        // Otherwise a CREATOR OWNER rule also applies, but only when the current
                        // user is the folder's owner.
                        NTAccount compAccount = (NTAccount)folderAC.GetOwner(typeof(NTAccount));

                        if (((SecurityIdentifier)permission.IdentityReference.Translate(typeof(SecurityIdentifier))).Equals(owner) &&
                            currentUser.Name.ToString().Equals(compAccount.Value.ToString()))
                        {
                            ownerAccessRule = true;
                        }
                    }
                    if (ownerAccessRule)
                    {
                        if (permission.AccessControlType == AccessControlType.Allow)
                        {   // アクセス許可 
                            // Allow rules are skipped only when they combine no propagation flags
                            // with exactly ObjectInherit.
                            if (permission.PropagationFlags != PropagationFlags.None ||
                                permission.InheritanceFlags != InheritanceFlags.ObjectInherit)
                            {
                                if (privDenyNoInherit == 0)
                                {
                                    // If no deny has been seen yet, a rule with all
                                    // requiredRights, or with exactly cGenericAll, decides true. A
                                    // weaker rule only adds its delete bits to inheritOwner.
                                    if (((permission.FileSystemRights & requiredRights) == requiredRights) ||
                                        (permission.FileSystemRights == cGenericAll))
                                    {
                                        // 汎用的なルールが登録されている可能性がある。
                                        isDeletable = true;
                                        finded = false;
                                        break;
                                    }
                                    else
                                    {
                                        // 削除に必要な権限は、このルールのみ適用拒否ルールが登録されていないか確かめなくてはならない。
                                        inheritOwner |= permission.FileSystemRights & filterFilesAndSubFoldersRights;
                                    }
                                }
                                else
                                {
                                    // すでに、拒否ルールが登録されていたらチェックしない
                                    if ((privDenyNoInherit & FileSystemRights.Delete) == 0)
                                    {
                                        // 削除の権限があるかを確認する
                                        inheritOwner |= (permission.FileSystemRights & FileSystemRights.Delete);
                                    }

                                    // 配下のファイルとフォルダの削除の権限があるかを確認する
                                    if ((privDenyNoInherit & FileSystemRights.DeleteSubdirectoriesAndFiles) == 0)
                                    {
                                        // 削除の権限があるかを確認する
                                        inheritOwner |= (permission.FileSystemRights & FileSystemRights.DeleteSubdirectoriesAndFiles);
                                    }
                                    // どっちも登録されていた場合はここにはこない

                                }
                            }
                        }
                        else
                        {   // 「このフォルダのみ」の、フォルダとファイルの削除(3,2)拒否権をチェックする 
                            // Handles a deny rule that touches either delete bit. If an earlier
                            // allow already granted one of those bits, the result is true;
                            // otherwise the denied bits are recorded.
                            FileSystemRights checkRight = (permission.FileSystemRights & filterFilesAndSubFoldersRights);
                            // どちらかが拒否されている場合

                            if (checkRight > 0)
                            {
                                // すでに許可が登録されていた場合
                                if ((inheritOwner & filterFilesAndSubFoldersRights) > 0)
                                {
                                    isDeletable = true;
                                    finded = false;
                                    break;
                                }
                                // 未登録なら登録する
                                privDenyNoInherit |= checkRight;
                            }
                        }
                        // フォルダとファイル権限が設定してあったらチェックを終わる
                        if ((privDenyNoInherit & filterFilesAndSubFoldersRights) == filterFilesAndSubFoldersRights)
                        {
                            // Once both delete bits are denied, the answer is false without
                            // looking at further rules.
                            isDeletable = false;
                            finded = false;
                            break;
                        }
                    }
                }
                // Reached only when no rule decided. The result is true if any earlier allow rule
                // granted a delete bit; for example, one allow rule with only Delete and no deny
                // rules gives true.
                if (finded)
                {
                    isDeletable = true;

                    // 過去に登録されたファイルとフォルダの削除権限があるかチェックする
                    if (inheritOwner == 0)
                    {
                        // 削除に関する権限が無い
                        isDeletable = false;
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                // Errors such as a missing folder or an unreadable ACL are logged and reported as
                // false.
                iDssLog_.Error(cstrClassNameOptionManager, "IsSubFolderDeletable", "Caught an Exception", e);
                isDeletable = false;
            }
            return isDeletable;
        }

        // ファイルが作成できるかチェック
        private bool CheckFolderAccessRight(string strFolderPath)
        {
            // Combines the rule check with a real test: a probe file is created and deleted in the
            // folder only if IsSubFolderDeletable returns true.
            bool isFolderDeletable = IsSubFolderDeletable(strFolderPath);
            if (isFolderDeletable)
            {
                try
                {
                    // 実際にファイルを作成してみる
                    string strFilePath = strFolderPath;
                    // A trailing backslash is added once so the probe name can be appended.
                    if (strFolderPath[strFolderPath.Length - 1] != '\\')
                    {
                        strFilePath += '\\';
                    }
                    string strFileName = string.Empty;
                    int cnt = 0;
                    // Picks the first unused probe name, VelvodorAR6_0.dat, then _1 and so on, so
                    // an existing file is never overwritten or deleted.
                    do
                    {
                        strFileName = string.Format("VelvodorAR6_{0}.dat", cnt++);
                    }
                    while (File.Exists(strFilePath + strFileName));
                    strFilePath += strFileName;

                    // The empty probe file is created, closed and deleted at once; a failure in
                    // either call turns the result to false.
                    File.CreateText(strFilePath).Close();
                    File.Delete(strFilePath);
                }
                catch (Exception e)
                {
                    iDssLog_.Error(cstrClassNameOptionManager, "CheckFolderAccessRight", "Caught an Exception", e);
                    isFolderDeletable = false;
                }
            }
            return isFolderDeletable;
        }
        #endregion

        #endregion

        /// <summary> OMDSフォルダーのパス取得</summary>
        /// <param name="subFolderName">サブフォルダ名なければnull</param>
        /// <returns> OMDSフォルダーのパス </returns>
        /// <matrix></matrix>
        /// <npdnumber>OBVOZA-1</npdnumber>
        public static string GetUserLocalFolderPath(string subFolderName)
        {
            // Same construction as GetMinozaProfileBasePath, but under the local, non-roaming
            // application-data folder. Example: ...\Local\OBVOZA\sub\ for the subfolder sub.
            var basePath =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "OBVOZA");
            if (string.IsNullOrEmpty(subFolderName) == false)
            {
                basePath = Path.Combine(basePath, subFolderName);
            }

            if (basePath.EndsWith("\\") == false)
            {
                basePath += "\\";
            }

            return basePath;
        }

        /// <summary>データ変更イベントハンドラ</summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">イベント引数</param>
        public delegate void DataChangeEventHandler(object sender, OptionManagerEventArgs e);

        #endregion

    }
}
