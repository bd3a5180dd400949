using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DorviRel.Utility;
using DorviRel.Utility.DPMDevice;
using DSS.DssFormat;
using DSS.DssFormat.IO;
using DSS.UploadLib;
using DSS.UtilityLib;
using OptionManagement;
using Xunit;
using FileUpload = DSS.UploadLib.FileUpload;

namespace DorviRel.Tests.UploadLib
{
    /// <summary>
    /// Files from a recorder staged for the cloud as HideForm does it: FileUploadInitalize's
    /// callbacks, a BackupFolderHelper for a device as DeviceManagerHelper makes it, and
    /// FileUploadStart's settings. The data folder (and with it the backup and upload cache) comes
    /// from the options, so the test opens UtilDataManager.
    /// </summary>
    [Collection("UtilDataManager")]
    public class FileUploadTests : IDisposable
    {
        private readonly string oldConfigHome = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string root = Path.Combine(Path.GetTempPath(), "upload-" + Guid.NewGuid().ToString("N"));
        private readonly string dataFolder;
        private readonly string recorderFolder;

        public FileUploadTests()
        {
            this.dataFolder = Path.Combine(this.root, "data");
            this.recorderFolder = Path.Combine(this.root, "recorder", "FOLDER_A");
            Directory.CreateDirectory(this.recorderFolder);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Path.Combine(this.root, "config"));
            UtilDataManager.CreateInstance(ModuleType.DAP, true, isEncryptMode: false);
            UtilDataManager.GetInstance().OptionManager.GetCfgDapGeneral(out CfgDapGeneral general);
            general.DataFolderPath = this.dataFolder;
            UtilDataManager.GetInstance().OptionManager.SetCfgDapGeneral(general);
        }

        public void Dispose()
        {
            AppCoreModule.Dispose();
            UtilDataManager.DestoryInstance();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", this.oldConfigHome);
            Directory.Delete(this.root, true);
        }

