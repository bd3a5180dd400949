/*
 * Builds lists of dictation work items for a folder and keeps a per-folder cache of them, flushes
 * device volumes, and builds folder reference data for device folders.
 * GetDeviceFolderItemsListFromCache serves results from Folder.WorkItems when that cache holds
 * entries. Otherwise it calls GetDeviceFolderItemsList, which sends the scan to a remote directory
 * API or to System.IO depending on RemoteSession.IsVpnMode. Each accepted file becomes a
 * WorkItemProperties through one of the MakeNewDictationProperty overloads. Those overloads read
 * the DSS header, fall back to file-system data when no header is readable, and can write the
 * result to a management XML file. The cache is guarded by PCFolderRootSync and then by the
 * folder's workItemSync, always taken in that order.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using System.Runtime.InteropServices;

using DSS.DictationLib;
using DSS.DictationXMLLib;
using DSS.DeviceOperation;
using DSS.FolderLib;
using DSS.CommonGUILib;
using DSS.DssFormat;
using DSS.CFAWrapperLib;
using DSS.WorkflowLib;

using OptionManagement;
using DSS.FileOperationLib;
using DSS.FileOperationLib.DiskVolumeFlush;

namespace DSS.FileOperationLib
{
    internal partial class FileOperationProcessor
    {
        #region デバイスフォルダファイル一覧の取得

        /// -------------------------------------------------------------------------------
        /// <summary>
        ///     デバイスフォルダファイル一覧を取得する(キャッシュを参照する) </summary>
        /// <param name="targetFolder">
        ///		フォルダリファレンスデータ</param>
        /// <param name="dictationList">
        ///     DictationReferenceのリスト(返)</param>
        /// <param name="refresh">
        ///		強制更新モード</param>
        /// <returns>
        ///		true:処理成功、false：処理失敗</returns>
        /// -------------------------------------------------------------------------------
        internal static bool GetDeviceFolderItemsListFromCache(FolderReference targetFolder,
                out List<DictationReference> dictationList,
                bool refresh)
        {
            // The out list stays null until an item is added, so a successful call on a folder
            // with no matching files returns true with a null list, not an empty one.
            dictationList = null;

            // All three links of the path chain are needed, because TargetPath.PathIs is the key
            // used both for the folder lookup and for the scan.
            if ((targetFolder == null) || (targetFolder.TargetPath == null) || (targetFolder.TargetPath.PathIs == null))
            {
                Log.Logging.Error(CLASSNAME, "GetDeviceFolderItemsList", ResultCode.InvalidArgument.ToString());
                return false;
            }

            // フォルダの取得
            Folder folder = null;
            // The folder lookup and the optional cache clear run under the root lock, so another
            // thread cannot swap or clear the folder between finding it and emptying its
            // WorkItems.
            lock (FileOperation.Instance.Processor.PCFolderRootSync)
            {
                folder = FileOperation.Instance.Processor.GetFolder(targetFolder.TargetPath.PathIs);
                // A folder without a WorkItems collection is treated as unknown, so the code below
                // scans the disk and caches nothing for it.
                if (folder == null || folder.WorkItems == null)
                {
                    folder = null;
                }
                else if (refresh == true)
                {
                    // With refresh set, the cache is emptied here, so the Count check below finds
                    // zero entries and the folder is rescanned. The rescan then fills the cache
                    // again.
                    lock (folder.workItemSync)
                    {
                        folder.WorkItems.Clear();
                    }
                }
            }

            // キャッシュが存在する場合はキャッシュからデータを取得する。
            if (folder != null && folder.WorkItems.Count > 0)
            {
                // The cache is copied under workItemSync so that a concurrent refresh or fill
                // cannot change WorkItems during the enumeration. Each entry's Value is wrapped in
                // a new DictationReference.
                lock (folder.workItemSync)
                {
                    // WorkItems → DictationReferenceのリストを作成
                    foreach (var item in folder.WorkItems)
                    {
                        // The list is created lazily, which keeps the null-on-empty rule that also
                        // holds for the scan branch.
                        if (dictationList == null)
                        {
                            dictationList = new List<DictationReference>();
                        }
                        dictationList.Add(new DictationReference(item.Value));
                    }
                }
            }
            else
            {
                // フォルダアイテムをスキャンし、WorkItemsPropertyに挿入。
                List<WorkItemProperties> itemList;
                // The scan always passes true for indexmark, so cached items are built by the full
                // property builders and not by the WithoutIndex variants. A failed scan returns
                // false and leaves dictationList null.
                if (GetDeviceFolderItemsList(targetFolder.TargetPath.PathIs, out itemList, true) == false)
                {
                    return false;
                }

                // When the folder is unknown, a throwaway lock object is used. It guards nothing
                // shared, but it lets the same code path run for both cases.
                object itemSync = (folder != null) ? folder.workItemSync : new object();
                lock (itemSync)
                {
                    // The emptiness test is repeated inside workItemSync because another thread
                    // may have filled the cache since the earlier check. In that case these items
                    // are returned but not added a second time.
                    bool addToCache = (folder != null) && (folder.WorkItems.Count == 0);
                    // 戻り値 itemList の各値 -> dictationItem を作成
                    foreach (WorkItemProperties item in itemList)
                    {
                        // リストがnullならばここで作成
                        if (dictationList == null)
                        {
                            dictationList = new List<DictationReference>();
                        }

                        // リストに追加
                        dictationList.Add(new DictationReference(item));

                        // フォルダが存在し、キャッシュが空ならキャッシュに追加
                        if (addToCache)
                        {
                            // Items whose hash key is null or empty still go into the returned
                            // list, but they are left out of the cache, so a later cached read can
                            // return fewer items than this scan.
                            string key = item.GetHashKey();
                            if (!string.IsNullOrEmpty(key))
                            {
                                folder.WorkItems.Add(key, item);
                            }
                        }
                    }
                }
            }

            // Reaching here means success even when no file matched, in which case dictationList
            // is still null.
            return true;
        }
        #endregion

        #region リモートフォルダファイル一覧の取得（既存の機能）

        /// -------------------------------------------------------------------------------
        /// <summary>
        ///     フォルダアイテム一覧(ディクテーション音声データファイルのみ)を取得する </summary>
        /// <param name="folderPath">
        ///     対象フォルダ</param>
        /// <param name="itemList">
        ///     アイテム一覧</param>
        /// <returns>
        ///     true:成功、false:失敗</returns>
        /// -------------------------------------------------------------------------------
        internal static bool GetDeviceFolderItemsList(string folderPath, out List<WorkItemProperties> itemList, bool indexmark)
        {
            // VPN接続しているかでメソッドを呼び分け
            if (FileOperation.Instance.Processor.IsDeviceFolder(folderPath) && RemoteSession.IsVpnMode)
            {
                // The remote listing is used only when the path is a device folder and the session
                // is in VPN mode. A device folder outside VPN mode goes through the local
                // System.IO scan below.
                return GetDeviceFolderItemsList_VPN(folderPath, out itemList, indexmark);
            }
            else
            {
                // This branch also handles any folder that IsDeviceFolder rejects, such as
                // ordinary local or network folders.
                return GetDeviceFolderItemsList_NonVPN(folderPath, out itemList, indexmark);
            }
        }

        /// -------------------------------------------------------------------------------
        /// <summary>
        ///     デバイスフォルダアイテム一覧を取得する( CF のプロパティを使わない場合 )</summary>
        /// <param name="folderPath">
        ///     対象フォルダ</param>
        /// <param name="itemList">
        ///     アイテム一覧</param>
        /// <returns>
        ///     true:成功、false:失敗</returns>
        /// -------------------------------------------------------------------------------
        private static bool GetDeviceFolderItemsList_NonVPN(string folderPath, out List<WorkItemProperties> itemList, bool indexmark)
        {
            // itemList is created before any check, so callers get an empty list, never null, even
            // when the method returns false.
            itemList = new List<WorkItemProperties>();

            if (String.IsNullOrEmpty(folderPath))
            {
                Log.Logging.Error(CLASSNAME, "GetDeviceFolderItemsList_NonVPN", ResultCode.InvalidArgument.ToString());
                return false;
            }

            WorkItemProperties workItem = null;

            // サポートするファイル拡張子の取得
            UsrOtherSettings usrSet = null;
            // The user's additional-format setting decides which extensions are accepted. Without
            // these settings the scan cannot filter and fails.
            FileOperation.Instance.Processor.MyOptionmanager.GetUsrOtherSettings(out usrSet);

            if (usrSet == null)
            {
                Log.Logging.Error(CLASSNAME, "GetDeviceFolderItemsList_NonVPN", "GetUsrOtherSettings");
                return false;
            }

            ArrayList fileExt;
            // The extensions are compared below against FileInfo.Extension in upper case, which
            // includes the leading dot. Entries therefore match only if GetSupportDictationExt
            // stores them in that form, such as ".DSS".
            GetSupportDictationExt(usrSet.strAdditionalFormat, out fileExt);

            // 指定フォルダ確認
            DirectoryInfo dirInfo = null;
            // Building a DirectoryInfo can throw for a malformed path. That case is logged and
            // reported as failure, the same as a missing folder below.
            try
            {
                dirInfo = new DirectoryInfo(folderPath);
            }
            catch (Exception e)
            {
                Log.Logging.Error(CLASSNAME, "GetDeviceFolderItemsList_NonVPN", string.Empty, e);
                return false;
            }
            // A well-formed path that does not exist is a failure. An existing but unreadable
            // folder is handled differently below.
            if (dirInfo.Exists == false)
            {
                Log.Logging.Error(CLASSNAME, "GetDeviceFolderItemsList_NonVPN", ResultCode.FolderNotFound.ToString());
                return false;
            }

            IEnumerable<FileSystemInfo> fileList = null;
            try
            {
                // EnumerateFileSystemInfos returns both files and subfolders. Subfolders are
                // filtered out by the FileInfo type test in the loop.
                fileList = dirInfo.EnumerateFileSystemInfos();
            }
            catch
            {
                fileList = null;
            }
            // If the listing cannot be obtained, the method still returns true with an empty list,
            // so callers see the folder as empty and not as an error.
            if (fileList == null)
            {
                Log.Logging.Error(CLASSNAME, "GetDeviceFolderItemsList_NonVPN", "FileSystemInfo[]が取得できなかった");
                return true;
            }

            // An empty folder is a normal success with an empty list.
            if (fileList.Any() == false)
            {
                Log.Logging.Debug(CLASSNAME, "GetDeviceFolderItemsList_NonVPN", "このフォルダ中に、ファイルあるいはフォルダは存在しない");
                return true;
            }

            // 対応音声データファイルであるかチェックする
            foreach (FileSystemInfo file in fileList)
            {
                // Only plain files with a supported extension are turned into work items.
                // Directories and other extensions fall to the warning branch, so each subfolder
                // is logged as an unsupported extension.
                if ((file is FileInfo) && fileExt.Contains(file.Extension.ToUpper()))
                {
                    // ワークアイテムを作成
                    if (indexmark == true)
                    {
                        // This passes isHeaderError true, so files with no header control, or with
                        // an undefined format together with invalid encryption or zero channels,
                        // produce no work item. It also passes DSSLicenseIDCheck.None, which skips
                        // the license filter, and false for outputManageFile, so no management XML
                        // file is written during a listing.
                        MakeNewDictationProperty(file as FileInfo, out workItem, false, true, DSSLicenseIDCheck.None, false);
                    }
                    else
                    {
                        MakeNewDictationPropertyWithoutIndex(file as FileInfo, out workItem, false, true, false);
                    }

                    // A file whose properties could not be built is logged and skipped. The rest
                    // of the folder is still listed and the method still returns true.
                    if (workItem == null)
                    {
                        Log.Logging.Error(CLASSNAME, "GetDeviceFolderItemsList_NonVPN", "workItemが取得できなかった");
                    }
                    else
                    {
                        // リストに追加
                        itemList.Add(workItem);
                    }
                }
                else
                {
                    // This warning fires once per skipped entry, which includes every subfolder.
                    Log.Logging.Warn(CLASSNAME, "GetDeviceFolderItemsList_NonVPN", "対象外の拡張子");
                }
            }

            return true;
        }

        /// <summary>
        /// デバイスフォルダアイテム一覧を取得する( CF のプロパティを使う場合 )
        /// </summary>
        /// <param name="folderPath">
        /// 対象フォルダ</param>
        /// <param name="itemList">
        /// アイテム一覧</param>
        /// <returns>
        /// true:成功、false:失敗</returns>
        private static bool GetDeviceFolderItemsList_VPN(string folderPath, out List<WorkItemProperties> itemList, bool indexmark)
        {
            // As in the non-VPN path, the out list is always non-null, even on failure.
            itemList = new List<WorkItemProperties>();

            if (String.IsNullOrEmpty(folderPath))
            {
                 Log.Logging.Error(CLASSNAME, "GetDeviceFolderItemsList_VPN", ResultCode.InvalidArgument.ToString());
                 return false;
            }

            // 指定フォルダ確認
            if (!ClientDeviceDirectory.Exists(folderPath))
            {
                // In VPN mode, existence is checked through ClientDeviceDirectory, so the device
                // folder is reached through that remote API and not through System.IO.
                Log.Logging.Error(CLASSNAME, "GetDeviceFolderItemsList_VPN", ResultCode.FolderNotFound.ToString());
                return false;
            }

            // サポートするファイル拡張子の取得
            UsrOtherSettings usrSet = null;
            FileOperation.Instance.Processor.MyOptionmanager.GetUsrOtherSettings(out usrSet);

            if (usrSet == null)
            {
                Log.Logging.Error(CLASSNAME, "GetDeviceFolderItemsList_VPN", "GetUsrOtherSettings");
                return false;
            }

            ArrayList fileExt = null;
            GetSupportDictationExt(usrSet.strAdditionalFormat, out fileExt);

            // Only file names are requested here, so no type test is needed, unlike the
            // FileSystemInfo loop of the non-VPN path.
            string[] fileNames = ClientDeviceDirectory.GetFiles(folderPath);

            foreach (string fileName in fileNames)
            {
                // The extension is taken from the returned name and upper-cased, so the same
                // ".EXT" form is expected in fileExt as in the local scan.
                if (fileExt.Contains(System.IO.Path.GetExtension(fileName).ToUpper()))
                {
                    // ワークアイテムを作成
                    WorkItemProperties workItem = null;
                    if (indexmark == true)
                    {
                        // The device-VPN builders take the path string, because no FileInfo exists
                        // for a remote file.
                        MakeNewDictationProperty_DeviceVpn(fileName, out workItem, true, false);
                    }
                    else
                    {
                        MakeNewDictationPropertyWithoutIndex_DeviceVpn(fileName, out workItem, true, false);
                    }

                    // Unlike the non-VPN path, a file that yields no work item is dropped without
                    // a log entry.
                    if (workItem != null)
                    {
                        // リストに追加
                        itemList.Add(workItem);
                    }
                }
            }

            return true;
        }

        #endregion
        #region （デバイス）フォルダのフラッシュ
        /// <summary>
        /// フォルダ記録情報をフラッシュする
        /// </summary>
        /// <param name="targetFolder">フォルダリファレンスデータ</param>
        /// <returns>ResultCode.SUCCESS:成功</returns>
        internal ResultCode DeviceFlush(FolderReference targetFolder)
        {
            // A reference without a usable path is not an error. Nothing is flushed and SUCCESS is
            // returned.
            ResultCode rc = ResultCode.SUCCESS;
            if (targetFolder != null && targetFolder.TargetPath != null && targetFolder.TargetPath.PathIs != null)
            {
                // The flush works per drive, so the folder path is reduced to its drive path
                // before delegating to the string overload.
                rc = this.DeviceFlush(Path2.GetDrivePath(targetFolder.TargetPath.PathIs));
            }
            return rc;
        }

        /// <summary>
        /// ワークアイテム(ディクテーションファイル)記録領域情報をフラッシュする
        /// </summary>
        /// <param name="workItem">ワークアイテムリファレンスデータ</param>
        /// <returns>ResultCode.SUCCESS:成功</returns>
        internal ResultCode DeviceFlush(WorkItemProperties workItem)
        {
            // This follows the same rule as the folder overload: a missing work item or folder
            // path means nothing to flush and the result is SUCCESS.
            ResultCode rc = ResultCode.SUCCESS;
            if (workItem != null && workItem.FolderPath != null)
            {
                // Only the drive of the item's folder matters, so flushing after one file change
                // flushes the whole volume that holds it.
                rc = this.DeviceFlush(Path2.GetDrivePath(workItem.FolderPath));
            }
            return rc;
        }

        /// <summary>
        /// フォルダ記録情報をフラッシュする
        /// </summary>
        /// <param name="pathRoot">ルートドライブ(または共有フォルダ)のパス</param>
        /// <returns>ResultCode.SUCCESS : 成功</returns>
        internal ResultCode DeviceFlush(string pathRoot)
        {
            ResultCode rc = ResultCode.SUCCESS;

            // A null or empty root is a no-op success, so the two overloads above can pass through
            // whatever GetDrivePath returns without checking it.
            if (pathRoot == null || pathRoot.Length <= 0)
            {
                return rc;
            }

            // デバイスドライブならば
            if (this.IsDeviceFolder(pathRoot) != false)
            {
                // ネットワーク共有フォルダではなく、デバイスのフォルダなら
                if (pathRoot.Substring(0, 1) != @"\")
                {
                    // Only the first character, the drive letter, is passed to the volume flush.
                    // For a root of "E:\" it receives 'E'. Roots beginning with a backslash, such
                    // as network share paths, are never flushed, and any nonzero return is
                    // reported as DeviceFlushVolumeError.
                    if (FileOperationDiskVolumeFlush.Exec(pathRoot[0]) != 0)
                    {
                        rc = ResultCode.DeviceFlushVolumeError;
                    }
                }
            }

            return rc;
        }
        #endregion
        #region デバイスフォルダ情報の取得

        /// <summary>
        /// デバイスフォルダリファレンスデータを取得する
        /// </summary>
        /// <param name="deviceFolderRef">デバイスフォルダリファレンスデータ(返)</param>
        /// <param name="targetFolder">対象フォルダ情報</param>
        /// <returns>ResultCode.SUCCESS : 成功</returns>
        internal ResultCode GetDeviceFolderReference(out FolderReference deviceFolderRef, Folder targetFolder)
        {
            // deviceFolderRef is null on every early return, so callers can test it as well as the
            // result code.
            deviceFolderRef = null;

            if (targetFolder == null)
            {
                return ResultCode.InvalidArgument;
            }

            // The static device list must already hold at least one device. With none attached, no
            // folder can be resolved.
            if (FileOperationProcessor.myDeviceInfo == null || FileOperationProcessor.myDeviceInfo.Count == 0)
            {
                return ResultCode.DeviceNotFound;
            }

            // The device is looked up by the drive part of the folder path, so a folder on a drive
            // that holds no known device fails here.
            var deviceInfoFromDrive = this.GetDeviceInfoFromDrive(Path2.GetDrivePath(targetFolder.TargetPath));
            if (deviceInfoFromDrive == null)
            {
                return ResultCode.DeviceNotFound;
            }

            // FolderType の取得
            UInt32 deviceFolderKind = 0;
            // The folder type becomes a zero-based index, from 0 for FolderA to 6 for FolderG. Any
            // other type stops the method with UnknownFolderType before a reference is created.
            switch (targetFolder.MyFolderType)
            {
                case FolderType.FolderA: deviceFolderKind = 0; break;
                case FolderType.FolderB: deviceFolderKind = 1; break;
                case FolderType.FolderC: deviceFolderKind = 2; break;
                case FolderType.FolderD: deviceFolderKind = 3; break;
                case FolderType.FolderE: deviceFolderKind = 4; break;
                case FolderType.FolderF: deviceFolderKind = 5; break;
                case FolderType.FolderG: deviceFolderKind = 6; break;
                default: return ResultCode.UnknownFolderType;
            }
            List<WorkType> workTypeList = deviceInfoFromDrive.workTypeList;

            // BufferPos の取得
            int bufferPos = GetFolderID(targetFolder.TargetPath);
            // A folder ID of 0 is treated as "no such folder on the device", so 0 can never serve
            // as a valid buffer position.
            if (bufferPos == 0)
            {
                return ResultCode.DeviceNotFound;
            }

            // デバイスフォルダリファレンスデータの生成
            deviceFolderRef = new FolderReference(targetFolder.TargetPath, targetFolder.MyFolderType, bufferPos, true);

            // When no property information and no work-type list have been cached for the device,
            // the folder data is read straight from the storage device. Otherwise the cached
            // information is used.
            if (deviceFolderRef != null)
            {
                if (deviceInfoFromDrive.devicePropertyInfo == null && deviceInfoFromDrive.workTypeList == null)
                {
                    // デバイスから直接取得
                    Device device = this.GetDeviceFromDrive(Path2.GetDrivePath(targetFolder.TargetPath));
                    // The using block releases the storage-device critical section even if
                    // SetFolderInfoFromFolderProperty throws. If the section cannot be entered,
                    // the reference keeps only the values given to its constructor.
                    using (AutoCriticalSection autoCS = new AutoCriticalSection(device, DeviceObjectKind.StorageDevice))
                    {
                        if (autoCS.IsEnable())
                        {
                            // フォルダ情報の設定
                            if (!FileOperationProcessor.SetFolderInfoFromFolderProperty(device.storageDev, 1u + deviceFolderKind, ref deviceFolderRef))
                            {
                                // The direct read takes a one-based kind, hence 1u +
                                // deviceFolderKind. FolderC, for example, is passed as 3 here but
                                // as 2 to the cached overload below.
                                deviceFolderRef = null;
                            }
                        }
                    }
                }
                else
                {
                    // 取得済みのデバイス情報から設定
                    SetFolderInfoFromFolderProperty(deviceInfoFromDrive.devicePropertyInfo, workTypeList, deviceInfoFromDrive.oldDevicePropertyInfo, deviceFolderKind, ref deviceFolderRef);
                }

                // The general data is set on both the direct-read path and the cached path. On the
                // direct path the reference may already be null if the folder information could
                // not be set.
                SetFolderGeneralData(deviceFolderRef, false);
            }

            // SUCCESS is returned even when the direct read cleared deviceFolderRef, so callers
            // must check the reference for null as well as the code.
            return ResultCode.SUCCESS;
        }
        #endregion

        #region 新規ディクテーションプロパティの生成
        /// <summary>
        /// 新規ディクテーションプロパティの生成
        /// この関数では、表示用の情報のみ取得します。
        /// </summary>
        /// <param name="fileInfo">ファイル情報</param>
        /// <param name="workItem">ワークアイテムデータ</param>
        /// <returns>true:成功、false:失敗</returns>
        internal static bool MakeNewDictationProperty(FileInfo fileInfo, out WorkItemProperties workItem, bool outputManageFile)
        {
            // This short overload checks no header errors and uses the MinozaOnly license check
            // through the next overload.
            return FileOperationProcessor.MakeNewDictationProperty(fileInfo, out workItem, outputManageFile, false, false);
        }

        /// <summary>
        /// This middle overload sends its call to the full builder with the MinozaOnly license
        /// filter. So through either short overload, DS2 and DSS files carrying any other license
        /// ID yield no work item.
        /// </summary>
        internal static bool MakeNewDictationProperty(FileInfo fileInfo, out WorkItemProperties workItem, bool outputManageFile, bool isHeaderError, bool isUpdateDownloadDate = false)
        {
            return MakeNewDictationProperty(fileInfo, out workItem, outputManageFile, isHeaderError, DSSLicenseIDCheck.MinozaOnly, isUpdateDownloadDate);
        }

        /// <summary>
        /// This is the main builder. It reads the file's DSS header through DssHeaderControl, fills
        /// a new WorkItemProperties from the header or, when no header info is available, from file
        /// attributes, then adds list-specific defaults and can save the result as a management XML
        /// file.
        /// </summary>
        internal static bool MakeNewDictationProperty(FileInfo fileInfo, out WorkItemProperties workItem, bool outputManageFile, bool isHeaderError, DSSLicenseIDCheck licenseIDCheck, bool isUpdateDownloadDate = false)
        {
            MethodBase methodInfo = System.Reflection.MethodInfo.GetCurrentMethod();
            workItem = null;

            #region フォルダアイテム一覧相当情報を取得するための追加
            FileOperation fileOperations = FileOperation.Instance;
            // A pending abort request stops every new item before any file access and clears the
            // in-progress flag. Every folder scan that uses this builder therefore ends up with no
            // further items once an abort is requested.
            if (fileOperations != null && fileOperations.IsAbortAddDictationProperty)
            {
                fileOperations.IsAddDictationpropertyProcessing = false;
                Log.Logging.Info(methodInfo, "AddDictationpropertyProcessing aborted");
                return false;
            }
            #endregion

            if (fileInfo == null)
            {
                Log.Logging.Error(methodInfo, ResultCode.InvalidArgument.ToString());
                return false;
            }

            if (!fileInfo.Exists)
            {
                Log.Logging.Error(methodInfo, Log.Logging.ResArgs(ResultCode.FileNotFound, "fileInfo.FullName"));
                return false;
            }

            bool res = false;
            bool prevThrowExceptionMode = DssHeaderControl.EnableThrowException;
            // Exceptions from the header library are turned off while the header is read, so
            // header problems show up as a null control or as failed GetHeaderInfo results rather
            // than as throws. The previous mode is saved so it can be put back.
            DssHeaderControl.EnableThrowException = false;
            DssHeaderInfo dssHeaderInfo = default(DssHeaderInfo);
            // A null header control is allowed unless isHeaderError is set. In that case the work
            // item is built from file-system data alone and its FileFormat is Undefined.
            using (DssHeaderControl dssheader = DssHeaderControl.GetHeaderControl(fileInfo.FullName, false))
            {
                #region ヘッダエラー処理
                // With isHeaderError set, a file is rejected when no header control could be made.
                if (isHeaderError)
                {
                    if (dssheader == null)
                    {
                        return false;
                    }
                    // An undefined format alone is accepted. It is rejected only together with an
                    // invalid encryption status or a channel count of zero.
                    if (dssheader.FileFormat == DssFileFormat.Undefined)
                    {
                        if (dssheader.EncryptionStatus == DssEncryptStatus.Invalid
                            || dssheader.QualityDetail.Channels == 0)
                        {
                            return false;
                        }
                    }
                }
                #endregion

                #region ライセンスID処理
                // The license filter applies only to DS2 and DSS formats. Other formats, and a
                // missing header control, pass regardless of the license check mode.
                if (licenseIDCheck != DSSLicenseIDCheck.None && dssheader != null)
                {
                    if (dssheader.FileFormat == DssFileFormat.DS2
                        || dssheader.FileFormat == DssFileFormat.DSS)
                    {
                        // Of the check modes, only MinozaOnly rejects anything here. Any other
                        // non-None mode lets every license ID through.
                        if (licenseIDCheck == DSSLicenseIDCheck.MinozaOnly
                            && dssheader.LicenseID != DssLicenseID.Minoza)
                        {
                            return false;
                        }
                    }
                }
                #endregion

                // The work item is created before the try block. If an exception is caught below,
                // workItem can be non-null while the method returns false, so callers must rely on
                // the return value.
                workItem = new WorkItemProperties(WorkItemKind.Dictation);

                workItem.OptionItemData = new Queue<DssOptionItem>(10);

                if (dssheader != null)
                {
                    workItem.FileFormat = dssheader.FileFormat;
                    if (workItem.FileFormat == DssFileFormat.Undefined
                        && dssheader.EncryptionStatus == DssEncryptStatus.Valid)
                    {
                        // An encrypted file whose header format is undefined gets its format from
                        // its file name instead.
                        workItem.FileFormat = FileOperationUtilities.GetEncryptedFileFormatFromPath(fileInfo.Name);
                    }
                }
                else
                {
                    workItem.FileFormat = DssFileFormat.Undefined;
                }

                try
                {
                    if (dssheader != null)
                    {
                        // プロパティを作成（フォルダアイテムリストのデータ、元データ）
                        // ヘッダがあるかチェックする
                        //
                        if (dssheader.HasHeader && dssheader.GetHeaderInfo(ref dssHeaderInfo) == ResultCode.SUCCESS)
                        {
                            /// ヘッダ情報がある場合
                            /// 
                            DictationProcess process;
                            DictationStatus status;

                            // The process/status conversion differs by whether a management file
                            // will be written, so the same header words can map to different
                            // states in the two modes.
                            if (outputManageFile)
                            {
                                FileOperationUtilities.ConvertDictationProcessStatus(dssHeaderInfo.ProcessWord, dssHeaderInfo.StatusWord, out process, out status);
                            }
                            else
                            {
                                FileOperationUtilities.ConvertDictationProcessStatusWithoutManagefile(dssHeaderInfo.ProcessWord, dssHeaderInfo.StatusWord, out process, out status);
                            }

                            workItem.AuthorID = dssHeaderInfo.AuthorID;
                            workItem.CompletedDate = dssHeaderInfo.RecEndDateTime;
                            workItem.CreatedDate = dssHeaderInfo.RecStartDateTime;
                            workItem.DictationProcess = process;
                            workItem.DictationStatus = status;
                            if (dssHeaderInfo.IndexMarks != null && dssHeaderInfo.IndexMarks.Length > 0)
                            {
                                // Index marks are copied only when present, so IndexMark keeps the
                                // constructor's value when the header has none.
                                workItem.IndexMark = new List<int>(dssHeaderInfo.IndexMarks);
                            }
                            // The locked state comes from the header attribute flag here, but from
                            // the file's read-only flag in the no-header branch.
                            workItem.IsLocked = dssHeaderInfo.AttributeFlag == DssAttributeFlag.Locked;
                            workItem.LicenseID = dssHeaderInfo.LicenseID;
                            workItem.ObjectWord = dssHeaderInfo.ObjectWord;
                            workItem.PriorityLevel = dssHeaderInfo.PriorityLevel;
                            workItem.TypistID = dssHeaderInfo.TypistID;
                            workItem.JobNumber = dssHeaderInfo.JobNumber;
                        }
                        else
                        {
                            // RecTimeLength is used as milliseconds. A value of 90000, for
                            // example, gives a 90-second span, so CompletedDate is set 1 minute 30
                            // seconds after the file's last write time.
                            TimeSpan recTime = new TimeSpan(0, 0, 0, 0, dssheader.RecTimeLength);

                            workItem.CreatedDate = fileInfo.LastWriteTime;
                            workItem.CompletedDate = workItem.CreatedDate + recTime;
                            workItem.DictationProcess = DictationProcess.New;
                            workItem.DictationStatus = DictationStatus.Finished;
                            workItem.IsLocked = fileInfo.IsReadOnly;
                            workItem.PriorityLevel = 7;
                        }

                        workItem.RecordingTime = dssheader.RecTimeLength;
                        workItem.IsEncrypted = dssheader.EncryptionStatus == DssEncryptStatus.Valid;

                        // Setting IsReadOnly changes the file on disk to match IsLocked. A
                        // failure, such as on a write-protected medium, is only logged at debug
                        // level and does not fail the build.
                        try
                        {
                            // ワークアイテム、ファイルのロック状態を統一する
                            fileInfo.IsReadOnly = workItem.IsLocked;
                        }
                        catch (Exception ex)
                        {
                            Log.Logging.Debug(methodInfo, string.Empty, ex);
                        }

                        // プロパティを作成（ヘッダ情報で取得できるデータ）							
                        workItem.Notes = dssheader.Notes;
                        workItem.PlaybackPosition = dssheader.PlaybackPosition;
                        workItem.PriorityStatus = dssheader.PriorityStatus;
                        workItem.QualityDetail = dssheader.QualityDetail;

                        // optionItemDataの変換
                        FileOperationUtilities.GetOptionItemData(dssheader.OptionItems, workItem);

                        workItem.WorkTypeID = dssheader.WorkTypeID;

                        // 録音見出し情報を記録
                        DssHeaderVerbalComments comments = dssheader.VerbalComments;
                        // The verbal comments are copied into a new list, so later changes to the
                        // work item's list do not reach the header object's Items collection.
                        workItem.VerbalComment = new List<DssVerbalComment>(comments.Items);

                        // 自動音声認識予約フラグを取得
                        if (dssheader.AutoVoiceRecognition == SpeechRecognitionResvMode.Yes)
                        {
                            // 自動音声認識予約設定有り
                            workItem.EnablesAutoVoiceRecognition = true;
                        }
                        else
                        {
                            // 自動音声認識予約設定無し
                            workItem.EnablesAutoVoiceRecognition = false;
                        }
                    }
                    #region プロパティを作成（フォルダアイテムリスト特有データ、サーバHDDフォルダの場合は仮のデータ）							
                    // These fields are filled whether or not a header was read. Author is always
                    // the current machine and user, and never a value from the file.
                    workItem.Author = new UserInfo(Environment.MachineName, Environment.UserName);
                    workItem.BackupDate = DateTime.MinValue;
                    workItem.DeletedDate = DateTime.MinValue;
                    // With isUpdateDownloadDate set, the download date is the time of this call.
                    // Otherwise it is the file's creation time.
                    if (isUpdateDownloadDate)
                    {
                        workItem.DownloadDate = DateTime.Now;
                    }
                    else
                    {
                        workItem.DownloadDate = fileInfo.CreationTime;
                    }
                    workItem.LastMovedDate = DateTime.Now;
                    workItem.EditHistory = null;
                    workItem.FileName = fileInfo.Name;
                    workItem.FileSize = fileInfo.Length;
                    // The folder path is everything before the last directory separator, so the file
                    // name is assumed to come after one.
                    workItem.FolderPath = fileInfo.FullName.Substring(0, fileInfo.FullName.LastIndexOf(Path.DirectorySeparatorChar));
                    // A new GUID is made on every call, so building properties twice for the same
                    // file gives two different identities.
                    workItem.GUID = Guid.NewGuid();
                    workItem.InstructionCommentName = "";
                    workItem.LinkFilePath = "";
                    workItem.VRWorkDoc = "";
                    workItem.OriginalLocation = "";
                    workItem.TranscriptionCompletedDate = DateTime.MinValue;
                    workItem.Transcriptionist = null;
                    workItem.TranscriptionStartedDate = DateTime.MinValue;
                    workItem.TranscriptionDuration = 0;
                    // This is derived from DictationProcess, so it must stay after the header
                    // fields are set. It reads the process before the None fix-up below.
                    workItem.VoiceRecognition = (workItem.DictationProcess == DictationProcess.Applied);
                    workItem.RecognitionDone = false;
                    workItem.IsAdaptationData = false;
                    #endregion

                    #region ワークアイテム情報の状態チェック

                    //-----------------------
                    // ワークアイテム情報の状態をチェックする
                    //
                    // ※ヘッダ情報が破損している場合は「処理:新規」、
                    //	状態情報は「中断」を補って返しているため、ここで上書きする
                    //
                    if (workItem.DictationProcess == DictationProcess.None || workItem.DictationStatus == DictationStatus.None)
                    {
                        // Items with a None process or status are normalized to New and Finished.
                        // This also covers a missing header control, where neither field was set
                        // above.
                        workItem.DictationProcess = DictationProcess.New;
                        workItem.DictationStatus = DictationStatus.Finished;
                    }
                    #endregion

                    // サーバ側HDDフォルダの場合
                    if (Folder.IsNetworkFolder(workItem.FolderPath) == true)
                    {
                        // Only network folders change Location. For all other folders it keeps the
                        // value set by the WorkItemProperties constructor.
                        workItem.Location = LocationStatus.Server;
                    }

                    // res is set before the management file is written, so if SaveAll throws, the
                    // exception is logged but the method still returns true.
                    res = true;
                    // The throw mode is restored at this point, before the XML write.
                    DssHeaderControl.EnableThrowException = prevThrowExceptionMode;

                    if (outputManageFile)
                    {
                        // 管理ファイルへの出力
                        DictationXML itemXML = new DictationXML(fileInfo.FullName, workItem.ObjectKind);

                        // The management file is locked around SaveAll so that the whole work item
                        // is written as one update.
                        itemXML.Lock();
                        itemXML.SaveAll(workItem);
                        itemXML.Unlock();
                    }

                }
                catch (Exception ex)
                {
                    // Any exception while filling the work item ends here. res then stays false,
                    // unless the failure came from the management file write.
                    Log.Logging.Error(methodInfo, string.Empty, ex);
                }

                // Returning inside the using block still disposes the header control, as do the
                // early returns above.
                return res;
            }
        }
        /// <summary>
        /// This overload does the same as the main builder, and adds two things: it stores the
        /// given password on the work item, and isUpdateBackupDateDate can set BackupDate from the
        /// file's creation time.
        /// </summary>
        internal static bool MakeNewDictationProperty(FileInfo fileInfo, out WorkItemProperties workItem, bool outputManageFile, bool isHeaderError, DSSLicenseIDCheck licenseIDCheck, string password, bool isUpdateBackupDateDate = false, bool isUpdateDownloadDate = false)
        {
            MethodBase methodInfo = System.Reflection.MethodInfo.GetCurrentMethod();
            workItem = null;

            #region フォルダアイテム一覧相当情報を取得するための追加
            FileOperation fileOperations = FileOperation.Instance;
            if (fileOperations != null && fileOperations.IsAbortAddDictationProperty)
            {
                fileOperations.IsAddDictationpropertyProcessing = false;
                Log.Logging.Info(methodInfo, "AddDictationpropertyProcessing aborted");
                return false;
            }
            #endregion

            if (fileInfo == null)
            {
                Log.Logging.Error(methodInfo, ResultCode.InvalidArgument.ToString());
                return false;
            }

            if (!fileInfo.Exists)
            {
                Log.Logging.Error(methodInfo, Log.Logging.ResArgs(ResultCode.FileNotFound, "fileInfo.FullName"));
                return false;
            }

            bool res = false;
            bool prevThrowExceptionMode = DssHeaderControl.EnableThrowException;
            DssHeaderControl.EnableThrowException = false;
            DssHeaderInfo dssHeaderInfo = default(DssHeaderInfo);
            // The header is opened the same way as in the main builder, so the header-error and
            // license rules above apply here unchanged.
            using (DssHeaderControl dssheader = DssHeaderControl.GetHeaderControl(fileInfo.FullName, false))
            {
                #region ヘッダエラー処理
                if (isHeaderError)
                {
                    if (dssheader == null)
                    {
                        return false;
                    }
                    if (dssheader.FileFormat == DssFileFormat.Undefined)
                    {
                        if (dssheader.EncryptionStatus == DssEncryptStatus.Invalid
                            || dssheader.QualityDetail.Channels == 0)
                        {
                            return false;
                        }
                    }
                }
                #endregion

                #region ライセンスID処理
                if (licenseIDCheck != DSSLicenseIDCheck.None && dssheader != null)
                {
                    if (dssheader.FileFormat == DssFileFormat.DS2
                        || dssheader.FileFormat == DssFileFormat.DSS)
                    {
                        if (licenseIDCheck == DSSLicenseIDCheck.MinozaOnly
                            && dssheader.LicenseID != DssLicenseID.Minoza)
                        {
                            return false;
                        }
                    }
                }
                #endregion

                workItem = new WorkItemProperties(WorkItemKind.Dictation);

                workItem.OptionItemData = new Queue<DssOptionItem>(10);

                if (dssheader != null)
                {
                    workItem.FileFormat = dssheader.FileFormat;
                    if (workItem.FileFormat == DssFileFormat.Undefined
                        && dssheader.EncryptionStatus == DssEncryptStatus.Valid)
                    {
                        workItem.FileFormat = FileOperationUtilities.GetEncryptedFileFormatFromPath(fileInfo.Name);
                    }
                }
                else
                {
                    workItem.FileFormat = DssFileFormat.Undefined;
                }

                try
                {
                    if (dssheader != null)
                    {
                        // プロパティを作成（フォルダアイテムリストのデータ、元データ）
                        // ヘッダがあるかチェックする
                        //
                        if (dssheader.HasHeader && dssheader.GetHeaderInfo(ref dssHeaderInfo) == ResultCode.SUCCESS)
                        {
                            /// ヘッダ情報がある場合
                            /// 
                            DictationProcess process;
                            DictationStatus status;

                            if (outputManageFile)
                            {
                                FileOperationUtilities.ConvertDictationProcessStatus(dssHeaderInfo.ProcessWord, dssHeaderInfo.StatusWord, out process, out status);
                            }
                            else
                            {
                                FileOperationUtilities.ConvertDictationProcessStatusWithoutManagefile(dssHeaderInfo.ProcessWord, dssHeaderInfo.StatusWord, out process, out status);
                            }

                            workItem.AuthorID = dssHeaderInfo.AuthorID;
                            workItem.CompletedDate = dssHeaderInfo.RecEndDateTime;
                            workItem.CreatedDate = dssHeaderInfo.RecStartDateTime;
                            workItem.DictationProcess = process;
                            workItem.DictationStatus = status;
                            if (dssHeaderInfo.IndexMarks != null && dssHeaderInfo.IndexMarks.Length > 0)
                            {
                                workItem.IndexMark = new List<int>(dssHeaderInfo.IndexMarks);
                            }
                            workItem.IsLocked = dssHeaderInfo.AttributeFlag == DssAttributeFlag.Locked;
                            workItem.LicenseID = dssHeaderInfo.LicenseID;
                            workItem.ObjectWord = dssHeaderInfo.ObjectWord;
                            workItem.PriorityLevel = dssHeaderInfo.PriorityLevel;
                            workItem.TypistID = dssHeaderInfo.TypistID;
                            workItem.JobNumber = dssHeaderInfo.JobNumber;
                        }
                        else
                        {
                            TimeSpan recTime = new TimeSpan(0, 0, 0, 0, dssheader.RecTimeLength);

                            workItem.CreatedDate = fileInfo.LastWriteTime;
                            workItem.CompletedDate = workItem.CreatedDate + recTime;
                            workItem.DictationProcess = DictationProcess.New;
                            workItem.DictationStatus = DictationStatus.Finished;
                            workItem.IsLocked = fileInfo.IsReadOnly;
                            workItem.PriorityLevel = 7;
                        }

                        workItem.RecordingTime = dssheader.RecTimeLength;
                        workItem.IsEncrypted = dssheader.EncryptionStatus == DssEncryptStatus.Valid;
                        // The password is stored only when a header control exists. Otherwise
                        // EncryptionPassword keeps the constructor's value.
                        workItem.EncryptionPassword = password;

                        try
                        {
                            // ワークアイテム、ファイルのロック状態を統一する
                            fileInfo.IsReadOnly = workItem.IsLocked;
                        }
                        catch (Exception ex)
                        {
                            Log.Logging.Debug(methodInfo, string.Empty, ex);
                        }

                        // プロパティを作成（ヘッダ情報で取得できるデータ）							
                        workItem.Notes = dssheader.Notes;
                        workItem.PlaybackPosition = dssheader.PlaybackPosition;
                        workItem.PriorityStatus = dssheader.PriorityStatus;
                        workItem.QualityDetail = dssheader.QualityDetail;

                        // optionItemDataの変換
                        FileOperationUtilities.GetOptionItemData(dssheader.OptionItems, workItem);

                        workItem.WorkTypeID = dssheader.WorkTypeID;

                        // 録音見出し情報を記録
                        DssHeaderVerbalComments comments = dssheader.VerbalComments;
                        workItem.VerbalComment = new List<DssVerbalComment>(comments.Items);

                        // 自動音声認識予約フラグを取得
                        if (dssheader.AutoVoiceRecognition == SpeechRecognitionResvMode.Yes)
                        {
                            // 自動音声認識予約設定有り
                            workItem.EnablesAutoVoiceRecognition = true;
                        }
                        else
                        {
                            // 自動音声認識予約設定無し
                            workItem.EnablesAutoVoiceRecognition = false;
                        }
                    }
                    #region プロパティを作成（フォルダアイテムリスト特有データ、サーバHDDフォルダの場合は仮のデータ）							
                    workItem.Author = new UserInfo(Environment.MachineName, Environment.UserName);
                    // With isUpdateBackupDateDate set, BackupDate takes the file's creation time,
                    // the same source the download date uses when isUpdateDownloadDate is false.
                    // Otherwise BackupDate is DateTime.MinValue, as in the main builder.
                    if (isUpdateBackupDateDate)
                    {
                        workItem.BackupDate = fileInfo.CreationTime;
                    }
                    else
                    {
                        workItem.BackupDate = DateTime.MinValue;
                    }
                    workItem.DeletedDate = DateTime.MinValue;
                    if (isUpdateDownloadDate)
                    {
                        workItem.DownloadDate = DateTime.Now;
                    }
                    else
                    {
                        workItem.DownloadDate = fileInfo.CreationTime;
                    }
                    workItem.LastMovedDate = DateTime.Now;
                    workItem.EditHistory = null;
                    workItem.FileName = fileInfo.Name;
                    workItem.FileSize = fileInfo.Length;
                    // As in the main builder, the folder path is the text before the last
                    // directory separator in the full name.
                    workItem.FolderPath = fileInfo.FullName.Substring(0, fileInfo.FullName.LastIndexOf(Path.DirectorySeparatorChar));
                    workItem.GUID = Guid.NewGuid();
                    workItem.InstructionCommentName = "";
                    workItem.LinkFilePath = "";
                    workItem.VRWorkDoc = "";
                    workItem.OriginalLocation = "";
                    workItem.TranscriptionCompletedDate = DateTime.MinValue;
                    workItem.Transcriptionist = null;
                    workItem.TranscriptionStartedDate = DateTime.MinValue;
                    workItem.TranscriptionDuration = 0;
                    workItem.VoiceRecognition = (workItem.DictationProcess == DictationProcess.Applied);
                    workItem.RecognitionDone = false;
                    workItem.IsAdaptationData = false;
                    #endregion

                    #region ワークアイテム情報の状態チェック

                    //-----------------------
                    // ワークアイテム情報の状態をチェックする
                    //
                    // ※ヘッダ情報が破損している場合は「処理:新規」、
                    //	状態情報は「中断」を補って返しているため、ここで上書きする
                    //
                    if (workItem.DictationProcess == DictationProcess.None || workItem.DictationStatus == DictationStatus.None)
                    {
                        workItem.DictationProcess = DictationProcess.New;
                        workItem.DictationStatus = DictationStatus.Finished;
                    }
                    #endregion

                    // サーバ側HDDフォルダの場合
                    if (Folder.IsNetworkFolder(workItem.FolderPath) == true)
                    {
                        workItem.Location = LocationStatus.Server;
                    }

                    // As in the main builder, success is recorded before the management file is
                    // written, so a failure in that write still returns true.
                    res = true;
                    DssHeaderControl.EnableThrowException = prevThrowExceptionMode;

                    if (outputManageFile)
                    {
                        // 管理ファイルへの出力
                        DictationXML itemXML = new DictationXML(fileInfo.FullName, workItem.ObjectKind);

                        itemXML.Lock();
                        itemXML.SaveAll(workItem);
                        itemXML.Unlock();
                    }

                }
                catch (Exception ex)
                {
                    Log.Logging.Error(methodInfo, string.Empty, ex);
                }

                // As in the main builder, a false result can come with a non-null workItem if an
                // exception was caught after it was created.
                return res;
            }
        }
        #endregion
    }
}
