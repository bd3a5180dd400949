/*
 * Round-trips nine bytes through MailAttachedFileCrypt in a throwaway temp folder: the encrypted
 * name must read as OLMENC, a wrong password must fail without leaving a temp file, and the right
 * one must restore the bytes.
 */
using System;
using System.IO;
using DSS;
using DSS.WorkflowLib;
using Xunit;

namespace DorviRel.Tests.WorkflowLib
{
    public class MailAttachedFileCryptTests
    {
        [Fact]
        public void AttachmentDecryptsOnlyWithItsPassword()
        {
            string folder = Path.Combine(Path.GetTempPath(), "olmenc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string src = Path.Combine(folder, "memo.ds2");
                File.WriteAllBytes(src, new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 });
                var crypt = new MailAttachedFileCrypt();

                string encrypted = Path.Combine(folder, "out", "memo.ds2");
                Directory.CreateDirectory(Path.GetDirectoryName(encrypted));
                // encrypted is passed by ref, so the name checked next is whatever Encrypt left in
                // it.
                Assert.Equal(ResultCode.Success, crypt.Encrypt(ref encrypted, src, "pw"));
                Assert.True(crypt.IsOLMENC(Path.GetFileName(encrypted)));
                Assert.False(crypt.IsOLMENC("memo.ds2"));

                string dest = Path.Combine(folder, "memo_OLMENC.ds2");
                Assert.NotEqual(ResultCode.Success, crypt.Decrypt(ref dest, encrypted, "other"));
                Assert.False(File.Exists(Path.Combine(folder, "memo.ds2.tmp")));

                Assert.Equal(ResultCode.Success, crypt.Decrypt(ref dest, encrypted, "pw"));
                // Decrypt rewrites dest, turning memo_OLMENC.ds2 into memo.ds2, which here
                // overwrites the source with identical bytes.
                Assert.Equal(Path.Combine(folder, "memo.ds2"), dest);
                Assert.Equal(new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9 }, File.ReadAllBytes(dest));
            }
            finally
            {
                // The recursive delete also removes the out subfolder, and it runs even when an
                // assertion fails.
                Directory.Delete(folder, true);
            }
        }
    }
}
