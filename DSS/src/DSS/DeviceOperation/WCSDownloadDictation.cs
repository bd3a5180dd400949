/*
 * Wraps one dictation file on a device for download. The constructor keeps the file interfaces,
 * builds a path for the file in a temp folder and records the file's current dictation status.
 * DownloadToTemp copies the file to that path, the GUID methods read or write a download GUID
 * through the manufacturer file interface, RestoreStatus writes back the recorded status, and
 * CleanUp deletes the temp file and drops every reference. Failing operations log the error and
 * return false or an empty string instead of throwing.
 */
namespace DSS.DeviceOperation
{
    using System;
    using System.IO;
    using System.Reflection;

    public class WCSDownloadDictation : IWCSDownloadDictation
    {
        private OlyAudComLib.IOAFileControl ioaFileControl;
        private OlyAudComLib.IOADeviceFile ioaDeviceFile;
        private OlyAudComLib.IOAFile ioaFile;
        private OlyAudComLib.oaDssDictationStatus originalStatus;
        private string downloadTempFile;

        /// <summary>
        /// Leaves every field unset, so GetFileName returns an empty string and GetDuration returns
        /// 0.
        /// </summary>
        internal WCSDownloadDictation(OlyAudComLib.IOADeviceFile deviceFile)
        {
        }

        internal WCSDownloadDictation(OlyAudComLib.IOADeviceFile deviceFile, OlyAudComLib.IOAFileControl ioaFileControl)
        {
            this.ioaDeviceFile = deviceFile;
            // The same COM object must also implement IOAFile, or this cast throws from the
            // constructor.
            this.ioaFile = (OlyAudComLib.IOAFile)deviceFile;
            this.ioaFileControl = ioaFileControl;
            // The temp file takes the device file's name inside a fixed subfolder of the user's
            // temp directory, so the same name always maps to the same path.
            this.downloadTempFile = Path.Combine(this.GetDownloadTempPath(), this.ioaFile.FileName);
            // Snapshot taken before any download, so RestoreStatus can undo status changes made
            // later.
            this.originalStatus = this.ioaFile.DssDictationStatus;
        }

        /// <summary>
        /// デバイスファイル名を取得する
        /// </summary>
        /// <returns>デバイスファイル名</returns>
        public string GetFileName()
        {
            if (this.ioaFile != null)
            {
                return this.ioaFile.FileName;
            }
            else
            {
                return System.String.Empty;
            }
        }

        /// <summary>
        /// 録音時間を取得する
        /// </summary>
        /// <returns>録音時間[秒]</returns>
        public int GetDuration()
        {
            if (this.ioaFile != null)
            {
                // Duration in seconds, converted to int.
                return (int)this.ioaFile.AudioDuration;
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// フォルダ番号を取得する
        /// </summary>
        /// <returns>フォルダ番号</returns>
        public DeviceVoiceFolderNo GetDeviceFolder()
        {
            switch (this.ioaDeviceFile.DeviceFolder)
            {
                case OlyAudComLib.oaDeviceFolder.oaDeviceFolderA: return DeviceVoiceFolderNo.FolderA;
                case OlyAudComLib.oaDeviceFolder.oaDeviceFolderB: return DeviceVoiceFolderNo.FolderB;
                case OlyAudComLib.oaDeviceFolder.oaDeviceFolderC: return DeviceVoiceFolderNo.FolderC;
                case OlyAudComLib.oaDeviceFolder.oaDeviceFolderD: return DeviceVoiceFolderNo.FolderD;
                case OlyAudComLib.oaDeviceFolder.oaDeviceFolderE: return DeviceVoiceFolderNo.FolderE;
                case OlyAudComLib.oaDeviceFolder.oaDeviceFolderF: return DeviceVoiceFolderNo.FolderF;
                case OlyAudComLib.oaDeviceFolder.oaDeviceFolderG: return DeviceVoiceFolderNo.FolderG;
                // Any folder value not listed maps to NoSpecify.
                default: return DeviceVoiceFolderNo.NoSpecify;
            }
        }

        public string GetDownloadTempFilePath()
        {
            return this.downloadTempFile;
        }

        public bool DownloadToTemp()
        {
            try
            {
                // Lets the download replace a temp file left by an earlier run.
                this.ioaFileControl.FailIfExists = false;
                // The wait-for-completion mode makes the call synchronous, so true is returned
                // only after the download has finished without an exception.
                this.ioaFileControl.Download(
                    (OlyAudComLib.OADeviceFile)this.ioaDeviceFile,
                    this.downloadTempFile,
                    false,
                    OlyAudComLib.oaProcessingMode.oaProcessingWaitForCompletion,
                    null);
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), ex);
                return false;
            }
        }

        public string ReadDownloadGUID()
        {
            try
            {
                // When the file lacks IOAManufacturerFile2, the as-cast gives null, and the
                // resulting exception is caught, so an empty string also means the interface is
                // missing.
                return (this.ioaFile as OlyAudComLib.IOAManufacturerFile2).DssDownloadGUID;
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), ex);
                return String.Empty;
            }
        }

        public bool WriteDownloadGUID(string guid)
        {
            try
            {
                (this.ioaFile as OlyAudComLib.IOAManufacturerFile2).DssDownloadGUID = guid;
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), ex);
                return false;
            }
        }

        public bool RestoreStatus()
        {
            try
            {
                // Writes back the status recorded in the constructor, whatever has been changed
                // since.
                this.ioaFile.DssDictationStatus = this.originalStatus;
                return true;
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), ex);
                return false;
            }
        }

        public void CleanUp()
        {
            // Must come before the path is cleared, since DeleteTempFile reads downloadTempFile; a
            // second CleanUp finds no file at the empty path and does nothing.
            this.DeleteTempFile();

            this.ioaFileControl = null;
            this.ioaDeviceFile = null;
            this.ioaFile = null;
            this.downloadTempFile = String.Empty;
        }

        private string GetDownloadTempPath()
        {
            // Relative subfolder under Path.GetTempPath, created on first use.
            string baseDir = Path.Combine(Path.GetTempPath(), "Minoza\\WCSDL\\DL");
            try
            {
                if (!Directory.Exists(baseDir))
                {
                    Directory.CreateDirectory(baseDir);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), ex);
            }
            // The path is returned even when creating the folder failed; the download then fails
            // and is logged there.
            return baseDir;
        }

        private void DeleteTempFile()
        {
            try
            {
                if (File.Exists(this.downloadTempFile))
                {
                    // File.Delete throws on a read-only file, so the attribute is cleared first.
                    if ((File.GetAttributes(this.downloadTempFile) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
                    {
                        File.SetAttributes(this.downloadTempFile, FileAttributes.Normal);
                    }
                    File.Delete(this.downloadTempFile);
                }
            }
            catch (Exception ex)
            {
                Logger.LogError(MethodInfo.GetCurrentMethod(), ex);
            }
        }
    }
}
