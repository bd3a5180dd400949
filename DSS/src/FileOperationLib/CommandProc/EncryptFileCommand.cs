/*
 * Encrypts each listed dictation in place with its folder's password, writing to a sibling
 * temporary file that then replaces the original. Files go through ForEachFile, so a failure or
 * exception marks the result FAILED without stopping the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DSS.DssFormat;
using DSS.FileOperationLib.CommandParams;

namespace DSS.FileOperationLib.CommandProc
{
    /// <summary>
    /// フォルダのパスワードでディクテーションを暗号化する
    /// </summary>
    internal class EncryptFileCommand : FileCommand
    {
        internal EncryptFileCommand(DateTime started, AsyncCommand command) : base(started, command)
        {
        }

        protected override ResultCode Execute(object param)
        {
            EncryptFileParam p = (EncryptFileParam)param;
            // A missing folder, a missing password object or an empty password stops the command
            // before any file is touched.
            string password = (p.Folder != null && p.Folder.Password != null) ? p.Folder.Password.PasswordIs : null;
            if (string.IsNullOrEmpty(password))
            {
                return ResultCode.ERR_CD_FOP_INVALID_PARAM;
            }
            List<string> files = new List<string>();
            if (p.DictationList != null)
            {
                p.DictationList.ForEach(d => files.Add(d.FilePath));
            }
            return ForEachFile(files, f =>
            {
                string temp = f + ".enc";
                // A non-zero return counts as failure: the original stays in place and the
                // temporary output is deleted.
                if (DssCryptMulti.EncryptFile(temp, f, password, null, 0, false) != 0)
                {
                    DeleteFile(temp);
                    return false;
                }
                DeleteFile(f);
                File.Move(temp, f);
                return true;
            });
        }
    }
}
