/*
 * Resolves the temp directory for a module type, mail/FTP setting and transfer direction through
 * TransferOperationPath.GetTempPathName, creating it when missing or deleting it recursively.
 * GetTempPath logs with all its arguments and rethrows, so GetTempFileName's caller sees the
 * failure. DelTempPath logs and swallows errors, so cleanup failures never reach its caller.
 */
using System;
using System.IO;
using OptionManagement;
using SOLLATRA.SOLLATRALogger;
using DSS.TransferOperationLib;

namespace SOLLATRA.TransferOperationLib
{
    /// <summary>
    /// パスアクセスメソッドを集約したライブラリ
    /// パスの調整はこのライブラリで操作
    /// </summary>
    internal static class TransferOperationPathAccess
    {
        /// <summary>
        /// テンポラリパスを取得する
        /// </summary>
        /// <param name="myModuleType">呼び出し先モジュール種別</param>
        /// <param name="mailFTP">メール・FTP情報</param>
        /// <param name="eSendRecv">送信または受信</param>
        /// <returns>テンポラリを格納したアドレス</returns>
        internal static string GetTempPath(ModuleType myModuleType, MailFTP mailFTP, SendReceiveType eSendRecv)
        {
            string strPathName = string.Empty;
            try
            {
                strPathName = TransferOperationPath.GetTempPathName(myModuleType, mailFTP, eSendRecv);

                // Directory.CreateDirectory also creates any missing parent directories.
                if (false == Directory.Exists(strPathName))
                {
                    // 受信用テンポラリが無ければつくる
                    Directory.CreateDirectory(strPathName);
                }
            }
            catch (Exception e)
            {
                ISollatraLog log = LogManager.GetFileLogger(ComponentType.DataTransferBetweenModules);
                log.Error("TransferOperationPathAccess", "GetTempPath", "Exception");
                log.Error("TransferOperationPathAccess", "GetTempPath", "myModuleType:" + myModuleType.ToString());
                log.Error("TransferOperationPathAccess", "GetTempPath", "mailFTP:" + mailFTP.ToString());
                log.Error("TransferOperationPathAccess", "GetTempPath", "eSendRecv:" + eSendRecv.ToString());
                log.Error("TransferOperationPathAccess", "GetTempPath", "Exception", e);
                // The rethrow hands the failure to TransferOperationFileAccess.GetTempFileName's
                // caller, since that call sits outside its try block.
                throw;
            }
            return strPathName;
        }

        /// <summary>
        /// テンポラリパスを削除する
        /// </summary>
        /// <param name="myModuleType">呼び出し先モジュール種別</param>
        /// <param name="mailFTP">メール・FTP情報</param>
        /// <param name="eSendRecv">送信または受信</param>
        internal static void DelTempPath(ModuleType myModuleType, MailFTP mailFTP, SendReceiveType eSendRecv)
        {
            // The path stays empty in the log below if GetTempPathName itself throws.
            string strPathName = string.Empty;
            try
            {
                strPathName = TransferOperationPath.GetTempPathName(myModuleType, mailFTP, eSendRecv);

                // The recursive delete removes every file in the directory, including temp files
                // created by GetTempFileName. If any file is locked, it throws partway through,
                // and the directory may be left partly deleted.
                if (true == Directory.Exists(strPathName))
                {
                    // テンポラリが存在すれば削除
                    Directory.Delete(strPathName, true);
                }
            }
            catch (Exception e)
            {
                ISollatraLog log = LogManager.GetFileLogger(ComponentType.DataTransferBetweenModules);
                // These entries are tagged "RemoveTempPath", not DelTempPath, so search the logs
                // under that name.
                log.Error("TransferOperationPathAccess", "RemoveTempPath", "Exception", myModuleType.ToString() + " / " + eSendRecv.ToString());
                log.Debug("TransferOperationPathAccess", "RemoveTempPath", strPathName);
                log.Error("TransferOperationPathAccess", "RemoveTempPath", "Exception", e);
            }
        }
    }
}
