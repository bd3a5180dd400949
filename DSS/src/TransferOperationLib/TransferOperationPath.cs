/*
 * Maps each combination of module type, mail or FTP, and send or receive to its own working folder
 * under the system temp path. A static Hashtable, built once on first use of the class, keys eight
 * relative folder names by a number combined from the three enum values. GetTempPathName joins the
 * looked-up name with Path.GetTempPath. Any failure is logged, and the bare temp path is returned
 * instead.
 */
using System;
using System.Collections;
using OptionManagement;

namespace DSS.TransferOperationLib
{
    class TransferOperationPath
    {
        /// <summary>テンポラリフォルダのハッシュテーブル</summary>
        private static Hashtable _tableTransferTempFolder = InitTransferTempFolder();

        /// <summary>
        /// 一時ファイル格納ディレクトリ名の絶対パスを取得する。
        /// </summary>
        /// <param name="myModuleType">プログラム属性</param>
        /// <param name="mailFTP">メール、FTPのどちらか</param>
        /// <param name="eSendRecv">送信、受信のどちらか</param>
        /// <returns>一時ファイル格納ディレクトリ名の絶対パス</returns>
        static internal string GetTempPathName(ModuleType myModuleType, MailFTP mailFTP, SendReceiveType eSendRecv)
        {
            string returnVal = null;
            //テンポラリのパス取得
            string tempPath = System.IO.Path.GetTempPath();

            try
            {
                // A combination with no entry returns null here, which makes Path.Combine throw
                // ArgumentNullException and sends the call to the fallback below.
                returnVal = (string)_tableTransferTempFolder[GetHashCode(myModuleType, mailFTP, eSendRecv)];
                returnVal = System.IO.Path.Combine(tempPath, returnVal);
            }
            catch (Exception exception)
            {
                DSSLogger.IDssLog logObject = DSSLogger.LogManager.GetFileLogger(DSSLogger.ComponentType.SendReceiveOperation);
                logObject.Error("TransferOperationPath", "TransferOperationPath", "Exception");
                logObject.Error("TransferOperationPath", "TransferOperationPath", "myModuleType:" + myModuleType.ToString());
                logObject.Error("TransferOperationPath", "TransferOperationPath", "mailFTP:" + mailFTP.ToString());
                logObject.Error("TransferOperationPath", "TransferOperationPath", "eSendRecv:" + eSendRecv.ToString());
                logObject.Error("TransferOperationPath", "TransferOperationPath", "Exception", exception);

                // On failure the bare temp path is returned, so files for different combinations
                // would then share one folder.
                returnVal = tempPath;                                               //テンポラリのパス取得
            }

            return returnVal;
        }

        /// <summary>
        /// 列挙値からハッシュ値を算出する
        /// </summary>
        /// <param name="myModuleType">TM/DM(enum値)</param>
        /// <param name="mailFTP">メール/FTP(enum値)</param>
        /// <param name="eSendRecv">送信/受信(enum値)</param>
        /// <returns>引数の各enum値から算出されたハッシュ値</returns>
        private static int GetHashCode(ModuleType myModuleType, MailFTP mailFTP, SendReceiveType eSendRecv)
        {
            // For an int-based enum, GetHashCode returns the underlying value, so these are the
            // enum numbers themselves.
            int val1 = myModuleType.GetHashCode();
            int val2 = mailFTP.GetHashCode();
            int val3 = eSendRecv.GetHashCode();

            int max = 4;
            // The three values act as base-4 digits: values 1, 0 and 1 give 1*16 + 0*4 + 1 = 17.
            // Keys stay distinct only while the second and third values lie between 0 and 3.
            int hash = (val1 * max * max) + (val2 * max) + val3;

            return hash;
        }

        /// <summary>
        /// テンポラリフォルダのハッシュテーブルを外から見えなくする
        /// </summary>
        /// <returns>テンポラリフォルダのハッシュテーブル</returns>
        private static Hashtable InitTransferTempFolder()
        {
            Hashtable tempFolder = new Hashtable();

            // Hashtable.Add throws on a duplicate key, so if two combinations produced the same
            // number, building the table would fail, and with it the first use of the class.
            tempFolder.Add(GetHashCode(ModuleType.DataManager      , MailFTP.Mail, SendReceiveType.Send)    , @"OBVOZA\DORVETRODesktopApp\DM\SENDMail_TEMP");      //DM  送信メール用
            tempFolder.Add(GetHashCode(ModuleType.DataManager      , MailFTP.Mail, SendReceiveType.Receive) , @"OBVOZA\DORVETRODesktopApp\DM\RECVMail_TEMP");      //DM  受信メール用
            tempFolder.Add(GetHashCode(ModuleType.DataManager      , MailFTP.FTP , SendReceiveType.Send)    , @"OBVOZA\DORVETRODesktopApp\DM\SENDFTP_TEMP");       //DM  送信FTP用
            tempFolder.Add(GetHashCode(ModuleType.DataManager      , MailFTP.FTP , SendReceiveType.Receive) , @"OBVOZA\DORVETRODesktopApp\DM\RECVFTP_TEMP");       //DM  受信FTP用
            tempFolder.Add(GetHashCode(ModuleType.TransferMonitor  , MailFTP.Mail, SendReceiveType.Send)    , @"OBVOZA\DORVETRODesktopApp\TM\SENDMail_TEMP");      //TM  送信メール用
            tempFolder.Add(GetHashCode(ModuleType.TransferMonitor  , MailFTP.Mail, SendReceiveType.Receive) , @"OBVOZA\DORVETRODesktopApp\TM\RECVMail_TEMP");      //TM  受信メール用
            tempFolder.Add(GetHashCode(ModuleType.TransferMonitor  , MailFTP.FTP , SendReceiveType.Send)    , @"OBVOZA\DORVETRODesktopApp\TM\SENDFTP_TEMP");       //TM  送信FTP用
            tempFolder.Add(GetHashCode(ModuleType.TransferMonitor  , MailFTP.FTP , SendReceiveType.Receive) , @"OBVOZA\DORVETRODesktopApp\TM\RECVFTP_TEMP");       //TM  受信FTP用

            return tempFolder;
        }

    }
}
