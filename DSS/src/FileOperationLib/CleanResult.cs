/*
 * Three outcomes, keeping client-device access failure apart from other failures.
 */
namespace DSS.FileOperationLib
{
    internal enum CleanResult
    {
        Success,
        Fail,

        /// <summary>
        /// クライアント端末へのアクセスに失敗した場合。
        /// </summary>
        AccessFailed,
    }
}
