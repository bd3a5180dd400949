/*
 * Collects the files to download, either from the given dictation references or, when none are
 * given, from the files directly inside each existing source folder. Each file is then copied into
 * the first destination folder. An original is deleted only after its own copy succeeds, and only
 * when deletion is requested and data-loss prevention is off.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DSS.FileOperationLib.CommandParams;
using DSS.FolderLib;

namespace DSS.FileOperationLib.CommandProc
{
    /// <summary>
    /// デバイスのフォルダからPCのフォルダへディクテーションをダウンロードする。
    /// 原本削除の指定があり、データ消失防止が無効なら元ファイルを削除する。
    /// </summary>
    internal class DownloadDictationCommand : FileCommand
    {
        internal DownloadDictationCommand(DateTime started, AsyncCommand command) : base(started, command)
        {
        }

        protected override ResultCode Execute(object param)
        {
            DownloadDictationParam p = (DownloadDictationParam)param;
            // Only the first destination folder is used, so at least one is required.
            if (p.DestFolderList.Count == 0)
            {
                return ResultCode.ERR_CD_FOP_INVALID_PARAM;
            }
            List<string> files = new List<string>();
            if (p.DictationList != null)
            {
                p.DictationList.ForEach(d => files.Add(d.FilePath));
            }
            else
            {
                foreach (FolderReference src in p.SourceFolderList)
                {
                    if (Directory.Exists(src.TargetPath.PathIs))
                    {
                        files.AddRange(Directory.GetFiles(src.TargetPath.PathIs));
                    }
                }
            }
            // For example, OriginalDelete true with DataLossPrevention true keeps every original.
            bool deleteOriginal = p.OriginalDelete && !p.DataLossPrevention;
            string dest = p.DestFolderList[0].TargetPath.PathIs;
            return ForEachFile(files, f =>
            {
                // Overwrite is allowed only for the copy effect. The move flag is always false, so
                // any removal of the source comes from the delete step below.
                if (TransferFile(f, dest, false, p.Effect == CopyEffect.EFFECT_COPY) == null)
                {
                    return false;
                }
                if (deleteOriginal)
                {
                    DeleteFile(f);
                }
                return true;
            });
        }
    }
}
