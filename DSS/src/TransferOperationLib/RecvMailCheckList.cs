/*
 * Defines the data written to and read from the receive tracking file: a list holding
 * RecvMailCheck entries, each recording the last mail seen for a profile and a consecutive failure
 * counter. Both classes expose public parameterless constructors and public read-write properties,
 * which XmlSerializer needs to round-trip them. Update drives the counter, and IsSameMail compares
 * a stored entry with an incoming mail by profile and identifier.
 */
using System;
using DSS.Mail;

namespace DSS.TransferOperationLib
{
    /// <summary>
    /// 受信済みメールをデバイスごとに配列にした
    /// </summary>
    public class RecvMailCheckList
    {
        /// <summary>メールの配列</summary>
        private RecvMailCheck[] _recvMailCheck;
        /// <summary>メールの配列を返す</summary>
        public RecvMailCheck[] recvMailCheck
        {
            get { return this._recvMailCheck; }
            set { this._recvMailCheck = value; }
        }
    }

    /// <summary>
    /// 最新のメールチェック結果のクラス
    /// </summary>
    public class RecvMailCheck
    {
        /// <summary>プロファイル</summary>
        private uint _profile;
        /// <summary>エラー回数</summary>
        private uint _counter;
        /// <summary>送信日時</summary>
        private DateTime _date;
        /// <summary>送信者</summary>
        private string _sender;
        /// <summary>件名</summary>
        private string _subject;
        /// <summary>メール通番</summary>
        private string _messageID;

        public RecvMailCheck()
        {
        }

        public RecvMailCheck(uint profile, bool isError, RecvMailParams mail)
        {
            this.Profile = profile;
            this.Counter = (uint)(isError ? 1 : 0);
            GetMailData(mail);
        }

        // パラメータのプロファイルと'profile'が同じかどうか
        public bool IsSameProfile(uint profile)
        {
            return (_profile == profile);
        }

        // パラメータのプロファイル&メールと同じかどうか
        public bool IsSameMail(uint profile, RecvMailParams mail)
        {
            if (!this.IsSameProfile(profile))
            {
                return false;
            }

            // The stored identifier came from GetMsgID when the entry was last recorded, so both
            // sides of the comparison follow the same UID-or-number rule.
            return (this.MessageID == this.GetMsgID(mail));
        }

        // Success(bool)で成功か成功出ないか、失敗ならCounter(uint)を加算
        public void Update(bool Success, RecvMailParams mail)
        {
            // For one profile, a failure on mail A gives 1 and another failure on A gives 2. A
            // failure on mail B then resets the count to 1 and records B. Any success resets the
            // count to 0 and records the mail just received.
            if (Success)
            {
                _counter = 0;
                GetMailData(mail);
                return;
            }

            if (MessageID == GetMsgID(mail)) {
                _counter++;
            } else {
                _counter = 1;
                GetMailData(mail);
            }
        }

        private string GetMsgID(RecvMailParams mail)
        {
            string mailID;
            // A non-null UID takes precedence over the numeric message number, so two mails with
            // the same UID but different numbers count as the same mail.
            if (mail.UID != null)
            {
                mailID = mail.UID;
            }
            else
            {
                mailID = mail.nMessageID.ToString();
            }
            
            return mailID;
        }

        private void GetMailData(RecvMailParams mail)
        {
            this.Date = mail.date;
            this.Subject = mail.subject;
            this.MessageID = GetMsgID(mail);
            // mail.From must not be null, or this line throws NullReferenceException.
            this.Sender = mail.From.Name;
        }
        #region プロパティ
        public uint Profile
        {
            get { return this._profile; }
            set { this._profile = value; }
        }
        public uint Counter
        {
            get { return this._counter; }
            set { this._counter = value; }
        }
        public string Sender
        {
            get { return this._sender; }
            set { this._sender = value; }
        }
        public DateTime Date
        {
            get { return this._date; }
            set { this._date = value; }
        }
        public string Subject
        {
            get { return this._subject; }
            set { this._subject = value; }
        }
        public string MessageID
        {
            get { return this._messageID; }
            set { this._messageID = value; }
        }
        #endregion
    }
}
