/*
 * Runs UpdateManagerModel against a local FeedServer serving update and firmware feeds, and holds
 * a cross-process lock file for each test's lifetime. One theory checks that CheckUpdate reports
 * and offers only a version newer than the current one. The other builds two recorder devices over
 * temporary folders, polls UpdateFirmware until a download starts and waits for the download to
 * end. With the right hash it then checks that the firmware is offered and written to the first
 * recorder, then to the second, which is queued during the offer. In both cases the feed and the
 * firmware file are each fetched once.
 */
using System;
using System.IO;
using System.Reflection;
using System.Threading;
using DorviRel.Utility;
using DorviRel.Utility.UpdateManager;
using Recorder = DSS.DeviceOperation.Device;
using DSS.UpdateManagerLibrary;
using OlyAudComLib;
using Xunit;

namespace DorviRel.Tests.UpdateManager
{
    /// <summary>
    /// The update check and the firmware update on connect, against the feeds served
    /// from 127.0.0.1.
    /// </summary>
    public class UpdateManagerModelTests : IDisposable
    {
        /// <summary>
        /// Taken in the field initializer, so the lock is held from construction until Dispose.
        /// </summary>
        private readonly FileStream folderLock = LockUpdateManagerFolders();

        public void Dispose()
        {
            // DeleteOnClose removes the lock file here, letting a waiting run create it.
            folderLock.Dispose();
        }

