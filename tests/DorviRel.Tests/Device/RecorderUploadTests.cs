/*
 * Drives a whole recorder connection against a temporary configuration. The constructor points
 * XDG_CONFIG_HOME at a temp folder, creates the DAP UtilDataManager there and moves its data
 * folder into the same root. The test fills a recorder folder, prepares HideForm by reflection for
 * a signed-in author, starts device notification and plugs the recorder in through
 * RecorderDirVariable. It then pumps messages until the connect event arrives and hands that event
 * to DeviceManagerHelper, while a timer closes the modal dialogs. The collection attribute keeps
 * this class from running alongside other tests that use the UtilDataManager singleton.
 */
namespace DorviRel.Tests.Device
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using CloudApi.Model;
    using global::CloudCommLib.Model;
    using DorviRel.Utility;
    using DSS.DeviceOperation;
    using DSS.DssFormat;
    using DSS.DssFormat.IO;
    using DSS.GUIControlLib;
    using OlyAudComLib;
    using OptionManagement;
    using Xunit;

    /// <summary>
    /// A recorder connected while an author is signed in: DeviceManagerHelper syncs its clock,
    /// checks its author ID, hands its dictations to HideForm's upload, and pushes the cloud's
    /// folder encryption to it.
    /// </summary>
    [Collection("UtilDataManager")]
    public class RecorderUploadTests : IDisposable
    {
        /// <summary>
        /// Saved so Dispose can put the variable back as it was.
        /// </summary>
        private readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string root = Path.Combine(Path.GetTempPath(), "recupload-" + Guid.NewGuid().ToString("N"));

        public RecorderUploadTests()
        {
            // Set before CreateInstance, so the manager's configuration lands under the temp root.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(this.root, "config"));
            UtilDataManager.CreateInstance(ModuleType.DAP, true, isEncryptMode: false);
            UtilDataManager.GetInstance().OptionManager.GetCfgDapGeneral(out CfgDapGeneral general);
            general.DataFolderPath = Path.Combine(this.root, "data");
            UtilDataManager.GetInstance().OptionManager.SetCfgDapGeneral(general);
        }

        public void Dispose()
        {
            // The recorder is pulled out, and gone before the next test looks for recorders.
            Environment.SetEnvironmentVariable(OADeviceManager.RecorderDirVariable, null);
            // Waits up to 30 s for the recorder to vanish and goes on even if it does not; the
            // root folder is deleted last.
            PumpUntil(() => { DeviceController.GetInstance().GetDeviceList(out DSS.DeviceOperation.Device[] devices); return devices.Length == 0; });
            DeviceController.GetInstance().Dispose();
            UtilDataManager.DestoryInstance();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", this.oldConfigHome);
            Directory.Delete(this.root, true);
        }

        private static void MakeDictation(string path, DssFileFormat format)
        {
            // The author ID JOHN matches the recorder.ini and the relations below, so the author
            // check passes.
            var header = new DssFileHeader { FileFormat = format, LicenseID = DssLicenseID.SecureDictation, AuthorID = "JOHN", RecTimeLength = 4000 };
            using (var stream = File.Create(path))
            {
                stream.Write(header.ToBytes(), 0, DssFileHeader.Size);
                stream.Write(new byte[2000], 0, 2000);
            }
        }

        [Fact]
        public void ConnectedRecorderIsSyncedItsDictationsHandedToTheUploadAndItsSettingsPushed()
        {
            string recorder = Path.Combine(this.root, "recorder");
            Directory.CreateDirectory(Path.Combine(recorder, "DSS_FLDA"));
            File.WriteAllText(Path.Combine(recorder, "recorder.ini"), "Model=DS-9500\nSerial=0042\nAuthorId=JOHN\n");
            MakeDictation(Path.Combine(recorder, "DSS_FLDA", "JOHN0001.DSS"), DssFileFormat.DSS);
            MakeDictation(Path.Combine(recorder, "DSS_FLDA", "JOHN0002.DSS"), DssFileFormat.DSS);
            MakeDictation(Path.Combine(recorder, "DSS_FLDA", "JOHN0003.DS2"), DssFileFormat.DS2);

            // The encryption flag and password "secret" are what the test later finds on the
            // recorder's first folder.
            var relations = new GetRelationsResponse { AuthorId = "JOHN", AuthorIdList = new List<string> { "JOHN" }, WorkTypeList = new List<OptionItemList>(), IsEncrypted = true, EncryptionPassword = "secret", Prompt = false };
           
            using (var form = new HideForm())
            {
                // Reading Handle creates the form's window on this thread, whose message loop
                // PumpUntil and the modal dialogs then run.
                IntPtr handle = form.Handle;
                // What Process and LoginProc set up on the form for a signed-in author.
                typeof(HideForm).GetMethod("FileUploadInitalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
                typeof(HideForm).GetField("_userType", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, CloudUserType.Author);
                typeof(HideForm).GetField("_relationsResponse", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(form, relations);
                var helper = new DeviceManagerHelper(form) { LoginInfo = new LoginInfo(), RelationsResponse = relations, UserType = CloudUserType.Author };

                DeviceController controller = DeviceController.GetInstance();
                DeviceController.DeviceConnectEventArgs connect = null;
                // LoginProc restarts the device manager for the signed-in role before it listens.
                controller.RestartDeviceManagerWithDeviceSelector(oaDeviceType.oaDeviceTypeDs2);
                controller.DeviceConnectionNotify += (sender, e) => { if (e.connectEvent == DeviceController.DeviceConnectEvent.Connect) { connect = e; } };
                controller.StartDeviceNotify();
                // Set only after StartDeviceNotify, so the plug-in arrives as a Connect event.
                Environment.SetEnvironmentVariable(OADeviceManager.RecorderDirVariable, recorder);
                Assert.True(PumpUntil(() => connect != null));

                // The clock popup and the end-of-download dialog are modal; they are answered as a
                // user would, from a timer that also runs inside their message loops.
                bool clockShown = false;
                bool finished = false;
                // A Windows Forms timer ticks on this thread inside any running message loop, the
                // dialogs' modal loops included. ToList copies the open forms first, because Close
                // changes Application.OpenForms.
                using (var user = new Timer { Interval = 100 })
                {
                    user.Tick += (sender, e) =>
                    {
                        foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f is PopupDialog || f is FinishUploadDialog || f.GetType().Name == "MessageBoxForm").ToList())
                        {
                            clockShown |= open is PopupDialog;
                            finished |= open is FinishUploadDialog;
                            open.Close();
                        }
                    };
                    user.Start();
                    // The finish dialog may show while this call is still running or after it
                    // returns; PumpUntil waits up to 30 s for it.
                    helper.DeviceConnectionNotify(connect);
                    Assert.True(PumpUntil(() => finished));
                }
                Assert.True(clockShown);

                // Every dictation is taken off the recorder and staged for the upload, the DS2 one too.
                Assert.Empty(Directory.GetFiles(Path.Combine(recorder, "DSS_FLDA")));
                // Sorted ordinally-alike, ".DS2" comes before ".DSS", so two DSS files and one DS2
                // file give exactly this sequence.
                Assert.Equal(new[] { ".DS2", ".DSS", ".DSS" }, Directory.GetFiles(PathHelper.UploadCacheRootFolder, "JOHN*", SearchOption.AllDirectories).Select(Path.GetExtension).OrderBy(e => e));

                // The cloud's folder encryption is on the recorder now.
                controller.GetDeviceList(out DSS.DeviceOperation.Device[] devices);
                // Single throws unless exactly one recorder is still listed.
                Assert.Equal(DSS.ResultCode.SUCCESS, devices.Single().storageDev.odiDev.systemInfo.system3Info.GetFolderPropertyList(out FolderPropertyList folders));
                Assert.Equal(OnOffSetting.ON, folders.encryptionflgList[0]);
                Assert.Equal("secret", folders.encryptionPasswardList[0]);
            }
        }

        /// <summary>Runs this thread's message loop until the check holds.</summary>
        private static bool PumpUntil(Func<bool> check)
        {
            // Pumps every 20 ms and gives up with false after 30 seconds.
            Stopwatch watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(30))
            {
                Application.DoEvents();
                if (check())
                {
                    return true;
                }
                System.Threading.Thread.Sleep(20);
            }
            return false;
        }
    }
}
