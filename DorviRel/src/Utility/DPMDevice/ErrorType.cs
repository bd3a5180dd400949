/*
 * Error kinds reported through the error callback, including a failed folder check.
 */
namespace DorviRel.Utility.DPMDevice
{
    /// <summary>
    /// エラー種別
    /// </summary>
    public enum ErrorType
    {
        NoError = 0,
        Fialed = 1,
        Cancel = 2,
        OtherError = 3,
        FolderCheckError = 4,
    }
}
