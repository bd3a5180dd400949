namespace DorviRel.Utility.DPMDevice
{
    public static class DownloadResultExtensions
    {
        /// <summary>
        /// Every value in the error band (from Error upward) counts as an error.
        /// </summary>
        public static bool IsError(this DownloadResult downloadResult)
        {
            return (downloadResult >= DownloadResult.Error);
        }

        public static bool IsCanceld(this DownloadResult downloadResult)
        {
            return (downloadResult == DownloadResult.DownloadCanceled);
        }
    }
}