        /// <summary>
        /// The model's folders are the user's, which test runs of other checkouts on this machine
        /// share; a lock file created exclusively keeps them apart (a stale one is taken over).
        /// </summary>
        private static FileStream LockUpdateManagerFolders()
        {
            // A fixed name in the temp folder, so every run on the machine contends for the same
            // file.
            string path = Path.Combine(Path.GetTempPath(), "DorviRel.UpdateManager.lock");
            var watch = System.Diagnostics.Stopwatch.StartNew();
            while (true)
            {
                try
                {
                    // CreateNew throws IOException while the file exists; FileShare.None keeps
                    // others out while it is held.
                    return new FileStream(path, FileMode.CreateNew, FileAccess.Write, FileShare.None, 1, FileOptions.DeleteOnClose);
                }
                catch (IOException)
                {
                    // After two minutes of waiting the file is taken as stale and deleted; the
                    // next pass tries to create it again.
                    if (watch.Elapsed > TimeSpan.FromMinutes(2))
                    {
                        File.Delete(path);
                    }
                    // 100 ms between attempts.
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// The feed offers 1.1.0: current 1.0.0 is older and is notified, while 1.1.0 is the same
        /// version and is not.
        /// </summary>
        [Theory]
        [InlineData("1.0.0", true)]
        [InlineData("1.1.0", false)]
        public void CheckUpdateNotifiesOnlyOfANewerVersion(string currentVersion, bool notifies)
        {
            using (var server = new FeedServer())
            using (var model = new UpdateManagerModel())
            {
                string notifiedVersion = null;
                // Records the offered version and accepts; notifiedVersion stays null if the event
                // is never raised.
                model.DownloadConfim += (info, language, descriptionFilePath, styleSheetFilePath) => { notifiedVersion = info.ModuleVersionString; return true; };
                model.Initialize();

                bool result = model.CheckUpdate(UpdateCommon.DESKTOPAPP_PACKAGE_NAME, UpdateCommon.DESKTOPAPP_MODULE_NAME, UpdateServiceWrapper.InstallMode.NonInstall.ToString(), currentVersion, server.Url + "software_update.xml", true, true);

                Assert.Equal(notifies, result);
                Assert.Equal(notifies ? "1.1.0" : null, notifiedVersion);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void FirmwareIsDownloadedOnceHashCheckedThenOfferedAndWritten(bool wrongHash)
        {
            // Deleted so no earlier download is reused; the Hits counts at the end rely on a fresh
            // download.
            string managerFolder = Path.Combine(PathHelper.LocalAppFolder, "UpdateManager");
            if (Directory.Exists(managerFolder))
            {
                Directory.Delete(managerFolder, true);
            }
            string recorder = Path.Combine(Path.GetTempPath(), "recorder-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(recorder);
            // The device class has a non-public constructor, so it is built through Activator with
            // BindingFlags.NonPublic.
            Recorder device = (Recorder)Activator.CreateInstance(typeof(Recorder), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new OADevice(recorder, 1) }, null);
            // A second recorder of the same model, connected while the first is being updated.
            string secondRecorder = recorder + "-2";
            Directory.CreateDirectory(secondRecorder);
            File.WriteAllText(Path.Combine(secondRecorder, OADevice.SettingsFileName), "Serial=0002");
            Recorder second = (Recorder)Activator.CreateInstance(typeof(Recorder), BindingFlags.Instance | BindingFlags.NonPublic, null, new object[] { new OADevice(secondRecorder, 2) }, null);

            using (var server = new FeedServer())
            using (var model = new UpdateManagerModel())
            {
                if (wrongHash)
                {
                    // The server rewrites this text in what it serves, so the feed's hash no
                    // longer matches the firmware file and the download must end Failed.
                    server.Replace["2F1600BDD1EF89B67E401553AC04E29C"] = "0F1600BDD1EF89B67E401553AC04E29C";
                }
                string url = server.Url + "firmware_download.xml";
                ModuleStatus downloadStatus = ModuleStatus.None;
                var downloaded = new ManualResetEventSlim();
                // Only the final status change counts; it records the status and wakes the wait
                // below.
                model.StatusChanged += (info, status, failCount, end) => { if (end) { downloadStatus = status; downloaded.Set(); } };
                FirmwareInformation offered = null;
                bool secondQueued = false;
                // On the first offer it connects the second recorder while the first update is
                // pending and records whether that one was queued; returning true accepts the
                // update.
                model.PreFirmwareUpdate += (d, info) =>
                {
                    if (offered == null)
                    {
                        offered = info;
                        model.UpdateFirmware(url, second, out bool secondDownloading, out secondQueued);
                    }
                    return true;
                };
                // Collects each write's success across threads, in the order the writes end.
                var ends = new System.Collections.Concurrent.BlockingCollection<bool>();
                model.EndFirmwareUpdate += (d, success) => ends.Add(success);
                model.Initialize();

                // The first connect of the day fetches the feed; a later one starts the firmware download.
                bool isDownloading = false;
                bool isUpdating = false;
                // Repeats the connect every 100 ms for up to 30 seconds, until one of the calls
                // reports a download in progress.
                Assert.True(SpinWait.SpinUntil(() =>
                {
                    Thread.Sleep(100);
                    model.UpdateFirmware(url, device, out isDownloading, out isUpdating);
                    return isDownloading;
                }, 30000));
                // Set by the StatusChanged handler once the download reports its end.
                Assert.True(downloaded.Wait(30000));
                Assert.Equal(wrongHash ? ModuleStatus.Failed : ModuleStatus.Completed, downloadStatus);

                if (!wrongHash)
                {
                    // The next connect asks the user and writes the firmware into the recorder.
                    model.UpdateFirmware(url, device, out isDownloading, out isUpdating);
                    Assert.True(isUpdating);
                    // The first end belongs to the first recorder.
                    Assert.True(ends.TryTake(out bool written, 30000));
                    Assert.True(written);
                    Assert.Equal("2.0", offered.ModuleVersionString);
                    Assert.True(File.Exists(Path.Combine(recorder, "DS9500_V0200.bin")));
                    // The recorder queued meanwhile is written next, from the same download.
                    Assert.True(secondQueued);
                    Assert.True(ends.TryTake(out bool secondWritten, 30000));
                    Assert.True(secondWritten);
                    Assert.True(File.Exists(Path.Combine(secondRecorder, "DS9500_V0200.bin")));
                }

                // Holds in both cases: one fetch each, so the repeated connects and the second
                // recorder all use the same download.
                Assert.Equal(1, server.Hits["firmware_download.xml"]);
                Assert.Equal(1, server.Hits["firmware/DS9500_V0200.bin"]);
            }
            // The devices are disposed only after the model.
            device.Dispose();
            second.Dispose();
            Directory.Delete(recorder, true);
            Directory.Delete(secondRecorder, true);
        }
    }
}
