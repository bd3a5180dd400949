using System;
using System.IO;
using System.Threading.Tasks;
using CloudApi.Model;
using CloudCommLib;
using CloudCommLib.Model;
using CloudCommLib.Utility;
using DorviRel.Tests.CloudCommLib;
using Xunit;

namespace DorviRel.Tests.Program
{
    /// <summary>
    /// A typist signed in with the README's start command gets the popup of an author's new
    /// dictations. The stand-in cloud pushes each upload to the channel the program registered, the
    /// program's background task writes it into the Notification folder, and HideForm's watch shows it.
    /// </summary>
    public class TypistNotificationTests
    {
        [Fact]
        public async Task AnAuthorsUploadsAreListedInTheSignedInTypistsPopup()
        {
            string home = Path.Combine(Path.GetTempPath(), "DorviRelPush" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(home);
            using (var cloud = new CloudServerProcess())
            {
                using (var program = StartTests.Start(home, cloud, cloud.SignIn("tina", "Typist")))
                {
                    try
                    {
                        Assert.Contains("起動時初期化終了", StartTests.WaitForLog(home, program, "起動時初期化終了"));

                        // The author's two dictations reach the cloud through the cloud client.
                        var communicator = cloud.Login("alice", "Author");
                        foreach (string name in new[] { "ALICE0001.DSS", "ALICE0002.DSS" })
                        {
                            string zip = Path.Combine(home, name + ".zip");
                            File.WriteAllText(zip, name);
                            string url = (await communicator.FilesApi.UploadLocationAsync()).Url;
                            await CloudAzureStorage.UploadBlobAsync(url, zip);
                            await communicator.FilesApi.UploadFinishedAsync(new AudioUploadFinishedRequest(url: url.Split('?')[0] + "/" + name + ".zip", authorId: "ALICE", priority: "02"), "2");
                        }

                        Assert.Contains("Notification.File:ALICE0001.DSS", StartTests.WaitForLog(home, program, "Notification.File:ALICE0001.DSS"));
                        Assert.Contains("Notification.File:ALICE0002.DSS", StartTests.WaitForLog(home, program, "Notification.File:ALICE0002.DSS"));
                    }
                    finally
                    {
                        StartTests.Stop(program);
                    }
                }
            }
            Directory.Delete(home, true);
        }
    }
}
