/*
 * Attachment file names; FileNamesString puts one name per line with Environment.NewLine, and an
 * empty list gives an empty string.
 */
using System;
using System.Collections.Generic;

namespace SOLLATRA.Mail
{
    /// <summary>
    /// 添付ファイル名一覧
    /// </summary>
    public class AttachFileNames : List<string>
    {
        /// <summary>
        /// ファイル名を一行ずつ並べた文字列 (本文が空のメールの本文になる)
        /// </summary>
        public string FileNamesString()
        {
            return string.Join(Environment.NewLine, this);
        }
    }
}
