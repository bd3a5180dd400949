using System;
using System.Collections.Generic;

namespace DSS.Mail
{
    /// <summary>
    /// 受信メール情報
    /// </summary>
    public class RecvMailParams
    {
        /// <summary>差出人</summary>
        public MailAddress From = new MailAddress(string.Empty, string.Empty);
        /// <summary>宛先</summary>
        public MailAddresses to = new MailAddresses();
        /// <summary>CC</summary>
        public MailAddresses cc = new MailAddresses();
        /// <summary>件名</summary>
        public string subject = string.Empty;
        /// <summary>本文</summary>
        public string text = string.Empty;
        /// <summary>送信日時 (ローカル時刻)</summary>
        public DateTime date;
        /// <summary>添付ファイル名</summary>
        public List<string> Files = new List<string>();
        /// <summary>X-Mailer (無い場合はnull)</summary>
        public string Mailer;
        /// <summary>Outlookのエントリ ID (他のプロトコルではnull)</summary>
        public string UID;
        /// <summary>サーバ上のメール番号 (POP3は通番, IMAP4はUID)</summary>
        public int nMessageID;
    }
}
