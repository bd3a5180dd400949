/*
 * Moves addresses in both directions between DSS.Mail lists and one Outlook Recipients collection.
 * SetMailAddresses clears the collection and adds each To, Cc and Bcc entry by display name. When
 * a name does not resolve, it falls back to the plain address, then checks that every recipient
 * resolved. GetMailAddresses walks the collection, converts each recipient through
 * OutlookMailAddress and sorts it into the To, Cc or Bcc list by its type.
 */
using DSS.Mail;
using SOLLATRA.SOLLATRALogger;
using System.Reflection;

namespace SOLLATRA.Mail
{
    /// <summary>
    /// 宛先抽象化クラス
    /// </summary>
    internal class OutlookRecipients : IOutlookRecipients
    {
        #region プライベートメンバ

        /// <summary>
        /// 宛先メールオブジェクト
        /// </summary>
        private Microsoft.Office.Interop.Outlook.Recipients m_recipients;

        #endregion プライベートメンバ

        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OutlookRecipients(Microsoft.Office.Interop.Outlook.Recipients recipients)
        {
            m_recipients = recipients;
        }

        #endregion コンストラクタ

        #region IOutlookRecipientsの実装

        /// <summary>
        /// 宛先数を取得。
        /// </summary>
        public int Count
        {
            // Returns 0 instead of throwing when the wrapped collection is null.
            get { return m_recipients?.Count ?? 0; }
        }

        /// <summary>
        /// MailAddressオブジェクトからOutlook内部のMailAddressオブジェクトへの変換を行う。
        /// </summary>
        /// <param name="to">To宛先メールリスト</param>
        /// <param name="cc">Cc宛先メールリスト</param>
        /// <param name="bcc">Bcc宛先メールリスト</param>
        public void SetMailAddresses(MailAddresses to, MailAddresses cc = null, MailAddresses bcc = null)
        {
            // 宛先リストクリア
            for (int ival = m_recipients.Count, i = 1; i <= ival; i++)
            {
                // The count is read once and index 1 is removed each time because the 1-based
                // collection shifts after every removal; 4 recipients need 4 calls.
                m_recipients.Remove(1);
            }

            // toの宛先メール
            foreach (MailAddress mailAddress in to)
            {
                // The to list is enumerated without a null check, while cc and bcc may be null.
                // Each entry is added by its display name first so that the address book can
                // resolve it.
                Microsoft.Office.Interop.Outlook.Recipient recipient = m_recipients.Add(mailAddress.Name);
                // To 宛先メール
                recipient.Type = (int)Microsoft.Office.Interop.Outlook.OlMailRecipientType.olTo;
                ReRecipientResolution(recipient, mailAddress, (int)Microsoft.Office.Interop.Outlook.OlMailRecipientType.olTo);
            }

            // ccの宛先メール
            if (cc != null)
            {
                foreach (MailAddress mailAddress in cc)
                {
                    Microsoft.Office.Interop.Outlook.Recipient recipient = m_recipients.Add(mailAddress.Name);
                    // Cc 宛先メール
                    recipient.Type = (int)Microsoft.Office.Interop.Outlook.OlMailRecipientType.olCC;
                    ReRecipientResolution(recipient, mailAddress, (int)Microsoft.Office.Interop.Outlook.OlMailRecipientType.olCC);
                }
            }

            // bccの宛先メール
            if (bcc != null)
            {
                foreach (MailAddress mailAddress in bcc)
                {
                    Microsoft.Office.Interop.Outlook.Recipient recipient = m_recipients.Add(mailAddress.Name);
                    // Bcc 宛先メール
                    recipient.Type = (int)Microsoft.Office.Interop.Outlook.OlMailRecipientType.olBCC;
                    ReRecipientResolution(recipient, mailAddress, (int)Microsoft.Office.Interop.Outlook.OlMailRecipientType.olBCC);
                }
            }

            // 宛先の名前解決
            m_recipients.ResolveAll();

            // 宛先設定の確認
            foreach (Microsoft.Office.Interop.Outlook.Recipient recipient in m_recipients)
            {
                if (!recipient.Resolved)
                {
                    ISollatraLog logger = LogManager.GetFileLogger(ComponentType.GalraZo);
                    // Only the first unresolved recipient is logged, and the method then returns
                    // normally, so no exception reports the unresolved address.
                    logger.Warn(MethodBase.GetCurrentMethod(), "DORVETRO could not resolved the e-mail address.");
                    return;
                }
            }
        }

        // GALに見つからない受信者のメールアドレスの解決
        private void ReRecipientResolution(
                                        Microsoft.Office.Interop.Outlook.Recipient recipient,
                                        MailAddress mailaddress,
                                        int type)
        {
            recipient.Resolve();
            if (!recipient.Resolved)
            {
                // An entry whose name did not resolve is deleted and replaced by one added with
                // the raw address and the same type; ResolveAll resolves the replacement later.
                // Reassigning recipient changes only this method's copy.
                recipient.Delete();
                string defdress = mailaddress.Address;
                recipient = m_recipients.Add(defdress);
                recipient.Type = type;
                ISollatraLog logger = LogManager.GetFileLogger(ComponentType.GalraZo);
                logger.Info(MethodBase.GetCurrentMethod(), "Reconfigure recipient with email address.");
            }
        }

        /// <summary>
        /// 宛先のMailAddressリストを取得。
        /// </summary>
        /// <param name="to">To宛先メールリスト</param>
        /// <param name="cc">Cc宛先メールリスト</param>
        /// <param name="bcc">Bcc宛先メールリスト</param>
        public void GetMailAddresses(ref MailAddresses to, ref MailAddresses cc, ref MailAddresses bcc)
        {
            foreach (Microsoft.Office.Interop.Outlook.Recipient recipient in m_recipients)
            {
                try
                {
                    // Conversion calls Resolve and may look up SMTP addresses; any exception drops
                    // only this recipient, which the empty catch below ignores.
                    MailAddress mailAddress = OutlookMailAddress.CreateMailAddressFrom(recipient);

                    // The to, cc and bcc lists must be non-null because Add is called on them
                    // directly; recipient types other than To, Cc and Bcc are skipped.
                    switch (recipient.Type)
                    {
                        // 受信者が宛先欄に記載されている場合
                        // 通常こちらになる
                        case (int)Microsoft.Office.Interop.Outlook.OlMailRecipientType.olTo:
                            to.Add(mailAddress);
                            break;

                        // 受信者がCc欄に記載されている場合
                        case (int)Microsoft.Office.Interop.Outlook.OlMailRecipientType.olCC:
                            cc.Add(mailAddress);
                            break;

                        // 受信者がBcc欄に記載れている場合
                        case (int)Microsoft.Office.Interop.Outlook.OlMailRecipientType.olBCC:
                            bcc.Add(mailAddress);
                            break;

                        default:
                            // オブジェクトタイプを判定できなかったのでスルー
                            break;
                    }
                }
                catch
                {
                    // 宛先情報が取得できない宛先は無視する
                }
            }
        }

        #endregion IOutlookRecipientsの実装
    }
}
