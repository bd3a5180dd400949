/*
 * Creates uniquely named temporary files, and copies, deletes and moves files for the transfer
 * operation, logging each failure through the DataTransferBetweenModules file logger. One static
 * lock serializes temp-name claims, copies and deletes within this process. Move is built from
 * Copy followed by Delete: Copy logs and rethrows, while Delete retries and only logs. After a
 * failure, PutlogFileStatus writes a diagnostic dump of the file's times, its drive, and the
 * access rules on the file and its directory.
 */
using System;
using System.IO;
using System.Threading;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;

using OptionManagement;
using SOLLATRA.SOLLATRALogger;
using DSS.TransferOperationLib;
using Common;

namespace SOLLATRA.TransferOperationLib
{
    /// <summary>
    /// ファイルアクセスメソッドを集約したライブラリ
    /// ファイル操作はこのライブラリで操作
    /// </summary>
    internal static class TransferOperationFileAccess
    {
        /// <summary>
        /// Because Delete increments its counter before each attempt and loops while this value is
        /// greater than or equal to the counter, up to six attempts are made: the sixth failure
        /// sets the counter to 6 and ends the loop.
        /// </summary>
        private const int _countDeleteRetryMax = 5;
        /// <summary>
        /// Milliseconds slept after each failed delete, including the last one, so a delete that
        /// always fails waits about 600 ms in total.
        /// </summary>
        private const int _timDeleteRetryWait = 100;


        /// <summary>排他制御用オブジェクト。テンポラリファイル作成に使用する。</summary>
        private static object _locCreateTemp = new object();

