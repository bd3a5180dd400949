/*
 * Names the download steps in order: temporary copy, backup, header conversion, move to target,
 * original deletion, completion.
 */
namespace DorviRel.Utility.DPMDevice
{
    /// <summary>
    /// ダウンロード処理の段階
    /// </summary>
    public enum DownloadPhase
    {
        None = 0,
        DownloadToTemporary = 1,
        Backup = 2,
        HeaderConvert = 3,
        MoveToTargetFolder = 4,
        OriginalFileDelete = 5,
        Complete = 6,
    }
}
