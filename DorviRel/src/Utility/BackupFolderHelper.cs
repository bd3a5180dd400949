/*
 * Maps each session of files taken from a device or a PC to its own folder under either the backup
 * root or the upload-cache root, laid out as date\author\start time\Device or Local, and keeps
 * encryption info beside those files. A session object is built from an author and start time,
 * hands out target paths for copied files and writes FolderInfo.bin into its folder. Later,
 * GetFirstUploadCacheObject walks the cache tree, rebuilds an object from the first folder that
 * still holds audio files and reads that file back, deleting each folder it passes that holds
 * none. Binary persistence goes through BinarySerializeHelper, whose binder limits which types a
 * file may restore.
 */
using DSS.UploadLib;
using DSS.WorkflowLib;
using DorviRel.Utility.DPMDevice;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;

namespace DorviRel.Utility
{
    /// <summary>
    /// デバイスもしくはPCから吸い上げたファイルを保管もしくはアップロードキャッシュするフォルダのパスを、開始日時/作成者IDにて一元管理する
    /// </summary>
    public class BackupFolderHelper : DssAppCore.Upload.IBackupFolderHelper
    {
        /// <summary>
        /// Member names become the last folder level through ToString and are matched back
        /// case-insensitively when the cache is scanned, so renaming a member changes folder names
        /// and stops existing caches from being found.
        /// </summary>
        public enum TargetType
        {
            Device,
            Local
        }

        /// <summary>
        /// ODMSからOM DVR / PHI DPM判定用
        /// </summary>
        public enum DeviceType
        {
            OM_DVR,
            PHI_DPM
        }

        /// <summary>
        /// Selects the root folder that GetFolderPath starts from; the rest of the path is the same
        /// for both members, so backup and cache copies sit at matching relative paths.
        /// </summary>
        public enum HoldType
        {
            Backup,
            UploadCache,
        }

        /// <summary>
        /// Starts as an empty CriptionInfo and is replaced only when WriteCriptInfo writes a new
        /// file or ReadCriptInfo reads a non-null one, so it is not null anywhere in the code
        /// shown.
        /// </summary>
        public CriptionInfo CriptInfo { get; private set; } = new CriptionInfo();

        /// <summary>
        /// Author, date and time are kept as folder-name strings rather than a DateTime, so an
        /// object rebuilt from cache folder names reproduces exactly the same path.
        /// </summary>
        private string _authorId;
        private string _startDate;
        private string _startTime;
        private readonly TargetType _targetType;
        private readonly DeviceType _deviceType;

        /// <summary>
        /// Both formats produce only digits and hyphens, so they are valid folder names; a start at
        /// 09:05:03.042 gives the time folder 09-05-03-042.
        /// </summary>
        private const string BACKUP_DATE_FORMAT = "yyyy-MM-dd";
        private const string BACKUP_TIME_FORMAT = "HH-mm-ss-fff";
        /// <summary>
        /// Both names end in .bin, which is not one of the audio extensions, so neither file is
        /// counted or returned as an upload target.
        /// </summary>
        private const string CRYPTION_INFO_FILE = "FolderInfo.bin";
        private const string TRANSCRIBE_INFO_FILE = "TransInfo.bin";

        /// <summary>
        /// A null or whitespace author falls back to Typist, and the start time is split into its
        /// date and time folder names once, here.
        /// </summary>
        public BackupFolderHelper(string authorId, DateTime startDateTime, TargetType targetType, DeviceType deviceType = DeviceType.OM_DVR)
        {
            if (string.IsNullOrWhiteSpace(authorId)) authorId = "Typist";

            _authorId = authorId;
            _startDate = startDateTime.ToString(BACKUP_DATE_FORMAT);
            _startTime = startDateTime.ToString(BACKUP_TIME_FORMAT);
            _targetType = targetType;
            _deviceType = deviceType;
        }

