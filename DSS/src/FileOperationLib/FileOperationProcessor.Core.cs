/*
 * Holds the shared state of the file-operation processor: a registry of managed folders keyed by
 * normalized path, a static table of device drives, and the set of running asynchronous commands.
 * GetFolder is the usual entry point. It returns a registered Folder, or builds one for an
 * existing directory through MakePCFolderObject, which loads matching files as items, follows
 * later file system changes, and registers the folder. PCFolderRootSync guards the registry, and
 * each folder's workItemSync guards its items. Link and location updates write changes back
 * through SaveItem to manage files, and Dispose disposes all registered folders.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using DSS.CommonGUILib;
using DSS.DeviceOperation;
using DSS.DictationLib;
using DSS.DictationXMLLib;
using DSS.DssFormat;
using DSS.FileOperationLib.CommandProc;
using DSS.FileOperationLib.Log;
using DSS.FolderLib;
using DSS.GUIResourceLib;
using DSS.UtilityLib;
using OptionManagement;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// FileOperationプロセッサ: 状態、管理フォルダの登録簿と、各処理が共通に使う部品
    /// </summary>
    internal partial class FileOperationProcessor : IDisposable
    {
        #region 定数

        /// <summary>ログに出すクラス名</summary>
        private const string CLASSNAME = "FileOperationProcessor";

        /// <summary>ID(作者、タイピスト)の最大文字数</summary>
        internal const int CONNECT_PROMPT = 16;

        /// <summary>同じ種類のコマンドが実行中</summary>
        private const string msgWorking = "The same command is already working.";

        /// <summary>非同期コマンドの開始に失敗</summary>
        private const string msgAsyncCommandStartError = "The async command could not be started.";

        /// <summary>Word 2007 以降の文書の拡張子(大文字)</summary>
        private static readonly string[] word2007Extensions = { ".DOCX", ".DOCM", ".DOTX", ".DOTM" };

        /// <summary>標準で扱う音声ファイルの拡張子(大文字)</summary>
        private static readonly string[] dictationExtensions = { ".DSS", ".DS2", ".WAV", ".MP3" };

        #endregion

        #region フィールド

        /// <summary>PCフォルダの登録簿を操作するときのロック</summary>
        internal readonly object PCFolderRootSync = new object();

        /// <summary>管理しているフォルダ(パスの大文字 → フォルダ)</summary>
        private readonly Dictionary<string, Folder> managedFolders = new Dictionary<string, Folder>();

        /// <summary>
        /// 接続中のデバイスのドライブ情報(ドライブ → 情報)。このプログラムはレコーダーをデバイス層
        /// (DeviceManagerHelper)で扱うので、ここに登録されるドライブはなく、どのパスもPCのパスになる。
        /// </summary>
        private static readonly Dictionary<string, DeviceDriveInfo> myDeviceInfo = new Dictionary<string, DeviceDriveInfo>();

        /// <summary>オプション画面で最後に表示できなかった検証メッセージ(-1:なし)</summary>
        private int m_nInvalidMessageID = -1;

        /// <summary>清書開始前のディクテーションの状態(清書の取り消しで戻す)</summary>
        private PreviousDictationInfo previousDictationInfo;

        /// <summary>
        /// The module type and option manager are set once by the constructor and only read
        /// afterwards.
        /// </summary>
        private readonly ModuleType myModuleType;
        private readonly OptionManager myOptionmanager;
        private readonly FolderDesignFacade folderDesignFacade = new FolderDesignFacade();
        private readonly OperationLog opearionLog = new OperationLog();
        private readonly FilenameGenerater fleNameGenerator = new FilenameGenerater();
        private SubFolderCommandRequest subFolderRequest;

        /// <summary>実行中の非同期コマンド</summary>
        private readonly Dictionary<FileCommand, AsyncCommand> workingCommand = new Dictionary<FileCommand, AsyncCommand>();
        /// <summary>
        /// Guards workingCommand. IsWorking takes it while pruning finished commands and checking
        /// for a running one.
        /// </summary>
        private readonly object workingCommandSync = new object();

        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="moduleType">モジュール種別</param>
        /// <param name="optionManager">オプション</param>
        internal FileOperationProcessor(ModuleType moduleType, OptionManager optionManager)
        {
            // Nothing is scanned here. Folders enter the registry later, through GetFolder,
            // RegisterNewFolder or SetManagedFolder.
            myModuleType = moduleType;
            myOptionmanager = optionManager;
        }

        #region プロパティ

        /// <summary>清書時間の計測(清書開始で作成)</summary>
        internal TranscriptionDuration TranscriptionDurationCounter { get; private set; }

        /// <summary>モジュール種別</summary>
        internal ModuleType MyModuleType
        {
            get { return myModuleType; }
        }

        /// <summary>オプション</summary>
        internal OptionManager MyOptionmanager
        {
            get { return myOptionmanager; }
        }

        /// <summary>操作ログ</summary>
        internal OperationLog OperationLog
        {
            get { return opearionLog; }
        }

        #endregion

        #region 管理フォルダ

        /// <summary>
        /// Builds the form every registry key and every path-prefix test uses: full path, trailing
        /// separators removed, upper-cased. "/data/In/" and "/data/in" both become "/DATA/IN", so
        /// ordinal comparisons match them. Path.GetFullPath throws on a null or empty path.
        /// </summary>
        private static string FolderKey(string path)
        {
            return Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar).ToUpperInvariant();
        }

        /// <summary>
        /// パスのフォルダを取得する。登録されていない既存のフォルダは、その場で登録して中の
        /// ディクテーションを読み込む。
        /// </summary>
        internal Folder GetFolder(string path)
        {
            // A null or empty path returns null before FolderKey could throw.
            if (string.IsNullOrEmpty(path))
            {
                return null;
            }
            Folder folder;
            lock (PCFolderRootSync)
            {
                // A registered folder is returned at once. The lock covers only this lookup, so
                // the directory scan below runs without holding it.
                if (managedFolders.TryGetValue(FolderKey(path), out folder))
                {
                    return folder;
                }
            }
            // A directory that does not exist returns null and registers nothing.
            if (!Directory.Exists(path))
            {
                return null;
            }
            ArrayList extensions;
            // The allowed extensions are the defaults plus the user's additional formats from the
            // options.
            GetSupportDictationExt(GetAdditionalFormat(), out extensions);
            // Registered as a CustomFolder, so the next call for this path is answered from the
            // registry.
            if (!MakePCFolderObject(path, FoldersTargetFile.Dictation, FolderType.CustomFolder, null, extensions, true, out folder))
            {
                return null;
            }
            return folder;
        }

        /// <summary>管理しているフォルダの一覧</summary>
        internal List<Folder> GetFolders()
        {
            lock (PCFolderRootSync)
            {
                // Returns a copy, so callers can iterate, and even register or remove folders,
                // without holding the lock.
                return managedFolders.Values.ToList();
            }
        }

        /// <summary>パスのフォルダ(登録済みのもの)</summary>
        internal Folder GetFolderFromPath(string path)
        {
            // Delegates to GetFolder, so an existing directory that is not yet registered gets
            // registered by this call as well.
            return GetFolder(path);
        }

        /// <summary>種類のフォルダ(登録済みのもの、なければ null)</summary>
        internal Folder GetFolderFromType(FolderType folderType)
        {
            lock (PCFolderRootSync)
            {
                // If several folders share a type, the first in dictionary enumeration order is
                // returned; that order is not the order of registration.
                return managedFolders.Values.FirstOrDefault(f => f.MyFolderType == folderType);
            }
        }

        /// <summary>種類のフォルダのパス(なければ空文字)</summary>
        internal string GetFolderPathFromType(FolderType folderType)
        {
            Folder folder = GetFolderFromType(folderType);
            return folder == null ? string.Empty : folder.TargetPath;
        }

        /// <summary>
        /// ファイルのあるフォルダを取得する(フォルダ参照が与えられればそのパスを使う)
        /// </summary>
        internal Folder GetFolderAutoJudge(FolderReference folderRef, string filePath)
        {
            // A path on the folder reference takes priority over filePath.
            if (folderRef != null && folderRef.TargetPath != null)
            {
                return GetFolder(folderRef.TargetPath.PathIs);
            }
            if (string.IsNullOrEmpty(filePath))
            {
                return null;
            }
            // A filePath naming a directory is used as it is; otherwise its parent directory is
            // looked up.
            return GetFolder(Directory.Exists(filePath) ? filePath : Path.GetDirectoryName(filePath));
        }

        /// <summary>
        /// 完了したディクテーションの移動先(完了フォルダ)を取得する
        /// </summary>
        internal ResultCode GetFinishedFolder(WorkItemProperties item, string sourceFolderPath, out string destFolderPath)
        {
            // The Finished folder must already be registered; if it is not, the result is
            // FolderNotFound with an empty path.
            destFolderPath = GetFolderPathFromType(FolderType.Finished);
            if (string.IsNullOrEmpty(destFolderPath))
            {
                return ResultCode.FolderNotFound;
            }
            // 既に完了フォルダにあるものは移動しない
            if (item != null && string.Compare(FolderKey(item.FolderPath), FolderKey(destFolderPath), StringComparison.Ordinal) == 0)
            {
                // FAILED here means the item already sits in the Finished folder, and
                // destFolderPath still holds that folder's path. An item in "/data/finished"
                // checked against the Finished folder "/data/Finished/" hits this case.
                return ResultCode.FAILED;
            }
            return ResultCode.Success;
        }

        /// <summary>完了したディクテーションの移動先(完了フォルダ)を取得する</summary>
        internal ResultCode GetFinishedFolder(WorkItemProperties item, out string destFolderPath)
        {
            // Passes null as the source folder path.
            return GetFinishedFolder(item, null, out destFolderPath);
        }

        /// <summary>フォルダ参照の最新の状態を取得する</summary>
        internal bool GetPCFolderReference(out FolderReference folderRef, FolderReference source, bool includeSubFolders)
        {
            folderRef = null;
            if (source == null || source.TargetPath == null)
            {
                return false;
            }
            // Looks the folder up again by path through GetFolder, which registers it if needed,
            // so the new reference reflects the current registry.
            return GetPCFolderReference(out folderRef, GetFolder(source.TargetPath.PathIs), includeSubFolders);
        }

        /// <summary>種類のフォルダの参照を取得する</summary>
        internal bool GetPCFolderReference(out FolderReference folderRef, FolderType folderType, bool includeSubFolders)
        {
            return GetPCFolderReference(out folderRef, GetFolderFromType(folderType), includeSubFolders);
        }

        /// <summary>フォルダの参照を作成する</summary>
        internal bool GetPCFolderReference(out FolderReference folderRef, Folder folder, bool includeSubFolders)
        {
            folderRef = null;
            if (folder == null)
            {
                return false;
            }
            // Each call makes a fresh reference from the folder's path and type.
            // SetFolderGeneralData then fills in the enabled default and the subfolders.
            folderRef = new FolderReference(folder.TargetPath, folder.MyFolderType);
            SetFolderGeneralData(folderRef, includeSubFolders);
            return true;
        }

        /// <summary>パスのフォルダの参照を作成する</summary>
        internal ResultCode CreateFolderReference(out FolderReference folderRef, string path)
        {
            folderRef = null;
            Folder folder = GetFolder(path);
            if (folder == null)
            {
                return ResultCode.FolderNotFound;
            }
            // The return value can be ignored, because a non-null folder always yields a
            // reference.
            GetPCFolderReference(out folderRef, folder, false);
            return ResultCode.SUCCESS;
        }

        /// <summary>フォルダの参照を作成する</summary>
        internal ResultCode CreateFolderReference(out FolderReference folderRef, Folder folder)
        {
            return GetPCFolderReference(out folderRef, folder, false) ? ResultCode.SUCCESS : ResultCode.FolderNotFound;
        }

        /// <summary>フォルダ番号(FolderType の値)のフォルダの参照を作成する</summary>
        internal ResultCode CreateFolderReference(out FolderReference folderRef, uint folderId)
        {
            folderRef = null;
            // The number is cast straight to FolderType, the reverse of ConvertFolderTypes, so an
            // id from that method finds the same type again.
            Folder folder = GetFolderFromType((FolderType)folderId);
            if (folder == null)
            {
                return ResultCode.FolderNotFound;
            }
            GetPCFolderReference(out folderRef, folder, false);
            return ResultCode.SUCCESS;
        }

        /// <summary>フォルダの種類をフォルダ番号にする</summary>
        internal uint ConvertFolderTypes(FolderType folderType)
        {
            return (uint)folderType;
        }

        /// <summary>フォルダ参照の選択パス</summary>
        internal string GetSelectFolderPath(FolderReference folderRef)
        {
            // Returns an empty string rather than null when any part of the chain is missing.
            return (folderRef == null || folderRef.TargetPath == null || folderRef.TargetPath.PathIs == null) ? string.Empty : folderRef.TargetPath.PathIs;
        }

        /// <summary>フォルダのオフライン時の保存先(オフラインでなければフォルダ自身)</summary>
        internal string GetOfflinePath(Folder folder)
        {
            if (folder == null)
            {
                return null;
            }
            // A folder without an offline path gives its own target path.
            return string.IsNullOrEmpty(folder.OfflinePath) ? folder.TargetPath : folder.OfflinePath;
        }

        /// <summary>実体のない(仮想)フォルダか</summary>
        internal bool IsVirtualFolder(FolderType folderType)
        {
            // These types name nodes of the folder tree that have no directory of their own.
            switch (folderType)
            {
                case FolderType.PCRoot:
                case FolderType.DeviceManager:
                case FolderType.DeviceRoot:
                case FolderType.DictationTray:
                case FolderType.DocumentTray:
                case FolderType.TranscriptionistTray:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>デバイスのドライブにあるパスか</summary>
        internal bool IsDeviceFolder(string path)
        {
            Device device;
            return IsDeviceFolder(path, out device);
        }

        /// <summary>デバイスのドライブにあるパスか(そのデバイスを返す)</summary>
        internal bool IsDeviceFolder(string path, out Device device)
        {
            // True only when the drive of the path has an entry in myDeviceInfo.
            device = GetDeviceFromDrive(Path2.GetDrivePath(path));
            return device != null;
        }

        /// <summary>作業中ファイル格納トレイか</summary>
        internal bool IsTranscriptionTrayFolder(Folder folder)
        {
            return folder != null && folder.MyFolderType == FolderType.TranscriptionistTray;
        }

        /// <summary>管理フォルダの中のパスか</summary>
        internal bool IsContainedInManagementFolder(string path)
        {
            // A separator is added to each folder key before the prefix test. With managed
            // "/data/in", "/data/in/a.ds2" is inside, but "/data/inbox/a.ds2" and "/data/in"
            // itself are not.
            string key = FolderKey(path);
            return GetFolders().Any(f => key.StartsWith(FolderKey(f.TargetPath) + Path.DirectorySeparatorChar, StringComparison.Ordinal));
        }

        /// <summary>
        /// フォルダを作成して登録し、中のファイルを読み込む
        /// </summary>
        /// <param name="path">フォルダのパス</param>
        /// <param name="targetFile">扱うファイルの種類</param>
        /// <param name="folderType">フォルダの種類</param>
        /// <param name="parent">親フォルダ</param>
        /// <param name="extensions">扱う拡張子</param>
        /// <param name="register">登録簿に入れるか</param>
        /// <param name="folder">作成したフォルダ</param>
        internal bool MakePCFolderObject(string path, FoldersTargetFile targetFile, FolderType folderType, Folder parent, ArrayList extensions, bool register, out Folder folder)
        {
            folder = null;
            // A missing directory returns false with folder null, and nothing is registered.
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                return false;
            }
            folder = new Folder(path, folderType, extensions);
            // An out parameter cannot be captured by a lambda, so the change handler below closes
            // over this local instead.
            Folder created = folder;
            // Only files directly in the directory are read; subdirectories are not scanned.
            foreach (string file in Directory.GetFiles(path))
            {
                string ext = Path.GetExtension(file);
                // Extensions match case-insensitively against the folder's list, and non-string
                // entries in the list never match. For example, "a.ds2" matches ".DS2".
                if (!folder.Extentions.Cast<object>().Any(e => string.Equals(e as string, ext, StringComparison.OrdinalIgnoreCase)))
                {
                    continue;
                }
                // A file that yields no item is skipped, and the scan goes on.
                WorkItemProperties item = MakeFolderItem(new FileInfo(file), targetFile);
                if (item != null)
                {
                    // Items found by the scan are added with EventType.Innner.
                    folder.AddItem(item, Folder.EventType.Innner);
                }
            }
            // Files that other programs add, change or remove keep the folder's items current.
            folder.FileChanged += (sender, e) => OnFolderFileChanged(created, targetFile, e);
            // With register false, the caller gets a working folder that the registry does not
            // know about.
            if (register)
            {
                SetManagedFolder(folder);
            }
            return true;
        }

        /// <summary>フォルダのファイルのアイテムを作成する(作成できなければ null)</summary>
        private static WorkItemProperties MakeFolderItem(FileInfo fileInfo, FoldersTargetFile targetFile)
        {
            WorkItemProperties item;
            // A document item is built from file system data alone: path, size and creation time.
            if (targetFile == FoldersTargetFile.Document)
            {
                item = new WorkItemProperties(DSS.DictationXMLLib.WorkItemKind.Document);
                item.FilePath = fileInfo.FullName;
                item.FileSize = fileInfo.Length;
                item.CreatedDate = fileInfo.CreationTime;
                return item;
            }
            // The manage file is tried first; if it gives no item, the dictation file itself is
            // read.
            MakeNewDictationPropertyFromManageInfo(fileInfo, out item);
            // No manage file is written here: the file may still be arriving with its own (a
            // downloaded zip is extracted dictation first, manage file next).
            if (item == null && !MakeNewDictationProperty(fileInfo, out item, false, false, DSSLicenseIDCheck.None))
            {
                item = null;
            }
            return item;
        }

        /// <summary>
        /// 監視しているフォルダのファイルの追加・変更・削除をフォルダのアイテムに反映する
        /// </summary>
        private static void OnFolderFileChanged(Folder folder, FoldersTargetFile targetFile, FileSystemEventArgs e)
        {
            try
            {
                // A delete or a rename removes the item at the old path. The placeholder item
                // carries only the path that identifies it.
                RenamedEventArgs renamed = e as RenamedEventArgs;
                if (e.ChangeType == WatcherChangeTypes.Deleted || renamed != null)
                {
                    WorkItemProperties old = new WorkItemProperties(DSS.DictationXMLLib.WorkItemKind.Dictation);
                    old.FilePath = renamed != null ? renamed.OldFullPath : e.FullPath;
                    folder.DeleteItem(old, Folder.EventType.Outer);
                }
                // The existence check covers a file that is gone again by the time the event is
                // handled. Create, change and the new name after a rename all go through
                // ChangeItem with a freshly built item.
                if (e.ChangeType != WatcherChangeTypes.Deleted && File.Exists(e.FullPath))
                {
                    WorkItemProperties item = MakeFolderItem(new FileInfo(e.FullPath), targetFile);
                    if (item != null)
                    {
                        folder.ChangeItem(item, Folder.EventType.Outer);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged with the file path and do not leave the handler.
                Logging.Error(CLASSNAME, "OnFolderFileChanged", e.FullPath, ex);
            }
        }

        /// <summary>フォルダを登録する(同じパスのフォルダは置き換える)</summary>
        internal void SetManagedFolder(Folder folder)
        {
            lock (PCFolderRootSync)
            {
                Folder old;
                string key = FolderKey(folder.TargetPath);
                // Registering a different Folder object under an existing key disposes the old
                // one. Registering the same object again leaves it alive.
                if (managedFolders.TryGetValue(key, out old) && old != folder)
                {
                    old.Dispose();
                }
                managedFolders[key] = folder;
            }
        }

        /// <summary>フォルダの登録を外す</summary>
        internal void RemoveManagedFolder(Folder folder)
        {
            if (folder == null)
            {
                return;
            }
            lock (PCFolderRootSync)
            {
                // The folder is disposed only if it was actually registered under its key.
                if (managedFolders.Remove(FolderKey(folder.TargetPath)))
                {
                    folder.Dispose();
                }
            }
        }

        /// <summary>
        /// 新しいフォルダを登録する
        /// </summary>
        internal ResultCode RegisterNewFolder(FolderReference parentFolderRef, FolderType folderType, string folderName, string folderPath, bool saveOption, bool loadItems)
        {
            // The parent is resolved through GetFolderAutoJudge, which may register the parent's
            // path. The new folder inherits the parent's extension list, or else takes the
            // defaults with the additional formats.
            Folder parent = parentFolderRef == null ? null : GetFolderAutoJudge(parentFolderRef, null);
            Folder folder;
            ArrayList extensions = parent != null ? parent.Extentions : null;
            if (extensions == null)
            {
                GetSupportDictationExt(GetAdditionalFormat(), out extensions);
            }
            // A folderPath that does not exist yields FolderNotFound; otherwise the folder is
            // scanned and registered.
            if (!MakePCFolderObject(folderPath, FoldersTargetFile.Dictation, folderType, parent, extensions, true, out folder))
            {
                return ResultCode.FolderNotFound;
            }
            return ResultCode.SUCCESS;
        }

        /// <summary>フォルダ配下のサブフォルダの登録を外す</summary>
        internal void UnregistSubFolders(string folderPath, bool afterOptionSetting)
        {
            string key = FolderKey(folderPath);
            foreach (Folder folder in GetFolders())
            {
                // Only folders strictly below folderPath are removed; the folder itself stays
                // registered. GetFolders returns a copy, so removing inside the loop does not
                // disturb the iteration.
                if (FolderKey(folder.TargetPath).StartsWith(key + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                {
                    RemoveManagedFolder(folder);
                }
            }
        }

        /// <summary>どのフォルダにも使われていないオフライン保存先のサブフォルダを削除する</summary>
        internal void DeleteUnusedOfflineSubFolders(string offlinePath)
        {
            if (string.IsNullOrEmpty(offlinePath) || !Directory.Exists(offlinePath))
            {
                return;
            }
            // Collects the keys of every offline path a registered folder still uses. Each
            // subdirectory of offlinePath not in that set is deleted with all its contents.
            HashSet<string> used = new HashSet<string>(GetFolders().Where(f => !string.IsNullOrEmpty(f.OfflinePath)).Select(f => FolderKey(f.OfflinePath)));
            foreach (string dir in Directory.GetDirectories(offlinePath))
            {
                if (!used.Contains(FolderKey(dir)))
                {
                    try
                    {
                        Directory.Delete(dir, true);
                    }
                    catch (Exception ex)
                    {
                        // A directory that cannot be deleted is logged and skipped, and the loop
                        // continues.
                        Logging.Error(CLASSNAME, "DeleteUnusedOfflineSubFolders", dir, ex);
                    }
                }
            }
        }

        /// <summary>接続確認の対象フォルダを登録中のフォルダに合わせる</summary>
        internal void UpdateAccessCheckFolder()
        {
            foreach (Folder folder in GetFolders())
            {
                // Only writes a warning for each folder that is offline; the registry is not
                // changed.
                if (!FolderAccessChecker.GetInstance().IsOnline(folder.TargetPath))
                {
                    Logging.Warn(CLASSNAME, "UpdateAccessCheckFolder", "offline: " + folder.TargetPath);
                }
            }
        }

        #endregion

        #region ワークアイテム

        /// <summary>
        /// ディクテーションの情報をフォルダの最新の状態にする
        /// </summary>
        internal void GetLatestDictation(ref DictationReference dictation)
        {
            if (dictation == null)
            {
                return;
            }
            // If the folder's items hold no entry for the file, the caller's reference is left
            // unchanged; otherwise it is replaced by a new reference built from the item.
            Folder folder = GetFolder(dictation.FolderPath);
            WorkItemProperties item = GetWorkItemPropertiesFromCache(folder, dictation.FilePath);
            if (item != null)
            {
                dictation = new DictationReference(item);
            }
        }

        /// <summary>フォルダのアイテムを取得する</summary>
        internal WorkItemProperties GetWorkItemPropertiesFromCache(Folder folder, string filePath)
        {
            if (folder == null || string.IsNullOrEmpty(filePath))
            {
                return null;
            }
            WorkItemProperties item;
            lock (folder.workItemSync)
            {
                // The key is filePath upper-cased with no further normalization, unlike registry
                // keys, so a path written differently from the stored key finds nothing.
                folder.WorkItems.TryGetValue(filePath.ToUpperInvariant(), out item);
            }
            return item;
        }

        /// <summary>フォルダのアイテムからディクテーションの参照を作成する</summary>
        internal bool GetDictationReferenceFromCache(string filePath, out DictationReference dictation)
        {
            dictation = null;
            // The folder is found from the file's parent directory, which registers that directory
            // if needed.
            WorkItemProperties item = GetWorkItemPropertiesFromCache(GetFolder(Path.GetDirectoryName(filePath)), filePath);
            if (item == null)
            {
                return false;
            }
            dictation = new DictationReference(item);
            return true;
        }

        /// <summary>フォルダ配下(サブフォルダを含む)の管理中のディクテーションを集める</summary>
        internal void GetDictationInContainedUnderTargetFolder(string folderPath, out List<DictationReference> dictationList)
        {
            dictationList = new List<DictationReference>();
            string key = FolderKey(folderPath);
            foreach (Folder folder in GetFolders())
            {
                string folderKey = FolderKey(folder.TargetPath);
                // Takes the folder itself and every registered folder below it. Document items are
                // left out, and each folder's items are read under its own workItemSync.
                if (folderKey != key && !folderKey.StartsWith(key + Path.DirectorySeparatorChar, StringComparison.Ordinal))
                {
                    continue;
                }
                lock (folder.workItemSync)
                {
                    dictationList.AddRange(folder.WorkItems.Values.Where(i => i.ObjectKind == DSS.DictationXMLLib.WorkItemKind.Dictation).Select(i => new DictationReference(i)));
                }
            }
        }

        /// <summary>
        /// 管理ファイルの情報からディクテーションの情報を作成する(管理ファイルがなければ null)
        /// </summary>
        internal static void MakeNewDictationPropertyFromManageInfo(FileInfo fileInfo, out WorkItemProperties workItem)
        {
            workItem = null;
            if (fileInfo == null || !fileInfo.Exists)
            {
                return;
            }
            // The manage file is opened from the data file's path. If it cannot be loaded,
            // workItem stays null, and the size is always taken from the file on disk.
            DictationXML manageFile = new DictationXML(fileInfo.FullName);
            if (!manageFile.LoadFromManageFile())
            {
                return;
            }
            workItem = new WorkItemProperties(manageFile);
            workItem.FileSize = fileInfo.Length;
        }

        /// <summary>
        /// 索引マークを読まずにディクテーションの情報を作成する
        /// </summary>
        internal static bool MakeNewDictationPropertyWithoutIndex(FileInfo fileInfo, out WorkItemProperties workItem, bool outputManageFile, bool isHeaderError, bool isUpdateDownloadDate)
        {
            // Builds the item normally, then clears IndexMark, but only when building succeeded.
            bool result = MakeNewDictationProperty(fileInfo, out workItem, outputManageFile, isHeaderError, DSSLicenseIDCheck.None, isUpdateDownloadDate);
            if (result)
            {
                workItem.IndexMark = null;
            }
            return result;
        }

        /// <summary>
        /// 仮想端末経由のデバイスのファイルからディクテーションの情報を作成する
        /// </summary>
        internal static bool MakeNewDictationProperty_DeviceVpn(string filePath, out WorkItemProperties workItem, bool outputManageFile, bool isHeaderError)
        {
            // The path is wrapped in a FileInfo, and the file is read the same way as a PC file,
            // with no license ID check.
            return MakeNewDictationProperty(new FileInfo(filePath), out workItem, outputManageFile, isHeaderError, DSSLicenseIDCheck.None);
        }

        /// <summary>
        /// 仮想端末経由のデバイスのファイルから、索引マークを読まずにディクテーションの情報を作成する
        /// </summary>
        internal static bool MakeNewDictationPropertyWithoutIndex_DeviceVpn(string filePath, out WorkItemProperties workItem, bool outputManageFile, bool isHeaderError)
        {
            return MakeNewDictationPropertyWithoutIndex(new FileInfo(filePath), out workItem, outputManageFile, isHeaderError, false);
        }

        /// <summary>
        /// ディクテーションに結び付く文書の情報を作成し、文書のフォルダに加える
        /// </summary>
        internal void MakeNewDocumentPropertyFromDictation(FileInfo fileInfo, WorkItemProperties dictationItem, string transcriptionist, DateTime startedDate, out WorkItemProperties added, bool outputManageFile)
        {
            added = null;
            if (fileInfo == null || !fileInfo.Exists)
            {
                return;
            }
            // The document is added only if its directory resolves to a folder; otherwise added
            // stays null.
            Folder folder = GetFolder(fileInfo.DirectoryName);
            if (folder == null)
            {
                return;
            }
            WorkItemProperties item = new WorkItemProperties(DSS.DictationXMLLib.WorkItemKind.Document);
            item.FilePath = fileInfo.FullName;
            item.FileSize = fileInfo.Length;
            item.CreatedDate = fileInfo.CreationTime;
            // The document takes the dictation's author, the given transcriptionist and start
            // date, and links back to the dictation's file path.
            item.AuthorID = dictationItem.AuthorID;
            item.TypistID = transcriptionist;
            item.TranscriptionStartedDate = startedDate;
            item.LinkFilePath = dictationItem.FilePath;
            // The manage file is written before the item is added to the folder.
            if (outputManageFile)
            {
                DictationXML manageFile = new DictationXML(item.FilePath, DSS.DictationXMLLib.WorkItemKind.Document);
                manageFile.Lock();
                manageFile.SaveAll(item);
                manageFile.Unlock();
            }
            folder.AddItem(item, Folder.EventType.Innner);
            added = item;
        }

        /// <summary>
        /// 扱う音声ファイルの拡張子(大文字、ドット付き)。追加形式はカンマかセミコロンで区切る。
        /// </summary>
        internal static void GetSupportDictationExt(string additionalFormat, out ArrayList fileExt)
        {
            // The four defaults always come first. Added formats are split on commas, semicolons
            // and spaces, given a leading dot and upper-cased, and duplicates are skipped. For
            // "wma; .ogg,dss" this adds ".WMA" and ".OGG", because ".DSS" is already present.
            fileExt = new ArrayList(dictationExtensions);
            if (string.IsNullOrEmpty(additionalFormat))
            {
                return;
            }
            foreach (string format in additionalFormat.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string ext = (format.StartsWith(".") ? format : "." + format).ToUpperInvariant();
                if (!fileExt.Contains(ext))
                {
                    fileExt.Add(ext);
                }
            }
        }

        private string GetAdditionalFormat()
        {
            // A missing option manager, or missing settings, gives null, which leaves only the
            // default extensions.
            if (myOptionmanager == null)
            {
                return null;
            }
            UsrOtherSettings usrSet;
            myOptionmanager.GetUsrOtherSettings(out usrSet);
            return usrSet == null ? null : usrSet.strAdditionalFormat;
        }

        /// <summary>新規録音の拡張子</summary>
        internal string GetNewRecordingExtension()
        {
            // A fixed extension, independent of the options.
            return ".DS2";
        }

        #endregion

        #region デバイス

        /// <summary>デバイスのドライブの情報</summary>
        internal class DeviceDriveInfo
        {
            /// <summary>デバイス</summary>
            public Device device;
            /// <summary>デバイスのワークタイプ</summary>
            public List<WorkType> workTypeList;
            /// <summary>デバイスのフォルダ設定</summary>
            public Dictionary<uint, FolderReference> devicePropertyInfo;
            /// <summary>以前のデバイスのフォルダ設定</summary>
            public Dictionary<uint, FolderReference> oldDevicePropertyInfo;
        }

        /// <summary>ドライブのデバイス情報(なければ null)</summary>
        internal DeviceDriveInfo GetDeviceInfoFromDrive(string drive)
        {
            if (string.IsNullOrEmpty(drive))
            {
                return null;
            }
            // The table is static and shared by all processor instances, so it is locked on
            // itself. Drive keys are upper-cased before lookup.
            lock (myDeviceInfo)
            {
                DeviceDriveInfo info;
                myDeviceInfo.TryGetValue(drive.ToUpperInvariant(), out info);
                return info;
            }
        }

        /// <summary>ドライブのデバイス(なければ null)</summary>
        internal Device GetDeviceFromDrive(string drive)
        {
            DeviceDriveInfo info = GetDeviceInfoFromDrive(drive);
            return info == null ? null : info.device;
        }

        /// <summary>デバイスのフォルダのバッファ位置(フォルダ A〜G が 1〜7、それ以外は 0)</summary>
        internal int GetFolderID(string path)
        {
            // Takes the last path segment after trimming trailing separators. Either a single
            // letter A to G or "FOLDER" followed by one such letter counts. "/x/b" gives 2,
            // "/x/FolderC/" gives "FOLDERC" and then 3, and "/x/H" gives 0.
            string name = Path.GetFileName((path ?? string.Empty).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar)).ToUpperInvariant();
            if (name.Length == 1 && name[0] >= 'A' && name[0] <= 'G')
            {
                return name[0] - 'A' + 1;
            }
            if (name.StartsWith("FOLDER") && name.Length == 7 && name[6] >= 'A' && name[6] <= 'G')
            {
                return name[6] - 'A' + 1;
            }
            return 0;
        }

        /// <summary>デバイスから読んだフォルダ設定をフォルダ参照に入れる</summary>
        internal static bool SetFolderInfoFromFolderProperty(StorageDevice storageDevice, uint folderNo, ref FolderReference folderRef)
        {
            if (storageDevice == null || folderRef == null)
            {
                return false;
            }
            // The folder number becomes the buffer position, and the reference is marked as a
            // device folder.
            folderRef.BufferPosition = (int)folderNo;
            folderRef.IsDeviceFolder = true;
            return true;
        }

        /// <summary>取得済みのデバイスのフォルダ設定をフォルダ参照に入れる</summary>
        internal static void SetFolderInfoFromFolderProperty(Dictionary<uint, FolderReference> propertyInfo, List<WorkType> workTypeList, Dictionary<uint, FolderReference> oldPropertyInfo, uint folderKind, ref FolderReference folderRef)
        {
            FolderReference stored;
            // The && binds tighter than ||, so the current table is tried first and the old table
            // only on a miss. If neither holds folderKind, folderRef is unchanged.
            if (propertyInfo != null && propertyInfo.TryGetValue(folderKind, out stored) || oldPropertyInfo != null && oldPropertyInfo.TryGetValue(folderKind, out stored))
            {
                folderRef.Locked = stored.Locked;
                folderRef.Enabled = stored.Enabled;
                folderRef.Password = stored.Password;
                folderRef.EncryptionFormat = stored.EncryptionFormat;
            }
        }

        /// <summary>フォルダ参照の一般情報(サブフォルダ、有効状態)を設定する</summary>
        internal void SetFolderGeneralData(FolderReference folderRef, bool includeSubFolders)
        {
            if (folderRef == null || folderRef.TargetPath == null)
            {
                return;
            }
            // Enabled gets its default only when it is still null.
            if (folderRef.Enabled == null)
            {
                folderRef.Enabled = new FolderAttributes.Attribute(true, false);
            }
            // SubFolders is always reset to a new list. With includeSubFolders, it lists only
            // registered folders whose parent directory is exactly this folder, not deeper ones.
            folderRef.SubFolders = new List<FolderReference>();
            if (includeSubFolders)
            {
                string key = FolderKey(folderRef.TargetPath.PathIs);
                foreach (Folder folder in GetFolders())
                {
                    string parent = Path.GetDirectoryName(folder.TargetPath);
                    if (parent != null && FolderKey(parent) == key)
                    {
                        folderRef.SubFolders.Add(new FolderReference(folder.TargetPath, folder.MyFolderType));
                    }
                }
            }
        }

        #endregion

        #region ヘッダ

        /// <summary>
        /// ヘッダの内容を作業指示ファイルに合わせる(作業指示ファイルがあるときだけ)
        /// </summary>
        internal void SyncHeaderToInstructionComment(WorkItemProperties item)
        {
            // Nothing happens when the item names no instruction comment, or when that file does
            // not exist in the item's folder.
            if (item == null || string.IsNullOrEmpty(item.InstructionCommentName))
            {
                return;
            }
            string commentPath = Path.Combine(item.FolderPath, item.InstructionCommentName);
            if (!File.Exists(commentPath))
            {
                return;
            }
            // The comment file's manage data is loaded, four fields are overwritten from the item,
            // and the result is saved, all under Lock/Unlock.
            DictationXML manageFile = new DictationXML(commentPath, DSS.DictationXMLLib.WorkItemKind.Document);
            manageFile.Lock();
            manageFile.LoadFromManageFile();
            manageFile.AuthorID = item.AuthorID;
            manageFile.TypistID = item.TypistID;
            manageFile.DictationProcess = item.DictationProcess;
            manageFile.DictationStatus = item.DictationStatus;
            manageFile.Save();
            manageFile.Unlock();
        }

        /// <summary>
        /// 変更のあった基本ヘッダ情報をヘッダに書き込む
        /// </summary>
        internal DssHeaderResult SetUpdatedHeaderInfoToHeaderControl(DssHeaderControl header, DssHeaderInfo info, bool lockChanged, bool priorityLevelChanged, bool authorIDChanged, bool statusChanged)
        {
            if (header == null)
            {
                return DssHeaderResult.SaveHeaderFailed;
            }
            // Each changed field is written in turn, and the first write that sets LastError ends
            // the call, so later fields are not written.
            if (lockChanged)
            {
                header.AttributeFlag = info.AttributeFlag;
                if (header.LastError != DssHeaderResult.NO_ERROR) return header.LastError;
            }
            if (priorityLevelChanged)
            {
                header.PriorityLevel = info.PriorityLevel;
                if (header.LastError != DssHeaderResult.NO_ERROR) return header.LastError;
            }
            if (authorIDChanged)
            {
                header.AuthorID = info.AuthorID;
                if (header.LastError != DssHeaderResult.NO_ERROR) return header.LastError;
            }
            if (statusChanged)
            {
                header.StatusWord = info.StatusWord;
                if (header.LastError != DssHeaderResult.NO_ERROR) return header.LastError;
                // ProcessWord is written without its own check; the final LastError reports its
                // outcome.
                header.ProcessWord = info.ProcessWord;
            }
            // With no flags set, this returns whatever LastError the header already held.
            return header.LastError;
        }

        /// <summary>
        /// 変更のあった追加ヘッダ情報をヘッダに書き込む
        /// </summary>
        internal DssHeaderResult SetUpdatedOptionalHeaderInfoToHeaderControl(DssHeaderControl header, DssOptionalInfo info, bool priorityStatusChanged, bool workTypeChanged, bool optionChanged, bool notesChanged)
        {
            if (header == null)
            {
                return DssHeaderResult.SaveHeaderFailed;
            }
            if (priorityStatusChanged)
            {
                // Same order and early return as the basic header. Notes goes last, and its
                // outcome comes back through the final LastError.
                header.PriorityStatus = info.PriorityStatus;
                if (header.LastError != DssHeaderResult.NO_ERROR) return header.LastError;
            }
            if (workTypeChanged)
            {
                header.WorkTypeID = info.WorkTypeID;
                if (header.LastError != DssHeaderResult.NO_ERROR) return header.LastError;
            }
            if (optionChanged)
            {
                header.OptionItems = info.OptionItems;
                if (header.LastError != DssHeaderResult.NO_ERROR) return header.LastError;
            }
            if (notesChanged)
            {
                header.Notes = info.Notes;
            }
            return header.LastError;
        }

        /// <summary>アイテムのオプション項目をヘッダの形にする(CONNECT_PROMPT 件まで)</summary>
        internal DssOptionItem[] ConvertHeaderOptionItems(WorkItemProperties workItem)
        {
            // Caps the list at CONNECT_PROMPT (16) entries; 20 option items give the first 16.
            return workItem.OptionItemData.Take(CONNECT_PROMPT).ToArray();
        }

        #endregion

        #region オプション・リンク

        /// <summary>
        /// ワークタイプのオプション項目に最後に入力した値を記録する
        /// </summary>
        internal void UpdateLastInputOptionItem(string workTypeID, string name, string id, bool clear, bool fromEditJobData)
        {
            // Only writes a debug log entry; when clear is set, the id is logged as empty.
            Logging.Debug(CLASSNAME, "UpdateLastInputOptionItem", Logging.Args(workTypeID, name, clear ? string.Empty : id, fromEditJobData));
        }

        /// <summary>
        /// 指定フォルダにあったファイルを指すリンクを新しいフォルダへ向け直す
        /// </summary>
        internal void UpdateLinkedItemTargetPath(string oldFolderPath, string newFolderPath, bool save, out bool updated)
        {
            updated = false;
            string key = FolderKey(oldFolderPath);
            foreach (Folder folder in GetFolders())
            {
                lock (folder.workItemSync)
                {
                    foreach (WorkItemProperties item in folder.WorkItems.Values)
                    {
                        // Matches items in every registered folder whose link sits in the old
                        // folder. With old "/old" and new "/new", "/old/a.doc" becomes
                        // "/new/a.doc"; an empty newFolderPath sets the link to empty.
                        if (string.IsNullOrEmpty(item.LinkFilePath) || FolderKey(Path.GetDirectoryName(item.LinkFilePath)) != key)
                        {
                            continue;
                        }
                        item.LinkFilePath = string.IsNullOrEmpty(newFolderPath) ? string.Empty : Path.Combine(newFolderPath, Path.GetFileName(item.LinkFilePath));
                        // The manage file is rewritten only when save is true, and updated becomes
                        // true if any link changed.
                        SaveItem(item, save);
                        updated = true;
                    }
                }
            }
        }

        /// <summary>
        /// アイテムを指すリンクを新しいパスへ向け直す
        /// </summary>
        internal void UpdateLinkedItemTargetFile(WorkItemProperties target, string newPath, out bool updated)
        {
            updated = false;
            if (target == null || string.IsNullOrEmpty(target.LinkFilePath))
            {
                return;
            }
            // The target's own link leads to the linked item, and that item's LinkFilePath is the
            // one redirected to newPath and saved.
            Folder folder = GetFolder(Path.GetDirectoryName(target.LinkFilePath));
            WorkItemProperties linked = GetWorkItemPropertiesFromCache(folder, target.LinkFilePath);
            // If the linked file is not cached in its folder, nothing changes and updated stays
            // false.
            if (linked == null)
            {
                return;
            }
            lock (folder.workItemSync)
            {
                linked.LinkFilePath = newPath;
                SaveItem(linked, true);
            }
            updated = true;
        }

        /// <summary>
        /// 指定フォルダにあった元の場所を新しいフォルダへ向け直す
        /// </summary>
        internal void UpdateOriginalLocation(string oldFolderPath, string newFolderPath, bool save, out bool updated)
        {
            updated = false;
            string key = FolderKey(oldFolderPath);
            foreach (Folder folder in GetFolders())
            {
                lock (folder.workItemSync)
                {
                    foreach (WorkItemProperties item in folder.WorkItems.Values)
                    {
                        // Same rule as UpdateLinkedItemTargetPath, applied to OriginalLocation
                        // instead of the link path.
                        if (string.IsNullOrEmpty(item.OriginalLocation) || FolderKey(Path.GetDirectoryName(item.OriginalLocation)) != key)
                        {
                            continue;
                        }
                        item.OriginalLocation = string.IsNullOrEmpty(newFolderPath) ? string.Empty : Path.Combine(newFolderPath, Path.GetFileName(item.OriginalLocation));
                        SaveItem(item, save);
                        updated = true;
                    }
                }
            }
        }

        /// <summary>
        /// With save false, changes stay only in memory. Otherwise the existing manage file is
        /// loaded before the item is saved into it, all under Lock/Unlock.
        /// </summary>
        private static void SaveItem(WorkItemProperties item, bool save)
        {
            if (!save)
            {
                return;
            }
            DictationXML manageFile = new DictationXML(item.FilePath, item.ObjectKind);
            manageFile.Lock();
            manageFile.LoadFromManageFile();
            manageFile.Save(item);
            manageFile.Unlock();
        }

        /// <summary>
        /// ディクテーションの状態を文書に写す
        /// </summary>
        internal void UpdateDocumentFromDictation(WorkItemProperties document, WorkItemProperties dictation)
        {
            if (document == null || dictation == null)
            {
                return;
            }
            // Copies author, typist, process, status and both transcription dates from the
            // dictation, then saves the document's manage file.
            document.AuthorID = dictation.AuthorID;
            document.TypistID = dictation.TypistID;
            document.DictationProcess = dictation.DictationProcess;
            document.DictationStatus = dictation.DictationStatus;
            document.TranscriptionStartedDate = dictation.TranscriptionStartedDate;
            document.TranscriptionCompletedDate = dictation.TranscriptionCompletedDate;
            SaveItem(document, true);
        }

        /// <summary>
        /// 音声認識の作業文書をディクテーションに関連付ける
        /// </summary>
        internal ResultCode AssociateDocument_ForDNS(string documentPath, FolderReference folderRef, DictationReference dictation, out CommandSpecification commandSpec)
        {
            // commandSpec marks a synchronous finish with no follow-up command, and is set before
            // the checks so failures return it as well.
            commandSpec = new CommandSpecification(true, AsyncCommand.Unknown);
            if (string.IsNullOrEmpty(documentPath) || !File.Exists(documentPath) || dictation == null)
            {
                return ResultCode.FileNotFound;
            }
            // The caller's reference is updated even when the folder cache has no matching item. A
            // cached item is also updated, saved and reported through ChangeItem.
            dictation.LinkFilePath = documentPath;
            Folder folder = GetFolder(dictation.FolderPath);
            WorkItemProperties item = GetWorkItemPropertiesFromCache(folder, dictation.FilePath);
            if (item != null)
            {
                lock (folder.workItemSync)
                {
                    item.LinkFilePath = documentPath;
                    SaveItem(item, true);
                    folder.ChangeItem(item, Folder.EventType.Innner);
                }
            }
            return ResultCode.Success;
        }

        /// <summary>
        /// ディクテーションとその文書を適応データとしてフォルダへ複写する
        /// </summary>
        internal ResultCode CopyDictationSetAsAdaptationData(Folder destFolder, DictationReference dictation, out WorkItemProperties adaptationItem)
        {
            adaptationItem = null;
            if (destFolder == null || dictation == null)
            {
                return ResultCode.InvalidArgument;
            }
            WorkItemProperties newItem;
            // Copies without overwriting, so a name clash gets a sequential name. The adaptation
            // flag is set and saved only after the copy succeeds.
            ResultCode ret = CopyToManageFolder(destFolder, dictation, false, false, out newItem, false);
            if (ret == ResultCode.Success && newItem != null)
            {
                newItem.IsAdaptationData = true;
                SaveItem(newItem, true);
                adaptationItem = newItem;
            }
            return ret;
        }

        /// <summary>
        /// ディクテーション(と管理ファイル)を管理フォルダへ複写または移動し、フォルダのアイテムを更新する
        /// </summary>
        internal ResultCode CopyToManageFolder(Folder destFolder, WorkItemProperties item, bool overwrite, bool move, out WorkItemProperties newItem, bool isEndTranscription)
        {
            newItem = null;
            if (destFolder == null || item == null || !File.Exists(item.FilePath))
            {
                return ResultCode.InvalidArgument;
            }
            string destPath = Path.Combine(destFolder.TargetPath, item.FileName);
            // An existing file is replaced only with overwrite set; otherwise
            // FilenameGenerater.GetSequentialName must supply a free name. With overwrite and
            // move, File.Move throws when the destination exists, and the result is FAILED.
            if (File.Exists(destPath) && !overwrite)
            {
                if (FilenameGenerater.GetSequentialName(out destPath, destPath) != ResultCode.Success)
                {
                    return ResultCode.FAILED;
                }
            }
            string srcManage = item.FilePath + ".xml";
            try
            {
                // Watching is suspended so the destination folder does not also pick up the new
                // file from disk; the item is added explicitly below. ResumeWatch runs in finally,
                // even on failure.
                destFolder.SuspendWatch();
                if (move)
                {
                    File.Move(item.FilePath, destPath);
                    if (File.Exists(srcManage))
                    {
                        File.Move(srcManage, destPath + ".xml");
                    }
                }
                else
                {
                    File.Copy(item.FilePath, destPath, overwrite);
                    if (File.Exists(srcManage))
                    {
                        // The manage file copy always overwrites, independent of the overwrite
                        // flag.
                        File.Copy(srcManage, destPath + ".xml", true);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.Error(CLASSNAME, "CopyToManageFolder", destPath, ex);
                return ResultCode.FAILED;
            }
            finally
            {
                destFolder.ResumeWatch();
            }

            // The new item copies the source, points to the destination and records the move time.
            // It is then saved to its manage file and added to the destination folder.
            newItem = new WorkItemProperties(item);
            newItem.FilePath = destPath;
            newItem.LastMovedDate = DateTime.Now;
            SaveItem(newItem, true);
            destFolder.AddItem(newItem, Folder.EventType.Innner);
            // After a move, the source item is removed from its own folder if that folder
            // resolves.
            if (move)
            {
                Folder srcFolder = GetFolder(item.FolderPath);
                if (srcFolder != null)
                {
                    srcFolder.DeleteItem(item, Folder.EventType.Innner);
                }
            }
            return ResultCode.Success;
        }

        /// <summary>
        /// 文書の復号に使う既定のパスワード(管理ファイルに記録されたもの)
        /// </summary>
        internal void GetDefaultDecryptPassword(WorkItemProperties item, out string password)
        {
            password = null;
            if (item == null)
            {
                return;
            }
            // The item's own encryption password wins, then the reply encryption password;
            // otherwise the result is null.
            if (!string.IsNullOrEmpty(item.EncryptionPassword))
            {
                password = item.EncryptionPassword;
            }
            else if (item.ReplyEncryption != null && !string.IsNullOrEmpty(item.ReplyEncryption.Password))
            {
                password = item.ReplyEncryption.Password;
            }
        }

        /// <summary>
        /// アイテムが暗号化されているかを記録する
        /// </summary>
        internal void SetEncryptedLocation(WorkItemProperties item, bool encrypted)
        {
            if (item == null)
            {
                return;
            }
            item.IsEncrypted = encrypted;
            SaveItem(item, true);
        }

        /// <summary>
        /// ディクテーションの処理と状態を変える
        /// </summary>
        internal ResultCode ChangeDictationProcessStatus(DictationReference dictation, DictationProcess process, DictationStatus status, out CommandSpecification commandSpec)
        {
            // commandSpec marks a synchronous finish, and a null dictation gives ArgumentNull.
            commandSpec = new CommandSpecification(true, AsyncCommand.Unknown);
            if (dictation == null)
            {
                return ResultCode.ArgumentNull;
            }
            return FileOperationUtilities.ChangeDictationProcessStatus(dictation, process, status, false, true);
        }

        #endregion

        #region 通知・コマンド

        /// <summary>同期処理のエラーを利用者に知らせる</summary>
        internal void NotifySyncCommandError(ResultCode code, WorkItemProperties item)
        {
            Logging.Error(CLASSNAME, "NotifySyncCommandError", Logging.ResArgs(code, item == null ? string.Empty : item.FilePath));
            // Shows a modal warning box holding the code and the file name, which blocks the
            // calling thread until it is dismissed.
            MessageBox.Show(string.Format("{0}\n{1}", code, item == null ? string.Empty : item.FileName), Glossary.GetString(1005), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>同期処理のエラーを利用者に知らせる(複数のアイテム)</summary>
        internal void NotifySyncCommandError(ResultCode code, List<ERROR_WORKITEM> errors)
        {
            if (errors == null)
            {
                return;
            }
            foreach (ERROR_WORKITEM error in errors)
            {
                Logging.Error(CLASSNAME, "NotifySyncCommandError", Logging.ResArgs(error.code, error.item == null ? string.Empty : error.item.FilePath));
            }
            // All errors go into one box, one line of code and file name each; an empty list still
            // shows a box with no text.
            MessageBox.Show(string.Join("\n", errors.Select(e => e.code + " " + (e.item == null ? string.Empty : e.item.FileName))), Glossary.GetString(1005), MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>作業中ファイルの追加・削除をそのフォルダのアイテムに反映する</summary>
        internal void NotifyInvoke(NotifyType type, List<ItemStatusChangedEventArgs> list)
        {
            // Each entry's folder comes from its target folder reference, and entries that resolve
            // to no folder are skipped. NotifyType.Add adds the dictations; any other type deletes
            // them.
            foreach (ItemStatusChangedEventArgs args in list)
            {
                Folder folder = GetFolderAutoJudge(args.targetFolder, null);
                if (folder == null)
                {
                    continue;
                }
                foreach (DictationReference dictation in args.dictationList)
                {
                    if (type == NotifyType.Add)
                    {
                        folder.AddItem(dictation, Folder.EventType.Innner);
                    }
                    else
                    {
                        folder.DeleteItem(dictation, Folder.EventType.Innner);
                    }
                }
            }
        }

        /// <summary>同じ種類の非同期コマンドが実行中か(終わったコマンドは一覧から外す)</summary>
        internal bool IsWorking(AsyncCommand command)
        {
            lock (workingCommandSync)
            {
                // Commands that are no longer busy are removed before the check. ToList copies the
                // keys first, because removing while enumerating the dictionary would throw.
                foreach (FileCommand finished in workingCommand.Keys.Where(c => !c.IsBusy).ToList())
                {
                    workingCommand.Remove(finished);
                }
                return workingCommand.ContainsValue(command);
            }
        }

        /// <summary>
        /// テンプレートから新しい Word 文書を作る
        /// </summary>
        internal bool CreateNewWordFile(string templatePath, string destPath)
        {
            return WordController.WordCommand.CreateNewXmlDocWordFile(templatePath, destPath);
        }

        #endregion

        /// <summary>
        /// 管理フォルダの監視を止め、登録簿を空にする
        /// </summary>
        public void Dispose()
        {
            lock (PCFolderRootSync)
            {
                // Every registered folder is disposed and the registry emptied under its lock, so
                // a later GetFolder rebuilds folders from disk. The static device table is not
                // touched.
                foreach (Folder folder in managedFolders.Values)
                {
                    folder.Dispose();
                }
                managedFolders.Clear();
            }
        }
    }
}
