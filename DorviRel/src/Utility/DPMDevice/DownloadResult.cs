/*
 * Codes a download can end with, grouped by range: normal outcomes below 10000, warnings from
 * 10000 and errors from 20000.
 */
using DorviRel.Utility;

namespace DorviRel.Utility.DPMDevice
{
    /// <summary>
    /// ダウンロード結果
    /// </summary>
    public enum DownloadResult
    {
        Success = 0, // ファイルのダウンロード処理が正常終了した場合
        SameFileExist = 1, // ダウンロードフォルダに同じファイルが既に存在した場合（一部ファイルだけ同じで、他はダウンロード出来た状態もありえる）
        SameFileNotExist = 2, // ダウンロードフォルダに同じファイルを検索して見つからなかった場合
        DownloadCanceled = 3,
        NoTargetFiles = 4, // ダウンロード対象のファイルがない場合

        /// <summary>
        /// Base of the warning range; specific warnings take the following values.
        /// </summary>
        Warning = 10000,              // これ以降は警告時のコード。
        WarnDownloadProcessing = 10001, // ダウンロード処理実行中に追加でダウンロード指示があった場合。

        /// <summary>
        /// Base of the error range; specific error codes continue from 20001.
        /// </summary>
        Error = 20000,                // これ以降はエラー時のコード。
        ErrorCreateBackupFolder = 20001,
        ErrorCopyBackup = 20002,
        ErrorFileCheck = 20003,
        ErrorFileCopy = 20004,
        ErrorFileEnum = 20005,        // ファイルの列挙でエラーが発生した場合
        ErrorParameter = 20006,       // 引数で不正なパラメータが渡された場合
        ErrorInThread = 20007,        // スレッド内で例外が発生した場合
        ErrorCreateTemporaryFolder = 20008,
        ErrorHeaderConvert = 20009,
        ErrorDownloadFile = 20010,
        ErrorMoveToDownloadFolder = 20011,
        ErrorDownloadFolderAccess = 20012,    // ダウンロードフォルダにアクセス出来ない場合
        /// <summary>
        /// ExecuteDownload returns this when it is given no device.
        /// </summary>
        ErrorNoDownloadDevice = 20013, // ダウンロードが可能なデバイスが接続されていない
    }
}
