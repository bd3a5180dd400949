/*
 * Copies each listed source file into the destination folder's path and, when OriginalDelete is
 * set, deletes that source once its own transfer has succeeded. The result of ForEachFile over the
 * source list becomes the command's result.
 */
using System;
using DSS.FileOperationLib.CommandParams;

namespace DSS.FileOperationLib.CommandProc
{
    /// <summary>
    /// ファイルをフォルダへ取り込む。原本削除の指定があれば元ファイルを削除する。
    /// </summary>
    internal class ImportDictationCommand : FileCommand
    {
        internal ImportDictationCommand(DateTime started) : base(started, AsyncCommand.ImportFile)
        {
        }

        protected override ResultCode Execute(object param)
        {
            ImportDictationParam p = (ImportDictationParam)param;
            string dest = p.DestFolder.TargetPath.PathIs;
            return ForEachFile(p.SourceFileList, f =>
            {
                // A null from TransferFile makes the callback return false and leaves that source
                // file where it is. The third argument is false here, where UploadDictationCommand
                // passes its move flag.
                if (TransferFile(f, dest, false, false) == null)
                {
                    return false;
                }
                if (p.OriginalDelete)
                {
                    DeleteFile(f);
                }
                return true;
            });
        }
    }
}
