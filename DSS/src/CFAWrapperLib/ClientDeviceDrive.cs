/*
 * Reports the total, free and available byte counts of a client-device drive, each with one
 * Common.GetDiskInfo call that throws when the native query fails.
 */
using DSS.CFAWrapperLib;

namespace DSS.CFAWrapperLib
{
    internal class ClientDeviceDrive
    {
        #region コンストラクター

        private ClientDeviceDrive()
        {
        }

        #endregion

        #region ドライブ

        /// <summary>デバイスドライブのトータルサイズを返します。</summary>
        /// <param name="path">ドライブパス</param>
        /// <returns>ドライブパスのトータルサイズ</returns>
        public static ulong GetTotalSize(string path)
        {
            ulong total;
            ulong available;
            ulong free;
            // Local names line up with GetDiskInfo's parameter order here, so total receives the
            // total size.
            Common.GetDiskInfo(path, out available, out total, out free);
            return total;
        }

        /// <summary>デバイスドライブの空きサイズを返します。</summary>
        /// <param name="path">ドライブパス</param>
        /// <returns>ドライブパスの空きサイズ</returns>
        public static ulong GetTotalFreeSpace(string path)
        {
            ulong total;
            ulong available;
            ulong free;
            // Locals are passed in a different order: the local named total takes GetDiskInfo's
            // free output, and that free value is what this method returns.
            Common.GetDiskInfo(path, out available, out free, out total);
            return total;
        }

        /// <summary>デバイスドライブの使用可能サイズを返します。</summary>
        /// <param name="path">ドライブパス</param>
        /// <returns>ドライブパスの使用可能サイズ</returns>
        public static ulong GetAvailableFreeSpace(string path)
        {
            ulong total;
            ulong available;
            ulong free;
            // The local named total sits in the available slot, so the value returned is the
            // available free space.
            Common.GetDiskInfo(path, out total, out available, out free);
            return total;
        }

        #endregion
    }
}
