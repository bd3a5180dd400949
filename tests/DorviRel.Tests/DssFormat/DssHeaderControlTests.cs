/*
 * Tests DssHeaderControl against DS2 files built on disk from a DssFileHeader plus random audio
 * bytes, and against a hand-written WAV file. The import test follows the header edits in order:
 * open, DSSNewHeader, then each field written with the lock attribute cleared and put back. A
 * reread control must see the changes while the file length stays the same. Other tests show a
 * locked header refusing writes, a WAV answering from its RIFF fields, and DssCryptMulti's
 * encrypt, decrypt-test and decrypt agreeing on a wrong password.
 */
using System;
using System.IO;
using DSS.DssFormat;
using DSS.DssFormat.IO;
using Xunit;

namespace DorviRel.Tests.DssFormat
{
    public class DssHeaderControlTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own folder, created by
        /// the constructor and deleted with its contents by Dispose.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "dsshdr-" + Guid.NewGuid().ToString("N"));

        public DssHeaderControlTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        /// <summary>A DS2 file with a header and some audio bytes.</summary>
        private string MakeDictation(string name, string author, int priorityLevel, DssLicenseID license)
        {
            string path = Path.Combine(folder, name);
            var header = new DssFileHeader
            {
                FileFormat = DssFileFormat.DS2,
                LicenseID = license,
                AuthorID = author,
                PriorityLevel = priorityLevel,
                AttributeFlag = DssAttributeFlag.Locked,
                RecTimeLength = 90000,
            };
            byte[] audio = new byte[5000];
            new Random(7).NextBytes(audio);
            using (var stream = File.Create(path))
            {
                // Header first, exactly DssFileHeader.Size bytes, then the audio; the import test
                // checks the length is still Size + 5000 after the edits.
                stream.Write(header.ToBytes(), 0, DssFileHeader.Size);
                stream.Write(audio, 0, audio.Length);
            }
            return path;
        }

        [Fact]
        public void ImportRewritesAuthorAndPriorityAndTheFileKeepsThem()
        {
            string path = MakeDictation("a.ds2", "dr smith", 9, DssLicenseID.AVR);

            // The steps of HideForm's import: read, DSSNewHeader, then author and priority set with
            // the lock attribute cleared and put back.
            DssHeaderControl.DssHeaderInitialize();
            using (var headerControl = DssHeaderControl.GetHeaderControl(path, false))
            {
                Assert.NotEqual(DssLicenseID.DSS_UNCERTIFIED, headerControl.LicenseID);
                var authorID = headerControl.AuthorID.Replace(" ", "_");
                // Level 9 from MakeDictation is above 7, so this picks Priority; it is read before
                // DSSNewHeader, which resets the status to Normal as asserted next.
                var priorityStatus = headerControl.PriorityLevel <= 7 ? DssPriorityStatus.Normal : DssPriorityStatus.Priority;
                headerControl.DSSNewHeader(path);
                Assert.Equal(DssPriorityStatus.Normal, headerControl.PriorityStatus);

                // Each setter runs with the attribute cleared and restored right after, so the
                // file ends up locked as before; without clearing, the write is refused with
                // ALLREADY_LOCK as LockedHeaderRefusesWrites shows.
                foreach (Action set in new Action[] { () => headerControl.AuthorID = authorID.ToUpper(), () => headerControl.PriorityStatus = priorityStatus })
                {
                    DssAttributeFlag attribute = headerControl.AttributeFlag;
                    headerControl.AttributeFlag = DssAttributeFlag.DSS_ATTRIBUTE_FALSE;
                    set();
                    headerControl.AttributeFlag = attribute;
                }
            }
            DssHeaderControl.DssHeaderFinalize();

            using (var reread = DssHeaderControl.GetHeaderControl(path, false))
            {
                // "dr smith" becomes "dr_smith" by the space replace, then "DR_SMITH" by ToUpper.
                Assert.Equal("DR_SMITH", reread.AuthorID);
                Assert.Equal(DssPriorityStatus.Priority, reread.PriorityStatus);
                Assert.Equal(3, reread.PriorityLevel);
                Assert.Equal(DssFileFormat.DS2, reread.FileFormat);
                Assert.Equal(90000, reread.RecTimeLength);
            }
            Assert.Equal(DssFileHeader.Size + 5000, new FileInfo(path).Length);
        }

