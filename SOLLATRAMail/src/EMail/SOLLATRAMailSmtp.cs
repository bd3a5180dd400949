/*
 * Opens and closes a MailKit SMTP connection for a mail profile, signing in only when the profile
 * sets isSMTPAuth. Both steps run inside the base class's Run, so a refused sign-in returns
 * CONFIG_AUTHENTICATE and any other failure returns FAILED, with the error kept for
 * GetLatestLibErrorText. Send is not overridden here.
 */
using DSS.Mail;
using MailKit.Net.Smtp;
using SOLLATRA.SOLLATRALogger;

namespace SOLLATRA.Mail.EMail
{
    /// <summary>
    /// SMTP library (MailKit): connects and signs in when the profile asks for SMTP authentication.
    /// </summary>
    public class SOLLATRAMailSmtp : SOLLATRAMailLibrary
    {
        private SmtpClient m_client;

        public SOLLATRAMailSmtp(ISollatraLog logger) : base(logger)
        {
        }

        public override EnumSOLLATRAMailResult Connect(EnumMailType eType, MailConnect connectparam)
        {
            return Run(nameof(Connect), () =>
            {
                m_client = new SmtpClient();
                m_client.Connect(connectparam.hostName, (int)connectparam.port, MailKitMessage.GetSocketOptions(connectparam));
                if (connectparam.isSMTPAuth)
                {
                    // An AuthenticationException thrown here is turned into CONFIG_AUTHENTICATE by
                    // Run.
                    m_client.Authenticate(connectparam.userName, connectparam.password);
                }
                return EnumSOLLATRAMailResult.SUCCESS;
            });
        }

        public override EnumSOLLATRAMailResult Disconnect()
        {
            return Run(nameof(Disconnect), () =>
            {
                if (m_client != null && m_client.IsConnected)
                {
                    // Passing true sends QUIT before closing. The IsConnected check lets
                    // Disconnect be called after a failed Connect or with no Connect at all.
                    m_client.Disconnect(true);
                }
                m_client?.Dispose();
                m_client = null;
                return EnumSOLLATRAMailResult.SUCCESS;
            });
        }
    }
}
