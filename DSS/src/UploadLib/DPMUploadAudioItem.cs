namespace DSS.UploadLib
{
    /// <summary>
    /// A recording downloaded from a DPM drive, waiting for upload.
    /// </summary>
    public class DPMUploadAudioItem
    {
        /// <summary>
        /// The file name.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The path of the downloaded copy in the temp folder.
        /// </summary>
        public string DownloadFilePath { get; set; }

        /// <summary>
        /// The path of the file on the device.
        /// </summary>
        public string StorageDevicePath { get; set; }

        /// <summary>
        /// Whether the job data is edited before the upload.
        /// </summary>
        public bool IsEditJobData { get; set; }
    }
}
