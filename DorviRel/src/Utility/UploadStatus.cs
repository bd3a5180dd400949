/*
 * States of an upload: none, in progress, failed or completed.
 */
namespace DorviRel.Utility
{
    /// <summary>
    /// アップロード状態
    /// </summary>
    public enum UploadStatus
    {
        None = 0,
        Uploading = 1,
        Failed = 2,
        Completed = 3,
    }
}
