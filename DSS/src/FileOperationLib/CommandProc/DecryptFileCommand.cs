/*
 * Decrypts each listed dictation in place with the password stored on its reference. The decrypted
 * output goes to a sibling temporary file, which then replaces the original. A file that fails to
 * decrypt is skipped and the result becomes FAILED, while the remaining files are still processed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DSS.DssFormat;
using DSS.FileOperationLib.CommandParams;

namespace DSS.FileOperationLib.CommandProc
{
    /// <summary>
    /// ディクテーションを記録されたパスワードで復号する
    /// </summary>
    internal class DecryptFileCommand : FileCommand
    {
        internal DecryptFileCommand(DateTime started, AsyncCommand command) : base(started, command)
        {
        }

        protected override ResultCode Execute(object param)
        {
            DecryptFileParam p = (DecryptFileParam)param;
            ResultCode result = ResultCode.SUCCESS;
            if (p.DictationList == null)
            {
                return result;
            }
            foreach (var dictation in p.DictationList)
            {
                // Writing to a temporary path first leaves the encrypted original intact if
                // decryption fails.
                string temp = dictation.FilePath + ".dec";
                // Any non-zero return counts as failure, and the partial temporary output is
                // removed. An exception from these file steps is not caught here, so it ends the
                // loop, and Run records FAILED.
                if (DssCryptMulti.DecryptFile(temp, dictation.FilePath, dictation.EncryptionPassword, null, 0, false) != 0)
                {
                    DeleteFile(temp);
                    result = ResultCode.FAILED;
                    continue;
                }
                DeleteFile(dictation.FilePath);
                File.Move(temp, dictation.FilePath);
            }
            return result;
        }
    }
}