        /// <summary>
        /// Used only when a session is rebuilt from cache folder names; _deviceType is not
        /// assigned, so it keeps OM_DVR, the enum's zero value, and GetFilePath never takes the DPM
        /// branch for such objects.
        /// </summary>
        private BackupFolderHelper(string authorId, string startDate, string startTime, TargetType targetType)
        {
            if (string.IsNullOrWhiteSpace(authorId)) authorId = "Typist";

            _authorId = authorId;
            _startDate = startDate;
            _startTime = startTime;
            _targetType = targetType;
        }

        /// <summary>
        /// Both properties are true exactly for Device sessions.
        /// </summary>
        public bool IsNeedBackup => _targetType == TargetType.Device;

        public bool IsTargetTypeDevice => _targetType == TargetType.Device;

        /// <summary>
        /// 受信元のパスから、保存する場所のフルパスを生成して返す
        /// </summary>
        public string GetBackupFilePath(string originalPath)
        {
            // Same path rules as GetUploadCacheFilePath; only the root folder differs.
            return GetFilePath(originalPath, HoldType.Backup);
        }

        /// <summary>
        /// 受信元のパスから、保存する場所のフルパスを生成して返す
        /// </summary>
        public string GetUploadCacheFilePath(string originalPath)
        {
            return GetFilePath(originalPath, HoldType.UploadCache);
        }

        /// <summary>
        /// Device files keep one level of their source folder: in VPN mode and for OM_DVR it is the
        /// name of the file's parent folder, for PHI_DPM a fixed DPM folder. Local files go
        /// straight into the session folder. Example: device file X\FOLDER_A\rec.DS2 becomes
        /// root\date\author\time\Device\FOLDER_A\rec.DS2.
        /// </summary>
        private string GetFilePath(string originalPath, HoldType holdType)
        {
            var rootFolder = GetFolderPath(holdType);
            var originalFileName = Path.GetFileName(originalPath);

            string rtnPath;
            if (_targetType == TargetType.Device)
            {
                if (RemoteSession.IsVpnMode)
                {
                    var backupRootName = Path.GetFileName(Path.GetDirectoryName(originalPath));
                    rtnPath = Path.Combine(rootFolder, backupRootName, originalFileName);
                }
                else if (_deviceType == DeviceType.PHI_DPM)
                {
                    // Every DPM file shares this one folder, so two source files with the same
                    // name map to the same path.
                    rtnPath = Path.Combine(rootFolder, "DPM", originalFileName);
                }
                else
                {
                    var originalDir = new DirectoryInfo(Path.GetDirectoryName(originalPath));
                    rtnPath = Path.Combine(rootFolder, originalDir.Name, originalFileName);
                }
            }
            else
            {
                rtnPath = Path.Combine(rootFolder, originalFileName);
            }

            return rtnPath;
        }

        /// <summary>
        /// アップロードキャッシュおよびバックアップのフォルダを取得
        /// </summary>
        private string GetFolderPath(HoldType holdType)
        {
            // Only builds the path; nothing is created on disk here, CreateFolder does that when
            // info is written.
            var rootFolder = (holdType == HoldType.Backup) ? PathHelper.BackupRootFolder : PathHelper.UploadCacheRootFolder;
            return Path.Combine(rootFolder, _startDate, _authorId, _startTime, _targetType.ToString());
        }

        /// <summary>
        /// アップロード待ちファイルの総数を取得
        /// </summary>
        /// <returns>アップロード待ちファイルの総数</returns>
        public int GetUploadRemainFileNumbers()
        {
            // Counts audio files across the whole cache root, covering all sessions, not just this
            // object's folder.
            return GetFileCounts(PathHelper.UploadCacheRootFolder);
        }