        [Fact]
        public void LockedHeaderRefusesWrites()
        {
            string path = MakeDictation("b.ds2", "AUTHOR", 3, DssLicenseID.AVR);
            using (var headerControl = DssHeaderControl.GetHeaderControl(path, false))
            {
                headerControl.AuthorID = "OTHER";
                // The write is not applied and the refusal shows only through LastError; the
                // reread below still finds the old author.
                Assert.Equal(DssHeaderResult.ALLREADY_LOCK, headerControl.LastError);
            }
            using (var reread = DssHeaderControl.GetHeaderControl(path, false))
            {
                Assert.Equal("AUTHOR", reread.AuthorID);
            }
        }

        [Fact]
        public void WaveFileAnswersFromItsContents()
        {
            string path = Path.Combine(folder, "c.wav");
            using (var writer = new BinaryWriter(File.Create(path)))
            {
                // 8 kHz, 16 bit, stereo: 32000 bytes a second; 16000 bytes of data = 500 ms.
                writer.Write("RIFF".ToCharArray()); writer.Write(36 + 16000); writer.Write("WAVE".ToCharArray());
                // The fmt chunk is 16 bytes, format tag 1, 2 channels; block align 4 is 2 channels
                // times 2 bytes per sample.
                writer.Write("fmt ".ToCharArray()); writer.Write(16); writer.Write((short)1); writer.Write((short)2);
                writer.Write(8000); writer.Write(32000); writer.Write((short)4); writer.Write((short)16);
                // The RIFF size written first, 36 + 16000, counts everything after its own field:
                // 4 for WAVE, 24 for the fmt chunk, 8 for the data chunk header, then the 16000
                // data bytes.
                writer.Write("data".ToCharArray()); writer.Write(16000); writer.Write(new byte[16000]);
            }
            using (var headerControl = DssHeaderControl.GetHeaderControl(path, false))
            {
                // A WAV has no DSS header, so duration and channels come from its RIFF fields and
                // the licence reads as uncertified.
                Assert.False(headerControl.HasHeader);
                Assert.Equal(DssFileFormat.WAV, headerControl.FileFormat);
                Assert.Equal(2, headerControl.QualityDetail.Channels);
                Assert.Equal(500, headerControl.RecTimeLength);
                Assert.Equal(DssLicenseID.DSS_UNCERTIFIED, headerControl.LicenseID);
            }
        }

        [Fact]
        public void WrongPasswordFailsWhereDecryptTestSaysSo()
        {
            string plain = MakeDictation("d.ds2", "AUTHOR", 3, DssLicenseID.AVR);
            string encrypted = Path.Combine(folder, "d-enc.ds2");
            string decrypted = Path.Combine(folder, "d-dec.ds2");
            // Destination comes before source; 0 means success.
            Assert.Equal(0, DssCryptMulti.EncryptFile(encrypted, plain, "right", null, 0, false));
            using (var headerControl = DssHeaderControl.GetHeaderControl(encrypted, false))
            {
                Assert.Equal(DssEncryptStatus.Encrypted, headerControl.EncryptionStatus);
            }

            Assert.Equal(DssHeaderResult.InvalidPassword, DssCryptMulti.DecryptTest(encrypted, "wrong", false));
            // With the wrong password DecryptFile returns nonzero and leaves no output file,
            // matching what DecryptTest reported.
            Assert.NotEqual(0, DssCryptMulti.DecryptFile(decrypted, encrypted, "wrong", null, 0, false));
            Assert.False(File.Exists(decrypted));

            Assert.Equal(DssHeaderResult.Success, DssCryptMulti.DecryptTest(encrypted, "right", true));
            Assert.Equal(0, DssCryptMulti.DecryptFile(decrypted, encrypted, "right", null, 0, false));
            // The right password gives back the plain file byte for byte.
            Assert.Equal(File.ReadAllBytes(plain), File.ReadAllBytes(decrypted));
        }
    }
}
