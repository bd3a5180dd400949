/*
 * Round-trips a dictation's management data through the XML file kept beside the audio file: a
 * WorkItemProperties with status, process, author, password and one edit history entry is saved
 * under a lock, then read back by a fresh DictationXML. The test checks that the password never
 * appears in the saved text yet comes back, and that LoadFromManageFile returns false when there
 * is no manage file.
 */
using System;
using System.IO;
using DSS;
using DSS.DictationLib;
using DSS.DictationXMLLib;
using Xunit;

namespace DorviRel.Tests.DictationLib
{
    // CryptoHelper keeps its key under XDG_CONFIG_HOME, which the option tests move.
    [Collection("UtilDataManager")]
    public class DictationXMLTests
    {
        [Fact]
        public void ManageFileKeepsStatusHistoryAndPasswordButNotInPlainText()
        {
            // A fresh folder per run, so the a.ds2.xml written below cannot clash with another
            // run's file.
            string folder = Path.Combine(Path.GetTempPath(), "dictxml-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string path = Path.Combine(folder, "a.ds2");
                var item = new WorkItemProperties(WorkItemKind.Dictation)
                {
                    FilePath = path,
                    DictationStatus = DictationStatus.Pending,
                    DictationProcess = DictationProcess.Transcription,
                    AuthorID = "AUTHOR",
                    EncryptionPassword = "secret-pw",
                };
                item.EditHistory.Enqueue(new EditJobHistory { Editor = new UserInfo("pc", "typist"), EditDate = new DateTime(2026, 1, 2, 3, 4, 5), Kind = EditJobHistory.JobKind.Resume });

                var xml = new DictationXML(path, item.ObjectKind);
                xml.Lock();
                // SaveAll runs between Lock and Unlock, and writes the path + ".xml" file that the
                // next line reads as plain text.
                xml.SaveAll(item);
                xml.Unlock();
                Assert.DoesNotContain("secret-pw", File.ReadAllText(path + ".xml"));

                var reread = new DictationXML(path);
                Assert.True(reread.LoadFromManageFile());
                Assert.True(reread.ValidateDictationXML("test"));
                // Saved as Pending, the status reads back as Pause; this assert pins that mapping.
                Assert.Equal(DictationStatus.Pause, reread.DictationStatus);
                Assert.Equal(DictationProcess.Transcription, reread.DictationProcess);
                Assert.Equal("AUTHOR", reread.AuthorID);
                Assert.Equal("secret-pw", reread.EncriptionPassword);
                var history = Assert.Single(reread.EditHistory);
                Assert.Equal(EditJobHistory.JobKind.Resume, history.Kind);
                Assert.Equal("typist", history.Editor.UserName);
                Assert.Equal(path, reread.FilePath);

                Assert.False(new DictationXML(Path.Combine(folder, "none.ds2")).LoadFromManageFile());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
