/*
 * Drives FileOperation on DS2 files made in a temporary folder, reading each back through
 * GetDictationFromPath after every step. One test starts and ends a transcription and checks
 * process, status, typist and dates as stored in the file. Another starts a second dictation
 * written into the same folder after the first was started, retrying until it succeeds. The third
 * calls the non-public MoveDictationOnStatusFinished by reflection to show a finished dictation
 * moves only when its typist is the current user.
 */
using System;
using System.IO;
using System.Reflection;
using DSS;
using DSS.DictationLib;
using DSS.DssFormat;
using DSS.DssFormat.IO;
using DSS.CommonGUILib;
using DSS.FolderLib;
using DSS.FileOperationLib;
using DSS.UtilityLib;
using Xunit;

namespace DorviRel.Tests.FileOperation
{
    /// <summary>
    /// A downloaded dictation read and transcribed the way OperateDictationFile does it.
    /// </summary>
    public class TranscriptionTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "fileop-" + Guid.NewGuid().ToString("N"));

        public TranscriptionTests()
        {
            Directory.CreateDirectory(folder);
        }

        public void Dispose()
        {
            AppCoreModule.Dispose();
            Directory.Delete(folder, true);
        }

        /// <summary>A DS2 file with a header and some audio bytes; its licence is AVR, as the auto-transcribed dictations of the cloud are.</summary>
        private string MakeDictation(string name, string author)
        {
            string path = Path.Combine(folder, name);
            var header = new DssFileHeader
            {
                FileFormat = DssFileFormat.DS2,
                LicenseID = DssLicenseID.AVR,
                AuthorID = author,
                PriorityLevel = 3,
                RecTimeLength = 90000,
            };
            // Header, then 4000 zero bytes of audio; no status is written, yet Read reports
            // Finished, as the first test asserts.
            using (var stream = File.Create(path))
            {
                stream.Write(header.ToBytes(), 0, DssFileHeader.Size);
                stream.Write(new byte[4000], 0, 4000);
            }
            return path;
        }

        /// <summary>
        /// Fails the test unless GetDictationFromPath returns Success; each call builds a new
        /// DictationReference from the file at path, so the asserts see what was stored.
        /// </summary>
        private static DictationReference Read(string path)
        {
            DictationReference dictation;
            Assert.Equal(ResultCode.Success, DSS.FileOperationLib.FileOperation.GetDictationFromPath(path, out dictation));
            return dictation;
        }

        [Fact]
        public void StartAndFinishTranscriptionChangeTheStatus()
        {
            string path = MakeDictation("job.ds2", "DRSMITH");

            DictationReference dictation = Read(path);
            Assert.Equal("DRSMITH", dictation.AuthorID);
            Assert.Equal(DictationStatus.Finished, dictation.DictationStatus);
            Assert.Equal(90000, dictation.RecordingTime);

            DSS.FileOperationLib.FileOperation fileOperation = AppCoreModule.GetFileOperation();
            CommandSpecification commandSpec = null;
            string password = string.Empty;
            // commandSpec starts null and password empty; both go by ref, so StartTranscription
            // may replace them, and the same variables are passed on to EndTranscription.
            Assert.Equal(ResultCode.Success, fileOperation.StartTranscription(dictation, ref commandSpec, ref password, false, false));

            DictationReference started = Read(path);
            Assert.Equal(DictationProcess.Transcription, started.DictationProcess);
            Assert.Equal(DictationStatus.Working, started.DictationStatus);
            Assert.False(string.IsNullOrEmpty(started.TypistID));
            // Starting stamps a typist and a start date into the file.
            Assert.NotEqual(DateTime.MinValue, started.TranscriptionStartedDate);

            // The end status dialog's "Finished" is DictationStatus.Completed.
            fileOperation.EndTranscription(dictation, DictationStatus.Completed, string.Empty, ref commandSpec, -1);

            DictationReference finished = Read(path);
            Assert.Equal(DictationProcess.Busy, finished.DictationProcess);
            Assert.Equal(DictationStatus.Completed, finished.DictationStatus);
            Assert.Equal("DRSMITH", finished.AuthorID);
        }

        [Fact]
        public void ADictationDownloadedLaterIntoTheSameFolderCanBeTranscribed()
        {
            DSS.FileOperationLib.FileOperation fileOperation = AppCoreModule.GetFileOperation();
            CommandSpecification commandSpec = null;
            string password = string.Empty;
            DictationReference first = Read(MakeDictation("first.ds2", "DRSMITH"));
            Assert.Equal(ResultCode.Success, fileOperation.StartTranscription(first, ref commandSpec, ref password, false, false));

            DictationReference second = Read(MakeDictation("second.ds2", "DRJONES"));
            ResultCode result = ResultCode.FAILED;
            // Up to 100 tries 100 ms apart, about 10 seconds, because StartTranscription on the
            // second file may not return Success at once; the loop stops at the first Success.
            for (int i = 0; i < 100 && result != ResultCode.Success; i++)
            {
                System.Threading.Thread.Sleep(100);
                result = fileOperation.StartTranscription(second, ref commandSpec, ref password, false, false);
            }
            Assert.Equal(ResultCode.Success, result);
            Assert.Equal(DictationProcess.Transcription, Read(second.FilePath).DictationProcess);
        }

        [Fact]
        public void AFileAnotherTypistTranscribesIsNotMovedOnFinish()
        {
            string finishedPath = Path.Combine(folder, "Finished");
            Directory.CreateDirectory(finishedPath);
            var source = new Folder(folder, FolderType.DictationInbox, null);
            var finished = new Folder(finishedPath, FolderType.Finished, null);

            // Processor is a non-public property of FileOperation and
            // MoveDictationOnStatusFinished a non-public method of its type, both found by name,
            // so renaming either breaks this test at run time.
            object processor = typeof(DSS.FileOperationLib.FileOperation).GetProperty("Processor", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(AppCoreModule.GetFileOperation());
            MethodInfo moveOnFinished = processor.GetType().GetMethod("MoveDictationOnStatusFinished", BindingFlags.NonPublic | BindingFlags.Instance);
            // Arguments in order: the dictation, the source folder, the finished folder and true.
            Func<DictationReference, ResultCode> move = item => (ResultCode)moveOnFinished.Invoke(processor, new object[] { item, source, finished, true });

            DictationReference others = Read(MakeDictation("other.ds2", "DRSMITH"));
            others.DictationProcess = DictationProcess.Transcription;
            others.DictationStatus = DictationStatus.Finished;
            others.TypistID = "OTHERTYPIST";
            // With a typist other than the current user, the move refuses with ErrorUnknownStatus
            // and the file stays where it was.
            Assert.Equal(ResultCode.ErrorUnknownStatus, move(others));
            Assert.True(File.Exists(others.FilePath));

            DictationReference mine = Read(MakeDictation("mine.ds2", "DRSMITH"));
            mine.DictationProcess = DictationProcess.Transcription;
            mine.DictationStatus = DictationStatus.Finished;
            // The current user's name as typist lets the move go ahead: the file ends up under
            // Finished with the same name and is gone from the inbox.
            mine.TypistID = Environment.UserName;
            Assert.Equal(ResultCode.Success, move(mine));
            Assert.True(File.Exists(Path.Combine(finishedPath, "mine.ds2")));
            Assert.False(File.Exists(mine.FilePath));
            source.Dispose();
            finished.Dispose();
        }
    }
}
