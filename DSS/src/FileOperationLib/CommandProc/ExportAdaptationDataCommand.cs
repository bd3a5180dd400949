/*
 * Copies a dictation's audio file and its linked file into a destination folder, replacing
 * same-named files that are already there.
 */
using System;
using System.IO;
using DSS.FileOperationLib.CommandParams;

namespace DSS.FileOperationLib.CommandProc
{
    /// <summary>
    /// 音声とその清書文書を適応データとしてフォルダへ書き出す
    /// </summary>
    internal class ExportAdaptationDataCommand : FileCommand
    {
        internal ExportAdaptationDataCommand(DateTime started) : base(started, AsyncCommand.ExportAdaptationData)
        {
        }

        protected override ResultCode Execute(object param)
        {
            ExportAdaptationDataParam p = (ExportAdaptationDataParam)param;
            if (p.SourceDictationRef == null)
            {
                return ResultCode.ERR_CD_FOP_INVALID_PARAM;
            }
            string[] files = { p.SourceDictationRef.FilePath, p.SourceDictationRef.LinkFilePath };
            // A path that is empty or names no existing file counts as success, so a dictation
            // without a linked file still exports. Only a failed copy makes the result FAILED.
            return ForEachFile(files, f => string.IsNullOrEmpty(f) || !File.Exists(f) || TransferFile(f, p.DestFolderPath, false, true) != null);
        }
    }
}
