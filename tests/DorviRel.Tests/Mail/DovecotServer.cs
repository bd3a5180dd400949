/*
 * Starts a dovecot master in the foreground with POP3 and IMAP listeners on two free loopback
 * ports, a plain-text passwd file and per-user maildirs, and waits until both ports accept
 * connections. Tests add accounts by appending to the passwd file. They put mail into an inbox
 * through IMAP APPEND, whatever protocol they later read it with, using messages that RecorderMail
 * builds. Dispose sends TERM, falls back to Kill after five seconds, and removes the config and
 * mail folders.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using MailKit.Net.Imap;
using MimeKit;

namespace DorviRel.Tests.Mail
{
    /// <summary>
    /// A dovecot POP3/IMAP4 server on 127.0.0.1 with a plain passwd file and maildirs under a
    /// temporary folder (Debian packages dovecot-pop3d and dovecot-imapd).
    /// </summary>
    public sealed class DovecotServer : IDisposable
    {
        /// <summary>
        /// Holds passwd, dovecot.conf, the run and state folders and the log. Mail homes go to a
        /// sibling folder with the "-mail" suffix, taken from the userdb home setting.
        /// </summary>
        private readonly string root = Path.Combine(Path.GetTempPath(), "dovecot-" + Guid.NewGuid().ToString("N"));
        private readonly Process process;

        /// <summary>
        /// Property initializers run before the constructor body, so both ports are known when the
        /// configuration text is built.
        /// </summary>
        public int PopPort { get; } = FreePort();
        public int ImapPort { get; } = FreePort();

        public DovecotServer()
        {
            Directory.CreateDirectory(root);
            // An empty passwd file lets dovecot start with no accounts at all.
            File.WriteAllText(Path.Combine(root, "passwd"), string.Empty);
            // When not running as root, the internal and login users are set to the current user.
            // As root, the userdb maps mail to nobody and nogroup instead.
            bool isRoot = Environment.UserName == "root";
            // As root the mail processes run as nobody, so the maildirs sit straight in /tmp where
            // nobody may create them.
            string conf = string.Join("\n",
                "protocols = pop3 imap",
                "listen = 127.0.0.1",
                $"base_dir = {root}/run",
                $"state_dir = {root}/state",
                $"log_path = {root}/dovecot.log",
                "ssl = no",
                "disable_plaintext_auth = no",
                "auth_mechanisms = plain login",
                "pop3_uidl_format = %08Xu%08Xv",
                isRoot ? "" : $"default_internal_user = {Environment.UserName}\ndefault_login_user = {Environment.UserName}",
                $"passdb {{\n driver = passwd-file\n args = scheme=PLAIN username_format=%u {root}/passwd\n}}",
                $"userdb {{\n driver = static\n args = {(isRoot ? "uid=nobody gid=nogroup " : "")}home={root}-mail/%u\n}}",
                "mail_location = maildir:~/Maildir",
                $"service imap-login {{\n inet_listener imap {{\n  port = {ImapPort}\n }}\n inet_listener imaps {{\n  port = 0\n }}\n}}",
                $"service pop3-login {{\n inet_listener pop3 {{\n  port = {PopPort}\n }}\n inet_listener pop3s {{\n  port = 0\n }}\n}}",
                "");
            File.WriteAllText(Path.Combine(root, "dovecot.conf"), conf);
            // -F keeps dovecot in the foreground, so this process is the master itself and its Id
            // is what Dispose signals. Standard error is redirected so a startup failure can quote
            // it.
            process = Process.Start(new ProcessStartInfo("/usr/sbin/dovecot", $"-F -c {root}/dovecot.conf")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            // The constructor returns only once both listeners answer, and throws otherwise.
            WaitForPort(PopPort);
            WaitForPort(ImapPort);
        }

        /// <summary>
        /// Adds an account to the passwd file (dovecot reads it again when it changes).
        /// </summary>
        public void AddUser(string user, string password)
        {
            File.AppendAllText(Path.Combine(root, "passwd"), $"{user}:{password}\n");
            // Every call pauses 1100 ms after appending, before the caller may log in as the new
            // account.
            Thread.Sleep(1100);
        }

        /// <summary>
        /// Puts a mail into the user's inbox.
        /// </summary>
        public void Deliver(string user, string password, MimeMessage message)
        {
            using (var client = new ImapClient())
            {
                // A plain connection with no TLS, matching ssl = no in the configuration.
                client.Connect("127.0.0.1", ImapPort, MailKit.Security.SecureSocketOptions.None);
                client.Authenticate(user, password);
                // Mail always goes in through IMAP, so POP3 tests read it from the same maildir
                // inbox.
                client.Inbox.Append(new MailKit.AppendRequest(message));
                client.Disconnect(true);
            }
        }

        /// <summary>
        /// A mail sent by a recorder: no X-Mailer, at most one attachment.
        /// </summary>
        public static MimeMessage RecorderMail(string subject, DateTimeOffset date, string fileName, byte[] content)
        {
            var builder = new BodyBuilder { TextBody = "dictation" };
            // A null file name gives a text-only mail with no attachment, and content is then
            // ignored.
            if (fileName != null)
            {
                builder.Attachments.Add(fileName, content);
            }
            var message = new MimeMessage { Subject = subject, Date = date, Body = builder.ToMessageBody() };
            message.From.Add(new MailboxAddress("Recorder", "recorder@example.org"));
            message.To.Add(new MailboxAddress("Typist", "typist@example.org"));
            return message;
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                // TERM lets the master stop its login and auth processes too.
                Process.Start("kill", "-TERM " + process.Id).WaitForExit();
                // A master still running five seconds after TERM is killed.
                if (!process.WaitForExit(5000))
                {
                    process.Kill();
                }
            }
            process.Dispose();
            // Any failure while deleting the folders is swallowed, so Dispose does not throw over
            // leftovers.
            try
            {
                Directory.Delete(root, true);
                Directory.Delete(root + "-mail", true);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Binds port 0 on loopback so the system picks an unused port, reads that port, and
        /// releases it for dovecot to bind.
        /// </summary>
        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private void WaitForPort(int port)
        {
            // Makes up to 100 tries 100 ms apart, about ten seconds, and stops early once dovecot
            // has exited. After that it throws with dovecot's standard error and log text.
            for (int i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    if (process.HasExited)
                    {
                        break;
                    }
                    Thread.Sleep(100);
                }
            }
            string log = File.Exists(Path.Combine(root, "dovecot.log")) ? File.ReadAllText(Path.Combine(root, "dovecot.log")) : string.Empty;
            throw new InvalidOperationException("dovecot did not start: " + process.StandardError.ReadToEnd() + log);
        }
    }
}
