using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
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
    /// J21: a typist signed in with the README's start command gets the popup of an author's new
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
                var start = new ProcessStartInfo("mono", $"\"{Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DorviRel.exe")}\" \"{cloud.SignIn("tina", "Typist")}\"")
                {
                    UseShellExecute = false,
                };
                start.EnvironmentVariables["HOME"] = home;
                start.EnvironmentVariables["XDG_CONFIG_HOME"] = Path.Combine(home, ".config");
                start.EnvironmentVariables["XDG_DATA_HOME"] = Path.Combine(home, ".local", "share");
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                start.EnvironmentVariables["DORVIREL_CLOUD_URL"] = cloud.LoginUrl;
                using (var program = Process.Start(start))
                {
                    try
                    {
                        Assert.Contains("起動時初期化終了", WaitForLog(home, "起動時初期化終了"));

                        // The author's two dictations reach the cloud through the cloud client.
                        var login = (LoginInfo)CommandHelper.AnalyzeCloudCommand(new[] { "DorviRel.exe", cloud.SignIn("alice", "Author") });
                        var communicator = CloudCommunication.GetInstance();
                        communicator.Initalize(cloud.ApiUrl);
                        communicator.SetToken(login.AccessToken, login.RefreshToken);
                        foreach (string name in new[] { "ALICE0001.DSS", "ALICE0002.DSS" })
                        {
                            string zip = Path.Combine(home, name + ".zip");
                            File.WriteAllText(zip, name);
                            string url = (await communicator.FilesApi.UploadLocationAsync()).Url;
                            await CloudAzureStorage.UploadBlobAsync(url, zip);
                            await communicator.FilesApi.UploadFinishedAsync(new AudioUploadFinishedRequest(url: url.Split('?')[0] + "/" + name + ".zip", authorId: "ALICE", priority: "02"), "2");
                        }

                        Assert.Contains("Notification.File:ALICE0001.DSS", WaitForLog(home, "Notification.File:ALICE0001.DSS"));
                        Assert.Contains("Notification.File:ALICE0002.DSS", WaitForLog(home, "Notification.File:ALICE0002.DSS"));
                    }
                    finally
                    {
                        if (!program.HasExited)
                        {
                            program.Kill();
                        }
                    }
                }
            }
            Directory.Delete(home, true);
        }

        /// <summary>The program's log once it holds the text, or after 60 seconds.</summary>
        private static string WaitForLog(string home, string text)
        {
            string log = string.Empty;
            for (DateTime until = DateTime.Now.AddSeconds(60); !log.Contains(text) && DateTime.Now < until; Thread.Sleep(500))
            {
                string file = Directory.GetFiles(home, "DorviRel.log", SearchOption.AllDirectories).FirstOrDefault();
                if (file != null)
                {
                    using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                    {
                        log = reader.ReadToEnd();
                    }
                }
            }
            return log;
        }
    }
}
