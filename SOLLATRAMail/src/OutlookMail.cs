/*
 * Wraps one Outlook MailItem behind IOutlookMail and turns its COM properties into the DSS.Mail
 * address and attachment-name types. The constructor keeps the item, wraps its Recipients
 * collection in OutlookRecipients and reads the X-Mailer header once. To, Cc and Bcc lists are
 * built later in a single pass from that wrapper and then cached. ReplyTo, attachments, subject
 * and body go to the live item on every call. Almost every member logs a failure through the file
 * logger and rethrows the same exception, so callers still see the original error. SubmitSendMail
 * saves and then sends the prepared item.
 */
using DSS.Mail;
using SOLLATRA.SOLLATRALogger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace SOLLATRA.Mail
{
    /// <summary>
    /// mailItemインターフェイス
    /// </summary>
    internal class OutlookMail : IOutlookMail
    {
        #region privateメンバー

        /// <summary>
        /// The wrapped COM item that every property reads or writes directly, so each value
        /// reflects the item's current state when it is read.
        /// </summary>
        private Microsoft.Office.Interop.Outlook.MailItem m_mailItem;

        /// <summary>
        /// To宛先メールリスト
        /// </summary>
        private MailAddresses m_toList;

        /// <summary>
        /// Cc宛先メールリスト
        /// </summary>
        private MailAddresses m_ccList;

        /// <summary>
        /// Bcc宛先メールリスト
        /// </summary>
        private MailAddresses m_bccList;

        /// <summary>
        /// globalAddressListからの選択宛先メールオブジェクト
        /// </summary>
        private IOutlookRecipients m_outlookRecipients;

        /// <summary>
        /// ロガー
        /// </summary>
        private ISollatraLog m_logger = null;

        /// <summary>
        /// ヘッダーのX-Mailer情報
        /// </summary>
        private string m_mailer = string.Empty;

        #endregion privateメンバー

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="mailItem">MailItemオブジェクト</param>
        public OutlookMail(Microsoft.Office.Interop.Outlook.MailItem mailItem)
        {
            // Any failure in these steps is swallowed, so fields set after the failing step keep
            // their defaults; if the header read fails, for example, m_mailer stays empty while
            // the item and recipients are already stored.
            try
            {
                // The logger is obtained first so that GetHeaderItem can log its own failure
                // before rethrowing into the catch below.
                m_logger = LogManager.GetFileLogger(ComponentType.GalraZo);

                m_mailItem = mailItem;
                // Wraps this item's own Recipients collection, so SetMailAddresses and the
                // To/Cc/Bcc getters work on this item's recipients.
                m_outlookRecipients = new OutlookRecipients(mailItem.Recipients);
                // Read once here; the Mailer property returns this stored value without touching
                // the item again.
                m_mailer = GetHeaderItem(mailItem, "X-Mailer");
            }
            catch (Exception)
            {
                // 失敗しても生成は続行する
            }
        }

        #endregion コンストラクタ

        #region IMailItemインターフェイスの実装

        /// <summary>
        /// 送信者メール
        /// </summary>
        public MailAddress Sender
        {
            get
            {
                try
                {
                    // Exchange senders are turned into their SMTP address inside
                    // ExtractSenderMailAddress; a null item there raises ArgumentNullException,
                    // which is logged and rethrown here.
                    return OutlookMailAddress.ExtractSenderMailAddress(m_mailItem);
                }
                catch (Exception ex)
                {
                    // 呼び出し元のメソッド情報
                    MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();

                    m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in getting Sender."
                        // 例外
                        , ex
                        );

                    // そのままthrow
                    throw;
                }
            }
        }

        /// <summary>
        /// To宛先メールリスト
        /// </summary>
        public MailAddresses ToList
        {
            get
            {
                try
                {
                    // The first read of any of ToList, CcList or BccList builds all three at once,
                    // so the other two getters then find their field non-null and skip the
                    // rebuild. Once built, the lists stay cached for this object's lifetime, and
                    // SetMailAddresses does not clear them.
                    if (m_toList == null)
                    {
                        CreateRecipientList();
                    }
                    return m_toList;
                }
                catch (Exception ex)
                {
                    // 呼び出し元のメソッド情報
                    MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
                    m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in getting ToList."
                        // 例外
                        , ex
                        );

                    // そのままthrow
                    throw;
                }
            }
        }

        /// <summary>
        /// Cc宛先メールリスト
        /// </summary>
        public MailAddresses CcList
        {
            get
            {
                try
                {
                    if (m_ccList == null)
                    {
                        CreateRecipientList();
                    }
                    return m_ccList;
                }
                catch (Exception ex)
                {
                    // 呼び出し元のメソッド情報
                    MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
                    m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in getting CcList."
                        // 例外
                        , ex
                        );

                    // そのままthrow
                    throw;
                }
            }
        }

        /// <summary>
        /// Bcc宛先メールリスト
        /// </summary>
        public MailAddresses BccList
        {
            get
            {
                try
                {
                    if (m_bccList == null)
                    {
                        CreateRecipientList();
                    }
                    return m_bccList;
                }
                catch (Exception ex)
                {
                    // 呼び出し元のメソッド情報
                    MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
                    m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in getting BccList."
                        // 例外
                        , ex
                        );

                    // そのままthrow
                    throw;
                }
            }
        }

        /// <summary>
        /// ReplyTo宛先メールリスト
        /// </summary>
        public MailAddresses ReplyToList
        {
            get
            {
                // 呼び出し元のメソッド情報
                MethodBase method = System.Reflection.MethodBase.GetCurrentMethod();

                try
                {
                    MailAddresses returnMailAddresses = new MailAddresses();
                    // Unlike the To/Cc/Bcc lists, the reply list is rebuilt from the live item on
                    // every read and is not cached.
                    foreach (Microsoft.Office.Interop.Outlook.Recipient recipient in m_mailItem.ReplyRecipients)
                    {
                        try
                        {
                            // A recipient whose conversion fails is logged and skipped, so the
                            // result can be shorter than ReplyRecipients; with 3 entries and one
                            // failing, 2 are returned.
                            MailAddress mailAddress = OutlookMailAddress.CreateMailAddressFrom(recipient);
                            returnMailAddresses.Add(mailAddress);
                        }
                        catch (Exception ex)
                        {
                            // メール情報取得に失敗しても処理は止めない
                            m_logger.Error(method, string.Empty, ex);
                        }
                    }
                    return returnMailAddresses;
                }
                catch (Exception ex)
                {
                    m_logger.Error(
                        method
                        // メッセージ
                        , "Error occured in getting ReplyToList."
                        // 例外
                        , ex
                        );
                    // そのままthrow
                    throw;
                }
            }
            set
            {
                try
                {
                    // 設定済みのリストをクリア
                    for (int ival = m_mailItem.ReplyRecipients.Count, i = 1; i <= ival; i++)
                    {
                        // The count is read once before the loop, and index 1 is removed every
                        // time because the 1-based collection shifts down after each removal; 3
                        // entries mean three calls of Remove(1), which leave it empty.
                        m_mailItem.ReplyRecipients.Remove(1);
                    }

                    // 設定済みのリストがnullかどうか
                    if (value != null)
                    {
                        // 新たに指定したリストを設定
                        foreach (MailAddress mailAddress in value)
                        {
                            // 宛先を追加
                            Microsoft.Office.Interop.Outlook.Recipient recipient = m_mailItem.ReplyRecipients.Add(mailAddress.Address);
                            // Each reply address is added by its Address string, marked as a
                            // To-type recipient and resolved one at a time. A null value only
                            // clears the reply list.
                            recipient.Type = (int)Microsoft.Office.Interop.Outlook.OlMailRecipientType.olTo;
                            recipient.Resolve();
                        }
                    }
                }
                catch (Exception ex)
                {
                    // 呼び出し元のメソッド情報
                    MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
                    m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in setting ReplyToList."
                        // 例外
                        , ex
                        );

                    // そのままthrow
                    throw;
                }
            }
        }

        /// <summary>
        /// Subject情報
        /// </summary>
        public string Subject
        {
            get
            {
                try
                {
                    // A null or empty subject comes back as an empty string, so this getter
                    // returns either "" or the item's non-empty subject.
                    if (string.IsNullOrEmpty(m_mailItem.Subject))
                    {
                        return "";
                    }
                    return m_mailItem.Subject;
                }
                catch (Exception ex)
                {
                    // 呼び出し元のメソッド情報
                    MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
                    m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in getting Subject."
                        // 例外
                        , ex
                        );

                    // そのままthrow
                    throw;
                }
            }
            set
            {
                try
                {
                    // The value is handed to the item unchanged; there is no normalisation on the
                    // way in.
                    m_mailItem.Subject = value;
                }
                catch (Exception ex)
                {
                    // 呼び出し元のメソッド情報
                    MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
                    m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in setting Subject."
                        // 例外
                        , ex
                        );

                    // そのままthrow
                    throw;
                }
            }
        }

        /// <summary>
        /// Body情報
        /// </summary>
        public string Body
        {
            get
            {
                try
                {
                    // Same handling as Subject: a null or empty body comes back as an empty
                    // string.
                    if (string.IsNullOrEmpty(m_mailItem.Body))
                    {
                        return "";
                    }
                    return m_mailItem.Body;
                }
                catch (Exception ex)
                {
                    // 呼び出し元のメソッド情報
                    MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
                    m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in getting Body."
                        // 例外
                        , ex
                        );

                    // そのままthrow
                    throw;
                }
            }
            set
            {
                try
                {
                    m_mailItem.Body = value;
                }
                catch (Exception ex)
                {
                    // 呼び出し元のメソッド情報
                    MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
                    m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in setting Body."
                        // 例外
                        , ex
                        );

                    // そのままthrow
                    throw;
                }
            }
        }

        /// <summary>
        /// ReceivedTime情報
        /// </summary>
        public DateTime ReceivedTime
        {
            get
            {
                try
                {
                    return m_mailItem.ReceivedTime;
                }
                catch (Exception ex)
                {
                    // 呼び出し元のメソッド情報
                    MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
                    m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in getting ReceivedTime."
                        // 例外
                        , ex
                        );

                    // そのままthrow
                    throw;
                }
            }
        }

        /// <summary>
        /// 添付ファイル名称リスト
        /// </summary>
        public AttachFileNames AttachmentsNameList
        {
            get
            {
                try
                {
                    // A new list is built from the live Attachments collection on each read,
                    // holding each attachment's FileName in collection order.
                    AttachFileNames attachedFileList = new AttachFileNames();
                    foreach (Microsoft.Office.Interop.Outlook.Attachment attachment in m_mailItem.Attachments)
                    {
                        attachedFileList.Add(attachment.FileName);
                    }
                    return attachedFileList;
                }
                catch (Exception ex)
                {
                    // 呼び出し元のメソッド情報
                    MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
                    m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in getting AttachmentsNameList."
                        // 例外
                        , ex
                        );

                    // そのままthrow
                    throw;
                }
            }
            set
            {
                try
                {
                    // 設定済みのリストをクリア
                    for (int ival = m_mailItem.Attachments.Count, i = 1; i <= ival; i++)
                    {
                        // Same clearing pattern as the reply list: the count is fixed before the
                        // loop, so N attachments take N calls of Remove(1).
                        m_mailItem.Attachments.Remove(1);
                    }

                    // 新たに指定したリストを設定
                    if (value != null)
                    {
                        foreach (string item in value)
                        {
                            // Each string is passed as the attachment source, and Type.Missing
                            // leaves the attachment type, position and display name to Outlook's
                            // defaults. A null value only removes the existing attachments.
                            m_mailItem.Attachments.Add(item, Type.Missing, Type.Missing, Type.Missing);
                        }
                    }
                }
                catch (Exception ex)
                {
                    // 呼び出し元のメソッド情報
                    MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
                    m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in setting AttachmentsNameList."
                        // 例外
                        , ex
                        );

                    // そのままthrow
                    throw;
                }
            }
        }

        /// <summary>
        /// サイズ
        /// </summary>
        public int Size
        {
            get
            {
                try
                {
                    return m_mailItem.Size;
                }
                catch (Exception ex)
                {
                    // 呼び出し元のメソッド情報
                    MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
                    m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in getting Size."
                        // 例外
                        , ex
                        );

                    // そのままthrow
                    throw;
                }
            }
        }

        /// <summary>
        /// EntryId情報
        /// </summary>
        public string EntryId
        {
            get
            {
                try
                {
                    // This EntryID is the key that the wrapper's GetMailFromId passes to
                    // GetItemFromID to fetch the same item again.
                    return m_mailItem.EntryID;
                }
                catch (Exception ex)
                {
                    // 呼び出し元のメソッド情報
                    MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
                    m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in getting EntryId."
                        // 例外
                        , ex
                        );

                    // そのままthrow
                    throw;
                }
            }
        }

        /// <summary>
        /// 利用者IDを含んだmailerとかの情報
        /// </summary>
        public string Mailer
        {
            get { return m_mailer; }
        }

        /// <summary>
        /// 添付ファイルを保存する
        /// </summary>
        /// <param name="attachedFileName">添付ファイル名</param>
        /// <param name="path">フルパス</param>
        public void SaveAttachFile(string attachedFileName, string path)
        {
            try
            {
                foreach (Microsoft.Office.Interop.Outlook.Attachment item in m_mailItem.Attachments)
                {
                    // Names are compared with case-sensitive ordinal equality, and only the first
                    // attachment whose FileName matches is saved; later attachments with the same
                    // name are never reached.
                    if (item.FileName == attachedFileName)
                    {
                        item.SaveAsFile(path);
                        return;
                    }
                }

                // Reached only when no attachment matched. The handler below catches this
                // exception, logs it and rethrows it, so callers receive it with the
                // EDIT_MAIL_ERROR result.
                throw new GalraZoException(
                        EnumSOLLATRAMailResult.EDIT_MAIL_ERROR,
                        string.Format("Not found an attachedFile : {0}", attachedFileName)
                        );
            }
            catch (Exception ex)
            {
                // 呼び出し元のメソッド情報
                MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
                m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in getting AttachmentsNameList."
                        // 例外
                        , ex
                        );

                // そのままthrow
                throw;
            }
        }

        /// <summary>
        /// MailAddressオブジェクトからOutlook内部のMailAddressオブジェクトへの変換を行う。
        /// </summary>
        /// <param name="to">To宛先メールリスト</param>
        /// <param name="cc">Cc宛先メールリスト</param>
        /// <param name="bcc">Bcc宛先メールリスト</param>
        public void SetMailAddresses(MailAddresses to, MailAddresses cc = null, MailAddresses bcc = null)
        {
            // 宛先配列取得
            m_outlookRecipients.SetMailAddresses(to, cc, bcc);

            // 呼び出し元のメソッド情報
            MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
            // Logs the recipient count after OutlookRecipients has cleared and refilled the
            // collection. There is no try in this method, so a failure in SetMailAddresses reaches
            // the caller without being logged here.
            m_logger.Info(
                // MethodBase情報
                current
                // メッセージ
                , "RecipientCount={0}"
                // 引数
                , m_outlookRecipients.Count
                );
        }

        /// <summary>
        /// 送信を行う。
        /// </summary>
        public void SubmitSendMail()
        {
            // 保存
            m_mailItem.Save();

            // 送信
            m_mailItem.Send();
        }

        #endregion IMailItemインターフェイスの実装

        #region プライベートメソッド

        /// <summary>
        /// To,Cc,Bccの宛先リストを作成する
        /// </summary>
        private void CreateRecipientList()
        {
            // All three lists are replaced with new empty lists before they are filled, so a
            // rebuild never appends to old entries. GetMailAddresses calls Add on them directly
            // and so needs them non-null.
            m_toList = new MailAddresses();
            m_ccList = new MailAddresses();
            m_bccList = new MailAddresses();
            // 宛先配列取得
            m_outlookRecipients.GetMailAddresses(ref m_toList, ref m_ccList, ref m_bccList);
        }

        /// <summary>
        /// メールアイテムのHeaderのitemを取得する
        /// </summary>
        /// <param name="mailItem">Outlookのメールアイテム</param>
        /// <param name="targetItemName">Headerの項目名</param>
        private string GetHeaderItem(Microsoft.Office.Interop.Outlook.MailItem mailItem, string targetItemName)
        {
            // Property read as the item's header text as one string, which is split into lines
            // below.
            string MAPI_PROP_HEADER = "http://schemas.microsoft.com/mapi/proptag/0x007D001E";

            try
            {
                string mapiHeader = mailItem.PropertyAccessor.GetProperty(MAPI_PROP_HEADER);

                string result = String.Empty;
                // Splitting on line feed leaves a trailing carriage return on each line, and the
                // Trim calls remove it. Matching ignores case and only the first matching line is
                // used. When the header is absent, the result is an empty string.
                foreach (string line in mapiHeader.Split('\n'))
                {
                    if (line.StartsWith(targetItemName, StringComparison.InvariantCultureIgnoreCase))
                    {
                        // For "X-Mailer: Foo 1.0" this removes the 8-character name and the colon
                        // separator, giving "Foo 1.0" after Trim.
                        result = line.Substring(targetItemName.Length).Trim().TrimStart(':').Trim();
                        break;
                    }
                }

                return result;
            }
            catch (Exception ex)
            {
                // 呼び出し元のメソッド情報
                MethodBase current = System.Reflection.MethodBase.GetCurrentMethod();
                m_logger.Error(
                        // MethodBase情報
                        current
                        // メッセージ
                        , "Error occured in getting mail header item."
                        // 例外
                        , ex
                        );

                // そのままthrow
                throw;
            }
        }

        #endregion プライベートメソッド
    }
}
