/*
 * Moves To, Cc and Bcc address lists into and out of an Outlook recipient collection.
 */
using DSS.Mail;

namespace SOLLATRA.Mail
{
    /// <summary>
    /// Outlookの宛先一覧
    /// </summary>
    public interface IOutlookRecipients
    {
        int Count { get; }

        /// <summary>
        /// Cc and Bcc may be left out.
        /// </summary>
        void SetMailAddresses(MailAddresses to, MailAddresses cc = null, MailAddresses bcc = null);

        void GetMailAddresses(ref MailAddresses to, ref MailAddresses cc, ref MailAddresses bcc);
    }
}
