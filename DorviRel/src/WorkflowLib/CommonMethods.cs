/*
 * Shows glossary-based message boxes and answers small start-up questions such as the license type
 * and the command line. Transfer error messages come from a table that CreateErrorMessages builds,
 * and ErrorMessageShow looks each result up in it. CreateErrorMessages must therefore run first,
 * or no error is shown. Several results share one message; for example, the three profile errors
 * all show IDS_EMAIL_ERROR_PROFILE. All texts come from Glossary, so they follow the language it
 * was initialised with.
 */
using DSS.GlossaryLib;
using DSS.GUIResourceLib;
using DSS.TransferOperationLib;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DSS.WorkflowLib
{
    /// <summary>
    /// Methods the program's start and its tray menu share.
    /// </summary>
    public static class CommonMethods
    {
        /// <summary>
        /// ライセンスの種類
        /// </summary>
        public enum LicenseCheckType
        {
            /// <summary>ライセンスなし</summary>
            None,
            /// <summary>ローカルライセンス</summary>
            MinozaLocalLicense,
        }

        /// <summary>
        /// エラーメッセージを出す処理の種類
        /// </summary>
        public enum CommandModuleType
        {
            /// <summary>メール送受信</summary>
            TransferOperation,
        }

        /// <summary>
        /// メール送受信の結果ごとのエラーメッセージ ID
        /// </summary>
        private static Dictionary<TransferResult, int> transferErrorMessages;

        /// <summary>
        /// このマシンが持つライセンスの種類。ローカルライセンスはここにはない。
        /// </summary>
        public static LicenseCheckType LicenseType => LicenseCheckType.None;

        /// <summary>
        /// Tells whether Glossary.Initialize succeeded.
        /// </summary>
        /// <param name="result">result of Glossary.Initialize</param>
        /// <returns>true when the texts of the language are in use</returns>
        public static bool GlossaryInitializeResult(GlossaryResult result)
        {
            // Every result other than an exact Success yields false.
            return result == GlossaryResult.Success;
        }

        /// <summary>
        /// コマンドライン引数を取得する (the first one is the program itself)
        /// </summary>
        public static string[] GetCommandLines()
        {
            return Environment.GetCommandLineArgs();
        }

        /// <summary>
        /// 商標の表示
        /// </summary>
        public static void ShowTrademarks()
        {
            // The caption is the menu text with its access key trimmed, so the menu's mnemonic
            // marker does not appear in the title bar.
            MessageBox.Show(Glossary.GetString(StringResourceIds.IDS_TRADEMARKS), Glossary.GetStringTrimAccesskey(StringResourceIds.IDS_MENU_TRADEMARKS));
        }

        /// <summary>
        /// サードパーティソフトウェアに関するお知らせの表示
        /// </summary>
        public static void ShowThirdPartySoftware()
        {
            MessageBox.Show(Glossary.GetString(StringResourceIds.IDS_THIRD_PARTY_SOFTWARE), Glossary.GetStringTrimAccesskey(StringResourceIds.IDS_MENU_THIRD_PARTY_SOFTWARE));
        }

        /// <summary>
        /// エラーメッセージの表を作成する
        /// </summary>
        public static void CreateErrorMessages()
        {
            // Each call builds a new table and replaces the previous one. Any result not listed
            // here shows no message.
            transferErrorMessages = new Dictionary<TransferResult, int>
            {
                { TransferResult.Error, StringResourceIds.IDS_EMAIL_ERROR_STATUS },
                { TransferResult.E_Invalid_OptionManager_EmailProfileList, StringResourceIds.IDS_EMAIL_ERROR_PROFILE },
                { TransferResult.E_Invalid_EmptyEmailProfile, StringResourceIds.IDS_EMAIL_ERROR_PROFILE },
                { TransferResult.E_Invalid_EmptyDefaultEmailProfile, StringResourceIds.IDS_EMAIL_ERROR_PROFILE },
                { TransferResult.E_Invalid_Mail_Connect, StringResourceIds.IDS_EMAIL_ERROR_CONNECT },
                { TransferResult.E_Invalid_Mail_RecvList, StringResourceIds.IDS_EMAIL_ERROR_RECVFILE },
                { TransferResult.E_Invalid_Mail_RecvFile, StringResourceIds.IDS_EMAIL_ERROR_RECVFILE },
            };
        }

        /// <summary>
        /// 処理結果のエラーメッセージを表示する。エラーでない結果では何も表示しない。
        /// </summary>
        /// <param name="moduleType">処理の種類</param>
        /// <param name="result">処理結果</param>
        public static void ErrorMessageShow(CommandModuleType moduleType, TransferResult result)
        {
            // If the table was never built, or another module type is given, the call stays silent
            // instead of failing.
            if (moduleType != CommandModuleType.TransferOperation || transferErrorMessages == null)
            {
                return;
            }
            // TryGetValue lets a result that is missing from the table pass without throwing;
            // nothing is shown for it.
            if (transferErrorMessages.TryGetValue(result, out int messageId))
            {
                // The table gives the message text. The title is always the application name,
                // shown with an OK button and an error icon.
                MessageBox.Show(Glossary.GetString(messageId), Glossary.GetString(StringResourceIds.IDS_APP_NAME), MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
