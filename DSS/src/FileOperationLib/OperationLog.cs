/*
 * Writes one Info log line per user action on an item. Each line carries the calling method's name
 * and an "args:" list with the item's file path and, for create and move, the folder paths.
 */
using DSS.DictationLib;
using DSS.FileOperationLib.Log;
using DSS.FolderLib;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// 利用者の操作をログに残す
    /// </summary>
    internal class OperationLog
    {
        private const string CLASSNAME = "OperationLog";

        /// <summary>
        /// A null folder becomes an empty string, so its slot in the argument list is still present
        /// but blank; for example a move with no destination logs "args: C:\x.dss, C:\in, ".
        /// </summary>
        private static string PathOf(Folder folder)
        {
            return folder == null ? string.Empty : folder.TargetPath;
        }

        /// <summary>アイテムをロックした</summary>
        internal void ItemLocked(WorkItemProperties item)
        {
            Logging.Info(CLASSNAME, "ItemLocked", Logging.Args(item.FilePath));
        }

        /// <summary>アイテムのロックを外した</summary>
        internal void ItemUnlocked(WorkItemProperties item)
        {
            Logging.Info(CLASSNAME, "ItemUnlocked", Logging.Args(item.FilePath));
        }

        /// <summary>アイテムを移動した</summary>
        internal void ItemMoved(WorkItemProperties item, Folder srcFolder, Folder destFolder)
        {
            // Arguments are logged in order: item path, then source folder, then destination
            // folder.
            Logging.Info(CLASSNAME, "ItemMoved", Logging.Args(item.FilePath, PathOf(srcFolder), PathOf(destFolder)));
        }

        /// <summary>アイテムを作成した</summary>
        internal void ItemCreated(WorkItemProperties item, Folder folder)
        {
            Logging.Info(CLASSNAME, "ItemCreated", Logging.Args(item.FilePath, PathOf(folder)));
        }

        /// <summary>アイテムを音声認識付きで作成した</summary>
        internal void ItemCreatedWithVRE(WorkItemProperties item, Folder folder)
        {
            Logging.Info(CLASSNAME, "ItemCreatedWithVRE", Logging.Args(item.FilePath, PathOf(folder)));
        }

        /// <summary>アイテムを編集した</summary>
        internal void ItemEdited(WorkItemProperties item)
        {
            Logging.Info(CLASSNAME, "ItemEdited", Logging.Args(item.FilePath));
        }

        /// <summary>アイテムを音声認識付きで編集した</summary>
        internal void ItemEditedWithVRE(WorkItemProperties item)
        {
            Logging.Info(CLASSNAME, "ItemEditedWithVRE", Logging.Args(item.FilePath));
        }

        /// <summary>アイテムを復号した</summary>
        internal void ItemDecrypted(WorkItemProperties item)
        {
            Logging.Info(CLASSNAME, "ItemDecrypted", Logging.Args(item.FilePath));
        }
    }
}
