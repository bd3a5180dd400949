/*
 * Converts Outlook senders and recipients into DSS.Mail MailAddress values and prefers a plain
 * SMTP address to an Exchange address. Sender and recipient conversion both end in GetSmtpAddress
 * when an address entry is available. By the entry's type, that method returns the Exchange user's
 * primary SMTP address, a MAPI property, or the entry's own address.
 */
using DSS.Mail;

namespace SOLLATRA.Mail
{
    /// <summary>
    /// 宛先MailAddressの操作クラス
    /// </summary>
    internal class OutlookMailAddress
    {
        /// <summary>
        /// メールアイテムから送信者のMailAddressオブジェクトを取得する
        /// </summary>
        /// <param name="mail">メールアイテム</param>
        /// <returns>送信者のMailAddressオブジェクト</returns>
        static public MailAddress ExtractSenderMailAddress(Microsoft.Office.Interop.Outlook.MailItem mail)
        {
            if (mail == null)
            {
                throw new System.ArgumentNullException();
            }
            // Senders of type EX carry an Exchange address, so the SMTP form is looked up through
            // the sender's address entry; any other type uses SenderEmailAddress as given. The
            // display name is null when Sender itself is null.
            if (mail.SenderEmailType == "EX")
            {
                return new MailAddress(GetSmtpAddress(mail.Sender), mail.Sender?.Name);
            }
            else
            {
                return new MailAddress(mail.SenderEmailAddress, mail?.Sender?.Name);
            }
        }

        /// <summary>
        /// MailAddressオブジェクトへ情報をコピーしたうえで返す
        /// </summary>
        /// <param name="recipient">Recipientオブジェクト</param>
        /// <returns>MailAddressオブジェクト</returns>
        static public MailAddress CreateMailAddressFrom(Microsoft.Office.Interop.Outlook.Recipient recipient)
        {
            // 名前解決をして実メールアドレスを取得
            recipient.Resolve();
            string address;
            // Resolve is tried first; a recipient that stays unresolved, or one without an address
            // entry, falls back to its raw Address string.
            if (recipient.Resolved && recipient.AddressEntry != null)
            {
                address = GetSmtpAddress(recipient.AddressEntry);
            }
            else
            {
                address = recipient.Address;
            }

            return new MailAddress(address, recipient.Name);
        }

        /// <summary>
        /// Outlookのメールアイテムに付属しているアドレスエントリからSMTPアドレスを取得する
        /// </summary>
        /// <param name="addressEntry">メールアイテムに付属しているAddressEntryオブジェクト</param>
        /// <returns>SMTPアドレス</returns>
        static private string GetSmtpAddress(Microsoft.Office.Interop.Outlook.AddressEntry addressEntry)
        {
            /// <summary>
            /// Outlookオブジェクトプロパティ
            /// </summary>
            string PR_SMTP_ADDRESS = "http://schemas.microsoft.com/mapi/proptag/0x39FE001E";

            if (addressEntry.Type == "EX")
            {
                // Exchange UserもしくはExchange Remote Userの場合
                if (addressEntry.AddressEntryUserType == Microsoft.Office.Interop.Outlook.OlAddressEntryUserType.olExchangeUserAddressEntry
                    || addressEntry.AddressEntryUserType == Microsoft.Office.Interop.Outlook.OlAddressEntryUserType.olExchangeRemoteUserAddressEntry)
                {
                    Microsoft.Office.Interop.Outlook.ExchangeUser user = addressEntry.GetExchangeUser();
                    // When GetExchangeUser returns null, control leaves this branch and reaches
                    // the exception at the end of the method.
                    if (user != null)
                    {
                        // ExchangeUserの場合は、アドレスエントリのGetExchangeUserメソッドでExchangeUser
                        // オブジェクトを取得し、ExchangeUserオブジェクトのPrimarySmtpAddressプロパティ
                        // よりSMTPアドレスを取得
                        return user.PrimarySmtpAddress;
                    }
                }
                else
                {
                    return addressEntry.PropertyAccessor.GetProperty(PR_SMTP_ADDRESS);
                }
            }
            else
            {
                // Entries that are not of type EX hold an address that is returned as it is,
                // without a property lookup.
                return addressEntry.Address;
            }

            throw new GalraZoException("Failed to get the smtp address.");
        }
    }
}
