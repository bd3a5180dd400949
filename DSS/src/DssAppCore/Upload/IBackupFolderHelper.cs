using System;

namespace DssAppCore.Upload
{
    /// <summary>
    /// Gives the backup and upload cache paths of one upload session.
    /// </summary>
    public interface IBackupFolderHelper
    {
        /// <summary>
        /// Whether a backup copy is made.
        /// </summary>
        bool IsNeedBackup { get; }

        /// <summary>
        /// The backup path for a source path.
        /// </summary>
        string GetBackupFilePath(string originalPath);

        /// <summary>
        /// The upload cache path for a source path.
        /// </summary>
        string GetUploadCacheFilePath(string originalPath);

        /// <summary>
        /// Writes the encryption info into the upload cache folder.
        /// </summary>
        bool WriteCriptInfoForUpload();

        /// <summary>
        /// Moves the session to another author and start time (one session per received mail).
        /// </summary>
        void UpdateAuthorAndStartTimeForMail(string authorId, DateTime startDateTime);
    }
}
