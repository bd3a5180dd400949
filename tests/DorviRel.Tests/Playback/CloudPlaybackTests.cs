using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using CloudApi.Model;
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
        private const string Recognition =
            "{\"Word\":\"hello\",\"Offset\":0,\"Duration\":4000000},{\"Word\":\"world\",\"Offset\":5000000,\"Duration\":4000000}";

        private static CloudCommunication Login(CloudServerProcess cloud, string user, string role)
        {
            var login = (LoginInfo)CommandHelper.AnalyzeCloudCommand(new[] { "DorviRel.exe", cloud.SignIn(user, role) });
            var communicator = CloudCommunication.GetInstance();
            communicator.Initalize(cloud.ApiUrl);
            communicator.SetToken(login.AccessToken, login.RefreshToken);
            return communicator;
        }

        /// <summary>
        /// Uploads a dictation zip as FileUpload does and returns its audio id.
        /// </summary>
        private static async Task<decimal> UploadDictation(CloudCommunication communicator, string folder, string dictationFile)
        {
            string zip = AudioFileArchive.CompressZipFile(new List<string> { dictationFile }, Path.Combine(folder, Path.GetFileName(dictationFile) + ".zip"));
            var location = await communicator.ApiCallWrapperAsync(() => communicator.FilesApi.UploadLocationAsync());
            await CloudAzureStorage.UploadBlobAsync(location.Url, zip);
            var request = new AudioUploadFinishedRequest(url: location.Url.Split('?')[0] + "/" + Path.GetFileName(zip), authorId: "DAVE", zipfileName: Path.GetFileName(zip));
            var finished = await communicator.ApiCallWrapperAsync(() => communicator.FilesApi.UploadFinishedAsync(request, "2"));
            File.Delete(zip);
            return finished.TaskId.Value;
        }

        /// <summary>
        /// The RTF text as a RichTextBox shows it.
        /// </summary>
        private static string RtfText(string rtfFile)
        {
            using (var box = new RichTextBox())
            {
                box.LoadFile(rtfFile, RichTextBoxStreamType.RichText);
                return box.Text;
            }
        }

        [Fact]
        public async Task PlaybackDownloadsTheDictationAndWritesTheRecognisedWordsIntoTheTranscript()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                using (var cloud = new CloudServerProcess())
                {
                    var communicator = Login(cloud, "dave", "Author");
                    string dictationFile = Path.Combine(folder, "DAVE0001.DSS");
                    var audio = Encoding.ASCII.GetBytes("audio data of the dictation");
                    File.WriteAllBytes(dictationFile, audio);
                    decimal audioId = await UploadDictation(communicator, folder, dictationFile);
                    File.Delete(dictationFile);
                    using (var client = new WebClient())
                    {
                        client.UploadString($"{cloud.LoginUrl}recognition?audioId={audioId}", "PUT", Recognition);
                    }

                    // StartPlayProcessAsync: the download, then the transcript from the recognition JSON.
                    string destFolder = Path.Combine(folder, "Dictation");
                    Directory.CreateDirectory(destFolder);
                    var progress = new List<int>();
                    var download = new FileDownload(audioId);
                    download.ProgressUpdate += progress.Add;
                    DownloadItem item = await download.Start(destFolder, false, CancellationToken.None);

                    string soundPath = item.ExtractFiles.Single(file => Path.GetFileName(file).ToLower() == Path.GetFileNameWithoutExtension(item.DownaloadZipFile).ToLower());
                    Assert.Equal(audio, File.ReadAllBytes(soundPath));
                    Assert.Contains(90, progress);
                    string jsonFilePath = item.ExtractFiles.Single(file => file.Contains(audioId.ToString()) && file.ToLower().Contains(".json"));

                    // CreateTranscriptFileFromJson
                    string jsonData = "{\"Words\":[" + File.ReadAllText(jsonFilePath, Encoding.UTF8) + "]}";
                    var json = System.Text.Json.JsonSerializer.Deserialize<JsonInfo>(jsonData);
                    json.Words = json.Words.OrderBy(elm => elm.Offset).ToList();
                    string template = Path.Combine(folder, "DefaultTemplate.rtf");
                    File.WriteAllText(template, @"{\rtf1\ansi\deff0{\fonttbl{\f0 Arial;}}\f0\fs22 [VR_START_POSITION]\par}");
                    string transcript = Path.Combine(folder, "DAVE0001.rtf");
                    Assert.True(json.CreatePlaybackData(template, transcript, Encoding.ASCII, new List<DssVerbalComment>(), string.Empty, out string error), error);
                    Assert.Equal("hello world", RtfText(transcript).Trim());
                }
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public async Task PlayingAnAudioIdTheCloudDoesNotKnowEndsInTheCloudError()
        {
            using (var cloud = new CloudServerProcess())
            {
                Login(cloud, "erin", "Typist");
                var ex = await Assert.ThrowsAnyAsync<Exception>(() => new FileDownload(999).Start(Path.GetTempPath(), false, CancellationToken.None));

                var error = CloudApiErrorHelper.CheckCloudError(ex, out int status, out string reason);
                Assert.True(error.IsCloudError());
                Assert.Equal(CloudError.ErrorDictationNotExist, error);
                Assert.False(error.IsLogin());
            }
        }

        [Fact]
        public void TranscriptPutsVerbalCommentWordsInABoldParagraphAndEscapesWhatTheEncodingLacks()
        {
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
                Assert.True(json.CreatePlaybackData(template, transcript, Encoding.ASCII, comments, string.Empty, out string error), error);

                string rtf = File.ReadAllText(transcript, Encoding.ASCII);
                Assert.Contains(@"{\b Heading}", rtf);
                Assert.Contains(@"Dear Zo\u235?", rtf);
                Assert.Equal(new[] { "Letter", "Heading", "Dear Zoë" }, RtfText(transcript).Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries));

                // No words and no text: no transcript.
                Assert.False(new JsonInfo().CreatePlaybackData(template, transcript, Encoding.ASCII, null, string.Empty, out error));
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
