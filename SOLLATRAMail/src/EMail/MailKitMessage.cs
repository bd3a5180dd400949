/*
 * Shared helpers for the MailKit POP3 and IMAP libraries: GetSocketOptions turns the connection
 * settings into the socket options passed to Connect, ToRecvMailParams copies a parsed MimeMessage
 * into a RecvMailParams, and SaveAttachment writes one named attachment of a message to a file.
 * The message id given to ToRecvMailParams is stored as passed, so whether it is a POP3 number or
 * an IMAP UID depends on the caller.
 */
using System.IO;
using System.Linq;
using DSS.Mail;
using MailKit.Security;
using MimeKit;

namespace SOLLATRA.Mail.EMail
{
    /// <summary>
    /// What the MailKit libraries share: the socket options of a connection and the mapping of a
    /// MIME message to RecvMailParams.
    /// </summary>
    internal static class MailKitMessage
    {
        /// <summary>
        /// SSLを使う場合はポートに応じて SSL か STARTTLS (MailKit の Auto), 使わない場合は平文
        /// </summary>
        internal static SecureSocketOptions GetSocketOptions(MailConnect connectparam)
        {
            // Only sslType decides the result; sslMode and isSMTPAuth have no effect here.
            return connectparam.sslType == enumSSLType.SSLType_SSL ? SecureSocketOptions.Auto : SecureSocketOptions.None;
        }

        /// <summary>
        /// メール情報に変換
        /// </summary>
        internal static RecvMailParams ToRecvMailParams(MimeMessage message, int messageId)
        {
            RecvMailParams mail = new RecvMailParams();
            // Only the first From mailbox is kept; without one, the empty address that
            // RecvMailParams starts with stays.
            MailboxAddress from = message.From.Mailboxes.FirstOrDefault();
            if (from != null)
            {
                mail.From = new DSS.Mail.MailAddress(from.Address, from.Name ?? string.Empty);
            }
            foreach (MailboxAddress to in message.To.Mailboxes)
            {
                mail.to.Add(new DSS.Mail.MailAddress(to.Address, to.Name ?? string.Empty));
            }
            foreach (MailboxAddress cc in message.Cc.Mailboxes)
            {
                mail.cc.Add(new DSS.Mail.MailAddress(cc.Address, cc.Name ?? string.Empty));
            }
            mail.subject = message.Subject ?? string.Empty;
            mail.text = message.TextBody ?? string.Empty;
            mail.date = message.Date.LocalDateTime;
            // Only MimePart attachments are listed, and a part without a file name adds a null
            // entry.
            mail.Files.AddRange(message.Attachments.OfType<MimePart>().Select(part => part.FileName));
            mail.Mailer = message.Headers[HeaderId.XMailer];
            mail.nMessageID = messageId;
            return mail;
        }

        /// <summary>
        /// 添付ファイルを保存する
        /// </summary>
        internal static EnumSOLLATRAMailResult SaveAttachment(MimeMessage message, RecvMailFile fileItem)
        {
            // The first attachment with a matching name is saved, so of two attachments with the
            // same name only the first can be fetched; a name that matches none throws
            // FileNotFoundException.
            MimePart part = message.Attachments.OfType<MimePart>().FirstOrDefault(p => p.FileName == fileItem.FileName);
            if (part == null)
            {
                throw new FileNotFoundException("Not found an attachedFile : " + fileItem.FileName);
            }
            // File.Create overwrites any existing file at FilePath.
            using (FileStream stream = File.Create(fileItem.FilePath))
            {
                part.Content.DecodeTo(stream);
            }
            return EnumSOLLATRAMailResult.SUCCESS;
        }
    }
}
