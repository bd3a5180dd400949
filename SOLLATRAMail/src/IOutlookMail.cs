using System;
using DSS.Mail;

namespace SOLLATRA.Mail
{
    /// <summary>
    /// MailItemインターフェイス
    /// </summary>
    public interface IOutlookMail
    {
        #region プロパティ

        /// <summary>
        /// 送信者MAILアドレス
        /// </summary>
        MailAddress Sender
        {
            get;
        }

        /// <summary>
        /// To宛先メールリスト
        /// </summary>
        MailAddresses ToList
        {
            get;
        }

        /// <summary>
        /// Cc宛先メールリスト
        /// </summary>
        MailAddresses CcList
        {
            get;
        }

        /// <summary>
        /// Bcc宛先メールリスト
        /// </summary>
        MailAddresses BccList
        {
            get;
        }

        /// <summary>
        /// ReplyTo宛先メールリスト
        /// </summary>
        MailAddresses ReplyToList
        {
            // Read-only here, but OutlookMail also provides a setter that replaces the reply list.
            get;
        }

        /// <summary>
        /// 題名
        /// </summary>
        string Subject
        {
            get;
            set;
        }

        /// <summary>
        /// 本文
        /// </summary>
        string Body
        {
            get;
            set;
        }

        /// <summary>
        /// 受信日時
        /// </summary>
        DateTime ReceivedTime
        {
            get;
        }

        /// <summary>
        /// 添付ファイル名のリスト
        /// </summary>
        AttachFileNames AttachmentsNameList
        {
            // Reading gives bare file names; setting treats each entry as a source path and
            // replaces all existing attachments.
            get;
            set;
        }

        /// <summary>
        /// サイズ(バイト)
        /// </summary>
        int Size
        {
            get;
        }

        /// <summary>
        /// MailItemのEntryId
        /// </summary>
        string EntryId
        {
            get;
        }

        /// <summary>
        /// 投稿者の特定の情報を含む文字列
        /// </summary>
        string Mailer
        {
            // This is the X-Mailer header value as read when the item was wrapped, or empty when
            // it is absent.
            get;
        }

        #endregion プロパティ

        #region public メソッド

        /// <summary>
        /// 添付ファイルを保存する
        /// </summary>
        /// <param name="attachedFileName">添付ファイル名</param>
        /// <param name="path">フルパス</param>
        void SaveAttachFile(string attachedFileName, string path);

        /// <summary>
        /// MailAddressオブジェクトからOutlook内部のMailAddressオブジェクトへの変換を行う。
        /// </summary>
        /// <param name="to">To宛先メールリスト</param>
        /// <param name="cc">Cc宛先メールリスト</param>
        /// <param name="bcc">Bcc宛先メールリスト</param>
        void SetMailAddresses(MailAddresses to, MailAddresses cc = null, MailAddresses bcc = null);

        /// <summary>
        /// 送信
        /// </summary>
        void SubmitSendMail();

        #endregion public メソッド
    }
}