        /// <summary>
        /// 指定したフォルダのファイルの総数を取得
        /// </summary>
        /// <returns>指定したフォルダのファイルの総数</returns>
        private static int GetFileCounts(string root)
        {
            // Returns 0 for a missing root; otherwise every subfolder is searched and extensions
            // are compared after ToUpper, so .ds2 and .DS2 both count.
            var rootFolder = new DirectoryInfo(root);
            if (!rootFolder.Exists) return 0;
            return rootFolder.EnumerateFiles("*", SearchOption.AllDirectories).Where(e => TARGET_EXTS.Contains(e.Extension.ToUpper())).Count();
        }

        /// <summary>
        /// アップロードキャッシュフォルダからアップロード対象フォルダを取得
        /// </summary>
        public static BackupFolderHelper GetFirstUploadCacheObject()
        {
            // Searches date, then author, then start-time folders in the order the file system
            // enumerates them, so the first match is not necessarily the oldest session. Each
            // level deletes a folder once none of its children yields a session, so audio-free
            // branches are cleared as a side effect of the search.
            var uploadCachePath = PathHelper.UploadCacheRootFolder;
            var uploadCacheRoot = new DirectoryInfo(uploadCachePath);
            // When the whole cache holds no audio file, the root is deleted outright, together
            // with any FolderInfo.bin and the shared TransInfo.bin, and null signals that nothing
            // is left to upload.
            if (GetFileCounts(uploadCachePath) < 1)
            {
                DeleteFolder(uploadCacheRoot);
                return null;
            }

            //(日付フォルダ／)
            foreach (var dateFolder in uploadCacheRoot.EnumerateDirectories())
            {
                var backupObj = GetAuthorLevelObject(dateFolder);
                if (backupObj != null) return backupObj;
            }

            // 有効なアップロード対象が見つからない場合はキャッシュフォルダを削除
            DeleteFolder(uploadCacheRoot);

            return null;
        }

        /// <summary>
        /// 各フォルダごとに存在チェックし、最終的にアップロード用フォルダにたどり着けた場合は有効なオブジェクトを返却する
        /// </summary>
        /// <param name="parentDateFolder"></param>
        /// <returns></returns>
        private static BackupFolderHelper GetAuthorLevelObject(DirectoryInfo parentDateFolder)
        {
            //(日付フォルダ／作成者ID／)
            foreach (var authorFolder in parentDateFolder.EnumerateDirectories())
            {
                // Returns the first session found under any author folder of this date; the date
                // folder is deleted only after every author folder has come back empty.
                var backupObj = GetStartTimeLevelObject(parentDateFolder, authorFolder);
                if (backupObj != null) return backupObj;
            }
            DeleteFolder(parentDateFolder);
            return null;
        }

        /// <summary>
        /// 各フォルダごとに存在チェックし、最終的にアップロード用フォルダにたどり着けた場合は有効なオブジェクトを返却する
        /// </summary>
        /// <param name="parentDateFolder"></param>
        /// <param name="parentAuthorFolder"></param>
        /// <returns></returns>
        private static BackupFolderHelper GetStartTimeLevelObject(DirectoryInfo parentDateFolder, DirectoryInfo parentAuthorFolder)
        {
            //(日付フォルダ／作成者ID／StartTime がフォルダ名の親フォルダ)
            foreach (var childFolder in parentAuthorFolder.EnumerateDirectories())
            {
                // A start-time folder that yields nothing has already deleted itself; the author
                // folder is deleted after the loop.
                var backupObj = GetStartTimeLevelObject(parentDateFolder, parentAuthorFolder, childFolder);
                if (backupObj != null) return backupObj;
            }
            DeleteFolder(parentAuthorFolder);
            return null;
        }

