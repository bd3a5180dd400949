/*
 * Copies or moves each listed source file into the destination folder through the shared transfer
 * helper, and reports FAILED if any single file is not transferred.
 */
using System;
using DSS.FileOperationLib.CommandParams;

namespace DSS.FileOperationLib.CommandProc
{
    /// <summary>
    /// ファイルをフォルダへコピー(移動効果なら移動)する
    /// </summary>
    internal class CopyDictationCommand : FileCommand
    {
        internal CopyDictationCommand(DateTime started, AsyncCommand command) : base(started, command)
        {
        }

        protected override ResultCode Execute(object param)
        {
            CopyDictationParam p = (CopyDictationParam)param;
            // A none effect ends the command at once with SUCCESS, and no file is touched.
            if (p.CopyEffect == CopyEffect.EFFECT_NONE)
            {
                return ResultCode.SUCCESS;
            }
            string dest = p.DestFolder.TargetPath.PathIs;
            // Overwrite is never allowed, so a name clash in the destination fails that file. The
            // move flag is set only for the move effect.
            return ForEachFile(p.SourceFileList, f => TransferFile(f, dest, p.CopyEffect == CopyEffect.EFFECT_MOVE, false) != null);
        }
    }
}
