/*
 * Downloads a recording's zip from cloud blob storage, optionally fetches its document template
 * first, then extracts the zip and returns the resulting paths in a DownloadItem. Start runs the
 * steps in order: template, audio zip, extraction. It returns null when the zip path is empty or
 * extraction yields no files. Subscribers get progress through ProgressUpdate, first as filtered
 * download percentages below 95, then a fixed 90 when the archive's Completed event fires. Each
 * instance holds one item and one last-reported percentage, so it serves a single download.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using CloudApi.Model;
using CloudCommLib;

namespace DorviRel.Utility
{

    public class DownloadItem
    {
        public string DocTemplateFile { get; set; }

        public string DownaloadZipFile { get; set; }
        public List<string> ExtractFiles { get; set; }
    }

    public class FileDownload
    {
        // ダウンロード進捗メッセージコールバック
        public delegate void ProgressUpdateEventHandler(int percentage);
        public event ProgressUpdateEventHandler ProgressUpdate;

        private decimal _audioFileID;
        private DownloadItem _downloadItem;
        private int _lastPercentage;

        public FileDownload(decimal audioFileID)
        {
            _audioFileID = audioFileID;
            _downloadItem = new DownloadItem();
            _lastPercentage = 0;
        }

        public async Task<DownloadItem> Start(string destFolder, bool isTempaleDocment, CancellationToken cancel)
        {
            try
            {
                // テンプレートドキュメントダウンロード
                if (isTempaleDocment)
                {
                    // Templates go to a fixed folder under the user's documents rather than
                    // destFolder, and the folder is created on first use.
                    var templateDestFolder =
                        Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), @"DORVETRO Desktop App\Document");
                    if (!Directory.Exists(templateDestFolder))
                    {
                        Directory.CreateDirectory(templateDestFolder);
                    }

                    // A failed template fetch returns an empty string instead of throwing, so the
                    // audio download still runs.
                    _downloadItem.DocTemplateFile = await DownloadTemplateFileAsync(templateDestFolder, _audioFileID,  cancel);
                }


                // ダウンロード
                _downloadItem.DownaloadZipFile = await DownloadAudioFileAsync(destFolder, _audioFileID, cancel);
                if (String.IsNullOrEmpty(_downloadItem.DownaloadZipFile))
                {
                    return null;
                }

                // 解凍
                AudioFileArchive.Completed += EventCompleted;
                // Extraction runs on a thread-pool thread so the awaiting caller's thread is not
                // blocked.
                _downloadItem.ExtractFiles = await Task.Run(() => AudioFileArchive.ExtractZipFile(_downloadItem.DownaloadZipFile));
                if (_downloadItem.ExtractFiles.Count == 0)
                {
                    return null;
                }

                var firstOrDefault = _downloadItem.ExtractFiles.FirstOrDefault(file => !file.Contains(".xml"));
            }
            catch (Exception)
            {
                throw;
            }

            finally
            {
                AudioFileArchive.Completed -= EventCompleted;
            }

            return _downloadItem;
        }

        private async Task<string> DownloadAudioFileAsync(String destFolderPath, decimal targetID, CancellationToken cancel)
        {
            var cloudcmd = CloudCommunication.GetInstance();

            try
            {
                var locationResponse = await cloudcmd.ApiCallWrapperAsync(
                                    () => cloudcmd.FilesApi.DownloadLocationAsync((decimal?)targetID));

                var percentageUpdate = new Progress<int>(percentage =>
                {
                    // Only multiples of 5 below 95 that differ from the last value are forwarded:
                    // 10 is sent once, while a repeated 10, or a 12 or a 95, is dropped.
                    if (percentage % 5 == 0 && (_lastPercentage != percentage && percentage < 95))
                    {
                        _lastPercentage = percentage;
                        ProgressUpdate?.Invoke(percentage);
                    }
                });

                // Returns the local path of the downloaded blob; any exception is logged and
                // rethrown to Start.
                return await CloudAzureStorage.DownloadBlobAsync(locationResponse.Url, destFolderPath, percentageUpdate, cancel);
            }
            catch (Exception ex)
            {
                Logger.Output(Logger.LogType.Error, "DownloadAudioFileAsync", "Exception", String.Empty, ex);
                throw;
            }
        }

        private async Task<string> DownloadTemplateFileAsync(String destFolderPath, decimal targetID, CancellationToken cancel)
        {
            var cloudcmd = CloudCommunication.GetInstance();

            try
            {
                var locationResponse = await cloudcmd.ApiCallWrapperAsync(
                    () => cloudcmd.FilesApi.DownloadTemplateLocationAsync((decimal?)targetID));
                return await CloudAzureStorage.DownloadBlobAsync(locationResponse.Url, destFolderPath, cancel);
            }
            catch (Exception)
            {
                return String.Empty;
            }
        }

        private void EventCompleted()
        {
            // Extraction completion is reported as a fixed 90 percent, whatever the download last
            // reported.
            _lastPercentage = 90;
            ProgressUpdate?.Invoke(_lastPercentage);
        }

    }
}
