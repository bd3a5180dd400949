/*
 * Drives DSSMail against the shared dovecot fixture over POP3 and IMAP. It connects, lists the
 * mail folders, lists mail newer than a time, saves an attachment, deletes a mail, and reads the
 * list again after reconnecting. A second theory checks that a wrong password comes back as an
 * authentication result.
 */
using System;
using System.IO;
using System.Text;
using DSS.Mail;
using Xunit;

namespace DorviRel.Tests.Mail
{
    /// <summary>
    /// One DovecotServer serves all tests in this class, so each test case uses its own account
    /// name.
    /// </summary>
    public class MailFacadeTests : IClassFixture<DovecotServer>
    {
        private readonly DovecotServer server;

        public MailFacadeTests(DovecotServer server)
        {
            this.server = server;
        }

        private MailConnect Account(string user, string password, EnumMailType type)
        {
            MailConnect connect = new MailConnect();
            connect.hostName = "127.0.0.1";
            // The port follows the protocol, while the mail type itself is passed to Connect
            // separately.
            connect.port = (uint)(type == EnumMailType.ePOP ? server.PopPort : server.ImapPort);
            connect.userName = user;
            connect.password = password;
            connect.SetSSLParam(enumSSLType.SSLType_None, enumSSLMode.UseConfigration);
            return connect;
        }

        [Theory]
        [InlineData(EnumMailType.ePOP)]
        [InlineData(EnumMailType.eIMAP4)]
        public void ReceivesTheDictationAttachmentAndDeletesTheMail(EnumMailType type)
        {
            // The protocol in the name keeps the POP3 and IMAP cases apart on the shared server,
            // e.g. "typistepop" and "typisteimap4".
            string user = "typist" + type.ToString().ToLowerInvariant();
            server.AddUser(user, "secret");
            byte[] dictation = Encoding.ASCII.GetBytes("\u0002dss dictation data");
            DateTimeOffset sent = new DateTimeOffset(2026, 12, 1, 9, 30, 0, TimeSpan.Zero);
            // Three mails go in: "old" two days before sent, "dictation" at sent with a DSS
            // attachment, and "note" one minute later with none.
            server.Deliver(user, "secret", DovecotServer.RecorderMail("old", sent.AddDays(-2), "OLD00001.DSS", dictation));
            server.Deliver(user, "secret", DovecotServer.RecorderMail("dictation", sent, "DS400001.DSS", dictation));
            server.Deliver(user, "secret", DovecotServer.RecorderMail("note", sent.AddMinutes(1), null, null));

            DSSMail mail = new DSSMail();
            Assert.Equal(EnumDSSMailResult.OK, mail.Connect(type, Account(user, "secret", type)));
            string[] targets = new string[0];
            Assert.Equal(EnumDSSMailResult.OK, mail.SearchList(ref targets));
            RecvMailParamses list = new RecvMailParamses();
            foreach (string target in targets)
            {
                // The cut-off is one day before sent, so "old" falls before it, while "dictation"
                // and "note" come after it.
                Assert.Equal(EnumDSSMailResult.OK, mail.Recvlist(target, ref list, sent.AddDays(-1).LocalDateTime));
            }

            // Only mails after the last receive time are listed.
            Assert.Equal(new[] { "dictation", "note" }, list.ConvertAll(m => m.subject));
            RecvMailParams received = list[0];
            Assert.Equal("recorder@example.org", received.From.Address);
            // The mail date comes back as local time.
            Assert.Equal(sent.LocalDateTime, received.date);
            Assert.Equal(new[] { "DS400001.DSS" }, received.Files);
            // RecorderMail sets no X-Mailer header, so Mailer stays null.
            Assert.Null(received.Mailer);
            Assert.Empty(list[1].Files);

            string saved = Path.GetTempFileName();
            try
            {
                Assert.Equal(EnumDSSMailResult.OK, mail.Recvfile(received, new RecvMailFile { FileName = "DS400001.DSS", FilePath = saved }));
                Assert.Equal(dictation, File.ReadAllBytes(saved));
            }
            finally
            {
                File.Delete(saved);
            }

            int messageId = 0;
            // The id fetched for the listed mail equals the nMessageID it was listed with.
            Assert.Equal(EnumDSSMailResult.OK, mail.GetMessageId(received, ref messageId));
            Assert.Equal(received.nMessageID, messageId);
            Assert.Equal(EnumDSSMailResult.OK, mail.Deletemail(received));
            Assert.Equal(EnumDSSMailResult.OK, mail.Disconnect());

            Assert.Equal(EnumDSSMailResult.OK, mail.Connect(type, Account(user, "secret", type)));
            list = new RecvMailParamses();
            // After reconnecting with DateTime.MinValue as the cut-off, every remaining mail is
            // listed and only the deleted "dictation" is missing.
            Assert.Equal(EnumDSSMailResult.OK, mail.Recvlist(targets[0], ref list, DateTime.MinValue));
            Assert.Equal(new[] { "old", "note" }, list.ConvertAll(m => m.subject));
            mail.Disconnect();
        }

        [Theory]
        [InlineData(EnumMailType.ePOP)]
        [InlineData(EnumMailType.eIMAP4)]
        public void WrongPasswordIsAnAuthenticationError(EnumMailType type)
        {
            string user = "author" + type.ToString().ToLowerInvariant();
            server.AddUser(user, "right");

            DSSMail mail = new DSSMail();
            // This password differs from the one the account was added with.
            Assert.Equal(EnumDSSMailResult.CONFIG_AUTHENTICATE, mail.Connect(type, Account(user, "wrong", type)));
            Assert.NotEqual(0, mail.GetLatestLibErrorCode);
            // The library error code is non-zero, and error() reports the same result that Connect
            // returned.
            Assert.Equal(EnumDSSMailResult.CONFIG_AUTHENTICATE, mail.error().Result);
            mail.Disconnect();
        }
    }
}
