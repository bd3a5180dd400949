/*
 * Receives mail over IMAP4 with MailKit's ImapClient behind the SOLLATRAMailLibrary interface,
 * each operation wrapped in the base class's Run under its method name. Connect must come first;
 * Recvlist then opens a folder and keeps it in m_folder, and Recvfile and Deletemail work in that
 * folder with the nMessageID that Recvlist stored as the message UID. Disconnect clears both the
 * client and the folder, so a new Connect and Recvlist are needed before those calls can work
 * again.
 */
using System;
using DSS.Mail;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Search;
using SOLLATRA.SOLLATRALogger;

namespace SOLLATRA.Mail.EMail
{
    /// <summary>
    /// IMAP4 library (MailKit). Message ids are the UIDs in the folder last listed.
    /// </summary>
    public class SOLLATRAMailImap : SOLLATRAMailLibrary
    {
        private ImapClient m_client;
        /// <summary>
        /// Set by Recvlist; null before the first listing and again after Disconnect.
        /// </summary>
        private IMailFolder m_folder;

        public SOLLATRAMailImap(ISollatraLog logger) : base(logger)
        {
        }

        public override EnumSOLLATRAMailResult Connect(EnumMailType eType, MailConnect connectparam)
        {
            return Run(nameof(Connect), () =>
            {
                m_client = new ImapClient();
                m_client.Connect(connectparam.hostName, (int)connectparam.port, MailKitMessage.GetSocketOptions(connectparam));
                m_client.Authenticate(connectparam.userName, connectparam.password);
                return EnumSOLLATRAMailResult.SUCCESS;
            });
        }

        public override EnumSOLLATRAMailResult Disconnect()
        {
            return Run(nameof(Disconnect), () =>
            {
                // Disconnect(true) logs out first; a client that is already closed is only
                // disposed.
                if (m_client != null && m_client.IsConnected)
                {
                    m_client.Disconnect(true);
                }
                m_client?.Dispose();
                m_client = null;
                m_folder = null;
                return EnumSOLLATRAMailResult.SUCCESS;
            });
        }

        /// <summary>
        /// Mail is received from the inbox.
        /// </summary>
        public override EnumSOLLATRAMailResult SearchList(ref string[] listProfile)
        {
            string[] list = null;
            EnumSOLLATRAMailResult ret = Run(nameof(SearchList), () =>
            {
                // Returns only the inbox name and needs a connected client; if Run produces no
                // list, the ref array becomes empty instead of null.
                list = new string[] { m_client.Inbox.FullName };
                return EnumSOLLATRAMailResult.SUCCESS;
            });
            listProfile = list ?? new string[0];
            return ret;
        }

        public override EnumSOLLATRAMailResult Recvlist(ref RecvMailParamses recvparam, DateTime lastTime)
        {
            return Recvlist("INBOX", ref recvparam, lastTime);
        }

        /// <summary>
        /// Adds the folder's mails sent after lastTime.
        /// </summary>
        public override EnumSOLLATRAMailResult Recvlist(string strFolder, ref RecvMailParamses recvparam, DateTime lastTime)
        {
            RecvMailParamses list = recvparam;
            return Run(nameof(Recvlist), () =>
            {
                m_folder = m_client.GetFolder(strFolder);
                // Opened read-write so that Deletemail can later flag and expunge messages in this
                // folder.
                m_folder.Open(FolderAccess.ReadWrite);
                // Every message is downloaded in full to read its date, and the date filter runs
                // here rather than on the server; a cancel stops the loop but still returns
                // SUCCESS with the mails gathered so far.
                foreach (UniqueId uid in m_folder.Search(SearchQuery.All))
                {
                    if (IsRecvlistCanceled())
                    {
                        break;
                    }
                    // The UID is cast to int for nMessageID; Recvfile and Deletemail cast it back
                    // to uint.
                    RecvMailParams mail = MailKitMessage.ToRecvMailParams(m_folder.GetMessage(uid), (int)uid.Id);
                    if (mail.date > lastTime)
                    {
                        list.Add(mail);
                    }
                }
                return EnumSOLLATRAMailResult.SUCCESS;
            });
        }

        public override EnumSOLLATRAMailResult Recvfile(RecvMailParams message, RecvMailFile fileItem)
        {
            return Run(nameof(Recvfile), () => MailKitMessage.SaveAttachment(m_folder.GetMessage(new UniqueId((uint)message.nMessageID)), fileItem));
        }

        public override EnumSOLLATRAMailResult Deletemail(RecvMailParams recvparam)
        {
            return Run(nameof(Deletemail), () =>
            {
                // Expunge removes every message in the folder that is flagged Deleted, not only
                // this one.
                m_folder.AddFlags(new UniqueId((uint)recvparam.nMessageID), MessageFlags.Deleted, true);
                m_folder.Expunge();
                return EnumSOLLATRAMailResult.SUCCESS;
            });
        }
    }
}
