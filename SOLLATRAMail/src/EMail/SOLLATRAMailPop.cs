/*
 * Receives mail over POP3 with MailKit's Pop3Client behind the SOLLATRAMailLibrary interface, each
 * operation wrapped in the base class's Run. Connect must come before the other calls. Recvlist
 * reads every message of the session, sets nMessageID to its 1-based number and records its UIDL
 * in m_uids; Recvfile and Deletemail turn that number back into MailKit's 0-based index.
 * GetMessageId uses the recorded UIDL to find a mail's number again in the server's current list.
 */
using System;
using System.Collections.Generic;
using DSS.Mail;
using MailKit.Net.Pop3;
using SOLLATRA.SOLLATRALogger;

namespace SOLLATRA.Mail.EMail
{
    /// <summary>
    /// POP3 library (MailKit). Message ids are the 1-based message numbers of the session; deleted
    /// mails are removed when the session ends.
    /// </summary>
    public class SOLLATRAMailPop : SOLLATRAMailLibrary
    {
        private Pop3Client m_client;
        /// <summary>UIDL of each listed message number</summary>
        private Dictionary<int, string> m_uids = new Dictionary<int, string>();

        public SOLLATRAMailPop(ISollatraLog logger) : base(logger)
        {
        }

        public override EnumSOLLATRAMailResult Connect(EnumMailType eType, MailConnect connectparam)
        {
            return Run(nameof(Connect), () =>
            {
                m_client = new Pop3Client();
                m_client.Connect(connectparam.hostName, (int)connectparam.port, MailKitMessage.GetSocketOptions(connectparam));
                m_client.Authenticate(connectparam.userName, connectparam.password);
                return EnumSOLLATRAMailResult.SUCCESS;
            });
        }

        public override EnumSOLLATRAMailResult Disconnect()
        {
            return Run(nameof(Disconnect), () =>
            {
                if (m_client != null && m_client.IsConnected)
                {
                    m_client.Disconnect(true);
                }
                m_client?.Dispose();
                m_client = null;
                return EnumSOLLATRAMailResult.SUCCESS;
            });
        }

        /// <summary>
        /// POP3 has only the inbox.
        /// </summary>
        public override EnumSOLLATRAMailResult SearchList(ref string[] listProfile)
        {
            // Needs no connection and always returns SUCCESS.
            listProfile = new string[] { "INBOX" };
            return EnumSOLLATRAMailResult.SUCCESS;
        }

        public override EnumSOLLATRAMailResult Recvlist(ref RecvMailParamses recvparam, DateTime lastTime)
        {
            return Recvlist("INBOX", ref recvparam, lastTime);
        }

        /// <summary>
        /// Adds the mails sent after lastTime.
        /// </summary>
        public override EnumSOLLATRAMailResult Recvlist(string strFolder, ref RecvMailParamses recvparam, DateTime lastTime)
        {
            RecvMailParamses list = recvparam;
            return Run(nameof(Recvlist), () =>
            {
                // The cancel check is part of the loop condition, so a cancel ends the listing
                // with SUCCESS and the mails gathered so far; every message is downloaded to read
                // its date.
                for (int i = 0; i < m_client.Count && !IsRecvlistCanceled(); i++)
                {
                    // Index i is stored as number i + 1, so index 0 becomes nMessageID 1.
                    RecvMailParams mail = MailKitMessage.ToRecvMailParams(m_client.GetMessage(i), i + 1);
                    // The UIDL is recorded even for mails that the date filter below drops.
                    m_uids[i + 1] = m_client.GetMessageUid(i);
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
            // Subtracting 1 maps the stored number back to MailKit's 0-based index, e.g.
            // nMessageID 3 reads index 2.
            return Run(nameof(Recvfile), () => MailKitMessage.SaveAttachment(m_client.GetMessage(message.nMessageID - 1), fileItem));
        }

        /// <summary>
        /// Finds the mail's current message number by its UIDL (0 when it is gone).
        /// </summary>
        public EnumSOLLATRAMailResult GetMessageId(RecvMailParams recvparam, ref int messageId)
        {
            int found = 0;
            EnumSOLLATRAMailResult ret = Run(nameof(GetMessageId), () =>
            {
                // IndexOf gives -1 for a UIDL no longer on the server, so found becomes 0; a
                // number that was never listed makes the dictionary lookup throw.
                found = m_client.GetMessageUids().IndexOf(m_uids[recvparam.nMessageID]) + 1;
                return EnumSOLLATRAMailResult.SUCCESS;
            });
            messageId = found;
            return ret;
        }

        public override EnumSOLLATRAMailResult Deletemail(RecvMailParams recvparam)
        {
            return Run(nameof(Deletemail), () =>
            {
                // Message numbers stay valid after this call, because a message marked for
                // deletion keeps its number until the session ends.
                m_client.DeleteMessage(recvparam.nMessageID - 1);
                return EnumSOLLATRAMailResult.SUCCESS;
            });
        }
    }
}
