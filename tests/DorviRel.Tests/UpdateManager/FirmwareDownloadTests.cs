using System;
using System.IO;
using System.Threading;
using System.Xml;
using DSS.UpdateManagerLibrary;
using SOLLATRA.UpdateManagerLibrary;
using Xunit;

namespace DorviRel.Tests.UpdateManager
{
    /// <summary>
    /// The firmware feed's module file is downloaded and checked against the feed's MD5.
    /// </summary>
    public class FirmwareDownloadTests
    {
        [Theory]
        [InlineData(false, ModuleStatus.Completed)]
        [InlineData(true, ModuleStatus.Failed)]
        public void ModuleFileIsDownloadedAndItsHashChecked(bool wrongHash, ModuleStatus expected)
        {
            using (var server = new FeedServer())
            {
                if (wrongHash)
                {
                    server.Replace["2F1600BDD1EF89B67E401553AC04E29C"] = "0F1600BDD1EF89B67E401553AC04E29C";
                }
                var feed = new XmlDocument();
                feed.Load(server.Url + "firmware_download.xml");
                ModuleInformation module = ModuleInformation.CreateList(feed, "DS-9500", string.Empty, ManagementType.Embedded.ToString(), false)[0];

                string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
                Directory.CreateDirectory(dir);
                typeof(ModuleInformation).GetMethod("Initialize", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(module, new object[] { dir });
                var ended = new ManualResetEventSlim();
                module.StatusChanged += (info, status, failCount, end) => { if (end) ended.Set(); };

                module.BeginDownload(new Downloader());
                Assert.True(ended.Wait(30000));

                Assert.Equal(expected, module.Status);
                Assert.Equal(1, server.Hits["firmware/DS9500_V0200.bin"]);
                module.Dispose();
                Directory.Delete(dir, true);
            }
        }
    }
}
