/*
 * Collects the file paths of the given dictations and then the extra file list into one list. It
 * then copies or moves each file to the destination folder's path, following the requested copy
 * effect.
 */
using System;
using System.Collections.Generic;
using DSS.FileOperationLib.CommandParams;

namespace DSS.FileOperationLib.CommandProc
{
    /// <summary>
    /// PCのディクテーションとファイルをデバイスのフォルダへアップロードする
    /// </summary>
    internal class UploadDictationCommand : FileCommand
    {
        internal UploadDictationCommand(DateTime started) : base(started, AsyncCommand.UploadToDevice)
        {
        }

        protected override ResultCode Execute(object param)
        {
            UploadDictationParam p = (UploadDictationParam)param;
            List<string> files = new List<string>();
            // Either list may be null. Dictation paths are added first, so they are transferred
            // before the plain files.
            if (p.DictationList != null)
            {
                p.DictationList.ForEach(d => files.Add(d.FilePath));
            }
            if (p.FileList != null)
            {
                files.AddRange(p.FileList);
            }
            // With EFFECT_NONE nothing is copied or moved, and the command still reports SUCCESS.
            if (p.Effect == CopyEffect.EFFECT_NONE)
            {
                return ResultCode.SUCCESS;
            }
            string dest = p.DestFolder.TargetPath.PathIs;
            // The move flag is true only for EFFECT_MOVE. A file counts as done when TransferFile
            // returns a non-null result.
            return ForEachFile(files, f => TransferFile(f, dest, p.Effect == CopyEffect.EFFECT_MOVE, false) != null);
        }
    }
}
