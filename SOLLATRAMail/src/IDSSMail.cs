/*
 * Defines the operations a mail protocol library answers with a result code. It also defines the
 * Outlook store selection and a marker interface for libraries with an address dialog. Callers
 * read the details of a failure from the last error code, text and exception, not from the return
 * value alone.
 */
using System;
using System.Collections.Generic;
using DSS.Mail;

namespace SOLLATRA.Mail
{
    /// <summary>
    /// 受信一覧の取得を中断するかを返す
    /// </summary>
    /// <returns>true = 中断する</returns>
    public delegate bool CheckRecvlistCancelDelegate();

    /// <summary>
    /// メールプロトコルライブラリのインターフェイス
    /// </summary>
    public interface IDSSMail
    {
        EnumSOLLATRAMailResult Connect(EnumMailType eType, MailConnect connectparam);
        EnumSOLLATRAMailResult Disconnect();
        EnumSOLLATRAMailResult Send(SendMailParams sendparam);
        /// <summary>
        /// Fills the array with the keys to receive from. The Outlook library gives store IDs.
        /// </summary>
        EnumSOLLATRAMailResult SearchList(ref string[] listProfile);
        EnumSOLLATRAMailResult Recvlist(ref RecvMailParamses recvparam, DateTime lastTime);
        /// <summary>
        /// strFolder is a key from SearchList. Mails received after lastTime are appended to
        /// recvparam.
        /// </summary>
        EnumSOLLATRAMailResult Recvlist(string strFolder, ref RecvMailParamses recvparam, DateTime lastTime);
        EnumSOLLATRAMailResult Recvfile(RecvMailParams message, RecvMailFile fileItem);
        EnumSOLLATRAMailResult Deletemail(RecvMailParams recvparam);
        EnumSOLLATRAMailResult Addrlist(ref MailAddresses addrlist);
        EnumSOLLATRAMailResult Addrlist(AddressBook selectaddressbook, ref MailAddresses addrlist);
        EnumSOLLATRAMailResult AddrBookList(ref AddressBook[] addrList);
        /// <summary>最後に発生したエラーコード (0 = エラーなし)</summary>
        int GetLatestLibErrorCode { get; }
        /// <summary>最後に発生したエラーテキスト</summary>
        string GetLatestLibErrorText { get; }
        /// <summary>
        /// Asked during Recvlist; returning true stops the listing early.
        /// </summary>
        CheckRecvlistCancelDelegate CheckRecvlistCancel { get; set; }
        /// <summary>
        /// Returns the exception behind the last failure, or null after a success.
        /// </summary>
        SOLLATRAMailException error();
    }

    /// <summary>
    /// 取り込み対象フォルダを持つライブラリ (Outlook) のインターフェイス
    /// </summary>
    public interface IDSSMapi
    {
        void SetTargetInboxKeyList(ref string[] targetInboxKeyList);
        List<OutlookInboxInfo> GetAllInboxInfoList();
    }

    /// <summary>
    /// アドレス帳ダイアログを持つライブラリのインターフェイス
    /// </summary>
    public interface IDSSMailShowAddressDlg
    {
    }
}
