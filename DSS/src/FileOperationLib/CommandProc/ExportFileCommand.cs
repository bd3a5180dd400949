/*
 * Copies the listed dictation files and then the document files into a destination folder,
 * deleting each original afterwards when OriginalDelete is set. Each file is handled on its own,
 * so one failure does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DSS.FileOperationLib.CommandParams;

namespace DSS.FileOperationLib.CommandProc
{
    /// <summary>
    /// ディクテーションとドキュメントをフォルダへ書き出す。原本削除の指定があれば元ファイルを削除する。
    /// </summary>
    internal class ExportFileCommand : FileCommand
    {
        internal ExportFileCommand(DateTime started) : base(started, AsyncCommand.ExportDictationFile)
        {
        }

        protected override ResultCode Execute(object param)
        {
            ExportFileParam p = (ExportFileParam)param;
            List<string> files = new List<string>();
            if (p.SourceDictationList != null)
            {
                files.AddRange(p.SourceDictationList.Select(d => d.FilePath));
            }
            if (p.SourceDocumentList != null)
            {
                files.AddRange(p.SourceDocumentList.Select(d => d.FilePath));
            }
            return ForEachFile(files, f =>
            {
                // Existing files are not overwritten, so a name clash fails that file. Its
                // original is kept, because deletion happens only after a successful copy.
                if (TransferFile(f, p.DestFolder, false, false) == null)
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
