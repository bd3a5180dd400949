using System;
using System.IO;
using DSS.CryptionLibrary;
using OptionManagement;
using Xunit;

namespace DorviRel.Tests.Playback
{
    public class UserPasswordManagerTests
    {
        /// <summary>
        /// GetDecryptPassWord's memory: a password entered for an encrypted dictation opens the
        /// author's next one, and the file keeps it encrypted.
        /// </summary>
        [Fact]
        public void PasswordIsKeptPerAuthorAndNotInPlainText()
        {
            // Mono keeps its data-protection keys under the first application data folder it sees:
            // not the one this test deletes.
            CryptoHelper.EncryptString(string.Empty);
            string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
            string configHome = Path.Combine(Path.GetTempPath(), "DorviRelPasswords" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", configHome);
            try
            {
                var manager = UserPasswordManager.GetInstance();
                string author = "AUTHOR" + Guid.NewGuid().ToString("N");
                Assert.Equal(string.Empty, manager.GetPassword(author));

                manager.UpdatePassword(author, "s3cret-pw");
                manager.UpdatePassword("OTHER" + author, "other-pw");
                Assert.Equal("s3cret-pw", manager.GetPassword(author));
                Assert.Equal("other-pw", manager.GetPassword("OTHER" + author));
                string file = OptionManager.GetMinozaProfileBasePath("DORVETRODesktopApp") + "UserPassword.xml";
                Assert.DoesNotContain("s3cret-pw", File.ReadAllText(file));

                manager.UpdatePassword(author, string.Empty);
                Assert.Equal(string.Empty, manager.GetPassword(author));
                Assert.Equal("other-pw", manager.GetPassword("OTHER" + author));
            }
            finally
            {
                Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
                if (Directory.Exists(configHome))
                {
                    Directory.Delete(configHome, true);
                }
            }
        }
    }
}
