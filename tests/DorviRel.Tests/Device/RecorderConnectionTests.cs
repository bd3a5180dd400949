namespace DorviRel.Tests.Device
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using DSS;
    using DSS.DeviceOperation;
    using OlyAudComLib;
    using Xunit;

    /// <summary>
    /// A recorder plugged in and pulled out, as DeviceController and the upload job see it. The
    /// recorder is the SDK stand-in's folder named by DORVIREL_RECORDER_DIR.
    /// </summary>
    public class RecorderConnectionTests : IDisposable
    {
        private readonly string folder = Path.Combine(Path.GetTempPath(), "recorder-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Environment.SetEnvironmentVariable(OADeviceManager.RecorderDirVariable, null);
            DeviceController.GetInstance().Dispose();
            if (Directory.Exists(this.folder))
            {
                Directory.Delete(this.folder, true);
            }
        }

        [Fact]
        public void PluggedRecorderIsReportedWithItsDictationsKeepsSettingsAndPulledOneIsRemoved()
        {
            Environment.SetEnvironmentVariable(OADeviceManager.RecorderDirVariable, null);
            DeviceController controller = DeviceController.GetInstance();
            controller.GetDeviceList(out Device[] devices);
            Assert.Empty(devices);

            List<DeviceController.DeviceConnectEvent> events = new List<DeviceController.DeviceConnectEvent>();
            controller.DeviceConnectionNotify += (sender, e) => events.Add(e.connectEvent);
            controller.StartDeviceNotify();

            // Plug in a recorder holding two dictations in folder A.
            Directory.CreateDirectory(Path.Combine(this.folder, "DSS_FLDA"));
            File.WriteAllText(Path.Combine(this.folder, "recorder.ini"), "Model=DS-9500\nSerial=0042\nAuthorId=JOHN\n");
            File.WriteAllBytes(Path.Combine(this.folder, "DSS_FLDA", "JOHN0001.DS2"), new byte[] { 1, 2, 3 });
            File.WriteAllBytes(Path.Combine(this.folder, "DSS_FLDA", "JOHN0002.DS2"), new byte[] { 4, 5 });
            Environment.SetEnvironmentVariable(OADeviceManager.RecorderDirVariable, this.folder);

            Device device = PumpUntil(() => { controller.GetDeviceList(out Device[] list); return list.FirstOrDefault(); });
            Assert.NotNull(device);
            Assert.Contains(DeviceController.DeviceConnectEvent.Connect, events);
            device.GetModelName(out string model);
            Assert.Equal("DS-9500", model);
            Assert.Equal(MinozaDeviceDetailType.ChargingSlot, device.DeviceDetailType);

            // The listing the upload job reads: every file of folder A, with its full path.
            IOAEnumDvrFile files = device.storageDev.GetFiles(oaDeviceFolder.oaDeviceFolder_1, device.GetFixedActiveMedia());
            List<string> paths = new List<string>();
            for (int i = 0; i < files.Count; i++)
            {
                paths.Add(((IOAFile)files.Next()).FileFullPath);
            }
            Assert.Equal(new[] { "JOHN0001.DS2", "JOHN0002.DS2" }, paths.Select(Path.GetFileName));
            Assert.All(paths, p => Assert.True(File.Exists(p)));

            // The author ID is read from the recorder and a new one is kept on it.
            Assert.Equal(ResultCode.SUCCESS, device.GetAuthorID(out string author));
            Assert.Equal("JOHN", author);
            Assert.Equal(ResultCode.SUCCESS, device.SetAuthorID("MARY"));
            Assert.Contains("AuthorId=MARY", File.ReadAllLines(Path.Combine(this.folder, "recorder.ini")));

            // Folder encryption pushed to the recorder is what it reports afterwards, and the
            // folders stay enabled.
            SystemInformationSinceVer3 settings = device.storageDev.odiDev.systemInfo.system3Info;
            Assert.Equal(ResultCode.SUCCESS, settings.GetFolderPropertyList(out FolderPropertyList folders));
            folders.encryptionflgList[0] = OnOffSetting.ON;
            folders.encryptionPasswardList[0] = "secret";
            folders.encryptionFormatList[0] = EncryptionFormat.AES256;
            Assert.Equal(ResultCode.SUCCESS, settings.SetFolderPropertyList(folders, UpdateOption.NO_BACKUP));
            Assert.Equal(ResultCode.SUCCESS, settings.GetFolderPropertyList(out FolderPropertyList pushed));
            Assert.Equal(OnOffSetting.ON, pushed.encryptionflgList[0]);
            Assert.Equal(EncryptionFormat.AES256, pushed.encryptionFormatList[0]);
            Assert.Equal("secret", pushed.encryptionPasswardList[0]);
            Assert.Equal(EnableSetting.Enable, pushed.folderPropertyList[0]);

            // Pull it out.
            Environment.SetEnvironmentVariable(OADeviceManager.RecorderDirVariable, null);
            Device gone = PumpUntil(() => { controller.GetDeviceList(out Device[] list); return list.Length == 0 ? device : null; });
            Assert.NotNull(gone);
            Assert.Contains(DeviceController.DeviceConnectEvent.Remove, PumpUntil(() => events.Contains(DeviceController.DeviceConnectEvent.Remove) ? events : null));
        }

        /// <summary>Runs the message loop of this thread, which owns the controller, until the check gives a value.</summary>
        private static T PumpUntil<T>(Func<T> check) where T : class
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(15))
            {
                Application.DoEvents();
                T value = check();
                if (value != null)
                {
                    return value;
                }
                System.Threading.Thread.Sleep(20);
            }
            return null;
        }
    }
}
