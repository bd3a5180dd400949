/*
 * Turns folder-added, folders-deleted and items-changed notices into info log lines under the
 * class name, sending nothing to another process and keeping no state between calls.
 */
using DSS.FileOperationLib.Log;

namespace DSS.FileOperationLib
{
    /// <summary>
    /// フォルダやアイテムの変更を他のプロセスへ知らせる同期通知。
    /// 同じフォルダを見るプロセスはこのプログラムの他にないので、通知はログに残す。
    /// </summary>
    internal class SyncNotify
    {
        private const string CLASSNAME = "SyncNotify";

        /// <summary>フォルダ追加の通知</summary>
        internal void AddFolderNotice()
        {
            Logging.Info(CLASSNAME, "AddFolderNotice", "folder added");
        }

        /// <summary>フォルダ削除の通知</summary>
        internal void DeleteFolderNotice(System.Collections.Generic.List<DSS.FolderLib.FolderReference> folders)
        {
            // A null list is logged as zero folders rather than failing.
            Logging.Info(CLASSNAME, "DeleteFolderNotice", "folders deleted: " + (folders == null ? 0 : folders.Count));
        }

        /// <summary>アイテム変更の通知</summary>
        internal void ChangedItemNotice()
        {
            Logging.Info(CLASSNAME, "ChangedItemNotice", "items changed");
        }
    }
}
