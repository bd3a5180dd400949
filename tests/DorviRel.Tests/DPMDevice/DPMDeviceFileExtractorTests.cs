/*
 * Tests the USB-drive extractor on a fake drive: a temp folder holding DSS files whose headers
 * carry an author ID. GetTargetFiles lists the dictations first, SetDownloadAudioItem marks each
 * one to take or skip, and ExecuteDownload copies the marked ones into the download temp folder.
 * Dispose deletes the drive and every downloaded copy, since that temp folder is shared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorviRel.Utility.DPMDevice;
using DSS.DssFormat;
using DSS.DssFormat.IO;
using DSS.UploadLib;
using Xunit;

namespace DorviRel.Tests.DPMDevice
{
    /// <summary>
    /// A USB-drive recorder's files taken into the download temp folder, as DPMDeviceManager does
    /// after the author check.
    /// </summary>
    public class DPMDeviceFileExtractorTests : IDisposable
    {
        private readonly string drive = Path.Combine(Path.GetTempPath(), "dpm-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The paths copied into the shared download temp folder, recorded so Dispose can delete
        /// them.
        /// </summary>
        private readonly List<string> downloads = new List<string>();

        public void Dispose()
        {
            Directory.Delete(this.drive, true);
            // Deletes the drive folder. Both tests create it, so it exists here.
            this.downloads.ForEach(File.Delete);
        }

        private string MakeDictation(string relativePath, string author)
        {
            string path = Path.Combine(this.drive, relativePath);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // A header of DssFileHeader.Size bytes carrying the author ID, followed by 300 zero
            // bytes as the body.
            var header = new DssFileHeader { FileFormat = DssFileFormat.DSS, AuthorID = author, RecTimeLength = 4000 };
            using (var stream = File.Create(path))
            {
                stream.Write(header.ToBytes(), 0, DssFileHeader.Size);
                stream.Write(new byte[300], 0, 300);
            }
            return path;
        }

        [Fact]
        public void OwnDictationsAreCopiedToTheTempFolderAndOthersStayOnTheDrive()
        {
            string own = MakeDictation(Path.Combine("DICT", "FOLDER_A", "JOHN0001.DSS"), "JOHN");
            string other = MakeDictation(Path.Combine("DICT", "FOLDER_B", "MARY0001.DSS"), "MARY");
            // A non-dictation file, expected to be left out of the listing.
            File.WriteAllText(Path.Combine(this.drive, "readme.txt"), "not a dictation");
            byte[] ownBytes = File.ReadAllBytes(own);

            var extractor = new DPMDeviceFileExtractor();
            Assert.Equal(DownloadResult.Success, extractor.GetTargetFiles(this.drive, out List<string> files));
            // The listing is expected in folder order, FOLDER_A before FOLDER_B.
            Assert.Equal(new[] { own, other }, files);

            extractor.SetDownloadAudioItem(own, true);
            extractor.SetDownloadAudioItem(other, false);
            // With this flag, only the item marked true is expected to be deleted from the drive
            // after its copy.
            extractor.IsDeleteOriginal = true;
            DownloadResult result = extractor.ExecuteDownload();
            this.downloads.AddRange(extractor.DPMDownloadedAudioItems.Select(e => e.DownloadFilePath));

            Assert.Equal(DownloadResult.Success, result);
            DPMUploadAudioItem item = Assert.Single(extractor.DPMDownloadedAudioItems);
            Assert.Equal(own, item.StorageDevicePath);
            // The copy keeps the item's file name inside the download temp folder.
            Assert.Equal(Path.Combine(FileOperator.GetDownloadTempPath(), item.FileName), item.DownloadFilePath);
            Assert.Equal(ownBytes, File.ReadAllBytes(item.DownloadFilePath));
            Assert.False(File.Exists(own));
            Assert.True(File.Exists(other));
        }

        [Fact]
        public void DriveWithoutDictationsHasNoTargets()
        {
            Directory.CreateDirectory(this.drive);
            File.WriteAllText(Path.Combine(this.drive, "photo.jpg"), "x");

            // With no dictations the result is NoTargetFiles and the list is empty, not null.
            Assert.Equal(DownloadResult.NoTargetFiles, new DPMDeviceFileExtractor().GetTargetFiles(this.drive, out List<string> files));
            Assert.Empty(files);
        }
    }
}
