/*
 * Sorts results by where they fall against LowLevelError: that value and any above it are errors,
 * and anything below it counts as success.
 */
namespace DSS.UploadLib
{
    public static class UploadResultExtensions
    {
        public static bool IsError(this UploadResult downloadResult)
        {
            return (downloadResult >= UploadResult.LowLevelError);
        }

        public static bool IsSuccess(this UploadResult downloadResult)
        {
            return (downloadResult < UploadResult.LowLevelError);
        }

        /// <summary>
        /// Only DownloadCanceled counts as cancelled. It also counts as error or success depending
        /// on its value.
        /// </summary>
        public static bool IsCanceld(this UploadResult downloadResult)
        {
            return (downloadResult == UploadResult.DownloadCanceled);
        }
    }
}
