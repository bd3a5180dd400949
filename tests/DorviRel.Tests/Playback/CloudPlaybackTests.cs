/*
 * Two playback paths are tested. The first signs in to a CloudServerProcess as a typist, starts a
 * FileDownload of audio id 999 and checks how CloudApiErrorHelper and CloudApiErrorMessageHelper
 * turn the thrown exception into a message. The second writes an RTF template to a fresh temp
 * folder and passes it to JsonInfo.CreatePlaybackData with three timed words and one verbal
 * comment. It then checks the transcript twice: as raw markup, and as the text RtfText reads back
 * through a RichTextBox.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CloudCommLib;
using CloudCommLib.Model;
using CloudCommLib.Utility;
using DorviRel.Tests.CloudCommLib;
using DorviRel.Utility;
using DSS.DssFormat;
using VRMCommon;
using Xunit;

namespace DorviRel.Tests.Playback
{
    public class CloudPlaybackTests
    {
        /// <summary>
        /// The RTF text as a RichTextBox shows it.
        /// </summary>
        private static string RtfText(string rtfFile)
        {
            // Disposing the control frees its window handle. LoadFile with RichText parses the
            // markup, so Text holds only the visible characters, with paragraph breaks as
            // newlines.
            using (var box = new RichTextBox())
            {
                box.LoadFile(rtfFile, RichTextBoxStreamType.RichText);
                return box.Text;
            }
        }

        [Fact]
        public async Task PlayingAnAudioIdTheCloudDoesNotKnowEndsInTheCloudError()
        {
            using (var cloud = new CloudServerProcess())
            {
                cloud.Login("erin", "Typist");
                // ThrowsAnyAsync passes for the thrown type or any type derived from it, and it
                // returns the exception so CheckCloudError can read its status and reason.
                var ex = await Assert.ThrowsAnyAsync<Exception>(() => new FileDownload(999).Start(Path.GetTempPath(), false, CancellationToken.None));

                // StartPlayProcessAsync's catch: the cloud error's text, and no new sign-in.
                var error = CloudApiErrorHelper.CheckCloudError(ex, out int status, out string reason);
                Assert.True(error.IsCloudError());
                Assert.False(error.IsLogin());
                DSS.GUIResourceLib.Glossary.Initialize("app", "ENU");
                Assert.Equal("There is a problem with the license.\nThe dictation does not exist.\nStatus code: 400, error code: E010603",
                    CloudApiErrorMessageHelper.GetCloudErrorString(false, error, status, reason));
            }
        }

        [Fact]
        public void TranscriptPutsVerbalCommentWordsInABoldParagraphAndEscapesWhatTheEncodingLacks()
        {
            // A GUID in "N" form (32 hex digits, no hyphens) gives each run a folder of its own.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // A template without "[VR_START_POSITION]" takes the words at its end.
                string template = Path.Combine(folder, "Template.rtf");
                File.WriteAllText(template, @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0 Letter\par}");
                var json = new JsonInfo
                {
                    Words = new List<JsonWords>
                    {
                        new JsonWords { Word = "Heading", Offset = 0 },
                        new JsonWords { Word = "Dear", Offset = 30000000 },
                        new JsonWords { Word = "Zoë", Offset = 40000000 },
                    },
                };
                var comments = new List<DssVerbalComment> { new DssVerbalComment { StartPosition = 0, EndPosition = 2000 } };
                string transcript = Path.Combine(folder, "out.rtf");
                // The error text is passed as the assertion's message, so a failing call shows its
                // own reason.
                Assert.True(json.CreatePlaybackData(template, transcript, Encoding.ASCII, comments, string.Empty, out string error), error);

                string rtf = File.ReadAllText(transcript, Encoding.ASCII);
                Assert.Contains(@"{\b Heading}", rtf);
                Assert.Contains(@"Dear Zo\u235?", rtf);
                // RemoveEmptyEntries drops blank lines. Only Heading, at offset 0, sits in the
                // bold paragraph, between the template's Letter and the other words.
                Assert.Equal(new[] { "Letter", "Heading", "Dear Zoë" }, RtfText(transcript).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));

                // No words and no text: no transcript.
                Assert.False(new JsonInfo().CreatePlaybackData(template, transcript, Encoding.ASCII, null, string.Empty, out error));
            }
            finally
            {
                // The recursive delete in finally removes the template and transcript even when an
                // assertion fails.
                Directory.Delete(folder, true);
            }
        }
    }
}
