/*
 * End-to-end tests of the cloud client against a local server and blob store started by
 * CloudServerProcess. Each test opens one in a using block, so both child processes are killed and
 * the blob data is deleted even when an assertion fails. A test signs in through Login, then
 * drives the communicator's Users, Files, Accounts and Task APIs, some calls going through
 * ApiCallWrapper and some made directly. Uploads and downloads move the bytes through
 * CloudAzureStorage against the URLs the Files API hands out.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using CloudApi.Client;
using CloudApi.Model;
using CloudCommLib;
using CloudCommLib.Model;
using CloudCommLib.Utility;
using Xunit;

namespace DorviRel.Tests.CloudCommLib
{
    public class CloudCommunicationTests
    {
        [Fact]
        public async Task UploadedDictationDownloadsWithSameBytes()
        {
            using (var cloud = new CloudServerProcess())
            {
                // Signing in as "alice" with role "Author" is expected to give the author ID
                // "ALICE" in the relations.
                var communicator = cloud.Login("alice", "Author");
                var relations = communicator.ApiCallWrapper(() => communicator.UsersApi.GetRelations());
                Assert.Equal("ALICE", relations.AuthorId);

                // A unique temp folder per run; the "down" subfolder receives the download, so the
                // file written back never lands on the source zip.
                string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(Path.Combine(folder, "down"));
                string zip = Path.Combine(folder, "ALICE0001.zip");
                // 300000 bytes from a Random seeded with 7, so every run uploads the same content
                // and the byte-for-byte comparison below is repeatable.
                var bytes = new byte[300000];
                new Random(7).NextBytes(bytes);
                File.WriteAllBytes(zip, bytes);
                try
                {
                    // Upload as FileUpload.UploadAsync does it.
                    var location = await communicator.ApiCallWrapperAsync(() => communicator.FilesApi.UploadLocationAsync());
                    await CloudAzureStorage.UploadBlobAsync(location.Url, zip);
                    var request = new AudioUploadFinishedRequest(url: location.Url.Split('?')[0] + "/" + Path.GetFileName(zip), authorId: relations.AuthorId, zipfileName: Path.GetFileName(zip));
                    var finished = await communicator.ApiCallWrapperAsync(() => communicator.FilesApi.UploadFinishedAsync(request, "2"));
                    Assert.NotNull(finished.TaskId);

                    // Download as FileDownload.DownloadAudioFileAsync does it.
                    var download = await communicator.ApiCallWrapperAsync(() => communicator.FilesApi.DownloadLocationAsync(finished.TaskId));
                    // The returned path is where the blob was written, and it is the file compared
                    // with the source bytes.
                    string path = await CloudAzureStorage.DownloadBlobAsync(download.Url, Path.Combine(folder, "down"), new Progress<int>(), CancellationToken.None);
                    Assert.Equal(bytes, File.ReadAllBytes(path));
                }
                finally
                {
                    // Runs even when an assertion fails, so the temp folder with both zips is
                    // removed.
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public async Task TypistChecksOutAndChecksInTheNextDictation()
        {
            using (var cloud = new CloudServerProcess())
            {
                var communicator = cloud.Login("bob", "Author");
                string zip = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".zip");
                File.WriteAllBytes(zip, new byte[] { 1, 2, 3 });
                // These calls skip ApiCallWrapper, so any API error here throws straight out of
                // the test.
                var location = await communicator.FilesApi.UploadLocationAsync();
                await CloudAzureStorage.UploadBlobAsync(location.Url, zip);
                var finished = await communicator.FilesApi.UploadFinishedAsync(new AudioUploadFinishedRequest(url: location.Url.Split('?')[0] + "/" + Path.GetFileName(zip), authorId: "BOB"), "2");
                // Only the local zip is deleted; the uploaded blob and its task stay on the
                // server.
                File.Delete(zip);

                // Logging in again as a typist replaces the author's communicator for the rest of
                // the test.
                communicator = cloud.Login("carol", "Typist");
                Assert.Equal("carol", communicator.ApiCallWrapper(() => communicator.AccountsApi.GetTypists()).Typists.Single().Name);
                var next = await communicator.ApiCallWrapperAsync(() => communicator.TaskApi.GetNextAudioFileAsync(0));
                // The task made by the author's upload is expected to be the typist's next file.
                Assert.Equal(finished.TaskId, next.NextFileId);
                await communicator.ApiCallWrapperAsync(() => communicator.TaskApi.CheckoutAsync(next.NextFileId));
                await communicator.ApiCallWrapperAsync(() => communicator.TaskApi.CheckinAsync(next.NextFileId));
                // Once the only task is checked in, no next file is left, so NextFileId is null.
                Assert.Null((await communicator.TaskApi.GetNextAudioFileAsync(0)).NextFileId);
            }
        }

        [Fact]
        public void ExpiredAccessTokenIsRefreshedOnce()
        {
            // The extra option is passed straight to the server's command line; the 1500 ms sleep
            // below is meant to outlast that token lifetime.
            using (var cloud = new CloudServerProcess("--access-token-lifetime", "1"))
            {
                var communicator = cloud.Login("dave", "Author");
                string firstToken = communicator.AccessToken;
                Thread.Sleep(1500);

                int calls = 0;
                // The lambda counts its runs: 2 means the first call failed on the expired token
                // and ran again after the wrapper got a new token, which the last assertion checks
                // changed.
                var user = communicator.ApiCallWrapper(() => { calls++; return communicator.UsersApi.GetMyUser(); });

                Assert.Equal("dave", user.UserName);
                Assert.Equal(2, calls);
                Assert.NotEqual(firstToken, communicator.AccessToken);
            }
        }

        [Fact]
        public void UnknownTokensEndInLoginError()
        {
            using (var cloud = new CloudServerProcess())
            {
                var communicator = CloudCommunication.GetInstance();
                // No sign-in here: both tokens are made up, so the call and any token refresh are
                // refused.
                communicator.Initalize(cloud.ApiUrl);
                communicator.SetToken("unknown", "unknown");

                var ex = Assert.Throws<ApiException>(() => communicator.ApiCallWrapper(() => communicator.UsersApi.GetMyUser()));
                // The server's refusal is expected to come out of the wrapper as an ApiException
                // that classifies as a login error, with status 401 and code "E000101".
                var error = CloudApiErrorHelper.CheckCloudError(ex, out int statusCode, out string errorCode);

                Assert.True(error.IsLogin());
                Assert.Equal(401, statusCode);
                Assert.Equal("E000101", errorCode);
            }
        }
    }
}