        /// <summary>
        /// 各フォルダごとに存在チェックし、最終的にアップロード用フォルダにたどり着けた場合は有効なオブジェクトを返却する
        /// </summary>
        /// <param name="parentDateFolder"></param>
        /// <param name="parentAuthorFolder"></param>
        /// <param name="parentSatrtTimeFolder"></param>
        /// <returns></returns>
        private static BackupFolderHelper GetStartTimeLevelObject(DirectoryInfo parentDateFolder, DirectoryInfo parentAuthorFolder, DirectoryInfo parentSatrtTimeFolder)
        {
            //StartTimeのフォルダ内はDevice／Localの各フォルダをチェック
            //(日付フォルダ／作成者ID／StartTime／Device・Local)
            var targetFolders = parentSatrtTimeFolder.EnumerateDirectories();
            // Folder names are passed straight back as author, date and time, so the rebuilt
            // object's GetFolderPath points at this exact folder. A Device or Local folder counts
            // only if it holds a .DSS, .DS2, .WAV or .MP3 file somewhere below it; folders with
            // other names are ignored, and if none qualifies the whole start-time folder is
            // deleted.
            BackupFolderHelper backupObj = null;
            foreach (var targetFolder in targetFolders)
            {
                if (string.Compare(targetFolder.Name, TargetType.Device.ToString(), true) == 0)
                {
                    backupObj = new BackupFolderHelper(parentAuthorFolder.Name, parentDateFolder.Name, parentSatrtTimeFolder.Name, TargetType.Device);
                }
                else if (string.Compare(targetFolder.Name, TargetType.Local.ToString(), true) == 0)
                {
                    backupObj = new BackupFolderHelper(parentAuthorFolder.Name, parentDateFolder.Name, parentSatrtTimeFolder.Name, TargetType.Local);
                }

                //上記2つのいずれかにヒットした場合
                if (backupObj != null)
                {
                    //DSS/DS2/WAV/MP3なファイルが格納されていれば有効
                    if (backupObj.GetUploadTargetFiles().Any())
                    {
                        // The result is not checked, so a missing or unreadable FolderInfo.bin
                        // leaves the empty default CriptionInfo; the read takes at least one
                        // second because of the pause in Deserialize.
                        backupObj.ReadCriptInfo();
                        return backupObj;
                    }
                    else
                    {
                        // Reset so that a later folder with an unrelated name is not mistaken for
                        // a hit carried over from this one.
                        backupObj = null;
                    }
                }
            }
            DeleteFolder(parentSatrtTimeFolder);
            return null;
        }

