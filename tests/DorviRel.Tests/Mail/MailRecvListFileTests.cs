/*
 * Drives MailRecvListFile directly with two mails and two profile ids. It checks that repeated
 * failures of one profile's last mail count up, that another profile's count stays separate, and
 * that a success resets the count.
 */
using System;
using System.IO;
using DSS.Mail;
using DSS.TransferOperationLib;
using Xunit;

namespace DorviRel.Tests.Mail
{
    /// <summary>
    /// mailrecv.xml counts the failed receives of a profile's latest mail; at three the receive
    /// asks whether to skip it. The file lives under the application data folder, which the
    /// options tests also move, hence their collection.
    /// </summary>
    [Collection("UtilDataManager")]
    public class MailRecvListFileTests : IDisposable
    {
        private readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string configHome = Path.Combine(Path.GetTempPath(), "DorviRelMailRecv" + Guid.NewGuid().ToString("N"));

        public MailRecvListFileTests()
        {
            // The application data folder is created up front under the temporary XDG_CONFIG_HOME,
            // where the list file is kept.
            Directory.CreateDirectory(Path.Combine(configHome, "OBVOZA", "DORVETRODesktopApp"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
            Directory.Delete(configHome, true);
        }

        [Fact]
        public void FailuresOfTheSameMailAddUpAndASuccessClearsThem()
        {
            RecvMailParams first = new RecvMailParams { subject = "first", nMessageID = 1, date = new DateTime(2026, 12, 1, 9, 0, 0) };
            RecvMailParams second = new RecvMailParams { subject = "second", nMessageID = 2, date = new DateTime(2026, 12, 1, 9, 5, 0) };
            MailRecvListFile list = new MailRecvListFile();

            // A success records the mail with a count of 0.
            list.SetLastMail(7, true, first);
            Assert.Equal(0u, list.GetLastMailCount(7, first));

            // Three failures of the same mail on profile 7 give a count of 3, the point at which
            // the receive asks whether to skip it.
            list.SetLastMail(7, false, second);
            list.SetLastMail(7, false, second);
            list.SetLastMail(7, false, second);
            Assert.Equal(3u, list.GetLastMailCount(7, second));
            // Profile 8 has no record for this mail, so its count is 0.
            Assert.Equal(0u, list.GetLastMailCount(8, second));

            list.SetLastMail(7, true, second);
            Assert.Equal(0u, list.GetLastMailCount(7, second));

            // A first failure on a fresh profile counts 1.
            list.SetLastMail(8, false, first);
            Assert.Equal(1u, list.GetLastMailCount(8, first));
        }
    }
}
