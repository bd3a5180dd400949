using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using DSS.GUIControlLib;
using DSS.UploadLib;

namespace DorviRel.Utility.DPMDevice
{
    /// <summary>
    /// Finds the dictations on a DPM device and downloads them into the download temp folder
    /// (FileOperator.GetDownloadTempPath).
    /// </summary>
    public class DPMDeviceFileExtractor
    {
        /// <summary>
        /// The dictation files a DPM device holds (their headers are read for the author check).
        /// </summary>
        private static readonly string[] TARGET_EXTS = new string[] { ".DSS", ".DS2" };

        /// <summary>
        /// The files to download, each with whether it belongs to the signed-in account.
        /// </summary>
        private readonly List<KeyValuePair<string, bool>> downloadAudioItems = new List<KeyValuePair<string, bool>>();

        /// <summary>
        /// Whether the original on the device is deleted once it is downloaded.
        /// </summary>
        public bool IsDeleteOriginal { get; set; }

        /// <summary>
        /// The recordings downloaded by ExecuteDownload.
        /// </summary>
        public List<DPMUploadAudioItem> DPMDownloadedAudioItems { get; private set; } = new List<DPMUploadAudioItem>();

        /// <summary>
        /// Lists the dictation files under a device's root folder, its subfolders included.
        /// Folders that cannot be read are skipped.
        /// </summary>
        /// <param name="rootPath">the device's root folder</param>
        /// <param name="targetFiles">the dictation files found</param>
        /// <returns>Success, NoTargetFiles, ErrorParameter or ErrorFileEnum</returns>
        public DownloadResult GetTargetFiles(string rootPath, out List<string> targetFiles)
        {
            targetFiles = new List<string>();
            if (string.IsNullOrEmpty(rootPath) || !Directory.Exists(rootPath))
            {
                return DownloadResult.ErrorParameter;
            }

            try
            {
                var folders = new Stack<string>();
                folders.Push(rootPath);
                while (folders.Count > 0)
                {
                    string folder = folders.Pop();
                    try
                    {
                        targetFiles.AddRange(Directory.EnumerateFiles(folder).Where(e => TARGET_EXTS.Contains(Path.GetExtension(e).ToUpper())));
                        foreach (string subFolder in Directory.EnumerateDirectories(folder))
                        {
                            folders.Push(subFolder);
                        }
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // e.g. "System Volume Information"
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Output(Log.LogType.Error, MethodBase.GetCurrentMethod(), rootPath, ex);
                return DownloadResult.ErrorFileEnum;
            }

            targetFiles.Sort(StringComparer.OrdinalIgnoreCase);
            return targetFiles.Count == 0 ? DownloadResult.NoTargetFiles : DownloadResult.Success;
        }

        /// <summary>
        /// Registers a file to download.
        /// </summary>
        /// <param name="filePath">the file on the device</param>
        /// <param name="isOwner">whether its author belongs to the signed-in account; other authors' files stay on the device</param>
        public void SetDownloadAudioItem(string filePath, bool isOwner)
        {
            this.downloadAudioItems.Add(new KeyValuePair<string, bool>(filePath, isOwner));
        }

        /// <summary>
        /// Copies the registered files of the signed-in account into the download temp folder
        /// (under a free name), then deletes the originals if IsDeleteOriginal is set.
        /// </summary>
        /// <returns>Success, NoTargetFiles, or the error of the phase that failed</returns>
        public DownloadResult ExecuteDownload()
        {
            string tempFolder = FileOperator.GetDownloadTempPath();
            if (!FileOperator.CreateFolder(tempFolder))
            {
                return DownloadResult.ErrorCreateTemporaryFolder;
            }

            var downloaded = new List<DPMUploadAudioItem>();
            foreach (string sourcePath in this.downloadAudioItems.Where(e => e.Value).Select(e => e.Key))
            {
                // DownloadPhase.DownloadToTemporary
                string downloadPath = FileOperator.SearchSavePossibleFilePath(sourcePath, tempFolder);
                if (string.IsNullOrEmpty(downloadPath))
                {
                    return DownloadResult.ErrorDownloadFile;
                }
                try
                {
                    File.Copy(sourcePath, downloadPath);
                }
                catch (Exception ex)
                {
                    Log.Output(Log.LogType.Error, MethodBase.GetCurrentMethod(), sourcePath, ex);
                    return DownloadResult.ErrorFileCopy;
                }
                downloaded.Add(new DPMUploadAudioItem
                {
                    FileName = Path.GetFileName(downloadPath),
                    DownloadFilePath = downloadPath,
                    StorageDevicePath = sourcePath,
                });

                // DownloadPhase.OriginalFileDelete
                if (this.IsDeleteOriginal)
                {
                    FileOperator.DeleteFile(sourcePath);
                }
            }
            this.DPMDownloadedAudioItems = downloaded;

            return downloaded.Count == 0 ? DownloadResult.NoTargetFiles : DownloadResult.Success;
        }
    }
}
