/*
 * Each test gets a fresh application data folder holding the options of a typist who signed in
 * before; the test uploads an author's DSS dictation with recognised words to a local cloud
 * server. It then drives OperateDictationFile through two transcription rounds on a custom
 * synchronization context that only the test thread drains. Each round checks the task out, starts
 * playback, reads the editor, sets a comment, closes the editor and answers the end-status dialog
 * from a timer, then looks for the new status in the cloud's dictation list. The comment set in
 * the Pending round must come back in the Finished round, so the round order matters.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CloudCommLib;
using CloudCommLib.Model;
using CloudCommLib.Utility;
using DorviRel.Tests.CloudCommLib;
using DorviRel.Utility;
using DSS.CryptionLibrary;
using DSS.DssFormat;
using DSS.DssFormat.IO;
using OptionManagement;
using Xunit;

namespace DorviRel.Tests.Playback
{
    /// <summary>
    /// Cloud playback as HideForm.PlaybackCloudProc runs it: OperateDictationFile over the stand-in cloud, with the
    /// options of a typist under a fresh application data folder.
    /// </summary>
    public class OperateDictationFileTests : IDisposable
    {
        /// <summary>
        /// Captured at construction so Dispose can put back the earlier value, null included when
        /// the variable was unset.
        /// </summary>
        private readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string folder = Path.Combine(Path.GetTempPath(), "DorviRelPlayback" + Guid.NewGuid().ToString("N"));

        public OperateDictationFileTests()
        {
            // Mono keeps its data-protection keys under the first application data folder it sees.
            CryptoHelper.EncryptString(string.Empty);
            Directory.CreateDirectory(folder);
            // Set only after the encryption call above, so the options the program writes from
            // here on land in this test's folder, which Dispose deletes.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(folder, "config"));
            // A typist who signed in before starts the program again.
            TestSettings.StartAsReturningUser(CloudUserType.Typist);
        }

        public void Dispose()
        {
            // Drops the option singleton built by StartAsReturningUser before its folder is
            // deleted, so a later test builds its own.
            UtilDataManager.DestoryInstance();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", oldConfigHome);
            Directory.Delete(folder, true);
            // OperateDictationFile keeps the transcript in the user's documents.
            File.Delete(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "DORVETRO Desktop App", "Recognition", "DAVE0001.rtf"));
        }

        /// <summary>An author's DSS dictation, uploaded as FileUpload does it; its recognition added by the cloud.</summary>
        private async Task<decimal> UploadRecognisedDictation(CloudServerProcess cloud)
        {
            var communicator = cloud.Login("dave", "Author");
            string dictation = Path.Combine(folder, "DAVE0001.DSS");
            // The header is followed by 4000 zero bytes of audio.
            var header = new DssFileHeader { FileFormat = DssFileFormat.DSS, LicenseID = DssLicenseID.Minoza, AuthorID = "DAVE", RecTimeLength = 10000 };
            using (var stream = File.Create(dictation))
            {
                stream.Write(header.ToBytes(), 0, DssFileHeader.Size);
                stream.Write(new byte[4000], 0, 4000);
            }
            // The dictation goes to the cloud as a zip; the zip and the DSS file are deleted once
            // the upload is finished.
            string zip = AudioFileArchive.CompressZipFile(new List<string> { dictation }, dictation + ".zip");
            var location = await communicator.FilesApi.UploadLocationAsync();
            await CloudAzureStorage.UploadBlobAsync(location.Url, zip);
            var finished = await communicator.FilesApi.UploadFinishedAsync(new CloudApi.Model.AudioUploadFinishedRequest(url: location.Url.Split('?')[0] + "/" + Path.GetFileName(zip), authorId: "DAVE"), "2");
            File.Delete(zip);
            File.Delete(dictation);
            using (var client = new WebClient())
            {
                // "world" is listed before "hello" but has offset 5000000 against 0, so the
                // editor's "hello world" shows the program orders words by offset, not by list
                // order.
                client.UploadString($"{cloud.LoginUrl}recognition?audioId={finished.TaskId}", "PUT",
                    "{\"Word\":\"world\",\"Offset\":5000000,\"Duration\":4000000},{\"Word\":\"hello\",\"Offset\":0,\"Duration\":4000000}");
            }
            // The task id of the upload serves as the audio id for checkout and playback.
            return finished.TaskId.Value;
        }

        /// <summary>
        /// The awaits' way back to this thread. (Mono's WindowsFormsSynchronizationContext posts to the
        /// thread of the first one made, which may be an earlier test's; so the forms must not install it.)
        /// </summary>
        private sealed class MessageLoopContext : SynchronizationContext
        {
            /// <summary>
            /// A blocking collection lets PumpUntil wait up to 20 ms for a continuation instead of
            /// spinning.
            /// </summary>
            public readonly BlockingCollection<Action> Posted = new BlockingCollection<Action>();

            /// <summary>
            /// Continuations are queued, not run; they run only when PumpUntil drains the queue on
            /// the test thread.
            /// </summary>
            public override void Post(SendOrPostCallback d, object state)
            {
                Posted.Add(() => d(state));
            }
        }

        private readonly MessageLoopContext loop = new MessageLoopContext();

        /// <summary>
        /// Pumps window messages and queued continuations for up to 60 seconds; the final assert
        /// makes a timeout fail the test instead of returning quietly.
        /// </summary>
        private void PumpUntil(Func<bool> done)
        {
            var deadline = DateTime.UtcNow.AddSeconds(60);
            while (!done() && DateTime.UtcNow < deadline)
            {
                Application.DoEvents();
                // Drains every queued continuation, including any that a continuation posts while
                // running.
                while (loop.Posted.TryTake(out Action posted, 20))
                {
                    posted();
                }
            }
            Assert.True(done());
        }

        [Fact]
        public void TypistTranscribesTheRecognisedWordsPendingKeepsTheCommentAndFinishingChecksTheTaskIn()
        {
            using (var cloud = new CloudServerProcess())
            {
                // The upload runs before loop is installed, so its awaits never queue onto a
                // context that nothing pumps yet.
                decimal audioId = UploadRecognisedDictation(cloud).GetAwaiter().GetResult();
                var communicator = cloud.Login("tina", "Typist");

                // HideForm's thread: a message loop that the awaits come back to.
                var oldContext = SynchronizationContext.Current;
                // Keeps the forms made below from replacing loop as the current context.
                WindowsFormsSynchronizationContext.AutoInstall = false;
                SynchronizationContext.SetSynchronizationContext(loop);
                try
                {
                    string destFolder = Directory.CreateDirectory(Path.Combine(folder, "Dictation")).FullName;
                    // Empty for the first round; the second round expects the text the first round
                    // saved.
                    string comment = string.Empty;
                    // Each pair is the radio button to choose and the status the cloud's list must
                    // then show.
                    foreach (var answer in new[] { ("pendingRadioButton", "Pending"), ("finishedRadioButton", "Finished") })
                    {
                        // The dictation list page checks the task out before it starts the program.
                        Task.Run(() => communicator.TaskApi.CheckoutAsync(audioId)).GetAwaiter().GetResult();
                        var playback = new OperateDictationFile(null);
                        bool ended = false;
                        playback.PlayProcessEnd += isPageUpdate => ended = true;
                        var start = playback.StartPlayProcessAsync(audioId, CloudUserType.Typist, destFolder);
                        // The start is not blocked on; its awaits come back through loop, which
                        // PumpUntil drains.
                        PumpUntil(() => start.IsCompleted);
                        // Result is read only after IsCompleted, so it does not block the thread
                        // that runs continuations.
                        Assert.False(start.Result);

                        // The transcription editor shows the recognised words in the order spoken,
                        // and the comment saved with Pending.
                        Assert.True(playback.IsTCW);
                        // Single throws unless exactly one control of that name exists.
                        var editor = (RichTextBox)playback.TCWWindow.Controls.Find("richTextBoxDocument", true).Single();
                        Assert.Equal("hello world", editor.Text.Trim());
                        Assert.Equal(comment, playback.TCWWindow.InformationComment);
                        // Sets the editor's comment and keeps it for the next round's check.
                        playback.TCWWindow.InformationComment = comment = "Check the name";

                        // The typist closes the editor and answers.
                        var window = playback.TCWWindow;
                        // The dialog appears only after Close, so it is answered from a timer
                        // tick, which arrives while Application.DoEvents pumps messages.
                        var timer = new System.Windows.Forms.Timer { Interval = 200 };
                        timer.Tick += (s, e) =>
                        {
                            var dialog = Application.OpenForms.OfType<DSS.GUIControlLib.TranscribeEndStatus>().FirstOrDefault();
                            // A dialog can be in OpenForms before it is shown.
                            if (dialog != null && dialog.Visible)
                            {
                                // Stopped first so a later tick does not answer again.
                                timer.Stop();
                                ((RadioButton)dialog.Controls.Find(answer.Item1, true).Single()).Checked = true;
                                ((Button)dialog.Controls.Find("okButton", true).Single()).PerformClick();
                            }
                        };
                        timer.Start();
                        window.Close();
                        // ended is set by the PlayProcessEnd handler.
                        PumpUntil(() => ended);

                        Assert.False(playback.IsTCW);
                        using (var client = new WebClient())
                        {
                            // The row of the cloud's HTML list: audio id, author, zip name and the
                            // chosen status.
                            Assert.Contains($"<tr><td>{audioId}</td><td>DAVE</td><td>DAVE0001.DSS.zip</td><td>{answer.Item2}</td>", client.DownloadString(cloud.LoginUrl + "dictations"));
                        }
                        // Each round uses a new OperateDictationFile.
                        playback.Dispose();
                    }
                }
                finally
                {
                    // Restored in finally so later code on this thread does not post to a context
                    // nobody drains.
                    SynchronizationContext.SetSynchronizationContext(oldContext);
                    WindowsFormsSynchronizationContext.AutoInstall = true;
                }
            }
        }
    }
}
