/*
 * Keeps the list of configured folders and answers questions about it: lookup by path or by kind,
 * the outermost configured folder that holds a path, and removal of a folder with or without the
 * entries below it. Path matching ignores letter case and treats a trailing separator as absent,
 * and containment is tested on whole path segments by appending one separator. Which kinds may
 * hold custom folders or subfolders is fixed by switch and comparison on the folder kind. A static
 * helper copies lock settings between two option entries by reflection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DSS.CommonGUILib;
using OptionManagement;

namespace DSS.FolderLib
{
    /// <summary>
    /// フォルダ構成(フォルダの種類とパス、サブフォルダ)の管理
    /// </summary>
    public class FolderDesignFacade
    {
        /// <summary>
        /// Entries in the order they were added; lookup by kind returns the first entry of that
        /// kind.
        /// </summary>
        private readonly List<FolderManageInfo> folders = new List<FolderManageInfo>();

        /// <summary>
        /// サブフォルダへ親フォルダのロック設定を写す
        /// </summary>
        public static void CopyLockSettingForSubfolder(CfgFdFolder source, ref CfgFdFolder dest, bool overwrite)
        {
            if (source == null || dest == null)
            {
                return;
            }
            // Every public property that can be read and written and whose name contains "Lock" in
            // any case is copied; every other setting of dest stays as it was.
            foreach (var property in typeof(CfgFdFolder).GetProperties().Where(p => p.CanRead && p.CanWrite && p.Name.IndexOf("Lock", StringComparison.OrdinalIgnoreCase) >= 0))
            {
                property.SetValue(dest, property.GetValue(source));
            }
        }

        /// <summary>フォルダ(とそのサブフォルダ)を構成から外す</summary>
        public ResultCode RemoveFolder(string folderPath, bool keepSubFolders)
        {
            FolderManageInfo info = GetFolder(folderPath);
            if (info == null)
            {
                return ResultCode.FolderNotFound;
            }
            folders.Remove(info);
            if (!keepSubFolders)
            {
                // Appending the separator keeps sibling folders out: removing C:\A also drops
                // C:\A\B but not C:\AB.
                string prefix = info.FolderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
                folders.RemoveAll(f => f.FolderPath.StartsWith(prefix, StringComparison.OrdinalIgnoreCase));
            }
            return ResultCode.SUCCESS;
        }

        /// <summary>種類のフォルダにカスタムフォルダを作れるか</summary>
        public bool IsEnableCustomFolder(FolderType folderType)
        {
            return folderType == FolderType.PCRoot || folderType == FolderType.DictationTray || folderType == FolderType.DocumentTray;
        }

        /// <summary>種類のフォルダにサブフォルダを作れるか</summary>
        public bool IsEnableSubFolder(FolderType folderType)
        {
            // Every kind not listed, custom folders among them, may hold subfolders.
            switch (folderType)
            {
                case FolderType.PCRoot:
                case FolderType.DeviceManager:
                case FolderType.DeviceRoot:
                case FolderType.DictationTray:
                case FolderType.DocumentTray:
                case FolderType.RecycleBox:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// パスを含む最上位の構成フォルダ(なく、作成指定があれば、そのパスで登録する)
        /// </summary>
        public FolderManageInfo GetBaseFolder(string folderPath, bool create)
        {
            // Normalizing to exactly one trailing separator lets C:\A match a configured C:\A\
            // while C:\AB does not match C:\A.
            string target = folderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // Among the configured folders that equal or contain the path, the shortest path is
            // the outermost: with C:\A and C:\A\B configured, C:\A\B\C yields C:\A.
            FolderManageInfo info = folders
                .Where(f => target.StartsWith(f.FolderPath.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                .OrderBy(f => f.FolderPath.Length)
                .FirstOrDefault();
            if (info == null && create)
            {
                // The new entry keeps the path as given, not the normalized form, and is always
                // typed CustomFolder.
                info = new FolderManageInfo { FolderPath = folderPath, InnerType = FolderType.CustomFolder };
                folders.Add(info);
            }
            return info;
        }

        /// <summary>パスの構成フォルダ</summary>
        public FolderManageInfo GetFolder(string folderPath)
        {
            // A null path is compared as empty; when several entries match, the first wins.
            return folders.FirstOrDefault(f => string.Equals(f.FolderPath.TrimEnd(Path.DirectorySeparatorChar), (folderPath ?? string.Empty).TrimEnd(Path.DirectorySeparatorChar), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>種類の構成フォルダ</summary>
        public FolderManageInfo GetFolder(FolderType folderType)
        {
            return folders.FirstOrDefault(f => f.InnerType == folderType);
        }
    }
}