        /// <summary>
        /// 暗号化情報の書き込み
        /// </summary>
        public bool WriteCriptInfo(HoldType holdType, CriptionInfo criptInfo)
        {
            // Writes criptInfo once per session folder: if FolderInfo.bin already exists, it
            // returns true without overwriting the file or replacing CriptInfo. Any exception
            // returns false.
            try
            {
                if (criptInfo == null) return false;

                var folderPath = GetFolderPath(holdType);
                // Serialize opens the file with FileMode.Create, which does not create missing
                // folders, so the folder must exist first; if creation fails, the open throws and
                // the method returns false.
                CreateFolder(folderPath);

                // 暗号化情報をBinaryFormatterで保存
                var criptInfoFile = Path.Combine(folderPath, CRYPTION_INFO_FILE);

                // 既に存在する場合は書き込まない
                if (File.Exists(criptInfoFile))
                {
                    return true;
                }
                BinarySerializeHelper.Serialize(criptInfoFile, criptInfo);
                CriptInfo = criptInfo;

                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// 暗号化情報の書き込み
        /// </summary>
        public bool WriteCriptInfoForUpload()
        {
            // Copies the current CriptInfo into this session's upload-cache folder with the same
            // write-once rule as WriteCriptInfo; the property itself is left unchanged.
            try
            {
                if (CriptInfo == null) return false;

                var folderPath = GetFolderPath(HoldType.UploadCache);
                CreateFolder(folderPath);

                // 暗号化情報をBinaryFormatterで保存
                var criptInfoFile = Path.Combine(folderPath, CRYPTION_INFO_FILE);

                // 既に存在する場合は書き込まない
                if (File.Exists(criptInfoFile)) return true;
                BinarySerializeHelper.Serialize(criptInfoFile, CriptInfo);

                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// 暗号化情報の読み込み
        /// </summary>
        private bool ReadCriptInfo()
        {
            // Reads FolderInfo.bin from the upload-cache folder. A missing file yields null, keeps
            // the current CriptInfo and still returns true; only an exception, such as a type
            // refused by the binder, returns false.
            try
            {
                var folderPath = this.GetFolderPath(HoldType.UploadCache);
                var criptInfoFile = Path.Combine(folderPath, CRYPTION_INFO_FILE);
                var criptInfo = BinarySerializeHelper.Deserialize<CriptionInfo>(criptInfoFile);
                if (criptInfo != null)
                {
                    CriptInfo = criptInfo;
                }

                return true;
            }
            catch (Exception)
            {
            }
            return false;
        }

        /// <summary>
        /// Compared against FileInfo.Extension after ToUpper, so entries must stay upper-case and
        /// include the dot.
        /// </summary>
        private static readonly string[] TARGET_EXTS = new string[] { ".DSS", ".DS2", ".WAV", ".MP3" };

        /// <summary>
        /// アップロード対象のファイル一式を返却
        /// </summary>
        public IEnumerable<FileInfo> GetUploadTargetFiles()
        {
            // Looks only in this session's upload-cache folder and all of its subfolders; a
            // missing folder throws DirectoryNotFoundException.
            var von = this.GetFolderPath(HoldType.UploadCache);
            var folderPath = new DirectoryInfo(von);
            // DSSファイルの他にも、ExecSetting.xmlなど不要なファイルが存在
            return folderPath.EnumerateFiles("*", SearchOption.AllDirectories).Where(e => TARGET_EXTS.Contains(e.Extension.ToUpper()));
        }


        /// <summary>
        /// 指定したファイルを削除
        /// </summary>
        /// <param name="targetFile"></param>
        public void DeleteFile(FileInfo targetFile)
        {
            // Clears the read-only flag first because FileInfo.Delete refuses read-only files; a
            // missing file is skipped and any failure is swallowed.
            try
            {
                if (targetFile.Exists)
                {
                    targetFile.IsReadOnly = false;
                    targetFile.Delete();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 指定したフォルダを削除
        /// </summary>
        /// <param name="directoryInfo"></param>
        public static void DeleteFolder(DirectoryInfo directoryInfo)
        {
            // Recursive delete after read-only attributes are cleared; failures are swallowed, so
            // a locked file leaves the folder in place and the cache scan simply moves on.
            try
            {
                FileOperator.RemoveReadOnlyAttributeFolder(directoryInfo);
                directoryInfo.Delete(true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// 指定のフォルダを生成(存在している場合は何もしない)
        /// </summary>
        private bool CreateFolder(string folderPath)
        {
            // CreateDirectory builds every missing level of the path in one call; failures give
            // false instead of an exception.
            try
            {
                if (!Directory.Exists(folderPath))
                {
                    Directory.CreateDirectory(folderPath);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 指定の保持日数を経過したファイルのフォルダパスを一覧で取得
        /// </summary>
        /// <param name="parentFolderPath"></param>
        /// <returns></returns>
        public static List<string> GetBackupFoldersForDelete(string parentFolderPath, DateTime timeStamp, int deleteAdjustDates)
        {
            // Only direct children of parentFolderPath whose names parse exactly as yyyy-MM-dd
            // under the invariant culture can be selected; other names are skipped. Any exception
            // is logged and yields an empty list.
            MethodBase currentMethodBase = MethodBase.GetCurrentMethod();
            try
            {
                // 格納ルートが存在しない場合：何もしない
                if (!Directory.Exists(parentFolderPath))
                {
                    return new List<string>();
                }

                // 削除対象日の判定基点となる日付
                DateTime baseDate = timeStamp.AddDays(-deleteAdjustDates);

                // 削除対象のフォルダパスを格納
                return Directory.EnumerateDirectories(parentFolderPath)
                    .Where(e =>
                    {
                        // 削除対象日の判定
                        string folderName = Path.GetFileName(e);
                        DateTime eDateTime;
                        if (DateTime.TryParseExact(folderName, BACKUP_DATE_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out eDateTime))
                        {
                            // baseDate keeps the time of day of timeStamp, while a parsed folder
                            // date is at midnight. Example: timeStamp on day D at 10:00 with
                            // deleteAdjustDates 7 gives D-7 at 10:00, so the D-7 folder is earlier
                            // and selected while D-6 is kept; with timeStamp at midnight, D-7
                            // compares equal and is kept.
                            int daydelta = DateTime.Compare(eDateTime, baseDate);
                            if (daydelta < 0)
                            {
                                return true;
                            }
                        }
                        return false;
                    }).ToList();
            }
            catch (Exception ex)
            {
                Logger.Output(Logger.LogType.Error, currentMethodBase, "Fail to Get Backup Folder", ex);
                return new List<string>();
            }
        }

        /// <summary>
        /// 受け取ったパス文字列の一覧を元に、フォルダの削除を実施
        /// </summary>
        /// <param name="targetFolderPath"></param>
        public static void DeleteBackupFolders(List<string> targetFolderPath)
        {
            // Each path is handed to FileOperator in list order, and the debug line is written
            // after that call returns.
            MethodBase currentMethodBase = MethodBase.GetCurrentMethod();

            // 削除対象のフォルダパスを順に削除
            foreach (var path in targetFolderPath)
            {
                FileOperator.DeleteFiolder(path, true);
                Logger.Output(Logger.LogType.Debug, currentMethodBase, "Deleted Folder:" + path);
            }
        }

        /// <summary>
        /// キャッシュフォルダの作成者IDおよび開始日時を更新
        /// </summary>
        /// <param name="authorId">作成者ID</param>
        /// <param name="startDateTime">開始日時</param>
        public void UpdateAuthorAndStartTimeForMail(string authorId, DateTime startDateTime)
        {
            // Re-points this object to a new date\author\time folder; files already written under
            // the old folder are not moved, and the target type stays as it was.
            if (string.IsNullOrWhiteSpace(authorId)) authorId = "Typist";

            _authorId = authorId;
            _startDate = startDateTime.ToString(BACKUP_DATE_FORMAT);
            _startTime = startDateTime.ToString(BACKUP_TIME_FORMAT);
        }

        /// <summary>
        /// A single TransInfo.bin at the upload-cache root, shared by every instance whatever its
        /// author or start time.
        /// </summary>
        private string GeDictationInfoPath()
        {
            return Path.Combine(PathHelper.UploadCacheRootFolder, TRANSCRIBE_INFO_FILE);
        }

        /// <summary>
        /// Overwrites any existing file; the cache root is not created here, so if it is missing
        /// the write throws, is logged and returns false.
        /// </summary>
        public bool WriteTranscribeInfo(TranscribeInfo transcribeInfo)
        {
            var methodBase = MethodBase.GetCurrentMethod();
            try
            {
                BinarySerializeHelper.Serialize(this.GeDictationInfoPath(), transcribeInfo);
                return true;
            }
            catch (Exception ex)
            {
                Logger.Output(Logger.LogType.Error, methodBase, "Fail write transcribe info file.", ex);
                return false;
            }
        }

        /// <summary>
        /// Returns null when the file is missing or cannot be read, a read failure being logged; an
        /// existing file costs at least one second in Deserialize.
        /// </summary>
        public TranscribeInfo ReadTranscribeInfo()
        {
            var methodBase = MethodBase.GetCurrentMethod();
            try
            {
                var filePath = this.GeDictationInfoPath();
                TranscribeInfo info = null;
                if (File.Exists(filePath))
                {
                    info = BinarySerializeHelper.Deserialize<TranscribeInfo>(filePath);
                }

                return info;
            }
            catch (Exception ex)
            {
                Logger.Output(Logger.LogType.Error, methodBase, "Fail read transcribe info file.", ex);
                return null;
            }
        }

        /// <summary>
        /// 格納してあるテープ起こし情報を消去
        /// </summary>
        public void DeleteTranscribeInfo()
        {
            var filePath = this.GeDictationInfoPath();
            if (File.Exists(filePath))
            {
                FileOperator.DeleteFile(filePath);
            }
        }
    }

    /// <summary>
    /// Stores and restores single objects with BinaryFormatter, one object per file; the folder of
    /// each path must already exist.
    /// </summary>
    public static class BinarySerializeHelper
    {
        /// <summary>
        /// バイナリファイルからオブジェクトを復元
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="binPath"></param>
        /// <returns></returns>
        public static T Deserialize<T>(string binPath)
        {
            // Waits one second before every read, then returns default(T) for a missing file. The
            // binder lets the stream name only types that RestrictedTypeBinder accepts for T's
            // assembly; any other type aborts with SerializationException.
            System.Threading.Thread.Sleep(1000);
            if (!File.Exists(binPath))
            {
                return default;
            }

            T rtn = default;
            using (Stream st = File.OpenRead(binPath))
            {
                BinaryFormatter formatter = new BinaryFormatter();
                formatter.Binder = new RestrictedTypeBinder(typeof(T).Assembly);
                // The cast throws InvalidCastException if the stored root object is not a T.
                rtn = (T)formatter.Deserialize(st);
            }

            return rtn;
        }

        /// <summary>
        /// オブジェクトをバイナリファイルに変換
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="binPath"></param>
        /// <param name="target"></param>
        public static void Serialize<T>(string binPath, T target)
        {
            // FileMode.Create truncates an existing file, and FileShare.None makes other opens of
            // the file fail while it is being written.
            using (Stream st = File.Open(binPath, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Serialize(st, target);
            }
        }

        /// <summary>
        /// 復元対象の型と基本型以外の復元を拒否する
        /// </summary>
        private sealed class RestrictedTypeBinder : SerializationBinder
        {
            /// <summary>
            /// Any type defined in this assembly may be restored, in addition to the built-in kinds
            /// that IsAllowed accepts.
            /// </summary>
            private readonly Assembly _allowedAssembly;

            public RestrictedTypeBinder(Assembly allowedAssembly)
            {
                _allowedAssembly = allowedAssembly;
            }

            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError false, an unresolvable name gives null, which is refused just
                // like a disallowed type.
                var type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                {
                    throw new SerializationException("Type not allowed: " + typeName);
                }
                return type;
            }

            /// <summary>
            /// Arrays are judged by their element type. Generics must be in
            /// System.Collections.Generic or be Nullable&lt;T&gt;, with every argument allowed, so
            /// List&lt;string&gt; passes, but a generic type from any other namespace is refused,
            /// even one defined in the allowed assembly. Primitives, enums from any assembly,
            /// string, decimal, DateTime, TimeSpan and Guid pass; everything else must come from
            /// the allowed assembly.
            /// </summary>
            private bool IsAllowed(Type type)
            {
                if (type.IsArray) return IsAllowed(type.GetElementType());
                if (type.IsGenericType)
                {
                    var isAllowedGeneric = type.Namespace == "System.Collections.Generic" || type.GetGenericTypeDefinition() == typeof(Nullable<>);
                    return isAllowedGeneric && type.GetGenericArguments().All(IsAllowed);
                }
                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                    || type == typeof(DateTime) || type == typeof(TimeSpan) || type == typeof(Guid))
                {
                    return true;
                }
                return type.Assembly == _allowedAssembly;
            }
        }
    }
}