        private string MakeDictation(string name, string author)
        {
            string path = Path.Combine(this.recorderFolder, name);
            var header = new DssFileHeader { FileFormat = DssFileFormat.DSS, LicenseID = DssLicenseID.SecureDictation, AuthorID = author, RecTimeLength = 4000 };
            using (var stream = File.Create(path))
            {
                stream.Write(header.ToBytes(), 0, DssFileHeader.Size);
                stream.Write(new byte[3000], 0, 3000);
            }
            return path;
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void DictationsGoToBackupAndUploadCacheAndOthersAreReported(bool isDelete)
        {
            var files = new List<string> { MakeDictation("JOHN0001.DSS", "JOHN"), MakeDictation("JOHN0002.DSS", "JOHN") };
            string note = Path.Combine(this.recorderFolder, "note.txt");
            File.WriteAllText(note, "not a dictation");
            files.Add(note);
            // Listed, but gone (the recorder was pulled) before the upload reads it.
            files.Add(Path.Combine(this.recorderFolder, "JOHN0003.DSS"));

            using (var parent = new Form())
            {
                IntPtr handle = parent.Handle;
                bool finished = false;
                bool warned = false;
                bool ended = false;
                var fileUpload = new FileUpload();
                fileUpload.ParentForm = parent;
                fileUpload.AddInformUploadFinishedCallback(form => { finished = true; warned = fileUpload.IsWarnNonUploadFiles; });
                fileUpload.AddEndUploadCallback(() => ended = true);

                var helper = new BackupFolderHelper("JOHN", DateTime.Now, BackupFolderHelper.TargetType.Device, BackupFolderHelper.DeviceType.OM_DVR);
                fileUpload.IsDelete = isDelete;
                fileUpload.BackupHelper = helper;
                fileUpload.Device = null;
                fileUpload.IsEditJobData = false;
                fileUpload.Start(files);

                Assert.True(ended);
                Assert.True(finished);
                Assert.True(warned);
                Assert.False(fileUpload.IsExistProgress);

                // Staged under root/date/author/time/Device/<recorder folder>, renamed name_mmss.
                string[] staged = helper.GetUploadTargetFiles().Select(f => f.Name).OrderBy(n => n).ToArray();
                Assert.Equal(2, staged.Length);
                Assert.Matches(@"^JOHN0001_\d{4}\.DSS$", staged[0]);
                Assert.Matches(@"^JOHN0002_\d{4}\.DSS$", staged[1]);
                string[] backedUp = Directory.GetFiles(PathHelper.BackupRootFolder, "*", SearchOption.AllDirectories).Select(Path.GetFileName).OrderBy(n => n).ToArray();
                Assert.Contains(staged[0], backedUp);
                Assert.Contains(staged[1], backedUp);
                FileInfo first = helper.GetUploadTargetFiles().First();
                Assert.StartsWith(Path.Combine(this.dataFolder, "UploadCache"), first.FullName);
                Assert.Equal(DssFileHeader.Size + 3000, first.Length);

                Assert.Equal(!isDelete, File.Exists(files[0]));
                Assert.Equal(!isDelete, File.Exists(files[1]));
            }
        }

        /// <summary>
        /// Files chosen in the import dialog (a Local target, which keeps no backup) with delete
        /// on: the dictation is staged and its original deleted, while a file that is no dictation
        /// is neither uploaded nor backed up, so it stays.
        /// </summary>
        [Fact]
        public void AnImportedFileThatIsNoDictationIsKeptWhenOriginalsAreDeleted()
        {
            string dictation = MakeDictation("JOHN0001.DSS", "JOHN");
            string note = Path.Combine(this.recorderFolder, "note.txt");
            File.WriteAllText(note, "not a dictation");

            BackupFolderHelper helper = StartImport(new List<string> { dictation, note }, isDelete: true, isEditJobData: false);

            Assert.Single(helper.GetUploadTargetFiles());
            Assert.False(File.Exists(dictation));
            Assert.True(File.Exists(note));
        }

        /// <summary>
        /// An import with job data editing: the author typed in the dialog is in the header of
        /// the file staged for the cloud. The dialog's edits go through the file operations that
        /// HideForm's start creates.
        /// </summary>
        [Fact]
        public void AnImportWithEditedJobDataStagesTheEditedFile()
        {
            string dictation = MakeDictation("JOHN0001.DSS", "JOHN");
            AppCoreModule.GetFileOperation();

            BackupFolderHelper helper;
            using (var timer = new Timer { Interval = 100 })
            {
                timer.Tick += (sender, e) =>
                {
                    Form dialog = Application.OpenForms.OfType<DSS.CommonGUILib.ShowEditJob>().FirstOrDefault();
                    if (dialog != null && dialog.Visible)
                    {
                        dialog.Controls.Find("authorIdComboBox", true)[0].Text = "MARY";
                        dialog.DialogResult = DialogResult.OK;
                    }
                };
                timer.Start();
                helper = StartImport(new List<string> { dictation }, isDelete: false, isEditJobData: true);
            }

            FileInfo staged = Assert.Single(helper.GetUploadTargetFiles());
            using (var header = DssHeaderControl.GetHeaderControl(staged.FullName, false))
            {
                Assert.Equal("MARY", header.AuthorID);
            }
        }

        /// <summary>
        /// Uploads the files as HideForm's import does: FileUploadInitalize's upload, started by
        /// FileUploadStart with a Local backup target, which keeps no backup.
        /// </summary>
        private static BackupFolderHelper StartImport(List<string> files, bool isDelete, bool isEditJobData)
        {
            using (var parent = new Form())
            {
                IntPtr handle = parent.Handle;
                var fileUpload = new FileUpload();
                fileUpload.ParentForm = parent;
                fileUpload.AddInformUploadFinishedCallback(form => { });
                fileUpload.AddEndUploadCallback(() => { });
                var helper = new BackupFolderHelper("JOHN", DateTime.Now, BackupFolderHelper.TargetType.Local, BackupFolderHelper.DeviceType.OM_DVR);
                fileUpload.IsDelete = isDelete;
                fileUpload.BackupHelper = helper;
                fileUpload.IsEditJobData = isEditJobData;
                fileUpload.Start(files);
                return helper;
            }
        }

            /// <summary>
        /// A USB-drive recorder: DPMDeviceFileExtractor copies the recordings to the temp folder,
        /// then FileUploadStartDPM stages them under the DPM folder and removes both the temp copy
        /// and the file on the drive.
        /// </summary>
        [Fact]
        public void DrivesRecordingsAreStagedUnderDpmAndRemovedFromDriveAndTemp()
        {
            // The temp folder is shared by every run on this machine, so the name is unique.
            string name = "J" + Guid.NewGuid().ToString("N").Substring(0, 7).ToUpper();
            string onDrive = MakeDictation(name + ".DSS", "JOHN");
            var extractor = new DPMDeviceFileExtractor();
            Assert.Equal(DownloadResult.Success, extractor.GetTargetFiles(Path.GetDirectoryName(this.recorderFolder), out List<string> found));
            extractor.SetDownloadAudioItem(Assert.Single(found), true);
            extractor.IsDeleteOriginal = false;
            Assert.Equal(DownloadResult.Success, extractor.ExecuteDownload());
            DPMUploadAudioItem item = Assert.Single(extractor.DPMDownloadedAudioItems);

            using (var parent = new Form())
            {
                IntPtr handle = parent.Handle;
                bool finished = false;
                var fileUpload = new FileUpload();
                fileUpload.ParentForm = parent;
                fileUpload.AddInformUploadFinishedCallback(form => finished = true);
                fileUpload.AddEndUploadCallback(() => { });

                var helper = new BackupFolderHelper("JOHN", DateTime.Now, BackupFolderHelper.TargetType.Device, BackupFolderHelper.DeviceType.PHI_DPM);
                fileUpload.IsDelete = true;
                fileUpload.BackupHelper = helper;
                fileUpload.IsEditJobData = false;
                fileUpload.AuthorIDList = new List<string> { "JOHN" };
                fileUpload.Start(extractor.DPMDownloadedAudioItems);

                Assert.True(finished);
                FileInfo staged = Assert.Single(helper.GetUploadTargetFiles());
                Assert.Equal("DPM", staged.Directory.Name);
                Assert.Matches("^" + name + @"_\d{4}\.DSS$", staged.Name);
                Assert.True(File.Exists(helper.GetBackupFilePath(staged.Name)));
                Assert.False(File.Exists(item.DownloadFilePath));
                Assert.False(File.Exists(onDrive));
            }
        }
    }
}