        /// <summary>
        /// テンポラリファイルパスを取得する
        /// </summary>
        /// <param name="myModuleType">呼び出し先モジュール種別 ※PreviewのときにのみPreviewを設定</param>
        /// <param name="mailFTP">メール・FTP情報</param>
        /// <param name="eSendRecv">送信または受信</param>
        /// <returns>テンポラリファイルパス</returns>
        internal static string GetTempFileName(ModuleType myModuleType, MailFTP mailFTP, SendReceiveType eSendRecv)
        {
            // The temp directory is resolved and created here, outside the try, so a failure from
            // GetTempPath reaches the caller instead of being swallowed below.
            string strPathName = TransferOperationPathAccess.GetTempPath(myModuleType, mailFTP, eSendRecv);
            // The default name survives only if nothing is formatted. After the first pass the
            // variable holds the most recent candidate.
            string strTempFileName = "tempDefault.tmp";
            string strTempFile = Path.Combine(strPathName, strTempFileName);

            try
            {
                // The four loops of 16 give 65,536 candidate names, one hex digit per index, tried
                // in ascending order. For example, indices 0, 0, 1, 10 give
                // "TransferOperationTemp001A.tmp", and the lowest free name is taken.
                for (int index1 = 0; index1 < 16; index1++)
                {
                    for (int index2 = 0; index2 < 16; index2++)
                    {
                        for (int index3 = 0; index3 < 16; index3++)
                        {
                            for (int index4 = 0; index4 < 16; index4++)
                            {
                                strTempFileName = string.Format(
                                    "TransferOperationTemp{0:X}{1:X}{2:X}{3:X}.tmp", index1, index2, index3, index4);

                                strTempFile = Path.Combine(strPathName, strTempFileName);

                                // 排他防止
                                lock (_locCreateTemp)
                                {
                                    // まだ作成していないテンポラリファイル作成
                                    if (false == File.Exists(strTempFile))
                                    {
                                        // Creating the empty file inside the lock reserves the
                                        // name, so later calls in this process see it as taken.
                                        // The handle is disposed at once, leaving the file closed
                                        // for the caller. The lock covers only threads in this
                                        // process, not other processes.
                                        File.Create(strTempFile).Dispose();
                                        return strTempFile;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Errors are not rethrown. They are logged, the candidate's status is dumped, and
                // a path is still returned even though that file may not exist.
                ISollatraLog log = LogManager.GetFileLogger(ComponentType.DataTransferBetweenModules);
                log.Error("TransferOperationFileAccess", "GetTempFileName", "Exception", exception);

                // ファイルチェック
                PutlogFileStatus(strTempFile);
            }
            // Reached after an exception or when all 65,536 names already exist. In the second
            // case this is the last candidate tried, TransferOperationTempFFFF.tmp.
            return Path.Combine(strPathName, strTempFileName);
        }

        /// <summary>
        /// ファイル名変更
        /// サブフォルダなし
        /// </summary>
        /// <param name="pathSrcFile">移動元のfilepath</param>
        /// <param name="pathDstFile">移動後のfilepath</param>
        /// <param name="flag">true走ると上書き許可</param>
        /// 正常終了した場合なにもしないfalse
        /// 正常終了しなかったらExceptionを返す
        /// exceptionはログ
        internal static void Copy(string pathSrcFile, string pathDstFile, bool flag)
        {
            try
            {
                // This takes the same lock as the temp-name claim and Delete, so a copy never
                // overlaps them within this process.
                lock (_locCreateTemp)
                {
                    // flag is File.Copy's overwrite argument. When it is false, an existing
                    // destination makes the copy throw.
                    File.Copy(pathSrcFile, pathDstFile, flag);
                }
            }
            catch (Exception exception)
            {
                ISollatraLog log = LogManager.GetFileLogger(ComponentType.DataTransferBetweenModules);
                log.Debug("TransferOperationFileAccess", "Copy", string.Format("exception Copy({0} , {1} , {2})", pathSrcFile, pathDstFile, flag));
                log.Error("TransferOperationFileAccess", "Copy", "Exception", exception);

                // ファイルチェック
                PutlogFileStatus(pathSrcFile);
                PutlogFileStatus(pathDstFile);
                // Both paths have already been dumped, and a bare throw keeps the original
                // exception and stack trace for the caller.
                throw;
            }
        }

        /// <summary>
        /// ファイル削除
        /// サブフォルダなし
        /// </summary>
        /// <param name="pathDeleteFile">削除するファイル場所</param>
        /// あくせす権の都合でたまにエラー出るからリトライ機能
        internal static void Delete(string pathDeleteFile)
        {
            // Delete never throws. Failures are logged on each attempt, and the file status is
            // dumped only after the last attempt fails.
            int countRetry = 0;
            bool isFileDelete = false;
            do
            {
                try
                {
                    countRetry++;
                    lock (_locCreateTemp)
                    {
                        // File.Delete does not throw when the file is missing from an existing
                        // directory, so that case counts as deleted on the first attempt.
                        File.Delete(pathDeleteFile);
                    }
                    isFileDelete = true;
                }
                catch (Exception exception)
                {
                    ISollatraLog log = LogManager.GetFileLogger(ComponentType.DataTransferBetweenModules);
                    log.Error("TransferOperationFileAccess", "Delete", "exception", exception);

                    Thread.Sleep(_timDeleteRetryWait);
                }

            } while (false == isFileDelete && _countDeleteRetryMax >= countRetry);

            // 削除出来なかった場合はステータスログとかく
            if (false == isFileDelete)
            {
                // ファイルチェック
                PutlogFileStatus(pathDeleteFile);
            }
        }

        /// <summary>
        /// ファイル移動
        /// サブフォルダなし
        /// </summary>
        /// <param name="src">./SOLLATRAFile/SOLLATRAFax1/TestFile1PC.txt</param>
        /// <param name="dst">./SOLLATRAFile/SOLLATRAFax1/Sending/TestFile1PC.txt</param>
        /// コピーして元ファイル削除
        /// exceptionはログ
        internal static void Move(string src, string dst)
        {
            try
            {
                // Overwrite is allowed, so an existing dst is replaced. If Copy throws, src is
                // left untouched. If Delete then fails, both files remain and Move still returns
                // normally, because Delete only logs.
                Copy(src, dst, true);
                Delete(src);
            }
            catch (Exception exception)
            {
                ISollatraLog log = LogManager.GetFileLogger(ComponentType.DataTransferBetweenModules);
                log.Debug("TransferOperationFileAccess", "Move", "exception src:" + src);
                log.Debug("TransferOperationFileAccess", "Move", "exception dst:" + dst);
                log.Error("TransferOperationFileAccess", "Move", "exception", exception);
                // This rethrows the Copy failure after logging both paths.
                throw;
            }
        }


        /// <summary>
        /// ファイルチェック
        /// ログ出力
        /// </summary>
        /// <param name="pathTargetFile">チェックしたいのファイルパス</param>
        public static void PutlogFileStatus(string pathTargetFile)
        {
            ISollatraLog log = LogManager.GetFileLogger(ComponentType.DataTransferBetweenModules);
            // Reflection supplies "TransferOperationFileAccess" and "PutlogFileStatus" as the log
            // tags.
            string strClassName = MethodBase.GetCurrentMethod().ReflectedType.Name;
            string strMemberName = MethodBase.GetCurrentMethod().Name;

            try
            {
                log.Info(strClassName, strMemberName, "ファイルチェック");
                log.Debug(strClassName, strMemberName, "チェックファイル名:" + pathTargetFile);


                // ファイルインフォ
                FileInfo fileInfo = new FileInfo(pathTargetFile);
                // For a missing file, only its absence is logged, and the drive and access-rule
                // sections are skipped.
                if (fileInfo.Exists == false)
                {
                    log.Info(strClassName, strMemberName, "該当ファイルなし:");
                    return;
                }

                log.Info(strClassName, strMemberName, "IsReadOnly:" + fileInfo.IsReadOnly.ToString());
                log.Info(strClassName, strMemberName, "LastAccessTime:" + fileInfo.LastAccessTime.ToString());
                log.Info(strClassName, strMemberName, "LastWriteTime:" + fileInfo.LastWriteTime.ToString());
                log.Info(strClassName, strMemberName, "CreationTime:" + fileInfo.CreationTime.ToString());


                // ドライブインフォ
                string dirName = Path.GetFullPath(pathTargetFile);
                // For "C:\work\a.tmp" the root is "C:\". A path that has no drive root makes
                // DriveInfo throw an argument exception, which is caught just below and logged as
                // an invalid drive.
                string driveName = Path.GetPathRoot(pathTargetFile);
                DriveInfo driveInfo = null;
                try
                {
                    driveInfo = new DriveInfo(driveName);
                    log.Info(strClassName, strMemberName, "ドライブチェック");
                    // DriveFormat is read only when the drive is ready, because it cannot be read
                    // from a drive that is not ready.
                    if (driveInfo.IsReady)
                    {
                        string strLog = string.Format("\t{0}\t{1}", driveInfo.DriveFormat, driveInfo.DriveType);
                        log.Info(strClassName, strMemberName, strLog);
                    }
                    else
                    {
                        log.Info(strClassName, strMemberName, "\tNot Ready");
                    }
                }
                catch (ArgumentNullException)
                {
                    log.Info(strClassName, strMemberName, "\t有効なドライブではない");
                }
                catch (ArgumentException)
                {
                    log.Info(strClassName, strMemberName, "\t有効なドライブではない");
                }


                // ディレクトリインフォ
                string targetDir = Path.GetDirectoryName(pathTargetFile);
                log.Info(strClassName, strMemberName, "ディレクトリインフォ");
                DirectoryInfo dirInfo = new DirectoryInfo(targetDir);
                // This reads both explicit and inherited rules, with identities given as account
                // names. Any failure here, such as being denied access to the ACL, jumps to the
                // outer catch and ends the dump.
                AuthorizationRuleCollection collection = dirInfo.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount));
                foreach (FileSystemAccessRule rule in collection)
                {
                    string strLog = string.Format("\t{0}\t{1}", rule.IdentityReference.Value, rule.FileSystemRights);
                    log.Info(strClassName, strMemberName, strLog);
                }


                // ファイルインフォ
                log.Info(strClassName, strMemberName, "ファイルインフォ");
                FileInfo fileDirInfo = new FileInfo(pathTargetFile);
                AuthorizationRuleCollection fileCollection = fileDirInfo.GetAccessControl().GetAccessRules(true, true, typeof(NTAccount));
                foreach (FileSystemAccessRule rule in fileCollection)
                {
                    string strLog = string.Format("\t{0}\t{1}", rule.IdentityReference.Value, rule.FileSystemRights);
                    log.Info(strClassName, strMemberName, strLog);
                }
            }
            catch (Exception exception)
            {
                // The outer catch means this method does not throw, so calling it from another
                // method's catch block cannot replace that block's exception.
                log.Error(strClassName, strMemberName, "Exception", exception);
            }
        }
    }
}
